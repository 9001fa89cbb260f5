/*
 * Runs a resistance-difference bridge measurement, or replays a saved result from a .res file and
 * optionally writes it to a document. Live measuring is a step machine held in mstate. MeasStart
 * advances the step and sends that step's hardware command, and RespondToMessage handles each
 * hardware message by step, calling MeasStart again once a step's data is complete. The function
 * buttons do different jobs depending on mstate. The steps are a loop-resistance averaging pass (1
 * and 2), balancing with a live indicator (3), a single reading stored as Mk (4) and the final
 * result (5), and startstop_Click starts from step 0 or aborts back to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    class P_ResDifMeas : FaultMeasForm
    {
        /// <summary>
        /// Bridge pictures for the WireChange 0 and WireChange 1 connections; fb6 switches M2
        /// between them in step 3.
        /// </summary>
        Bitmap B_ResDifBmp;

        Bitmap B_XResDifBmp;

        public P_ResDifMeas()
        {
            this.Name = "presdifmeas ";

            HeadMenu.Text = txt.GetText(txt.RESDIFFERENCESTR);
            this.fb1.Click += new System.EventHandler(this.fb1_Click);
            this.fb2.Click += new System.EventHandler(this.fb2_Click);
            this.fb3.Click += new System.EventHandler(this.fb3_Click);
            this.fb4.Click += new System.EventHandler(this.fb4_Click);
            this.fb5.Click += new System.EventHandler(this.fb5_Click);
            this.fb6.Click += new System.EventHandler(this.fb6_Click);
            // ResDifBmp is loaded and labelled with its terminal letters once here; the other
            // bitmaps are shown unchanged in later steps.
            ResDifBmp = LoadBitmap("bridge2\\r_diff.bmp");
            WriteTxtToBmp(null, ref ResDifBmp, "B", 12, 30, 0, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref ResDifBmp, "A", 12, 80, 0, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref ResDifBmp, "E", 12, 149, 0, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref ResDifBmp, "Rb", 152, 32, 1, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref ResDifBmp, "Ra", 152, 86, 1, Const.WHITETXTCOLOR);
            ShortBmp = LoadBitmap("bridge2\\short2.bmp");
            CloseBmp = LoadBitmap("bridge2\\close2.bmp");
            B_DcBmp = LoadBitmap("bridge\\b_dc.bmp");
            B_XDcBmp = LoadBitmap("bridge\\b_x_dc.bmp");
            B_XDcOffBmp = LoadBitmap("bridge\\b_x_dc_off.bmp");
            B_DcOffBmp = LoadBitmap("bridge\\b_dc_off.bmp");
            B_ResDifBmp = LoadBitmap("bridge\\b_r_diff.bmp");
            B_XResDifBmp = LoadBitmap("bridge\\b_x_r_diff.bmp");
            B_ShortBmp = LoadBitmap("bridge\\b_short2.bmp");
            B_CloseBmp = LoadBitmap("bridge\\b_close2.bmp");
            // The Enter button starts hidden; when pressed it calls MeasStart to advance the step.
            EnterButton = CreateTxtButton("EnterButton", txt.ENTERSTR, 672, 300, 97, 39, new System.EventHandler(this.EnterButton_click));
            this.EnterButton.Visible = false;
            // The bitmaps and the Enter button are set up before StartRdif, which puts the form
            // into step 0 or loads a stored result.
            InitCommonBrMeas2();
            StartRdif();
        }

        private void StartRdif()
        {
            // Resets to step 0 with only fb2 enabled, the Vm output off and the Vm button wired to
            // its press and release handlers.
            ValidRes = false;
            ResultNotSaved = false;
            mstate = 0;
            this.fb1.Enabled = false;
            this.fb2.Enabled = true;
            this.fb3.Enabled = false;
            this.fb4.Enabled = false;
            this.fb5.Enabled = false;
            this.fb6.Enabled = false;
            VmOFF();
            VmButton.Text = txt.GetText(txt.VmOFFSTR);
            VmButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.VmOFF_MouseDown);
            VmButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.VmOFF_MouseUp);
            ShowPassBr();
            ShowResDif();
            // dir_type 1 prepares a live measurement, while 0 and 2 load a stored result file
            // named dir_filename plus ".res".
            if (@var.dir_type == 1)
            {
                InitBridgeCmd(MsgWin.Hwnd);
                ResultNotSaved = true;
                ValidRes = false;
                RefreshMSetup();
                ShowFarEnd(4);
                ShowKeyboard(3);
                SlaveTypLabel.Location = new Point(SlaveTypLabel.Location.X, 235);
            }
            if (@var.dir_type == 0 || @var.dir_type == 2)
            {
                // If the file does not load, nothing further is shown.
                if (this.loadResBin(@var.dir_filename + ".res"))
                {
                    ShowFarEnd2(4);
                    DifResult(1);
                    FboardStop();
                    saveButton.Visible = false;
                    startstopButton.Visible = false;
                    CommandL1Label.Visible = false;
                    CommandL2Label.Visible = false;
                    // dir_type 2 also writes the result into the document output and then closes
                    // the form through esc_Click.
                    if (@var.dir_type == 2)
                    {
                        setupdocu(3, 8, 8, false, 4, 4, 4);
                        if (@var.setupdocument.Setup)
                        {
                            PassivResDifBlock();
                        }
                        // HTML and PDF lines join value and unit in one string, whereas the CSV
                        // lines below pass the unit as a separate field. In both, rows 1 and 5 are
                        // blank spacers.
                        if (@var.doctype.HtmlType | @var.doctype.PdfType)
                        {
                            docline(0, txt.GetText(txt.MKSTR), @var.Faultres.Mk.ToString("F1"));
                            docline(1, "  ", " ");
                            docline(2, txt.GetText(txt.RLSTR), Ohm4(@var.Faultres.rl) + " " + @var.Faultres.Dimension);
                            docline(3, txt.GetText(txt.Ra_STR), Ohm4(@var.Faultres.ra) + " " + @var.Faultres.Dimension);
                            docline(4, txt.GetText(txt.Rb_STR), Ohm4(@var.Faultres.rb) + " " + @var.Faultres.Dimension);
                            docline(5, "  ", " ");
                            docline(6, txt.GetText(txt.DELTARSTR), Ohm4(@var.Faultres.dr) + " " + @var.Faultres.Dimension);
                            docline(7, txt.GetText(txt.DELTA2R_PER_RLSTR), Percent3(@var.Faultres.dp) + " %");
                        }
                        if (@var.doctype.CsvType)
                        {
                            docsline(0, txt.GetText(txt.MKSTR), @var.Faultres.Mk.ToString("F1"));
                            docsline(1, "  ", " ");
                            docsline(2, txt.GetText(txt.RLSTR), Ohm4(@var.Faultres.rl), @var.Faultres.Dimension);
                            docsline(3, txt.GetText(txt.Ra_STR), Ohm4(@var.Faultres.ra), @var.Faultres.Dimension);
                            docsline(4, txt.GetText(txt.Rb_STR), Ohm4(@var.Faultres.rb), @var.Faultres.Dimension);
                            docsline(5, "  ", " ");
                            docsline(6, txt.GetText(txt.DELTARSTR), Ohm4(@var.Faultres.dr), @var.Faultres.Dimension);
                            docsline(7, txt.GetText(txt.DELTA2R_PER_RLSTR), Percent3(@var.Faultres.dp), "%");
                        }
                        docprscreen();
                        esc_Click(null, null);
                    }
                }
            }
        }

        protected override void startstop_Click(object sender, System.EventArgs e)
        {
            // From step 0 this starts the sequence. In any other step it stops the hardware, warns
            // about an unsaved result, clears the display and returns to step 0.
            if (mstate == 0)
            {
                FboardStop();
                MeasRunning = false;
                this.LCmodeLabel.Visible = false;
                this.CommandL1Label.Visible = false;
                this.CommandL2Label.Text = txt.GetText(txt.LOOPRESMEASSTR);
                SetLabelSize(this.CommandL2Label);
                this.CommandL2Label.Visible = true;
                this.CommandL3Label.Visible = false;
                this.RangeLabel.Visible = false;
                @var.Faultres.empty = 1E-20f;
                MeasStart();
                return;
            }
            StopMeas();
            SaveWarn();
            FboardStop();
            DisplayClear();
            EnterButton.Visible = false;
            StartRdif();
        }

        private void MeasStart()
        {
            MeasRunning = true;
            // mstate is incremented before the switch, so each call runs the setup for the step
            // being entered.
            mstate++;
            switch (mstate)
            {
                case 1:
                    // Step 1 breaks out to the shared block after the switch. That block starts
                    // the loop-resistance pass: six results (resMax = 6), a RestTime of 15, and
                    // bridge command 13 with gain 1 and voltage 10.
                    k = 0;
                    break;
                case 2:
                    // Step 2 only changes the voltage and restarts the hardware; resMax stays 6
                    // from step 1.
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    return;
                case 3:
                    // k lets this check run once. Example: rl = 12000 with k = 0 stops the
                    // hardware and asks. If the user continues, k becomes 1 and mstate returns to
                    // 1, the break reruns the shared block, and the next step 3 skips the check.
                    // If the user declines, the method returns with the hardware stopped and
                    // mstate left at 3.
                    if (@var.Faultres.rl > 10000f & k == 0)
                    {
                        StopMeas();
                        if (!WarningLrHighCont())
                        {
                            return;
                        }
                        MeasRunning = true;
                        k = 1;
                        mstate = 1;
                        break;
                    }
                    else
                    {
                        // Balancing starts from zero offset and a reset averaging filter. The MIN
                        // range selects gain 1; any other range selects 0.
                        poffset = 0f;
                        avgfilter(false, 0f);
                        BridgeCmd.meas = 7;
                        if (@var.Faultres.Range == "MIN")
                        {
                            BridgeCmd.vgain = 1;
                        }
                        else
                        {
                            BridgeCmd.vgain = 0;
                        }
                        BridgeCmd.volt = 2;
                        HWStart(false);
                        Balancing();
                        M1.Image = B_DcBmp;
                        M2.Image = B_ResDifBmp;
                        if (@var.Faultres.Lc_mode == @var.LCmodeType.Automatic)
                        {
                            M3.Image = B_CloseBmp;
                        }
                        else
                        {
                            M3.Image = B_ShortBmp;
                        }
                        CommandL3Label.Text = txt.GetText(txt.MK_STORESTR);
                        CommandL3Label.ForeColor = Const.WHITETXTCOLOR;
                        SetLabelSize(CommandL3Label);
                        return;
                    }
                case 4:
                    if (@var.Faultres.Lc_mode == @var.LCmodeType.Automatic)
                    {
                        P3.Image = CloseBmp;
                    }
                    else
                    {
                        P3.Image = ShortBmp;
                    }
                    // Step 4 takes a single reading (resMax = 1) with command 6; RespondToMessage
                    // stores it as Mk and advances.
                    resMax = 1;
                    BridgeCmd.meas = 6;
                    HWStart(false);
                    FboardStop();
                    return;
                case 5:
                    // Step 5 ends the run and marks the result valid but unsaved before showing
                    // it.
                    StopMeas();
                    ValidRes = true;
                    ResultNotSaved = true;
                    DifResult(1);
                    return;
                default:
                    return;
            }
            // Shared by step 1 and by the retry after the high-resistance warning.
            RestTimeLabel.Visible = true;
            RestTime = 15;
            RestTimer.Enabled = true;
            startstopButton.BackColor = Const.REDBUTTONCOLOR;
            this.lastmeas = 2;
            resMax = 6;
            // In automatic LC mode a slave command with scmd 3 is sent before the local bridge
            // command.
            if (@var.LCmode == @var.LCmodeType.Automatic)
            {
                InitBridgeSlaveCmd();
                BridgeSlaveCmd.scmd = 3;
                SendMeasCmd(BridgeSlaveCmd);
            }
            BridgeCmd.meas = 13;
            BridgeCmd.vgain = 1;
            BridgeCmd.volt = 10;
            HWStart(false);
        }

        public override void RespondToMessage(System.Int32 wparam, System.Int32 lparam)
        {
            switch (mstate)
            {
                case 1:
                case 2:
                    // Nothing to do if no bridge result is pending.
                    if (LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    // Drains every pending result but collects only until bresix reaches resMax,
                    // so any extra results are read and dropped.
                    do
                    {
                        if (this.bresix < resMax)
                        {
                            CollectBridgeRes();
                        }
                    } while (LoadBridgeRes() != 0);
                    // Waits for more messages until exactly resMax results are gathered. bresix is
                    // reset before averaging, so a failed average restarts collection from zero.
                    if (this.bresix != resMax)
                    {
                        return;
                    }
                    this.bresix = 0;
                    if (AverageBridgeRes(0, resMax) == 0)
                    {
                        return;
                    }
                    // Only the step-2 average is kept as the loop resistance rl; the step-1
                    // average just advances to step 2.
                    if (mstate == 2)
                    {
                        @var.Faultres.rl = BridgeRes.a1;
                    }
                    MeasStart();
                    return;
                case 3:
                    if (LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    // Step 3 has no batching: each reading is filtered, reduced by the offset
                    // captured with the Vm button and shown on the balance indicator, without
                    // advancing the step.
                    Uind = (avgfilter(true, BridgeRes.a1) - poffset);
                    Brindi();
                    return;
                case 4:
                    if (LoadBridgeRes() == 0)
                    {
                        return;
                    }
                    float a1 = BridgeRes.a1;
                    @var.Faultres.Mk = a1;
                    MeasStart();
                    return;
                default:
                    return;
            }
        }

        private void ResDifTxToBmp(Bitmap inbmp)
        {
            WriteTxtToBmp(null, ref inbmp, "M", 0, 47, 0, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref inbmp, txt.GetText(txt.VmSTR), 69, 136, 0, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref inbmp, "B", 175, 12, 2, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref inbmp, "A", 175, 52, 2, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref inbmp, "E", 175, 92, 2, Const.WHITETXTCOLOR);
        }

        private void VmOFF_MouseDown(object sender, System.EventArgs e)
        {
            // While the button is held, the offset is taken from filteravg and the voltage is set
            // to 10. Releasing retakes the offset and restores voltage 2, so the step-3 indicator
            // reads relative to the offset at release.
            poffset = filteravg;
            Voff = 1;
            // The picture follows the current WireChange setting toggled by fb6.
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

        private void VmOFF_MouseUp(object sender, System.EventArgs e)
        {
            poffset = filteravg;
            Voff = 0;
            if (@var.Faultres.WireChange == 0)
            {
                M1.Image = B_DcBmp;
            }
            else
            {
                M1.Image = B_XDcBmp;
            }
            CommandL1Label.Text = txt.GetText(txt.SETZEROSTR);
            SetLabelSize(CommandL1Label);
            CommandL2Label.Visible = true;
            CommandL3Label.Visible = true;
            BridgeCmd.volt = 2;
            SendMeasCmd(BridgeCmd);
        }

        private void fb1_Click(object sender, System.EventArgs e)
        {
            // fb1 acts only in step 4.
            if (mstate == 4)
            {
                SetCableLength();
            }
        }

        private void fb2_Click(object sender, System.EventArgs e)
        {
            // Each function button's job depends on the step; steps not listed ignore the press.
            switch (mstate)
            {
                case 0:
                    SetLCMode();
                    ShowFarEnd(4);
                    return;
                case 1:
                case 2:
                    break;
                case 3:
                    ReduceGain();
                    return;
                case 4:
                    SetCablePar();
                    ShowCable();
                    break;
                default:
                    return;
            }
        }

        private void fb3_Click(object sender, System.EventArgs e)
        {
            switch (mstate)
            {
                case 3:
                    IncreaseGain();
                    return;
                case 4:
                    SetCableTemp();
                    break;
            }
        }

        private void fb4_Click(object sender, System.EventArgs e)
        {
            switch (mstate)
            {
                case 0:
                    // The range chosen in step 0 decides the gain used in step 3.
                    @var.Faultres.Range = "MIN";
                    RangeLabel.Text = txt.GetText(txt.DELTARMINSTR);
                    SetLabelSize(RangeLabel);
                    return;
                case 3:
                    ReduceAvg();
                    return;
            }
        }

        private void fb5_Click(object sender, System.EventArgs e)
        {
            switch (mstate)
            {
                case 0:
                    @var.Faultres.Range = "MAX";
                    RangeLabel.Text = txt.GetText(txt.DELTARMAXSTR);
                    SetLabelSize(RangeLabel);
                    // Only the MAX choice makes RangeLabel visible here.
                    RangeLabel.Visible = true;
                    return;
                case 3:
                    IncreaseAvg();
                    return;
            }
        }

        private void fb6_Click(object sender, System.EventArgs e)
        {
            // In step 3, fb6 toggles WireChange, switching the images and using command 7 for 0 or
            // 8 for 1. It restarts the hardware and then sends the command again.
            if (mstate == 3)
            {
                switch (@var.Faultres.WireChange)
                {
                    case 0:
                        @var.Faultres.WireChange = 1;
                        M1.Image = B_XDcBmp;
                        M2.Image = B_XResDifBmp;
                        BridgeCmd.meas = 8;
                        HWStart(false);
                        break;
                    case 1:
                        @var.Faultres.WireChange = 0;
                        M1.Image = B_DcBmp;
                        M2.Image = B_ResDifBmp;
                        BridgeCmd.meas = 7;
                        HWStart(false);
                        break;
                }
                SendMeasCmd(BridgeCmd);
            }
        }

        private void EnterButton_click(object sender, System.EventArgs e)
        {
            // Advances the step, then hides the button.
            MeasStart();
            EnterButton.Visible = false;
        }
    }
}
