/*
 * Drives the application's settings, cable library, help, status, calibration and TI screens as
 * xUnit facts: each one builds a form, presses its keys through reflection and checks the globals,
 * files and texts that result. Pressing a key that opens a modal dialog blocks until the dialog
 * closes. A Dialogs queue polled by a WinForms timer therefore finds each expected form among the
 * open forms and runs a scripted action on it, while the dialog's own modal loop pumps messages.
 * The facts share global state in var, Cable, the Cables and Stp folders, the registry and the
 * MEAS_LINE variable. They put it back with var.Init_Variables, CableState, DefaultLine or finally
 * blocks. Line values for the native measurement library come from a temporary line file that
 * LineFile or DefaultLine selects, followed by measinit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorroDor;
using Xunit;

// Settings, cable library, help, status and the TI menus, driven through their own screens.
public class SettingsTests
{
    /// <summary>
    /// Runs once, before any fact of the class. AppPath is set to the folder of the assembly that
    /// holds var, so Stp, Cables, Str, help, helpg, Images and line.txt resolve beside the program.
    /// The string tables are read before any screen is built, because asserts compare against
    /// txt.GetText.
    /// </summary>
    static SettingsTests()
    {
        var.AppPath = Path.GetDirectoryName(typeof(var).Assembly.Location);
        txt.ReadStrings();
    }

    /// <summary>
    /// Finds a field by name on the runtime type or any base type. GetField with NonPublic does not
    /// return private fields declared on a base class, so the loop climbs BaseType until it reaches
    /// null. Static fields are found too, and GetValue ignores the instance for them. If no type
    /// declares the name, MissingFieldException names the runtime type, so a renamed control fails
    /// at the lookup rather than later as a null reference.
    /// </summary>
    static object F(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (fi != null) return fi.GetValue(o);
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }

    /// <summary>
    /// Raises Click through Button.PerformClick on the named Button field. The cast throws if the
    /// field holds some other kind of control.
    /// </summary>
    static void Click(object o, string name) { ((Button)F(o, name)).PerformClick(); }
    /// <summary>
    /// For screens that keep their keys in a Button array (gensetb, cb, b): presses element i, and
    /// an index past the end throws.
    /// </summary>
    static void Click(object o, string name, int i) { ((Button[])F(o, name))[i].PerformClick(); }
    /// <summary>
    /// Reads the Text of any Control field, such as a Label or a Button.
    /// </summary>
    static string Text(object o, string name) { return ((Control)F(o, name)).Text; }

    // Answers the modal dialogs the screen opens, in order: each step waits for a shown form of its type.
    class Dialogs : IDisposable
    {
        /// <summary>
        /// The steps are matched strictly in queue order: only the head is compared against the
        /// open forms. A dialog of another type shown meanwhile is left alone, and the screen's own
        /// modal loop keeps waiting on it until the fact times out or ends.
        /// </summary>
        readonly Queue<KeyValuePair<Type, Action<Form>>> steps = new Queue<KeyValuePair<Type, Action<Form>>>();
        /// <summary>
        /// This is the Windows Forms timer, since System.Threading is not imported. Its Tick runs
        /// on the UI thread and only while messages are pumped, whether inside a dialog's
        /// ShowDialog loop or in Pump. That is how an action reaches a modal form opened by a Click
        /// that has not yet returned.
        /// </summary>
        readonly Timer t = new Timer();
        /// <summary>
        /// Every matched form, in match order. Facts read entries such as Seen[1] after the dialogs
        /// have closed, to check their texts or their DialogResult.
        /// </summary>
        public readonly List<Form> Seen = new List<Form>();
        /// <summary>
        /// Forms whose action is queued or still running. While an action waits inside a nested
        /// dialog its form stays visible, and without this set the next step of the same type could
        /// be handed to that form. When the action returns, the form may match again: in the
        /// empty-name fact, the CableDatShow that showed the MesBox takes the later Esc step.
        /// </summary>
        readonly HashSet<Form> active = new HashSet<Form>();
        /// <summary>
        /// Adds a step and returns the queue so calls chain. Steps may also be added after the
        /// timer has started, as the backlight and password facts do. Matching compares exact
        /// types, so a subclass of T is never handed to the action, and the cast to T always holds.
        /// </summary>
        public Dialogs Then<T>(Action<T> a) where T : Form
        {
            steps.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => a((T)f)));
            return this;
        }
        public Dialogs()
        {
            // A dialog is picked up within about 30 ms of being shown and visible, and the action
            // then runs on the following message.
            t.Interval = 30;
            t.Tick += delegate
            {
                // With no steps left, a tick does nothing. The timer keeps running until Dispose.
                if (steps.Count == 0) return;
                // Application.OpenForms lists every open form of the process, including the screen
                // under test and dialogs nested in other actions.
                foreach (Form f in Application.OpenForms)
                {
                    // A form must be of the exact type, visible and not already busy. Forms that
                    // are built but not yet shown are skipped until a later tick.
                    if (f.GetType() == steps.Peek().Key && f.Visible && !active.Contains(f))
                    {
                        // The form is recorded and the step dequeued before the action runs. A
                        // nested dialog the action opens is then matched against the next step,
                        // not this one.
                        Seen.Add(f);
                        active.Add(f);
                        Action<Form> a = steps.Dequeue().Value;
                        // Run after this tick: the dialog's own buttons may open further dialogs.
                        f.BeginInvoke((MethodInvoker)delegate
                        {
                            // If an action throws, typically a failed Assert, its dialog is closed
                            // with Abort. Setting DialogResult on a modally shown form ends its
                            // ShowDialog. The exception is kept for Left, so it does not escape
                            // into the message loop. The finally lets the form be matched by a
                            // later step.
                            try { a(f); }
                            catch (Exception ex) { Error = ex; f.DialogResult = DialogResult.Abort; }
                            finally { active.Remove(f); }
                        });
                        // At most one step is taken per tick. Further dialogs are found on later
                        // ticks.
                        break;
                    }
                }
            };
            // Started in the constructor, so any dialog opened by a later call inside the using
            // block is caught.
            t.Start();
        }
        /// <summary>
        /// The latest exception thrown inside an action. A second failure replaces the first.
        /// </summary>
        public Exception Error;
        /// <summary>
        /// Each fact checks this after its screen returns. A failure inside a dialog is rethrown
        /// wrapped, so it fails the fact. Otherwise Left is the count of steps never used: 0 means
        /// every expected dialog appeared in order, and a count of 1 means the last queued dialog
        /// never opened.
        /// </summary>
        public int Left { get { if (Error != null) throw new Exception("in a dialog", Error); return steps.Count; } }
        /// <summary>
        /// Only stops the timer. Unused steps are dropped and no form is closed here.
        /// </summary>
        public void Dispose() { t.Dispose(); }
    }

    /// <summary>
    /// Pumps messages in 10 ms slices until the condition holds or ms milliseconds pass, 3000 by
    /// default. The condition is checked before each slice. A timeout does not throw: the caller's
    /// next assert reports what was reached.
    /// </summary>
    static void Pump(Func<bool> until, int ms = 3000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (!until() && DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
    }

    /// <summary>
    /// The settings file written by the general settings screen, named from entry 9 of
    /// FFiles.slf_struct. Facts that save settings delete it afterwards, so later facts and
    /// ReloadSettings start from defaults.
    /// </summary>
    static string StpFile { get { return var.AppPath + "/Stp/" + FFiles.slf_struct[9].ShortName + ".stp"; } }

    /// <summary>
    /// Stands in for a restart. The globals are reset, then MainForm's private loadSetup is invoked
    /// on an instance made without running any constructor, so no window or controls exist. This
    /// works only as long as loadSetup reads no instance field that the constructor would have set.
    /// </summary>
    static void ReloadSettings()
    {
        var.Init_Variables();
        object mf = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MainForm));
        typeof(MainForm).GetMethod("loadSetup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mf, null);
    }

    [Fact]
    public void GeneralSettingsAreSavedOnEnterAndInForceAfterRestart()
    {
        // Starts from default settings, so each gensetb index below changes a known value.
        var.Init_Variables();
        using (GenSetMenu g = new GenSetMenu())
        using (Dialogs d = new Dialogs().Then<Keyboard>(k => { ((TextBox)F(k, "textBox1")).Text = "Rossi"; Click(k, "fb6"); }))
        {
            // Every fact on this screen calls GenSetMenuInit before Show.
            g.GenSetMenuInit();
            g.Show();
            Click(g, "gensetb", 3);   // VOP
            Click(g, "gensetb", 7);   // 30 min
            Click(g, "gensetb", 11);  // Italian
            Click(g, "gensetb", 12);  // ELC30
            Click(g, "gensetb", 21);  // save warning off
            Click(g, "gensetb", 18);  // operator
            // The operator name typed in the Keyboard dialog is shown in label 4 as soon as that
            // dialog closes.
            Assert.Equal("Rossi", ((Label[])F(g, "menulabel"))[4].Text);
            // fb1 is Enter: it saves the settings and closes the screen with Yes.
            Click(g, "fb1");
            Assert.Equal(DialogResult.Yes, g.DialogResult);
        }
        // The screen is disposed first. Each value must therefore come back from the settings
        // file, not from memory.
        ReloadSettings();
        Assert.Equal(var.PvType.VOP, var.pvunit);
        Assert.Equal(var.PoffTimeType.min30, var.PowerOffTime);
        Assert.Equal(var.LangType.Italian, var.ActLang);
        Assert.Equal(var.BrSlaveType.Elc30, var.BridgeSlaveType);
        Assert.Equal(var.OnOffType.Off, var.SaveWarning);
        Assert.Equal("Rossi", var.OperatorName);
        // Removes the saved file and restores defaults, so the Italian language and the other
        // choices do not reach later facts.
        File.Delete(StpFile);
        var.Init_Variables();
    }

    // Types digits into SimpleInput and presses Enter.
    static void Enter(SimpleInput si, string digits)
    {
        Click(si, "fb3");
        // Each character picks digit key b[c - '0']. For example, "300" presses b[3], b[0] and
        // b[0]. Only the characters 0 to 9 map to keys, and any other character indexes outside
        // the array.
        foreach (char c in digits) Click(si, "b", c - '0');
        Click(si, "fb6");
    }

    /// <summary>
    /// The text is put straight into the Keyboard's text box, bypassing its letter keys, and fb6
    /// accepts it.
    /// </summary>
    static void Keys(Keyboard k, string s) { ((TextBox)F(k, "textBox1")).Text = s; Click(k, "fb6"); }

    /// <summary>
    /// Ends with a slash, so file names are appended directly, as in CabDir + "multi.cab".
    /// </summary>
    static string CabDir { get { return var.AppPath + "/Cables/"; } }

    // Keeps the cable globals and Cables folder of the other tests.
    class CableState : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these copies hold the cable
        /// globals as they were before SetDefaultActCable.
        /// </summary>
        Cable.CableDatStruct act = Cable.ActCable;
        Cable.MeasuredCableStruct meas = Cable.MeasuredCable;
        Cable.LoadedCableDatStruct loaded = Cable.ActLoadedCable;
        /// <summary>
        /// The real Cables folder is parked here for the lifetime of the object.
        /// </summary>
        string keep = Path.Combine(Path.GetTempPath(), "hset_cables");
        public CableState()
        {
            // Directory.Move fails when the target exists, so a folder left by an earlier run is
            // removed first.
            if (Directory.Exists(keep)) Directory.Delete(keep, true);
            // The library is moved away and an empty folder is created, so each fact sees no user,
            // loaded or multi-section cable files except its own.
            if (Directory.Exists(CabDir)) Directory.Move(CabDir, keep);
            Directory.CreateDirectory(CabDir);
            Cable.SetDefaultActCable();
        }
        public void Dispose()
        {
            // The folder the fact filled is deleted. The parked one is moved back only if it
            // existed, and the three cable structs get their snapshots back.
            Directory.Delete(CabDir, true);
            if (Directory.Exists(keep)) Directory.Move(keep, CabDir);
            Cable.ActCable = act; Cable.MeasuredCable = meas; Cable.ActLoadedCable = loaded;
        }
    }

    [Fact]
    public void StandardCableIsAppliedAndWrittenBackOnEsc()
    {
        using (new CableState())
        using (CableLibrary lib = new CableLibrary(0))
        using (Dialogs d = new Dialogs().Then<StandardCableSelection>(s =>
        {
            Button[] rows = (Button[])F(s, "cb");
            // The default applied cable is the one preselected: row 2, shown in light green.
            Assert.Equal("A2YFg", rows[2].Text);   // the default cable is preselected
            Assert.Equal(Const.LGREENBUTTONCOLOR, rows[2].BackColor);
            // Row 5 is chosen, and startstopButton applies it and closes the selection.
            Click(s, "cb", 5);
            Click(s, "startstopButton");
        }))
        {
            lib.Show();
            // The label shows the applied cable's name, then its diameter.
            Assert.Equal("A2YFg   Ø 0.40 mm", Text(lib, "CableTypeLabel"));
            Click(lib, "StandardCablesButton");
            Assert.Equal("PE 0.9mm   Ø 0.90 mm", Text(lib, "CableTypeLabel"));
            // escButton closes the library. The next three steps prove that the choice reached
            // disk: the struct in memory goes back to the default, and SetCables must bring back
            // PE 0.9mm with a reference resistance of 2710.
            Click(lib, "escButton");
            Cable.SetDefaultActCable();
            Cable.SetCables();
            Assert.Equal("PE 0.9mm", Cable.ActCable.name);
            Assert.Equal(2710f, Cable.ActCable.wresref20);
        }
        // A list that ends with a blank line opens with its cables.
        string app = var.AppPath, dir = Path.Combine(Path.GetTempPath(), "hset_str");
        Directory.CreateDirectory(Path.Combine(dir, "Str"));
        // The stock scable0.txt is copied with two CR LF pairs appended. AppPath is pointed at the
        // temporary folder so the selection reads that copy. The finally restores AppPath, because
        // every other path depends on it.
        File.WriteAllBytes(Path.Combine(dir, "Str/scable0.txt"), File.ReadAllBytes(Path.Combine(app, "Str/scable0.txt")).Concat(new byte[] { 13, 10, 13, 10 }).ToArray());
        var.AppPath = dir;
        try
        {
            using (StandardCableSelection s = new StandardCableSelection())
                Assert.Equal("A2YFg", ((Button[])F(s, "cb"))[2].Text);
        }
        finally { var.AppPath = app; }
    }

    [Fact]
    public void CableTemperatureChangesTheWireResistance()
    {
        using (new CableState())
        using (CableLibrary lib = new CableLibrary(0))
        using (Dialogs d = new Dialogs().Then<SimpleInput>(si => Enter(si, "300")))
        {
            lib.Show();
            // fb3 asks for the temperature in tenths of a degree: 300 is stored as ActTemp 300 and
            // shown as "30.0".
            Click(lib, "fb3");
            Assert.Equal(300f, Cable.MeasuredCable.ActTemp);
            Assert.Contains("30.0", Text(lib, "TemperatureLabel"));
            // The expected value uses the same conversion on 13801, the reference value the
            // default cable starts with. The range check alone also ties the result down: 30
            // degrees must raise it from 13801 to between 14300 and 14400.
            Assert.Equal(Cable.CalculateResvsTemp(13801f, 300f, Cable.MaterialType.Cu), Cable.ActCable.wres);
            Assert.True(Cable.ActCable.wres > 14300f && Cable.ActCable.wres < 14400f);
        }
    }

    [Fact]
    public void UserCableIsCreatedSelectedAndKept()
    {
        string seeded = null;
        using (new CableState())
        using (UserCableSelection u = new UserCableSelection())
        using (Dialogs d = new Dialogs()
            .Then<CableDatShow>(c => { seeded = Text(c, "ResistanceLabel"); Click(c, "NameButton"); Click(c, "WireResistanceButton"); Click(c, "WireMaterialButton"); Click(c, "fb6"); })
            .Then<Keyboard>(k => Keys(k, "MyAl 0.5"))
            .Then<SimpleInput>(si => Enter(si, "12000"))
            .Then<CableWireMaterialInput>(m => { Click(m, "AluminumButton"); Click(m, "fb6"); }))
        {
            // At 5 degC the new cable starts with the applied cable's resistance at 5 degC.
            Cable.MeasuredCable.ActTemp = 50f;
            // ActTemp 50 is 5.0 degrees. wres is recomputed for that temperature, so the value the
            // new cable should start with is known.
            Cable.ActCable.wres = Cable.CalculateResvsTemp(Cable.ActCable.wresref20, 50f, Cable.ActCable.material);
            // wres is shown divided by 100 with two decimals. The trailing space stops a prefix
            // such as "1.2" from matching "1.23".
            string applied = (Cable.ActCable.wres / 100).ToString("F2") + " ";
            u.Show();
            // CableState left the folder empty, so not even the first row is shown.
            Assert.False(((Button[])F(u, "cb"))[0].Visible);
            Click(u, "fb1");
            Assert.Equal(0, d.Left);
            Assert.StartsWith(applied, seeded);
            // The file takes the typed name plus .ucab, in the folder CableState emptied.
            Assert.True(File.Exists(CabDir + "MyAl 0.5.ucab"));
            Button row = ((Button[])F(u, "cb"))[0];
            Assert.Equal("MyAl 0.5", row.Text);
            // The new row is selected, and startstopButton applies it as the measured cable.
            row.PerformClick();
            Click(u, "startstopButton");
            Assert.Equal("MyAl 0.5", Cable.ActCable.name);
            Assert.Equal(Cable.MaterialType.Al, Cable.ActCable.material);
            Assert.Equal(1, Cable.ActCable.type);
            // A range rather than equality, because the entered 12000 passes through float
            // conversions.
            Assert.InRange(Cable.ActCable.wres, 11999f, 12001f);
            // A bridge screen computes the length of the pair from the applied cable.
            string line = Path.Combine(Path.GetTempPath(), "hset_line.txt");
            // The three keys are put before the stock line.txt and MEAS_LINE points at the result.
            // measinit runs after the variable is set, in the same order LineFile uses. The 250 in
            // the expected length is r_a + r_b.
            File.WriteAllLines(line, new[] { "farend = ab", "r_a = 125", "r_b = 125" }.Concat(File.ReadAllLines(Path.Combine(var.AppPath, "line.txt"))));
            Environment.SetEnvironmentVariable("MEAS_LINE", line);
            try
            {
                var.Init_Variables();
                // The native call takes the calibration folder as a null-terminated ASCII string.
                measinit(1, System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0"));
                // measid and dir_type are set before BRMeas is built, so the screen opens on these
                // values rather than those left by an earlier fact.
                var.measid = 118;
                var.dir_type = 1;   // a new measurement, whatever an earlier test opened
                using (BRMeas b = new BRMeas())
                {
                    b.Show();
                    Click(b, "startstopButton");
                    // The measurement is allowed up to 15 s. The asserts below then read whatever
                    // the screen shows.
                    Pump(() => !(bool)F(b, "MeasRunning"), 15000);
                    // Only the direct children of the form are read here, joined by " | ".
                    string shown = string.Join(" | ", b.Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Text));
                    Assert.Contains("MyAl 0.5", shown);
                    Assert.True(shown.Contains("= 1.04 km"), shown);   // 250 Ω * 50000 / 12000 = 1041 m
                }
            }
            finally { Environment.SetEnvironmentVariable("MEAS_LINE", null); measinit(1, System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0")); var.Init_Variables(); }
        }
    }

    [Fact]
    public void CableEditorKeepsTheVelocityOnEscAndTheEnteredResistanceOverATemperatureChange()
    {
        var.PvType unit = var.pvunit;
        using (new CableState())
        using (Dialogs d = new Dialogs()
            .Then<SimpleInput>(si => Click(si, "fb1"))        // Esc
            .Then<SimpleInput>(si => Click(si, "fb6"))        // Enter on the value shown
            .Then<SimpleInput>(si => Enter(si, "15000"))
            .Then<SimpleInput>(si => Enter(si, "300")))
        {
            var.pvunit = var.PvType.VOP;
            Cable.MeasuredCable.ActTemp = 200f;
            // ActTemp 200 is 20.0 degrees, the temperature at which 15000 is typed later.
            Cable.ActCable.vper2 = 930;   // 62.0 %
            try
            {
                using (CableDatShow c = new CableDatShow(Cable.ActCable, true, true, false))
                {
                    c.Show();
                    // The first press is left with Esc and the second is accepted unchanged. Both
                    // must keep vper2 at 930 and the label at 62.0.
                    Click(c, "PvButton");
                    Click(c, "PvButton");
                    // Two steps left means both velocity dialogs were used and the resistance and
                    // temperature ones are still to come.
                    Assert.Equal(2, d.Left);
                    Assert.Equal(930f, c.CableStruct.vper2);
                    Assert.StartsWith("62.0 ", Text(c, "PvLabel"));
                    // A resistance typed in and then a new temperature: the typed value is carried over.
                    Click(c, "WireResistanceButton");
                    Click(c, "TemperatureButton");
                    Assert.Equal(0, d.Left);
                    // The typed 15000 counts as measured at 20.0 degrees. It is converted back to
                    // the reference value, then forward to the new 30.0 degrees, and the label
                    // must show that result.
                    float wres = Cable.CalculateResvsTemp(Cable.InvCalculateResvsTemp(15000f, 200f, Cable.MaterialType.Cu), 300f, Cable.MaterialType.Cu);
                    Assert.StartsWith((wres / 100).ToString("F2") + " ", Text(c, "ResistanceLabel"));
                }
            }
            finally { var.pvunit = unit; }
        }
    }

    [Fact]
    public void UserCableWithEmptyNameIsRefusedAndNothingWritten()
    {
        using (new CableState())
        using (UserCableSelection u = new UserCableSelection())
        using (Dialogs d = new Dialogs()
            .Then<CableDatShow>(c => Click(c, "fb6"))
            .Then<MesBox>(m => m.DialogResult = DialogResult.OK)
            .Then<CableDatShow>(c => Click(c, "escButton")))
        {
            // The editor is seeded from the applied cable, so clearing its name gives the new
            // cable an empty name.
            Cable.ActCable.name = "";
            u.Show();
            Click(u, "fb1");
            Assert.Equal(0, d.Left);
            // Neither the refused save nor the Esc wrote any user cable file.
            Assert.Empty(Directory.GetFiles(CabDir, "*.ucab"));
            Assert.Contains(d.Seen, f => f is MesBox && f.Controls.Cast<Control>().Any(c => c.Text == txt.GetText(txt.CABLENAMEEMPTYSTR)));
        }
        // A set renamed to a taken name, the overwrite refused and the editor left, stays on disk.
        using (new CableState())
        {
            foreach (string n in new[] { "A", "B" })
            {
                Cable.ActCable.name = n;
                // The two files are written through the program's own FileIO, in the format the
                // selection reads.
                FileIO.WriteStructToFile<Cable.CableDatStruct>(Cable.ActCable, @"\Cables\", n + ".ucab");
            }
            using (UserCableSelection u = new UserCableSelection())
            using (Dialogs d = new Dialogs()
                .Then<CableDatShow>(c => { Click(c, "NameButton"); Click(c, "fb6"); })
                .Then<Keyboard>(k => Keys(k, "B"))
                .Then<MesBox>(m => m.DialogResult = DialogResult.Cancel)
                .Then<CableDatShow>(c => Click(c, "escButton")))
            {
                u.Show();
                ((Button[])F(u, "cb")).First(b => b.Text == "A").PerformClick();
                // fb2 opens the selected cable A in the editor. It is renamed B, the overwrite
                // question is answered Cancel and the editor is left with Esc.
                Click(u, "fb2");
                Assert.Equal(0, d.Left);
                Assert.True(File.Exists(CabDir + "A.ucab"));
            }
        }
    }

    [Fact]
    public void MultiSectionAndLoadedCablesStayBehindTheirLicences()
    {
        using (new CableState())
        {
            using (CableLibrary lib = new CableLibrary(0))
            {
                // Both keys are disabled while var.options turns neither licence on.
                Assert.False(((Button)F(lib, "MultiSectionCablesButton")).Enabled);
                Assert.False(((Button)F(lib, "LoadedCablesButton")).Enabled);
            }
            var.options.LoadedCables = true;
            try
            {
                using (CableLibrary lib = new CableLibrary(0))
                using (Dialogs d = new Dialogs().Then<LoadedCable>(l => { Click(l, "fb2"); Click(l, "fb3"); Click(l, "startstopButton"); })
                    .Then<SimpleInput>(si => Enter(si, "12")).Then<SimpleInput>(si => Enter(si, "2500")))
                {
                    lib.Show();
                    Assert.True(((Button)F(lib, "LoadedCablesButton")).Enabled);
                    Click(lib, "LoadedCablesButton");
                    Assert.Equal(Cable.MeasuredCableType.LoadedCable, Cable.MeasuredCable.MeasuredCableType);
                    Assert.Equal(12, Cable.ActLoadedCable.coilnum);
                    Assert.Equal(2500f, Cable.ActLoadedCable.coilres);
                    // Applying the loaded cable writes loaded.cab into the emptied folder.
                    Assert.True(File.Exists(CabDir + "loaded.cab"));
                    // While a loaded cable is the measured cable, the applied-cable key is
                    // disabled.
                    Assert.False(((Button)F(lib, "AppliedCablesButton")).Enabled);
                }
                // The key stays disabled for a library built with argument 1, even with the
                // licence on.
                using (CableLibrary lib = new CableLibrary(1))
                    Assert.False(((Button)F(lib, "LoadedCablesButton")).Enabled);
            }
            finally { var.options.LoadedCables = false; }
        }
    }

    /// <summary>
    /// Calls the protected Control.OnClick through reflection, which raises Click on any control,
    /// including keys that are not Buttons.
    /// </summary>
    static void Press(Control c) { typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty }); }

    /// <summary>
    /// Finds a BmButton by its exact position. First throws when no key sits there, so a layout
    /// change fails the fact.
    /// </summary>
    static BmButton BmAt(Form f, int x, int y) { return f.Controls.OfType<BmButton>().First(b => b.Location == new System.Drawing.Point(x, y)); }

    /// <summary>
    /// The texts of the help body labels that are visible, in array order.
    /// </summary>
    static string[] Shown(HelpDisp h) { return ((Label[])F(h, "tb")).Where(l => l.Visible).Select(l => l.Text).ToArray(); }

    [Fact]
    public void HelpPageOpensFromTheHelpMenus()
    {
        var.Init_Variables();
        string head = null, body = null;
        using (MainM m = new MainM())
        using (Dialogs d = new Dialogs()
            .Then<HelpMenu>(h => Press(BmAt(h, 27, 142)))   // single-ended manual measurements
            .Then<HelpMenu0>(m0 => Press(BmAt(m0, 24, 81)))
            .Then<HelpDisp>(h => { head = Text(h, "HeadMenu"); body = Shown(h)[0]; Click(h, "fb1"); })
            .Then<HelpMenu0>(m0 => Click(m0, "fb1"))
            .Then<HelpMenu>(h => Click(h, "fb1")))
        {
            m.Show();
            // fb2 on the main menu opens the help menu, and the queued steps walk down and back
            // up.
            Click(m, "fb2");
            Assert.Equal(0, d.Left);
            Assert.Equal("Transmitter", head);
            Assert.Equal("Sends a sine wave of the set frequency and level.", body);
        }
    }

    [Fact]
    public void HelpPagesTurnWithNextAndPrevAndAMissingPageSaysSo()
    {
        // Formopen is sampled before and compared after, so each HelpDisp opened and closed must
        // leave the count where it was.
        int open = var.Formopen;
        using (HelpDisp h = new HelpDisp("f_volt_hlp"))
        {
            h.Show();
            Assert.Equal("Voltage", Text(h, "HeadMenu"));
            // On the first page fb6, which turns back, is disabled. fb3 turns forward.
            Assert.False(((Button)F(h, "fb6")).Enabled);
            Click(h, "fb3");
            Assert.Equal("Current", Text(h, "HeadMenu"));
            Assert.Equal(new[] { "Loop current between the wires." }, Shown(h));
            Click(h, "fb6");
            Assert.Equal("Voltage", Text(h, "HeadMenu"));
            // The Voltage page body is two lines joined by a newline in one label.
            Assert.Equal(2, Shown(h)[0].Split('\n').Length);
            // fb5 reads the current page again, and the title must not change.
            Click(h, "fb5");   // reads the page again
            Assert.Equal("Voltage", Text(h, "HeadMenu"));
            Click(h, "fb1");
        }
        using (HelpDisp h = new HelpDisp("no_such_hlp"))
        {
            h.Show();
            // A name with no page file shows this fixed text instead of throwing.
            Assert.Equal(new[] { "HELP YOURSELF" }, Shown(h));
            Click(h, "fb1");
        }
        Assert.Equal(open, var.Formopen);
        // The pages ship beside the program, one per name the screens open.
        foreach (string page in new[] { "selt_hlp", "DPBO_hlp", "L1_L2_hlp", "tiEXIST", "PMTEST", "QWER" })
            Assert.StartsWith("<title>", File.ReadAllText(var.AppPath + "/help/" + page + ".txt"));
    }

    [Fact]
    public void BacklightIsChangedAndSaved()
    {
        var.Init_Variables();
        using (GenSetMenu g = new GenSetMenu())
        using (Dialogs d = new Dialogs().Then<Light>(l => { Click(l, "fb1"); }))
        {
            g.GenSetMenuInit();
            g.Show();
            short before = var.Backlight;
            // This step is queued behind the exit-only step already given to the constructor, so
            // the first Light opening takes the first step and the second opening takes this one.
            d.Then<Light>(l => { Press(l.Controls.OfType<Button>().First(b => b.Text == "<<")); Click(l, "fb1"); });
            Click(g, "gensetb", 16);   // first visit: exit only
            Click(g, "gensetb", 16);
            Assert.Equal(0, d.Left);
            // The "<<" key lowers the backlight.
            Assert.True(var.Backlight < before);
            Assert.Equal(2, var.measid);
            short set = var.Backlight;
            // The backlight must come back from the settings file after a reload.
            ReloadSettings();
            Assert.Equal(set, var.Backlight);
        }
        File.Delete(StpFile);
        var.Init_Variables();
    }

    [Fact]
    public void LoadDefaultsResetsTheSettingsAfterYes()
    {
        var.Init_Variables();
        using (GenSetMenu g = new GenSetMenu())
        using (Dialogs d = new Dialogs().Then<MesBox>(m => m.DialogResult = DialogResult.Cancel).Then<MesBox>(m => m.DialogResult = DialogResult.OK))
        {
            g.GenSetMenuInit();
            g.Show();
            // The velocity unit is switched to VOP first, so the reset to defaults has something
            // to undo.
            Click(g, "gensetb", 3);
            Click(g, "gensetb", 15);   // No
            Assert.Equal(var.PvType.VOP, var.pvunit);
            Click(g, "gensetb", 15);   // Yes
            // After Yes the unit is back to Vper2, the first key is shown selected and the
            // settings file is written.
            Assert.Equal(var.PvType.Vper2, var.pvunit);
            Assert.Equal(Const.LGREENBUTTONCOLOR, ((Button[])F(g, "gensetb"))[0].BackColor);
            Assert.True(File.Exists(StpFile));
        }
        File.Delete(StpFile);
    }

    [Fact]
    public void UpgradeWithoutStickSaysTheFileIsMissing()
    {
        var.Init_Variables();
        // The upgrade key is pressed inside the scope returned by Robot.NoStick. Two message boxes
        // follow, and the second carries the missing-file text.
        using (Robot.NoStick())
        using (GenSetMenu g = new GenSetMenu())
        using (Dialogs d = new Dialogs().Then<MesBox>(m => m.DialogResult = DialogResult.OK).Then<MesBox>(m => m.DialogResult = DialogResult.OK))
        {
            g.GenSetMenuInit();
            g.Show();
            Click(g, "gensetb", 17);
            Assert.Equal(0, d.Left);
            Assert.Contains(d.Seen[1].Controls.Cast<Control>(), c => c.Text == txt.GetText(txt.UPGFILEERRORSTR));
        }
    }

    [Fact]
    public void DateAndTimeFieldsAreEnteredAndTheDayFollowsTheMonth()
    {
        var.Init_Variables();
        using (GenSetMenu g = new GenSetMenu())
        using (Dialogs d = new Dialogs().Then<SetDateTimeMenu>(t =>
        {
            ((Button)F(t, "DayButton")).Text = "31";
            // Each of the two keys opens a SimpleInput, answered by the two steps queued after
            // this one.
            Click(t, "YearButton"); Click(t, "MonthButton");
            Assert.Equal("2025", Text(t, "YearButton"));
            Assert.Equal("2", Text(t, "MonthButton"));
            Assert.Equal("28", Text(t, "DayButton"));
            Click(t, "startstopButton");
        }).Then<SimpleInput>(si => Enter(si, "2025")).Then<SimpleInput>(si => Enter(si, "2")))
        {
            g.GenSetMenuInit();
            g.Show();
            Click(g, "gensetb", 20);
            Assert.Equal(0, d.Left);
            // startstopButton closed the date and time screen with OK.
            Assert.Equal(DialogResult.OK, d.Seen[0].DialogResult);
        }
    }

    [Fact]
    public void DecimalSeparatorIsWrittenToTheRegistry()
    {
        var.Init_Variables();
        // The separator in the registry is saved first and written back in the finally, so other
        // runs see the value they had.
        string was = MainForm.ReadDecimalSeparatorFromRegistry();
        try
        {
            using (GenSetMenu g = new GenSetMenu())
            {
                g.GenSetMenuInit();
                g.Show();
                Click(g, "gensetb", 23);
                // gensetb 23 switches the separator to a comma and marks the key selected.
                Assert.Equal(",", var.AktDecimalSeparator);
                Assert.Equal(Const.LGREENBUTTONCOLOR, ((Button[])F(g, "gensetb"))[23].BackColor);
                // Enter would write it and restart the program (MainForm.Restart ends this process).
                MainForm.WriteDecimalSeparatorToRegistry(var.AktDecimalSeparator);
                Assert.Equal(",", MainForm.ReadDecimalSeparatorFromRegistry());
            }
            // var.Init_Variables must then read the comma back from the registry.
            var.Init_Variables();
            Assert.Equal(",", var.AktDecimalSeparator);
        }
        finally { MainForm.WriteDecimalSeparatorToRegistry(was); var.Init_Variables(); }
    }

    [Fact]
    public void SettingsPagePrintScreenIsStored()
    {
        var.Init_Variables();
        string dir = var.AppPath + "/Images";
        Directory.CreateDirectory(dir);
        string[] before = Directory.GetFiles(dir);
        using (GenSetMenu g = new GenSetMenu())
        {
            g.GenSetMenuInit();
            g.Show();
            // One round of messages before the capture, so the screen has been painted.
            Application.DoEvents();
            Click(g, "gensetb", 6);
        }
        string[] made = Directory.GetFiles(dir).Except(before).ToArray();
        // Exactly one new file appears in Images, and its name starts with FFiles.GetShortName(2).
        Assert.Single(made);
        Assert.StartsWith(FFiles.GetShortName(2), Path.GetFileName(made[0]));
        File.Delete(made[0]);
    }

    /// <summary>
    /// The native measurement library. measinit takes a flag and a null-terminated path of the
    /// calibration folder.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("meas")]
    static extern void measinit(int flag, byte[] buf);

    /// <summary>
    /// Resets the globals, initialises the native library and builds and disposes a GetStatusForm.
    /// Each caller reads var.statusstr, such as its sernum, right after this.
    /// </summary>
    static void DeviceStatus()
    {
        var.Init_Variables();
        measinit(1, System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0"));
        new GetStatusForm().Dispose();
    }

    /// <summary>
    /// A path from the root of the current drive. Facts create it if needed and remove it only when
    /// they created it.
    /// </summary>
    const string Stick = "/USB HD";

    [Fact]
    public void DeviceStatusShowsIdentityAndIsSavedToTheStick()
    {
        DeviceStatus();
        bool had = Directory.Exists(Stick);
        Directory.CreateDirectory(Stick);
        // The status report on the stick is named after the device serial number.
        string file = Stick + "/" + var.statusstr.sernum + ".txt";
        try
        {
            using (MainM m = new MainM())
            using (Dialogs d = new Dialogs().Then<StatusForm>(st =>
            {
                Assert.Contains(st.Controls.Cast<Control>(), c => c.Text.Contains(var.statusstr.sernum));
                // fb5 writes the report to the stick, and fb1 leaves the status screen.
                Assert.True(((Button)F(st, "fb5")).Enabled);
                Click(st, "fb5");
                Click(st, "fb1");
            }))
            {
                m.Show();
                Click(m, "fb3");
                Assert.Equal(0, d.Left);
            }
            Assert.True(File.Exists(file));
            Assert.Contains(var.statusstr.sernum, File.ReadAllText(file));
        }
        finally
        {
            File.Delete(file);
            if (!had) Directory.Delete(Stick, true);
        }
    }

    [Fact]
    public void OptionFileInstallIsRefusedByTheDevice()
    {
        DeviceStatus();
        bool had = Directory.Exists(Stick);
        Directory.CreateDirectory(Stick);
        // An option file on the stick, named after ProgDir with forward slashes. It holds a header
        // line with the device serial number followed by 256 bytes.
        string file = Stick + var.ProgDir.Replace('\\', '/') + ".opt";
        List<byte> opt = new List<byte>(System.Text.Encoding.ASCII.GetBytes("Option,TALRIVIO35," + var.statusstr.sernum + "\r\n"));
        opt.AddRange(new byte[256]);
        File.WriteAllBytes(file, opt.ToArray());
        try
        {
            using (StatusForm st = new StatusForm())
            using (Dialogs d = new Dialogs().Then<MesBox>(m => m.DialogResult = DialogResult.OK)
                .Then<MesBox>(m => m.DialogResult = DialogResult.OK).Then<MesBox>(m => m.DialogResult = DialogResult.OK))
            {
                st.StatusFormInit();
                st.Show();
                // fb4 installs the option file. The device refuses it, and no licence flag may
                // change.
                Click(st, "fb4");
                // The refusal is the last box: no "Option file not found" after it.
                Assert.Equal(1, d.Left);
                Assert.Contains(d.Seen[1].Controls.Cast<Control>(), c => c.Text == txt.GetText(txt.OPTFILEERROR2STR));
                Assert.False(var.options.LoadedCables || var.options.MSCables || var.options.Selt);
            }
        }
        finally
        {
            File.Delete(file);
            if (!had) Directory.Delete(Stick, true);
        }
    }

    [Fact]
    public void HardwareTestOpensOnlyWithItsPassword()
    {
        var.Init_Variables();
        // Each password gets its own Calibration screen and queue. HWTEST1 is expected only after
        // the accepted password.
        foreach (string pw in new[] { "guess", "test1234" })
        using (Calibration c = new Calibration())
        using (Dialogs d = new Dialogs().Then<Keyboard>(k => Keys(k, pw)))
        {
            if (pw == "test1234") d.Then<HWTEST1>(h => Click(h, "fb1"));
            c.Show();
            Click(c, "fb5");
            Assert.Equal(0, d.Left);
            Assert.Equal(pw == "test1234", d.Seen.Any(f => f is HWTEST1));
            // Whichever password was typed, the calibration menu itself ends with Cancel.
            Assert.Equal(DialogResult.Cancel, c.DialogResult);
        }
    }

    [Fact]
    public void MainMenuExitsOnTheFifthEscAndHasNoGFastToggle()
    {
        var.Init_Variables();
        using (MainM m = new MainM())
        {
            m.Show();
            Assert.Equal(0, var.GEPKONYV);
            // fb6 stays disabled on the main menu.
            Assert.False(((Button)F(m, "fb6")).Enabled);
            // Four Esc presses leave the menu open, and the fifth closes it with Cancel.
            for (int i = 0; i < 4; i++) Click(m, "fb1");
            Assert.Equal(DialogResult.None, m.DialogResult);
            Click(m, "fb1");
            Assert.Equal(DialogResult.Cancel, m.DialogResult);
        }
    }

    /// <summary>
    /// Finds a key by its control name. First throws when there is none.
    /// </summary>
    static Button Named(Form f, string name) { return f.Controls.OfType<Button>().First(b => b.Name == name); }

    [Fact]
    public void AttenuationCalculatorAddsTheSectionLosses()
    {
        var.Init_Variables();
        MainForm.LoadBMBImages();
        string length = null, loss = null;
        using (TIAllinOneMenu m = new TIAllinOneMenu())
        using (Dialogs d = new Dialogs()
            .Then<TI_Test1>(t => { Click(t, "fb5"); Press(Named(t, "b16")); Press(Named(t, "b12")); Assert.Equal("7.00", Text(t, "loss0")); Click(t, "startstopButton"); Click(t, "escButton"); })
            .Then<SimpleInput>(si => Enter(si, "250")).Then<SimpleInput>(si => Enter(si, "100"))
            .Then<TI_Motore>(r => { length = Text(r, "totallength"); loss = Text(r, "totalloss"); Click(r, "escButton"); }))
        {
            m.Show();
            Click(m, "fb3");   // Result: asymmetric set-up
            Assert.Equal(0, d.Left);
            Assert.Equal("350", length);   // 250 m + 100 m at 1024 kHz
            Assert.Equal("9.00", loss);    // 2800 and 2000 hundredths of dB per km
        }
    }

    [Fact]
    public void AttenuationCalculatorFromTheSeltViewAndItsLossLimit()
    {
        var.Init_Variables();
        MainForm.LoadBMBImages();
        bool warned = false;
        using (TIAllinOneMenu m = new TIAllinOneMenu())
        using (Dialogs d = new Dialogs()
            .Then<TI_Test0>(t => { Click(t, "fb6"); Click(t, "fb1"); Assert.Equal("579.94", Text(t, "loss0")); Click(t, "escButton"); })
            .Then<TI_Motore>(r => { Press(Named(r, "b16")); warned = ((Control)F(r, "warning2")).Visible; Click(r, "escButton"); })
            .Then<SimpleInput>(si => Enter(si, "9999")))
        {
            m.Show();
            Click(m, "fb2");   // Edit: SELT data view
            Assert.Equal(0, d.Left);
            Assert.True(warned);   // 579.94 dB is over the 120 dB limit
        }
    }

    [Fact]
    public void TiMaintenanceMenusOpenTheirScreens()
    {
        var.Init_Variables();
        MainForm.LoadBMBImages();
        using (TIAllinOneMenu m = new TIAllinOneMenu())
        using (Dialogs d = new Dialogs()
            .Then<TIExtraordinaryMenu>(x => { Press(BmAt(x, 241, 336)); Click(x, "fb1"); })
            .Then<TISeltMenu>(x => Click(x, "fb1"))
            .Then<TICorrectiveMenu>(x => { Press(BmAt(x, 241, 194)); Click(x, "fb1"); })
            .Then<TdrMenu>(x => Click(x, "fb1")))
        {
            m.Show();
            // b3 opens the extraordinary menu and b4 the corrective menu, one after the other.
            Press(Named(m, "b3"));
            Press(Named(m, "b4"));
            Assert.Equal(0, d.Left);
        }
    }

    [Fact]
    public void TiMainMenuReachesNewInstallationAndTheSettings()
    {
        var.Init_Variables();
        MainForm.LoadBMBImages();
        string len = null, none = null;
        using (TI_MainMenu m = new TI_MainMenu())
        using (Dialogs d = new Dialogs()
            .Then<TIAllinOneMenu>(a => { Press(Named(a, "b1")); Click(a, "fb1"); })
            .Then<TINewInstallStart>(n => { Click(n, "startstopButton");   // no test chosen: the message fits its label
                // none is set only if the info label has exactly the size LabelSize computes for
                // its text and font. If the message does not fit its label, none stays null and
                // the later assert fails.
                Label info = (Label)F(n, "info");
                if (info.Size == (System.Drawing.Size)typeof(CommonForm).GetMethod("LabelSize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(n, new object[] { info.Text, info.Font })) none = info.Text;
                Press(BmAt(n, 198, 80));   // insulation needs a length
                // After the insulation key asks for a length (500), the length label is read and
                // the screen closed.
                Click(n, "fb1"); len = Text(n, "length"); Click(n, "escButton"); })
            .Then<SimpleInput>(si => Enter(si, "500"))
            .Then<MenuOthersTI>(o => { Press(BmAt(o, 241, 114)); Click(o, "fb1"); })
            .Then<GenSetMenu>(g => { Click(g, "gensetb", 0); Click(g, "fb1"); }))
        {
            m.Show();
            Press(Named(m, "b2"));
            Press(Named(m, "b4"));
            Assert.Equal(0, d.Left);
            Assert.Equal("500  m", len.Trim());
            Assert.Equal(txt.GetText(txt.NOFUNCTIONSTR), none);
            Assert.Equal(var.PvType.Vper2, var.pvunit);
        }
        File.Delete(StpFile);
        // Insulation per km against the limit of 1000 MΩ·km: the stock line passes, 0.5 MΩ on 1200 m fails.
        DeviceStatus();
        // The new installation is run with the insulation test chosen. Insulation answers the
        // length and the save question.
        string NewInstallation() => Insulation<TINewInstallMeas>("b1", new Dialogs().Then<TINewInstallStart>(n =>
            { Press(BmAt(n, 198, 80)); Click(n, "fb1"); Click(n, "startstopButton"); Click(n, "escButton"); }));
        try
        {
            string shown = NewInstallation();
            Assert.Contains("| = 3.81 GΩ |  | Riso |", shown);
            Assert.Contains("| = 4.571 GΩkm |  | Riso |", shown);   // 3.81 GΩ x 1.2 km
            Assert.Contains("| Pass |", shown);
            Assert.EndsWith("red: ", shown);
            // 0.5 MΩ on each pair over 1.2 km gives 0.6 MΩ·km, far under the 1000 MΩ·km limit, so
            // the verdict is Fail and the value turns red.
            LineFile("riso_ab = 0.5", "riso_ae = 0.5", "riso_be = 0.5");
            shown = NewInstallation();
            Assert.True(shown.Contains("| Fail |") && shown.Contains("red: = 0.000"), shown);
        }
        finally { DefaultLine(); var.Init_Variables(); }
    }

    // Insulation of the line in force on 1200 m, from the TI menu's key (b1: the new installation, b3: the
    // quality test) through the menus to the measuring screen T: its texts, and those shown in red.
    static string Insulation<T>(string key, Dialogs menus) where T : TI
    {
        string shown = null;
        using (TIAllinOneMenu m = new TIAllinOneMenu())
        using (Dialogs d = menus.Then<SimpleInput>(si => Enter(si, "1200"))
            .Then<T>(q =>
            {
                // Each poll calls AutoTests.FastCharge on the screen's qka field, then checks
                // whether qualif shows a verdict. The wait lasts up to 60 s.
                Pump(() => { AutoTests.FastCharge(F(q, "qka")); return Text(q, "qualif") != ""; }, 60000);
                // After " | red: " come the texts of result labels drawn in red. Null entries of
                // the array are skipped.
                shown = All(q) + " | red: " + string.Join(" ", ((Label[])F(q, "resVal")).Where(l => l != null && l.ForeColor == Const.REDTXTCOLOR).Select(l => l.Text));
                Click(q, "escButton");
            })
            .Then<MesBox>(b => b.DialogResult = DialogResult.Cancel))   // save the result? No
        {
            m.Show();
            Press(Named(m, key));
            // For the new installation, the TI menu needs fb1 as well before its start screen
            // opens.
            if (key == "b1") Click(m, "fb1");
            Assert.Equal(0, d.Left);
        }
        return shown;
    }

    /// <summary>
    /// Walks the visible controls depth-first: each control's Text, then " | ", then its children
    /// joined by " | ". An empty Text gives the "|  |" pairs that asserts such as "| = 3.81 GΩ |  |
    /// Riso |" expect.
    /// </summary>
    static string All(Control c) { return c.Text + " | " + string.Join(" | ", c.Controls.Cast<Control>().Where(x => x.Visible).Select(All)); }

    /// <summary>
    /// The given keys are written ahead of the stock line.txt into a temporary file, MEAS_LINE is
    /// pointed at it and measinit re-initialises the library.
    /// </summary>
    static void LineFile(params string[] keys)
    {
        string line = Path.Combine(Path.GetTempPath(), "hset_line.txt");
        File.WriteAllLines(line, keys.Concat(File.ReadAllLines(Path.Combine(var.AppPath, "line.txt"))));
        Environment.SetEnvironmentVariable("MEAS_LINE", line);
        measinit(1, System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0"));
    }

    /// <summary>
    /// Clears MEAS_LINE, then re-runs DeviceStatus, so the library and var.statusstr return to the
    /// stock line.
    /// </summary>
    static void DefaultLine() { Environment.SetEnvironmentVariable("MEAS_LINE", null); DeviceStatus(); }

    [Fact]
    public void TiQualityVoltageTestRunsFromItsMenuToItsVerdict()
    {
        DeviceStatus();
        MainForm.LoadBMBImages();
        LineFile("dcv_ae = 2.5", "acv_ab = 1.2");
        // A new measurement, whatever screen an earlier fact opened.
        var.dir_type = 1;
        string shown = null, param = null;
        System.Drawing.Color red = System.Drawing.Color.Empty;
        try
        {
            // Runs the quality test in voltage mode, leaving its texts in shown, the colour of
            // result 17 in red and the parameter screen's texts in param. It runs once on the line
            // with voltages and once on the clean line.
            void Run()
            {
            using (TIAllinOneMenu m = new TIAllinOneMenu())
            using (Dialogs d = new Dialogs()
                .Then<TIExtraordinaryMenu>(x => { Press(BmAt(x, 241, 78)); Click(x, "fb1"); })
                .Then<TIQualityStart>(q =>
                {
                    Click(q, "startstopButton");   // no mode chosen yet
                    // Pressing start before a mode is chosen shows the no-function text and does
                    // not open the measurement.
                    Assert.Equal(txt.GetText(txt.NOFUNCTIONSTR), Text(q, "info"));
                    Press(BmAt(q, 397, 85));       // voltages
                    Assert.Equal(txt.GetText(txt.JOIN_SLAVESTR), Text(q, "termin"));
                    Click(q, "startstopButton");
                    Click(q, "escButton");
                })
                .Then<TIQualityMeas>(q =>
                {
                    Pump(() => Text(q, "qualif") != "", 5000);
                    shown = All(q);
                    // Label 17 holds the a-E DC voltage, the value over its limit.
                    red = ((Label[])F(q, "resVal"))[17].ForeColor;
                    // fb6 opens the parameter screen, read by the TIQualityParam step.
                    Click(q, "fb6");
                    Click(q, "escButton");
                })
                .Then<TIQualityParam>(p => { param = All(p); Click(p, "escButton"); })
                .Then<MesBox>(b => b.DialogResult = DialogResult.Cancel))   // save the result? No
            {
                m.Show();
                Press(Named(m, "b3"));
                Assert.Equal(0, d.Left);
            }
            }
            Run();
            Assert.Contains("| Fail |", shown);
            Assert.Contains("= 2.5 V |  | VaE", shown);
            Assert.Contains("= 1.2 V |  | Vab", shown);
            Assert.Equal(Const.REDTXTCOLOR, red);
            Assert.InRange(TI.BRMres.result[17], 2.49f, 2.51f);   // a-E DC over the 1 V limit
            Assert.InRange(TI.BRMres.result[19], 1.19f, 1.21f);   // a-b AC
            Assert.False(TI.BRMres.qualif);
            Assert.Contains("Max. DC = 1 V", param);
            // A new run on a clean line is judged afresh.
            DefaultLine();
            Run();
            Assert.Contains("| Pass |", shown);
            // The quality test in the mode whose key is at x (159: insulation, 516: automatic), on 1200 m.
            string Quality(int x) => Insulation<TIQualityMeas>("b3", new Dialogs()
                .Then<TIExtraordinaryMenu>(e => { Press(BmAt(e, 241, 78)); Click(e, "fb1"); })
                .Then<TIQualityStart>(q => { Press(BmAt(q, x, 85)); Click(q, "fb1"); Click(q, "startstopButton"); Click(q, "escButton"); }));
            // Insulation: 4.571 GΩkm passes the limit of 1000 MΩ·km.
            shown = Quality(159);
            Assert.True(shown.Contains("| = 4.571 GΩkm |  | Riso |") && shown.Contains("| Pass |") && shown.EndsWith("red: "), shown);
            // Automatic: ΔR and ΔC as their rows show them, against their limits in whole percents. 200/230 Ω
            // wires pass on ΔR and 200/260 Ω fail, while a ΔC of a fraction of a percent passes; 100/70 nF to
            // earth fail on ΔC (Cm is over its 50 nF in all).
            LineFile("r_a = 200", "r_b = 230");
            shown = Quality(516);
            // With 200 and 230 Ω, ΔR is (230 - 200) / (200 + 230) = 6.98 %, and only the 98 nF of
            // Cm is red.
            Assert.True(shown.Contains("| = 6.98 % |  | ΔR |") && shown.EndsWith("red: = 98 nF"), shown);
            LineFile("r_a = 200", "r_b = 260", "c_be = 90.1");
            shown = Quality(516);
            Assert.True(shown.Contains("| = 13.05 % |  | ΔR |") && shown.EndsWith("red: = 13.05 % = 99 nF"), shown);
            LineFile("c_ae = 100", "c_be = 70");
            shown = Quality(516);
            Assert.True(shown.Contains("| = 0.20 % |  | ΔR |") && shown.EndsWith("red: = 95 nF = 10.8 %"), shown);
        }
        finally { DefaultLine(); var.Init_Variables(); }
    }

    [Fact]
    public void TiCorrectivePairConditionAsksForTheSlaveAndItsKeysWork()
    {
        DeviceStatus();
        MainForm.LoadBMBImages();
        var.dir_type = 1;
        string loop = null, rest = null;
        List<string> modes = new List<string>();
        try
        {
            using (TIAllinOneMenu m = new TIAllinOneMenu())
            using (Dialogs d = new Dialogs()
                .Then<TICorrectiveMenu>(x => { Press(BmAt(x, 241, 108)); Press(BmAt(x, 241, 108)); Click(x, "fb1"); })
                .Then<MesBox>(b => b.DialogResult = DialogResult.Abort)    // Esc: no slave, no test
                .Then<MesBox>(b => b.DialogResult = DialogResult.Cancel)   // ECFL30S
                .Then<PairCondi>(p =>
                {
                    loop = Text(p, "LoopLabel");
                    Button fb1 = (Button)F(p, "fb1"), start = (Button)F(p, "startstopButton");
                    Label[] val = (Label[])F(p, "resVal");
                    PictureBox[] br = (PictureBox[])F(p, "abridge");
                    // Each fb1 press steps the bridge mode, and the index of the visible bridge
                    // picture is recorded with it. FindIndex gives -1 when none is shown.
                    for (int i = 0; i < 3; i++)
                    {
                        fb1.PerformClick();   // mode 1, 2, 0
                        modes.Add(F(F(p, "BSetup"), "bridgemode") + ":" + Array.FindIndex(br, b => b != null && b.Visible));
                    }
                    Assert.Equal(txt.GetText(txt.MODESTR), fb1.Text);
                    Assert.False(val[0].Visible);
                    // Start: the sequence runs, the mode key is locked, result 17 is shown and the
                    // start key turns red.
                    start.PerformClick();   // starts the sequence
                    Assert.True((bool)F(p, "MeasRunning"));
                    Assert.False(fb1.Enabled);
                    Assert.True(val[17].Visible);
                    Assert.Equal(Const.REDBUTTONCOLOR, start.BackColor);
                    rest = Text(p, "RestTimeLabel");
                    // A second press stops the run and turns the key green. A third press returns
                    // to the start state, with result 17 hidden and the mode key enabled again.
                    start.PerformClick();   // stops it
                    Assert.False((bool)F(p, "MeasRunning"));
                    Assert.Equal(Const.LGREENBUTTONCOLOR, start.BackColor);
                    start.PerformClick();   // back to the start state
                    Assert.False(val[17].Visible);
                    Assert.True(fb1.Enabled);
                    Click(p, "escButton");
                }))
            {
                m.Show();
                Press(Named(m, "b4"));
                Assert.Equal(0, d.Left);
            }
            // The menus chose ECFL30S as the slave, the loop label names it and the LC mode is
            // automatic.
            Assert.Equal(117, var.measid);
            Assert.Equal(var.BrSlaveType.Ecfl30S, var.BridgeSlaveType);
            Assert.Equal(var.LCmodeType.Automatic, var.LCmode);
            Assert.Equal(txt.GetText(txt.ECFL30SSTR), loop);
            Assert.Equal(new[] { "1:1", "2:2", "0:0" }, modes);
            Assert.EndsWith(" 65 s", rest);   // the whole sequence runs 65 s (BridgeTests runs it)
        }
        finally { var.Init_Variables(); }
    }

    [Fact]
    public void StatusSlaveKeyReadsTheRemoteUnitAndSaveAndPrintWriteBothFiles()
    {
        DeviceStatus();
        bool had = Directory.Exists(Stick);
        Directory.CreateDirectory(Stick);
        string ser = var.statusstr.sernum;
        string[] files = { ser + ".txt", ser + ".png", "20076543.txt", "20076543.png" };
        try
        {
            using (StatusForm st = new StatusForm())
            {
                st.StatusFormInit();
                st.Show();
                // The slave key is disabled until ECFL30S is the slave type.
                Assert.False(((Button)F(st, "fb3")).Enabled);   // no ECFL30S chosen
            }
            var.BridgeSlaveType = var.BrSlaveType.Ecfl30S;
            using (StatusForm st = new StatusForm())
            {
                st.StatusFormInit();
                st.Show();
                Click(st, "fb3");
                string shown = All(st);
                Assert.Contains("| 20076543 |", shown);
                Assert.Contains("| 6.20 V |", shown);
                Assert.Contains("| 3/1/2024 |", shown);
                // fb5 is enabled only some time after the remote unit is read, so the fact waits
                // up to 2 s for it.
                Pump(() => ((Button)F(st, "fb5")).Enabled, 2000);
                // fb5 saves and fb6 prints. Between them they write the text and PNG files for the
                // device and the remote unit.
                Click(st, "fb5");
                Click(st, "fb6");
                Click(st, "fb1");
            }
            foreach (string f in files) Assert.True(File.Exists(Stick + "/" + f), f);
            // With slave set to 0 the remote unit gives no answer. The screen shows the
            // no-response text and no remote serial number.
            LineFile("slave = 0");   // no remote unit answers
            using (StatusForm st = new StatusForm())
            {
                st.StatusFormInit();
                st.Show();
                Click(st, "fb3");
                Assert.Contains("| " + txt.GetText(txt.SLAVENOTRESPSTR) + " |", All(st));
                Assert.DoesNotContain("| 20076543 |", All(st));
                Click(st, "fb1");
            }
            // The device's report names the remote unit, both PNG files have the same bytes and
            // nothing named after the serial number is left in the temporary folder.
            Assert.Contains("20076543", File.ReadAllText(Stick + "/" + ser + ".txt"));
            Assert.Equal(File.ReadAllBytes(Stick + "/" + ser + ".png"), File.ReadAllBytes(Stick + "/20076543.png"));
            Assert.Empty(Directory.GetFiles(Path.GetTempPath(), ser + ".*"));
        }
        finally
        {
            foreach (string f in files) File.Delete(Stick + "/" + f);
            if (!had) Directory.Delete(Stick, true);
            DefaultLine();
            var.Init_Variables();
        }
    }

    [Fact]
    public void MultiSectionCableIsBuiltSavedAndUsedForTheLength()
    {
        using (new CableState())
        {
            DeviceStatus();
            var.options.MSCables = true;
            var.tlcalstruct tlCal = var.TlCal;
            string[] rows = null;
            try
            {
                using (MainM m = new MainM())
                using (Dialogs d = new Dialogs()
                    .Then<CableLibrary>(l => { Click(l, "MultiSectionCablesButton"); rows = new[] { Text(l, "CableTypeLabel"), Text(l, "CableDescriptionLabel") }; Click(l, "escButton"); })
                    .Then<MultiSectionCable>(ms => { Click(ms, "fb1"); Click(ms, "fb1"); Click(ms, "fb4"); Click(ms, "startstopButton"); })
                    .Then<SimpleInput>(si => Enter(si, "500"))
                    .Then<SimpleInput>(si => Enter(si, "1000"))
                    .Then<CableLibrary>(l => { Click(l, "StandardCablesButton"); Click(l, "escButton"); })
                    .Then<StandardCableSelection>(s => { Click(s, "cb", 5); Click(s, "startstopButton"); }))
                {
                    m.Show();
                    Press(BmAt(m, 590, 354));   // cables
                    Assert.Equal(0, d.Left);
                }
                Assert.Equal(txt.GetText(txt.MULTISECTIONCABLESTR), rows[1]);
                Assert.Equal(Cable.MeasuredCableType.MultiSectionCable, Cable.MeasuredCable.MeasuredCableType);
                Assert.True(File.Exists(CabDir + "multi.cab"));
                // The array is cleared first, so the two sections must be read back from
                // multi.cab.
                Array.Clear(Cable.ActMultiSectionCable, 0, Cable.ActMultiSectionCable.Length);
                Assert.Equal(2, Cable.ReadMultiSectionCableData());
                Assert.Equal("A2YFg", Cable.ActMultiSectionCable[0].Cable.name);
                // The lengths are where the sections end: 0 to 500 m of A2YFg, then 500 to 1000 m
                // of PE 0.9mm.
                Assert.Equal(500, Cable.ActMultiSectionCable[0].length);
                Assert.Equal("PE 0.9mm", Cable.ActMultiSectionCable[1].Cable.name);
                Assert.Equal(1000, Cable.ActMultiSectionCable[1].length);
                // 500 m of A2YFg (138.0 Ω loop) and 500 m of PE 0.9mm (27.1 Ω loop)
                LineFile("farend = ab", "r_a = 82.56", "r_b = 82.55");
                var.TlCal = new var.tlcalstruct();   // no test-lead resistance taken off
                var.measid = 118;
                var.dir_type = 1;
                using (BRMeas b = new BRMeas())
                {
                    b.Show();
                    Click(b, "startstopButton");
                    Pump(() => !(bool)F(b, "MeasRunning"), 15000);
                    string shown = All(b);
                    Assert.Contains("| " + txt.GetText(txt.MULTISECTIONCABLESTR) + " |", shown);
                    Assert.Contains("= 165.1 Ω", shown);
                    // The 165.1 Ω is spread over the sections in order, which gives exactly 1000
                    // m.
                    Assert.Contains("= 1000 m |  | DTS", shown);   // a single A2YFg cable would give 598 m
                }
            }
            finally { var.options.MSCables = false; var.TlCal = tlCal; DefaultLine(); var.Init_Variables(); }
        }
    }

    [Fact]
    public void HardwareTestTogglesServiceModeAndTheDisplayTestReadsBackTheColour()
    {
        var.Init_Variables();
        // The service flag is saved and restored in the finally, since the hardware test toggles
        // it.
        bool service = var.SERVICE;
        string[] got = null;
        string before = null, after = null;
        try
        {
            using (Calibration c = new Calibration())
            using (Dialogs d = new Dialogs().Then<Keyboard>(k => Keys(k, "test1234"))
                .Then<HWTEST1>(h =>
                {
                    before = Text(h, "servicemodelabel");
                    // One press of the service mode key flips the flag and its label between
                    // "true" and "false".
                    Click(h, "servicemodebutton");
                    after = Text(h, "servicemodelabel");
                    // fb3 opens the display test. fb1 then leaves the hardware test screen.
                    Click(h, "fb3");
                    Click(h, "fb1");
                })
                .Then<DISPTEST>(t =>
                {
                    // Gbutton asks for the green value (0), and the labels are read once the
                    // readback shows 0, after waiting up to 2 s.
                    Click(t, "Gbutton");
                    Pump(() => Text(t, "getGlabel") == "0", 2000);
                    got = new[] { Text(t, "setGlabel"), Text(t, "binsetGlabel"), Text(t, "getRlabel"), Text(t, "getGlabel"), Text(t, "bingetGlabel") };
                    Click(t, "escButton");
                })
                .Then<SimpleInput>(si => Enter(si, "0")))
            {
                c.Show();
                Click(c, "fb5");
                Assert.Equal(0, d.Left);
            }
            Assert.Equal(service ? "true" : "false", before);
            Assert.Equal(service ? "false" : "true", after);
            Assert.Equal(!service, var.SERVICE);
            Assert.Equal(162, var.measid);
            // green set to 0: the rectangle is drawn magenta and the screen reads it back so
            Assert.Equal(new[] { "0", "0000 0000", "255", "0", "0000 0000" }, got);
        }
        finally { var.SERVICE = service; var.Init_Variables(); }
    }

    [Fact]
    public void GFastHelpPagesComeFromTheHelpgFolder()
    {
        // With the G.fast licence on, a help page opens from the helpg folder, and real text must
        // be found there.
        var.options.GFast = true;
        try
        {
            using (HelpDisp h = new HelpDisp("selt_hlp"))
            {
                h.Show();
                Assert.NotEqual(new[] { "HELP YOURSELF" }, Shown(h));
                Assert.EndsWith("/helpg/", ((string)F(h, "aktPath")).Replace('\\', '/'));
                Click(h, "fb1");
            }
        }
        finally { var.options.GFast = false; }
        // Every page a screen opens is there for G.fast devices as well.
        foreach (string page in Directory.GetFiles(var.AppPath + "/help", "*.txt"))
            Assert.StartsWith("<title>", File.ReadAllText(var.AppPath + "/helpg/" + Path.GetFileName(page)));
    }

    [Fact]
    public void CalibrationMenuOffersBridgeAndLeadsOnlyWithAnActiveBridge()
    {
        DeviceStatus();
        bool active = var.options.ActiveBridge;
        try
        {
            // Without the active bridge licence, only b3 is shown.
            var.options.ActiveBridge = false;
            using (Calibration c = new Calibration())
            {
                c.Show();
                Assert.False(((Button)F(c, "b1")).Visible);
                Assert.False(((Button)F(c, "b2")).Visible);
                Assert.True(((Button)F(c, "b3")).Visible);
            }
            var.options.ActiveBridge = true;
            string shown = null;
            using (Calibration c = new Calibration())
            using (Dialogs d = new Dialogs().Then<TestLeadCal>(t => { Click(t, "startstopButton"); shown = All(t); Click(t, "escButton"); }))
            {
                c.Show();
                // b2 opens the test-lead calibration. Its screen shows the long name of
                // measurement 1000, and the menu stays open afterwards.
                Click(c, "b2");   // test leads
                Assert.Equal(0, d.Left);
                Assert.Equal(1000, var.measid);
                Assert.Equal(DialogResult.None, c.DialogResult);   // the menu stays open after the lead calibration
            }
            // The long name for measurement 1000 must appear among the screen's texts as its own
            // entry.
            Assert.Contains("| " + FFiles.GetLongName(1000) + " |", shown);
        }
        finally { var.options.ActiveBridge = active; var.Init_Variables(); }
    }
}
