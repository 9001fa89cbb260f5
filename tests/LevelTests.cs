using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DorroDor;
using Xunit;

// The level, noise, spectrum, telephone and end-to-end jobs run through their own screens against
// the device stand-in, with the simulated line changed per test (a line file that overrides keys
// of the default one).
public class LevelTests : IDisposable
{
    [DllImport("meas")]
    static extern void measinit(int flag, byte[] buf);

    static readonly byte[] CalDir = System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0");

    static LevelTests()
    {
        var.AppPath = Path.GetDirectoryName(typeof(var).Assembly.Location);
        txt.ReadStrings();
        if (var.bmbimglist == null) MainForm.LoadBMBImages();
    }

    readonly var.optionsstruct options = var.options;

    public LevelTests()
    {
        var.Init_Variables();
        var.dir_type = 1;
        var.SaveWarning = var.OnOffType.Off;
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("MEAS_LINE", null);
        measinit(1, CalDir);
        var.Init_Variables();
        var.options = options;
    }

    /// <summary>A pair of 10 km with the default's constants per km.</summary>
    static readonly string[] LongLine = { "length = 10000", "r_a = 1083", "r_b = 1083", "c_ab = 450", "c_ae = 750", "c_be = 750" };

    /// <summary>Default line with the given "key = value" lines in force (the first key wins).</summary>
    static void Line(params string[] keys)
    {
        string f = Path.Combine(Path.GetTempPath(), "hlev_line.txt");
        File.WriteAllLines(f, keys.Concat(File.ReadAllLines(Path.Combine(var.AppPath, "line.txt"))));
        Environment.SetEnvironmentVariable("MEAS_LINE", f);
        measinit(1, CalDir);
    }

    static object Get(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return f.GetValue(o);
        }
        throw new MissingFieldException(name);
    }

    static string Text(Form f, string label) { return ((Control)Get(f, label)).Text; }

    /// <summary>The number a label starts with.</summary>
    static double Num(Form f, string label)
    {
        Match m = Regex.Match(Text(f, label), @"-?[0-9]+(\.[0-9]+)?");
        return m.Success ? double.Parse(m.Value, CultureInfo.InvariantCulture) : double.NaN;
    }

    static bool Running(Form f) { return (bool)Get(f, "MeasRunning"); }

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

    static void Press(Form f, string button) { ((Button)Get(f, button)).PerformClick(); }

    /// <summary>Starts the job and waits for its first result.</summary>
    static void Measure(Form f)
    {
        f.Show();
        Press(f, "startstopButton");
        Assert.True(Running(f));
        Assert.True(Pump(() => (bool)Get(f, "ValidRes"), 3000), "no result");
    }

    static void Stop(Form f)
    {
        if (Running(f)) Press(f, "startstopButton");
        Assert.False(Running(f));
    }

    /// <summary>Saves the shown result as Store does and opens it again in its screen.</summary>
    static void SaveAndReopen<T>(T f, Action<T> check, string save = "SaveResultBin") where T : Form
    {
        string name = "hlev_" + typeof(T).Name;
        var.ResFile = name;
        typeof(T).GetMethod(save, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(f, new object[] { name + ".res" });
        Assert.False(Running(f));
        var.dir_type = 0;
        var.dir_filename = name;
        try
        {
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

    static int Buttons(Form menu) { return menu.Controls.OfType<BmButton>().Count(); }

    [Fact]
    public void MenusOfferTheLicensedJobsOnlyWithTheirOption()
    {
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
        if (key == null) Line(LongLine); else Line(key);
        using (NBR f = new NBR(mm))
        {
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
            SzVar.g_range = 4000; SzVar.g_impedance = 600; SzVar.g_input = 0; SzVar.g_spektmode = 0;
            typeof(Spekt).GetMethod("drawboxrange", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { 0 });
            Measure(f);
            double[] r = f.resultarray;
            int top = Array.IndexOf(r, r.Take(LevelMeasForm.snum).Max());
            Assert.InRange(LevelMeasForm.sfrmin + LevelMeasForm.sstep * top, 1020 - LevelMeasForm.sstep, 1020 + LevelMeasForm.sstep);
            Assert.InRange(r[top], -13.0, -10.0);
            Stop(f);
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
            SzVar.g_duration = 2; SzVar.g_thra = 3;
            Press(f, "startstopButton");
            Assert.True(Pump(() => !Running(f), 5000));
            Assert.Equal("1", Text(f, "L2B"));   // 0.6-3 ms
            Assert.Equal("1", Text(f, "L3B"));   // 3-30 ms
            Assert.Equal("0", Text(f, "L4B"));
            Assert.InRange(LevelRes.Breakres.reflevel, -12, -10);
            SaveAndReopen(f, g => Assert.Equal(1, LevelRes.Breakres.ac_3_30), "SaveIntRes");
        }
    }

    [Fact]
    public void InterruptionStopsWithoutAFarEndTone()
    {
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
                Assert.True(Pump(() => Text(f, "currlabelval").StartsWith("25.0"), 3000), Text(f, "currlabelval"));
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
            Assert.Equal("1020", Text(f, "DL3B").Split(' ')[0]);
            Stop(f);
            SaveAndReopen(f, g => Assert.Equal("1020", Text(g, "DL3B").Split(' ')[0]));
        }
    }

    [Fact]
    public void EventCounterCountsTheLinesEvents()
    {
        Line("events = 1800 0 0 0");   // two amplitude hits a second
        var.options.VFPackage = true;
        using (EventC f = new EventC())
        {
            Measure(f);
            Assert.True(Pump(() => Num(f, "L2B") >= 2, 3000), Text(f, "L2B"));
            Assert.Equal("0", Text(f, "L3B"));
            Assert.InRange(Num(f, "L6B"), -3.0, 0.0);
            Stop(f);
            double hits = Num(f, "L2B");
            SaveAndReopen(f, g => Assert.Equal(hits, Num(g, "L2B")));
        }
    }
}
