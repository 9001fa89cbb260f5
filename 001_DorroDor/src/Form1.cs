/*
 * Builds three dialog screens: one that edits wireless-network settings (and, when its constructor
 * flag is set, upload-server settings), and two help menus whose picture buttons open further help
 * screens. The settings screen works on the shared record CommonForm.wififtpentry.
 * WiFiFtpSettingsMenuInit fills it with CommonForm.wifi_ftp_load, and each function-key handler
 * edits one field through an input dialog. After each edit, setStartStop re-checks the required
 * fields and refreshes the value labels. Enter calls CommonForm.wifi_ftp_save and closes with OK,
 * while escape closes with Cancel without that call. The help menus open each sub-screen modally
 * and wait for it to close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;


namespace DorroDor
{
    #region CLASS_WiFiFtpSettingsMenu

    /// <summary>
    /// Settings screen built on MeasForm. The constructor flag, kept in vflag, decides whether the
    /// upload half is active: keys fb3 to fb6, the caption over them, the second bracket and label
    /// rows 3 to 6. The constructor must run before WiFiFtpSettingsMenuInit, which reads vflag and
    /// the label array.
    /// </summary>
    class WiFiFtpSettingsMenu : MeasForm
    {
        /// <summary>
        /// Two rows of seven labels: row 0 holds captions and row 1 the matching values. Columns 0
        /// to 6 are network name, security, network password, server, user name, upload password
        /// and remote folder.
        /// </summary>
        public Label[,] label;
        /// <summary>
        /// Copy of the constructor flag. OnPaint, WiFiFtpSettingsMenuInit, ValuetoDisp and
        /// setStartStop read it to show or hide the upload half.
        /// </summary>
        public bool vflag;

        /// <summary>
        /// Handlers for fb3 to fb6 are attached only when flag is true. When it is false those keys
        /// are disabled and have no handler, so the upload fields cannot be edited from this
        /// screen.
        /// </summary>
        public WiFiFtpSettingsMenu(bool flag)
        {
            Label  mytxt = new Label();
            SizeF txtsize1 = new SizeF();

            @var.measid = 9;

            Name = "wifi ftp settings";

            fb1.Enabled = true;
            fb2.Enabled = true;

            fb1.Click += new EventHandler(fb1_Click);
            fb2.Click += new EventHandler(fb2_Click);

            if (flag == true)
            {
                fb3.Enabled = true;
                fb4.Enabled = true;
                fb5.Enabled = true;
                fb6.Enabled = true;

                fb3.Click += new EventHandler(fb3_Click);
                fb4.Click += new EventHandler(fb4_Click);
                fb5.Click += new EventHandler(fb5_Click);
                fb6.Click += new EventHandler(fb6_Click);
            }
            else
            {
                fb3.Enabled = false;
                fb4.Enabled = false;
                fb5.Enabled = false;
                fb6.Enabled = false;
            }

            // Only the text, colour and handler of Enter are set here; setStartStop later decides
            // whether it is enabled.
            startstopButton.Text = txt.GetText(txt.ENTERSTR);
            startstopButton.BackColor = Const.FBUTTONCOLOR;
            startstopButton.Click += new EventHandler(startstopButton_Click);

            mytxt.Name = "wifi label";
            mytxt.ForeColor = Const.FBUTTONCOLOR;
            mytxt.Font = new System.Drawing.Font("Tahoma", 14, FontStyle.Regular);
            this.Controls.Add(mytxt);
            mytxt.Text = txt.GetText(txt.WIFISTR);
            // The label is sized to its measured text, rounded up, so the whole string fits.
            txtsize1 = GetTxtSize(mytxt.Text, mytxt.Font);
            mytxt.Size = new Size((int)Math.Ceiling(txtsize1.Width), (int)Math.Ceiling(txtsize1.Height));
            // Centres the label on x=134, midway over the bracket OnPaint draws from 67 to 200.
            // Width is cast before halving: a width of 61.7 gives 61/2 = 30, so the left edge is
            // 104.
            mytxt.Location = new Point(134 - (int)txtsize1.Width / 2, 410);
            mytxt.TextAlign = ContentAlignment.TopCenter;

            if (flag == true)
            {
                Label mytxt1 = new Label();
                SizeF txtsize = new SizeF();

                mytxt1.Name = "ftp label";
                mytxt1.ForeColor = Const.FBUTTONCOLOR;
                mytxt1.Font = new System.Drawing.Font("Tahoma", 14, FontStyle.Regular);
                this.Controls.Add(mytxt1);
                mytxt1.Text = txt.GetText(txt.FTPSTR);
                txtsize = GetTxtSize(mytxt1.Text, mytxt1.Font);
                mytxt1.Size = new Size((int)Math.Ceiling(txtsize.Width), (int)Math.Ceiling(txtsize.Height));
                // Centred the same way on x=533, midway over the upload bracket from 333 to 732.
                mytxt1.Location = new Point(533 - (int)txtsize.Width / 2, 405);
                mytxt1.TextAlign = ContentAlignment.TopCenter;
            }
            // The array is filled and added to Controls here. WiFiFtpSettingsMenuInit later puts
            // labels from CreateLabel1 into every element, using the same name pattern.
            label = new Label[2, 7];

            for (int j = 0; j < 2; j++)
            {
                for (int i = 0; i < 7; i++)
                {
                    label[j, i] = new Label();
                    // Names join row and column, so row 0, column 3 gives "label03". Single-digit
                    // indices keep each name unique.
                    label[j, i].Name = "label" + j.ToString() + i.ToString();
                    label[j, i].ForeColor = Const.MENULABELCOLOR;
                    label[j, i].Font = new System.Drawing.Font("Tahoma", 14, FontStyle.Regular);
                    this.Controls.Add(label[j, i]);
                }
            }
            vflag = flag;
            DisableInfo();
        }

        /// <summary>
        /// Draws the brackets under the group captions at y=435: a 15-pixel vertical tick at each
        /// end, joined by a 1-pixel horizontal line. The network bracket runs from 67 to 200, and
        /// the base painting runs after these shapes are drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            int firstgrayline = 67;
            int firstblueline = 200;
            int secondgrayline = 333;
            int secondblueline = 466;
            int thirdgrayline = 599;
            int fourthgrayline = 732;
            int bluey = 435;

            e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), firstgrayline, bluey, 1, 15);
            e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), firstblueline, bluey, 1, 15);
            e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), firstgrayline, bluey, firstblueline - firstgrayline, 1);

            // The upload bracket runs from 333 to 732, a horizontal span of 399, with two inner
            // ticks at 466 and 599. It is drawn only when vflag is true.
            if (vflag == true)
            {
                e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), secondgrayline, bluey, 1, 15);
                e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), secondblueline, bluey, 1, 15);
                e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), thirdgrayline, bluey, 1, 15);
                e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), fourthgrayline, bluey, 1, 15);
                e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), secondgrayline, bluey, fourthgrayline - secondgrayline, 1);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Must be called after the constructor and before the screen is shown.
        /// CommonForm.wifi_ftp_load has to come before setStartStop and logic, because both read
        /// CommonForm.wififtpentry to set the Enter state, the values and the password row.
        /// </summary>
        public void WiFiFtpSettingsMenuInit()
        {

            HeadMenu.Text = txt.GetText(txt.WIFIFTPSETTINGSSTR);
            HeadInit();

            fb1.Text = txt.GetText(txt.SCANSTR);
            fb2.Text = txt.GetText(txt.PASSWORDSTR);


            if (vflag == true)
            {
                fb3.Text = txt.GetText(txt.FTPSERVERSTR);
                fb4.Text = txt.GetText(txt.USERNAMESTR);
                fb5.Text = txt.GetText(txt.PASSWORDSTR);
                fb6.Text = txt.GetText(txt.REMOTEFSTR);
            }

            CommonForm.wifi_ftp_load();

            for (int i = 0; i < 7; i++)
            {
                // Each element is filled again with a label holding a single space; the captions
                // and values are written below.
                label[0, i] = CreateLabel1("label0" + i.ToString(), 14, " ", 2,0,0);
                label[1, i] = CreateLabel1("label1" + i.ToString(), 14, " ", 0,0,0);
            }

            label[0, 0].Text = txt.GetText(txt.WIRELESSNETWORKSTR) + ":";
            // Column 1 has no caption because its value row shows the security type in brackets
            // under the network name.
            label[0, 1].Text = " ";
            label[0, 2].Text = txt.GetText(txt.PASSWORDSTR) + ":";

            if (vflag == true)
            {
                label[0, 3].Text = txt.GetText(txt.FTPSERVERSTR) + ":";
                label[0, 4].Text = txt.GetText(txt.USERNAMESTR) + ":";
                label[0, 5].Text = txt.GetText(txt.PASSWORDSTR) + ":";
                label[0, 6].Text = txt.GetText(txt.REMOTEFOLDERSTR) + ":";
            }
            else
            {
                // Without the upload half, the captions are emptied; ValuetoDisp empties the
                // matching values too, so those rows show nothing.
                label[0, 3].Text = "";
                label[0, 4].Text = "";
                label[0, 5].Text = "";
                label[0, 6].Text = "";
            }

            // Captions sit at x=200 and values at x=210, one row every 25 pixels. The upload rows
            // start at y=250, leaving a gap after the three network rows.
            label[0, 0].Location = new Point(200, 100);
            label[0, 1].Location = new Point(200, 125);
            label[0, 2].Location = new Point(200, 150);
            label[0, 3].Location = new Point(200, 250);
            label[0, 4].Location = new Point(200, 275);
            label[0, 5].Location = new Point(200, 300);
            label[0, 6].Location = new Point(200, 325);

            label[1, 0].Location = new Point(210, 100);
            label[1, 1].Location = new Point(210, 125);
            label[1, 2].Location = new Point(210, 150);
            label[1, 3].Location = new Point(210, 250);
            label[1, 4].Location = new Point(210, 275);
            label[1, 5].Location = new Point(210, 300);
            label[1, 6].Location = new Point(210, 325);

            //for Proper/consistent Disp
            for (int i = 0; i < 7; i++)
            {
                // Only captions are sized here; value labels are sized in ValuetoDisp each time
                // their text is written.
                SetLabelSize(label[0, i]);
            }

            // setStartStop also calls ValuetoDisp, so this one call fills the value row as well as
            // setting Enter.
            setStartStop();
            logic();
        }

        /// <summary>
        /// Copies the shared record into label row 1. The security type is shown in brackets only
        /// when a network name is set. For example, name "Lab" with security "OPEN" shows "Lab" and
        /// "(OPEN)", while an empty name leaves both blank.
        /// </summary>
        private void ValuetoDisp()
        {
            label[1, 0].Text = CommonForm.wififtpentry.Wireless_Name;

            if (CommonForm.wififtpentry.Wireless_Name != "")
            {
                label[1, 1].Text = "(" + CommonForm.wififtpentry.Wireless_Security + ")";
            }
            else
            {
                label[1, 1].Text = "";
            }

            label[1, 2].Text = CommonForm.wififtpentry.Wireless_Password;

            if (vflag == true)
            {
                label[1, 3].Text = CommonForm.wififtpentry.FTP_Server_Name;
                label[1, 4].Text = CommonForm.wififtpentry.FTP_Username;
                label[1, 5].Text = CommonForm.wififtpentry.FTP_Password;
                label[1, 6].Text = CommonForm.wififtpentry.FTP_Folder;
            }
            else
            {
                label[1, 3].Text = "";
                label[1, 4].Text = "";
                label[1, 5].Text = "";
                label[1, 6].Text = "";
            }

            // Each value label is resized after its text changes, so a longer value is not cut
            // off.
            for (int i = 0; i < 7; i++)
            {
                SetLabelSize(label[1, i]);
            }
        }

        /// <summary>
        /// Enter is enabled only when a network name and, but for an OPEN network, a network password are set. When vflag
        /// is true, the server, user name and upload password must also be set. The remote folder
        /// is not required. The method always ends by refreshing the displayed values.
        /// </summary>
        private void setStartStop()
        {
            // The security comparison is exact and case-sensitive; only the string "OPEN" waives
            // the password. For example, with a name set, an empty password and security "OPEN",
            // this test is false, so with vflag false Enter becomes enabled.
            if (((CommonForm.wififtpentry.Wireless_Name == "") ||
                (CommonForm.wififtpentry.Wireless_Password == "" && CommonForm.wififtpentry.Wireless_Security != "OPEN")))
            {
                startstopButton.Enabled = false;
            }
            else
            {
                if (vflag == false)
                {
                    startstopButton.Enabled = true;
                }
                else
                {
                    if ((CommonForm.wififtpentry.FTP_Server_Name == "") ||
                        (CommonForm.wififtpentry.FTP_Username == "") ||
                        (CommonForm.wififtpentry.FTP_Password == ""))
                    {
                        startstopButton.Enabled = false;
                    }
                    else
                    {
                        startstopButton.Enabled = true;
                    }
                }
            }
            ValuetoDisp();
        }

        /// <summary>
        /// Hides the network-password row and blanks and disables fb2 when the security type is
        /// exactly "OPEN"; otherwise it shows them again. It runs after init and after the scan and
        /// password handlers, the two places where the network fields are edited on this screen.
        /// </summary>
        private void logic()
        {
            if (CommonForm.wififtpentry.Wireless_Security == "OPEN")
            {
                label[0,2].Visible = false;
                label[1,2].Visible = false;
                fb2.Text = "";
                fb2.Enabled = false;
            }
            else
            {
                label[0, 2].Visible = true;
                label[1, 2].Visible = true;
                fb2.Text = txt.GetText(txt.PASSWORDSTR);
                fb2.Enabled = true;
            }
        }

        //override is done for the other menu's
        protected override void esc_Click(object sender, EventArgs e)
        {
            // timer1 is disposed before the dialog result is set. Edits made here stay in
            // CommonForm.wififtpentry, but escape does not call wifi_ftp_save.
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        private void startstopButton_Click(object sender, EventArgs e)
        {
            // Saving happens before the result is set, because setting DialogResult on a modal
            // form closes it.
            CommonForm.wifi_ftp_save();

            timer1.Dispose();
            DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Opens the scan dialog modally and waits for it to close. Afterwards logic and
        /// setStartStop re-read the record, so the password row, fb2 and Enter reflect whatever
        /// network fields the scan left in it.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            ScanningMenu fd = new ScanningMenu (true);
            fd.ScanMenuInit(true);
            fd.ShowDialog();
            fd = null;
            logic();
            setStartStop();
        }

        private void fb2_Click(object sender, EventArgs e)
        {
            // This local vflag hides the field of the same name: here it holds whether the input
            // dialog was accepted, not the upload flag.
            bool vflag;
            GetAsciiData fd= new GetAsciiData(CommonForm.wififtpentry.Wireless_Password,32,txt.PASSWORDSTR);
            vflag = fd.Get();
            // The record changes only when Get returns true, so a dismissed dialog keeps the old
            // password.
            if (vflag == true)
            {
                CommonForm.wififtpentry.Wireless_Password = fd.OutputString ;
            }
           
            fd = null;
            // logic runs before setStartStop, matching the order used in WiFiFtpSettingsMenuInit.
            logic();
            setStartStop();

        }

        /// <summary>
        /// Edits the server name through the same accept-then-store pattern. Only setStartStop
        /// follows, since this field does not affect the password row.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            bool vflag;
            GetAsciiData fd = new GetAsciiData(CommonForm.wififtpentry.FTP_Server_Name,32,txt.FTPSERVERSTR);
            vflag = fd.Get();
            if (vflag == true)
            {
                CommonForm.wififtpentry.FTP_Server_Name = fd.OutputString ;
            }
          
            fd = null;
            setStartStop();
        }



        /// <summary>
        /// Same pattern for the upload user name, which setStartStop requires when vflag is true.
        /// </summary>
        private void fb4_Click(object sender, EventArgs e)
        {
            bool vflag;
            GetAsciiData fd = new GetAsciiData(CommonForm.wififtpentry.FTP_Username,16,txt.USERNAMESTR);
            vflag = fd.Get();
            if (vflag == true)
            {
                CommonForm.wififtpentry.FTP_Username = fd.OutputString ;
            }
           
            fd = null;
            setStartStop();
        }

        /// <summary>
        /// Same pattern for the upload password, a field separate from the network password edited
        /// by fb2.
        /// </summary>
        private void fb5_Click(object sender, EventArgs e)
        {
            bool vflag;
            GetAsciiData fd = new GetAsciiData(CommonForm.wififtpentry.FTP_Password,16,txt.PASSWORDSTR);
            vflag = fd.Get();
            if (vflag == true)
            {
                CommonForm.wififtpentry.FTP_Password = fd.OutputString ;
            }
        
            fd = null;
            setStartStop();
        }
        /// <summary>
        /// The remote folder is edited with GetFolderName instead of GetAsciiData. setStartStop
        /// does not require it but refreshes its displayed value.
        /// </summary>
        private void fb6_Click(object sender, EventArgs e)
        {
            bool vflag;
            GetFolderName fd = new GetFolderName(CommonForm.wififtpentry.FTP_Folder,32,txt.REMOTEFOLDERSTR);
            vflag = fd.Get();
            if (vflag == true)
            {
                 CommonForm.wififtpentry.FTP_Folder = fd.OutputString ;
            }
       
            fd = null;
            setStartStop();
        }

    }

    #endregion

    /// <summary>
    /// Help menu whose only active key is fb1 (escape). Picture buttons in two rows each open a
    /// sub-screen, with text labels and red lines grouping them on the screen.
    /// </summary>
    public class TI_HelpMenu : CommonForm
    {
        public TI_HelpMenu()
            : base()
        {
            Name = "TIHelpMenu";

            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            fb1.Text = txt.GetText(txt.ESCSTR);

            fb1.Click += new EventHandler(fb1_Click);

            HeadMenu.Text = txt.GetText(txt.HELP_MENUSTR);

            // Buttons sit 161 pixels apart (27, 188, 349, 510, 671) in rows at y=102 and y=239.
            // The buttons at 510 and 671 share one handler and so open the same screen.
            CreateBmButton(27, 102, @var.bmbimglist.Images[12], new EventHandler(bmbutton0_Click));
            CreateBmButton(188, 102, @var.bmbimglist.Images[6], new EventHandler(bmbutton1_Click));
            CreateBmButton(349, 102, @var.bmbimglist.Images[13], new EventHandler(bmbutton2_Click));
            CreateBmButton(510, 102, @var.bmbimglist.Images[7], new EventHandler(bmbutton3_4_Click));
            CreateBmButton(671, 102, @var.bmbimglist.Images[8], new EventHandler(bmbutton3_4_Click));
            CreateBmButton(188, 239, @var.bmbimglist.Images[5], new EventHandler(bmbutton5_Click));
            CreateBmButton(349, 239, @var.bmbimglist.Images[11], new EventHandler(bmbutton6_Click));
            CreateBmButton(510, 239, @var.bmbimglist.Images[2], new EventHandler(bmbutton7_Click));

            CreateLabel("l1", 14, txt.MANUALMEASUREMENTSSTR, 1, 158, 70);
            CreateLabel("l2", 14, txt.AUTOMATICTESTSTR, 1, 560, 70);


            CreateLabel("l3", 14, txt.SINGLEENDSTR, 1, 78, 163);
            CreateLabel("l4", 14, txt.ENDTOENDSTR, 1, 236, 163);
            CreateLabel("l5", 14, txt.SINGLEENDSTR, 1, 399, 163);
            CreateLabel("l6", 14, txt.ENDTOENDSTR, 1, 641, 163);
            CreateLabel("l7", 14, txt.FAULTLOCATIONSTR, 1, 399, 207);
            CreateLabel("l8", 14, txt.PREMEASUREMENTSSTR, 1, 236, 300);
            CreateLabel("l9", 14, txt.TDRSTR, 1, 399, 300);
            CreateLabel("l10", 14, txt.ACTIVEBRIDGESTR, 1, 560, 300);
            CreateRedLine(27, 94, 264);
            CreateRedLine(349, 94, 425);
            CreateRedLine(188, 231, 425);
        }


        /// <summary>
        /// Closes the menu with Cancel after disposing timer1, the same steps the settings screen
        /// uses for escape.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }


        /// <summary>
        /// Each button handler shows its screen modally, so this menu waits until that screen is
        /// closed. Clearing fd afterwards only drops the local reference.
        /// </summary>
        private void bmbutton0_Click(object sender, EventArgs e)
        {
            HelpMenu0 fd = new HelpMenu0();
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton1_Click(object sender, EventArgs e)
        {
            HelpMenu1 fd = new HelpMenu1();
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton2_Click(object sender, EventArgs e)
        {
            // Unlike the other buttons, this one opens a HelpDisp screen chosen by a text key
            // instead of a dedicated menu class.
            HelpDisp fd = new HelpDisp("selt_hlp");
            fd.ShowDialog();
            fd = null;
        }


        /// <summary>
        /// Shared by both buttons at the right end of the top row.
        /// </summary>
        private void bmbutton3_4_Click(object sender, EventArgs e)
        {
            HelpMenu2 fd = new HelpMenu2();
            fd.ShowDialog();
            fd = null;
        }

        /// <summary>
        /// Opens the second-level menu defined below in this document.
        /// </summary>
        private void bmbutton5_Click(object sender, EventArgs e)
        {
            TI_HelpMenu3 fd = new TI_HelpMenu3();
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton6_Click(object sender, EventArgs e)
        {
            HelpMenu4 fd = new HelpMenu4();
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton7_Click(object sender, EventArgs e)
        {
            HelpMenu5 fd = new HelpMenu5();
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton8_Click(object sender, EventArgs e)
        {
            HelpMenu6 fd = new HelpMenu6();
            fd.ShowDialog();
            fd = null;
        }
    }

    /// <summary>
    /// Second-level help menu built like TI_HelpMenu: fb1 closes it, and eight picture buttons each
    /// open a HelpDisp screen for one text key.
    /// </summary>
    public class TI_HelpMenu3 : CommonForm
    {
        public TI_HelpMenu3()
            : base()
        {
            Name = "TIHelpMenu3";

            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            fb1.Text = txt.GetText(txt.ESCSTR);

            fb1.Click += new EventHandler(fb1_Click);

            HeadMenu.Text = txt.GetText(txt.HELP_PRESTR);

            // Buttons sit 162 pixels apart (24, 186, 348, 510, 672) in rows at y=110 and y=294.
            CreateBmButton(24, 110, @var.bmbimglist.Images[34], new EventHandler(bmbutton0_Click));
            CreateBmButton(186, 110, @var.bmbimglist.Images[21], new EventHandler(bmbutton1_Click));
            CreateBmButton(348, 110, @var.bmbimglist.Images[31], new EventHandler(bmbutton2_Click));
            CreateBmButton(510, 110, @var.bmbimglist.Images[23], new EventHandler(bmbutton3_Click));
            CreateBmButton(672, 110, @var.bmbimglist.Images[19], new EventHandler(bmbutton4_Click));
            CreateBmButton(186, 294, @var.bmbimglist.Images[29], new EventHandler(bmbutton5_Click));
            CreateBmButton(348, 294, @var.bmbimglist.Images[28], new EventHandler(bmbutton6_Click));
            CreateBmButton(510, 294, @var.bmbimglist.Images[20], new EventHandler(bmbutton7_Click));

            CreateLabel("l1", 14, txt.SINGLETESTSSTR, 1, 399, 76);
            CreateLabel("l2", 14, txt.VOLTAGESSTR, 1, 75, 173);
            CreateLabel("l3", 14, txt.CURRENTSTR, 1, 237, 173);
            CreateLabel("l4", 14, txt.RESISTANCESTR, 1, 399, 173);
            CreateLabel("l5", 14, txt.INSULATION_STR, 1, 561, 173);
            CreateLabel("l6", 14, txt.CAPACITANCESTR, 1, 722, 173);
            CreateLabel("l7", 14, txt.AUTOTESTSEQUENCESSTR, 1, 399, 260);
            CreateLabel("l10", 14, txt.QUICKTESTSTR, 1, 237, 357);
            CreateLabel("l11", 14, txt.QUALITYTESTSTR, 1, 399, 357);
            CreateLabel("l12", 14, txt.CONDITIONSTR, 1, 561, 357);
            CreateRedLine(24, 103, 750);
            CreateRedLine(186, 287, 426);
        }

        /// <summary>
        /// Closes with Cancel after disposing timer1, returning control to the TI_HelpMenu handler
        /// that opened it.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }



        /// <summary>
        /// Each handler shows HelpDisp modally with its own key and waits until it is closed.
        /// </summary>
        private void bmbutton0_Click(object sender, EventArgs e)
        {
            HelpDisp fd = new HelpDisp("f_volt_hlp");
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton1_Click(object sender, EventArgs e)
        {
            HelpDisp fd = new HelpDisp("f_curr_hlp");
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton2_Click(object sender, EventArgs e)
        {
            HelpDisp fd = new HelpDisp("f_r_loop_hlp");
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton3_Click(object sender, EventArgs e)
        {
            HelpDisp fd = new HelpDisp("f_iso_hlp");
            fd.ShowDialog();
            fd = null;
        }

        private void bmbutton4_Click(object sender, EventArgs e)
        {
            HelpDisp fd = new HelpDisp("f_capac_hlp");
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton5_Click(object sender, EventArgs e)
        {
            HelpDisp fd = new HelpDisp("quick_hlp");
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton6_Click(object sender, EventArgs e)
        {
            HelpDisp fd = new HelpDisp("qual_hlp");
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton7_Click(object sender, EventArgs e)
        {
            HelpDisp fd = new HelpDisp("surv_hlp");
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton8_Click(object sender, EventArgs e)
        {
            HelpDisp fd = new HelpDisp("ton_gen_hlp");
            fd.ShowDialog();
            fd = null;
        }


        private void bmbutton9_Click(object sender, EventArgs e)
        {
            HelpDisp fd = new HelpDisp("f_temper_hlp");
            fd.ShowDialog();
            fd = null;
        }
    }
}
