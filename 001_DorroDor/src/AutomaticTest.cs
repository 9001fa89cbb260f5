/*
 * Runs an automatic line test as a chain of master/slave steps and shows, stores and reports its
 * verdicts, with all run state kept in the static AutoTestData. When the screen is opened
 * directly, the constructor first loads a stored setup or result, rebuilds t from it and derives
 * the grids. buildsteps then picks the step list and makescreen adds one button and label per
 * step. StartTest resets the run and sendstep sends one MSCmd per step; RespondToMessage files
 * each matching answer through storeresult, and a flagged answer or a step-timer timeout moves to
 * the next step. finish calls evaluate, which computes S/N bit rates, checks the arrays against
 * the limit rows of t and sets the overall verdict. The static helpers build the stock parameter
 * tables, the frequency grids and PSD levels, and copy t to and from the flat copy t0 stored with
 * a setup.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Runs the automatic line test that a setup screen (AutoADSL, AutoVDSL, AutoHDSL,
    /// AutoSysIndep, AutoVoiceFr, AutoESEL) prepared in AutoTestData.AutomaticSetup and t, shows
    /// the verdict per step and opens the result screens. Opened through FFiles.openform (lsl 0)
    /// it runs a stored setup (dir_type 1), views a stored result (0) or writes the report (2).
    /// Every step is one master/slave command (AutoTestData.MSCmd, cmd 11) answered by
    /// MasterSlaveRes results (res 11, same sn): flag bit 0 is the side (0 central end, 1 remote
    /// end), flag bit 1 ends the step, data holds the points of the step's frequency grid.
    /// </summary>
    internal class AutomaticTest : MeasForm
    {
        // Step codes, sent in MSCmd.meas.
        protected const int CONNECT = 0, LOSS = 1, NOISE = 2, RETLOSS = 3, IMPED = 4, BALANCE = 5, NEXT = 6, FEXT = 7;
        /// <summary>
        /// Voice-circuit steps; stepstate gives LOSSREF and PSOPHNOISE their own ready flags but
        /// the loss and noise verdicts.
        /// </summary>
        protected const int LOSSREF = 8, PSOPHNOISE = 9, TOTDIST = 10, GROUPDELAY = 11, JITTER = 12, EVENTS = 13;
        /// <summary>
        /// Written to MSCmd.cmd; RespondToMessage accepts only answers whose res field carries the
        /// same value.
        /// </summary>
        protected const int MSCMD = 11;
        // Voice-band spectrum points (200-3600 Hz, 20 Hz) of the noise and total distortion steps;
        // their levels follow them in the same result.
        const int TDPOINTS = 171;
        /// <summary>
        /// AutoMeasType values for which isvect derives vectvar from the subchannel spacing instead
        /// of keeping the stored value.
        /// </summary>
        static readonly int[] vecttypes = new int[] { 60, 61, 62, 63, 72, 73, 74, 75, 79, 80 };

        /// <summary>
        /// Step codes in run order, set by buildsteps; an index into steps is also the index into
        /// stepbutton and steplabel.
        /// </summary>
        protected int[] steps;
        /// <summary>
        /// Position in steps of the step now waiting for answers; once it reaches steps.Length,
        /// sendstep calls finish.
        /// </summary>
        protected int stepidx;
        /// <summary>
        /// Incremented for every step sent, so an answer still arriving for an earlier step carries
        /// a different sn and RespondToMessage drops it.
        /// </summary>
        protected short cmdsn;
        /// <summary>
        /// Per-step timeout; its Tick skips to the next step when the current one never sends a
        /// closing answer.
        /// </summary>
        protected Timer steptimer;
        /// <summary>
        /// The entry at the CONNECT index stays null because that step gets no button; every loop
        /// over it skips nulls.
        /// </summary>
        private Button[] stepbutton;
        private Label[] steplabel;
        private Label slavelabel, qualabel;
        /// <summary>
        /// Taken in StartTest; finish turns the time since then into meastime.
        /// </summary>
        private DateTime starttime;
        /// <summary>
        /// True when the stored setup or result could not be read; Load then cancels the form, and
        /// the report is not written.
        /// </summary>
        private bool abort;
        // A stored set brings its own limits; the system-independent screen has none.
        private static bool ownlimits;

        /// <summary>
        /// The form is opened either directly from the file list (lsl 0) or by a setup screen that
        /// prepared AutoTestData (lsl 100).
        /// </summary>
        public AutomaticTest()
        {
            // A stored set is read under the id it was chosen with: 111, or its editor's (164-169).
            string stp = FFiles.GetShortName(@var.measid) + ".stp";
            // The stored file name was taken just above because measid is overwritten here; from
            // now on this form works under id 111.
            @var.measid = 111;
            Name = "AutomaticTest";
            helpButton.Visible = false;
            // The timer exists in both modes so that MeasStop, esc_Click and the tick handler can
            // always use it.
            steptimer = new Timer();
            steptimer.Tick += new EventHandler(steptimer_Tick);
            // openform resets lsl to 0; the setup screens set 100 after preparing the setup.
            ownlimits = AutoTestData.lsl == 0;
            // Opened from the file list: nothing was prepared, so AutoTestData is reset and filled
            // from the chosen file.
            if (AutoTestData.lsl == 0)
            {
                // Constructed only for its effect on the static AutoTestData fields; the object
                // itself is not kept.
                new AutoTestData();
                if (@var.dir_type == 1)
                    abort = !loadsetup(stp);
                else
                    abort = !loadResBin(@var.dir_filename + ".res");
                if (!abort)
                {
                    // t02tcopy rebuilds t from the copy t0 that came with the setup, and ranges
                    // derives the grids from that t, so they run in this order and only after a
                    // successful read.
                    t02tcopy();
                    ranges();
                }
            }
            // The system name read with the setup or set by the setup screen becomes the header
            // text.
            HeadMenu.Text = AutoTestData.AutomaticSetup.Systemname;
            // buildsteps runs before makescreen, which sizes its button and label arrays from
            // steps.
            buildsteps();
            makescreen();
            // Report mode writes the document right away and never attaches Load, so no test is
            // started and no result screen is shown.
            if (@var.dir_type == 2)
            {
                if (!abort) document();
                return;
            }
            Load += new EventHandler(AutomaticTest_Load);
        }

        /// <summary>
        /// Base for TINext: no screen and no setup loading.
        /// </summary>
        protected AutomaticTest(int remote)
        {
            // Only the step timer is set up; steps, the buttons and the labels stay null, which
            // setstep and StartTest allow for.
            steptimer = new Timer();
            steptimer.Tick += new EventHandler(steptimer_Tick);
        }

        /// <summary>
        /// Runs when the form is shown: it cancels after a failed load, only displays a stored
        /// result (dir_type 0), or starts the test.
        /// </summary>
        private void AutomaticTest_Load(object sender, EventArgs e)
        {
            if (abort)
            {
                // Cancelling here closes the form before any command has been sent.
                DialogResult = DialogResult.Cancel;
                return;
            }
            // A stored result is shown with its verdicts; the test is not repeated.
            if (@var.dir_type == 0)
            {
                showstate();
                return;
            }
            // A stored user set is offered for its rates and power back-off first.
            if (AutoTestData.lsl == 0 && dslclass())
            {
                // Offered only for a stored set (lsl 0) of the DSL class, where rates and power
                // back-off can be chosen before the run.
                UDefMore u = new UDefMore();
                DialogResult r = u.ShowDialog();
                u = null;
                // The dialog may have used another measurement id; 111 is set again before the
                // test runs.
                @var.measid = 111;
                // Leaving UDefMore without OK cancels the whole test.
                if (r != DialogResult.OK)
                {
                    DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            // Both a stored set confirmed in UDefMore and a set prepared by a setup screen reach
            // this point.
            StartTest();
        }

        /// <summary>
        /// Reads a stored setup: LoadCommon handles the common header and returns the position
        /// where the setup struct begins, 0 on failure.
        /// </summary>
        private bool loadsetup(string stp)
        {
            automaticsetupstruct st;
            int n = LoadCommon("\\Stp", stp, false);
            // Either a failed header or a failed struct read gives false, which the constructor
            // turns into abort.
            if (n == 0 || FileIO.ReadStructFromFile<automaticsetupstruct>(out st, "\\Stp", stp, n) == 0)
                return false;
            // AutomaticSetup is replaced only after a complete read, so a failed load leaves the
            // previous setup untouched.
            AutoTestData.AutomaticSetup = st;
            return true;
        }

        /// <summary>
        /// Header, setup and results, in the order SaveResultBin writes them.
        /// </summary>
        protected bool loadResBin(string filenev)
        {
            automaticsetupstruct st;
            automaticresstruct res;
            // The result file starts like a setup file; with LoadFromUSB set, it is read from USB
            // storage.
            int n = LoadCommon("\\Result", filenev, @var.LoadFromUSB);
            if (n == 0) return false;
            // s is the size of the setup struct just read, so the result struct starts at n + s.
            int s = FileIO.ReadStructFromFile<automaticsetupstruct>(out st, "\\Result", filenev, n, @var.LoadFromUSB);
            if (s == 0) return false;
            if (FileIO.ReadStructFromFile<automaticresstruct>(out res, "\\Result", filenev, n + s, @var.LoadFromUSB) == 0) return false;
            // Setup and results are assigned together, and only once both reads have succeeded.
            AutoTestData.AutomaticSetup = st;
            AutoTestData.AutoResults = res;
            return true;
        }

        protected override bool SaveResultBin(string filenev)
        {
            int r = 0;
            // t is folded into AutomaticSetup.t0 first, so the stored setup carries the limit
            // tables the verdict was made with.
            t2t0copy();
            // OffDisable stays at 1 for the duration of the writes and goes back to 0 afterwards,
            // whether or not they succeeded.
            BVar.OffDisable = 1;
            if (SaveCommon("\\Result", filenev, @var.SaveToUSB) != 0)
            {
                // Both write results are multiplied into r, so r stays nonzero only when the
                // header, the setup and the result were all written.
                r = FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, "\\Result", filenev, 1, @var.SaveToUSB);
                r *= FileIO.WriteStructToFile<automaticresstruct>(AutoTestData.AutoResults, "\\Result", filenev, 1, @var.SaveToUSB);
            }
            BVar.OffDisable = 0;
            return r != 0;
        }

        /// <summary>
        /// Writes the common header and the setup alone; setups always go to internal storage,
        /// never to USB.
        /// </summary>
        protected override bool SaveSetupBin(string dir, string filenev)
        {
            int r = 0;
            // As with results, t is copied into t0 first so the stored setup keeps the current
            // limits and masks.
            t2t0copy();
            // The operator name at save time is stamped into the stored setup.
            AutoTestData.AutomaticSetup.operatorname = @var.OperatorName;
            BVar.OffDisable = 1;
            if (SaveCommon(dir, filenev, false) != 0)
                r = FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, dir, filenev, 1);
            BVar.OffDisable = 0;
            return r != 0;
        }

        // ------------------------------------------------------------------
        // Screen
        // ------------------------------------------------------------------
        private void makescreen()
        {
            fb1.Text = txt.GetText(txt.PARAMETERSTR);
            fb1.Click += new EventHandler(fb1_Click);
            // Disabled for ESEL (vmmode 13).
            fb1.Enabled = AutoTestData.AutomaticSetup.vmmode != 13;   // AutoParameter has no page for ESEL
            fb2.Text = txt.GetText(txt.DEVICEINFOSTR);
            fb2.Click += new EventHandler(fb2_Click);
            fb2.Enabled = true;
            fb3.Text = txt.GetText(txt.SIGNALNOISERATIOSTR);
            fb3.Click += new EventHandler(fb3_Click);
            // Stays off until showstate finds S/N results (sn_ready).
            fb3.Enabled = false;
            // The fourth key gets text only for the system-independent single-frequency test
            // (vmmode 11, sysindmode 9); showstate never enables a key without text.
            fb4.Text = AutoTestData.AutomaticSetup.vmmode == 11 && AutoTestData.AutomaticSetup.sysindmode == 9 ? txt.GetText(txt.RESULTSTR) : "";
            fb4.Click += new EventHandler(fb4_Click);
            fb4.Enabled = false;
            // The slave line sits above the step grid; qualabel holds the overall verdict once the
            // run is complete.
            slavelabel = CreateLabel1("slave", 14, " ", 0, 40, 56);
            qualabel = CreateLabel1("qual", 16, " ", 1, 320, 384);
            stepbutton = new Button[steps.Length];
            steplabel = new Label[steps.Length];
            // k counts only placed buttons, so CONNECT leaves no gap; six fit in a column and
            // columns are 310 px apart. Example: the 8-step DSL list puts LOSS..NEXT at k 0..5 in
            // the left column (y 84 to 324) and FEXT at k 6 at x 350, y 84.
            for (int i = 0, k = 0; i < steps.Length; i++)
            {
                if (steps[i] == CONNECT) continue;
                int x = 40 + (k / 6) * 310, y = 84 + (k % 6) * 48;
                // Named after the step index, and step_Click later matches the sender against
                // stepbutton by reference.
                stepbutton[i] = CreateTxtButton1("st" + i.ToString(), txt.GetText(stepname(steps[i])), x, y, 190, 40, new EventHandler(step_Click));
                // Buttons stay disabled until showstate finds a ready result for their step.
                stepbutton[i].Enabled = false;
                // Each verdict label sits 198 px to the right of its button and 8 px lower.
                steplabel[i] = CreateLabel1("sl" + i.ToString(), 14, " ", 0, x + 198, y + 8);
                k++;
            }
            // The start/stop key appears only when a stored setup is being run (dir_type 1).
            startstopButton.Visible = @var.dir_type == 1;
        }

        /// <summary>
        /// Text-table entry of a step's button label; CONNECT and any unlisted code fall through to
        /// the slave-connect text.
        /// </summary>
        private static string[] stepname(int s)
        {
            switch (s)
            {
                case LOSS: return txt.LOSSSTR;
                case NOISE: return txt.NOISESTR;
                case RETLOSS: return txt.RETURNLOSSSTR;
                case IMPED: return txt.IMPEDANCESTR;
                case BALANCE: return txt.BALANCESTR;
                case NEXT: return txt.NEXTSTR;
                case FEXT: return txt.FEXTSTR;
                case LOSSREF: return txt.REF1020HZ2STR;
                case PSOPHNOISE: return txt.PSOPHOMETRICNOISESTR;
                case TOTDIST: return txt.TOTALDISTORTIONSTR;
                case GROUPDELAY: return txt.GROUPDELAYSSTR;
                case JITTER: return txt.JITTERSTR;
                case EVENTS: return txt.EVENT_COUNTERSTR;
            }
            return txt.SLAVECONNECTSTR;
        }

        /// <summary>
        /// Both null checks are needed: the TINext base never builds labels, and the CONNECT index
        /// has none.
        /// </summary>
        private void setstep(int i, string[] text, Color col)
        {
            if (steplabel == null || steplabel[i] == null) return;
            steplabel[i].Text = txt.GetText(text);
            steplabel[i].ForeColor = col;
            SetLabelSize(steplabel[i]);
        }

        /// <summary>
        /// Verdict per step from the ready and qualification flags, and the buttons of the
        /// results that are there.
        /// </summary>
        protected void showstate()
        {
            // Walks every step; ready steps show pass or fail in green or red, the others show not
            // ready in black.
            for (int i = 0; i < steps.Length; i++)
            {
                // CONNECT has no button; its state goes to slavelabel below.
                if (stepbutton[i] == null) continue;
                bool ready, qual;
                stepstate(steps[i], out ready, out qual);
                stepbutton[i].Enabled = ready;
                if (ready) setstep(i, qual ? txt.PASSSTR : txt.FAILSTR, qual ? Const.LGREENTXTCOLOR : Const.REDTXTCOLOR);
                else setstep(i, txt.NOTREADYSTR, Const.BLACKTXTCOLOR);
            }
            // The S/N key works only once evaluate has computed bit rates.
            fb3.Enabled = AutoTestData.AutoResults.sn_ready;
            // The single-frequency result key needs its text (set in makescreen) and a finished
            // run.
            fb4.Enabled = fb4.Text != "" && AutoTestData.AutoResults.meas_ready;
            // Only master/slave step lists begin with CONNECT; single-ended tests leave the slave
            // line blank.
            if (steps.Length > 0 && steps[0] == CONNECT)
            {
                slavelabel.Text = txt.GetText(AutoTestData.AutoResults.slave_is_present ? txt.SLAVECONNECTSTR : txt.SLAVENOTRESPSTR);
                SetLabelSize(slavelabel);
            }
            // The overall verdict is shown only after finish has set meas_ready.
            if (AutoTestData.AutoResults.meas_ready)
            {
                qualabel.Text = txt.GetText(txt.QUALIFICATIONSTR) + ": " + txt.GetText(AutoTestData.AutoResults.meas_qualification ? txt.PASSSTR : txt.FAILSTR);
                qualabel.ForeColor = AutoTestData.AutoResults.meas_qualification ? Const.COLORPASS : Const.COLORFAIL;
                SetLabelSize(qualabel);
            }
        }

        /// <summary>
        /// Maps a step code to its ready flag and verdict; any other code, CONNECT included, counts
        /// as ready and passed exactly when the slave answered.
        /// </summary>
        private static void stepstate(int s, out bool ready, out bool qual)
        {
            automaticresstruct r = AutoTestData.AutoResults;
            switch (s)
            {
                case LOSS: ready = r.loss_ready; qual = r.loss_qualification; return;
                case NOISE: ready = r.noise_ready; qual = r.noise_qualification; return;
                case RETLOSS: ready = r.retloss_ready; qual = r.retloss_qualification; return;
                case IMPED: ready = r.imped_ready; qual = r.imped_qualification; return;
                case BALANCE: ready = r.balance_ready; qual = r.balance_qualification; return;
                case NEXT: ready = r.next_ready; qual = r.next_qualification; return;
                case FEXT: ready = r.fext_ready; qual = r.fext_qualification; return;
                case LOSSREF: ready = r.loss1ref_ready; qual = r.loss_qualification; return;
                case PSOPHNOISE: ready = r.noisepsopho_ready; qual = r.noise_qualification; return;
                case TOTDIST: ready = r.totaldistorsion_ready; qual = r.totaldistorsion_qualification; return;
                case GROUPDELAY: ready = r.groupdelay_ready; qual = r.groupdelay_qualification; return;
                case JITTER: ready = r.jitterfreq_ready; qual = r.jitterfreq_qualification; return;
                case EVENTS: ready = r.eventcounter_ready; qual = r.eventcounter_qualification; return;
            }
            ready = r.slave_is_present;
            qual = ready;
        }

        /// <summary>
        /// Every button has one handler; the clicked one is found by comparing the sender with each
        /// stored button.
        /// </summary>
        private void step_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < steps.Length; i++)
                if (sender == stepbutton[i]) openresult(steps[i]);
        }

        /// <summary>
        /// The result screens read AutoTestData; mode 2 draws the central and the remote end.
        /// </summary>
        protected void openresult(int s)
        {
            // With a slave present the screens get mode 2, otherwise mode 1 for the central end
            // only.
            int mode = AutoTestData.AutoResults.slave_is_present ? 2 : 1;
            // The report lists write the value of one end or of both.
            AutoTestData.reslistcol = mode;
            Form f = null;
            switch (s)
            {
                case LOSS:
                // Both loss steps open the loss screen in mode 1, whether or not a slave answered.
                case LOSSREF: f = new LossResult(1); break;
                case NOISE:
                case PSOPHNOISE: f = new NoiseResult(mode); break;
                case RETLOSS: f = new RetLossResult(mode); break;
                case IMPED: f = new ImpResult(mode); break;
                case BALANCE: f = new BalanceResult(mode); break;
                case NEXT: f = new NextResult(mode); break;
                case FEXT: f = new FextResult(mode); break;
                case TOTDIST: f = new TotDistResult(mode); break;
                case GROUPDELAY: f = new GroupDelResult(mode); break;
                case JITTER: f = new JitterFreqResult(); break;
                case EVENTS: f = new EventCountResult(); break;
            }
            // CONNECT and unlisted codes open no screen.
            if (f == null) return;
            // In report mode the screen is only constructed, which is where it writes its report
            // lines; it is not shown.
            if (@var.dir_type != 2) f.ShowDialog();
            f = null;
            // The result screen may have used a different measurement id, so 111 is set again.
            @var.measid = 111;
        }

        private void fb1_Click(object sender, EventArgs e)
        {
            AutoParameter p = new AutoParameter();
            p.ShowDialog();
            p = null;
        }

        private void fb2_Click(object sender, EventArgs e)
        {
            DevInfo d = new DevInfo();
            d.ShowDialog();
            d = null;
        }

        /// <summary>
        /// The S/N screen opens in mode 1 and shows the bit rates that evaluate computed.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            SNResult s = new SNResult(1);
            s.ShowDialog();
            s = null;
            // As after a result screen, this form's measurement id is set back.
            @var.measid = 111;
        }

        private void fb4_Click(object sender, EventArgs e)
        {
            SysInd1FreqResult s = new SysInd1FreqResult();
            s.ShowDialog();
            s = null;
        }

        protected override void startstop_Click(object sender, EventArgs e)
        {
            // One key toggles: it stops a running test or starts a new one with the same steps.
            if (MeasRunning) MeasStop();
            else StartTest();
        }

        public override void MeasStop()
        {
            // The timer stops first so no further timeout arrives; steptimer_Tick also ignores
            // ticks once MeasRunning is false.
            steptimer.Enabled = false;
            base.MeasStop();
            // Green marks the key as ready to start again; StartTest turns it red.
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
        }

        protected override void esc_Click(object sender, EventArgs e)
        {
            // The base skips stopping the device for measurement 111.
            SendMeasNotify(IntPtr.Zero);
            // A running test is stopped before the form closes, and the timer is disposed, so
            // neither the timer nor the device can reach a closed form.
            if (MeasRunning) MeasStop();
            steptimer.Dispose();
            base.esc_Click(sender, e);
        }

        /// <summary>
        /// Report (dir_type 2): the parameter page and every ready result screen write their own
        /// lines through docsetline and docresline; the result screens close themselves, the
        /// parameter page is closed here.
        /// </summary>
        private void document()
        {
            // Report row and picture counters start again for each document.
            AutoTestData.docidx = 0;
            AutoTestData.picidx = 0;
            // The setup table exists only when setup printing is chosen; docsetline then ignores
            // every call.
            @var.document.SetupStr = @var.setupdocument.Setup ? new string[300, 6] : null;
            // HTML and PDF share one result table, CSV has its own; docresline writes every row to
            // each table that exists.
            @var.document.ResultStr = (@var.doctype.HtmlType | @var.doctype.PdfType) ? new string[8000, 6] : null;
            @var.document.CsvResultStr = @var.doctype.CsvType ? new string[8000, 6] : null;
            // All setup and result tables are laid out without borders, alignment 0, and without
            // forced page breaks.
            @var.document.SetupAlign = 0;
            @var.document.SetupBorderVisible = false;
            @var.document.SetupPageNew = false;
            @var.document.ResultAlign = 0;
            @var.document.ResultPageNew = false;
            @var.document.ResultBorderVisible = false;
            @var.document.PrintCable = false;
            // The system name is the first result row.
            docresline(txt.GetText(txt.SYSTEMSTR), AutoTestData.AutomaticSetup.Systemname, " ", " ", " ", " ");
            // The parameter page writes its setup lines only in report mode.
            AutoTestData.docmode = true;
            // The parameter page is constructed, which writes the setup lines, and disposed at
            // once.
            if (AutoTestData.AutomaticSetup.vmmode != 13) new AutoParameter().Dispose();
            // Steps without a ready result write nothing.
            for (int i = 0; i < steps.Length; i++)
            {
                bool ready, qual;
                stepstate(steps[i], out ready, out qual);
                // The loss screen shows the 1020 Hz reference too.
                if (steps[i] != CONNECT && steps[i] != LOSSREF && ready) openresult(steps[i]);
            }
            // Constructed only, like the result screens, when evaluate produced S/N results.
            if (AutoTestData.AutoResults.sn_ready) new SNResult(1);
            // The overall verdict closes the report, and only for a finished run.
            if (AutoTestData.AutoResults.meas_ready)
                docresline(txt.GetText(txt.QUALIFICATIONSTR), txt.GetText(AutoTestData.AutoResults.meas_qualification ? txt.PASSSTR : txt.FAILSTR), " ", " ", " ", " ");
        }

        // ------------------------------------------------------------------
        // Run
        // ------------------------------------------------------------------
        /// <summary>
        /// Steps of the system: master/slave tests start with the slave check; single-ended
        /// tests (vmmode 100 and up) measure at the central end only.
        /// </summary>
        protected void buildsteps()
        {
            // vmmode 12 is the voice circuit, 13 ESEL; 100 and above are single-ended.
            int vm = AutoTestData.AutomaticSetup.vmmode;
            // The 1020 Hz reference comes before the loss sweep so that storeresult can already
            // express the sweep relative to it.
            if (vm == 12)
                steps = new int[] { CONNECT, LOSSREF, LOSS, PSOPHNOISE, IMPED, RETLOSS, BALANCE, TOTDIST, GROUPDELAY, JITTER, EVENTS };
            else if (vm == 13)
                steps = new int[] { CONNECT, LOSS };
            else if (vm >= 100)
                steps = new int[] { LOSS, NOISE, IMPED, BALANCE, NEXT };
            else
                steps = new int[] { CONNECT, LOSS, NOISE, IMPED, RETLOSS, BALANCE, NEXT, FEXT };
        }

        protected void StartTest()
        {
            // lsl is saved and put back around the AutoTestData reset that begins each run.
            int lsl = AutoTestData.lsl;
            new AutoTestData();
            AutoTestData.lsl = lsl;
            // Start time and device identity are taken at each start, so a repeated run reports
            // its own values.
            starttime = DateTime.Now;
            RefreshMSetup();
            devinfo();
            marksteps();
            // Stays true until a loss answer arrives; storeresult clears it.
            AutoTestData.AutoResults.nolossresult = true;
            for (int i = 0; i < steps.Length; i++) setstep(i, txt.WAITINGSTR, Const.BLACKTXTCOLOR);
            // Buttons are disabled again; showstate re-enables the ready ones after finish.
            for (int i = 0; i < steps.Length; i++) if (stepbutton != null && stepbutton[i] != null) stepbutton[i].Enabled = false;
            if (qualabel != null) qualabel.Text = " ";
            saveButton.Visible = false;
            startstopButton.BackColor = Const.REDBUTTONCOLOR;
            MeasRunning = true;
            // The previous result is no longer valid and there is nothing new to save until
            // finish.
            ValidRes = false;
            ResultNotSaved = false;
            // Gives the measurement side the window handle for its notifications; esc_Click clears
            // it with IntPtr.Zero.
            SendMeasNotify(MsgWin.Hwnd);
            // A switched voice circuit is dialled before the first step is sent.
            if (AutoTestData.AutomaticSetup.dialneedb) dial();
            // The run always starts at the first entry of steps, which is CONNECT in master/slave
            // lists.
            stepidx = 0;
            sendstep();
        }

        /// <summary>
        /// Records in the setup which measurements this run makes.
        /// </summary>
        private void marksteps()
        {
            // Flags are only set here, never cleared; each code in steps sets the flag of its
            // measurement.
            foreach (int s in steps)
            {
                switch (s)
                {
                    case LOSS: AutoTestData.AutomaticSetup.lossb = true; break;
                    case NOISE: AutoTestData.AutomaticSetup.noiseb = true; break;
                    case RETLOSS: AutoTestData.AutomaticSetup.retlossb = true; break;
                    case IMPED: AutoTestData.AutomaticSetup.impedb = true; break;
                    case BALANCE: AutoTestData.AutomaticSetup.balanceb = true; break;
                    case NEXT: AutoTestData.AutomaticSetup.nextb = true; break;
                    case FEXT: AutoTestData.AutomaticSetup.fextb = true; break;
                    case LOSSREF: AutoTestData.AutomaticSetup.loss1refb = true; break;
                    case TOTDIST: AutoTestData.AutomaticSetup.totaldistorsionb = true; break;
                    case GROUPDELAY: AutoTestData.AutomaticSetup.groupdelayb = true; break;
                    case JITTER: AutoTestData.AutomaticSetup.jitterfreqb = true; break;
                    case EVENTS: AutoTestData.AutomaticSetup.eventcounterb = true; break;
                }
            }
            // S/N evaluation is marked for the DSL class only, the systems for which evaluate
            // computes bit rates.
            AutoTestData.AutomaticSetup.snb = dslclass();
        }

        /// <summary>
        /// The master's identity as read at start-up (GetStatusForm), for DevInfo.
        /// </summary>
        private static void devinfo()
        {
            // Each text goes in as bytes, one per character, cut to the size of the target array.
            tobytes(@var.statusstr.name, AutoTestData.measMasterDevInfo.name);
            tobytes(@var.statusstr.sernum, AutoTestData.measMasterDevInfo.sernum);
            tobytes(@var.statusstr.subver, AutoTestData.measMasterDevInfo.subver);
            tobytes(@var.statusstr.cpucard, AutoTestData.measMasterDevInfo.cpucard);
            tobytes(@var.statusstr.bridgecard, AutoTestData.measMasterDevInfo.bridgecard);
            tobytes(@var.statusstr.levelcard, AutoTestData.measMasterDevInfo.levelcard);
            // At most 12 option values are copied, fewer when the status string holds fewer.
            for (int i = 0; i < 12 && i < @var.statusstr.swoptions.Length; i++)
                AutoTestData.measMasterDevInfo.options[i] = (byte)@var.statusstr.swoptions[i];
            // The calibration date is copied as three short values.
            for (int i = 0; i < 3; i++)
                AutoTestData.measMasterDevInfo.caldate[i] = (short)@var.statusstr.caldate[i];
        }

        /// <summary>
        /// Null leaves b as it is; each character is cut to its low byte, and longer strings are
        /// cut to b.Length, with the tail of b untouched.
        /// </summary>
        private static void tobytes(string s, byte[] b)
        {
            if (s == null) return;
            for (int i = 0; i < s.Length && i < b.Length; i++) b[i] = (byte)s[i];
        }

        /// <summary>
        /// Switched voice circuit: line to the test port, off hook, wait, then the stored number.
        /// A leading T or P selects tone or pulse dialling, as in the telephone simulator.
        /// </summary>
        private void dial()
        {
            // The size field is filled from the marshalled size of the struct before the first
            // send.
            TelCmd.size = (short)Marshal.SizeOf(TelCmd);
            TelCmd.cmd = 10;
            TelCmd.func = 2;
            TelCmd.data0 = 1;
            SendMeasCmd(TelCmd);
            // The same command struct is reused: each send changes only func and data0.
            TelCmd.func = 3;
            SendMeasCmd(TelCmd);
            TelCmd.func = 12;
            // The third command carries data0 2000; the number is sent only after it.
            TelCmd.data0 = 2000;
            SendMeasCmd(TelCmd);
            // The stored number may mix digits with letters or separators; only digits, * and #
            // are dialled.
            string n = AutoTestData.AutomaticSetup.phnumber;
            // Dialling is tone unless the number begins with P. Example: "P0612" is pulse-dialled
            // as 0, 6, 1, 2, while "T0612", "0612" and an empty number use tone.
            bool tone = n.Length == 0 || n[0] != 'P';
            for (int i = 0; i < n.Length; i++)
                if (char.IsDigit(n[i]) || n[i] == '*' || n[i] == '#') senddial(n.Substring(i, 1), tone);
            // Marked complete without checking the result of the commands.
            AutoTestData.AutoResults.dialneed_ready = true;
        }

        /// <summary>
        /// True for steps that need the far end: only in lists that begin with CONNECT, and not for
        /// impedance, return loss, balance, NEXT or noise. Example: LOSS, FEXT, LOSSREF and
        /// PSOPHNOISE are two-ended.
        /// </summary>
        private bool twoended(int s)
        {
            return steps[0] == CONNECT && s != IMPED && s != RETLOSS && s != BALANCE && s != NEXT && s != NOISE;
        }

        protected void sendstep()
        {
            // Steps that need the far end are left out when no slave answered.
            while (stepidx < steps.Length && !AutoTestData.AutoResults.slave_is_present && steps[stepidx] != CONNECT && twoended(steps[stepidx]))
                stepidx++;
            // Reached after the last step or when only skipped steps remained.
            if (stepidx >= steps.Length)
            {
                finish();
                return;
            }
            int s = steps[stepidx];
            // The serial number is raised before command copies it into MSCmd, so answers to this
            // step can be told from older ones.
            cmdsn++;
            command(s);
            SendMeasCmd(AutoTestData.MSCmd);
            // The step's label shows the measuring text until an answer or the timeout moves on.
            setstep(stepidx, txt.MEASUREMENTSSTR, Const.BLACKTXTCOLOR);
            // A step without an answer is given up after this time; the event counter runs 15 minutes.
            steptimer.Interval = s == CONNECT ? 20000 : (s == EVENTS ? 960000 : 60000);
            // The timer is armed only after the command has gone out; nextstep and steptimer_Tick
            // disable it again.
            steptimer.Enabled = true;
        }

        /// <summary>
        /// Fills the command of step s: its grid, the line impedance and the transmit level.
        /// </summary>
        protected virtual void command(int s)
        {
            // grid returns zeros for CONNECT, so the connect command carries no frequencies.
            int f, st, num;
            grid(s, out f, out st, out num);
            // The size field comes from the marshalled size on every send.
            AutoTestData.MSCmd.size = (short)Marshal.SizeOf(AutoTestData.MSCmd);
            AutoTestData.MSCmd.cmd = MSCMD;
            AutoTestData.MSCmd.meas = (short)s;
            AutoTestData.MSCmd.sn = cmdsn;
            // The impedance and transmit level depend on vmmode (see impedance and txlevel).
            AutoTestData.MSCmd.imped = (short)impedance();
            AutoTestData.MSCmd.level = (short)txlevel();
            // freq and step are in Hz x 2, num is the number of grid points.
            AutoTestData.MSCmd.freq = f;
            AutoTestData.MSCmd.step = st;
            AutoTestData.MSCmd.num = (short)num;
        }

        private void steptimer_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot per step and is disabled before anything else runs.
            steptimer.Enabled = false;
            // A tick left over after MeasStop does nothing.
            if (!MeasRunning) return;
            nextstep();
        }

        protected void nextstep()
        {
            // Disabled here too, so an answer that closes the step and a tick that fires next
            // cannot both move on.
            steptimer.Enabled = false;
            stepidx++;
            sendstep();
        }

        public override void RespondToMessage(int wparam, int lparam)
        {
            // Every queued result is read before returning, so several answers per message are all
            // processed.
            while (GetMeasRes(ref measresbuf) != 0)
            {
                AutoTestData.MSRes.Res = ReadStruct<MasterSlaveRes.masterslaveresstruct>(measresbuf);
                // An answer is dropped when no test runs, when it belongs to another command or to
                // an older step (other sn), or when every step is already done.
                if (!MeasRunning || AutoTestData.MSRes.Res.res != MSCMD || AutoTestData.MSRes.Res.sn != cmdsn || stepidx >= steps.Length)
                    continue;
                // Each answer is filed under the step now running; answers without bit 1 are
                // stored while the step keeps waiting.
                storeresult(steps[stepidx], AutoTestData.MSRes.Res);
                // Flag bit 1 closes the step; without it, the step ends only at the timeout.
                if ((AutoTestData.MSRes.Res.flag & 2) != 0) nextstep();
            }
        }

        /// <summary>
        /// Copies one answer into AutoResults. Sweeps land point by point in the step's array;
        /// the voice-frequency single values are the first data words, or follow the spectrum.
        /// </summary>
        protected static void storeresult(int s, MasterSlaveRes.masterslaveresstruct r)
        {
            // Flag bit 0 picks the side: 0 central end, 1 remote end.
            bool atr = (r.flag & 1) != 0;
            short[] d = r.data;
            switch (s)
            {
                case CONNECT:
                    // The first data word tells whether the slave answered; sendstep reads this
                    // flag to skip two-ended steps.
                    AutoTestData.AutoResults.slave_is_present = d[0] != 0;
                    break;
                case LOSS:
                    // Loss has one array for both ends, so a later answer overwrites the earlier
                    // one; loss_ready is set by either side.
                    copy(d, AutoTestData.AutoResults.ARLoss);
                    // Voice circuits: loss against the 1020 Hz loss, as LossResult draws it with its limits.
                    if (AutoTestData.AutomaticSetup.vmmode == 12 && AutoTestData.AutoResults.loss1ref_ready)
                        for (int i = 0; i < d.Length && i < AutoTestData.AutoResults.ARLoss.Length; i++)
                            if (d[i] != short.MinValue) AutoTestData.AutoResults.ARLoss[i] = (short)(d[i] - AutoTestData.AutoResults.vfLossRefM);
                    AutoTestData.AutoResults.loss_ready = true;
                    // Cleared on the first loss answer from either side.
                    AutoTestData.AutoResults.nolossresult = false;
                    if (atr) AutoTestData.AutoResults.loss_slavesideready = true;
                    break;
                case NOISE:
                    // Central-end and remote-end noise go to separate arrays, and noise_ready is
                    // set only by the central end.
                    copy(d, atr ? AutoTestData.AutoResults.ARNoise_atR : AutoTestData.AutoResults.ARNoise_atC);
                    if (atr) AutoTestData.AutoResults.noise_slavesideready = true;
                    else AutoTestData.AutoResults.noise_ready = true;
                    break;
                case RETLOSS:
                    copy(d, atr ? AutoTestData.AutoResults.ARRetLoss_atR : AutoTestData.AutoResults.ARRetLoss_atC);
                    if (atr) AutoTestData.AutoResults.retloss_slavesideready = true;
                    else AutoTestData.AutoResults.retloss_ready = true;
                    break;
                case IMPED:
                    copy(d, atr ? AutoTestData.AutoResults.ARImp_atR : AutoTestData.AutoResults.ARImp_atC);
                    if (atr) AutoTestData.AutoResults.imped_slavesideready = true;
                    else AutoTestData.AutoResults.imped_ready = true;
                    break;
                case BALANCE:
                    copy(d, atr ? AutoTestData.AutoResults.ARBalance_atR : AutoTestData.AutoResults.ARBalance_atC);
                    if (atr) AutoTestData.AutoResults.balance_slavesideready = true;
                    else AutoTestData.AutoResults.balance_ready = true;
                    break;
                case NEXT:
                    copy(d, atr ? AutoTestData.AutoResults.ARNext_atR : AutoTestData.AutoResults.ARNext_atC);
                    if (atr) AutoTestData.AutoResults.next_slavesideready = true;
                    else AutoTestData.AutoResults.next_ready = true;
                    break;
                case FEXT:
                    copy(d, atr ? AutoTestData.AutoResults.ARFext_atR : AutoTestData.AutoResults.ARFext_atC);
                    if (atr) AutoTestData.AutoResults.fext_slavesideready = true;
                    else AutoTestData.AutoResults.fext_ready = true;
                    break;
                case LOSSREF:
                    // The reference is the single data word of a one-point grid; each side keeps
                    // its own value.
                    if (atr) { AutoTestData.AutoResults.vfLossRefS = d[0]; AutoTestData.AutoResults.loss1ref_slavesideready = true; }
                    else { AutoTestData.AutoResults.vfLossRefM = d[0]; AutoTestData.AutoResults.loss1ref_ready = true; }
                    break;
                case PSOPHNOISE:
                    // The spectrum goes into the noise arrays; the psophometric value sits right
                    // after it at index TDPOINTS (171).
                    copy(d, atr ? AutoTestData.AutoResults.ARNoise_atR : AutoTestData.AutoResults.ARNoise_atC);
                    if (atr) { AutoTestData.AutoResults.vfNoiseS = d[TDPOINTS]; AutoTestData.AutoResults.noisepsopho_slavesideready = true; }
                    else { AutoTestData.AutoResults.vfNoiseM = d[TDPOINTS]; AutoTestData.AutoResults.noisepsopho_ready = true; }
                    break;
                case TOTDIST:
                    // After the 171 spectrum points follow the conditioning-tone level (index 171)
                    // and the psophometric noise (index 172).
                    copy(d, atr ? AutoTestData.AutoResults.ARDist_atR : AutoTestData.AutoResults.ARDist_atC);
                    // One answer marks both the total distortion and its psophometric part ready.
                    if (atr)
                    {
                        AutoTestData.AutoResults.vfTDCondiToneS = d[TDPOINTS];
                        AutoTestData.AutoResults.vfTDPsophNoiseS = d[TDPOINTS + 1];
                        AutoTestData.AutoResults.totaldistorsion_slavesideready = true;
                        AutoTestData.AutoResults.totaldistorsionpsopho_slavesideready = true;
                    }
                    else
                    {
                        AutoTestData.AutoResults.vfTDCondiToneM = d[TDPOINTS];
                        AutoTestData.AutoResults.vfTDPsophNoiseM = d[TDPOINTS + 1];
                        AutoTestData.AutoResults.totaldistorsion_ready = true;
                        AutoTestData.AutoResults.totaldistorsionpsopho_ready = true;
                    }
                    break;
                case GROUPDELAY:
                    copy(d, atr ? AutoTestData.AutoResults.ARGroupd_atR : AutoTestData.AutoResults.ARGroupd_atC);
                    if (atr) AutoTestData.AutoResults.groupdelay_slavesideready = true;
                    else AutoTestData.AutoResults.groupdelay_ready = true;
                    break;
                case JITTER:
                    // The whole answer is kept, and the first four words are also stored as single
                    // values.
                    copy(d, atr ? AutoTestData.AutoResults.ARJitter_atR : AutoTestData.AutoResults.ARJitter_atC);
                    if (atr)
                    {
                        AutoTestData.AutoResults.vfJPhaseJittS = d[0];
                        AutoTestData.AutoResults.vfJFreqErrS = d[1];
                        AutoTestData.AutoResults.vfJFreqS = d[2];
                        AutoTestData.AutoResults.vfJLevelS = d[3];
                        AutoTestData.AutoResults.jitterfreq_slavesideready = true;
                    }
                    else
                    {
                        AutoTestData.AutoResults.vfJPhaseJittM = d[0];
                        AutoTestData.AutoResults.vfJFreqErrM = d[1];
                        AutoTestData.AutoResults.vfJFreqM = d[2];
                        AutoTestData.AutoResults.vfJLevelM = d[3];
                        AutoTestData.AutoResults.jitterfreq_ready = true;
                    }
                    break;
                case EVENTS:
                    // The first five words are the reference level and the four event counts of
                    // that side.
                    copy(d, atr ? AutoTestData.AutoResults.AREvent_atR : AutoTestData.AutoResults.AREvent_atC);
                    if (atr)
                    {
                        AutoTestData.AutoResults.vfERefLevelS = d[0];
                        AutoTestData.AutoResults.vfEAmpHitS = d[1];
                        AutoTestData.AutoResults.vfEPhaseHitS = d[2];
                        AutoTestData.AutoResults.vfEInterrS = d[3];
                        AutoTestData.AutoResults.vfEImpNoiseS = d[4];
                        AutoTestData.AutoResults.eventcounter_slavesideready = true;
                    }
                    else
                    {
                        AutoTestData.AutoResults.vfERefLevelM = d[0];
                        AutoTestData.AutoResults.vfEAmpHitM = d[1];
                        AutoTestData.AutoResults.vfEPhaseHitM = d[2];
                        AutoTestData.AutoResults.vfEInterrM = d[3];
                        AutoTestData.AutoResults.vfEImpNoiseM = d[4];
                        AutoTestData.AutoResults.eventcounter_ready = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies as many points as both arrays hold; extra points are dropped, and a short answer
        /// leaves the rest of dst as before.
        /// </summary>
        private static void copy(short[] src, short[] dst)
        {
            Array.Copy(src, dst, Math.Min(src.Length, dst.Length));
        }

        protected virtual void finish()
        {
            // The timer is stopped even when finish is reached because the last step answered.
            steptimer.Enabled = false;
            // The stop time is kept as text in month/day/year-hour:minute:second form.
            AutoTestData.AutoResults.stopdate = DateTime.Now.ToString("MM/dd/yyyy-HH:mm:ss");
            // Whole seconds since StartTest, cut toward zero.
            AutoTestData.AutoResults.meastime = (int)(DateTime.Now - starttime).TotalSeconds;
            // evaluate runs before meas_ready is set, so showstate below finds complete verdicts.
            evaluate();
            AutoTestData.AutoResults.meas_ready = true;
            ReadyMeas(0);
            showstate();
        }

        // ------------------------------------------------------------------
        // Frequency grids and levels
        // ------------------------------------------------------------------
        private static bool hdslclass()
        {
            // vmmode values handled with the kHz grid and the HDSL parameters, the
            // system-independent test (11) among them.
            switch (AutoTestData.AutomaticSetup.vmmode)
            {
                case 7: case 8: case 10: case 11: case 107: case 108: case 237: case 238: case 239:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// DSL here means neither HDSL-class nor voice (12) nor ESEL (13); single-ended modes above
        /// 100 count unless listed in hdslclass.
        /// </summary>
        private static bool dslclass()
        {
            int vm = AutoTestData.AutomaticSetup.vmmode;
            return !hdslclass() && vm != 12 && vm != 13;
        }

        /// <summary>
        /// Long and short grids of the current system, as the setup screens compute them.
        /// </summary>
        protected static void ranges()
        {
            // Voice circuits need only the short grid: 200 Hz start, 100 Hz step and 35 points
            // span 200..3600 Hz.
            if (AutoTestData.AutomaticSetup.vmmode == 12)
            {
                AutoTestData.shortn0 = 200;
                AutoTestData.shortns = 100;
                AutoTestData.shortnn = 35;
                return;
            }
            // Both grids come from the same routine; the second call's values overwrite f0, fs and
            // fn, so each is saved right after its call.
            if (hdslclass())
            {
                hdslmeasrange(true);
                AutoTestData.longn0 = AutoTestData.f0; AutoTestData.longns = AutoTestData.fs; AutoTestData.longnn = AutoTestData.fn;
                // The short grid is computed last, so f0, fs and fn end up holding the short grid.
                hdslmeasrange(false);
                AutoTestData.shortn0 = AutoTestData.f0; AutoTestData.shortns = AutoTestData.fs; AutoTestData.shortnn = AutoTestData.fn;
            }
            else if (AutoTestData.AutomaticSetup.vmmode != 13)
            {
                // Same pattern for tone grids; n0, ns and nn end up holding the short grid.
                vdslmeasrange(true);
                AutoTestData.longn0 = AutoTestData.n0; AutoTestData.longns = AutoTestData.ns; AutoTestData.longnn = AutoTestData.nn;
                vdslmeasrange(false);
                AutoTestData.shortn0 = AutoTestData.n0; AutoTestData.shortns = AutoTestData.ns; AutoTestData.shortnn = AutoTestData.nn;
            }
        }

        /// <summary>
        /// First frequency and step (Hz x 2, as in every level command) and point count of a
        /// step. Loss and noise use the long grid, the others the short one.
        /// </summary>
        protected static void grid(int s, out int freq, out int step, out int num)
        {
            // Every return leaves freq, step and num zero unless a case sets them, so CONNECT gets
            // an empty grid.
            int vm = AutoTestData.AutomaticSetup.vmmode;
            freq = 0; step = 0; num = 0;
            // Voice circuits and the system-independent test in mode 0 measure in the voice band.
            if (vm == 12 || (vm == 11 && AutoTestData.AutomaticSetup.sysindmode == 0))
            {
                switch (s)
                {
                    case CONNECT: return;
                    // 2040 is 1020 Hz x 2; these steps measure at that single frequency.
                    case LOSSREF: case JITTER: case EVENTS: freq = 2040; num = 1; return;
                    case PSOPHNOISE: case TOTDIST: freq = 2040; num = TDPOINTS; return;
                }
                // Example: the voice short grid 200/100/35 gives freq 400, step 200, 35 points;
                // the system-independent mode 0 uses the same fixed values.
                freq = vm == 12 ? AutoTestData.shortn0 * 2 : 400;
                step = vm == 12 ? AutoTestData.shortns * 2 : 200;
                num = vm == 12 ? AutoTestData.shortnn : 35;
                return;
            }
            if (vm == 13)
            {
                // ESEL: 160000 and 80000 are 80 kHz and 40 kHz x 2, so 25 points cover 80..1040
                // kHz, the grid eselcalc reads.
                if (s != CONNECT) { freq = 160000; step = 80000; num = 25; }
                return;
            }
            if (s == CONNECT) return;
            // A grid unit is 1 kHz for HDSL or one 4.3125 kHz tone for DSL, both given as Hz x 2.
            int unit = hdslclass() ? 2000 : 8625;
            bool lng = s == LOSS || s == NOISE;
            // Example: a DSL long grid from tone 6 in steps of 2 gives freq 51750 and step 17250.
            freq = (lng ? AutoTestData.longn0 : AutoTestData.shortn0) * unit;
            step = (lng ? AutoTestData.longns : AutoTestData.shortns) * unit;
            num = lng ? AutoTestData.longnn : AutoTestData.shortnn;
        }

        /// <summary>
        /// Voice, ESEL and the system-independent test have impedances of their own; all other
        /// systems use t.imped.
        /// </summary>
        private static int impedance()
        {
            switch (AutoTestData.AutomaticSetup.vmmode)
            {
                case 11: return AutoTestData.AutomaticSetup.sysindimp;
                case 12: return AutoTestData.t.vfimped;
                case 13: return AutoTestData.AutomaticSetup.eselimp;
            }
            return AutoTestData.t.imped;
        }

        /// <summary>
        /// Transmit level, 1/100 dBm: the nominal voice level, else the downstream power.
        /// </summary>
        private static int txlevel()
        {
            // Voice level times 10; HDSL-class systems use maxtxpower, all others the downstream
            // maximum.
            if (AutoTestData.AutomaticSetup.vmmode == 12) return AutoTestData.t.vfnomtxlev * 10;
            if (hdslclass()) return AutoTestData.t.maxtxpower;
            return AutoTestData.t.maxtxpowerdown;
        }

        /// <summary>
        /// Tone grid (4.3125 kHz tones) over the band plan in t: n0 the lowest used tone, at most
        /// 500 points for the long range (loss, noise, S/N) and 100 for the short one.
        /// </summary>
        public static void vdslmeasrange(bool p0)
        {
            // A spacing below 1 counts as 1, so the tone arithmetic never multiplies by zero.
            int sp = AutoTestData.t.subchannelspacing < 1 ? 1 : AutoTestData.t.subchannelspacing;
            // lo starts at int.MaxValue and hi at 0 so that the first band edge found sets both.
            int lo = int.MaxValue, hi = 0;
            // The span covers both directions' masks together.
            maskspan(AutoTestData.t.uptxpsd, ref lo, ref hi);
            maskspan(AutoTestData.t.downtxpsd, ref lo, ref hi);
            // Without any band in either mask, tones 1..255 are used.
            if (hi == 0) { lo = 1; hi = 255; }
            // Mask edges are in spacing units; multiplying turns them into 4.3125 kHz tones.
            lo *= sp;
            hi *= sp;
            int pts = p0 ? 500 : 100;
            // Example: tones 6..511 give a long grid of step 2 with 253 points (6..510) and a
            // short grid of step 6 with 85 points; a step of span / points + 1 keeps the count at
            // or below the limit.
            AutoTestData.ns = (hi - lo) / pts + 1;
            AutoTestData.nn = (hi - lo) / AutoTestData.ns + 1;
            AutoTestData.n0 = lo;
            // Tone grids are in units of 8625 (4.3125 kHz x 2).
            AutoTestData.freqdiv = 8625;
        }

        /// <summary>
        /// Row 0 holds the tone edges; a column counts only when its edge is positive and some
        /// level row below it holds a value.
        /// </summary>
        private static void maskspan(short[,] m, ref int lo, ref int hi)
        {
            for (int c = 0; c < m.GetLength(1); c++)
            {
                if (m[0, c] <= 0) continue;
                for (int r = 1; r < m.GetLength(0); r++)
                {
                    if (m[r, c] == -32768) continue;
                    if (m[0, c] < lo) lo = m[0, c];
                    if (m[0, c] > hi) hi = m[0, c];
                }
            }
        }

        /// <summary>
        /// Top frequency in kHz for each sysindmode; index 9 is the single-frequency mode, handled
        /// before this table is read.
        /// </summary>
        static readonly int[] sysindspan = new int[] { 4, 300, 600, 1500, 3000, 9000, 12000, 18000, 35000, 0, 35000, 106000, 212000 };

        /// <summary>
        /// kHz grid (f0, fs, fn) up to the top frequency of the HDSL/SHDSL system, or of the range
        /// chosen for the system-independent test: 250 points long, 50 short.
        /// </summary>
        public static void hdslmeasrange(bool p0)
        {
            int top;
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                int m = AutoTestData.AutomaticSetup.sysindmode;
                // The single-frequency mode, or a mode outside the table, gives a one-point grid
                // at sysindfreq / 1000 kHz.
                if (m == 9 || m < 0 || m >= sysindspan.Length)
                {
                    AutoTestData.f0 = AutoTestData.AutomaticSetup.sysindfreq / 1000;
                    AutoTestData.fs = 0;
                    AutoTestData.fn = 1;
                    AutoTestData.freqdiv = 2000;
                    return;
                }
                top = sysindspan[m];
            }
            else
            {
                top = AutoTestData.t.maxfreq;
                // Without a top frequency, it is estimated from the line rate and bits per symbol,
                // rounded up by 0.9.
                if (top <= 0 && AutoTestData.t.maxbitload > 0)
                    top = (int)((float)AutoTestData.t.linerate / AutoTestData.t.maxbitload + 0.9);
                // 1000 kHz is the last fallback when neither value is available.
                if (top <= 0) top = 1000;
            }
            int pts = p0 ? 250 : 50;
            // Example: top 343 kHz gives a long grid of step 2 with 172 points (2..344) and a
            // short grid of step 7 with 49 points (7..343).
            AutoTestData.fs = (top + pts - 1) / pts;
            if (AutoTestData.fs < 1) AutoTestData.fs = 1;
            AutoTestData.fn = (top + AutoTestData.fs - 1) / AutoTestData.fs;
            // fn is capped at the point count.
            if (AutoTestData.fn > pts) AutoTestData.fn = pts;
            // The grid starts one step above 0 Hz.
            AutoTestData.f0 = AutoTestData.fs;
            AutoTestData.freqdiv = 2000;
        }

        /// <summary>
        /// Level (dBm/Hz x 100) of the mask at tone n (4.3125 kHz units), linear between the two
        /// breakpoints of the band holding it; band is the mask row (1 = US0 or DS1). -32768
        /// when n lies in no band.
        /// </summary>
        private static int maskpsd(short[,] m, int n, out int band)
        {
            // The same spacing floor of 1 as in vdslmeasrange.
            int sp = AutoTestData.t.subchannelspacing < 1 ? 1 : AutoTestData.t.subchannelspacing;
            for (int r = 1; r < m.GetLength(0); r++)
            {
                for (int c = 0; c + 1 < m.GetLength(1); c++)
                {
                    // A pair of adjacent columns forms a band only where both hold a level in row
                    // r; pairs across two bands always meet a -32768 and are skipped.
                    if (m[r, c] == -32768 || m[r, c + 1] == -32768) continue;
                    int a = m[0, c] * sp, b = m[0, c + 1] * sp;
                    if (n < a || n > b) continue;
                    band = r;
                    if (b == a) return m[r, c];
                    // Example: levels -4000 at tone 33 and -5000 at 133 give -4500 at tone 83,
                    // with integer division.
                    return m[r, c] + (m[r, c + 1] - m[r, c]) * (n - a) / (b - a);
                }
            }
            band = 0;
            return -32768;
        }

        /// <summary>
        /// Downstream transmit level at tone n, lowered by downstream power back-off when
        /// dpboinit switched it on: the exchange signal after ESEL of cable (loss growing with the
        /// square root of frequency, ESEL at 1 MHz), never below MUS.
        /// </summary>
        public static int getpsddn(int p0)
        {
            int band;
            int psd = maskpsd(AutoTestData.t.downtxpsd, p0, out band);
            // Outside every band, or with back-off off, the mask level is returned unchanged.
            if (psd == -32768 || !AutoTestData.dpboflag) return psd;
            // The tone index goes straight to MHz without the spacing factor: tone 232 is about
            // 1.0005 MHz.
            double fmhz = p0 * 4.3125 / 1000.0;
            // With the coefficients dpboinit sets (A 0, B 1, C 0) the loss is ESEL x sqrt(f).
            // Example: psd -4000, ESEL 20 and tone 232 give -6000.5, cut to -6000.
            int e = (int)(psd - AutoTestData.ESEL * 100 * (AutoTestData.An + AutoTestData.Bn * Math.Sqrt(fmhz) + AutoTestData.Cn * fmhz));
            int mus = (int)(AutoTestData.DPBOMUSn * 100);
            // MUS is a floor: the lowered level never goes below it.
            if (e < mus) e = mus;
            // The result never exceeds the mask level.
            return e < psd ? e : psd;
        }

        /// <summary>
        /// Takes the power back-off settings of the setup (ESEL in dB, MUS in dBm/Hz). A true
        /// argument switches back-off off.
        /// </summary>
        public static void dpboinit(bool p0)
        {
            // Back-off is on only when the setup asks for it, the ESEL value is positive and the
            // argument is false.
            AutoTestData.dpboflag = !p0 && AutoTestData.AutomaticSetup.dpbob && AutoTestData.AutomaticSetup.eselvar > 0;
            AutoTestData.ESEL = AutoTestData.AutomaticSetup.eselvar;
            AutoTestData.DPBOMUSn = AutoTestData.AutomaticSetup.musvar;
            // Fixed coefficients: cable loss is modelled as sqrt(f) only.
            AutoTestData.An = 0;
            AutoTestData.Bn = 1;
            AutoTestData.Cn = 0;
        }

        /// <summary>
        /// Maximum loss at the tones of t.freqresplim row 0 for the chosen downstream rate: 10 dB
        /// at 1 MHz for the top rate of the system, growing by 25 dB (ADSL) or 8 dB (VDSL) for
        /// each halving of the rate, scaled with the square root of frequency.
        /// </summary>
        public static void losslimgen()
        {
            // The top rate is the first entry of the downstream list; without a list, row 1 is
            // left as it is.
            int rmax = AutoTestData.t.minratedownlist != null ? AutoTestData.t.minratedownlist[0] : 0;
            int r = AutoTestData.AutomaticSetup.RateDownVal;
            if (rmax <= 0) return;
            // A rate of 0 or less means the top rate, which gives exactly 10 dB at 1 MHz.
            if (r <= 0) r = rmax;
            // Example: ADSL with top 24000 and rate 6000 gives log2 4 = 2 and 10 + 2 x 25 = 60 dB.
            double l1 = 10 + (AutoTestData.t.adsl != 0 ? 25 : 8) * Math.Log((double)rmax / r, 2);
            // The 1 MHz loss is held between 5 and 90 dB.
            if (l1 < 5) l1 = 5;
            if (l1 > 90) l1 = 90;
            int sp = AutoTestData.t.subchannelspacing < 1 ? 1 : AutoTestData.t.subchannelspacing;
            for (int c = 0; c < 12; c++)
            {
                int n = AutoTestData.t.freqresplim[0, c];
                // Columns without a tone get no loss limit.
                if (n == -32768) { AutoTestData.t.freqresplim[1, c] = -32768; continue; }
                // Example: 60 dB at tone 232 (about 1 MHz) gives 6001.5, stored as 6001
                // hundredths.
                double v = l1 * Math.Sqrt(n * sp * 4.3125 / 1000.0) * 100;
                AutoTestData.t.freqresplim[1, c] = (short)(v > 32000 ? 32000 : v);
            }
        }

        /// <summary>
        /// Bit rate (kbit/s) one direction carries over the measured line: per point of the long
        /// grid S/N = transmit PSD - loss - noise (hundredths of dB, written to sn), bits per tone
        /// (written to snb) = log2(1 + S/N - 9.75 dB gap - margin + coding gain), at most the
        /// maximum bit load; each 4.3125 kHz slot carries 4000 symbols/s. Points outside the
        /// direction's bands or without loss or noise get Int16.MinValue.
        /// </summary>
        public static long snbitrateresultvdsl(short[] p0, short[] p1, short[] p2, short[] p3, bool p4)
        {
            long bits = 0;
            // The loop is bounded by the long grid and by the length of p0.
            int nn = Math.Min(AutoTestData.longnn, p0.Length);
            // p4 true is upstream; coding gain and bit load come from that direction's parameters.
            int cg = p4 ? AutoTestData.t.codinggainup : AutoTestData.t.codinggaindown;
            int maxb = p4 ? AutoTestData.t.maxbitloadup : AutoTestData.t.maxbitloaddown;
            // A missing coding gain counts as 0 and a missing bit load as 15.
            if (cg == -32768) cg = 0;
            if (maxb <= 0) maxb = 15;
            // Back-off settings are read again from the setup before every calculation.
            dpboinit(false);
            for (int i = 0; i < nn; i++)
            {
                // Grid points are tones of the long grid: n = longn0 + i x longns.
                int n = AutoTestData.longn0 + i * AutoTestData.longns, band;
                int psd = maskpsd(p4 ? AutoTestData.t.uptxpsd : AutoTestData.t.downtxpsd, n, out band);
                // Downstream uses the level after back-off, while band still comes from the
                // downstream mask.
                if (!p4) psd = getpsddn(n);
                if (psd == -32768 || p2[i] == short.MinValue || p3[i] == short.MinValue)
                {
                    p0[i] = short.MinValue;
                    p1[i] = short.MinValue;
                    continue;
                }
                // S/N is the transmit level minus the measured loss and noise at that point.
                int snr = psd - p2[i] - p3[i];
                p0[i] = (short)Math.Max(-32767, Math.Min(32767, snr));
                // Example: S/N 3975 with margin 600 and coding gain 300 gives 2700, i.e. 10^2.7 =
                // 501.2, and log2 502.2 = 8.97 gives 8 bits.
                int b = (int)Math.Floor(Math.Log(1 + Math.Pow(10, (snr - 975 - margin(p4, band) + cg) / 1000.0), 2));
                if (b > maxb) b = maxb;
                // Less than one bit counts as zero.
                if (b < 1) b = 0;
                p1[i] = (short)b;
                // Each grid point stands for longns tones, so its bits count that many times.
                bits += b * AutoTestData.longns;
            }
            // Each bit per tone carries 4 kbit/s at 4000 symbols/s, so the sum times 4 is the rate
            // in kbit/s.
            return bits * 4;
        }

        /// <summary>
        /// Bands 0 and 1 use the first margin of the direction, band 2 the second, any higher band
        /// the third; an unset margin counts as 0.
        /// </summary>
        private static int margin(bool up, int band)
        {
            short m;
            if (up) m = band <= 1 ? AutoTestData.t.noisemarginus0 : (band == 2 ? AutoTestData.t.noisemarginus1 : AutoTestData.t.noisemarginus2);
            else m = band <= 1 ? AutoTestData.t.noisemarginds1 : (band == 2 ? AutoTestData.t.noisemarginds2 : AutoTestData.t.noisemarginds3);
            return m == -32768 ? 0 : m;
        }

        /// <summary>
        /// Bit rates against the required minimum rates, then the overall verdict.
        /// </summary>
        public static void SNEval()
        {
            long down = AutoTestData.AutomaticSetup.RateDownVal, up = AutoTestData.AutomaticSetup.RateUpVal;
            // G.fast rates are chosen in Mbit/s.
            if (AutoTestData.AutomaticSetup.vmmode == 15) down *= 1000;
            // A required rate of 0 or less sets no requirement in that direction. Example: a
            // G.fast downstream choice of 500 is compared as 500000 kbit/s.
            AutoTestData.AutoResults.sn_qualification = (down <= 0 || AutoTestData.AutoResults.bitratedown >= down) && (up <= 0 || AutoTestData.AutoResults.bitrateup >= up);
            // The overall verdict is recomputed after each S/N evaluation.
            qualify();
        }

        public static int isvdsl()
        {
            // Returns 1 for DSL-class systems that are not ADSL, else 0.
            return dslclass() && AutoTestData.t.adsl == 0 ? 1 : 0;
        }

        /// <summary>
        /// Vectoring systems set vectvar as the parameter editor does (1 for the 8.625 kHz
        /// spacing, 2 otherwise); returns vectvar, 0 when vectoring is off.
        /// </summary>
        public static int isvect()
        {
            if (isvdsl() == 0) return 0;
            // Only listed types set vectvar; for others the stored value is returned unchanged.
            if (Array.IndexOf(vecttypes, AutoTestData.AutomaticSetup.AutoMeasType) >= 0)
                AutoTestData.AutomaticSetup.vectvar = AutoTestData.t.subchannelspacing == 1 ? 2 : 1;
            return AutoTestData.AutomaticSetup.vectvar;
        }

        public static void losserrorbox()
        {
            // A modal message with one OK key about an invalid loss level.
            MesBox m = new MesBox(txt.GetText(txt.LOSSSTR), txt.GetText(txt.INVALIDLEVELSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR));
            m.ShowDialog();
            m = null;
        }

        // ------------------------------------------------------------------
        // Verdict
        // ------------------------------------------------------------------
        /// <summary>
        /// Bit rates, ESEL and the verdict of every ready measurement against the limits in t.
        /// </summary>
        protected static void evaluate()
        {
            int vm = AutoTestData.AutomaticSetup.vmmode;
            // ESEL is computed from the loss sweep only for the ESEL test.
            if (vm == 13 && AutoTestData.AutoResults.loss_ready) eselcalc();
            // Bit rates need the loss and the noise of both ends; otherwise sn_ready stays false
            // and the S/N verdict is ignored.
            if (dslclass() && AutoTestData.AutoResults.loss_ready && AutoTestData.AutoResults.noise_ready && AutoTestData.AutoResults.noise_slavesideready)
            {
                // The margins of the first upstream and downstream bands are recorded in the
                // setup.
                AutoTestData.AutomaticSetup.MarginUp = AutoTestData.t.noisemarginus0;
                AutoTestData.AutomaticSetup.MarginDown = AutoTestData.t.noisemarginds1;
                // Upstream is judged against the noise at the central end and downstream against
                // the noise at the remote end, both over the one loss array.
                AutoTestData.AutoResults.bitrateup = snbitrateresultvdsl(AutoTestData.AutoResults.ARSN_atC, AutoTestData.AutoResults.ARSNb_atC, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atC, true);
                AutoTestData.AutoResults.bitratedown = snbitrateresultvdsl(AutoTestData.AutoResults.ARSN_atR, AutoTestData.AutoResults.ARSNb_atR, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atR, false);
                AutoTestData.AutoResults.sn_ready = true;
                // Bit rates per margin are built right after the main rates, from the same arrays.
                speedlists();
            }
            bool vf = vm == 12;
            // In the voice table most limit rows sit one row lower, so o shifts them.
            int o = vf ? 1 : 0;
            automaticresstruct r = AutoTestData.AutoResults;
            // Voice loss has a minimum (row 1) and a maximum (row 2); DSL loss has only the
            // maximum in row 1.
            r.loss_qualification = check(LOSS, r.ARLoss, null, vf ? 1 : -1, vf ? 2 : 1);
            // Voice also fails when the 1020 Hz loss exceeds vfloss1020 x 10.
            if (vf && r.loss1ref_ready && AutoTestData.t.vfloss1020 != -32768 && r.vfLossRefM > AutoTestData.t.vfloss1020 * 10) r.loss_qualification = false;
            // With both rows -1, check passes every point, so the noise verdict rests on the
            // inputnoise ceiling alone; it is skipped when limits are off or the table gives no
            // value.
            r.noise_qualification = check(NOISE, r.ARNoise_atC, r.noise_slavesideready ? r.ARNoise_atR : null, -1, -1)
                && (!haslimits() || AutoTestData.t.inputnoise == -32768 || AutoTestData.t.inputnoise == 0 || below(r.ARNoise_atC, AutoTestData.t.inputnoise));
            // Voice replaces the sweep verdict with the psophometric noise of each end against
            // vfnoise x 10; the remote end counts only when its value arrived.
            if (vf && AutoTestData.t.vfnoise != -32768)
                r.noise_qualification = r.vfNoiseM <= AutoTestData.t.vfnoise * 10 && (!r.noisepsopho_slavesideready || r.vfNoiseS <= AutoTestData.t.vfnoise * 10);
            // Impedance is checked against a minimum and a maximum row: DSL rows 2 and 3, voice
            // rows 3 and 4.
            r.imped_qualification = check(IMPED, r.ARImp_atC, r.imped_slavesideready ? r.ARImp_atR : null, 2 + o, 3 + o);
            // Balance, return loss, NEXT and FEXT are minimums only: DSL rows 4..7, voice rows 6,
            // 5, 7 and 8.
            r.balance_qualification = check(BALANCE, r.ARBalance_atC, r.balance_slavesideready ? r.ARBalance_atR : null, vf ? 6 : 4, -1);
            r.retloss_qualification = check(RETLOSS, r.ARRetLoss_atC, r.retloss_slavesideready ? r.ARRetLoss_atR : null, 5, -1);
            r.next_qualification = check(NEXT, r.ARNext_atC, r.next_slavesideready ? r.ARNext_atR : null, 6 + o, -1);
            r.fext_qualification = check(FEXT, r.ARFext_atC, r.fext_slavesideready ? r.ARFext_atR : null, 7 + o, -1);
            if (vf)
            {
                // The tone level minus the noise must reach vftdist x 10; a missing limit passes.
                r.totaldistorsion_qualification = AutoTestData.t.vftdist == -32768 || r.vfTDCondiToneM - r.vfTDPsophNoiseM >= AutoTestData.t.vftdist * 10;
                r.groupdelay_qualification = groupdelayok(r.ARGroupd_atC) && (!r.groupdelay_slavesideready || groupdelayok(r.ARGroupd_atR));
                // Phase jitter against vfjitter x 100 and the absolute frequency error against
                // vffreqerr x 10, at the central end only.
                r.jitterfreq_qualification = (AutoTestData.t.vfjitter == -32768 || r.vfJPhaseJittM <= AutoTestData.t.vfjitter * 100)
                    && (AutoTestData.t.vffreqerr == -32768 || Math.Abs(r.vfJFreqErrM) <= AutoTestData.t.vffreqerr * 10);
                // Each event count must stay at or below its limit; a missing limit passes.
                r.eventcounter_qualification = count(r.vfEAmpHitM, AutoTestData.t.vfahitcnt) && count(r.vfEPhaseHitM, AutoTestData.t.vfphitcnt)
                    && count(r.vfEInterrM, AutoTestData.t.vfintcnt) && count(r.vfEImpNoiseM, AutoTestData.t.vfimpnoisecnt);
            }
            // The verdicts reach AutoResults only through this assignment, so SNEval and showstate
            // see them afterwards.
            AutoTestData.AutoResults = r;
            SNEval();
        }

        private static bool haslimits()
        {
            int vm = AutoTestData.AutomaticSetup.vmmode;
            // ESEL has no limits; the system-independent test has them only when run from a stored
            // set (ownlimits).
            return vm != 13 && (vm != 11 || ownlimits);
        }

        private static bool count(int n, short max)
        {
            return max == -32768 || n <= max;
        }

        private static bool below(short[] d, int max)
        {
            int f, st, num;
            // The noise grid gives the number of points to test; points holding short.MinValue are
            // skipped.
            grid(NOISE, out f, out st, out num);
            for (int i = 0; i < num && i < d.Length; i++)
                if (d[i] != short.MinValue && d[i] > max) return false;
            return true;
        }

        /// <summary>
        /// Group delay points sit from index 40 of the array, as GroupDelResult reads them.
        /// </summary>
        private static bool groupdelayok(short[] d)
        {
            int f, st, num;
            grid(GROUPDELAY, out f, out st, out num);
            // Points are read from index 40 on; the table limit comes from row 9 with unit 2, so
            // table frequencies are in Hz.
            for (int i = 0; i < num && i + 40 < d.Length; i++)
            {
                // Example: at 1000 Hz (f + st x i = 2000) the first table point at or above is
                // 1000 Hz, whose group delay limit is used.
                short lim = limit(AutoTestData.t.vffreqresplim, 9, f + st * i, 2);
                if (lim != -32768 && d[i + 40] != short.MinValue && d[i + 40] > lim) return false;
            }
            return true;
        }

        /// <summary>
        /// Every point of the step's grid against the limit rows (min, max; -1 none) of the
        /// limit table (voice loss is stored relative to 1020 Hz).
        /// </summary>
        protected static bool check(int s, short[] c, short[] r, int rowmin, int rowmax)
        {
            int f, st, num;
            grid(s, out f, out st, out num);
            // Without limits every step passes.
            if (!haslimits()) return true;
            bool vf = AutoTestData.AutomaticSetup.vmmode == 12;
            short[,] l = vf ? AutoTestData.t.vffreqresplim : AutoTestData.t.freqresplim;
            // Limit table column frequencies are in Hz (voice, unit 2), kHz (HDSL, 2000) or tones
            // of the spacing (DSL, 8625 x spacing), matching the grid's Hz x 2.
            int unit = vf ? 2 : (hdslclass() ? 2000 : 8625 * (AutoTestData.t.subchannelspacing < 1 ? 1 : AutoTestData.t.subchannelspacing));
            // Side 0 is the central end and side 1 the remote end; a null remote array is skipped.
            for (int side = 0; side < 2; side++)
            {
                short[] d = side == 0 ? c : r;
                if (d == null) continue;
                for (int i = 0; i < num && i < d.Length; i++)
                {
                    // Missing points never fail.
                    if (d[i] == short.MinValue) continue;
                    int v = d[i];
                    if (rowmin >= 0)
                    {
                        short lo = limit(l, rowmin, f + st * i, unit);
                        // The first point outside a limit ends the check with false.
                        if (lo != -32768 && v < lo) return false;
                    }
                    if (rowmax >= 0)
                    {
                        short hi = limit(l, rowmax, f + st * i, unit);
                        if (hi != -32768 && v > hi) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Limit at frequency f (Hz x 2): the value of the first table point (row 0, in unit) at or
        /// above f, as the result screens step their tolerance lines.
        /// </summary>
        private static short limit(short[,] l, int row, int f, int unit)
        {
            // Example: DSL frequency 862500 with unit 8625 gives k = 100; in a table of tones 6,
            // 31, 33, 511 the value of the 511 column is used.
            double k = (double)f / unit;
            for (int c = 0; c < 12; c++)
            {
                // The first empty column ends the table; a frequency above the last point has no
                // limit.
                if (l[0, c] == -32768) break;
                if (l[0, c] >= k) return l[row, c];
            }
            return -32768;
        }

        /// <summary>
        /// Overall verdict: every ready measurement must pass.
        /// </summary>
        private static void qualify()
        {
            automaticresstruct r = AutoTestData.AutoResults;
            bool q = true;
            // A measurement that is not ready does not affect the verdict; loss counts when either
            // the sweep or the 1020 Hz reference is ready.
            if ((r.loss_ready || r.loss1ref_ready) && !r.loss_qualification) q = false;
            if ((r.noise_ready || r.noisepsopho_ready) && !r.noise_qualification) q = false;
            if (r.retloss_ready && !r.retloss_qualification) q = false;
            if (r.imped_ready && !r.imped_qualification) q = false;
            if (r.balance_ready && !r.balance_qualification) q = false;
            if (r.next_ready && !r.next_qualification) q = false;
            if (r.fext_ready && !r.fext_qualification) q = false;
            if (r.sn_ready && !r.sn_qualification) q = false;
            if (r.totaldistorsion_ready && !r.totaldistorsion_qualification) q = false;
            if (r.groupdelay_ready && !r.groupdelay_qualification) q = false;
            if (r.jitterfreq_ready && !r.jitterfreq_qualification) q = false;
            if (r.eventcounter_ready && !r.eventcounter_qualification) q = false;
            AutoTestData.AutoResults.meas_qualification = q;
        }

        /// <summary>
        /// ESEL: the loss at 1 MHz (point 23 of the 80..1040 kHz grid); the calculated curve is
        /// that loss scaled with the square root of frequency.
        /// </summary>
        private static void eselcalc()
        {
            // Point 23 of the ESEL grid is 80 + 23 x 40 = 1000 kHz.
            int idx = 23;
            short l = AutoTestData.AutoResults.ARLoss[idx];
            AutoTestData.AutoResults.eselidx = idx;
            AutoTestData.AutoResults.eselfreq = 1000;
            // eseldb is cut to whole dB, ESEL keeps the fraction: loss 2350 gives 23 and 23.5.
            AutoTestData.AutoResults.eseldb = l / 100;
            AutoTestData.ESEL = l / 100f;
            for (int i = 0; i < 25; i++)
                AutoTestData.AutoResults.ARLossCalc[i] = (short)(l * Math.Sqrt((80 + 40 * i) / 1000.0));
        }

        /// <summary>
        /// Bit rate at 0..19 dB margin in every band, for the rate lists of SNResult.
        /// </summary>
        private static void speedlists()
        {
            // t is saved before the margins are overwritten and assigned back once the lists are
            // built.
            partabtmp keep = AutoTestData.t;
            // Scratch arrays of 500 points, the most the long tone grid can hold; their results
            // are not kept.
            short[] sn = new short[500], b = new short[500];
            // List index m is the margin in dB: m x 100 hundredths in every band of both
            // directions.
            for (int m = 0; m < 20; m++)
            {
                short v = (short)(m * 100);
                AutoTestData.t.noisemarginus0 = AutoTestData.t.noisemarginus1 = AutoTestData.t.noisemarginus2 = v;
                AutoTestData.t.noisemarginds1 = AutoTestData.t.noisemarginds2 = AutoTestData.t.noisemarginds3 = v;
                AutoTestData.speedup[m] = snbitrateresultvdsl(sn, b, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atC, true);
                AutoTestData.speeddown[m] = snbitrateresultvdsl(sn, b, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atR, false);
            }
            AutoTestData.t = keep;
        }

        // ------------------------------------------------------------------
        // Report rows
        // ------------------------------------------------------------------
        /// <summary>
        /// Appends a six-column row to the report result tables (print and CSV).
        /// </summary>
        public static void docresline(string p0, string p1, string p2, string p3, string p4, string p5)
        {
            // One row index serves the print and CSV tables alike, so their rows stay aligned.
            string[] s = new string[] { p0, p1, p2, p3, p4, p5 };
            int row = AutoTestData.docidx;
            bool added = false;
            foreach (string[,] t in new string[][,] { @var.document.ResultStr, @var.document.CsvResultStr })
            {
                // A missing or full table is skipped; when neither takes the row, docidx does not
                // advance and the row is lost.
                if (t == null || row >= t.GetLength(0)) continue;
                for (int j = 0; j < 6 && j < t.GetLength(1); j++) t[row, j] = s[j];
                added = true;
            }
            if (added) AutoTestData.docidx++;
        }

        /// <summary>
        /// Writes a six-column row into the first free row of the report setup table.
        /// </summary>
        public static void docsetline(string p0, string p1, string p2, string p3, string p4, string p5)
        {
            string[,] t = @var.document.SetupStr;
            if (t == null) return;
            string[] s = new string[] { p0, p1, p2, p3, p4, p5 };
            // A row counts as free when its first column is null, so a row written with a null
            // first value is overwritten by the next call; with no free row, nothing is written.
            for (int i = 0; i < t.GetLength(0); i++)
            {
                if (t[i, 0] != null) continue;
                for (int j = 0; j < 6 && j < t.GetLength(1); j++) t[i, j] = s[j];
                return;
            }
        }

        // ------------------------------------------------------------------
        // Parameter tables
        // ------------------------------------------------------------------
        /// <summary>
        /// Stock DSL table entry (AutoTestData type constants 1..80) into t. The arrays are
        /// copied, so edits of t (ADLU) never reach the stock table.
        /// </summary>
        public static void tcopy(int p0)
        {
            // Reads one entry of the stock DSL table by type constant.
            partab s = AutoTestData.stockvdslparstruct[p0];
            // Arrays are cloned so that edits of t never change the stock entry or the other types
            // that share its arrays.
            AutoTestData.t.minrateuplist = (int[])s.minrateuplist.Clone();
            AutoTestData.t.minratedownlist = (int[])s.minratedownlist.Clone();
            AutoTestData.t.maxtxpowerup = s.maxtxpowerup;
            AutoTestData.t.maxtxpowerdown = s.maxtxpowerdown;
            AutoTestData.t.maxbitloadup = s.maxbitloadup;
            AutoTestData.t.maxbitloaddown = s.maxbitloaddown;
            AutoTestData.t.codinggainup = s.codinggainup;
            AutoTestData.t.codinggaindown = s.codinggaindown;
            // Each direction has one stock margin, copied into all three bands and into their
            // defaults.
            AutoTestData.t.noisemarginus0 = AutoTestData.t.noisemarginus1 = AutoTestData.t.noisemarginus2 = s.noisemarginup;
            AutoTestData.t.noisemarginds1 = AutoTestData.t.noisemarginds2 = AutoTestData.t.noisemarginds3 = s.noisemargindown;
            AutoTestData.t.noisemarginus0def = AutoTestData.t.noisemarginus1def = AutoTestData.t.noisemarginus2def = s.noisemarginup;
            AutoTestData.t.noisemarginds1def = AutoTestData.t.noisemarginds2def = AutoTestData.t.noisemarginds3def = s.noisemargindown;
            AutoTestData.t.subchannelspacing = s.subchannelspacing;
            AutoTestData.t.imped = s.imped;
            AutoTestData.t.dpbo = s.dpbo;
            AutoTestData.t.upbo = s.upbo;
            AutoTestData.t.adsl = s.adsl;
            AutoTestData.t.adlu = s.adlu;
            // DSL stock entries have no input noise limit, so evaluate's noise ceiling does not
            // apply to them.
            AutoTestData.t.inputnoise = -32768;
            AutoTestData.t.freqresplim = (short[,])s.freqresplim.Clone();
            AutoTestData.t.uptxpsd = (short[,])s.uptxpsd.Clone();
            AutoTestData.t.downtxpsd = (short[,])s.downtxpsd.Clone();
        }

        /// <summary>
        /// Stock SHDSL/HDSL/ISDN entry into t; the limits are built afterwards (hdslcalc).
        /// </summary>
        public static void tshcopy(int p0)
        {
            partabsh s = AutoTestData.stockhdslparstruct[p0];
            AutoTestData.t.bitrate = s.bitrate;
            AutoTestData.t.linerate = s.linerate;
            AutoTestData.t.minfreq = s.minfreq;
            AutoTestData.t.maxfreq = s.maxfreq;
            AutoTestData.t.maxtxpower = s.maxtxpower;
            AutoTestData.t.maxbitload = s.maxbitload;
            AutoTestData.t.codinggain = s.codinggain;
            AutoTestData.t.noisemargin = s.noisemargin;
            AutoTestData.t.inputnoise = s.inputnoise;
            AutoTestData.t.imped = s.imped;
            AutoTestData.t.el04 = s.el04;
            // HDSL entries have no tone spacing, no ADSL flag and no masks: all three tables are
            // filled with -32768.
            AutoTestData.t.subchannelspacing = 1;
            AutoTestData.t.adsl = 0;
            AutoTestData.t.freqresplim = fill(new short[11, 16]);
            AutoTestData.t.uptxpsd = fill(new short[8, 16]);
            AutoTestData.t.downtxpsd = fill(new short[8, 16]);
        }

        /// <summary>
        /// Stock voice-frequency circuit entry into t.
        /// </summary>
        public static void tvfcopy(int p0)
        {
            partabvf s = AutoTestData.stockvfparstruct[p0];
            AutoTestData.t.vfimped = s.vfimped;
            AutoTestData.t.vfnomtxlev = s.vfnomtxlev;
            AutoTestData.t.vfloss1020 = s.vfloss1020;
            AutoTestData.t.vfnoise = s.vfnoise;
            AutoTestData.t.vftdist = s.vftdist;
            AutoTestData.t.vfctone = s.vfctone;
            AutoTestData.t.vfjitter = s.vfjitter;
            AutoTestData.t.vffreqerr = s.vffreqerr;
            AutoTestData.t.vfahitthr = s.vfahitthr;
            AutoTestData.t.vfphitthr = s.vfphitthr;
            AutoTestData.t.vfintthr = s.vfintthr;
            AutoTestData.t.vfimpnoisethr = s.vfimpnoisethr;
            AutoTestData.t.vfahitcnt = s.vfahitcnt;
            AutoTestData.t.vfphitcnt = s.vfphitcnt;
            AutoTestData.t.vfintcnt = s.vfintcnt;
            AutoTestData.t.vfimpnoisecnt = s.vfimpnoisecnt;
            AutoTestData.t.vfgroupdelref = s.vfgroupdelref;
            // The voice limit table is cloned, like the DSL tables in tcopy.
            AutoTestData.t.vffreqresplim = (short[,])s.vffreqresplim.Clone();
        }

        /// <summary>
        /// t into the flat copy kept in the setup (AutomaticSetup.t0), before a setup is saved.
        /// Single values go by field name, the tables row by row into the fixed rows.
        /// </summary>
        public static void t2t0copy()
        {
            // Fields are set on o through reflection, and o is cast back to partabtmpx once all
            // are filled.
            object o = new partabtmpx();
            object t = AutoTestData.t;
            foreach (FieldInfo f in typeof(partabtmpx).GetFields())
            {
                FieldInfo g = typeof(partabtmp).GetField(f.Name);
                // Only fields of type short present in both types under the same name are copied
                // here; other types are handled below or not at all.
                if (g != null && f.FieldType == typeof(short)) f.SetValue(o, g.GetValue(t));
            }
            // Each table goes into numbered row fields (freqresplim0..freqresplim10 and so on) of
            // fixed size; missing cells become -32768.
            torows(o, "vffreqresplim", AutoTestData.t.vffreqresplim, 12, 12);
            torows(o, "freqresplim", AutoTestData.t.freqresplim, 11, 16);
            torows(o, "uptxpsd", AutoTestData.t.uptxpsd, 8, 16);
            torows(o, "downtxpsd", AutoTestData.t.downtxpsd, 8, 16);
            // Rate lists are stored with exactly 13 entries.
            typeof(partabtmpx).GetField("minrateuplist").SetValue(o, list(AutoTestData.t.minrateuplist));
            typeof(partabtmpx).GetField("minratedownlist").SetValue(o, list(AutoTestData.t.minratedownlist));
            AutoTestData.AutomaticSetup.t0 = (partabtmpx)o;
        }

        /// <summary>
        /// The setup's flat copy back into t, after a setup was loaded.
        /// </summary>
        public static void t02tcopy()
        {
            object o = AutoTestData.AutomaticSetup.t0;
            object t = AutoTestData.t;
            foreach (FieldInfo f in typeof(partabtmpx).GetFields())
            {
                FieldInfo g = typeof(partabtmp).GetField(f.Name);
                // The reverse of t2t0copy: short fields of t0 go into t by name.
                if (g != null && f.FieldType == typeof(short)) g.SetValue(t, f.GetValue(o));
            }
            partabtmp n = (partabtmp)t;
            // The tables are rebuilt as new arrays, so t never shares arrays with the setup copy.
            n.vffreqresplim = fromrows(o, "vffreqresplim", 12, 12);
            n.freqresplim = fromrows(o, "freqresplim", 11, 16);
            n.uptxpsd = fromrows(o, "uptxpsd", 8, 16);
            n.downtxpsd = fromrows(o, "downtxpsd", 8, 16);
            n.minrateuplist = list((int[])typeof(partabtmpx).GetField("minrateuplist").GetValue(o));
            n.minratedownlist = list((int[])typeof(partabtmpx).GetField("minratedownlist").GetValue(o));
            AutoTestData.t = n;
        }

        private static void torows(object o, string name, short[,] a, int rows, int cols)
        {
            for (int r = 0; r < rows; r++)
            {
                short[] row = new short[cols];
                // Cells outside the source array, or all cells of a null source, are stored as
                // -32768.
                for (int c = 0; c < cols; c++) row[c] = a != null && r < a.GetLength(0) && c < a.GetLength(1) ? a[r, c] : (short)-32768;
                // Row r is stored in the field named name + r; that field must exist in
                // partabtmpx.
                typeof(partabtmpx).GetField(name + r.ToString()).SetValue(o, row);
            }
        }

        private static short[,] fromrows(object o, string name, int rows, int cols)
        {
            // Cells not covered by a stored row stay -32768: a null row leaves the whole row
            // empty, a short one leaves its tail.
            short[,] a = fill(new short[rows, cols]);
            for (int r = 0; r < rows; r++)
            {
                short[] row = (short[])typeof(partabtmpx).GetField(name + r.ToString()).GetValue(o);
                for (int c = 0; row != null && c < cols && c < row.Length; c++) a[r, c] = row[c];
            }
            return a;
        }

        private static int[] list(int[] a)
        {
            // Always 13 entries: shorter lists are padded with zeros, longer ones cut, and null
            // gives 13 zeros.
            int[] l = new int[13];
            if (a != null) Array.Copy(a, l, Math.Min(a.Length, 13));
            return l;
        }

        private static short[,] fill(short[,] a)
        {
            // -32768 marks an empty cell throughout the tables; the same array is returned so
            // calls can be nested.
            for (int r = 0; r < a.GetLength(0); r++)
                for (int c = 0; c < a.GetLength(1); c++) a[r, c] = -32768;
            return a;
        }

        /// <summary>
        /// Builds the stock tables and the other fixed tables AutoTestData holds, and gives t its
        /// arrays. Called once, from AutoTestData's static constructor.
        /// </summary>
        public static void stockinit()
        {
            // t gets its tables at fixed sizes: limits 11 x 16, masks 8 x 16, voice limits 12 x
            // 12.
            AutoTestData.t.freqresplim = fill(new short[11, 16]);
            AutoTestData.t.uptxpsd = fill(new short[8, 16]);
            AutoTestData.t.downtxpsd = fill(new short[8, 16]);
            AutoTestData.t.vffreqresplim = fill(new short[12, 12]);
            AutoTestData.t.minrateuplist = new int[13];
            AutoTestData.t.minratedownlist = new int[13];
            AutoTestData.MSRes = new MasterSlaveRes();
            // Room for 600 rates per direction; speedlists fills the first 20.
            AutoTestData.speedup = new long[600];
            AutoTestData.speeddown = new long[600];
            // Values end with 0.
            AutoTestData.gaugetab = new int[] { 40, 50, 60, 80, 90, 120, 0 };
            AutoTestData.stockvdslparstruct = StockTables.dsl();
            AutoTestData.stockhdslparstruct = StockTables.hdsl();
            AutoTestData.stockvfparstruct = StockTables.vf();
            AutoTestData.hdsltypeidx = StockTables.hdsltypes();
            // Two ADLU tables: upstream tones from 6 at 56 kbit/s per tone, and from 1 at 52.
            AutoTestData.adlutab1 = StockTables.adlu(6, 56);
            AutoTestData.adlutab2 = StockTables.adlu(1, 52);
            AutoTestData.gfreqlistl = StockTables.gfast();
            // t0 is built from the empty t, so a setup saved before any system is chosen still
            // holds all its rows.
            t2t0copy();
        }

        /// <summary>
        /// Fixed parameter tables of the standard systems. Band edges are tone indexes of 4.3125
        /// kHz (G.fast: 51.75 kHz, spacing 12) after the public band plans (G.992.x annexes, G.993.2
        /// band plans 997/998 with US0 types A 25-138, B 120-276, M 25-276 kHz, profiles 8, 12, 17a,
        /// 35b, G.9701 106/212 MHz); powers in 1/100 dBm, PSD levels in 1/100 dBm/Hz, rates in
        /// kbit/s (G.fast lists in Mbit/s).
        /// </summary>
        private static class StockTables
        {
            /// <summary>
            /// The empty-cell value, shorter to write in the tables.
            /// </summary>
            const short X = -32768;

            /// <summary>
            /// Values shared by one family of systems: downstream and upstream rate lists, powers,
            /// bit load, ADSL and back-off flags, and the tone spacing factor, 1 unless set.
            /// </summary>
            class F
            {
                public int[] dn, up;
                public short pup, pdn, bits, adsl, dpbo, upbo, sp = 1;
            }

            static F fam(int[] dn, int[] up, int pup, int pdn, int bits, int adsl, int dpbo, int upbo)
            {
                F f = new F();
                f.dn = dn; f.up = up;
                f.pup = (short)pup; f.pdn = (short)pdn; f.bits = (short)bits;
                f.adsl = (short)adsl; f.dpbo = (short)dpbo; f.upbo = (short)upbo;
                return f;
            }

            /// <summary>
            /// ADSL2+ family: 12.5 dBm up, 20.4 dBm down, 15 bits, ADSL flag and downstream
            /// back-off set.
            /// </summary>
            static readonly F A2P = fam(new int[] { 24000, 20000, 16000, 12000, 8000, 4000, 2000 }, new int[] { 1024, 1024, 1024, 1024, 800, 640, 256 }, 1250, 2040, 15, 1, 1, 0);
            static readonly F A2 = fam(new int[] { 12000, 8000, 6000, 4000, 2000 }, new int[] { 1024, 800, 640, 512, 256 }, 1250, 2040, 15, 1, 0, 0);
            static readonly F A1 = fam(new int[] { 8000, 6000, 4000, 2000, 1000 }, new int[] { 800, 640, 512, 256, 128 }, 1250, 2040, 15, 1, 0, 0);
            /// <summary>
            /// The family with at most 8 bits per tone and 16.3 dBm downstream.
            /// </summary>
            static readonly F GL = fam(new int[] { 1500, 1000, 640, 384 }, new int[] { 512, 384, 256, 128 }, 1250, 1630, 8, 1, 0, 0);
            static readonly F RE = fam(new int[] { 2000, 1500, 1000, 512 }, new int[] { 512, 384, 256, 128 }, 1250, 2040, 15, 1, 0, 0);
            /// <summary>
            /// VDSL2 families by profile; rates fall from each profile's top rate, and both
            /// back-off flags are set.
            /// </summary>
            static readonly F V8 = fam(new int[] { 50000, 40000, 25000, 16000 }, new int[] { 10000, 8000, 5000, 2400 }, 1450, 2050, 15, 0, 1, 1);
            static readonly F V10 = fam(new int[] { 50000, 25000 }, new int[] { 10000, 5000 }, 1450, 1450, 15, 0, 1, 1);
            static readonly F V12 = fam(new int[] { 60000, 50000, 25000, 16000 }, new int[] { 20000, 15000, 10000, 2400 }, 1450, 1450, 15, 0, 1, 1);
            static readonly F V17 = fam(new int[] { 100000, 75000, 50000, 25000, 16000 }, new int[] { 40000, 30000, 10000, 5000, 2400 }, 1450, 1450, 15, 0, 1, 1);
            static readonly F V35 = fam(new int[] { 250000, 200000, 175000, 100000, 50000 }, new int[] { 40000, 40000, 40000, 40000, 10000 }, 1450, 1700, 15, 0, 1, 1);
            /// <summary>
            /// VDSL1 rates, without back-off.
            /// </summary>
            static readonly F V1 = fam(new int[] { 52000, 26000, 13000 }, new int[] { 6400, 3200, 1600 }, 1450, 1450, 15, 0, 0, 0);

            /// <summary>
            /// Profiles 8, 10, 17 and 35 have families of their own; all others, 7 and 12 included,
            /// use the profile 12 rates.
            /// </summary>
            static F famof(int prof)
            {
                switch (prof)
                {
                    case 8: return V8;
                    case 10: return V10;
                    case 17: return V17;
                    case 35: return V35;
                }
                return V12;
            }

            /// <summary>
            /// 998 plan: US0, DS1 up to 3.75 MHz, US1 to 5.2, DS2 to 8.5, US2 to 12 (10 for
            /// profile 10, none for 8), DS3 to 17.664 (17a) or 35.328 MHz (35b).
            /// </summary>
            static partab v998(int us0s, int us0e, int ds1s, int prof, bool m2)
            {
                // us2e and ds3e are the top tones of US2 and DS3 (0 for none). Example: profile 12
                // gives US2 1972..2782 and no DS3; profile 17 adds DS3 2783..4095.
                int us2e = prof == 8 ? 0 : (prof == 10 ? 2318 : 2782);
                int ds3e = prof == 17 ? 4095 : (prof == 35 ? 8191 : 0);
                // Upstream has four band slots (US0, US1, US2, one unused) and downstream three; a
                // band starting at 0 is left out.
                return vdsl(famof(prof), new int[] { us0s, us0e, 870, 1205, us2e == 0 ? 0 : 1972, us2e, 0, 0 },
                    new int[] { ds1s, 869, 1206, 1971, ds3e == 0 ? 0 : 2783, ds3e }, m2);
            }

            /// <summary>
            /// 997 plan: DS1 up to 3 MHz, US1 to 5.1, DS2 to 7.05, US2 to 12 (8.5 for profile 8,
            /// none for 7), DS3 to 17.664 MHz for 17a.
            /// </summary>
            static partab v997(int us0s, int us0e, int ds1s, int prof, bool m2)
            {
                // Profile 7 has no US2, profile 8 ends US2 at tone 1971, the others at 2782.
                int us2e = prof == 7 ? 0 : (prof == 8 ? 1971 : 2782);
                return vdsl(famof(prof), new int[] { us0s, us0e, 696, 1182, us2e == 0 ? 0 : 1635, us2e, 0, 0 },
                    new int[] { ds1s, 695, 1183, 1634, prof == 17 ? 2783 : 0, prof == 17 ? 4095 : 0 }, m2);
            }

            static partab vdsl(F f, int[] up, int[] dn, bool m2)
            {
                // US0 is at -38 dBm/Hz; the other bands are at -50 up and -40 down, or -46.5 and
                // -36.5 with m2 set.
                return make(f, up, dn, -3800, (short)(m2 ? -4650 : -5000), (short)(m2 ? -3650 : -4000), 0);
            }

            static partab adsl(F f, int uss, int use, int dss, int dse, int adlu)
            {
                // One band per direction: upstream -38 dBm/Hz, downstream -40 dBm/Hz.
                return make(f, new int[] { uss, use }, new int[] { dss, dse }, -3800, -3800, -4000, (short)adlu);
            }

            static partab make(F f, int[] up, int[] dn, short us0psd, short uspsd, short dspsd, short adlu)
            {
                partab p = new partab();
                // Rate lists are padded to 13 entries.
                p.minratedownlist = list(f.dn);
                p.minrateuplist = list(f.up);
                p.maxtxpowerup = f.pup;
                p.maxtxpowerdown = f.pdn;
                p.maxbitloadup = p.maxbitloaddown = f.bits;
                // Every stock DSL system gets 3 dB coding gain, 6 dB margin and 100 ohm.
                p.codinggainup = p.codinggaindown = 300;
                p.noisemarginup = p.noisemargindown = 600;
                p.subchannelspacing = f.sp;
                p.imped = 100;
                p.dpbo = f.dpbo;
                p.upbo = f.upbo;
                p.adsl = f.adsl;
                p.adlu = adlu;
                // The band levels follow the slot order: US0 first, then US1..US3; downstream
                // DS1..DS3.
                p.uptxpsd = mask(up, new short[] { us0psd, uspsd, uspsd, uspsd });
                p.downtxpsd = mask(dn, new short[] { dspsd, dspsd, dspsd });
                // Limits are placed at the band edges of both directions.
                p.freqresplim = limits(up, dn, f.sp);
                return p;
            }

            /// <summary>
            /// Each band takes two adjacent columns (first and last tone); its level sits in the
            /// band's own row (1 = US0 / DS1).
            /// </summary>
            static short[,] mask(int[] edges, short[] psd)
            {
                short[,] m = fill(new short[8, 16]);
                // c advances only for bands present, so columns stay packed while the level row
                // stays b + 1. Example: up edges {0, 0, 870, 1205} put US1 in columns 0 and 1 but
                // in row 2.
                for (int b = 0, c = 0; 2 * b + 1 < edges.Length; b++)
                {
                    if (edges[2 * b] <= 0) continue;
                    m[0, c] = (short)edges[2 * b];
                    m[0, c + 1] = (short)edges[2 * b + 1];
                    m[b + 1, c] = m[b + 1, c + 1] = psd[b];
                    c += 2;
                }
                return m;
            }

            /// <summary>
            /// Limit points at the band edges: loss for the top rate (10 dB at 1 MHz), 80-130 ohm,
            /// and balance, return loss, NEXT and FEXT minimums falling with frequency.
            /// </summary>
            static short[,] limits(int[] up, int[] dn, int sp)
            {
                // All distinct band edges of both directions, sorted, become limit columns, at
                // most 12 of them.
                short[,] l = fill(new short[11, 16]);
                System.Collections.Generic.List<int> tones = new System.Collections.Generic.List<int>();
                foreach (int[] e in new int[][] { up, dn })
                    foreach (int n in e)
                        if (n > 0 && !tones.Contains(n)) tones.Add(n);
                tones.Sort();
                for (int c = 0; c < tones.Count && c < 12; c++)
                {
                    // f is in kHz: tone x spacing x 4.3125.
                    double f = tones[c] * sp * 4.3125;
                    // Zone 0 up to 1104 kHz, zone 1 up to 12 MHz, zone 2 above; minimums drop with
                    // each zone.
                    int zone = f <= 1104 ? 0 : (f <= 12000 ? 1 : 2);
                    l[0, c] = (short)tones[c];
                    // Example: tone 511 is 2203.7 kHz, giving 1000 x sqrt(2.2037) = 1484
                    // hundredths of loss.
                    l[1, c] = (short)Math.Min(32000, 1000 * Math.Sqrt(f / 1000));
                    l[2, c] = 800;
                    l[3, c] = 1300;
                    // Row 4 is 46 dB in zone 0, 40 in zone 1 and 35 in zone 2.
                    l[4, c] = (short)(4600 - zone * 600 + (zone == 2 ? 100 : 0));
                    l[5, c] = 1000;
                    // NEXT falls 50, 45, 40 dB and FEXT 45, 40, 35 dB over the three zones; rows
                    // 8..10 stay empty.
                    l[6, c] = (short)(5000 - zone * 500);
                    l[7, c] = (short)(4500 - zone * 500);
                }
                return l;
            }

            public static partab[] dsl()
            {
                // 81 slots indexed by type constant; aliased entries below share the same arrays,
                // which tcopy clones before use.
                partab[] p = new partab[81];
                // US0 from tone 28 to 64 is about 121 to 276 kHz; DS1 begins right above it.
                p[1] = v998(28, 64, 65, 12, false);
                p[2] = v998(28, 64, 65, 8, true);
                p[3] = v998(28, 64, 65, 12, true);
                p[4] = v998(28, 64, 65, 17, true);
                // Start and end 0 leave out US0.
                p[5] = v998(0, 0, 65, 12, false);
                p[6] = v998(0, 0, 65, 12, true);
                // US0 from tone 6 to 32 is about 26 to 138 kHz.
                p[7] = v997(6, 32, 33, 7, false);
                p[8] = v997(6, 64, 65, 8, false);
                p[9] = v997(6, 64, 65, 12, false);
                p[10] = v997(6, 64, 65, 8, true);
                p[11] = v997(6, 32, 33, 12, true);
                p[12] = v997(6, 64, 65, 12, true);
                p[13] = v998(6, 32, 33, 12, false);
                p[14] = v998(6, 32, 33, 12, true);
                p[15] = v998(6, 64, 65, 8, true);
                p[16] = v998(6, 64, 65, 12, true);
                p[17] = v998(6, 64, 65, 17, true);
                p[18] = p[2];
                p[19] = p[4];
                p[20] = p[15];
                p[21] = p[17];
                p[22] = v998(0, 0, 65, 17, true);
                // VDSL1 (G.993.1): plan 1 without US0, plan 2 with US0 of 25-138 kHz.
                p[23] = make(V1, new int[] { 0, 0, 696, 1182, 1635, 2782, 0, 0 }, new int[] { 33, 695, 1183, 1634, 0, 0 }, -3800, -5000, -4000, 0);
                p[24] = make(V1, new int[] { 0, 0, 870, 1205, 1972, 2782, 0, 0 }, new int[] { 33, 869, 1206, 1971, 0, 0 }, -3800, -5000, -4000, 0);
                p[25] = make(V1, new int[] { 6, 32, 696, 1182, 1635, 2782, 0, 0 }, new int[] { 33, 695, 1183, 1634, 0, 0 }, -3800, -5000, -4000, 0);
                p[26] = make(V1, new int[] { 6, 32, 870, 1205, 1972, 2782, 0, 0 }, new int[] { 33, 869, 1206, 1971, 0, 0 }, -3800, -5000, -4000, 0);
                // ADSL2+, ADSL2, ADSL: annex B (over ISDN), A (over POTS), I, J (all digital), M;
                // echo-cancelled downstream overlaps upstream, FDD starts above it.
                F[] fa = new F[] { A2P, A2 };
                // k 0 fills entries 27..36 as ADSL2+ up to tone 511, k 1 entries 37..46 as ADSL2
                // up to tone 255.
                for (int k = 0; k < 2; k++)
                {
                    int b = 27 + 10 * k, top = k == 0 ? 511 : 255;
                    // The first of each pair starts downstream inside the upstream band
                    // (echo-cancelled), the second above it.
                    p[b] = adsl(fa[k], 33, 63, 33, top, 0);
                    p[b + 1] = adsl(fa[k], 33, 63, 64, top, 0);
                    p[b + 2] = adsl(fa[k], 6, 31, 6, top, 0);
                    p[b + 3] = adsl(fa[k], 6, 31, 33, top, 0);
                    p[b + 4] = adsl(fa[k], 1, 31, 1, top, 0);
                    p[b + 5] = adsl(fa[k], 1, 31, 33, top, 0);
                    // Pairs at b + 6 and b + 8 widen upstream to tone 63 and carry ADLU values 2
                    // and 1.
                    p[b + 6] = adsl(fa[k], 1, 63, 1, top, 2);
                    p[b + 7] = adsl(fa[k], 1, 63, 65, top, 2);
                    p[b + 8] = adsl(fa[k], 6, 63, 6, top, 1);
                    p[b + 9] = adsl(fa[k], 6, 63, 65, top, 1);
                }
                p[47] = adsl(A1, 33, 63, 33, 255, 0);
                p[48] = adsl(A1, 33, 63, 64, 255, 0);
                p[49] = adsl(A1, 6, 31, 6, 255, 0);
                p[50] = adsl(A1, 6, 31, 33, 255, 0);
                // These families stop downstream at tone 127.
                p[51] = adsl(GL, 6, 31, 6, 127, 0);
                p[52] = adsl(GL, 6, 31, 33, 127, 0);
                p[53] = adsl(GL, 1, 31, 1, 127, 0);
                p[54] = adsl(GL, 1, 31, 33, 127, 0);
                // READSL (G.992.3 annex L): downstream up to 552 kHz, wide and narrow upstream.
                p[55] = adsl(RE, 6, 31, 6, 127, 0);
                p[56] = adsl(RE, 6, 31, 33, 127, 0);
                p[57] = adsl(RE, 6, 24, 6, 127, 0);
                p[58] = adsl(RE, 6, 24, 26, 127, 0);
                // Entries 59 onward add profile 10 and 35b plans; aliases follow from 66.
                p[59] = v998(6, 32, 33, 10, true);
                p[60] = v998(6, 32, 33, 35, true);
                p[61] = p[60];
                p[62] = v998(28, 64, 65, 35, true);
                p[63] = v998(6, 64, 65, 35, true);
                p[64] = v998(6, 32, 33, 8, true);
                p[65] = v998(6, 32, 33, 12, true);
                p[66] = p[22];
                p[67] = p[62];
                // Types 68..71 reuse ADSL entries.
                p[68] = p[30];
                p[69] = p[40];
                p[70] = p[50];
                p[71] = p[28];
                p[72] = p[4];
                p[73] = p[17];
                p[74] = p[4];
                p[75] = p[62];
                // G.fast: one TDD band for both directions, 51.75 kHz tones from 2.2 MHz.
                F gf = fam(new int[] { 750000, 500000, 250000 }, new int[] { 83000, 55000, 27000 }, 400, 400, 12, 0, 0, 1);
                // A spacing of 12 turns each table tone into 12 x 4.3125 = 51.75 kHz.
                gf.sp = 12;
                // Tones 43..2047 span about 2.2 to 106 MHz, the same band for both directions.
                p[76] = make(gf, new int[] { 43, 2047 }, new int[] { 43, 2047 }, -6500, -6500, -6500, 0);
                F gfb = fam(gf.dn, gf.up, 800, 800, 12, 0, 0, 1);
                gfb.sp = 12;
                // Same plan with 8 dBm instead of 4 dBm of power.
                p[77] = make(gfb, new int[] { 43, 2047 }, new int[] { 43, 2047 }, -6500, -6500, -6500, 0);
                // Up to tone 4095, about 212 MHz.
                p[78] = make(gf, new int[] { 43, 4095 }, new int[] { 43, 4095 }, -6500, -6500, -6500, 0);
                p[79] = p[4];
                p[80] = p[63];
                // Index 0 serves as the default entry.
                p[0] = p[30];
                return p;
            }

            /// <summary>
            /// SHDSL (G.991.2): line rate = payload + 8 kbit/s per pair, top frequency = line rate
            /// / (2 x bits per symbol: 3 for 16-TCPAM, 4 for 32-TCPAM); el04 is the 0.4 mm reach in
            /// metres, 6.5 km at 256 kbit/s less 1.15 km per doubling of the pair rate.
            /// </summary>
            static partabsh shdsl(int rate, int pairs, int bits)
            {
                // The line rate is the per-pair rate plus 8 kbit/s.
                int pair = rate / pairs, line = pair + 8;
                int reach = (int)(6500 - 1150 * Math.Log(pair / 256.0, 2));
                return new partabsh((short)rate, (short)line, 0, (short)((line + bits - 1) / bits), (short)(pair > 2048 ? 1450 : 1350),
                    (short)bits, 500, 600, -11000, 135, (short)Math.Max(800, reach));
            }

            public static partabsh[] hdsl()
            {
                // 38 slots: 1..10 and 11..17 are one-pair 16- and 32-TCPAM, 18..21 the fixed
                // entries below, 22..31 and 32..37 two-pair.
                partabsh[] h = new partabsh[38];
                int[] r16 = new int[] { 256, 384, 512, 768, 1024, 1280, 1536, 2048, 2304, 3848 };
                int[] r32 = new int[] { 768, 1344, 1536, 2688, 3072, 3848, 5696 };
                int[] r16w4 = new int[] { 512, 768, 1024, 1536, 2048, 2560, 3072, 4096, 4608, 7696 };
                int[] r32w4 = new int[] { 1536, 2688, 3072, 6144, 7696, 11392 };
                for (int i = 0; i < r16.Length; i++) h[1 + i] = shdsl(r16[i], 1, 6);
                for (int i = 0; i < r32.Length; i++) h[11 + i] = shdsl(r32[i], 1, 8);
                for (int i = 0; i < r16w4.Length; i++) h[22 + i] = shdsl(r16w4[i], 2, 6);
                for (int i = 0; i < r32w4.Length; i++) h[32 + i] = shdsl(r32w4[i], 2, 8);
                // HDSL E1 on one pair, 2B1Q and CAP-64; ISDN basic access 2B1Q; E1 primary rate HDB3.
                h[18] = new partabsh(2048, 2320, 0, 580, 1350, 4, 0, 600, -11000, 135, 2700);
                h[19] = new partabsh(2048, 2320, 0, 387, 1350, 6, 0, 600, -11000, 135, 2900);
                h[20] = new partabsh(144, 160, 0, 40, 1350, 4, 0, 600, -11000, 135, 4200);
                h[21] = new partabsh(2048, 2048, 0, 1024, 1350, 2, 0, 600, -11000, 120, 1500);
                // Index 0 serves as the default entry.
                h[0] = h[1];
                return h;
            }

            /// <summary>
            /// Voice circuits after ITU-T M.1020 (special quality), M.1025 (basic) and M.1040
            /// (ordinary): attenuation against 1020 Hz and group delay masks, total distortion,
            /// phase jitter, frequency error and 15-minute event counts.
            /// </summary>
            static partabvf vfc(int cls, bool fourwire)
            {
                // Limit columns at these frequencies in Hz; column 0 (300 Hz) has no loss limits.
                short[] f = new short[] { 300, 500, 600, 1000, 2600, 2800, 3000 };
                // Loss limits relative to 1020 Hz get wider with the class: class 0 is tightest,
                // class 2 widest.
                short lo = (short)(cls == 0 ? -100 : (cls == 1 ? -100 : -300));
                short hi = (short)(cls == 0 ? 300 : (cls == 1 ? 500 : 1200));
                short elo = (short)(cls == 2 ? -300 : -200);
                short ehi = (short)(cls == 0 ? 600 : (cls == 1 ? 800 : 1200));
                // Group delay limits per column, row 9; class 2 has none, so groupdelayok always
                // passes for it.
                short[] gd = cls == 0 ? new short[] { X, X, 3000, 1500, 500, 3000, X } : (cls == 1 ? new short[] { X, X, X, 3000, 1500, 3000, X } : new short[] { X, X, X, X, X, X, X });
                short[,] l = fill(new short[12, 12]);
                for (int c = 0; c < f.Length; c++)
                {
                    l[0, c] = f[c];
                    // The 500 Hz and 3000 Hz columns get the wider edge limits.
                    bool edge = c == 1 || c == 6;
                    l[1, c] = c == 0 ? X : (edge ? elo : lo);
                    l[2, c] = c == 0 ? X : (edge ? ehi : hi);
                    // Rows 3..8 are what evaluate reads for voice: impedance 3 and 4, return loss
                    // 5, balance 6, NEXT 7, FEXT 8.
                    l[3, c] = 4800;
                    l[4, c] = 7200;
                    l[5, c] = 1400;
                    l[6, c] = 4000;
                    l[7, c] = 5500;
                    l[8, c] = 5500;
                    l[9, c] = gd[c];
                }
                // Four-wire and two-wire versions differ only in the third argument, the classes
                // in the fourth, fifth and seventh.
                return new partabvf(600, -100, (short)(fourwire ? 130 : 70), (short)(cls == 2 ? -350 : -380), (short)(cls == 0 ? 280 : (cls == 1 ? 250 : 220)),
                    0, (short)(cls == 2 ? 15 : 10), 50, 2, 20, 6, 6, 10, 10, 1, 18, 0, l);
            }

            public static partabvf[] vf()
            {
                // Five entries per class: 1..5 class 0, 6..10 class 1, 11..15 class 2; the third
                // and fourth of each five are four-wire.
                partabvf[] v = new partabvf[17];
                for (int cls = 0; cls < 3; cls++)
                {
                    v[1 + cls * 5] = vfc(cls, false);
                    v[2 + cls * 5] = vfc(cls, false);
                    v[3 + cls * 5] = vfc(cls, true);
                    v[4 + cls * 5] = vfc(cls, true);
                    v[5 + cls * 5] = vfc(cls, false);
                }
                // Entry 16 is one more class 2 four-wire circuit.
                v[16] = vfc(2, true);
                v[0] = v[1];
                return v;
            }

            /// <summary>
            /// Rows of stockhdslparstruct indexes offered together, 0-terminated: SHDSL 16/32-TCPAM
            /// 2-wire and 4-wire, HDSL, ISDN, and the TI SHDSL 16- and 32-TCPAM buttons.
            /// </summary>
            public static int[,] hdsltypes()
            {
                // Eight rows of entry indexes; the last two repeat parts of the first two.
                int[][] rows = new int[][] {
                    new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, new int[] { 11, 12, 13, 14, 15, 16, 17 },
                    new int[] { 22, 23, 24, 25, 26, 27, 28, 29, 30, 31 }, new int[] { 32, 33, 34, 35, 36, 37 },
                    new int[] { 18, 19 }, new int[] { 20, 21 }, new int[] { 2, 3, 4, 5, 6, 7, 8, 9 }, new int[] { 12, 13, 14, 15 } };
                // 13 columns with at most 10 used per row, so each row ends with a 0.
                int[,] t = new int[8, 13];
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++) t[r, c] = rows[r][c];
                return t;
            }

            /// <summary>
            /// Upstream rate for downstream rate (column 0) and ADLU tone (row 0): the upstream
            /// tones from first to the ADLU tone at perTone kbit/s each.
            /// </summary>
            public static int[,] adlu(int first, int perTone)
            {
                int[] down = new int[] { 24000, 20000, 16000, 12000, 8000, 6000, 4000, 2000 };
                int[,] a = new int[down.Length + 1, 10];
                // ADLU tones in row 0 are 32, 36, ..., 64.
                for (int j = 1; j < 10; j++) a[0, j] = 28 + 4 * j;
                for (int i = 1; i <= down.Length; i++)
                {
                    a[i, 0] = down[i - 1];
                    // The upstream rate depends only on the ADLU tone. Example: adlu(6, 56) at
                    // tone 32 gives (32 - 6) x 56 = 1456 kbit/s; adlu(1, 52) at 64 gives 3276.
                    for (int j = 1; j < 10; j++) a[i, j] = (a[0, j] - first) * perTone;
                }
                return a;
            }

            /// <summary>
            /// G.fast downstream rates (Mbit/s) per split (90/10, 50/50) and profile (106a, 106b,
            /// 212a), as the G.fast setup offers them.
            /// </summary>
            public static int[,,] gfast()
            {
                int[][] r = new int[][] {
                    new int[] { 750, 500, 250, 200, 150, 100 }, new int[] { 1000, 750, 500, 250, 200, 150 },
                    new int[] { 500, 250, 200, 150, 100, 50 }, new int[] { 750, 500, 250, 200, 150, 100 } };
                // Indexes are split, profile, rate; six rates are filled, the rest stay 0.
                int[,,] g = new int[2, 3, 13];
                for (int d = 0; d < 2; d++)
                    for (int p = 0; p < 3; p++)
                        for (int i = 0; i < 6; i++) g[d, p, i] = r[2 * d + (p == 2 ? 1 : 0)][i];
                return g;
            }
        }
    }
}
