/*
 * Runs a single wideband level reading on a Windows CE form, either live or by showing a result
 * loaded from a ".res" file. The constructor picks the mode from var.dir_type and stores it in
 * MRD, then builds the labels, soft buttons and scale. In live mode the start/stop button and the
 * soft buttons edit the shared SzVar input, impedance and filter, and StartMeas turns them into a
 * LevelCmd. RespondToMessage drains pending results and passes any one that matches the current
 * command's serial number to ViewResult. ViewResult converts the raw value to dBm, shows it as
 * text and on the scale, and keeps it in resultarray[0] for MakeDoc and saving.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
    class WbRec : LevelMeasForm
    {

        /// <summary>
        /// The A labels hold the captions and the B labels the current input, impedance and filter
        /// values; measstat shows the start or progress prompt.
        /// </summary>
        Label DL1A, DL1B, DL2A, DL2B, DL3A, DL3B, measstat;
       
        /// <summary>
        /// Holds the most recently parsed result block; in live mode ViewResult reads its first
        /// data value.
        /// </summary>
        protected LevelRes LRes = new LevelRes();
        
        Label RL;

        /// <summary>
        /// scale is drawn once in the constructor; scindi is the indicator bitmap that ViewResult
        /// moves along it and ClearResult hides.
        /// </summary>
        PictureBox scindi, scale;
        

   
     
        public WbRec()
            : base()
        {

            Name = "wbrec";
            var.measid = 109;

            // Defaults applied before LoadSetup(109), so a stored setup for this measurement
            // replaces them.
            SzVar.g_impedance = 100;
            SzVar.g_input = 0;
            SzVar.g_filter = 9;

            LoadSetup(109);

            ValidRes = false;
            ResultNotSaved = true;

            // MRD 0 means a live measurement, 1 means showing a saved result, and 2 means showing
            // it and building a document. A failed file load, or any dir_type other than 0, 1 or
            // 2, leaves it at 0, so the form falls back to live mode.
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

            // Only live mode can start, stop or save. In the other modes the result comes from the
            // file, so these controls are hidden.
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

            HeadMenu.Text = txt.GetText(txt.WIDEBANDRECEIVERSTR);


            DL1B = CreateLabel1("dl1b", 14, " ", 0, 336, 254);
            DL1B.Visible = true;
            DL2B = CreateLabel1("dl2b", 14, " ", 0, 336, 274);
            DL2B.Visible = true;
            DL3B = CreateLabel1("dl3b", 14, " ", 0, 336, 294);
            DL3B.Visible = true;
            DL1A = CreateLabel1("dl1a", 14, txt.GetText(txt.INPUTSTR) + " : ", 2, 334, 254);
            DL1A.Visible = true;
            DL2A = CreateLabel1("dl2a", 14, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 274);
            DL2A.Visible = true;
            DL3A = CreateLabel1("dl3a", 14, txt.GetText(txt.FILTERSTR) + " : ", 2, 334, 294);
            DL3A.Visible = true;

            RL = CreateLabel1("rl", 18, txt.GetText(txt.DBMSTR), 1, 334, 194);
            RL.Visible = true;

            // Unlike the other labels, this text goes through CreateLabel with a text id, and it
            // is only visible in live mode.
            measstat = CreateLabel("msa", 14, txt.START_WITHSTSPSTR, 1, 334, 354);
            if (MRD == 0)
            {
                measstat.Visible = true;
            }
            else
            {
                measstat.Visible = false;
            }

            fb2.Text = txt.GetText(txt.FILTERSTR);
            fb2.Click += new System.EventHandler(this.fb2_Click);
            fb2.Visible = true;
            if (MRD == 0)
            {
                fb2.Enabled = true;
            }
            else
            {
                fb2.Enabled = false;
            }

            fb3.Text = txt.GetText(txt.INPUTSTR);
            fb3.Click += new System.EventHandler(this.fb3_Click);
            fb3.Visible = true;
            if (MRD == 0)
            {
                fb3.Enabled = true;
            }
            else
            {
                fb3.Enabled = false;
            }

            // The impedance button is set up only when the GFast option is off. With GFast on,
            // impedance can only change through the stored setup or the defaults.
            if (var.options.GFast == false)
            {
                fb4.Text = txt.GetText(txt.IMPEDANCESTR);
                fb4.Click += new System.EventHandler(this.fb4_Click);
                fb4.Visible = true;
                if (MRD == 0)
                {
                    fb4.Enabled = true;
                }
                else
                {
                    fb4.Enabled = false;
                }
            }

            // The -100 and 10 passed here match the range that ViewResult clamps to before it
            // places the indicator.
            scale = CreateScale(32, 160, 606, 11, 5, 0, -100, 10);
            scindi = CreatePicFromFile("sc1indi", "mutato.bmp", 24, 160);

            scale.Visible = true;
            scindi.Visible = false;

            // Fills the value labels from SzVar so that they show the loaded setup.
            parameter_kiir();

            // The level command is initialised with the message window's handle before any result
            // is shown or any measurement started.
            InitLevelCmd(MsgWin.Hwnd);

            if (MRD == 1 || MRD == 2)
            {
                ViewResult();
            }
            // MakeDoc reads resultarray[0], so it has to run after ViewResult has filled it.
            if (MRD == 2)
            {
                MakeDoc();
            }
        }

        /// <summary>
        /// Fills var.document with the setup table (rows 0 to 3: title, input, impedance, filter)
        /// and a one-value result table. It then calls docprscreen and finishes with esc_Click as
        /// if the escape button had been pressed. A filter or input value outside the listed cases
        /// leaves that table cell unset.
        /// </summary>
        void MakeDoc()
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

            var.document.SetupStr[0, 0] = txt.GetText(txt.WIDEBANDRECEIVERSTR);

            var.document.SetupStr[1, 0] = txt.GetText(txt.INPUTSTR);
            int nn = SzVar.g_input;
            switch (nn)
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


            var.document.SetupStr[3, 0] = txt.GetText(txt.FILTERSTR);
            switch (SzVar.g_filter)
            {
                case 0:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.PSOPHOMETRICSTR);
                    break;
                case 1:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.FLAT31KHZSTR);
                    break;
                case 2:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.ADSLSTR);
                    break;
                case 3:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.ADSL2PLUSSTR);
                    break;
                case 4:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.VDSL1STR);
                    break;
                case 5:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.VDSL2_8STR);
                    break;
                case 6:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.VDSL2_12STR);
                    break;
                case 7:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.VDSL2_17STR);
                    break;
                case 8:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.VDSL2_35STR);
                    break;
                case 9:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.NONESTR);
                    break;
                case 10:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.GFAST_106STR);
                    break;
                case 11:
                    var.document.SetupStr[3, 1] = txt.GetText(txt.GFAST_212STR);
                    break;
            }

            // The result row holds the level formatted to one decimal, for example -15.72 becomes
            // "-15.7". The CSV table has the same heading and value one row higher, without the
            // first marker row.
            var.document.ResultStr[0, 0] = "<<<1";
            var.document.ResultStr[1, 0] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBMSTR) + ")";
            var.document.CsvResultStr[0, 0] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBMSTR) + ")";
            var.document.ResultStr[2, 0] = resultarray[0].ToString("0.0");
            var.document.CsvResultStr[1, 0] = resultarray[0].ToString("0.0");
            docprscreen();
            esc_Click(null, null);
        }

        /// <summary>
        /// Only live mode stores the setup under id 109. Viewing a saved file therefore never
        /// overwrites the user's stored settings with the file's settings.
        /// </summary>
        protected  override void SaveSetup()
        {
            if (MRD == 0)
            {
                SaveSetupP(109);
            }
        }

        /// <summary>
        /// Opens the filter dialog that matches the GFast option. Without GFast, the input and
        /// impedance are then made consistent with the chosen filter.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            if (var.options.GFast == false)
            {

                FilterSetup form_sfs = new FilterSetup();
                form_sfs.ShowDialog();
                form_sfs = null;

                // Filters 0 and 1 force 600 ohm and turn input 2 back into input 0. Any higher
                // filter replaces 600 ohm with 100 ohm but keeps other impedances. Example:
                // switching from filter 0 at 600 ohm to filter 2 gives 100 ohm.
                if (SzVar.g_filter < 2)
                {
                    SzVar.g_impedance = 600;
                    if (SzVar.g_input == 2)
                        SzVar.g_input = 0;
                }

                if (SzVar.g_filter > 1)
                    if (SzVar.g_impedance == 600)
                        SzVar.g_impedance = 100;
            }
            else
            {
                GFilterSetup form_sfs = new GFilterSetup();
                form_sfs.ShowDialog();
                form_sfs = null;
            }

            // After a settings change the labels are refreshed and a running measurement is
            // restarted with the new settings. StartMeas raises the serial number, so results from
            // the old command are then ignored. The result is cleared in both cases.
            parameter_kiir();
            if (MeasRunning == true)
                StartMeas();
            ClearResult();
        }

        /// <summary>
        /// The input dialog gets mode 1 for filters 0 and 1 and mode 0 otherwise. The GFast dialog
        /// takes no mode.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            if (var.options.GFast == false)
            {
                int mode;
                if (SzVar.g_filter < 2)
                    mode = 1;
                else
                    mode = 0;

                InputSetup form_sis = new InputSetup(mode);
                form_sis.ShowDialog();
                form_sis = null;
            }
            else
            {
                GInputSetup form_gis = new GInputSetup();
                form_gis.ShowDialog();
                form_gis = null;
            }

            parameter_kiir();
            if (MeasRunning == true)
                StartMeas();
            ClearResult();
        }

        /// <summary>
        /// Mode 2 is passed for filters 0 and 1 and mode 1 otherwise; the follow-up steps are the
        /// same as for the other setting buttons.
        /// </summary>
        private void fb4_Click(object sender, EventArgs e)
        {
            int mode;
            if (SzVar.g_filter < 2)
                mode = 2;
            else
                mode = 1;

            ImpSetup form_splus = new ImpSetup(mode);
            form_splus.ShowDialog();
            form_splus = null;

            parameter_kiir();
            if (MeasRunning == true)
                StartMeas();
            ClearResult();
        }

        /// <summary>
        /// Rewrites the value labels from SzVar and resizes each label to its new text. An input or
        /// filter value outside the listed cases leaves that label's previous text.
        /// </summary>
        private void parameter_kiir()
        {
            int nn1 = SzVar.g_input;
            switch (nn1)
            {
                case 0:
                    DL1B.Text = txt.GetText(txt.TERMINATEDSTR);
                    SetLabelSize(DL1B);
                    break;
                case 1:
                    DL1B.Text = txt.GetText(txt.UNTERMINATEDSTR);
                    SetLabelSize(DL1B);
                    break;
                case 2:
                    DL1B.Text = txt.GetText(txt.HIGH_IMP_PROBESTR);
                    SetLabelSize(DL1B);
                    break;
            }

            DL2B.Text = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
            SetLabelSize(DL2B);

            switch (SzVar.g_filter)
            {
                case 0:
                    DL3B.Text = txt.GetText(txt.PSOPHOMETRICSTR);
                    SetLabelSize(DL3B);
                    break;
                case 1:
                    DL3B.Text = txt.GetText(txt.FLAT31KHZSTR);
                    SetLabelSize(DL3B);
                    break;
                case 2:
                    DL3B.Text = txt.GetText(txt.ADSLSTR);
                    SetLabelSize(DL3B);
                    break;
                case 3:
                    DL3B.Text = txt.GetText(txt.ADSL2PLUSSTR);
                    SetLabelSize(DL3B);
                    break;
                case 4:
                    DL3B.Text = txt.GetText(txt.VDSL1STR);
                    SetLabelSize(DL3B);
                    break;
                case 5:
                    DL3B.Text = txt.GetText(txt.VDSL2_8STR);
                    SetLabelSize(DL3B);
                    break;
                case 6:
                    DL3B.Text = txt.GetText(txt.VDSL2_12STR);
                    SetLabelSize(DL3B);
                    break;
                case 7:
                    DL3B.Text = txt.GetText(txt.VDSL2_17STR);
                    SetLabelSize(DL3B);
                    break;
                case 8:
                    DL3B.Text = txt.GetText(txt.VDSL2_35STR);
                    SetLabelSize(DL3B);
                    break;
                case 9:
                    DL3B.Text = txt.GetText(txt.NONESTR);
                    SetLabelSize(DL3B);
                    break;
                case 10:
                    DL3B.Text = txt.GetText(txt.GFAST_106STR);
                    SetLabelSize(DL3B);
                    break;
                case 11:
                    DL3B.Text = txt.GetText(txt.GFAST_212STR);
                    SetLabelSize(DL3B);
                    break;
            }
        }

        /// <summary>
        /// Builds the level command from SzVar and sends it. Each call raises LevelCmd.sn, and
        /// RespondToMessage accepts only results that carry the current number.
        /// </summary>
        public override void StartMeas()
        {

            LevelCmd.sn++;
            LevelCmd.meas = 3;
            // Without GFast, input 2 sends 150 and input 1 sends 4000 in place of the chosen
            // impedance. With GFast, only input 2 is replaced, by 100. Other inputs send
            // g_impedance narrowed to short.
            if (var.options.GFast == false)
            {
                if (SzVar.g_input == 2)
                    LevelCmd.imped = 150;
                else if (SzVar.g_input == 1)
                    LevelCmd.imped = 4000;
                else
                    LevelCmd.imped = (short)SzVar.g_impedance;
            }
            else
            {
                if (SzVar.g_input == 2)
                    LevelCmd.imped = 100;
                else
                    LevelCmd.imped = (short)SzVar.g_impedance;
            }

            LevelCmd.level = 0;

            // Each filter sets freq, step and num. Filter 9 sends a different step depending on
            // GFast. LevelCmd is reused between calls, so a filter value outside 0 to 11 would
            // resend the previous values.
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

            // These fields are the same for every filter.
            LevelCmd.smode = 1;
            LevelCmd.rep = 300;
            LevelCmd.rxgain = -1;
            LevelCmd.txfreq = 0;
            LevelCmd.tximped = 0;

            SendMeasCmd(LevelCmd);
        }

        /// <summary>
        /// Toggles the live measurement. Stopping sends MeasCmd with cmd 1 and restores the green
        /// button and the start prompt. Starting clears the shown result first, so an old reading
        /// is not mistaken for a new one, then marks the run and sends the command.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            if (MeasRunning == true)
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
                ClearResult();

                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                MeasRunning = true;
                StartMeas();
          
                measstat.Text = txt.GetText(txt.MEASPROGRESSSTR);
                SetLabelSize(measstat);
            }
        }

        /// <summary>
        /// Resets the display to an empty reading and marks the result as invalid and unsaved. Save
        /// stays disabled until RespondToMessage accepts a new result.
        /// </summary>
        void ClearResult()
        {

            RL.Text = txt.GetText(txt.DBMSTR);
            SetLabelSize(RL);

            scindi.Visible = false;

            ValidRes = false;
            ResultNotSaved = true;
            saveButton.Enabled = false;
        }

        /// <summary>
        /// Converts the raw value to dBm, shows it, and stores it in resultarray[0]. In live mode
        /// the raw value is first copied from LRes; otherwise the value already in sresarray[0] is
        /// used.
        /// </summary>
        void ViewResult()
        {
            int iii;
            double wt;

            if (MRD == 0)
            {
                sresarray[0] = LRes.Res.data[0];
            }

            // The raw value is in hundredths. Example: -2350 gives -23.5.
            double rl = (double)sresarray[0] / 100.0;

           // Adds 10*log10(600/impedance). Example: at 100 ohm this adds 7.78, so -23.5 becomes
           // -15.72. Input 2 adds a further 15.
           double rlarray = rl + 10.0 * System.Math.Log10(600.0 / (double)SzVar.g_impedance);
            if (SzVar.g_input == 2)
            {
                rlarray = rlarray + 15.0;
            }

            RL.Text = rlarray.ToString("0.0 ") + txt.GetText(txt.DBMSTR);
            SetLabelSize(RL);

            resultarray[0] = rlarray;


            // Only the indicator position is clamped to -100..10; the text and resultarray keep
            // the unclamped value.
            wt = rlarray;
            if (wt > 10.0) wt = 10.0;
            if (wt < -100.0) wt = -100.0;

            // Maps the clamped level linearly with rounding: -100 gives 32, 10 gives 637, and
            // -15.72 gives 496. The bitmap is then placed 8 pixels to the left of that x.
            iii = (int)(wt * 5.5 + 582.0 + 0.5);
            scindi.Location = new Point(iii - 8, 160);


            scindi.Visible = true;
        }

        /// <summary>
        /// Called for each message; it reads results until GetMeasRes returns 0, so several queued
        /// results are handled in one call. Results that arrive while no measurement is running are
        /// read and dropped.
        /// </summary>
        public override void RespondToMessage(int x, int y)
        {

            while (true)
            {
                int res = GetMeasRes(ref measresbuf);
                if (res == 0) return;

                if (MeasRunning == true)
                {
                    LRes.Res = ReadStruct<LevelRes.levelresstruct>(measresbuf);

                    // Only a result with status 8 whose serial number matches the last command
                    // updates the display. This skips replies to commands sent before a restart.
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
        /// Saving first stops the running measurement and resets the start/stop controls, so no new
        /// result replaces the one being written. It then writes the file with SRB and always
        /// reports success.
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
