/*
 * Lets the user choose which of four options is stored in the shared SzVar.g_reference, as the
 * index 0 to 3 of the clicked button. The constructor greens the button whose index equals the
 * current value. A click repaints all buttons plain, greens and stores the clicked one, disposes
 * timer1 and sets DialogResult to Cancel. Escape only disposes timer1 and cancels.
 */
using System;
using System.Windows.Forms;


namespace DorroDor
{
	internal class ReferenceSetup: LevelMeasForm
    {
        #region  Windows Fields

        private Button f0;
        
        private Button f1;
        
        private Button f2;
        
        private Button f3;
        
        #endregion
		
		public ReferenceSetup ()
		{
            Name = "Reference";
            HeadMenu.Text = txt.GetText(txt.REFERENCESTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            f0 = CreateTxtButton("f0", txt.SMALLESTSTR, 256, 140, 150, 40, new EventHandler(f_Click));
            f1 = CreateTxtButton("f1", txt.FR800HZSTR, 256, 182, 150, 40, new EventHandler(f_Click));
            f2 = CreateTxtButton("f2", txt.FR1000HZSTR, 256, 224, 150, 40, new EventHandler(f_Click));
            f3 = CreateTxtButton("f3", txt.FR1800HZSTR, 256, 266, 150, 40, new EventHandler(f_Click));
            
            f0.Enabled = true;
            f1.Enabled = true;
            f2.Enabled = true;
            f3.Enabled = true;
            
            // The stored value is the button's index itself, so a g_reference of 2 greens f2.
            // Anything outside 0 to 3 leaves all four buttons plain.
            switch (SzVar.g_reference)
            {
                case 0: f0.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 1: f1.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 2: f2.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 3: f3.BackColor = Const.LGREENBUTTONCOLOR; break;
            }
        }

        void f_Click(object sender, EventArgs e)
        {
            
            f0.BackColor = Const.BUTTONCOLOR;
            f1.BackColor = Const.BUTTONCOLOR;
            f2.BackColor = Const.BUTTONCOLOR;
            f3.BackColor = Const.BUTTONCOLOR;
            
            if (sender == f0) { f0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_reference = 0; }
            if (sender == f1) { f1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_reference = 1; }
            if (sender == f2) { f2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_reference = 2; }
            if (sender == f3) { f3.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_reference = 3; }
            timer1.Dispose();
            // Cancel is returned for a real choice too, so callers must read g_reference to learn
            // it.
            DialogResult = DialogResult.Cancel;
		}
		
		
        /// <summary>
        /// Closes without touching g_reference.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
		{
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
		}
	}
}
