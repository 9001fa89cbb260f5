using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;  //for imageformat
using System.Windows.Forms;  //for Timer


namespace DorroDor
{
	/// <summary>
	/// Summary description for TdrMeas
	/// </summary> 
	internal class TdrMeas : MeasForm
	{
		/// <summary>
		/// Command sent for a normal trace. In Setup mode the constructor fills every field once.
		/// StartMeas then refreshes range, pulse, gain and dg from the current ids and increments
		/// sn, and RespondToMessage accepts only replies that carry the same sn.
		/// </summary>
		protected CommonForm.tdrcmdstruct TdrCmd = new CommonForm.tdrcmdstruct();
		/// <summary>
		/// Holds the last single-trace result in Res and the two-trace record in Res2.
		/// LoadResultBin and RespondToMessage fill it, and SaveResultBin writes it with the current
		/// cursor and marker positions.
		/// </summary>
		protected TdrRes TdrRes  = new TdrRes(); 
        /// <summary>
        /// Search command (cmd 16) sent by StartMeas in place of TdrCmd while both autorange and
        /// auto_range_meas are set.
        /// </summary>
        protected CommonForm.autotdrcmdstruct AutoTdrCmd = new CommonForm.autotdrcmdstruct();
        /// <summary>
        /// Search reply: num is the candidate count and data holds the candidates, each with a
        /// range, a pulse, a gain and a sample index. The candidates are addressed by
        /// TdrValue.FoundAct - 1, because FoundAct counts from 1.
        /// </summary>
        protected CommonForm.autotdrresstruct AutoTdrRes = new CommonForm.autotdrresstruct();

		/// <summary>
		/// Setting buttons created in the constructor on the row at y 440, 100 pixels apart.
		/// FoundButton is created later, next to the auto maximum label, and stays hidden until
		/// SetAutoButtons shows it.
		/// </summary>
		protected Button PvButton;
		protected Button RangeButton;
		protected Button GainButton;
		protected Button PulseButton;
		protected Button SmoothButton;
		protected Button ZoomButton;
		protected Button CursorButton;
		protected Button MarkerButton;
        protected Button FoundButton;

		/// <summary>
		/// Value labels under the buttons and along the graph. Most of them are rewritten by
		/// WriteCurPos, WriteMinMax, PvValProc or SetPulseVsRange and then resized with
		/// SetLabelSize.
		/// </summary>
		private Label pvvalLabel;
		private Label rangeLabel;
		private Label gainLabel;
		private Label pulseLabel;
		private Label smoothLabel;
		private Label zoomLabel;
		private Label modeLabel1;
		private Label modeLabel2;
		private Label cursorLabel1;
		private Label cursorLabel2;
		private Label markerLabel1;
		private Label markerLabel2;
		private Label curminmarkLabel1;
		private Label curminmarkLabel2;
        private Label AutoTdrMaxLabel1;
        private Label AutoTdrMaxLabel2;
        private Label AutoTdrFoundLabel2;
	    private Label dispminLabel;
		private Label dispmaxLabel;
		/// <summary>
		/// gres shows gcurbmp. gresbmp holds only the traces; DrawCursor copies it into gcurbmp and
		/// draws the cursor lines there, so moving a cursor does not redraw the trace. The 642 x
		/// 262 size matches the 641 and 261 pixel clamps used when drawing.
		/// </summary>
		private System.Windows.Forms.PictureBox gres;
		private Bitmap gresbmp = new Bitmap(642,262);
		private Bitmap gcurbmp = new Bitmap(642,262);
		/// <summary>
		/// CursorTimer repeats cursor and marker steps every 200 ms while a left or right arrow is
		/// held. ShiftTimer repeats shift or Pv steps; its first tick comes after 1000 ms and later
		/// ticks every 200 ms.
		/// </summary>
		private System.Windows.Forms.Timer CursorTimer;
		private System.Windows.Forms.Timer ShiftTimer;
		/// <summary>
		/// Overview strip: 1596 samples sampled every 12th give 133 columns, which matches the
		/// 133-pixel width.
		/// </summary>
		private System.Windows.Forms.PictureBox gzoom;
		private Bitmap gzoombmp = new Bitmap(133,57);
		/// <summary>
		/// Reassigned with Graphics.FromImage to whichever bitmap the current drawing method
		/// targets.
		/// </summary>
		private Graphics lineGraphics;
        
		/// <summary>
		/// Vertical offset in pixels of the second trace, kept within -130..130 by the arrow
		/// handlers and Shift_Tick. DrawGraph receives -L2Yshift, so a positive value moves the
		/// trace up.
		/// </summary>
		private int L2Yshift = 20;

		/// <summary>
		/// Set by LoadRes when line-1 or line-2 data arrives. In L1andL2 mode both must be set
		/// before RespondToMessage marks the result valid, and ResToGraph clears them once the pair
		/// is copied for drawing.
		/// </summary>
		private bool Res1Ok = false;
		private bool Res2Ok = false;
		/// <summary>
		/// Set by PvValProc when the propagation value is clamped at its maximum or minimum;
		/// SetUpDownButtonsState then disables the matching arrow.
		/// </summary>
		private bool pvlimitmax = false;
		private bool pvlimitmin = false;
		/// <summary>
		/// Direction for Shift_Tick: 1 means up and 0 means down, set by the up and down MouseDown
		/// handlers.
		/// </summary>
		private int ShiftDir = 1;
		/// <summary>
		/// Enabled flags saved by save_disable_buttonstate in the order save, print screen, help,
		/// esc, start/stop, and restored by load_buttonstate in the same order.
		/// </summary>
		private bool[] buttonstate = new Boolean[5];
		private string modestr;
		/// <summary>
		/// Help topic key passed to HelpDisp; the constructor sets it from the measurement mode.
		/// </summary>
		private string helpcim = "L1_L2_hlp";
		/// <summary>
		/// Zoom factor taken from var.TDRZoom. SetTdrZoom shows the whole trace for 1 and a window
		/// of 1595 / tdrzoom samples otherwise.
		/// </summary>
		private int tdrzoom = 1;
		/// <summary>
		/// autorange marks one of the two auto modes for the whole life of the form.
		/// auto_range_meas marks that the next start sends the search command; it is cleared once
		/// search results are handled and set again when a normal run in auto mode is stopped.
		/// </summary>
		private bool autorange = false;
        private bool auto_range_meas = false;
		/// <summary>
		/// Inclusive sample window currently shown, within 0..1595. SetTdrZoom sets it, and the
		/// drawing, cursor clamping and min/max labels read it.
		/// </summary>
		private int firstpoint = 0;
		private int lastpoint = 1595;
		private short[] l1res = new short[1596];
		private short[] l2res = new short[1596];
		private short[] lminres = new short[1596];
		private short[] lmaxres = new short[1596];
		/// <summary>
		/// Step directions for the cursor and the marker, 0 for left and 1 for right, set by the
		/// left and right MouseDown handlers and read by Cursor_Tick.
		/// </summary>
		private int CurDir = 1;
		private int MarkDir = 1;

        /// <summary>
        /// Busy window shown during an auto search. startstop_Click hides it and sets it to null
        /// when the follow-up call arrives.
        /// </summary>
        private PleaseWait pw;

		/// <summary>
		/// Chooses what the up and down arrows change. Off leaves the arrows disabled, except in
		/// the two compare modes, where SetUpDownButtonsState turns Off into L2Shift.
		/// </summary>
		private enum SettingSateType
		{
            Off     = 0,
            Range   = 1,
            Gain    = 2,
            Pulse   = 3,
            Smooth  = 4,
            Zoom    = 5,
            L2Shift = 6,
            Pv      = 7,
            Found   = 8
		}
		/// <summary>
		/// One row of the default table: an upper range value, the pulse to use up to that range,
		/// and four gains chosen by the cable diameter class in setdefaultpar.
		/// </summary>
		public struct DEFTABSTRUCT 
		{
			public short range;
			public var.TDRPulseType pulse;
			public var.TDRGainType[] gain;
			public DEFTABSTRUCT(short inrange, var.TDRPulseType inpulse, var.TDRGainType ingain1, var.TDRGainType ingain2, var.TDRGainType ingain3, var.TDRGainType ingain4)
			{
				gain = new var.TDRGainType[4];
				range = inrange;
				pulse = inpulse;
				gain[0] = ingain1;
				gain[1] = ingain2;
				gain[2] = ingain3;
				gain[3] = ingain4;
			}
		}
		/// <summary>
		/// Rows in ascending range order; setdefaultpar takes the first row whose range is not
		/// below the current range.
		/// </summary>
		private DEFTABSTRUCT[] deftab = new DEFTABSTRUCT[]
			{
				new DEFTABSTRUCT( 160, var.TDRPulseType.ns6,  var.TDRGainType.dB0,  var.TDRGainType.dB0,  var.TDRGainType.dB0,  var.TDRGainType.dB0),
				new DEFTABSTRUCT( 320, var.TDRPulseType.ns6,  var.TDRGainType.dB6,  var.TDRGainType.dB0,  var.TDRGainType.dB0,  var.TDRGainType.dB0),
				new DEFTABSTRUCT( 640, var.TDRPulseType.ns6, var.TDRGainType.dB18, var.TDRGainType.dB12, var.TDRGainType.dB12,  var.TDRGainType.dB6),
				new DEFTABSTRUCT(1600, var.TDRPulseType.ns30, var.TDRGainType.dB24, var.TDRGainType.dB24, var.TDRGainType.dB18, var.TDRGainType.dB18),
				new DEFTABSTRUCT(3200, var.TDRPulseType.ns300,var.TDRGainType.dB30, var.TDRGainType.dB30, var.TDRGainType.dB18, var.TDRGainType.dB12),
				new DEFTABSTRUCT(6400, var.TDRPulseType.us1, var.TDRGainType.dB66, var.TDRGainType.dB54, var.TDRGainType.dB48, var.TDRGainType.dB36),
				new DEFTABSTRUCT(16000, var.TDRPulseType.us3, var.TDRGainType.dB84, var.TDRGainType.dB72, var.TDRGainType.dB54, var.TDRGainType.dB48),
				new DEFTABSTRUCT(32000, var.TDRPulseType.us6, var.TDRGainType.dB90, var.TDRGainType.dB78, var.TDRGainType.dB60, var.TDRGainType.dB54)
			};

        /// <summary>
        /// Current arrow target. The setting buttons toggle it, and SetUpDownButtonsState and the
        /// arrow handlers read it.
        /// </summary>
        private SettingSateType SettingState;

