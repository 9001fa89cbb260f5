/*
 * Runs a multi-step passive bridge fault measurement as a state machine, or shows a stored result
 * from a file. The integer mstate holds the step, from 0 (idle) to 13 (result). The start/stop
 * button and the Enter button call MeasStart, which raises mstate by one, sets BridgeCmd and
 * starts the hardware. RespondToMessage then handles each bridge reply for the current step,
 * stores values in var.Faultres and calls MeasStart again when that step is done. The function
 * buttons fb1–fb6 check mstate to decide what they do, so they share that state with the sequence.
 */
using System; 

namespace DorroDor
{
    /// <summary>
    /// Bridge form built on FaultMeasForm. mstate, BridgeCmd and var.Faultres are shared by the
    /// button handlers and RespondToMessage, and every step change goes through MeasStart.
    /// </summary>
    class PACKupfMeas: FaultMeasForm 
    {
        /// <summary>
        /// Wires the six function buttons and loads the diagram bitmaps before StartAcKupfmuller
        /// runs, because StartAcKupfmuller assigns B_KupfBmp to M2 and later steps switch between
        /// these images.
        /// </summary>
        public PACKupfMeas(): base() 
        {
            this.Name   = "packupfmeas";
            this.fb1.Click += new System.EventHandler(this.fb1_Click);
            this.fb2.Click += new System.EventHandler(this.fb2_Click);
            this.fb3.Click += new System.EventHandler(this.fb3_Click);
            this.fb4.Click += new System.EventHandler(this.fb4_Click);
            this.fb5.Click += new System.EventHandler(this.fb5_Click);
            this.fb6.Click += new System.EventHandler(this.fb6_Click);
            ShortBmp    = LoadBitmap("bridge\\short.bmp");
            CloseBmp    = LoadBitmap("bridge\\close.bmp");
            OpenBmp     = LoadBitmap("bridge\\open.bmp");
            B_AcBmp     = LoadBitmap("bridge\\b_ac.bmp");
            // Bitmaps with the X in their name are the images shown while var.Faultres.WireChange
            // is 1; the others are shown while it is 0.
            B_XAcBmp    = LoadBitmap("bridge\\b_x_ac.bmp");
            B_DcOffBmp  = LoadBitmap("bridge\\b_dc_off.bmp");
            B_XDcOffBmp = LoadBitmap("bridge\\b_x_dc_off.bmp");
            B_KupfBmp   = LoadBitmap("bridge\\b_kupf.bmp");
            B_XKupfBmp  = LoadBitmap("bridge\\b_x_kupf.bmp");
            B_OpenBmp   = LoadBitmap("bridge\\b_open.bmp");
            B_ShortBmp  = LoadBitmap("bridge\\b_short.bmp");
            B_CloseBmp  = LoadBitmap("bridge\\b_close.bmp");
            InitCommonBrMeas2();
            StartAcKupfmuller();
        }

