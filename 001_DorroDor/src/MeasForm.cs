using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
    /// <summary>
    /// Derived measurement forms plug in through the virtual members: startstop_Click is empty,
    /// SaveResultBin and SaveSetupBin return false, and SaveSetup, MeasStop, the click handlers and
    /// the timer handlers can all be replaced.
    /// </summary>
    class MeasForm : CommonForm
    {
        /// <summary>
        /// First block of the file header written by SaveCommon and read by LoadCommon. ByValTStr
        /// with SizeConst gives each string a fixed width in the marshalled struct, so every file
        /// has the same header length and the offsets LoadCommon adds up stay valid.
        /// </summary>
        protected struct MeasStp1Struct {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string MeasId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string date;
        }
        /// <summary>
        /// Second header block, filled in SaveCommon from var.statusstr and var.slavestatusstr. The
        /// field order and the SizeConst widths are the file layout: changing either shifts every
        /// later byte, and files written with the present layout would no longer load through
        /// LoadCommon.
        /// </summary>
        protected struct MeasStp2Struct {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string operatorname;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string resfilename;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string sernum;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string subver;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string swver;
        public short slavetype;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string slavesernum;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string slaveswvertxt;
        public short slaveswver;
        }
        /// <summary>
        /// Targets of LoadCommon. Because they are static, the header read last stays available to
        /// every MeasForm instance and outlives the form that loaded it.
        /// </summary>
        protected static MeasStp1Struct LMSetup1 = new MeasStp1Struct();
        protected static MeasStp2Struct LMSetup2 = new MeasStp2Struct();
        protected static bool slaveinfo_is_ready = false;
        protected static bool masterinfo_is_ready = false;
        /// <summary>
        /// Per-instance header that SaveCommon fills and writes; its date field is set only by
        /// RefreshMSetup.
        /// </summary>
        protected MeasStp1Struct MSetup1 = new MeasStp1Struct();
        protected MeasStp2Struct MSetup2 = new MeasStp2Struct();
        /// <summary>
        /// Upper limits for displayMohm (ISOMAX, or ISOMAXS when var.SERVICE is set) and
        /// displayMohmP (ISOMAXP or ISOMAXPS). A value above the limit is shown as "&gt; " plus the
        /// limit divided by 1000, followed by the txt.GOHMSTR text; for example, 1025 gives "&gt;
        /// 1".
        /// </summary>
        protected const float ISOMAX = 1025.0F;
        protected const float ISOMAXS = 50000.0F;
        protected const float ISOMAXP = 10400.0F;
        protected const float ISOMAXPS = 300000.0F;
        protected const float SLAVECAPAC = 0.5F;
        protected const float SLAVECAPACG = 0.5F;
        protected const float BADTGD = 1.0F;
        protected const float CAPMIN = 0.5F;
        protected const float CAPMAX = 20000.0F;
        /// <summary>
        /// LOOPMAX caps displayohm and displayohmperkm in CSV output and is the displayohm ceiling
        /// in normal mode; LOOPMAXS replaces it in displayohm when var.SERVICE is set.
        /// </summary>
        protected const float LOOPMIN = 0.5F;
        protected const float LOOPMAX = 10300.0F;
        protected const float LOOPMAXS = 70300.0F;
        /// <summary>
        /// Right-hand button column: every button sits at X 671 and is 97 by 39 pixels, rows 1 to 4
        /// are 43 pixels apart, and row 5 holds start/stop lower down. Save and info share row 1
        /// and both start hidden; ReadyMeas shows save and EnableInfo shows info.
        /// </summary>
        private const int LefButtonsX = 671;
        private const int LefButtonsY1 = 53;
        private const int LefButtonsY2 = 96;
        private const int LefButtonsY3 = 139;
        private const int LefButtonsY4 = 182;
        private const int LefButtonsY5 = 389;
        private const int LefButtonsXX = 97;
        private const int LefButtonsYY = 39;
        protected byte[] measresbuf = new byte[4096];
        /// <summary>
        /// Command block for the measurement side. The constructor stores its marshalled size in
        /// its size field, and MeasStop sends it with cmd 1.
        /// </summary>
        protected CommonForm.cmdstruct MeasCmd = new CommonForm.cmdstruct();
        /// <summary>
        /// Shared by all instances and rewritten field by field in senddial. Fields that a branch
        /// does not set keep the values of the previous command; for example, a pulse digit leaves
        /// data4 and data5 as the last tone digit set them.
        /// </summary>
        public static CommonForm.telcmdstruct TelCmd = new CommonForm.telcmdstruct();
        /// <summary>
        /// Device info blocks whose arrays are allocated in the constructor (16 bytes each, with
        /// caldate as three Int16 values), so they have fixed lengths before any use.
        /// </summary>
        protected CommonForm.inforesstruct MasterDevInfo = new CommonForm.inforesstruct();
        protected CommonForm.inforesstruct SlaveDevInfo = new CommonForm.inforesstruct();
        protected Button saveButton;
        protected Button infoButton;
        protected Button prnscrButton;
        protected Button helpButton;
        protected Button escButton;
        protected Button startstopButton;
        protected BmButton ArrowUpButton;
        protected BmButton ArrowDownButton;
        protected BmButton ArrowLeftButton;
        protected BmButton ArrowRightButton;
        /// <summary>
        /// ValidRes and ResultNotSaved are raised together by ReadyMeas when the save button is
        /// enabled. SaveWarn asks only while both are true, and a successful SaveResult clears
        /// ResultNotSaved.
        /// </summary>
        protected bool ValidRes = false;
        /// <summary>
        /// esc_Click stops the measurement only while this is true; MeasStop and ReadyMeas clear
        /// it.
        /// </summary>
        protected bool MeasRunning = false;
        /// <summary>
        /// One-second countdown: RestTimer_ON loads RestTime and shows RestTimeLabel, each tick
        /// lowers RestTime, and RestTimer_OFF hides the label.
        /// </summary>
        protected System.Windows.Forms.Timer RestTimer;
        protected int RestTime = 0;
        protected Label RestTimeLabel;
        protected bool ResultNotSaved = false;
        /// <summary>
        /// Window handle and wParam used by SendWMessage; both stay IntPtr.Zero until a caller sets
        /// them.
        /// </summary>
        public IntPtr TargetWindow;
        public IntPtr SourceID;

        /// <summary>
        /// Builds every control in code. The arrow buttons start hidden and disabled and are not in
        /// the Controls.Add list below, and infoButton appears only when var.dir_type is 0.
        /// EnableInfo is virtual, so a derived override runs here before the derived constructor
        /// body has run.
        /// </summary>
        public MeasForm()
        {
            saveButton = new Button();
            infoButton = new Button();
            prnscrButton = new Button();
            helpButton = new Button();
            escButton = new Button();
            startstopButton = new Button();
            // Save starts hidden; ReadyMeas shows it once a result exists, provided the button is
            // enabled.
            this.saveButton.Location = new System.Drawing.Point(LefButtonsX, LefButtonsY1);
            this.saveButton.Name = "savebutton";
            this.saveButton.Size = new System.Drawing.Size(LefButtonsXX, LefButtonsYY);
            this.saveButton.BackColor = Const.FBUTTONCOLOR;
            this.saveButton.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
            this.saveButton.Text = txt.GetText(txt.SAVESTR);
            this.saveButton.Visible = false;
            // Same position as saveButton, so both occupy row 1.
            this.infoButton.Location = new System.Drawing.Point(LefButtonsX, LefButtonsY1);
            this.infoButton.Name = "infobutton";
            this.infoButton.Size = new System.Drawing.Size(LefButtonsXX, LefButtonsYY);
            this.infoButton.BackColor = Const.FBUTTONCOLOR;
            this.infoButton.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
            this.infoButton.Text = txt.GetText(txt.INFOSTR);
            this.infoButton.Visible = false;
            this.prnscrButton.Location = new System.Drawing.Point(LefButtonsX, LefButtonsY2);
            this.prnscrButton.Name = "prnscrbutton";
            this.prnscrButton.Size = new System.Drawing.Size(LefButtonsXX, LefButtonsYY);
            this.prnscrButton.BackColor = Const.FBUTTONCOLOR;
            this.prnscrButton.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
            this.prnscrButton.Text = txt.GetText(txt.PRINTSCRSTR);
            this.helpButton.Location = new System.Drawing.Point(LefButtonsX, LefButtonsY3);
            this.helpButton.Name = "helpbutton";
            this.helpButton.Size = new System.Drawing.Size(LefButtonsXX, LefButtonsYY);
            this.helpButton.BackColor = Const.FBUTTONCOLOR;
            this.helpButton.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
            this.helpButton.Text = txt.GetText(txt.QUESTIONSTR);
            this.escButton.Location = new System.Drawing.Point(LefButtonsX, LefButtonsY4);
            this.escButton.Name = "escbutton";
            this.escButton.Size = new System.Drawing.Size(LefButtonsXX, LefButtonsYY);
            this.escButton.BackColor = Const.FBUTTONCOLOR;
            this.escButton.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
            this.escButton.Text = txt.GetText(txt.ESCSTR);
            this.startstopButton.Location = new System.Drawing.Point(LefButtonsX, LefButtonsY5);
            this.startstopButton.Name = "startstopbutton";
            this.startstopButton.Size = new System.Drawing.Size(LefButtonsXX, LefButtonsYY);
            this.startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            this.startstopButton.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Regular);
            this.startstopButton.Text = txt.GetText(txt.STARTSTOPSTR);
            // Arrow buttons form a cross: up and down at X 697, left at 652 and right at 742, with
            // rows 40 pixels apart starting at Y 246.
            this.ArrowUpButton = CreateBmButton(697, 246, null, null);
            this.ArrowLeftButton = CreateBmButton(652, 286, null, null);
            this.ArrowRightButton = CreateBmButton(742, 286, null, null);
            this.ArrowDownButton = CreateBmButton(697, 326, null, null);
            this.ArrowUpButton.Name = "arrowupbutton";
            this.ArrowUpButton.Size = new System.Drawing.Size(45, LefButtonsYY);
            this.ArrowUpButton.BackColor = Const.FBUTTONCOLOR;
            this.ArrowUpButton.ForeColor = Const.BLACKLINECOLOR;
            this.ArrowUpButton.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Bold);
            // Each arrow's caption is a single arrowhead character.
            char c = '˄';
            this.ArrowUpButton.Text = c.ToString();
            this.ArrowUpButton.Visible = false;
            this.ArrowUpButton.Enabled = false;
            this.ArrowLeftButton.Name = "arrowupbutton";
            this.ArrowLeftButton.Size = new System.Drawing.Size(45, LefButtonsYY);
            this.ArrowLeftButton.BackColor = Const.FBUTTONCOLOR;
            this.ArrowLeftButton.ForeColor = Const.BLACKLINECOLOR;
            this.ArrowLeftButton.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Bold);
            c = '˂';
            this.ArrowLeftButton.Text = c.ToString();
            this.ArrowLeftButton.Visible = false;
            this.ArrowLeftButton.Enabled = false;
            this.ArrowRightButton.Name = "arrowupbutton";
            this.ArrowRightButton.Size = new System.Drawing.Size(45, LefButtonsYY);
            this.ArrowRightButton.BackColor = Const.FBUTTONCOLOR;
            this.ArrowRightButton.ForeColor = Const.BLACKLINECOLOR;
            this.ArrowRightButton.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Bold);
            c = '˃';
            this.ArrowRightButton.Text = c.ToString();
            this.ArrowRightButton.Visible = false;
            this.ArrowRightButton.Enabled = false;
            this.ArrowDownButton.Name = "arrowupbutton";
            this.ArrowDownButton.Size = new System.Drawing.Size(45, LefButtonsYY);
            this.ArrowDownButton.BackColor = Const.FBUTTONCOLOR;
            this.ArrowDownButton.ForeColor = Const.BLACKLINECOLOR;
            this.ArrowDownButton.Font = new System.Drawing.Font("Tahoma", 14F, FontStyle.Bold);
            c = '˅';
            this.ArrowDownButton.Text = c.ToString();
            this.ArrowDownButton.Visible = false;
            this.ArrowDownButton.Enabled = false;

            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.infoButton);
            this.Controls.Add(this.prnscrButton);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.escButton);
            this.Controls.Add(this.startstopButton);
            // Stores the marshalled byte size of MeasCmd in its own size field; it is computed
            // once here because the struct layout does not change between commands.
            MeasCmd.size = (Int16)(Marshal.SizeOf(MeasCmd));
            this.escButton.Click += new EventHandler(esc_Click);
            this.startstopButton.Click += new EventHandler(startstop_Click);
            this.helpButton.Click += new EventHandler(help_Click);
            this.prnscrButton.Click += new EventHandler(prnscr_Click);
            this.saveButton.Click += new EventHandler(save_Click);
            this.infoButton.Click += new EventHandler(info_Click);
            // An interval of 1000 ms makes each tick one second of the countdown shown in
            // RestTimeLabel.
            RestTimer = new System.Windows.Forms.Timer();
            RestTimer.Interval = 1000;
            RestTimer.Tick += new System.EventHandler(RestTimer_Tick);
            RestTimer.Enabled = false;
            // Created with one space as placeholder text; RestTimer_ON moves the label and sets
            // its real text.
            RestTimeLabel = CreateLabel1("rtl2", 14F, " ", 1, 336, 334);
            RestTimeLabel.Visible = false;
            // One-shot delay: DelayTimer stores an Interval of 0 as 0 while the underlying timer
            // gets 1 ms, and Delay_Tick disables the timer on its first tick.
            Delay = new DelayTimer();
            Delay.Interval = 0;
            Delay.Tick += new System.EventHandler(Delay_Tick);
            Delay.Enabled = false;
            // Allocating the arrays here gives the device info structs 16-byte fields and a
            // three-entry caldate from the start.
            MasterDevInfo.name = new byte[16];
            MasterDevInfo.sernum = new byte[16];
            MasterDevInfo.subver = new byte[16];
            MasterDevInfo.cpucard = new byte[16];
            MasterDevInfo.bridgecard = new byte[16];
            MasterDevInfo.levelcard = new byte[16];
            MasterDevInfo.options = new byte[16];
            MasterDevInfo.caldate = new Int16[3];
            SlaveDevInfo.name = new byte[16];
            SlaveDevInfo.sernum = new byte[16];
            SlaveDevInfo.subver = new byte[16];
            SlaveDevInfo.cpucard = new byte[16];
            SlaveDevInfo.bridgecard = new byte[16];
            SlaveDevInfo.levelcard = new byte[16];
            SlaveDevInfo.options = new byte[16];
            SlaveDevInfo.caldate = new Int16[3];
            // The info button is shown only when var.dir_type is 0; otherwise it stays hidden as
            // set above.
            if (var.dir_type == 0) EnableInfo();
            // Each form starts with slave type 0; ClearSlavePar resets the remaining slave fields.
            var.slavestatusstr.slavetype = 0;
        }
        ~MeasForm() { }

        /// <summary>
        /// Posts message 32769 to TargetWindow with SourceID as wParam and p1 as lParam.
        /// PostMessage queues the message and returns without waiting for the target to handle it.
        /// ReadyMeas uses this to pass a non-zero measurement counter.
        /// </summary>
        public void SendWMessage(int p1)
        {
            Microsoft.WindowsCE.Forms.Message m = Microsoft.WindowsCE.Forms.Message.Create(TargetWindow, 32769, SourceID, (IntPtr)p1);
            MessageWindow.PostMessage(ref m);
        }

        /// <summary>
        /// Default display form: format 0.
        /// </summary>
        public string displayohm(float r)
        {
            return displayohm(r, 0);
        }
        /// <summary>
        /// A csv value of true selects format 4, the exponent form used for CSV output; false gives
        /// format 0.
        /// </summary>
        public string displayohm(float r, bool csv)
        {
            if (csv) return displayohm(r, 4);
            else return displayohm(r, 0);
        }
        /// <summary>
        /// Format is a bit set: 4 selects exponent notation, 1 adds decimal places, and 2 trims
        /// spaces and the = &lt; &gt; signs from both ends. In the normal path, values below 1000
        /// are shown with the txt.OHMSTR text and larger ones are divided by 1000 with the
        /// txt.KOHMSTR text. For example, r 12.34 gives "= 12.3 " and r 2500 gives "= 2.500 ".
        /// </summary>
        public string displayohm(float r, int format)
        {
            string str;
            float loopmax = LOOPMAX;
            if ((format & 4) != 0)
            {
                // Negative readings are clamped to 0 before formatting. At or above LOOPMAX the
                // limit itself is printed: 10300 with "0.0e-0" gives "1.0e4". The "e-0" part shows
                // a minus only for negative exponents, so r 0.5 gives "5.000e-1".
                if (r < 0.0) r = 0.0F;
                if (r >= LOOPMAX) str = LOOPMAX.ToString("0.0e-0");
                else if ((format & 1) != 0) str = r.ToString("0.0000e-0");
                else str = r.ToString("0.000e-0");
                str = str + " " + txt.GetText(txt.OHMSTR);
            }
            else
            {
                // Service mode raises the ceiling from 10300 to 70300. The over-range text is the
                // ceiling in thousands with no decimals, "> 10" or "> 70", followed directly by
                // the kilo-ohm text.
                if (var.SERVICE) loopmax = LOOPMAXS;
                if (r >= loopmax) str = "> " + (loopmax / 1000.0F).ToString("F0") + txt.GetText(txt.KOHMSTR);
                else
                {
                    // Clamping happens after the ceiling test, so a negative value is shown as 0.
                    if (r < 0) r = 0;
                    if (r < 1000)
                    {
                        if ((format & 1) != 0) str = "= " + r.ToString("F3") + " " + txt.GetText(txt.OHMSTR);
                        else str = "= " + r.ToString("F1") + " " + txt.GetText(txt.OHMSTR);
                    }
                    else return "= " + (r / 1000.0F).ToString("F3") + " " + txt.GetText(txt.KOHMSTR);
                }
            }
            // Trim removes only leading and trailing characters from the set, so the space between
            // the number and the unit text is kept.
            if ((format & 2) != 0) str = str.Trim(new char[] { ' ', '=', '<', '>' });
            return str;
        }
        /// <summary>
        /// Converts r to a per-kilometre value as r * 1000 / perkm; for example, r 50 over perkm
        /// 2000 gives 25, shown as "= 25.00 " plus the txt.OHMPERKMSTR text. Negative results
        /// become 0. A perkm of 0 with a positive r yields float infinity, which falls into the
        /// ceiling branch.
        /// </summary>
        public string displayohmperkm(float r, float perkm, bool csv)
        {
            string str;
            float rperkm = r * 1000 / perkm;
            if (rperkm < 0) rperkm = 0;
            if (csv) 
            { 
                // CSV output is capped at LOOPMAX, written as "1e4"; the display is capped at a
                // fixed 5150, shown as "> 5150".
                if (rperkm > LOOPMAX) str = LOOPMAX.ToString("0e-0");
                else str = rperkm.ToString("0.0000e-0");
            }
            else
            {
                if (rperkm > 5150) str = "> " + (5150.0F).ToString("F0");
                else str = "= " + rperkm.ToString("F2");
            }
            return str + " " + txt.GetText(txt.OHMPERKMSTR);
        }
        /// <summary>
        /// One decimal place; for example, 12.34 gives "= 12.3 " plus the txt.VOLTSTR text.
        /// </summary>
        public string displayV(float szam)
        {
            return "= " + szam.ToString("F1") + " "+ txt.GetText(txt.VOLTSTR);
        }
        /// <summary>
        /// -1 is the no-value marker and yields an empty string; any other value is rounded to a
        /// whole number.
        /// </summary>
        public string displayC(float szam)
        {
            if (szam == -1) return "";
            return "= " + szam.ToString("F0") + " " + txt.GetText(txt.NFSTR);
        }
        /// <summary>
        /// The input is divided by 1000, and fewer decimals are shown as it grows: 250000 gives "=
        /// 250", 25000 "= 25.0", 2500 "= 2.50" and 250 "= 0.250", each followed by the txt.GOHMSTR
        /// text. The tests are strict, so exactly 100000 takes the one-decimal branch and gives "=
        /// 100.0".
        /// </summary>
        public string displayGohm(float szam)
        {
            string s = " " + txt.GetText(txt.GOHMSTR);
            if (szam > 100000) return "= " + (szam / 1000).ToString("F0") + s;
            else if (szam > 10000) return "= " + (szam / 1000).ToString("F1") + s;
            else if (szam > 1000) return "= " + (szam / 1000).ToString("F2") + s;
            else return "= " + (szam / 1000).ToString("F3") + s;
        }
        /// <summary>
        /// Uses the same stepping as displayGohm but on the value as given, without division: above
        /// 100 one decimal, above 10 two, otherwise three.
        /// </summary>
        public string displayGperkm(float szam)
        {
            string s = " " + txt.GetText(txt.GOHMSTR) + txt.GetText(txt.KM_STR);
            if (szam > 100) return "= " + szam.ToString("F1") + s;
            else if (szam > 10) return "= " + szam.ToString("F2") + s;
            else return "= " + szam.ToString("F3") + s;
        }
        public string displayMohm(float szam)
        {
            return displayMohm(szam, false);
        }
        /// <summary>
        /// Takes the absolute value first, so a negative reading shows as its magnitude. Above the
        /// ceiling it prints "&gt; 1" (ISOMAX 1025), or "&gt; 50" in service mode (50000), then a
        /// space and the txt.GOHMSTR text. Otherwise displayMM does the formatting, and egyenlo
        /// decides whether "= " is prefixed.
        /// </summary>
        public string displayMohm(float szam, bool egyenlo)
        {
            float isomax = ISOMAX;
            if (var.SERVICE) isomax = ISOMAXS;
            szam = Math.Abs(szam);
            if (szam > isomax) return "> " + (isomax / 1000.0F).ToString("0") + " " + txt.GetText(txt.GOHMSTR);
            else return displayMM(szam, egyenlo);
        }
        /// <summary>
        /// Unlike displayMohm there is no absolute value, so negatives reach displayMM and become
        /// 0. The "00" format and the missing space give "&gt; 10" for ISOMAXP 10400 and "&gt; 300"
        /// for ISOMAXPS 300000, joined directly to the unit text.
        /// </summary>
        public string displayMohmP(float szam,bool egyenlo)
        {
            float isomax = ISOMAXP;
            if (var.SERVICE) isomax = ISOMAXPS;
            if (szam > isomax) return "> " + (isomax / 1000.0F).ToString("00") + txt.GetText(txt.GOHMSTR);
            else return displayMM(szam, egyenlo);
        }
        /// <summary>
        /// Switches units at 1000: 1234 becomes "1.234" with the txt.GOHMSTR text, while 56.7 stays
        /// "56.70" with the txt.MOHMSTR text. Decimals shrink from three to one as the number
        /// grows, stepping at 10 and 100 in each unit (10000 and 100000 before division). Negative
        /// input is clamped to 0.
        /// </summary>
        public string displayMM(float szam, bool egyenlo)
        {
            string s;
            if (szam < 0) szam = 0;
            if (szam >= 1000)
            {
                if (szam >= 100000) s = (szam / 1000.0F).ToString("F1");
                else if (szam >= 10000) s = (szam / 1000.0F).ToString("F2");
                else s = (szam / 1000.0F).ToString("F3");
                s = s + " " + txt.GetText(txt.GOHMSTR);
            }
            else
            {
                if (szam >= 100) s = szam.ToString("F1");
                else if (szam >= 10) s = szam.ToString("F2");
                else s = szam.ToString("F3");
                s = s + " " + txt.GetText(txt.MOHMSTR);
            }
            if (egyenlo) return "= " + s;
            return s;
        }
        /// <summary>
        /// MeasRunning is cleared before the stop command (cmd 1) is sent through MeasCmd.
        /// </summary>
        public virtual void MeasStop() { MeasRunning = false; MeasCmd.cmd = 1; SendMeasCmd(MeasCmd); }

        /// <summary>
        /// The order matters. The notify and stop go out first (skipped for measid 111), SaveSetup
        /// then stores the current setup, and SaveWarn may still save the result while the form is
        /// open. Setting DialogResult last closes the form when it was opened with ShowDialog.
        /// </summary>
        protected virtual void esc_Click(object sender, EventArgs e)
        {
            if (var.measid != 111) { SendMeasNotify((IntPtr)0); if (MeasRunning) MeasStop(); }
            SaveSetup();
            SaveWarn();
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Prompts only when the warning option is On and a valid result has not been saved.
        /// ResultNotSaved is cleared whatever the answer, so the same result is not offered twice;
        /// only DialogResult.OK leads to SaveResult.
        /// </summary>
        protected void SaveWarn()
        {
            if ((var.SaveWarning == var.OnOffType.On) && ValidRes && ResultNotSaved)
            {
                MesBox message = new MesBox(txt.GetText(txt.SAVERESULTSTR), txt.GetText(txt.SAVERESULTSTR), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
                DialogResult result = message.ShowDialog();
                message = null;
                if (result == DialogResult.OK) SaveResult();
                ResultNotSaved = false;
            }
        }
        /// <summary>
        /// Ends a measurement on the form's side: it restores the start button colour and clears
        /// MeasRunning. A result is marked valid and unsaved only when saveButton is enabled. A
        /// non-zero mcounter is posted through SendWMessage, so ReadyMeas(3) posts lParam 3, while
        /// 0 posts nothing.
        /// </summary>
        protected void ReadyMeas(int mcounter)
        {
            this.startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            MeasRunning = false;
            if (this.saveButton.Enabled)
            {
                this.saveButton.Visible = true;
                ResultNotSaved = true;
                ValidRes = true;
            }
            if (mcounter != 0) SendWMessage(mcounter);
        }
        /// <summary>
        /// Measurement ids 111, 125, 127 and 129 store their setup under "\\Stp" in a file named
        /// from FFiles.GetShortName plus ".stp"; 126, 128 and every other id store nothing here.
        /// The write goes through SaveSetupBin, which does nothing in this class.
        /// </summary>
        protected virtual void SaveSetup()
        {
            switch (var.measid)
            {
                case 111:
                case 125:
                case 127:
                case 129:
                    SaveSetupBin("\\Stp", FFiles.GetShortName(var.measid) + ".stp");
                    break;
                case 126:
                    break;
                case 128:
                    break;
            }
        }
        /// <summary>
        /// Asks for a name through GetRSFileName(1) and writes var.SetupFile + ".stp" under
        /// "\\Setup". The saved message appears only when SaveSetupBin reports success.
        /// </summary>
        protected virtual void SetupSave()
        {
            if (GetRSFileName(1))
            {
                if (SaveSetupBin("\\Setup", var.SetupFile + ".stp")) SavedMessage(1);
            }
        }
        /// <summary>
        /// Writes var.ResFile + ".res" after GetRSFileName(0) succeeds. ResultNotSaved is cleared
        /// only on success, so a failed or cancelled save leaves SaveWarn able to ask again on Esc.
        /// </summary>
        protected virtual void SaveResult()
        {
            if (GetRSFileName(0))
            {
                if (SaveResultBin(var.ResFile + ".res"))
                {
                    SavedMessage(0);
                    ResultNotSaved = false;
                }
            }
        }
        /// <summary>
        /// Chooses what the save button stores, by var.measid. For 111, 129 and 158 with a valid
        /// result the user picks: OK saves the result, Cancel saves the setup, and any other answer
        /// saves nothing; without a valid result the setup is saved. Ids 142 to 144 save the result
        /// even when ValidRes is false, 164 to 169 clear ValidRes and save only the setup, and any
        /// other id saves the result only when it is valid.
        /// </summary>
        protected virtual void SaveStpRes()
        {
            MesBox message;
            DialogResult result;
            switch (var.measid)
            {
                case 111:
                case 129:
                case 158:
                    if (ValidRes)
                    {
                        message = new MesBox(txt.GetText(txt.SAVESTR), txt.GetText(txt.SAVESTR), Const.BGCOLOR,
                            txt.GetText(txt.RESULTSTR), txt.GetText(txt.SETUPSSTR), txt.GetText(txt.ESCSTR));
                        result = message.ShowDialog();
                        message = null;
                        if (result == DialogResult.OK) SaveResult();
                        else if (result == DialogResult.Cancel) SetupSave();
                    }
                    else SetupSave();
                    break;
                case 142:
                case 143:
                case 144:
                    SaveResult();
                    break;
                case 164:
                case 165:
                case 166:
                case 167:
                case 168:
                case 169:
                    // Clearing ValidRes means SaveWarn will not ask about a result for these ids
                    // on Esc.
                    ValidRes = false;
                    SetupSave();
                    break;
                default:
                    if (ValidRes) SaveResult();
                    break;
            }
        }
        /// <summary>
        /// Both hooks return false here, so in this class nothing is written and no saved message
        /// is shown until a derived form overrides them.
        /// </summary>
        protected virtual bool SaveResultBin(string filenev) { return false; }
        protected virtual bool SaveSetupBin(string dir, string filenev) { return false; }
        protected virtual void EnableInfo() { this.infoButton.Visible = true; }
        protected virtual void DisableInfo() { this.infoButton.Visible = false; }
        /// <summary>
        /// The "MM/dd/yyyy-HH:mm:ss" text is 19 characters, one less than the 20 set by SizeConst
        /// for the date field.
        /// </summary>
        protected virtual void RefreshMSetup()
        {
            MSetup1.date = (System.DateTime.Now).ToString("MM/dd/yyyy-HH:mm:ss");
        }
        /// <summary>
        /// Resets the slave status shared through var to type 0, with an empty serial number,
        /// version 0 and empty version text.
        /// </summary>
        public void ClearSlavePar()
        {
            var.slavestatusstr.slavetype = 0;
            var.slavestatusstr.sernum = "";
            var.slavestatusstr.swver = 0;
            var.slavestatusstr.swvertxt = "";
        }
        /// <summary>
        /// Writes the common header: MSetup1 with NoAppend starts the file, MSetup2 is appended,
        /// and the cable data follows, so LoadCommon must read in the same order. MSetup1.date is
        /// not set here and keeps whatever RefreshMSetup last stored. Returns 1 on success and 0 as
        /// soon as any write reports 0.
        /// </summary>
        public int SaveCommon(string dir, string filenev,bool flag)
        {
            MSetup1.MeasId = FFiles.GetShortName(var.measid);
            MSetup2.operatorname = var.OperatorName;
            MSetup2.resfilename = var.ResFile;
            MSetup2.name = var.statusstr.name;
            MSetup2.sernum = var.statusstr.sernum;
            MSetup2.subver = var.statusstr.subver;
            MSetup2.swver = var.statusstr.swver;
            MSetup2.slavetype = var.slavestatusstr.slavetype;
            MSetup2.slavesernum = var.slavestatusstr.sernum;
            MSetup2.slaveswver = var.slavestatusstr.swver;
            MSetup2.slaveswvertxt = var.slavestatusstr.swvertxt;
            // BVar.OffDisable is set to 1 before the writes and back to 0 after the last one
            // succeeds.
            BVar.OffDisable = 1;
            if (FileIO.WriteStructToFile(MSetup1, dir, filenev, (int)FileIO.Flags.NoAppend,flag) == 0) return 0;
            if (FileIO.WriteStructToFile(MSetup2, dir, filenev, (int)FileIO.Flags.Append, flag) == 0) return 0;
            if (ResultWithCable.save_cable_to_result(dir, filenev, flag) == 0) return 0;
            BVar.OffDisable = 0;
            return 1;
        }
        /// <summary>
        /// Reads the header back in the order SaveCommon wrote it, with each read starting at the
        /// running offset. Returns the total byte count consumed, which is where a derived form's
        /// own data begins; blocks of a, b and c bytes give a + b + c. Any read returning 0 makes
        /// the whole call return 0.
        /// </summary>
        public int LoadCommon(string dir, string filenev, bool flag)
        {
            int offset = 0;
            int size;
            size = FileIO.ReadStructFromFile(out LMSetup1, dir, filenev, offset, flag);
            if (size == 0) return 0;
            offset += size;
            size = FileIO.ReadStructFromFile(out LMSetup2, dir, filenev, offset, flag);
            if (size == 0) return 0;
            offset += size;
            size = ResultWithCable.load_cable_from_result(dir, filenev, offset, flag);
            if (size == 0) return 0;
            offset += size;
            return offset;
        }
        /// <summary>
        /// Passes the short name of the current measurement id to PrintSzkrin.
        /// </summary>
        protected virtual void prnscr_Click(object sender, EventArgs e) { PrintSzkrin(FFiles.GetShortName(var.measid)); }
        /// <summary>
        /// Empty here, so the start/stop button has no effect unless a derived form overrides this
        /// handler.
        /// </summary>
        protected virtual void startstop_Click(object sender, EventArgs e) { }
        protected virtual void help_Click(object sender, EventArgs e)
        {
            HelpDisp.Shovv();
        }
        protected virtual void save_Click(object sender, EventArgs e) { SaveStpRes(); }
        /// <summary>
        /// Opens InfosForm modally; the call returns only after that form closes.
        /// </summary>
        protected virtual void info_Click(object sender, EventArgs e)
        {
            InfosForm infosform = new InfosForm();
            infosform.ShowDialog();
            infosform = null;
        }
        /// <summary>
        /// Static picture boxes for the primary and secondary graphs. They are shared by every
        /// instance and replaced each time DrawXYGraphBox creates a new one.
        /// </summary>
        public static PictureBox gresb;
        public static PictureBox gresb2;

        /// <summary>
        /// Layer bitmaps, all GRESULTX by GRESULTY and shared by every instance. gresbmp and
        /// gres2bmp hold the grid, gresultbmp and gresult2bmp hold grid plus data, gcurbmp and
        /// gcur2bmp add the cursor, and gtolbmp holds tolerance bands.
        /// </summary>
        private static System.Drawing.Bitmap gresbmp = new System.Drawing.Bitmap(GRESULTX, GRESULTY);
        private static System.Drawing.Bitmap gres2bmp = new System.Drawing.Bitmap(GRESULTX, GRESULTY);
        private static System.Drawing.Bitmap gresultbmp = new System.Drawing.Bitmap(GRESULTX, GRESULTY);
        private static System.Drawing.Bitmap gresult2bmp = new System.Drawing.Bitmap(GRESULTX, GRESULTY);
        private static System.Drawing.Bitmap gtolbmp = new System.Drawing.Bitmap(GRESULTX, GRESULTY);
        private static System.Drawing.Bitmap gcurbmp = new System.Drawing.Bitmap(GRESULTX, GRESULTY);
        private static System.Drawing.Bitmap gcur2bmp = new System.Drawing.Bitmap(GRESULTX, GRESULTY);
        /// <summary>
        /// Each drawing method creates this from its target bitmap and disposes it before
        /// returning.
        /// </summary>
        private static System.Drawing.Graphics lineGraphics;
        public int xcurpos;
        private System.Windows.Forms.Label xdimenzio;
        private System.Windows.Forms.Label xvalmin;
        private System.Windows.Forms.Label xvalmax;
        private System.Windows.Forms.Label ydimenzio;
        private System.Windows.Forms.Label[] yval;
        private System.Windows.Forms.Label xdimenzio2;
        private System.Windows.Forms.Label xvalmin2;
        private System.Windows.Forms.Label xvalmax2;
        private System.Windows.Forms.Label ydimenzio2;
        /// <summary>
        /// Count of filled entries in yval, including labels appended by a gr3 graph;
        /// DrawXYGraphBoxdispose disposes that many.
        /// </summary>
        private static int maxpline;
        /// <summary>
        /// gr2 and gr3 are set on each call from the mode argument; grb2 is static and tells
        /// DrawXYGraphBoxdispose whether the secondary graph's controls exist.
        /// </summary>
        private bool gr2 = false;
        private bool gr3 = false;
        private static bool grb2 = false;
        /// <summary>
        /// Draws a horizontal ruler into a new PictureBox added to the form. Ticks are 15 pixels
        /// tall every r pixels, 30 pixels with a label every r * hr pixels, and 23 pixels every r *
        /// hr2 when hr2 is not 0. r and hr must be non-zero because they serve as modulus divisors.
        /// For example, len 300, r 10, hr 5, fnum 0 and step 10 give short ticks every 10 pixels
        /// and labelled ticks at 0, 50, 100 and so on, reading 0, 10, 20.
        /// </summary>
        protected System.Windows.Forms.PictureBox CreateScale(int x, int y, int len, int r,int hr,int hr2, int fnum, int step)
        {
            System.Windows.Forms.PictureBox tmpp = new System.Windows.Forms.PictureBox();
            string tmps = fnum.ToString("D");
            SizeF th;
            th = new SizeF();
            int stw, sth;
            System.Drawing.Font tmpf = new Font("Tahoma", 14F, FontStyle.Regular);
            th = GetTxtSize(tmps, tmpf);
            stw = (int)(Math.Ceiling(th.Width));
            sth = (int)(Math.Ceiling(th.Height));

            // sx is half the width of the first label, so tick 0 sits under that label's centre.
            // The bitmap adds the label width plus 10 pixels so the last label fits, and its
            // height is 30 plus the text height.
            int sx = (int)(stw / 2.0F);
            int gx = len + stw + 10;
            int ly = 30 + sth;
            System.Drawing.Bitmap tmpg = new System.Drawing.Bitmap(gx, ly);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(tmpg);
            System.Drawing.SolidBrush myBrush;
            myBrush = new System.Drawing.SolidBrush(Const.BGCOLOR);
            g.FillRectangle(myBrush, new Rectangle(0, 0, gx, ly));
            myBrush.Dispose();
            System.Drawing.SolidBrush bmyBrush = new System.Drawing.SolidBrush(Const.SCALEWHITE);
            g.DrawString(tmps, tmpf, bmyBrush, 0, 0);
            g.DrawLine(new Pen(Const.SCALEWHITE), sx, ly - 1, sx + len - 1, ly - 1);
            int i;
            for (i = 0; i < len; i++)
            {
                if (i % r == 0) g.DrawLine(new Pen(Const.SCALEWHITE), i + sx, ly - 15, i + sx, ly - 1);
                if (i % (r * hr) == 0) g.DrawLine(new Pen(Const.SCALEWHITE), i + sx, ly - 30, i + sx, ly - 1);
                if ((hr2 != 0) && (i % (r * hr2) == 0)) g.DrawLine(new Pen(Const.SCALEWHITE), i + sx, ly - 23, i + sx, ly - 1);
            }
            // With hr2 of 1000, four extra 23-pixel ticks are placed inside each r-wide interval,
            // set back from its end by fixed fractions of r. For r 100 and sx 10, the first
            // interval gets ticks at x 80, 50, 33 and 20.
            if (hr2 == 1000)
            {
                for (i = 1; i * r < len; i++)
                {
                    int p;
                    p = (i * r - (int)(r * 0.301F) + sx);
                    g.DrawLine(new Pen(Const.SCALEWHITE), p, ly - 23, p, ly - 1);
                    p = (i * r - (int)(r * 0.602F) + sx);
                    g.DrawLine(new Pen(Const.SCALEWHITE), p, ly - 23, p, ly - 1);
                    p = (i * r - (int)(r * 0.778F) + sx);
                    g.DrawLine(new Pen(Const.SCALEWHITE), p, ly - 23, p, ly - 1);
                    p = (i * r - (int)(r * 0.903F) + sx);
                    g.DrawLine(new Pen(Const.SCALEWHITE), p, ly - 23, p, ly - 1);
                }
            }
            // Labels after the first start from fnum and rise by step at every major tick; each is
            // centred on its tick by subtracting half its width.
            int p2 = fnum;
            for (i = 1; i < len; i++)
            {
                if (i % (r * hr) == 0)
                {
                    p2 = p2 + step;
                    tmps = p2.ToString("D");
                    th = GetTxtSize(tmps, tmpf);
                    stw = (int)(Math.Ceiling(th.Width));
                    g.DrawString(tmps, tmpf, bmyBrush, i + sx - (int)(stw / 2.0F), 0);
                }
            }
            bmyBrush.Dispose();
            tmpp.Size = new Size(gx, ly);
            // Offsetting by sx and ly puts tick 0 at x and the tick baseline just above y.
            tmpp.Location = new System.Drawing.Point(x - sx, y - ly);
            this.Controls.Add(tmpp);
            tmpp.Image = tmpg;
            return tmpp;
        }
        /// <summary>
        /// RestTime is decremented before display. RestTimer_ON(3) shows 3 s, the next ticks show 2
        /// s and 1 s, and the tick after that finds RestTime at 1 and turns the countdown off. A
        /// starting time of 1 or less stops at the first tick.
        /// </summary>
        protected virtual void RestTimer_Tick(object sender, EventArgs e)
        {
            if (RestTime > 1)
            {
                this.RestTimeLabel.Text = txt.GetText(txt.TIMELEFTSTR) + " " + (--RestTime).ToString() + " s";
                SetLabelSize(this.RestTimeLabel);
            }
            else RestTimer_OFF();
        }
        /// <summary>
        /// Stops the timer and hides and empties the label, then resizes it for the empty text.
        /// </summary>
        protected virtual void RestTimer_OFF()
        {
            this.RestTimer.Enabled = false;
            this.RestTimeLabel.Visible = false;
            this.RestTimeLabel.Text = "";
            SetLabelSize(this.RestTimeLabel);
        }
        /// <summary>
        /// The default label position is 334, 416.
        /// </summary>
        protected virtual void RestTimer_ON(int time)
        {
            RestTimer_ON(time, 334, 416);
        }
        /// <summary>
        /// Shows the starting value at once and then enables the timer, so the first decrement
        /// comes one second later.
        /// </summary>
        protected virtual void RestTimer_ON(int time, int x, int y)
        {
            RestTime = time;
            this.RestTimeLabel.Location = new Point(x, y);
            this.RestTimeLabel.Text = txt.GetText(txt.TIMELEFTSTR) + " " + RestTime.ToString() + " s";
            SetLabelSize(this.RestTimeLabel);
            this.RestTimer.Enabled = true;
            this.RestTimeLabel.Visible = true;
        }
        protected DelayTimer Delay;
        /// <summary>
        /// The delay timer of Windows CE, whose Interval may be 0, which the forms use for "no delay".
        /// </summary>
        protected class DelayTimer : System.Windows.Forms.Timer
        {
            /// <summary>
            /// The property returns the value stored here, while the base timer is given at least
            /// 1. It hides the base property with new rather than overriding it, so code holding
            /// the object as a plain Timer reads the clamped base value.
            /// </summary>
            private int interval;
            public new int Interval { get { return interval; } set { interval = value; base.Interval = Math.Max(value, 1); } }
        }
        /// <summary>
        /// Disabling on the first tick makes Delay fire once per enable.
        /// </summary>
        protected virtual void Delay_Tick(object sender, EventArgs e)
        {
            Delay.Enabled = false;
        }
        /// <summary>
        /// Disposes the controls made by the last DrawXYGraphBox: the primary labels, yval entries
        /// 0 to maxpline - 1 and the primary box, plus the secondary labels and box when grb2 is
        /// set. It expects the primary graph's labels to exist, and it resets grb2 and gr3
        /// afterwards.
        /// </summary>
        public void DrawXYGraphBoxdispose()
        {
            this.xdimenzio.Dispose();
            this.xvalmin.Dispose();
            this.xvalmax.Dispose();
            this.ydimenzio.Dispose();
            for (int i = 0; i < maxpline; i++) this.yval[i].Dispose();
            gresb.Dispose();
            if (grb2)
            {
                this.xdimenzio2.Dispose();
                this.xvalmin2.Dispose();
                this.xvalmax2.Dispose();
                gresb2.Dispose();
            }
            if (gr3) this.ydimenzio2.Dispose();
            lineGraphics.Dispose();
            grb2 = false;
            gr3 = false;
        }
        /// <summary>
        /// Creates or reuses a graph box and paints its background grid and axis labels. A mode of
        /// 100 or more targets the secondary graph, and 200 or more also gives it y labels; the
        /// remainder selects the action, so 201 means secondary graph, y labels and mode 1. Modes 1
        /// and 3 reuse the existing picture box, mode 1 also copies the gtolbmp tolerance layer
        /// into the grid, mode 2 only creates the box, and any other mode creates a box and draws.
        /// </summary>
        public void DrawXYGraphBox(int locx, int locy, int sizex, int sizey, string xdim, string ydim, int xmin, int xmax, int ymin, int ymax, int pline, int mode, int pp)
        {
            this.gr2 = false;
            this.gr3 = false;
            grb2 = false;
            if (mode >= 100)
            {
                grb2 = true;
                this.gr2 = true;
                mode = mode - 100;
                if (mode >= 100)
                {
                    this.gr3 = true;
                    mode = mode - 100;
                }
            }
            switch (mode)
            {
                case 1:
                    break;
                case 3:
                    break;
                default:
                    if (gr2)
                    {
                        gresb2 = new System.Windows.Forms.PictureBox();
                        gresb2.Size = new System.Drawing.Size(sizex, sizey);
                        gresb2.Location = Point.Empty;
                        gresb2.Location = new System.Drawing.Point(locx, locy);
                        gresb2.BackColor = Const.GRAPHBGCOLOR;
                        this.Controls.Add(gresb2);
                    }
                    else
                    {
                        gresb = new System.Windows.Forms.PictureBox();
                        gresb.Size = new System.Drawing.Size(sizex, sizey);
                        gresb.Location = Point.Empty;
                        gresb.Location = new System.Drawing.Point(locx, locy);
                        gresb.BackColor = Const.GRAPHBGCOLOR;
                        this.Controls.Add(gresb);
                    }
                    break;
            }
            if (mode == 2) return;
            // The grid is painted into the static bitmap rather than the box, so later Draw
            // methods can copy it as a clean background.
            if (gr2) lineGraphics = Graphics.FromImage(gres2bmp);
            else lineGraphics = Graphics.FromImage(gresbmp);
            SolidBrush myBrush;
            myBrush = new System.Drawing.SolidBrush(Const.GRAPHBGCOLOR);			
            lineGraphics.FillRectangle(myBrush, new Rectangle(0, 0, sizex, sizey));			
            myBrush.Dispose();
            if (mode == 1) lineGraphics.DrawImage(gtolbmp, 0, 0);
            if (gr2)
            {
                this.xdimenzio2 = CreateLabel1("xdim", 14F, xdim, 1, locx + (int)(sizex / 2.0F), locy + sizey + 1);
                // pp 0 shows xmin and xmax divided by 1000 with three decimals (2500 gives
                // "2.500"); pp 1 shows them as whole numbers.
                if (pp == 0)
                {
                    this.xvalmin2 = CreateLabel1("xmin", 14F, (xmin / 1000.0F).ToString("0.000"), 0, locx, locy + sizey + 1);
                    this.xvalmax2 = CreateLabel1("xmax", 14F, (xmax / 1000.0F).ToString("0.000"), 2, locx + sizex, locy + sizey + 1);
                }
                if (pp == 1)
                {
                    this.xvalmin2 = CreateLabel1("xmin", 14F, (xmin / 1000.0F).ToString("0"), 0, locx, locy + sizey + 1);
                    this.xvalmax2 = CreateLabel1("xmax", 14F, (xmax / 1000.0F).ToString("0"), 2, locx + sizex, locy + sizey + 1);
                }
                if (gr3)
                    this.ydimenzio2 = CreateLabel1("ydim", 14F, ydim, 0, locx - 30, locy - 25);
            }
            else
            {
                this.xdimenzio = CreateLabel1("xdim", 14F, xdim, 1, locx + (int)(sizex / 2.0F), locy + sizey + 1);
                if (pp == 0)
                {
                    this.xvalmin = CreateLabel1("xmin", 14F, (xmin / 1000.0F).ToString("0.000"), 0, locx, locy + sizey + 1);
                    this.xvalmax = CreateLabel1("xmax", 14F, (xmax / 1000.0F).ToString("0.000"), 2, locx + sizex, locy + sizey + 1);
                }
                // With pp 0 and no x title, the min and max labels are created and then blanked.
                if (pp == 0 && xdim == null)
                {
                    xvalmin.Text = null;
                    xvalmax.Text = null;
                    SetLabelSize(xvalmin);
                    SetLabelSize(xvalmax);
                }
                // pp 1 and 2 show the x limits as whole thousands; for example, xmax 25000 gives
                // "25".
                if (pp == 1 || pp == 2)
                {
                    this.xvalmin = CreateLabel1("xmin", 14F, (xmin / 1000.0F).ToString("0"), 0, locx, locy + sizey + 1);
                    this.xvalmax = CreateLabel1("xmax", 14F, (xmax / 1000.0F).ToString("0"), 2, locx + sizex, locy + sizey + 1);
                }
                this.ydimenzio = CreateLabel1("ydim", 14F, ydim, 2, locx-1, locy - 25);
            }
            // miny is the integer step between the pline grid lines, and bmargo centres the
            // leftover pixels; sizey 200 and pline 7 give miny 33 and bmargo 1. A pline of 0 means
            // only a top and a bottom label, 10 pixels inside, while a pline of 1 would divide by
            // zero.
            int miny;
            int bmargo;
            if (pline == 0)
            {
                miny = sizey - 20;
                bmargo = 10;
            }
            else
            {
                miny = (int)(sizey / (pline - 1));
                bmargo = (int)((sizey - miny * (pline - 1)) / 2.0F);
            }
            // For box heights 240, 170 and 70, fixed spacings replace the computed ones for the
            // listed line counts. ybeloz raises each label 12 pixels above its grid line.
            int ybeloz = 12;
            if (sizey == 240)
            {
                if (pline == 4)
                {
                    miny = 70;
                    bmargo = 15;
                    ybeloz = 12;
                }
                if (pline == 5)
                {
                    miny = 50;
                    bmargo = 20;
                    ybeloz = 12;
                }
                if (pline == 6)
                {
                    miny = 40;
                    bmargo = 20;
                    ybeloz = 12;
                }
                if (pline == 7)
                {
                    miny = 30;
                    bmargo = 30;
                    ybeloz = 12;
                }
                if (pline == 8)
                {
                    miny = 30;
                    bmargo = 15;
                    ybeloz = 12;
                }
                if (pline == 9)
                {
                    miny = 25;
                    bmargo = 20;
                    ybeloz = 12;
                }
                if (pline == 10)
                {
                    miny = 25;
                    bmargo = 7;
                    ybeloz = 12;
                }
                if (pline == 11)
                {
                    miny = 20;
                    bmargo = 20;
                    ybeloz = 12;
                }
                if (pline == 13)
                {
                    miny = 19;
                    bmargo = 6;
                    ybeloz = 12;
                }
            }
            if (sizey == 170)
            {
                if (pline == 9)
                {
                    miny = 20;
                    bmargo = 7;
                    ybeloz = 12;
                }
            }
            if (sizey == 70)
            {
                if (pline == 4)
                {
                    miny = 20;
                    bmargo = 7;
                    ybeloz = 12;
                }
            }
            // A secondary graph adds y labels only with gr3, appending them after the primary
            // graph's labels. The primary graph must therefore be drawn first, and both counts
            // together must fit the 15-entry yval array.
            if (gr2)
            {
                if (gr3)
                {
                    for (int i = 0; i < pline; i++)
                        this.yval[maxpline + i] = CreateLabel1("yval" + i.ToString(), 14F, ((ymax - ((ymax - ymin) / (pline - 1) * i))).ToString(), 2, locx-1, locy - ybeloz + bmargo + i * miny);
                    maxpline += pline;
                }
            }
            else
            {
                // Label values step down from ymax using integer division; ymin 0, ymax 100 and
                // pline 6 give 100, 80, 60, 40, 20 and 0.
                this.yval = new System.Windows.Forms.Label[15];
                for (int i = 0; i < pline; i++)
                    this.yval[i] = CreateLabel1("yval" + i.ToString(), 14F, ((ymax - ((ymax - ymin) / (pline - 1) * i))).ToString(), 2, locx-1, locy - ybeloz + bmargo + i * miny);
                // pp 2 overwrites the first five labels with fixed decade values, so pline must be
                // at least 5.
                if (pp == 2)
                {
                    yval[0].Text = "10000";
                    SetLabelSize(yval[0]);
                    yval[1].Text = "1000";
                    SetLabelSize(yval[1]);
                    yval[2].Text = "100";
                    SetLabelSize(yval[2]);
                    yval[3].Text = "10";
                    SetLabelSize(yval[3]);
                    yval[4].Text = "0";
                    SetLabelSize(yval[4]);
                }
                maxpline=pline;
                // With pline 0 the loop above made no labels, so only ymax at the top and ymin
                // miny pixels below are shown, and maxpline becomes 2.
                if (pline == 0)
                {
                    this.yval[0] = CreateLabel1("yval" + 0.ToString(), 14F, ymax.ToString(), 2, locx-1, locy + bmargo + 0 * miny);
                    this.yval[1] = CreateLabel1("yval" + 1.ToString(), 14F, ymin.ToString(), 2, locx-1, locy + bmargo + 1 * miny);
                    maxpline = 2;
                }
            }
            // The cursor position restarts at 0 for each new box.
            xcurpos = 0;
            if (gr2)
            {
                // Dashed grid lines: j advances by 16 per step (15 plus the loop's own increment),
                // so 2-pixel dashes are drawn at x 0, 16, 32 and so on.
                for (int i = 0; i < pline; i++)
                    for (int j = 0; j < sizex - 1; j = j + 15, j++)
                        lineGraphics.DrawLine(Const.GRAPHRASTERPEN, j, bmargo + i * miny, j + 1, bmargo + i * miny);
                gresb2.Image = gres2bmp;
            }
            else
            {
                for (int i = 0; i < pline; i++)
                    for (int j = 0; j < sizex - 1; j = j + 15, j++)
                        lineGraphics.DrawLine(Const.GRAPHRASTERPEN, j, bmargo + i * miny, j + 1, bmargo + i * miny);
                gresb.Image = gresbmp;
            }
            lineGraphics.Dispose();
        }
        /// <summary>
        /// Same as DrawXYGraphBox, with two extra pp values for the primary graph. With pp 3 or 4
        /// the x title is the txt.TIMESTR text, the xdim and ydim strings become the texts under
        /// the left and right ends of the x axis, and the y title is empty.
        /// </summary>
        public void DrawXYGraphBoxVJ(int locx, int locy, int sizex, int sizey, string xdim, string ydim, int xmin, int xmax, int ymin, int ymax, int pline, int mode, int pp)
        {
            this.gr2 = false;
            this.gr3 = false;
            grb2 = false;
            if (mode >= 100)
            {
                grb2 = true;
                this.gr2 = true;
                mode = mode - 100;
                if (mode >= 100)
                {
                    this.gr3 = true;
                    mode = mode - 100;
                }
            }
            switch (mode)
            {
                case 1:
                    break;
                case 3:
                    break;
                default:
                    if (gr2)
                    {
                        gresb2 = new System.Windows.Forms.PictureBox();
                        gresb2.Size = new System.Drawing.Size(sizex, sizey);
                        gresb2.Location = Point.Empty;
                        gresb2.Location = new System.Drawing.Point(locx, locy);
                        gresb2.BackColor = Const.GRAPHBGCOLOR;
                        this.Controls.Add(gresb2);
                    }
                    else
                    {
                        gresb = new System.Windows.Forms.PictureBox();
                        gresb.Size = new System.Drawing.Size(sizex, sizey);
                        gresb.Location = Point.Empty;
                        gresb.Location = new System.Drawing.Point(locx, locy);
                        gresb.BackColor = Const.GRAPHBGCOLOR;
                        this.Controls.Add(gresb);
                    }
                    break;
            }
            if (mode == 2) return;
            if (gr2) lineGraphics = Graphics.FromImage(gres2bmp);
            else lineGraphics = Graphics.FromImage(gresbmp);
            SolidBrush myBrush;
            myBrush = new System.Drawing.SolidBrush(Const.GRAPHBGCOLOR);			
            lineGraphics.FillRectangle(myBrush, new Rectangle(0, 0, sizex, sizey));			
            myBrush.Dispose();
            if (mode == 1) lineGraphics.DrawImage(gtolbmp, 0, 0);
            if (gr2)
            {
                this.xdimenzio2 = CreateLabel1("xdim", 14F, xdim, 1, locx + (int)(sizex / 2.0F), locy + sizey + 1);
                if (pp == 0)
                {
                    this.xvalmin2 = CreateLabel1("xmin", 14F, (xmin / 1000.0F).ToString("0.000"), 0, locx, locy + sizey + 1);
                    this.xvalmax2 = CreateLabel1("xmax", 14F, (xmax / 1000.0F).ToString("0.000"), 2, locx + sizex, locy + sizey + 1);
                }
                if (pp == 1)
                {
                    this.xvalmin2 = CreateLabel1("xmin", 14F, (xmin / 1000.0F).ToString("0"), 0, locx, locy + sizey + 1);
                    this.xvalmax2 = CreateLabel1("xmax", 14F, (xmax / 1000.0F).ToString("0"), 2, locx + sizex, locy + sizey + 1);
                }
                if (gr3)
                    this.ydimenzio2 = CreateLabel1("ydim", 14F, ydim, 0, locx - 30, locy - 25);
            }
            else
            {
                if ((pp == 3) || (pp == 4))
                {
                    this.xdimenzio = CreateLabel1("xdim", 14F, txt.GetText(txt.TIMESTR), 1, locx + (int)(sizex / 2.0F), locy + sizey + 1);
                }
                else
                {
                    this.xdimenzio = CreateLabel1("xdim", 14F, xdim, 1, locx + (int)(sizex / 2.0F), locy + sizey + 1);
                }
                if (pp == 0)
                {
                    this.xvalmin = CreateLabel1("xmin", 14F, (xmin / 1000.0F).ToString("0.000"), 0, locx, locy + sizey + 1);
                    this.xvalmax = CreateLabel1("xmax", 14F, (xmax / 1000.0F).ToString("0.000"), 2, locx + sizex, locy + sizey + 1);
                }
                if (pp == 0 && xdim == null)
                {
                    xvalmin.Text = null;
                    xvalmax.Text = null;
                    SetLabelSize(xvalmin);
                    SetLabelSize(xvalmax);
                }
                if (pp == 1 || pp == 2)
                {
                    this.xvalmin = CreateLabel1("xmin", 14F, (xmin / 1000.0F).ToString("0"), 0, locx, locy + sizey + 1);
                    this.xvalmax = CreateLabel1("xmax", 14F, (xmax / 1000.0F).ToString("0"), 2, locx + sizex, locy + sizey + 1);
                }
                if (pp == 3 || pp == 4)
                {
                    this.xvalmin = CreateLabel1("xmin", 14F, xdim, 0, locx, locy + sizey + 1);
                    this.xvalmax = CreateLabel1("xmax", 14F, ydim, 2, locx + sizex, locy + sizey + 1);
                    this.ydimenzio = CreateLabel1("ydim", 14F, "", 2, locx - 1, locy - 25);
                }
                else
                {
                    this.ydimenzio = CreateLabel1("ydim", 14F, ydim, 2, locx - 1, locy - 25);
                }

            }
            int miny;
            int bmargo;
            if (pline == 0)
            {
                miny = sizey - 20;
                bmargo = 10;
            }
            else
            {
                miny = (int)(sizey / (pline - 1));
                bmargo = (int)((sizey - miny * (pline - 1)) / 2.0F);
            }
            int ybeloz = 12;
            if (sizey == 240)
            {
                if (pline == 4)
                {
                    miny = 70;
                    bmargo = 15;
                    ybeloz = 12;
                }
                if (pline == 5)
                {
                    miny = 50;
                    bmargo = 20;
                    ybeloz = 12;
                }
                if (pline == 6)
                {
                    miny = 40;
                    bmargo = 20;
                    ybeloz = 12;
                }
                if (pline == 7)
                {
                    miny = 30;
                    bmargo = 30;
                    ybeloz = 12;
                }
                if (pline == 8)
                {
                    miny = 30;
                    bmargo = 15;
                    ybeloz = 12;
                }
                if (pline == 9)
                {
                    miny = 25;
                    bmargo = 20;
                    ybeloz = 12;
                }
                if (pline == 10)
                {
                    miny = 25;
                    bmargo = 7;
                    ybeloz = 12;
                }
                if (pline == 11)
                {
                    miny = 20;
                    bmargo = 20;
                    ybeloz = 12;
                }
                if (pline == 13)
                {
                    miny = 19;
                    bmargo = 6;
                    ybeloz = 12;
                }
            }
            if (sizey == 170)
            {
                if (pline == 9)
                {
                    miny = 20;
                    bmargo = 7;
                    ybeloz = 12;
                }
            }
            if (sizey == 70)
            {
                if (pline == 4)
                {
                    miny = 20;
                    bmargo = 7;
                    ybeloz = 12;
                }
            }
            if (gr2)
            {
                if (gr3)
                {
                    for (int i = 0; i < pline; i++)
                        this.yval[maxpline + i] = CreateLabel1("yval" + i.ToString(), 14F, ((ymax - ((ymax - ymin) / (pline - 1) * i))).ToString(), 2, locx-1, locy - ybeloz + bmargo + i * miny);
                    maxpline += pline;
                }
            }
            else
            {
                this.yval = new System.Windows.Forms.Label[15];
                for (int i = 0; i < pline; i++)
                    this.yval[i] = CreateLabel1("yval" + i.ToString(), 14F, ((ymax - ((ymax - ymin) / (pline - 1) * i))).ToString(), 2, locx-1, locy - ybeloz + bmargo + i * miny);
                // pp 2 and 3 use five fixed decade labels. pp 4 fills seven labels, from 1 down to
                // 1E-5 plus a blank, so it needs a pline of at least 7.
                if (pp == 2 || pp == 3)
                {
                    yval[0].Text = "10000";
                    SetLabelSize(yval[0]);
                    yval[1].Text = "1000";
                    SetLabelSize(yval[1]);
                    yval[2].Text = "100";
                    SetLabelSize(yval[2]);
                    yval[3].Text = "10";
                    SetLabelSize(yval[3]);
                    yval[4].Text = "0";
                    SetLabelSize(yval[4]);
                }
                if (pp == 4)
                {
                    yval[0].Text = "1";
                    SetLabelSize(yval[0]);
                    yval[1].Text = "1E-1";
                    SetLabelSize(yval[1]);
                    yval[2].Text = "1E-2";
                    SetLabelSize(yval[2]);
                    yval[3].Text = "1E-3";
                    SetLabelSize(yval[3]);
                    yval[4].Text = "1E-4";
                    SetLabelSize(yval[4]);
                    yval[5].Text = "1E-5";
                    SetLabelSize(yval[5]);
                    yval[6].Text = " ";
                    SetLabelSize(yval[6]);
                }
                maxpline = pline;
                if (pline == 0)
                {
                    this.yval[0] = CreateLabel1("yval" + 0.ToString(), 14F, ymax.ToString(), 2, locx-1, locy + bmargo + 0 * miny);
                    this.yval[1] = CreateLabel1("yval" + 1.ToString(), 14F, ymin.ToString(), 2, locx-1, locy + bmargo + 1 * miny);
                    maxpline = 2;
                }
            }
            xcurpos = 0;
            if (gr2)
            {
                for (int i = 0; i < pline; i++)
                    for (int j = 0; j < sizex - 1; j = j + 15, j++)
                        lineGraphics.DrawLine(Const.GRAPHRASTERPEN, j, bmargo + i * miny, j + 1, bmargo + i * miny);
                gresb2.Image = gres2bmp;
            }
            else
            {
                for (int i = 0; i < pline; i++)
                    for (int j = 0; j < sizex - 1; j = j + 15, j++)
                        lineGraphics.DrawLine(Const.GRAPHRASTERPEN, j, bmargo + i * miny, j + 1, bmargo + i * miny);
                gresb.Image = gresbmp;
            }
            lineGraphics.Dispose();
        }

        /// <summary>
        /// Copies the grid from gresbmp into gresultbmp and draws l + 1 bars, data[0] to data[l],
        /// each 7 pixels wide and spaced every 10 pixels. Every bar rises from a common bottom at
        /// 225; a data value of 100 gives a bar starting at y 120 with height 105.
        /// </summary>
        public void DrawBar(Int16[] data, System.Drawing.SolidBrush p, Int16 l)
        {
            lineGraphics = Graphics.FromImage(gresultbmp);
            lineGraphics.DrawImage(gresbmp, 0, 0);
            for (int i = 0; i < l + 1; i++)
            {
                System.Drawing.Rectangle myRectangle = new Rectangle();
                myRectangle.X = 10 * i;
                myRectangle.Y = 220 - data[i];
                myRectangle.Width = 7;
                myRectangle.Height = data[i] + 5;
                lineGraphics.FillRectangle(p, myRectangle);
            }
            gresb.Image = gresultbmp;
            lineGraphics.Dispose();
        }
        /// <summary>
        /// Like DrawBar, but with 2-pixel bars side by side. pp 3 bars rise from a bottom at 222 (Y
        /// is 220 - d, height is d + 2). pp 4 bars start at 30 + d and end at 232, so a smaller
        /// value gives a taller bar. Any other pp leaves the rectangle empty.
        /// </summary>
        public void DrawBarVJ(Int16[] data, System.Drawing.SolidBrush p, Int16 l, int pp)
        {
            lineGraphics = Graphics.FromImage(gresultbmp);
            lineGraphics.DrawImage(gresbmp, 0, 0);
            for (int i = 0; i < l + 1; i++)
            {
                System.Drawing.Rectangle myRectangle = new Rectangle();
                myRectangle.X = 2 * i;
                myRectangle.Width = 2;
                if (pp == 3)
                {
                    myRectangle.Y = 220 - data[i];
                    myRectangle.Height = data[i] + 2;
                }
                if (pp == 4)
                {
                    myRectangle.Y = 30 + data[i];
                    myRectangle.Height = 202 - data[i];
                }
                lineGraphics.FillRectangle(p, myRectangle);
            }
            gresb.Image = gresultbmp;
            lineGraphics.Dispose();
        }
        /// <summary>
        /// Draws data as a polyline over a fresh copy of the grid, from x limitx1 up to the smaller
        /// of limitx2 and the box width. Sample indices are scaled by limitx2 / limitx, so with
        /// width 300 and limitx2 600, pixel 150 reads data[300], and data needs limitx2 + 1
        /// entries. Each value is used directly as the y pixel counted from the top, and values
        /// past the bottom are clamped to the box height.
        /// </summary>
        public void DrawGraph(Int16[] data, System.Drawing.Pen p, bool erase, int limitx1, int limitx2)
        {
            lineGraphics = Graphics.FromImage(gresultbmp);
            // Erasing fills the result bitmap with the background colour; the grid copy then
            // covers the area it spans.
            if (erase)
            {
                SolidBrush myBrush;
                myBrush = new System.Drawing.SolidBrush(Const.GRAPHBGCOLOR);				
                lineGraphics.FillRectangle(myBrush, new Rectangle(0, 0, gresb.Width, gresb.Height));				
                myBrush.Dispose();
            }
            lineGraphics.DrawImage(gresbmp, 0, 0);
            int i = limitx1;
            int limitx = limitx2;
            if (limitx > gresb.Width) limitx = gresb.Width;
            while (i < limitx)
            {
                int i2;
                int d1, d2;
                i2 = i;
                d1 = data[(i * limitx2) / limitx];
                if (d1 > gresb.Height) d1 = gresb.Height;
                i++;
                d2 = data[(i * limitx2) / limitx];
                if (d2 > gresb.Height) d2 = gresb.Height;
                lineGraphics.DrawLine(p, i2, d1, i, d2);
            }
            gresb.Image = gresultbmp;
            lineGraphics.Dispose();
        }
        /// <summary>
        /// Same as DrawGraph for the secondary box, with gres2bmp as background and gresult2bmp as
        /// target.
        /// </summary>
        public void DrawGraph2(Int16[] data, System.Drawing.Pen p, bool erase, int limitx1, int limitx2)
        {
            lineGraphics = Graphics.FromImage(gresult2bmp);
            if (erase)
            {
                SolidBrush myBrush;
                myBrush = new System.Drawing.SolidBrush(Const.GRAPHBGCOLOR);				
                lineGraphics.FillRectangle(myBrush, new Rectangle(0, 0, gresb2.Width, gresb2.Height));				
                myBrush.Dispose();
            }
            lineGraphics.DrawImage(gres2bmp, 0, 0);
            int i = limitx1;
            int limitx = limitx2;
            if (limitx > gresb2.Width) limitx = gresb2.Width;
            while (i < limitx)
            {
                int i2;
                int d1, d2;
                i2 = i;
                d1 = data[(i * limitx2) / limitx];
                if (d1 > gresb2.Height) d1 = gresb2.Height;
                i++;
                d2 = data[(i * limitx2) / limitx];
                if (d2 > gresb2.Height) d2 = gresb2.Height;
                lineGraphics.DrawLine(p, i2, d1, i, d2);
            }
            gresb2.Image = gresult2bmp;
            lineGraphics.Dispose();
        }

        /// <summary>
        /// Unlike DrawGraph, the background is gresb.Image, whatever the primary box shows now, so
        /// earlier curves or a cursor stay under the new one.
        /// </summary>
        public void DrawGraph3(Int16[] data, System.Drawing.Pen p, bool erase, int limitx1, int limitx2)
        {
            lineGraphics = Graphics.FromImage(gresultbmp);
            if (erase)
            {
                SolidBrush myBrush;
                myBrush = new System.Drawing.SolidBrush(Const.GRAPHBGCOLOR);				
                lineGraphics.FillRectangle(myBrush, new Rectangle(0, 0, gresb.Width, gresb.Height));				
                myBrush.Dispose();
            }
            lineGraphics.DrawImage(gresb.Image, 0, 0);
            int i = limitx1;
            int limitx = limitx2;
            if (limitx > gresb.Width) limitx = gresb.Width;
            while (i < limitx)
            {
                int i2;
                int d1, d2;
                i2 = i;
                d1 = data[(i * limitx2) / limitx];
                if (d1 > gresb.Height) d1 = gresb.Height;
                i++;
                d2 = data[(i * limitx2) / limitx];
                if (d2 > gresb.Height) d2 = gresb.Height;
                lineGraphics.DrawLine(p, i2, d1, i, d2);
            }
            gresb.Image = gresultbmp;
            lineGraphics.Dispose();
        }
        /// <summary>
        /// Draws two series with the same scaling as DrawGraph. In mode 0, data2 becomes vertical
        /// lines from each value up to y 0, filling the area above it; in other modes it is a
        /// polyline. data1 is drawn last in each step, so its line lies over data2.
        /// </summary>
        public void DrawGraphDual(Int16[] data1, System.Drawing.Pen p1, Int16[] data2, System.Drawing.Pen p2, bool erase, int limitx1, int limitx2, int mode)
        {
            lineGraphics = Graphics.FromImage(gresultbmp);
            if (erase)
            {
                SolidBrush myBrush;
                myBrush = new System.Drawing.SolidBrush(Const.GRAPHBGCOLOR);				
                lineGraphics.FillRectangle(myBrush, new Rectangle(0, 0, gresb.Width, gresb.Height));				
                myBrush.Dispose();
            }
            lineGraphics.DrawImage(gresbmp, 0, 0);
            int i = limitx1;
            int limitx = limitx2;
            if (limitx > gresb.Width) limitx = gresb.Width;
            while (i < limitx)
            {
                int i2;
                int d1, d2, d3, d4;
                i2 = i;
                d1 = data1[(i * limitx2) / limitx];
                if (d1 > gresb.Height) d1 = gresb.Height;
                d2 = data2[(i * limitx2) / limitx];
                if (d2 > gresb.Height) d2 = gresb.Height;
                i++;
                d3 = data1[(i * limitx2) / limitx];
                if (d3 > gresb.Height) d3 = gresb.Height;
                d4 = data2[(i * limitx2) / limitx];
                if (d4 > gresb.Height) d4 = gresb.Height;
                if (mode == 0)
                {
                    lineGraphics.DrawLine(p2, i2, d2, i2, 0);
                    lineGraphics.DrawLine(p2, i, d4, i, 0);
                }
                else
                    lineGraphics.DrawLine(p2, i2, d2, i, d4);
                lineGraphics.DrawLine(p1, i2, d1, i, d3);
            }
            gresb.Image = gresultbmp;
            lineGraphics.Dispose();
        }
        /// <summary>
        /// Paints tolerance bands into gtolbmp, which reaches the screen only when DrawXYGraphBox
        /// runs with mode 1 and copies it into the grid. Runs of equal values, from limitx1 to the
        /// smaller of limitx2 and width - 1 (inclusive), merge into one rectangle. With uppertoler
        /// set, ndat 50, 50, 50, 80 gives a 3-pixel-wide band of height 50 and a 1-pixel band of
        /// height 80.
        /// </summary>
        public void DrawToler(Int16[] ndat, System.Drawing.Pen p, bool erase, bool uppertoler, int limitx1, int limitx2)
        {
            lineGraphics = Graphics.FromImage(gtolbmp);
            if (erase)
            {
                SolidBrush myBrush;
                myBrush = new System.Drawing.SolidBrush(Const.GRAPHBGCOLOR);				
                lineGraphics.FillRectangle(myBrush, new Rectangle(0, 0, gresb.Width, gresb.Height));				
                myBrush.Dispose();
            }
            int i = limitx1;
            int limitx;
            limitx = gresb.Width - 1;
            if (limitx2 < limitx) limitx = limitx2;
            // Upper bands fill from the top edge down to the value; lower bands fill from the
            // value downward over 240 - value pixels.
            if (uppertoler)
                while (i <= limitx)
                {
                    int i2, i3;
                    int d1, d2;
                    i2 = i;
                    d1 = ndat[i];
                    if (d1 > gresb.Height) d1 = gresb.Height;
                    i++;
                    while ((i <= limitx) && (d1 == ndat[i])) { i++; }
                    i3 = i;
                    d2 = ndat[i - 1];
                    if (d2 > gresb.Height) d2 = gresb.Height;
                    lineGraphics.FillRectangle(new System.Drawing.SolidBrush(p.Color), i2, 0, i3 - i2, d2);
                }
            else
                while (i <= limitx)
                {
                    int i2, i3;
                    int d1, d2;
                    i2 = i;
                    d1 = ndat[i];
                    if (d1 > gresb.Height) d1 = gresb.Height;
                    i++;
                    while ((i <= limitx) && (d1 == ndat[i])) { i++; }
                    i3 = i;
                    d2 = ndat[i - 1];
                    if (d2 > gresb.Height) d2 = gresb.Height;
                    lineGraphics.FillRectangle(new System.Drawing.SolidBrush(p.Color), i2, d1, i3 - i2, 240 - d2);
                }
            lineGraphics.Dispose();
        }
        /// <summary>
        /// Rebuilds gcurbmp from gresultbmp on each call, so the previous cursor disappears and
        /// only the new vertical line at x, clamped to 0 through width - 1, is shown.
        /// </summary>
        public void DrawCur(int x, System.Drawing.Pen p)
        {
            lineGraphics = Graphics.FromImage(gcurbmp);
            lineGraphics.DrawImage(gresultbmp, 0, 0);
            if (x >= gresb.Width) x = gresb.Width - 1;
            if (x < 0) x = 0;
            lineGraphics.DrawLine(p, x, 0, x, gresb.Height);
            gresb.Image = gcurbmp;
            lineGraphics.Dispose();
        }
        /// <summary>
        /// Same as DrawCur for the secondary box, built from gresult2bmp into gcur2bmp.
        /// </summary>
        public void DrawCur2(int x, System.Drawing.Pen p)
        {
            lineGraphics = Graphics.FromImage(gcur2bmp);
            lineGraphics.DrawImage(gresult2bmp, 0, 0);
            if (x >= gresb2.Width) x = gresb2.Width - 1;
            if (x < 0) x = 0;
            lineGraphics.DrawLine(p, x, 0, x, gresb2.Height);
            gresb2.Image = gcur2bmp;
            lineGraphics.Dispose();
        }
        /// <summary>
        /// Sends one dial digit through TelCmd as command 10. Pulse mode (func 7) sends the digit
        /// as its count, with 0 sent as 10, plus var.PulseBreakParam, var.PulseMakeParam and 500.
        /// Tone mode (func 5) sends the standard DTMF row and column frequencies in hertz, the two
        /// var tone levels times ten, and 100, 100. Pulse mode sends nothing for "*" and "#", and
        /// no mode sends anything for any other string.
        /// </summary>
        public void senddial(string n, bool dialmodetone)
        {
            switch (n)
            {
                case "1":
                    if (!dialmodetone)
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 7;
                        TelCmd.data0 = 1;
                        TelCmd.data1 = (Int16)var.PulseBreakParam;
                        TelCmd.data2 = (Int16)var.PulseMakeParam;
                        TelCmd.data3 = 500;
                        SendMeasCmd(TelCmd);
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        // Keypad row 697 Hz with columns 1209, 1336 and 1477 Hz gives 1, 2 and 3;
                        // rows 770, 852 and 941 Hz serve 4 to 6, 7 to 9, and *, 0, #.
                        TelCmd.data0 = 697;
                        TelCmd.data1 = 1209;
                        // Tone levels are scaled by 10 and cast to Int16, so a level of 3 is sent
                        // as 30.
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                case "2":
                    if (!dialmodetone)
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 7;
                        TelCmd.data0 = 2;
                        TelCmd.data1 = (Int16)var.PulseBreakParam;
                        TelCmd.data2 = (Int16)var.PulseMakeParam;
                        TelCmd.data3 = 500;
                        SendMeasCmd(TelCmd);
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 697;
                        TelCmd.data1 = 1336;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                case "3":
                    if (!dialmodetone)
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 7;
                        TelCmd.data0 = 3;
                        TelCmd.data1 = (Int16)var.PulseBreakParam;
                        TelCmd.data2 = (Int16)var.PulseMakeParam;
                        TelCmd.data3 = 500;
                        SendMeasCmd(TelCmd);
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 697;
                        TelCmd.data1 = 1477;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                case "4":
                    if (!dialmodetone)
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 7;
                        TelCmd.data0 = 4;
                        TelCmd.data1 = (Int16)var.PulseBreakParam;
                        TelCmd.data2 = (Int16)var.PulseMakeParam;
                        TelCmd.data3 = 500;
                        SendMeasCmd(TelCmd);
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 770;
                        TelCmd.data1 = 1209;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                case "5":
                    if (!dialmodetone)
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 7;
                        TelCmd.data0 = 5;
                        TelCmd.data1 = (Int16)var.PulseBreakParam;
                        TelCmd.data2 = (Int16)var.PulseMakeParam;
                        TelCmd.data3 = 500;
                        SendMeasCmd(TelCmd);
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 770;
                        TelCmd.data1 = 1336;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                case "6":
                    if (!dialmodetone)
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 7;
                        TelCmd.data0 = 6;
                        TelCmd.data1 = (Int16)var.PulseBreakParam;
                        TelCmd.data2 = (Int16)var.PulseMakeParam;
                        TelCmd.data3 = 500;
                        SendMeasCmd(TelCmd);
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 770;
                        TelCmd.data1 = 1477;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                case "7":
                    if (!dialmodetone)
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 7;
                        TelCmd.data0 = 7;
                        TelCmd.data1 = (Int16)var.PulseBreakParam;
                        TelCmd.data2 = (Int16)var.PulseMakeParam;
                        TelCmd.data3 = 500;
                        SendMeasCmd(TelCmd);
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 852;
                        TelCmd.data1 = 1209;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                case "8":
                    if (!dialmodetone)
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 7;
                        TelCmd.data0 = 8;
                        TelCmd.data1 = (Int16)var.PulseBreakParam;
                        TelCmd.data2 = (Int16)var.PulseMakeParam;
                        TelCmd.data3 = 500;
                        SendMeasCmd(TelCmd);
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 852;
                        TelCmd.data1 = 1336;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                case "9":
                    if (!dialmodetone)
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 7;
                        TelCmd.data0 = 9;
                        TelCmd.data1 = (Int16)var.PulseBreakParam;
                        TelCmd.data2 = (Int16)var.PulseMakeParam;
                        TelCmd.data3 = 500;
                        SendMeasCmd(TelCmd);
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 852;
                        TelCmd.data1 = 1477;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                // Pulse mode sends nothing for this key.
                case "*":
                    if (!dialmodetone)
                    {
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 941;
                        TelCmd.data1 = 1209;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                case "0":
                    if (!dialmodetone)
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 7;
                        // Zero goes out as a count of 10 in pulse mode.
                        TelCmd.data0 = 10;
                        TelCmd.data1 = (Int16)var.PulseBreakParam;
                        TelCmd.data2 = (Int16)var.PulseMakeParam;
                        TelCmd.data3 = 500;
                        SendMeasCmd(TelCmd);
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 941;
                        TelCmd.data1 = 1336;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
                // As with "*", only tone mode sends a command for this key.
                case "#":
                    if (!dialmodetone)
                    {
                    }
                    else
                    {
                        TelCmd.size = (Int16)(Marshal.SizeOf(TelCmd));
                        TelCmd.cmd = 10;
                        TelCmd.func = 5;
                        TelCmd.data0 = 941;
                        TelCmd.data1 = 1477;
                        TelCmd.data2 = (Int16)(var.ToneLowParam * 10);
                        TelCmd.data3 = (Int16)(var.ToneHighParam * 10);
                        TelCmd.data4 = 100;
                        TelCmd.data5 = 100;
                        SendMeasCmd(TelCmd);
                    }
                    break;
            }
        }
        /// <summary>
        /// Captures the form for an HTML or PDF document, and only when graphics are enabled in the
        /// document setup. Show and Application.DoEvents let pending messages, including painting,
        /// be processed, so the form is drawn before docPrintSzkrin captures it. The form closes
        /// afterwards.
        /// </summary>
        public void docprscreen()
        {
            if (var.doctype.HtmlType || var.doctype.PdfType)
            {
                if (var.setupdocument.Graphics)
                {
                    this.Show();
                    Application.DoEvents();
                    docPrintSzkrin();
                    this.Close();
                }
            }
        }
    }
}
