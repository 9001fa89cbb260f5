/*
 * Offers one of three input modes and stores it in SzVar.g_input as 0, 1 or 2. par 1 greys out the
 * third choice. The constructor highlights the stored mode. A click writes the new mode and closes
 * the dialog with DialogResult.No. Escape closes the same way and leaves g_input as it was.
 */
using System;
using System.Windows.Forms;


namespace DorroDor {
    class InputSetup : LevelMeasForm {
        private Button f0;
        private Button f1;
        private Button f2;

        public InputSetup(int par) :base() {

            Name = "Input";
            HeadMenu.Text = txt.GetText(txt.INPUTSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            //--------------------------------------

            f0 = CreateTxtButton("f0",txt.TERMINATEDSTR, 256, 140, 150, 40, f_Click);
            f1 = CreateTxtButton("f1",txt.UNTERMINATEDSTR, 256, 182, 150, 40, f_Click);
            f2 = CreateTxtButton("f2",txt.HIGH_IMP_PROBESTR, 256, 224, 150, 40, f_Click);

            f0.Enabled = true;
            f1.Enabled = true;
            f2.Enabled = true;
            // Only par 1 changes the enabled set; other values leave all three enabled.
            if (par == 1) {
                f2.Enabled = false;
            }
            // A disabled f2 is still painted green when g_input is 2. Values outside 0 to 2
            // highlight nothing.
            switch (SzVar.g_input) {
                case 0: 
                    f0.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case 1:
                    f1.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case 2:
                    f2.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
            }

        }
        private void f_Click(object sender, EventArgs e) {
            // Clearing first keeps a single highlighted button.
            f0.BackColor = Const.BUTTONCOLOR;
            f1.BackColor = Const.BUTTONCOLOR;
            f2.BackColor = Const.BUTTONCOLOR;

            if (sender == f0) { f0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_input = 0;};
            if (sender == f1) { f1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_input = 1;};
            if (sender == f2) { f2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_input = 2;};

            timer1.Dispose();
            this.DialogResult = DialogResult.No;
        }
        protected override void esc_Click(object sender, EventArgs e) {
            timer1.Dispose();
            this.DialogResult = DialogResult.No;

        }

    }

}
