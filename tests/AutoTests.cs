using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorroDor;
using Xunit;

// The automatic line tests: setup screen, AutomaticTest run against the
// device stand-in's master/slave answers (cmd 11), result screens, save and reopen.
public class AutoTests : IDisposable
{
    [DllImport("meas")]
    static extern void measinit(int flag, byte[] buf);

    // for the TI tests' bridge screens
    readonly IDisposable cal = Robot.BridgeCalibrated();

    public void Dispose()
    {
        cal.Dispose();
    }

    static AutoTests()
    {
        var.AppPath = Path.GetDirectoryName(typeof(var).Assembly.Location);
        txt.ReadStrings();
    }

    // The simulated line: line.txt with some "key = value" lines replaced (none: line.txt as it is).
    static void Line(params string[] keys)
    {
        string path = Path.Combine(var.AppPath, "line_auto.txt");
        if (keys.Length == 0)
        {
            Environment.SetEnvironmentVariable("MEAS_LINE", null);
            File.Delete(path);
        }
        else
        {
            List<string> lines = File.ReadAllLines(Path.Combine(var.AppPath, "line.txt")).ToList();
            foreach (string k in keys)
            {
                string name = k.Split('=')[0].Trim();
                int i = lines.FindIndex(l => l.Split('=')[0].Trim() == name);
                if (i >= 0) lines[i] = k; else lines.Add(k);
            }
            File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable("MEAS_LINE", path);
        }
        measinit(1, System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0"));
        var.setup_statusstr();
        new GetStatusForm().Dispose();
    }

    // Runs start (which opens modal forms) while a timer shows every new topmost form to step;
    // step returns true when the whole run is done. Forms left open at the end are closed.
    static List<string> Drive(Action start, Func<Form, bool> step, int seconds = 60)
    {
        // Messages still posted to screens closed earlier are handled first, so that none of them
        // takes this run's answers off the device queue.
        for (int i = 0; i < 10; i++) Application.DoEvents();
        List<string> seen = new List<string>();
        HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
        DateTime end = DateTime.Now.AddSeconds(seconds);
        bool done = false;
        Exception error = null;
        Timer t = new Timer();
        t.Interval = 50;
        t.Tick += delegate
        {
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => !before.Contains(f) && f.Visible);
            if (top == null) return;
            if (!seen.Contains(top.GetType().Name)) seen.Add(top.GetType().Name);
            // A step that fails (a box it does not expect) ends the run and fails the test.
            bool last = done || DateTime.Now > end;
            try { last = last || step(top); }
            catch (Exception e) { error = error ?? e; last = true; }
            if (last)
            {
                done = true;
                Control[] esc = top.Controls.Find("escbutton", false);
                if (esc.Length > 0) Press(top, (Button)esc[0]);
                else top.Close();
            }
        };
        t.Start();
        try { start(); }
        finally
        {
            t.Dispose();
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f)).ToList()) f.Close();
        }
        if (error != null) throw new Exception("forms seen: " + string.Join(",", seen), error);
        Assert.True(done, "run not finished in time; forms seen: " + string.Join(",", seen));
        return seen;
    }

    static Button Key(Form f, string name)
    {
        return (Button)f.Controls.Find(name, true)[0];
    }

    // Presses a button after the timer tick returns (Mono runs no tick while one is running, and
    // the button may open a modal screen).
    static void Press(Form f, Button b)
    {
        f.BeginInvoke((MethodInvoker)delegate { b.PerformClick(); });
    }

    static readonly MethodInfo savestp = typeof(AutomaticTest).GetMethod("SaveSetupBin", BindingFlags.NonPublic | BindingFlags.Instance);
    static readonly MethodInfo saveres = typeof(AutomaticTest).GetMethod("SaveResultBin", BindingFlags.NonPublic | BindingFlags.Instance);

    // Runs an automatic test that start opens; when it is finished the result screen of step
    // button stepKey is opened and closed, the run saved as Result\<save>.res, and the test closed.
    static CommonForm.automaticresstruct Run(Action start, string stepKey, List<string> screens, string save = null, string setup = null)
    {
        CommonForm.automaticresstruct res = new CommonForm.automaticresstruct();
        bool opened = false;
        screens.AddRange(Drive(start, delegate (Form f)
        {
            if (f is UDefMore)
            {
                Press(f, Key(f, "vdslsetb0"));
                return false;
            }
            if (!(f is AutomaticTest))
            {
                Press(f, Key(f, "escbutton"));
                return false;
            }
            if (!AutoTestData.AutoResults.meas_ready) return false;
            if (opened) return true;
            res = AutoTestData.AutoResults;
            opened = true;
            if (save != null) Assert.True((bool)saveres.Invoke(f, new object[] { save + ".res" }));
            if (setup != null) Assert.True((bool)savestp.Invoke(f, new object[] { "\\Setup", setup + ".stp" }));
            if (stepKey == null || !Key(f, stepKey).Enabled) return true;
            Press(f, Key(f, stepKey));
            return false;
        }));
        return res;
    }

    static CommonForm.automaticresstruct RunAdsl2Plus(List<string> screens, string save = null, string stepKey = "st1", string setup = null)
    {
        var.Init_Variables();
        var.measid = 0;
        using (AutoADSL a = new AutoADSL(6))
        {
            a.Show();
            return Run(delegate { Key(a, "adslsetb0").PerformClick(); }, stepKey, screens, save, setup);
        }
    }

    static string Quals(CommonForm.automaticresstruct r)
    {
        return string.Format("loss {0} noise {1} imp {2} rl {3} bal {4} next {5} fext {6} sn {7} {8}/{9}", r.loss_qualification, r.noise_qualification,
            r.imped_qualification, r.retloss_qualification, r.balance_qualification, r.next_qualification, r.fext_qualification, r.sn_qualification, r.bitratedown, r.bitrateup);
    }

    static readonly string[] ShortLine = { "length = 300", "r_a = 32.5", "r_b = 32.6", "c_ab = 15" };
    static readonly string[] LongLine = { "length = 4000", "r_a = 434", "r_b = 435", "c_ab = 180" };

    [Fact]
    public void Adsl2PlusMasterRunsToResultScreensWithRatesFollowingTheLineSavesAndReopens()
    {
        List<string> screens = new List<string>();
        string file = Path.Combine(var.AppPath, "Result", "autotest_adsl.res");
        try
        {
            Line(ShortLine);
            CommonForm.automaticresstruct shortline = RunAdsl2Plus(screens, "autotest_adsl");
            Line(LongLine);
            CommonForm.automaticresstruct longline = RunAdsl2Plus(screens);
            Assert.Contains("AutomaticTest", screens);
            Assert.Contains("LossResult", screens);
            Assert.True(shortline.slave_is_present && shortline.loss_ready && shortline.noise_slavesideready && shortline.sn_ready);
            Assert.True(longline.ARLoss[20] > shortline.ARLoss[20]);
            Assert.True(longline.bitratedown < shortline.bitratedown);
            Assert.True(shortline.meas_qualification, Quals(shortline));
            Assert.False(longline.meas_qualification);
            Assert.False(longline.loss_qualification);

            // Store: the saved result reopens in the test screen with the saved values.
            Assert.True(File.Exists(file));
            var.measid = 111;
            var.dir_type = 0;
            var.dir_filename = "autotest_adsl";
            CommonForm.automaticresstruct back = new CommonForm.automaticresstruct();
            bool shown = false;
            Drive(delegate { FFiles.openform(111); }, delegate (Form f)
            {
                back = AutoTestData.AutoResults;
                shown = f is AutomaticTest && Key(f, "st1").Enabled;
                return true;
            });
            Assert.True(shown);
            Assert.Equal(shortline.bitratedown, back.bitratedown);
            Assert.Equal(shortline.ARLoss[20], back.ARLoss[20]);
        }
        finally
        {
            Line();
            File.Delete(file);
            var.Init_Variables();
        }
    }

    // Opens setup screen a, shown, runs its test with enter and returns the results.
    static CommonForm.automaticresstruct RunSetup(Func<Form> setup, string enter, string stepKey, List<string> screens, string save = null)
    {
        var.measid = 0;
        using (Form a = setup())
        {
            a.Show();
            return Run(delegate { Key(a, enter).PerformClick(); }, stepKey, screens, save);
        }
    }

    // Runs the test that setup's key enter opens, then opens the result screen of every step in turn:
    // graphs gets each screen's name, with " graph" when it draws its graph. save: Result\<save>.res.
    static CommonForm.automaticresstruct RunEveryStep(Func<Form> setup, string enter, List<string> graphs, string save = null)
    {
        CommonForm.automaticresstruct res = new CommonForm.automaticresstruct();
        int next = 0;
        var.measid = 0;
        using (Form a = setup())
        {
            a.Show();
            Drive(delegate { Key(a, enter).PerformClick(); }, delegate (Form f)
            {
                if (!(f is AutomaticTest))
                {
                    graphs.Add(f.GetType().Name + (f.Controls.Contains(MeasForm.gresb) ? " graph" : ""));
                    Press(f, Key(f, "escbutton"));
                    return false;
                }
                if (!AutoTestData.AutoResults.meas_ready) return false;
                if (next == 0)
                {
                    res = AutoTestData.AutoResults;
                    if (save != null) Assert.True((bool)saveres.Invoke(f, new object[] { save + ".res" }));
                }
                Control[] b = f.Controls.Find("st" + next++, true);
                if (b.Length == 0) return true;
                Press(f, (Button)b[0]);
                return false;
            });
        }
        return res;
    }

    [Fact]
    public void VdslShdslAndSystemIndependentMasterTestsRunToTheirResultScreens()
    {
        List<string> screens = new List<string>();
        try
        {
            var.Init_Variables();
            Line(ShortLine);
            // VDSL with no setup stored, the gauge as the program starts it: its defaults start from the default gauge.
            File.Delete(Path.Combine(var.AppPath, "Stp", FFiles.GetShortName(111) + ".stp"));
            AutoTestData.AutomaticSetup.GaugeX100 = 0;
            CommonForm.automaticresstruct v = RunSetup(() => new AutoVDSL(14), "vdslsetb0", "st2", screens);
            Assert.Equal(Const.DefaultGaugeX100, AutoTestData.AutomaticSetup.GaugeX100);
            Assert.True(v.slave_is_present && v.noise_ready && v.noise_slavesideready && v.fext_ready && v.sn_ready);
            Assert.True(v.bitratedown > 0 && v.bitrateup > 0);
            // SHDSL with no setup stored, the gauge as the program starts it.
            File.Delete(Path.Combine(var.AppPath, "Stp", FFiles.GetShortName(111) + ".stp"));
            AutoTestData.AutomaticSetup.GaugeX100 = 0;
            CommonForm.automaticresstruct h = RunSetup(() => new AutoHDSL(7), "hdslsetb0", "st3", screens);
            Assert.True(h.imped_ready && h.loss_ready && !h.sn_ready);
            Assert.InRange(h.ARImp_atC[0], 800, 3000);
            // It starts from the default gauge, and the short line passes its loss limits.
            Assert.Equal(Const.DefaultGaugeX100, AutoTestData.AutomaticSetup.GaugeX100);
            Assert.True(h.loss_qualification, Quals(h));
            // HDSL (580 kHz): the loss sweep reaches the system's top frequency.
            CommonForm.automaticresstruct h8 = RunSetup(() => new AutoHDSL(8), "hdslsetb0", "st1", screens);
            Assert.True(h8.loss_ready);
            Assert.InRange(AutoTestData.longn0 + (AutoTestData.longnn - 1) * AutoTestData.longns, AutoTestData.t.maxfreq, AutoTestData.t.maxfreq + AutoTestData.longns - 1);
            CommonForm.automaticresstruct si = RunSetup(() => new AutoSysIndep(), "sitenter", "st5", screens);
            Assert.True(si.loss_ready && si.balance_ready && si.meas_ready);
            Assert.Contains("NoiseResult", screens);
            Assert.Contains("ImpResult", screens);
            Assert.Contains("BalanceResult", screens);
        }
        finally { Line(); var.Init_Variables(); }
    }

    [Fact]
    public void EselGivesTheLossAtOneMegahertzGrowingWithLength()
    {
        List<string> screens = new List<string>();
        try
        {
            var.Init_Variables();
            int[] esel = new int[2];
            string[][] lines = { ShortLine, LongLine };
            for (int i = 0; i < 2; i++)
            {
                Line(lines[i]);
                CommonForm.automaticresstruct r = Run(delegate { new AutoESEL(13).Dispose(); }, "st1", screens, "autotest_esel");
                Assert.True(r.loss_ready && r.slave_is_present);
                esel[i] = r.eseldb;
                Assert.Equal(r.ARLoss[23] / 100, r.eseldb);
            }
            Assert.Contains("LossResult", screens);
            Assert.InRange(esel[0], 2, 6);
            Assert.InRange(esel[1], 35, 60);
            // The stored result reopens with no Parameters key: AutoParameter has no ESEL page.
            var.dir_type = 0;
            var.dir_filename = "autotest_esel";
            AutoTestData.lsl = 0;
            using (AutomaticTest a = new AutomaticTest())
                Assert.False(Key(a, "fb1").Enabled);
            // Its report is built without the parameter page too.
            var.setupdocument_load();
            var.doctype.CsvType = true;
            new TransferCommonMenu(false).CreateFile("autotest_esel.csv");
            Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), "autotest_esel.csv")));
        }
        finally { Line(); File.Delete(Path.Combine(var.AppPath, "Result", "autotest_esel.res")); var.doctype = new var.DocType(); var.dir_type = 1; var.Init_Variables(); }
    }

    [Fact]
    public void VoiceCircuitTestMeasuresAgainst1020HzAndOpensItsResultScreens()
    {
        List<string> screens = new List<string>();
        try
        {
            var.Init_Variables();
            Line(ShortLine);
            CommonForm.automaticresstruct r = RunSetup(() => new AutoVoiceFr(), "voicefrb0", "st7", screens);
            Assert.True(r.loss1ref_ready && r.loss_ready && r.noisepsopho_ready && r.totaldistorsion_ready && r.groupdelay_ready && r.jitterfreq_ready && r.eventcounter_ready);
            Assert.Equal(-1000 - r.vfLossRefM, r.vfJLevelM);
            Assert.True(r.vfTDCondiToneM - r.vfTDPsophNoiseM > 5000);
            // The noise step keeps the spectrum its graph draws (-140 dBm/Hz in 20 Hz bins) and the weighted sum.
            Assert.InRange(r.ARNoise_atC[100], -12750, -12650);
            Assert.Equal(r.vfTDPsophNoiseM, r.vfNoiseM);
            Assert.True(r.meas_qualification, Quals(r));
            // 1.2 km of 0.4 mm pair: about 1.8 dB at 1020 Hz, the sweep stored against it; its
            // 260 ohm loop in series with the far end's 600 ohm is outside the circuit's impedance limits.
            Line();
            CommonForm.automaticresstruct l = RunSetup(() => new AutoVoiceFr(), "voicefrb0", "st2", screens);
            Assert.InRange(l.vfLossRefM, 150, 250);
            Assert.True(l.vfLossRefM > r.vfLossRefM);
            Assert.InRange(l.ARLoss[4], -50, 50);
            Assert.True(l.imped_ready && !l.imped_qualification && !l.meas_qualification);
            // Interruptions and impulses on the line are counted; over the circuit's counts the test fails.
            Line(ShortLine.Concat(new[] { "breaks = 5 200, 30 500", "imp_rate = 2" }).ToArray());
            CommonForm.automaticresstruct e = RunSetup(() => new AutoVoiceFr(), "voicefrb0", "st10", screens);
            Assert.Equal(2, e.AREvent_atC[3]);
            Assert.Equal(30, e.AREvent_atC[4]);
            Assert.True(!e.eventcounter_qualification && e.imped_qualification && !e.meas_qualification);
            Assert.Contains("EventCountResult", screens);
            Assert.Contains("TotDistResult", screens);
            Assert.Contains("LossResult", screens);
        }
        finally { Line(); var.Init_Variables(); }
    }

    [Fact]
    public void SingleEndedTestsStayBehindTheSeltOptionAndMeasureWithoutTheFarEnd()
    {
        List<string> screens = new List<string>();
        try
        {
            var.Init_Variables();
            Line();
            using (MainM m = new MainM())
                Assert.NotEmpty(m.Controls.Find("pic12s", true));
            var.options.Selt = true;
            using (MainM m = new MainM())
                Assert.Empty(m.Controls.Find("pic12s", true));
            var.options.Selt = false;
            // ADSL2+ single-ended and the TI SELT profiles IT-VDSL 17 and SHDSL TC-PAM32: no slave
            // check, no FEXT, and the screen of every step draws its graph.
            CommonForm.automaticresstruct a = RunSetup(() => new AutoADSL(106), "adslsetb0", "st0", screens);
            List<string> graphs = new List<string>();
            CommonForm.automaticresstruct v = RunEveryStep(() => new AutoVDSL(232), "vdslsetb0", graphs);
            CommonForm.automaticresstruct h = RunEveryStep(() => new AutoHDSL(238), "hdslsetb0", graphs, "autotest_selt");
            foreach (CommonForm.automaticresstruct r in new[] { a, v, h })
            {
                Assert.True(r.meas_ready && r.loss_ready && r.noise_ready && r.imped_ready && r.next_ready);
                Assert.False(r.slave_is_present || r.fext_ready || r.noise_slavesideready || r.sn_ready);
            }
            // With the far end open, 1.2 km of pair (19 dB there and back at 142 kHz) looks like its own 80-160 ohm.
            Assert.InRange(a.ARImp_atC[0], 800, 1600);
            Assert.True(graphs.Contains("ImpResult graph") && graphs.Contains("NextResult graph"), string.Join(",", graphs));
            Assert.Empty(graphs.Where(n => !n.EndsWith(" graph")));
            // The noise screen's list holds the noise measured at the central end.
            string list = null;
            Drive(delegate { using (NoiseResult n = new NoiseResult(1)) { n.Show(); Key(n, "fb2").PerformClick(); } }, delegate (Form f)
            {
                list = string.Join("|", f.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text));
                return true;
            });
            Assert.StartsWith("-140.0|-140.0", list);
            // The loss screen's list, from the list type the program starts with, runs over the graph's frequencies.
            typeof(LossResult).GetField("reslstmode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 21);
            Drive(delegate { using (LossResult l = new LossResult(1)) { l.Show(); Key(l, "fb2").PerformClick(); } }, delegate (Form f)
            {
                list = string.Join("|", f.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + " " + i.SubItems[3].Text));
                return true;
            });
            string first = string.Format("{0:0.000} {1:0.0}", AutoTestData.longn0 / 1000f, h.ARLoss[0] / 100f);
            string last = string.Format("{0:0.000} {1:0.0}", (AutoTestData.longn0 + (AutoTestData.longnn - 1) * AutoTestData.longns) / 1000f, h.ARLoss[AutoTestData.longnn - 1] / 100f);
            Assert.True(list.StartsWith(first + "|") && list.EndsWith("|" + last), list);
            // A reference frequency that draws no calculated curve leaves the loss screen as it is.
            AutoTestData.AutomaticSetup.motoresetup.fref = 40;
            try { using (LossResult l = new LossResult(1)) l.Show(); }
            finally { AutoTestData.AutomaticSetup.motoresetup.fref = 0; }
            // The stored result's PDF and CSV reports build; the first after the live screens lists the
            // setups, the loss at the graph's frequencies and the noise under the central end.
            foreach (string ext in new[] { ".csv", ".pdf" })
            {
                var.setupdocument_load();
                new TransferCommonMenu(false).CreateFile("autotest_selt" + ext);
                Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), "autotest_selt" + ext)), ext);
            }
            string csv = File.ReadAllText(Path.Combine(Path.GetTempPath(), "autotest_selt.csv"), System.Text.Encoding.Unicode);
            Assert.Matches(@"---- Setups ----\s+System: \t \tSHDSL\s+TC-PAM32[^-]+Line code", csv);
            Assert.Matches(@"Noise\t \t \tAt central end\t[^-]+\t-140\.0\t", csv);
            Assert.Contains(first.Replace(" ", "\t \t \t"), csv);
            Assert.Contains(last.Replace(" ", "\t \t \t"), csv);
        }
        finally { Line(); File.Delete(Path.Combine(var.AppPath, "Result", "autotest_selt.res")); var.Init_Variables(); }
    }

    class Receiver : CommonForm
    {
        public int n;
        public IntPtr Hwnd { get { return MsgWin.Hwnd; } }
        public override void RespondToMessage2(int wparam, int lparam) { n++; }
    }

    [Fact]
    public void TiExistingNetworkNextMeasuresTheChosenSystemAndReportsBack()
    {
        try
        {
            var.Init_Variables();
            Line();
            new AutoTestData().Dispose();
            using (Receiver rec = new Receiver())
            using (TINext t = new TINext())
            {
                var.measid = 141;
                AutoTestData.AutomaticSetup.vmmode = 267;
                t.RemStart(rec.Hwnd);
                for (int i = 0; i < 100 && rec.n == 0; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
                Assert.Equal(1, rec.n);
                Assert.True(AutoTestData.AutoResults.next_ready && AutoTestData.AutoResults.next_qualification);
                // NEXT loss falls with frequency.
                Assert.True(AutoTestData.AutoResults.ARNext_atC[0] > AutoTestData.AutoResults.ARNext_atC[AutoTestData.shortnn - 1]);
                for (int i = 0; i < 10; i++) Application.DoEvents();
            }
        }
        finally { Line(); var.Init_Variables(); }
    }

    [Fact]
    public void VerdictFollowsTheFarEndTheNoiseAndTheLimits()
    {
        List<string> screens = new List<string>();
        try
        {
            // No far end (open pair): the slave does not answer, the two-ended steps are left out.
            Line("fault = open");
            CommonForm.automaticresstruct open = RunAdsl2Plus(screens, null, "st2");
            Assert.False(open.slave_is_present || open.loss_ready || open.fext_ready || open.sn_ready);
            Assert.True(open.noise_ready && open.imped_ready && open.meas_ready);
            // Noise eats the bit rate: a short line that passes in quiet fails the rate in noise.
            Line(ShortLine.Concat(new[] { "noise = -90" }).ToArray());
            CommonForm.automaticresstruct noisy = RunAdsl2Plus(screens);
            Assert.True(noisy.loss_qualification && !noisy.sn_qualification && !noisy.meas_qualification, Quals(noisy));
            // Crosstalk below the NEXT limit fails that step only.
            Line(ShortLine.Concat(new[] { "next = 40" }).ToArray());
            CommonForm.automaticresstruct next = RunAdsl2Plus(screens);
            Assert.True(!next.next_qualification && next.loss_qualification && next.sn_qualification && !next.meas_qualification, Quals(next));
        }
        finally { Line(); var.Init_Variables(); }
    }

    [Fact]
    public void UserParameterSetRunsFromItsStoredSetup()
    {
        List<string> screens = new List<string>();
        string set = Path.Combine(var.AppPath, "Setup", "autotest_set.stp"), stp = Path.Combine(var.AppPath, "Stp", "autot.stp");
        string keep = File.Exists(stp) ? File.ReadAllText(stp) : null;
        try
        {
            Line(ShortLine);
            CommonForm.automaticresstruct first = RunAdsl2Plus(screens, null, "st1", "autotest_set");
            Assert.True(File.Exists(set));
            // The store menu copies the chosen set to Stp and opens the test.
            Directory.CreateDirectory(Path.GetDirectoryName(stp));
            File.Copy(set, stp, true);
            var.Init_Variables();
            new AutoTestData().Dispose();
            var.measid = 111;
            var.dir_type = 1;
            CommonForm.automaticresstruct r = Run(delegate { FFiles.openform(111); }, "st2", screens);
            Assert.Contains("UDefMore", screens);
            Assert.Equal(6, AutoTestData.AutomaticSetup.vmmode);
            Assert.True(r.sn_ready && r.meas_qualification);
            Assert.Equal(first.bitratedown, r.bitratedown);
        }
        finally
        {
            Line();
            File.Delete(set);
            if (keep != null) File.WriteAllText(stp, keep); else File.Delete(stp);
            var.Init_Variables();
        }
    }

    [Fact]
    public void SlaveWaitsForTheMasterAndEscStopsIt()
    {
        var.Init_Variables();
        Line();
        using (AutoSlaveMenu s = new AutoSlaveMenu())
        {
            s.Show();
            Key(s, "b0").PerformClick();
            Label state = (Label)s.Controls.Find("l2", true)[0];
            for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            Assert.Equal(txt.GetText(txt.WAITINGSTR), state.Text);
            Assert.False(Key(s, "b1").Visible);
            Key(s, "fb1").PerformClick();
            Assert.Equal(DialogResult.Cancel, s.DialogResult);
        }
        // A master at the far end measuring 0.8 s: each state of its course shows, its talk request
        // opens the telephone, and after the talk it ends with the slave waiting again.
        Line("master = 0.8");
        using (AutoSlaveMenu s = new AutoSlaveMenu())
        {
            s.Show();
            List<string> seen = new List<string>();
            Timer talk = new Timer { Interval = 30 };
            talk.Tick += delegate
            {
                MSTelephone t = Application.OpenForms.OfType<MSTelephone>().FirstOrDefault(f => f.Visible);
                if (t != null) { seen.Add("talk"); t.DialogResult = DialogResult.Cancel; }
            };
            talk.Start();
            Key(s, "b0").PerformClick();
            Label state = (Label)s.Controls.Find("l2", true)[0], hook = (Label)s.Controls.Find("l3", true)[0];
            for (int i = 0; i < 300 && !(seen.Contains("talk") && state.Text == txt.GetText(txt.WAITINGSTR)); i++)
            {
                string now = state.Text + "|" + hook.Text.Trim();
                if (seen.LastOrDefault() != now) seen.Add(now);
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            talk.Dispose();
            string m = txt.GetText(txt.MEASUREMENTSSTR), on = txt.GetText(txt.ONHOOK_STATESTR);
            Assert.Equal(new[] { txt.GetText(txt.WAITINGSTR) + "|", m + "|", m + "|" + on, m + "|" + txt.GetText(txt.OFFHOOK_STATESTR), "talk" },
                seen.Distinct().Take(5));
            Assert.Equal(txt.GetText(txt.WAITINGSTR) + "|" + on, state.Text + "|" + hook.Text);
            Key(s, "fb1").PerformClick();
        }
        Line();
    }

    [Fact]
    public void GFastTestRunsOnlyOnTheGFastModel()
    {
        List<string> screens = new List<string>();
        try
        {
            var.Init_Variables();
            Line(ShortLine);
            Assert.False(var.options.GFast);
            // The G.fast model's menu offers it (AutoVDSL 15); run here with the option set for this test only.
            var.options.GFast = true;
            CommonForm.automaticresstruct g = RunSetup(() => new AutoVDSL(15), "vdslsetb0", "st1", screens);
            Assert.True(g.slave_is_present && g.loss_ready && g.sn_ready);
            // 300 m at 106 MHz: tens of dB, and a rate of hundreds of Mbit/s.
            Assert.InRange(g.ARLoss[g.ARLoss.Length / 4], 1000, 8000);
            Assert.True(g.bitratedown > 100000, Quals(g));
        }
        finally { var.options.GFast = false; Line(); var.Init_Variables(); }
    }

    // Presses the key the table names for each screen type once a screen of that type is on top
    // (each entry once); the automatic test is left once its results are in.
    static List<string> Menu(Action start, params object[] keys)
    {
        int next = 0;
        List<string> seen = Drive(start, delegate (Form f)
        {
            if (f is AutomaticTest)
            {
                if (!AutoTestData.AutoResults.meas_ready) return false;
                Results.Add(AutoTestData.AutoResults);
                Systems.Add(AutoTestData.AutomaticSetup.vmmode);
                Press(f, Key(f, "escbutton"));
                return false;
            }
            if (f is MesBox)
            {
                // The save warning on leaving the test: no.
                Press(f, f.Controls.OfType<Button>().First(b => b.Text == txt.GetText(txt.NOSTR)));
                return false;
            }
            if (next < keys.Length && f.GetType() == (Type)keys[next])
            {
                // The last screen named is where the run ends.
                if (next == keys.Length - 1) return true;
                Press(f, Key(f, (string)keys[next + 1]));
                next += 2;
            }
            return false;
        }, 20);
        return seen;
    }

    static List<CommonForm.automaticresstruct> Results = new List<CommonForm.automaticresstruct>();
    static List<int> Systems = new List<int>();

    [Fact]
    public void DtSystemsRunFromTheDtMenuToTheirResults()
    {
        try
        {
            var.Init_Variables();
            // The DT button is there only on a device whose local system is DT.
            Line(ShortLine);
            using (AutoMasterMenu m = new AutoMasterMenu())
                Assert.Empty(m.Controls.Find("b3", true));
            Line(ShortLine.Concat(new[] { "localsystem = 1" }).ToArray());
            Assert.Equal(var.LocalSystemsType.DT, var.options.LocalSystems);
            Results.Clear();
            Systems.Clear();
            List<string> screens;
            using (AutoMasterMenu m = new AutoMasterMenu())
            {
                m.Show();
                screens = Menu(delegate { Key(m, "b3").PerformClick(); }, typeof(DTSystems), "b1", typeof(AutoVDSL), "vdslsetb0",
                    typeof(DTSystems), "b0", typeof(AutoADSL), "adslsetb0", typeof(DTSystems));
            }
            // VDSL2 (33) and DT system 3 (ADSL2+ over ISDN, 25) on 300 m reach their DT rates.
            Assert.Equal(new[] { "DTSystems", "AutoVDSL", "AutomaticTest" }, screens.Take(3));
            Assert.Equal(new[] { 33, 25 }, Systems);
            foreach (CommonForm.automaticresstruct r in Results)
                Assert.True(r.slave_is_present && r.sn_ready && r.sn_qualification && r.loss_qualification, Quals(r));
            Assert.True(Results[0].bitratedown >= 50000 && Results[0].bitrateup >= 10000, Quals(Results[0]));
            Assert.True(Results[1].bitratedown < Results[0].bitratedown);
        }
        finally { Line(); var.Init_Variables(); }
    }

    static void Call(Form f, string handler)
    {
        MethodInfo m = f.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
        f.BeginInvoke((MethodInvoker)delegate { m.Invoke(f, new object[] { null, EventArgs.Empty }); });
    }

    // The insulation steps wait 6 s for the line to charge before each reading; the test lets that
    // wait end at once.
    internal static void FastCharge(object bridge)
    {
        if (bridge == null) return;
        Timer delay = (Timer)typeof(MeasForm).GetField("Delay", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bridge);
        if (delay.Enabled && delay.Interval > 1) delay.Interval = 1;
    }

    [Fact]
    public void TiExistingNetworkAutomaticTestRunsAllItsStepsToTheVerdict()
    {
        if (var.bmbimglist == null) MainForm.LoadBMBImages();
        string file = Path.Combine(var.AppPath, "Result", "autotest_ti.res");
        string shown = null, back = null, none = null;
        var.tlcalstruct tlCal = var.TlCal;
        try
        {
            var.Init_Variables();
            var.TlCal = new var.tlcalstruct();   // read without test-lead correction
            Line(ShortLine);
            List<string> screens;
            using (TIAllinOneMenu m = new TIAllinOneMenu())
            {
                m.Show();
                int stage = 0;
                // Automatic (resistance, insulation, NEXT) for ADSL2+, the far end closed by the ELC30.
                screens = Drive(delegate { Key(m, "b0").PerformClick(); }, delegate (Form f)
                {
                    if (f is TIExistingStart && stage == 0)
                    {
                        // Start with no test chosen: the message shows in a label sized to it.
                        Key(f, "startstopbutton").PerformClick();
                        Label info = (Label)Robot.Get(f, "info");
                        if (info.Size == (System.Drawing.Size)typeof(CommonForm).GetMethod("LabelSize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { info.Text, info.Font })) none = info.Text;
                        Call(f, "bmbutton3_Click"); Press(f, Key(f, "fb3")); stage = 1;
                    }
                    else if (f is TINextMenu) Press(f, Key(f, "b3"));
                    else if (f is TIExistingStart && stage == 1) { Press(f, Key(f, "startstopbutton")); stage = 2; }
                    else if (f is TIExistingMeas && !Key(f, "savebutton").Visible)
                    {
                        foreach (string q in new[] { "qka", "qka2" })
                            FastCharge(typeof(TI).GetField(q, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
                    }
                    else if (f is TIExistingMeas && stage == 2)
                    {
                        shown = string.Join("|", f.Controls.OfType<Label>().Select(l => l.Text));
                        Assert.True((bool)typeof(TI).GetMethod("SaveResultBin", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { "autotest_ti.res" }));
                        Press(f, Key(f, "fb6"));
                        stage = 3;
                    }
                    else if (f is TIExistingParam) Press(f, Key(f, "escbutton"));
                    else if (f is TIExistingMeas && stage == 3) return true;
                    else if (f is MesBox) Press(f, f.Controls.OfType<Button>().First(b => b.Text == txt.GetText(txt.NOSTR)));
                    return false;
                }, 20);
            }
            Assert.Contains("TIExistingParam", screens);
            Assert.Equal(txt.GetText(txt.NOFUNCTIONSTR), none);
            Assert.True(shown != null, string.Join(",", screens));
            Assert.Contains("|= 65.1 Ω|RL|", shown);
            Assert.Contains("|= ADSL2+ |NEXT|", shown);
            Assert.Contains("|Qualification|" + txt.GetText(txt.PASSSTR) + "|", shown);
            Assert.True(TI.BRMres.qualif && AutoTestData.AutoResults.next_ready && AutoTestData.AutoResults.next_qualification);
            // Store: the result reopens in the TI result view.
            var.measid = 142;
            var.dir_type = 0;
            var.dir_filename = "autotest_ti";
            Drive(delegate { FFiles.openform(142); }, delegate (Form f)
            {
                back = string.Join("|", f.Controls.OfType<Label>().Select(l => l.Text));
                return true;
            });
            Assert.Contains("|= 65.1 Ω|RL|", back);
            Assert.Contains("|= ADSL2+ |NEXT|", back);
        }
        finally { Line(); File.Delete(file); var.Init_Variables(); var.TlCal = tlCal; }
    }

    // The report builder writes a stored result through the test screen opened with dir_type 2:
    // every ready result screen adds its rows (and, with graphics, its picture), then the report is built.
    [Fact]
    public void StoredAutomaticResultGoesIntoCsvAndHtmlReports()
    {
        Assert.True(Path.GetTempPath().TrimEnd('/') != "/tmp", "set TMPDIR to a private folder: the program empties its temp folder");
        List<string> screens = new List<string>();
        string file = Path.Combine(var.AppPath, "Result", "autotest_rep.res");
        try
        {
            Line(ShortLine);
            CommonForm.automaticresstruct r = RunAdsl2Plus(screens, "autotest_rep");
            Dictionary<string, string> rep = new Dictionary<string, string>();
            foreach (string ext in new[] { ".csv", ".html" })
            {
                var.setupdocument_load();
                var.setupdocument.Graphics = ext == ".html";
                // The formats chosen on the result transfer menu.
                var.doctype.PdfType = var.doctype.HtmlType = var.doctype.CsvType = true;
                new TransferCommonMenu(false).CreateFile("autotest_rep" + ext);
                string f = Path.Combine(Path.GetTempPath(), "autotest_rep" + ext);
                Assert.True(File.Exists(f), f);
                rep[ext] = File.ReadAllText(f, ext == ".csv" ? System.Text.Encoding.Unicode : System.Text.Encoding.UTF8);
                Assert.Empty(Application.OpenForms.OfType<AutomaticTest>());
                Assert.Empty(Application.OpenForms.OfType<AutoParameter>());   // its parameter page is closed too
            }
            // Every step's list, each point with its frequency and tone, the rates and the verdict.
            string csv = rep[".csv"];
            foreach (string step in new[] { "Loss", "Noise", "Impedance", "Return loss", "Balance", "NEXT", "FEXT", "Signal/noise ratio" })
                Assert.Contains("\n" + step + "\t", csv);
            Assert.Contains(string.Format("0.142\t( 33 )\t \t{0:0.0}\t \t \r\n", r.ARLoss[0] / 100f), csv);
            Assert.Contains(string.Format("0.142\t( 33 )\t \t{0:0.0}\t \t{1:0.0}\r\n", r.ARNoise_atR[0] / 100f, r.ARNoise_atC[0] / 100f), csv);
            Assert.Contains("\t" + r.bitratedown + "\t", csv);
            Assert.Contains("Qualification\tPass", csv);
            // The HTML report carries a picture of each result screen.
            Assert.True(System.Text.RegularExpressions.Regex.Matches(rep[".html"], "<img src=\"data:image/png").Count >= 8);
            Assert.Contains(string.Format(">{0:0.0}<", r.ARLoss[0] / 100f), rep[".html"]);
        }
        finally
        {
            Line();
            File.Delete(file);
            var.doctype = new var.DocType();
            var.dir_type = 1;
            var.Init_Variables();
        }
    }

    [Fact]
    public void VdslShdslVoiceAndSystemIndependentResultsSaveAndReopen()
    {
        List<string> screens = new List<string>();
        string[] names = { "autotest_v", "autotest_h", "autotest_vf", "autotest_si" };
        try
        {
            var.Init_Variables();
            Line(ShortLine);
            CommonForm.automaticresstruct[] runs = {
                RunSetup(() => new AutoVDSL(14), "vdslsetb0", null, screens, names[0]),
                RunSetup(() => new AutoHDSL(7), "hdslsetb0", null, screens, names[1]),
                RunSetup(() => new AutoVoiceFr(), "voicefrb0", null, screens, names[2]),
                RunSetup(() => new AutoSysIndep(), "sitenter", null, screens, names[3]) };
            // Store, results: each is chosen in the list and opened in the test screen, which
            // shows the saved verdicts and opens the saved curves.
            Dictionary<string, string> shown = new Dictionary<string, string>();
            Dictionary<string, CommonForm.automaticresstruct> back = new Dictionary<string, CommonForm.automaticresstruct>();
            int next = 0;
            List<string> seen;
            using (StoreMenu m = new StoreMenu(Const.NO_SPECIAL))
            {
                m.StoreMenuInit();
                m.Show();
                seen = Drive(delegate { Key(m, "dirbutton0").PerformClick(); }, delegate (Form f)
                {
                    if (f is StoreCommonMenu)
                    {
                        if (next == names.Length) return true;
                        StoreCommonMenu c = (StoreCommonMenu)f;
                        int i = Array.FindIndex(c.Entry, e => e.Name == names[next]);
                        Assert.InRange(i, 0, 9);
                        Press(f, Key(f, "dirbutton" + i));
                        Press(f, Key(f, "startstopbutton"));
                    }
                    else if (f is AutomaticTest && !shown.ContainsKey(names[next]))
                    {
                        shown[names[next]] = string.Join("|", f.Controls.OfType<Control>().Where(c => c.Enabled && c.Name.StartsWith("s")).Select(c => c.Text));
                        back[names[next]] = AutoTestData.AutoResults;
                        Press(f, Key(f, "st2"));
                    }
                    else if (f is AutomaticTest)
                    {
                        Press(f, Key(f, "escbutton"));
                        next++;
                    }
                    else Press(f, Key(f, "escbutton"));
                    return false;
                }, 20);
            }
            Assert.Equal(names.Length, shown.Count);
            for (int i = 0; i < names.Length; i++)
            {
                CommonForm.automaticresstruct b = back[names[i]];
                Assert.True(b.meas_ready && b.meas_qualification == runs[i].meas_qualification);
                Assert.Equal(runs[i].ARLoss.Take(100), b.ARLoss.Take(100));
                Assert.Equal(runs[i].ARImp_atC.Take(100), b.ARImp_atC.Take(100));
                Assert.Equal(runs[i].bitratedown, b.bitratedown);
            }
            Assert.Contains("Loss|Pass|Noise|Pass", shown[names[0]]);
            Assert.Contains("Ref. 1020 Hz|Pass|Loss|Pass|Psophometric noise|Pass", shown[names[2]]);
            Assert.Contains("LossResult", seen);
        }
        finally
        {
            Line();
            foreach (string n in names) File.Delete(Path.Combine(var.AppPath, "Result", n + ".res"));
            var.dir_type = 1;
            var.Init_Variables();
        }
    }

    // Device info of a run: the identity the device gave at start-up (cmd 9), from the line file.
    [Fact]
    public void DeviceInfoShowsTheInstrumentsIdentity()
    {
        string shown = null;
        try
        {
            var.Init_Variables();
            Line(ShortLine.Concat(new[] { "serial = 10777777", "cpucard = CPU9" }).ToArray());
            var.measid = 0;
            using (AutoADSL a = new AutoADSL(6))
            {
                a.Show();
                Drive(delegate { Key(a, "adslsetb0").PerformClick(); }, delegate (Form f)
                {
                    if (f is DevInfo)
                    {
                        shown = string.Join("|", f.Controls.OfType<Label>().Select(l => l.Text.TrimEnd('\0')));
                        return true;
                    }
                    if (f is AutomaticTest && AutoTestData.AutoResults.meas_ready) Press(f, Key(f, "fb2"));
                    if (f is MesBox) Press(f, f.Controls.OfType<Button>().First(b => b.Text == txt.GetText(txt.NOSTR)));
                    return false;
                }, 10);
            }
            Assert.Contains("|Name : TALRIVIO35|", shown);
            Assert.Contains("|sernum : 10777777|", shown);
            Assert.Contains("|cpucard : CPU9|", shown);
            Assert.Contains("|bridgecard : BR2P|", shown);
        }
        finally { Line(); var.Init_Variables(); }
    }

    static void Digits(Form f, string digits)
    {
        foreach (char c in digits) Press(f, Key(f, c.ToString()));
    }

    // The voice-frequency editor's cable page: a tap on a limit cell edits that limit's own row of
    // the table that the result screens judge by (balance row 1 stands for row 0 while no second
    // frequency is set).
    [Fact]
    public void VoiceFrequencyCableCellsEditTheirOwnLimits()
    {
        // x, y of the cell on the page and the limit row: loss max, impedance min and max, balance,
        // NEXT and FEXT.
        int[,] cells = { { 131, 80, 2 }, { 195, 80, 3 }, { 260, 80, 4 }, { 390, 103, 6 }, { 455, 80, 7 }, { 518, 80, 8 } };
        short[,] lim = null;
        int n = 0;
        bool asked = false;
        try
        {
            var.Init_Variables();
            using (AutoMasterMenu m = new AutoMasterMenu())
            {
                m.Show();
                Drive(delegate { Key(m, "fb3").PerformClick(); }, delegate (Form f)
                {
                    if (f is ParEdmenu && n == 0) { Press(f, Key(f, "b4")); Press(f, Key(f, "b1vo")); n = 1; }
                    else if (f is VFForm && n == 1) { Press(f, Key(f, "fb4")); n = 2; }
                    else if (f is VFForm && n < 8 && !asked)
                    {
                        ParEdit.picture_MouseDown(ParEdit.picturebox, new MouseEventArgs(MouseButtons.Left, 1, cells[n - 2, 0], cells[n - 2, 1], 0));
                        asked = true;
                    }
                    else if (f is SimpleInput && asked) { Press(f, Key(f, "fb3")); Digits(f, "60"); Press(f, Key(f, "fb6")); asked = false; n++; }
                    else if (f is VFForm && n == 8) { lim = (short[,])AutoTestData.t.vffreqresplim.Clone(); return true; }
                    return false;
                }, 20);
            }
            for (int i = 0; i < 6; i++)
                Assert.True(600 == lim[cells[i, 2], 0], "row " + cells[i, 2] + ": " + lim[cells[i, 2], 0]);
            Assert.Equal(-32768, lim[1, 0]);   // loss min was not touched
        }
        finally { AutoTestData.pareditmode = 0; var.Init_Variables(); }
    }

    // The parameter editor: a new set cannot be saved before its system values are set;
    // a stock set opened for modifying takes a new minimum downstream rate (the entry refuses a rate
    // outside 1..999999 kbit/s), is saved under a name, and the stored set then judges the line by it.
    [Fact]
    public void EditedParameterSetIsSavedAndJudgesTheLineByItsNewRate()
    {
        List<string> screens = new List<string>();
        string set = Path.Combine(var.AppPath, "Setup", "autotest_ed.stp"), stp = Path.Combine(var.AppPath, "Stp", "autot.stp");
        string keep = File.Exists(stp) ? File.ReadAllText(stp) : null;
        string setupFile = var.SetupFile;
        try
        {
            var.Init_Variables();
            Line(ShortLine);
            bool createSavable = true;
            string refused = null;
            using (AutoMasterMenu m = new AutoMasterMenu())
            {
                m.Show();
                // Create ADSL2+: Save stays off while the system values are unset.
                int stage = 0;
                Drive(delegate { Key(m, "fb3").PerformClick(); }, delegate (Form f)
                {
                    if (f is ParEdmenu && stage == 0) { Press(f, Key(f, "b4")); Press(f, Key(f, "b1a2p")); stage = 1; }
                    else if (f is AdslForm) { createSavable = Key(f, "savebutton").Enabled; Press(f, Key(f, "escbutton")); }
                    else if (f is ParEdmenu) return true;
                    return false;
                }, 10);
                // Modify: the menu becomes the chooser; ADSL2+ and its Enter open the set in the editor.
                stage = 0;
                Drive(delegate { Key(m, "fb3").PerformClick(); Key(m, "b1").PerformClick(); }, delegate (Form f)
                {
                    if (f is ParEdmenu) Press(f, Key(f, "b2"));
                    else if (f is AutoADSL) Press(f, Key(f, "adslsetb0"));
                    else if (f is AdslForm && stage == 0)
                    {
                        // A tap on the downstream minimum rate of the system page.
                        ParEdit.picture_MouseDown(ParEdit.picturebox, new MouseEventArgs(MouseButtons.Left, 1, 320, 30, 0));
                        stage = 1;
                    }
                    else if (f is SimpleInput && stage == 1)
                    {
                        Press(f, Key(f, "fb3"));
                        Digits(f, "0");
                        Press(f, Key(f, "fb6"));
                        stage = 2;
                    }
                    else if (f is SimpleInput && stage == 2)
                    {
                        refused = ((Label)f.Controls.Find("l2", true)[0]).Text;
                        Digits(f, "30000");
                        Press(f, Key(f, "fb6"));
                        stage = 3;
                    }
                    else if (f is AdslForm && stage == 3)
                    {
                        var.SetupFile = "autotest_ed";
                        Press(f, Key(f, "savebutton"));
                        stage = 4;
                    }
                    else if (f is Keyboard) Press(f, Key(f, "fb6"));
                    else if (f is MesBox) Press(f, f.Controls.OfType<Button>().First(b => b.Text == txt.GetText(txt.OKSTR)));
                    else if (f is AdslForm && stage == 4) return true;
                    return false;
                }, 10);
            }
            Assert.False(createSavable);
            // 0 kbit/s was cleared from the entry, which stayed open for the next try.
            Assert.Equal("", refused);
            Assert.True(File.Exists(set));
            // The stored set, run from the user sets, asks for 30 Mbit/s, more than 300 m carries.
            File.Copy(set, stp, true);
            var.Init_Variables();
            new AutoTestData().Dispose();
            var.measid = 111;
            var.dir_type = 1;
            CommonForm.automaticresstruct r = Run(delegate { FFiles.openform(111); }, null, screens);
            Assert.Equal(30000, AutoTestData.AutomaticSetup.RateDownVal);
            Assert.Equal("autotest_ed", AutoTestData.AutomaticSetup.Systemname);
            Assert.True(r.sn_ready && r.loss_qualification && !r.sn_qualification && !r.meas_qualification, Quals(r));
            Assert.InRange(r.bitratedown, 24000, 29999);
        }
        finally
        {
            Line();
            File.Delete(set);
            if (keep != null) File.WriteAllText(stp, keep); else File.Delete(stp);
            var.SetupFile = setupFile;
            AutoTestData.pareditmode = 0;
            var.Init_Variables();
        }
    }
}
