/*
 * Shows the zoom steps of the spectrum screen as buttons and lets the user pick one. Entry i of
 * steps is the step in Hz behind button fr[i], so the two arrays must stay in the same order. The
 * constructor enables only the steps listed for the current SzVar.g_range and marks the current
 * LevelMeasForm.sstep green. A click stores the chosen step in sstep before the form closes.
 */
using System;
using System.Windows.Forms;


namespace DorroDor {
    /// <summary>
    /// Zoom step picker of the spectrum screen outside G.fast mode (SpektZoomSetupG is the G.fast
    /// one). Only steps not coarser than the grid step Spekt uses for SzVar.g_range are enabled;
    /// the choice goes to LevelMeasForm.sstep in Hz. Any choice, or Esc, closes with Cancel.
    /// </summary>
    class SpektZoomSetup : LevelMeasForm {
        private Button[] fr;
        /// <summary>
        /// The order here must match the fr0..fr16 button order below, because f_Click and the
        /// enable loop pair them by index.
        /// </summary>
        private static readonly int[] steps = { 1, 10, 20, 50, 100, 500, 1000, 2000, 5000, 10000, 15000, 20000, 30000, 40000, 50000, 60000, 100000 };

        public SpektZoomSetup() :base() {

            Name = "Zoom";
            HeadMenu.Text = txt.GetText(txt.ZOOMSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;

            fr = new Button[] {
                CreateTxtButton("fr0", txt.FR1HZSTR, 62, 56, 150, 40, f_Click),
                CreateTxtButton("fr1", txt.FR10HZSTR, 62, 98, 150, 40, f_Click),
                CreateTxtButton("fr2", txt.FR20HZSTR, 62, 140, 150, 40, f_Click),
                CreateTxtButton("fr3", txt.FR50HZSTR, 62, 182, 150, 40, f_Click),
                CreateTxtButton("fr4", txt.FR100HZSTR, 62, 224, 150, 40, f_Click),
                CreateTxtButton("fr5", txt.FR500HZSTR, 62, 266, 150, 40, f_Click),
                CreateTxtButton("fr6", txt.FR1KHZSTR, 256, 56, 150, 40, f_Click),
                CreateTxtButton("fr7", txt.FR2KHZSTR, 256, 98, 150, 40, f_Click),
                CreateTxtButton("fr8", txt.FR5KHZSTR, 256, 140, 150, 40, f_Click),
                CreateTxtButton("fr9", txt.FR10KHZSTR, 256, 182, 150, 40, f_Click),
                CreateTxtButton("fr10", txt.FR15KHZSTR, 256, 224, 150, 40, f_Click),
                CreateTxtButton("fr11", txt.FR20KHZSTR, 256, 266, 150, 40, f_Click),
                CreateTxtButton("fr12", txt.FR30KHZSTR, 450, 56, 150, 40, f_Click),
                CreateTxtButton("fr13", txt.FR40KHZSTR, 450, 98, 150, 40, f_Click),
                CreateTxtButton("fr14", txt.FR50KHZSTR, 450, 140, 150, 40, f_Click),
                CreateTxtButton("fr15", txt.FR60KHZSTR, 450, 182, 150, 40, f_Click),
                CreateTxtButton("fr16", txt.FR100KHZSTR, 450, 224, 150, 40, f_Click)
            };
            // Enabled steps per range; the last one is the range's own grid step in Spekt
            // (drawboxrange). From 1.5 MHz up the sets are those of SpektZoomSetupG.
            int[] allowed;
            // A range without a case, such as 9 kHz, gets an empty set, which leaves every button
            // disabled so only Esc closes.
            switch (SzVar.g_range) {
                case 300: allowed = new int[] { 1 }; break;
                case 4000: allowed = new int[] { 1, 10, 20 }; break;
                case 20000: allowed = new int[] { 1, 10, 20, 50, 100 }; break;
                case 300000: allowed = new int[] { 500, 1000 }; break;
                case 600000: allowed = new int[] { 500, 1000, 2000 }; break;
                case 1500000: allowed = new int[] { 500, 1000, 2000, 5000 }; break;
                case 3000000: allowed = new int[] { 500, 1000, 2000, 5000, 10000 }; break;
                case 9000000: allowed = new int[] { 500, 1000, 2000, 5000, 10000, 15000, 30000 }; break;
                case 12000000: allowed = new int[] { 500, 1000, 2000, 5000, 10000, 20000, 40000 }; break;
                case 18000000: allowed = new int[] { 500, 1000, 2000, 5000, 10000, 20000, 60000 }; break;
                // The 30 MHz and 35 MHz ranges share one set, topped by the 100 kHz step.
                case 30000000:
                case 35000000: allowed = new int[] { 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 }; break;
                default: allowed = new int[0]; break;
            }
            for (int i = 0; i < fr.Length; i++) {
                // Array.IndexOf matches exact Hz values, so the 15 kHz step is only offered on the
                // 9 MHz range.
                fr[i].Enabled = Array.IndexOf(allowed, steps[i]) >= 0;
                // The current step is marked green even when its button is disabled for this
                // range.
                if (steps[i] == LevelMeasForm.sstep) fr[i].BackColor = Const.LGREENBUTTONCOLOR;
            }
        }
        private void f_Click(object sender, EventArgs e) {
            for (int i = 0; i < fr.Length; i++) {
                fr[i].BackColor = Const.BUTTONCOLOR;
                // Every button is reset first, so only the clicked one stays green, and sstep
                // takes the matching Hz value.
                if (sender == fr[i]) { fr[i].BackColor = Const.LGREENBUTTONCOLOR; LevelMeasForm.sstep = steps[i]; }
            }
            timer1.Dispose();
            // Both a choice and Esc end with DialogResult.Cancel, so the caller reads sstep
            // instead of the dialog result.
            this.DialogResult = DialogResult.Cancel;
        }
        protected override void esc_Click(object sender, EventArgs e) {
            // Esc leaves sstep unchanged.
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
