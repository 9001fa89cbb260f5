/*
 * Shows a modal dialog with four duration buttons (5, 15, 30 and 60) and stores the pressed one in
 * the shared SzVar.g_duration, which the calling screen reads after ShowDialog returns. The
 * current choice is shown in light green.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
	class DurationSetup2 : LevelMeasForm
	{
		Button f0, f1, f2, f3;

		public DurationSetup2()
		{
			Name = "duration2";
			HeadMenu.Text = txt.GetText(txt.DURATIONSTR);
			startstopButton.Visible = false;
			prnscrButton.Enabled = false;
			helpButton.Enabled = false;
			f0 = CreateTxtButton("f0", txt.MIN5STR, 256, 140, 150, 40, new EventHandler(f_Click));
			f1 = CreateTxtButton("f1", txt.MIN15STR, 256, 182, 150, 40, new EventHandler(f_Click));
			f2 = CreateTxtButton("f2", txt.MIN30STR, 256, 224, 150, 40, new EventHandler(f_Click));
			f3 = CreateTxtButton("f3", txt.MIN60STR, 256, 266, 150, 40, new EventHandler(f_Click));

			f0.Enabled = true;
			f1.Enabled = true;
			f2.Enabled = true;
			f3.Enabled = true;
			// Only 5, 15, 30 and 60 have a button, so any other stored duration leaves all four
			// buttons in the default colour.
			switch (SzVar.g_duration)
			{
				case 5:
					f0.BackColor = Const.LGREENBUTTONCOLOR;
					break;
				case 15:
					f1.BackColor = Const.LGREENBUTTONCOLOR;
					break;
				case 30:
					f2.BackColor = Const.LGREENBUTTONCOLOR;
					break;
				case 60:
					f3.BackColor = Const.LGREENBUTTONCOLOR;
					break;
			}
		}

		/// <summary>
		/// Resets all four colours, then marks the pressed button and writes its minutes to
		/// SzVar.g_duration. For example, pressing f2 stores 30. The result travels through that
		/// global rather than through the dialog result, which is Cancel here just as it is for
		/// escape.
		/// </summary>
		private void f_Click(object sender, EventArgs e)
		{
			f0.BackColor = Const.BUTTONCOLOR;
			f1.BackColor = Const.BUTTONCOLOR;
			f2.BackColor = Const.BUTTONCOLOR;
			f3.BackColor = Const.BUTTONCOLOR;

			if (sender == f0)
			{
				f0.BackColor = Const.LGREENBUTTONCOLOR;
				SzVar.g_duration = 5;
			}
			if (sender == f1)
			{
				f1.BackColor = Const.LGREENBUTTONCOLOR;
				SzVar.g_duration = 15;
			}
			if (sender == f2)
			{
				f2.BackColor = Const.LGREENBUTTONCOLOR;
				SzVar.g_duration = 30;
			}
			if (sender == f3)
			{
				f3.BackColor = Const.LGREENBUTTONCOLOR;
				SzVar.g_duration = 60;
			}

			timer1.Dispose();
			base.DialogResult = DialogResult.Cancel;
		}

		protected override void esc_Click(object sender, EventArgs e)
		{
			timer1.Dispose();
			base.DialogResult = DialogResult.Cancel;
		}
	}
}
