/*
 * Runs a Murray loop fault location on a wire pair, or replays a stored result. StartMurray resets
 * to step 0 and either prepares a live run (dir_type 1) or loads the .res file and shows it; when
 * dir_type is 2 it also adds document blocks and closes the form. A live run is a ten-step
 * sequence held in mstate. MeasStart advances the step and starts the hardware, and
 * RespondToMessage averages each step's readings, stores them in var.Faultres and calls MeasStart
 * again. Steps 1–3 store DC and AC readings for the ab, aE and bE pairs. Steps 4–5 give the loop
 * value, steps 6–7 give LxL and the faulty wire, steps 8–9 give Fae or Fbe, and step 10 computes
 * the resistances.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
    class A_MurrayMeas : FaultMeasForm
    {
    	public A_MurrayMeas()
    	{
	    	Name="amurraymeas ";
	    	HeadMenu.Text=txt.GetText(txt.FAULTMURRAYSTR);
	    	
			fb1.Click += new System.EventHandler(fb1_Click);
			fb2.Click += new System.EventHandler(fb2_Click);
			fb3.Click += new System.EventHandler(fb3_Click);
			
			ShortBmp =  LoadBitmap("bridge\\short.bmp");
			CloseBmp =  LoadBitmap("bridge\\close.bmp");
			
			InitCommonBrMeas2();
        	
			StartMurray();
		}
		
		/// <summary>
		/// Resets to idle. fb3 starts disabled, and its handler only acts at step 10.
		/// </summary>
		private void StartMurray()
		{
			mstate=0;
			ResultNotSaved=false;
			ValidRes=false;
			fb1.Enabled=true;
			fb2.Enabled=true;
			fb3.Enabled=false;
			
			ShowActBr();
			if (var.dir_type == 1)
			{
				InitBridgeCmd(MsgWin.Hwnd);
				
				ResultNotSaved=true;
				RefreshMSetup();
				var.Faultres.ShowCable=1;
				var.Faultres.WireChange=0;
				ShowMurray();
				ShowFarEnd(1);
				ShowKeyboard(1);
			}
			
    		if (var.dir_type == 0 || var.dir_type == 2)
			{
    			// Replay path for dir_type 0 and 2. If the file fails to load, the form stays
    			// empty.
    			if (loadResBin(var.dir_filename+".res")==true)
    			{
					ShowFarEnd2(1);
    				Result(1);
					FboardStop();
    	    		saveButton.Visible=false;
    	    		startstopButton.Visible=false;
    	    		CommandL1Label.Visible=false;
    	    		CommandL2Label.Visible=false;
    	    		if (var.Faultres.ShowCable==1)
    	    		{
    	    			setbutton(fb2,txt.GetText(txt.CABLESSTR));
    	    		}
    		
					if (var.dir_type == 2)
					{
						// For dir_type 2, the result blocks are written for each selected document
						// type, then the screen is printed and the form closes through esc_Click.
						setupdocu(3,28,28,var.Faultres.ShowCable,4,4,4);
						if (var.setupdocument.Setup==true)
						{
							ActiveSetupBlock();
						}
					
						if (var.doctype.HtmlType==true||var.doctype.PdfType==true)
						{
							FaultresBlock();
							ResistanceBlock();
							DisturberBlock();
							CableBlock(); 
						}
	
						if (var.doctype.CsvType==true)
						{
							FaultresBlock_csv();
							ResistanceBlock_csv();
							DisturberBlock_csv();
							CableBlock_csv(); 
						}
						docprscreen();
						esc_Click(null, null);
	
					}
			}
			}
		}
		
		/// <summary>
		/// From idle, this disables fb1 and fb2 and blanks their text for the run, then starts step
		/// 1. From any later step, it stops, warns about an unsaved result and resets.
		/// </summary>
		protected override void startstop_Click(object sender, System.EventArgs e)
		{
			if (mstate==0)
			{
        		LCmodeLabel.Visible=false;
        		CommandL1Label.Visible=false;
        		CommandL2Label.Text=txt.GetText(txt.VOLTAGEMEASSTR);
        		SetLabelSize(CommandL2Label);
        		CommandL2Label.Visible=true;
        		CommandL3Label.Visible=false;
        		fb1.Enabled=false;
        		fb1.Text="";
        		fb2.Enabled=false;
        		fb2.Text="";
        		RestTime=26;
        		RestTimer.Enabled=true;
           		RestTimeLabel.Visible=true;
        		
        		var.Faultres.empty=1e-20f;
        		MeasStart();
			}
			else
			{
				StopMeas();
				SaveWarn();
				FboardStop();
				DisplayClear();
				StartMurray();
			}
		}
		

		/// <summary>
		/// Each call moves mstate forward one step. Steps 1–3 reuse resMax 6 and only change meas.
		/// Steps 4–5 and 6–7 each pair a volt 10 reading with a volt 2 reading. Step 10 stops the
		/// hardware and shows the computed result.
		/// </summary>
		private void MeasStart()
		{
			MeasRunning=true;
			mstate++;
			switch (mstate)
			{
				case 1:
					if (var.BRmode == var.BRmodeType.Manual)
					{
						BridgeCmd.cgain=0;
					}
					else
					{
						BridgeCmd.cgain=1;
					}
					
					// Step 9 sets Delay.Interval to 6000, so it is put back to 0 here on every new
					// run.
					Delay.Interval=0;
					startstopButton.BackColor=Const.REDBUTTONCOLOR;
					// In automatic LC mode, a slave command with scmd 2 is sent before the first
					// reading.
					if (var.LCmode == var.LCmodeType.Automatic)
					{
						InitBridgeSlaveCmd();
						BridgeSlaveCmd.scmd=2;
					 	SendMeasCmd(BridgeSlaveCmd);
					}
					resMax=6;
					BridgeCmd.meas=1;
					BridgeCmd.vgain=0;
					HWStart(false);
					break;					
					
				case 2:
					BridgeCmd.meas=2;
					HWStart(false);
					break;					
					
				case 3:
					BridgeCmd.meas=3;
					HWStart(false);
					break;					
					
				case 4:
			        CommandL2Label.Text=txt.GetText(txt.LOOPRESMEASSTR);
        			SetLabelSize(CommandL2Label);
					resMax=6;
					BridgeCmd.meas=19;
					
					BridgeCmd.volt=10;
					BridgeCmd.vgain=1;
					HWStart(false);
					break;					
					
				case 5:
					BridgeCmd.volt=2;
					HWStart(false);
					break;					
					
				case 6:
					// A loop value from steps 4 and 5 above 10000 aborts with WarningLrHigh and
					// resets; exactly 10000 continues.
					if (var.Faultres.rl > 10000)
					{
						StopMeas();
						WarningLrHigh();
						FboardStop();
						DisplayClear();
						StartMurray();
					}
					else
					{
						CommandL2Label.Text=txt.GetText(txt.ACTIVEBRMENUSTR);
						SetLabelSize(CommandL2Label);
						resMax=6;
						BridgeCmd.meas=22;
					
						BridgeCmd.volt=10;
						BridgeCmd.vgain=0;
						HWStart(false);
					}
					break;					
					
				case 7:
					BridgeCmd.volt=2;
					HWStart(false);
					break;					
					
				case 8:
			        CommandL2Label.Text=txt.GetText(txt.INSULRESMEASSTR);
        			SetLabelSize(CommandL2Label);
			        lastmeas=2;
					resMax=6;
					// The wire picked at step 7 selects meas 20 (WireChange 0) or meas 21. Only
					// this step calls HWStart with true.
					if (var.Faultres.WireChange == 0)
					{
						BridgeCmd.meas=20;
					}
					else
					{
						BridgeCmd.meas=21;
					}
					
					BridgeCmd.volt=10;
					
					HWStart(true);
					break;					
					
				case 9:
					BridgeCmd.volt=2;
					Delay.Interval=(short)6000;
					HWStart(false);
					break;					
					
				case 10:
					StopMeas();
					Calcul_A_Murray();
					ValidRes=true;
					ResultNotSaved=true;
					Result(1);
					break;
				default:
					break;
				}
			}
		
        /// <summary>
        /// Returns when no reading is loaded, and drains the readings while Delay is enabled. A
        /// status of 2 at any step except 5 raises the overdrive warning before that step's
        /// readings are handled.
        /// </summary>
        public override void RespondToMessage(int wparam, int lparam)
        {
        		
        	if (LoadBridgeRes()==0)
        		return;
        	if (Delay.Enabled==true)
        	{
				bresix=0;
        		while(LoadBridgeRes()!=0);
        		return;
        	}
        	// At step 5, overdrive is checked further down, and only once the loop value is known
        	// to be below 10000.
        	if (BridgeRes.status == 2 && mstate!=5)
				OverdrWarning();
        		
        	switch (mstate)
        	{
				case 1:
				case 2:
				case 3:
					// Keeps at most resMax readings per step. A failed average returns with bresix
					// already 0, so the same step collects again.
					do
					{
						if (bresix < resMax)
							CollectBridgeRes();
					} while (LoadBridgeRes()!=0);
					if (bresix == resMax)
        			{
						bresix=0;
						if (AverageBridgeRes(0, resMax)==0)
							return;
    					if (mstate==1)
    					{
    						var.Faultres.V_DCab=BridgeRes.a1;
       						var.Faultres.V_ACab=BridgeRes.a2;
       					}
						if (mstate==2)
       					{
       						var.Faultres.V_DCaE=BridgeRes.a1;
       						var.Faultres.V_ACaE=BridgeRes.a2;
       					}
						if (mstate==3)
       					{
       						var.Faultres.V_DCbE=BridgeRes.a1;
       						var.Faultres.V_ACbE=BridgeRes.a2;
       					}
					
       					MeasStart();//initiera om...
					}
					break;
					
				case 4:
				case 5:
					do
					{
						if (bresix < resMax)
							CollectBridgeRes();
					} while (LoadBridgeRes()!=0);
					if (bresix == resMax)
        			{
						bresix=0;
						if (AverageBridgeRes(0, resMax)==0)
							return;
       					if (mstate==4)
       					{
       						U1=BridgeRes.a1;
       						Ia1=BridgeRes.a2;
       					}
       					if (mstate==5)
       					{
       						U2=BridgeRes.a1;
       						Ia2=BridgeRes.a2;
							// Two-point slope from the volt 10 and volt 2 readings. Step 6 checks
							// it against 10000.
							var.Faultres.rl=Math.Abs((U2-U1)/(Ia2-Ia1));
							// A return here happens when the warning has reset the form, as
							// SensOverdr's OK path does through StartMurray setting mstate to 0.
							// Otherwise MeasStart moves on to step 6.
							if (var.Faultres.rl < 10000f && BridgeRes.status == 2)
							{
								OverdrWarning();
								if (mstate==0)
									return;
							}
						}
       					MeasStart();
       				}		
					break;
					
				case 6:
				case 7:
					do
					{
						if (bresix < resMax)
							CollectBridgeRes();
					} while (LoadBridgeRes()!=0);
					if (bresix == resMax)
        			{
						bresix=0;
						if (AverageBridgeRes(0, resMax)==0)
							return;
       					if (mstate==6)
       					{
							Ia1=BridgeRes.a2;
      						Ib1=BridgeRes.a3;
       						
       					}
       					if (mstate==7)
       					{
							Ia2=BridgeRes.a2;
      						Ib2=BridgeRes.a3;
      						// The wire drawing more current is treated as the faulty one. LxL is
      						// twice the other wire's share of the total current change, so equal
      						// shares give LxL = 1.
      						if (Ia2 > Ib2)
      						{
      							var.Faultres.WireChange=0;
       							var.Faultres.LxL=2f*Math.Abs((Ib2-Ib1)/(Ia2-Ia1+Ib2-Ib1));
       						}		
       						else
       						{
      							var.Faultres.WireChange=1;
       							var.Faultres.LxL=2f*Math.Abs((Ia2-Ia1)/(Ib2-Ib1+Ia2-Ia1));
       						}			
						}
       					MeasStart();
       				}
					break;
					
				case 8:
				case 9:
					do
					{
						if (bresix < resMax)
							CollectBridgeRes();
					} while (LoadBridgeRes()!=0);
					if (bresix == resMax)
        			{
						bresix=0;
						if (AverageBridgeRes(0, resMax)==0)
							return;
       					if (mstate==8)
       					{
							U1=BridgeRes.a1;
							Ia1=BridgeRes.a2;
 							Ib1=BridgeRes.a3;
       						// Both stored values are the same step 8 reading, truncated to an
       						// integer.
       						var.Faultres.V_DCaE0=(Int32)U1;
       						var.Faultres.V_DCbE0=(Int32)U1;
				       	}
					    if (mstate==9)
       					{
							U2=BridgeRes.a1;
							Ia2=BridgeRes.a2;
							Ib2=BridgeRes.a3;
			      			// Only the wire picked at step 7 gets a value, divided by 1e6. The
			      			// other wire's value is left as it was.
			      			if (var.Faultres.WireChange == 0)
							{
								var.Faultres.Fae=Math.Abs((U2-U1)/(Ia2-Ia1))/1000000f;
							}
							else
							{
								var.Faultres.Fbe=Math.Abs((U2-U1)/(Ib2-Ib1))/1000000f;
							}
						}
					    MeasStart();
       				}		
					break;
					
			}
		}

		/// <summary>
		/// Writes five labels onto the given bitmap at fixed pixel positions, in white text.
		/// </summary>
		private void MurrayTxToBmp(Bitmap inbmp)
		{
			 WriteTxtToBmp(null, ref inbmp, "M" , 0 , 47 , 0, Const.WHITETXTCOLOR);
			 WriteTxtToBmp(null, ref inbmp, txt.GetText(txt.VmSTR), 69 , 136 , 0, Const.WHITETXTCOLOR);
			 WriteTxtToBmp(null, ref inbmp, "B" , 175 , 12 , 2, Const.WHITETXTCOLOR);
			 WriteTxtToBmp(null, ref inbmp, "A" , 175 , 52 , 2, Const.WHITETXTCOLOR);
			 WriteTxtToBmp(null, ref inbmp, "E" , 175 , 92 , 2, Const.WHITETXTCOLOR);
		}
		
		/// <summary>
		/// Splits the loop value equally between the wires and places the fault using LxL. For
		/// example, rl 1000 and LxL 0.5 give ra = rb = 500, rx = 250 and ry = 500 − 250 = 250. LxL
		/// 1 makes rx equal to ra, leaving ry at 0.
		/// </summary>
		public void Calcul_A_Murray()
		{
			CommandL1Label.Visible=false;
			CommandL2Label.Visible=false;
			CommandL3Label.Visible=false;
			var.Faultres.ra=var.Faultres.rl/2f;
			var.Faultres.rb=var.Faultres.rl/2f;
			var.Faultres.rx=var.Faultres.rl*var.Faultres.LxL/2f;
			var.Faultres.ry=var.Faultres.ra-var.Faultres.rx;
      	}

		/// <summary>
		/// fb1 sets the bridge mode when idle and the cable length at step 10; other steps ignore
		/// it.
		/// </summary>
		private void fb1_Click(System.Object sender, System.EventArgs e)
		{
        	if (mstate==0)
         		SetBrMode();
         	if (mstate==10)
         		SetCableLength();
		}

		/// <summary>
		/// In read-only replay (dir_type 0), fb2 only shows cable data. Otherwise it sets the LC
		/// mode when idle, or the cable parameters at step 10.
		/// </summary>
		private void fb2_Click(System.Object sender, System.EventArgs e)
		{
			if (var.dir_type == 0)//read only
			{
				ResultWithCable.ReadOnlyCableDat();
			}
			else
			{
        		if (mstate==0)
        		{
         			SetLCMode();
         			ShowFarEnd(1);
        		}
        		if (mstate==10)
         			SetCablePar();
			}
		}
		
		private void fb3_Click(System.Object sender, System.EventArgs e)
		{
        	if (mstate==10)
         		SetCableTemp();
		}

		/// <summary>
		/// Asks the user how to proceed. Cancel calls PresszEsc, and OK switches the bridge to
		/// protected mode and restarts from idle; any other dialog result does nothing more.
		/// </summary>
		private void SensOverdr()
		{
	    	MesBox MB = new MesBox(txt.GetText(txt.WARNINGSTR),txt.GetText(txt.OVERDR_1STR),Const.BGCOLOR, txt.GetText(txt.YESSTR),txt.GetText(txt.NOSTR));
	    	DialogResult OK=MB.ShowDialog();
			MB=null;
	    	if (OK == DialogResult.Cancel)
				PresszEsc();
	    	if (OK == DialogResult.OK)
	    	{
	    		var.BRmode=var.BRmodeType.Protected;
   				BRmode2Label.Text=txt.GetText(txt.BRIDGEPROTECTEDSTR);
   				SetLabelSize(BRmode2Label);
	    		FboardStop();
				DisplayClear();
 				StartMurray();
	    	}
		}
		
		/// <summary>
		/// Stops the hardware first. In manual bridge mode it only shows a warning; every other
		/// mode asks through SensOverdr.
		/// </summary>
		protected void OverdrWarning()
		{
			StopMeas();
			if (var.BRmode == var.BRmodeType.Manual)
				WarningProtOverdr();
			else
				SensOverdr();
		}
		
	}
}
