/*
 * Lets the user choose the input gain stored in the shared SzVar.g_sgain from five buttons: -1 for
 * the AUTOSTR button, then 0, 12, 24 and 36. The constructor greens the button that matches the
 * current value. A click repaints all buttons plain, greens the clicked one, stores its value,
 * disposes timer1 and sets DialogResult to Cancel. Escape does the same without storing anything.
 */
using System;
using System.Windows.Forms;


namespace DorroDor
{
	internal class GGainSetup: LevelMeasForm
    {
        #region  Windows Fields

        private Button fr0;
        
        private Button fr1;
        
        private Button fr2;
        
        private Button fr3;
        
        private Button fr4;
        
        #endregion
		
		public GGainSetup ()
		{
            Name = "GGain";
            HeadMenu.Text = txt.GetText(txt.INPUTGAINSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            fr0 = CreateTxtButton("fr0", txt.AUTOSTR, 256, 98, 150, 40, new EventHandler(f_Click));
            fr1 = CreateTxtButton("fr1", txt.DB0STR, 256, 140, 150, 40, new EventHandler(f_Click));
            fr2 = CreateTxtButton("fr2", txt.DB12STR, 256, 182, 150, 40, new EventHandler(f_Click));
            fr3 = CreateTxtButton("fr3", txt.DB24STR, 256, 224, 150, 40, new EventHandler(f_Click));
            fr4 = CreateTxtButton("fr4", txt.DB36STR, 256, 266, 150, 40, new EventHandler(f_Click));

            fr0.Enabled = true;
            fr1.Enabled = true;
            fr2.Enabled = true;
            fr3.Enabled = true;
            fr4.Enabled = true;
            
            // GainSetup also writes g_sgain, using 10, 20, 30 or 40. If it holds one of those, say
            // 20, no case here matches and the dialog opens with no button green.
            switch (SzVar.g_sgain)
            {
                case -1: fr0.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 0: fr1.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 12: fr2.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 24: fr3.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 36: fr4.BackColor = Const.LGREENBUTTONCOLOR; break;
            }
        }

        void f_Click(object sender, EventArgs e)
        {
            fr0.BackColor = Const.BUTTONCOLOR;
            fr1.BackColor = Const.BUTTONCOLOR;
            fr2.BackColor = Const.BUTTONCOLOR;
            fr3.BackColor = Const.BUTTONCOLOR;
            fr4.BackColor = Const.BUTTONCOLOR;
            
            // -1 is paired with AUTOSTR both here and in GainSetup, so the two dialogs agree on
            // that value.
            if (sender == fr0) { fr0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = -1; }
            if (sender == fr1) { fr1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = 0; }
            if (sender == fr2) { fr2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = 12; }
            if (sender == fr3) { fr3.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = 24; }
            if (sender == fr4) { fr4.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_sgain = 36; }
            // Cancel is returned for a real choice too, so the caller has to read g_sgain to learn
            // it.
            timer1.Dispose();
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
