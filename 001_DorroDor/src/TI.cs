/*
 * Runs a chained cable test sequence and shows its results. MeasStarter(start, stop) sets a range
 * of steps, and StartRMeas launches one remote measurement object for each step. Its completion
 * message arrives in RespondToMessage2, which copies the values into remres, moves them into the
 * shared BRMres.result array, displays them and calls MeasStarter again for the next step. The
 * step counters, the limits and BRMres are static, so every instance of the form shares them. A
 * display method colours a value red and clears BRMres.qualif when the value breaks its limit in
 * TI.limit. When the counter passes the stop step, the verdict is shown and saving is enabled.
 * getmeaspar must run first, because its call to MakeResLabel creates the labels the display
 * methods write to.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;


namespace DorroDor
{
	internal class TI : MeasForm
	{
		/// <summary>
		/// Limit set read by every display method when judging a value; it is static, so all
		/// instances judge against the same limits.
		/// </summary>
		public static CommonForm.All_In_Onestruct limit;

		/// <summary>
		/// Shared by all instances. The constructor initialises it only while result is still null,
		/// so settings and results carry over to a new form.
		/// </summary>
		public static TI.BRMstruct BRMres;
		/// <summary>
		/// Raw values of the last finished measurement, filled by RemData. ResistMeas reads slots
		/// 0, 1 and 3, and IsoM reads slots 0 to 2.
		/// </summary>
		public float[] remres = new float[8];
		/// <summary>
		/// Value and name labels, indexed like BRMres.result. MakeResLabel creates 8 of them for
		/// measid 142, 11 for 143 and all 22 for any other id.
		/// </summary>
		protected Label[] resVal = new Label[22];
		protected Label[] resName = new Label[22];
		private Label xndimenzio;
		private Label xnvalmin;
		private Label xnvalmax;
		private Label curconstl;
		private Label curvarl;
		private Label curvarl1;
		protected Label qualif;
		protected Label system0;
		protected Label system;
		protected Label length;
		protected Label length0;
		protected Label next0;
		protected Label cursor0;

		/// <summary>
		/// Graph ranges and point count, set by NextMeas. xmode is the number of pixels each
		/// measured point takes.
		/// </summary>
		private static int minx;
		private static int maxx;
		private static int miny;
		private static int maxy;
		private static int maxnx;
		private static int xmode;
		/// <summary>
		/// Graph buffers: each point fills xmode consecutive entries, so the point count times
		/// xmode has to fit in 600.
		/// </summary>
		private short[] dat = new short[600];
		private short[] dat2 = new short[600];
		private short[] toldatu = new short[600];
		private short[] toldatd = new short[600];
		private short[] imptoldatu = new short[13];
		/// <summary>
		/// Tolerance points taken from the freqresplim table: the n position in imptolndat and the
		/// limit, converted to a screen row, in imptoldatd.
		/// </summary>
		private short[] imptoldatd = new short[13];
		private short[] imptolndat = new short[13];
		/// <summary>
		/// First frequency, frequency step and point count of the graph, all taken from
		/// AutoTestData.
		/// </summary>
		private int freq;
		private int step;
		private int num;
		/// <summary>
		/// Measurement objects. StartRMeas creates each one, and RespondToMessage2 releases it
		/// after copying its data.
		/// </summary>
		private BRIMeas qka;
		private BRMeas qka2;
		private BCMeas qka3;
		private VolT qka4;
		private TINext qka5;
		/// <summary>
		/// Next step to run and last step of the sequence; they are static, so a single sequence is
		/// tracked for all instances.
		/// </summary>
		private static short startStatus = 0;
		private static short stopStatus;

		public TI()
		{
			this.HeadMenu.Text = FFiles.GetLongName(@var.measid);

			string helpname = FFiles.GetHelpName();
			if ("" == helpname || null == helpname)
				this.helpButton.Visible = false;

			// Only the first form initialises the shared result; later forms reuse the stored
			// settings and results.
			if (BRMres.result == null)
			{
				BRMres.result = new float[22];
				BRMres.manloop = true;
				BRMres.length = 0;
				BRMres.polar = true;
				BRMres.qualif = true;
				new AutoTestData();
			}
		}

		/// <summary>
		/// Stores the setup of the sequence. termin 0 gives automatic mode without manloop, termin
		/// 1 manual mode with manloop, and any other value automatic mode with manloop. polar 0
		/// sets BRMres.polar to true.
		/// </summary>
		public void getmeaspar(short termin, short mode, short polar, short length, short system)
		{
			if (termin == 0)
				BRMres.manloop = false;
			else
				BRMres.manloop = true;
			BRMres.elc = true;
			if (termin == 1)
				@var.LCmode = @var.LCmodeType.Manual;
			else
			{
				@var.LCmode = @var.LCmodeType.Automatic;
				@var.BridgeSlaveType = @var.BrSlaveType.Elc30;
			}

			BRMres.mode = mode;

			BRMres.length = length;
			if (polar == 0)
				BRMres.polar = true;
			else
				BRMres.polar = false;
			BRMres.system = system;
			// MakeResLabel lays out the screen by var.measid, so var.measid must already hold the
			// id of the sequence.
			MakeResLabel();
		}

		/// <summary>
		/// Handles completion messages: each case copies the data, drops the object, shows the
		/// values and moves the sequence on. Ids without a case are ignored.
		/// </summary>
		public override void RespondToMessage2(int measid, int param)
		{
			switch (measid)
			{
				case 0x77:
					qka2.RemData(ref remres);
					qka2 = null;
					this.ResistMeas();
					MeasStarter();
					return;
				case 0x7f:
					qka.RemData(ref remres);
					qka = null;
					this.IsoM();
					MeasStarter();
					return;
				case 0x81:
					qka3.RemData(ref remres);
					qka3 = null;
					this.CapacMeas();
					MeasStarter();
					return;
				case 0x12c:
					qka4.RemData(ref remres);
					qka4 = null;
					this.VoltageMeas();
					MeasStarter();
					return;
				// This step returns nothing through RemData; NextMeas reads its results from
				// AutoTestData instead.
				case 0x8d:
					qka5 = null;
					this.NextMeas();
					MeasStarter();
					return;
				case 128:
					return;
			}
		}

		/// <summary>
		/// A start of 0 means no sequence is requested. Otherwise steps start..stop run one at a
		/// time, each started from the completion message of the one before; each sequence is judged afresh.
		/// </summary>
		protected void MeasStarter(short start, short stop)
		{
			if (0 == start)
				return;
			BRMres.qualif = true;
			this.RefreshMSetup();
			TI.stopStatus = stop;
			startStatus = start;
			base.MeasRunning = true;
			base.ResultNotSaved = false;
			base.ValidRes = false;
			this.MeasStarter();
		}

		protected void MeasStarter()
		{
			// Past the stop step the sequence is over, so the result becomes valid and savable and
			// the verdict is shown. For example, start 1 and stop 3 runs steps 1, 2 and 3, and the
			// sequence ends on the fourth call.
			if (TI.startStatus > TI.stopStatus)
			{
				base.MeasRunning = false;
				base.ResultNotSaved = true;
				base.ValidRes = true;
				this.saveButton.Visible = true;
				this.displayQualy();
				return;
			}
			// Resistance runs at steps 1, 5 and 9, insulation at 2, 6 and 10, and the 0x8d
			// measurement at 3 and 7. Step numbers without a case only advance the counter.
			switch (TI.startStatus)
			{
				case 1:
				case 5:
				case 9:
					this.MakeResistName();
					this.StartRMeas(119);
					break;

				case 2:
					this.MakeIsoName();
					this.StartRMeas(127);
					break;

				// Steps 6 and 10 also label the per-length insulation rows and the cable length.
				case 6:
				case 10:
					this.MakeIsoName();
					this.MakeIso2Name();
					this.StartRMeas(127);
					break;

				case 3:
				case 7:
					this.displaySystem();
					this.StartRMeas(141);
					break;
				case 11:
					this.MakeCapacName();
					this.StartRMeas(129);
					break;

				case 12:
					this.MakeVoltName();
					this.StartRMeas(0x12c);
					break;
			}

			// The counter already points at the following step when the completion message calls
			// MeasStarter again.
			startStatus++;
		}

		/// <summary>
		/// Launches one measurement in remote mode with completion reported to MsgWin's handle.
		/// var.measid and dir_type are switched only around RemStart; afterwards measid is restored
		/// and dir_type is set to 1, whatever it was before. Ids without a case launch nothing.
		/// </summary>
		protected void StartRMeas(int measid)
		{
			int measid2 = var.measid;
			var.measid = measid;
			var.dir_type = 4;
			switch (measid)
			{
				case 0x77:
					qka2 = new BRMeas();
					qka2.RemStart(false, TI.BRMres.polar, 0, base.MsgWin.Hwnd);
					break;
				case 0x7f:
					qka = new BRIMeas();
					qka.RemStart(false, TI.BRMres.polar, 0, base.MsgWin.Hwnd);
					break;
				case 0x81:
					qka3 = new BCMeas();
					qka3.RemStart(false, TI.BRMres.polar, 0, base.MsgWin.Hwnd);
					break;
				case 0x12c:
					qka4 = new VolT();
					qka4.RemStart(false, TI.BRMres.polar, 0, base.MsgWin.Hwnd);
					break;
				case 0x8d:
					qka5 = new TINext();
					qka5.RemStart(base.MsgWin.Hwnd);
					break;
			}

			var.measid = measid2;
			var.dir_type = 1;
		}

		protected void ResistMeas()
		{
			// The loop resistance is the sum of both legs. Example: remres 10 and 12 give 22, and
			// with a difference of 2 in remres[3], result 4 is 2·2/22 ≈ 0.18.
			BRMres.result[0] = this.remres[0] + this.remres[1];
			BRMres.result[1] = this.remres[0];
			BRMres.result[2] = this.remres[1];
			BRMres.result[3] = this.remres[3];
			BRMres.result[4] = 2f * this.remres[3] / (this.remres[0] + this.remres[1]);
			this.displayResist();
		}

		protected void IsoM()
		{
			BRMres.result[5] = this.remres[0];
			BRMres.result[6] = this.remres[1];
			BRMres.result[7] = this.remres[2];
			this.displayISO1(true);
			this.IsoMeas();
		}

		protected void displayResist()
		{
			this.resVal[0].Text = displayohm(BRMres.result[0]);
			// A loop above maxres fails the test but is still shown. The detail rows are filled in
			// only while the loop is under LOOPMAX.
			if ((double) BRMres.result[0] > (double) TI.limit.maxres)
			{
				this.resVal[0].ForeColor = Const.REDTXTCOLOR;
				BRMres.qualif = false;
			}
			if ((double)BRMres.result[0] < LOOPMAX)
			{
				this.resVal[1].Text = displayohm(BRMres.result[1]);
				this.resVal[2].Text = displayohm(BRMres.result[2]);
				this.resVal[3].Text = displayohm(BRMres.result[3]);
				// The percentage shown is difference divided by loop, which is half of result 4.
				float rdif = BRMres.result[3] / BRMres.result[0];
				// With the example above, 2/22 is shown as about 9.09 percent.
				this.resVal[4].Text = "= " + rdif.ToString("P2");
				// Below 100 the absolute difference (result 3) is checked against maxrdif1. At 100
				// or more the percentage shown is checked against maxrdif2 (a whole percent).
				if ((double) BRMres.result[0] < 100.0)
				{
					if ((double) BRMres.result[3] > (double) TI.limit.maxrdif1)
					{
						this.resVal[3].ForeColor = Const.REDTXTCOLOR;
						BRMres.qualif = false;
						return;
					}
				}
				else if ((double) rdif > (double) TI.limit.maxrdif2 / 100.0)
				{
					this.resVal[4].ForeColor = Const.REDTXTCOLOR;
					BRMres.qualif = false;
				}
			}
		}

		/// <summary>
		/// With quali false the values are only shown. With quali true, any of the three below
		/// miniso also fails the sequence.
		/// </summary>
		protected void displayISO1(bool quali)
		{
			this.resVal[5].Text = displayGohm(BRMres.result[5]);
			this.resVal[6].Text = displayGohm(BRMres.result[6]);
			this.resVal[7].Text = displayGohm(BRMres.result[7]);
			if (quali)
			{
				for (int i = 5; i < 8; i++)
				{
					if ((double) BRMres.result[i] < (double) TI.limit.miniso)
					{
						this.resVal[i].ForeColor = Const.REDTXTCOLOR;
						BRMres.qualif = false;
					}
				}
			}
		}

		protected void displayISO2()
		{
			this.resVal[8].Text = displayGperkm(BRMres.result[8]);
			this.resVal[9].Text = displayGperkm(BRMres.result[9]);
			this.resVal[10].Text = displayGperkm(BRMres.result[10]);
			// The raw insulation values turn white again, so only the per-length values show the
			// failure colour; qualif is not restored by this.
			for (int i = 5; i < 8; i++)
			{
				this.resVal[i].ForeColor = Const.WHITETXTCOLOR;
			}
			for (int i = 8; i < 11; i++)
			{
				// GΩ·km against the limit in MΩ·km.
				if ((double) BRMres.result[i] * 1000 < (double) TI.limit.miniso)
				{
					this.resVal[i].ForeColor = Const.REDTXTCOLOR;
					BRMres.qualif = false;
				}
			}
		}

		protected void displaySystem()
		{
			this.next0.Text = txt.GetText(txt.NEXTSTR);
			SetLabelSize(next0);
			this.system0.Visible = true;
			// SetSystem and SetSpeed both store the same code in AutomaticSetup.vmmode.
			this.system.Text = "= " + SetSystem(BRMres.system) + " " + SetSpeed(BRMres.system);
			SetLabelSize(system);
		}

		/// <summary>
		/// Same scheme as resistance. The total is checked against maxcap. Below 50, the absolute
		/// difference (result 14) is checked against maxcdif1; otherwise the fraction shown (result
		/// 15) is checked against maxcdif2, given in percent, so maxcdif2 2 fails a fraction above
		/// 0.02.
		/// </summary>
		protected void displayCapac()
		{
			this.resVal[11].Text = displayC(BRMres.result[11]);
			if ((double)BRMres.result[11] > (double) TI.limit.maxcap)
			{
				this.resVal[11].ForeColor = Const.REDTXTCOLOR;
				BRMres.qualif = false;
			}
			this.resVal[12].Text = displayC(BRMres.result[12]);
			this.resVal[13].Text = displayC(BRMres.result[13]);
			this.resVal[14].Text = displayC(BRMres.result[14]);
			this.resVal[15].Text = "= " + BRMres.result[15].ToString("P1");
			if (BRMres.result[11] < 50f)
			{
				if ((double) BRMres.result[14] > (double) TI.limit.maxcdif1)
				{
					this.resVal[14].ForeColor = Const.REDTXTCOLOR;
					BRMres.qualif = false;
					return;
				}
			}
			else if ((double) BRMres.result[15] > (double) TI.limit.maxcdif2 / 100.0)
			{
				this.resVal[15].ForeColor = Const.REDTXTCOLOR;
				BRMres.qualif = false;
			}
		}

		/// <summary>
		/// Results 16 to 18 are checked against maxcc, result 19 against maxacab, and results 20
		/// and 21 against maxac.
		/// </summary>
		protected void displayVolt()
		{
			this.resVal[16].Text = displayV(BRMres.result[16]);
			this.resVal[17].Text = displayV(BRMres.result[17]);
			this.resVal[18].Text = displayV(BRMres.result[18]);
			for (int i = 16; i < 19; i++)
			{
				if ((double) BRMres.result[i] > (double) TI.limit.maxcc)
				{
					this.resVal[i].ForeColor = Const.REDTXTCOLOR;
					BRMres.qualif = false;
				}
			}
			this.resVal[19].Text = displayV(BRMres.result[19]);
			if ((double) BRMres.result[19] > (double) TI.limit.maxacab)
			{
				this.resVal[19].ForeColor = Const.REDTXTCOLOR;
				BRMres.qualif = false;
			}
			this.resVal[20].Text = displayV(BRMres.result[20]);
			this.resVal[21].Text = displayV(BRMres.result[21]);
			for (int i = 20; i < 22; i++)
			{
				if ((double) BRMres.result[i] > (double) TI.limit.maxac)
				{
					this.resVal[i].ForeColor = Const.REDTXTCOLOR;
					BRMres.qualif = false;
				}
			}
		}

		/// <summary>
		/// The verdict comes from BRMres.qualif, which MeasStarter(start, stop) sets to true and
		/// any failed check clears.
		/// </summary>
		protected void displayQualy()
		{
			if (TI.BRMres.qualif)
			{
				this.qualif.Text = txt.GetText(txt.PASSSTR);
				this.qualif.ForeColor = Const.WHITETXTCOLOR;
			}
			else
			{
				this.qualif.Text = txt.GetText(txt.FAILSTR);
				this.qualif.ForeColor = Const.REDTXTCOLOR;
			}
			SetLabelSize(qualif);
		}

		/// <summary>
		/// Empty in this class. IsoM calls it after storing its results, and RespondToMessage2
		/// calls CapacMeas and VoltageMeas after RemData fills remres.
		/// </summary>
		protected virtual void IsoMeas()
		{
		}

		protected virtual void CapacMeas()
		{
		}

		protected virtual void VoltageMeas()
		{
		}

		/// <summary>
		/// Rows 3 and 4 share one name: row 3 shows the absolute difference and row 4 the
		/// percentage.
		/// </summary>
		protected void MakeResistName()
		{
			this.resName[0].Text = txt.GetText(txt.RLSTR);
			this.resName[1].Text = txt.GetText(txt.Ra_STR);
			this.resName[2].Text = txt.GetText(txt.Rb_STR);
			this.resName[3].Text = txt.GetText(txt.DELTARSTR);
			this.resName[4].Text = txt.GetText(txt.DELTARSTR);
			for (int i = 0; i < 5; i++)
			{
				SetLabelSize(resName[i]);
			}
		}

		protected void MakeIsoName()
		{
			this.resName[5].Text = txt.GetText(txt.RisoSTR);
			this.resName[6].Text = txt.GetText(txt.RaESTR);
			this.resName[7].Text = txt.GetText(txt.RbESTR);
			for (int i = 5; i < 8; i++)
			{
				SetLabelSize(resName[i]);
			}
		}

		/// <summary>
		/// length and length0 are created by MakeResLabel only for measid 143 and 144.
		/// </summary>
		protected void MakeIso2Name()
		{
			this.resName[8].Text = txt.GetText(txt.RisoSTR);
			this.resName[9].Text = txt.GetText(txt.RaESTR);
			this.resName[10].Text = txt.GetText(txt.RbESTR);
			for (int i = 8; i < 11; i++)
			{
				SetLabelSize(resName[i]);
			}
			this.length.Text = "= " + BRMres.length.ToString("0") + " m";
			SetLabelSize(length);
			this.length0.Visible = true;
		}

		/// <summary>
		/// Rows 14 and 15 share a name, as the absolute difference and the percentage.
		/// </summary>
		protected void MakeCapacName()
		{
			this.resName[11].Text = txt.GetText(txt.Cm_STR);
			this.resName[12].Text = txt.GetText(txt.CaE_STR);
			this.resName[13].Text = txt.GetText(txt.CbE_STR);
			this.resName[14].Text = txt.GetText(txt.DELTACSTR);
			this.resName[15].Text = txt.GetText(txt.DELTACSTR);
			for (int i = 11; i < 16; i++)
			{
				SetLabelSize(resName[i]);
			}
		}

		/// <summary>
		/// Two groups of three rows use the same names. For measid 144, MakeResLabel places the DC
		/// heading beside rows 16 to 18 and the AC heading beside rows 19 to 21.
		/// </summary>
		protected void MakeVoltName()
		{
			this.resName[16].Text = txt.GetText(txt.VabSTR);
			this.resName[17].Text = txt.GetText(txt.VaESTR);
			this.resName[18].Text = txt.GetText(txt.VbESTR);
			this.resName[19].Text = txt.GetText(txt.VabSTR);
			this.resName[20].Text = txt.GetText(txt.VaESTR);
			this.resName[21].Text = txt.GetText(txt.VbESTR);
			for (int i = 16; i < 22; i++)
			{
				SetLabelSize(resName[i]);
			}
		}

		/// <summary>
		/// Measid 142 shows 8 rows and 143 shows 11 rows with a length line. Any other id shows all
		/// 22 rows in two columns, and 144 adds headings, red lines and a length line.
		/// </summary>
		protected void MakeResLabel()
		{
			int numOfItems = 22;
			int dx = 0;
			int dy = 0;

			switch (var.measid)
			{
				case 144:
					CreateLabel("l1", 14f, txt.QUALIFICATIONSTR, 2, 432, 57);
					this.qualif = CreateLabel1("q1", 14f, "", 0, 434, 57);
					this.length0 = CreateLabel1("l0", 14f, txt.GetText(txt.LENGTHSTR), 2, 210, 412);
					this.length0.Visible = false;
					this.length = CreateLabel1("l1", 14f, "", 0, 212, 412);
					CreateLabel("l1", 14f, txt.BALANCESTR, 2, 454, 160);
					CreateLabel("l2", 14f, txt.CAPACITIVSTR, 2, 454, 183);
					CreateLabel("l3", 14f, txt.DCSTR, 2, 454, 267);
					CreateLabel("l4", 14f, txt.ACSTR, 2, 454, 343);
					CreateVRedLine(156, 118, 63);
					CreateVRedLine(156, 194, 42);
					CreateVRedLine(156, 247, 63);
					CreateVRedLine(156, 323, 63);
					CreateVRedLine(470, 118, 63);
					CreateVRedLine(470, 194, 42);
					CreateVRedLine(470, 247, 63);
					CreateVRedLine(470, 323, 63);
					break;
				case 142:
				case 143:
					CreateLabel("l1", 14f, txt.QUALIFICATIONSTR, 2, 145, 57);
					this.qualif = CreateLabel1("q1", 14f, "", 0, 147, 57);
					this.system0 = CreateLabel1("s1", 14f, txt.GetText(txt.SYSTEMSTR), 2, 135, 405);
					this.system0.Visible = false;
					this.system = CreateLabel1("s1", 14f, "", 0, 137, 405);
					this.next0 = CreateLabel1("n1", 14f, "", 2, 480, 57);
					break;
			}
			switch (var.measid)
			{
				case 142:
					CreateVRedLine(146, 118, 63);
					CreateVRedLine(146, 194, 42);
					CreateVRedLine(146, 247, 63);
					numOfItems = 8;
					dx = -10;
					dy = 0;
					break;
				case 143:
					this.length0 = CreateLabel1("l0", 14f, txt.GetText(txt.LENGTHSTR), 2, 135, 382);
					this.length0.Visible = false;
					this.length = CreateLabel1("l1", 14f, "", 0, 137, 382);
					CreateVRedLine(146, 88, 63);
					CreateVRedLine(146, 164, 42);
					CreateVRedLine(146, 217, 63);
					CreateVRedLine(146, 293, 63);
					numOfItems = 11;
					dx = -10;
					dy = -30;
					break;
			}
			CreateLabel("l1", 14f, txt.BALANCESTR, 2, 140 + dx, 160 + dy);
			CreateLabel("l1", 14f, txt.RESISTIVESTR, 2, 140 + dx, 183 + dy);
			CreateLabel("l1", 14f, txt.RESISTANCESTR, 2, 140 + dx, 292 + dy);
			CreateLabel("l1", 14f, txt.INSULATION_STR, 2, 140 + dx, 315 + dy);
			
			// Each row sits 23 pixels below the last, with 7 more after rows 2, 4, 7, 13, 15 and
			// 18 to separate the groups. After row 10 the column moves 313 pixels right and dy
			// resets, so row 11 starts again at y 115. For 144, row 3 lands at 115 + 3·23 + 7 =
			// 191 and row 10 at 366.
			for (int i = 0; i < numOfItems; i++)
			{
				
				resVal[i] = CreateLabel1("r" + i.ToString("0"), 14f, "", 0, 210 + dx, 115 + dy);
				if (i == 8 || i == 9 || i == 10)
				{
					// Rows 8 to 10 hold the per-length values and need a wider label.
					resVal[i].ClientSize = new Size(150, 22);
				}
				else
				{
					resVal[i].ClientSize = new Size(130, 22);
				}
				resName[i] = CreateLabel1("rn" + i.ToString("0"), 14f, "", 2, 208 + dx, 115 + dy);
				switch (i)
				{
					case 2:
					case 4:
					case 7:
					case 13:
					case 15:
					case 18:
						dy += 7;
						break;
				}
				switch (i)
				{
					case 10:
						dx += 313;
						dy = -23;
						break;
				}
				dy += 23;
			}
		}

		/// <summary>
		/// Maps a system code to its bit-rate text, or to an empty string for an unknown code. It
		/// also writes the code into AutomaticSetup.vmmode.
		/// </summary>
		protected string SetSpeed(short sys)
		{
			string r = "";
			switch (sys)
			{
				case 1:
					r = txt.GetText(txt.KBPS256STR);
					break;
				case 2:
					r = txt.GetText(txt.KBPS384STR);
					break;
				case 3:
					r = txt.GetText(txt.KBPS512STR);
					break;
				case 4:
					r = txt.GetText(txt.KBPS768STR);
					break;
				case 5:
					r = txt.GetText(txt.KBPS1024STR);
					break;
				case 6:
					r = txt.GetText(txt.KBPS1280STR);
					break;
				case 7:
					r = txt.GetText(txt.KBPS1536STR);
					break;
				case 8:
					r = txt.GetText(txt.KBPS2048STR);
					break;
				case 9:
					r = txt.GetText(txt.KBPS2304STR);
					break;
				case 10:
					r = txt.GetText(txt.KBPS3848STR);
					break;
				case 11:
					r = txt.GetText(txt.KBPS768STR);
					break;
				case 12:
					r = txt.GetText(txt.KBPS1344STR);
					break;
				case 13:
					r = txt.GetText(txt.KBPS1536STR);
					break;
				case 14:
					r = txt.GetText(txt.KBPS2688STR);
					break;
				case 15:
					r = txt.GetText(txt.KBPS3072STR);
					break;
				case 16:
					r = txt.GetText(txt.KBPS3848STR);
					break;
				case 17:
					r = txt.GetText(txt.KBPS5696STR);
					break;
			}
			AutoTestData.AutomaticSetup.vmmode = sys;
			return r;
		}

		protected string SetSystem(short sys)
		{
			string r = "";
			switch (sys)
			{
				case 267:
					r = txt.GetText(txt.ITVDSL35STR);
					break;
				case 266:
					r = txt.GetText(txt.ITVDSL17STR);
					break;
				case 264:
					r = txt.GetText(txt.ITVDSL8STR);
					break;
				case 268:
					r = txt.GetText(txt.ADSL2PLUSSTR);
					break;
				case 269:
					r = txt.GetText(txt.ADSLSTR);
					break;
				case 18:
					r = txt.GetText(txt.HDSL_2B1QSTR);
					break;
				case 19:
					r = txt.GetText(txt.HDSL_CAPSTR);
					break;
				case 265:
					break;
			}
			// The range checks run after the switch: codes 1 to 10 and 11 to 17 get their text
			// here, while 265 and unknown codes stay empty.
			if (sys > 0 && sys < 11)
				r = txt.GetText(txt.SHDSL_TC16STR);
			if (sys > 10 && sys < 18)
				r = txt.GetText(txt.SHDSL_TC32STR);

			AutoTestData.AutomaticSetup.vmmode = sys;
			return r;
		}

		/// <summary>
		/// Notifies, sends command 1 through MeasCmd, offers to save, drops every measurement
		/// object and closes the form with Cancel.
		/// </summary>
		protected override void esc_Click(object sender, EventArgs e)
		{
			SendMeasNotify((IntPtr)0);
			MeasCmd.cmd = 1;
			SendMeasCmd(MeasCmd);
			SaveWarn();
			this.qka = null;
			this.qka2 = null;
			this.qka3 = null;
			this.qka4 = null;
			this.qka5 = null;
			this.timer1.Dispose();
			base.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// OffDisable is 1 only during the write. The three structures go into the same file in
		/// this order. kesz is a product, so a zero from any write, or SaveCommon returning 0,
		/// makes the method return false.
		/// </summary>
		protected override bool SaveResultBin(string filenev)
		{
			int kesz = 0;
			BVar.OffDisable = 1;
			if (SaveCommon("\\Result", filenev, @var.SaveToUSB) != 0)
			{
				kesz = FileIO.WriteStructToFile<TI.BRMstruct>(TI.BRMres, "\\Result", filenev, 1, @var.SaveToUSB);
				kesz *= FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, "\\Result", filenev, 1, @var.SaveToUSB);
				kesz *= FileIO.WriteStructToFile<automaticresstruct>(AutoTestData.AutoResults, "\\Result", filenev, 1, @var.SaveToUSB);
			}
			BVar.OffDisable = 0;
			if (kesz == 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shows the 0x8d result as a graph. Each point is drawn xmode pixels wide, 5 by default or
		/// 2 when 5 would exceed 300 pixels; for example, 100 points would need 500, so xmode
		/// becomes 2.
		/// </summary>
		public void NextMeas()
		{
			xmode = 5;
            this.Name = txt.GetText(txt.NEXTSTR) + " " + txt.GetText(txt.RESULTSTR);
			this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = true;

            this.fb2.Text = txt.GetText(txt.LISTSTR);
            this.fb2.Click += new System.EventHandler(this.fb2_Click);

			freq = AutoTestData.shortn0 * AutoTestData.freqdiv;
			step = AutoTestData.shortns * AutoTestData.freqdiv;
			num = (short)AutoTestData.shortnn;

			// The x axis ends are the first and last measured frequency divided by 2000, and y
			// runs from 0 to 80.
			minx = freq / 2000;
			maxx = (freq + (step * (num - 1))) / 2000;
			miny = 0;
			maxy = 80;

			maxnx = num;
			if (maxnx * xmode > 300)
				xmode = 2;

			for (int i = 0; i < maxnx; i++)
			{
				// setxcurpos shows a value divided by 100 in dB, so dividing by 40 gives 2.5
				// pixels per dB. For example, 4000 maps to row 220 − 100 = 120.
				dat[i * xmode] = (short)(220 - (AutoTestData.AutoResults.ARNext_atC[i] / 40));
				for (int j = 1; j < xmode; j++)
					dat[i * xmode + j] = dat[i * xmode];
			}
			// A column whose row 0 holds -32768 gets n 0, which stops the loop below. Point 0
			// repeats column 1, so the first limit covers the graph from its left edge up to
			// column 1's n.
			for (int i = 0; i < 12; i++)
			{
				if (AutoTestData.t.freqresplim[0, i] != -32768)
				{
					if (i == 0)
					{
						this.imptolndat[i] = AutoTestData.t.freqresplim[0, i + 1];
						this.imptoldatd[i] = (short)(220 - (AutoTestData.t.freqresplim[6, i + 1] / 40));
					}
					else
					{
						this.imptolndat[i] = AutoTestData.t.freqresplim[0, i];
						this.imptoldatd[i] = (short)(220 - (AutoTestData.t.freqresplim[6, i] / 40));
					}
				}
				else
					this.imptolndat[i] = 0;
			}

			int t = 0;
			int k = 0;
			float fcsat;
			int st = 0;
			int lasst = 0;
			// For each tolerance point, t walks to the first measured point whose k = (freq +
			// step·t)/8625 reaches the point's n, or to the last point, and points lasst to t get
			// that limit. Example: freq 8625·10, step 8625 and n 12 stop at t 2 and fill points 0
			// to 2.
			for (int i = 0; i < 12; i++)
			{
				fcsat = (float)(freq + (step * t));
				k = (int)(fcsat / 8625.0f);
				int j;
				if (imptolndat[i] == 0)
					break;
				while (imptolndat[i] > k && t < maxnx - 1)
				{
					t++;
					fcsat = (float)(freq + (step * t));
					k = (int)(fcsat / 8625.0f);
				}
				st = t;
				// If t did not move, the point adds nothing. The point at lasst is rewritten by
				// the next segment, so each boundary takes the later limit.
				if (st != lasst)
				{
					for (j = lasst; j <= st; j++)
					{
						toldatd[j * xmode] = imptoldatd[i];
						// The inner fill writes the remaining xmode - 1 entries of the point.
						for (int q = 1; q < xmode; q++)
							toldatd[j * xmode + q] = imptoldatd[i];
					}
					lasst = st;
				}
			}

			// The box is drawn before and again after the tolerance curve; the result curve and
			// the cursor are drawn on top.
			this.DrawXYGraphBox(370, 89, maxnx * xmode - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 2, 0);
			this.DrawToler(this.toldatd, Const.GRAPHTOLERPEN, true, false, 0, MeasForm.gresb.Width);
			this.DrawXYGraphBox(370, 89, maxnx * xmode - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 1, 0);
			this.DrawGraph(this.dat, Const.GRAPHRESULTPEN, false, 0, maxnx * xmode - 1);
			this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			this.xndimenzio = CreateLabel1("xndim", 14f, "(n)", 1, 370 + maxnx * xmode / 2, 354);
			// The x labels show the first and last frequency divided by 8625, the same n value the
			// cursor text shows.
			this.xnvalmin = CreateLabel1("xnmin", 14f, (freq / 8625).ToString(), 0, 370, 354);
			this.xnvalmax = CreateLabel1("xnmax", 14f, ((freq + (step * (num - 1))) / 8625).ToString(), 2, 370 + (maxnx * xmode), 354);
			this.curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 500, 378);
			curconstl.ForeColor = Const.REDTXTCOLOR;
			this.curvarl = CreateLabel1("curvar", 14f, " ", 0, 502, 378);
			this.curvarl1 = CreateLabel1("curvar1", 14f, " ", 0, 504, 402);
			this.curvarl.ForeColor = Const.REDTXTCOLOR;
			this.curvarl1.ForeColor = Const.REDTXTCOLOR;
			// The cursor labels must exist before setxcurpos fills them, and the cursor is then
			// drawn again.
			this.setxcurpos();
			this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			MeasForm.gresb.MouseDown += new MouseEventHandler(this.gresb_MouseDown);
		}

		/// <summary>
		/// xcurpos / xmode is the index of the point under the cursor. Its frequency is shown
		/// divided by 2e6 together with its n value, and its result divided by 100 in dB.
		/// </summary>
		private void setxcurpos()
		{
			float fcurr = (float)(freq + (step * (xcurpos / xmode)));
			int kcsat = (int)(fcurr / 8625.0f);
			this.curvarl.Text = (fcurr / 2e6f).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + kcsat.ToString() + ") ";
			SetLabelSize(this.curvarl);
			this.curvarl1.Text = ((float)(AutoTestData.AutoResults.ARNext_atC[xcurpos / xmode] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
			SetLabelSize(this.curvarl1);
		}

		/// <summary>
		/// Lists the maxnx measured values in a dialog and drops the dialog reference once it
		/// closes.
		/// </summary>
		private void fb2_Click(object sender, EventArgs e)
		{
			int solom = 0;
			ListResult colusz = new ListResult(AutoTestData.AutoResults.ARNext_atC, maxnx, solom, 9);
			colusz.ShowDialog();
			colusz = null;
		}

		private void gresb_MouseDown(object sender, MouseEventArgs e)
		{
			if (System.Windows.Forms.MouseButtons.Left == e.Button)
			{
				// Snaps the cursor to the start of the point under the click: with xmode 5, X 23
				// becomes 20, which is point 4.
				xcurpos = (((int)((float)e.X / (float)xmode)) * xmode);
				setxcurpos();
				DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			}
		}

		/// <summary>
		/// Fixed layout that SaveResultBin writes as one record; MarshalAs keeps result at 22
		/// floats. result is indexed like resVal: 0–4 resistance, 5–7 insulation, 8–10 per length,
		/// 11–15 capacitance, 16–21 voltage.
		/// </summary>
		public struct BRMstruct
		{
			public short length;
			public short system;
			public bool qualif;
			public bool polar;
			public bool manloop;
			public bool elc;
			public int mode;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
			public float[] result;
		}

	}
}
