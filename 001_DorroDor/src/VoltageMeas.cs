/*
 * Shows DC and AC voltages measured by the bridge. In single mode it shows one chosen point (ab,
 * aE or bE) on two bar scales with moving indicators; in auto mode it shows all three points in a
 * table. @var.ACDCForm, ACDCScale and ACDCMeasPoint hold the current choice, the fb buttons change
 * them, and SetVisibility rebuilds the layout from them. StartMeas sends the command for the
 * current mode. RespondToMessage handles each result: in single mode it only updates labels and
 * indicators, and in auto mode it walks mstate 2 → 3 → 4, requesting the next point after each
 * result and ending after the third.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
	/// <summary>
	/// VoltageMeas
	/// </summary>

	internal class VoltageMeas : BrMeasForm
	{
		/// <summary>
		/// Each row has two scales: the "a" scale is shown for the Low setting and the "b" scale
		/// for High. The row at y 130 carries the DC reading and the row at y 250 the AC reading.
		/// </summary>
		private System.Windows.Forms.PictureBox scale1a;
		private System.Windows.Forms.PictureBox scale1b;
		private System.Windows.Forms.PictureBox scale2a;
		private System.Windows.Forms.PictureBox scale2b;
		/// <summary>
		/// RespondToMessage moves these indicator pictures horizontally along their scale. They
		/// stay hidden until the first single-mode result arrives.
		/// </summary>
		private System.Windows.Forms.PictureBox sc1indi;
		private System.Windows.Forms.PictureBox sc2indi;
		
		private System.Windows.Forms.Label measpoint1a;
		private System.Windows.Forms.Label measpoint1b;
		private System.Windows.Forms.Label measpoint1c;
		
		/// <summary>
		/// These are the single-mode captions (names ending in 1) and value labels (names ending in
		/// 2).
		/// </summary>
		private System.Windows.Forms.Label resDC1;
		private System.Windows.Forms.Label resAC1;
		private System.Windows.Forms.Label resDC2;
		private System.Windows.Forms.Label resAC2;
		private System.Windows.Forms.Label DC;
		private System.Windows.Forms.Label AC;
		
		/// <summary>
		/// These labels form the auto-mode table, with one caption and one value label for each
		/// point, for both DC and AC.
		/// </summary>
		private System.Windows.Forms.Label resDCab1;
		private System.Windows.Forms.Label resDCaE1;
		private System.Windows.Forms.Label resDCbE1;
		private System.Windows.Forms.Label resACab1;
		private System.Windows.Forms.Label resACaE1;
		private System.Windows.Forms.Label resACbE1;
		private System.Windows.Forms.Label resDCab2;
		private System.Windows.Forms.Label resDCaE2;
		private System.Windows.Forms.Label resDCbE2;
		private System.Windows.Forms.Label resACab2;
		private System.Windows.Forms.Label resACaE2;
		private System.Windows.Forms.Label resACbE2;

		/// <summary>
		/// The constructor places every control at a fixed position and applies the current layout
		/// before InitBridgeCmd is called with the message window handle.
		/// </summary>
		public VoltageMeas()
		{
			Name = "voltagemeas";

			fb6.Enabled=false;

			fb1.Text = txt.GetText(txt.SCALESTR);
			fb2.Text = txt.GetText(txt.ab_STR);
			fb3.Text = txt.GetText(txt.aE_STR);
			fb4.Text = txt.GetText(txt.bE_STR);

			fb1.Click += new System.EventHandler(this.fb1_Click);
			fb2.Click += new System.EventHandler(this.fb2_Click);
			fb3.Click += new System.EventHandler(this.fb3_Click);
			fb4.Click += new System.EventHandler(this.fb4_Click);
			fb5.Click += new System.EventHandler(this.fb5_Click);

			scale1a = CreateScale(74,130,521,10,5,0,0,10);
			scale1b = CreateScale(74,130,521,10,10,0,0,100);

			sc1indi = CreatePicFromFile("sc1indi","mutato.bmp",66,130);
			sc1indi.Visible=false;

			scale2a = CreateScale(74,250,521,10,5,0,0,10);
			scale2b = CreateScale(74,250,521,14,10,0,0,100);

			sc2indi = CreatePicFromFile("sc2indi","mutato.bmp",66,250);
			sc2indi.Visible=false;

			measpoint1a = CreateLabel("ml1a",16,txt.VOLTAGEABSTR,1,334,344);
			measpoint1b = CreateLabel("ml1b",16,txt.VOLTAGEAESTR,1,334,344);
			measpoint1c = CreateLabel("ml1c",16,txt.VOLTAGEBESTR,1,334,344);

			resDC1 = CreateLabel1("resDC1",16,txt.GetText(txt.DCSTR),2,334,154);
			resAC1 = CreateLabel1("resAC1",16,txt.GetText(txt.ACSTR),2,334,274);
			resDC2 = CreateLabel1("resDC2",16,"= ",0,336,154);
			resAC2 = CreateLabel1("resAC2",16,"= ",0,336,274);
			DC = CreateLabel1("DC",16,txt.GetText(txt.DCSTR),1,196,114);
			AC = CreateLabel1("DC",16,txt.GetText(txt.ACSTR),1,467,114);

			resDCab1 = CreateLabel1("resdcab1",14,txt.GetText(txt.VabSTR),2,196,144);
			resDCaE1 = CreateLabel1("resdcae1",14,txt.GetText(txt.VaESTR),2,196,164);
			resDCbE1 = CreateLabel1("resdcbe1",14,txt.GetText(txt.VbESTR),2,196,184);
			resACab1 = CreateLabel1("resacab1",14,txt.GetText(txt.VabSTR),2,467,144);
			resACaE1 = CreateLabel1("resacae1",14,txt.GetText(txt.VaESTR),2,467,164);
			resACbE1 = CreateLabel1("resacbe1",14,txt.GetText(txt.VbESTR),2,467,184);
			resDCab2 = CreateLabel1("resdcab2",14,"= ",0,198,144);
			resDCaE2 = CreateLabel1("resdcae2",14,"= ",0,198,164);
			resDCbE2 = CreateLabel1("resdcbe2",14,"= ",0,198,184);
			resACab2 = CreateLabel1("resacab2",14,"= ",0,469,144);
			resACaE2 = CreateLabel1("resacae2",14,"= ",0,469,164);
			resACbE2 = CreateLabel1("resacbe2",14,"= ",0,469,184);
			
			SetVisibility();
			InitBridgeCmd(MsgWin.Hwnd);

		}
		/// <summary>
		/// Rebuilds the layout from the shared settings and first clears every value label back to
		/// "= ". Stale readings therefore vanish whenever the mode, scale or point changes.
		/// </summary>
		void SetVisibility()
		{
			resDC2.Text = "= ";SetLabelSize(resDC2);
			resAC2.Text = "= ";SetLabelSize(resAC2);
			resDCab2.Text = "= ";SetLabelSize(resDCab2);
			resDCaE2.Text = "= ";SetLabelSize(resDCaE2);
			resDCbE2.Text = "= ";SetLabelSize(resDCbE2);
			resACab2.Text = "= ";SetLabelSize(resACab2);
			resACaE2.Text = "= ";SetLabelSize(resACaE2);
			resACbE2.Text = "= ";SetLabelSize(resACbE2);

			sc1indi.Visible=false;
			sc2indi.Visible=false;

			if (@var.ACDCForm==@var.ACDCFormStyle.Single)				//AC/DC
			{
				fb5.Text = txt.GetText(txt.AUTOSTR);
				fb1.Enabled=true;
	
				if (@var.ACDCScale==@var.ACDCScaleType.High)
				{
					scale1a.Visible=false;
					scale1b.Visible=true;

					scale2a.Visible=false;
					scale2b.Visible=true;
				}
				else
				{
					scale1a.Visible=true;
					scale1b.Visible=false;

					scale2a.Visible=true;
					scale2b.Visible=false;
				}

				// The button for the point already selected is disabled and the other two are
				// enabled.
				switch (@var.ACDCMeasPoint)															//measurepoint
				{
					case @var.ACDCMeasPointType.Vab:
						measpoint1a.Visible=true;
						measpoint1b.Visible=false;
						measpoint1c.Visible=false;

						fb2.Enabled=false;
						fb3.Enabled=true;
						fb4.Enabled=true;

						break;
					case @var.ACDCMeasPointType.VaE:
						measpoint1a.Visible=false;
						measpoint1b.Visible=true;
						measpoint1c.Visible=false;

						fb2.Enabled=true;
						fb3.Enabled=false;
						fb4.Enabled=true;

						break;
					case @var.ACDCMeasPointType.VbE:
						measpoint1a.Visible=false;
						measpoint1b.Visible=false;
						measpoint1c.Visible=true;

						fb2.Enabled=true;
						fb3.Enabled=true;
						fb4.Enabled=false;

						break;
				}

				resDC1.Visible= true;
				resAC1.Visible= true;
				resDC2.Visible= true;
				resAC2.Visible= true;
				DC.Visible=false;
				AC.Visible=false;
				resDCab1.Visible=false;
				resDCaE1.Visible=false;
				resDCbE1.Visible=false;
				resACab1.Visible=false;
				resACaE1.Visible=false;
				resACbE1.Visible=false;
				resDCab2.Visible=false;
				resDCaE2.Visible=false;
				resDCbE2.Visible=false;
				resACab2.Visible=false;
				resACaE2.Visible=false;
				resACbE2.Visible=false;
			}
			else
			{
				// In auto mode, the point and scale buttons are all disabled, because the sequence
				// steps through all three points itself.
				fb1.Enabled=false;
				fb2.Enabled=false;
				fb3.Enabled=false;
				fb4.Enabled=false;

				fb5.Text = txt.GetText(txt.SINGLESTR);
				
				resDC2.Visible = false;
				resAC2.Visible = false;
				scale1a.Visible=false;
				scale1b.Visible=false;
				scale2a.Visible=false;
				scale2b.Visible=false;
				measpoint1a.Visible=false;
				measpoint1b.Visible=false;
				measpoint1c.Visible=false;

				resDC1.Visible= false;
				resAC1.Visible= false;
				DC.Visible=true;
				AC.Visible=true;
				resDCab1.Visible=true;
				resDCaE1.Visible=true;
				resDCbE1.Visible=true;
				resACab1.Visible=true;
				resACaE1.Visible=true;
				resACbE1.Visible=true;
				resDCab2.Visible=true;
				resDCaE2.Visible=true;
				resDCbE2.Visible=true;
				resACab2.Visible=true;
				resACaE2.Visible=true;
				resACbE2.Visible=true;
			}
		}
		/// <summary>
		/// Only the layout changes here and no command is sent. The next result positions the
		/// indicators using the divisors of the new scale.
		/// </summary>
		private void fb1_Click(object sender, System.EventArgs e)
		{							
			if (@var.ACDCScale==@var.ACDCScaleType.High) @var.ACDCScale=@var.ACDCScaleType.Low;
			else @var.ACDCScale=@var.ACDCScaleType.High;
			
			SetVisibility();
		}
		/// <summary>
		/// Selecting a point while running restarts the measurement with the new point, and
		/// StartMeas also redraws the layout. When idle, only the layout changes.
		/// </summary>
		private void fb2_Click(object sender, System.EventArgs e)
		{
			@var.ACDCMeasPoint = @var.ACDCMeasPointType.Vab;
			if (MeasRunning) StartMeas(); else SetVisibility();
		}
		private void fb3_Click(object sender, System.EventArgs e)
		{
			@var.ACDCMeasPoint = @var.ACDCMeasPointType.VaE;
			if (MeasRunning) StartMeas(); else SetVisibility();
		}
		private void fb4_Click(object sender, System.EventArgs e)
		{
			@var.ACDCMeasPoint = @var.ACDCMeasPointType.VbE;
			if (MeasRunning) StartMeas(); else SetVisibility();
		}
		/// <summary>
		/// Switching between Auto and Single likewise restarts a running measurement in the new
		/// mode.
		/// </summary>
		private void fb5_Click(object sender, System.EventArgs e)
		{
			if (@var.ACDCForm==@var.ACDCFormStyle.Auto) @var.ACDCForm=@var.ACDCFormStyle.Single;
			else @var.ACDCForm=@var.ACDCFormStyle.Auto;

			if (MeasRunning) StartMeas(); else SetVisibility();

		}
		/// <summary>
		/// Every command gets a new BridgeCmd.sn. Single mode maps Vab, VaE and VbE to meas 1, 2
		/// and 3 and sets mstate 1. Auto mode always begins with meas 1 (ab) at mstate 2.
		/// </summary>
		public override void StartMeas()
		{

			SetVisibility();

			BridgeCmd.sn++;

			if (@var.ACDCForm==@var.ACDCFormStyle.Single)
			{
				switch (@var.ACDCMeasPoint)															//measurepoint
				{
					case @var.ACDCMeasPointType.Vab:
						BridgeCmd.meas=1;
						break;
					case @var.ACDCMeasPointType.VaE:
						BridgeCmd.meas=2;
						break;
					case @var.ACDCMeasPointType.VbE:
						BridgeCmd.meas=3;
						break;
				}
				mstate=1;
			} 
			else 
			{
				mstate=2;
				BridgeCmd.meas=1;
			}
			SendMeasCmd(BridgeCmd);
		}
		/// <summary>
		/// The button acts on MeasRunning. Starting sets the button red and sets the flag before
		/// StartMeas runs.
		/// </summary>
		protected override void startstop_Click(object sender, System.EventArgs e)
		{
			if (MeasRunning)
			{
				StopMeas();
			} 
			else
			{

				startstopButton.BackColor=Const.REDBUTTONCOLOR;

				MeasRunning = true;

				StartMeas();
			}
		}
		/// <summary>
		/// mstate 0 has no case in RespondToMessage, so results arriving after a stop are dropped.
		/// </summary>
		public override void StopMeas()
		{
			StoP(false);

			startstopButton.BackColor=Const.LGREENBUTTONCOLOR;

			mstate=0;
		}
		public override void RespondToMessage(int wparam, int lparam)
		{
			int i;
			float a;
			int move;

			// LoadBridgeRes returns 0 when there is nothing to handle, and the handler returns
			// early in that case.
			i=LoadBridgeRes();
			if (i==0) return;

			switch (mstate)
			{
				case 1:
					resDC2.Text="= " + BridgeRes.a1.ToString("0.000") + "V";SetLabelSize(resDC2);
					sc1indi.Visible=true;
					// AC readings with a magnitude below 1 are shown as "< 1V" instead of a
					// number, while DC always shows three decimals.
					if (Math.Abs(BridgeRes.a2)<1.0)
						resAC2.Text="< 1V";
					else
						resAC2.Text="= " + BridgeRes.a2.ToString("0.000") + "V";
					SetLabelSize(resAC2);
					sc2indi.Visible=true;
								
					// Indicator x = 66 + |value| / divisor, truncated and capped at 587. Example
					// on the Low scale: a value of 5 gives 5/0.19961612 ≈ 25.05, so x = 91, and
					// anything above about 104 is pinned at 587. The High scale uses separate
					// divisors for DC and AC.
					if (@var.ACDCScale==@var.ACDCScaleType.Low) 
					{
						a=Math.Abs(BridgeRes.a1)/0.19961612f;
						move=(int)a + 66;
						if (move>587) move=587;
						sc1indi.Location=new Point(move, 130);

						a=Math.Abs(BridgeRes.a2)/0.19961612f;
						move=(int)a + 66;
						if (move>587) move=587;
						sc2indi.Location=new Point(move, 250);
					}
					else
					{
						a=Math.Abs(BridgeRes.a1)/0.99808060f;
						move=(int)a + 66;
						if (move>587) move=587;
						sc1indi.Location=new Point(move, 130);

						a=Math.Abs(BridgeRes.a2)/(0.7142035f);
						move=(int)a + 66;
						if (move>587) move=587;
						sc2indi.Location=new Point(move, 250);
					}
					break;

				// Each auto-mode state shows its point's DC and AC values, then requests the next
				// point with a fresh sn.
				case 2:
					resDCab2.Text="= " + BridgeRes.a1.ToString("0.000") + "V";SetLabelSize(resDCab2);
					resACab2.Text="= " + BridgeRes.a2.ToString("0.000") + "V";SetLabelSize(resACab2);
					mstate=3;
					BridgeCmd.meas=2;
					BridgeCmd.sn++;
					SendMeasCmd(BridgeCmd);
					break;

				case 3:
					resDCaE2.Text="= " + BridgeRes.a1.ToString("0.000") + "V";SetLabelSize(resDCaE2);
					resACaE2.Text="= " + BridgeRes.a2.ToString("0.000") + "V";SetLabelSize(resACaE2);
					mstate=4;
					BridgeCmd.meas=3;
					BridgeCmd.sn++;
					SendMeasCmd(BridgeCmd);
					break;

				// After bE the run ends by itself. MeasCmd is sent with cmd 1, the button returns
				// to green with the start caption, and MeasRunning is cleared. Unlike single mode,
				// no stop press is needed.
				case 4:
					resDCbE2.Text="= " + BridgeRes.a1.ToString("0.000") + "V";SetLabelSize(resDCbE2);
					resACbE2.Text="= " + BridgeRes.a2.ToString("0.000") + "V";SetLabelSize(resACbE2);
					mstate=0;
					MeasCmd.cmd=1;
					SendMeasCmd(MeasCmd);
					startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
					startstopButton.Text = txt.GetText(txt.STARTSTR);
					MeasRunning = false;
					break;
			}
		}
	}
}
