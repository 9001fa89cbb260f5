/*
 * Shows a submenu of DT system test presets. Each button opens AutoVDSL or AutoADSL with its own
 * test number and returns here after the test, until the escape key closes the submenu with
 * Cancel. The constructor forces the shared AutoTestData.spectrcalc flag to false and sets
 * var.measid to 111 before any test starts. Captions are fixed strings, apart from the heading and
 * the escape key, which come from the translated texts.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class GFastDTSystems : CommonForm
    {
        public GFastDTSystems()
        {
            this.Name = "GFastDTSystems";
            AutoTestData.spectrcalc = false;
            HeadMenu.Text = "DT " + txt.GetText(txt.SYSTEMSSTR);

            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = true;
            fb6.Enabled = true;
            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new EventHandler(fb1_Click);
            // Set once when the menu opens; nothing here restores it on closing, so it stays 111
            // for whatever runs afterwards.
            var.measid = 111;

            // Buttons sit on a grid, with columns at x 151, 283, 417 and 550 and rows 63 pixels
            // apart at y 137, 200 and 263, each 103 by 60. The handler, not the name string,
            // decides which test runs.
            CreateTxtButton("b0", txt.GFASTSTR, 151, 137, 103, 60, new EventHandler(b0_Click));
            CreateTxtButton1("b1", "VDSL 2+\nB-35-DT-V", 283, 137, 103, 60, new EventHandler(b2_Click));
            CreateTxtButton1("b1", "VDSL 2\nB-17-DT-V", 417, 137, 103, 60, new EventHandler(b1_Click));
            CreateTxtButton1("b2", "ADSL 2+\nÜber ISDN", 550, 137, 103, 60, new EventHandler(b3_Click));
            CreateTxtButton1("b4", "VDSL 2+\nB-35-DT", 283, 200, 103, 60, new EventHandler(b5_Click));
            CreateTxtButton1("b3", "VDSL 2\nB-17-DT", 417, 200, 103, 60, new EventHandler(b4_Click));
            CreateTxtButton1("b0","ADSL 2+\nAnnex J", 550, 200, 103, 60, new EventHandler(b6_Click));
            CreateTxtButton1("b6", "VDSL 2\nB-8-DT", 417, 263, 103, 60, new EventHandler(b7_Click));
            CreateTxtButton1("b7", "ADSL\nÜber ISDN", 550, 263, 103, 60, new EventHandler(b8_Click));
        }

        /// <summary>
        /// Closes only this submenu; the calling menu stays open.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Uses the same test number 15 as the first button of the calling menu, but closes nothing
        /// afterwards.
        /// </summary>
        private void b0_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(15);
            avdsl.ShowDialog();
            avdsl = null;
        }

        /// <summary>
        /// The numbers 20 to 27 passed by the handlers below appear nowhere in the main menu; each
        /// handler waits for its modal dialog to close before returning.
        /// </summary>
        private void b1_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(23);
            avdsl.ShowDialog();
            avdsl = null;
        }

        private void b2_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(21);
            avdsl.ShowDialog();
            avdsl = null;
        }

        private void b3_Click(object sender, EventArgs e)
        {
            AutoADSL aadsl = new AutoADSL(25);
            aadsl.ShowDialog();
            aadsl = null;
        }


        private void b4_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(22);
            avdsl.ShowDialog();
            avdsl = null;

        }

        private void b5_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(20);
            avdsl.ShowDialog();
            avdsl = null;
        }

        private void b6_Click(object sender, EventArgs e)
        {
            AutoADSL aadsl = new AutoADSL(26);
            aadsl.ShowDialog();
            aadsl = null;

        }

        private void b7_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(24);
            avdsl.ShowDialog();
            avdsl = null;
        }

        private void b8_Click(object sender, EventArgs e)
        {
            AutoADSL aadsl = new AutoADSL(27);
            aadsl.ShowDialog();
            aadsl = null;

        }
    }
}
