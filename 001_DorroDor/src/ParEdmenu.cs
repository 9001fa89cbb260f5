/*
 * Parameter-editor entry screen that first offers Create and Modify and records the choice in the
 * static AutoTestData.pareditmode, which AutoMasterMenu reads after this dialog closes. Create
 * reveals seven buttons, each calling ParEdit.paredit in Create mode with one line type. Modify
 * sets mode 2 and closes, and Esc resets it to 0. The constructor also sets 0, so no earlier value
 * is carried into a new opening.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


using System.Runtime.CompilerServices;

namespace DorroDor
{
	internal class ParEdmenu : MeasForm
	{
        /// <summary>
        /// Buttons are kept as fields so b4_Click can swap the Create and Modify pair for the
        /// per-type create buttons.
        /// </summary>
        private Button b1vbutt;
        private Button b1a1butt;
        private Button b1a2butt;
        private Button b1a2pbutt;
        private Button b1sbutt;
        private Button b1hbutt;
        private Button b1vobutt;
        private Button modbutt;
        private Button crebutt;

        public ParEdmenu() //Start of own code
        {
            this.Name = "Parameter Editor";
            this.HeadMenu.Text = txt.GetText(txt.PAREDITSTR);
            AutoTestData.pareditmode = 0;
            this.startstopButton.Visible = false;


            // All buttons are 130 by 80 at x 0x64 (100), 250 or 400. Some share a spot with Create
            // or Modify, e.g. b1sbutt and modbutt both sit at 400, 0x89; only one set is visible
            // at a time.
            b1vbutt = CreateTxtButton1("b1v", txt.GetText(txt.CREATESTR) + " " + txt.GetText(txt.VDSLSTR), 0x64, 230, 130, 80, new EventHandler(this.b1v_Click));
            b1a1butt = CreateTxtButton1("b1a1", txt.GetText(txt.CREATESTR) + " " + txt.GetText(txt.ADSLSTR), 250, 320, 130, 80, new EventHandler(this.b1a1_Click));
            b1a2butt = CreateTxtButton1("b1a2", txt.GetText(txt.CREATESTR) + " " + txt.GetText(txt.ADSL2STR), 250, 230, 130, 80, new EventHandler(this.b1a2_Click));
            b1a2pbutt = CreateTxtButton1("b1a2p", txt.GetText(txt.CREATESTR) + "\n" + txt.GetText(txt.ADSL2PLUSSTR), 250, 0x89, 130, 80, new EventHandler(this.b1a2p_Click));
            b1sbutt = CreateTxtButton1("b1s", txt.GetText(txt.CREATESTR) + "\n" + txt.GetText(txt.SHDSLPAREDITSTR), 400, 0x89, 130, 80, new EventHandler(this.b1s_Click));
            b1hbutt = CreateTxtButton1("b1s", txt.GetText(txt.CREATESTR) + "\n" + txt.GetText(txt.HDSLPAREDITSTR), 400, 230, 130, 80, new EventHandler(this.b1h_Click));
            b1vobutt = CreateTxtButton1("b1vo", txt.GetText(txt.CREATESTR) + " " + txt.GetText(txt.VOICEFREQPAREDITSTR), 400, 320, 130, 80, new EventHandler(this.b1vo_Click));
            modbutt = CreateTxtButton1("b2", txt.GetText(txt.MODIFYSTR), 400, 0x89, 130, 80, new EventHandler(this.b2_Click));
            crebutt = CreateTxtButton1("b4", txt.GetText(txt.CREATESTR), 0x64, 0x89, 130, 80, new EventHandler(this.b4_Click));


            // Per-type buttons start hidden, so only Create and Modify show until b4_Click runs.
            b1vbutt.Visible = false;
            b1a1butt.Visible = false;
            b1a2butt.Visible = false;
            b1a2pbutt.Visible = false;
            b1sbutt.Visible = false;
            b1hbutt.Visible = false;
            b1vobutt.Visible = false;
		}

        void b4_Click(object sender, EventArgs e)
        {
            // Mode 1 is set as soon as Create is pressed, before a type is chosen; Esc would still
            // reset it to 0.
            AutoTestData.pareditmode = 1;
            b1vbutt.Visible = true;
            b1a1butt.Visible = true;
            b1a2butt.Visible = true;
            b1a2pbutt.Visible = true;
            b1sbutt.Visible = true;
            b1hbutt.Visible = true;
            b1vobutt.Visible = true;
            modbutt.Visible = false;
            crebutt.Visible = false;
        }

        void b1a1_Click(object sender, EventArgs e)
		{
            AutoTestData.pareditmode = 1;
			// Each type button sets mode 1 again, then passes its type to ParEdit.paredit; this
			// dialog stays open afterwards.
			ParEdit.paredit(ParEdit.EditMode.Create, ParEdit.EditType.Adsl);
        }

        void b1a2_Click(object sender, EventArgs e)
        {
            AutoTestData.pareditmode = 1;
            ParEdit.paredit(ParEdit.EditMode.Create, ParEdit.EditType.Adsl2);
        }

        void b1a2p_Click(object sender, EventArgs e)
        {
            AutoTestData.pareditmode = 1;
            ParEdit.paredit(ParEdit.EditMode.Create, ParEdit.EditType.Adsl2p);
        }
        void b1v_Click(object sender, EventArgs e)
		{
            AutoTestData.pareditmode = 1;
			ParEdit.paredit(ParEdit.EditMode.Create, ParEdit.EditType.Vdsl);
        }

		void b1s_Click(object sender, EventArgs e)
		{
            AutoTestData.pareditmode = 1;
			ParEdit.paredit(ParEdit.EditMode.Create, ParEdit.EditType.Shdsl);
        }
		
		void b1h_Click(object sender, EventArgs e)
		{
            AutoTestData.pareditmode = 1;
			ParEdit.paredit(ParEdit.EditMode.Create, ParEdit.EditType.Hdsl);
        }
		
		void b1vo_Click(object sender, EventArgs e)
		{
            AutoTestData.pareditmode = 1;
			ParEdit.paredit(ParEdit.EditMode.Create, ParEdit.EditType.VoiceFreq);
        }
        void b1sy_Click(object sender, EventArgs e)
        {
            AutoTestData.pareditmode = 1;
            ParEdit.paredit(ParEdit.EditMode.Create, ParEdit.EditType.SystemInd);
        }
		void b2_Click(object sender, EventArgs e)
		{
            // Modify is the only path that leaves mode 2 when the dialog closes, which makes
            // AutoMasterMenu.fb3_Click switch to its edit layout.
            AutoTestData.pareditmode = 2;
			this.DialogResult = DialogResult.Cancel;
		}
		void enter_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

        protected override void esc_Click(object sender, EventArgs e)
        {
            // Overrides the base Esc so the mode returns to 0 and the caller's check for mode 2
            // fails.
            AutoTestData.pareditmode = 0;
            this.DialogResult = DialogResult.Cancel;
        }

    }
}
