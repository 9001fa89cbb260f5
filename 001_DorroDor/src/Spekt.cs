/*
 * Runs a spectrum-analyser screen on top of the level measurement form, either live or by
 * replaying a saved result. The constructor writes default sweep settings into SzVar, loads setup
 * 156, and reads var.dir_type to decide the MRD state: live measurement (0), viewing a loaded .res
 * result (1), or building a printable document from one (2). drawboxrange turns the selected range
 * into a frequency grid (sfrmin, sstep, snum, s23) and draws an empty graph. StartMeas sends that
 * grid in LevelCmd, RespondToMessage accepts each matching finished sweep, and ViewResult folds
 * the sweep into resultarray according to the spectrum mode, finds the maximum and plots the
 * curve. The fb1–fb6 buttons act as gain, mode and zoom while a measurement runs, and as
 * reference, list, input, impedance, range and scale while it is stopped.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.WindowsCE.Forms;


namespace DorroDor
{
	/// <summary>
	/// Spectrum analyser form sharing sfrmin, sstep, snum, s23, resultarray, resultarraytpl and the
	/// cursor state with LevelMeasForm, plus global settings in SzVar.
	/// </summary>
	internal class Spekt : DorroDor.LevelMeasForm
	{
		/// <summary>
		/// Each "A" label is a caption and the matching "B"/"C" label holds its value;
		/// parameter_kiir fills the setting values, and ViewResult writes the frequency and level
		/// of the maximum into ML3B and ML3C.
		/// </summary>
		private System.Windows.Forms.Label ML1A;
		private System.Windows.Forms.Label ML1B;
		private System.Windows.Forms.Label ML2A;
		private System.Windows.Forms.Label ML2B;
		private System.Windows.Forms.Label ML3A;
		private System.Windows.Forms.Label ML3B;
		private System.Windows.Forms.Label ML3C;
		private System.Windows.Forms.Label ML4A;
		private System.Windows.Forms.Label ML4B;
		private System.Windows.Forms.Label ML5A;
		private System.Windows.Forms.Label ML5B;
		private System.Windows.Forms.Label ML6A;
		private System.Windows.Forms.Label ML6B;
		/// <summary>
		/// Status line that shows the start prompt when stopped and the in-progress text while
		/// measuring; it is hidden when a stored result is replayed.
		/// </summary>
		private System.Windows.Forms.Label measstatm;
		/// <summary>
		/// Unit caption that drawboxrange shows only for the dBm/Hz scale.
		/// </summary>
		private System.Windows.Forms.Label skala;
		/// <summary>
		/// Latest sweep received by RespondToMessage; data holds levels in hundredths of a dB, and
		/// -20000 (that is, -200.00) is written into the first 501 entries whenever the result is
		/// discarded.
		/// </summary>
		protected DorroDor.LevelRes LRes = new DorroDor.LevelRes();
		
		/// <summary>
		/// Number of sweeps summed so far in average mode; StartMeas sets it back to 0.
		/// </summary>
		int tac;
		/// <summary>
		/// Full frequency span of the current range, recorded by drawboxrange mode 0; fb5 zoom
		/// keeps the zoomed window inside these limits.
		/// </summary>
		int rangedefminf, rangedefmaxf;
		/// <summary>
		/// Shared short loop counter used by several handlers to clear LRes.Res.data.
		/// </summary>
		short i;
		
		/// <summary>
		/// Running per-point sum of sweeps used by average mode (spektmode 2).
		/// </summary>
		double[] tarray = new double[600];
		/// <summary>
		/// starray1 to starray10 hold the last ten sweeps for sliding average mode, with starray1
		/// the newest. StartMeas fills them with -160, so the first outputs average in those
		/// values: a first sweep at -50 gives (-50 + 9 * -160) / 10 = -149.
		/// </summary>
		double[] starray1 = new double[600];
		double[] starray2 = new double[600];
		double[] starray3 = new double[600];
		double[] starray4 = new double[600];
		double[] starray5 = new double[600];
		double[] starray6 = new double[600];
		double[] starray7 = new double[600];
		double[] starray8 = new double[600];
		double[] starray9 = new double[600];
		double[] starray10 = new double[600];
		
		public Spekt() : base()
		{
			this.Name = "spekt";
			
			// 156 identifies this measurement; the same number is passed to LoadSetup and
			// SaveSetupP.
			var.measid = 156;

			// Defaults for impedance, input, gain (-1 shows as auto), scale (dBm) and spectrum
			// mode are written before LoadSetup(156) runs.
			SzVar.g_impedance = 100;
			SzVar.g_input = 0;
			SzVar.g_bandwidth = 20;
			SzVar.g_frequency = 100000;
			SzVar.g_sm_mode = 0;
			SzVar.g_range = 35000000;
			SzVar.g_scale = 0;
			SzVar.g_spektmode = 0;
			SzVar.g_sgain = -1;

			
			LoadSetup(156);
			
			this.ValidRes=false;
			this.ResultNotSaved=true;
			
			// MRD stays 0 (live) unless a stored result file loads successfully, so a failed load
			// still opens a usable live screen.
			MRD=0;
			
			#region="Filebetolto"
			
			switch (var.dir_type)
			{
			case 1:
			{
				MRD=0;
                // In live mode the reference-curve mode starts off, so no second curve or
                // reference column is produced.
                SzVar.g_spekttplmode = 0;
			}
	          break;
	          
			case 0:
			{
				// dir_type 0 replays a stored result for viewing (MRD 1), while dir_type 2 replays
				// it to build a document (MRD 2).
				if (loadResBin(var.dir_filename+".res"))	MRD=1;
				}
	        break;
	          
			case 2:
			{
				if (loadResBin(var.dir_filename+".res"))	MRD=2;				
			}
	          break;
	          
			}
			#endregion
			
			if (MRD==0)
			{
				// Save stays disabled until RespondToMessage accepts a complete sweep; replay
				// modes hide the measuring buttons entirely.
				this.saveButton.Enabled=false;
				this.saveButton.Visible=true;
				this.startstopButton.Enabled=true;
				this.startstopButton.Visible=true;
			}
			else
			{
				this.saveButton.Enabled=false;
				this.saveButton.Visible=false;
				this.startstopButton.Enabled=false;
				this.startstopButton.Visible=false;
			}
			
			this.HeadMenu.Text=txt.GetText(txt.SPECTRUMANALYSERSTR);
			// Marks the live sweep buffer as empty; after ViewResult divides by 100 these entries
			// read as -200 dB.
			for(i=0;i<501;i++) this.LRes.Res.data[i]= -20000 ;
			// Resultready decides whether ViewResult searches for and displays the maximum; a
			// loaded result counts as ready at once.
			if (MRD==0) Resultready = false; else Resultready=true;
			
			InitCursor(1);
			
			this.ML1A = CreateLabel1("ml1a", 14, txt.GetText(txt.IMPEDANCESTR)+" : ", 0, 10, 364);
			this.ML1B = CreateLabel1("ml1b", 14, " ", 0, 126, 364);
			
			this.ML2A = CreateLabel1("ml2a", 14, txt.GetText(txt.INPUTSTR)+" : ", 2, 455, 364);
			this.ML2B = CreateLabel1("ml2b", 14, " ", 0, 455, 364);

			this.ML3A = CreateLabel1("ml3a", 14, txt.GetText(txt.MAXSTR)+" : ", 0, 10, 344);
			this.ML3B = CreateLabel1("ml3b", 14, " ", 0, 72, 344);
			this.ML3C = CreateLabel1("ml3c", 14, " ", 0, 180, 344);

			this.ML4A = CreateLabel1("ml4a", 14, txt.GetText(txt.MODESTR)+" : ", 0, 10, 384);
			this.ML4B = CreateLabel1("ml4b", 14, " ", 0, 76, 384);
			this.ML5A = CreateLabel1("ml5a", 14, txt.GetText(txt.RESOLUTIONSTR)+" : ", 2, 455, 384);
			this.ML5B = CreateLabel1("ml5b", 14, " ", 0, 455, 384);
			this.ML6A = CreateLabel1("ml6a", 14, txt.GetText(txt.GAINSTR)+" : ", 2, 275, 384);
			this.ML6B = CreateLabel1("ml6b", 14, " ", 0, 275, 384);
			this.measstatm = CreateLabel("msa", 14, txt.START_WITHSTSPSTR, 1, 334, 416);
			this.skala = CreateLabel1("skala", 14, txt.GetText(txt.DBMSTR)+"/"+txt.GetText(txt.HZSTR), 1, 37, 49);
			
			this.ML1A.Visible=true;this.ML1B.Visible=true;
			this.ML2A.Visible=true;this.ML2B.Visible=true;
			this.ML3A.Visible=true;this.ML3B.Visible=true;this.ML3C.Visible=true;this.ML4A.Visible=true;this.ML4B.Visible=true;this.ML5A.Visible=true;this.ML5B.Visible=true;
			this.ML6A.Visible = true;
			this.ML6B.Visible = true;
			this.skala.Visible = false;
			
			this.fb1.Click += new System.EventHandler(this.fb1_Click);
			this.fb1.Text=txt.GetText(txt.REFERENCESTR);
			this.fb2.Click += new System.EventHandler(this.fb2_Click);
			this.fb2.Text=txt.GetText(txt.LISTSTR);
			this.fb3.Click += new System.EventHandler(this.fb3_Click);
			this.fb3.Text=txt.GetText(txt.INPUTSTR);
			this.fb5.Click += new System.EventHandler(this.fb5_Click);
			this.fb5.Text=txt.GetText(txt.RANGESTR);
			this.fb4.Click += new System.EventHandler(this.fb4_Click);
			this.fb6.Click += new System.EventHandler(this.fb6_Click);
			this.fb6.Text = txt.GetText(txt.SCALESTR);
			
			if (MRD==0)
			{
				this.fb1.Enabled=true;
				this.fb2.Enabled=false;
				this.fb3.Enabled=true;
				// With the GFast option the impedance button is blanked and disabled in live mode.
				if (var.options.GFast==false)
				{
					this.fb4.Text=txt.GetText(txt.IMPEDANCESTR);this.fb4.Enabled=true;
				}
				else
				{
					this.fb4.Text="";this.fb4.Enabled=false;
				}
				this.fb5.Enabled=true;
				this.fb6.Visible = true;
				this.measstatm.Visible=true;

			}
			else
			{
				// In replay modes every button that would change settings or start a measurement
				// is disabled, leaving only the list and scale buttons.
				this.fb1.Enabled=false;
				this.fb2.Visible=true;
				this.fb3.Enabled=false;
				this.fb4.Text="";this.fb4.Enabled=false;
				this.fb5.Enabled=false;
				this.fb6.Visible = true;	
				this.measstatm.Visible=false;
			}
			
			
			#region="Tartomany"
			
			// Mode 0 derives the grid from g_range; a loaded result then overrides sfrmin and
			// sstep with the values SaveResultBin stored in sresarray and redraws with mode 1, so
			// the stored grid is kept rather than recomputed.
			drawboxrange(0);
			
			if (MRD!=0)
			{
				sfrmin = (int)sresarray[0];
				sstep = (int)sresarray[1];
			
				parameter_kiir();
				DrawXYGraphBoxdispose();
				drawboxrange(1);
				MeasForm.gresb.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
			
				DrawResultCursor();
			}
			MeasForm.gresb.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
		
			ShowCursor();
			parameter_kiir();
			
			
			
			#endregion
			
			// Registers the message window handle; measurement results then arrive through
			// RespondToMessage.
			InitLevelCmd(this.MsgWin.Hwnd);

			// Replayed results are plotted immediately, and in document mode the document tables
			// are built from them straight away.
			if ((MRD==1)||(MRD==2)) ViewResult();
			if (MRD==2)
			{
				MakeDoc();
			}
		}
		
		/// <summary>
		/// Builds var.document for printing and CSV export. The SetupStr rows 0 to 7 hold caption
		/// and value pairs; ResultStr has a marker in row 0, headers in row 1 and data from row 2,
		/// while CsvResultStr has headers in row 0 and data from row 1. Unknown setting codes leave
		/// the value cell empty.
		/// </summary>
		private void MakeDoc()
		{
			double irszam;
			short i;
			
			var.document.SetupStr=new string[20,5];
			var.document.SetupAlign=0;
			var.document.SetupBorderVisible=false;
			var.document.SetupPageNew=false;
			
			var.document.CsvResultStr=new string[600,6];
			var.document.ResultStr=new string[600,5];
			var.document.ResultAlign=0;
			var.document.ResultPageNew=false;
			var.document.ResultBorderVisible=false;
			var.document.PrintCable = false;
			
			var.document.SetupStr[0,0]=txt.GetText(txt.SPECTRUMANALYSERSTR);
			var.document.SetupStr[1,0]=txt.GetText(txt.INPUTSTR);
			switch (SzVar.g_input)
			{
			case 0:
				var.document.SetupStr[1,1]=txt.GetText(txt.TERMINATEDSTR);
				break;
			case 1:
				var.document.SetupStr[1,1]=txt.GetText(txt.UNTERMINATEDSTR);
				break;
			case 2:
				var.document.SetupStr[1,1]=txt.GetText(txt.HIGH_IMP_PROBESTR);
				break;
			}
			var.document.SetupStr[2,0]=txt.GetText(txt.IMPEDANCESTR);
			var.document.SetupStr[2,1]=SzVar.g_impedance.ToString("0 ")+txt.GetText(txt.OHMSTR);
			var.document.SetupStr[3,0]=txt.GetText(txt.RANGESTR);
			switch (SzVar.g_range)
			{
			case 300:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR300HZSTR);
				break;
			case 4000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR4KHZSTR);
				break;
			case 9000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR9KHZSTR);
				break;
			case 20000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR20KHZSTR);
				break;
			case 300000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR03MHZSTR);
				break;
			case 600000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR06MHZSTR);
				break;
			case 1500000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR1E5MHZSTR);
				break;
			case 3000000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR3MHZSTR);
				break;
			case 9000000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR9MHZSTR);
				break;
			case 12000000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR12MHZSTR);
				break;
			case 18000000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR18MHZSTR);
				break;
			case 35000000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR35MHZSTR);
				break;
			case 106000000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR106MHZSTR);
				break;
			case 212000000:
				var.document.SetupStr[3,1]=txt.GetText(txt.FR212MHZSTR);
				break;
			}


            var.document.SetupStr[4, 0] = txt.GetText(txt.SCALESTR);
            if (SzVar.g_scale == 0)
                var.document.SetupStr[4, 1] = txt.GetText(txt.DBMSTR);
            else
                var.document.SetupStr[4, 1] = txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.HZSTR);
			
			var.document.SetupStr[5,0]=txt.GetText(txt.GAINSTR);
			switch (SzVar.g_sgain )
			{
				case -1:
					var.document.SetupStr[5,1]= txt.GetText(txt.AUTOSTR);break;
				case 0:
					var.document.SetupStr[5,1]= txt.GetText(txt.DB0STR);break;
				case 10:
					var.document.SetupStr[5,1]= txt.GetText(txt.DB10STR);break;
				case 20:
					var.document.SetupStr[5,1]= txt.GetText(txt.DB20STR);break;
				case 12:
					var.document.SetupStr[5,1]= txt.GetText(txt.DB12STR);break;
				case 30:
					var.document.SetupStr[5,1]= txt.GetText(txt.DB30STR);break;
				case 40:
					var.document.SetupStr[5,1]= txt.GetText(txt.DB40STR);break;
				case 24:
					var.document.SetupStr[5,1]= txt.GetText(txt.DB24STR);break;
				case 36:
					var.document.SetupStr[5,1]= txt.GetText(txt.DB36STR);break;
			}
			
			var.document.SetupStr[6,0]=txt.GetText(txt.MODESTR);
			switch (SzVar.g_spektmode)
			{
				case 0:
					var.document.SetupStr[6,1]=txt.GetText(txt.NORMALSTR);
					break;
				case 1:
					var.document.SetupStr[6,1]=txt.GetText(txt.PEAKSTR);
					break;
				case 2:
					var.document.SetupStr[6,1]=txt.GetText(txt.AVERAGESTR);
					break;
				case 3:
					var.document.SetupStr[6,1]=txt.GetText(txt.SLIPPINAVGSTR);
					break;
			}
			
			var.document.SetupStr[7,0]=txt.GetText(txt.RESOLUTIONSTR);
			// Above 20 kHz the resolution is shown in kHz using integer division, so a step of 500
			// would print as "0 kHz"; that is why it is written out as "0.5" instead. For example,
			// a step of 250000 gives "250 kHz".
			if (SzVar.g_range>20000)
			{
                                
				if (sstep==500) var.document.SetupStr[7,1]="0.5 "+txt.GetText(txt.KHZSTR);
				else var.document.SetupStr[7,1]=(sstep/1000).ToString("0 ")+txt.GetText(txt.KHZSTR);
			}
			else
			{
				
				var.document.SetupStr[7, 1] = sstep.ToString("0 ") + txt.GetText(txt.HZSTR);
			}
			
			var.document.ResultStr[0,0]="<<<1";
			if (SzVar.g_range>20000)
			{
				var.document.ResultStr[1,0]=txt.GetText(txt.FREQENCYSTR)+" ("+txt.GetText(txt.MHZSTR)+")";
				var.document.CsvResultStr[0, 0] = txt.GetText(txt.FREQENCYSTR) + " (" + txt.GetText(txt.MHZSTR) + ")";
			}
			else
			{
				var.document.ResultStr[1,0]=txt.GetText(txt.FREQENCYSTR)+" ("+txt.GetText(txt.KHZSTR)+")";
				var.document.CsvResultStr[0, 0] = txt.GetText(txt.FREQENCYSTR) + " (" + txt.GetText(txt.KHZSTR) + ")";
			}

            if (SzVar.g_scale == 0)
            {
                var.document.ResultStr[1, 1] = txt.GetText(txt.LEVELSTR) + " (" + txt.GetText(txt.DBMSTR) + ")";
                var.document.CsvResultStr[0, 1] = txt.GetText(txt.LEVELSTR) + " (" + txt.GetText(txt.DBMSTR) + ")";
            }
            else
            {
                var.document.ResultStr[1, 1] = txt.GetText(txt.LEVELSTR) + " (" + txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.HZSTR) + ")";
                var.document.CsvResultStr[0, 1] = txt.GetText(txt.LEVELSTR) + " (" + txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.HZSTR) + ")";
            }
			
                      
			// The reference column is added only when a reference curve is active (g_spekttplmode
			// is not 0).
			if (SzVar.g_spekttplmode!=0) 
            {
                if (SzVar.g_scale == 0)
                {
                    var.document.ResultStr[1, 2] = txt.GetText(txt.REFERENCE_LEVELSTR) + " (" + txt.GetText(txt.DBMSTR) + ")";
                    var.document.CsvResultStr[0, 2] = txt.GetText(txt.REFERENCE_LEVELSTR) + " (" + txt.GetText(txt.DBMSTR) + ")";
                }
                else
                {
                    var.document.ResultStr[1, 2] = txt.GetText(txt.REFERENCE_LEVELSTR) + " (" + txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.HZSTR) + ")";
                    var.document.CsvResultStr[0, 2] = txt.GetText(txt.REFERENCE_LEVELSTR) + " (" + txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.HZSTR) + ")";
                }
            }
			
			// Point i is at sfrmin + i * sstep and is printed in MHz above 20 kHz, otherwise in
			// kHz. For example, on the 35 MHz range the first rows read 0.1000 and 0.2000.
			irszam=sfrmin;
			for (i=0;i<snum;i++)
			{
				if (SzVar.g_range>20000)
			    {
			    	var.document.ResultStr[i+2,0]=(irszam/1000000).ToString("0.0000");
                    var.document.CsvResultStr[i + 1, 0] = (irszam / 1000000).ToString("0.0000");
			    }
			    else
			    {
			    	var.document.ResultStr[i+2,0]=(irszam/1000).ToString("0.0000 ");
	                var.document.CsvResultStr[i+1,0] = (irszam/1000).ToString("0.0000");
			    }
				irszam+=(int)sstep;
                if (SzVar.g_scale == 0)
                {
                    var.document.ResultStr[i + 2, 1] = resultarray[i].ToString("0.0 ");
                    var.document.CsvResultStr[i + 1, 1] = resultarray[i].ToString("0.0");
                }
                else
                {
                    // The dBm/Hz scale normalises each level to a 1 Hz bandwidth by subtracting 10
                    // * log10(step). For example, with a step of 100000 Hz, -30 dBm becomes -30 -
                    // 50 = -80 dBm/Hz.
                    var.document.ResultStr[i + 2, 1] = (resultarray[i] - 10 * Math.Log10(sstep)).ToString("0.0 ");
                    var.document.CsvResultStr[i + 1, 1] = (resultarray[i] - 10 * Math.Log10(sstep)).ToString("0.0");
                }
                if (SzVar.g_spekttplmode != 0)
                {
                    if (SzVar.g_scale == 0)
                    {
                        var.document.ResultStr[i + 2, 2] = resultarraytpl[i].ToString("0.0 ");
                        var.document.CsvResultStr[i + 1, 2] = resultarraytpl[i].ToString("0.0");
                    }
                    else
                    {
                        var.document.ResultStr[i + 2, 2] = (resultarraytpl[i] - 10 * Math.Log10(sstep)).ToString("0.0 ");
                        var.document.CsvResultStr[i + 1, 2] = (resultarraytpl[i] - 10 * Math.Log10(sstep)).ToString("0.0");
                    }
                }
			}
			
			// The document is passed on to docprscreen, and the form then runs its own escape
			// handler.
			docprscreen();
			esc_Click(null,null);
		}
						
		/// <summary>
		/// Draws an empty graph for the current grid. Mode 0 first recomputes the grid from g_range
		/// and resets the cursor, while mode 1 keeps sfrmin, sstep and snum as they are (after a
		/// zoom or a loaded result).
		/// </summary>
		private void drawboxrange(int mode)
		{
			short [] tmpCursor = new short[600];
            int i;
            int height;
            int ymin;
            string str;
			
			// The dBm scale passes -120 and 0 to DrawXYGraphBox, and the dBm/Hz scale passes -140
			// and -20 and shows the skala caption.
			if (SzVar.g_scale == 0)
			{
				height = 0;
				ymin = -120;
				str = txt.GetText(txt.DBMSTR);
				this.skala.Visible = false;
			}
			else
			{
				height =- 20;
				ymin = -140;
				str = "";
				this.skala.Visible = true;
			}
			
            // A curve of -1000 at all 600 columns is drawn to blank out any previous trace.
            for (i = 0; i < 600; i++)
            {
				tmpCursor[i] = -1000 ;
            }

			if (mode==0)
			{
				// s23 is the number of screen columns per point, 600 / snum. For example, 196
				// points give 600 / 196 = 3.0612, and 353 points give 1.6997, so every range fills
				// the 600-column graph.
				switch (SzVar.g_range)
				{
					case 300:
						C_num=300;	
						Cl=20;

						sfrmin=10    ;	
						sstep=1;
						snum=300;	
						s23=2;
						break;
					case 4000:
						C_num=196;	
						Cl=20;

						sfrmin=100    ;	
						sstep=20;
						snum=196;	
						s23=3.0612 ;
						break;
					case 20000:
						C_num=200;	
						Cl=20;

						sfrmin=100    ;	
						sstep=100;
						snum=200;	
						s23=3;
						break;
					case 300000:
					case 600000:
					case 1500000:
					case 3000000:
					case 9000000:
					case 12000000:
					case 18000000:
					case 30000000:
						C_num=300;	
						Cl=20;

						// For these ranges the start and the step are both range / 300. For
						// example, 3 MHz gives a step of 10 kHz and 300 points from 10 kHz to 3
						// MHz.
						sfrmin=SzVar.g_range/300    ;	
						sstep=SzVar.g_range/300;
						snum=300;	
						s23=2;
						break;
					case 35000000:
						C_num=353;	
						Cl=20;

						sfrmin=100000    ;	
						sstep=100000;
						snum=353;	
						s23=1.6997;
						break;
					case 106000000:
						C_num=424;	
						Cl=20;

						sfrmin=250000    ;	
						sstep=250000;
						snum=424;	
						s23=1.4151 ;
						break;
					case 212000000:
						C_num=424;	
						Cl=20;

						sfrmin=500000    ;	
						sstep=500000;
						snum=424;	
						s23=1.4151;
						break;
				}
				rangedefminf=sfrmin;
				// Frequency of the last point. For example, on the 35 MHz range this is 100000 +
				// 100000 * 352 = 35.3 MHz.
				rangedefmaxf=sfrmin+sstep*(snum-1);
			}
			if (SzVar.g_range<=20000)
			{
				DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.KHZSTR), str, sfrmin, sfrmin+sstep*(snum-1), ymin, height, 7, 0, 0);
			}
			else
			{
				// Above 20 kHz the axis limits are divided by 1000 before they are passed to
				// DrawXYGraphBox.
				DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MHZSTR), str, (int)sfrmin/1000, (int)(sfrmin+sstep*(snum-1))/1000, ymin, height, 7, 0, 0);
			}
			DrawGraph(tmpCursor, DorroDor.Const.GRAPHRESULTPEN, true, 0, 599);
			
			if (mode==0) 
			{						
				CPos=0;
			}
		}
		
		
		/// <summary>
		/// Settings are saved only in live mode (dir_type 1), not while replaying a stored result.
		/// </summary>
		protected override void SaveSetup()
		{
			if (var.dir_type == 1)
			{
				SaveSetupP(156);
			}
		}
		
		/// <summary>
		/// Opens the automatic test menu (the GFast variant when that option is set). Its outcome
		/// in AutoTestData.spectrcalc_ready then selects the reference-curve mode: 1 keeps the
		/// reference data as provided, and 2 loads a stored result as the reference. Any other
		/// value leaves the screen unchanged.
		/// </summary>
		private void fb1_Click(object sender, System.EventArgs e)
		{
			if (var.options.GFast == false)
			{
				AutoSingleEndMenu afm=new AutoSingleEndMenu(true);
				afm.ShowDialog();
				afm=null;
			}
			else
			{
				GFastAutoMasterMenu afm=new GFastAutoMasterMenu(true);
				afm.ShowDialog();
				afm=null;
			}
	
			var.measid = 156;
			switch (AutoTestData.spectrcalc_ready)
			{
				case 1 :
				{
					for(i=0;i<501;i++) this.LRes.Res.data[i]= -20000 ;
					SzVar.g_spekttplmode = 1;

					// While a reference is active, impedance and range are locked so the new
					// measurement stays comparable with it; the old result is discarded and the
					// graph is redrawn.
					this.fb4.Enabled=false;
					this.fb5.Enabled=false;
					this.fb2.Enabled = false;
					Resultready = false;
					DrawXYGraphBoxdispose();	
					drawboxrange(0);
					MeasForm.gresb.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
					ViewResult();
					parameter_kiir();
					DrawResultCursor();
					this.ValidRes=false;
					this.ResultNotSaved=true;
					this.saveButton.Enabled=false;
				 }
				
				break;
				
				case 2:
				{
				loadResBin(var.dir_filename);
				// A converted temporary copy is removed once it has been read.
				if (StoreMenu.filename_is_temp)
				{
					System.IO.File.Delete((var.LoadFromUSB ? "\\USB HD" + var.ProgDir : var.AppPath) + "\\Result\\" + var.dir_filename);
					StoreMenu.filename_is_temp = false;
				}
				// The loaded result becomes the reference in hundredths of a dB, truncated toward
				// zero; -45.678 dBm is stored as -4567. ViewResult divides it by 100 again.
				for(i = 0;i<501 ;i++) LevelMeasForm.sprefdata[i] = (int)(resultarray[i]*100);
				for(i = 0;i<501;i++) this.LRes.Res.data[i] = -20000;
                SzVar.g_spekttplmode = 2;

				this.fb4.Enabled=false;
				this.fb5.Enabled=false;
				this.fb2.Enabled = false;

				Resultready = false;
					
				DrawXYGraphBoxdispose();	
					
				drawboxrange(0);
					
				MeasForm.gresb.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
					
				ViewResult();
					
				parameter_kiir();
					
				DrawResultCursor();
				this.ValidRes=false;
				this.ResultNotSaved=true;
				this.saveButton.Enabled=false;
				}
				break;
			}
		}
		
		/// <summary>
		/// Stops a running measurement, restores the stopped-state button labels, and lists every
		/// point in a NumRes dialog with frequency, level and reference columns.
		/// </summary>
		private void fb2_Click(object sender, System.EventArgs e)
		{

			string [] irszam=new string[snum];
			string [] mernres=new string[snum];
			string [] mernres2 = new string[snum];
			string [] ert = new string[3];
			
			MeasCmd.cmd = 1;
			SendMeasCmd(MeasCmd);
			this.startstopButton.BackColor=DorroDor.Const.LGREENBUTTONCOLOR;
			MeasRunning = false;
			
			this.measstatm.Text=txt.GetText(txt.START_WITHSTSPSTR);SetLabelSize(this.measstatm);
			this.fb3.Text=txt.GetText(txt.INPUTSTR);
			if (MRD==0)
			{
				this.fb3.Enabled=true;
			}
			else
			{
				this.fb3.Enabled=false;
			}
			if (var.options.GFast==false)
			{
				
				this.fb4.Text=txt.GetText(txt.IMPEDANCESTR);
				if ((SzVar.g_spekttplmode == 0)&&(MRD==0)) this.fb4.Enabled=true;
				else this.fb4.Enabled=false;
			}
			else
			{
				this.fb4.Text="";this.fb4.Enabled=false;
			}
			this.fb5.Text=txt.GetText(txt.RANGESTR);
			
			// Range and impedance are offered only for a live measurement without a reference
			// curve.
			if ((SzVar.g_spekttplmode == 0)&&(MRD==0)) this.fb5.Enabled=true;
			else this.fb5.Enabled=false;
			
			this.fb6.Text = txt.GetText(txt.SCALESTR);
			this.fb6.Enabled=true;

			
			if (SzVar.g_range>20000)
			{
				ert[0] = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.MHZSTR) + "]";
			}
			else
			{
				ert[0] = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
			}

            if (SzVar.g_scale == 0)
            {
                ert[1] = txt.GetText(txt.LEVELSTR) + " [" + txt.GetText(txt.DBMSTR) + "]";
                ert[2] = txt.GetText(txt.REFERENCESTR) + " [" + txt.GetText(txt.DBMSTR) + "]";
            }
            else
            {
                ert[1] = txt.GetText(txt.LEVELSTR) + " [" + txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.HZSTR) + "]";
                ert[2] = txt.GetText(txt.REFERENCESTR) + " [" + txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.HZSTR) + "]";
            }
            double irszam2 = sfrmin;
			double irszam3;
            // Frequencies are built the same way as in MakeDoc, by stepping from sfrmin; the
            // reference column shows "----" when no reference is active.
            for (short i1=0;i1<snum;i1++)
			{
				if (SzVar.g_range>20000)
			    {
			    	irszam3 = irszam2 / (double)1000000;
			    }
			    else
			    {
                    irszam3 = irszam2 / (double)1000;
			    }
                irszam[i1] = irszam3.ToString("0.0000");
                irszam2 += (double)sstep;
                if (SzVar.g_scale == 0)
                {
                    mernres[i1] = resultarray[i1].ToString("0.0");
                }
                else
                {
                    mernres[i1] = (resultarray[i1] - 10 * Math.Log10(sstep)).ToString("0.0");
                }
                if (SzVar.g_spekttplmode != 0)
                {
                    if (SzVar.g_scale == 0)
                    {
                        mernres2[i1] = resultarraytpl[i1].ToString("0.0");
                    }
                    else
                    {
                        mernres2[i1] = (resultarraytpl[i1] - 10 * Math.Log10(sstep)).ToString("0.0");
                    }
                }
                else
                {
                    mernres2[i1] = "----";
                }
			}
			
			NumRes numresform=new NumRes(txt.GetText(txt.LISTSTR), ref ert, ref irszam, ref mernres, ref mernres2);
			numresform.ShowDialog();
			numresform=null;			
		}
		
		/// <summary>
		/// While running, the button opens the gain dialog and restarts the sweep so the new gain
		/// applies; StartMeas also clears the peak and average history. While stopped, it opens the
		/// input dialog, with argument 0 for ranges above 20 kHz and 1 otherwise, then discards the
		/// result and redraws on the same grid.
		/// </summary>
		private void fb3_Click(object sender, System.EventArgs e)
		{
			int inptp;
			
			if (MeasRunning)
			{
				if (var.options.GFast==false)
				{
					GainSetup gs=new GainSetup();
					gs.ShowDialog();
					gs=null;
				}
				else
				{
					GGainSetup gs=new GGainSetup();
					gs.ShowDialog();
					gs=null;
				}
				parameter_kiir();
				StartMeas();
			}
			else
			{
				if (var.options.GFast==false)
				{
					if (SzVar.g_range>20000) inptp=0; else inptp=1;
					InputSetup is1=new InputSetup(inptp);
					is1.ShowDialog();
					is1=null;
				}
				else
				{
					GInputSetup gis1=new GInputSetup();
					gis1.ShowDialog();
					gis1=null;
				}
				for(i=0;i<501;i++) this.LRes.Res.data[i]= -20000 ;
				parameter_kiir();
				Resultready = false;
				this.fb2.Enabled = false;
				DrawXYGraphBoxdispose();	
				drawboxrange(1);
				MeasForm.gresb.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
				DrawResultCursor();
				this.ML3B.Text = " ";SetLabelSize(this.ML3B);
				this.ML3C.Text = " ";SetLabelSize(this.ML3C);
				this.ValidRes=false;
				this.ResultNotSaved=true;
				this.saveButton.Enabled=false;
				ViewResult();
				
			}
		}
		
		/// <summary>
		/// While running, the button changes the spectrum mode and restarts, which resets the
		/// averaging state. While stopped, it opens the impedance dialog, with argument 1 above 20
		/// kHz and 2 otherwise, then discards the result on the same grid.
		/// </summary>
		private void fb4_Click(object sender, System.EventArgs e)
		{
			int impmintp;
			if (MeasRunning)
			{
				SpektModeSetup sms1 = new SpektModeSetup();
				sms1.ShowDialog();
				sms1 = null;
				parameter_kiir();
				StartMeas();
			}
			else
			{
				if (SzVar.g_range>20000) impmintp=1; else impmintp=2;
				ImpSetup is1=new ImpSetup(impmintp);
				is1.ShowDialog();
				is1=null;
				parameter_kiir();
				for(i=0;i<501;i++) this.LRes.Res.data[i]= -20000 ;
				Resultready = false;
				this.fb2.Enabled = false;
				DrawXYGraphBoxdispose();	
				drawboxrange(1);
				MeasForm.gresb.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
				DrawResultCursor();
				this.ML3B.Text = " ";SetLabelSize(this.ML3B);
				this.ML3C.Text = " ";SetLabelSize(this.ML3C);
				this.ValidRes=false;
				this.ResultNotSaved=true;
				this.saveButton.Enabled=false;
			}
		}
		
		private void fb5_Click(object sender, System.EventArgs e)
		{
			int akt;
			int mintemp, maxtemp;


            if (MeasRunning)
            {
                // Frequency under the cursor, which the zoomed window is centred on.
                akt = (int)(sfrmin + sstep * CPos);
                if (var.options.GFast == false)
                {
                    SpektZoomSetup szoom = new SpektZoomSetup();
                    szoom.ShowDialog();
                    szoom = null;
                }
                else
                {
                    SpektZoomSetupG szoom = new SpektZoomSetupG();
                    szoom.ShowDialog();
                    szoom = null;
                }
                // A window of snum points is centred on the cursor frequency and then moved inside
                // the full range. For example, on 35 MHz with the cursor at 20.1 MHz and a step of
                // 10000 after the dialog, the window runs from 18.34 MHz to 21.86 MHz, and CPos =
                // 1760000 / 10000 = 176, which is the centre. If the window runs past the top, it
                // is shifted so that its last point lands on rangedefmaxf.
                mintemp = (int)(akt - (snum / 2) * sstep);
                maxtemp = (int)(akt + (snum / 2) * sstep);

                if (mintemp < rangedefminf) 
                    sfrmin = rangedefminf;
                else if (maxtemp > rangedefmaxf) 
                    sfrmin = rangedefmaxf - (snum - 1) * sstep;
                else 
                    sfrmin = mintemp;

                // Integer division maps the cursor frequency back to a point index, clamped to 0
                // to snum-1.
                CPos = (akt - sfrmin) / sstep;
                if (CPos < 0)
                    CPos = 0;
                if (CPos > snum - 1) 
                    CPos = snum - 1;

                parameter_kiir();
                DrawXYGraphBoxdispose();
                drawboxrange(1);
                MeasForm.gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
                StartMeas();
                DrawResultCursor();
            }
            else
            {
                if (var.options.GFast == false)
                {
                    FrangeSetup fs = new FrangeSetup(2);
                    fs.ShowDialog();
                    fs = null;	
                }
                else
                {
                    GFrangeSetup fs = new GFrangeSetup();
                    fs.ShowDialog();
                    fs = null;	
                }
                // After a new range is chosen, dependent impedance and input settings are
                // corrected, and drawboxrange(0) recomputes the full grid.
                par_range_korrekcio();

                for(i=0;i<501;i++) this.LRes.Res.data[i]= -20000 ;
                Resultready = false;
                this.fb2.Enabled = false;
                DrawXYGraphBoxdispose();	
                drawboxrange(0);
                MeasForm.gresb.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
                DrawResultCursor();
                parameter_kiir();
                this.ML3B.Text = " ";SetLabelSize(this.ML3B);
                this.ML3C.Text = " ";SetLabelSize(this.ML3C);
                this.ValidRes=false;
                this.ResultNotSaved=true;
                this.saveButton.Enabled=false;
            }
		}

        private void fb6_Click(object sender, System.EventArgs e)
        {
            // Toggles between dBm and dBm/Hz. ViewResult(true) replots the existing result without
            // folding the last sweep into it again.
            if (SzVar.g_scale == 0) SzVar.g_scale = 1; else SzVar.g_scale = 0;
            DrawXYGraphBoxdispose();
            drawboxrange(1);
            MeasForm.gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Cgresb_MouseDown);
            ViewResult(true);
            this.DrawResultCursor();

        }
		
		/// <summary>
		/// At or below 20 kHz the impedance is forced to 600 Ω and a high-impedance probe input (2)
		/// is changed to terminated. Above 20 kHz an impedance of 600 Ω is replaced by 100 Ω.
		/// </summary>
		private void par_range_korrekcio()
		{
			if (SzVar.g_range >20000) 
			{
				if (SzVar.g_impedance==600) SzVar.g_impedance=100;
			}
			else
			{
				SzVar.g_impedance=600;
				if(SzVar.g_input==2) SzVar.g_input=0;
			}
		}
		
		/// <summary>
		/// Refreshes the setting labels from SzVar and sstep; a code with no matching case leaves
		/// its label text unchanged.
		/// </summary>
		private void parameter_kiir()
		{
			int tmp;
			
			switch (SzVar.g_input)
			{
				case 0:
					this.ML2B.Text=txt.GetText(txt.TERMINATEDSTR);SetLabelSize(this.ML2B);
					break;
				case 1:
					this.ML2B.Text=txt.GetText(txt.UNTERMINATEDSTR);SetLabelSize(this.ML2B);
					break;
				case 2:
					this.ML2B.Text=txt.GetText(txt.HIGH_IMP_PROBESTR);SetLabelSize(this.ML2B);
					break;
			}
			
			this.ML1B.Text=SzVar.g_impedance.ToString("0 ")+txt.GetText(txt.OHMSTR);SetLabelSize(this.ML1B);
			switch (SzVar.g_sgain )
			{
				case -1:
					this.ML6B.Text= txt.GetText(txt.AUTOSTR);SetLabelSize(this.ML6B);
					break;
				case 0:
					this.ML6B.Text= txt.GetText(txt.DB0STR);SetLabelSize(this.ML6B);
					break;
				case 10:
					this.ML6B.Text= txt.GetText(txt.DB10STR);SetLabelSize(this.ML6B);
					break;
				case 20:
					this.ML6B.Text= txt.GetText(txt.DB20STR);SetLabelSize(this.ML6B);
					break;
				case 12:
					this.ML6B.Text= txt.GetText(txt.DB12STR);SetLabelSize(this.ML6B);
					break;
				case 30:
					this.ML6B.Text= txt.GetText(txt.DB30STR);SetLabelSize(this.ML6B);
					break;
				case 40:
					this.ML6B.Text= txt.GetText(txt.DB40STR);SetLabelSize(this.ML6B);
					break;
				case 24:
					this.ML6B.Text= txt.GetText(txt.DB24STR);SetLabelSize(this.ML6B);
					break;
				case 36:
					this.ML6B.Text= txt.GetText(txt.DB36STR);SetLabelSize(this.ML6B);
					break;
					
			}	
			
			switch (SzVar.g_spektmode)
			{
				case 0:
					this.ML4B.Text=txt.GetText(txt.NORMALSTR);SetLabelSize(this.ML4B);
					break;
				case 1:
					this.ML4B.Text=txt.GetText(txt.PEAKSTR);SetLabelSize(this.ML4B);
					break;
				case 2:
					this.ML4B.Text=txt.GetText(txt.AVERAGESTR);SetLabelSize(this.ML4B);
					break;
				case 3:
					this.ML4B.Text=txt.GetText(txt.SLIPPINAVGSTR);SetLabelSize(this.ML4B);
					break;
			}
			
			if (SzVar.g_range>20000)
			{
                                
				// The same 500 Hz special case as in MakeDoc, because 500 / 1000 in integer
				// division would be 0.
				if (sstep==500) this.ML5B.Text="0.5 "+txt.GetText(txt.KHZSTR);
				else
				{
					tmp=sstep/1000;
					this.ML5B.Text=tmp.ToString("0 ")+txt.GetText(txt.KHZSTR);
				}
			}
			else
				this.ML5B.Text=sstep.ToString("0 ")+txt.GetText(txt.HZSTR);
			
			SetLabelSize(this.ML5B);
		}

        public override void StartMeas()
        {
            // Clears every buffer to -160 and resets tac, so each start, restart or zoom begins a
            // fresh peak, average or sliding-average history.
            for (int i1 = 0;i1<600 ;i1++)
			{
                resultarray[i1] = -160;
				tarray[i1]=-160;
				starray1[i1]=-160;
				starray2[i1]=-160;
				starray3[i1]=-160;
				starray4[i1]=-160;
				starray5[i1]=-160;
				starray6[i1]=-160;
				starray7[i1]=-160;
				starray8[i1]=-160;
				starray9[i1] =-160;
				starray10[i1]=-160;
			}
            tac = 0;
			
			// Incrementing the sequence number lets RespondToMessage reject sweeps that belong to
			// an earlier command.
			LevelCmd.sn ++;
			LevelCmd.meas = 2;
            // Without GFast the input type overrides the impedance (150 for the probe, 4000 for
            // unterminated); with GFast only the probe input overrides it, with 100.
            if (var.options.GFast == false)
            {
                if (SzVar.g_input == 2)
                    LevelCmd.imped = 150;
                else if (SzVar.g_input == 1)
                    LevelCmd.imped = 4000;
                else
                    LevelCmd.imped = (short)SzVar.g_impedance;
            }
            else
            {
                if (SzVar.g_input == 2)
                    LevelCmd.imped = 100;
                else
                    LevelCmd.imped = (short)SzVar.g_impedance;
            }
			LevelCmd.level = 0;
			LevelCmd.smode = 0;
			// Start frequency and step are sent doubled, so sfrmin 100000 goes out as 200000.
			LevelCmd.freq  = sfrmin*2;
			LevelCmd.step = sstep*2;
			LevelCmd.num = (short)snum;
			LevelCmd.rep = 500;
			LevelCmd.rxgain = (short)SzVar.g_sgain;
			LevelCmd.txfreq = 0;
			LevelCmd.tximped = 0;
			SendMeasCmd(LevelCmd);
        }
		
		/// <summary>
		/// Toggles the measurement. Stopping relabels the buttons back to input, impedance, range
		/// and scale, with impedance and range locked while a reference is active. Starting
		/// relabels them to gain, mode and zoom and disables scale until the measurement stops.
		/// </summary>
		protected override void startstop_Click(object sender, System.EventArgs e)
		{
			if (MeasRunning)
			{
				MeasCmd.cmd = 1;
				SendMeasCmd(MeasCmd);
				this.startstopButton.BackColor=DorroDor.Const.LGREENBUTTONCOLOR;
				MeasRunning = false;

                this.measstatm.Text = txt.GetText(txt.START_WITHSTSPSTR);SetLabelSize(this.measstatm);
				this.fb3.Text=txt.GetText(txt.INPUTSTR);
				if (var.options.GFast==false)
				{

					this.fb4.Text=txt.GetText(txt.IMPEDANCESTR);
					if (SzVar.g_spekttplmode!=0) this.fb4.Enabled=false;
					else this.fb4.Enabled=true;
				}
				else
				{
					this.fb4.Text="";this.fb4.Enabled=false;
				}
				this.fb5.Text=txt.GetText(txt.RANGESTR);
				if (SzVar.g_spekttplmode!=0) this.fb5.Enabled=false;
				else this.fb5.Enabled=true;
				
				this.fb6.Text = txt.GetText(txt.SCALESTR);
				this.fb6.Enabled = true;
			}
			else
			{
				this.startstopButton.BackColor=DorroDor.Const.REDBUTTONCOLOR;
				MeasRunning=true;

				StartMeas();
				this.measstatm.Text=txt.GetText(txt.MEASPROGRESSSTR);SetLabelSize(this.measstatm);
				this.fb3.Text=txt.GetText(txt.GAINSTR);
				this.fb4.Text=txt.GetText(txt.MODESTR);this.fb4.Enabled=true;
				this.fb5.Text=txt.GetText(txt.ZOOMSTR);
				this.fb6.Text = "";
				this.fb6.Enabled = false;
			}
		}
		
		/// <summary>
		/// Converts the latest sweep to dBm, combines it with earlier sweeps according to the mode,
		/// updates the maximum labels, clips the values, and maps them to screen columns. Replayed
		/// results (MRD not 0) skip the conversion and are drawn from resultarray as loaded.
		/// </summary>
		private void ViewResult(bool redraw = false)
		{
			short i;
			double res,resdBm;
            double resPowdB;
            double ftemp;
			short ind;
            System.String unit;
            short sn;
            int num;
            double sweepResHz;
			
			short [] hscResArr = new short[600];
			short [] hscResArr2 = new short[600];
			
			double [] resdBmArr = new double[600];
			
			sweepResHz = s23;
			
			num=snum;
			
            if (MRD == 0)
            {
                for(i = 0;i<num ;i++)
			    {
				    res = this.LRes.Res.data[i] / (double)100;
				    // Levels are corrected to the 600 Ω reference. For example, at 100 Ω a raw
				    // value of -5000 becomes -50.00 + 10 * log10(6) = -42.22 dBm; at 600 Ω the
				    // correction is 0, and the probe input adds 15 dB more.
				    resdBm = res + 10*Math.Log10((double)600/SzVar.g_impedance);
				    if (SzVar.g_input == 2) resdBm += 15;
				    resdBmArr[i] = resdBm;
				    if (SzVar.g_spekttplmode != 0)
				    {
					    // The reference curve is only divided by 100; it gets no impedance or
					    // probe correction.
					    res = LevelMeasForm.sprefdata[i] / (double)100;
					    resdBm = res;
					    resultarraytpl[i] = resdBm;
				    }
			    }
            }

            // A redraw shows the last result again without adding the last sweep once more.
            if (MRD==0 && !redraw)
            {
                    switch (SzVar.g_spektmode)
			    {
				    case 0:
					    for(i = 0;i<num ;i++) resultarray[i] = resdBmArr[i];
					    break;
				    case 1:
					    for(i = 0;i<num ;i++)
					    {				
						    // Peak mode keeps the highest level seen at each point since the last
						    // StartMeas.
						    if (resdBmArr[i]>resultarray[i]) resultarray[i] = resdBmArr[i];
					    }
					    break;
				    case 2:
					    tac ++;
					    for(i = 0;i<num ;i++)
					    {
						    // Average mode keeps a running sum and divides by the sweep count; the
						    // first sweep after StartMeas starts the sum.
						    if (tac==1) { tarray[i]=resdBmArr[i]; resultarray[i]=tarray[i];}
						    else
						    {
							    tarray[i] = tarray[i]+resdBmArr[i];
							    resultarray[i] = tarray[i] / tac;
						    }
					    }
                
					    break;
                
				    case 3:
					    for(i = 0;i<num ;i++)
					    {
						    // The ten-sweep history is shifted by one so the oldest sweep drops
						    // out, and the output is the plain mean of all ten.
						    starray10[i]=starray9[i];
						    starray9[i]=starray8[i];
						    starray8[i]=starray7[i];
						    starray7[i]=starray6[i];
						    starray6[i]=starray5[i];
						    starray5[i]=starray4[i];
						    starray4[i]=starray3[i];
						    starray3[i]=starray2[i];
						    starray2[i]=starray1[i];
						    starray1[i]=resdBmArr[i];
						    resultarray[i]=(starray10[i]+starray9[i]+starray8[i]+starray7[i]+starray6[i]+starray5[i]+starray4[i]+starray3[i]+starray2[i]+starray1[i])/10;
					    }
					    break;
				    
			    }

            }

			// The maximum search starts at -200 and uses a strict comparison, so among equal peaks
			// the lowest frequency wins, and if every value is -200 or lower, index 0 is reported.
			resPowdB = -200;
			ind = 0;

			if (Resultready == true)
			{
				for(i = 0;i<num ;i++)
				{
					if (resultarray[i]>resPowdB)
					{
						ind = i;
						resPowdB = resultarray[i];
					}
				}
				
				ftemp = sfrmin + sstep * ind;
				if (SzVar.g_range>20000)
				{
					ftemp = ftemp / 1000000;
					this.ML3B.Text = ftemp.ToString("0.000 ") + txt.GetText(txt.MHZSTR);SetLabelSize(this.ML3B);
				
				}
				else
				{
					ftemp = ftemp / 1000;
					this.ML3B.Text = ftemp.ToString("0.000 ") + txt.GetText(txt.KHZSTR);SetLabelSize(this.ML3B);
				}
				ftemp = resultarray[ind];

				if (SzVar.g_scale == 0)
				{
					unit = txt.GetText(txt.DBMSTR);
				}
				else
				{
					unit = txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.HZSTR);
					// In dBm/Hz the maximum level is normalised by the step exactly as in the
					// document output.
					ftemp -= 10*Math.Log10(sstep);
				}
				this.ML3C.Text = ftemp.ToString("0.0 ") + unit;SetLabelSize(this.ML3C);
				
			}
			else
			{
				this.ML3B.Text = " ";SetLabelSize(this.ML3B);
				this.ML3C.Text = " ";SetLabelSize(this.ML3C);
			}
			
            // Display copies are clipped to the visible range: -140 to 20 dBm, or -160 to 0 dBm/Hz
            // after normalisation.
            for (i = 0; i < num; i++)
            {
                ftemp = resultarray[i];
                if (SzVar.g_scale == 0)
                {
                    if( ftemp > 20 )
                        ftemp =20;
                    if( ftemp < -140 )
                        ftemp = -140;
                }
                else
                {
                    ftemp -= 10 * Math.Log10((double)sstep);
                    if( ftemp > 0 )
                        ftemp =0;
                    if( ftemp < -160 )
                        ftemp = -160;
                }

                cresultarray[i] = ftemp;
                if (SzVar.g_spekttplmode != 0)
                {
                    ftemp = resultarraytpl[i];
                    if (SzVar.g_scale == 0)
                    {
                        if (ftemp > 20)
                            ftemp = 20;
                        if (ftemp < -140)
                            ftemp = -140;
                    }
                    else
                    {
                        ftemp -= 10 * Math.Log10((double)sstep);
                        if (ftemp > 0)
                            ftemp = 0;
                        if (ftemp < -160)
                            ftemp = -160;
                    }

                    cresultarraytpl[i] = ftemp;
                }
            }

            for (i = 0; i < num; i++)
            {
                // Each point is repeated across about s23 columns. For example, with s23 = 3.0612,
                // point 1 fills columns 3 to 6, and the last of 196 points ends at column 599.
                for (sn = 0; sn < sweepResHz; sn++)
                {
                    if (SzVar.g_scale == 0)
                    {
                        // The vertical position is 1.5 dB-to-pixel scaling measured from the top.
                        // In dBm, 20 maps to 0 and -140 maps to 240, the graph height; in dBm/Hz,
                        // 0 maps to 0 and -160 maps to 240.
                        hscResArr[(int)(i * sweepResHz + sn)] = ((short)(1.5 * Math.Abs(cresultarray[i] - 20)));
                        if (SzVar.g_spekttplmode != 0)
                            hscResArr2[(int)(i * sweepResHz + sn)] = ((short)(1.5 * Math.Abs(cresultarraytpl[i] - 20)));
                    }
                    else
                    {
                        hscResArr[(int)(i * sweepResHz + sn)] = ((short)(1.5 * Math.Abs(cresultarray[i])));
                        if (SzVar.g_spekttplmode != 0)
                            hscResArr2[(int)(i * sweepResHz + sn)] = ((short)(1.5 * Math.Abs(cresultarraytpl[i])));
                    }
                }
            }

           	// With a reference active, both curves are drawn; reference modes 1 and 2 differ only
           	// in the last argument passed to DrawGraphDual.
           	switch (SzVar.g_spekttplmode)
			{
				case 0:
					DrawGraph(hscResArr, DorroDor.Const.GRAPHRESULTPEN, true, 0, (int)(sweepResHz*num-1));
					break;
				case 1:
					DrawGraphDual(hscResArr, DorroDor.Const.GRAPHRESULTPEN,  hscResArr2, DorroDor.Const.GRAPHTOLERPEN, true , 0, (int)(sweepResHz*num-1),0);
					break;
				case 2:
					DrawGraphDual(hscResArr, DorroDor.Const.GRAPHRESULTPEN,  hscResArr2, DorroDor.Const.GRAPHTOLERPEN, true , 0, (int)(sweepResHz*num-1),1);
					break;
			}
			DrawResultCursor();
        }
		
		/// <summary>
		/// Drains every pending result until GetMeasRes returns 0. Results are used only while
		/// measuring, only with status 8, and only when their sequence number matches the last
		/// LevelCmd, so sweeps from before a restart are ignored. An accepted sweep enables save
		/// and list.
		/// </summary>
		public override void RespondToMessage(int x, int y)
		{
			while(true)
			{
				int measRes=GetMeasRes(ref measresbuf);
                if (measRes == 0) return;
				if (MeasRunning==true)
				{
					this.LRes.Res= (DorroDor.LevelRes.levelresstruct) this.ReadStruct<DorroDor.LevelRes.levelresstruct>(measresbuf);
                    if (LRes.Res.res == 8 )
                    {
                        if (LevelCmd.sn == LRes.Res.sn)
                        {
                            this.Resultready = true;
                            ViewResult();
                            this.ValidRes = true;
                            this.ResultNotSaved = true;
                            this.saveButton.Enabled = true;
                            this.fb2.Enabled = true;
                        }
                    }
				}
			}
		}
		
		/// <summary>
		/// Stops the measurement and restores the stopped-state buttons before saving. Start and
		/// step go into sresarray[0] and sresarray[1], which the constructor reads back to rebuild
		/// the grid when this file is replayed.
		/// </summary>
		protected override bool SaveResultBin(string filenev)
		{
			MeasCmd.cmd = 1;
			SendMeasCmd(MeasCmd);
			this.startstopButton.BackColor=DorroDor.Const.LGREENBUTTONCOLOR;
			MeasRunning = false;
            this.measstatm.Text = txt.GetText(txt.START_WITHSTSPSTR);SetLabelSize(this.measstatm);
			this.fb3.Text=txt.GetText(txt.INPUTSTR);
			if (var.options.GFast==false)
			{
				this.fb4.Text=txt.GetText(txt.IMPEDANCESTR);
				if (SzVar.g_spekttplmode!=0) this.fb4.Enabled=false;
				else this.fb4.Enabled=true;
			}
			else
			{
				this.fb4.Text="";this.fb4.Enabled=false;
			}
			this.fb5.Text=txt.GetText(txt.RANGESTR);
			if (SzVar.g_spekttplmode!=0) this.fb5.Enabled=false;
			else this.fb5.Enabled=true;
			
			this.fb6.Text = txt.GetText(txt.SCALESTR);
			this.fb6.Enabled = true;

			sresarray[0]=sfrmin;sresarray[1]=sstep;
			SRB(filenev);	
			return true;
		}
	}
}
