/*
 * Runs a cable bridge measurement screen. A fixed sequence of hardware steps first reads DC and AC
 * voltages between a, b and E, then takes insulation readings from which ISO, RAE and RBE are
 * worked out and shown, scaled by cable length when one is set. The constructor picks active or
 * passive mode from the measurement id. By var.dir_type it then prepares a live run, shows saved
 * results read-only, or writes them to CSV, HTML or PDF. StartMeas builds the bridge command for
 * each meascounter step, ShowRes fills result labels per step index, and setmstat moves the screen
 * through basic, meas, ready and interrupted states, reading the range, voltage, polarity and mode
 * toggles kept in BSetup.
 */
namespace DorroDor
{
    using System;
    using Microsoft.WindowsCE.Forms;
    using System.Drawing;
    using System.Windows.Forms;

    class BRIMeas : BrMeasForm
    {
        /// <summary>
        /// Run times handed to RestTimer_ON: MEASTIME and MEASTIMEL serve the active bridge in
        /// short and long range, MEASTIMEP and MEASTIMEPL the passive one; disprangevolt picks
        /// among them.
        /// </summary>
        private const int MEASTIME = 37;
        private const int MEASTIMEP = 80;
        private const int MEASTIMEL = 45;
        private const int MEASTIMEPL = 100;
        /// <summary>
        /// Ten result rows: index 0 is cable length, 1-3 DC voltages, 4-6 AC voltages, 7-9 ISO, RAE
        /// and RBE.
        /// </summary>
        private const int RESSIZE = 10;
        /// <summary>
        /// Step count that marks a finished run. StopMeas compares meascounter with it, and the
        /// loops over BSetup.LastMeas call ShowRes for indices below it, so the last index reached
        /// is 6 (active) or 8 (passive), which is where the resistances are computed.
        /// </summary>
        private const int LASTMEASBRI = 7;
        private const int LASTMEASPBRI = 9;

        /// <summary>
        /// Current run time; disprangevolt overwrites it whenever the range display is shown, so
        /// the constructor's value only holds until then.
        /// </summary>
        private int meastime;
        private Label rangedisplay;
        /// <summary>
        /// One bridge picture per polarity; exactly one is visible, matching BSetup.polari.
        /// </summary>
        private PictureBox[] isobmp = new PictureBox[2];
        private PictureBox iso2bmp;
        private Label[] fesz = new Label[2];
        private Label[] resName = new Label[RESSIZE];
        private Label[] resVal = new Label[RESSIZE];
        string[] ResValtext = new string[RESSIZE];

        private enum st { basic, meas, ready, interrupted };
        private st measStatus;
        /// <summary>
        /// Set only in the constructor, when measide is 125; it switches the step commands, the
        /// result formula and the display format.
        /// </summary>
        bool passivebridge = false;

