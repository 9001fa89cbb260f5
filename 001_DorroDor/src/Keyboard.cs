/*
 * Shows a modal on-screen keyboard form in one of two modes. The first is a 50-key text keyboard
 * whose labels come from per-language character tables and the shift state. The second is a
 * numeric keypad that edits the four octets of an IPv4 address. Every key, Del and backspace press
 * goes through a dispatcher that picks the target text box from inputtype (and, in IP mode, from
 * the octet box that last got focus), then edits that box at its caret. fb6 validates the input,
 * stores it in OutputString and closes with OK, while fb1 closes with Cancel; both dispose the
 * timers on the way out. When the text constructor is asked to, a one-second timer polls for a USB
 * stick and keeps the memory/USB choice buttons in step, and the choice is written back to the
 * shared setting on OK.
 */
namespace DorroDor
{
    using Microsoft.WindowsCE.Forms;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Controls are split by mode: text mode uses textBox1, SpaceB, ShB and LfB, IP mode uses the
    /// eight ip_textBox fields, and kb, DelB and BsB exist in both, so the shared handlers consult
    /// inputtype before choosing a box.
    /// </summary>
    internal class Keyboard : CommonForm
    {
        /// <summary>
        /// These values match what inputtype holds (1 for the IP form, 2 for the text form); the
        /// methods compare inputtype against the literals directly.
        /// </summary>
        private const int IP = 1;
        private const int NOIP = 2;
        /// <summary>
        /// Result read by the caller after an OK close; fb6_Click is its only setter, so it stays
        /// at its previous value (null on a fresh form) when the dialog is cancelled.
        /// </summary>
        public string OutputString;
        /// <summary>
        /// Regular expression whose matches are deleted from the whole text after each insertion;
        /// null means no filtering, which the IP form always uses.
        /// </summary>
        private string Filter;
        /// <summary>
        /// Length limit that ch_to_textbox checks before keeping an insertion: the caller's
        /// maxlength in text mode, 3 digits per octet in IP mode.
        /// </summary>
        private int MaxLength;
        /// <summary>
        /// On-screen character keys: 50 in text mode, indexed in the same order as the layout
        /// tables, or 10 in IP mode, labelled from num.
        /// </summary>
        protected Button[] kb;
        protected Button DelB;
        protected Button SpaceB;
        protected BmButton BsB;
        protected BmButton ShB;
        protected BmButton LfB;
        protected Image BsImage;
        protected Image LfImage;
        protected Image ShImage;
        /// <summary>
        /// Chooses between the unshifted tables (names ending in 1) and the shifted ones (ending in
        /// 2) in SetKBLayout; toggled by ShB_Click.
        /// </summary>
        protected bool ShiftState;
        protected TextBox textBox1;
        /// <summary>
        /// Odd-numbered boxes are narrow separator cells showing a space or a dot; even-numbered
        /// boxes hold the four octets from left to right.
        /// </summary>
        protected TextBox ip_textBox1;
        protected TextBox ip_textBox2;
        protected TextBox ip_textBox3;
        protected TextBox ip_textBox4;
        protected TextBox ip_textBox5;
        protected TextBox ip_textBox6;
        protected TextBox ip_textBox7;
        protected TextBox ip_textBox8;
        /// <summary>
        /// Number (2, 4, 6 or 8) of the octet box that last raised GotFocus; it starts at 0, and
        /// while it is 0 the key, Del and backspace dispatchers do nothing in IP mode.
        /// </summary>
        private int focused_ip_textbox;
        private int inputtype;
        /// <summary>
        /// IP mode only: while true, fb6_Click first tries to accept an address whose four octets
        /// are all 0, and it is cleared as soon as such an attempt fails.
        /// </summary>
        private bool Flag;
        protected Button ToMemButton;
        protected Button ToUsbButton;
        private Timer pendrivetimer;
        /// <summary>
        /// Local save-target choice, true for the USB stick; copied back to var.SaveToUSB only when
        /// fb6_Click closes a form that has the pendrive timer.
        /// </summary>
        private bool SaveToUSB;
        /// <summary>
        /// Each layout table holds 50 characters, one per kb key in index order: indexes 0–13 and
        /// 14–27 are the two full rows, 28–38 and 39–49 the two shorter lower rows.
        /// </summary>
        private char[] eng1 = new char[] { 
      '\'', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '-', '=', '\\', 'q', 'w', 'e', 'r', 
      't', 'y', 'u', 'i', 'o', 'p', '[', ']', '@', '|', 'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 
      'l', ';', '\'', 'z', 'x', 'c', 'v', 'b', 'n', 'm', ',', '.', '/', 'δ'
   };
        private char[] eng2 = new char[] { 
      '~', '!', '§', '#', '$', '%', '^', '&', '*', '(', ')', '_', '+', '°', 'Q', 'W', 'E', 'R', 
      'T', 'Y', 'U', 'I', 'O', 'P', '{', '}', 'Ł', '€', 'A', 'S', 'D', 'F', 'G', 'H', 'J', 'K', 
      'L', ':', '"', 'Z', 'X', 'C', 'V', 'B', 'N', 'M', '<', '>', '?', 'Δ'
   };
        private char[] rus1 = new char[] { 
      'ё', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '-', '=', '\\', 'й', 'ц', 'у', 'к', 
      'е', 'н', 'г', 'ш', 'щ', 'з', 'х', 'ъ', '<', '>', 'ф', 'ы', 'в', 'а', 'п', 'р', 'о', 'л', 
      'д', 'ж', 'э', 'я', 'ч', 'с', 'м', 'и', 'т', 'ь', 'б', 'ю', '.', 'δ'
   };

