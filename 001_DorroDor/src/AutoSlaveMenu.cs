/*
 * Slave side of an automatic test: the form sends AutoTestData.MSSlaveCmd with cmd 12 and a mode
 * to the measurement task, registers its window for notifications, and shows progress from the
 * results it reads back. The parameterless constructor lets the user pick leased (mode 1) or
 * switched (mode 2) through b0 and b1. The int constructor skips that choice and starts mode 1 at
 * once. In every path SendMeasCmd is called before SendMeasNotify. RespondToMessage drains the
 * result queue into SlaveTelRes and updates l2 and l3.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;


using System.Runtime.CompilerServices;


namespace DorroDor
{
	internal class AutoSlaveMenu : MeasForm
	{
        private Button b0;
        private Button b1;
        private Label l2;
        private Label l3;

        /// <summary>
        /// Public and static, so the last decoded slave result can be read from other classes after
        /// RespondToMessage returns.
        /// </summary>
        public static slaveresstruct SlaveTelRes;

        public AutoSlaveMenu() //Start of own code
        {

            this.Name = "AutoSlaveMenu";
            AutoTestData.spectrcalc = false;
            this.HeadMenu.Text = txt.GetText(txt.AUTOTESTSTR);
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new EventHandler(this.fb1_Click);

            this.startstopButton.Visible = false;
            this.escButton.Visible = false;

            b0 = CreateTxtButton("b0", txt.GOMB_LEASEDSTR, 288, 200, 103, 60, new EventHandler(this.b0_Click));
            b1 = CreateTxtButton("b1", txt.GOMB_SWITCHEDSTR, 410, 200, 103, 60, new EventHandler(this.b1_Click));

            CreateLabel("l1", 14f, txt.SLAVEMODESTR, 1, 399, 0x36);
            this.l2 = CreateLabel("l2", 14f, txt.SELECT_CIRCUT_TYPESTR, 1, 399, 0x1a0);
            // l3 starts as a single space and later shows the hook state from flags 3 and 4, apart
            // from l2's waiting or measuring text.
            l3 = CreateLabel1("l3", 14f, " ", 1, 399, 0x17c);
        }
        // if start AutoGFastSlave
        public AutoSlaveMenu(int mode) //Start of own code
        {

            this.Name = "GFastAutoSlave";


            this.HeadMenu.Text = txt.GetText(txt.AUTOTESTSTR);
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new EventHandler(this.fb1_Click);

            this.startstopButton.Visible = false;
            this.escButton.Visible = false;

            b0 = CreateTxtButton("b0", txt.GOMB_LEASEDSTR, 288, 200, 103, 60, new EventHandler(this.b0_Click));
            b1 = CreateTxtButton("b1", txt.GOMB_SWITCHEDSTR, 410, 200, 103, 60, new EventHandler(this.b1_Click));

            CreateLabel("l1", 14f, txt.SLAVEMODESTR, 1, 399, 0x36);
            this.l2 = CreateLabel("l2", 14f, txt.SELECT_CIRCUT_TYPESTR, 1, 399, 0x1a0);
            l3 = CreateLabel1("l3", 14f, " ", 1, 399, 0x17c);

            // size is taken from Marshal.SizeOf before every send so it matches the struct's
            // marshalled length; mode 1 is the value b0_Click uses for the leased choice.
            AutoTestData.MSSlaveCmd.size = (short)Marshal.SizeOf(AutoTestData.MSSlaveCmd);
            AutoTestData.MSSlaveCmd.cmd = 12;
            AutoTestData.MSSlaveCmd.mode = 1;
            AutoTestData.MSSlaveCmd.comp = 0;
            SendMeasCmd(AutoTestData.MSSlaveCmd);
   
          
            // The mode is already fixed here, so the prompt and both choice buttons are hidden; l3
            // stays visible for hook-state updates.
            l2.Visible=false;

            b0.Visible = false;
            b1.Visible = false;
            SendMeasNotify(MsgWin.Hwnd);

        }

		void b0_Click(object sender, EventArgs e)
		{
			
            // Leased choice: sends mode 1, hides the switched button and shows the waiting text in
            // l2 before registering for notifications.
            AutoTestData.MSSlaveCmd.size = (short)Marshal.SizeOf(AutoTestData.MSSlaveCmd);
            AutoTestData.MSSlaveCmd.cmd = 12;
			AutoTestData.MSSlaveCmd.mode = 1;
            AutoTestData.MSSlaveCmd.comp = 0;
            SendMeasCmd(AutoTestData.MSSlaveCmd);
			b1.Visible = false;
			l2.Text = txt.GetText(txt.WAITINGSTR);
			SetLabelSize(l2);
			SendMeasNotify(MsgWin.Hwnd);
		}
		
		
		/// <summary>
		/// The switched mode (mode 2) sends SendMeasNotify, like leased mode, so status
		/// replies reach RespondToMessage.
		/// </summary>
		void b1_Click(object sender, EventArgs e)
		{
            AutoTestData.MSSlaveCmd.size = (short)Marshal.SizeOf(AutoTestData.MSSlaveCmd);
            AutoTestData.MSSlaveCmd.cmd = 12;
			AutoTestData.MSSlaveCmd.mode = 2;
            AutoTestData.MSSlaveCmd.comp = 0;
            SendMeasCmd(AutoTestData.MSSlaveCmd);
			b0.Visible = false;
			l2.Text = txt.GetText(txt.WAITINGSTR);
			SetLabelSize(l2);
			SendMeasNotify(MsgWin.Hwnd);
		}

		void fb1_Click(object sender, EventArgs e)
		{
            // Esc sends MeasGCmd with cmd 1 to the measurement task, then disposes timer1 and
            // closes with Cancel.
            AutoTestData.MeasGCmd.size = (short)Marshal.SizeOf(AutoTestData.MeasGCmd);
            AutoTestData.MeasGCmd.cmd = 1;
            SendMeasCmd(AutoTestData.MeasGCmd);
			
			timer1.Dispose();
			this.DialogResult = DialogResult.Cancel;
		}

        public override void RespondToMessage(int wparam, int lparam)
        {
            ///<summary>
            ///<para>This function is called by every notify message we have started.
            ///We read out the results and put the data in proper buffers.</para>
            ///<para></para>
            ///<para>formal parameters:</para>
            ///<para>wparam - wparam received with the message</para>
            ///<para>lparam - lparam received with the message</para>
            ///<para></para>
            ///<para>return value:</para>
            ///<para>none</para>
            ///</summary>
            while (true)
            {
                // See if there is a valid result from the measurement task in the QUEUE
                int siz = GetMeasRes(ref measresbuf);
                // A size of 0 is the only exit from the loop; every nonzero result is handled in
                // turn, so several queued results are processed in one call.
                if (siz == 0) return;

                SlaveTelRes = this.ReadStruct<slaveresstruct>(measresbuf);

                // Only results with res 12, the same value as the command's cmd, are acted on;
                // others are read and dropped.
                if (SlaveTelRes.res == 12)
                {
                    // Flags 1 and 2 rewrite l2 (waiting, then measuring), and flags 3 and 4
                    // rewrite l3 (on-hook, off-hook); SetLabelSize follows each text change.
                    if (SlaveTelRes.flag == 1)
                    {
                        l2.Text = txt.GetText(txt.WAITINGSTR);
                        SetLabelSize(l2);
                    }
                    if (SlaveTelRes.flag == 2)
                    {
                        l2.Text = txt.GetText(txt.MEASUREMENTSSTR);
                        SetLabelSize(l2);
                    }

                    if (SlaveTelRes.flag == 3)
                    {
                        l3.Text = txt.GetText(txt.ONHOOK_STATESTR);
                        SetLabelSize(l3);
                    }

                    if (SlaveTelRes.flag == 4)
                    {
                        l3.Text = txt.GetText(txt.OFFHOOK_STATESTR);
                        SetLabelSize(l3);
                    }
                    if (SlaveTelRes.flag == 5)
                    {
                        // Flag 5 opens the telephone dialog modally, which holds this loop until
                        // it closes. The slave command is then sent again with mode 1, whichever
                        // mode started the test, and notifications are registered again.
                        MSTelephone x = new MSTelephone(false);
                        x.ShowDialog();
                        x = null;
                        // restart measure 
                        AutoTestData.MSSlaveCmd.size = (short)Marshal.SizeOf(AutoTestData.MSSlaveCmd);
                        AutoTestData.MSSlaveCmd.cmd = 12;
                        AutoTestData.MSSlaveCmd.mode = 1;
                        AutoTestData.MSSlaveCmd.comp = 0;
                        SendMeasCmd(AutoTestData.MSSlaveCmd);


                        SendMeasNotify(MsgWin.Hwnd);

                    }

                }
            }
        }
	}
}
