/*
 * Drives a Murray loop fault measurement as a step sequence held in mstate, or replays a stored
 * result. StartMurray returns to state 0 and, depending on @var.dir_type, either prepares a live
 * measurement or loads a .res file and shows it; type 2 also writes document blocks. Each
 * MeasStart call advances mstate and sends the bridge command for the new step. RespondToMessage
 * handles bridge replies for the current state and calls MeasStart again once a step's readings
 * are complete. The steps measure the loop resistance rl, let the user balance the bridge, read Mk
 * and the Fae/Fbe values, and Calcul_P_Murray then derives the section resistances.
 */
using System;
using Microsoft.WindowsCE.Forms;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
	/// <summary>
	/// Measurement loop resistance with Murray loop
	/// </summary>
    class P_MurrayMeas : FaultMeasForm
    {
        /// <summary>
        /// Murray diagrams for normal and swapped wires. fb6 switches M2 between them according to
        /// Faultres.WireChange.
        /// </summary>
        Bitmap B_MurrayBmp, B_XMurrayBmp;
        public P_MurrayMeas()
        {
            Name = "pmurraymeas "; 

            HeadMenu.Text = txt.GetText(txt.FAULTMURRAYSTR);
            fb1.Click += new EventHandler(fb1_Click);
            fb2.Click += new EventHandler(fb2_Click);
            fb3.Click += new EventHandler(fb3_Click);
            fb4.Click += new EventHandler(fb4_Click);
            fb5.Click += new EventHandler(fb5_Click);
            fb6.Click += new EventHandler(fb6_Click);

            B_DcBmp = LoadBitmap("bridge\\b_dc.bmp");
            B_XDcBmp = LoadBitmap("bridge\\b_x_dc.bmp");
            B_DcOffBmp = LoadBitmap("bridge\\b_dc_off.bmp");
            B_XDcOffBmp = LoadBitmap("bridge\\b_x_dc_off.bmp");
            B_MurrayBmp = LoadBitmap("bridge\\b_murr.bmp");
            B_XMurrayBmp = LoadBitmap("bridge\\b_x_murr.bmp");
            B_ShortBmp = LoadBitmap("bridge\\b_short.bmp");
            B_CloseBmp = LoadBitmap("bridge\\b_close.bmp");

            InitCommonBrMeas2();
            StartMurray();
        }

        private void StartMurray()
        {
            // Returns the form to state 0 with only fb2 usable. startstop_Click also calls it
            // after every abort, so the sequence always restarts from the beginning.
            fb1.Enabled = false;
            fb2.Enabled = true;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            mstate = 0;
            ValidRes = false;
            ResultNotSaved = false;
            VmOFF();
            VmButton.Text = txt.GetText(txt.VmOFFSTR);
            VmButton.MouseDown += new MouseEventHandler(VmOFF_MouseDown);
            VmButton.MouseUp += new MouseEventHandler(VmOFF_MouseUp);
            ShortBmp    = LoadBitmap("bridge\\short.bmp");
            CloseBmp    = LoadBitmap("bridge\\close.bmp");
            OpenBmp     = LoadBitmap("bridge\\open.bmp");
            EnterButton = CreateTxtButton("EnterButton", txt.ENTERSTR, 672, 300, 97, 39, new EventHandler(EnterButton_click));
            EnterButton.Visible = false;
            ShowPassBr();
            // dir_type 1 starts a live measurement. Types 0 and 2 show the result file named by
            // dir_filename, and type 2 also produces a document.
            if (@var.dir_type == 1)
            {
                InitBridgeCmd(MsgWin.Hwnd);
                ResultNotSaved = true;
                RefreshMSetup();
                @var.Faultres.ShowCable = 1;
                @var.Faultres.WireChange = 0;
                ShowMurray();
                ShowFarEnd(1);
                ShowKeyboard(1);
                @var.Faultres.rl = 0;
            }
            if(@var.dir_type == 0 || @var.dir_type == 2)
            {
                // If the file does not load, nothing further is shown for these types.
                if(loadResBin(@var.dir_filename + ".res"))
                {
                    ShowFarEnd2(1);
                    Result(2);
                    FboardStop();
                    saveButton.Visible = false;
                    startstopButton.Visible = false;
                    CommandL1Label.Visible = false;
                    CommandL2Label.Visible = false;
                    if (@var.Faultres.ShowCable == 1) setbutton(fb2, txt.GetText(txt.CABLESSTR));
                    if (@var.dir_type == 2)
                    {
                        setupdocu(2, 28, 28, @var.Faultres.ShowCable, 4, 4, 4);
                        if (@var.setupdocument.Setup) PassivSetupBlock();
                        // HTML/PDF and CSV outputs are checked separately, so both can be written
                        // in one pass. The CSV form adds an extra line with blank fields before
                        // the cable block.
                        if (@var.doctype.HtmlType | @var.doctype.PdfType)
                        {
                            docline(0, txt.GetText(txt.MKSTR), @var.Faultres.Mk.ToString("F1"));
                            docline(3, "  ", "  ");
                            FaultresBlock();
                            ResistanceBlock();
                            CableBlock();
                        }
                        if (@var.doctype.CsvType)
                        {
                            docsline(0, txt.GetText(txt.MKSTR), @var.Faultres.Mk.ToString("F1"));
                            docsline(3, "  ", "  ");
                            FaultresBlock_csv();
                            ResistanceBlock_csv();
                            docsline(14, "  ", "  ");
                            CableBlock_csv();
                        }
                        docprscreen();
                        // After the screen print, esc_Click is invoked as if the escape control
                        // had been clicked.
                        esc_Click(null, null);
                    }
                }
            }
        }

        protected override void startstop_Click(object sender, EventArgs e)
        {
            // In state 0 the button starts the sequence. In any later state it stops the hardware,
            // warns about an unsaved result and restarts from state 0.
            if (mstate == 0)
            {
                MeasRunning = false;
                LCmodeLabel.Visible = false;
                CommandL1Label.Visible = false;
                CommandL2Label.Text = txt.GetText(txt.LOOPRESMEASSTR);
                SetLabelSize(CommandL2Label);
                CommandL2Label.Visible = true;
                CommandL3Label.Visible = false;
                fb2.Enabled = false;
                fb2.Text = "";
                @var.Faultres.empty = 1E-20f;
                MeasStart();
                return;
            }
            else 
            {
                StopMeas();
                SaveWarn();
                FboardStop();
                DisplayClear();
                EnterButton.Visible = false;
                StartMurray();
            }
        }
        private void MeasStart()
        {
            MeasRunning = true;
            // mstate is incremented before the switch, so each call runs the step for the new
            // state. Cases that break fall into the common tail below, which starts the
            // loop-resistance reading; the other cases return after sending their own command.
            mstate++;
            switch (mstate)
            {
                case 1:
                    k = 0;
                    break;
                case 2:
                    // State 2 reuses the state-1 command with volt changed to 2. Its averaged a1
                    // becomes Faultres.rl.
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    return;
                case 3:
                    // A loop resistance above 10000 warns only while k is 0. Declining returns
                    // with the measurement stopped. Continuing sets k = 1 and drops to state 1,
                    // which the break restarts through the tail, so the next state 3 skips the
                    // warning. Example: rl 12000 with k 0 warns; with k 1 it goes straight to
                    // balancing.
                    if ((@var.Faultres.rl > 10000) && (k == 0))
                    {
                        StopMeas();
                        if (WarningLrHighCont() == false) return;
                        MeasRunning = true;
                        k = 1;
                        mstate = 1;
                    }
                    else
                    {
                        // Balancing resets the offset and filter. The state stays 3 while
                        // RespondToMessage updates the indicator, and it advances only when
                        // MeasStart is called again, as EnterButton_click does.
                        poffset = 0;
                        avgfilter(false, 0);
                        BridgeCmd.meas = 7;
                        BridgeCmd.vgain = 0;
                        BridgeCmd.volt = 2;
                        HWStart(false);
                        Balancing();
                        M1.Image = B_DcBmp;
                        M2.Image = B_MurrayBmp;
                        if (@var.Faultres.Lc_mode == @var.LCmodeType.Automatic) 
                            M3.Image = B_CloseBmp;
                        else
                            M3.Image = B_ShortBmp;
                        CommandL3Label.Text = txt.GetText(txt.MK_STORESTR);
                        CommandL3Label.ForeColor = Const.WHITETXTCOLOR;
                        SetLabelSize(CommandL3Label);
                        return;
                    }
                    break;
                case 4:
                    startstopButton.BackColor = Const.REDBUTTONCOLOR;
                    startstopButton.Text = txt.GetText(txt.STARTSTOPSTR);
                    FboardStop();
                    // State 4 takes Mk from the first reply in RespondToMessage, stores it and
                    // moves on.
                    resMax = 1;
                    BridgeCmd.meas = 6;
                    BridgeCmd.vgain = 0;
                    HWStart(false);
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
                        P3.Image = ShortBmp;
                    CommandL1Label.Visible = false;
                    CommandL2Label.Visible = true;
                    CommandL2Label.Text = txt.GetText(txt.INSULRESMEASSTR);
                    SetLabelSize(CommandL2Label);
                    CommandL3Label.Visible = false;
                    RestTimeLabel.Visible = true;
                    RestTime = 27;
                    RestTimer.Enabled = true;
                    return;
                case 5:
                    resMax = 6;
                    // WireChange picks meas 14 or 15, following the wire orientation chosen with
                    // fb6 in state 3.
                    if (@var.Faultres.WireChange == 0) BridgeCmd.meas = 14; else BridgeCmd.meas = 15;
                    BridgeCmd.vgain = 0;
                    BridgeCmd.volt = 10;
                    HWStart(true);
                    return;
                case 6:
                    // State 6 repeats with volt 2 and the same meas. Its result overwrites the
                    // field state 5 wrote.
                    resMax = 6;
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    return;
                case 7:
                    CommandL2Label.Visible = false;
                    StopMeas();
                    fb2.Text = txt.GetText(txt.CABLESSTR);
                    // Calcul_P_Murray needs rl from state 2 and Mk from state 4. ValidRes and
                    // ResultNotSaved then mark a result that can be saved and edited through fb1
                    // to fb3.
                    Calcul_P_Murray();
                    ValidRes = true;
                    ResultNotSaved = true;
                    Result(2);
                    return;
                default:
                    return;
            }
            RestTimeLabel.Visible = true;
            RestTime = 15;
            RestTimer.Enabled = true;
            startstopButton.BackColor = Const.REDBUTTONCOLOR;
            lastmeas = 2;
            resMax = 6;
            if (@var.LCmode == @var.LCmodeType.Automatic)
            {
                InitBridgeSlaveCmd();
                BridgeSlaveCmd.scmd = 2;
                SendMeasCmd(BridgeSlaveCmd);
            }
            BridgeCmd.meas = 13;
            BridgeCmd.vgain = 1;
            BridgeCmd.volt = 10;
            HWStart(false);
        }

        public override void RespondToMessage(int wparam, int lparam)
        {
            float d;
            switch (mstate)
            {
                case 1:
                case 2:
                    // This first check returns when no reply is waiting. The loop then collects
                    // pending replies until bresix reaches resMax and drains any extras, so one
                    // message can complete a step.
                    if (LoadBridgeRes() == 0) return;
                        do
                        {
                        if (bresix < resMax) CollectBridgeRes();
                        } while (LoadBridgeRes() != 0);
                    if (bresix == resMax)
                    {
                        bresix = 0;
                        // bresix is already reset here, so if averaging returns 0 the state does
                        // not advance and collection starts over for the same step.
                        if (AverageBridgeRes(0, resMax) == 0) return;
                        // State 1's average is discarded; only state 2 stores a1 as rl.
                        if (mstate == 2) @var.Faultres.rl = BridgeRes.a1;
                        MeasStart();
                    }
                    break;
                case 3: // Set Potline Offset
                    if (LoadBridgeRes() == 0) return;
                    // poffset is the filter average captured when the Vm button was last pressed
                    // or released, so Uind is relative to that moment.
                    Uind = avgfilter(true, BridgeRes.a1) - poffset;
                    Brindi();
                    break;
                case 4: // Measure Mk
                    if (LoadBridgeRes() == 0) return;
                    d = BridgeRes.a1;
                    @var.Faultres.Mk = d;
                    MeasStart();
                    break;
				case 5:
				case 6:
                    if (LoadBridgeRes() == 0) return;
                        do
                        {
                        if (bresix < resMax) CollectBridgeRes();
                        } while (LoadBridgeRes() != 0);
                    if (bresix == resMax)
                    {
                        bresix = 0;
                        if (AverageBridgeRes(0, resMax) == 0) return;
                        d = BridgeRes.a1;
                        // State 6 results are divided by 1E6. Both states write Fae, or Fbe when
                        // the wires are swapped, so the state-6 value is the one kept.
                        if (mstate == 6) d = d / 1E6f;
                        if (@var.Faultres.WireChange == 0)
                        {
                            @var.Faultres.Fae = d;
                        }
                        else
                        {
                            @var.Faultres.Fbe = d;
                        }
                        MeasStart();
                    }
                    break;
            }
        }

        private void VmOFF_MouseDown(object sender, EventArgs e)
        {
            // Holding the Vm button shows the off diagram and sends volt 10. Releasing restores
            // the diagram and volt 2. poffset is re-taken from filteravg on both edges.
            poffset = filteravg;
            Voff = 1;
            if (@var.Faultres.WireChange == 0)
                M1.Image = B_DcOffBmp;
            else
                M1.Image = B_XDcOffBmp;
            CommandL1Label.Text = txt.GetText(txt.PRESSUNTILNULLSTR);
            SetLabelSize(CommandL1Label);
            CommandL2Label.Visible = false;
            CommandL3Label.Visible = false;
            BridgeCmd.volt = 10;
            SendMeasCmd(BridgeCmd);
        }
        private void VmOFF_MouseUp(object sender, EventArgs e)
        {
            poffset = filteravg;
            Voff = 0;
            if (@var.Faultres.WireChange == 0)
                M1.Image = B_DcBmp;
            else
                M1.Image = B_XDcBmp;
            CommandL1Label.Text = txt.GetText(txt.SETZEROSTR);
            SetLabelSize(CommandL1Label);
            CommandL2Label.Visible = true;
            CommandL3Label.Visible = true;
            BridgeCmd.volt = 2;
            SendMeasCmd(BridgeCmd);
        }
        public void Calcul_P_Murray()
        {
            // LxL is taken before Mk is clamped to 0.1–999.9, so it keeps the raw reading.
            // Example: rl 20 and Mk 250 give LxL 0.25, ra = rb = 10, rx = 250 × 20 / 2000 = 2.5
            // and ry = 7.5. Mk 1200 gives LxL 1.2, but rx uses 999.9.
            @var.Faultres.LxL = @var.Faultres.Mk/1000;
            if(@var.Faultres.Mk < 0.1)@var.Faultres.Mk = 0.1f;
            if(@var.Faultres.Mk > 999.9f)@var.Faultres.Mk = 999.9f; 
            @var.Faultres.ra = @var.Faultres.rl/2;
            @var.Faultres.rb = @var.Faultres.rl/2;
            @var.Faultres.rx = @var.Faultres.Mk * @var.Faultres.rl / 2000;
            @var.Faultres.ry = @var.Faultres.ra - @var.Faultres.rx;
        }

        private void fb1_Click(object sender, EventArgs e)
        {
            // Cable length can be set only once the result exists in state 7.
            if (mstate == 7) SetCableLength();
        }
        private void fb2_Click(object sender, EventArgs e)
        {
			// For a stored result (dir_type 0), fb2 only shows the cable data read-only, whatever
			// the state.
			if (@var.dir_type == 0) { ResultWithCable.ReadOnlyCableDat();return; }
            switch(mstate)
            {
                case 0:
                    SetLCMode();
                    ShowFarEnd(1);
                    break;
                case 3:
                    ReduceGain();
                    break;
                case 7:
                    SetCablePar();
                    ShowCable();
                    break;
            }
        }
        private void fb3_Click(object sender, EventArgs e)
        {
            switch (mstate)
            {
                case 3:
                    IncreaseGain();
                    break;
                case 7:
                    SetCableTemp();
                    break;
            }
        }
        private void fb4_Click(object sender, EventArgs e)
        {
            switch (mstate)
            {
                case 3:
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
            }
        }
        private void fb6_Click(object sender, EventArgs e)
        {
            switch (mstate)
            {
                case 3:
                    // In state 3, fb6 toggles WireChange, swaps the diagrams, switches between
                    // meas 7 and 8 and resends the command at once. WireChange later selects meas
                    // 14 or 15 and decides whether Fae or Fbe is written.
                    switch (@var.Faultres.WireChange)
                    {
                        case 0:
                            @var.Faultres.WireChange = 1;
                            M1.Image = B_XDcBmp;
                            M2.Image = B_XMurrayBmp;
                            BridgeCmd.meas = 8;
                            BridgeCmd.vgain = 0;
                            break;
                        case 1:
                            @var.Faultres.WireChange = 0;
                            M1.Image = B_DcBmp;
                            M2.Image = B_MurrayBmp;
                            BridgeCmd.meas = 7;
                            BridgeCmd.vgain = 0;
                            break;
                    }
                    SendMeasCmd(BridgeCmd);
                    break;
            }
        }
        private void EnterButton_click(object sender, EventArgs e)
        {
            // Advances the sequence by one step, for example from balancing in state 3 to the Mk
            // reading in state 4, and then hides the button.
            MeasStart();
            EnterButton.Visible = false;
        }
    }
}
