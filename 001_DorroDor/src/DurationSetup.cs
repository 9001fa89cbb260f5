/*
 * Lets the user pick one of seventeen measurement durations, held in the shared SzVar.g_duration,
 * from a grid of buttons. The constructor builds every button with one shared click handler, then
 * paints the button that matches the current SzVar.g_duration green. A click repaints all buttons
 * plain, greens the clicked one, stores its value, disposes timer1 and sets DialogResult to
 * Cancel. Escape does the same without storing anything, so callers learn the choice only by
 * reading SzVar.g_duration afterwards.
 */
using System;
using System.Windows.Forms;


namespace DorroDor
{
	/// <summary>
	/// The constructor hides start/stop and disables print-screen and help, leaving the duration
	/// buttons and the esc_Click override as the paths that end the form.
	/// </summary>
	internal class DurationSetup: LevelMeasForm
    {
        #region  Windows Fields

        /// <summary>
        /// f0 to f16 each map to one fixed g_duration value, and the constructor switch and f_Click
        /// must keep that mapping identical.
        /// </summary>
        private Button f0;
        
        private Button f1;
        
        private Button f2;
        
        private Button f3;
        
        private Button f4;
        
        private Button f5;
        
        private Button f6;
        
        private Button f7;
        
        private Button f8;
        
        private Button f9;
        
        private Button f10;
        
        private Button f11;
        
        private Button f12;
        
        private Button f13;
        
        private Button f14;
        
        private Button f15;
        
        private Button f16;
        
        
        #endregion
		