        /// <summary>
        /// Case 4 builds the display and bridge command with port 1 but sets no loop or state; case
        /// 1 restores the last setup and enters basic state; case 0 shows a saved .res file
        /// read-only with the control buttons disabled; case 2 renders a saved file into the
        /// selected document types and then calls esc_Click.
        /// </summary>
        public BRIMeas()
        {
            measide = var.measid;
            HeadMenu.Font = new Font("Tahoma", 18, FontStyle.Regular);
            if (measide == 125)
            {
                passivebridge = true;
                lastmeas = LASTMEASPBRI;
                meastime = MEASTIMEP;
            }
            else
            {
                lastmeas = LASTMEASBRI;
                meastime = MEASTIME;
            }
            switch (var.dir_type)
            {
                case 4:
                    BSetup.LastMeas = lastmeas;
                    megJelenit(); InitBridgeCmd(MsgWin.Hwnd); BridgeCmd.port = 1;
                    break;
                case 1:
                    LoadLastSetup();
                    BSetup.LastMeas = lastmeas;
                    megJelenit(); InitBridgeCmd(MsgWin.Hwnd);
                    InitLoop(true, true);
                    setmstat(st.basic); break;
                case 0:
                    fb1.Enabled = false;
                    fb2.Enabled = false;
                    fb3.Enabled = false;
                    fb4.Enabled = false;
                    fb6.Enabled = false;
                    startstopButton.Visible = false;
                    // If the result file can't be loaded, the constructor stops here before any
                    // labels are built.
                    if (!loadResBin(var.dir_filename + ".res"))
                        return;
                    megJelenit();
                    InitLoop(true, false);
                    disprangevolt(true);
                    // Replaying ShowRes for every stored step rebuilds the voltage rows and, on
                    // the final index, recomputes the resistances from the saved raw readings.
                    for (int i = 0; i < BSetup.LastMeas; ++i)
                        ShowRes(i, false);
                    break;
                case 2:
                    if (!loadResBin(var.dir_filename + ".res"))
                        return; megJelenit();
                    InitLoop(true, false);
                    disprangevolt(true);
                    buttonsunvisible();
                    setupdocu(6, RESSIZE, 9, false);
                    docloop();
                    if (measide == 127)
                        docvoltage();
                    docrange(rangedisplay.Text);
                    doclength(dispmeter(BSetup.cableLength));
                    // CSV and HTML/PDF are separate checks, so more than one format can be written
                    // in one pass; ShowRes is rerun with the matching csv flag for each.
                    if (var.doctype.CsvType)//csv
                    {
                        for (int i = 0; i < BSetup.LastMeas; i++)
                            ShowRes(i, true);
                        for (int i = 1; i < RESSIZE; i++)
                            doccsvline(i - 1, resName[i].Text, resVal[i].Text);
                    }
                    if ((var.doctype.HtmlType) | (var.doctype.PdfType))
                    {//herm pdf
                        for (int i = 0; i < BSetup.LastMeas; i++)
                            ShowRes(i, false);
                        int rowcount = 0;
                        // With graphics enabled, the first document line holds the picture marker
                        // and every result row moves down by one.
                        if (var.setupdocument.Graphics)
                        {
                            docline(rowcount, "<<<1", "");
                            rowcount++;
                        }
                        for (int i = 1; i < RESSIZE; i++)
                            docline(rowcount + i - 1, resName[i].Text, resVal[i].Text);
                    }
                    docprscreen();
                    // Export needs no user input: the form runs esc_Click itself once the
                    // documents are written.
                    esc_Click(null, null);
                    break;
            }
        }
        /// <summary>
        /// Three-way button. A running measurement is stopped. In basic state a new run starts with
        /// the timer set to meastime. After a ready or interrupted run it calls SaveWarn and
        /// returns to basic, so a second press is needed to start again.
        /// </summary>
        protected override void startstop_Click(Object sender, System.EventArgs e)
        {
            if (MeasRunning)
                StopMeas();
            else
            {
                if (measStatus == st.basic)
                {
                    setmstat(st.meas);
                    NewBMeas();
                    RestTimer_ON(meastime);
                }
                else
                {
                    SaveWarn();
                    setmstat(st.basic);
                }
            }
        }
        /// <summary>
        /// The caller must supply an array of at least three entries; it receives the latest ISO,
        /// RAE and RBE in that order.
        /// </summary>
        public void RemData(ref float[] qq)
        {
            qq[0] = ISO;
            qq[1] = RAE;
            qq[2] = RBE;
        }
        /// <summary>
        /// Base voltage code is 17 with V250 or 1 otherwise, plus one when polari is false. For
        /// example, V250 with polari false gives 18; steps 3, 5 and 7 send that plus 8 (26), and
        /// steps 4, 6 and 8 send the plain 18.
        /// </summary>
        public override void StartMeas()
        {
            bool cont = false;
            short volt;
            if (BSetup.V250)
                volt = 17;
            else
                volt = 1;
            if (!BSetup.polari)
                volt++;
            // cont is true only at step 0, step 5 and, for the passive bridge, step 7; it is
            // passed on to HWStart.
            switch (meascounter)
            {
                case 0://+-ganz
                    resMax = 5;
                    setHWloop(1);
                    setMeas(Meastype.Volt);
                    BridgeCmd.meas = 1;
                    cont = true;
                    break;
                case 1:
                    BridgeCmd.meas = 2; break;
                case 2://+-ganz
                    BridgeCmd.meas = 3; break;
                case 3://+-UB
                    // Step 3 starts the insulation part. Steps 4 and 6 change only volt, so the
                    // meas code set at step 3 or 5 stays in BridgeCmd and each insulation reading
                    // is taken at both voltage codes.
                    if (passivebridge)
                    {
                        setMeas(Meastype.IsoP);
                        BridgeCmd.meas = 16;
                    }
                    else
                    {
                        setMeas(Meastype.Iso);
                        BridgeCmd.meas = 22;//iso
                        Delay.Interval = 6000;//charging time at iso
                    }
                    BridgeCmd.volt = (short)(volt + (short)8);
                    break;
                case 4:
                    if (!passivebridge)
                    {
                        // The active bridge gets a longer Delay in long range (10000 instead of
                        // 6000) before the second reading of the pair.
                        if (BSetup.longrange)
                            Delay.Interval = 10000;//charging time at iso
                        else
                            Delay.Interval = 6000;//charging time at iso
                    }
                    BridgeCmd.volt = volt;
                    break;
                case 5://-UB osszefuggo
                    if (passivebridge)
                        BridgeCmd.meas = 17;
                    else
                    {
                        BridgeCmd.meas = 19;
                        Delay.Interval = 6000;//charging time at iso
                    }
                    BridgeCmd.volt = (short)(volt + (short)8);
                    cont = true;
                    break;
                case 6:
                    if (!passivebridge)
                    {
                        if (BSetup.longrange)
                            Delay.Interval = 10000;//charging time at iso
                        else
                            Delay.Interval = 6000;//charging time at iso
                    }
                    BridgeCmd.volt = volt; break;
                // For the active bridge, step 7 keeps meas 19 from step 5; only the passive bridge
                // switches to command 18.
                case 7://+-Uabce
                    if (passivebridge)
                    {
                        cont = true;
                        BridgeCmd.meas = 18;//AB_E measure only
                    }
                    BridgeCmd.volt = (short)(volt + (short)8);
                    break;
                case 8:
                    BridgeCmd.volt = volt; break;
            }
            HWStart(cont);
        }
        /// <summary>
        /// mc 0-2 are the voltage steps: the a1 reading of ResS[mc] goes to DC row mc+1 and a2 to
        /// AC row mc+4, so mc 2 fills rows 3 and 6. The csv flag is not read here.
        /// </summary>
        protected override void ShowRes(int mc, bool csv)
        {
            switch (mc)
            {
                case 0: case 1: case 2:
                    resVal[mc + 1].Text = displayV(ResS[mc].a1);
                    resVal[mc + 4].Text = displayV(ResS[mc].a2);
                    break;
                case 6:
                    if (!passivebridge)
                    {
                        // Active bridge: Rcalc and IsoCalculator derive ISO, RAE and RBE from the
                        // raw readings at index 6, the last index this mode reaches.
                        Rcalc(5, ref ISO, true);
                        IsoCalculator(
                        Rcalc(3, ref FaE, ref FbE, true));
                        resVal[RESSIZE - 3].Text = dispForm(ISO);
                        resVal[RESSIZE - 2].Text = dispForm(RAE);
                        resVal[RESSIZE - 1].Text = dispForm(RBE);
                        displen();
                    }
                    break;
                case 8:
                    if (passivebridge)
                    {
                        // Passive bridge: the readings of steps 4, 6 and 8 are divided by 1e6 and
                        // passed as ab_e, b_ae and a_be.
                        ISOcalc(ResS[4].a1 / 1e6f, ResS[6].a1 / 1e6f, ResS[8].a1 / 1e6f);
                        resVal[RESSIZE - 3].Text = dispForm(ISO);
                        resVal[RESSIZE - 2].Text = dispForm(RAE);
                        resVal[RESSIZE - 1].Text = dispForm(RBE);
                        displen();
                    }
                    break;
            }
        }
        /// <summary>
        /// Row 0 shows the cable length only when one is set. The format puts the value after " = "
        /// with no fraction digits, followed by " m", so 1500 becomes " = 1500 m".
        /// </summary>
        protected void displen()
        {
            if (BSetup.cableLength == 0)
            {
                resName[0].Visible = false;
                resVal[0].Visible = false;
            }
            else
            {
                resName[0].Visible = true;
                resVal[0].Text = (BSetup.cableLength).ToString(" = 0 m");
                resVal[0].Visible = true;
            }
        }
        /// <summary>
        /// Each argument is the resistance from one conductor to the other two tied together. They
        /// are first clamped to 0.001..ISOMAXPS so the reciprocals below stay finite.
        /// </summary>
        protected void ISOcalc(float ab_e, float b_ae, float a_be)
        {
            if (ab_e < 0.001f)
                ab_e = 0.001f;
            if (b_ae < 0.001f)
                b_ae = 0.001f;
            if (a_be < 0.001f)
                a_be = 0.001f;
            if (ab_e > ISOMAXPS)
                ab_e = ISOMAXPS;
            if (b_ae > ISOMAXPS)
                b_ae = ISOMAXPS;
            if (a_be > ISOMAXPS)
                a_be = ISOMAXPS;
            // one of the resistances is very much greater then the others
            if (ab_e > (50.0f * (b_ae + a_be)))
            {
                // Worked case: ab_e 600, b_ae 5, a_be 3; 600 exceeds 50 x 8 = 400, so ISO takes
                // the larger of the other two (5) and RAE and RBE both take 600.
                if (b_ae > a_be)
                    ISO = b_ae;
                else
                    ISO = a_be;
                RAE = ab_e;
                RBE = ab_e;
                return;
            }
            // The same shortcut applies when a_be or b_ae dominates; each such branch returns
            // before the general solution.
            if (a_be > (50.0f * (ab_e + b_ae)))
            {
                if (ab_e > b_ae)
                    RBE = ab_e;
                else
                    RBE = b_ae;
                ISO = a_be;
                RAE = a_be;
                return;
            }
            if (b_ae > (50.0f * (ab_e + a_be)))
            {
                if (ab_e > a_be)
                    RAE = ab_e;
                else
                    RAE = a_be;
                RBE = b_ae;
                ISO = b_ae;
                return;
            }
            // General case: each measured conductance is the sum of two of the a-b, a-E and b-E
            // branch conductances, so each branch is half of (two measured conductances minus the
            // third). With all three readings at 2, acc is 0.5 and every branch is 4. An acc of
            // zero is replaced by 1e9.
            float acc;
            acc = 1.0f / b_ae + 1.0f / a_be - 1.0f / ab_e;
            if (acc == 0)
                Fab = 1e9f;
            else
                Fab = 2.0f / acc;
            acc = 1.0f / ab_e + 1.0f / a_be - 1.0f / b_ae;
            if (acc == 0)
                FaE = 1e9f;
            else
                FaE = 2.0f / acc;
            acc = 1.0f / ab_e + 1.0f / b_ae - 1.0f / a_be;
            if (acc == 0)
                FbE = 1e9f;
            else
                FbE = 2.0f / acc;
            // ISO, RAE and RBE each combine one branch with the sum of the other two through RXR.
            ISO = RXR(Fab, FaE + FbE);
            RAE = RXR(FaE, Fab + FbE);
            RBE = RXR(FbE, Fab + FaE);
        }

