/*
 * Offers a one-of-ten filter choice over indices 2 to 11 and stores the pick in SzVar.g_filter,
 * the same setting FilterSetup writes. The constructor builds three labelled columns, enables
 * every button and highlights the button matching g_filter. Each button calls f_Click, which
 * clears all highlights, marks the clicked one, writes its index and closes the dialog. Escape
 * closes without a change. Both paths return DialogResult.No, so callers read g_filter afterwards.
 * Values 2 to 9 map to the same buttons as in FilterSetup, so a choice in that range shows up in
 * either dialog.
 */
using System;
using System.Windows.Forms;


namespace DorroDor {
    class GFilterSetup : LevelMeasForm {
        private Label l1;
        private Label l2; 
        private Label l3; 

        /// <summary>
        /// There is no f0 or f1; the number in each name is the value stored in SzVar.g_filter, so
        /// indices 0 and 1 cannot be chosen here.
        /// </summary>
        private Button f2;
        private Button f3;
        private Button f4;
        private Button f5;
        private Button f6;
        private Button f7;
        private Button f8;
        private Button f9;
        private Button f10;
        private Button f11;

        public GFilterSetup() :base() {

            Name = "GFilter";
            HeadMenu.Text = txt.GetText(txt.FILTERSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;


            l1 = CreateLabel1("l1", 14.0F, txt.GetText(txt.ADSLSTR), 1, 133, 114);
            l1.Visible = true;
            l2 = CreateLabel1("l2", 14.0F, txt.GetText(txt.VDSLSTR),1,330,114);
            l2.Visible = true;
            l3 = CreateLabel1("l3", 14.0F, txt.GetText(txt.GFASTSTR), 1, 524, 114);
            l3.Visible = true;
            //--------------------------------------

            f2 = CreateTxtButton("f2",txt.ADSLSTR, 62, 140, 150, 40, f_Click);
            f3 = CreateTxtButton("f3",txt.ADSL2PLUSSTR, 62, 182, 150, 40, f_Click);

            f4 = CreateTxtButton("f4",txt.VDSL1STR, 256, 140, 150, 40, f_Click);
            f5 = CreateTxtButton("f5",txt.VDSL2_8STR, 256, 182, 150, 40, f_Click);
            f6 = CreateTxtButton("f6",txt.VDSL2_12STR, 256, 224, 150, 40, f_Click);
            f7 = CreateTxtButton("f7",txt.VDSL2_17STR, 256, 266, 150, 40, f_Click);
            f8 = CreateTxtButton("f8",txt.VDSL2_35STR, 256, 308, 150, 40, f_Click);
            f9 = CreateTxtButton("f9",txt.NONESTR, 62, 308, 150, 40, f_Click);

            f10 = CreateTxtButton("f10",txt.GFAST_106STR, 450, 140, 150, 40, f_Click);
            f11 = CreateTxtButton("f11",txt.GFAST_212STR, 450, 182, 150, 40, f_Click);

            f2.Enabled = true;
            f3.Enabled = true;
            f4.Enabled = true;
            f5.Enabled = true;
            f6.Enabled = true;
            f7.Enabled = true;
            f8.Enabled = true;
            f9.Enabled = true;
            f10.Enabled = true;
            f11.Enabled = true;
            // A g_filter of 0 or 1, including the unset default 0, matches no case, so no button
            // starts highlighted.
            switch (SzVar.g_filter) {
                case 2: f2.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 3: f3.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 4: f4.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 5: f5.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 6: f6.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 7: f7.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 8: f8.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 9: f9.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 10: f10.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 11: f11.BackColor = Const.LGREENBUTTONCOLOR; break;
            }
        }
        private void f_Click(object sender, EventArgs e) {
            // Clear every highlight before marking the sender, so exactly one button stays green.
            f2.BackColor = Const.BUTTONCOLOR;
            f3.BackColor = Const.BUTTONCOLOR;
            f4.BackColor = Const.BUTTONCOLOR;
            f5.BackColor = Const.BUTTONCOLOR;
            f6.BackColor = Const.BUTTONCOLOR;
            f7.BackColor = Const.BUTTONCOLOR;
            f8.BackColor = Const.BUTTONCOLOR;
            f9.BackColor = Const.BUTTONCOLOR;
            f10.BackColor = Const.BUTTONCOLOR;
            f11.BackColor = Const.BUTTONCOLOR;

            // Only the branch for the button that raised the event runs.
            if (sender == f2) { f2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 2; };
            if (sender == f3) { f3.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 3; };
            if (sender == f4) { f4.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 4; };
            if (sender == f5) { f5.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 5; };
            if (sender == f6) { f6.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 6; };
            if (sender == f7) { f7.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 7; };
            if (sender == f8) { f8.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 8; };
            if (sender == f9) { f9.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 9; };
            if (sender == f10) { f10.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 10; };
            if (sender == f11) { f11.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 11; };

            // timer1 comes from the base form and is disposed before the form closes. Setting
            // DialogResult closes a modally shown form.
            timer1.Dispose();
            this.DialogResult = DialogResult.No;

        }
        /// <summary>
        /// Closing by escape keeps the previous g_filter.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e) {
            timer1.Dispose();
            this.DialogResult = DialogResult.No;

        }
    }
}
