using System;
using System.Windows.Forms;


namespace DorroDor {
    /// <summary>
    /// Base of the range pickers (FrangeSetup, GFrangeSetup, RangeSetup2, GRangeSetup2): button i
    /// (named "fr" + i, at x[i], y[i]) offers ranges[i] in Hz; a click writes it to SzVar.g_range
    /// and closes.
    /// </summary>
    class RangePicker : LevelMeasForm {
        protected Button[] fr;
        private int[] ranges;

        protected RangePicker(string name, string[] head, int[] ranges, string[][] texts, int[] x, int[] y) :base() {

            Name = name;
            HeadMenu.Text = txt.GetText(head);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;

            this.ranges = ranges;
            fr = new Button[ranges.Length];
            for (int i = 0; i < fr.Length; i++) {
                fr[i] = CreateTxtButton("fr" + i, texts[i], x[i], y[i], 150, 40, f_Click);
                fr[i].Enabled = true;
                if (ranges[i] == SzVar.g_range) fr[i].BackColor = Const.LGREENBUTTONCOLOR;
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