        /// <summary>
        /// Builds the whole screen. The order of steps matters: labels are created before
        /// PvValProc, SetAutoButtons and setdefaultpar write to them, and the commands are filled
        /// before SendMeasNotify. The zoom window is computed before the first drawing, and in Open
        /// mode the form prints itself and closes before the constructor returns.
        /// </summary>
        public TdrMeas()
		{
			modestr = txt.GetText(txt.L1STR);

			// Temporary step; SetTdrZoom replaces it before any trace or cursor is drawn.
			TdrValue.PixStep = 1.0f;

			//names
			this.Name = "tdrmeas";
            HeadMenu.Text = txt.GetText(txt.TDRSTR);
            fb1.Visible = false;
            fb2.Visible = false;
            fb3.Visible = false;
            fb4.Visible = false;
            fb5.Visible = false;
            fb6.Visible = false;

            // Gives the candidate array its 24 entries before any search reply arrives; the auto
            // mode cases allocate it again.
            AutoTdrRes.data = new CommonForm.AUTTDR[24];
			//buttons
			switch(var.pvunit)
			{
				case var.PvType.PVF:
					PvButton = CreateTxtButton("pvb", txt.PVFSTR,       1, 440, 98, 39, new System.EventHandler(Pv_Click));
					break;
				case var.PvType.VOP:
					PvButton = CreateTxtButton("pvb", txt.VOPSTR,       1, 440, 98, 39, new System.EventHandler(Pv_Click));
					break;
				case var.PvType.PV:
					PvButton = CreateTxtButton("pvb", txt.VPER2STR,       1, 440, 98, 39, new System.EventHandler(Pv_Click));
					break;
				case var.PvType.Vper2:
					PvButton = CreateTxtButton("pvb", txt.VPER2STR,       1, 440, 98, 39, new System.EventHandler(Pv_Click));
					break;
			}			
			// Buttons sit 100 pixels apart with a width of 98 on the row at y 440.
			RangeButton  = CreateTxtButton("rangeb",   txt.RANGESTR,  101, 440, 98, 39, new System.EventHandler(Range_Click));
			GainButton   = CreateTxtButton("gainb",     txt.GAINSTR,  201, 440, 98, 39, new System.EventHandler(Gain_Click));
			PulseButton  = CreateTxtButton("pulseb",   txt.PULSESTR,  301, 440, 98, 39, new System.EventHandler(Pulse_Click));
			// With a loaded cable SetPulseVsRange pins the pulse to a single value, so the pulse
			// button has nothing to change.
			if(var.Cabletype == var.CableType.Loaded)
			{
				PulseButton.Enabled = false;
			}
			SmoothButton = CreateTxtButton("smoothb", txt.SMOOTHSTR,  401, 440, 98, 39, new System.EventHandler(Smooth_Click));
			ZoomButton   = CreateTxtButton("zoomb",     txt.ZOOMSTR,  501, 440, 98, 39, new System.EventHandler(Zoom_Click));
			CursorButton = CreateTxtButton("cursorb", txt.CURSORSTR,  601, 440, 98, 39, new System.EventHandler(Cursor_Click));
            MarkerButton = CreateTxtButton("markerb", txt.MARKERSTR,  701, 440, 98, 39, new System.EventHandler(Marker_Click));
			//arrow buttons
			ArrowUpButton.Visible = true;
			ArrowLeftButton.Visible = true;
			ArrowRightButton.Visible = true;
			ArrowDownButton.Visible = true;

			// Each arrow is wired to Click and DoubleClick with the same handler, so each of the
			// two events steps the value once.
			ArrowUpButton.DoubleClick    += new System.EventHandler(ArrowUpButton_Click);
			ArrowDownButton.DoubleClick  += new System.EventHandler(ArrowDownButton_Click);
			ArrowLeftButton.DoubleClick  += new System.EventHandler(ArrowLeftButton_Click);
			ArrowRightButton.DoubleClick += new System.EventHandler(ArrowRightButton_Click);
			
			ArrowUpButton.Click    += new System.EventHandler(ArrowUpButton_Click);
			ArrowDownButton.Click  += new System.EventHandler(ArrowDownButton_Click);
			ArrowLeftButton.Click  += new System.EventHandler(ArrowLeftButton_Click);
			ArrowRightButton.Click += new System.EventHandler(ArrowRightButton_Click);

            // MouseDown starts the repeat timers and MouseUp stops them: left and right drive
            // CursorTimer, up and down drive ShiftTimer.
            ArrowRightButton.MouseDown += new System.Windows.Forms.MouseEventHandler(ArrowRightButton_MouseDown);
            ArrowRightButton.MouseUp   += new System.Windows.Forms.MouseEventHandler(ArrowRightButton_MouseUp);
            ArrowLeftButton.MouseDown  += new System.Windows.Forms.MouseEventHandler(ArrowLeftButton_MouseDown);
            ArrowLeftButton.MouseUp    += new System.Windows.Forms.MouseEventHandler(ArrowLeftButton_MouseUp);
            ArrowUpButton.MouseDown    += new System.Windows.Forms.MouseEventHandler(ArrowUpButton_MouseDown);
            ArrowUpButton.MouseUp      += new System.Windows.Forms.MouseEventHandler(ArrowUpButton_MouseUp);
            ArrowDownButton.MouseDown  += new System.Windows.Forms.MouseEventHandler(ArrowDownButton_MouseDown);
            ArrowDownButton.MouseUp    += new System.Windows.Forms.MouseEventHandler(ArrowDownButton_MouseUp);

            // Set the control's timer properties
            CursorTimer = new System.Windows.Forms.Timer();
            // Set the timer properties.
            CursorTimer.Interval = 200;
            // Each 200 ms tick moves the cursor or marker while the arrow is still reported as
            // pressed.
            CursorTimer.Tick += new EventHandler(Cursor_Tick);
            CursorTimer.Enabled = false;

            // Set the control's timer properties
            ShiftTimer = new System.Windows.Forms.Timer();
            // Set the timer properties.
            ShiftTimer.Interval = 1000;
            // The first tick after 1000 ms gives a delay before repeating; Shift_Tick lowers the
            // interval to 200 ms and MouseUp sets it back to 1000.
            ShiftTimer.Tick += new EventHandler(Shift_Tick);
            ShiftTimer.Enabled = false;

			//Save button
			if(var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andM || var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1minM)
			{
                // In the compare-with-file modes the save button stays hidden. Otherwise it shows
                // but stays disabled until a running measurement is stopped.
                saveButton.Visible = false;
			}
			else
			{
                saveButton.Visible = true;
                saveButton.Enabled = false;
			}

            // Reset here because only the two Long modes below set Locked.
            var.TDRSetup.TDRAlignment = var.TDRAlignmentType.Normal;
			int i;
			string s;

			int cI, yI, xI;
			SolidBrush br;
			// Chooses the data source: Setup measures live, Eeprom and Open read a stored result
			// file.
			switch(var.dir_type)
			{
				case (int)var.RunDirType.Setup:   //run with setup
					switch(var.TDRSetup.TDRMeasMode)
					{
						case var.TDRMeasType.L1andM:  //compare measurements
							// LoadResultBin replaces var.TDRSetup with the setup stored in the
							// file, so the current compare mode is written back after the copy.
							// The file's trace goes into l2res as the reference line.
							if(LoadResultBin(var.dir_filename))
							{
								for(i=0; i<1596; i++) 
								{
									// we use l2 array because this is measurement at master port
									l2res[i] = this.TdrRes.Res.data[i];
								}
							    var.TDRSetup.TDRMeasMode = var.TDRMeasType.L1andM;
        	                    Res2Ok = true;
							}
							break;
						case var.TDRMeasType.L1minM:
							if(LoadResultBin(var.dir_filename))
							{
								for(i=0; i<1596; i++) 
								{
									l2res[i] = this.TdrRes.Res.data[i];
								}
								var.TDRSetup.TDRMeasMode = var.TDRMeasType.L1minM;
                                Res2Ok = true;
							}
							break;
					}
					break;
				// Viewing a stored result: the settings that would need a new measurement are
				// disabled, and the ".res" file goes through LoadRes into the display arrays.
				case (int)var.RunDirType.Eeprom:   //view from eeprom
					RangeButton.Enabled = false;
					GainButton.Enabled = false;
					PulseButton.Enabled = false;
					SmoothButton.Enabled = false;
					saveButton.Visible = false;
					helpButton.Visible = false;
					startstopButton.Visible = false;
					if(LoadResultBin(var.dir_filename+".res"))
					{
     					LoadRes();
						ValidRes = true;
					}
					break;
				// Preview for printing: almost every control is disabled or hidden, because the
				// constructor ends by printing and closing this form.
				case (int)var.RunDirType.Open:   //view from file
					PvButton.Enabled = false;
					RangeButton.Enabled = false;
					GainButton.Enabled = false;
					PulseButton.Enabled = false;
					SmoothButton.Enabled = false;
					saveButton.Enabled = false;
					helpButton.Enabled = false;
					startstopButton.Visible = false;
					ZoomButton.Enabled = false;
					CursorButton.Enabled = false;
					MarkerButton.Enabled = false;
					prnscrButton.Enabled = false;
					escButton.Visible = false;
					saveButton.Visible = false;
					prnscrButton.Visible = false;
					helpButton.Visible = false;
					ArrowUpButton.Visible = false;
					ArrowLeftButton.Visible = false;
					ArrowRightButton.Visible = false;
					ArrowDownButton.Visible = false;
					if(LoadResultBin(var.dir_filename+".res"))
					{
						LoadRes();
						ValidRes = true;
					}
					break;
			}



			//level indikator string creating
			string  ls;
			// Created before PvValProc(0), which clamps the propagation value and writes its text
			// into this label.
			pvvalLabel = CreateLabel1("pvlabel", 14 ," ", 1, 49, 416);
			PvValProc(0); //must be after the labelcreateing
			//range label
            ls = txt.GetText(var.TDRRangeTxt[(int)var.TDRSetup.TDRRangeId]);
			// Each label shows the text stored for the current setting id in the matching var
			// table.
			rangeLabel = CreateLabel1("rangelabel", 14, ls, 1, 149, 416);
            ls = txt.GetText(var.TDRGainTxt[(int)var.TDRSetup.TDRGainId]);
			gainLabel = CreateLabel1("gainlabel", 14, ls, 1, 249, 416);
            ls = txt.GetText(var.TDRPulseTxt[(int)var.TDRSetup.TDRPulseId]);
			pulseLabel = CreateLabel1("pulselabel", 14, ls, 1, 349, 416);
            ls = txt.GetText(var.TDRSmoothTxt[(int)var.TDRSetup.TDRSmoothId]);
			smoothLabel = CreateLabel1("smootlabel", 14, ls, 1, 449, 416);
            ls = txt.GetText(var.TDRZoomTxt[(int)var.TDRSetup.TDRZoomId]);
			zoomLabel = CreateLabel1("zoomlabel", 14, ls, 1, 549, 416);

			//cursor and marker indicator string creating
			s = txt.GetText(txt.CURSORSTR)+":";
			// The cursor and marker start at sample 0; when viewing a stored result they are moved
			// to the saved positions further on.
			cursorLabel1 = CreateLabel1("curl1", 14 ,s, 2, 230, 354);
			cursorLabel1.ForeColor = Const.REDLABELCOLOR;
			TdrValue.CurPos = 0;
			cursorLabel2 = CreateLabel1("curl2", 14 , "0 "+txt.GetText(txt.METERSTR), 0, 231,354);
			cursorLabel2.ForeColor = Const.REDLABELCOLOR;

			s = txt.GetText(txt.MARKERSTR)+":";
			markerLabel1 = CreateLabel1("markl1", 14 ,s, 2, 395, 354);
			markerLabel1.ForeColor = Const.LGREENLABELCOLOR;
			TdrValue.MarkPos = 0;
			markerLabel2 = CreateLabel1("markl2", 14 , "0 "+txt.GetText(txt.METERSTR), 0, 396, 354);
			markerLabel2.ForeColor = Const.LGREENLABELCOLOR;

			s = txt.GetText(txt.CURMARSTR)+":";
			curminmarkLabel1 = CreateLabel1("curminmarkl1", 14 ,s, 2, 566, 354);
			curminmarkLabel2 = CreateLabel1("curminmarkl2", 14 , "0 "+txt.GetText(txt.METERSTR), 0, 567,354);

			//display position string creating
			dispminLabel = CreateLabel1("dminl", 14 ,"|˂ ",0,   3, 326);
			// WriteMinMax replaces these placeholder texts with the meter values at the window
			// ends.
			dispmaxLabel = CreateLabel1("dmaxl", 14 , " m ˃|", 2, 651,326);

            //Auto Tdr Max label creating
            s = txt.GetText(txt.MAXSTR) + ":";
            // Maximum search distance shown in the auto modes; Gain_Click edits the value and
            // refreshes this label.
            AutoTdrMaxLabel1 = CreateLabel1("autol1", 14, s, 2, 230, 384);
            s = var.TDRSetup.AutoTdrMax.ToString() + " " + txt.GetText(txt.METERSTR);
            AutoTdrMaxLabel2 = CreateLabel1("autol2", 14, s, 0, 231, 384);
            AutoTdrMaxLabel1.Visible = false;
            AutoTdrMaxLabel2.Visible = false;
            //Found button
            cI = (int)Math.Ceiling(GetTxtSize(AutoTdrMaxLabel2.Text, AutoTdrMaxLabel2.Font).Width);
            xI = AutoTdrMaxLabel2.Left + cI + 10;
            yI = xI + PulseButton.Width + 10;
            FoundButton = CreateTxtButton("foundb", txt.FOUNDSTR, xI, 384, PulseButton.Width, 30, new System.EventHandler(Found_Click));
            AutoTdrFoundLabel2 = CreateLabel1("autof2", 14, "1/2", 0, yI, 384);
            FoundButton.Visible = false;
            AutoTdrFoundLabel2.Visible = false;


			// Maps the measurement mode to the TDRMode sent in the command, the mode text and the
			// help key. Long modes lock the alignment, the compare-with-file modes disable the
			// setting buttons, and the auto modes force a non-loaded cable and switch the buttons
			// to the auto layout.
			switch(var.TDRSetup.TDRMeasMode)
			{
				case var.TDRMeasType.L1:       //L1
					var.TDRSetup.TDRMode = var.TDRModeType.L1;
					modestr = txt.GetText(txt.L1STR);
					helpcim = "L1_L2_hlp";
					break;
				case var.TDRMeasType.L2:       //L2
					var.TDRSetup.TDRMode = var.TDRModeType.L2;
					modestr = txt.GetText(txt.L2STR);
					helpcim = "L1_L2_hlp";
					break;
				case var.TDRMeasType.L1Long:   //longL1
					var.TDRSetup.TDRMode = var.TDRModeType.L1;
					var.TDRSetup.TDRAlignment = var.TDRAlignmentType.Locked;
					modestr = txt.GetText(txt.TDRL1LONGTIMESTR);
					helpcim = "long_time_hlp";
					break;
				case var.TDRMeasType.L2Long:   //longL2
					var.TDRSetup.TDRMode = var.TDRModeType.L2;
					var.TDRSetup.TDRAlignment = var.TDRAlignmentType.Locked;
					modestr = txt.GetText(txt.TDRL2LONGTIMESTR);
					helpcim = "long_time_hlp";
					break;
				case var.TDRMeasType.L1andL2:  //compare L1, L2
					var.TDRSetup.TDRMode = var.TDRModeType.L1andL2;
					modestr = txt.GetText(txt.TDRL1ANDL2STR);
					helpcim = "comp_2p_hlp";
					break;
				case var.TDRMeasType.L1minL2:  //comare L1-L2
					var.TDRSetup.TDRMode = var.TDRModeType.L1minL2;
					modestr = txt.GetText(txt.TDRL1MINUSL2STR);
					helpcim = "comp_2p_hlp";
					break;
				case var.TDRMeasType.Xtalk:    //comare near end xtalk
					var.TDRSetup.TDRMode = var.TDRModeType.XTALK;
					modestr = txt.GetText(txt.TDRXTALKSTR);
					helpcim = "xtalk_hlp";
					break;
				case var.TDRMeasType.L1andM:   //compare measurements
					var.TDRSetup.TDRMode = var.TDRModeType.L1;
                    // The mode text adds the reference file name without its folder or extension.
                    modestr = txt.GetText(txt.L1ANDMSTR) + " (" + Path.GetFileNameWithoutExtension(var.dir_filename) + ")";
					RangeButton.Enabled = false;
					GainButton.Enabled = false;
					PulseButton.Enabled = false;
					SmoothButton.Enabled = false;
					helpcim = "comp_m_hlp";
					break;
				case var.TDRMeasType.L1minM:  //compare measurements
					var.TDRSetup.TDRMode = var.TDRModeType.L1;
                    modestr = txt.GetText(txt.L1MINUSMSTR) + " (" + Path.GetFileNameWithoutExtension(var.dir_filename) + ")";
					RangeButton.Enabled = false;
					GainButton.Enabled = false;
					PulseButton.Enabled = false;
					SmoothButton.Enabled = false;
					helpcim = "comp_m_hlp";
					break;
				case var.TDRMeasType.L1Auto:   //auto
					var.TDRSetup.TDRMode = var.TDRModeType.L1;
					modestr = txt.GetText(txt.TDRL1AUTOSTR);
					var.Cabletype = var.CableType.NonLoaded;
                    autorange = true;
                    auto_range_meas = true;
                    // Must come after the labels and FoundButton are created, because
                    // SetAutoButtons changes their visibility.
                    SetAutoButtons();
					helpcim = "auto_config_hlp";
                    AutoTdrRes.data = new CommonForm.AUTTDR[24];
					break;
				case var.TDRMeasType.XtalkAuto:   //xtalk auto
					var.TDRSetup.TDRMode = var.TDRModeType.XTALK;
					modestr = txt.GetText(txt.TDRXTALKAUTOSTR);
					var.Cabletype = var.CableType.NonLoaded;
					autorange = true;
                    auto_range_meas = true;
					SetAutoButtons();
					helpcim = "xtalk_hlp";
                    AutoTdrRes.data = new CommonForm.AUTTDR[24];
					break;
			}           

			//mode indikator string creating
			s = txt.GetText(txt.MODESTR)+":";
			modeLabel1 = CreateLabel1("ml1", 14 ,s, 2, 511, 40);
			modeLabel2 = CreateLabel1("ml2", 14 , modestr, 0, 511,40);
            
			// Both trace bitmaps start filled white; ClearGraph and DrawGraph later use the graph
			// background color.
			gres = new PictureBox();
            gres.Size = new Size(642,262);
            gres.Location = new Point(6,63);
			gres.BackColor = Const.PICTURETEXTCOLOR;
			this.Controls.Add(gres);
			br = new SolidBrush(Const.WHITETXTCOLOR);
			lineGraphics = Graphics.FromImage(gresbmp);
			lineGraphics.FillRectangle(br, new Rectangle(0, 0, 642, 262));
			lineGraphics = Graphics.FromImage(gcurbmp);
			lineGraphics.FillRectangle(br, new Rectangle(0, 0, 642, 262));
			// Clicking in the graph moves the active cursor or marker to the clicked sample.
			gres.MouseDown += new System.Windows.Forms.MouseEventHandler(gres_MouseDown);

			gzoom = new PictureBox();
			gzoom.Size = new Size(133,57);
			gzoom.Location = new Point(6,351);
			gzoom.BackColor = Const.PICTURETEXTCOLOR;
			this.Controls.Add(gzoom);
			lineGraphics = Graphics.FromImage(gzoombmp);
			lineGraphics.FillRectangle(br, new Rectangle(0, 0, 133, 57));
			br.Dispose();

			// Only a live measurement needs the command structs; the stored-result modes fall
			// through.
			switch(var.dir_type)
			{
				case (int)var.RunDirType.Setup:   //run with setup
					ValidRes = false;
					ResultNotSaved = false;
					// With preset on, pulse, gain, smooth and zoom are reset from deftab according
					// to the range and the cable diameter before the commands are filled.
					if(var.Preset == var.OnOffType.On)
					{
						setdefaultpar();
					}
					// Sets the range and pulse limits for the cable type and clamps the pulse id,
					// so the pulse copied into TdrCmd is within the allowed set.
					SetPulseVsRange();
                    // size holds the marshalled byte size of the struct; each value field is
                    // looked up in a var table by the current setting id.
                    TdrCmd.size  = (short)Marshal.SizeOf(TdrCmd);
                    TdrCmd.cmd   = 2;
					TdrCmd.sn    = 0;
					TdrCmd.mode  = (short)var.TDRSetup.TDRMode;
					TdrCmd.range = var.TDRRange[(int)var.TDRSetup.TDRRangeId];
					TdrCmd.pulse = var.TDRPulse[(int)var.TDRSetup.TDRPulseId];
					TdrCmd.gain  = var.TDRGain[(int)var.TDRSetup.TDRGainId];
					TdrCmd.la    = (short)var.TDRSetup.TDRAlignment;
					TdrCmd.dg    = var.TDRSmooth[(int)var.TDRSetup.TDRSmoothId];
					// A slave type is sent only for plain L1 measurements, which matches the slave
					// type SaveResultBin records.
					if(var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1)
					{
						TdrCmd.slave = (short)var.TDRSetup.TDRSlave;
					}
					else
					{
						TdrCmd.slave = 0;
					}
					TdrCmd.rep   = 1;
					// Port 1 is chosen when the GFast option is on and port 0 otherwise; the
					// search command below uses the same rule.
					if(!var.options.GFast)
					{
						TdrCmd.port = 0;
					}
					else
					{
						TdrCmd.port = 1;
					}

                    AutoTdrCmd.size  = (short)Marshal.SizeOf(AutoTdrCmd);
                    AutoTdrCmd.cmd   = 16;
                    AutoTdrCmd.sn    = 0;
                    AutoTdrCmd.mode  = (short)var.TDRSetup.TDRMode;
                    // Maximum search distance in meters; Gain_Click limits it to 100..9900.
                    AutoTdrCmd.maxdist = (short)var.TDRSetup.AutoTdrMax;
                    if (!var.options.GFast)
                    {
                        AutoTdrCmd.port = 0;
                    }
                    else
                    {
                        AutoTdrCmd.port = 1;
                    }

                    SendMeasNotify(MsgWin.Hwnd);
					break;
				case (int)var.RunDirType.Eeprom:   //view from eeprom
					break;
				case (int)var.RunDirType.Open:   //view from file
					break;
			}

			// Computes the sample window and PixStep; this must happen before the drawing calls
			// below.
			tdrzoom = var.TDRZoom[(int)var.TDRSetup.TDRZoomId];
			SetTdrZoom();

			// When viewing a stored result, or comparing with a file, there is data already, so it
			// is drawn at once and the saved cursor and marker are restored. L1andL2 keeps its
			// positions in Res2, every other mode in Res.
			if(var.dir_type != (int)var.RunDirType.Setup || (var.dir_type == (int)var.RunDirType.Setup && var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andM))
			{
				ResToGraph(0);
				if(var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andL2)
				{
					TdrValue.CurPos = this.TdrRes.Res2.curpos;
					TdrValue.MarkPos = this.TdrRes.Res2.markpos;
				}
				else
				{
					TdrValue.CurPos = this.TdrRes.Res.curpos;
					TdrValue.MarkPos = this.TdrRes.Res.markpos;
				}
			}
			// Refreshes the cursor lines and the distance labels for the restored or initial
			// positions.
			DrawCursor();
			WriteCurPos();
			WriteMinMax();
			SetUpDownButtonsState();

			if(var.dir_type == (int)var.RunDirType.Open)  //for preview
			{
				// Open mode fills the print document: a setup table of button names with their
				// current values, then an optional CSV table, and then the form prints itself and
				// closes.
				var.document.SetupStr   = new string[8,4]; //level indikator string creating
				var.document.SetupStr[0,0] = txt.GetText(txt.MODESTR);
				var.document.SetupStr[0,1] = modestr;
				var.document.SetupStr[1,0] = PvButton.Text;		  
				var.document.SetupStr[1,1] = pvvalLabel.Text;	
				var.document.SetupStr[2,0] = RangeButton.Text;	  
				var.document.SetupStr[2,1] = rangeLabel.Text;	  
				var.document.SetupStr[3,0] = GainButton.Text;		  
				var.document.SetupStr[3,1] = gainLabel.Text;          
				var.document.SetupStr[4,0] = PulseButton.Text;	  
				var.document.SetupStr[4,1] = pulseLabel.Text;	  
				var.document.SetupStr[5,0] = SmoothButton.Text;	  
				var.document.SetupStr[5,1] = smoothLabel.Text;	  
				var.document.SetupStr[6,0] = ZoomButton.Text;		  
				var.document.SetupStr[6,1] = zoomLabel.Text;  
				var.document.PrintCable = true;
				if(var.doctype.CsvType)
				{
					// The CSV table has 5 header rows plus 1596 sample rows, 1601 in all. The
					// column count depends on how many traces are written: 5 for L1andL2, 6 for
					// the Long modes and 7 otherwise.
					switch(var.TDRSetup.TDRMeasMode)
					{
						case var.TDRMeasType.L1andL2:
							var.document.CsvResultStr = new string[1601,5];
							break;
						case var.TDRMeasType.L1Long:
						case var.TDRMeasType.L2Long:
							var.document.CsvResultStr = new string[1601,6];
							break;
						default:
							var.document.CsvResultStr = new string[1601,7];
							break;
					}
					// Each sample k maps linearly onto the total time and distance: sample 0 gives
					// 0 and sample 1595 gives the full value. For example, a cursor at 1595 prints
					// timer itself.
					float timer = tdrtime();
					float distr = tdrdistance();
					float time, distcur;
					time  = timer * TdrValue.CurPos /1595;
					distcur = distr * TdrValue.CurPos / 1595;
					var.document.CsvResultStr[0, 0] = txt.GetText(txt.CURSORSTR);
					var.document.CsvResultStr[0, 1] = time.ToString("0.000e+00");
					var.document.CsvResultStr[0, 2] = txt.GetText(txt.SECSTR);
					var.document.CsvResultStr[0, 3] = distcur.ToString("0.000e+00");
					var.document.CsvResultStr[0, 4] = txt.GetText(txt.MSTR);
					time = timer * TdrValue.MarkPos / 1595;
					distcur = distr * TdrValue.MarkPos / 1595;
					var.document.CsvResultStr[1, 0] = txt.GetText(txt.MARKERSTR);
					var.document.CsvResultStr[1, 1] = time.ToString("0.000e+00");
					var.document.CsvResultStr[1, 2] = txt.GetText(txt.SECSTR);
					var.document.CsvResultStr[1, 3] = distcur.ToString("0.000e+00");
					var.document.CsvResultStr[1, 4] = txt.GetText(txt.MSTR);
					time = timer * Math.Abs(TdrValue.MarkPos-TdrValue.CurPos) / 1595;
					distcur = distr * Math.Abs(TdrValue.MarkPos-TdrValue.CurPos) / 1595;
					var.document.CsvResultStr[2, 0] = txt.GetText(txt.CURMARSTR);
					var.document.CsvResultStr[2, 1] = time.ToString("0.000e+00");
					var.document.CsvResultStr[2, 2] = txt.GetText(txt.SECSTR);
					var.document.CsvResultStr[2, 3] = distcur.ToString("0.000e+00");
					var.document.CsvResultStr[2, 4] = txt.GetText(txt.MSTR);
					var.document.CsvResultStr[3, 0] = " ";
					var.document.CsvResultStr[4, 0] = txt.GetText(txt.TIMESTR)+" ["+txt.GetText(txt.SECSTR)+"]";
					var.document.CsvResultStr[4, 1] = txt.GetText(txt.DISTANCESTR)+" ["+txt.GetText(txt.MSTR)+"]";
					var.document.CsvResultStr[4, 2] = "";
					// Sample values are written after integer division by 64, which truncates
					// toward zero: 6400 becomes 100 and -100 becomes -1. L1andL2 adds the second
					// line and the Long modes add the envelope minimum and maximum.
					for(int k=0;k<1596; k++)
					{
						time = timer * k / 1595;
						distcur = distr * k / 1595;
						var.document.CsvResultStr[k+5, 0] = time.ToString("0.000e+00");
						var.document.CsvResultStr[k+5, 1] = distcur.ToString("0.000e+00");
						var.document.CsvResultStr[k+5, 2] = (l1res[k] / 64).ToString("d");
						if(var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andL2)
						{
							var.document.CsvResultStr[k+5, 3] = (l2res[k] / 64).ToString("d");
						}
						if(var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1Long || var.TDRSetup.TDRMeasMode == var.TDRMeasType.L2Long)
						{
							var.document.CsvResultStr[k+5, 3] = (lminres[k] / 64).ToString("d");
							var.document.CsvResultStr[k+5, 4] = (lmaxres[k] / 64).ToString("d");
						}
					}
				}
				var.document.ResultStr  = new string[1,1];
				var.document.ResultStr[0,0] = "<<<1";
				// Showing the form and running DoEvents lets it paint before docPrintSzkrin is
				// called; then the form closes and esc_Click runs.
				Show();
				Application.DoEvents();
				docPrintSzkrin();
				Close();
				esc_Click(null,null);
			}
		}//tdrmeas


