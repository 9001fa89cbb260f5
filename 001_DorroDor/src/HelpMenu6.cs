/*
 * Builds a ten-button help menu in three rows of a four-column grid, with caption labels and four
 * red header lines. Each picture button opens a HelpDisp window for one help key. The layout comes
 * from CommonForm helpers, the txt strings and the var image list. fb1 is the only active function
 * key and closes the menu with Cancel. bmbutton1 and bmbutton5 share both their image and their
 * key, so they open the same page.
 */
using System;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;

namespace DorroDor
{
// форма меню помощи
public class HelpMenu6 : CommonForm
{
	/// <summary>
	/// Rows sit at y = 107, 199 and 291, 92 apart, and the third row has buttons only at x = 56 and
	/// 446. That gives 4 + 4 + 2 = 10 buttons.
	/// </summary>
	public HelpMenu6() : base ()
	{
		// установка Name формы
		this.Name = "HelpMenu6";
		// установка FN-кнопок
		this.fb1.Enabled = true;
		// The remaining function keys are disabled and get no handlers, so escape is the only way
		// out besides the help buttons.
		this.fb2.Enabled = false;
		this.fb3.Enabled = false;
		this.fb4.Enabled = false;
		this.fb5.Enabled = false;
		this.fb6.Enabled = false;
		this.fb1.Text = txt.GetText(txt.ESCSTR);
		this.fb1.Click += new EventHandler(fb1_Click);
		this.HeadMenu.Text = txt.GetText(txt.HELP_PBRSTR);
		this.CreateBmButton(056, 107, var.bmbimglist.Images[031]
			, new System.EventHandler(this.bmbutton0_Click));
		this.CreateBmButton(251, 107, var.bmbimglist.Images[015]
			, new System.EventHandler(this.bmbutton1_Click));
		this.CreateBmButton(446, 107, var.bmbimglist.Images[027]
			, new System.EventHandler(this.bmbutton2_Click));
		this.CreateBmButton(641, 107, var.bmbimglist.Images[017]
			, new System.EventHandler(this.bmbutton3_Click));
		this.CreateBmButton(056, 199, var.bmbimglist.Images[022]
			, new System.EventHandler(this.bmbutton4_Click));
		this.CreateBmButton(251, 199, var.bmbimglist.Images[015]
			, new System.EventHandler(this.bmbutton5_Click));
		this.CreateBmButton(446, 199, var.bmbimglist.Images[016]
			, new System.EventHandler(this.bmbutton6_Click));
		this.CreateBmButton(641, 199, var.bmbimglist.Images[025]
			, new System.EventHandler(this.bmbutton7_Click));
		this.CreateBmButton(056, 291, var.bmbimglist.Images[032]
			, new System.EventHandler(this.bmbutton8_Click));
		this.CreateBmButton(446, 291, var.bmbimglist.Images[026]
			, new System.EventHandler(this.bmbutton9_Click));
		// Header captions at y = 73 sit above the red lines at y = 100, which in turn sit just
		// above the first button row at 107. Captions use the column x plus 51 (641 + 51 = 692).
		this.CreateLabel("l1", 14.0f, txt.RESISTANCESTR, 1, 107, 073);
		this.CreateLabel("l2", 14.0f, txt.GRAAFMETHODSTR, 1, 302, 073);
		this.CreateLabel("l3", 14.0f, txt.DCFAULTLOCSTR, 1, 497, 073);
		this.CreateLabel("l4", 14.0f, txt.ACFAULTLOCSTR, 1, 692, 073);
		this.CreateLabel("l4", 14.0f, txt.LOOPRESISTANCESTR, 1, 107, 163);
		this.CreateLabel("l5", 14.0f, txt.MASTERSTR, 1, 302, 163);
		this.CreateLabel("l6", 14.0f, txt.MURRAYSTR, 1, 497, 163);
		this.CreateLabel("l7", 14.0f, txt.CAPACBALANCESTR, 1, 692, 163);
		this.CreateLabel("l8", 14.0f, txt.INSULATION_STR, 1, 107, 255);
		this.CreateLabel("l9", 14.0f, txt.SLAVESTR, 1, 302, 255);
		this.CreateLabel("l11", 14.0f, txt.TRIPOINTSTR, 1, 497, 255);
		this.CreateLabel("l12", 14.0f, txt.KUPFMULLERSTR, 1, 692, 255);
		this.CreateLabel("l13", 14.0f, txt.RESDIFFERENCESTR, 1, 107, 347);
		this.CreateLabel("l14", 14.0f, txt.KUPFMULLERSTR, 1, 497, 347);
		// красные линии
		this.CreateRedLine(56, 100, 103);
		this.CreateRedLine(251, 100, 103);
		this.CreateRedLine(446, 100, 103);
		this.CreateRedLine(641, 100, 103);
	}
	// Быстрые кнопки
	private void fb1_Click(object sender, EventArgs e)
	{
		// блокируем таймер (таймаут)
		this.timer1.Dispose();
		// Setting DialogResult ends the modal display and returns Cancel to the code that opened
		// this menu.
		this.DialogResult = DialogResult.Cancel;
	}
	// сопротивление петли
	private void bmbutton0_Click(object sender, System.EventArgs e)
	{
		// HelpDisp takes only the page key, and ShowDialog blocks here until the page is closed;
		// td1 is then cleared.
		HelpDisp td1 = new HelpDisp("p_r_loop_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// графический метод
	private void bmbutton1_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("graaf_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// определение места КЗ
	private void bmbutton2_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("p_murr_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// баланс ёмкости
	private void bmbutton3_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("p_c_bal_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// сопротивление изоляции
	private void bmbutton4_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("p_iso_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// графический метод
	private void bmbutton5_Click(object sender, System.EventArgs e)
	{
		// Same key, graaf_hlp, and same image, 015, as bmbutton1, so two grid cells lead to one
		// page.
		HelpDisp td1 = new HelpDisp("graaf_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// измерение расстояния до КЗ
	private void bmbutton6_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("p_tripol_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	private void bmbutton7_Click(object sender, System.EventArgs e)
	{
		// The key p_ac_kupf_hlp differs from p_dc_kupf_hlp in bmbutton9, so these two buttons show
		// different pages.
		HelpDisp td1 = new HelpDisp("p_ac_kupf_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// разность сопротивлений
	private void bmbutton8_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("p_r_diff_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	private void bmbutton9_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("p_dc_kupf_hlp");
		td1.ShowDialog();
		td1 = null;
	}
}
}
