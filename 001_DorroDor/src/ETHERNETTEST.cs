/*
 * Runs a network check on a measuring form. EthernetMenuInit builds a list box and sets temp file
 * paths, then a one-second timer, and later the fb2 button, call Run. Run first runs ipconfig /all
 * through a generated batch file and parses the redirected output for an adapter index. It then
 * switches the adapter's TCP/IP registry key to DHCP, releases and renews that index, and parses
 * the IPv4 address from a second ipconfig /all. Every shell step reuses one batch path and one
 * output path in the temp folder, deleting both before and after use, and the list box takes the
 * pass colour unless no address was found or it reads 0.0.0.0.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using Microsoft.Win32;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
namespace DorroDor
{
    /// <summary>
    /// Run depends on EthernetMenuInit having been called first, since that creates the list box
    /// and sets the file paths every step uses.
    /// </summary>
    class ETHERNETTEST : MeasForm
    {
        /// <summary>
        /// One-shot: its first tick disposes it and starts the scan, so the scan runs once by
        /// itself about a second after EthernetMenuInit.
        /// </summary>
        protected System.Windows.Forms.Timer StartTimer;
        protected ListBox ListBox;

        /// <summary>
        /// Only fb2 is left enabled, relabelled as the scan button and wired to rerun the scan; the
        /// list box does not exist until EthernetMenuInit.
        /// </summary>
        public ETHERNETTEST()
        {
            this.Name = "EthernetTest";
            this.fb1.Enabled = false;
            this.fb2.Enabled = true;
            this.fb3.Enabled = false;
            this.fb4.Enabled = false;
            this.fb5.Enabled = false;
            this.fb6.Enabled = false;

            this.startstopButton.Visible = false;
            this.helpButton.Visible = false;

            this.DisableInfo();

            this.fb2.Text = txt.GetText(txt.SCANSTR);
            this.fb2.Click += new System.EventHandler(fb2_Click);

            this.TopMost = true;
            Application.DoEvents();
        }
        public void EthernetMenuInit()
        {
            HeadMenu.Text = txt.GetText(txt.ETHERNETTESTSTR);
            this.HeadInit();
            ListBox = new ListBox();
            ListBox.Location = new Point(20, 50);
            // The right edge stops 20 pixels short of the start/stop button (20 left margin plus
            // 20), and the bottom ends 15 pixels above the function buttons' row.
            ListBox.Size = new Size(startstopButton.Left - 40, fb1.Top - 50 - 15);
            ListBox.BackColor = Const.HEADBGCOLOR;
            ListBox.ForeColor = Const.HEADFONTCOLOR;
            ListBox.Font = new Font("Courier New", 12);
            ListBox.Items.Clear();
            this.Controls.Add(ListBox);
            
            // Both the batch file and the file its output is redirected to live in the temp
            // folder, and every shell step reuses these two names.
            TempPath = System.IO.Path.GetTempPath();
            BatFilename = TempPath + "P.bat";
            ResFilename = TempPath + "P.txt";
            this.TopMost = true;
            Application.DoEvents();
			
            StartTimer = new System.Windows.Forms.Timer();
            StartTimer.Tick += new System.EventHandler(this.StartTimer_Tick);
            StartTimer.Interval = 1000;
            StartTimer.Enabled = true;
        }
        private void StartTimer_Tick(System.Object sender, System.EventArgs e)
        {
            // Disposing here makes the timer fire only once; later scans come from fb2.
            StartTimer.Dispose();
            StartTimer = null;
            Run();
        }
        private void fb2_Click(Object sender, EventArgs e)
        {
            Run();
        }
        /// <summary>
        /// Order matters: GetAdapterIndex sets EthernetIndex, which SetEthernetControllerParameter
        /// passes to the release and renew, and only then is the address read back. Buttons stay
        /// disabled and the list hidden for the whole blocking run, so a second scan cannot start
        /// mid-run.
        /// </summary>
        private void Run()
        {
            PleaseWait pleasewait = new PleaseWait(txt.GetText(txt.SCANSTR));
            pleasewait.Visible = true;
            pleasewait.TopMost = true;

            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            escButton.Enabled = false;
            fb2.Enabled = false;

            
            ListBox.Visible = false;
            ListBox.Items.Clear();

            Application.DoEvents();

            GetAdapterIndex();
            SetEthernetControllerParameter();
            GetIpAddress();

            ListBox.Visible = true;

            prnscrButton.Enabled = true;
            helpButton.Enabled = true;
            escButton.Enabled = true;
            fb2.Enabled = true;

            pleasewait.Visible = false;
            pleasewait = null;

            // Results are added only after the list is shown again; an index of -1 means the
            // adapter string never appeared in the ipconfig output.
            AddListBox("Adapter index: " + EthernetIndex.ToString());
            if(IPAddress == null) AddListBox("IP Address: null");
            else AddListBox("IP Address: " + IPAddress);
            if (IPAddress == null || IPAddress == "0.0.0.0") ListBox.BackColor = Const.COLORFAIL;
            else ListBox.BackColor = Const.COLORPASS;
            
            Application.DoEvents();
        }
        /// <summary>
        /// Selecting the newest item scrolls it into view, and clearing the selection right after
        /// removes the highlight; focus then goes back to fb2.
        /// </summary>
        private void AddListBox(string str)
        {
            this.HeadInit();
            ListBox.Items.Add(str);
            ListBox.SelectedIndex = ListBox.Items.Count - 1;
            ListBox.SelectedIndex = -1;
            fb2.Focus();
        }
        /// <summary>
        /// Because output is redirected to a file, the command runs from a generated batch file
        /// with shell execute, and the file is parsed after the process exits. EthernetIndex
        /// becomes -1 if the adapter string is not found.
        /// </summary>
        private void GetAdapterIndex()
        {
            DeleteFiles();
            string cmd = "ipconfig /all > \"" + ResFilename + "\"";
            StreamWriter wfile = new StreamWriter(BatFilename, false);
            wfile.WriteLine(cmd);
            wfile.Close();
            // Waits until the batch file's size equals the command plus the line end WriteLine
            // writes (CR LF, 2 bytes, on CE; 1 byte on Linux). This loop spins with no timeout.
            while (true)
            {
                if (new System.IO.FileInfo(BatFilename).Length == cmd.Length + Environment.NewLine.Length) break;
            }

            ProcessStartInfo procStartInfo = new ProcessStartInfo();
            procStartInfo.FileName = BatFilename;
            procStartInfo.UseShellExecute = true;
            Process aa = System.Diagnostics.Process.Start(procStartInfo);
            aa.WaitForExit();
            // Pauses another second after the batch process exits before the output file is
            // opened.
            Thread.Sleep(1000);
            StreamReader rfile;
            rfile = new StreamReader(ResFilename);
            EthernetIndex = GetValue(rfile, "AX88772B1");
            rfile.Close();
            DeleteFiles();
        }
        /// <summary>
        /// Same batch-file steps as GetAdapterIndex, but it reads the first line containing "IPv4
        /// Address" anywhere in the output; IPAddress is null if there is none.
        /// </summary>
        private void GetIpAddress()
        {
            DeleteFiles();
            string cmd = "ipconfig /all > \"" + ResFilename + "\"";
            StreamWriter wfile = new StreamWriter(BatFilename, false);
            wfile.WriteLine(cmd);
            wfile.Close();
            // Same size wait as in GetAdapterIndex.
            while (true)
            {
                if (new System.IO.FileInfo(BatFilename).Length == cmd.Length + Environment.NewLine.Length) break;
            }

            ProcessStartInfo procStartInfo = new ProcessStartInfo();
            procStartInfo.FileName = BatFilename;
            procStartInfo.UseShellExecute = true;
            Process aa = System.Diagnostics.Process.Start(procStartInfo);
            aa.WaitForExit();
            Thread.Sleep(1000);
            StreamReader rfile;
            rfile = new StreamReader(ResFilename);
            IPAddress = GetStrValue(rfile, "IPv4 Address");
            rfile.Close();
            DeleteFiles();
        }
        /// <summary>
        /// Finds the first line containing str, then parses the second line after it, collecting
        /// every digit that follows that line's first colon. A parsed line "Index . . : 12" gives
        /// 12, and "x : 1a2" also gives 12 because non-digits are skipped. Returns -1 only when str
        /// never appears.
        /// </summary>
        private int GetValue(StreamReader rfile, string str)
        {
            string astr;
            while (true)
            {
                astr = rfile.ReadLine();
                if (astr == null) return -1;
                if (astr.Contains(str)) break;
            }
            // The first read is discarded; the value sits two lines below the matching line.
            astr = rfile.ReadLine();
            astr = rfile.ReadLine();

            int i;

            for (i = 0; astr[i] != ':'; i++) ;
            string value;
            value = "";
            for (; i < astr.Length; i++)
            {
                if (Char.IsDigit(astr[i])) value += astr[i];
            }
            return int.Parse(value);
           
        }
        /// <summary>
        /// Returns the text of the first line containing str, starting two characters after its
        /// first colon, which skips the colon and one space; for "IPv4 Address : X" it returns "X".
        /// Returns null at end of file.
        /// </summary>
        private string GetStrValue(StreamReader rfile, string str)
        {
            string astr;
            while (true)
            {
                astr = rfile.ReadLine();
                if (astr == null) return null;
                if (astr.Contains(str)) break;
            }

            int i;

            for (i = 0; astr[i] != ':'; i++) ;
            i = i + 2;
            return astr.Substring(i);

        }
        /// <summary>
        /// The Exists checks let this run before either file was ever created, as on the first
        /// scan.
        /// </summary>
        private void DeleteFiles()
        {
            if(System.IO.File.Exists(BatFilename)) System.IO.File.Delete(BatFilename);
            if (System.IO.File.Exists(ResFilename)) System.IO.File.Delete(ResFilename);
        }
        /// <summary>
        /// The key is opened writable because SetParams deletes and writes values. After closing
        /// it, WM_WININICHANGE is broadcast and HKEY_LOCAL_MACHINE is flushed before the adapter is
        /// released and renewed with the index found earlier.
        /// </summary>
        private void SetEthernetControllerParameter()
        {
            network_key = Registry.LocalMachine.OpenSubKey("Comm\\AX88772B1\\Parms\\Tcpip", true);
            SetParams();
            network_key.Close();
            SafeNativeMethods.PostMessage(SafeNativeMethods.HWND_BROADCAST, SafeNativeMethods.WM_WININICHANGE, 0, 5000);
            FlushMethods.RegFlushKey(FlushMethods.HKEY_LOCAL_MACHINE);
            PC_Release_Renew(EthernetIndex);
        }
        /// <summary>
        /// Runs ipconfig /release and then /renew for the given index, each from its own batch file
        /// with output redirected to the result file, which is deleted without being read. An index
        /// of -1 is passed through as written.
        /// </summary>
        private void PC_Release_Renew(int index)
        {
            DeleteFiles();
            string cmd = "ipconfig /release " + index.ToString() + " > \"" + ResFilename + "\"";
            StreamWriter wfile = new StreamWriter(BatFilename, false);
            wfile.WriteLine(cmd);
            wfile.Close();
            // Same size wait as in GetAdapterIndex.
            while(true)
            {
                if (new System.IO.FileInfo(BatFilename).Length == cmd.Length + Environment.NewLine.Length) break;
            }

            ProcessStartInfo procStartInfo = new ProcessStartInfo();
            procStartInfo.FileName = BatFilename;
            procStartInfo.UseShellExecute = true;
            Process aa = System.Diagnostics.Process.Start(procStartInfo);
            aa.WaitForExit();
            Thread.Sleep(1000);
            DeleteFiles();

            // The renew reuses the same batch and result paths, which DeleteFiles cleared just
            // above.
            cmd = "ipconfig /renew " + index.ToString() + " > \"" + ResFilename + "\"";
            wfile = new StreamWriter(BatFilename, false);
            wfile.WriteLine(cmd);
            wfile.Close();
            while (true)
            {
                if (new System.IO.FileInfo(BatFilename).Length == cmd.Length + Environment.NewLine.Length) break;
            }

            procStartInfo = new ProcessStartInfo();
            procStartInfo.FileName = BatFilename;
            procStartInfo.UseShellExecute = true;
            aa = System.Diagnostics.Process.Start(procStartInfo);
            aa.WaitForExit();
            Thread.Sleep(1000);
            DeleteFiles();

        }
        /// <summary>
        /// Each value is checked first because RegistryKey.DeleteValue throws when the value is
        /// missing. The static address, mask, gateway and DNS entries are removed, and EnableDHCP
        /// is deleted and written back so it ends as a DWORD of 1 whatever type it had before.
        /// </summary>
        private void SetParams()
        {
            if (network_key.GetValue("DNS") != null) network_key.DeleteValue("DNS");
            if (network_key.GetValue("DefaultGateway") != null) network_key.DeleteValue("DefaultGateway");
            if (network_key.GetValue("Subnetmask") != null) network_key.DeleteValue("Subnetmask");
            if (network_key.GetValue("IpAddress") != null) network_key.DeleteValue("IpAddress");
            if (network_key.GetValue("EnableDHCP") != null) network_key.DeleteValue("EnableDHCP");
            network_key.SetValue("EnableDHCP", 1, RegistryValueKind.DWord);
        }
            

/// <summary>
/// P/Invoke into coredll.dll; posting to HWND_BROADCAST (0xffff) sends the message to all top-level
/// windows.
/// </summary>
internal static class SafeNativeMethods
{
    [DllImport("coredll.dll")]
    public static extern bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

    public static IntPtr HWND_BROADCAST = (IntPtr)0xffff;
    public static int WM_WININICHANGE = 0x001A;
}

/// <summary>
/// RegFlushKey is given the predefined root handle value rather than an opened key; only
/// HKEY_LOCAL_MACHINE is used here.
/// </summary>
internal static class FlushMethods
{
    [DllImport("coredll.dll", SetLastError = true)]
    public static extern uint RegFlushKey(
       uint hKey
    );

    public static uint HKEY_CLASSES_ROOT = 0x80000000, HKEY_CURRENT_USER = 0x80000001, HKEY_LOCAL_MACHINE = 0x80000002, HKEY_USERS = 0x80000003;
}
        /// <summary>
        /// Open only inside SetEthernetControllerParameter, and SetParams relies on it being set.
        /// </summary>
        private RegistryKey network_key;
        /// <summary>
        /// -1 when the adapter string was not found; reused by the release and renew step.
        /// </summary>
        private int EthernetIndex;
        private string TempPath;
        private string BatFilename;
        private string ResFilename;
        /// <summary>
        /// null when no IPv4 line was found, which Run reports as a failure.
        /// </summary>
        private string IPAddress;

    }
}