		/// <summary>
		/// Fills pulse, gain, smooth and zoom from deftab. The diameter class is 0 below 50, 1 from
		/// 50, 2 from 60 and 3 from 80. For example, a range of 1000 with diameter 65 stops at the
		/// 1600 row and gives pulse ns30 and gain dB18. It writes to the labels, so it runs only
		/// after they exist.
		/// </summary>
		private void setdefaultpar()
		{
			int  range, a, pvalt;

			range = tdrrange();
			pvalt = 0;
			if(Cable.ActCable.dia >= 50)
				pvalt = 1;
			if(Cable.ActCable.dia >= 60)
				pvalt = 2;
			if(Cable.ActCable.dia >= 80)
				pvalt = 3;

			// Linear scan for the first table row whose range reaches the current range.
			a=0;
			while(deftab[a].range < range) a++;
			var.TDRSetup.TDRPulseId = deftab[a].pulse;
			var.TDRSetup.TDRGainId = deftab[a].gain[pvalt];
			var.TDRSetup.TDRSmoothId = 0;
			var.TDRSetup.TDRZoomId = 0;
            pulseLabel.Text = txt.GetText(var.TDRPulseTxt[(int)var.TDRSetup.TDRPulseId]);
			SetLabelSize(pulseLabel);
			gainLabel.Text = txt.GetText(var.TDRGainTxt[(int)(short)var.TDRSetup.TDRGainId]);
			SetLabelSize(gainLabel);
			smoothLabel.Text = txt.GetText(var.TDRSmoothTxt[(int)(short)var.TDRSetup.TDRSmoothId]);
			SetLabelSize(smoothLabel);
			zoomLabel.Text = txt.GetText(var.TDRZoomTxt[(int)(short)var.TDRSetup.TDRZoomId]);
			SetLabelSize(zoomLabel);
			// The zoom id was just reset, so the window is recomputed for the new factor.
			tdrzoom = var.TDRZoom[(int)(short)var.TDRSetup.TDRZoomId];
			SetTdrZoom();
		}//setdefault


        /// <summary>
        /// Switches the buttons between the two auto layouts. While a search is pending, only the
        /// gain button stays active, retitled to edit the maximum distance. After a search the
        /// normal setting buttons return, together with the Found controls for stepping through
        /// candidates. Outside Setup mode only the max labels are shown.
        /// </summary>
        private void SetAutoButtons()
        {
            bool iB;

            AutoTdrMaxLabel1.Visible = true;
            AutoTdrMaxLabel2.Visible = true;
            // Viewing a stored result keeps its buttons disabled, so the layout is not switched.
            if (var.dir_type != (int)var.RunDirType.Setup) return;

            iB = auto_range_meas;
            if (iB == false)
            {
                RangeButton.Text = txt.GetText(txt.RANGESTR);
                GainButton.Text = txt.GetText(txt.GAINSTR);
                PulseButton.Text = txt.GetText(txt.PULSESTR);
                SmoothButton.Text = txt.GetText(txt.SMOOTHSTR);
                RangeButton.Enabled = true;
                GainButton.Enabled = true;
                PulseButton.Enabled = true;
                SmoothButton.Enabled = true;
                rangeLabel.Visible = true;
                gainLabel.Visible = true;
                pulseLabel.Visible = true;
                smoothLabel.Visible = true;
                FoundButton.Visible = true;
                AutoTdrFoundLabel2.Visible = true;
            }
            else if (iB == true)
            {
                // Gain_Click recognises this state by the button text equal to MAXSTR, so the text
                // here decides which dialog opens.
                RangeButton.Text = "";
                GainButton.Text = txt.GetText(txt.MAXSTR);
                PulseButton.Text = "";
                SmoothButton.Text = "";
                RangeButton.Enabled = false;
                GainButton.Enabled = true;
                PulseButton.Enabled = false;
                SmoothButton.Enabled = false;
                rangeLabel.Visible = false;
                gainLabel.Visible = false;
                pulseLabel.Visible = false;
                smoothLabel.Visible = false;
                FoundButton.Visible = false;
                AutoTdrFoundLabel2.Visible = false;
            }
        }

        /// <summary>
        /// Writes a result file in the same order LoadResultBin reads it: the common header, the
        /// setup struct, then Res or Res2 depending on the mode. BVar.OffDisable is 1 while writing
        /// and is reset to 0 on every return path. For modes not listed in the switch, only the
        /// header and the setup are written.
        /// </summary>
        protected override bool SaveResultBin(string filename)
        {
            ClearSlavePar();

            if (var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1)
            {
                var.slavestatusstr.slavetype = (short)var.TDRSetup.TDRSlave;
            }
            else
            {
                var.slavestatusstr.slavetype = (short)var.OnOffType.Off;
            }

            BVar.OffDisable = 1;

            if (SaveCommon("\\Result", filename, var.SaveToUSB) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }

            // The setup goes first so a reader knows TDRMeasMode before choosing which result
            // struct follows.
            if (FileIO.WriteStructToFile<var.tdrsetupstruct>(var.TDRSetup, "\\Result", filename, 1) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }


            switch (var.TDRSetup.TDRMeasMode)
			{
				case var.TDRMeasType.L1:       
				case var.TDRMeasType.L1Auto:   
				case var.TDRMeasType.L2:       
				case var.TDRMeasType.L1minL2:  
				case var.TDRMeasType.XtalkAuto:
				case var.TDRMeasType.L1Long:   
				case var.TDRMeasType.Xtalk:    
				case var.TDRMeasType.L2Long:   
					// The cursor and marker are stored in the result, so viewing the file restores
					// them.
					this.TdrRes.Res.curpos  = TdrValue.CurPos;
					this.TdrRes.Res.markpos = TdrValue.MarkPos;
                    if (FileIO.WriteStructToFile<TdrRes.tdrresstruct>(this.TdrRes.Res, "\\Result", filename, 1) == 0)
                    {
                        BVar.OffDisable = 0;
                        return false;
                    }
					break;
				case var.TDRMeasType.L1andL2:  //compare L1, L2
					this.TdrRes.Res2.curpos  = TdrValue.CurPos;
					this.TdrRes.Res2.markpos = TdrValue.MarkPos; 
                    if (FileIO.WriteStructToFile<TdrRes.tdrres2struct>(this.TdrRes.Res2, "\\Result", filename, 1) == 0)
                    {
                        BVar.OffDisable = 0;
                        return false;
                    }
					break;
			}
            BVar.OffDisable = 0;
            return true;
        }


