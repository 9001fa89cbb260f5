/*
 * Shows how noise margins change the computed up- and downstream bitrates, and lets the user edit
 * those margins. The constructor builds a down section, an up section or both from its side
 * argument. It picks how many margin columns to show from the automatic measurement type, wires
 * the matching buttons to edit handlers and calls SpeedReCalc. SpeedReCalc rewrites the shared
 * margin fields in AutoTestData.t for a while to compute bitrates at zero, default and current
 * margins, then restores them and publishes the current pair to AutoTestData.AutoResults. In doc
 * mode the filled table is written through AutomaticTest.docresline and the form is closed.
 */
using System;
using System.Windows.Forms;
namespace DorroDor
{
	internal class SpeedCalc : MeasForm
	{
		/// <summary>
		/// Current margins (mu0, mu1, mu2, md1, md2, md3) sit in the row labelled CURRENT1STR. The
		/// fields ending in d sit in the DEFAULTSTR row, and those ending in a sit in the
		/// ATTAINABLESTR row. md*, mard*, dim1 to dim3 and brdim1 belong to the down section; mu*,
		/// maru*, dim4 to dim6 and brdim2 belong to the up section. Fields of a section that is not
		/// built stay null.
		/// </summary>
		private Label mu0;

		private Label md1;

		private Label mu1;

		private Label md2;

		private Label mu2;

		private Label md3;

		private Label brl;

		private Label brupl;

		private Label brlerr;

		private Label bruplerr;

		private Label mu0d;

		private Label md1d;

		private Label mu1d;

		private Label md2d;

		private Label mu2d;

		private Label md3d;

		private Label brdl;

		private Label brdupl;

		private Label brdlerr;

		private Label brduplerr;

		private Label mu0a;

		private Label md1a;

		private Label mu1a;

		private Label md2a;

		private Label mu2a;

		private Label md3a;

		private Label bral;

		private Label braupl;

		private Label bralerr;

		private Label brauplerr;

		private Label mard1;

		private Label mard2;

		private Label mard3;

		private Label maru0;

		private Label maru1;

		private Label maru2;

		private Label dim1;

		private Label dim2;

		private Label dim3;

		private Label dim4;

		private Label dim5;

		private Label dim6;

		private Label brdim1;

		private Label brdim2;

		/// <summary>
		/// Always 1, 2 or 3. It sets how many margin columns per direction are shown and editable:
		/// 1 shows D1 and U0, 2 adds D2 and U1, and 3 adds D3 and U2.
		/// </summary>
		private int noisemargintype;

		/// <summary>
		/// Downstream bitrate computed with all six margins set to zero, shown in the attainable
		/// row.
		/// </summary>
		private long brda;

		/// <summary>
		/// Downstream bitrate computed with every margin at its default value, shown in the default
		/// row.
		/// </summary>
		private long brdd;

		/// <summary>
		/// Downstream bitrate at the current margins, also copied to AutoResults.bitratedown.
		/// </summary>
		private long brd;

		/// <summary>
		/// The three up fields mirror the down ones: zero margins, default margins and current
		/// margins, computed from the C-side inputs.
		/// </summary>
		private long brua;

		private long brud;

		private long bru;

		/// <summary>
		/// Gates building, filling and refreshing of the up section; onlydown does the same for the
		/// down section. Both are true when side is 3.
		/// </summary>
		private bool onlyup = false;

		private bool onlydown = false;

