/*
 * Extraordinary maintenance menu with four picture buttons and their labels. The first button sets
 * @var.measid to 144 and opens the quality test start form. The fourth opens the same submenu as
 * the all-in-one menu's preventive maintenance button. Two red vertical lines and the AF_STR and
 * BF_STR labels at x 184 are drawn beside the button column, and only the escape key is enabled.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class TIExtraordinaryMenu : CommonForm
    {
        public TIExtraordinaryMenu()
        {
            // init general
            Name = "TIExtraordinaryMenu";
            HeadMenu.Text = txt.GetText(txt.EXTRAMAINTENANCESTR);
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            // set button functions
            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new System.EventHandler(this.fb1_Click);
            
            //method
            CreateBmButton(241, 78, @var.bmbimglist.Images[28], new System.EventHandler(bmbutton0_Click));
            CreateBmButton(241, 164, @var.bmbimglist.Images[46], new System.EventHandler(bmbutton1_Click));
            CreateBmButton(241, 250, @var.bmbimglist.Images[36], new System.EventHandler(bmbutton2_Click));
            CreateBmButton(241, 336, @var.bmbimglist.Images[13], new System.EventHandler(bmbutton3_Click));

            // label
            CreateLabel("l1", 14, txt.QUALITYTESTSTR, 0, 369, 94);
            CreateLabel("l2", 14, txt.IMPULSENOISESTR, 0, 369, 180);
            CreateLabel("l3", 14, txt.INTERRUPTIONSTR, 0, 369, 266);
            CreateLabel("l4", 14, txt.SINGLEEND_LINETESTSTR, 0, 369, 352);
            CreateLabel("l5", 14, txt.AF_STR, 0, 184, 180);
            CreateLabel("l6", 14, txt.BF_STR, 0, 184, 352);

            //line
            CreateVRedLine(223, 78, 229);
            CreateVRedLine(223, 336, 60);            
        }

        // back 
        private void fb1_Click(object sender, System.EventArgs e)
        {
            // Releases the timer, then closes this modal menu with Cancel.
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        private void bmbutton0_Click(object sender, System.EventArgs e)
        {
            // Set before TIQualityStart is constructed, so that form sees this id.
            @var.measid = 144;
            TIQualityStart tiquala = new TIQualityStart();
            tiquala.ShowDialog();
            tiquala = null;
        }

        private void bmbutton1_Click(object sender, System.EventArgs e)
        {
        }

        private void bmbutton2_Click(object sender, System.EventArgs e)
        {
        }

        private void bmbutton3_Click(object sender, System.EventArgs e)
        {
            TISeltMenu b2m = new TISeltMenu();
            b2m.ShowDialog();
            b2m = null;
        }
    }
}