        private char[] rus2 = new char[] { 
      'Ё', '!', '"', '#', ';', '%', ':', '?', '*', '(', ')', '_', '+', '@', 'Й', 'Ц', 'У', 'К', 
      'Е', 'Н', 'Г', 'Ш', 'Щ', 'З', 'Х', 'Ъ', '[', ']', 'Ф', 'Ы', 'В', 'А', 'П', 'Р', 'О', 'Л', 
      'Д', 'Ж', 'Э', 'Я', 'Ч', 'С', 'М', 'И', 'Т', 'Ь', 'Б', 'Ю', '.', 'Δ'
   };
        private char[] ger1 = new char[] { 
      '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', 'ß', '}', ']', '<', 'q', 'w', 'e', 'r', 
      't', 'z', 'u', 'i', 'o', 'p', 'ü', '{', '[', '>', 'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 
      'l', 'ö', 'ä', 'y', 'x', 'c', 'v', 'b', 'n', 'm', ',', '.', '-', '/'
   };
        private char[] ger2 = new char[] { 
      '\'', '~', '!', '"', '$', '%', '&', '(', ')', '=', '?', '#', '@', 'δ', 'Q', 'W', 'E', 'R', 
      'T', 'Z', 'U', 'I', 'O', 'P', 'Ü', '*', '+', '°', 'A', 'S', 'D', 'F', 'G', 'H', 'J', 'K', 
      'L', 'Ö', 'Ä', 'Y', 'X', 'C', 'V', 'B', 'N', 'M', ';', ':', '_', '\\'
   };
        private char[] ita1 = new char[] { 
      '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '\'', 'ì', '@', '/', 'q', 'w', 'e', 'r', 
      't', 'y', 'u', 'i', 'o', 'p', 'è', '+', 'ù', 'ç', 'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 
      'l', 'ò', 'à', 'z', 'x', 'c', 'v', 'b', 'n', 'm', ',', '.', '-', 'δ'
   };
        private char[] ita2 = new char[] { 
      '!', '"', '#', '$', '%', '/', '(', ')', '=', '?', '^', '[', ']', '\\', 'Q', 'W', 'E', 'R', 
      'T', 'Y', 'U', 'I', 'O', 'P', 'é', '{', '}', '°', 'A', 'S', 'D', 'F', 'G', 'H', 'J', 'K', 
      'L', '<', '>', 'Z', 'X', 'C', 'V', 'B', 'N', 'M', ';', ':', '_', 'Δ'
   };
        private char[] fra1 = new char[] { 
      '²', '&', 'é', '"', '\'', '(', '-', 'è', '_', 'ç', 'à', ')', '=', '*', 'a', 'z', 'e', 'r', 
      't', 'y', 'u', 'i', 'o', 'p', '^', '$', '@', '#', 'q', 's', 'd', 'f', 'g', 'h', 'j', 'k', 
      'l', 'm', 'ù', 'w', 'x', 'c', 'v', 'b', 'n', ',', ';', ':', '!', 'δ'
   };
        private char[] fra2 = new char[] { 
      '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '°', '+', 'µ', '<', 'A', 'Z', 'E', 'R', 
      'T', 'Y', 'U', 'I', 'O', 'P', '¨', '£', '\\', '>', 'Q', 'S', 'D', 'F', 'G', 'H', 'J', 'K', 
      'L', 'M', '%', 'W', 'X', 'C', 'V', 'B', 'N', '?', '.', '/', '§', 'Δ'
   };
        private char[] hun1 = new char[] { 
      '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'ö', 'ü', 'ó', '<', 'q', 'w', 'e', 'r', 't', 'z', 'u', 'i', 'o', 'p', 'ő', 'ú', 
      'ű', '>', 'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l', 'é', 'á', 'í', 'y', 'x', 'c', 'v', 'b', 'n', 'm', 
      ',', '.', '-'
   };
        private char[] hun2 = new char[] { 
      '\\', '\'', '"', '+', '!', '%', '/', '=', '(', ')', 'Ö', 'Ü', 'Ó', '@', 'Q', 'W', 'E', 'R', 'T', 'Z', 'U', 'I', 'O', 'P', 'Ő', 'Ú', 
      'Ű', '#', 'A', 'S', 'D', 'F', 'G', 'H', 'J', 'K', 'L', 'É', 'Á', 'Í', 'Y', 'X', 'C', 'V', 'B', 'N', 'M', 
      '?', ':', '_'
   };
        /// <summary>
        /// Labels for the ten IP-mode keys in index order, which gives a 7-8-9 / 4-5-6 / 1-2-3 / 0
        /// keypad.
        /// </summary>
        private char[] num = new char[] { 
      '7', '8', '9', '4', '5', '6', '1', '2', '3', '0'
   };

