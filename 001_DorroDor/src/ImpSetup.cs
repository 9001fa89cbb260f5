/*
 * Offers a choice of line impedance and stores it in SzVar.g_impedance as the ohm value itself
 * (100, 135, 150 or 600), not as an index. The constructor argument par limits which buttons can
 * be pressed. The button equal to the current setting is highlighted. A click writes the new value
 * and closes the dialog. Escape closes it without a change.
 */
using System;
using System.Windows.Forms;


namespace DorroDor {
    class ImpSetup : LevelMeasForm {
        private Button fr0;
        private Button fr1;
        private Button fr2;
        private Button fr3;
        
        
        public ImpSetup(int par) :base() {

            Name = "Impedance";
            HeadMenu.Text = txt.GetText(txt.IMPEDANCESTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;

            //--------------------------------------
            fr0 = CreateTxtButton("fr0",txt.OHM100STR, 256, 140, 150, 40, f_Click);
            fr1 = CreateTxtButton("fr1",txt.OHM135STR, 256, 182, 150, 40, f_Click);
            fr2 = CreateTxtButton("fr2",txt.OHM150STR, 256, 224, 150, 40, f_Click);
            fr3 = CreateTxtButton("fr3",txt.OHM600STR, 256, 266, 150, 40, f_Click);
            
            fr0.Enabled = true;
            fr1.Enabled = true;
            fr2.Enabled = true;
            fr3.Enabled = true;
            // par 1 blocks 600; par 2 leaves 600 as the only choice. Any other value leaves all
            // four enabled.
            if (par == 1) {
                fr3.Enabled = false;
            }
            if (par == 2) {
                fr0.Enabled = false;
                fr1.Enabled = false;
                fr2.Enabled = false;
            }
            // Highlighting ignores the enabled state: with par 2 and a stored 100, fr0 is greyed
            // out but still green. Any value other than the four, such as the unset 0, highlights
            // nothing.
            switch (SzVar.g_impedance) {
                case 100: fr0.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 135: fr1.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 150: fr2.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 600: fr3.BackColor = Const.LGREENBUTTONCOLOR; break;
            }
        }
        private void f_Click(object sender, EventArgs e) {
            fr0.BackColor = Const.BUTTONCOLOR;
            fr1.BackColor = Const.BUTTONCOLOR;
            fr2.BackColor = Const.BUTTONCOLOR;
            fr3.BackColor = Const.BUTTONCOLOR;

            // Each branch stores ohms directly; fr3, for example, writes 600.
            if (sender == fr0) { fr0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_impedance = 100; };
            if (sender == fr1) { fr1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_impedance = 135; };
            if (sender == fr2) { fr2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_impedance = 150; };
            if (sender == fr3) { fr3.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_impedance = 600; };

            timer1.Dispose();
            this.DialogResult = DialogResult.No;
        }
        /// <summary>
        /// Escape keeps g_impedance and closes with the same DialogResult.No a selection returns.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e) {
            timer1.Dispose();
            this.DialogResult = DialogResult.No;

        }

    }

}
