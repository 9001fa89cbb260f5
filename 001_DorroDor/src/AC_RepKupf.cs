/*
 * Runs a 21-step bridge measurement sequence, or replays a saved result file and can write it out
 * as a document. The start/stop button calls MeasStart, which advances mstate and sends one
 * hardware command for each step. Each batch of bridge results arrives in RespondToMessage, which
 * averages resMax readings, stores the derived values in the shared @var.Faultres record and then
 * calls MeasStart for the next step. Steps 1–4 derive rl, Fae, Fbe and WireChange, step 5 derives
 * KK, and steps 6–20 alternate between closed and open loop. At step 21 the result is shown and
 * fb1–fb3 act on the cable settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
	internal class AC_RepKupf : FaultMeasForm
	{
		public AC_RepKupf()
		{
			Name = "acrepkupfmuller";
			HeadMenu.Text = txt.GetText(txt.AC_REPKUPFMULLERSTR);

			fb1.Click += new System.EventHandler(this.fb1_Click);
			fb2.Click += new System.EventHandler(this.fb2_Click);
			fb3.Click += new System.EventHandler(this.fb3_Click);

			CloseBmp=LoadBitmap(@"bridge\close.bmp");
			OpenBmp=LoadBitmap(@"bridge\open.bmp");

			InitCommonBrMeas2();
			Start_AC_RepKupf();
			
		}
		void Start_AC_RepKupf()
		{
			mstate=0;
			mstate=0;
			ValidRes = false;
			ResultNotSaved = false;

			fb1.Enabled=true;
			fb2.Enabled=false;
			fb3.Enabled=false;

			ShowActBr();
			ShowKupfmuller();

			if (@var.dir_type==1)
			{
				InitBridgeCmd(MsgWin.Hwnd);
				ResultNotSaved = true;
				ValidRes = false;
				
				RefreshMSetup();

				@var.LCmode=@var.LCmodeType.Automatic;
				@var.Faultres.ShowCable = 1;

				ShowFarEnd(1);

				ShowKeyboard(2);
			}

			// If loadResBin returns false, nothing is shown and the form stays at step 0 with only
			// fb1 enabled.
			if (@var.dir_type==0 ||  @var.dir_type==2)
			{
				if (loadResBin(@var.dir_filename+".res"))
				{
					ShowFarEnd2(1);
					RepResult(2);

					FboardStop();

					saveButton.Visible=false;
					startstopButton.Visible=false;
					CommandL1Label.Visible=false;
					CommandL2Label.Visible=false;

					if (@var.Faultres.ShowCable==1)
						setbutton(fb2, txt.GetText(txt.CABLESSTR));

					if (@var.dir_type==2)
					{
						setupdocu(3, 39, 39, @var.Faultres.ShowCable, 4, 4, 4);
						if (@var.setupdocument.Setup)
							RepSetupBlock();
						// HTML and PDF share one block sequence while CSV uses the _csv variants,
						// and both sequences run when several document types are set.
						if (@var.doctype.HtmlType || @var.doctype.PdfType)
						{
							RepLxLBlock();
							docline(6, txt.GetText(txt.N_N_STR),txt.GetText(txt.N_NPLUS1_STR));
							RepResBlock();
							RepFaultResBlock();
							RepCableBlock();
						}
						if (@var.doctype.CsvType)
						{
							RepLxLBlock_csv();
							docsline(6, txt.GetText(txt.N_N_STR),txt.GetText(txt.N_NPLUS1_STR));
							RepResBlock_csv();
							RepFaultResBlock_csv();
							RepCableBlock_csv();
						}
						docprscreen();

						esc_Click(null, null);
					}
				}
			}

		}

		/// <summary>
		/// mstate 0 means idle, so a press here starts step 1. Any other value stops the hardware,
		/// calls SaveWarn and resets the form through Start_AC_RepKupf.
		/// </summary>
		protected override void startstop_Click(object sender, System.EventArgs e)
		{
			if (mstate==0)			//Start meas
			{
				CommandL1Label.Visible=false;
				FboardStop();
				startstopButton.BackColor =Const.REDBUTTONCOLOR;
				CommandL2Label.Text=txt.GetText(txt.LOOPRESMEASSTR);SetLabelSize(CommandL2Label);CommandL2Label.Visible=true;
				BRmode2Label.Visible=true;
				RestTimeLabel.Visible=true; RestTime=118;RestTimer.Enabled=true; RestTimeLabel.Location=new Point(RestTimeLabel.Location.X, 400);
				P3.Image=CloseBmp;
				
				@var.Faultres.empty = 1e-20f;
				// Q1 and Q2 are reset to 1.0 in all seven entries before every run.
				for (k=0;k<7;k++) {@var.Faultres.Q1[k]=1.0f;@var.Faultres.Q2[k]=1.0f;}

				MeasStart();
			}
			else 
			{
				StopMeas();
				SaveWarn();
				FboardStop();
				DisplayClear();
				Start_AC_RepKupf();
			}
		}

		/// <summary>
		/// Each call moves on one step and programs BridgeCmd for it. RespondToMessage calls back
		/// here only once a step's averages are in, so the steps run strictly in order. Example:
		/// when step 5 completes, mstate becomes 6 and the loop is opened; after step 20, mstate
		/// becomes 21, which stops the hardware and marks the result valid and unsaved.
		/// </summary>
		void MeasStart()
		{
			MeasRunning = true;
			mstate++;
			
			switch (mstate)
			{
				case 1:			//U-line
					if (@var.BRmode==@var.BRmodeType.Protected) BridgeCmd.cgain=0; else BridgeCmd.cgain=1;	
				
					CloseLoop();

					resMax=6; BridgeCmd.meas=19; BridgeCmd.vgain=1; BridgeCmd.volt=10;
					HWStart(false);
					break;

				case 2:			//HV
					BridgeCmd.volt=2;
					HWStart(false);
					break;

				case 3:			//U-line
					P3.Image=OpenBmp;
					CommandL2Label.Text=txt.GetText(txt.INSULRESMEASSTR);SetLabelSize(CommandL2Label);

					OpenLoop();

 					resMax=6; BridgeCmd.meas=22; BridgeCmd.volt=10; BridgeCmd.vgain=0;
					// Step 3 is the only step that passes true to HWStart.
					HWStart(true);
					break;

				case 4:			//HV
					// Step 4 is the only step that sets Delay.Interval. While Delay is enabled,
					// RespondToMessage drains and discards incoming results.
					BridgeCmd.volt=2; Delay.Interval=6000;
					HWStart(false);
					break;

				case 5:			//LV
					P3.Image=CloseBmp;
					CommandL2Label.Text=txt.GetText(txt.KUPFMULLER_1_STR);SetLabelSize(CommandL2Label);

					CloseLoop();

					resMax=6; BridgeCmd.meas=22; BridgeCmd.volt=4;
					HWStart(false);
					break;

				// Even steps 6–20 open the loop and odd steps 7–19 close it, which gives eight
				// open and seven closed readings.
				case 6:
				case 8:
				case 10:
				case 12:
				case 14:
				case 16:
				case 18:
				case 20:
					OpenLoop();

					resMax=6; BridgeCmd.meas=22; BridgeCmd.volt=4; BridgeCmd.vgain=0;
					HWStart(false);
					break;

				case 7:
				case 9:
				case 11:
				case 13:
				case 15:
				case 17:
				case 19:
					CommandL2Label.Visible=false;
					CloseLoop();

					resMax=6; BridgeCmd.meas=22; BridgeCmd.volt=4;
					HWStart(false);
					break;

				case 21:
					StopMeas();
			
					ValidRes = true;
					ResultNotSaved = true;
					
					RepResult(2);

					break;
			}
		}
		/// <summary>
		/// A step's results are used only once resMax readings have been collected into the buffer
		/// indexed by bresix. The index is reset before averaging, so if AverageBridgeRes returns 0
		/// the step does not advance and the next batch is collected from scratch.
		/// </summary>
		public override void RespondToMessage(int wparam, int lparam)
		{
			if (LoadBridgeRes()==0) return;

			if (Delay.Enabled) 
			{
				bresix=0;
				do 
				{
				} while (LoadBridgeRes()!=0);

				return;
			}

			switch (mstate)
			{
				case 1:		//U-line
				case 2:		//HV
					do 
					{
						if (bresix<resMax) CollectBridgeRes();
					} while (LoadBridgeRes()!=0);

					if (bresix==resMax)
					{
						bresix=0;
						if (AverageBridgeRes(0, resMax)==0) return;

						if (mstate==1) 
						{
							U1 = BridgeRes.a1;
							Ia1 = BridgeRes.a2;
						}
						if (mstate==2) 
						{
							U2 = BridgeRes.a1;
							Ia2 = BridgeRes.a2;

							// This is the ratio of the voltage change to the current change
							// between steps 1 and 2. Example: U1=1, U2=5, Ia1=0.001 and Ia2=0.003
							// give 4/0.002 = 2000, which is under the limit, so step 3 follows.
							@var.Faultres.rl = Math.Abs((U2-U1) / (Ia2-Ia1));
							// Above 10000 the run is stopped and the screen reset, and the
							// sequence does not move on.
							if (@var.Faultres.rl > 10000) 
							{
								StopMeas();
								WarningLrHigh();
								
								StopMeas();
								FboardStop();
								DisplayClear();
								Start_AC_RepKupf();
								return;
							}
						}

						MeasStart();
					}
					break;

				case 3:		//U-line
				case 4:		//HV
					do 
					{
						if (bresix<resMax) CollectBridgeRes();
					} while (LoadBridgeRes()!=0);

					if (bresix==resMax)
					{
						bresix=0;
						if (AverageBridgeRes(0, resMax)==0) return;

						if (mstate==3) 
						{
							U1 = BridgeRes.a1;
							Ia1 = BridgeRes.a2;
							Ib1 = BridgeRes.a3;
						}
						if (mstate==4) 
						{
							U2 = BridgeRes.a1;
							Ia2 = BridgeRes.a2;
							Ib2 = BridgeRes.a3;

							Ia = Math.Abs(Ia2-Ia1);
							Ib = Math.Abs(Ib2-Ib1);
						
							// Fae and Fbe use the same ratio form, one for each wire current,
							// scaled down by 1e6.
							@var.Faultres.Fae = Math.Abs((U2-U1) / (Ia2-Ia1))/1000000.0f;
							@var.Faultres.Fbe = Math.Abs((U2-U1) / (Ib2-Ib1))/1000000.0f;

							// A tie (Ia2 == Ib2) gives WireChange 1.
							if (Ia2>Ib2) @var.Faultres.WireChange=0; else @var.Faultres.WireChange=1;

							// The warning appears when the larger of Fae and Fbe is less than
							// twice the smaller. Fae=3 and Fbe=2 give 1.5 and warn; Fae=5 and
							// Fbe=2 give 2.5 and do not. Equal values match neither branch and
							// pass with no warning. If WarningP667Cont returns false, the handler
							// returns with the hardware stopped and mstate left at 4.
							if ((@var.Faultres.Fae>@var.Faultres.Fbe && (@var.Faultres.Fae / @var.Faultres.Fbe)<2) || 
								(@var.Faultres.Fbe>@var.Faultres.Fae && (@var.Faultres.Fbe / @var.Faultres.Fae)<2))
							{
								StopMeas();
								CommandL2Label.Visible=false;

								if (!WarningP667Cont()) return;

								// After confirmation, the countdown restarts at 100 and the run
								// continues with step 5.
								RestTimeLabel.Visible=true; RestTime=100;RestTimer.Enabled=true; RestTimeLabel.Location=new Point(RestTimeLabel.Location.X, 400);
								CommandL2Label.Text=txt.GetText(txt.KUPFMULLER_1_STR);SetLabelSize(CommandL2Label);
								CommandL2Label.Visible=true;
								startstopButton.BackColor=Const.REDBUTTONCOLOR;
							}
						}
					
						MeasStart();
					}
					break;

				case 5:		//LV
					do 
					{
						if (bresix<resMax) CollectBridgeRes();
					} while (LoadBridgeRes()!=0);

					if (bresix==resMax)
					{
						bresix=0;
						if (AverageBridgeRes(0, resMax)==0) return;

						Ia = BridgeRes.a2;
						Ib = BridgeRes.a3;

						// KK is the ratio of the two wire currents measured with the loop closed.
						@var.Faultres.KK = Ia / Ib;
					
						MeasStart();
					}
					break;

				case 6:		
				case 7:		
				case 8:		
				case 9:		
				case 10:		
				case 11:		
				case 12:		
				case 13:		
				case 14:		
				case 15:		
				case 16:		
				case 17:		
				case 18:		
				case 19:		
				case 20:		
					do 
					{
						if (bresix<resMax) CollectBridgeRes();
					} while (LoadBridgeRes()!=0);

					if (bresix==resMax)
					{
						bresix=0;
						if (AverageBridgeRes(0, resMax)==0) return;

						Ia = BridgeRes.a2;
						Ib = BridgeRes.a3;

						// Steps 6–20 only refresh the display with Ia and Ib, and each step
						// overwrites the previous values.
						DisplayRepKupf(2);
					
						MeasStart();
					}
					break;
			}
		}

		/// <summary>
		/// While idle, fb1 toggles between Protected and Sensitive bridge mode, and step 1 reads
		/// this mode to pick cgain. After step 21, fb1 opens the cable length setting instead.
		/// </summary>
		private void fb1_Click(object sender, System.EventArgs e)
		{
			switch (mstate)
			{
				case 0:
					if (@var.BRmode==@var.BRmodeType.Protected) 
					{
						@var.BRmode=@var.BRmodeType.Sensitive;
						BRmode2Label.Text=txt.GetText(txt.BRIDGESENSITIVESTR);
					}
					else 
					{
						@var.BRmode=@var.BRmodeType.Protected;
						BRmode2Label.Text=txt.GetText(txt.BRIDGEPROTECTEDSTR);
					}
					SetLabelSize(BRmode2Label);
					break;
				case 21:
					SetCableLength();
					break;
			}
		}
		/// <summary>
		/// With dir_type 0 (a loaded result), the cable data is shown read-only. Otherwise, cable
		/// parameters can be edited only once the sequence has reached step 21.
		/// </summary>
		private void fb2_Click(object sender, System.EventArgs e)
		{
			if(@var.dir_type==0)
				ResultWithCable.ReadOnlyCableDat();
			else if (mstate==21) {SetCablePar();ShowCable();}
		}

		private void fb3_Click(object sender, System.EventArgs e)
		{
			if (mstate==21) SetCableTemp();
		}
	}
}
