/*
 * Auto-test menu offering master and slave, each opening its own test dialog modally; only the Esc
 * function key is active.
 */
using System;
using System.IO.Ports;				      // for class SerialPort
using System.Threading;				      // for thread sleep
using System.Windows.Forms;      // Keys class
using DorroDor;

namespace DorroDor
{
    class TIDeltMenu : CommonForm
    {
        public TIDeltMenu()
        {
            Name = "TIMDeltMenu";


            HeadMenu.Text = txt.GetText(txt.AUTOTESTSTR);

            ////////////////////////////////// BUTTONS ///////////////////////////////////
            fb1.Enabled = true;
            // The other function keys stay disabled.
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            // txt
            fb1.Text = txt.GetText(txt.ESCSTR);

            // event
            fb1.Click += new EventHandler(fb1_Click);

            // BUTTON
            CreateTxtButton("b0", txt.MASTERSTR, 285, 200, 103, 60, new EventHandler(b0_Click));
            // Same row and size as the master button, 125 pixels further right (285 + 125 = 410).
            CreateTxtButton("b1", txt.SLAVESTR, 410, 200, 103, 60, new EventHandler(b1_Click));
        }



        /// <summary>
        /// Disposes the base form's timer and closes the dialog with Cancel.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Blocks until the master dialog closes, then returns to this menu.
        /// </summary>
        private void b0_Click(object sender, EventArgs e)
        {
            AutoMasterMenu eeemenu = new AutoMasterMenu();
            eeemenu.ShowDialog();
            eeemenu = null;
        }

        private void b1_Click(object sender, EventArgs e)
        {
            AutoSlaveMenu eeemenu = new AutoSlaveMenu();
            eeemenu.ShowDialog();
            eeemenu = null;
        }
    }    
}
