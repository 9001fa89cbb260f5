/*
 * Builds a return loss result screen from the stored automatic test results and lets the user read
 * values along it with a cursor. The constructor turns the measurement mode into a start
 * frequency, a step and a sample count. It scales the stored results into pixel rows for one
 * graph, or for two side-by-side graphs (central and remote end), builds a tolerance line from the
 * limit table, and draws it all. The arrow buttons, a repeat timer and taps on the graphs move
 * `xcurpos`, and `setxcurpos` turns it back into a sample index for the cursor labels. The list
 * buttons open `ListResult` views, and in document output mode the constructor captures and lists
 * the result, then closes itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
	class RetLossResult : MeasForm
	{
		/// <summary>
		/// Axis ranges and layout values are static, so every instance shares them; each
		/// constructor run rewrites them before drawing.
		/// </summary>
		private static int minx, maxx;
		private static int miny, maxy;
		/// <summary>
		/// `maxnx` is the number of pixel columns in one graph (600 for one graph, 300 for two) and
		/// `windowmaxnx` is the last column index, which is also the cursor's upper bound.
		/// </summary>
		private static int maxnx, windowmaxnx;
		/// <summary>
		/// Cursor step in pixels for a single arrow click and the grid that taps snap to; the
		/// constructor sets it to 1.
		/// </summary>
		private static int xmode;
		/// <summary>
		/// Static copy of the layout argument; the handlers read this one, so it keeps the caller's
		/// value even when the constructor changes `wmode`.
		/// </summary>
		private static int modein;
		/// <summary>
		/// Passed as the last `ListResult` argument for the two sweep modes that take the
		/// `drawmode` 2 path.
		/// </summary>
		private static int reslstmode = 14;
		/// <summary>
		/// Sweep start, step and sample count in frequency units; sample k lies at `freq + step *
		/// k`.
		/// </summary>
		private int freq, step, num;
		/// <summary>
		/// One pixel row per graph column, up to 600 columns; `dat` holds the central end curve and
		/// `dat2` the remote end curve.
		/// </summary>
		private short[] dat = new short[600];
		private short[] dat2 = new short[600];
		/// <summary>
		/// `toldatd` holds one tolerance row per column, filled by the step-line loop in the
		/// constructor.
		/// </summary>
		private short[] toldatu = new short[600];
		private short[] toldatd = new short[600];
		/// <summary>
		/// Per limit-table entry: `imptolndat` keeps the limit's n value and `imptoldatd` its pixel
		/// row; the loops use only the first 12 of the 13 slots.
		/// </summary>
		private short[] imptoldatu = new short[13];
		private short[] imptoldatd = new short[13];
		private short[] imptolndat = new short[13];
		/// <summary>
		/// Layout mode for this instance: 1 is one wide graph, 2 is two half-width graphs.
		/// </summary>
		private int wmode;
		/// <summary>
		/// Auto-repeat timer that runs while an arrow button is held; it is created disabled and
		/// the MouseDown handlers enable it.
		/// </summary>
		private Timer CursorTimer;
		/// <summary>
		/// Direction for `Cursor_Tick`: 0 moves left, 1 moves right.
		/// </summary>
		private int CurDir = 1;
		/// <summary>
		/// Extra pixels added on each repeat tick; it grows while a button is held and the MouseUp
		/// handlers reset it to 0.
		/// </summary>
		private int CurSpeedUp;
		private Label xndimenzio, xnvalmin, xnvalmax;
		private Label xndimenzio2, xnvalmin2, xnvalmax2;
		private Label curconstl, curvarl, curvarl1, curvarl2;
		private Label resatc, resatr;

		/// <summary>
		/// `mode` picks one graph (1) or two graphs (2). The constructor sets up the buttons and
		/// the timer, then picks a drawing path from the measurement mode and draws the graphs, the
		/// tolerance line and the cursor labels. In document output mode it also prints, lists and
		/// closes the form before returning.
		/// </summary>
		public RetLossResult(int mode)
		{
			ValidRes = true;
			wmode = mode;
			modein = mode;
			AutoTestData.docmode = false;
			Name = txt.GetText(txt.RETURNLOSSSTR);
			HeadMenu.Text = txt.GetText(txt.RETURNLOSSSTR);
			startstopButton.Visible = false;
			prnscrButton.Enabled = true;
			helpButton.Enabled = false;
			fb2.Text = txt.GetText(txt.LISTSTR);
			// The List button (`fb2`) shows the central end list in the one-graph layout and the
			// remote end list in the two-graph layout; see `fb2_Click`.
			fb2.Click += new System.EventHandler(this.fb2_Click);

			ArrowLeftButton.Enabled = true;
			ArrowLeftButton.Visible = true;
			ArrowLeftButton.Location = new Point(663, 366);
			// Click and DoubleClick both call the click handler, so a quick double tap still moves
			// the cursor twice. MouseDown and MouseUp start and stop the auto-repeat timer.
			ArrowLeftButton.DoubleClick += new EventHandler(ArrowLeftButton_Click);
			ArrowLeftButton.Click += new EventHandler(ArrowLeftButton_Click);
			ArrowLeftButton.MouseDown += new MouseEventHandler(ArrowLeftButton_MouseDown);
			ArrowLeftButton.MouseUp += new MouseEventHandler(ArrowLeftButton_MouseUp);
			ArrowRightButton.Enabled = true;
			ArrowRightButton.Visible = true;
			ArrowRightButton.Location = new Point(745, 366);
			ArrowRightButton.DoubleClick += new EventHandler(ArrowRightButton_Click);
			ArrowRightButton.Click += new EventHandler(ArrowRightButton_Click);
			ArrowRightButton.MouseDown += new MouseEventHandler(ArrowRightButton_MouseDown);
			ArrowRightButton.MouseUp += new MouseEventHandler(ArrowRightButton_MouseUp);

			// The timer ticks every 200 ms while an arrow is held; see `Cursor_Tick` for how the
			// step grows.
			CursorTimer = new Timer();
			CursorTimer.Interval = 200;
			CursorTimer.Tick += new EventHandler(Cursor_Tick);
			CursorTimer.Enabled = false;

			int i, j, k, k2, b;
			float k1;
			int c, d;
			int mmode;
			// `drawmode` 0 draws nothing, 1 is the n-indexed path with a tolerance line, and 2 is
			// the raw-frequency path that always uses two graphs.
			int drawmode = 0;

			// The mode code from the setup normally picks the drawing path directly. For code 11,
			// `sysindmode` maps to one of five modes, and some of those cases also set the sweep
			// values.
			mmode = AutoTestData.AutomaticSetup.vmmode;
			if (AutoTestData.AutomaticSetup.vmmode == 11)
				switch (AutoTestData.AutomaticSetup.sysindmode)
				{
					case 0:
						mmode = (int)VarModes.DigitalSweepMenu;
						freq = 200;
						step = 20;
						num = 171;
						break;
					case 1:
					case 2:
					case 3:
					case 4:
						// `freqdiv` converts between stored frequency units and n indexes (n =
						// frequency / `freqdiv`). The later branches reuse this value, or
						// overwrite it where a case sets its own.
						AutoTestData.freqdiv = 2000;
						mmode = (int)VarModes.JelszintTomb;
						break;
					case 5:
					case 6:
					case 7:
					case 8:
						AutoTestData.freqdiv = 2000;
						mmode = (int)VarModes.JelszintLoss;
						break;
					case 9:
						mmode = (int)VarModes.PSDFMenu;
						// The PSDFMenu mapping uses a single sample at the setup frequency, so
						// `step` 0 and `num` 1 leave `minx` equal to `maxx` on the `drawmode` 2
						// path.
						freq = AutoTestData.AutomaticSetup.sysindfreq;
						step = 0;
						num = 1;
						break;
					case 10:
					case 11:
					case 12:
						mmode = (int)VarModes.SysIndLinLoss;
						break;
				}
			// Each case sets the sweep values and the axis labels and chooses `drawmode`. A mode
			// that no case lists leaves `drawmode` at 0, so nothing is drawn and `xndimenzio`
			// stays null.
			switch (mmode)
			{
				case (int)VarModes.PSDFMenu:
					miny = 0;
					maxy = 50;
					drawmode = 2;
					break;
				case (int)VarModes.SuperSweepX:
				case (int)VarModes.DigitalSweepMenu:
					// Fixed sweep for these modes: with start 200, step 100 and 35 samples, the
					// axis runs from 200 to 200 + 100 * 34 = 3600.
					freq = 200;
					step = 100;
					num = 35;
					miny = 0;
					maxy = 50;
					drawmode = 2;
					break;
				case (int)VarModes.PSDF:
				case (int)VarModes.PSDFHuntN:
				case (int)VarModes.PSDFEnv:
				case (int)VarModes.SysIndLin:
				case (int)VarModes.PSDFEnvJelszint:
				case (int)VarModes.PSDFEnvJelszint2:
				case (int)VarModes.LSSDRsW:
				case (int)VarModes.StatikusURV:
				case (int)VarModes.PSDFw:
				case (int)VarModes.PSDFHunt:
				case (int)VarModes.PSDFwp:
				case (int)VarModes.PSDFEnvModem:
				case (int)VarModes.PSDFEnvModem2:
				case (int)VarModes.PSDFEnv2:
				case (int)VarModes.PMDSweep:
				case (int)VarModes.SysIndLinLoss:
				case (int)VarModes.Sweep:
				case (int)VarModes.PSDFElzar:
				case (int)VarModes.PMDLogMode:
				case (int)VarModes.PMDLogMMode:
				case (int)VarModes.ADMMENUStat:
				case (int)VarModes.ADMMStat:
				case (int)VarModes.ADMMStat2:
				case (int)VarModes.DeltaLinIMPRee:
				case (int)VarModes.JelszintLin:
				case (int)VarModes.JelszintStat:
				case (int)VarModes.SweepRefJelszint1:
				case (int)VarModes.SweepRefJelszint2:
				case (int)VarModes.SweepRefJelszint3:
				case (int)VarModes.SweepRefJelszint4:
				case (int)VarModes.SweepRefJelszint5:
				case (int)VarModes.SweepRefJelszint6:
				case (int)VarModes.TLS3RDes:
				case (int)VarModes.TLSRDes:
				case (int)VarModes.TLSAdKH:
				case (int)VarModes.SweepLin:
				case (int)VarModes.SweepLog:
				case (int)VarModes.SweepTomb:
				case (int)VarModes.Statikus:
				case (int)VarModes.DeltaLin:
				case (int)VarModes.PMDDirectMeas:
				case (int)VarModes.DeltaLog:
				case (int)VarModes.DeltaFreqStat:
				case (int)VarModes.DeltaLinEq:
					// These modes share the n-indexed setup below but with their own divider, so
					// they set `freqdiv` first and then jump into the JelszintTomb case.
					AutoTestData.freqdiv = 8625;
					goto case (int)VarModes.JelszintTomb;
				case (int)VarModes.JelszintTomb:
				case (int)VarModes.JelszintLoss:
					// The stored start and step are n values, so multiplying by `freqdiv` gives
					// frequencies, and dividing again gives the labels back. For example,
					// `shortn0` = 10, `shortns` = 2 and `shortnn` = 51 label the axis 10 to 10 + 2
					// * 50 = 110.
					freq = AutoTestData.shortn0 * AutoTestData.freqdiv;
					step = AutoTestData.shortns * AutoTestData.freqdiv;
					num = (short)AutoTestData.shortnn;
					if (mode == 1)
					{
						// The labels are placed at the left edge, the middle and the right edge of
						// the 600-pixel graph that starts at x = 54. The alignment argument is 0,
						// 1 or 2 to match.
						xndimenzio = CreateLabel1("xndim", 14f, "(n)", 1, 54 + (windowmaxnx) / 2, 354);
						xnvalmin = CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 54, 354);
						xnvalmax = CreateLabel1("xnmax", 14f, ((freq + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 54 + windowmaxnx, 354);
					}
					else if (mode == 2)
					{
						// In the two-graph layout the central end graph starts at x = 354 and the
						// remote end graph at x = 20. Each graph gets its own set of axis labels.
						xndimenzio = CreateLabel1("xndim", 14f, "(n)", 1, 354 + (windowmaxnx) / 2, 354);
						xnvalmin = CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 354, 354);
						xnvalmax = CreateLabel1("xnmax", 14f, ((freq + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 354 + windowmaxnx, 354);
						xndimenzio2 = CreateLabel1("xndim", 14f, "(n)", 1, 20 + (windowmaxnx) / 2, 354);
						xnvalmin2 = CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 20, 354);
						xnvalmax2 = CreateLabel1("xnmax", 14f, ((freq + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 20 + windowmaxnx, 354);
					}
					drawmode = 1;
					break;
				case (int)VarModes.SuperSweep:
				case (int)VarModes.LongTermStat:
				case (int)VarModes.PMDgraph:
				case (int)VarModes.LSSDRdH:
				case (int)VarModes.TLSRdsLin:
				case (int)VarModes.TLSRdsLog:
				case (int)VarModes.LongTermStatK:
				case (int)VarModes.DeltaLinOfdm:
					// This group divides by 2000 and creates empty axis labels, so only the graph
					// box supplies scale text.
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
					drawmode = 1;
					break;
			}
			// The n-indexed path: it fixes the layout width, scales the results into pixel rows,
			// builds the tolerance step line and draws.
			if (drawmode == 1)
			{
				minx = freq / 2000;
				maxx = (freq + step * (num - 1)) / 2000;
				maxnx = 600;
				xmode = 1;
				if (mode == 2)
					maxnx = 300;
				// The last usable column, 599 or 299. The cursor is clamped to this value, and it
				// scales sample indexes to columns in the tolerance loop.
				windowmaxnx = maxnx - 1;
				if (mode == 2)
				{
					fb5.Text = txt.GetText(txt.LISTSTR);
					fb5.Click += new System.EventHandler(this.fb5_Click);
				}
				miny = 0;
				maxy = 50;

				// Each column i shows sample `j = i * num / 300`, or `i * num / 600` in the
				// one-graph layout. A stored value v becomes row `220 - v / 25`. For example, v =
				// 1250 gives row 170, and the cursor label later shows it as 12.5 dB.
				for (i = 0; i < maxnx; i++)
				{
					// For these two modes the first 300 columns always use the `/300` index, and
					// `dat2` is filled whenever `mode` is 2. For example, `num` = 100 and i = 150
					// show sample 50 even in the one-graph layout.
					if (((AutoTestData.AutomaticSetup.vmmode == (int)VarModes.LSSDRsW) || (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.PMDDirectMeas)) && (i < 300))
					{
						j = (i * num) / 300;
						dat[i] = (short)(220 - (AutoTestData.AutoResults.ARRetLoss_atC[j] / 25));
						if (mode == 2)
							dat2[i] = (short)(220 - (AutoTestData.AutoResults.ARRetLoss_atR[j] / 25));
					}
					else
					{
						j = (i * num) / 300;
						if (wmode == 1)
							j = (i * num) / 600;
						dat[i] = (short)(220 - (AutoTestData.AutoResults.ARRetLoss_atC[j] / 25));
						if (wmode == 2)
							dat2[i] = (short)(220 - (AutoTestData.AutoResults.ARRetLoss_atR[j] / 25));
					}
				}
				// Reads up to 12 limit entries: row 0 holds the n value and row 5 the limit value.
				// An entry marked -32768 stores n = 0, which ends the step-line loop below.
				for (i = 0; i < 12; i++)
				{
					if (AutoTestData.t.freqresplim[0, i] != unchecked((short)-32768))
					{
						if (i == 0)
						{
							imptolndat[i] = AutoTestData.t.freqresplim[0, i];
							// A missing limit value maps to row 240, which is 20 rows below the
							// row of a stored 0 (220).
							if (AutoTestData.t.freqresplim[5, i] != unchecked((short)-32768))
								imptoldatd[i] = (short)(220 - (AutoTestData.t.freqresplim[5, i] / 25));
							else
								imptoldatd[i] = 240;
						}
						else
						{
							imptolndat[i] = AutoTestData.t.freqresplim[0, i];
							if (AutoTestData.t.freqresplim[5, i] != unchecked((short)-32768))
								imptoldatd[i] = (short)(220 - (AutoTestData.t.freqresplim[5, i] / 25));
							else
								imptoldatd[i] = 240;
						}
					}
					else
						imptolndat[i] = 0;
				}
				// Builds the tolerance step line. For each limit, `k` advances until the n value
				// reached meets the limit's n, and columns from the previous sample index `k2` up
				// to `k` get that limit's row.
				k = 0;
				b = 0;
				k2 = 0;
				for (i = 0; i < 12; i++)
				{
					k1 = freq + step * k;
					j = (int)(k1 / AutoTestData.freqdiv);
					if (imptolndat[i] == 0)
						break;
					// Trace with `shortn0` = 10, `shortns` = 2, `num` = 51 and a limit at n = 30.
					// The loop stops once the previous sample's n reaches 30, which leaves k = 11.
					// The fill then covers columns 0 to 11 * 599 / 51 = 129.
					while ((imptolndat[i] > j) && (k < num))
					{
						k1 = freq + step * k;
						j = (int)(k1 / AutoTestData.freqdiv);
						k++;
					}
					b = k;
					// If a limit adds no new samples (b equals k2), no columns are filled.
					// Consecutive segments share their boundary column, and the later limit
					// overwrites it.
					if (b != k2)
					{
						for (c = (k2 * windowmaxnx) / num, d = (b * windowmaxnx) / num; c <= d; c++)
							toldatd[c] = imptoldatd[i];
						k2 = b;
					}
				}
				// One-graph drawing: the tolerance line is drawn between two graph-box calls that
				// differ only in the flag, then the result curve, the cursor labels and the first
				// cursor.
				if (mode == 1)
				{
					DrawXYGraphBox(54, 89, windowmaxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 2, 0);
					DrawToler(toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb.Width);
					DrawXYGraphBox(54, 89, windowmaxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 1, 0);
					DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
					curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 237, 384);
					curconstl.ForeColor = Const.KISZEL_COLORRED;
					curvarl = CreateLabel1("curvar", 14f, " ", 0, 239, 384);
					curvarl1 = CreateLabel1("curvar1", 14f, " ", 0, 420, 384);
					curvarl.ForeColor = Const.KISZEL_COLORRED;
					curvarl1.ForeColor = Const.KISZEL_COLORRED;
					// `setxcurpos` must run after the cursor labels exist, because it writes into
					// them.
					setxcurpos();
					DrawCur(xcurpos, Const.GRAPHCURSORPEN);
					// Tapping the graph moves the cursor; see `gresb_MouseDown`.
					gresb.MouseDown += new MouseEventHandler(gresb_MouseDown);
				}
				if (mode == 2)
				{
					// In this mode the two graphs are drawn without a tolerance line, and
					// different box flags are passed.
					if (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SysIndLinMenu)
					{
						DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 0, 0);
						DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
						DrawCur(xcurpos, Const.GRAPHCURSORPEN);
						DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 100, 0);
						DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
						DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
					}
					else
					{
						DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 2, 0);
						DrawToler(toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb.Width);
						DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 1, 0);
						DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
						DrawCur(xcurpos, Const.GRAPHCURSORPEN);
						DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 102, 0);
						DrawToler(toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb2.Width);
						DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 101, 0);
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
					// Headings over the two graphs: the central end on the right graph and the
					// remote end on the left graph.
					resatc = CreateLabel1("resatc", 14f, txt.GetText(txt.ATCENTRALENDSTR), 1, 505, 60);
					resatr = CreateLabel1("resatr", 14f, txt.GetText(txt.ATREMOTEENDSTR), 1, 170, 60);
					setxcurpos();
					// Both graphs accept taps, and either one moves the shared cursor in both
					// graphs.
					gresb.MouseDown += new MouseEventHandler(gresb_MouseDown);
					gresb2.MouseDown += new MouseEventHandler(gresb2_MouseDown);
				}
			}
			// The raw-frequency path: it always uses the two-graph layout, and a `freqdiv` of 1
			// makes the axis and the cursor work in stored frequency units directly.
			if (drawmode == 2)
			{
				// Overrides the caller's layout for this instance. `modein` keeps the original
				// argument, so the handlers still see it.
				mode = 2;
				wmode = mode;
				reslstmode = 14;
				minx = freq;
				maxx = freq + step * (num - 1);
				maxnx = 600;
				xmode = 1;
				if (mode == 2)
					maxnx = 300;
				windowmaxnx = maxnx - 1;
				AutoTestData.freqdiv = 1;
				fb5.Text = txt.GetText(txt.LISTSTR);
				fb5.Click += new System.EventHandler(this.fb5_Click);
				for (i = 0; i < maxnx; i++)
				{
					// Same column-to-sample mapping as above. With `num` = 35, column 150 shows
					// sample 150 * 35 / 300 = 17.
					j = (i * num) / 300;
					if (wmode == 1)
						j = (i * num) / 600;
					dat[i] = (short)(220 - (AutoTestData.AutoResults.ARRetLoss_atC[j] / 25));
					if (mode == 2)
						dat2[i] = (short)(220 - (AutoTestData.AutoResults.ARRetLoss_atR[j] / 25));
				}
				resatc = CreateLabel1("resatc", 14f, txt.GetText(txt.ATMASTERENDSTR), 1, 450, 50);
				resatr = CreateLabel1("resatr", 14f, txt.GetText(txt.ATSLAVEENDSTR), 1, 110, 50);
				resatc.Visible = true;
				resatr.Visible = true;
				if (mode == 2)
				{
					// Each graph gets two box calls with different flags before its curve and
					// cursor are drawn.
					DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 2, 0);
					DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 3, 0);
					DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
					DrawCur(xcurpos, Const.GRAPHCURSORPEN);
					DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 102, 0);
					DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 6, 103, 0);
					DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
					DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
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
					setxcurpos();
					gresb.MouseDown += new MouseEventHandler(gresb_MouseDown);
					gresb2.MouseDown += new MouseEventHandler(gresb2_MouseDown);
				}
			}
			// ************************
			// * Direct output mode BEGIN *
			// ************************
			if (@var.dir_type == Const.DOC)
			{
				// Document output: the form must be shown and its messages processed before
				// `docPrintSzkrin` captures it. The page marker lines then reference the new
				// picture index.
				AutoTestData.docmode = true;
				if (@var.setupdocument.Graphics)
				{
					Show();
					Application.DoEvents();
					docPrintSzkrin();
					AutoTestData.picidx++;
					AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
					AutomaticTest.docresline("<<<" + AutoTestData.picidx.ToString(), " ", " ", " ", " ", " ");
				}
				// Writes the list through the same handler as the List button, then closes the
				// form, releases the labels and calls `esc_Click`.
				fb2_Click(null, null);
				Close();
				finishclass(); // Clearing left graphics etc.
				esc_Click(null, null); // Clearing menu variables
			}
			// ************************
			// * Direct output mode END *
			// ************************
		}
		/// <summary>
		/// Maps `xcurpos` to a sample index `k` and its frequency, then writes the frequency and
		/// the measured values into the cursor labels. Every cursor move calls it, and the
		/// constructor calls it once the labels exist.
		/// </summary>
		private void setxcurpos()
		{
			int j;
			float k, kf;
			// The label format follows the mode code. For SysIndLinMenu, `sysindmode` is remapped
			// to a mode whose label group fits. This mapping differs from the one in the
			// constructor.
			int markermode = AutoTestData.AutomaticSetup.vmmode;

			k = (xcurpos * num) / 300;
			if (wmode == 1)
				k = (xcurpos * num) / 600;
			// The frequency is that of sample k. The integer division picks the sample below the
			// cursor. With num = 100, the single-graph layout and xcurpos = 300, it gives sample 50.
			kf = freq + step * (int)k;
			// `j` is the n value at the cursor. With `freqdiv` = 1 (the `drawmode` 2 path) it
			// equals the frequency.
			j = (int)(kf / AutoTestData.freqdiv);
			if (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SysIndLinMenu)
				switch (AutoTestData.AutomaticSetup.sysindmode)
				{
					case 0:
						markermode = (int)VarModes.SuperSweepX;
						break;
					case 1:
					case 2:
					case 3:
					case 4:
						markermode = (int)VarModes.SysIndLin;
						break;
					case 5:
					case 6:
					case 7:
					case 8:
						markermode = (int)VarModes.LSSDRsW;
						break;
					case 9:
						markermode = (int)VarModes.LSSDRsW;
						break;
					case 10:
					case 11:
					case 12:
						markermode = (int)VarModes.LSSDRsW;
						break;
				}
			// A mode that no case lists leaves the labels as they are.
			switch (markermode)
			{
				case (int)VarModes.PSDF:
				case (int)VarModes.PSDFHuntN:
				case (int)VarModes.PSDFEnv:
				case (int)VarModes.SysIndLin:
				case (int)VarModes.PSDFEnvJelszint:
				case (int)VarModes.PSDFEnvJelszint2:
				case (int)VarModes.LSSDRsW:
				case (int)VarModes.StatikusURV:
				case (int)VarModes.PSDFw:
				case (int)VarModes.PSDFHunt:
				case (int)VarModes.PSDFwp:
				case (int)VarModes.PSDFEnvModem:
				case (int)VarModes.PSDFEnvModem2:
				case (int)VarModes.PSDFEnv2:
				case (int)VarModes.PMDSweep:
				case (int)VarModes.Sweep:
				case (int)VarModes.PSDFElzar:
				case (int)VarModes.PMDLogMode:
				case (int)VarModes.PMDLogMMode:
				case (int)VarModes.ADMMENUStat:
				case (int)VarModes.ADMMStat:
				case (int)VarModes.ADMMStat2:
				case (int)VarModes.DeltaLinIMPRee:
				case (int)VarModes.JelszintLin:
				case (int)VarModes.JelszintStat:
				case (int)VarModes.SweepRefJelszint1:
				case (int)VarModes.SweepRefJelszint2:
				case (int)VarModes.SweepRefJelszint3:
				case (int)VarModes.SweepRefJelszint4:
				case (int)VarModes.SweepRefJelszint5:
				case (int)VarModes.SweepRefJelszint6:
				case (int)VarModes.TLS3RDes:
				case (int)VarModes.TLSRDes:
				case (int)VarModes.TLSAdKH:
				case (int)VarModes.SweepLin:
				case (int)VarModes.SweepLog:
				case (int)VarModes.SweepTomb:
				case (int)VarModes.Statikus:
				case (int)VarModes.DeltaLin:
				case (int)VarModes.PMDDirectMeas:
				case (int)VarModes.DeltaLog:
				case (int)VarModes.DeltaFreqStat:
				case (int)VarModes.DeltaLinEq:
					// The frequency is shown divided by 2000000 with an MHz suffix, followed by n
					// in brackets. The measured value is the stored number divided by 100, so 1250
					// shows as 12.5.
					curvarl.Text = ((float)kf / 2000000).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + j.ToString() + ") ";
					SetLabelSize(curvarl);
					curvarl1.Text = (((float)AutoTestData.AutoResults.ARRetLoss_atC[(int)k] / 100)).ToString("0.0") + txt.GetText(txt.DBSTR);
					SetLabelSize(curvarl1);
					// `curvarl2` exists only in the two-graph layouts, so the remote end value is
					// written only when the caller asked for two graphs.
					if (modein == 2)
					{
						curvarl2.Text = (((float)AutoTestData.AutoResults.ARRetLoss_atR[(int)k] / 100)).ToString("0.0") + txt.GetText(txt.DBSTR);
						SetLabelSize(curvarl2);
					}
					break;
				case (int)VarModes.SuperSweep:
				case (int)VarModes.LongTermStat:
				case (int)VarModes.PMDgraph:
				case (int)VarModes.LSSDRdH:
				case (int)VarModes.TLSRdsLin:
				case (int)VarModes.TLSRdsLog:
				case (int)VarModes.LongTermStatK:
				case (int)VarModes.DeltaLinOfdm:
					curvarl.Text = ((float)kf / 2000000).ToString("0.000") + txt.GetText(txt.MHZSTR);
					SetLabelSize(curvarl);
					curvarl1.Text = (((float)AutoTestData.AutoResults.ARRetLoss_atC[(int)k] / 100)).ToString("0.0") + txt.GetText(txt.DBSTR);
					SetLabelSize(curvarl1);
					if (modein == 2)
					{
						curvarl2.Text = (((float)AutoTestData.AutoResults.ARRetLoss_atR[(int)k] / 100)).ToString("0.0") + txt.GetText(txt.DBSTR);
						SetLabelSize(curvarl2);
					}
					break;
				case (int)VarModes.SuperSweepX:
					// This mode shows the frequency divided by 1000 with a kHz suffix and always
					// writes both end values.
					curvarl.Text = ((float)kf / 1000).ToString("0.000") + txt.GetText(txt.KHZSTR);
					SetLabelSize(curvarl);
					curvarl1.Text = (((float)AutoTestData.AutoResults.ARRetLoss_atC[(int)k] / 100)).ToString("0.0") + txt.GetText(txt.DBSTR);
					curvarl2.Text = (((float)AutoTestData.AutoResults.ARRetLoss_atR[(int)k] / 100)).ToString("0.0") + txt.GetText(txt.DBSTR);
					SetLabelSize(curvarl1);
					SetLabelSize(curvarl2);
					break;
			}
		}
		/// <summary>
		/// Releases the graph boxes and the labels the constructor created. A null `xndimenzio`
		/// means no drawing path ran, so there are no labels to release.
		/// </summary>
		private void finishclass()
		{
			DrawXYGraphBoxdispose();
			if (xndimenzio == null)
				return;
			xndimenzio.Dispose();
			xnvalmin.Dispose();
			xnvalmax.Dispose();
			curconstl.Dispose();
			curvarl.Dispose();
			curvarl1.Dispose();
			// The second label set and the end headings are released only in the cases where the
			// handlers treat the screen as a two-graph screen.
			if ((modein == 2) || (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SuperSweepX))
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
		/// The List button. Its mode mapping matches the constructor's for `sysindmode`. The
		/// two-graph layout lists remote end results with mode 2; the one-graph layout lists
		/// central end results with mode 0.
		/// </summary>
		private void fb2_Click(object sender, EventArgs e)
		{
			int mode = 0;
			int mmode = AutoTestData.AutomaticSetup.vmmode;
			if (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SysIndLinMenu)
				switch (AutoTestData.AutomaticSetup.sysindmode)
				{
					case 0:
						mmode = (int)VarModes.DigitalSweepMenu;
						break;
					case 1:
					case 2:
					case 3:
					case 4:
						mmode = (int)VarModes.JelszintTomb;
						break;
					case 5:
					case 6:
					case 7:
					case 8:
						mmode = (int)VarModes.JelszintLoss;
						break;
					case 9:
						mmode = (int)VarModes.PSDFMenu;
						break;
					case 10:
					case 11:
					case 12:
						mmode = (int)VarModes.SysIndLinLoss;
						break;
				}
			switch (mmode)
			{
				case (int)VarModes.PSDF:
				case (int)VarModes.PSDFHuntN:
				case (int)VarModes.PSDFEnv:
				case (int)VarModes.SysIndLin:
				case (int)VarModes.PSDFEnvJelszint:
				case (int)VarModes.PSDFEnvJelszint2:
				case (int)VarModes.SuperSweep:
				case (int)VarModes.LongTermStat:
				case (int)VarModes.PMDgraph:
				case (int)VarModes.StatikusEx:
				case (int)VarModes.LSSDRsW:
				case (int)VarModes.StatikusURV:
				case (int)VarModes.PSDFw:
				case (int)VarModes.PSDFHunt:
				case (int)VarModes.PSDFwp:
				case (int)VarModes.PSDFEnvModem:
				case (int)VarModes.PSDFEnvModem2:
				case (int)VarModes.PSDFEnv2:
				case (int)VarModes.PMDSweep:
				case (int)VarModes.JelszintTomb:
				case (int)VarModes.JelszintLoss:
				case (int)VarModes.PSDFMenu:
				case (int)VarModes.SysIndLinLoss:
				case (int)VarModes.Sweep:
				case (int)VarModes.PSDFElzar:
				case (int)VarModes.PMDLogMode:
				case (int)VarModes.PMDLogMMode:
				case (int)VarModes.ADMMENUStat:
				case (int)VarModes.ADMMStat:
				case (int)VarModes.ADMMStat2:
				case (int)VarModes.DeltaLinIMPRee:
				case (int)VarModes.JelszintLin:
				case (int)VarModes.LSSDRdH:
				case (int)VarModes.TLSRdsLin:
				case (int)VarModes.JelszintStat:
				case (int)VarModes.SweepRefJelszint1:
				case (int)VarModes.SweepRefJelszint2:
				case (int)VarModes.SweepRefJelszint3:
				case (int)VarModes.SweepRefJelszint4:
				case (int)VarModes.SweepRefJelszint5:
				case (int)VarModes.SweepRefJelszint6:
				case (int)VarModes.TLS3RDes:
				case (int)VarModes.TLSRDes:
				case (int)VarModes.TLSAdKH:
				case (int)VarModes.SweepLin:
				case (int)VarModes.SweepLog:
				case (int)VarModes.SweepTomb:
				case (int)VarModes.Statikus:
				case (int)VarModes.DeltaLin:
				case (int)VarModes.PMDDirectMeas:
				case (int)VarModes.DeltaLog:
				case (int)VarModes.DeltaFreqStat:
				case (int)VarModes.DeltaLinEq:
				case (int)VarModes.TLSRdsLog:
				case (int)VarModes.LongTermStatK:
				case (int)VarModes.DeltaLinOfdm:
					if (modein == 2)
					{
						mode = 2;
						ListResult l1 = new ListResult(AutoTestData.AutoResults.ARRetLoss_atR, num, mode, 5);
					}
					else
					{
						ListResult l2 = new ListResult(AutoTestData.AutoResults.ARRetLoss_atC, num, mode, 5);
					}
					// Processes pending window messages so the new list view can appear before
					// this handler returns.
					Application.DoEvents();
					break;
				case (int)VarModes.SuperSweepX:
				case (int)VarModes.DigitalSweepMenu:
					mode = 2;
					// The sweep modes on the `drawmode` 2 path always list the remote end with
					// `reslstmode` as the last argument.
					ListResult l = new ListResult(AutoTestData.AutoResults.ARRetLoss_atR, num, mode, reslstmode);
					Application.DoEvents();
					break;
			}
		}
		/// <summary>
		/// The second List button, wired only in two-graph layouts. It lists the central end
		/// results, with mode 1 when two graphs are shown and 0 otherwise.
		/// </summary>
		private void fb5_Click(object sender, EventArgs e)
		{
			int mode = 0;
			int mmode = AutoTestData.AutomaticSetup.vmmode;
			if (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SysIndLinMenu)
				switch (AutoTestData.AutomaticSetup.sysindmode)
				{
					case 0:
						mmode = (int)VarModes.DigitalSweepMenu;
						break;
					case 1:
					case 2:
					case 3:
					case 4:
						mmode = (int)VarModes.JelszintTomb;
						break;
					case 5:
					case 6:
					case 7:
					case 8:
						mmode = (int)VarModes.JelszintLoss;
						break;
					case 9:
						mmode = (int)VarModes.PSDFMenu;
						break;
					case 10:
					case 11:
					case 12:
						mmode = (int)VarModes.SysIndLinLoss;
						break;
				}
			switch (mmode)
			{
				case (int)VarModes.PSDF:
				case (int)VarModes.PSDFHuntN:
				case (int)VarModes.PSDFEnv:
				case (int)VarModes.SysIndLin:
				case (int)VarModes.PSDFEnvJelszint:
				case (int)VarModes.PSDFEnvJelszint2:
				case (int)VarModes.SuperSweep:
				case (int)VarModes.LongTermStat:
				case (int)VarModes.PMDgraph:
				case (int)VarModes.StatikusEx:
				case (int)VarModes.LSSDRsW:
				case (int)VarModes.StatikusURV:
				case (int)VarModes.PSDFw:
				case (int)VarModes.PSDFHunt:
				case (int)VarModes.PSDFwp:
				case (int)VarModes.PSDFEnvModem:
				case (int)VarModes.PSDFEnvModem2:
				case (int)VarModes.PSDFEnv2:
				case (int)VarModes.PMDSweep:
				case (int)VarModes.JelszintTomb:
				case (int)VarModes.JelszintLoss:
				case (int)VarModes.PSDFMenu:
				case (int)VarModes.SysIndLinLoss:
				case (int)VarModes.Sweep:
				case (int)VarModes.PSDFElzar:
				case (int)VarModes.PMDLogMode:
				case (int)VarModes.PMDLogMMode:
				case (int)VarModes.ADMMENUStat:
				case (int)VarModes.ADMMStat:
				case (int)VarModes.ADMMStat2:
				case (int)VarModes.DeltaLinIMPRee:
				case (int)VarModes.JelszintLin:
				case (int)VarModes.LSSDRdH:
				case (int)VarModes.TLSRdsLin:
				case (int)VarModes.JelszintStat:
				case (int)VarModes.SweepRefJelszint1:
				case (int)VarModes.SweepRefJelszint2:
				case (int)VarModes.SweepRefJelszint3:
				case (int)VarModes.SweepRefJelszint4:
				case (int)VarModes.SweepRefJelszint5:
				case (int)VarModes.SweepRefJelszint6:
				case (int)VarModes.TLS3RDes:
				case (int)VarModes.TLSRDes:
				case (int)VarModes.TLSAdKH:
				case (int)VarModes.SweepLin:
				case (int)VarModes.SweepLog:
				case (int)VarModes.SweepTomb:
				case (int)VarModes.Statikus:
				case (int)VarModes.DeltaLin:
				case (int)VarModes.PMDDirectMeas:
				case (int)VarModes.DeltaLog:
				case (int)VarModes.DeltaFreqStat:
				case (int)VarModes.DeltaLinEq:
				case (int)VarModes.TLSRdsLog:
				case (int)VarModes.LongTermStatK:
				case (int)VarModes.DeltaLinOfdm:
					if (modein == 2)
						mode = 1;
					ListResult l = new ListResult(AutoTestData.AutoResults.ARRetLoss_atC, num, mode, 5);
					break;
				case (int)VarModes.SuperSweepX:
				case (int)VarModes.DigitalSweepMenu:
					mode = 1;
					ListResult l2 = new ListResult(AutoTestData.AutoResults.ARRetLoss_atC, num, mode, reslstmode);
					break;
			}
		}
		/// <summary>
		/// Moves the cursor one `xmode` step left, stopping at column 0. It refreshes the labels
		/// and redraws the cursor, in the second graph too when that graph is shown.
		/// </summary>
		private void ArrowLeftButton_Click(object sender, EventArgs e)
		{
			xcurpos -= xmode;
			if (xcurpos < 0)
				xcurpos = 0;
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			// The second cursor is drawn for two-graph layouts, SuperSweepX, and SysIndLinMenu
			// with `sysindmode` 0. The other cursor handlers use the same test.
			if ((modein == 2) || (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SuperSweepX) ||
					((AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SysIndLinMenu) &&
					(AutoTestData.AutomaticSetup.sysindmode == 0)))
				DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
		}
		/// <summary>
		/// Moves the cursor one `xmode` step right, stopping at `windowmaxnx` so the sample index
		/// stays within the drawn columns.
		/// </summary>
		private void ArrowRightButton_Click(object sender, EventArgs e)
		{
			xcurpos += xmode;
			if (xcurpos > windowmaxnx)
				xcurpos = windowmaxnx;
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			if ((modein == 2) || (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SuperSweepX) ||
					((AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SysIndLinMenu) &&
					(AutoTestData.AutomaticSetup.sysindmode == 0)))
				DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
		}
		/// <summary>
		/// Runs every 200 ms while an arrow button is held and reports `pressed2`. Each tick moves
		/// 10 pixels plus `CurSpeedUp`, which grows by 10, so ticks move 10, 20, 30 pixels (60
		/// pixels after three ticks). The position is clamped to 0 and `windowmaxnx`.
		/// </summary>
		void Cursor_Tick(object sender, EventArgs e)
		{
			if ((CurDir == 0) && ArrowLeftButton.pressed2)
			{
				xcurpos -= 10;
				xcurpos -= CurSpeedUp;
				CurSpeedUp += 10;
				if (xcurpos < 0)
					xcurpos = 0;
			}
			else
				if ((CurDir == 1) && ArrowRightButton.pressed2)
				{
					xcurpos += 10;
					xcurpos += CurSpeedUp;
					CurSpeedUp += 10;
					if (xcurpos > windowmaxnx)
						xcurpos = windowmaxnx;
				}
			// The labels and cursors are refreshed even when neither button reports pressed, so a
			// tick with no movement redraws the cursor in place.
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			if ((modein == 2) || (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SuperSweepX) ||
					((AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SysIndLinMenu) &&
					(AutoTestData.AutomaticSetup.sysindmode == 0)))
				DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
		}
		/// <summary>
		/// Starts repeating to the right. `CurSpeedUp` keeps its value until a MouseUp resets it.
		/// </summary>
		private void ArrowRightButton_MouseDown(object sender, MouseEventArgs e)
		{
			CursorTimer.Enabled = true;
			CurDir = 1;
		}
		/// <summary>
		/// Stops repeating and resets the speed so the next hold starts at 10 pixels per tick.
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
		/// A left tap on the right-hand graph (or the only graph) puts the cursor at the tap's X
		/// snapped down to a multiple of `xmode`. With `xmode` 1, a tap at X = 123 gives 123.
		/// </summary>
		private void gresb_MouseDown(object sender, MouseEventArgs e)
		{
			if ((MouseButtons)e.Button == MouseButtons.Left)
			{
				xcurpos = ((int)((float)e.X / (float)xmode)) * xmode;
				setxcurpos();
				DrawCur(xcurpos, Const.GRAPHCURSORPEN);
				if ((modein == 2) || (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SuperSweepX) ||
						((AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SysIndLinMenu) &&
						(AutoTestData.AutomaticSetup.sysindmode == 0)))
					DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
			}
		}
		/// <summary>
		/// The same handler for the left-hand graph. Both graphs have the same width, so one
		/// `xcurpos` serves both cursors.
		/// </summary>
		private void gresb2_MouseDown(object sender, MouseEventArgs e)
		{
			if ((MouseButtons)e.Button == MouseButtons.Left)
			{
				xcurpos = ((int)((float)e.X / (float)xmode)) * xmode;
				setxcurpos();
				DrawCur(xcurpos, Const.GRAPHCURSORPEN);
				if ((modein == 2) || (AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SuperSweepX) ||
						((AutoTestData.AutomaticSetup.vmmode == (int)VarModes.SysIndLinMenu) &&
						(AutoTestData.AutomaticSetup.sysindmode == 0)))
					DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
			}
		}
	}
}
