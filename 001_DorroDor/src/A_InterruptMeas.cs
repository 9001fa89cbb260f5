/*
 * Runs an interruption measurement on a wire pair, or replays a stored result. Start_Interrupt
 * resets the form to step 0. It then either prepares the bridge for a live run (dir_type 1) or
 * loads the .res file and shows it; when dir_type is 2 it also writes document lines and closes
 * the form. Pressing start calls MeasStart, which advances the shared step counter mstate and
 * starts the hardware. RespondToMessage averages each step's readings, stores them and calls
 * MeasStart again, until step 4 shows the result. The soft buttons change role depending on
 * mstate.
 */
using System;
using System.Windows.Forms;


namespace DorroDor
{
	internal class A_InterruptMeas : FaultMeasForm
    {
    	public A_InterruptMeas()
    	{
	    	Name="ainterruptmeas ";
	    	HeadMenu.Text=txt.GetText(txt.INTERRUPTIONSTR);
	    	
			fb1.Click += new System.EventHandler(fb1_Click);
			fb2.Click += new System.EventHandler(fb2_Click);
			OpenBmp =  LoadBitmap("bridge2\\open.bmp");
			
			InitCommonBrMeas2();
        	
			Start_Interrupt();
		}
		
		/// <summary>
		/// Puts the form back to idle (mstate 0, no valid or unsaved result). It is called again
		/// after a stop or a rejected loop reading, so every new run starts from step 1.
		/// </summary>
		private void Start_Interrupt()
		{
			mstate=0;
			ValidRes=false;
			ResultNotSaved=false;
			fb1.Enabled=true;
			fb2.Enabled=true;
			
			ShowActBr();
			ShowInterrupt();
			if (var.dir_type == 1)
			{
				// Live mode only: the bridge command is initialised here, before any step can
				// start it.
				InitBridgeCmd(MsgWin.Hwnd);
				
				ResultNotSaved=true;
				ValidRes=false;
				RefreshMSetup();
				var.Faultres.ShowCable=1;
				var.Faultres.WireChange=0;
				ShowFarEnd(2);
				ShowKeyboard(1);
			}
			
    		// dir_type 0 and 2 replay a stored result. If the file fails to load, nothing more is
    		// shown.
    		if (var.dir_type == 0 || var.dir_type == 2)
			{
    			if (loadResBin(var.dir_filename+".res")==true)
    			{
    				DifResult(3);
					ShowFarEnd2(2);
					FboardStop();
    	    		// Start and save are hidden, so a loaded result can't start a run or be saved
    	    		// from here.
    	    		saveButton.Visible=false;
    	    		startstopButton.Visible=false;
    	    		CommandL1Label.Visible=false;
    	    		CommandL2Label.Visible=false;
    	    		if (var.Faultres.ShowCable==1)
    	    		{
    	    			setbutton(fb2,txt.GetText(txt.CABLESSTR));
    	    		}

				// Renders the loaded result into document rows 4 to 12, then prints the screen and
				// closes the form through esc_Click.
				if (var.dir_type == 2)
				{
					setupdocu(3,13,13,var.Faultres.ShowCable,4,4,4);
					if (var.setupdocument.Setup==true)
					{
						ActiveSetupBlock();
					}
					
    				if (var.doctype.HtmlType==true||var.doctype.PdfType==true)
					{	
						// Any FaultyWire value other than "A" is reported as B.
						if (var.Faultres.FaultyWire == "A")
							docline(4,txt.GetText(txt.FAULTYWIRESTR)," A ");
						else
							docline(4,txt.GetText(txt.FAULTYWIRESTR)," B ");
						docline(5,txt.GetText(txt.LxLSTR)," = " + var.Faultres.LxL.ToString("F4"));
												
						docline(6,txt.GetText(txt.Ca_E_STR),displayfarad4(var.Faultres.CaE));
						docline(7,txt.GetText(txt.Cb_E_STR),displayfarad4(var.Faultres.CbE));
						docline(8,"   ","   ");
   						// Without cable data, rows 9 and 10 are still written, but blank.
   						if (var.Faultres.ShowCable==1)
   						{
							docline(9,txt.GetText(txt.CABLENAMESTR)," " + var.Faultres.CableName);
						
							docline(10,txt.GetText(txt.WIREDIAMETERSTR)," = " + var.Faultres.CableDiam + " mm ");
						}
						else
						{
							docline(9,"","");
							docline(10,"","");
						}
						docline(11,txt.GetText(txt.DTSSTR)," " + displaymeter4(var.Faultres.Dts));
						docline(12,txt.GetText(txt.DTFSTR)," " + displaymeter4(var.Faultres.Dtf));
					}
 						
					if (var.doctype.CsvType==true)
					{
						if (var.Faultres.FaultyWire == "A")
							docsline(4,txt.GetText(txt.FAULTYWIRESTR)," A ");
						else
							docsline(4,txt.GetText(txt.FAULTYWIRESTR)," B ");
						docsline(5,txt.GetText(txt.LxLSTR),var.Faultres.LxL.ToString("F4"));
						docsline(6,"   ","   ");						
						// CSV rows carry the value and its unit in separate fields, while the
						// HTML/PDF rows embed " = " and the unit in the text.
						docsline(6,txt.GetText(txt.Ca_E_STR),Farad4(var.Faultres.CaE),var.Faultres.Dimension);
						docsline(7,txt.GetText(txt.Cb_E_STR),Farad4(var.Faultres.CbE),var.Faultres.Dimension);
						docsline(8,"   ","   ");						
   						if (var.Faultres.ShowCable==1)
   						{
							docsline(9,txt.GetText(txt.CABLENAMESTR),var.Faultres.CableName);
						
							docsline(10,txt.GetText(txt.WIREDIAMETERSTR),var.Faultres.CableDiam,"mm ");
						}
						else
						{
							docsline(9,"","");
							docsline(10,"","");
						}
						docsline(11,txt.GetText(txt.DTSSTR),Meter4(var.Faultres.Dts),"m");
						docsline(12,txt.GetText(txt.DTFSTR),Meter4(var.Faultres.Dtf),"m");
					}
 					
					docprscreen();
 					esc_Click(null, null);

				}
    	    	}
			}
		}
		
