/*
 * Settings screen for a user-defined automatic test. It shows the rate, UPBO/DPBO, ESEL and MUS
 * values held in AutoTestData.AutomaticSetup, lets the function buttons edit them in place, and
 * draws the upstream and downstream frequency bands with their noise margins. The constructor
 * builds the controls, then a vmmode switch sets the rate-input limits and which controls are
 * editable. After that, AutoMeasSet rebuilds the band rows and button states, UPDPSet refreshes
 * the UPBO caption, and @var.dir_type decides whether the form is view only, resets the test
 * flags, or captures itself for a document and closes. Every edit writes straight into the shared
 * AutomaticSetup object, and SimpleInput dialogs pass their values through @var.SimpleInputInt.
 */
using Microsoft.WindowsCE.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
	/// <summary>
	/// Takes its function buttons fb1–fb6, startstopButton, escButton, HeadMenu and the label and
	/// picture helpers from MeasForm; closing always goes through esc_Click.
	/// </summary>
	internal class UDefMore : MeasForm
	{
		/// <summary>
		/// Button slots addressed by number. The constructor fills only slot 0, the Enter button,
		/// so AutoMeasSet null-checks every slot it recolours.
		/// </summary>
		private Button[] vdslsetb;

		/// <summary>
		/// Index used only while slot 0 is built.
		/// </summary>
		private byte i;

		private Label upbo = null;

		private Label rd = null;

		private Label ru = null;

		private Label dpbo = null;

		private Label esel = null;

		private Label mus = null;

		private PictureBox ud1 = null;

		private PictureBox ud2 = null;

		private PictureBox ud3 = null;

		private PictureBox ud4 = null;

		private PictureBox ud5 = null;

		/// <summary>
		/// Band name labels (the ...a labels) sit at x=440 and range labels (the ...b labels) at
		/// x=595, one row every 20 pixels from y=194.
		/// </summary>
		private Label us0a = null;

		private Label us0b = null;

		private Label us1a = null;

		private Label us1b = null;

		private Label us2a = null;

		private Label us2b = null;

		private Label ds1a = null;

		private Label ds1b = null;

		/// <summary>
		/// Placed on the same spot as ds1b; AutoMeasSet never fills it, and UDClear only hides it.
		/// </summary>
		private Label ds1xb = null;

		private Label ds2a = null;

		private Label ds2b = null;

		private Label ds3a = null;

		private Label ds3b = null;

		private Label marg = null;

		/// <summary>
		/// Noise margin values at x=650, one per band row, under the margin heading.
		/// </summary>
		private Label mu0 = null;

		private Label md1 = null;

		private Label mu1 = null;

		private Label md2 = null;

		private Label mu2 = null;

		private Label md3 = null;

		private Label fr = null;

		private Label psd = null;

		/// <summary>
		/// Band edges in kHz, computed by AutoMeasSet from the tone tables. They are meaningful
		/// only while the matching ...eb flag in AutomaticSetup is set.
		/// </summary>
		private int us0min;

		private int us0max;

		private int us1min;

		private int us1max;

		private int us2min;

		private int us2max;

		private int us3min;

		private int us3max;

		private int ds1min;

		private int ds1max;

		private int ds2min;

		private int ds2max;

		private int ds3min;

		private int ds3max;

		/// <summary>
		/// Bounds handed to SimpleInput when a rate is typed, chosen by vmmode in the constructor.
		/// They stay 0 for a vmmode that none of the cases lists.
		/// </summary>
		private int maxfr;

		private int minfr;

		/// <summary>
		/// Last value accepted from the rate input dialog.
		/// </summary>
		private int ratevalue;

		public UDefMore()
		{
			base.Name = "Set";
			base.HeadMenu.Text = txt.GetText(txt.USERDEFINED1STR) + " " + txt.GetText(txt.SETTINGSSTR);
			base.fb1.Text = txt.GetText(txt.RATEUPSTR);
			base.fb1.Click += new EventHandler(fb1_Click);
			base.fb1.Enabled = true;
			base.fb3.Text = txt.GetText(txt.RATE_DNSTR);
			base.fb3.Click += new EventHandler(fb3_Click);
			base.fb3.Enabled = true;
			base.fb4.Text = txt.GetText(txt.DPBOSTR);
			base.fb4.Click += new EventHandler(fb4_Click);
			base.fb4.Enabled = true;
			base.fb5.Text = txt.GetText(txt.ESELSTR);
			base.fb5.Click += new EventHandler(fb5_Click);
			base.fb5.Enabled = false;
			base.fb6.Text = txt.GetText(txt.MUSSTR);
			base.fb6.Click += new EventHandler(fb6_Click);
			base.fb6.Enabled = false;
			base.startstopButton.Visible = false;
			base.escButton.Visible = false;
			// UDClear in AutoMeasSet hides these rows, and only bands that exist in the tone
			// tables are shown again.
			us0a = CreateLabel1("us0a", 14f, txt.GetText(txt.US0STR) + "=", 2, 440, 194);
			ds1a = CreateLabel1("us0a", 14f, txt.GetText(txt.DS1STR) + "=", 2, 440, 214);
			us1a = CreateLabel1("us0a", 14f, txt.GetText(txt.US1STR) + "=", 2, 440, 234);
			ds2a = CreateLabel1("us0a", 14f, txt.GetText(txt.DS2STR) + "=", 2, 440, 254);
			us2a = CreateLabel1("us0a", 14f, txt.GetText(txt.US2STR) + "=", 2, 440, 274);
			ds3a = CreateLabel1("us0a", 14f, txt.GetText(txt.DS3STR) + "=", 2, 440, 294);
			us0b = CreateLabel1("us0b", 14f, " " + txt.GetText(txt.KHZSTR), 2, 595, 194);
			ds1b = CreateLabel1("ds1b", 14f, " " + txt.GetText(txt.KHZSTR), 2, 595, 214);
			ds1xb = CreateLabel1("ds1b", 14f, " " + txt.GetText(txt.KHZSTR), 2, 595, 214);
			us1b = CreateLabel1("us1b", 14f, " " + txt.GetText(txt.KHZSTR), 2, 595, 234);
			ds2b = CreateLabel1("ds2b", 14f, " " + txt.GetText(txt.KHZSTR), 2, 595, 254);
			us2b = CreateLabel1("us2b", 14f, " " + txt.GetText(txt.KHZSTR), 2, 595, 274);
			ds3b = CreateLabel1("ds3b", 14f, " " + txt.GetText(txt.KHZSTR), 2, 595, 294);
			marg = CreateLabel1("margin", 14f, txt.GetText(txt.MARGINSTR), 2, 660, 174);
			mu0 = CreateLabel1("margus0", 14f, " ", 2, 650, 194);
			md1 = CreateLabel1("margud1", 14f, " ", 2, 650, 214);
			mu1 = CreateLabel1("margus1", 14f, " ", 2, 650, 234);
			md2 = CreateLabel1("margud2", 14f, " ", 2, 650, 254);
			mu2 = CreateLabel1("margus2", 14f, " ", 2, 650, 274);
			md3 = CreateLabel1("margud3", 14f, " ", 2, 650, 294);
			// The five band diagrams share one position. AutoMeasSet shows one of them, chosen
			// first by AutoMeasType and then by vmmode.
			ud1 = CreatePicFromFile("pud1", "auto\\ds1_us1_ds2_us2.bmp", 383, 123);
			ud1.Visible = false;
			ud2 = CreatePicFromFile("pud2", "auto\\us0_ds1_us1_ds2.bmp", 383, 123);
			ud2.Visible = false;
			ud3 = CreatePicFromFile("pud3", "auto\\psd.bmp", 383, 123);
			ud3.Visible = false;
			ud4 = CreatePicFromFile("pud4", "auto\\fdd_annex_J.bmp", 383, 123);
			ud4.Visible = false;
			ud5 = CreatePicFromFile("pud5", "auto\\us0_ds1_us1_ds2_us2_ds3.bmp", 383, 123);
			ud5.Visible = false;
			psd = CreateLabel("psd", 14f, txt.PSDSTR, 0, 377, 100);
			psd.Visible = true;
			fr = CreateLabel("fr", 14f, txt.FRSTR, 0, 640, 150);
			fr.Visible = true;
			// Only slot 0 is created: the Enter button, which closes the form with OK through
			// enter_Click.
			vdslsetb = new Button[55];
			i = 0;
			vdslsetb[(int)i] = new Button();
			vdslsetb[(int)i].Name = "vdslsetb" + i.ToString();
			vdslsetb[(int)i].Size = new Size(97, 39);
			vdslsetb[(int)i].TabIndex = 6 + i;
			vdslsetb[(int)i].Font = new Font("Tahoma", 14f, FontStyle.Regular);
			base.Controls.Add(vdslsetb[(int)i]);
			vdslsetb[(int)i].Text = txt.GetText(txt.ENTERSTR);
			vdslsetb[(int)i].Location = new Point(671, 307);
			vdslsetb[(int)i].Click += new EventHandler(enter_Click);
			vdslsetb[(int)i].BackColor = Const.BUTTONCOLOR;
			// Value labels on row y=416. The two rate labels start visible; the others wait for
			// the mode checks below.
			rd = CreateLabel("msr", 16f, txt.AUTOSTR, 1, 334, 416);
			rd.Visible = true;
			ru = CreateLabel("msru", 16f, txt.AUTOSTR, 1, 70, 416);
			ru.Visible = true;
			mus = CreateLabel("msm", 16f, txt.AUTOSTR, 1, 730, 416);
			mus.Visible = false;
			esel = CreateLabel("mse", 16f, txt.AUTOSTR, 1, 598, 416);
			esel.Visible = false;
			upbo = CreateLabel("msu", 16f, txt.OFF_STR, 1, 202, 416);
			upbo.Visible = false;
			if (AutoTestData.AutomaticSetup.upbob)
			{
				upbo.Text = txt.GetText(txt.ON_STR);
			}
			else
			{
				upbo.Text = txt.GetText(txt.OFF_STR);
			}
			SetLabelSize(upbo);
			dpbo = CreateLabel("msd", 16f, txt.OFF_STR, 1, 466, 416);
			dpbo.Visible = false;
			// ESEL is shown with no decimals, so 40 becomes "40" followed by the dB text.
			esel.Text = AutoTestData.AutomaticSetup.eselvar.ToString("0") + txt.GetText(txt.DBSTR);
			SetLabelSize(esel);
			esel.Visible = false;
			// MUS is in force only when ESEL is non-zero. The same rule is repeated in the vmmode
			// cases and in fb5_Click.
			if (AutoTestData.AutomaticSetup.eselvar == 0)
			{
				AutoTestData.AutomaticSetup.musb = false;
			}
			else
			{
				AutoTestData.AutomaticSetup.musb = true;
			}
			// Format "00" pads to two digits but keeps the sign: -60 shows as "-60" and 5 as "05".
			mus.Text = AutoTestData.AutomaticSetup.musvar.ToString("00") + txt.GetText(txt.DBMPERHZSTR);
			mus.Visible = false;
			SetLabelSize(mus);
			ru.Text = AutoTestData.AutomaticSetup.RateUpVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
			SetLabelSize(ru);
			rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
			SetLabelSize(rd);
			// vmmode picks the rate bounds for the input dialog and which of UPBO, DPBO, ESEL and
			// MUS can be edited. A vmmode that is not listed keeps maxfr and minfr at 0 and leaves
			// the button states set above.
			int vmmode = AutoTestData.AutomaticSetup.vmmode;
			switch (vmmode)
			{
			case 1:
			case 2:
			case 3:
			case 14:
			case 33:
			case 34:
			case 35:
			case 101:
			case 102:
			case 103:
			case 114:
			case 133:
			case 134:
			case 135:
			case 230:
			case 231:
			case 232:
			case 233:
				// This group and case 15 are the only places where fb2 gets its UPBO caption and
				// click handler. Rates here may be 0–999999.
				maxfr = 999999;
				minfr = 0;
				base.fb2.Text = txt.GetText(txt.UPBOSTR);
				base.fb2.Click += new EventHandler(fb2_Click);
				base.fb2.Enabled = true;
				upbo.Visible = true;
				dpbo.Visible = true;
				// ESEL and MUS are editable only while DPBO is on, and MUS only when ESEL is above
				// 0.
				if (AutoTestData.AutomaticSetup.eselvar == 0)
				{
					AutoTestData.AutomaticSetup.musb = false;
				}
				else
				{
					AutoTestData.AutomaticSetup.musb = true;
				}
				mus.Text = AutoTestData.AutomaticSetup.musvar.ToString("00") + txt.GetText(txt.DBMPERHZSTR);
				mus.Visible = false;
				if (AutoTestData.AutomaticSetup.dpbob)
				{
					dpbo.Text = txt.GetText(txt.ON_STR);
					base.fb5.Enabled = true;
					esel.Visible = true;
					if (AutoTestData.AutomaticSetup.musb && AutoTestData.AutomaticSetup.eselvar > 0)
					{
						base.fb6.Enabled = true;
						mus.Visible = true;
					}
					else
					{
						base.fb6.Enabled = false;
						mus.Visible = false;
					}
				}
				else
				{
					dpbo.Text = txt.GetText(txt.OFF_STR);
					base.fb5.Enabled = false;
					base.fb6.Enabled = false;
					esel.Visible = false;
					mus.Visible = false;
				}
				break;
			case 15:
				// In this mode rates come from RateDownSetup rather than typed input, and they are
				// shown in Mbit/s once AutoMeasSet has run. The DPBO label stays hidden as set
				// above.
				maxfr = 212000000;
				minfr = 1500000;
				base.fb2.Text = txt.GetText(txt.UPBOSTR);
				base.fb2.Click += fb2_Click;
				base.fb2.Enabled = true;
				upbo.Visible = true;
				break;
			case 4:
			case 27:
			case 104:
			case 127:
			case 234:
				// These modes force DPBO off in the shared setup, so a stored "on" is cleared as
				// soon as this form opens.
				AutoTestData.AutomaticSetup.dpbob = false;
				dpbo.Text = txt.GetText(txt.OFF_STR);
				base.fb4.Enabled = false;
				base.fb5.Enabled = false;
				base.fb6.Enabled = false;
				esel.Visible = false;
				mus.Visible = false;
				dpbo.Visible = false;
				maxfr = 999999;
				minfr = 1;
				break;
			case 5:
			case 6:
			case 25:
			case 26:
			case 105:
			case 106:
			case 125:
			case 126:
			case 235:
			case 236:
				// Same DPBO, ESEL and MUS logic as the first group, but without UPBO, and rates
				// start at 1.
				dpbo.Visible = true;
				maxfr = 999999;
				minfr = 1;
				if (AutoTestData.AutomaticSetup.dpbob)
				{
					dpbo.Text = txt.GetText(txt.ON_STR);
					base.fb5.Enabled = true;
					esel.Visible = true;
					if (AutoTestData.AutomaticSetup.musb && AutoTestData.AutomaticSetup.eselvar > 0)
					{
						base.fb6.Enabled = true;
						mus.Visible = true;
					}
					else
					{
						base.fb6.Enabled = false;
						mus.Visible = false;
					}
				}
				else
				{
					dpbo.Text = txt.GetText(txt.OFF_STR);
					base.fb5.Enabled = false;
					base.fb6.Enabled = false;
					esel.Visible = false;
					mus.Visible = false;
				}
				break;
			case 7:
			case 8:
			case 10:
			case 107:
			case 108:
			case 237:
			case 238:
			case 239:
				// These modes hide every DPBO control and the margin heading, and limit rates to
				// 100–35300000.
				base.fb4.Enabled = false;
				base.fb5.Enabled = false;
				base.fb6.Enabled = false;
				esel.Visible = false;
				mus.Visible = false;
				dpbo.Visible = false;
				marg.Visible = false;
				maxfr = 35300000;
				minfr = 100;
				break;
			}
			// Must run after the switch. Its UDClear disables fb2 and hides the UPBO label, and it
			// then disables fb1 and hides the rate-up label, overriding the choices above. It
			// re-enables them only for the AutoMeasType values it lists.
			AutoMeasSet();
			// The rate-down label built earlier uses kbit/s. For vmmode 15, AutoMeasSet has just
			// reloaded RateDownVal from gfreqlistl, so the label is redrawn in Mbit/s.
			if (AutoTestData.AutomaticSetup.vmmode == 15)
			{
				rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.MBITPROSECSTR);
				SetLabelSize(rd);
			}
			// Re-reads upbob so the caption matches it; AutoMeasSet forces upbob off for
			// AutoMeasType 20.
			UPDPSet();
			// Case 0 disables every function button, so nothing can be edited. Case 1 prepares a
			// fresh run. Case 2 captures the screen for a document and closes at once.
			switch (@var.dir_type)
			{
			case 0:
				AutoTestData.docmode = false;
				base.fb1.Enabled = false;
				base.fb2.Enabled = false;
				base.fb3.Enabled = false;
				base.fb4.Enabled = false;
				base.fb5.Enabled = false;
				base.fb6.Enabled = false;
				break;
			case 1:
				AutoTestData.docmode = false;
				// Among the listed test flags only masterb stays selected, and every listed result
				// flag is marked not ready.
				@var.measid = 111;
				base.MeasRunning = false;
				base.ValidRes = false;
				base.ResultNotSaved = true;
				AutoTestData.AutoResults.meas_ready = false;
				AutoTestData.AutomaticSetup.lossb = false;
				AutoTestData.AutomaticSetup.noiseb = false;
				AutoTestData.AutomaticSetup.retlossb = false;
				AutoTestData.AutomaticSetup.impedb = false;
				AutoTestData.AutomaticSetup.balanceb = false;
				AutoTestData.AutomaticSetup.nextb = false;
				AutoTestData.AutomaticSetup.fextb = false;
				AutoTestData.AutomaticSetup.masterb = true;
				AutoTestData.AutomaticSetup.totaldistorsionb = false;
				AutoTestData.AutomaticSetup.groupdelayb = false;
				AutoTestData.AutomaticSetup.jitterfreqb = false;
				AutoTestData.AutomaticSetup.eventcounterb = false;
				AutoTestData.AutomaticSetup.dialneedb = false;
				AutoTestData.AutoResults.meas_ready = false;
				AutoTestData.AutoResults.nolossresult = true;
				AutoTestData.AutoResults.dmm_ready = false;
				AutoTestData.AutoResults.loss_ready = false;
				AutoTestData.AutoResults.loss1ref_ready = false;
				AutoTestData.AutoResults.noise_ready = false;
				AutoTestData.AutoResults.noisepsopho_ready = false;
				AutoTestData.AutoResults.retloss_ready = false;
				AutoTestData.AutoResults.imped_ready = false;
				AutoTestData.AutoResults.balance_ready = false;
				AutoTestData.AutoResults.next_ready = false;
				AutoTestData.AutoResults.fext_ready = false;
				AutoTestData.AutoResults.sn_ready = false;
				AutoTestData.AutoResults.totaldistorsion_ready = false;
				AutoTestData.AutoResults.totaldistorsionpsopho_ready = false;
				AutoTestData.AutoResults.groupdelay_ready = false;
				AutoTestData.AutoResults.jitterfreq_ready = false;
				AutoTestData.AutoResults.eventcounter_ready = false;
				break;
			case 2:
				@var.measid = 111;
				AutoTestData.docmode = true;
				// Show and DoEvents let the form draw before docPrintSzkrin runs. picidx numbers
				// the capture, and the "<<<" line records that number in the document.
				if (@var.setupdocument.Graphics)
				{
					Show();
					Application.DoEvents();
					docPrintSzkrin();
					AutoTestData.picidx++;
					AutomaticTest.docsetline("<<<" + AutoTestData.picidx.ToString(), " ", " ", " ", " ", " ");
				}
				// Closes straight away with OK, whether or not a picture was taken.
				base.DialogResult = DialogResult.OK;
				Application.DoEvents();
				esc_Click(null, null);
				break;
			}
		}

		private void fb1_Click(object sender, EventArgs e)
		{
			if (AutoTestData.AutomaticSetup.vmmode == 15)
			{
				RateDownSetup rateDownSetup = new RateDownSetup(AutoTestData.AutomaticSetup.RateUpVal);
				rateDownSetup.ShowDialog();
				AutoTestData.AutomaticSetup.RateUpVal = rateDownSetup.ratevalue;
				AutoTestData.AutomaticSetup.RateUpNum = rateDownSetup.ratevalb;
				rateDownSetup = null;
				ru.Text = AutoTestData.AutomaticSetup.RateUpVal.ToString("00") + txt.GetText(txt.MBITPROSECSTR);
				SetLabelSize(ru);
			}
			else
			{
				@var.SimpleInputInt = 0;
				SimpleInput simpleInput = new SimpleInput(txt.GetText(txt.RATEUPSTR) + " " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.RATEUPSTR), txt.GetText(txt.KBITPROSECSTR), true, true, minfr, maxfr, 0);
				simpleInput.ShowDialog();
				// Only OK commits the value, and RateUpNum is set to 1 for a typed value. On
				// cancel the label is just redrawn from the unchanged setting.
				if (simpleInput.DialogResult == DialogResult.OK)
				{
					ratevalue = @var.SimpleInputInt;
					AutoTestData.AutomaticSetup.RateUpVal = ratevalue;
					AutoTestData.AutomaticSetup.RateUpNum = 1;
				}
				ru.Text = AutoTestData.AutomaticSetup.RateUpVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
				SetLabelSize(ru);
				simpleInput = null;
			}
		}

		/// <summary>
		/// Flips UPBO in the shared setup and resizes the caption to its new text.
		/// </summary>
		private void fb2_Click(object sender, EventArgs e)
		{
			AutoTestData.AutomaticSetup.upbob = !AutoTestData.AutomaticSetup.upbob;
			if (AutoTestData.AutomaticSetup.upbob)
			{
				upbo.Text = txt.GetText(txt.ON_STR);
			}
			else
			{
				upbo.Text = txt.GetText(txt.OFF_STR);
			}
			SetLabelSize(upbo);
		}

		/// <summary>
		/// Flips upbob like fb2_Click but refreshes the caption through UPDPSet. UPDPSet rewrites
		/// it only for its listed AutoMeasType values and does not resize the label.
		/// </summary>
		private void fb2a_Click(object sender, EventArgs e)
		{
			AutoTestData.AutomaticSetup.upbob = !AutoTestData.AutomaticSetup.upbob;
			UPDPSet();
		}

		/// <summary>
		/// Mirror of fb1_Click for the downstream rate. It writes RateDownVal and RateDownNum and
		/// uses the same minfr/maxfr bounds.
		/// </summary>
		private void fb3_Click(object sender, EventArgs e)
		{
			if (AutoTestData.AutomaticSetup.vmmode == 15)
			{
				RateDownSetup rateDownSetup = new RateDownSetup(AutoTestData.AutomaticSetup.RateDownVal);
				rateDownSetup.ShowDialog();
				AutoTestData.AutomaticSetup.RateDownVal = rateDownSetup.ratevalue;
				AutoTestData.AutomaticSetup.RateDownNum = rateDownSetup.ratevalb;
				rateDownSetup = null;
				rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.MBITPROSECSTR);
				SetLabelSize(rd);
			}
			else
			{
				@var.SimpleInputInt = 0;
				SimpleInput simpleInput = new SimpleInput(txt.GetText(txt.RATE_DNSTR) + " " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.RATE_DNSTR), txt.GetText(txt.KBITPROSECSTR), true, true, minfr, maxfr, 0);
				simpleInput.ShowDialog();
				if (simpleInput.DialogResult == DialogResult.OK)
				{
					ratevalue = @var.SimpleInputInt;
					AutoTestData.AutomaticSetup.RateDownVal = ratevalue;
					AutoTestData.AutomaticSetup.RateDownNum = 1;
				}
				rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
				SetLabelSize(rd);
				simpleInput = null;
			}
		}

		/// <summary>
		/// Toggles DPBO. Turning it on shows ESEL and enables fb5, and MUS follows musb. Turning it
		/// off hides and disables ESEL and MUS but keeps their stored values.
		/// </summary>
		private void fb4_Click(object sender, EventArgs e)
		{
			AutoTestData.AutomaticSetup.dpbob = !AutoTestData.AutomaticSetup.dpbob;
			if (AutoTestData.AutomaticSetup.dpbob)
			{
				dpbo.Text = txt.GetText(txt.ON_STR);
				base.fb5.Enabled = true;
				esel.Visible = true;
				if (AutoTestData.AutomaticSetup.musb)
				{
					base.fb6.Enabled = true;
					mus.Visible = true;
				}
				else
				{
					base.fb6.Enabled = false;
					mus.Visible = false;
				}
			}
			else
			{
				dpbo.Text = txt.GetText(txt.OFF_STR);
				base.fb5.Enabled = false;
				base.fb6.Enabled = false;
				esel.Visible = false;
				mus.Visible = false;
			}
		}

		/// <summary>
		/// Seeds the dialog with the current ESEL and accepts 0–120 dB. Entering 0 sets musb false,
		/// which disables fb6 and hides MUS; entering 30 sets musb true and shows MUS.
		/// </summary>
		private void fb5_Click(object sender, EventArgs e)
		{
			@var.SimpleInputInt = AutoTestData.AutomaticSetup.eselvar;
			SimpleInput simpleInput = new SimpleInput(txt.GetText(txt.ESELSTR) + " " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.ESELSTR), txt.GetText(txt.DBSTR), true, true, 0, 120, 0);
			simpleInput.ShowDialog();
			if (simpleInput.DialogResult == DialogResult.OK)
			{
				AutoTestData.AutomaticSetup.eselvar = @var.SimpleInputInt;
			}
			esel.Text = AutoTestData.AutomaticSetup.eselvar.ToString("0") + txt.GetText(txt.DBSTR);
			SetLabelSize(esel);
			esel.Visible = true;
			simpleInput = null;
			if (AutoTestData.AutomaticSetup.eselvar == 0)
			{
				AutoTestData.AutomaticSetup.musb = false;
			}
			else
			{
				AutoTestData.AutomaticSetup.musb = true;
			}
			esel.Visible = true;
			if (AutoTestData.AutomaticSetup.musb)
			{
				base.fb6.Enabled = true;
				mus.Visible = true;
			}
			else
			{
				base.fb6.Enabled = false;
				mus.Visible = false;
			}
		}

		/// <summary>
		/// MUS is seeded with its current value and limited to -130 to -30 dBm/Hz. A cancelled
		/// dialog leaves the old value, which is still redrawn.
		/// </summary>
		private void fb6_Click(object sender, EventArgs e)
		{
			@var.SimpleInputInt = AutoTestData.AutomaticSetup.musvar;
			SimpleInput simpleInput = new SimpleInput(txt.GetText(txt.MUSSTR) + " " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.MUSSTR), txt.GetText(txt.DBMPERHZSTR), true, true, -130, -30, 0);
			simpleInput.ShowDialog();
			if (simpleInput.DialogResult == DialogResult.OK)
			{
				AutoTestData.AutomaticSetup.musvar = @var.SimpleInputInt;
			}
			mus.Text = AutoTestData.AutomaticSetup.musvar.ToString("00") + txt.GetText(txt.DBMPERHZSTR);
			SetLabelSize(mus);
			mus.Visible = true;
			simpleInput = null;
		}

		/// <summary>
		/// Hides the base enter_Click. DialogResult is set before esc_Click and again after it, so
		/// OK is the value left once esc_Click returns.
		/// </summary>
		private new void enter_Click(object sender, EventArgs e)
		{
			Application.DoEvents();
			base.DialogResult = DialogResult.OK;
			esc_Click(null, null);
			base.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// For the listed AutoMeasType values, rewrites the UPBO caption from upbob. Other types
		/// keep whatever caption the label already has.
		/// </summary>
		protected void UPDPSet()
		{
			switch (AutoTestData.AutomaticSetup.AutoMeasType)
			{
			case 4:
			case 17:
			case 19:
			case 20:
			case 60:
			case 61:
			case 62:
			case 63:
			case 66:
			case 67:
			case 72:
			case 73:
			case 74:
			case 75:
			case 79:
			case 80:
				if (AutoTestData.AutomaticSetup.upbob)
				{
					upbo.Text = txt.GetText(txt.ON_STR);
				}
				else
				{
					upbo.Text = txt.GetText(txt.OFF_STR);
				}
				break;
			}
		}

		/// <summary>
		/// Resets the band display: hides every diagram and band row, disables fb2, hides the UPBO
		/// label and clears all seven band flags in AutomaticSetup. Anything that must stay visible
		/// has to be set after this call.
		/// </summary>
		protected void UDClear()
		{
			ud1.Visible = false;
			ud2.Visible = false;
			ud3.Visible = false;
			ud4.Visible = false;
			ud5.Visible = false;
			base.fb2.Enabled = false;
			upbo.Visible = false;
			us0a.Visible = false;
			us0b.Visible = false;
			ds1a.Visible = false;
			ds1b.Visible = false;
			ds1xb.Visible = false;
			us1a.Visible = false;
			us1b.Visible = false;
			ds2a.Visible = false;
			ds2b.Visible = false;
			us2a.Visible = false;
			us2b.Visible = false;
			ds3a.Visible = false;
			ds3b.Visible = false;
			mu0.Visible = false;
			md1.Visible = false;
			mu1.Visible = false;
			md2.Visible = false;
			mu2.Visible = false;
			md3.Visible = false;
			AutoTestData.AutomaticSetup.us0eb = false;
			AutoTestData.AutomaticSetup.ds1eb = false;
			AutoTestData.AutomaticSetup.us1eb = false;
			AutoTestData.AutomaticSetup.ds2eb = false;
			AutoTestData.AutomaticSetup.us2eb = false;
			AutoTestData.AutomaticSetup.ds3eb = false;
			AutoTestData.AutomaticSetup.us3eb = false;
		}

		/// <summary>
		/// Rebuilds the band table from the shared tone tables, then chooses the diagram and the
		/// editable buttons from AutoMeasType and vmmode. Callers rely on it clearing state first
		/// through UDClear.
		/// </summary>
		protected void AutoMeasSet()
		{
			UDClear();
			// Column cursors into the up and down tables. Each band continues from where the
			// previous band of the same direction stopped. Row 0 holds the tone numbers, and row n
			// marks which columns belong to band n.
			short upCol = 0;
			short upRow = 0;
			short downCol = 0;
			short downRow = 0;
			if (AutoTestData.AutomaticSetup.vmmode == 15)
			{
				// Highlights up to three buttons and reads RateDownVal from gfreqlistl, indexed by
				// gfastTDiv, by vsetbuttonnum minus 33 and by RateDownNum. The tone tables are not
				// read in this mode, so no band rows appear.
				if (vdslsetb[AutoTestData.AutomaticSetup.gfastTDiv + 36] != null)
				{
					vdslsetb[AutoTestData.AutomaticSetup.gfastTDiv + 36].BackColor = Const.LGREENBUTTONCOLOR;
				}
				if (vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum] != null)
				{
					vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
				}
				if (vdslsetb[AutoTestData.AutomaticSetup.RateDownNum + 38] != null)
				{
					vdslsetb[AutoTestData.AutomaticSetup.RateDownNum + 38].BackColor = Const.LGREENBUTTONCOLOR;
				}
				AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.gfreqlistl[AutoTestData.AutomaticSetup.gfastTDiv, AutoTestData.AutomaticSetup.vsetbuttonnum - 33, AutoTestData.AutomaticSetup.RateDownNum];
			}
			else
			{
				// US0 exists only when the first upstream tone is at or below the first downstream
				// tone and row 1 has an entry. Each edge is tone × subchannelspacing × 4.3125 +
				// 0.5, truncated to the nearest kHz: tone 32 with spacing 1 gives 138.5, so 138;
				// tone 6 gives 26.375, so 26.
				if (AutoTestData.t.uptxpsd[upRow, upCol] <= AutoTestData.t.downtxpsd[downRow, downCol] && AutoTestData.t.uptxpsd[upRow + 1, upCol] != -32768)
				{
					AutoTestData.AutomaticSetup.us0eb = true;
					us0min = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					upCol++;
					us0max = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					upCol++;
					// Scans on while row 1 still marks columns, up to 16, so max ends at the row-0
					// tone of the last marked column. The sentinel column is not skipped, so the
					// next band starts there. For example, row0 6,32,64 with row1 x,x,-32768 gives
					// US0 tones 6–32, and US1 starts at tone 64.
					for (; upCol < 16; upCol++)
					{
						if (AutoTestData.t.uptxpsd[upRow + 1, upCol] == -32768)
						{
							break;
						}
						us0max = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					}
				}
				// Downstream bands use rows 1–3 of downtxpsd with the same scan. Unlike US0, DS1
				// needs no tone comparison.
				if (AutoTestData.t.downtxpsd[downRow + 1, downCol] != -32768)
				{
					AutoTestData.AutomaticSetup.ds1eb = true;
					ds1min = (int)(AutoTestData.t.downtxpsd[downRow, downCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					downCol++;
					ds1max = (int)(AutoTestData.t.downtxpsd[downRow, downCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					downCol++;
					for (; downCol < 16; downCol++)
					{
						if (AutoTestData.t.downtxpsd[downRow + 1, downCol] == -32768)
						{
							break;
						}
						ds1max = (int)(AutoTestData.t.downtxpsd[downRow, downCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					}
				}
				// US1 reads row 2 from the column where US0 stopped; if US0 was absent, upCol is
				// still 0.
				if (AutoTestData.t.uptxpsd[upRow + 2, upCol] != -32768)
				{
					AutoTestData.AutomaticSetup.us1eb = true;
					us1min = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					upCol++;
					us1max = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					upCol++;
					for (; upCol < 16; upCol++)
					{
						if (AutoTestData.t.uptxpsd[upRow + 2, upCol] == -32768)
						{
							break;
						}
						us1max = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					}
				}
				if (AutoTestData.t.downtxpsd[downRow + 2, downCol] != -32768)
				{
					AutoTestData.AutomaticSetup.ds2eb = true;
					ds2min = (int)(AutoTestData.t.downtxpsd[downRow, downCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					downCol++;
					ds2max = (int)(AutoTestData.t.downtxpsd[downRow, downCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					downCol++;
					for (; downCol < 16; downCol++)
					{
						if (AutoTestData.t.downtxpsd[downRow + 2, downCol] == -32768)
						{
							break;
						}
						ds2max = (int)(AutoTestData.t.downtxpsd[downRow, downCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					}
				}
				if (AutoTestData.t.uptxpsd[upRow + 3, upCol] != -32768)
				{
					AutoTestData.AutomaticSetup.us2eb = true;
					us2min = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					upCol++;
					us2max = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					upCol++;
					for (; upCol < 16; upCol++)
					{
						if (AutoTestData.t.uptxpsd[upRow + 3, upCol] == -32768)
						{
							break;
						}
						us2max = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					}
				}
				if (AutoTestData.t.downtxpsd[downRow + 3, downCol] != -32768)
				{
					AutoTestData.AutomaticSetup.ds3eb = true;
					ds3min = (int)(AutoTestData.t.downtxpsd[downRow, downCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					downCol++;
					ds3max = (int)(AutoTestData.t.downtxpsd[downRow, downCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					downCol++;
					for (; downCol < 16; downCol++)
					{
						if (AutoTestData.t.downtxpsd[downRow + 3, downCol] == -32768)
						{
							break;
						}
						ds3max = (int)(AutoTestData.t.downtxpsd[downRow, downCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					}
				}
				// US3 sets us3eb and its edges, but no label on this form shows it.
				if (AutoTestData.t.uptxpsd[upRow + 4, upCol] != -32768)
				{
					AutoTestData.AutomaticSetup.us3eb = true;
					us3min = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					upCol++;
					us3max = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					upCol++;
					for (; upCol < 16; upCol++)
					{
						if (AutoTestData.t.uptxpsd[upRow + 4, upCol] == -32768)
						{
							break;
						}
						us3max = (int)(AutoTestData.t.uptxpsd[upRow, upCol] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
					}
				}
				// Each found band shows its edges padded to six characters, so 26 and 138 become "
				// 26-   138" plus the kHz text. Its noise margin is stored in hundredths, so 612
				// shows as 6.12.
				if (AutoTestData.AutomaticSetup.us0eb)
				{
					string minText = us0min.ToString();
					minText = minText.PadLeft(6, ' ');
					string maxText = us0max.ToString();
					maxText = maxText.PadLeft(6, ' ');
					us0b.Text = minText + "-" + maxText + txt.GetText(txt.KHZSTR);
					SetLabelSize(us0b);
					us0a.Visible = true;
					us0b.Visible = true;
					mu0.Text = (AutoTestData.t.noisemarginus0 / 100f).ToString("0.00");
					SetLabelSize(mu0);
					mu0.Visible = true;
				}
				if (AutoTestData.AutomaticSetup.ds1eb)
				{
					string minText = ds1min.ToString();
					minText = minText.PadLeft(6, ' ');
					string maxText = ds1max.ToString();
					maxText = maxText.PadLeft(6, ' ');
					ds1b.Text = minText + "-" + maxText + txt.GetText(txt.KHZSTR);
					SetLabelSize(ds1b);
					ds1a.Visible = true;
					ds1b.Visible = true;
					md1.Text = (AutoTestData.t.noisemarginds1 / 100f).ToString("0.00");
					SetLabelSize(md1);
					md1.Visible = true;
				}
				if (AutoTestData.AutomaticSetup.us1eb)
				{
					string minText = us1min.ToString();
					minText = minText.PadLeft(6, ' ');
					string maxText = us1max.ToString();
					maxText = maxText.PadLeft(6, ' ');
					us1b.Text = minText + "-" + maxText + txt.GetText(txt.KHZSTR);
					SetLabelSize(us1b);
					us1a.Visible = true;
					us1b.Visible = true;
					mu1.Text = (AutoTestData.t.noisemarginus1 / 100f).ToString("0.00");
					SetLabelSize(mu1);
					mu1.Visible = true;
				}
				if (AutoTestData.AutomaticSetup.ds2eb)
				{
					string minText = ds2min.ToString();
					minText = minText.PadLeft(6, ' ');
					string maxText = ds2max.ToString();
					maxText = maxText.PadLeft(6, ' ');
					ds2b.Text = minText + "-" + maxText + txt.GetText(txt.KHZSTR);
					SetLabelSize(ds2b);
					ds2a.Visible = true;
					ds2b.Visible = true;
					md2.Text = (AutoTestData.t.noisemarginds2 / 100f).ToString("0.00");
					SetLabelSize(md2);
					md2.Visible = true;
				}
				if (AutoTestData.AutomaticSetup.us2eb)
				{
					string minText = us2min.ToString();
					minText = minText.PadLeft(6, ' ');
					string maxText = us2max.ToString();
					maxText = maxText.PadLeft(6, ' ');
					us2b.Text = minText + "-" + maxText + txt.GetText(txt.KHZSTR);
					SetLabelSize(us2b);
					us2a.Visible = true;
					us2b.Visible = true;
					mu2.Text = (AutoTestData.t.noisemarginus2 / 100f).ToString("0.00");
					SetLabelSize(mu2);
					mu2.Visible = true;
				}
				if (AutoTestData.AutomaticSetup.ds3eb)
				{
					string minText = ds3min.ToString();
					minText = minText.PadLeft(6, ' ');
					string maxText = ds3max.ToString();
					maxText = maxText.PadLeft(6, ' ');
					ds3b.Text = minText + "-" + maxText + txt.GetText(txt.KHZSTR);
					SetLabelSize(ds3b);
					ds3a.Visible = true;
					ds3b.Visible = true;
					md3.Text = (AutoTestData.t.noisemarginds3 / 100f).ToString("0.00");
					SetLabelSize(md3);
					md3.Visible = true;
				}
			}
			// Rate-up editing stays off unless an AutoMeasType case below turns it back on.
			ru.Visible = false;
			base.fb1.Enabled = false;
			int autoMeasType = AutoTestData.AutomaticSetup.AutoMeasType;
			// AutoMeasType picks the band diagram and whether UPBO (fb2) and rate up (fb1) can be
			// edited. Case 20 also forces upbob off.
			switch (autoMeasType)
			{
			case 1:
			case 3:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 16:
			case 65:
				ud3.Visible = true;
				break;
			case 2:
			case 7:
			case 15:
			case 64:
				ud2.Visible = true;
				break;
			case 4:
			case 17:
			case 60:
			case 61:
			case 62:
			case 63:
			case 67:
			case 72:
			case 73:
				ud5.Visible = true;
				base.fb2.Enabled = true;
				upbo.Visible = true;
				break;
			case 5:
			case 6:
			case 23:
			case 24:
			case 25:
			case 26:
				ud1.Visible = true;
				break;
			case 19:
			case 74:
			case 75:
			case 79:
			case 80:
				ud5.Visible = true;
				base.fb1.Enabled = true;
				base.fb2.Enabled = true;
				upbo.Visible = true;
				ru.Visible = true;
				break;
			case 20:
				base.fb1.Enabled = true;
				ud2.Visible = true;
				ru.Visible = true;
				AutoTestData.AutomaticSetup.upbob = false;
				break;
			case 66:
				ud4.Visible = true;
				base.fb2.Enabled = true;
				upbo.Visible = true;
				break;
			case 76:
			case 77:
			case 78:
				base.fb2.Enabled = true;
				upbo.Visible = true;
				break;
			}
			int vmmode = AutoTestData.AutomaticSetup.vmmode;
			// vmmode then overrides the diagram chosen above. For the last group, UDClear wipes
			// the band rows, flags, fb2 and the UPBO label again, and only one minfreq–maxfreq
			// range is shown.
			switch (vmmode)
			{
			case 1:
			case 2:
			case 3:
			case 14:
			case 33:
			case 34:
			case 35:
			case 101:
			case 102:
			case 103:
			case 114:
			case 133:
			case 134:
			case 135:
			case 230:
			case 231:
			case 232:
			case 233:
				ud5.Visible = true;
				break;
			case 4:
			case 5:
			case 6:
			case 25:
			case 26:
			case 27:
			case 104:
			case 105:
			case 106:
			case 125:
			case 126:
			case 127:
			case 234:
			case 235:
			case 236:
				ud4.Visible = true;
				break;
			case 7:
			case 8:
			case 10:
			case 107:
			case 108:
			case 237:
			case 238:
			case 239:
				UDClear();
				ud3.Visible = true;
				us0b.Visible = true;
				us0b.Text = AutoTestData.t.minfreq.ToString() + " - " + AutoTestData.t.maxfreq.ToString() + " " + txt.GetText(txt.KHZSTR);
				SetLabelSize(us0b);
				break;
			}
		}
	}
}
