/*
 * Line qualification menu with three stacked buttons that open the SELT, DELT and real-time test
 * dialogs. Each opens modally, so this menu resumes when the chosen dialog closes; Esc closes it
 * with Cancel.
 */
using System;
using System.IO.Ports;				      // for class SerialPort
using System.Threading;				      // for thread sleep
using System.Windows.Forms;      // Keys class
using DorroDor;

namespace DorroDor
{
    class TILineQualificationMenu : CommonForm
    {
        public TILineQualificationMenu()
        {
            Name = "TILineQualificationMenu";


            HeadMenu.Text = txt.GetText(txt.LINEQUALIFSTR);

            ////////////////////////////////// BUTTONS ///////////////////////////////////
            fb1.Enabled = true;
            // Only the Esc function key stays active.
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            // txt
            fb1.Text = txt.GetText(txt.ESCSTR);

            // event
            fb1.Click += new EventHandler(fb1_Click);

            // Same x and size for all three; rows 50 pixels apart (140, 190, 240) with
            // 45-pixel-high buttons leave a 5-pixel gap.
            CreateTxtButton("b0", txt.SELTSTR, 230, 140, 340, 45, new EventHandler(b0_Click));
            CreateTxtButton("b1", txt.DELTSTR, 230, 190, 340, 45, new EventHandler(b1_Click));
            CreateTxtButton("b2", txt.REALTIMETESTSTR, 230, 240, 340, 45, new EventHandler(b2_Click));
        }



        /// <summary>
        /// Disposes the base form's timer before closing with Cancel.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        // SELT
        private void b0_Click(object sender, EventArgs e)
        {
            TISeltMenu eeelqmenu = new TISeltMenu();
            eeelqmenu.ShowDialog();
            eeelqmenu = null;
        }

        // DELT
        private void b1_Click(object sender, EventArgs e)
        {
            TIDeltMenu eeemenu = new TIDeltMenu();
            eeemenu.ShowDialog();
            eeemenu = null;
        }

        /// <summary>
        /// Opens the real-time test dialog and waits until it closes.
        /// </summary>
        private void b2_Click(object sender, EventArgs e)
        {
            TIRealTimeMenu eeemenu = new TIRealTimeMenu();
            eeemenu.ShowDialog();
            eeemenu = null;
        }
    }    
}
