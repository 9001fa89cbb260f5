/*
 * Lets the user pick a voice-frequency automatic test by choosing a quality class and a connection
 * type (passive, active or switched), then starts the test or a parameter-edit pass. The
 * constructor switches off the other automatic sub-tests and loads the saved setup from the .stp
 * file, falling back to defaults. Both button groups write their selection into the shared
 * AutoTestData.AutomaticSetup and call SetVoiceType, which turns the pair into AutoMeasType. The
 * Enter button copies that type, asks for a dial string on switched lines, clears the result flags
 * and opens either ParEdit or the AutomaticTest dialog. SaveSetupBin writes the shared setup back
 * to disk.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
	internal class AutoVoiceFr : MeasForm
	{
		/// <summary>
		/// Index 0 is the Enter button and indices 1 to 3 are passive, active and switched, so
		/// vsetbuttonnum indexes this array directly.
		/// </summary>
		private System.Windows.Forms.Button[] voicefrb; 
		/// <summary>
		/// Three quality-class buttons; voicequal (0 to 2) is used directly as the index.
		/// </summary>
		private System.Windows.Forms.Button[] voicequalb; 
			
		
		/// <summary>
		/// Loop counter shared by the constructor and both click handlers; the handlers assign its
		/// value to vsetbuttonnum or voicequal.
		/// </summary>
		private byte i;
		

		private PictureBox pa;				//instrum	
		private PictureBox ac;				//mert
		private PictureBox sw;				//konf.
		
		private Label ct;				//circ type
		private Label ma;				//master
		private Label sl;				//slave
		private Label pn;  	 //phone number
		private Label pne;  	 //phone number edit
		private Label cq; 
		private Label rd;				//receiver delay

		public AutoVoiceFr()
		{
			// Selects the short name used both for the .stp file name and for MeasShortName below.
			var.measid=111;
			AutoTestData AT= new AutoTestData();

			// Mode tag stored in the setup; a loaded setup carrying a different vmmode has its
			// selections reset to defaults.
			int VMODE=12;

			// Every listed sub-test flag is cleared except masterb, which is set.
			AutoTestData.AutomaticSetup.lossb = false;
			AutoTestData.AutomaticSetup.noiseb = false;
			AutoTestData.AutomaticSetup.retlossb = false;
			AutoTestData.AutomaticSetup.impedb = false;
			AutoTestData.AutomaticSetup.balanceb = false;
			AutoTestData.AutomaticSetup.nextb = false;
			AutoTestData.AutomaticSetup.fextb = false;
			AutoTestData.AutomaticSetup.masterb = true;

			AutoTestData.AutomaticSetup.totaldistorsionb = false;
			AutoTestData.AutomaticSetup.groupdelayb = false;
			AutoTestData.AutomaticSetup.jitterfreqb = false;
			AutoTestData.AutomaticSetup.eventcounterb = false;
			AutoTestData.AutomaticSetup.dialneedb = false;

			
			AutoTestData.AutoResults.slave_is_present = false;
		
			startstopButton.Visible = false; 
		
			
				cq=CreateLabel1("circ quality class", 14, txt.GetText(txt.QUALITYCLASSSTR),1,120,65);
			
				ct=CreateLabel1("circ type", 14, txt.GetText(txt.CIRCUITTYPESTR),1,303,65);


				ma=CreateLabel1("master", 14, txt.GetText(txt.MASTERSTR),1,437,74);
		

				sl=CreateLabel1("slave", 14, txt.GetText(txt.SLAVESTR),1,603,74);
					

				// Dial strings begin with a T or P mode letter, so a value of exactly "T" or "P"
				// has no digits and the label shows only the caption.
				if ((AutoTestData.AutomaticSetup.phnumber=="T")||(AutoTestData.AutomaticSetup.phnumber=="P"))
				{
					pn=CreateLabel1("phone number", 14, txt.GetText(txt.SLAVEPHONENUMBER2STR)+" ",1,467,354);
				}
				else
				{
					pn=CreateLabel1("phone number", 14, txt.GetText(txt.SLAVEPHONENUMBER2STR)+" "+AutoTestData.AutomaticSetup.phnumber,1,467,354);
				}
					
			
				pne=CreateLabel1("phone number edit", 14, txt.GetText(txt.CHANGEPHONENUMBERSTR),1,467,374);
			
				rd=CreateLabel1("receiver delay", 14, txt.GetText(txt.RECEIVERDELAYSTR)+" : " + AutoTestData.AutomaticSetup.recdelay.ToString() + " " +  txt.GetText(txt.SECSTR),0,30,354);		
					

				automaticsetupstruct tmp;
				tmp=new automaticsetupstruct();
			

				// A return of 0 means the file was not found; any other value is passed on as the
				// last argument of ReadStructFromFile.
				int rtmp=LoadCommon("\\Stp",FFiles.GetShortName(var.measid)+".stp",false);
				if (rtmp==0)	//nincs a kívánt file
				{
					// Defaults are passive connection (1), the first quality class (0) and "T", a
					// tone dial string with no digits; GaugeX100 is set only on this branch.
					AutoTestData.AutomaticSetup.GaugeX100 = Const.DefaultGaugeX100;
				
					AutoTestData.AutomaticSetup.vmmode = VMODE;
					AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
					AutoTestData.AutomaticSetup.voicequal = 0;
				

					AutoTestData.AutomaticSetup.phnumber = "T";
				
					SetVoiceType();
				
				}
				else 
				{
					// A return of 0 means the read failed; in that case the else branch resets the
					// selections but leaves GaugeX100 as it was.
					if (FileIO.ReadStructFromFile<automaticsetupstruct>(out tmp,"\\Stp",FFiles.GetShortName(var.measid)+".stp",rtmp)!=0)
					{
						AutoTestData.AutomaticSetup=tmp;
						// Values above 3 would point past voicefrb, so they fall back to passive.
						if(AutoTestData.AutomaticSetup.vsetbuttonnum>3) 
						{
							AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
						}

						// A setup saved under another mode is reset to passive, first quality
						// class and an empty tone dial string.
						if (AutoTestData.AutomaticSetup.vmmode != VMODE)
						{
							AutoTestData.AutomaticSetup.vmmode = VMODE;
							AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
							AutoTestData.AutomaticSetup.voicequal = 0;
							AutoTestData.AutomaticSetup.phnumber = "T";
						}
						SetVoiceType(); 
				
					}
					else
					{
					

						AutoTestData.AutomaticSetup.vmmode = VMODE;
						AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
						AutoTestData.AutomaticSetup.voicequal = 0;
						AutoTestData.AutomaticSetup.phnumber = "T";
					
						SetVoiceType();
					}

				}
			// Operator and short name are overwritten after every load path, so the file's values
			// for them are not kept.
			AutoTestData.AutomaticSetup.operatorname =var.OperatorName;
			AutoTestData.AutomaticSetup.MeasShortName=FFiles.GetShortName(var.measid);

			this.Name = "VoiceFr";
			HeadMenu.Text = txt.GetText(txt.VOICEFR_MENUSTR);
			if (AutoTestData.pareditmode == 2)
				HeadMenu.Text = txt.GetText(txt.PAREDITSTR) + " " + HeadMenu.Text;
			
			fb1.Text= txt.GetText(txt.RECDELSTR);
            fb1.Click += new System.EventHandler(fb1_Click);
			fb1.Enabled=true;
						
			fb4.Text= txt.GetText(txt.EDITSTR);
            fb4.Click += new System.EventHandler(fb4_Click);
			// The phone-number edit button starts disabled and is enabled below only for a
			// switched connection.
			fb4.Enabled=false;

			
			
			// Button 0 is Enter at a fixed spot. Buttons 1 to 3 are stacked 84 px apart, at y =
			// 97, 181 and 265, which are the same rows as the three pictures created at the end.
			voicefrb= new System.Windows.Forms.Button[4];
			for (i=0;i<4;i++) 
			{ 
				voicefrb[i]=new System.Windows.Forms.Button(); 
				voicefrb[i].Name="voicefrb"+i.ToString(); 
				voicefrb[i].Size= new System.Drawing.Size(149,39);  
				voicefrb[i].TabIndex=6+i; 
				voicefrb[i].Font= new Font("Tahoma",14,FontStyle.Regular);   
				
				Controls.Add(voicefrb[i]); 
				
				if (i==0) 
				{ 
                   voicefrb[i].Click += new System.EventHandler(enter_Click);  
					voicefrb[i].Text=txt.GetText(txt.ENTERSTR);
					voicefrb[i].Size= new System.Drawing.Size(97,39);
					voicefrb[i].Location = new System.Drawing.Point(671,307);
					voicefrb[i].BackColor=Const.BUTTONCOLOR;	
				} 
				else 
				{ 
                    voicefrb[i].Click += new System.EventHandler(VoiceSetClick);
          			voicefrb[i].Location = new System.Drawing.Point(229,97+(i-1)*84);
					voicefrb[i].BackColor=Const.BUTTONCOLOR;	
					voicefrb[i].Visible=true;
				}
			}
			voicefrb[1].Text=txt.GetText(txt.PASSIVESTR);		
			voicefrb[2].Text=txt.GetText(txt.ACTIVESTR);		
			voicefrb[3].Text=txt.GetText(txt.SWITCHEDSTR);		


			// Quality buttons share the connection buttons' rows, at x = 40 instead of 229.
			voicequalb= new System.Windows.Forms.Button[3];
			for (i=0;i<3;i++) 
			{ 
				voicequalb[i]=new System.Windows.Forms.Button(); 
				voicequalb[i].Name="voicequalb"+i.ToString(); 
				voicequalb[i].Size= new System.Drawing.Size(149,39);  
				voicequalb[i].TabIndex=6+i; 
				voicequalb[i].Font= new Font("Tahoma",14,FontStyle.Regular);   
				
				Controls.Add(voicequalb[i]); 
				
				
					voicequalb[i].Click += new System.EventHandler(VoiceQualityClick);
          			voicequalb[i].Location = new System.Drawing.Point(40,97+i*84);
					voicequalb[i].BackColor=Const.BUTTONCOLOR;	
					voicequalb[i].Visible=true;
				
			}
			voicequalb[0].Text=txt.GetText(txt.M1020STR);		
			voicequalb[1].Text=txt.GetText(txt.M1025STR);		
			voicequalb[2].Text=txt.GetText(txt.M1040STR);		
			
			// The current selections are shown in light green; all other buttons keep BUTTONCOLOR.
			voicequalb[AutoTestData.AutomaticSetup.voicequal].BackColor=Const.LGREENBUTTONCOLOR;
			voicefrb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor=Const.LGREENBUTTONCOLOR;	

			// Passive hides the receiver-delay label and disables its button; active and switched
			// show it and refresh its text.
			if (AutoTestData.AutomaticSetup.vsetbuttonnum==1)
			{
				rd.Visible=false;	
				fb1.Enabled=false;
			}
			else
			{
				rd.Visible=true;	
				fb1.Enabled=true;
				

				rd.Text=txt.GetText(txt.RECEIVERDELAYSTR)+" : " + AutoTestData.AutomaticSetup.recdelay.ToString() + " " +  txt.GetText(txt.SECSTR);
				SetLabelSize(rd);
			}

			// Only the switched connection shows the phone-number labels and enables their edit
			// button.
			if (AutoTestData.AutomaticSetup.vsetbuttonnum==3)
			{
				pn.Visible=true;	
				pne.Visible=true;	
				fb4.Enabled=true;

				if ((AutoTestData.AutomaticSetup.phnumber=="T")||(AutoTestData.AutomaticSetup.phnumber=="P"))
				{
					pn.Text= txt.GetText(txt.SLAVEPHONENUMBER2STR)+" ";
				}
				else
				{
					pn.Text=txt.GetText(txt.SLAVEPHONENUMBER2STR)+" "+AutoTestData.AutomaticSetup.phnumber;
				}
				SetLabelSize(pn);
			}
			else
			{
				pn.Visible=false;	
				pne.Visible=false;	
				fb4.Enabled=false;
			}
	
		
			// Each picture sits on the row of its matching connection button.
			pa=CreatePicFromFile("passive","auto\\vf_passive.bmp",419,97);
			pa.Visible=true;
		
			ac=CreatePicFromFile("active","auto\\vf_active.bmp",419,181);
			ac.Visible=true;

			sw=CreatePicFromFile("switched","auto\\vf_switched.bmp",419,265);
			sw.Visible=true;

			

			
		}//AutoVoiceF

		/// <summary>
		/// The current delay is handed to SimpleInput through var.SimpleInputInt. It is copied back
		/// only when the dialog returns OK, and the label is refreshed either way.
		/// </summary>
		private void fb1_Click(object sender, System.EventArgs e)
		{
			var.SimpleInputInt = AutoTestData.AutomaticSetup.recdelay;
			SimpleInput SI;
			SI = new SimpleInput(txt.GetText(txt.RECEIVERDELAYSTR)+" "+txt.GetText(txt.SETTINGSSTR),txt.GetText(txt.RECEIVERDELAYSTR),txt.GetText(txt.SECONDSTR),true,true,0,10,0);
			SI.ShowDialog();
			if(SI.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				AutoTestData.AutomaticSetup.recdelay = var.SimpleInputInt;
			}

			 rd.Text=txt.GetText(txt.RECEIVERDELAYSTR)+" : " + AutoTestData.AutomaticSetup.recdelay.ToString() + " " +  txt.GetText(txt.SECSTR);
			 SetLabelSize(rd);
			SI=null;
		}

		/// <summary>
		/// PhoneNumber writes phnumber into the shared setup only when its own Enter is pressed, so
		/// the label is rebuilt from phnumber after the dialog closes.
		/// </summary>
		private void fb4_Click(object sender, System.EventArgs e)
		{
		
			PhoneNumber FN;
			FN = new PhoneNumber(AutoTestData.AutomaticSetup.phnumber);
			FN.ShowDialog();
			
			FN=null;
			if ((AutoTestData.AutomaticSetup.phnumber=="T")||(AutoTestData.AutomaticSetup.phnumber=="P"))
			{
				pn.Text=txt.GetText(txt.SLAVEPHONENUMBER2STR)+" ";
			}
			else
			{
				pn.Text= txt.GetText(txt.SLAVEPHONENUMBER2STR)+" "+AutoTestData.AutomaticSetup.phnumber;
			}
			SetLabelSize(pn);
			
		}

		/// <summary>
		/// Maps quality class and connection type to AutoMeasType. Within each class, passive is
		/// active + 1 and switched is active + 4, with active at 1, 6 and 11. For example,
		/// voicequal 1 with switched (3) gives 10. Any other combination leaves AutoMeasType
		/// unchanged.
		/// </summary>
		private void SetVoiceType()
		{
			int VQcharind=AutoTestData.AutomaticSetup.voicequal;
			switch(VQcharind)
			{
				case 0:	//00.20
					switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
					{
						case 1://passive
							AutoTestData.AutomaticSetup.AutoMeasType = 2;
							break;
						case 2://active
							AutoTestData.AutomaticSetup.AutoMeasType = 1;
							break;
						case 3://switched
							AutoTestData.AutomaticSetup.AutoMeasType = 5;
							break;
					}
					break;
				case 1://00.25
					switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
					{
						case 1://passive
							AutoTestData.AutomaticSetup.AutoMeasType = 7;
							break;
						case 2://active
							AutoTestData.AutomaticSetup.AutoMeasType = 6;
							break;
						case 3://switched
							AutoTestData.AutomaticSetup.AutoMeasType = 10;
							break;
					}
					break;
				case 2://00.40
					switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
					{
						case 1://passive
							AutoTestData.AutomaticSetup.AutoMeasType = 12;
							break;
						case 2://active
							AutoTestData.AutomaticSetup.AutoMeasType = 11;
							break;
						case 3://switched
							AutoTestData.AutomaticSetup.AutoMeasType = 15;
							break;
					}
					break;
			}
		}


		
        /// <summary>
        /// Sets vsetbuttonnum to whichever of buttons 1 to 3 raised the click; if none matches, the
        /// old value stays. It recolours all three, applies the same visibility rules as the
        /// constructor and recomputes AutoMeasType.
        /// </summary>
        private void VoiceSetClick(System.Object sender, System.EventArgs e)
        {
			for (i=1;i<4;i++) 
			{ 
				if (sender.Equals(voicefrb[i])) 
				{ 
				
					AutoTestData.AutomaticSetup.vsetbuttonnum=i;
				} 
				voicefrb[i].BackColor=Const.BUTTONCOLOR;	

			}
			voicefrb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor=Const.LGREENBUTTONCOLOR;	

			
			
			if (AutoTestData.AutomaticSetup.vsetbuttonnum==1)
			{
				rd.Visible=false;	
				fb1.Enabled=false;
			}
			else
			{
				rd.Visible=true;	
				fb1.Enabled=true;
			}
			if (AutoTestData.AutomaticSetup.vsetbuttonnum==3)
			{
				pn.Visible=true;	
				pne.Visible=true;	
				fb4.Enabled=true;
			}
			else
			{
				pn.Visible=false;	
				pne.Visible=false;	
				fb4.Enabled=false;
			}
			SetVoiceType();
        }
     
        /// <summary>
        /// Same pattern for quality: stores the clicked index in voicequal, highlights it and
        /// recomputes AutoMeasType.
        /// </summary>
        private void VoiceQualityClick(System.Object sender, System.EventArgs e)
        {
			for (i=0;i<3;i++) 
			{ 
				if (sender.Equals(voicequalb[i])) 
				{ 
				
					AutoTestData.AutomaticSetup.voicequal=i;
				} 
				voicequalb[i].BackColor=Const.BUTTONCOLOR;	

			}
			voicequalb[AutoTestData.AutomaticSetup.voicequal].BackColor=Const.LGREENBUTTONCOLOR;	

			SetVoiceType();
        }
		
		
		private void enter_Click(object sender, System.EventArgs e)
		{
			// The measurement type is copied first, before the dial-string check, which may return
			// early.
			AutomaticTest.tvfcopy(AutoTestData.AutomaticSetup.AutoMeasType);
			AutoTestData.shortn0=200;
			AutoTestData.shortns=100;
			AutoTestData.shortnn=35;

			// A switched line needs dialing. If the dial string has no digits, the keypad opens;
			// if it still has none afterwards, the method returns before any flag is cleared or
			// any test starts.
			if (AutoTestData.AutomaticSetup.vsetbuttonnum==3)
			{
				AutoTestData.AutomaticSetup.dialneedb=true;
				if ((AutoTestData.AutomaticSetup.phnumber=="T")||(AutoTestData.AutomaticSetup.phnumber=="P"))
				{
					PhoneNumber FN;
					FN = new PhoneNumber(AutoTestData.AutomaticSetup.phnumber);
					FN.ShowDialog();
					FN=null;
					if ((AutoTestData.AutomaticSetup.phnumber=="T")||(AutoTestData.AutomaticSetup.phnumber=="P"))
					{
						return;
					}
					else
					{
						pn.Text= txt.GetText(txt.SLAVEPHONENUMBER2STR)+" "+AutoTestData.AutomaticSetup.phnumber;
						SetLabelSize(pn);
					}
				}
			}
			else
			{
				AutoTestData.AutomaticSetup.dialneedb=false;
			}



			// Builds the system name from the two selected button captions, quality text first,
			// then connection text.
			AutoTestData.AutomaticSetup.Systemname=voicequalb[AutoTestData.AutomaticSetup.voicequal].Text+" "+voicefrb[AutoTestData.AutomaticSetup.vsetbuttonnum].Text;	
		
			// All ready flags are cleared so the next run starts with no result marked as
			// finished; loss1refb is set so the reference-loss step is requested.
			AutoTestData.AutoResults.meas_ready = false;	
			AutoTestData.AutoResults.meas_ready = false;	
			AutoTestData.AutoResults.nolossresult = true;	

			AutoTestData.AutoResults.dmm_ready = false;	
			AutoTestData.AutoResults.loss_ready = false;	
			AutoTestData.AutoResults.loss1ref_ready=false;

			AutoTestData.AutoResults.noise_ready = false;	
			AutoTestData.AutoResults.noisepsopho_ready = false;
			AutoTestData.AutoResults.retloss_ready = false;	
			AutoTestData.AutoResults.imped_ready = false;	
			AutoTestData.AutoResults.balance_ready = false;	
			AutoTestData.AutoResults.next_ready = false;	
			AutoTestData.AutoResults.fext_ready = false;	
			AutoTestData.AutoResults.sn_ready = false;

			AutoTestData.AutoResults.totaldistorsion_ready = false;
			AutoTestData.AutoResults.totaldistorsionpsopho_ready = false;
			AutoTestData.AutoResults.groupdelay_ready = false;
			AutoTestData.AutoResults.jitterfreq_ready = false;
			AutoTestData.AutoResults.eventcounter_ready = false;

			AutoTestData.AutomaticSetup.loss1refb = true;
			AutoTestData.AutoResults.loss1ref_ready=false;
			AutoTestData.AutoResults.loss1ref_slavesideready=false;

			// In parameter-edit mode, ParEdit runs instead of the test, with lsl at 100 during the
			// call and reset to 0 afterwards.
			if(AutoTestData.pareditmode==2) 
			{
				var.dir_type=1;
				AutoTestData.lsl=100;
				HeadMenu.Text = txt.GetText(txt.PAREDITSTR) + " " + AutoTestData.AutomaticSetup.Systemname;
				ParEdit.paredit(ParEdit.EditMode.Modify,ParEdit.EditType.VoiceFreq);
				AutoTestData.lsl=0;
				return;
			} 

			// Otherwise the AutomaticTest dialog runs modally with dir_type 1 and lsl 100.
			var.dir_type=1;
			AutoTestData.lsl=100;
			AutomaticTest AF; 
			AF= new AutomaticTest(); 
			AF.ShowDialog(); 
			AF=null;
			// After the test closes, the phone label is rebuilt from the shared phnumber for
			// switched lines.
			if (AutoTestData.AutomaticSetup.vsetbuttonnum==3)
			{
				if ((AutoTestData.AutomaticSetup.phnumber=="T")||(AutoTestData.AutomaticSetup.phnumber=="P"))
				{
					pn.Text = txt.GetText(txt.SLAVEPHONENUMBER2STR)+" ";
				}
				else
				{
					pn.Text = txt.GetText(txt.SLAVEPHONENUMBER2STR)+" "+AutoTestData.AutomaticSetup.phnumber;
				}
				SetLabelSize(pn);
			}
		}

		/// <summary>
		/// OffDisable is held at 1 while saving. The setup struct is written only if SaveCommon
		/// returns nonzero, and the method returns true only when that write also returns nonzero.
		/// </summary>
		protected override bool SaveSetupBin(string dir,string filenev)
		{
			int r=0;
			AutoTestData.AutomaticSetup.operatorname = var.OperatorName;
			BVar.OffDisable=1;
			if (SaveCommon(dir,filenev,false) != 0)
			{
				r =FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup,dir,filenev,1);
			}
			BVar.OffDisable=0;
			if (r==0)
			{
				return false;
			}
			return true;
		}
		protected override void help_Click(object sender, System.EventArgs e)
		{
			
			
		}
	}//class
}//namespace
