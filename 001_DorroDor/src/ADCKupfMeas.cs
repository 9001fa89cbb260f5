/*
 * Runs a bridge fault measurement as a numbered state machine held in mstate. startstop_Click and
 * MeasStart advance the state and send a BridgeCmd for each step. RespondToMessage gathers resMax
 * hardware samples per step, averages them, stores the derived values in var.Faultres and calls
 * MeasStart again to move on. Steps 1–3 read wire-pair values, 4–5 and 9–10 derive the loop
 * resistance rl, 6–7 and 11–12 derive Fae, Fbe, ML and Mk, and step 13 computes and shows the
 * result, with guard checks at steps 6, 8 and 11 that can warn, reset or jump back. With dir_type
 * 0 or 2 the form instead loads a saved .res file and shows it or writes documentation from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor;

/// <summary>
/// Progress lives in mstate: 0 is idle, 1–12 are measuring steps and 13 shows the result. fb1–fb3
/// and the start/stop button change meaning with that state.
/// </summary>
internal class ADCKupfMeas : FaultMeasForm
{
    public ADCKupfMeas()
    {
        Name = "adckupfmeas";
        // The three function buttons are wired once here, and each handler switches on mstate, so
        // a button acts differently at idle and on a finished result.
        fb1.Click += new EventHandler(fb1_Click);
        fb2.Click += new EventHandler(fb2_Click);
        fb3.Click += new EventHandler(fb3_Click);
        // The short and close bitmaps are put into P3 at step 8 to show the far-end connection.
        // The open bitmap is loaded with them.
        ShortBmp = LoadBitmap("bridge\\short.bmp");
        CloseBmp = LoadBitmap("bridge\\close.bmp");
        OpenBmp = LoadBitmap("bridge\\open.bmp");
        HeadMenu.Text = txt.GetText(txt.FAULTKUPFMULLERSTR);
        InitCommonBrMeas2();
        Start_A_Kupfmuller();
    }

    /// <summary>
    /// Resets to idle (mstate 0, no valid or unsaved result, only fb1 enabled) and then branches on
    /// var.dir_type. It is also the restart path after an abort, a low-insulation warning or a
    /// bridge-mode change, so those cases return to this same starting point.
    /// </summary>
    private void Start_A_Kupfmuller()
    {
        mstate = 0;
        ValidRes = false;
        ResultNotSaved = false;
        fb1.Enabled = true;
        fb2.Enabled = false;
        fb3.Enabled = false;
        SlaveTypLabel.Visible = true;
        ShowActBr();
        ShowKupfmuller();
        // With dir_type 1 a new measurement is prepared: the bridge command is initialised for the
        // message window and the result is flagged unsaved from the start.
        if (var.dir_type == 1)
        {
            InitBridgeCmd(MsgWin.Hwnd);
            ResultNotSaved = true;
            ValidRes = false;
            RefreshMSetup();
            var.Faultres.ShowCable = 1;
            ShowKeyboard(1);
            ShowFarEnd(2);
        }
        // With dir_type 0 or 2 the stored result is read from dir_filename plus ".res". If loading
        // fails, nothing more happens and the form stays idle. A loaded result is shown with the
        // start, save and command controls hidden, so it cannot be remeasured here.
        if ((var.dir_type == 0 || var.dir_type == 2) && loadResBin(var.dir_filename + ".res"))
        {
            Result(5);
            ShowFarEnd2(2);
            FboardStop();
            saveButton.Visible = false;
            startstopButton.Visible = false;
            CommandL1Label.Visible = false;
            CommandL2Label.Visible = false;
            // fb2 is relabelled for cable data only when the stored result has ShowCable set.
            if (var.Faultres.ShowCable == 1)
            {
                setbutton(fb2, txt.GetText(txt.CABLESSTR));
            }
            // dir_type 2 writes documentation with no user input: setup blocks if enabled, then
            // the result blocks, then docprscreen, and finally the form closes through esc_Click.
            if (var.dir_type == 2)
            {
                setupdocu(3, 28, 28, var.Faultres.ShowCable, 4, 4, 4);
                if (var.setupdocument.Setup)
                {
                    ActiveSetupBlock();
                }
                if (var.doctype.HtmlType || var.doctype.PdfType)
                {
                    FaultresKupfBlock();
                    ResistanceBlock();
                    DisturberBlock();
                    CableBlock();
                }

                // HTML/PDF and CSV are separate checks, so both sets of blocks are written when
                // both document types are selected.
                if (var.doctype.CsvType)
                {
                    FaultresKupfBlock_csv();
                    ResistanceBlock_csv();
                    DisturberBlock_csv();
                    CableBlock_csv();
                }

                docprscreen();
                esc_Click(null, null);
            }
        }
    }

    protected override void startstop_Click(object sender, EventArgs e)
    {
        // These three checks are exclusive. The first one moves mstate to 1, and only that branch
        // runs in the same click.
        if (mstate == 0)
        {
            LCmodeLabel.Visible = false;
            fb1.Enabled = false;
            fb1.Text = "";
            fb2.Enabled = false;
            fb2.Text = "";
            CommandL1Label.Visible = false;
            CommandL2Label.Visible = true;
            CommandL2Label.Text = txt.GetText(txt.VOLTAGEMEASSTR);
            SetLabelSize(CommandL2Label);
            CommandL3Label.Visible = false;
            RestTimeLabel.Visible = true;
            // The rest countdown is 28 when LCmode is non-zero and 18 when it is 0.
            RestTime = ((var.LCmode != 0) ? 28 : 18);
            RestTimer.Enabled = true;
            var.Faultres.empty = 1E-20f;
            // mstate is 0 here, so MeasStart moves it to 1 and starts the first step.
            MeasStart();
        }
        else if (mstate > 1 && mstate != 8)
        {
            // A press during any step other than 1 and 8 aborts: the hardware is stopped, SaveWarn
            // runs and the form restarts from idle. This branch also covers mstate 13, so a press
            // on a finished result discards it after SaveWarn.
            StopMeas();
            SaveWarn();
            FboardStop();
            DisplayClear();
            Start_A_Kupfmuller();
        }
        else if ((mstate == 8 && var.LCmode == var.LCmodeType.Manual) || mstate == 1)
        {
            // At step 8 in manual LC mode this press continues to step 9 after the join prompt. At
            // step 1 it moves on to step 2.
            MeasStart();
        }
    }

    /// <summary>
    /// Increments mstate and sets BridgeCmd for that step before HWStart sends it. Results come
    /// back through RespondToMessage, which calls this method again once a step's average is ready.
    /// Values outside 1–13 return without doing anything. Paired steps (4/5, 6/7, 9/10, 11/12) send
    /// the same meas code with volt 10 and then volt 2, because the derived values use the
    /// difference between the two readings.
    /// </summary>
    private void MeasStart()
    {
        MeasRunning = true;
        mstate++;
        switch (mstate)
        {
            default:
                return;
            case 1:
                // cgain is 0 in BRmode 0 and 1 otherwise. resMax 6 means six samples are averaged
                // for each of steps 1–3.
                BridgeCmd.cgain = ((var.BRmode == 0) ? 0 : 1);
                Delay.Interval = 0;
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                // In automatic LC mode the far-end unit gets slave command 1 here. Step 9 sends
                // command 2.
                if (var.LCmode == var.LCmodeType.Automatic)
                {
                    InitBridgeSlaveCmd();
                    BridgeSlaveCmd.scmd = 1;
                    SendMeasCmd(BridgeSlaveCmd);
                }

                resMax = 6;
                BridgeCmd.meas = 1;
                BridgeCmd.vgain = 0;
                HWStart(disch: false);
                return;
            case 2:
                BridgeCmd.meas = 2;
                HWStart(disch: false);
                return;
            case 3:
                BridgeCmd.meas = 3;
                HWStart(disch: false);
                return;
            case 4:
                CommandL2Label.Text = txt.GetText(txt.LOOPCONTROLSTR);
                SetLabelSize(CommandL2Label);
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                // Ten samples per point are averaged for the loop resistance at steps 4–5.
                resMax = 10;
                BridgeCmd.meas = 19;
                BridgeCmd.vgain = 0;
                BridgeCmd.volt = 10;
                HWStart(disch: false);
                return;
            case 5:
                BridgeCmd.volt = 2;
                HWStart(disch: false);
                return;
            case 6:
                // rl from step 5 is checked first. Below 10000 the run is abandoned with an
                // insulation warning and the form resets to idle instead of continuing.
                if (var.Faultres.rl < 10000f)
                {
                    StopMeas();
                    WarningInsulLowOpen();
                    FboardStop();
                    DisplayClear();
                    Start_A_Kupfmuller();
                    return;
                }

                CommandL2Label.Text = txt.GetText(txt.KUPFMULLER_1_STR);
                SetLabelSize(CommandL2Label);
                resMax = 6;
                BridgeCmd.meas = 22;
                BridgeCmd.volt = 10;
                BridgeCmd.vgain = 0;
                // Within this form, HWStart is given disch: true only at this step.
                HWStart(disch: true);
                return;
            case 7:
                BridgeCmd.volt = 2;
                // The second insulation point sets Delay.Interval to 6000. While Delay is enabled,
                // RespondToMessage drops incoming results. k is cleared so that step 8 applies its
                // ML check.
                Delay.Interval = 6000;
                HWStart(disch: false);
                k = 0;
                return;
            case 8:
                // The prompt branch runs when ML is not above 667 (a NaN ML also passes, since the
                // comparison is negated) or when k is set by a jump back. Otherwise the user is
                // warned and asked whether to continue.
                if ((!(var.Faultres.ML > 667f)) || k != 0)
                {
                    // Automatic mode shows the close picture and waits for the next hardware
                    // message to advance. Manual mode shows the short picture, turns the button
                    // green and prompts the user to press start.
                    if (var.LCmode == var.LCmodeType.Automatic)
                    {
                        P3.Image = CloseBmp;
                        CommandL1Label.Visible = false;
                    }
                    else
                    {
                        P3.Image = ShortBmp;
                        startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                        CommandL1Label.Text = txt.GetText(txt.JOIN_ABSTR);
                        SetLabelSize(CommandL1Label);
                        CommandL2Label.Text = txt.GetText(txt.CONTINUEWITHSTARTSTR);
                        SetLabelSize(CommandL2Label);
                        CommandL1Label.Visible = true;
                    }

                    P3.Visible = true;
                    CommandL2Label.Visible = true;
                    CommandL3Label.Visible = false;
                    k = 0;
                }
                else
                {
                    // If the user continues and LCmode is 0, mstate goes back to 7 with k = 1, so
                    // the next MeasStart lands on step 8 again and takes the prompt branch.
                    // Otherwise the rest timer restarts at 28 and MeasStart goes straight to step
                    // 9. If the user declines, the hardware stays stopped at step 8.
                    StopMeas();
                    if (WarningP667Cont())
                    {
                        startstopButton.BackColor = Const.REDBUTTONCOLOR;
                        if (var.LCmode == 0)
                        {
                            mstate = 7;
                            k = 1;
                        }
                        else
                        {
                            RestTimeLabel.Visible = true;
                            RestTime = 28;
                            RestTimer.Enabled = true;
                        }

                        MeasStart();
                    }
                }

                return;
            case 9:
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                // With LCmode 0 the rest timer restarts at 5.
                if (var.LCmode == 0)
                {
                    RestTimer_OFF();
                    RestTimeLabel.Visible = true;
                    RestTime = 5;
                    RestTimer.Enabled = true;
                }

                CommandL1Label.Visible = false;
                CommandL2Label.Text = txt.GetText(txt.LOOPRESMEASSTR);
                SetLabelSize(CommandL2Label);
                CommandL3Label.Visible = false;
                if (var.LCmode == var.LCmodeType.Automatic)
                {
                    InitBridgeSlaveCmd();
                    BridgeSlaveCmd.scmd = 2;
                    SendMeasCmd(BridgeSlaveCmd);
                }

                // Delay.Interval is cleared for this step. vgain 1 differs from steps 4–5, which
                // used 0.
                Delay.Interval = 0;
                resMax = 6;
                BridgeCmd.meas = 19;
                BridgeCmd.vgain = 1;
                BridgeCmd.volt = 10;
                HWStart(disch: false);
                return;
            case 10:
                BridgeCmd.volt = 2;
                HWStart(disch: false);
                return;
            case 11:
                // rl from step 10 is checked. Above 10000, after WarningLrHigh, mstate is set to 7
                // with k = 1, so MeasStart re-enters step 8's prompt branch and asks for the
                // connection again.
                if (var.Faultres.rl > 10000f)
                {
                    StopMeas();
                    WarningLrHigh();
                    k = 1;
                    mstate = 7;
                    RestTimeLabel.Visible = false;
                    CommandL1Label.Visible = true;
                    MeasStart();
                    return;
                }

                CommandL2Label.Text = txt.GetText(txt.KUPFMULLER_2_STR);
                SetLabelSize(CommandL2Label);
                resMax = 10;
                BridgeCmd.meas = 22;
                BridgeCmd.volt = 10;
                HWStart(disch: false);
                return;
            case 12:
                BridgeCmd.volt = 2;
                HWStart(disch: false);
                return;
            case 13:
                // The final step stops the hardware, calls setHWloop(1) and computes the result
                // with CalcKupfm. It is then marked valid and unsaved and displayed, and fb1–fb3
                // now act on cable length, parameters and temperature.
                StopMeas();
                setHWloop(1);
                CalcKupfm();
                ValidRes = true;
                ResultNotSaved = true;
                Result(5);
                ShowFarEnd2(2);
                return;
        }
    }


    /// <summary>
    /// The message parameters are not used. LoadBridgeRes is polled, and a 0 return means no result
    /// is pending, so a first 0 ends the call.
    /// </summary>
    public override void RespondToMessage(int wparam, int lparam)
    {
        if (LoadBridgeRes() == 0)
        {
            return;
        }

        // While Delay runs, every pending result is drained and bresix is reset, so readings taken
        // during the wait never enter an average.
        if (Delay.Enabled)
        {
            bresix = 0;
            while (LoadBridgeRes() != 0)
            {
            }
        }
        else
        {
            _ = BridgeRes.status;
            switch (mstate)
            {
                case 1:
                case 2:
                case 3:
                    {
                        // Results are collected only while bresix is below resMax; any extra ones
                        // are loaded and dropped. At resMax the batch is averaged and bresix
                        // reset. If AverageBridgeRes returns non-zero, the step's values are
                        // stored and MeasStart advances. A zero return leaves mstate unchanged, so
                        // the next message starts a new batch for the same step.
                        do
                        {
                            if (bresix < resMax)
                            {
                                CollectBridgeRes();
                            }
                        } while (LoadBridgeRes() != 0);
                        if (bresix == resMax)
                        {
                            bresix = 0;
                            if (AverageBridgeRes(0, resMax) != 0)
                            {
                                if (mstate == 1)
                                {
                                    var.Faultres.V_DCab = BridgeRes.a1;
                                    var.Faultres.V_ACab = BridgeRes.a2;
                                }

                                if (mstate == 2)
                                {
                                    var.Faultres.V_DCaE = BridgeRes.a1;
                                    var.Faultres.V_ACaE = BridgeRes.a2;
                                }

                                if (mstate == 3)
                                {
                                    var.Faultres.V_DCbE = BridgeRes.a1;
                                    var.Faultres.V_ACbE = BridgeRes.a2;
                                }

                                MeasStart();
                            }
                        }

                        break;
                    }
                case 4:
                case 5:
                    {
                        do
                        {
                            if (bresix < resMax)
                            {
                                CollectBridgeRes();
                            }
                        } while (LoadBridgeRes() != 0);
                        if (bresix == resMax)
                        {
                            bresix = 0;
                            if (AverageBridgeRes(0, resMax) != 0)
                            {
                                if (mstate == 4)
                                {
                                    U1 = BridgeRes.a1;
                                    Ia1 = BridgeRes.a2;
                                }

                                if (mstate == 5)
                                {
                                    U2 = BridgeRes.a1;
                                    Ia2 = BridgeRes.a2;
                                    // rl is the magnitude of ΔU/ΔI between the two points. For
                                    // example, U1 = 10, Ia1 = 0.001, U2 = 2 and Ia2 = 0.0002 give
                                    // |−8 / −0.0008| = 10000, exactly the limit step 6 tests.
                                    var.Faultres.rl = Math.Abs((U2 - U1) / (Ia2 - Ia1));
                                }

                                MeasStart();
                            }
                        }

                        break;
                    }
                case 6:
                case 7:
                    {
                        do
                        {
                            if (bresix < resMax)
                            {
                                CollectBridgeRes();
                            }
                        } while (LoadBridgeRes() != 0);
                        if (bresix == resMax)
                        {
                            bresix = 0;
                            if (AverageBridgeRes(0, resMax) != 0)
                            {
                                if (mstate == 6)
                                {
                                    U1 = BridgeRes.a1;
                                    Ia1 = BridgeRes.a2;
                                    Ib1 = BridgeRes.a3;
                                    // The first-point voltage is truncated to int and stored for
                                    // both wires.
                                    var.Faultres.V_DCaE0 = (int)U1;
                                    var.Faultres.V_DCbE0 = (int)U1;
                                }

                                if (mstate == 7)
                                {
                                    U2 = BridgeRes.a1;
                                    Ia2 = BridgeRes.a2;
                                    Ib2 = BridgeRes.a3;
                                    // Fae and Fbe divide the same voltage change by each wire's
                                    // current change and scale the result down by 1e6. For
                                    // example, ΔU = 8 and ΔIa = 8e-9 give 1e9 / 1e6 = 1000.
                                    var.Faultres.Fae = Math.Abs((U2 - U1) / (Ia2 - Ia1)) / 1000000f;
                                    var.Faultres.Fbe = Math.Abs((U2 - U1) / (Ib2 - Ib1)) / 1000000f;
                                    // The wire with the larger final current (Ia2 vs Ib2) supplies
                                    // the numerator of the ratio, and WireChange records which one
                                    // (0 or 1). Equal current changes give 2000/2 = 1000, while a
                                    // ratio of 2 gives 2000/3 ≈ 666.7, just under the 667 limit
                                    // tested at step 8.
                                    if (Ia2 > Ib2)
                                    {
                                        var.Faultres.ML = 2000f / (Math.Abs((Ia2 - Ia1) / (Ib2 - Ib1)) + 1f);
                                        WireChange2 = 0;
                                        var.Faultres.WireChange = 0;
                                    }
                                    else
                                    {
                                        var.Faultres.ML = 2000f / (Math.Abs((Ib2 - Ib1) / (Ia2 - Ia1)) + 1f);
                                        WireChange2 = 1;
                                        var.Faultres.WireChange = 1;
                                    }
                                }

                                MeasStart();
                            }
                        }

                        break;
                    }
                case 8:
                    // Step 8 advances on a message only when the stored Lc_mode is automatic. In
                    // manual mode the start button advances it instead.
                    if (var.Faultres.Lc_mode == var.LCmodeType.Automatic)
                    {
                        MeasStart();
                    }
                    break;
                case 9:
                case 10:
                    {
                        do
                        {
                            if (bresix < resMax)
                            {
                                CollectBridgeRes();
                            }
                        } while (LoadBridgeRes() != 0);
                        if (bresix == resMax)
                        {
                            bresix = 0;
                            if (AverageBridgeRes(0, resMax) != 0)
                            {
                                if (mstate == 9)
                                {
                                    U1 = BridgeRes.a1;
                                    Ia1 = BridgeRes.a2;
                                }

                                if (mstate == 10)
                                {
                                    U2 = BridgeRes.a1;
                                    Ia2 = BridgeRes.a2;
                                    // This second rl is the value step 11 compares against 10000.
                                    var.Faultres.rl = Math.Abs((U2 - U1) / (Ia2 - Ia1));
                                }

                                MeasStart();
                            }
                        }

                        break;
                    }
                case 11:
                case 12:
                    {
                        do
                        {
                            if (bresix < resMax)
                            {
                                CollectBridgeRes();
                            }
                        } while (LoadBridgeRes() != 0);
                        if (bresix == resMax)
                        {
                            bresix = 0;
                            if (AverageBridgeRes(0, resMax) != 0)
                            {
                                if (mstate == 11)
                                {
                                    Ia1 = BridgeRes.a2;
                                    Ib1 = BridgeRes.a3;
                                }

                                if (mstate == 12)
                                {
                                    Ia2 = BridgeRes.a2;
                                    Ib2 = BridgeRes.a3;
                                    // Mk uses the same formula as ML, with the step 11 and 12
                                    // currents. WireChange3 keeps the chosen wire only in the form
                                    // and does not write it to Faultres.
                                    if (Ia2 > Ib2)
                                    {
                                        WireChange3 = 0;
                                        var.Faultres.Mk = 2000f / (Math.Abs((Ia2 - Ia1) / (Ib2 - Ib1)) + 1f);
                                    }
                                    else
                                    {
                                        WireChange3 = 1;
                                        var.Faultres.Mk = 2000f / (Math.Abs((Ib2 - Ib1) / (Ia2 - Ia1)) + 1f);
                                    }
                                }

                                MeasStart();
                            }
                        }

                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Writes M, the VmSTR text, B, A and E in white onto the bitmap at fixed pixel positions. The
    /// three wire letters share x = 175 and are spaced 40 pixels apart vertically.
    /// </summary>
    private void KupfTxToBmp(Bitmap inbmp)
    {
        WriteTxtToBmp(null, ref inbmp, "M", 0, 47, 0, Const.WHITETXTCOLOR);
        WriteTxtToBmp(null, ref inbmp, txt.GetText(txt.VmSTR), 69, 136, 0, Const.WHITETXTCOLOR);
        WriteTxtToBmp(null, ref inbmp, "B", 175, 12, 2, Const.WHITETXTCOLOR);
        WriteTxtToBmp(null, ref inbmp, "A", 175, 52, 2, Const.WHITETXTCOLOR);
        WriteTxtToBmp(null, ref inbmp, "E", 175, 92, 2, Const.WHITETXTCOLOR);
    }

    /// <summary>
    /// At idle fb1 chooses the bridge mode. On a finished result it sets the cable length. Other
    /// states ignore it.
    /// </summary>
    private void fb1_Click(object sender, EventArgs e)
    {
        switch (mstate)
        {
            case 0:
                SetBrMode();
                break;
            case 13:
                SetCableLength();
                break;
        }
    }

    private void fb2_Click(object sender, EventArgs e)
    {
        // With dir_type 0, fb2 only opens cable data read-only, whatever mstate is. Otherwise it
        // sets the LC mode at idle, refreshing the far-end picture, or sets cable parameters on a
        // result.
        if (var.dir_type == 0)
        {
            ResultWithCable.ReadOnlyCableDat();
        }
        else
        {
            switch (mstate)
            {
                case 0:
                    SetLCMode();
                    ShowFarEnd(2);
                    break;
                case 13:
                    SetCablePar();
                    ShowCable();
                    break;
            }
        }
    }

    private void fb3_Click(object sender, EventArgs e)
    {
        // At idle fb3 shows the WarningA667Cont dialog. On a result it sets the cable temperature.
        switch (mstate)
        {
            case 0:
                WarningA667Cont();
                break;
            case 13:
                SetCableTemp();
                break;
        }
    }

    /// <summary>
    /// Shows a two-button MesBox. A Cancel result calls PresszEsc. An OK result switches the bridge
    /// to protected mode, updates its label and restarts from idle. Any other result changes
    /// nothing.
    /// </summary>
    private void SensOverdr()
    {
        MesBox mesBox = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(txt.OVERDR_1STR), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
        DialogResult dialogResult = mesBox.ShowDialog();
        mesBox = null;
        if (dialogResult == DialogResult.Cancel)
        {
            PresszEsc();
        }

        if (dialogResult == DialogResult.OK)
        {
            var.BRmode = var.BRmodeType.Protected;
            BRmode2Label.Text = txt.GetText(txt.BRIDGEPROTECTEDSTR);
            SetLabelSize(BRmode2Label);
            FboardStop();
            DisplayClear();
            Start_A_Kupfmuller();
        }
    }
}
