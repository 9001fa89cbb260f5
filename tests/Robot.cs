using System;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Works the program's dialogs from a test: When runs act on the newest shown form of type T (also
/// inside a modal loop; an earlier test may leave one open). A failure there closes that form and
/// is kept in Error for the test to report.
/// </summary>
static class Robot
{
    public static Exception Error;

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
