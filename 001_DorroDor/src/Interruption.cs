/*
 * Runs and displays an interruption measurement. The form starts the measuring hardware, decodes
 * the stream of signal-loss and signal-return tick times it sends back, and sorts each
 * interruption into five duration categories, both as running totals and per slot across 240 slots
 * that span the configured duration. The constructor branches on var.dir_type: a live run, viewing
 * a result loaded from a .res file, or loading one, building a print document and closing.
 * RespondToMessage passes matching results to ViewMeasResult, which updates the static
 * LevelRes.Breakres record and the labels; the function buttons then switch between the count
 * view, log-scaled bar graphs and list dialogs, all reading the same Breakres arrays. TimeStep,
 * ElapsedTime, LastStep and the sc_ snapshots are shared state tied to SzVar.g_duration, so
 * TimeStep is recomputed whenever the duration changes or a result is loaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Keeps the per-run decoding state in private fields. Everything that is saved, printed or
    /// graphed is stored in LevelRes.Breakres, which is reached through the type name and so is
    /// shared beyond this instance.
    /// </summary>
    internal class Interruption : LevelMeasForm
    {
        /// <summary>
        /// Holds the latest raw result read in RespondToMessage; ViewMeasResult decodes IRes.Res3
        /// from it.
        /// </summary>
        protected LevelRes IRes = new LevelRes();
        private enum IntResType
        {
            InvalLevel,
            LevelOK,
            EventData,
        }

        /// <summary>
        /// Set when a loss starts. The first repeat entry of that loss lasting at least 1500 ticks
        /// is then counted once in the 0.3 s to 1 min category, and the flag is cleared.
        /// </summary>
        private bool newrcat4 = true;
        /// <summary>
        /// Set when a loss starts. The first repeat entry reaching 300000 ticks then moves the loss
        /// into the over-1-minute category, and the flag is cleared so the move happens once per
        /// loss.
        /// </summary>
        private bool newrcat5 = true;
        /// <summary>
        /// False from a loss-start entry until the next signal-return entry; the slot bookkeeping
        /// at the end of ViewMeasResult uses it to mark slots spent in loss.
        /// </summary>
        private bool Signal = true;
        /// <summary>
        /// Number of slots in every per-slot array, graph and list. A slot lasts SzVar.g_duration /
        /// 240 seconds, e.g. 3600 / 240 = 15 s.
        /// </summary>
        private const int BREAKGRAPHNUM = 240;
        /// <summary>
        /// Marker for a slot whose span passed without signal; lists and the document print it as
        /// "---" instead of a number.
        /// </summary>
        private const int NOSIGNAL = 100000;
        private Label L1A;
        private Label L1B;
        private Label L2A;
        private Label L2B;
        private Label L3A;
        private Label L3B;
        private Label L4A;
        private Label L4B;
        private Label L5A;
        private Label L5B;
        private Label L6A;
        private Label L6B;
        private Label L7A;
        private Label L7B;
        private Label L8A;
        private Label L8B;
        private Label L9A;
        private Label L9B;
        private Label L10A0;
        private Label L10B0;
        private Label L10A;
        private Label L10B;
        private Label L11A;
        private Label L11B;
        private Label L12A;
        private Label L12B;
        private Label L13A;
        private Label L13B;
        private Label L14A;
        private Label L14B;
        private Label L15A;
        private Label L15B;
        private Label LG1;
        private Label LL1;
        private Label LG1A;
        private Label LG2A;
        private Label LG3A;
        private Label LG3B;
        private Label LG4A;
        private Label LG5A;
        private Label measstat;
        /// <summary>
        /// Previous raw entry, high bit included. An entry equal to it repeats an ongoing event
        /// rather than starting a new one, and a return entry minus pd gives the loss length in
        /// ticks.
        /// </summary>
        private int pd;
        /// <summary>
        /// Sum of loss lengths in ticks since the reference-level message; ViewMeasResult divides
        /// it by the current tick time to get the live relative duration.
        /// </summary>
        private int rd;
        /// <summary>
        /// Running category counts since the reference-level message: rcat1 under 15 ticks, rcat2
        /// 15 to 149, rcat3 150 to 1499, rcat4 an ongoing loss of 1500 to 299999 ticks and rcat5
        /// one of at least 300000 ticks.
        /// </summary>
        private int rcat1;
        private int rcat2;
        private int rcat3;
        private int rcat4;
        private int rcat5;
        /// <summary>
        /// Set once the slot bookkeeping has seen the signal lost at a slot change; while it is
        /// set, later slot changes mark slots as NOSIGNAL instead of taking new count snapshots.
        /// </summary>
        private bool LossedStep;
        /// <summary>
        /// Seconds since the run started, i.e. hardware ticks divided by 5000; together with
        /// TimeStep it picks the current slot.
        /// </summary>
        private int ElapsedTime;
        /// <summary>
        /// Seconds per slot, SzVar.g_duration / BREAKGRAPHNUM by integer division; 240 s gives 1,
        /// and fb5_Click raises any smaller result to 1.
        /// </summary>
        private int TimeStep;
        /// <summary>
        /// Slot that ElapsedTime falls in, computed as ElapsedTime / TimeStep - 1.
        /// </summary>
        private int ActStep;
        /// <summary>
        /// Slot being filled; its counts are rewritten on every pass and it only moves forward
        /// towards ActStep.
        /// </summary>
        private int LastStep;
        /// <summary>
        /// Second in which the errored-second counter was last raised, so several loss events in
        /// one second add only one; it starts at -1 so that second 0 can count.
        /// </summary>
        private int ErroredTime;
        /// <summary>
        /// Highest tick time seen in this run. Entries past SzVar.g_duration * 5000 ticks are
        /// ignored, and an ongoing loss lasts TimeStamp minus LossStart.
        /// </summary>
        private int TimeStamp;
        /// <summary>
        /// Tick time of the latest loss start, used for the length of an ongoing loss and for the
        /// slot it is charged to.
        /// </summary>
        private int LossStart;
        private int LossEnd;
        /// <summary>
        /// Ticks per slot, cached in DocGenerator for the relative-duration column.
        /// </summary>
        private int slottime;
        /// <summary>
        /// True while the graph box and cursor exist; each path that leaves or redraws a graph
        /// disposes them first and clears it.
        /// </summary>
        private bool BoxOn;
        /// <summary>
        /// sc_06_3, sc_3_30 and sc_30_300 take snapshots of rcat1 to rcat3 when LastStep advances,
        /// so a slot's count is the running count minus its snapshot. sc_off instead sums the
        /// current slot's loss ticks and is zeroed after each write to c_off.
        /// </summary>
        private int sc_06_3;
        private int sc_3_30;
        private int sc_30_300;
        private int sc_300_1;
        private int sc_1;
        private int sc_off;
        /// <summary>
        /// Bar heights for drawboxrange, one per slot, already log-scaled and capped at 200.
        /// </summary>
        private short[] disparray = new short[BREAKGRAPHNUM];

        /// <summary>
        /// Sets defaults of one hour and a threshold of 3, then loads the stored setup for id 160,
        /// which may replace them. It allocates the six per-slot arrays and branches on
        /// var.dir_type. Label_Create must run before the view branches because they set Visible
        /// and Text on those labels.
        /// </summary>
        public Interruption()
        {
            Name = "interruption";

            var.measid = 160;

            SzVar.g_duration = 3600;
            SzVar.g_thra = 3;

            IntVar.IntViewMode = IntView.Setup;
            IntVar.LastViewMode = IntView.Setup;
            IntVar.LastGViewMode = IntView.G06ms;


            LoadSetup(var.measid);

            HeadMenu.Text = txt.GetText(txt.INTERRUPTANALSTR);

            Resultready = false;
            ValidRes = false;
            ResultNotSaved = true;
            // Computed from the loaded setup; with the default 3600 s this is 15 s per slot.
            TimeStep = SzVar.g_duration / BREAKGRAPHNUM;
            ElapsedTime = 0;
            // Allocated before any .res load below. Because they hang off LevelRes.Breakres, this
            // replaces whatever arrays an earlier instance left there.
            LevelRes.Breakres.c_06_3 = new int[BREAKGRAPHNUM];
            LevelRes.Breakres.c_3_30 = new int[BREAKGRAPHNUM];
            LevelRes.Breakres.c_30_300 = new int[BREAKGRAPHNUM];
            LevelRes.Breakres.c_300_1 = new int[BREAKGRAPHNUM];
            LevelRes.Breakres.c_1 = new int[BREAKGRAPHNUM];
            LevelRes.Breakres.c_off = new int[BREAKGRAPHNUM];

            MRD = 0;

            // MRD stays 0 for a live run and becomes 1 or 2 only when the .res file loads; a
            // failed load leaves it at 0.
            switch (var.dir_type)
            {
                case 1:
                    MRD = 0;
                    break;
                case 0:
                    if (LoadIntRes(var.dir_filename + ".res"))
                    {
                        MRD = 1;
                    }
                    break;
                case 2:
                    if (LoadIntRes(var.dir_filename + ".res"))
                    {
                        MRD = 2;
                    }
                    break;
            }


            // Must precede the view branches below, which touch these labels.
            Label_Create();

            fb1.Text = " ";
            fb1.Click += new System.EventHandler(fb1_Click);
            fb1.Enabled = true;

            fb2.Text = txt.GetText(txt.THRESHOLDSTR);
            fb2.Click += new System.EventHandler(fb2_Click);
            fb2.Enabled = true;

            fb3.Text = " ";
            fb3.Click += new System.EventHandler(fb3_Click);
            fb3.Enabled = true;

            fb4.Text = " ";
            fb4.Click += new System.EventHandler(fb4_Click);
            fb4.Enabled = true;

            fb5.Text = txt.GetText(txt.DURATIONSTR);
            fb5.Click += new System.EventHandler(fb5_Click);
            fb5.Enabled = true;
            // Live run: open in the setup view with save disabled until a run finishes.
            if (var.dir_type == 1)
            {
                IntVar.IntViewMode = IntView.Setup;
                saveButton.Enabled = false;
                saveButton.Visible = true;
                fb2.Visible = true;
                fb4.Visible = true;
                measstat.Visible = true;
                Setup_View();

            }
            // Saved result: show the loaded totals with start/stop and save hidden. ElapsedTime
            // and the start time come from the loaded record, so the slot loops cover just the
            // measured slots.
            if (var.dir_type == 0)
            {
                IntVar.IntViewMode = IntView.Count;
                IntVar.LastViewMode = IntView.Count;
                saveButton.Enabled = false;
                saveButton.Visible = false;
                startstopButton.Enabled = false;
                startstopButton.Visible = false;
                ElapsedTime = LevelRes.Breakres.meastime;
                TimeStep = SzVar.g_duration / BREAKGRAPHNUM;
                IntVar.StartTime = LevelRes.Breakres.MeasStartTime;
                DisplayView(IntVar.IntViewMode);
                Count_View();
            }
            // Document mode: DocGenerator fills var.document from the loaded result and leaves
            // IntVar.IntViewMode at Count, so the following esc_Click takes its closing branch and
            // the form ends.
            if (var.dir_type == 2)
            {

                saveButton.Enabled = false;
                saveButton.Visible = false;
                startstopButton.Enabled = false;
                startstopButton.Visible = false;
                ElapsedTime = LevelRes.Breakres.meastime;
                TimeStep = SzVar.g_duration / BREAKGRAPHNUM;
                IntVar.StartTime = LevelRes.Breakres.MeasStartTime;

                DocGenerator();
                esc_Click(null, null);
            }


            InitInterruptionCmd(MsgWin.Hwnd);

        }

        /// <summary>
        /// Stores the setup under the same id 160 that the constructor loaded it from.
        /// </summary>
        protected override void SaveSetup()
        {
            SaveSetupP(160);
        }


        /// <summary>
        /// Outside setup this is the Count button. It leaves any graph, disposing the box and
        /// cursor first, and rebuilds the count view; the LCount mode means a later esc_Click
        /// closes the form.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            IntVar.IntViewMode = IntView.LCount;
            if (BoxOn)
            {
                DrawXYGraphBoxdispose();
                DelCursor();
                BoxOn = false;
            }
            Count_View();
        }

        /// <summary>
        /// In the setup view it opens the threshold dialog and refreshes the parameter labels. In
        /// other views it opens the category dialog and then graphs whatever IntVar.IntViewMode
        /// holds after that dialog closes.
        /// </summary>
        private void fb2_Click(object sender, System.EventArgs e)
        {
            Thres2 thr;

            if ((int)IntVar.IntViewMode == (int)IntView.Setup)
            {
                thr = new Thres2();
                thr.ShowDialog();
                thr = null;
                parameter_kiir();
            }
            else
            {
                GCategory gcat;

                gcat = new GCategory();
                gcat.ShowDialog();
                gcat = null;

                // Creates the cursor only when no graph is on screen. Code 110 stands for the
                // category graphs and 111 for the relative-duration graph, in Graph_Create and
                // drawboxrange alike.
                if (!BoxOn)
                    Graph_Create(110);

                Cl = 110;
                Graph_View(IntVar.IntViewMode);
                DisplayView(IntVar.IntViewMode);
            }
        }

        /// <summary>
        /// Shows the relative-duration bar graph, i.e. each slot's loss ticks as a share of the
        /// slot.
        /// </summary>
        private void fb3_Click(object sender, System.EventArgs e)
        {


            IntVar.IntViewMode = IntView.GRelDur;
            if (!BoxOn)
            {
                Graph_Create(111);
            }
            Cl = 111;
            Graph_View(IntVar.IntViewMode);
            DisplayView(IntVar.IntViewMode);
        }

        /// <summary>
        /// Opens the per-slot count list dialog. The mode becomes LRelDur, so a later esc_Click
        /// closes the form.
        /// </summary>
        private void fb4_Click(object sender, System.EventArgs e)
        {

            IntVar.IntViewMode = IntView.LRelDur;
            CountList_View();
        }

        /// <summary>
        /// In the setup view it opens the duration dialog and recomputes TimeStep. A duration below
        /// 240 s would give 0, which is raised to 1 so the slot divisions elsewhere never divide by
        /// zero. In other views it opens the relative-duration list.
        /// </summary>
        private void fb5_Click(object sender, System.EventArgs e)
        {

            if ((int)IntVar.IntViewMode == (int)IntView.Setup)
            {
                DurationSetup3 durs;

                durs = new DurationSetup3();
                durs.ShowDialog();
                durs = null;
                TimeStep = SzVar.g_duration / BREAKGRAPHNUM;
                if (TimeStep < 1)
                    TimeStep = 1;
                parameter_kiir();
            }
            else
            {
                RelList_View();
            }
        }

        /// <summary>
        /// Works on two levels. From the setup, count or list views it stops any run, saves the
        /// setup, warns about unsaved results and closes the form with Cancel. From any graph view
        /// it only drops back to the count view.
        /// </summary>
        protected override void esc_Click(object sender, System.EventArgs e)
        {
            switch (IntVar.IntViewMode)
            {
                case IntView.Setup:
                case IntView.Count:
                case IntView.LCount:
                case IntView.LRelDur:
                    SendMeasNotify((IntPtr)0);
                    if (MeasRunning)
                        MeasStop();
                    SaveSetup();
                    SaveWarn();
                    timer1.Dispose();
                    base.DialogResult = DialogResult.Cancel;
                    break;
                case IntView.G06ms:
                case IntView.G3ms:
                case IntView.G30ms:
                case IntView.G300ms:
                case IntView.G1min:
                case IntView.GRelDur:
                    IntVar.IntViewMode = IntView.LCount;
                    if (BoxOn)
                    {
                        DrawXYGraphBoxdispose();
                        DelCursor();
                        BoxOn = false;
                    }
                    Count_View();
                    break;
            }
        }

        /// <summary>
        /// Resets the shared result before a new run. The value -1000 marks a slot not yet reached:
        /// the list and document loops stop at it, and the graphs read only slots below ElapsedTime
        /// / TimeStep.
        /// </summary>
        private void ClearBreakres()
        {

            LevelRes.Breakres.reflevel = 0;
            LevelRes.Breakres.starttime = 0;
            LevelRes.Breakres.meastime = 0;
            LevelRes.Breakres.ac_06_3 = 0;
            LevelRes.Breakres.ac_3_30 = 0;
            LevelRes.Breakres.ac_30_300 = 0;
            LevelRes.Breakres.ac_300_1 = 0;
            LevelRes.Breakres.ac_1 = 0;
            LevelRes.Breakres.erroredsec = 0;
            LevelRes.Breakres.breakstep = 0;
            LevelRes.Breakres.brksec = 0;

            for (int i = 0; i < BREAKGRAPHNUM; i++)
            {
                LevelRes.Breakres.c_06_3[i] = -1000;
                LevelRes.Breakres.c_3_30[i] = -1000;
                LevelRes.Breakres.c_30_300[i] = -1000;
                LevelRes.Breakres.c_300_1[i] = -1000;
                LevelRes.Breakres.c_1[i] = -1000;
                LevelRes.Breakres.c_off[i] = -1000;
            }
            sc_06_3 = 0;
            sc_3_30 = 0;
            sc_30_300 = 0;
            sc_300_1 = 0;
            sc_1 = 0;
            sc_off = 0;

            Resultready = false;
            ValidRes = false;
            ResultNotSaved = true;
            saveButton.Enabled = false;
        }

        /// <summary>
        /// Creates caption and value labels as pairs that share a y position, all hidden at first;
        /// the view methods toggle them. The frequency and impedance texts follow
        /// var.options.GFast, matching the impedance that StartMeas sends.
        /// </summary>
        private void Label_Create()
        {

            L1A = CreateLabel1("l1a", 14, txt.GetText(txt.CATEGORYSTR) + "   ", 2, 334, 54);
            L1A.Visible = false;
            L1B = CreateLabel1("l1b", 14, txt.GetText(txt.COUNTSTR), 1, 385, 54);
            L1B.Visible = false;
            L2A = CreateLabel1("l2a", 14, txt.GetText(txt.CAT_06_3STR) + " : ", 2, 334, 74);
            L2A.Visible = false;
            L2B = CreateLabel1("l2b", 14, "---", 1, 385, 74);
            L2B.Visible = false;
            L3A = CreateLabel1("l3a", 14, txt.GetText(txt.CAT_3_30STR) + " : ", 2, 334, 94);
            L3A.Visible = false;
            L3B = CreateLabel1("l3b", 14, "---", 1, 385, 94);
            L3B.Visible = false;
            L4A = CreateLabel1("l4a", 14, txt.GetText(txt.CAT_30_300STR) + " : ", 2, 334, 114);
            L4A.Visible = false;
            L4B = CreateLabel1("l4b", 14, "---", 1, 385, 114);
            L4B.Visible = false;
            L5A = CreateLabel1("l5a", 14, txt.GetText(txt.CAT_300_1MINSTR) + " : ", 2, 334, 134);
            L5A.Visible = false;
            L5B = CreateLabel1("l5b", 14, "---", 1, 385, 134);
            L5B.Visible = false;
            L6A = CreateLabel1("l6a", 14, txt.GetText(txt.CAT_OVER_1MINSTR) + " : ", 2, 334, 154);
            L6A.Visible = false;
            L6B = CreateLabel1("l6b", 14, "---", 1, 385, 154);
            L6B.Visible = false;
            L7A = CreateLabel1("l7a", 14, txt.GetText(txt.RELATIVE_DURATIONSTR) + " : ", 2, 334, 174);
            L7A.Visible = false;
            L7B = CreateLabel1("l7b", 14, "---", 1, 385, 174);
            L7B.Visible = false;
            L8A = CreateLabel1("l8a", 14, txt.GetText(txt.ERRORED_SECONDSSTR) + " : ", 2, 334, 194);
            L8A.Visible = false;
            L8B = CreateLabel1("l8b", 14, "---", 1, 385, 194);
            L8B.Visible = false;
            L9A = CreateLabel1("l9a", 14, txt.GetText(txt.REFERENCE_LEVELSTR) + " : ", 2, 334, 214);
            L9A.Visible = false;
            L9B = CreateLabel1("l9b", 14, "", 0, 336, 214);
            L9B.Visible = false;
            L10A0 = CreateLabel1("l10a0", 14, txt.GetText(txt.STARTTIMESTR) + " : ", 2, 334, 234);
            L10A0.Visible = false;
            L10B0 = CreateLabel1("l10b0", 14, " ", 0, 336, 234);
            L10B0.Visible = false;
            L10A = CreateLabel1("l10a", 14, txt.GetText(txt.ELAPSEDTIMESTR) + " : ", 2, 334, 254);
            L10A.Visible = false;
            L10B = CreateLabel1("l10b", 14, " ", 0, 336, 254);
            L10B.Visible = false;
            L11A = CreateLabel1("l11a", 14, txt.GetText(txt.DURATIONSTR) + " : ", 2, 334, 284);
            L11A.Visible = false;
            L11B = CreateLabel1("l11b", 14, " ", 0, 336, 284);
            L11B.Visible = false;
            L12A = CreateLabel1("l12a", 14, txt.GetText(txt.THRESHOLDSTR) + " : ", 2, 334, 304);
            L12A.Visible = false;
            L12B = CreateLabel1("l12b", 14, " ", 0, 336, 304);
            L12B.Visible = false;
            L13A = CreateLabel1("l13a", 14, txt.GetText(txt.FREQENCYSTR) + " : ", 2, 334, 324);
            L13A.Visible = false;
            if (!var.options.GFast)
            {
                L13B = CreateLabel1("l13b", 14, "1.020 " + txt.GetText(txt.KHZSTR), 0, 336, 324);
            }
            else
            {
                L13B = CreateLabel1("l13b", 14, "25 " + txt.GetText(txt.KHZSTR), 0, 336, 324);
            }
            L13B.Visible = false;

            L14A = CreateLabel1("l14a", 14, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 344);
            L14A.Visible = false;
            if (!var.options.GFast)
            {
                L14B = CreateLabel1("l14b", 14, txt.GetText(txt.OHM600STR), 0, 336, 344);
            }
            else
            {
                L14B = CreateLabel1("l14b", 14, txt.GetText(txt.OHM100STR), 0, 336, 344);
            }
            L14B.Visible = false;
            L15A = CreateLabel1("l15a", 14, txt.GetText(txt.INPUTSTR) + " : ", 2, 334, 364);
            L15A.Visible = false;
            L15B = CreateLabel1("l15b", 14, txt.GetText(txt.L1STR), 0, 336, 364);
            L15B.Visible = false;

            // Status line of the live run; startstop_Click switches it between the start prompt
            // and the in-progress text.
            measstat = CreateLabel("msa", 14, txt.START_WITHSTSPSTR, 1, 334, 394);
            measstat.Visible = false;
            // Graph captions. LG1A to LG3B belong to the category graphs and LG4A and LG5A to the
            // relative-duration graph; the two sets share positions, and DisplayView shows one set
            // at a time.
            LG1 = CreateLabel1("lg1", 14, txt.GetText(txt.DOCGRAPHICSSTR), 1, 266, 414);
            LG1.Visible = false;
            LL1 = CreateLabel1("ll1", 14, txt.GetText(txt.LISTSTR), 1, 532, 414);
            LL1.Visible = false;
            LG1A = CreateLabel1("lg1a", 14, txt.GetText(txt.CURSORSTR) + " : ", 2, 270, 354);
            LG1A.Visible = false;
            LG2A = CreateLabel1("lg2a", 14, txt.GetText(txt.COUNTSTR) + " : ", 2, 270, 374);
            LG2A.Visible = false;
            LG3A = CreateLabel1("lg3a", 14, txt.GetText(txt.CATEGORYSTR) + " : ", 2, 270, 394);
            LG3A.Visible = false;
            LG3B = CreateLabel1("lg3b", 14, " ", 0, 270, 394);
            LG3B.Visible = false;
            LG4A = CreateLabel1("lg4a", 14, txt.GetText(txt.CURSORSTR) + " : ", 2, 270, 354);
            LG4A.Visible = false;
            LG5A = CreateLabel1("lg5a", 14, txt.GetText(txt.RELATIVE_DURATIONSTR) + " : ", 2, 270, 374);
            LG5A.Visible = false;

        }

        /// <summary>
        /// Shows every caption/value pair, hides the graph captions and refreshes duration and
        /// threshold. Count_View builds on this, so anything shown here also appears in the count
        /// view.
        /// </summary>
        private void Setup_View()
        {
            HeadMenu.Text = txt.GetText(txt.INTERRUPTANALSTR);
            L1A.Visible = true;
            L1B.Visible = true;
            L2A.Visible = true;
            L2B.Visible = true;
            L3A.Visible = true;
            L3B.Visible = true;
            L4A.Visible = true;
            L4B.Visible = true;
            L5A.Visible = true;
            L5B.Visible = true;
            L6A.Visible = true;
            L6B.Visible = true;
            L7A.Visible = true;
            L7B.Visible = true;
            L8A.Visible = true;
            L8B.Visible = true;
            L9A.Visible = true;
            L9B.Visible = true;
            L10A0.Visible = true;
            L10B0.Visible = true;
            L10A.Visible = true;
            L10B.Visible = true;
            L11A.Visible = true;
            L11B.Visible = true;
            L12A.Visible = true;
            L12B.Visible = true;
            L13A.Visible = true;
            L13B.Visible = true;
            L14A.Visible = true;
            L14B.Visible = true;
            L15A.Visible = true;
            L15B.Visible = true;

            LG1A.Visible = false;
            LG2A.Visible = false;
            LG3A.Visible = false;
            LG3B.Visible = false;
            LG4A.Visible = false;
            LG5A.Visible = false;

            // Only a live run shows the status line here; the graph and list captions are hidden
            // until a result exists.
            if (var.dir_type == 1)
            {
                measstat.Visible = true;
                LG1.Visible = false;
                LL1.Visible = false;
            }
            this.parameter_kiir();
        }

        /// <summary>
        /// Fills the value labels from the totals in LevelRes.Breakres, so it works the same for a
        /// finished live run and for a loaded file.
        /// </summary>
        private void Count_View()
        {
            Setup_View();
            L2B.Text = LevelRes.Breakres.ac_06_3.ToString("0");
            SetLabelSize(L2B);
            L3B.Text = LevelRes.Breakres.ac_3_30.ToString("0");
            SetLabelSize(L3B);
            L4B.Text = LevelRes.Breakres.ac_30_300.ToString("0");
            SetLabelSize(L4B);
            L5B.Text = LevelRes.Breakres.ac_300_1.ToString("0");
            SetLabelSize(L5B);
            L6B.Text = LevelRes.Breakres.ac_1.ToString("0");
            SetLabelSize(L6B);
            // Loss ticks over all ticks of the run; e.g. 5000 loss ticks in 3600 s give 5000 /
            // 18,000,000 = 2.78E-04.
            L7B.Text = ((float)LevelRes.Breakres.breakstep / (float)(LevelRes.Breakres.meastime * 5000)).ToString("E2");
            SetLabelSize(L7B);
            L8B.Text = SecToString(LevelRes.Breakres.erroredsec);
            SetLabelSize(L8B);
            L9B.Text = LevelRes.Breakres.reflevel.ToString("0.0 ") + txt.GetText(txt.DBSTR);
            SetLabelSize(L9B);
            L10B0.Text = L10B0.Text = LevelRes.Breakres.MeasStartTime.ToString("MM/dd/yyyy-HH:mm:ss");
            SetLabelSize(L10B0);
            L10B.Text = SecToString(LevelRes.Breakres.meastime);
            SetLabelSize(L10B);

            // The status line stays only while a run is active.
            if (MeasRunning)
                measstat.Visible = true;
            else
                measstat.Visible = false;

            LG1.Visible = true;
            LL1.Visible = true;

            // Document mode disables every button and hides the start, save and caption controls.
            if (var.dir_type == 2)
            {
                saveButton.Enabled = false;
                saveButton.Visible = false;
                startstopButton.Enabled = false;
                startstopButton.Visible = false;
                fb1.Enabled = false;
                fb2.Enabled = false;
                fb3.Enabled = false;
                fb4.Enabled = false;
                fb5.Enabled = false;
                LG1.Visible = false;
                LL1.Visible = false;
            }

        }

        /// <summary>
        /// Maps a duration in seconds to its text. Only the twelve listed values, from 240 s to
        /// 259200 s, have their own label; any other value falls back to the generic duration
        /// caption.
        /// </summary>
        public string GetDurationStr(int duration)
        {

            string retval = txt.GetText(txt.DURATIONSTR);

            switch (duration)
            {
                case 240: retval = txt.GetText(txt.MIN4STR); break;
                case 480: retval = txt.GetText(txt.MIN8STR); break;
                case 720: retval = txt.GetText(txt.MIN12STR); break;
                case 1440: retval = txt.GetText(txt.MIN24STR); break;
                case 3600: retval = txt.GetText(txt.HOUR1STR); break;
                case 7200: retval = txt.GetText(txt.HOUR2STR); break;
                case 14400: retval = txt.GetText(txt.HOUR4STR); break;
                case 28800: retval = txt.GetText(txt.HOUR8STR); break;
                case 43200: retval = txt.GetText(txt.HOUR12STR); break;
                case 86400: retval = txt.GetText(txt.HOUR24STR); break;
                case 172800: retval = txt.GetText(txt.HOUR48STR); break;
                case 259200: retval = txt.GetText(txt.HOUR72STR); break;
            }
            return retval;
        }

        /// <summary>
        /// Maps a threshold in dB to its text. Only 3, 6, 10 and 20 are listed; any other value
        /// shows the generic threshold caption.
        /// </summary>
        public string GetThresholdStr(int threshold)
        {
            string retval = txt.GetText(txt.THRESHOLDSTR);

            switch (threshold)
            {
                case 3: retval = txt.GetText(txt.DB3STR); break;
                case 6: retval = txt.GetText(txt.DB6STR); break;
                case 10: retval = txt.GetText(txt.DB10STR); break;
                case 20: retval = txt.GetText(txt.DB20STR); break;
            }
            return retval;
        }
        /// <summary>
        /// Refreshes the duration and threshold value labels from SzVar; it runs after either setup
        /// dialog closes and from Setup_View.
        /// </summary>
        private void parameter_kiir()
        {

            L11B.Text = GetDurationStr(SzVar.g_duration);
            SetLabelSize(L11B);
            L12B.Text = GetThresholdStr(SzVar.g_thra);
            SetLabelSize(L12B);

        }

        /// <summary>
        /// Raises the sequence number, so RespondToMessage drops results still tagged with an
        /// earlier run's number. The threshold goes out in hundredths, e.g. 3 becomes 300. Receive
        /// and transmit impedance are both 600 or both 100, depending on GFast.
        /// </summary>
        public override void StartMeas()
        {
            InterruptionCmd.sn += 1;
            if (!var.options.GFast)
            {
                InterruptionCmd.imped = 600;
            }
            else
                InterruptionCmd.imped = 100;
            InterruptionCmd.thr = (short)(SzVar.g_thra * 100);
            InterruptionCmd.tx = 1;
            if (!var.options.GFast)
            {
                InterruptionCmd.tximped = 600;
            }
            else
            {
                InterruptionCmd.tximped = 100;
            }
            InterruptionCmd.level = 0;
            SendMeasCmd(InterruptionCmd);
        }

        /// <summary>
        /// Toggles the run. Stopping sends command 1, writes the partial last slot and enables
        /// saving. Starting clears the result, sends the start command and records the start time.
        /// </summary>
        protected override void startstop_Click(object sender, System.EventArgs e)
        {
            if (MeasRunning)
            {
                MeasCmd.cmd = 1;
                SendMeasCmd(MeasCmd);
                // Final slot index, e.g. 100 s with TimeStep 15 gives 100 / 15 - 1 = 5. When
                // ElapsedTime is not above TimeStep, LastStep keeps its previous value.
                if (ElapsedTime > TimeStep)
                    LastStep = ElapsedTime / TimeStep - 1;

                // The last slot gets its counts as running totals minus the snapshots. In the two
                // long-loss arrays the unused marker -1000 becomes 0, so the slot reads as zero
                // rather than as not reached.
                LevelRes.Breakres.c_06_3[LastStep] = rcat1 - sc_06_3;
                LevelRes.Breakres.c_3_30[LastStep] = rcat2 - sc_3_30;
                LevelRes.Breakres.c_30_300[LastStep] = rcat3 - sc_30_300;
                if (LevelRes.Breakres.c_300_1[LastStep] < 0)
                    LevelRes.Breakres.c_300_1[LastStep] = 0;
                if (LevelRes.Breakres.c_1[LastStep] < 0)
                    LevelRes.Breakres.c_1[LastStep] = 0;
                // Loss ticks collected since the last slot write close the final slot.
                LevelRes.Breakres.c_off[LastStep] = sc_off;
                sc_off = 0;
                startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                MeasRunning = false;
                measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
                SetLabelSize(measstat);
                // The run now counts as a valid, unsaved result, and the view switches to the
                // count screen.
                ValidRes = true;
                ResultNotSaved = true;
                saveButton.Enabled = true;
                IntVar.IntViewMode = IntView.Count;
                DisplayView(IntVar.IntViewMode);
            }
            else
            {
                // The shared result is cleared before the command goes out, so no slot from an
                // earlier run survives into the new one.
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                this.ClearBreakres();
                MeasRunning = true;
                this.StartMeas();

                IntVar.StartTime = LevelRes.Breakres.MeasStartTime = System.DateTime.Now;
                L10B0.Text = LevelRes.Breakres.MeasStartTime.ToString("MM/dd/yyyy-HH:mm:ss");
                SetLabelSize(L10B0);
                measstat.Text = txt.GetText(txt.MEASPROGRESSSTR);
                SetLabelSize(measstat);
            }
        }

        /// <summary>
        /// Decodes one result record. A record with flag 1 reports the reference level and resets
        /// all per-run state. Any other record carries the current tick time and a list of 32-bit
        /// event entries; these update the totals, the per-slot arrays and the labels. The slot
        /// bookkeeping then advances, and a live run stops itself at the configured duration.
        /// </summary>
        private void ViewMeasResult()
        {
            short flag;
            long data1;
            flag = IRes.Res3.flag;
            if (flag == 1)
            {
                // data[1] equal to 1 reports an invalid level: the run stops and the setup buttons
                // return, without touching the result.
                data1 = IRes.Res3.data[1];
                if (data1 == 1)
                {
                    L9B.Text = "Invalid Level";
                    SetLabelSize(L9B);
                    MeasCmd.cmd = 1;
                    SendMeasCmd(MeasCmd);
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    MeasRunning = false;
                    measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
                    SetLabelSize(measstat);
                    fb2.Text = txt.GetText(txt.THRESHOLDSTR);
                    fb2.Enabled = true;
                    fb5.Text = txt.GetText(txt.DURATIONSTR);
                    fb5.Enabled = true;
                    return;
                }
                // The level arrives in hundredths. The division is on a long, so e.g. -1050
                // becomes -10 and shows as -10.0.
                data1 = IRes.Res3.data[0];
                data1 /= 100;
                LevelRes.Breakres.reflevel = (int)data1;
                L9B.Text = data1.ToString("0.0 ") + txt.GetText(txt.DBSTR);
                SetLabelSize(L9B);
                // Everything counted before this message is dropped. ErroredTime -1 lets second 0
                // count as an errored second.
                pd = 0;
                rd = 0;
                rcat1 = rcat2 = rcat3 = rcat4 = rcat5 = 0;
                newrcat4 = true;
                newrcat5 = true;
                Signal = true;
                LossedStep = false;
                sc_06_3 = sc_3_30 = sc_30_300 = sc_300_1 = sc_1 = sc_off = 0;
                ActStep = LastStep = 0;
                ElapsedTime = LossStart = LossEnd = 0;
                ErroredTime = -1;

                IntVar.IntViewMode = IntView.Count;
                DisplayView(IntVar.IntViewMode);
                return;
            }

            // Ticks since the start, 5000 per second of ElapsedTime; e.g. 90000 ticks is 18 s.
            data1 = IRes.Res3.time;
            TimeStamp = IRes.Res3.time;
            ElapsedTime = (int)(data1 / 5000);
            L10B.Text = SecToString((int)(data1 / 5000));
            SetLabelSize(L10B);
            LevelRes.Breakres.meastime = ElapsedTime;

            int i;//longint;
            int j;//longint;
            int k;//longint;
            float f;//real;

            // The payload after a 12-byte header is a run of 4-byte entries; e.g. size 52 gives
            // (52 - 12) / 4 = 10 entries.
            i = (IRes.Res3.size - 12) / 4;
            for (j = 0; j < i; j++)
            {
                // Bit 31 set marks a loss start and bit 31 clear a signal return; the low 31 bits
                // hold the event's tick time.
                k = IRes.Res3.data[j];
                int k1 = k & (int)(0x7fffffff);

                // An entry later than the record time moves the clock forward, so ElapsedTime
                // keeps up with the newest event.
                if (TimeStamp < k1)
                {
                    TimeStamp = k1;
                    ElapsedTime = k1 / 5000;
                    LevelRes.Breakres.meastime = ElapsedTime;
                }

                // Events after the configured duration are ignored, e.g. anything past 18,000,000
                // ticks for 3600 s.
                if (TimeStamp <= SzVar.g_duration * 5000)
                {
                    // An entry that differs from pd is a new event; an equal entry repeats an
                    // ongoing one and goes to the else branch.
                    if (k != pd)
                    {

                        // Loss start: errored seconds rise at most once per ElapsedTime second,
                        // and both long-loss flags are armed again for this loss.
                        if ((k & 0x80000000) != 0)
                        {
                            Signal = false;
                            newrcat4 = true;
                            newrcat5 = true;
                            LossStart = k & 0x7fffffff;
                            if (ErroredTime != ElapsedTime)
                                LevelRes.Breakres.erroredsec += 1;

                            ErroredTime = ElapsedTime;
                            if (LossStart > TimeStamp)
                                TimeStamp = LossStart;
                        }
                        // Signal return: the loss length is this time minus the time in pd, e.g.
                        // 1000 to 1100 ticks gives 100, which falls in the 15 to 149 range of
                        // rcat2. Lengths of 1500 ticks or more are counted only by the repeat
                        // branch below.
                        if ((k & 0x80000000) == 0)
                        {
                            Signal = true;
                            LossedStep = false;
                            LossEnd = k1;
                            if (LossEnd > TimeStamp)
                                TimeStamp = LossEnd;
                            int ki = (k & 0x7fffffff) - (pd & 0x7fffffff);
                            if (ki < 15)
                            {
                                rcat1++;
                            }
                            if (ki >= 15 && ki < 150)
                                rcat2++;
                            if (ki >= 150 && ki < 1500)
                                rcat3++;
                            // Every loss length, whatever its category, adds to the
                            // relative-duration sums and to the current slot's sc_off.
                            rd += ki;
                            LevelRes.Breakres.ac_06_3 = rcat1;
                            LevelRes.Breakres.ac_3_30 = rcat2;
                            LevelRes.Breakres.ac_30_300 = rcat3;
                            LevelRes.Breakres.breakstep += ki;
                            sc_off += ki;
                        }
                        pd = k;
                    }
                    else
                    {
                        // A repeated loss entry means the loss is still going; its length so far
                        // is TimeStamp minus LossStart.
                        if ((k & 0x80000000) != 0)
                        {
                            if (ErroredTime < ElapsedTime)
                                LevelRes.Breakres.erroredsec += 1;
                            ErroredTime = ElapsedTime;

                            int duration = TimeStamp - LossStart;
                            // Slot in which the loss began, e.g. LossStart 400000 with TimeStep 15
                            // gives 400000 / 75000 - 1 = 4. Any result below 1 becomes 0.
                            int index = LossStart / (5000 * TimeStep) - 1;
                            if (index < 1)
                                index = 0;
                            // When an ongoing loss first reaches 1500 ticks it counts once in the
                            // 0.3 s to 1 min category. NOSIGNAL markers in that slot's other
                            // arrays become 0, so the slot reads as counted.
                            if (duration >= 1500 && duration < 300000 && newrcat4)
                            {
                                rcat4 += 1;
                                LevelRes.Breakres.ac_300_1 = rcat4;
                                newrcat4 = false;
                                if (LevelRes.Breakres.c_300_1[index] < 0 || LevelRes.Breakres.c_300_1[index] == NOSIGNAL)
                                {
                                    LevelRes.Breakres.c_300_1[index] = 1;
                                }
                                else
                                    LevelRes.Breakres.c_300_1[index] += 1;
                                if (LevelRes.Breakres.c_06_3[index] == NOSIGNAL)
                                    LevelRes.Breakres.c_06_3[index] = 0;
                                if (LevelRes.Breakres.c_3_30[index] == NOSIGNAL)
                                    LevelRes.Breakres.c_3_30[index] = 0;
                                if (LevelRes.Breakres.c_30_300[index] == NOSIGNAL)
                                    LevelRes.Breakres.c_30_300[index] = 0;
                                if (LevelRes.Breakres.c_1[index] == NOSIGNAL)
                                    LevelRes.Breakres.c_1[index] = 0;
                            }
                            // At 300000 ticks, i.e. 60 s, the same loss moves from the 0.3 s to 1
                            // min category to the over-1-minute one, in the totals and in its
                            // start slot alike.
                            if (duration >= 300000 && newrcat5)
                            {
                                rcat4 -= 1;
                                LevelRes.Breakres.ac_300_1 = rcat4;
                                newrcat4 = true;
                                LevelRes.Breakres.c_300_1[index] -= 1;
                                rcat5 += 1;
                                LevelRes.Breakres.ac_1 = rcat5;
                                newrcat5 = false;
                                if ((LevelRes.Breakres.c_1[index] < 0 || LevelRes.Breakres.c_1[index] == NOSIGNAL))
                                {
                                    LevelRes.Breakres.c_1[index] = 1;
                                }
                                else
                                    LevelRes.Breakres.c_1[index] += 1;
                            }
                        }
                    }
                }
            }

            // Live relative duration over the whole run so far, shown in the same E2 format as
            // Count_View.
            f = (float)rd / (float)data1;
            L2B.Text = LevelRes.Breakres.ac_06_3.ToString("0");
            SetLabelSize(L2B);
            L3B.Text = LevelRes.Breakres.ac_3_30.ToString("0");
            SetLabelSize(L3B);
            L4B.Text = LevelRes.Breakres.ac_30_300.ToString("0");
            SetLabelSize(L4B);
            L5B.Text = LevelRes.Breakres.ac_300_1.ToString("0");
            SetLabelSize(L5B);
            L6B.Text = LevelRes.Breakres.ac_1.ToString("0");
            SetLabelSize(L6B);
            L7B.Text = f.ToString("E2");
            SetLabelSize(L7B);
            L8B.Text = SecToString(LevelRes.Breakres.erroredsec);
            SetLabelSize(L8B);
            // Before the first full second no slot exists, so only the count view is refreshed.
            if (ElapsedTime == 0)
            {
                IntVar.IntViewMode = IntView.Count;
                DisplayView(IntVar.IntViewMode);
            }
            else
            {
                // e.g. ElapsedTime 47 with TimeStep 15 gives 47 / 15 - 1 = 2.
                ActStep = ElapsedTime / TimeStep - 1;
                // The slot being filled gets its counts so far. Its long-loss entries are turned
                // from NOSIGNAL or unused into 0 only when its short-loss entry holds a real
                // count.
                LevelRes.Breakres.c_06_3[LastStep] = rcat1 - sc_06_3;
                LevelRes.Breakres.c_3_30[LastStep] = rcat2 - sc_3_30;
                LevelRes.Breakres.c_30_300[LastStep] = rcat3 - sc_30_300;
                if (LevelRes.Breakres.c_06_3[LastStep] != NOSIGNAL)
                {
                    if (LevelRes.Breakres.c_300_1[LastStep] == NOSIGNAL || LevelRes.Breakres.c_300_1[LastStep] < 0)
                    {
                        LevelRes.Breakres.c_300_1[LastStep] = 0;
                    }
                }
                if (LevelRes.Breakres.c_06_3[LastStep] != NOSIGNAL)
                {
                    if (LevelRes.Breakres.c_1[LastStep] == NOSIGNAL || LevelRes.Breakres.c_1[LastStep] < 0)
                    {
                        LevelRes.Breakres.c_1[LastStep] = 0;
                    }
                }
                // The slot being filled receives the loss ticks collected since the previous pass.
                LevelRes.Breakres.c_off[LastStep] = sc_off;
                sc_off = 0;
                // The slot advances when ActStep passes LastStep; slot 239, the last one, also
                // enters here when ActStep and LastStep are both 239.
                if (ActStep > LastStep || (ActStep == LastStep && ActStep == 239))
                {
                    // With the signal present the new slot starts from fresh snapshots. If the
                    // signal is lost at this moment LossedStep is set, which makes the next block
                    // run straight away.
                    if (!LossedStep)
                    {
                        LastStep = ActStep;
                        sc_06_3 = rcat1;
                        sc_3_30 = rcat2;
                        sc_30_300 = rcat3;
                        if (!Signal)
                            LossedStep = true;
                    }
                    // While the loss lasts, the slot in LastStep is filled with NOSIGNAL and a
                    // full slot of loss ticks, e.g. 75000 for 15 s slots, and LastStep moves on.
                    // When the signal returns, the next pass rewrites the three short-loss entries
                    // of the then current slot.
                    if (!Signal && LossedStep)
                    {
                        LevelRes.Breakres.c_06_3[LastStep] = NOSIGNAL;
                        LevelRes.Breakres.c_3_30[LastStep] = NOSIGNAL;
                        LevelRes.Breakres.c_30_300[LastStep] = NOSIGNAL;
                        LevelRes.Breakres.c_300_1[LastStep] = NOSIGNAL;
                        LevelRes.Breakres.c_1[LastStep] = NOSIGNAL;
                        LevelRes.Breakres.c_off[LastStep] = getslottime(1);
                        LastStep = ActStep;
                        if (!Signal)
                            LossedStep = true;
                    }
                }
            }

            // A live run stops by itself once the configured duration has passed; with a duration
            // of 0 this block does not stop it.
            if (var.dir_type == 1)
                if (ElapsedTime >= SzVar.g_duration)
                    if (SzVar.g_duration != 0)
                    {
                        MeasCmd.cmd = 1;
                        SendMeasCmd(MeasCmd);
                        startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                        MeasRunning = false;
                        measstat.Visible = false;
                        ValidRes = true;
                        ResultNotSaved = true;
                        saveButton.Enabled = true;
                    }
        }

        /// <summary>
        /// Reads every pending result so the queue empties even when no run is active. A record is
        /// decoded only while a run is active, only if it is an interruption result and only if its
        /// sequence number matches the last StartMeas.
        /// </summary>
        public override void RespondToMessage(int x, int y)
        {
            int ch;

            while ((ch = GetMeasRes(ref measresbuf)) != 0)
            {
                if (MeasRunning)
                {
                    IRes.Res3 = this.ReadStruct<LevelRes.interruptionresstruct>(measresbuf);


                    if (IRes.Res3.res == (short)MeasRes.InterruptionRes)
                    {
                        if (InterruptionCmd.sn == IRes.Res3.sn)
                            ViewMeasResult();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the header and the graph caption for a view and shows the matching set of graph
        /// captions. LCount and LRelDur open their list dialogs from here. Finally it sets the five
        /// button texts: mostly blank in live setup, all blank and disabled in document mode, and
        /// otherwise Count, Category, Relative, Count, Relative.
        /// </summary>
        private void DisplayView(IntView Picture)
        {
            switch (Picture)
            {
                case IntView.Setup:
                    HeadMenu.Text = txt.GetText(txt.INTERRUPTANALSTR);
                    break;
                case IntView.Count:
                    HeadMenu.Text = txt.GetText(txt.INTERRUPTANALSTR);
                    break;
                case IntView.G06ms:
                    HeadMenu.Text = txt.GetText(txt.CAT_06_3STR);
                    break;
                case IntView.G3ms:
                    HeadMenu.Text = txt.GetText(txt.CAT_3_30STR);
                    break;
                case IntView.G30ms:
                    HeadMenu.Text = txt.GetText(txt.CAT_30_300STR);
                    break;
                case IntView.G300ms:
                    HeadMenu.Text = txt.GetText(txt.CAT_300_1MINSTR);
                    break;
                case IntView.G1min:
                    HeadMenu.Text = txt.GetText(txt.CAT_OVER_1MINSTR);
                    break;
                case IntView.GRelDur:
                    HeadMenu.Text = txt.GetText(txt.RELATIVE_DURATIONSTR);
                    break;
                case IntView.LCount:
                    HeadMenu.Text = txt.GetText(txt.COUNTSTR);
                    break;
                case IntView.LRelDur:
                    HeadMenu.Text = txt.GetText(txt.RELATIVE_DURATIONSTR);
                    break;
            }

            switch (Picture)
            {
                case IntView.G06ms:
                    LG3B.Text = txt.GetText(txt.CAT_06_3STR);
                    break;
                case IntView.G3ms:
                    LG3B.Text = txt.GetText(txt.CAT_3_30STR);
                    break;
                case IntView.G30ms:
                    LG3B.Text = txt.GetText(txt.CAT_30_300STR);
                    break;
                case IntView.G300ms:
                    LG3B.Text = txt.GetText(txt.CAT_300_1MINSTR);
                    break;
                case IntView.G1min:
                    LG3B.Text = txt.GetText(txt.CAT_OVER_1MINSTR);
                    break;
                default:
                    LG3B.Text = " ";
                    break;
            }
            SetLabelSize(LG3B);

            switch (Picture)
            {
                case IntView.G06ms:
                case IntView.G3ms:
                case IntView.G30ms:
                case IntView.G300ms:
                case IntView.G1min:
                    LG1A.Visible = true;
                    LG2A.Visible = true;
                    LG3A.Visible = true;
                    LG3B.Visible = true;
                    LG4A.Visible = false;
                    LG5A.Visible = false;
                    break;
                case IntView.GRelDur:
                    LG1A.Visible = false;
                    LG2A.Visible = false;
                    LG3A.Visible = false;
                    LG3B.Visible = false;
                    LG4A.Visible = true;
                    LG5A.Visible = true;
                    break;
                case IntView.LCount:
                    CountList_View();
                    break;
                case IntView.LRelDur:
                    RelList_View();
                    break;
            }

            // Live setup returns early, so the result-view button roles below are not assigned
            // there.
            if ((var.dir_type == 1) && (Picture == IntView.Setup))
            {
                fb1.Text = " ";
                fb1.Enabled = false;
                fb2.Text = txt.GetText(txt.DURATIONSTR);
                fb2.Enabled = true;
                fb3.Text = " ";
                fb1.Enabled = false;
                fb4.Text = " ";
                fb1.Enabled = false;
                fb5.Text = txt.GetText(txt.DURATIONSTR);
                fb3.Enabled = true;
                measstat.Visible = true;
                LG1.Visible = false;
                LL1.Visible = false;
                return;
            }
            else if (var.dir_type == 2)
            {
                fb1.Enabled = false;
                fb1.Text = " ";
                fb2.Enabled = false;
                fb2.Text = " ";
                fb3.Enabled = false;
                fb3.Text = " ";
                fb4.Enabled = false;
                fb4.Text = " ";
                fb5.Enabled = false;
                fb5.Text = " ";
                fb6.Enabled = false;
                fb6.Text = " ";
                LG1.Visible = false;
                LL1.Visible = false;
                return;
            }

            // Outside document mode the status line stays only in the setup view.
            if (Picture == IntView.Setup)
                measstat.Visible = true;
            else
                measstat.Visible = false;

            LG1.Visible = true;
            LL1.Visible = true;
            fb1.Text = txt.GetText(txt.COUNTSTR);
            fb1.Enabled = true;
            fb2.Text = txt.GetText(txt.CATEGORYSTR);
            fb2.Enabled = true;
            fb3.Text = txt.GetText(txt.RELATIVESTR);
            fb3.Enabled = true;
            fb4.Text = txt.GetText(txt.COUNTSTR);
            fb4.Enabled = true;
            fb5.Text = txt.GetText(txt.RELATIVESTR);
            fb5.Enabled = true;
        }

        /// <summary>
        /// Ticks in the given number of slots: duration / 240 seconds times 5000 ticks per second,
        /// e.g. 3600 s gives 15 * 5000 = 75000 for one slot.
        /// </summary>
        private int getslottime(int slot)
        {
            return (int)((SzVar.g_duration / BREAKGRAPHNUM) * 5000 * slot);
        }

        /// <summary>
        /// Draws the graph frame labelled from the start time to the start of the last slot. It
        /// then turns each reached slot into a log-scaled bar height and draws the bars.
        /// </summary>
        private void drawboxrange(IntView Picture)
        {
            int i;
            int bsz = 0;
            int timetype;
            float smin = 0;

            if (BoxOn)
            {
                DrawXYGraphBoxdispose();
                DelCursor();
                BoxOn = false;
            }

            DateTime sttime = IntVar.StartTime;
            // End label of the axis: start plus duration minus one slot, e.g. 3600 - 15 = 3585 s
            // after the start.
            DateTime s1 = sttime.AddSeconds(SzVar.g_duration - TimeStep);

            Cmin = 1;
            Cmax = 240;
            C_num = BREAKGRAPHNUM;

            if (Picture == IntView.GRelDur)
            {
                Cl = 111;
                timetype = 4;
                DrawXYGraphBoxVJ(100, 74, 480, BREAKGRAPHNUM, IntVar.StartTime.ToString("MM/dd/yyyy-HH:mm:ss"), s1.ToString("MM/dd/yyyy-HH:mm:ss"), 0, 1, 0, 10000, 7, 0, timetype);
            }
            else
            {
                Cl = 110;
                timetype = 3;
                DrawXYGraphBoxVJ(100, 74, 480, BREAKGRAPHNUM, IntVar.StartTime.ToString("MM/dd/yyyy-HH:mm:ss"), s1.ToString("MM/dd/yyyy-HH:mm:ss"), 0, 1, 0, 10000, 5, 0, timetype);
            }
            for (i = 0; i < BREAKGRAPHNUM; i++)
            {
                disparray[i] = -1000;
            }
            // Only the slots up to ElapsedTime / TimeStep are filled; the others stay at -1000.
            for (i = 0; i < (int)(ElapsedTime / TimeStep); i++)
            {
                switch (Picture)
                {
                    case IntView.G06ms:
                        bsz = LevelRes.Breakres.c_06_3[i];
                        break;
                    case IntView.G3ms:
                        bsz = LevelRes.Breakres.c_3_30[i];
                        break;
                    case IntView.G30ms:
                        bsz = LevelRes.Breakres.c_30_300[i];
                        break;
                    case IntView.G300ms:
                        bsz = LevelRes.Breakres.c_300_1[i];
                        break;
                    case IntView.G1min:
                        bsz = LevelRes.Breakres.c_1[i];
                        break;
                    case IntView.GRelDur:
                        // Share of the slot spent in loss, e.g. 7500 / 75000 = 0.1.
                        if (LevelRes.Breakres.c_off[i] == 0)
                            smin = 0;
                        else
                            smin = (float)LevelRes.Breakres.c_off[i] / getslottime(1);
                        break;
                    default:
                        bsz = 0;
                        break;
                }

                if (Picture == IntView.GRelDur)
                {
                    // A relative duration r is drawn as 30 * log10(1 / r): r = 0.001 gives 90, r =
                    // 1 gives 0, and a slot without loss gets the full 200.
                    if (smin != 0)
                        disparray[i] = (short)(100 * 0.3 * Math.Log10(1 / smin));
                    else
                        disparray[i] = (short)200;
                    if (disparray[i] > 200)
                        disparray[i] = (short)200;
                }
                else
                {
                    // A count n is drawn as 50 * log10(n): 100 gives 100, and 10000 or more
                    // reaches the cap of 200. A NOSIGNAL slot (100000) is also drawn at 200, while
                    // zero or negative counts get 0.
                    if (bsz > 0)
                        disparray[i] = (short)(100 * 0.5 * Math.Log10(bsz));
                    else
                        disparray[i] = (short)0;
                    if (bsz == 1)
                        disparray[i] = (short)8; // : 1 viszi a polt szinte, szoval 8 az 1-es
                    if (disparray[i] > 200)
                        disparray[i] = (short)200;
                }
            }
            // The bar count passed is the index of the last reached slot.
            DrawBarVJ(disparray, new SolidBrush(Const.BLUECOLOR), (short)((ElapsedTime / TimeStep) - 1), timetype);
            CPos = 0;
            BoxOn = true;
        }

        private void CountList_Create()
        {
        }

        /// <summary>
        /// Builds one row per reached slot with its start time and its five category counts. It
        /// stops at the first slot whose short-loss entry is negative and shows NOSIGNAL as "---".
        /// </summary>
        private void CountList_View()
        {

            string[] tstr = new string[BREAKGRAPHNUM];
            string[] cc06_3 = new string[BREAKGRAPHNUM];
            string[] cc3_30 = new string[BREAKGRAPHNUM];
            string[] cc30_300 = new string[BREAKGRAPHNUM];
            string[] cc300_1 = new string[BREAKGRAPHNUM];
            string[] cc1 = new string[BREAKGRAPHNUM];
            // Column headings: time first, then each category's upper bound.
            string[] Cat_str = new string[6];
            Cat_str[0] = txt.GetText(txt.TIMESTR);
            Cat_str[1] = "-3ms";
            Cat_str[2] = "-30ms";
            Cat_str[3] = "-300ms";
            Cat_str[4] = "-1min";
            Cat_str[5] = "> 1min";
            DateTime thetime;
            for (short i = 0; i < (int)(ElapsedTime / TimeStep); i++)
            {
                DateTime ttime = IntVar.StartTime;
                thetime = ttime.AddSeconds(TimeStep * i);

                if (LevelRes.Breakres.c_06_3[i] < 0)
                    break;

                tstr[i] = thetime.ToString("HH:mm:ss");
                if (LevelRes.Breakres.c_06_3[i] != NOSIGNAL)
                    cc06_3[i] = LevelRes.Breakres.c_06_3[i].ToString("0");
                else
                    cc06_3[i] = "---";
                if (LevelRes.Breakres.c_3_30[i] != NOSIGNAL)
                    cc3_30[i] = LevelRes.Breakres.c_3_30[i].ToString("0");
                else
                    cc3_30[i] = "---";
                if (LevelRes.Breakres.c_30_300[i] != NOSIGNAL)
                    cc30_300[i] = LevelRes.Breakres.c_30_300[i].ToString("0");
                else
                    cc30_300[i] = "---";
                if (LevelRes.Breakres.c_300_1[i] != NOSIGNAL)
                    cc300_1[i] = LevelRes.Breakres.c_300_1[i].ToString("0");
                else
                    cc300_1[i] = "---";
                if (LevelRes.Breakres.c_1[i] != NOSIGNAL)
                    cc1[i] = LevelRes.Breakres.c_1[i].ToString("0");
                else
                    cc1[i] = "---";
            }
            NumRes n = new NumRes(txt.GetText(txt.COUNTSTR), ref Cat_str, ref tstr, ref cc06_3, ref cc3_30, ref cc30_300, ref cc300_1, ref cc1);
            n.ShowDialog();
            n = null;
        }

        private void RelList_Create()
        {
        }

        /// <summary>
        /// Builds one row per slot: its start time and c_off divided by a full slot's ticks, e.g.
        /// 7500 / 75000 = 1.00E-01. It stops at the first slot with a negative c_off and counts
        /// slots from Breakres.meastime.
        /// </summary>
        private void RelList_View()
        {
            string[] tstr = new string[BREAKGRAPHNUM];
            string[] crel = new string[BREAKGRAPHNUM];
            string[] Rel_str = new string[2];
            Rel_str[0] = txt.GetText(txt.TIMESTR);
            Rel_str[1] = " ";
            DateTime thetime;

            for (short i = 0; i < (int)(LevelRes.Breakres.meastime / TimeStep); i++)
            {
                DateTime ttime = IntVar.StartTime;
                thetime = ttime.AddSeconds((TimeStep * i));
                if (LevelRes.Breakres.c_off[i] < 0)
                    break;
                tstr[i] = thetime.ToString("MM/dd/yyyy-HH:mm:ss");
                crel[i] = ((float)LevelRes.Breakres.c_off[i] / (float)getslottime(1)).ToString("E2");
            }
            NumRes n = new NumRes(txt.GetText(txt.RELATIVE_DURATIONSTR), ref Rel_str, ref tstr, ref crel);
            n.ShowDialog();
            n = null;
        }

        /// <summary>
        /// Sets up the cursor for the graph kind, 110 for categories and anything else as 111, over
        /// 240 positions starting at 0.
        /// </summary>
        private void Graph_Create(int Cl)
        {
            if (Cl == 110)
                InitCursorVJ(110);
            else
                InitCursorVJ(111);
            Cmin = 1;
            Cmax = BREAKGRAPHNUM;
            C_num = BREAKGRAPHNUM;
            CPos = 0;
        }

        /// <summary>
        /// Hides all text labels and copies the chosen per-slot array into resultarray for the
        /// cursor readout. It then sets the captions and draws the bars; DocGenerator calls it once
        /// for each graph it captures.
        /// </summary>
        private void Graph_View(IntView Picture)
        {

            L1A.Visible = false;
            L1B.Visible = false;
            L2A.Visible = false;
            L2B.Visible = false;
            L3A.Visible = false;
            L3B.Visible = false;
            L4A.Visible = false;
            L4B.Visible = false;
            L5A.Visible = false;
            L5B.Visible = false;
            L6A.Visible = false;
            L6B.Visible = false;
            L7A.Visible = false;
            L7B.Visible = false;
            L8A.Visible = false;
            L8B.Visible = false;
            L9A.Visible = false;
            L9B.Visible = false;
            L10A0.Visible = false;
            L10B0.Visible = false;
            L10A.Visible = false;
            L10B.Visible = false;
            L11A.Visible = false;
            L11B.Visible = false;
            L12A.Visible = false;
            L12B.Visible = false;
            L13A.Visible = false;
            L13B.Visible = false;
            L14A.Visible = false;
            L14B.Visible = false;
            L15A.Visible = false;
            L15B.Visible = false;
            for (short i = 0; i < BREAKGRAPHNUM - 1; i++)
            {
                resultarray[i] = (int)-1000;
            }
            switch (Picture)
            {
                case IntView.G06ms:
                    for (short i = 0; i < BREAKGRAPHNUM; i++)
                        resultarray[i] = LevelRes.Breakres.c_06_3[i];
                    break;
                case IntView.G3ms:
                    for (short i = 0; i < BREAKGRAPHNUM; i++)
                        resultarray[i] = LevelRes.Breakres.c_3_30[i];
                    break;
                case IntView.G30ms:
                    for (short i = 0; i < BREAKGRAPHNUM; i++)
                        resultarray[i] = LevelRes.Breakres.c_30_300[i];
                    break;
                case IntView.G300ms:
                    for (short i = 0; i < BREAKGRAPHNUM; i++)
                        resultarray[i] = LevelRes.Breakres.c_300_1[i];
                    break;
                case IntView.G1min:
                    for (short i = 0; i < BREAKGRAPHNUM; i++)
                        resultarray[i] = LevelRes.Breakres.c_1[i];
                    break;
                case IntView.GRelDur:
                    for (short i = 0; i < BREAKGRAPHNUM; i++)
                        resultarray[i] = LevelRes.Breakres.c_off[i];
                    break;
            }
            DisplayView(Picture);
            drawboxrange(Picture);
            MeasForm.gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);
            ShowCursor();
        }

        /// <summary>
        /// Resets the result flags and the cursor data, then redraws the graph from disparray over
        /// positions 0 to 239.
        /// </summary>
        private void ClearResult()
        {
            Resultready = false;
            ValidRes = false;
            ResultNotSaved = true;
            saveButton.Enabled = false;
            fb1.Enabled = false;
            for (short i = 0; i < BREAKGRAPHNUM; i++)
            {
                resultarray[i] = -1000;
            }
            DrawGraph(disparray, Const.BLUEPEN, true, 0, 239);
            CPos = 0;
        }
        /// <summary>
        /// Marks the run stopped and restores the setup buttons, then returns the result of writing
        /// the file through SaveIntRes.
        /// </summary>
        protected override bool SaveResultBin(string filenev)
        {
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            MeasRunning = false;
            measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(measstat);
            fb2.Enabled = true;
            fb5.Enabled = true;
            return SaveIntRes(filenev);
        }

        /// <summary>
        /// Writes a two-column row of the printed result; csvline writes the same layout to the CSV
        /// table. The six-column variants fill the per-slot count table.
        /// </summary>
        private void phline(int line, string str0, string str1)
        {
            var.document.ResultStr[line, 0] = str0;
            var.document.ResultStr[line, 1] = str1;
        }

        private void csvline(int line, string str0, string str1)
        {
            var.document.CsvResultStr[line, 0] = str0;
            var.document.CsvResultStr[line, 1] = str1;
        }

        private void phline6(int line, string str0, string str1, string str2, string str3, string str4, string str5)
        {
            var.document.ResultStr[line, 0] = str0;
            var.document.ResultStr[line, 1] = str1;
            var.document.ResultStr[line, 2] = str2;
            var.document.ResultStr[line, 3] = str3;
            var.document.ResultStr[line, 4] = str4;
            var.document.ResultStr[line, 5] = str5;
        }

        private void csvline6(int line, string str0, string str1, string str2, string str3, string str4, string str5)
        {
            var.document.CsvResultStr[line, 0] = str0;
            var.document.CsvResultStr[line, 1] = str1;
            var.document.CsvResultStr[line, 2] = str2;
            var.document.CsvResultStr[line, 3] = str3;
            var.document.CsvResultStr[line, 4] = str4;
            var.document.CsvResultStr[line, 5] = str5;
        }


        /// <summary>
        /// Fills var.document for a loaded result in a set order. First come the setup rows, the
        /// count-screen capture and ten summary rows. Then five category graph captures, a per-slot
        /// count table on a new page, and the relative-duration graph with its per-slot table. Each
        /// capture follows Show and Application.DoEvents so the form is repainted first, and a
        /// "&lt;&lt;&lt;n" row marks where capture n goes among the result rows.
        /// </summary>
        private void DocGenerator()
        {

            var.document.SetupStr = new string[20, 4];
            var.document.SetupAlign = 0;
            var.document.SetupBorderVisible = false;
            var.document.SetupPageNew = false;

            // 580 rows are enough: a marker, ten summary rows, five markers, three heading rows,
            // up to 240 slot rows, one skipped row, a marker, a heading and up to 240 relative
            // rows use at most 502.
            var.document.CsvResultStr = new string[580, 6];
            var.document.ResultStr = new string[580, 6];
            var.document.ResultAlign = 0;
            var.document.ResultPageNew = false;
            var.document.ResultBorderVisible = false;
            var.document.PrintCable = false;

            // Index of the next setup row; each item takes one row with the caption in column 0
            // and the value in column 1.
            int i = 0;
            var.document.SetupStr[i, 0] = txt.GetText(txt.INTERRUPTANALSTR);
            i++;
            var.document.SetupStr[i, 0] = txt.GetText(txt.INPUTSTR);
            var.document.SetupStr[i, 1] = txt.GetText(txt.L1STR);
            i++;
            var.document.SetupStr[i, 0] = txt.GetText(txt.FREQENCYSTR);
            if (!var.options.GFast)
            {
                var.document.SetupStr[i, 1] = "1.020 " + txt.GetText(txt.KHZSTR);
            }
            else
            {
                var.document.SetupStr[i, 1] = "25 " + txt.GetText(txt.KHZSTR);
            }
            i++;
            var.document.SetupStr[i, 1] = "1.020 " + txt.GetText(txt.KHZSTR);
            i++;
            var.document.SetupStr[i, 0] = txt.GetText(txt.IMPEDANCESTR);
            if (!var.options.GFast)
            {
                var.document.SetupStr[i, 1] = "600 " + txt.GetText(txt.OHMSTR);
            }
            else
            {
                var.document.SetupStr[i, 1] = "100 " + txt.GetText(txt.OHMSTR);
            }
            i++;
            var.document.SetupStr[i, 0] = txt.GetText(txt.THRESHOLDSTR);
            var.document.SetupStr[i, 1] = GetThresholdStr(SzVar.g_thra);
            i++;
            var.document.SetupStr[i, 0] = txt.GetText(txt.DURATIONSTR);
            var.document.SetupStr[i, 1] = GetDurationStr(SzVar.g_duration);
            i++;
            // The count view is drawn before the first capture, and this mode is the one that
            // esc_Click later uses to close the form.
            IntVar.IntViewMode = IntView.Count;
            short line = 0;
            DisplayView(IntView.Count);
            Count_View();
            Show();
            Application.DoEvents();
            docPrintSzkrin();

            short g;
            DateTime thetime;

            // Marker 1 precedes the summary rows and matches the count-screen capture just taken.
            var.document.ResultStr[line, 0] = "<<<1";
            line++;
            phline(line, txt.GetText(txt.REFERENCE_LEVELSTR), LevelRes.Breakres.reflevel.ToString("0.0 ") + txt.GetText(txt.DBSTR));
            csvline(line, txt.GetText(txt.REFERENCE_LEVELSTR), LevelRes.Breakres.reflevel.ToString("0.0 ") + txt.GetText(txt.DBSTR));
            line++;
            phline(line, txt.GetText(txt.STARTTIMESTR), LevelRes.Breakres.MeasStartTime.ToString("MM/dd/yyyy-HH:mm:ss"));
            csvline(line, txt.GetText(txt.STARTTIMESTR), LevelRes.Breakres.MeasStartTime.ToString("MM/dd/yyyy-HH:mm:ss"));
            line++;
            phline(line, txt.GetText(txt.ELAPSEDTIMESTR), SecToString(LevelRes.Breakres.meastime));
            csvline(line, txt.GetText(txt.ELAPSEDTIMESTR), SecToString(LevelRes.Breakres.meastime));
            line++;
            phline(line, txt.GetText(txt.CAT_06_3STR), LevelRes.Breakres.ac_06_3.ToString("0"));
            csvline(line, txt.GetText(txt.CAT_06_3STR), LevelRes.Breakres.ac_06_3.ToString("0"));
            line++;
            phline(line, txt.GetText(txt.CAT_3_30STR), LevelRes.Breakres.ac_3_30.ToString("0"));
            csvline(line, txt.GetText(txt.CAT_3_30STR), LevelRes.Breakres.ac_3_30.ToString("0"));
            line++;
            phline(line, txt.GetText(txt.CAT_30_300STR), LevelRes.Breakres.ac_30_300.ToString("0"));
            csvline(line, txt.GetText(txt.CAT_30_300STR), LevelRes.Breakres.ac_30_300.ToString("0"));
            line++;
            phline(line, txt.GetText(txt.CAT_300_1MINSTR), LevelRes.Breakres.ac_300_1.ToString("0"));
            csvline(line, txt.GetText(txt.CAT_300_1MINSTR), LevelRes.Breakres.ac_300_1.ToString("0"));
            line++;
            phline(line, txt.GetText(txt.CAT_OVER_1MINSTR), LevelRes.Breakres.ac_1.ToString("0"));
            csvline(line, txt.GetText(txt.CAT_OVER_1MINSTR), LevelRes.Breakres.ac_1.ToString("0"));
            line++;
            // The printed row and the CSV row both show the ratio used on screen.
            phline(line, txt.GetText(txt.RELATIVE_DURATIONSTR), ((float)LevelRes.Breakres.breakstep / (float)(LevelRes.Breakres.meastime * 5000)).ToString("E2"));
            csvline(line, txt.GetText(txt.RELATIVE_DURATIONSTR), ((float)LevelRes.Breakres.breakstep / (float)(LevelRes.Breakres.meastime * 5000)).ToString("E2"));
            line++;
            phline(line, txt.GetText(txt.ERRORED_SECONDSSTR), SecToString(LevelRes.Breakres.erroredsec));
            csvline(line, txt.GetText(txt.ERRORED_SECONDSSTR), SecToString(LevelRes.Breakres.erroredsec));
            line++;
            // Each category graph is drawn, captured and marked in turn, from marker 2 for 0.6-3
            // ms up to marker 6 for over one minute.
            if (!BoxOn)
                Graph_Create(110);
            Cl = 110;
            Graph_View(IntView.G06ms);
            Show();
            Application.DoEvents();
            docPrintSzkrin();
            var.document.ResultStr[line, 0] = "<<<2";
            line++;
            Graph_View(IntView.G3ms);
            Show();
            Application.DoEvents();
            docPrintSzkrin();
            var.document.ResultStr[line, 0] = "<<<3";
            line++;
            Graph_View(IntView.G30ms);
            Show();
            Application.DoEvents();
            docPrintSzkrin();
            var.document.ResultStr[line, 0] = "<<<4";
            line++;
            Graph_View(IntView.G300ms);
            Show();
            Application.DoEvents();
            docPrintSzkrin();
            var.document.ResultStr[line, 0] = "<<<5";
            line++;
            Graph_View(IntView.G1min);
            Show();
            Application.DoEvents();
            docPrintSzkrin();
            var.document.ResultStr[line, 0] = "<<<6";
            line++;
            // TimeStep is recomputed from the loaded duration before the table loop uses it.
            TimeStep = SzVar.g_duration / BREAKGRAPHNUM;
            phline6(line, " ", " ", " ", " ", " ", " ");
            csvline6(line, " ", " ", " ", " ", " ", " ");
            line++;
            phline6(line, "<<<NEW PAGE", " ", " ", " ", " ", " ");
            csvline6(line, "<<<NEW PAGE", " ", " ", " ", " ", " ");
            line++;
            phline6(line, txt.GetText(txt.TIMESTR), "0.6-3 ms", "3-30 ms", "30-300 ms", "0.3-1 min", ">1 min");
            csvline6(line, txt.GetText(txt.TIMESTR), "0.6-3 ms", "3-30 ms", "30-300 ms", "0.3-1 min", ">1 min");
            line++;


            // One row per reached slot; the loop stops at the first slot whose short-loss entry is
            // negative, and NOSIGNAL prints as "---".
            for (g = 0; g < (int)(ElapsedTime / TimeStep); g++)
            {
                DateTime ime = IntVar.StartTime;
                thetime = ime.AddSeconds(TimeStep * g);
                if (LevelRes.Breakres.c_06_3[g] < 0)
                    break;
                string cc06_3;
                string cc3_30;
                string cc30_300;
                string cc300_1;
                string cc1;
                string tijm = thetime.ToString("MM/dd/yyyy-HH:mm:ss");
                if (LevelRes.Breakres.c_06_3[g] != NOSIGNAL)
                    cc06_3 = LevelRes.Breakres.c_06_3[g].ToString("0");
                else
                    cc06_3 = "---";
                if (LevelRes.Breakres.c_3_30[g] != NOSIGNAL)
                    cc3_30 = LevelRes.Breakres.c_3_30[g].ToString("0");
                else
                    cc3_30 = "---";
                if (LevelRes.Breakres.c_30_300[g] != NOSIGNAL)
                    cc30_300 = LevelRes.Breakres.c_30_300[g].ToString("0");
                else
                    cc30_300 = "---";
                if (LevelRes.Breakres.c_300_1[g] != NOSIGNAL)
                    cc300_1 = LevelRes.Breakres.c_300_1[g].ToString("0");
                else
                    cc300_1 = "---";
                if (LevelRes.Breakres.c_1[g] != NOSIGNAL)
                    cc1 = LevelRes.Breakres.c_1[g].ToString("0");
                else
                    cc1 = "---";
                phline6(line, tijm, cc06_3, cc3_30, cc30_300, cc300_1, cc1);
                csvline6(line, tijm, cc06_3, cc3_30, cc30_300, cc300_1, cc1);
                line++;


            }
            line++;

            // The relative-duration graph is captured through docprscreen after marker 7.
            Cl = 111;
            Graph_View(IntView.GRelDur);
            var.document.ResultStr[line, 0] = "<<<7";
            line++;
            docprscreen();
            phline(line, txt.GetText(txt.TIMESTR), txt.GetText(txt.RELATIVE_DURATIONSTR));
            csvline(line, txt.GetText(txt.TIMESTR), txt.GetText(txt.RELATIVE_DURATIONSTR));
            line++;
            // Ticks of one full slot, the divisor for every relative value in the table below.
            slottime = getslottime(1);
            for (g = 0; g < (int)(ElapsedTime / TimeStep); g++)
            {
                DateTime ime = IntVar.StartTime;
                thetime = ime.AddSeconds(TimeStep * g);
                // The first unreached slot ends the whole method, since the table is the last part
                // of the document.
                if (LevelRes.Breakres.c_off[g] < 0)
                    return;
                string tijm = thetime.ToString("MM/dd/yyyy-HH:mm:ss");
                string s = ((float)LevelRes.Breakres.c_off[g] / (float)slottime).ToString("E2");
                phline(line, tijm, s);
                csvline(line, tijm, s);
                line++;
            }

        }
    }
}
