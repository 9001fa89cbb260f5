/*
 * Lets the user pick a system (stored as 76, 77 or 78), a time division of 90 or 50, and a rate
 * from six buttons whose values depend on both choices, then saves the three values to the shared
 * var.GFastInitData. The working values Sys, Tdiv and RateDs are read from that shared record when
 * the form is built, and only the Enter button writes them back. Changing the system or the time
 * division relabels the rate buttons through RateDown and sets the rate to zero through ColorGrey,
 * so a rate must be picked again before Enter accepts the choice. When the form opens, LoadSetup
 * rebuilds the same highlighting from the stored values.
 */
using DorroDor;
using Microsoft.WindowsCE.Forms;
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Each group marks its chosen button by painting it Const.LGREENBUTTONCOLOR and the others in
    /// the group Const.BUTTONCOLOR. Colour is the only record of which button is selected; no index
    /// field keeps the selection.
    /// </summary>
    class AutoGFast : MeasForm
    {
        /// <summary>
        /// Shows the maximum power text that belongs to the chosen system. The system handlers and
        /// LoadSetup set it.
        /// </summary>
        Label MaxPowerLabel;
        Label klo;
        Label upbo;
        /// <summary>
        /// SysLabel, TdivLabel and RateDsLabel echo the values saved by Enter. Clear empties them
        /// whenever a choice changes, so text in them means the screen still matches what was
        /// saved.
        /// </summary>
        Label SysLabel;
        Label TdivLabel;
        Label RateDsLabel;
        /// <summary>
        /// Field initializers run before the constructor body, so these three read
        /// var.GFastInitData when the form object is created. Edits to them stay local until
        /// b11_Click copies them back.
        /// </summary>
        private int Sys = var.GFastInitData.Sys;
        private int Tdiv = var.GFastInitData.Tdiv;
        private int RateDs = var.GFastInitData.RateDs;
        /// <summary>
        /// Fixed index layout: 0 to 2 are the system buttons, 3 and 4 the time division buttons, 5
        /// to 10 the rate buttons, and 11 the Enter button. Every handler, RateDown and LoadSetup
        /// address buttons by these indexes.
        /// </summary>
        Button[] cb = new Button[12];

        public AutoGFast()
        {
            Name = "AutoGFast";
            HeadMenu.Text = txt.GetText(txt.GFASTITUSTR);
            startstopButton.Visible = false;
            fb1.Enabled = true;
            fb2.Enabled = true;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            fb1.Text = txt.GetText(txt.kloSTR);
            fb1.Click += new System.EventHandler(this.fb1_Click);
            fb2.Text =  txt.GetText(txt.UPBOSTR);
            fb2.Click += new System.EventHandler(this.fb2_Click);
            
            // Clicking these three stores 76, 77 and 78 in Sys, in that order.
            cb[0] = CreateTxtButton("cb1", txt.GFAST106ASTR, 40, 97, 149, 39, new System.EventHandler(this.b0_Click));
            cb[1] = CreateTxtButton("cb2", txt.GFAST106BSTR, 40, 139, 149, 39, new System.EventHandler(this.b1_Click));
            cb[2] = CreateTxtButton("cb3", txt.GFAST212ASTR, 40, 181, 149, 39, new System.EventHandler(this.b2_Click));

            // Clicking these two stores 90 and 50 in Tdiv.
            cb[3] = CreateTxtButton("b2", txt.TDIV90_10STR, 250, 97, 149, 39, new System.EventHandler(this.b3_Click));
            cb[4] = CreateTxtButton("b3", txt.TDIV50_50STR, 250, 139, 149, 39, new System.EventHandler(this.b4_Click));


            // The six rate buttons are created with an empty caption argument. RateDown writes
            // their numeric captions, and the rate handlers parse those captions back into RateDs.
            cb[5] = CreateTxtButton1("b2", "", 460, 97, 149, 39, new System.EventHandler(this.b5_Click));
            cb[6] = CreateTxtButton1("b3", "", 460, 139, 149, 39, new System.EventHandler(this.b6_Click));
            cb[7] = CreateTxtButton1("b4", "", 460, 181, 149, 39, new System.EventHandler(this.b7_Click));
            cb[8] = CreateTxtButton1("b2", "", 460, 223, 149, 39, new System.EventHandler(this.b8_Click));
            cb[9] = CreateTxtButton1("b3", "", 460, 265, 149, 39, new System.EventHandler(this.b9_Click));
            cb[10] = CreateTxtButton1("b4", "", 460, 307, 149, 39, new System.EventHandler(this.b10_Click));
            cb[11] = CreateTxtButton("b4", txt.ENTERSTR, 672, 307, 97, 39, new System.EventHandler(this.b11_Click));

            CreateLabel("l1", 14, txt.MAXPOWERSTR, 1, 115, 53);
            MaxPowerLabel = CreateLabel1("CL1", 14, " ", 1, 115, 73);

            CreateLabel("l1", 14, txt.TDIVSTR, 1, 322, 53);
            CreateLabel("l2", 14, txt.DSPERUSSTR, 1, 322, 73);

            CreateLabel("l1", 14, txt.RATE_DNSTR, 1,535, 53);
            CreateLabel("l2", 14, txt.MBITPROSECSTR, 1, 535, 73);

            klo = CreateLabel("msk", 16, txt.AUTOSTR, 1, 70, 416);
            
            upbo = CreateLabel("msu", 16, txt.ON_STR, 1, 202, 416);
            

            SysLabel = CreateLabel1("CL5", 14, " ", 1, 120, 355);
            TdivLabel = CreateLabel1("CL5", 14, " ", 1, 332, 355);
            RateDsLabel = CreateLabel1("CL5", 14, " ", 1, 535,355);

   
            // Clear runs first so the saved-value labels start blank. LoadSetup needs every button
            // and MaxPowerLabel to exist already, which is why it runs last.
            Clear();
            LoadSetup();
        }

        //---------------------------------------------------------
        private void fb1_Click(object sender, EventArgs e)
        {
        }
        //---------------------------------------------------------
        private void fb2_Click(object sender, EventArgs e)
        {
            
        }
        //---------------------------------------------------------
        private void b0_Click(object sender, EventArgs e)
        {
            
            // Systems 76 and 78 show "+ 4 dBm" and 77 shows "+ 8 dBm". LoadSetup repeats this
            // mapping.
            MaxPowerLabel.Text = "+ 4 dBm";
            SetLabelSize(MaxPowerLabel);
            cb[0].BackColor = Const.LGREENBUTTONCOLOR;
            cb[1].BackColor = Const.BUTTONCOLOR;
            cb[2].BackColor = Const.BUTTONCOLOR;
            // Sys must be set before RateDown, because RateDown picks its table from the current
            // Sys and Tdiv. ColorGrey then drops a rate chosen under the old table, and Clear
            // empties the saved-value labels.
            Sys = 76;
            RateDown();
            ColorGrey();
            Clear();
        }
        //---------------------------------------------------------
        private void b1_Click(object sender, EventArgs e)
        {

            MaxPowerLabel.Text = "+ 8 dBm";
            SetLabelSize(MaxPowerLabel);
            cb[1].BackColor = Const.LGREENBUTTONCOLOR;
            cb[0].BackColor = Const.BUTTONCOLOR;
            cb[2].BackColor = Const.BUTTONCOLOR;
            
            Sys = 77;
            RateDown();
            ColorGrey();
            Clear();
        }
        //--------------------------------------------------------- 
        private void b2_Click(object sender, EventArgs e)
        {

            MaxPowerLabel.Text = "+ 4 dBm";
            SetLabelSize(MaxPowerLabel);
            cb[2].BackColor = Const.LGREENBUTTONCOLOR;
            cb[0].BackColor = Const.BUTTONCOLOR;
            cb[1].BackColor = Const.BUTTONCOLOR;

            Sys = 78;
            RateDown();
            ColorGrey();
            Clear();
        }
        //---------------------------------------------------------  
        private void b3_Click(object sender, EventArgs e)
        {
            cb[3].BackColor = Const.LGREENBUTTONCOLOR;
            cb[4].BackColor = Const.BUTTONCOLOR;
            // The order matches the system handlers: first Tdiv, then RateDown relabels the
            // buttons, ColorGrey zeroes RateDs, and Clear empties the results.
            Tdiv = 90;
            RateDown();
            ColorGrey();
            Clear();
        }
        //--------------------------------------------------------- 
        private void b4_Click(object sender, EventArgs e)
        {
            cb[4].BackColor = Const.LGREENBUTTONCOLOR;
            cb[3].BackColor = Const.BUTTONCOLOR;
            Tdiv = 50;
            RateDown();
            ColorGrey();
            Clear();
        }
        //--------------------------------------------------------- 
        private void b5_Click(object sender, EventArgs e)
        {
           // ColorGrey must run first. It greys all six rate buttons and sets RateDs to 0, so
           // swapping the order would undo the highlight and the assignment that follow.
           ColorGrey();
           cb[5].BackColor = Const.LGREENBUTTONCOLOR;
           // Turns the caption written by RateDown back into a number. For example, Sys 78 with
           // Tdiv 90 gives cb[5] the caption "1000", so RateDs becomes 1000. Convert.ToInt16
           // throws FormatException on empty or non-numeric text, so RateDown must have set the
           // caption first.
           RateDs = Convert.ToInt16(cb[5].Text);
           Clear();
        }
        //---------------------------------------------------------
        private void b6_Click(object sender, EventArgs e)
        {
            ColorGrey();
            cb[6].BackColor = Const.LGREENBUTTONCOLOR;
            RateDs = Convert.ToInt16(cb[6].Text);
            Clear();
        }
        //---------------------------------------------------------        

        private void b7_Click(object sender, EventArgs e)
        {
            ColorGrey();
            cb[7].BackColor = Const.LGREENBUTTONCOLOR;
            RateDs = Convert.ToInt16(cb[7].Text);
            Clear();
        }
        //--------------------------------------------------------- 
        private void b8_Click(object sender, EventArgs e)
        {
            ColorGrey();
            cb[8].BackColor = Const.LGREENBUTTONCOLOR;
            RateDs = Convert.ToInt16(cb[8].Text);
            Clear();
        }
        //--------------------------------------------------------- 
        private void b9_Click(object sender, EventArgs e)
        {
            ColorGrey();
            cb[9].BackColor = Const.LGREENBUTTONCOLOR;
            RateDs = Convert.ToInt16(cb[9].Text);
            Clear();
        }
        //---------------------------------------------------------
        private void b10_Click(object sender, EventArgs e)
        {
            ColorGrey();
            cb[10].BackColor = Const.LGREENBUTTONCOLOR;
            RateDs = Convert.ToInt16(cb[10].Text);
            Clear();
        }
        //---------------------------------------------------------
        private void b11_Click(object sender, EventArgs e)
        {
            // RateDs stays 0 after any system or time division change until a rate button is
            // pressed. This check therefore stops a save that has no rate.
            if (RateDs == 0)
            {
                WarningMissingRate();
                return;
            }

            // This is the only place in the class that writes var.GFastInitData. Until Enter
            // passes the rate check, the shared record keeps its earlier values.
            var.GFastInitData.Sys = Sys;
            var.GFastInitData.Tdiv = Tdiv;
            var.GFastInitData.RateDs = RateDs;

            // Shows the saved values as confirmation. Clear empties these labels again on the next
            // change of choice.
            RateDsLabel.Text = RateDs.ToString();
            SetLabelSize(RateDsLabel);
            SysLabel.Text = Sys.ToString();
            SetLabelSize(SysLabel);
            TdivLabel.Text = Tdiv.ToString();
            SetLabelSize(TdivLabel);

        }
        //---------------------------------------------------------
        public void RateDown()
        {
            // Each of the six Sys and Tdiv pairs gives a descending list of six rates for cb[5] to
            // cb[10]. Systems 76 and 77 share the same lists. For system 78, the Tdiv 90 list
            // starts at 1000 and the Tdiv 50 list at 750. A pair outside these six leaves the
            // captions unchanged.
            if (Tdiv == 90 && Sys == 76)
            {
                cb[5].Text = "750";
                cb[6].Text = "500";
                cb[7].Text = "250";
                cb[8].Text = "200";
                cb[9].Text = "150";
                cb[10].Text = "100";
            }
            if (Tdiv == 50 && Sys == 76)
            {
                cb[5].Text = "500";
                cb[6].Text = "250";
                cb[7].Text = "200";
                cb[8].Text = "150";
                cb[9].Text = "100";
                cb[10].Text = "50";
            }
            if (Tdiv == 90 && Sys == 77)
            {
                cb[5].Text = "750";
                cb[6].Text = "500";
                cb[7].Text = "250";
                cb[8].Text = "200";
                cb[9].Text = "150";
                cb[10].Text = "100";
            }
            if (Tdiv == 50 && Sys == 77)
            {
                cb[5].Text = "500";
                cb[6].Text = "250";
                cb[7].Text = "200";
                cb[8].Text = "150";
                cb[9].Text = "100";
                cb[10].Text = "50";
            }
            if (Tdiv == 90 && Sys == 78)
            {
                cb[5].Text = "1000";
                cb[6].Text = "750";
                cb[7].Text = "500";
                cb[8].Text = "250";
                cb[9].Text = "200";
                cb[10].Text = "150";
            }
            if (Tdiv == 50 && Sys == 78)
            {
                cb[5].Text = "750";
                cb[6].Text = "500";
                cb[7].Text = "250";
                cb[8].Text = "200";
                cb[9].Text = "150";
                cb[10].Text = "100";
            }
        }
        //---------------------------------------------------------
        public void LoadSetup()
        {
            
            // Rebuilds the screen from the loaded values without calling ColorGrey, so the stored
            // RateDs is kept. RateDown runs inside each Sys branch, and Tdiv already holds its
            // loaded value, so the right table is chosen.
            if (Sys == 76)
            {
                MaxPowerLabel.Text = "+ 4 dBm";
                SetLabelSize(MaxPowerLabel);
                cb[0].BackColor = Const.LGREENBUTTONCOLOR; 
                cb[1].BackColor = Const.BUTTONCOLOR;
                cb[2].BackColor = Const.BUTTONCOLOR;
                RateDown();
            }
            if (Sys == 77)
            {
  
                MaxPowerLabel.Text = "+ 8 dBm";
                SetLabelSize(MaxPowerLabel);
                cb[1].BackColor = Const.LGREENBUTTONCOLOR;
                cb[0].BackColor = Const.BUTTONCOLOR;
                cb[2].BackColor = Const.BUTTONCOLOR;
                RateDown();
            }
            if (Sys == 78)
            {

                MaxPowerLabel.Text = "+ 4 dBm";
                SetLabelSize(MaxPowerLabel);
                cb[2].BackColor = Const.LGREENBUTTONCOLOR;
                cb[0].BackColor = Const.BUTTONCOLOR;
                cb[1].BackColor = Const.BUTTONCOLOR;
                RateDown();
            }
            // Tdiv is highlighted apart from the Sys branches. A Tdiv other than 90 or 50 leaves
            // both buttons uncoloured by this method.
            if (Tdiv == 90)
            {
                cb[3].BackColor = Const.LGREENBUTTONCOLOR;
                cb[4].BackColor = Const.BUTTONCOLOR;
            }
            if (Tdiv == 50)
            {
                cb[4].BackColor = Const.LGREENBUTTONCOLOR;
                cb[3].BackColor = Const.BUTTONCOLOR; 
            }
            // These blocks mirror RateDown's tables to find the button whose caption equals the
            // stored rate. For example, Tdiv 90, Sys 78 and RateDs 500 light cb[7]. A stored rate
            // missing from the current table lights no button, while RateDs keeps its value.
            if (Tdiv == 90 && Sys == 76)
            {
                if (RateDs == 750)
                {
                    cb[5].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 500)
                {
                    cb[6].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 250)
                {
                    cb[7].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 200)
                {
                    cb[8].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 150)
                {
                    cb[9].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 100)
                {
                    cb[10].BackColor = Const.LGREENBUTTONCOLOR;
                }
            }
            if (Tdiv == 50 && Sys == 76)
            {
                if (RateDs == 500)
                {
                    cb[5].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 250)
                {
                    cb[6].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 200)
                {
                    cb[7].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 150)
                {
                    cb[8].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 100)
                {
                    cb[9].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 50)
                {
                    cb[10].BackColor = Const.LGREENBUTTONCOLOR;
                }
            }
            if (Tdiv == 90 && Sys == 77)
            {
                if (RateDs == 750)
                {
                    cb[5].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 500)
                {
                    cb[6].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 250)
                {
                    cb[7].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 200)
                {
                    cb[8].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 150)
                {
                    cb[9].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 100)
                {
                    cb[10].BackColor = Const.LGREENBUTTONCOLOR;
                }
            }
            if (Tdiv == 50 && Sys == 77)
            {
                if (RateDs == 500)
                {
                    cb[5].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 250)
                {
                    cb[6].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 200)
                {
                    cb[7].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 150)
                {
                    cb[8].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 100)
                {
                    cb[9].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 50)
                {
                    cb[10].BackColor = Const.LGREENBUTTONCOLOR;
                }
            }
            if (Tdiv == 90 && Sys == 78)
            {
                // For Sys 78 with Tdiv 90 the list is shifted by one: 1000 sits on cb[5] and 150
                // on cb[10]. In the other Tdiv 90 cases, cb[5] holds 750.
                if (RateDs == 1000)
                {
                    cb[5].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 750)
                {
                    cb[6].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 500)
                {
                    cb[7].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 250)
                {
                    cb[8].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 200)
                {
                    cb[9].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 150)
                {
                    cb[10].BackColor = Const.LGREENBUTTONCOLOR;
                }
            }
            if (Tdiv == 50 && Sys == 78)
            {
                if (RateDs == 750)
                {
                    cb[5].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 500)
                {
                    cb[6].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 250)
                {
                    cb[7].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 200)
                {
                    cb[8].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 150)
                {
                    cb[9].BackColor = Const.LGREENBUTTONCOLOR;
                }
                if (RateDs == 100)
                {
                    cb[10].BackColor = Const.LGREENBUTTONCOLOR;
                }
            }
        }
        //--------------------------------------------------------- 
        public void ColorGrey()
        {
            // Greys all six rate buttons. Setting RateDs to 0 is what b11_Click tests before it
            // will save.
            cb[5].BackColor = Const.BUTTONCOLOR;
            cb[6].BackColor = Const.BUTTONCOLOR;
            cb[7].BackColor = Const.BUTTONCOLOR;
            cb[8].BackColor = Const.BUTTONCOLOR;
            cb[9].BackColor = Const.BUTTONCOLOR;
            cb[10].BackColor = Const.BUTTONCOLOR;
            // Every system, time division and rate handler calls this method, so each of those
            // clicks discards the previous rate.
            RateDs = 0;
        }
        //---------------------------------------------------------
        public void Clear()
        {
            // Empties only the three saved-value labels. Sys, Tdiv, RateDs and all button colours
            // are left untouched.
            RateDsLabel.Text = "";
            SysLabel.Text = "";
            TdivLabel.Text = "";

        }
        //--------------------------------------------------------- 
        private void WarningMissingRate()
        {
            // Shows a warning with the text "Rate ?" and waits in ShowDialog until the box is
            // closed. b11_Click then returns without saving.
            MesBox msb = new MesBox(txt.GetText(txt.WARNINGSTR), "Rate ?", Const.BGCOLOR, txt.GetText(txt.OKSTR));
            msb.ShowDialog();
        }
    }


}
