using System;
using System.Windows.Forms;


namespace DorroDor {
    /// <summary>
    /// Range picker of the single-ended loss screen (SELoss), which draws 1.5 to 30 MHz. A click
    /// writes SzVar.g_range and closes.
    /// </summary>
    class RangeSetup2 : LevelMeasForm {
        private Button[] fr;
        private static readonly int[] ranges = { 1500000, 3000000, 9000000, 12000000, 18000000, 30000000 };

        public RangeSetup2() :base() {

            Name = "Range2";
            HeadMenu.Text = txt.GetText(txt.RANGESTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;

            fr = new Button[] {
                CreateTxtButton("fr0", txt.FR1E5MHZSTR, 256, 98, 150, 40, f_Click),
                CreateTxtButton("fr1", txt.FR3MHZSTR, 256, 140, 150, 40, f_Click),
                CreateTxtButton("fr2", txt.FR9MHZSTR, 256, 182, 150, 40, f_Click),
                CreateTxtButton("fr3", txt.FR12MHZSTR, 256, 224, 150, 40, f_Click),
                CreateTxtButton("fr4", txt.FR18MHZSTR, 256, 266, 150, 40, f_Click),
                CreateTxtButton("fr5", txt.FR30MHZSTR, 256, 308, 150, 40, f_Click)
            };
            for (int i = 0; i < fr.Length; i++) {
                fr[i].Enabled = true;
                if (ranges[i] == SzVar.g_range) fr[i].BackColor = Const.LGREENBUTTONCOLOR;
            }
        }
        private void f_Click(object sender, EventArgs e) {
            for (int i = 0; i < fr.Length; i++) {
                fr[i].BackColor = Const.BUTTONCOLOR;
                if (sender == fr[i]) { fr[i].BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_range = ranges[i]; }
            }
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        protected override void esc_Click(object sender, EventArgs e) {
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
