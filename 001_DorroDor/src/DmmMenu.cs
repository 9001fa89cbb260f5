/*
 * Builds a fixed menu of eight bitmap buttons for single tests and test sequences. Each handler
 * stores a measurement id in the shared var.measid and then opens the matching measurement dialog
 * modally, so the menu waits until that dialog closes. Only the first function key is enabled, and
 * it closes the menu with Cancel. The pair condition test first goes through WarningSelectSlave,
 * which can switch the shared LCmode from Manual to Automatic and record the chosen slave type;
 * the test opens only if the mode is no longer Manual afterwards.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class DmmMenu : CommonForm
    {
        public DmmMenu()
        {
            this.Name = "DmmMenu";

            HeadMenu.Text = txt.GetText(txt.PREMEASUREMENTSSTR);

            // Only fb1 (Esc) is active; the other five function keys stay disabled and get no text
            // or handler.
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new EventHandler(fb1_Click);

            // Top row buttons sit at x = 24 + 162·n (24, 186, 348, 510, 672), y = 110; the second
            // row reuses three of those columns at y = 294.
            CreateBmButton(24, 110, var.bmbimglist.Images[33], new EventHandler(bmbutton0_Click));

           
            CreateBmButton(186, 110, var.bmbimglist.Images[21], new EventHandler(bmbutton1_Click));

           
            CreateBmButton(348, 110, var.bmbimglist.Images[31], new EventHandler(bmbutton2_Click));
            CreateBmButton(510, 110, var.bmbimglist.Images[23], new EventHandler(bmbutton3_Click));
            CreateBmButton(672, 110, var.bmbimglist.Images[19], new EventHandler(bmbutton4_Click));

           
            CreateBmButton(186, 294, var.bmbimglist.Images[29], new EventHandler(bmbutton5_Click));
            CreateBmButton(348, 294, var.bmbimglist.Images[28], new EventHandler(bmbutton6_Click));
           

            CreateBmButton(510, 294, var.bmbimglist.Images[20], new EventHandler(bmbutton7_Click));

            // Each item label sits 51 px right of and 63 px below its button, e.g. the voltage
            // label at (24 + 51, 110 + 63) = (75, 173); the two section headings at y = 76 and 260
            // sit above the rows.
            Label Lblhsingle = CreateLabel("l1", 14f, txt.SINGLETESTSSTR, 1, 399, 76);
            Label lvolt = CreateLabel("l2", 14f, txt.VOLTAGESSTR, 1, 75, 173);
            Label lamp = CreateLabel("l3", 14f, txt.CURRENTSTR, 1, 237, 173);
            Label lohm = CreateLabel("l4", 14f, txt.RESISTANCESTR, 1, 399, 173);
            Label lmegaohm = CreateLabel("l5", 14f, txt.INSULATION_STR, 1, 561, 173);
            Label lfarad = CreateLabel("l6", 14f, txt.CAPACITANCESTR, 1, 722, 173);
            Label ltst = CreateLabel("l7", 14f, txt.TESTSEQUENCESSTR, 1, 399, 260);
            Label lqq = CreateLabel("l10", 14f, txt.QUICKTESTSTR, 1, 237, 357);
            Label lqm = CreateLabel("l11", 14f, txt.QUALITYTESTSTR, 1, 399, 357);
            Label lsc = CreateLabel("l12", 14f, txt.CONDITIONSTR, 1, 561, 357);



            // The red lines are drawn at y = 103 and 287, 7 px above the two button rows at 110
            // and 294.
            CreateRedLine(24, 103, 750);
            CreateRedLine(186, 287, 426);





            // dir_type is shared state and is reset to 1 each time this menu is built, before any
            // measurement dialog opens.
            var.dir_type = 1;
        }

        private void bmbutton0_Click(object sender, EventArgs e)
        {
            var.measid = 104;
            VoltageMeas o = new VoltageMeas();
            o.ShowDialog();
            o = null;
        }

        private void bmbutton1_Click(object sender, EventArgs e)
        {
            // The same CurrentMeas dialog also opens from bmbutton4_Click with id 102 and from
            // bmbutton9_Click with id 106; only var.measid, set before the dialog is created,
            // differs between them.
            var.measid = 103;
            CurrentMeas o = new CurrentMeas();
            o.ShowDialog();
            o = null;
        }

        private void bmbutton2_Click(object sender, EventArgs e)
        {
            var.measid = 105;
            RloopMeas o = new RloopMeas();
            o.ShowDialog();
            o = null;
        }

        private void bmbutton3_Click(object sender, EventArgs e)
        {
            var.measid = 101;
            RisoMeas o = new RisoMeas();
            o.ShowDialog();
            o = null;
        }

        private void bmbutton4_Click(object sender, EventArgs e)
        {
            var.measid = 102;
            CurrentMeas o = new CurrentMeas();
            o.ShowDialog();
            o = null;
        }

        private void bmbutton5_Click(object sender, EventArgs e)
        {
            var.measid = 100;
            AutoQuick o = new AutoQuick();
            o.ShowDialog();
            o = null;
        }

        private void bmbutton6_Click(object sender, EventArgs e)
        {
            var.measid = 107;
            AutoQuality o = new AutoQuality();
            o.ShowDialog();
            o = null;
        }

        private void bmbutton7_Click(object sender, EventArgs e)
        {
            // In manual mode the user is asked to pick a slave; the second check stops the
            // test if the prompt set none.
            if (var.LCmode == var.LCmodeType.Manual)
                WarningSelectSlave();
            if (var.LCmode == var.LCmodeType.Manual)
                return;

            var.measid = 117;
            PairCondi o = new PairCondi();
            o.ShowDialog();
            o = null;
        }

        private void bmbutton8_Click(object sender, EventArgs e)
        {
            ToneGenerator o = new ToneGenerator();
            o.ShowDialog();
            o = null;
        }

        private void bmbutton9_Click(object sender, EventArgs e)
        {
            var.measid = 106;
            CurrentMeas o = new CurrentMeas();
            o.ShowDialog();
            o = null;
        }

        private void fb1_Click(object sender, EventArgs e)
        {
            // timer1 is disposed before the result is set; assigning DialogResult on a modally
            // shown form closes it and makes ShowDialog return Cancel to the caller.
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Shows a three-button prompt: OK selects Elc30, Cancel selects Ecfl30S, and either choice
        /// switches LCmode to Automatic in both var and var.Faultres. Abort returns with LCmode
        /// still Manual, and any other result leaves both slave type and mode unchanged, so
        /// bmbutton7_Click then stops.
        /// </summary>
        public void WarningSelectSlave()
        {
            MesBox mb = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(txt.SELECTSLAVESTR),
                  Const.BGCOLOR, txt.GetText(txt.ELC30STR), txt.GetText(txt.ECFL30SSTR), txt.GetText(txt.ESCSTR));

            DialogResult dr = mb.ShowDialog();
            mb = null;

            if (dr == DialogResult.OK)
            {
                // The slave type goes to both var.BridgeSlaveType and var.Faultres.Slave_type so
                // the two hold the same value.
                var.BridgeSlaveType = var.BrSlaveType.Elc30;
                var.Faultres.Slave_type = var.BrSlaveType.Elc30;
            }

            if (dr == DialogResult.Cancel)
            {
                var.BridgeSlaveType = var.BrSlaveType.Ecfl30S;
                var.Faultres.Slave_type = var.BrSlaveType.Ecfl30S;
            }

            if (dr == DialogResult.Abort)
            {
                return;
            }
            
            if (dr == DialogResult.OK || dr == DialogResult.Cancel)
            {
                var.LCmode = var.LCmodeType.Automatic;
                var.Faultres.Lc_mode = var.LCmodeType.Automatic;
            }
        }
    }
}
