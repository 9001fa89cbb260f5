/*
 * Drives a level-measurement screen with two modes: a single-frequency reading shown as a dBm
 * value and a marker on a horizontal scale, and a sweep that plots 30 or 35 levels across a chosen
 * frequency range. Settings live in the shared SzVar fields. The setup dialogs change them,
 * par_freq_korrekcio or par_range_korrekcio pull them back into allowed combinations,
 * parameter_kiir shows them, and StartMeas packs them into LevelCmd. Replies arrive through
 * RespondToMessage, which decodes them into LRes and hands them to ViewResult for conversion and
 * display. The MRD value fixed in the constructor decides whether the screen measures live or only
 * shows a stored result, and MakeDoc turns a stored result into document tables.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace DorroDor {
	/// <summary>
	/// Which controls are visible follows SzVar.g_sm_mode: the DL*, RL, scale and scindi controls
	/// serve single-frequency mode (0), and the ML* labels and the graph serve sweep mode (1).
	/// Every place that switches the mode has to flip both sets.
	/// </summary>
	class Rec : LevelMeasForm {
		private Label DL1A;
		private Label DL1B;
		private Label DL2A;
		private Label DL2B;
		private Label DL3A;
		private Label DL3B;
		private Label DL4A;
		private Label DL4B;
		private Label DL5A;
		private Label DL5B;
		private Label ML1A;
		private Label ML1B;
		private Label ML2A;
		private Label ML2B;
		private Label measstats;
		private Label measstatm;
		private Label RL;
		private PictureBox scale;
		private PictureBox scindi;
		/// <summary>
		/// Holds the most recently decoded reply; ViewResult reads its data array only when MRD is
		/// 0.
		/// </summary>
		protected LevelRes LRes = new LevelRes();
	
		public Rec() {
			Name="rec";
			@var.measid=112;
			// These defaults are assigned before LoadSetup(112), so they are the starting values
			// for anything the setup load does not set.
			SzVar.g_impedance=100;
			SzVar.g_input=0;
			SzVar.g_bandwidth=3100;
			SzVar.g_frequency=1000000;
			SzVar.g_sm_mode=0;
			SzVar.g_range=9000000;
			LoadSetup(112);
			// A new screen starts with no valid result, and saving stays disabled until
			// RespondToMessage accepts a reply.
			ValidRes=false; ResultNotSaved=true;
			
			MRD=0;
			// MRD stays 0 (live measurement) unless a stored result loads. If loadResBin fails for
			// dir_type 0 or 2, or dir_type has any other value, the screen falls back to live
			// controls.
			switch(@var.dir_type) {
				//actual measurement
				case 1: MRD=0; break;
				// view result from dirinfo
				case 0:
					//load the result from file
					string dirnev=@var.dir_filename+".res";
					if(loadResBin(dirnev)) MRD=1;
				break;
				// view result from document
				case 2:
					string docnev=@var.dir_filename+".res";
					if(loadResBin(docnev)) MRD=2;
				break;
			}
			
			// Only live mode shows the save and start/stop buttons; in the view modes they are
			// hidden and disabled.
			if ( MRD==0 ) {
				saveButton.Enabled=false; saveButton.Visible=true;
				startstopButton.Enabled=true; startstopButton.Visible=true;
			} else {
				saveButton.Enabled=false; saveButton.Visible=false;
				startstopButton.Enabled=false; startstopButton.Visible=false;
			}
			
			if(SzVar.g_sm_mode==0) HeadMenu.Text=txt.GetText(txt.SEL_REC_1FREQUENCYSTR);
			else HeadMenu.Text=txt.GetText(txt.SEL_REC_MTTSSTR);
			
			Resultready=false;
			InitCursor(0);
			// Each value label (B) is paired with a caption label (A) at nearly the same
			// coordinates; parameter_kiir fills in the value labels later.
			DL1B = CreateLabel1( "dl1b", 14, " ", 0, 336, 254 );
			DL2B = CreateLabel1( "dl2b", 14, " ", 0, 336, 274 );
			DL3B = CreateLabel1( "dl3b", 14, " ", 0, 336, 294 );
			DL4B = CreateLabel1( "dl4b", 14, " ", 0, 336, 314 );
			DL1A = CreateLabel1( "dl1a", 14, txt.GetText(txt.INPUTSTR)+" : ", 2, 334, 254 );
			DL2A = CreateLabel1( "dl2a", 14, txt.GetText(txt.IMPEDANCESTR)+" : ", 2, 334, 274 );
			DL3A = CreateLabel1( "dl3a", 14, txt.GetText(txt.FREQENCYSTR)+" : ", 2, 334, 294 );
			DL4A = CreateLabel1( "dl4a", 14, txt.GetText(txt.BANDWIDTHSTR)+" : ", 2, 334, 314 );
			RL   = CreateLabel1( "rl",  18, txt.GetText(txt.DBMSTR), 1, 334, 194 );
			DL5A = CreateLabel1( "dl5a", 18, txt.GetText(txt.AFCSTR)+" : ", 2, 534, 194 );
			DL5B = CreateLabel1( "dl5b", 18, " "+txt.GetText(txt.HZSTR), 0, 534, 194 );
			ML1A = CreateLabel1( "ml1a", 14, txt.GetText(txt.IMPEDANCESTR)+" : ", 2, 214, 364 );
			ML1B = CreateLabel1( "ml1b", 14, " ", 0, 214, 364 );
			ML2A = CreateLabel1( "ml2a", 14, txt.GetText(txt.INPUTSTR)+" : ", 2, 434, 364 );
			ML2B = CreateLabel1( "ml2b", 14, " ", 0, 434, 364 ); 
			
			// The scale spans x 32 to 637, which ViewResult's mapping x = 5.5·dBm + 582
			// reproduces: -100 dBm gives 32 and 10 dBm gives 637.
			scale = CreateScale( 32, 160, 606, 11, 5, 0, -100, 10 );
			scindi=CreatePicFromFile("sc1indi","mutato.bmp",24,160);
			
			measstats=CreateLabel( "msa", 14, txt.START_WITHSTSPSTR, 1, 334, 354 );
			measstatm=CreateLabel( "msa", 14, txt.START_WITHSTSPSTR, 1, 334, 394 );
			
			fb2.Click += new EventHandler(this.fb2_Click);
			fb5.Click += new EventHandler(this.fb5_Click);
			fb6.Click += new EventHandler(this.fb6_Click);
			
			// In live single-frequency mode the bandwidth, frequency and mode buttons are usable.
			// When a stored result is viewed they stay visible but disabled.
			if(SzVar.g_sm_mode==0) {
				fb2.Text = txt.GetText(txt.BANDWIDTHSTR);
				fb5.Text = txt.GetText(txt.FREQENCYSTR);
				fb6.Text = txt.GetText(txt.MTTSSTR);
				
				if(MRD==0) {
					fb2.Enabled=true; fb2.Visible=true;
					fb5.Enabled=true; fb5.Visible=true;
					fb6.Enabled=true; fb6.Visible=true;
					measstats.Visible=true;
				} else { 
					fb2.Enabled=false; fb2.Visible=true;
					fb5.Enabled=false; fb5.Visible=true;
					fb6.Enabled=false; fb6.Visible=true;
					measstats.Visible=false;
				}
				
				ML1A.Visible=false; ML1B.Visible=false;
				ML2A.Visible=false; ML2B.Visible=false;
				measstatm.Visible=false;
				
				DL1B.Visible=true; DL2B.Visible=true;
				DL3B.Visible=true; DL4B.Visible=true;
				DL1A.Visible=true; DL2A.Visible=true;
				DL3A.Visible=true; DL4A.Visible=true;
				RL.Visible=true;
				// Bandwidth code 21 is the variant with an AFC readout, so only then are the AFC
				// caption and value shown.
				if(SzVar.g_bandwidth==21)	{ DL5A.Visible=true; DL5B.Visible=true; }
				else { DL5A.Visible=false; DL5B.Visible=false; }
				
				scale.Visible=true;
				scindi.Visible=false;
			} else {
				fb2.Text = txt.GetText(txt.LISTSTR);
				fb5.Text = txt.GetText(txt.RANGESTR);
				fb6.Text = txt.GetText(txt.EGY_FREQUSTR);
				
				// In sweep mode the list button (fb2) is usable only when a result exists: it is
				// disabled while measuring live and enabled when a stored result is viewed.
				fb2.Enabled=false; fb2.Visible=true;
				if(MRD==0) {
					fb2.Enabled=false; fb2.Visible=true;
					fb5.Enabled=true; fb5.Visible=true;
					fb6.Enabled=true; fb6.Visible=true;
					measstatm.Visible=true;
				} else {
					fb2.Enabled=true; fb2.Visible=true;
					fb5.Enabled=false; fb5.Visible=true;
					fb6.Enabled=false; fb6.Visible=true;
					measstatm.Visible=false;
				}
				
				DL1B.Visible=false; DL2B.Visible=false;
				DL3B.Visible=false; DL4B.Visible=false;
				DL1A.Visible=false; DL2A.Visible=false;
				DL3A.Visible=false; DL4A.Visible=false;
				RL.Visible=false; DL5A.Visible=false; DL5B.Visible=false;
				scale.Visible=false; scindi.Visible=false; measstats.Visible=false;
				
				ML1A.Visible=true; ML1B.Visible=true;
				ML2A.Visible=true; ML2B.Visible=true;
				
				// Draws the empty graph for the current range before the mouse handler and cursor
				// are attached to it.
				drawboxrange();
				gresb.MouseDown += new MouseEventHandler(this.Cgresb_MouseDown);
				ShowCursor();
			}
			
			fb3.Text = txt.GetText(txt.INPUTSTR);
			fb3.Click += new EventHandler(this.fb3_Click);
			if(MRD==0) { fb3.Enabled=true; fb3.Visible=true; }
			else { fb3.Enabled=false; fb3.Visible=true; }
			
			// With the GFast option, the impedance button gets no caption or handler here.
			if(!@var.options.GFast) {
				fb4.Text = txt.GetText(txt.IMPEDANCESTR);
				fb4.Click += new EventHandler(this.fb4_Click);
				if(MRD==0) { fb4.Enabled=true; fb4.Visible=true; }
				else { fb4.Enabled=false; fb4.Visible=true; }
			}
			
			parameter_kiir();
			InitLevelCmd(MsgWin.Hwnd);
			
			// A loaded result is displayed right away. MakeDoc relies on ViewResult having run
			// first, because in mode 0 ViewResult writes the converted level into resultarray[0].
			if(MRD==1 || MRD==2) ViewResult();
			if(MRD==2) MakeDoc();
		} //constructor

		/// <summary>
		/// Fills the shared document with a setup table and two result tables. SetupStr rows hold
		/// the mode title, input, impedance, and then either frequency and bandwidth or the sweep
		/// range. ResultStr keeps a marker in row 0 and column headers in row 1, so its values
		/// start at row 2. CsvResultStr has headers in row 0 and values from row 1, one row higher
		/// than ResultStr.
		/// </summary>
		private void MakeDoc() {
			@var.document.SetupStr = new string[20,5];
			@var.document.SetupAlign=0;
			@var.document.SetupBorderVisible = false;
			@var.document.SetupPageNew = false;
			@var.document.CsvResultStr = new string[600,5];
			@var.document.ResultStr = new string[600,5];
			@var.document.ResultAlign=0;
			@var.document.ResultPageNew = false;
			@var.document.ResultBorderVisible = false;
			@var.document.PrintCable = false;
			
			if(SzVar.g_sm_mode==0) @var.document.SetupStr[0,0]=txt.GetText(txt.SEL_REC_1FREQUENCYSTR);
			else @var.document.SetupStr[0,0]=txt.GetText(txt.SEL_REC_MTTSSTR);
			
			@var.document.SetupStr[1,0]=txt.GetText(txt.INPUTSTR);
			switch (SzVar.g_input) {
				case 0: @var.document.SetupStr[1,1] = txt.GetText(txt.TERMINATEDSTR); break;
				case 1: @var.document.SetupStr[1,1] = txt.GetText(txt.UNTERMINATEDSTR); break;
				case 2: @var.document.SetupStr[1,1] = txt.GetText(txt.HIGH_IMP_PROBESTR); break;
			}
			
			@var.document.SetupStr[2,0]=txt.GetText(txt.IMPEDANCESTR);
			// The "0 " format puts a space between number and unit, e.g. 600 becomes "600 "
			// followed by the ohm text.
			@var.document.SetupStr[2,1]=SzVar.g_impedance.ToString("0 ")+txt.GetText(txt.OHMSTR);

			if(SzVar.g_sm_mode==0) {
				@var.document.SetupStr[3,0]=txt.GetText(txt.FREQENCYSTR);
				// g_frequency is in Hz; for example 1000000 is shown as 1000.000 kHz.
				@var.document.SetupStr[3,1]=(0.001*SzVar.g_frequency).ToString("0.000 ")+txt.GetText(txt.KHZSTR);
				@var.document.SetupStr[4,0]=txt.GetText(txt.BANDWIDTHSTR);
				switch (SzVar.g_bandwidth) {
					case 20: @var.document.SetupStr[4,1]=txt.GetText(txt.FR20HZSTR); break;
					case 200: @var.document.SetupStr[4,1]=txt.GetText(txt.FR200HZSTR); break;
					case 1740: @var.document.SetupStr[4,1]=txt.GetText(txt.FR174KHZSTR); break;
					case 1950: @var.document.SetupStr[4,1]=txt.GetText(txt.FR195KHZSTR); break;
					case 3100: @var.document.SetupStr[4,1]=txt.GetText(txt.FR31KHZSTR); break;
					case 21: @var.document.SetupStr[4,1]=txt.GetText(txt.BW20HZAFCSTR); break;
				}
			} else {
				@var.document.SetupStr[3,0]=txt.GetText(txt.RANGESTR);
				switch (SzVar.g_range) {
					case 300: @var.document.SetupStr[3,1]=txt.GetText(txt.FR300HZSTR); break;
					case 4000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR4KHZSTR); break;
					case 9000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR9KHZSTR); break;
					case 20000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR20KHZSTR); break;
					case 300000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR03MHZSTR); break;
					case 600000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR06MHZSTR); break;
					case 1500000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR1E5MHZSTR); break;
					case 3000000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR3MHZSTR); break;
					case 9000000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR9MHZSTR); break;
					case 12000000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR12MHZSTR); break;
					case 18000000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR18MHZSTR); break;
					case 35000000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR35MHZSTR); break;
					case 106000000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR106MHZSTR); break;
					case 212000000: @var.document.SetupStr[3,1]=txt.GetText(txt.FR212MHZSTR); break;
				}
			}
			
			//Result table
			//header1
			@var.document.ResultStr[0,0]="<<<1";
			
			//measurement def
			if(SzVar.g_sm_mode==0) {
				@var.document.ResultStr[1,0]=txt.GetText(txt.LEVELSTR)+"("+txt.GetText(txt.DBMSTR)+")";
				@var.document.CsvResultStr[0,0]=txt.GetText(txt.LEVELSTR)+"("+txt.GetText(txt.DBMSTR)+")";
				@var.document.ResultStr[2,0]=resultarray[0].ToString("0.0");
				@var.document.CsvResultStr[1,0]=resultarray[0].ToString("0.0");
				@var.document.ResultStr[1,1]=txt.GetText(txt.AFCSTR)+"("+txt.GetText(txt.HZSTR)+")";
				if(SzVar.g_bandwidth==21) {
					// Int16.MinValue marks a missing AFC reading and is printed as "?"; otherwise
					// the stored value is halved, e.g. 30 becomes 15.
					if(sresarray[1]==Int16.MinValue) {
						@var.document.ResultStr[2,1]="?";
						@var.document.CsvResultStr[1,1]="?";
					} else {
						@var.document.ResultStr[2,1]=(sresarray[1]/2).ToString("0");
						@var.document.CsvResultStr[1,1]=(sresarray[1]/2).ToString("0");
					}
				}
			} else {
				if(SzVar.g_range==4000) {
					@var.document.ResultStr[1,0]=txt.GetText(txt.FREQENCYSTR)+"("+txt.GetText(txt.KHZSTR)+")";
					@var.document.CsvResultStr[0,0]=txt.GetText(txt.FREQENCYSTR)+"("+txt.GetText(txt.KHZSTR)+")";
					@var.document.ResultStr[1,1]=txt.GetText(txt.LEVELSTR)+"("+txt.GetText(txt.DBMSTR)+")";
					@var.document.CsvResultStr[0,1]=txt.GetText(txt.LEVELSTR)+"("+txt.GetText(txt.DBMSTR)+")";
					// The 4000 range lists 35 points, starting at 0.2 kHz in 0.1 kHz steps and
					// ending at 3.6 kHz.
					double f=0.2;
					for(Int16 i=0; i<35; i++) {
						@var.document.ResultStr[i+2,0]=f.ToString("0.000");
						@var.document.ResultStr[i+2,1]=resultarray[i].ToString("0.0");
						@var.document.CsvResultStr[i+1,0]=f.ToString("0.000");
						@var.document.CsvResultStr[i+1,1]=resultarray[i].ToString("0.0");
						f+=0.1;
					}
				} else {
					@var.document.ResultStr[1,0]=txt.GetText(txt.FREQENCYSTR)+"("+txt.GetText(txt.MHZSTR)+")";
					@var.document.CsvResultStr[0,0]=txt.GetText(txt.FREQENCYSTR)+"("+txt.GetText(txt.MHZSTR)+")";
					@var.document.ResultStr[1,1]=txt.GetText(txt.LEVELSTR)+"("+txt.GetText(txt.DBMSTR)+")";
					@var.document.CsvResultStr[0,1]=txt.GetText(txt.LEVELSTR)+"("+txt.GetText(txt.DBMSTR)+")";
					double f=0, df=0;
					switch (SzVar.g_range) {
						case 300000:
						case 600000:
						case 1500000:
						case 3000000:
						case 9000000:
						case 12000000:
						case 18000000:
							// For these ranges both the first point and the step are one thirtieth
							// of the range in MHz; e.g. 9000000 gives 0.3 MHz, so 30 points end at
							// 9 MHz. The three largest ranges use fixed values instead, e.g. 1.175
							// × 30 = 35.25 MHz.
							f=SzVar.g_range/30.0/1000/1000; df=SzVar.g_range/30.0/1000/1000;
						break;
						case 35000000: f=1.175; df=1.175; break;
						case 106000000: f=3.525; df=3.525; break;
						case 212000000: f=7.05; df=7.05; break;
					}
					for(Int16 i=0; i<30; i++) {
						@var.document.ResultStr[i+2,0]=f.ToString("0.000");
						@var.document.ResultStr[i+2,1]=resultarray[i].ToString("0.0");
						@var.document.CsvResultStr[i+1,0]=f.ToString("0.000");
						@var.document.CsvResultStr[i+1,1]=resultarray[i].ToString("0.0");
						f+=df;
					}
				}
			}
			docprscreen();
			esc_Click(null,null);
		}
		/// <summary>
		/// Draws an empty graph frame for the current sweep range and sets the cursor limits Cmin,
		/// Cmax, C_num and Cl to match it. The axis bounds passed to DrawXYGraphBox are in
		/// thousandths of the axis unit: 200..3600 for 0.2..3.6 kHz, or
		/// g_range/1000/30..g_range/1000 for the MHz ranges. A range not listed draws nothing but
		/// still resets CPos.
		/// </summary>
		private void drawboxrange() {
			// Placeholder curve in which every one of the 600 samples is -1000.
			short[] dr = new short[600];
			for(int i=0; i<600; i++) dr[i]=-1000;
			
			switch(SzVar.g_range) {
				case 4000:
					DrawXYGraphBox(44,74,595,240,txt.GetText(txt.KHZSTR),txt.GetText(txt.DBMSTR),
						200,3600,-100,0,11,0,0);
					Cmin=0.2; Cmax=3.6; C_num=35; Cl=0;
					// 35 points at 17 samples each use indices 0..594, so the 4000 range stops at
					// 594 rather than 599.
					DrawGraph(dr,Const.GRAPHRESULTPEN,true,0,594);
				break;
				case 300000:
				case 600000:
				case 1500000:
				case 3000000:
				case 9000000:
				case 12000000:
				case 18000000:
					DrawXYGraphBox(44,74,600,240,txt.GetText(txt.MHZSTR),txt.GetText(txt.DBMSTR),
						SzVar.g_range/1000/30,SzVar.g_range/1000,-100,0,11,0,0);
					Cmin=SzVar.g_range/1000000.0/30; Cmax=SzVar.g_range/1000000.0; C_num=30; Cl=1;
					DrawGraph(dr,Const.GRAPHRESULTPEN,true,0,599);
				break;
				case 35000000:
					DrawXYGraphBox(44,74,600,240,txt.GetText(txt.MHZSTR),txt.GetText(txt.DBMSTR),
						1175,35250,-100,0,11,0,0);
					Cmin=1.175; Cmax=35.25; C_num=30; Cl=1;
					DrawGraph(dr,Const.GRAPHRESULTPEN,true,0,599);
				break;
				case 106000000:
					DrawXYGraphBox(44,74,600,240,txt.GetText(txt.MHZSTR),txt.GetText(txt.DBMSTR),
						3525,105750,-100,0,11,0,0);
					Cmin=3.525; Cmax=105.75; C_num=30; Cl=1;
					DrawGraph(dr,Const.GRAPHRESULTPEN,true,0,599);
				break;
				case 212000000:
					DrawXYGraphBox(44,74,600,240,txt.GetText(txt.MHZSTR),txt.GetText(txt.DBMSTR),
						7050,211500,-100,0,11,0,0);
					Cmin=7.05; Cmax=211.5; C_num=30; Cl=1;
					DrawGraph(dr,Const.GRAPHRESULTPEN,true,0,599);
				break;
			}
			CPos=0;
		}
		
		/// <summary>
		/// Setup 112 is saved only for a live measurement (dir_type 1), so viewing a stored result
		/// does not save the settings.
		/// </summary>
		protected override void SaveSetup() {
			if(@var.dir_type==1) SaveSetupP(112);
		}
	
		/// <summary>
		/// In single-frequency mode this opens the bandwidth dialog. In sweep mode it stops the
		/// measurement and lists the last sweep as frequency/level pairs.
		/// </summary>
		private void fb2_Click(object sender, EventArgs e) {
			if(SzVar.g_sm_mode==0) {
				int r=0;
				// r selects a band for BandwidthSetup: 1 below 10 kHz; 2, 3, 4 and 5 for the bands
				// starting at 6, 18, 35 and 106 MHz; and 0 between 10 kHz and 6 MHz. For example,
				// 20000000 Hz gives 3.
				if(SzVar.g_frequency<10000) r=1;
				if(SzVar.g_frequency<18000000 && SzVar.g_frequency>=6000000) r=2;
				if(SzVar.g_frequency<35000000 && SzVar.g_frequency>=18000000) r=3;
				if(SzVar.g_frequency<106000000 && SzVar.g_frequency>=35000000) r=4;
				if(SzVar.g_frequency>=106000000) r=5;
				BandwidthSetup bw=new BandwidthSetup(r);
				bw.ShowDialog();
				bw=null;
				parameter_kiir();
				if(SzVar.g_bandwidth==21)	{ DL5A.Visible=true; DL5B.Visible=true; }
				else { DL5A.Visible=false; DL5B.Visible=false; }
				// A running measurement is restarted with the new bandwidth before the display is
				// cleared.
				if(MeasRunning==true ) StartMeas();
				ClearResult();
			} else {
				//Stop
				MeasCmd.cmd=1;
				SendMeasCmd(MeasCmd);
				startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
				MeasRunning=false;
				measstats.Text = txt.GetText(txt.START_WITHSTSPSTR); SetLabelSize( measstats );
				measstatm.Text = txt.GetText(txt.START_WITHSTSPSTR); SetLabelSize( measstatm );
				// Unlike startstop_Click, this re-enables the mode button only in live mode.
				if(MRD==0) fb6.Enabled=true;
				else fb6.Enabled=false;
				
				// The arrays are sized for the two point counts (35 for the 4000 range, 30
				// otherwise); valf holds the two column headings.
				string[] par=new string [35];
				string[] vala=new string [35];
				string[] valm=new string [30];
				string[] parm=new string [30];
				string[] valf=new string [2];
				double f;
				short i;
				if( SzVar.g_range==4000 ) {
					valf[0]=txt.GetText(txt.FREQENCYSTR)+" ["+txt.GetText(txt.KHZSTR)+"]";
					valf[1]=txt.GetText(txt.LEVELSTR)+" ["+txt.GetText(txt.DBMSTR)+"]";
					
					f=0.2;
					for(i=0; i<35; i++) {
						par[i]=f.ToString("0.000");
						f+=0.1;
						vala[i]=resultarray[i].ToString("0.0");
					}
					NumRes nr=new NumRes(txt.GetText(txt.LISTSTR),ref valf,ref par,ref vala);
					nr.ShowDialog();
					nr=null;
				} else {
					valf[0]=txt.GetText(txt.FREQENCYSTR)+" ["+txt.GetText(txt.MHZSTR)+"]";
					valf[1]=txt.GetText(txt.LEVELSTR)+" ["+txt.GetText(txt.DBMSTR)+"]";
					
					f=0; double df=0;
					switch (SzVar.g_range) {
						case 300000:
						case 600000:
						case 1500000:
						case 3000000:
						case 9000000:
						case 12000000:
						case 18000000:
							f=SzVar.g_range/30.0/1000/1000; df=SzVar.g_range/30.0/1000/1000;
						break;
						case 35000000: f=1.175; df=1.175; break;
						case 106000000: f=3.525; df=3.525; break;
						case 212000000: f=7.05; df=7.05; break;
					}
					for(i=0; i<30; i++) {
						parm[i]=f.ToString("0.000");
						f+=df;
						valm[i]=resultarray[i].ToString("0.0");
					}
					NumRes nr=new NumRes(txt.GetText(txt.LISTSTR),ref valf,ref parm,ref valm);
					nr.ShowDialog();
					nr=null;
				}
			}
		}
	
		/// <summary>
		/// Without GFast, r1 is 1 below 10 kHz and 0 otherwise. After the dialog closes, the labels
		/// are refreshed, a running measurement restarts with the new settings, and the result is
		/// cleared.
		/// </summary>
		private void fb3_Click(object sender, EventArgs e) {
			if(!@var.options.GFast) {
				int r1;
				if(SzVar.g_frequency<10000) r1=1; else r1=0;
				InputSetup inps = new InputSetup(r1);
				inps.ShowDialog();
				inps=null;
			} else {
				GInputSetup ginps = new GInputSetup();
				ginps.ShowDialog();
				ginps=null;
			}
			parameter_kiir();
			if(MeasRunning==true) StartMeas();
			ClearResult();
		}
		
		/// <summary>
		/// ImpSetup receives 2 below 10 kHz and 1 otherwise; the follow-up steps match fb3_Click.
		/// </summary>
		private void fb4_Click(object sender, EventArgs e) {
			int r;
			if(SzVar.g_frequency<10000) r=2; else r=1;
			ImpSetup imps = new ImpSetup(r);
			imps.ShowDialog();
			imps=null;
			parameter_kiir();
			if(MeasRunning==true) StartMeas();
			ClearResult();
		}
		
		/// <summary>
		/// Opens the frequency dialog in mode 0 or the range dialog in mode 1. The frequency dialog
		/// receives this form and the running flag.
		/// </summary>
		private void fb5_Click(object sender, EventArgs e) {
			if(SzVar.g_sm_mode==0) {
				FrequencySetup freqs = new FrequencySetup();
				freqs.szulo = this; freqs.meresfut=MeasRunning;
				freqs.ShowDialog();
				freqs = null;
				// Correction must come before parameter_kiir and StartMeas, so that both the
				// display and the command use the corrected impedance and bandwidth.
				par_freq_korrekcio();
				parameter_kiir();
				if(SzVar.g_bandwidth==21)	{ DL5A.Visible=true; DL5B.Visible=true; }
				else { DL5A.Visible=false; DL5B.Visible=false; }
				if(MeasRunning==true) StartMeas();
			} else {
				if(!@var.options.GFast) {
					FrangeSetup frs = new FrangeSetup(1);
					frs.ShowDialog();
					frs=null;
				} else {
					GFrangeSetup gfrs = new GFrangeSetup();
					gfrs.ShowDialog();
					gfrs=null;
				}
				par_range_korrekcio();
				parameter_kiir();
				Resultready=false;
				// A new range needs a new frame: the old graph is disposed, redrawn empty, and its
				// mouse handler attached again.
				DrawXYGraphBoxdispose(); drawboxrange();
				gresb.MouseDown += new MouseEventHandler(this.Cgresb_MouseDown);
				if(MeasRunning==true) StartMeas();
				DrawResultCursor();
			}
			ClearResult();
		}
			
		/// <summary>
		/// Toggles between single-frequency (0) and sweep (1) mode, swapping the button captions
		/// and the visible control sets. Entering sweep mode draws the empty graph and cursor;
		/// leaving it disposes the graph and removes the cursor. It does not stop a measurement
		/// itself; startstop_Click disables this button while one runs.
		/// </summary>
		private void fb6_Click(object sender, EventArgs e) {
			if(SzVar.g_sm_mode==0) {
				HeadMenu.Text=txt.GetText(txt.SEL_REC_MTTSSTR);
				SzVar.g_sm_mode=1;
				fb6.Text = txt.GetText(txt.EGY_FREQUSTR);
				fb5.Text = txt.GetText(txt.RANGESTR);
				fb2.Text = txt.GetText(txt.LISTSTR);
				fb2.Enabled=false; fb2.Visible=true;
			
				DL1B.Visible=false; DL2B.Visible=false;
				DL3B.Visible=false; DL4B.Visible=false;
				DL1A.Visible=false; DL2A.Visible=false;
				DL3A.Visible=false; DL4A.Visible=false;
				RL.Visible=false; DL5A.Visible=false; DL5B.Visible=false;
				ML1A.Visible=true; ML1B.Visible=true;
				ML2A.Visible=true; ML2B.Visible=true;
				
				scale.Visible=false; scindi.Visible=false;
				measstats.Visible=false; measstatm.Visible=true;
				
				Resultready=false;
				drawboxrange();
				gresb.MouseDown += new MouseEventHandler(this.Cgresb_MouseDown);
				ShowCursor();
			} else {
				HeadMenu.Text=txt.GetText(txt.SEL_REC_1FREQUENCYSTR);
				SzVar.g_sm_mode=0;
				fb6.Text = txt.GetText(txt.MTTSSTR);
				fb5.Text = txt.GetText(txt.FREQENCYSTR);
				fb2.Text = txt.GetText(txt.BANDWIDTHSTR);
				fb2.Enabled=true; fb2.Visible=true;
			
				ML1A.Visible=false; ML1B.Visible=false;
				ML2A.Visible=false; ML2B.Visible=false;
				
				DL1B.Visible=true; DL2B.Visible=true;
				DL3B.Visible=true; DL4B.Visible=true;
				DL1A.Visible=true; DL2A.Visible=true;
				DL3A.Visible=true; DL4A.Visible=true;
				RL.Visible=true; 
				if(SzVar.g_bandwidth==21)	{ DL5A.Visible=true; DL5B.Visible=true; }
				else { DL5A.Visible=false; DL5B.Visible=false; }
				
				scale.Visible=true;
				scindi.Visible=false;
				measstats.Visible=true; measstatm.Visible=false;
				
				DrawXYGraphBoxdispose(); DelCursor();
				
			}
			parameter_kiir();
			ClearResult();
		}
		
		/// <summary>
		/// Pulls impedance, input and bandwidth into combinations allowed for g_frequency. Below 10
		/// kHz the impedance is forced to 600 and input 2 reverts to 0; at higher frequencies, an
		/// impedance of 600 reverts to 100. Bandwidth is raised to each band's minimum, e.g. 20 MHz
		/// with 200 becomes 1740. At 106 MHz or more it is always 3100.
		/// </summary>
		public override void par_freq_korrekcio() {
			if(SzVar.g_frequency<10000) {
				SzVar.g_impedance=600;
				if(SzVar.g_input==2) SzVar.g_input=0;
			} else if(SzVar.g_impedance==600) SzVar.g_impedance=100;
			
			// Below 10 kHz only bandwidth codes 20 and 21 survive; anything larger becomes 20.
			if(SzVar.g_frequency<10000 && SzVar.g_bandwidth>21) SzVar.g_bandwidth=20;
			if(SzVar.g_frequency>=6000000  && SzVar.g_frequency<18000000 && SzVar.g_bandwidth<200) SzVar.g_bandwidth=200;
			if(SzVar.g_frequency>=18000000 && SzVar.g_frequency<35000000 && SzVar.g_bandwidth<1740) SzVar.g_bandwidth=1740;
			if(SzVar.g_frequency>=35000000 && SzVar.g_frequency<106000000 && SzVar.g_bandwidth<1950) SzVar.g_bandwidth=1950;
			if(SzVar.g_frequency>=106000000) SzVar.g_bandwidth=3100;
		}
		
		/// <summary>
		/// Applies the same impedance and input rule as par_freq_korrekcio, keyed on the 4000 range
		/// instead of a frequency below 10 kHz.
		/// </summary>
		private void par_range_korrekcio() {
			if(SzVar.g_range==4000) {
				SzVar.g_impedance=600;
				if(SzVar.g_input==2) SzVar.g_input=0;
			} else if(SzVar.g_impedance==600) SzVar.g_impedance=100;	
		}
		
		/// <summary>
		/// Copies the current settings into both label sets, so either mode shows current values
		/// after a switch, and resizes each label after its text changes. A g_input or g_bandwidth
		/// value outside the listed cases leaves that label's previous text.
		/// </summary>
		private void parameter_kiir() {
			switch (SzVar.g_input) {
				case 0:
					DL1B.Text = txt.GetText(txt.TERMINATEDSTR); SetLabelSize( DL1B );
					ML2B.Text = txt.GetText(txt.TERMINATEDSTR); SetLabelSize( ML2B );
				break;
				case 1:
					DL1B.Text = txt.GetText(txt.UNTERMINATEDSTR); SetLabelSize( DL1B );
					ML2B.Text = txt.GetText(txt.UNTERMINATEDSTR); SetLabelSize( ML2B );
				break;
				case 2:
					DL1B.Text = txt.GetText(txt.HIGH_IMP_PROBESTR); SetLabelSize( DL1B );
					ML2B.Text = txt.GetText(txt.HIGH_IMP_PROBESTR); SetLabelSize( ML2B );
				break;
			}
			
			DL2B.Text = SzVar.g_impedance.ToString("0 ")+txt.GetText(txt.OHMSTR); SetLabelSize( DL2B );
			ML1B.Text = SzVar.g_impedance.ToString("0 ")+txt.GetText(txt.OHMSTR); SetLabelSize( ML1B );
			DL3B.Text = (0.001*SzVar.g_frequency).ToString("0.000 ")+txt.GetText(txt.KHZSTR); SetLabelSize( DL3B );
			
			switch (SzVar.g_bandwidth) {
				case 20: DL4B.Text=txt.GetText(txt.FR20HZSTR); SetLabelSize( DL4B ); break;
				case 200: DL4B.Text=txt.GetText(txt.FR200HZSTR); SetLabelSize( DL4B ); break;
				case 1740: DL4B.Text=txt.GetText(txt.FR174KHZSTR); SetLabelSize( DL4B ); break;
				case 1950: DL4B.Text=txt.GetText(txt.FR195KHZSTR); SetLabelSize( DL4B ); break;
				case 3100: DL4B.Text=txt.GetText(txt.FR31KHZSTR); SetLabelSize( DL4B ); break;
				case 21: DL4B.Text=txt.GetText(txt.BW20HZAFCSTR); SetLabelSize( DL4B ); break;
			}
		}
		
		/// <summary>
		/// Builds and sends a level command from SzVar. sn is incremented first so RespondToMessage
		/// can ignore replies to earlier commands. Frequencies and steps are sent as twice their Hz
		/// value: a single frequency of 1000000 Hz goes out as 2000000, and the 4000 range starts
		/// at 400 (200 Hz) in steps of 200 (100 Hz).
		/// </summary>
		public override void StartMeas() {
			LevelCmd.sn++;
			LevelCmd.meas=2; //Level Measurement
			// Without GFast, inputs 2 and 1 replace the impedance with fixed values; only input 0
			// sends g_impedance.
			if(!@var.options.GFast) {
				if(SzVar.g_input==2) LevelCmd.imped=150; //Neurtálisnál minden impedanciára 150 Ohm bemeneti imp.
				else if(SzVar.g_input==1) LevelCmd.imped=4000;
				else LevelCmd.imped=(short)SzVar.g_impedance;
			} else {
				if(SzVar.g_input==2) LevelCmd.imped=100; //Neurtálisnál minden impedanciára 100 Ohm bemeneti imp.
				else LevelCmd.imped=(short)SzVar.g_impedance;
			}
			LevelCmd.level=0;
			if(SzVar.g_sm_mode==0) {
				//1freq mode
				LevelCmd.freq=SzVar.g_frequency*2;
				// AFC bandwidth code 21 sends step -40. Other codes send twice the bandwidth, e.g.
				// 3100 becomes 6200.
				if(SzVar.g_bandwidth==21) LevelCmd.step=-40;
				else LevelCmd.step=SzVar.g_bandwidth*2;
				LevelCmd.num=1;
				LevelCmd.smode=0;
			} else {
				//Freq-Level mode
				switch (SzVar.g_range) {
					case 4000:
						LevelCmd.freq=400;
						LevelCmd.step=200;
						LevelCmd.num=35;
						LevelCmd.smode=35;
					break;
					case 300000:
					case 600000:
					case 1500000:
					case 3000000:
					case 9000000:
					case 12000000:
					case 18000000:
						// Start and step are both 2·range/30, e.g. 9000000 gives 600000, i.e. 300
						// kHz, which matches the 0.3 MHz points that MakeDoc and fb2_Click list.
						LevelCmd.freq=SzVar.g_range*2/30;
						LevelCmd.step=SzVar.g_range*2/30;
						LevelCmd.num=30;
						LevelCmd.smode=30;
					break;
					case 35000000:
						// 2350000 is twice 1.175 MHz; the two larger ranges likewise send twice
						// 3.525 and twice 7.05 MHz.
						LevelCmd.freq=2350000;
						LevelCmd.step=2350000;
						LevelCmd.num=30;
						LevelCmd.smode=30;
					break;
					case 106000000:
						LevelCmd.freq=7050000;
						LevelCmd.step=7050000;
						LevelCmd.num=30;
						LevelCmd.smode=30;
					break;
					case 212000000:
						LevelCmd.freq=14100000;
						LevelCmd.step=14100000;
						LevelCmd.num=30;
						LevelCmd.smode=30;
					break;
				}
			}
			LevelCmd.rep=300;
			LevelCmd.rxgain=-1;
			LevelCmd.txfreq=0;
			LevelCmd.tximped=0;
			SendMeasCmd(LevelCmd);
		}
		
		/// <summary>
		/// Starting clears the previous result before StartMeas, turns the button red, and disables
		/// the mode button so the mode cannot change mid-measurement. Stopping reverses these
		/// steps.
		/// </summary>
		protected override void startstop_Click(object sender, EventArgs e) {
			if(MeasRunning==true ) {
				//Stop
				MeasCmd.cmd=1;
				SendMeasCmd(MeasCmd);
				startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
				MeasRunning=false;
				measstats.Text = txt.GetText(txt.START_WITHSTSPSTR); SetLabelSize( measstats );
				measstatm.Text = txt.GetText(txt.START_WITHSTSPSTR); SetLabelSize( measstatm );
				fb6.Enabled=true;
			} else {
				//Start
				ClearResult();
				startstopButton.BackColor=Const.REDBUTTONCOLOR;
				MeasRunning=true;
				StartMeas();
				measstats.Text = txt.GetText(txt.MEASPROGRESSSTR); SetLabelSize( measstats );
				measstatm.Text = txt.GetText(txt.MEASPROGRESSSTR); SetLabelSize( measstatm );
				fb6.Enabled=false;
			}
		}
		
		//Alapszint visszaállítás
		private void ClearResult() {
			// Resets the display. In mode 0 the level and AFC texts return to their placeholders
			// and the marker is hidden; in mode 1 the graph is rebuilt empty. In both modes the
			// result is marked invalid and unsaved, and saving stays disabled until a new reply is
			// accepted.
			if (SzVar.g_sm_mode==0) {
				RL.Text = txt.GetText(txt.DBMSTR); SetLabelSize( RL );
				DL5B.Text = "? "+txt.GetText(txt.HZSTR); SetLabelSize( DL5B );
				scindi.Visible=false;
			} else {
				DrawXYGraphBoxdispose();
				drawboxrange();
				gresb.MouseDown += new MouseEventHandler(this.Cgresb_MouseDown);
				Resultready=false;
				DrawResultCursor();
			}
			// In sweep mode the list button waits for a new result; RespondToMessage enables it
			// again.
			if( SzVar.g_sm_mode==1 ) fb2.Enabled=false;
			ValidRes=false; ResultNotSaved=true;
			saveButton.Enabled=false;
		}
		
		/// <summary>
		/// Converts raw levels to dBm and displays them. Raw values are hundredths of a dB. The
		/// code adds 10·log10(600/impedance), plus 15 more for input 2. Example: raw -2500 at 100 Ω
		/// gives -25 + 7.78 = -17.2 dBm. When MRD is not 0, the arrays already hold the stored
		/// values and LRes is not read.
		/// </summary>
		private void ViewResult() {
			if (SzVar.g_sm_mode==0) {
				if(MRD==0) {
					// dBi/100
					sresarray[0]=LRes.Res.data[0];
					sresarray[1]=LRes.Res.data[1];
				}
				
				double i=sresarray[0]/100.0;
				double i1=i+10.0*Math.Log10(600.0/SzVar.g_impedance);
				if(SzVar.g_input==2) i1+=15;
				RL.Text = i1.ToString("0.0 ")+txt.GetText(txt.DBMSTR); SetLabelSize( RL );
				resultarray[0]=i1;
				
				// Clamping affects only the marker; RL and resultarray keep the unclamped value.
				if(i1>10) i1=10;   //max 10 dBm
				if(i1<-100) i1=-100; //min -100 dBm
				int x1 = (int)(i1*5.5+582+0.5);
				// The marker bitmap is placed 8 px left of the computed x.
				scindi.Location = new System.Drawing.Point(x1-8,160);
				scindi.Visible=true;
				if (SzVar.g_bandwidth==21)	{
					int afc=sresarray[1];
					if(afc==System.Int16.MinValue) DL5B.Text = "? "+txt.GetText(txt.HZSTR);
					else {
						// The AFC value is halved before display, as in MakeDoc.
						afc/=2;
						DL5B.Text = afc.ToString("0 ")+txt.GetText(txt.HZSTR);
					}
					SetLabelSize( DL5B );
				}
			} else {
				short br;
				if(SzVar.g_range==4000) br=35; else br=30;
				for(short i=0; i<br; i++) {
					double tcalvan2;
					if(MRD==0) {
						double atcsc=LRes.Res.data[i]/100.0;
						tcalvan2=atcsc+10.0*Math.Log10(600.0/SzVar.g_impedance);
						if(SzVar.g_input==2) tcalvan2+=15;
						resultarray[i]=tcalvan2;
					} else tcalvan2=resultarray[i];
					// Graph values are clamped to -100..0 dBm in cresultarray, while resultarray
					// keeps the unclamped level for lists and documents.
					if(tcalvan2>0) tcalvan2=0; //max 0dBm
					if(tcalvan2<-100) tcalvan2=-100; // min -100 dBm
					cresultarray[i]=tcalvan2;
				}
				
				short step=(short)(600/br);
				int g=SzVar.g_range;
				// Each point fills a block of samples: 35 × 17 = 595 for the 4000 range, and 30 ×
				// 20 = 600 otherwise.
				if(g==4000) { br=35; step=17; } else { br=30; step=20; }
				short[] dr = new short[600];
				// Each sample value is 2·|dBm| + 20, rounded; e.g. -50 dBm gives 120, and the
				// clamped range maps to 20..220.
				for(short i=0; i<br; i++)
					for(short j=0; j<step; j++) dr[i*step+j]=(short)(2.0*Math.Abs(cresultarray[i])+20+0.5);
				if(br==30) DrawGraph(dr,Const.GRAPHRESULTPEN,true,0,599);
				else DrawGraph(dr,Const.GRAPHRESULTPEN,true,0,594);
				Resultready=true;
				DrawResultCursor();
			}
		}
		
		/// <summary>
		/// Drains every pending reply until GetMeasRes returns 0. Replies that arrive while no
		/// measurement is running are read and dropped. Only type 8 replies whose sn matches the
		/// last LevelCmd are shown, so a reply to a command sent before a settings change never
		/// reaches the display.
		/// </summary>
		public override void RespondToMessage(int x, int y) {
			while(true) {
				int res=GetMeasRes(ref measresbuf);
				if(res==0) break;
				if(MeasRunning==true) {
					
					LRes.Res=ReadStruct<LevelRes.levelresstruct>(measresbuf);
					if(LRes.Res.res==8) {
						//Mérési eredmény ha megegyezik az elküldött sorszámmal
						if(LevelCmd.sn==LRes.Res.sn) {
							ViewResult();
	
							// Accepting a result enables saving, and in sweep mode also the list
							// button.
							ValidRes=true; ResultNotSaved=true;
							saveButton.Enabled=true;
							if(SzVar.g_sm_mode==1) fb2.Enabled=true;
						}
					}
				}
			}
		}
	
		/// <summary>
		/// Stops any running measurement and restores the idle button and status texts before SRB
		/// writes the file. With MeasRunning false, RespondToMessage drops any later reply, so the
		/// values being saved stay as they are.
		/// </summary>
		protected override bool SaveResultBin(string filenev) {
			MeasCmd.cmd=1;
			SendMeasCmd(MeasCmd);
			startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
			MeasRunning=false;
			
			measstats.Text = txt.GetText(txt.START_WITHSTSPSTR); SetLabelSize( measstats );
			measstatm.Text = txt.GetText(txt.START_WITHSTSPSTR); SetLabelSize( measstatm );
			fb6.Enabled=true;
			SRB(filenev);
			return true;
		}
		
	}
}
