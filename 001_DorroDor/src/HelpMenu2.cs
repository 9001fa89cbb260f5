/*
 * Builds a help menu of twelve text buttons in four columns and three rows, split into a theory
 * group on the left and a measured group on the right. Each button opens a modal HelpDisp for one
 * fixed help key. Nothing here reads var.options, so the layout is always the same. Only fb1 is
 * enabled, and it closes the form with Cancel.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    public class HelpMenu2 : CommonForm
    {

        public HelpMenu2()
        {
            this.Name = "HelpMenu2";

            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new EventHandler(this.fb1_Click);

            this.HeadMenu.Text = txt.GetText(txt.HELP_MSSTR);
  
            // All buttons get the same size arguments, 123 and 60. Columns 109 and 249 form the
            // theory group and columns 429 and 569 the measured group, with rows at y = 102, 203
            // and 304 (step 101).
            CreateTxtButton("b0", txt.CODINGGAINSTR, 109, 102, 123, 60, new EventHandler(b0_Click));
            CreateTxtButton("b1", txt.DPBOSTR, 249, 102, 123, 60, new EventHandler(b1_Click));
            CreateTxtButton("b2", txt.LOSSSTR, 429, 102, 123, 60, new EventHandler(b2_Click));
            CreateTxtButton("b3", txt.NEXTSTR, 569, 102, 123, 60, new EventHandler(b3_Click));
            CreateTxtButton("b4", txt.MARGINSTR, 109, 203, 123, 60, new EventHandler(b4_Click));
            CreateTxtButton("b5", txt.UPBOSTR, 249, 203, 123, 60, new EventHandler(b5_Click));
            CreateTxtButton("b6", txt.BALANCESTR, 429, 203, 123, 60, new EventHandler(b6_Click));
            // Names and positions follow different orders: b11 sits in the middle row and b7 in
            // the bottom row of the right column. Each button still calls the handler that carries
            // its own name.
            CreateTxtButton("b11", txt.FEXTSTR, 569, 203, 123, 60, new EventHandler(b11_Click));
            CreateTxtButton("b8", txt.SPEEDSTR, 109, 304, 123, 60, new EventHandler(b8_Click));
            CreateTxtButton("b9", txt.VECTORINGSTR, 249, 304, 123, 60, new EventHandler(b9_Click));
            CreateTxtButton("b10", txt.NOISESTR, 429, 304, 123, 60, new EventHandler(b10_Click));
            CreateTxtButton("b7", txt.Z_AND_RLSTR, 569, 304, 123, 60, new EventHandler(b7_Click));

            // The group headings sit above the first row at y = 63, and each red line starts at
            // its group's left column x, 109 or 429.
            CreateLabel("l1", 14, txt.THEORYSTR, 1, 240, 63);
            CreateLabel("l2", 14, txt.MEASUREDSTR, 1, 560, 63);

            CreateRedLine(109, 90, 262);
            CreateRedLine(429, 90, 262);

        }

        /// <summary>
        /// Disposes the inherited timer1, then sets DialogResult to Cancel to close the menu.
        /// </summary>
        private void fb1_Click(Object sender, EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Each handler follows this pattern: a HelpDisp with a fixed key is shown modally,
        /// blocking this menu until it closes, and the local reference is then cleared.
        /// </summary>
        private void b0_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("gain_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        private void b1_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("DPBO_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        /// <summary>
        /// The measured-group keys start with "a_", while the theory keys do not.
        /// </summary>
        private void b2_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("a_loss_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }
        private void b3_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("a_next_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
 
        }

        private void b4_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("margin_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
      
        }

        private void b5_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("UPBO_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
 
        }
        private void b6_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("a_lcl_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        private void b7_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("a_z_rl_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
      
        }

        private void b8_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("shannon_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
      
        }

        private void b9_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("vector_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
      
        }

        private void b10_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("a_noise_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        private void b11_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("a_fext_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

    }
}
