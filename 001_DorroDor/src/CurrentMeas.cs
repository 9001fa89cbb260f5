/*
 * Runs one of three bridge readings chosen by @var.measid (103, 102 or 106). The constructor
 * builds the labels for that mode, and StartMeas sends the matching BridgeCmd. RespondToMessage
 * turns each bridge reply into a value, averages it over the last ten replies and shows it. In
 * mode 106, a reading in the accepted range can be applied after stopping, through fb3, to the
 * cable's temperature and working resistance.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
	/// <summary>
	/// Current Measurement 
	/// </summary>
	class CurrentMeas : BrMeasForm
	{
		private Label measstat;
		private Label measstat2;
		private Label measstat3;
		private Label resCim;
		private Label resVal;
		/// <summary>
		/// True only in mode 106 while the averaged value lies between -2800 and 8000.
		/// startstop_Click offers fb3 as Apply only when it is true.
		/// </summary>
		private bool validRes;
		/// <summary>
		/// When true, the next reading fills all ten slots of fx, so the average jumps straight to
		/// that reading instead of blending with older ones.
		/// </summary>
		private bool firstrun;
		/// <summary>
		/// Write index into fx; it wraps from 10 back to 0. It is not reset on reseeding, which
		/// makes no difference because all slots then hold the same value.
		/// </summary>
		int mi;
		float temper;
		float[] fx = new float[10];
		public CurrentMeas()
		{
			Name = "currentmeas";
			switch (@var.measid)
			{
				case 103:
					resCim = CreateLabel1("resCim", 16, txt.GetText(txt.DCSTR) + " = ", 2, 300, 194);
				break;
				case 102:
					dispStart(true, Txttype.OpenFar);
					resCim = CreateLabel1("resCim", 16, txt.GetText(txt.C_STR) + " " , 2, 300, 194);
				break;
				case 106:
					resCim = CreateLabel1("resCim", 16, txt.GetText(txt.TEMPERATURESTR) + " = ", 2, 300, 194);
					measstat = CreateLabel("s0", 14, txt.TOLIBRARYSTR, 1, 334, 354);
					measstat.Visible = false;
					measstat2 = CreateLabel("s1", 14, txt.SETTEMPERATURESTR, 1, 334, 331);
					measstat2.Visible = false;
					measstat3 = CreateLabel("msa", 14, txt.CONNECT_TEMPPROBESTR, 1, 334, 331);
					// fb3 gets its handler only in mode 106 and stays disabled until a valid
					// reading is stopped.
					fb3.Click += new EventHandler(fb3_Click);
					fb3.Enabled = false;
				break;
			}
			resVal = CreateLabel1("resVal", 16, "", 0, 302, 194);
			SetTxt();
			InitBridgeCmd(MsgWin.Hwnd);
		}
		public override void StartMeas()
		{
			validRes = false;
			firstrun = true;
			BridgeCmd.sn++;
			MeasRunning = true;
			switch (@var.measid)
			{
				case 103:
					BridgeCmd.meas = 4;
				break;
				case 102:
					BridgeCmd.meas = 19;
					BridgeCmd.volt = 4;
				break;
				case 106:
					BridgeCmd.meas = 19;
					BridgeCmd.volt = 2;
					BridgeCmd.cgain = 0;
					BridgeCmd.vgain = 1;
				break;
			}
			SendMeasCmd(BridgeCmd);
		}
		public override void StopMeas()
		{
			MeasRunning = false;
			MeasCmd.cmd = 1;
			SendMeasCmd(MeasCmd);
			startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
		}
		private void SetTxt()
		{
			if (MeasRunning)
			{
				dispStartStop(Txttype.Progress);
			}
			else
			{
				if (@var.measid == 102)
					dispStart(true, Txttype.OpenFar);
				else
					dispStartStop(Txttype.Start);
			}
			if(measstat != null)
				measstat.Visible = false;
			if(measstat2 != null)
				measstat2.Visible = false;
			if(measstat3 != null)
				measstat3.Visible = !MeasRunning;

			resetbutton(fb3);
		}
		protected override void startstop_Click(object sender, EventArgs e)
		{
			if (MeasRunning == true)
			{
				StopMeas();
				// Stopping in mode 106 with a valid reading keeps the last value on screen, shows
				// both status labels and turns fb3 into Apply. Any other stop restores the idle
				// texts.
				if ((@var.measid == 106) && validRes)
				{
					dispStartStop(Txttype.Off);
					measstat.Visible = true;
					measstat2.Visible = true;
					setbutton(fb3,txt.GetText(txt.APPLYSTR));
				}
				else
				{
					SetTxt();
				}
			}
			else
			{
				startstopButton.BackColor = Const.REDBUTTONCOLOR;
				StartMeas();
				validRes = false;
				// SetTxt runs after StartMeas, so it sees MeasRunning as true and shows the
				// progress state.
				SetTxt();
				resVal.Text = "";
			}
		}
		public override void RespondToMessage(int wparam, int lparam)
		{
			float res = 0;
			int i, j;
			if (LoadBridgeRes() == 0) return;
			switch (@var.measid)
			{
				case 103:
					res = BridgeRes.a1 * 1000;
				break;
				case 102:
					res = capcalc(BridgeRes.a1, BridgeRes.a2, BridgeRes.b1, BridgeRes.b2, BridgeRes.c1);
				break;
				case 106:
					// A near-zero a2 means no probe. Here -6100 is fed in with firstrun set, so
					// all slots hold it and the average stays below -6000. That selects the
					// no-probe text and fails the range check.
					if (BridgeRes.a2 < 0.0001)
					{
						resVal.Text = txt.GetText(txt.NOTEMPERATUREPROBESTR);
						firstrun  = true;
						res = -6100;
					}
					else
					{
						res = Math.Abs(BridgeRes.a1 / BridgeRes.a2);
						// Example: a1/a2 = 1100 gives 0.25940338 × 100 ≈ 25.94.
						res = 0.25940338f * (res - 1000.0f);
					}
				break;
			}
			if (firstrun)
			{
				firstrun = false;
				// Example: a first reading of 50 fills every slot, so the average is 50. A next
				// reading of 60 gives (9×50+60)/10 = 51.
				for (i = 0; i < 10; i++) fx[i] = res;
			}
			fx[mi++] = res;
		    if(mi == 10) mi = 0;
			res = 0;
			for (j = 0; j < 10; j++) res += fx[j];
			res /= 10.0f;
			switch (@var.measid)
			{
				case 103:
					resVal.Text = res.ToString("0.0 ") + txt.GetText(txt.MAMPERSTR);
				break;
				case 102:
					if (res == -1) firstrun = true;
					resVal.Text = dispCap(res, true);
				break;
				case 106:
					if (res < -6000)
						resVal.Text = txt.GetText(txt.NOTEMPERATUREPROBESTR);
					else
						resVal.Text = (res/100.0f).ToString("0.0 ") + txt.GetText(txt.CELSIUS_STR);
					// Out-of-range averages reseed the buffer and block Apply. In-range ones are
					// kept in temper for fb3_Click.
					if ((res < -2800) || (res > 8000))
					{
						firstrun = true;
						validRes = false;
					}
					else
					{
						temper = res;
						validRes = true;
					}
				break;
			}
			SetLabelSize(resVal);
		}

		private void fb3_Click(object sender, EventArgs e)
		{
			// temper is divided by 10 here, and wres is recomputed from wresref20 at that
			// temperature. SetTxt then hides the status labels and resets fb3.
			Cable.MeasuredCable.ActTemp = temper / 10.0f;
			Cable.ActCable.wres = Cable.CalculateResvsTemp(Cable.ActCable.wresref20,Cable.MeasuredCable.ActTemp, Cable.ActCable.material);
			MesBox meb = new MesBox(txt.GetText(txt.CABLETEMPERATURESTR), txt.GetText(txt.STORETOMEMORYSTR) + " ", Const.BGCOLOR, txt.GetText(txt.OKSTR), 3);
			meb.ShowDialog();
			meb = null;
			SetTxt();
		}
	}
}
