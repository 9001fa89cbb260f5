/*
 * Lets the user choose the input gain stored in the shared SzVar.g_sgain from six buttons: -1 for
 * the AUTOSTR button, then 0, 10, 20, 30 and 40. The constructor greens the button that matches
 * the current value. A click repaints all buttons plain, greens the clicked one, stores its value,
 * disposes timer1 and sets DialogResult to Cancel. Escape does the same without storing anything.
 */
using System;
using System.Windows.Forms;


namespace DorroDor
{
	internal class GainSetup: LevelMeasForm
    {
        #region  Windows Fields

        private Button fr0;
        
        private Button fr1;
        
        private Button fr2;
        
        private Button fr3;
        
        private Button fr4;
        
        private Button fr5;
        
        #endregion
		
		public GainSetup ()
		{
            Name = "Gain";
            HeadMenu.Text = txt.GetText(txt.INPUTGAINSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            fr0 = CreateTxtButton("fr0", txt.AUTOSTR, 256, 98, 150, 40, new EventHandler(f_Click));
            fr1 = CreateTxtButton("fr1", txt.DB0STR, 256, 140, 150, 40, new EventHandler(f_Click));
            // These steps run from 0 to 40 in tens and differ from GGainSetup's 0, 12, 24 and 36,
            // although both dialogs write SzVar.g_sgain and use the INPUTGAINSTR title.
            fr2 = CreateTxtButton("fr2", txt.DB10STR, 256, 182, 150, 40, new EventHandler(f_Click));
            fr3 = CreateTxtButton("fr3", txt.DB20STR, 256, 224, 150, 40, new EventHandler(f_Click));
            fr4 = CreateTxtButton("fr4", txt.DB30STR, 256, 266, 150, 40, new EventHandler(f_Click));
            fr5 = CreateTxtButton("fr5", txt.DB40STR, 256, 308, 150, 40, new EventHandler(f_Click));
            
            fr0.Enabled = true;
            fr1.Enabled = true;
            fr2.Enabled = true;
            fr3.Enabled = true;
            fr4.Enabled = true;
            fr5.Enabled = true;
            
            // After GGainSetup has stored 12, 24 or 36, only the shared -1 and 0 cases can match
            // here, so a value of 24 leaves every button plain.
            switch (SzVar.g_sgain)
            {
                case -1: fr0.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 0: fr1.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 10: fr2.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 20: fr3.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 30: fr4.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 40: fr5.BackColor = Const.LGREENBUTTONCOLOR; break;
            }
        }

        void f_Click(object sender, EventArgs e)
        {
            
            // Clearing all six colours first keeps at most one button green. The sender checks are
            // separate ifs, but each compares against a distinct field, so at most one applies: a
            // click on fr3 sets g_sgain to 20.
            fr0.BackColor = Const.BUTTONCOLOR;
            fr1.BackColor = Const.BUTTONCOLOR;
            fr2.BackColor = Const.BUTTONCOLOR;
            fr3.BackColor = Const.BUTTONCOLOR;
            fr4.BackColor = Const.BUTTONCOLOR;
            fr5.BackColor = Const.BUTTONCOLOR;
            
            if (sender == fr0) { fr0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = -1; }
            if (sender == fr1) { fr1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = 0; }
            if (sender == fr2) { fr2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = 10; }
            if (sender == fr3) { fr3.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = 20; }
            if (sender == fr4) { fr4.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = 30; }
            if (sender == fr5) { fr5.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = 40; }
            timer1.Dispose();
            // Cancel is returned after a real choice as well, so callers must read g_sgain to find
            // the new gain.
            DialogResult = DialogResult.Cancel;
		}
		
		
        /// <summary>
        /// Closes without touching g_sgain.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
		{
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
		}
		
	}
}