        /// <summary>
        /// Puts the form into idle step 0 and, depending on var.dir_type, either prepares the
        /// bridge for a new measurement (1) or loads and shows a stored result (0 or 2). The
        /// start/stop handler also calls it to reset after an abort, and each call builds a new
        /// Enter button.
        /// </summary>
        private void StartAcKupfmuller()
        {
            HeadMenu.Text             = txt.GetText(txt.AC_KUPFMULLERSTR);
            EnterButton               = CreateTxtButton("EnterButton", txt.ENTERSTR,
                                                          672, 300, 97, 39, new System.EventHandler(this.EnterButton_click));
            // The Enter button stays hidden until the balancing steps 7 and 11, where pressing it
            // moves the sequence on.
            EnterButton.Visible       = false;
            EnterButton.BackColor     = Const.LGREENBUTTONCOLOR;
            // Step 0 enables only fb2, whose handler in this step calls SetLCMode, so the loop
            // mode can be set only before the sequence starts.
            mstate            = 0;
            ValidRes          = false;
            ResultNotSaved    = false;
            fb1.Enabled       = false;
            fb2.Enabled       = true;
            fb3.Enabled       = false;
            fb4.Enabled       = false;
            fb5.Enabled       = false;
            fb6.Enabled       = false;
            M2.Image          = B_KupfBmp;
            ShowPassBr();
            ShowKupfmuller();
            // dir_type 1 prepares a new measurement. ShowCable is set to 1 and WireChange to 0, so
            // the first balancing step uses bridge mode 7 and the plain diagrams.
            if(var.dir_type == 1)
            {
                InitBridgeCmd(MsgWin.Hwnd);
                ResultNotSaved           = true;
                ValidRes                 = false;
                RefreshMSetup();
                var.Faultres.ShowCable   = 1;
                var.Faultres.WireChange  = 0;
                ShowFarEnd(2);
                ShowKeyboard(1);
            }
            // dir_type 0 and 2 read the result from dir_filename plus ".res". If loadResBin
            // returns false, nothing more is shown and mstate stays 0.
            if(var.dir_type == 0 || var.dir_type == 2)
            {
                if(loadResBin((var.dir_filename+".res")))
                {
                    ShowFarEnd2(2);
                    Result(6);
                    FboardStop();
                    // A stored result cannot be measured again, so the save and start/stop buttons
                    // and the command labels are hidden.
                    saveButton.Visible       = false;
                    startstopButton.Visible  = false;
                    CommandL1Label.Visible   = false;
                    CommandL2Label.Visible   = false;
                    if(var.Faultres.ShowCable == 1)
                    {
                        setbutton(fb2, txt.GetText(txt.CABLESSTR));
                    }
                    // For dir_type 2 the loaded result is also written to the selected document
                    // formats. Mk and ML use format "F1", so for example 123.456 becomes "123.5".
                    // The escape handler is then called as if it had been pressed.
                    if(var.dir_type == 2)
                    {
                        setupdocu(2, 28, 28, var.Faultres.ShowCable, 4, 4, 4);
                        if(var.setupdocument.Setup)
                        {
                            PassivSetupBlock();
                        }
                        if(var.doctype.HtmlType || var.doctype.PdfType)
                        {
                            docline(0, txt.GetText(txt.MKSTR), var.Faultres.Mk.ToString("F1"));
                            docline(1, txt.GetText(txt.MLSTR), var.Faultres.ML.ToString("F1"));
                            docline(3, "  ", "  ");
                            FaultresKupfBlock();
                            ResistanceBlock();
                            CableBlock();
                        }
                        // The CSV branch writes the same values and blocks as the HTML/PDF branch,
                        // using the _csv variants of the methods.
                        if(var.doctype.CsvType)
                        {
                            docsline(0, txt.GetText(txt.MKSTR), var.Faultres.Mk.ToString("F1"));
                            docsline(1, txt.GetText(txt.MLSTR), var.Faultres.ML.ToString("F1"));
                            docsline(3, "  ", " ");
                            FaultresKupfBlock_csv();
                            ResistanceBlock_csv();
                            CableBlock_csv();
                        }
                        docprscreen();
                        esc_Click(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Picks one of three actions by mstate. In step 0 it starts the sequence with a 3-second
        /// countdown. In any step above 1 except 8, including result step 13, it stops, warns about
        /// saving and resets through StartAcKupfmuller. In step 1, or in step 8 with manual loop
        /// mode, it only advances one step.
        /// </summary>
        protected override void startstop_Click(System.Object sender, System.EventArgs e)
        {
            if(mstate == 0)
            {
                LCmodeLabel.Visible        = false;
                fb2.Enabled                = false;
                // fb2 is disabled and cleared here, so its step-0 mode change cannot happen once
                // the sequence is running.
                fb2.Text                   = "";
                CommandL1Label.Visible     = false;
                CommandL2Label.Visible     = true;
                CommandL2Label.Text        = txt.GetText(txt.LOOPCONTROLSTR);
                SetLabelSize(CommandL2Label);
                CommandL3Label.Visible     = false;
                RestTimeLabel.Visible      = true;
                RestTime                   = 3;
                RestTimer.Enabled          = true;
                var.Faultres.empty = 1e-20f;
                MeasStart();
            }
            else if((mstate > 1) & (mstate != 8))
            {
                StopMeas();
                SaveWarn();
                FboardStop();
                DisplayClear();
                EnterButton.Visible = false;
                StartAcKupfmuller();
            }
            else if(((mstate == 8) & (var.LCmode == var.LCmodeType.Manual)) || (mstate == 1))
            {
                MeasStart();
            }
        }

        /// <summary>
        /// Raises mstate first and then sets up the new step. Steps 1–2, 3–4, 5–6 and 9–10 are
        /// pairs that use the same bridge mode with volt 10 and then 2. Steps 7 and 11 balance the
        /// bridge until Enter is pressed. Steps 8 and 12 take single mode 6 readings, and step 13
        /// computes the result. resMax sets how many readings RespondToMessage averages for each
        /// step.
        /// </summary>
        private void MeasStart()
        {
            MeasRunning = true;
            mstate++;
            switch(mstate)
            {
                // Step 1 sets resMax to 1, and step 2 keeps that value because case 2 does not
                // change it. So the first loop reading pair is not averaged over several samples.
                case 1:  startstopButton.BackColor = Const.REDBUTTONCOLOR;
                    lastmeas = 2;
                    resMax = 1;
                    // In automatic loop mode the far-end unit gets slave command 1 before the
                    // bridge starts. Step 9 sends command 2 for the second loop run.
                    if(var.LCmode == var.LCmodeType.Automatic)
                    {
                        InitBridgeSlaveCmd();
                        BridgeSlaveCmd.scmd = 1;
                        SendMeasCmd(BridgeSlaveCmd);
                    }
                    BridgeCmd.meas = 13;
                    BridgeCmd.vgain = 1;
                    BridgeCmd.volt = 10;
                    HWStart(false);
                    break;

                case 2:  BridgeCmd.volt = 2;
                    HWStart(false);
                    break;

                // A loop value below 10000 stops the run and asks whether to continue. For
                // example, rl = 8500 shows the warning. If the user declines, mstate stays at 3
                // with the hardware stopped, and the next start/stop press resets the form.
                case 3:  if(var.Faultres.rl < 10000)
                    {
                        StopMeas();
                        if(!WarningInsulLowCont())
                        {
                            break;
                        }
                        MeasRunning = true;
                        CommandL1Label.Visible  = false;
                        CommandL2Label.Text     = txt.GetText(txt.INSULRESMEASSTR);
                        SetLabelSize(CommandL2Label);
                        CommandL2Label.Visible  =  true;
                    }
                    startstopButton.BackColor = Const.REDBUTTONCOLOR;
                    RestTimeLabel.Visible     = true;
                    // Steps 3 to 6 use resMax 6 and run under one 54-second countdown.
                    RestTime = 54;
                    RestTimer.Enabled         = true;
                    lastmeas = 2;
                    resMax   = 6;
                    BridgeCmd.meas = 14;
                    BridgeCmd.vgain= 0;
                    BridgeCmd.volt = 10;
                    HWStart(true);
                    break;

                case 4:  CommandL2Label.Text = txt.GetText(txt.INSULRESMEASSTR);
                    SetLabelSize(CommandL2Label);
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    break;

                // Step 5 repeats the step 3 setup with bridge mode 15 in place of 14. Its averaged
                // value goes into Fbe, while step 3 fills Fae.
                case 5:  lastmeas = 2;
                    resMax   = 6;
                    BridgeCmd.meas = 15;
                    BridgeCmd.vgain= 0;
                    BridgeCmd.volt = 10;
                    HWStart(true);
                    break;

                case 6:  BridgeCmd.volt = 2;
                    HWStart(false);
                    break;

                // Warns when Fae and Fbe are within a factor of two of each other in both
                // directions. For example, Fae = 3 and Fbe = 5 give ratios 1.67 and 0.6, both
                // under 2, so the warning appears. Fae = 1 and Fbe = 3 give a ratio of 3, so there
                // is no warning.
                case 7:  if((var.Faultres.Fbe/var.Faultres.Fae < 2) && (var.Faultres.Fae/var.Faultres.Fbe < 2))
                    {
                        StopMeas();
                        if(!WarningP667Cont())
                        {
                            break;
                        }
                        MeasRunning = true;
                    }
                    // avgfilter is called with false and zero before balancing starts.
                    // RespondToMessage then passes each balancing reading to it with true, and the
                    // returned value drives the bridge indicator.
                    avgfilter(false, 0.0f);
                    BridgeCmd.meas = 7;
                    BridgeCmd.vgain= 0;
                    BridgeCmd.volt = 4;
                    HWStart(false);
                    ACBalancing();
                    // The sequence waits in step 7 until Enter is pressed. EnterButton_click then
                    // calls MeasStart to reach step 8.
                    EnterButton.Visible       = true;
                    HeadMenu.Text             = txt.GetText(txt.KUPFMULLER_1_STR);
                    M1.Image                  = B_AcBmp;
                    M2.Image                  = B_KupfBmp;
                    // The M3 picture depends on var.Faultres.Lc_mode. The start/stop handler and
                    // step 8 use var.LCmode instead.
                    if(var.Faultres.Lc_mode == var.LCmodeType.Automatic)
                    {
                        M3.Image      = B_OpenBmp;
                    }
                    else
                    {
                        M3.Visible    = false;
                    }
                    CommandL3Label.Text      = txt.GetText(txt.ML_STORESTR);
                    SetLabelSize(CommandL3Label);
                    CommandL3Label.ForeColor = Const.WHITELABELCOLOR;
                    break;

                // Step 8 takes mode 6 readings for ML. When var.Faultres.Lc_mode is automatic, the
                // first reading advances the sequence. In manual mode each reading overwrites ML,
                // and the value from the last reading before start/stop is pressed is the one
                // kept.
                case 8:  FboardStop();
                    resMax   = 1;
                    BridgeCmd.meas = 6;
                    BridgeCmd.vgain= 0;
                    HWStart(false);
                    GainLabel.Visible        = false;
                    BrIndi.Visible           = false;
                    M1.Visible               = false;
                    M2.Visible               = false;
                    M3.Visible               = false;
                    P1.Visible               = true;
                    P2.Visible               = true;
                    P3.Visible               = true;
                    if(var.LCmode == var.LCmodeType.Automatic)
                    {
                        P3.Image             = CloseBmp;
                        SlaveTypLabel.Visible= true;
                    }
                    else
                    {
                        P3.Image               = ShortBmp;
                        startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                        CommandL1Label.Text    = txt.GetText(txt.JOIN_ABSTR);
                        SetLabelSize(CommandL1Label);
                        CommandL2Label.Text    = txt.GetText(txt.CONTINUEWITHSTARTSTR);
                        SetLabelSize(CommandL2Label);
                    }
                    CommandL3Label.Visible     = false;
                    ShowPassBr();
                    HeadMenu.Text              = txt.GetText(txt.AC_KUPFMULLERSTR);
                    // k = 0 allows the single loop-resistance repeat that step 11 may start.
                    k = 0;
                    break;

                case 9:  CommandL1Label.Visible     = false;
                    CommandL2Label.Text     = "Loopresistance measurement";
                    SetLabelSize(CommandL2Label);
                    CommandL3Label.Visible  = false;
                    RestTimeLabel.Visible   = true;
                    // The second loop run uses resMax 6, so it is averaged over six readings,
                    // unlike the first run.
                    RestTime                = 18;
                    RestTimer.Enabled       = true;
                    startstopButton.BackColor = Const.REDBUTTONCOLOR;
                    if(var.LCmode == var.LCmodeType.Automatic)
                    {
                        InitBridgeSlaveCmd();
                        BridgeSlaveCmd.scmd = 2;
                        SendMeasCmd(BridgeSlaveCmd);
                    }
                    lastmeas = 2;
                    resMax   = 6;
                    BridgeCmd.meas = 13;
                    BridgeCmd.vgain= 1;
                    BridgeCmd.volt = 10;
                    HWStart(false);
                    break;

                case 10: BridgeCmd.volt = 2;
                    HWStart(false);
                    break;

                // If rl is above 10000 on the first pass, the user is warned. On continue, mstate
                // is set to 9 and control jumps to case 9 without going through MeasStart, so
                // steps 9–10 run once more. k = 1 blocks another repeat. For example, rl = 12000
                // twice in a row gives one repeat, and the second pass goes on to balancing.
                case 11: if((var.Faultres.rl > 10000) & (k == 0))
                    {
                        StopMeas();
                        if(!WarningLrHighCont())
                        {
                            break;
                        }
                        RestTimeLabel.Visible   = false;
                        CommandL1Label.Visible  = true;
                        mstate = 9;
                        k = 1;
                        MeasRunning = true;
                        goto case 9;
                    }
                    // The wire choice made with fb6 decides the bridge mode here: 8 with the X
                    // diagrams, or 7 with the plain ones.
                    if(var.Faultres.WireChange == 1)
                    {
                        M1.Image = B_XAcBmp;
                        M2.Image = B_XKupfBmp;
                        BridgeCmd.meas = 8;
                    }
                    else
                    {
                        M1.Image = B_AcBmp;
                        M2.Image = B_KupfBmp;
                        BridgeCmd.meas = 7;
                    }
                    if(var.Faultres.Lc_mode == var.LCmodeType.Automatic)
                    {
                        M3.Image = B_CloseBmp;
                    }
                    else
                    {
                        M3.Image = B_ShortBmp;
                    }
                    avgfilter(false, 0.0f);
                    BridgeCmd.vgain= 0;
                    BridgeCmd.volt = 4;
                    HWStart(false);
                    ACBalancing();
                    HeadMenu.Text             = txt.GetText(txt.KUPFMULLER_2_STR);
                    EnterButton.Visible       = true;
                    SlaveTypLabel.Visible     = false;
                    CommandL3Label.Visible    = true;
                    CommandL3Label.ForeColor  = Const.WHITELABELCOLOR;
                    CommandL3Label.Text       = txt.GetText(txt.MK_STORESTR);
                    SetLabelSize(CommandL3Label);
                    break;

                // Step 12 takes one mode 6 reading. RespondToMessage stores it as Mk and advances
                // to 13 in either loop mode, so the green start button shown here in manual mode
                // is not needed to move on.
                case 12: AcBrScale.Visible        = false;
                    BrIndi.Visible           = false;
                    M1.Visible               = false;
                    M2.Visible               = false;
                    M3.Visible               = false;
                    SlaveTypLabel.Visible    = false;
                    CommandL1Label.Visible   = false;
                    CommandL2Label.Visible   = false;
                    CommandL3Label.Visible   = false;
                    GainLabel.Visible        = false;
                    fb6.Text                 = "";
                    ShowPassBr();
                    P1.Visible               = true;
                    P2.Visible               = true;
                    P3.Visible               = true;
                    if(var.LCmode == var.LCmodeType.Automatic)
                    {
                        P3.Image              = CloseBmp;
                        SlaveTypLabel.Visible = true;
                    }
                    else
                    {
                        P3.Image              = ShortBmp;
                        startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    }
                    HeadMenu.Text             = txt.GetText(txt.AC_KUPFMULLERSTR);
                    resMax   = 1;
                    BridgeCmd.meas = 6;
                    BridgeCmd.vgain= 0;
                    HWStart(false);
                    break;

                // Stops the hardware, computes the result and marks it valid but not yet saved.
                // From here fb1 to fb3 edit the cable length, parameters and temperature.
                case 13: fb2.Font = new System.Drawing.Font("Tahoma", 14, System.Drawing.FontStyle.Regular);
                    StopMeas();
                    CalcKupfm();
                    ValidRes = true;
                    ResultNotSaved = true;
                    Result(6);
                    break;
            }
        }

        /// <summary>
        /// Handles each bridge message for the current step. In averaging steps it drains every
        /// available reading and collects them only while bresix is below resMax, so extra readings
        /// are dropped. Once bresix equals resMax, the count resets, the readings are averaged and
        /// the step advances. If AverageBridgeRes returns 0, the step does not advance.
        /// </summary>
        public override void RespondToMessage(int wparam, int lparam)
        {
            float val;
            switch(mstate)
            {
                case  1:
                case  2:
                    if(LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    do
                    {
                        if(bresix < resMax)
                        {
                            CollectBridgeRes();
                        }
                    }
                    while(LoadBridgeRes() != 0);
                    if(bresix == resMax)
                    {
                        bresix = 0;
                        if(AverageBridgeRes(0, resMax) == 0)
                        {
                            return;
                        }
                        // Only the second run of each pair (volt 2) stores its averaged value. The
                        // first run is averaged and then discarded.
                        if(mstate == 2)
                        {
                            var.Faultres.rl = (float)BridgeRes.a1;
                        }
                        MeasStart();
                    }
                    break;

                case  3:
                case  4:
                    if(LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    do
                    {
                        if(bresix < resMax)
                        {
                            CollectBridgeRes();
                        }
                    }
                    while(LoadBridgeRes() != 0);
                    if(bresix == resMax)
                    {
                        bresix = 0;
                        if(AverageBridgeRes(0, resMax) == 0)
                        {
                            return;
                        }
                        val    = (float)BridgeRes.a1;
                        // The averaged value is divided by 1,000,000 before it is stored. For
                        // example, a1 = 2,500,000 becomes 2.5 in Fae, and step 6 does the same for
                        // Fbe.
                        val   /= 1000000.0F;
                        if(mstate == 4)
                        {
                            var.Faultres.Fae = val;
                        }
                        MeasStart();
                    }
                    break;

                case  5:
                case  6:
                    if(LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    do
                    {
                        if(bresix < resMax)
                        {
                            CollectBridgeRes();
                        }
                    }
                    while(LoadBridgeRes() != 0);
                    if(bresix == resMax)
                    {
                        bresix = 0;
                        if(AverageBridgeRes(0, resMax) == 0)
                        {
                            return;
                        }
                        val    = (float)BridgeRes.a1;
                        val   /= 1000000.0F;
                        if(mstate == 6)
                        {
                            var.Faultres.Fbe = val;
                        }
                        MeasStart();
                    }
                    break;

                // During balancing each reading only updates Uind and the indicator. The step ends
                // through the Enter button, not here.
                case  7:
                    if(LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    Uind = avgfilter(true, (float)BridgeRes.a1);
                    Brindi();
                    break;

                case  8:
                    if(LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    val    = (float)BridgeRes.a1;
                    var.Faultres.ML = val;
                    if(var.Faultres.Lc_mode == var.LCmodeType.Automatic)
                    {
                        MeasStart();
                    }
                    break;

                case  9:
                case 10:
                    if(LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    do
                    {
                        if(bresix < resMax)
                        {
                            CollectBridgeRes();
                        }
                    }
                    while(LoadBridgeRes() != 0);
                    if(bresix == resMax)
                    {
                        bresix = 0;
                        if(AverageBridgeRes(0, resMax) == 0)
                        {
                            return;
                        }
                        if(mstate == 10)
                        {
                            var.Faultres.rl = (float)BridgeRes.a1;
                        }
                        MeasStart();
                    }
                    break;

                case 11:
                    if(LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    Uind = avgfilter(true, (float)BridgeRes.a1);
                    Brindi();
                    break;

                case 12:
                    if(LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    val    = (float)BridgeRes.a1;
                    var.Faultres.Mk = val;
                    MeasStart();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Acts only on the result screen, step 13.
        /// </summary>
        private void fb1_Click(System.Object sender, System.EventArgs e)
        {
            if(mstate == 13)
            {
                SetCableLength();
                return;
            }
        }

        private void fb2_Click(System.Object sender, System.EventArgs e)
        {
            // With dir_type 0, fb2 opens the stored cable data read-only in any step, before
            // mstate is checked.
            if(var.dir_type == 0)
            {
                ResultWithCable.ReadOnlyCableDat(); return;
            }
            switch(mstate)
            {
                case 0:  SetLCMode();
                    ShowFarEnd(2);
                    break;

                // Steps 7 and 11 are the balancing steps. Here fb2 lowers the gain and fb3 raises
                // it.
                case 7:   ReduceGain();
                    break;

                case 11:  ReduceGain();
                    break;

                case 13: SetCablePar();
                    ShowCable();
                    break;
            }
        }

        private void fb3_Click(System.Object sender, System.EventArgs e)
        {
            switch(mstate)
            {
                case 7:   IncreaseGain();
                    break;

                case 11:  IncreaseGain();
                    break;

                case 13: SetCableTemp();
                    break;
            }
        }

        private void fb4_Click(System.Object sender, System.EventArgs e)
        {
        }

        private void fb5_Click(System.Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Switches var.Faultres.WireChange between 0 and 1, sets bridge mode 8 or 7 with matching
        /// diagrams, and sends BridgeCmd at once whatever the step. WireChange1 records the choice
        /// in steps 3 and 7, and WireChange2 in step 11. If WireChange holds any other value,
        /// nothing is switched, but the command is still sent.
        /// </summary>
        private void fb6_Click(System.Object sender, System.EventArgs e)
        {
            switch(var.Faultres.WireChange)
            {
                case 0:
                    var.Faultres.WireChange = 1;
                    M1.Image = B_XAcBmp;
                    M2.Image = B_XKupfBmp;
                    BridgeCmd.meas = 8;
                    BridgeCmd.vgain= 0;
                    break;
                case 1:
                    var.Faultres.WireChange = 0;
                    M1.Image = B_AcBmp;
                    M2.Image = B_KupfBmp;
                    BridgeCmd.meas = 7;
                    BridgeCmd.vgain= 0;
                    break;
            }
            if(var.Faultres.WireChange == 1)
            {
                if((mstate == 3) || (mstate == 7))
                {
                    M1.Image = B_XAcBmp;
                    M2.Image = B_XKupfBmp;
                    WireChange1 = 1;
                }
            }
            if((var.Faultres.WireChange == 1) && (mstate == 11))
            {
                M1.Image = B_XAcBmp;
                M2.Image = B_XKupfBmp;
                WireChange2 = 1;
            }
            if(var.Faultres.WireChange == 0)
            {
                if((mstate == 3) || (mstate == 7))
                {
                    M1.Image = B_AcBmp;
                    M2.Image = B_KupfBmp;
                    WireChange1 = 0;
                }
            }
            if((var.Faultres.WireChange == 0) && (mstate == 11))
            {
                M1.Image = B_AcBmp;
                M2.Image = B_KupfBmp;
                WireChange2 = 0;
            }
            SendMeasCmd(BridgeCmd);
        }

        /// <summary>
        /// Shown only in balancing steps 7 and 11. It moves to step 8 or 12 and hides itself, so a
        /// second press cannot skip a step.
        /// </summary>
        private void EnterButton_click(System.Object sender, System.EventArgs e)
        {
            MeasStart();
            EnterButton.Visible = false;
        }
    }
}
