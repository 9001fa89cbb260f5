/*
 * Shows the file named by StoreMenu.longfilename, stretched into a 600 by 360 box at (100, 60).
 * fb3 enlarges it to the full 800 by 480 from the top-left corner, and clicking the picture
 * returns it to the smaller box. ViewImageInit must run after the constructor and after
 * StoreCommonMenu.startstop_Click has set longfilename.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DorroDor
{
    class ViewImage : MeasForm
    {
        private PictureBox PictureBox;

        public ViewImage()
        {
            Name = "ViewImage";
            this.fb1.Enabled = true;
            this.fb2.Enabled = false;
            this.fb3.Enabled = true;
            this.fb4.Enabled = false;
            this.fb5.Enabled = false;
            this.fb6.Enabled = false;
            this.fb1.Click += new EventHandler(fb1_Click);
            this.fb3.Click += new EventHandler(fb3_Click);
            this.escButton.Visible = false;
            this.startstopButton.Visible = false;
            this.prnscrButton.Visible = false;
            this.helpButton.Visible = false;
        }

        public void ViewImageInit()
        { 
            this.fb1.Text = txt.GetText(txt.BACKSTR);
            this.fb3.Text = txt.GetText(txt.FULLSCREENSTR);
            this.HeadMenu.Text = txt.GetText(txt.IMAGEVIEWSTR);
            HeadInit();
            PictureBox = new PictureBox();

            this.Controls.Add(PictureBox);
            this.PictureBox.BringToFront();
            this.PictureBox.Click += new EventHandler(PB_Click);
            // Backslashes are replaced with the platform's separator so the stored path also opens
            // where another separator is used.
            this.PictureBox.Image = new Bitmap(StoreMenu.longfilename.Replace('\\', System.IO.Path.DirectorySeparatorChar));

            PictureBox.Left = 100;
            PictureBox.Top = 60;
            PictureBox.Width = 600;
            PictureBox.Height = 360;
            PictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
        }

        private void fb1_Click(object sender, EventArgs e)
        {
            // Back closes with Cancel, and startstop_Click then continues after ShowDialog to
            // deselect the entry.
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        private void fb3_Click(object sender, EventArgs e)
        {
            PictureBox.Left = 0;
            PictureBox.Top = 0;
            PictureBox.Width = 800;
            PictureBox.Height = 480;
            PictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
        }

        /// <summary>
        /// Restores the box set in ViewImageInit, undoing the full-screen layout of fb3.
        /// </summary>
        private void PB_Click(object sender, EventArgs e)
        {
            PictureBox.Left = 100;
            PictureBox.Top = 60;
            PictureBox.Width = 600;
            PictureBox.Height = 360;
            PictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
        }
    }
}