        /// <summary>
        /// Builds the text keyboard: inputstring is the initial text, multiline turns on a
        /// scrolling multi-line box, maxlength and filter bound what insertions keep, headstr (may
        /// be null) is passed to txt.GetText for the title, and flag shows the memory/USB target
        /// buttons with pendrive polling.
        /// </summary>
        public Keyboard(string inputstring, bool multiline, int maxlength, string filter, string[] headstr, bool flag)
        {
            this.Name = "keyboard";
            if (headstr == null)
            {
                this.HeadMenu.Text = "";
            }
            else
            {
                this.HeadMenu.Text = txt.GetText(headstr);
            }
            // Only fb1 (escape) and fb6 (enter) are active here; fb2 to fb5 are disabled.
            this.fb1.Enabled = true;
            this.fb2.Enabled = false;
            this.fb3.Enabled = false;
            this.fb4.Enabled = false;
            this.fb5.Enabled = false;
            this.fb6.Enabled = true;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb6.Text = txt.GetText(txt.ENTERSTR);
            this.fb1.Click += new EventHandler(this.fb1_Click);
            this.fb6.Click += new EventHandler(this.fb6_Click);
            int index = 0;
            this.kb = new Button[50];
            // Rows sit 44 pixels apart and keys 50 apart (45 wide plus a 5-pixel gap); the two
            // lower rows start at x 127 to leave room for the shift key, so for example key 30
            // lands at 127 + 2 * 50 = 227, y 296.
            for (index = 0; index < 50; ++index)
            {
                this.kb[index] = new Button();
                this.kb[index].Name = "KB" + index.ToString();
                if (index < 14)
                {
                    this.kb[index].Location = new Point(27 + (index * 50), 208);
                }
                else if (index < 28)
                {
                    this.kb[index].Location = new Point(27 + ((index - 14) * 50), 252);
                }
                else if (index < 39)
                {
                    this.kb[index].Location = new Point(127 + ((index - 28) * 50), 296);
                }
                else
                {
                    this.kb[index].Location = new Point(127 + ((index - 39) * 50), 340);
                }
                this.kb[index].Size = new Size(45, 0x27);
                this.kb[index].TabStop = false;
                this.kb[index].BackColor = Const.BUTTONCOLOR;
                this.kb[index].Font = new Font("Tahoma", 14f, FontStyle.Regular);
                // All keys share KB_Click, which finds the pressed button's index and inserts its
                // current label.
                this.kb[index].Click += new EventHandler(this.KB_Click);
                base.Controls.Add(this.kb[index]);
            }
            this.SpaceB = new Button();
            this.SpaceB.Name = "SpaceB";
            // The space bar is 445 pixels wide at x 177, under the bottom key row.
            this.SpaceB.Size = new Size(0x1bd, 0x27);
            this.SpaceB.TabStop = false;
            this.SpaceB.BackColor = Const.BUTTONCOLOR;
            this.SpaceB.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.SpaceB.Location = new Point(0xb1, 0x180);
            this.SpaceB.Click += new EventHandler(this.Space_Click);
            base.Controls.Add(this.SpaceB);
            this.DelB = new Button();
            this.DelB.Name = "DelB";
            this.DelB.Size = new Size(45, 0x27);
            this.DelB.TabStop = false;
            this.DelB.BackColor = Const.BUTTONCOLOR;
            this.DelB.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.DelB.Location = new Point(0x2d7, 0xd0);
            this.DelB.Text = "Del";
            this.DelB.Click += new EventHandler(this.Del_Click);
            base.Controls.Add(this.DelB);
            this.BsImage = this.LoadBitmap("Backspace.bmp");
            // The bitmap buttons are placed by setting Parent and Bounds instead of going through
            // Controls.Add.
            this.BsB = new BmButton();
            this.BsB.Parent = this;
            this.BsB.ButtonImage = this.BsImage;
            this.BsB.Bounds = new Rectangle(0x2d7, 0xfc, 45, 0x27);
            this.BsB.Click += new EventHandler(this.BsB_Click);
            this.LfImage = this.LoadBitmap("Soremel.bmp");
            this.LfB = new BmButton();
            this.LfB.Parent = this;
            this.LfB.ButtonImage = this.LfImage;
            // The line-feed key sits right of the third row at x 677, 95 wide, just after that
            // row's last key ends at 672.
            this.LfB.Bounds = new Rectangle(0x2a5, 0x128, 0x5f, 0x27);
            this.LfB.Click += new EventHandler(this.LfB_Click);
            this.ShImage = this.LoadBitmap("Shift.bmp");
            this.ShB = new BmButton();
            this.ShB.Parent = this;
            this.ShB.ButtonImage = this.ShImage;
            // Shift sits at the left of the third row, filling the space before the row's first
            // key at x 127.
            this.ShB.Bounds = new Rectangle(0x1b, 0x128, 0x5f, 0x27);
            this.ShB.Click += new EventHandler(this.ShB_Click);
            this.ShiftState = false;
            // Labels the keys for the current language with shift off.
            this.SetKBLayout();
            this.textBox1 = new TextBox();
            this.textBox1.Location = new Point(50, 100);
            this.textBox1.Name = "textBox1";
            // Read-only, so text reaches the box only through the on-screen key handlers, which
            // set Text themselves and move the caret.
            this.textBox1.ReadOnly = true;
            this.textBox1.Multiline = multiline;
            if (this.textBox1.Multiline)
            {
                this.textBox1.Size = new Size(400, 80);
                this.textBox1.ScrollBars = ScrollBars.Vertical;
                this.textBox1.AcceptsReturn = true;
                this.textBox1.WordWrap = true;
            }
            else
            {
                this.textBox1.Size = new Size(400, 0x27);
            }
            this.textBox1.TabStop = false;
            // The handlers set Text directly and enforce the MaxLength field themselves, which is
            // stored a few lines below.
            this.textBox1.MaxLength = maxlength;
            this.textBox1.Text = inputstring;
            base.Controls.Add(this.textBox1);
            this.textBox1.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.textBox1.BackColor = Const.WHITETEXTBOXCOLOR;
            // The caret starts before the first character, so the first key press inserts at the
            // front of any initial text.
            this.textBox1.SelectionStart = 0;
            this.textBox1.SelectionLength = 0;
            this.textBox1.Focus();
            this.Filter = filter;
            this.MaxLength = maxlength;
            // inputtype 2 makes every dispatcher target textBox1.
            this.inputtype = 2;
            this.ToMemButton = new Button();
            this.ToMemButton.Location = new Point(0x1dd, 0x61);
            this.ToMemButton.Name = "ToMem";
            this.ToMemButton.Size = new Size(0x83, 0x27);
            this.ToMemButton.TabIndex = 0;
            this.ToMemButton.BackColor = Const.FBUTTONCOLOR;
            this.ToMemButton.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            base.Controls.Add(this.ToMemButton);
            this.ToMemButton.Text = txt.GetText(txt.TOINTMEMSTR);
            // Both target buttons share one handler, which tells them apart by sender.
            this.ToMemButton.Click += new EventHandler(this.MemUsbButton_Click);
            this.ToUsbButton = new Button();
            this.ToUsbButton.Location = new Point(0x273, 0x61);
            this.ToUsbButton.Name = "ToUsb";
            this.ToUsbButton.Size = new Size(0x83, 0x27);
            this.ToUsbButton.TabIndex = 0;
            this.ToUsbButton.BackColor = Const.FBUTTONCOLOR;
            this.ToUsbButton.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            base.Controls.Add(this.ToUsbButton);
            this.ToUsbButton.Text = txt.GetText(txt.TOUSBSTICKSTR);
            this.ToUsbButton.Click += new EventHandler(this.MemUsbButton_Click);
            // With flag set, the buttons start from the shared var.SaveToUSB setting: if it is off
            // they are shown disabled with memory highlighted until a timer tick sees a stick; if
            // it is on, Check_Pendrive decides right away whether they are enabled.
            if (flag)
            {
                this.SaveToUSB = var.SaveToUSB;
                if (!this.SaveToUSB)
                {
                    this.MemUsbButton(false);
                }
                else
                {
                    this.MemUsbButton(var.Check_Pendrive());
                }
                // Polls once a second; fb1_Click and fb6_Click dispose this timer before the form
                // closes.
                this.pendrivetimer = new Timer();
                this.pendrivetimer.Interval = 1000;
                this.pendrivetimer.Tick += new EventHandler(this.timer_Tick);
                this.pendrivetimer.Enabled = true;
            }
            else
            {
                // Without flag no timer is created, so fb6_Click leaves var.SaveToUSB unchanged.
                this.ToMemButton.Visible = false;
                this.ToUsbButton.Visible = false;
            }
        }

