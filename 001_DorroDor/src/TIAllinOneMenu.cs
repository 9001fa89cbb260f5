/*
 * Top menu for the TI tests, with five text buttons that open the existing-network and new-install
 * start forms and three maintenance submenus, plus function keys for leaving, editing and viewing
 * results. Each click opens its target as a modal dialog, so this menu waits until that form
 * closes and then drops its reference. The two test buttons store a measurement id in the shared
 * @var.measid before the start form is created, because forms such as BridgeTest read it in their
 * constructors.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class TIAllinOneMenu : CommonForm
    {
        // constructor
        public TIAllinOneMenu()
        {
            // init general
            Name = "TIAllinOneMenu";
            HeadMenu.Text = txt.GetText(txt.ALLINONESTR);
            // Only the escape, edit and result keys are active; the other three are disabled and
            // get no handler.
            fb1.Enabled = true;
            fb2.Enabled = true;
            fb3.Enabled = true;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            // set button functions
            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new System.EventHandler(this.fb1_Click);
            fb2.Text = txt.GetText(txt.EDITSTR);
            fb2.Click += new System.EventHandler(this.fb2_Click);
            fb3.Text = txt.GetText(txt.RESULTSTR);
            fb3.Click += new System.EventHandler(this.fb3_Click);

            // create text buttons
            CreateTxtButton("b0", txt.TESTEXISTNETWORKSTR, 258, 90, 286, 45, new System.EventHandler(b0_Click));
            CreateTxtButton("b1", txt.TESTNEWINSTALLSTR, 258, 140, 286, 45, new System.EventHandler(b1_Click));
            // The maintenance buttons start at y 240, leaving a gap below the two test buttons.
            CreateTxtButton("b2", txt.PREVENTIVEMAINTENANCESTR, 258, 240, 286, 45, new System.EventHandler(b2_Click));
            CreateTxtButton("b3", txt.EXTRAMAINTENANCESTR, 258, 290, 286, 45, new System.EventHandler(b3_Click));
            CreateTxtButton("b4", txt.CORRECTIVEMAINTENANCESTR, 258, 340, 286, 45, new System.EventHandler(b4_Click));
        }

        // back 
        private void fb1_Click(object sender, System.EventArgs e)
        {
            // Releases the form's timer before closing; setting DialogResult closes this modal
            // form and returns Cancel to the caller.
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        // edit
        private void fb2_Click(object sender, System.EventArgs e)
        {
            TI_Test0 testid = new TI_Test0();
            testid.ShowDialog();
            testid = null;
        }

        // result
        private void fb3_Click(object sender, System.EventArgs e)
        {
            TI_Test1 tres = new TI_Test1();
            tres.ShowDialog();
            tres = null;
        }

        private void b0_Click(object sender, System.EventArgs e)
        {
            // Set before construction so the start form sees this id.
            @var.measid = (short)TI_meas.TI_EXISTING_NETWORK;
            TIExistingStart measSt = new TIExistingStart();
            measSt.ShowDialog();
            measSt = null;
        }

        private void b1_Click(object sender, System.EventArgs e)
        {
            @var.measid = (short)TI_meas.TI_NEW_INSTALL;
            TINewInstallStart measST = new TINewInstallStart();
            measST.ShowDialog();
            measST = null;
        }

        private void b2_Click(object sender, System.EventArgs e)
        {
            // Opens the same submenu that the extraordinary maintenance menu reaches from its
            // fourth button.
            TISeltMenu b2m = new TISeltMenu();
            b2m.ShowDialog();
            b2m = null;
        }

        private void b3_Click(object sender, System.EventArgs e)
        {
            TIExtraordinaryMenu b3m = new TIExtraordinaryMenu();
            b3m.ShowDialog();
            b3m = null;
        }

        private void b4_Click(object sender, System.EventArgs e)
        {
            TICorrectiveMenu b4m = new TICorrectiveMenu();
            b4m.ShowDialog();
            b4m = null;
        }
    }
}