		protected override void startstop_Click(object sender, System.EventArgs e)
		{
			// From idle, this starts step 1. From any later step, it stops, warns about an unsaved
			// result and resets to idle.
			if (mstate==0)
			{
				FboardStop();
        		LCmodeLabel.Visible=false;
        		CommandL1Label.Visible=false;
        		CommandL2Label.Visible=true;
        		CommandL3Label.Visible=true;
        	
        		CommandL2Label.Text=txt.GetText(txt.LOOPCONTROLSTR);
        		SetLabelSize(CommandL2Label);    			
        		RestTimeLabel.Visible=true;
        		RestTime=6;
        		RestTimer.Enabled=true;
				startstopButton.BackColor=Const.REDBUTTONCOLOR;
				MeasStart();
			}
			else
			{
				StopMeas();
				SaveWarn();
				FboardStop();
				DisplayClear();
				Start_Interrupt();
			}
		}
		
		

		/// <summary>
		/// Moves mstate forward one step and starts the hardware for it. Steps 1 and 2 take two
		/// loop readings at volt 10 and volt 2. Step 3 checks the loop value and, if it is high
		/// enough, takes the capacitance reading. Step 4 stops and shows the result.
		/// RespondToMessage calls this again after each step is averaged.
		/// </summary>
		private void MeasStart()
		{
			MeasRunning=true;
			mstate++;
			switch (mstate)
			{
				case 1:
					// Manual bridge mode uses cgain 0; any other mode uses cgain 1.
					if (var.BRmode == var.BRmodeType.Manual)
					{
						BridgeCmd.cgain=0;
					}
					else
					{
						BridgeCmd.cgain=1;
					}
					OpenLoop();
					// Ten readings are averaged for the loop steps, six for the capacitance step.
					resMax=10;
					BridgeCmd.meas=19;
					BridgeCmd.vgain=0;
					BridgeCmd.volt=10;
					HWStart(false);
					break;
				case 2:
					BridgeCmd.volt=2;
					HWStart(false);
					break;
				case 3:
					// A loop value from steps 1 and 2 below 10000 aborts the run with a warning
					// and resets to idle; exactly 10000 goes on.
					if (var.Faultres.rl < 10000f)
					{
						StopMeas();
						WarningInsulLowOpen();
						FboardStop();
						DisplayClear();
						Start_Interrupt();
					}
					else
					{
						resMax=6;
						BridgeCmd.meas=22;
					
						BridgeCmd.volt=4;
						BridgeCmd.vgain=0;
				
						HWStart(false);
					}
					break;
				case 4:
					StopMeas();
					ValidRes=true;
					ResultNotSaved=true;
					DifResult(3);
					break;
				default:
					break;
			}
		}
		