        /// <summary>
        /// Refreshes the target buttons from a stick-present flag. With no stick both are disabled,
        /// memory is highlighted and the local choice is reset to memory, so a stick plugged in
        /// later starts with memory selected. With a stick both are enabled and the current choice
        /// is highlighted in light green.
        /// </summary>
        private void MemUsbButton(bool flag)
        {
            if (!flag)
            {
                this.ToMemButton.Enabled = false;
                this.ToUsbButton.Enabled = false;
                this.ToMemButton.BackColor = Const.LGREENBUTTONCOLOR;
                this.ToUsbButton.BackColor = Const.FBUTTONCOLOR;
                this.SaveToUSB = false;
            }
            else
            {
                this.ToMemButton.Enabled = true;
                this.ToUsbButton.Enabled = true;
                if (!this.SaveToUSB)
                {
                    this.ToMemButton.BackColor = Const.LGREENBUTTONCOLOR;
                    this.ToUsbButton.BackColor = Const.FBUTTONCOLOR;
                }
                else
                {
                    this.ToMemButton.BackColor = Const.FBUTTONCOLOR;
                    this.ToUsbButton.BackColor = Const.LGREENBUTTONCOLOR;
                }
            }
        }

        /// <summary>
        /// Records which target was pressed and re-highlights; passing true fits because a disabled
        /// button raises no Click, and MemUsbButton enables the buttons only when a stick was
        /// present.
        /// </summary>
        private void MemUsbButton_Click(object sender, EventArgs e)
        {
            if (sender == this.ToMemButton)
            {
                this.SaveToUSB = false;
            }
            else
            {
                this.SaveToUSB = true;
            }
            this.MemUsbButton(true);
        }

        /// <summary>
        /// Re-reads stick presence every second so the buttons follow insertion and removal of the
        /// stick.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            this.MemUsbButton(var.Check_Pendrive());
        }

