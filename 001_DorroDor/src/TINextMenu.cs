/*
 * Shows a grid of text buttons for choosing a system. Each button handler stores its code in the
 * public field system, disposes timer1 and closes with DialogResult.Cancel. fb1 (Esc) also returns
 * Cancel but leaves system unchanged, so the dialog result cannot tell a choice from Esc; only
 * system can. The middle and right columns map to codes 1 to 17, the two lower left buttons to 18
 * and 19, and the upper left ones to 264 to 269.
 */
using System;
using System.Windows.Forms;

namespace DorroDor;

internal class TINextMenu : CommonForm
{
	/// <summary>
	/// Stays 0 unless a button handler runs, so 0 after ShowDialog means nothing was chosen.
	/// </summary>
	public short system;

	public TINextMenu()
	{
		this.Name = "TINextMenu";
		HeadMenu.Text = txt.GetText(txt.SYSTEMSSTR);
		fb1.Enabled = true;
		fb2.Enabled = false;
		fb3.Enabled = false;
		fb4.Enabled = false;
		fb5.Enabled = false;
		fb6.Enabled = false;
		fb1.Text = txt.GetText(txt.ESCSTR);
		fb1.Click += fb1_Click;
		// Control names and handler names do not match here. The control named b0 calls b18_Click,
		// so the code comes from the handler, not the control name.
		CreateTxtButton("b0", txt.ITVDSL35STR, 92, 75, 148, 32, b18_Click);
		CreateTxtButton("b1", txt.ITVDSL17STR, 92, 110, 148, 32, b19_Click);
		CreateTxtButton("b2", txt.ITVDSL8STR, 92, 145, 148, 32, b20_Click);
		CreateTxtButton("b3", txt.ADSL2PLUSSTR, 92, 215, 148, 32, b21_Click);
		CreateTxtButton("b4", txt.ADSLSTR, 92, 250, 148, 32, b22_Click);
		CreateTxtButton("b5", txt.HDSL_2B1QSTR, 92, 320, 148, 32, b23_Click);
		CreateTxtButton("b5", txt.HDSL_CAPSTR, 92, 355, 148, 32, b24_Click);
		// In the middle column, handlers b1 to b10 give codes 1 to 10 from top to bottom, with
		// rows 35 pixels apart starting at y 75.
		CreateTxtButton("b6", txt.KBPS256STR, 329, 75, 148, 32, b1_Click);
		CreateTxtButton("b7", txt.KBPS384STR, 329, 110, 148, 32, b2_Click);
		CreateTxtButton("b8", txt.KBPS512STR, 329, 145, 148, 32, b3_Click);
		CreateTxtButton("b9", txt.KBPS768STR, 329, 180, 148, 32, b4_Click);
		CreateTxtButton("b10", txt.KBPS1024STR, 329, 215, 148, 32, b5_Click);
		CreateTxtButton("b11", txt.KBPS1280STR, 329, 250, 148, 32, b6_Click);
		CreateTxtButton("b12", txt.KBPS1536STR, 329, 285, 148, 32, b7_Click);
		CreateTxtButton("b13", txt.KBPS2048STR, 329, 320, 148, 32, b8_Click);
		CreateTxtButton("b14", txt.KBPS2304STR, 329, 355, 148, 32, b9_Click);
		CreateTxtButton("b15", txt.KBPS3848STR, 329, 390, 148, 32, b10_Click);
		// The right column gives codes 11 to 17. A caption shown in both columns gives a different
		// code in each, for example the 768 caption gives 4 in the middle column and 11 here.
		CreateTxtButton("b16", txt.KBPS768STR, 567, 75, 148, 32, b11_Click);
		CreateTxtButton("b17", txt.KBPS1344STR, 567, 110, 148, 32, b12_Click);
		CreateTxtButton("b18", txt.KBPS1536STR, 567, 145, 148, 32, b13_Click);
		CreateTxtButton("b19", txt.KBPS2688STR, 567, 180, 148, 32, b14_Click);
		CreateTxtButton("b20", txt.KBPS3072STR, 567, 215, 148, 32, b15_Click);
		CreateTxtButton("b21", txt.KBPS3848STR, 567, 250, 148, 32, b16_Click);
		CreateTxtButton("b22", txt.KBPS5696STR, 567, 285, 148, 32, b17_Click);
		// Column headings at y 50 sit over the middle (x 359) and right (x 597) columns.
		CreateLabel("l5", 14f, txt.SHDSL_TC16STR, 0, 359, 50);
		CreateLabel("l6", 14f, txt.SHDSL_TC32STR, 0, 597, 50);
	}

	/// <summary>
	/// Leaves system unchanged, so a caller sees the value it had before.
	/// </summary>
	private void fb1_Click(object sender, EventArgs e)
	{
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b0_Click(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// For b1 to b17 the code equals the handler number.
	/// </summary>
	private void b1_Click(object sender, EventArgs e)
	{
		system = 1;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b2_Click(object sender, EventArgs e)
	{
		system = 2;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b3_Click(object sender, EventArgs e)
	{
		system = 3;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b4_Click(object sender, EventArgs e)
	{
		system = 4;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b5_Click(object sender, EventArgs e)
	{
		system = 5;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b6_Click(object sender, EventArgs e)
	{
		system = 6;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b7_Click(object sender, EventArgs e)
	{
		system = 7;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b8_Click(object sender, EventArgs e)
	{
		system = 8;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b9_Click(object sender, EventArgs e)
	{
		system = 9;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b10_Click(object sender, EventArgs e)
	{
		system = 10;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b11_Click(object sender, EventArgs e)
	{
		system = 11;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b12_Click(object sender, EventArgs e)
	{
		system = 12;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b13_Click(object sender, EventArgs e)
	{
		system = 13;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b14_Click(object sender, EventArgs e)
	{
		system = 14;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b15_Click(object sender, EventArgs e)
	{
		system = 15;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b16_Click(object sender, EventArgs e)
	{
		system = 16;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b17_Click(object sender, EventArgs e)
	{
		system = 17;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	/// <summary>
	/// b18 to b22 break that pattern: b18, b19 and b20 give 267, 266 and 264, and b21 and b22 give
	/// 268 and 269.
	/// </summary>
	private void b18_Click(object sender, EventArgs e)
	{
		system = 267;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b19_Click(object sender, EventArgs e)
	{
		system = 266;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b20_Click(object sender, EventArgs e)
	{
		system = 264;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b21_Click(object sender, EventArgs e)
	{
		system = 268;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b22_Click(object sender, EventArgs e)
	{
		system = 269;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	/// <summary>
	/// The two lower left buttons continue the numbering after 17, giving 18 and 19.
	/// </summary>
	private void b23_Click(object sender, EventArgs e)
	{
		system = 18;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}

	private void b24_Click(object sender, EventArgs e)
	{
		system = 19;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Cancel;
	}
}