        /// <summary>
        /// With a cable length set, the value is multiplied by length/1000 and KM_STR is appended,
        /// so 200 at a length of 500 becomes 100. The passive bridge uses displayMohmP, the active
        /// one displayMohm.
        /// </summary>
        protected string dispForm(float szam)
        {
            if (BSetup.cableLength != 0)
                szam = szam * BSetup.cableLength / 1000;
            string st;
            if (passivebridge)
                st = displayMohmP(szam, false);
            else
                st = displayMohm(szam);
            if (BSetup.cableLength != 0)
                st += txt.GetText(txt.KM_STR);
            return st;
        }
        /// <summary>
        /// Reaching lastmeas marks the run complete (ready); stopping earlier leaves it
        /// interrupted.
        /// </summary>
        public override void StopMeas()
        {
            StoP(true);
            if (meascounter == lastmeas)
                setmstat(st.ready);
            else
                setmstat(st.interrupted);
        }
        #region graph
        /// <summary>
        /// Builds every control of the screen. The passive bridge forces bridgemode 100 before
        /// displayBridge, and only the active one gets the voltage labels and voltage button text.
        /// The fb1, fb3, fb4 and fb6 handlers are attached here, so those buttons respond only
        /// after it runs.
        /// </summary>
        private void megJelenit()
        {
            Name = "abiso";
            if (passivebridge)
                BSetup.bridgemode = 100;
            displayBridge();
            isobmp[0] = CreatePicFromFile("q2", "bridge2\\iso.bmp", 224, 49);
            isobmp[1] = CreatePicFromFile("q2", "bridge2\\iso rev.bmp", 224, 49);
            writeBAE(isobmp[0]);
            writeBAE(isobmp[1]);
            isobmp[0].Visible = BSetup.polari;
            isobmp[1].Visible = !BSetup.polari;
            iso2bmp = CreatePicFromFile("q2", "bridge\\iso_2.bmp", 368, 182);
            iso2bmp.BringToFront();
            autoopen = CreatePicFromFile("q2", "bridge\\open.bmp", p3x, 49);
            fb4.Text = txt.GetText(txt.RANGESTR);
            rangedisplay = CreateLabel1("rdp", 14.0f, "", 1, 464, 416);
            if (!passivebridge)
            {
                fb3.Text = txt.GetText(txt.VOLTAGESTR);
                fesz[0] = CreateLabel1("fe1", 14.0f, "100" + txt.GetText(txt.VOLTSTR), 1, 332, 416);
                fesz[1] = CreateLabel1("fe2", 14.0f, "250" + txt.GetText(txt.VOLTSTR), 1, 332, 416);
            }
            resName[0] = CreateLabel1("dt", 14, txt.GetText(txt.LENGTHSTR), 2, 132, 354);
            resName[1] = CreateLabel1("dcab", 14, txt.GetText(txt.DCVABSTR), 2, 325, 274);
            resName[2] = CreateLabel1("dcae", 14, txt.GetText(txt.VaESTR), 2, 325, 294);
            resName[3] = CreateLabel1("dcbe", 14, txt.GetText(txt.VbESTR), 2, 325, 314);
            resName[4] = CreateLabel1("acab", 14, txt.GetText(txt.ACVABSTR), 2, 325, 354);
            resName[5] = CreateLabel1("acae", 14, txt.GetText(txt.VaESTR), 2, 325, 374);
            resName[6] = CreateLabel1("acbe", 14, txt.GetText(txt.VbESTR), 2, 325, 394);
            resName[7] = CreateLabel1("riso", 14, txt.GetText(txt.RisoSTR), 2, 501, 314);
            resName[8] = CreateLabel1("rae", 14, txt.GetText(txt.RAESTR), 2, 501, 334);
            resName[9] = CreateLabel1("rbe", 14, txt.GetText(txt.RBESTR), 2, 501, 354);
            // Value labels follow the name-label grid: row 0 at (132,354), rows 1-3 at x 325 from
            // y 274, rows 4-6 after an extra 20 px gap (354, 374, 394), rows 7-9 at x 501 from y
            // 314. The last three are wider for resistance text.
            int i = 0;
            int x = 132;
            int y = 354;
            while (i < 10)
            {
                if (i == 1)
                {
                    x = 325;
                    y = 274;
                }
                if (i == 4)
                {
                    y = y + 20;
                }
                if (i == 7)
                {
                    x = 501;
                    y = 314;
                }
                resVal[i] = CreateLabel1("rz", 14, "", 0, x, y);
                if (i < 7)
                    resVal[i].ClientSize = new Size(120, 25);
                else
                    resVal[i].ClientSize = new Size(170, 25);
                y = y + 20;
                i = i + 1;
            }
            fb1.Click += new System.EventHandler(this.fb1_Click);
            fb3.Click += new System.EventHandler(this.fb3_Click);
            fb4.Click += new System.EventHandler(this.fb4_Click);
            fb6.Click += new System.EventHandler(this.fb6_Click);
        }
        /// <summary>
        /// Basic hides every result row and re-enables the setup buttons; meas clears and shows
        /// rows 1-9 and locks the buttons; ready turns fb1 into the cable length button;
        /// interrupted only restores the start button and print.
        /// </summary>
        private void setmstat(st stat)
        {
            measStatus = stat;
            // 0:basic, 1:meas, 2:ready, 3:interrupted
            switch (stat)
            {
                case st.basic:
                    MeasRunning = false;
                    disprangevolt(true);
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    prnscrButton.Enabled = true;
                    dispStart(BSetup.manloop, BrMeasForm.Txttype.OpenFar);
                    dispLoop(true, true);
                    resetbutton(fb1);
                    disprangevolt(true);
                    setbutton(fb4, txt.GetText(txt.RANGESTR));
                    if (!passivebridge)
                    {
                        // The passive bridge gets no mode or voltage buttons here.
                        setbutton(fb1, txt.GetText(txt.MODESTR));
                        setbutton(fb3, txt.GetText(txt.VOLTAGESTR));
                    }
                    setbutton(fb6, txt.GetText(txt.POLARITYSTR));
                    ResultNotSaved = false;
                    for (int i = 0; i < RESSIZE; i++)
                    {
                        resName[i].Visible = false;
                        resVal[i].Visible = false;
                    }
                    break;
                case st.meas:
                    RefreshMSetup();
                    disprangevolt(false);
                    prnscrButton.Enabled = false;
                    dispStartStop(BrMeasForm.Txttype.Off);
                    hideLoop();
                    resetbutton(fb1, fb3);
                    resetbutton(fb4, fb6);
                    for (int i = 1; i < RESSIZE; i++)
                    {
                        resName[i].Visible = true;
                        resVal[i].Text = "";
                        resVal[i].Visible = true;
                    }
                    break;
                case st.ready:
                    dispStartStop(BrMeasForm.Txttype.Off);
                    ReadyMeas(0);
                    prnscrButton.Enabled = true;
                    setbutton(fb1, txt.GetText(txt.LENGTHSTR));
                    break;
                case st.interrupted:
                    dispStartStop(BrMeasForm.Txttype.Off);
                    MeasRunning = false;
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    prnscrButton.Enabled = true;
                    break;
            }
        }
        /// <summary>
        /// fb1's caption picks its action. As the mode button it flips bridgemode between 0 and 1.
        /// After a finished run it asks for a cable length and reruns ShowRes at the final index (8
        /// passive, 6 active), so the resistances are redisplayed with the new scale.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            if (fb1.Text == txt.GetText(txt.MODESTR))
            {
                BSetup.bridgemode = (short)(~BSetup.bridgemode & 1);
                displayBridge();
            }
            else
            {//Utvonalhossz
                GetCableLength();
                if (passivebridge)
                    ShowRes(8, false);
                else
                    ShowRes(6, false);
            }
        }
        /// <summary>
        /// Sets the loop globally, then returns to basic state.
        /// </summary>
        protected override void bfb2_Click(Object sender, System.EventArgs e)
        {
            setgloballoop();
            setmstat(st.basic);
        }
        private void fb4_Click(object sender, System.EventArgs e)
        {//range = measure range
            // Range also selects meastime through disprangevolt, so the next run's timer follows
            // this toggle.
            BSetup.longrange = !BSetup.longrange;
            disprangevolt(true);
        }
        /// <summary>
        /// Shows or hides the range and voltage labels. When they are shown it also sets meastime
        /// for the current mode and range: passive 100 long or 80 short, active 45 long or 37
        /// short.
        /// </summary>
        private void disprangevolt(bool on)
        {
            rangedisplay.Visible = on;
            if (on)
            {
                if (passivebridge)
                    if (BSetup.longrange)
                    {
                        rangedisplay.Text = "10" + txt.GetText(txt.GOHMSTR);
                        meastime = MEASTIMEPL;
                    }
                    else
                    {
                        rangedisplay.Text = "300" + txt.GetText(txt.MOHMSTR);
                        meastime = MEASTIMEP;
                    }
                else
                    if (BSetup.longrange)
                    {
                        rangedisplay.Text = txt.GetText(txt.KM_10_STR);
                        meastime = MEASTIMEL;
                    }
                    else
                    {
                        rangedisplay.Text = txt.GetText(txt.KM_5_STR);
                        meastime = MEASTIME;
                    }
                SetLabelSize(rangedisplay);
            }
            if (!passivebridge)
            {
                if (on)
                {
                    fesz[0].Visible = !BSetup.V250;
                    fesz[1].Visible = BSetup.V250;
                }
                else
                {
                    fesz[0].Visible = false;
                    fesz[1].Visible = false;
                }
            }
        }
        private void fb3_Click(object sender, System.EventArgs e)
        {//U250 or U100
            // Changes the base voltage code StartMeas uses (17 or 1) and which voltage label is
            // shown.
            BSetup.V250 = !BSetup.V250;
            disprangevolt(true);
        }
        private void fb6_Click(object sender, System.EventArgs e)
        {//polarity 
            // When polari is false StartMeas adds one to the voltage code; the two bridge pictures
            // swap to match.
            BSetup.polari = !BSetup.polari;
            isobmp[0].Visible = BSetup.polari;
            isobmp[1].Visible = !BSetup.polari;
        }
        #endregion
    }
}