        /// <summary>
        /// Builds the IPv4 entry form: a ten-key keypad, Del, backspace and eight borderless text
        /// boxes. inputstring must be text that IPAddress.Parse accepts, since Set_IPTextBox parses
        /// it. flag lets fb6_Click accept 0.0.0.0.
        /// </summary>
        public Keyboard(string inputstring, string[] headstr, bool flag)
        {
            this.Name = "ipkeyboard";
            if (headstr == null)
            {
                this.HeadMenu.Text = "";
            }
            else
            {
                this.HeadMenu.Text = txt.GetText(headstr);
            }
            this.fb1.Enabled = true;
            this.fb2.Enabled = false;
            this.fb3.Enabled = false;
            this.fb4.Enabled = false;
            this.fb5.Enabled = false;
            this.fb6.Enabled = true;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb6.Text = txt.GetText(txt.ENTERSTR);
            this.fb1.Click += new EventHandler(this.fb1_Click);
            this.fb6.Click += new EventHandler(this.fb6_Click);
            int index = 0;
            this.kb = new Button[10];
            for (index = 0; index < 10; ++index)
            {
                this.kb[index] = new Button();
                this.kb[index].Name = "KB" + index.ToString();
                // Three keys per row at x 50, 100 and 150, four rows 44 pixels apart, with key 9
                // alone on the last row.
                if (index < 3)
                {
                    this.kb[index].Location = new Point(50 + (index * 50), 208);
                }
                else if (index < 6)
                {
                    this.kb[index].Location = new Point(50 + ((index - 3) * 50), 252);
                }
                else if (index < 9)
                {
                    this.kb[index].Location = new Point(50 + ((index - 6) * 50), 296);
                }
                else
                {
                    this.kb[index].Location = new Point(50 + ((index - 9) * 50), 340);
                }
                if (index != 9)
                {
                    this.kb[index].Size = new Size(45, 0x27);
                }
                else
                {
                    // The 0 key is 145 wide, the width of three keys plus two 5-pixel gaps, so it
                    // spans the bottom row.
                    this.kb[index].Size = new Size(0x91, 0x27);
                }
                this.kb[index].TabStop = false;
                this.kb[index].BackColor = Const.BUTTONCOLOR;
                this.kb[index].Font = new Font("Tahoma", 14f, FontStyle.Regular);
                this.kb[index].Click += new EventHandler(this.KB_Click);
                base.Controls.Add(this.kb[index]);
                this.Flag = flag;
            }
            this.DelB = new Button();
            this.DelB.Name = "DelB";
            this.DelB.Size = new Size(45, 0x27);
            this.DelB.TabStop = false;
            this.DelB.BackColor = Const.BUTTONCOLOR;
            this.DelB.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            // Del and backspace form a column right of the keypad at x 200.
            this.DelB.Location = new Point(200, 0xd0);
            this.DelB.Text = "Del";
            this.DelB.Click += new EventHandler(this.Del_Click);
            base.Controls.Add(this.DelB);
            this.BsImage = this.LoadBitmap("Backspace.bmp");
            this.BsB = new BmButton();
            this.BsB.Parent = this;
            this.BsB.ButtonImage = this.BsImage;
            this.BsB.Bounds = new Rectangle(200, 0xfc, 45, 0x27);
            this.BsB.Click += new EventHandler(this.BsB_Click);
            this.SetNumKBLayout();
            this.ip_textBox1 = new TextBox();
            this.ip_textBox2 = new TextBox();
            this.ip_textBox3 = new TextBox();
            this.ip_textBox4 = new TextBox();
            this.ip_textBox5 = new TextBox();
            this.ip_textBox6 = new TextBox();
            this.ip_textBox7 = new TextBox();
            this.ip_textBox8 = new TextBox();
            // Boxes alternate a 10-pixel separator cell and a 40-pixel octet cell, each placed
            // right after the previous one, from x 50 to x 250.
            this.ip_textBox1.Location = new Point(50, 100);
            this.ip_textBox1.Size = new Size(10, 0x27);
            this.ip_textBox2.Location = new Point(60, 100);
            this.ip_textBox2.Size = new Size(40, 0x27);
            this.ip_textBox3.Location = new Point(100, 100);
            this.ip_textBox3.Size = new Size(10, 0x27);
            this.ip_textBox4.Location = new Point(110, 100);
            this.ip_textBox4.Size = new Size(40, 0x27);
            this.ip_textBox5.Location = new Point(150, 100);
            this.ip_textBox5.Size = new Size(10, 0x27);
            this.ip_textBox6.Location = new Point(160, 100);
            this.ip_textBox6.Size = new Size(40, 0x27);
            this.ip_textBox7.Location = new Point(200, 100);
            this.ip_textBox7.Size = new Size(10, 0x27);
            this.ip_textBox8.Location = new Point(210, 100);
            this.ip_textBox8.Size = new Size(40, 0x27);
            this.ip_textBox1.Name = "textBox1";
            this.ip_textBox2.Name = "textBox2";
            this.ip_textBox3.Name = "textBox3";
            this.ip_textBox4.Name = "textBox4";
            this.ip_textBox5.Name = "textBox5";
            this.ip_textBox6.Name = "textBox6";
            this.ip_textBox7.Name = "textBox7";
            this.ip_textBox8.Name = "textBox8";
            this.ip_textBox1.ReadOnly = true;
            this.ip_textBox2.ReadOnly = true;
            this.ip_textBox3.ReadOnly = true;
            this.ip_textBox4.ReadOnly = true;
            this.ip_textBox5.ReadOnly = true;
            this.ip_textBox6.ReadOnly = true;
            this.ip_textBox7.ReadOnly = true;
            this.ip_textBox8.ReadOnly = true;
            this.ip_textBox1.Multiline = false;
            this.ip_textBox2.Multiline = false;
            this.ip_textBox3.Multiline = false;
            this.ip_textBox4.Multiline = false;
            this.ip_textBox5.Multiline = false;
            this.ip_textBox6.Multiline = false;
            this.ip_textBox7.Multiline = false;
            this.ip_textBox8.Multiline = false;
            this.ip_textBox1.TabStop = false;
            this.ip_textBox2.TabStop = false;
            this.ip_textBox3.TabStop = false;
            this.ip_textBox4.TabStop = false;
            this.ip_textBox5.TabStop = false;
            this.ip_textBox6.TabStop = false;
            this.ip_textBox7.TabStop = false;
            this.ip_textBox8.TabStop = false;
            // Separators hold one character and octets up to three digits, matching the MaxLength
            // field set at the end of this constructor.
            this.ip_textBox1.MaxLength = 1;
            this.ip_textBox2.MaxLength = 3;
            this.ip_textBox3.MaxLength = 1;
            this.ip_textBox4.MaxLength = 3;
            this.ip_textBox5.MaxLength = 1;
            this.ip_textBox6.MaxLength = 3;
            this.ip_textBox7.MaxLength = 1;
            this.ip_textBox8.MaxLength = 3;
            this.ip_textBox1.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.ip_textBox2.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.ip_textBox3.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.ip_textBox4.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.ip_textBox5.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.ip_textBox6.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.ip_textBox7.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.ip_textBox8.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            this.ip_textBox1.BackColor = Const.WHITETEXTBOXCOLOR;
            this.ip_textBox2.BackColor = Const.WHITETEXTBOXCOLOR;
            this.ip_textBox3.BackColor = Const.WHITETEXTBOXCOLOR;
            this.ip_textBox4.BackColor = Const.WHITETEXTBOXCOLOR;
            this.ip_textBox5.BackColor = Const.WHITETEXTBOXCOLOR;
            this.ip_textBox6.BackColor = Const.WHITETEXTBOXCOLOR;
            this.ip_textBox7.BackColor = Const.WHITETEXTBOXCOLOR;
            this.ip_textBox8.BackColor = Const.WHITETEXTBOXCOLOR;
            this.ip_textBox1.SelectionStart = 0;
            this.ip_textBox2.SelectionStart = 0;
            this.ip_textBox3.SelectionStart = 0;
            this.ip_textBox4.SelectionStart = 0;
            this.ip_textBox5.SelectionStart = 0;
            this.ip_textBox6.SelectionStart = 0;
            this.ip_textBox7.SelectionStart = 0;
            this.ip_textBox8.SelectionStart = 0;
            this.ip_textBox1.SelectionLength = 0;
            this.ip_textBox2.SelectionLength = 0;
            this.ip_textBox3.SelectionLength = 0;
            this.ip_textBox4.SelectionLength = 0;
            this.ip_textBox5.SelectionLength = 0;
            this.ip_textBox6.SelectionLength = 0;
            this.ip_textBox7.SelectionLength = 0;
            this.ip_textBox8.SelectionLength = 0;
            this.ip_textBox1.BorderStyle = BorderStyle.None;
            this.ip_textBox2.BorderStyle = BorderStyle.None;
            this.ip_textBox3.BorderStyle = BorderStyle.None;
            this.ip_textBox4.BorderStyle = BorderStyle.None;
            this.ip_textBox5.BorderStyle = BorderStyle.None;
            this.ip_textBox6.BorderStyle = BorderStyle.None;
            this.ip_textBox7.BorderStyle = BorderStyle.None;
            this.ip_textBox8.BorderStyle = BorderStyle.None;
            base.Controls.Add(this.ip_textBox1);
            base.Controls.Add(this.ip_textBox2);
            base.Controls.Add(this.ip_textBox3);
            base.Controls.Add(this.ip_textBox4);
            base.Controls.Add(this.ip_textBox5);
            base.Controls.Add(this.ip_textBox6);
            base.Controls.Add(this.ip_textBox7);
            base.Controls.Add(this.ip_textBox8);
            this.ip_textBox1.TextAlign = HorizontalAlignment.Center;
            this.ip_textBox2.TextAlign = HorizontalAlignment.Center;
            this.ip_textBox3.TextAlign = HorizontalAlignment.Center;
            this.ip_textBox4.TextAlign = HorizontalAlignment.Center;
            this.ip_textBox5.TextAlign = HorizontalAlignment.Center;
            this.ip_textBox6.TextAlign = HorizontalAlignment.Center;
            this.ip_textBox7.TextAlign = HorizontalAlignment.Center;
            this.ip_textBox8.TextAlign = HorizontalAlignment.Center;
            this.ip_textBox1.HideSelection = false;
            this.ip_textBox3.HideSelection = false;
            this.ip_textBox5.HideSelection = false;
            this.ip_textBox7.HideSelection = false;
            // Only octet boxes report focus, so focused_ip_textbox always names an octet box and
            // key input never reaches a separator.
            this.ip_textBox2.GotFocus += new EventHandler(this.ip_textbox_focused);
            this.ip_textBox4.GotFocus += new EventHandler(this.ip_textbox_focused);
            this.ip_textBox6.GotFocus += new EventHandler(this.ip_textbox_focused);
            this.ip_textBox8.GotFocus += new EventHandler(this.ip_textbox_focused);
            // Separator texts: a space before the first octet and dots between the others.
            this.ip_textBox1.Text = " ";
            this.ip_textBox3.Text = ".";
            this.ip_textBox5.Text = ".";
            this.ip_textBox7.Text = ".";
            // Splits the initial address into the four octet boxes.
            this.Set_IPTextBox(inputstring, this.ip_textBox2, this.ip_textBox4, this.ip_textBox6, this.ip_textBox8);
            // Requests focus on the first octet; edits in IP mode go to whichever octet box last
            // raised GotFocus.
            this.ip_textBox2.Focus();
            this.Filter = null;
            this.MaxLength = 3;
            // Filter null and MaxLength 3 make ch_to_textbox keep at most three characters per
            // octet, with no pattern stripping.
            this.inputtype = 1;
        }

