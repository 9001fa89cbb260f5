using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorroDor;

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
