/*
 * Shows the TI "other functions" submenu with bitmap buttons for settings, data transfer and
 * status, each opening its form modally. Esc closes it with Cancel. When the settings menu closes
 * with Retry, this form closes with Retry too, which makes MainForm rebuild its main menu.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class MenuOthersTI : CommonForm
    { 
        /// <summary>
        /// Shows a fixed yes/no box; the answer is not used.
        /// </summary>
        public override void RespondToMessage(int x, int y)
        {
            MessageBox.Show("menu2", "caption", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        public MenuOthersTI()
        {
            Name = "MenuOthersTI";
            HeadMenu.Text = txt.GetText(txt.OTHERFUNCTIONSTR);
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = true;
            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new EventHandler(fb1_Click);

            // Image indices refer to the list built by MainForm.LoadBMBImages; each label below
            // sits 21 pixels lower than its button, to the right.
            CreateBmButton(241, 114, var.bmbimglist.Images[9], bmbutton1_Click);
            CreateBmButton(241, 200, var.bmbimglist.Images[14], bmbutton2_Click);
            CreateBmButton(241, 286, var.bmbimglist.Images[4], bmbutton3_Click);

            CreateLabel("l2", 14, txt.SETTINGSSTR, 0, 369, 135);
            CreateLabel("l3", 14, txt.DATATRANSFERSTR, 0, 369, 221);
            CreateLabel("l4", 14, txt.STATUSSTR, 0, 369, 307);
        }

        private void fb1_Click(object sender, EventArgs e)
        {
            // The inherited timer is disposed before DialogResult is set, which closes this modal
            // form.
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        private void bmbutton1_Click(object sender, EventArgs e)
        {
            GenSetMenu gform = new GenSetMenu();
            gform.GenSetMenuInit();
            DialogResult result = gform.ShowDialog();
            gform = null;
            // Only a Retry from the settings menu is passed on; other results leave this menu
            // open.
            if (result == DialogResult.Retry)
            {
                timer1.Dispose();
                this.DialogResult = DialogResult.Retry;
            }
        }

        private void bmbutton2_Click(object sender, EventArgs e)
        {
            DataTransferMenu duform = new DataTransferMenu();
            duform.UsbMenuInit();
            duform.ShowDialog();
            duform = null;
        }

        private void bmbutton3_Click(object sender, EventArgs e)
        {
            StatusForm sform = new StatusForm();
            sform.StatusFormInit();
            sform.ShowDialog();
            sform = null;
        }
    }
}
