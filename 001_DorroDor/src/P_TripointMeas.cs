/*
 * Runs a three-point bridge fault measurement as a step machine held in mstate. The sequence is a
 * loop-resistance reading, two manually balanced bridge readings stored as Mk2 and Mk3, and an
 * insulation reading stored as Fae or Fbe, ending in Calcul3pole and the result view. MeasStart is
 * the only place mstate moves forward: it increments the counter and then sets up BridgeCmd and
 * the screen for the new step. RespondToMessage reads bridge results for the current step and
 * calls MeasStart once a reading is complete, while the Enter button advances the two balancing
 * steps by hand. When dir_type is 0 or 2, StartTripoint instead loads a saved .res result and, for
 * 2, writes it out as a document.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
    class P_TripointMeas : FaultMeasForm
    {
        /// <summary>
        /// Diagram bitmaps for the two balancing steps (2 and 3) and the tripoint wiring; the B_X
        /// variants are shown when Faultres.WireChange is 1.
        /// </summary>
        private Bitmap B_DcBmp2, B_XDcBmp2, B_DcBmp3, B_XDcBmp3, B_TripointBmp, B_XTripointBmp;

        /// <summary>
        /// Loads the fixed bitmaps once and wires the six function buttons, then StartTripoint puts
        /// the form into step 0; the balancing steps later rely on B_DcBmp2 and B_DcBmp3 loaded
        /// here.
        /// </summary>
        public P_TripointMeas()
        {
            Name = "ptripointmeas ";

            HeadMenu.Text = txt.GetText(txt.FAULT3POINTRSTR);

            fb1.Click += new System.EventHandler(fb1_Click);
            fb2.Click += new System.EventHandler(fb2_Click);
            fb3.Click += new System.EventHandler(fb3_Click);
            fb4.Click += new System.EventHandler(fb4_Click);
            fb5.Click += new System.EventHandler(fb5_Click);
            fb6.Click += new System.EventHandler(fb6_Click);

            ShortBmp = LoadBitmap("bridge2\\short_tripoint.bmp");
            CloseBmp = LoadBitmap("bridge2\\close_tripoint.bmp");
            B_DcBmp2 = LoadBitmap("bridge\\b_tripoint_2.bmp");
            B_XDcBmp2 = LoadBitmap("bridge\\b_x_tripoint_2.bmp");
            B_DcBmp3 = LoadBitmap("bridge\\b_tripoint_3.bmp");
            B_XDcBmp3 = LoadBitmap("bridge\\b_x_tripoint_3.bmp");
            B_XDcOffBmp = LoadBitmap("bridge\\b_x_tripoint_off.bmp");
            B_DcOffBmp = LoadBitmap("bridge\\b_tripoint_off.bmp");

            InitCommonBrMeas2();


            StartTripoint();
        }

        /// <summary>
        /// Resets the form to step 0 with only fb1 enabled and no valid result; it is called both
        /// from the constructor and after a run is aborted.
        /// </summary>
        private void StartTripoint()
        {
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            ValidRes = false;
            ResultNotSaved = false;

            mstate = 0;
            VmOFF();
            VmButton.Text = txt.GetText(txt.VmOFFSTR);
            VmButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.VmOFF_MouseDown);
            VmButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.VmOFF_MouseUp);

            B_TripointBmp = LoadBitmap("bridge\\b_tripoint.bmp");
            B_XTripointBmp = LoadBitmap("bridge\\b_x_tripoint.bmp");
            B_ShortBmp = LoadBitmap("bridge\\b_short_tripoint.bmp");
            B_CloseBmp = LoadBitmap("bridge\\b_close_tripoint.bmp");

            // The Enter button starts hidden and is only made visible in balancing steps 3 and 5,
            // where it confirms the balance.
            EnterButton = CreateTxtButton("EnterButton", txt.ENTERSTR, 672, 300, 97, 39, new System.EventHandler(EnterButton_click));
            EnterButton.Visible = false;

            ShowPassBr();
            // dir_type 1 prepares a live measurement: the bridge command is set up with the MsgWin
            // handle, and the cable display flag, wire orientation and Mk1 are reset before the
            // diagram and keyboard are shown.
            if (@var.dir_type == 1)
            {
                InitBridgeCmd(MsgWin.Hwnd);
                ResultNotSaved = true;
                ValidRes = false;
                RefreshMSetup();
                @var.Faultres.ShowCable = 1;
                @var.Faultres.WireChange = 0;
                @var.Faultres.Mk1 = 0F;
                ShowTripoint();
                ShowFarEnd(3);
                ShowKeyboard(1);
            }
            // dir_type 0 or 2 displays a stored result; if the .res file does not load, nothing
            // beyond the empty step-0 screen is shown.
            if ((@var.dir_type == 0) || (@var.dir_type == 2))
            {
                if (loadResBin(@var.dir_filename + ".res"))
                {
                    Result(4);
                    ShowFarEnd2(3);
                    ShowTripoint();
                    FboardStop();
                    // Start/stop, save and command labels are hidden because a loaded result
                    // cannot be remeasured or saved again from here.
                    saveButton.Visible = false;
                    startstopButton.Visible = false;
                    CommandL1Label.Visible = false;
                    CommandL2Label.Visible = false;
                    if (@var.Faultres.ShowCable == 1) setbutton(fb2, txt.GetText(txt.CABLESSTR));
                    // dir_type 2 renders the loaded result as a document and then leaves through
                    // the Escape handler, so no user action is needed.
                    if (@var.dir_type == 2)
                    {
                        setupdocu(2, 28, 28, @var.Faultres.ShowCable, 4, 4, 4);
                        if (@var.setupdocument.Setup)
                        {
                            PassivSetupBlock();
                        }
                        if (@var.doctype.HtmlType | @var.doctype.PdfType)
                        {
                            // Rows 0 to 2 carry the marker values with one decimal; for example,
                            // an Mk2 of 12.34 is written as "12.3". Row 3 is a blank spacer before
                            // the fault, resistance and cable blocks.
                            docline(0, txt.GetText(txt.MK1STR),
                                @var.Faultres.Mk1.ToString("F1"));
                            docline(1, txt.GetText(txt.MK2STR),
                                @var.Faultres.Mk2.ToString("F1"));

                            docline(2, txt.GetText(txt.MK3STR),
                                @var.Faultres.Mk3.ToString("F1"));

                            docline(3, "  ", "  ");
                            FaultresBlock();
                            ResistanceBlock();
                            CableBlock();

                        } //	if (@var.doctype.HtmlType)

                        if (@var.doctype.CsvType)
                        {
                            // The CSV output uses the same row layout as the HTML/PDF branch, but
                            // with docsline and the _csv block writers.
                            docsline(0, txt.GetText(txt.MK1STR),
                                @var.Faultres.Mk1.ToString("F1"));
                            docsline(1, txt.GetText(txt.MK2STR),
                                @var.Faultres.Mk2.ToString("F1"));

                            docsline(2, txt.GetText(txt.MK3STR),
                                @var.Faultres.Mk3.ToString("F1"));

                            docsline(3, "", "");
                            FaultresBlock_csv();
                            ResistanceBlock_csv();
                            CableBlock_csv();


                        } //	if (@var.doctype.CsvType)

                        // Calls the Escape handler directly with null sender and arguments once
                        // the document has been produced.
                        docprscreen();
                        esc_Click(null, null);
                    }
                }
            }


        }
        /// <summary>
        /// In step 0 the button starts a run. In any other step, including the finished step 9, it
        /// aborts: it stops the bridge, warns about unsaved data and resets everything through
        /// StartTripoint.
        /// </summary>
        protected override void startstop_Click(object sender, System.EventArgs e)
        {
            if (mstate == 0)
            {
                LCmodeLabel.Visible = false;
                CommandL1Label.Visible = false;
                CommandL2Label.Text = txt.GetText(txt.LOOPRESMEASSTR);
                SetLabelSize(CommandL2Label);
                CommandL2Label.Visible = true;
                CommandL3Label.Visible = false;
                fb2.Enabled = false;
                // fb2 is blanked and disabled while measuring; it only regains a function in steps
                // 3, 5 and 9.
                fb2.Text = "";
                @var.Faultres.empty = 1.0E-20F;
                // MeasStart increments mstate from 0 to 1, so the run begins with the
                // loop-resistance step.
                MeasStart();
            }
            else
            {
                StopMeas();
                SaveWarn();
                FboardStop();
                DisplayClear();
                EnterButton.Visible = false;
                StartTripoint();
            }
        }

        /// <summary>
        /// Increments mstate before switching, so each case sets up the step being entered; for
        /// example, pressing Enter in step 3 makes mstate 4 and runs case 4.
        /// </summary>
        private void MeasStart()
        {
            MeasRunning = true;
            mstate++;
            switch (mstate)
            {
                #region case 1
                case 1:
                    // k is cleared so the high loop-resistance warning in step 3 is offered once
                    // per run.
                    k = 0;
                    StartLoopResMeas();
                    break;
                #endregion 1
                #region case 2
                case 2:
                    // Step 2 repeats the loop-resistance command at volt 2. The meas 13 and vgain
                    // 1 set by StartLoopResMeas are kept, and RespondToMessage stores this step's
                    // average as Faultres.rl.
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    break;
                #endregion 2
                #region case 3
                case 3:
                    // Example: rl = 15000 with k = 0 stops the bridge and asks the user. If they
                    // continue, k becomes 1 and mstate is set back to 1, so the next results run
                    // steps 1 and 2 again, and on reaching step 3 the k == 1 test skips the
                    // warning. If they decline, mstate stays 3 after StopMeas.
                    if ((@var.Faultres.rl > 10000) & (k == 0))
                    {
                        StopMeas();
                        startstopButton.BackColor = Const.REDBUTTONCOLOR;
                        if (WarningLrHighCont())
                        {
                            MeasRunning = true;
                            k = 1;
                            mstate = 1;
                            StartLoopResMeas();
                        }
                        break;
                    }
                    // Clears the null offset and the averaging filter so the balance indicator
                    // does not carry values from an earlier step.
                    poffset = 0.0F;
                    avgfilter(false, 0.0F);

                    // Step 3 is the first balancing step with bridge command meas 7 (fb6 swaps it
                    // to 8 for crossed wires). Balancing keeps readings flowing to the indicator
                    // until the user presses Enter.
                    BridgeCmd.meas = 7;
                    BridgeCmd.vgain = 0;
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    Balancing();
                    M1.Image = B_DcBmp2;
                    M2.Image = B_TripointBmp;
                    if (@var.Faultres.Lc_mode == @var.LCmodeType.Automatic)
                    {
                        M3.Image = B_CloseBmp;
                    }
                    else
                    {
                        M3.Image = B_ShortBmp;
                    }
                    EnterButton.Visible = true;
                    CommandL3Label.Text = txt.GetText(txt.MK_STORESTR);
                    CommandL3Label.ForeColor = Const.WHITETXTCOLOR;
                    SetLabelSize(CommandL3Label);
                    break;
                #endregion 3
                #region case 4
                case 4:
                    // Step 4 is entered by Enter from step 3 and takes a single meas 6 reading
                    // (resMax 1), which RespondToMessage stores as Mk2; RestTime 12 drives the
                    // countdown label.
                    startstopButton.BackColor = Const.REDBUTTONCOLOR;
                    startstopButton.Text = txt.GetText(txt.STARTSTOPSTR);
                    FboardStop();
                    resMax = 1;
                    BridgeCmd.meas = 6;
                    BridgeCmd.vgain = 0;
                    HWStart(false);
                    BrIndi.Visible = false;
                    CommandL1Label.Visible = false;
                    CommandL2Label.Visible = false;
                    CommandL3Label.Visible = false;
                    RestTimeLabel.Visible = true;
                    RestTime = 12;
                    RestTimer.Enabled = true;
                    break;
                #endregion 4
                #region case 5
                case 5:
                    // Step 5 is the second balancing step, with the offset and filter reset as in
                    // step 3 and meas 10 (12 when wires are crossed via fb6).
                    poffset = 0.0F;
                    avgfilter(false, 0.0F);
                    BridgeCmd.meas = 10;
                    BridgeCmd.vgain = 0;
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    Balancing();
                    M1.Image = B_DcBmp3;
                    M2.Image = B_TripointBmp;
                    if (@var.Faultres.Lc_mode == @var.LCmodeType.Automatic)
                    {
                        M3.Image = B_CloseBmp;
                    }
                    else
                    {
                        M3.Image = B_ShortBmp;
                    }
                    EnterButton.Visible = true;
                    CommandL3Label.Text = txt.GetText(txt.MK_STORESTR);
                    CommandL3Label.ForeColor = Const.WHITETXTCOLOR;
                    SetLabelSize(CommandL3Label);
                    break;
                #endregion 5
                #region case 6
                case 6:
                    // Step 6 takes another single meas 6 reading, stored as Mk3. The screen
                    // switches from the M1-M3 balance diagrams to the P1-P3 pictures and announces
                    // the insulation measurement, with RestTime 27.
                    resMax = 1;
                    BridgeCmd.meas = 6;
                    BridgeCmd.vgain = 0;
                    HWStart(false);
                    BrScale.Visible = false;
                    BrIndi.Visible = false;
                    BrScale.Visible = false;
                    BrIndi.Visible = false;
                    M1.Visible = false;
                    M2.Visible = false;
                    M3.Visible = false;
                    P1.Visible = true;
                    P2.Visible = true;
                    P3.Visible = true;
                    if (@var.LCmode == @var.LCmodeType.Automatic)
                    {
                        P3.Image = CloseBmp;
                        SlaveTypLabel.Visible = true;
                    }
                    else
                    {
                        P3.Image = ShortBmp;
                    }
                    startstopButton.BackColor = Const.REDBUTTONCOLOR;
                    FboardStop();
                    SlaveTypLabel.Visible = true;
                    ShowPassBr();
                    CommandL1Label.Visible = false;
                    CommandL2Label.Visible = true;
                    CommandL2Label.Text = txt.GetText(txt.INSULRESMEASSTR);
                    SetLabelSize(CommandL2Label);
                    CommandL3Label.Visible = false;
                    RestTimeLabel.Visible = true;
                    RestTime = 27;
                    RestTimer.Enabled = true;
                    break;
                #endregion 6
                #region case 7
                case 7:
                    // Step 7 measures insulation at volt 10 with HWStart(true), averaging 6
                    // readings; the command is meas 14 or 15 depending on the wire orientation
                    // chosen with fb6.
                    resMax = 6;
                    if (@var.Faultres.WireChange == 0)
                    {
                        BridgeCmd.meas = 14;
                    }
                    else
                    {
                        BridgeCmd.meas = 15;
                    }
                    BridgeCmd.vgain = 0;

                    BridgeCmd.volt = 10;
                    HWStart(true);
                    break;
                #endregion 7
                #region case 8
                case 8:
                    // Step 8 repeats at volt 2; RespondToMessage scales this step's average by
                    // 1/1,000,000 and writes it over the Fae or Fbe value stored in step 7.
                    resMax = 6;
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    break;
                #endregion 8
                #region case 9
                case 9:
                    // Step 9 is the end state: the bridge is stopped, Calcul3pole derives the
                    // result, and fb1 to fb3 switch to cable length, parameters and temperature.
                    fb2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
                    CommandL2Label.Visible = false;
                    StopMeas();
                    Calcul3pole();
                    ValidRes = true;
                    ResultNotSaved = true;
                    Result(4);
                    break;
                #endregion 9
            } // switch(mstate)
        } // MeasStart()

        /// <summary>
        /// Starts steps 1 and 2's loop-resistance measurement with 6 readings averaged per step. In
        /// automatic LC mode the slave is sent command 4 before the main bridge command goes out.
        /// </summary>
        private void StartLoopResMeas()
        {
            RestTimeLabel.Visible = true;
            RestTime = 15;
            RestTimer.Enabled = true;
            startstopButton.BackColor = Const.REDBUTTONCOLOR;
            lastmeas = 2;
            resMax = 6;
            if (@var.LCmode == @var.LCmodeType.Automatic)
            {
                InitBridgeSlaveCmd();
                BridgeSlaveCmd.scmd = 4;
                SendMeasCmd(BridgeSlaveCmd);
            }
            BridgeCmd.meas = 13;
            BridgeCmd.vgain = 1;

            BridgeCmd.volt = 10;
            HWStart(false);
        }

        /// <summary>
        /// Handles a bridge result for the current mstate; wparam and lparam are not read, and
        /// steps 0 and 9 ignore results.
        /// </summary>
        public override void RespondToMessage(int wparam, int lparam)
        {
            float test;
            switch (mstate)
            {
                #region case 1
                case 1:
                case 2:
                    // Drains every pending result, collecting only while bresix is below resMax.
                    // Once bresix equals resMax, the index is reset and the batch averaged. If
                    // averaging returns 0 or less, the step does not advance and collection
                    // restarts from index 0 on the next message.
                    if (LoadBridgeRes() > 0)
                    {
                        do
                        {
                            if (bresix < resMax) CollectBridgeRes();
                        } while (LoadBridgeRes() != 0);
                        if (bresix == resMax)
                        {
                            bresix = 0;
                            if (AverageBridgeRes(0, resMax) > 0)
                            {
                                // Only step 2 keeps its average as rl; step 1's average is not
                                // stored before advancing.
                                if (mstate == 2) @var.Faultres.rl = BridgeRes.a1;
                                MeasStart();
                            }
                        }
                    }
                    break;
                #endregion 1
                #region case 3
                case 3:
                    if (LoadBridgeRes() > 0)
                    {
                        // During balancing, each result is filtered and the VmOFF null offset
                        // subtracted; Brindi shows the difference, and the step only ends when
                        // Enter is pressed.
                        Uind = avgfilter(true, BridgeRes.a1) - poffset;
                        Brindi();
                    }
                    break;
                #endregion 3
                #region case 4
                case 4:
                    if (LoadBridgeRes() > 0)
                    {
                        // Takes the first loaded reading as Mk2 without averaging and advances to
                        // step 5.
                        test = BridgeRes.a1;
                        @var.Faultres.Mk2 = test;
                        MeasStart();
                    }
                    break;
                #endregion 4
                #region case 5
                case 5:
                    if (LoadBridgeRes() > 0)
                    {
                        Uind = avgfilter(true, BridgeRes.a1) - poffset;
                        Brindi();
                    }
                    break;
                #endregion 5
                #region case 6
                case 6:
                    if (LoadBridgeRes() > 0)
                    {
                        test = BridgeRes.a1;
                        // Takes the first loaded reading as Mk3 and advances to the insulation
                        // step 7.
                        @var.Faultres.Mk3 = test;
                        MeasStart();
                    }
                    break;
                #endregion 6
                #region case 7
                case 7:
                case 8:
                    if (LoadBridgeRes() > 0)
                    {
                        do
                        {
                            if (bresix < resMax) CollectBridgeRes();
                        } while (LoadBridgeRes() != 0);
                        if (bresix == resMax)
                        {
                            bresix = 0;
                            if (AverageBridgeRes(0, resMax) > 0)
                            {
                                test = BridgeRes.a1;
                                // In step 8 the average is scaled down; for example, 2,500,000
                                // becomes 2.5. WireChange selects whether Fae or Fbe receives it.
                                if (mstate == 8) test /= (float)1000000.0;
                                if (@var.Faultres.WireChange == 0)
                                {
                                    @var.Faultres.Fae = test;
                                }
                                else
                                {
                                    @var.Faultres.Fbe = test;
                                }
                                MeasStart();
                            }
                        }
                    }
                    break;
                #endregion 7
            } // switch (mstate)
        } //void RespondToMessage(int wparam,int lparam)

        #region Button_events
        /// <summary>
        /// Confirms a balance, advancing step 3 to 4 or 5 to 6, and hides itself so a second press
        /// cannot skip a step.
        /// </summary>
        void EnterButton_click(object sender, EventArgs e)
        {
            MeasStart();
            EnterButton.Visible = false;
        }

        /// <summary>
        /// While VmButton is held, the current filtered value becomes the offset, Voff is set and
        /// the bridge voltage is raised to 10. The diagram matches the wire orientation.
        /// </summary>
        private void VmOFF_MouseDown(object sender, EventArgs e)
        {
            poffset = filteravg;
            Voff = 1;
            if (@var.Faultres.WireChange == 0)
            {
                M1.Image = B_DcOffBmp;
            }
            else
            {
                M1.Image = B_XDcOffBmp;
            }
            CommandL1Label.Text = txt.GetText(txt.PRESSUNTILNULLSTR);
            SetLabelSize(CommandL1Label);
            CommandL2Label.Visible = false;
            CommandL3Label.Visible = false;
            BridgeCmd.volt = 10;
            SendMeasCmd(BridgeCmd);
        }

        /// <summary>
        /// On release, the offset is recaptured from filteravg and the bridge returns to volt 2. M1
        /// is set to the step-2 diagram in either orientation.
        /// </summary>
        private void VmOFF_MouseUp(object sender, EventArgs e)
        {
            poffset = filteravg;
            Voff = 0;
            if (@var.Faultres.WireChange == 0)
            {
                M1.Image = B_DcBmp2;
            }
            else
            {
                M1.Image = B_XDcBmp2;
            }
            CommandL1Label.Text = txt.GetText(txt.SETZEROSTR);
            SetLabelSize(CommandL1Label);
            CommandL2Label.Visible = true;
            CommandL3Label.Visible = true;
            BridgeCmd.volt = 2;
            SendMeasCmd(BridgeCmd);
        }

        /// <summary>
        /// fb1 only acts in the finished step 9, where it edits the cable length.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            switch (mstate)
            {
                #region case 9
                case 9:
                    SetCableLength();
                    break;
                #endregion 9
            }
        }
        private void fb2_Click(object sender, EventArgs e)
        {
            #region @var.dir_type==0
            // With dir_type 0 (a loaded result), fb2 always opens the cable data read-only,
            // whatever mstate is.
            if (@var.dir_type == 0)
            {
                ResultWithCable.ReadOnlyCableDat();
            }
            #endregion @var.dir_type==0
            else
            {
                switch (mstate)
                {
                    #region case 0
                    case 0:
                        // In step 0, fb2 changes the LC mode, and the far-end picture is redrawn
                        // to match.
                        SetLCMode();
                        ShowFarEnd(3);
                        break;
                    #endregion 0
                    #region case 3,5
                    case 3:
                    case 5:
                        // In both balancing steps fb2 and fb3 lower or raise the gain.
                        ReduceGain();
                        break;
                    #endregion 3,5
                    #region case 9
                    case 9:
                        // After the result, fb2 edits the cable parameters and redraws the cable
                        // view.
                        SetCablePar();
                        ShowCable();
                        break;
                    #endregion 9
                } // switch (mstate)
            }
        }
        private void fb3_Click(object sender, EventArgs e)
        {
            switch (mstate)
            {
                #region case 3,5
                case 3:
                case 5:
                    IncreaseGain();
                    break;
                #endregion 3,5
                #region case 9
                case 9:
                    SetCableTemp();
                    break;
                #endregion 9
            } // switch (mstate)
        }

        /// <summary>
        /// fb4 and fb5 change averaging, and only in balancing steps 3 and 5.
        /// </summary>
        private void fb4_Click(object sender, EventArgs e)
        {
            switch (mstate)
            {
                case 3:
                    ReduceAvg();
                    break;
                case 5:
                    ReduceAvg();
                    break;
            }
        }

        private void fb5_Click(object sender, EventArgs e)
        {
            switch (mstate)
            {
                case 3:
                    IncreaseAvg();
                    break;
                case 5:
                    IncreaseAvg();
                    break;
            }

        }
        /// <summary>
        /// Flips WireChange between 0 and 1; any other value is left as is. In steps 3 and 5 it
        /// also swaps the diagrams and the meas code; in other steps only the flag changes, which
        /// later selects meas 14 or 15 and Fae or Fbe.
        /// </summary>
        private void fb6_Click(object sender, EventArgs e)
        {

            switch (@var.Faultres.WireChange)
            {
                case 0:
                    @var.Faultres.WireChange = 1;
                    break;
                case 1:
                    @var.Faultres.WireChange = 0;
                    break;
            } //		switch (@var.Faultres.WireChange)
            // Step 3 uses meas 7 normally and 8 when crossed; step 5 uses 10 and 12. WireChange2
            // and WireChange3 record the orientation used in each balancing step.
            if (@var.Faultres.WireChange == 1 & mstate == 3)
            {
                M1.Image = B_XDcBmp2;
                M2.Image = B_XTripointBmp;
                WireChange2 = 1;
                BridgeCmd.meas = 8;
                BridgeCmd.vgain = 0;
                BridgeCmd.volt = 2;

            }
            if (@var.Faultres.WireChange == 1 & mstate == 5)
            {
                M1.Image = B_XDcBmp3;
                M2.Image = B_XTripointBmp;
                WireChange3 = 1;
                BridgeCmd.meas = 12;
                BridgeCmd.vgain = 0;
                BridgeCmd.volt = 2;
            }
            if (@var.Faultres.WireChange == 0 & mstate == 3)
            {
                M1.Image = B_DcBmp2;
                M2.Image = B_TripointBmp;
                WireChange2 = 0;
                BridgeCmd.meas = 7;
                BridgeCmd.vgain = 0;
                BridgeCmd.volt = 2;
            }
            if (@var.Faultres.WireChange == 0 & mstate == 5)
            {
                M1.Image = B_DcBmp3;
                M2.Image = B_TripointBmp;
                WireChange3 = 0;
                BridgeCmd.meas = 10;
                BridgeCmd.vgain = 0;
                BridgeCmd.volt = 2;
            }
            // The command is sent in every step with whatever BridgeCmd currently holds, even when
            // no branch above changed it.
            SendMeasCmd(BridgeCmd);
        }

        #endregion Button_events
    } // class P_TripointMeas
} // namespace DorroDor
