/*
 * Runs a stepwise capacitive-balance fault measurement on a bridge instrument and reports its
 * results. The mstate field drives everything. Start/stop from state 0 calls MeasStart, which adds
 * one to mstate and sends that step's bridge command. RespondToMessage handles bridge results for
 * the current state and calls MeasStart again to move on, except in state 3, which waits for
 * EnterButton. Results go into var.Faultres and are shown through DifResult. StartCbal resets to
 * state 0 and, depending on var.dir_type, either prepares a new measurement or loads a saved .res
 * file and can write documentation rows and close the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
    class P_CapbalMeas : FaultMeasForm
    {
        /// <summary>
        /// Bridge diagram that carries the Cb-E and Ca-E labels drawn in the constructor. It is
        /// shown in M2 once AC balancing starts in state 3.
        /// </summary>
        private Bitmap B_CapBalBmp;

        public P_CapbalMeas()
        {
            Name = "pcapbalmeas ";
            HeadMenu.Text = txt.GetText(txt.CAPACBALANCESTR);
            fb1.Click += new System.EventHandler(fb1_Click);
            fb2.Click += new System.EventHandler(fb2_Click);
            fb3.Click += new System.EventHandler(fb3_Click);
            fb4.Click += new System.EventHandler(fb4_Click);
            fb5.Click += new System.EventHandler(fb5_Click);
            fb6.Click += new System.EventHandler(fb6_Click);

            OpenBmp = LoadBitmap("bridge2\\open.bmp");
            B_AcBmp = LoadBitmap("bridge\\b_ac.bmp");
            B_XAcBmp = LoadBitmap("bridge\\b_x_ac.bmp");
            B_CapBalBmp = LoadBitmap("bridge\\b_c_bal.bmp");
            // The labels are drawn into the bitmap once here, so each later display reuses the
            // labelled image. Passing it by ref lets WriteTxtToBmp replace the bitmap.
            WriteTxtToBmp(null, ref B_CapBalBmp, "Cb-E", 164, 84, 0, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref B_CapBalBmp, "Ca-E", 88, 84, 2, Const.WHITETXTCOLOR);

            #region  EnterButton

            B_OpenBmp = LoadBitmap("bridge\\b_open.bmp");
            // Stays hidden until state 3 receives a bridge reading. Clicking it ends AC balancing
            // and moves on to the capacitive measurement.
            EnterButton = CreateTxtButton("EnterButton", txt.ENTERSTR, 672, 300, 97, 39, new System.EventHandler(EnterButton_click));
            EnterButton.Visible = false;

            #endregion

            InitCommonBrMeas2();
            StartCbal();
        }

        /// <summary>
        /// Resets the sequence to state 0 and enables fb1–fb5. It then branches on var.dir_type: 1
        /// prepares a new measurement, and 0 or 2 show results loaded from dir_filename + ".res".
        /// Any other value, or a failed load, leaves the screen without results.
        /// </summary>
        private void StartCbal()
        {
            mstate = 0;
            ValidRes = false;
            ResultNotSaved = false;
            fb1.Enabled = true;
            fb2.Enabled = true;
            fb3.Enabled = true;
            fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = false;

            ShowPassBr(); ShowCapBal();
            if (var.dir_type == 1)
            {
                InitBridgeCmd(MsgWin.Hwnd);
                ResultNotSaved = true;
                ValidRes = false;
                RefreshMSetup();
                ShowFarEnd(2);
                ShowKeyboard(4);

                return;
            }
            // If the load fails, nothing further is done for either type.
            if (var.dir_type == 0 || var.dir_type == 2)
                if (loadResBin(var.dir_filename + ".res"))
                {
                    ShowFarEnd2(2);
                    DifResult(2);
                    FboardStop();
                    saveButton.Visible = false;
                    startstopButton.Visible = false;
                    CommandL1Label.Visible = false; CommandL2Label.Visible = false;
                    // Type 2 is a documentation run: it writes the report rows, prints, and closes
                    // the form through esc_Click without user input.
                    if (var.dir_type == 2)
                    {
                        setupdocu(3, 5, 5, false, 4, 4, 4);
                        if (var.setupdocument.Setup)
                            PassivCapBalBlock();
                        if ((var.doctype.HtmlType || var.doctype.PdfType))
                        {
                            // Each row pairs a label with a value. ML is shown with one decimal,
                            // so 123.456 appears as "= 123.5". LxL is shown with four decimals.
                            docline(0, txt.GetText(txt.MLSTR), "= " + var.Faultres.ML.ToString("F1"));
                            docline(1, "  ", " ");

                            // A ComperCapac of 1 prints "Cb-E > Ca-E", and any other value prints
                            // the reverse relation.
                            if (var.Faultres.ComperCapac == 1)
                                docline(2, "   ", "Cb-E > Ca-E");
                            else docline(2, "   ", "Cb-E < Ca-E");

                            docline(3, txt.GetText(txt.LxLSTR), "= " + var.Faultres.LxL.ToString("F4"));
                            docline(4, txt.GetText(txt.UNBALANCESTR), displaypercent3(var.Faultres.dp));
                        }
                        if (var.doctype.CsvType)
                        {
                            docsline(0, txt.GetText(txt.MLSTR), var.Faultres.ML.ToString("F1"));
                            docsline(1, "  ", " ");
                            // The CSV row uses the stored ComperC text instead of deriving it from
                            // ComperCapac.
                            docsline(2, "", var.Faultres.ComperC);
                            docsline(3, txt.GetText(txt.LxLSTR), var.Faultres.LxL.ToString("F4"));
                            docsline(4, txt.GetText(txt.UNBALANCESTR), " " + Percent3(var.Faultres.dp), "%");
                        }
                        // Printing comes after both format blocks, so HTML/PDF and CSV rows can
                        // both be filled in one run.
                        docprscreen();
                        esc_Click(null, null);
                    }
                }

        }

        /// <summary>
        /// From state 0 this starts the sequence. From any other state it aborts: it stops, warns
        /// about an unsaved result, clears the display and resets through StartCbal.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            if (mstate == 0)
            {
                FboardStop();
                MeasRunning = false;
                LCmodeLabel.Visible = false;
                CommandL1Label.Visible = false; CommandL2Label.Text = txt.GetText(txt.LOOPCONTROLSTR); SetLabelSize(CommandL2Label); CommandL2Label.Visible = true; CommandL3Label.Visible = false;

                RangeLabel.Visible = false;
                RestTimeLabel.Visible = true; RestTime = 6; RestTimer.Enabled = true;

                var.Faultres.empty = 0.00000000000000000001f;

                MeasStart();
            }
            else
            {
                StopMeas();

                SaveWarn();

                FboardStop();
                DisplayClear();
                EnterButton.Visible = false;
                StartCbal();
            }
        }

        /// <summary>
        /// Each call moves mstate forward by exactly one and sets up that step. State 1 is a
        /// resistive measurement at volt 10, state 2 repeats it at volt 2, state 3 is AC capacitive
        /// balancing, state 4 is the capacitive measurement, and state 5 stops and shows the
        /// results.
        /// </summary>
        private void MeasStart()
        {
            MeasRunning = true;
            mstate++;
            switch (mstate)
            {

                case 1:
                    {
                        startstopButton.BackColor = Const.REDBUTTONCOLOR;
                        // With resMax 1, RespondToMessage averages as soon as one result has been
                        // collected.
                        lastmeas = 2;
                        resMax = 1;
                        if (var.LCmode == var.LCmodeType.Automatic)
                        {
                            InitBridgeSlaveCmd();
                            BridgeSlaveCmd.scmd = 1;
                            SendMeasCmd(BridgeSlaveCmd);
                        }

                        BridgeCmd.meas = (int)BridgeMeasCommandType.ResistiveMeasurement;
                        BridgeCmd.vgain = 1;
                        BridgeCmd.volt = 10;
                        HWStart(false);
                    }
                    break;
                case 2:
                    {
                        // Only the voltage changes here; meas and vgain carry over from state 1.
                        BridgeCmd.volt = 2;
                        HWStart(false);
                    }
                    break;
                case 3:// :ACBal
                    // rl comes from the averaged state 2 result. If it is below 10000 the user has
                    // to confirm. If they decline, the method returns with the measurement stopped
                    // and mstate already at 3, so start/stop then takes the abort branch.
                    if (var.Faultres.rl < 10000)
                    {
                        StopMeas();
                        if (!WarningInsulLowCont())
                            return;
                        MeasRunning = true;
                    }
                    avgfilter(false, 0);
                    BridgeCmd.meas = (int)BridgeMeasCommandType.AcCapacitiveFaultMeasurement;

                    // Range is set to "MIN" by fb4, which selects vgain 1. "MAX" or any other
                    // value selects vgain 0.
                    if (var.Faultres.Range == "MIN")
                        BridgeCmd.vgain = 1;
                    else BridgeCmd.vgain = 0;
                    BridgeCmd.volt = 4;
                    HWStart(true);
                    ACBalancing();
                    M1.Image = B_AcBmp; M2.Image = B_CapBalBmp;
                    // In automatic LC mode M3 shows the open-bridge image; otherwise M3 is hidden.
                    if (var.Faultres.Lc_mode == var.LCmodeType.Automatic)
                        M3.Image = B_OpenBmp;
                    else M3.Visible = false;
                    SlaveTypLabel.Visible = false;
                    CommandL3Label.Text = txt.GetText(txt.ML_STORESTR); SetLabelSize(CommandL3Label); CommandL3Label.ForeColor = Const.WHITELABELCOLOR;

                    break;
                // This state is reached only from EnterButton, after balancing.
                case 4:
                    resMax = 1;
                    BridgeCmd.meas = (int)BridgeMeasCommandType.CapacitiveMeasurement;
                    if (var.Faultres.Range == "MIN")
                        BridgeCmd.vgain = 1;
                    else BridgeCmd.vgain = 0;
                    HWStart(false);
                    FboardStop();
                    break;
                // Reached when the state 4 reading arrives. Setting ValidRes and ResultNotSaved
                // marks the result for saving and for the unsaved warning on abort.
                case 5:
                    StopMeas();

                    ValidRes = true;
                    ResultNotSaved = true;

                    DifResult(2);
                    break;
            }
        }

        public override void RespondToMessage(int wparam, int lparam)
        {
            switch (mstate)
            {
                case 1:
                case 2:
                    // A return of 0 means no result is pending. The loop drains every pending
                    // result, collecting them until bresix reaches resMax.
                    if (LoadBridgeRes() == 0)
                        return;
                    while (true)
                    {
                        if (bresix < resMax) CollectBridgeRes();
                        if (LoadBridgeRes() == 0)
                            break;
                    }
                    // Resetting bresix first leaves the counter ready for the next step.
                    if (bresix == resMax)
                    {
                        bresix = 0;
                        if (AverageBridgeRes(0, resMax) == 0) return;
                        // Only the state 2 average is kept as rl; the state 1 value is discarded.
                        // For example, a state 2 a1 of 5000 becomes rl = 5000, which triggers the
                        // low-insulation warning in state 3.
                        if (mstate == 2)
                            var.Faultres.rl = BridgeRes.a1;
                        MeasStart();
                    }
                    break;

                case 3:
                    if (LoadBridgeRes() == 0) return;
                    // In state 3 every reading goes through the filter and updates the indicator.
                    // The state does not change here, only when Enter is pressed.
                    Uind = avgfilter(true, BridgeRes.a1);
                    Brindi(); BrIndi.Visible = true; AcBrScale.Visible = true;
                    EnterButton.Visible = true;
                    break;
                case 4:
                    if (LoadBridgeRes() == 0) return;
                    // In state 4 a single raw reading becomes ML without averaging, and the
                    // sequence then moves to state 5.
                    float A1 = BridgeRes.a1;
                    var.Faultres.ML = A1;
                    MeasStart();
                    break;

                // Messages arriving after the sequence finishes are ignored.
                case 5:
                    {

                    }
                    break;
            }
        }

        private void EnterButton_click(object sender, EventArgs eventArgs)
        {
            EnterButton.Visible = false;
            MeasStart();
        }

        private void fb1_Click(object sender, System.EventArgs e) { }
        private void fb2_Click(object sender, System.EventArgs e)
        {
            switch (mstate)
            {
                // In state 0 fb2 switches the LC mode, in state 3 it lowers the gain during
                // balancing, and in state 5 it edits the cable parameters.
                case 0: SetLCMode(); ShowFarEnd(2); break;
                case 3: ReduceGain(); break;
                case 5: SetCablePar(); ShowCable(); break;
                case 4: break;
            }
        }
        private void fb3_Click(object sender, System.EventArgs e)
        {
            switch (mstate)
            {
                case 3: IncreaseGain(); break;
                case 5: SetCableTemp(); break;
                case 4:
                    {

                    }
                    break;
            }
        }
        /// <summary>
        /// fb4 and fb5 only act before a run starts, so the range stays fixed while the vgain
        /// values are set in states 3 and 4.
        /// </summary>
        private void fb4_Click(object sender, System.EventArgs e)
        {
            if (mstate == 0)
            {
                var.Faultres.Range = "MIN";
                RangeLabel.Text = txt.GetText(txt.DELTACMINSTR); SetLabelSize(RangeLabel);
            }
        }
        private void fb5_Click(object sender, System.EventArgs e)
        {
            if (mstate == 0)
            {
                var.Faultres.Range = "MAX";
                RangeLabel.Text = txt.GetText(txt.DELTACMAXSTR); SetLabelSize(RangeLabel);
            }
        }
        /// <summary>
        /// Only in state 3, this toggles WireChange between 0 and 1. It swaps the M1 diagram and
        /// resends BridgeCmd with the crossed or normal AC fault measurement type, keeping its
        /// other fields. Any other WireChange value does nothing.
        /// </summary>
        private void fb6_Click(object sender, System.EventArgs e)
        {
            if (mstate == 3)
                switch (var.Faultres.WireChange)
                {
                    case 0:
                        var.Faultres.WireChange = 1;
                        M1.Image = B_XAcBmp;
                        BridgeCmd.meas = (int)BridgeMeasCommandType.XAcCapacitiveFaultMeasurement;
                        SendMeasCmd(BridgeCmd);
                        break;
                    case 1:
                        var.Faultres.WireChange = 0;
                        M1.Image = B_AcBmp;
                        BridgeCmd.meas = (int)BridgeMeasCommandType.AcCapacitiveFaultMeasurement;
                        SendMeasCmd(BridgeCmd);
                        break;
                }
        }

    }
}