		/// <summary>
		/// The highlight switch must run after the buttons are created, or it would dereference
		/// null fields.
		/// </summary>
		public DurationSetup ()
		{
            Name = "Duration";
            HeadMenu.Text = txt.GetText(txt.DURATIONSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            // All seventeen buttons share f_Click, which tells them apart only by comparing sender
            // to each field. f0 shares the third argument 62 with f1–f4, but its fourth argument
            // is 350, while theirs run from 56 to 182 in steps of 42.
            f0 = CreateTxtButton("f0", txt.CONTINOUSSTR, 62, 350, 150, 40, new EventHandler(f_Click));
            f1 = CreateTxtButton("f1", txt.SEC1STR, 62, 56, 150, 40, new EventHandler(f_Click));
            f2 = CreateTxtButton("f2", txt.SEC5STR, 62, 98, 150, 40, new EventHandler(f_Click));
            f3 = CreateTxtButton("f3", txt.SEC10STR, 62, 140, 150, 40, new EventHandler(f_Click));
            f4 = CreateTxtButton("f4", txt.SEC30STR, 62, 182, 150, 40, new EventHandler(f_Click));
            f5 = CreateTxtButton("f5", txt.MIN1STR, 256, 56, 150, 40, new EventHandler(f_Click));
            f6 = CreateTxtButton("f6", txt.MIN5STR, 256, 98, 150, 40, new EventHandler(f_Click));
            f7 = CreateTxtButton("f7", txt.MIN10STR, 256, 140, 150, 40, new EventHandler(f_Click));
            f8 = CreateTxtButton("f8", txt.MIN30STR, 256, 182, 150, 40, new EventHandler(f_Click));
            f9 = CreateTxtButton("f9", txt.HOUR1STR, 450, 56, 150, 40, new EventHandler(f_Click));
            f10 = CreateTxtButton("f10", txt.HOUR2STR, 450, 98, 150, 40, new EventHandler(f_Click));
            f11 = CreateTxtButton("f11", txt.HOUR4STR, 450, 140, 150, 40, new EventHandler(f_Click));
            f12 = CreateTxtButton("f12", txt.HOUR8STR, 450, 182, 150, 40, new EventHandler(f_Click));
            f13 = CreateTxtButton("f13", txt.HOUR12STR, 450, 224, 150, 40, new EventHandler(f_Click));
            f14 = CreateTxtButton("f14", txt.HOUR24STR, 450, 266, 150, 40, new EventHandler(f_Click));
            f15 = CreateTxtButton("f15", txt.HOUR48STR, 450, 308, 150, 40, new EventHandler(f_Click));
            f16 = CreateTxtButton("f16", txt.HOUR72STR, 450, 350, 150, 40, new EventHandler(f_Click));
            
            f0.Enabled = true;
            f1.Enabled = true;
            f2.Enabled = true;
            f3.Enabled = true;
            f4.Enabled = true;
            f5.Enabled = true;
            f6.Enabled = true;
            f7.Enabled = true;
            f8.Enabled = true;
            f9.Enabled = true;
            f10.Enabled = true;
            f11.Enabled = true;
            f12.Enabled = true;
            f13.Enabled = true;
            f14.Enabled = true;
            f15.Enabled = true;
            f16.Enabled = true;
            
            // These values are the same ones f_Click stores, and they match the labels counted in
            // seconds: MIN5STR pairs with 300 = 5 × 60 and HOUR72STR with 259200 = 72 × 3600,
            // while 0 goes with CONTINOUSSTR. Any other number, say 45, matches no case, and no
            // button starts green.
            switch (SzVar.g_duration)
            {
                case 0: f0.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 1: f1.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 5: f2.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 10: f3.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 30: f4.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 60: f5.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 300: f6.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 600: f7.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 1800: f8.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 3600: f9.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 7200: f10.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 14400: f11.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 28800: f12.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 43200: f13.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 86400: f14.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 172800: f15.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 259200: f16.BackColor = Const.LGREENBUTTONCOLOR; break;
            }
        }

        /// <summary>
        /// Clearing all seventeen colours first keeps at most one button green. Each if compares
        /// against a different field, so at most one body runs: a click on f6 leaves f6 green and
        /// g_duration at 300. A sender that matches no field leaves every button plain and
        /// g_duration unchanged, but timer1 is still disposed and DialogResult still set.
        /// </summary>
        void f_Click(object sender, EventArgs e)
        {
            
            f0.BackColor = Const.BUTTONCOLOR;
            f1.BackColor = Const.BUTTONCOLOR;
            f2.BackColor = Const.BUTTONCOLOR;
            f3.BackColor = Const.BUTTONCOLOR;
            f4.BackColor = Const.BUTTONCOLOR;
            f5.BackColor = Const.BUTTONCOLOR;
            f6.BackColor = Const.BUTTONCOLOR;
            f7.BackColor = Const.BUTTONCOLOR;
            f8.BackColor = Const.BUTTONCOLOR;
            f9.BackColor = Const.BUTTONCOLOR;
            f10.BackColor = Const.BUTTONCOLOR;
            f11.BackColor = Const.BUTTONCOLOR;
            f12.BackColor = Const.BUTTONCOLOR;
            f13.BackColor = Const.BUTTONCOLOR;
            f14.BackColor = Const.BUTTONCOLOR;
            f15.BackColor = Const.BUTTONCOLOR;
            f16.BackColor = Const.BUTTONCOLOR;
            
            if (sender == f0) { f0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 0; }
            if (sender == f1) { f1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 1; }
            if (sender == f2) { f2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 5; }
            if (sender == f3) { f3.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 10; }
            if (sender == f4) { f4.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 30; }
            if (sender == f5) { f5.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 60; }
            if (sender == f6) { f6.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 300; }
            if (sender == f7) { f7.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 600; }
            if (sender == f8) { f8.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 1800; }
            if (sender == f9) { f9.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 3600; }
            if (sender == f10) { f10.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 7200; }
            if (sender == f11) { f11.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 14400; }
            if (sender == f12) { f12.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 28800; }
            if (sender == f13) { f13.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 43200; }
            if (sender == f14) { f14.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 86400; }
            if (sender == f15) { f15.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 172800; }
            if (sender == f16) { f16.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_duration = 259200; }
            // Disposing timer1 before DialogResult is set, as esc_Click also does, means both exit
            // paths release it.
            timer1.Dispose();
            // Cancel is reported even after a valid choice. When the form is shown with
            // ShowDialog, setting this property closes it.
            DialogResult = DialogResult.Cancel;
		}
		
		
		
        /// <summary>
        /// This is the same teardown as f_Click, but g_duration keeps whatever it held when the
        /// form opened.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
		{
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
		}
		
	}
}
