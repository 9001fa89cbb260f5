/*
 * Lets the user choose a display mode, stored in the shared SzVar.g_spektmode as the index 0 to 3
 * of the clicked button. The constructor greens the button whose index equals the current value. A
 * click repaints all buttons plain, greens and stores the clicked one, disposes timer1 and sets
 * DialogResult to Cancel. Escape only disposes timer1 and cancels.
 */
using System;
using System.Windows.Forms;


namespace DorroDor
{
	internal class SpektModeSetup: LevelMeasForm
    {
        #region  Windows Fields

        private Button fr0;

        private Button fr1;

        private Button fr2;

        private Button fr3;

        #endregion
		
		public SpektModeSetup ()
		{
            Name = "SpektrumMode";
            HeadMenu.Text = txt.GetText(txt.DISPLAYMODESTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            fr0 = CreateTxtButton("fr0", txt.NORMALSTR, 256, 140, 150, 40, new EventHandler(f_Click));
            fr1 = CreateTxtButton("fr1", txt.PEAKSTR, 256, 182, 150, 40, new EventHandler(f_Click));
            fr2 = CreateTxtButton("fr2", txt.AVERAGESTR, 256, 224, 150, 40, new EventHandler(f_Click));
            fr3 = CreateTxtButton("fr3", txt.SLIPPINAVGSTR, 256, 266, 150, 40, new EventHandler(f_Click));
            
            fr0.Enabled = true;
            fr1.Enabled = true;
            fr2.Enabled = true;
            fr3.Enabled = true;
            
            // The mode value is the button's index, so a g_spektmode of 3 greens fr3, the
            // SLIPPINAVGSTR button. Any value outside 0 to 3 leaves all four buttons plain.
            switch (SzVar.g_spektmode)
            {
                case 0: fr0.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 1: fr1.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 2: fr2.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 3: fr3.BackColor = Const.LGREENBUTTONCOLOR; break;
            }
        }

        void f_Click(object sender, EventArgs e)
        {
            
            fr0.BackColor = Const.BUTTONCOLOR;
            fr1.BackColor = Const.BUTTONCOLOR;
            fr2.BackColor = Const.BUTTONCOLOR;
            fr3.BackColor = Const.BUTTONCOLOR;
            
            if (sender == fr0) { fr0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_spektmode = 0; }
            if (sender == fr1) { fr1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_spektmode = 1; }
            if (sender == fr2) { fr2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_spektmode = 2; }
            if (sender == fr3) { fr3.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_spektmode = 3; }
            timer1.Dispose();
            // Cancel is returned after a real choice too, so callers must read g_spektmode to
            // learn it.
            DialogResult = DialogResult.Cancel;
		}
		
		
        /// <summary>
        /// Closes without touching g_spektmode.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
		{
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
		}
		
	}
}