        /// <summary>
        /// Writes only the common header and the setup struct into the Setup folder, with the same
        /// OffDisable handling as SaveResultBin.
        /// </summary>
        protected override bool SaveSetupBin(string dir, string filename)
        {
            BVar.OffDisable = 1;

            if (SaveCommon("\\Setup", filename, false) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }

            if (FileIO.WriteStructToFile<var.tdrsetupstruct>(var.TDRSetup, "\\Setup", filename, 1) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }

            BVar.OffDisable = 0;
            return true;
        }

        /// <summary>
        /// Reads a result file written by SaveResultBin. pos adds up the byte count each read
        /// returns, so each struct is read from where the last one ended, and a count of 0 stops
        /// with false. On success var.TDRSetup is replaced by the file's setup. For L1andL2 both
        /// lines are copied into l1res and l2res; for the other listed modes the trace stays in
        /// TdrRes.Res for the caller or LoadRes to copy.
        /// </summary>
        protected bool LoadResultBin(string filename)
        {
			var.tdrsetupstruct tmptdrsetup;
			TdrRes.tdrresstruct TdrResParString;
			TdrRes.tdrres2struct TdrRes2ParString;

			int pos = 0;
            int i = LoadCommon("\\Result", filename, var.LoadFromUSB);
            if (i == 0) return false;
            pos += i;

            i = FileIO.ReadStructFromFile<var.tdrsetupstruct>(out tmptdrsetup, "\\Result", filename, pos, var.LoadFromUSB);
            if (i == 0) return false;
            var.TDRSetup = tmptdrsetup;
            pos += i;

			// Chooses the result struct from the mode just loaded from the file, not from the mode
			// the screen was opened with.
			switch (var.TDRSetup.TDRMeasMode)
			{
				case var.TDRMeasType.L1:   
				case var.TDRMeasType.L1Auto:
				case var.TDRMeasType.L2:
				case var.TDRMeasType.L1minL2:
				case var.TDRMeasType.XtalkAuto:
				case var.TDRMeasType.L1Long:
				case var.TDRMeasType.Xtalk:
				case var.TDRMeasType.L2Long:
                    i = FileIO.ReadStructFromFile<TdrRes.tdrresstruct>(out TdrResParString, "\\Result", filename, pos, var.LoadFromUSB);
                    if (i == 0) return false;
                    this.TdrRes.Res = TdrResParString;
					break;
				case var.TDRMeasType.L1andL2:  //compare L1, L2
                    i = FileIO.ReadStructFromFile<TdrRes.tdrres2struct>(out TdrRes2ParString, "\\Result", filename, pos, var.LoadFromUSB);
                    if (i == 0) return false;
                    this.TdrRes.Res2 = TdrRes2ParString;
					for(int j=0; j<1596; j++)
					{
						l1res[j] = this.TdrRes.Res2.l1data[j];
						l2res[j] = this.TdrRes.Res2.l2data[j];
					}
					break;
			}
            return true;
        }


		/// <summary>
		/// Returns only the setting buttons to the normal color; the cursor and marker buttons keep
		/// their own highlight.
		/// </summary>
		private void SetButtonsDefault()
		{
			PvButton.BackColor    = Const.BUTTONCOLOR;
			RangeButton.BackColor = Const.BUTTONCOLOR;
			GainButton.BackColor  = Const.BUTTONCOLOR;
			PulseButton.BackColor = Const.BUTTONCOLOR;
			SmoothButton.BackColor= Const.BUTTONCOLOR;
			ZoomButton.BackColor  = Const.BUTTONCOLOR;
            FoundButton.BackColor = Const.BUTTONCOLOR;
		}//SetButtonsDefault


		/// <summary>
		/// Opens the help page chosen from the measurement mode in the constructor.
		/// </summary>
		protected override void help_Click(object sender, EventArgs e)
		{
			HelpDisp hd = new HelpDisp(helpcim);
			hd.ShowDialog();
			hd = null;

		}//help_Click


		/// <summary>
		/// When no measurement is running, opens the propagation value dialog and then reapplies
		/// it: PvValProc(0) re-clamps and relabels, and the distance labels and graph are
		/// refreshed. While a measurement runs, the button instead toggles the Pv arrow state so
		/// the arrows step the value one unit at a time.
		/// </summary>
		private void Pv_Click(object sender, EventArgs e)
		{
			if(MeasRunning == false	)
			{
				TdrPvSet SetPv = new TdrPvSet();
				SetPv.ShowDialog();
				SetPv = null;
				PvValProc(0);
				WriteCurPos();
				WriteMinMax();
				if(ValidRes)
					ResToGraph(1);
				else
				{
					Res1Ok = false;
					Res2Ok = false;
					ClearGraph();
					ClearZoomView();
				}
			}
			else
			{
				SetButtonsDefault();
				if(SettingState != SettingSateType.Pv)  
				{
					PvButton.BackColor = Const.YELLOWBUTTONCOLOR;
					SettingState = SettingSateType.Pv;
				}
				else
				{
					SettingState = SettingSateType.Off;
				}
				SetUpDownButtonsState();
			}
		}//Pv_click

        
        /// <summary>
        /// Toggles the arrows between stepping through search candidates and off; the same toggle
        /// pattern is used by each setting button.
        /// </summary>
        private void Found_Click(object sender, EventArgs e)
        {
            SetButtonsDefault();
            if (SettingState != SettingSateType.Found)
            {
                FoundButton.BackColor = Const.YELLOWBUTTONCOLOR;
                SettingState = SettingSateType.Found;
            }
            else
            {
                SettingState = SettingSateType.Off;
            }
            SetUpDownButtonsState();

        }//Found_Click


		/// <summary>
		/// Pressing the active button again turns the arrows off; pressing another setting button
		/// moves the highlight to it.
		/// </summary>
		private void Range_Click(object sender, EventArgs e)
		{
			SetButtonsDefault();
			if(SettingState != SettingSateType.Range)  
			{
				RangeButton.BackColor = Const.YELLOWBUTTONCOLOR;
				SettingState = SettingSateType.Range;
			}
			else
			{
				SettingState = SettingSateType.Off;
			}
			SetUpDownButtonsState();

		}//Range_Click


		/// <summary>
		/// Has two roles chosen by the button text. In the auto search layout it opens a numeric
		/// dialog for the maximum distance (100..9900 m) and stores it on OK; otherwise it toggles
		/// the gain arrow state like the other setting buttons.
		/// </summary>
		private void Gain_Click(object sender, EventArgs e)
		{
            DialogResult Dr;
            SimpleInput si;

            if (GainButton.Text == txt.GetText(txt.MAXSTR) )
            {
                var.SimpleInputInt = var.TDRSetup.AutoTdrMax;
                si = new SimpleInput(txt.GetText(txt.MAXDISTANCESTR), txt.GetText(txt.ACTVALUESTR), txt.GetText(txt.METERSTR), true, true, 100, 9900, SimpleInput.SizeEnum.Small);
                Dr = (DialogResult)si.ShowDialog();
                si = null;
                if (Dr == DialogResult.OK)
                {
                    var.TDRSetup.AutoTdrMax = (short)var.SimpleInputInt;
                    AutoTdrMaxLabel2.Text = var.TDRSetup.AutoTdrMax.ToString()+" "+txt.GetText(txt.METERSTR);
                }
            }
            else
            {
                SetButtonsDefault();

                if (SettingState != SettingSateType.Gain)
                {
                    GainButton.BackColor = Const.YELLOWBUTTONCOLOR;
                    SettingState = SettingSateType.Gain;
                }
                else {
                    SettingState = SettingSateType.Off;
                }
                SetUpDownButtonsState();
            }
		}//Gain_Click


		/// <summary>
		/// Toggles pulse as the arrow target; the pulse limits come from SetPulseVsRange.
		/// </summary>
		private void Pulse_Click(object sender, EventArgs e)
		{
			SetButtonsDefault();
			if(SettingState != SettingSateType.Pulse)  
			{
				PulseButton.BackColor = Const.YELLOWBUTTONCOLOR;
				SettingState = SettingSateType.Pulse;
			}
			else
			{
				SettingState = SettingSateType.Off;
			}
			SetUpDownButtonsState();
		}//Pulse_Click


		/// <summary>
		/// Toggles smoothing as the arrow target.
		/// </summary>
		private void Smooth_Click(object sender, EventArgs e)
		{
			SetButtonsDefault();
			if(SettingState != SettingSateType.Smooth)  
			{
				SmoothButton.BackColor = Const.YELLOWBUTTONCOLOR;
				SettingState = SettingSateType.Smooth;
			}
			else
			{
				SettingState = SettingSateType.Off;
			}
			SetUpDownButtonsState();
		}//Smooth_Click


		/// <summary>
		/// Toggles zoom as the arrow target; zoom steps only redraw and never restart a
		/// measurement.
		/// </summary>
		private void Zoom_Click(object sender, EventArgs e)
		{
			SetButtonsDefault();
			if(SettingState != SettingSateType.Zoom)  
			{
				ZoomButton.BackColor = Const.YELLOWBUTTONCOLOR;
				SettingState = SettingSateType.Zoom;
			}
			else
			{
				SettingState = SettingSateType.Off;
			}
			SetUpDownButtonsState();
		}//Zoom_Click


		/// <summary>
		/// Enables each arrow only when the selected value can still move that way: up below the
		/// maximum and down above the minimum. For example, a range id equal to TDRRangeIdMax
		/// leaves only the down arrow active. Shift arrows are red and setting arrows yellow.
		/// </summary>
		private void SetUpDownButtonsState()
		{
			bool ubutton = false, dbutton = false;

			// In the two-trace compare modes the arrows fall back to shifting the second trace
			// when no setting is selected.
			if(var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andL2 || var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andM)
			{
				if(SettingState == SettingSateType.Off)
				{
					SettingState  = SettingSateType.L2Shift;
				}
			}
			switch(SettingState)
			{
				case SettingSateType.Off:
					PvButton.BackColor    = Const.BUTTONCOLOR;
					RangeButton.BackColor = Const.BUTTONCOLOR;
					GainButton.BackColor  = Const.BUTTONCOLOR;
					PulseButton.BackColor = Const.BUTTONCOLOR;
					SmoothButton.BackColor= Const.BUTTONCOLOR;
					ZoomButton.BackColor  = Const.BUTTONCOLOR;
					break;
				case SettingSateType.Range:
					if(var.TDRSetup.TDRRangeId < var.TDRSetup.TDRRangeIdMax)
					{
						ubutton = true;
					}
					if(var.TDRSetup.TDRRangeId > var.TDRSetup.TDRRangeIdMin)
					{
						dbutton = true;
					}
					break;
				case SettingSateType.Gain:
					if(var.TDRSetup.TDRGainId < var.TDRSetup.TDRGainIdMax)
					{
						ubutton = true;
					}
					if(var.TDRSetup.TDRGainId > var.TDRSetup.TDRGainIdMin)
					{
						dbutton = true;
					}
					break;
				case SettingSateType.Pulse:
					if(var.TDRSetup.TDRPulseId < var.TDRSetup.TDRPulseIdMax)
					{
						ubutton = true;
					}
					if(var.TDRSetup.TDRPulseId > var.TDRSetup.TDRPulseIdMin)
					{
						dbutton = true;
					}
					break;
				case SettingSateType.Smooth:
					if(var.TDRSetup.TDRSmoothId < var.TDRSetup.TDRSmoothIdMax)
					{
						ubutton = true;
					}
					if(var.TDRSetup.TDRSmoothId > var.TDRSetup.TDRSmoothIdMin)
					{
						dbutton = true;
					}
					break;
				case SettingSateType.Zoom:
					if(var.TDRSetup.TDRZoomId < var.TDRSetup.TDRZoomIdMax)
					{
						ubutton = true;
					}
					if(var.TDRSetup.TDRZoomId > var.TDRSetup.TDRZoomIdMin)
					{
						dbutton = true;
					}
					break;
				case SettingSateType.L2Shift:
					if(L2Yshift < 130)
					{
						ubutton = true;
					}
					if(L2Yshift > -130)
					{
						dbutton = true;
					}
					break;
				case SettingSateType.Pv:
					if(!pvlimitmax)
						ubutton = true;
					if(!pvlimitmin)
						dbutton = true;
					break;
                // Found steps between candidate 1 and the candidate count set in RespondToMessage.
                case SettingSateType.Found:
                    if (TdrValue.FoundAct < TdrValue.FoundMax)
                    {
                        ubutton = true;
                    }
                    if (TdrValue.FoundAct > TdrValue.FoundMin)
                    {
                        dbutton = true;
                    }
                    break;

			}
			if(ubutton)
			{
				if(SettingState == SettingSateType.L2Shift)
				{
					ArrowUpButton.BackColor = Const.REDBUTTONCOLOR;
				}
				else
				{
					ArrowUpButton.BackColor = Const.YELLOWBUTTONCOLOR;
				}				
				ArrowUpButton.Enabled   = true;
			}
			else
			{
				ArrowUpButton.BackColor = Const.BUTTONCOLOR;
				ArrowUpButton.Enabled   = false;
			}				
			if(dbutton)
			{
				if(SettingState == SettingSateType.L2Shift)
				{
					ArrowDownButton.BackColor = Const.REDBUTTONCOLOR;
				}
				else
				{
					ArrowDownButton.BackColor = Const.YELLOWBUTTONCOLOR;
				}				
				ArrowDownButton.Enabled   = true;
			}
			else
			{
				ArrowDownButton.BackColor = Const.BUTTONCOLOR;
				ArrowDownButton.Enabled   = false;
			}				
		}//SetUpDownButtonsState


		/// <summary>
		/// Sets range and pulse limits from the cable type and range. A loaded cable starts at
		/// range m6400 and pins the pulse to the loaded value. Otherwise the maximum pulse rises
		/// with the range, and the current pulse is lowered to it: range m640 with pulse us1 ends
		/// at ns300. The comparisons rely on the enum order of the range and pulse types.
		/// </summary>
		private void SetPulseVsRange()
		{
			if(var.Cabletype == var.CableType.Loaded)
			{
				var.TDRSetup.TDRRangeIdMin = var.TDRRangeType.m6400;
				if(var.TDRSetup.TDRRangeId < var.TDRSetup.TDRRangeIdMin)
				{
					var.TDRSetup.TDRRangeId = var.TDRSetup.TDRRangeIdMin;
				}
				var.TDRSetup.TDRPulseId = var.TDRPulseType.loaded;
				var.TDRSetup.TDRPulseIdMax = var.TDRPulseType.loaded;
				var.TDRSetup.TDRPulseIdMin = var.TDRPulseType.loaded;
			}
			else
			{
				var.TDRSetup.TDRRangeIdMin = var.TDRRangeType.m16;
				var.TDRSetup.TDRPulseIdMin = var.TDRPulseType.ns3;
				if(var.TDRSetup.TDRRangeId <= var.TDRRangeType.m160)
				{
					var.TDRSetup.TDRPulseIdMax = var.TDRPulseType.ns60;
				}
				else if(var.TDRSetup.TDRRangeId <= var.TDRRangeType.m320)
				{
					var.TDRSetup.TDRPulseIdMax = var.TDRPulseType.ns100;
				}
				else if(var.TDRSetup.TDRRangeId <= var.TDRRangeType.m640)
				{
					var.TDRSetup.TDRPulseIdMax = var.TDRPulseType.ns300;
				}
				else if(var.TDRSetup.TDRRangeId <= var.TDRRangeType.m1600)
				{
					var.TDRSetup.TDRPulseIdMax = var.TDRPulseType.ns600;
				}
				else if(var.TDRSetup.TDRRangeId <= var.TDRRangeType.m3200)
				{
					var.TDRSetup.TDRPulseIdMax = var.TDRPulseType.us1;
				}
				else if(var.TDRSetup.TDRRangeId <= var.TDRRangeType.m6400)
				{
					var.TDRSetup.TDRPulseIdMax = var.TDRPulseType.us3;
				}
				else
				{
					var.TDRSetup.TDRPulseIdMax = var.TDRPulseType.us6;
				}
				if(var.TDRSetup.TDRPulseId > var.TDRSetup.TDRPulseIdMax)
				{
					var.TDRSetup.TDRPulseId = var.TDRSetup.TDRPulseIdMax;
				}
			}
            rangeLabel.Text = txt.GetText(var.TDRRangeTxt[(int)var.TDRSetup.TDRRangeId]);
			SetLabelSize(rangeLabel);
            pulseLabel.Text = txt.GetText(var.TDRPulseTxt[(int)var.TDRSetup.TDRPulseId]);
			SetLabelSize(pulseLabel);
		}


