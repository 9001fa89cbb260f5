/*
 * Measures noise and signal levels, shows both in dBm plus their difference in dB on labels and a
 * marker over a scale, and can instead show or document a stored result. The constructor sets MRD
 * from var.dir_type: 0 runs live, 1 shows a loaded .res file, and 2 also builds a printable
 * document. A live measurement runs from startstop_Click to StartMeas, which sends LevelCmd with a
 * new serial number. RespondToMessage decodes the replies and passes matching ones to ViewResult.
 * ViewResult, MakeDoc and the save path share resultarray, so ViewResult must run before MakeDoc.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    class NwT : LevelMeasForm
    {
        Label DL1A;
        Label DL1B;
        Label DL2A;
        Label DL2B;
        Label DL3A;
        Label DL3B;
        Label measstat;
        Label HL1A;
        Label HL1B;
        Label HL2A;
        Label HL2B;
        Label HL3A;
        Label HL3B;
        PictureBox scale;
        PictureBox scindi;
        /// <summary>
        /// Holds the last decoded reply; ViewResult reads its data only in live mode (MRD 0).
        /// </summary>
        protected LevelRes LRes = new LevelRes();

        public NwT()
        {
            Name = "NwT";

            var.measid = 155;
            SzVar.g_input = 0;
            LoadSetup(155);
            ValidRes = false;
            ResultNotSaved = true;

            // MRD stays 0 (live) for dir_type 1, for any other unlisted dir_type, or when
            // loadResBin fails, so a file that cannot be loaded falls back to a live measurement
            // form.
            MRD = 0;
            switch (var.dir_type)
            {
                case 1:
                    MRD = 0;
                    break;
                case 0:
                    if (loadResBin(var.dir_filename + ".res")) MRD = 1;
                    break;
                case 2:
                    if (loadResBin(var.dir_filename + ".res")) MRD = 2;
                    break;
            }

            // When showing stored data, both buttons are hidden and disabled, so no measurement
            // can be started over a loaded result.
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

            HeadMenu.Text = txt.GetText(txt.NOISEWITHTONESTR);
            DL1B = CreateLabel1("dl1b", 14f, " ", 0, 336, 274);
            DL1B.Visible = true;
            DL2B = CreateLabel1("dl2b", 14f, txt.GetText(txt.OHM600STR), 0, 336, 294);
            DL2B.Visible = true;
            DL3B = CreateLabel1("dl3b", 14f, txt.GetText(txt.PSOPH_WITH_1020_NOTCHSTR), 0, 336, 314);
            DL3B.Visible = true;
            DL1A = CreateLabel1("dl1a", 14f, txt.GetText(txt.INPUTSTR) + " : ", 2, 334, 274);
            DL1A.Visible = true;
            DL2A = CreateLabel1("dl2a", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 294);
            DL2A.Visible = true;
            DL3A = CreateLabel1("dl3a", 14f, txt.GetText(txt.FILTERSTR) + " : ", 2, 334, 314);
            DL3A.Visible = true;

            HL1A = CreateLabel1("hl1a", 16f, txt.GetText(txt.NOISESTR) + " : ", 2, 334, 172);
            HL1A.Visible = true;
            HL2A = CreateLabel1("hl2a", 16f, txt.GetText(txt.SYGNALSTR) + " : ", 2, 334, 197);
            HL2A.Visible = true;
            HL3A = CreateLabel1("hl3a", 16f, txt.GetText(txt.SPERNSTR) + " : ", 2, 334, 222);
            HL3A.Visible = true;

            HL1B = CreateLabel1("hl1b", 16f, "---- " + txt.GetText(txt.DBMSTR), 0, 334, 172);
            HL1B.Visible = true;
            HL2B = CreateLabel1("hl2b", 16f, "---- " + txt.GetText(txt.DBMSTR), 0, 334, 197);
            HL2B.Visible = true;
            HL3B = CreateLabel1("hl3b", 16f, "---- " + txt.GetText(txt.DBSTR), 0, 334, 222);
            HL3B.Visible = true;
            measstat = CreateLabel("msa", 14f, txt.START_WITHSTSPSTR, 1, 334, 354);
            if (MRD == 0)
            {
                measstat.Visible = true;
            }
            else
            {
                measstat.Visible = false;
            }
            fb3.Text = txt.GetText(txt.INPUTSTR);
            fb3.Click += new EventHandler(fb3_Click);
            fb3.Visible = true;
            if (MRD == 0)
            {
                fb3.Enabled = true;
            }
            else
                fb3.Enabled = false;

            scale = CreateScale
                    (32, 134, 601, 24, 5, 0, 50, -10);

            // The marker stays hidden until ViewResult positions it.
            scindi = CreatePicFromFile("sc1indi", "mutato.bmp", 24, 134);
            scale.Visible = true;
            scindi.Visible = false;

            parameter_kiir();

            InitLevelCmd(MsgWin.Hwnd);

            // Loaded results are shown at once; MakeDoc reads resultarray[2], which only
            // ViewResult computes, so this order matters.
            if ((MRD == 1) ||
                (MRD == 2))
            {
                ViewResult();
            }
            if (MRD == 2)
            {
                MakeDoc();
            }

        }


        /// <summary>
        /// Fills the shared document tables from SzVar.g_input and resultarray. SetupStr rows 0–3
        /// hold the title and settings. ResultStr row 0 holds a marker, row 1 the headings and row
        /// 2 the values in columns 0–2. CsvResultStr holds the same headings and values without the
        /// marker row. Values keep one decimal, so -65.34 becomes "-65.3".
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

            var.document.SetupStr[0, 0] = txt.GetText(txt.NOISEWITHTONESTR);

            var.document.SetupStr[1, 0] = txt.GetText(txt.INPUTSTR);
            // Any g_input outside 0–2 leaves SetupStr[1,1] null.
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
            var.document.SetupStr[2, 1] = txt.GetText(txt.OHM600STR);

            var.document.SetupStr[3, 0] = txt.GetText(txt.FILTERSTR);
            var.document.SetupStr[3, 1] = txt.GetText(txt.PSOPH_WITH_1020_NOTCHSTR);

            var.document.ResultStr[0, 0] = "<<<1";
            var.document.ResultStr[1, 0] = txt.GetText(txt.NOISESTR) + "(" + txt.GetText(txt.DBMSTR) + ")";
            var.document.ResultStr[2,0] = resultarray[0].ToString("0.0");

            var.document.ResultStr[1, 1] = txt.GetText(txt.SYGNALSTR) + "(" + txt.GetText(txt.DBMSTR) + ")";
            var.document.ResultStr[2,1] = resultarray[1].ToString("0.0");

            var.document.ResultStr[1, 2] = txt.GetText(txt.SPERNSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
            var.document.ResultStr[2,2] = resultarray[2].ToString("0.0");

            var.document.CsvResultStr[0, 0] = txt.GetText(txt.NOISESTR) + "(" + txt.GetText(txt.DBMSTR) + ")";
            var.document.CsvResultStr[1,0] = resultarray[0].ToString("0.0");

            var.document.CsvResultStr[0, 1] = txt.GetText(txt.SYGNALSTR) + "(" + txt.GetText(txt.DBMSTR) + ")";
            var.document.CsvResultStr[1,1] = resultarray[1].ToString("0.0");

            var.document.CsvResultStr[0, 2] = txt.GetText(txt.SPERNSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
            var.document.CsvResultStr[1,2] = resultarray[2].ToString("0.0");

            // Once the tables are filled, docprscreen is called, then esc_Click directly with null
            // sender and arguments.
            docprscreen();

            esc_Click(null, null);
        }
        protected override void SaveSetup()
        {
            // Parameters are stored only in live mode, so viewing a loaded result never writes its
            // setup back.
            if (MRD == 0)
                SaveSetupP(155);    // meres parameterei mentese
        }

        void fb3_Click(object sender, EventArgs e)
        {
            // Opens the input dialog modally; the code below runs only after it closes.
            InputSetup DL = new InputSetup(1);	// baloldali bemenet beallitas
            DL.ShowDialog();
            DL = null;
            parameter_kiir();
            // A running measurement is restarted, so the next command carries the new input's
            // impedance and a new serial number, and replies to the old command are ignored.
            if (MeasRunning)
            {
                StartMeas();
            }
            // Old values are cleared because they were measured with the previous input.
            ClearResult();
        }
        private void parameter_kiir()
        {
            // Only inputs 0 and 1 set the label; for any other value DL1B keeps its previous text,
            // which is a single space at first.
            switch (SzVar.g_input)
            {
                case 0:
                    DL1B.Text = txt.GetText(txt.TERMINATEDSTR);
                    SetLabelSize(DL1B);
                    break;
                case 1:
                    DL1B.Text = txt.GetText(txt.UNTERMINATEDSTR);
                    SetLabelSize(DL1B);
                    break;
            }
        }

        public override void StartMeas()
        {             // meres inditasa

            // Incrementing sn lets RespondToMessage drop replies to earlier commands.
            LevelCmd.sn++;
            LevelCmd.meas = 3;
            // Input 1 selects 4000; every other input selects 600.
            if (SzVar.g_input == 1)
            {
                LevelCmd.imped = 4000;
            }
            else
            {
                LevelCmd.imped = 600;
            }
            LevelCmd.level = 0;	// nem hasznalt	
            LevelCmd.freq = 0;	// nem hasznalt	
            LevelCmd.step = 0;	// nem hasznalt	
            LevelCmd.num = 2;	// 2x kell mernie. 1x asszinkronban, 1x szinkronban a jelszint PSOPH-hoz
            LevelCmd.smode = 1;	// szinkronizalt meres
            LevelCmd.rep = 300;		// ennyi ez az older szerint
            LevelCmd.rxgain = -1;
            LevelCmd.txfreq = 0;	// adas nem kell ehhez
            LevelCmd.tximped = 0;

            SendMeasCmd(LevelCmd);
        }
        protected override void startstop_Click(object sender, EventArgs e)
        {

            if (MeasRunning)
            {
                // Stopping sends MeasCmd with cmd 1 and clears MeasRunning, after which
                // RespondToMessage discards further replies.
                MeasCmd.cmd = 1;
                SendMeasCmd(MeasCmd);
                startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                MeasRunning = false;
                measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
                SetLabelSize(measstat);
            }
            else
            {
                // Starting clears the old result first, then sets MeasRunning before sending, so
                // the reply to this command is accepted.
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
            HL1B.Text = "---- " + txt.GetText(txt.DBMSTR);
            SetLabelSize(HL1B);
            HL2B.Text = "---- " + txt.GetText(txt.DBMSTR);
            SetLabelSize(HL2B);
            HL3B.Text = "---- " + txt.GetText(txt.DBSTR);
            SetLabelSize(HL3B);
            // Hides the marker and disables saving until a matching reply makes ValidRes true
            // again.
            scindi.Visible = false;
            ValidRes = false;
            ResultNotSaved = true;
            saveButton.Enabled = false;
        }

        public override void RespondToMessage(int x, int y)
        {
            int numBytes;
            // Drains every pending reply in one call, because the loop exits only when GetMeasRes
            // returns 0 bytes. Replies read while stopped are consumed but dropped.
            do
            {
                numBytes = GetMeasRes(ref measresbuf);
                if (numBytes == 0) return;
                if (MeasRunning)
                {
                    LRes.Res = (LevelRes.levelresstruct)(ReadStruct<LevelRes.levelresstruct>(measresbuf));
                    // Only a reply with res 8 whose sn equals the last sent command updates the
                    // display, and the last such reply read wins.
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
            while (true);
        }


        private void ViewResult()
        {
            int he;
            double A, B;
            // Live replies carry hundredths, so data[0] = -6534 becomes -65.34 dBm; loaded results
            // are used as stored.
            if (MRD == 0)
            {
                A = resultarray[0] = LRes.Res.data[0] / 100.0;
                B = resultarray[1] = LRes.Res.data[1] / 100.0;
            }
            else
            {
                A = resultarray[0];
                B = resultarray[1];
            }

            HL1B.Text = A.ToString("0.0 ") + txt.GetText(txt.DBMSTR);
            SetLabelSize(HL1B);
            HL2B.Text = B.ToString("0.0 ") + txt.GetText(txt.DBMSTR);
            SetLabelSize(HL2B);
            // The third value is B minus A: a signal of -10.0 and a noise of -65.3 give 55.3 dB,
            // which is stored in resultarray[2] for MakeDoc.
            A = B - A;
            resultarray[2] = A;
            HL3B.Text = A.ToString("0.0 ") + txt.GetText(txt.DBSTR);
            SetLabelSize(HL3B);
            // Only the marker position is clamped to 0–50; the label keeps the unclamped value, so
            // 55.3 still shows as 55.3.
            if (A > 50)
            {
                A = 50;
            }
            if (A < 0)
            {
                A = 0;
            }
            // Maps 0 dB to x 632 and 50 dB to x 32 at 12 pixels per dB; for 20 dB, he = 632 − 240
            // = 392 and the picture is placed at 384.
            he = (int)(632 - A * 12.0);
            scindi.Location = new Point(he - 8, 134);
            scindi.Visible = true;
        }


        /// <summary>
        /// Stops a running measurement the same way the stop button does, then writes through SRB
        /// and always returns true.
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
