/*
 * Top-level recall menu offering four lists: stored results, setups, screen images and results on
 * a USB stick. Each list button sets the static filetype and opens a StoreCommonMenu modally. An
 * OK from that dialog disposes both timers and closes this menu with OK as well.
 * StoreCommonMenu.startstop_Click fills the static filename, longfilename, measmode and
 * filename_is_temp fields, and ViewImage reads longfilename.
 */
using System;
using System.Threading;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DorroDor
{
    class StoreMenu : MeasForm
    {
        public static int filetype;
        public static string filename;
        public static string longfilename;
        public static string measmode;
        public static bool filename_is_temp;
        /// <summary>
        /// Fires every second and enables the USB button only while var.Check_Pendrive returns
        /// true.
        /// </summary>
        private System.Windows.Forms.Timer pendrivetimer;
        public static DialogResult res;

        protected Button[] dirButton = new Button[4];
        /// <summary>
        /// Caller's mode, passed on to each StoreCommonMenu; it decides which buttons are visible
        /// and which list opens at once.
        /// </summary>
        public static int Flag;

        public StoreMenu(int flag)
        {
            Name = "StoreMenu";
            var.measid = 3;
            this.fb1.Enabled = true;
            this.fb2.Enabled = false;
            this.fb3.Enabled = false;
            this.fb4.Enabled = false;
            this.fb5.Enabled = false;
            this.fb6.Enabled = false;
            this.fb1.Click += new EventHandler(fb1_Click);
            this.escButton.Visible = false;
            this.startstopButton.Visible = false;
            this.prnscrButton.Visible = false;
            this.helpButton.Visible = false;

            // The USB button sits lower, at y 350, apart from the three internal lists at 90, 160
            // and 230.
            dirButton[0] = CreateTxtButton1("dirbutton0", " ", 224, 90, 360, 50, new EventHandler(dirButton_Click));
            dirButton[1] = CreateTxtButton1("dirbutton1", " ", 224, 160, 360, 50, new EventHandler(dirButton_Click));
            dirButton[2] = CreateTxtButton1("dirbutton2", " ", 224, 230, 360, 50, new EventHandler(dirButton_Click));
            dirButton[3] = CreateTxtButton1("dirbutton3", " ", 224, 350, 360, 50, new EventHandler(dirButton_Click));

            dirButton[0].Text = txt.GetText(txt.STOREDRESULTSSTR);
            dirButton[1].Text = txt.GetText(txt.STOREDSETUPSSTR);
            dirButton[2].Text = txt.GetText(txt.STOREDPRINTSCR_STR);
            dirButton[3].Text = txt.GetText(txt.RESULTFROMUSBSTICKSTR);

            DisableInfo();

            pendrivetimer = new System.Windows.Forms.Timer();
            pendrivetimer.Interval = 1000;
            pendrivetimer.Tick += new EventHandler(timer_Tick);
            pendrivetimer.Enabled = true;

            DisableInfo();
            Flag = flag;
            // SR_STRRES hides the setup and screen buttons, leaving results and USB. SR_SETUP and
            // mode 4 open the setup list straight from the constructor, before this form is shown,
            // and mode 4 clears filename first.
            switch (Flag)
            {
                case (Const.SR_STRRES):  // Store Result from Main Menu
                    dirButton[1].Visible = false;  // Setup
                    dirButton[2].Visible = false;  // Screen
                    break;
                case (Const.SR_SETUP):  // Store Setup from Main Menu
                    dirButton_Click(dirButton[1], null);
                    break;
                case 4:
                    filename = null;
                    dirButton_Click(dirButton[1], null);
                    break;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            dirButton[3].Enabled = @var.Check_Pendrive();
        }

        /// <summary>
        /// Buttons are matched by reference, and a sender matching none keeps the previous
        /// filetype.
        /// </summary>
        private void dirButton_Click(object sender, EventArgs e)
        {
            if ((Button)sender == dirButton[0]) { filetype = Const.RESULT; }
            if ((Button)sender == dirButton[1]) { filetype = Const.SETUP; }
            if ((Button)sender == dirButton[2]) { filetype = Const.PRINTSCREEN; }
            if ((Button)sender == dirButton[3]) { filetype = Const.USBRESULT; }

            StoreCommonMenu S = new StoreCommonMenu(Flag);
            S.StoreCommonMenuInit();
            res = S.ShowDialog();
            S = null;
            if (res == DialogResult.OK)
            {
                timer1.Dispose();
                pendrivetimer.Dispose();
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Sets the texts, then in the two recall modes opens the result list or the USB result
        /// list directly. It runs after the constructor, so these lists open after any list the
        /// constructor already opened.
        /// </summary>
        public void StoreMenuInit()
        {
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.HeadMenu.Text = txt.GetText(txt.RECALLSTR);
            HeadInit();
            if (Flag == Const.SR_RECALL)  // Store Recall from Main Menu
            {
                dirButton_Click(dirButton[0], null);
            }
            if (Flag == Const.SR_CARCALL)  // Store Recall Results from Main Menu
            {
                dirButton_Click(dirButton[3], null);
            }
        }

        /// <summary>
        /// Both timers are disposed here as well as on an OK from a list, since each of those paths
        /// closes the form.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            pendrivetimer.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