		/// <summary>
		/// Returns at once when nothing is loaded. While Delay is enabled, it drains and discards
		/// the readings and resets the sample count, so nothing read during the delay is averaged.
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
			switch (mstate)
			{
				case 1:
				case 2:
					// Keeps readings until resMax are held; any extra readings in the same batch
					// are read and dropped. Averaging starts only when bresix is exactly resMax,
					// so bresix must be 0 at the start of each step.
					do
					{
						if (bresix < resMax)
							CollectBridgeRes();
					} while (LoadBridgeRes()!=0);
					if (bresix == resMax)
					{
						bresix=0;
						// A failed average returns with bresix already 0, so the step collects
						// again without advancing.
						if (AverageBridgeRes(0,resMax)==0)
							return;
       					if (mstate==1)
       					{
       						U1=BridgeRes.a1;
       						Ia1=BridgeRes.a2;
       					}
       					if (mstate==2)
       					{
       						U2=BridgeRes.a1;
       						Ia2=BridgeRes.a2;
							// Two-point slope. For example, U1=10, Ia1=0.002, U2=2 and Ia2=0.0004
							// give |−8/−0.0016| = 5000, which step 3 rejects as below 10000.
							var.Faultres.rl=Math.Abs((U2-U1)/(Ia2-Ia1));
						}
						MeasStart();
					}
					break;
				case 3:
					do
					{
						if (bresix < resMax)
							CollectBridgeRes();
					} while (LoadBridgeRes()!=0);
					if (bresix == resMax)
					{
						bresix=0;
						if (AverageBridgeRes(0,resMax)==0)
							return;
       					// Manual LC mode passes 0 as the last capcalc argument and automatic mode
       					// passes 0.5; any other mode leaves CaE and CbE unchanged. Both results
       					// are divided by 1e9.
       					switch (var.LCmode)
						{
							case var.LCmodeType.Manual:
								var.Faultres.CaE=capcalc(BridgeRes.a1, BridgeRes.a2, BridgeRes.b1, BridgeRes.b2, BridgeRes.c1,0f)/1000000000f;
								var.Faultres.CbE=capcalc(BridgeRes.a1, BridgeRes.a3, BridgeRes.b1, BridgeRes.b3, BridgeRes.c1,0f)/1000000000f;
								break;
							case var.LCmodeType.Automatic:
								var.Faultres.CaE=capcalc(BridgeRes.a1, BridgeRes.a2, BridgeRes.b1, BridgeRes.b2, BridgeRes.c1,0.5f)/1000000000f;
								var.Faultres.CbE=capcalc(BridgeRes.a1, BridgeRes.a3, BridgeRes.b1, BridgeRes.b3, BridgeRes.c1,0.5f)/1000000000f;
								break;
							default:
								break;
						}
						// A tie also sets WireChange to 1. It is set before MeasStart moves to
						// step 4 and shows the result.
						if (var.Faultres.CaE >= var.Faultres.CbE)
							var.Faultres.WireChange=1;
						else
							var.Faultres.WireChange=0;
						MeasStart();
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// fb1 picks the bridge mode when idle and the cable length once step 4 has shown the
		/// result; other steps ignore it.
		/// </summary>
		private void fb1_Click(System.Object sender, System.EventArgs e)
		{
        	if (mstate==0)
        		SetBrMode();
        	if (mstate==4)
        		SetCableLength();
		}

		/// <summary>
		/// In read-only replay (dir_type 0), fb2 only shows cable data. Otherwise it sets the LC
		/// mode when idle, or the cable parameters and distances after step 4.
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
       				ShowFarEnd(2);
				}
				if (mstate==4)
				{
					SetCablePar();
					SetDTSc();
				}	
			}
		}
    }
}
