/*
 * Edits the HDSL automatic-test limits held in AutoTestData.t on two bitmap pages, a system page
 * and a cable page, and saves them as a setup file. FormInit snapshots t, fills a new set with
 * unset limits in Create mode, and draws the system page; fb3 and fb4 then switch pages, and each
 * page rebuilds ParEdit.picturebox and ParEdit.bitmap. Clicks reach this form only through shared
 * ParEdit state: a 100 ms timer polls ParEdit.ClickExist, looks the click up in the page's layout
 * table and passes it to one field editor chosen by the high nibble of ParEdit.ClickedItem. Each
 * editor erases the old text by redrawing it in the background color, runs a SimpleInput dialog,
 * stores the scaled result and redraws it in white. Integer.quietnessvalue marks a limit as unset,
 * and Save stays disabled until all six system limits are set.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
	/// <summary>
	/// Form for one HDSL limit set. FormInit must run after construction, because it starts the
	/// click timer and draws the first page.
	/// </summary>
	class HdslForm : MeasForm
	{
		/// <summary>
		/// Create or Modify, kept from FormInit. In the shown code it is read only there, to choose
		/// between filling in fresh limits and enabling Save at once.
		/// </summary>
		ParEdit.EditMode EditMode;
		/// <summary>
		/// Lower and upper bounds passed to the frequency dialog in FR_Edit. They are reset to 0
		/// and 9999 and recomputed on every call.
		/// </summary>
		static public int HDSLFMin = 0;
		static public int HDSLFMax = 9999;
		/// <summary>
		/// Polls for clicks every 100 ms. It is created in the constructor, started only by
		/// FormInit and disposed by esc_Click.
		/// </summary>
		System.Windows.Forms.Timer ClickTimer;
		/// <summary>
		/// Result of the latest SimpleInput dialog. The editors that open one of two dialog
		/// variants share it and test it once after either branch.
		/// </summary>
		DialogResult SIres;
		/// <summary>
		/// Scratch text for a value that is being erased or redrawn; nothing reads it between
		/// calls.
		/// </summary>
		string tmpstr;

		public HdslForm()
		{
			var.measid = 169;
			// The start/stop and help buttons are hidden. Save is shown but disabled until
			// FormInit (Modify mode) or savecheck enables it.
			startstopButton.Visible = false;
			helpButton.Visible = false;
			saveButton.Visible = true;
			saveButton.Enabled = false;
			fb2.Enabled = false;
			fb3.Enabled = false;
			fb4.Enabled = false;
			fb5.Enabled = false;
			fb6.Enabled = false;
			// Only fb3 and fb4 get handlers; they switch between the system and cable pages, and
			// syspar and cablepar set their enabled state and text.
			fb3.Click += new System.EventHandler(this.fb3_Click);
			fb4.Click += new System.EventHandler(this.fb4_Click);
			DisableInfo();
			// The timer is not enabled here, so no click is handled before FormInit runs.
			ClickTimer = new System.Windows.Forms.Timer();
			ClickTimer.Interval = 100;
			ClickTimer.Tick +=new EventHandler(ClickTimer_Tick);
		}

		/// <summary>
		/// Call once after construction and before the form is used. It snapshots t into editt for
		/// esc_Click, drops any click still pending in ParEdit and starts the polling timer. It
		/// draws the system page last, after any Create-mode filling, so the page shows that state.
		/// </summary>
		public void FormInit(ParEdit.EditMode editmode)
		{
			EditMode = editmode;
			ParEdit.ClickExist = false;
			ClickTimer.Enabled = true;
			AutoTestData.editt = AutoTestData.t;
 
			// Modify starts from limits that were already saved, so Save is enabled at once. In
			// Create mode Save stays disabled until savecheck finds all six system limits set.
			if (EditMode == ParEdit.EditMode.Modify)
			{
				saveButton.Enabled = true;
			}
			if (EditMode == ParEdit.EditMode.Create)
			{
				// A new setup gets the localized HDSL name, vmmode 8 and every system and cable
				// limit marked unset; t.imped is not touched.
				AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.HDSLSTR);
				AutoTestData.AutomaticSetup.vmmode = 8;
				AutoTestData.t.bitrate = (short)Integer.quietnessvalue;
				AutoTestData.t.maxtxpower = (short)Integer.quietnessvalue;
				AutoTestData.t.codinggain = (short)Integer.quietnessvalue;
				AutoTestData.t.noisemargin = (short)Integer.quietnessvalue;
				AutoTestData.t.minfreq = (short)Integer.quietnessvalue;
				AutoTestData.t.maxfreq = (short)Integer.quietnessvalue;

				// freqresplim has 8 columns by 12 rows. As the cable editors use it, column 0 is
				// the row frequency, 1 maximum loss, 2 and 3 minimum and maximum impedance, and 4
				// to 7 the LCL, reflection, NEXT and FEXT minimums.
				for (int i = 0; i < 12; i++)
				{
					AutoTestData.t.freqresplim[0,i] = (short)Integer.quietnessvalue;
					AutoTestData.t.freqresplim[1,i] = (short)Integer.quietnessvalue;
					AutoTestData.t.freqresplim[2,i] = (short)Integer.quietnessvalue;
					AutoTestData.t.freqresplim[3,i] = (short)Integer.quietnessvalue;
					AutoTestData.t.freqresplim[4,i] = (short)Integer.quietnessvalue;
					AutoTestData.t.freqresplim[5,i] = (short)Integer.quietnessvalue;
					AutoTestData.t.freqresplim[6,i] = (short)Integer.quietnessvalue;
					AutoTestData.t.freqresplim[7,i] = (short)Integer.quietnessvalue;
				}
				
			}
			syspar();
		}

		/// <summary>
		/// A save confirmed at the not-saved query writes the edits; otherwise t is set back to
		/// the copy held at FormInit.
		/// </summary>
		protected override void esc_Click(object sender, System.EventArgs e)
		{
			// The save query appears only while the Save button is enabled, so an incomplete
			// system page is always reverted, never saved.
			if (saveButton.Enabled && ParEdit.NotSaved && ParEdit.NotSavedQuery())
				save_Click(null, null);
			else
				AutoTestData.t = AutoTestData.editt;

			// Both timers are disposed before closing, so no more ticks are handled. Setting
			// DialogResult ends the modal form with Cancel even after a save.
			ClickTimer.Dispose();	
			timer1.Dispose();  	
			DialogResult = DialogResult.Cancel;
		}
		

		/// <summary>
		/// Turns itself off while handling a click, because the editors open modal dialogs and the
		/// timer would keep ticking inside their message loop. Without this, a second tick could
		/// dispatch the same click again before ClickExist is cleared. The picture names "cp" and
		/// "sp" are the ones cablepar and syspar assign, so the name picks the layout table and
		/// dispatcher.
		/// </summary>
		private void ClickTimer_Tick(object sender, EventArgs e)
		{
			ClickTimer.Enabled = false;
			if (ParEdit.ClickExist)
			{
				if (ParEdit.picturebox != null && ParEdit.picturebox.Name == "cp")
				{
					SearchName_Cable(); 
					Feldolg_Cable();  
				}
				if (ParEdit.picturebox != null && ParEdit.picturebox.Name == "sp")
				{
					SearchName_Syspar();
					Feldolg_Syspar();
				}
				// Cleared after handling whatever the picture name, so a click that matches
				// neither page is dropped.
				ParEdit.ClickExist = false;
			}
			ClickTimer.Enabled = true;
		}

		/// <summary>
		/// SearchName matches the last click against the page's layout table; the Feldolg method
		/// that follows reads ParEdit.ClickedItem, so the two must run in this order.
		/// </summary>
		private void SearchName_Cable()
		{
			ParEdit.SearchName(HdslData.Hdsl_cable_struct);
		}
		private void SearchName_Syspar()
		{
			ParEdit.SearchName(HdslData.Hdsl_syspar_struct);
		}

		/// <summary>
		/// ClickedItem holds the column in the high nibble and the row in the low nibble. For
		/// example, 0x23 gives actionmode 0x20 and row 3, so LOSS_MAX_Edit(3) runs. An unknown code
		/// returns before Refresh and leaves the picture untouched.
		/// </summary>
		private void Feldolg_Cable()
		{
			int actionmode = (ParEdit.ClickedItem & 0xF0);
			int rowindex =  (ParEdit.ClickedItem & 0x0F);

			// For a frequency edit, the frequency column's x (96, where its kHz heading is drawn)
			// and the click's y are stored in Fr_XPos and Fr_YPos before getmaxindex may move the
			// row up.
			if (actionmode == 0x10)
			{
				ParEdit.Fr_XPos = 96;
				ParEdit.Fr_YPos = ParEdit.YPos;
			}

			switch (actionmode) 
			{
				case 0x10 : FR_Edit(rowindex); break;
				case 0x20 : LOSS_MAX_Edit(rowindex); break;
				case 0x30 : IMP_MIN_Edit(rowindex); break;
				case 0x40 : IMP_MAX_Edit(rowindex); break;
				case 0x50 : LCL_MIN_Edit(rowindex); break;
				case 0x60 : REFL_MIN_Edit(rowindex); break;
				case 0x70 : NEXT_MIN_Edit(rowindex); break;
				case 0x80 : FEXT_MIN_Edit(rowindex); break;
				case 0x90 : IMPEDANCE_Edit(); break;
				default : return;
			}

			// Refresh makes the picture box show the text the editor drew into ParEdit.bitmap.
			ParEdit.picturebox.Refresh();
		}

		/// <summary>
		/// On the system page only the high nibble counts. Codes outside 0x10 to 0x60 run no editor
		/// but still refresh the picture.
		/// </summary>
		private void Feldolg_Syspar()
		{
			int actionmode = (ParEdit.ClickedItem & 0xF0);
			switch (actionmode)
			{
				case 0x10: RATES_Edit(); break;
				case 0x20: POWER_Edit(); break;
				case 0x30: CODING_Edit(); break;
				case 0x40: MARGIN_Edit(); break;
				case 0x50: MINFREQ_Edit(); break;
				case 0x60: MAXFREQ_Edit(); break;
			}		
			ParEdit.picturebox.Refresh();
		}

		/// <summary>
		/// Writes the common setup with SaveCommon and then the automatic setup struct under the
		/// same file name in \Setup. A zero return from either step ends with false, and
		/// ParEdit.NotSaved is cleared only after both succeed.
		/// </summary>
		protected override bool SaveSetupBin(string dir, string filename)
		{
			var.measid = 111;
			AutomaticTest.t2t0copy();
			RefreshMSetup();

			// OffDisable is 1 only while writing and goes back to 0 on each of the three return
			// paths; any new early return must reset it too.
			BVar.OffDisable = 1;
			if (SaveCommon("\\Setup",filename,false) == 0)
			{
				BVar.OffDisable = 0;
				return false;
			}

			// The stored system name follows the file name without its extension ("line1.set"
			// becomes "line1"), replacing the name set in FormInit.
			AutoTestData.AutomaticSetup.Systemname = Path.GetFileNameWithoutExtension(filename);
			if (FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, "\\Setup",filename,1) == 0)
			{
				BVar.OffDisable = 0;
				return false;
			}

			BVar.OffDisable = 0;
			ParEdit.NotSaved = false;
			return true;
		}

		/// <summary>
		/// fb3 leads to the system page and fb4 to the cable page. Each calls ParEdit.cls before
		/// the page builder replaces ParEdit.picturebox and ParEdit.bitmap.
		/// </summary>
		private void fb3_Click(object sender, EventArgs e)
		{
			ParEdit.cls();
			syspar();  	
		}

		private void fb4_Click(object sender, EventArgs e)
		{
			ParEdit.cls();
			cablepar();
		}

		/// <summary>
		/// True only when all six system limits differ from Integer.quietnessvalue. Cable limits
		/// are not checked, so Save can be enabled while the cable page is still empty.
		/// </summary>
		private bool sysparcheck()
		{
			bool res;
			res = true;
			if (AutoTestData.t.bitrate == Integer.quietnessvalue) 			res = false;  
			if (AutoTestData.t.maxtxpower == Integer.quietnessvalue)			res = false;  
			if (AutoTestData.t.codinggain == Integer.quietnessvalue )		res = false;  
			if (AutoTestData.t.noisemargin == Integer.quietnessvalue)	res = false; 
			if (AutoTestData.t.minfreq == Integer.quietnessvalue)		res = false; 
			if (AutoTestData.t.maxfreq == Integer.quietnessvalue)		res = false; 
			return res;
		}

		/// <summary>
		/// Runs after every system-page edit and can turn Save off again, for example when a value
		/// is cleared in Modify mode.
		/// </summary>
		private void savecheck()
		{
			saveButton.Enabled = true;
			if (!sysparcheck())
				saveButton.Enabled = false;
		}

		/// <summary>
		/// Builds the system page. It loads the picture, hooks its MouseDown to the shared ParEdit
		/// handler and points ParEdit.bitmap at the picture's image, so every WriteTxtToBmp below
		/// draws onto what is displayed. Each call creates a new picture box with its own handler.
		/// </summary>
		private void syspar()
		{
			ParEdit.picturebox = CreatePicFromFile("sp", "paredit\\syspar_h.bmp",140, 100);
			ParEdit.picturebox.Visible = true;
			ParEdit.picturebox.MouseDown += new System.Windows.Forms.MouseEventHandler(ParEdit.picture_MouseDown);
			ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;

			// Labels and units sit at fixed pixel rows 0, 22, 45, 68, 114 and 137, with units at x
			// 324; values are placed later from the layout table through GetPosition.
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.BITRATESTR), 4, 0, 0, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KBITPROSECSTR), 324, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MAXPOWERSTR), 4, 22, 0, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBMSTR), 324, 22, 1, Const.KISZEL_COLORWHITE);

			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.CODINGGAINSTR), 4, 45, 0, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 324, 45, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NOISEMARGINSTR), 4, 68, 0, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 324, 68, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MINFREQUSTR), 4, 114, 0, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 324, 114, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MAXFREQUSTR), 4, 137, 0, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 324, 137, 1, Const.KISZEL_COLORWHITE);		

			// On this page fb3, the way back here, is disabled and blank, and fb4 offers the cable
			// page.
			fb3.Enabled = false;
			fb4.Enabled = true;
			fb3.Text = "";
			fb4.Text = txt.GetText(txt.CABLESTR);
			HeadMenu.Text = txt.GetText(txt.SYSPARAMETERSSTR);

			// Unset limits are not drawn. Power, coding gain and noise margin are stored in
			// hundredths of the shown unit, so a maxtxpower of -1250 is drawn as -12.5; bit rate
			// and frequencies are drawn as stored.
			if (AutoTestData.t.bitrate != Integer.quietnessvalue) 
			{
				ParEdit.GetPosition(HdslData.Hdsl_syspar_struct, HdslData.BITRATE);
				WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.bitrate.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE); 
			}
			if (AutoTestData.t.maxtxpower != Integer.quietnessvalue) 
			{
				ParEdit.GetPosition(HdslData.Hdsl_syspar_struct, HdslData.POWER);
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.maxtxpower / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE); 
			}
			if (AutoTestData.t.codinggain != Integer.quietnessvalue) 
			{
				ParEdit.GetPosition(HdslData.Hdsl_syspar_struct, HdslData.CODING);
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.codinggain / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE); 
			}
			if (AutoTestData.t.noisemargin != Integer.quietnessvalue) 
			{
				ParEdit.GetPosition(HdslData.Hdsl_syspar_struct, HdslData.MARGIN);
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.noisemargin / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE); 
			}
			if (AutoTestData.t.minfreq != Integer.quietnessvalue) 
			{
				ParEdit.GetPosition(HdslData.Hdsl_syspar_struct, HdslData.MINFREQ);
				WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.minfreq.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE); 
			}
			if (AutoTestData.t.maxfreq != Integer.quietnessvalue) 
			{
				ParEdit.GetPosition(HdslData.Hdsl_syspar_struct, HdslData.MAXFREQ);
				WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxfreq.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE); 
			}
		}

		/// <summary>
		/// Builds the cable page the same way syspar builds the system page, from its own bitmap
		/// and layout table. It draws the column headings, the 12 limit rows and the line
		/// impedance.
		/// </summary>
		private void cablepar()
		{
			ParEdit.picturebox = CreatePicFromFile("cp", "paredit\\cablepar_hs.bmp",15, 44);
			ParEdit.picturebox.Visible = true;
			ParEdit.picturebox.MouseDown += new System.Windows.Forms.MouseEventHandler(ParEdit.picture_MouseDown);
			ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;

			// Headings take three lines at y 0, 23 and 46, the same 23-pixel row step that
			// getmaxindex uses; the impedance column has min and max subheadings at x 240 and 312.
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 96, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.LOSS2STR), 168, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 168, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MAXSTR), 168, 46, 1, Const.KISZEL_COLORWHITE); 
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.IMPEDANCESTR), 276, 0, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.OHMSTR), 276, 23, 1, Const.KISZEL_COLORWHITE); 
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MINSTR), 240, 46, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MAXSTR), 312, 46, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.LCLSTR), 384, 0, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 384, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MINSTR), 384, 46, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.REFLSTR), 456, 0, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 456, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MINSTR), 456, 46, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NEXTSTR), 528, 0, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 528, 23, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MINSTR), 528, 46, 1, Const.KISZEL_COLORWHITE);		
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.FEXTSTR), 600, 0, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 600, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MINSTR), 600, 46, 1, Const.KISZEL_COLORWHITE);	

			// The line impedance label and its unit sit below the limit rows at y 368.
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.IMPEDANCESTR), 276, 368, 1, Const.KISZEL_COLORWHITE);	
			WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.OHMSTR), 456, 368, 1, Const.KISZEL_COLORWHITE);	

			// Both switches stay enabled here: fb3 offers the system page and fb4, for this page,
			// is blank.
			fb3.Enabled = true;
			fb4.Enabled = true;
			fb3.Text = txt.GetText(txt.SYSTEMSTR);
			fb4.Text = "";
			HeadMenu.Text = txt.GetText(txt.CABLEPARAMETERSTR);	

			// A cell is drawn only when set. Frequency is drawn as stored. Loss, LCL, reflection,
			// NEXT and FEXT are stored in hundredths, so 1250 is drawn as 12.5. Impedance is
			// stored in tenths, with the minimum truncated and the maximum rounded half up: 1235
			// is drawn as 123 for min and 124 for max.
			for (int i = 0; i < 12; i++)
			{
				if (AutoTestData.t.freqresplim[0,i] != Integer.quietnessvalue) 
				{		
					ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.FR[i]);
					WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0,i].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
				}
				if (AutoTestData.t.freqresplim[1,i] != Integer.quietnessvalue) 
				{
					ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.LOSS_MAX[i]);
					WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[1,i]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
				}
				if (AutoTestData.t.freqresplim[2,i] != Integer.quietnessvalue) 
				{		
					ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.IMP_MIN[i]);
					WriteTxtToBmp(null, ref ParEdit.bitmap, ((int)AutoTestData.t.freqresplim[2,i]/10).ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
				}
				if (AutoTestData.t.freqresplim[3,i] != Integer.quietnessvalue) 
				{
					ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.IMP_MAX[i]);
					WriteTxtToBmp(null, ref ParEdit.bitmap, (((int)AutoTestData.t.freqresplim[3,i] + 5) / 10).ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
				}
				if (AutoTestData.t.freqresplim[4,i] != Integer.quietnessvalue) 
				{
					ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.LCL_MIN[i]);
					WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[4,i]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
				}
				if (AutoTestData.t.freqresplim[5,i] != Integer.quietnessvalue) 
				{
					ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.REFL_MIN[i]);
					WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[5,i]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
				}
				if (AutoTestData.t.freqresplim[6,i] != Integer.quietnessvalue) 
				{		
					ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.NEXT_MIN[i]);
					WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[6,i]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
				}
				if (AutoTestData.t.freqresplim[7,i] != Integer.quietnessvalue) 
				{
					ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.FEXT_MIN[i]);
					WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[7,i]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
				}
			}

			// t.imped is drawn unconditionally; Create mode never marks it unset.
			ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.IMPEDANCE);
			WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}

		/// <summary>
		/// Moves a click on an empty row up to the first empty row after a filled frequency, so
		/// rows fill in order. While the previous row's frequency is unset, it steps back one row
		/// and moves ParEdit.YPos and Fr_YPos up 23 pixels. With rows 0 to 2 filled, a click on row
		/// 6 returns 3 and moves both positions up 69. Index 0, a filled row or the row just after
		/// a filled one keeps its index. Every cable-row editor calls this first.
		/// </summary>
		int getmaxindex(int index) 
		{
			if (index != 0)
			{
				while(index > 0)
				{
					if (AutoTestData.t.freqresplim[0,index-1] == Integer.quietnessvalue) 
					{
						index--;
						ParEdit.Fr_YPos -= 23;
						ParEdit.YPos -= 23;	
					}
					else 
					{
						break;
					}
						
				}
			}
			
			return index;
		}
		
		/// <summary>
		/// Edits a row frequency within bounds that keep frequencies ascending. The floor is 1 for
		/// row 0, otherwise the previous row's frequency. The ceiling is the next row's frequency
		/// when that is positive and index is below 10, otherwise 9999. For example, with row 1 =
		/// 100 and row 3 = 300, editing row 2 allows 100 to 300.
		/// </summary>
		void FR_Edit(int index)
		{
			index = getmaxindex(index);
			ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.FR[index]);
			// The old value is erased, by redrawing it in the background color, only when it is
			// positive.
			if (AutoTestData.t.freqresplim[0,index] > 0) 
				WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0,index].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
			
			HDSLFMin = 0;
			HDSLFMax = 9999;
			if (index == 0)
				HDSLFMin = 1;
			else
				HDSLFMin = AutoTestData.t.freqresplim[0,index-1];

			if (index < 10 && AutoTestData.t.freqresplim[0,index+1] > 0) 
				HDSLFMax = AutoTestData.t.freqresplim[0,index+1];

			SimpleInput datainput = new SimpleInput(
				txt.GetText(txt.FREQENCYSTR), 
				txt.GetText(txt.FREQENCYSTR), 
				txt.GetText(txt.KHZSTR), 
				true, false, 
				HDSLFMin, HDSLFMax, 
				0, 
				Integer.quietnessvalue);
			DialogResult res = datainput.ShowDialog();
			datainput = null;

			// The result is stored without scaling; on Cancel the row keeps its value, which is
			// redrawn if set.
			if (res == DialogResult.OK) 
				AutoTestData.t.freqresplim[0,index] = (short)var.SimpleInputInt;

			if (AutoTestData.t.freqresplim[0,index] != Integer.quietnessvalue) 
				WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0,index].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}

		/// <summary>
		/// Edits a row's maximum loss, stored in hundredths and entered in tenths. A stored 1250 is
		/// erased as "12.5" and prefilled as 125, and an OK with 130 stores 1300. The range top of
		/// 900 stores 9000, drawn as 90.0. A result equal to Integer.quietnessvalue clears the
		/// cell.
		/// </summary>
		void LOSS_MAX_Edit(int index)
		{
			index = getmaxindex(index);
			ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.LOSS_MAX[index]);
		
			// With a value set, the dialog gets it in var.SimpleInputInt and true as its fifth
			// argument; an unset cell opens the dialog with false and no prefill.
			if (AutoTestData.t.freqresplim[1,index] != Integer.quietnessvalue) 
			{			
				tmpstr = ((float)AutoTestData.t.freqresplim[1,index]/100).ToString("0.0");
				WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
				var.SimpleInputInt = AutoTestData.t.freqresplim[1,index] / 10;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.LOSSSTR), 
					txt.GetText(txt.MAXIMUMSTR), 
					txt.GetText(txt.DBSTR), 
					true, 
					true, 
					0, 
					900, 
					1, 
					Integer.quietnessvalue);

				DialogResult res = datainput.ShowDialog();
				if (res == DialogResult.OK) 
				{
					if (var.SimpleInputInt == Integer.quietnessvalue) 
						AutoTestData.t.freqresplim[1,index] = (short)Integer.quietnessvalue;
					else 
						AutoTestData.t.freqresplim[1,index] = (short)(var.SimpleInputInt * 10);
				}
				datainput = null;
			}
			else 
			{
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.LOSSSTR), 
					txt.GetText(txt.MAXIMUMSTR), 
					txt.GetText(txt.DBSTR), 
					true, 
					false, 
					0, 
					900, 
					1, 
					Integer.quietnessvalue);
				DialogResult res = datainput.ShowDialog();
				if (res == DialogResult.OK) 
				{
					if (var.SimpleInputInt == Integer.quietnessvalue) 
						AutoTestData.t.freqresplim[1,index] = (short)Integer.quietnessvalue;
					else 
						AutoTestData.t.freqresplim[1,index] = (short)(var.SimpleInputInt * 10);
				}

				datainput = null;
			}
		
			// Cancel keeps the stored value, which is redrawn in white; a cleared cell stays
			// blank.
			if (AutoTestData.t.freqresplim[1,index] != Integer.quietnessvalue) 
			{
				tmpstr = ((float)AutoTestData.t.freqresplim[1,index]/100).ToString("0.0");
				WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			}
		}

		/// <summary>
		/// Same pattern for the minimum impedance, stored in tenths of the entered value: 135
		/// becomes 1350 and is drawn as 135. The 0 to 3000 range stores at most 30000, which fits
		/// in a short.
		/// </summary>
		void IMP_MIN_Edit(int index)
		{
			index = getmaxindex(index);
			ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.IMP_MIN[index]);
			if (AutoTestData.t.freqresplim[2,index] != Integer.quietnessvalue) 
			{
				tmpstr = ((int)AutoTestData.t.freqresplim[2,index]/10).ToString();
				WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
			}
		
			// Both dialog branches leave their result in SIres, which is tested once below.
			if (AutoTestData.t.freqresplim[2,index] != Integer.quietnessvalue) 
			{
				var.SimpleInputInt = AutoTestData.t.freqresplim[2,index]/10;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.IMPEDANCESTR), 
					txt.GetText(txt.MINIMUMSTR), 
					txt.GetText(txt.OHMSTR),
					true, 
					true, 
					0, 
					3000, 
					0,  
					Integer.quietnessvalue); 
				SIres = datainput.ShowDialog();
				datainput = null;
			}
			else
			{ 
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.IMPEDANCESTR), 
					txt.GetText(txt.MINIMUMSTR), 
					txt.GetText(txt.OHMSTR), 
					true, 
					false, 
					0, 
					3000, 
					0,  
					Integer.quietnessvalue); 
				SIres = datainput.ShowDialog();
				datainput = null;
			}

			if (SIres == DialogResult.OK) 
			{
				if (var.SimpleInputInt == Integer.quietnessvalue) 
					AutoTestData.t.freqresplim[2,index] = (short)Integer.quietnessvalue;
				else 
					AutoTestData.t.freqresplim[2,index] = (short)(var.SimpleInputInt * 10);
			}
			if (AutoTestData.t.freqresplim[2,index] != Integer.quietnessvalue) 
			{
				tmpstr = ((int)AutoTestData.t.freqresplim[2,index]/10).ToString();
				WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			}
		}

		/// <summary>
		/// Like IMP_MIN_Edit but for column 3. The erase and redraw text uses the same rounding, (v
		/// + 5) / 10, that cablepar draws with, so the erase covers exactly the old text. The
		/// prefill truncates: a stored 1235 is drawn as 124 and prefilled as 123.
		/// </summary>
		void IMP_MAX_Edit(int index)
		{
			index = getmaxindex(index);
			ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.IMP_MAX[index]);
			if (AutoTestData.t.freqresplim[3,index] != Integer.quietnessvalue) 
			{
				tmpstr = (((int)AutoTestData.t.freqresplim[3,index] + 5)/10).ToString();
				WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
			}
		
			if (AutoTestData.t.freqresplim[3,index] != Integer.quietnessvalue) 
			{
				var.SimpleInputInt = AutoTestData.t.freqresplim[3,index]/10;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.IMPEDANCESTR), 
					txt.GetText(txt.MAXIMUMSTR), 
					txt.GetText(txt.OHMSTR), 
					true, 
					true, 
					0, 
					3000, 
					0, 
					Integer.quietnessvalue);

				SIres = datainput.ShowDialog();
				datainput = null;
			}
			else
			{
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.IMPEDANCESTR), 
					txt.GetText(txt.MAXIMUMSTR), 
					txt.GetText(txt.OHMSTR), 
					true, 
					false, 
					0, 
					3000, 
					0, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}

			if (SIres == DialogResult.OK) 
			{
				if (var.SimpleInputInt == Integer.quietnessvalue) 
					AutoTestData.t.freqresplim[3,index] = (short)Integer.quietnessvalue;
				else 
					AutoTestData.t.freqresplim[3,index] = (short)(var.SimpleInputInt * 10);
			}
			if (AutoTestData.t.freqresplim[3,index] != Integer.quietnessvalue) 
			{
				tmpstr = (((int)AutoTestData.t.freqresplim[3,index] + 5)/10).ToString();
				WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			}
		}

		/// <summary>
		/// Column 4, scaled like the maximum loss: stored in hundredths, entered in tenths, range 0
		/// to 900.
		/// </summary>
		void LCL_MIN_Edit(int index)
		{
			index = getmaxindex(index);
			ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.LCL_MIN[index]);
			if (AutoTestData.t.freqresplim[4,index] != Integer.quietnessvalue) 
			{
				tmpstr = ((float)AutoTestData.t.freqresplim[4,index]/100).ToString("0.0");
				WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
			}
		
			if (AutoTestData.t.freqresplim[4,index] != Integer.quietnessvalue) 
			{
				var.SimpleInputInt = AutoTestData.t.freqresplim[4,index]/10;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.LCLSTR), 
					txt.GetText(txt.MINIMUMSTR), 
					txt.GetText(txt.DBSTR), 
					true, 
					true, 
					0, 
					900, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}
			else
			{
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.LCLSTR), 
					txt.GetText(txt.MINIMUMSTR), 
					txt.GetText(txt.DBSTR), 
					true, 
					false, 
					0, 
					900, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}

			if (SIres == DialogResult.OK) 
			{
				if (var.SimpleInputInt == Integer.quietnessvalue) 
					AutoTestData.t.freqresplim[4,index] = (short)Integer.quietnessvalue;
				else 
					AutoTestData.t.freqresplim[4,index] = (short)(var.SimpleInputInt * 10);
			}
			if (AutoTestData.t.freqresplim[4,index] != Integer.quietnessvalue) 
			{
				tmpstr = ((float)AutoTestData.t.freqresplim[4,index]/100).ToString("0.0");
				WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			}
		}

		/// <summary>
		/// Column 5, the minimum reflection, with the same scaling, range and clear rule as
		/// LCL_MIN_Edit.
		/// </summary>
		void REFL_MIN_Edit(int index)
		{
			index = getmaxindex(index);
			ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.REFL_MIN[index]);
			if (AutoTestData.t.freqresplim[5,index] != Integer.quietnessvalue) 
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[5,index]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		
			if (AutoTestData.t.freqresplim[5,index] != Integer.quietnessvalue) 
			{
				var.SimpleInputInt = AutoTestData.t.freqresplim[5,index]/10;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.RETURNLOSSSTR), 
					txt.GetText(txt.MINIMUMSTR), 
					txt.GetText(txt.DBSTR),
					true, 
					true, 
					0, 
					900, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}
			else
			{
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.RETURNLOSSSTR), 
					txt.GetText(txt.MINIMUMSTR), 
					txt.GetText(txt.DBSTR), 
					true, 
					false, 
					0, 
					900, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}

			if (SIres == DialogResult.OK) 
			{
				if (var.SimpleInputInt == Integer.quietnessvalue) 
					AutoTestData.t.freqresplim[5,index] = (short)Integer.quietnessvalue;
				else 
					AutoTestData.t.freqresplim[5,index] = (short)(var.SimpleInputInt * 10);
			}
			if (AutoTestData.t.freqresplim[5,index] != Integer.quietnessvalue) 
			{
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[5,index]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			}
		}

		/// <summary>
		/// Column 6, the NEXT minimum, with the same scaling and range: an OK with 450 stores 4500,
		/// drawn as 45.0.
		/// </summary>
		void NEXT_MIN_Edit(int index)
		{
			index = getmaxindex(index);
			ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.NEXT_MIN[index]);
			if (AutoTestData.t.freqresplim[6,index] != Integer.quietnessvalue) 
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[6,index]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		
			if (AutoTestData.t.freqresplim[6,index] != Integer.quietnessvalue) 
			{
				var.SimpleInputInt = AutoTestData.t.freqresplim[6,index]/10;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.NEXTSTR), 
					txt.GetText(txt.MINIMUMSTR), 
					txt.GetText(txt.DBSTR),
					true, 
					true, 
					0, 
					900, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}
			else
			{
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.NEXTSTR), 
					txt.GetText(txt.MINIMUMSTR), 
					txt.GetText(txt.DBSTR), 
					true, 
					false, 
					0, 
					900, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}

			if (SIres == DialogResult.OK) 
			{
				if (var.SimpleInputInt == Integer.quietnessvalue) 
					AutoTestData.t.freqresplim[6,index] = (short)Integer.quietnessvalue;
				else 
					AutoTestData.t.freqresplim[6,index] = (short)(var.SimpleInputInt * 10);
			}
			if (AutoTestData.t.freqresplim[6,index] != Integer.quietnessvalue) 
			{
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[6,index]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			}
		}

		/// <summary>
		/// Column 7, the FEXT minimum, handled like NEXT_MIN_Edit.
		/// </summary>
		void FEXT_MIN_Edit(int index)
		{
			index = getmaxindex(index);
			ParEdit.GetPosition(HdslData.Hdsl_cable_struct, HdslData.FEXT_MIN[index]);
			if (AutoTestData.t.freqresplim[7,index] != Integer.quietnessvalue) 
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[7,index]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		
			if (AutoTestData.t.freqresplim[7,index] != Integer.quietnessvalue) 
			{
				var.SimpleInputInt = AutoTestData.t.freqresplim[7,index]/10;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.FEXTSTR), 
					txt.GetText(txt.MINIMUMSTR), 
					txt.GetText(txt.DBSTR), 
					true, 
					true, 
					0, 
					900, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}
			else
			{
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.FEXTSTR), 
					txt.GetText(txt.MINIMUMSTR), 
					txt.GetText(txt.DBSTR), 
					true, 
					false, 
					0, 
					900, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}

			if (SIres == DialogResult.OK) 
			{
				if (var.SimpleInputInt == Integer.quietnessvalue) 
					AutoTestData.t.freqresplim[7,index] = (short)Integer.quietnessvalue;
				else 
					AutoTestData.t.freqresplim[7,index] = (short)(var.SimpleInputInt * 10);
			}
			if (AutoTestData.t.freqresplim[7,index] != Integer.quietnessvalue) 
			{
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[7,index]/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			}
		}

		/// <summary>
		/// Line impedance is edited in its own EditImped dialog. This method erases t.imped before
		/// the dialog and redraws it after, so the page shows whatever value t.imped holds when the
		/// dialog closes. It uses the position already in ParEdit, without GetPosition.
		/// </summary>
		void IMPEDANCE_Edit()
		{
			WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
			EditImped EImped = new EditImped(2, EditImped.EditSys.HF);
			EImped.ShowDialog();
			EImped = null;
			WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE); 
		}

		/// <summary>
		/// Bit rate is stored as entered, without scaling, in the range 1 to 32000, which fits in a
		/// short. Like every system editor it ends with savecheck, so Save matches the new state.
		/// </summary>
		void RATES_Edit()
		{
			if (AutoTestData.t.bitrate != Integer.quietnessvalue) 
				WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.bitrate.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);

			if (AutoTestData.t.bitrate != Integer.quietnessvalue) 
			{
				var.SimpleInputInt = AutoTestData.t.bitrate;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.BITRATESTR), 
					txt.GetText(txt.BITRATESTR), 
					txt.GetText(txt.KBITPROSECSTR),
					true, 
					true, 
					1, 
					32000, 
					0, 
					Integer.quietnessvalue);

				SIres = datainput.ShowDialog();
				datainput = null;
			}
			else
			{
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.BITRATESTR), 
					txt.GetText(txt.BITRATESTR), 
					txt.GetText(txt.KBITPROSECSTR),
					true, 
					false, 
					1, 
					32000, 
					0, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}
			if (SIres == DialogResult.OK) 
			{
				if (var.SimpleInputInt == Integer.quietnessvalue) 
					AutoTestData.t.bitrate = (short)Integer.quietnessvalue;
				else 
					AutoTestData.t.bitrate = (short)var.SimpleInputInt;
			}

			if (AutoTestData.t.bitrate != Integer.quietnessvalue)
			{
				WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.bitrate.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE); 
			}
			savecheck();
		}

		/// <summary>
		/// Power is entered in tenths from -600 to 210 and stored in hundredths: -600 stores -6000
		/// and is drawn as -60.0, and 210 is drawn as 21.0.
		/// </summary>
		void POWER_Edit()
		{
			if (AutoTestData.t.maxtxpower != Integer.quietnessvalue) 
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.maxtxpower / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);

			if (AutoTestData.t.maxtxpower != Integer.quietnessvalue) 
			{
				var.SimpleInputInt = AutoTestData.t.maxtxpower/10;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.NOMTXSTR), 
					txt.GetText(txt.NOMTXSTR), 
					txt.GetText(txt.DBMSTR),
					true, 
					true, 
					-600, 
					210, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}
			else 
			{
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.NOMTXSTR), 
					txt.GetText(txt.NOMTXSTR), 
					txt.GetText(txt.DBMSTR),
					true, 
					false, 
					-600, 
					210, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}
			if (SIres == DialogResult.OK) 
			{
				if (var.SimpleInputInt == Integer.quietnessvalue) 
					AutoTestData.t.maxtxpower = (short)Integer.quietnessvalue;
				else 
					AutoTestData.t.maxtxpower = (short)(var.SimpleInputInt * 10);
			}

			if (AutoTestData.t.maxtxpower != Integer.quietnessvalue) 
			{
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.maxtxpower / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			}
			savecheck();
		}

		/// <summary>
		/// Coding gain is entered from 0 to 60 in tenths, stored as at most 600 and drawn as at
		/// most 6.0.
		/// </summary>
		void CODING_Edit()
		{
			if (AutoTestData.t.codinggain != Integer.quietnessvalue) 
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.codinggain / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
	
			if (AutoTestData.t.codinggain != Integer.quietnessvalue) 
			{
				var.SimpleInputInt = AutoTestData.t.codinggain/10;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.CODINGGAINSTR), 
					txt.GetText(txt.CODINGGAINSTR), 
					txt.GetText(txt.DBSTR),
					true, 
					true, 
					0, 
					60, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}
			else 
			{
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.CODINGGAINSTR), 
					txt.GetText(txt.CODINGGAINSTR), 
					txt.GetText(txt.DBSTR),
					true, 
					false, 
					0, 
					60, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}

			if (SIres == DialogResult.OK) 
			{
				if (var.SimpleInputInt == Integer.quietnessvalue) 
					AutoTestData.t.codinggain = (short)Integer.quietnessvalue;
				else 
					AutoTestData.t.codinggain = (short)(var.SimpleInputInt * 10);
			}
			if (AutoTestData.t.codinggain != Integer.quietnessvalue) 
			{
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.codinggain / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			}
			savecheck();
		}

		/// <summary>
		/// Noise margin is entered from 0 to 400 in tenths, stored as at most 4000 and drawn as at
		/// most 40.0.
		/// </summary>
		void MARGIN_Edit()
		{
			if (AutoTestData.t.noisemargin != Integer.quietnessvalue) 
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.noisemargin/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);

			if (AutoTestData.t.noisemargin != Integer.quietnessvalue) 
			{
				var.SimpleInputInt = AutoTestData.t.noisemargin / 10;
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.NOISEMARGINSTR), 
					txt.GetText(txt.NOISEMARGINSTR), 
					txt.GetText(txt.DBSTR), 
					true, 
					true, 
					0, 
					400, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}
			else 
			{
				SimpleInput datainput = new SimpleInput(
					txt.GetText(txt.NOISEMARGINSTR), 
					txt.GetText(txt.NOISEMARGINSTR), 
					txt.GetText(txt.DBSTR),
					true, 
					false, 
					0, 
					400, 
					1, 
					Integer.quietnessvalue);
				SIres = datainput.ShowDialog();
				datainput = null;
			}

			if (SIres == DialogResult.OK) 
			{
				if (var.SimpleInputInt == Integer.quietnessvalue) 
					AutoTestData.t.noisemargin = (short)Integer.quietnessvalue;
				else 
					AutoTestData.t.noisemargin = (short)(var.SimpleInputInt * 10);
			}
			if (AutoTestData.t.noisemargin != Integer.quietnessvalue) 
			{
				WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.noisemargin/100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			}
			savecheck();
		}

		/// <summary>
		/// Unlike the other editors, this one passes no Integer.quietnessvalue to the dialog and
		/// stores the result as entered. The upper bound passed is the maximum frequency when set,
		/// otherwise 9999; MAXFREQ_Edit passes the minimum as its lower bound, so each dialog is
		/// limited by the other value.
		/// </summary>
		void MINFREQ_Edit()
		{
			WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.minfreq.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);

			SimpleInput datainput = new SimpleInput(
				txt.GetText(txt.FREQENCYSTR), 
				txt.GetText(txt.FMINSTR), 
				txt.GetText(txt.KHZSTR), 
				true, 
				false, 
				0, 
				AutoTestData.t.maxfreq == Integer.quietnessvalue ? 9999 : AutoTestData.t.maxfreq,
				0);
			// Like the other system limits, a frequency edit calls savecheck, so setting the last
			// missing frequency enables Save.
			DialogResult res = datainput.ShowDialog();
			datainput = null;
			// On Cancel minfreq keeps its value; the redraw and savecheck run either way.
			if (res == DialogResult.OK) 
				AutoTestData.t.minfreq = (short)var.SimpleInputInt;
			
			WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.minfreq.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			savecheck();
		}

		/// <summary>
		/// Mirror of MINFREQ_Edit for the upper frequency: the lower bound is the minimum frequency
		/// when set, otherwise 0, and the upper bound is 9999.
		/// </summary>
		void MAXFREQ_Edit()
		{
			WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxfreq.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);

			SimpleInput datainput = new SimpleInput(
				txt.GetText(txt.FREQENCYSTR), 
				txt.GetText(txt.FMINSTR), 
				txt.GetText(txt.KHZSTR), 
				true, 
				false, 
				AutoTestData.t.minfreq == Integer.quietnessvalue ? 0 : AutoTestData.t.minfreq, 
				9999,
				0);
			DialogResult res = datainput.ShowDialog();
			datainput = null;
			// On Cancel maxfreq keeps its value; the redraw and savecheck still run, so Save
			// reflects the current limits.
			if (res == DialogResult.OK) 
				AutoTestData.t.maxfreq = (short)var.SimpleInputInt;
			
			WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxfreq.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
			savecheck();
		}
	}
}
