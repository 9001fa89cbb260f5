/*
 * Drives the store and data-transfer screens through button presses made by reflection, and checks
 * stored results and setups, print-screens, copies to and from a stick folder, and the PDF, HTML
 * and CSV reports built from them. The constructor moves any existing working folders aside and
 * clears test-lead correction, so each test starts empty. Dispose deletes what the test wrote and
 * restores the folders and the shared static settings. Results and setups are written through
 * small subclasses of the measurement screens, so the files come from the screens' own save code.
 * Handlers for screens that open later are passed to When before the press that opens them, and
 * Check then rethrows any error recorded while they ran.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DorroDor;
using Xunit;
using static Robot;

// Store and data transfer: stored results, setups and print-screens, copies
// to and from the stick ("\USB HD" is /USB HD) and the PDF/HTML/CSV reports. The results are
// written by the bridge screens' own save code with values set here.
public class StoreTests : IDisposable
{
    /// <summary>
    /// Root of the stick folder. Usb builds paths below it under TALRIVIO35, the same folder name
    /// the constructor sets as ProgDir.
    /// </summary>
    const string Stick = "/USB HD";
    /// <summary>
    /// Folders under AppPath that the tests write to. The constructor moves each existing one to a
    /// .kept name, and Dispose moves it back after deleting what the test left.
    /// </summary>
    static readonly string[] Kept = { "Result", "Setup", "Images", "Stp" };
    readonly IDisposable cal;
    readonly string progDir;
    /// <summary>
    /// TlCal as it was found before the test; Dispose puts it back.
    /// </summary>
    readonly var.tlcalstruct tlCal;

    /// <summary>
    /// Runs once, before any instance is built. AppPath is the folder of the assembly holding var,
    /// so App paths point next to it. The images are loaded only when no earlier start-up has
    /// loaded them.
    /// </summary>
    static StoreTests()
    {
        var.AppPath = Path.GetDirectoryName(typeof(var).Assembly.Location);
        txt.ReadStrings();
        if (var.bmbimglist == null) MainForm.LoadBMBImages();
    }

    public StoreTests()
    {
        // The report builder empties the temp folder: the tests need a private one (TMPDIR).
        Assert.NotEqual("/tmp", Path.GetTempPath().TrimEnd('/'));
        var.Init_Variables();
        // The values below are read without test-lead correction, whatever an earlier start-up loaded.
        tlCal = var.TlCal;
        var.TlCal = new var.tlcalstruct();
        progDir = var.ProgDir;
        // The ProgDir that was found is kept in progDir, and Dispose restores it.
        var.ProgDir = "\\TALRIVIO35";
        // The bridge screens ask for the bridge calibration first while bcal.dat is missing.
        cal = Robot.BridgeCalibrated();
        // Each test thus starts with none of these folders and with no stick; tests that need the
        // stick create it themselves.
        foreach (string d in Kept.Select(App).Concat(new[] { Stick }))
            if (Directory.Exists(d)) Directory.Move(d, d + ".kept");
        // Clears an error left in Robot by an earlier test, so Check reports only this test's
        // errors.
        Robot.Error = null;
    }

    public void Dispose()
    {
        foreach (string d in Kept.Select(App).Concat(new[] { Stick }))
        {
            // Deleting first frees the name, since Directory.Move fails when the target already
            // exists.
            if (Directory.Exists(d)) Directory.Delete(d, true);
            if (Directory.Exists(d + ".kept")) Directory.Move(d + ".kept", d);
        }
        cal.Dispose();
        var.ProgDir = progDir;
        var.TlCal = tlCal;
        // Statics outlive the instance, and xUnit builds a new instance for each test. These
        // values and the transfer menu's format and direction flags are reset here, or the next
        // test would start with them already chosen.
        var.dir_type = 1;
        var.Init_Variables();
        DataTransferMenu.ResType = DataTransferMenu.PdfType = DataTransferMenu.HtmlType = DataTransferMenu.CsvType = false;
        DataTransferMenu.DocType = DataTransferMenu.Direction = 0;
    }

    static string App(string d) { return Path.Combine(var.AppPath, d); }
    static string Usb(string f) { return Stick + "/TALRIVIO35/" + f; }

    // ---- pressing the screens' buttons

    static object Get(object o, string name)
    {
        // Walks up the base types with DeclaredOnly. A private field declared in a base class is
        // not returned by GetField on the derived type, so each level is searched on its own.
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(o);
        }
        throw new MissingFieldException(name);
    }

    static Control Ctl(object o, string name, int i = -1)
    {
        object v = Get(o, name);
        // With i below zero the field itself is the control. Otherwise the field is an array of
        // controls and element i is taken, as for the list rows in dirButton.
        return (Control)(i < 0 ? v : ((Array)v).GetValue(i));
    }

    static void Press(object o, string name, int i = -1)
    {
        Control c = Ctl(o, name, i);
        // A press on a disabled or hidden control fails the test, so no press reaches a control
        // that a user could not press.
        Assert.True(c.Enabled && c.Visible, o.GetType().Name + "." + name + " cannot be pressed");
        // Buttons use PerformClick. Other controls get the protected OnClick through reflection,
        // which raises their Click event.
        if (c is Button) ((Button)c).PerformClick();
        else typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        // Lets the messages queued by the click be handled before the next step runs.
        Application.DoEvents();
    }

    /// <summary>
    /// Only the form's direct controls are searched, so labels inside containers are not included.
    /// </summary>
    static string Texts(Form f) { return string.Join(" ", f.Controls.OfType<Label>().Select(l => l.Text)); }

    // Selects the list row of a stored file by its name (first page).
    static void Select(DirForm d, string name)
    {
        // The index in Entry is also the element of the dirButton array that gets pressed, so the
        // file must be within the first page of rows.
        int i = Array.FindIndex(d.Entry, e => e.Name == name);
        Assert.True(i >= 0, name + " is not listed");
        Press(d, "dirButton", i);
    }

    static void Check()
    {
        // The original error is kept as the inner exception.
        if (Robot.Error != null) throw new Exception("in a dialog", Robot.Error);
    }

    static void Pump(int ms)
    {
        // Keeps the message loop running for ms milliseconds, sleeping 10 ms between rounds, so
        // timers such as the list's once-a-second poll can fire. The 1100 and 1200 used below are
        // just over one second.
        Stopwatch w = Stopwatch.StartNew();
        while (w.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(10); }
    }

    // ---- results and setups written by the screens' own save code

    class Bridge : BRMeas
    {
        // Active 2-wire loop: |(a1 of step 1 - a1 of step 0) / (a2 of step 1 - a2 of step 0)|.
        public void Save(string name, float ohm)
        {
            // With step 0 zeroed and step 1 holding ohm and 1, the loop gives |(ohm - 0) / (1 -
            // 0)| = ohm; for example, 123.4 is shown as 123.4.
            RefreshMSetup();
            ResS[0] = default(CommonForm.bridgeresstruct);
            ResS[1].a1 = ohm;
            ResS[1].a2 = 1f;
            var.ResFile = name;
            // The save must succeed; the result is stored under name with the .res extension.
            Assert.True(SaveResultBin(name + ".res"));
        }
    }

    class Insulation : BRIMeas
    {
        // Steps 0 to 2 hold the DC (a1) and AC (a2) voltages a-b, a-E and b-E.
        public void Save(string name)
        {
            RefreshMSetup();
            // Traced values: step 0 gives a1 11.5 and a2 44.5, step 1 gives 23 and 55.5, and step
            // 2 gives 34.5 and 66.5. The tests match the report lines against these.
            for (int i = 0; i < 3; i++) { ResS[i].a1 = 11.5f * (i + 1); ResS[i].a2 = 44.5f + 11f * i; }
            var.ResFile = name;
            Assert.True(SaveResultBin(name + ".res"));
        }

        // The setup as it is after a measurement (its date is set when one starts).
        public void SaveSetup(string name)
        {
            RefreshMSetup();
            // V250 is set so that the test opening this setup can tell it from a default one.
            BSetup.V250 = true;
            var.SetupFile = name;
            Assert.True(SaveSetupBin("\\Setup", name + ".stp"));
        }
    }

    // A parameter set stored under its editor's id (164-169), which the store opens in form 111:
    // an SHDSL set (ATU-C) of the SHDSL editor with its own rate and margin.
    class ParSet : AutomaticTest
    {
        public ParSet() : base(0) { }
        public void Save(string name)
        {
            // Runs before the assignments below, so anything its constructor sets is overwritten
            // by them and not the other way round.
            new AutoTestData().Dispose();
            AutoTestData.AutomaticSetup.vmmode = 7;
            AutoTestData.AutomaticSetup.RateDownVal = 1234;
            AutoTestData.AutomaticSetup.MarginDown = 9;
            AutoTestData.AutomaticSetup.Systemname = name;
            // The set is saved under the SHDSL editor's id, not under the automatic test's id.
            var.measid = FFiles.ID_SHDSLPAREDIT;
            RefreshMSetup();
            Assert.True(SaveSetupBin("\\Setup", name + ".stp"));
        }
    }

    static void SaveBridge(string name, float ohm)
    {
        var.dir_type = 1;
        var.measid = FFiles.ID_RESIST2WIRE;
        // The screen is disposed right after the save.
        using (Bridge b = new Bridge()) b.Save(name, ohm);
    }

    static Insulation NewInsulation()
    {
        var.dir_type = 1;
        var.measid = FFiles.ID_ISOLATION_ACTIV;
        return new Insulation();
    }

    // ---- data transfer menu

    // Runs one transfer from the data transfer menu: button b (3 results to the stick, 4 results
    // from it, 5/6 setups to/from it, 7 print-screens to it), all files selected, Enter.
    static void Transfer(int b, Action<TransferResultMenu> formats = null, Action<TransferCommonMenu> list = null)
    {
        // The menu is disposed when the transfer ends, and Check runs after that.
        using (DataTransferMenu m = new DataTransferMenu())
        {
            m.UsbMenuInit();
            m.Show();
            // Setups and print-screens see the stick at the list's first once-a-second poll.
            Action<TransferCommonMenu> run = list ?? (c => { Press(c, "fb1"); Pump(1100); Press(c, "startstopButton"); Press(c, "escButton"); });
            // When b is 3, formats must be given, because it is invoked without a null check
            // before the list opens.
            if (b == 3)
                When<TransferResultMenu>(r =>
                {
                    formats(r);
                    When(run);
                    Press(r, "startstopButton");
                    Press(r, "escButton");
                });
            else
                When(run);
            // Both handlers are registered first. Then bmbutton b chooses the job, and fb1
            // confirms it, which opens the menus handled above.
            Press(m, "bmbutton", b);
            Press(m, "fb1");
        }
        Check();
    }

    // Report formats chosen on the result transfer menu (fb2 .res, fb3 PDF, fb4 HTML, fb5 CSV).
    static Action<TransferResultMenu> Formats(params string[] keys)
    {
        return r =>
        {
            // Each key is pressed once, in the order given.
            foreach (string k in keys) Press(r, k);
        };
    }

    static string PdfText(string file)
    {
        // -layout keeps the column spacing, which the assertions match space for space. The file
        // name "-" sends the text to standard output.
        ProcessStartInfo p = new ProcessStartInfo("pdftotext", "-layout \"" + file + "\" -");
        p.UseShellExecute = false;
        p.RedirectStandardOutput = true;
        p.RedirectStandardError = true;
        using (Process pr = Process.Start(p))
        {
            // Standard output is read to the end before WaitForExit, so a full pipe cannot stall
            // the child process while the test waits.
            string s = pr.StandardOutput.ReadToEnd();
            pr.WaitForExit();
            return s;
        }
    }

    /// <summary>
    /// The reports are read as UTF-16 (Encoding.Unicode).
    /// </summary>
    static string Csv(string file) { return File.ReadAllText(file, Encoding.Unicode); }

    static Bitmap HtmlPicture(string html)
    {
        // The 7 is the length of "base64,". The picture data runs from there to the next double
        // quote.
        int i = html.IndexOf("base64,") + 7;
        byte[] png = Convert.FromBase64String(html.Substring(i, html.IndexOf('"', i) - i));
        return new Bitmap(new MemoryStream(png));
    }

    // ---- one test per job

    [Fact]
    public void StoredResultReopensInItsOwnScreen()
    {
        // Only the value of step 1 matters; see Bridge.Save.
        SaveBridge("loopA", 123.4f);
        string shown = null;
        using (StoreMenu s = new StoreMenu(Const.NO_SPECIAL))
        {
            s.StoreMenuInit();
            s.Show();
            When<StoreCommonMenu>(c =>
            {
                Select(c, "loopA");
                When<BRMeas>(b => { shown = b.Text + Texts(b); Press(b, "escButton"); });
                Press(c, "startstopButton");
                Press(c, "escButton");
            });
            // Row 0 of the store menu opens the results list handled above. Row 1 is setups, row 2
            // print-screens and row 3 the stick, as used in the other tests.
            Press(s, "dirButton", 0);
            Press(s, "fb1");
        }
        Check();
        Assert.Contains("= 123.4 Ω", shown);
        // 61.7 is half of the 123.4 stored; both must appear on the reopened screen.
        Assert.Contains("= 61.7 Ω", shown);
    }

    [Fact]
    public void StoredSetupStartsItsJobWithThatSetup()
    {
        using (Insulation i = NewInsulation()) i.SaveSetup("hv250");
        bool v250 = false;
        using (MainM m = new MainM())
        {
            m.Show();
            When<StoreCommonMenu>(c =>
            {
                Select(c, "hv250");
                // BSetup is read by reflection from the opened screen, so the value checked is the
                // one the stored setup brought in.
                When<BRIMeas>(b => { v250 = (bool)Get(Get(b, "BSetup"), "V250"); Press(b, "escButton"); });
                Press(c, "startstopButton");
            });
            When<StoreMenu>(s => Press(s, "dirButton", 1));
            // The private click handler is invoked directly, with a null sender.
            typeof(MainM).GetMethod("bmbutton9_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m, new object[] { null, EventArgs.Empty });
        }
        Check();
        // Opening the setup is expected to leave abiso.stp in the Stp folder.
        Assert.True(File.Exists(App("Stp/abiso.stp")));
        Assert.True(v250);
        // A parameter set (id 166) opens the automatic test with its own values, whose form sets measid 111.
        using (ParSet p = new ParSet()) p.Save("shdslpar");
        AutoTestData.AutomaticSetup = default(automaticsetupstruct);   // as after a fresh start
        var.setup_statusstr();
        new GetStatusForm().Dispose();   // the device identity, read at start
        string opened = null;
        using (MainM m = new MainM())
        {
            m.Show();
            When<StoreCommonMenu>(c =>
            {
                Select(c, "shdslpar");
                When<AutomaticTest>(a =>
                {
                    opened = Ctl(a, "HeadMenu").Text + " " + AutoTestData.AutomaticSetup.RateDownVal + " " + AutoTestData.AutomaticSetup.MarginDown;
                    // The timer checks every 100 ms until the automatic test reports meas_ready,
                    // then stops itself and leaves. The MesBox answer is registered before the
                    // escape press that brings the box up.
                    System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
                    t.Tick += delegate
                    {
                        if (!AutoTestData.AutoResults.meas_ready) return;
                        t.Dispose();
                        When<MesBox>(b => b.DialogResult = DialogResult.Cancel);   // save the result? No
                        Press(a, "escButton");
                    };
                    t.Start();
                });
                Press(c, "startstopButton");
            });
            When<StoreMenu>(s => Press(s, "dirButton", 1));
            typeof(MainM).GetMethod("bmbutton9_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m, new object[] { null, EventArgs.Empty });
        }
        Check();
        // The header shows the set's name, and the rate and margin are the values ParSet stored,
        // which gives "shdslpar 1234 9".
        Assert.Equal("shdslpar 1234 9", opened);
        Assert.Equal(FFiles.ID_AUTOMATICTEST, var.measid);
    }

    [Fact]
    public void PrintScreenIsTakenListedAndViewed()
    {
        Size seen = Size.Empty;
        using (StoreMenu s = new StoreMenu(Const.NO_SPECIAL))
        {
            s.StoreMenuInit();
            s.Show();
            When<StoreCommonMenu>(c =>
            {
                // No print-screen is stored yet, so Files is null or empty.
                Assert.False(c.Files != null && c.Files.Length > 0);
                Press(c, "prnscrButton");
                // The print-screen taken while the store list is shown gives a single entry.
                Assert.Equal("store", c.Entry.Single().ShortMeasMode);
                Press(c, "dirButton", 0);
                When<ViewImage>(v => { seen = ((PictureBox)Get(v, "PictureBox")).Image.Size; Press(v, "fb1"); });
                Press(c, "startstopButton");
                Press(c, "escButton");
            });
            Press(s, "dirButton", 2);
            Press(s, "fb1");
        }
        Check();
        // The viewer shows the picture at 800 by 480.
        Assert.Equal(new Size(800, 480), seen);
    }

    [Fact]
    public void StoredResultsAreDeletedOneOrAll()
    {
        SaveBridge("loopA", 10f);
        SaveBridge("loopB", 20f);
        SaveBridge("loopC", 30f);
        string[] left = null;
        using (StoreMenu s = new StoreMenu(Const.NO_SPECIAL))
        {
            s.StoreMenuInit();
            s.Show();
            When<StoreCommonMenu>(c =>
            {
                Select(c, "loopB");
                // Each MesBox handler is registered before the press that opens the box, and fb1
                // confirms the delete.
                When<MesBox>(b => Press(b, "fb1"));
                Press(c, "fb3");
                // Read after the single delete, so loopA and loopC remain. The names are sorted
                // because the list order is not relied on.
                left = c.Entry.Select(e => e.Name).OrderBy(n => n).ToArray();
                When<MesBox>(b => Press(b, "fb1"));
                Press(c, "fb2");
                // After deleting all files there is nothing left to select or open.
                Assert.False(Ctl(c, "fb2").Enabled || Ctl(c, "startstopButton").Enabled);
                Press(c, "escButton");
            });
            Press(s, "dirButton", 0);
            Press(s, "fb1");
        }
        Check();
        Assert.Equal(new[] { "loopA", "loopC" }, left);
        Assert.Empty(Directory.GetFiles(App("Result")));
    }

    [Fact]
    public void ResultsOfTwoJobsExportToPdfHtmlCsvOnTheStick()
    {
        Directory.CreateDirectory(Stick);
        Cable.SetDefaultActCable();   // A2YFg, saved with the result
        SaveBridge("loopA", 123.4f);
        using (Insulation i = NewInsulation()) i.Save("isoB");
        // isoB.pdf is on the stick already: renamed to isoC at the "File exists" prompt, it is copied under that name.
        Directory.CreateDirectory(Usb("Result/Pdf"));
        File.WriteAllText(Usb("Result/Pdf/isoB.pdf"), "old");
        var.pvunit = var.PvType.VOP;   // the cable's velocity is printed as a percentage
        Transfer(3, Formats("fb3", "fb4", "fb5"), c =>
        {
            Press(c, "fb1");
            // At the prompt, fb2 opens the keyboard, where the new name is typed and fb6 accepts
            // it.
            When<MesBox>(b => { When<Keyboard>(k => { Ctl(k, "textBox1").Text = "isoC"; Press(k, "fb6"); }); Press(b, "fb2"); });
            Press(c, "startstopButton");
            Press(c, "escButton");
        });
        Assert.Equal("old", File.ReadAllText(Usb("Result/Pdf/isoB.pdf")));
        // Step 0 holds the AC a-b value, 44.5.
        Assert.Contains("AC Vab            = 44.5 V", PdfText(Usb("Result/Pdf/isoC.pdf")));

        string pdf = PdfText(Usb("Result/Pdf/loopA.pdf"));
        Assert.Contains("Resistance 2-wire", pdf);
        Assert.Contains("RL                  = 123.4 Ω", pdf);
        Assert.Contains("loopA.pdf", pdf);
        Assert.Contains("62.0 %", pdf);   // vper2 93.0 m/µs of 150
        string html = File.ReadAllText(Usb("Result/Html/loopA.html"));
        Assert.Contains(">= 123.4 Ω</TD>", html);
        // The HTML embeds the screen picture as base64 PNG data, at 800 by 480.
        Assert.Equal(new Size(800, 480), HtmlPicture(html).Size);
        // 55.5 is the AC voltage (a2) of step 1.
        Assert.Contains(">= 55.5 V</TD>", File.ReadAllText(Usb("Result/Html/isoB.html")));
        // The CSV writes the value in exponent form, so 123.4 becomes 1.234e2, with tab
        // separators.
        Assert.Contains("RL\t1.234e2\tΩ", Csv(Usb("Result/Csv/loopA.csv")));
        Assert.Contains("DC Vab\t11.5\tV", Csv(Usb("Result/Csv/isoB.csv")));
        // Only PDF, HTML and CSV were chosen, so the .res file itself is not copied to the stick.
        Assert.False(File.Exists(Usb("Result/loopA.res")));
    }

    [Fact]
    public void ReportAskedForByTheWebServerHoldsTheResult()
    {
        SaveBridge("loopW", 123.4f);
        var.doctype = default(var.DocType);
        // As Server.createfile builds a report that a browser asks for.
        var.setupdocument_load();
        // CreateFile writes into the temp folder, which is why the constructor requires a private
        // one.
        new TransferCommonMenu(false).CreateFile("loopW.csv");
        Assert.Contains("RL\t1.234e2\tΩ", Csv(Path.GetTempPath() + "loopW.csv"));
    }

    [Fact]
    public void ResultCopiedToTheStickAndBackReopens()
    {
        Directory.CreateDirectory(Stick);
        SaveBridge("loopA", 77.7f);
        // fb2 chooses the .res file itself as the format.
        Transfer(3, Formats("fb2"));
        Assert.True(File.Exists(Usb("Result/loopA.res")));
        File.Delete(App("Result/loopA.res"));
        Transfer(4);
        Assert.True(File.Exists(App("Result/loopA.res")));
        string shown = null;
        // With dir_type 0 and dir_filename set, the BRMeas built next is expected to show the
        // stored loopA result.
        var.dir_type = 0;
        var.dir_filename = "loopA";
        var.measid = FFiles.ID_RESIST2WIRE;
        using (BRMeas b = new BRMeas()) shown = Texts(b);
        Assert.Contains("= 77.7 Ω", shown);
    }

    [Fact]
    public void SetupsGoToTheStickAndComeBack()
    {
        Directory.CreateDirectory(Stick);
        using (Insulation i = NewInsulation()) i.SaveSetup("hv250");
        Transfer(5);
        Assert.True(File.Exists(Usb("Setup/hv250.stp")));
        File.Delete(App("Setup/hv250.stp"));
        Transfer(6);
        // The round trip must leave the setup byte for byte unchanged.
        Assert.Equal(File.ReadAllBytes(Usb("Setup/hv250.stp")), File.ReadAllBytes(App("Setup/hv250.stp")));
    }

    [Fact]
    public void PrintScreensGoToTheStick()
    {
        Directory.CreateDirectory(Stick);
        Directory.CreateDirectory(App("Images"));
        // The image is written straight into Images, bypassing the print-screen button.
        using (Bitmap b = new Bitmap(800, 480)) b.Save(App("Images/store121326105600.png"));
        Transfer(7);
        Assert.True(File.Exists(Usb("Images/store121326105600.png")));
    }

    // ---- rules the jobs rest on

    // Setups sent to the stick: a copy that fails is reported even when a later one succeeds.
    [Fact]
    public void SetupCopyThatFailsIsReportedWhenALaterOneSucceeds()
    {
        Directory.CreateDirectory(Stick);
        using (Insulation i = NewInsulation()) { i.SaveSetup("hvA"); i.SaveSetup("hvB"); }
        string error = null;
        Transfer(5, null, c =>
        {
            Press(c, "fb1");
            Pump(1100);
            // The first listed setup is gone from flash since the list was read: its copy fails.
            File.Delete(App("Setup/" + c.Entry[0].Name + ".stp"));
            When<MesBox>(b => { error = Texts(b); b.DialogResult = DialogResult.OK; });
            Press(c, "startstopButton");
            Press(c, "escButton");
        });
        // The error box must name the transfer error, even though the copy of the second setup
        // succeeds.
        Assert.Contains(txt.GetText(txt.TRANSFERERRORSTR), error);
    }

    // A PDF report: two pictures share a page that has one footer, and a table that follows a
    // full page of lines starts at the top of the next page.
    [Fact]
    public void PdfPicturePageHasOneFooterAndATableAfterAFullPageStartsAtItsTop()
    {
        string tmp = Path.GetTempPath(), file = tmp + "hpdf.pdf", page = txt.GetText(txt.PAGESTR);
        try
        {
            // The temp folder is left holding exactly 01.png and 02.png before Graph runs.
            foreach (string f in Directory.GetFiles(tmp, "*.png")) File.Delete(f);
            for (int i = 1; i <= 2; i++) using (Bitmap b = new Bitmap(800, 480)) b.Save(tmp + i.ToString("00") + ".png");
            Pdf p = new Pdf();
            p.OpenPrint(file);
            p.Graph();
            p.ClosePrint();
            string s = PdfText(file);
            // The page footer counts up to 2 and not to 3.
            Assert.Contains(page + " 2", s);
            Assert.DoesNotContain(page + " 3", s);

            p = new Pdf();
            p.OpenPrint(file);
            // The 99 lines fill the first page, so the table has to start on the next one.
            for (int i = 0; i < 99; i++) p.PrintOneLine("line " + i);
            string[,] t = { { "first", "1" }, { "second", "2" } };
            p.CreateTable(ref t, false, 0, true);
            p.ClosePrint();
            string[] pages = PdfText(file).Split('\f');
            Assert.Equal(3, pages.Length);   // two pages, then what follows the last form feed
            // pages[1] is the second page; the table's last row must be there.
            Assert.Contains("second", pages[1]);
        }
        finally
        {
            File.Delete(file);
            // Also removes a folder named "already" in the temp folder, if the PDF run left one.
            if (Directory.Exists(tmp + "already")) Directory.Delete(tmp + "already", true);
        }
    }

    // A list holding a file that is not valid asks to delete it; after either answer each row opens,
    // or sends to the stick, the set that it names.
    [Fact]
    public void RowsOfAListWithAnInvalidFileOpenTheSetsTheyName()
    {
        Directory.CreateDirectory(Stick);
        using (Insulation i = NewInsulation())
        {
            i.SaveSetup("hvA");
            // The file is written between the two good setups, so it sits among valid rows in the
            // list.
            File.WriteAllText(App("Setup/bad.stp"), "not a set");
            i.SaveSetup("hvB");
        }
        string[] opened = new string[2];
        for (int row = 0; row < 2; row++)
            using (StoreMenu s = new StoreMenu(Const.NO_SPECIAL))
            {
                s.StoreMenuInit();
                s.Show();
                When<MesBox>(b => b.DialogResult = DialogResult.Cancel);   // delete it? No
                When<StoreCommonMenu>(c =>
                {
                    Press(c, "dirButton", row);
                    // The row text is read after the press and then compared with the name
                    // StoreMenu records for the opened file.
                    opened[row] = Ctl(c, "dirButton", row).Text;
                    Press(c, "startstopButton");
                });
                Press(s, "dirButton", 1);
                Press(s, "fb1");
                Check();
                Assert.Equal(opened[row], StoreMenu.filename);
            }
        // Rows are listed hvB and then hvA, and each row opens the set it names even though
        // bad.stp is present.
        Assert.Equal(new[] { "hvB", "hvA" }, opened);
        // This time the answer is yes, so the invalid file is deleted before the list is built.
        When<MesBox>(b => b.DialogResult = DialogResult.OK);   // delete it? Yes
        Transfer(5, null, c =>
        {
            Pump(1100);
            // Only row 1, hvA, is selected, so it is the only file sent to the stick.
            Press(c, "dirButton", 1);
            Press(c, "startstopButton");
            Press(c, "escButton");
        });
        Assert.Equal(new[] { "hvA.stp" }, Directory.GetFiles(Usb("Setup")).Select(Path.GetFileName));
        Assert.False(File.Exists(App("Setup/bad.stp")));
    }

    [Fact]
    public void NoStickOrAnEmptyStickFolderLeavesNothingToTransfer()
    {
        SaveBridge("loopA", 5f);
        using (StoreMenu s = new StoreMenu(Const.NO_SPECIAL))
        {
            s.StoreMenuInit();
            s.Show();
            Pump(1200);
            // Without a stick folder, the stick row stays disabled. After Result appears below the
            // stick, the next poll enables it.
            Assert.False(Ctl(s, "dirButton", 3).Enabled);
            Directory.CreateDirectory(Usb("Result"));
            Pump(1200);
            Assert.True(Ctl(s, "dirButton", 3).Enabled);
            When<StoreCommonMenu>(c =>
            {
                // The stick's Result folder is empty, so no row is shown and start cannot be
                // pressed.
                Assert.False(Ctl(c, "dirButton", 0).Visible || Ctl(c, "startstopButton").Enabled);
                Press(c, "escButton");
            });
            Press(s, "dirButton", 3);
            Press(s, "fb1");
        }
        Check();
        Directory.Delete(Stick, true);
        using (DataTransferMenu m = new DataTransferMenu())
        {
            m.UsbMenuInit();
            // With no stick folder at all, the transfer menu asks for the stick.
            Assert.Contains(txt.GetText(txt.INSERTUSBSTICKSTR), Texts(m));
        }
        Transfer(3, Formats("fb2"), c =>
        {
            Press(c, "fb1");
            // Selecting all still leaves nothing to copy, so start stays disabled.
            Assert.False(Ctl(c, "startstopButton").Enabled);
            Press(c, "escButton");
        });
        Transfer(4, null, c =>
        {
            Assert.False(Ctl(c, "fb1").Enabled || Ctl(c, "startstopButton").Enabled);
            Press(c, "escButton");
        });
    }

    [Fact]
    public void ReportOptionsBlackAndWhiteNoSetupSemicolon()
    {
        Directory.CreateDirectory(Stick);
        SaveBridge("loopA", 123.4f);
        Transfer(3, r =>
        {
            Press(r, "fb4");
            Press(r, "fb5");
            Press(r, "setup_button");
            Press(r, "bw_button");
            Press(r, "semicolonseparator_button");
        });
        string html = File.ReadAllText(Usb("Result/Html/loopA.html"));
        string csv = Csv(Usb("Result/Csv/loopA.csv"));
        Assert.DoesNotContain(txt.GetText(txt.SETUPSSTR), html + csv);
        Assert.Contains("RL;1.234e2;Ω", csv);
        Bitmap p = HtmlPicture(html);
        // Every fourth pixel in both directions is sampled, giving Width times Height divided by
        // 16 samples; that is 24000 for 800 by 480. More than a quarter of them, 6000, must be
        // white, and none may have the background colour.
        int blue = 0, white = 0;
        for (int y = 0; y < p.Height; y += 4)
            for (int x = 0; x < p.Width; x += 4)
            {
                int c = p.GetPixel(x, y).ToArgb();
                if (c == Const.BGCOLOR.ToArgb()) blue++;
                if (c == Color.White.ToArgb()) white++;
            }
        Assert.Equal(0, blue);
        Assert.True(white > p.Width * p.Height / 16 / 4);
        // The choices are kept for the next transfer.
        var.setupdocument_load();
        Assert.False(var.setupdocument.Setup);
        Assert.Equal(var.graphicsformat.BW, var.setupdocument.GraphicsFormat);
    }

    [Fact]
    public void ReportNeedsSomeContentAndAStickFileIsNotOverwrittenUnasked()
    {
        Directory.CreateDirectory(Usb("Result/Csv"));
        File.WriteAllText(Usb("Result/Csv/loopA.csv"), "old");
        SaveBridge("loopA", 1f);
        string asked = null;
        Transfer(3, r =>
        {
            Press(r, "fb3");
            Press(r, "setup_button");
            Press(r, "graphics_button");
            Press(r, "alphanum_button");
            // With setup, graphics and alphanumeric content all switched off, the PDF report would
            // be empty, so start is disabled. fb3 is then pressed again and fb5 is pressed before
            // the transfer.
            Assert.False(Ctl(r, "startstopButton").Enabled);
            Press(r, "fb3");
            Press(r, "fb5");
        }, c =>
        {
            Press(c, "fb1");
            // fb3 answers the overwrite prompt so that the old CSV on the stick is kept.
            When<MesBox>(b => { asked = Texts(b); Press(b, "fb3"); });
            Press(c, "startstopButton");
            Press(c, "escButton");
        });
        Assert.Contains("loopA.csv", asked);
        Assert.Equal("old", File.ReadAllText(Usb("Result/Csv/loopA.csv")));
    }
}
