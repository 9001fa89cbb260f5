/*
 * Builds the reflectometer help menu: eight picture buttons and two text buttons, each wired to a
 * handler that opens a HelpDisp window for one help key, plus caption labels and red lines around
 * the grid. The constructor does all of the layout through CommonForm helpers. It uses inherited
 * fields (fb1 to fb6, HeadMenu, timer1), the shared txt strings and the var image list. Only fb1
 * is active, and it closes the menu with Cancel. Each help window is modal, so the menu takes no
 * further clicks until that window is closed.
 */
using System;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;

namespace DorroDor
{
// форма меню помощи по рефлектометру
public class HelpMenu4 : CommonForm
{
	/// <summary>
	/// The button columns sit at x = 56, 251, 446 and 641, each 195 apart, and the rows at y = 72
	/// and 164, 92 apart. The captions use the column x plus 51 (56 + 51 = 107), and the red lines
	/// reuse the column x values, so moving a column means changing all three sets together.
	/// </summary>
	public HelpMenu4() : base ()
	{
		// установка Name формы
		this.Name = "HelpMenu4";
		// установка FN-кнопок
		this.fb1.Enabled = true;
		// Only the escape key stays active, so fb2 to fb6 are disabled and get no handlers here.
		this.fb2.Enabled = false;
		this.fb3.Enabled = false;
		this.fb4.Enabled = false;
		this.fb5.Enabled = false;
		this.fb6.Enabled = false;
		this.fb1.Text = txt.GetText(txt.ESCSTR);
		this.fb1.Click += new EventHandler(fb1_Click);
		this.HeadMenu.Text = txt.GetText(txt.HELP_TDRSTR);
		this.CreateBmButton(056, 072, var.bmbimglist.Images[070]
			, new System.EventHandler(this.bmbutton0_Click));
		this.CreateBmButton(251, 072, var.bmbimglist.Images[068]
			, new System.EventHandler(this.bmbutton1_Click));
		this.CreateBmButton(446, 072, var.bmbimglist.Images[060]
			, new System.EventHandler(this.bmbutton2_Click));
		this.CreateBmButton(641, 072, var.bmbimglist.Images[058]
			, new System.EventHandler(this.bmbutton3_Click));
		this.CreateBmButton(056, 164, var.bmbimglist.Images[069]
			, new System.EventHandler(this.bmbutton4_Click));
		this.CreateBmButton(251, 164, var.bmbimglist.Images[066]
			, new System.EventHandler(this.bmbutton5_Click));
		this.CreateBmButton(446, 164, var.bmbimglist.Images[063]
			, new System.EventHandler(this.bmbutton6_Click));
		this.CreateBmButton(641, 164, var.bmbimglist.Images[067]
			, new System.EventHandler(this.bmbutton7_Click));
		// подпись кнопки 'phase velocity factor'
		this.CreateTxtButton("b0", txt.VPER2_PVFSTR, 251, 348, 103, 60
			, new EventHandler(this.b0_Click));
		// подпись кнопки 'типовые'
		this.CreateTxtButton("b1", txt.TYPICALSTR, 446, 348, 103, 60
			, new EventHandler(this.b1_Click));
		// Header captions at y = 40 sit above the first button row at y = 72, the caption rows at
		// 135 and 227 fall below each button row, and the label at (400, 309) heads the two text
		// buttons at y = 348.
		this.CreateLabel("l1", 14.0f, txt.SINGLEPAIRSTR, 1, 107, 040);
		this.CreateLabel("l2", 14.0f, txt.DOUBLEPAIRSTR, 1, 302, 040);
		this.CreateLabel("l3", 14.0f, txt.MEMORYSTR, 1, 497, 040);
		this.CreateLabel("l4", 14.0f, txt.AUTOMATICSTR, 1, 692, 040);
		this.CreateLabel("l4", 14.0f, txt.TDRL1_L2STR, 1, 107, 135);
		this.CreateLabel("l5", 14.0f, txt.TDRL1_L2STR, 1, 302, 135);
		this.CreateLabel("l6", 14.0f, txt.L1ANDMSTR, 1, 497, 135);
		this.CreateLabel("l7", 14.0f, txt.TDRL1AUTOSTR, 1, 692, 135);
		this.CreateLabel("l8", 14.0f, txt.TDRLONGTIMESTR, 1, 107, 227);
		this.CreateLabel("l9", 14.0f, txt.TDRXTALKSTR, 1, 302, 227);
		this.CreateLabel("l11", 14.0f, txt.L1MINUSMSTR, 1, 497, 227);
		this.CreateLabel("l12", 14.0f, txt.TDRXTALKAUTOSTR, 1, 692, 227);
		this.CreateLabel("l13", 14.0f, txt.OTHERSSTR, 1, 400, 309);
		// красные линии
		this.CreateRedLine(056, 65, 103);
		this.CreateRedLine(251, 65, 103);
		this.CreateRedLine(446, 65, 103);
		this.CreateRedLine(641, 65, 103);
		// 298 equals 446 + 103 − 251, so this line reaches from the b0 column to the far edge of
		// the 103-wide b1 button, while each header line above covers a single 103 width.
		this.CreateRedLine(251, 341, 298);
	}
	// Быстрые кнопки
	private void fb1_Click(object sender, EventArgs e)
	{
		// Disposing timer1 first stops its ticks once the menu is closing; setting DialogResult
		// then ends the modal display and returns Cancel to the caller.
		this.timer1.Dispose();
		this.DialogResult = DialogResult.Cancel;
	}
	// TDR L1-L2, возвраты м/у жилами пары
	private void bmbutton0_Click(object sender, System.EventArgs e)
	{
		// HelpDisp receives only the key of the help page, and ShowDialog blocks this handler
		// until that page is closed; afterwards the local reference is simply dropped.
		HelpDisp td1 = new HelpDisp("L1_L2_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// компенсац 2-ух жил, перекрестные помехи
	private void bmbutton1_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("comp_2p_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// компенсир возвратов в режиме "память"
	private void bmbutton2_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("comp_m_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// автоматическая селекция по номеру установленного кабеля
	private void bmbutton3_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("auto_config_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// measure wiring that is thousands of feet
	private void bmbutton4_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("long_time_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// перекрестные помехи
	private void bmbutton5_Click(object sender, System.EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("xtalk_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// TDR L1 минус память
	private void bmbutton6_Click(object sender, System.EventArgs e)
	{
		// Uses the same key as bmbutton2, so both buttons open the same help page.
		HelpDisp td1 = new HelpDisp("comp_m_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// выбор по имени/индексу установл кабеля
	private void bmbutton7_Click(object sender, System.EventArgs e)
	{
		// Uses the same key as bmbutton3, so these two picture buttons also lead to one page.
		HelpDisp td1 = new HelpDisp("auto_config_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// настройка фазовой скорости
	private void b0_Click(object sender, EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("pvf_hlp");
		td1.ShowDialog();
		td1 = null;
	}
	// выбор из типовых по номеру
	private void b1_Click(object sender, EventArgs e)
	{
		HelpDisp td1 = new HelpDisp("typical_1_hlp");
		td1.ShowDialog();
		td1 = null;
	}
}
}
