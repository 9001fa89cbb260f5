/*
 * Runs a step-by-step DC bridge measurement of a wire pair as a counter-driven state machine, and
 * in the documentation modes reloads a saved result and writes report blocks instead. Start/stop
 * moves mstate from 0 to 1, and each MeasStart call advances mstate by one and sends that step's
 * BridgeCmd to the hardware. RespondToMessage gathers resMax averaged samples for the current
 * step, stores them in var.Faultres or in the U/Ia/Ib fields, and then calls MeasStart again, so
 * the two methods alternate until step 38 reports the result. The U1/U2, Ia1/Ia2 and Ib1/Ib2
 * fields carry the first reading of a step pair over to the second, where the differences are
 * taken. Stopping, or a loop resistance that is too high, resets everything through
 * Start_DC_RepKupf.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Summary description for DC_RepKupf resistor method.
    /// </summary>
    internal class DC_RepKupf : FaultMeasForm
    {
        public DC_RepKupf() // constructor
        {
            Name = "dcrepkupfmuller";

            HeadMenu.Text = txt.GetText(txt.DC_REPKUPFMULLERSTR);

            fb1.Click += fb1_Click;
            fb2.Click += fb2_Click;
            fb3.Click += fb3_Click;


            CloseBmp = LoadBitmap("bridge\\close.bmp");
            OpenBmp = LoadBitmap("bridge\\open.bmp");

            InitCommonBrMeas2();
            Start_DC_RepKupf();
        }
        /// <summary>
        /// Puts the form back into its idle state with mstate 0. It is called from the constructor,
        /// from the stop branch of startstop_Click and from the loop-resistance limit in
        /// RespondToMessage. A dir_type of 1 prepares a live measurement. A dir_type of 0 or 2
        /// loads the .res file built from dir_filename, and only 2 goes on to write the document
        /// and then calls esc_Click.
        /// </summary>
        private void Start_DC_RepKupf()
        {
            mstate = 0;
            ValidRes = false;
            ResultNotSaved = false;
            // While idle only fb1 is enabled, and fb1_Click acts on mstate 0 by toggling
            // Protected/Sensitive, which step 1 later turns into the gain setting.
            fb1.Enabled = true; // Protected/Sensitive
            fb2.Enabled = false; // select cable/change cable temp
            fb3.Enabled = false; // select cable/change cable temp
            ShowActBr();
            ShowKupfmuller();
            // measurement
            if (var.dir_type == 1)
            {
                InitBridgeCmd(MsgWin.Hwnd);
                ResultNotSaved = true;
                ValidRes = false;
                RefreshMSetup();
                var.LCmode = var.LCmodeType.Automatic;
                var.Faultres.ShowCable = 1;
                ShowFarEnd(1); // show near/far end fault
                ShowKeyboard(2);
            }
            // generate documentation
            if (var.dir_type == 0 | var.dir_type == 2)
            {
                // If the file does not load, nothing else in this branch runs and the form stays
                // in the idle state set above.
                if (loadResBin(var.dir_filename + ".res"))
                {
                    ShowFarEnd2(1);
                    RepResult(3);
                    FboardStop();
                    //All parameters now loaded - generate wanted printout
                    saveButton.Visible = false;
                    startstopButton.Visible = false;
                    CommandL1Label.Visible = false;
                    CommandL2Label.Visible = false;
                    // ShowCable comes from the loaded result, so the cable button is only labelled
                    // when the saved run included cable data.
                    if (var.Faultres.ShowCable == 1) // if save prosedure ok
                        setbutton(fb2, txt.GetText(txt.CABLESSTR));
                    if (var.dir_type == 2)
                    {
                        setupdocu(3, 39, 39, var.Faultres.ShowCable, 4, 4, 4);
                        if (var.setupdocument.Setup)
                            RepSetupBlock();
                        // HTML and PDF share the docline-based blocks, while CSV uses the _csv
                        // variants with docsline. Both sets are written when both flags are set.
                        if (var.doctype.HtmlType | var.doctype.PdfType)
                        {
                            RepLxLBlock();
                            docline(6, txt.GetText(txt.N_N_STR), txt.GetText(txt.N_NPLUS1_STR));
                            RepResBlock();
                            RepFaultResBlock();
                            RepCableBlock();
                            RepDisturberBlock();
                        }
                        if (var.doctype.CsvType)
                        {
                            RepLxLBlock_csv();
                            docsline(6, txt.GetText(txt.N_N_STR), txt.GetText(txt.N_NPLUS1_STR));
                            RepResBlock_csv();
                            RepFaultResBlock_csv();
                            RepCableBlock_csv();
                            RepDisturberBlock_csv();
                        }
                        docprscreen();
                        // ResultNotSaved is cleared after the printout so that the loaded result
                        // is not marked unsaved when esc_Click runs.
                        ResultNotSaved = false;
                        esc_Click(null, null);
                    }
                }
            }
        }
        protected override void startstop_Click(object sender, EventArgs e)
        {
            // mstate 0 means idle, so the press starts a run. Any other value, whether a run is in
            // progress or a finished result sits at 38, stops the run, offers to save, and resets.
            if (mstate == 0)
            {
                CommandL1Label.Visible = false;
                FboardStop();
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                CommandL2Label.Text = txt.GetText(txt.VOLTAGEMEASSTR);
                SetLabelSize(CommandL2Label);
                CommandL2Label.Visible = true;
                BRmode2Label.Visible = true;
                RestTimeLabel.Visible = true;
                // The countdown label is shown with its own starting value and moved to y 400.
                // Steps 8 and 9 later restart it with a different value.
                RestTime = 118; // time
                RestTimer.Enabled = true;
                RestTimeLabel.Location = new Point(RestTimeLabel.Location.X, 400);
                P3.Image = OpenBmp;
                var.Faultres.empty = 0.00000000000000000001f;
                // k is not declared locally. The loop sets the first seven entries of Q1 and Q2 to
                // 1, so both arrays need at least seven elements.
                for (k = 0; k < 7; k++)
                {
                    var.Faultres.Q1[k] = 1;
                    var.Faultres.Q2[k] = 1;
                }
                // Advances mstate from 0 to 1, which starts the first voltage step.
                MeasStart();
            }
            else
            {
                StopMeas();
                SaveWarn();
                //Clear wiretable
                FboardStop();
                DisplayClear();
                Start_DC_RepKupf();
            }
        }
        /// <summary>
        /// mstate is incremented before the switch, so each call performs exactly the next step.
        /// BridgeCmd fields that a case does not set keep the previous step's values. For example,
        /// steps 2 and 3 change only meas and inherit cgain, vgain 0 and resMax 6 from step 1, and
        /// step 5 changes only volt, keeping meas 19 and vgain 1 from step 4.
        /// </summary>
        private void MeasStart()
        {
            MeasRunning = true; mstate++;
            switch (mstate)
            {
                case 1:/* U_DCab, U_ACab*/
                    // cgain is chosen only here, from the BRmode set through fb1 while idle, and
                    // stays the same for the whole run.
                    if (var.BRmode == var.BRmodeType.Protected)
                        BridgeCmd.cgain = 0; // low gain
                    else
                        BridgeCmd.cgain = 1; // high gain

                    OpenLoop();
                    resMax = 6;
                    BridgeCmd.meas = 1;
                    BridgeCmd.vgain = 0;
                    HWStart(false);
                    break;
                case 2: /* U_DCaE, U_ACaE */
                    BridgeCmd.meas = 2;
                    HWStart(false);
                    break;
                case 3: /* U_DCbE, U_ACbE */
                    BridgeCmd.meas = 3;
                    HWStart(false);
                    break;
                case 4: /* U1 - LOOP RESISTANCE MEASURMENT */
                    CommandL2Label.Text = txt.GetText(txt.LOOPRESMEASSTR);
                    SetLabelSize(CommandL2Label);
                    CloseLoop();
                    resMax = 6;
                    BridgeCmd.meas = 19;
                    BridgeCmd.vgain = 1; // high voltage
                    BridgeCmd.volt = 10;
                    HWStart(false);
                    break;
                // Repeats step 4's measurement at volt 2 instead of 10. RespondToMessage uses the
                // two readings as a pair to compute the loop resistance.
                case 5: /* I_Ia1, I_Ia2 */
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    break;
                // vgain is still 1 from step 4, because only step 8 and the open-loop steps set it
                // back to 0.
                case 6: /* U2 - LOOP RESISTANCE MEASURMENT */
                    resMax = 6;
                    BridgeCmd.meas = 22;
                    BridgeCmd.volt = 10;
                    HWStart(false);
                    break;
                case 7: /* I_Ia3, I_Ia4 */
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    break;
                // Opens the loop and switches to low voltage gain. This step and every open-loop
                // step in the cycles from 12 to 36 pass true to HWStart.
                case 8: /* M_INSAE */
                    CommandL2Label.Text = txt.GetText(txt.INSULRESMEASSTR);
                    SetLabelSize(CommandL2Label);
                    OpenLoop();
                    CommandL2Label.Text = txt.GetText(txt.KUPFMULLER_1_STR);
                    SetLabelSize(CommandL2Label);
                    resMax = 6;
                    BridgeCmd.meas = 22;
                    BridgeCmd.volt = 10;
                    BridgeCmd.vgain = 0; // low voltage
                    HWStart(true);
                    break;
                case 9: /* I_Ia1, I_Ia2 */
                    BridgeCmd.volt = 2;
                    // Delay.Interval is 6000 after the first open-loop reading and 1000 in the
                    // later cycles. Whenever Delay is enabled, RespondToMessage discards incoming
                    // results instead of collecting them.
                    Delay.Interval = 6000;
                    HWStart(false);
                    break;
                // Steps 10 to 37 form seven four-step cycles: 10–13, 14–17, and so on up to 34–37.
                // Each cycle takes a closed-loop reading at volt 10, then at volt 2, then an
                // open-loop reading at volt 10 with low gain, then at volt 2.
                case 10:/* M_INSEB - capcharge */
                case 14:/* M_INSEB - for Kupf */
                case 18:/* M_INSEB - for Kupf */
                case 22:/* M_INSEB - for Kupf */
                case 26:/* M_INSEB - for Kupf */
                case 30:/* M_INSEB - for Kupf */
                case 34:/* M_INSEB - for Kupf */
                    CommandL2Label.Visible = false;
                    CloseLoop();
                    resMax = 6;
                    BridgeCmd.meas = 22;
                    BridgeCmd.volt = 10;
                    HWStart(false);
                    break;
                case 11:/* I_Ia1, I_Ia2 - capcharge */
                case 15:/* I_Ia1, I_Ia2 - for Kupf */
                case 19:/* I_Ia1, I_Ia2 - for Kupf */
                case 23:/* I_Ia1, I_Ia2 - for Kupf */
                case 27:/* I_Ia1, I_Ia2 - for Kupf */
                case 31:/* I_Ia1, I_Ia2 - for Kupf */ 
                case 35:/* I_Ia1, I_Ia2 - for Kupf */
                    BridgeCmd.volt = 2;
                    HWStart(false);
                    break;
                case 12:/* M_INSEB - capcharge */
                case 16:/* M_INSEB - for Kupf */
                case 20:/* M_INSEB - for Kupf */
                case 24:/* M_INSEB - for Kupf */
                case 28:/* M_INSEB - for Kupf */
                case 32:/* M_INSEB - for Kupf */
                case 36:/* M_INSEB - for Kupf */
                    OpenLoop();
                    CommandL2Label.Text = txt.GetText(txt.KUPFMULLER_1_STR);
                    SetLabelSize(CommandL2Label);
                    resMax = 6;
                    BridgeCmd.meas = 22;
                    BridgeCmd.volt = 10;
                    BridgeCmd.vgain = 0; // low voltage
                    HWStart(true);
                    break;
                case 13:/* I_Ia1, I_Ia2 - capcharge */
                case 17:/* I_Ia1, I_Ia2 - for Kupf */
                case 21:/* I_Ia1, I_Ia2 - for Kupf */
                case 25:/* I_Ia1, I_Ia2 - for Kupf */
                case 29:/* I_Ia1, I_Ia2 - for Kupf */
                case 33:/* I_Ia1, I_Ia2 - for Kupf */
                case 37:/* I_Ia1, I_Ia2 - for Kupf */
                    BridgeCmd.volt = 2;
                    Delay.Interval = 1000;
                    HWStart(false);
                    break;
                // After step 37 the sequence ends here with mstate left at 38. In that state fb1
                // to fb3 work on the cable settings, and the next start/stop press takes the stop
                // branch.
                case 38:/* Report results */
                    StopMeas();
                    ValidRes = true;
                    ResultNotSaved = true;
                    RepResult(3);
                    break;
            }
        }

        /// <summary>
        /// Called for each hardware message. It returns at once when LoadBridgeRes has no result.
        /// During a Delay it drains the queue and resets the sample count. Otherwise it collects
        /// samples for the current mstate, and once resMax samples are averaged it stores them and
        /// calls MeasStart to go on.
        /// </summary>
        public override void RespondToMessage(int wparam, int lparam)
        {
            // This call loads the first result, and the do-while below collects that result before
            // it loads the next, so none is skipped.
            if (LoadBridgeRes() == 0) return;

            if (Delay.Enabled)
            {
                bresix = 0;
                while (LoadBridgeRes() != 0); // empty buffer
                return;
            }
            byte stat = BridgeRes.status;
            switch (mstate)
            {
                case 1: /* U_DCab, U_ACab */
                case 2: /* U_DCaE, U_ACaE */
                case 3: /* U_DCbE, U_ACbE */
                    do
                    {
                        // Samples are collected only while bresix is below resMax. With resMax 6,
                        // any results still queued after the sixth are loaded and dropped by the
                        // same loop.
                        if (bresix < resMax)
                            CollectBridgeRes();
                    } while (LoadBridgeRes() != 0);
                    if (bresix == resMax)
                    {
                        bresix = 0;
                        // If averaging returns 0 the step is not advanced. bresix is already 0, so
                        // the next messages start a new set of samples for the same step.
                        if (AverageBridgeRes(0, resMax) == 0) return;
                        if (mstate == 1)
                        {
                            //Soil Test Meas U_DCab, U_ACab
                            var.Faultres.V_DCab = BridgeRes.a1;
                            var.Faultres.V_ACab = BridgeRes.a2;
                        }
                        if (mstate == 2)
                        {
                            //Soil Test Meas U_DCaE, U_ACaE
                            var.Faultres.V_DCaE = BridgeRes.a1;
                            var.Faultres.V_ACaE = BridgeRes.a2;
                        }
                        if (mstate == 3)
                        {
                            //Soil Test Meas U_DCbE, U_ACbE
                            var.Faultres.V_DCbE = BridgeRes.a1;
                            var.Faultres.V_ACbE = BridgeRes.a2;
                        }
                        MeasStart();
                    }
                    break;
                case 4: /* U1 - LOOP RESISTANCE MEASURMENT */
                case 5: /* I_Ia1, I_Ia2 */
                    do
                    {
                        if (bresix < resMax)
                            CollectBridgeRes();
                    } while (LoadBridgeRes() != 0);
                    if (bresix == resMax)
                    {

                        bresix = 0;
                        if (AverageBridgeRes(0, resMax) == 0) return;
                        if (mstate == 4)
                        {
                            // Step 4 stores the volt 10 reading, and step 5 stores the volt 2
                            // reading and takes the ratio of the differences.
                            U1 = BridgeRes.a1;
                            Ia1 = BridgeRes.a2;
                        }
                        if (mstate == 5)
                        {
                            U2 = BridgeRes.a1;
                            Ia2 = BridgeRes.a2;
                            // Worked example: U1=10, Ia1=0.020, U2=2, Ia2=0.004 gives
                            // |(2−10)/(0.004−0.020)| = |−8/−0.016| = 500.
                            var.Faultres.rl = (float)System.Math.Abs((U2 - U1) / (Ia2 - Ia1));
                            // Above 10000 the run is reset to idle and MeasStart below is not
                            // reached.
                            if (var.Faultres.rl > 10000f)
                            {
                                StopMeas();
                                WarningLrHigh();
                                StopMeas();
                                FboardStop();
                                DisplayClear();
                                Start_DC_RepKupf();
                                return;
                            }
                        }
                        MeasStart();
                    }
                    break;
                case 6: /* U2 - LOOP RESISTANCE MEASURMENT */
                case 7: /* I_Ia3, I_Ia4 */
                    do
                    {
                        if (bresix < resMax)
                            CollectBridgeRes();
                    } while (LoadBridgeRes() != 0);
                    if (bresix == resMax)
                    {
                        bresix = 0;
                        if (AverageBridgeRes(0, resMax) == 0) return;
                        if (mstate == 6)
                        {
                            // Steps 6 and 7 take the a2 and a3 currents at volt 10 and then volt
                            // 2. KK is the ratio of their changes: Ia 0.030→0.010 and Ib
                            // 0.015→0.005 give 0.020/0.010 = 2.
                            Ia1 = BridgeRes.a2; Ib1 = BridgeRes.a3;
                        }
                        if (mstate == 7)
                        {
                            Ia2 = BridgeRes.a2; Ib2 = BridgeRes.a3;
                            Ia = (float)System.Math.Abs(Ia2 - Ia1);
                            Ib = (float)System.Math.Abs(Ib2 - Ib1);
                            var.Faultres.KK = Ia / Ib;
                        }
                        MeasStart();
                    }
                    break;
                case 8: /* M_INSAE */
                case 9: /* M_INSBE */
                    do
                    {
                        if (bresix < resMax)
                            CollectBridgeRes();
                    } while (LoadBridgeRes() != 0);
                    if (bresix == resMax)
                    {
                        bresix = 0;
                        if (AverageBridgeRes(0, resMax) == 0) return;
                        if (mstate == 8)
                        {
                            // Step 8 stores the open-loop reading at volt 10, and step 9 stores
                            // the reading at volt 2.
                            U1 = BridgeRes.a1;
                            Ia1 = BridgeRes.a2;
                            Ib1 = BridgeRes.a3;
                        }
                    if (mstate == 9)
                        {
                            U2 = BridgeRes.a1;
                            Ia2 = BridgeRes.a2;
                            Ib2 = BridgeRes.a3;
                            Ia = (float)System.Math.Abs(Ia2 - Ia1);
                            Ib = (float)System.Math.Abs(Ib2 - Ib1);
                            // The voltage change divided by each current change is scaled down by
                            // 10^6. For example, ΔU=−8 and ΔIa=−6.4e-6 give 1.25e6, so Fae is
                            // 1.25.
                            var.Faultres.Fae = ((float)System.Math.Abs((U2 - U1) / (Ia2 - Ia1))) / 1000000.0f;
                            var.Faultres.Fbe = ((float)System.Math.Abs((U2 - U1) / (Ib2 - Ib1))) / 1000000.0f;
                            // Equal final currents give WireChange 1.
                            if (Ia2 > Ib2)
                            { var.Faultres.WireChange = 0; }
                            else
                            { var.Faultres.WireChange = 1; }
                        
                            DisplayRepKupf(1);
                            // This is true when the larger of Fae and Fbe is less than twice the
                            // smaller. Fae 1.5 and Fbe 1.0 take the warning path, while 3.0 and
                            // 1.0 continue normally. Exactly equal values match neither side.
                            if ((var.Faultres.Fae > var.Faultres.Fbe & var.Faultres.Fae / var.Faultres.Fbe < 2)|
                                (var.Faultres.Fbe > var.Faultres.Fae & var.Faultres.Fbe / var.Faultres.Fae < 2))
                            {
                                StopMeas();
                                CommandL2Label.Visible = false;
                                // If WarningP667Cont returns false, the method returns with the
                                // measurement stopped and mstate still at 9.
                                if (WarningP667Cont() == false) return;
                                //REST TIME
                                RestTimeLabel.Visible=true;
                                RestTime = 78; // time
                                RestTimer.Enabled = true;
                                RestTimeLabel.Location = new Point(RestTimeLabel.Location.X, 400);
                                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                                // This call advances mstate to 10 and the MeasStart below is
                                // skipped, so the confirmed path moves one step.
                                MeasStart();
                                return;

                            }
                        }
                            MeasStart();
                        }
                    break;
                case 10:/* M_INSEB | I_Ia1, I_Ia2 - capcharge */
                case 11:
                case 14:/* M_INSEB - for Kupf */
                case 15:/* I_Ia3, I_Ia4 - for Kupf */
                case 18:/* M_INSEB - for Kupf */
                case 19:/* I_Ia3, I_Ia4 - for Kupf */
                case 22:/* M_INSEB - for Kupf */
                case 23:/* I_Ia3, I_Ia4 - for Kupf */
                case 26:/* M_INSEB - for Kupf */
                case 27:/* I_Ia3, I_Ia4 - for Kupf */
                case 30:/* M_INSEB - for Kupf */
                case 31:/* I_Ia3, I_Ia4 - for Kupf */
                case 34:/* M_INSEB - for Kupf */
                case 35:/* I_Ia3, I_Ia4 - for Kupf */
                    do
                    {
                        if (bresix < resMax)
                            CollectBridgeRes();
                    } while (LoadBridgeRes() != 0);
                    if (bresix == resMax)
                    {
                        // The closed-loop cycles (10/11, 14/15 and so on up to 34/35) work in
                        // pairs. The first step of a pair stores Ia1/Ib1, and the second stores
                        // Ia2/Ib2, recomputes the Ia and Ib differences and refreshes
                        // DisplayRepKupf. Nothing is written to var.Faultres here.
                        bresix = 0;
                        if (AverageBridgeRes(0, resMax) == 0) return;
                        switch (mstate)
                        {
                            case 10:
                            case 14:
                            case 18:
                            case 22:
                            case 26:
                            case 30:
                            case 34:
                                Ia1 = BridgeRes.a2; Ib1 = BridgeRes.a3;
                                break;
                            case 11:
                            case 15:
                            case 19:
                            case 23:
                            case 27:
                            case 31:
                            case 35:
                                Ia2 = BridgeRes.a2; Ib2 = BridgeRes.a3;
                                Ia = (float)System.Math.Abs(Ia2 - Ia1);
                                Ib = (float)System.Math.Abs(Ib2 - Ib1);
                                DisplayRepKupf(1);
                                break;
                        }
                        MeasStart();
                    }
                break;
                case 12:/* M_INSEB | I_Ia1, I_Ia2 - capcharge */
                case 13:
                case 16:/* M_INSEB - for Kupf */
                case 17:/* I_Ia3, I_Ia4 - for Kupf */
                case 20:/* M_INSEB - for Kupf */
                case 21:/* I_Ia3, I_Ia4 - for Kupf */
                case 24:/* M_INSEB - for Kupf */
                case 25:/* I_Ia3, I_Ia4 - for Kupf */
                case 28:/* M_INSEB - for Kupf */
                case 29:/* I_Ia3, I_Ia4 - for Kupf */
                case 32:/* M_INSEB - for Kupf */
                case 33:/* I_Ia3, I_Ia4 - for Kupf */
                case 36:/* M_INSEB - for Kupf */
                case 37:/* I_Ia3, I_Ia4 - for Kupf */
                    do
                    {
                        if (bresix < resMax)
                            CollectBridgeRes();
                    } while (LoadBridgeRes() != 0);
                    if (bresix == resMax)
                    {
                        // These are the open-loop pairs (12/13 and so on up to 36/37), handled
                        // like the closed-loop cycles. After step 37, MeasStart moves to 38 and
                        // reports the result.
                        bresix = 0;
                        if (AverageBridgeRes(0, resMax) == 0) return;
                        switch (mstate)
                        {
                            case 12:
                            case 16:
                            case 20:
                            case 24:
                            case 28:
                            case 32:
                            case 36:
                                Ia1 = BridgeRes.a2; Ib1 = BridgeRes.a3;
                                break;
                            case 13:
                            case 17:
                            case 21:
                            case 25:
                            case 29:
                            case 33:
                            case 37:
                                Ia2 = BridgeRes.a2; Ib2 = BridgeRes.a3;
                                Ia = (float)System.Math.Abs(Ia2 - Ia1);
                                Ib = (float)System.Math.Abs(Ib2 - Ib1);
                                DisplayRepKupf(1);
                                break;
                        }
                        MeasStart();
                    }
                    break;
            }
        }
        void fb1_Click(object sender, System.EventArgs e) // P/S select
        {
            // Only idle (0) and finished (38) states react. While a run is in progress the button
            // does nothing.
            switch (mstate)
            {
                case 0:
                    if (var.BRmode == var.BRmodeType.Protected)
                    {
                        var.BRmode = var.BRmodeType.Sensitive;
                        BRmode2Label.Text = txt.GetText(txt.BRIDGESENSITIVESTR);
                    }
                    else
                    {
                        var.BRmode = var.BRmodeType.Protected;
                        BRmode2Label.Text = txt.GetText(txt.BRIDGEPROTECTEDSTR);
                    }
                    SetLabelSize(BRmode2Label);
                    break;
                case 38:
                    SetCableLength();
                    break;
            }
        }
        void fb2_Click(object sender, System.EventArgs e) // cable
        {
                // In dir_type 0 the cable data is shown read-only whatever the mstate. Otherwise,
                // cable parameters can be edited only after a finished run.
                if (var.dir_type == 0)
                {
                    ResultWithCable.ReadOnlyCableDat();
                }
                else if (mstate == 38)
                {
                    SetCablePar();
                    ShowCable();
                 }
        }
        void fb3_Click(object sender, System.EventArgs e) // temperature
        {
            if (mstate == 38)
            {
                SetCableTemp();
            }
        }
    }
}