		/// <summary>
		/// side 1 builds only the up section, 2 only the down section and 3 both. Any other value
		/// builds neither, so every label field stays null and the flag checks skip all section
		/// work.
		/// </summary>
		public SpeedCalc(int side)
		{
			if (side == 1)
			{
				onlyup = true;
			}
			if (side == 2)
			{
				onlydown = true;
			}
			if (side == 3)
			{
				onlyup = true;
				onlydown = true;
			}
			var.measid = 111;
			base.Name = txt.GetText(txt.SPEEDSTR);
			HeadMenu.Text = txt.GetText(txt.SPEEDSTR);
			startstopButton.Visible = false;
			helpButton.Enabled = true;
			noisemargintype = 1;
			// Down labels are placed in columns at x 200, 330 and 460 for D1 to D3, 590 for
			// bitrate and 620 for the star marker. Rows sit at y 150, 180 and 210 for attainable,
			// default and current values. Margin columns start hidden and are revealed below
			// according to noisemargintype.
			if (onlydown)
			{
				mard1 = CreateLabel1("margin", 14f, txt.GetText(txt.MARGINSTR) + "D1", 2, 200, 100);
				dim1 = CreateLabel1("margin dim", 14f, "[" + txt.GetText(txt.DBSTR) + "]", 2, 200, 120);
				// The attainable margin text stays 0.00 and is never rewritten, matching the zero
				// margins SpeedReCalc uses for brda.
				md1a = CreateLabel1("margd1", 14f, " 0.00", 2, 200, 150);
				md1d = CreateLabel1("margd1", 14f, " z", 2, 200, 180);
				md1 = CreateLabel1("margd1", 14f, " u", 2, 200, 210);
				mard2 = CreateLabel1("margin", 14f, txt.GetText(txt.MARGINSTR) + "D2", 2, 330, 100);
				dim2 = CreateLabel1("margin dim", 14f, "[" + txt.GetText(txt.DBSTR) + "]", 2, 330, 120);
				md2a = CreateLabel1("margd2", 14f, " 0.00", 2, 330, 150);
				md2d = CreateLabel1("margd2", 14f, " 3", 2, 330, 180);
				md2 = CreateLabel1("margd2", 14f, " 3", 2, 330, 210);
				mard3 = CreateLabel1("margin", 14f, txt.GetText(txt.MARGINSTR) + "D3", 2, 460, 100);
				dim3 = CreateLabel1("margin dim", 14f, "[" + txt.GetText(txt.DBSTR) + "]", 2, 460, 120);
				md3a = CreateLabel1("margd3", 14f, " 0.00", 2, 460, 150);
				md3d = CreateLabel1("margd3", 14f, " s", 2, 460, 180);
				md3 = CreateLabel1("margd3", 14f, " d", 2, 460, 210);
				// The bitrate column is never hidden; its placeholder texts are replaced by
				// SpeedReCalc.
				CreateLabel1("br", 14f, txt.GetText(txt.BITRATESTR), 2, 590, 100);
				brdim1 = CreateLabel1("margin dim", 14f, "[" + txt.GetText(txt.KBITPROSECSTR) + "]", 2, 590, 120);
				bral = CreateLabel1("margud3", 14f, " a", 2, 590, 150);
				brdl = CreateLabel1("margud3", 14f, " s", 2, 590, 180);
				brl = CreateLabel1("margud3", 14f, " d", 2, 590, 210);
				// Star markers start as a single space and become * only when a required rate is
				// not reached.
				bralerr = CreateLabel1("baerr", 14f, " ", 2, 620, 150);
				brdlerr = CreateLabel1("bderr", 14f, " ", 2, 620, 180);
				brlerr = CreateLabel1("berr", 14f, " ", 2, 620, 210);
				CreateLabel1("margindown", 14f, txt.GetText(txt.DOWNSTR), 2, 100, 100);
				CreateLabel1("attai", 14f, txt.GetText(txt.ATTAINABLESTR), 2, 100, 150);
				CreateLabel1("def", 14f, txt.GetText(txt.DEFAULTSTR), 2, 100, 180);
				CreateLabel1("curr", 14f, txt.GetText(txt.CURRENT1STR), 2, 100, 210);
				mard1.Visible = false;
				dim1.Visible = false;
				md1a.Visible = false;
				md1d.Visible = false;
				md1.Visible = false;
				mard2.Visible = false;
				dim2.Visible = false;
				md2a.Visible = false;
				md2d.Visible = false;
				md2.Visible = false;
				mard3.Visible = false;
				dim3.Visible = false;
				md3a.Visible = false;
				md3d.Visible = false;
				md3.Visible = false;
			}
			// The up section uses the same columns as the down section, shifted to rows at y 250
			// to 360.
			if (onlyup)
			{
				maru0 = CreateLabel1("margin", 14f, txt.GetText(txt.MARGINSTR) + "U0", 2, 200, 250);
				dim4 = CreateLabel1("margin dim", 14f, "[" + txt.GetText(txt.DBSTR) + "]", 2, 200, 270);
				mu0a = CreateLabel1("margus0", 14f, " 0.00", 2, 200, 300);
				mu0d = CreateLabel1("margus0", 14f, " 1", 2, 200, 330);
				mu0 = CreateLabel1("margus0", 14f, " ", 2, 200, 360);
				maru1 = CreateLabel1("margin", 14f, txt.GetText(txt.MARGINSTR) + "U1", 2, 330, 250);
				dim5 = CreateLabel1("margin dim", 14f, "[" + txt.GetText(txt.DBSTR) + "]", 2, 330, 270);
				mu1a = CreateLabel1("margus0", 14f, " 0.00", 2, 330, 300);
				mu1d = CreateLabel1("margus0", 14f, " 1", 2, 330, 330);
				mu1 = CreateLabel1("margus1", 14f, " ", 2, 330, 360);
				maru2 = CreateLabel1("margin", 14f, txt.GetText(txt.MARGINSTR) + "U2", 2, 460, 250);
				dim6 = CreateLabel1("margin dim", 14f, "[" + txt.GetText(txt.DBSTR) + "]", 2, 460, 270);
				mu2a = CreateLabel1("margus2", 14f, " 0.00", 2, 460, 300);
				mu2d = CreateLabel1("margus2", 14f, " 6", 2, 460, 330);
				mu2 = CreateLabel1("margus2", 14f, " 7", 2, 460, 360);
				CreateLabel1("brup", 14f, txt.GetText(txt.BITRATESTR), 2, 590, 250);
				brdim2 = CreateLabel1("margin dim", 14f, "[" + txt.GetText(txt.KBITPROSECSTR) + "]", 2, 590, 270);
				braupl = CreateLabel1("margud3", 14f, " a", 2, 590, 300);
				brdupl = CreateLabel1("margud3", 14f, " s", 2, 590, 330);
				brupl = CreateLabel1("margud3", 14f, " d", 2, 590, 360);
				brauplerr = CreateLabel1("baerr", 14f, " ", 2, 620, 300);
				brduplerr = CreateLabel1("bderr", 14f, " ", 2, 620, 330);
				bruplerr = CreateLabel1("berr", 14f, " ", 2, 620, 360);
				CreateLabel1("marginup", 14f, txt.GetText(txt.UPSTR), 2, 100, 250);
				CreateLabel1("attai", 14f, txt.GetText(txt.ATTAINABLESTR), 2, 100, 300);
				CreateLabel1("def", 14f, txt.GetText(txt.DEFAULTSTR), 2, 100, 330);
				CreateLabel1("curr", 14f, txt.GetText(txt.CURRENT1STR), 2, 100, 360);
				maru0.Visible = false;
				dim4.Visible = false;
				mu0a.Visible = false;
				mu0d.Visible = false;
				mu0.Visible = false;
				maru1.Visible = false;
				dim5.Visible = false;
				mu1a.Visible = false;
				mu1d.Visible = false;
				mu1.Visible = false;
				maru2.Visible = false;
				dim6.Visible = false;
				mu2a.Visible = false;
				mu2d.Visible = false;
				mu2.Visible = false;
			}
			// Each listed case sets 3 or 2. The last group and any unlisted type fall through with
			// the default 1. For example, type 7 gives 2, showing D1, D2, U0 and U1.
			switch (AutoTestData.AutomaticSetup.AutoMeasType)
			{
			case 1:
			case 3:
			case 4:
			case 5:
			case 6:
				noisemargintype = 3;
				break;
			case 7:
			case 15:
				noisemargintype = 2;
				break;
			case 8:
			case 9:
			case 10:
				noisemargintype = 3;
				break;
			case 11:
			case 12:
			case 13:
			case 14:
			case 16:
			case 17:
				noisemargintype = 3;
				break;
			case 23:
			case 24:
			case 25:
			case 26:
			case 64:
			case 65:
			case 66:
			case 67:
				noisemargintype = 3;
				break;
			case 2:
			case 20:
				noisemargintype = 2;
				break;
			case 19:
			case 72:
			case 73:
			case 74:
			case 79:
				noisemargintype = 3;
				break;
			case 60:
			case 61:
			case 62:
			case 63:
			case 75:
			case 80:
				noisemargintype = 3;
				break;
			case 18:
			case 21:
			case 22:
			case 68:
			case 69:
			case 70:
			case 71:
			case 76:
			case 77:
			case 78:
				break;
			}
			// The three blocks are nested by threshold: type 3 runs all three, type 2 the last
			// two, and type 1 only the last. Each block shows its column, writes current and
			// default margins divided by 100 with two decimals (a stored 650 shows 6.50), and
			// wires the matching fb button to its edit handler.
			if (noisemargintype == 3)
			{
				if (onlydown)
				{
					md3.Text = ((float)AutoTestData.t.noisemarginds3 / 100f).ToString("0.00");
					SetLabelSize(md3);
					md3.Visible = true;
					md3.Text = ((float)AutoTestData.t.noisemarginds3 / 100f).ToString("0.00");
					md3d.Text = ((float)AutoTestData.t.noisemarginds3def / 100f).ToString("0.00");
					SetLabelSize(md3);
					SetLabelSize(md3d);
					mard3.Visible = true;
					dim3.Visible = true;
					md3a.Visible = true;
					md3d.Visible = true;
					md3.Visible = true;
					// fb3 becomes the editor for D3, fb6 for U2, fb2 and fb5 for D2 and U1, and
					// fb1 and fb4 for D1 and U0; buttons of hidden columns are not wired here.
					fb3.Text = txt.GetText(txt.MARGINSTR) + "D3";
					fb3.Click += new EventHandler(fb3_Click);
					fb3.Enabled = true;
				}
				if (onlyup)
				{
					mu2.Text = ((float)AutoTestData.t.noisemarginus2 / 100f).ToString("0.00");
					mu2d.Text = ((float)AutoTestData.t.noisemarginus2def / 100f).ToString("0.00");
					SetLabelSize(mu2);
					SetLabelSize(mu2d);
					maru2.Visible = true;
					dim6.Visible = true;
					mu2a.Visible = true;
					mu2d.Visible = true;
					mu2.Visible = true;
					fb6.Text = txt.GetText(txt.MARGINSTR) + "U2";
					fb6.Click += new EventHandler(fb6_Click);
					fb6.Enabled = true;
				}
			}
			if (noisemargintype == 2 || noisemargintype == 3)
			{
				if (onlydown)
				{
					md2.Text = ((float)AutoTestData.t.noisemarginds2 / 100f).ToString("0.00");
					md2d.Text = ((float)AutoTestData.t.noisemarginds2def / 100f).ToString("0.00");
					SetLabelSize(md2);
					SetLabelSize(md2d);
					mard2.Visible = true;
					dim2.Visible = true;
					md2a.Visible = true;
					md2d.Visible = true;
					md2.Visible = true;
					fb2.Text = txt.GetText(txt.MARGINSTR) + "D2";
					fb2.Click += new EventHandler(fb2_Click);
					fb2.Enabled = true;
				}
				if (onlyup)
				{
					mu1.Text = ((float)AutoTestData.t.noisemarginus1 / 100f).ToString("0.00");
					mu1d.Text = ((float)AutoTestData.t.noisemarginus1def / 100f).ToString("0.00");
					SetLabelSize(mu1);
					SetLabelSize(mu1d);
					maru1.Visible = true;
					dim5.Visible = true;
					mu1a.Visible = true;
					mu1d.Visible = true;
					mu1.Visible = true;
					fb5.Text = txt.GetText(txt.MARGINSTR) + "U1";
					fb5.Click += new EventHandler(fb5_Click);
					fb5.Enabled = true;
				}
			}
			// noisemargintype can only be 1, 2 or 3 at this point, so this block always runs.
			// SpeedReCalc is called only after every shown column is wired and then fills the
			// bitrate labels.
			if (noisemargintype == 1 || noisemargintype == 2 || noisemargintype == 3)
			{
				if (onlydown)
				{
					md1.Text = ((float)AutoTestData.t.noisemarginds1 / 100f).ToString("0.00");
					md1d.Text = ((float)AutoTestData.t.noisemarginds1def / 100f).ToString("0.00");
					SetLabelSize(md1);
					SetLabelSize(md1d);
					mard1.Visible = true;
					dim1.Visible = true;
					md1a.Visible = true;
					md1d.Visible = true;
					md1.Visible = true;
					fb1.Text = txt.GetText(txt.MARGINSTR) + "D1";
					fb1.Click += new EventHandler(fb1_Click);
					fb1.Enabled = true;
				}
				if (onlyup)
				{
					mu0.Text = ((float)AutoTestData.t.noisemarginus0 / 100f).ToString("0.00");
					mu0d.Text = ((float)AutoTestData.t.noisemarginus0def / 100f).ToString("0.00");
					SetLabelSize(mu0);
					SetLabelSize(mu0d);
					maru0.Visible = true;
					dim4.Visible = true;
					mu0a.Visible = true;
					mu0d.Visible = true;
					mu0.Visible = true;
					fb4.Text = txt.GetText(txt.MARGINSTR) + "U0";
					fb4.Click += new EventHandler(fb4_Click);
					fb4.Enabled = true;
				}
				SpeedReCalc();
			}
			// The form is shown and Application.DoEvents processes pending window messages before
			// docPrintSzkrin is called. The code then writes a six-column table: for down a header
			// row, a unit row and three value rows, then a blank line, then the same for up.
			if (AutoTestData.docmode)
			{
				var.measid = 111;
				Show();
				Application.DoEvents();
				docPrintSzkrin();
				AutoTestData.picidx++;
				AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
				AutomaticTest.docresline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
				AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
				string arg = "";
				string arg2 = "";
				string arg3 = "";
				string arg4 = "";
				string arg5 = "";
				string arg6 = "";
				arg = txt.GetText(txt.DOWNSTR);
				arg2 = txt.GetText(txt.MARGINSTR) + "D1";
				arg3 = txt.GetText(txt.MARGINSTR) + "D2";
				arg4 = txt.GetText(txt.MARGINSTR) + "D3";
				arg5 = txt.GetText(txt.BITRATESTR);
				arg6 = " ";
				AutomaticTest.docresline(arg, arg2, arg3, arg4, arg5, arg6);
				arg = " ";
				arg2 = "[" + txt.GetText(txt.DBSTR) + "]";
				arg3 = "[" + txt.GetText(txt.DBSTR) + "]";
				arg4 = "[" + txt.GetText(txt.DBSTR) + "]";
				arg5 = "[" + txt.GetText(txt.KBITPROSECSTR) + "]";
				arg6 = " ";
				AutomaticTest.docresline(arg, arg2, arg3, arg4, arg5, arg6);
				arg = txt.GetText(txt.ATTAINABLESTR);
				// A cell holds label text only when its column is shown for this noisemargintype.
				// In an unbuilt section every label is null, so RepText gives blank cells there.
				arg2 = RepText(md1a, true);
				arg3 = RepText(md2a, noisemargintype >= 2);
				arg4 = RepText(md3a, noisemargintype == 3);
				arg5 = RepText(bral, true);
				arg6 = RepText(bralerr, true);
				AutomaticTest.docresline(arg, arg2, arg3, arg4, arg5, arg6);
				arg = txt.GetText(txt.DEFAULTSTR);
				arg2 = RepText(md1d, true);
				arg3 = RepText(md2d, noisemargintype >= 2);
				arg4 = RepText(md3d, noisemargintype == 3);
				arg5 = RepText(brdl, true);
				arg6 = RepText(brdlerr, true);
				AutomaticTest.docresline(arg, arg2, arg3, arg4, arg5, arg6);
				arg = txt.GetText(txt.CURRENT1STR);
				arg2 = RepText(md1, true);
				arg3 = RepText(md2, noisemargintype >= 2);
				arg4 = RepText(md3, noisemargintype == 3);
				arg5 = RepText(brl, true);
				arg6 = RepText(brlerr, true);
				AutomaticTest.docresline(arg, arg2, arg3, arg4, arg5, arg6);
				AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
				arg = txt.GetText(txt.UPSTR);
				arg2 = txt.GetText(txt.MARGINSTR) + "U0";
				arg3 = txt.GetText(txt.MARGINSTR) + "U1";
				arg4 = txt.GetText(txt.MARGINSTR) + "U2";
				arg5 = txt.GetText(txt.BITRATESTR);
				arg6 = " ";
				AutomaticTest.docresline(arg, arg2, arg3, arg4, arg5, arg6);
				arg = " ";
				arg2 = "[" + txt.GetText(txt.DBSTR) + "]";
				arg3 = "[" + txt.GetText(txt.DBSTR) + "]";
				arg4 = "[" + txt.GetText(txt.DBSTR) + "]";
				arg5 = "[" + txt.GetText(txt.KBITPROSECSTR) + "]";
				arg6 = " ";
				AutomaticTest.docresline(arg, arg2, arg3, arg4, arg5, arg6);
				arg = txt.GetText(txt.ATTAINABLESTR);
				arg2 = RepText(mu0a, true);
				arg3 = RepText(mu1a, noisemargintype >= 2);
				arg4 = RepText(mu2a, noisemargintype == 3);
				arg5 = RepText(braupl, true);
				arg6 = RepText(brauplerr, true);
				AutomaticTest.docresline(arg, arg2, arg3, arg4, arg5, arg6);
				arg = txt.GetText(txt.DEFAULTSTR);
				arg2 = RepText(mu0d, true);
				arg3 = RepText(mu1d, noisemargintype >= 2);
				arg4 = RepText(mu2d, noisemargintype == 3);
				arg5 = RepText(brdupl, true);
				arg6 = RepText(brduplerr, true);
				AutomaticTest.docresline(arg, arg2, arg3, arg4, arg5, arg6);
				arg = txt.GetText(txt.CURRENT1STR);
				arg2 = RepText(mu0, true);
				arg3 = RepText(mu1, noisemargintype >= 2);
				arg4 = RepText(mu2, noisemargintype == 3);
				arg5 = RepText(brupl, true);
				arg6 = RepText(bruplerr, true);
				AutomaticTest.docresline(arg, arg2, arg3, arg4, arg5, arg6);
				AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
				// After the table is written, the form is closed and its labels disposed before
				// esc_Click runs. In doc mode the constructor therefore returns a closed form.
				Close();
				finishclass();
				esc_Click(null, null);
			}
		}
		/// <summary>
		/// Edits the D1 margin. The shared SimpleInputInt is zeroed first so it holds no value from
		/// an earlier dialog. On OK the value is cast to short and stored in noisemarginds1, which
		/// the labels show divided by 100, and SpeedReCalc then recomputes every bitrate. Cancel
		/// leaves the margin and labels unchanged.
		/// </summary>
		private void fb1_Click(object sender, EventArgs e)
		{
			@var.SimpleInputInt = 0;
			SimpleInput simpleInput = new SimpleInput(txt.GetText(txt.MARGINSTR) + "D1 " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.MARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2);
			simpleInput.ShowDialog();
			if (simpleInput.DialogResult == DialogResult.OK)
			{
				AutoTestData.t.noisemarginds1 = (short)@var.SimpleInputInt;
				SpeedReCalc();
			}
			simpleInput = null;
		}
		/// <summary>
		/// Same flow as fb1_Click, writing the D2 margin noisemarginds2.
		/// </summary>
		private void fb2_Click(object sender, EventArgs e)
		{
			@var.SimpleInputInt = 0;
			SimpleInput simpleInput = new SimpleInput(txt.GetText(txt.MARGINSTR) + "D2 " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.MARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2);
			simpleInput.ShowDialog();
			if (simpleInput.DialogResult == DialogResult.OK)
			{
				AutoTestData.t.noisemarginds2 = (short)@var.SimpleInputInt;
				SpeedReCalc();
			}
			simpleInput = null;
		}
		/// <summary>
		/// Same flow as fb1_Click, writing the D3 margin noisemarginds3.
		/// </summary>
		private void fb3_Click(object sender, EventArgs e)
		{
			@var.SimpleInputInt = 0;
			SimpleInput simpleInput = new SimpleInput(txt.GetText(txt.MARGINSTR) + "D3 " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.MARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2);
			simpleInput.ShowDialog();
			if (simpleInput.DialogResult == DialogResult.OK)
			{
				AutoTestData.t.noisemarginds3 = (short)@var.SimpleInputInt;
				SpeedReCalc();
			}
			simpleInput = null;
		}
		/// <summary>
		/// Same flow as fb1_Click, writing the U0 margin noisemarginus0.
		/// </summary>
		private void fb4_Click(object sender, EventArgs e)
		{
			@var.SimpleInputInt = 0;
			SimpleInput simpleInput = new SimpleInput(txt.GetText(txt.MARGINSTR) + "U0 " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.MARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2);
			simpleInput.ShowDialog();
			if (simpleInput.DialogResult == DialogResult.OK)
			{
				AutoTestData.t.noisemarginus0 = (short)@var.SimpleInputInt;
				SpeedReCalc();
			}
			simpleInput = null;
		}
		/// <summary>
		/// Same flow as fb1_Click, writing the U1 margin noisemarginus1.
		/// </summary>
		private void fb5_Click(object sender, EventArgs e)
		{
			@var.SimpleInputInt = 0;
			SimpleInput simpleInput = new SimpleInput(txt.GetText(txt.MARGINSTR) + "U1 " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.MARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2);
			simpleInput.ShowDialog();
			if (simpleInput.DialogResult == DialogResult.OK)
			{
				AutoTestData.t.noisemarginus1 = (short)@var.SimpleInputInt;
				SpeedReCalc();
			}
			simpleInput = null;
		}
		/// <summary>
		/// Same flow as fb1_Click, writing the U2 margin noisemarginus2.
		/// </summary>
		private void fb6_Click(object sender, EventArgs e)
		{
			@var.SimpleInputInt = 0;
			SimpleInput simpleInput = new SimpleInput(txt.GetText(txt.MARGINSTR) + "U2 " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.MARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2);
			simpleInput.ShowDialog();
			if (simpleInput.DialogResult == DialogResult.OK)
			{
				AutoTestData.t.noisemarginus2 = (short)@var.SimpleInputInt;
				SpeedReCalc();
			}
			simpleInput = null;
		}
		/// <summary>
		/// Computes three bitrate pairs from the same measured results in AutoResults, changing
		/// only the shared margins in AutoTestData.t between calls to snbitrateresultvdsl. The bool
		/// argument selects up (true, with the C-side SN and noise inputs) or down (false, with the
		/// R-side inputs).
		/// </summary>
		public void SpeedReCalc()
		{
			// The current margins are saved first because the next two steps overwrite the shared
			// fields. They are put back before the last pair is computed.
			short noisemarginds = AutoTestData.t.noisemarginds1;
			short noisemarginds2 = AutoTestData.t.noisemarginds2;
			short noisemarginds3 = AutoTestData.t.noisemarginds3;
			short noisemarginus = AutoTestData.t.noisemarginus0;
			short noisemarginus2 = AutoTestData.t.noisemarginus1;
			short noisemarginus3 = AutoTestData.t.noisemarginus2;
			// With every margin at zero, the results become the attainable pair brua and brda.
			AutoTestData.t.noisemarginds1 = 0;
			AutoTestData.t.noisemarginds2 = 0;
			AutoTestData.t.noisemarginds3 = 0;
			AutoTestData.t.noisemarginus0 = 0;
			AutoTestData.t.noisemarginus1 = 0;
			AutoTestData.t.noisemarginus2 = 0;
			brua = AutomaticTest.snbitrateresultvdsl(AutoTestData.AutoResults.ARSN_atC, AutoTestData.AutoResults.ARSNb_atC, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atC, true);
			brda = AutomaticTest.snbitrateresultvdsl(AutoTestData.AutoResults.ARSN_atR, AutoTestData.AutoResults.ARSNb_atR, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atR, false);
			// SNEval runs after each pair, with the margins then in place in AutoTestData.t.
			AutomaticTest.SNEval();
			// Default margins give the pair brud and brdd.
			AutoTestData.t.noisemarginds1 = AutoTestData.t.noisemarginds1def;
			AutoTestData.t.noisemarginds2 = AutoTestData.t.noisemarginds2def;
			AutoTestData.t.noisemarginds3 = AutoTestData.t.noisemarginds3def;
			AutoTestData.t.noisemarginus0 = AutoTestData.t.noisemarginus0def;
			AutoTestData.t.noisemarginus1 = AutoTestData.t.noisemarginus1def;
			AutoTestData.t.noisemarginus2 = AutoTestData.t.noisemarginus2def;
			brud = AutomaticTest.snbitrateresultvdsl(AutoTestData.AutoResults.ARSN_atC, AutoTestData.AutoResults.ARSNb_atC, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atC, true);
			brdd = AutomaticTest.snbitrateresultvdsl(AutoTestData.AutoResults.ARSN_atR, AutoTestData.AutoResults.ARSNb_atR, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atR, false);
			AutomaticTest.SNEval();
			// Restoring must come before this pair. Otherwise the current bitrates, and the values
			// published to AutoResults, would reflect default margins and the user's edits would
			// be lost from the shared fields.
			AutoTestData.t.noisemarginds1 = noisemarginds;
			AutoTestData.t.noisemarginds2 = noisemarginds2;
			AutoTestData.t.noisemarginds3 = noisemarginds3;
			AutoTestData.t.noisemarginus0 = noisemarginus;
			AutoTestData.t.noisemarginus1 = noisemarginus2;
			AutoTestData.t.noisemarginus2 = noisemarginus3;
			bru = AutomaticTest.snbitrateresultvdsl(AutoTestData.AutoResults.ARSN_atC, AutoTestData.AutoResults.ARSNb_atC, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atC, true);
			brd = AutomaticTest.snbitrateresultvdsl(AutoTestData.AutoResults.ARSN_atR, AutoTestData.AutoResults.ARSNb_atR, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atR, false);
			// Only the current-margin pair is published; the bitrate labels below read bitratedown
			// and bitrateup back from AutoResults.
			AutoTestData.AutoResults.bitrateup = bru;
			AutoTestData.AutoResults.bitratedown = brd;
			AutomaticTest.SNEval();
			// This refresh mirrors the constructor's nested column blocks but adds no Click
			// handlers, so repeated calls from the edit buttons do not stack handlers.
			if (noisemargintype == 3)
			{
				if (onlydown)
				{
					md3.Text = ((float)AutoTestData.t.noisemarginds3 / 100f).ToString("0.00");
					md3d.Text = ((float)AutoTestData.t.noisemarginds3def / 100f).ToString("0.00");
					SetLabelSize(md3);
					SetLabelSize(md3d);
					mard3.Visible = true;
					dim3.Visible = true;
					md3a.Visible = true;
					md3d.Visible = true;
					md3.Visible = true;
				}
				if (onlyup)
				{
					mu2.Text = ((float)AutoTestData.t.noisemarginus2 / 100f).ToString("0.00");
					mu2d.Text = ((float)AutoTestData.t.noisemarginus2def / 100f).ToString("0.00");
					SetLabelSize(mu2);
					SetLabelSize(mu2d);
					maru2.Visible = true;
					dim6.Visible = true;
					mu2a.Visible = true;
					mu2d.Visible = true;
					mu2.Visible = true;
				}
			}
			if (noisemargintype == 2 || noisemargintype == 3)
			{
				if (onlydown)
				{
					md2.Text = ((float)AutoTestData.t.noisemarginds2 / 100f).ToString("0.00");
					md2d.Text = ((float)AutoTestData.t.noisemarginds2def / 100f).ToString("0.00");
					SetLabelSize(md2);
					SetLabelSize(md2d);
					mard2.Visible = true;
					dim2.Visible = true;
					md2a.Visible = true;
					md2d.Visible = true;
					md2.Visible = true;
				}
				if (onlyup)
				{
					mu1.Text = ((float)AutoTestData.t.noisemarginus1 / 100f).ToString("0.00");
					mu1d.Text = ((float)AutoTestData.t.noisemarginus1def / 100f).ToString("0.00");
					SetLabelSize(mu1);
					SetLabelSize(mu1d);
					maru1.Visible = true;
					dim5.Visible = true;
					mu1a.Visible = true;
					mu1d.Visible = true;
					mu1.Visible = true;
				}
			}
			if (noisemargintype == 1 || noisemargintype == 2 || noisemargintype == 3)
			{
				if (onlydown)
				{
					md1.Text = ((float)AutoTestData.t.noisemarginds1 / 100f).ToString("0.00");
					md1d.Text = ((float)AutoTestData.t.noisemarginds1def / 100f).ToString("0.00");
					SetLabelSize(md1);
					SetLabelSize(md1d);
					mard1.Visible = true;
					dim1.Visible = true;
					md1a.Visible = true;
					md1d.Visible = true;
					md1.Visible = true;
				}
				if (onlyup)
				{
					mu0.Text = ((float)AutoTestData.t.noisemarginus0 / 100f).ToString("0.00");
					mu0d.Text = ((float)AutoTestData.t.noisemarginus0def / 100f).ToString("0.00");
					SetLabelSize(mu0);
					SetLabelSize(mu0d);
					maru0.Visible = true;
					dim4.Visible = true;
					mu0a.Visible = true;
					mu0d.Visible = true;
					mu0.Visible = true;
				}
			}
			// Stars are cleared first and then set wherever the required down rate exceeds a
			// computed rate. For example, RateDownVal 50000 with brd 42000, brda 61000 and brdd
			// 55000 marks only the current row.
			if (onlydown)
			{
				brl.Text = AutoTestData.AutoResults.bitratedown.ToString();
				bral.Text = brda.ToString();
				brdl.Text = brdd.ToString();
				SetLabelSize(brl);
				SetLabelSize(bral);
				SetLabelSize(brdl);
				brlerr.Text = " ";
				bralerr.Text = " ";
				brdlerr.Text = " ";
				if (AutoTestData.AutomaticSetup.RateDownVal > brd)
				{
					brlerr.Text = "*";
				}
				if (AutoTestData.AutomaticSetup.RateDownVal > brda)
				{
					bralerr.Text = "*";
				}
				if (AutoTestData.AutomaticSetup.RateDownVal > brdd)
				{
					brdlerr.Text = "*";
				}
				SetLabelSize(brlerr);
				SetLabelSize(bralerr);
				SetLabelSize(brdlerr);
			}
			if (onlyup)
			{
				brupl.Text = AutoTestData.AutoResults.bitrateup.ToString();
				braupl.Text = brua.ToString();
				brdupl.Text = brud.ToString();
				SetLabelSize(brupl);
				SetLabelSize(braupl);
				SetLabelSize(brdupl);
				bruplerr.Text = " ";
				brauplerr.Text = " ";
				brduplerr.Text = " ";
				// RateUpVal is cast to long before each comparison against the long bitrates.
				if ((long)AutoTestData.AutomaticSetup.RateUpVal > bru)
				{
					bruplerr.Text = "*";
				}
				if ((long)AutoTestData.AutomaticSetup.RateUpVal > brua)
				{
					brauplerr.Text = "*";
				}
				if ((long)AutoTestData.AutomaticSetup.RateUpVal > brud)
				{
					brduplerr.Text = "*";
				}
				SetLabelSize(bruplerr);
				SetLabelSize(brauplerr);
				SetLabelSize(brduplerr);
			}
		}
		/// <summary>
		/// Disposes every label field. Labels of a section the constructor did not build are
		/// skipped.
		/// </summary>
		private void finishclass()
		{
			DisposeLabel(mu0);
			DisposeLabel(md1);
			DisposeLabel(mu1);
			DisposeLabel(md2);
			DisposeLabel(mu2);
			DisposeLabel(md3);
			DisposeLabel(brl);
			DisposeLabel(brupl);
			DisposeLabel(brlerr);
			DisposeLabel(bruplerr);
			DisposeLabel(mu0d);
			DisposeLabel(md1d);
			DisposeLabel(mu1d);
			DisposeLabel(md2d);
			DisposeLabel(mu2d);
			DisposeLabel(md3d);
			DisposeLabel(brdl);
			DisposeLabel(brdupl);
			DisposeLabel(brdlerr);
			DisposeLabel(brduplerr);
			DisposeLabel(mu0a);
			DisposeLabel(md1a);
			DisposeLabel(mu1a);
			DisposeLabel(md2a);
			DisposeLabel(mu2a);
			DisposeLabel(md3a);
			DisposeLabel(bral);
			DisposeLabel(braupl);
			DisposeLabel(bralerr);
			DisposeLabel(brauplerr);
			DisposeLabel(mard1);
			DisposeLabel(mard2);
			DisposeLabel(mard3);
			DisposeLabel(maru0);
			DisposeLabel(maru1);
			DisposeLabel(maru2);
			DisposeLabel(dim1);
			DisposeLabel(dim2);
			DisposeLabel(dim3);
			DisposeLabel(dim4);
			DisposeLabel(dim5);
			DisposeLabel(dim6);
			DisposeLabel(brdim1);
			DisposeLabel(brdim2);
		}
		/// <summary>
		/// The null check is needed because labels of an unbuilt section are never created.
		/// </summary>
		private static void DisposeLabel(Label l)
		{
			if (l != null)
			{
				l.Dispose();
			}
		}
		/// <summary>
		/// Returns a single space, like the other blank cells in docresline rows, when the label is
		/// null or its column is not shown.
		/// </summary>
		private static string RepText(Label l, bool shown)
		{
			return (l != null && shown) ? l.Text : " ";
		}
	}
}
