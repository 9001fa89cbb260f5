/*
 * Runs a numeric entry dialog in which the user types a frequency on an on-screen keypad or steps
 * one highlighted digit up and down with arrow buttons. The digits are shown in a row of
 * one-character labels. The working value frqtmp moves between three modes held in fmode:
 * untouched, typing, and digit stepping. A 100 ms timer repeats the step while an up or down arrow
 * is held. On Enter the value is clamped and written to SzVar.g_frequency, and on Cancel the value
 * captured at construction is written back. While meresfut is set, every step is also pushed to
 * the parent form, which restarts its measurement.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Reuses the header panel, header menu, arrow buttons and timer1 inherited from LevelMeasForm,
    /// and hides the inherited controls this dialog does not use.
    /// </summary>
    class FrequencySetup : LevelMeasForm
    {
        /// <summary>
        /// Pixel geometry for the form, header panel and header menu, fixed in the constructor and
        /// used only there.
        /// </summary>
        private int ClientX, ClientY, ClientXX, ClientYY;
        private int HeadpanelX, HeadpanelY, HeadpanelXX, HeadpanelYY;
        private int HeadmenuX, HeadmenuY, HeadmenuXX, HeadmenuYY;

        /// <summary>
        /// Bn0 to Bn9 are the digit keys, Bn10 is backspace, Bn12 is Cancel and Bn13 is Enter.
        /// </summary>
        private Button Bn0, Bn1, Bn2, Bn3, Bn4, Bn5, Bn6, Bn7, Bn8, Bn9, Bn10, Bn12, Bn13;
        /// <summary>
        /// c10 and c1 to c8 show the digits of frqtmp from the highest to the lowest place, c0 is
        /// the decimal point and c9 the unit text.
        /// </summary>
        private Label inf0, c0, c1, c2, c3, c4, c5, c6, c7, c8, c9, c10;

        /// <summary>
        /// in_frq keeps the global frequency as it was when the dialog opened so Cancel can restore
        /// it, and frqtmp is the value being edited.
        /// </summary>
        int in_frq, frqtmp;

        /// <summary>
        /// fmode is 0 before any input, 1 while typing digits and 2 while stepping with arrows; ad
        /// selects the highlighted digit, 9 for units up to 1 for the 10^8 place, with 0 meaning no
        /// highlight.
        /// </summary>
        int fmode, ad;
        private Timer StepTimer; 
        /// <summary>
        /// Set to 1 by MouseDown and to 0 by MouseUp on the matching arrow; Step_Tick changes the
        /// value only while one of them is 1.
        /// </summary>
        int upm, downm;

        /// <summary>
        /// Parent form that receives live frequency changes; it must be set before meresfut is made
        /// true, because Step_Tick calls it without a null check.
        /// </summary>
        public LevelMeasForm szulo = null;
        /// <summary>
        /// When true, each timer step applies the new frequency to szulo straight away instead of
        /// waiting for Enter.
        /// </summary>
        public bool meresfut = false;

        /// <summary>
        /// Step size in Step_Tick, 10^(9-ad); no case sets it when ad is 0, so it keeps whatever
        /// value it last had.
        /// </summary>
        int st1;

        /// <summary>
        /// Lays out the form, creates the keypad and digit labels, wires the arrow events and shows
        /// the starting frequency with no digit highlighted.
        /// </summary>
        public FrequencySetup()
        {
            float FormFontSize = 13;

			ClientXX = 770;
			ClientYY = 200;
			ClientX = 15;
			ClientY = 235;

			HeadpanelX = 0;
            HeadpanelY = 0;
            HeadpanelXX = ClientXX;
            HeadpanelYY = 26;
            HeadmenuX = 1;
            HeadmenuY = 1;
            // Leaves a margin of HeadmenuX on both sides, so 770 - 2*1 gives a width of 768.
            HeadmenuXX = HeadpanelXX - 2 * HeadmenuX;
            HeadmenuYY = 35;
           
            this.Name = "frequency";

            No_Date_Batt();

			// These inherited controls are not part of this dialog, so they are hidden here, as
			// are the header buttons below.
			fb1.Visible = false;
			fb2.Visible = false;
			fb3.Visible = false;
			fb4.Visible = false;
			fb5.Visible = false;
			fb6.Visible = false;

			this.Location = new System.Drawing.Point(ClientX, ClientY);
			this.Size = new System.Drawing.Size(ClientXX, ClientYY);
            this.BackColor = Const.HEADBGCOLOR;
            this.ForeColor = Const.FORMCOLOR;

            this.HeadPanel.BackColor = Const.BUTTONCOLOR;
            this.HeadPanel.Location = new System.Drawing.Point(HeadpanelX, HeadpanelY);
            this.HeadPanel.Size = new System.Drawing.Size(HeadpanelXX, HeadpanelYY);

            this.HeadMenu.Location = new System.Drawing.Point(HeadmenuX, HeadmenuY);
            this.HeadMenu.Name = "HeadMenu";
            this.HeadMenu.Size = new System.Drawing.Size(HeadmenuXX, HeadmenuYY);
            this.HeadMenu.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.HeadMenu.BackColor = Const.BUTTONCOLOR;
            this.HeadMenu.ForeColor = Const.HEADFONTCOLOR;
            this.HeadMenu.Font = new System.Drawing.Font("Tahoma", FormFontSize, System.Drawing.FontStyle.Regular);
            this.HeadMenu.Text = txt.GetText(txt.SETFREQUSTR);

            this.startstopButton.Visible = false;
            this.prnscrButton.Visible = false;
            this.helpButton.Visible = false;
            this.escButton.Visible = false;

            inf0 = CreateLabel1("inf0", 14, txt.GetText(txt.FREQENCYSTR) + " : ",   2, 256 + 6, 44);
            inf0.ForeColor = Const.BLACKCOLOR;
            inf0.Visible = true;


            Bn1 = CreateTxtButton("bn1", txt.NUM1STR, 20,90,40,40, new EventHandler(n_Click));
            Bn2 = CreateTxtButton("bn2", txt.NUM2STR, 70,90,40,40, new EventHandler(n_Click));
            Bn3 = CreateTxtButton("bn3", txt.NUM3STR, 120,90,40,40, new EventHandler(n_Click));
            Bn4 = CreateTxtButton("bn4", txt.NUM4STR, 170,90,40,40, new EventHandler(n_Click));
            Bn5 = CreateTxtButton("bn5", txt.NUM5STR, 220,90,40,40, new EventHandler(n_Click));
            Bn6 = CreateTxtButton("bn6", txt.NUM6STR, 270,90,40,40, new EventHandler(n_Click));
            Bn7 = CreateTxtButton("bn7", txt.NUM7STR, 320,90,40,40, new EventHandler(n_Click));
            Bn8 = CreateTxtButton("bn8", txt.NUM8STR, 370,90,40,40, new EventHandler(n_Click));
            Bn9 = CreateTxtButton("bn9", txt.NUM9STR, 420,90,40,40, new EventHandler(n_Click));
            Bn0 = CreateTxtButton("bn0", txt.NUM0STR, 470,90,40,40, new EventHandler(n_Click));
            // Backspace key, with its own handler n10_Click that drops the last digit.
            Bn10 = CreateTxtButton1("bn10", "˂", 520,90,40,40, new EventHandler(n10_Click));

            Bn12 = CreateTxtButton("bn12", txt.CANCELSTR, 20,140,120,40, new EventHandler(n12_Click));
            Bn13 = CreateTxtButton("bn13", txt.ENTERSTR, 440,140,120,40, new EventHandler(n13_Click));

            Bn0.Enabled=true; Bn0.Visible = true;
            Bn1.Enabled=true; Bn1.Visible = true;
            Bn2.Enabled=true; Bn2.Visible = true;
            Bn3.Enabled=true; Bn3.Visible = true;
            Bn4.Enabled=true; Bn4.Visible = true;
            Bn5.Enabled=true; Bn5.Visible = true;
            Bn6.Enabled=true; Bn6.Visible = true;
            Bn7.Enabled=true; Bn7.Visible = true;
            Bn8.Enabled=true; Bn8.Visible = true;
            Bn9.Enabled=true; Bn9.Visible = true;
            Bn10.Enabled=true; Bn10.Visible = true;
            Bn12.Enabled=true; Bn12.Visible = true;
            Bn13.Enabled=true; Bn13.Visible = true;
            
            // Click and DoubleClick run the same handler, so the cursor moves on either event.
            ArrowUpButton.DoubleClick += new EventHandler(this.ArrowUpButton_Click);
            ArrowDownButton.DoubleClick += new EventHandler(this.ArrowDownButton_Click);
            ArrowLeftButton.DoubleClick += new EventHandler(this.ArrowLeftButton_Click);
            ArrowRightButton.DoubleClick += new EventHandler(this.ArrowRightButton_Click);
            
            ArrowUpButton.Click += new EventHandler(this.ArrowUpButton_Click);
            ArrowDownButton.Click += new EventHandler(this.ArrowDownButton_Click);
            ArrowLeftButton.Click += new EventHandler(this.ArrowLeftButton_Click);
            ArrowRightButton.Click += new EventHandler(this.ArrowRightButton_Click);
            
            // Holding an up or down arrow starts StepTimer and releasing it stops the timer; the
            // value changes only in Step_Tick, not in the Click handlers.
            ArrowUpButton.MouseDown += new MouseEventHandler(this.ArrowUpButton_MouseDown);
            ArrowUpButton.MouseUp   += new MouseEventHandler(this.ArrowUpButton_MouseUp);
            ArrowDownButton.MouseDown += new MouseEventHandler(this.ArrowDownButton_MouseDown);
            ArrowDownButton.MouseUp   += new MouseEventHandler(this.ArrowDownButton_MouseUp);
            
            ArrowUpButton.Location = new System.Drawing.Point(650,40);
            ArrowDownButton.Location = new System.Drawing.Point(650,140);
            ArrowLeftButton.Location = new System.Drawing.Point(600,90);
            ArrowRightButton.Location = new System.Drawing.Point(700,90);
            
            ArrowUpButton.Enabled = true; ArrowUpButton.Visible = true;
            ArrowLeftButton.Enabled = true; ArrowLeftButton.Visible = true;
            ArrowRightButton.Enabled = true; ArrowRightButton.Visible = true;
            ArrowDownButton.Enabled =true;  ArrowDownButton.Visible = true;

            
            // c10 holds the 10^8 digit and is shown only when GFast is set, since only that mode
            // allows nine digits.
            c10 = CreateLabel1("c10",14, "8", 0, 264+0, 44);
            if (@var.options.GFast == false) c10.Visible = false; else c10.Visible = true;
            c1 = CreateLabel1("c1",  14, "8", 0, 264+12, 44);  c1.Visible = true;
            c2 = CreateLabel1("c2",  14, "8", 0, 264+1*12+12, 44);  c2.Visible = true;
            c3 = CreateLabel1("c3",  14, "8", 0, 264+2*12+12, 44);  c3.Visible = true;
            c4 = CreateLabel1("c4",  14, "8", 0, 264+3*12+12, 44);  c4.Visible = true;
            c5 = CreateLabel1("c5",  14, "8", 0, 264+4*12+12, 44);  c5.Visible = true;
            // The decimal point sits between c5 and c6, so the last three digits of frqtmp appear
            // after the point.
            c0 = CreateLabel1("c0",  14, ".", 0, 264+5*12+12, 44);  c0.Visible = true;
            c6 = CreateLabel1("c6",  14, "8", 0, 264+6*12+8, 44);  c6.Visible = true;
            c7 = CreateLabel1("c7",  14, "8", 0, 264+7*12+8, 44);  c7.Visible = true;
            c8 = CreateLabel1("c8",  14, "8", 0, 264+8*12+8, 44);  c8.Visible = true;
            // Unit label, created with CreateLabel rather than CreateLabel1 like the digit labels.
            c9 = CreateLabel("c9",  14, txt.KHZSTR,    0, 264+9*12+8, 44);  c9.Visible = true;

            // Both copies start from the current global value: in_frq stays untouched for Cancel
            // and frqtmp is the one that gets edited.
            in_frq = SzVar.g_frequency;
            frqtmp = SzVar.g_frequency;
            fmode = 0;
            ad = 0;
            // With ad at 0, FD_Kiir writes the digits but highlights none of them.
            FD_Kiir();

            // Created disabled; the arrow MouseDown and MouseUp handlers turn it on and off,
            // giving ten steps per second while a button is held.
            StepTimer = new Timer();
            StepTimer.Interval = 100;
            StepTimer.Tick += new EventHandler(this.Step_Tick);
            StepTimer.Enabled = false;

        }

        /// <summary>
        /// Appends the pressed digit to frqtmp. The first digit after opening the dialog or after
        /// arrow stepping clears the value, so typing starts from scratch.
        /// </summary>
        private void n_Click(object sender, EventArgs e)
        {
            int num = 0;
            if (sender == Bn0) num = 0;
            if (sender == Bn1) num = 1;
            if (sender == Bn2) num = 2;
            if (sender == Bn3) num = 3;
            if (sender == Bn4) num = 4;
            if (sender == Bn5) num = 5;
            if (sender == Bn6) num = 6;
            if (sender == Bn7) num = 7;
            if (sender == Bn8) num = 8;
            if (sender == Bn9) num = 9;

            // Entering typing mode from mode 0 or 2 resets frqtmp to 0; further digits in mode 1
            // keep appending.
            if (fmode == 0 || fmode == 2)
            {
                fmode = 1; 
                frqtmp = 0;
            }

            // Caps the digit count at 8, or 9 with GFast; for example 12345678 is not below
            // 10000000, so a ninth digit is ignored without GFast, and the largest value typed
            // with GFast, 999999999, still fits in an int.
            if (@var.options.GFast == false)
            { 
                if (frqtmp < 10000000)
                {
                    frqtmp = frqtmp * 10 + num;
                }
            }
            else
            {
                if (frqtmp < 100000000)
                {
                    frqtmp = frqtmp * 10 + num;
                }

            }

            // Typing removes any digit highlight left from arrow stepping.
            ad = 0;
            FD_Kiir();

        }

        /// <summary>
        /// Removes the last digit. Unlike a digit key it switches to typing mode without clearing
        /// frqtmp, so it can trim a value set by arrows.
        /// </summary>
        private void n10_Click(object sender, EventArgs e)
        {
            if (fmode == 0 || fmode == 2)
            {
                fmode = 1;
            }

            // Integer division drops the units digit, e.g. 12345 becomes 1234; at 0 the value
            // stays 0.
            frqtmp = frqtmp / 10;
            ad = 0;
            FD_Kiir();
        }

        /// <summary>
        /// Cancel restores the frequency captured at construction, so any live changes made while
        /// meresfut was true are also undone in SzVar.g_frequency.
        /// </summary>
        private void n12_Click(object sender, EventArgs e)
        {
            SzVar.g_frequency = in_frq;
            // timer1 is inherited from LevelMeasForm and is disposed on both the Cancel and Enter
            // paths before the dialog closes.
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;

        }

        /// <summary>
        /// Enter clamps frqtmp to the allowed range for the current mode and stores it as the
        /// global frequency.
        /// </summary>
        private void n13_Click(object sender, EventArgs e)
        {
            if (@var.options.GFast == false)
            {
                // Range without GFast is 200 to 35300000; a typed 50 becomes 200 and 99999999
                // becomes 35300000.
                if (frqtmp < 200) frqtmp = 200;
                if (frqtmp > 35300000) frqtmp = 35300000;
            }
            else
            {
                if (frqtmp < 20000) frqtmp = 20000;
                if (frqtmp > 212000000) frqtmp = 212000000;
            }

            // The new value reaches the caller through SzVar.g_frequency; the dialog result is
            // Cancel on both the Cancel and Enter paths.
            SzVar.g_frequency = frqtmp;
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Switches to stepping mode with the cursor on the thousands digit, ad 6; once already in
        /// mode 2 it only redraws and keeps the current cursor.
        /// </summary>
        private void ArrowUpButton_Click(object sender, EventArgs e)
        {
            if (fmode == 0 || fmode == 1)
            {
                fmode = 2;
                ad = 6;
            }

            FD_Kiir();
        }

        private void ArrowDownButton_Click(object sender, EventArgs e)
        {
            if (fmode == 0 || fmode == 1)
            {
                fmode = 2;
                ad = 6;
            }

            FD_Kiir();
        }

        /// <summary>
        /// Moves the highlight one place toward the higher digits. Coming from mode 0 or 1 it
        /// starts at 7 so the decrement lands on 6, the same start as the up and down arrows.
        /// </summary>
        private void ArrowLeftButton_Click(object sender, EventArgs e)
        {
            if (fmode == 0 || fmode == 1)
            {
                fmode = 2;
                ad = 7;
            }

            // Example in mode 2: ad 6 becomes 5, moving the highlight from c5 to c4 and the step
            // size in Step_Tick from 1000 to 10000.
            ad--;
            // The highest place is ad 2 without GFast, since c10 is hidden, and ad 1 with GFast.
            if (@var.options.GFast == false)
            {
                if (ad == 1) ad = 2;
            }
            else
            {
                if (ad == 0) ad = 1;
            }

            FD_Kiir();
        }

        /// <summary>
        /// Moves the highlight one place toward the units. Coming from mode 0 or 1 it starts at 5
        /// so the increment lands on 6.
        /// </summary>
        private void ArrowRightButton_Click(object sender, EventArgs e)
        {
            if (fmode == 0 || fmode == 1)
            {
                fmode = 2;
                ad = 5;
            }

            ad++;
            // ad 9 is the units digit c8, the lowest place that can be selected.
            if (ad == 10) ad = 9;

            FD_Kiir();
        }

        /// <summary>
        /// Starts repeated stepping upward; the first step comes only on the first timer tick, 100
        /// ms after the press.
        /// </summary>
        private void ArrowUpButton_MouseDown(object sender, EventArgs e)
        {
            if (fmode == 0 || fmode == 1)
            {
                fmode = 2;
                ad = 6;
            }

            StepTimer.Enabled = true;
            upm = 1;
        }

        private void ArrowDownButton_MouseDown(object sender, EventArgs e)
        {
            if (fmode == 0 || fmode == 1)
            {
                fmode = 2;
                ad = 6;
            }

            StepTimer.Enabled = true;
            downm = 1;
        }

        /// <summary>
        /// Stops repeated stepping. It also enters stepping mode if needed, so a release while
        /// typing still leaves the cursor on ad 6.
        /// </summary>
        private void ArrowUpButton_MouseUp(object sender, EventArgs e)
        {
            if (fmode == 0 || fmode == 1)
            {
                fmode = 2;
                ad = 6;
            }

            StepTimer.Enabled = false;
            upm = 0;
        }

        private void ArrowDownButton_MouseUp(object sender, EventArgs e)
        {
            if (fmode == 0 || fmode == 1)
            {
                fmode = 2;
                ad = 6;
            }

            StepTimer.Enabled = false;
            downm = 0;
        }

        /// <summary>
        /// Called every 100 ms while an arrow is held; it changes frqtmp by one unit of the
        /// highlighted digit and redraws.
        /// </summary>
        private void Step_Tick(object sender, EventArgs e)
        {
            // Example: ad 6 gives st1 1000 and ad 9 gives 1; each place down the list is ten times
            // larger.
            switch (ad)
            {
            case 9: st1 = 1; break;
            case 8: st1 = 10; break;
            case 7: st1 = 100; break;
            case 6: st1 = 1000; break;
            case 5: st1 = 10000; break;
            case 4: st1 = 100000; break;
            case 3: st1 = 1000000; break;
            case 2: st1 = 10000000; break;
            case 1: st1 = 100000000; break;
            }

            // Upward steps clamp at the maximum, so from 35000000 with a step of 1000000 the value
            // stops at 35300000 without GFast.
            if (upm == 1)
            {
                frqtmp = frqtmp + st1;
                if (@var.options.GFast == false)
                {
                    if (frqtmp > 35300000) frqtmp = 35300000;
                }
                else
                {
                    if (frqtmp > 212000000) frqtmp = 212000000;

                }
                FD_Kiir();
                
                // Live mode: the stepped value is written to the global frequency, then szulo
                // applies par_freq_korrekcio and restarts with StartMeas, in that order, on every
                // tick.
                if (meresfut == true)
                {
                    SzVar.g_frequency = frqtmp;
                    szulo.par_freq_korrekcio();
                    szulo.StartMeas();
                }
            }
            
            
            // Downward steps do not clamp to the minimum.
            if (downm == 1)
            {
                frqtmp = frqtmp - st1;
                if (@var.options.GFast == false)
                {
                    // A step that would fall below the minimum is undone. Example without GFast:
                    // 1500 minus 1000 gives 500 and is kept, while the next step gives -500 and is
                    // put back to 500, so the value can stay above 200 rather than reach it.
                    if (frqtmp < 200) frqtmp = frqtmp + st1;
                }
                else
                {
                    if (frqtmp < 20000) frqtmp = frqtmp + st1;
                }
                FD_Kiir();
                    
                if (meresfut==true)
                {
                    SzVar.g_frequency = frqtmp;
                    szulo.par_freq_korrekcio();
                    szulo.StartMeas();
                }
            }
        }
        /// <summary>
        /// Redraws the digit row: it first sets the highlight colors for the digit chosen by ad,
        /// then writes each decimal digit of frqtmp into its label. Every event handler calls it
        /// after changing frqtmp, ad or fmode.
        /// </summary>
        public void FD_Kiir()
        {
            // Each case first gives all labels the normal colors and then highlights one. The
            // reset has to come first, so that the highlight left by the previous cursor position
            // is cleared.
            switch (ad)
            {
            case 9:
                c0.BackColor = Const.HEADBGCOLOR; c0.ForeColor = Const.BLACKCOLOR;
                c9.BackColor = Const.HEADBGCOLOR; c9.ForeColor = Const.BLACKCOLOR;
                c10.BackColor = Const.HEADBGCOLOR; c10.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR; c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR; c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR; c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR; c4.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.HEADBGCOLOR; c5.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.HEADBGCOLOR; c6.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.HEADBGCOLOR; c7.ForeColor = Const.BLACKCOLOR;
                c8.BackColor = Const.HEADBGCOLOR; c8.ForeColor = Const.BLACKCOLOR;
                // The same label is reset and then highlighted, and only the later assignment
                // stays visible.
                c8.BackColor = Const.BGCOLOR; c8.ForeColor = Const.FORMCOLOR;
                break;

            case 8:
                c0.BackColor = Const.HEADBGCOLOR; c0.ForeColor = Const.BLACKCOLOR;
                c9.BackColor = Const.HEADBGCOLOR; c9.ForeColor = Const.BLACKCOLOR;
                c10.BackColor = Const.HEADBGCOLOR; c10.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR; c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR; c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR; c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR; c4.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.HEADBGCOLOR; c5.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.HEADBGCOLOR; c6.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.HEADBGCOLOR; c7.ForeColor = Const.BLACKCOLOR;
                c8.BackColor = Const.HEADBGCOLOR; c8.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.BGCOLOR; c7.ForeColor = Const.FORMCOLOR;
                break;
            case 7:
                c0.BackColor = Const.HEADBGCOLOR; c0.ForeColor = Const.BLACKCOLOR;
                c9.BackColor = Const.HEADBGCOLOR; c9.ForeColor = Const.BLACKCOLOR;
                c10.BackColor = Const.HEADBGCOLOR; c10.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR; c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR; c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR; c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR; c4.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.HEADBGCOLOR; c5.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.HEADBGCOLOR; c6.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.HEADBGCOLOR; c7.ForeColor = Const.BLACKCOLOR;
                c8.BackColor = Const.HEADBGCOLOR; c8.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.BGCOLOR; c6.ForeColor = Const.FORMCOLOR;
                break;
            case 6:
                c0.BackColor = Const.HEADBGCOLOR; c0.ForeColor = Const.BLACKCOLOR;
                c9.BackColor = Const.HEADBGCOLOR; c9.ForeColor = Const.BLACKCOLOR;
                c10.BackColor = Const.HEADBGCOLOR; c10.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR; c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR; c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR; c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR; c4.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.HEADBGCOLOR; c5.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.HEADBGCOLOR; c6.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.HEADBGCOLOR; c7.ForeColor = Const.BLACKCOLOR;
                c8.BackColor = Const.HEADBGCOLOR; c8.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.BGCOLOR; c5.ForeColor = Const.FORMCOLOR;
                break;
            case 5:
                c0.BackColor = Const.HEADBGCOLOR; c0.ForeColor = Const.BLACKCOLOR;
                c9.BackColor = Const.HEADBGCOLOR; c9.ForeColor = Const.BLACKCOLOR;
                c10.BackColor = Const.HEADBGCOLOR; c10.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR; c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR; c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR; c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR; c4.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.HEADBGCOLOR; c5.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.HEADBGCOLOR; c6.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.HEADBGCOLOR; c7.ForeColor = Const.BLACKCOLOR;
                c8.BackColor = Const.HEADBGCOLOR; c8.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.BGCOLOR; c4.ForeColor = Const.FORMCOLOR;
                break;
            case 4:
                c0.BackColor = Const.HEADBGCOLOR; c0.ForeColor = Const.BLACKCOLOR;
                c9.BackColor = Const.HEADBGCOLOR; c9.ForeColor = Const.BLACKCOLOR;
                c10.BackColor = Const.HEADBGCOLOR; c10.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR; c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR; c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR; c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR; c4.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.HEADBGCOLOR; c5.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.HEADBGCOLOR; c6.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.HEADBGCOLOR; c7.ForeColor = Const.BLACKCOLOR;
                c8.BackColor = Const.HEADBGCOLOR; c8.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.BGCOLOR; c3.ForeColor = Const.FORMCOLOR;
                break;
            case 3:
                c0.BackColor = Const.HEADBGCOLOR; c0.ForeColor = Const.BLACKCOLOR;
                c9.BackColor = Const.HEADBGCOLOR; c9.ForeColor = Const.BLACKCOLOR;
                c10.BackColor = Const.HEADBGCOLOR; c10.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR; c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR; c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR; c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR; c4.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.HEADBGCOLOR; c5.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.HEADBGCOLOR; c6.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.HEADBGCOLOR; c7.ForeColor = Const.BLACKCOLOR;
                c8.BackColor = Const.HEADBGCOLOR; c8.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.BGCOLOR; c2.ForeColor = Const.FORMCOLOR;
                break;
            case 2:
                c0.BackColor = Const.HEADBGCOLOR; c0.ForeColor = Const.BLACKCOLOR;
                c9.BackColor = Const.HEADBGCOLOR; c9.ForeColor = Const.BLACKCOLOR;
                c10.BackColor = Const.HEADBGCOLOR; c10.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR; c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR; c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR; c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR; c4.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.HEADBGCOLOR; c5.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.HEADBGCOLOR; c6.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.HEADBGCOLOR; c7.ForeColor = Const.BLACKCOLOR;
                c8.BackColor = Const.HEADBGCOLOR; c8.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.BGCOLOR; c1.ForeColor = Const.FORMCOLOR;
                break;
            case 1:
                c0.BackColor = Const.HEADBGCOLOR; c0.ForeColor = Const.BLACKCOLOR;
                c9.BackColor = Const.HEADBGCOLOR; c9.ForeColor = Const.BLACKCOLOR;
                c10.BackColor = Const.HEADBGCOLOR; c10.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR; c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR; c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR; c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR; c4.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.HEADBGCOLOR; c5.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.HEADBGCOLOR; c6.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.HEADBGCOLOR; c7.ForeColor = Const.BLACKCOLOR;
                c8.BackColor = Const.HEADBGCOLOR; c8.ForeColor = Const.BLACKCOLOR;
                // ad 1 highlights c10, the 10^8 digit, which can be reached only with GFast.
                c10.BackColor = Const.BGCOLOR; c10.ForeColor = Const.FORMCOLOR;
                break;
            // No highlight; used at start-up and while typing.
            case 0:
                c0.BackColor = Const.HEADBGCOLOR; c0.ForeColor = Const.BLACKCOLOR;
                c9.BackColor = Const.HEADBGCOLOR; c9.ForeColor = Const.BLACKCOLOR;
                c10.BackColor = Const.HEADBGCOLOR; c10.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR; c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR; c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR; c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR; c4.ForeColor = Const.BLACKCOLOR;
                c5.BackColor = Const.HEADBGCOLOR; c5.ForeColor = Const.BLACKCOLOR;
                c6.BackColor = Const.HEADBGCOLOR; c6.ForeColor = Const.BLACKCOLOR;
                c7.BackColor = Const.HEADBGCOLOR; c7.ForeColor = Const.BLACKCOLOR;
                c8.BackColor = Const.HEADBGCOLOR; c8.ForeColor = Const.BLACKCOLOR;
                break;
            }

            // Splits frqtmp into decimal digits by repeated % 10 and / 10, from the units up, with
            // each quotient feeding the next step.
            int a, c, d, e, f, g, i, k;

            // Example: 1234567 gives c8=7, c7=6, c6=5, c5=4, c4=3, c3=2, c2=1, c1=0, c10=0, so
            // without GFast it shows 01234.567 with a leading zero kept.
            k = frqtmp % 10; c8.Text = String.Format("{0:0}", k);
            k = frqtmp / 10;
            c = k % 10; c7.Text = String.Format("{0:0}", c);
            c = k / 10;
            d = c % 10; c6.Text = String.Format("{0:0}", d);
            d = c / 10;
            e = d % 10; c5.Text = String.Format("{0:0}", e);
            e = d / 10;
            f = e % 10; c4.Text = String.Format("{0:0}", f);
            f = e / 10;
            g = f % 10; c3.Text = String.Format("{0:0}", g);
            g = f / 10;
            i = g % 10; c2.Text = String.Format("{0:0}", i);
            i = g / 10;
            k = i % 10; c1.Text = String.Format("{0:0}", k);
            k = i / 10;
            // The 10^8 digit; the highest value possible, 999999999 when typed with GFast, still
            // fits in these nine labels.
            a =  k % 10; c10.Text = String.Format("{0:0}", a);
            a = k / 10;

        }
    }
}
