/*
 * SELT menu showing a grid of VDSL, ADSL, SHDSL and HDSL buttons. Each button opens the matching
 * automatic test dialog modally with its own numeric argument. Handlers of the same dialog type
 * differ only in that number. Esc closes the menu with Cancel.
 */
using System;
using System.IO.Ports;				      // for class SerialPort
using System.Threading;				      // for thread sleep
using System.Windows.Forms;      // Keys class
using DorroDor;

namespace DorroDor
{
    class TISeltMenu : CommonForm
    {
        public TISeltMenu()
        {
            Name = "TISeltMenu";


            HeadMenu.Text = txt.GetText(txt.SELTSTR);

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

            // BUTTON
            int x = 103 + 29;
            // x is the column pitch, a 103-pixel button plus a 29-pixel gap, i.e. 132. x2 is the
            // first column's left edge, and rows are 63 pixels apart.
            int x2 = 151;
            int y = 226;
            int w = 103;
            int h = 60;
            // Columns start at 151, 283, 415 and 547; rows at 163, 226 and 289. VDSL fills the
            // first column, ADSL the lower two rows of the second, SHDSL those of the third, and
            // HDSL only the bottom of the fourth.
            CreateTxtButton("b0", txt.ITVDSL35STR, x2, y - 63, w, h, new EventHandler(b0_Click));
            CreateTxtButton("b1", txt.ITVDSL17STR, x2, y, w, h, new EventHandler(b1_Click));
            CreateTxtButton("b2", txt.ITVDSL8STR, x2, y + 63, w, h, new EventHandler(b2_Click));
            CreateTxtButton("b3", txt.ADSL2PLUSSTR, x2 + x, y, w, h, new EventHandler(b3_Click));
            CreateTxtButton("b4", txt.ADSLSTR, x2 + x, y + 63, w, h, new EventHandler(b4_Click));
            CreateTxtButton("b5", txt.SHDSL16TCPAMSTR, x2 + (2 * x), y, w, h, new EventHandler(b5_Click));
            CreateTxtButton("b6", txt.SHDSL32TCPAMSTR, x2 + (2 * x), y + 63, w, h, new EventHandler(b6_Click));
            CreateTxtButton("b7", txt.HDSLSTR, x2 + (3 * x), y + 63, w, h, new EventHandler(b7_Click));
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
        /// Each handler opens its dialog modally with a fixed argument and returns when it closes.
        /// </summary>
        private void b0_Click(object sender, EventArgs e)
        {
            AutoVDSL eeemenu = new AutoVDSL(233);
            eeemenu.ShowDialog();
            eeemenu = null;
        }

        private void b1_Click(object sender, EventArgs e)
        {
            AutoVDSL eeemenu = new AutoVDSL(232);
            eeemenu.ShowDialog();
            eeemenu = null;
        }

        private void b2_Click(object sender, EventArgs e)
        {
            AutoVDSL eeemenu = new AutoVDSL(230);
            eeemenu.ShowDialog();
            eeemenu = null;
        }

        private void b3_Click(object sender, EventArgs e)
        {
            AutoADSL eeemenu = new AutoADSL(235);
            eeemenu.ShowDialog();
            eeemenu = null;
        }

        private void b4_Click(object sender, EventArgs e)
        {
            AutoADSL eeemenu = new AutoADSL(234);
            eeemenu.ShowDialog();
            eeemenu = null;
        }

        private void b5_Click(object sender, EventArgs e)
        {
            AutoHDSL eeemenu = new AutoHDSL(237);
            eeemenu.ShowDialog();
            eeemenu = null;
        }

        private void b6_Click(object sender, EventArgs e)
        {
            AutoHDSL eeemenu = new AutoHDSL(238);
            eeemenu.ShowDialog();
            eeemenu = null;
        }

        private void b7_Click(object sender, EventArgs e)
        {
            AutoHDSL eeemenu = new AutoHDSL(239);
            eeemenu.ShowDialog();
            eeemenu = null;
        }
    }    
}
