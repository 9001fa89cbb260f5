/*
 * Cable fault location menu with three picture buttons that open the multimeter menu, the TDR menu
 * and the active bridge menu as modal dialogs. Unlike the corrective menu with the same layout, it
 * sets no measurement id or other shared state before opening them.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class TIFaultLocMenu : CommonForm
    {
        public TIFaultLocMenu()
        {
            // init general
            Name = "TIFaultLocMenuu";
            HeadMenu.Text = txt.GetText(txt.CABLEFAULTLOCSTR);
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
            CreateBmButton(241, 108, @var.bmbimglist.Images[5], new System.EventHandler(bmbutton0_Click));
            CreateBmButton(241, 194, @var.bmbimglist.Images[11], new System.EventHandler(bmbutton1_Click));
            CreateBmButton(241, 280, @var.bmbimglist.Images[2], new System.EventHandler(bmbutton2_Click));

            //label
            CreateLabel("l1", 14, txt.MULTIMETERSTR, 0, 369, 124);
            CreateLabel("l2", 14, txt.TDRSTR, 0, 369, 210);
            CreateLabel("l3", 14, txt.ACTIVEBRIDGESTR, 0, 369, 294);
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
            TI_DmmMenu b4m = new TI_DmmMenu();
            b4m.ShowDialog();
            b4m = null;
        
        }

        private void bmbutton1_Click(object sender, System.EventArgs e)
        {
            TdrMenu b2m = new TdrMenu(true);
            b2m.ShowDialog();
            b2m = null;
        
        }

        private void bmbutton2_Click(object sender, System.EventArgs e)
        {
            ActiveBridgeMenu ab = new ActiveBridgeMenu();
            ab.ShowDialog();
            ab = null;
        }
    }
}
