using System;
using System.Windows.Forms;

namespace DorroDor
{
    static class Program
    {
        /// <summary>
        /// Runs the main form on a multithreaded apartment thread.
        /// </summary>
        [MTAThread]
        static void Main(string[] args)
        {
            // Windows CE formats numbers with the registry's sDecimal (set in the settings); Mono does not read it.
            System.Globalization.CultureInfo ci = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
            ci.NumberFormat.NumberDecimalSeparator = MainForm.ReadDecimalSeparatorFromRegistry();
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            Application.Run(new MainForm(args));
        }
    }
}