        /// <summary>
        /// Maps the focused octet box to its number so the dispatchers can find it again; a sender
        /// that is not an octet box leaves the value unchanged.
        /// </summary>
        private void ip_textbox_focused(object sender, EventArgs e)
        {
            if (sender == this.ip_textBox2)
            {
                this.focused_ip_textbox = 2;
            }
            if (sender == this.ip_textBox4)
            {
                this.focused_ip_textbox = 4;
            }
            if (sender == this.ip_textBox6)
            {
                this.focused_ip_textbox = 6;
            }
            if (sender == this.ip_textBox8)
            {
                this.focused_ip_textbox = 8;
            }
        }

        public void Set_IPTextBox(string str, TextBox tb1, TextBox tb2, TextBox tb3, TextBox tb4)
        {
            byte[] addressBytes = System.Net.IPAddress.Parse(str).GetAddressBytes();
            tb1.Text = addressBytes[0].ToString();
            tb2.Text = addressBytes[1].ToString();
            tb3.Text = addressBytes[2].ToString();
            tb4.Text = addressBytes[3].ToString();
        }

        /// <summary>
        /// Relabels all 50 keys from the table chosen by var.ActLang and ShiftState; for a language
        /// not listed, the freshly allocated array of default characters supplies the labels.
        /// </summary>
        private void SetKBLayout()
        {
            int index;
            char[] chArray2 = new char[50];
            switch (var.ActLang)
            {
                case var.LangType.Russian:
                    if (this.ShiftState)
                    {
                        chArray2 = this.rus2;
                    }
                    else
                    {
                        chArray2 = this.rus1;
                    }
                    break;
                case var.LangType.Hungarian:
                    if (this.ShiftState)
                    {
                        chArray2 = this.hun2;
                    }
                    else
                    {
                        chArray2 = this.hun1;
                    }
                    break;
                case var.LangType.Italian:
                    if (this.ShiftState)
                    {
                        chArray2 = this.ita2;
                    }
                    else
                    {
                        chArray2 = this.ita1;
                    }
                    break;
                case var.LangType.German:
                    if (this.ShiftState)
                    {
                        chArray2 = this.ger2;
                    }
                    else
                    {
                        chArray2 = this.ger1;
                    }
                    break;
                case var.LangType.French:
                    if (this.ShiftState)
                    {
                        chArray2 = this.fra2;
                    }
                    else
                    {
                        chArray2 = this.fra1;
                    }
                    break;
                case var.LangType.English:
                    if (this.ShiftState)
                    {
                        chArray2 = this.eng2;
                    }
                    else
                    {
                        chArray2 = this.eng1;
                    }
                    break;
            }
            for (index = 0; index < 50; ++index)
            {
                // '&' is doubled because a button caption treats a single '&' as a mnemonic
                // marker; KB_Click turns the "&&" label back into "&".
                if (chArray2[index] == '&')
                {
                    this.kb[index].Text = "&&";
                }
                else
                {
                    this.kb[index].Text = chArray2[index].ToString();
                }
            }
        }

        /// <summary>
        /// Labels the ten IP keys from num; these labels never change, so this runs once from the
        /// IP constructor.
        /// </summary>
        private void SetNumKBLayout()
        {
            int index;
            char[] chArray2 = new char[10];
            chArray2 = this.num;
            for (index = 0; index < 10; ++index)
            {
                this.kb[index].Text = chArray2[index].ToString();
            }
        }

