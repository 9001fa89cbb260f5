/*
 * Runs an eleven-step automatic cable quality test on a bridge instrument, and also shows or
 * documents saved results of that test. The constructor picks a mode by @var.dir_type: live
 * measurement, a view of results loaded from a .res file, or an export that writes CSV or HTML/PDF
 * rows and then closes the form. In a live run, startstop_Click starts the sequence and StartMeas
 * sets up the bridge for the current meascounter step. RespondToMessage collects and averages the
 * readings, stores them in ResS, shows them through ShowRes and starts the next step. With a
 * manual loop the run pauses after step 6, and the next start press resumes at step 7.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
    /// <summary>
    /// Results are kept in two label arrays: resName holds 13 headings and resVal holds 14 value
    /// fields. ShowRes fills the value fields, and the export code reads them back.
    /// </summary>
    class AutoQuality : BrMeasForm
    {
        /// <summary>
        /// Timer values passed to RestTimer_ON: MEASTIME for a fresh run and MEASTIME2 when
        /// resuming after a pause.
        /// </summary>
        const int MEASTIME = 100;
        const int MEASTIME2 = 10;
        /// <summary>
        /// Number of steps in the sequence, 0 to 10; meascounter reaching it ends the run. It is
        /// also used as index 11 into the result arrays.
        /// </summary>
        const int LASTMEASAQ = 11;
        PictureBox bridge;
        private Label[] resName = new Label[13];
        private Label[] resVal = new Label[14];
        private string[] ResVal = new string[14];
        const int RESSIZE = 14;
        /// <summary>
        /// Capacitance from step 5; it stays at 0.5 when that result is out of range, and step 6
        /// then shows dashes.
        /// </summary>
        private float Cae;
        /// <summary>
        /// Loop resistance from step 8, needed later by step 10.
        /// </summary>
        private float Rloop;
        /// <summary>
        /// Set by PauseMeas, so the next start press resumes the run instead of starting over.
        /// </summary>
        bool pause;
        const float LONGLOOP = 1000000;

        public AutoQuality()
        {
            string hlp = "";
            switch (@var.dir_type)
            {
                // Live mode fixes the step count at 11 before building the form and showing the
                // loop status.
                case 1:
                    BSetup.LastMeas = LASTMEASAQ;
                    megJelenit();
                    startoffset = 25; 
                    InitLoop(true, true, 590, 210, true);
                    setmstat(true, true, false);
                    InitBridgeCmd(MsgWin.Hwnd);
                    break;
                // View mode recomputes every stored step in order, so step 5 sets Cae before step
                // 6 uses it and step 8 sets Rloop before step 10.
                case 0:
                    if (dispres())
                    {
                        for (int l = 0; l < BSetup.LastMeas; l++) ShowRes(l, false);
                    }
                    break;
                case 2:
                    // Export mode closes at once if the result file cannot be loaded.
                    if (!dispres()) { esc_Click(null, null); break; }
                    buttonsunvisible();
                    if (@var.setupdocument.Setup)
                    {
                        setupdocu(1, LASTMEASAQ, LASTMEASAQ, false);
                        docloop();
                    }
                    else setupdocu(0, LASTMEASAQ, LASTMEASAQ, false);

                    if (@var.doctype.CsvType)
                    {
                        // In CSV rows, each sdoc overload that takes hlp fills it, and hlp is
                        // written as the next cell of the same row.
                        for (int l = 0; l < BSetup.LastMeas; l++) ShowRes(l, true);
                        docsline(0, resName[0].Text, " ");
                        docsline(1, resName[1].Text, resName[2].Text, resName[3].Text);
                        docsline(2, sdoc(resVal[0].Text), sdoc(resVal[1].Text), sdoc(resVal[2].Text, ref hlp), hlp);
                        docsline(3, sdoc(resVal[3].Text), sdoc(resVal[4].Text), sdoc(resVal[5].Text, ref hlp), hlp);
                        docsline(4, resName[4].Text, " ");
                        docsline(5, resName[5].Text, resName[6].Text);
                        docsline(6, sdoc(resVal[6].Text), sdoc(resVal[7].Text, ref hlp), hlp, resVal[8].Text);
                        docsline(7, resName[7].Text, " ");
                        docsline(8, resName[8].Text, resName[9].Text, resName[10].Text, resName[LASTMEASAQ].Text);
                        docsline(9, sdoc(resVal[9].Text), sdoc(resVal[10].Text), sdoc(resVal[LASTMEASAQ].Text), sdoc(resVal[12].Text, ref hlp), hlp);
                        docsline(10, resName[12].Text, sdoc(resVal[13].Text, ref hlp), hlp);
                    }
                    int k = 0;
                    if (@var.doctype.HtmlType || @var.doctype.PdfType)
                    {
                        for (int l = 0; l < BSetup.LastMeas; l++) ShowRes(l, false);
                        k = 0;
                        // The optional "<<<1" row comes first; k counts rows, so every later row
                        // moves down by one when graphics are on.
                        if (@var.setupdocument.Graphics) docline(k++, "<<<1","");
                        docline(k++, resName[0].Text, " ");
                        docline(k++, resName[1].Text, resName[2].Text, resName[3].Text);
                        docline(k++, resVal[0].Text, resVal[1].Text, resVal[2].Text);
                        docline(k++, resVal[3].Text, resVal[4].Text, resVal[5].Text);
                        docline(k++, resName[4].Text, " ");
                        docline(k++, resName[5].Text, resName[6].Text);
                        docline(k++, resVal[6].Text, resVal[7].Text, resVal[8].Text);
                        docline(k++, resName[7].Text, " ");
                        docline(k++, resName[8].Text, resName[9].Text, resName[10].Text, resName[LASTMEASAQ].Text, resName[12].Text);
                        docline(k, resVal[9].Text, resVal[10].Text, resVal[LASTMEASAQ].Text, resVal[12].Text, resVal[13].Text);
                    }
                    // Once the rows are written, the screen is printed and the form closes itself,
                    // so this mode never waits for the user.
                    docprscreen();
                    esc_Click(null, null);
                    break;
            }
        }

        private bool dispres()
        {
            startstopButton.Visible = false;
            if (!loadResBin(@var.dir_filename + ".res")) return false;
            megJelenit();
            InitLoop(true, false, 590, 210, false);
            return true;
        }

        /// <summary>
        /// Chooses the status text: progress while measuring, the JoinABG prompt when paused,
        /// otherwise the OpenFar prompt. A running measurement hides the loop pictures; otherwise
        /// they are shown only when start is true.
        /// </summary>
        private void setmstat(bool start, bool open, bool pau)
        {
            if (MeasRunning) dispStartStop(Txttype.Progress);
            else if (pau) { dispStart(BSetup.manloop, Txttype.JoinABG); disploopbmps(BSetup.manloop, false); }
            else dispStart(BSetup.manloop, Txttype.OpenFar);
            if (MeasRunning) { hideLoop(); return; }
            if (start) dispLoop(true, open);
        }

        /// <summary>
        /// The button has three roles: resume after a pause, stop a running measurement, or begin a
        /// new run.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            // meascounter was already advanced past 6 before pausing, so StartMeas continues with
            // step 7, the loop step.
            if (pause)
            {
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                MeasRunning = true;
                setmstat(false, false, false);
                RestTimer_ON(MEASTIME2);
                StartMeas();
                pause = false;
                return;
            }
                
            if (MeasRunning) { StopMeas(); return; }

            MeasRunning = true;
            setmstat(false, true, false);
            // Results from the previous run are cleared first, because steps that fail their
            // checks may leave a field untouched.
            for (int i = 0; i < RESSIZE; i++) resVal[i].Text = "";
            RestTimer_ON(MEASTIME);
            NewBMeas();
        }
        
        //-----------------MEAS--------------------------

        public override void StartMeas()
        {
            // BridgeCmd fields that a step does not set keep their values from earlier steps, so
            // the steps must run in order. For example, step 1 only lowers the voltage to 2 and
            // still measures with bISO from step 0. reloop is true only at steps 0, 2 and 4 and is
            // passed to HWStart.
            bool reloop = false;
            switch (meascounter)
            {
                case 0://--------------------------------------OPEN near
                    setHWloop(1);
                    setMeas(Meastype.Iso);
                    BridgeCmd.meas = (int)BT.SYMB.bISO;
                    reloop = true;
                    break;
                case 1://-------------------------------------SHORT far
                    BridgeCmd.volt = 2;
                    break;
                case 2://------------------------------------OPEN far
                    BridgeCmd.meas = (int)BT.SYMB.bCAPAC;
                    BridgeCmd.volt = 10;
                    reloop = true;
                    break;
                case 3://------------------------------------SHORT far
                    BridgeCmd.volt = 2;
                    break;
                case 4://-----------------------------------OPEN close
                    setMeas(Meastype.Capac);
                    BridgeCmd.meas = (int)BT.SYMB.bCAPAC;
                    reloop = true;
                    break;
                case 5://-----------------------------------JOIN far
                    BridgeCmd.meas = (int)BT.SYMB.bJOIN;
                    break;
                case 6://------------------------------------JOIN close
                    BridgeCmd.meas = (int)BT.SYMB.bGND;
                    break;
                case 7://------------------------------------LOOP
                    setHWloop(3);
                    setMeas(Meastype.Rloop);
                    break;
                case 8://------------------------------------short loop
                    BridgeCmd.volt = 2;
                    break;
                case 9://------------------------------------open loop
                    BridgeCmd.volt = 10;
                    BridgeCmd.meas = (int)BT.SYMB.bISO;
                    break;
                case 10://-----------------------------------short loop
                    BridgeCmd.volt = 2;
                    break;
                default:
                    break;
            }
            HWStart(reloop);
        }
      //--------------MEASURE---------------

        public override void RespondToMessage(int wparam, int lparam)
        {
            int i = 0;
            // LoadBridgeRes returning 0 means no reading is waiting.
            i = LoadBridgeRes();
            if (i == 0) return;
            // While Delay is enabled, pending readings are drained and discarded and the sample
            // index is reset, so only readings taken after the delay are averaged.
            if (Delay.Enabled) 
            {
                bresix = 0; 
                do { }
                while ((LoadBridgeRes() != 0));
                return;
            }

            i = CollectBridgeRes();
            // Once resMax samples are collected they are averaged into BridgeRes. If averaging
            // returns 0 the step is not stored or advanced.
            if (i == resMax)
            {
                bresix = 0;
                if (AverageBridgeRes(0, resMax) == 0) return;
                ResS[meascounter] = BridgeRes;
                ShowRes(meascounter, false);
                // After step 6 with a manual loop, the counter is advanced to 7 before pausing, so
                // resuming starts the loop measurement.
                if (meascounter == 6)
                {
                    if (BSetup.manloop) { meascounter++; PauseMeas(); return; }
                    setmstat(false, false, false);
                }
                meascounter++;
                // After step 10 the counter reaches 11 and the run ends; any other count starts
                // the next step.
                if (meascounter == LASTMEASAQ)
                {
                    StopMeas();
                    ReadyMeas(0);
                }
                else StartMeas();
            }
        }

        /// <summary>
        /// Only steps 3, 4, 5, 6, 8 and 10 write values, each from the averaged readings in ResS.
        /// The other steps exist only to supply readings to these.
        /// </summary>
        protected override void ShowRes(int mc, bool csv)
        {
            float d1, d2, d3, cap;
            float y = 0, x = 0;

            float[] res = { 0, 0, 0 };
            // Without a manual loop, capcalc receives 0.5 as its last argument; with one it
            // receives 0.
            if (!BSetup.manloop) { y = 0.5f; x = 0.5f; }
            switch (mc)
            {
                case 3://----------------------------------OPEN far, iso es cap.unbalance

                    // Insulation values are computed from the readings and shown in resVal 0 to 2.
                    Rcalc(2, ref ISO, true);
                    IsoCalculator(Rcalc(0, ref FaE, ref FbE, true));
                    resVal[0].Text = displayMohm(ISO);
                    resVal[1].Text = displayMohm(RAE);
                    resVal[2].Text = displayMohm(RBE);
                    break;
                case 4://-----------------------------JOIN far (capac)
                    // Step 4 writes to resVal[3] and step 5 to resVal[4], because each uses mc -
                    // 1.
                    res[1] = capcalc(ResS[mc].a1, ResS[mc].a2, ResS[mc].b1, ResS[mc].b2, ResS[mc].c1, y);
                    resVal[mc - 1].Text = dispCap(res[1]);
                    break;
                case 5://----------------------------JOIN close (capac)
                    // Reset to 0.5 first, so a result outside 0.5 to CAPMAX leaves Cae at a value
                    // that fails the check in step 6.
                    Cae = 0.5f;
                    res[1] = capcalc(ResS[mc].a1, ResS[mc].a2, ResS[mc].b1, ResS[mc].b2, ResS[mc].c1, x);

                    resVal[mc - 1].Text = dispCap(res[1]);
                    if (res[1] > 0.5f && res[1] < CAPMAX) Cae = res[1];
                    break;
                case 6://---------------------------CAP.balance
                    res[1] = capcalc(ResS[mc].a1, ResS[mc].a3, ResS[mc].b1, ResS[mc].b3, ResS[mc].c1, x);

                    resVal[5].Text = dispCap(res[1]);
                    if (Cae > 0.5f && res[1] > 0.5f && res[1] < CAPMAX)
                    {
                        // Ratio of the two capacitances; for example, Cae 100 and 80 give 1.25.
                        res[2] = Cae / res[1];
                        resVal[6].Text = res[2].ToString("F2");
                        // Relative difference against the mean: 2·|100-80|/180 ≈ 0.222, shown by
                        // "P1" as 22.2 %.
                        res[2] = 2 * Math.Abs(Cae - res[1]) / (Cae + res[1]);
                        resVal[7].Text = res[2].ToString("P1");
                        if (Cae > res[1]) resVal[8].Text = txt.GetText(txt.Ca_E_STR) + " > " + txt.GetText(txt.Cb_E_STR);
                        else resVal[8].Text = txt.GetText(txt.Cb_E_STR) + " > " + txt.GetText(txt.Ca_E_STR);
                    }
                    else
                    {
                        resVal[6].Text = "---";
                        resVal[7].Text = "---";
                        resVal[8].Text = "---";
                    }
                    break;
                case 8://----------------------------loop
                    // Rloop is the change in a1 divided by the change in a2 between steps 7 and 8,
                    // minus the calibration resistances. A zero change in a2 is replaced by
                    // 0.000001 to avoid dividing by zero, and a negative result is clamped to 0.
                    d1 = Math.Abs(ResS[8].a2 - ResS[7].a2);
                    if (d1 == 0) d1 = 0.000001f;
                    // Example: an a1 change of 2 over an a2 change of 0.5 gives 4, less ra + rb.
                    Rloop = Math.Abs((ResS[8].a1 - ResS[7].a1) / d1) - (@var.TlCal.ra + @var.TlCal.rb);
                    if (Rloop < 0) Rloop = 0;
                    resVal[9].Text = displayohm(Rloop).Trim(new char[] { ' ', '=' });
                    break;
                case 10://-------------------------loop unbalance
                    // Outside 0.5 to LOOPMAX the loop split is not computed and all four fields
                    // show dashes.
                    if (Rloop > LOOPMAX | Rloop < 0.5)
                    {
                        resVal[10].Text = "---";
                        resVal[LASTMEASAQ].Text = "---";
                        resVal[12].Text = "---";
                        resVal[13].Text = "---";
                        break;
                    }
                    d1 = Math.Abs(ResS[10].a2 - ResS[9].a2);
                    d2 = Math.Abs(ResS[10].a3 - ResS[9].a3);
                    // When both differences are below 0.00001 the fields are left as they were.
                    if (d1 < 0.00001f & d2 < 0.00001f) break;
                    // Rloop is split in proportion to the two differences. With Rloop 100, d1 1
                    // and d2 1.5: d3 = 60, cap = 40, ΔR = 20, and 2·20/100 shows 40.0 %.
                    d3 = Rloop * d2 / (d1 + d2);
                    cap = Rloop - d3;

                    resVal[10].Text = displayohm(d3).Trim(new char[] { ' ', '=' });
                    resVal[LASTMEASAQ].Text = displayohm(cap).Trim(new char[] { ' ', '=' });
                    resVal[12].Text = displayohm(Math.Abs(d3 - cap)).Trim(new char[] { ' ', '=' });
                    resVal[13].Text = (2 * Math.Abs(d3 - cap) / Rloop).ToString("P1");
                    break;
            }
        }

        

        /// <summary>
        /// Ends a run: stops the hardware, shows the loop again, and re-enables print screen and,
        /// when a bridge slave type is set, the fb2 button.
        /// </summary>
        public override void StopMeas()
        {
            StoP(true);
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            setmstat(true, true, false);
            if (@var.BridgeSlaveType != @var.BrSlaveType.None) fb2.Enabled = true;
            prnscrButton.Enabled = true;
        }

        /// <summary>
        /// Stops the hardware without ending the run; meascounter and ResS are kept so the sequence
        /// can continue. The delay and timer are switched off.
        /// </summary>
        private void PauseMeas()
        {
            Delay.Enabled = false;
            MeasRunning = false;
            MeasCmd.cmd = (int)Const.MEASCMD.STOP;
            SendMeasCmd(MeasCmd);
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            setmstat(false, false, true);
            RestTimer_OFF();
            pause = true;
        }

        /// <summary>
        /// Builds the bridge pictures, the result headings and the value fields at fixed screen
        /// positions.
        /// </summary>
        private void megJelenit()
        {
            Name = "autoquality";
            autoopen = CreatePicFromFile("q1", "bridge\\open2.bmp", 525, 65);
            manopen = CreatePicFromFile("q2", "bridge\\open3.bmp", 525, 65);
            autoclose = CreatePicFromFile("q1b", "bridge\\close2.bmp", 525, 65);
            manjoin = CreatePicFromFile("q1c", "bridge\\close3.bmp", 525, 65);
            bridge = CreatePicFromFile("q2c", "bridge\\meter.bmp", 44, 84);
            resName[0] = CreateLabel("c1", 14, txt.INSUL_AND_CAPACSTR, 1, 334, 59);
            resName[1] = CreateLabel("ab", 14, txt.ab_STR, 1, 223, 85);
            resName[2] = CreateLabel("ae", 14, txt.aE_AE_STR, 1, 334, 85);
            resName[3] = CreateLabel("be", 14, txt.bE_BE_STR, 1, 445, 85);
            resName[4] = CreateLabel("c2", 14, txt.CAPACBALANCESTR, 1, 334, 173);
            resName[5] = CreateLabel("ac", 14, txt.CaE_PER_CbE_STR, 1, 223, 199);
            resName[6] = CreateLabel("is", 14, txt.BALANCESTR, 1, 334, 199);
            resName[7] = CreateLabel("c3", 14, txt.RESDIFFERENCESTR, 1, 334, 265);
            resName[8] = CreateLabel("cb", 14, txt.RLSTR, 1, 112, 290);
            resName[9] = CreateLabel("ce", 14, txt.Ra_STR, 1, 223, 290);
            resName[10] = CreateLabel("ce", 14, txt.Rb_STR, 1, 334, 290);
            resName[LASTMEASAQ] = CreateLabel("bal", 14, txt.DELTARSTR, 1, 445, 290);
            resName[12] = CreateLabel("bal", 14, txt.DELTA2R_PER_RLSTR, 1, 556, 290);
            int i = 0;
            int x=170;
            int y=108;
            // The value fields form rows of three, three, three and five, 111 pixels apart.
            // Indices 0–2 are at y 108, 3–5 at y 137, 6–8 at y 222, and 9–13 start at x 60 and y
            // 314.
            for ( ; i < RESSIZE; i++) 
            {
                resVal[i] = CreateLabel1("rz", 14, "", 1, x, y);
                resVal[i].ClientSize = new Size(107, 26);
                resVal[i].BackColor = Const.HEADBGCOLOR;
                resVal[i].ForeColor = Const.INVERZFORECOLOR;
                x += 111;
                if (i == 2) { x = 170; y = 137;}
                if (i == 5) { x = 170; y = 222; }
                if (i == 8) { x = 60; y = 314; }
            }
            // A freshly built form holds no valid result and nothing that needs saving.
            ValidRes = false;
            ResultNotSaved = false;
        }

        /// <summary>
        /// Applies the global loop setting and redraws the status and loop pictures.
        /// </summary>
        protected override void bfb2_Click(object sender, EventArgs e)
        {
            setgloballoop();
            setmstat(true, true, false);
        }
    }
}
