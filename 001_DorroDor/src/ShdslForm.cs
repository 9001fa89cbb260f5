/*
 * Implements the SHDSL setup editor as two bitmap pages: one for system parameters and one for the
 * cable limit table. Clicks on these pages become edits of the shared AutoTestData.t record and of
 * AutoTestData.AutomaticSetup. A 100 ms timer polls ParEdit.ClickExist, resolves the hit field,
 * and dispatches on the high nibble of ParEdit.ClickedItem to an *_Edit method. That method erases
 * the old text by redrawing it in the background colour, shows a modal input dialog, stores the
 * scaled result and redraws it. The value -32768 marks an unset value throughout. FormInit must
 * run after construction; SaveSetupBin writes the setup, and escape restores the snapshot taken in
 * FormInit.
 */
namespace DorroDor
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

	// ShdslForm osztály
	internal class ShdslForm : MeasForm
    {
        /// <summary>
        /// Set only by FormInit, where it chooses between Modify handling (save enabled at once)
        /// and Create handling (defaults and sentinels).
        /// </summary>
        private ParEdit.EditMode EditMode;//a szerkesztés módja (új mérés vagy módosítás)
		/// <summary>
		/// Clicks are polled rather than handled in the mouse event. The timer is created in the
		/// constructor but only enabled by FormInit, so nothing is processed before FormInit runs.
		/// </summary>
		private Timer ClickTimer;//a kattintások figyelése ezzel történik
		/// <summary>
		/// Shared dialog result for most edit methods. FR_Edit and LOSS_MAX_Edit declare a local of
		/// the same name instead, so this field only holds results from the other editors.
		/// </summary>
		private DialogResult SIres;//eredmény
		/// <summary>
		/// Scratch text for a formatted cable value, reused between the erase and redraw steps of
		/// one edit.
		/// </summary>
		private string tmpstr;//segéd

        /// <summary>
        /// Prepares the controls and the polling timer only. The page bitmap and the data defaults
        /// come later, from FormInit.
        /// </summary>
        public ShdslForm()
        {
			//alapbeállítások
			@var.measid = 166;
            // Save stays visible but disabled until FormInit (Modify) or savecheck enables it.
            this.startstopButton.Visible = false;
			this.helpButton.Visible = false;
			this.saveButton.Visible = true;
			saveButton.Enabled = false;
			// Function buttons fb2 to fb6 start disabled; syspar and cablepar re-enable fb3/fb4
			// according to the page shown.
			fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            // fb3 and fb4 are the page switches: fb3 leads to the system page and fb4 to the cable
            // page.
            this.fb3.Click += new System.EventHandler(this.fb3_Click);
            this.fb4.Click += new System.EventHandler(this.fb4_Click);
            DisableInfo();
            //kommunikáció inicializálása
            ClickTimer = new Timer();
            // Tick handling starts only when FormInit sets Enabled; 100 ms is the delay between a
            // click and its processing at most.
            ClickTimer.Interval = 100;
            ClickTimer.Tick += new System.EventHandler(ClickTimer_Tick);
            // FormInit sets the same vmmode again for a new setup, so both paths end with 7.
            AutoTestData.AutomaticSetup.vmmode = 7;
        }

		/// <summary>
		/// Must be called once before the form is used. It stores the mode, clears any stale click,
		/// starts polling, snapshots t into editt for the escape path, applies mode-specific
		/// defaults and draws the system page.
		/// </summary>
		public void FormInit(ParEdit.EditMode editmode)
		{
            //normál adat paraméterek beolvasása a memóriába
            EditMode = editmode;
            // Clearing the flag first keeps the first tick from acting on a click left over from
            // an earlier editor.
            ParEdit.ClickExist = false;
            ClickTimer.Enabled = true;
            //letárolás segédváltozóba
            AutoTestData.editt = AutoTestData.t;
			//módosításnál a mentés engedélyezett
            if (EditMode == ParEdit.EditMode.Modify)
                {
                // In Modify mode minfreq is zeroed and save is offered immediately without
                // sysparcheck. In Create mode save stays disabled until savecheck finds all five
                // system values set.
                AutoTestData.t.minfreq = 0;
                saveButton.Enabled = true;
                }
            //új mérésnél alapértékek
            if ((EditMode == ParEdit.EditMode.Create))
                {
                // SystemnameNr 1 falls into the plain TC16 text in syspar and the divider 6 in
                // getmaxfreq.
                AutoTestData.AutomaticSetup.SystemnameNr= 1;
                AutoTestData.AutomaticSetup.AutoMeasType = 1;
                AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.SHDSLSTR);
                AutoTestData.AutomaticSetup.vmmode = 7;
                // -32768 means unset. sysparcheck treats it as missing, and the draw routines skip
                // such values.
                AutoTestData.t.bitrate = -32768;
                AutoTestData.t.maxtxpower = -32768;
                AutoTestData.t.codinggain = -32768;
                AutoTestData.t.noisemargin = -32768;
                AutoTestData.t.minfreq = 0;
                AutoTestData.t.maxfreq = -32768;
                // Clears all 12 rows of the eight limit columns. Twelve is also the row count
                // cablepar draws.
                for (int i = 0; i < 12; i++)
                    {
                    AutoTestData.t.freqresplim[0, i] = -32768;
                    AutoTestData.t.freqresplim[1, i] = -32768;
                    AutoTestData.t.freqresplim[2, i] = -32768;
                    AutoTestData.t.freqresplim[3, i] = -32768;
                    AutoTestData.t.freqresplim[4, i] = -32768;
                    AutoTestData.t.freqresplim[5, i] = -32768;
                    AutoTestData.t.freqresplim[6, i] = -32768;
                    AutoTestData.t.freqresplim[7, i] = -32768;
                    }
                }
            // The system page is always the first page shown, in both modes.
            syspar();
		}

        /// <summary>
        /// Escape either saves after a confirmed query, or copies the FormInit snapshot back so
        /// abandoned edits do not remain in t. The query is only asked when save is enabled and
        /// ParEdit.NotSaved is set.
        /// </summary>
        protected override void esc_Click(object sender, System.EventArgs e)
        {
            // If the user confirms the save query, the current edits are saved. Otherwise escape
            // restores the saved setup.
            //ha biztos mentés
            if (saveButton.Enabled && ParEdit.NotSaved && ParEdit.NotSavedQuery())
                save_Click(null, null);
            else
                AutoTestData.t = AutoTestData.editt;
            // Both timers are disposed here, so the form cannot resume polling after escape.
            ClickTimer.Dispose();
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

		/// <summary>
		/// Disabling the timer while a click is handled matters because the edit methods open modal
		/// dialogs. Their message loops keep dispatching timer ticks, which would otherwise
		/// re-enter this handler. The timer is re-enabled at the end.
		/// </summary>
		private void ClickTimer_Tick(object sender, EventArgs e)
        {
            ClickTimer.Enabled = false;
            if (ParEdit.ClickExist)
            {
                // The names "cp" and "sp" are the ones cablepar and syspar pass to
                // CreatePicFromFile. They select which layout table resolves the click and which
                // dispatcher handles it.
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
                // Cleared after handling so that one click is processed exactly once.
                ParEdit.ClickExist = false;
            }
            ClickTimer.Enabled = true;
        }

        /// <summary>
        /// Resolves the last click against the cable layout table. Feldolg_Cable then reads
        /// ParEdit.ClickedItem and ParEdit.YPos, so this lookup must run first.
        /// </summary>
        private void SearchName_Cable()
        {
            //melyik ShdslParam-paraméter kattintottak
            ParEdit.SearchName(ShdslData.Shdsl_cable_struct);
        }

        /// <summary>
        /// Same lookup against the system parameter layout table, run before Feldolg_Syspar reads
        /// ParEdit.ClickedItem.
        /// </summary>
        private void SearchName_Syspar()
        {
            //melyik ShdslParam-paraméter kattintottak
            ParEdit.SearchName(ShdslData.Shdsl_syspar_struct);
        }

        /// <summary>
        /// Splits ParEdit.ClickedItem into a column group and a row. The high nibble selects the
        /// column, and the low nibble is the table row passed to the editor.
        /// </summary>
        private void Feldolg_Cable()
        {
            //cable paraméterek kattintottak
            int i, j;
            // Example: ClickedItem 0x23 (35) gives i = 32 (LOSS MAX) and j = 3 (row 3).
            i = ParEdit.ClickedItem & 0xF0;
            j = ParEdit.ClickedItem & 0xF;
            //frekvencia oszlop pozíciója
            if (i == 16) { ParEdit.Fr_XPos = 96; ParEdit.Fr_YPos = ParEdit.YPos; }
            //ShdslParam-paramcsoportok és subparam
            switch (i)
            {
                // Only the frequency column records its position in Fr_XPos/Fr_YPos. The x value
                // 96 is the same column x used for the kHz header in cablepar.
                case 16://FREQUENCY
                    FR_Edit(j);
                    break;
                case 32://LOSS MAX
                    LOSS_MAX_Edit(j);
                    break;
                case 48://imp min
                    IMP_MIN_Edit(j);
                    break;
                case 64://impmax
                    IMP_MAX_Edit(j);
                    break;
                case 80://lcl
                    LCL_MIN_Edit(j);
                    break;
                case 96://refl_min
                    REFL_MIN_Edit(j);
                    break;
                case 112://NEXT_MIN
                    NEXT_MIN_Edit(j);
                    break;
                case 128://FEXT_MIN
                    FEXT_MIN_Edit(j);
                    break;
                // The impedance field is a single value, so no row index is passed.
                case 144://IMPEDANCE
                    IMPEDANCE_Edit();
                    break;
                // An unknown group returns without refreshing, since nothing on the bitmap
                // changed.
                default:
                    return;
            }//switch

            //kirajzolás
            ParEdit.picturebox.Refresh();
        }

        /// <summary>
        /// System fields occupy one row each, so only the high nibble is used. There is no default
        /// branch, so any other value still ends in a refresh.
        /// </summary>
        private void Feldolg_Syspar()
        {
            //syspar paraméterek kattintottak
            int i = ParEdit.ClickedItem & 0xF0;
            //ShdslParam-paramcsoportok és subparam
            switch (i)
            {
                case 16://BITRATE
                    RATES_Edit();
                    break;
                case 32://POWER
                    POWER_Edit();
                    break;
                case 48://CODING
                    CODING_Edit();
                    break;
                case 64://MARGIN
                    MARGIN_Edit();
                    break;
                case 80://LINECODE
                    LINECODE_Edit();
                    break;
                // Maximum frequency is derived from the bitrate, so its editor does nothing.
                case 96://MAXFREQ
                    MAXFREQ_Edit();
                    break;
            }//switch
            //kirajzolás
            ParEdit.picturebox.Refresh();
        }

        //SHDSL: beállítás mentése
        protected override bool SaveSetupBin(string dir, string filename)
        {
			//adat paraméterek mentése
			@var.measid = 111;
			// The reversed-direction measurements are copied across before RefreshMSetup, so the
			// refreshed setup already contains them.
			AutomaticTest.t2t0copy();//a forditott mérések átmásolása
            RefreshMSetup();
            //kikapcsolás tiltása
            BVar.OffDisable = 1;
            // SaveCommon returning 0 means failure. OffDisable, set just above, must be returned
            // to 0 on every exit path, including this one.
            if (SaveCommon("\\Setup", filename, false) == 0)
			{
                BVar.OffDisable = 0;
                return false;
			}
			//rendszer megnevezése
			AutoTestData.AutomaticSetup.Systemname = System.IO.Path.GetFileNameWithoutExtension(filename);
            // Before writing, Systemname is replaced by the file name without its extension; for
            // example "LINE1.SET" becomes "LINE1". A return of 0 from WriteStructToFile means
            // failure.
            if (FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, "\\Setup", filename, 1) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }
            // Both parts were written, so switching off is allowed again.
            BVar.OffDisable = 0;
            // NotSaved is cleared only on full success, so a failed save still triggers the query
            // on escape.
            ParEdit.NotSaved = false;//nincs változás
			return true;
		}

        //fb3_Click: syspar/cable választás
        private void fb3_Click(object sender, EventArgs e)
        {
            // Clears the editor area before the system page is drawn over it.
            ParEdit.cls();
            syspar();
        }

        //fb4_Click: syspar/cable választás
        private void fb4_Click(object sender, EventArgs e)
        {
            // Clears the editor area before the cable page is drawn over it.
            ParEdit.cls();
            cablepar();
        }

        //sysparamcheck
        // Return values:
        //false: hiányzik adat, true: megvan minden
        private bool sysparcheck()
        {
            // Returns true only when all five system values are set. The line code has no unset
            // state, and the cable table is not checked.
            bool bstatus = true;
            if ((AutoTestData.t.bitrate == -32768)) bstatus = false;
            if ((AutoTestData.t.maxtxpower == -32768)) bstatus = false;
            if ((AutoTestData.t.codinggain == -32768)) bstatus = false;
            if ((AutoTestData.t.noisemargin == -32768)) bstatus = false;
            // maxfreq is filled in by getmaxfreq whenever the bitrate is set, so in practice it
            // tracks the bitrate.
            if ((AutoTestData.t.maxfreq == -32768)) bstatus = false;
            return bstatus;
        }

        //savecheck
        //alkalmas-e a mentés??
        private void savecheck()
        {
            //ha enabled akkor ezek utan is igaz
            saveButton.Enabled = true;
            // savecheck resets Enabled on every call, so clearing a value later disables save
            // again.
            if (!sysparcheck())
                saveButton.Enabled = false;
        }

        //syspar: rendszerparaméterek kirajzolása
        private void syspar()
        {
            //szerkesztő bitmap megnyitása
            ParEdit.picturebox = CreatePicFromFile("sp", "paredit\\syspar_s.bmp", 140, 100);
            // The picture box is shown before drawing. The bitmap taken from its Image is then
            // edited in place by WriteTxtToBmp.
            ParEdit.picturebox.Visible = true;
            // Mouse presses on this page go to ParEdit.picture_MouseDown.
            ParEdit.picturebox.MouseDown += new System.Windows.Forms.MouseEventHandler(ParEdit.picture_MouseDown);
            //bitmap memoria hozzárendelése a PicrutreBoxhoz
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;
            //syspar paraméterek hozzáírása
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.BITRATESTR), 4, 0, 0, Const.KISZEL_COLORWHITE);
            // Labels sit at x = 4 and unit texts at x = 324, with rows about 23 pixels apart (0,
            // 22, 45, 68, 91, 137).
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KBITPROSECSTR), 324, 0, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MAXPOWERSTR), 4, 22, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBMSTR), 324, 22, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.CODINGGAINSTR), 4, 45, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 324, 45, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NOISEMARGINSTR), 4, 68, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 324, 68, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.LINECODESTR), 4, 91, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MAXFREQUSTR), 4, 137, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 324, 137, 1, Const.KISZEL_COLORWHITE);
            //syspar gomb engedélyezése
            fb3.Enabled = false;
            // On the system page fb3 is blank and disabled, and fb4 is captioned as the way to the
            // cable page.
            fb4.Enabled = true;
            fb3.Text = "";
            fb4.Text = txt.GetText(txt.CABLESTR);
            HeadMenu.Text = txt.GetText(txt.SYSPARAMETERSSTR);

            //syspar értékek kiiatása
            //bitrate
            if ((AutoTestData.t.bitrate != -32768))
            {
                // GetPosition fills ParEdit.XPos/YPos for the named field; every value below is
                // drawn at that position.
                ParEdit.GetPosition(ShdslData.Shdsl_syspar_struct, ShdslData.BITRATE);
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.bitrate.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            //maxtxpower
            if ((AutoTestData.t.maxtxpower != -32768))
            {
                ParEdit.GetPosition(ShdslData.Shdsl_syspar_struct, ShdslData.POWER);
                // Power, coding gain and margin are stored in hundredths and shown with one
                // decimal; for example 150 is drawn as "1.5".
                WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.maxtxpower) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            //codinggain
            if ((AutoTestData.t.codinggain != -32768))
            {
                ParEdit.GetPosition(ShdslData.Shdsl_syspar_struct, ShdslData.CODING);
                WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.codinggain) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            //noisemargin
            if ((AutoTestData.t.noisemargin != -32768))
            {
                ParEdit.GetPosition(ShdslData.Shdsl_syspar_struct, ShdslData.MARGIN);
                WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.noisemargin) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            //line code
            ParEdit.GetPosition(ShdslData.Shdsl_syspar_struct, ShdslData.LINECODE);
            // Maps SystemnameNr to text: 4 gives TC32 4-wire, 3 gives TC16 4-wire, 2 gives TC32,
            // and any other value gives TC16. LINECODE_Edit uses the same mapping.
            switch (AutoTestData.AutomaticSetup.SystemnameNr)
            {
                case 4:
                    WriteTxtToBmp(null,ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC32STR) + " " + txt.GetText(txt.WIRE4STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    break;
                case 3:
                    WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC16STR) + " " + txt.GetText(txt.WIRE4STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    break;
                case 2:
                    WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC32STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    break;
                default:
                    WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC16STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    break;
            }
            //maxfreq
            if ((AutoTestData.t.bitrate != -32768))
            {
                // maxfreq is recomputed from the bitrate on every draw and drawn in the grey line
                // colour rather than white. MAXFREQ_Edit offers no editing of it.
                ParEdit.GetPosition(ShdslData.Shdsl_syspar_struct, ShdslData.MAXFREQ);
                AutoTestData.t.maxfreq = getmaxfreq();
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxfreq.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.LGRAYLINECOLOR);
            }
        }

        //cable: kábelparaméterek kirajzolása
        private void cablepar()
        {
            //szerkesztő bitmap megnyitása
            ParEdit.picturebox = CreatePicFromFile("cp", "paredit\\cablepar_hs.bmp", 15, 44);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += new System.Windows.Forms.MouseEventHandler(ParEdit.picture_MouseDown);
            //bitmap memoria hozzárendelése a PicrutreBoxhoz
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;

            //cable paraméterek hozzáírása
            WriteTxtToBmp(null,ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 96, 23, 1, Const.KISZEL_COLORWHITE);
            // Column x positions step by 72 pixels: 96 frequency, 168 loss, 240/276/312 impedance
            // min/label/max, 384 LCL, 456 return loss, 528 NEXT, 600 FEXT. Header rows are at y 0,
            // 23 and 46.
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
            // The single impedance field has its label below the table at y = 368.
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.IMPEDANCESTR), 276, 368, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.OHMSTR), 456, 368, 1, Const.KISZEL_COLORWHITE);
            //syspar gomb engedélyezése
             fb3.Enabled = true;
            // On the cable page both buttons are enabled; fb3 carries the caption back to the
            // system page.
            fb4.Enabled = true;
            fb3.Text = txt.GetText(txt.SYSTEMSTR);
            fb4.Text = "";
            HeadMenu.Text = txt.GetText(txt.CABLEPARAMETERSTR);

            //cable értékek kiiatása
            int i;
            // Draws the 12 table rows, skipping each cell that holds the unset value.
            for (i = 0; i < 12; i++)
            {
                //freqresplim-freqresplim[0,i] (frequency)
                if ((AutoTestData.t.freqresplim[0, i] != -32768))
                {
                    ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.FR[i]);
                    // Frequencies are stored in whole kHz and drawn unscaled.
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0, i].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                //freqresplim-freqresplim[1,i] (loss max)
                if ((AutoTestData.t.freqresplim[1, i] != -32768))
                {
                    ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.LOSS_MAX[i]);
                    // Loss, LCL, return loss, NEXT and FEXT are stored in hundredths of a dB and
                    // drawn with one decimal; for example 2350 is drawn as "23.5".
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[1, i]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                //freqresplim-freqresplim[2,i] (imp min)
                if ((AutoTestData.t.freqresplim[2, i] != -32768))
                {
                    ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.IMP_MIN[i]);
                    // Minimum impedance is stored in tenths of an ohm and truncated by integer
                    // division; for example 1235 is drawn as "123".
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.freqresplim[2, i] / 10).ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                //freqresplim-freqresplim[3,i] (imp max)
                if ((AutoTestData.t.freqresplim[3, i] != -32768))
                {
                    ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.IMP_MAX[i]);
                    // Maximum impedance is rounded half up instead of truncated; for example (1235
                    // + 5) / 10 gives 124.
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((int)((AutoTestData.t.freqresplim[3, i] + 5) / 10f)).ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                //freqresplim-freqresplim[4,i] (lcl min)
                if ((AutoTestData.t.freqresplim[4, i] != -32768))
                {
                    ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.LCL_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[4, i]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                //freqresplim-freqresplim[5,i] (refl min)
                if ((AutoTestData.t.freqresplim[5, i] != -32768))
                {
                    ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.REFL_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[5, i]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                //freqresplim-freqresplim[6,i] (next min)
                if ((AutoTestData.t.freqresplim[6, i] != -32768))
                {
                    ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.NEXT_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[6, i]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                //freqresplim-freqresplim[7,i] (fext min)
                if ((AutoTestData.t.freqresplim[7, i] != -32768))
                {
                    ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.FEXT_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[7, i]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }//for
             //imped
            ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.IMPEDANCE);
            // Impedance is drawn unconditionally, with no unset check.
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
        }

	//getmaxindex:
	// Visszatérési értékek:
	//  elsőként szereplő üres sor maximális indexe
	private int getmaxindex(int index)
	{
		// Moves a clicked row index back to the first row after the last filled frequency, so a
		// value cannot be entered below a gap. Example: rows 0 and 1 have frequencies and row 5 is
		// clicked; the index steps 5, 4, 3, 2 and stops at 2, because row 1 is filled. Row 0
		// returns at once.
		if (index == 0)//ha az első elem
			return index;
		while (index > 0)//ha nem az első elem
		{
			//előző elem üres
			if (AutoTestData.t.freqresplim[0, index - 1] == -32768)
			{
				index--;//jelentsen vissza az előző elemre
                // Each step back shifts the remembered y positions up by one 23-pixel table row.
                ParEdit.Fr_YPos -= 23;
                ParEdit.YPos -= 23;
			}
			else
				return index;
		}
		// Reached only when the walk comes down to row 0.
		return index;
	}

	//FRequency edit
	private void FR_Edit(int index)
	{
		//megvan-e a freq eleme, ennek az indexe kell
		index=getmaxindex(index);
        //param pozíciók lekérése
        ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.FR[index]);
        // The old frequency is erased by drawing it in the background colour. This happens only
        // when the stored value is positive.
        if ((AutoTestData.t.freqresplim[0, index] > 0))
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0, index].ToString(), ParEdit.XPos, ParEdit.YPos,1, Const.BGCOLOR);
        // The allowed range runs from the previous row's frequency (or 1 for row 0) up to the next
        // row's frequency when that is set. Example: row 2 with row 1 = 100 and row 3 = 300 gives
        // 100 to 300.
        SHDSLFMin = 1;
        SHDSLFMax = short.MaxValue;
        if (index == 0) 
		    SHDSLFMin = 1;
		else
			SHDSLFMin= AutoTestData.t.freqresplim[0, index - 1];
        // Only rows below 10 look at the following row. Otherwise the upper limit stays
        // short.MaxValue.
        if (index < 10 && AutoTestData.t.freqresplim[0, index + 1] > 0)
			SHDSLFMax= AutoTestData.t.freqresplim[0, index + 1];
        // The fifth argument is false here, and SimpleInputInt is not preloaded first. The editors
        // that pass true are exactly those that load the current value into SimpleInputInt before
        // opening the dialog.
        SimpleInput SI = new SimpleInput(txt.GetText(txt.FREQENCYSTR), txt.GetText(txt.FREQENCYSTR), txt.GetText(txt.KHZSTR), true, false, SHDSLFMin, SHDSLFMax, 0, -32768);
        DialogResult SIres = SI.ShowDialog();
        SI = null;
        if (SIres == DialogResult.OK)
        {
            // A dialog result of -32768 clears the entry. Any other value is stored as whole kHz
            // without scaling.
            if (@var.SimpleInputInt == -32768)
                AutoTestData.t.freqresplim[0, index] = -32768;
            else
                AutoTestData.t.freqresplim[0, index] = (short)@var.SimpleInputInt;
        }
        // Redraws in white unless the entry is now unset. A cancelled dialog therefore redraws the
        // previous value.
        if ((AutoTestData.t.freqresplim[0, index] != -32768))
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0, index].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
    }

    //LOSS_MAX edit
    private void LOSS_MAX_Edit(int index)
    {
        //nincs a járulékos készletben
        if ((index == 0))
            return;
        //megvan-e a freq eleme, ennek az indexe kell
        index = getmaxindex(index);
        //param pozíciók lekérése
        ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.LOSS_MAX[index]);
        // With a value present, the old text is erased and the dialog is preloaded with it.
        // Otherwise an empty dialog opens with the same limits.
        if ((AutoTestData.t.freqresplim[1, index] != -32768))
		{
            tmpstr = (Convert.ToSingle(AutoTestData.t.freqresplim[1, index]) / 100f).ToString("0.0");
            WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
			// SimpleInputInt carries tenths of the drawn unit. A stored 2350 (drawn 23.5) is
			// offered as 235.
			@var.SimpleInputInt = AutoTestData.t.freqresplim[1, index] / 10;
            // Limits 0 to 900 correspond to 0.0 to 90.0 dB on the drawn scale.
            SimpleInput SI = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
			DialogResult SIres = SI.ShowDialog();
			if (SIres == DialogResult.OK)
			{
				if (@var.SimpleInputInt == -32768)
					AutoTestData.t.freqresplim[1, index] = -32768;
				else
					AutoTestData.t.freqresplim[1, index] = (short)(@var.SimpleInputInt * 10);
			}
			SI = null;
		}
		else//default max
		{
            SimpleInput SI = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
            DialogResult SIres = SI.ShowDialog();
            if (SIres == DialogResult.OK)
			{
				if (@var.SimpleInputInt == -32768)
					AutoTestData.t.freqresplim[1, index] = -32768;
				else
					AutoTestData.t.freqresplim[1, index] = (short)(@var.SimpleInputInt * 10);
			}
			SI = null;
		}
		// Redraws the stored value, or the unchanged old value when the dialog was cancelled.
		if ((AutoTestData.t.freqresplim[1, index] != -32768))
				{
			tmpstr = (Convert.ToSingle(AutoTestData.t.freqresplim[1, index]) / 100f).ToString("0.0");
			WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}
		}

	//IMP_MIN edit
	private void IMP_MIN_Edit(int index)
	{
        //nincs a járulékos készletben
        if ((index == 0))
            return;
        //megvan-e a freq eleme, ennek az indexe kell
		index=getmaxindex(index);
        //param pozíciók lekérése
        ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.IMP_MIN[index]);
        // Erases the old value using the same truncated text that was drawn.
        if ((AutoTestData.t.freqresplim[2, index] != -32768))
		{
			tmpstr=(AutoTestData.t.freqresplim[2, index] / 10).ToString();
			WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		}
		if ((AutoTestData.t.freqresplim[2, index] != -32768))
		{
			// The current value in whole ohms preloads the dialog, which is limited to 0 to 3000
			// ohms.
			@var.SimpleInputInt = AutoTestData.t.freqresplim[2, index] / 10;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.OHMSTR), true, true, 0, 3000, 0, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		else//default min
		{
            SimpleInput SI = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.OHMSTR), true, false, 0, 3000, 0, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		// Both branches above have just assigned the SIres field, so this test sees this edit's
		// own result.
		if (SIres == DialogResult.OK)
		{
			if (@var.SimpleInputInt == -32768)
				AutoTestData.t.freqresplim[2, index] = -32768;
			else
				AutoTestData.t.freqresplim[2, index] = (short)(@var.SimpleInputInt * 10);
		}
		// Stored tenths are drawn back as whole ohms.
		if ((AutoTestData.t.freqresplim[2, index] != -32768))
		{
			tmpstr = (AutoTestData.t.freqresplim[2, index] / 10).ToString();
			WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}
		}

	//IMP_MAX edit
	private void IMP_MAX_Edit(int index)
	{
        //nincs a járulékos készletben
        if ((index == 0))
            return;
        //megvan-e a freq eleme, ennek az indexe kell
		index=getmaxindex(index);
        //param pozíciók lekérése
        ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.IMP_MAX[index]);
        //freqresplim-freqresplim[3,index] (imp max)
        if ((AutoTestData.t.freqresplim[3, index] != -32768))
		{
			// The erase text must match what cablepar drew, hence the same rounding.
			tmpstr= ((int)((AutoTestData.t.freqresplim[3, index] + 5) / 10f)).ToString();
			WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		}
		if ((AutoTestData.t.freqresplim[3, index] != -32768))
		{
			// The preload truncates while the display rounds; for example a stored 1235 is shown
			// as 124 but offered as 123.
			@var.SimpleInputInt = AutoTestData.t.freqresplim[3, index] / 10;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.OHMSTR), true, true, 0, 3000, 0, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		else//default max
		{
            SimpleInput SI = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.OHMSTR), true, false, 0, 3000, 0, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		if (SIres == DialogResult.OK)
		{
			if (@var.SimpleInputInt == -32768)
				AutoTestData.t.freqresplim[3, index] = -32768;
			else
				AutoTestData.t.freqresplim[3, index] = (short)(@var.SimpleInputInt * 10);
		}
		// Redraws with the same rounding as cablepar.
		if ((AutoTestData.t.freqresplim[3, index] != -32768))
		{
			tmpstr=((int)((AutoTestData.t.freqresplim[3, index] + 5) / 10f)).ToString();
			WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}
	}

	//LCL_MIN
	private void LCL_MIN_Edit(int index)
	{
        //nincs a járulékos készletben
        if ((index == 0))
            return;
        //megvan-e a freq eleme, ennek az indexe kell
		index=getmaxindex(index);
        //param pozíciók lekérése
        ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.LCL_MIN[index]);
        // Same hundredths/tenths scheme as loss. The text is erased before the dialog and redrawn
        // afterwards.
        if ((AutoTestData.t.freqresplim[4, index] != -32768))
		{
            tmpstr = (Convert.ToSingle(AutoTestData.t.freqresplim[4, index]) / 100f).ToString("0.0");
            WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		}
		if ((AutoTestData.t.freqresplim[4, index] != -32768))
		{
			@var.SimpleInputInt = AutoTestData.t.freqresplim[4, index] / 10;
            // Limits 0 to 900 correspond to 0.0 to 90.0 dB.
            SimpleInput SI = new SimpleInput(txt.GetText(txt.LCLSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		else//default min
		{
            SimpleInput SI = new SimpleInput(txt.GetText(txt.LCLSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		if (SIres == DialogResult.OK)
		{
			if (@var.SimpleInputInt == -32768)
				AutoTestData.t.freqresplim[4, index] = -32768;
			else
				AutoTestData.t.freqresplim[4, index] = (short)(@var.SimpleInputInt * 10);
		}
		if ((AutoTestData.t.freqresplim[4, index] != -32768))
		{
            tmpstr = (Convert.ToSingle(AutoTestData.t.freqresplim[4, index]) / 100f).ToString("0.0");
            WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}
		}

	//REFL_MIN
	private void REFL_MIN_Edit(int index)
	{
        //nincs a járulékos készletben
        if ((index == 0))
            return;
        //megvan-e a freq eleme, ennek az indexe kell
		index=getmaxindex(index);
        //param pozíciók lekérése
        ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.REFL_MIN[index]);
        //freqresplim-freqresplim[5,index] (refl min)
        if ((AutoTestData.t.freqresplim[5, index] != -32768))
		{
			// Return loss uses the same hundredths storage and the same 0 to 900 input limits as
			// LCL.
			WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[5, index]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		}
		if ((AutoTestData.t.freqresplim[5, index] != -32768))
		{
			@var.SimpleInputInt = AutoTestData.t.freqresplim[5, index] / 10;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.RETURNLOSSSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		else//default min
		{
            SimpleInput SI = new SimpleInput(txt.GetText(txt.RETURNLOSSSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		if (SIres == DialogResult.OK)
		{
			if (@var.SimpleInputInt == -32768)
				AutoTestData.t.freqresplim[5, index] = -32768;
			else
				AutoTestData.t.freqresplim[5, index] = (short)(@var.SimpleInputInt * 10);
		}
		if ((AutoTestData.t.freqresplim[5, index] != -32768))
		{
            WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[5, index]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}
		}

	//NEXT_MIN
	private void NEXT_MIN_Edit(int index)
	{
        //nincs a járulékos készletben
        if ((index == 0))
            return;
        //megvan-e a freq eleme, ennek az indexe kell
		index=getmaxindex(index);
        //param pozíciók lekérése
        ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.NEXT_MIN[index]);
        //freqresplim-freqresplim[6,index] (next min)
        if ((AutoTestData.t.freqresplim[6, index] != -32768))
		{
            // NEXT uses the same scheme: stored hundredths, preload in tenths, store input × 10.
            WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[6, index]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		}
		if ((AutoTestData.t.freqresplim[6, index] != -32768))
		{
			@var.SimpleInputInt = AutoTestData.t.freqresplim[6, index] / 10;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.NEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		else//default min
		{
            SimpleInput SI = new SimpleInput(txt.GetText(txt.NEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		if (SIres == DialogResult.OK)
		{
			if (@var.SimpleInputInt == -32768)
				AutoTestData.t.freqresplim[6, index] = -32768;
			else
				AutoTestData.t.freqresplim[6, index] = (short)(@var.SimpleInputInt * 10);
		}
		if ((AutoTestData.t.freqresplim[6, index] != -32768))
		{
            WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[6, index]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}
		}

	//FEXT_MIN
	private void FEXT_MIN_Edit(int index)
	{
        //nincs a járulékos készletben
        if ((index == 0))
            return;
        //megvan-e a freq eleme, ennek az indexe kell
		index=getmaxindex(index);
        //param pozíciók lekérése
        ParEdit.GetPosition(ShdslData.Shdsl_cable_struct, ShdslData.FEXT_MIN[index]);
  		// FEXT uses the same scheme as NEXT, on column 7 of the table.
  		if ((AutoTestData.t.freqresplim[7, index] != -32768))
		{
            WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[7, index]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		}
		if ((AutoTestData.t.freqresplim[7, index] != -32768))
		{
			@var.SimpleInputInt = AutoTestData.t.freqresplim[7, index] / 10;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.FEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		else//default min
		{
            SimpleInput SI = new SimpleInput(txt.GetText(txt.FEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		if (SIres == DialogResult.OK)
		{
			if (@var.SimpleInputInt == -32768)
				AutoTestData.t.freqresplim[7, index] = -32768;
			else
				AutoTestData.t.freqresplim[7, index] = (short)(@var.SimpleInputInt * 10);
		}
		if ((AutoTestData.t.freqresplim[7, index] != -32768))
		{
            WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.freqresplim[7, index]) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}
		}

	//IMPEDANCE
	private void IMPEDANCE_Edit()
	{
		// Draws at the current ParEdit.XPos/YPos without calling GetPosition, so the position
		// comes from the click lookup.
		WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
        // The impedance dialog works on AutoTestData.t.imped directly. This method only erases and
        // redraws the value around it.
        EditImped eImp = new EditImped(2, EditImped.EditSys.HF);
		eImp.ShowDialog();
		eImp = null;
        // Draws whatever imped holds after the dialog closes.
        WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}

	//getmaxfreq
// Return values:
//  maxfreq értéke kHz-ben
	//Kiszámolja a maxfreq értéket
	private short getmaxfreq()
	{
		// Returns the unset value when there is no bitrate, so callers store -32768 in maxfreq.
		short maxfreq;
        // The divider is 8 for SystemnameNr 2 and 4, the TC32 codes in the text mapping, and 6
        // otherwise.
        short divider = 6;
		//ha nincs bitrate akkor -32768
        if ((AutoTestData.t.bitrate == -32768))
			return -32768;
        switch (AutoTestData.AutomaticSetup.SystemnameNr)
        {
            case 4:
                divider = 8;
                break;
            case 3:
                divider = 6;
                break;
            case 2:
                divider = 8;
                break;
            case 1:
                divider = 6;
                break;
            default:
                divider = 6;
                break;

        }
        // Rounds half up. Example: bitrate 2048 with divider 6 gives 2056 / 6 ≈ 342.67, plus 0.5
        // gives 343.17, floored to 343. With divider 8, (2048 + 8) / 8 = 257, plus 0.5 floors to
        // 257.
        maxfreq = (short)Math.Floor((AutoTestData.t.bitrate + 8) / (float)divider + 0.5);
        return maxfreq;
	}

	//bitrates
	private void RATES_Edit()
	{
        //régi érték törlése
        if ((AutoTestData.t.bitrate != -32768))
        {
            // Draws at the click position from the lookup. The maximum frequency, however, is
            // erased at the fixed point (252, 138).
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.bitrate.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxfreq.ToString(), 252, 138, 1, Const.BGCOLOR);
        }
        //simpleinput: bitrate
        if ((AutoTestData.t.bitrate != -32768))
        {
			// The bitrate is edited unscaled, in the range 1 to 32000, so the cast to short below
			// cannot overflow.
			@var.SimpleInputInt = AutoTestData.t.bitrate;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.BITRATESTR), txt.GetText(txt.BITRATESTR), txt.GetText(txt.KBITPROSECSTR), true, true, 1, 32000, 0, -32768);
            SIres = SI.ShowDialog();
            SI = null;
        }
        else//default bitrate
        {
            SimpleInput SI = new SimpleInput(txt.GetText(txt.BITRATESTR), txt.GetText(txt.BITRATESTR), txt.GetText(txt.KBITPROSECSTR), true, false, 1, 32000, 0, -32768);
            SIres = SI.ShowDialog();
            SI = null;
        }
        // -32768 clears the bitrate. maxfreq is recalculated only on the set path below.
        if (SIres == DialogResult.OK)
        {
            if (@var.SimpleInputInt == -32768)
                AutoTestData.t.bitrate = -32768;
            else
                AutoTestData.t.bitrate = (short)(@var.SimpleInputInt);
        }
        // A new bitrate changes the derived maximum frequency, so both are redrawn.
        if ((AutoTestData.t.bitrate != -32768))
        {
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.bitrate.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            //maxfreq beálítása a bitrate függvényében
			AutoTestData.t.maxfreq = getmaxfreq();
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxfreq.ToString(), 252, 138, 1, Const.KISZEL_COLORWHITE);
        }
        //gomb átírása enabloltba
        savecheck();
    }

    //maxtxpower
	private void POWER_Edit()
	{
		//régi érték törlése
		if ((AutoTestData.t.maxtxpower != -32768))
		{
            // Erases the old power text before the dialog.
            WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.maxtxpower) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		}
		if ((AutoTestData.t.maxtxpower != -32768))
		{
			// Preloads in tenths; for example a stored 150 (drawn 1.5) is offered as 15.
			@var.SimpleInputInt = AutoTestData.t.maxtxpower / 10;
            // Limits -600 to 210 correspond to -60.0 to 21.0 dBm on the drawn scale; stored values
            // stay within -6000 to 2100.
            SimpleInput SI = new SimpleInput(txt.GetText(txt.NOMTXSTR), txt.GetText(txt.NOMTXSTR), txt.GetText(txt.DBMSTR), true, true, -600, 210, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		else//default
		{
            SimpleInput SI = new SimpleInput(txt.GetText(txt.NOMTXSTR), txt.GetText(txt.NOMTXSTR), txt.GetText(txt.DBMSTR), true, false, -600, 210, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		// Clearing or storing the value is followed by savecheck, since power is one of the five
		// required fields.
		if (SIres == DialogResult.OK)
		{
			if (@var.SimpleInputInt == -32768)
				AutoTestData.t.maxtxpower = -32768;
			else
				AutoTestData.t.maxtxpower = (short)(@var.SimpleInputInt * 10);
		}
		if ((AutoTestData.t.maxtxpower != -32768))
		{
			WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.maxtxpower) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}
        //gomb átírása enabloltba
        savecheck();
    }

    //codinggain
	private void CODING_Edit()
	{
		//régi érték törlése
		if ((AutoTestData.t.codinggain != -32768))
		{
            // Coding gain follows the same hundredths scheme as power.
            WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.codinggain) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		}
		if ((AutoTestData.t.codinggain != -32768))
		{
			@var.SimpleInputInt = AutoTestData.t.codinggain / 10;
            // Limits 0 to 60 correspond to 0.0 to 6.0 dB.
            SimpleInput SI = new SimpleInput(txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.DBSTR), true, true, 0, 60, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		else//default
		{
            SimpleInput SI = new SimpleInput(txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.DBSTR), true, false, 0, 60, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		if (SIres == DialogResult.OK)
		{
			if (@var.SimpleInputInt == -32768)
				AutoTestData.t.codinggain = -32768;
			else
				AutoTestData.t.codinggain = (short)(@var.SimpleInputInt * 10);
		}
		if ((AutoTestData.t.codinggain != -32768))
		{
            WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.codinggain) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}
        //gomb átírása enabloltba
        savecheck();
    }

    //noisemargin
	private void MARGIN_Edit()
	{
		//régi érték törlése
		if ((AutoTestData.t.noisemargin != -32768))
		{
            // Noise margin follows the same hundredths scheme.
            WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.noisemargin) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
		}
		if ((AutoTestData.t.noisemargin != -32768))
		{
			@var.SimpleInputInt = AutoTestData.t.noisemargin / 10;
            // Limits 0 to 400 correspond to 0.0 to 40.0 dB.
            SimpleInput SI = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 400, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		else//default
		{
            SimpleInput SI = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, false, 0, 400, 1, -32768);
			SIres = SI.ShowDialog();
			SI = null;
		}
		if (SIres == DialogResult.OK)
		{
			if (@var.SimpleInputInt == -32768)
				AutoTestData.t.noisemargin = -32768;
			else
				AutoTestData.t.noisemargin = (short)(@var.SimpleInputInt * 10);
		}
		if ((AutoTestData.t.noisemargin != -32768))
		{
            WriteTxtToBmp(null, ref ParEdit.bitmap, (Convert.ToSingle(AutoTestData.t.noisemargin) / 100f).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
		}
        //gomb átírása enabloltba
        savecheck();
    }

    //line code
	private void LINECODE_Edit()
	{
        //MAXFREQ törlése
        WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxfreq.ToString(), 252, 138, 1, Const.BGCOLOR);

        // These are the 4-wire texts; the 2-wire codes use the TC16 or TC32 text alone.
        string tmpstr16 = txt.GetText(txt.SHDSL_TC16STR) + " " + txt.GetText(txt.WIRE4STR);
        string tmpstr32 = txt.GetText(txt.SHDSL_TC32STR) + " " + txt.GetText(txt.WIRE4STR);
        // Erases the current line code text and stores the matching text in Systemname. The
        // mapping is the same one syspar uses.
        switch (AutoTestData.AutomaticSetup.SystemnameNr)
        {
            case 4:
                AutoTestData.AutomaticSetup.Systemname = tmpstr32;
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC32STR) + " " + txt.GetText(txt.WIRE4STR), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                break;
            case 3:
                AutoTestData.AutomaticSetup.Systemname = tmpstr16;
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC16STR) + " " + txt.GetText(txt.WIRE4STR), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                break;
            case 2:
                AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.SHDSL_TC32STR);
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC32STR), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                break;
            default:
                AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.SHDSL_TC16STR);
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC16STR), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                break;

        }
        // The line code dialog determines SystemnameNr. The switch below redraws according to the
        // value it leaves.
        EditLineCode EditLC = new EditLineCode();
		EditLC.ShowDialog();
		EditLC = null;
        // Same mapping as above, now drawn in white.
        switch (AutoTestData.AutomaticSetup.SystemnameNr)
        {
            case 4:
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC32STR) + " " + txt.GetText(txt.WIRE4STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                break;
            case 3:
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC16STR) + " " + txt.GetText(txt.WIRE4STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                break;
            case 2:
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC32STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                break;
            default:
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SHDSL_TC16STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                break;
        }
        //MAXFREQ átíratása
            AutoTestData.t.maxfreq = getmaxfreq();
            // maxfreq is recomputed just above because the divider in getmaxfreq depends on the
            // line code, then drawn at the fixed point (252, 138).
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxfreq.ToString(), 252, 138, 1, Const.KISZEL_COLORWHITE);
    }

    //maxfreq
	private void MAXFREQ_Edit()
	{
		//ezt nem lehet szerkeszteni
	}

		/// <summary>
		/// Lower limit for the frequency dialog. FR_Edit overwrites it before every use.
		/// </summary>
		public static int SHDSLFMin = 1;//frekvencia minimum
		/// <summary>
		/// Upper limit for the frequency dialog. FR_Edit resets it to short.MaxValue before each
		/// edit, so 32000 applies only until the first frequency edit.
		/// </summary>
		public static int SHDSLFMax = 32000;//frekvencia maximum
	}
}
