/*
 * Tests a passive bridge potentiometer. The operator picks either the M measurement, sent as meas
 * 6, or one of six lines, with Px values 7 to 12 sent directly as the meas code, and chooses the
 * voltage gain range. StartMeas sends the chosen BridgeCmd, and any change of mode, line or range
 * made while running sends it again at once. Each result message puts reading a1 into one of ten
 * value labels and moves the needle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    internal class P_Test : FaultMeasForm
    {
        /// <summary>
        /// Slots 0–3 hold the M-mode values (current, min, max and the derived LxL ratio), and
        /// slots 4–9 hold the six line readings.
        /// </summary>
        private const int RESSIZE = 10;
        // measurement
        private bool pmeas; // if true Pb else P1_P3...P3_P1
        private Label PMeasLabel;
        private bool percent; // if true <10% else >10%
        private Label PercentLabel;
        /// <summary>
        /// This field is sent as BridgeCmd.volt on every StartMeas and is not changed anywhere in
        /// this class.
        /// </summary>
        private short voltage = 2;
        /// <summary>
        /// Cycles through 7 to 12 via fb3. The value is both the meas code and, minus 3, the value
        /// slot index.
        /// </summary>
        private short Px = 7;
        private Label[] resName = new Label[RESSIZE];
        private Label[] resVal = new Label[RESSIZE];
        private float mmin = 10000f; // potmeterposition Pb min
        private float mmax = -1f; // potmeterposition Pb max

        public P_Test()
        {
            Name = "potmetertest";

            HeadMenu.Text = "PASSIVE BRIDGE POTMETER TEST";
            HeadMenu.Font = new Font("Tahoma", 18, FontStyle.Regular);

            PMeasLabel = CreateLabel1("pm", 14f, "A_B ", 1, 330, 400);
            PercentLabel = CreateLabel1("pc", 14f, ">10%", 1, 460, 400);

            EnterButton = CreateTxtButton("EnterButton", txt.ENTERSTR, 672, 300, 97, 39, EnterButton_click);
            EnterButton.Visible = false;

            setbutton(fb2, "M meas");
            fb2.Click += fb2_Click;
            setbutton(fb3, "Line");
            fb3.Click += fb3_Click;
            setbutton(fb4, "dR");
            fb4.Click += fb4_Click;

            resName[0] = CreateLabel1("nm", 14f, "M=", 2, 70, 200);
            resName[1] = CreateLabel1("nmin", 14f, "Mmin=", 2, 70, 230);
            resName[2] = CreateLabel1("nmax", 14f, "Mmax=", 2, 70, m2x);
            resName[3] = CreateLabel1("nlxl", 14f, "LxL=", 2, 70, 290);
            resName[4] = CreateLabel1("nae", 14f, "A-E=", 2, m2x, 200);
            resName[5] = CreateLabel1("nbe", 14f, "B-E=", 2, m2x, 230);
            resName[6] = CreateLabel1("naa", 14f, "A-A=", 2, m2x, m2x);
            resName[7] = CreateLabel1("nac", 14f, "A-C=", 2, m2x, 290);
            resName[8] = CreateLabel1("nba", 14f, "B-A=", 2, m2x, 320);
            resName[9] = CreateLabel1("nbc", 14f, "B-C=", 2, m2x, 350);

            InitCommonBrMeas2();

            int ii, jj;

            // Slots 0–3 go at x 70 and y 200, 230, 260 and 290. At ii 4, jj drops to 80, so slots
            // 4–9 go at x m2x and y 80+30·ii, which gives 200 up to 350.
            jj = 200;
            for (ii = 0; ii < RESSIZE; ii++)
            {
                if (ii == 4)
                    jj -= 120;
                resVal[ii] = CreateLabel1("resline", 14f, "", 0, (ii < 4) ? 70 : m2x, jj + ii * 30);
                resVal[ii].ClientSize = new Size(120, 26);
                resVal[ii].BackColor = Const.DARKBLUECOLOR;
            }
            TestBalancing();
            InitBridgeCmd(MsgWin.Hwnd);
        }
        private void viewPx()
        {
            if (pmeas)
                PMeasLabel.Text = "M meas";
            else
            {
                switch (Px)
                {
                    case 7:
                        PMeasLabel.Text = "A-E";
                        break;
                    case 8:
                        PMeasLabel.Text = "B-E";
                        break;
                    case 9:
                        PMeasLabel.Text = "A-A";
                        break;
                    case 10:
                        PMeasLabel.Text = "A-C";
                        break;
                    case 11:
                        PMeasLabel.Text = "B-A";
                        break;
                    case 12:
                        PMeasLabel.Text = "B-C";
                        break;
                }
            }
            SetLabelSize(PMeasLabel);
        }
        private void fb2_Click(object sender, EventArgs e) // M/P meas
        {
            pmeas = !pmeas;
            // In M mode the line choice is not sent, so the line button is disabled.
            if (pmeas)
                fb3.Enabled = false;
            else
                fb3.Enabled = true;
            viewPx();
            if (MeasRunning)
                StartMeas();
        }
        private void fb3_Click(object sender, EventArgs e) // next line
        {
            // Choosing a line always leaves M mode. The order 7→8→…→12 then wraps back to 7.
            pmeas = false;
            switch (Px)
            {
                case 7:
                    Px = 8;
                    break;
                case 8:
                    Px = 9;
                    break;
                case 9:
                    Px = 10;
                    break;
                case 10:
                    Px = 11;
                    break;
                case 11:
                    Px = 12;
                    break;
                case 12:
                    Px = 7;
                    break;
            }
            viewPx();
            if (MeasRunning)
                StartMeas();
        }
        private void fb4_Click(object sender, EventArgs e)
        {
            percent = !percent;
            // percent true shows "<10%" and makes StartMeas send vgain 1, while false sends vgain
            // 0.
            if (percent)
            {
                PercentLabel.Text = "<10%";
            }
            else
            {
                PercentLabel.Text = ">10%";
            }
            SetLabelSize(PercentLabel);
            if (MeasRunning)
                StartMeas();
        }
        private void EnterButton_click(object sender, EventArgs e)
        {
        }
        public override void StartMeas()
        {
            BridgeCmd.sn++;
            if (pmeas)
                BridgeCmd.meas = 6;
            else
                BridgeCmd.meas = Px;
            if (percent)
                BridgeCmd.vgain = 1;
            else
                BridgeCmd.vgain = 0;
            BridgeCmd.volt = voltage;
            SendMeasCmd(BridgeCmd);
            startstopButton.BackColor = Const.REDBUTTONCOLOR;
            MeasRunning = true;
        }
        /// <summary>
        /// Stopping sends MeasCmd with cmd 1 rather than BridgeCmd, then resets the button colour
        /// and the MeasRunning flag.
        /// </summary>
        public override void StopMeas()
        {
            MeasCmd.cmd = 1;
            SendMeasCmd(MeasCmd);
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            MeasRunning = false;
        }
        protected override void startstop_Click(object sender, EventArgs e)
        {
            if (MeasRunning)
                StopMeas();
            else
            {
                // A new run clears all ten value labels and resets the min/max sentinels, so
                // readings from earlier runs are not mixed in.
                int ii;
                for (ii = 0; ii < RESSIZE; ii++)
                    resVal[ii].Text = "";
                mmin = 10000f;
                mmax = -1f;
                StartMeas();
            }
        }
        public override void RespondToMessage(int wparam, int lparam)
        {
            float val; // temp value
            int ind = 0; // index for value display

            if (LoadBridgeRes() == 0) return;

            // Only a1 is used, in both modes.
            val = BridgeRes.a1;
            if (pmeas)
            {
                resVal[0].Text = val.ToString(" 0.00 ");
                // mmin starts at 10000 and mmax at -1, so the first reading sets both; they are
                // reset each time Start/Stop starts the measurement again.
                if (mmin > BridgeRes.a1)
                {
                    mmin = BridgeRes.a1;
                    if (mmin > 0)
                        resVal[1].Text = mmin.ToString(" 0.00 ");
                    else
                        resVal[1].Text = " ";
                    resVal[1].Text = mmin.ToString(" 0.00 ");
                }
                // A new maximum is shown only below 10000, and otherwise the slot is blanked.
                if (mmax < BridgeRes.a1)
                {
                    mmax = BridgeRes.a1;
                    if (mmax < 10000)
                        resVal[2].Text = mmax.ToString(" 0.00 ");
                    else
                        resVal[2].Text = " ";
                }
                // show length
                val = (2000 - val) / 2000f;
                resVal[3].Text = val.ToString(" 0.0000 ");
            }
            else
            {
                switch (Px)
                {
                    case 7:
                        ind = 4;
                        break;
                    case 8:
                        ind = 5;
                        break;
                    case 9:
                        ind = 6;
                        break;
                    case 10:
                        ind = 7;
                        break;
                    case 11:
                        ind = 8;
                        break;
                    case 12:
                        ind = 9;
                        break;
                }
                // The line reading goes to slot Px−3 and is shown without decimals.
                resVal[ind].Text = val.ToString(" 0 ");
            }

            // show needle
            Uind = val;
            Brindi();
            // M1 to M3 are hidden again after every needle update.
            M1.Visible = M2.Visible = M3.Visible = false;
        }
        protected override void prnscr_Click(object sender, EventArgs e)
        {
        }
        protected override void help_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the help window for the "PMTEST" key is closed.
            HelpDisp Hlp = new HelpDisp("PMTEST");
            Hlp.ShowDialog();
            Hlp = null;
        }
    }
}
