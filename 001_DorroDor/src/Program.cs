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
            Application.Run(new MainForm(args));
        }
    }
}
