/*
 * Shows a menu where the operator picks which result formats to transfer (result file, PDF, HTML,
 * CSV) and how PDF, HTML and CSV documents are built. Function buttons fb2 to fb5 flip format
 * flags held on DataTransferMenu, and the option buttons edit stpdoc, the document setup loaded in
 * TransferResultMenuInit. Every change ends in logic(), which works out from those flags and
 * stpdoc which option buttons are shown and highlighted, repaints the frames drawn in OnPaint and
 * re-enables the start button through setstartstop. TransferResultMenuInit must run after the
 * constructor, because it creates the labels that OnPaint reads and loads stpdoc. The start button
 * saves stpdoc and opens TransferCommonMenu as a modal dialog.
 */
namespace DorroDor
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Menu for selecting the file formats of the transferred result data
    /// </summary>
    class TransferResultMenu : MeasForm
    {

        /// <summary>
        /// Button for the document setup
        /// </summary>
        protected System.Windows.Forms.Button setup_button;

        /// <summary>
        /// Caption button of the list separator group
        /// </summary>
        protected System.Windows.Forms.Button separator_button;

        /// <summary>
        /// Button for the tab list separator
        /// </summary>
        protected System.Windows.Forms.Button tabseparator_button;

        /// <summary>
        /// Button for the semicolon list separator
        /// </summary>
        protected System.Windows.Forms.Button semicolonseparator_button;

        /// <summary>
        /// Button for the comma list separator
        /// </summary>
        protected System.Windows.Forms.Button commaseparator_button;

        /// <summary>
        /// Button for graphics data
        /// </summary>
        protected System.Windows.Forms.Button graphics_button;

        /// <summary>
        /// Button for alpha numerics data
        /// </summary>
        protected System.Windows.Forms.Button alphanum_button;

        /// <summary>
        /// Button for color graphics
        /// </summary>
        protected System.Windows.Forms.Button color_button;

        /// <summary>
        /// Button for black and white graphics
        /// </summary>
        protected System.Windows.Forms.Button bw_button;

        /// <summary>
        /// Index 0 holds the "select format" prompt and 1 to 4 hold the yes/no state of the result,
        /// PDF, HTML and CSV formats. The entries stay null until TransferResultMenuInit creates
        /// them, and OnPaint reads the Top of entries 2 to 4.
        /// </summary>
        private System.Windows.Forms.Label[] menulabel = new System.Windows.Forms.Label[5]; // Label

        private @var.SetupDocument stpdoc;


        /// <summary>
        /// TransferResultMenu constructor
        /// </summary>
        public TransferResultMenu()
            : base()
        {
            int left, width, smallwidth, height;
            int menubutton_offset_x;
            int separator_left;
            int color_left;
            int right_left;
            int line;
            int line1;
            int line2;
            int line3;
            int line4;
            int line5;

            // Worked layout: left = 400 - 196 / 2 = 302, so the setup button spans x 302 to 498.
            // color_left = 67 + 131 + 80 = 278, which puts the color and BW column to the right of
            // the graphics column (67 to 263). The rows come out as line1 = 140, line2 = 180,
            // line3 = 240, line4 = 280 and line5 = 320.
            width = 196;
            smallwidth = 111;
            left = 400 - width / 2;
            menubutton_offset_x = 67;
            separator_left = 336;
            color_left = menubutton_offset_x + 131 + 80;
            right_left = 544;
            height = 30;
            line = 70;
            line1 = line + 70;
            line2 = line1 + 40;
            line3 = line + 100 + 70;
            line4 = line3 + 40;
            line5 = line4 + 40;

            @var.measid = 1;

            base.Name = "TransferResultMenu";
            // fb1 and fb6 are switched off and get no handler. fb2 to fb5 are the four format
            // toggles wired below.
            fb1.Enabled = false;
            fb2.Enabled = true;
            fb3.Enabled = true;
            fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = false;

            #region fb2
            fb2.Click += new System.EventHandler(fb2_Click);
            #endregion

            #region fb3
            fb3.Click += new System.EventHandler(fb3_Click);
            #endregion

            #region fb4
            fb4.Click += new System.EventHandler(fb4_Click);
            #endregion

            #region fb5
            fb5.Click += new System.EventHandler(fb5_Click);
            #endregion

            #region startstop
            // The start button only takes its color and text here; whether it is enabled is
            // decided later by setstartstop.
            startstopButton.BackColor = Const.FBUTTONCOLOR;
            startstopButton.Text = txt.GetText(txt.ENTERSTR);
            #endregion

            #region setup
            this.setup_button = new System.Windows.Forms.Button();
            setup_button.Location = new System.Drawing.Point(left, line);
            setup_button.Name = "setup_button";
            setup_button.Size = new System.Drawing.Size(width, height);
            setup_button.TabIndex = 0;
            setup_button.BackColor = Const.FBUTTONCOLOR;
            setup_button.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.Controls.Add(this.setup_button);
            setup_button.Text = txt.GetText(txt.DOCSETUPSTR);
            setup_button.Click += new System.EventHandler(this.setup_button_Click);
            #endregion

            #region graphics
            this.graphics_button = new System.Windows.Forms.Button();
            graphics_button.Location = new System.Drawing.Point(menubutton_offset_x, line1);
            graphics_button.Name = "graphics_button";
            graphics_button.Size = new System.Drawing.Size(width, height);
            graphics_button.TabIndex = 0;
            graphics_button.BackColor = Const.FBUTTONCOLOR;
            graphics_button.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.Controls.Add(this.graphics_button);
            graphics_button.Text = txt.GetText(txt.DOCGRAPHICSSTR);
            graphics_button.Click += new System.EventHandler(this.graphics_button_Click);
            #endregion

            #region alphanum
            this.alphanum_button = new System.Windows.Forms.Button();
            alphanum_button.Location = new System.Drawing.Point(menubutton_offset_x, line2);
            alphanum_button.Name = "alphanum_button";
            alphanum_button.Size = new System.Drawing.Size(width, height);
            alphanum_button.TabIndex = 0;
            alphanum_button.BackColor = Const.FBUTTONCOLOR;
            alphanum_button.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.Controls.Add(this.alphanum_button);
            alphanum_button.Text = txt.GetText(txt.DOCALPHANUMERICSTR);
            alphanum_button.Click += new System.EventHandler(this.alphanum_button_Click);
            #endregion

            #region color
            this.color_button = new System.Windows.Forms.Button();
            color_button.Location = new System.Drawing.Point(color_left, line1);
            color_button.Name = "color_button";
            color_button.Size = new System.Drawing.Size(smallwidth, height);
            color_button.TabIndex = 0;
            color_button.BackColor = Const.FBUTTONCOLOR;
            color_button.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.Controls.Add(this.color_button);
            color_button.Text = txt.GetText(txt.COLORDOCSTR);
            color_button.Click += new System.EventHandler(this.color_button_Click);
            #endregion

            #region bw
            this.bw_button = new System.Windows.Forms.Button();
            bw_button.Location = new System.Drawing.Point(color_left, line2);
            bw_button.Name = "bw_button";
            bw_button.Size = new System.Drawing.Size(smallwidth, height);
            bw_button.TabIndex = 0;
            bw_button.BackColor = Const.FBUTTONCOLOR;
            bw_button.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.Controls.Add(this.bw_button);
            bw_button.Text = txt.GetText(txt.BWDOCSTR);
            bw_button.Click += new System.EventHandler(this.bw_button_Click);
            #endregion

            #region separator
            // Caption of the list separator group. It is disabled and has no click handler, so it
            // only labels the three separator buttons to its right.
            this.separator_button = new System.Windows.Forms.Button();
            separator_button.Location = new System.Drawing.Point(separator_left, line3);
            separator_button.Name = "separator_button";
            separator_button.Size = new System.Drawing.Size(width, height);
            separator_button.TabIndex = 0;
            separator_button.BackColor = Const.FBUTTONCOLOR;
            separator_button.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.Controls.Add(this.separator_button);
            separator_button.Text = txt.GetText(txt.DOCSEPARATORSTR);
            separator_button.Enabled = false;
            #endregion

            #region semicolonseparator
            this.semicolonseparator_button = new System.Windows.Forms.Button();
            semicolonseparator_button.Location = new System.Drawing.Point(right_left, line3);
            semicolonseparator_button.Name = "semicolonseparator_button";
            semicolonseparator_button.Size = new System.Drawing.Size(smallwidth, height);
            semicolonseparator_button.TabIndex = 0;
            semicolonseparator_button.BackColor = Const.FBUTTONCOLOR;
            semicolonseparator_button.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.Controls.Add(this.semicolonseparator_button);
            semicolonseparator_button.Text = txt.GetText(txt.SEMICOLONSTR);
            semicolonseparator_button.Click += new System.EventHandler(this.semicolonseparator_button_Click);
            #endregion

            #region tabseparator
            this.tabseparator_button = new System.Windows.Forms.Button();
            tabseparator_button.Location = new System.Drawing.Point(right_left, line4);
            tabseparator_button.Name = "tabseparator_button";
            tabseparator_button.Size = new System.Drawing.Size(smallwidth, height);
            tabseparator_button.TabIndex = 0;
            tabseparator_button.BackColor = Const.FBUTTONCOLOR;
            tabseparator_button.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.Controls.Add(this.tabseparator_button);
            tabseparator_button.Text = txt.GetText(txt.TABSTR);
            tabseparator_button.Click += new System.EventHandler(this.tabseparator_button_Click);
            #endregion

            #region commaseparator
            this.commaseparator_button = new System.Windows.Forms.Button();
            commaseparator_button.Location = new System.Drawing.Point(right_left, line5);
            commaseparator_button.Name = "commaseparator_button";
            commaseparator_button.Size = new System.Drawing.Size(smallwidth, height);
            commaseparator_button.TabIndex = 0;
            commaseparator_button.BackColor = Const.FBUTTONCOLOR;
            commaseparator_button.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.Controls.Add(this.commaseparator_button);
            commaseparator_button.Text = txt.GetText(txt.COMMASTR);
            commaseparator_button.Click += new System.EventHandler(this.commaseparator_button_Click);
            #endregion

            // The menu is created with every option button visible; logic() hides the ones that do
            // not apply once TransferResultMenuInit has run.
            DisableInfo();  
        }

        #region OnPaint
        /// <summary>
        /// OnPaint override method for drawing the frames and connecting lines of the option buttons
        /// </summary>
        /// <param name="e">paint event arguments</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Each group gets a frame 5 pixels outside its buttons. The PDF and HTML labels are
            // tied to the graphics group and the CSV label to the separator group by connecting
            // lines. When a group is hidden, its lines are drawn with the Const.BGCOLOR pen
            // instead of the button color.
            int x, y, w, h;
            Pen BACKPEN, LGREEN2PEN;

            BACKPEN = new Pen(Const.FBUTTONCOLOR);
            LGREEN2PEN = new Pen(Const.BGCOLOR);

            // Setup frame: x = 297, y = 65, w = 498 + 5 - 297 = 206, h = 100 + 5 - 65 = 40.
            x = setup_button.Left - 5;
            y = setup_button.Top - 5;
            w = setup_button.Right + 5 - x;
            h = setup_button.Bottom + 5 - y;
            if (setup_button.Visible)
            {
                e.Graphics.DrawRectangle(BACKPEN, x, y, w, h);
            }
            else
            {
                e.Graphics.DrawRectangle(LGREEN2PEN, x, y, w, h);
            }

            // The graphics frame spans from the graphics button to the right edge of the color
            // button and the bottom of the BW button: x = 62, y = 135, w = 389 + 5 - 62 = 332, h =
            // 210 + 5 - 135 = 80. It counts as shown when either graphics or alphanumerics is
            // visible.
            x = graphics_button.Left - 5;
            y = graphics_button.Top - 5;
            w = color_button.Right + 5 - x;
            h = bw_button.Bottom + 5 - y;
            if ((alphanum_button.Visible) || (graphics_button.Visible))
            {
                e.Graphics.DrawRectangle(BACKPEN, x, y, w, h);
            }
            else
            {
                e.Graphics.DrawRectangle(LGREEN2PEN, x, y, w, h);
            }

            // Separator frame: x = 331, y = 235, w = 655 + 5 - 331 = 329, h = 355 - 235 = 120,
            // which covers the caption and all three separator buttons.
            x = separator_button.Left - 5;
            y = separator_button.Top - 5;
            w = tabseparator_button.Right + 5 - x;
            h = commaseparator_button.Bottom + 5 - y;
            if (separator_button.Visible)
            {
                e.Graphics.DrawRectangle(BACKPEN, x, y, w, h);
            }
            else
            {
                e.Graphics.DrawRectangle(LGREEN2PEN, x, y, w, h);
            }


            // Vertical line at the x of the CSV label (599), from just above that label up to the
            // separator frame's bottom edge (355). With the label at top 416 it runs from y 411 to
            // 355.
            x = 599;
            y = menulabel[4].Top - 5;
            h = commaseparator_button.Bottom + 5;
            if (separator_button.Visible)
            {
                e.Graphics.DrawLine(BACKPEN, x, y, x, h);
            }
            else
            {
                e.Graphics.DrawLine(LGREEN2PEN, x, y, x, h);
            }

            // Short 10-pixel stub rising from the HTML label (x 466) to the horizontal connector
            // drawn further below.
            x = 466;
            y = menulabel[3].Top - 5;
            w = x;
            h = y - 10;
            if ((alphanum_button.Visible) || (graphics_button.Visible))
            {
                e.Graphics.DrawLine(BACKPEN, x, y, w, h);
            }
            else
            {
                e.Graphics.DrawLine(LGREEN2PEN, x, y, w, h);
            }
          
            // The same kind of stub for the PDF label at x 333. It ends on the same connector
            // height because both labels share top 416.
            x = 333;
            y = menulabel[2].Top - 5;
            w = x;
            h = y - 10;
            if ((alphanum_button.Visible) || (graphics_button.Visible))
            {
                e.Graphics.DrawLine(BACKPEN, x, y, w, h);
            }
            else
            {
                e.Graphics.DrawLine(LGREEN2PEN, x, y, w, h);
            }
                    
            // Horizontal connector 15 pixels above the labels, from x 466 leftward to x 135. It
            // joins the PDF and HTML stubs.
            x = 466;
            y = menulabel[3].Top - 15;
            w = 135;
            h = y;
            if ((alphanum_button.Visible) || (graphics_button.Visible))
            {
                e.Graphics.DrawLine(BACKPEN, x, y, w, h);
            }
            else
            {
                e.Graphics.DrawLine(LGREEN2PEN, x, y, w, h);
            }

            // Vertical drop at x 135 from the connector up to the bottom of the graphics frame
            // (alphanum bottom 210 + 5 = 215), which closes the path from the PDF and HTML labels
            // to their option group.
            x = 135;
            y = menulabel[3].Top - 15;
            w = x;
            h = alphanum_button.Bottom + 5;
            if ((alphanum_button.Visible) || (graphics_button.Visible))
            {
                e.Graphics.DrawLine(BACKPEN, x, y, w, h);
            }
            else
            {
                e.Graphics.DrawLine(LGREEN2PEN, x, y, w, h);
            }
            // The base paint runs after the frames and lines have been drawn.
            base.OnPaint(e);
        }
        #endregion

        #region TransferResultMenuInit
        /// <summary>
        /// Initialization and logic display of selected buttons of TransferResultMenu
        /// </summary>
        public void TransferResultMenuInit()
        {

            // Needs to be called once after construction and before the menu is shown; OnPaint and
            // logic depend on the labels and the stpdoc set here.
            byte j;

            fb2.Text = txt.GetText(txt.RESSTR);
            fb3.Text = txt.GetText(txt.PDFSTR);
            fb4.Text = txt.GetText(txt.HTMLSTR);
            fb5.Text = txt.GetText(txt.CSVSTR);

            // Direction 0 picks the USB heading; any other value picks the FTP heading.
            if (DataTransferMenu.Direction == 0)
            {
                HeadMenu.Text = txt.GetText(txt.RES_TO_USBSTR);
            }
            else
            {
                HeadMenu.Text = txt.GetText(txt.RES_TO_FTPSTR);
            }

            for (j = 0; j < 5; j++)
            {
                // All five labels start with a single space as text; the real text is set right
                // after.
                menulabel[j] = CreateLabel1("menulabel" + j.ToString(), 14F, " ", 1, 0, 0);
            }
            menulabel[0].Text = txt.GetText(txt.SELECTFORMATSTR);
            menulabel[0].Location = new System.Drawing.Point(399, 365);
            SetLabelSize(menulabel[0]);
            // Sets the yes/no text of labels 1 to 4. This runs before the document setup is loaded
            // below.
            SetYesNoLabel();

            HeadInit();

            // The setup is reloaded on each initialization, so stpdoc starts from the stored
            // values each time the menu is opened.
            @var.setupdocument_load();
            stpdoc = @var.setupdocument;

            // Applies the loaded setup and the current format flags to the buttons before the menu
            // is displayed.
            logic();
        }
        #endregion

        #region logic
        /// <summary>
        /// Central refresh, called after every change. It colors the toggles from stpdoc
        /// (LGREENBUTTONCOLOR means on), shows only the option groups that apply to the selected
        /// formats, repaints and updates the start button.
        /// </summary>
        private void logic()
        {

            #region buttons
            if (stpdoc.Setup)
            {
                setup_button.BackColor = Const.LGREENBUTTONCOLOR;
            }
            else
            {
                setup_button.BackColor = Const.FBUTTONCOLOR;
            }

            if (stpdoc.Graphics)
            {
                graphics_button.BackColor = Const.LGREENBUTTONCOLOR;
            }
            else
            {
                graphics_button.BackColor = Const.FBUTTONCOLOR;
            }

            if (stpdoc.Alphanumerics)
            {
                alphanum_button.BackColor = Const.LGREENBUTTONCOLOR;
            }
            else
            {
                alphanum_button.BackColor = Const.FBUTTONCOLOR;
            }
            #endregion

            // With none of PDF, HTML or CSV chosen, no document options apply and every option
            // button is hidden. This happens even when the result format is on.
            if ((!DataTransferMenu.PdfType) && (!DataTransferMenu.HtmlType) && (!DataTransferMenu.CsvType))
            {
                setup_button.Visible = false;
                graphics_button.Visible = false;
                alphanum_button.Visible = false;
                color_button.Visible = false;
                bw_button.Visible = false;

                separator_button.Visible = false;
                tabseparator_button.Visible = false;
                semicolonseparator_button.Visible = false;
                commaseparator_button.Visible = false;
            }
            else
            {
                #region Document setup
                setup_button.Visible = true;
                #endregion

                #region graphics and alpha-numerics
                // Graphics and alphanumerics only matter for PDF and HTML. Color and BW are shown
                // only while Graphics is on, and their highlight is only updated then. Any
                // GraphicsFormat other than Color lights BW.
                if ((DataTransferMenu.PdfType) || (DataTransferMenu.HtmlType))
                {
                    graphics_button.Visible = true;
                    alphanum_button.Visible = true;

                    if (stpdoc.Graphics)
                    {
                        color_button.Visible = true;
                        bw_button.Visible = true;
                        if (stpdoc.GraphicsFormat == @var.graphicsformat.Color)
                        {
                            color_button.BackColor = Const.LGREENBUTTONCOLOR;
                            bw_button.BackColor = Const.FBUTTONCOLOR;
                        }
                        else
                        {
                            color_button.BackColor = Const.FBUTTONCOLOR;
                            bw_button.BackColor = Const.LGREENBUTTONCOLOR;
                        }
                    }
                    else
                    {
                        color_button.Visible = false;
                        bw_button.Visible = false;
                    }
                }
                else
                {
                    graphics_button.Visible = false;
                    alphanum_button.Visible = false;
                    color_button.Visible = false;
                    bw_button.Visible = false;
                }
                #endregion

                #region Csv
                if (DataTransferMenu.CsvType)
                {
                    separator_button.Visible = true;
                    tabseparator_button.Visible = true;
                    semicolonseparator_button.Visible = true;
                    commaseparator_button.Visible = true;
                    // Comma is enabled again first, so it comes back whenever the decimal
                    // separator is not a comma.
                    commaseparator_button.Enabled = true;

                    // When the registry decimal separator is a comma, comma is blocked as list
                    // separator and a stored Comma becomes Tab. This keeps the list and decimal
                    // separators different. Example: ListSeparator Comma with decimal "," → comma
                    // disabled, ListSeparator Tab, Tab lit. The change is only in stpdoc until the
                    // start button saves it.
                    if (MainForm.ReadDecimalSeparatorFromRegistry() == ",")
                    {
                        commaseparator_button.Enabled = false;
                        if (stpdoc.ListSeparator == @var.listseparator.Comma)
                        {
                            stpdoc.ListSeparator = @var.listseparator.Tab;
                        }
                    }

                    // Exactly one separator button is lit. A value other than these three leaves
                    // the colors as they were.
                    switch (stpdoc.ListSeparator)
                    {
                        case @var.listseparator.Tab:
                            tabseparator_button.BackColor = Const.LGREENBUTTONCOLOR;
                            semicolonseparator_button.BackColor = Const.FBUTTONCOLOR;
                            commaseparator_button.BackColor = Const.FBUTTONCOLOR;
                            break;

                        case @var.listseparator.Semicolon:
                            tabseparator_button.BackColor = Const.FBUTTONCOLOR;
                            semicolonseparator_button.BackColor = Const.LGREENBUTTONCOLOR;
                            commaseparator_button.BackColor = Const.FBUTTONCOLOR;
                            break;

                        case @var.listseparator.Comma:
                            tabseparator_button.BackColor = Const.FBUTTONCOLOR;
                            semicolonseparator_button.BackColor = Const.FBUTTONCOLOR;
                            commaseparator_button.BackColor = Const.LGREENBUTTONCOLOR;
                            break;
                    }
                }
                else
                {
                    separator_button.Visible = false;
                    tabseparator_button.Visible = false;
                    semicolonseparator_button.Visible = false;
                    commaseparator_button.Visible = false;
                }
                #endregion
            }


            // Refresh forces OnPaint to run now, so the frames and connecting lines match the
            // visibility just set.
            this.Refresh();
            setstartstop();
        }
        #endregion

 
        #region setup_button_Click
        /// <summary>
        /// Toggles the document setup part. The start button may change state because setstartstop
        /// counts Setup as a PDF/HTML option.
        /// </summary>
        private void setup_button_Click(object sender, System.EventArgs e)
        {
            stpdoc.Setup = !stpdoc.Setup;
            logic(); 
        }
        #endregion

        #region tabseparator_button_Click, semicolonseparator_button_Click, commaseparator_button_Click
        /// <summary>
        /// The separator handlers only store the choice and let logic() relight the buttons. A
        /// comma chosen while the decimal separator is a comma cannot happen, since that button is
        /// disabled, and logic() would replace it with Tab.
        /// </summary>
        private void tabseparator_button_Click(object sender, System.EventArgs e)
        {
            stpdoc.ListSeparator = @var.listseparator.Tab;
            logic();
        }

        private void semicolonseparator_button_Click(object sender, System.EventArgs e)
        {
            stpdoc.ListSeparator = @var.listseparator.Semicolon;
            logic();
        }

        private void commaseparator_button_Click(object sender, System.EventArgs e)
        {
            stpdoc.ListSeparator = @var.listseparator.Comma;
            logic();
        }

        #endregion

        #region graphics_button_Click, alphanum_button_Click
        /// <summary>
        /// Turning Graphics on makes logic() show the color and BW buttons; turning it off hides
        /// them.
        /// </summary>
        private void graphics_button_Click(object sender, System.EventArgs e)
        {
            stpdoc.Graphics = !stpdoc.Graphics;
            logic();
        }

        private void alphanum_button_Click(object sender, System.EventArgs e)
        {
            stpdoc.Alphanumerics = !stpdoc.Alphanumerics;
            logic();
        }

        #endregion

        #region color_button_Click, bw_button_Click
        /// <summary>
        /// Color and BW are exclusive: one GraphicsFormat value decides which of the two is lit.
        /// </summary>
        private void color_button_Click(object sender, System.EventArgs e)
        {
            stpdoc.GraphicsFormat = @var.graphicsformat.Color;
            logic();
        }

        private void bw_button_Click(object sender, System.EventArgs e)
        {
            stpdoc.GraphicsFormat = @var.graphicsformat.BW;
            logic();
        }
        #endregion

        #region SetYesNoLabel
        private void SetYesNoLabel()
        {
            if (DataTransferMenu.ResType)
            {
                menulabel[1].Text = txt.GetText(txt.YESSTR);
            }
            else
            {
                menulabel[1].Text = txt.GetText(txt.NOSTR);
            }

            if (DataTransferMenu.PdfType)
            {
                menulabel[2].Text = txt.GetText(txt.YESSTR);
            }
            else
            {
                menulabel[2].Text = txt.GetText(txt.NOSTR);
            }

            if (DataTransferMenu.HtmlType)
            {
                menulabel[3].Text = txt.GetText(txt.YESSTR);
            }
            else
            {
                menulabel[3].Text = txt.GetText(txt.NOSTR);
            }

            if (DataTransferMenu.CsvType)
            {
                menulabel[4].Text = txt.GetText(txt.YESSTR);
            }
            else
            {
                menulabel[4].Text = txt.GetText(txt.NOSTR);
            }

            // The label x positions 333, 466 and 599 are the same x values OnPaint uses for its
            // connecting lines, so moving a label needs the matching change there.
            menulabel[1].Location = new System.Drawing.Point(200, 416);
            menulabel[2].Location = new System.Drawing.Point(333, 416);
            menulabel[3].Location = new System.Drawing.Point(466, 416);
            menulabel[4].Location = new System.Drawing.Point(599, 416);
            SetLabelSize(menulabel[1]);
            SetLabelSize(menulabel[2]);
            SetLabelSize(menulabel[3]);
            SetLabelSize(menulabel[4]);

            @var.doctype.PdfType = DataTransferMenu.PdfType;
            @var.doctype.HtmlType = DataTransferMenu.HtmlType;
            @var.doctype.CsvType = DataTransferMenu.CsvType;
            setstartstop();
        }
        #endregion

        #region RES_Click
        /// <summary>
        /// Each format toggle flips its flag, then updates the labels and runs logic(), so
        /// visibility and the start button follow immediately.
        /// </summary>
        private void fb2_Click(object sender, System.EventArgs e)
        {
            DataTransferMenu.ResType = !DataTransferMenu.ResType;
            SetYesNoLabel();
            logic();
        }
        #endregion

        #region PDF_Click
        private void fb3_Click(object sender, System.EventArgs e)
        {
            DataTransferMenu.PdfType = !DataTransferMenu.PdfType;
            SetYesNoLabel();
            logic(); 
        }
        #endregion

        #region HTML_Click
        private void fb4_Click(object sender, System.EventArgs e)
        {
            DataTransferMenu.HtmlType = !DataTransferMenu.HtmlType;
            SetYesNoLabel();
            logic(); 
        }
        #endregion

        #region CSV_Click
        private void fb5_Click(object sender, System.EventArgs e)
        {
            DataTransferMenu.CsvType = !DataTransferMenu.CsvType;
            SetYesNoLabel();
            logic(); 
        }
        #endregion

        #region setstartstop
        /// <summary>
        /// Decides whether a transfer can start. Example: only PDF on and Setup, Graphics and
        /// Alphanumerics all off → disabled; switching Graphics on → enabled. The result or CSV
        /// format alone is always enough. With no format on, the button stays disabled.
        /// </summary>
        private void setstartstop()
        {
            if ((!DataTransferMenu.ResType) && (!DataTransferMenu.PdfType) && (!DataTransferMenu.HtmlType) && (!DataTransferMenu.CsvType))
            {
                startstopButton.Enabled = false;
            }
            else if ((DataTransferMenu.ResType) || (DataTransferMenu.CsvType))
            {
                startstopButton.Enabled = true;
            }
            else if ((DataTransferMenu.PdfType) || (DataTransferMenu.HtmlType))
            {
                if ((!stpdoc.Setup) && (!stpdoc.Graphics) && (!stpdoc.Alphanumerics))
                {
                    startstopButton.Enabled = false;
                }
                else
                {
                    startstopButton.Enabled = true;
                }
            }
        }
        #endregion

        #region startstop_Click
        /// <summary>
        /// Keeps the user's Graphics choice while the transfer dialog runs with Graphics forced
        /// off.
        /// </summary>
        private bool ScreenGraphicsVisible;

        protected override void startstop_Click(object sender, System.EventArgs e)
        {
            // Saving happens before Graphics may be cleared, so the stored setup keeps the user's
            // choice.
            @var.setupdocument = stpdoc;
            @var.setupdocument_save();

            ScreenGraphicsVisible = @var.setupdocument.Graphics;
            // When the graphics option is not offered (neither PDF nor HTML chosen), the transfer
            // dialog sees Graphics off.
            if (!graphics_button.Visible)
            {
                @var.setupdocument.Graphics = false;
            }

            TransferCommonMenu TransferTransferCommonMenu = new TransferCommonMenu(true);
            TransferTransferCommonMenu.TransferCommonMenuInit();
            // Modal dialog; the lines below run only after it closes.
            TransferTransferCommonMenu.ShowDialog();
            TransferTransferCommonMenu = null;

            // Restores the Graphics value remembered above, then re-applies the display in case
            // the dialog changed shared state.
            @var.setupdocument.Graphics = ScreenGraphicsVisible;

            logic();
        }
        #endregion
    }
}
