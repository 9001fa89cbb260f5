using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Base of the fault-location screens (Murray, 3-point, Küpfmüller, repeated Küpfmüller,
    /// interruption, capacitance balance, resistance difference, Graaf). The screens run the
    /// measuring steps and keep the readings in var.Faultres; this class draws the bridge, far end
    /// and balance indicator, turns the readings into the fault position and distances, shows the
    /// result and writes the report rows.
    /// Bridge readings M (Mk, ML, Mk2, Mk3) are in thousandths: with both near ends of the loop at
    /// the same potential, M = 2000 * Ib / (Ia + Ib) (a and b swapped with the X bridge), so a single
    /// fault at Lx on wire a of length L gives M = 1000 * Lx / L.
    /// </summary>
    internal class FaultMeasForm : BrMeasForm
    {
        private const int RESROWS = 16;
        private const int RESY = 262;
        private const int RESDY = 22;
        private const int SCALEX = 78;
        private const int SCALEY = 120;
        private const int SCALELEN = 500;
        private const int MAXGAIN = 4;
        private const int MAXAVG = 32;
        private const int REPN = 7;

        // Which result is on the screen, so a cable change can redraw it.
        private const int RES_NONE = 0;
        private const int RES_FAULT = 1;
        private const int RES_DIF = 2;
        private const int RES_REP = 3;

        protected int k;
        protected float U1, U2, Ia1, Ia2, Ib1, Ib2, Ia, Ib;
        protected int WireChange1, WireChange2, WireChange3;

        // Balancing of the passive bridge.
        protected float Uind, poffset, filteravg;
        protected int Voff;

        protected Button EnterButton;
        protected Button VmButton;
        protected PictureBox AcBrScale;
        protected PictureBox G2, G3;
        protected Label BRmode2Label, SlaveTypLabel, GainLabel, RangeLabel;
        protected Label SlaveReadyLabel, SlaveTypLabel2;

        protected Bitmap B_AcBmp, B_XAcBmp, B_DcBmp, B_XDcBmp, B_DcOffBmp, B_XDcOffBmp;
        protected Bitmap B_KupfBmp, B_XKupfBmp, B_OpenBmp, B_ShortBmp, B_CloseBmp;
        protected Bitmap ResDifBmp;
        protected Bitmap Bridge2Bmp, GraafBmp, GraafResBmp;
        protected Bitmap G3Bmp = new Bitmap(150, 186);

        // Graaf master: slave identity and result replies, and the grade of each Lx1/Lx2 pair.
        protected CommonForm.ecfl30sinforesstruct ECFLINFO = new CommonForm.ecfl30sinforesstruct();
        protected CommonForm.bridgeslaveresstruct BridgeSlaveRes = new CommonForm.bridgeslaveresstruct();
        protected CommonForm.inforesstruct InfoRes = new CommonForm.inforesstruct();
        protected CommonForm.graafresstruct GraafRes = new CommonForm.graafresstruct();
        protected float[] Q1 = new float[REPN];
        protected float[] Q2 = new float[REPN];

        private Label[] frName = new Label[RESROWS];
        private Label[] frVal = new Label[RESROWS];
        private Label[,] repTab = new Label[REPN + 1, 3];
        private Bitmap lineBmp;

        private int reskind = RES_NONE;
        private int resnum;

        private bool acbal;
        private int brgain;
        private int avgnum = 4;
        private int avgcnt, avgpos;
        private float[] avgbuf = new float[MAXAVG];

        // Open-end (m) and closed-end (n) current shares of the repeated Küpfmüller cycles.
        private float[] repOpen = new float[REPN + 1];
        private float[] repClosed = new float[REPN];

        /// <summary>
        /// Builds the pictures, the balance indicator and the labels every fault screen uses. The
        /// screens load their own far-end bitmaps before calling this.
        /// </summary>
        protected void InitCommonBrMeas2()
        {
            P1 = NewPic(p1x, py);
            P2 = NewPic(p2x, py);
            P3 = NewPic(p3x, py);
            M1 = NewPic(m1x, my);
            M2 = NewPic(m2x, my);
            M3 = NewPic(m3x, my);
            G2 = NewPic(p2x, py);
            G3 = NewPic(p3x, py);

            // Two-sided null scale for DC balancing, one-sided for AC.
            BrScale = CreateScale(SCALEX, SCALEY, SCALELEN + 1, 10, 5, 0, -5, 1);
            BrScale.Visible = false;
            AcBrScale = CreateScale(SCALEX, SCALEY, SCALELEN + 1, 10, 5, 0, 0, 1);
            AcBrScale.Visible = false;
            BrIndi = CreatePicFromFile("brindi", "mutato.bmp", SCALEX + SCALELEN / 2, SCALEY);
            BrIndi.Visible = false;

            LCmodeLabel = CreateLabel1("lcm", 14f, "", 1, 359, 255);
            BRmode2Label = CreateLabel1("brm", 14f, "", 1, 149, 238);
            RangeLabel = CreateLabel1("rng", 14f, "", 1, 149, 238);
            SlaveTypLabel = CreateLabel1("slt", 14f, SlaveName(var.BridgeSlaveType), 1, 551, 178);
            GainLabel = CreateLabel1("gain", 14f, "", 1, 334, 392);
            CommandL1Label = CreateLabel1("cl1", 14f, "", 1, 334, 285);
            CommandL2Label = CreateLabel1("cl2", 14f, "", 1, 334, 310);
            CommandL3Label = CreateLabel1("cl3", 14f, "", 1, 334, 360);
            LCmodeLabel.Visible = BRmode2Label.Visible = RangeLabel.Visible = SlaveTypLabel.Visible = false;
            GainLabel.Visible = CommandL1Label.Visible = CommandL2Label.Visible = CommandL3Label.Visible = false;
            SlaveReadyLabel = CreateLabel1("srdy", 14f, "", 1, 569, 240);
            SlaveTypLabel2 = CreateLabel1("styp2", 14f, "", 1, 569, 265);

            for (int i = 0; i < RESROWS; i++)
            {
                int x = (i < 8) ? 20 : 340;
                int y = RESY + (i % 8) * RESDY;
                frName[i] = CreateLabel1("fn" + i.ToString("00"), 14f, "", 0, x, y);
                frVal[i] = CreateLabel1("fv" + i.ToString("00"), 14f, "", 0, x + 150, y);
                frName[i].Visible = frVal[i].Visible = false;
            }
            for (int r = 0; r <= REPN; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    repTab[r, c] = CreateLabel1("rt" + r.ToString() + c.ToString(), 14f, "", 0, (c == 0) ? 20 : 70 + (c - 1) * 110, RESY + r * RESDY);
                    repTab[r, c].Visible = false;
                }
            }
            if (VmButton == null) VmButton = NewVmButton();
            VmButton.Visible = false;

            if (var.dir_type == 1)
            {
                var.Faultres.Br_mode = var.BRmode;
                var.Faultres.Lc_mode = var.LCmode;
                var.Faultres.Slave_type = var.BridgeSlaveType;
            }
            getloopdevice();
        }

        private PictureBox NewPic(int x, int y)
        {
            PictureBox p = new PictureBox();
            p.Location = new Point(x, y);
            p.SizeMode = PictureBoxSizeMode.AutoSize;
            p.BackColor = Const.BGCOLOR;
            p.Visible = false;
            Controls.Add(p);
            return p;
        }

        private Button NewVmButton()
        {
            return CreateTxtButton("VmButton", txt.VmOFFSTR, 672, 250, 97, 39, null);
        }

        #region Pictures and idle screen

        /// <summary>
        /// Active bridge picture with the bridge mode, which also sets the hardware gain the
        /// screens choose from var.BRmode.
        /// </summary>
        protected void ShowActBr()
        {
            bool sens = (var.BRmode == var.BRmodeType.Sensitive);
            BSetup.bridgemode = (short)(sens ? 0 : 1);
            BridgePic(txt.BRIDGESTR, sens ? txt.SENSITIVESTR : txt.PROTECTEDSTR);
            BRmode2Label.Text = txt.GetText(sens ? txt.BRIDGESENSITIVESTR : txt.BRIDGEPROTECTEDSTR);
            SetLabelSize(BRmode2Label);
            BRmode2Label.Visible = true;
        }

        protected void ShowPassBr()
        {
            BSetup.bridgemode = PASSIVEBRIDGE;
            BridgePic(txt.PASSIVESTR, txt.BRIDGESTR);
            BRmode2Label.Visible = false;
        }

        private void BridgePic(string[] line1, string[] line2)
        {
            if (BridgeBmp == null) BridgeBmp = LoadBitmap("bridge\\bridge.bmp");
            WriteTxtToBmp(BridgeBmp, ref P1Bmp, txt.GetText(line1), 80, 116, 1, Const.BLACKCOLOR);
            WriteTxtToBmp(null, ref P1Bmp, txt.GetText(line2), 80, 140, 1, Const.BLACKCOLOR);
            P1.Image = P1Bmp;
            P1.Visible = true;
        }

        /// <summary>
        /// Line picture of the method in P2, with the wire letters; third names the third wire
        /// (E or the auxiliary wire C), null for a plain pair.
        /// </summary>
        private void ShowLine(string file, string third)
        {
            if (lineBmp == null)
            {
                lineBmp = LoadBitmap(file);
                WriteTxtToBmp(null, ref lineBmp, "B", 12, 30, 0, Const.PICTURETEXTCOLOR);
                WriteTxtToBmp(null, ref lineBmp, "A", 12, 84, 0, Const.PICTURETEXTCOLOR);
                if (third != null) WriteTxtToBmp(null, ref lineBmp, third, 12, my, 0, Const.PICTURETEXTCOLOR);
            }
            P2.Image = lineBmp;
            P2.Visible = true;
        }

        protected void ShowMurray() { ShowLine("bridge2\\r_2w.bmp", null); }
        protected void ShowTripoint() { ShowLine("bridge2\\r_2wg.bmp", "C"); }
        protected void ShowKupfmuller() { ShowLine("bridge2\\iso.bmp", "E"); }
        protected void ShowInterrupt() { ShowLine("bridge2\\c_2wg.bmp", "E"); }
        protected void ShowCapBal() { ShowLine("bridge2\\c_bal.bmp", "E"); }

        protected void ShowResDif()
        {
            P2.Image = ResDifBmp;
            P2.Visible = true;
        }

        /// <summary>
        /// Far end for a new measurement: 1 a-b joined, 2 open, 3 a-b-c joined, 4 a-b-E joined.
        /// With automatic loop control the slave does the joining.
        /// </summary>
        protected void ShowFarEnd(int n)
        {
            bool auto = (var.LCmode == var.LCmodeType.Automatic);
            var.Faultres.Lc_mode = var.LCmode;
            var.Faultres.Slave_type = var.BridgeSlaveType;
            FarEndPic(n, auto);

            string[] cmd = txt.JOIN_ABSTR;
            if (auto) cmd = txt.JOIN_SLAVESTR;
            else if (n == 2) cmd = txt.OPENFARENDSTR;
            else if (n == 3) cmd = txt.JOIN_ABCSTR;
            else if (n == 4) cmd = txt.JOIN_ABGSTR;
            CommandL1Label.Text = txt.GetText(cmd);
            SetLabelSize(CommandL1Label);
            CommandL1Label.Visible = true;
            CommandL2Label.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(CommandL2Label);
            CommandL2Label.Visible = true;

            LCmodeLabel.Text = txt.GetText(txt.LOOPSTR) + ": " + txt.GetText(auto ? txt.AUTOMATICSTR : txt.MANUALSTR);
            SetLabelSize(LCmodeLabel);
            LCmodeLabel.Visible = true;
        }

        /// <summary>
        /// Far end as it was for the result on the screen, from the loop mode stored with it.
        /// </summary>
        protected void ShowFarEnd2(int n)
        {
            FarEndPic(n, var.Faultres.Lc_mode == var.LCmodeType.Automatic);
            CommandL1Label.Visible = false;
        }

        private void FarEndPic(int n, bool auto)
        {
            if (n == 2) P3.Image = OpenBmp;
            else if (auto) P3.Image = CloseBmp;
            else P3.Image = ShortBmp;
            P3.Visible = (P3.Image != null);
            SlaveTypLabel.Text = SlaveName(var.Faultres.Slave_type);
            SetLabelSize(SlaveTypLabel);
            SlaveTypLabel.Visible = auto;
        }

        /// <summary>
        /// Function keys of the idle screen: 1 bridge mode and loop, 2 bridge mode only (the loop
        /// is always automatic), 3 and 4 loop and measuring range of the resistance difference
        /// and of the capacitance balance. The passive bridge has no mode key.
        /// </summary>
        protected void ShowKeyboard(int n)
        {
            if (n <= 2 && BSetup.bridgemode != PASSIVEBRIDGE)
            {
                setbutton(fb1, txt.GetText(txt.MODESTR));
                BRmode2Label.Visible = true;
            }
            if (n == 2) return;
            setbutton(fb2, txt.GetText(txt.LOOPSTR));
            if (n == 1) return;
            setbutton(fb4, txt.GetText(txt.MINSTR));
            setbutton(fb5, txt.GetText(txt.MAXSTR));
            bool min = (var.Faultres.Range == "MIN");
            if (n == 3) RangeLabel.Text = txt.GetText(min ? txt.DELTARMINSTR : txt.DELTARMAXSTR);
            else RangeLabel.Text = txt.GetText(min ? txt.DELTACMINSTR : txt.DELTACMAXSTR);
            SetLabelSize(RangeLabel);
            RangeLabel.Visible = true;
        }

        protected void SetBrMode()
        {
            if (var.BRmode == var.BRmodeType.Protected) var.BRmode = var.BRmodeType.Sensitive;
            else var.BRmode = var.BRmodeType.Protected;
            var.Faultres.Br_mode = var.BRmode;
            ShowActBr();
        }

        /// <summary>
        /// Swaps manual and automatic loop control; with no slave chosen yet it asks for one.
        /// The screens then call ShowFarEnd.
        /// </summary>
        protected void SetLCMode()
        {
            getloopdevice();
            setgloballoop();
            var.Faultres.Lc_mode = var.LCmode;
            var.Faultres.Slave_type = var.BridgeSlaveType;
        }

        protected void OpenLoop()
        {
            setHWloop(1);
            P3.Image = OpenBmp;
        }

        protected void CloseLoop()
        {
            setHWloop(2);
            P3.Image = CloseBmp;
        }

        /// <summary>
        /// Function keys off.
        /// </summary>
        protected void FboardStop()
        {
            resetbutton(fb1, fb2);
            resetbutton(fb3, fb4);
            resetbutton(fb5, fb6);
            VmButton.Visible = false;
        }

        /// <summary>
        /// Back to the picture of the line: result, balance indicator and prompts are removed.
        /// </summary>
        protected void DisplayClear()
        {
            HideRes();
            reskind = RES_NONE;
            LinePics();
            GainLabel.Visible = false;
            VmButton.Visible = false;
            CommandL1Label.Visible = CommandL2Label.Visible = CommandL3Label.Visible = false;
            RestTimer_OFF();
            saveButton.Visible = false;
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
        }

        // Line pictures back in place of the balance view.
        private void LinePics()
        {
            P1.Visible = (P1.Image != null);
            P2.Visible = (P2.Image != null);
            P3.Visible = (P3.Image != null);
            M1.Visible = M2.Visible = M3.Visible = false;
            BrScale.Visible = AcBrScale.Visible = BrIndi.Visible = false;
        }

        /// <summary>
        /// Leaves the screen as the Esc key does.
        /// </summary>
        protected void PresszEsc()
        {
            esc_Click(null, null);
        }

        #endregion

        #region Balancing

        /// <summary>
        /// DC balancing of the passive bridge: the bridge pictures M1..M3 (set by the screen), the
        /// null indicator, Vm OFF for the zero, gain and averaging keys, wire swap and Enter.
        /// </summary>
        protected void Balancing()
        {
            StartBalance(false);
            setbutton(fb4, txt.GetText(txt.AVGSTR) + " -");
            setbutton(fb5, txt.GetText(txt.AVGSTR) + " +");
            VmButton.Visible = true;
            EnterButton.Visible = true;
            CommandL1Label.Text = txt.GetText(txt.SETZEROSTR);
            SetLabelSize(CommandL1Label);
            CommandL1Label.Visible = true;
        }

        /// <summary>
        /// AC balancing: no zero offset and no averaging keys; Enter appears with the first reading.
        /// </summary>
        protected void ACBalancing()
        {
            StartBalance(true);
            CommandL1Label.Visible = false;
        }

        private void StartBalance(bool ac)
        {
            acbal = ac;
            RestTimer_OFF();
            P1.Visible = P2.Visible = P3.Visible = false;
            M1.Visible = M2.Visible = M3.Visible = true;
            BrScale.Visible = !ac;
            AcBrScale.Visible = ac;
            BrIndi.Visible = true;
            BrIndi.BringToFront();
            FboardStop();
            setbutton(fb2, txt.GetText(txt.GAINSTR) + " -");
            setbutton(fb3, txt.GetText(txt.GAINSTR) + " +");
            setbutton(fb6, txt.GetText(txt.AB_CHANGESTR));
            ShowGain();
            CommandL2Label.Text = txt.GetText(txt.NULLCONTROLSTR);
            SetLabelSize(CommandL2Label);
            CommandL2Label.Visible = true;
            CommandL3Label.Visible = true;
        }

        /// <summary>
        /// Indicator only, for the potentiometer test.
        /// </summary>
        protected void TestBalancing()
        {
            acbal = false;
            P1.Visible = P2.Visible = P3.Visible = false;
            BrScale.Visible = true;
            BrIndi.Visible = true;
            BrIndi.BringToFront();
        }

        /// <summary>
        /// Moves the needle to Uind times the gain: the DC scale spans ±5 around its middle, the
        /// AC scale 0..10; each gain step is ten times more sensitive.
        /// </summary>
        protected void Brindi()
        {
            float v = Uind * (float)Math.Pow(10, brgain);
            float px = SCALELEN / 10f;
            int x = acbal ? (int)(SCALEX + Math.Abs(v) * px) : (int)(SCALEX + SCALELEN / 2 + v * px);
            if (x < SCALEX) x = SCALEX;
            if (x > SCALEX + SCALELEN) x = SCALEX + SCALELEN;
            BrIndi.Location = new Point(x - BrIndi.Width / 2, SCALEY);
            BrIndi.Visible = true;
        }

        /// <summary>
        /// Moving average over the last avgnum readings; on false it starts again. The mean is
        /// also kept in filteravg, which Vm OFF takes as the zero.
        /// </summary>
        protected float avgfilter(bool on, float x)
        {
            if (!on)
            {
                avgcnt = 0;
                avgpos = 0;
                filteravg = x;
                return x;
            }
            avgbuf[avgpos] = x;
            avgpos = (avgpos + 1) % avgnum;
            if (avgcnt < avgnum) avgcnt++;
            float s = 0;
            for (int i = 0; i < avgcnt; i++) s += avgbuf[i];
            filteravg = s / avgcnt;
            return filteravg;
        }

        protected void ReduceGain()
        {
            if (brgain > 0) brgain--;
            ShowGain();
        }

        protected void IncreaseGain()
        {
            if (brgain < MAXGAIN) brgain++;
            ShowGain();
        }

        protected void ReduceAvg()
        {
            if (avgnum > 1) avgnum /= 2;
            avgfilter(false, filteravg);
            ShowGain();
        }

        protected void IncreaseAvg()
        {
            if (avgnum < MAXAVG) avgnum *= 2;
            avgfilter(false, filteravg);
            ShowGain();
        }

        private void ShowGain()
        {
            GainLabel.Text = txt.GetText(txt.GAINSTR) + " x" + Math.Pow(10, brgain).ToString("0") + "   " + txt.GetText(txt.AVGSTR) + " " + avgnum.ToString();
            SetLabelSize(GainLabel);
            GainLabel.Visible = true;
        }

        /// <summary>
        /// Vm OFF key released state; the button is made here because some screens use it before
        /// InitCommonBrMeas2.
        /// </summary>
        protected void VmOFF()
        {
            if (VmButton == null) VmButton = NewVmButton();
            Voff = 0;
            poffset = 0;
            VmButton.Visible = false;
        }

        #endregion

        #region Warnings

        private void Warn(string[] text)
        {
            MesBox mb = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(text), Const.BGCOLOR, txt.GetText(txt.OKSTR));
            mb.ShowDialog();
            mb = null;
        }

        private bool WarnCont(string[] text)
        {
            MesBox mb = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(text), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
            DialogResult dr = mb.ShowDialog();
            mb = null;
            return dr == DialogResult.OK;
        }

        // Loop resistance too high: the far end is not joined or the line is too long.
        protected void WarningLrHigh() { Warn(txt.LOOPRES_HIGHSTR); }
        protected bool WarningLrHighCont() { return WarnCont(txt.LOOPRES_HIGH_CONTSTR); }
        // Low resistance where the far end should be open.
        protected void WarningInsulLowOpen() { Warn(txt.INSULRES_LOWSTR); }
        protected bool WarningInsulLowCont() { return WarnCont(txt.INSULRES_LOW_CONTSTR); }
        // Küpfmüller with the two fault resistances within a factor 2 (ML above 667).
        protected bool WarningP667Cont() { return WarnCont(txt.ML_HIGH_CONTSTR); }
        protected void WarningA667Cont() { Warn(txt.REDUCEDACCFA0EQUFB0STR); }
        protected void WarningProtOverdr() { Warn(txt.OVERDR_2STR); }
        protected void WarningLowCurrentCont() { Warn(txt.VDGCURRENTLOW1STR); }
        protected void WarningSlaveNotResp2() { Warn(txt.SLAVENOTRESP2STR); }

        #endregion

        #region Calculation

        /// <summary>
        /// 3-point method: Mk2 is the fault position seen from the near end, Mk3 the position seen
        /// from the far end over the auxiliary wire C. Their sum stands for the whole wire, so the
        /// ratio does not depend on the wire resistance. Mk1 keeps the result in thousandths.
        /// </summary>
        protected void Calcul3pole()
        {
            float s = var.Faultres.Mk2 + var.Faultres.Mk3;
            var.Faultres.LxL = (s != 0) ? var.Faultres.Mk2 / s : 0;
            var.Faultres.Mk1 = 1000f * var.Faultres.LxL;
            SplitLoop();
        }

        /// <summary>
        /// Küpfmüller: both wires have a fault to earth at the same place. With the far end open
        /// the reading is ML, with the far end joined Mk; for fault resistances much larger than
        /// the wire, Lx/L = (Mk - ML) / (1000 - ML). A reading taken on the other wire is turned
        /// round (2000 - M) first.
        /// </summary>
        protected void CalcKupfm()
        {
            bool passive = (BSetup.bridgemode == PASSIVEBRIDGE);
            int wl = passive ? WireChange1 : WireChange2;
            int wk = passive ? WireChange2 : WireChange3;
            float ml = var.Faultres.ML;
            float mk = var.Faultres.Mk;
            if (wl != wk) mk = 2000f - mk;
            var.Faultres.LxL = (mk - ml) / (1000f - ml);
            SplitLoop();
        }

        private void SplitLoop()
        {
            var.Faultres.ra = var.Faultres.rl / 2f;
            var.Faultres.rb = var.Faultres.ra;
            var.Faultres.rx = var.Faultres.LxL * var.Faultres.ra;
            var.Faultres.ry = var.Faultres.ra - var.Faultres.rx;
        }

        /// <summary>
        /// Repeated Küpfmüller, called after every reading from the first open one on (1 DC from
        /// step 9 in steps of 2, 2 AC from step 6 in steps of 1). Open and joined readings
        /// alternate; each joined reading gives Lx1 with the open reading before it and Lx2 with
        /// the one after it, so a slowly changing fault shows in the difference.
        /// </summary>
        protected void DisplayRepKupf(int n)
        {
            int s = (n == 1) ? (mstate - 9) / 2 : mstate - 6;
            if (s < 0 || s > 2 * REPN) return;
            float m = (Ia + Ib != 0) ? Ib / (Ia + Ib) : -1f;
            int i = s / 2;
            if (s % 2 == 0)
            {
                repOpen[i] = m;
                if (i > 0) KupfRep(ref var.Faultres.Lx2[i - 1], ref var.Faultres.Q2[i - 1], m, repClosed[i - 1]);
            }
            else
            {
                repClosed[i] = m;
                KupfRep(ref var.Faultres.Lx1[i], ref var.Faultres.Q1[i], repOpen[i], m);
            }
            // The table takes the place of the step prompt.
            CommandL2Label.Visible = false;
            ShowRepTable(s);
        }

        /// <summary>
        /// m, n: share of wire b in the current with the far end open and joined. A missing
        /// reading or a position off the line marks the pair invalid (grade 0).
        /// </summary>
        private void KupfRep(ref float lx, ref float q, float m, float n)
        {
            if (m < 0 || n < 0 || m == 0.5f)
            {
                lx = 0;
                q = 0;
                return;
            }
            lx = (m - n) / (m - 0.5f);
            if (lx < 0 || lx > 1) q = 0;
        }

        /// <summary>
        /// Mean of the pairs graded 1; if there are none, of those graded 2 (low current).
        /// </summary>
        private int RepAverage(out float avg)
        {
            int cnt = 0;
            float sum = 0;
            for (int grade = 1; grade <= 2 && cnt == 0; grade++)
            {
                for (int i = 0; i < REPN; i++)
                {
                    if (var.Faultres.Q1[i] == grade) { sum += var.Faultres.Lx1[i]; cnt++; }
                    if (var.Faultres.Q2[i] == grade) { sum += var.Faultres.Lx2[i]; cnt++; }
                }
            }
            avg = (cnt != 0) ? sum / cnt : 0;
            return cnt;
        }

        private Cable.CableDatStruct CurCable()
        {
            switch (Cable.MeasuredCable.MeasuredCableType)
            {
                case Cable.MeasuredCableType.MultiSectionCable:
                    return Cable.ActMultiSectionCable[0].Cable;
                case Cable.MeasuredCableType.LoadedCable:
                    return Cable.ActLoadedCable.Cable;
            }
            return Cable.ActCable;
        }

        /// <summary>
        /// Cable data and distances of a new result: line length (Dts), distance to the fault
        /// (Dtf) and from the fault to the far end (Dfs). An entered length is split by Lx/L;
        /// otherwise the length comes from the loop resistance and the wire resistance of the
        /// cable (kabelcalc), and for the interruption from the capacitance of the sound wire and
        /// the wire-to-earth capacitance of the cable.
        /// </summary>
        private void CalcDistances()
        {
            SaveCableData();
            Cable.CableDatStruct c = CurCable();
            switch (Cable.MeasuredCable.MeasuredCableType)
            {
                case Cable.MeasuredCableType.MultiSectionCable:
                    var.Faultres.CableName = txt.GetText(txt.MULTISECTIONCABLESTR);
                    break;
                case Cable.MeasuredCableType.LoadedCable:
                    var.Faultres.CableName = txt.GetText(txt.LOADEDCABLESTR);
                    break;
                default:
                    var.Faultres.CableName = c.name;
                    break;
            }
            var.Faultres.CableDiam = (c.dia / 100f).ToString("F2");
            var.Faultres.CableTemp = (Cable.MeasuredCable.ActTemp / 10f).ToString("F1");

            float lxl = var.Faultres.LxL;
            if (CableLen > 0)
            {
                var.Faultres.Dts = CableLen;
                var.Faultres.Dtf = lxl * CableLen;
            }
            else if (reskind == RES_DIF)
            {
                // wcap is in 0.1 nF/km, that is wcap * 1e-13 F per metre.
                float cl = Math.Max(var.Faultres.CaE, var.Faultres.CbE);
                var.Faultres.Dts = (c.wcap > 0) ? cl / (c.wcap * 1e-13f) : 0;
                var.Faultres.Dtf = lxl * var.Faultres.Dts;
            }
            else
            {
                Label none = null;
                kabelcalc(var.Faultres.rl, ref none, ref none, ref none);
                var.Faultres.Dts = CableData.DTS;
                // kabelcalc takes a loop resistance: the fault lies rx along one wire.
                kabelcalc(2f * var.Faultres.rx, ref none, ref none, ref none);
                var.Faultres.Dtf = CableData.DTS;
            }
            var.Faultres.Dfs = (int)Math.Round(var.Faultres.Dts - var.Faultres.Dtf);
        }

        #endregion

        #region Result screens

        private void ResRow(int i, string[] name, string val)
        {
            ResRow(i, txt.GetText(name), val);
        }

        private void ResRow(int i, string name, string val)
        {
            frName[i].Text = name;
            SetLabelSize(frName[i]);
            frName[i].Visible = true;
            frVal[i].Text = val;
            SetLabelSize(frVal[i]);
            frVal[i].Visible = true;
        }

        private void HideRes()
        {
            for (int i = 0; i < RESROWS; i++) frName[i].Visible = frVal[i].Visible = false;
            foreach (Label l in repTab) l.Visible = false;
        }

        /// <summary>
        /// Common part of the result screens. A new result (dir_type 1) gets its distances from
        /// the cable data now in use and the keys for length, cable and temperature; a stored
        /// one is shown with the values saved with it.
        /// </summary>
        private void BeginResult(int kind, int n)
        {
            reskind = kind;
            resnum = n;
            if (var.dir_type == 1 && (kind != RES_DIF || n == 3)) CalcDistances();
            HideRes();
            LCmodeLabel.Visible = RangeLabel.Visible = GainLabel.Visible = false;
            CommandL1Label.Visible = CommandL2Label.Visible = CommandL3Label.Visible = false;
            LinePics();
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
        }

        private void EndResult(bool len, bool cab)
        {
            if (var.dir_type != 1) return;
            saveButton.Visible = true;
            if (len) setbutton(fb1, txt.GetText(txt.LENGTHSTR));
            if (cab)
            {
                setbutton(fb2, txt.GetText(txt.CABLESSTR));
                setbutton(fb3, txt.GetText(txt.TEMPERATURESTR));
            }
        }

        private void CableRows(int first)
        {
            if (var.Faultres.ShowCable != 1) return;
            ResRow(first, txt.DTFSTR, dispmeter(var.Faultres.Dtf));
            ResRow(first + 1, txt.DFSSTR, dispmeter(var.Faultres.Dfs));
            ResRow(first + 2, txt.DTSSTR, dispmeter(var.Faultres.Dts));
            ResRow(first + 3, var.Faultres.CableName, "  " + var.Faultres.CableTemp + " " + txt.GetText(txt.CELSIUS_STR));
        }

        /// <summary>
        /// Fault location result: 1 Murray active, 2 Murray passive, 3 and 4 3-point active and
        /// passive, 5 Küpfmüller active, 6 Küpfmüller passive.
        /// </summary>
        protected void Result(int n)
        {
            BeginResult(RES_FAULT, n);
            bool kupf = (n >= 5);
            // Küpfmüller: the faulty wire is the one with the lower insulation.
            int wire = kupf ? (var.Faultres.Fae <= var.Faultres.Fbe ? 0 : 1) : var.Faultres.WireChange;
            ResRow(0, txt.FAULTYWIRESTR, (wire == 0) ? "= A" : "= B");
            ResRow(1, txt.LxLSTR, "= " + var.Faultres.LxL.ToString("F4"));
            switch (n)
            {
                case 2:
                    ResRow(2, txt.MKSTR, "= " + var.Faultres.Mk.ToString("F1"));
                    break;
                case 3:
                case 4:
                    ResRow(2, txt.MK2STR, "= " + var.Faultres.Mk2.ToString("F1"));
                    ResRow(3, txt.MK3STR, "= " + var.Faultres.Mk3.ToString("F1"));
                    break;
                case 5:
                case 6:
                    ResRow(2, txt.MLSTR, "= " + var.Faultres.ML.ToString("F1"));
                    ResRow(3, txt.MKSTR, "= " + var.Faultres.Mk.ToString("F1"));
                    break;
            }
            CableRows(4);
            ResRow(8, txt.RLSTR, displayohm(var.Faultres.rl));
            ResRow(9, txt.Ra_STR, displayohm(var.Faultres.ra));
            ResRow(10, txt.Rb_STR, displayohm(var.Faultres.rb));
            ResRow(11, txt.RxSTR, displayohm(var.Faultres.rx));
            ResRow(12, txt.RySTR, displayohm(var.Faultres.ry));
            if (kupf || wire == 0) ResRow(13, txt.FaESTR, displayMohm(var.Faultres.Fae, true));
            if (kupf || wire == 1) ResRow(14, txt.FbESTR, displayMohm(var.Faultres.Fbe, true));
            EndResult(true, true);
        }

        /// <summary>
        /// Results that compare the two wires: 1 resistance difference, 2 capacitance balance,
        /// 3 interruption. The values are worked out here for a new result.
        /// </summary>
        protected void DifResult(int n)
        {
            if (var.dir_type == 1) CalcDif(n);
            BeginResult(RES_DIF, n);
            switch (n)
            {
                case 1:
                    ResRow(0, txt.MKSTR, "= " + var.Faultres.Mk.ToString("F1"));
                    ResRow(1, txt.RLSTR, displayohm(var.Faultres.rl));
                    ResRow(2, txt.Ra_STR, displayohm(var.Faultres.ra));
                    ResRow(3, txt.Rb_STR, displayohm(var.Faultres.rb));
                    ResRow(8, txt.DELTARSTR, displayohm(var.Faultres.dr, 1));
                    ResRow(9, txt.DELTA2R_PER_RLSTR, displaypercent3(var.Faultres.dp));
                    EndResult(false, false);
                    break;
                case 2:
                    ResRow(0, txt.MLSTR, "= " + var.Faultres.ML.ToString("F1"));
                    ResRow(1, "  ", var.Faultres.ComperC);
                    ResRow(2, txt.LxLSTR, "= " + var.Faultres.LxL.ToString("F4"));
                    ResRow(3, txt.UNBALANCESTR, displaypercent3(var.Faultres.dp));
                    EndResult(false, true);
                    break;
                case 3:
                    ResRow(0, txt.FAULTYWIRESTR, "= " + var.Faultres.FaultyWire);
                    ResRow(1, txt.LxLSTR, "= " + var.Faultres.LxL.ToString("F4"));
                    ResRow(2, txt.Ca_E_STR, displayfarad4(var.Faultres.CaE));
                    ResRow(3, txt.Cb_E_STR, displayfarad4(var.Faultres.CbE));
                    CableRows(8);
                    EndResult(true, true);
                    break;
            }
        }

        /// <summary>
        /// 1: the bridge splits the loop as Mk/2000 : (2000-Mk)/2000 between wire a and b; dp is
        /// 2·ΔR/RL. 2: M/2000 is the share of one wire in Ca+Cb, so Csmall/Clarge gives Lx/L of an
        /// interruption and 1 - Csmall/Clarge the unbalance. 3: the broken wire has the smaller
        /// capacitance to earth. dp is in thousandths of a percent.
        /// </summary>
        private void CalcDif(int n)
        {
            float r;
            switch (n)
            {
                case 1:
                    var.Faultres.ra = var.Faultres.Mk * var.Faultres.rl / 2000f;
                    var.Faultres.rb = var.Faultres.rl - var.Faultres.ra;
                    var.Faultres.dr = Math.Abs(var.Faultres.ra - var.Faultres.rb);
                    var.Faultres.dp = (int)Math.Round(2f * var.Faultres.dr / var.Faultres.rl * 100000f);
                    break;
                case 2:
                    r = var.Faultres.ML / (2000f - var.Faultres.ML);
                    var.Faultres.LxL = (r < 1) ? r : 1 / r;
                    // r is Cb/Ca with wire a on the measured side (Ca/Cb swapped): above 1 Cb-E is the larger one.
                    var.Faultres.ComperCapac = ((var.Faultres.WireChange == 0) == (r > 1)) ? 1 : 0;
                    var.Faultres.ComperC = (var.Faultres.ComperCapac == 1) ? "Cb-E > Ca-E" : "Cb-E < Ca-E";
                    var.Faultres.dp = (int)Math.Round((1 - var.Faultres.LxL) * 100000f);
                    break;
                case 3:
                    var.Faultres.FaultyWire = (var.Faultres.WireChange == 0) ? "A" : "B";
                    var.Faultres.LxL = Math.Min(var.Faultres.CaE, var.Faultres.CbE) / Math.Max(var.Faultres.CaE, var.Faultres.CbE);
                    break;
            }
        }

        /// <summary>
        /// Repeated measurements: 1 Graaf, 2 AC and 3 DC repeated Küpfmüller. Lx/L is the mean of
        /// the valid pairs.
        /// </summary>
        protected void RepResult(int n)
        {
            float avg;
            int cnt = RepAverage(out avg);
            if (var.dir_type == 1)
            {
                var.Faultres.LxL = avg;
                SplitLoop();
            }
            BeginResult(RES_REP, n);
            ShowRepTable(2 * REPN);
            ResRow(8, txt.LxLSTR, "= " + var.Faultres.LxL.ToString("F4"));
            ResRow(9, txt.RLSTR, displayohm(var.Faultres.rl));
            ResRow(10, txt.RxSTR, displayohm(var.Faultres.rx));
            ResRow(11, txt.RySTR, displayohm(var.Faultres.ry));
            if (var.Faultres.ShowCable == 1)
            {
                ResRow(12, txt.DTFSTR, dispmeter(var.Faultres.Dtf));
                ResRow(13, txt.DTSSTR, dispmeter(var.Faultres.Dts));
            }
            if (n > 1) ResRow(14, txt.FAULTYWIRESTR, (var.Faultres.WireChange == 0) ? "= A" : "= B");
            ResRow(15, txt.n_MEASUREMENTSSTR, "= " + cnt.ToString());
            if (n == 1)
            {
                SlaveReadyLabel.Visible = SlaveTypLabel2.Visible = false;
                ShowCable3();
            }
            EndResult(true, true);
        }

        /// <summary>
        /// Table of the pairs; during the measurement only those done up to step s are shown.
        /// Grade 0 is shown as "-", grade 2 (low current) with a question mark.
        /// </summary>
        private void ShowRepTable(int s)
        {
            SetTab(0, 0, txt.GetText(txt.N_STR));
            SetTab(0, 1, txt.GetText(txt.N_N_STR));
            SetTab(0, 2, txt.GetText(txt.N_NPLUS1_STR));
            for (int i = 0; i < REPN; i++)
            {
                SetTab(i + 1, 0, (i + 1).ToString());
                SetTab(i + 1, 1, (s >= 2 * i + 1) ? LxText(var.Faultres.Lx1[i], var.Faultres.Q1[i]) : "");
                SetTab(i + 1, 2, (s >= 2 * i + 2) ? LxText(var.Faultres.Lx2[i], var.Faultres.Q2[i]) : "");
            }
        }

        private void SetTab(int r, int c, string s)
        {
            repTab[r, c].Text = s;
            SetLabelSize(repTab[r, c]);
            repTab[r, c].Visible = true;
        }

        private string LxText(float lx, float q)
        {
            if (q == 0) return "-";
            return lx.ToString("F4") + ((q == 2) ? " ?" : "");
        }

        private void RefreshResult()
        {
            switch (reskind)
            {
                case RES_FAULT:
                    Result(resnum);
                    break;
                case RES_DIF:
                    DifResult(resnum);
                    break;
                case RES_REP:
                    RepResult(resnum);
                    break;
            }
        }

        protected void SetCableLength()
        {
            GetCableLength();
            RefreshResult();
        }

        protected void SetCablePar()
        {
            SelectCable(0);
            RefreshResult();
        }

        protected void SetCableTemp()
        {
            GetActTemp();
            RefreshResult();
        }

        /// <summary>
        /// Interruption: line length and distance again from the capacitances with the cable now
        /// chosen.
        /// </summary>
        protected void SetDTSc()
        {
            RefreshResult();
        }

        protected void ShowCable()
        {
            RefreshResult();
        }

        /// <summary>
        /// Graaf result picture with the distances (or Lx/L and Ly/L without cable data) and the
        /// resistances of the two parts of the wire.
        /// </summary>
        protected void ShowCable3()
        {
            Bitmap b = null;
            string lx, ly;
            if (var.Faultres.ShowCable == 1)
            {
                lx = dispmeter(var.Faultres.Dtf);
                ly = dispmeter(var.Faultres.Dfs);
            }
            else
            {
                lx = (var.Faultres.LxL * 100f).ToString("F1") + " %";
                ly = ((1 - var.Faultres.LxL) * 100f).ToString("F1") + " %";
            }
            WriteTxtToBmp(GraafResBmp, ref b, lx.Trim('=', ' '), 61, 32, 1, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref b, ly.Trim('=', ' '), 146, 32, 1, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref b, displayohm(var.Faultres.rx, 2), 61, 88, 1, Const.WHITETXTCOLOR);
            WriteTxtToBmp(null, ref b, displayohm(var.Faultres.ry, 2), 146, 88, 1, Const.WHITETXTCOLOR);
            G2.Image = b;
            G2.Visible = true;
        }

        #endregion

        #region Number formats

        /// <summary>
        /// Four significant digits.
        /// </summary>
        private string Sig4(float v)
        {
            float a = Math.Abs(v);
            if (a >= 1000) return v.ToString("F0");
            if (a >= 100) return v.ToString("F1");
            if (a >= 10) return v.ToString("F2");
            return v.ToString("F3");
        }

        /// <summary>
        /// Capacitance in F as a number in pF, nF or µF; the unit goes to Faultres.Dimension.
        /// </summary>
        protected string Farad4(float c)
        {
            if (c >= 1e-6f)
            {
                var.Faultres.Dimension = txt.GetText(txt.UFSTR);
                return Sig4(c * 1e6f);
            }
            if (c >= 1e-9f)
            {
                var.Faultres.Dimension = txt.GetText(txt.NFSTR);
                return Sig4(c * 1e9f);
            }
            var.Faultres.Dimension = txt.GetText(txt.PFSTR);
            return Sig4(c * 1e12f);
        }

        /// <summary>
        /// Resistance in Ω as a number in Ω, kΩ or MΩ; the unit goes to Faultres.Dimension.
        /// </summary>
        protected string Ohm4(float r)
        {
            if (r >= 1e6f)
            {
                var.Faultres.Dimension = txt.GetText(txt.MOHMSTR);
                return Sig4(r / 1e6f);
            }
            if (r >= 1000f)
            {
                var.Faultres.Dimension = txt.GetText(txt.KOHMSTR);
                return Sig4(r / 1000f);
            }
            var.Faultres.Dimension = txt.GetText(txt.OHMSTR);
            return Sig4(r);
        }

        protected string Meter4(float m)
        {
            return Sig4(m);
        }

        /// <summary>
        /// p in thousandths of a percent.
        /// </summary>
        protected string Percent3(int p)
        {
            return (p / 1000f).ToString("F3");
        }

        protected string displayfarad4(float c)
        {
            string s = Farad4(c);
            return "= " + s + " " + var.Faultres.Dimension;
        }

        protected string displaymeter4(float m)
        {
            return "= " + Meter4(m) + " " + txt.GetText(txt.METERSTR);
        }

        protected string displaypercent3(int p)
        {
            return "= " + Percent3(p) + " %";
        }

        #endregion

        #region Report

        /// <summary>
        /// One report row: docline with the display text, or docsline with number and unit.
        /// </summary>
        private void Line(bool csv, int line, string[] name, string disp, string num, string unit)
        {
            Line(csv, line, txt.GetText(name), disp, num, unit);
        }

        private void Line(bool csv, int line, string name, string disp, string num, string unit)
        {
            if (!csv) docline(line, name, disp);
            else if (unit == null) docsline(line, name, num);
            else docsline(line, name, num, unit);
        }

        private void OhmLine(bool csv, int line, string[] name, float r)
        {
            if (csv) docsline(line, txt.GetText(name), Ohm4(r), var.Faultres.Dimension);
            else docline(line, txt.GetText(name), displayohm(r));
        }

        private void MohmLine(bool csv, int line, string[] name, float mohm)
        {
            if (csv) docsline(line, txt.GetText(name), Ohm4(mohm * 1e6f), var.Faultres.Dimension);
            else docline(line, txt.GetText(name), displayMohm(mohm, true));
        }

        private void Heading(bool csv, int line, string[] name)
        {
            Line(csv, line, name, "", "", null);
        }

        private void WireLine(bool csv, int line, int wire)
        {
            string w = (wire == 0) ? "A" : "B";
            Line(csv, line, txt.FAULTYWIRESTR, " " + w + " ", w, null);
        }

        private void LxLLine(bool csv, int line)
        {
            Line(csv, line, txt.LxLSTR, " = " + var.Faultres.LxL.ToString("F4"), var.Faultres.LxL.ToString("F4"), null);
        }

        // Rows 4..8 (the rows before are the bridge readings of the passive screens).
        private void FaultresRows(bool csv)
        {
            int w = var.Faultres.WireChange;
            WireLine(csv, 4, w);
            LxLLine(csv, 5);
            if (w == 0) MohmLine(csv, 6, txt.FaESTR, var.Faultres.Fae);
            else MohmLine(csv, 6, txt.FbESTR, var.Faultres.Fbe);
        }

        private void FaultresKupfRows(bool csv)
        {
            WireLine(csv, 4, (var.Faultres.Fae <= var.Faultres.Fbe) ? 0 : 1);
            LxLLine(csv, 5);
            MohmLine(csv, 6, txt.FaESTR, var.Faultres.Fae);
            MohmLine(csv, 7, txt.FbESTR, var.Faultres.Fbe);
        }

        // Rows 9..13.
        private void ResistanceRows(bool csv)
        {
            OhmLine(csv, 9, txt.RLSTR, var.Faultres.rl);
            OhmLine(csv, 10, txt.Ra_STR, var.Faultres.ra);
            OhmLine(csv, 11, txt.Rb_STR, var.Faultres.rb);
            OhmLine(csv, 12, txt.RxSTR, var.Faultres.rx);
            OhmLine(csv, 13, txt.RySTR, var.Faultres.ry);
        }

        // Six rows from first, only for a result stored with cable data.
        private void CableDocRows(bool csv, int first)
        {
            if (var.Faultres.ShowCable != 1) return;
            Heading(csv, first, txt.CABLEDATASTR);
            Line(csv, first + 1, txt.CABLENAMESTR, " " + var.Faultres.CableName, var.Faultres.CableName, null);
            Line(csv, first + 2, txt.WIREDIAMETERSTR, " = " + var.Faultres.CableDiam + " mm ", var.Faultres.CableDiam, "mm");
            Line(csv, first + 3, txt.CABLETEMPERATURESTR, " = " + var.Faultres.CableTemp + " " + txt.GetText(txt.CELSIUS_STR), var.Faultres.CableTemp, txt.GetText(txt.CELSIUS_STR));
            Line(csv, first + 4, txt.DTSSTR, " " + displaymeter4(var.Faultres.Dts), Meter4(var.Faultres.Dts), "m");
            Line(csv, first + 5, txt.DTFSTR, " " + displaymeter4(var.Faultres.Dtf), Meter4(var.Faultres.Dtf), "m");
        }

        // Seven rows from first: the DC and AC voltages found on the line before measuring.
        private void VoltageRows(bool csv, int first)
        {
            Heading(csv, first, txt.DISTURBINGVOLTAGESTR);
            VoltLine(csv, first + 1, txt.DCSTR, txt.VabSTR, var.Faultres.V_DCab);
            VoltLine(csv, first + 2, txt.DCSTR, txt.VaESTR, var.Faultres.V_DCaE);
            VoltLine(csv, first + 3, txt.DCSTR, txt.VbESTR, var.Faultres.V_DCbE);
            VoltLine(csv, first + 4, txt.ACSTR, txt.VabSTR, var.Faultres.V_ACab);
            VoltLine(csv, first + 5, txt.ACSTR, txt.VaESTR, var.Faultres.V_ACaE);
            VoltLine(csv, first + 6, txt.ACSTR, txt.VbESTR, var.Faultres.V_ACbE);
        }

        private void VoltLine(bool csv, int line, string[] kind, string[] name, float v)
        {
            Line(csv, line, txt.GetText(kind) + " " + txt.GetText(name), displayV(v), v.ToString("F1"), txt.GetText(txt.VOLTSTR));
        }

        protected void FaultresBlock() { FaultresRows(false); }
        protected void FaultresBlock_csv() { FaultresRows(true); }
        protected void FaultresKupfBlock() { FaultresKupfRows(false); }
        protected void FaultresKupfBlock_csv() { FaultresKupfRows(true); }
        protected void ResistanceBlock() { ResistanceRows(false); }
        protected void ResistanceBlock_csv() { ResistanceRows(true); }
        protected void CableBlock() { CableDocRows(false, 15); }
        protected void CableBlock_csv() { CableDocRows(true, 15); }
        protected void DisturberBlock() { VoltageRows(false, 21); }
        protected void DisturberBlock_csv() { VoltageRows(true, 21); }

        // Repeated measurements: rows 0..5, row 6 is the n / n+1 heading written by the screen,
        // pairs 7..13, fault 14..21, cable 23..28, voltages 31..37.
        private void RepLxLRows(bool csv)
        {
            float avg;
            int cnt = RepAverage(out avg);
            LxLLine(csv, 0);
            Line(csv, 1, txt.n_MEASUREMENTSSTR, " = " + cnt.ToString(), cnt.ToString(), null);
            OhmLine(csv, 2, txt.RLSTR, var.Faultres.rl);
            OhmLine(csv, 3, txt.RxSTR, var.Faultres.rx);
            OhmLine(csv, 4, txt.RySTR, var.Faultres.ry);
            Line(csv, 5, "  ", "  ", "", null);
        }

        private void RepResRows(bool csv)
        {
            for (int i = 0; i < REPN; i++)
            {
                string a = LxText(var.Faultres.Lx1[i], var.Faultres.Q1[i]);
                string b = LxText(var.Faultres.Lx2[i], var.Faultres.Q2[i]);
                if (csv) docsline(7 + i, (i + 1).ToString(), a, b);
                else docline(7 + i, (i + 1).ToString(), a, b);
            }
        }

        private void RepFaultResRows(bool csv)
        {
            Line(csv, 14, "  ", "  ", "", null);
            WireLine(csv, 15, var.Faultres.WireChange);
            MohmLine(csv, 16, txt.FaESTR, var.Faultres.Fae);
            MohmLine(csv, 17, txt.FbESTR, var.Faultres.Fbe);
            OhmLine(csv, 18, txt.Ra_STR, var.Faultres.ra);
            OhmLine(csv, 19, txt.Rb_STR, var.Faultres.rb);
            // Ia/Ib with the far end joined, measured before the cycles.
            Line(csv, 20, txt.K_STR, " = " + var.Faultres.KK.ToString("F4"), var.Faultres.KK.ToString("F4"), null);
        }

        protected void RepLxLBlock() { RepLxLRows(false); }
        protected void RepLxLBlock_csv() { RepLxLRows(true); }
        protected void RepResBlock() { RepResRows(false); }
        protected void RepResBlock_csv() { RepResRows(true); }
        protected void RepFaultResBlock() { RepFaultResRows(false); }
        protected void RepFaultResBlock_csv() { RepFaultResRows(true); }
        protected void RepCableBlock() { CableDocRows(false, 23); }
        protected void RepCableBlock_csv() { CableDocRows(true, 23); }
        protected void RepDisturberBlock() { VoltageRows(false, 31); }
        protected void RepDisturberBlock_csv() { VoltageRows(true, 31); }

        private void SetupRow(int row, string[] name, string val)
        {
            var.document.SetupStr[row, 0] = txt.GetText(name);
            var.document.SetupStr[row, 1] = val;
        }

        private string SlaveName(var.BrSlaveType s)
        {
            switch (s)
            {
                case var.BrSlaveType.Elc30:
                    return txt.GetText(txt.ELC30STR);
                case var.BrSlaveType.Ecfl30S:
                    return txt.GetText(txt.ECFL30SSTR);
                case var.BrSlaveType.DorroDor:
                    return txt.GetText(txt.TALRIVIO35STR);
            }
            return "";
        }

        private string LoopText()
        {
            if (var.Faultres.Lc_mode == var.LCmodeType.Automatic)
                return txt.GetText(txt.AUTOMATICSTR) + " " + SlaveName(var.Faultres.Slave_type);
            return txt.GetText(txt.MANUALSTR);
        }

        private void BridgeModeRow()
        {
            SetupRow(0, txt.BRIDGESTR, txt.GetText((var.Faultres.Br_mode == var.BRmodeType.Sensitive) ? txt.SENSITIVESTR : txt.PROTECTEDSTR));
        }

        private void PassiveRows()
        {
            SetupRow(0, txt.BRIDGESTR, txt.GetText(txt.PASSIVEBRIDGESTR));
            SetupRow(1, txt.LOOPSTR, LoopText());
        }

        protected void ActiveSetupBlock()
        {
            BridgeModeRow();
            SetupRow(1, txt.LOOPSTR, LoopText());
            SetupRow(2, txt.SLAVETYPESTR, SlaveName(var.Faultres.Slave_type));
        }

        protected void PassivSetupBlock()
        {
            PassiveRows();
        }

        protected void PassivCapBalBlock()
        {
            PassiveRows();
            SetupRow(2, txt.RANGESTR, txt.GetText((var.Faultres.Range == "MIN") ? txt.DELTACMINSTR : txt.DELTACMAXSTR));
        }

        protected void PassivResDifBlock()
        {
            PassiveRows();
            SetupRow(2, txt.RANGESTR, txt.GetText((var.Faultres.Range == "MIN") ? txt.DELTARMINSTR : txt.DELTARMAXSTR));
        }

        protected void RepSetupBlock()
        {
            BridgeModeRow();
            SetupRow(1, txt.LOOPSTR, LoopText());
            SetupRow(2, txt.n_MEASUREMENTSSTR, REPN.ToString());
        }

        protected void GraafSetupBlock()
        {
            SetupRow(0, txt.BRIDGESTR, txt.GetText(txt.PASSIVEBRIDGESTR));
            SetupRow(1, txt.SLAVETYPESTR, SlaveName(var.Faultres.BridgeSlaveType));
            SetupRow(2, txt.SWVERSIONSTR, var.Faultres.Sswver.ToString());
        }

        #endregion

        #region Result file

        /// <summary>
        /// The result file is the common header (MeasForm.SaveCommon, with the cable data) and
        /// then var.Faultres; loadResBin reads the same layout.
        /// </summary>
        protected override bool SaveResultBin(string filenev)
        {
            int b = 0;
            if (var.Faultres.Lc_mode == var.LCmodeType.Automatic && var.slavestatusstr.slavetype == 0)
            {
                var.slavestatusstr.slavetype = (short)((var.Faultres.Slave_type == var.BrSlaveType.Elc30) ? 1 : 2);
            }
            BVar.OffDisable = 1; //Not Switch OFF after Save
            if (SaveCommon("\\Result", filenev, var.SaveToUSB) != 0)
            {
                b = FileIO.WriteStructToFile(var.Faultres, "\\Result", filenev, 1, var.SaveToUSB);
            }
            BVar.OffDisable = 0; //Switch OFF after Save
            return b != 0;
        }

        protected override bool loadResBin(string filenev)
        {
            int size1 = LoadCommon("\\Result", filenev, var.LoadFromUSB);
            if (size1 == 0) return false;
            return ReadInto(ref var.Faultres, filenev, size1) != 0;
        }

        // A failed read leaves the target as it was.
        private static int ReadInto<T>(ref T target, string filenev, int pos)
        {
            T t;
            int size = FileIO.ReadStructFromFile(out t, "\\Result", filenev, pos, var.LoadFromUSB);
            if (size != 0) target = t;
            return size;
        }

        #endregion
    }
}
