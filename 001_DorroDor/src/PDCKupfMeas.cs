/*
 * Runs a DC Kupfmüller fault location as a numbered step sequence on the measuring bridge, or
 * shows and documents a stored result. MeasStart increments mstate and sends the bridge command
 * for the step being entered. RespondToMessage reads bridge results for the current mstate, stores
 * loop resistance, Fae, Fbe, ML and Mk in var.Faultres, and calls MeasStart again to move on. The
 * start/stop button, the Enter button and fb1 to fb6 act according to mstate, and
 * StartDC_Kupfmuller returns the form to state 0. Steps 7 and 11 are balancings that wait for
 * Enter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
	/// <summary>
	/// Zusammenfassung für pdckupfmeas.
	/// </summary>
	internal class PDCKupfMeas : FaultMeasForm
	{ 

		/// <summary>
		/// The bitmaps are loaded before StartDC_Kupfmuller runs at the end, because that method
		/// already assigns B_KupfBmp. VmButton acts only while held, through its separate MouseDown
		/// and MouseUp handlers.
		/// </summary>
		public PDCKupfMeas()
			{
			mstate=0;
            this.Name = "pdckupfmeas";
			fb1.Click += new System.EventHandler (fb1_Click);
			fb2.Click += new System.EventHandler (fb2_Click);
			fb3.Click += new System.EventHandler (fb3_Click);
			fb4.Click += new System.EventHandler (fb4_Click);
			fb5.Click += new System.EventHandler (fb5_Click);
			fb6.Click += new System.EventHandler (fb6_Click);
			
			ShortBmp	=LoadBitmap("bridge\\short.bmp");
			CloseBmp	=LoadBitmap("bridge\\close.bmp");
			OpenBmp		=LoadBitmap("bridge\\open.bmp");

			B_DcBmp     =LoadBitmap("bridge\\b_dc.bmp");
			B_XDcBmp    =LoadBitmap("bridge\\b_x_dc.bmp");
			B_DcOffBmp	=LoadBitmap("bridge\\b_dc_off.bmp");
			B_XDcOffBmp =LoadBitmap("bridge\\b_x_dc_off.bmp");

			VmOFF();
			VmButton.Text=txt.GetText(txt.VmOFFSTR);
			VmButton.MouseDown += new System.Windows.Forms.MouseEventHandler(VmOFF_MouseDown);
			VmButton.MouseUp   += new System.Windows.Forms.MouseEventHandler(VmOFF_MouseUp);

			B_KupfBmp   =LoadBitmap("bridge\\b_kupf.bmp");
			B_XKupfBmp  =LoadBitmap("bridge\\b_x_kupf.bmp");
			B_OpenBmp   =LoadBitmap("bridge\\b_open.bmp");
			B_ShortBmp	=LoadBitmap("bridge\\b_short.bmp");
			B_CloseBmp  =LoadBitmap("bridge\\b_close.bmp");

			startstopButton.Text=txt.GetText(txt.STARTSTOPSTR);

			this.InitCommonBrMeas2();
			StartDC_Kupfmuller();

			}
		
		/// <summary>
		/// Resets to state 0, then branches on var.dir_type. A value of 1 prepares a new
		/// measurement. Values 0 and 2 load the .res file named after var.dir_filename and show its
		/// result. A value of 2 also writes the documentation and then calls esc_Click.
		/// </summary>
		private void StartDC_Kupfmuller()
			{	
				// DC-Kupfmulle
			HeadMenu.Text				=txt.GetText(txt.FAULTKUPFMULLERSTR);

			// Hidden until balancing step 7 or 11 shows it; its click advances the sequence.
			EnterButton=CreateTxtButton("EnterButton",txt.ENTERSTR,672,300,97,39,new EventHandler(EnterButton_click));
			EnterButton.Visible=false;
			
			// In state 0 only fb2 is enabled; its handler sets the loop-closing mode.
			fb1.Enabled=false;
			fb2.Enabled=true;
			fb3.Enabled=false;
			fb4.Enabled=false;
			fb5.Enabled=false;
			fb6.Enabled=false;
			
			mstate=0;
			
			ValidRes=false;
			ResultNotSaved=false;
			M2.Image=B_KupfBmp;
			this.ShowPassBr();
			this.ShowKupfmuller();

			if(var.dir_type==1)
			{
				this.InitBridgeCmd(MsgWin.Hwnd);
				ResultNotSaved=true;
				ValidRes=false;
				this.RefreshMSetup();
			
				var.Faultres.ShowCable=1;
				var.Faultres.WireChange=0;
				this.ShowFarEnd(2);
				this.ShowKeyboard(1);
				
			}
	
			if((var.dir_type==0)||(var.dir_type==2))
			{
				// If the file cannot be loaded, nothing more is shown and the form stays in state
				// 0.
				if(this.loadResBin(var.dir_filename+".res"))
				{
			
					this.ShowFarEnd2(2);
					this.Result(6);
					FboardStop();
					saveButton.Visible=false;
					startstopButton.Visible=false;
					CommandL1Label.Visible=false;
					CommandL2Label.Visible=false;
			
					if(var.Faultres.ShowCable==1)
					{
						this.setbutton(fb2,txt.GetText(txt.CABLESSTR));
					}


					if(var.dir_type==2)
					{
						this.setupdocu(2,28,28,var.Faultres.ShowCable,4,4,4);

						if(var.setupdocument.Setup){
							this.PassivSetupBlock();}

						// HTML/PDF output and CSV output are tested separately, so both are
						// written when both types are selected.
						if((var.doctype.HtmlType)|(var.doctype.PdfType))
						{
							docline(0,txt.GetText(txt.MKSTR),var.Faultres.Mk.ToString("F1"));
							docline(1,txt.GetText(txt.MLSTR),var.Faultres.ML.ToString("F1"));
							docline(3,"  ","  ");
							this.FaultresKupfBlock();
							this.ResistanceBlock();
							this.CableBlock();
						}
						if(var.doctype.CsvType)
						{
							docsline(0,txt.GetText(txt.MKSTR),var.Faultres.Mk.ToString("F1"));
							docsline(1,txt.GetText(txt.MLSTR),var.Faultres.ML.ToString("F1"));
							docsline(3,"  "," ");
							this.FaultresKupfBlock_csv();
							this.ResistanceBlock_csv();
							this.CableBlock_csv();
						}
						this.docprscreen();
						this.esc_Click(null,null);
					}	
				}
			}

		}
	

		/// <summary>
		/// In state 0 this starts the sequence. In state 1, and in state 8 with manual loop
		/// closing, it moves to the next step. In states 2 to 7 and 9 and above, it stops, warns
		/// about unsaved results and resets to state 0. In state 8 with automatic loop closing it
		/// does nothing.
		/// </summary>
		protected override void startstop_Click(object sender, System.EventArgs e)
		{
		
			if(mstate==0)
			{
				LCmodeLabel.Visible=false;
				this.fb2.Enabled=false;
				fb2.Text="";
				CommandL1Label.Visible	=false;
				CommandL2Label.Visible=true;
				CommandL2Label.Text=txt.GetText(txt.LOOPCONTROLSTR);
				this.SetLabelSize(CommandL2Label);
   
				CommandL3Label.Visible	=false;
				RestTimeLabel.Visible=true;
				RestTime=3;
				RestTimer.Enabled=true;
				var.Faultres.empty=1e-20f;
				MeasStart(); // StartStop =>
			}

			else if((mstate>1)&(mstate!=8)) 
			{
				StopMeas();
				SaveWarn();
				FboardStop();
				DisplayClear();
				EnterButton.Visible=false;	
				this.StartDC_Kupfmuller();
			}

			else if((mstate==8)&(var.LCmode==var.LCmodeType.Manual)
				||(mstate==1))
			{
				MeasStart();
			}
		}

		/// <summary>
		/// Because mstate is incremented first, each case handles the step being entered, not the
		/// one just finished. Most steps only set BridgeCmd and call HWStart; their readings arrive
		/// in RespondToMessage, which calls back here.
		/// </summary>
		private void MeasStart()
		{
			MeasRunning=true;
            switch (++mstate)
            {
				default: break;
				
				// Steps 1 and 2 measure loop resistance with one reading each (resMax 1, kept
				// through step 2). Only the step 2 value is stored as var.Faultres.rl.
				case 1: 
					// Loopmode
					startstopButton.BackColor=Const.REDBUTTONCOLOR;
					// Loopresistance
					lastmeas = 2;			// meas to check which meas is finished
					resMax=1;				// numbers of measurements to average from
					if(var.LCmode==var.LCmodeType.Automatic)
					{
						InitBridgeSlaveCmd();
						BridgeSlaveCmd.scmd=(int)SlaveCmd.SNORM;
						this.SendMeasCmd(BridgeSlaveCmd);
					}
					BridgeCmd.meas=(int)BridgeMeas.LC_SCHLEIFENWIDERSTAND;
					BridgeCmd.vgain = (int)BridgeVGain.VGAIN_1;
					BridgeCmd.volt  = (int)BridgeVolt.VM_LOOPMODE;
					HWStart(false);
		    		break;
				
				case 2: 
					// Loopresistance
					BridgeCmd.volt = (int)BridgeVolt.VM_MEAS;
					HWStart(false);
		    		break;
				
				case 3: // Faultresistanceloopmode
					// A loop resistance below 10000 asks for confirmation. Declining returns after
					// StopMeas with mstate already at 3, so start/stop then resets the form.
					if(var.Faultres.rl<10000f)
					{
						StopMeas();

						if(!this.WarningInsulLowCont()){return;}	// if ok

						MeasRunning=true;
				
						CommandL1Label.Visible	=false;
						CommandL2Label.Text=txt.GetText(txt.INSULRESMEASSTR);
						this.SetLabelSize(CommandL2Label);
						CommandL2Label.Visible=true;
					}

					startstopButton.BackColor=Const.REDBUTTONCOLOR;
					// Measurementprocess
					RestTimeLabel.Visible=true;
					// Steps 3 to 6 average six readings per value. Steps 3 and 5 use VM_10V and
					// steps 4 and 6 use VM_MEAS. Only the averages from steps 4 and 6 are stored.
					RestTime=54;
					RestTimer.Enabled=true;
					// Focus
		
					lastmeas = 2;
					resMax=6;
					BridgeCmd.meas =(int)BridgeMeas.F_AB_O;
					BridgeCmd.vgain = (int)BridgeVGain.VGAIN_0;
					BridgeCmd.volt  = (int)BridgeVolt.VM_10V;
					HWStart(true);	// First Meas => set actual time to history
            		break;
				
				case 4: 
					
					CommandL2Label.Text=txt.GetText(txt.INSULRESMEASSTR);
					this.SetLabelSize(CommandL2Label);
					BridgeCmd.volt  = (int)BridgeVolt.VM_MEAS;
					HWStart(false);
            		break;

				case 5: 
					// Focus
					lastmeas = 2;
					resMax=6;
					BridgeCmd.meas =(int)BridgeMeas.F_BA_O;
					BridgeCmd.vgain = (int)BridgeVGain.VGAIN_0;
					BridgeCmd.volt  = (int)BridgeVolt.VM_10V;
					HWStart(true);	// First Meas
            		break;
				
				case 6: 
					BridgeCmd.volt  = (int)BridgeVolt.VM_MEAS;
					HWStart(false);
					break;

				case 7:
					//P667 sat check
					if(((var.Faultres.Fbe/var.Faultres.Fae)<2.0) && ((var.Faultres.Fae/var.Faultres.Fbe)<2.0)){
                        StopMeas();

						if(!this.WarningP667Cont()){return;}	// if ok

						MeasRunning=true;
					}
						// poffset and the filter are cleared before balancing, so no offset from
						// an earlier zeroing carries into the indicator.
						poffset=0f;
						this.avgfilter(false,0f);
						BridgeCmd.meas =(int)BridgeMeas.K_U_IO;
						BridgeCmd.vgain = (int)BridgeVGain.VGAIN_0;
						BridgeCmd.volt  = (int)BridgeVolt.VM_MEAS;
						HWStart(false);
						this.Balancing();
				
						// From here, readings only move the indicator; pressing Enter enters step
						// 8, whose reading becomes ML.
						EnterButton.Visible=true;
						
						HeadMenu.Text				=txt.GetText(txt.KUPFMULLER_1_STR);
						M1.Image=B_DcBmp;
						M2.Image=B_KupfBmp;
						if(var.Faultres.Lc_mode==var.LCmodeType.Automatic)
						{
   						M3.Image=B_OpenBmp;
						}
						else
						{M3.Visible=false;}
						CommandL3Label.Text=txt.GetText(txt.ML_STORESTR);
						this.SetLabelSize(CommandL3Label);
						CommandL3Label.ForeColor=Const.WHITELABELCOLOR;
					break;

				case 8:
					// Step 8 takes one UPRUEF reading stored as ML. In automatic mode
					// RespondToMessage moves on by itself. In manual mode the user is prompted and
					// continues with start/stop.
					FboardStop();	
					resMax=1;				// numbers of measurements to average from
					BridgeCmd.meas =(int)BridgeMeas.UPRUEF;
					BridgeCmd.vgain = (int)BridgeVGain.VGAIN_0;
					HWStart(false);

					this.fb2.Enabled=false;
					fb2.Text="";

					BrScale.Visible=false;
					BrIndi.Visible=false;
					M1.Visible=false;
					M2.Visible=false;
					M3.Visible=false;
					
					P1.Visible=true;
					P2.Visible=true;
					P3.Visible=true;

					if(var.LCmode==var.LCmodeType.Automatic)
						{
							P3.Image=CloseBmp;
							SlaveTypLabel.Visible=true;
						}
					else
						{P3.Image=ShortBmp;
						 startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
						 CommandL1Label.Text=txt.GetText(txt.JOIN_ABSTR);
						 this.SetLabelSize(CommandL1Label);
						 CommandL2Label.Text=txt.GetText(txt.CONTINUEWITHSTARTSTR);
						 this.SetLabelSize(CommandL2Label);}
					CommandL3Label.Visible=false;
					this.ShowPassBr();
					HeadMenu.Text				=txt.GetText(txt.FAULTKUPFMULLERSTR);
					// Clearing k allows the loop resistance check in step 11 to offer one repeat
					// of steps 9 and 10.
					k=0;
					break;

				// Steps 9 and 10 repeat the loop resistance measurement with six readings. In
				// automatic mode the SKUPFM slave command is sent first.
				case 9:
					CommandL1Label.Visible	=false;
					CommandL2Label.Text="Loopresistance measurement";
					this.SetLabelSize(CommandL2Label);
					
					
					CommandL3Label.Visible	=false;
					RestTimeLabel.Visible=true;
					RestTime=15;
					RestTimer.Enabled=true;

					if(var.LCmode==var.LCmodeType.Automatic)
					{
						InitBridgeSlaveCmd();
						BridgeSlaveCmd.scmd=(int)SlaveCmd.SKUPFM;
						this.SendMeasCmd(BridgeSlaveCmd);
					}
					startstopButton.BackColor=Const.REDBUTTONCOLOR;	
					lastmeas = 2;			// meas to check which meas is finished
					resMax=6;				// numbers of measurements to average from
					BridgeCmd.meas=(int)BridgeMeas.LC_SCHLEIFENWIDERSTAND;
					BridgeCmd.vgain = (int)BridgeVGain.VGAIN_1;
					BridgeCmd.volt  = (int)BridgeVolt.VM_LOOPMODE;
					HWStart(false);
		    		break;

				case 10:
					BridgeCmd.volt  = (int)BridgeVolt.VM_MEAS;
					HWStart(false);
		    		break;

				case 11:
					// On the first pass, a loop resistance above 10000 asks for confirmation. On
					// continuing, mstate is set back to 9 and case 9 runs again, so steps 9 and 10
					// repeat; k is then 1, so the next step 11 skips this check. A value of
					// exactly 10000 triggers neither this check nor the one in step 3.
					if((var.Faultres.rl>10000f)&(k==0))
					{
						StopMeas();

						if(!this.WarningLrHighCont()){return;}	// if ok
						RestTimeLabel.Visible=false;
						CommandL1Label.Visible=true;

						mstate=9;  // Back to index 9
						k=1;
						MeasRunning=true;
					goto case 9;
					}
				
					// Balancierung bestimmen
					if(var.Faultres.WireChange==1)
					{
						M1.Image=B_XDcBmp;
						M2.Image=B_XKupfBmp;
						BridgeCmd.meas =(int)BridgeMeas.K_U_B;
					}
					else
					{
						M1.Image=B_DcBmp;
						M2.Image=B_KupfBmp;
						BridgeCmd.meas =(int)BridgeMeas.K_U_IO;
					}

					if(var.Faultres.Lc_mode==var.LCmodeType.Automatic)
					{
						M3.Image=B_CloseBmp;
					}
					else
					{
						M3.Image=B_ShortBmp;
					}

					poffset=0f;
					this.avgfilter(false,0f);
					BridgeCmd.vgain = (int)BridgeVGain.VGAIN_0;
					BridgeCmd.volt  = (int)BridgeVolt.VM_MEAS;
					HWStart(false);
					this.Balancing();
		    		
					HeadMenu.Text				=txt.GetText(txt.KUPFMULLER_2_STR);
					EnterButton.Visible=true;
					SlaveTypLabel.Visible=false;
					CommandL3Label.Visible=true;
					CommandL3Label.ForeColor=Const.WHITELABELCOLOR;
					CommandL3Label.Text=txt.GetText(txt.MK_STORESTR);
					this.SetLabelSize(CommandL3Label);
					break;

				// Step 12 takes one UPRUEF reading. RespondToMessage stores it as Mk and moves
				// straight to step 13 in either loop mode.
				case 12:
					// Aufräumen und Ende
					BrScale.Visible=false;
					BrIndi.Visible=false;
					M1.Visible=false;
					M2.Visible=false;
					M3.Visible=false;
					SlaveTypLabel.Visible=false;
					CommandL1Label.Visible=false;
					CommandL2Label.Visible=false;
					CommandL3Label.Visible=false;
					GainLabel.Visible=false;
					FboardStop();
					
					this.ShowPassBr();
					P1.Visible=true;
					P2.Visible=true;
					P3.Visible=true;

					if(var.LCmode==var.LCmodeType.Automatic)
						{
							P3.Image=CloseBmp;
							SlaveTypLabel.Visible=true;
						}
					else
						{P3.Image=ShortBmp;
						 startstopButton.BackColor=Const.LGREENBUTTONCOLOR;}
					
					this.HeadMenu.Text				=txt.GetText(txt.FAULTKUPFMULLERSTR);
					BridgeCmd.meas =(int)BridgeMeas.UPRUEF;
					BridgeCmd.vgain = (int)BridgeVGain.VGAIN_0;
					HWStart(false);
					
					break;
				

				// Step 13 ends the sequence: CalcKupfm works from the stored values, and the
				// result is marked valid and unsaved before it is shown.
				case 13:
					// Fehlerakquise mit Kupferschleife, Ergebnisse

                    fb2.Font=new Font("Tahoma",14f,FontStyle.Regular);	// Cable param.	smaller
	
					StopMeas();
					this.CalcKupfm();
					ValidRes=true;
					ResultNotSaved=true;
					Result(6);
					break; 
			}

		}


		// Ergebnis von den Messungen in der Messklasse

        public override void RespondToMessage(int wparam, int lparam)
		{
			float v;

			// Averaging steps drain every pending result but call CollectBridgeRes only while
			// bresix is below resMax. Once bresix equals resMax, it is reset, the readings are
			// averaged and, on success, MeasStart is called. Balancing steps 7 and 11 only update
			// the indicator from each reading.
			switch(mstate)
			{
				default: break;

				case 1:
				case 2:

					if(this.LoadBridgeRes()==0){return;}	// If nothing left to check

					do
					{
						if(bresix<resMax)
							{this.CollectBridgeRes();}
					}
					while(this.LoadBridgeRes()!=0);

					if(bresix==resMax)	// if there are correct results
					{
						bresix=0;
						// If averaging fails, the step does not advance; bresix is already reset,
						// so collection starts over with the next results.
						if(this.AverageBridgeRes(0,resMax)==0){return;}
						
						if(mstate==2)		
						{var.Faultres.rl=BridgeRes.a1;}
						this.MeasStart();
					}
		    		
					break;
				
				case 3:
				case 4:

					if(this.LoadBridgeRes()==0){return;}	// If nothing left to check
					do
					{
						if(bresix<resMax)
							{this.CollectBridgeRes();}
					}
					while(this.LoadBridgeRes()!=0);

					if(bresix==resMax)	// if there are correct results
					{
						bresix=0;
						if(this.AverageBridgeRes(0,resMax)==0){return;}
						// The average is divided by 1e6. Only the step 4 average becomes Fae, and
						// the step 3 average is dropped.
						v = BridgeRes.a1;
						v /= 1e6f;
						if(mstate==4)
							{var.Faultres.Fae=v;}
						this.MeasStart();
					}
		    		
					break;
				

				case 5:
				case 6:
				

					if(this.LoadBridgeRes()==0){return;}	// If nothing left to check
	
					do
					{
						if(bresix<resMax)
							{this.CollectBridgeRes();}
					}
					while(this.LoadBridgeRes()!=0);

					if(bresix==resMax)	// if there are correct results
					{
						bresix=0;
						if(this.AverageBridgeRes(0,resMax)==0){return;}
						v = BridgeRes.a1;
						v /= 1e6f;
						if(mstate==6)
							{var.Faultres.Fbe=v;}
						this.MeasStart();
					}
		    		
					break;

				case 7:
					
					if(this.LoadBridgeRes()==0){return;}	// If nothing left to check
					// The indicator value is the filtered reading minus poffset, the offset taken
					// with VmButton.
					Uind=this.avgfilter(true,BridgeRes.a1)-poffset;
					this.Brindi();
				
					break;
				
				case 8:
					
					if(this.LoadBridgeRes()==0){return;}	// If nothing left to check
					v=BridgeRes.a1;
					// In manual mode the step stays at 8, so each further reading overwrites ML
					// until start/stop is pressed.
					var.Faultres.ML=v;
					if(var.Faultres.Lc_mode==var.LCmodeType.Automatic)
					{
						this.MeasStart();
					}
		    		
					break;

				case 9:
				case 10:

					if(this.LoadBridgeRes()==0){return;}	// If nothing left to check

					do
					{
						if(bresix<resMax)
							{this.CollectBridgeRes();}
					}
					while(this.LoadBridgeRes()!=0);

					if(bresix==resMax)	// if there are correct results
					{
						bresix=0;
						if(this.AverageBridgeRes(0,resMax)==0){return;}
						
						if(mstate==10)		
						{var.Faultres.rl=BridgeRes.a1;}
						this.MeasStart();
					}
		    		
					break;

				case 11:

					if(this.LoadBridgeRes()==0){return;}	// If nothing left to check
					Uind=this.avgfilter(true,BridgeRes.a1)-poffset;
					this.Brindi();

					break;

				case 12:
				
					if(this.LoadBridgeRes()==0){return;}	// If nothing left to check
					v=BridgeRes.a1;
					var.Faultres.Mk=v;
					this.MeasStart();

					break;
			}
		}

		

		/// <summary>
		/// While VmButton is held, poffset takes the current filteravg and the bridge switches to
		/// VM_10V.
		/// </summary>
		private void VmOFF_MouseDown(object sender, System.EventArgs e)
		{
			poffset=filteravg;
			Voff=1;
			if(var.Faultres.WireChange==0){M1.Image=B_DcOffBmp;}
			else{M1.Image=B_XDcOffBmp;}
			CommandL1Label.Text=txt.GetText(txt.PRESSUNTILNULLSTR);
			this.SetLabelSize(CommandL1Label);
			CommandL2Label.Visible=false;
			CommandL3Label.Visible=false;
			BridgeCmd.volt  = (int)BridgeVolt.VM_10V;
			this.SendMeasCmd(BridgeCmd);
		}

		/// <summary>
		/// On release, poffset is taken again from filteravg and VM_MEAS is restored. Uind in steps
		/// 7 and 11 is reported relative to this value.
		/// </summary>
		private void VmOFF_MouseUp(object sender, System.EventArgs e)
		{
			poffset=filteravg;
			Voff=0;
			if(var.Faultres.WireChange==0){M1.Image=B_DcBmp;}
			else{M1.Image=B_XDcBmp;}
			CommandL1Label.Text=txt.GetText(txt.SETZEROSTR);
			this.SetLabelSize(CommandL1Label);
			CommandL2Label.Visible=true;
			CommandL3Label.Visible=true;
			BridgeCmd.volt  = (int)BridgeVolt.VM_MEAS;
			this.SendMeasCmd(BridgeCmd);
		}

		private void fb1_Click(object sender, System.EventArgs e)
		{
			if(mstate==13)
				{this.SetCableLength();}
		}

		/// <summary>
		/// When dir_type is 0, fb2 shows the stored cable data. Otherwise it sets loop mode in
		/// state 0, lowers the gain in balancing steps 7 and 11, and edits the cable parameters of
		/// the result in step 13.
		/// </summary>
		private void fb2_Click(object sender, System.EventArgs e)
		{
			if(var.dir_type==0)		// read result..bin
			{
				ResultWithCable.ReadOnlyCableDat();
			}
			else					// standard measurement
			{
				if(mstate==0)
				{
					this.SetLCMode();
					this.ShowFarEnd(2);
				}  	
				else if((mstate==7)
					||(mstate==11))
				{
					this.ReduceGain();
				} 
				else if(mstate==13)
				{
					this.SetCablePar();
					this.ShowCable();
				}
			}
		}

		/// <summary>
		/// In states 1 and 4, fb3 shows the matching warning dialog. In steps 7 and 11 it raises
		/// the gain, and in step 13 it sets the cable temperature.
		/// </summary>
		private void fb3_Click(object sender, System.EventArgs e)
		{
			switch(mstate)
			{
				default: break;

				case 1:
			
                    this.WarningInsulLowCont();
					break;
			
				case 4:
			
                    this.WarningP667Cont();
					break;

				case 7:
			
					this.IncreaseGain();
					break;
			
				case 11:
			
					this.IncreaseGain();
					break;

				case 13:
			
     				this.SetCableTemp();
					break;
			}
		}

		/// <summary>
		/// fb4 and fb5 change the averaging only during balancing steps 7 and 11.
		/// </summary>
		private void fb4_Click(object sender, System.EventArgs e)
		{
			if((mstate==7)||(mstate==11))
			{
				this.ReduceAvg();
			} 
		}

		private void fb5_Click(object sender, System.EventArgs e)
		{
			if((mstate==7)||(mstate==11))
			{
				this.IncreaseAvg();
			} 

		}

		/// <summary>
		/// Toggles var.Faultres.WireChange between 0 and 1, switching BridgeCmd.meas between K_U_B
		/// and K_U_IO. WireChange1 records the choice made in step 3 or 7, and WireChange2 the
		/// choice made in step 11. Any other WireChange value leaves the command unchanged, but it
		/// is still sent to the bridge.
		/// </summary>
		private void fb6_Click(object sender, System.EventArgs e)
		{
			switch(var.Faultres.WireChange)
			{
				case 0:
					var.Faultres.WireChange=1;
					M1.Image=B_XDcBmp;
					M2.Image=B_XKupfBmp;
					BridgeCmd.meas = (int)BridgeMeas.K_U_B;
					BridgeCmd.vgain = (int)BridgeVGain.VGAIN_0;
					break;

				case 1:
					var.Faultres.WireChange=0;
					M1.Image=B_DcBmp;
					M2.Image=B_KupfBmp;
					BridgeCmd.meas = (int)BridgeMeas.K_U_IO;
					BridgeCmd.vgain = (int)BridgeVGain.VGAIN_0;
					break;
			}

			if(var.Faultres.WireChange==1)
			{
				if((mstate==3)||(mstate==7))
				{
					M1.Image=B_XDcBmp;
					M2.Image=B_XKupfBmp;
					WireChange1=1;
				}
			}
			   
			if((var.Faultres.WireChange==1)&&(mstate==11))
			{
				M1.Image=B_XDcBmp;
				M2.Image=B_XKupfBmp;
				WireChange2=1;
			}
			   
			if(var.Faultres.WireChange==0)	
			{
					if((mstate==3)||(mstate==7))
				{
					M1.Image=B_DcBmp;
					M2.Image=B_KupfBmp;
					WireChange1=0;
				}
			}

			if((var.Faultres.WireChange==0)&&(mstate==11))
			{
				M1.Image=B_DcBmp;
				M2.Image=B_KupfBmp;
				WireChange2=0;
			}

			this.SendMeasCmd(BridgeCmd);
		}

		/// <summary>
		/// Entering the next step from 7 or 11 leaves the balancing; the button stays hidden until
		/// another balancing shows it.
		/// </summary>
		private void EnterButton_click(object sender, System.EventArgs e)
		{
			this.MeasStart();
			EnterButton.Visible=false;
		}
	
	}
}
