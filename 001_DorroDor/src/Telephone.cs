/*
 * Simulates a telephone on attached measuring hardware and shows line readings while on or off
 * hook. The keypad and mode buttons build a dial string in pnumber: T or P sets tone or pulse
 * mode, W inserts a wait command, and the other characters are keys. The hook buttons switch the
 * hardware between two measurement setups held in OnHookmeas (sn 1 on hook, sn 2 off hook) and
 * send TelCmd line commands. RespondToMessage reads every queued result into the shared TelSimRes.
 * An sn 1 result updates the DC, AC and Hz labels. An sn 2 result updates the current label, and
 * the first one after going off hook sends a setup sequence and then dials the stored string.
 * TelephoneSimParameter edits the tone level and pulse timing values kept in shared var fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DorroDor;

namespace DorroDor
{
    class Telephone : MeasForm
    {
        /// <summary>
        /// True means tone dialling and false means pulse dialling. The mode button and the fb3
        /// handler read it, and sendpnumber overwrites it while it walks the dial string.
        /// </summary>
        bool dialmodeb = true;
        bool onhookb = true;
        /// <summary>
        /// Guards the dial-out in RespondToMessage so the stored number is sent once per off-hook.
        /// Going off hook resets it to false.
        /// </summary>
        bool offhookdialled = false;
        /// <summary>
        /// Holds keys at indexes 1 to 12. Index 0 is never filled.
        /// </summary>
        Button[] phonesimb;
        BmButton phoneboffh;
        BmButton phonebonh;
        public static TelephoneSimRes TelSimRes = new TelephoneSimRes();
        /// <summary>
        /// Static, so all instances share it. The constructor resets it to 0. onhookmeasres counts
        /// results in it to decide when the AC and Hz labels refresh.
        /// </summary>
        static int zerocount=0;
        /// <summary>
        /// A class field rather than a local, used as the loop counter in both the constructor and
        /// ASetClick.
        /// </summary>
        Byte i;
        Label dialmode;
        Label mic;
        Label hookstate;
        Label pn;
        Label dclabel;
        Label aclabel;
        Label currlabel;
        Label dclabelval;
        Label aclabelval;
        Label hzlabelval;
        Label currlabelval;
        int xpos, ypos, numb;
        string pnumber;
        bool micb = false;
        /// <summary>
        /// Reused for every measurement setup command. Each send overwrites all of its fields
        /// first.
        /// </summary>
        public static bridgecmdstruct OnHookmeas;

        public Telephone()
        {
            // The same id 137 is passed as a literal in prnscr_Click, and SaveSetup turns it into
            // the setup file name.
            var.measid = 137;
            // Buttons
            fb1.Text = txt.GetText(txt.DIALMODESTR);
            fb1.Click += new EventHandler(fb1_Click);
            fb1.Enabled = true;
            fb2.Text = txt.GetText(txt.WAITINGSTR);
            fb2.Click += new EventHandler(fb2_Click);
            fb2.Enabled = true;
            fb3.Text = txt.GetText(txt.CLEARSTR);
            fb3.Click += new EventHandler(fb3_Click);
            fb3.Enabled = true;
            fb4.Text = txt.GetText(txt.MICROPHOESTR);
            fb4.Click += new EventHandler(fb4_Click);
            // Stays disabled until the handset goes off hook in ASetClick.
            fb4.Enabled = false;
            fb6.Text = txt.GetText(txt.PARAMETERSTR);
            fb6.Click += new EventHandler(fb6_Click);
            fb6.Enabled = true;
            startstopButton.Visible = false;

            dclabel = CreateLabel1("dc", 14, txt.GetText(txt.DCSTR) + ":", 2, 170, 104);
            dclabel.Visible = true;
            dclabelval = CreateLabel1("dcval", 14, " " + txt.GetText(txt.VOLTSTR), 2, 250, 104);
            dclabelval.Visible = true;
            aclabel = CreateLabel1("ac", 14, txt.GetText(txt.ACSTR) + ":", 2, 350, 104);
            aclabel.Visible = true;
            aclabelval = CreateLabel1("acval", 14, " " + txt.GetText(txt.VOLTSTR), 2, 430, 104);
            aclabelval.Visible = true;
            hzlabelval = CreateLabel1("hzval", 14, " " + txt.GetText(txt.HZSTR), 2, 530, 104);
            hzlabelval.Visible = true;

            // Sits at the same spot as aclabel (350, 104). The hook-state blocks show either the
            // DC, AC and Hz group or the current pair, never both.
            currlabel = CreateLabel1("current", 14, txt.GetText(txt.CURRENTSTR) + ":", 2, 350, 104);
            currlabel.Visible = false;
            currlabelval = CreateLabel1("currentval", 14, " " + txt.GetText(txt.MAMPERSTR), 0, 360, 104);
            currlabelval.Visible = false;

            dialmode = CreateLabel("dialmode", 16, txt.TONESTR, 1, 69, 416);
            dialmode.Visible = true;

            mic = CreateLabel("mic", 16, txt.OFF_STR, 1, 466, 416);
            if(micb)
            {
                mic.Text = txt.GetText(txt.ON_STR);
            }
            else
            {
                mic.Text = txt.GetText(txt.OFF_STR);
            }
            mic.Visible = false;
            SetLabelSize(mic);
 
            hookstate = CreateLabel("hookstate", 16, txt.ONHOOK_STATESTR, 1, 334, 64);
            if (onhookb == true)
            {
                hookstate.Text = txt.GetText(txt.ONHOOK_STATESTR);
                dclabel.Visible = true;
                aclabel.Visible = true;
                dclabelval.Visible = true;
                aclabelval.Visible = true;
                hzlabelval.Visible = true;
                currlabel.Visible = false;
                currlabelval.Visible = false;
            }
            else
            {
                hookstate.Text = txt.GetText(txt.OFFHOOK_STATESTR);
                dclabel.Visible = false;
                aclabel.Visible = false;
                dclabelval.Visible = false;
                aclabelval.Visible = false;
                hzlabelval.Visible = false;
                currlabel.Visible = true;
                currlabelval.Visible = true;
            }
            hookstate.Visible = true;
            SetLabelSize(hookstate);

            // Paraméterek
            this.Name = txt.GetText(txt.TELEFONSIMULATORSTR);
            HeadMenu.Text = txt.GetText(txt.TELEFONSIMULATORSTR);

            phonesimb = new Button[13];
            xpos = 260;
            ypos = 207;
            numb = 1;

            // Numbers the keys column-wise. numb grows by 3, so the first column gets 1, 4, 7, 10,
            // the second gets 2, 5, 8, 11 and the third gets 3, 6, 9, 12. At i = 5, xpos becomes
            // 310 and ypos becomes 207 - 4*44 = 31, so the key's y is 31 + 4*44 = 207 and every
            // column starts at row 207. The result is a 3 by 4 grid at x 260, 310, 360 and y 207,
            // 251, 295, 339.
            for (i = 1; i < 13; i++)
            {
                if (i == 5) { xpos = xpos + 50; ypos = 207 - (i - 1) * 44; numb = 2; }
                if (i == 9) { xpos = xpos + 50; ypos = 207 - (i - 1) * 44; numb = 3; }
                phonesimb[numb] = new Button();
                phonesimb[numb].Name = "phonesimb" + numb.ToString();
                phonesimb[numb].Text = numb.ToString();
                phonesimb[numb].Size = new Size(40, 39);
                phonesimb[numb].TabIndex = 6 + i;
                phonesimb[numb].Font = new Font("Tahoma", 14.0f, FontStyle.Regular);
                this.Controls.Add((this.phonesimb[numb]));
                phonesimb[numb].Click += new EventHandler(ASetClick);
                phonesimb[numb].Location = new Point(xpos, ypos + (i - 1) * 44);
                phonesimb[numb].BackColor = Const.BUTTONCOLOR;
                phonesimb[numb].Visible = true;
                numb = numb + 3;
            }
            // Keys 10, 11 and 12 form the bottom row, so their default numeric captions are
            // replaced to give the "* 0 #" layout.
            phonesimb[11].Text = "0";
            phonesimb[10].Text = "*";
            phonesimb[12].Text = "#";

            pnumber = "                                           ";
            pn = CreateLabel1("l2", 14, pnumber, 0, 200, 150);
            pn.BackColor = Const.YELLOWLABELCOLOR;
            pn.ForeColor = Const.BLACKLABELCOLOR;
            pn.Text = "";
            pnumber = "";
            // The dial string always begins with the current mode letter. sendpnumber reads that
            // letter to choose how the following digits are dialled.
            if (dialmodeb == true)
            {
                dialmode.Text = txt.GetText(txt.TONESTR);
                pnumber = pnumber + "T";
            }
            else
            {
                dialmode.Text = txt.GetText(txt.PULSESTR);
                pnumber = pnumber + "P";
            }
            SetLabelSize(dialmode);
            pn.Text = pnumber;

            // Both hook buttons share the ASetClick handler, which tells them apart by sender.
            // Only the off-hook button starts visible.
            phoneboffh = CreateBmButton(126, 319, var.bmbimglist.Images[48], new EventHandler(ASetClick));
            phonebonh = CreateBmButton(436, 319, var.bmbimglist.Images[49], new EventHandler(ASetClick));
            phonebonh.Visible=false;

            // Called before the first measurement command is sent.
            SendMeasNotify(MsgWin.Hwnd);

            // Starts the on-hook setup (sn 1, meas 28, beep 20). The on-hook branch of ASetClick
            // later resends these same values.
            zerocount = 0;
            OnHookmeas.size = (short)Marshal.SizeOf(OnHookmeas);
            OnHookmeas.cmd = 3;
            OnHookmeas.sn = 1;
            OnHookmeas.meas = 28;
            OnHookmeas.volt = 0;
            OnHookmeas.vgain = 0;
            OnHookmeas.cgain = 0;
            OnHookmeas.beep = 20;
            OnHookmeas.port = 1;
            SendMeasCmd(OnHookmeas);
        }

        /// <summary>
        /// Toggles the mode and appends the new mode letter, so later digits in the string dial in
        /// that mode. For example, "T12" becomes "T12P", and any digits typed after that are
        /// pulse-dialled.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            dialmodeb = !dialmodeb;
            if (dialmodeb == true)
            {
                dialmode.Text = txt.GetText(txt.TONESTR);
                pnumber = pnumber + "T";
            }
            else
            {
                dialmode.Text = txt.GetText(txt.PULSESTR);
                pnumber = pnumber + "P";
            }
            SetLabelSize(dialmode);
            pn.Text = pnumber;
        }

        /// <summary>
        /// Appends W. When sendpnumber meets it, it sends TelCmd func 12 with data0 1000 at that
        /// position in the sequence.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            pnumber = pnumber + "W";
            pn.Text = pnumber;
        }

        /// <summary>
        /// Resets the dial string to just the current mode letter, so a cleared string is "T" or
        /// "P" and never empty.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            pn.Text = "";
            pnumber = "";
            if (dialmodeb == true)
            {
                pnumber = pnumber + "T";
            }
            else
            {
                pnumber = pnumber + "P";
            }
            pn.Text = pnumber;
        }
        
        /// <summary>
        /// micstat sends the hardware commands for the new state. The label is then shown and
        /// resized.
        /// </summary>
        private void fb4_Click(object sender, EventArgs e)
        {
            micb = !micb;
            micstat();
            mic.Visible = true;
            SetLabelSize(mic);
        }

        private void fb5_Click(object sender, EventArgs e)
        {
            var.SimpleInputInt = AutoTestData.AutomaticSetup.eselvar;
            SimpleInput eseldb = new SimpleInput(
                txt.GetText(txt.ESELSTR) + " " + txt.GetText(txt.SETTINGSSTR),
                txt.GetText(txt.ESELSTR), txt.GetText(txt.DBSTR),
                true, true,
                0, 120, 0);
            eseldb.ShowDialog();
            if (eseldb.DialogResult == DialogResult.OK)
            {
                AutoTestData.AutomaticSetup.eselvar = var.SimpleInputInt;
            }
            eseldb = null;
            if (AutoTestData.AutomaticSetup.eselvar == 0)
            {
                AutoTestData.AutomaticSetup.musb = false;
            }
            else
            {
                AutoTestData.AutomaticSetup.musb = true;
            }
        }


        /// <summary>
        /// Opens the parameter editor modally. Its values are written to shared var fields, not to
        /// this form.
        /// </summary>
        private void fb6_Click(object sender, EventArgs e)
        {
            TelephoneSimParameter SimParaForm = new TelephoneSimParameter();
            SimParaForm.ShowDialog();
            SimParaForm = null;        
        }

        /// <summary>
        /// Replays the dial string one character at a time. For example, "T12W3" sets tone mode,
        /// dials 1 and 2 in tone, sends func 12 with data0 1000, then dials 3. A later P switches
        /// the following digits to pulse. Because dialmodeb itself changes, the mode left after the
        /// last letter also applies to later keypad presses. Characters outside the listed cases
        /// are skipped.
        /// </summary>
        private void sendpnumber()
        {
            int i, l;
            Char[] ch = new Char[1];

            l = pnumber.Length;
            for (i = 0; i != l; i++)
            {
                pnumber.CopyTo(i, ch, 0, 1);
                switch (ch[0])
                {
                    case 'P':
                        dialmodeb = false;
                        break;
                    case 'T':
                        dialmodeb = true;
                        break;
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case '*':
                    case '#':
                        // Passes a one-character string together with the mode in effect at this
                        // point in the string.
                        senddial((pnumber.Substring(i, 1)),dialmodeb);
                        break;
                    case 'W':
                        TelCmd.size = (short)Marshal.SizeOf(TelCmd);
                        TelCmd.cmd = 10;
                        TelCmd.func = 12;
                        TelCmd.data0 = 1000;
                        SendMeasCmd(TelCmd);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles both the keypad and the two hook buttons.
        /// </summary>
        private void ASetClick(Object sender, EventArgs e)
        {
            // Every pass resets each key's colour. A keypad press always appends its caption to
            // the dial string, but it sends a digit straight away only while off hook. While on
            // hook the digit is only stored, and it is sent by the dial-out once the line goes off
            // hook.
            for (i = 1; i < 13; i++)
            {
                if (sender.Equals(phonesimb[i]))
                {
                    pnumber = pnumber + phonesimb[i].Text;
                    pn.Text = pnumber;
                    if (onhookb == false)
                    {
                        senddial(phonesimb[i].Text, dialmodeb);
                    }
                }
                phonesimb[i].BackColor = Const.BUTTONCOLOR;
            }
            // Going off hook: swaps which hook button is visible, clears offhookdialled so the
            // next sn 2 result triggers the dial-out, sends TelCmd func 1 with data0 1, and
            // switches the measurement to sn 2 with meas 4 and beep 0. The microphone button is
            // enabled only from here on.
            if (sender.Equals(phoneboffh))
            {
                phonebonh.Visible = true;
                phoneboffh.Visible = false;
                onhookb= false;
                offhookdialled = false;
                TelCmd.size = (short)Marshal.SizeOf(TelCmd);
                TelCmd.cmd = 10;
                TelCmd.func = 1;
                TelCmd.data0 = 1;
                SendMeasCmd(TelCmd);
                OnHookmeas.size = (short)Marshal.SizeOf(OnHookmeas);
                OnHookmeas.cmd = 3;
                OnHookmeas.sn = 2;
                OnHookmeas.meas = 4;               
                OnHookmeas.volt = 0;
                OnHookmeas.vgain = 0;
                OnHookmeas.cgain = 0;
                OnHookmeas.beep = 0;
                OnHookmeas.port = 1;
                SendMeasCmd(OnHookmeas);
                fb4.Enabled = true;
                mic.Visible = true;
            }
            // Going on hook: sends func 0, restores the constructor's sn 1 setup, and forces the
            // microphone off through micstat, which sends its commands before fb4 is disabled.
            if (sender.Equals(phonebonh))
            {
                phonebonh.Visible = false;
                phoneboffh.Visible = true;
                onhookb= true;
                TelCmd.size = (short)Marshal.SizeOf(TelCmd);
                TelCmd.cmd = 10;
                TelCmd.func = 0;
                SendMeasCmd(TelCmd);
                OnHookmeas.size = (short)Marshal.SizeOf(OnHookmeas);
                OnHookmeas.cmd = 3;
                OnHookmeas.sn = 1;
                OnHookmeas.meas = 28;
                OnHookmeas.volt = 0;
                OnHookmeas.vgain = 0;
                OnHookmeas.cgain = 0;
                OnHookmeas.beep = 20;
                OnHookmeas.port = 1;
                SendMeasCmd(OnHookmeas);
                micb = false;
                micstat();
                fb4.Enabled = false;
                mic.Visible = false;
            }
            // Runs after any sender, including keypad keys, and redraws the labels from onhookb.
            // It shows either the DC, AC and Hz group or the current pair.
            if (onhookb == true)
            {
                hookstate.Text = txt.GetText(txt.ONHOOK_STATESTR);
                dclabel.Visible = true;
                aclabel.Visible = true;
                dclabelval.Visible = true;
                aclabelval.Visible = true;
                hzlabelval.Visible = true;
                currlabel.Visible = false;
                currlabelval.Visible = false;
            }
            else
            {
                hookstate.Text = txt.GetText(txt.OFFHOOK_STATESTR);
                dclabel.Visible = false;
                aclabel.Visible = false;
                dclabelval.Visible = false;
                aclabelval.Visible = false;
                hzlabelval.Visible = false;
                currlabel.Visible = true;
                currlabelval.Visible = true;
            }
            hookstate.Visible = true;
            SetLabelSize(hookstate);
        }

        /// <summary>
        /// Leaving the form sends TelCmd func 0, the same command used when going on hook. It does
        /// not resend the on-hook measurement setup.
        /// </summary>
        override protected void esc_Click(System.Object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            fb4.Enabled = false;
            mic.Visible = false;
            TelCmd.size = (short)Marshal.SizeOf(TelCmd);
            TelCmd.cmd = 10;
            TelCmd.func = 0;
            SendMeasCmd(TelCmd);
        }

        /// <summary>
        /// Sends two commands, func 3 and func 4, in opposite order per state. Off clears func 4
        /// (data0 0) and then sets func 3 (data0 1). On clears func 3 and then sets func 4.
        /// </summary>
        void micstat()
        {
            if (micb==false)
            {
                mic.Text = txt.GetText(txt.OFF_STR);
                TelCmd.size = (short)Marshal.SizeOf(TelCmd);
                TelCmd.cmd = 10;
                TelCmd.func = 4;
                TelCmd.data0 = 0;
                SendMeasCmd(TelCmd);
                TelCmd.size = (short)Marshal.SizeOf(TelCmd);
                TelCmd.cmd = 10;
                TelCmd.func = 3;
                TelCmd.data0 = 1;
                SendMeasCmd(TelCmd);
            }
            else
            {
                mic.Text = txt.GetText(txt.ON_STR);
                TelCmd.size = (short)Marshal.SizeOf(TelCmd);
                TelCmd.cmd = 10;
                TelCmd.func = 3;
                TelCmd.data0 = 0;
                SendMeasCmd(TelCmd);
                TelCmd.size = (short)Marshal.SizeOf(TelCmd);
                TelCmd.cmd = 10;
                TelCmd.func = 4;
                TelCmd.data0 = 1;
                SendMeasCmd(TelCmd);

            }
        }

        /// <summary>
        /// Handles an sn 1 result. DC values with magnitude under 0.1 are shown as 0.0.
        /// </summary>
        void onhookmeasres()
        {
            if (Math.Abs(TelSimRes.Res.a1) < 0.1)
            {
                TelSimRes.Res.a1 = 0;
            }
            dclabelval.Text = TelSimRes.Res.a1.ToString("0.0") + " " + txt.GetText(txt.VOLTSTR);
            SetLabelSize(dclabelval);
            // A result with a2 > 10 and a3 > 1 sets zerocount to 21 so the AC and Hz labels
            // refresh at once. Otherwise the counter rises by 1 per result. Starting from 0, the
            // 21st non-qualifying result reaches 21 and forces a refresh, so low readings still
            // show, at most once every 21 results. Each refresh resets the counter to 0.
            if ((TelSimRes.Res.a2>10) && (TelSimRes.Res.a3>1))
            {
                zerocount = 21;
            }
            else
            {
                zerocount = zerocount + 1;
            }
            if (zerocount>20)
            {
                aclabelval.Text = TelSimRes.Res.a2.ToString("0.0") + " " + txt.GetText(txt.VOLTSTR);
                SetLabelSize(aclabelval);
                // When a2 is below 10 the Hz label shows 0.0 instead of a3. For example, a2 = 0.5
                // and a3 = 50 displays "0.5" and "0.0".
                if (TelSimRes.Res.a2 < 10)
                {
                    TelSimRes.Res.a3 = 0;
                }
                hzlabelval.Text = TelSimRes.Res.a3.ToString("0.0") + " " + txt.GetText(txt.HZSTR);
                SetLabelSize(hzlabelval);
                zerocount = 0;
            }           
        }
        void offhookmeasres()
        {
            // Multiplies a1 by 1000 for display with the MAMPERSTR unit text. For example, 0.0253
            // becomes "25.3".
            currlabelval.Text = (TelSimRes.Res.a1 * 1000).ToString("0.0") + " " + txt.GetText(txt.MAMPERSTR);
            SetLabelSize(currlabelval);
        }

        /// <summary>
        /// Drains every queued result until GetMeasRes returns 0. Each buffer overwrites the static
        /// TelSimRes.Res, and only results with res == 3 are handled.
        /// </summary>
        public override void RespondToMessage(int x, int y)
        {
            while (true)
            {
                int result = GetMeasRes(ref measresbuf);
                if (result == 0) break;
                TelSimRes.Res = ReadStruct<TelephoneSimRes.bridgeresstruct>(measresbuf);
                if (TelSimRes.Res.res == 3)
                {
                    if (TelSimRes.Res.sn == 1)
                    {
                        onhookmeasres();
                    }
                    if (TelSimRes.Res.sn == 2)
                    {
                        offhookmeasres();
                        // Every sn 2 result updates the current label. Only the first one after
                        // going off hook gets past this guard, because the flag is set before the
                        // commands go out.
                        if (offhookdialled) continue;
                        offhookdialled = true;
                        // Sends func 2, func 3 and then func 12 with data0 2000 before replaying
                        // the dial string. The digits are sent only after this sequence.
                        TelCmd.size = (short)Marshal.SizeOf(TelCmd);
                        TelCmd.cmd = 10;
                        TelCmd.func = 2;
                        TelCmd.data0 = 1;
                        SendMeasCmd(TelCmd);
                        TelCmd.size = (short)Marshal.SizeOf(TelCmd);
                        TelCmd.cmd = 10;
                        TelCmd.func = 3;
                        TelCmd.data0 = 1;
                        SendMeasCmd(TelCmd);
                        TelCmd.size = (short)Marshal.SizeOf(TelCmd);
                        TelCmd.cmd = 10;
                        TelCmd.func = 12;
                        TelCmd.data0 = 2000;
                        SendMeasCmd(TelCmd);
                        sendpnumber();
                    }
                }
            }
        }
        /// <summary>
        /// The stored operator name is refreshed before the write. BVar.OffDisable is held at 1
        /// only for the write and set back to 0 afterwards.
        /// </summary>
        protected override void SaveSetup()
        {
            AutoTestData.AutomaticSetup.operatorname = var.OperatorName;
            BVar.OffDisable = 1;
            FileIO.WriteStructToFile(AutoTestData.AutomaticSetup, "\\Stp", FFiles.GetShortName(var.measid) + ".stp", 0);
            BVar.OffDisable = 0;
        }

        protected override void prnscr_Click(System.Object sender, System.EventArgs e)
        {
            this.PrintSzkrin((FFiles.GetShortName(137)));
        }

        /// <summary>
        /// Opens the help viewer modally with the key "DPBO_hlp".
        /// </summary>
        protected override void help_Click(System.Object sender, System.EventArgs e)
        {
            HelpDisp form = new HelpDisp("DPBO_hlp");

            form.ShowDialog();
            form = null;
        }
    }

    /// <summary>
    /// Modal editor for four shared settings: tone high and low levels, stored in tenths and shown
    /// with one decimal, and pulse make and break times, shown as whole numbers with MSECSTR. Each
    /// button seeds var.SimpleInputInt with the current value, opens SimpleInput, and copies the
    /// result back only when the dialog returns OK. Because the values live in var, they remain set
    /// after this form closes.
    /// </summary>
    class TelephoneSimParameter : MeasForm
    {
        Button highgroup;
        Button lowgroup;
        Button makegroup;
        Button breakgroup;
        Label pulsepar, tonepar, levelpar, timepar;
        Label tonehigh, tonelow, pulsemake, pulsebreak;
        public TelephoneSimParameter() 
        {
            this.Name = txt.GetText(txt.PARAMETERSETSTR);
            HeadMenu.Text = txt.GetText(txt.PARAMETERSETSTR);
            this.fb3.Text = txt.GetText(txt.LOADDEFAULTSSTR);
            this.fb3.Click += new System.EventHandler(fb3_Click);
            this.fb3.Enabled = true;
            // Buttons
            highgroup = CreateTxtButton("highgroup", txt.NUM1STR, 260,97, 149, 39, new EventHandler(highgroup_Click));
            lowgroup = CreateTxtButton("lowgroup", txt.NUM2STR, 260, 139, 149, 39, new EventHandler(lowgroup_Click));
            makegroup = CreateTxtButton("make", txt.NUM3STR, 260, 223, 149, 39, new EventHandler(makegroup_Click));
            breakgroup = CreateTxtButton("break", txt.NUM4STR, 260, 265,149, 39, new EventHandler(breakgroup_Click));
            tonepar = CreateLabel1("tp", 14, txt.GetText(txt.TONE_PARAMETERSTR), 1,334,75);
            tonepar.Visible = true;
            levelpar = CreateLabel1("lp", 14, txt.GetText(txt.LEVELSTR), 2, 245, 124);
            levelpar.Visible = true;
            pulsepar = CreateLabel1("pp", 14, txt.GetText(txt.PULSE_PARAMETERSTR), 1, 334, 201);
            pulsepar.Visible = true;
            timepar = CreateLabel1("tip", 14, txt.GetText(txt.TIMESTR) , 2, 245, 250);
            timepar.Visible = true;

            startstopButton.Visible = false;
            // Értékek
            tonehigh = CreateLabel1("tp", 14, (var.ToneHighParam / 10f).ToString("0.0") + " " + txt.GetText(txt.DBMSTR), 1, 463, 104);
            tonehigh.Visible=true;
            tonelow = CreateLabel1("tp", 14, (var.ToneLowParam / 10f).ToString("0.0") + " " + txt.GetText(txt.DBMSTR), 1, 463, 146);
            tonelow.Visible = true;
            pulsemake = CreateLabel1("pm", 14, var.PulseMakeParam.ToString("D") + " " + txt.GetText(txt.MSECSTR), 1, 463, 230);
            pulsemake.Visible = true;
            pulsebreak = CreateLabel1("pb", 14, var.PulseBreakParam.ToString("D") + " " + txt.GetText(txt.MSECSTR), 1, 463, 272);
            pulsebreak.Visible = true;
        }

        /// <summary>
        /// Restores the defaults and redraws all four labels: -60 and -80 (shown as -6.0 and -8.0),
        /// 40 and 60.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            var.ToneHighParam = -60;
            var.ToneLowParam = -80;
            var.PulseMakeParam = 40;
            var.PulseBreakParam = 60;

            tonehigh.Text = (var.ToneHighParam / 10f).ToString("0.0") + " " + txt.GetText(txt.DBMSTR);
            tonelow.Text = (var.ToneLowParam / 10f).ToString("0.0") + " " + txt.GetText(txt.DBMSTR);
            pulsemake.Text = var.PulseMakeParam.ToString("D") + " " + txt.GetText(txt.MSECSTR);
            pulsebreak.Text = var.PulseBreakParam.ToString("D") + " " + txt.GetText(txt.MSECSTR);
        }

        /// <summary>
        /// If the dialog is cancelled, the label is redrawn from the unchanged var value.
        /// </summary>
        private void highgroup_Click(object sender, EventArgs e)
        {
            var.SimpleInputInt = var.ToneHighParam;

            SimpleInput olabateny = new SimpleInput(
                txt.GetText(txt.TONE_PARAMETERSTR) + " " + txt.GetText(txt.SETTINGSSTR),
                txt.GetText(txt.MUSSTR), txt.GetText(txt.DBMSTR),
                true, true,
                -90, -30, 1);
            olabateny.ShowDialog();

            if (olabateny.DialogResult == DialogResult.OK)
            {
                var.ToneHighParam = var.SimpleInputInt;
            }
            olabateny = null;
            tonehigh.Text = (var.ToneHighParam / 10f).ToString("0.0") + " " + txt.GetText(txt.DBMSTR);
        }

        private void lowgroup_Click(object sender, EventArgs e)
        {
            var.SimpleInputInt = var.ToneLowParam;

            SimpleInput olabalac = new SimpleInput(
                txt.GetText(txt.TONE_PARAMETERSTR) + " " + txt.GetText(txt.SETTINGSSTR),
                txt.GetText(txt.MUSSTR), txt.GetText(txt.DBMSTR),
                true, true,
                -100, -50, 1);
            olabalac.ShowDialog();

            if (olabalac.DialogResult == DialogResult.OK)
            {
                var.ToneLowParam = var.SimpleInputInt;
            }
            olabalac = null;
            tonelow.Text = (var.ToneLowParam / 10f).ToString("0.0") + " " + txt.GetText(txt.DBMSTR);
            SetLabelSize(tonelow);
        }

        /// <summary>
        /// Same flow as the tone buttons. The value is shown as a plain integer with no scaling.
        /// </summary>
        private void makegroup_Click(object sender, EventArgs e)
        {
            var.SimpleInputInt = var.PulseMakeParam;

            SimpleInput brakedb = new SimpleInput(
                txt.GetText(txt.PULSE_PARAMETERSTR) + " " + txt.GetText(txt.SETTINGSSTR),
                txt.GetText(txt.MUSSTR), txt.GetText(txt.MSECSTR),
                true, true,
                32, 46, 0);
            brakedb.ShowDialog();

            if (brakedb.DialogResult == DialogResult.OK)
            {
                var.PulseMakeParam = var.SimpleInputInt;
            }
            brakedb = null;
            pulsemake.Text = var.PulseMakeParam.ToString("D") + " " + txt.GetText(txt.MSECSTR);
        }

        private void breakgroup_Click(object sender, EventArgs e)
        {
            var.SimpleInputInt = var.PulseBreakParam;

            SimpleInput pulsedb = new SimpleInput(
                txt.GetText(txt.PULSE_PARAMETERSTR) + " " + txt.GetText(txt.SETTINGSSTR),
                txt.GetText(txt.MUSSTR), txt.GetText(txt.MSECSTR),
                true, true,
                52, 71, 0);
            pulsedb.ShowDialog();

            if (pulsedb.DialogResult == DialogResult.OK)
            {
                var.PulseBreakParam = var.SimpleInputInt;
            }
            pulsedb = null;
            pulsebreak.Text = var.PulseBreakParam.ToString("D") + " " + txt.GetText(txt.MSECSTR);
        }

        protected override void prnscr_Click(System.Object sender, System.EventArgs e)
        {
            this.PrintSzkrin(txt.GetText(txt.PARAMETERSETSTR));
        }

        /// <summary>
        /// Closing only sets DialogResult. Values already accepted stay in var because each button
        /// wrote them there.
        /// </summary>
        protected override void esc_Click(System.Object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

    }
}