		/// <summary>
		/// Steps the selected value up one unit. Range, gain, pulse and smooth change the
		/// measurement, so the result becomes invalid and unsaved. Zoom, shift and propagation
		/// value only change the display. After a change the screen is refreshed, and either the
		/// auto parameters are reapplied or a running normal measurement is restarted.
		/// </summary>
		private void ArrowUpButton_Click(object sender, EventArgs e)
		{
			bool change = false;
			if(SettingState != SettingSateType.Off)
			{
				switch(SettingState)
				{
					case SettingSateType.Range:
						if(var.TDRSetup.TDRRangeId < var.TDRSetup.TDRRangeIdMax)
						{
							change = true;
							ValidRes = false;
							ResultNotSaved = false;
							var.TDRSetup.TDRRangeId = var.TDRSetup.TDRRangeId + 1;
                            rangeLabel.Text = txt.GetText(var.TDRRangeTxt[(int)var.TDRSetup.TDRRangeId]);
							SetLabelSize(rangeLabel);
							// A new range changes the sample spacing, so zoom is reset to off and
							// the pulse limits are recomputed.
							var.TDRSetup.TDRZoomId = var.TDRZoomType.Off;
							tdrzoom = var.TDRZoom[(int)var.TDRSetup.TDRZoomId];
                            zoomLabel.Text = txt.GetText(var.TDRZoomTxt[(int)var.TDRSetup.TDRZoomId]);
							SetLabelSize(zoomLabel);
							SetTdrZoom();
							SetPulseVsRange();
						}
						break;
					case SettingSateType.Gain:
						if(var.TDRSetup.TDRGainId < var.TDRSetup.TDRGainIdMax)
						{
							change = true;
							ValidRes = false;
							ResultNotSaved = false;
							var.TDRSetup.TDRGainId = var.TDRSetup.TDRGainId + 1;
                            gainLabel.Text = txt.GetText(var.TDRGainTxt[(int)var.TDRSetup.TDRGainId]);
							SetLabelSize(gainLabel);
						}
						break;
					case SettingSateType.Pulse:
						if(var.TDRSetup.TDRPulseId < var.TDRSetup.TDRPulseIdMax)
						{
							change = true;
							ValidRes = false;
							ResultNotSaved = false;
							var.TDRSetup.TDRPulseId = var.TDRSetup.TDRPulseId + 1;
                            pulseLabel.Text = txt.GetText(var.TDRPulseTxt[(int)var.TDRSetup.TDRPulseId]);
							SetLabelSize(pulseLabel);
						}
						break;
					case SettingSateType.Smooth:
						if(var.TDRSetup.TDRSmoothId < var.TDRSetup.TDRSmoothIdMax)
						{
							change = true;
							ValidRes = false;
							ResultNotSaved = false;
							var.TDRSetup.TDRSmoothId = var.TDRSetup.TDRSmoothId + 1;
                            smoothLabel.Text = txt.GetText(var.TDRSmoothTxt[(int)var.TDRSetup.TDRSmoothId]);
							SetLabelSize(smoothLabel);
						}
						break;
					case SettingSateType.Zoom:
						if(var.TDRSetup.TDRZoomId < var.TDRSetup.TDRZoomIdMax)
						{
							change = true;
							var.TDRSetup.TDRZoomId = var.TDRSetup.TDRZoomId + 1;
							tdrzoom = var.TDRZoom[(int)var.TDRSetup.TDRZoomId];
                            zoomLabel.Text = txt.GetText(var.TDRZoomTxt[(int)var.TDRSetup.TDRZoomId]);
							SetLabelSize(zoomLabel);
							SetTdrZoom();
						}
						break;
					// The second trace can be shifted only when there is a valid result to move.
					case SettingSateType.L2Shift:
						if(L2Yshift < 130 && ValidRes)
						{
							change = true;
							L2Yshift ++;
						}
						break;
					case SettingSateType.Pv:
						change = true;
						PvValProc(1);
						break;
                    // FoundAct counts from 1, so candidate n is data[n - 1]; the cursor jumps to
                    // that candidate's sample.
                    case SettingSateType.Found:
                        if (TdrValue.FoundAct < TdrValue.FoundMax)
                        {
                            change = true;
                            TdrValue.FoundAct++;
                            TdrValue.CurPos = AutoTdrRes.data[TdrValue.FoundAct-1].index;
                        }
                        break;
				}
				if(change)
				{
					SetUpDownButtonsState();
					WriteCurPos();
					WriteMinMax();
					if(ValidRes)
					{
						ResToGraph(1);
					}
					else
					{
						Res1Ok = false;
						Res2Ok = false;
						ClearGraph();
						ClearZoomView();
					}
					// In auto mode a Found step reloads the candidate's range, pulse and gain,
					// while other steps keep the current settings. In both cases
					// set_AutoPar_and_Start ends by calling startstop_Click.
					if(autorange)
					{
                        if (SettingState == SettingSateType.Found)
                        {
                            set_AutoPar_and_Start(true);
                        }
                        else
                        {
                            set_AutoPar_and_Start(false);
                        }
					}		
					else
					{
						// Zoom, shift and propagation value changes never need new samples, so
						// only the other settings restart a running measurement.
						if(MeasRunning)
						{
							if(SettingState != SettingSateType.Zoom && SettingState != SettingSateType.L2Shift && SettingState != SettingSateType.Pv)
							{
								StartMeas();
							}
						}
					}
				}				
			}		
		}//ArrowUpButton_Click


		/// <summary>
		/// Mirror of ArrowUpButton_Click that steps values down to their minimum. A Found step here
		/// only lowers FoundAct; set_AutoPar_and_Start then moves the cursor to that candidate.
		/// </summary>
		private void ArrowDownButton_Click(object sender, EventArgs e)
		{
			bool change = false;
			if(SettingState != SettingSateType.Off)
			{
				switch(SettingState)
				{
					case SettingSateType.Range:
						if(var.TDRSetup.TDRRangeId > var.TDRSetup.TDRRangeIdMin)
						{
							change = true;
							ValidRes = false;
							ResultNotSaved = false;
							var.TDRSetup.TDRRangeId = var.TDRSetup.TDRRangeId - 1;
                            rangeLabel.Text = txt.GetText(var.TDRRangeTxt[(int)var.TDRSetup.TDRRangeId]);
							SetLabelSize(rangeLabel);
							var.TDRSetup.TDRZoomId = var.TDRZoomType.Off;
							tdrzoom = var.TDRZoom[(int)var.TDRSetup.TDRZoomId];
                            zoomLabel.Text = txt.GetText(var.TDRZoomTxt[(int)var.TDRSetup.TDRZoomId]);
							SetLabelSize(zoomLabel);
							SetTdrZoom();
							SetPulseVsRange();
						}
						break;
					case SettingSateType.Gain:
						if(var.TDRSetup.TDRGainId > var.TDRSetup.TDRGainIdMin)
						{
							change = true;
							ValidRes = false;
							ResultNotSaved = false;
							var.TDRSetup.TDRGainId = var.TDRSetup.TDRGainId - 1;
                            gainLabel.Text = txt.GetText(var.TDRGainTxt[(int)var.TDRSetup.TDRGainId]);
							SetLabelSize(gainLabel);
						}
						break;
					case SettingSateType.Pulse:
						if(var.TDRSetup.TDRPulseId > var.TDRSetup.TDRPulseIdMin)
						{
							change = true;
							ValidRes = false;
							ResultNotSaved = false;
							var.TDRSetup.TDRPulseId = var.TDRSetup.TDRPulseId - 1;
                            pulseLabel.Text = txt.GetText(var.TDRPulseTxt[(int)var.TDRSetup.TDRPulseId]);
							SetLabelSize(pulseLabel);
						}
						break;
					case SettingSateType.Smooth:
						if(var.TDRSetup.TDRSmoothId > var.TDRSetup.TDRSmoothIdMin)
						{
							change = true;
							ValidRes = false;
							ResultNotSaved = false;
							var.TDRSetup.TDRSmoothId = var.TDRSetup.TDRSmoothId - 1;
                            smoothLabel.Text = txt.GetText(var.TDRSmoothTxt[(int)var.TDRSetup.TDRSmoothId]);
							SetLabelSize(smoothLabel);
						}
						break;
					case SettingSateType.Zoom:
						if(var.TDRSetup.TDRZoomId > var.TDRSetup.TDRZoomIdMin)
						{
							change = true;
							var.TDRSetup.TDRZoomId = var.TDRSetup.TDRZoomId - 1;
							tdrzoom = var.TDRZoom[(int)var.TDRSetup.TDRZoomId];
                            zoomLabel.Text = txt.GetText(var.TDRZoomTxt[(int)var.TDRSetup.TDRZoomId]);
							SetLabelSize(zoomLabel);
							SetTdrZoom();
						}
						break;
					case SettingSateType.L2Shift:
						if(L2Yshift > -130 && ValidRes)
						{
							change = true;
							L2Yshift --;
						}
						break;
					case SettingSateType.Pv:
						change = true;
						PvValProc(-1);
						break;
                    case SettingSateType.Found:
                        if (TdrValue.FoundAct > TdrValue.FoundMin)
                        {
                            change = true;
                            TdrValue.FoundAct--;
                        }
                        break;

				}
				if(change)
				{
					// Lets pending window messages run before the labels and graph are redrawn.
					Application.DoEvents();
					SetUpDownButtonsState();
					WriteCurPos();
					WriteMinMax();
					if(ValidRes)
					{
						ResToGraph(1);
					}
					else
					{
						Res1Ok = false;
						Res2Ok = false;
						ClearGraph();
						ClearZoomView();
					}
					if(autorange)
					{
                        if (SettingState == SettingSateType.Found)
                        {
                            set_AutoPar_and_Start(true);
                        }
                        else
                        {
                            set_AutoPar_and_Start(false);
                        }
					}		
					else
					{
						if(MeasRunning)
						{
							if(SettingState != SettingSateType.Zoom && SettingState != SettingSateType.L2Shift && SettingState != SettingSateType.Pv)
							{
								StartMeas();
							}
						}
					}
		       
				}			
			}		
		}//ArrowDownButton_Click

        /// <summary>
        /// Repeats a shift or propagation value step while an up or down arrow is held. ShiftDir
        /// and the button's pressed2 flag must both agree, so releasing the button stops the steps
        /// even before MouseUp arrives.
        /// </summary>
        private void Shift_Tick(object sender, EventArgs e)
        {
            bool change = false;
            // The first tick came after 1000 ms; the following ticks repeat every 200 ms.
            ShiftTimer.Interval = 200;
            if (SettingState == SettingSateType.L2Shift)
            {
                if (ShiftDir == 0 && ArrowDownButton.pressed2)
                {
                    if (L2Yshift > -130)
                    {
                        change = true;
                        L2Yshift--;
                    }
                }
                else if (ShiftDir == 1 && ArrowUpButton.pressed2)
                {
                    if (L2Yshift < 130)
                    {
                        change = true;
                        L2Yshift++;
                    }
                }
                SetUpDownButtonsState();
                if (change)
                {
                    if (ValidRes)
                        ResToGraph(1);
                }
            }
            // PvValProc clamps the value itself, so no limit check is needed here.
            if (SettingState == SettingSateType.Pv)
            {
                if (ShiftDir == 0 && ArrowDownButton.pressed2)
                {
                    PvValProc(-1);
                }
                else if (ShiftDir == 1 && ArrowUpButton.pressed2)
                {
                    PvValProc(1);
                }
                SetUpDownButtonsState();
                WriteCurPos();
                WriteMinMax();
                if (ValidRes)
                {
                    ResToGraph(1);
                }
                else
                {
                    Res1Ok = false;
                    Res2Ok = false;
                    ClearGraph();
                    ClearZoomView();
                }
            }
        }


		private void ArrowUpButton_MouseDown(object sender, MouseEventArgs e)
		{
			// Starts repeating for the shift state in the two-trace compare modes with a valid
			// result, or for the Pv state in any mode.
			if((var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andL2 || var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andM) && (SettingState == SettingSateType.L2Shift && ValidRes) || SettingState == SettingSateType.Pv)
			{
				ShiftTimer.Enabled = true;
				ShiftDir = 1;
			}
		}//ArrowUpButton_MouseDown
		

		private void ArrowUpButton_MouseUp(object sender, MouseEventArgs e)
		{
			// Restores the longer first delay for the next hold.
			ShiftTimer.Enabled = false;
			ShiftTimer.Interval = 1000;
		}//ArrowUpButton_MouseUp
		

		private void ArrowDownButton_MouseDown(object sender, MouseEventArgs e)
		{
			if((var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andL2 || var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andM) && (SettingState == SettingSateType.L2Shift && ValidRes) || SettingState == SettingSateType.Pv)
			{
				ShiftTimer.Enabled = true;
				ShiftDir = 0;
			}
		}//ArrowDownButton_MouseDown
		

		private void ArrowDownButton_MouseUp(object sender, MouseEventArgs e)
		{
			ShiftTimer.Enabled = false;
			ShiftTimer.Interval = 1000;
		}//ArrowDownButton_MouseUp


		/// <summary>
		/// Clears the current result and graph, then sends the next command. In the auto search
		/// state it sends the search command with sn 1 and the current maximum distance and
		/// returns. Otherwise it copies the current setting ids into TdrCmd and increments sn, so
		/// replies from an older command are ignored by RespondToMessage.
		/// </summary>
		private void StartMeas()
		{
			RefreshMSetup();
			ValidRes = false;
			ResultNotSaved = false;
			Res1Ok = false;
            Res2Ok = false;
            ClearGraph();
            ClearZoomView();

            if(autorange && auto_range_meas)
            {
                AutoTdrCmd.sn = 1;
                AutoTdrCmd.maxdist = (short)var.TDRSetup.AutoTdrMax;
                SendMeasCmd(AutoTdrCmd);
                return;
            }

			// In the Long modes the envelope starts at the extremes, so the first trace in LoadRes
			// sets both the minimum and the maximum.
			if(var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1Long || var.TDRSetup.TDRMeasMode == var.TDRMeasType.L2Long)
			{
				for(int i=0; i<1596; i++)
				{
					lminres[i] = 32767;
					lmaxres[i] = -32767;
				}
			}
			TdrCmd.range = var.TDRRange[(int)var.TDRSetup.TDRRangeId];
			TdrCmd.pulse = var.TDRPulse[(int)var.TDRSetup.TDRPulseId];
			TdrCmd.gain  = var.TDRGain [(int)var.TDRSetup.TDRGainId];
			TdrCmd.dg    = var.TDRSmooth[(int)var.TDRSetup.TDRSmoothId];
			TdrCmd.sn ++;
            SendMeasCmd(TdrCmd);
		}//StartMeas
		

