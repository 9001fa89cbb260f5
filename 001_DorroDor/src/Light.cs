/*
 * Shows a small bordered popup for adjusting display brightness and reports the battery level. The
 * constructor first counts itself in var.Formopen. It then builds the header, the exit and arrow
 * buttons, the labels and the progress bar. CreateProgressBar runs last because setProgressBar
 * depends on the bar's range being set. The arrow handlers step the shared var.Backlight, bound
 * it, update the bar and call SetLight. The exit handler saves the setup, undoes the Formopen
 * count and closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DorroDor
{
    class Light : CommonForm
    {
        int Xsize = 340;
        int Ysize = 280;
        const int PenWidth = 3;
        const int Delta = 1;

        int X0;
        int Y0;
        int HeadpanelX;
        int HeadpanelY;
        int HeadpanelXX;
        int HeadpanelYY;
        int HeadmenuX;
        int HeadmenuY;
        int HeadmenuXX;
        int HeadmenuYY;
        int csik = 5;
        Label battstat;
        Label light;
        ProgressBar PB;

        public Light(bool flag)
        {	// flag -> kattanó alatt legyen
            var.Formopen++;
            PB = new System.Windows.Forms.ProgressBar();

            createPanel(txt.GetText(txt.BATTBRIGHTSTR), flag);
            createButton(txt.GetText(txt.EXITSTR));
            createLabel("Brightness", Const.BGCOLOR);
            CreateProgressBar();

        }

        private void createPanel(String headstr, bool flag)
        {
            this.Name = "Lightbox";
            // With flag set, X0 = 800 - 340 - 50 = 410 and Y0 = 55, which puts the box toward the
            // right near the top; otherwise X0 = (800 - 340) / 2 = 230 and Y0 = 100.
            if (flag)
            {
                X0 = 800 - Xsize - 50;
                Y0 = 55;
            }
            else
            {
                X0 = (800 - Xsize) / 2;
                Y0 = 100;
            }
            HeadpanelX = 3;
            HeadpanelY = 3;
            // The header panel is inset 3 pixels on each side, so with Xsize 340 it is 334 wide;
            // the header label inside it is inset 1 more per side, giving 332.
            HeadpanelXX = Xsize - 2 * HeadpanelX;
            HeadpanelYY = 26;
            HeadmenuX = 1;
            HeadmenuY = 1;
            HeadmenuXX = HeadpanelXX - 2 * HeadmenuX;
            HeadmenuYY = 35;
            float fontsize = 15;
            No_Date_Batt();
            fb1.Visible = false;

            this.Location = new Point(X0, Y0);
            this.Size = new Size(Xsize, Ysize);
            this.BackColor = Const.HEADBGCOLOR;
            this.ForeColor = Const.FORMCOLOR;
            this.Paint += new PaintEventHandler(Panel_DrawFrame);

            this.HeadPanel.BackColor = Const.BUTTONCOLOR;
            this.HeadPanel.Location = new Point(HeadpanelX, HeadpanelY);
            this.HeadPanel.Size = new Size(HeadpanelXX, HeadpanelYY);
            this.HeadMenu.Location = new Point(HeadmenuX, HeadmenuY);
            this.HeadMenu.Name = "HeadMenu";
            this.HeadMenu.Size = new Size(HeadmenuXX, HeadmenuYY);
            this.HeadMenu.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.HeadMenu.BackColor = Const.BUTTONCOLOR;
            this.HeadMenu.ForeColor = Const.BLACKCOLOR;
            this.HeadMenu.Font = new Font("Tahoma", fontsize, FontStyle.Regular);
            this.HeadMenu.Text = headstr;
        }
        /// <summary>
        /// Paints a 3-pixel frame along the client edges. For a 340x280 client area the vertical
        /// lines sit at x = 1 and x = 338 from y = 1 to 279. The top line runs at y = 1 and the
        /// bottom at y = 278, both extended to x = 340 so the corners meet.
        /// </summary>
        private void Panel_DrawFrame(Object sender, PaintEventArgs e)
        {
            int X1, X2, Y1, Y2;
            Pen TorekPen;
            Size temp;

            X1 = 1;
            temp = ClientSize;
            X2 = temp.Width - 2;
            Y1 = 1;
            Y2 = ClientSize.Height - Delta;
            TorekPen = new Pen(Const.BLACKLINECOLOR, PenWidth);
            e.Graphics.DrawLine(TorekPen, X1, Y1, X1, Y2);
            e.Graphics.DrawLine(TorekPen, X2, Y1, X2, Y2);
            e.Graphics.DrawLine(TorekPen, X1, Y2 - Delta, X2 + 2, Y2 - Delta);
            e.Graphics.DrawLine(TorekPen, X1, Y1, X2 + 2, Y1);
        }
        private void createButton(String buttonstr)
        {
            fb1.Visible = true;
            // The exit button sits at x = 340 / 2 - 40 = 130, y = 280 - 40 = 240.
            fb1.Location = new Point(Xsize / 2 - 40, Ysize - 40);
            fb1.Size = new Size(90, 35);
            fb1.Text = buttonstr;
            fb1.Click += new System.EventHandler(this.fb1_Click);
            
            Button leftButton = new Button();
            Button rightButton = new Button();

            // The arrow buttons sit at x = 10 and x = 340 - 10 - 35 = 295 on row y = 150, on
            // either side of the progress bar, which spans x = 50 to 290.
            leftButton = CreateTxtButton1("bu0", "<<", 10, 150, 35, 35, new System.EventHandler(this.LeftButton_Click));
            rightButton = CreateTxtButton1("bu1", ">>", Xsize-10-35, 150, 35, 35, new System.EventHandler(this.RightButton_Click));
            
        }

        private void createLabel(String labelstr, Color color)
        {
            battstat = CreateLabel1("batsz", 14, txt.GetText(txt.BATTERYLEVELSTR) + "= " + var.accupercent.ToString("0") + "%", 0, 10, 50);
            battstat.ForeColor = Const.BLACKCOLOR;
            light = CreateLabel1("light", 14, txt.GetText(txt.BRIGHTNESSSTR), 1, Xsize/2, 110);
            light.ForeColor = Const.BLACKCOLOR;
        }

        private void fb1_Click(System.Object sender, System.EventArgs e)
        {
            // Setting DialogResult closes the modal form, so the timer disposal, the setup save
            // and the Formopen decrement all happen before it.
            timer1.Dispose();
            GenSetMenu genset = new GenSetMenu();
            genset.saveSetup();
            genset = null;
            var.Formopen--;
            DialogResult = DialogResult.Cancel;
        }
        private void LeftButton_Click(System.Object sender, System.EventArgs e)
        {
            // Brightness at or below MINLIGHT (tested as below MINLIGHT + 1) is replaced by
            // MINSET, not by MINLIGHT.
            var.Backlight -= Const.LIGHTSTEP;
            if (var.Backlight <Const.MINLIGHT + 1)
            {
                var.Backlight = Const.MINSET;
            }
            setProgressBar();
            SetLight();

        }
        private void RightButton_Click(System.Object sender, System.EventArgs e)
        {
            // The upper end is clamped exactly to MAXLIGHT.
            var.Backlight += Const.LIGHTSTEP;
            if (var.Backlight > Const.MAXLIGHT)
            {
                var.Backlight = Const.MAXLIGHT;
            }
            setProgressBar();
            SetLight();

        }
        private void setProgressBar()
        {
            // ProgressBar.Value throws outside Minimum..Maximum, and the bar's range (MINLIGHT + 2
            // to MAXLIGHT - 1) is narrower than the brightness range. The value is therefore
            // clamped first, so brightness at either extreme shows as an empty or full bar.
            csik = var.Backlight;
            if (csik > PB.Maximum)
            {
                csik = PB.Maximum;
            }
            else if (csik < PB.Minimum)
            {
                csik = PB.Minimum;
            }
            PB.Value = csik;

        }
        private void CreateProgressBar()
        {
            PB.Location = new Point(50, 150);
            PB.Size = new Size(240, 35);
            PB.Minimum = Const.MINLIGHT + 2;
            PB.Maximum = Const.MAXLIGHT - 1;

            setProgressBar();

            this.Controls.Add(PB);
        }

    }
}
