/*
 * Drives the program's communication screens end to end against real processes. The module scripts
 * run under python3 and are linked as COM1 or COM2 in AppPath, the FTP server is pyftpdlib on a
 * free loopback port, and the WiFi web server is queried with raw HTTP requests. Each test builds
 * disposable helpers in a using chain (settings backup, server, module, dialog Driver), so they
 * are torn down in reverse order. Driver answers modal dialogs from a WinForms timer while a
 * blocking call runs its own message loop, and Pump spins DoEvents for work that finishes later.
 * Several tests save var.measid and other static fields and put them back at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DorroDor;
using Xunit;

// The jobs that talk to the serial modules and the spectrogram plug-in: WiFi/FTP settings (scan),
// FTP upload, the WiFi web server, the Bluetooth and WiFi hardware tests, the spectrogram.
// The modules are the stand-ins stubs/wifi/wifi.py (COM1) and stubs/bt/bt.py (COM2), linked in the
// program's working folder (AppPath here); the FTP server is python3-pyftpdlib on 127.0.0.1.
// The process must run with libserial.so preloaded and TMPDIR set to a private folder (the program
// empties its temp folder).
public class CommTests
{
    /// <summary>
    /// Runs once before any test. It points the program's AppPath at the folder holding the
    /// assembly that declares var, where the module scripts and the Result and Stp folders are
    /// looked up, then loads the text table that txt.GetText reads.
    /// </summary>
    static CommTests()
    {
        var.AppPath = Path.GetDirectoryName(typeof(var).Assembly.Location);
        txt.ReadStrings();
    }

    /// <summary>
    /// Sequential layout with fixed-length string fields, so FileIO.WriteStructToFile writes a
    /// record of fixed size. WriteResult uses it as the first header of a result file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct Head1
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)] public string MeasId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] public string date;
    }

    /// <summary>
    /// Second header, appended by WriteResult right after Head1; only the fields set there get
    /// values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct Head2
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string operatorname;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)] public string resfilename;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string name, sernum, subver, swver;
        public short slavetype;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string slavesernum, slaveswvertxt;
        public short slaveswver;
    }

    // Answers the modal dialogs a job opens: each step waits for an open form it matches.
    sealed class Driver : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread only while a message loop runs, such as the
        /// nested loop of a modal dialog or Pump's DoEvents. Steps therefore run between the test's
        /// own calls.
        /// </summary>
        readonly System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 200 };
        /// <summary>
        /// Steps in order, each a predicate over an open form and an action on it; only the head
        /// step is ever tried.
        /// </summary>
        readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> steps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        /// <summary>
        /// Texts of answered message boxes plus the text of any exception a step threw; tests
        /// assert that it is empty or check its single entry.
        /// </summary>
        public readonly List<string> Seen = new List<string>();

        public Driver()
        {
            t.Tick += delegate
            {
                if (steps.Count == 0) return;
                // Takes the last visible open form the head step accepts, so the latest matching
                // dialog is preferred; with no match the step waits for the next tick.
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && steps.Peek().Key(x));
                // The step is dequeued before its action runs, so an action that throws is
                // consumed and recorded in Seen instead of being retried on every tick.
                try { if (f != null) steps.Dequeue().Value(f); }
                catch (Exception e) { Seen.Add(e.ToString()); }
            };
            t.Start();
        }
        public Driver On<T>(Func<T, bool> when, Action<T> act) where T : Form
        {
            // Wraps the typed predicate so that forms of other types are rejected before the cast;
            // returns this so calls can be chained.
            steps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T && when((T)f), f => act((T)f)));
            return this;
        }
        // A message box: its texts are kept in Seen, then OK (or Yes) is pressed.
        public Driver Ok<T>() where T : Form
        {
            return On<T>(f => true, f => { Seen.Add(Texts(f)); f.DialogResult = DialogResult.OK; });
        }
        public Driver Type(string s)
        {
            // Answers the next on-screen form whose type name is Keyboard: the text goes into
            // textBox1, then fb6 is clicked.
            return On<Form>(f => f.GetType().Name == "Keyboard", f => { Get<TextBox>(f, "textBox1").Text = s; Get<Button>(f, "fb6").PerformClick(); });
        }
        /// <summary>
        /// Steps not yet answered; tests check this count to tell which dialogs did or did not
        /// appear.
        /// </summary>
        public int Left { get { return steps.Count; } }
        public void Dispose() { t.Dispose(); }
    }

    /// <summary>
    /// Reads a field by name through reflection, walking up the base types because GetField on a
    /// derived type does not return private fields declared in a base class. Throws
    /// MissingFieldException when no class in the chain has the field.
    /// </summary>
    static T Get<T>(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return (T)f.GetValue(o);
        }
        throw new MissingFieldException(name);
    }

    static string Texts(Control c)
    {
        // Joins with | the texts of the direct children, followed by those of all deeper
        // descendants, and drops empty texts. For example, a box holding a label "Done" and an OK
        // button gives "Done|OK".
        return string.Join("|", c.Controls.Cast<Control>().Select(x => x.Text).Concat(c.Controls.Cast<Control>().Select(Texts)).Where(s => s != ""));
    }

    /// <summary>
    /// Keeps the UI message loop running until done returns true or ms milliseconds pass, checking
    /// every 20 ms. A final call of done decides the result, so a condition met right at the
    /// timeout still counts.
    /// </summary>
    static bool Pump(Func<bool> done, int ms)
    {
        Stopwatch w = Stopwatch.StartNew();
        while (!done() && w.ElapsedMilliseconds < ms)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return done();
    }

    static int FreePort()
    {
        // Port 0 lets the OS pick a free loopback port, which is read back and then released so
        // the FTP server or the module can bind it.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static Process Run(string args)
    {
        // Starts python3 with the given arguments. Standard error is redirected and read
        // asynchronously so the child never blocks on a full pipe; with no handler attached, its
        // lines are dropped.
        Process p = Process.Start(new ProcessStartInfo("/usr/bin/python3", args) { UseShellExecute = false, RedirectStandardError = true });
        p.BeginErrorReadLine();
        return p;
    }

    // A module stand-in linked under its port name in AppPath, the program's working folder here.
    sealed class Module : IDisposable
    {
        readonly Process p;
        /// <summary>
        /// cwd is captured when the object is built and restored in Dispose.
        /// </summary>
        readonly string link, cwd = Environment.CurrentDirectory;

        public Module(string script, string port, string args)
        {
            // The script creates this path once its port is ready; the constructor waits up to 5 s
            // for it.
            link = Path.Combine(var.AppPath, port);
            // Makes AppPath the current folder while the module runs, so a relative name such as
            // COM1 refers to the link.
            Environment.CurrentDirectory = var.AppPath;
            // The script gets AppPath as its first argument, followed by the unquoted extra
            // arguments such as --mute or --ftp-port N.
            p = Run("\"" + Path.Combine(var.AppPath, script) + "\" \"" + var.AppPath + "\" " + args);
            Assert.True(Pump(() => File.Exists(link), 5000), port + " not linked");
        }
        public void Dispose()
        {
            p.Kill();
            p.WaitForExit(5000);
            // Removes a link the killed script left behind, so the next Module's wait for the link
            // cannot succeed at once.
            if (File.Exists(link) || Directory.Exists(link)) File.Delete(link);
            Environment.CurrentDirectory = cwd;
        }
    }

    // The local FTP server (python3-pyftpdlib) on 127.0.0.1, user tester / secret, writing to root.
    sealed class FtpServer : IDisposable
    {
        readonly Process p;
        public readonly int Port = FreePort();
        public readonly string Root = Path.Combine(var.AppPath, "ftproot");

        public FtpServer()
        {
            // Starts from an empty root with an up folder, matching FTP_Folder "up" in
            // Settings(true), so any uploaded file found later comes from this run.
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
            Directory.CreateDirectory(Path.Combine(Root, "up"));
            // pyftpdlib options: -i bind address, -p port, -w write permission, -u and -P the
            // single user's login, -d the served folder.
            p = Run("-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -u tester -P secret -d \"" + Root + "\"");
            // The server counts as started once a TCP connect to its port succeeds, tried for up
            // to 10 s.
            Assert.True(Pump(() => { try { new TcpClient("127.0.0.1", Port).Close(); return true; } catch (SocketException) { return false; } }, 10000), "FTP server not started");
        }
        public void Dispose()
        {
            p.Kill();
            p.WaitForExit(5000);
            Directory.Delete(Root, true);
        }
    }

    // The stored WiFi/FTP settings are put back after each test.
    sealed class Settings : IDisposable
    {
        readonly string file = Path.Combine(var.AppPath, "Stp", FFiles.GetShortName(FFiles.ID_WIFIFTPSETTINGS) + FFiles.SaveSetup);
        readonly byte[] old;
        /// <summary>
        /// The in-memory entry as it was before the test, put back in Dispose.
        /// </summary>
        readonly CommonForm.wififtpentrystruct entry = CommonForm.wififtpentry;

        public Settings(bool lab)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Keeps the stored file's bytes, or null when there is none, so Dispose can restore or
            // delete it.
            old = File.Exists(file) ? File.ReadAllBytes(file) : null;
            // Deleting before loading makes each test start from what wifi_ftp_load leaves when no
            // file exists.
            File.Delete(file);
            CommonForm.wifi_ftp_load();
            if (!lab) return;
            // Lab settings: the FTP server address, user, password and folder match FtpServer.
            CommonForm.wififtpentry = new CommonForm.wififtpentrystruct
            {
                Wireless_Name = "LabNet", Wireless_Security = "WPA2_PSK", Wireless_Password = "labpass1",
                FTP_Server_Name = "127.0.0.1", FTP_Username = "tester", FTP_Password = "secret", FTP_Folder = "up"
            };
            // Saved so that code reading the settings file sees the lab values too.
            CommonForm.wifi_ftp_save();
        }
        public void Dispose()
        {
            if (old != null) File.WriteAllBytes(file, old);
            else File.Delete(file);
            CommonForm.wififtpentry = entry;
        }
    }

    /// <summary>
    /// Writes Result/name.res as Head1 (the given measurement id and the current time), then Head2,
    /// then extra bytes 0, 1, 2 and so on, wrapping at 256. With extra 6000, ftp_large is 6000
    /// bytes longer than ftp_small.
    /// </summary>
    static void WriteResult(string name, string measid, int extra)
    {
        string dir = Path.Combine(var.AppPath, "Result");
        Directory.CreateDirectory(dir);
        File.Delete(Path.Combine(dir, name + ".res"));
        // The invariant culture keeps the separators / and : whatever the machine's culture is.
        FileIO.WriteStructToFile(new Head1 { MeasId = measid, date = DateTime.Now.ToString("MM/dd/yyyy-HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) }, "\\Result", name + ".res");
        FileIO.WriteStructToFile(new Head2 { operatorname = "Kovacs", resfilename = name, name = "TALRIVIO35", swver = "1.00" }, "\\Result", name + ".res", (int)FileIO.Flags.Append, false);
        using (FileStream f = new FileStream(Path.Combine(dir, name + ".res"), FileMode.Append))
            for (int i = 0; i < extra; i++) f.WriteByte((byte)i);
    }

    static void PrivateTemp()
    {
        // The trailing slash is trimmed because GetTempPath returns the folder with one.
        Assert.True(Path.GetTempPath().TrimEnd('/') != "/tmp", "set TMPDIR to a private folder: the program empties its temp folder");
    }

    /// <summary>
    /// Subclass that only exposes the protected ListBox, so its colour and rows can be checked.
    /// </summary>
    class Scan : ScanningMenu
    {
        public Scan(bool flag) : base(flag) { }
        public ListBox List { get { return ListBox; } }
    }

    [Fact]
    public void WiFiSettingsScanListsNetworksAndKeepsSettings()
    {
        // Settings(false) starts from no stored file and whatever wifi_ftp_load sets without one.
        using (new Settings(false))
        using (new Module("wifi.py", "COM1", ""))
        using (WiFiFtpSettingsMenu m = new WiFiFtpSettingsMenu(true))
        using (Driver d = new Driver())
        {
            m.WiFiFtpSettingsMenuInit();
            m.Show();
            string[] rows = null;
            // Queued before fb1 is clicked, because the click opens the scan screen modally and
            // returns only after it closes. The step waits until the list has rows, records them,
            // picks the first and confirms.
            d.On<ScanningMenu>(s => Get<ListBox>(s, "ListBox").Items.Count > 0, s =>
            {
                ListBox l = Get<ListBox>(s, "ListBox");
                rows = l.Items.Cast<string>().ToArray();
                l.SelectedIndex = 0;
                Get<Button>(s, "startstopButton").PerformClick();
            });
            Get<Button>(m, "fb1").PerformClick();
            Assert.Equal(4, rows.Length);   // Sensor-AP's encryption is not supported
            Assert.Contains("LabNet", rows[0]);
            Assert.Contains("WPA2_PSK", rows[0]);
            Assert.Contains("Office WLAN", rows[1]);
            Assert.DoesNotContain(rows, r => r.Contains("Sensor-AP"));
            // Picking a row copies its network name and security into the in-memory entry.
            Assert.Equal("LabNet", CommonForm.wififtpentry.Wireless_Name);
            Assert.Equal("WPA2_PSK", CommonForm.wififtpentry.Wireless_Security);

            Button enter = Get<Button>(m, "startstopButton");
            string[] keys = { "fb2", "fb3", "fb4", "fb5" };
            string[] typed = { "labpass1", "127.0.0.1", "tester", "secret" };
            // Enter stays disabled until the WiFi password, server, user and FTP password are all
            // set. Each key opens the keyboard, which the queued Type step answers.
            for (int i = 0; i < keys.Length; i++)
            {
                Assert.False(enter.Enabled);
                d.Type(typed[i]);
                Get<Button>(m, keys[i]).PerformClick();
            }
            Assert.True(enter.Enabled);
            enter.PerformClick();
            Assert.Equal(DialogResult.OK, m.DialogResult);

            // Clearing the entry and loading again proves that Enter wrote the values to the file.
            CommonForm.wififtpentry = new CommonForm.wififtpentrystruct();
            Assert.True(CommonForm.wifi_ftp_load());
            Assert.Equal("LabNet", CommonForm.wififtpentry.Wireless_Name);
            Assert.Equal("labpass1", CommonForm.wififtpentry.Wireless_Password);
            Assert.Equal("127.0.0.1", CommonForm.wififtpentry.FTP_Server_Name);
            Assert.Equal("secret", CommonForm.wififtpentry.FTP_Password);

            // An OPEN network needs no password: choosing Guest with none set still allows Enter.
            CommonForm.wififtpentry.Wireless_Password = "";
            // Row 2 is picked; Enter must stay enabled even though the password was just cleared.
            d.On<ScanningMenu>(s => Get<ListBox>(s, "ListBox").Items.Count > 0, s =>
            {
                Get<ListBox>(s, "ListBox").SelectedIndex = 2;
                Get<Button>(s, "startstopButton").PerformClick();
            });
            Get<Button>(m, "fb1").PerformClick();
            Assert.Equal("OPEN", CommonForm.wififtpentry.Wireless_Security);
            Assert.True(enter.Enabled);
        }
    }

    // The stored network is Guest, an OPEN network without a password; on a slip the settings screen
    // is asked for again, and answered with OK so that the test ends (and fails on Seen).
    static void OpenNetwork(Driver d)
    {
        CommonForm.wififtpentry.Wireless_Name = "Guest";
        CommonForm.wififtpentry.Wireless_Security = "OPEN";
        CommonForm.wififtpentry.Wireless_Password = "";
        // Saved so the job, which reads the stored settings, joins the OPEN network.
        CommonForm.wifi_ftp_save();
        d.Ok<WiFiFtpSettingsMenu>();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WiFiHardwareTestPassesAndFailsWhenModuleIsSilent(bool mute)
    {
        // The screens under test may change var.measid, so it is saved and put back.
        int measid = var.measid;
        using (new Module("wifi.py", "COM1", mute ? "--mute" : ""))
        using (Scan s = new Scan(false))
        {
            s.Show();
            // The scan has finished when ScanMenuInit returns, so colour and rows are checked
            // right away: a silent module gives the fail colour and no rows, otherwise the four
            // supported networks.
            s.ScanMenuInit(false);
            Assert.Equal(mute ? Const.COLORFAIL : Const.COLORPASS, s.List.BackColor);
            Assert.Equal(mute ? 0 : 4, s.List.Items.Count);
            // No WiFi port object is left set after the scan.
            Assert.Null(var.WiFiComPort);
        }
        var.measid = measid;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BluetoothTestListsDevicesAndFailsWhenModuleIsSilent(bool mute)
    {
        int measid = var.measid;
        using (new Module("bt.py", "COM2", mute ? "--mute" : ""))
        using (BTTEST t = new BTTEST())
        {
            t.BTMenuInit();
            t.Show();
            ListBox l = Get<ListBox>(t, "ListBox");
            // The Bluetooth search finishes later, so messages are pumped for up to 30 s until the
            // list turns the pass or the fail colour.
            Assert.True(Pump(() => l.BackColor == Const.COLORPASS || l.BackColor == Const.COLORFAIL, 30000));
            Assert.Equal(mute ? Const.COLORFAIL : Const.COLORPASS, l.BackColor);
            if (!mute)
            {
                Assert.Equal(2, l.Items.Count);
                Assert.Contains("Lab headset", (string)l.Items[0]);
                Assert.Contains("00:06:66:6C:C7:70", (string)l.Items[0]);
                Assert.Contains("00:1A:7D:DA:71:13", (string)l.Items[1]);
            }
        }
        var.measid = measid;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FtpUploadSendsChosenResultsToServer(bool open)
    {
        PrivateTemp();
        int measid = var.measid;
        // Two results with the same header, one 6000 bytes larger, so the comparison below covers
        // a longer transfer as well.
        WriteResult("ftp_small", FFiles.GetShortName(112), 0);
        WriteResult("ftp_large", FFiles.GetShortName(112), 6000);
        using (new Settings(true))
        using (FtpServer ftp = new FtpServer())
        using (new Module("wifi.py", "COM1", "--ftp-port " + ftp.Port))
        using (Driver d = new Driver())
        {
            if (open) OpenNetwork(d);
            // Static transfer choices read by TransferCommonMenu: raw result files only, with no
            // PDF, HTML or CSV.
            DataTransferMenu.DocType = 0;
            DataTransferMenu.Direction = 2;
            DataTransferMenu.ResType = true;
            DataTransferMenu.PdfType = DataTransferMenu.HtmlType = DataTransferMenu.CsvType = false;
            using (TransferCommonMenu t = new TransferCommonMenu(true))
            {
                t.TransferCommonMenuInit();
                t.Show();
                // Lets the screen fill its file list before the entries are selected.
                Application.DoEvents();
                for (int i = 0; i < t.Files.Length; i++)
                    t.Entry[i].Select = t.Entry[i].Name != null && t.Entry[i].Name.StartsWith("ftp_");
                Button go = Get<Button>(t, "startstopButton"), esc = Get<Button>(t, "escButton");
                // Enabled directly because the entries were selected without the screen's own key
                // handling.
                go.Enabled = true;
                go.PerformClick();
                // Esc becoming enabled again is taken as the end of the transfer, waited for up to
                // 60 s.
                Assert.True(Pump(() => esc.Enabled, 60000));
            }
            foreach (string n in new[] { "ftp_small", "ftp_large" })
                Assert.Equal(File.ReadAllBytes(Path.Combine(var.AppPath, "Result", n + ".res")), File.ReadAllBytes(Path.Combine(ftp.Root, "up", n + ".res")));
            // No message box and no step exception may have appeared during the upload.
            Assert.Empty(d.Seen);
        }
        File.Delete(Path.Combine(var.AppPath, "Result", "ftp_small.res"));
        File.Delete(Path.Combine(var.AppPath, "Result", "ftp_large.res"));
        var.measid = measid;
    }

    [Fact]
    public void FtpUploadReportsWrongLogin()
    {
        PrivateTemp();
        WriteResult("ftp_small", FFiles.GetShortName(112), 0);
        using (new Settings(true))
        using (FtpServer ftp = new FtpServer())
        using (new Module("wifi.py", "COM1", "--ftp-port " + ftp.Port))
        using (Driver d = new Driver())
        {
            // Only the stored password is wrong; the server still expects "secret".
            CommonForm.wififtpentry.FTP_Password = "wrong";
            CommonForm.wifi_ftp_save();
            // The file list is set directly, so FtpSend runs without the transfer screen.
            TransferCommonMenu.FtpFileNames = new[] { Path.Combine(var.AppPath, "Result", "ftp_small.res") };
            WIFI wifi = new WIFI(true);
            // Queued before FtpSend because the error box opens modally inside that call.
            d.Ok<MesBox>();
            Assert.False(new Ftp(wifi).FtpSend());
            wifi.Com_Close();
            TransferCommonMenu.FtpFileNames = null;
            // Exactly one message was shown, and it holds the incorrect-login text.
            Assert.Contains(txt.GetText(txt.INCORRECTLOGINPASSWORDSTR), d.Seen.Single());
        }
        File.Delete(Path.Combine(var.AppPath, "Result", "ftp_small.res"));
    }

    /// <summary>
    /// Exposes the protected start/stop button and the Esc handler.
    /// </summary>
    class WebServer : Server
    {
        public Button StartStop { get { return startstopButton; } }
        public void Esc() { esc_Click(null, null); }
    }

    /// <summary>
    /// Sends one raw HTTP/1.1 GET and reads until the server closes the connection, so the returned
    /// string holds the status line, headers and body. Code page 28591 (ISO-8859-1) maps each byte
    /// to one char, which keeps PDF markers intact for StartsWith and EndsWith.
    /// </summary>
    static string Http(string path, int port)
    {
        using (TcpClient c = new TcpClient("127.0.0.1", port))
        {
            NetworkStream s = c.GetStream();
            byte[] req = Encoding.ASCII.GetBytes("GET /" + path + " HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");
            s.Write(req, 0, req.Length);
            MemoryStream m = new MemoryStream();
            s.CopyTo(m);
            return Encoding.GetEncoding(28591).GetString(m.ToArray());
        }
    }

    static string Browse(string path, int port)
    {
        // The request runs on a pool thread so that the UI thread keeps pumping messages while it
        // waits for up to 60 s.
        Task<string> t = Task.Run(() => Http(path, port));
        Assert.True(Pump(() => t.IsCompleted, 60000), "no answer to " + path);
        return t.Result;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WebServerServesResultListAndPdf(bool open)
    {
        PrivateTemp();
        int measid = var.measid;
        int port = FreePort();
        WriteResult("web_res", FFiles.GetShortName(112), 0);
        WriteResult("web_par", FFiles.GetShortName(104), 0);   // a setup has the same header
        Directory.CreateDirectory(Path.Combine(var.AppPath, "Setup"));
        // The same file is copied into Setup as web_par.stp, to be listed under GET_PAR.
        File.Copy(Path.Combine(var.AppPath, "Result", "web_par.res"), Path.Combine(var.AppPath, "Setup", "web_par.stp"), true);
        // The last data transfer took parameter sets from the stick.
        DataTransferMenu.Direction = DataTransferMenu.FROM_PEN;
        DirForm.FileIODevice = 0;
        using (new Settings(true))
        using (new Module("wifi.py", "COM1", "--http-port " + port))
        using (WebServer w = new WebServer())
        using (Driver d = new Driver())
        {
            if (open) OpenNetwork(d);
            w.ServerMenuInit();
            w.Show();
            // Starting turns the button red and shows the server's address in the screen's texts.
            w.StartStop.PerformClick();
            Assert.Empty(d.Seen);
            Assert.Equal(Const.REDBUTTONCOLOR, w.StartStop.BackColor);
            Assert.Contains("http://127.0.0.1:" + port, Texts(w));

            // The root page must be HTML that links to the GET_PDFRES list, which names web_res as
            // a PDF built from its .res file.
            string page = Browse("", port);
            Assert.StartsWith("HTTP/1.1 200 OK\r\nContent-Type: text/html", page);
            Assert.Contains("GET_PDFRES", page);
            string list = Browse("GET_PDFRES", port);
            Assert.Contains("<a href=\"web_res.pdf\">", list);
            string pdf = Browse("web_res.pdf", port);
            Assert.StartsWith("HTTP/1.1 200 OK\r\nContent-Type: application/pdf\r\n\r\n%PDF-", pdf);
            Assert.EndsWith("%%EOF\n", pdf);
            // Esc pressed while a page is sent stops the server and closes the screen once the page is out.
            Label state = (Label)typeof(Server).GetField("label", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w);
            // Presses Esc as soon as the status label shows the browser-connected text, which
            // happens while the GET_PAR request below is being served.
            state.TextChanged += delegate { if (state.Text == txt.GetText(txt.BROWSERCONNECTEDSTR)) w.Esc(); };
            Assert.Contains("web_par.stp", Browse("GET_PAR", port));   // the flash disk's sets, with no question on the unit
            // Green button and a Cancel result show that the server stopped and the screen closed.
            Assert.Equal(Const.LGREENBUTTONCOLOR, w.StartStop.BackColor);
            Assert.Equal(DialogResult.Cancel, w.DialogResult);
        }
        foreach (string f in new[] { "Result/web_res.res", "Result/web_par.res", "Setup/web_par.stp" }) File.Delete(Path.Combine(var.AppPath, f));
        DataTransferMenu.Direction = 0;
        var.measid = measid;
    }

    static BmButton SpectrogramKey(Form menu)
    {
        // Finds the key by its fixed position; gives null when no button is there, and
        // SingleOrDefault throws if there are several.
        return menu.Controls.OfType<BmButton>().SingleOrDefault(b => b.Location == new System.Drawing.Point(348, 343));
    }

    [Fact]
    public void SpectrogramIsLicensedAndStoresResult()
    {
        // Fills the shared button image list with 77 blank 103×59 bitmaps when none was loaded, so
        // the menus can be built.
        if (var.bmbimglist == null)
        {
            var.bmbimglist = new ImageList { ImageSize = new System.Drawing.Size(103, 59) };
            for (int i = 0; i < 77; i++) var.bmbimglist.Images.Add(new System.Drawing.Bitmap(103, 59));
        }
        // Without the Spectrogram option the menu has no key at that position.
        using (ManSingleEndMenu m = new ManSingleEndMenu())
            Assert.Null(SpectrogramKey(m));
        string file = Path.Combine(var.AppPath, "Result", "spgm_t.res");
        File.Delete(file);
        string resfile = var.ResFile;
        bool usb = var.SaveToUSB;
        // Turns the option on; the finally block turns it off again.
        var.options.Spectrogram = true;
        try
        {
            string head = null;
            // With no stick in, nobody is asked to copy the viewer to it.
            using (Robot.NoStick())
            using (Driver d = new Driver())
            using (ManSingleEndMenu m = new ManSingleEndMenu())
            {
                m.Show();
                // When the name is asked for, the headings of open spgm forms are recorded, which
                // proves the spectrogram screen is open at that moment. The name spgm_t is then
                // entered.
                d.On<Form>(f => f.GetType().Name == "Keyboard", f =>
                {
                    head = string.Join(",", Application.OpenForms.OfType<spgm>().Select(x => Get<Label>(x, "HeadMenu").Text));
                    Get<TextBox>(f, "textBox1").Text = "spgm_t";
                    Get<Button>(f, "fb6").PerformClick();
                });
                // OnClick is protected, so it is invoked through reflection to raise the key's
                // Click event.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(SpectrogramKey(m), new object[] { EventArgs.Empty });
                Assert.Equal(0, d.Left);
            }
            Assert.Equal("Spectrogram", head);
            Assert.True(File.Exists(file));
            using (DirForm dir = new DirForm())
            {
                dir.Files = new[] { new FileInfo(file) };
                dir.setEntry(0);
                // DirForm classifies the stored file with the same short mode name that FFiles
                // gives for mode 157.
                Assert.Equal(FFiles.GetShortName(157), dir.Entry[0].ShortMeasMode);
            }
            // getversion pads its text with null chars, which are trimmed before the comparison.
            Assert.Equal("1.00", spgm.getversion().TrimEnd('\0'));

            // Sent by FTP as a report with no stick in: a spectrogram gets no report, and no copy
            // of its viewer to a stick is offered.
            DataTransferMenu.DocType = 0;
            DataTransferMenu.Direction = 2;
            DataTransferMenu.PdfType = true;
            using (Robot.NoStick())
            using (Driver d = new Driver())
            using (TransferCommonMenu t = new TransferCommonMenu(true))
            {
                // This BigMesBox step is expected never to run: Left stays 1 after the transfer.
                d.Ok<BigMesBox>();
                t.TransferCommonMenuInit();
                t.Show();
                Application.DoEvents();
                for (int i = 0; i < t.Files.Length; i++) t.Entry[i].Select = t.Entry[i].Name == "spgm_t";
                Button go = Get<Button>(t, "startstopButton"), esc = Get<Button>(t, "escButton");
                go.Enabled = true;
                go.PerformClick();
                Assert.True(Pump(() => esc.Enabled, 20000));
                Assert.Equal(1, d.Left);
                // No stick folder was created by the transfer.
                Assert.False(Directory.Exists("/USB HD"));
            }

            // Makes spgm open spgm_t from internal storage rather than from USB.
            var.dir_type = 0;
            var.dir_filename = "spgm_t";
            var.LoadFromUSB = false;
            using (Driver d = new Driver())
            using (spgm s = new spgm())
            {
                d.Ok<MesBox>();
                s.Show();
                // The screen closes with OK once it has read the file and its message has been
                // answered.
                Assert.True(Pump(() => s.DialogResult == DialogResult.OK, 20000));
                Assert.Contains("spgm_t", d.Seen.Single());
                // The message names the file and summarises its contents: spectra count, bins,
                // start frequency and level.
                Assert.Contains("10 spectra, 64 bins from 4.3 kHz, -140.0 dBm/Hz", d.Seen.Single());
            }
        }
        finally
        {
            // Restores the option, transfer choices, file settings and directory type even when an
            // assertion throws, and removes the stored result.
            var.options.Spectrogram = false;
            DataTransferMenu.PdfType = false;
            DataTransferMenu.Direction = 0;
            var.ResFile = resfile;
            var.SaveToUSB = usb;
            var.dir_type = 1;
            File.Delete(file);
        }
    }
}