        /// <summary>
        /// Routes an insertion: in IP mode to the octet box last focused (nothing happens if none
        /// has been), otherwise to textBox1.
        /// </summary>
        private void ch_to_textbox(string ch)
        {
            if (this.inputtype == 1)
            {
                switch (this.focused_ip_textbox)
                {
                    case 2:
                        this.ch_to_textbox(this.ip_textBox2, ch);
                        return;

                    case 4:
                        this.ch_to_textbox(this.ip_textBox4, ch);
                        return;

                    case 6:
                        this.ch_to_textbox(this.ip_textBox6, ch);
                        return;

                    case 8:
                        this.ch_to_textbox(this.ip_textBox8, ch);
                        return;
                }
            }
            else
            {
                this.ch_to_textbox(this.textBox1, ch);
            }
        }

        /// <summary>
        /// Inserts ch at the caret, replacing any selection, then keeps the result only if it fits
        /// MaxLength, and applies Filter. Example: text "ab", caret 1, ch "x", MaxLength 5 gives
        /// "axb" with the caret at 2; with MaxLength 2 the text stays "ab" and the caret goes 1 - 1
        /// + 1 = 1.
        /// </summary>
        private void ch_to_textbox(TextBox textBox, string ch)
        {
            int selectionStart;
            string input;
            selectionStart = textBox.SelectionStart;
            // The selection is deleted before the length check, so it stays deleted even when the
            // insertion is then rejected.
            if (textBox.SelectionLength != 0)
            {
                textBox.Text = textBox.Text.Remove(selectionStart, textBox.SelectedText.Length);
            }
            input = textBox.Text.Insert(selectionStart, ch);
            if (input.Length <= this.MaxLength)
            {
                if (this.Filter != null)
                {
                    // Every match of Filter is removed from the whole text, not only from ch; if
                    // anything was removed, the caret is pulled back one so that, after the
                    // increment below, it stays where it was.
                    string strA = Regex.Replace(input, this.Filter, "");
                    textBox.Text = strA;
                    if (!input.Equals(strA))
                    {
                        selectionStart--;
                    }
                }
                else
                {
                    textBox.Text = input;
                }
            }
            else
            {
                // Rejected insertion: the pre-decrement cancels the increment below, so the caret
                // does not move.
                selectionStart--;
            }
            // The line break is two characters, so the caret moves past both.
            if (ch.Equals("\r\n"))
            {
                selectionStart += 2;
            }
            else
            {
                selectionStart++;
            }
            textBox.SelectionStart = selectionStart;
            textBox.SelectionLength = 0;
            // Multi-line boxes are scrolled so the caret stays in view.
            if (textBox.Multiline)
            {
                textBox.ScrollToCaret();
                textBox.Refresh();
            }
            // Focus goes back to the edited box after each button press; in IP mode this also
            // re-raises GotFocus for the same octet box.
            textBox.Focus();
        }

        /// <summary>
        /// Finds the pressed key by comparing window handles against kb and takes its current
        /// label, so the inserted character always follows the layout on screen. In IP mode kb has
        /// only 10 entries, and the loop stops at the match before going past them.
        /// </summary>
        private void KB_Click(object sender, EventArgs e)
        {
            int index;
            Button button = (Button)sender;
            string ch = "";
            for (index = 0; index < 50; ++index)
            {
                if (button.Handle == this.kb[index].Handle)
                {
                    ch = this.kb[index].Text;
                    break;
                }
            }
            // Turns the doubled caption back into the single ampersand it stands for.
            if (ch.Equals("&&"))
            {
                ch = "&";
            }
            this.ch_to_textbox(ch);
        }

        /// <summary>
        /// The space bar goes through the same insertion path, so MaxLength and Filter apply to it
        /// too.
        /// </summary>
        private void Space_Click(object sender, EventArgs e)
        {
            this.ch_to_textbox(" ");
        }

        /// <summary>
        /// Routes a forward delete the same way ch_to_textbox routes insertions: the last focused
        /// octet box in IP mode, textBox1 otherwise.
        /// </summary>
        private void Del_Click(object sender, EventArgs e)
        {
            if (this.inputtype == 1)
            {
                switch (this.focused_ip_textbox)
                {
                    case 2:
                        this.Del_Click(this.ip_textBox2);
                        return;

                    case 4:
                        this.Del_Click(this.ip_textBox4);
                        return;

                    case 6:
                        this.Del_Click(this.ip_textBox6);
                        return;

                    case 8:
                        this.Del_Click(this.ip_textBox8);
                        return;
                }
            }
            else
            {
                this.Del_Click(this.textBox1);
            }
        }

        /// <summary>
        /// Forward delete at the caret: a selection is removed, otherwise one character, or two
        /// when the caret is on the '\r' of a "\r\n" pair, so a line break goes in one press. At
        /// the end of the text nothing changes, and the caret keeps its position.
        /// </summary>
        private void Del_Click(TextBox textBox)
        {
            int selectionStart = textBox.SelectionStart;
            if (textBox.SelectedText.Length == 0)
            {
                if ((textBox.SelectionStart < textBox.TextLength) && textBox.Text.Substring(textBox.SelectionStart, 1).Equals("\r"))
                {
                    textBox.Text = textBox.Text.Remove(textBox.SelectionStart, 2);
                }
                else if (textBox.SelectionStart < textBox.TextLength)
                {
                    textBox.Text = textBox.Text.Remove(textBox.SelectionStart, 1);
                }
            }
            else
            {
                textBox.Text = textBox.Text.Remove(textBox.SelectionStart, textBox.SelectedText.Length);
            }
            textBox.SelectionStart = selectionStart;
            textBox.SelectionLength = 0;
            if (textBox.Multiline)
            {
                textBox.ScrollToCaret();
                textBox.Refresh();
            }
            textBox.Focus();
        }

        /// <summary>
        /// Routes a backspace to the last focused octet box in IP mode or to textBox1 otherwise.
        /// </summary>
        private void BsB_Click(object sender, EventArgs e)
        {
            if (this.inputtype == 1)
            {
                switch (this.focused_ip_textbox)
                {
                    case 2:
                        this.BsB_Click(this.ip_textBox2);
                        return;

                    case 4:
                        this.BsB_Click(this.ip_textBox4);
                        return;

                    case 6:
                        this.BsB_Click(this.ip_textBox6);
                        return;

                    case 8:
                        this.BsB_Click(this.ip_textBox8);
                        return;
                }
            }
            else
            {
                this.BsB_Click(this.textBox1);
            }
        }

