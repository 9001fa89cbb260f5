/*
 * Shows the automatic test's total-distortion result as a graph of level against frequency, with a
 * movable cursor that reads out one frequency and its level. The constructor sets the axes from
 * the vmmode setting, scales the stored readings for the receiver at master and at slave into two
 * plot buffers, draws the master one and creates the value labels. setxcurpos turns the pixel
 * position xcurpos into a reading index and refreshes the readout. Every cursor move (arrow click,
 * held arrow driven by CursorTimer, or a press on the graph) ends by calling it and then DrawCur.
 * masterside, toggled by fb5_Click, picks which side's array, noise and tone values the readout,
 * graph and list use.
 */
using Microsoft.WindowsCE.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
	internal class TotDistResult : MeasForm
	{
		/// <summary>
		/// Fires every 200 ms only while an arrow button is held, so the cursor keeps moving and
		/// speeds up; MouseDown enables it and MouseUp disables it.
		/// </summary>
		private Timer CursorTimer;

		private Label xndimenzio;

		private Label xnvalmin;

		private Label xnvalmax;

		private Label curconstl;

		private Label curvarl;

		private Label curvarl1;

		private Label resatc;

		private Label resatr;

		private Label resatc1;

		private Label resatr1;

		private Label psophonoisel;

		private Label psophonoisevall;

		private Label condittonel;

		private Label condittoneval;

		private Label totaldistl;

		private Label totaldistvall;

		/// <summary>
		/// List mode passed to ListResult for the distortion arrays; the noise lists pass 2
		/// instead.
		/// </summary>
		private static int reslstmode = 19;

		/// <summary>
		/// Axis limits handed to DrawXYGraphBox, x in Hz and y in dB; being static, they keep
		/// whatever the last configured instance set.
		/// </summary>
		private static int minx;

		private static int maxx;

		private static int miny;

		private static int maxy;

		/// <summary>
		/// Number of plotted points across the graph width; the arrow and timer handlers keep
		/// xcurpos within 0 to maxnx - 1.
		/// </summary>
		private static int maxnx;

		private static int windowmaxnx;

		/// <summary>
		/// Pixels moved by one arrow click.
		/// </summary>
		private static int xmode;

		/// <summary>
		/// Start frequency and spacing in Hz of the stored readings, with num as their count;
		/// reading k lies at freq + step * k.
		/// </summary>
		private int freq;

		private int step;

		private int num;

		/// <summary>
		/// Layout mode: 2 selects a 300-point scale for reading indices, any other value 600.
		/// </summary>
		private int wmode;

		/// <summary>
		/// Extra pixels added to each timer step while an arrow is held; grows by 10 per tick and
		/// goes back to 0 on release.
		/// </summary>
		private int CurSpeedUp;

		/// <summary>
		/// Plot buffers for receiver at master (dat) and at slave (dat2), one scaled value per
		/// pixel column.
		/// </summary>
		private short[] dat = new short[600];

		private short[] dat2 = new short[600];

		private short[] toldatu = new short[600];

		private short[] toldatd = new short[600];

		private short[] imptoldatu = new short[13];

		private short[] imptoldatd = new short[13];

		private short[] imptolndat = new short[13];

		/// <summary>
		/// True while the master side is shown; fb5_Click flips it.
		/// </summary>
		private bool masterside = true;

		/// <summary>
		/// Direction of the held-arrow timer: 0 is left, 1 is right.
		/// </summary>
		private int CurDir = 1;

		public TotDistResult(int mode)
		{
			wmode = mode;
			AutoTestData.docmode = false;
			ValidRes = true;
			base.Name = txt.GetText(txt.TOTALDISTORTIONSTR);
			HeadMenu.Text = txt.GetText(txt.TOTALDISTORTIONSTR);
			startstopButton.Visible = false;
			prnscrButton.Enabled = true;
			helpButton.Enabled = false;
			fb2.Text = txt.GetText(txt.LISTSTR);
			fb2.Click += fb2_Click;
			ArrowLeftButton.Enabled = true;
			ArrowLeftButton.Visible = true;
			ArrowLeftButton.Location = new Point(663, 366);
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
			CursorTimer = new Timer();
			CursorTimer.Interval = 200;
			CursorTimer.Tick += Cursor_Tick;
			CursorTimer.Enabled = false;
			// Only vmmode 12 configures the graph; every other listed value leaves freq, step, num
			// and the static axis fields unchanged. For 12 there are 171 readings from 200 Hz in
			// 20 Hz steps, so the x axis ends at 200 + 20 * 170 = 3600 Hz.
			switch (AutoTestData.AutomaticSetup.vmmode)
			{
			case 12:
				// mode is set to 1 here, so maxnx stays 600 for this case.
				mode = 1;
				wmode = mode;
				reslstmode = 19;
				freq = 200;
				step = 20;
				num = 171;
				minx = freq;
				maxx = freq + step * (num - 1);
				miny = -100;
				maxy = 0;
				maxnx = 600;
				xmode = 1;
				if (mode == 2)
				{
					maxnx = 300;
				}
				windowmaxnx = maxnx - 1;
				AutoTestData.freqdiv = 1;
				fb5.Text = txt.GetText(txt.SIDESTR);
				fb5.Click += fb5_Click;
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				break;
			case 6:
				break;
			case 7:
				break;
			case 8:
				break;
			case 9:
				break;
			case 10:
				break;
			case 11:
				break;
			case 13:
				break;
			case 101:
				break;
			case 102:
				break;
			case 103:
				break;
			case 104:
				break;
			case 105:
				break;
			case 106:
				break;
			case 107:
				break;
			case 108:
				break;
			case 230:
				break;
			case 231:
				break;
			case 232:
				break;
			case 233:
				break;
			case 234:
				break;
			case 235:
				break;
			case 236:
				break;
			case 237:
				break;
			case 238:
				break;
			case 239:
				break;
			}
			// Resamples the readings onto pixel columns: column i uses reading i * num / 600, so
			// column 599 reads index 170. Readings are hundredths of a dB; dividing by -50 and
			// adding 20 maps 0 dB to 20 and -100 dB (-10000) to 220, two units per dB with lower
			// levels giving larger values.
			for (int i = 0; i < maxnx; i++)
			{
				int num = i * this.num / 600;
				if (wmode == 2)
				{
					num = i * this.num / 300;
				}
				dat[i] = (short)(20.0 + AutoTestData.AutoResults.ARDist_atC[num] / -50.0);
				dat2[i] = (short)(20.0 + AutoTestData.AutoResults.ARDist_atR[num] / -50.0);
			}
			resatc = CreateLabel1("resatc", 14f, txt.GetText(txt.MASTERSTR), 1, 598, 416);
			resatr = CreateLabel1("resatr", 14f, txt.GetText(txt.SLAVESTR), 1, 598, 416);
			resatc1 = CreateLabel1("resatc", 14f, txt.GetText(txt.RECEIVERATMASTERSTR), 1, 300, 50);
			resatr1 = CreateLabel1("resatr", 14f, txt.GetText(txt.RECEIVERATSLAVESTR), 1, 300, 50);
			psophonoisel = CreateLabel1("psophometric noise", 14f, txt.GetText(txt.PSOPHOMETRICNOISESTR) + ":", 2, 237, 395);
			psophonoisevall = CreateLabel1("psophometric noise val", 14f, ((float)((double)AutoTestData.AutoResults.vfTDPsophNoiseM / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBMSTR), 0, 239, 395);
			condittonel = CreateLabel1("conditioning tone", 14f, txt.GetText(txt.CONDTONESTR) + ":", 2, 237, 372);
			condittoneval = CreateLabel1("conditioning tone val", 14f, ((float)((double)AutoTestData.AutoResults.vfTDCondiToneM / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBMSTR), 0, 239, 372);
			totaldistl = CreateLabel1("total distorsion", 14f, txt.GetText(txt.TOTALDISTORTIONSTR) + ":", 2, 237, 416);
			// Total distortion is tone minus noise in hundredths of a dB, e.g. tone 1200 and noise
			// -4500 show 57.0.
			totaldistvall = CreateLabel1("total distorsion val", 14f, ((float)((double)(AutoTestData.AutoResults.vfTDCondiToneM - AutoTestData.AutoResults.vfTDPsophNoiseM) / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBSTR), 0, 239, 416);
			// Net result of these assignments: the master captions and the noise readout are
			// visible and the slave captions hidden, matching masterside starting true.
			resatc.Visible = false;
			resatr.Visible = false;
			psophonoisel.Visible = false;
			psophonoisevall.Visible = false;
			resatc.Visible = true;
			resatr.Visible = false;
			resatc1.Visible = true;
			resatr1.Visible = false;
			psophonoisel.Visible = true;
			psophonoisevall.Visible = true;
			// The box spans maxnx - 1 pixels from x 54, the same range the arrow handlers clamp
			// the cursor to.
			DrawXYGraphBox(54, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBMSTR), minx, maxx, miny, maxy, 11, 0, 0);
			DrawGraph(dat, Const.GRAPHRESULTPEN, false, 0, maxnx - 1);
			xndimenzio = CreateLabel1("xndim", 14f, "", 1, 54 + maxnx / 2, 354);
			xnvalmin = CreateLabel1("xnmin", 14f, "", 0, 54, 354);
			xnvalmax = CreateLabel1("xnmax", 14f, "", 2, 54 + maxnx, 354);
			curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 237, 353);
			curconstl.ForeColor = Const.KISZEL_COLORRED;
			curvarl = CreateLabel1("curvar", 14f, " ", 0, 239, 353);
			curvarl1 = CreateLabel1("curvar1", 14f, " ", 0, 420, 353);
			curvarl.ForeColor = Const.KISZEL_COLORRED;
			curvarl1.ForeColor = Const.KISZEL_COLORRED;
			// Fills the readout for the starting xcurpos before any move.
			setxcurpos();
			gresb.MouseDown += gresb_MouseDown;
			// dir_type 2 produces document output unattended: it may capture the screen, always
			// writes the list, then closes and releases the controls with no user input.
			if (var.dir_type == 2)
			{
				AutoTestData.docmode = true;
				if (var.setupdocument.Graphics)
				{
					Show();
					Application.DoEvents();
					docPrintSzkrin();
					// The page marker and picture number lines follow the captured screen in the
					// document.
					AutoTestData.picidx++;
					AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
					AutomaticTest.docresline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
				}
				fb2_Click(null, null);
				Close();
				finishclass();
				esc_Click(null, null);
			}
		}

		/// <summary>
		/// Uses the same pixel-to-reading scale as the plot buffers, then for vmmode 12 writes the
		/// reading's frequency and level plus the current side's noise, tone and their difference;
		/// other modes leave the labels as they are.
		/// </summary>
		private void setxcurpos()
		{
			int num2 = xcurpos * num / 600;
			if (wmode == 2)
			{
				num2 = xcurpos * num / 300;
			}
			// The frequency is that of sample num2, so it snaps to whole 20 Hz steps. For example,
			// xcurpos 300 gives 300 * 171 / 600 = 85, so 200 + 20 * 85 = 1900 Hz, shown as "1.900".
			float curfreq = freq + step * num2;
			if (AutoTestData.AutomaticSetup.vmmode == 12)
			{
				curvarl.Text = (curfreq / 1000f).ToString("0.000") + txt.GetText(txt.KHZSTR);
				SetLabelSize(curvarl);
				if (masterside)
				{
					// Readings are hundredths of a dB, so -4321 shows as -43.2.
					curvarl1.Text = ((float)((double)AutoTestData.AutoResults.ARDist_atC[num2] / 100.0)).ToString("0.0") + txt.GetText(txt.DBMSTR);
					psophonoisevall.Text = ((float)((double)AutoTestData.AutoResults.vfTDPsophNoiseM / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBMSTR);
					SetLabelSize(psophonoisevall);
					condittoneval.Text = ((float)((double)AutoTestData.AutoResults.vfTDCondiToneM / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBMSTR);
					SetLabelSize(condittoneval);
					totaldistvall.Text = ((float)((double)(AutoTestData.AutoResults.vfTDCondiToneM - AutoTestData.AutoResults.vfTDPsophNoiseM) / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBSTR);
					SetLabelSize(totaldistvall);
				}
				else
				{
					curvarl1.Text = ((float)((double)AutoTestData.AutoResults.ARDist_atR[num2] / 100.0)).ToString("0.0") + txt.GetText(txt.DBMSTR);
					psophonoisevall.Text = ((float)((double)AutoTestData.AutoResults.vfTDPsophNoiseS / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBMSTR);
					SetLabelSize(psophonoisevall);
					condittoneval.Text = ((float)((double)AutoTestData.AutoResults.vfTDCondiToneS / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBMSTR);
					SetLabelSize(condittoneval);
					totaldistvall.Text = ((float)((double)(AutoTestData.AutoResults.vfTDCondiToneS - AutoTestData.AutoResults.vfTDPsophNoiseS) / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBSTR);
					SetLabelSize(totaldistvall);
				}
				SetLabelSize(curvarl1);
			}
		}

		/// <summary>
		/// Releases the graph box and the cursor, axis and side labels; called after Close in
		/// document mode.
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
			resatc.Dispose();
			resatr.Dispose();
		}

		/// <summary>
		/// Opens the list of the array currently shown, with an 1 for master and 2 for slave;
		/// outside vmmode 12 it lists the noise-at-slave array with list mode 2. Document mode
		/// calls it directly with null arguments.
		/// </summary>
		private void fb2_Click(object sender, EventArgs e)
		{
			int an = 0;
			if (AutoTestData.AutomaticSetup.vmmode == 12)
			{
				if (masterside)
				{
					an = 1;
					new ListResult(AutoTestData.AutoResults.ARDist_atC, num, an, reslstmode);
				}
				else
				{
					an = 2;
					new ListResult(AutoTestData.AutoResults.ARDist_atR, num, an, reslstmode);
				}
			}
			else
			{
				an = 2;
				new ListResult(AutoTestData.AutoResults.ARNoise_atR, num, an, 2);
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Switches side: shows the other side's captions and redraws with its buffer, then
		/// setxcurpos rewrites the readout, noise, tone and distortion labels from that side's
		/// values.
		/// </summary>
		private void fb5_Click(object sender, EventArgs e)
		{
			int an = 0;
			if (AutoTestData.AutomaticSetup.vmmode == 12)
			{
				masterside = !masterside;
				if (masterside)
				{
					psophonoisevall.Text = ((float)((double)AutoTestData.AutoResults.vfNoiseM / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBM0PSTR);
					SetLabelSize(psophonoisevall);
					resatc.Visible = true;
					resatr.Visible = false;
					resatc1.Visible = true;
					resatr1.Visible = false;
					DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
				}
				else
				{
					psophonoisevall.Text = ((double)AutoTestData.AutoResults.vfNoiseS / 100.0).ToString("0.0") + " " + txt.GetText(txt.DBM0PSTR);
					SetLabelSize(psophonoisevall);
					resatc.Visible = false;
					resatr.Visible = true;
					resatc1.Visible = false;
					resatr1.Visible = true;
					DrawGraph(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
				}
				setxcurpos();
			}
			else
			{
				an = 1;
				new ListResult(AutoTestData.AutoResults.ARNoise_atC, num, an, 2);
			}
		}

		/// <summary>
		/// Steps xmode pixels left, stopping at 0.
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
		}

		/// <summary>
		/// Steps xmode pixels right, stopping at maxnx - 1 (599 for 600 points).
		/// </summary>
		private void ArrowRightButton_Click(object sender, EventArgs e)
		{
			xcurpos += xmode;
			if (xcurpos >= maxnx - 1)
			{
				xcurpos = maxnx - 1;
			}
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
		}

		/// <summary>
		/// Each tick while held moves 10 plus CurSpeedUp pixels and then raises CurSpeedUp by 10,
		/// so ticks move 10, 20, 30 and the cursor has gone 60 pixels after three ticks. If
		/// pressed2 is false nothing moves, but the readout and cursor are still redrawn.
		/// </summary>
		private void Cursor_Tick(object sender, EventArgs e)
		{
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
				if (xcurpos >= maxnx - 1)
				{
					xcurpos = maxnx - 1;
				}
			}
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
		}

		/// <summary>
		/// Starts auto-repeat to the right; the first tick comes 200 ms after the press.
		/// </summary>
		private void ArrowRightButton_MouseDown(object sender, MouseEventArgs e)
		{
			CursorTimer.Enabled = true;
			CurDir = 1;
		}

		/// <summary>
		/// Stops auto-repeat and resets the acceleration so the next hold starts again at 10 pixels
		/// per tick.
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
		/// A left press on the graph moves the cursor straight to the pressed x coordinate.
		/// </summary>
		private void gresb_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				xcurpos = (int)((float)e.X);
				setxcurpos();
				DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			}
		}

		/// <summary>
		/// Same handling as gresb_MouseDown, for whichever control this handler is attached to.
		/// </summary>
		private void gresb2_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				xcurpos = (int)((float)e.X);
				setxcurpos();
				DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			}
		}
	}
}
