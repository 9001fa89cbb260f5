/*
 * Shows the TI pre-measurement menu: eight bitmap buttons in a row of five and a row of three,
 * each setting var.measid before opening a measurement form modally. The pair-condition test needs
 * automatic loop mode and first offers a slave-bridge choice when the mode is manual.
 * WarningSelectSlave writes the chosen slave type and loop mode to shared state.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class TI_DmmMenu : CommonForm
    {
        public TI_DmmMenu()
        {
            Name = "TIDmmMenu";
             
            HeadMenu.Text = txt.GetText(txt.PREMEASUREMENTSSTR);

            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            fb1.Text = txt.GetText(txt.ESCSTR);

            fb1.Click += new EventHandler(fb1_Click);

            // Top row steps 162 pixels from x=24; the bottom row reuses the middle three x
            // positions at y=294.
            CreateBmButton(24, 110, var.bmbimglist.Images[34], bmbutton0_Click);
            CreateBmButton(186, 110, var.bmbimglist.Images[21], bmbutton1_Click);
            CreateBmButton(348, 110, var.bmbimglist.Images[31], bmbutton2_Click);
            CreateBmButton(510, 110, var.bmbimglist.Images[23], bmbutton3_Click);
            CreateBmButton(672, 110, var.bmbimglist.Images[19], bmbutton4_Click);
            CreateBmButton(186, 294, var.bmbimglist.Images[29], bmbutton5_Click);
            CreateBmButton(348, 294, var.bmbimglist.Images[28], bmbutton6_Click);
            CreateBmButton(510, 294, var.bmbimglist.Images[20], bmbutton7_Click);

            // Label x values sit near each button's horizontal middle, for example 24 + 103/2 ≈
            // 75, and y=173 falls just below a 59-pixel button at y=110.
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

            CreateRedLine(24, 103, 750);
            CreateRedLine(186, 287, 426);

            // Set when the menu is built, before any measurement form opens; TI_MainMenu's
            // stored-data path sets the same value.
            var.dir_type = 1;
        }
        #region buttonclick
        void bmbutton0_Click(object sender, EventArgs e)
        {
            var.measid = 104;
            VoltageMeas VoltMeas = new VoltageMeas();
            VoltMeas.ShowDialog();
            VoltMeas = null;
        }

        /// <summary>
        /// Opens the same form class as bmbutton4_Click; only var.measid differs (103 here, 102
        /// there).
        /// </summary>
        void bmbutton1_Click(object sender, EventArgs e)
        {
            var.measid = 103;
            CurrentMeas CurrMeas = new CurrentMeas();
            CurrMeas.ShowDialog();
            CurrMeas = null;
        }

        void bmbutton2_Click(object sender, EventArgs e)
        {
            var.measid = 105;
            RloopMeas Rloopmeas = new RloopMeas();
            Rloopmeas.ShowDialog();
            Rloopmeas = null;
        }

        void bmbutton3_Click(object sender, EventArgs e)
        {
            var.measid = 101;
            RisoMeas RisMeas = new RisoMeas();
            RisMeas.ShowDialog();
            RisMeas = null;
        }

        void bmbutton4_Click(object sender, EventArgs e)
        {
            var.measid = 102;
            CurrentMeas CurrMeas = new CurrentMeas();
            CurrMeas.ShowDialog();
            CurrMeas = null;
        }

        void bmbutton5_Click(object sender, EventArgs e)
        {
            var.measid = 100;
            AutoQuick AutoQuickMeas = new AutoQuick();
            AutoQuickMeas.ShowDialog();
            AutoQuickMeas = null;
        }

        void bmbutton6_Click(object sender, EventArgs e)
        {
            var.measid = 107;
            AutoQuality AutoQualityMeas = new AutoQuality();
            AutoQualityMeas.ShowDialog();
            AutoQualityMeas = null;
        }

        void bmbutton7_Click(object sender, EventArgs e)
        {
            // The mode is checked twice because the warning may switch it to automatic. If it
            // stays manual (Esc or no choice), no measurement starts.
            if (var.LCmode == var.LCmodeType.Manual)
                WarningSelectSlave();
            if (var.LCmode == var.LCmodeType.Manual)
                return;

            var.measid = 117;
            PairCondi PairCond = new PairCondi();
            PairCond.ShowDialog();
            PairCond = null;
        }
        private void fb1_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion

        /// <summary>
        /// OK selects Elc30 and Cancel selects Ecfl30S, both setting automatic loop mode; Abort or
        /// any other result leaves slave type and mode unchanged.
        /// </summary>
        public void WarningSelectSlave()
        {
            MesBox warn = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(txt.SELECTSLAVESTR), Const.BGCOLOR,
                                        txt.GetText(txt.ELC30STR), txt.GetText(txt.ECFL30SSTR), txt.GetText(txt.ESCSTR));

            DialogResult result = warn.ShowDialog();
            warn = null;

            if (result == DialogResult.OK) { var.BridgeSlaveType = var.BrSlaveType.Elc30; }
            if (result == DialogResult.Cancel) { var.BridgeSlaveType = var.BrSlaveType.Ecfl30S; }
            if (result == DialogResult.Abort) { return; }

            if (result == DialogResult.OK || result == DialogResult.Cancel) { var.LCmode = var.LCmodeType.Automatic; }
        }
    }
}
