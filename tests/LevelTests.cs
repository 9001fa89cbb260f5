/*
 * Runs each level, noise, spectrum, telephone and end-to-end screen against the native measurement
 * library, with a simulated line from Robot.Line, and checks what the screen shows. Most tests
 * follow the same path: set the Line keys and the SzVar setup, press the start/stop toggle, pump
 * the message loop until ValidRes or a stop, read private labels and arrays through Robot.Get, and
 * often save the result and reopen it in a fresh screen. Dialogs opened modally from a screen are
 * answered by Robot.When handlers armed before the click that opens them; their failures come back
 * through Check. The constructor and Dispose reset the shared globals, the options and the native
 * library around every test, since screens and the library keep static state between tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DorroDor;
using Xunit;
using static Robot;

// The level, noise, spectrum, telephone and end-to-end jobs run through their own screens against
// the device stand-in, with the simulated line changed per test (a line file that overrides keys
// of the default one).
public class LevelTests : IDisposable
{
    /// <summary>
    /// Native entry shared with Robot: called with the calibration folder after the line changes,
    /// and with 0 and null to end a measurement.
    /// </summary>
    [DllImport("meas")]
    static extern void measinit(int flag, byte[] buf);

    /// <summary>
    /// The same null-terminated ASCII folder path that Robot.Line passes, so Dispose reinitialises
    /// the library just as Line does.
    /// </summary>
    static readonly byte[] CalDir = System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0");

    /// <summary>
    /// Runs once, before the first test: AppPath must be set before Robot.Line reads line.txt from
    /// it and SaveAndReopen deletes from its Result folder; the images are loaded only if no
    /// earlier code has loaded them.
    /// </summary>
    static LevelTests()
    {
        var.AppPath = Path.GetDirectoryName(typeof(var).Assembly.Location);
        txt.ReadStrings();
        if (var.bmbimglist == null) MainForm.LoadBMBImages();
    }

    /// <summary>
    /// Read before the constructor's Init_Variables runs; Dispose assigns it back to var.options
    /// after its own Init_Variables, so option flags a test sets are undone.
    /// </summary>
    readonly var.optionsstruct options = var.options;

    /// <summary>
    /// xUnit makes a new instance for each test, so this resets the globals every time; dir_type 1
    /// is the value SaveAndReopen leaves, and an Error left by an earlier dialog is dropped.
    /// </summary>
    public LevelTests()
    {
        var.Init_Variables();
        var.dir_type = 1;
        Robot.Error = null;
        var.SaveWarning = var.OnOffType.Off;
    }

    /// <summary>
    /// Clears MEAS_LINE before the reinitialisation below, so the library starts again without the
    /// test's line file.
    /// </summary>
    public void Dispose()
    {
        Environment.SetEnvironmentVariable("MEAS_LINE", null);
        measinit(0, null);   // ends a measurement a screen left running, and drops its answers
        measinit(1, CalDir);
        var.Init_Variables();
        var.options = options;
    }

    /// <summary>A pair of 10 km with the default's constants per km.</summary>
    static readonly string[] LongLine = { "length = 10000", "r_a = 1083", "r_b = 1083", "c_ab = 450", "c_ae = 750", "c_be = 750" };

    /// <summary>
    /// Reads the Text of a private control field by name through Robot.Get, which throws
    /// MissingFieldException if no such field exists on the form or its bases.
    /// </summary>
    static string Text(Form f, string label) { return ((Control)Get(f, label)).Text; }

    /// <summary>The number a label starts with.</summary>
    static double Num(Form f, string label)
    {
        // Takes the first signed decimal found anywhere in the text, e.g. "-60.0 dBm" gives -60.0;
        // a text with no digits such as "?" gives NaN, which then fails any InRange check.
        Match m = Regex.Match(Text(f, label), @"-?[0-9]+(\.[0-9]+)?");
        return m.Success ? double.Parse(m.Value, CultureInfo.InvariantCulture) : double.NaN;
    }

    /// <summary>
    /// Unboxes the screen's private MeasRunning flag, which the start/stop toggle flips.
    /// </summary>
    static bool Running(Form f) { return (bool)Get(f, "MeasRunning"); }

    /// <summary>
    /// Runs the message loop while waiting so the screen's timers and updates happen on this
    /// thread; polls every 20 ms and checks once more after the deadline, so a condition met at the
    /// end still counts.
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
    /// PerformClick raises Click only for a button that can be selected, which is why screens are
    /// shown before their buttons are pressed.
    /// </summary>
    static void Press(Form f, string button) { ((Button)Get(f, button)).PerformClick(); }

    /// <summary>Starts the job and waits for its first result.</summary>
    static void Measure(Form f)
    {
        // The start/stop button is one toggle, so it is asserted running right after the press,
        // then up to 3 s are allowed for the first valid result.
        f.Show();
        Press(f, "startstopButton");
        Assert.True(Running(f));
        Assert.True(Pump(() => (bool)Get(f, "ValidRes"), 3000), "no result");
    }

    static void Stop(Form f)
    {
        // Pressed only while running, since a press on a stopped screen would start it again.
        if (Running(f)) Press(f, "startstopButton");
        Assert.False(Running(f));
    }

    /// <summary>Saves the shown result as Store does and opens it again in its screen.</summary>
    static void SaveAndReopen<T>(T f, Action<T> check, string save = "SaveResultBin") where T : Form
    {
        // The file name comes from the screen type, e.g. "hlev_Rec.res"; the save method is
        // private and found by reflection, SaveResultBin by default and SaveIntRes for
        // Interruption.
        string name = "hlev_" + typeof(T).Name;
        var.ResFile = name;
        typeof(T).GetMethod(save, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(f, new object[] { name + ".res" });
        Assert.False(Running(f));
        // dir_type 0 with dir_filename makes the new screen below open the saved result; the
        // finally puts dir_type back to 1 and deletes the file even when the check fails.
        var.dir_type = 0;
        var.dir_filename = name;
        try
        {
            // Activator with true also uses a non-public parameterless constructor; the reopened
            // screen is disposed before the file is deleted.
            using (T g = (T)Activator.CreateInstance(typeof(T), true))
            {
                g.Show();
                Application.DoEvents();
                check(g);
            }
        }
        finally
        {
            var.dir_type = 1;
            File.Delete(Path.Combine(var.AppPath, "Result", name + ".res"));
        }
    }

    /// <summary>
    /// Counts only the BmButtons placed directly on the menu, not those inside child controls.
    /// </summary>
    static int Buttons(Form menu) { return menu.Controls.OfType<BmButton>().Count(); }

    [Fact]
    public void MenusOfferTheLicensedJobsOnlyWithTheirOption()
    {
        // Spectrogram stays off in both halves, so turning the other four options on below adds
        // four buttons: 10 + 4 = 14.
        var.options.VFPackage = var.options.Interruption = var.options.Selt = var.options.ActiveBridge = var.options.Spectrogram = false;
        using (ManSingleEndMenu m = new ManSingleEndMenu())
        using (ManEndEndMenu e = new ManEndEndMenu())
        {
            Assert.Equal(10, Buttons(m));   // echo, interruption, spectrogram, SELT loss and telephone greyed
            Assert.Equal(0, Buttons(e));
        }
        var.options.VFPackage = var.options.Interruption = var.options.Selt = var.options.ActiveBridge = true;
        using (ManSingleEndMenu m = new ManSingleEndMenu())
        using (ManEndEndMenu e = new ManEndEndMenu())
        {
            Assert.Equal(14, Buttons(m));
            Assert.True(Buttons(e) >= 8);
        }
    }

    [Fact]
    public void TransmitterRunsUntilStopped()
    {
        using (TransmitMeas f = new TransmitMeas())
        {
            f.Show();
            Press(f, "startstopButton");
            Assert.True(Running(f));
            Stop(f);
        }
    }

    [Fact]
    public void SelectiveReceiverShowsTheFarEndToneLessTheLineLoss()
    {
        // The far end sends -10 dBm at 1020 Hz and the receiver is tuned there; the -13 to -10
        // range allows up to 3 dB of line loss, and the reopened screen must show exactly the same
        // number.
        Line("level = -10", "tone = 1020");
        using (Rec f = new Rec())
        {
            SzVar.g_frequency = 1020; SzVar.g_bandwidth = 20; SzVar.g_impedance = 600; SzVar.g_input = 0;
            Measure(f);
            double rl = Num(f, "RL");
            Assert.InRange(rl, -13.0, -10.0);
            SaveAndReopen(f, g => Assert.Equal(rl, Num(g, "RL")));
        }
    }

    [Fact]
    public void SelectiveReceiverWithAfcFindsNoToneOffItsFrequency()
    {
        Line("tone = 2000");
        using (Rec f = new Rec())
        {
            // The tone is at 2000 Hz, far off the 1020 Hz setting, so the label DL5B starts with
            // "?" and RL shows only the noise.
            SzVar.g_frequency = 1020; SzVar.g_bandwidth = 21; SzVar.g_impedance = 600; SzVar.g_input = 0;
            Measure(f);
            Assert.StartsWith("?", Text(f, "DL5B"));
            Assert.InRange(Num(f, "RL"), -128.0, -126.0);   // the noise in 20 Hz
            Stop(f);
        }
    }

    [Fact]
    public void WidebandReceiverShowsTheNoiseOfItsFilter()
    {
        Line("noise = -94.91", "tone = 0");
        using (WbRec f = new WbRec())
        {
            SzVar.g_filter = 1; SzVar.g_impedance = 600; SzVar.g_input = 0;
            Measure(f);
            // Compares only the first word of the label, so the unit after the space does not
            // matter.
            Assert.Equal("-60.0", Text(f, "RL").Split(' ')[0]);
            SaveAndReopen(f, g => Assert.Equal("-60.0", Text(g, "RL").Split(' ')[0]));
        }
    }

    [Fact]
    public void WidebandNoiseStopsItselfAfterItsDuration()
    {
        Line("noise = -94.91", "tone = 0");
        using (WNoise f = new WNoise())
        {
            // With a duration of 1 the screen must stop by itself, so up to 4 s are pumped for the
            // stop before its result is read.
            SzVar.g_filter = 1; SzVar.g_impedance = 600; SzVar.g_input = 0; SzVar.g_duration = 1;
            Measure(f);
            Assert.True(Pump(() => !Running(f), 4000));
            Assert.Equal("-60.0", Text(f, "DL1A").Trim());
            SaveAndReopen(f, g => Assert.Equal("-60.0", Text(g, "DL1A").Trim()));
        }
    }

    [Theory]
    [InlineData(1000, 2)]   // 100 mV: the 150 mV impulses count, 2 a second
    [InlineData(2000, 0)]   // 200 mV: none reach it
    public void ImpulseNoiseCountsImpulsesAboveTheThreshold(int thrn, int count)
    {
        // The line sends 120 impulses with a 150 mV peak; each row's threshold decides how many of
        // them DL1B counts.
        Line("imp_rate = 120", "imp_peak = 150");
        using (INoise f = new INoise())
        {
            SzVar.g_thrn = thrn; SzVar.g_duration = 1; SzVar.g_impedance = 600; SzVar.g_input = 0;
            Measure(f);
            Assert.True(Pump(() => !Running(f), 4000));
            Assert.Equal(count, (int)Num(f, "DL1B"));
        }
    }

    [Theory]
    [InlineData(1, "next = 60", 60.0, 60.0)]    // NEXT at 1 MHz is the line file's
    [InlineData(2, "lcl = 50", 50.0, 50.0)]     // LCL at 1 MHz, equal earth capacitances
    [InlineData(3, null, 15.0, 40.0)]           // return loss at 100 ohm of a long line (about 115 ohm)
    public void NextLclAndReturnLossFollowTheLine(int mm, string key, double lo, double hi)
    {
        // A null key stands for the return-loss row, which needs the 10 km line rather than a
        // single key.
        if (key == null) Line(LongLine); else Line(key);
        using (NBR f = new NBR(mm))
        {
            // g_sm_mode 0 is the single-frequency mode; Sweep switches to 1 with fb6 for the
            // sweeps.
            SzVar.g_sm_mode = 0; SzVar.g_frequency = 1000000; SzVar.g_impedance = 100;
            Measure(f);
            double v = Num(f, "RL");
            Assert.InRange(v, lo, hi);
            SaveAndReopen(f, g => Assert.Equal(v, Num(g, "RL")));
        }
    }

    [Fact]
    public void ImpedanceOfALongLineIsItsCharacteristicImpedance()
    {
        Line(LongLine);
        using (Impedance f = new Impedance())
        {
            SzVar.g_sm_mode = 0; SzVar.g_frequency = 1000000; SzVar.g_impedance = 100;
            Measure(f);
            double z = Num(f, "RL");
            // The single 1 MHz value must lie within 105 to 125 ohm; the sweep test below allows
            // up to 135.
            Assert.InRange(z, 105.0, 125.0);
            SaveAndReopen(f, g => Assert.Equal(z, Num(g, "RL")));
        }
    }

    [Fact]
    public void SpectrumShowsTheToneInItsBin()
    {
        Line("level = -10", "tone = 1020");
        using (Spekt f = new Spekt())
        {
            SzVar.g_range = 35000000;   // the range the screen opens with: its zoom offers the 10 kHz step
            using (SpektZoomSetup z = new SpektZoomSetup())
                Assert.True(((Button[])Get(z, "fr"))[9].Enabled);
            SzVar.g_range = 4000; SzVar.g_impedance = 600; SzVar.g_input = 0; SzVar.g_spektmode = 0;
            // Calls the screen's private drawboxrange with 0 after g_range was changed behind its
            // back, before the bins are read through sfrmin and sstep.
            typeof(Spekt).GetMethod("drawboxrange", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { 0 });
            Measure(f);
            double[] r = f.resultarray;
            // Finds the loudest of the first snum bins; its frequency sfrmin + sstep * top must be
            // within one step of 1020 Hz, e.g. were sstep 10, any bin from 1010 to 1030 Hz passes.
            int top = Array.IndexOf(r, r.Take(LevelMeasForm.snum).Max());
            Assert.InRange(LevelMeasForm.sfrmin + LevelMeasForm.sstep * top, 1020 - LevelMeasForm.sstep, 1020 + LevelMeasForm.sstep);
            Assert.InRange(r[top], -13.0, -10.0);
            Stop(f);
            // After a sliding-average run the scale key only redraws: the last sweep is not added again.
            SzVar.g_spektmode = 3;
            Measure(f);
            Assert.True(Pump(() => f.resultarray[0] > -160, 3000), "no sweep");
            Stop(f);
            // Cloned because the screen keeps writing into the same array; comparing with the
            // clone shows whether the two scale presses below changed it.
            double[] kept = (double[])f.resultarray.Clone();
            // Pressed twice so the scale ends as it was and only redraws happen.
            Press(f, "fb6");
            Press(f, "fb6");
            SzVar.g_spektmode = 0;
            Assert.Equal(kept, f.resultarray);
        }
    }

    [Fact]
    public void EchoIsBehindItsOptionAndShowsTheNoiseFloorAfter20Ms()
    {
        var.options.VFPackage = true;
        using (Echo f = new Echo())
        {
            Measure(f);
            Assert.Equal("-107.6", Text(f, "DL1B").Split(' ')[0]);   // -140 dBm/Hz in the weighted voice band
            // Index 0 is the 0 ms point, which must be above -40 dB.
            Assert.True(f.resultarray[0] > -40);                     // the near-end mismatch at 0 ms
            SaveAndReopen(f, g => Assert.Equal("-107.6", Text(g, "DL1B").Split(' ')[0]));
        }
    }

    [Fact]
    public void InterruptionCountsTheBreaksOfTheFarEndTone()
    {
        Line("level = -10", "breaks = 0.3 1, 0.6 10");
        var.options.Interruption = true;
        using (Interruption f = new Interruption())
        {
            f.Show();
            // Duration 2 s; the screen stops by itself, so Measure is not used and up to 5 s are
            // pumped for the stop.
            SzVar.g_duration = 2; SzVar.g_thra = 3;
            Press(f, "startstopButton");
            Assert.True(Pump(() => !Running(f), 5000));
            Assert.Equal("1", Text(f, "L2B"));   // 0.6-3 ms
            Assert.Equal("1", Text(f, "L3B"));   // 3-30 ms
            Assert.Equal("0", Text(f, "L4B"));
            Assert.InRange(LevelRes.Breakres.reflevel, -12, -10);
            // The reopen check reads the static LevelRes.Breakres that loading the saved file
            // fills, not a label of the new screen.
            SaveAndReopen(f, g => Assert.Equal(1, LevelRes.Breakres.ac_3_30), "SaveIntRes");
        }
    }

    [Fact]
    public void InterruptionStopsWithoutAFarEndTone()
    {
        // With no far-end tone the screen gives up by itself within 3 s and shows "Invalid Level"
        // instead of counts.
        Line("tone = 0");
        var.options.Interruption = true;
        using (Interruption f = new Interruption())
        {
            f.Show();
            Press(f, "startstopButton");
            Assert.True(Pump(() => !Running(f), 3000));
            Assert.Equal("Invalid Level", Text(f, "L9B"));
        }
    }

    [Fact]
    public void SingleEndedLossGrowsWithFrequency()
    {
        var.options.Selt = true;
        using (SELoss f = new SELoss())
        {
            Measure(f);
            // This screen stops after its single result, so no Stop is needed; index 9 must exceed
            // a positive index 0.
            Assert.False(Running(f));
            double[] r = f.resultarray;
            Assert.True(r[0] > 0 && r[9] > r[0], r[0] + " " + r[9]);
            SaveAndReopen(f, g => Assert.Equal(r[9], g.resultarray[9]));
        }
    }

    [DllImport("meas")]
    static extern void SendMeasCmd(short[] cmd, int len);

    static void Click(object button)
    {
        // Calls the protected OnClick by reflection, which raises Click on any control, not only
        // on Buttons with PerformClick.
        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
    }

    [Fact]
    public void TelephoneOffHookShowsTheLoopCurrent()
    {
        Line("dci_ab = 25");
        var.options.ActiveBridge = true;
        try
        {
            using (Telephone f = new Telephone())
            {
                f.Show();
                Click(Get(f, "phoneboffh"));
                // The loop current set in the line file (dci_ab 25) must show as "25.0"; the
                // label's text is the failure message.
                Assert.True(Pump(() => Text(f, "currlabelval").StartsWith("25.0"), 3000), Text(f, "currlabelval"));
                // The second key of the keypad dials a 1, which must end the number label and fit
                // its width.
                Click(((Button[])Get(f, "phonesimb"))[1]);
                Label pn = (Label)Get(f, "pn");
                Assert.EndsWith("1", pn.Text);   // the dialled number fits the yellow box sized from spaces
                Assert.True(TextRenderer.MeasureText(pn.Text, pn.Font).Width <= pn.Width, pn.Width + " px");
                Click(Get(f, "phonebonh"));
            }
        }
        finally
        {
            SendMeasCmd(new short[] { 4, 1 }, 4);   // the screen leaves its line measurement running
        }
    }

    [Fact]
    public void MasterSlaveCallEndsWhenTheFarEndHangsUp()
    {
        Line("ms_hangup = 0.3", "slave = 1");
        using (MSTelephone f = new MSTelephone(true))
        {
            f.Show();
            // The screen is shown without a modal loop, so setting DialogResult to Cancel on the
            // far end's hang-up does not close it and can be polled.
            Assert.True(Pump(() => f.DialogResult == DialogResult.Cancel, 3000));
        }
    }

    [Fact]
    public void EndToEndTransmitterRunsUntilStopped()
    {
        var.options.VFPackage = true;
        using (EETX f = new EETX(2))
        {
            f.Show();
            Press(f, "startstopButton");
            Assert.True(Running(f));
            Stop(f);
        }
    }

    [Fact]
    public void NoiseWithToneShowsToneNoiseAndTheirRatio()
    {
        Line("level = -10", "noise = -100");
        var.options.VFPackage = true;
        using (NwT f = new NwT())
        {
            Measure(f);
            Assert.Equal("-67.6", Text(f, "HL1B").Split(' ')[0]);
            double tone = Num(f, "HL2B");
            Assert.InRange(tone, -13.0, -10.0);
            // The ratio must be tone minus noise to one decimal, e.g. a tone of -10.4 gives 57.2.
            Assert.Equal(tone + 67.6, Num(f, "HL3B"), 1);
            Stop(f);
            SaveAndReopen(f, g => Assert.Equal("-67.6", Text(g, "HL1B").Split(' ')[0]));
        }
    }

    [Fact]
    public void GroupDelayFallsWithFrequency()
    {
        var.options.VFPackage = true;
        using (GroupDelay f = new GroupDelay())
        {
            Measure(f);
            double[] r = f.resultarray;
            // Delay at index 40 must exceed that at index 74, and both must be positive.
            Assert.True(r[40] > r[74] && r[74] > 0, r[40] + " " + r[74]);
            Assert.InRange(r[0], -3.0, 0.0);   // the 0 dBm sweep after the line
            SaveAndReopen(f, g => Assert.Equal(r[40], g.resultarray[40]));
        }
    }

    [Fact]
    public void PhaseJitterGrowsWithTheNoise()
    {
        Line("noise = -80");
        var.options.VFPackage = true;
        using (JFErr f = new JFErr())
        {
            Measure(f);
            Assert.InRange(Num(f, "HL1B"), 0.15, 0.3);
            // The measuring frequency shown in DL3B must be 1020.
            Assert.Equal("1020", Text(f, "DL3B").Split(' ')[0]);
            Stop(f);
            SaveAndReopen(f, g => Assert.Equal("1020", Text(g, "DL3B").Split(' ')[0]));
        }
    }

    [Fact]
    public void EventCounterCountsTheLinesEvents()
    {
        Line("events = 1800 0 0", "hit_size = 3 0");   // two amplitude hits of 3 dB a second
        var.options.VFPackage = true;
        using (EventC f = new EventC())
        {
            Measure(f);
            // Waits until at least two hits are counted, since the count grows while the screen
            // runs.
            Assert.True(Pump(() => Num(f, "L2B") >= 2, 3000), Text(f, "L2B"));
            Assert.Equal("0", Text(f, "L3B"));
            Assert.InRange(Num(f, "L6B"), -3.0, 0.0);
            Stop(f);
            double hits = Num(f, "L2B");
            SaveAndReopen(f, g => Assert.Equal(hits, Num(g, "L2B")));
        }
    }

    [Theory]
    [InlineData(3, -20, 2, 2)]    // 3 dB hits reach a 3 dB threshold; 150 mV impulses (-17.3 dBm) reach -20 dBm
    [InlineData(6, -10, 0, 0)]    // neither reaches the higher thresholds
    public void EventCounterCountsOnlyEventsReachingTheThresholds(int thra, int thrn, int hits, int impulses)
    {
        Line("events = 1800 0 0", "hit_size = 3 0", "imp_rate = 120", "imp_peak = 150");
        var.options.VFPackage = true;
        using (EventC f = new EventC())
        {
            SzVar.g_thra = thra; SzVar.g_thrn = thrn;
            Measure(f);
            Assert.True(Pump(() => Num(f, "L12B") >= 1, 3000), Text(f, "L12B"));
            // The count may cover up to two seconds before the stop, so between 1 and 2 times the
            // expected number passes: 2 to 4 for the first row, exactly 0 for the second.
            Assert.True(Num(f, "L2B") >= hits && Num(f, "L2B") <= 2 * hits, Text(f, "L2B"));
            Assert.True(Num(f, "L5B") >= impulses && Num(f, "L5B") <= 2 * impulses, Text(f, "L5B"));
            Stop(f);
        }
    }

    static void Check()
    {
        // Robot.When stores a dialog's failure in Error and aborts that dialog; it is rethrown
        // here on the test thread, cleared first so a later Check does not report it again.
        Exception e = Robot.Error;
        Robot.Error = null;
        if (e != null) throw new Exception("in a dialog", e);
    }

    /// <summary>
    /// Matches the exact position of a BmButton on the form; First throws InvalidOperationException
    /// if none is there.
    /// </summary>
    static BmButton BmAt(Form f, int x, int y) { return f.Controls.OfType<BmButton>().First(b => b.Location == new System.Drawing.Point(x, y)); }

    /// <summary>
    /// Searches nested controls too and takes the first match by name.
    /// </summary>
    static Button Named(Form f, string name) { return (Button)f.Controls.Find(name, true).First(); }

    /// <summary>Keeps the setup folder as it was: the screens store their setups when left with Esc.</summary>
    class StpGuard : IDisposable
    {
        /// <summary>
        /// Only files directly in the Stp folder are kept; subfolders are not read.
        /// </summary>
        readonly string dir = Path.Combine(var.AppPath, "Stp");
        readonly Dictionary<string, byte[]> old = new Dictionary<string, byte[]>();
        readonly bool existed;
        public StpGuard()
        {
            // Keeps the bytes of every file in the folder as it is now, so Dispose can rewrite
            // them.
            existed = Directory.Exists(dir);
            if (existed) foreach (string f in Directory.GetFiles(dir)) old[f] = File.ReadAllBytes(f);
        }
        public void Dispose()
        {
            if (!Directory.Exists(dir)) return;
            // Deletes files that appeared during the test, then rewrites each kept file with its
            // old bytes; a folder that did not exist before is removed again.
            foreach (string f in Directory.GetFiles(dir)) if (!old.ContainsKey(f)) File.Delete(f);
            foreach (KeyValuePair<string, byte[]> kv in old) File.WriteAllBytes(kv.Key, kv.Value);
            if (!existed) Directory.Delete(dir, true);
        }
    }

    /// <summary>Starts the job of the shown screen, waits for its result, stops it and leaves with Esc.</summary>
    static void MeasureAndLeave(Form f, List<string> done)
    {
        Press(f, "startstopButton");
        // The transmitter gives no ValidRes, so being running counts as its result; any other
        // screen gets up to 3 s.
        bool ok = f is TransmitMeas ? Running(f) : Pump(() => (bool)Get(f, "ValidRes"), 3000);
        if (Running(f)) Press(f, "startstopButton");
        // NBR names get their MM mode number, e.g. "NBR3"; a screen without a result is left out,
        // so the final list then differs.
        if (ok) done.Add(f.GetType().Name + (f.GetType() == typeof(NBR) ? Get(f, "MM").ToString() : ""));
        Press(f, "escButton");
    }

    [Fact]
    public void TiRealTimeMenusOpenAndMeasureTheirLevelJobs()
    {
        List<string> done = new List<string>();
        using (new StpGuard())
        using (TIRealTimeMenu m = new TIRealTimeMenu())
        {
            m.Show();
            // return loss, balance, single-ended loss, NEXT
            foreach (int[] p in new[] { new[] { 62, 212 }, new[] { 312, 212 }, new[] { 62, 343 }, new[] { 312, 343 } })
            {
                // Armed before the click, since the click opens the screen in a modal loop that
                // holds this thread; the timer ticks inside that loop, runs MeasureAndLeave, and
                // its Esc ends the loop.
                When<MeasForm>(f => MeasureAndLeave(f, done));
                Click(BmAt(m, p[0], p[1]));
            }
            // the second page: transmitter, impedance, selective receiver, echo, wideband receiver
            When<TIRealTimeMenu2>(m2 =>
            {
                foreach (int[] p in new[] { new[] { 219, 81 }, new[] { 477, 81 }, new[] { 219, 212 }, new[] { 477, 212 }, new[] { 219, 343 } })
                {
                    When<MeasForm>(f => MeasureAndLeave(f, done));
                    Click(BmAt(m2, p[0], p[1]));
                }
                Press(m2, "fb1");
            });
            Press(m, "fb6");
            Check();
        }
        // The order follows the clicks, so the first page's return loss, balance and NEXT map to
        // NBR modes 3, 2 and 1.
        Assert.Equal(new[] { "NBR3", "NBR2", "SELoss", "NBR1", "TransmitMeas", "Impedance", "Rec", "Echo", "WbRec" }, done);
    }

    [Fact]
    public void SpectrumReferenceIsTheSystemsMaskOrAStoredResult()
    {
        Line("tone = 0");   // -140 dBm/Hz: -100 dBm in the 10 kHz bins of the ADSL2+ range
        using (new StpGuard())
        using (Spekt f = new Spekt())
        {
            f.Show();
            // Each When is armed before the press that opens its dialog: fb1 opens the menu, the
            // ADSL2+ button opens AutoADSL, and its Enter accepts.
            When<AutoSingleEndMenu>(m =>
            {
                When<AutoADSL>(a => Named(a, "adslsetb0").PerformClick());   // Enter
                m.Controls.OfType<Button>().First(b => b.Text == txt.GetText(txt.ADSL2PLUSSTR)).PerformClick();
            });
            Press(f, "fb1");
            Check();
            Assert.Equal(1, SzVar.g_spekttplmode);
            Assert.False(((Button)Get(f, "fb5")).Enabled);   // the range stays the reference's
            Measure(f);
            Stop(f);
            // Reference entries of 10000 mark bins out of the band; the entries are in 0.01 dB, so
            // 10000 becomes the 100.0 limit checked at index 0.
            int inband = Array.FindIndex(LevelMeasForm.sprefdata, d => d != 10000);
            Assert.True(inband > 0);
            Assert.Equal(100.0, f.resultarraytpl[0]);                          // out of the band: no limit
            Assert.Equal(LevelMeasForm.sprefdata[inband] / 100.0, f.resultarraytpl[inband]);
            Assert.InRange(f.resultarray[inband], -100.5, -99.5);

            // this result saved and chosen as the reference: its levels become the reference trace
            Line("tone = 0", "noise = -130");
            // The line above raises the noise to -130 dBm/Hz, -90 dBm in a 10 kHz bin (10 log10
            // 10000 = 40 dB); the -100 dBm result measured before is what gets saved as the
            // reference.
            var.ResFile = "hlev_ref";
            typeof(Spekt).GetMethod("SaveResultBin", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { "hlev_ref.res" });
            try
            {
                When<AutoSingleEndMenu>(m =>
                {
                    When<StoreCommonMenu>(c =>
                    {
                        // StoreCommonMenu is used through its DirForm base, whose Entry list gives
                        // the index of hlev_ref among the directory buttons; a missing entry gives
                        // -1, the index throws, and When keeps that in Error.
                        DirForm d = c;
                        ((Button[])Get(d, "dirButton"))[Array.FindIndex(d.Entry, e => e.Name == "hlev_ref")].PerformClick();
                        Press(c, "startstopButton");
                    });
                    Named(m, "b20").PerformClick();   // reference result from memory
                });
                Press(f, "fb1");
                Check();
                Assert.Equal(2, SzVar.g_spekttplmode);
                Assert.InRange(LevelMeasForm.sprefdata[inband], -10001, -9999);   // the stored -100 dBm, in 0.01 dB
                Measure(f);
                Stop(f);
                Assert.InRange(f.resultarray[inband], -90.5, -89.5);   // 10 dB above the stored one
                Assert.Equal(-100.0, f.resultarraytpl[inband], 1);
                SaveAndReopen(f, g => { Assert.Equal(2, SzVar.g_spekttplmode); Assert.Equal(-100.0, g.resultarraytpl[inband], 1); });
            }
            finally
            {
                File.Delete(Path.Combine(var.AppPath, "Result", "hlev_ref.res"));
                AutoTestData.spectrcalc = false;
            }
        }
    }

    [Fact]
    public void GFastDialogsChooseWhatTheScreensMeasure()
    {
        var.options.GFast = true;   // the G.fast model (hardware bit 4 of the device)
        Line("gfast = 1", "tone = 0");
        using (new StpGuard())
        {
            using (Spekt f = new Spekt())
            {
                f.Show();
                SzVar.g_impedance = 100; SzVar.g_input = 0; SzVar.g_spektmode = 0; SzVar.g_sgain = -1;
                When<GFrangeSetup>(g => ((Button[])Get(g, "fr"))[6].PerformClick());   // 106 MHz
                Press(f, "fb5");
                Check();
                Assert.Equal(106000000, SzVar.g_range);
                Measure(f);
                // A bin's level is the density plus 10 log10 of its width; e.g. a step of 10000 Hz
                // would give -100 dBm.
                Assert.InRange(f.resultarray[100], -140 + 10 * Math.Log10(LevelMeasForm.sstep) - 0.1, -140 + 10 * Math.Log10(LevelMeasForm.sstep) + 0.1);
                // The same fb3 opens the gain dialog while measuring, but the input dialog after
                // Stop, as at 639.
                When<GGainSetup>(g => ((Button)Get(g, "fr2")).PerformClick());   // 12 dB, while measuring
                Press(f, "fb3");
                When<SpektZoomSetupG>(z => ((Button)Get(z, "f16")).PerformClick());   // 100 kHz
                Press(f, "fb5");
                Check();
                object cmd = Get(f, "LevelCmd");
                // The boxed fields are compared with Equals, so the expected values must have the
                // fields' own types: short for rxgain, int for step.
                Assert.Equal((short)12, Get(cmd, "rxgain"));
                Assert.Equal(200000, Get(cmd, "step"));
                Assert.True(Pump(() => f.resultarray[0] > -160, 3000));
                Assert.InRange(f.resultarray[0], -90.1, -89.9);   // -140 dBm/Hz in 100 kHz
                Stop(f);
                When<GInputSetup>(g => ((Button)Get(g, "f2")).PerformClick());   // the probe
                Press(f, "fb3");
                Check();
                Assert.Equal(2, SzVar.g_input);
            }
            using (WbRec f = new WbRec())
            {
                f.Show();
                SzVar.g_input = 0; SzVar.g_impedance = 100;
                When<GFilterSetup>(g => ((Button)Get(g, "f10")).PerformClick());   // G.fast 106
                Press(f, "fb2");
                Check();
                Assert.Equal(10, SzVar.g_filter);
                Measure(f);
                Assert.Equal("-59.7", Text(f, "RL").Split(' ')[0]);   // -140 dBm/Hz over 106 MHz
                Stop(f);
            }
            var.options.Selt = true;
            using (SELoss f = new SELoss())
            {
                f.Show();
                When<GRangeSetup2>(g => ((Button[])Get(g, "fr"))[8].PerformClick());   // 212 MHz
                Press(f, "fb5");
                Check();
                Assert.Equal(212000000, SzVar.g_range);
            }
        }
    }

    [Fact]
    public void NextSweepFollowsTheLinePointByPoint()
    {
        Line("next = 60");
        using (NBR f = new NBR(1))
        {
            double[] r = Sweep(f);
            // The expected NEXT falls 15 dB a decade from 60 dB at 1 MHz: 72.4 at 0.15 MHz, 67.8
            // at 0.30 and 65.2 at 0.45, compared to one decimal.
            for (int i = 0; i < 3; i++) Assert.Equal(60 - 15 * Math.Log10(0.15 * (i + 1)), r[i], 1);   // at 0.15, 0.30, 0.45 MHz
        }
    }

    [Fact]
    public void ImpedanceSweepOfALongLineIsItsCharacteristicImpedance()
    {
        Line(LongLine);
        using (Impedance f = new Impedance())
            foreach (double z in Sweep(f)) Assert.InRange(z, 105.0, 135.0);
    }

    /// <summary>Switches the shown screen to its 9 MHz sweep, measures its first three points and
    /// checks they reopen from Store.</summary>
    static double[] Sweep<T>(T f) where T : LevelMeasForm
    {
        using (new StpGuard())
        {
            f.Show();
            // Range 9 MHz with mode 0; fb6 must switch the screen to its sweep mode 1 before
            // measuring.
            SzVar.g_sm_mode = 0; SzVar.g_range = 9000000; SzVar.g_impedance = 100;
            Press(f, "fb6");
            Assert.Equal(1, SzVar.g_sm_mode);
            Measure(f);
            // Points not yet measured hold -1000, so this waits until the third point is filled.
            Assert.True(Pump(() => f.resultarray[2] != -1000, 3000));
            Stop(f);
            double[] r = f.resultarray.Take(3).ToArray();
            SaveAndReopen(f, g => Assert.Equal(r, g.resultarray.Take(3).ToArray()));
            return r;
        }
    }
}