		/// <summary>
		/// Saves the five button states, then disables them while the auto search runs;
		/// load_buttonstate restores them in the same order.
		/// </summary>
		private void save_disable_buttonstate()
		{
			buttonstate[0] = saveButton.Enabled;
			buttonstate[1] = prnscrButton.Enabled;
			buttonstate[2] = helpButton.Enabled;
			buttonstate[3] = escButton.Enabled;
			buttonstate[4] = startstopButton.Enabled;

			saveButton.Enabled     = false;
			prnscrButton.Enabled  = false;
			helpButton.Enabled  = false;
			escButton.Enabled  = false;
			startstopButton.Enabled  = false;
		}//save_disable_buttonstate
		

		private void load_buttonstate()
		{
			saveButton.Enabled = buttonstate[0];
			prnscrButton.Enabled = buttonstate[1];
			helpButton.Enabled = buttonstate[2];
			escButton.Enabled = buttonstate[3];
			startstopButton.Enabled = buttonstate[4];
		}//load_buttonstate


		/// <summary>
		/// Starts or stops measuring. In the search state it either stops or starts a search: the
		/// buttons are disabled, the busy window opens and the cursor goes to 0, without setting
		/// MeasRunning. set_AutoPar_and_Start later calls back with auto_range_meas cleared, which
		/// reaches the normal branch. There the busy window closes, and MeasRunning, set by
		/// set_AutoPar_and_Start, chooses between starting the found candidate and stopping with a
		/// warning.
		/// </summary>
		protected override void startstop_Click(object sender, EventArgs e)
		{

            if (autorange && auto_range_meas)
            {
                // auto stop
                if (MeasRunning)
                {
                    MeasCmd.cmd = (short)Const.MEASCMD.STOP;
                    SendMeasCmd(MeasCmd);
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    MeasRunning = false;
                    if (SettingState == SettingSateType.Pv)
                    {
                        SettingState = SettingSateType.Off;
                        SetUpDownButtonsState();
                    }
                    saveButton.Enabled = true;
                }
                else
                {
                    FoundButton.Visible = false;
                    AutoTdrFoundLabel2.Visible = false;
                    SetButtonsDefault();
                    SettingState = SettingSateType.Off;
                    SetUpDownButtonsState();
                    // Disables save, print screen, help, esc and start/stop while searching; the
                    // normal branch below restores them when pw is set.
                    save_disable_buttonstate();
                    startstopButton.BackColor = Const.REDBUTTONCOLOR;
                    TdrValue.CurPos = 0;
                    WriteCurPos();
                    pw = new PleaseWait(txt.GetText(txt.AUTORANGESTR));
                    pw.Visible = true;
                    pw.TopMost = true;
                    StartMeas();
                }
            }
            else
            {
                // no auto:
                if (pw != null)
                {
                    // Reached by the follow-up call from set_AutoPar_and_Start after a search: the
                    // buttons come back and the busy window closes.
                    load_buttonstate();
                    pw.Visible = false;
                    pw = null;
                }
                if (MeasRunning)
                {
                    MeasCmd.cmd = (short)Const.MEASCMD.STOP;
                    SendMeasCmd(MeasCmd);
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    MeasRunning = false;
                    if (SettingState == SettingSateType.Pv)
                    {
                        SettingState = SettingSateType.Off;
                        SetUpDownButtonsState();
                    }
                    saveButton.Enabled = true;
                    // Stopping in auto mode sets the form up for a new search on the next start.
                    // With candidates found, the Found controls are hidden; with none found, a
                    // warning appears and the search layout returns.
                    if (autorange)
                    {
                        auto_range_meas = true;
                        if (SettingState == SettingSateType.Found)
                        {
                            SettingState = SettingSateType.Off;
                            SetUpDownButtonsState();
                        }
                        if (TdrValue.FoundAct != 0)
                        {
                            FoundButton.Visible = false;
                            AutoTdrFoundLabel2.Visible = false;
                        }
                        else
                        {
                            MesBox mb = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(txt.AUTOTDRNOTFOUNDSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR), 0);
                            mb.ShowDialog();
                            mb = null;
                            SetAutoButtons();
                        }
                    }
                }
                else
                {
                    // A new run disables saving until it is stopped and clears the unsaved flag.
                    saveButton.Enabled = false;
                    ResultNotSaved = false;
                    startstopButton.BackColor = Const.REDBUTTONCOLOR;
                    MeasRunning = true;
                    StartMeas();
                }
            }
		}//startstop_Click


		/// <summary>
		/// Handles a result message. In the search state it drains every pending reply, keeps the
		/// last one and sets the candidate counters, e.g. num 3 gives FoundAct 1, FoundMin 1,
		/// FoundMax 3; then it applies the first candidate. Otherwise it reads replies until none
		/// are left and loads each one that matches.
		/// </summary>
		public override void RespondToMessage(int x, int y)
		{
			int size;

            if (autorange && auto_range_meas)
            {
                do
                {
                    size = GetMeasRes(ref measresbuf);
                    if (size != 0)
                    {
                        AutoTdrRes = ReadStruct<CommonForm.autotdrresstruct>(measresbuf);
                    }
                } 
                while (size != 0);

                if (AutoTdrRes.num != 0)
                {
                    TdrValue.FoundAct = 1;
                    TdrValue.FoundMin = 1;
                    TdrValue.FoundMax = AutoTdrRes.num;
                    // With a single candidate there is nothing to step through, so the Found
                    // button is disabled.
                    if (TdrValue.FoundMax == 1)
                    {
                        FoundButton.Enabled = false;
                    }
                    else
                    {
                        FoundButton.Enabled = true;
                    }
                }
                else
                {
                    TdrValue.FoundAct = 0;
                    TdrValue.FoundMin = 0;
                    TdrValue.FoundMax = 0;
                    FoundButton.Enabled = false;
                }
                // Cleared before the next call so that startstop_Click takes the normal branch.
                auto_range_meas = false;
                set_AutoPar_and_Start(true);
            }
            else
            {
                do
                {
                    size = GetMeasRes(ref measresbuf);
                    if (size == 0) return;
                    if (MeasRunning)
                    {
                        TdrRes.Res = ReadStruct<TdrRes.tdrresstruct>(measresbuf);
                        // Accepts only a reply whose res field equals 2 and whose sn matches the
                        // last command, so replies to an earlier command are ignored.
                        if ((TdrRes.Res.res == 2) && (TdrCmd.sn == TdrRes.Res.sn))
                        {
                            LoadRes();
                            // For L1andL2 the result becomes valid only after both lines have
                            // arrived; other modes are valid after one trace.
                            if (!ValidRes)
                            {
                                if (var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andL2)
                                {
                                    if ((Res1Ok) && (Res2Ok))
                                    {
                                        ValidRes = true;
                                        ResultNotSaved = true;
                                    }
                                }
                                else
                                {
                                    ValidRes = true;
                                    ResultNotSaved = true;
                                }
                            }
                            ResToGraph(0);
                        }
                    }
                } while (size != 0);
            }
		}//RespondToMessage


        /// <summary>
        /// Applies the current candidate and hands over to startstop_Click. With a candidate and
        /// flag set, each id is found by scanning upward from the lowest enum value until its table
        /// entry equals the candidate's value. The cursor goes to the candidate's sample, and
        /// MeasRunning is cleared so startstop_Click starts a measurement. With no candidate
        /// MeasRunning is set, so startstop_Click stops and shows the not-found warning.
        /// </summary>
        private void set_AutoPar_and_Start(bool flag)
        {
            if (TdrValue.FoundAct != 0)
            {
                if (flag)
                {
                    var.TDRSetup.TDRRangeId = var.TDRRangeType.m16;
                    while (var.TDRRange[(int)var.TDRSetup.TDRRangeId] != AutoTdrRes.data[TdrValue.FoundAct - 1].range)
                    {
                        var.TDRSetup.TDRRangeId = var.TDRSetup.TDRRangeId + 1;
                    }
                    var.TDRSetup.TDRPulseId = var.TDRPulseType.ns3;
                    while (var.TDRPulse[(int)var.TDRSetup.TDRPulseId] != AutoTdrRes.data[TdrValue.FoundAct - 1].pulse)
                    {
                        var.TDRSetup.TDRPulseId = var.TDRSetup.TDRPulseId + 1;
                    }
                    var.TDRSetup.TDRGainId = var.TDRGainType.dB0;
                    while (var.TDRGain[(int)var.TDRSetup.TDRGainId] != AutoTdrRes.data[TdrValue.FoundAct - 1].gain)
                    {
                        var.TDRSetup.TDRGainId = var.TDRSetup.TDRGainId + 1;
                    }
                }
                TdrValue.CurPos = AutoTdrRes.data[TdrValue.FoundAct-1].index;
                WriteCurPos();
                WriteMinMax();
                MeasRunning = false;
            }
            else
            {
                MeasRunning = true;
            }

            // Counter text such as "2/5" for candidate 2 of 5.
            AutoTdrFoundLabel2.Text = TdrValue.FoundAct.ToString() + "/" + TdrValue.FoundMax.ToString();

            TdrCmd.range = var.TDRRange[(int)var.TDRSetup.TDRRangeId];
            TdrCmd.pulse = var.TDRPulse[(int)var.TDRSetup.TDRPulseId];
            TdrCmd.gain = var.TDRGain[(int)var.TDRSetup.TDRGainId];

            // Reapplies the range-dependent pulse limits and labels for the candidate's settings;
            // StartMeas copies the ids into TdrCmd again.
            SetPulseVsRange();
            gainLabel.Text = txt.GetText(var.TDRGainTxt[(int)var.TDRSetup.TDRGainId]);
            SetLabelSize(gainLabel);
            WriteMinMax();
            auto_range_meas = false;
            SetAutoButtons();
            startstop_Click(null, null);
        }//set_AutoPar_and_Start


		/// <summary>
		/// Clears the overview strip and greys the parts outside the zoom window. For example, zoom
		/// 4 around sample 800 gives window 601..999, which greys columns 0..50 and 83..133.
		/// </summary>
		private void ClearZoomView()
		{
			lineGraphics = Graphics.FromImage(gzoombmp);
			SolidBrush br = new SolidBrush(Const.GRAPHBGCOLOR);
			lineGraphics.FillRectangle(br, new Rectangle(0, 0, 133, 57));

			br = new SolidBrush(Const.LGRAYLINECOLOR);
			int shiftem = firstpoint/12;
			lineGraphics.FillRectangle(br, new Rectangle(0, 0, shiftem, 57));
			shiftem = lastpoint/12;
			lineGraphics.FillRectangle(br, new Rectangle(shiftem, 0, 133-shiftem, 57));
			br.Dispose();
			gzoom.Image = gzoombmp;
		}//ClearZoomView


		/// <summary>
		/// Draws a trace into the 133 x 57 overview using every 12th sample, i = 11, 23, ... 1595,
		/// at column i / 12. Values from -32767..32767 map to about 28.5 pixels around row 28:
		/// 16384 gives r about 14.25 and row 14. A second line is moved down 10 pixels, clamped to
		/// 0..56, and drawn red; the first line is blue. erase clears the strip before drawing.
		/// </summary>
		private void DrawZoomView(short[] data, bool drawres, bool l2, bool erase)
		{
			int i, k;
			float r;

			lineGraphics = Graphics.FromImage(gzoombmp);
			if(erase)
			{
				SolidBrush br2 = new SolidBrush(Const.GRAPHBGCOLOR);
				lineGraphics.FillRectangle(br2, new Rectangle(0, 0, 133, 57));
				br2.Dispose();
			}
			SolidBrush br = new SolidBrush(Const.LGRAYLINECOLOR);
			k = firstpoint/12;
			lineGraphics.FillRectangle(br, new Rectangle(0, 0, k, 57));
			k = lastpoint/12;
			lineGraphics.FillRectangle(br, new Rectangle(k, 0, 133-k, 57));
			br.Dispose();
			if(drawres)
			{
				// The first segment starts from sample 0, and each loop step draws from the
				// previous row to the new one.
				r = (float)data[0]/32767f*28.5f;
				int j;
				k = 0;
				if(r<0)
				{
					j = (int)(-r) + 28;
				}
				else
				{
					j = 28 - (int)r;
				}
				if(l2)
				{
					j = j+10;
					if(j>56) j = 56;
					if(j<0) j = 0;
				}
				for(i=11; i<1596; i+=12)
				{
					r = (float)data[i]/32767f*28.5f;
					if(r<0)
					{
						k = (int)-r + 28;
					}
					else
					{
						k = 28 - (int)r;
					}
					if(l2)
					{
						k = k+10;
						if(k>56) k = 56;
						if(k<0) k = 0;
						lineGraphics.DrawLine(Const.REDPEN, i/12, j, i/12+1, k);
					}
					else
					{
						lineGraphics.DrawLine(Const.BLUEPEN, i/12, j, i/12+1, k);
					}
					j = k;
				}
			}
			gzoom.Image = gzoombmp;
		}//DrawZoomView

        
		/// <summary>
		/// Clears the trace bitmap and refreshes the visible image through DrawCursor.
		/// </summary>
		private void ClearGraph()
		{
			lineGraphics = Graphics.FromImage(gresbmp);
			SolidBrush br = new SolidBrush(Const.GRAPHBGCOLOR);
			lineGraphics.FillRectangle(br, new Rectangle(0, 0, 642, 262));
			br.Dispose();
			DrawCursor();
		}//ClearGraph

        
		/// <summary>
		/// Draws samples firstpoint..lastpoint into gresbmp. x is (i - firstpoint) * PixStep
		/// clamped to 641; y is 131 minus value / 32767 * 131, plus shift, clamped to 0..261. A
		/// segment is drawn only when x moves to a new column, so in the full view (PixStep about
		/// 0.402) only the first sample reaching each column is used. Zoomed in, each sample gets
		/// its own column.
		/// </summary>
		private void DrawGraph(short[] data, Pen p, int shift, bool erase)
		{
            int i,j,k,m,n;
			float r;

			lineGraphics = Graphics.FromImage(gresbmp);
			if(erase)
			{
				SolidBrush br = new SolidBrush(Const.GRAPHBGCOLOR);
				lineGraphics.FillRectangle(br, new Rectangle(0, 0, 642, 262));
				br.Dispose();
			}
			k=0;
			m=0;
			r = (float)data[firstpoint]/32767f*131f;
			if(r<0)
			{
				n = (int)-r + 131;
			}
			else
			{
				n = 131 - (int)r;
			}
			n=n+shift;
			if(n>261) n=261;
			if(n<0) n=0;

			for(i = firstpoint; i<lastpoint+1; i++)
			{
				k = (int)((i-firstpoint)*TdrValue.PixStep);
				if(k>641) k = 641;
				r = (float)data[i]/32767f*131f;
				if(r<0)
				{
					j = (int)-r + 131;
				}
				else
				{
					j = 131 - (int)r;
				}
				j=j+shift;
				if(j>261) j=261;
				if(j<0) j=0;
				// Samples that fall in the same column as the last drawn point are skipped.
				if(k!=m)
				{
					lineGraphics.DrawLine(p, m, n, k, j);
					m=k;
					n=j;
				}
			}
			DrawCursor();
		}//DrawGraph
        

