/*
 * Runs the events measurement screen live, or shows a stored result loaded from var.dir_filename +
 * ".res", chosen by var.dir_type and by whether that load succeeds; MRD then stays 0 for live mode
 * and is nonzero for loaded results. In live mode, startstop_Click clears the old values and
 * StartMeas sends LevelCmd, built from the SzVar thresholds and a fresh sequence number.
 * RespondToMessage drains the incoming results and passes only matching ones to ViewResult, which
 * fills the labels and resultarray and stops the run once the elapsed time reaches the set
 * duration. The fb2 and fb5 dialogs change the SzVar settings, after which the labels are redrawn
 * and the results cleared.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
	class EventC : LevelMeasForm
	{
		/// <summary>
		/// Holds the most recently parsed response; ViewResult reads it only when MRD is 0.
		/// </summary>
		protected LevelRes LRes = new LevelRes();

		/// <summary>
		/// The A labels hold captions and the B labels hold values. L2B to L6B and L12B show
		/// results and are reset by ClearResult, L7B to L11B show settings written by
		/// parameter_kiir, and L13B is fixed.
		/// </summary>
		Label L1A, L1B, L2A, L2B, L3A, L3B, L4A, L4B, L5A, L5B, L6A, L6B,
			L7A, L7B, L8A, L8B, L9A, L9B, L10A, L10B, L11A, L11B,
			L12A, L12B, L13A, L13B, measstat;

		public EventC()
		{
			Name = "eventc";

			// 161 is the same id later passed to LoadSetup and SaveSetupP.
			var.measid = 161;
			// Because LoadSetup(161) runs afterward, any value it assigns to these globals
			// replaces the defaults set here.
			SzVar.g_duration = 5;
			SzVar.g_thri = 6;
			SzVar.g_thra = 2;
			SzVar.g_thrp = 5;
			SzVar.g_thrn = 0;

			LoadSetup(161);

			ValidRes = false;
			ResultNotSaved = true;

			// MRD stays 0 for dir_type 1, for any unlisted dir_type and when a result file fails
			// to load, so each of these cases falls back to live measurement.
			MRD = 0;

			switch (var.dir_type)
			{
				case 1:
					MRD = 0;
					break;
				case 0:
					// Cases 0 and 2 both load the saved result; they differ only in the MRD value
					// set on success.
					if (loadResBin(var.dir_filename + ".res"))
					{
						MRD = 1; // órává minősítve - csak megtekinthető
					}
					break;
				case 2:
					if (loadResBin(var.dir_filename + ".res"))
					{
						MRD = 2; // dokumentumformátumba konvertálható
					}
					break;
			}

			// In live mode the save button is visible but disabled until RespondToMessage receives
			// a valid result; loaded results hide both buttons.
			if (MRD == 0)
			{
				saveButton.Enabled = false;
				saveButton.Visible = true;
				startstopButton.Enabled = true;
				startstopButton.Visible = true;
			}
			else
			{
				saveButton.Enabled = false;
				saveButton.Visible = false;
				startstopButton.Enabled = false;
				startstopButton.Visible = false;
			}


			HeadMenu.Text = txt.GetText(txt.EVENTSSTR);

			L1A = CreateLabel1("l1a", 14, txt.GetText(txt.CATEGORYSTR) + "   ", 2, 334, 44);
			L1A.Visible = true;

			L1B = CreateLabel1("l1b", 14, txt.GetText(txt.COUNTSTR), 1, 385, 44);
			L1B.Visible = true;

			L2A = CreateLabel1("l2a", 14, txt.GetText(txt.AMPLITUDEHITSTR) + " : ", 2, 334, 74);
			L2A.Visible = true;
			L2B = CreateLabel1("l2b", 14, "---", 1, 385, 74);
			L2B.Visible = true;
			L3A = CreateLabel1("l3a", 14, txt.GetText(txt.PHASEHITSTR) + " : ", 2, 334, 94);
			L3A.Visible = true;
			L3B = CreateLabel1("l3b", 14, "---", 1, 385, 94);
			L3B.Visible = true;
			L4A = CreateLabel1("l4a", 14, txt.GetText(txt.INTERRUPTIONSTR) + " : ", 2, 334, 114);
			L4A.Visible = true;
			L4B = CreateLabel1("l4b", 14, "---", 1, 385, 114);
			L4B.Visible = true;
			L5A = CreateLabel1("l5a", 14, txt.GetText(txt.IMPULSENOISESTR) + " : ", 2, 334, 134);
			L5A.Visible = true;
			L5B = CreateLabel1("l5b", 14, "---", 1, 385, 134);
			L5B.Visible = true;


			L6A = CreateLabel1("l6a", 14, txt.GetText(txt.REFERENCE_LEVELSTR) + " : ", 2, 334, 174);
			L6A.Visible = true;
			L6B = CreateLabel1("l6b", 14, "--- " + txt.GetText(txt.DBMSTR), 0, 336, 174);
			L6B.Visible = true;

			L7A = CreateLabel1("l7a", 14, txt.GetText(txt.AMPLITUDEHIT_THRESHOLDSTR) + " : ", 2, 334, 214);
			L7A.Visible = true;
			L7B = CreateLabel1("l7b", 14, " ", 0, 336, 214);
			L7B.Visible = true;
			L8A = CreateLabel1("l8a", 14, txt.GetText(txt.PHASEHIT_THRESHOLDSTR) + " : ", 2, 334, 234);
			L8A.Visible = true;
			L8B = CreateLabel1("l8b", 14, " ", 0, 336, 234);
			L8B.Visible = true;
			L9A = CreateLabel1("l9a", 14, txt.GetText(txt.INTERRUPTION_THRESHOLDSTR) + " : ", 2, 334, 254);
			L9A.Visible = true;
			L9B = CreateLabel1("l9b", 14, " ", 0, 336, 254);
			L9B.Visible = true;
			L10A = CreateLabel1("l10a", 14, txt.GetText(txt.IIMPULSE_NOISE_THRESHOLDSTR) + " : ", 2, 334, 274);
			L10A.Visible = true;
			L10B = CreateLabel1("l10b", 14, " ", 0, 336, 274);
			L10B.Visible = true;


			L11A = CreateLabel1("l11a", 14, txt.GetText(txt.DURATIONSTR) + " : ", 2, 334, 314);
			L11A.Visible = true;
			L11B = CreateLabel1("l11b", 14, " ", 0, 336, 314);
			L11B.Visible = true;
			L12A = CreateLabel1("l12a", 14, txt.GetText(txt.ELAPSEDTIMESTR) + " : ", 2, 334, 334);
			L12A.Visible = true;
			L12B = CreateLabel1("l12b", 14, "---", 0, 336, 334);
			L12B.Visible = true;

			L13A = CreateLabel1("l13a", 14, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 354);
			L13A.Visible = true;
			L13B = CreateLabel1("l13b", 14, txt.GetText(txt.OHM600STR), 0, 336, 354);
			L13B.Visible = true;

			// The status line only makes sense while a measurement can be started, so it is hidden
			// for loaded results.
			measstat = CreateLabel("msa", 14, txt.START_WITHSTSPSTR, 1, 334, 394);

			if (MRD == 0) measstat.Visible = true;
			else measstat.Visible = false;

			// The threshold and duration dialogs can only be opened in live mode, so settings
			// shown for a loaded result cannot change.
			fb2.Text = txt.GetText(txt.THRESHOLDSTR);
			fb2.Click += new EventHandler(fb2_Click);
			if (MRD == 0) fb2.Enabled = true;
			else fb2.Enabled = false;

			fb5.Text = txt.GetText(txt.DURATIONSTR);
			fb5.Click += new EventHandler(fb5_Click);
			if (MRD == 0) fb5.Enabled = true;
			else fb5.Enabled = false;

			// Must run after the value labels exist, because it writes L7B to L11B.
			parameter_kiir();

			InitLevelCmd(MsgWin.Hwnd);

			

			// With MRD nonzero, ViewResult shows the values already held in resultarray instead of
			// reading LRes.
			if (MRD == 1 || MRD == 2)
				ViewResult();

			// MakeDoc runs last because it ends by calling the escape handler.
			if (MRD == 2)
				MakeDoc();

		}

		/// <summary>
		/// Fills var.document for export: SetupStr holds caption/value pairs in columns 0 and 1,
		/// ResultStr holds captions in row 1 and values in row 2 with one column per quantity, and
		/// CsvResultStr uses the same layout in rows 0 and 1.
		/// </summary>
		private void MakeDoc()
		{
	
			var.document.SetupStr = new string[20, 6];
			var.document.SetupAlign = 0;
			var.document.SetupBorderVisible = false;
			var.document.SetupPageNew = false;

			var.document.CsvResultStr = new string[600, 6];

			var.document.ResultStr = new string[600, 6];
			var.document.ResultAlign = 0;
			var.document.ResultPageNew = false;
			var.document.ResultBorderVisible = false;

			var.document.PrintCable = false;

			var.document.SetupStr[0, 0] = txt.GetText(txt.EVENTSSTR);

			var.document.SetupStr[1, 0] = txt.GetText(txt.DURATIONSTR);
			// A stored value without a case leaves its SetupStr cell null.
			switch (SzVar.g_duration)
			{
				case 5:
					var.document.SetupStr[1, 1] = txt.GetText(txt.MIN5STR);
					break;
				case 15:
					var.document.SetupStr[1, 1] = txt.GetText(txt.MIN15STR);
					break;
				case 30:
					var.document.SetupStr[1, 1] = txt.GetText(txt.MIN30STR);
					break;
				case 60:
					var.document.SetupStr[1, 1] = txt.GetText(txt.MIN60STR);
					break;
			}

			var.document.SetupStr[2, 0] = txt.GetText(txt.INTERRUPTION_THRESHOLDSTR);
			switch (SzVar.g_thri)
			{
				case 6:
					var.document.SetupStr[2, 1] = txt.GetText(txt.DB6STR);
					break;
				case 10:
					var.document.SetupStr[2, 1] = txt.GetText(txt.DB10STR);
					break;
			}


			var.document.SetupStr[3, 0] = txt.GetText(txt.AMPLITUDEHIT_THRESHOLDSTR);
			// The cases for 4 and 5 write nothing, so the value cell stays null for those
			// thresholds.
			switch (SzVar.g_thra)
			{
				case 2:
					var.document.SetupStr[3, 1] = txt.GetText(txt.DB2STR);
					break;
				case 3:
					var.document.SetupStr[3, 1] = txt.GetText(txt.DB3STR);
					break;
				case 4:
					break;
				case 5:
					break;
				case 6:
					var.document.SetupStr[3, 1] = txt.GetText(txt.DB6STR);
					break;
				case 12:
					var.document.SetupStr[3, 1] = txt.GetText(txt.DB12STR);
					break;
			}

			var.document.SetupStr[4, 0] = txt.GetText(txt.PHASEHIT_THRESHOLDSTR);
			switch (SzVar.g_thrp)
			{
				case 5:
					var.document.SetupStr[4, 1] = txt.GetText(txt.DEGREE5STR);
					break;
				case 10:
					var.document.SetupStr[4, 1] = txt.GetText(txt.DEGREE10STR);
					break;
				case 15:
					var.document.SetupStr[4, 1] = txt.GetText(txt.DEGREE15STR);
					break;
				case 20:
					var.document.SetupStr[4, 1] = txt.GetText(txt.DEGREE20STR);
					break;
				case 25:
					var.document.SetupStr[4, 1] = txt.GetText(txt.DEGREE25STR);
					break;
				case 30:
					var.document.SetupStr[4, 1] = txt.GetText(txt.DEGREE30STR);
					break;
				case 35:
					var.document.SetupStr[4, 1] = txt.GetText(txt.DEGREE35STR);
					break;
				case 40:
					var.document.SetupStr[4, 1] = txt.GetText(txt.DEGREE40STR);
					break;
				case 45:
					var.document.SetupStr[4, 1] = txt.GetText(txt.DEGREE45STR);
					break;
			}

			var.document.SetupStr[5, 0] = txt.GetText(txt.IIMPULSE_NOISE_THRESHOLDSTR);
			// The "0 " format appends a space after the number; for example, g_thrn 3 gives "3 "
			// followed by the DBMSTR text.
			var.document.SetupStr[5, 1] = SzVar.g_thrn.ToString("0 ") + txt.GetText(txt.DBMSTR);

			var.document.ResultStr[0, 0] = "<<<1";
			
			var.document.ResultStr[1, 0] = txt.GetText(txt.AMPLITUDEHITSTR);
			var.document.ResultStr[2, 0] = resultarray[1].ToString("0");
			
			var.document.ResultStr[1, 1] = txt.GetText(txt.PHASEHITSTR);
			var.document.ResultStr[2, 1] = resultarray[2].ToString("0");
		
			var.document.ResultStr[1, 2] = txt.GetText(txt.INTERRUPTIONSTR);
			var.document.ResultStr[2, 2] = resultarray[3].ToString("0");
			
			var.document.ResultStr[1, 3] = txt.GetText(txt.IMPULSENOISESTR);
			var.document.ResultStr[2, 3] = resultarray[4].ToString("0");

			var.document.ResultStr[1, 4] = txt.GetText(txt.REFERENCE_LEVELSTR) + "(" +
				txt.GetText(txt.DBMSTR) + ")";
			// resultarray[6] is already divided by 100 in ViewResult, so it is only formatted
			// here.
			var.document.ResultStr[2, 4] = resultarray[6].ToString("0.0");

			var.document.ResultStr[1, 5] = txt.GetText(txt.ELAPSEDTIMESTR) + "(" +
				txt.GetText(txt.SECONDSTR) + ")";
			// Dividing the raw elapsed value by 1000 matches the seconds caption; for example,
			// 300000 becomes "300".
			var.document.ResultStr[2, 5] = (((double)(resultarray[7])) / (double)(1000)).ToString("0");

			var.document.CsvResultStr[0, 0] = txt.GetText(txt.AMPLITUDEHITSTR);
			var.document.CsvResultStr[1, 0] = resultarray[1].ToString("0");
			var.document.CsvResultStr[0, 1] = txt.GetText(txt.PHASEHITSTR);
			var.document.CsvResultStr[1, 1] = resultarray[2].ToString("0");
			var.document.CsvResultStr[0, 2] = txt.GetText(txt.INTERRUPTIONSTR);
			var.document.CsvResultStr[1, 2] = resultarray[3].ToString("0");
			var.document.CsvResultStr[0, 3] = txt.GetText(txt.IMPULSENOISESTR);
			var.document.CsvResultStr[1, 3] = resultarray[4].ToString("0");
			var.document.CsvResultStr[0, 4] = txt.GetText(txt.REFERENCE_LEVELSTR) + "(" +
				txt.GetText(txt.DBMSTR) + ")";
			var.document.CsvResultStr[1, 4] = resultarray[6].ToString("0.0");
			var.document.CsvResultStr[0, 5] = txt.GetText(txt.ELAPSEDTIMESTR) + "(" +
				txt.GetText(txt.SECONDSTR) + ")";
			var.document.CsvResultStr[1, 5] = (((double)(resultarray[7])) / (double)(1000)).ToString("0");

			// The document is fully populated before docprscreen is called; the escape handler
			// then ends the screen.
			docprscreen();

			esc_Click(null, null);
		}


		/// <summary>
		/// Only live mode saves setup 161, so viewing a stored result does not overwrite the saved
		/// settings.
		/// </summary>
		protected override void SaveSetup()
		{
			if (MRD == 0) SaveSetupP(161);
		}

		/// <summary>
		/// The dialog is modal, so the code below runs after it closes. The labels are refreshed
		/// and the old counts cleared because they belong to the previous thresholds.
		/// </summary>
		private void fb2_Click(object sender, EventArgs e)
		{
			Thres1 varid3 = new Thres1();
			varid3.ShowDialog();
		    varid3 = null;
			parameter_kiir();
			ClearResult();
		}

		/// <summary>
		/// Same sequence as fb2_Click, using the duration dialog, which writes SzVar.g_duration.
		/// </summary>
		private void fb5_Click(object sender, EventArgs e)
		{
			DurationSetup2 varid5 = new DurationSetup2();
			varid5.ShowDialog();
			varid5 = null;
			parameter_kiir();
			ClearResult();
		}

		/// <summary>
		/// Maps each SzVar setting to its text. A value without a case leaves the label's previous
		/// text, which is " " right after construction; amplitude values 4 and 5 are handled this
		/// way too.
		/// </summary>
		private void parameter_kiir()
		{
			switch (SzVar.g_duration)
			{
				case 5:
					L11B.Text = txt.GetText(txt.MIN5STR);
					SetLabelSize(L11B);
					break;
				case 15:
					L11B.Text = txt.GetText(txt.MIN15STR);
					SetLabelSize(L11B);
					break;
				case 30:
					L11B.Text = txt.GetText(txt.MIN30STR);
					SetLabelSize(L11B);
					break;
				case 60:
					L11B.Text = txt.GetText(txt.MIN60STR);
					SetLabelSize(L11B);
					break;
			}

			switch (SzVar.g_thri)
			{
				case 6:
					L9B.Text = txt.GetText(txt.DB6STR);
					SetLabelSize(L9B);
					break;
				case 10:
					L9B.Text = txt.GetText(txt.DB10STR);
					SetLabelSize(L9B);
					break;
			}

			switch (SzVar.g_thra)
			{
				case 2:
					L7B.Text = txt.GetText(txt.DB2STR);
					SetLabelSize(L7B);
					break;
				case 3:
					L7B.Text = txt.GetText(txt.DB3STR);
					SetLabelSize(L7B);
					break;
				case 4:
					break;
				case 5:
					break;
				case 6:
					L7B.Text = txt.GetText(txt.DB6STR);
					SetLabelSize(L7B);
					break;
				case 12:
					L7B.Text = txt.GetText(txt.DB12STR);
					SetLabelSize(L7B);
					break;
			}

			switch (SzVar.g_thrp)
			{
				case 5:
					L8B.Text = txt.GetText(txt.DEGREE5STR);
					SetLabelSize(L8B);
					break;
				case 10:
					L8B.Text = txt.GetText(txt.DEGREE10STR);
					SetLabelSize(L8B);
					break;
				case 15:
					L8B.Text = txt.GetText(txt.DEGREE15STR);
					SetLabelSize(L8B);
					break;
				case 20:
					L8B.Text = txt.GetText(txt.DEGREE20STR);
					SetLabelSize(L8B);
					break;
				case 25:
					L8B.Text = txt.GetText(txt.DEGREE25STR);
					SetLabelSize(L8B);
					break;
				case 30:
					L8B.Text = txt.GetText(txt.DEGREE30STR);
					SetLabelSize(L8B);
					break;
				case 35:
					L8B.Text = txt.GetText(txt.DEGREE35STR);
					SetLabelSize(L8B);
					break;
				case 40:
					L8B.Text = txt.GetText(txt.DEGREE40STR);
					SetLabelSize(L8B);
					break;
				case 45:
					L8B.Text = txt.GetText(txt.DEGREE45STR);
					SetLabelSize(L8B);
					break;
			}

			L10B.Text = (SzVar.g_thrn.ToString("0 ") + txt.GetText(txt.DBMSTR));
			SetLabelSize(L10B);
		}

		/// <summary>
		/// Incrementing sn gives each request a new number, which RespondToMessage uses to reject
		/// responses to earlier runs. The thresholds go into the command's general fields, most
		/// scaled by 100: g_thri 6 gives freq 600, g_thra 2 gives step 200, and g_thrn 0 gives
		/// smode 0. The phase threshold is passed unscaled, so 5 stays 5.
		/// </summary>
		public override void StartMeas()
		{
			LevelCmd.sn++;
			LevelCmd.meas = 17;
			LevelCmd.imped = 600;
			LevelCmd.level = 0;
			LevelCmd.freq = SzVar.g_thri * 100;
			LevelCmd.step = SzVar.g_thra * 100;
			LevelCmd.num = (short)(SzVar.g_thrp);
			LevelCmd.smode = (short)(SzVar.g_thrn * 100);
			LevelCmd.rep = 1000;
			LevelCmd.rxgain = 0;
			LevelCmd.txfreq = 0;
			LevelCmd.tximped = 0;

			SendMeasCmd(LevelCmd);
		}

		/// <summary>
		/// Toggles the run. Stopping sends MeasCmd with cmd 1 and re-enables the setting buttons;
		/// starting clears the old results first and disables those buttons so settings cannot
		/// change mid-run.
		/// </summary>
		protected override void startstop_Click(object sender, EventArgs e)
		{
			if (MeasRunning)
			{
				MeasCmd.cmd = 1;
				SendMeasCmd(MeasCmd);

				startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
				MeasRunning = false;
				measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
				SetLabelSize(measstat);

				fb2.Enabled = true;
				fb5.Enabled = true;
			}
			else
			{
				ClearResult();
				startstopButton.BackColor = Const.REDBUTTONCOLOR;
				MeasRunning = true;

				StartMeas();

				measstat.Text = txt.GetText(txt.MEASPROGRESSSTR);
				SetLabelSize(measstat);

				fb2.Enabled = false;
				fb5.Enabled = false;
			}
		}

		/// <summary>
		/// Resets the result labels to "---" and marks the result invalid. Saving stays disabled
		/// until the next matching response arrives.
		/// </summary>
		private void ClearResult()
		{

			L2B.Text = "---";
			SetLabelSize(L2B);
			L3B.Text = "---";
			SetLabelSize(L3B);
			L4B.Text = "---";
			SetLabelSize(L4B);
			L5B.Text = "---";
			SetLabelSize(L5B);
			L6B.Text = "--- " + txt.GetText(txt.DBMSTR);
			SetLabelSize(L6B);
			L12B.Text = "---";
			SetLabelSize(L12B);
			ValidRes = false;
			ResultNotSaved = true;

			saveButton.Enabled = false;
		}

		/// <summary>
		/// In live mode, each value is copied from LRes into resultarray before display, so MakeDoc
		/// and saving see the same numbers that are shown; otherwise resultarray is displayed as
		/// loaded.
		/// </summary>
		private void ViewResult()
		{
			double res;
			if (MRD == 0)
				res = resultarray[1] = LRes.Res.data[1];
			else
				res = resultarray[1];

			L2B.Text = res.ToString("0");
			SetLabelSize(L2B);

			if (MRD == 0)
				res = resultarray[2] = LRes.Res.data[2];
			else
				res = resultarray[2];

			L3B.Text = res.ToString("0");
			SetLabelSize(L3B);

			if (MRD == 0)
				res = resultarray[3] = LRes.Res.data[3];
			else
				res = resultarray[3];

			L4B.Text = res.ToString("0");
			SetLabelSize(L4B);

			if (MRD == 0)
				res = resultarray[4] = LRes.Res.data[4];
			else
				res = resultarray[4];

			L5B.Text = res.ToString("0");
			SetLabelSize(L5B);

			// The raw reference level is in hundredths; for example, 1250 becomes 12.5 and is
			// shown as "12.5 " with the DBMSTR text.
			if (MRD == 0)
				res = resultarray[6] = (LRes.Res.data[6]) / (double)100;
			else
				res = resultarray[6];

			L6B.Text = res.ToString("0.0 ") + txt.GetText(txt.DBMSTR);
			SetLabelSize(L6B);

			if (MRD == 0)
				res = resultarray[7] = LRes.Res.index;
			else
				res = resultarray[7];

			// Turns the raw index into the seconds shown; for example, 300000 becomes 300.
			res /= (double)1000;
			L12B.Text = res.ToString("0 ") + txt.GetText(txt.SECONDSTR);
			SetLabelSize(L12B);

			// Auto-stop applies only in live mode. With g_duration 5 the limit is 300, so a
			// response with index 300000 stops the run exactly as the stop button does.
			if (MRD == 0 && res >= (SzVar.g_duration * 60))
			{
				MeasCmd.cmd = 1;
				SendMeasCmd(MeasCmd);

				startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
				MeasRunning = false;
				measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
				SetLabelSize(measstat);

				fb2.Enabled = true;
				fb5.Enabled = true;
			}
		}

		/// <summary>
		/// Loops until GetMeasRes returns length 0, so one notification can consume several queued
		/// responses.
		/// </summary>
		public override void RespondToMessage(int x, int y)
		{
			while (true)
			{
				int length = GetMeasRes(ref measresbuf);
				if (length == 0) return;

				// Responses that arrive while no run is active are still read, which empties the
				// queue, but they are discarded.
				if (MeasRunning)
				{
					LRes.Res = ReadStruct<LevelRes.levelresstruct>(measresbuf);
					// Only responses with res 8 whose sn equals the current command's sn update
					// the display and enable saving.
					if (LRes.Res.res == 8)
					{
						if (LevelCmd.sn == LRes.Res.sn)
						{
							ViewResult();

							ValidRes = true;
							ResultNotSaved = true;

							saveButton.Enabled = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Stops any running measurement and restores the idle UI before SRB writes the file. The
		/// method returns true unconditionally.
		/// </summary>
		protected override bool SaveResultBin(string filenev)
		{
			MeasCmd.cmd = 1;
			SendMeasCmd(MeasCmd);

			startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
			MeasRunning = false;
			measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
			SetLabelSize(measstat);

			fb2.Enabled = true;
			fb5.Enabled = true;

			SRB(filenev);

			return true;
		}


	}
}
