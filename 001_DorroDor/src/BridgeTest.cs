/*
 * Drives a bridge measurement screen in one of two layouts: a passive layout with a single result
 * field, chosen when @var.measid is 998 at construction, or an active layout with a three-by-three
 * grid of voltage, current and resistance fields. The function buttons toggle settings held in
 * private fields. While a measurement runs, each toggle calls StartMeas again so the new setting
 * is sent at once. StartMeas turns those fields into a BridgeCmd and sends it, and StopMeas sends
 * a stop MeasCmd. RespondToMessage reads results through LoadBridgeRes, derives resistance from
 * voltage and current, and formats the values with dispForm.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DorroDor
{
    class BridgeTest : BrMeasForm
    {
        /// <summary>
        /// Nine result slots: three rows (ab, ae, be) of three values each, indexed row*3 + column.
        /// </summary>
        private const int RESSIZE = 9;
        private Label Volt;
        private bool V250;
        private Label Pol;
        /// <summary>
        /// True means normal polarity; StartMeas adds one to the voltage code when this is false.
        /// </summary>
        private bool polari = true;
        private Label Abe;
        private Label Sens;
        private bool sense;
        private Label Vgain;
        private bool vg;
        private bool port;
        private Label[] resName = new Label[RESSIZE];
        private Label[] resVal = new Label[RESSIZE];
        /// <summary>
        /// Selected pair: 0 is ab, 1 aE, 2 bE, 3 abE. fb3_Click cycles it, and it picks both the
        /// measurement code and the result row.
        /// </summary>
        private int abE = 0;
        private bool passivebridge = false;

        // constructor
        public BridgeTest()
        {
            // The measurement id set by the calling menu fixes the layout and the command codes
            // for the whole life of the form, so it must be set before construction.
            if (@var.measid == 998)
                passivebridge = true;

            Name = "bridgetest";
            if (passivebridge)
                HeadMenu.Text = "PASSIVE BRIDGE TEST";
            else
                HeadMenu.Text = "ACTIVE BRIDGE TEST";
            HeadMenu.Font = new Font("Tahoma", 18, FontStyle.Regular);

            helpButton.Visible = true;
            if (!passivebridge)
            {
                resName[0] = CreateLabel1("d1", 14, "Uab=", 2, 60, 100);
                resName[1] = CreateLabel1("d2", 14, "iab=", 2, m2x, 100);
                resName[2] = CreateLabel1("d3", 14, "Rab=", 2, 460, 100);
                resName[3] = CreateLabel1("d4", 14, "Uae=", 2, 60, 150);
                resName[4] = CreateLabel1("d5", 14, "iae=", 2, m2x, 150);
                resName[5] = CreateLabel1("d6", 14, "Rae=", 2, 460, 150);
                resName[8] = CreateLabel1("d7", 14, "Ube=", 2, 60, 200);
                resName[7] = CreateLabel1("d8", 14, "ibe=", 2, m2x, 200);
                resName[8] = CreateLabel1("d9", 14, "Rbe=", 2, 460, 200);

                Volt = CreateLabel1("vv", 14, "100 V", 1, 75, 400);
                Sens = CreateLabel1("as", 14, " Sensitive ", 1, 470, 400);

                int i = 0;
                int xp = 60, yp = 100;
                // Places the nine value fields row by row: i=0 at (60,100), 1 at (260,100), 2 at
                // (460,100). Then x wraps to 60 and y steps by 50, so i=3 starts the row at y 150
                // and i=8 lands at (460,200).
                for (; i < RESSIZE; i++)
                {
                    resVal[i] = CreateLabel1("rz", 14, "", 0, xp, yp);
                    // The third column holds the R values, which get the wider 180-pixel field.
                    if (xp == 460)
                        resVal[i].ClientSize = new System.Drawing.Size(180, 26);
                    else
                        resVal[i].ClientSize = new System.Drawing.Size(120, 26);

                    resVal[i].BackColor = Const.DARKBLUECOLOR;
                    if (xp == 460)
                    {
                        xp = 60;
                        yp += 50;
                    }
                    else
                        xp += 200;
                }
            }
            else
            {
                // Only resVal[0] is created in the passive layout and the other entries stay null,
                // so passive code paths touch index 0 only.
                resVal[0] = CreateLabel1("rz", 14, "", 1, 300, 200);
                resVal[0].ClientSize = new System.Drawing.Size(160, 26);
                resVal[0].BackColor = Const.DARKBLUECOLOR;
            }

            Pol = CreateLabel1("vp", 14, "normal", 1, 200, 400);
            Abe = CreateLabel1("ab", 14, " ab ", 1, 330, 400);
            Vgain = CreateLabel1("av", 14, "GOhm", 1, 595, 400);

            // The voltage range and MODE buttons are wired only for the active bridge, since
            // StartMeas ignores V250 and sense in passive mode.
            if (!passivebridge)
            {
                setbutton(fb1, "100/250");
                fb1.Click += new System.EventHandler(this.fb1_Click);
                setbutton(fb4, "MODE");
                fb4.Click += new System.EventHandler(this.fb4_Click);
            }
            setbutton(fb2, "+/-");
            fb2.Click += new System.EventHandler(this.fb2_Click);
            setbutton(fb3, "abE");
            fb3.Click += new System.EventHandler(this.fb3_Click);
            setbutton(fb5, "GOhm/Ohm");
            fb5.Click += new System.EventHandler(this.fb5_Click);
            setbutton(fb6, "Bridge");
            fb6.Click += new System.EventHandler(this.fb6_Click);

            // Runs after every control has been built; InitBridgeCmd receives the MsgWin handle,
            // and StartMeas later fills in and sends BridgeCmd.
            InitBridgeCmd(MsgWin.Hwnd);
        }

        /// <summary>
        /// Toggles between 100 V and 250 V; the choice reaches the instrument only through the
        /// voltage code built in StartMeas.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            V250 = !V250;
            if (!V250)
                Volt.Text = "100 V";
            else
                Volt.Text = "250 V";

            // Restarting a running measurement resends the command with the new setting; when
            // stopped, the setting is only stored until the next start.
            if (MeasRunning)
                StartMeas();
        }

        private void fb2_Click(object sender, System.EventArgs e)
        {
            polari = !polari;
            if (polari)
                Pol.Text = "normal";
            else
                Pol.Text = "inverz";
            SetLabelSize(Pol);

            if (MeasRunning)
                StartMeas();
        }

        private void fb3_Click(object sender, System.EventArgs e)
        {
            // Cycles 0,1,2,3,0 in the active layout.
            abE++;
            if (abE == 4)
                abE = 0;
            // The passive layout wraps after 2, so it cycles 0,1,2,0 and never selects abE.
            if (passivebridge && abE == 3)
                abE = 0;
            if (abE == 0)
                Abe.Text = "ab";
            else if (abE == 1)
                Abe.Text = "aE";
            else if (abE == 2)
                Abe.Text = "bE";
            else Abe.Text = "abE";
            SetLabelSize(Abe);

            if (MeasRunning)
                StartMeas();
        }

        /// <summary>
        /// Protected/Sensitive choice; StartMeas maps Protected to cgain 0 and Sensitive to cgain
        /// 1.
        /// </summary>
        private void fb4_Click(object sender, System.EventArgs e)
        {
            sense = !sense;
            if (sense)
                Sens.Text = "Protected";
            else
                Sens.Text = "Sensitive";

            if (MeasRunning)
                StartMeas();
        }

        /// <summary>
        /// Chooses the range flag that StartMeas sends as vgain; the label shows which range is
        /// active.
        /// </summary>
        private void fb5_Click(object sender, System.EventArgs e)
        {
            vg = !vg;
            if (!vg)
                Vgain.Text = "GOhm";
            else
                Vgain.Text = "Ohm";

            if (MeasRunning)
                StartMeas();
        }

        /// <summary>
        /// Switches between Bridge and Level, which the next command sends as port 0 and 1; the
        /// button caption itself shows the mode.
        /// </summary>
        private void fb6_Click(object sender, System.EventArgs e)
        {
            port = !port;
            if (!port)
                fb6.Text = "Bridge";
            else
                fb6.Text = "Level";

            if (MeasRunning)
                StartMeas();
            
        }

        public override void StartMeas()
        {
            // Voltage code: 1 for 100 V and 17 for 250 V, plus one for inverted polarity, giving
            // 1, 2, 17 or 18. Passive mode only reaches 1 or 2.
            short volt = 1;
            // The sequence number changes on every send, including restarts from the toggle
            // handlers.
            BridgeCmd.sn++;
            if (port)
                BridgeCmd.port = 1;
            else
                BridgeCmd.port = 0;
            // Each layout has its own measurement codes for ab, aE and bE, and both use 22 for the
            // combined abE case.
            if (passivebridge)
            {
                if (abE == 0)
                    BridgeCmd.meas = 13;
                else if (abE == 1)
                    BridgeCmd.meas = 14;
                else if (abE == 2)
                    BridgeCmd.meas = 15;
                else   // abE==3
                    BridgeCmd.meas = 22;
            }
            else
            {
                if (sense)
                    BridgeCmd.cgain = 0;
                else
                    BridgeCmd.cgain = 1;

                if (abE == 0)
                    BridgeCmd.meas = 19;
                else if (abE == 1)
                    BridgeCmd.meas = 20;
                else if (abE == 2)
                    BridgeCmd.meas = 21;
                else   // abE==3
                    BridgeCmd.meas = 22;

                if (V250)
                    volt = 17;
            }
            if (vg)
                BridgeCmd.vgain = 1;  // ohm
            else
                BridgeCmd.vgain = 0;  // GOhm

            if (!polari)
                volt++;
            BridgeCmd.volt = volt;

            SendMeasCmd(BridgeCmd);
            startstopButton.BackColor = Const.REDBUTTONCOLOR;

            // Set after sending, so the toggle handlers know to resend and startstop_Click knows
            // to stop on the next click.
            MeasRunning = true;
        }

        /// <summary>
        /// Stops with a separate MeasCmd carrying cmd 1 rather than the bridge command, and turns
        /// the start/stop button light green again.
        /// </summary>
        public override void StopMeas()
        {
            MeasCmd.cmd = 1; // stop
            SendMeasCmd(MeasCmd);
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;

            MeasRunning = false;
        }

        // starts new measurement
        protected override void startstop_Click(object sender, System.EventArgs e)
        {
            if (MeasRunning)
                StopMeas();
            else
            {
                // Old values are cleared before starting, so stale results are not shown until new
                // ones arrive; the passive layout has only resVal[0] to clear.
                if (passivebridge)
                    resVal[0].Text = "";
                else
                    for (int i = 0; i < RESSIZE; i++)
                        resVal[i].Text = "";
                StartMeas();
            }
        }

        public override void RespondToMessage(int wparam, int lparam)
        {
            if (LoadBridgeRes() == 0)   // no event or not this message
                return;
                     
            if (!passivebridge)
            {
                // Maps the selection to a grid row: ab to row 0, aE to row 1, bE to row 2. abE
                // writes row 1 here and row 2 below.
                int mabE = abE;
                if (abE == 3)
                    mabE = 1;
                float res = BridgeRes.a1;
                // a1 is shown as the voltage in the row's first column; for example, row 1 uses
                // resVal[3].
                resVal[mabE * 3].Text = res.ToString("0.000 ") + txt.GetText(txt.VOLTSTR);
                float fs;
                // The current is a3 for bE and a2 otherwise. It is scaled by 1e6, and dispForm
                // shows it with the microampere text.
                if (mabE == 2)
                    fs = BridgeRes.a3 * 1000000.0f;
                else
                    fs = BridgeRes.a2 * 1000000.0f;
                // A current below 1e-9 in magnitude is replaced by 1e-9, so the division below
                // never divides by zero; the clamped value is also what gets displayed.
                if (Math.Abs(fs) < 0.000000001f)
                    fs = 0.000000001f;
                resVal[mabE * 3 + 1].Text = dispForm(fs, false);
                // The absolute value of the voltage over the scaled current is the value dispForm
                // formats in mega units: 10 over 2 gives 5, shown with MOHMSTR.
                fs = Math.Abs(res / fs);
                resVal[mabE * 3 + 2].Text = dispForm(fs, true);
                // For abE the bE row reuses the same a1 voltage with a3 as its current, passing
                // through the same clamp and division.
                if (abE == 3)
                {
                    resVal[6].Text = res.ToString("0.000 ") + txt.GetText(txt.VOLTSTR);
                    fs = BridgeRes.a3 * 1000000.0f;
                    if (Math.Abs(fs) < 0.000000001f)
                        fs = 0.000000001f;
                    resVal[7].Text = dispForm(fs, false);
                    fs = Math.Abs(res / fs);
                    resVal[8].Text = dispForm(fs, true);
                }
            }
            else
            {
                // a1 is divided by 1e6 to put it in the mega units dispForm expects: an a1 of 2500
                // gives 0.0025, which is below 0.01 and is shown as 2500.000 with OHMSTR.
                float res = BridgeRes.a1 / 1000000.0f;
                resVal[0].Text = dispForm(res, true);
            }
        }


        /// <summary>
        /// With M false the value is a current, shown with the microampere text. With M true it is
        /// a resistance in mega units, rescaled to the best-fitting unit.
        /// </summary>
        protected string dispForm(float szam, bool M)
        {
            string forma = " 0.000 ";

            if (!M)
                return (szam.ToString(forma) + txt.GetText(txt.UAMPERSTR));
            // Below 1000 the value is shown as ohms (under 0.01, times 1e6), kilo (under 1, times
            // 1000) or mega as it stands; for example, 0.5 becomes 500.000 with KOHMSTR.
            if (szam < 1000.0f)
            {
                if (szam < 0.01f)
                {
                    float f = szam * 1000000.0f;
                    return (f.ToString(" 0.000 ") + txt.GetText(txt.OHMSTR));
                }
                if (szam < 1.0f)
                    return ((szam * 1000.0f).ToString(" 0.000 ") + txt.GetText(txt.KOHMSTR));
                else
                    return (szam.ToString(" 0.000 ") + txt.GetText(txt.MOHMSTR));
            }
            else
            {
                // From 1000 up the value is shown in giga units: 10000 gives 10.000, above 10 it
                // uses two decimals, and above 100 it uses none with the literal Gigaóm text, so
                // 200000 gives 200 Gigaóm.
                szam /= 1000.0f;
                if (szam > 10.0f) 
                    forma = " 0.00 ";
                if (szam > 100.0f)
                    return (szam.ToString(" 0 ") + "Gigaóm");
                else
                    return (szam.ToString(forma) + txt.GetText(txt.GOHMSTR));
            }
        }

        #region inherited dummy functions
        /// <summary>
        /// Left empty, so the print-screen button does nothing on this form.
        /// </summary>
        protected override void prnscr_Click(object sender, System.EventArgs e)
        {
        }  

        // help
        protected override void help_Click(object sender, System.EventArgs e)
        {
            // Shows the help page for whichever layout is active.
            if (passivebridge)
                HelpDisp.Shovv("PTEST");
            else
                HelpDisp.Shovv("BTEST");
        }
        #endregion
    }
}