		/// <summary>
		/// Copies the trace bitmap into the display bitmap and draws the cursor in red and the
		/// marker in green. The marker is left out when it equals the cursor. Positions outside the
		/// zoom window are pinned to the left or right edge.
		/// </summary>
		private void DrawCursor()
		{
			int xa;
			lineGraphics = Graphics.FromImage(gcurbmp);
			lineGraphics.DrawImage(gresbmp,0,0);
			xa = (int)((TdrValue.CurPos-firstpoint)*TdrValue.PixStep);
			if(xa<0) xa = 0;
			if(xa>641) xa=641;
			lineGraphics.DrawLine(Const.REDPEN, xa, 0, xa, 261);
			if(TdrValue.MarkPos != TdrValue.CurPos)
			{
				xa = (int)((TdrValue.MarkPos-firstpoint)*TdrValue.PixStep);
				if(xa<0) xa = 0;
				if(xa>641) xa=641;
				lineGraphics.DrawLine(Const.GREENPEN, xa, 0, xa, 261);
			}
			gres.Image = gcurbmp;
		}//DrawCursor


		private void LoadRes()
		{            
			if(var.dir_type == (int)var.RunDirType.Setup)
			{
                if (this.TdrRes.Res.line == (short)var.TDRLineType.L2_line && var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andL2)
				{
					for(int i = 0; i<1596; i++)
					{
						l2res[i] = this.TdrRes.Res.data[i];
                        this.TdrRes.Res2.l2data[i] = this.TdrRes.Res.data[i];
                        Res2Ok = true;
					}
				}
				else 
				{
					for(int i = 0; i<1596; i++)
					{
						l1res[i] = this.TdrRes.Res.data[i];
                        this.TdrRes.Res2.l1data[i] = this.TdrRes.Res.data[i];
						Res1Ok = true;
					}
				}
			}
			else
			{
				if(var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andL2 || var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1andM)
				{
					for(int i = 0; i<1596; i++)
					{
                        l1res[i] = this.TdrRes.Res2.l1data[i];
                        l2res[i] = this.TdrRes.Res2.l2data[i];
						Res1Ok = true;
						Res2Ok = true;
					}					
				}		
				else
				{
					for(int i = 0; i<1596; i++)
					{
						l1res[i] = this.TdrRes.Res.data[i];
						Res1Ok = true;
					}
				}
			}
			if(var.TDRSetup.TDRMeasMode == var.TDRMeasType.L1Long || var.TDRSetup.TDRMeasMode == var.TDRMeasType.L2Long)
			{
				for(int i = 0; i<1596; i++)
				{
					if(lminres[i] > l1res[i]) lminres[i] = l1res[i];
					if(lmaxres[i] < l1res[i]) lmaxres[i] = l1res[i];
				}
			}
		}//LoadRes


		/// <summary>
		/// Redraws the graph and overview for the current mode. m = 0 means new data has just
		/// arrived; m = 1 means a display setting changed. Single-trace modes draw l1res in blue.
		/// The Long modes overlay each new trace without erasing when m = 0 and show only the black
		/// envelope when m = 1. The compare modes draw the second line in red, shifted by L2Yshift.
		/// </summary>
		private void ResToGraph(int m)
		{
			int i;
            switch (var.TDRSetup.TDRMeasMode)//case
            {
                case var.TDRMeasType.L1:	    //L1	
                case var.TDRMeasType.L1Auto:	//auto
                case var.TDRMeasType.L2:	    //L2	
                case var.TDRMeasType.L1minL2:	//comare L1-L2
                case var.TDRMeasType.XtalkAuto:	//comare near end xtalk
                case var.TDRMeasType.Xtalk:	    //comare near end xtalk
                    DrawGraph(l1res, Const.BLUEPEN, 0, true);
                    DrawZoomView(l1res, true, false, true);
                    break;
                case var.TDRMeasType.L1Long:	//longL1
                case var.TDRMeasType.L2Long:	//longL2
                    if(m == 0)
                    {
                        DrawGraph(l1res, Const.BLUEPEN, 0, false);
                        DrawZoomView(l1res, true, false, false);
                    }
                    else
                    {
                        DrawGraph(lminres, Const.BLACKPEN, 0, true);
                        DrawGraph(lmaxres, Const.BLACKPEN, 0, false);
                        DrawZoomView(lminres, true, false, true);
                        DrawZoomView(lmaxres, true, false, false);
                    }
                    break;
                case var.TDRMeasType.L1andL2:	//compare L1, L2
                    // A new L1/L2 pair is copied into the draw buffers, and the flags are cleared
                    // so both lines must arrive again before the next copy.
                    if(Res1Ok && Res2Ok && (m == 0))
                    {
                        for(i = 0; i<1596; i++)
                        {
                            lminres[i] = l1res[i];
                            lmaxres[i] = l2res[i];
                        }
                        Res1Ok = false;
                        Res2Ok = false;
                    }
                    if(ValidRes)
                    {
                        DrawGraph(lminres, Const.BLUEPEN, 0, true);
                        DrawGraph(lmaxres, Const.REDPEN, -L2Yshift, false);
                        DrawZoomView(lminres, true, false, true);
                        DrawZoomView(lmaxres, true,  true, false);
                    }
                    break;
                case var.TDRMeasType.L1andM:	//compare measurements
                    // The live trace is copied only when new data arrives. l2res holds the file's
                    // reference, which is drawn on every call whether or not the live result is
                    // valid.
                    if(Res1Ok && (m == 0))
                    { //only first run or hardkey start
                        for(i = 0; i<1596; i++)
                        {
                            lminres[i] = l1res[i];
                        }
                    }
                    if(ValidRes)
                    {
                        DrawGraph(lminres, Const.BLUEPEN, 0, true);
                        DrawZoomView(lminres, true, false, true);
                    }
                    for(i = 0; i<1596; i++)
                    {
                        lmaxres[i] = l2res[i];
                    }
                    DrawGraph(lmaxres, Const.REDPEN, -L2Yshift, false);
                    DrawZoomView(lmaxres, true,  true, false);
                    ResultNotSaved = false;
                    break;
                case var.TDRMeasType.L1minM:	//compare measurements
                    // The difference is cast to short, which keeps the low 16 bits: 30000 -
                    // (-10000) = 40000 becomes -25536.
                    for(i = 0; i < 1596; i++) 
                    {
				      lminres[i] = (short)(l1res[i]-l2res[i]);
                    }
                    DrawGraph(lminres, Const.BLUEPEN, 0, true);
                    DrawZoomView(lminres, true, false, true);
                    ResultNotSaved = false;
                    break;
            }
		}//ResToGraph
        

		/// <summary>
		/// Sets the left and right arrows for whichever of cursor and marker is highlighted red:
		/// left is disabled at sample 0 and right at lastpoint.
		/// </summary>
		private void SetLRArrowState()
		{
			if(CursorButton.BackColor == Const.REDBUTTONCOLOR)
			{
				if(TdrValue.CurPos == 0)
				{
					ArrowLeftButton.BackColor = Const.BUTTONCOLOR;
					ArrowLeftButton.Enabled   = false;
				}
				else
				{
					ArrowLeftButton.BackColor = Const.REDBUTTONCOLOR;
					ArrowLeftButton.Enabled   = true;
				}				
				if(TdrValue.CurPos == lastpoint)
				{
					ArrowRightButton.BackColor = Const.BUTTONCOLOR;
					ArrowRightButton.Enabled   = false;
				}
				else
				{
					ArrowRightButton.BackColor = Const.REDBUTTONCOLOR;
					ArrowRightButton.Enabled   = true;
				}				
			}
			if(MarkerButton.BackColor == Const.REDBUTTONCOLOR)
			{
				if(TdrValue.MarkPos == 0)
				{
					ArrowLeftButton.BackColor = Const.BUTTONCOLOR;
					ArrowLeftButton.Enabled   = false;
				}
				else
				{
					ArrowLeftButton.BackColor = Const.REDBUTTONCOLOR;
					ArrowLeftButton.Enabled   = true;
				}				
				if(TdrValue.MarkPos == lastpoint)
				{
					ArrowRightButton.BackColor = Const.BUTTONCOLOR;
					ArrowRightButton.Enabled   = false;
				}
				else
				{
					ArrowRightButton.BackColor = Const.REDBUTTONCOLOR;
					ArrowRightButton.Enabled   = true;
				}				
			}
		}//SetLRArrowState
		

		/// <summary>
		/// Cursor and marker selection exclude each other. Selecting one clears the other's
		/// highlight, and deselecting disables the left and right arrows.
		/// </summary>
		private void Cursor_Click(object sender, EventArgs e)
		{
			if(CursorButton.BackColor == Const. REDBUTTONCOLOR)
			{
				CursorButton.BackColor = Const.BUTTONCOLOR;
				ArrowLeftButton.BackColor = Const.BUTTONCOLOR;
				ArrowLeftButton.Enabled   = false;
				ArrowRightButton.BackColor = Const.BUTTONCOLOR;
				ArrowRightButton.Enabled   = false;
			}
			else
			{
				CursorButton.BackColor = Const.REDBUTTONCOLOR;
				MarkerButton.BackColor = Const.BUTTONCOLOR;
				SetLRArrowState();
			}
		}//Cursor_Click
		

		/// <summary>
		/// Same toggle as Cursor_Click with the roles swapped.
		/// </summary>
		private void Marker_Click(object sender, EventArgs e)
		{
			if(MarkerButton.BackColor == Const.REDBUTTONCOLOR)
			{
				MarkerButton.BackColor = Const.BUTTONCOLOR;
				ArrowLeftButton.BackColor = Const.BUTTONCOLOR;
				ArrowLeftButton.Enabled   = false;
				ArrowRightButton.BackColor = Const.BUTTONCOLOR;
				ArrowRightButton.Enabled   = false;
			}
			else
			{
				MarkerButton.BackColor = Const.REDBUTTONCOLOR;
				CursorButton.BackColor = Const.BUTTONCOLOR;
				SetLRArrowState();
			}
		}//Marker_Click


		/// <summary>
		/// Moves the highlighted line one sample left, never below the window start, and refreshes
		/// its drawing and labels.
		/// </summary>
		private void ArrowLeftButton_Click(object sender, EventArgs e)
		{
			if(CursorButton.BackColor == Const.REDBUTTONCOLOR)
			{
				TdrValue.CurPos--;
				if(TdrValue.CurPos < firstpoint) TdrValue.CurPos = firstpoint;
				DrawCursor();
				SetLRArrowState();
				WriteCurPos();
			}
			if(MarkerButton.BackColor == Const.REDBUTTONCOLOR)
			{
				TdrValue.MarkPos--;
				if(TdrValue.MarkPos < firstpoint) TdrValue.MarkPos = firstpoint;
				DrawCursor();
				SetLRArrowState();
				WriteCurPos();
			}
		}//ArrowLeftButton_Click

        
		/// <summary>
		/// Moves the highlighted line one sample right, never past the window end.
		/// </summary>
		private void ArrowRightButton_Click(object sender, EventArgs e)
		{
			if(CursorButton.BackColor == Const.REDBUTTONCOLOR)
			{
				TdrValue.CurPos++;
				if(TdrValue.CurPos > lastpoint)TdrValue.CurPos = lastpoint;
				DrawCursor();
				SetLRArrowState();
				WriteCurPos();
			}
			if(MarkerButton.BackColor == Const.REDBUTTONCOLOR)
			{
				TdrValue.MarkPos++;
				if(TdrValue.MarkPos > lastpoint) TdrValue.MarkPos = lastpoint;
				DrawCursor();
				SetLRArrowState();
				WriteCurPos();
			}
		}//ArrowRightButton_Click
        

		/// <summary>
		/// Repeats cursor or marker moves while an arrow is held. When zoomed out (PixStep below 1)
		/// each tick moves about one pixel. In the full view, 1 / 0.402 is about 2.49, so 100 goes
		/// to 102 to the right or 97 to the left after the cast to int. Zoomed in, each tick moves
		/// one sample. Positions stay within the window.
		/// </summary>
		private void Cursor_Tick(object sender, EventArgs e)
		{
			if(CursorButton.BackColor == Const.REDBUTTONCOLOR)
			{
				if((CurDir == 0) && ArrowLeftButton.pressed2)
				{
					if(TdrValue.PixStep<1)
					{
						TdrValue.CurPos = (int)(TdrValue.CurPos - 1/TdrValue.PixStep);
					}
					else
					{
						TdrValue.CurPos--;
					}
					if(TdrValue.CurPos < firstpoint) TdrValue.CurPos = firstpoint;
				}
				else if((CurDir == 1) && ArrowRightButton.pressed2)
				{
					if(TdrValue.PixStep<1)
					{
						TdrValue.CurPos = (int)(TdrValue.CurPos + 1/TdrValue.PixStep);
					}
					else
					{
						TdrValue.CurPos++;
					}
					if(TdrValue.CurPos > lastpoint)TdrValue.CurPos = lastpoint;
				}
				DrawCursor();
				SetLRArrowState();
				WriteCurPos();
			}
			if(MarkerButton.BackColor == Const.REDBUTTONCOLOR)
			{
				if((MarkDir == 0) && ArrowLeftButton.pressed2)
				{
					if(TdrValue.PixStep<1)
					{
						TdrValue.MarkPos = (int)(TdrValue.MarkPos - 1/TdrValue.PixStep);
					}
					else
					{
						TdrValue.MarkPos--;
					}
					if(TdrValue.MarkPos < firstpoint) TdrValue.MarkPos = firstpoint;
				}
				else if((MarkDir == 1) && ArrowRightButton.pressed2)
				{
					if(TdrValue.PixStep<1)
					{
						TdrValue.MarkPos = (int)(TdrValue.MarkPos + 1/TdrValue.PixStep);
					}
					else
					{
						TdrValue.MarkPos++;
					}
					if(TdrValue.MarkPos > lastpoint) TdrValue.MarkPos = lastpoint;
				}
				DrawCursor();
				SetLRArrowState();
				WriteCurPos();
			}
		}//Cursor_Tick


		/// <summary>
		/// Records the right direction for the highlighted line and starts the repeat timer;
		/// MouseUp stops it.
		/// </summary>
		private void ArrowRightButton_MouseDown(object sender, MouseEventArgs e)
		{
			if(CursorButton.BackColor == Const.REDBUTTONCOLOR)
			{
				CurDir = 1;
			}
			if(MarkerButton.BackColor == Const.REDBUTTONCOLOR)
			{
				MarkDir = 1;
			}
			CursorTimer.Enabled = true;
		}//ArrowRightButton_MouseDown
        

		private void ArrowRightButton_MouseUp(object sender, MouseEventArgs e)
		{
			CursorTimer.Enabled = false;
		}//ArrowRightButton_MouseUp


		/// <summary>
		/// Records the left direction for the highlighted line and starts the repeat timer.
		/// </summary>
		private void ArrowLeftButton_MouseDown(object sender, MouseEventArgs e)
		{
			if(CursorButton.BackColor == Const.REDBUTTONCOLOR)
			{
				CurDir = 0;
			}
			if(MarkerButton.BackColor == Const.REDBUTTONCOLOR)
			{
				MarkDir = 0;
			}
			CursorTimer.Enabled = true;
		}//ArrowLeftButton_MouseDown
		

		private void ArrowLeftButton_MouseUp(object sender, MouseEventArgs e)
		{
			CursorTimer.Enabled = false;
		}//ArrowLeftButton_MouseUp


