/*
 * Runs an echo test that measures level against time and shows it as a 501-point trace from 0 to
 * 2500 ms and −90 to 0 dB. The constructor picks a mode from var.dir_type: a new measurement, or a
 * saved .res result loaded for changing or viewing. Start/stop sends a level command with a fresh
 * sequence number. RespondToMessage accepts only the result that carries that number and hands it
 * to ViewResult, which fills resultarray, draws the trace and finds the peak. The list dialog, the
 * saved file and the print document all read resultarray.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class Echo : LevelMeasForm
    {
        protected LevelRes LRes = new LevelRes();

        private Label DL1A, DL1B, ML1A, ML2A, measstat;

        public Echo()
        {
            var.measid = 122;
            short[] values = new short[600];
            Name = "echo";
            HeadMenu.Text = txt.GetText(txt.ECHOTESTSTR);
            Resultready = false;
            InitCursor(0);
            ValidRes = false;
            ResultNotSaved = true;
            // ------
            MRD = 0;
            // MRD ends as 0 for a new result, 1 for modify or 2 for view. If loadResBin fails, MRD
            // stays 0, so the form falls back to a fresh measurement.
            switch (var.dir_type)
            {
                case 1: //new result
                    MRD = 0;
                    break;
                case 0: //modify result
                    if (loadResBin(var.dir_filename + ".res")) MRD = 1;
                    break;
                case 2: //view result
                    if (loadResBin(var.dir_filename + ".res")) MRD = 2;
                    break;
            }
            // ------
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
            DL1A = CreateLabel1("dl1b", 14f,
                txt.GetText(txt.MAXSTR) + "   :    " + txt.GetText(txt.MSECSTR), (byte) 0, 100,
                356);
            DL1B = CreateLabel1("dl1b", 14f, txt.GetText(txt.DBSTR), (byte) 2, 430, 356);
            ML1A = CreateLabel1("ml1a", 14f,
                txt.GetText(txt.IMPEDANCESTR) + " : " + txt.GetText(txt.OHM600STR), (byte) 0, 100, 380);
            ML2A = CreateLabel1("ml2a", 14f, txt.GetText(txt.LINESTR) + " : " + txt.GetText(txt.L1STR),
                (byte) 0, 400, 380);
            measstat = CreateLabel("msa", 14f, txt.START_WITHSTSPSTR, (byte) 1, 334, 404);
            fb2.Click += fb2_Click;
            fb2.Text = txt.GetText(txt.LISTSTR);
            // fb2 opens the list dialog. In new mode it stays disabled until a valid result
            // arrives, and RespondToMessage then enables it.
            if (MRD == 0)
            {
                fb2.Enabled = false;
                fb2.Visible = true;
                measstat.Visible = true;
            }
            else
            {
                fb2.Enabled = true;
                fb2.Visible = true;
                measstat.Visible = false;
            }
            DrawXYGraphBox(94, 74, 501, 240, txt.GetText(txt.MSECSTR), txt.GetText(txt.DBSTR), 0, 2500000, -90,
                0, 10, 0, (byte) 1);
            // These cursor settings match the graph box. There are 501 points over 0 to 2500 ms,
            // so each step is 2500/500 = 5 ms, the same spacing used by every time column below.
            Cmin = 0.0;
            Cmax = 2500.0;
            C_num = 501;
            Cl = 2.0;
            // Every point is set to −1000 to draw the empty trace. ClearResult draws this same
            // cleared state.
            for (int i = 0; i < 501; i++) values[i] = -1000;
            DrawGraph(values, Const.GRAPHRESULTPEN, true, 0, 500);
            CPos = 0.0;
            gresb.MouseDown += Cgresb_MouseDown;
            ShowCursor();
            InitLevelCmd(MsgWin.Hwnd);
            // A loaded result is drawn at once. In view mode the print document is also built
            // straight away.
            if ((MRD == 1) || (MRD == 2)) ViewResult();
            if (MRD == 2) MakeDoc();
        }

        /// <summary>
        /// Fills var.document for printing and CSV export. In ResultStr, row 0 holds a marker and
        /// row 1 the headings, so sample l goes to row l+2. CsvResultStr has no marker row, so
        /// sample l goes to row l+1. For example, l = 100 gives time 500 and the value from
        /// resultarray[100].
        /// </summary>
        private void MakeDoc()
        {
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
            var.document.SetupStr[0, 0] = txt.GetText(txt.ECHOTESTSTR);
            var.document.SetupStr[1, 0] = txt.GetText(txt.IMPEDANCESTR) + " : " +
                                          txt.GetText(txt.OHM600STR);
            var.document.ResultStr[0, 0] = "<<<" + 1;
            var.document.ResultStr[1, 0] = txt.GetText(txt.TIMESTR) + "(" + txt.GetText(txt.MSECSTR) + ")";
            var.document.ResultStr[1, 1] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
            var.document.CsvResultStr[0, 0] = txt.GetText(txt.TIMESTR) + "(" + txt.GetText(txt.MSECSTR) + ")";
            var.document.CsvResultStr[0, 1] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
            for (int l = 0; l < 501; l++)
            {
                double d = 5 * l;
                var.document.ResultStr[l + 2, 0] = d.ToString("0");
                var.document.ResultStr[l + 2, 1] = resultarray[l].ToString("0.0");
                var.document.CsvResultStr[l + 1, 0] = d.ToString("0");
                var.document.CsvResultStr[l + 1, 1] = resultarray[l].ToString("0.0");
            }
            // ------
            docprscreen();
            // The form is closed through the escape handler after the document has been printed,
            // so view mode does not stay open on screen.
            esc_Click(null, null);
        }

        protected override void SaveSetup()
        {
            // The setup is saved only for a new measurement, never when modifying or viewing a
            // stored result.
            if (MRD == 0) SaveSetupP(122);
        }

        private void fb2_Click(object sender, EventArgs e)
        {
            string[] alist = new string[501];
            string[] rlist = new string[501];
            string[] head = new string[2];
            // -----
            MeasCmd.cmd = 1;
            SendMeasCmd(MeasCmd);
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            MeasRunning = false;
            measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(measstat);
            // ------
            head[0] = txt.GetText(txt.TIMESTR) + " [" + txt.GetText(txt.MSECSTR) + "]";
            head[1] = txt.GetText(txt.LEVELSTR) + " [" + txt.GetText(txt.DBSTR) + "]";
            for (short i = 0; i < 501; i++)
            {
                alist[i] = (5 * i).ToString("0");
                rlist[i] = resultarray[i].ToString("0.0");
            }
            // The table has 501 rows, each giving the time (5·i ms) and the level to one decimal
            // place.
            NumRes nr = new NumRes(txt.GetText(txt.LISTSTR), ref head, ref alist, ref rlist);
            nr.ShowDialog();
            nr = null;
        }

        public override void StartMeas()
        {
            // The sequence number goes up on every start. RespondToMessage drops any result whose
            // sn is not the latest one, so late replies from an earlier run are ignored.
            LevelCmd.sn++;
            LevelCmd.meas = (byte) 10;
            LevelCmd.imped = 600;
            LevelCmd.level = 0;
            LevelCmd.freq = 0;
            LevelCmd.step = 0;
            LevelCmd.num = 0;
            LevelCmd.smode = (byte) 0;
            LevelCmd.rep = 300;
            LevelCmd.rxgain = -1;
            LevelCmd.txfreq = 0;
            LevelCmd.tximped = 0;
            SendMeasCmd(LevelCmd);
        }

        protected override void startstop_Click(object sender, EventArgs e)
        {
            if (MeasRunning)
            {
                MeasCmd.cmd = 1;
                SendMeasCmd(MeasCmd);
                startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                MeasRunning = false;
                measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
                SetLabelSize(measstat);
            }
            else
            {
                // Clearing before starting disables save and list until a matching result comes
                // back.
                ClearResult();
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                MeasRunning = true;
                StartMeas();
                measstat.Text = txt.GetText(txt.MEASPROGRESSSTR);
                SetLabelSize(measstat);
            }
        }

        private void ClearResult()
        {
            Resultready = false;
            ValidRes = false;
            ResultNotSaved = true;
            saveButton.Enabled = false;
            fb2.Enabled = false;
            short[] values = new short[600];
            for (int i = 0; i < 501; i++) values[i] = -1000;
            DrawGraph(values, Const.GRAPHRESULTPEN, true, 0, 500);
            DL1A.Text = txt.GetText(txt.MAXSTR) + "   :    " + txt.GetText(txt.MSECSTR);
            SetLabelSize(DL1A);
            DL1B.Text = txt.GetText(txt.DBSTR);
            SetLabelSize(DL1B);
            DrawResultCursor();
        }

        /// <summary>
        /// In new mode, the levels come from LRes in hundredths of a dB (for example, −1234 gives
        /// −12.34 dB) and are copied into resultarray. In the other modes, resultarray already
        /// holds the loaded file. cresultarray keeps a copy clamped to −90…0 for drawing, while
        /// resultarray keeps the unclamped values for the list, the document and the peak.
        /// </summary>
        private void ViewResult()
        {
            double db;
            double d2;
            short i2;
            short[] values = new short[600];
            for (short i = 0; i < 501; i++)
            {
                if (MRD == 0)
                {
                    db = LRes.Res.data[i] / 100.0;
                    resultarray[i] = db;
                }
                else
                {
                    db = resultarray[i];
                }
                if (db > 0.0) db = 0.0;
                if (db < -90.0) db = -90.0;
                cresultarray[i] = db;
            }
            for (short i = 0; i < 501; i++)
                values[i] = (short) (2.5 * Math.Abs(cresultarray[i]) + 7.0 + 0.5);
            DrawGraph(values, Const.GRAPHRESULTPEN, true, 0, 500);
            Resultready = true;
            DrawResultCursor();
            // The peak search starts at index 4, so the first 20 ms are skipped. Because the test
            // uses a strict >, the earliest of equal maxima is the one kept.
            i2 = 4;
            for (short i = 4; i < 501; i++) if (resultarray[i] > resultarray[i2]) i2 = i;
            DL1A.Text = txt.GetText(txt.MAXSTR) + "   : " + (5 * i2).ToString("0 ") + txt.GetText(txt.MSECSTR);
            SetLabelSize(DL1A);
            DL1B.Text = resultarray[i2].ToString("0.0 ") + txt.GetText(txt.DBSTR);
            SetLabelSize(DL1B);
        }

        public override void RespondToMessage(int x, int y)
        {
            // Reads every pending result until GetMeasRes returns 0. Results that arrive while
            // stopped are still read, so the queue is emptied, but they are thrown away.
            while (true)
            {
                int rlen;
                if ((rlen = GetMeasRes(ref measresbuf)) == 0) break;
                if (MeasRunning)
                {
                    LRes.Res = ReadStruct<LevelRes.levelresstruct>(measresbuf);
                    // Only a reply with res 8 and the current sequence number is taken as a
                    // finished echo result. The measurement is not stopped here.
                    if (LRes.Res.res == 8)
                    {
                        if (LevelCmd.sn == LRes.Res.sn)
                        {
                            ViewResult();
                            ValidRes = true;
                            ResultNotSaved = true;
                            saveButton.Enabled = true;
                            fb2.Enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops the measurement first, so no incoming result can change resultarray during the
        /// write. SRB then writes the file, and the method reports success whatever SRB does.
        /// </summary>
        protected override bool SaveResultBin(string filenev)
        {
            MeasCmd.cmd = 1;
            SendMeasCmd(MeasCmd);
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            MeasRunning = false;
            measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(measstat);
            SRB(filenev);
            return true;
        }
    }
}
