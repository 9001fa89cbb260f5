/*
 * Submenu opened from the local-systems button of AutoMasterMenu; its six buttons each open
 * AutoVDSL or AutoADSL modally with a fixed code. The header gains the parameter-edit title while
 * AutoTestData.pareditmode is 2. The constructor sets var.measid to 111 before any test starts.
 */
using System;
using System.Windows.Forms;



using System.Runtime.CompilerServices;

namespace DorroDor
{
	internal class DTSystems : CommonForm
	{    


		public DTSystems() //Start of own code
		{
			this.Name = "DTSystems";
			AutoTestData.spectrcalc = false;
            if (AutoTestData.pareditmode == 2)
            {
                this.HeadMenu.Text = txt.GetText(txt.PAREDITSTR) + " " + "DT" + " " + txt.GetText(txt.SYSTEMSSTR);
            }
            else { this.HeadMenu.Text = "DT" + " " + txt.GetText(txt.SYSTEMSSTR); }
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
			this.fb1.Click += new EventHandler(this.fb1_Click);
			var.measid = 111;

            // Two columns at 0xdc (220) and 440, rows at 0x89 (137), 200 and 0x107 (263). Handler
            // names don't follow button names; button b2 runs b7_Click, which opens AutoADSL(27).
            CreateTxtButton1("b1", txt.GetText(txt.VDSL2STR), 0xdc, 0x89, 0x67, 60, new EventHandler(this.b1_Click));
            CreateTxtButton1("b2", txt.GetText(txt.DTSYSTEM8STR), 440, 137, 0x67, 60, new EventHandler(this.b7_Click));
            CreateTxtButton1("b4", txt.GetText(txt.VDSL2VECTORINGSTR), 0xdc, 200, 0x67, 60, new EventHandler(this.b4_Click));
            CreateTxtButton1("b0", txt.GetText(txt.DTSYSTEM3STR), 440, 200, 0x67, 60, new EventHandler(this.b2_Click));
            CreateTxtButton1("b6", txt.GetText(txt.VDSL2STR) + " SuperVect.", 0xdc, 0x107, 0x67, 60, new EventHandler(this.b6_Click));
            CreateTxtButton1("b7", txt.GetText(txt.DTSYSTEM6STR), 440, 0x107, 0x67, 60, new EventHandler(this.b5_Click));
		}
		
		void fb1_Click(object sender, EventArgs e)
		{
			// Disposes timer1, then sets DialogResult to Cancel, which returns control to
			// AutoMasterMenu.b3_Click.
			timer1.Dispose();
			this.DialogResult = DialogResult.Cancel;
		}
		
		void b0_Click(object sender, EventArgs e)
		{
			AutoVDSL x = new AutoVDSL(21);
			x.ShowDialog();
			x = null;
		}
		

		void b1_Click(object sender, EventArgs e)
		{
			// The VDSL2 buttons pass 33, 34 and 35 (plain, vectoring, SuperVect); the DT system
			// buttons pass 27, 25 and 26 to AutoADSL.
			AutoVDSL x = new AutoVDSL(33);
			x.ShowDialog();
			x = null;
		}
		
		void b2_Click(object sender, EventArgs e)
		{
			AutoADSL x = new AutoADSL(25);
			x.ShowDialog();
			x = null;
		}
		
		void b3_Click(object sender, EventArgs e)
		{
			AutoVDSL x = new AutoVDSL(20);
			x.ShowDialog();
			x = null;
		}
		
		void b4_Click(object sender, EventArgs e)
		{
			AutoVDSL x = new AutoVDSL(34);
			x.ShowDialog();
			x = null;
		}
		
		void b5_Click(object sender, EventArgs e)
		{
			AutoADSL x = new AutoADSL(26);
			x.ShowDialog();
			x = null;
		}
		
		void b6_Click(object sender, EventArgs e)
		{
			AutoVDSL x = new AutoVDSL(35);
			x.ShowDialog();
			x = null;
		}
		
		void b7_Click(object sender, EventArgs e)
		{
			AutoADSL x = new AutoADSL(27);
			x.ShowDialog();
			x = null;
		}
	}
}
