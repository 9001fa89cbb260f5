/*
 * Adds level-type measurement handling to MeasForm: it fills command structures and sends them
 * with SendMeasNotify, and it moves the setup back and forth between the SzVar globals, the Msetup
 * struct and LevelRes.LevelSaveLoad. Setups are saved under \Stp and results under \Result, each
 * as a common header from SaveCommon or LoadCommon followed by one or more structs. The value
 * LoadCommon returns is used as the read offset for the structs that follow. A result cursor,
 * moved by mouse taps, arrow clicks and a 200 ms repeat timer, shares CPos, Cl, C_num and
 * resultarray with DrawResultCursor, which works out the pixel position and the label text.
 * InitCursor or InitCursorVJ must run before ShowCursor, DelCursor or DrawResultCursor, because
 * they create LC1, LC2 and CStepTimer.
 */
using Microsoft.WindowsCE.Forms;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorroDor
{
	internal class LevelMeasForm : MeasForm
	{
		/// <summary>
		/// Does nothing in this class; being virtual, a derived form can override it.
		/// </summary>
		public virtual void StartMeas()
		{
		}

		public virtual void par_freq_korrekcio()
		{
		}

		/// <summary>
		/// Filled by InitLevelCmd, InitSELossCmd and InitInterruptionCmd, which set its size,
		/// command code and sn before SendMeasNotify runs.
		/// </summary>
		protected CommonForm.levelcmdstruct LevelCmd = default(CommonForm.levelcmdstruct);

		protected CommonForm.selosscmdstruct SELossCmd = default(CommonForm.selosscmdstruct);

		protected CommonForm.interruptioncmdstruct InterruptionCmd = default(CommonForm.interruptioncmdstruct);

		private Label LC1;

		private Label LC2;

		/// <summary>
		/// Values shown by the cursor: -1000.0 marks a point with no value (see ValidValue),
		/// element 102 bounds the cursor in layouts 12 to 15, and in layout 11 blocks of 40
		/// starting at 40, 80, 120 and 160 are chosen by g_reference.
		/// </summary>
		public double[] resultarray = new double[600];

		public double[] cresultarray = new double[600];

		/// <summary>
		/// Not read by the cursor code; it is only carried into and out of the saved result as
		/// datatpl.
		/// </summary>
		public double[] resultarraytpl = new double[600];

		public double[] cresultarraytpl = new double[600];

		public int[] sresarray = new int[100];

		/// <summary>
		/// Cmax divided by C_num gives the axis step for the bar layouts, so the label for bar CPos
		/// reads Cmax / C_num * (CPos + 1).
		/// </summary>
		public double Cmin;

		public double Cmax;

		/// <summary>
		/// Selects the cursor layout; it is compared for exact equality with 0 to 15, 20, 100, 110
		/// and 111.
		/// </summary>
		public double Cl;

		/// <summary>
		/// Cursor index, kept as a whole number even though it is a double; the arrow steps hold it
		/// between 0 and C_num - 1.
		/// </summary>
		public double CPos;

		public bool Resultready;

		public int MRD;

		/// <summary>
		/// Spectrum axis for layout 20: the frequency in Hz is sfrmin + sstep * CPos, and snum *
		/// s23 is the plotted width in pixels.
		/// </summary>
		public static int[] sprefdata = new int[600];

		public static int sfrmin;

		public static int sstep;

		public static int snum;

		public double s23;

		/// <summary>
		/// Number of cursor positions; it is used as a divisor in the pixel maths, so it must be
		/// non-zero before the cursor is drawn or tapped.
		/// </summary>
		public int C_num;

		/// <summary>
		/// C_mode, C_mult, C_fr and C_step are used only by layout 100: pixels per position, start
		/// frequency and step.
		/// </summary>
		public int C_mode;

		public int C_mult;

		public double C_fr;

		public double C_step;

		/// <summary>
		/// Set to 1 by MouseDown and back to 0 by MouseUp; CStep_Tick reads both flags.
		/// </summary>
		private int left;

		private int right;

		private Timer CStepTimer;

		public LevelMeasForm.Msetup setup = default(LevelMeasForm.Msetup);

		public LevelMeasForm()
		{
		}

		/// <summary>
		/// The size field comes from Marshal.SizeOf, so it matches the marshalled layout of the
		/// struct, and sn is reset to 0. All three fields are set before SendMeasNotify is called.
		/// </summary>
		public void InitLevelCmd(IntPtr hwnd)
		{
			LevelCmd.size = (short)Marshal.SizeOf(LevelCmd);
			LevelCmd.cmd = 8;
			LevelCmd.sn = 0;
			SendMeasNotify(hwnd);
		}

		public void InitSELossCmd(IntPtr hwnd)
		{
			SELossCmd.size = (short)Marshal.SizeOf(SELossCmd);
			SELossCmd.cmd = 15;
			SELossCmd.sn = 0;
			SendMeasNotify(hwnd);
		}

		public void InitInterruptionCmd(IntPtr hwnd)
		{
			InterruptionCmd.size = (short)Marshal.SizeOf(InterruptionCmd);
			InterruptionCmd.cmd = 14;
			InterruptionCmd.sn = 0;
			SendMeasNotify(hwnd);
		}

		/// <summary>
		/// Copies the globals into setup, sets MeasId to the short name for par, and writes the
		/// common header and then the struct to &lt;shortname&gt;.stp. OffDisable is 1 only while
		/// the writes run.
		/// </summary>
		public void SaveSetupP(int par)
		{
			setup.impedance = SzVar.g_impedance;
			setup.filter = SzVar.g_filter;
			setup.input = SzVar.g_input;
			setup.range = SzVar.g_range;
			setup.sm_mode = SzVar.g_sm_mode;
			setup.level = SzVar.g_level;
			setup.frequency = SzVar.g_frequency;
			setup.bandwidth = SzVar.g_bandwidth;
			setup.duration = SzVar.g_duration;
			setup.thri = SzVar.g_thri;
			setup.thra = SzVar.g_thra;
			setup.thrp = SzVar.g_thrp;
			setup.thrn = SzVar.g_thrn;
			setup.reference = SzVar.g_reference;
			setup.scale = SzVar.g_scale;
			setup.spektmode = SzVar.g_spektmode;
			setup.sgain = SzVar.g_sgain;
			setup.spekttplmode = SzVar.g_spekttplmode;
			setup.gfast = @var.options.GFast;
			setup.MeasId = FFiles.GetShortName(par);
			RefreshMSetup();
			BVar.OffDisable = 1;
			SaveCommon("\\Stp", FFiles.GetShortName(par) + ".stp", false);
			FileIO.WriteStructToFile<LevelMeasForm.Msetup>(setup, "\\Stp", FFiles.GetShortName(par) + ".stp", 1);
			BVar.OffDisable = 0;
		}

		/// <summary>
		/// The struct is read at the offset LoadCommon returns. The globals are overwritten only if
		/// both reads return non-zero and the stored gfast equals the current GFast option.
		/// Otherwise they stay as they were, and because &amp;&amp; short-circuits, the struct is
		/// not read at all when the offset is 0.
		/// </summary>
		public void LoadSetup(int par)
		{
			int offset = LoadCommon("\\Stp", FFiles.GetShortName(par) + ".stp", false);
			if (offset != 0 && FileIO.ReadStructFromFile<LevelMeasForm.Msetup>(out setup, "\\Stp", FFiles.GetShortName(par) + ".stp", offset) != 0 && setup.gfast == @var.options.GFast)
			{
				SzVar.g_impedance = setup.impedance;
				SzVar.g_filter = setup.filter;
				SzVar.g_input = setup.input;
				SzVar.g_range = setup.range;
				SzVar.g_sm_mode = setup.sm_mode;
				SzVar.g_level = setup.level;
				SzVar.g_frequency = setup.frequency;
				SzVar.g_bandwidth = setup.bandwidth;
				SzVar.g_duration = setup.duration;
				SzVar.g_thri = setup.thri;
				SzVar.g_thra = setup.thra;
				SzVar.g_thrp = setup.thrp;
				SzVar.g_thrn = setup.thrn;
				SzVar.g_reference = setup.reference;
				SzVar.g_scale = setup.scale;
				SzVar.g_spektmode = setup.spektmode;
				SzVar.g_sgain = setup.sgain;
				SzVar.g_spekttplmode = setup.spekttplmode;
			}
		}

		/// <summary>
		/// The index order 0 to 18 must match ApplySaveLoadSetup exactly; GFast is stored as 1 or 0
		/// at index 17. The arrays are assigned as references, so the save struct shares the live
		/// result arrays rather than copying them.
		/// </summary>
		private void FillSaveLoadSetup()
		{
			LevelRes.LevelSaveLoad.setup[0] = SzVar.g_impedance;
			LevelRes.LevelSaveLoad.setup[1] = SzVar.g_filter;
			LevelRes.LevelSaveLoad.setup[2] = SzVar.g_input;
			LevelRes.LevelSaveLoad.setup[3] = SzVar.g_range;
			LevelRes.LevelSaveLoad.setup[4] = SzVar.g_sm_mode;
			LevelRes.LevelSaveLoad.setup[5] = SzVar.g_level;
			LevelRes.LevelSaveLoad.setup[6] = SzVar.g_frequency;
			LevelRes.LevelSaveLoad.setup[7] = SzVar.g_bandwidth;
			LevelRes.LevelSaveLoad.setup[8] = SzVar.g_duration;
			LevelRes.LevelSaveLoad.setup[9] = SzVar.g_thri;
			LevelRes.LevelSaveLoad.setup[10] = SzVar.g_thra;
			LevelRes.LevelSaveLoad.setup[11] = SzVar.g_thrp;
			LevelRes.LevelSaveLoad.setup[12] = SzVar.g_thrn;
			LevelRes.LevelSaveLoad.setup[13] = SzVar.g_reference;
			LevelRes.LevelSaveLoad.setup[14] = SzVar.g_scale;
			LevelRes.LevelSaveLoad.setup[15] = SzVar.g_spektmode;
			LevelRes.LevelSaveLoad.setup[16] = SzVar.g_sgain;
			LevelRes.LevelSaveLoad.setup[17] = @var.options.GFast ? 1 : 0;
			LevelRes.LevelSaveLoad.setup[18] = SzVar.g_spekttplmode;
			LevelRes.LevelSaveLoad.data = resultarray;
			LevelRes.LevelSaveLoad.datatpl = resultarraytpl;
			LevelRes.LevelSaveLoad.sdata = sresarray;
		}

		/// <summary>
		/// Reverse of FillSaveLoadSetup; any value other than 1 at index 17 turns GFast off.
		/// Afterwards resultarray refers to the loaded array.
		/// </summary>
		private void ApplySaveLoadSetup()
		{
			SzVar.g_impedance = LevelRes.LevelSaveLoad.setup[0];
			SzVar.g_filter = LevelRes.LevelSaveLoad.setup[1];
			SzVar.g_input = LevelRes.LevelSaveLoad.setup[2];
			SzVar.g_range = LevelRes.LevelSaveLoad.setup[3];
			SzVar.g_sm_mode = LevelRes.LevelSaveLoad.setup[4];
			SzVar.g_level = LevelRes.LevelSaveLoad.setup[5];
			SzVar.g_frequency = LevelRes.LevelSaveLoad.setup[6];
			SzVar.g_bandwidth = LevelRes.LevelSaveLoad.setup[7];
			SzVar.g_duration = LevelRes.LevelSaveLoad.setup[8];
			SzVar.g_thri = LevelRes.LevelSaveLoad.setup[9];
			SzVar.g_thra = LevelRes.LevelSaveLoad.setup[10];
			SzVar.g_thrp = LevelRes.LevelSaveLoad.setup[11];
			SzVar.g_thrn = LevelRes.LevelSaveLoad.setup[12];
			SzVar.g_reference = LevelRes.LevelSaveLoad.setup[13];
			SzVar.g_scale = LevelRes.LevelSaveLoad.setup[14];
			SzVar.g_spektmode = LevelRes.LevelSaveLoad.setup[15];
			SzVar.g_sgain = LevelRes.LevelSaveLoad.setup[16];
			@var.options.GFast = LevelRes.LevelSaveLoad.setup[17] == 1;
			SzVar.g_spekttplmode = LevelRes.LevelSaveLoad.setup[18];
			resultarray = LevelRes.LevelSaveLoad.data;
			resultarraytpl = LevelRes.LevelSaveLoad.datatpl;
			sresarray = LevelRes.LevelSaveLoad.sdata;
		}

		/// <summary>
		/// ClearSlavePar runs before the fill, and the header is written before the level struct.
		/// ResultNotSaved is then cleared.
		/// </summary>
		public void SRB(string filenev)
		{
			ClearSlavePar();
			FillSaveLoadSetup();
			RefreshMSetup();
			BVar.OffDisable = 1;
			SaveCommon("\\Result", filenev, @var.SaveToUSB);
			FileIO.WriteStructToFile<LevelRes.levelsaveloadstruct>(LevelRes.LevelSaveLoad, "\\Result", filenev, 1, @var.SaveToUSB);
			ResultNotSaved = false;
			BVar.OffDisable = 0;
		}

		/// <summary>
		/// The arrays are allocated with the same sizes the save uses (20, 600 and 100). If either
		/// read returns 0 the method returns false, and LevelSaveLoad and the globals keep their
		/// old values.
		/// </summary>
		protected bool loadResBin(string filenev)
		{
			LevelRes.levelsaveloadstruct loaded = default(LevelRes.levelsaveloadstruct);
			loaded.setup = new int[20];
			loaded.data = new double[600];
			loaded.sdata = new int[100];
			int offset = 0;
			int read = LoadCommon("\\Result", filenev, @var.LoadFromUSB);
			if (read == 0)
			{
				return false;
			}
			offset += read;
			read = FileIO.ReadStructFromFile<LevelRes.levelsaveloadstruct>(out loaded, "\\Result", filenev, offset, @var.LoadFromUSB);
			if (read == 0)
			{
				return false;
			}
			LevelRes.LevelSaveLoad = loaded;
			ApplySaveLoadSetup();
			return true;
		}

		/// <summary>
		/// Writes the header, the level struct and then Breakres. The Breakres write is attempted
		/// only if both earlier writes return non-zero, and the method returns true only when that
		/// last write succeeds.
		/// </summary>
		public bool SaveIntRes(string filenev)
		{
			int written = 0;
			ClearSlavePar();
			FillSaveLoadSetup();
			RefreshMSetup();
			BVar.OffDisable = 1;
			if (SaveCommon("\\Result", filenev, @var.SaveToUSB) != 0 && FileIO.WriteStructToFile<LevelRes.levelsaveloadstruct>(LevelRes.LevelSaveLoad, "\\Result", filenev, 1, @var.SaveToUSB) != 0)
			{
				written = FileIO.WriteStructToFile<LevelRes.Breakresstruct>(LevelRes.Breakres, "\\Result", filenev, 1, @var.SaveToUSB);
			}
			ResultNotSaved = false;
			BVar.OffDisable = 0;
			return written != 0;
		}

		/// <summary>
		/// Reads three parts back to back, adding each returned count to the offset. LevelRes and
		/// the globals are assigned only after all three reads succeed, so a partial file changes
		/// nothing.
		/// </summary>
		protected bool LoadIntRes(string filenev)
		{
			LevelRes.levelsaveloadstruct loaded = default(LevelRes.levelsaveloadstruct);
			LevelRes.Breakresstruct breakres = default(LevelRes.Breakresstruct);
			loaded.setup = new int[20];
			loaded.data = new double[600];
			loaded.sdata = new int[100];
			int offset = 0;
			int read = LoadCommon("\\Result", filenev, @var.LoadFromUSB);
			if (read == 0)
			{
				return false;
			}
			offset += read;
			read = FileIO.ReadStructFromFile<LevelRes.levelsaveloadstruct>(out loaded, "\\Result", filenev, offset, @var.LoadFromUSB);
			// The struct read is checked on its own, so a failed read stops the load before the
			// break results are read.
			if (read == 0)
			{
				return false;
			}
			offset += read;
			read = FileIO.ReadStructFromFile<LevelRes.Breakresstruct>(out breakres, "\\Result", filenev, offset, @var.LoadFromUSB);
			if (read == 0)
			{
				return false;
			}
			LevelRes.Breakres = breakres;
			LevelRes.LevelSaveLoad = loaded;
			ApplySaveLoadSetup();
			return true;
		}

		/// <summary>
		/// Example: t = 3725 gives hour 1, min 3725 % 3600 / 60 = 2 and sec 5, written as "1" HOUR
		/// " 2" MIN " 5" SEC; t = 75 gives "1" MIN " 15" SEC. The " 0" format puts a space before
		/// each later part.
		/// </summary>
		public string SecToString(int t)
		{
			if (t < 60)
			{
				return t.ToString("0") + txt.GetText(txt.SECSTR);
			}
			int sec;
			int min;
			if (t < 3600)
			{
				sec = t % 60;
				min = t / 60;
				return min.ToString("0") + txt.GetText(txt.MINTXTSTR) + sec.ToString(" 0") + txt.GetText(txt.SECSTR);
			}
			sec = t % 60;
			min = t % 3600 / 60;
			int hour = t / 3600;
			return hour.ToString("0") + txt.GetText(txt.HOURTXTSTR) + min.ToString(" 0") + txt.GetText(txt.MINTXTSTR) + sec.ToString(" 0") + txt.GetText(txt.SECSTR);
		}

		/// <summary>
		/// DoubleClick is wired to the same click handler, so a second quick tap still moves the
		/// cursor one more step.
		/// </summary>
		private void InitArrowButtons()
		{
			ArrowLeftButton.Location = new Point(653, 322);
			ArrowLeftButton.DoubleClick += new EventHandler(ArrowLeftButton_Click);
			ArrowLeftButton.Click += new EventHandler(ArrowLeftButton_Click);
			ArrowLeftButton.MouseDown += new MouseEventHandler(ArrowLeftButton_MouseDown);
			ArrowLeftButton.MouseUp += new MouseEventHandler(ArrowLeftButton_MouseUp);
			ArrowRightButton.Location = new Point(745, 322);
			ArrowRightButton.DoubleClick += new EventHandler(ArrowRightButton_Click);
			ArrowRightButton.Click += new EventHandler(ArrowRightButton_Click);
			ArrowRightButton.MouseDown += new MouseEventHandler(ArrowRightButton_MouseDown);
			ArrowRightButton.MouseUp += new MouseEventHandler(ArrowRightButton_MouseUp);
		}

		/// <summary>
		/// Created disabled; it moves the cursor only while an arrow flag is set.
		/// </summary>
		private void InitStepTimer()
		{
			CStepTimer = new Timer();
			CStepTimer.Interval = 200;
			CStepTimer.Tick += new EventHandler(CStep_Tick);
			CStepTimer.Enabled = false;
		}

		/// <summary>
		/// p == 0 puts the two labels on one row at x 100 and 430; any other value puts them at x
		/// 340 and 644. They stay hidden until ShowCursor.
		/// </summary>
		public void InitCursor(int p)
		{
			InitArrowButtons();
			if (p == 0)
			{
				LC1 = CreateLabel1("lc1", 14f, " ", 0, 100, 334);
				LC2 = CreateLabel1("lc2", 14f, " ", 2, 430, 334);
			}
			else
			{
				LC1 = CreateLabel1("lc1", 14f, " ", 0, 340, 344);
				LC2 = CreateLabel1("lc2", 14f, " ", 2, 644, 344);
			}
			LC1.Visible = false;
			LC1.ForeColor = Const.REDLABELCOLOR;
			LC2.Visible = false;
			LC2.ForeColor = Const.REDLABELCOLOR;
			InitStepTimer();
		}

		/// <summary>
		/// Both labels are visible from the start, stacked at x 270 on rows 354 and 374.
		/// </summary>
		public void InitCursorVJ(int Cl)
		{
			InitArrowButtons();
			LC1 = CreateLabel1("lc1", 14f, " ", 0, 270, 354);
			LC1.Visible = true;
			LC1.ForeColor = Const.REDLABELCOLOR;
			LC2 = CreateLabel1("lc2", 14f, " ", 0, 270, 374);
			LC2.Visible = true;
			LC2.ForeColor = Const.REDLABELCOLOR;
			InitStepTimer();
		}

		/// <summary>
		/// Resets the cursor to position 0 and enables the timer, though ticks move nothing until
		/// an arrow is held.
		/// </summary>
		public void ShowCursor()
		{
			ArrowLeftButton.Enabled = true;
			ArrowLeftButton.Visible = true;
			ArrowRightButton.Enabled = true;
			ArrowRightButton.Visible = true;
			LC1.Visible = true;
			LC2.Visible = true;
			CPos = 0.0;
			CStepTimer.Enabled = true;
			DrawResultCursor();
		}

		public void DelCursor()
		{
			ArrowLeftButton.Enabled = false;
			ArrowLeftButton.Visible = false;
			ArrowRightButton.Enabled = false;
			ArrowRightButton.Visible = false;
			LC1.Visible = false;
			LC2.Visible = false;
			CStepTimer.Enabled = false;
		}

		/// <summary>
		/// Centre of bar CPos on a 600-pixel plot, using integer division. Example: C_num 10 gives
		/// 60 px per bar, so CPos 3 is at 30 + 3 * 60 = 210.
		/// </summary>
		private int BarCursorX()
		{
			return (int)(600 / C_num / 2 + CPos * (600 / C_num));
		}

		private string CursorText(double value, string format, string[] unit)
		{
			return txt.GetText(txt.CURSORSTR) + " : " + value.ToString(format) + txt.GetText(unit);
		}

		/// <summary>
		/// When the value is not valid, only the unit text is shown.
		/// </summary>
		private void SetValueText(bool valid, string format, string[] unit)
		{
			if (valid)
			{
				LC2.Text = resultarray[(int)CPos].ToString(format) + txt.GetText(unit);
			}
			else
			{
				LC2.Text = txt.GetText(unit);
			}
		}

		/// <summary>
		/// A point counts as valid only when a result is ready and its value is not the -1000.0
		/// marker.
		/// </summary>
		private bool ValidValue()
		{
			return Resultready && resultarray[(int)CPos] != -1000.0;
		}

		/// <summary>
		/// The Cl tests are separate ifs, but the values differ, so at most one branch runs; any
		/// other Cl leaves the texts as they were and only resizes the labels. Example for layout 0
		/// with CPos 2: x = 8 + 2 * 17 = 42 and the frequency is 0.1 + 0.1 * 3 = 0.400 kHz.
		/// </summary>
		public void DrawResultCursor()
		{
			if (Cl == 0.0)
			{
				DrawCur((int)(8.0 + CPos * 17.0), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(0.1 + 0.1 * (CPos + 1.0), "0.000 ", txt.KHZSTR);
				SetValueText(Resultready, "0.0 ", txt.DBMSTR);
			}
			if (Cl == 1.0)
			{
				DrawCur(BarCursorX(), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(Cmax / C_num * (CPos + 1.0), "0.000 ", txt.MHZSTR);
				SetValueText(Resultready, "0.0 ", txt.DBMSTR);
			}
			if (Cl == 2.0)
			{
				DrawCur((int)CPos, Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(5.0 * CPos, "0 ", txt.MSECSTR);
				SetValueText(Resultready, "0.0 ", txt.DBSTR);
			}
			if (Cl == 3.0)
			{
				DrawCur((int)(8.0 + CPos * 17.0), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(0.1 + 0.1 * (CPos + 1.0), "0.000 ", txt.KHZSTR);
				SetValueText(ValidValue(), "0.0 ", txt.DBSTR);
			}
			if (Cl == 4.0)
			{
				// 6 px per position from x 3; CPos 2 draws at x 15 and reads 0.300 kHz.
				DrawCur((int)(3.0 + CPos * 6.0), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(0.1 * (CPos + 1.0), "0.000 ", txt.KHZSTR);
				SetValueText(ValidValue(), "0.0 ", txt.DBSTR);
			}
			if (Cl == 5.0)
			{
				DrawCur(BarCursorX(), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(0.2 * (CPos + 1.0), "0.000 ", txt.KHZSTR);
				SetValueText(ValidValue(), "0.0 ", txt.DBSTR);
			}
			if (Cl == 6.0)
			{
				DrawCur(BarCursorX(), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(Cmax / C_num * (CPos + 1.0), "0.000 ", txt.MHZSTR);
				SetValueText(ValidValue(), "0.0 ", txt.DBSTR);
			}
			if (Cl == 7.0)
			{
				DrawCur((int)(8.0 + CPos * 17.0), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(0.1 + 0.1 * (CPos + 1.0), "0.000 ", txt.KHZSTR);
				SetValueText(ValidValue(), "0 ", txt.OHMSTR);
			}
			if (Cl == 8.0)
			{
				DrawCur((int)(3.0 + CPos * 6.0), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(0.1 * (CPos + 1.0), "0.000 ", txt.KHZSTR);
				SetValueText(ValidValue(), "0 ", txt.OHMSTR);
			}
			if (Cl == 9.0)
			{
				DrawCur(BarCursorX(), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(0.2 * (CPos + 1.0), "0.000 ", txt.KHZSTR);
				SetValueText(ValidValue(), "0 ", txt.OHMSTR);
			}
			if (Cl == 10.0)
			{
				DrawCur(BarCursorX(), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(Cmax / C_num * (CPos + 1.0), "0.000 ", txt.MHZSTR);
				SetValueText(ValidValue(), "0 ", txt.OHMSTR);
			}
			if (Cl == 11.0)
			{
				DrawCur((int)(8.0 + CPos * 17.0), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(0.1 + 0.1 * (CPos + 1.0), "0.000 ", txt.KHZSTR);
				if (SzVar.g_sm_mode == 0)
				{
					if (Resultready)
					{
						// Each reference has a 40-value block; reference 1 with CPos 5 reads
						// resultarray[85]. Any other reference value leaves LC2 unchanged.
						switch (SzVar.g_reference)
						{
						case 0:
							LC2.Text = resultarray[40 + (int)CPos].ToString("0.0 ") + txt.GetText(txt.MSECSTR);
							break;
						case 1:
							LC2.Text = resultarray[80 + (int)CPos].ToString("0.0 ") + txt.GetText(txt.MSECSTR);
							break;
						case 2:
							LC2.Text = resultarray[120 + (int)CPos].ToString("0.0 ") + txt.GetText(txt.MSECSTR);
							break;
						case 3:
							LC2.Text = resultarray[160 + (int)CPos].ToString("0.0 ") + txt.GetText(txt.MSECSTR);
							break;
						}
					}
					else
					{
						LC2.Text = txt.GetText(txt.MSECSTR);
					}
				}
				else
				{
					SetValueText(Resultready, "0.0 ", txt.DBSTR);
				}
			}
			if (Cl == 12.0)
			{
				DrawCur(BarCursorX(), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(Cmax / C_num * (CPos + 1.0), "0 ", txt.SECONDSTR);
				// Element 102 bounds the cursor: positions above it show only the unit.
				SetValueText(Resultready && CPos <= resultarray[102], "0.0 ", txt.DBMSTR);
			}
			if (Cl == 13.0)
			{
				DrawCur(BarCursorX(), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(Cmax / C_num * (CPos + 1.0), "0 ", txt.MINUTESTR);
				SetValueText(Resultready && CPos <= resultarray[102], "0.0 ", txt.DBMSTR);
			}
			if (Cl == 14.0)
			{
				DrawCur(BarCursorX(), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(Cmax / C_num * (CPos + 1.0), "0 ", txt.SECONDSTR);
				if (Resultready && CPos <= resultarray[102])
				{
					LC2.Text = resultarray[(int)CPos].ToString("0");
				}
				else
				{
					LC2.Text = " ";
				}
			}
			if (Cl == 15.0)
			{
				DrawCur(BarCursorX(), Const.GRAPHCURSORPEN);
				LC1.Text = CursorText(Cmax / C_num * (CPos + 1.0), "0 ", txt.MINUTESTR);
				if (Resultready && CPos <= resultarray[102])
				{
					LC2.Text = resultarray[(int)CPos].ToString("0");
				}
				else
				{
					LC2.Text = " ";
				}
			}
			if (Cl == 20.0)
			{
				// Each position is snum * s23 / C_num pixels wide, and half a width is added to
				// centre the cursor.
				DrawCur((int)(snum * s23 / C_num / 2.0 + CPos * (snum * s23 / C_num)), Const.GRAPHCURSORPEN);
				if (SzVar.g_range > 20000)
				{
					// Above a g_range of 20000 the frequency is shown in MHz, otherwise in kHz.
					// Example: sfrmin 100000, sstep 500, CPos 4 gives 102000 Hz, shown as 102.0000
					// kHz.
					LC1.Text = txt.GetText(txt.CURSORSTR) + ": " + ((sfrmin + sstep * CPos) / 1000000.0).ToString("0.0000 ") + txt.GetText(txt.MHZSTR);
				}
				else
				{
					LC1.Text = txt.GetText(txt.CURSORSTR) + ": " + ((sfrmin + sstep * CPos) / 1000.0).ToString("0.0000 ") + txt.GetText(txt.KHZSTR);
				}
				if (Resultready)
				{
					if (SzVar.g_scale == 0)
					{
						LC2.Text = resultarray[(int)CPos].ToString("0.0") + txt.GetText(txt.DBMSTR);
					}
					else
					{
						// Subtracting 10 * log10(sstep) gives a per-Hz level over a bin sstep Hz
						// wide. Example: sstep 1000 takes away 30 dB, so -40 dBm becomes -70.0
						// dBm/Hz.
						LC2.Text = (resultarray[(int)CPos] - 10.0 * Math.Log10((double)sstep)).ToString("0.0") + txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.HZSTR);
					}
				}
				else
				{
					LC2.Text = " ";
				}
			}
			if (Cl == 100.0)
			{
				// C_mult pixels per position, with the cursor centred; the frequency is C_fr +
				// C_step * CPos.
				DrawCur((int)(C_mult / 2 + CPos * C_mult), Const.GRAPHCURSORPEN);
				switch (C_mode)
				{
				case 1:
					LC1.Text = CursorText(C_fr + C_step * CPos, "0.000 ", txt.MHZSTR);
					SetValueText(Resultready, "0.0 ", txt.DBSTR);
					break;
				case 2:
					LC1.Text = CursorText(C_fr + C_step * CPos, "0.000 ", txt.MHZSTR);
					SetValueText(Resultready, "0 ", txt.OHMSTR);
					break;
				case 3:
					LC1.Text = CursorText(C_fr + C_step * CPos, "0.000 ", txt.MHZSTR);
					SetValueText(ValidValue(), "0 ", txt.OHMSTR);
					break;
				case 4:
					LC1.Text = CursorText(C_fr + C_step * CPos, "0.000 ", txt.MHZSTR);
					SetValueText(ValidValue(), "0.0 ", txt.DBSTR);
					break;
				}
			}
			if (Cl == 110.0 || Cl == 111.0)
			{
				// 2 px per position. The time is StartTime plus g_duration / 240 * CPos seconds;
				// g_duration 2400 gives 10 s per position, so CPos 6 is 60 s after the start.
				int x = (int)CPos;
				DrawCur(x * 2, Const.GRAPHCURSORPEN);
				float divisor = SzVar.g_duration / 240 * 5000;
				DateTime time = IntVar.StartTime.AddSeconds(SzVar.g_duration / 240 * CPos);
				// A negative value blanks both labels, and the value 100000.0 is shown as "---".
				if (resultarray[(int)CPos] >= 0.0)
				{
					LC1.Text = time.ToString("MM/dd/yyyy-HH:mm:ss");
					if (resultarray[(int)CPos] == 100000.0)
					{
						LC2.Text = "---";
					}
					else if (Cl == 110.0)
					{
						LC2.Text = resultarray[(int)CPos].ToString("0 ");
					}
					else
					{
						// In layout 111 the value is divided by g_duration / 240 * 5000; with
						// g_duration 2400 that is 50000, so 500 is shown as 1.00E-02.
						LC2.Text = ((float)resultarray[(int)CPos] / divisor).ToString("E2");
					}
				}
				else
				{
					LC1.Text = " ";
					LC2.Text = " ";
				}
			}
			SetLabelSize(LC1);
			SetLabelSize(LC2);
		}

		/// <summary>
		/// Only the left button moves the cursor. Integer division turns the tap X into a whole
		/// index using each layout's pixel width; for layout 1 with C_num 10, X 215 gives 215 / 60
		/// = 3. Layout 2 uses one pixel per position.
		/// </summary>
		public void Cgresb_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (Cl == 0.0 || Cl == 3.0 || Cl == 7.0 || Cl == 11.0)
				{
					CPos = e.X / (595 / C_num);
				}
				if (Cl == 1.0 || Cl == 5.0 || Cl == 6.0 || Cl == 9.0 || Cl == 10.0 || Cl == 12.0 || Cl == 13.0 || Cl == 14.0 || Cl == 15.0)
				{
					CPos = e.X / (600 / C_num);
				}
				if (Cl == 2.0)
				{
					CPos = e.X;
				}
				if (Cl == 4.0 || Cl == 8.0)
				{
					CPos = e.X / (540 / C_num);
				}
				if (Cl == 20.0)
				{
					CPos = (int)(e.X / (snum * s23 / C_num));
				}
				if (Cl == 100.0)
				{
					CPos = e.X / C_mult;
				}
				if (Cl == 110.0 || Cl == 111.0)
				{
					CPos = e.X / (480 / C_num);
				}
				DrawResultCursor();
			}
		}

		/// <summary>
		/// Stops at 0.
		/// </summary>
		private void StepLeft()
		{
			CPos -= 1.0;
			if (CPos < 0.0)
			{
				CPos = 0.0;
			}
			DrawResultCursor();
		}

		/// <summary>
		/// Stops at C_num - 1; with C_num 10 the last position is 9.
		/// </summary>
		private void StepRight()
		{
			CPos += 1.0;
			if (CPos > C_num - 1)
			{
				CPos = C_num - 1;
			}
			DrawResultCursor();
		}

		private void ArrowLeftButton_Click(object sender, EventArgs e)
		{
			StepLeft();
		}

		private void ArrowRightButton_Click(object sender, EventArgs e)
		{
			StepRight();
		}

		/// <summary>
		/// Holding an arrow sets its flag and starts the timer, so each 200 ms tick steps once
		/// until MouseUp. The Click event steps once more on its own.
		/// </summary>
		private void ArrowRightButton_MouseDown(object sender, EventArgs e)
		{
			CStepTimer.Enabled = true;
			right = 1;
		}

		private void ArrowLeftButton_MouseDown(object sender, EventArgs e)
		{
			CStepTimer.Enabled = true;
			left = 1;
		}

		private void ArrowRightButton_MouseUp(object sender, EventArgs e)
		{
			CStepTimer.Enabled = false;
			right = 0;
		}

		private void ArrowLeftButton_MouseUp(object sender, EventArgs e)
		{
			CStepTimer.Enabled = false;
			left = 0;
		}

		/// <summary>
		/// If both flags are set, a tick steps right and then left, so the cursor ends where it
		/// started.
		/// </summary>
		private void CStep_Tick(object sender, EventArgs e)
		{
			if (right == 1)
			{
				StepRight();
			}
			if (left == 1)
			{
				StepLeft();
			}
		}

		/// <summary>
		/// Setup record written to and read from .stp files. Field order sets the marshalled
		/// layout, and MeasId is fixed at 6 characters there.
		/// </summary>
		public struct Msetup
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
			public string MeasId;

			/// <summary>
			/// LoadSetup applies a stored setup only when this matches the current GFast option.
			/// </summary>
			public bool gfast;

			public int impedance;

			public int filter;

			public int input;

			public int range;

			public int sm_mode;

			public int level;

			public int frequency;

			public int bandwidth;

			public int duration;

			public int thri;

			public int thra;

			public int thrp;

			public int thrn;

			public int reference;

			public int scale;

			public int spektmode;

			public int sgain;

			public int spekttplmode;
		}
	}
}
