/*
 * Runs a multi-step resistance bridge measurement and shows its results. The BRMeas constructor
 * reads @var.measid to pick the step count (lastmeas), the timer value and the passive-bridge and
 * earth flags. @var.dir_type then decides whether to set up a live measurement or reload a ".res"
 * file and redraw the results or write them to documents. StartMeas sets BridgeCmd according to
 * meascounter before each HWStart. ShowRes turns pairs of ResS readings into loop, branch and
 * earth resistances, which are kept in ra, rb, re and dr and shown in the resVal labels. VolT is a
 * smaller form that runs three voltage steps and copies the readings out through RemData.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Drawing;

namespace DorroDor
{
    /// <summary>
    /// Bridge form for measids 118, 126, 119 and 135; setmstat moves it between the basic, meas and
    /// ready states, and StopMeas picks ready only when meascounter has reached lastmeas.
    /// </summary>
    class BRMeas : BrMeasForm
    {
        /// <summary>
        /// Values stored in meastime by the constructor and passed to RestTimer_ON when a run
        /// starts; a measid outside the switch leaves meastime at 0.
        /// </summary>
        private const int MEASTIMER = 4;
        private const int MEASTIMERG = 8;
        private const int MEASTIMEL = 17;
        private const int MEASTIMED = 6;

        /// <summary>
        /// Eight name/value label pairs: rows 0 to 4 hold the resistance results and rows 5 to 7
        /// form the cable block (temperature, length, DTS).
        /// </summary>
        private const int RESSIZE = 8;
        private Label[] resName = new Label[RESSIZE];
        private Label[] resVal = new Label[RESSIZE];
        /// <summary>
        /// Step counts used as lastmeas; ShowRes evaluates readings in pairs ending at steps 1, 3
        /// and 5, so 2 steps give the loop only, 4 add Rdiff and 6 add both branches to earth.
        /// </summary>
        private const int LASTMEASGLOOP = 6;    //Ra, Rb, Rdiff, G
        private const int LASTMEASLOOP = 2;
        private const int LASTMEASRDIF = 4;
        private PictureBox kabel;
        private st measStatus;
        /// <summary>
        /// Set only for measid 126; it switches loop and branch values to the raw a1 readings
        /// instead of difference quotients.
        /// </summary>
        private bool passivebridge;
        /// <summary>
        /// Set for 119 and 135; it selects the JoinABG prompt instead of JoinAB in the basic state.
        /// </summary>
        private bool gnd;
        /// <summary>
        /// Results written by ShowRes and copied out by RemData in the order ra, rb, re, dr.
        /// </summary>
        private float ra, rb, re, dr;

        /// <summary>
        /// Calibrated two-terminal resistances: loop A-B, and A and B to earth. They are clamped at
        /// zero after calibration is subtracted.
        /// </summary>
        private float rab, rae, rbe;
        private int meastime;
        /// <summary>
        /// Stays true unless dir_type 2 finds cableLength 0. For 118/126, the document loops end
        /// the listing at row 4 when it is true, and skip on to the DTS row 7 when it is false.
        /// </summary>
        private bool nodts = true;
        public BRMeas()
        {
            // Measids not matched below keep the loop step count.
            lastmeas = LASTMEASLOOP;    //be default Loop
            measide = @var.measid;
            int i, j, k;
            bool b;
            String s;
            switch (measide)
      			{
				case 118:
					meastime = MEASTIMER;
					break;
                case 126:
					passivebridge = true;
                    meastime = MEASTIMEL;
                    break;

				case 119:
					lastmeas = LASTMEASGLOOP;
                    meastime = MEASTIMERG;
                    gnd = true;
                    break;
				case 135:
					lastmeas = LASTMEASRDIF;
					gnd = true;
                    meastime = MEASTIMED;
                    break;
		    }
            // Case 1 prepares a new measurement, cases 0 and 2 reload a saved ".res" file, and
            // case 4 sets up the bridge without the basic state. Only case 4 sets BridgeCmd.port
            // here.
            switch (@var.dir_type)
            {
                case 4:
                    BSetup.LastMeas = lastmeas;
                    megJelenit();
                    InitLoop(false, false);
                    setBSetupTlead(passivebridge);
                    
                    InitBridgeCmd(MsgWin.Hwnd);
                    BridgeCmd.port = 1;
                    break;
                case 1: //új
                    BSetup.LastMeas = lastmeas;
                    if (passivebridge)
                        BSetup.bridgemode = 100;
                    setBSetupTlead(passivebridge);
                    megJelenit();
                    if (@var.measid == 119 || @var.measid == 135)
                        InitLoop(false, true, 570, 240, true);//onlydatabase nil
                    else
                        InitLoop(false, true);
                    setmstat(st.basic);
                    InitBridgeCmd(MsgWin.Hwnd);
                    
                    break;
                case 0:
                    // Read-only result view: the start button is hidden and the labels are rebuilt
                    // only if the file loads.
                    startstopButton.Visible = false;
                    resetbutton(fb1, fb3);
                    if (loadResBin(@var.dir_filename + ".res"))
                    {
                        megJelenit();
                        if (@var.measid == 119 || @var.measid == 135)
                            InitLoop(false, false, 570, 240, false);
                        else
                            InitLoop(false, false, false);//nem db mentés
                        // Replays ShowRes for every stored step, so the derived values and labels
                        // are recomputed from the loaded ResS data rather than stored themselves.
                        for (k = 0; k < BSetup.LastMeas; k++)
                            ShowRes(k, false);
                    }
                    break;
                case 2:
                    if (loadResBin(@var.dir_filename + ".res"))
                    {
                        megJelenit();
                        buttonsunvisible();
                        if (@var.measid == 119 || @var.measid == 135)
                            InitLoop(false, false, 570, 240, false);
                        else
                            InitLoop(false, false, false);//nem db mentés
                        for (i = 0; i < BSetup.LastMeas; i++)
                            ShowRes(i, false);
                        b = false;
                        // Flag passed to setupdocu: true only for the loop measids when no cable
                        // length was entered.
                        if ((measide == 118 | measide == 126) && BSetup.cableLength == 0)
                            b = true;
                        setupdocu(4, 6, 5, b);
                        docloop();
                        docbridgemode();
                        if (@var.setupdocument.Setup && measide != 135 && BSetup.cableLength != 0)
                            doclength(dispmeter((float)BSetup.cableLength));
                        // With no cable length, the 118/126 listings below include the DTS row
                        // instead of stopping at row 4.
                        if (BSetup.cableLength == 0)
                            nodts = false;
                        if (@var.doctype.CsvType)
                        {
                            // ShowRes runs again with csv true so the labels carry CSV-formatted
                            // text before they are copied.
                            for (i = 0; i < BSetup.LastMeas; i++)
                                ShowRes(i, true);
                            int l = 0;
                            // Row 1 (delta R) is written only for 135, rows 5 and 6 never are, and
                            // at most 5 lines are emitted. Traced: 119 writes rows 0, 2, 3, 4 and
                            // breaks at 5; 118 with a length writes 0, 2, 3 and breaks at 4;
                            // without a length it writes 0, 2, 3, 7; 135 writes rows 0 to 4.
                            for (k = 0; k < RESSIZE; k++)
                            {
                                if (k != 1 || measide == 135)
                                {
                                    if(measide == 118 || measide == 126)
                                    {
                                        if (k == 4)
                                        {
                                            if (!nodts)
                                                continue;
                                            break;
                                        }
                                    }
                                    else if(k==5)
                                        break;
                                    if (k != 5 && k != 6)
                                    {
                                        s = resVal[k].Text;
                                        doccsvline(l, resName[k].Text, s);
                                        if (++l == 5)
                                            break;
                                    }
                                }
                            }
                        }
                        if (@var.doctype.HtmlType || @var.doctype.PdfType)
                        {
                            // The labels are recomputed with csv false so HTML/PDF get display
                            // formatting. j becomes 1 when a graphics placeholder line takes the
                            // first slot, shifting the result lines down.
                            for (i = 0; i < BSetup.LastMeas; i++)
                                ShowRes(i, false);
                            j = 0;
                            if (@var.setupdocument.Graphics)
                                docline(j++, "<<<1", "");
                            int l = 0;
                            for (k = 0; k < RESSIZE; k++)
                            {
                                if (k != 1 || measide == 135)
                                {
                                    if(measide == 118 || measide == 126)
                                    {
                                        if (k == 4)
                                        {
                                            if (!nodts)
                                                continue;
                                            break;
                                        }
                                    }
                                    else if(k==5)
                                        break;
                                    if (k != 5 && k != 6)
                                    {
                                        s = resVal[k].Text;
                                        docline(j + l, resName[k].Text, s);
                                        if (++l == 5)
                                            break;
                                    }
                                }
                            }
                        }
                        docprscreen();
                        // Closes the form once the documents and screen print are produced.
                        esc_Click(null, null);
                    }
                    break;
            }
        }
        private enum st
        {
            basic,
            meas,
            ready
        }
        /// <summary>
        /// Stores the state and rebuilds buttons and labels for it; measStatus is what
        /// startstop_Click reads on the next press.
        /// </summary>
        private void setmstat(st stat)
        {
            measStatus = stat;
            int i;
            switch (stat)
            {
                case st.basic:
                    ValidRes = false;
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    // Only an active bridge offers the mode toggle on fb1; fb1_Click recognises
                    // the mode action by this text.
                    if (!passivebridge)
                        setbutton(fb1, txt.GetText(txt.MODESTR));
                    if (gnd)

                        dispStart(BSetup.manloop, Txttype.JoinABG);
                    else
                        dispStart(BSetup.manloop, Txttype.JoinAB);
                    dispLoop(true, false);
                    resetbutton(fb3);
                    // Every result and cable label is hidden in the basic state.
                    for (i = 0; i < RESSIZE; i++)
                    {
                        resName[i].Visible = false;
                        resVal[i].Visible = false;
                    }
                    HideKabel();
                    break;

                case st.meas:
                    dispStartStop(Txttype.Off);
                    resetbutton(fb1);
                    hideLoop();
                    // Only rows 0 to 4 (RESSIZE - 3) are cleared and shown; the cable rows 5 to 7
                    // are left to displencable.
                    for (i = 0; i < RESSIZE - 3; i++)
                    {
                        resVal[i].Text = "";
                        resVal[i].Visible = true;
                        resName[i].Visible = true;
                    }
                    break;
                case st.ready:
                    MeasRunning = false;
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    // After a run fb1 shows the length text, so fb1_Click takes the cable-length
                    // path instead of toggling the mode. fb2 and fb3 change only for the loop
                    // measids, and 135 gets no extra buttons.
                    switch(measide)
                    {
                        case 118:
                        case 126:
                            setbutton(fb1, txt.GetText(txt.LENGTHSTR));
                            setbutton(fb2, txt.GetText(txt.CABLESSTR));
                            setbutton(fb3, txt.GetText(txt.TEMPERATURESTR));
                            break;
                        case 119:
                            setbutton(fb1, txt.GetText(txt.LENGTHSTR));
                            break;
                    }
                    
                    break;
            }
        }
        /// <summary>
        /// A press stops a running measurement, leaves the ready state after SaveWarn, or otherwise
        /// starts a new run.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            if (MeasRunning)
                StopMeas();
            else
            {
                if (measStatus == st.ready)
                {
                    SaveWarn();
                    setmstat(st.basic);
                }
                else
                {
                    // The state is set to meas before NewBMeas and the timer start, so the result
                    // labels are cleared before new readings arrive.
                    setmstat(st.meas);
                    NewBMeas();
                    RestTimer_ON(meastime);
                }
            }
        }

        /// <summary>
        /// qq must hold at least 4 entries; dr changes only in the Rdiff and earth evaluations of
        /// ShowRes.
        /// </summary>
        public void RemData(ref float[] qq)
        {
            qq[0] = ra;
            qq[1] = rb;
            qq[2] = re;
            qq[3] = dr;

        }
        /// <summary>
        /// Step 0 selects the hardware loop (2 for 118/126, 3 for 119/135) and the measurement
        /// type. Later steps change only BridgeCmd.meas and volt, alternating volt 10 and 2 so that
        /// each odd step completes a pair for ShowRes.
        /// </summary>
        public override void StartMeas()
        {
            switch (meascounter)
            {
                case 0:
                    switch (measide)
                    {
                        case 118:
                        case 126:
                            setHWloop(2);
                            break;
                        case 119:
                        case 135:
                            setHWloop(3);
                            break;
                    }
                    if (passivebridge)
                        setMeas(Meastype.RloopP);
                    else
                        setMeas(Meastype.Rloop);

                    break;
                case 1:
                    BridgeCmd.volt = 2;
                    break;

                case 2:
                    // The second pair uses meas 22 for 135 and meas 20 for the others; the third
                    // pair (meas 21) is reached only with the 6-step count.
                    if (measide == 135)
                        BridgeCmd.meas = 22;
                    else
                        BridgeCmd.meas = 20;
                    BridgeCmd.volt = 10;
                    break;
                case 3:
                    BridgeCmd.volt = 2;
                    break;
                case 4:
                    BridgeCmd.meas = 21;
                    BridgeCmd.volt = 10;
                    break;
                case 5:
                    BridgeCmd.volt = 2;
                    break;

            }
            HWStart(false);
        }

        /// <summary>
        /// mc is the step just completed. Only steps 1, 3 and 5 compute values, each from the pair
        /// of ResS entries ending at that step, and every case except 0 and 1 hides warn first.
        /// </summary>
        protected override void ShowRes(int mc, bool csv)
        {
            float x, y;
            switch (mc)
            {
                case 0:
                    break;
                case 1://Rloop
                    if (passivebridge)
                        rab = ResS[1].a1;
                    else
                    {
                        // Difference quotient of the two readings. For example, ResS[0] = (0.1,
                        // 0.01) and ResS[1] = (1.1, 0.11) give 1.0 / 0.1 = 10; subtracting cala +
                        // calb = 0.2 leaves rab 9.8, split as ra = rb = 4.9.
                        rab = Math.Abs((ResS[1].a1 - ResS[0].a1) / (ResS[1].a2 - ResS[0].a2));
                    }
                    NANtest(ref rab);
                    rab = rab - BSetup.cala - BSetup.calb;
                    if (rab < 0)
                        rab = 0f;
                    ra = rab / 2f;
                    rb = ra;
                    // The loop measids show the loop through displencable, which also handles the
                    // per-km and cable rows.
                    if (measide == 126 | measide == 118)
                        displencable(csv);
                    else
                        resVal[0].Text = displayohm(rab, csv);
                    if (warn != null)
                        warn.Visible = false;


                    break;
                case 3://Rdif
                    if(warn!=null)
                        warn.Visible = false;
                    // Rdiff is evaluated only for 135 with a finite loop; otherwise its labels
                    // keep their previous text.
                    if (measide == 135 && rab < LOOPMAX)
                    {
                        y = ResS[3].a3 - ResS[2].a3;
                        x = ResS[3].a2 - ResS[2].a2;
                        // The product is positive only when both differences are non-zero and have
                        // the same sign, so this also prevents division by zero.
                        if (x * y > 0)
                        {
                            // Splits the uncalibrated loop in the ratio y/x. For example, rab 9.8
                            // with cala + calb = 0.2 gives 10; y/x = 1.5 gives rb 4, and
                            // subtracting calb 0.1 leaves 3.9. Then ra = 5.9, dr = 2.0 and row 4
                            // shows 2 × 2.0 / 9.8 = 40.8%.
                            rb = (rab + BSetup.cala + BSetup.calb) / (y / x + 1f);
                            rb = rb - BSetup.calb;
                            if (rb < 0)
                                rb = 0;
                            ra = rab - rb;
                            if (ra < 0)
                                ra = 0;
                            dr = Math.Abs(ra - rb);

                            if (csv)
                                resVal[1].Text = displayohm(dr, 5);

                            else
                                resVal[1].Text = displayohm(dr, 1);
                            resVal[2].Text = displayohm(ra, csv);
                            resVal[3].Text = displayohm(rb, csv);

                            resVal[4].Text = "= " + (2.0f * dr / rab).ToString("P1");
                        }
                    }
                    break;
                case 4:
                    if (warn!=null)
                        warn.Visible = false;
                    break;
                case 5:
                    if (warn!=null)
                        warn.Visible = false;
                    // A passive bridge takes a1 directly; the active bridge uses a2 differences
                    // for A to earth and a3 differences for B to earth.
                    if (passivebridge==true)
                    {
                        rae = ResS[3].a1;
                        rbe = ResS[5].a1;
                    }
                    else
                    {
                        rae = Math.Abs((ResS[3].a1 - ResS[2].a1) / (ResS[3].a2 - ResS[2].a2));
                        rbe = Math.Abs((ResS[5].a1 - ResS[4].a1) / (ResS[5].a3 - ResS[4].a3));

                    }
                    NANtest(ref rae);
                    rae = rae - BSetup.cale - BSetup.cala;
                    NANtest(ref rbe);
                    rbe = rbe - BSetup.cale - BSetup.calb;
                    if (rae < 0)
                        rae = 0f;
                    if (rbe < 0)
                        rbe = 0f;
                    // Three equations solved: rab = ra + rb, rae = ra + re, rbe = rb + re. For
                    // example, rab 10, rae 8 and rbe 9 give re 3.5, ra 4.5, rb 5.5 and dr 1.
                    if (rab < LOOPMAX && rae < LOOPMAX && rbe < LOOPMAX)
                    {
                        re = (rae + rbe - rab) / 2f;
                        ra = rae - re;
                        rb = rbe - re;
                        dr = Math.Abs(ra - rb);
                    }
                    else
                    {
                        // With any value at or above LOOPMAX, re gets 1.03e7 and dr 0.
                        re = 1.03e7f;
                        dr = 0f;
                        // With the loop open, each branch is taken from whichever earth reading is
                        // finite; if both are, the rbe branch runs second and its values win.
                        if(rab>=LOOPMAX)
                        {
                            if (rae < LOOPMAX)
                            {
                                re = rae / 2f;
                                ra = re;
                                rb = LOOPMAX;
                            }
                            if (rbe < LOOPMAX)
                            {
                                re = rbe / 2f;
                                ra = LOOPMAX;
                                rb = re;
                            }
                        }
                        else
                        {
                            ra = rab / 2f;
                            rb = ra;
                        }
                    }
                    displencable(csv);
                    break;
            }
        }
        /// <summary>
        /// Clears and shows the value cells of rows 5 to 7 while hiding their names, then fills
        /// rows 0, 2 and 3 (and 4 for 119). Per-km values are used when a cable length is set;
        /// otherwise plain ohms are shown, and the loop measids also show the cable picture and
        /// data.
        /// </summary>
        private void displencable(bool csv)
        {
            for (int i = 5; i < RESSIZE; i++)//+kabel
            {
                resVal[i].Text = "";
                resVal[i].Visible = true;
                resName[i].Visible = false;
            }
            HideKabel();
			// A loop at or above LOOPMAX always gets plain ohm values, whatever the cable length.
			if (rab < LOOPMAX)
			{
                if (BSetup.cableLength != 0)
                {
                    resVal[0].Text = displayohmperkm(rab, BSetup.cableLength, csv);
                    resVal[2].Text = displayohmperkm(ra, BSetup.cableLength, csv);
                    resVal[3].Text = displayohmperkm(rb, BSetup.cableLength, csv);
                    // Only the length row's name is shown; its value goes to resVal[7], so row 7's
                    // value cell holds the length here.
                    resName[6].Visible = true;
                    resVal[7].Text = dispmeter((float)BSetup.cableLength, csv);
                    if (measide == 119)
                        resVal[4].Text = displayohmperkm(re, BSetup.cableLength, csv);
                }
                else
                {
                    resVal[0].Text = displayohm(rab, csv);
                    resVal[2].Text = displayohm(ra, csv);
                    resVal[3].Text = displayohm(rb, csv);
                    if (measide == 119)
                        resVal[4].Text = displayohm(re, csv);
                    else
                    {
                        ShowKabel();
                        resName[5].Visible = true;
                        resName[7].Visible = true;
                        // During a new measurement the cable values are calculated from rab;
                        // otherwise stored cable data is shown and fb3 is relabelled.
                        if (@var.dir_type == 1)
                            kabelcalc(rab, ref resVal[5], ref resVal[6], ref resVal[7]);
                        else
                        {
                            DispCableRes(ref resVal[5], ref resVal[6], ref resVal[7]);
                            setbutton(fb3, txt.GetText(txt.CABLESSTR));
                        }
                    }
                }
            }
            else
            {
                resVal[0].Text = displayohm(rab, csv);
                resVal[2].Text = displayohm(ra, csv);
                resVal[3].Text = displayohm(rb, csv);
                if (measide == 119)
                    resVal[4].Text = displayohm(re, csv);
            }

        }
        /// <summary>
        /// fb2 acts as loop setup while it shows the loop text; otherwise it selects a cable and
        /// re-evaluates the final step. lastmeas - 1 is step 1 for the loop and step 5 for 119.
        /// </summary>
        protected override void bfb2_Click(object sender, EventArgs e)
        {
            if (fb2.Text == txt.GetText(txt.LOOPSTR))
            {
                setgloballoop();
                setmstat(st.basic);
            }
            else
            {
                SelectCable(0);
                ShowRes(lastmeas-1, false);
            }
        }
        public override void StopMeas()
        {
            StoP(true);
            // Only a run that has completed all lastmeas steps reaches the ready state; an early
            // stop returns to basic.
            if (meascounter == lastmeas)
                setmstat(st.ready);
            else
                setmstat(st.basic);
        }
        
        private void fb1_Click(object sender, EventArgs e)
        {
            if (fb1.Text == txt.GetText(txt.MODESTR))
            {
                // Complementing and masking with 1 toggles between 0 and 1 by the low bit: 0
                // becomes 1, 1 becomes 0, and 100 (even) becomes 1.
                BSetup.bridgemode = (short)(~BSetup.bridgemode & 1);
                displayBridge();
            }
            else
            {
                // Any other fb1 text means the length button; the cable display is redrawn with
                // the new length.
                GetCableLength();
                displencable(false);
            }
        }
        private void fb3_Click(object sender, EventArgs e)
        {
            // In the dir_type 0 view fb3 shows cable data read-only; otherwise it asks for the
            // temperature and redraws.
            if (@var.dir_type == 0)
            {
                ResultWithCable.ReadOnlyCableDat();
            }
            else
            {
                GetActTemp();
                displencable(false);
            }
            
        }
        /// <summary>
        /// Builds the result labels and the wiring picture for the measid, then hooks fb1 and fb3.
        /// Rows 0 to 4 sit in column 505 at y 274, 297, 330, 353 and 386, with 10-pixel gaps before
        /// rows 2 and 4. Rows 5 to 7 start a new block at x 28, y 310.
        /// </summary>
        private void megJelenit()
        {
            Name = "brx";
            int i, yy = 274;
            int horpos = 505;
            for (i = 0; i < RESSIZE; i++)
            {
                if (i == 2 || i == 4)//Ra Rab
                    yy += 10;
                // The `yy -= 23` below cancels the usual step for rows 5 to 7, so their spacing
                // comes only from these explicit offsets.
                if (i == 5) //kabel
                {
                    horpos = 28;
                    yy = 310;
                }
                // Labels are named "r00".."r07" for values and "n00".."n07" for names.
                resVal[i] = CreateLabel1("r" + i.ToString("00"), 14f, "", 0, horpos, yy);
                resVal[i].ClientSize = new Size(160, 23);
                if (i == 5) //kabel
                {
                    horpos = 118;
                    yy += 23;
                }
                if (i == 6) //kabel
                {
                    yy += 43;
                }
                resName[i] = CreateLabel1("n" + i.ToString("00"), 14f, "", 2, horpos - 4, yy);
                if(i > 4)
                    yy -= 23;

                yy += 23;
            }
            resVal[5].ClientSize = new Size(280, 23);
            resName[0].Text = txt.GetText(txt.RLSTR);
            resName[2].Text = txt.GetText(txt.Ra_STR);
            resName[3].Text = txt.GetText(txt.Rb_STR);
            switch (measide)
            {
                case 118:
                case 126:
                    autoclose = CreatePicFromFile("c2", "bridge2\\close.bmp", p3x, 49);
                    manjoin = CreatePicFromFile("q2", "bridge2\\short.bmp", p3x, 49);
                    kabel = CreatePicFromFile("k1", "bridge2\\r_2w.bmp", 224, 49);
                    // The Ra/Rb (and for 119 RE) captions are drawn into the picture's bitmap at
                    // fixed pixel positions for each picture.
                    Bitmap bmp = (Bitmap)kabel.Image;
                    WriteTxtToBmp(null, ref bmp, txt.GetText(txt.Rb_STR), 149, 25, 1, Const.PICTURETEXTCOLOR);
                    WriteTxtToBmp(null, ref bmp, txt.GetText(txt.Ra_STR), 149, 79, 1, Const.PICTURETEXTCOLOR);
                    bmp = null;
                    resName[5].Text = txt.GetText(txt.A_TEMP_STR);
                    resName[6].Text = txt.GetText(txt.LENGTHSTR);
                    resName[7].Text = txt.GetText(txt.DTSSTR);//DTS
                    break;
                case 119:
                    resName[4].Text = txt.GetText(txt.RESTR);
                    autoclose = CreatePicFromFile("c2", "bridge2\\close2.bmp", p3x, 49);
                    manjoin = CreatePicFromFile("q2", "bridge2\\short2.bmp", p3x, 49);
                    kabel = CreatePicFromFile("k1", "bridge2\\r_2wg.bmp", 224, 49);
                    Bitmap bmp1 = (Bitmap)kabel.Image;
                    WriteTxtToBmp(null, ref bmp1, txt.GetText(txt.Rb_STR), 149, 31, 1, Const.PICTURETEXTCOLOR);
                    WriteTxtToBmp(null, ref bmp1, txt.GetText(txt.Ra_STR), 149, 85, 1, Const.PICTURETEXTCOLOR);
                    WriteTxtToBmp(null, ref bmp1, txt.GetText(txt.RESTR), 149, 143, 1, Const.PICTURETEXTCOLOR);
                    bmp1 = null;
                    resName[6].Text = txt.GetText(txt.LENGTHSTR);

                    break;
                case 135:
                    resName[1].Text = txt.GetText(txt.DELTARSTR);
                    resName[4].Text = txt.GetText(txt.DELTA2R_PER_RLSTR);
                    autoclose = CreatePicFromFile("c2", "bridge2\\close2.bmp", p3x, 49);
                    manjoin = CreatePicFromFile("q2", "bridge2\\short2.bmp", p3x, 49);
                    kabel = CreatePicFromFile("k1", "bridge2\\r_diff.bmp", 224, 49);
                    Bitmap bmp2 = (Bitmap)kabel.Image;
                    WriteTxtToBmp(null, ref bmp2, txt.GetText(txt.Rb_STR), 149, 31, 1, Const.PICTURETEXTCOLOR);
                    WriteTxtToBmp(null, ref bmp2, txt.GetText(txt.Ra_STR), 149, 85, 1, Const.PICTURETEXTCOLOR);
                    bmp2 = null;
                    break;
            }
            writeBAE(kabel);
            for (i = 0; i < RESSIZE; i++)
                SetLabelSize(resName[i]);
            ValidRes = false;
            ResultNotSaved = false;
            // The handlers are attached on every call, so each run of megJelenit adds another
            // subscription.
            fb1.Click += new EventHandler(fb1_Click);
            fb3.Click += new EventHandler(fb3_Click);
            displayBridge();
        }

    }

    /// <summary>
    /// Three-step voltage measurement with measide 300 and lastmeas 3, driven through the same
    /// BridgeCmd/HWStart path.
    /// </summary>
    class VolT : BrMeasForm
    {
        private float[] res = new float[6];
        public VolT()
        {
            measide = 300;
            lastmeas = 3;
            
            InitBridgeCmd(MsgWin.Hwnd);
            BridgeCmd.port = 1;
        }
        public override void StopMeas()
        {

            StoP(true);
        }
        public override void StartMeas()
        {
            // Step 0 sets the type and hardware loop 1; each step selects meas code 1, 2 or 3.
            switch (meascounter)
            {
                case 0:
                    setMeas(Meastype.Volt);
                    setHWloop(1);
                    BridgeCmd.meas = 1;
                    break;
                case 1:
                    BridgeCmd.meas = 2;
                    break;
                case 2:
                    BridgeCmd.meas = 3;
                    break;
            }
            HWStart(false);
        }
        /// <summary>
        /// qq must hold 6 entries: a1 of steps 0 to 2 goes to qq[0..2] and a2 to qq[3..5].
        /// </summary>
        public void RemData(ref float[] qq)
        {
            qq[0] = ResS[0].a1;
            qq[3] = ResS[0].a2;
            qq[1] = ResS[1].a1;
            qq[4] = ResS[1].a2;
            qq[2] = ResS[2].a1;
            qq[5] = ResS[2].a2;

        }
    }
}
