using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;


namespace DorroDor
{
    /// <summary>
    /// Area picker. Each button stores a code from 1 to 4 in TIReportMenu.repti.aoa.
    /// </summary>
    class AOAMenu : CommonForm
    {
        public AOAMenu()
        {
            this.Name = "AOAMenu";


            // The title uses the same text key as the area button on the report screen.
            this.HeadMenu.Text = txt.GetText(txt.AOASTR);

            this.fb1.Enabled = true;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new System.EventHandler(this.fb1_Click);

            this.CreateTxtButton("b0", txt.CENTROSTR, 269, 146, 260, 40, new System.EventHandler(this.b0_Click));
            this.CreateTxtButton("b1", txt.NORD_ESTR, 269, 189, 260, 40, new System.EventHandler(this.b1_Click));
            this.CreateTxtButton("b2", txt.NORD_OVESTSTR, 269, 232, 260, 40, new System.EventHandler(this.b2_Click));
            this.CreateTxtButton("b3", txt.SUDSTR, 269, 275, 260, 40, new System.EventHandler(this.b3_Click));
        }
        /// <summary>
        /// Escape closes without touching repti, so the caller's refresh shows the old choice.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Every choice closes with Cancel as well. The caller ignores the dialog result and reads
        /// repti instead.
        /// </summary>
        private void b0_Click(object sender, System.EventArgs e)
        {
            // Code 1 is the area that SetAOA_AOLText shows as CENTROSTR and that opens CentroMenu.
            TIReportMenu.repti.aoa = 1;
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b1_Click(object sender, System.EventArgs e)
        {
            // Code 2 matches NORD_ESTR and opens NordEstMenu.
            TIReportMenu.repti.aoa = 2;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b2_Click(object sender, System.EventArgs e)
        {
            // Code 3 matches NORD_OVESTSTR and opens NordOvestMenu.
            TIReportMenu.repti.aoa = 3;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b3_Click(object sender, System.EventArgs e)
        {
            // Code 4 matches SUDSTR and opens SudMenu.
            TIReportMenu.repti.aoa = 4;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
    /// <summary>
    /// Sub-area picker for area 1. Its buttons store codes 15 to 22 in order.
    /// </summary>
    class CentroMenu : CommonForm
    {
        public CentroMenu()
        {
            this.Name = "CentroMenu";

            this.HeadMenu.Text = txt.GetText(txt.CENTROSTR);

            this.fb1.Enabled = true;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new System.EventHandler(this.fb1_Click);

            // Button n stores code 15 + n. For example, b3 stores 18, which the report screen
            // shows as CENTRO4STR.
            this.CreateTxtButton("b0", txt.CENTRO1STR, 269, 60, 260, 40, new System.EventHandler(this.b0_Click));
            this.CreateTxtButton("b1", txt.CENTRO2STR, 269, 103, 260, 40, new System.EventHandler(this.b1_Click));
            this.CreateTxtButton("b2", txt.CENTRO3STR, 269, 146, 260, 40, new System.EventHandler(this.b2_Click));
            this.CreateTxtButton("b3", txt.CENTRO4STR, 269, 189, 260, 40, new System.EventHandler(this.b3_Click));
            this.CreateTxtButton("b4", txt.CENTRO5STR, 269, 232, 260, 40, new System.EventHandler(this.b4_Click));
            this.CreateTxtButton("b5", txt.CENTRO6STR, 269, 275, 260, 40, new System.EventHandler(this.b5_Click));
            this.CreateTxtButton("b6", txt.CENTRO7STR, 269, 318, 260, 40, new System.EventHandler(this.b6_Click));
            this.CreateTxtButton("b7", txt.CENTRO8STR, 269, 361, 260, 40, new System.EventHandler(this.b7_Click));
        }
        /// <summary>
        /// Escape keeps the previous sub-area code.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b0_Click(object sender, System.EventArgs e)
        {
            // The area code is not changed here. The report screen opens this menu only when
            // repti.aoa is 1.
            TIReportMenu.repti.aol = 15;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b1_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 16;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b2_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 17;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b3_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 18;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b4_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 19;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b5_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 20;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b6_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 21;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b7_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 22;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
    /// <summary>
    /// Sub-area picker for area 2. Its buttons store codes 23 to 29 in order.
    /// </summary>
    class NordEstMenu : CommonForm
    {
        public NordEstMenu()
        {
            this.Name = "NordEstMenu";


            this.HeadMenu.Text = txt.GetText(txt.NORD_ESTR);

            this.fb1.Enabled = true;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new System.EventHandler(this.fb1_Click);

            // Button n stores code 23 + n. For example, b6 stores 29, shown as NORD_E7STR.
            this.CreateTxtButton("b0", txt.NORD_E1STR, 269, 80, 260, 40, new System.EventHandler(this.b0_Click));
            this.CreateTxtButton("b1", txt.NORD_E2STR, 269, 123, 260, 40, new System.EventHandler(this.b1_Click));
            this.CreateTxtButton("b2", txt.NORD_E3STR, 269, 166, 260, 40, new System.EventHandler(this.b2_Click));
            this.CreateTxtButton("b3", txt.NORD_E4STR, 269, 209, 260, 40, new System.EventHandler(this.b3_Click));
            this.CreateTxtButton("b4", txt.NORD_E5STR, 269, 252, 260, 40, new System.EventHandler(this.b4_Click));
            this.CreateTxtButton("b5", txt.NORD_E6STR, 269, 295, 260, 40, new System.EventHandler(this.b5_Click));
            this.CreateTxtButton("b6", txt.NORD_E7STR, 269, 338, 260, 40, new System.EventHandler(this.b6_Click));
        }
        /// <summary>
        /// Escape keeps the previous sub-area code.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b0_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 23;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b1_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 24;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b2_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 25;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b3_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 26;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b4_Click(object sender, System.EventArgs e)
        {
            // This choice also writes area code 2, the area this menu is opened from.
            TIReportMenu.repti.aoa = 2;
            TIReportMenu.repti.aol = 27;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b5_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 28;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b6_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 29;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
    /// <summary>
    /// Sub-area picker for area 3. Its buttons store codes 30 to 35 in order.
    /// </summary>
    class NordOvestMenu : CommonForm
    {
        public NordOvestMenu()
        {
            this.Name = "NordOvestMenu";

            this.HeadMenu.Text = txt.GetText(txt.NORD_OVESTSTR);

            this.fb1.Enabled = true;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new System.EventHandler(this.fb1_Click);

            // Button n stores code 30 + n. For example, b5 stores 35, shown as NORD_O6STR.
            this.CreateTxtButton("b0", txt.NORD_O1STR, 269, 103, 260, 40, new System.EventHandler(this.b0_Click));
            this.CreateTxtButton("b1", txt.NORD_O2STR, 269, 146, 260, 40, new System.EventHandler(this.b1_Click));
            this.CreateTxtButton("b2", txt.NORD_O3STR, 269, 189, 260, 40, new System.EventHandler(this.b2_Click));
            this.CreateTxtButton("b3", txt.NORD_O4STR, 269, 232, 260, 40, new System.EventHandler(this.b3_Click));
            this.CreateTxtButton("b4", txt.NORD_O5STR, 269, 275, 260, 40, new System.EventHandler(this.b4_Click));
            this.CreateTxtButton("b5", txt.NORD_O6STR, 269, 318, 260, 40, new System.EventHandler(this.b5_Click));
        }
        /// <summary>
        /// Escape keeps the previous sub-area code.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b0_Click(object sender, System.EventArgs e)
        {
            // Only the sub-area changes here. The report screen opens this menu when repti.aoa is
            // 3.
            TIReportMenu.repti.aol = 30;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b1_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 31;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b2_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 32;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b3_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 33;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b4_Click(object sender, System.EventArgs e)
        {
           TIReportMenu.repti.aol = 34;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b5_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 35;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
    /// <summary>
    /// Base of every screen: the 800x480 frame with the title bar (clock, battery), the six
    /// function keys along the bottom, the control factories, print screen, and the calls to the
    /// measuring hardware (library "meas"), whose results are announced by message 0x8000 to
    /// MsgWin.
    /// </summary>
    public class CommonForm : Form
    {
        /// <summary>
        /// Size of the graph bitmaps of MeasForm.
        /// </summary>
        public const int GRESULTX = Const.GRWITH;
        public const int GRESULTY = Const.GRHEIGHT;

        protected Panel HeadPanel;
        protected Label HeadMenu;
        protected Label timelabel;
        protected Label batstatlabel;
        /// <summary>
        /// One picture per battery level, 0 (empty) to 4 (full); HeadInit shows the one that
        /// matches var.accupercent.
        /// </summary>
        protected PictureBox[] batbmp = new PictureBox[5];
        /// <summary>
        /// Cleared by boxes that show no battery; HeadInit then keeps every battery picture hidden.
        /// </summary>
        protected bool batbmpvisible = true;
        protected Button fb1;
        protected Button fb2;
        protected Button fb3;
        protected Button fb4;
        protected Button fb5;
        protected Button fb6;
        /// <summary>
        /// Runs the clock, the battery display and the automatic power-off. Screens dispose it
        /// when they close.
        /// </summary>
        protected Timer timer1;
        protected MsgWindow MsgWin;

        public static wififtpentrystruct wififtpentry;

        private static bool autopoweroff = true;
        private static bool activityfilter = false;
        private static Bitmap[] batimages;
        private static Graphics measuregraphics = Graphics.FromImage(new Bitmap(1, 1));
        private static StringFormat measureformat = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);

        [DllImport("meas", EntryPoint = "SendMeasCmd")]
        private static extern void MeasSendCmd(IntPtr buf, int len);
        [DllImport("meas", EntryPoint = "GetMeasRes")]
        private static extern int MeasGetRes([In, Out] byte[] buf, int maxlen);
        [DllImport("meas", EntryPoint = "SendMeasNotify")]
        private static extern void MeasSendNotify(IntPtr hwnd);

        //GPIO Library for GPIO control
        [DllImport("GpioLib.dll")]
        public static extern bool SetPinAltFn(int pinNum, int altFn, bool dirOut);
        [DllImport("GpioLib.dll")]
        public static extern bool SetPinLevel(int gpioNum, int val);
        [DllImport("GpioLib.dll")]
        public static extern bool GetPinLevel(int gpioNum);

        public CommonForm()
        {
            this.SuspendLayout();
            this.FormBorderStyle = FormBorderStyle.None;
            this.ControlBox = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(0, 0);
            this.ClientSize = new Size(Const.DISPxx, Const.DISPyy);
            this.BackColor = Const.BGCOLOR;
            this.ForeColor = Const.FORMCOLOR;
            this.Font = new Font(Const.FONTNAME, Const.FORMFONTSIZE, Const.FORMFONTSTYLE);

            // Title bar: the title in the middle, the clock on the left, the battery on the right.
            HeadPanel = new Panel();
            HeadPanel.Location = new Point(Const.HEADLINEx, Const.HEADLINEy);
            HeadPanel.Size = new Size(Const.HEADLINExx, Const.HEADLINEyy);
            HeadPanel.BackColor = Const.HEADBGCOLOR;
            this.Controls.Add(HeadPanel);

            HeadMenu = new Label();
            HeadMenu.Name = "HeadMenu";
            HeadMenu.Location = new Point(Const.HEADMENUx, Const.HEADMENUy);
            HeadMenu.Size = new Size(Const.HEADMENUxx, Const.HEADMENUyy);
            HeadMenu.TextAlign = ContentAlignment.TopCenter;
            HeadMenu.BackColor = Const.HEADBGCOLOR;
            HeadMenu.ForeColor = Const.HEADFONTCOLOR;
            HeadMenu.Font = new Font(Const.FONTNAME, Const.HEADFONTSIZE, Const.HEADFONTSTYLE);
            HeadPanel.Controls.Add(HeadMenu);

            timelabel = new Label();
            timelabel.Name = "timelabel";
            timelabel.Location = new Point(Const.TIMELABELx, Const.TIMELABELy);
            timelabel.Size = new Size(Const.TIMELABELxx, Const.TIMELABELyy);
            timelabel.BackColor = Const.HEADBGCOLOR;
            timelabel.ForeColor = Const.HEADFONTCOLOR;
            timelabel.Font = new Font(Const.FONTNAME, Const.HEADFONTSIZE2, Const.HEADFONTSTYLE);
            HeadPanel.Controls.Add(timelabel);

            // The percentage ends just left of the battery picture.
            batstatlabel = new Label();
            batstatlabel.Name = "batstatlabel";
            batstatlabel.Location = new Point(Const.BATSTATLABELx, Const.BATSTATLABELy);
            batstatlabel.Size = new Size(Const.BATBMPx - Const.BATSTATLABELx - 4, Const.BATSTATLABELyy);
            batstatlabel.TextAlign = ContentAlignment.TopRight;
            batstatlabel.BackColor = Const.HEADBGCOLOR;
            batstatlabel.ForeColor = Const.HEADFONTCOLOR;
            batstatlabel.Font = new Font(Const.FONTNAME, Const.HEADFONTSIZE2, Const.HEADFONTSTYLE);
            batstatlabel.Click += new EventHandler(Battery_Click);
            HeadPanel.Controls.Add(batstatlabel);

            if (batimages == null)
            {
                batimages = new Bitmap[batbmp.Length];
                for (int i = 0; i < batbmp.Length; i++) batimages[i] = BatteryImage(i);
            }
            for (int i = 0; i < batbmp.Length; i++)
            {
                batbmp[i] = new PictureBox();
                batbmp[i].Location = new Point(Const.BATBMPx, Const.BATBMPy);
                batbmp[i].Size = batimages[i].Size;
                batbmp[i].Image = batimages[i];
                batbmp[i].Visible = false;
                batbmp[i].Click += new EventHandler(Battery_Click);
                HeadPanel.Controls.Add(batbmp[i]);
            }

            fb1 = CreateFButton("fb1", Const.FB1x, Const.FB1y, Const.FB1xx, Const.FB1yy);
            fb2 = CreateFButton("fb2", Const.FB2x, Const.FB2y, Const.FB2xx, Const.FB2yy);
            fb3 = CreateFButton("fb3", Const.FB3x, Const.FB3y, Const.FB3xx, Const.FB3yy);
            fb4 = CreateFButton("fb4", Const.FB4x, Const.FB4y, Const.FB4xx, Const.FB4yy);
            fb5 = CreateFButton("fb5", Const.FB5x, Const.FB5y, Const.FB5xx, Const.FB5yy);
            fb6 = CreateFButton("fb6", Const.FB6x, Const.FB6y, Const.FB6xx, Const.FB6yy);

            HeadInit();
            timer1 = new Timer();
            timer1.Interval = Const.CLOCKPERIOD;
            timer1.Tick += new EventHandler(timer1_Tick);
            timer1.Enabled = true;

            // A touch or a key press restarts the automatic power-off wait.
            if (!activityfilter)
            {
                Application.AddMessageFilter(new ActivityFilter());
                activityfilter = true;
            }

            MsgWin = new MsgWindow(this);
            this.ResumeLayout(false);
        }

        private Button CreateFButton(string name, int x, int y, int w, int h)
        {
            Button b = new Button();
            b.Name = name;
            b.Location = new Point(x, y);
            b.Size = new Size(w, h);
            b.BackColor = Const.FBUTTONCOLOR;
            b.ForeColor = Const.BUTTONTXT_COLOR;
            b.Font = new Font(Const.FONTNAME, Const.FBUTTONFONTSIZE, Const.FBUTTONFONTSTYLE);
            this.Controls.Add(b);
            return b;
        }

        /// <summary>
        /// Battery outline with level bars out of 4.
        /// </summary>
        private static Bitmap BatteryImage(int level)
        {
            Bitmap b = new Bitmap(50, 20);
            using (Graphics g = Graphics.FromImage(b))
            using (SolidBrush brush = new SolidBrush(Const.HEADFONTCOLOR))
            using (Pen pen = new Pen(Const.HEADFONTCOLOR, 2))
            {
                g.Clear(Const.HEADBGCOLOR);
                g.DrawRectangle(pen, 1, 1, 44, 17);
                g.FillRectangle(brush, 46, 6, 4, 8);
                for (int i = 0; i < level; i++) g.FillRectangle(brush, 4 + i * 10, 4, 8, 12);
            }
            return b;
        }

        /// <summary>
        /// Touching the battery opens the brightness box under it, unless such a box (Light or
        /// HelpDisp, which count var.Formopen) is already open.
        /// </summary>
        private void Battery_Click(object sender, EventArgs e)
        {
            if (var.Formopen != 0) return;
            Light light = new Light(true);
            light.ShowDialog();
            light = null;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            HeadInit();

            int minutes = 0;
            switch (var.PowerOffTime)
            {
                case @var.PoffTimeType.min10:
                    minutes = 10;
                    break;
                case @var.PoffTimeType.min30:
                    minutes = 30;
                    break;
                case @var.PoffTimeType.min60:
                    minutes = 60;
                    break;
            }
            // Switches off after the chosen idle time, but never while a file is written
            // (BVar.OffDisable) or while autopoweroff_off holds it.
            if (autopoweroff && BVar.OffDisable == 0 && minutes != 0 && DateTime.Now - var.Start_AutoPowerOff >= TimeSpan.FromMinutes(minutes))
            {
                var.Start_AutoPowerOff = DateTime.Now;
                I2C.PowerOff();
            }
        }

        private class ActivityFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref System.Windows.Forms.Message m)
            {
                // WM_KEYDOWN, WM_LBUTTONDOWN
                if (m.Msg == 0x0100 || m.Msg == 0x0201) var.Start_AutoPowerOff = DateTime.Now;
                return false;
            }
        }

        protected void autopoweroff_on()
        {
            autopoweroff = true;
            var.Start_AutoPowerOff = DateTime.Now;
        }

        protected void autopoweroff_off()
        {
            autopoweroff = false;
        }

        /// <summary>
        /// Brings the title bar up to date: clock, battery percentage and battery picture. Long
        /// loops that keep timer1 from running call it themselves.
        /// </summary>
        protected void HeadInit()
        {
            string s = DateTime.Now.ToString(Const.DTFORMAT1);
            if (timelabel.Text != s) timelabel.Text = s;
            s = var.accupercent.ToString() + "%";
            if (batstatlabel.Text != s) batstatlabel.Text = s;

            int level = var.accupercent / 20;
            if (level > 4) level = 4;
            for (int i = 0; i < batbmp.Length; i++)
            {
                bool v = batbmpvisible && i == level;
                if (batbmp[i].Visible != v) batbmp[i].Visible = v;
            }
        }

        /// <summary>
        /// For boxes smaller than the screen: no clock and no battery.
        /// </summary>
        protected void No_Date_Batt()
        {
            timelabel.Visible = false;
            batstatlabel.Visible = false;
            batbmpvisible = false;
            for (int i = 0; i < batbmp.Length; i++) batbmp[i].Visible = false;
        }

        /// <summary>
        /// Sets the backlight to var.Backlight (percent, Const.MINSET to Const.MAXLIGHT).
        /// </summary>
        protected void SetLight()
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("ControlPanel\\Backlight");
            key.SetValue("Brightness", (int)var.Backlight);
            key.Close();
        }

        /// <summary>
        /// Message 0x8000 (Const.WM_APPMSG) to MsgWin: the measuring hardware has a result queued.
        /// </summary>
        public virtual void RespondToMessage(int wparam, int lparam)
        {
        }

        /// <summary>
        /// Message 0x8001 to MsgWin, posted by MeasForm.SendWMessage.
        /// </summary>
        public virtual void RespondToMessage2(int wparam, int lparam)
        {
        }

        //-----------------------------------------------------MEASURING HARDWARE

        /// <summary>
        /// Sends one command struct (first Int16 size, next Int16 cmd) to the hardware.
        /// </summary>
        public void SendMeasCmd(object cmd)
        {
            int len = Marshal.SizeOf(cmd);
            IntPtr buf = Marshal.AllocHGlobal(len);
            Marshal.StructureToPtr(cmd, buf, false);
            MeasSendCmd(buf, len);
            Marshal.FreeHGlobal(buf);
        }

        /// <summary>
        /// Copies the oldest queued result into buf and returns its length, or 0 when none waits.
        /// </summary>
        public int GetMeasRes(ref byte[] buf)
        {
            return MeasGetRes(buf, buf.Length);
        }

        /// <summary>
        /// The hardware posts message 0x8000 to hwnd for every result it queues.
        /// </summary>
        public void SendMeasNotify(IntPtr hwnd)
        {
            MeasSendNotify(hwnd);
        }

        public T ReadStruct<T>(byte[] buf)
        {
            GCHandle h = GCHandle.Alloc(buf, GCHandleType.Pinned);
            T res = (T)Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(T));
            h.Free();
            return res;
        }

        /// <summary>
        /// Text of a zero-terminated byte field.
        /// </summary>
        public string bytearray_to_string(byte[] b)
        {
            int n = Array.IndexOf(b, (byte)0);
            if (n < 0) n = b.Length;
            return Encoding.UTF8.GetString(b, 0, n);
        }

        //-----------------------------------------------------CONTROLS

        /// <summary>
        /// Label with the text of a txt id; see CreateLabel1.
        /// </summary>
        protected Label CreateLabel(string name, float size, string[] text, int align, int x, int y)
        {
            return CreateLabel1(name, size, txt.GetText(text), align, x, y);
        }

        /// <summary>
        /// Label with ready text, sized to the text and added to the form. align is Const.TEXTL,
        /// TEXTC or TEXTR, and x is then the left edge, the centre or the right edge.
        /// </summary>
        protected Label CreateLabel1(string name, float size, string text, int align, int x, int y)
        {
            Label l = new Label();
            l.Name = name;
            l.ForeColor = Const.MENULABELCOLOR;
            l.Font = new Font(Const.FONTNAME, size, Const.FORMFONTSTYLE);
            l.Text = text;
            Size s = LabelSize(l.Text, l.Font);
            l.Size = s;
            switch (align)
            {
                case Const.TEXTC:
                    l.TextAlign = ContentAlignment.TopCenter;
                    l.Location = new Point(x - s.Width / 2, y);
                    break;
                case Const.TEXTR:
                    l.TextAlign = ContentAlignment.TopRight;
                    l.Location = new Point(x - s.Width, y);
                    break;
                default:
                    l.TextAlign = ContentAlignment.TopLeft;
                    l.Location = new Point(x, y);
                    break;
            }
            this.Controls.Add(l);
            return l;
        }

        /// <summary>
        /// Fits the label to its text while keeping its anchor: the centre for TopCenter, the right
        /// edge for TopRight, otherwise the left edge.
        /// </summary>
        protected void SetLabelSize(Label l)
        {
            int x, y;
            y = l.Location.Y;
            x = l.Location.X;
            if (l.TextAlign == ContentAlignment.TopRight)
            {
                x = x + l.Size.Width;
            }
            if (l.TextAlign == ContentAlignment.TopCenter)
            {
                x = x + l.Size.Width / 2;
            }

            Size s = LabelSize(l.Text, l.Font);
            l.Size = s;

            if (l.TextAlign == ContentAlignment.TopRight)
            {
                l.Location = new Point(x - s.Width, y);
            }
            if (l.TextAlign == ContentAlignment.TopCenter)
            {
                l.Location = new Point(x - s.Width / 2, y);
            }
        }

        /// <summary>
        /// Text size rounded up, with the width made odd (+3 on even, +2 on odd) so a centred
        /// label has a middle pixel.
        /// </summary>
        private Size LabelSize(string text, Font font)
        {
            SizeF sz = GetTxtSize(text, font);
            int w = (int)Math.Ceiling(sz.Width);
            int h = (int)Math.Ceiling(sz.Height);
            if (w % 2 == 0) w = w + 3;
            else w = w + 2;
            return new Size(w, h);
        }

        protected SizeF GetTxtSize(string text, Font font)
        {
            return measuregraphics.MeasureString(text, font, PointF.Empty, measureformat);
        }

        /// <summary>
        /// Shortens text with "..." until it fits width pixels.
        /// </summary>
        protected string resizeText(string text, Font font, int width)
        {
            if (GetTxtSize(text, font).Width <= width) return text;
            string s = text;
            while (s.Length > 0 && GetTxtSize(s + "...", font).Width > width)
            {
                s = s.Substring(0, s.Length - 1);
            }
            return s + "...";
        }

        protected Button CreateTxtButton(string name, string[] text, int x, int y, int w, int h, EventHandler click)
        {
            return CreateTxtButton1(name, txt.GetText(text), x, y, w, h, click);
        }

        protected Button CreateTxtButton1(string name, string text, int x, int y, int w, int h, EventHandler click)
        {
            Button b = new Button();
            b.Name = name;
            b.Location = new Point(x, y);
            b.Size = new Size(w, h);
            b.BackColor = Const.BUTTONCOLOR;
            b.ForeColor = Const.BUTTONTXT_COLOR;
            b.Font = new Font(Const.FONTNAME, Const.BUTTONFONTSIZE, Const.BUTTONFONTSTYLE);
            b.Text = text;
            if (click != null) b.Click += click;
            this.Controls.Add(b);
            return b;
        }

        /// <summary>
        /// Picture button as large as its image (callers without an image set the size).
        /// </summary>
        protected BmButton CreateBmButton(int x, int y, Image image, EventHandler click)
        {
            BmButton b = new BmButton();
            b.ButtonImage = image;
            b.Location = new Point(x, y);
            if (image != null) b.Size = image.Size;
            if (click != null) b.Click += click;
            this.Controls.Add(b);
            return b;
        }

        /// <summary>
        /// Picture from AppPath\pic, e.g. "bmbs\\bmb6s.bmp", as a 32-bit copy that can be drawn on.
        /// </summary>
        protected Bitmap LoadBitmap(string file)
        {
            using (FileStream fs = new FileStream(var.AppPath + "\\pic\\" + file, FileMode.Open, FileAccess.Read))
            using (Bitmap b = new Bitmap(fs))
            {
                return new Bitmap(b);
            }
        }

        protected PictureBox CreatePicFromFile(string name, string file, int x, int y)
        {
            PictureBox p = new PictureBox();
            p.Name = name;
            p.Image = LoadBitmap(file);
            p.Size = p.Image.Size;
            p.Location = new Point(x, y);
            this.Controls.Add(p);
            return p;
        }

        protected PictureBox CreateRedLine(int x, int y, int len)
        {
            return CreateLine(x, y, len, 2);
        }

        protected PictureBox CreateVRedLine(int x, int y, int len)
        {
            return CreateLine(x, y, 2, len);
        }

        private PictureBox CreateLine(int x, int y, int w, int h)
        {
            PictureBox p = new PictureBox();
            p.BackColor = Const.REDLINECOLOR;
            p.Location = new Point(x, y);
            p.Size = new Size(w, h);
            this.Controls.Add(p);
            return p;
        }

        /// <summary>
        /// Writes text on a picture. With src, dst becomes a copy of src first; with src null the
        /// text goes onto dst itself. align as in CreateLabel1: x is the left edge, the centre or
        /// the right edge of the text.
        /// </summary>
        protected void WriteTxtToBmp(Bitmap src, ref Bitmap dst, string text, int x, int y, int align, Color color)
        {
            if (src != null) dst = new Bitmap(src);
            using (Graphics g = Graphics.FromImage(dst))
            using (Font f = new Font(Const.FONTNAME, Const.FONTSIZE12, Const.FORMFONTSTYLE))
            using (SolidBrush b = new SolidBrush(color))
            {
                SizeF s = g.MeasureString(text, f);
                float tx = x;
                if (align == Const.TEXTC) tx = x - s.Width / 2;
                if (align == Const.TEXTR) tx = x - s.Width;
                g.DrawString(text, f, b, tx, y);
            }
        }

        //-----------------------------------------------------SCREEN

        /// <summary>
        /// The whole 800x480 screen, taken from the place where a form at 0,0 lies.
        /// </summary>
        private Bitmap GetScreen()
        {
            Point o = PointToScreen(Point.Empty);
            Bitmap bmp = new Bitmap(Const.DISPxx, Const.DISPyy);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CopyFromScreen(o.X - this.Left, o.Y - this.Top, 0, 0, bmp.Size);
            }
            return bmp;
        }

        /// <summary>
        /// Print screen key: AppPath\Images\ + s + time stamp (12 characters, which DirForm cuts
        /// off to get s back) in the chosen image format.
        /// </summary>
        protected void PrintSzkrin(string s)
        {
            string dir = var.AppPath + FFiles.PrintScreenDir;
            string ext = FFiles.GetImageExtension();
            Directory.CreateDirectory(dir);
            SaveScreen(dir + "\\" + s + DateTime.Now.ToString(Const.DTFORMATFILENAME) + ext, ext == ".bmp" ? ImageFormat.Bmp : ImageFormat.Png);
        }

        /// <summary>
        /// Screen picture for a report: the temp folder gets the next free NN.png, the picture
        /// that the report line "&lt;&lt;&lt;N" names (TransferCommonMenu.getpicname). Pictures
        /// already placed are in temp\already and keep their numbers.
        /// </summary>
        protected void docPrintSzkrin()
        {
            string temp = Path.GetTempPath();
            int n = 1;
            while (File.Exists(temp + n.ToString("00") + ".png") || File.Exists(temp + "already\\" + n.ToString("00") + ".png")) n++;
            docPrintSzkrin(n.ToString("00") + ".png");
        }

        /// <summary>
        /// Screen picture as PNG in the temp folder under the name s.
        /// </summary>
        protected void docPrintSzkrin(string s)
        {
            SaveScreen(Path.GetTempPath() + s, ImageFormat.Png);
        }

        private void SaveScreen(string file, ImageFormat format)
        {
            Bitmap bmp = GetScreen();
            using (FileStream fs = new FileStream(file, FileMode.Create))
            {
                bmp.Save(fs, format);
            }
            bmp.Dispose();
        }

        /// <summary>
        /// Colour the screen shows in the middle of r (display test).
        /// </summary>
        protected Color GetPixelColor(Rectangle r)
        {
            Point p = PointToScreen(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.CopyFromScreen(p.X, p.Y, 0, 0, new Size(1, 1));
                }
                return bmp.GetPixel(0, 0);
            }
        }

        //-----------------------------------------------------FILES

        /// <summary>
        /// Asks for a file name on the keyboard: 0 a result name (var.ResFile, with the choice of
        /// memory or USB stick), 1 a setup name (var.SetupFile). False when cancelled.
        /// </summary>
        protected bool GetRSFileName(int i)
        {
            GetFileName gfn;
            if (i == 1) gfn = new GetFileName(var.SetupFile, txt.SETUPNAMESTR, false);
            else gfn = new GetFileName(var.ResFile, txt.RESULTNAMESTR, true);
            if (!gfn.Get()) return false;
            if (i == 1) var.SetupFile = gfn.OutputString;
            else var.ResFile = gfn.OutputString;
            return true;
        }

        /// <summary>
        /// Confirms a save: 0 the result var.ResFile, 1 the setup var.SetupFile.
        /// </summary>
        protected void SavedMessage(int i)
        {
            MesBox mb;
            if (i == 1) mb = new MesBox(txt.GetText(txt.SAVESETUPSTR), var.SetupFile + "\n" + txt.GetText(txt.SAVEDSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR));
            else mb = new MesBox(txt.GetText(txt.SAVERESULTSTR), var.ResFile + "\n" + txt.GetText(txt.SAVEDSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR));
            mb.ShowDialog();
            mb = null;
        }

        /// <summary>
        /// WiFi network and FTP server settings, kept in AppPath\Stp\wiftp.stp.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct wififtpentrystruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string Wireless_Name;
            /// <summary>
            /// "OPEN", "WEP", "WPA_PSK" or "WPA2_PSK".
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Wireless_Security;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Const.PSKPASSWORDLEN + 1)]
            public string Wireless_Password;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string FTP_Server_Name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Const.USERNAMELEN + 1)]
            public string FTP_Username;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Const.PASSWORDLEN + 1)]
            public string FTP_Password;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string FTP_Folder;
        }

        /// <summary>
        /// Reads wififtpentry; without a readable file every field is "" and the result is false.
        /// </summary>
        public static bool wifi_ftp_load()
        {
            if (FileIO.ReadStructFromFile<wififtpentrystruct>(out wififtpentry, FFiles.LastSetupDir, FFiles.GetShortName(FFiles.ID_WIFIFTPSETTINGS) + FFiles.SaveSetup, 0) != 0)
            {
                return true;
            }
            wififtpentry.Wireless_Name = "";
            wififtpentry.Wireless_Security = "";
            wififtpentry.Wireless_Password = "";
            wififtpentry.FTP_Server_Name = "";
            wififtpentry.FTP_Username = "";
            wififtpentry.FTP_Password = "";
            wififtpentry.FTP_Folder = "";
            return false;
        }

        public static void wifi_ftp_save()
        {
            FileIO.WriteStructToFile<wififtpentrystruct>(wififtpentry, FFiles.LastSetupDir, FFiles.GetShortName(FFiles.ID_WIFIFTPSETTINGS) + FFiles.SaveSetup, 0);
        }

        //-----------------------------------------------------TI TEST PARAMETERS

        /// <summary>
        /// Settings and limits of the TI tests (not sent to the hardware).
        /// </summary>
        public struct All_In_Onestruct
        {
            public short mode, system, termin, polar, length;
            public int speed, temp, qualif, miniso, maxres, maxrdif1, maxrdif2, maxcap, maxcdif1,
                maxcdif2, maxcc, maxacab, maxac, minnext1, minnext2, minnext3, minnext4;
        }

        /// <summary>
        /// Results of an automatic test, saved in its .res file after automaticsetupstruct.
        /// Every array holds 500 points.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct automaticresstruct
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 500)]
            public short[] ARLoss, ARLossCalc, ARNoise_atC, ARNoise_atR, ARRetLoss_atC,
                ARRetLoss_atR, ARImp_atC, ARImp_atR, ARBalance_atC, ARBalance_atR, ARNext_atC,
                ARNext_atR, ARFext_atC, ARFext_atR, ARSN_atC, ARSN_atR, ARSNb_atC, ARSNb_atR,
                ARDist_atC, ARDist_atR, ARGroupd_atC, ARGroupd_atR, ARJitter_atC, ARJitter_atR,
                AREvent_atC, AREvent_atR;
            public bool dialneed_ready, meas_ready, slave_is_present, nolossresult, dmm_ready,
                loss_ready, loss1ref_ready, noise_ready, noisepsopho_ready, retloss_ready,
                imped_ready, balance_ready, next_ready, fext_ready, sn_ready, totaldistorsion_ready,
                groupdelay_ready, jitterfreq_ready, eventcounter_ready, totaldistorsionpsopho_ready,
                meas_qualification, dmm_qualification, loss_qualification, noise_qualification,
                retloss_qualification, imped_qualification, balance_qualification,
                next_qualification, fext_qualification, sn_qualification,
                totaldistorsion_qualification, groupdelay_qualification, jitterfreq_qualification,
                eventcounter_qualification, loss_slavesideready, loss1ref_slavesideready,
                noise_slavesideready, noisepsopho_slavesideready, retloss_slavesideready,
                imped_slavesideready, balance_slavesideready, next_slavesideready,
                fext_slavesideready, sn_slavesideready, totaldistorsion_slavesideready,
                groupdelay_slavesideready, jitterfreq_slavesideready, eventcounter_slavesideready,
                totaldistorsionpsopho_slavesideready;
            /// <summary>
            /// "MM/dd/yyyy-HH:mm:ss"
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string startdate, stopdate;
            public long bitratedown, bitrateup;
            public int signallevelM, signallevelS, noiselevelM, noiselevelS, snrM, snrS, eseldb,
                eselfreq, eselidx, vfLossRefM, vfLossRefS, vfNoiseM, vfNoiseS, vfTDCondiToneM,
                vfTDCondiToneS, vfTDPsophNoiseM, vfTDPsophNoiseS, vfJPhaseJittM, vfJPhaseJittS,
                vfJFreqErrM, vfJFreqErrS, vfJFreqM, vfJFreqS, vfJLevelM, vfJLevelS, vfEAmpHitM,
                vfEAmpHitS, vfEPhaseHitM, vfEPhaseHitS, vfEInterrM, vfEInterrS, vfEImpNoiseM,
                vfEImpNoiseS, vfERefLevelM, vfERefLevelS, meastime, vgain;
        }

        //-----------------------------------------------------HARDWARE COMMANDS AND RESULTS
        // A command starts with its marshalled size and its command id; a result with its size and
        // the id of the command it answers (res), mostly followed by the command's sn.

        public enum cmdids
        {
            MeasStop = 1,
        }

        public enum bridgeresstat
        {
            measready = 3,
            overdriven,
        }

        public enum RESCODES
        {
            SLAVERESULTS = 12,
        }

        /// <summary>
        /// slaveresstruct.flag values; AutoSlaveMenu shows 4 as the off-hook state.
        /// </summary>
        public enum SlaveMsgFlags
        {
            HOOKOFF = 4,
        }

        /// <summary>
        /// Plain command: 1 stops the running measurement, 9 asks for inforesstruct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct cmdstruct
        {
            public short size;
            public short cmd;
        }

        /// <summary>
        /// cmd 3: bridge measurement (meas 5 discharges the cable for vgain ms); port 0 master, 1
        /// slave. Answered by bridgeresstruct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct bridgecmdstruct
        {
            public short size;
            public short cmd;
            public short sn;
            public short meas;
            public short volt;
            public short vgain;
            public int cgain;
            public short beep;
            public short port;
        }

        /// <summary>
        /// Status 0 to 2 are usable readings (2 with a warning); bridgeresstat.overdriven stops the
        /// measurement.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct bridgeresstruct
        {
            public short size;
            public short res;
            public short sn;
            public byte status;
            public float a1;
            public float a2;
            public float a3;
            public float b1;
            public float b2;
            public float b3;
            public float c1;
        }

        /// <summary>
        /// cmd 5: command scmd for the slave unit of the given type (0 master or 16 slave, plus 1
        /// Elc30 or 2 ECFL30S).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct bridgeslavecmdstruct
        {
            public short size;
            public short cmd;
            public short sn;
            public short type;
            public short scmd;
            public short stime;
        }

        /// <summary>
        /// Answer of a TALRIVIO35/ELQ200 slave: data holds an inforesstruct, two bytes per item,
        /// low byte first (73 items = the 146 bytes of inforesstruct).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct bridgeslaveresstruct
        {
            public short size;
            public short res;
            public short sn;
            public short flag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 73)]
            public ushort[] data;
        }

        /// <summary>
        /// cmd 20: beep for time ms.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct beepcmdstruct
        {
            public short size;
            public short cmd;
            public short time;
        }

        /// <summary>
        /// cmd 4: bridge self calibration, answered by calresstruct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct calcmdstruct
        {
            public short size;
            public short cmd;
            public short flag;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct calresstruct
        {
            public short size;
            public short res;
            public short flag;
        }

        /// <summary>
        /// Button captions of the service dialog; not exchanged with the hardware.
        /// </summary>
        public struct dialogresstruct
        {
            public char[,] button;
        }

        /// <summary>
        /// Answer of an ECFL30S slave (bridgeslavecmdstruct scmd 12 identity, 13 battery).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ecfl30sinforesstruct
        {
            public short size;
            public short res;
            public short sn;
            public short flag;
            public short swver;
            public short batt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] sernum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public short[] caldate;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct freqlistcmdstruct
        {
            public short size;
            public short cmd;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
            public int[] freq;
        }

        /// <summary>
        /// Graaf method: seven pairs of master and slave readings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct graafresstruct
        {
            public short size;
            public short res;
            public short sn;
            public short flag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
            public short[] mres, sres;
        }

        /// <summary>
        /// Answer to cmdstruct cmd 9: identity, hardware bits, calibration and licence options of
        /// the device; the texts are zero-terminated.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct inforesstruct
        {
            public short size;
            public short res;
            public short version;
            public short hw;
            public short cal;
            public short picver;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] name, sernum, subver, cpucard, bridgecard, levelcard, swver, options;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public short[] caldate;
        }

        /// <summary>
        /// cmd 14: interruption counting, answered by LevelRes.interruptionresstruct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct interruptioncmdstruct
        {
            public short size;
            public short cmd;
            public short sn;
            public short imped;
            public short level;
            public short thr;
            public short tx;
            public short tximped;
        }

        /// <summary>
        /// cmd 8: level measurement, answered by LevelRes.levelresstruct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct levelcmdstruct
        {
            public short size;
            public short cmd;
            public short sn;
            public short meas;
            public short imped;
            public short level;
            public int freq;
            public int step;
            public short num;
            public short smode;
            public short rep;
            public short rxgain;
            public int txfreq;
            public short tximped;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct masterslavecmdstruct
        {
            public short size;
            public short cmd;
            public short sn;
            public short meas;
            public short imped;
            public short level;
            public int freq;
            public int step;
            public short num;
        }

        /// <summary>
        /// Licence option file for the device, answered by optresstruct (flag 0 accepted).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct optcmdstruct
        {
            public short size;
            public short cmd;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] data;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct optresstruct
        {
            public short size;
            public short res;
            public short flag;
        }

        /// <summary>
        /// cmd 15: single-ended loss, answered by LevelRes.selossresstruct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct selosscmdstruct
        {
            public short size;
            public short cmd;
            public short sn;
        }

        /// <summary>
        /// cmd 12: slave mode, answered by slaveresstruct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct slavecmdstruct
        {
            public short size;
            public short cmd;
            public short mode;
            public short comp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] swver;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct slaveresstruct
        {
            public short size;
            public short res;
            public short sn;
            public short flag;
        }

        /// <summary>
        /// cmd 2: TDR trace, answered by TdrRes.tdrresstruct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct tdrcmdstruct
        {
            public short size;
            public short cmd;
            public short sn;
            public short mode;
            public int range;
            public int pulse;
            public int gain;
            public int dg;
            public short la;
            public short slave;
            public short rep;
            public short port;
        }

        /// <summary>
        /// cmd 16: automatic TDR search, answered by autotdrresstruct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct autotdrcmdstruct
        {
            public short size;
            public short cmd;
            public short sn;
            public short mode;
            public short maxdist;
            public short port;
        }

        /// <summary>
        /// One candidate of the automatic TDR search: its settings and the cursor position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AUTTDR
        {
            public int range;
            public int pulse;
            public int gain;
            public int index;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct autotdrresstruct
        {
            public short size;
            public short res;
            public short sn;
            public short num;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public AUTTDR[] data;
        }

        /// <summary>
        /// cmd 19: tone of freq1/freq2 Hz, alternating every time ms (0 continuous).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct tdrtonecmdstruct
        {
            public short size;
            public short cmd;
            public short freq1;
            public short freq2;
            public short time;
            public short port;
        }

        /// <summary>
        /// cmd 10: telephone function func with its data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct telcmdstruct
        {
            public short size;
            public short cmd;
            public short func;
            public short data0;
            public short data1;
            public short data2;
            public short data3;
            public short data4;
            public short data5;
        }
    }

}
