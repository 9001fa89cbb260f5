/*
 * Starts the instrument application and hands control to the main menus. The constructor runs the
 * activation handler once. That handler loads variables and saved settings, shows the start
 * picture, and starts a background thread that reads the text strings. It also arms a 10 ms timer.
 * On its single tick, the timer initialises the native measurement library with the calibration
 * folder, sets up options, images, cables and I2C, and waits for the string thread. It then shows
 * the normal or TI main menu in a loop until that menu closes with anything other than Retry. The
 * class also holds static helpers for the build stamp, registry decimal separator, button images
 * and restarting the process.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace DorroDor
{
    public class MainForm : Form
    {
        /// <summary>
        /// Native entry point that takes a flag and a byte buffer. It is called with flag 1 and a
        /// null-terminated ANSI path at startup, and with flag 0 and a null buffer when the menu
        /// loop ends or the process restarts.
        /// </summary>
        [DllImport("meas", CharSet = CharSet.Ansi)]
        private static extern void measinit(int flag, byte[] buf);
        [DllImport("coredll.dll", EntryPoint = "RegFlushKey")]
        public static extern int RegFlushKey(uint hKey);
        /// <summary>
        /// Key handle passed to RegFlushKey after the decimal separator is written.
        /// </summary>
        static uint HKey = 0x80000001;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;
        
        private Thread readstr;

        /// <summary>
        /// Makes the variable and settings initialisation in MainForm_Activated run only on its
        /// first call.
        /// </summary>
        private bool FirstRun = true;
        public MainForm(string[] args)
        {
            InitializeComponent();
            FirstRun = true;
            // Called directly rather than waiting for activation, so the start screen, string
            // thread and timer are set up during construction.
            MainForm_Activated(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm";
            this.ResumeLayout(false);
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            if (FirstRun)
            {
                var.Init_Variables();
                loadSetup();
                
                FirstRun = false;
            }

            var.Start_AutoPowerOff = DateTime.Now;//Reset auto power-off timer

            //Opening screen down 
            string path = (var.AppPath + "\\pic\\").Replace('\\', Path.DirectorySeparatorChar);
            // The optional optstart.bmp screen is shown modally, so it has closed before the start
            // picture is built.
            if (File.Exists(path + "optstart.bmp"))
            {
                OptStartForm screenLight = new OptStartForm(path + "optstart.bmp");
                screenLight.ShowDialog();
                screenLight = null;
            }

            Bitmap pic = new Bitmap(path + "start.bmp");
            // The first line of Ident.txt picks a variant start picture; if it matches neither
            // constant, start.bmp stays.
            if (File.Exists("\\FlashDisk\\CalData\\Ident.txt"))
            {
                string IdentStr;
                using (StreamReader sr = new StreamReader("\\FlashDisk\\CalData\\Ident.txt"))
                {
                    IdentStr = sr.ReadLine();
                }
                if (IdentStr == Const.TALRIVIO35STR) { pic = new Bitmap(path + "start1.bmp"); }
                if (IdentStr == Const.ELQ200STR) { pic = new Bitmap(path + "start2.bmp"); }
            }          
            PictureBox preparingpic = new PictureBox();
            preparingpic.Name = "openpic";
            preparingpic.Size = new System.Drawing.Size(pic.Size.Width, pic.Size.Height);
            preparingpic.Image =(Image) pic;
            this.Controls.Add(preparingpic);
            preparingpic.Location = new System.Drawing.Point(0, 0);

            // Text strings load on this thread while the form comes up; timer1_Tick joins it
            // before any menu calls txt.GetText.
            readstr = new Thread(txt.ReadStrings);
            readstr.Start();
            
            // The short interval makes the one-off startup tick fire almost as soon as the message
            // loop runs.
            timer1.Interval = 10;
            timer1.Enabled = true; 
        }

        /// <summary>
        /// Returns the build stamp from the executable's PE header, for example 86400 seconds gives
        /// "1970-01-02 00:00" with flag true and "v7001020000" with flag false.
        /// </summary>
        public static string getswversion(bool flag)
        {
            byte[] bin = new byte[2048];
            FileStream sr = new FileStream(Assembly.GetExecutingAssembly().Location, FileMode.Open, FileAccess.Read);
            sr.Read(bin, 0, 2048);
            sr.Close();
            // Per the PE format, offset 60 holds the PE header's offset, and 8 bytes into that
            // header is the time stamp as seconds since 1970 UTC.
            int sehead = BitConverter.ToInt32(bin, 60); // Get the Header
            int time = BitConverter.ToInt32(bin, sehead + 8); // Gets the time stamp.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dt = dt.AddSeconds(time);
            if(flag) 
                return dt.ToString("yyyy-MM-dd HH:mm");
            else
                return "v" + dt.ToString("yyMMddHHmm");
        }

        void timer1_Tick(object sender, EventArgs e)
        {
            // Disabled first so the whole startup sequence below runs exactly once.
            timer1.Enabled = false;

            // The native call takes a C-style string, so the ANSI bytes are copied into a buffer
            // one byte longer and ended with a zero.
            Byte[] StaticString = System.Text.Encoding.Default.GetBytes("\\FlashDisk\\CalData\\".ToCharArray());
            Byte[] buf = new byte[StaticString.Length + 1];

            for (int i = 0; i < StaticString.Length; i++)
                buf[i] = StaticString[i];

            buf[StaticString.Length] = 0;
            measinit(0x1, buf);

            GetStatusForm statusform = new GetStatusForm();

            // Set Date and time from compile.
            SetDateTimeMenu sDateTimeMenu = new SetDateTimeMenu();
            sDateTimeMenu.setdatetime_from_compiledate();
            sDateTimeMenu = null;

            #region variable stauff for measurement.
            #region gepkonyv
            // With GEPKONYV at 1 every listed option except Interruption is switched on;
            // LocalSystems is set to DT just before the switch, so only the DT branch can run,
            // giving "DT " and the normal main menu.
            if (var.GEPKONYV == 1)
            {
                var.options.ActiveBridge = true;
                var.options.PassiveBridge = true;
                var.options.Selt = true;
                var.options.Spectrogram = true;
                var.options.VFPackage = true;
                var.options.SpectralTrace = true;
                var.options.Vectoring = true;
                var.options.LoadedCables = true;
                var.options.MSCables = true;
                var.options.Interruption = false;
                var.options.LocalSystems = var.LocalSystemsType.DT;
                switch (var.options.LocalSystems)
                {
                    case var.LocalSystemsType.None:
                        var.options.LocalSystemName = "";
                        var.options.TypeOfMainmenu = var.MainMenuType.Normal;
                        break;
                    case var.LocalSystemsType.DT:
                        var.options.LocalSystemName = "DT ";
                        var.options.TypeOfMainmenu = var.MainMenuType.Normal;
                        break;
                    case var.LocalSystemsType.TI:
                        var.options.LocalSystemName = "TI ";
                        var.options.TypeOfMainmenu = var.MainMenuType.TI;
                        break;
                }
            }
            #endregion
            #endregion

            LoadBMBImages();
            Cable.SetCables();
            I2C I2Cdev = new I2C();

            // Blocks until txt.ReadStrings finishes, so the menus below always see loaded strings.
            readstr.Join();

            DialogResult result;
            // A menu closing with Retry (as MenuOthersTI passes up after settings return Retry)
            // builds a fresh WIFI object and menu. Any other result ends the loop.
            do
            {
                WIFI wifi = new WIFI(false);

                if (var.options.TypeOfMainmenu == var.MainMenuType.Normal)
                {
                    MainM mainform = new MainM();
                    result = mainform.ShowDialog();
                    mainform = null;
                }
                else
                {
                    TI_MainMenu ti_mainform = new TI_MainMenu();
                    result = ti_mainform.ShowDialog();
                    ti_mainform = null;
                }
            }
            while (result == DialogResult.Retry);
            // After the last menu closes, the application is told to exit and the native library
            // is called with flag 0.
            Application.Exit();
            measinit(0x0, null);
        }

        /// <summary>
        /// Rebuilds the shared image list from bmb0.bmp to bmb76.bmp (77 images, 103 by 59 pixels).
        /// The menus pick button images by these indices, and TI_MainMenu calls this again each
        /// time it is built.
        /// </summary>
        public static void LoadBMBImages()
        {
            String path = (var.AppPath + "\\pic\\bmb\\").Replace('\\', Path.DirectorySeparatorChar);
            var.bmbimglist = new ImageList();
            var.bmbimglist.ImageSize = new System.Drawing.Size(103, 59);
            var.bmbimglist.Images.Clear();
            for (int i = 0; i < 77; i++)
            {
                String name = i.ToString("D");
                Bitmap bImage = new Bitmap(path + "bmb" + name + ".bmp");
                var.bmbimglist.Images.Add(bImage);
            }
        }

        /// <summary>
        /// Returns false when no settings file was read, and the defaults from Init_Variables stay
        /// in force. The lead calibration is loaded and the loop mode set in either case.
        /// </summary>
        private bool loadSetup()
        {
            GenSetMenu.Genset genset = new GenSetMenu.Genset();
            LoadTSC();
            // Returns 0 when nothing was read, which leaves every var setting below at its
            // Init_Variables default.
            int size = FileIO.ReadStructFromFile<GenSetMenu.Genset>(out genset, "\\Stp", FFiles.slf_struct[9].ShortName + ".stp", 0);
            if (size != 0)
            {
                var.OperatorName = genset.opnam;
                var.ActLang = genset.ActLang;
                var.pvunit = genset.pvunit;
                var.BridgeSlaveType = genset.BridgeSlaveType;
                var.PowerOffTime = genset.PowerOffTime;
                var.SaveWarning = genset.SaveWarning;
                var.Cabletype = genset.Cabletype;
                var.Preset = genset.Preset;
                var.SlaveOnOff = genset.SlaveOnOff;
                var.SaveToUSB = genset.SaveToUSB;
                var.Backlight = genset.Backlight;
            }
            // The loop mode follows the slave type, as in the settings screen.
            var.LCmode = var.BridgeSlaveType == var.BrSlaveType.None ? var.LCmodeType.Manual : var.LCmodeType.Automatic;
            return size != 0;
        }

        /// <summary>
        /// Loads the lead calibration. All six values default to 0.1. When leadcal.dat exists, it
        /// is read as six floats in file order, three for ra, rb, re and then three for pra, prb,
        /// pre.
        /// </summary>
        private void LoadTSC()
        {
            var.TlCal.ra = 0.1f;
            var.TlCal.rb = 0.1f;
            var.TlCal.re = 0.1f;
            var.TlCal.pra = 0.1f;
            var.TlCal.prb = 0.1f;
            var.TlCal.pre = 0.1f;

            if (!File.Exists("\\FlashDisk\\CalData\\leadcal.dat")) return;
            FileStream fs = File.Open("\\FlashDisk\\CalData\\" + "\\leadcal.dat", FileMode.Open);
            BinaryReader reader = new BinaryReader(fs);
            float rx, ry, rz;
            float rx0, ry0, rz0;
            rx = reader.ReadSingle();
            ry = reader.ReadSingle();
            rz = reader.ReadSingle();
            rx0 = reader.ReadSingle();
            ry0 = reader.ReadSingle();
            rz0 = reader.ReadSingle();
            reader.Close();

            // Each triple is taken only if all three values are below 10. For example rx=0.2,
            // ry=12, rz=0.3 leaves ra, rb and re at 0.1, while the second triple is judged on its
            // own.
            if (rx < 10 && ry < 10 && rz < 10)
            {
                var.TlCal.ra = rx;
                var.TlCal.rb = ry;
                var.TlCal.re = rz;
            }

            if (rx0 < 10 && ry0 < 10 && rz0 < 10)
            {
                var.TlCal.pra = rx0;
                var.TlCal.prb = ry0;
                var.TlCal.pre = rz0;
            }
        }

        /// <summary>
        /// Reads sDecimal from the current user's International key, falling back to "." when the
        /// key or the value is absent.
        /// </summary>
        public static string ReadDecimalSeparatorFromRegistry()
        {
            Object value = null;
            Microsoft.Win32.RegistryKey subkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\International", false); // open sub key for read only
            if (subkey != null)
            {
                value = subkey.GetValue("sDecimal");
                subkey.Close();
            }
            if (value != null)
                return (string)value.ToString();
            return ".";
        }

        /// <summary>
        /// Creates the key if needed, writes sDecimal and flushes, so the new separator is written
        /// out to storage.
        /// </summary>
        public static void WriteDecimalSeparatorToRegistry(string value)
        {
            Microsoft.Win32.RegistryKey subkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\International"); // open (or make) sub key for read and write
            if (subkey != null)
            {
                subkey.SetValue("sDecimal", value);
                subkey.Close();
                RegFlushKey(HKey);
            }
        }

        /// <summary>
        /// Calls measinit with flag 0, starts a new copy of this executable from AppPath, then
        /// kills the current process.
        /// </summary>
        public static void Restart()
        {
            measinit(0x0, null);
            System.Diagnostics.Process.Start((var.AppPath + "\\" + Assembly.GetExecutingAssembly().GetName().Name + ".exe").Replace('\\', Path.DirectorySeparatorChar), null);
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }       
    }
}
