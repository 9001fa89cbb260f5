/*
 * Builds the help menu for single tests and automatic test sequences. It shows five image buttons
 * in an upper row and three in a lower row, each opening a modal HelpDisp with one fixed help key.
 * Section labels and two red lines mark off the two rows, and nothing depends on var.options. Only
 * fb1 is enabled, and it closes the form with Cancel.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    public class HelpMenu3 : CommonForm
    {

        public HelpMenu3()
        {
            this.Name = "HelpMenu3";

            // Only the escape key fb1 remains active among the six inherited function buttons.
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new EventHandler(this.fb1_Click);

            this.HeadMenu.Text = txt.GetText(txt.HELP_PRESTR);

            // Upper-row buttons use the five-column grid x = 24, 186, 348, 510 and 672 at y = 110.
            // Their captions sit at y = 173 and 51 px right of each button, e.g. 24 + 51 = 75.
            CreateBmButton(24,110,var.bmbimglist.Images[33] ,new EventHandler(bmbutton0_Click) );
            CreateBmButton(186, 110,var.bmbimglist.Images[21] ,new EventHandler(bmbutton1_Click));
            CreateBmButton(348, 110,var.bmbimglist.Images[31] ,new EventHandler(bmbutton2_Click));
            CreateBmButton(510, 110, var.bmbimglist.Images[23],new EventHandler(bmbutton3_Click));
            CreateBmButton(672, 110, var.bmbimglist.Images[19],new EventHandler(bmbutton4_Click));

            // The sequence row at y = 294 uses only the middle three columns, with captions at y =
            // 357.
            CreateBmButton(186, 294, var.bmbimglist.Images[29],new EventHandler(bmbutton5_Click));
            CreateBmButton(348,294,var.bmbimglist.Images[28] ,new EventHandler(bmbutton6_Click) );
            CreateBmButton(510,294,var.bmbimglist.Images[20] ,new EventHandler(bmbutton7_Click) );

            // Both section headings sit at x = 399, the caption position of the middle column, at
            // y = 76 and 260 above their rows.
            CreateLabel("l1", 14, txt.SINGLETESTSSTR, 1, 399, 76);
            CreateLabel("l2", 14, txt.VOLTAGESSTR, 1, 75, 173);
            CreateLabel("l3", 14, txt.CURRENTSTR, 1, 237, 173);
            CreateLabel("l4", 14, txt.RESISTANCESTR, 1, 399, 173);
            CreateLabel("l5", 14, txt.INSULATION_STR, 1, 561, 173);
            CreateLabel("l6", 14, txt.CAPACITANCESTR, 1, 722, 173);
            CreateLabel("l7", 14, txt.AUTOTESTSEQUENCESSTR, 1, 399, 260);
            CreateLabel("l10", 14, txt.QUICKTESTSTR, 1, 237, 357);
            CreateLabel("l11", 14, txt.QUALITYTESTSTR, 1, 399, 357);
            CreateLabel("l12", 14, txt.CONDITIONSTR, 1, 561, 357);

             // The first red line starts at the leftmost column (24) for the five single tests,
             // and the second starts at 186, where the three-button sequence row begins.
             CreateRedLine(24, 103, 750);
             CreateRedLine(186, 287, 426);
        }

        /// <summary>
        /// Disposes the inherited timer1 before setting DialogResult to Cancel, which closes the
        /// form.
        /// </summary>
        private void fb1_Click(Object sender, EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Each handler creates a HelpDisp for its fixed key and blocks in ShowDialog until it is
        /// closed, then drops the reference.
        /// </summary>
        private void bmbutton0_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("a_volt_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        private void bmbutton1_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("f_curr_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        private void bmbutton2_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("f_r_loop_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        private void bmbutton3_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("f_iso_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        private void bmbutton4_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("f_capac_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        /// <summary>
        /// bmbutton5 to bmbutton7 are the lower-row buttons under the quick test, quality test and
        /// condition captions.
        /// </summary>
        private void bmbutton5_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("quick_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        private void bmbutton6_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("qual_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        private void bmbutton7_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("surv_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }
    }
}
