/*
 * Shows a dialog for choosing one of six bandwidth settings, built on LevelMeasForm with its
 * start/stop, print-screen and help buttons turned off. The constructor enables a subset of
 * buttons according to par and highlights the one matching the shared SzVar.g_bandwidth. A click
 * writes that button's code back into SzVar.g_bandwidth and closes the dialog, while Esc closes it
 * without changing anything. Both paths set DialogResult.Cancel, so the choice is reported only
 * through SzVar.g_bandwidth.
 */
using System;
using System.Windows.Forms;
namespace DorroDor
{
	internal class BandwidthSetup : LevelMeasForm
	{
		/// <summary>
		/// One column of 150x40 buttons at x 256, with tops 42 px apart starting at y 98, so each
		/// has a 2 px gap to the next.
		/// </summary>
		Button f0, f1, f2, f3, f4,f5;
		
		public BandwidthSetup(int par)
		{ 
			this.Name ="bandwidth";
			this.HeadMenu.Text = txt.GetText(txt.BANDWIDTHSTR);
			this.startstopButton.Visible = false;
			this.prnscrButton.Enabled = false;
			this.helpButton.Enabled = false;
			
			//+++++++++++Buttons+++++++++++
            f0 = CreateTxtButton("f0",txt.FR31KHZSTR,256,98,150,40,new EventHandler(this.f_Click));
			f1 = CreateTxtButton("f1",txt.FR195KHZSTR,256,140,150,40,new EventHandler(this.f_Click));
			f2 = CreateTxtButton("f2",txt.FR174KHZSTR,256,182,150,40,new EventHandler(this.f_Click));
			f3 = CreateTxtButton("f3",txt.FR200HZSTR,256,224,150,40,new EventHandler(this.f_Click));
			f4 = CreateTxtButton("f4",txt.FR20HZSTR,256,266,150,40,new EventHandler(this.f_Click));
			f5 = CreateTxtButton("f5",txt.BW20HZAFCSTR,256,308,150,40,new EventHandler(this.f_Click));
			
			//++++++++++++++++++++++++++++
			f0.Enabled = true;
			f1.Enabled = true;
			f2.Enabled = true;
			f3.Enabled = true;
			f4.Enabled = true;
			f5.Enabled = true;
			if (par == 1)
			{
				this.f0.Enabled = false;
				this.f1.Enabled = false;
				this.f2.Enabled = false;
				this.f3.Enabled = false;
			}
			if (par == 2)
			{
				this.f4.Enabled = false;
				this.f5.Enabled = false;
			}
			if (par == 3)
			{
				this.f3.Enabled = false;
				this.f4.Enabled = false;
				this.f5.Enabled = false;
			}
			if (par == 4)
			{
				this.f2.Enabled = false;
				this.f3.Enabled = false;
				this.f4.Enabled = false;
				this.f5.Enabled = false;
			}
			if (par == 5)
			{
				this.f1.Enabled = false;
				this.f2.Enabled = false;
				this.f3.Enabled = false;
				this.f4.Enabled = false;
				this.f5.Enabled = false;
			}

			// Marks the current setting. A value not in this list leaves every button uncoloured.
			switch (SzVar.g_bandwidth)
			{		        
				case 3100: f0.BackColor = Const.LGREENBUTTONCOLOR;break;
				case 1950: f1.BackColor = Const.LGREENBUTTONCOLOR;break;
				case 1740: f2.BackColor = Const.LGREENBUTTONCOLOR;break;
				case 200: f3.BackColor = Const.LGREENBUTTONCOLOR;break;
				case 20: f4.BackColor = Const.LGREENBUTTONCOLOR;break;
				// 21 is a separate code from 20, so f4 and f5 stay distinguishable here and in
				// f_Click.
				case 21: f5.BackColor = Const.LGREENBUTTONCOLOR;break;
			}
		}
		
		//=======event on button======
		private void f_Click(object sender, System.EventArgs e)
		{   
			// Resets all six colours before marking the sender, so only one button stays
			// highlighted.
			this.f0.BackColor = Const.BUTTONCOLOR;
			this.f1.BackColor = Const.BUTTONCOLOR;
			this.f2.BackColor = Const.BUTTONCOLOR;
			this.f3.BackColor = Const.BUTTONCOLOR;
			this.f4.BackColor = Const.BUTTONCOLOR;
			this.f5.BackColor = Const.BUTTONCOLOR;
		    if (sender == (Object)f0 )
			{
				this.f0.BackColor = Const.LGREENBUTTONCOLOR;
				SzVar.g_bandwidth = 3100;
			}
			if (sender == (Object)f1 )
			{
				this.f1.BackColor = Const.LGREENBUTTONCOLOR;
				SzVar.g_bandwidth = 1950;
			}
			if (sender == (Object)f2 )
			{
				this.f2.BackColor = Const.LGREENBUTTONCOLOR;
				SzVar.g_bandwidth = 1740;
			}
			if (sender == (Object)f3 )
			{
				this.f3.BackColor = Const.LGREENBUTTONCOLOR;
				SzVar.g_bandwidth = 200;
			}
			if (sender == (Object)f4 )
			{
				this.f4.BackColor = Const.LGREENBUTTONCOLOR;
				SzVar.g_bandwidth = 20;
			}
			if (sender == (Object)f5 )
			{
				this.f5.BackColor = Const.LGREENBUTTONCOLOR;
				SzVar.g_bandwidth = 21;
			}
			
			// Disposes the inherited timer1 before closing, in both this path and esc_Click.
			timer1.Dispose();
			this.DialogResult = DialogResult.Cancel;
		}
		
		//==============Close form============
		protected override void esc_Click(object sender, System.EventArgs e)
		{   
		   // Leaves SzVar.g_bandwidth as it was.
		   timer1.Dispose();
		   this.DialogResult = DialogResult.Cancel;
		}
	}
}
