/*
 * A dialog that shows four line-code choices and saves the picked one as a number from 1 to 4 in
 * AutoTestData.AutomaticSetup.SystemnameNr. On opening, the saved number colours its button light
 * green. A click stores the new number, disposes timer1 and closes the dialog, just as Escape
 * does.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
	internal class EditLineCode : ShdslForm
	{
		/// <summary>
		/// The order of these buttons matches the stored values 1 to 4.
		/// </summary>
		Button fr0, fr1, fr2, fr3;
		
		public EditLineCode():base()
		{
			Name = "EditLineCode";
			HeadMenu.Text = txt.GetText(txt.LINECODESTR);
			startstopButton.Visible = false;
			prnscrButton.Enabled = false;
			helpButton.Enabled = false;
			// The four-wire labels join two looked-up texts with a space, so fr2 and fr3 get
			// finished text while fr0 and fr1 get text identifiers.
			string tc16Wire4str = txt.GetText(txt.SHDSL_TC16STR) + " " +  txt.GetText(txt.WIRE4STR);
			string tc32Wire4str = txt.GetText(txt.SHDSL_TC32STR) + " " + txt.GetText(txt.WIRE4STR) ;
			fr0 = CreateTxtButton("fr0", txt.SHDSL_TC16STR, 248, 140, 166, 40, new EventHandler(f_Click));
			fr1 = CreateTxtButton("fr1", txt.SHDSL_TC32STR, 248, 182, 166, 40, new EventHandler(f_Click));
			fr2 = CreateTxtButton1("fr2", tc16Wire4str, 248, 224, 166, 40, new EventHandler(f_Click));
			fr3 = CreateTxtButton1("fr3", tc32Wire4str, 248, 266, 166, 40, new EventHandler(f_Click));
			fr0.Enabled = true;
			fr1.Enabled = true;
			fr2.Enabled = true;
			fr3.Enabled = true;
			// A saved value outside 1 to 4 leaves every button in its default colour.
			switch (AutoTestData.AutomaticSetup.SystemnameNr)
			{
				case 1:
					fr0.BackColor = Const.LGREENBUTTONCOLOR;
					break;
				case 2:
					fr1.BackColor = Const.LGREENBUTTONCOLOR;
					break;
				case 3:
					fr2.BackColor = Const.LGREENBUTTONCOLOR;
					break;
				case 4:
					fr3.BackColor = Const.LGREENBUTTONCOLOR;
					break;
				default:
					break;
			}
		}
		void f_Click(object sender, EventArgs e) 
		{
			// All four buttons are reset first, so only the clicked one stays green.
			fr0.BackColor = Const.BUTTONCOLOR;
			fr1.BackColor = Const.BUTTONCOLOR;
			fr2.BackColor = Const.BUTTONCOLOR;
			fr3.BackColor = Const.BUTTONCOLOR;
			if (sender == fr0)
			{
				fr0.BackColor = Const.LGREENBUTTONCOLOR;
				AutoTestData.AutomaticSetup.SystemnameNr = 1;
			}
			if (sender == fr1)
			{
				fr1.BackColor = Const.LGREENBUTTONCOLOR;
				AutoTestData.AutomaticSetup.SystemnameNr = 2;
			}
			if (sender == fr2)
			{
				fr2.BackColor = Const.LGREENBUTTONCOLOR;
				AutoTestData.AutomaticSetup.SystemnameNr = 3;
			}
			if (sender == fr3)
			{
				fr3.BackColor = Const.LGREENBUTTONCOLOR;
				AutoTestData.AutomaticSetup.SystemnameNr = 4;
			}
			// Choosing also ends with Cancel, so the choice is carried only by SystemnameNr and
			// not by the dialog result.
			timer1.Dispose();
			DialogResult = DialogResult.Cancel;
		}
        protected override void esc_Click(object sender, EventArgs e)
		{
			timer1.Dispose();
			DialogResult = DialogResult.Cancel;
		}
	}
}
