/*
 * Runs a wideband noise level measurement and shows its result either as one live reading on a
 * horizontal scale or as up to 61 averaged bars over the chosen duration. The constructor picks a
 * mode in MRD from var.dir_type and whether loadResBin succeeds: 0 measures live, while 1 and 2
 * replay values already in resultarray, and 2 also fills var.document and calls esc_Click. A live
 * run goes through startstop_Click, StartMeas fills and sends LevelCmd, and RespondToMessage
 * passes each matching reply to ViewResult, which updates the display and stops the run once the
 * elapsed time reaches SzVar.g_duration. The setup handlers change the shared SzVar values,
 * refresh the labels through parameter_kiir and wipe the current result through ClearResult.
 * ViewResult, MakeDoc and fb1_Click share fixed resultarray slots: 0 to 60 hold bin means, 100 the
 * single reading, 101 the elapsed time and 102 the last bin index.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
    class WNoise : LevelMeasForm
    {
        /// <summary>
        /// Set to 1 once the graph box has been drawn by drawboxrange and to 0 when it is disposed
        /// or never drawn. fb5_Click reads it to decide whether to dispose the old box before
        /// redrawing, and ClearResult reads it to decide whether to blank the graph.
        /// </summary>
        int bv;
        /// <summary>
        /// Label pairs for the layout used when the duration is under 60: each A label is a caption
        /// or the value and each B label is the text beside it. DL1A holds the reading itself and
        /// DL6B the elapsed time.
        /// </summary>
        Label DL1A, DL1B, DL2A, DL2B, DL3A, DL3B, DL4A, DL4B, DL5A, DL5B, DL6A, DL6B;
        /// <summary>
        /// Label pairs for the layout used when the duration is 60 or more. ML1 to ML3 repeat the
        /// input, impedance and filter settings, and ML4 to ML6 show the average, minimum and
        /// maximum of the filled bins.
        /// </summary>
        Label ML1A, ML1B, ML2A, ML2B, ML3A, ML3B, ML4A, ML4B, ML5A, ML5B, ML6A, ML6B;
        /// <summary>
        /// Status texts for the two layouts. Only one of them is shown at a time, and both get the
        /// same text whenever a run starts or stops.
        /// </summary>
        Label measstatt, measstatb;
        /// <summary>
        /// Bar heights handed to DrawBar. There are 61 slots because the bin index t / count
        /// reaches 60 when the elapsed time equals the duration (for example t = 600 with count =
        /// 10).
        /// </summary>
        short[] bar = new short[61];
        /// <summary>
        /// Number of readings added to each bin so far. It is the divisor when bar_res is worked
        /// out.
        /// </summary>
        short[] bar_db = new short[61];
        /// <summary>
        /// Running sum of the corrected dBm readings in each bin.
        /// </summary>
        double[] bar_szum = new double[61];
        /// <summary>
        /// Mean dBm of each bin. This is what is copied to and from resultarray[0..60] and what the
        /// min, max and average labels are computed from.
        /// </summary>
        double[] bar_res = new double[61];
        /// <summary>
        /// The horizontal scale used for the single reading and the indicator image that ViewResult
        /// moves along it.
        /// </summary>
        PictureBox scale;
        PictureBox scindi;

        /// <summary>
        /// Holds the most recently parsed reply. RespondToMessage fills it and ViewResult reads
        /// data[0] and index from it when running live.
        /// </summary>
        protected LevelRes LRes = new LevelRes();

        /// <summary>
        /// Chooses the mode, builds every label, wires the function buttons, sets up whichever
        /// layout suits the duration and, for a loaded result, shows it at once. The layout code
        /// here is the same as in fb5_Click, except that in the loaded modes the status labels stay
        /// hidden and fb1 is enabled.
        /// </summary>
        public WNoise()
            : base()
        {
            Name = "wnoise";

            // Defaults are written first and LoadSetup(120) runs after them, so that call can
            // overwrite them.
            SzVar.g_impedance = 100;
            SzVar.g_input = 0;
            SzVar.g_duration = 30;
            SzVar.g_filter = 2;

            var.measid = 120;
            LoadSetup(120);

            ValidRes = false;
            ResultNotSaved = true;

            // MRD stays 0 (live) for dir_type 1, for any dir_type not listed, and when loadResBin
            // returns false. Only a successful load gives 1 or 2.
            MRD = 0;
            switch (var.dir_type)
            {
                case 1:
                    MRD = 0;
                    break;
                case 0:
                    if (loadResBin(var.dir_filename + ".res") == true)
                    {
                        MRD = 1;
                    }
                    break;
                case 2:
                    if (loadResBin(var.dir_filename + ".res") == true)
                    {
                        MRD = 2;
                    }
                    break;
            }
            // In the loaded modes the save and start/stop buttons are hidden so that nothing can
            // be measured over the replayed data.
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
            HeadMenu.Text = txt.GetText(txt.WIDEBANDNOISESTR);
            Resultready = false;
            InitCursor(0);
            // Labels are created with text, positions and font sizes only. Whether each one is
            // visible is decided further down by the duration, so every label exists in both
            // layouts.
            DL1A = CreateLabel1("dl1a", 18f, " ", 2, 334, 194);
            DL1B = CreateLabel1("dl1b", 18f, txt.GetText(txt.DBMSTR), 0, 336, 194);
            DL2A = CreateLabel1("dl2a", 14f, txt.GetText(txt.INPUTSTR) + " : ", 2, 334, 254);
            DL2B = CreateLabel1("dl2b", 14f, " ", 0, 336, 254);
            DL3A = CreateLabel1("dl3a", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 274);
            DL3B = CreateLabel1("dl3b", 14f, " ", 0, 336, 274);
            DL4A = CreateLabel1("dl4a", 14f, txt.GetText(txt.FILTERSTR) + " : ", 2, 334, 294);
            DL4B = CreateLabel1("dl4b", 14f, " ", 0, 336, 294);
            DL5A = CreateLabel1("dl5a", 14f, txt.GetText(txt.DURATIONSTR) + " : ", 2, 334, 314);
            DL5B = CreateLabel1("dl5b", 14f, " ", 0, 336, 314);
            DL6A = CreateLabel1("dl6a", 14f, txt.GetText(txt.ELAPSEDTIMESTR) + " : ", 2, 334, 334);
            DL6B = CreateLabel1("dl6b", 14f, " ", 0, 336, 334);
            ML1A = CreateLabel1("ml1a", 14f, txt.GetText(txt.INPUTSTR) + " : ", 2, 184, 354); 
            ML1B = CreateLabel1("ml1b", 14f, " ", 0, 186, 354);
            ML2A = CreateLabel1("ml2a", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 184, 374); 
            ML2B = CreateLabel1("ml2b", 14f, " ", 0, 186, 374);
            ML3A = CreateLabel1("ml3a", 14f, txt.GetText(txt.FILTERSTR) + " : ", 2, 184, 394); 
            ML3B = CreateLabel1("ml3b", 14f, " ", 0, 186, 394);
            ML4A = CreateLabel1("ml4a", 14f, txt.GetText(txt.AVGSTR) + " : ", 2, 414, 354); 
            ML4B = CreateLabel1("ml4b", 14f, " ", 0, 414, 354);
            ML5A = CreateLabel1("ml5a", 14f, txt.GetText(txt.MINSTR) + " : ", 2, 414, 374); 
            ML5B = CreateLabel1("ml5b", 14f, " ", 0, 414, 374);
            ML6A = CreateLabel1("ml6a", 14f, txt.GetText(txt.MAXSTR) + " : ", 2, 414, 394); 
            ML6B = CreateLabel1("ml6b", 14f, " ", 0, 414, 394);
            // Both status labels start with the start hint. Each is then shown only in live mode
            // and only in its own layout.
            measstatt = CreateLabel("msa", 14f, txt.START_WITHSTSPSTR, 1, 334, 374);
            measstatb = CreateLabel("msa", 14f, txt.START_WITHSTSPSTR, 1, 334, 414);

            // fb1 is wired further down, and fb4 only when GFast is off. The filter, input and
            // duration buttons are locked in the loaded modes so that the replayed result keeps
            // matching the labels.
            fb2.Click += new EventHandler(fb2_Click);
            fb3.Click += new EventHandler(fb3_Click);
            fb5.Click += new EventHandler(fb5_Click);

            fb2.Text = txt.GetText(txt.FILTERSTR);
            fb3.Text = txt.GetText(txt.INPUTSTR);
            fb5.Text = txt.GetText(txt.DURATIONSTR);
            if (MRD == 0)
            {
                fb2.Enabled = true;
                fb3.Enabled = true;
                fb5.Enabled = true;
            } else {
                fb2.Enabled = false;
                fb3.Enabled = false;
                fb5.Enabled = false;
            }


            // With GFast on, fb4 gets no text, no handler and no change to Enabled or Visible
            // here, so impedance cannot be set through it. startstop_Click and ViewResult still
            // leave it unchanged when GFast is on.
            if (var.options.GFast == false)
            {
                fb4.Text = txt.GetText(txt.IMPEDANCESTR);
                fb4.Click += new EventHandler(fb4_Click);
                if (MRD == 0)
                {
                    fb4.Enabled = true;
                    fb4.Visible = true;
                }
                else {
                    fb4.Enabled = false;
                    fb4.Visible = true;
                }
            }

            // The scale's left edge at x = 32 is the same position that ViewResult's mapping gives
            // for a -100 dBm reading.
            scale = CreateScale(32, 160, 606, 11, 5, 0, -100, 10);
            scindi = CreatePicFromFile("sc1indi", "mutato.bmp", 24, 160);
            fb1.Click += new EventHandler(fb1_Click);
            fb1.Visible = true;

            // Durations under 60 show one reading on the scale, and longer ones show the bar graph
            // with statistics. In the graph layout fb1 becomes the list button but stays disabled
            // in live mode until ViewResult has produced bins.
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
                {
                    measstatt.Visible = true;
                }
                else {
                    measstatt.Visible = false;
                }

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

                scale.Visible = true;
                scindi.Visible = false;
                measstatb.Visible = false;

                bv = 0;
            }
            else
            {
                fb1.Text = txt.GetText(txt.LISTSTR);
                if (MRD == 0)
                {
                    fb1.Enabled = false;
                }
                else {
                    fb1.Enabled = true;
                }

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
                {
                    measstatb.Visible = true;

                }
                else {
                    measstatb.Visible = false;
                }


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
                scale.Visible = false;
                scindi.Visible = false;
                measstatt.Visible = false;

                // The graph box is drawn and the cursor handler attached only in the bar layout,
                // and bv records that both have been done.
                drawboxrange();
                MeasForm.gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);
                ShowCursor();
                bv = 1;
            }
            // Label texts must be filled before a replayed result is shown, and InitLevelCmd must
            // run before any command can be sent.
            parameter_kiir();
            InitLevelCmd(MsgWin.Hwnd);
            // For a loaded result ViewResult reads everything from resultarray instead of LRes,
            // because no reply has arrived.
            if (MRD == 1 || MRD == 2)
            {
                ViewResult();
            }


            // MakeDoc runs last because it reads resultarray, which loadResBin filled, and it ends
            // by calling esc_Click.
            if (MRD == 2)
            {
                MakeDoc();
            }
        }



       /// <summary>
       /// Fills var.document with a setup table of five rows (title, input, impedance, duration,
       /// filter) and a result table, then calls docprscreen and invokes esc_Click with null
       /// arguments. Row and column indexes are fixed; a setting with no matching case leaves its
       /// value cell null.
       /// </summary>
       private void MakeDoc()
        {
            // New arrays are allocated on each call, so no text from an earlier document is left
            // behind.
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
           
            var.document.SetupStr[0, 0] = txt.GetText(txt.WIDEBANDNOISESTR);

            var.document.SetupStr[1, 0] = txt.GetText(txt.INPUTSTR);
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
     
            // The "0 " format gives an integer with a trailing space before the unit text, for
            // example 100 becomes "100 " followed by OHMSTR.
            var.document.SetupStr[2, 1] = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
            
          
            var.document.SetupStr[3, 0] = txt.GetText(txt.DURATIONSTR);

            // Same value-to-text table as parameter_kiir, but here it also covers durations of 60
            // and above, because the document is built for both layouts.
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
           
            var.document.SetupStr[4, 0] = txt.GetText(txt.FILTERSTR);
            switch (SzVar.g_filter)
            {
                case 0:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.PSOPHOMETRICSTR);
                    break;
                case 1:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.FLAT31KHZSTR);
                    break;
                case 2:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.ADSLSTR);
                    break;
                case 3:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.ADSL2PLUSSTR);
                    break;
                case 4:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.VDSL1STR);
                    break;
                case 5:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.VDSL2_8STR);
                    break;
                case 6:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.VDSL2_12STR);
                    break;
                case 7:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.VDSL2_17STR);
                    break;
                case 8:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.VDSL2_35STR);
                    break;
                case 9:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.NONESTR);
                    break;
                case 10:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.GFAST_106STR);
                    break;
                case 11:
                    var.document.SetupStr[4, 1] = txt.GetText(txt.GFAST_212STR);
                    break;
            }


            var.document.ResultStr[0, 0] = "<<<1";

            // For short durations the document holds only the single reading from
            // resultarray[100]. ResultStr puts the header in row 1 and the value in row 2, while
            // CsvResultStr uses rows 0 and 1.
            if (SzVar.g_duration < 60)
            {
                var.document.ResultStr[1, 0] = txt.GetText(txt.WIDEBANDNOISESTR)+"(" + txt.GetText(txt.DBMSTR) +")";
                var.document.CsvResultStr[0, 0] = txt.GetText(txt.WIDEBANDNOISESTR) + "(" + txt.GetText(txt.DBMSTR) + ")";
                var.document.ResultStr[2, 0] = resultarray[100].ToString("0.0");
                var.document.CsvResultStr[1, 0] = resultarray[100].ToString("0.0");
            }
            else
            {
                int a;
                // resultarray[102] is the index of the last bin filled, so adding 1 gives the
                // number of rows. For example, a saved index of 59 gives 60 rows.
                int count = (int)(1 + resultarray[102]);
                // Time labels give the end of each bin. Each bin lasts duration / 60 seconds,
                // which is duration / 3600 minutes, both with integer division. For example, with
                // 7200 each bin is 2 minutes and the labels are 2, 4, 6 and so on; with 300 each
                // bin is 5 seconds and the labels are 5, 10, 15 and so on.
                if (SzVar.g_duration > 1800)
                {
                    for (a = 1; a <= count;a++)
                    {
                        if (a == 1)
                        {
                            var.document.ResultStr[1, 0] = txt.GetText(txt.TIMESTR) + "(" + txt.GetText(txt.MINUTESTR) + ")";
                        }
                        // ResultStr rows are one lower than CsvResultStr rows because row 1 of
                        // ResultStr holds the column headers.
                        var.document.ResultStr[a+1, 0] = ((SzVar.g_duration / 60 / 60) * a).ToString("0");
                        var.document.CsvResultStr[a , 0] = ((SzVar.g_duration / 60 / 60) * a).ToString("0");
                    }
                }
                else
                {
                    for (a = 1; a <= count; a++)
                    {
                        if (a == 1)
                        {
                            var.document.ResultStr[1, 0] = txt.GetText(txt.TIMESTR) + "(" + txt.GetText(txt.SECONDSTR) + ")";
                        }
                        var.document.ResultStr[a+1, 0] = ((SzVar.g_duration / 60) * a).ToString("0");
                        var.document.CsvResultStr[a , 0] = ((SzVar.g_duration / 60) * a).ToString("0");
                    }
                }
                // Column 1 holds the bin means. Bin a - 1 goes in the row labelled with the end
                // time of that bin.
                for (a = 1; a <=count;a++)
                {
                    if (a == 1)
                    {
                        var.document.ResultStr[1, 1] = txt.GetText(txt.WIDEBANDNOISESTR) + "(" + txt.GetText(txt.DBMSTR) + ")";
                    }
                    var.document.ResultStr[a + 1, 1] = resultarray[a-1].ToString("0.0");
                    var.document.CsvResultStr[a , 1] = resultarray[a-1].ToString("0.0");
                }
            }
            // The document must be complete before docprscreen runs. esc_Click is called directly,
            // without a real sender or event.
            docprscreen();
            esc_Click(null, null);
        }

        /// <summary>
        /// Draws the axes for the current duration and blanks the graph with a 600-point series of
        /// -1000. Cmin and Cmax equal one bin width and the whole duration in the axis unit:
        /// seconds up to 1800 and minutes above it. The two range arguments passed in are Cmin and
        /// Cmax times 1000.
        /// </summary>
        void drawboxrange()
        {
            short[] data = new short[600];
            // Only these eleven durations draw a box and set the cursor values. Any other value of
            // 60 or more leaves the graph box undrawn and Cmin, Cmax, C_num and Cl unchanged.
            switch (SzVar.g_duration)
            {
                case 60:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.SECONDSTR), txt.GetText(txt.DBMSTR), 1000, 60000, -100, 0, 6, 0, 1);
                    Cmin = 1;
                    Cmax = 60;
                    C_num = 60;
                    Cl = 12;
                    break;

                case 300:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.SECONDSTR), txt.GetText(txt.DBMSTR), 5000, 300000, -100, 0, 6, 0, 1);
                    Cmin = 5;
                    Cmax = 300;
                    C_num = 60;
                    Cl = 12;
                    break;

                case 600:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.SECONDSTR), txt.GetText(txt.DBMSTR), 10000, 600000, -100, 0, 6, 0, 1);
                    Cmin = 10;
                    Cmax = 600;
                    C_num = 60;
                    Cl = 12;
                    break;

                case 1800:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.SECONDSTR), txt.GetText(txt.DBMSTR), 30000, 1800000, -100, 0, 6, 0, 1);
                    Cmin = 30;
                    Cmax = 1800;
                    C_num = 60;
                    Cl = 12;
                    break;

                // From 3600 upward the axis switches to minutes, so 3600 seconds gives Cmin 1 and
                // Cmax 60, the same numbers as the 60-second case.
                case 3600:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MINUTESTR), txt.GetText(txt.DBMSTR), 1000, 60000, -100, 0, 6, 0, 1);
                    Cmin = 1;
                    Cmax = 60;
                    C_num = 60;
                    Cl = 13;
                    break;

                case 7200:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MINUTESTR), txt.GetText(txt.DBMSTR), 2000, 120000, -100, 0, 6, 0, 1);
                    Cmin = 2;
                    Cmax = 120;
                    C_num = 60;
                    Cl = 13;
                    break;

                case 14400:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MINUTESTR), txt.GetText(txt.DBMSTR), 4000, 240000, -100, 0, 6, 0, 1);
                    Cmin = 4;
                    Cmax = 240;
                    C_num = 60;
                    Cl = 13;
                    break;

                case 28800:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MINUTESTR), txt.GetText(txt.DBMSTR), 8000, 480000, -100, 0, 6, 0, 1);
                    Cmin = 8;
                    Cmax = 480;
                    C_num = 60;
                    Cl = 13;
                    break;

                case 43200:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MINUTESTR), txt.GetText(txt.DBMSTR), 12000, 720000, -100, 0, 6, 0, 1);
                    Cmin = 12;
                    Cmax = 720;
                    C_num = 60;
                    Cl = 13;
                    break;

                case 86400:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MINUTESTR), txt.GetText(txt.DBMSTR), 24000, 1440000, -100, 0, 6, 0, 1);
                    Cmin = 24;
                    Cmax = 1440;
                    C_num = 60;
                    Cl = 13;
                    break;

                case 172800:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MINUTESTR), txt.GetText(txt.DBMSTR), 48000, 2880000, -100, 0, 6, 0, 1);
                    Cmin = 48;
                    Cmax = 2880;
                    C_num = 60;
                    Cl = 13;
                    break;

                case 259200:
                    DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MINUTESTR), txt.GetText(txt.DBMSTR), 72000, 4320000, -100, 0, 6, 0, 1);
                    Cmin = 72;
                    Cmax = 4320;
                    C_num = 60;
                    Cl = 13;
                    break;
            }

            // Every point is set far below the -100 dBm axis floor, so the series drawn over
            // 0..599 shows an empty graph. CPos is then reset to the first bin.
            for (int i = 0; i < 600;i++)
            {
                data[i] = -1000;
            }
            DrawGraph(data, Const.BLUEPEN, true, 0, 599);
            CPos = 0;
        }

        /// <summary>
        /// In the loaded modes nothing is saved, so opening a result file does not pass its
        /// settings on to SaveSetupP(120).
        /// </summary>
        protected override void SaveSetup()
        {
            if (MRD == 0)
            {
                SaveSetupP(120);
            }
        }

        /// <summary>
        /// Builds a two-column table of bin end times and bin means from resultarray and shows it
        /// in a NumRes dialog. The row count and time values follow the same rules as MakeDoc.
        /// </summary>
        void fb1_Click(object sender, EventArgs e)
        {
            int num;
            string[] r = new string[61];
            string[] l = new string[61];
            string[] c = new string[2];
            
            // The time unit of the first column follows the same 1800-second limit as drawboxrange
            // and MakeDoc.
            if (SzVar.g_duration > 1800)
            {
                c[0] = txt.GetText(txt.TIMESTR) + " [" + txt.GetText(txt.MINUTESTR) + "]";
            }
            else
            {
                c[0] = txt.GetText(txt.TIMESTR) + " [" + txt.GetText(txt.SECONDSTR) + "]";
            }
            c[1] = txt.GetText(txt.LEVELSTR) + " [" + txt.GetText(txt.DBMSTR) + "]";


            // At most 61 rows, which matches the size of r and l, because resultarray[102] only
            // holds bin indexes up to 60.
            int count = (int)(1 + resultarray[102]);


            for (num = 1; num <= count; num++)
            {
                if (SzVar.g_duration > 1800)
                {
                    r[num - 1] = ((SzVar.g_duration / 60 / 60) * num).ToString("0");
                }
                else
                {
                    r[num - 1] = ((SzVar.g_duration / 60) * num).ToString("0");
                }
                l[num - 1] = resultarray[num - 1].ToString("0.0");
            }
            // The arrays are passed by ref. The dialog is modal, so the method returns only after
            // it closes.
            NumRes f = new NumRes(txt.GetText(txt.LISTSTR), ref c, ref r, ref l);
            f.ShowDialog();
            f = null;
        }


        /// <summary>
        /// Opens the filter dialog for the current option set. It then makes impedance and input
        /// agree with the chosen filter, refreshes the labels and clears the result, because the
        /// old reading no longer matches the setup.
        /// </summary>
        void fb2_Click(object sender, EventArgs e)
        {
            if (var.options.GFast == false)
            {
                FilterSetup f = new FilterSetup();

                f.ShowDialog();
                f = null;
            }
            else
            {
                GFilterSetup gf = new GFilterSetup();
                gf.ShowDialog();
                gf = null;
            }
            // Filters 0 and 1 always force 600 ohms and turn input 2 into input 0. For example,
            // going from ADSL at 100 ohms to filter 1 gives 600 ohms.
            if (SzVar.g_filter < 2)
            {
                SzVar.g_impedance = 600;
                if (SzVar.g_input == 2)
                {
                    SzVar.g_input = 0;
                }
            }
            // Moving from filter 0 or 1 to any higher filter changes a 600 ohm setting back to
            // 100. Any other impedance is kept.
            if (SzVar.g_filter > 1)
            {
                if (SzVar.g_impedance == 600)
                {
                    SzVar.g_impedance = 100;
                }
            }

            parameter_kiir();
            ClearResult();
        }

        /// <summary>
        /// Opens the input dialog and then refreshes the labels and clears the result. With GFast
        /// off, the dialog gets 1 for filters 0 and 1 and 0 for all others.
        /// </summary>
        void fb3_Click(object sender, EventArgs e)
        {
            if (var.options.GFast == false)
            {
                int levarr;
                if (SzVar.g_filter < 2)
                {
                    levarr = 1;
                }
                else
                {
                    levarr = 0;
                }


                InputSetup o = new InputSetup(levarr);

                o.ShowDialog();
                o = null;
            }
            else
            {
                GInputSetup go = new GInputSetup();
                go.ShowDialog();
                go = null;
            }
            parameter_kiir();
            ClearResult();
        }

        /// <summary>
        /// Opens the impedance dialog, passing 2 for filters 0 and 1 and 1 for all others. It then
        /// refreshes the labels and discards the result.
        /// </summary>
        void fb4_Click(object sender, EventArgs e)
        {
            int type;
            if (SzVar.g_filter < 2)
            {
                type = 2;
            }
            else
            {
                type = 1;
            }
            ImpSetup imp = new ImpSetup(type);
            imp.ShowDialog();
            imp = null;

            parameter_kiir();
            ClearResult();
        }

        /// <summary>
        /// After the duration dialog closes, switches between the single-reading layout and the bar
        /// layout to match the new duration, and rebuilds or removes the graph box as needed. It is
        /// reachable only in live mode, because the constructor disables fb5 otherwise.
        /// </summary>
        void fb5_Click(object sender, EventArgs e)
        {
            DurationSetup d = new DurationSetup();

            d.ShowDialog();
            d = null;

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
                scale.Visible = true;
                scindi.Visible = false;
                measstatb.Visible = false;
                // When the graph box exists, it and its cursor are removed and bv is reset, so
                // that ClearResult no longer draws into it.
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
                // fb1 stays disabled in live mode until ViewResult has produced bins. ClearResult
                // at the end of this method also disables it.
                if (MRD == 0)
                {
                    fb1.Enabled = false;
                }
                else {
                    fb1.Enabled = true;
                }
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
                scale.Visible = false;
                scindi.Visible = false;
                measstatt.Visible = false;
                // An existing box is disposed before drawboxrange so that axes for the new
                // duration replace the old ones. The MouseDown handler is attached again on each
                // switch into the bar layout.
                if (bv == 1)
                {
                    DrawXYGraphBoxdispose();
                    DelCursor();
                }
                drawboxrange();
                MeasForm.gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);
                ShowCursor();
                bv = 1;
            }
            parameter_kiir();
            ClearResult();
        }

        /// <summary>
        /// Writes the current input, impedance and filter into both label sets and the duration
        /// into DL5B, then resizes each label through SetLabelSize. An input or filter value with
        /// no case leaves the earlier text in place.
        /// </summary>
        void parameter_kiir()
        {
            switch (SzVar.g_input)
            {
                case 0:
                    DL2B.Text = txt.GetText(txt.TERMINATEDSTR);
                    SetLabelSize(DL2B);
                    ML1B.Text = txt.GetText(txt.TERMINATEDSTR);
                    SetLabelSize(ML1B);
                    break;
                case 1:
                    DL2B.Text = txt.GetText(txt.UNTERMINATEDSTR);
                    SetLabelSize(DL2B);
                    ML1B.Text = txt.GetText(txt.UNTERMINATEDSTR);
                    SetLabelSize(ML1B);
                    break;
                case 2:
                    DL2B.Text = txt.GetText(txt.HIGH_IMP_PROBESTR);
                    SetLabelSize(DL2B);
                    ML1B.Text = txt.GetText(txt.HIGH_IMP_PROBESTR);
                    SetLabelSize(ML1B);
                    break;
            }
            // Impedance is shown as SzVar holds it. StartMeas may send a different value for
            // inputs 1 and 2.
            DL3B.Text = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
            SetLabelSize(DL3B);
            ML2B.Text = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
            SetLabelSize(ML2B);

            switch (SzVar.g_filter)
            {
                case 0:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.PSOPHOMETRICSTR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 1:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.FLAT31KHZSTR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 2:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.ADSLSTR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 3:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.ADSL2PLUSSTR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 4:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.VDSL1STR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 5:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.VDSL2_8STR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 6:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.VDSL2_12STR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 7:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.VDSL2_17STR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 8:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.VDSL2_35STR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 9:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.NONESTR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 10:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.GFAST_106STR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
                case 11:
                    DL4B.Text = ML3B.Text = txt.GetText(txt.GFAST_212STR);
                    SetLabelSize(DL4B);
                    SetLabelSize(ML3B);
                    break;
            }
            // Only durations under 60 have text here, since DL5B appears only in the
            // single-reading layout. All others get a blank.
            switch (SzVar.g_duration)
            {
                case 0:
                    DL5B.Text = txt.GetText(txt.CONTINOUSSTR);
                    SetLabelSize(DL5B);
                    break;
                case 1:
                    DL5B.Text = txt.GetText(txt.SEC1STR);
                    SetLabelSize(DL5B);
                    break;
                case 5:
                    DL5B.Text = txt.GetText(txt.SEC5STR);
                    SetLabelSize(DL5B);
                    break;
                case 10:
                    DL5B.Text = txt.GetText(txt.SEC10STR);
                    SetLabelSize(DL5B);
                    break;
                case 30:
                    DL5B.Text = txt.GetText(txt.SEC30STR);
                    SetLabelSize(DL5B);
                    break;
                default:
                    DL5B.Text = " ";
                    SetLabelSize(DL5B);
                    break;
            }
        }


        /// <summary>
        /// Fills the shared LevelCmd from the current setup and sends it. The sequence number goes
        /// up on each start, and RespondToMessage uses it to ignore replies meant for an earlier
        /// command.
        /// </summary>
        public override void StartMeas()
        {
            LevelCmd.sn++;
            LevelCmd.meas = 3;

            // With GFast off, input 2 sends 150 and input 1 sends 4000. With GFast on, input 2
            // sends 100 and input 1 sends the configured value. In all other cases g_impedance is
            // cast to short.
            if (var.options.GFast == false)
            {
                if (SzVar.g_input == 2)
                {
                    LevelCmd.imped = 150;
                }
                else
                {
                    if (SzVar.g_input == 1)
                    {
                        LevelCmd.imped = 4000;
                    }
                    else
                    {
                        LevelCmd.imped = (short)SzVar.g_impedance;
                    }
                }
            }
            else
            {
                if (SzVar.g_input == 2)
                {
                    LevelCmd.imped = 100;
                }
                else
                {
                    LevelCmd.imped = (short)SzVar.g_impedance;
                }
            }
            LevelCmd.level = 0;
            // Each filter index sets freq, step and num. Only filter 0 uses num 1, and only filter
            // 1 uses a non-zero freq. A value outside 0..11 leaves these three fields as the
            // previous command set them.
            switch (SzVar.g_filter)
            {
                case 0:
                    LevelCmd.freq = 0;
                    LevelCmd.step = 0;
                    LevelCmd.num = 1;
                    break;
                case 1:
                    LevelCmd.freq = 600;
                    LevelCmd.step = 6800;
                    LevelCmd.num = 0;
                    break;
                case 2:
                    LevelCmd.freq = 0;
                    LevelCmd.step = 2200000;
                    LevelCmd.num = 0;
                    break;
                case 3:
                    LevelCmd.freq = 0;
                    LevelCmd.step = 4400000;
                    LevelCmd.num = 0;
                    break;
                case 4:
                    LevelCmd.freq = 0;
                    LevelCmd.step = 24000000;
                    LevelCmd.num = 0;
                    break;
                case 5:
                    LevelCmd.freq = 0;
                    LevelCmd.step = 17000000;
                    LevelCmd.num = 0;
                    break;
                case 6:
                    LevelCmd.freq = 0;
                    LevelCmd.step = 24000000;
                    LevelCmd.num = 0;
                    break;
                case 7:
                    LevelCmd.freq = 0;
                    LevelCmd.step = 34000000;
                    LevelCmd.num = 0;
                    break;
                case 8:
                    LevelCmd.freq = 0;
                    LevelCmd.step = 70000000;
                    LevelCmd.num = 0;
                    break;
                // Filter 9 sends a different step value depending on the option set. With GFast on
                // it matches filter 11.
                case 9:
                    if (var.options.GFast == false)
                    {
                        LevelCmd.freq = 0;
                        LevelCmd.step = 70000000;
                        LevelCmd.num = 0;
                    }
                    else
                    {
                        LevelCmd.freq = 0;
                        LevelCmd.step = 424000000;
                        LevelCmd.num = 0;
                    }
                    break;
                case 10:
                    LevelCmd.freq = 0;
                    LevelCmd.step = 212000000;
                    LevelCmd.num = 0;
                    break;
                case 11:
                    LevelCmd.freq = 0;
                    LevelCmd.step = 424000000;
                    LevelCmd.num = 0;
                    break;
            }
            LevelCmd.smode = 1;
            LevelCmd.rep = 1000;
            LevelCmd.rxgain = -1;
            LevelCmd.txfreq = 0;
            LevelCmd.tximped = 0;
            SendMeasCmd(LevelCmd);
        }

        /// <summary>
        /// Starts or stops a live run depending on MeasRunning. While a run is active the setup
        /// buttons are locked, so the parameters cannot change under a running measurement.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            if (MeasRunning == false)
            {
                // The old result is cleared before the command is sent, so no bins or readings
                // from the previous run mix with the new one.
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
            else
            {
                // The stop branch sends MeasCmd with cmd set to 1. The same stop sequence is
                // repeated in ViewResult and SaveResultBin.
                MeasCmd.cmd = 1;
                SendMeasCmd(MeasCmd);
                startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                MeasRunning = false;
                measstatt.Text = txt.GetText(txt.START_WITHSTSPSTR);
                SetLabelSize(measstatt);
                measstatb.Text = txt.GetText(txt.START_WITHSTSPSTR);
                SetLabelSize(measstatb);
                fb2.Enabled = true;
                fb3.Enabled = true;
                // fb4 is enabled again only when GFast is off, the same condition under which the
                // constructor wired it.
                if (var.options.GFast == false)
                {
                    fb4.Enabled = true;
                }
                fb5.Enabled = true;
            }
        }

        /// <summary>
        /// Resets the result state: the flags, the save and list buttons, all four bin arrays and
        /// the value and statistic labels. In the bar layout it also blanks the graph and moves the
        /// cursor back to bin 0.
        /// </summary>
        void ClearResult()
        {
            short i;
            short[] data = new short[600];
            Resultready = false;
            ValidRes = false;
            ResultNotSaved = true;
            saveButton.Enabled = false;
            fb1.Enabled = false;
            // All 61 bin slots are cleared, so the next run's averages start from zero sums and
            // zero counts.
            for (i = 0; i < 61; i++)
            {
                bar[i] = 0;
                bar_db[i] = 0;
                bar_szum[i] = 0;
                bar_res[i] = 0;
            }
            DL6B.Text = "";
            SetLabelSize(DL6B);
            DL1A.Text = "";
            SetLabelSize(DL1A);
            scindi.Visible = false;
            ML4B.Text = "";
            SetLabelSize(ML4B);
            ML5B.Text = "";
            SetLabelSize(ML5B);
            ML6B.Text = "";
            SetLabelSize(ML6B);

            // Redraws only when bv is 1, because only then does a graph box exist to draw into.
            if (bv == 1)
            {
                for (i = 0; i < 600; i++)
                {
                    data[i] = -1000;
                }
                DrawGraph(data, Const.BLUEPEN, true, 0, 599);
                CPos = 0;
                DrawResultCursor();
            }
        }

        /// <summary>
        /// Shows either the live reply in LRes or the stored values in resultarray. In the bar
        /// layout it also adds the live reading to its time bin and keeps resultarray in step. It
        /// stops a live run once the elapsed time reaches a non-zero duration.
        /// </summary>
        void ViewResult()
        {
            int resp, t, i, count;
            double dr, d;



            // The duration picks the layout here, as it does in the constructor and fb5_Click.
            if (SzVar.g_duration < 60)
            {
                if (MRD == 0)
                {
                    // The raw value is divided by 100 to give dBm. Then 10·log10(600 / impedance)
                    // is added, which is about 7.8 at 100 ohms and 0 at 600. Input 2 adds a
                    // further 15.
                    d = (LRes.Res.data[0]) / 100.0;
                    dr = d + 10 * Math.Log10(600.0 / SzVar.g_impedance);
                    if (SzVar.g_input == 2)
                    {
                        dr += 15;
                    }
                    resultarray[100] = dr;
                }
                else
                {
                    // In the loaded modes the value already stored by the live path is shown as it
                    // is, with no correction applied again.
                    dr = resultarray[100];
                }

                DL1A.Text = (dr).ToString("0.0 ");
                SetLabelSize(DL1A);
                // The value is clamped to the scale range of -100 to 10 only for placing the
                // indicator. DL1A already shows the unclamped number.
                if (dr > 10)
                {
                    dr = 10;
                }
                if (dr < -100)
                {
                    dr = -100;
                }

                // The value is mapped linearly to an x position: -100 gives 32 and 10 gives 637.
                // For example, -40 gives -220 + 582 = 362, and the image is placed 8 pixels left
                // of that at 354.
                resp = (int)(dr * 5.5 + 582);
                scindi.Location = new Point(resp - 8, 160);
                scindi.Visible = true;
                if (MRD == 0)
                {
                    // The reply index is divided by 1000 with integer division. The result is the
                    // elapsed value shown by SecToString and compared with g_duration.
                    t = LRes.Res.index;
                    t = t / 1000;
                    resultarray[101] = t;
                }
                else
                {
                    t = (int)resultarray[101];
                }
                DL6B.Text = SecToString(t);
                SetLabelSize(DL6B);
                // Automatic stop applies only to live runs with a non-zero duration. Replayed
                // results never send a command.
                if (t >= SzVar.g_duration && SzVar.g_duration != 0 && MRD == 0)
                {
                    MeasCmd.cmd = 1;
                    SendMeasCmd(MeasCmd);
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    MeasRunning = false;
                    measstatt.Text = txt.GetText(txt.START_WITHSTSPSTR);
                    SetLabelSize(measstatt);
                    measstatb.Text = txt.GetText(txt.START_WITHSTSPSTR);
                    SetLabelSize(measstatb);
                    fb2.Enabled = true;
                    fb3.Enabled = true;
                    if (var.options.GFast == false)
                    {
                        fb4.Enabled = true;
                    }
                    fb5.Enabled = true;
                }
            }
            else
            {
                // count is the number of seconds in each bin, so every duration is split into 60
                // bins. For example, 600 gives 10 seconds per bin.
                count = SzVar.g_duration / 60;
                if (MRD == 0)
                {
                    d = (LRes.Res.data[0]) / 100.0;
                    dr = d + 10 * Math.Log10(600.0 / SzVar.g_impedance);
                    if (SzVar.g_input == 2)
                    {
                        dr += 15;
                    }
                    t = LRes.Res.index;
                    t = t / 1000;
                    resultarray[101] = t;
                    // Each reading is added to bin t / count, and that bin's mean is worked out
                    // again at once. For example, with count 10 and t = 37, the readings -50 and
                    // -52 both land in bin 3, which then holds -51.
                    bar_szum[t / count] += dr;
                    bar_db[t / count] += 1;
                    bar_res[t / count] = bar_szum[t / count] / bar_db[t / count];
                    // The current bin index is saved so that MakeDoc, fb1_Click and a reloaded
                    // result know how many bins hold data.
                    resultarray[102] = t / count;
                    // All 61 means are copied into resultarray on each reply, so its slots 0 to 60
                    // always match bar_res.
                    for (i = 0; i < 61; i++)
                    {
                        resultarray[i] = bar_res[i];
                    }
                }
                else
                {
                    // Replay reads the elapsed time and the bin means back from the same slots
                    // that the live path writes.
                    t = (int)resultarray[101];
                    for (i = 0; i < 61; i++)
                    {
                        bar_res[i] = resultarray[i];
                    }
                }

                // Bar heights come from means clamped to -100..0 as 200 + 2·dB, which gives 0 to
                // 200. For example, -40 gives 120. Empty bins with a mean of 0 get the full
                // height.
                for (i = 0; i < 61; i++)
                {
                    dr = bar_res[i];
                    if (dr > 0)
                    {
                        dr = 0;
                    }
                    if (dr < -100)
                    {
                        dr = -100;
                    }
                    bar[i] = (short)(200 + 2 * dr);
                }
                // The current bin index is passed along with the heights.
                DrawBar(bar, new SolidBrush(Const.BLUECOLOR), (short)(t / count));

                // Statistics cover bins 0 to t / count only, so bins not yet reached are left out.
                // min and max start from bin 0 rather than from fixed limits.
                double min, max;
                double sum = 0;
                min = bar_res[0];
                max = bar_res[0];
                for (i = 0; i < (t / count) + 1; i++)
                {
                    sum += bar_res[i];
                    if (bar_res[i] > max)
                    {
                        max = bar_res[i];
                    }
                    if (bar_res[i] < min)
                    {
                        min = bar_res[i];
                    }
                }
                // After the loop, i equals the number of bins used. For example, bins 0 to 2
                // holding -50, -52 and -48 give i = 3, an average of -50, a minimum of -52 and a
                // maximum of -48.
                sum /= i;
                ML4B.Text = sum.ToString("0.0 ") + txt.GetText(txt.DBMSTR);
                SetLabelSize(ML4B);
                ML5B.Text = min.ToString("0.0 ") + txt.GetText(txt.DBMSTR);
                SetLabelSize(ML5B);
                ML6B.Text = max.ToString("0.0 ") + txt.GetText(txt.DBMSTR);
                SetLabelSize(ML6B);

                Resultready = true;
                // The cursor follows the newest bin.
                CPos = t / count;
                DrawResultCursor();
                if (t >= SzVar.g_duration && SzVar.g_duration != 0 && MRD == 0)
                {
                    MeasCmd.cmd = 1;
                    SendMeasCmd(MeasCmd);
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    MeasRunning = false;
                    measstatt.Text = txt.GetText(txt.START_WITHSTSPSTR);
                    SetLabelSize(measstatt);
                    measstatb.Text = txt.GetText(txt.START_WITHSTSPSTR);
                    SetLabelSize(measstatb);
                    fb2.Enabled = true;
                    fb3.Enabled = true;
                    if (var.options.GFast == false)
                    {
                        fb4.Enabled = true;
                    }
                    fb5.Enabled = true;
                }
                // Once bins exist, the list button is enabled in both live and loaded modes.
                // ClearResult disables it again.
                fb1.Enabled = true;
            }
        }


        /// <summary>
        /// Reads every pending reply from GetMeasRes until it returns 0, so a backlog is emptied in
        /// one call. Replies are parsed only while a run is active; otherwise they are read and
        /// dropped.
        /// </summary>
        public override void RespondToMessage(int x, int y)
        {
            int res;
            while ((res = GetMeasRes(ref measresbuf)) != 0)
            {
                if (MeasRunning == true)
                {
                    LRes.Res = ReadStruct<LevelRes.levelresstruct>(measresbuf);
                    // Only replies whose res field is 8 and whose sequence number matches the last
                    // sent LevelCmd update the display. Replies to an earlier command are ignored.
                    if (LRes.Res.res == 8)
                    {
                        if (LevelCmd.sn == LRes.Res.sn)
                        {
                            ViewResult();
                            ValidRes = true;
                            ResultNotSaved = true;
                            saveButton.Enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops any running measurement with the same steps as the stop branch of startstop_Click,
        /// then writes the file through SRB and returns true whatever SRB does.
        /// </summary>
        protected override bool SaveResultBin(string filenev)
        {
            MeasCmd.cmd = 1;
            SendMeasCmd(MeasCmd);
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            MeasRunning = false;
            measstatt.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(measstatt);
            measstatb.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(measstatb);
            fb2.Enabled = true;
            fb3.Enabled = true;
            if (var.options.GFast == false)
            {
                fb4.Enabled = true;
            }
            fb5.Enabled = true;

            SRB(filenev);
            return true;
        }

    }
}
