/*
 * Drives an impulse-noise measurement screen that counts impulses above a threshold, either live
 * from the instrument or from a stored result file. The constructor picks a mode into MRD: 0 for
 * live measurement, 1 for viewing a loaded .res file, 2 for viewing it and building a print
 * document. Durations under 60 seconds use a text layout that shows one total count. Longer
 * durations use a 60-bin bar graph with sum, minimum and maximum labels. Live results arrive
 * through RespondToMessage, which passes each one to ViewResult. ViewResult keeps the per-bin
 * totals in resultarray, which file loading and MakeDoc also read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    class INoise : LevelMeasForm
    {
        /// <summary>
        /// Labels used when the duration is under 60 seconds; each A label holds a caption and its
        /// B label holds the value.
        /// </summary>
        private Label DL1A;
        private Label DL1B;
        private Label DL2A;
        private Label DL2B;
        private Label DL3A;
        private Label DL3B;
        private Label DL4A;
        private Label DL4B;
        private Label DL5A;
        private Label DL5B;
        private Label DL6A;
        private Label DL6B;
        /// <summary>
        /// Labels used with the bar-graph layout for durations of 60 seconds or more; ML4B to ML6B
        /// hold the sum, minimum and maximum bin counts.
        /// </summary>
        private Label ML1A;
        private Label ML1B;
        private Label ML2A;
        private Label ML2B;
        private Label ML3A;
        private Label ML3B;
        private Label ML4A;
        private Label ML4B;
        private Label ML5A;
        private Label ML5B;
        private Label ML6A;
        private Label ML6B;
        /// <summary>
        /// Status text for the short and the bar-graph layout; only the one that belongs to the
        /// current layout is visible.
        /// </summary>
        private Label measstatt;
        private Label measstatb;
        /// <summary>
        /// 1 while the bar-graph box is drawn and 0 otherwise, so a layout change knows whether the
        /// old box must be disposed first.
        /// </summary>
        private int bv;
        /// <summary>
        /// Bar heights after log scaling, one per bin; 61 slots so a bin index of 60 still fits.
        /// </summary>
        short[] bar = new short[61];
        /// <summary>
        /// Impulse count added up in each of the 61 time bins during a live run.
        /// </summary>
        int[] bar_res = new int[61];
        /// <summary>
        /// Cumulative count from the previous result, so each new result adds only its increase to
        /// the current bin.
        /// </summary>
        int reuse;
        /// <summary>
        /// Holds the most recently parsed instrument result that ViewResult reads.
        /// </summary>
        protected LevelRes LRes = new LevelRes();

        public INoise()
            : base()
        {
            Name = "inoise";
            // Defaults are set before LoadSetup, so any value it restores replaces them; g_thrn is
            // shown divided by 10 in mV, so 1000 reads as 100.0 mV.
            SzVar.g_impedance = 100;
            SzVar.g_input = 0;
            SzVar.g_thrn = 1000;
            SzVar.g_duration = 30;
            var.measid = (int)Const.TIMERESULTID.IMPULSE_NOISE;
            LoadSetup(var.measid);
            ValidRes = false;
            ResultNotSaved = true;
            MRD = 0;
            // dir_type 1 measures live, 0 loads a result to view it, and 2 loads a result to turn
            // it into a document. If the file fails to load, MRD stays 0 and the screen falls back
            // to live measurement.
            switch (var.dir_type)
            {
                case 1:
                    MRD = 0;
                    break;
                case 0:
                    if (loadResBin(var.dir_filename + ".res"))
                        MRD = 1;
                    break;
                case 2:
                    if (loadResBin(var.dir_filename + ".res"))
                        MRD = 2;
                    break;
            }
            // Save and start/stop only exist in live mode; save stays disabled until
            // RespondToMessage accepts a valid result.
            if (MRD == 0)
            {
                saveButton.Enabled = false;
                saveButton.Visible = true;
                startstopButton.Enabled = true;
                startstopButton.Visible = true;
            }
            else
            {
                saveButton.Enabled = false;
                saveButton.Visible = false;
                startstopButton.Enabled = false;
                startstopButton.Visible = false;
            }

            HeadMenu.Text = txt.GetText(txt.IMPULSENOISESTR);
            Resultready = false;
            InitCursor(0);

            DL1A = CreateLabel1("dl1a", 18, txt.GetText(txt.IMPULSECOUNTSTR) + " : ", Const.TEXTR, 373, 114);
            DL1B = CreateLabel1("dl1b", 18, " ", Const.TEXTL, 375, 114);
            DL2A = CreateLabel1("dl2a", 14, txt.GetText(txt.INPUTSTR) + " : ", Const.TEXTR, 334, 194);
            DL2B = CreateLabel1("dl2b", 14, " ", Const.TEXTL, 336, 194);
            DL3A = CreateLabel1("dl3a", 14, txt.GetText(txt.IMPEDANCESTR) + " : ", Const.TEXTR, 334, 214);
            DL3B = CreateLabel1("dl3b", 14, " ", Const.TEXTL, 336, 214);
            DL4A = CreateLabel1("dl4a", 14, txt.GetText(txt.THRESHOLDSTR) + " : ", Const.TEXTR, 334, 234);
            DL4B = CreateLabel1("dl4b", 14, " ", Const.TEXTL, 336, 234);
            DL5A = CreateLabel1("dl5a", 14, txt.GetText(txt.DURATIONSTR) + " : ", Const.TEXTR, 334, 254);
            DL5B = CreateLabel1("dl5b", 14, " ", Const.TEXTL, 336, 254);
            DL6A = CreateLabel1("dl6a", 14, txt.GetText(txt.ELAPSEDTIMESTR) + " : ", Const.TEXTR, 334, 274);
            DL6B = CreateLabel1("dl6b", 14, " ", Const.TEXTL, 336, 274);
            ML1A = CreateLabel1("ml1a", 14, txt.GetText(txt.INPUTSTR) + " : ", Const.TEXTR, 184, 354);
            ML1B = CreateLabel1("ml1b", 14, " ", Const.TEXTL, 186, 354);
            ML2A = CreateLabel1("ml2a", 14, txt.GetText(txt.IMPEDANCESTR) + " : ", Const.TEXTR, 184, 374);
            ML2B = CreateLabel1("ml2b", 14, " ", Const.TEXTL, 186, 374);
            ML3A = CreateLabel1("ml3a", 14, txt.GetText(txt.THRESHOLDSTR) + " : ", Const.TEXTR, 184, 394);
            ML3B = CreateLabel1("ml3b", 14, " ", Const.TEXTL, 186, 394);
            ML4A = CreateLabel1("ml4a", 14, txt.GetText(txt.SUMSTR) + " : ", Const.TEXTR, 414, 354);
            ML4B = CreateLabel1("ml4b", 14, " ", Const.TEXTL, 414, 354);
            ML5A = CreateLabel1("ml5a", 14, txt.GetText(txt.MINSTR) + " : ", Const.TEXTR, 414, 374);
            ML5B = CreateLabel1("ml5b", 14, " ", Const.TEXTL, 414, 374);
            ML6A = CreateLabel1("ml6a", 14, txt.GetText(txt.MAXSTR) + " : ", Const.TEXTR, 414, 394);
            ML6B = CreateLabel1("ml6b", 14, " ", Const.TEXTL, 414, 394);

            measstatt = CreateLabel("msa", 14, txt.START_WITHSTSPSTR, Const.TEXTC, 334, 354);
            measstatb = CreateLabel("msa", 14, txt.START_WITHSTSPSTR, Const.TEXTC, 334, 414);


            fb2.Click += new System.EventHandler(fb2_Click);
            fb3.Click += new System.EventHandler(fb3_Click);
            fb5.Click += new System.EventHandler(fb5_Click);

            fb2.Text = txt.GetText(txt.THRESHOLDSTR);
            fb3.Text = txt.GetText(txt.INPUTSTR);
            fb5.Text = txt.GetText(txt.DURATIONSTR);
            // The threshold, input and duration buttons can only change settings in live mode; a
            // loaded result keeps the setup it was recorded with.
            if (MRD == 0)
            {
                fb2.Enabled = true;
                fb3.Enabled = true;
                fb5.Enabled = true;
            }
            else
            {

                fb2.Enabled = false;
                fb3.Enabled = false;
                fb5.Enabled = false;
            }

            // The impedance button is wired only when GFast is off. In view modes it stays visible
            // but disabled.
            if (!var.options.GFast)
            {
                fb4.Text = txt.GetText(txt.IMPEDANCESTR);
                fb4.Click += new System.EventHandler(fb4_Click);
                if (MRD == 0)
                {
                    fb4.Enabled = true;
                    fb4.Visible = true;
                }
                else
                {

                    fb4.Enabled = false;
                    fb4.Visible = true;
                }
            }
            fb1.Click += new System.EventHandler(this.fb1_Click);
            fb1.Visible = true;
            // Chooses the layout from the duration. Under 60 seconds only a total count is kept,
            // so the list button is blank and disabled. At 60 seconds or more the graph box and
            // cursor are drawn, and bv records that they exist.
            if (SzVar.g_duration < 60)
            {
                fb1.Text = "";
                fb1.Enabled = false;

                DL1A.Visible = true;
                DL1B.Visible = true;
                DL2A.Visible = true;
                DL2B.Visible = true;
                DL3A.Visible = true;
                DL3B.Visible = true;
                DL4A.Visible = true;
                DL4B.Visible = true;
                DL5A.Visible = true;
                DL5B.Visible = true;
                DL6A.Visible = true;
                DL6B.Visible = true;
                if (MRD == 0)
                    measstatt.Visible = true;
                else
                    measstatt.Visible = false;

                ML1A.Visible = false;
                ML1B.Visible = false;
                ML2A.Visible = false;
                ML2B.Visible = false;
                ML3A.Visible = false;
                ML3B.Visible = false;
                ML4A.Visible = false;
                ML4B.Visible = false;
                ML5A.Visible = false;
                ML5B.Visible = false;
                ML6A.Visible = false;
                ML6B.Visible = false;
                measstatb.Visible = false;
                bv = 0;
            }
            else
            {
                fb1.Text = txt.GetText(txt.LISTSTR);
                // In live mode the list has nothing to show until ViewResult fills a bin and
                // enables it; a loaded result can be listed at once.
                if (MRD == 0)
                    fb1.Enabled = false;
                else
                    fb1.Enabled = true;


                ML1A.Visible = true;
                ML1B.Visible = true;
                ML2A.Visible = true;
                ML2B.Visible = true;
                ML3A.Visible = true;
                ML3B.Visible = true;
                ML4A.Visible = true;
                ML4B.Visible = true;
                ML5A.Visible = true;
                ML5B.Visible = true;
                ML6A.Visible = true;
                ML6B.Visible = true;
                if (MRD == 0)
                    measstatb.Visible = true;
                else
                    measstatb.Visible = false;

                DL1A.Visible = false;
                DL1B.Visible = false;
                DL2A.Visible = false;
                DL2B.Visible = false;
                DL3A.Visible = false;
                DL3B.Visible = false;
                DL4A.Visible = false;
                DL4B.Visible = false;
                DL5A.Visible = false;
                DL5B.Visible = false;
                DL6A.Visible = false;
                DL6B.Visible = false;
                measstatt.Visible = false;

                drawboxrange();
                MeasForm.gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
                ShowCursor();
                bv = 1;
            }
            // Parameter labels must be filled before any result is shown, and the level command is
            // initialised before StartMeas can send one.
            parameter_kiir();
            InitLevelCmd(MsgWin.Hwnd);
            // For both view modes the loaded resultarray is drawn; mode 2 then also builds the
            // document from the same values.
            if (MRD == 1 || MRD == 2)
                ViewResult();
            if (MRD == 2)
                MakeDoc();
        }

        /// <summary>
        /// Fills var.document with a setup table and a result table taken from the SzVar settings
        /// and resultarray, then calls docprscreen and esc_Click. The arrays are recreated on each
        /// call, so earlier document contents are dropped.
        /// </summary>
        private void MakeDoc()
        {
            int a;
            var.document.SetupStr = new string[20, 5];
            var.document.SetupAlign = 0;
            var.document.SetupBorderVisible = false;
            var.document.SetupPageNew = false;
            var.document.CsvResultStr = new string[600, 5];
            var.document.ResultStr = new string[600, 5];
            var.document.ResultAlign = 0;
            var.document.ResultPageNew = false;
            var.document.ResultBorderVisible = false;
            var.document.PrintCable = false;

            var.document.SetupStr[0, 0] = txt.GetText(txt.IMPULSENOISESTR);
            var.document.SetupStr[1, 0] = txt.GetText(txt.INPUTSTR);
            // Input and duration text use the same mapping as parameter_kiir. A value missing from
            // the switch leaves the cell unset.
            switch (SzVar.g_input)
            {
                case 0:
                    var.document.SetupStr[1, 1] = txt.GetText(txt.TERMINATEDSTR);
                    break;
                case 1:
                    var.document.SetupStr[1, 1] = txt.GetText(txt.UNTERMINATEDSTR);
                    break;
                case 2:
                    var.document.SetupStr[1, 1] = txt.GetText(txt.HIGH_IMP_PROBESTR);
                    break;
            }
            var.document.SetupStr[2, 0] = txt.GetText(txt.IMPEDANCESTR);
            var.document.SetupStr[2, 1] = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
            var.document.SetupStr[3, 0] = txt.GetText(txt.DURATIONSTR);
            switch (SzVar.g_duration)
            {
                case 0:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.CONTINOUSSTR);
                    break;
                case 1:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.SEC1STR);
                    break;
                case 5:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.SEC5STR);
                    break;
                case 10:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.SEC10STR);
                    break;
                case 30:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.SEC30STR);
                    break;
                case 60:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.MIN1STR);
                    break;
                case 300:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.MIN5STR);
                    break;
                case 600:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.MIN10STR);
                    break;
                case 1800:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.MIN30STR);
                    break;
                case 3600:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.HOUR1STR);
                    break;
                case 7200:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.HOUR2STR);
                    break;
                case 14400:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.HOUR4STR);
                    break;
                case 28800:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.HOUR8STR);
                    break;
                case 43200:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.HOUR12STR);
                    break;
                case 86400:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.HOUR24STR);
                    break;
                case 172800:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.HOUR48STR);
                    break;
                case 259200:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.HOUR72STR);
                    break;
            }
            var.document.SetupStr[4, 0] = txt.GetText(txt.THRESHOLDSTR);
            var.document.SetupStr[4, 1] = ((float)SzVar.g_thrn / 10).ToString("0.0 ") + txt.GetText(txt.MVSTR);
            // ResultStr row 0 carries this marker, row 1 the column headers and data from row 2
            // on. The CSV rows start one row earlier, at 1.
            var.document.ResultStr[0, 0] = "<<<1";
            // A short run stores only the total in resultarray[100]. A long run writes one row per
            // bin from 0 to resultarray[102], the last bin reached.
            if (SzVar.g_duration < 60)
            {
                var.document.ResultStr[1, 0] = txt.GetText(txt.IMPULSECOUNTSTR);
                var.document.CsvResultStr[0, 0] = txt.GetText(txt.IMPULSECOUNTSTR);
                var.document.ResultStr[2, 0] = resultarray[100].ToString("0");
                var.document.CsvResultStr[1, 0] = resultarray[100].ToString("0");
            }
            else
            {
                // Each row's time is the end of its bin, in minutes above 30 minutes and in
                // seconds otherwise. Examples: 7200 s gives (7200/60)/60 = 2, so 2, 4, 6 minutes;
                // 300 s gives 300/60 = 5, so 5, 10, 15 seconds.
                for (a = 1; a <= (1 + (int)resultarray[102]); a++)
                {
                    if (SzVar.g_duration > 30 * 60)
                    {
                        var.document.ResultStr[1, 0] = txt.GetText(txt.TIMESTR) + "(" + txt.GetText(txt.MINUTESTR) + ")";
                        var.document.ResultStr[a - 1 + 2, 0] = ((SzVar.g_duration / 60) / 60 * a).ToString("0");
                        var.document.CsvResultStr[a - 1 + 1, 0] = ((SzVar.g_duration / 60) / 60 * a).ToString("0");
                    }
                    else
                    {
                        var.document.ResultStr[1, 0] = txt.GetText(txt.TIMESTR) + "(" + txt.GetText(txt.SECONDSTR) + ")";
                        var.document.ResultStr[a - 1 + 2, 0] = ((SzVar.g_duration / 60) * a).ToString("0");
                        var.document.CsvResultStr[a - 1 + 1, 0] = ((SzVar.g_duration / 60) * a).ToString("0");
                    }
                    var.document.ResultStr[1, 1] = txt.GetText(txt.IMPULSECOUNTSTR);
                    var.document.ResultStr[a - 1 + 2, 1] = resultarray[a - 1].ToString("0");
                    var.document.CsvResultStr[a - 1 + 1, 1] = resultarray[a - 1].ToString("0");
                }
            }
            this.docprscreen();
            esc_Click(null, null);
        }

        /// <summary>
        /// Draws the graph box for the current duration and sets the cursor range: Cmin is one
        /// bin's width, Cmax is Cmin times C_num (60 bins). Durations up to 1800 s use seconds and
        /// longer ones use minutes. For example, 7200 s gives Cmin 2, Cmax 120 minutes. Durations
        /// not in the switch leave these fields unchanged.
        /// </summary>
        private void drawboxrange()
        {
            short[] tmpg = new short[600];
            switch (SzVar.g_duration)
            {
                case 60:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.SECONDSTR), " ", 1000, 1000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 1;
                    Cmax = 60;
                    C_num = 60;
                    Cl = 14;
                    break;
                case 300:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.SECONDSTR), " ", 5000, 5000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 5;
                    Cmax = 300;
                    C_num = 60;
                    Cl = 14;
                    break;
                case 600:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.SECONDSTR), " ", 10000, 10000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 10;
                    Cmax = 600;
                    C_num = 60;
                    Cl = 14;
                    break;
                case 1800:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.SECONDSTR), " ", 30000, 30000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 30;
                    Cmax = 1800;
                    C_num = 60;
                    Cl = 14;
                    break;
                case 3600:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.MINUTESTR), " ", 1000, 1000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 1;
                    Cmax = 60;
                    C_num = 60;
                    Cl = 15;
                    break;
                case 7200:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.MINUTESTR), " ", 2000, 2000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 2;
                    Cmax = 120;
                    C_num = 60;
                    Cl = 15;
                    break;
                case 14400:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.MINUTESTR), " ", 4000, 4000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 4;
                    Cmax = 240;
                    C_num = 60;
                    Cl = 15;
                    break;
                case 28800:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.MINUTESTR), " ", 8000, 8000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 8;
                    Cmax = 480;
                    C_num = 60;
                    Cl = 15;
                    break;
                case 43200:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.MINUTESTR), " ", 12000, 12000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 12;
                    Cmax = 720;
                    C_num = 60;
                    Cl = 15;
                    break;
                case 86400:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.MINUTESTR), " ", 24000, 24000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 24;
                    Cmax = 1440;
                    C_num = 60;
                    Cl = 15;
                    break;
                case 172800:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.MINUTESTR), " ", 48000, 48000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 48;
                    Cmax = 2880;
                    C_num = 60;
                    Cl = 15;
                    break;
                case 259200:
                    DrawXYGraphBox(52, 74, 600, 240, txt.GetText(txt.MINUTESTR), " ", 72000, 72000 * 60, 0, 10000, 5, 0, 2);
                    Cmin = 72;
                    Cmax = 4320;
                    C_num = 60;
                    Cl = 15;
                    break;
            }
            // Redraws the full 600-point trace with one constant fill value and puts the cursor
            // back on bin 0 before any result arrives.
            for (int i = 0; i < 600; i++)
                tmpg[i] = -1000;
            DrawGraph(tmpg, Const.BLUEPEN, true, 0, 599);
            CPos = 0;
        }

        protected override void SaveSetup()
        {
            // Only live mode writes the setup back, so opening a stored result does not replace
            // the saved measurement setup.
            if (MRD == 0)
                this.SaveSetupP((int)Const.TIMERESULTID.IMPULSE_NOISE);
        }
        /// <summary>
        /// Opens a two-column list of bin end times and counts for bins 0 to resultarray[102]. The
        /// times use the same per-bin step as MakeDoc. The arrays hold 61 entries, matching the
        /// largest bin index of 60.
        /// </summary>
        private void fb1_Click(System.Object sender, System.EventArgs e)
        {

            int i;
            string[] f1 = new string[61];
            string[] r1 = new string[61];
            string[] n = new string[2];
            if (SzVar.g_duration > 30 * 60)
                n[0] = txt.GetText(txt.TIMESTR) + " [" + txt.GetText(txt.MINUTESTR) + "]";
            else
                n[0] = txt.GetText(txt.TIMESTR) + " [" + txt.GetText(txt.SECONDSTR) + "]";
            n[1] = txt.GetText(txt.COUNTSTR);
            i = (1 + (int)resultarray[102]);
            for (short j = 1; j <= i; j++)
            {
                if (SzVar.g_duration > 30 * 60)
                    f1[j - 1] = ((SzVar.g_duration / 60) / 60 * j).ToString("0");
                else
                    f1[j - 1] = ((SzVar.g_duration / 60) * j).ToString("0");
                r1[j - 1] = resultarray[j - 1].ToString("0");
            }
            NumRes b = new NumRes(txt.GetText(txt.LISTSTR), ref n, ref f1, ref r1);
            b.ShowDialog();
            b = null;
        }

        private void fb2_Click(object sender, System.EventArgs e)
        {
            // The dialog edits the raw g_thrn value, which is shown elsewhere divided by 10 in mV.
            var.SimpleInputInt = SzVar.g_thrn;
            SimpleInput m = new SimpleInput(txt.GetText(txt.THRESHOLDSTR), txt.GetText(txt.THRESHOLDSTR), txt.GetText(txt.MVSTR), true, true, 10, 5000, 1);
            m.ShowDialog();
            m = null;
            SzVar.g_thrn = var.SimpleInputInt;
            // A new threshold makes counts taken with the old one meaningless, so labels are
            // refreshed and the result cleared. The same applies to the input, impedance and
            // duration handlers.
            this.parameter_kiir();
            this.ClearResult();
        }

        /// <summary>
        /// GFast selects a different input setup dialog. Either way the labels are refreshed and
        /// the result cleared afterwards.
        /// </summary>
        private void fb3_Click(object sender, System.EventArgs e)
        {
            if (!var.options.GFast)
            {
                InputSetup m = new InputSetup(0);
                m.ShowDialog();
                m = null;
            }
            else
            {
                GInputSetup m = new GInputSetup();
                m.ShowDialog();
                m = null;
            }
            this.parameter_kiir();
            this.ClearResult();
        }
        private void fb4_Click(object sender, System.EventArgs e)
        {
            ImpSetup m = new ImpSetup(0);
            m.ShowDialog();
            m = null;
            this.parameter_kiir();
            this.ClearResult();
        }
        /// <summary>
        /// After the duration dialog, the layout is rebuilt as the constructor does. Moving to a
        /// short duration disposes an existing graph box and cursor. A long duration always redraws
        /// the box for its new bin width, disposing the old one first if bv is 1.
        /// </summary>
        private void fb5_Click(object sender, System.EventArgs e)
        {
            DurationSetup m = new DurationSetup();
            m.ShowDialog();
            m = null;
            if (SzVar.g_duration < 60)
            {
                fb1.Text = "";
                fb1.Enabled = false;

                DL1A.Visible = true;
                DL1B.Visible = true;
                DL2A.Visible = true;
                DL2B.Visible = true;
                DL3A.Visible = true;
                DL3B.Visible = true;
                DL4A.Visible = true;
                DL4B.Visible = true;
                DL5A.Visible = true;
                DL5B.Visible = true;
                DL6A.Visible = true;
                DL6B.Visible = true;
                measstatt.Visible = true;

                ML1A.Visible = false;
                ML1B.Visible = false;
                ML2A.Visible = false;
                ML2B.Visible = false;
                ML3A.Visible = false;
                ML3B.Visible = false;
                ML4A.Visible = false;
                ML4B.Visible = false;
                ML5A.Visible = false;
                ML5B.Visible = false;
                ML6A.Visible = false;
                ML6B.Visible = false;
                measstatb.Visible = false;
                if (bv == 1)
                {
                    DrawXYGraphBoxdispose();
                    DelCursor();
                    bv = 0;
                }
            }
            else
            {
                fb1.Text = txt.GetText(txt.LISTSTR);
                if (MRD == 0)
                    fb1.Enabled = false;
                else
                    fb1.Enabled = true;



                ML1A.Visible = true;
                ML1B.Visible = true;
                ML2A.Visible = true;
                ML2B.Visible = true;
                ML3A.Visible = true;
                ML3B.Visible = true;
                ML4A.Visible = true;
                ML4B.Visible = true;
                ML5A.Visible = true;
                ML5B.Visible = true;
                ML6A.Visible = true;
                ML6B.Visible = true;
                measstatb.Visible = true;

                DL1A.Visible = false;
                DL1B.Visible = false;
                DL2A.Visible = false;
                DL2B.Visible = false;
                DL3A.Visible = false;
                DL3B.Visible = false;
                DL4A.Visible = false;
                DL4B.Visible = false;
                DL5A.Visible = false;
                DL5B.Visible = false;
                DL6A.Visible = false;
                DL6B.Visible = false;
                measstatt.Visible = false;

                if (bv == 1)
                {
                    DrawXYGraphBoxdispose();
                    DelCursor();
                }
                drawboxrange();
                MeasForm.gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
                ShowCursor();
                bv = 1;
            }
            parameter_kiir();
            this.ClearResult();
        }
        /// <summary>
        /// Writes the current input, impedance and threshold into both label sets, so whichever
        /// layout is visible shows them. The duration text is filled only for the short durations
        /// and is blank for longer ones, where the graph axis shows the scale.
        /// </summary>
        private void parameter_kiir()
        {
            float thrn2;
            switch (SzVar.g_input)
            {
                case 0:
                    DL2B.Text = txt.GetText(txt.TERMINATEDSTR);
                    this.SetLabelSize(DL2B);
                    ML1B.Text = txt.GetText(txt.TERMINATEDSTR);
                    SetLabelSize(ML1B);
                    break;
                case 1:
                    DL2B.Text = txt.GetText(txt.UNTERMINATEDSTR);
                    this.SetLabelSize(DL2B);
                    ML1B.Text = txt.GetText(txt.UNTERMINATEDSTR);
                    SetLabelSize(ML1B);
                    break;
                case 2:
                    DL2B.Text = txt.GetText(txt.HIGH_IMP_PROBESTR);
                    this.SetLabelSize(DL2B);
                    ML1B.Text = txt.GetText(txt.HIGH_IMP_PROBESTR);
                    SetLabelSize(ML1B);
                    break;
            }
            DL3B.Text = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
            this.SetLabelSize(DL3B);
            ML2B.Text = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
            SetLabelSize(ML2B);
            // The threshold is stored in tenths of the displayed unit, so 1000 is shown as 100.0.
            thrn2 = (float)SzVar.g_thrn / 10;
            DL4B.Text = thrn2.ToString("0.0 ") + txt.GetText(txt.MVSTR);
            this.SetLabelSize(DL4B);
            ML3B.Text = thrn2.ToString("0.0 ") + txt.GetText(txt.MVSTR);
            SetLabelSize(ML3B);
            switch (SzVar.g_duration)
            {
                case 0:
                    DL5B.Text = txt.GetText(txt.CONTINOUSSTR);
                    this.SetLabelSize(DL5B);
                    break;
                case 1:
                    DL5B.Text = txt.GetText(txt.SEC1STR);
                    this.SetLabelSize(DL5B);
                    break;
                case 5:
                    DL5B.Text = txt.GetText(txt.SEC5STR);
                    this.SetLabelSize(DL5B);
                    break;
                case 10:
                    DL5B.Text = txt.GetText(txt.SEC10STR);
                    this.SetLabelSize(DL5B);
                    break;
                case 30:
                    DL5B.Text = txt.GetText(txt.SEC30STR);
                    this.SetLabelSize(DL5B);
                    break;
                default:
                    DL5B.Text = " ";
                    this.SetLabelSize(DL5B);
                    break;
            }
        }

        /// <summary>
        /// Builds and sends the level command for an impulse-noise run. Incrementing sn first lets
        /// RespondToMessage ignore results tagged with an earlier run's number.
        /// </summary>
        public override void StartMeas()
        {
            ++this.LevelCmd.sn;
            this.LevelCmd.meas = (short)Const.LEVELRESPTYPE.IMPULSIVE_NOISE;
            // The impedance sent depends on the input type and GFast. A probe input (2) or an
            // unterminated input (1) sends a fixed value. A terminated input sends the chosen
            // g_impedance.
            if (!var.options.GFast)
            {
                if (SzVar.g_input == 2)
                    this.LevelCmd.imped = 150;
                else if (SzVar.g_input == 1)
                    this.LevelCmd.imped = 4000;
                else
                    this.LevelCmd.imped = (short)SzVar.g_impedance;
            }
            else
            {
                if (SzVar.g_input == 2)
                    this.LevelCmd.imped = 100;
                else
                    this.LevelCmd.imped = (short)SzVar.g_impedance;
            }
            // The raw g_thrn value goes to the instrument unchanged, without the division by 10
            // used for display.
            this.LevelCmd.level = (short)SzVar.g_thrn;
            LevelCmd.freq = 0;
            LevelCmd.step = 0;
            LevelCmd.num = 0;
            LevelCmd.smode = 1;
            LevelCmd.rep = 1000;
            LevelCmd.rxgain = -1;
            LevelCmd.txfreq = 0;
            LevelCmd.tximped = 0;
            SendMeasCmd(this.LevelCmd);
        }

        protected override void startstop_Click(object sender, EventArgs e)
        {
            // Stopping sends STOP and re-enables the setting buttons, keeping the result gathered
            // so far. Starting clears bins and reuse before StartMeas, so the first result is not
            // added onto an earlier run.
            if (MeasRunning)
            {
                MeasCmd.cmd = (short)Const.MEASCMD.STOP;
                SendMeasCmd(MeasCmd);

                startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                MeasRunning = false;
                measstatt.Text = txt.GetText(txt.START_WITHSTSPSTR);
                SetLabelSize(measstatt);
                measstatb.Text = txt.GetText(txt.START_WITHSTSPSTR);
                SetLabelSize(measstatb);

                fb2.Enabled = true;
                fb3.Enabled = true;
                if (!var.options.GFast)
                    fb4.Enabled = true;
                fb5.Enabled = true;
            }
            else
            {
                ClearResult();
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                MeasRunning = true;
                StartMeas();
                measstatt.Text = txt.GetText(txt.MEASPROGRESSSTR);
                SetLabelSize(measstatt);
                measstatb.Text = txt.GetText(txt.MEASPROGRESSSTR);
                SetLabelSize(measstatb);
                fb2.Enabled = false;
                fb3.Enabled = false;
                fb4.Enabled = false;
                fb5.Enabled = false;
            }
        }

        /// <summary>
        /// Resets the result state: flags, save button, bins, the reuse baseline and the value
        /// labels. With the graph shown, it also blanks the trace and returns the cursor to bin 0.
        /// </summary>
        private void ClearResult()
        {
            short i;
            short[] tmpg = new short[600];
            Resultready = false;
            ValidRes = false;
            ResultNotSaved = true;
            saveButton.Enabled = false;
            for (i = 0; i < 61; i++)
            {
                bar[i] = 0;
                bar_res[i] = 0;
            }
            reuse = 0;
            fb1.Enabled = false;
            ML4B.Text = "";
            SetLabelSize(ML4B);
            ML5B.Text = "";
            SetLabelSize(ML5B);
            ML6B.Text = "";
            SetLabelSize(ML6B);
            DL6B.Text = "";
            SetLabelSize(DL6B);
            if (bv == 1)
            {
                for (i = 0; i < 600; i++)
                    tmpg[i] = -1000;
                DrawGraph(tmpg, Const.BLUEPEN, true, 0, 599);
                CPos = 0;
                DrawResultCursor();
            }
        }
        /// <summary>
        /// Shows one result, either live from LRes (MRD 0) or from the loaded resultarray.
        /// resultarray[100] holds the cumulative count, [101] the elapsed seconds, [102] the last
        /// bin index and [0..60] the per-bin counts.
        /// </summary>
        private void ViewResult()
        {
            int i, j, a, b, c, m;
            if (SzVar.g_duration < 60)
            {
                if (MRD == 0)
                {
                    a = LRes.Res.data[0];
                    resultarray[100] = a;
                }
                else
                    a = (int)resultarray[100];

                DL1B.Text = a.ToString("0");
                SetLabelSize(DL1B);
                if (MRD == 0)
                {
                    b = LRes.Res.index;
                    // The instrument index is divided by 1000 to give whole seconds, the unit of
                    // g_duration and SecToString.
                    b = b / 1000;
                }
                else
                    b = (int)resultarray[101];
                DL6B.Text = SecToString(b);
                SetLabelSize(DL6B);
                resultarray[101] = b;
                // Auto-stop applies only to a live run with a finite duration: once elapsed time
                // reaches it, STOP is sent and the controls return to idle. A duration of 0 never
                // stops on its own.
                if (b >= SzVar.g_duration && SzVar.g_duration != 0 && MRD == 0)
                {
                    MeasCmd.cmd = (short)Const.MEASCMD.STOP;
                    SendMeasCmd(MeasCmd);
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    MeasRunning = false;
                    measstatt.Text = txt.GetText(txt.START_WITHSTSPSTR);
                    SetLabelSize(measstatt);
                    measstatb.Text = txt.GetText(txt.START_WITHSTSPSTR);
                    SetLabelSize(measstatb);
                    fb2.Enabled = true;
                    fb3.Enabled = true;
                    if (!var.options.GFast)
                        fb4.Enabled = true;
                    fb5.Enabled = true;
                }
            }
            else
            {
                // c is the bin width in seconds, the duration split into 60 bins. For example, 300
                // s gives c = 5.
                c = SzVar.g_duration / 60;
                if (MRD == 0)
                {
                    a = LRes.Res.data[0];
                    resultarray[100] = a;
                    b = LRes.Res.index;
                    b = b / 1000;
                    // Clamping b to the duration keeps b/c at most 60, the last of the 61 slots.
                    if (b > SzVar.g_duration)
                        b = SzVar.g_duration;
                    resultarray[101] = b;
                    // The device count is cumulative, so only the rise since the previous result
                    // goes into the current bin. Example: with c = 5, a result at b = 12 with a =
                    // 40 after a previous a = 30 adds 10 to bin 2.
                    bar_res[b / c] = bar_res[b / c] + (a - reuse);
                    reuse = a;
                    resultarray[102] = b / c;
                    // Copies the bins into resultarray so saving, listing and MakeDoc see the same
                    // counts.
                    for (i=0;i<61;i++)
                        resultarray[i] = bar_res[i];
                }
                else
                {
                    a = (int)resultarray[100];
                    b = (int)resultarray[101];
                    for (i = 0; i < 61; i++)
                        bar_res[i] = (int)(resultarray[i]);
                }
                // Bar height is 50·log10(count), capped at 200. A count of 100 gives 100, 10000 or
                // more gives 200, and both 0 and 1 give a height of 0.
                for (i = 0; i < 61; i++)
                {
                    if (bar_res[i] == 0)
                        bar[i] = (short)bar_res[i];
                    else
                        bar[i] = (short)(50.0 * Math.Log10(bar_res[i]));
                    if (bar[i] > 200)
                        bar[i] = 200;
                }
                DrawBar(bar, new SolidBrush(Const.BLUECOLOR), (short)(b / c));
                // Minimum and maximum are taken over bins 0 to the current one only. The current
                // bin may still be filling, so a live minimum can be its partial count.
                m = bar_res[0];
                j = bar_res[0];
                for (i = 0; i < ((b / c) + 1); i++)
                {
                    if (bar_res[i] > j)
                        j = bar_res[i];
                    if (bar_res[i] < m)
                        m = bar_res[i];
                }
                ML4B.Text = a.ToString("0");
                SetLabelSize(ML4B);
                ML5B.Text = m.ToString("0");
                SetLabelSize(ML5B);
                ML6B.Text = j.ToString("0");
                SetLabelSize(ML6B);

                Resultready = true;
                // The cursor follows the bin that received the latest count.
                CPos = (b / c);
                DrawResultCursor();
                if (b >= SzVar.g_duration && SzVar.g_duration != 0 && MRD == 0)
                {
                    MeasCmd.cmd = (short)Const.MEASCMD.STOP;
                    SendMeasCmd(MeasCmd);
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    MeasRunning = false;
                    measstatt.Text = txt.GetText(txt.START_WITHSTSPSTR);
                    SetLabelSize(measstatt);
                    measstatb.Text = txt.GetText(txt.START_WITHSTSPSTR);
                    SetLabelSize(measstatb);
                    fb2.Enabled = true;
                    fb3.Enabled = true;
                    if (!var.options.GFast)
                        fb4.Enabled = true;
                    fb5.Enabled = true;
                }
                // Unlike the short layout, a long result makes the per-bin list available.
                fb1.Enabled = true;
            }
        }
        /// <summary>
        /// Reads every queued instrument result until GetMeasRes returns 0, so several results that
        /// arrive together are all consumed in one call. Results that arrive while stopped are
        /// still read but discarded.
        /// </summary>
        public override void RespondToMessage(int x, int y)
        {
            int recres;
            for (; ; )
            {
                recres = GetMeasRes(ref measresbuf);
                if (recres == 0)
                    break;
                if (MeasRunning)
                {
                    LRes.Res = ReadStruct<LevelRes.levelresstruct>(measresbuf);
                    // Accepts only impulse-noise results whose sn matches the last command,
                    // dropping leftovers from a previous run.
                    if (LRes.Res.res == (int)Const.LEVELRESPTYPE.IMPULSIVE_NOISE && LevelCmd.sn == LRes.Res.sn)
                    {
                        ViewResult();
                        ValidRes = true;
                        ResultNotSaved = true;
                        saveButton.Enabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Stops any running measurement and returns the controls to idle before SRB writes the
        /// file. The method returns true whatever SRB does.
        /// </summary>
        protected override Boolean SaveResultBin(String filenev)
        {
            MeasCmd.cmd = (short)Const.MEASCMD.STOP;
            SendMeasCmd(MeasCmd);
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            MeasRunning = false;
            measstatt.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(measstatt);
            measstatb.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(measstatb);
            fb2.Enabled = true;
            fb3.Enabled = true;
            if (!var.options.GFast)
                fb4.Enabled = true;
            fb5.Enabled = true;
            SRB(filenev);
            return true;
        }
    }
}
