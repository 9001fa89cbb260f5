using System;
using System.Windows.Forms;


namespace DorroDor {
    /// <summary>
    /// G.fast input picker. In G.fast mode the measuring screens treat input 1 (unterminated) like
    /// terminated, so only terminated (0) and the high impedance probe (2) are offered; the value
    /// goes to SzVar.g_input as in InputSetup.
    /// </summary>
    class GInputSetup : LevelMeasForm {
        private Button f0;
        private Button f2;

        public GInputSetup() :base() {

            Name = "GInput";
            HeadMenu.Text = txt.GetText(txt.INPUTSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            //--------------------------------------

            f0 = CreateTxtButton("f0",txt.TERMINATEDSTR, 256, 140, 150, 40, f_Click);
            f2 = CreateTxtButton("f2",txt.HIGH_IMP_PROBESTR, 256, 182, 150, 40, f_Click);

            f0.Enabled = true;
            f2.Enabled = true;
            switch (SzVar.g_input) {
                case 0:
                    f0.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case 2:
                    f2.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
            }
        }
        private void f_Click(object sender, EventArgs e) {
            f0.BackColor = Const.BUTTONCOLOR;
            f2.BackColor = Const.BUTTONCOLOR;

            if (sender == f0) { f0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_input = 0;};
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
