/*
 * Corrective maintenance menu with three picture buttons: a pair condition test, the TDR menu and
 * the active bridge menu. The condition test needs a slave instrument chosen first. While
 * @var.LCmode is Default, the handler asks the user through WarningSelectSlave and opens PairCondi
 * only once that choice has switched the mode to Automatic. The constructor also sets the shared
 * @var.dir_type to Const.SETUP.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class TICorrectiveMenu : CommonForm
    {
        public TICorrectiveMenu()
        {
            // init general
            Name = "TICorrectiveMenu";
            HeadMenu.Text = txt.GetText(txt.CORRECTIVEMAINTENANCESTR);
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
            CreateBmButton(241, 108, @var.bmbimglist.Images[28], new System.EventHandler(bmbutton0_Click));
            CreateBmButton(241, 194, @var.bmbimglist.Images[11], new System.EventHandler(bmbutton1_Click));
            CreateBmButton(241, 280, @var.bmbimglist.Images[2], new System.EventHandler(bmbutton2_Click));

            //label
            CreateLabel("l1", 14, txt.CONDITIONSTR, 0, 369, 124);
            CreateLabel("l2", 14, txt.TDRSTR, 0, 369, 210);
            CreateLabel("l3", 14, txt.ACTIVEBRIDGESTR, 0, 369, 294);

			// TDR
			@var.dir_type = Const.SETUP;
        }

        // back 
        private void fb1_Click(object sender, System.EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        private void bmbutton0_Click(object sender, System.EventArgs e)
        {
            // Asks only when no slave has been chosen yet; once LCmode is Automatic, later clicks
            // open the test directly.
            if ((int)@var.LCmode == (int)@var.LCmodeType.Default)
            {
                WarningSelectSlave();
            }

            // Checked again because the dialog may have been dismissed without a choice, which
            // leaves LCmode at Default.
            if ((int)@var.LCmode == (int)@var.LCmodeType.Default)
                return;
            
            // measid is set just before PairCondi is constructed, so that form sees it.
            @var.measid = (short)TI_meas.TI_CORRECTIVE_CONDITION;
            PairCondi cr = new PairCondi();
            cr.ShowDialog();
            cr = null;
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

        /// <summary>
        /// Shows a three-button box and records the chosen slave type. OK and Cancel each set a
        /// type and switch LCmode to Automatic; Abort returns with both left as they were.
        /// </summary>
        public void WarningSelectSlave()
        {
            MesBox mess = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(txt.SELECTSLAVESTR), Const.BGCOLOR, txt.GetText(txt.ELC30STR),
                txt.GetText(txt.ECFL30SSTR), txt.GetText(txt.ESCSTR));
            DialogResult dr = mess.ShowDialog();
            mess = null;

            if (dr == DialogResult.OK) // ELC30
                @var.BridgeSlaveType = @var.BrSlaveType.Elc30;

            if (dr == DialogResult.Cancel) // ECFL30S
                @var.BridgeSlaveType = @var.BrSlaveType.Ecfl30S;

            if (dr == DialogResult.Abort) // no selected
            {
                mess = null;
                return;
            }

            // Any result other than OK or Cancel leaves LCmode unchanged, so the second check in
            // bmbutton0_Click stops the test.
            if (dr == DialogResult.OK || dr == DialogResult.Cancel)
                @var.LCmode = @var.LCmodeType.Automatic;
        }
    }
}
