/*
 * Runs one of three level measurements, chosen by a mode number 1 to 3 (measurement ids 113, 114
 * and 115), either at a single frequency or as a sweep over a chosen range. In single-frequency
 * view the result is a number plus a marker on a scale; in sweep view it is a graph. NBR_1 builds
 * the screen and loads the setup, and when a stored result file is opened it draws that result at
 * once. Otherwise startstop_Click calls StartMeas to send a command, and RespondToMessage hands
 * each matching reply to ViewResult. The static SzVar settings (view, frequency, range, impedance)
 * drive most branches, so the fb4, fb5 and fb6 handlers change them, then redraw and restart.
 * MakeDoc turns the results into setup and result tables on @var.document.
 */
namespace DorroDor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	
	/// <summary>
	/// Uses inherited members directly (resultarray, cresultarray, MRD, LevelCmd, MeasCmd, the fb
	/// buttons and the drawing helpers); a subclass can supply its own readout through the
	/// protected bool constructor and CreateReadout.
	/// </summary>
	internal class NBR : LevelMeasForm
	{
		/// <summary>
		/// Mode number 1, 2 or 3 stored by NBR_1, or 0 when a subclass builds the screen;
		/// StartMeas, drawboxrange, ViewResult, MakeDoc and SaveSetup branch on it, and values
		/// outside 1 to 3 take no branch in those switches.
		/// </summary>
		private int MM;
		
		/// <summary>
		/// Each ...A label is a caption placed at x 334 and its ...B partner holds the value at x
		/// 336 on the same row; the DL rows are shown only in single-frequency view.
		/// </summary>
		protected Label DL1A;
		
		protected Label DL1B;
		
		protected Label DL2A;
		
		protected Label DL2B;
		
		/// <summary>
		/// Frequency row at y 294, created for every mode, unlike DL1 and DL2, which come from the
		/// mode switch or CreateReadout.
		/// </summary>
		private Label DL3A;
		
		private Label DL3B;
		
		/// <summary>
		/// Impedance caption and value for sweep view; both labels share one position.
		/// </summary>
		private Label ML1A;
		
		private Label ML1B;
		
		/// <summary>
		/// Status texts, one per view; every status change in this class sets both, so switching
		/// views always shows the current state.
		/// </summary>
		protected Label measstats;
		
		protected Label measstatm;
		
		/// <summary>
		/// Level readout for single-frequency view; ViewResult writes the unclamped level here.
		/// </summary>
		protected Label RL;
		
		protected PictureBox scale;
		
		/// <summary>
		/// Marker image moved along the scale by ViewResult; it stays hidden until a
		/// single-frequency result arrives.
		/// </summary>
		protected PictureBox scindi;
		
		/// <summary>
		/// Holds the last reply parsed by RespondToMessage; ViewResult reads its data[0] level and
		/// its point index.
		/// </summary>
		protected LevelRes LRes = new LevelRes();
		
		/// <summary>
		/// Pixel heights for the sweep graph, one entry per column across at most 600 columns.
		/// </summary>
		protected short[] disparray = new short[600];
		
		public NBR()
		{
			MeasForm.MeasStp1Struct prop;
			// Reads the stored result header from the Result directory (file @var.dir_filename
			// plus .res) and passes its MeasId to FFiles.GetId. The switch below then reads
			// @var.measid: 113, 114 and 115 build the screen in mode 1, 2 or 3, and any other
			// value leaves it unbuilt.
			FileIO.ReadStructFromFile<MeasForm.MeasStp1Struct>(out prop, "\\Result", @var.dir_filename + ".res", 0, @var.LoadFromUSB);
			FFiles.GetId(prop.MeasId);
			switch (@var.measid)
			{
				case 113:
					NBR_1(1);
					break;
				case 114:
					NBR_1(2);
					break;
				case 115:
					NBR_1(3);
					break;
			}
		}
		
		/// <summary>
		/// Builds the screen directly for mode mm; NBR_1 explains how values outside 1 to 3 are
		/// handled.
		/// </summary>
		public NBR(int mm)
		{
			this.NBR_1(mm);
		}
		
		/// <summary>
		/// For a subclass that sets @var.measid and then builds the screen with NBR_1(0).
		/// </summary>
		protected NBR(bool own)
		{
		}
		
		/// <summary>
		/// Line, impedance and result labels, scale and marker of a subclass (NBR_1 with mm 0).
		/// </summary>
		protected virtual void CreateReadout()
		{
		}
		
		public void NBR_1(int mm)
		{
			this.Name = "nbr";
			switch (mm)
			{
				case 1:
					@var.measid = 113;
					break;
				case 2:
					@var.measid = 114;
					break;
				case 3:
					@var.measid = 115;
					break;
			}
			this.MM = mm;
			// Defaults are impedance 100, frequency 1000000, single-frequency view and range
			// 9000000. They are set before LoadSetup, so whatever LoadSetup assigns replaces them,
			// and the view and range it leaves decide the rest of the layout.
			SzVar.g_impedance = 100;
			SzVar.g_frequency = 1000000;
			SzVar.g_sm_mode = 0;
			SzVar.g_range = 9000000;
			switch (mm)
			{
				case 1:
					this.LoadSetup(113);
					break;
				case 2:
					this.LoadSetup(114);
					break;
				case 3:
					this.LoadSetup(115);
					break;
				default:
					this.LoadSetup(@var.measid);
					break;
			}
			this.ValidRes = false;
			this.ResultNotSaved = true;
			// MRD chooses live measuring (0) or showing a stored result. dir_type 1 always
			// measures live. dir_type 0 and 2 give MRD 1 or 2 only if loadResBin reads the .res
			// file; a failed read, or any other dir_type, stays at 0.
			this.MRD = 0;
			switch (@var.dir_type)
			{
				case 1:
					this.MRD = 0;
					break;
				case 0:
					if (this.loadResBin(@var.dir_filename + ".res"))
					{
						this.MRD = 1;
					}
					break;
				case 2:
					if (this.loadResBin(@var.dir_filename + ".res"))
					{
						this.MRD = 2;
					}
					break;
			}
			// While measuring live, start/stop is usable and save is shown but stays disabled
			// until RespondToMessage accepts a result; for a stored result both buttons are
			// hidden.
			if (this.MRD == 0)
			{
				this.saveButton.Enabled = false;
				this.saveButton.Visible = true;
				this.startstopButton.Enabled = true;
				this.startstopButton.Visible = true;
			}
			else
			{
				this.saveButton.Enabled = false;
				this.saveButton.Visible = false;
				this.startstopButton.Enabled = false;
				this.startstopButton.Visible = false;
			}
			// The title names the measurement for this mode and view; for mm outside 1 to 3 it is
			// left unchanged.
			if (SzVar.g_sm_mode == 0)
			{
				switch (mm)
				{
					case 1:
						this.HeadMenu.Text = txt.GetText(txt.NEXT_1FREQUENCYSTR);
						break;
					case 2:
						this.HeadMenu.Text = txt.GetText(txt.BALANCE_1FREQUENCYSTR);
						break;
					case 3:
						this.HeadMenu.Text = txt.GetText(txt.RETLOSS_1FREQUENCYSTR);
						break;
				}
			}
			else
			{
				switch (mm)
				{
					case 1:
						this.HeadMenu.Text = txt.GetText(txt.NEXT_LOSS_SWEEPSTR);
						break;
					case 2:
						this.HeadMenu.Text = txt.GetText(txt.BALANCE_SWEEPSTR);
						break;
					case 3:
						this.HeadMenu.Text = txt.GetText(txt.RETLOSS_SWEEPSTR);
						break;
				}
			}
			this.Resultready = false;
			this.InitCursor(0);
			// The switch or CreateReadout must assign DL1A, DL1B, DL2A, DL2B, RL, scale and
			// scindi, because the code below sets their Visible flags in both views.
			this.DL3B = this.CreateLabel1("dl3b", 14f, " ", 0, 336, 294);
			this.DL3A = this.CreateLabel1("dl3a", 14f, txt.GetText(txt.FREQENCYSTR) + " : ", 2, 334, 294);
			switch (mm)
			{
				case 1:
					this.DL1A = this.CreateLabel1("dl1a", 14f, txt.GetText(txt.LINESTR) + " : ", 2, 334, 254);
					this.DL1B = this.CreateLabel1("dl1b", 14f, txt.GetText(txt.L2TOL1STR), 0, 336, 254);
					this.DL2A = this.CreateLabel1("dl2a", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 274);
					this.DL2B = this.CreateLabel1("dl2b", 14f, " ", 0, 336, 274);
					this.RL = this.CreateLabel1("rl", 18f, txt.GetText(txt.DBSTR), 1, 334, 194);
					// ViewResult places the mode 1 marker between x 632 (0 dB) and x 32 (100 dB),
					// the span of this scale, which starts at x 32 and is 601 pixels wide.
					this.scale = this.CreateScale(32, 160, 601, 12, 5, 0, 100, -10);
					this.scindi = this.CreatePicFromFile("sc1indi", "mutato.bmp", 24, 160);
					break;
				case 2:
					this.DL1A = this.CreateLabel1("dl1a", 14f, txt.GetText(txt.LINESTR) + " : ", 2, 334, 254);
					this.DL1B = this.CreateLabel1("dl1b", 14f, txt.GetText(txt.L1STR), 0, 336, 254);
					this.DL2A = this.CreateLabel1("dl2a", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 274);
					this.DL2B = this.CreateLabel1("dl2b", 14f, " ", 0, 336, 274);
					this.RL = this.CreateLabel1("rl", 18f, txt.GetText(txt.DBSTR), 1, 334, 194);
					// For mode 2 the marker runs from x 627 (0 dB) to x 32 (70 dB), which fits
					// this scale's width of 596 from x 32.
					this.scale = this.CreateScale(32, 160, 596, 17, 5, 0, 70, -10);
					this.scindi = this.CreatePicFromFile("sc1indi", "mutato.bmp", 24, 160);
					break;
				case 3:
					this.DL1A = this.CreateLabel1("dl1a", 14f, txt.GetText(txt.LINESTR) + " : ", 2, 334, 254);
					this.DL1B = this.CreateLabel1("dl1b", 14f, txt.GetText(txt.L1STR), 0, 336, 254);
					this.DL2A = this.CreateLabel1("dl2a", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 274);
					this.DL2B = this.CreateLabel1("dl2b", 14f, " ", 0, 336, 274);
					this.RL = this.CreateLabel1("rl", 18f, txt.GetText(txt.DBSTR), 1, 334, 194);
					// For mode 3 the marker runs from x 632 (0 dB) to x 32 (50 dB) across this
					// 601-pixel scale.
					this.scale = this.CreateScale(32, 160, 601, 24, 5, 0, 50, -10);
					this.scindi = this.CreatePicFromFile("sc1indi", "mutato.bmp", 24, 160);
					break;
				default:
					this.CreateReadout();
					break;
			}
			this.ML1A = this.CreateLabel1("ml1a", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 214, 364);
			this.ML1B = this.CreateLabel1("ml1b", 14f, " ", 0, 214, 364);
			// Both status labels get the same name and start text; only one is made visible,
			// depending on the view.
			this.measstats = this.CreateLabel("msa", 14f, txt.START_WITHSTSPSTR, 1, 334, 354);
			this.measstatm = this.CreateLabel("msa", 14f, txt.START_WITHSTSPSTR, 1, 334, 394);
			// The handlers are attached once here; fb2 lists a sweep, fb4 sets impedance, fb5 sets
			// frequency or range, and fb6 toggles the view.
			this.fb2.Click += new EventHandler(this.fb2_Click);
			this.fb4.Click += new EventHandler(this.fb4_Click);
			this.fb5.Click += new EventHandler(this.fb5_Click);
			this.fb6.Click += new EventHandler(this.fb6_Click);
			// Single-frequency view: fb2 has no function, the numeric readout and scale are shown,
			// and the marker stays hidden until ViewResult places it. The frequency and view
			// buttons work only while measuring live.
			if (SzVar.g_sm_mode == 0)
			{
				this.fb5.Text = txt.GetText(txt.FREQENCYSTR);
				this.fb6.Text = txt.GetText(txt.SWEEPSTR);
				this.fb2.Enabled = false;
				// With the GFast option the impedance button is blanked and disabled; otherwise it
				// is enabled only while measuring live.
				if (!@var.options.GFast)
				{
					this.fb4.Text = txt.GetText(txt.IMPEDANCESTR);
					if (this.MRD == 0)
					{
						this.fb4.Enabled = true;
					}
					else
					{
						this.fb4.Enabled = false;
					}
				}
				else
				{
					this.fb4.Text = "";
					this.fb4.Enabled = false;
				}
				this.ML1A.Visible = false;
				this.ML1B.Visible = false;
				this.measstatm.Visible = false;
				this.DL1B.Visible = true;
				this.DL3B.Visible = true;
				this.DL1A.Visible = true;
				this.DL3A.Visible = true;
				this.RL.Visible = true;
				this.DL2A.Visible = true;
				this.DL2B.Visible = true;
				this.scale.Visible = true;
				this.scindi.Visible = false;
				if (this.MRD == 0)
				{
					this.fb5.Enabled = true;
					this.fb5.Visible = true;
					this.fb6.Enabled = true;
					this.fb6.Visible = true;
					this.measstats.Visible = true;
				}
				else
				{
					this.fb5.Enabled = false;
					this.fb5.Visible = true;
					this.fb6.Enabled = false;
					this.fb6.Visible = true;
					this.measstats.Visible = false;
				}
			}
			else
			{
				// Sweep view: the numeric rows are hidden, and the graph box for the current range
				// and the cursor are shown. The list button starts disabled when measuring live
				// and enabled for a stored result, which already has data to list.
				this.fb2.Text = txt.GetText(txt.LISTSTR);
				if (!@var.options.GFast)
				{
					this.fb4.Text = txt.GetText(txt.IMPEDANCESTR);
					if (this.MRD == 0)
					{
						this.fb4.Enabled = true;
					}
					else
					{
						this.fb4.Enabled = false;
					}
				}
				else
				{
					this.fb4.Text = "";
					this.fb4.Enabled = false;
				}
				this.fb5.Text = txt.GetText(txt.RANGESTR);
				this.fb6.Text = txt.GetText(txt.EGY_FREQUSTR);
				this.DL1B.Visible = false;
				this.DL3B.Visible = false;
				this.DL1A.Visible = false;
				this.DL3A.Visible = false;
				this.DL2A.Visible = false;
				this.DL2B.Visible = false;
				this.RL.Visible = false;
				this.scindi.Visible = false;
				this.measstats.Visible = false;
				this.scale.Visible = false;
				this.ML1A.Visible = true;
				this.ML1B.Visible = true;
				if (this.MRD == 0)
				{
					this.fb2.Enabled = false;
					this.fb2.Visible = true;
					this.fb5.Enabled = true;
					this.fb5.Visible = true;
					this.fb6.Enabled = true;
					this.fb6.Visible = true;
					this.measstatm.Visible = true;
				}
				else
				{
					this.fb2.Enabled = true;
					this.fb2.Visible = true;
					this.fb5.Enabled = false;
					this.fb5.Visible = true;
					this.fb6.Enabled = false;
					this.fb6.Visible = true;
					this.measstatm.Visible = false;
				}
				// drawboxrange leaves resultarray alone when MRD is not 0, so a loaded sweep
				// survives until ViewResult below draws it.
				this.drawboxrange();
				MeasForm.gresb.MouseDown += new MouseEventHandler(this.Cgresb_MouseDown);
				this.ShowCursor();
			}
			this.parameter_kiir();
			// parameter_kiir fills the value labels from SzVar. InitLevelCmd receives MsgWin's
			// handle before any StartMeas can send a command.
			this.InitLevelCmd(this.MsgWin.Hwnd);
			// A stored result is drawn at once from resultarray. MRD 2 also builds the document
			// tables, and MakeDoc then calls esc_Click.
			if (this.MRD == 1 || this.MRD == 2)
			{
				this.ViewResult();
			}
			if (this.MRD == 2)
			{
				this.MakeDoc();
			}
		}
		
		protected virtual void MakeDoc()
		{
			// Results are sized 600 by 5, which covers the largest sweep of 106 points plus header
			// rows.
			@var.document.SetupStr = new string[20, 5];
			@var.document.SetupAlign = 0;
			@var.document.SetupBorderVisible = false;
			@var.document.SetupPageNew = false;
			@var.document.CsvResultStr = new string[600, 5];
			@var.document.ResultStr = new string[600, 5];
			@var.document.ResultAlign = 0;
			@var.document.ResultPageNew = false;
			@var.document.ResultBorderVisible = false;
			@var.document.PrintCable = false;
			if (SzVar.g_sm_mode == 0)
			{
				switch (this.MM)
				{
					case 1:
						@var.document.SetupStr[0, 0] = txt.GetText(txt.NEXT_1FREQUENCYSTR);
						break;
					case 2:
						@var.document.SetupStr[0, 0] = txt.GetText(txt.BALANCE_1FREQUENCYSTR);
						break;
					case 3:
						@var.document.SetupStr[0, 0] = txt.GetText(txt.RETLOSS_1FREQUENCYSTR);
						break;
				}
			}
			else
			{
				switch (this.MM)
				{
					case 1:
						@var.document.SetupStr[0, 0] = txt.GetText(txt.NEXT_LOSS_SWEEPSTR);
						break;
					case 2:
						@var.document.SetupStr[0, 0] = txt.GetText(txt.BALANCE_SWEEPSTR);
						break;
					case 3:
						@var.document.SetupStr[0, 0] = txt.GetText(txt.RETLOSS_SWEEPSTR);
						break;
				}
			}
			if (SzVar.g_sm_mode == 0)
			{
				@var.document.SetupStr[1, 0] = txt.GetText(txt.FREQENCYSTR);
				// Frequency is shown in kHz with three decimals; for example, 1000000 gives
				// "1000.000 " followed by the kHz text.
				@var.document.SetupStr[1, 1] = (SzVar.g_frequency / 1000.0).ToString("0.000 ") + txt.GetText(txt.KHZSTR);
			}
			else
			{
				@var.document.SetupStr[1, 0] = txt.GetText(txt.RANGESTR);
				// Each known range maps to its own label; a range not listed leaves the value in
				// row 1 empty.
				switch (SzVar.g_range)
				{
					case 300:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR300HZSTR);
						break;
					case 4000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR4KHZSTR);
						break;
					case 9000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR9KHZSTR);
						break;
					case 20000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR20KHZSTR);
						break;
					case 300000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR03MHZSTR);
						break;
					case 600000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR06MHZSTR);
						break;
					case 1500000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR1E5MHZSTR);
						break;
					case 3000000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR3MHZSTR);
						break;
					case 9000000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR9MHZSTR);
						break;
					case 12000000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR12MHZSTR);
						break;
					case 18000000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR18MHZSTR);
						break;
					case 35000000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR35MHZSTR);
						break;
					case 106000000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR106MHZSTR);
						break;
					case 212000000:
						@var.document.SetupStr[1, 1] = txt.GetText(txt.FR212MHZSTR);
						break;
				}
			}
			@var.document.SetupStr[2, 0] = txt.GetText(txt.IMPEDANCESTR);
			@var.document.SetupStr[2, 1] = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
			// ResultStr[0, 0] gets this fixed string in every layout.
			@var.document.ResultStr[0, 0] = "<<<1";
			if (SzVar.g_sm_mode == 0)
			{
				// A single level is written, taken from resultarray[0], where ViewResult stores
				// the single-frequency reading.
				@var.document.ResultStr[1, 0] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
				@var.document.CsvResultStr[0, 0] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
				@var.document.ResultStr[2, 0] = this.resultarray[0].ToString("0.0");
				@var.document.CsvResultStr[1, 0] = this.resultarray[0].ToString("0.0");
			}
			else
			{
				// Each range builds the same frequency column as fb2_Click. A point still holding
				// -1000 (not measured) gets a frequency but no level cell. A range not listed here
				// writes no result rows beyond ResultStr[0, 0].
				switch (SzVar.g_range)
				{
					case 4000:
						{
							@var.document.ResultStr[1, 0] = @var.document.CsvResultStr[0, 0] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(txt.KHZSTR) + ")";
							@var.document.ResultStr[1, 1] = @var.document.CsvResultStr[0, 1] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
							// 4000 range: 35 points starting at 0.2 kHz in 0.1 kHz steps, so the
							// last is 0.2 + 34 × 0.1 = 3.6.
							double freq = 0.2;
							for (short i = 0; i < 35; i += 1)
							{
								@var.document.ResultStr[(int)(i + 2), 0] = freq.ToString("0.000");
								@var.document.CsvResultStr[(int)(i + 1), 0] = freq.ToString("0.000");
								freq += 0.1;
								if (this.resultarray[(int)i] != -1000.0)
								{
									@var.document.ResultStr[(int)(i + 2), 1] = this.resultarray[(int)i].ToString("0.0");
									@var.document.CsvResultStr[(int)(i + 1), 1] = this.resultarray[(int)i].ToString("0.0");
								}
							}
							break;
						}
					case 9000:
						{
							@var.document.ResultStr[1, 0] = @var.document.CsvResultStr[0, 0] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(txt.KHZSTR) + ")";
							@var.document.ResultStr[1, 1] = @var.document.CsvResultStr[0, 1] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
							// 9000 range: 90 points from 0.1 to 9.0 kHz in 0.1 kHz steps.
							double freq = 0.1;
							for (short i = 0; i < 90; i += 1)
							{
								@var.document.ResultStr[(int)(i + 2), 0] = freq.ToString("0.000");
								@var.document.CsvResultStr[(int)(i + 1), 0] = freq.ToString("0.000");
								freq += 0.1;
								if (this.resultarray[(int)i] != -1000.0)
								{
									@var.document.ResultStr[(int)(i + 2), 1] = this.resultarray[(int)i].ToString("0.0");
									@var.document.CsvResultStr[(int)(i + 1), 1] = this.resultarray[(int)i].ToString("0.0");
								}
							}
							break;
						}
					case 20000:
						{
							@var.document.ResultStr[1, 0] = @var.document.CsvResultStr[0, 0] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(txt.KHZSTR) + ")";
							@var.document.ResultStr[1, 1] = @var.document.CsvResultStr[0, 1] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
							// 20000 range: 100 points from 0.2 to 20.0 kHz in 0.2 kHz steps.
							double freq = 0.2;
							for (short i = 0; i < 100; i += 1)
							{
								@var.document.ResultStr[(int)(i + 2), 0] = freq.ToString("0.000");
								@var.document.CsvResultStr[(int)(i + 1), 0] = freq.ToString("0.000");
								freq += 0.2;
								if (this.resultarray[(int)i] != -1000.0)
								{
									@var.document.ResultStr[(int)(i + 2), 1] = this.resultarray[(int)i].ToString("0.0");
									@var.document.CsvResultStr[(int)(i + 1), 1] = this.resultarray[(int)i].ToString("0.0");
								}
							}
							break;
						}
					case 300000:
					case 600000:
					case 1500000:
					case 3000000:
					case 9000000:
					case 12000000:
					case 18000000:
						{
							@var.document.ResultStr[1, 0] = @var.document.CsvResultStr[0, 0] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(txt.MHZSTR) + ")";
							@var.document.ResultStr[1, 1] = @var.document.CsvResultStr[0, 1] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
							// Start and step are range / 30 / 2 in MHz; for example, 9000000 gives
							// 0.15, so 60 points run from 0.15 to 9.0 MHz.
							double freq = (double)SzVar.g_range / 30.0 / 1000.0 / 1000.0 / 2.0;
							for (short i = 0; i < 60; i += 1)
							{
								@var.document.ResultStr[(int)(i + 2), 0] = freq.ToString("0.000");
								@var.document.CsvResultStr[(int)(i + 1), 0] = freq.ToString("0.000");
								freq += (double)SzVar.g_range / 30.0 / 1000.0 / 1000.0 / 2.0;
								if (this.resultarray[(int)i] != -1000.0)
								{
									@var.document.ResultStr[(int)(i + 2), 1] = this.resultarray[(int)i].ToString("0.0");
									@var.document.CsvResultStr[(int)(i + 1), 1] = this.resultarray[(int)i].ToString("0.0");
								}
							}
							break;
						}
					case 35000000:
						{
							@var.document.ResultStr[1, 0] = @var.document.CsvResultStr[0, 0] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(txt.MHZSTR) + ")";
							@var.document.ResultStr[1, 1] = @var.document.CsvResultStr[0, 1] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
							// 35000000 range: 70 points from 0.5 to 35.0 MHz in 0.5 MHz steps.
							double freq = 0.5;
							double freqStep = 0.5;
							for (short i = 0; i < 70; i += 1)
							{
								@var.document.ResultStr[(int)(i + 2), 0] = freq.ToString("0.000");
								@var.document.CsvResultStr[(int)(i + 1), 0] = freq.ToString("0.000");
								freq += freqStep;
								if (this.resultarray[(int)i] != -1000.0)
								{
									@var.document.ResultStr[(int)(i + 2), 1] = this.resultarray[(int)i].ToString("0.0");
									@var.document.CsvResultStr[(int)(i + 1), 1] = this.resultarray[(int)i].ToString("0.0");
								}
							}
							break;
						}
					case 106000000:
						{
							@var.document.ResultStr[1, 0] = @var.document.CsvResultStr[0, 0] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(txt.MHZSTR) + ")";
							@var.document.ResultStr[1, 1] = @var.document.CsvResultStr[0, 1] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
							// 106000000 range: 106 points from 1 to 106 MHz in 1 MHz steps.
							double freq = 1.0;
							double freqStep = 1.0;
							for (short i = 0; i < 106; i += 1)
							{
								@var.document.ResultStr[(int)(i + 2), 0] = freq.ToString("0.000");
								@var.document.CsvResultStr[(int)(i + 1), 0] = freq.ToString("0.000");
								freq += freqStep;
								if (this.resultarray[(int)i] != -1000.0)
								{
									@var.document.ResultStr[(int)(i + 2), 1] = this.resultarray[(int)i].ToString("0.0");
									@var.document.CsvResultStr[(int)(i + 1), 1] = this.resultarray[(int)i].ToString("0.0");
								}
							}
							break;
						}
					case 212000000:
						{
							@var.document.ResultStr[1, 0] = @var.document.CsvResultStr[0, 0] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(txt.MHZSTR) + ")";
							@var.document.ResultStr[1, 1] = @var.document.CsvResultStr[0, 1] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
							// 212000000 range: 106 points from 2 to 212 MHz in 2 MHz steps.
							double freq = 2.0;
							double freqStep = 2.0;
							for (short i = 0; i < 106; i += 1)
							{
								@var.document.ResultStr[(int)(i + 2), 0] = freq.ToString("0.000");
								@var.document.CsvResultStr[(int)(i + 1), 0] = freq.ToString("0.000");
								freq += freqStep;
								if (this.resultarray[(int)i] != -1000.0)
								{
									@var.document.ResultStr[(int)(i + 2), 1] = this.resultarray[(int)i].ToString("0.0");
									@var.document.CsvResultStr[(int)(i + 1), 1] = this.resultarray[(int)i].ToString("0.0");
								}
							}
							break;
						}
				}
			}
			// docprscreen runs only after every table is filled.
			this.docprscreen();
			this.esc_Click(null, null);
		}
		
		/// <summary>
		/// Resets the sweep arrays to the -1000 not-measured value, draws an empty graph frame
		/// sized to the current range and sets CPos to 0. Modes 1 and 2 use a vertical span of 0 to
		/// 80 and mode 3 one of 0 to 50, matching the clamps in ViewResult. Any other mode or range
		/// draws no frame.
		/// </summary>
		protected virtual void drawboxrange()
		{
			short[] dataArray = new short[600];
			for (int i = 0; i < 600; i++)
			{
				dataArray[i] = -1000;
				// resultarray is cleared only while measuring live, so a loaded result is kept;
				// the clamped copy cresultarray is always cleared.
				if (this.MRD == 0)
				{
					this.resultarray[i] = -1000.0;
				}
				this.cresultarray[i] = -1000.0;
			}
			if (this.MM == 1 || this.MM == 2)
			{
				// For every range the frame width equals ViewResult's point count × pixels per
				// point (35 × 17 = 595, 90 × 6 = 540, 60 × 10 = 600, 70 × 8 = 560, 106 × 5 = 530).
				// The last index passed to DrawGraph is that width minus 1.
				switch (SzVar.g_range)
				{
					case 4000:
						// The axis bounds are 1000 times the kHz values listed by fb2_Click: 200
						// and 3600 for the 0.2 to 3.6 kHz points. Cmin, Cmax and C_num repeat that
						// span and point count.
						this.DrawXYGraphBox(44, 74, 595, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), 200, 3600, 0, 80, 5, 0, 0);
						this.Cmin = 0.2;
						this.Cmax = 3.6;
						this.C_num = 35;
						this.Cl = 3.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 594);
						break;
					case 9000:
						this.DrawXYGraphBox(74, 74, 540, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), 100, 9000, 0, 80, 5, 0, 0);
						this.Cmin = 0.1;
						this.Cmax = 9.0;
						this.C_num = 90;
						this.Cl = 4.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 539);
						break;
					case 20000:
						this.DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), 200, 20000, 0, 80, 5, 0, 0);
						this.Cmin = 0.2;
						this.Cmax = 20.0;
						this.C_num = 100;
						this.Cl = 5.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 599);
						break;
					case 300000:
					case 600000:
					case 1500000:
					case 3000000:
					case 9000000:
					case 12000000:
					case 18000000:
						// The bounds are range / 1000 / 30 / 2 and range / 1000; for example,
						// 9000000 gives 150 and 9000, which are 1000 times the 0.15 to 9.0 MHz
						// list.
						this.DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), SzVar.g_range / 1000 / 30 / 2, SzVar.g_range / 1000, 0, 80, 5, 0, 0);
						this.Cmin = (double)SzVar.g_range / 1000000.0 / 30.0;
						this.Cmax = (double)SzVar.g_range / 1000000.0;
						this.C_num = 60;
						this.Cl = 6.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 599);
						break;
					case 35000000:
						this.DrawXYGraphBox(64, 74, 560, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), 500, 35000, 0, 80, 5, 0, 0);
						// The three widest ranges set C_fr, C_step, C_mult and C_mode instead of
						// Cmin and Cmax; C_fr and C_step equal the first point and the step in
						// MHz.
						this.C_fr = 0.5;
						this.C_step = 0.5;
						this.C_num = 70;
						this.C_mult = 8;
						this.C_mode = 4;
						this.Cl = 100.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 559);
						break;
					case 106000000:
						this.DrawXYGraphBox(79, 74, 530, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), 1000, 106000, 0, 80, 5, 0, 0);
						this.C_fr = 1.0;
						this.C_step = 1.0;
						this.C_num = 106;
						this.C_mult = 5;
						this.C_mode = 4;
						this.Cl = 100.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 529);
						break;
					case 212000000:
						this.DrawXYGraphBox(79, 74, 530, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), 2000, 212000, 0, 80, 5, 0, 0);
						this.C_fr = 2.0;
						this.C_step = 2.0;
						this.C_num = 106;
						this.C_mult = 5;
						this.C_mode = 4;
						this.Cl = 100.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 529);
						break;
				}
			}
			// Mode 3 draws the same frames but with a vertical span of 0 to 50.
			if (this.MM == 3)
			{
				switch (SzVar.g_range)
				{
					case 4000:
						this.DrawXYGraphBox(44, 74, 595, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), 200, 3600, 0, 50, 6, 0, 0);
						this.Cmin = 0.2;
						this.Cmax = 3.6;
						this.C_num = 35;
						this.Cl = 3.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 594);
						break;
					case 9000:
						this.DrawXYGraphBox(74, 74, 540, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), 100, 9000, 0, 50, 6, 0, 0);
						this.Cmin = 0.1;
						this.Cmax = 9.0;
						this.C_num = 90;
						this.Cl = 4.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 539);
						break;
					case 20000:
						this.DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), 200, 20000, 0, 50, 6, 0, 0);
						this.Cmin = 0.2;
						this.Cmax = 20.0;
						this.C_num = 100;
						this.Cl = 5.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 599);
						break;
					case 300000:
					case 600000:
					case 1500000:
					case 3000000:
					case 9000000:
					case 12000000:
					case 18000000:
						this.DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), SzVar.g_range / 1000 / 30 / 2, SzVar.g_range / 1000, 0, 50, 6, 0, 0);
						this.Cmin = (double)SzVar.g_range / 1000000.0 / 30.0;
						this.Cmax = (double)SzVar.g_range / 1000000.0;
						this.C_num = 60;
						this.Cl = 6.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 599);
						break;
					case 35000000:
						this.DrawXYGraphBox(64, 74, 560, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), 500, 35000, 0, 50, 6, 0, 0);
						this.C_fr = 0.5;
						this.C_step = 0.5;
						this.C_num = 70;
						this.C_mult = 8;
						this.C_mode = 4;
						this.Cl = 100.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 559);
						break;
					case 106000000:
						this.DrawXYGraphBox(79, 74, 530, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), 1000, 106000, 0, 50, 6, 0, 0);
						this.C_fr = 1.0;
						this.C_step = 1.0;
						this.C_num = 106;
						this.C_mult = 5;
						this.C_mode = 4;
						this.Cl = 100.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 529);
						break;
					case 212000000:
						this.DrawXYGraphBox(79, 74, 530, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), 2000, 212000, 0, 50, 6, 0, 0);
						this.C_fr = 2.0;
						this.C_step = 2.0;
						this.C_num = 106;
						this.C_mult = 5;
						this.C_mode = 4;
						this.Cl = 100.0;
						this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 529);
						break;
				}
			}
			this.CPos = 0.0;
		}
		
		/// <summary>
		/// Saves the setup under the mode's measurement id only when dir_type is 1, the case in
		/// which NBR_1 always measures live; other dir_type values, and modes outside 1 to 3, save
		/// nothing.
		/// </summary>
		protected override void SaveSetup()
		{
			if (@var.dir_type == 1)
			{
				switch (this.MM)
				{
					case 1:
						this.SaveSetupP(113);
						break;
					case 2:
						this.SaveSetupP(114);
						break;
					case 3:
						this.SaveSetupP(115);
						break;
				}
			}
		}
		
		/// <summary>
		/// First stops any measurement in the same way as the stop branch of startstop_Click,
		/// except that fb6 is re-enabled only while measuring live. Then shows the current sweep as
		/// frequency and level columns in a modal NumRes dialog. A point still holding -1000
		/// appears as an empty level, and a range not in the switch shows no dialog.
		/// </summary>
		protected virtual void fb2_Click(object sender, EventArgs e)
		{
			// The arrays are sized to each range's point count; the 212000000 range reuses the
			// 106-element pair.
			string[] xstr = new string[35];
			string[] y = new string[35];
			string[] xstr2 = new string[90];
			string[] y2 = new string[90];
			string[] xstr3 = new string[100];
			string[] y3 = new string[100];
			string[] xstr4 = new string[60];
			string[] y4 = new string[60];
			string[] xstr5 = new string[70];
			string[] y5 = new string[70];
			string[] xstr6 = new string[106];
			string[] y6 = new string[106];
			string[] tstr = new string[2];
			this.MeasCmd.cmd = 1;
			this.SendMeasCmd(this.MeasCmd);
			this.startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
			this.MeasRunning = false;
			this.measstats.Text = txt.GetText(txt.START_WITHSTSPSTR);
			this.SetLabelSize(this.measstats);
			this.measstatm.Text = txt.GetText(txt.START_WITHSTSPSTR);
			this.SetLabelSize(this.measstatm);
			if (this.MRD == 0)
			{
				this.fb6.Enabled = true;
			}
			else
			{
				this.fb6.Enabled = false;
			}
			// Ranges above 20000 are listed in MHz, the rest in kHz.
			if (SzVar.g_range > 20000)
			{
				tstr[0] = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.MHZSTR) + "]";
				tstr[1] = txt.GetText(txt.LEVELSTR) + " [" + txt.GetText(txt.DBSTR) + "]";
			}
			else
			{
				tstr[0] = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
				tstr[1] = txt.GetText(txt.LEVELSTR) + " [" + txt.GetText(txt.DBSTR) + "]";
			}
			switch (SzVar.g_range)
			{
				case 4000:
					{
						double freq = 0.2;
						for (short i = 0; i < 35; i += 1)
						{
							xstr[(int)i] = freq.ToString("0.000");
							freq += 0.1;
							if (this.resultarray[(int)i] == -1000.0)
							{
								y[(int)i] = "";
							}
							else
							{
								y[(int)i] = this.resultarray[(int)i].ToString("0.0");
							}
						}
						// ShowDialog blocks until the list is closed, and the handler returns
						// right after.
						NumRes numRes = new NumRes(txt.GetText(txt.LISTSTR), ref tstr, ref xstr, ref y);
						numRes.ShowDialog();
						numRes = null;
						return;
					}
				case 9000:
					{
						double freq = 0.1;
						for (short i = 0; i < 90; i += 1)
						{
							xstr2[(int)i] = freq.ToString("0.000");
							freq += 0.1;
							if (this.resultarray[(int)i] == -1000.0)
							{
								y2[(int)i] = "";
							}
							else
							{
								y2[(int)i] = this.resultarray[(int)i].ToString("0.0");
							}
						}
						NumRes numRes2 = new NumRes(txt.GetText(txt.LISTSTR), ref tstr, ref xstr2, ref y2);
						numRes2.ShowDialog();
						numRes2 = null;
						return;
					}
				case 20000:
					{
						double freq = 0.2;
						for (short i = 0; i < 100; i += 1)
						{
							xstr3[(int)i] = freq.ToString("0.000");
							freq += 0.2;
							if (this.resultarray[(int)i] == -1000.0)
							{
								y3[(int)i] = "";
							}
							else
							{
								y3[(int)i] = this.resultarray[(int)i].ToString("0.0");
							}
						}
						NumRes numRes3 = new NumRes(txt.GetText(txt.LISTSTR), ref tstr, ref xstr3, ref y3);
						numRes3.ShowDialog();
						numRes3 = null;
						return;
					}
				case 300000:
				case 600000:
				case 1500000:
				case 3000000:
				case 9000000:
				case 12000000:
				case 18000000:
					{
						double freq = (double)SzVar.g_range / 30.0 / 1000.0 / 1000.0 / 2.0;
						for (short i = 0; i < 60; i += 1)
						{
							xstr4[(int)i] = freq.ToString("0.000");
							freq += (double)SzVar.g_range / 30.0 / 1000.0 / 1000.0 / 2.0;
							if (this.resultarray[(int)i] == -1000.0)
							{
								y4[(int)i] = "";
							}
							else
							{
								y4[(int)i] = this.resultarray[(int)i].ToString("0.0");
							}
						}
						NumRes numRes4 = new NumRes(txt.GetText(txt.LISTSTR), ref tstr, ref xstr4, ref y4);
						numRes4.ShowDialog();
						numRes4 = null;
						return;
					}
				case 35000000:
					{
						double freq = 0.5;
						double freqStep = 0.5;
						for (short i = 0; i < 70; i += 1)
						{
							xstr5[(int)i] = freq.ToString("0.000");
							freq += freqStep;
							if (this.resultarray[(int)i] == -1000.0)
							{
								y5[(int)i] = "";
							}
							else
							{
								y5[(int)i] = this.resultarray[(int)i].ToString("0.0");
							}
						}
						NumRes numRes5 = new NumRes(txt.GetText(txt.LISTSTR), ref tstr, ref xstr5, ref y5);
						numRes5.ShowDialog();
						numRes5 = null;
						return;
					}
				case 106000000:
					{
						double freq = 1.0;
						double freqStep = 1.0;
						for (short i = 0; i < 106; i += 1)
						{
							xstr6[(int)i] = freq.ToString("0.000");
							freq += freqStep;
							if (this.resultarray[(int)i] == -1000.0)
							{
								y6[(int)i] = "";
							}
							else
							{
								y6[(int)i] = this.resultarray[(int)i].ToString("0.0");
							}
						}
						NumRes numRes6 = new NumRes(txt.GetText(txt.LISTSTR), ref tstr, ref xstr6, ref y6);
						numRes6.ShowDialog();
						numRes6 = null;
						return;
					}
				case 212000000:
					{
						double freq = 2.0;
						double freqStep = 2.0;
						for (short i = 0; i < 106; i += 1)
						{
							xstr6[(int)i] = freq.ToString("0.000");
							freq += freqStep;
							if (this.resultarray[(int)i] == -1000.0)
							{
								y6[(int)i] = "";
							}
							else
							{
								y6[(int)i] = this.resultarray[(int)i].ToString("0.0");
							}
						}
						NumRes numRes7 = new NumRes(txt.GetText(txt.LISTSTR), ref tstr, ref xstr6, ref y6);
						numRes7.ShowDialog();
						numRes7 = null;
						return;
					}
			}
		}
		
		private void fb4_Click(object sender, EventArgs e)
		{
			// Picks the dialog type from the frequency band: 2 below 10000 Hz in single view or
			// for ranges up to 20000 in sweep view, otherwise 1 (for example, g_frequency 5000
			// gives 2). After the modal ImpSetup closes, the labels are refreshed and a running
			// measurement is restarted with the new impedance. StartMeas raises the sequence
			// number, so replies to the old command are dropped; the shown result is then cleared.
			int type;
			if (SzVar.g_sm_mode == 0)
			{
				if (SzVar.g_frequency < 10000)
				{
					type = 2;
				}
				else
				{
					type = 1;
				}
			}
			else if (SzVar.g_range > 20000)
			{
				type = 1;
			}
			else
			{
				type = 2;
			}
			ImpSetup impSetup = new ImpSetup(type);
			impSetup.ShowDialog();
			impSetup = null;
			this.parameter_kiir();
			if (this.MeasRunning)
			{
				this.StartMeas();
			}
			this.ClearResult();
		}
		
		private void fb5_Click(object sender, EventArgs e)
		{
			// Single view: FrequencySetup gets this form and the running state. par_freq_korrekcio
			// then adjusts the impedance for the new frequency before the labels refresh and a
			// running measurement restarts.
			if (SzVar.g_sm_mode == 0)
			{
				FrequencySetup frequencySetup = new FrequencySetup();
				frequencySetup.szulo = this;
				frequencySetup.meresfut = this.MeasRunning;
				frequencySetup.ShowDialog();
				frequencySetup = null;
				this.par_freq_korrekcio();
				this.parameter_kiir();
				if (this.MeasRunning)
				{
					this.StartMeas();
				}
			}
			else
			{
				// Sweep view: GFast picks GFrangeSetup over FrangeSetup. A new range can change
				// the point count and the axis, so the graph box is rebuilt and the list disabled
				// before any restart.
				if (!@var.options.GFast)
				{
					FrangeSetup frangeSetup = new FrangeSetup(0);
					frangeSetup.ShowDialog();
					frangeSetup = null;
				}
				else
				{
					GFrangeSetup gFrangeSetup = new GFrangeSetup();
					gFrangeSetup.ShowDialog();
					gFrangeSetup = null;
				}
				this.par_range_korrekcio();
				this.parameter_kiir();
				this.Resultready = false;
				this.fb2.Enabled = false;
				this.DrawXYGraphBoxdispose();
				this.drawboxrange();
				MeasForm.gresb.MouseDown += new MouseEventHandler(this.Cgresb_MouseDown);
				if (this.MeasRunning)
				{
					this.StartMeas();
				}
				this.DrawResultCursor();
			}
			// ClearResult runs in both views after any change, so no result from the old setting
			// stays valid or savable.
			this.ClearResult();
		}
		
		/// <summary>
		/// Toggles between single-frequency and sweep view by flipping SzVar.g_sm_mode and swapping
		/// button captions and visible labels. It draws the graph box and cursor when entering
		/// sweep and disposes of them when leaving. Each direction then applies the matching
		/// impedance correction: leaving a 4000 range for a frequency of 1000000 turns impedance
		/// 600 back to 100. startstop_Click disables this button when it starts a measurement.
		/// </summary>
		private void fb6_Click(object sender, EventArgs e)
		{
			if (SzVar.g_sm_mode == 0)
			{
				switch (this.MM)
				{
					case 1:
						this.HeadMenu.Text = txt.GetText(txt.NEXT_LOSS_SWEEPSTR);
						break;
					case 2:
						this.HeadMenu.Text = txt.GetText(txt.BALANCE_SWEEPSTR);
						break;
					case 3:
						this.HeadMenu.Text = txt.GetText(txt.RETLOSS_SWEEPSTR);
						break;
				}
				SzVar.g_sm_mode = 1;
				this.fb6.Text = txt.GetText(txt.EGY_FREQUSTR);
				this.fb5.Text = txt.GetText(txt.RANGESTR);
				this.fb2.Text = txt.GetText(txt.LISTSTR);
				this.fb2.Enabled = false;
				if (!@var.options.GFast)
				{
					this.fb4.Text = txt.GetText(txt.IMPEDANCESTR);
					if (this.MRD == 0)
					{
						this.fb4.Enabled = true;
					}
					else
					{
						this.fb4.Enabled = false;
					}
				}
				else
				{
					this.fb4.Text = "";
					this.fb4.Enabled = false;
				}
				this.DL1B.Visible = false;
				this.DL3B.Visible = false;
				this.DL1A.Visible = false;
				this.DL3A.Visible = false;
				this.DL2A.Visible = false;
				this.DL2B.Visible = false;
				this.RL.Visible = false;
				this.scindi.Visible = false;
				this.scale.Visible = false;
				this.ML1A.Visible = true;
				this.ML1B.Visible = true;
				this.measstats.Visible = false;
				this.measstatm.Visible = true;
				this.Resultready = false;
				this.drawboxrange();
				MeasForm.gresb.MouseDown += new MouseEventHandler(this.Cgresb_MouseDown);
				this.ShowCursor();
				// Impedance is corrected for the range last, and parameter_kiir below shows the
				// result.
				this.par_range_korrekcio();
			}
			else
			{
				switch (this.MM)
				{
					case 1:
						this.HeadMenu.Text = txt.GetText(txt.NEXT_LOSS_1FREQUENCYSTR);
						break;
					case 2:
						this.HeadMenu.Text = txt.GetText(txt.BALANCE_1FREQUENCYSTR);
						break;
					case 3:
						this.HeadMenu.Text = txt.GetText(txt.RETLOSS_1FREQUENCYSTR);
						break;
				}
				SzVar.g_sm_mode = 0;
				this.fb5.Text = txt.GetText(txt.FREQENCYSTR);
				this.fb6.Text = txt.GetText(txt.SWEEPSTR);
				this.fb2.Text = "";
				this.fb2.Enabled = false;
				if (!@var.options.GFast)
				{
					this.fb4.Text = txt.GetText(txt.IMPEDANCESTR);
					if (this.MRD == 0)
					{
						this.fb4.Enabled = true;
					}
					else
					{
						this.fb4.Enabled = false;
					}
				}
				else
				{
					this.fb4.Enabled = false;
					this.fb4.Text = "";
				}
				this.ML1A.Visible = false;
				this.ML1B.Visible = false;
				this.measstatm.Visible = false;
				this.DL1B.Visible = true;
				this.DL3B.Visible = true;
				this.DL1A.Visible = true;
				this.DL3A.Visible = true;
				this.RL.Visible = true;
				this.DL2A.Visible = true;
				this.DL2B.Visible = true;
				this.scale.Visible = true;
				this.scindi.Visible = false;
				this.measstats.Visible = true;
				this.DrawXYGraphBoxdispose();
				this.DelCursor();
				this.par_freq_korrekcio();
			}
			this.parameter_kiir();
			this.ClearResult();
		}
		
		/// <summary>
		/// Frequencies below 10000 force impedance 600. At or above 10000, 600 reverts to 100 and
		/// any other impedance is kept: 5000 gives 600, and 1000000 with 600 gives 100.
		/// </summary>
		public override void par_freq_korrekcio()
		{
			if (SzVar.g_frequency < 10000)
			{
				SzVar.g_impedance = 600;
			}
			else if (SzVar.g_impedance == 600)
			{
				SzVar.g_impedance = 100;
			}
		}
		
		/// <summary>
		/// Same rule by range: 4000, 9000 and 20000 force 600, while other ranges turn 600 into 100
		/// and keep any other value.
		/// </summary>
		protected virtual void par_range_korrekcio()
		{
			if (SzVar.g_range == 4000 || SzVar.g_range == 9000 || SzVar.g_range == 20000)
			{
				SzVar.g_impedance = 600;
			}
			else if (SzVar.g_impedance == 600)
			{
				SzVar.g_impedance = 100;
			}
		}
		
		/// <summary>
		/// Writes the impedance to the labels of both views and the frequency in kHz to DL3B,
		/// whichever view is visible, so a later toggle shows current values.
		/// </summary>
		protected virtual void parameter_kiir()
		{
			this.DL2B.Text = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
			this.SetLabelSize(this.DL2B);
			this.ML1B.Text = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
			this.SetLabelSize(this.ML1B);
			this.DL3B.Text = (SzVar.g_frequency / 1000.0).ToString("0.000 ") + txt.GetText(txt.KHZSTR);
			this.SetLabelSize(this.DL3B);
		}
		
		/// <summary>
		/// Sends one level command built from the mode and the SzVar settings. Each call increments
		/// LevelCmd.sn first, and RespondToMessage accepts only replies carrying that number.
		/// Frequencies and steps are sent as twice the Hz value that the list shows: single view
		/// sends g_frequency × 2, and the 4000 range sends 400 and 200 for points at 0.2 kHz spaced
		/// 0.1 kHz.
		/// </summary>
		public override void StartMeas()
		{
			this.LevelCmd.sn++;
			// The mode picks the command's meas code; for a mode outside 1 to 3 the previous code
			// stays.
			switch (this.MM)
			{
				case 1:
					this.LevelCmd.meas = 4;
					break;
				case 2:
					this.LevelCmd.meas = 7;
					break;
				case 3:
					this.LevelCmd.meas = 6;
					break;
			}
			this.LevelCmd.imped = (short)SzVar.g_impedance;
			this.LevelCmd.level = -600;
			if (SzVar.g_sm_mode == 0)
			{
				// Single view is sent as one point with step 0.
				this.LevelCmd.freq = SzVar.g_frequency * 2;
				this.LevelCmd.step = 0;
				this.LevelCmd.num = 1;
				this.LevelCmd.smode = 1;
			}
			else
			{
				switch (SzVar.g_range)
				{
					case 4000:
						this.LevelCmd.freq = 400;
						this.LevelCmd.step = 200;
						this.LevelCmd.num = 35;
						this.LevelCmd.smode = 1;
						break;
					case 9000:
						this.LevelCmd.freq = 200;
						this.LevelCmd.step = 200;
						this.LevelCmd.num = 90;
						this.LevelCmd.smode = 1;
						break;
					case 20000:
						this.LevelCmd.freq = 400;
						this.LevelCmd.step = 400;
						this.LevelCmd.num = 100;
						this.LevelCmd.smode = 1;
						break;
					case 300000:
					case 600000:
					case 1500000:
					case 3000000:
					case 9000000:
					case 12000000:
					case 18000000:
						// Start and step are range / 30 in the sent units; for example, 9000000
						// gives 300000, which is 0.15 MHz once halved, the first of the 60 listed
						// points.
						this.LevelCmd.freq = SzVar.g_range * 2 / 30 / 2;
						this.LevelCmd.step = SzVar.g_range * 2 / 30 / 2;
						this.LevelCmd.num = 60;
						this.LevelCmd.smode = 1;
						break;
					case 35000000:
						this.LevelCmd.freq = 1000000;
						this.LevelCmd.step = 1000000;
						this.LevelCmd.num = 70;
						this.LevelCmd.smode = 1;
						break;
					case 106000000:
						this.LevelCmd.freq = 2000000;
						this.LevelCmd.step = 2000000;
						this.LevelCmd.num = 106;
						this.LevelCmd.smode = 1;
						break;
					case 212000000:
						this.LevelCmd.freq = 4000000;
						this.LevelCmd.step = 4000000;
						this.LevelCmd.num = 106;
						this.LevelCmd.smode = 1;
						break;
				}
			}
			// These fields are the same in every mode and view. A sweep range missing from the
			// switch above keeps the previous freq, step and num.
			this.LevelCmd.rep = 250;
			this.LevelCmd.rxgain = -1;
			this.LevelCmd.txfreq = 0;
			this.LevelCmd.tximped = (short)SzVar.g_impedance;
			this.SendMeasCmd(this.LevelCmd);
		}
		
		/// <summary>
		/// Stop: sends MeasCmd with cmd 1, sets the button to LGREENBUTTONCOLOR, resets both status
		/// labels and re-enables the view toggle. Start: clears the old result before StartMeas so
		/// nothing from an earlier run stays valid, then sets REDBUTTONCOLOR and disables the view
		/// toggle until stopped.
		/// </summary>
		protected override void startstop_Click(object sender, EventArgs e)
		{
			if (this.MeasRunning)
			{
				this.MeasCmd.cmd = 1;
				this.SendMeasCmd(this.MeasCmd);
				this.startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
				this.MeasRunning = false;
				this.measstats.Text = txt.GetText(txt.START_WITHSTSPSTR);
				this.SetLabelSize(this.measstats);
				this.measstatm.Text = txt.GetText(txt.START_WITHSTSPSTR);
				this.SetLabelSize(this.measstatm);
				this.fb6.Enabled = true;
				return;
			}
			this.ClearResult();
			this.startstopButton.BackColor = Const.REDBUTTONCOLOR;
			this.MeasRunning = true;
			this.StartMeas();
			this.measstats.Text = txt.GetText(txt.MEASPROGRESSSTR);
			this.SetLabelSize(this.measstats);
			this.measstatm.Text = txt.GetText(txt.MEASPROGRESSSTR);
			this.SetLabelSize(this.measstatm);
			this.fb6.Enabled = false;
		}
		
		/// <summary>
		/// Single view resets the readout text and hides the marker. Sweep view redraws an empty
		/// frame (which also clears resultarray when measuring live), marks no result ready and
		/// redraws the cursor. In both views the result becomes invalid and unsaved, and save stays
		/// disabled until RespondToMessage accepts a new reply.
		/// </summary>
		protected virtual void ClearResult()
		{
			if (SzVar.g_sm_mode == 0)
			{
				this.RL.Text = txt.GetText(txt.DBMSTR);
				this.SetLabelSize(this.RL);
				this.scindi.Visible = false;
			}
			else
			{
				this.DrawXYGraphBoxdispose();
				this.drawboxrange();
				MeasForm.gresb.MouseDown += new MouseEventHandler(this.Cgresb_MouseDown);
				this.Resultready = false;
				this.DrawResultCursor();
			}
			if (SzVar.g_sm_mode == 1)
			{
				this.fb2.Enabled = false;
			}
			this.ValidRes = false;
			this.ResultNotSaved = true;
			this.saveButton.Enabled = false;
		}
		
		/// <summary>
		/// Shows the result held in LRes when measuring live, or in resultarray for a stored file.
		/// The live level is data[0] divided by 100, so 4250 becomes 42.5.
		/// </summary>
		protected virtual void ViewResult()
		{
			if (SzVar.g_sm_mode == 0)
			{
				double level;
				if (this.MRD == 0)
				{
					level = (double)this.LRes.Res.data[0] / 100.0;
					this.resultarray[0] = level;
				}
				else
				{
					level = this.resultarray[0];
				}
				this.RL.Text = level.ToString("0.0 ") + txt.GetText(txt.DBSTR);
				this.SetLabelSize(this.RL);
				// Only the marker is clamped to its scale; it is placed at an offset minus level ×
				// pixels per dB, rounded. Mode 1 uses 632 − 6 per dB over 0 to 100, so 42.5 gives
				// 377 and the image sits 8 pixels left, at 369. Mode 2 uses 627 − 8.5 per dB over
				// 0 to 70, and mode 3 uses 632 − 12 per dB over 0 to 50.
				switch (this.MM)
				{
					case 1:
						if (level < 0.0)
						{
							level = 0.0;
						}
						if (level > 100.0)
						{
							level = 100.0;
						}
						{
							int pos = (int)(632.0 - level * 6.0 + 0.5);
							this.scindi.Location = new Point(pos - 8, 160);
							this.scindi.Visible = true;
							return;
						}
					case 2:
						if (level < 0.0)
						{
							level = 0.0;
						}
						if (level > 70.0)
						{
							level = 70.0;
						}
						{
							int pos = (int)(627.0 - level * 8.5 + 0.5);
							this.scindi.Location = new Point(pos - 8, 160);
							this.scindi.Visible = true;
							return;
						}
					case 3:
						if (level < 0.0)
						{
							level = 0.0;
						}
						if (level > 50.0)
						{
							level = 50.0;
						}
						{
							int pos = (int)(632.0 - level * 12.0 + 0.5);
							this.scindi.Location = new Point(pos - 8, 160);
							this.scindi.Visible = true;
							return;
						}
					default:
						return;
				}
			}
			else
			{
				double level;
				// Live sweep: each reply carries one point at LRes.Res.index. The raw level goes
				// into resultarray, and a copy clamped to the graph span (0 to 80 for modes 1 and
				// 2, 0 to 50 for mode 3) goes into cresultarray.
				if (this.MRD == 0)
				{
					level = (double)this.LRes.Res.data[0] / 100.0;
					this.resultarray[(int)this.LRes.Res.index] = level;
					switch (this.MM)
					{
						case 1:
							if (level < 0.0)
							{
								level = 0.0;
							}
							if (level > 80.0)
							{
								level = 80.0;
							}
							break;
						case 2:
							if (level < 0.0)
							{
								level = 0.0;
							}
							if (level > 80.0)
							{
								level = 80.0;
							}
							break;
						case 3:
							if (level < 0.0)
							{
								level = 0.0;
							}
							if (level > 50.0)
							{
								level = 50.0;
							}
							break;
					}
					this.cresultarray[(int)this.LRes.Res.index] = level;
				}
				else
				{
					// Stored sweep: the first 110 entries are clamped, which covers the largest
					// sweep of 106 points. Unmeasured -1000 entries become 0 here, but the count
					// below keeps them from being drawn.
					for (short i = 0; i < 110; i += 1)
					{
						level = this.resultarray[(int)i];
						switch (this.MM)
						{
							case 1:
								if (level < 0.0)
								{
									level = 0.0;
								}
								if (level > 80.0)
								{
									level = 80.0;
								}
								break;
							case 2:
								if (level < 0.0)
								{
									level = 0.0;
								}
								if (level > 80.0)
								{
									level = 80.0;
								}
								break;
							case 3:
								if (level < 0.0)
								{
									level = 0.0;
								}
								if (level > 50.0)
								{
									level = 50.0;
								}
								break;
						}
						this.cresultarray[(int)i] = level;
					}
				}
				// Point count and pixels per point for each range; their product equals the frame
				// width that drawboxrange draws.
				short pointWidth = 0;
				short pointCount = 0;
				switch (SzVar.g_range)
				{
					case 4000:
						pointCount = 35;
						pointWidth = 17;
						break;
					case 9000:
						pointCount = 90;
						pointWidth = 6;
						break;
					case 20000:
						pointCount = 100;
						pointWidth = 6;
						break;
					case 300000:
					case 600000:
					case 1500000:
					case 3000000:
					case 9000000:
					case 12000000:
					case 18000000:
						pointCount = 60;
						pointWidth = 10;
						break;
					case 35000000:
						pointCount = 70;
						pointWidth = 8;
						break;
					case 106000000:
						pointCount = 106;
						pointWidth = 5;
						break;
					case 212000000:
						pointCount = 106;
						pointWidth = 5;
						break;
				}
				// Each point fills pointWidth columns at height 220 − 200 × level / 80 (divided by
				// 50 for mode 3), rounded: 0 dB gives 220, 40 dB gives 120 and 80 dB gives 20.
				for (short i = 0; i < pointCount; i += 1)
				{
					for (short j = 0; j < pointWidth; j += 1)
					{
						switch (this.MM)
						{
							case 1:
							case 2:
								this.disparray[i * pointWidth + j] = (short)(220.0 - 200.0 * this.cresultarray[(int)i] / 80.0 + 0.5);
								break;
							case 3:
								this.disparray[i * pointWidth + j] = (short)(220.0 - 200.0 * this.cresultarray[(int)i] / 50.0 + 0.5);
								break;
						}
					}
				}
				// measured is the index of the first -1000 entry, which is how many points have
				// arrived when they come in index order. With 10 points on the 4000 range,
				// DrawGraph draws columns 0 to 10 × 17 − 1 = 169.
				short measured = 0;
				for (; measured < 600; measured += 1)
				{
					if (this.resultarray[(int)measured] == -1000.0)
					{
						break;
					}
				}
				this.DrawGraph(this.disparray, Const.GRAPHRESULTPEN, true, 0, (int)measured * (int)pointWidth - 1);
				this.Resultready = true;
				// The cursor moves to the index of the last reply held in LRes.
				this.CPos = (double)this.LRes.Res.index;
				this.DrawResultCursor();
				return;
			}
		}
		
		/// <summary>
		/// Drains every pending result with GetMeasRes until it returns 0, so one message can
		/// handle several replies. Replies are parsed only while a measurement runs, and shown only
		/// when res is 8 and sn matches the last StartMeas, so replies after a stop or to an
		/// earlier command are dropped. An accepted reply makes the result valid and savable, and
		/// in sweep view it enables the list.
		/// </summary>
		public override void RespondToMessage(int x, int y)
		{
			while (this.GetMeasRes(ref this.measresbuf) != 0)
			{
				if (this.MeasRunning)
				{
					this.LRes.Res = this.ReadStruct<LevelRes.levelresstruct>(this.measresbuf);
					if (this.LRes.Res.res == 8 && this.LevelCmd.sn == this.LRes.Res.sn)
					{
						this.ViewResult();
						this.ValidRes = true;
						this.ResultNotSaved = true;
						this.saveButton.Enabled = true;
						if (SzVar.g_sm_mode == 1)
						{
							this.fb2.Enabled = true;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Stops any measurement in the same way as the stop branch of startstop_Click before SRB
		/// writes filenev. With MeasRunning false, RespondToMessage stops changing the result while
		/// it is saved. The method always returns true.
		/// </summary>
		protected override bool SaveResultBin(string filenev)
		{
			this.MeasCmd.cmd = 1;
			this.SendMeasCmd(this.MeasCmd);
			this.startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
			this.MeasRunning = false;
			this.measstats.Text = txt.GetText(txt.START_WITHSTSPSTR);
			this.SetLabelSize(this.measstats);
			this.measstatm.Text = txt.GetText(txt.START_WITHSTSPSTR);
			this.SetLabelSize(this.measstatm);
			this.fb6.Enabled = true;
			this.SRB(filenev);
			return true;
		}
	}
}
