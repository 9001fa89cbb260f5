/*
 * Runs a service dialog whose buttons and texts are all supplied by the measuring side. The
 * constructor hides the inherited buttons, makes fb6 the escape key and lays out the controls:
 * eight soft buttons that start disabled, a read-only message box, a 16-character input box and a
 * title label. It then marks the measurement running, registers MsgWin.Hwnd for notifications and
 * sends the opening command sr.SCmd. RespondToMessage drains incoming results: a type 6 record is
 * unpacked into sr.DRes, and SetDisplay relabels the buttons and texts; a type 7 record closes the
 * form. A button press disables every button and sends sr.DCmd with the button index and the typed
 * text. The grid stays locked until the next result enables it again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace DorroDor
{
    class ServiceMeas : MeasForm
    {
        protected TextBox textBox1;
        protected TextBox textBox2;
        protected Label ml;
        /// <summary>
        /// The array index of each soft button is the value sb_Click sends back as bnum.
        /// </summary>
        protected Button[] sb = new Button[8];
        /// <summary>
        /// sr owns the command and result records; its constructor fills SCmd with today's date
        /// before the constructor below sends it.
        /// </summary>
        protected SrData sr = new SrData();
        public ServiceMeas () : base ()
        {
            this.Name = "service";
            this.HeadMenu.Text = "Service Menu";
            this.saveButton.Visible = false;
            this.prnscrButton.Visible = false;
            this.helpButton.Visible = false;
            this.startstopButton.Visible = false;
            this.escButton.Visible = false;
   		    fb6.Click += new System.EventHandler(this.fb6_Click);
            this.fb6.Text = txt.GetText(txt.ESCSTR);

            // Two rows of four 103x60 buttons, with columns at x = 306, 418, 530 and 642 (112
            // apart) and rows at y = 158 and 246. They have no text until SetDisplay receives
            // labels.
            sb[0] = CreateTxtButton1("sb0", "", 306, 158, 103, 60, new System.EventHandler(this.sb_Click));
            sb[0].Enabled = false;
            sb[1] = CreateTxtButton1("sb1", "", 418, 158, 103, 60, new System.EventHandler(this.sb_Click));
            sb[1].Enabled = false;
            sb[2] = CreateTxtButton1("sb2", "", 530, 158, 103, 60, new System.EventHandler(this.sb_Click));
            sb[2].Enabled = false;
            sb[3] = CreateTxtButton1("sb3", "", 642, 158, 103, 60, new System.EventHandler(this.sb_Click));
            sb[3].Enabled = false;
            sb[4] = CreateTxtButton1("sb4", "", 306, 246, 103, 60, new System.EventHandler(this.sb_Click));
            sb[4].Enabled = false;
            sb[5] = CreateTxtButton1("sb5", "", 418, 246, 103, 60, new System.EventHandler(this.sb_Click));
            sb[5].Enabled = false;
            sb[6] = CreateTxtButton1("sb6", "", 530, 246, 103, 60, new System.EventHandler(this.sb_Click));
            sb[6].Enabled = false;
            sb[7] = CreateTxtButton1("sb7", "", 642, 246, 103, 60, new System.EventHandler(this.sb_Click));
            sb[7].Enabled = false;

            // 
            // textBox1
            // 
            textBox1 = new System.Windows.Forms.TextBox();
            this.textBox1.Location = new System.Drawing.Point(24, 54);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Multiline = true;
            this.textBox1.Size = new System.Drawing.Size(270, 370);
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textBox1.AcceptsReturn = true;
            this.textBox1.WordWrap = true;
            this.textBox1.TabStop = false;
            this.textBox1.MaxLength = 1024;
            this.textBox1.Text = "";
            this.Controls.Add(this.textBox1);
            this.textBox1.Font = new System.Drawing.Font("Tahoma", (float)14, System.Drawing.FontStyle.Regular);
            this.textBox1.BackColor = Const.WHITETXTCOLOR;
            this.textBox1.SelectionStart = 0;
            this.textBox1.SelectionLength = 0;
            // Disabled as well as read-only, so this box cannot take focus from the input box.
            this.textBox1.Enabled = false;
            this.textBox1.AcceptsReturn = true;
            // 
            // textBox2
            // 

            textBox2 = new System.Windows.Forms.TextBox();
            this.textBox2.Location = new System.Drawing.Point(306, 350);
            this.textBox2.Name = "textBox1";
            this.textBox2.ReadOnly = false;
            this.textBox2.Multiline = false;
            this.textBox2.Size = new System.Drawing.Size(439, 30);
            this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textBox2.AcceptsReturn = true;
            this.textBox2.WordWrap = true;
            this.textBox2.TabStop = false;
            // 16 characters matches the 16-byte input fields of both records. sb_Click still cuts
            // the bytes to 16, because UTF-8 can need more than one byte per character.
            this.textBox2.MaxLength = 16;
            this.textBox2.Text = "";
            this.Controls.Add(this.textBox2);
            this.textBox2.Font = new System.Drawing.Font("Tahoma", (float)14, System.Drawing.FontStyle.Regular);
            this.textBox2.BackColor = Const.WHITETXTCOLOR;
            this.textBox2.SelectionStart = 0;
            this.textBox2.SelectionLength = 0;

            ml = CreateLabel1("ml", 14, "", 1, 525, 85);

            // MeasRunning gates RespondToMessage, which handles no records while it is false.
            MeasRunning = true;
            SendMeasNotify(MsgWin.Hwnd);
            SendMeasCmd(sr.SCmd);
        }
        private void sb_Click(Object sender, EventArgs e)
        {
            Button b = (Button)sender;
            int i = 0;
            for (; i < 8; i++)
            {
                sb[i].Enabled = false;
            }
            for (i = 0; i < 8; i++)
            {
                // The sender is matched by window handle; if nothing matches, bnum keeps its
                // previous value.
                if (b.Handle == sb[i].Handle)
                {
                    sr.DCmd.bnum = (short)i;
                    break;
                }
            }
            Byte [] array = System.Text.Encoding.UTF8.GetBytes(textBox2.Text.ToCharArray());
            // Copies the UTF-8 bytes of the input into the fixed 16-byte field and fills the rest
            // with zeros. For example, "AB" becomes 65, 66 and fourteen zeros, and only the first
            // 16 bytes of a longer encoding are sent.
            for (i = 0; i < 16; i++)
            {
                if (i < array.Length)
                {
                    sr.DCmd.input[i] = array[i];
                }
                else
                {
                    sr.DCmd.input[i] = 0;
                }
            }
            SendMeasCmd(sr.DCmd);
        }
        private void fb6_Click(Object sender, EventArgs e)
        {
            // Notifications are switched off (handle 0) first. A stop command (cmd 1) goes out
            // only while the measurement is flagged running. RespondToMessage also calls this
            // handler, with null arguments, when a type 7 record arrives.
            SendMeasNotify((IntPtr)(0));
            if (MeasRunning)
            {
                MeasCmd.cmd = 1;
                SendMeasCmd(MeasCmd);
            }
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }
        private void SetDisplay()
        {
            // Each label comes from a fixed 16-byte slot, and a button is enabled only when its
            // text reads back non-empty.
            sb[0].Text = System.Text.Encoding.UTF8.GetString(sr.DRes.b0txt, 0, 16);
            if (sb[0].Text == "")
            {
                sb[0].Enabled = false;
            }
            else
            {
                sb[0].Enabled = true;
            }
            sb[1].Text = System.Text.Encoding.UTF8.GetString(sr.DRes.b1txt, 0, 16);
            if (sb[1].Text == "")
            {
                sb[1].Enabled = false;
            }
            else
            {
                sb[1].Enabled = true;
            }
            sb[2].Text = System.Text.Encoding.UTF8.GetString(sr.DRes.b2txt, 0, 16);
            if (sb[2].Text == "")
            {
                sb[2].Enabled = false;
            }
            else
            {
                sb[2].Enabled = true;
            }
            sb[3].Text = System.Text.Encoding.UTF8.GetString(sr.DRes.b3txt, 0, 16);
            if (sb[3].Text == "")
            {
                sb[3].Enabled = false;
            }
            else
            {
                sb[3].Enabled = true;
            }
            sb[4].Text = System.Text.Encoding.UTF8.GetString(sr.DRes.b4txt, 0, 16);
            if (sb[4].Text == "")
            {
                sb[4].Enabled = false;
            }
            else
            {
                sb[4].Enabled = true;
            }
            sb[5].Text = System.Text.Encoding.UTF8.GetString(sr.DRes.b5txt, 0, 16);
            if (sb[5].Text == "")
            {
                sb[5].Enabled = false;
            }
            else
            {
                sb[5].Enabled = true;
            }
            sb[6].Text = System.Text.Encoding.UTF8.GetString(sr.DRes.b6txt, 0, 16);
            if (sb[6].Text == "")
            {
                sb[6].Enabled = false;
            }
            else
            {
                sb[6].Enabled = true;
            }
            sb[7].Text = System.Text.Encoding.UTF8.GetString(sr.DRes.b7txt, 0, 16);
            if (sb[7].Text == "")
            {
                sb[7].Enabled = false;
            }
            else
            {
                sb[7].Enabled = true;
            }
            string message = System.Text.Encoding.UTF8.GetString(sr.DRes.mtext, 0, 1024);
            // Replacing bare \n with \r\n makes the multiline TextBox break lines.
            textBox1.Text= message.Replace("\n", "\r\n");
            textBox2.Text = System.Text.Encoding.UTF8.GetString(sr.DRes.input, 0, 16);
            // A flag of 1 shows the input box and gives it focus for typing; any other value hides
            // it.
            if (sr.DRes.flag == 1)
            {
                textBox2.Visible = true;
                textBox2.Focus();
            }
            else
            {
                textBox2.Visible = false;
            }
            ml.Text = System.Text.Encoding.UTF8.GetString(sr.DRes.title, 0, 48);
            SetLabelSize(ml);
        }
        public override void RespondToMessage(int x, int y)
        {
            int nRetValue;
            // Reads results until GetMeasRes returns 0, so every queued record is handled in one
            // call. The third element of measresbuf selects the record type.
            while (true)
            {
                nRetValue = GetMeasRes(ref measresbuf);
                if (nRetValue == 0)
                    break;	// nincs mérési üzenet
                if (MeasRunning) 
                {
                    int UnknownRequest = measresbuf[2];
                    // Type 7 closes the form and stops reading. Types other than 6 and 7 are read
                    // and dropped without effect.
                    if (UnknownRequest == 7)
                    {
                        fb6_Click(null, null);
                        break;
                    }
                    else if (UnknownRequest == 6)
                    {
                        sr.DRes = ReadStruct<SrData.dgresstruct>(measresbuf);
                        SetDisplay();
                    }
                }
            }
        }
    }
}
