/*
 * Lets the user pick copper or aluminium for the wire, working directly on the shared
 * Cable.MaterialInput. Each button click stores its material there at once, and setColor
 * highlights the chosen button in light green. Enter closes with OK and Esc closes with Cancel,
 * each disposing timer1 first. Because MaterialInput changes before the dialog closes, the caller
 * has to seed it beforehand and use it only after OK.
 */
using System;
using System.Windows.Forms;              //Form, Button
using System.Threading;             //Thread
using System.Runtime.InteropServices;//DllImport




namespace DorroDor
{


	class CableWireMaterialInput : CommonForm
	{
		protected System.Windows.Forms.Button CopperButton, AluminumButton;


		public CableWireMaterialInput()
			: base()
		{
			this.Name = "SimpleInput";
			HeadMenu.Text = txt.GetText(txt.WIREMATERIALSTR);


			fb1.Text = txt.GetText(txt.ESCSTR);
			fb1.Click += new System.EventHandler(this.esc_Click);
			fb1.Visible = true;
			fb1.Enabled = true;
			
			
			fb6.Text = txt.GetText(txt.ENTERSTR);
			fb6.Click += new System.EventHandler(this.ok_Click);
			fb6.Visible = true;
			fb6.Enabled = true;


			CopperButton = CreateTxtButton("b1", txt.CU_STR, 334, 200, 131, 30, new System.EventHandler(this.CopperButton_Click));
			AluminumButton = CreateTxtButton("b2", txt.AL_STR, 334, 266, 131, 30, new System.EventHandler(this.AluminumButton_Click));
			setColor();
		}

		/// <summary>
		/// Any value other than Cu highlights the aluminium button.
		/// </summary>
		private void setColor()
		{
			if (Cable.MaterialInput == Cable.MaterialType.Cu)
			{
				CopperButton.BackColor = Const.LGREENBUTTONCOLOR;
				AluminumButton.BackColor = Const.BUTTONCOLOR;
			}
			else
			{
				CopperButton.BackColor = Const.BUTTONCOLOR;
				AluminumButton.BackColor = Const.LGREENBUTTONCOLOR;
			}

		}

		private void esc_Click(object sender, System.EventArgs e)
		{
			timer1.Dispose();
			this.DialogResult = DialogResult.Cancel;
		}

		private void ok_Click(object sender, System.EventArgs e)
		{
			timer1.Dispose();
			this.DialogResult = DialogResult.OK;
		}


		/// <summary>
		/// A click does not close the dialog, so the choice can change until Enter or Esc is
		/// pressed.
		/// </summary>
		private void CopperButton_Click(object sender, System.EventArgs e)
		{
			Cable.MaterialInput = Cable.MaterialType.Cu;
			setColor();
		}
		private void AluminumButton_Click(object sender, System.EventArgs e)
		{
			Cable.MaterialInput = Cable.MaterialType.Al;
			setColor();
		}
	}
}
