/*
 * Builds a help menu of fourteen picture buttons laid out in a four-column grid, with caption
 * labels and red lines. Each button opens a HelpDisp window for one help key. The constructor
 * places everything through CommonForm helpers, using the shared txt strings and the var image
 * list. fb1 is the only active function key and closes the menu with Cancel. Help windows are
 * modal, so each handler returns only after its window is closed.
 */
using System;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;

namespace DorroDor
{
// форма меню помощи
public class HelpMenu5 : CommonForm
{
	/// <summary>
	/// Rows sit at y = 72, 164, 256 and 348, each 92 lower than the last. The third row has no
	/// button at x = 641 and the fourth none at x = 251, so the grid fills 14 of its 16 cells.
	/// </summary>
	public HelpMenu5() : base ()
	{
		// установка Name формы
		this.Name = "HelpMenu5";
		// установка FN-кнопок
		this.fb1.Enabled = true;
		// fb2 to fb6 are switched off and get no click handlers, leaving escape as the only
		// function key.
		this.fb2.Enabled = false;
		this.fb3.Enabled = false;
		this.fb4.Enabled = false;
		this.fb5.Enabled = false;
		this.fb6.Enabled = false;
		this.fb1.Text = txt.GetText(txt.ESCSTR);
		this.fb1.Click += new EventHandler(fb1_Click);
		this.HeadMenu.Text = txt.GetText(txt.HELP_ABRSTR);
		this.CreateBmButton(56, 072, var.bmbimglist.Images[031]
			, new System.EventHandler(this.bmbutton0_Click));
		this.CreateBmButton(251, 072, var.bmbimglist.Images[019]
			, new System.EventHandler(this.bmbutton1_Click));
		this.CreateBmButton(446, 072, var.bmbimglist.Images[027]
			, new System.EventHandler(this.bmbutton2_Click));
		this.CreateBmButton(641, 072, var.bmbimglist.Images[024]
			, new System.EventHandler(this.bmbutton3_Click));
		this.CreateBmButton(056, 164, var.bmbimglist.Images[030]
			, new System.EventHandler(this.bmbutton4_Click));
		this.CreateBmButton(251, 164, var.bmbimglist.Images[018]
			, new System.EventHandler(this.bmbutton5_Click));
		this.CreateBmButton(446, 164, var.bmbimglist.Images[016]
			, new System.EventHandler(this.bmbutton6_Click));
		this.CreateBmButton(641, 164, var.bmbimglist.Images[025]
			, new System.EventHandler(this.bmbutton7_Click));
		this.CreateBmButton(056, 256, var.bmbimglist.Images[022]
			, new System.EventHandler(this.bmbutton8_Click));
		this.CreateBmButton(251, 256, var.bmbimglist.Images[017]
			, new System.EventHandler(this.bmbutton9_Click));
		this.CreateBmButton(446, 256, var.bmbimglist.Images[026]
			, new System.EventHandler(this.bmbutton10_Click));
		this.CreateBmButton(056, 348, var.bmbimglist.Images[032]
			, new System.EventHandler(this.bmbutton11_Click));
		this.CreateBmButton(446, 348, var.bmbimglist.Images[026]
			, new System.EventHandler(this.bmbutton12_Click));
		this.CreateBmButton(641, 348, var.bmbimglist.Images[033]
			, new System.EventHandler(this.bmbutton13_Click));
		// Captions sit at the column x plus 51 and at y = 40, 130, 222, 314 and 406, above and
		// between the button rows. The bottom caption row skips x = 302, matching the empty cell
		// at x = 251 in the last button row.
		this.CreateLabel("l1", 14.0f, txt.RESISTANCESTR, 1, 107, 40);
		this.CreateLabel("l2", 14.0f, txt.CAPACITANCESTR, 1, 302, 40);
		this.CreateLabel("l3", 14.0f, txt.DCFAULTLOCSTR, 1, 497, 40);
		this.CreateLabel("l4", 14.0f, txt.ACFAULTLOCSTR, 1, 692, 40);
		this.CreateLabel("l4", 14.0f, txt.TWOWIRESTR, 1, 107, 130);
		this.CreateLabel("l5", 14.0f, txt.TWOWIRESTR, 1, 302, 130);
		this.CreateLabel("l6", 14.0f, txt.MURRAYSTR, 1, 497, 130);
		this.CreateLabel("l7", 14.0f, txt.INTERRUPTIONSTR, 1, 692, 130);
		this.CreateLabel("l8", 14.0f, txt.TWOWIREANDGNDSTR, 1, 107, 222);
		this.CreateLabel("l9", 14.0f, txt.TWOWIREANDGNDSTR, 1, 302, 222);
		this.CreateLabel("l11", 14.0f, txt.TRIPOINTSTR, 1, 497, 222);
		this.CreateLabel("l12", 14.0f, txt.REPEATEDKUPFMULLERSTR, 1, 692, 222);
		this.CreateLabel("l13", 14.0f, txt.INSULATION_STR, 1, 107, 314);
		this.CreateLabel("l14", 14.0f, txt.CAPACBALANCESTR, 1, 302, 314);
		this.CreateLabel("l15", 14.0f, txt.KUPFMULLERSTR, 1, 497, 314);
		this.CreateLabel("l16", 14.0f, txt.AC_DCSTR, 1, 692, 315);
		this.CreateLabel("l16", 14.0f, txt.RESDIFFERENCESTR, 1, 107, 406);
		this.CreateLabel("l17", 14.0f, txt.REPEATEDKUPFMULLERSTR, 1, 497, 406);
		this.CreateLabel("l18", 14.0f, txt.VOLTAGESSTR, 1, 692, 406);
		// красные линии
		this.CreateRedLine(56, 65, 103);
		this.CreateRedLine(251, 65, 103);
		this.CreateRedLine(446, 65, 103);
		this.CreateRedLine(641, 65, 103);
		// This line starts at y = 340, just above the button at (641, 348) in the last row, rather
		// than at the header height of 65.
		this.CreateRedLine(641, 340, 103);
	}
	// Быстрые кнопки
	private void fb1_Click(object sender, EventArgs e)
	{
		// блокируем таймер (таймаут)
		this.timer1.Dispose();
		// Setting DialogResult ends the modal display and hands Cancel back to whoever opened the
		// menu.
		this.DialogResult = DialogResult.Cancel;
	}
	// сопротивление 2-ух проводов
	private void bmbutton0_Click(object sender, System.EventArgs e)
	{
		// Each handler builds a HelpDisp for one key and waits in ShowDialog until it closes.
		// Clearing td1 only drops the local reference.
		HelpDisp td1 = new HelpDisp("a_r_2w_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// ёмкость 2-ух проводов
	private void bmbutton1_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("a_c_2w_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// определение места КЗ
	private void bmbutton2_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("a_murr_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// измерение расстояния до места обрыва
	private void bmbutton3_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("a_interrupt_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// сопротивление 2-ух проводов и экрана
	private void bmbutton4_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("a_r_2wg_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// ёмкость 2-ух проводов и экрана
	private void bmbutton5_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("a_c_2wg_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	private void bmbutton6_Click(object sender, System.EventArgs e)
	{
		// Handler for the button at (446, 164), the third column of the second row; like the
		// others, it only shows one help page.
		HelpDisp td1 = new HelpDisp("a_tripol_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	private void bmbutton7_Click(object sender, System.EventArgs e)
	{
		// The key ac_repkup_hlp differs from dc_repkup_hlp in bmbutton12, so these two buttons
		// show different pages.
		HelpDisp td1 = new HelpDisp("ac_repkup_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// сопротивление изоляции
	private void bmbutton8_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("a_iso_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// баланс ёмкости
	private void bmbutton9_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("a_c_bal_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// метод Купфмюллера
	private void bmbutton10_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("a_kupf_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// разность сопротивлений
	private void bmbutton11_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("a_r_diff_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	private void bmbutton12_Click(object sender, System.EventArgs e)
	{
		// Handler for the button at (446, 348) in the last row.
		HelpDisp td1 = new HelpDisp("dc_repkup_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// измерение разности потенциалов
	private void bmbutton13_Click(object sender, System.EventArgs e)
	{
		// Handler for the button at (641, 348), the cell that the lower red line sits above.
		HelpDisp td1 = new HelpDisp("a_volt_hlp");
		td1.ShowDialog();
		td1 = null;
	}
}
}
