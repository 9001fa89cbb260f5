using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorroDor;
using Xunit.Sdk;

[assembly: UnansweredBox]

/// <summary>
/// Drives the program from a test: Line puts a simulated line in force, Get reads a screen's field,
/// When runs act on the newest shown form of type T (also inside a modal loop; an earlier test may
/// leave one open). A failure there closes that form and is kept in Error for the test to report.
/// </summary>
static class Robot
{
    [DllImport("meas")]
    static extern void measinit(int flag, byte[] buf);

    public static Exception Error;

    /// <summary>Default line with the given "key = value" lines in force (the first key wins).</summary>
    public static void Line(params string[] keys)
    {
        string f = Path.Combine(Path.GetTempPath(), "robot_line.txt");
        File.WriteAllLines(f, keys.Concat(File.ReadAllLines(Path.Combine(var.AppPath, "line.txt"))));
        Environment.SetEnvironmentVariable("MEAS_LINE", f);
        measinit(1, System.Text.Encoding.ASCII.GetBytes("\\FlashDisk\\CalData\\\0"));
    }

    public static object Get(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return f.GetValue(o);
        }
        throw new MissingFieldException(name);
    }

    public const string Bcal = "/FlashDisk/CalData/bcal.dat";

    /// <summary>
    /// The bridge calibration file in place (the bridge screens ask for the calibration first while it is
    /// missing) until the result is disposed, which removes a file made here.
    /// </summary>
    public static IDisposable BridgeCalibrated()
    {
        bool made = !File.Exists(Bcal);
        if (made) File.WriteAllText(Bcal, "test");
        return new Undo { Act = delegate { if (made) File.Delete(Bcal); } };
    }

    /// <summary>The stick taken out ("/USB HD" moved aside) until the result is disposed.</summary>
    public static IDisposable NoStick()
    {
        bool had = Directory.Exists("/USB HD");
        if (had) Directory.Move("/USB HD", "/USB HD.out");
        return new Undo { Act = delegate { if (had) Directory.Move("/USB HD.out", "/USB HD"); } };
    }

    sealed class Undo : IDisposable
    {
        public Action Act;
        public void Dispose() { Act(); }
    }

    public static void When<T>(Action<T> act) where T : Form
    {
        Timer t = new Timer { Interval = 30 };
        t.Tick += delegate
        {
            T f = Application.OpenForms.OfType<T>().LastOrDefault(x => x.Visible);
            if (f == null) return;
            t.Dispose();
            try { act(f); }
            catch (Exception e) { Error = Error ?? e; f.DialogResult = DialogResult.Abort; }
        };
        t.Start();
    }
}

/// <summary>
/// Around every test: a message box that nothing answers within a minute is closed and fails that test,
/// so that the run goes on. It is watched from a thread of its own, since the box holds the test's thread.
/// </summary>
sealed class UnansweredBoxAttribute : BeforeAfterTestAttribute
{
    System.Threading.Timer watch;
    string unanswered;

    public override void Before(MethodInfo m)
    {
        Dictionary<Form, DateTime> shown = new Dictionary<Form, DateTime>();
        unanswered = null;
        watch = new System.Threading.Timer(delegate
        {
            try
            {
                foreach (MesBox f in Application.OpenForms.OfType<MesBox>().Where(x => x.Visible).ToList())
                {
                    if (!shown.ContainsKey(f)) shown[f] = DateTime.Now;
                    else if (DateTime.Now - shown[f] > TimeSpan.FromMinutes(1))
                    {
                        unanswered = unanswered ?? string.Join(" | ", f.Controls.Cast<Control>().Select(c => c.Text).Where(t => t != ""));
                        shown[f] = DateTime.MaxValue;
                        f.BeginInvoke((MethodInvoker)delegate { f.DialogResult = DialogResult.Abort; });
                    }
                }
            }
            catch (InvalidOperationException) { }   // the forms changed while they were read
        }, null, 1000, 1000);
    }

    public override void After(MethodInfo m)
    {
        watch.Dispose();
        if (unanswered != null) throw new Exception("a message box nothing answered: " + unanswered);
    }
}
