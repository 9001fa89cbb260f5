using System;
using System.Windows.Forms;


namespace DorroDor {
    /// <summary>
    /// G.fast counterpart of RangeSetup2 for SELoss: the same MHz ranges plus 35, 106 and 212 MHz.
    /// A click writes SzVar.g_range and closes.
    /// </summary>
    class GRangeSetup2 : LevelMeasForm {
        private Button[] fr;
        private static readonly int[] ranges = { 1500000, 3000000, 9000000, 12000000, 18000000, 30000000, 35000000, 106000000, 212000000 };

        public GRangeSetup2() :base() {

            Name = "GRange2";
            HeadMenu.Text = txt.GetText(txt.RANGESTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;

            fr = new Button[] {
                CreateTxtButton("fr0", txt.FR1E5MHZSTR, 62, 98, 150, 40, f_Click),
                CreateTxtButton("fr1", txt.FR3MHZSTR, 62, 140, 150, 40, f_Click),
                CreateTxtButton("fr2", txt.FR9MHZSTR, 62, 182, 150, 40, f_Click),
                CreateTxtButton("fr3", txt.FR12MHZSTR, 256, 98, 150, 40, f_Click),
                CreateTxtButton("fr4", txt.FR18MHZSTR, 256, 140, 150, 40, f_Click),
                CreateTxtButton("fr5", txt.FR30MHZSTR, 256, 182, 150, 40, f_Click),
                CreateTxtButton("fr6", txt.FR35MHZSTR, 450, 98, 150, 40, f_Click),
                CreateTxtButton("fr7", txt.FR106MHZSTR, 450, 140, 150, 40, f_Click),
                CreateTxtButton("fr8", txt.FR212MHZSTR, 450, 182, 150, 40, f_Click)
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
