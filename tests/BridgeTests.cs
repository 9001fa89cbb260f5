/*
 * Drives the instrument's measurement screens under xUnit without an operator. Each test sets keys
 * of the simulated line, opens a screen, presses its buttons, and pumps the Windows Forms message
 * loop until the screen's state or visible text shows the expected value. A form timer started in
 * the constructor answers each visible MesBox it finds and records its text in boxes, which the
 * tests check afterwards. Private fields are read by name through Get, and private handlers are
 * invoked by reflection. The constructor and Dispose reset the shared static state in var around
 * each test, and some tests also put back settings they change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DorroDor;
using Xunit;
using static Robot;

// The DC/AC bridge jobs run through their own screens against the device stand-in, with the
// simulated line changed per test (a line file that overrides keys of the default one).
public class BridgeTests : IDisposable
{
    /// <summary>
    /// Native entry points called directly: measinit with flag 1 and CalDir sets the library up,
    /// and Dispose calls it with flag 0 and null before setting it up again.
    /// </summary>
    [DllImport("meas")]
    static extern void measinit(int flag, byte[] buf);
    [DllImport("meas")]
    static extern void SendMeasNotify(IntPtr hwnd);

    /// <summary>
    /// The native call takes a byte buffer rather than a .NET string, so the path is ASCII-encoded
    /// with its trailing backslash and an explicit \0 terminator.
    /// </summary>
    static readonly byte[] CalDir = System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0");
    const string Bcal = Robot.Bcal;
    /// <summary>
    /// Text of each message box the closer has answered, in the order answered. xUnit creates a new
    /// instance per test, so every test starts with an empty list and can index it from 0.
    /// </summary>
    readonly List<string> boxes = new List<string>();
    /// <summary>
    /// The result the closer gives each box. It stays OK unless a test changes it, as the
    /// pair-condition test does to pick a slave.
    /// </summary>
    DialogResult answer = DialogResult.OK;
    /// <summary>
    /// A Windows Forms timer ticks only on the UI thread while messages are pumped, so it fires
    /// inside Pump, DoEvents and the modal loops of screens.
    /// </summary>
    readonly Timer closer = new Timer();

    /// <summary>
    /// Runs once before the first test of the class. AppPath becomes the test assembly's folder, so
    /// the Result and Stp paths used below resolve beside it. Images are loaded only if nothing has
    /// loaded them yet.
    /// </summary>
    static BridgeTests()
    {
        var.AppPath = Path.GetDirectoryName(typeof(var).Assembly.Location);
        txt.ReadStrings();
        if (var.bmbimglist == null) MainForm.LoadBMBImages();
    }

    /// <summary>
    /// Holds the TlCal that was current when the test began, so Dispose can put it back.
    /// </summary>
    readonly var.tlcalstruct tlCal;
    /// <summary>
    /// Created with each test object and disposed last in Dispose, after everything else is reset.
    /// </summary>
    readonly IDisposable cal = Robot.BridgeCalibrated();

    public BridgeTests()
    {
        // Runs first so the assignments that follow are not overwritten by the reset.
        var.Init_Variables();
        // The values below are read without test-lead correction, whatever an earlier start-up loaded.
        tlCal = var.TlCal;
        // A default struct replaces the loaded calibration for the length of the test.
        var.TlCal = new var.tlcalstruct();
        // SaveAndReopen switches this to 0 only while it reopens a saved result, then sets it back
        // to 1.
        var.dir_type = 1;
        measinit(1, CalDir);
        // Message boxes a screen opens modally are read and answered (with their first button unless
        // a test sets answer).
        closer.Interval = 50;
        closer.Tick += delegate
        {
            // Setting DialogResult closes a modal form, which changes Application.OpenForms.
            // Enumerating a ToList copy keeps the loop from hitting a collection-modified
            // exception.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                if (f is MesBox && f.Visible)
                {
                    // The text is recorded before the box is closed, while its controls are still
                    // visible and AllText can see them.
                    boxes.Add(AllText(f));
                    f.DialogResult = answer;
                }
        };
        closer.Start();
    }

    /// <summary>
    /// Teardown order: the timer stops first so no box is answered during the reset. The native
    /// library is ended and then set up again. TlCal is put back only after Init_Variables, the
    /// reverse of the constructor's order, and cal is disposed last.
    /// </summary>
    public void Dispose()
    {
        closer.Dispose();
        Environment.SetEnvironmentVariable("MEAS_LINE", null);
        measinit(0, null);   // ends a measurement a screen left running
        measinit(1, CalDir);
        var.Init_Variables();
        var.TlCal = tlCal;
        cal.Dispose();
    }

    /// <summary>
    /// Recursive, visible children only. Each control yields its Text followed by " | ", and
    /// siblings are joined with " | ". A label "X" next to a label "Y" therefore gives "X |  | Y |
    /// ", which is where the "|  |" double separators in the expected strings come from.
    /// </summary>
    static string AllText(Control c)
    {
        return c.Text + " | " + string.Join(" | ", c.Controls.Cast<Control>().Where(x => x.Visible).Select(AllText));
    }

    /// <summary>
    /// Runs the message loop (timers, handlers, repaints) every 20 ms until the condition holds or
    /// the time runs out. The condition is tested once more after the deadline, so a state reached
    /// during the last sleep still counts. Pump(() =&gt; false, ms) simply lets the screen run for
    /// ms.
    /// </summary>
    static bool Pump(Func<bool> until, int ms)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            if (until()) return true;
            System.Threading.Thread.Sleep(20);
        }
        return until();
    }

    /// <summary>
    /// The same button toggles start and stop, which is why the tests call Start a second time to
    /// stop a stream.
    /// </summary>
    static void Start(Form f)
    {
        ((Button)Get(f, "startstopButton")).PerformClick();
    }

    /// <summary>The first number shown right after "= " in a visible text that also contains unit.</summary>
    static double Shown(Form f, string unit)
    {
        // The unit is escaped and must end at a word boundary. For "= 110.0 nF" the result is
        // 110.0. With no match the result is NaN, so a condition such as Math.Abs(NaN - 110) < 1
        // stays false and Pump keeps waiting.
        Match m = Regex.Match(AllText(f), @"= ([0-9.]+) ?" + Regex.Escape(unit) + @"\b");
        return m.Success ? double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : double.NaN;
    }

    /// <summary>The Lx/L the fault screen shows.</summary>
    static double ShownLxL(Form f)
    {
        // The label "Lx/L" is followed by an empty control, so AllText puts "|  |" before the
        // value, e.g. "Lx/L |  | = 0.400" gives 0.4.
        Match m = Regex.Match(AllText(f), @"Lx/L \|  \| = ([0-9.]+)");
        return m.Success ? double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : double.NaN;
    }

    /// <summary>
    /// Writes the screen's result through its private SaveResultBin under the given name, then
    /// opens a fresh screen of the same type with dir_type 0 and dir_filename set to that name. The
    /// check reads this fresh screen. The new screen is disposed even if the check throws, and
    /// finally restores dir_type 1 and deletes the file at AppPath/Result/name.res.
    /// </summary>
    static bool SaveAndReopen<T>(T f, string name, Func<T, bool> check) where T : Form
    {
        var.ResFile = name;
        // SaveResultBin is non-public, so it is looked up with NonPublic binding flags. Its bool
        // result must be true before the reopen is tried.
        bool ok = (bool)typeof(T).GetMethod("SaveResultBin", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { name + ".res" });
        Assert.True(ok);
        var.dir_type = 0;
        var.dir_filename = name;
        try
        {
            // Passing true lets Activator use a non-public parameterless constructor.
            using (T g = (T)Activator.CreateInstance(typeof(T), true))
            {
                g.Show();
                Application.DoEvents();
                return check(g);
            }
        }
        finally
        {
            var.dir_type = 1;
            File.Delete(Path.Combine(var.AppPath, "Result", name + ".res"));
        }
    }

    [Fact]
    public void VoltagesOfTheLineAreShownAndStopEndsTheStream()
    {
        Line("dcv_ae = 48.5", "acv_ae = 3.2");
        var.measid = 104;
        var.ACDCForm = var.ACDCFormStyle.Single;
        var.ACDCMeasPoint = var.ACDCMeasPointType.VaE;
        using (VoltageMeas f = new VoltageMeas())
        {
            f.Show();
            Start(f);
            // The stream is polled until the DC value appears with three decimals and no space
            // before V. The AC value is then checked in the same text.
            Assert.True(Pump(() => AllText(f).Contains("= 48.500V"), 3000), AllText(f));
            Assert.Contains("= 3.200V", AllText(f));
            Start(f);
            // MeasRunning is read right after the click with no pump, so the stop takes effect
            // within the click handler.
            Assert.False((bool)Get(f, "MeasRunning"));
        }
    }

    [Fact]
    public void LoopCurrentAndCapacitanceFollowTheLine()
    {
        Line("dci_ab = 25", "c_ab = 60", "c_ae = 100", "c_be = 100");
        var.measid = 103;
        using (CurrentMeas f = new CurrentMeas())
        {
            f.Show();
            Start(f);
            Assert.True(Pump(() => AllText(f).Contains("25.0 mA"), 3000), AllText(f));
            Start(f);
        }
        // a-b with the far end open: Cab plus CaE and CbE in series
        var.measid = 102;
        using (CurrentMeas f = new CurrentMeas())
        {
            f.Show();
            Start(f);
            // Worked value: Cab 60 plus CaE 100 and CbE 100 in series (100·100/200 = 50) gives 110
            // nF, accepted within 1 nF.
            Assert.True(Pump(() => Math.Abs(Shown(f, "nF") - 110) < 1, 3000), AllText(f));
            Start(f);
        }
    }

    [Fact]
    public void ContinuityTesterShowsLoopResistanceOfJoinedPair()
    {
        Line("farend = ab", "r_a = 125", "r_b = 125");
        var.measid = 105;
        using (RloopMeas f = new RloopMeas())
        {
            f.Show();
            Start(f);
            // r_a 125 plus r_b 125 gives 250. The pattern accepts the Ω sign or "ohm", with or
            // without decimals.
            Assert.True(Pump(() => Regex.IsMatch(AllText(f), @"250(\.\d+)? ?Ω|250(\.\d+)? ?ohm", RegexOptions.IgnoreCase), 3000), AllText(f));
            Start(f);
        }
    }

    [Fact]
    public void InsulationAEIsShownInMegohm()
    {
        Line("riso_ae = 5");
        var.measid = 101;
        using (RisoMeas f = new RisoMeas())
        {
            f.Show();
            ((Button)Get(f, "fb3")).PerformClick();
            Start(f);
            // Shown returns NaN until "= … MΩ" appears, so this waits for the value itself, not
            // just for any text.
            Assert.True(Pump(() => Math.Abs(Shown(f, "MΩ") - 5) < 0.1, 5000), AllText(f));
            Start(f);
        }
    }

    [Fact]
    public void LoopResistanceTwoWireIsMeasuredSavedAndReopened()
    {
        Line("farend = ab", "r_a = 125", "r_b = 125");
        var.measid = 118;
        using (BRMeas f = new BRMeas())
        {
            f.Show();
            Start(f);
            // The job ends by itself, so the wait is for MeasRunning to drop rather than for a
            // value to appear.
            Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 15000));
            string shown = AllText(f);
            Assert.Matches(@"= 250(\.\d)? ", shown);
            // The reopened screen must show the same 250 that was saved.
            Assert.True(SaveAndReopen(f, "hbr_loop", g => AllText(g).Contains("= 250")));
        }
    }

    [Fact]
    public void OverdrivenInputStopsTheMeasurementWithAMessage()
    {
        Line("farend = ab", "dcv_ab = 150");
        var.measid = 118;
        using (BRMeas f = new BRMeas())
        {
            f.Show();
            Start(f);
            // The overdriven line must make the screen open a box, which the closer answers and
            // records.
            Assert.True(Pump(() => boxes.Count > 0, 5000));
            Assert.Contains(txt.GetText(txt.OVERDRIVENSTR), boxes[0]);
            Assert.False((bool)Get(f, "MeasRunning"));
        }
    }

    [Fact]
    public void ActiveInsulationSplitsTheLeakagesOfThePair()
    {
        Line("riso_ae = 5", "riso_ab = 2000");
        var.measid = 127;
        using (BRIMeas f = new BRIMeas())
        {
            f.Show();
            Start(f);
            // Up to 60 s: this job takes longer than the loop-resistance one.
            Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 60000));
            float[] q = new float[3];
            f.RemData(ref q);
            Assert.InRange(q[0], 1550f, 1650f);   // a-b with the path through E: 2000 || 8005 MΩ
            Assert.InRange(q[1], 4.9f, 5.1f);     // a-E
            // The reopened screen must show the a-E value as 4.998 MΩ, the same form the quick
            // test shows for riso_ae 5.
            Assert.True(SaveAndReopen(f, "hbr_iso", g => AllText(g).Contains("4.998 MΩ")), AllText(f));
        }
    }

    [Fact]
    public void MurrayFindsAnEarthFaultOnWireA()
    {
        Line("farend = ab", "length = 3000", "r_a = 300", "r_b = 300", "fault = earth_a", "fault_pos = 1200", "fault_r = 0.5");
        var.measid = 131;
        using (A_MurrayMeas f = new A_MurrayMeas())
        {
            f.Show();
            Start(f);
            // The test treats mstate 10 as the end of the active Murray run. On a timeout, the
            // message also lists every box answered so far.
            Assert.True(Pump(() => (int)Get(f, "mstate") == 10, 30000), AllText(f) + string.Join(";", boxes));
            Assert.Equal(0, var.Faultres.WireChange);
            Assert.InRange(var.Faultres.LxL, 0.39f, 0.41f);   // 1200 m of 3000 m
            // 300 Ω of wire a over 0.4 of the length gives about 120 Ω.
            Assert.InRange(var.Faultres.rx, 118f, 122f);      // wire a up to the fault
            Assert.InRange(var.Faultres.Fae, 0.45f, 0.55f);   // fault resistance, MΩ
        }
    }

    [Fact]
    public void WithoutARemoteUnitTheAutomaticLoopStaysOpen()
    {
        // Both runs use the same automatic loop mode and slave type. Only the slave key of the
        // line changes between them.
        Line("slave = 0", "farend = open");
        var.measid = 118;
        var.LCmode = var.LCmodeType.Automatic;
        var.BridgeSlaveType = var.BrSlaveType.Ecfl30S;
        using (BRMeas f = new BRMeas())
        {
            f.Show();
            Start(f);
            Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 15000));
            // With no far-end unit the loop is not joined, so the value the joined loop gives is
            // absent.
            Assert.DoesNotContain("= 260", AllText(f));
        }
        Line("slave = 1", "farend = open");
        using (BRMeas f = new BRMeas())
        {
            f.Show();
            Start(f);
            Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 15000));
            // With slave 1 the same job shows the joined loop's 260.
            Assert.Contains("= 260", AllText(f));
        }
    }

    [Fact]
    public void BridgeSelfCalibrationWritesBcal()
    {
        File.Delete(Bcal);
        SendMeasNotify(IntPtr.Zero);   // as a closed screen leaves it: the answer waits for Cal
        var.measid = 163;
        using (Cal c = new Cal())
        {
            c.Show();
            Assert.True(Pump(() => boxes.Count > 0, 3000), AllText(c));
            Assert.Contains(txt.GetText(txt.SELFCALOKSTR), boxes[0]);
            // Bridge again: the closed screen stays registered until the new one registers after its command
            using (Cal again = new Cal())
            {
                again.Show();
                // The second screen must close itself with Cancel without showing the "not
                // completed" text.
                Assert.True(Pump(() => again.DialogResult == DialogResult.Cancel, 3000), AllText(again));
                Assert.DoesNotContain(txt.GetText(txt.CALNOTCOMLETEDSTR), AllText(again));
            }
        }
        // Bcal was deleted at the start, so its presence now shows that the calibration wrote it.
        Assert.True(File.Exists(Bcal));
    }

    [Fact]
    public void TestLeadCalibrationWritesLeadcal()
    {
        const string Leadcal = "/FlashDisk/CalData/leadcal.dat";
        // Keeps the existing file's bytes, if any, so finally can restore it or remove the test's
        // copy.
        byte[] saved = File.Exists(Leadcal) ? File.ReadAllBytes(Leadcal) : null;
        var.tlcalstruct tlCal = var.TlCal;
        bool passiveOpt = var.options.PassiveBridge;
        try
        {
            // Runs the lead calibration and returns the trimmed texts of the first six result
            // labels with the passive bridge option on, or the first three with it off.
            Func<bool, string[]> run = passive =>
            {
                var.options.PassiveBridge = passive;
                var.dir_type = 1;
                var.measid = 1000;
                using (TestLeadCal f = new TestLeadCal())
                {
                    f.Show();
                    Start(f);   // init -> basic (join the leads)
                    Start(f);   // basic -> meas
                    Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 8000), AllText(f));
                    // resVal is the screen's array of result labels. Take limits the comparison to
                    // the labels that mode fills.
                    return ((Label[])Get(f, "resVal")).Take(passive ? 6 : 3).Select(l => l.Text.Trim()).ToArray();
                }
            };
            File.Delete(Leadcal);
            Line("terminals = leads", "lead_a = 0.1", "lead_b = 0.2", "lead_e = 0.3");
            // Each lead value is shown in milliohm: lead_a 0.1 Ω shows as "= 100 m" plus the ohm
            // string, in the order a, b, e, repeated for the second three labels.
            Assert.Equal(new[] { 100, 200, 300, 100, 200, 300 }.Select(x => "= " + x + " m" + txt.GetText(txt.OHMSTR)), run(true));
            // The file holds six floats in the same order, each within 1e-4 of the lead values.
            using (BinaryReader r = new BinaryReader(File.OpenRead(Leadcal)))
                foreach (float x in new[] { 0.1f, 0.2f, 0.3f, 0.1f, 0.2f, 0.3f })
                    Assert.InRange(r.ReadSingle(), x - 1e-4f, x + 1e-4f);
            // The in-memory TlCal is updated as well as the file.
            Assert.InRange(var.TlCal.re, 0.2999f, 0.3001f);

            // The line connected instead: every pair is hundreds of ohm, over MAXLEADR.
            File.Delete(Leadcal);
            Line("terminals = line");
            // Out-of-range pairs show "???" and no file is written.
            Assert.Equal(new[] { "???", "???", "???" }, run(false));
            Assert.False(File.Exists(Leadcal));
        }
        finally
        {
            // The test saved its own copy of TlCal and the option, so it restores them here even
            // when an assertion fails.
            var.TlCal = tlCal;
            var.options.PassiveBridge = passiveOpt;
            if (saved != null) File.WriteAllBytes(Leadcal, saved);
            else File.Delete(Leadcal);
        }
    }

    /// <summary>Runs a passive fault screen: start, Enter at each balance, until mstate reaches end.</summary>
    static void RunPassive(Form f, int end, int ms)
    {
        f.Show();
        Start(f);
        // Checked right after the click: the first press must leave the screen in state 1 instead
        // of running through.
        Assert.Equal(1, (int)Get(f, "mstate"));   // one press starts the first step only
        Button enter = (Button)Get(f, "EnterButton");
        int last = -1;
        Assert.True(Pump(() =>
        {
            int m = (int)Get(f, "mstate");
            // Enter is pressed once per state: only while it is visible, the measurement is
            // running, and mstate differs from the state last pressed. This keeps a second press
            // from landing on a balance that is still in progress.
            if (enter.Visible && m != last && (bool)Get(f, "MeasRunning")) { last = m; enter.PerformClick(); }
            // Any state at or beyond end counts as done, so a screen that jumps past end does not
            // time out.
            return m >= end;
        }, ms), "state " + Get(f, "mstate") + ": " + AllText(f));
    }

    [Fact]
    public void PassiveMurrayBalanceGivesTheFaultPosition()
    {
        Line("farend = ab", "length = 3000", "r_a = 300", "r_b = 300", "fault = earth_a", "fault_pos = 1200");
        var.measid = 132;
        using (P_MurrayMeas f = new P_MurrayMeas())
        {
            RunPassive(f, 7, 60000);
            Assert.InRange(var.Faultres.Mk, 395f, 405f);   // 1200 m of 3000 m
            Assert.InRange(var.Faultres.rx, 118f, 122f);
            // The screen's own Lx/L text must agree with Faultres: 1200 of 3000 m gives 0.4.
            Assert.InRange(ShownLxL(f), 0.395, 0.405);
            Assert.True(SaveAndReopen(f, "hbr_pmurray", g => Math.Abs(ShownLxL(g) - 0.4) < 0.005), AllText(f));
        }
    }

    [Fact]
    public void PassiveThreePointTakesTheFaultFromBothEnds()
    {
        // r_b differs from r_a, and the position must still come out as 900 of 3000 m.
        Line("farend = ab", "length = 3000", "r_a = 300", "r_b = 320", "fault = earth_a", "fault_pos = 900");
        var.measid = 134;
        using (P_TripointMeas f = new P_TripointMeas())
        {
            RunPassive(f, 9, 60000);
            Assert.InRange(var.Faultres.LxL, 0.29f, 0.31f);   // 900 m of 3000 m, whatever wire b is
        }
    }

    [Fact]
    public void PassiveKupfmullerLocatesAFaultOnBothWires()
    {
        // The fault is on both wires, with fault_r 0.5 and fault_rb 2 MΩ, and the far-end unit
        // present.
        Line("slave = 1", "farend = open", "length = 3000", "r_a = 300", "r_b = 300", "fault = earth_ab", "fault_pos = 2100", "fault_r = 0.5", "fault_rb = 2");
        var.measid = 148;
        var.LCmode = var.LCmodeType.Automatic;
        using (PDCKupfMeas f = new PDCKupfMeas())
        {
            RunPassive(f, 13, 60000);
            Assert.InRange(var.Faultres.LxL, 0.68f, 0.72f);   // 2100 m of 3000 m
            // 0.5 and 2 Mohm are a factor of 4 apart: no "ML high" warning.
            Assert.DoesNotContain(boxes, b => b.Contains(txt.GetText(txt.ML_HIGH_CONTSTR)));
        }
    }

    [Fact]
    public void PassiveAcKupfmullerLocatesAFaultOnBothWires()
    {
        Line("slave = 1", "farend = open", "length = 3000", "r_a = 300", "r_b = 300", "fault = earth_ab", "fault_pos = 600", "fault_r = 0.5", "fault_rb = 2");
        var.measid = 149;
        var.LCmode = var.LCmodeType.Automatic;
        using (PACKupfMeas f = new PACKupfMeas())
        {
            RunPassive(f, 13, 60000);
            Assert.InRange(var.Faultres.LxL, 0.18f, 0.22f);   // 600 m of 3000 m
            // 0.5 and 2 Mohm are a factor of 4 apart: no "ML high" warning.
            Assert.DoesNotContain(boxes, b => b.Contains(txt.GetText(txt.ML_HIGH_CONTSTR)));
        }
    }

    [Fact]
    public void CapacitanceBalanceFindsAnInterruptedWire()
    {
        // c_ab small: the broken part of a would otherwise add to b's capacitance through Cab
        Line("farend = open", "length = 3000", "c_ab = 1", "fault = open_a", "fault_pos = 1200");
        var.measid = 146;
        using (P_CapbalMeas f = new P_CapbalMeas())
        {
            RunPassive(f, 5, 60000);
            Assert.InRange(var.Faultres.LxL, 0.39f, 0.41f);   // 1200 m of 3000 m
            Assert.Equal("Cb-E > Ca-E", var.Faultres.ComperC);
            Assert.True(SaveAndReopen(f, "hbr_capbal", g => AllText(g).Contains("Cb-E > Ca-E")), AllText(f));
        }
    }

    [Fact]
    public void ResistanceDifferenceSplitsTheLoop()
    {
        Line("farend = abe", "r_a = 125", "r_b = 135");
        var.measid = 136;
        using (P_ResDifMeas f = new P_ResDifMeas())
        {
            RunPassive(f, 5, 60000);
            Assert.InRange(var.Faultres.ra, 124f, 126f);
            // 135 − 125 gives a difference of 10 Ω.
            Assert.InRange(var.Faultres.dr, 9f, 11f);
        }
    }

    /// <summary>Starts an active fault screen and waits for its result.</summary>
    static void RunActive(Form f, int ms)
    {
        f.Show();
        Start(f);
        Assert.True(Pump(() => (bool)Get(f, "ValidRes"), ms), "state " + Get(f, "mstate") + ": " + AllText(f));
    }

    [Fact]
    public void ActiveThreePointTakesTheFaultFromBothEnds()
    {
        Line("slave = 1", "length = 3000", "r_a = 300", "r_b = 320", "fault = earth_a", "fault_pos = 900");
        var.measid = 133;
        var.LCmode = var.LCmodeType.Automatic;
        using (A_TripointMeas f = new A_TripointMeas())
        {
            RunActive(f, 60000);
            Assert.InRange(var.Faultres.LxL, 0.29f, 0.31f);   // 900 m of 3000 m
        }
    }

    [Fact]
    public void ActiveKupfmullerLocatesAFaultOnBothWires()
    {
        Line("slave = 1", "farend = open", "length = 3000", "r_a = 300", "r_b = 300", "fault = earth_ab", "fault_pos = 2100", "fault_r = 0.5", "fault_rb = 2", "dcv_ab = 3");
        var.measid = 147;
        var.LCmode = var.LCmodeType.Automatic;
        using (ADCKupfMeas f = new ADCKupfMeas())
        {
            RunActive(f, 60000);
            Assert.InRange(var.Faultres.LxL, 0.68f, 0.72f);   // 2100 m of 3000 m
            // The first step reads the voltage between the wires.
            Assert.InRange(var.Faultres.V_DCab, 2.9f, 3.1f);
        }
    }

    [Fact]
    public void RepeatedKupfmullerAveragesTheFaultPosition()
    {
        Line("slave = 1", "farend = open", "length = 3000", "r_a = 300", "r_b = 300", "fault = earth_ab", "fault_pos = 1500", "fault_r = 0.5", "fault_rb = 2");
        var.LCmode = var.LCmodeType.Automatic;
        // Faultres keeps its own loop mode, which is set to match var.LCmode before either
        // repeated screen runs.
        var.Faultres.Lc_mode = var.LCmodeType.Automatic;
        var.measid = 152;
        using (DC_RepKupf f = new DC_RepKupf())
        {
            RunActive(f, 120000);
            Assert.InRange(var.Faultres.LxL, 0.48f, 0.52f);   // 1500 m of 3000 m
        }
        var.measid = 153;
        using (AC_RepKupf f = new AC_RepKupf())
        {
            RunActive(f, 120000);
            Assert.InRange(var.Faultres.LxL, 0.48f, 0.52f);
        }
        // A loop above 10000 ohm is refused and the run stays stopped.
        Line("slave = 1", "farend = open", "r_a = 6000", "r_b = 6000");
        var.measid = 152;
        using (DC_RepKupf f = new DC_RepKupf())
        {
            f.Show();
            Start(f);
            Assert.True(Pump(() => boxes.Count > 0, 60000));
            Assert.Contains(txt.GetText(txt.LOOPRES_HIGHSTR), boxes[0]);
            // Pumps for one more second so a late restart would show, then requires the state to
            // still be 0.
            Pump(() => false, 1000);
            Assert.Equal(0, (int)Get(f, "mstate"));
        }
    }

    [Fact]
    public void InterruptionIsTheRatioOfTheWiresCapacitances()
    {
        Line("farend = open", "length = 3000", "c_ab = 1", "fault = open_b", "fault_pos = 1200");
        var.measid = 154;
        // The loop mode as the start leaves it, without a slave stored.
        File.Delete(Path.Combine(var.AppPath, "Stp", FFiles.slf_struct[9].ShortName + ".stp"));
        // GetUninitializedObject skips MainForm's constructors, so only the private loadSetup
        // runs, without building a main window.
        typeof(MainForm).GetMethod("loadSetup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MainForm)), null);
        using (A_InterruptMeas f = new A_InterruptMeas())
        {
            RunActive(f, 60000);
            Assert.InRange(var.Faultres.LxL, 0.39f, 0.41f);   // 1200 m of 3000 m
            // The fault is on wire b, and the result names that wire "B".
            Assert.Equal("B", var.Faultres.FaultyWire);
        }
    }

    [Fact]
    public void CapacitanceScreensShowTheLinesCapacitances()
    {
        Line("farend = open", "c_ab = 50", "c_ae = 100", "c_be = 80", "riso_ab = 1e5", "riso_ae = 1e5", "riso_be = 1e5");
        float[] r = new float[9];
        int n = 0;
        // Three capacitance modes run in turn. Each adds cm, cae and cbe to r, so r[0..2] come
        // from MAKE2POLE, r[3..5] from SHORT and r[6..8] from PHYSIC.
        foreach (int id in new[] { Const.MAKE2POLE, Const.SHORT, Const.PHYSIC })
        {
            var.measid = id;
            using (BCMeas f = new BCMeas())
            {
                f.Show();
                Start(f);
                Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 30000), AllText(f));
                // One more DoEvents after the stop so the final values are in the fields before
                // they are read.
                Application.DoEvents();
                r[n++] = (float)Get(f, "cm"); r[n++] = (float)Get(f, "cae"); r[n++] = (float)Get(f, "cbe");
            }
        }
        // Worked value: 50 + 100·80/180 = 50 + 44.4 gives 94.4 nF.
        Assert.InRange(r[0], 93.9f, 94.9f);                            // 2-wire: Cab + CaE, CbE in series
        // 100 + 50 gives 150 for a, and 80 + 50 gives 130 for b in r[5].
        Assert.InRange(r[4], 149.5f, 150.5f);                          // with short: a against b and E
        Assert.InRange(r[5], 129.5f, 130.5f);
        Assert.InRange(r[7], 99.5f, 100.5f);                           // balance: a, b each against E
        Assert.InRange(r[8], 79.5f, 80.5f);
    }

    [Fact]
    public void GraafTakesTheFaultFromTheFarEndUnitsReadings()
    {
        Line("slave = 1", "length = 3000", "r_a = 300", "r_b = 300", "fault = earth_a", "fault_pos = 1200");
        var.measid = 150;
        using (P_GraafMaster f = new P_GraafMaster())
        {
            f.Show();
            Button start = (Button)Get(f, "startstopButton");
            // The start button is pressed only once it becomes visible, after the screen's own
            // start-up.
            Assert.True(Pump(() => start.Visible, 5000), AllText(f));
            start.PerformClick();
            Assert.True(Pump(() => (bool)Get(f, "ValidRes"), 30000), AllText(f));
            Assert.InRange(var.Faultres.LxL, 0.39f, 0.41f);   // 1200 m of 3000 m
            Assert.InRange(ShownLxL(f), 0.395, 0.405);
            Assert.True(SaveAndReopen(f, "hbr_graaf", g => Math.Abs(ShownLxL(g) - 0.4) < 0.005), AllText(f));
        }
        // no unit at the far end: neither probe is answered, the screen says so
        Line("slave = 0");
        using (P_GraafMaster f = new P_GraafMaster())
        {
            f.Show();
            // No start is pressed here: the screen raises the box on its own when the far end does
            // not answer.
            Assert.True(Pump(() => boxes.Count > 0, 5000), AllText(f));
            Assert.Contains(txt.GetText(txt.SLAVENOTRESP2STR), boxes[0]);
        }
    }

    [Fact]
    public void QuickTestShowsVoltagesInsulationAndCapacitances()
    {
        Line("dcv_ae = 30", "riso_ae = 5", "c_ae = 120");
        var.measid = 100;
        using (AutoQuick f = new AutoQuick())
        {
            f.Show();
            Start(f);
            Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 60000));
            string shown = AllText(f);
            // The "| … |" around each value come from AllText's separators, so the whole label
            // text must match exactly.
            Assert.Contains("| 30.0 V |", shown);
            Assert.Contains("| 4.998 MΩ |", shown);
            Assert.Contains("| 174.0 nF |", shown);   // a against b and E: CaE + Cab
            Assert.Contains("| 144.0 nF |", shown);   // b against a and E
            Assert.True(SaveAndReopen(f, "hbr_quick", g => AllText(g).Contains("| 4.998 MΩ |")), shown);
        }
    }

    [Fact]
    public void QualityTestGoesOnWithTheResistanceDifferenceOnceTheFarEndIsJoined()
    {
        Line("farend = open", "riso_ae = 5", "r_a = 125", "r_b = 135");
        var.measid = 107;
        using (AutoQuality f = new AutoQuality())
        {
            f.Show();
            Start(f);
            // The first part ends with the screen pausing, open far end and all, before the loop
            // steps.
            Assert.True(Pump(() => (bool)Get(f, "pause"), 60000), AllText(f));
            Assert.Contains("| 4.998 MΩ |", AllText(f));
            // The far end is joined while the screen is paused, and the second Start continues the
            // same run.
            Line("farend = abe", "riso_ae = 5", "r_a = 125", "r_b = 135");
            Start(f);
            // The test treats meascounter 11 as the end of the run.
            Assert.True(Pump(() => (int)Get(f, "meascounter") == 11, 60000), AllText(f));
            string shown = AllText(f);
            // 125 + 135 gives the 260 Ω loop, and 135 − 125 gives the 10 Ω difference.
            Assert.Contains("| 260.0 Ω |  | 125.0 Ω |  | 135.0 Ω |  | 10.0 Ω |", shown);
        }
    }

    /// <summary>Pre-measurements > Condition run to its end; check reads the screen.</summary>
    void Condition(Action<PairCondi> check)
    {
        // Cleared first so only an error from this run is rethrown below.
        Robot.Error = null;
        When<PairCondi>(f =>
        {
            Start(f);
            Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 120000), AllText(f));
            check(f);
            f.DialogResult = DialogResult.Cancel;
        });
        using (DmmMenu m = new DmmMenu())
        {
            m.Show();
            // The menu's private button handler opens the condition screen, and the call returns
            // only after the handler above has closed it.
            typeof(DmmMenu).GetMethod("bmbutton7_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m, new object[] { null, EventArgs.Empty });
        }
        // The recorded exception is wrapped so the failing test shows where it came from.
        if (Robot.Error != null) throw new Exception("in the condition screen", Robot.Error);
    }

    [Fact]
    public void PairConditionMeasuresTheOpenAndTheJoinedPair()
    {
        // A fresh start with no slave chosen (MainForm.loadSetup's loop mode): the slave is asked for first.
        var.BridgeSlaveType = var.BrSlaveType.None;
        var.LCmode = var.LCmodeType.Manual;
        // Cancel answers the slave question, which the following check expects to pick ECFL30S.
        answer = DialogResult.Cancel;   // ECFL30S
        Condition(f => Assert.Contains("| = 260.5 Ω |  | = 130.3 Ω |  | = 130.3 Ω |", AllText(f)));   // the stock line, no lead correction
        // The slave question must be the only box of the first run.
        Assert.Contains(txt.GetText(txt.SELECTSLAVESTR), Assert.Single(boxes));
        Assert.Equal(var.BrSlaveType.Ecfl30S, var.BridgeSlaveType);
        // With a slave chosen it starts at once.
        Line("slave = 1", "farend = open", "riso_be = 3", "r_a = 125", "r_b = 125");
        Condition(f =>
        {
            string shown = AllText(f);
            Assert.Contains("| = 250.0 Ω |  | = 125.0 Ω |  | = 125.0 Ω |", shown);   // loop joined by the far-end unit
            Assert.Contains("| = 3.000 MΩ |  | > 1 GΩ |  | = 3.000 MΩ |", shown);  // FbE before and after
            Label[] val = (Label[])Get(f, "resVal");
            // Labels 9 to 12 must each read a zero voltage, with or without a minus sign.
            for (int i = 9; i <= 12; i++) Assert.Matches(@"^= -?0\.0 V$", val[i].Text);   // Va-E, Vb-E: no foreign voltage
            // The unit is U+2126 OHM SIGN, which Tahoma has: Mono draws nothing in a label lower than its text.
            foreach (Label l in val.Where(x => x.Text != ""))
                Assert.True(TextRenderer.MeasureText(l.Text, l.Font).Height <= l.Height, l.Text);
        });
        // Still one box, the one from the first run: with a slave set, no question is asked.
        Assert.Single(boxes);
    }

    [Fact]
    public void PassiveIndicatorShowsTheDialOffBalanceAndTheSwappedBridgeFindsWireB()
    {
        // dial at 300 while the bridge balances at 400: the needle stands off the middle, Mk is the dial
        Line("farend = ab", "length = 3000", "r_a = 300", "r_b = 300", "fault = earth_a", "fault_pos = 1200", "dial = 300");
        var.measid = 132;
        using (P_MurrayMeas f = new P_MurrayMeas())
        {
            f.Show();
            Start(f);
            // Waits for balancing state 3 with a non-zero filtered reading, then pumps a little
            // longer so Uind settles.
            Assert.True(Pump(() => (int)Get(f, "mstate") == 3 && Math.Abs((float)Get(f, "filteravg")) > 0, 30000), AllText(f));
            Pump(() => false, 300);
            Assert.InRange((float)Get(f, "Uind"), 4.9f, 5.1f);   // 100 V x (0.4 - 0.3) / 2
            ((Button)Get(f, "EnterButton")).PerformClick();
            Assert.True(Pump(() => (int)Get(f, "mstate") >= 7, 30000), AllText(f));
            Assert.InRange(var.Faultres.Mk, 299.9f, 300.1f);
        }
        // fault on wire b: the operator swaps the bridge (A-B) before balancing
        Line("farend = ab", "length = 3000", "r_a = 300", "r_b = 300", "fault = earth_b", "fault_pos = 1200");
        using (P_MurrayMeas f = new P_MurrayMeas())
        {
            f.Show();
            Start(f);
            Assert.True(Pump(() => (int)Get(f, "mstate") == 3, 30000), AllText(f));
            ((Button)Get(f, "fb6")).PerformClick();
            ((Button)Get(f, "EnterButton")).PerformClick();
            Assert.True(Pump(() => (int)Get(f, "mstate") >= 7, 30000), AllText(f));
            // WireChange 1 records the swap, and the fault is reported as Fbe instead of Fae.
            Assert.Equal(1, var.Faultres.WireChange);
            Assert.InRange(var.Faultres.LxL, 0.395f, 0.405f);
            Assert.InRange(var.Faultres.Fbe, 0.45f, 0.55f);
        }
    }

    [Fact]
    public void PassiveMurrayAsksBeforeGoingOnWithAnOpenLoop()
    {
        Line("farend = open", "slave = 0");
        var.measid = 132;
        using (P_MurrayMeas f = new P_MurrayMeas())
        {
            f.Show();
            Start(f);
            Assert.True(Pump(() => boxes.Count > 0, 30000), AllText(f));
            // With the loop open, the screen asks before going on. The closer answers with OK and
            // the run continues to state 3.
            Assert.Contains(txt.GetText(txt.LOOPRES_HIGH_CONTSTR), boxes[0]);
            Pump(() => (int)Get(f, "mstate") == 3, 10000);
            Start(f);   // stop
            Assert.False((bool)Get(f, "MeasRunning"));
        }
    }

    [Fact]
    public void TiFaultLocationMenuRunsMurrayThroughTheActiveBridgeMenu()
    {
        Line("slave = 1", "length = 3000", "r_a = 300", "r_b = 300", "fault = earth_a", "fault_pos = 1500");
        var.LCmode = var.LCmodeType.Automatic;
        var.OnOffType warn = var.SaveWarning;
        var.SaveWarning = var.OnOffType.Off;   // Esc leaves without the save question
        float lxl = -1;
        bool menu = false, started = false;
        // Steps through the nested modal screens from timer ticks, since each opening call blocks
        // until its screen closes.
        Timer script = new Timer { Interval = 100 };
        script.Tick += delegate
        {
            List<Form> open = Application.OpenForms.Cast<Form>().Where(x => x.Visible).ToList();
            A_MurrayMeas m = open.OfType<A_MurrayMeas>().FirstOrDefault();
            ActiveBridgeMenu ab = open.OfType<ActiveBridgeMenu>().FirstOrDefault();
            // The Murray screen is started once. Its result is read at mstate 10, and Esc then
            // leaves it.
            if (m != null && !started) { started = true; Start(m); }
            else if (m != null && (int)Get(m, "mstate") == 10) { lxl = var.Faultres.LxL; ((Button)Get(m, "escButton")).PerformClick(); }
            else if (ab != null && !menu)
            {
                // BeginInvoke posts the click, so the modal Murray screen opens after this tick
                // returns, not inside it.
                menu = true;   // the Murray button; its screen runs modally, after this tick
                ab.BeginInvoke(new Action(() => typeof(ActiveBridgeMenu).GetMethod("bmbutton2_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ab, new object[] { null, EventArgs.Empty })));
            }
            else if (ab != null && m == null && lxl >= 0) ab.DialogResult = DialogResult.Cancel;
        };
        using (TIFaultLocMenu f = new TIFaultLocMenu())
        {
            f.Show();
            script.Start();
            // Blocks in the menu's modal loops until the script has closed the bridge menu.
            typeof(TIFaultLocMenu).GetMethod("bmbutton2_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, EventArgs.Empty });
            script.Dispose();
        }
        // Put back after the run. Unlike other tests, this is not in a finally, so a failure above
        // skips it.
        var.SaveWarning = warn;
        Assert.InRange(lxl, 0.49f, 0.51f);   // 1500 m of 3000 m
    }

    [Fact]
    public void ResistanceScreensSplitTheLoopAndPassiveInsulationFollowsTheLine()
    {
        Line("farend = abe", "r_a = 125", "r_b = 135");
        // One pattern per id below, in order: Ra and Rb, the 10 Ω ΔR, and the 260 Ω RL.
        string[] expect = { @"= 125\.0 Ω \|  \| Ra \|  \| = 135\.0 Ω \|  \| Rb", @"= 10\.0\d* Ω \|  \| ΔR", @"= 260\.0 Ω \|  \| RL" };
        int n = 0;
        foreach (int id in new[] { 119, 135, 126 })   // 2-wire + E, difference, passive loop
        {
            var.measid = id;
            using (BRMeas f = new BRMeas())
            {
                f.Show();
                Start(f);
                Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 30000));
                Assert.Matches(expect[n++], AllText(f));
            }
        }
        Line("farend = open", "riso_be = 7");
        var.measid = 125;
        using (BRIMeas f = new BRIMeas())
        {
            f.Show();
            Start(f);
            Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 60000));
            float[] q = new float[3];
            f.RemData(ref q);
            // q[2] is the b-E value and follows riso_be 7.
            Assert.InRange(q[2], 6.9f, 7.1f);   // b-E
        }
    }

    [Fact]
    public void GraafSlaveWaitsForItsMaster()
    {
        var.measid = 151;
        using (P_GraafSlave f = new P_GraafSlave())
        {
            f.Show();
            // No Line call and no start: for half a second the slave screen must raise no box and
            // stay open.
            Pump(() => false, 500);
            Assert.Empty(boxes);
            Assert.True(f.Visible);
        }
    }

    /// <summary>Runs a calibration screen once per "calport" and returns the message box each shows.</summary>
    List<string> Calibrate<T>(params string[] ports) where T : Form, new()
    {
        foreach (string port in ports)
        {
            Line("calport = " + port);
            using (T f = new T())
            {
                f.Show();
                Start(f);
                // Waits until the box count passes this port's index, i.e. one new box for this
                // port.
                Assert.True(Pump(() => boxes.Count > Array.IndexOf(ports, port), 3000), port + ": " + AllText(f));
            }
        }
        return boxes;
    }

    [Fact]
    public void LossCalibrationPassesWithL1JoinedToL2()
    {
        File.Delete(Bcal);
        try
        {
            List<string> shown = Calibrate<LossCal>("l1l2", "line");
            Assert.Contains(txt.GetText(txt.SELFCALOKSTR), shown[0]);
            Assert.Contains(txt.GetText(txt.SELFCALFAILSTR), shown[1]);
            // A passing loss calibration does not create Bcal, which was deleted at the start.
            Assert.False(File.Exists(Bcal));   // not taken for the bridge self-calibration
        }
        finally { File.WriteAllText(Bcal, "test"); }
    }

    [Fact]
    public void BalanceCalibrationPassesWithTheLclCalibrator()
    {
        List<string> shown = Calibrate<LCL>("lclcal", "l1l2");
        Assert.Contains(txt.GetText(txt.SELFCALOKSTR), shown[0]);
        Assert.Contains(txt.GetText(txt.SELFCALFAILSTR), shown[1]);
    }

    [Fact]
    public void ServiceDialogueShowsTheInstrumentsPageAndEndsWithExit()
    {
        Line("serial = 10999999");
        using (ServiceMeas f = new ServiceMeas())
        {
            f.Show();
            TextBox text = (TextBox)Get(f, "textBox1");
            Assert.True(Pump(() => text.Text.Contains("Serial number: 10999999"), 3000), AllText(f));
            Assert.Contains("Today: " + DateTime.Now.Year, text.Text);
            // sb is the screen's array of soft buttons, and the first must be Exit.
            Button exit = ((Button[])Get(f, "sb"))[0];
            Assert.StartsWith("Exit", exit.Text);
            exit.PerformClick();
            // Exit closes the dialogue with Cancel.
            Assert.True(Pump(() => f.DialogResult == DialogResult.Cancel, 3000));
        }
    }

    [Fact]
    public void TelephoneOnHookShowsTheLinesVoltages()
    {
        Line("dcv_ab = -48", "acv_ab = 75", "acv_freq = 25");
        using (Telephone f = new Telephone())
        {
            f.Show();
            Func<string, string> label = n => ((Label)Get(f, n)).Text;
            // Waits until both labels show the on-hook voltages, then checks the frequency label.
            Assert.True(Pump(() => label("dclabelval").StartsWith("-48.0") && label("aclabelval").StartsWith("75.0"), 3000), AllText(f));
            Assert.StartsWith("25.0", label("hzlabelval"));
            Line("dcv_ab = 0", "acv_ab = 0");   // the ringing stops; AC follows after 21 readings
            Assert.True(Pump(() => label("dclabelval").StartsWith("0.0") && label("aclabelval").StartsWith("0.0"), 3000), AllText(f));
            Assert.StartsWith("0.0", label("hzlabelval"));
        }
    }

    [Fact]
    public void ForeignDcVoltageDrivesTheActiveCurrentsAndCancelsInTheDifferences()
    {
        // single test voltage: the insulation screen reads (100 V) / (100 V - 30 V) x 5 MOhm
        Line("dcv_ae = 30", "riso_ae = 5");
        // Worked value: 100 / (100 − 30) × 5 = 7.14 MΩ, so the text is awaited as "= 7.1".
        var.measid = 101;
        using (RisoMeas f = new RisoMeas())
        {
            f.Show();
            ((Button)Get(f, "fb3")).PerformClick();
            Start(f);
            Assert.True(Pump(() => AllText(f).Contains("= 7.1"), 5000), AllText(f));
        }
        // two test voltages: the loop resistance is that of the line without it (a battery in the loop)
        Line("farend = ab", "r_a = 125", "r_b = 125", "dcv_ab = 8");
        var.measid = 118;
        using (BRMeas f = new BRMeas())
        {
            f.Show();
            Start(f);
            Assert.True(Pump(() => !(bool)Get(f, "MeasRunning"), 15000));
            // 125 + 125 gives 250 even with the 8 V in the loop, shown with or without ".0".
            Assert.Matches(@"= 250(\.0)? ", AllText(f));
        }
    }
}
