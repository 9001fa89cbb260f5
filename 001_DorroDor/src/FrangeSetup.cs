using System;
using System.Windows.Forms;


namespace DorroDor {
    /// <summary>
    /// Sweep range picker; a click writes the range in Hz to SzVar.g_range and closes. Only the
    /// ranges the calling screen can draw are enabled: mode 0 NBR, 1 Rec and TransmitMeas, 2 Spekt.
    /// </summary>
    class FrangeSetup : LevelMeasForm {
        private Button[] fr;
        private static readonly int[] ranges = { 300, 4000, 9000, 20000, 300000, 600000, 1500000, 3000000, 9000000, 12000000, 18000000, 30000000 };

        public FrangeSetup(int mode) :base() {

            Name = "Frange";
            HeadMenu.Text = txt.GetText(txt.FREQUENCYRANGESTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;

            // kHz ranges in the left column, MHz ranges in the middle and right ones.
            fr = new Button[] {
                CreateTxtButton("fr0", txt.FR300HZSTR, 62, 98, 150, 40, f_Click),
                CreateTxtButton("fr1", txt.FR4KHZSTR, 62, 140, 150, 40, f_Click),
                CreateTxtButton("fr2", txt.FR9KHZSTR, 62, 182, 150, 40, f_Click),
                CreateTxtButton("fr3", txt.FR20KHZSTR, 62, 224, 150, 40, f_Click),
                CreateTxtButton("fr4", txt.FR03MHZSTR, 256, 98, 150, 40, f_Click),
                CreateTxtButton("fr5", txt.FR06MHZSTR, 256, 140, 150, 40, f_Click),
                CreateTxtButton("fr6", txt.FR1E5MHZSTR, 256, 182, 150, 40, f_Click),
                CreateTxtButton("fr7", txt.FR3MHZSTR, 256, 224, 150, 40, f_Click),
                CreateTxtButton("fr8", txt.FR9MHZSTR, 450, 98, 150, 40, f_Click),
                CreateTxtButton("fr9", txt.FR12MHZSTR, 450, 140, 150, 40, f_Click),
                CreateTxtButton("fr10", txt.FR18MHZSTR, 450, 182, 150, 40, f_Click),
                CreateTxtButton("fr11", txt.FR30MHZSTR, 450, 224, 150, 40, f_Click)
            };
            for (int i = 0; i < fr.Length; i++) {
                fr[i].Enabled = true;
                if (ranges[i] == SzVar.g_range) fr[i].BackColor = Const.LGREENBUTTONCOLOR;
            }
            // NBR sweeps 4, 9 and 20 kHz; Rec and TransmitMeas only 4 kHz; Spekt 300 Hz, 4 and
            // 20 kHz and also 30 MHz.
            switch (mode) {
                case 0:
                    fr[0].Enabled = false;
                    fr[11].Enabled = false;
                    break;
                case 1:
                    fr[0].Enabled = false;
                    fr[2].Enabled = false;
                    fr[3].Enabled = false;
                    fr[11].Enabled = false;
                    break;
                case 2:
                    fr[2].Enabled = false;
                    break;
            }
        }
        /// <summary>
        /// Only the clicked button stays green; the caller reads SzVar.g_range.
        /// </summary>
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
