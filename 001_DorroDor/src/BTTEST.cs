/*
 * Provides a password-gated hardware test menu and a Bluetooth scan test that drives a
 * serial-attached radio module. HWTEST asks for a password and, if it matches, opens HWTEST1 as a
 * modal menu. HWTEST1 launches the display, Bluetooth, Wi-Fi and Ethernet tests and toggles the
 * shared var.SERVICE flag. BTTEST opens var.BTComPort and sets the module's control pins. It then
 * resets and configures the module through text commands, runs an inquiry, and parses the reply
 * lines into BTDEVICE entries. These are shown as fixed-width rows in a list box that turns
 * pass-colored when devices are found and fail-colored when none are.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace DorroDor
{
    /// <summary>
    /// Exists only to gate HWTEST1: all of its work happens inside the constructor, so creating it
    /// shows the prompt immediately.
    /// </summary>
    class HWTEST : MeasForm
    {
        public HWTEST()
        {
            Name = "hwtest";
            HeadMenu.Text = txt.GetText(txt.HARDWARETESTSTR);
            Boolean bRes;
            string Password = "";
            GetAsciiData ReadPSW = new GetAsciiData(Password, 16, txt.PASSWORDSTR);
            // Password stays empty unless the prompt reports success, so a cancelled prompt can
            // never match the expected text.
            bRes = ReadPSW.Get();
            if (bRes == true)
            {
                Password = ReadPSW.OutputString;
            }
            ReadPSW = null;
            // Only an exact match opens the menu, which runs modally and blocks here until it
            // closes.
            if (Password == "test1234")
            {
                HWTEST1 test1 = new HWTEST1();
                test1.ShowDialog();
                test1 = null;
            }
            // Runs whether or not the password matched, so this form closes itself once the menu
            // returns or the prompt fails.
            esc_Click(null, null);
        }
    }
    /// <summary>
    /// Hardware test menu; fb2 stays disabled, and every other function button either opens a test
    /// form modally or returns to the caller.
    /// </summary>
    class HWTEST1 : CommonForm
    {
        protected Button servicemodebutton;
        private Label servicemodelabel;

        public HWTEST1()
        {
			Name = "hwtest1";
            HeadMenu.Text = txt.GetText(txt.HARDWARETESTSTR);
			fb1.Enabled = true;
			fb2.Enabled = false;
			fb3.Enabled = true;
			fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = true;
            fb1.Text = txt.GetText(txt.MAINMENUSTR);
            fb1.Click += new EventHandler(fb1_Click);
            fb3.Text = txt.GetText(txt.DISPTESTSTR);
            fb3.Click += new EventHandler(fb3_Click);
            fb4.Text = txt.GetText(txt.BTTESTSTR);
            fb4.Click += new EventHandler(fb4_Click);
            fb5.Text = txt.GetText(txt.WIFITESTSTR);
            fb5.Click += new EventHandler(fb5_Click);
            fb6.Text = txt.GetText(txt.ETHERNETTESTSTR);
            fb6.Click += new EventHandler(fb6_Click);
            // The label shows the current var.SERVICE value as "true" or "false" text, and
            // servicemodebutton_Click keeps that text in step with the flag.
            string ServicemodeStatus = null;
            if (var.SERVICE)
            {
                ServicemodeStatus = "true";
            }
            else
            {
                ServicemodeStatus = "false";
            }
            this.servicemodebutton = CreateTxtButton("service", txt.SERVICEMODESTR, 67, 100, 131, 39, new System.EventHandler(this.servicemodebutton_Click));
            this.servicemodelabel = CreateLabel1("servicemode", 14f, ServicemodeStatus, 0, 218, 108);
            SetLabelSize(this.servicemodelabel);
        }
        void fb1_Click(object sender, EventArgs e)
        {
            // timer1 is disposed before returning Cancel, so its tick cannot fire after the menu
            // is closed.
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        void fb3_Click(object sender, EventArgs e)
        {
            // var.measid is set before the test form is built, so the form can read it during
            // construction and initialisation.
            var.measid = 162;       // DISP
            DISPTEST test1 = new DISPTEST();
            test1.DispMenuInit();            
            test1.ShowDialog();
            test1 = null;
        }
        void fb4_Click(object sender, EventArgs e)
        {
            var.measid = 139;       // BT
            BTTEST test1 = new BTTEST();
            test1.BTMenuInit();
            test1.ShowDialog();
            test1 = null;
        }
        void fb5_Click(object sender, EventArgs e)
        {
            ScanningMenu SMenu = new ScanningMenu(false);
            SMenu.ScanMenuInit(false);
            SMenu.ShowDialog();
            SMenu = null;
        }

        void fb6_Click(object sender, EventArgs e)
        {
            var.measid = 140;       // Ethernet
            ETHERNETTEST test1 = new ETHERNETTEST();
            test1.EthernetMenuInit();
            test1.ShowDialog();
            test1 = null;
        }
        /// <summary>
        /// Flips the shared var.SERVICE flag, which other forms can read, and rewrites the label,
        /// then resizes the label because "true" and "false" differ in length.
        /// </summary>
        void servicemodebutton_Click(object sender, EventArgs e)
        {
            if (var.SERVICE)
            {
                var.SERVICE = false;
                this.servicemodelabel.Text = "false";
            }
            else
            {
                var.SERVICE = true;
                this.servicemodelabel.Text = "true";
            }
            SetLabelSize(this.servicemodelabel);
        }
     }

    /// <summary>
    /// Bluetooth scan test: BTMenuInit builds the controls and schedules the first scan, and fb2
    /// rescans; each scan opens the port, initialises the module, searches, closes the port and
    /// shows the results.
    /// </summary>
    class BTTEST : MeasForm
    {
        /// <summary>
        /// Pin numbers passed to SetPinAltFn and SetPinLevel to configure and drive the module's
        /// control and status lines.
        /// </summary>
        private const int BT_RESET = 126;
        private const int BT_MASTER = 122;
        private const int BT_DISCOVERY = 130;
        private const int BT_CTS = 34;
        private const int BT_RTS = 32;
        private const int BT_BAUD = 124;
        private const int BT_FACTORYDEF = 134;
        private const int BT_STATUS1 = 128;
        private const int BT_STATUS2 = 132;
        private const int BT_STATUS3 = 136;
        /// <summary>
        /// When 1, every sent command and received line is echoed into the list box; when 0, the
        /// PleaseWait window is shown instead.
        /// </summary>
        private int DEBUG;
        /// <summary>
        /// Single byte appended after every command except the one whose bytes equal CMD.
        /// </summary>
        private byte[] LF = { 0x0D };
        private byte[] CMD = { 0x24, 0x24, 0x24 };

        protected Label lHeader;
        protected ListBox ListBox;
        protected System.Windows.Forms.Timer StartTimer;
        /// <summary>
        /// Receive buffer: Parsend clears it and GetData appends to it, so after a send it holds
        /// every reply since that send, which SearchBT then parses directly.
        /// </summary>
        private string BTData;
        /// <summary>
        /// Number of devices to show; Common_Search, SearchBT and GetBTDeviceParams reset or lower
        /// it, and zero selects the fail color.
        /// </summary>
        private int SumDevice;
        private BTDEVICE[] BTDevice;
        private VALUE1[,] Value;
        /// <summary>
        /// Column titles with widths 2, 32 and 0 (0 means the text is not padded), built once when
        /// the class is first used; row cells are padded to these lengths so the columns line up.
        /// </summary>
        private static string[] Header = { (new HEADERSTR("  ", 2)).outstr, (new HEADERSTR(txt.GetText(txt.NAMESTR), 32)).outstr, 
            (new HEADERSTR(txt.GetText(txt.MACADDRESSSTR), 0)).outstr, 
                                        };

        struct HEADERSTR
        {
            public string outstr;
            /// <summary>
            /// Example: ("ab", 4) gives "ab  ", ("abcdef", 4) gives "abcd", and any text with 0 is
            /// returned unchanged.
            /// </summary>
            public HEADERSTR(string instr, int inmaxlen)
            {
                if (inmaxlen == 0)
                {
                    this.outstr = instr;
                    return;
                }
                if (inmaxlen < instr.Length)
                {
                    this.outstr = instr.Substring(0, inmaxlen);
                    return;
                }
                this.outstr = instr;
                for (int i = instr.Length; i < inmaxlen; i++)
                {
                    this.outstr = this.outstr + " ";
                }
            }
        }

        struct VALUE1
        {
            public string valuestr;
            public string printvaluestr;
            public int value;
            /// <summary>
            /// value is the text parsed as a 16-bit integer, or int.MinValue when the text is not a
            /// number, such as a device name or MAC address.
            /// </summary>
            public VALUE1(string instr, int index)
            {
                this.valuestr = instr;
                try { this.value = Int16.Parse(instr); }
                catch { this.value = int.MinValue; }
                this.printvaluestr = this.valuestr;
                // An index of -1 skips padding, and ScanInfo uses it for names that are already
                // cut to the full column width.
                if (index >= 0)
                {
                    while (this.printvaluestr.Length < BTTEST.Header[index].Length)
                    {
                        this.printvaluestr = this.printvaluestr + " ";
                    }
                }
            }
        }

        struct BTDEVICE
        {
            public string InputString;
            public string MacAddress1;
            public string MacAddress2;
            public string DeviceName;
            public string Other;
        }

		/// <summary>
		/// All function buttons start disabled; fb2 becomes the scan button but stays disabled
		/// until Common_Search finishes its first run.
		/// </summary>
		public BTTEST()
		{
            Name = "BTTest";
            fb1.Enabled = false;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            startstopButton.Visible = false;
            helpButton.Visible = false;
            DisableInfo();
            fb2.Text = txt.GetText(txt.SCANSTR); 
            fb2.Click += new System.EventHandler(fb2_Click);
            fb2.Enabled = false;
		}

		/// <summary>
		/// Must be called before ShowDialog: it creates lHeader and ListBox, which later methods
		/// use unchecked, and starts the timer that runs the first scan.
		/// </summary>
		public void BTMenuInit()
		{          
            HeadMenu.Text = txt.GetText(txt.BTTESTSTR);
            HeadInit();
            this.lHeader = new Label();
            this.lHeader.Location = new System.Drawing.Point(20, 50);
            this.lHeader.Size = new System.Drawing.Size(startstopButton.Left - 40, 20);
            this.lHeader.BackColor = Const.HEADBGCOLOR;
            this.lHeader.ForeColor = Const.HEADFONTCOLOR;
            this.lHeader.Font = new System.Drawing.Font("Courier New", 12.0f, System.Drawing.FontStyle.Regular);
            this.lHeader.Text = "";
            this.Controls.Add(this.lHeader);
            this.ListBox = new ListBox();
            this.ListBox.Location = new System.Drawing.Point(20, 70);
            this.ListBox.Size = new System.Drawing.Size(escButton.Left - 40, fb1.Top - 65);
            this.ListBox.BackColor = Const.HEADBGCOLOR;
            this.ListBox.ForeColor = Const.HEADFONTCOLOR;
            this.ListBox.Font = new System.Drawing.Font("Courier New", 12.0f, System.Drawing.FontStyle.Regular);
            ListBox.Items.Clear();
            this.Controls.Add(this.ListBox);
            // The one-second delay lets the dialog appear before the first scan blocks the UI
            // thread.
            StartTimer = new System.Windows.Forms.Timer();
            StartTimer.Tick += new System.EventHandler(this.StartTimer_Tick);
            StartTimer.Interval = 1000;
            StartTimer.Enabled = true;
            // Both controls stay hidden until Common_Search fills them.
            this.lHeader.Visible = false;
            this.ListBox.Visible = false;
            Application.DoEvents();
        }
        void StartTimer_Tick(object sender, EventArgs e)
        {
            // The timer is disposed on its first tick, so the automatic scan runs only once and
            // fb2 handles later scans.
            StartTimer.Dispose();
            StartTimer = null;
            Common_Search();
        }
        void fb2_Click(object sender, EventArgs e)
        {
            ListBox.Items.Clear();
            this.lHeader.BackColor = Const.HEADBGCOLOR;
            this.ListBox.BackColor = Const.HEADBGCOLOR;
            Application.DoEvents();
            Common_Search();
            // Common_Search already makes the list visible; this repeats that step only when DEBUG
            // is 0.
            if (DEBUG == 0)
            {
                this.ListBox.Visible = true;
            }
        }
        /// <summary>
        /// Runs a whole scan on the UI thread and relies on Application.DoEvents to repaint; the
        /// buttons stay disabled throughout, so no second scan can start while one is running.
        /// </summary>
        private void Common_Search()
        {
            PleaseWait Wait = null;
            SumDevice = 0;
            if (DEBUG == 0)
            {
                Wait = new PleaseWait(txt.GetText(txt.SCANSTR));
                Wait.Visible = true;
            }
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            escButton.Enabled = false;
            fb2.Enabled = false;
            this.lHeader.Visible = false;
            // In debug mode the list stays visible so the command traffic can be watched live.
            if (DEBUG == 1)
            {
                this.ListBox.Visible = true;
            }
            else
            {
                this.ListBox.Visible = false;
            }
            Application.DoEvents();
            BT_InitCom();
            if (InitBT())
            {
                SearchBT();
            }
            // The port is closed even when InitBT fails, so BT_InitCom can open a new one on the
            // next scan.
            var.BTComPort.Close();
            this.lHeader.Text = " " + Header[0] + "  " + Header[1] + "  " + Header[2];
            this.lHeader.Visible = true;
            this.ListBox.Visible = true;
            // With zero devices the list stays empty and only the header is shown.
            if (SumDevice != 0)
            {
                ScanInfo();
            }
            prnscrButton.Enabled = true;
            helpButton.Enabled = true;
            escButton.Enabled = true;
            fb2.Enabled = true;
            if (Wait != null)
            {
                Wait.Visible = false;
            }
            Wait = null;
            // The result color depends only on the device count: zero gives COLORFAIL and anything
            // else gives COLORPASS.
            if (SumDevice == 0)
            {
                this.lHeader.BackColor = Const.COLORFAIL;
                this.ListBox.BackColor = Const.COLORFAIL;
            }
            else
            {
                this.lHeader.BackColor = Const.COLORPASS;
                this.ListBox.BackColor = Const.COLORPASS;
        }
            Application.DoEvents();
        }
        private void BT_InitCom()
        {
            // A new port object is created and opened on every scan and stored in the shared
            // var.BTComPort, which all send and receive helpers use.
            var.BTComPort = new SerialPort("COM2", 115200, Parity.None, 8, StopBits.One);
            var.BTComPort.ReadTimeout = -1;
            var.BTComPort.WriteTimeout = -1;
            var.BTComPort.ReadBufferSize = 131072;
            var.BTComPort.WriteBufferSize = 131072;
            var.BTComPort.NewLine = "\n";
            var.BTComPort.DtrEnable = false;
            var.BTComPort.RtsEnable = false;
            var.BTComPort.Handshake = Handshake.None;
            var.BTComPort.Open();
        }

        /// <summary>
        /// Returns false at the first step whose expected reply does not arrive, and that makes
        /// Common_Search skip the search.
        /// </summary>
        private Boolean InitBT()
        {
            // Each control pin has its function set and most are driven to 0 while BT_RESET is
            // held low; raising BT_RESET after that and waiting one second gives the module time
            // to start.
            SetPinAltFn(BT_RESET, -1, true);
            SetPinLevel(BT_RESET, 0);
            SetPinAltFn(BT_MASTER, -1, true);
            SetPinLevel(BT_MASTER, 0);
            SetPinAltFn(BT_CTS, -1, true);
            SetPinLevel(BT_CTS, 0);
            SetPinAltFn(BT_RTS, -1, false);
            SetPinAltFn(BT_DISCOVERY, -1, true);
            SetPinLevel(BT_DISCOVERY, 0);
            SetPinAltFn(BT_BAUD, -1, true);
            SetPinLevel(BT_BAUD, 0);
            SetPinAltFn(BT_FACTORYDEF, -1, true);
            SetPinLevel(BT_FACTORYDEF, 0);
            SetPinAltFn(BT_STATUS1, -1, false);
            SetPinAltFn(BT_STATUS2, -1, false);
            SetPinAltFn(BT_STATUS3, -1, false);
            SetPinLevel(BT_RESET, 1);
            Thread.Sleep(1000);
            if (!ResetBT())
            {
                return false;
            }
            if (!StartCommandMode())
            {
                return false;
            }
            // Each setting must be answered with its expected text within 2 seconds of the last
            // received data, or initialisation stops.
            Parsend("SF,1");
            if (Parrec("AOK", 2000) == 0)
            {
                return false;
            }
            Parsend("SM,1");
            if (Parrec("AOK", 2000) == 0)
            {
                return false;
            }
            Parsend("J");
            if (Parrec("Pin Hidden", 2000) == 0)
            {
                return false;
            }
            Parsend("S~,0");
            if (Parrec("AOK", 2000) == 0)
            {
                return false;
            }
            // The settings are followed by a reboot, and the final one-second wait lets the module
            // restart before SearchBT sends further commands.
            Parsend("R,1");
            Thread.Sleep(100);
            if (Parrec("Reboot", 2000) == 0)
            {
                return false;
            }
            Thread.Sleep(1000);
            return true;
        }

        /// <summary>
        /// Enters command mode and reboots the module, then waits 500 ms both before and after
        /// checking for the reboot reply.
        /// </summary>
        private Boolean ResetBT()
        {
            if (!StartCommandMode())
            {
                return false;
            }
            Parsend("R,1");
            Thread.Sleep(500);
            if (Parrec("Reboot", 2000) == 0)
            {
                return false;
            }
            Thread.Sleep(500);
            return true;
        }

        /// <summary>
        /// First tries to enter command mode directly; if "CMD" does not come back, it sends "---"
        /// up to twice until "END" is seen and then tries "$$$" once more.
        /// </summary>
        private Boolean StartCommandMode()
        {
            Parsend("$$$");
            if (Parrec("CMD", 2000) == 0)
            {
                Parsend("---");
                if (Parrec("END", 2000) == 0)
                {
                    Parsend("---");
                    if (Parrec("END", 2000) == 0)
                    {
                        return false;
                    }
                }
                Parsend("$$$");
                if (Parrec("CMD", 2000) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The reply is waited for but not checked, so this never reports failure.
        /// </summary>
        private void StopCommandMode()
        {
            Parsend("---");
            Parrec("END", 2000);
        }

        /// <summary>
        /// Clearing BTData here means each reply check only sees text received after this command.
        /// </summary>
        private void Parsend(string data)
        {
            BTData = "";
            byte[] d = Encoding.UTF8.GetBytes(data.ToCharArray());
            // A string whose bytes equal CMD is written without the terminator byte, and any other
            // string gets the single byte in LF appended.
            if (Enumerable.SequenceEqual(d, CMD))
            {
                var.BTComPort.Write(CMD, 0, CMD.Length);
            }
            else
            {
                var.BTComPort.Write(d, 0, d.Length);
                var.BTComPort.Write(LF, 0, 1);
            }
            if (DEBUG == 1)
            {
                AddListBox(">> " + data);
            }
        }

        /// <summary>
        /// Returns 1 when str appears in the received text and 0 on timeout; the timeout counts
        /// from the last received data and not from the call, so a module that keeps sending can
        /// extend the wait.
        /// </summary>
        private int Parrec(string str, long Timo)
        {
            long EndTime = getTimeinMilliSec() + (long)Timo;
            string ConcDATA = "";
            do
            {
                HeadInit();
                if (getTimeinMilliSec() < EndTime)
                {
                    if (GetData() != 0)
                    {
                        ConcDATA = ConcDATA + BTData;
                        if (ConcDATA.Contains(str))
                        {
                            return 1;
                        }
                        // Any incoming data that does not yet match restarts the Timo window.
                        EndTime = getTimeinMilliSec() + (long)Timo;
                    }
                }
                else break;
            } while (true);
            return 0;
        }

        /// <summary>
        /// Same idle-timeout wait as the single-string overload, but it returns 1 for str1, 2 for
        /// str2 and 0 on timeout; str1 is checked first when both are present.
        /// </summary>
        private int Parrec(string str1, string str2, long Timo)
        {
            long EndTime = getTimeinMilliSec() + (long)Timo;
            string ConcDATA = "";
            do
            {
                HeadInit();
                if (getTimeinMilliSec() < EndTime)
                {
                    if (GetData() != 0)
                    {
                        ConcDATA = ConcDATA + BTData;
                        if (ConcDATA.Contains(str1))
                        {
                            return 1;
                        }
                        if (ConcDATA.Contains(str2))
                        {
                            return 2;
                        }
                        EndTime = getTimeinMilliSec() + (long)Timo;
                    }
                }
                else break;
            } while (true);
            return 0;
        }

        /// <summary>
        /// Returns the number of characters read in this call (0 when nothing is waiting) and adds
        /// them to BTData.
        /// </summary>
        private int GetData()
        {
            string chunk;
            // Mono's ReadExisting blocks (ReadTimeout is infinite here) when nothing is waiting.
            chunk = var.BTComPort.BytesToRead > 0 ? var.BTComPort.ReadExisting() : "";
            if (chunk.Length != 0)
            {     
                BTData = BTData + chunk;
                if (DEBUG == 1)
                {
                    // Splits only complete lines ending in "\r\n" for the debug echo; BTData
                    // itself is left whole.
                    string subStr = BTData;
                    while (true)
                    {
                        int pos = subStr.IndexOf("\r\n");
                        if (pos == -1)
                        {
                            break;
                        }
                        AddListBox("<< " + subStr.Substring(0, pos));
                        subStr = subStr.Substring(pos + 2);
                    }
               }
            }
            return chunk.Length;
        }

        /// <summary>
        /// Setting the last index and then -1 scrolls the list to the newest line without leaving
        /// it highlighted, and focus goes back to the scan button.
        /// </summary>
        private void AddListBox(string str)
        {
            HeadInit();
            ListBox.Items.Add(str);
            this.ListBox.SelectedIndex = ListBox.Items.Count - 1;
            this.ListBox.SelectedIndex = -1;
            fb2.Focus();
        }
        
        /// <summary>
        /// Milliseconds since the Unix epoch in UTC; callers only compare these values against
        /// deadlines.
        /// </summary>
        private long getTimeinMilliSec()
        {
            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return (long)(DateTime.UtcNow - date).TotalMilliseconds;
        }

        /// <summary>
        /// Sets BT_MASTER and BT_DISCOVERY to 1, sends the inquiry and waits up to 20 s of silence
        /// for either result text; if neither appears, SumDevice stays 0, and the module leaves
        /// command mode in every case.
        /// </summary>
        private void SearchBT()
        {
            string Device_None = "No Devices Found";
            string Device_Found = "Found ";
            string DeviceNumber = "";
            SumDevice = 0;
            SetPinLevel(BT_MASTER, 1);
            SetPinLevel(BT_DISCOVERY, 1);
            if (StartCommandMode())
            {
                Parsend("I");
                if (Parrec(Device_None, Device_Found, 20000) == 2)
                {
                    // index points just past "Found ", for example at '3' in "Found 3\r\n".
                    int index = BTData.IndexOf(Device_Found) + Device_Found.Length;
                    // Waits until the count line is complete before reading it.
                    while (BTData.IndexOf("\r\n", index) == -1 && Parrec("\r\n", 2000) != 0)
                    {
                    }
                    // Takes the digits that follow: for "Found 12\r\n" DeviceNumber becomes "12"
                    // and index stops at '\r'.
                    while (index < BTData.Length && Char.IsNumber(BTData[index]))
                    {
                        DeviceNumber = DeviceNumber + BTData[index++];
                    }
                    // Parsing goes ahead only if a count was read and its line is complete; BTData
                    // is then trimmed to begin at that line ending.
                    if (DeviceNumber.Length != 0 && BTData.IndexOf("\r\n", index) != -1)
                    {
                        SumDevice = Int16.Parse(DeviceNumber);
                        BTData = BTData.Substring(index);
                        GetBTDeviceParams();
                    }
                }
            }
            StopCommandMode();
        }

        /// <summary>
        /// Collects the result lines that end before "Inquiry Done\r\n" and parses each one;
        /// SumDevice is reduced to the number of lines actually read, so a count of 3 with 2 lines
        /// gives 2.
        /// </summary>
        private void GetBTDeviceParams()
        {
            string str1 = "Inquiry Done\r\n";
            BTDevice = new BTDEVICE[SumDevice];
            // Trimmed so the lines collected here start after the count line.
            BTData = BTData.Substring(BTData.IndexOf("\r\n") + 2);
            // The closing marker may already be in BTData; if not, it waits up to 10 s of silence
            // for it, and if it still has not come, no devices are shown.
            if (!BTData.Contains(str1) && Parrec(str1, 10000) == 0)
            {
                SumDevice = 0;
                return;
            }
            BTData = BTData.Substring(0, BTData.IndexOf(str1));
            // The loop has no upper bound and stops only when no "\r\n" is left, so each complete
            // line before the marker becomes one device entry.
            for (int i = 0; ; i++)
            {
                int pos = BTData.IndexOf("\r\n");
                if (pos == -1)
                {
                    SumDevice = Math.Min(SumDevice, i);
                    return;
                }
                BTDevice[i].InputString = BTData.Substring(0, pos);
                BTData = BTData.Substring(pos + 2);
                Feldolg(i);
            }
        }

        /// <summary>
        /// Expects a line of at least 12 hex characters before the first comma, then a name, a
        /// comma and the remaining field. For example, "00066666CC77,my test btPort,1f00" gives
        /// MacAddress1 "00066666CC77", MacAddress2 "00:06:66:66:CC:77", DeviceName "my test btPort"
        /// and Other "1f00".
        /// </summary>
        private void Feldolg(int index)
        {                        // 00066666CC77,my test btPort,1f00
            int pos;
            string str1 = BTDevice[index].InputString;
            pos = str1.IndexOf(',');
            BTDevice[index].MacAddress1 = str1.Substring(0, pos);
            // The colon form is built from the first 12 characters in pairs, whatever the length
            // of MacAddress1.
            BTDevice[index].MacAddress2 = str1.Substring(0, 2) + ":" + str1.Substring(2, 2) + ":" + str1.Substring(4, 2) + ":" +
                                                                    str1.Substring(6, 2) + ":" + str1.Substring(8, 2) + ":" + str1.Substring(10, 2);
            str1 = str1.Substring(pos + 1);
            pos = str1.IndexOf(',');
            BTDevice[index].DeviceName = str1.Substring(0, pos);
            BTDevice[index].Other = str1.Substring(pos + 1);
        }

        /// <summary>
        /// Builds one padded row per device in the same column layout as lHeader; Value keeps the
        /// cells for the rows on screen.
        /// </summary>
        private void ScanInfo()
        {
            this.ListBox.Items.Clear();
            this.ListBox.Visible = true;
            Value = new VALUE1[SumDevice, BTTEST.Header.GetLength(0)];
            for (int i = 0; i < SumDevice; i++)
            {
                // Row numbers start at 1 and are padded to two characters, so 1 becomes "1 ".
                Value[i, 0] = new VALUE1((i + 1).ToString(), 0);
                if (BTDevice[i].DeviceName.Length > Header[1].Length)
                {
                    // With a 32-character column, a longer name becomes its first 29 characters
                    // plus "...", which is exactly 32 characters, so padding is skipped with index
                    // -1.
                    BTDevice[i].DeviceName = BTDevice[i].DeviceName.Substring(0, Header[1].Length - 3) + "...";
                    Value[i, 1] = new VALUE1(BTDevice[i].DeviceName, -1);
                }
                else
                {
                    Value[i, 1] = new VALUE1(BTDevice[i].DeviceName, 1);
                }
                // The MAC cell is padded to the length of the untruncated MAC address title.
                Value[i, 2] = new VALUE1(BTDevice[i].MacAddress2, 1);       // 00:06:66:66:CC:77
                AddListBox(" " + Value[i, 0].printvaluestr
                    + "  " + Value[i, 1].printvaluestr + "  " + Value[i, 2].printvaluestr);
            }
        }
    }
}
