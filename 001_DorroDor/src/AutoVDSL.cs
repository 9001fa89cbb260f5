/*
 * Runs the setup screen for an automatic VDSL or G.fast line test, with all of its state kept in
 * the static AutoTestData.AutomaticSetup. The constructor clears the test flags and loads a saved
 * .stp setup, or falls back to per-mode defaults when there is no file, the read fails or the file
 * was saved for another mode. It then builds 55 profile buttons and shows only the group that
 * belongs to the current vmmode. Each profile click maps its button index to an AutoMeasType and
 * calls AutoMeasSet, which loads that type's template, works out band edges and sets what is
 * visible. UPDPSet then refreshes the back-off labels and buttons. The function buttons toggle
 * UPBO and DPBO or open input dialogs for the rates, ESEL and MUS. Enter finishes the setup and
 * starts either the test or the parameter editor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// A form where the operator picks a VDSL or G.fast profile and its power back-off and rate
    /// options before an automatic test. Every choice is written straight into
    /// AutoTestData.AutomaticSetup, so the setup the next screen receives is whatever the static
    /// state holds when Enter is pressed.
    /// </summary>
    class AutoVDSL : MeasForm
    {

        /// <summary>
        /// The 55 buttons of the form, indexed by position. The index itself is stored in
        /// AutomaticSetup.vsetbuttonnum, so the index layout must agree with the constructor's
        /// default tables and with every click handler.
        /// </summary>
        private Button[] vdslsetb;
        /// <summary>
        /// A shared loop counter used by the constructor and by every click handler. It is a byte
        /// because the highest index it reaches is 55, the bound of the last button loop.
        /// </summary>
        private byte i;
        /// <summary>
        /// Value labels in the bottom row, one slot per function in the order of fb1 to fb6
        /// (ru/klo, upbo, rd, dpbo, esel, mus). psd and fr are the column headers above the band
        /// table. MaxPowerLabel is created only for G.fast mode 15.
        /// </summary>
        private Label klo, upbo, rd, ru, dpbo, esel, mus, psd, fr, MaxPowerLabel;
        /// <summary>
        /// Five band-layout pictures drawn at the same spot. AutoMeasSet hides all of them through
        /// UDClear and then shows at most one, chosen by AutoMeasType.
        /// </summary>
        private PictureBox ud1, ud2, ud3, ud4, ud5;
        /// <summary>
        /// The band table. Each "a" label holds a band name, each "b" label holds its kHz range,
        /// and each m label holds that band's template noise margin. ds1xb sits on ds1b's position,
        /// and this class only ever hides it.
        /// </summary>
        private Label us0a, us0b, us1a, us1b, us2a, us2b, ds1a, ds1b, ds1xb, ds2a, ds2b, ds3a, ds3b, marg, mu0, md1, mu1, md2, mu2, md3;
        /// <summary>
        /// Upstream band edges in kHz, computed by AutoMeasSet from the template's breakpoints. US3
        /// is computed but has no label on this form, so us3min and us3max are only kept here.
        /// </summary>
        private int us0min, us0max, us1min, us1max, us2min, us2max, us3min, us3max;
        /// <summary>
        /// Downstream band edges in kHz for DS1 to DS3, filled by AutoMeasSet in the same way as
        /// the upstream ones.
        /// </summary>
        private int ds1min, ds1max, ds2min, ds2max, ds3min, ds3max;


        /// <summary>
        /// vtype selects the mode (for example 1/101, 2/102, 15 or 230). It decides the defaults,
        /// the title, which button group is visible and which functions are turned off. The order
        /// matters: the setup is loaded first, then the buttons are built, then AutoMeasSet and
        /// UPDPSet fill in the labels.
        /// </summary>
        public AutoVDSL(int vtype)
        {
            // measid must be set before the file name is built below, because FFiles.GetShortName
            // turns it into both the .stp file name and MeasShortName.
            var.measid = 111;

            AutoTestData A = new AutoTestData();

            // Clear the option flags to a known start. If a setup file is read successfully, the
            // whole AutomaticSetup is replaced further down, so these values last only on the
            // no-file and failed-read paths.
            AutoTestData.AutomaticSetup.klob = false;
            AutoTestData.AutomaticSetup.musb = false;
            AutoTestData.AutomaticSetup.upbob = false;
            AutoTestData.AutomaticSetup.dpbob = false;
            AutoTestData.AutomaticSetup.klovar = 1;
            AutoTestData.AutomaticSetup.eselvar = 0;
            // The default MUS level is -112. This lies inside the -130 to -30 range that fb6's
            // input dialog accepts.
            AutoTestData.AutomaticSetup.musvar = -112;
            AutoTestData.AutomaticSetup.lossb = false;
            AutoTestData.AutomaticSetup.noiseb = false;
            AutoTestData.AutomaticSetup.retlossb = false;
            AutoTestData.AutomaticSetup.impedb = false;
            AutoTestData.AutomaticSetup.balanceb = false;
            AutoTestData.AutomaticSetup.nextb = false;
            AutoTestData.AutomaticSetup.fextb = false;
            AutoTestData.AutomaticSetup.masterb = true;
            AutoTestData.AutomaticSetup.totaldistorsionb = false;
            AutoTestData.AutomaticSetup.groupdelayb = false;
            AutoTestData.AutomaticSetup.jitterfreqb = false;
            AutoTestData.AutomaticSetup.eventcounterb = false;
            AutoTestData.AutomaticSetup.dialneedb = false;
            AutoTestData.AutomaticSetup.RateDownNum = 0;

            // Mark the far-end unit as absent before the test starts, whatever a previous run left
            // in the results.
            AutoTestData.AutoResults.slave_is_present = false;

            // The upstream-rate button starts disabled. AutoMeasSet enables it only for types 19,
            // 20, 74, 75, 79 and 80, where the upstream rate can be chosen.
            fb1.Text = txt.GetText(txt.RATEUPSTR);
            fb1.Click += new EventHandler(this.fb1_Click);
            fb1.Enabled = false;

            // The UPBO toggle starts disabled. AutoMeasSet enables it for the types that show an
            // UPBO state and for the G.fast types 76 to 78.
            fb2.Text = txt.GetText(txt.UPBOSTR);
            fb2.Click += new EventHandler(this.fb2_Click);
            fb2.Enabled = false;

            // The downstream-rate button is enabled for every mode except G.fast, where the switch
            // on vmmode below disables it and blanks its text.
            fb3.Text = txt.GetText(txt.RATE_DNSTR);
            fb3.Click += new EventHandler(this.fb3_Click);
            fb3.Enabled = true;

            // The DPBO toggle is enabled here, then disabled again for modes 3/103, 230, 231 and
            // 15.
            fb4.Text = txt.GetText(txt.DPBOSTR);
            fb4.Click += new EventHandler(this.fb4_Click);
            fb4.Enabled = true;

            // ESEL and MUS start disabled. UPDPSet enables ESEL when DPBO is on, and enables MUS
            // when DPBO is on and ESEL is nonzero.
            fb5.Text = txt.GetText(txt.ESELSTR);
            fb5.Click += new EventHandler(this.fb5_Click);
            fb5.Enabled = false;

            fb6.Text = txt.GetText(txt.MUSSTR);
            fb6.Click += new EventHandler(this.fb6_Click);
            fb6.Enabled = false;

            // There is no start/stop button on this form. The test is started from vdslsetb[0],
            // the Enter button.
            startstopButton.Visible = false;

            // The band-name column sits at x 440, with rows 20 px apart from y 194 to 294, in the
            // order US0, DS1, US1, DS2, US2, DS3. That is the order in which AutoMeasSet walks the
            // bands.
            us0a = CreateLabel1("us0a", 14, txt.GetText(txt.US0STR) + "=", 2, 440, 194);
            ds1a = CreateLabel1("us0a", 14, txt.GetText(txt.DS1STR) + "=", 2, 440, 214);
            us1a = CreateLabel1("us0a", 14, txt.GetText(txt.US1STR) + "=", 2, 440, 234);
            ds2a = CreateLabel1("us0a", 14, txt.GetText(txt.DS2STR) + "=", 2, 440, 254);
            us2a = CreateLabel1("us0a", 14, txt.GetText(txt.US2STR) + "=", 2, 440, 274);
            ds3a = CreateLabel1("us0a", 14, txt.GetText(txt.DS3STR) + "=", 2, 440, 294);

            // The range column sits at x 595. Each label starts with only the kHz unit, and
            // AutoMeasSet prepends the padded band edges when that band is present.
            us0b = CreateLabel1("us0b", 14, " " + txt.GetText(txt.KHZSTR), 2, 595, 194);
            ds1b = CreateLabel1("ds1b", 14, " " + txt.GetText(txt.KHZSTR), 2, 595, 214);
            ds1xb = CreateLabel1("ds1b", 14, " " + txt.GetText(txt.KHZSTR), 2, 595, 214);
            us1b = CreateLabel1("us1b", 14, " " + txt.GetText(txt.KHZSTR), 2, 595, 234);
            ds2b = CreateLabel1("ds2b", 14, " " + txt.GetText(txt.KHZSTR), 2, 595, 254);
            us2b = CreateLabel1("us2b", 14, " " + txt.GetText(txt.KHZSTR), 2, 595, 274);
            ds3b = CreateLabel1("ds3b", 14, " " + txt.GetText(txt.KHZSTR), 2, 595, 294);

            // The margin column sits at x 650 under a header at (660, 174). The blank texts are
            // replaced with the template's noise margin for each band that is present.
            marg = CreateLabel1("margin", 14, txt.GetText(txt.MARGINSTR), 2, 660, 174);
            mu0 = CreateLabel1("margus0", 14, " ", 2, 650, 194);
            md1 = CreateLabel1("margud1", 14, " ", 2, 650, 214);
            mu1 = CreateLabel1("margus1", 14, " ", 2, 650, 234);
            md2 = CreateLabel1("margud2", 14, " ", 2, 650, 254);
            mu2 = CreateLabel1("margus2", 14, " ", 2, 650, 274);
            md3 = CreateLabel1("margud3", 14, " ", 2, 650, 294);

            // Headers for the PSD column and the rate column. AutoMeasSet hides both for the
            // G.fast types 76 to 78, and G.fast mode hides fr as well.
            psd = CreateLabel("psd", 14, txt.PSDSTR, 0, 377, 100);
            psd.Visible = true;
            fr = CreateLabel("fr", 14, txt.FRSTR, 0, 640, 150);
            fr.Visible = true;

            // The bottom-row labels at y 416. rd starts visible because the downstream rate
            // applies in every non-G.fast mode, and dpbo starts visible until a mode without DPBO
            // hides it. The others are shown later by AutoMeasSet or UPDPSet.
            rd = CreateLabel("msr", 16, txt.AUTOSTR, 1, 334, 416);
            rd.Visible = true;
            ru = CreateLabel("msru", 16, txt.AUTOSTR, 1, 70, 416);
            ru.Visible = false;
            mus = CreateLabel("msm", 16, txt.AUTOSTR, 1, 730, 416);
            mus.Visible = false;
            esel = CreateLabel("mse", 16, txt.AUTOSTR, 1, 598, 416);
            esel.Visible = false;
            klo = CreateLabel("msk", 16, txt.AUTOSTR, 1, 70, 416);
            klo.Visible = false;
            upbo = CreateLabel("msu", 16, txt.OFF_STR, 1, 202, 416);
            upbo.Visible = false;
            dpbo = CreateLabel("msd", 16, txt.OFF_STR, 1, 466, 416);
            dpbo.Visible = true;


            // d is only filled by ReadStructFromFile in the else-if below. It is adopted only when
            // that call reports success.
            automaticsetupstruct d;
            d = new automaticsetupstruct();
            string filenev = FFiles.GetShortName(var.measid);
            // LoadCommon returns the stored length, and 0 means there is no usable setup. That
            // length is passed on so the struct read knows how much to read.
            int flen = LoadCommon("\\Stp", filenev + ".stp", false);
            if (flen == 0)
            {
                // Defaults for a first run. vsetbuttonnum is the index of the highlighted profile
                // button and AutoMeasType is the test type. For most modes the pair matches that
                // group's click handler; for example, mode 1 gives button 8 and type 7, just as
                // V2POTSSetClick maps 8 to 7.
                AutoTestData.AutomaticSetup.vmmode = vtype;
                AutoTestData.AutomaticSetup.GaugeX100 = Const.DefaultGaugeX100;
                AutoTestData.AutomaticSetup.RateDownNum = 0;
                AutoTestData.AutomaticSetup.RateUpNum = 0;
                AutoTestData.AutomaticSetup.masterb = true;
                // A vtype that matches none of the cases sets no button, type or rate here. The
                // form then uses whatever AutomaticSetup already holds.
                switch (AutoTestData.AutomaticSetup.vmmode)
                {
                    case 1:
                    case 101:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 8;
                        AutoTestData.AutomaticSetup.AutoMeasType = 7;
                        AutoTestData.AutomaticSetup.RateDownVal = 37500;
                        break;
                    case 2:
                    case 102:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                        AutoTestData.AutomaticSetup.AutoMeasType = 1;
                        AutoTestData.AutomaticSetup.RateDownVal = 68000;
                        break;
                    case 3:
                    case 103:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 20;
                        AutoTestData.AutomaticSetup.AutoMeasType = 23;
                        AutoTestData.AutomaticSetup.RateDownVal = 50000;
                        // VDSL1 has no DPBO, so the toggle and its label are removed. Modes 230
                        // and 231 do the same.
                        fb4.Enabled = false;
                        dpbo.Visible = false;
                        break;
                    case 14:
                    case 114:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 28;
                        AutoTestData.AutomaticSetup.AutoMeasType = 60;
                        AutoTestData.AutomaticSetup.RateDownVal = 200000;
                        break;
                    case 15:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 33;
                        AutoTestData.AutomaticSetup.AutoMeasType = 76;
                        // G.fast gets no fixed RateDownVal here. It is taken from gfreqlistl when
                        // the rate buttons are built and again in AutoMeasSet, and gfastTDiv 0
                        // selects the first TDiv option.
                        AutoTestData.AutomaticSetup.gfastTDiv = 0;
                        break;
                    case 33:
                    case 133:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 49;
                        AutoTestData.AutomaticSetup.AutoMeasType = 19;
                        AutoTestData.AutomaticSetup.RateDownVal = 50000;
                        AutoTestData.AutomaticSetup.RateUpVal = 10000;
                        break;
                    case 34:
                    case 134:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 51;
                        AutoTestData.AutomaticSetup.AutoMeasType = 74;
                        AutoTestData.AutomaticSetup.RateDownVal = 100000;
                        AutoTestData.AutomaticSetup.RateUpVal = 40000;
                        break;
                    case 35:
                    case 135:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 53;
                        AutoTestData.AutomaticSetup.AutoMeasType = 80;
                        AutoTestData.AutomaticSetup.RateDownVal = 250000;
                        AutoTestData.AutomaticSetup.RateUpVal = 40000;
                        break;
                    case 230:
                        fb4.Enabled = false;
                        dpbo.Visible = false;
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 24;
                        AutoTestData.AutomaticSetup.AutoMeasType = 64;
                        AutoTestData.AutomaticSetup.RateDownVal = 50000;
                        break;
                    case 231:
                        fb4.Enabled = false;
                        dpbo.Visible = false;
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 25;
                        AutoTestData.AutomaticSetup.AutoMeasType = 65;
                        AutoTestData.AutomaticSetup.RateDownVal = 68000;
                        break;
                    case 232:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 26;
                        AutoTestData.AutomaticSetup.AutoMeasType = 66;
                        AutoTestData.AutomaticSetup.RateDownVal = 100000;
                        break;
                    case 233:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 27;
                        AutoTestData.AutomaticSetup.AutoMeasType = 67;
                        AutoTestData.AutomaticSetup.RateDownVal = 150000;
                        break;
                }
            }
            else if (FileIO.ReadStructFromFile<automaticsetupstruct>(out d, "\\Stp", filenev + ".stp", flen) != 0)
            {
                // This replaces every AutomaticSetup value set above, including the cleared flags.
                // That is why the constructor clears some of them again near its end.
                AutoTestData.AutomaticSetup = d;
                AutomaticTest.t02tcopy();
                // A file saved under a different mode keeps its other fields, such as the flags
                // and ESEL/MUS, but gets that mode's profile, type and rate defaults, with both
                // rate indices reset to 0.
                if (AutoTestData.AutomaticSetup.vmmode != vtype)
                {
                    AutoTestData.AutomaticSetup.vmmode = vtype;
                    AutoTestData.AutomaticSetup.RateDownNum = 0;
                    AutoTestData.AutomaticSetup.RateUpNum = 0;
                    AutoTestData.AutomaticSetup.masterb = true;
                    switch (AutoTestData.AutomaticSetup.vmmode)
                    {
                        case 1:
                        case 101:
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 8;
                            AutoTestData.AutomaticSetup.AutoMeasType = 7;
                            AutoTestData.AutomaticSetup.RateDownVal = 37500;
                            break;
                        case 2:
                        case 102:
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                            AutoTestData.AutomaticSetup.AutoMeasType = 1;
                            AutoTestData.AutomaticSetup.RateDownVal = 68000;
                            break;
                        case 3:
                        case 103:
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 20;
                            AutoTestData.AutomaticSetup.AutoMeasType = 23;
                            AutoTestData.AutomaticSetup.RateDownVal = 50000;
                            fb4.Enabled = false;
                            // The loaded file may carry DPBO on. With fb4 disabled there would be
                            // no way to switch it off, and UPDPSet would still show ESEL, so it is
                            // forced off here.
                            AutoTestData.AutomaticSetup.dpbob = false;
                            dpbo.Visible = false;
                            break;
                        case 14:
                        case 114:
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 28;
                            AutoTestData.AutomaticSetup.AutoMeasType = 60;
                            AutoTestData.AutomaticSetup.RateDownVal = 200000;
                            break;
                        case 15:
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 33;
                            AutoTestData.AutomaticSetup.AutoMeasType = 76;
                            AutoTestData.AutomaticSetup.gfastTDiv = 0;
                            break;
                        case 33:
                        case 133:
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 49;
                            AutoTestData.AutomaticSetup.AutoMeasType = 19;
                            AutoTestData.AutomaticSetup.RateDownVal = 50000;
                            AutoTestData.AutomaticSetup.RateUpVal = 10000;
                            break;
                        case 34:
                        case 134:
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 51;
                            AutoTestData.AutomaticSetup.AutoMeasType = 74;
                            AutoTestData.AutomaticSetup.RateDownVal = 100000;
                            AutoTestData.AutomaticSetup.RateUpVal = 40000;
                            break;
                        case 35:
                        case 135:
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 53;
                            AutoTestData.AutomaticSetup.AutoMeasType = 80;
                            AutoTestData.AutomaticSetup.RateDownVal = 250000;
                            AutoTestData.AutomaticSetup.RateUpVal = 40000;
                            break;
                        case 230:
                            fb4.Enabled = false;
                            AutoTestData.AutomaticSetup.dpbob = false;
                            dpbo.Visible = false;
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 24;
                            AutoTestData.AutomaticSetup.AutoMeasType = 64;
                            AutoTestData.AutomaticSetup.RateDownVal = 50000;
                            break;
                        case 231:
                            fb4.Enabled = false;
                            AutoTestData.AutomaticSetup.dpbob = false;
                            dpbo.Visible = false;
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 25;
                            AutoTestData.AutomaticSetup.AutoMeasType = 65;
                            AutoTestData.AutomaticSetup.RateDownVal = 68000;
                            break;
                        case 232:
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 26;
                            AutoTestData.AutomaticSetup.AutoMeasType = 66;
                            AutoTestData.AutomaticSetup.RateDownVal = 100000;
                            break;
                        case 233:
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 27;
                            AutoTestData.AutomaticSetup.AutoMeasType = 67;
                            AutoTestData.AutomaticSetup.RateDownVal = 150000;
                            break;
                    }
                }
            }
            else
            {
                // The read failed. The flags cleared at the start stay in place and the per-mode
                // defaults are applied just as for a missing file, including clearing DPBO for the
                // modes without it.
                AutoTestData.AutomaticSetup.vmmode = vtype;
                AutoTestData.AutomaticSetup.RateDownNum = 0;
                AutoTestData.AutomaticSetup.RateUpNum = 0;
                AutoTestData.AutomaticSetup.masterb = true;
                switch (AutoTestData.AutomaticSetup.vmmode)
                {
                    case 1:
                    case 101:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 8;
                        AutoTestData.AutomaticSetup.AutoMeasType = 7;
                        AutoTestData.AutomaticSetup.RateDownVal = 37500;
                        break;
                    case 2:
                    case 102:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                        AutoTestData.AutomaticSetup.AutoMeasType = 1;
                        AutoTestData.AutomaticSetup.RateDownVal = 68000;
                        break;
                    case 3:
                    case 103:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 20;
                        AutoTestData.AutomaticSetup.AutoMeasType = 23;
                        AutoTestData.AutomaticSetup.RateDownVal = 50000;
                        fb4.Enabled = false;
                        AutoTestData.AutomaticSetup.dpbob = false;
                        dpbo.Visible = false;
                        break;
                    case 14:
                    case 114:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 28;
                        AutoTestData.AutomaticSetup.AutoMeasType = 60;
                        AutoTestData.AutomaticSetup.RateDownVal = 200000;
                        break;
                    case 15:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 33;
                        AutoTestData.AutomaticSetup.AutoMeasType = 76;
                        AutoTestData.AutomaticSetup.gfastTDiv = 0;
                        break;
                    case 33:
                    case 133:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 49;
                        AutoTestData.AutomaticSetup.AutoMeasType = 19;
                        AutoTestData.AutomaticSetup.RateDownVal = 50000;
                        AutoTestData.AutomaticSetup.RateUpVal = 10000;
                        break;
                    case 34:
                    case 134:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 51;
                        AutoTestData.AutomaticSetup.AutoMeasType = 74;
                        AutoTestData.AutomaticSetup.RateDownVal = 100000;
                        AutoTestData.AutomaticSetup.RateUpVal = 40000;
                        break;
                    case 35:
                    case 135:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 53;
                        AutoTestData.AutomaticSetup.AutoMeasType = 80;
                        AutoTestData.AutomaticSetup.RateDownVal = 250000;
                        AutoTestData.AutomaticSetup.RateUpVal = 40000;
                        break;
                    case 230:
                        fb4.Enabled = false;
                        AutoTestData.AutomaticSetup.dpbob = false;
                        dpbo.Visible = false;
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 24;
                        AutoTestData.AutomaticSetup.AutoMeasType = 64;
                        AutoTestData.AutomaticSetup.RateDownVal = 50000;
                        break;
                    case 231:
                        fb4.Enabled = false;
                        AutoTestData.AutomaticSetup.dpbob = false;
                        dpbo.Visible = false;
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 25;
                        AutoTestData.AutomaticSetup.AutoMeasType = 65;
                        AutoTestData.AutomaticSetup.RateDownVal = 68000;
                        break;
                    case 232:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 26;
                        AutoTestData.AutomaticSetup.AutoMeasType = 66;
                        AutoTestData.AutomaticSetup.RateDownVal = 100000;
                        break;
                    case 233:
                        AutoTestData.AutomaticSetup.vsetbuttonnum = 27;
                        AutoTestData.AutomaticSetup.AutoMeasType = 67;
                        AutoTestData.AutomaticSetup.RateDownVal = 150000;
                        break;
                }
            }

            // Operator and short name are written after any load, so a file saved by another
            // operator or under another name cannot carry its own values into this run.
            AutoTestData.AutomaticSetup.operatorname = var.OperatorName;
            AutoTestData.AutomaticSetup.MeasShortName = FFiles.GetShortName(var.measid);

            // Form name and title come from the mode. The DPBO removal for modes 3/103, 230 and
            // 231 is repeated here, so it holds on every load path. G.fast also blanks fb3 to fb6
            // and hides the rate labels, because its rates are chosen with on-screen buttons.
            switch (AutoTestData.AutomaticSetup.vmmode)
            {
                case 1:
                case 101:
                    this.Name = "VDSL2 Over Pots";
                    HeadMenu.Text = txt.GetText(txt.VDSL2POTSMENUSTR);
                    break;
                case 2:
                case 102:
                    this.Name = "VDSL2 Over ISDN";
                    HeadMenu.Text = txt.GetText(txt.VDSL2ISDN_MENUSTR);
                    break;
                case 3:
                case 103:
                    this.Name = "VDSL1";
                    HeadMenu.Text = txt.GetText(txt.VDSL1_MENUSTR);
                    fb4.Enabled = false;
                    dpbo.Visible = false;
                    break;
                case 14:
                case 114:
                    this.Name = "VDSL2+";
                    HeadMenu.Text = txt.GetText(txt.VDSL2PLUSSTR);
                    break;
                case 15:
                    this.Name = "GFAST";
                    HeadMenu.Text = txt.GetText(txt.GFASTITUSTR);
                    fb3.Enabled = false;
                    fb3.Text = "";
                    fb4.Enabled = false;
                    fb4.Text = "";
                    fb5.Text = "";
                    fb6.Text = "";
                    dpbo.Visible = false;
                    fr.Visible = false;
                    rd.Visible = false;
                    break;
                case 33:
                case 133:
                    this.Name = "VDSL2";
                    HeadMenu.Text = txt.GetText(txt.VDSL2STR) + " DT " + txt.GetText(txt.SYSTEMSSTR);
                    break;
                case 34:
                case 134:
                    this.Name = "VDSL2 Vectoring";
                    HeadMenu.Text = txt.GetText(txt.VDSL2VECTORINGSTR) + " DT " + txt.GetText(txt.SYSTEMSSTR);
                    break;
                case 35:
                case 135:
                    this.Name = "VDSL2 Super Vectoring";
                    HeadMenu.Text = txt.GetText(txt.VDSL2SUPERVECTORINGSTR) + " DT " + txt.GetText(txt.SYSTEMSSTR);
                    break;
                case 230:
                    this.Name = "VDSL2 TI 8";
                    HeadMenu.Text = txt.GetText(txt.VDSL2_8STR);
                    fb4.Enabled = false;
                    dpbo.Visible = false;
                    break;
                case 231:
                    this.Name = "VDSL2 TI 12";
                    HeadMenu.Text = txt.GetText(txt.VDSL2_12STR);
                    fb4.Enabled = false;
                    dpbo.Visible = false;
                    break;
                case 232:
                    this.Name = "VDSL2 TI 17";
                    HeadMenu.Text = txt.GetText(txt.VDSL2_17STR);
                    break;
                case 233:
                    this.Name = "VDSL2 TI 35";
                    HeadMenu.Text = txt.GetText(txt.VDSL2_35STR);
                    break;
            }
            // Parameter-edit mode 2 prefixes the title. The same value makes enter_Click open the
            // parameter editor instead of running a test.
            if (AutoTestData.pareditmode == 2)
            {
                HeadMenu.Text = txt.GetText(txt.PAREDITSTR) + " " + HeadMenu.Text;
            }

            // Index map: 0 Enter; 1–7 over ISDN; 8–19 over POTS; 20–23 VDSL1; 24–27 and 44–48
            // hidden with no click handler; 28–32 VDSL2+; 33–35 G.fast profiles; 36–37 TDiv; 38–43
            // G.fast rates; 49–50 DT; 51–52 vectoring DT; 53–54 super vectoring DT.
            vdslsetb = new Button[55];

            i = 0;
            vdslsetb[i] = new Button();
            vdslsetb[i].Name = "vdslsetb" + i.ToString();
            vdslsetb[i].Size = new Size(97, 39);
            vdslsetb[i].TabIndex = (int)(6 + i);
            vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
            Controls.Add(vdslsetb[i]);
            vdslsetb[i].Text = txt.GetText(txt.ENTERSTR);
            vdslsetb[i].Location = new Point(671, 307);
            vdslsetb[i].Click += new EventHandler(enter_Click);
            vdslsetb[i].BackColor = Const.BUTTONCOLOR;

            // The ISDN group is one column at x 129, with y = 55 + (i-1)*42, so button 1 sits at y
            // 55 and button 7 at y 307. It is visible only in modes 2 and 102.
            for (i = 1; i < 8; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(149, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Click += new EventHandler(V2ISDNSetClick);
                vdslsetb[i].Location = new Point(129, 55 + (i - 1) * 42);
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                if (AutoTestData.AutomaticSetup.vmmode == 2 || AutoTestData.AutomaticSetup.vmmode == 102)
                {
                    vdslsetb[i].Visible = true;
                }
                else
                {
                    vdslsetb[i].Visible = false;
                }
            }

            // The vectoring profile of each group is hidden when the vectoring option is off. Here
            // that is button 7, and buttons 19 and 32 are handled the same way below.
            if (!var.options.Vectoring)
            {
                vdslsetb[7].Visible = false;
            }

            // The POTS group uses two columns of six. Buttons 8–13 sit at x 27 and 14–19 at x 206,
            // both starting at y 97 with a 42 px step, so button 14 lines up with button 8.
            for (i = 8; i < 20; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(149, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Click += new EventHandler(V2POTSSetClick);
                if (i < 14)
                {
                    vdslsetb[i].Location = new Point(27, 97 + (i - 8) * 42);
                }
                else
                {
                    vdslsetb[i].Location = new Point(206, 97 + (i - 14) * 42);
                }
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                if (AutoTestData.AutomaticSetup.vmmode == 1 || AutoTestData.AutomaticSetup.vmmode == 101)
                {
                    vdslsetb[i].Visible = true;
                }
                else
                {
                    vdslsetb[i].Visible = false;
                }
            }

            if (!var.options.Vectoring)
            {
                vdslsetb[19].Visible = false;
            }

            for (i = 20; i < 24; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(149, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Click += new EventHandler(V1SetClick);
                vdslsetb[i].Location = new Point(129, 97 + (i - 20) * 42);
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                if (AutoTestData.AutomaticSetup.vmmode == 3 || AutoTestData.AutomaticSetup.vmmode == 103)
                {
                    vdslsetb[i].Visible = true;
                }
                else
                {
                    vdslsetb[i].Visible = false;
                }
            }

            // Buttons 24–27 all share one spot, get no click handler and are always hidden here.
            // Only their captions are set below.
            for (i = 24; i < 28; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(249, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Location = new Point(90, 223);
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                vdslsetb[i].Visible = false;
            }

            // The VDSL2+ column is 179 px wide for its longer captions, and it is visible in modes
            // 14 and 114.
            for (i = 28; i < 33; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(179, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Click += new EventHandler(V2PlusSetClick);
                vdslsetb[i].Location = new Point(129, 97 + (i - 28) * 42);
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                if (AutoTestData.AutomaticSetup.vmmode == 14 || AutoTestData.AutomaticSetup.vmmode == 114)
                {
                    vdslsetb[i].Visible = true;
                }
                else
                {
                    vdslsetb[i].Visible = false;
                }
            }

            if (!var.options.Vectoring)
            {
                vdslsetb[32].Visible = false;
            }

            // GfastSetClick is attached to the three profile buttons and to both TDiv buttons (36,
            // 37). That handler tells the two kinds apart by which group the sender belongs to.
            for (i = 33; i < 38; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(149, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Click += new EventHandler(GfastSetClick);
                vdslsetb[i].Location = new Point(40, 97 + (i - 33) * 42);
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                if (AutoTestData.AutomaticSetup.vmmode == 15)
                {
                    vdslsetb[i].Visible = true;
                }
                else
                {
                    vdslsetb[i].Visible = false;
                }
            }

            // The six G.fast rate buttons sit at x 460. Their first captions read the rate table
            // at profile slot 0; GfastSetClick rewrites them for the chosen profile and TDiv.
            for (i = 38; i < 44; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(149, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Click += new EventHandler(GfastRateSetClick);
                vdslsetb[i].Location = new Point(460, 97 + (i - 38) * 42);
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                vdslsetb[i].Text = (AutoTestData.gfreqlistl[AutoTestData.AutomaticSetup.gfastTDiv, 0, (i - 38)]).ToString() + txt.GetText(txt.MBITPROSECSTR);
                if (AutoTestData.AutomaticSetup.vmmode == 15)
                {
                    vdslsetb[i].Visible = true;
                    // Only the button whose position equals the stored RateDownNum writes
                    // RateDownVal. For example, RateDownNum 2 matches button 40 and reads
                    // gfreqlistl[gfastTDiv, 0, 2].
                    if (AutoTestData.AutomaticSetup.RateDownNum == (i - 38))
                        AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.gfreqlistl[AutoTestData.AutomaticSetup.gfastTDiv, 0, i - 38];
                }
                else
                {
                    vdslsetb[i].Visible = false;
                }
            }

            // Buttons 44–48 are built like 24–27: one shared spot, no handler, always hidden.
            for (i = 44; i < 49; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(249, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Location = new Point(90, 223);
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                vdslsetb[i].Visible = false;
            }

            // The DT profiles are visible only in modes 33 and 133, and V2PLUSDTMENUClick maps
            // them to types 19 and 20.
            for (i = 49; i < 51; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(179, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Click += new EventHandler(V2PLUSDTMENUClick);
                vdslsetb[i].Location = new Point(129, 97 + (i - 49) * 42);
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                if (AutoTestData.AutomaticSetup.vmmode == 33 || AutoTestData.AutomaticSetup.vmmode == 133)
                {
                    vdslsetb[i].Visible = true;
                }
                else
                {
                    vdslsetb[i].Visible = false;
                }
            }

            // The vectoring DT profiles are visible only in modes 34 and 134, and they map to
            // types 74 and 79.
            for (i = 51; i < 53; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(179, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Click += new EventHandler(V2PLUSVDTMENUClick);
                vdslsetb[i].Location = new Point(129, 97 + (i - 51) * 42);
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                if (AutoTestData.AutomaticSetup.vmmode == 34 || AutoTestData.AutomaticSetup.vmmode == 134)
                {
                    vdslsetb[i].Visible = true;
                }
                else
                {
                    vdslsetb[i].Visible = false;
                }
            }

            // The super vectoring DT profiles use 210 px buttons, are visible only in modes 35 and
            // 135, and map to types 80 and 75.
            for (i = 53; i < 55; i++)
            {
                vdslsetb[i] = new Button();
                vdslsetb[i].Name = "vdslsetb" + i.ToString();
                vdslsetb[i].Size = new Size(210, 39);
                vdslsetb[i].TabIndex = (int)(6 + i);
                vdslsetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(vdslsetb[i]);
                vdslsetb[i].Click += new EventHandler(V2PLUSSVDTMENUClick);
                vdslsetb[i].Location = new Point(129, 97 + (i - 53) * 42);
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                if (AutoTestData.AutomaticSetup.vmmode == 35 || AutoTestData.AutomaticSetup.vmmode == 135)
                {
                    vdslsetb[i].Visible = true;
                }
                else
                {
                    vdslsetb[i].Visible = false;
                }
            }


            // Captions follow the index map. enter_Click later copies the selected button's
            // caption into Systemname, so these texts become the stored system name.
            vdslsetb[1].Text = txt.GetText(txt.V998M1xBSTR);
            vdslsetb[2].Text = txt.GetText(txt.V998M2xB8STR);
            vdslsetb[3].Text = txt.GetText(txt.V998M2xBSTR);
            vdslsetb[4].Text = txt.GetText(txt.V998M1xNUS0STR);
            vdslsetb[5].Text = txt.GetText(txt.V998M2xNUS0STR);
            vdslsetb[6].Text = txt.GetText(txt.V998M2xB17STR);
            vdslsetb[7].Text = txt.GetText(txt.V998M2xB17VSTR);
            vdslsetb[8].Text = txt.GetText(txt.V2997M1CA7STR);
            vdslsetb[9].Text = txt.GetText(txt.V2997M1XM8STR);
            vdslsetb[10].Text = txt.GetText(txt.V2997M1XMSTR);
            vdslsetb[11].Text = txt.GetText(txt.V2997M2XM8STR);
            vdslsetb[12].Text = txt.GetText(txt.V2997M2XASTR);
            vdslsetb[13].Text = txt.GetText(txt.V2997M2XMSTR);
            vdslsetb[14].Text = txt.GetText(txt.V2998M1XASTR);
            vdslsetb[15].Text = txt.GetText(txt.V2998M2XASTR);
            vdslsetb[16].Text = txt.GetText(txt.V2998M2XM8STR);
            vdslsetb[17].Text = txt.GetText(txt.V2998M2XMSTR);
            vdslsetb[18].Text = txt.GetText(txt.V2998M2XM17STR);
            vdslsetb[19].Text = txt.GetText(txt.V2998M2XM17VSTR);
            vdslsetb[20].Text = txt.GetText(txt.V997P1M2STR);
            vdslsetb[21].Text = txt.GetText(txt.V998P1M2STR);
            vdslsetb[22].Text = txt.GetText(txt.V997P2M2STR);
            vdslsetb[23].Text = txt.GetText(txt.V998P2M2STR);
            vdslsetb[24].Text = txt.GetText(txt.ITVDSL998_M2x_A_NUS2STR);
            vdslsetb[25].Text = txt.GetText(txt.ITVDSL998_M2X_ASTR);
            vdslsetb[26].Text = txt.GetText(txt.ITVDSL998_E17M2X_NUS0STR);
            vdslsetb[27].Text = txt.GetText(txt.ITVDSL998ADE35_M2x_BSTR);
            vdslsetb[28].Text = txt.GetText(txt.V99835ASTR);
            vdslsetb[29].Text = txt.GetText(txt.V998ADE35ASTR);
            vdslsetb[30].Text = txt.GetText(txt.V998ADE35MSTR);
            vdslsetb[31].Text = txt.GetText(txt.V998ADE35BVSTR);
            // Button 32 gets no caption and is hidden here whatever the vectoring option says.
            vdslsetb[32].Visible = false;
            vdslsetb[33].Text = txt.GetText(txt.GFAST106ASTR);
            vdslsetb[34].Text = txt.GetText(txt.GFAST106BSTR);
            vdslsetb[35].Text = txt.GetText(txt.GFAST212ASTR);
            vdslsetb[36].Text = txt.GetText(txt.TDIV90_10STR);
            vdslsetb[37].Text = txt.GetText(txt.TDIV50_50STR);
            vdslsetb[44].Text = txt.GetText(txt.V998ADE35BVSTR);
            vdslsetb[45].Text = txt.GetText(txt.V998ADE35BSTR);
            vdslsetb[46].Text = txt.GetText(txt.V998M2xB17VSTR);
            vdslsetb[47].Text = txt.GetText(txt.V998M2xB17STR);
            vdslsetb[48].Text = txt.GetText(txt.V998M2xB8STR);
            vdslsetb[49].Text = txt.GetText(txt.V2998M2XB17DTSTR);
            vdslsetb[50].Text = txt.GetText(txt.V2998M2XM8DTSTR);
            vdslsetb[51].Text = txt.GetText(txt.V2998M2XB17VDTSTR);
            vdslsetb[52].Text = txt.GetText(txt.V2998M2XB17VRDTSTR);
            vdslsetb[53].Text = txt.GetText(txt.V2998ADE35M2XMSVDTSTR);
            vdslsetb[54].Text = txt.GetText(txt.V2998ADE35M2XBSVDTSTR);

            // Five band-layout pictures share the spot (383, 123) and all start hidden.
            // AutoMeasSet shows the one that matches the band set of AutoMeasType.
            ud1 = CreatePicFromFile("pud1", "auto\\ds1_us1_ds2_us2.bmp", 383, 123);
            ud1.Visible = false;
            ud2 = CreatePicFromFile("pud2", "auto\\us0_ds1_us1_ds2.bmp", 383, 123);
            ud2.Visible = false;
            ud3 = CreatePicFromFile("pud3", "auto\\us0_ds1_us1_ds2_us2.bmp", 383, 123);
            ud3.Visible = false;
            ud4 = CreatePicFromFile("pud4", "auto\\ds1_us1_ds2_us2_ds3.bmp", 383, 123);
            ud4.Visible = false;
            ud5 = CreatePicFromFile("pud5", "auto\\us0_ds1_us1_ds2_us2_ds3.bmp", 383, 123);
            ud5.Visible = false;

            // Highlight the stored profile. A vsetbuttonnum outside 0–54, for example from an
            // unmatched vtype, would make this index throw.
            vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
            // Format "0" prints ESEL as a plain integer. Format "00" pads to at least two digits
            // and keeps the sign, so musvar -112 prints as -112, RateDownVal 37500 as 37500 and a
            // value of 5 as 05.
            esel.Text = AutoTestData.AutomaticSetup.eselvar.ToString("0") + txt.GetText(txt.DBSTR);
            SetLabelSize(esel);
            mus.Text = AutoTestData.AutomaticSetup.musvar.ToString("00") + txt.GetText(txt.DBMPERHZSTR);
            SetLabelSize(mus);
            ru.Text = AutoTestData.AutomaticSetup.RateUpVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(ru);
            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);

            // The G.fast layout hides the band table, moves the TDiv buttons to x 250 beside the
            // profiles and adds headers over the three columns. MaxPowerLabel is created only
            // here, and UPDPSet writes it only for the G.fast types 76 to 78.
            switch (AutoTestData.AutomaticSetup.vmmode)
            {
                case 15:
                    UDClear();
                    vdslsetb[36].Location = new Point(250, 97);
                    vdslsetb[37].Location = new Point(250, 139);
                    CreateLabel("l1", 14, txt.MAXPOWERSTR, 1, 115, 53);
                    MaxPowerLabel = CreateLabel1("CL1", 14, " ", 1, 115, 73);
                    CreateLabel("l1", 14, txt.TDIVSTR, 1, 322, 53);
                    CreateLabel("l2", 14, txt.DSPERUSSTR, 1, 322, 73);
                    CreateLabel("l1", 14, txt.RATE_DNSTR, 1, 535, 53);
                    CreateLabel("l2", 14, txt.MBITPROSECSTR, 1, 535, 73);
                    break;
            }

            AutoTestData.AutomaticSetup.totaldistorsionb = false;
            AutoTestData.AutomaticSetup.groupdelayb = false;
            AutoTestData.AutomaticSetup.jitterfreqb = false;
            AutoTestData.AutomaticSetup.eventcounterb = false;
            AutoTestData.AutomaticSetup.dialneedb = false;

            // AutoMeasSet must run before UPDPSet. It loads the template, shows or hides the UPBO
            // controls and may force upbob off for type 20, and UPDPSet then shows the final
            // on/off texts.
            AutoMeasSet();
            UPDPSet();
        }



        /// <summary>
        /// Upstream rate dialog. The G.fast branch uses the plain rate constructor; every other
        /// mode passes the type's stock parameter set so the dialog can offer that type's rates.
        /// The chosen value and its list index are both kept.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            if (AutoTestData.AutomaticSetup.vmmode == 15)
            {
                RateDownSetup r;
                r = new RateDownSetup(AutoTestData.AutomaticSetup.RateUpVal);
                r.ShowDialog();
                AutoTestData.AutomaticSetup.RateUpVal = r.ratevalue;
                AutoTestData.AutomaticSetup.RateUpNum = r.ratevalb;
                r = null;

                rd.Text = AutoTestData.AutomaticSetup.RateUpVal.ToString("00") + txt.GetText(txt.MBITPROSECSTR);
                SetLabelSize(rd);
            }
            else
            {
                RateDownSetup r;
                // The two extra 10s select an overload of RateDownSetup for the upstream choice.
                // The dialog returns ratevalue and its index ratevalb, which is stored as
                // RateUpNum.
                r = new RateDownSetup(AutoTestData.AutomaticSetup.RateUpVal, AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType], 10, 10);
                r.ShowDialog();
                AutoTestData.AutomaticSetup.RateUpVal = r.ratevalue;
                AutoTestData.AutomaticSetup.RateUpNum = r.ratevalb;
                r = null;

                ru.Text = AutoTestData.AutomaticSetup.RateUpVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
                SetLabelSize(ru);
            }
        }


        /// <summary>
        /// Flip UPBO. UPDPSet writes ON or OFF into the upbo label for the types that show it.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            AutoTestData.AutomaticSetup.upbob = !AutoTestData.AutomaticSetup.upbob;
            UPDPSet();
        }


        /// <summary>
        /// Downstream rate dialog. In G.fast mode the rate is in Mbit/s; the other modes use kbit/s
        /// and the type's stock parameter set. RateDownNum keeps the list index, which enter_Click
        /// uses to pick the matching minimum upstream rate.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            if (AutoTestData.AutomaticSetup.vmmode == 15)
            {
                RateDownSetup r;
                r = new RateDownSetup(AutoTestData.AutomaticSetup.RateDownVal);
                r.ShowDialog();
                AutoTestData.AutomaticSetup.RateDownVal = r.ratevalue;
                AutoTestData.AutomaticSetup.RateDownNum = r.ratevalb;
                r = null;

                rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.MBITPROSECSTR);
                SetLabelSize(rd);
            }
            else
            {
                // The DT modes (33–35, 133–135) and modes 24/124 use the three-argument overload.
                // They also refresh the upstream label, because their upstream rate is chosen
                // separately with fb1.
                switch (AutoTestData.AutomaticSetup.vmmode)
                {
                    case 24:
                    case 33:
                    case 34:
                    case 35:
                    case 124:
                    case 133:
                    case 134:
                    case 135:
                        RateDownSetup r_d3;
                        r_d3 = new RateDownSetup(AutoTestData.AutomaticSetup.RateDownVal, AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType], 10, 10, 10);
                        r_d3.ShowDialog();
                        AutoTestData.AutomaticSetup.RateDownVal = r_d3.ratevalue;
                        AutoTestData.AutomaticSetup.RateDownNum = r_d3.ratevalb;
                        r_d3 = null;
                        ru.Text = AutoTestData.AutomaticSetup.RateUpVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
                        SetLabelSize(ru);
                        break;
                    default:
                        RateDownSetup r;
                        r = new RateDownSetup(AutoTestData.AutomaticSetup.RateDownVal, AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType]);
                        r.ShowDialog();
                        AutoTestData.AutomaticSetup.RateDownVal = r.ratevalue;
                        AutoTestData.AutomaticSetup.RateDownNum = r.ratevalb;
                        r = null;
                        break;
                }
                rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
                SetLabelSize(rd);
            }
        }

        /// <summary>
        /// Flip DPBO. UPDPSet then enables or disables ESEL and MUS to match.
        /// </summary>
        private void fb4_Click(object sender, EventArgs e)
        {
            AutoTestData.AutomaticSetup.dpbob = !AutoTestData.AutomaticSetup.dpbob;
            UPDPSet();
        }

        /// <summary>
        /// ESEL input is limited to 0-120 dB. var.SimpleInputInt is both the dialog's input and
        /// its output, so it is preset before the dialog is shown.
        /// </summary>
        private void fb5_Click(object sender, EventArgs e)
        {
            var.SimpleInputInt = AutoTestData.AutomaticSetup.eselvar;
            SimpleInput Si = new SimpleInput(txt.GetText(txt.ESELSTR) + " " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.ESELSTR), txt.GetText(txt.DBSTR), true, true, 0, 120, 0);
            Si.ShowDialog();
            if (Si.DialogResult == DialogResult.OK)
            {
                AutoTestData.AutomaticSetup.eselvar = var.SimpleInputInt;
            }

            esel.Text = AutoTestData.AutomaticSetup.eselvar.ToString("0") + txt.GetText(txt.DBSTR);
            SetLabelSize(esel);
            esel.Visible = true;
            Si = null;

            // An ESEL of 0 turns MUS off and any other value turns it on. UPDPSet offers fb6 only
            // when DPBO is on and musb is set.
            if (AutoTestData.AutomaticSetup.eselvar == 0)
                AutoTestData.AutomaticSetup.musb = false;
            else
                AutoTestData.AutomaticSetup.musb = true;
            UPDPSet();
        }

        /// <summary>
        /// MUS input is limited to -130 to -30 dBm/Hz. As with ESEL, var.SimpleInputInt is preset
        /// before the dialog, and the value is kept only when the dialog returns OK.
        /// </summary>
        private void fb6_Click(object sender, EventArgs e)
        {
            var.SimpleInputInt = AutoTestData.AutomaticSetup.musvar;
            SimpleInput Si = new SimpleInput(txt.GetText(txt.MUSSTR) + " " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.MUSSTR), txt.GetText(txt.DBMPERHZSTR), true, true, -130, -30, 0);
            Si.ShowDialog();
            if (Si.DialogResult == DialogResult.OK)
            {
                AutoTestData.AutomaticSetup.musvar = var.SimpleInputInt;
            }
            mus.Text = AutoTestData.AutomaticSetup.musvar.ToString("00") + txt.GetText(txt.DBMPERHZSTR);
            SetLabelSize(mus);
            mus.Visible = true;
            Si = null;
        }


        /// <summary>
        /// Refreshes the back-off controls from the current flags. G.fast skips the DPBO part. The
        /// UPBO label is rewritten only for types whose profile uses UPBO. For the G.fast types 76
        /// to 78, the max-power text is written first and then handled like those types.
        /// </summary>
        protected void UPDPSet()
        {
            if (AutoTestData.AutomaticSetup.vmmode != 15)
            {
                // With DPBO on, ESEL is always offered and MUS only when musb is set. With DPBO
                // off, both are hidden and disabled, but their stored values are kept.
                if (AutoTestData.AutomaticSetup.dpbob)
                {
                    dpbo.Text = txt.GetText(txt.ON_STR);
                    fb5.Enabled = true;
                    esel.Visible = true;
                    if (AutoTestData.AutomaticSetup.musb)
                    {
                        fb6.Enabled = true;
                        mus.Visible = true;
                    }
                    else
                    {
                        fb6.Enabled = false;
                        mus.Visible = false;
                    }
                }
                else
                {
                    dpbo.Text = txt.GetText(txt.OFF_STR);
                    fb5.Enabled = false;
                    fb6.Enabled = false;
                    esel.Visible = false;
                    mus.Visible = false;
                }
            }
            switch (AutoTestData.AutomaticSetup.AutoMeasType)
            {
                case 4:
                case 17:
                case 19:
                case 20:
                case 60:
                case 61:
                case 62:
                case 63:
                case 66:
                case 67:
                case 72:
                case 73:
                case 74:
                case 75:
                case 79:
                case 80:
                    if (AutoTestData.AutomaticSetup.upbob)
                    {
                        upbo.Text = txt.GetText(txt.ON_STR);
                    }
                    else
                    {
                        upbo.Text = txt.GetText(txt.OFF_STR);
                    }
                    break;
                // Types 76 and 78 show +4 dBm and type 77 shows +8 dBm. Each then jumps to case 4
                // to set the UPBO text. MaxPowerLabel exists only in mode 15, which is the mode
                // that selects these types.
                case 76:
                    MaxPowerLabel.Text = "+ 4 dBm";
                    SetLabelSize(MaxPowerLabel);
                    goto case 4;
                case 77:
                    MaxPowerLabel.Text = "+ 8 dBm";
                    SetLabelSize(MaxPowerLabel);
                    goto case 4;
                case 78:
                    MaxPowerLabel.Text = "+ 4 dBm";
                    SetLabelSize(MaxPowerLabel);
                    goto case 4;
                // These types, and any type not listed, leave the upbo label text unchanged.
                case 18:
                case 64:
                case 65:
                case 68:
                case 69:
                case 70:
                case 71:
                    break;
            }
        }

        /// <summary>
        /// Resets the band display before a new type is shown: it hides every picture, band label
        /// and margin label, disables the UPBO toggle and clears the seven band-present flags.
        /// AutoMeasSet calls it first and then re-enables only what the new template contains.
        /// </summary>
        protected void UDClear()
        {
            ud1.Visible = false;
            ud2.Visible = false;
            ud3.Visible = false;
            ud4.Visible = false;
            ud5.Visible = false;
            fb2.Enabled = false;
            upbo.Visible = false;
            klo.Visible = false;
            us0a.Visible = false;
            us0b.Visible = false;
            ds1a.Visible = false;
            ds1b.Visible = false;
            ds1xb.Visible = false;
            us1a.Visible = false;
            us1b.Visible = false;
            ds2a.Visible = false;
            ds2b.Visible = false;
            us2a.Visible = false;
            us2b.Visible = false;
            ds3a.Visible = false;
            ds3b.Visible = false;
            mu0.Visible = false;
            md1.Visible = false;
            mu1.Visible = false;
            md2.Visible = false;
            mu2.Visible = false;
            md3.Visible = false;
            AutoTestData.AutomaticSetup.us0eb = false;
            AutoTestData.AutomaticSetup.ds1eb = false;
            AutoTestData.AutomaticSetup.us1eb = false;
            AutoTestData.AutomaticSetup.ds2eb = false;
            AutoTestData.AutomaticSetup.us2eb = false;
            AutoTestData.AutomaticSetup.ds3eb = false;
            AutoTestData.AutomaticSetup.us3eb = false;
        }

        /// <summary>
        /// Loads the template for AutoMeasType into AutoTestData.t and derives the display from it.
        /// For G.fast it highlights the selections and reads the downstream rate from the rate
        /// table. For the other modes it walks the up and down breakpoint tables band by band to
        /// find each band's kHz edges, then picks the picture and the enabled buttons by type.
        /// </summary>
        protected void AutoMeasSet()
        {
            short usidx, usrow, dsidx, dsrow;

            // tcopy must run first. Everything below reads AutoTestData.t, which still holds the
            // previous type's template until this call.
            AutomaticTest.tcopy(AutoTestData.AutomaticSetup.AutoMeasType);

            UDClear();
            usidx = 0;
            usrow = 0;
            dsidx = 0;
            dsrow = 0;
            if (AutoTestData.AutomaticSetup.vmmode == 15)
            {
                // G.fast highlight: TDiv button 36 + gfastTDiv, the profile button and rate button
                // 38 + RateDownNum. For example, profile 34, TDiv 1 and rate 2 read gfreqlistl[1,
                // 1, 2].
                vdslsetb[AutoTestData.AutomaticSetup.gfastTDiv + 36].BackColor = Const.LGREENBUTTONCOLOR;
                vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
                vdslsetb[AutoTestData.AutomaticSetup.RateDownNum + 38].BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.gfreqlistl[AutoTestData.AutomaticSetup.gfastTDiv, AutoTestData.AutomaticSetup.vsetbuttonnum - 33, AutoTestData.AutomaticSetup.RateDownNum];
            }
            else
            {
                // Row 0 of each PSD table holds breakpoints that are scaled to kHz. Rows 1 to 4
                // mark, with -32768 as the end, which entries belong to each band in turn. US0 is
                // counted only when the first upstream breakpoint is at or below the first
                // downstream one and row 1 has an entry at the current index.
                if (AutoTestData.t.uptxpsd[usrow, usidx] <= AutoTestData.t.downtxpsd[dsrow, dsidx] && AutoTestData.t.uptxpsd[usrow + 1, usidx] != -32768)
                {
                    AutoTestData.AutomaticSetup.us0eb = true;
                    // Edge in kHz = breakpoint × subchannelspacing × 4.3125, rounded by adding 0.5
                    // before truncating. For example, breakpoint 25 with spacing 1 gives 107.8125
                    // + 0.5 = 108.3125, which becomes 108.
                    us0min = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    usidx++;
                    us0max = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    usidx++;
                    // The band's upper edge moves to each further entry until its row shows -32768
                    // or 16 entries are used. usidx is left on the first entry of the next band,
                    // so the next band starts where this one ended.
                    for (; usidx < 16; usidx++)
                    {
                        if (AutoTestData.t.uptxpsd[usrow + 1, usidx] == -32768)
                            break;
                        us0max = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    }
                }
                // The downstream walk has its own index, starting at 0. DS1 only needs row 1 of
                // the downstream table to have an entry there; there is no comparison with the
                // upstream side.
                if (AutoTestData.t.downtxpsd[dsrow + 1, dsidx] != -32768)
                {
                    AutoTestData.AutomaticSetup.ds1eb = true;
                    ds1min = (int)(AutoTestData.t.downtxpsd[dsrow, dsidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    dsidx++;
                    ds1max = (int)(AutoTestData.t.downtxpsd[dsrow, dsidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    dsidx++;
                    for (; dsidx < 16; dsidx++)
                    {
                        if (AutoTestData.t.downtxpsd[dsrow + 1, dsidx] == -32768)
                            break;
                        ds1max = (int)(AutoTestData.t.downtxpsd[dsrow, dsidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    }
                }
                // US1 continues from wherever US0 stopped. If US0 was absent, usidx is still 0 and
                // US1 starts at the first breakpoint.
                if (AutoTestData.t.uptxpsd[usrow + 2, usidx] != -32768)
                {
                    AutoTestData.AutomaticSetup.us1eb = true;
                    us1min = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    usidx++;
                    us1max = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    usidx++;
                    for (; usidx < 16; usidx++)
                    {
                        if (AutoTestData.t.uptxpsd[usrow + 2, usidx] == -32768)
                            break;
                        us1max = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    }
                }
                if (AutoTestData.t.downtxpsd[dsrow + 2, dsidx] != -32768)
                {
                    AutoTestData.AutomaticSetup.ds2eb = true;
                    ds2min = (int)(AutoTestData.t.downtxpsd[dsrow, dsidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    dsidx++;
                    ds2max = (int)(AutoTestData.t.downtxpsd[dsrow, dsidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    dsidx++;
                    for (; dsidx < 16; dsidx++)
                    {
                        if (AutoTestData.t.downtxpsd[dsrow + 2, dsidx] == -32768)
                            break;
                        ds2max = (int)(AutoTestData.t.downtxpsd[dsrow, dsidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    }
                }
                if (AutoTestData.t.uptxpsd[usrow + 3, usidx] != -32768)
                {
                    AutoTestData.AutomaticSetup.us2eb = true;
                    us2min = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    usidx++;
                    us2max = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    usidx++;
                    for (; usidx < 16; usidx++)
                    {
                        if (AutoTestData.t.uptxpsd[usrow + 3, usidx] == -32768)
                            break;
                        us2max = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    }
                }
                if (AutoTestData.t.downtxpsd[dsrow + 3, dsidx] != -32768)
                {
                    AutoTestData.AutomaticSetup.ds3eb = true;
                    ds3min = (int)(AutoTestData.t.downtxpsd[dsrow, dsidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    dsidx++;
                    ds3max = (int)(AutoTestData.t.downtxpsd[dsrow, dsidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    dsidx++;
                    for (; dsidx < 16; dsidx++)
                    {
                        if (AutoTestData.t.downtxpsd[dsrow + 3, dsidx] == -32768)
                            break;
                        ds3max = (int)(AutoTestData.t.downtxpsd[dsrow, dsidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    }
                }
                // US3 is found and its flag set like the other bands, but this form has no label
                // for it.
                if (AutoTestData.t.uptxpsd[usrow + 4, usidx] != -32768)
                {
                    AutoTestData.AutomaticSetup.us3eb = true;
                    us3min = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    usidx++;
                    us3max = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    usidx++;
                    for (; usidx < 16; usidx++)
                    {
                        if (AutoTestData.t.uptxpsd[usrow + 4, usidx] == -32768)
                            break;
                        us3max = (int)(AutoTestData.t.uptxpsd[usrow, usidx] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
                    }
                }
                // Each present band shows its name and a range label. The range is padded to six
                // characters per edge, so 138 and 3750 become "   138-  3750" plus the unit.
                if (AutoTestData.AutomaticSetup.us0eb)
                {
                    string sbegin, send;
                    sbegin = us0min.ToString();
                    sbegin = sbegin.PadLeft(6, ' ');
                    send = us0max.ToString();
                    send = send.PadLeft(6, ' ');
                    us0b.Text = sbegin + "-" + send + txt.GetText(txt.KHZSTR);
                    SetLabelSize(us0b);
                    us0a.Visible = true;
                    us0b.Visible = true;
                    // Noise margins are stored in hundredths, so 600 prints as 6.00.
                    mu0.Text = (AutoTestData.t.noisemarginus0 / 100f).ToString("0.00");
                    SetLabelSize(mu0);
                    mu0.Visible = true;
                }
                if (AutoTestData.AutomaticSetup.ds1eb)
                {
                    string sbegin, send;
                    sbegin = ds1min.ToString();
                    sbegin = sbegin.PadLeft(6, ' ');
                    send = ds1max.ToString();
                    send = send.PadLeft(6, ' ');
                    ds1b.Text = sbegin + "-" + send + txt.GetText(txt.KHZSTR);
                    SetLabelSize(ds1b);
                    ds1a.Visible = true;
                    ds1b.Visible = true;
                    md1.Text = (AutoTestData.t.noisemarginds1 / 100f).ToString("0.00");
                    SetLabelSize(md1);
                    md1.Visible = true;
                }
                if (AutoTestData.AutomaticSetup.us1eb)
                {
                    string sbegin, send;
                    sbegin = us1min.ToString();
                    sbegin = sbegin.PadLeft(6, ' ');
                    send = us1max.ToString();
                    send = send.PadLeft(6, ' ');
                    us1b.Text = sbegin + "-" + send + txt.GetText(txt.KHZSTR);
                    SetLabelSize(us1b);
                    us1a.Visible = true;
                    us1b.Visible = true;
                    mu1.Text = (AutoTestData.t.noisemarginus1 / 100f).ToString("0.00");
                    SetLabelSize(mu1);
                    mu1.Visible = true;
                }
                if (AutoTestData.AutomaticSetup.ds2eb)
                {
                    string sbegin, send;
                    sbegin = ds2min.ToString();
                    sbegin = sbegin.PadLeft(6, ' ');
                    send = ds2max.ToString();
                    send = send.PadLeft(6, ' ');
                    ds2b.Text = sbegin + "-" + send + txt.GetText(txt.KHZSTR);
                    SetLabelSize(ds2b);
                    ds2a.Visible = true;
                    ds2b.Visible = true;
                    md2.Text = (AutoTestData.t.noisemarginds2 / 100f).ToString("0.00");
                    SetLabelSize(md2);
                    md2.Visible = true;
                }
                if (AutoTestData.AutomaticSetup.us2eb)
                {
                    string sbegin, send;
                    sbegin = us2min.ToString();
                    sbegin = sbegin.PadLeft(6, ' ');
                    send = us2max.ToString();
                    send = send.PadLeft(6, ' ');
                    us2b.Text = sbegin + "-" + send + txt.GetText(txt.KHZSTR);
                    SetLabelSize(us2b);
                    us2a.Visible = true;
                    us2b.Visible = true;
                    mu2.Text = (AutoTestData.t.noisemarginus2 / 100f).ToString("0.00");
                    SetLabelSize(mu2);
                    mu2.Visible = true;
                }
                if (AutoTestData.AutomaticSetup.ds3eb)
                {
                    string sbegin, send;
                    sbegin = ds3min.ToString();
                    sbegin = sbegin.PadLeft(6, ' ');
                    send = ds3max.ToString();
                    send = send.PadLeft(6, ' ');
                    ds3b.Text = sbegin + "-" + send + txt.GetText(txt.KHZSTR);
                    SetLabelSize(ds3b);
                    ds3a.Visible = true;
                    ds3b.Visible = true;
                    md3.Text = (AutoTestData.t.noisemarginds3 / 100f).ToString("0.00");
                    SetLabelSize(md3);
                    md3.Visible = true;
                }

            }

            // The upstream rate is hidden and its button disabled by default. The cases below turn
            // them back on only for types 19, 74, 75, 79, 80 and 20.
            ru.Visible = false;
            fb1.Enabled = false;
            // One picture is chosen per type by its band set. For example, types 1, 3 and 8–14
            // show the five-band US0 picture, and types 4, 17, 60–63 and 72–75 show the six-band
            // picture with the UPBO control.
            switch (AutoTestData.AutomaticSetup.AutoMeasType)
            {
                case 1:
                    ud3.Visible = true;
                    break;
                case 2:
                    ud2.Visible = true;
                    break;
                case 3:
                    ud3.Visible = true;
                    break;
                case 4:
                    ud5.Visible = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                case 72:
                    ud5.Visible = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                case 5:
                    ud1.Visible = true;
                    break;
                case 6:
                    ud1.Visible = true;
                    break;
                case 7:
                    ud2.Visible = true;
                    break;
                case 8:
                    ud3.Visible = true;
                    break;
                case 9:
                    ud3.Visible = true;
                    break;
                case 10:
                    ud3.Visible = true;
                    break;
                case 11:
                    ud3.Visible = true;
                    break;
                case 12:
                    ud3.Visible = true;
                    break;
                case 13:
                    ud3.Visible = true;
                    break;
                case 14:
                    ud3.Visible = true;
                    break;
                case 15:
                    ud2.Visible = true;
                    break;
                case 16:
                    ud3.Visible = true;
                    break;
                case 17:
                    ud5.Visible = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                case 73:
                    ud5.Visible = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                case 23:
                    ud1.Visible = true;
                    break;
                case 24:
                    ud1.Visible = true;
                    break;
                case 25:
                    ud1.Visible = true;
                    break;
                case 26:
                    ud1.Visible = true;
                    break;
                case 64:
                    ud2.Visible = true;
                    break;
                case 65:
                    ud3.Visible = true;
                    break;
                case 66:
                    ud4.Visible = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                case 67:
                    ud5.Visible = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                case 19:
                    ud5.Visible = true;
                    fb1.Enabled = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    ru.Visible = true;
                    break;
                case 20:
                    fb1.Enabled = true;
                    ud2.Visible = true;
                    ru.Visible = true;
                    // Type 20 shows the upstream-rate control but forces UPBO off and enables no
                    // UPBO toggle. UPDPSet, which runs after this, then shows OFF.
                    AutoTestData.AutomaticSetup.upbob = false;
                    break;
                case 74:
                    ud5.Visible = true;
                    fb1.Enabled = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    ru.Visible = true;
                    break;
                case 79:
                    ud5.Visible = true;
                    fb1.Enabled = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    ru.Visible = true;
                    break;
                case 80:
                    ud5.Visible = true;
                    fb1.Enabled = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    ru.Visible = true;
                    break;
                case 75:
                    ud5.Visible = true;
                    fb1.Enabled = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    ru.Visible = true;
                    break;
                case 60:
                    ud5.Visible = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                case 61:
                    ud5.Visible = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                case 63:
                    ud5.Visible = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                case 62:
                    ud5.Visible = true;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                // The G.fast types show no band table headers but keep the UPBO toggle. UPDPSet
                // fills MaxPowerLabel for these types.
                case 76:
                case 77:
                case 78:
                    psd.Visible = false;
                    fr.Visible = false;
                    fb2.Enabled = true;
                    upbo.Visible = true;
                    break;
                // These types, and any type not listed, keep the defaults set above: no picture,
                // no UPBO and no upstream rate.
                case 18:
                case 21:
                case 22:
                case 68:
                case 69:
                case 70:
                case 71:
                    break;
            }
        }

        /// <summary>
        /// VDSL1 profile click. It finds the sender among buttons 20–23, resets the group's
        /// colours, highlights the choice and maps 20–23 to types 23–26. It then reloads the
        /// template and resets the downstream rate to the type's first minimum rate.
        /// </summary>
        private void V1SetClick(object sender, EventArgs e)
        {
            for (i = 20; i < 24; i++)
            {
                if (sender.Equals(vdslsetb[i]))
                {
                    AutoTestData.AutomaticSetup.vsetbuttonnum = i;
                }
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
            }
            // If the sender is not in this group, vsetbuttonnum keeps its old value and that
            // button is highlighted again.
            vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 20:
                    AutoTestData.AutomaticSetup.AutoMeasType = 23;
                    break;
                case 21:
                    AutoTestData.AutomaticSetup.AutoMeasType = 24;
                    break;
                case 22:
                    AutoTestData.AutomaticSetup.AutoMeasType = 25;
                    break;
                case 23:
                    AutoTestData.AutomaticSetup.AutoMeasType = 26;
                    break;
            }
            AutoMeasSet();
            // This must come after AutoMeasSet. RateDownNum goes back to the first entry with it.
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
            AutoTestData.AutomaticSetup.RateDownNum = 0;
            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            UPDPSet();
        }

        /// <summary>
        /// POTS profile click. Buttons 8 to 18 map to types 7 to 17, one less than the index, and
        /// the vectoring button 19 maps to type 73.
        /// </summary>
        private void V2POTSSetClick(object sender, EventArgs e)
        {
            for (i = 8; i < 20; i++)
            {
                if (sender.Equals(vdslsetb[i]))
                {
                    AutoTestData.AutomaticSetup.vsetbuttonnum = i;
                }
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
            }
            vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 8:
                    AutoTestData.AutomaticSetup.AutoMeasType = 7;
                    break;
                case 9:
                    AutoTestData.AutomaticSetup.AutoMeasType = 8;
                    break;
                case 10:
                    AutoTestData.AutomaticSetup.AutoMeasType = 9;
                    break;
                case 11:
                    AutoTestData.AutomaticSetup.AutoMeasType = 10;
                    break;
                case 12:
                    AutoTestData.AutomaticSetup.AutoMeasType = 11;
                    break;
                case 13:
                    AutoTestData.AutomaticSetup.AutoMeasType = 12;
                    break;
                case 14:
                    AutoTestData.AutomaticSetup.AutoMeasType = 13;
                    break;
                case 15:
                    AutoTestData.AutomaticSetup.AutoMeasType = 14;
                    break;
                case 16:
                    AutoTestData.AutomaticSetup.AutoMeasType = 15;
                    break;
                case 17:
                    AutoTestData.AutomaticSetup.AutoMeasType = 16;
                    break;
                case 18:
                    AutoTestData.AutomaticSetup.AutoMeasType = 17;
                    break;
                case 19:
                    AutoTestData.AutomaticSetup.AutoMeasType = 73;
                    break;
            }
            AutoMeasSet();
            // As in V1SetClick, this comes after AutoMeasSet, and RateDownNum is reset with it so
            // that enter_Click picks the first entry of minrateuplist.
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
            AutoTestData.AutomaticSetup.RateDownNum = 0;
            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            UPDPSet();
        }


        /// <summary>
        /// VDSL2+ profile click. Buttons 28 and 29 map to types 60 and 61, button 30 to 63, button
        /// 31 to 62 and button 32 to 75.
        /// </summary>
        private void V2PlusSetClick(object sender, EventArgs e)
        {
            for (i = 28; i < 33; i++)
            {
                if (sender.Equals(vdslsetb[i]))
                {
                    AutoTestData.AutomaticSetup.vsetbuttonnum = i;
                }
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
            }
            vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 28:
                    AutoTestData.AutomaticSetup.AutoMeasType = 60;
                    break;
                case 29:
                    AutoTestData.AutomaticSetup.AutoMeasType = 61;
                    break;
                case 30:
                    AutoTestData.AutomaticSetup.AutoMeasType = 63;
                    break;
                case 31:
                    AutoTestData.AutomaticSetup.AutoMeasType = 62;
                    break;
                case 32:
                    AutoTestData.AutomaticSetup.AutoMeasType = 75;
                    break;
            }
            AutoMeasSet();
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
            AutoTestData.AutomaticSetup.RateDownNum = 0;
            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            UPDPSet();
        }

        /// <summary>
        /// DT profile click. Button 49 maps to type 19 and button 50 to type 20. AutoMeasSet then
        /// enables the upstream-rate button for both.
        /// </summary>
        private void V2PLUSDTMENUClick(object sender, EventArgs e)
        {
            for (i = 49; i < 51; i++)
            {
                if (sender.Equals(vdslsetb[i]))
                {
                    AutoTestData.AutomaticSetup.vsetbuttonnum = i;
                }
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
            }
            vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 49:
                    AutoTestData.AutomaticSetup.AutoMeasType = 19;
                    break;
                case 50:
                    AutoTestData.AutomaticSetup.AutoMeasType = 20;
                    break;
            }
            AutoMeasSet();
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
            AutoTestData.AutomaticSetup.RateDownNum = 0;
            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            UPDPSet();
        }


        /// <summary>
        /// Vectoring DT profile click. Button 51 maps to type 74 and button 52 to type 79.
        /// </summary>
        private void V2PLUSVDTMENUClick(object sender, EventArgs e)
        {
            for (i = 51; i < 53; i++)
            {
                if (sender.Equals(vdslsetb[i]))
                {
                    AutoTestData.AutomaticSetup.vsetbuttonnum = i;
                }
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
            }
            vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 51:
                    AutoTestData.AutomaticSetup.AutoMeasType = 74;
                    break;
                case 52:
                    AutoTestData.AutomaticSetup.AutoMeasType = 79;
                    break;
            }
            AutoMeasSet();
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
            AutoTestData.AutomaticSetup.RateDownNum = 0;
            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            UPDPSet();
        }

        /// <summary>
        /// Super vectoring DT profile click. Button 53 maps to type 80 and button 54 to type 75.
        /// </summary>
        private void V2PLUSSVDTMENUClick(object sender, EventArgs e)
        {
            for (i = 53; i < 55; i++)
            {
                if (sender.Equals(vdslsetb[i]))
                {
                    AutoTestData.AutomaticSetup.vsetbuttonnum = i;
                }
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
            }
            vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 53:
                    AutoTestData.AutomaticSetup.AutoMeasType = 80;
                    break;
                case 54:
                    AutoTestData.AutomaticSetup.AutoMeasType = 75;
                    break;
            }
            AutoMeasSet();
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
            AutoTestData.AutomaticSetup.RateDownNum = 0;
            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            UPDPSet();
        }

        /// <summary>
        /// Handles both the G.fast profile buttons (33–35) and the TDiv buttons (36–37). A TDiv
        /// click leaves the profile unchanged and only re-highlights it. Either kind of click
        /// rewrites the six rate captions for the current profile and TDiv, then lets AutoMeasSet
        /// take the rate from the kept RateDownNum.
        /// </summary>
        private void GfastSetClick(object sender, EventArgs e)
        {
            for (i = 33; i < 36; i++)
            {
                if (sender.Equals(vdslsetb[i]))
                {
                    AutoTestData.AutomaticSetup.vsetbuttonnum = i;
                }
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
            }
            vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;

            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 33:
                    AutoTestData.AutomaticSetup.AutoMeasType = 76;
                    break;
                case 34:
                    AutoTestData.AutomaticSetup.AutoMeasType = 77;
                    break;
                case 35:
                    AutoTestData.AutomaticSetup.AutoMeasType = 78;
                    break;
            }
            // A click on button 36 sets gfastTDiv to 0 and a click on button 37 sets it to 1. A
            // profile click leaves gfastTDiv as it was.
            for (i = 36; i < 38; i++)
            {
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                if (sender.Equals(vdslsetb[i]))
                {
                    AutoTestData.AutomaticSetup.gfastTDiv = (byte)(i - 36);
                }
            }
            vdslsetb[AutoTestData.AutomaticSetup.gfastTDiv + 36].BackColor = Const.LGREENBUTTONCOLOR;

            // RateDownVal is cleared here and then set again by AutoMeasSet from the rate table,
            // using the new profile and TDiv with the old RateDownNum.
            AutoTestData.AutomaticSetup.RateDownVal = 0;

            // Each rate caption reads gfreqlistl[TDiv, profile - 33, position]. For example,
            // profile 35 with TDiv 0 labels button 40 from gfreqlistl[0, 2, 2].
            for (i = 38; i < 44; i++)
            {
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
                vdslsetb[i].Text = (AutoTestData.gfreqlistl[AutoTestData.AutomaticSetup.gfastTDiv, AutoTestData.AutomaticSetup.vsetbuttonnum - 33, (i - 38)]).ToString() + txt.GetText(txt.MBITPROSECSTR);
            }
            AutoMeasSet();
            UPDPSet();
        }


        /// <summary>
        /// G.fast rate click. The position of the sender among buttons 38–43 becomes RateDownNum
        /// (0–5). Both rate and TDiv highlights are redrawn before the rate is stored.
        /// </summary>
        private void GfastRateSetClick(object sender, EventArgs e)
        {
            for (i = 38; i < 44; i++)
            {
                if (sender.Equals(vdslsetb[i]))
                {
                    AutoTestData.AutomaticSetup.RateDownNum = (byte)(i - 38);
                }
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
            }
            vdslsetb[AutoTestData.AutomaticSetup.RateDownNum + 38].BackColor = Const.LGREENBUTTONCOLOR;
            vdslsetb[AutoTestData.AutomaticSetup.gfastTDiv + 36].BackColor = Const.LGREENBUTTONCOLOR;

            // The rate for the chosen profile is stored here, and AutoMeasSet runs straight after
            // and rederives it from the same profile row.
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.gfreqlistl[AutoTestData.AutomaticSetup.gfastTDiv, AutoTestData.AutomaticSetup.vsetbuttonnum - 33, AutoTestData.AutomaticSetup.RateDownNum];
            AutoMeasSet();
            UPDPSet();
        }


        /// <summary>
        /// ISDN profile click. The mapping is not in order: buttons 1–3 map to types 1–3, buttons 4
        /// and 5 to types 5 and 6, button 6 to type 4 and button 7 to type 72. The highlight is
        /// applied after the mapping, unlike the other handlers, with the same result.
        /// </summary>
        private void V2ISDNSetClick(object sender, EventArgs e)
        {
            for (i = 1; i < 8; i++)
            {
                if (sender.Equals(vdslsetb[i]))
                {
                    AutoTestData.AutomaticSetup.vsetbuttonnum = i;
                }
                vdslsetb[i].BackColor = Const.BUTTONCOLOR;
            }
            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 1:
                    AutoTestData.AutomaticSetup.AutoMeasType = 1;
                    break;
                case 2:
                    AutoTestData.AutomaticSetup.AutoMeasType = 2;
                    break;
                case 3:
                    AutoTestData.AutomaticSetup.AutoMeasType = 3;
                    break;
                case 4:
                    AutoTestData.AutomaticSetup.AutoMeasType = 5;
                    break;
                case 5:
                    AutoTestData.AutomaticSetup.AutoMeasType = 6;
                    break;
                case 6:
                    AutoTestData.AutomaticSetup.AutoMeasType = 4;
                    break;
                case 7:
                    AutoTestData.AutomaticSetup.AutoMeasType = 72;
                    break;
            }

            vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
            AutoMeasSet();
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
            AutoTestData.AutomaticSetup.RateDownNum = 0;
            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            UPDPSet();
        }


        /// <summary>
        /// Enter. In spectrum-calculation mode it only builds the reference template and marks it
        /// ready. Otherwise it completes the setup: noise margin type, measurement ranges, upstream
        /// rate, system name and cleared result flags. It then opens the parameter editor or the
        /// automatic test, and finally closes this form.
        /// </summary>
        private void enter_Click(object sender, EventArgs e)
        {
            if (AutoTestData.spectrcalc)
            {
                AutoTestData.spreftemplate();
                AutoTestData.spectrcalc_ready = 1;
            }
            else
            {
                // Noise margin type defaults to 1. Types 2, 7, 15 and 20 use 2, and the other
                // listed types use 3. Types 18, 21, 22, 68–71 and 76–78, like any unlisted type,
                // stay at 1.
                AutoTestData.AutomaticSetup.noisemargintype = 1;
                switch (AutoTestData.AutomaticSetup.AutoMeasType)
                {
                    case 1:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                        AutoTestData.AutomaticSetup.noisemargintype = 3;
                        break;
                    case 7:
                    case 15:
                        AutoTestData.AutomaticSetup.noisemargintype = 2;
                        break;
                    case 8:
                    case 9:
                    case 10:
                        AutoTestData.AutomaticSetup.noisemargintype = 3;
                        break;
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 16:
                    case 17:
                        AutoTestData.AutomaticSetup.noisemargintype = 3;
                        break;
                    case 23:
                    case 24:
                    case 25:
                    case 26:
                    case 64:
                    case 65:
                    case 66:
                    case 67:
                        AutoTestData.AutomaticSetup.noisemargintype = 3;
                        break;
                    case 2:
                    case 20:
                        AutoTestData.AutomaticSetup.noisemargintype = 2;
                        break;
                    case 19:
                    case 72:
                    case 73:
                    case 74:
                    case 79:
                        AutoTestData.AutomaticSetup.noisemargintype = 3;
                        break;
                    case 60:
                    case 61:
                    case 62:
                    case 63:
                    case 75:
                    case 80:
                        AutoTestData.AutomaticSetup.noisemargintype = 3;
                        break;
                    case 18:
                    case 21:
                    case 22:
                    case 68:
                    case 69:
                    case 70:
                    case 71:
                    case 76:
                    case 77:
                    case 78:
                        break;
                }

                // Reload the template, because the upstream rate adjustment below writes into
                // t.uptxpsd and must start from the stock values.
                AutomaticTest.tcopy(AutoTestData.AutomaticSetup.AutoMeasType);

                // vdslmeasrange writes n0, ns and nn, so each result must be copied out before the
                // next call overwrites them. The true call fills the long set and the false call
                // fills the short set.
                AutomaticTest.vdslmeasrange(true);

                AutoTestData.longn0 = AutoTestData.n0;
                AutoTestData.longns = AutoTestData.ns;
                AutoTestData.longnn = AutoTestData.nn;

                AutomaticTest.vdslmeasrange(false);

                AutoTestData.shortn0 = AutoTestData.n0;
                AutoTestData.shortns = AutoTestData.ns;
                AutoTestData.shortnn = AutoTestData.nn;

                if (AutoTestData.AutomaticSetup.vmmode != 15)
                {
                    // When the template's adlu value is nonzero, the upstream rate is looked up in
                    // a two-way table. Table 2 is used when adlu is 2 and table 1 for any other
                    // nonzero value. The row is found by RateDownVal in column 0 and the column by
                    // adluVal in row 0.
                    if (AutoTestData.t.adlu != 0)
                    {
                        int rat, row, col;
                        int[,] adludat;
                        if (AutoTestData.t.adlu == 2)
                            adludat = AutoTestData.adlutab2;
                        else
                            adludat = AutoTestData.adlutab1;

                        rat = AutoTestData.AutomaticSetup.RateDownVal;
                        // Both searches have no bound other than finding the value. RateDownVal
                        // must appear in column 0 and adluVal in row 0, or the index runs past the
                        // table and the array access throws.
                        for (row = 0; rat != adludat[row, 0]; row++) ;

                        rat = AutoTestData.AutomaticSetup.adluVal;
                        for (col = 0; rat != adludat[0, col]; col++) ;

                        AutoTestData.AutomaticSetup.RateUpVal = adludat[row, col];

                        // adluVal becomes the second breakpoint of the upstream table. The switch
                        // then turns it into a level offset, for example 40 gives -265, which is
                        // written to both entries of row 1 after subtracting 3635, giving -3900.
                        AutoTestData.t.uptxpsd[0, 1] = (short)AutoTestData.AutomaticSetup.adluVal;
                        // A value not listed leaves rat holding adluVal itself, so 38 would give
                        // 38 - 3635 = -3597.
                        switch (AutoTestData.t.uptxpsd[0, 1])
                        {
                            case 32: rat = -165; break;
                            case 36: rat = -215; break;
                            case 40: rat = -265; break;
                            case 44: rat = -306; break;
                            case 48: rat = -346; break;
                            case 52: rat = -366; break;
                            case 56: rat = -405; break;
                            case 60: rat = -435; break;
                            case 64: rat = -465; break;
                        }
                        AutoTestData.t.uptxpsd[1, 1] = (short)(rat - 3635);
                        AutoTestData.t.uptxpsd[1, 0] = AutoTestData.t.uptxpsd[1, 1];
                    }
                    // losslimgen runs after the adlu adjustment, so that adjustment is in place
                    // when it uses the template. G.fast skips both steps.
                    AutomaticTest.losslimgen();
                }
                // The DT modes keep the upstream rate chosen with fb1. Every other mode takes the
                // type's minimum upstream rate at the same index as the downstream choice, so
                // RateDownNum 2 picks minrateuplist[2].
                switch (AutoTestData.AutomaticSetup.vmmode)
                {
                    case 33:
                        break;
                    case 34:
                        break;
                    case 35:
                        break;
                    case 133:
                        break;
                    case 134:
                        break;
                    case 135:
                        break;
                    default:
                        AutoTestData.AutomaticSetup.RateUpVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minrateuplist[AutoTestData.AutomaticSetup.RateDownNum];
                        break;
                }
                // Every branch stores the caption of the highlighted profile button as the system
                // name.
                switch (AutoTestData.AutomaticSetup.vmmode)
                {
                    case 33:
                    case 133:
                        AutoTestData.AutomaticSetup.Systemname = vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].Text;
                        break;
                    case 34:
                    case 134:
                        AutoTestData.AutomaticSetup.Systemname = vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].Text;
                        break;
                    case 35:
                    case 135:
                        AutoTestData.AutomaticSetup.Systemname = vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].Text;
                        break;
                    default:
                        AutoTestData.AutomaticSetup.Systemname = vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].Text;
                        break;
                }

                AutomaticTest.isvect();
                // Clear the result flags before the next screen opens, so it starts with no
                // completed measurements and the first loss reference not yet taken.
                AutoTestData.AutoResults.meas_ready = false;
                AutoTestData.AutoResults.nolossresult = true;
                AutoTestData.AutoResults.dmm_ready = false;
                AutoTestData.AutoResults.loss_ready = false;
                AutoTestData.AutoResults.noise_ready = false;
                AutoTestData.AutoResults.retloss_ready = false;
                AutoTestData.AutoResults.imped_ready = false;
                AutoTestData.AutoResults.balance_ready = false;
                AutoTestData.AutoResults.next_ready = false;
                AutoTestData.AutoResults.fext_ready = false;
                AutoTestData.AutoResults.sn_ready = false;
                AutoTestData.AutomaticSetup.loss1refb = false;
                // lsl is raised to 100 for the editor and, in that path, reset to 0 after it
                // returns. The test path leaves it at 100. dir_type is set to 1 in both paths.
                if (AutoTestData.pareditmode == 2)
                {
                    var.dir_type = 1;
                    AutoTestData.lsl = 100;
                    ParEdit.paredit(ParEdit.EditMode.Modify, ParEdit.EditType.Vdsl);
                    AutoTestData.lsl = 0;
                }
                else
                {
                    var.dir_type = 1;
                    AutoTestData.lsl = 100;
                    AutomaticTest B = new AutomaticTest();
                    B.ShowDialog();
                    B = null;
                }
            }
            // Setting DialogResult closes this form when it was shown with ShowDialog. This
            // happens on both the spectrum and the test paths, after the follow-on dialog has
            // closed.
            this.DialogResult = DialogResult.Cancel;
        }


        /// <summary>
        /// Saves the current AutomaticSetup as the binary setup, with powering off blocked while it
        /// writes. It returns true only when SaveCommon succeeds and the struct write reports a
        /// nonzero length; if SaveCommon fails, the struct is not written and the result is false.
        /// </summary>
        protected override bool SaveSetupBin(String dir, String filenev)
        {
            int flen = 0;
            // OffDisable is cleared again on both branches, so a failed SaveCommon does not leave
            // powering off blocked.
            BVar.OffDisable = 1;
            if (SaveCommon(dir, filenev, false) != 0)
            {
                flen = FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, dir, filenev, 1);
                BVar.OffDisable = 0;
            }
            else
            {
                BVar.OffDisable = 0;
            }
            if (flen == 0)
            {
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Help opens a fixed page key, whichever mode is active.
        /// </summary>
        protected override void help_Click(object sender, EventArgs e)
        {
            HelpDisp H = new HelpDisp("DPBO_hlp");
            H.ShowDialog();
            H = null;
        }
    }
}
