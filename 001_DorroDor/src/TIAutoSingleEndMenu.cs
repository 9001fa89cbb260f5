/*
 * Single-ended line test menu: ten buttons each open AutoVDSL, AutoADSL or AutoHDSL modally with a
 * code from 230 to 239. Among the function keys, only fb1 (Esc) is enabled, and the constructor
 * first clears AutoTestData.spectrcalc.
 */
using System;
using System.Windows.Forms;




using System.Runtime.CompilerServices;

namespace DorroDor
{
	internal class TIAutoSingleEndMenu : CommonForm
	{
		public TIAutoSingleEndMenu() //Start of own code
		{
			this.Name = "TIAutoSingleEndedMenu";
			AutoTestData.spectrcalc = false;
			this.HeadMenu.Text = txt.GetText(txt.SELTSTR);
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new EventHandler(this.fb1_Click);    

             // Columns at 0x97 (151), 0x11b (283), 0x19f (415) and 0x223 (547), 132 apart. Rows at
             // 100, 0xa3 (163), 0xe2 (226) and 0x121 (289), 63 apart. Columns are aligned at the
             // bottom row, and only the VDSL2 column reaches the top row.
             CreateTxtButton("b0", txt.VDSL2_8STR, 0x97, 100, 0x67, 60, new EventHandler(this.b0_Click));
            CreateTxtButton("b1", txt.VDSL2_12STR, 0x97, 0xa3, 0x67, 60, new EventHandler(this.b1_Click));
            CreateTxtButton("b2", txt.VDSL2_17STR, 0x97, 0xe2, 0x67, 60, new EventHandler(this.b2_Click));
            CreateTxtButton("b3", txt.VDSL2_35STR, 0x97, 0x121, 0x67, 60, new EventHandler(this.b3_Click));
            CreateTxtButton("b4", txt.ADSL2PLUSSTR, 0x11b, 0xa3, 0x67, 60, new EventHandler(this.b4_Click));
            CreateTxtButton("b5", txt.ADSL2STR, 0x11b, 0xe2, 0x67, 60, new EventHandler(this.b5_Click));
            CreateTxtButton("b6", txt.ADSLSTR, 0x11b, 0x121, 0x67, 60, new EventHandler(this.b6_Click));
            CreateTxtButton("b7", txt.SHDSL16TCPAM_STR, 0x19f, 0xe2, 0x67, 60, new EventHandler(this.b7_Click));
            CreateTxtButton("b8", txt.SHDSL32TCPAM_STR, 0x19f, 0x121, 0x67, 60, new EventHandler(this.b8_Click));
            CreateTxtButton("b9", txt.HDSLSTR, 0x223, 0x121, 0x67, 60, new EventHandler(this.b9_Click));


		}
		
		void fb1_Click(object sender, EventArgs e)
		{
			// Disposes timer1, then closes the form with DialogResult Cancel.
			timer1.Dispose();
			this.DialogResult = DialogResult.Cancel;
		}
			
		void b0_Click(object sender, EventArgs e)
		{
			// The VDSL2 buttons pass 230 to 233 from top to bottom; ADSL2+, ADSL2 and ADSL pass
			// 236, 235 and 234, and the two SHDSL buttons and HDSL pass 237 to 239.
			AutoVDSL x = new AutoVDSL(230);
			x.ShowDialog();
			x = null;
		}
		
		void b1_Click(object sender, EventArgs e)
		{
			AutoVDSL x = new AutoVDSL(231);
			x.ShowDialog();
			x = null;
		}
		
		void b2_Click(object sender, EventArgs e)
		{
			AutoVDSL x = new AutoVDSL(232);
			x.ShowDialog();
			x = null;
		}
		
		void b3_Click(object sender, EventArgs e)
		{
			AutoVDSL x = new AutoVDSL(233);
			x.ShowDialog();
			x = null;
		}
		void b4_Click(object sender, EventArgs e)
		{
			AutoADSL x = new AutoADSL(236);
			x.ShowDialog();
			x = null;
		}

		void b5_Click(object sender, EventArgs e)
		{
			AutoADSL x = new AutoADSL(235);
			x.ShowDialog();
			x = null;
		}

		void b6_Click(object sender, EventArgs e)
		{
			AutoADSL x = new AutoADSL(234);
			x.ShowDialog();
			x = null;
		}
		
		void b7_Click(object sender, EventArgs e)
		{
			AutoHDSL x = new AutoHDSL(237);
			x.ShowDialog();
			x = null;
		}
		void b8_Click(object sender, EventArgs e)
		{
			AutoHDSL x = new AutoHDSL(238);
			x.ShowDialog();
			x = null;
		}
		void b9_Click(object sender, EventArgs e)
		{
			AutoHDSL x = new AutoHDSL(239);
			x.ShowDialog();
			x = null;
		}

	}
}
