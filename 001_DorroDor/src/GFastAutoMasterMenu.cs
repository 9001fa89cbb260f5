/*
 * Builds a menu of automatic xDSL test buttons that runs in one of two modes chosen by the
 * constructor flag. That flag is stored in the shared static AutoTestData.spectrcalc, where other
 * code can read it. In test mode the menu also offers a local-systems submenu, a
 * system-independent sequence and the measurement labelled ESEL, and it stays open after each
 * test. In spectrum mode those buttons are left out and two buttons load a stored reference
 * result. A one-second timer then enables the USB button only while a pendrive is found, and the
 * menu closes after any test or chosen file, disposing both timers first.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class GFastAutoMasterMenu:CommonForm
    {
        /// <summary>
        /// Created only in spectrum mode and null otherwise, so each Dispose call on it is either
        /// guarded by the mode flag or sits in a handler whose button exists only in that mode.
        /// </summary>
        System.Windows.Forms.Timer pendrivetimer;
        /// <summary>
        /// Kept so the timer can toggle it; like the timer it is null outside spectrum mode.
        /// </summary>
        Button b21button;

        public GFastAutoMasterMenu(bool spcalcmode)
        {
            AutoTestData.spectrcalc = spcalcmode;
            // Cleared on opening so a caller can tell whether a reference file was chosen; b20 and
            // b21 set it to 2 only after a file name comes back.
            AutoTestData.spectrcalc_ready = 0;

            this.Name = "GFastAutoMasterMenu";
            if (AutoTestData.spectrcalc == false)
            {
                HeadMenu.Text = txt.GetText(txt.AUTOTESTSTR);
            }
            else
            {
                HeadMenu.Text = txt.GetText(txt.SPECTRUMANALYSERSTR);
                // Until the first tick, about a second after opening, the USB button keeps
                // whatever enabled state it was created with.
                pendrivetimer = new System.Windows.Forms.Timer();
                pendrivetimer.Interval = 1000;
                pendrivetimer.Tick+=new EventHandler(timer_Tick);
                pendrivetimer.Enabled = true;

            }
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click+=new EventHandler(fb1_Click);

            CreateTxtButton("b0", txt.GFASTSTR, 26, 137, 103, 60, new EventHandler(b0_Click));
            CreateTxtButton("b1", txt.VDSL2PLUSSTR, 159, 137, 103, 60, new EventHandler(b1_Click));
            CreateTxtButton("b2", txt.ADSL2PLUSSTR, 290, 137, 103, 60, new EventHandler(b2_Click));
            if (AutoTestData.spectrcalc == false)
            {
                // The systems button appears only when a local system set is configured, and its
                // caption puts the configured name above the shared systems text.
                if (var.options.LocalSystems != var.LocalSystemsType.None)
                {
                    CreateTxtButton1("b3", var.options.LocalSystemName+"\n"+txt.GetText(txt.SYSTEMSSTR), 448, 137, 103, 60, new EventHandler(b3_Click));

                }
                CreateTxtButton("b4", txt.GOMB_TESTSEQSTR, 636, 137, 103, 60, new EventHandler(b4_Click));
            }
            CreateTxtButton("b5", txt.GOMBVDSL_ISDNSTR, 159, 200, 103, 60, new EventHandler(b5_Click));
            CreateTxtButton("b6", txt.ADSL2STR, 290, 200, 103, 60, new EventHandler(b6_Click));
            CreateTxtButton("b7", txt.GOMBVDSL_POTSSTR, 159, 263, 103, 60, new EventHandler(b7_Click));
            CreateTxtButton("b8", txt.ADSLSTR, 290, 263, 103, 60, new EventHandler(b8_Click));
            if (AutoTestData.spectrcalc == false)
            {
                CreateTxtButton("b9", txt.ESELSTR, 636, 263, 103, 60, new EventHandler(b9_Click));
            }
            CreateTxtButton("b10", txt.VDSL1STR, 159, 326, 103, 60, new EventHandler(b10_Click));
            CreateLabel("l1", 14, txt.STANDARDXDSLSTR, 1, 210, 109);
            if (AutoTestData.spectrcalc == false)
            {
                CreateLabel("l3", 14, txt.SYSINDEPSTR, 1, 687, 109);
                CreateLabel("l5", 14, txt.ESELMEASSTR, 1, 687, 235);
            }
            // Reference buttons replace the test-mode-only buttons on the right side, so their
            // positions do not collide with b3, b4 or b9.
            if (AutoTestData.spectrcalc == true)
            {
                CreateTxtButton("b20", txt.REFRESULTFROMMEMORYSTR, 550, 137, 200, 60, new EventHandler(b20_Click));
                b21button = CreateTxtButton("b21", txt.REFRESULTFROMUSBSTR, 550, 200, 200, 60, new EventHandler(b21_Click));
            }
        }

        /// <summary>
        /// Disposes the pendrive timer only in spectrum mode, because it is never created in test
        /// mode.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            if (AutoTestData.spectrcalc == true)
            {
                pendrivetimer.Dispose();
            }
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Each test handler passes a number to AutoVDSL or AutoADSL to pick the test and shows it
        /// modally. In spectrum mode it then disposes both timers and closes this menu with Cancel;
        /// in test mode the menu stays open for another test.
        /// </summary>
        private void b0_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(15);
            avdsl.ShowDialog();
            avdsl = null;
            if (AutoTestData.spectrcalc == true)
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }
        }

        private void b1_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(14);
            avdsl.ShowDialog();
            avdsl = null;
            if (AutoTestData.spectrcalc == true)
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }
        }

        private void b2_Click(object sender, EventArgs e)
        {
            AutoADSL aadsl = new AutoADSL(6);
            aadsl.ShowDialog();
            aadsl = null;
            if (AutoTestData.spectrcalc == true)
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Opens the systems submenu without closing this one; that submenu sets
        /// AutoTestData.spectrcalc to false, which matches this menu since the button exists only
        /// in test mode.
        /// </summary>
        private void b3_Click(object sender,EventArgs e)
        {
            GFastDTSystems gsys = new GFastDTSystems();
            gsys.ShowDialog();
            gsys = null;
        }

        /// <summary>
        /// Reachable only in test mode, so no timer handling follows the dialog.
        /// </summary>
        private void b4_Click(object sender, EventArgs e)
        {
            AutoSysIndep aind = new AutoSysIndep();            
            aind.ShowDialog();
            aind = null;
        }

        private void b5_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(2);
            avdsl.ShowDialog();
            avdsl = null;
            if (AutoTestData.spectrcalc == true)
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }
        }

        private void b6_Click(object sender, EventArgs e)
        {
            AutoADSL aadsl = new AutoADSL(5);
            aadsl.ShowDialog();
            aadsl = null;
            if (AutoTestData.spectrcalc == true)
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }
        }

        private void b7_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(1);
            avdsl.ShowDialog();
            avdsl = null;
            if (AutoTestData.spectrcalc == true)
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }

        }

        private void b8_Click(object sender, EventArgs e)
        {
            AutoADSL aadsl = new AutoADSL(4);
            aadsl.ShowDialog();
            aadsl = null;
            if (AutoTestData.spectrcalc == true)
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }
        }

        private void b9_Click(object sender, EventArgs e)
        {
            AutoESEL aesel = new AutoESEL(13);
        }

        private void b10_Click(object sender, EventArgs e)
        {
            AutoVDSL avdsl = new AutoVDSL(3);
            avdsl.ShowDialog();
            avdsl = null;
            if (AutoTestData.spectrcalc == true)
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }

        }

        /// <summary>
        /// StoreMenu reports its choice through the static StoreMenu.filename, which is cleared
        /// first so an empty name can be told apart from one left by an earlier pick.
        /// var.dir_filename is written before the check, so if no name comes back it is just ".res"
        /// and the menu stays open. A pick of "ref1" gives "ref1.res", sets spectrcalc_ready to 2
        /// and closes the menu.
        /// </summary>
        private void b20_Click(object sender, EventArgs e)
        {
            StoreMenu sm = new StoreMenu(31);
            StoreMenu.filename = "";
            sm.StoreMenuInit();
            var.dir_filename = StoreMenu.filename + ".res";
            sm = null;
            if (StoreMenu.filename == "")
            {
                return;
            }
            AutoTestData.spectrcalc_ready = 2;
            pendrivetimer.Dispose();
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Same flow with StoreMenu mode 32, behind the button labelled for USB, which is clickable
        /// only while the last timer tick found a pendrive.
        /// </summary>
        private void b21_Click(object sender, EventArgs e)
        {
            StoreMenu sm = new StoreMenu(32);
            StoreMenu.filename = "";
            sm.StoreMenuInit();
            var.dir_filename = StoreMenu.filename + ".res";
            sm = null;
            if (StoreMenu.filename == "")
            {
                return;
            }
            AutoTestData.spectrcalc_ready = 2;
            pendrivetimer.Dispose();
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;

        }

        /// <summary>
        /// The timer exists only in spectrum mode and first ticks after the constructor has
        /// finished, so b21button is set whenever this runs.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            b21button.Enabled = var.Check_Pendrive();
        }
    }
}
