/*
 * Runs a pair-condition test on a measuring bridge and shows, stores or exports its 21 results.
 * The constructor chooses the mode from @var.dir_type: 1 prepares a live test, 0 reloads a saved
 * ".res" file for viewing, and 2 reloads it, writes a CSV and/or HTML/PDF document, then closes.
 * In a live test, StartMeas sets up the bridge command for the step in meascounter (0 to 13), and
 * ShowRes turns the stored ResS readings into text in the value labels. setmstat keeps mstatus and
 * label visibility in line with the start/stop button.
 */
using System;
using Microsoft.WindowsCE.Forms;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
	internal class PairCondi : BrMeasForm
	{
		
		
		/// <summary>
		/// resName and resVal are parallel: resName[k] is the caption and resVal[k] the value of
		/// result slot k, and the export loops read both with the same index.
		/// </summary>
		private Label[] resName = new Label[RESSIZE];
		
		private string[] ResValtext = new string[RESSIZE];
		
		
		private Label[] resVal = new Label[RESSIZE];
		
		private Label DMMRI;
		
		private PictureBox[] bridge = new PictureBox[4];
		private PictureBox pair;
		
		
		private const int MEASTIME = 65;
		
		private const int RESSIZE = 21;
		
		/// <summary>
		/// Used both as the number of measurement steps (lastmeas, BSetup.LastMeas) and as result
		/// slot 14.
		/// </summary>
		private const int LASTMEASPC = 14;
		
		private const float LONGLOOP = 1e+006f;
		
		private st mstatus;
		
		
		public PairCondi()
		{
			lastmeas = LASTMEASPC;
			
			switch (@var.dir_type)
			{
				
				case 1:
					BSetup.LastMeas = LASTMEASPC;
					getloopdevice();
					megJelenit();
					InitBridgeCmd(MsgWin.Hwnd);
					InitBridgeSlaveCmd();
					setmstat(PairCondi.st.basic);
					break;
				
				// Viewing mode replays ShowRes for each stored step to refill the value labels,
				// and disables fb1 so the bridge mode can't be changed; if loading fails, the form
				// stays empty.
				case 0:
					if (dispres())
					{
						fb1.Enabled = false;
						for (int iij = 0; iij < BSetup.LastMeas; ++iij)
							ShowRes(iij, false);
					}
					else
					{
						break;
					}
					
					break;
				
				case 2:
					if (dispres() == false)
					{
						esc_Click(null, null);
						return ;
					}
					buttonsunvisible();
					setupdocu(0, 22, RESSIZE, false);
					if (@var.doctype.CsvType)
					{
						for (int iij = 0; iij < BSetup.LastMeas; ++iij)
							ShowRes(iij, true);
						for (int iij = 0; iij < RESSIZE; ++iij)
							doccsvline(iij, resName[iij].Text, resVal[iij].Text);
					}
					
					if ((int) ((@var.doctype.HtmlType)?1:0) != 0 || (int) ((@var.doctype.PdfType)?1:0) != 0)
					{
						for (int iij = 0; iij < BSetup.LastMeas; ++iij)
							ShowRes(iij, false);
						
						int zz = 0;
						if (@var.setupdocument.Graphics == true)
							docline(zz++, "<<<1", "");
						
						for (int iij = 0; iij < RESSIZE; ++iij)
						{
							docline(zz + iij, resName[iij].Text, resVal[iij].Text);
						}
					}
					docprscreen();
					esc_Click(null, null);
					break;
				}
		}
		
		/// <summary>
		/// Returns false before any label exists if the results file won't load, so callers must
		/// not touch resName/resVal on false.
		/// </summary>
		private bool dispres()
		{
			startstopButton.Visible = false;
			if (!loadResBin(@var.dir_filename + ".res"))
				return false;
			
			megJelenit();
			return true;
		}
		
		private enum st
		{
			basic, 
			meas, 
			open, 
			close, 
			ready, 
			interrupted
		}
		
		
		/// <summary>
		/// mstatus is read by startstop_Click; basic hides all results, meas shows them with blank
		/// values, and open only records the state.
		/// </summary>
		private void setmstat(st stat)
		{
			mstatus = stat;
			switch (stat)
			{
				
				case PairCondi.st.basic:
					startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
					dispStartStop(Txttype.JoinSlave);
					disploopbmps(false, true);
					setbutton(fb1, txt.GetText(txt.MODESTR));
					ResultNotSaved = false;
					
					DMMRI.Visible = false;
					
					for (int iij = 0; iij < RESSIZE; ++iij)
					{
						resName[iij].Visible = false;
						resVal[iij].Visible = false;
					}
					break;

				
				case PairCondi.st.meas: 
					dispStartStop(Txttype.Off);
					resetbutton(fb1);
					
					DMMRI.Visible = true;
					
					for (int iij = 0; iij < RESSIZE; ++iij)
					{
						resName[iij].Visible = true;
						resVal[iij].Text = "             ";
						resVal[iij].Visible = true;
					}
					break;
				
				case PairCondi.st.close: 
					disploopbmps(false, false);
					break;
				
				case PairCondi.st.ready: 
					startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
					disploopbmps(false, true);
					break;
				
				case PairCondi.st.open: 
					break;
				}
		}
		
		/// <summary>
		/// The button toggles three ways: a running test is stopped (StopMeas leaves it in ready),
		/// a ready result goes back to basic with a save warning, otherwise a new sequence starts.
		/// </summary>
		protected override void startstop_Click(System.Object sender, System.EventArgs e)
		{
			
			if (MeasRunning)
				StopMeas();
			else if (mstatus == PairCondi.st.ready)
			{
				setmstat(PairCondi.st.basic);
				SaveWarn();
			}
			else
			{
				setmstat(PairCondi.st.meas);
				if (BSetup.bridgemode == 3)
				{
					BSetup.bridgemode = 4;
				}
				NewBMeas();
				RestTimer_ON(MEASTIME);
			}
		}
		
		/// <summary>
		/// Steps that only set BridgeCmd.volt = 2 keep the measurement chosen by the step before
		/// them; steps 0, 2 and 8 are started as long measurements.
		/// </summary>
		public override void StartMeas()
		{
			
			bool longmeas = false;
			switch (meascounter)
			{
				
				case 0: 
					setHWloop(1);
					BridgeCmd.meas = 22;
					setMeas(BrMeasForm.Meastype.Iso);
					longmeas = true;
					break;
				
				case 1: 
					BridgeCmd.volt = 2;
					break;
				
				case 2: 
					BridgeCmd.meas = 1;
					setMeas(BrMeasForm.Meastype.Volt);
					longmeas = true;
					break;
				
				case 3: 
					BridgeCmd.meas = 2;
					break;
				
				case 4: 
					BridgeCmd.meas = 3;
					break;
				
				case 5: 
					BridgeCmd.meas = 19;
					setMeas(BrMeasForm.Meastype.Capac);
					break;
				
				case 6: 
					BridgeCmd.meas = 20;
					break;
				
				case 7: 
					BridgeCmd.meas = 21;
					break;
				
				case 8: 
					BridgeCmd.meas = 22;
					setMeas(BrMeasForm.Meastype.Iso);
					longmeas = true;
					break;
				
				case 9: 
					BridgeCmd.volt = 2;
					break;
				
				case 10: 
					setHWloop(2);
					setmstat(PairCondi.st.close);
					setMeas(BrMeasForm.Meastype.Rloop);
					break;
				
				case 11: 
					BridgeCmd.volt = 2;
					break;
				
				case 12: 
					setHWloop(1);
					BridgeCmd.meas = 19;
					setMeas(BrMeasForm.Meastype.Iso);
					break;
				
				case 13: 
					BridgeCmd.volt = 2;
					break;
				}
			HWStart(longmeas);
		}
		
		/// <summary>
		/// Results are computed on the second step of each pair, so steps 0, 8, 10 and 12 display
		/// nothing.
		/// </summary>
		protected override void ShowRes(int mc, bool csv)
		{
			
			float rt = 0.0f;
			float CAe;
			float CBe;

			switch (mc)
			{
				
				case 1: 
					// In a live test in bridge mode 2, a bad status on either of the first two
					// steps switches to mode 1, sets meascounter to -1 and restarts the timer;
					// otherwise mode 0 is used.
					if ((@var.dir_type == 1) && (BSetup.bridgemode == 2))
					{
						if (ResS[0].status != 1 || ResS[1].status != 1)
						{
							BSetup.bridgemode = 1;
							displayBridge();
							meascounter = -1;
							RestTimer_ON(MEASTIME);
							return ;
						}
						BSetup.bridgemode = 0;
						displayBridge();
					}
					Rcalc(0, ref FaE, ref FbE, true);
					resVal[17].Text = displayMohm(FaE, true);
					resVal[18].Text = displayMohm(FbE, true);
					// Corrected voltage is a1 minus a2·FaE·1e6, e.g. a1 = 5, a2 = 1e-6, FaE = 2
					// gives 5 − 2 = 3.
					rt = ResS[0].a1;
					if ((System.Math.Abs(ResS[1].a2) > 1.0E-9f))
						rt -= ResS[0].a2 * FaE * 1E6f;
					
					resVal[9].Text = displayV(rt);
					rt = ResS[0].a1;
					if ((System.Math.Abs(ResS[1].a3) > 1.0E-9f))
						rt -= ResS[0].a3 * FbE * 1E6f;
					resVal[10].Text = displayV(rt);
					break;
				
				case 2: 
				
				case 3: 
				
				case 4: 
					// Step 2 fills slots 0 and 3, step 3 fills 1 and 4, step 4 fills 2 and 5: a1
					// goes to the first group and a2 to the second.
					resVal[mc - 2].Text = displayV(ResS[mc].a1);
					resVal[mc + 1].Text = displayV(ResS[mc].a2);
					break;
				
				case 5: 
				
				case 6: 
					// Steps 5 and 6 fill slots 6 and 7 from the a2/b2 readings; step 7 fills slot
					// 8 from a3/b3.
					CAe = capcalc(ResS[mc].a1, ResS[mc].a2, ResS[mc].b1, ResS[mc].b2, ResS[mc].c1);
					resVal[mc + 1].Text = dispCap(CAe, true);
					break;
				
				case 7: 
					CBe = capcalc(ResS[mc].a1, ResS[mc].a3, ResS[mc].b1, ResS[mc].b3, ResS[mc].c1);
					resVal[mc + 1].Text = dispCap(CBe, true);
					break;
				
				// Repeats the step 1 calculation on step 8's readings and fills the second set of
				// slots (11, 12, 19, 20).
				case 9: 
					Rcalc(8, ref FaE, ref FbE, true);
					resVal[19].Text = displayMohm(FaE, true);
					resVal[20].Text = displayMohm(FbE, true);
					rt = ResS[8].a1;
					if (System.Math.Abs(ResS[9].a2) > 1.0E-9f)
						rt -= ResS[8].a2 * FaE * 1E6f;
					resVal[11].Text = displayV(rt);
					rt = ResS[8].a1;
					if (System.Math.Abs(ResS[9].a3) > 1.0E-9f)
						rt -= ResS[8].a3 * FbE * 1E6f;
					resVal[12].Text = displayV(rt);
					break;
				
				case 11: 
					// Loop resistance is |Δa1/Δa2| between steps 11 and 10 minus the ra + rb
					// calibration, clamped at 0; a non-positive Δa2 becomes 1e-8 so the division
					// can't fail. E.g. Δa1 = 3, Δa2 = 0.01, calibration 0.5 gives 299.5, and
					// 149.75 is shown for both halves.
					rt = ResS[11].a2 - ResS[10].a2;
					if (rt <= 0.0f)
						rt = 0.00000001f;
					rt = (System.Math.Abs((ResS[11].a1 - ResS[10].a1) / rt)) - (@var.TlCal.ra + @var.TlCal.rb);
					if (rt < 0.0f)
						rt = 0.0f;
					resVal[13].Text = displayohm(rt);
					resVal[LASTMEASPC].Text = displayohm(rt / 2.0f);
					resVal[15].Text = resVal[LASTMEASPC].Text;
					break;
				
				case 13: 
					Rcalc(12, ref ISO, true);
					resVal[16].Text = displayMohm(ISO, true);
					break;
				}
		}
		
		public override void StopMeas()
		{
			StoP(true);
			setmstat(PairCondi.st.ready);
		}
		
		private void megJelenit()
		{
			this.Name = "paircondi";
			
			autoopen = CreatePicFromFile("q1", "bridge\\open4.bmp", p3x, 49);
			autoclose = CreatePicFromFile("q2", "bridge\\close4.bmp", p3x, 49);
			pair = CreatePicFromFile("p1", "bridge\\survay.bmp", 224, 49);
			
			
			displayBridge();
			
			DMMRI = CreateLabel1("dmm", 14.0f, txt.GetText(txt.DMMRISTR), 2, 124, 254);
			
			resName[0] = CreateLabel1("dab", 14.0f, txt.GetText(txt.DCVABSTR), 2, 124, 274);
			resName[1] = CreateLabel1("dae", 14.0f, txt.GetText(txt.VaESTR), 2, 124, 294);
			resName[2] = CreateLabel1("dbe", 14.0f, txt.GetText(txt.VbESTR), 2, 124, 314);
			
			resName[3] = CreateLabel1("aab", 14.0f, txt.GetText(txt.ACVABSTR), 2, 124, 354);
			resName[4] = CreateLabel1("aae", 14.0f, txt.GetText(txt.VaESTR), 2, 124, 374);
			resName[5] = CreateLabel1("abe", 14.0f, txt.GetText(txt.VbESTR), 2, 124, 394);
			
			resName[6] = CreateLabel1("cm", 14.0f, txt.GetText(txt.Cm_STR), 2, 317, 254);
			resName[7] = CreateLabel1("cae", 14.0f, txt.GetText(txt.Ca_E_STR), 2, 317, 274);
			resName[8] = CreateLabel1("cbe", 14.0f, txt.GetText(txt.Cb_E_STR), 2, 317, 294);
			resName[9] = CreateLabel1("vae1", 14.0f, txt.GetText(txt.Va_E1STR), 2, 317, 334);
			resName[10] = CreateLabel1("vbe1", 14.0f, txt.GetText(txt.Vb_E1STR), 2, 317, 354);
			resName[11] = CreateLabel1("vae2", 14.0f, txt.GetText(txt.Va_E2STR), 2, 317, 374);
			resName[12] = CreateLabel1("vbe2", 14.0f, txt.GetText(txt.Vb_E2STR), 2, 317, 394);
			
			resName[13] = CreateLabel1("rl", 14.0f, txt.GetText(txt.RLSTR), 2, 510, 254);
			resName[LASTMEASPC] = CreateLabel1("rae", 14.0f, txt.GetText(txt.Ra_STR), 2, 510, 274);
			resName[15] = CreateLabel1("rbe", 14.0f, txt.GetText(txt.Rb_STR), 2, 510, 294);
			resName[16] = CreateLabel1("iso", 14.0f, txt.GetText(txt.RisoSTR), 2, 510, 314);
			resName[17] = CreateLabel1("fae1", 14.0f, txt.GetText(txt.FaE1STR), 2, 510, 334);
			resName[18] = CreateLabel1("fbe1", 14.0f, txt.GetText(txt.FbE1STR), 2, 510, 354);
			resName[19] = CreateLabel1("fae2", 14.0f, txt.GetText(txt.FaE2STR), 2, 510, 374);
			resName[20] = CreateLabel1("fbe2", 14.0f, txt.GetText(txt.FbE2STR), 2, 510, 394);
			
			if (BSetup.elc)
				LoopLabel = CreateLabel("ll", 14.0f, txt.ELC30STR, 1, 565, 180);
			else
				LoopLabel = CreateLabel("ll", 14.0f, txt.ECFL30SSTR, 1, 565, 180);
			LoopLabel.BringToFront();
			// Each value label drops 20 pixels; at 414 it wraps to row 254 and shifts 193 right,
			// and indexes 3 and 9 skip one row. E.g. ik 0 to 2 sit at 274–314, ik 3 at 354, ik 6
			// wraps to (318, 254), and ik 13 to (511, 254), matching the caption rows.
			int ik = 0;
			int i = 125;
			int j = 254;
			
			for (; ik < RESSIZE; ++ik)
			{
				j += 20;
				if (j == 414)
				{
					j = 254;
					i += 193;
				}
				if (ik == 3 || ik == 9)
				{
					j += 20;
				}
				resVal[ik] = CreateLabel1("rz", 14.0f, "", 0, i, j);
				resVal[ik].ClientSize = new Size(130, 20);
			}
			
			// The handler is added on every megJelenit call, which includes both viewing and live
			// modes.
			fb1.Click += new System.EventHandler(this.fb1_Click);
			
			ResultNotSaved = false;
			ValidRes = false;
		}
		
		/// <summary>
		/// Cycles the bridge mode 0 → 1 → 2 → 0 and redraws the bridge picture.
		/// </summary>
		private void fb1_Click(System.Object sender, System.EventArgs e)
		{
			
			BSetup.bridgemode++;
			if (BSetup.bridgemode == 3)
				BSetup.bridgemode = 0;
			displayBridge();
		}
	}
}