		/// <summary>
		/// Converts the clicked pixel to a sample: e.X / PixStep + firstpoint. In the full view a
		/// click at x 320 gives 320 / 0.402, about 796. The result is capped at 1595.
		/// </summary>
		private void gres_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				if(CursorButton.BackColor == Const.REDBUTTONCOLOR)
				{
					TdrValue.CurPos = (int)(e.X/TdrValue.PixStep) + firstpoint;
					if(TdrValue.CurPos > 1595)TdrValue.CurPos = 1595;
					DrawCursor();
					SetLRArrowState();
					WriteCurPos();
				}
				if(MarkerButton.BackColor == Const.REDBUTTONCOLOR)
				{
					TdrValue.MarkPos = (int)(e.X/TdrValue.PixStep) + firstpoint;
					if(TdrValue.MarkPos>1595)TdrValue.MarkPos = 1595;
					DrawCursor();
					SetLRArrowState();
					WriteCurPos();
				}
			}
		}//gres_MouseDown


        /// <summary>
        /// Numeric range for the current range id.
        /// </summary>
        private int tdrrange()
        {
            return var.TDRRange[(int)var.TDRSetup.TDRRangeId];
        }//tdrrange(


		/// <summary>
		/// Time span of the trace for the current range, in the same units the distance formulas
		/// expect. A loaded cable multiplies the range by 10. The value is scaled by 1 - 5/1600,
		/// then divided by 2/3 and by 1.5e8. For a non-loaded range of 1600: 1595, then 2392.5,
		/// then about 1.595e-5.
		/// </summary>
		private float tdrtime()
		{
            float result = tdrrange();

			if(var.Cabletype == var.CableType.Loaded)
			{
				result *= 10;
			}
			result = result - result/1600*5;
			result = result / (2f/3) / 1.5e+008f;
			return result;
		}//tdrtime


		/// <summary>
		/// Converts the trace time into total distance with the propagation value of the current
		/// unit and cable type. The value is stored in tenths or thousandths, depending on the
		/// unit. For example, PVF with tdrpvf 667 and time 1.595e-5 gives 1.595e-5 * 1.5e8 * 667 /
		/// 1000, about 1595.8. It also stores the distance and the unit's display range and current
		/// value in TdrValue.
		/// </summary>
		private float tdrdistance()
		{
            float result = tdrtime(), minpvf, maxpvf, actpvf;

			minpvf = 0;
			maxpvf = 0;
			actpvf = 0;
			if(var.Cabletype == var.CableType.Loaded)
			{
				switch(var.pvunit)
				{
					case var.PvType.PVF:
						result = result * 1.5e+8f * var.TDRSetup.tdrpvfl / 1000;
						minpvf = 0.008f;
						maxpvf = 0.2f;
						actpvf = var.TDRSetup.tdrpvfl / 1000f;
						break;
					case var.PvType.VOP:
						result = result * 1.5e+8f * var.TDRSetup.tdrvopl / 1000;
						minpvf = 0.8f;
						maxpvf = 20;
						actpvf = var.TDRSetup.tdrvopl / 10f;
						break;
					case var.PvType.PV:
						result = result * var.TDRSetup.tdrpvl / 10 * 1.0e+6f / 2;
						minpvf = 2.4f;
						maxpvf = 60;
						actpvf = var.TDRSetup.tdrpvl / 10f;
						break;
					case var.PvType.Vper2:
						result = result * var.TDRSetup.tdrpvper2l / 10 * 1.0e+6f;
						minpvf = 1.2f;
						maxpvf = 30;
						actpvf = var.TDRSetup.tdrpvper2l / 10f;
						break;
				}
			}
			else
			{
				switch(var.pvunit)
				{
					case var.PvType.PVF:
						result = result * 1.5e+8f * var.TDRSetup.tdrpvf / 1000;
						minpvf = 0.3f;
						maxpvf = 0.999f;
						actpvf = var.TDRSetup.tdrpvf / 1000f;
						break;
					case var.PvType.VOP:
						result = result * 1.5e+8f * var.TDRSetup.tdrvop / 1000;
						minpvf = 30;
						maxpvf = 99.9f;
						actpvf = var.TDRSetup.tdrvop / 10f;
						break;
					case var.PvType.PV:
						result = result * var.TDRSetup.tdrpv / 10 * 1.0e+6f / 2;
						minpvf = 90.0f;
						maxpvf = 299;
						actpvf = var.TDRSetup.tdrpv / 10f;
						break;
					case var.PvType.Vper2:
						result = result * var.TDRSetup.tdrpvper2 / 10 * 1.0e+6f;
						minpvf = 45.0f;
						maxpvf = 149;
						actpvf = var.TDRSetup.tdrpvper2 / 10f;
						break;
				}
			}
			TdrValue.TdrDistance = result;
			TdrValue.MinPvf = minpvf;
			TdrValue.MaxPvf = maxpvf;
			TdrValue.ActPvf = actpvf;
			return result;
		}//tdrdistance
        

		/// <summary>
		/// Shows cursor, marker and their difference in meters, using total distance / 1595 per
		/// sample. Under 100 m two decimals are shown, under 1000 m one, and above that none. For
		/// example, 1595.8 m gives about 1.0005 m per sample, so cursor 800 shows "800".
		/// </summary>
		private void WriteCurPos()
		{
			float ctemp, mtemp, dtemp, ndist;
			ndist = tdrdistance()/1595;
			ctemp = TdrValue.CurPos * ndist;
			mtemp = TdrValue.MarkPos * ndist;
			dtemp = Math.Abs(TdrValue.MarkPos - TdrValue.CurPos) * ndist;
			if(tdrdistance()<100)
			{
				cursorLabel2.Text    = ctemp.ToString("F2");
				markerLabel2.Text    = mtemp.ToString("F2");
				curminmarkLabel2.Text= dtemp.ToString("F2");
			}
			else if(tdrdistance()<1000)
			{
				cursorLabel2.Text    = ctemp.ToString("F1");
				markerLabel2.Text    = mtemp.ToString("F1");
				curminmarkLabel2.Text= dtemp.ToString("F1");
			}
			else
			{
				cursorLabel2.Text    = ctemp.ToString("F0");
				markerLabel2.Text    = mtemp.ToString("F0");
				curminmarkLabel2.Text= dtemp.ToString("F0");
			}
			cursorLabel2.Text    += " "+txt.GetText(txt.METERSTR);
			markerLabel2.Text    += " "+txt.GetText(txt.METERSTR);
			curminmarkLabel2.Text+= " "+txt.GetText(txt.METERSTR);
			SetLabelSize(cursorLabel2);
			SetLabelSize(markerLabel2);
			SetLabelSize(curminmarkLabel2);
		}//WriteCurPos
        

		/// <summary>
		/// Shows the meter values at both window ends, with the same decimal rule as WriteCurPos,
		/// and keeps the texts in TdrValue.MinStr and MaxStr.
		/// </summary>
		private void WriteMinMax()
		{
			string ms, ms2;
			float ctemp1, ctemp2, ndist;

			ndist = tdrdistance()/1595;
			ctemp1 = firstpoint * ndist;
			ctemp2 = lastpoint * ndist;
			if(tdrdistance()<100)
			{
				ms  = ctemp1.ToString("F2");
				ms2 = ctemp2.ToString("F2");
			}
			else if(tdrdistance()<1000)
			{
				ms  = ctemp1.ToString("F1");
				ms2 = ctemp2.ToString("F1");
			}
			else
			{
				ms  = ctemp1.ToString("F0");
				ms2 = ctemp2.ToString("F0");
			}
			dispminLabel.Text = "|˂ "+ms+" "+txt.GetText(txt.METERSTR);
			SetLabelSize(dispminLabel);
			dispmaxLabel.Text = ms2 +" m ˃|";
			SetLabelSize(dispmaxLabel);
			TdrValue.MinStr = dispminLabel.Text;
			TdrValue.MaxStr = dispmaxLabel.Text;
		}//WriteMinMax


		/// <summary>
		/// Sets the sample window for the zoom factor, centred on the cursor and moved back inside
		/// 0..1595. For example, zoom 4 with cursor 1500: width 398, start 1301, end 1699, capped
		/// to end 1595 and start 1197. PixStep is then 641 / 398, about 1.61; without zoom it is
		/// 641 / 1595, about 0.402.
		/// </summary>
		private void SetTdrZoom()
		{
			int nTemp;

			if(tdrzoom == 1)
			{
				firstpoint = 0;
				lastpoint = 1595;
			}
			else
			{
				nTemp = 1595 / tdrzoom;
				firstpoint = TdrValue.CurPos - nTemp / 2;
				if(firstpoint < 0) firstpoint = 0;
				lastpoint = firstpoint + nTemp;
				if(lastpoint > 1595)
				{
					lastpoint = 1595;
					firstpoint = lastpoint - nTemp;
				}
			}
			TdrValue.PixStep = 641.0f/(lastpoint - firstpoint);
			DrawCursor();
		}//SetTdrZoom


		/// <summary>
		/// Adds i (-1, 0 or +1) to the propagation value of the current unit, choosing the loaded
		/// or non-loaded field by cable type. The value is clamped to its setup limits, and the
		/// limit flags are set when it reaches them. The label is then rewritten. Calling with 0
		/// only re-clamps and relabels.
		/// </summary>
		private void PvValProc(int i)
		{
			float pvf;
			String s = " ";
			pvlimitmax = false;
			pvlimitmin = false;
			if(var.Cabletype == var.CableType.Loaded)
			{
				switch(var.pvunit)
				{
					case var.PvType.PVF:
						// The value is stored in thousandths: 667 shows as "0.667". The other
						// units store tenths, and PV is also halved for display.
						var.TDRSetup.tdrpvfl = var.TDRSetup.tdrpvfl + i;
						if(var.TDRSetup.tdrpvfl >= var.TDRSetup.tdrpvflmax)
						{
							var.TDRSetup.tdrpvfl = var.TDRSetup.tdrpvflmax;
							pvlimitmax = true;
						}
						if(var.TDRSetup.tdrpvfl <= var.TDRSetup.tdrpvflmin)
						{
							var.TDRSetup.tdrpvfl = var.TDRSetup.tdrpvflmin;
							pvlimitmin = true;
						}
						pvf = var.TDRSetup.tdrpvfl/1000f;
						s = pvf.ToString("F3");
						break;
					case var.PvType.VOP:
						var.TDRSetup.tdrvopl = var.TDRSetup.tdrvopl + i;
						if(var.TDRSetup.tdrvopl >= var.TDRSetup.tdrvoplmax)
						{
							var.TDRSetup.tdrvopl = var.TDRSetup.tdrvoplmax;
							pvlimitmax = true;
						}
						if(var.TDRSetup.tdrvopl <= var.TDRSetup.tdrvoplmin)
						{
							var.TDRSetup.tdrvopl = var.TDRSetup.tdrvoplmin;
							pvlimitmin = true;
						}
						pvf = var.TDRSetup.tdrvopl/10f;
						s = pvf.ToString("F1")+" "+txt.GetText(txt.PERCENTSTR);
						break;
					case var.PvType.PV:
						var.TDRSetup.tdrpvl = var.TDRSetup.tdrpvl + i;
						if(var.TDRSetup.tdrpvl >= var.TDRSetup.tdrpvlmax)
						{
							var.TDRSetup.tdrpvl = var.TDRSetup.tdrpvlmax;
							pvlimitmax = true;
						}
						if(var.TDRSetup.tdrpvl <= var.TDRSetup.tdrpvlmin)
						{
							var.TDRSetup.tdrpvl = var.TDRSetup.tdrpvlmin;
							pvlimitmin = true;
						}
						pvf = var.TDRSetup.tdrpvl/10f/2;
						s = pvf.ToString("F1")+" "+txt.GetText(txt.mPERusSTR);
						break;
					case var.PvType.Vper2:
						var.TDRSetup.tdrpvper2l = var.TDRSetup.tdrpvper2l + i;
						if(var.TDRSetup.tdrpvper2l >= var.TDRSetup.tdrpvper2lmax)
						{
							var.TDRSetup.tdrpvper2l = var.TDRSetup.tdrpvper2lmax;
							pvlimitmax = true;
						}
						if(var.TDRSetup.tdrpvper2l <= var.TDRSetup.tdrpvper2lmin)
						{
							var.TDRSetup.tdrpvper2l = var.TDRSetup.tdrpvper2lmin;
							pvlimitmin = true;
						}
						pvf = var.TDRSetup.tdrpvper2l/10f;
						s = pvf.ToString("F1")+" "+txt.GetText(txt.mPERusSTR);
						break;
				}
			}
			else
			{
				switch(var.pvunit)
				{
					case var.PvType.PVF:
						var.TDRSetup.tdrpvf = var.TDRSetup.tdrpvf + i;
						if(var.TDRSetup.tdrpvf >= var.TDRSetup.tdrpvfmax)
						{
							var.TDRSetup.tdrpvf = var.TDRSetup.tdrpvfmax;
							pvlimitmax = true;
						}
						if(var.TDRSetup.tdrpvf <= var.TDRSetup.tdrpvfmin)
						{
							var.TDRSetup.tdrpvf = var.TDRSetup.tdrpvfmin;
							pvlimitmin = true;
						}
						pvf = var.TDRSetup.tdrpvf/1000f;
						s = pvf.ToString("F3");
						break;
					case var.PvType.VOP:
						var.TDRSetup.tdrvop = var.TDRSetup.tdrvop + i;
						if(var.TDRSetup.tdrvop >= var.TDRSetup.tdrvopmax)
						{
							var.TDRSetup.tdrvop = var.TDRSetup.tdrvopmax;
							pvlimitmax = true;
						}
						if(var.TDRSetup.tdrvop <= var.TDRSetup.tdrvopmin)
						{
							var.TDRSetup.tdrvop = var.TDRSetup.tdrvopmin;
							pvlimitmin = true;
						}
						pvf = var.TDRSetup.tdrvop/10f;
						s = pvf.ToString("F1")+" "+txt.GetText(txt.PERCENTSTR);
						break;
					case var.PvType.PV:
						var.TDRSetup.tdrpv = var.TDRSetup.tdrpv + i;
						if(var.TDRSetup.tdrpv >= var.TDRSetup.tdrpvmax)
						{
							var.TDRSetup.tdrpv = var.TDRSetup.tdrpvmax;
							pvlimitmax = true;
						}
						if(var.TDRSetup.tdrpv <= var.TDRSetup.tdrpvmin)
						{
							var.TDRSetup.tdrpv = var.TDRSetup.tdrpvmin;
							pvlimitmin = true;
						}
						pvf = var.TDRSetup.tdrpv/10f/2;
						s = pvf.ToString("F1")+" "+txt.GetText(txt.mPERusSTR);
						break;
					case var.PvType.Vper2:
						var.TDRSetup.tdrpvper2 = var.TDRSetup.tdrpvper2 + i;
						if(var.TDRSetup.tdrpvper2 >= var.TDRSetup.tdrpvper2max)
						{
							var.TDRSetup.tdrpvper2 = var.TDRSetup.tdrpvper2max;
							pvlimitmax = true;
						}
						if(var.TDRSetup.tdrpvper2 <= var.TDRSetup.tdrpvper2min)
						{
							var.TDRSetup.tdrpvper2 = var.TDRSetup.tdrpvper2min;
							pvlimitmin = true;
						}
						pvf = var.TDRSetup.tdrpvper2/10f;
						s = pvf.ToString("F1")+" "+txt.GetText(txt.mPERusSTR);
						break;
				}
			}
			// The label text is set for every unit, then resized to fit.
			pvvalLabel.Text = s;		
			SetLabelSize(pvvalLabel);
		}//PvValProc

	}//TdrMeas
}//DorroDor
