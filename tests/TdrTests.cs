/*
 * Tests each TDR job by pressing its entry in the TDR menu and working the job's screen through
 * the Robot helpers, against a simulated line described by a temporary line file. Line writes the
 * file and re-initialises the measurement library, Job opens the screen and registers the actions
 * that run once it is shown, and the reflection helpers read and press the screens' non-public
 * controls. Sample positions are predicted with At and found in the traces with Edge and Peak. The
 * constructor and Dispose put the shared static state, the line setting and the written files back
 * for each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DorroDor;
using Xunit;
using static Robot;

// TDR, each job started from the TDR menu against the device stand-in, whose traces
// come from a line file written here (MEAS_LINE). Velocity 0.67 on the screen and on the line.
public class TdrTests : IDisposable
{
    [DllImport("meas")]
    static extern void measinit(int flag, byte[] buf);

    static readonly byte[] CalDir = System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0");
    /// <summary>
    /// The process id in the name keeps concurrent test processes from sharing one line file.
    /// </summary>
    readonly string lineFile = Path.Combine(Path.GetTempPath(), "tdr_line_" + Process.GetCurrentProcess().Id + ".txt");

    static TdrTests()
    {
        var.AppPath = Path.GetDirectoryName(typeof(var).Assembly.Location);
        txt.ReadStrings();
        // The button images are loaded only once per process, when no earlier test class has
        // loaded them.
        if (var.bmbimglist == null) MainForm.LoadBMBImages();
    }

    public TdrTests()
    {
        var.Init_Variables();
        var.SaveWarning = var.OnOffType.Off;
        // Clearing the kept failure stops an error left by an earlier test from being rethrown by
        // this test's first Job.
        Robot.Error = null;
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("MEAS_LINE", null);
        // With MEAS_LINE cleared, re-initialising makes later tests measure on the shipped default
        // line.
        measinit(1, CalDir);
        File.Delete(lineFile);
        foreach (string f in new[] { "Stp/tdr_m.stp", "Stp/tdrset.stp", "Result/tdrref.res", "Setup/tdrset.stp" })
            File.Delete(Path.Combine(var.AppPath, f));
        // The directory type is put back because the stored-result test switches it to
        // Const.RESULT.
        var.dir_type = 1;
        var.Init_Variables();
    }

    // The simulated line: these keys first (the first match counts), then the shipped line file.
    void Line(params string[] keys)
    {
        // The given keys are written ahead of the shipped line file's lines, so a key listed here
        // overrides the shipped value of the same key.
        File.WriteAllLines(lineFile, keys.Concat(File.ReadAllLines(Path.Combine(var.AppPath, "line.txt"))));
        Environment.SetEnvironmentVariable("MEAS_LINE", lineFile);
        // The library is re-initialised so it reads the new MEAS_LINE file before the next
        // measurement.
        measinit(1, CalDir);
    }

    // ---- driving the screens

    static object Get(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            // Walking base types with DeclaredOnly finds private fields declared in a base class,
            // which a single GetField on the derived type would not return.
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(o);
        }
        throw new MissingFieldException(name);
    }

    static Control Ctl(object o, string name, int i = -1)
    {
        object v = Get(o, name);
        // With an index the field is taken as an array of controls, such as dirButton on the store
        // screens.
        return (Control)(i < 0 ? v : ((Array)v).GetValue(i));
    }

    static string Text(object o, string name) { return Ctl(o, name).Text; }

    static void Press(object o, string name, int i = -1)
    {
        Control c = Ctl(o, name, i);
        Assert.True(c.Enabled && c.Visible, name + " is not pressable");
        // Buttons use PerformClick; other controls get their protected OnClick called by
        // reflection. DoEvents afterwards lets queued work from the click run before the test
        // reads the screen.
        if (c is Button) ((Button)c).PerformClick();
        else typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        Application.DoEvents();
    }

    // A tap on the trace picture at sample i.
    static void Tap(TdrMeas f, int i)
    {
        // Turns the sample index into a picture x position relative to the first shown sample, for
        // example sample 845 with firstpoint 0 and PixStep 0.8 gives x 676.
        int x = (int)Math.Round((i - (int)Get(f, "firstpoint")) * TdrValue.PixStep);
        typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(Ctl(f, "gres"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 100, 0) });
    }

    static void Pump(Func<bool> done, int ms = 5000)
    {
        Stopwatch w = Stopwatch.StartNew();
        // Gives up silently after ms milliseconds; callers assert the condition themselves
        // afterwards.
        while (!done() && w.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(10); }
    }

    // Presses the menu button; the job's screen, shown modally, is worked by act and left with Esc.
    static void Job(string button, Action<TdrMeas> act, params Action[] before)
    {
        using (TdrMenu m = new TdrMenu(true))
        {
            m.Show();
            // The before actions run first so their When handlers are waiting before any screen
            // they expect appears.
            foreach (Action b in before) b();
            // If act throws, Esc is not pressed; When then aborts the form instead and keeps the
            // error.
            When<TdrMeas>(f => { act(f); Press(f, "escButton"); });
            // The press opens the job's screen modally and returns only after it has closed, so
            // the When handler above runs inside that modal loop.
            Press(m, button);
        }
        // Rethrowing through ExceptionDispatchInfo keeps the original stack trace of the failure
        // raised in the timer.
        if (Robot.Error != null) ExceptionDispatchInfo.Capture(Robot.Error).Throw();
    }

    static bool Valid(TdrMeas f) { return (bool)Get(f, "ValidRes"); }

    static void Measure(TdrMeas f, string button = "startstopButton")
    {
        Press(f, button);
        Pump(() => Valid(f));
        Assert.True(Valid(f), "no trace");
    }

    /// <summary>
    /// A copy is returned so the test's array does not change if the form later writes new samples
    /// into its own array.
    /// </summary>
    static short[] Trace(TdrMeas f, string name = "l1res") { return (short[])((short[])Get(f, name)).Clone(); }

    // First sample from 'from' on whose size reaches a tenth of full scale, -1 if none.
    static int Edge(short[] d, int from, int to = 1596)
    {
        // 3277 is a tenth of full scale 32767, rounded up.
        for (int i = from; i < to; i++) if (Math.Abs((int)d[i]) >= 3277) return i;
        return -1;
    }

    static int Peak(short[] d, int from, int to) { return Enumerable.Range(from, to - from).Max(i => Math.Abs((int)d[i])); }

    /// <summary>
    /// Parses the number before the first space with the current culture, so "850 m" gives 850.
    /// </summary>
    static double Metres(string label) { return double.Parse(label.Split(' ')[0], System.Globalization.CultureInfo.CurrentCulture); }

    // Sample of a distance at range 1600 m with velocity 0.67 on both sides (1603 m over 1595).
    static int At(double m, double range = 1600) { return (int)(m * 1595 / (range * 1595 / 1600 / (2.0 / 3) * 0.67)); }

    // ---- one test per job

    [Fact]
    public void L1AndL2TracesShowEchoAndCursorReadsItsDistance()
    {
        Line("length = 850", "farend = open", "tdr_faults =", "l2_faults = 300 short");
        Job("bmb1", f =>
        {
            Assert.Equal("L1", Text(f, "modeLabel2"));
            Assert.Equal("1600 m", Text(f, "rangeLabel"));
            Measure(f);
            short[] d = Trace(f);
            int e = Edge(d, 100);
            // The window allows the echo to start up to 3 samples before and 6 after the predicted
            // sample.
            Assert.InRange(e, At(850) - 3, At(850) + 6);
            Assert.True(d[e] > 0, "an open end reflects upright");
            Press(f, "CursorButton");
            Tap(f, e);
            Assert.InRange(Metres(Text(f, "cursorLabel2")), 842, 858);
            // While measuring is still running, saving is not offered.
            Assert.True(((Button)Ctl(f, "saveButton")).Enabled == false);
            Press(f, "startstopButton");   // stop
            Assert.True(Ctl(f, "saveButton").Enabled);
        });
        Job("bmb5", f =>
        {
            Assert.Equal("L2", Text(f, "modeLabel2"));
            Measure(f);
            short[] d = Trace(f);
            int e = Edge(d, 100);
            Assert.InRange(e, At(300) - 3, At(300) + 6);
            Assert.True(d[e] < 0, "a short reflects inverted");
            // Searching 60 samples past the short's echo finds no sample reaching a tenth of full
            // scale.
            Assert.Equal(-1, Edge(d, e + 60));   // nothing comes back from behind a short
        });
    }

    [Fact]
    public void LongTimeTraceKeepsTheBandOfAChangingWetJoint()
    {
        Line("length = 850", "farend = open", "tdr_faults = 420 wet", "tdr_sweeps = 8");
        Job("bmb9", f =>
        {
            Assert.Equal(txt.GetText(txt.TDRL1LONGTIMESTR), Text(f, "modeLabel2"));
            Measure(f);
            // The long-time job sends its command with alignment locked, so each sweep is recorded
            // at the same position.
            Assert.Equal((short)var.TDRAlignmentType.Locked, ((CommonForm.tdrcmdstruct)Get(f, "TdrCmd")).la);
            short[] lo = Trace(f, "lminres"), hi = Trace(f, "lmaxres");
            // lmaxres minus lminres at a sample is the spread between sweeps; the band is taken
            // over 20 samples from the wet joint, at sample 417.
            int band = Enumerable.Range(At(420), 20).Max(i => hi[i] - lo[i]);
            // The comparison stretch is 100 samples from 600 m, where the line has no fault.
            int rest = Enumerable.Range(At(600), 100).Max(i => hi[i] - lo[i]);
            Assert.True(band > 2000, "the wet joint's echo changes from sweep to sweep: " + band);
            Assert.True(rest < 300, "elsewhere only noise: " + rest);
        });
    }

    [Fact]
    public void TwoPairsOverlayDifferenceAndCrosstalk()
    {
        Line("length = 850", "farend = open", "tdr_faults = 500 short", "l2_faults =", "xtalk = -40");
        Job("bmb2", f =>
        {
            Measure(f);
            // On this screen L1 is held in lminres and L2 in lmaxres.
            short[] l1 = Trace(f, "lminres"), l2 = Trace(f, "lmaxres");
            Assert.InRange(Edge(l1, 100), At(500) - 3, At(500) + 6);
            Assert.True(l1[Edge(l1, 100)] < 0);
            Assert.InRange(Edge(l2, 100), At(850) - 3, At(850) + 6);
            Assert.True(l2[Edge(l2, 100)] > 0);
        });
        Job("bmb6", f =>
        {
            Measure(f);
            short[] d = Trace(f);
            int e = Edge(d, 100);
            Assert.InRange(e, At(500) - 3, At(500) + 6);
            Assert.True(d[e] < 0 && d[Edge(d, e + 60)] < 0, "L1's short and L2's open end both read L1 below L2");
        });
        Job("bmb10", f =>
        {
            Measure(f);
            short[] d = Trace(f);
            Assert.Equal(txt.GetText(txt.TDRXTALKSTR), Text(f, "modeLabel2"));
            // The bound is at least 1 and at most 3276, a tenth of full scale.
            Assert.InRange(Peak(d, 0, 1596), 1, 32767 / 10);   // 40 dB below the launch pulse of L1
        });
    }

    [Fact]
    public void StoredTraceReopensAndComparesWithANewOne()
    {
        Line("length = 850", "farend = open", "tdr_faults =");
        short[] stored = null;
        Job("bmb1", f =>
        {
            Measure(f);
            Press(f, "startstopButton");
            stored = Trace(f);
            // The cursor is set before saving so the reopened result can show that the cursor was
            // stored with the trace.
            TdrValue.CurPos = 846;
            var.ResFile = "tdrref";
            Assert.True((bool)typeof(TdrMeas).GetMethod("SaveResultBin", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { "tdrref.res" }));
        });

        // Store: the result opens in the TDR screen with its trace and cursor.
        var.dir_type = Const.RESULT;
        // With the directory type and file name set, creating a TdrMenu opens the stored result in
        // the TDR screen, which the When handler above then checks and leaves with Esc.
        var.dir_filename = "tdrref";
        When<TdrMeas>(f =>
        {
            Assert.True(Valid(f));
            Assert.Equal(stored, Trace(f));
            Assert.Equal(846, TdrValue.CurPos);
            Assert.False(Ctl(f, "RangeButton").Enabled);
            Press(f, "escButton");
        });
        new TdrMenu().Dispose();
        if (Robot.Error != null) ExceptionDispatchInfo.Capture(Robot.Error).Throw();

        // L1 & memory: the stored trace (red) against a new one on a line with a new wet joint.
        Line("length = 850", "farend = open", "tdr_faults = 420 wet");
        Job("bmb3", f =>
        {
            Assert.Equal(stored, Trace(f, "l2res"));
            Assert.False(Ctl(f, "RangeButton").Enabled);
            Measure(f);
            short[] now = Trace(f), mem = Trace(f, "lmaxres");
            Assert.Equal(stored, mem);
            Assert.True(now[Edge(now, 100)] < 0 && Math.Abs(Edge(now, 100) - At(420)) < 8, "the new trace shows the wet joint");
            // The stored trace was measured without the wet joint, so no edge appears before 800
            // m.
            Assert.Equal(-1, Edge(mem, 100, At(800)));
        }, () => When<StoreMenu>(s =>
        {
            // Registered before dirButton 0 is pressed, because that press opens the common store
            // screen modally and does not return until it closes.
            When<StoreCommonMenu>(c =>
            {
                // Finds the row whose button text is the saved name among the ten directory rows;
                // First throws if none matches.
                int row = Enumerable.Range(0, 10).First(i => Ctl(c, "dirButton", i).Text.Trim() == "tdrref");
                Press(c, "dirButton", row);
                Press(c, "startstopButton");
            });
            Press(s, "dirButton", 0);
        }));
    }

    [Fact]
    public void AutomaticTdrNamesEachFaultDistance()
    {
        Line("length = 850", "farend = open", "tdr_faults = 420 wet");
        Job("bmb4", f =>
        {
            Assert.Equal(txt.GetText(txt.MAXSTR), Ctl(f, "GainButton").Text);
            Press(f, "startstopButton");
            // The automatic job is finished when the trace is valid and at least one fault has
            // been found.
            Pump(() => Valid(f) && TdrValue.FoundMax > 0);
            Assert.Equal(2, TdrValue.FoundMax);
            Assert.InRange(Metres(Text(f, "cursorLabel2")), 412, 428);
            Assert.Equal("640 m", Text(f, "rangeLabel"));
            Assert.Equal("1/2", Text(f, "AutoTdrFoundLabel2"));
            short[] d = Trace(f);
            // The four samples from the cursor include one deeper than minus a tenth of full
            // scale, the inverted echo of the wet joint.
            Assert.True(Enumerable.Range(TdrValue.CurPos, 4).Min(i => d[i]) < -3277, "the cursor stands at the wet joint's echo");
            Press(f, "FoundButton");
            // Moving to the next found distance switches the range to fit it and measures again,
            // so the test waits for a valid trace.
            Press(f, "ArrowUpButton");
            Pump(() => Valid(f));
            Assert.InRange(Metres(Text(f, "cursorLabel2")), 842, 858);
            Assert.Equal("1600 m", Text(f, "rangeLabel"));
            Assert.Equal("2/2", Text(f, "AutoTdrFoundLabel2"));
        });
        // Nothing within the 2000 m searched: the screen says so.
        Line("length = 5000", "farend = open", "tdr_faults =");
        string said = null;
        Job("bmb4", f =>
        {
            // The message box handler is registered inside the job so it is polled within the job
            // screen's modal loop; it records every control's text and answers OK.
            When<MesBox>(m => { said = string.Join("|", m.Controls.Cast<Control>().Select(c => c.Text)); m.DialogResult = DialogResult.OK; });
            Press(f, "startstopButton");
            Pump(() => said != null);
            Assert.Equal(0, TdrValue.FoundMax);
        });
        // Checked after the job closes, since said is only filled in by the handler.
        Assert.Contains(txt.GetText(txt.AUTOTDRNOTFOUNDSTR), said);
    }

    [Fact]
    public void StoredSetupRunsWithItsSettingsAndIsKeptUnderStp()
    {
        Line("length = 850", "farend = open", "tdr_faults =");
        // A setup saved from the L1 screen at 6400 m (as its Save > Setup does after the name is
        // typed); the screen is left at 1600 m.
        Job("bmb1", f =>
        {
            Press(f, "RangeButton");
            // Two steps up from 1600 m reach 6400 m, as the bmb12 job asserts below.
            Press(f, "ArrowUpButton");
            Press(f, "ArrowUpButton");
            Measure(f);
            Press(f, "startstopButton");
            // Saves the setup with the range still at 6400 m; the two steps down afterwards leave
            // the screen back at 1600 m.
            Assert.True((bool)typeof(TdrMeas).GetMethod("SaveSetupBin", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { "\\Setup", "tdrset.stp" }));
            Press(f, "ArrowDownButton");
            Press(f, "ArrowDownButton");
        });
        Job("bmb12", f =>
        {
            Assert.Equal("6400 m", Text(f, "rangeLabel"));
            Measure(f);
            Assert.Equal(6400, ((CommonForm.tdrcmdstruct)Get(f, "TdrCmd")).range);
            Assert.InRange(Edge(Trace(f), 60), At(850, 6400) - 2, At(850, 6400) + 3);
        }, () => When<StoreCommonMenu>(c =>
        {
            int row = Enumerable.Range(0, 10).First(i => Ctl(c, "dirButton", i).Text.Trim() == "tdrset");
            Press(c, "dirButton", row);
            Press(c, "startstopButton");
        }));
        // Saved back as the working setup under Stp, which the menu's other entries share.
        Assert.False(File.Exists(Path.Combine(var.AppPath, "Stp/tdrset.stp")));
        // The L1 job opened afterwards reads 6400 m, so the setup run from bmb12 stays in force
        // for the menu's L1 entry.
        Job("bmb1", f => Assert.Equal("6400 m", Text(f, "rangeLabel")));
    }

    // ---- the rules the jobs rest on

    [Fact]
    public void RangeGainPulseAndZoomChangeTheTraceAsExpected()
    {
        Line("length = 850", "farend = open", "tdr_faults =");
        Job("bmb1", f =>
        {
            Measure(f);
            short[] d = Trace(f);
            // The reference peak is taken from the 40 samples after the open end's echo at the
            // first settings.
            int e = Edge(d, 100), peak = Peak(d, e, e + 40);
            short sn = ((CommonForm.tdrcmdstruct)Get(f, "TdrCmd")).sn;

            // Range 3200 m: the same echo at half the sample number; a new command is sent.
            Press(f, "RangeButton");
            Press(f, "ArrowUpButton");
            Pump(() => Valid(f));
            Assert.Equal("3200 m", Text(f, "rangeLabel"));
            // A change of range sends a new command, so the command's sequence number grows by
            // exactly one.
            Assert.Equal(sn + 1, ((CommonForm.tdrcmdstruct)Get(f, "TdrCmd")).sn);
            // Doubling the range halves the sample index of the same echo, for example 845 becomes
            // about 422.
            Assert.InRange(Edge(Trace(f), 50), e / 2 - 3, e / 2 + 3);
            Press(f, "ArrowDownButton");
            Pump(() => Valid(f));

            // Gain 24 -> 18 dB: half the echo.
            Press(f, "GainButton");
            Press(f, "ArrowDownButton");
            Pump(() => Valid(f));
            Assert.Equal("18 dB", Text(f, "gainLabel"));
            double ratio = (double)Peak(Trace(f), e - 5, e + 40) / peak;
            // 6 dB less gain is an amplitude factor of about 0.50, so the ratio must fall between
            // 0.45 and 0.56.
            Assert.InRange(ratio, 0.45, 0.56);

            // Pulse 30 -> 60 ns: a wider echo.
            Func<short[], int> width = t => { int p = Peak(t, e - 5, e + 80); return Enumerable.Range(e - 5, 85).Count(i => Math.Abs((int)t[i]) > p / 2); };
            int w30 = width(Trace(f));
            Press(f, "PulseButton");
            Press(f, "ArrowUpButton");
            Pump(() => Valid(f));
            Assert.Equal("60 ns", Text(f, "pulseLabel"));
            Assert.True(width(Trace(f)) > w30, "wider pulse, wider echo");

            // Zoom 2x around the cursor: half the samples across the picture, no new measurement.
            sn = ((CommonForm.tdrcmdstruct)Get(f, "TdrCmd")).sn;
            Press(f, "CursorButton");
            Tap(f, e);
            Press(f, "ZoomButton");
            Press(f, "ArrowUpButton");
            // 797 samples across the picture is half of the unzoomed trace, with the cursor's
            // sample kept inside the shown span.
            Assert.Equal(797, (int)Get(f, "lastpoint") - (int)Get(f, "firstpoint"));
            Assert.InRange(TdrValue.CurPos, (int)Get(f, "firstpoint"), (int)Get(f, "lastpoint"));
            Assert.InRange(TdrValue.PixStep, 0.80f, 0.81f);
            Assert.True(Valid(f));
            // The sequence number is unchanged, so zooming redraws the stored samples without
            // sending a new command.
            Assert.Equal(sn, ((CommonForm.tdrcmdstruct)Get(f, "TdrCmd")).sn);
        });
    }

    [Fact]
    public void FarEndJoinedByTheRemoteUnitReflectsInverted()
    {
        Line("length = 850", "farend = ab", "tdr_faults =");
        Job("bmb1", f =>
        {
            Measure(f);
            short[] d = Trace(f);
            Assert.InRange(Edge(d, 100), At(850) - 3, At(850) + 6);
            Assert.True(d[Edge(d, 100)] < 0);
        });
    }

    [Fact]
    public void PulseStaysWithinWhatTheRangeAllows()
    {
        Line("length = 850", "farend = open", "tdr_faults =");
        Job("bmb1", f =>
        {
            // 600 ns is the longest pulse at 1600 m; going down to 160 m brings it to 60 ns.
            Press(f, "PulseButton");
            while (Ctl(f, "ArrowUpButton").Enabled) Press(f, "ArrowUpButton");
            // The up arrow is pressed until it is disabled, which leaves the longest pulse allowed
            // at 1600 m.
            Assert.Equal("600 ns", Text(f, "pulseLabel"));
            Press(f, "RangeButton");
            for (int i = 0; i < 3; i++) Press(f, "ArrowDownButton");
            Assert.Equal("160 m", Text(f, "rangeLabel"));
            Assert.Equal("60 ns", Text(f, "pulseLabel"));
        });
    }
}
