/*
 * Shows stored balance measurement results as one or two dB-versus-frequency plots, with a movable
 * cursor, a numeric cursor readout and buttons that open the values as a list. The constructor
 * reads the test setup from the shared AutoTestData state and remaps vmmode 11 by its sysindmode.
 * It then takes one of two drawing paths: a fixed kHz scan, or a frequency graph whose scan comes
 * from shortn0, shortns and shortnn. Each path converts the stored results into pixel rows and
 * builds a stepped tolerance line from the limit table. It then draws the boxes and curves and
 * places the cursor through setxcurpos. The arrow buttons, the repeat timer and clicks on either
 * plot all move the shared xcurpos and call setxcurpos to keep the readout in step. In document
 * mode the constructor also captures the screen, writes the list and closes the form by itself.
 */
using System;
using Microsoft.WindowsCE.Forms;

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DorroDor
{
	/// <summary>
	/// The form runs all its work from the constructor, so the setup in AutoTestData and the result
	/// arrays must be filled before it is created.
	/// </summary>
	internal class BalanceResult : MeasForm
	{
		/// <summary>
		/// Repeats cursor moves every 200 ms while an arrow button is held; the MouseDown handlers
		/// enable it and the MouseUp handlers disable it.
		/// </summary>
		private Timer CursorTimer;

		private Label xndimenzio;

		private Label xnvalmin;

		private Label xnvalmax;

		private Label xndimenzio2;

		private Label xnvalmin2;

		private Label xnvalmax2;

		private Label curconstl;

		private Label curvarl;

		private Label curvarl1;

		private Label curvarl2;

		private Label resatc;

		private Label resatr;

		/// <summary>
		/// Axis limits passed to DrawXYGraphBox. These and the other static fields are shared by
		/// every instance, and each constructor call overwrites them.
		/// </summary>
		private static int minx;

		private static int maxx;

		private static int miny;

		private static int maxy;

		/// <summary>
		/// Number of plot columns: 600 for one plot, 300 for each of two side-by-side plots.
		/// </summary>
		private static int maxnx;

		/// <summary>
		/// Last valid cursor column, maxnx - 1; the arrow handlers and the timer clamp xcurpos to
		/// it.
		/// </summary>
		private static int windowmaxnx;

		/// <summary>
		/// Pixels moved by one arrow click; both drawing paths set it to 1.
		/// </summary>
		private static int xmode;

		/// <summary>
		/// The mode the form was opened with. Unlike wmode, the kHz path never changes it, so the
		/// second-plot checks and the list buttons go by the caller's choice.
		/// </summary>
		private static int modein;

		/// <summary>
		/// List format passed to ListResult for vmmode 12 and 30; other modes pass 7.
		/// </summary>
		private static int reslstmode = 16;

		private int freq;

		private int step;

		private int num;

		/// <summary>
		/// Working plot mode. It selects the 300- or 600-column index scale and is forced to 2 by
		/// the kHz path.
		/// </summary>
		private int wmode;

		/// <summary>
		/// Direction of the held arrow: 0 left, 1 right.
		/// </summary>
		private int CurDir = 1;

		/// <summary>
		/// Extra pixels added per timer tick; it grows while the arrow stays held and is reset on
		/// release.
		/// </summary>
		private int CurSpeedUp;

		/// <summary>
		/// Pixel row per column for the first plot, computed as 220 - value / 40.
		/// </summary>
		private short[] dat = new short[600];

		/// <summary>
		/// Pixel row per column for the second plot, filled only when two plots are drawn.
		/// </summary>
		private short[] dat2 = new short[600];

		private short[] toldatu = new short[600];

		/// <summary>
		/// Tolerance pixel row per plot column, filled segment by segment from the limit table.
		/// </summary>
		private short[] toldatd = new short[600];

		private short[] imptoldatu = new short[13];

		/// <summary>
		/// Pixel row of each tolerance limit, mapped with the same 220 - value / 40 formula as the
		/// results.
		/// </summary>
		private short[] imptoldatd = new short[13];

		/// <summary>
		/// Tone or frequency number at which each tolerance segment ends; a zero entry marks the
		/// end of the list.
		/// </summary>
		private short[] imptolndat = new short[13];

		/// <summary>
		/// Builds the whole display. The order matters: the setup is remapped first, then freq,
		/// step, num and freqdiv are set, then the samples are mapped and drawn, and only then does
		/// setxcurpos read those fields.
		/// </summary>
		public BalanceResult(int mode)
		{
			base.ValidRes = true;
			wmode = mode;
			modein = mode;
			// Cleared on every open; only the document branch at the end sets it again.
			AutoTestData.docmode = false;
			// The second list button is wired only for two plots; it lists the values of the other
			// end.
			if (mode == 2)
			{
				fb5.Text = txt.GetText(txt.LISTSTR);
				fb5.Click += fb5_Click;
			}
			base.Name = txt.GetText(txt.BALANCESTR);
			HeadMenu.Text = txt.GetText(txt.BALANCESTR);
			startstopButton.Visible = false;
			prnscrButton.Enabled = true;
			helpButton.Enabled = false;
			fb2.Text = txt.GetText(txt.LISTSTR);
			fb2.Click += fb2_Click;
			ArrowLeftButton.Enabled = true;
			ArrowLeftButton.Visible = true;
			ArrowLeftButton.Location = new Point(663, 366);
			// Both Click and DoubleClick are wired, so two quick taps still move the cursor twice.
			ArrowLeftButton.DoubleClick += ArrowLeftButton_Click;
			ArrowLeftButton.Click += ArrowLeftButton_Click;
			ArrowLeftButton.MouseDown += ArrowLeftButton_MouseDown;
			ArrowLeftButton.MouseUp += ArrowLeftButton_MouseUp;
			ArrowRightButton.Enabled = true;
			ArrowRightButton.Visible = true;
			ArrowRightButton.Location = new Point(745, 366);
			ArrowRightButton.DoubleClick += ArrowRightButton_Click;
			ArrowRightButton.Click += ArrowRightButton_Click;
			ArrowRightButton.MouseDown += ArrowRightButton_MouseDown;
			ArrowRightButton.MouseUp += ArrowRightButton_MouseUp;
			// Created disabled; only a MouseDown on an arrow starts it.
			CursorTimer = new Timer();
			CursorTimer.Interval = 200;
			CursorTimer.Tick += Cursor_Tick;
			CursorTimer.Enabled = false;
			// vmmode 11 is never drawn as it stands. It becomes 28, 29, 30, 31 or 32 by
			// sysindmode, and some branches also fix the scan or freqdiv here.
			int vmmode = AutoTestData.AutomaticSetup.vmmode;
			if (AutoTestData.AutomaticSetup.vmmode == 11)
			{
				switch (AutoTestData.AutomaticSetup.sysindmode)
				{
				case 0:
					vmmode = 30;
					freq = 200;
					step = 20;
					num = 171;
					break;
				case 1:
				case 2:
				case 3:
				case 4:
					AutoTestData.freqdiv = 2000;
					vmmode = 28;
					break;
				case 5:
				case 6:
				case 7:
				case 8:
					AutoTestData.freqdiv = 2000;
					vmmode = 29;
					break;
				case 9:
					vmmode = 31;
					// A single-point scan at the configured frequency: step 0 and num 1 make every
					// column read result index 0.
					freq = AutoTestData.AutomaticSetup.sysindfreq;
					step = 0;
					num = 1;
					break;
				case 10:
				case 11:
				case 12:
					vmmode = 32;
					break;
				}
			}
			// Set by the two frequency-graph cases; the mapping and drawing block after the switch
			// runs only when it is true.
			bool freqgraph = false;
			switch (vmmode)
			{
			case 33:
			case 101:
			case 102:
			case 103:
			case 104:
			case 105:
			case 106:
			case 114:
			case 120:
			case 121:
			case 122:
			case 123:
			case 124:
			case 125:
			case 126:
			case 127:
			case 133:
			case 134:
			case 135:
			case 230:
			case 231:
			case 232:
			case 233:
			case 234:
			case 235:
			case 236:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 14:
			case 20:
			case 21:
			case 22:
			case 23:
			case 24:
			case 25:
			case 26:
			case 27:
			case 32:
			case 34:
			case 35:
			case 28:
			case 29:
				// 28 and 29 keep the freqdiv of 2000 set by the remap above; every other mode in
				// this group uses 8625.
				if (vmmode != 28 && vmmode != 29)
				{
					AutoTestData.freqdiv = 8625;
				}
				// Here freq and step are scaled by freqdiv, so dividing by freqdiv gives back the
				// tone number shown under the axis. For example, shortn0 = 6 gives a freq of 51750
				// and an "n" label of 6.
				freq = AutoTestData.shortn0 * AutoTestData.freqdiv;
				step = AutoTestData.shortns * AutoTestData.freqdiv;
				num = (short)AutoTestData.shortnn;
				// The axis end labels show the first and last tone numbers. For example, shortn0 =
				// 6, shortns = 2 and shortnn = 10 give (51750 + 17250 * 9) / 8625 = 24 at the
				// right end.
				if (mode == 1)
				{
					xndimenzio = CreateLabel1("xndim", 14f, "(n)", 1, 354, 354);
					xnvalmin = CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 54, 354);
					xnvalmax = CreateLabel1("xnmax", 14f, ((freq + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 654, 354);
				}
				if (mode == 2)
				{
					xndimenzio = CreateLabel1("xndim", 14f, "(n)", 1, 504, 354);
					xnvalmin = CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 354, 354);
					xnvalmax = CreateLabel1("xnmax", 14f, ((freq + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 654, 354);
					xndimenzio2 = CreateLabel1("xndim", 14f, "(n)", 1, 170, 354);
					xnvalmin2 = CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 20, 354);
					xnvalmax2 = CreateLabel1("xnmax", 14f, ((freq + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 320, 354);
				}
				freqgraph = true;
				break;
			case 7:
			case 8:
			case 10:
			case 107:
			case 108:
			case 237:
			case 238:
			case 239:
				// These modes use freqdiv 2000 and leave the axis labels empty, so the "(n)" axis
				// is not shown.
				AutoTestData.freqdiv = 2000;
				freq = AutoTestData.shortn0 * AutoTestData.freqdiv;
				step = AutoTestData.shortns * AutoTestData.freqdiv;
				num = (short)AutoTestData.shortnn;
				if (mode == 1)
				{
					xndimenzio = CreateLabel1("xndim", 14f, "", 1, 354, 354);
					xnvalmin = CreateLabel1("xnmin", 14f, "", 0, 54, 354);
					xnvalmax = CreateLabel1("xnmax", 14f, "", 2, 654, 354);
				}
				if (mode == 2)
				{
					xndimenzio = CreateLabel1("xndim", 14f, "", 1, 504, 354);
					xnvalmin = CreateLabel1("xnmin", 14f, "", 0, 354, 354);
					xnvalmax = CreateLabel1("xnmax", 14f, "", 2, 654, 354);
					xndimenzio2 = CreateLabel1("xndim", 14f, "", 1, 170, 354);
					xnvalmin2 = CreateLabel1("xnmin", 14f, "", 0, 20, 354);
					xnvalmax2 = CreateLabel1("xnmax", 14f, "", 2, 320, 354);
				}
				freqgraph = true;
				break;
			case 12:
			case 30:
			case 31:
				{
					// A fixed 35-point scan from 200 in steps of 100, unless sysindmode 9 has
					// already set a single point.
					if (vmmode != 31)
					{
						freq = 200;
						step = 100;
						num = 35;
					}
					miny = 0;
					maxy = 80;
					// Always drawn as two plots, whatever mode the caller passed; wmode follows,
					// but modein keeps the caller's value.
					mode = 2;
					wmode = mode;
					reslstmode = 16;
					minx = freq;
					maxx = freq + step * (num - 1);
					maxnx = 600;
					xmode = 1;
					if (mode == 2)
					{
						maxnx = 300;
					}
					windowmaxnx = maxnx - 1;
					// With freqdiv 1, tone numbers equal raw frequencies, so the limit table is
					// compared with freq directly.
					AutoTestData.freqdiv = 1;
					int j;
					// Each column reads the scan point j * num / 300, so every point fills about
					// 300 / num columns. A stored value of 4000 becomes row 220 - 100 = 120, and
					// 8000 becomes row 20.
					for (j = 0; j < maxnx; j++)
					{
						int idx = j * num / 300;
						if (wmode == 1)
						{
							idx = j * num / 600;
						}
						dat[j] = (short)(220 - AutoTestData.AutoResults.ARBalance_atC[idx] / 40);
						if (mode == 2)
						{
							dat2[j] = (short)(220 - AutoTestData.AutoResults.ARBalance_atR[idx] / 40);
						}
					}
					// Copies up to 12 limits from vffreqresplim. Row 0 gives the end point of each
					// segment and row 6 its level.
					for (j = 0; j < 12; j++)
					{
						if (AutoTestData.t.vffreqresplim[0, j] != -32768)
						{
							if (j == 0)
							{
								imptolndat[j] = AutoTestData.t.vffreqresplim[0, j];
								if (AutoTestData.t.vffreqresplim[6, j] != -32768)
								{
									imptoldatd[j] = (short)(220 - AutoTestData.t.vffreqresplim[6, j] / 40);
								}
								else
								{
									// A limit with no level in row 6 is drawn at the fixed row
									// 240.
									imptoldatd[j] = 240;
								}
							}
							else
							{
								imptolndat[j] = AutoTestData.t.vffreqresplim[0, j];
								if (AutoTestData.t.vffreqresplim[6, j] != -32768)
								{
									imptoldatd[j] = (short)(220 - AutoTestData.t.vffreqresplim[6, j] / 40);
								}
								else
								{
									imptoldatd[j] = 240;
								}
							}
						}
						else
						{
							// A missing end point stops the list; the segment loop below breaks at
							// the first zero.
							imptolndat[j] = 0;
						}
					}
					// Turns the limits into a stepped line. For each limit, n advances past the
					// scan points whose tone number is below the limit. The columns from nstart to
					// nend then take that limit's row. For example, with freq 6, step 1, num 20
					// and a limit of 10, n stops at 5, and columns 0 to 5 * 599 / 20 = 149 are
					// filled.
					int n = 0;
					int nend = 0;
					int nstart = 0;
					for (int k = 0; k < 12; k++)
					{
						float f = freq + step * n;
						int fn = (int)(f / (float)AutoTestData.freqdiv);
						if (imptolndat[k] == 0)
						{
							break;
						}
						while (imptolndat[k] > fn && n < num)
						{
							f = freq + step * n;
							fn = (int)(f / (float)AutoTestData.freqdiv);
							n++;
						}
						nend = n;
						if (nend != nstart)
						{
							// The range is inclusive, so the boundary column is written again by
							// the next segment. Because n never exceeds num, to never exceeds
							// windowmaxnx.
							int from = nstart * windowmaxnx / num;
							int to = nend * windowmaxnx / num;
							while (from <= to)
							{
								toldatd[from] = imptoldatd[k];
								from++;
							}
							nstart = nend;
						}
					}
					resatc = CreateLabel1("resatc", 14f, txt.GetText(txt.ATMASTERENDSTR), 1, 450, 50);
					resatr = CreateLabel1("resatr", 14f, txt.GetText(txt.ATSLAVEENDSTR), 1, 110, 50);
					resatc.Visible = true;
					resatr.Visible = true;
					// The right plot at x 354 shows the first result set and the left plot at x 20
					// shows the second. The boxes with the 100-offset flags belong to the left
					// plot.
					if (mode == 2)
					{
						if (AutoTestData.AutomaticSetup.vmmode == 11)
						{
							// Tested on the original vmmode, not the remapped one: for vmmode 11
							// no tolerance line is drawn.
							DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 0, 0);
							DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
							DrawCur(xcurpos, Const.GRAPHCURSORPEN);
							DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 100, 0);
							DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
							DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
						}
						else
						{
							// The box is drawn before each layer. The tolerance line goes first
							// and the result curve after it, so the curve is painted over the
							// tolerance.
							DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 2, 0);
							DrawToler(toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb.Width);
							DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 1, 0);
							DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
							DrawCur(xcurpos, Const.GRAPHCURSORPEN);
							DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 102, 0);
							DrawToler(toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb2.Width);
							DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 101, 0);
							DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
							DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
						}
						// The axis-value labels are created empty here; the kHz path shows values
						// only through the cursor readout.
						xndimenzio = CreateLabel1("xndim", 14f, "", 1, 504, 354);
						xnvalmin = CreateLabel1("xnmin", 14f, "", 0, 354, 354);
						xnvalmax = CreateLabel1("xnmax", 14f, "", 2, 654, 354);
						xndimenzio2 = CreateLabel1("xndim", 14f, "", 1, 170, 354);
						xnvalmin2 = CreateLabel1("xnmin", 14f, "", 0, 20, 354);
						xnvalmax2 = CreateLabel1("xnmax", 14f, "", 2, 320, 354);
						curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 378);
						curconstl.ForeColor = Const.KISZEL_COLORRED;
						curvarl = CreateLabel1("curvar", 14f, " ", 0, 302, 378);
						curvarl1 = CreateLabel1("curvar1", 14f, " ", 0, 504, 402);
						curvarl2 = CreateLabel1("curvar2", 14f, " ", 2, 170, 402);
						curvarl.ForeColor = Const.KISZEL_COLORRED;
						curvarl1.ForeColor = Const.KISZEL_COLORRED;
						curvarl2.ForeColor = Const.KISZEL_COLORRED;
						// Must follow the label creation, because setxcurpos writes into curvarl,
						// curvarl1 and curvarl2.
						setxcurpos();
						gresb.MouseDown += gresb_MouseDown;
						gresb2.MouseDown += gresb2_MouseDown;
					}
					break;
				}
			case 9:
			case 11:
			case 13:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 109:
			case 110:
			case 111:
			case 112:
			case 113:
			case 115:
			case 116:
			case 117:
			case 118:
			case 119:
			case 128:
			case 129:
			case 130:
			case 131:
			case 132:
				break;
			}
			if (freqgraph)
			{
				// The axis range is the first and last scan frequencies divided by 2000, whatever
				// freqdiv is.
				minx = freq / 2000;
				maxx = (freq + step * (num - 1)) / 2000;
				miny = 0;
				maxy = 80;
				xmode = 1;
				maxnx = 600;
				if (mode == 2)
				{
					maxnx = 300;
				}
				windowmaxnx = maxnx - 1;
				// Same sample mapping as the kHz path: index i * num / 300 for two plots, or i *
				// num / 600 for one plot of 600 columns.
				for (int i = 0; i < maxnx; i++)
				{
					// For vmmode 14 and 233 in mode 2, the 300 columns are read on the
					// 300-column scale. Mode 1 uses the 600-column scale.
					if ((AutoTestData.AutomaticSetup.vmmode == 14 || AutoTestData.AutomaticSetup.vmmode == 233) && i < 300 && wmode == 2)
					{
						int idx = i * num / 300;
						dat[i] = (short)(220 - AutoTestData.AutoResults.ARBalance_atC[idx] / 40);
						if (mode == 2)
						{
							dat2[i] = (short)(220 - AutoTestData.AutoResults.ARBalance_atR[idx] / 40);
						}
					}
					else
					{
						int idx = i * num / 300;
						if (wmode == 1)
						{
							idx = i * num / 600;
						}
						dat[i] = (short)(220 - AutoTestData.AutoResults.ARBalance_atC[idx] / 40);
						if (wmode == 2)
						{
							dat2[i] = (short)(220 - AutoTestData.AutoResults.ARBalance_atR[idx] / 40);
						}
					}
				}
				// Same limit table build as above, but taken from freqresplim, using row 0 for end
				// points and row 4 for levels.
				for (int i = 0; i < 12; i++)
				{
					if (AutoTestData.t.freqresplim[0, i] != short.MinValue)
					{
						if (i == 0)
						{
							imptolndat[i] = AutoTestData.t.freqresplim[0, i];
							if (AutoTestData.t.freqresplim[4, i] != short.MinValue)
							{
								imptoldatd[i] = (short)(220 - AutoTestData.t.freqresplim[4, i] / 40);
							}
							else
							{
								imptoldatd[i] = 240;
							}
						}
						else
						{
							imptolndat[i] = AutoTestData.t.freqresplim[0, i];
							if (AutoTestData.t.freqresplim[4, i] != short.MinValue)
							{
								imptoldatd[i] = (short)(220 - AutoTestData.t.freqresplim[4, i] / 40);
							}
							else
							{
								imptoldatd[i] = 240;
							}
						}
					}
					else
					{
						imptolndat[i] = 0;
					}
				}
				{
					// The same stepped-line construction as in the kHz path, with tone numbers
					// computed using this mode's freqdiv.
					int n = 0;
					int nend = 0;
					int nstart = 0;
					for (int k = 0; k < 12; k++)
					{
						float f = freq + step * n;
						int fn = (int)(f / (float)AutoTestData.freqdiv);
						if (imptolndat[k] == 0)
						{
							break;
						}
						while (imptolndat[k] > fn && n < num)
						{
							f = freq + step * n;
							fn = (int)(f / (float)AutoTestData.freqdiv);
							n++;
						}
						nend = n;
						if (nend != nstart)
						{
							int from = nstart * windowmaxnx / num;
							int to = nend * windowmaxnx / num;
							while (from <= to)
							{
								toldatd[from] = imptoldatd[k];
								from++;
							}
							nstart = nend;
						}
					}
				}
				// A single 600-column plot at x 54 with tolerance, result curve, cursor readout
				// and click-to-move; only this plot's MouseDown is wired.
				if (mode == 1)
				{
					DrawXYGraphBox(54, 89, windowmaxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 2, 0);
					DrawToler(toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb.Width);
					DrawXYGraphBox(54, 89, windowmaxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 1, 0);
					DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
					curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 237, 384);
					curconstl.ForeColor = Const.KISZEL_COLORRED;
					curvarl = CreateLabel1("curvar", 14f, " ", 0, 239, 384);
					curvarl1 = CreateLabel1("curvar1", 14f, " ", 0, 420, 384);
					curvarl.ForeColor = Const.KISZEL_COLORRED;
					curvarl1.ForeColor = Const.KISZEL_COLORRED;
					setxcurpos();
					DrawCur(xcurpos, Const.GRAPHCURSORPEN);
					gresb.MouseDown += gresb_MouseDown;
				}
				if (mode == 2)
				{
					// For vmmode 11 both plots are drawn without a tolerance line.
					if (AutoTestData.AutomaticSetup.vmmode == 11)
					{
						DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 0, 0);
						DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
						DrawCur(xcurpos, Const.GRAPHCURSORPEN);
						DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 100, 0);
						DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
						DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
					}
					else
					{
						DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 2, 0);
						DrawToler(toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb.Width);
						DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 1, 0);
						DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
						DrawCur(xcurpos, Const.GRAPHCURSORPEN);
						DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 102, 0);
						DrawToler(toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb2.Width);
						DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 101, 0);
						DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
						DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
					}
					curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 378);
					curconstl.ForeColor = Const.KISZEL_COLORRED;
					curvarl = CreateLabel1("curvar", 14f, " ", 0, 302, 378);
					curvarl1 = CreateLabel1("curvar1", 14f, " ", 0, 504, 402);
					curvarl2 = CreateLabel1("curvar2", 14f, " ", 2, 170, 402);
					curvarl.ForeColor = Const.KISZEL_COLORRED;
					curvarl1.ForeColor = Const.KISZEL_COLORRED;
					curvarl2.ForeColor = Const.KISZEL_COLORRED;
					// End labels are placed over each plot: the right one over the first result
					// set, the left over the second.
					resatc = CreateLabel1("resatc", 14f, txt.GetText(txt.ATCENTRALENDSTR), 1, 505, 60);
					resatr = CreateLabel1("resatr", 14f, txt.GetText(txt.ATREMOTEENDSTR), 1, 170, 60);
					setxcurpos();
					gresb.MouseDown += gresb_MouseDown;
					gresb2.MouseDown += gresb2_MouseDown;
				}
			}
			// Document mode runs without user input: it optionally captures the screen, writes the
			// list, then closes and cleans up.
			if (@var.dir_type == 2)
			{
				AutoTestData.docmode = true;
				_ = @var.setupdocument.Setup;
				if (@var.setupdocument.Graphics)
				{
					// The form is shown and pending messages are processed so it is painted before
					// docPrintSzkrin captures it.
					Show();
					Application.DoEvents();
					docPrintSzkrin();
					AutoTestData.picidx++;
					// Marks a new page in the document and then records the picture number just
					// taken.
					AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
					AutomaticTest.docresline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
				}
				// Produces the list as if the list button had been pressed; the null sender and
				// args are not used by the handler.
				fb2_Click(null, null);
				Close();
				_ = (@var.doctype.HtmlType | @var.doctype.PdfType);
				_ = @var.doctype.CsvType;
				// Disposes the labels and graph boxes after Close, then runs the escape handler
				// with null arguments.
				finishclass();
				esc_Click(null, null);
			}
		}

		/// <summary>
		/// Updates the cursor readout for pixel xcurpos. The frequency is that of the scan point
		/// whose dB values are shown. For example, with num = 35, 300 columns and xcurpos = 150,
		/// 150 * 35 / 300 = 17, so the frequency is 200 + 17 * 100 = 1900.
		/// </summary>
		private void setxcurpos()
		{
			// The dB readout and the frequency use the same pixel-to-index mapping as the plot, so
			// both match the drawn curve.
			int idx = xcurpos * num / 300;
			if (wmode == 1)
			{
				idx = xcurpos * num / 600;
			}
			float curfreq = freq + step * idx;
			int curn = (int)(curfreq / (float)AutoTestData.freqdiv);
			int vmmode = AutoTestData.AutomaticSetup.vmmode;
			// This is a different remap from the one in the constructor. sysindmode 0 and 9 map
			// to 12 and show kHz; all others map to 4 or 14 and show MHz.
			if (AutoTestData.AutomaticSetup.vmmode == 11)
			{
				switch (AutoTestData.AutomaticSetup.sysindmode)
				{
				case 0:
					vmmode = 12;
					break;
				case 1:
				case 2:
				case 3:
				case 4:
					vmmode = 4;
					break;
				case 5:
				case 6:
				case 7:
				case 8:
					vmmode = 14;
					break;
				case 9:
					vmmode = 12;
					break;
				case 10:
				case 11:
				case 12:
					vmmode = 14;
					break;
				}
			}
			switch (vmmode)
			{
			case 33:
			case 34:
			case 35:
			case 101:
			case 102:
			case 103:
			case 104:
			case 105:
			case 106:
			case 114:
			case 120:
			case 121:
			case 122:
			case 123:
			case 124:
			case 125:
			case 126:
			case 127:
			case 133:
			case 134:
			case 135:
			case 230:
			case 231:
			case 232:
			case 233:
			case 234:
			case 235:
			case 236:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 14:
			case 20:
			case 21:
			case 22:
			case 23:
			case 24:
			case 25:
			case 26:
			case 27:
				curvarl.Text = (curfreq / 2000000f).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + curn + ") ";
				SetLabelSize(curvarl);
				curvarl1.Text = (AutoTestData.AutoResults.ARBalance_atC[idx] / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
				SetLabelSize(curvarl1);
				if (modein == 2)
				{
					curvarl2.Text = (AutoTestData.AutoResults.ARBalance_atR[idx] / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
					SetLabelSize(curvarl2);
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
				curvarl.Text = (curfreq / 2000000f).ToString("0.000") + txt.GetText(txt.MHZSTR);
				SetLabelSize(curvarl);
				curvarl1.Text = (AutoTestData.AutoResults.ARBalance_atC[idx] / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
				SetLabelSize(curvarl1);
				if (modein == 2)
				{
					curvarl2.Text = (AutoTestData.AutoResults.ARBalance_atR[idx] / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
					SetLabelSize(curvarl2);
				}
				break;
			case 12:
				curvarl.Text = (curfreq / 1000f).ToString("0.000") + txt.GetText(txt.KHZSTR);
				SetLabelSize(curvarl);
				curvarl1.Text = (AutoTestData.AutoResults.ARBalance_atC[idx] / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
				curvarl2.Text = (AutoTestData.AutoResults.ARBalance_atR[idx] / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
				SetLabelSize(curvarl1);
				SetLabelSize(curvarl2);
				break;
			}
		}

		/// <summary>
		/// Releases the graph boxes and the labels the constructor created; it is called only from
		/// the document branch.
		/// </summary>
		private void finishclass()
		{
			DrawXYGraphBoxdispose();
			xndimenzio.Dispose();
			xnvalmin.Dispose();
			xnvalmax.Dispose();
			curconstl.Dispose();
			curvarl.Dispose();
			curvarl1.Dispose();
			// Mode 1 frequency graphs never create the second-plot labels, so they are disposed
			// only for vmmode 12 or when the form was opened in mode 2.
			if (AutoTestData.AutomaticSetup.vmmode == 12 || modein == 2)
			{
				curvarl2.Dispose();
				xndimenzio2.Dispose();
				xnvalmin2.Dispose();
				xnvalmax2.Dispose();
				resatc.Dispose();
				resatr.Dispose();
			}
		}

		/// <summary>
		/// Opens a list of the results. Which array, resmode and list format are used depends on
		/// the remapped vmmode and on modein.
		/// </summary>
		private void fb2_Click(object sender, EventArgs e)
		{
			int resmode = 0;
			int vmmode = AutoTestData.AutomaticSetup.vmmode;
			// The same vmmode 11 remap as in the constructor, without the scan settings, so 31 and
			// 32 list in format 7 and 30 lists in format reslstmode.
			if (AutoTestData.AutomaticSetup.vmmode == 11)
			{
				switch (AutoTestData.AutomaticSetup.sysindmode)
				{
				case 0:
					vmmode = 30;
					break;
				case 1:
				case 2:
				case 3:
				case 4:
					vmmode = 28;
					break;
				case 5:
				case 6:
				case 7:
				case 8:
					vmmode = 29;
					break;
				case 9:
					vmmode = 31;
					break;
				case 10:
				case 11:
				case 12:
					vmmode = 32;
					break;
				}
			}
			switch (vmmode)
			{
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 10:
			case 13:
			case 14:
			case 20:
			case 21:
			case 22:
			case 23:
			case 24:
			case 25:
			case 26:
			case 27:
			case 28:
			case 29:
			case 31:
			case 32:
			case 33:
			case 34:
			case 35:
			case 101:
			case 102:
			case 103:
			case 104:
			case 105:
			case 106:
			case 107:
			case 108:
			case 114:
			case 120:
			case 121:
			case 122:
			case 123:
			case 124:
			case 125:
			case 126:
			case 127:
			case 133:
			case 134:
			case 135:
			case 230:
			case 231:
			case 232:
			case 233:
			case 234:
			case 235:
			case 236:
			case 237:
			case 238:
			case 239:
				// With two plots this button lists ARBalance_atR with resmode 2, and fb5 lists
				// ARBalance_atC; with one plot it lists ARBalance_atC with resmode 0.
				if (modein == 2)
				{
					new ListResult(AutoTestData.AutoResults.ARBalance_atR, num, 2, 7);
				}
				else
				{
					new ListResult(AutoTestData.AutoResults.ARBalance_atC, num, 0, 7);
				}
				Application.DoEvents();
				break;
			// The kHz modes always list ARBalance_atR with the reslstmode format.
			case 12:
			case 30:
				resmode = 2;
				new ListResult(AutoTestData.AutoResults.ARBalance_atR, num, resmode, reslstmode);
				Application.DoEvents();
				break;
			case 9:
			case 11:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 109:
			case 110:
			case 111:
			case 112:
			case 113:
			case 115:
			case 116:
			case 117:
			case 118:
			case 119:
			case 128:
			case 129:
			case 130:
			case 131:
			case 132:
				break;
			}
		}

		/// <summary>
		/// Lists ARBalance_atC. It is wired only when the form is opened in mode 2, and it uses the
		/// same remap as fb2_Click.
		/// </summary>
		private void fb5_Click(object sender, EventArgs e)
		{
			int resmode = 0;
			int vmmode = AutoTestData.AutomaticSetup.vmmode;
			if (AutoTestData.AutomaticSetup.vmmode == 11)
			{
				switch (AutoTestData.AutomaticSetup.sysindmode)
				{
				case 0:
					vmmode = 30;
					break;
				case 1:
				case 2:
				case 3:
				case 4:
					vmmode = 28;
					break;
				case 5:
				case 6:
				case 7:
				case 8:
					vmmode = 29;
					break;
				case 9:
					vmmode = 31;
					break;
				case 10:
				case 11:
				case 12:
					vmmode = 32;
					break;
				}
			}
			switch (vmmode)
			{
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 10:
			case 13:
			case 14:
			case 20:
			case 21:
			case 22:
			case 23:
			case 24:
			case 25:
			case 26:
			case 27:
			case 28:
			case 29:
			case 31:
			case 32:
			case 33:
			case 34:
			case 35:
			case 101:
			case 102:
			case 103:
			case 104:
			case 105:
			case 106:
			case 107:
			case 108:
			case 114:
			case 120:
			case 121:
			case 122:
			case 123:
			case 124:
			case 125:
			case 126:
			case 127:
			case 133:
			case 134:
			case 135:
			case 230:
			case 231:
			case 232:
			case 233:
			case 234:
			case 235:
			case 236:
			case 237:
			case 238:
			case 239:
				// resmode 1 marks this list as the counterpart of fb2's resmode 2 list.
				if (modein == 2)
				{
					resmode = 1;
				}
				new ListResult(AutoTestData.AutoResults.ARBalance_atC, num, resmode, 7);
				break;
			case 12:
			case 30:
				resmode = 1;
				new ListResult(AutoTestData.AutoResults.ARBalance_atC, num, resmode, reslstmode);
				break;
			case 9:
			case 11:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 109:
			case 110:
			case 111:
			case 112:
			case 113:
			case 115:
			case 116:
			case 117:
			case 118:
			case 119:
			case 128:
			case 129:
			case 130:
			case 131:
			case 132:
				break;
			}
		}

		/// <summary>
		/// Moves the cursor one step left, stopping at column 0, then refreshes the readout and
		/// redraws the cursor.
		/// </summary>
		private void ArrowLeftButton_Click(object sender, EventArgs e)
		{
			xcurpos -= xmode;
			if (xcurpos < 0)
			{
				xcurpos = 0;
			}
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			// The second plot's cursor is redrawn for mode 2, for vmmode 12, and for vmmode 11
			// with sysindmode 0 or 9, which take the two-plot kHz path.
			if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
			{
				DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
			}
		}

		/// <summary>
		/// Moves the cursor one step right, stopping at windowmaxnx.
		/// </summary>
		private void ArrowRightButton_Click(object sender, EventArgs e)
		{
			xcurpos += xmode;
			if (xcurpos > windowmaxnx)
			{
				xcurpos = windowmaxnx;
			}
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
			{
				DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
			}
		}

		/// <summary>
		/// Speeds up while the button is held: the moves are 10, 20, 30 and so on, so three ticks
		/// move the cursor 60 columns. The readout is redrawn even when no button reports pressed.
		/// </summary>
		private void Cursor_Tick(object sender, EventArgs e)
		{
			// Both the direction and the button's pressed2 state must agree before the cursor
			// moves.
			if (CurDir == 0 && ArrowLeftButton.pressed2)
			{
				xcurpos -= 10;
				xcurpos -= CurSpeedUp;
				CurSpeedUp += 10;
				if (xcurpos < 0)
				{
					xcurpos = 0;
				}
			}
			else if (CurDir == 1 && ArrowRightButton.pressed2)
			{
				xcurpos += 10;
				xcurpos += CurSpeedUp;
				CurSpeedUp += 10;
				if (xcurpos > windowmaxnx)
				{
					xcurpos = windowmaxnx;
				}
			}
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
			{
				DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
			}
		}

		/// <summary>
		/// Starts the repeat timer; the direction is read on each tick.
		/// </summary>
		private void ArrowRightButton_MouseDown(object sender, MouseEventArgs e)
		{
			CursorTimer.Enabled = true;
			CurDir = 1;
		}

		/// <summary>
		/// Stops the repeat and resets the speed-up, so the next hold starts at 10 columns again.
		/// </summary>
		private void ArrowRightButton_MouseUp(object sender, MouseEventArgs e)
		{
			CursorTimer.Enabled = false;
			CurSpeedUp = 0;
		}

		private void ArrowLeftButton_MouseDown(object sender, MouseEventArgs e)
		{
			CursorTimer.Enabled = true;
			CurDir = 0;
		}

		private void ArrowLeftButton_MouseUp(object sender, MouseEventArgs e)
		{
			CursorTimer.Enabled = false;
			CurSpeedUp = 0;
		}

		/// <summary>
		/// A left click puts the shared cursor at the clicked column, and both plots' cursors
		/// follow.
		/// </summary>
		private void gresb_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				xcurpos = e.X;
				setxcurpos();
				DrawCur(xcurpos, Const.GRAPHCURSORPEN);
				if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
				{
					DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
				}
			}
		}

		/// <summary>
		/// The same as the first plot's handler; e.X is taken relative to this plot, so both plots
		/// map a click to the same column.
		/// </summary>
		private void gresb2_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				xcurpos = e.X;
				setxcurpos();
				DrawCur(xcurpos, Const.GRAPHCURSORPEN);
				if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
				{
					DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
				}
			}
		}
	}
}
