/*
 * Offers a one-of-ten filter choice and stores the pick in SzVar.g_filter as an index from 0 to 9.
 * The constructor lays out three labelled button columns, enables all ten buttons and paints the
 * button matching the current g_filter light green. Every button is wired to f_Click, which
 * repaints the set, marks the clicked button, stores its index and closes the dialog. Escape
 * closes it without touching g_filter. Both paths return DialogResult.No, so a caller learns the
 * choice by reading g_filter, not the result.
 */
using System;
using System.Windows.Forms;


namespace DorroDor {
    class FilterSetup : LevelMeasForm {
        /// <summary>
        /// Column headings; their x offsets 133, 330 and 524 sit over the button columns at 62, 256
        /// and 450.
        /// </summary>
        private Label l1;
        private Label l2; 
        private Label l3; 

        /// <summary>
        /// The digit in each button's name is the value f_Click writes to SzVar.g_filter.
        /// </summary>
        private Button f0;
        private Button f1;
        private Button f2;
        private Button f3;
        private Button f4;
        private Button f5;
        private Button f6;
        private Button f7;
        private Button f8;
        private Button f9;

        public FilterSetup() :base() {

            Name = "Filter";
            HeadMenu.Text = txt.GetText(txt.FILTERSTR);
            // The form only picks a setting, so the inherited start/stop button is hidden and
            // print-screen and help are greyed out.
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;


            l1 = CreateLabel1("l1", 14.0F, txt.GetText(txt.VOICEFREQUENCYSTR), 1, 133, 114);
            l1.Visible = true;
            l2 = CreateLabel1("l2", 14.0F, txt.GetText(txt.ADSLSTR), 1,330,114);
            l2.Visible = true;
            l3 = CreateLabel1("l3", 14.0F, txt.GetText(txt.VDSLSTR), 1, 524, 114);
            l3.Visible = true;
            //--------------------------------------

            f0 = CreateTxtButton("f0",txt.PSOPHOMETRICSTR, 62, 140, 150, 40, f_Click);
            f1 = CreateTxtButton("f1",txt.FLAT31KHZSTR, 62, 182, 150, 40, f_Click);

            f2 = CreateTxtButton("f2",txt.ADSLSTR, 256, 140, 150, 40, f_Click);
            f3 = CreateTxtButton("f3",txt.ADSL2PLUSSTR, 256, 182, 150, 40, f_Click);

            f4 = CreateTxtButton("f4",txt.VDSL1STR, 450, 140, 150, 40, f_Click);
            f5 = CreateTxtButton("f5",txt.VDSL2_8STR, 450, 182, 150, 40, f_Click);
            f6 = CreateTxtButton("f6",txt.VDSL2_12STR, 450, 224, 150, 40, f_Click);
            f7 = CreateTxtButton("f7",txt.VDSL2_17STR, 450, 266, 150, 40, f_Click);
            f8 = CreateTxtButton("f8",txt.VDSL2_35STR, 450, 308, 150, 40, f_Click);
            f9 = CreateTxtButton("f9",txt.NONESTR, 62, 308, 150, 40, f_Click);

            f0.Enabled = true;
            f1.Enabled = true;
            f2.Enabled = true;
            f3.Enabled = true;
            f4.Enabled = true;
            f5.Enabled = true;
            f6.Enabled = true;
            f7.Enabled = true;
            f8.Enabled = true;
            f9.Enabled = true;
            // Values outside 0 to 9 match no case and leave every button in the normal colour; 10
            // or 11, which GFilterSetup can store, are examples.
            switch (SzVar.g_filter) {
                case 0: f0.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 1: f1.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 2: f2.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 3: f3.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 4: f4.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 5: f5.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 6: f6.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 7: f7.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 8: f8.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 9: f9.BackColor = Const.LGREENBUTTONCOLOR; break;
            }
        }
        private void f_Click(object sender, EventArgs e) {
            // Resetting all ten first leaves exactly one highlighted button after the click.
            f0.BackColor = Const.BUTTONCOLOR;
            f1.BackColor = Const.BUTTONCOLOR;
            f2.BackColor = Const.BUTTONCOLOR;
            f3.BackColor = Const.BUTTONCOLOR;
            f4.BackColor = Const.BUTTONCOLOR;
            f5.BackColor = Const.BUTTONCOLOR;
            f6.BackColor = Const.BUTTONCOLOR;
            f7.BackColor = Const.BUTTONCOLOR;
            f8.BackColor = Const.BUTTONCOLOR;
            f9.BackColor = Const.BUTTONCOLOR;

            // Only the branch for the button that raised the event runs.
            if (sender == f0) { f0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 0; };
            if (sender == f1) { f1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 1; };
            if (sender == f2) { f2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 2; };
            if (sender == f3) { f3.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 3; };
            if (sender == f4) { f4.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 4; };
            if (sender == f5) { f5.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 5; };
            if (sender == f6) { f6.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 6; };
            if (sender == f7) { f7.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 7; };
            if (sender == f8) { f8.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 8; };
            if (sender == f9) { f9.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_filter = 9; };

            // timer1 belongs to the base form and is disposed before closing. Setting DialogResult
            // on a modally shown form closes it.
            timer1.Dispose();
            this.DialogResult = DialogResult.No;

        }
        /// <summary>
        /// Escape leaves SzVar.g_filter and the highlight unchanged and closes the same way a
        /// selection does.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e) {
            timer1.Dispose();
            this.DialogResult = DialogResult.No;

        }
    }
}