        /// <summary>
        /// Deletes before the caret: a selection is removed with the caret left at its start;
        /// otherwise one character, or two when the previous one is '\n', taking out the "\r\n"
        /// pair that LfB_Click inserts. At position 0 nothing changes. Example: "ab\r\ncd" with the
        /// caret at 4 becomes "abcd" with the caret at 2.
        /// </summary>
        private void BsB_Click(TextBox textBox)
        {
            int selectionStart = textBox.SelectionStart;
            if (textBox.SelectedText.Length == 0)
            {
                if (textBox.SelectionStart > 0)
                {
                    if (textBox.Text.Substring(textBox.SelectionStart - 1, 1).Equals("\n"))
                    {
                        textBox.Text = textBox.Text.Remove(textBox.SelectionStart - 2, 2);
                        selectionStart -= 2;
                    }
                    else
                    {
                        textBox.Text = textBox.Text.Remove(textBox.SelectionStart - 1, 1);
                        selectionStart--;
                    }
                }
            }
            else
            {
                textBox.Text = textBox.Text.Remove(textBox.SelectionStart, textBox.SelectedText.Length);
            }
            textBox.SelectionStart = selectionStart;
            textBox.SelectionLength = 0;
            if (textBox.Multiline)
            {
                textBox.ScrollToCaret();
                textBox.Refresh();
            }
            textBox.Focus();
        }

        /// <summary>
        /// Inserts a line break only in a multi-line box; in a single-line box the key does
        /// nothing.
        /// </summary>
        private void LfB_Click(object sender, EventArgs e)
        {
            if (this.textBox1.Multiline)
            {
                this.ch_to_textbox("\r\n");
            }
        }

        /// <summary>
        /// Toggles shift and relabels every key; shift stays on until pressed again rather than
        /// releasing after one character.
        /// </summary>
        private void ShB_Click(object sender, EventArgs e)
        {
            this.ShiftState = !this.ShiftState;
            this.SetKBLayout();
        }

        /// <summary>
        /// Cancel: disposes the pendrive timer if there is one and the inherited timer1, then sets
        /// DialogResult to Cancel, which closes a form shown as a dialog; OutputString and
        /// var.SaveToUSB are left alone.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            if (this.pendrivetimer != null)
            {
                this.pendrivetimer.Dispose();
            }
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Accept: validates the input, sets OutputString, stores the save target when the pendrive
        /// timer exists, disposes the timers and closes with OK. On a failed check it focuses the
        /// offending box and returns with the dialog still open.
        /// </summary>
        private void fb6_Click(object sender, EventArgs e)
        {
            if (this.inputtype == 1)
            {
                // The loop runs at most twice: with Flag set it first tries the all-zero address,
                // and if that fails it clears Flag and goes round again for the normal checks.
                while (true)
                {
                    if (!this.Flag)
                    {
                        if ((this.ip_textBox2.Text.Length == 0) || (int.Parse(this.ip_textBox2.Text) < 1) || (int.Parse(this.ip_textBox2.Text) > 0xff))
                        {
                            this.ip_textBox2.Focus();
                            return;
                        }
                        if ((this.ip_textBox4.Text.Length == 0) || (int.Parse(this.ip_textBox4.Text) > 0xff))
                        {
                            this.ip_textBox4.Focus();
                            return;
                        }
                        if ((this.ip_textBox6.Text.Length == 0) || (int.Parse(this.ip_textBox6.Text) > 0xff))
                        {
                            this.ip_textBox6.Focus();
                            return;
                        }
                        if ((this.ip_textBox8.Text.Length == 0) || (int.Parse(this.ip_textBox8.Text) > 0xff))
                        {
                            this.ip_textBox8.Focus();
                            return;
                        }
                        // The address is built from the four octets and passed through
                        // IPAddress.Parse and ToString before it is stored.
                        this.OutputString = (System.Net.IPAddress.Parse(this.ip_textBox2.Text + "." + this.ip_textBox4.Text + "." + this.ip_textBox6.Text + "." + this.ip_textBox8.Text)).ToString();
                        break;
                    }
                    // Accepted only when every octet box is non-empty and parses to 0; any other
                    // value clears Flag, so later presses in this dialog no longer take the
                    // all-zero form.
                    if (((((this.ip_textBox2.Text.Length == 0) || (int.Parse(this.ip_textBox2.Text) != 0)) || ((this.ip_textBox4.Text.Length == 0) || (int.Parse(this.ip_textBox4.Text) != 0))) || (((this.ip_textBox6.Text.Length == 0) || (int.Parse(this.ip_textBox6.Text) != 0)) || ((this.ip_textBox8.Text.Length == 0) || (int.Parse(this.ip_textBox8.Text) != 0)))))
                    {
                        this.Flag = false;
                    }
                    else
                    {
                        this.OutputString = (System.Net.IPAddress.Parse(this.ip_textBox2.Text + "." + this.ip_textBox4.Text + "." + this.ip_textBox6.Text + "." + this.ip_textBox8.Text)).ToString();
                        break;
                    }
                }
            }
            else
            {
                // Text mode refuses an empty entry and keeps the dialog open with focus on the
                // box.
                if ((this.inputtype == 2) && (this.textBox1.Text.Length == 0))
                {
                    this.textBox1.Focus();
                    return;
                }
                this.OutputString = this.textBox1.Text;
            }
            // The save target is written back only when this form created the pendrive timer; a
            // disabled memory button means no stick was seen on the last check, so memory is
            // stored regardless of the local choice.
            if (this.pendrivetimer != null)
            {
                this.pendrivetimer.Dispose();
                if (!this.ToMemButton.Enabled)
                {
                    var.SaveToUSB = false;
                }
                else
                {
                    var.SaveToUSB = this.SaveToUSB;
                }
            }
            // timer1 comes from CommonForm and is disposed on both the OK and the Cancel path.
            this.timer1.Dispose();
            this.DialogResult = DialogResult.OK;
        }
    }
}
