/*
 * Shows an image file in a picture box sized to the bitmap at the form's top-left corner; clicking
 * the picture closes the form with an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    internal class OptStartForm : CommonForm
    {
        public OptStartForm(string filename)
        {
			Bitmap b=new Bitmap(filename);
            PictureBox pBox = new PictureBox();
         	pBox.Size = new Size(b.Size.Width,b.Size.Height);
            pBox.Location = new Point(0, 0);
            pBox.Image=b;
            this.Controls.Add(pBox);
            pBox.BringToFront();
            pBox.Click+= new EventHandler(pBox_Click);
            pBox.SizeMode= PictureBoxSizeMode.CenterImage;
        }

        private void pBox_Click(object sender, System.EventArgs e)
        {          
            // On a form shown with ShowDialog, setting DialogResult closes it and returns OK to
            // the caller.
            this.DialogResult = DialogResult.OK;
        }

	}
}
