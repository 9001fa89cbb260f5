/*
 * Edits an automatic-test setup for the edit types Adsl, Adsl2 and Adsl2p, drawing each parameter
 * page as text inside picture-box bitmaps and saving the setup as a binary file. FormInit either
 * keeps the loaded values or fills fresh defaults in AutoTestData, then opens the system page;
 * function keys fb2 to fb6 switch between the system, more, cable, upstream PSD and downstream PSD
 * pages. A 100 ms ClickTimer polls the ParEdit click flags, resolves the click against the current
 * page's AdslData field table, and sends the item code to a per-field edit method that erases the
 * old text, opens an input dialog and redraws the value. Unset values are held as -32768
 * everywhere and are never drawn, and after every system or PSD-level edit savecheck decides
 * whether the save button is enabled.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DorroDor
{
    // ------------------------------------------------------------------
    // Adslform
    // ------------------------------------------------------------------
    internal class AdslForm : MeasForm
    {
        /// <summary>
        /// Set only by FormInit and read only there: Modify keeps the loaded setup and enables save
        /// at once, while Create overwrites AutoTestData with defaults for the current
        /// ParEdit.EditSystem.
        /// </summary>
        private ParEdit.EditMode EditMode;
        /// <summary>
        /// Polls the ParEdit click flags; it is created in the constructor but started only by
        /// FormInit, it switches itself off while a click is handled, and esc_Click disposes it
        /// before the form closes.
        /// </summary>
        private Timer ClickTimer;
        /// <summary>
        /// Holds the result of the last SimpleInput dialog and is read right after ShowDialog by
        /// most edit methods. N_Edit, N_UP_Edit and N_DN_Edit declare a local of the same name and
        /// LOSS_MAX_Edit uses its own local, so those four methods leave this field unchanged.
        /// </summary>
        private DialogResult SIres;
        /// <summary>
        /// Scratch text for the value or kHz string that an edit method erases and redraws; it is
        /// always reassigned before use, so nothing is carried from one call to the next.
        /// </summary>
        private string tmpstr;

        // ------------------------------------------------------------------
        public AdslForm()
        {
            // The form sets @var.measid here; SaveSetupBin switches it to 111 before writing.
            @var.measid = 164;
            // Start/stop and help play no part in this form. Save stays disabled until FormInit
            // runs in Modify mode or savecheck finds every required value set.
            startstopButton.Visible = false;
            helpButton.Visible = false;
            saveButton.Visible = true;
            saveButton.Enabled = false;
            // All page keys start disabled; each page builder (syspar, morepar, cablepar,
            // psduppar, psddnpar) later enables the keys that lead to the other pages and disables
            // its own.
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            // Function keys click
            fb2.Click += new EventHandler(fb2_Click);
            fb3.Click += new EventHandler(fb3_Click);
            fb4.Click += new EventHandler(fb4_Click);
            fb5.Click += new EventHandler(fb5_Click);
            fb6.Click += new EventHandler(fb6_Click);

            // DisableInfo is called on the base form once the page keys are wired.
            DisableInfo();

            // ClickTimer for saved function
            ClickTimer = new Timer();
            // A Windows Forms timer ticks on the UI thread, so the tick handler may open modal
            // dialogs directly. It is left disabled here, and FormInit enables it.
            ClickTimer.Interval = 100;
            ClickTimer.Tick += ClickTimer_Tick;

        }

        // ------------------------------------------------------------------
        public void FormInit(ParEdit.EditMode editmode)
        {
            EditMode = editmode;
            // Clearing ClickExist before enabling the timer keeps a click recorded before the form
            // opened from being dispatched on the first tick; ClickExist1 and ClickExist2 are not
            // cleared here.
            ParEdit.ClickExist = false;
            ClickTimer.Enabled = true;

            // AutoTestData.editt is assigned from AutoTestData.t before any of the changes below.
            AutoTestData.editt = AutoTestData.t;

            // Modify keeps the loaded values: save is enabled at once and the edit type comes from
            // vmmode, with 4, 5 and 6 mapping to Adsl, Adsl2 and Adsl2p. Any other vmmode leaves
            // ParEdit.EditSystem as it was.
            if (EditMode == ParEdit.EditMode.Modify)
            {
                saveButton.Enabled = true;
                switch (AutoTestData.AutomaticSetup.vmmode)
                {
                    case 4:
                        ParEdit.EditSystem = ParEdit.EditType.Adsl;
                        break;
                    case 5:
                        ParEdit.EditSystem = ParEdit.EditType.Adsl2;
                        break;
                    case 6:
                        ParEdit.EditSystem = ParEdit.EditType.Adsl2p;
                        break;
                }
            }

            // Create builds a fresh setup for the edit type already held in ParEdit.EditSystem:
            // system number, measurement type, name and vmmode per type, then the shared defaults
            // below. If EditSystem is none of the three types, only the shared defaults are
            // written.
            if (EditMode == ParEdit.EditMode.Create)
            {
                if (ParEdit.EditSystem == ParEdit.EditType.Adsl)
                {
                    AutoTestData.AutomaticSetup.SystemnameNr = 4;
                    AutoTestData.AutomaticSetup.AutoMeasType = 48;
                    AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.ADSLSTR);
                    AutoTestData.AutomaticSetup.vmmode = 4;
                    AutoTestData.AutomaticSetup.adluNum = 0;
                    AutoTestData.AutomaticSetup.adluVal = 32;
                }

                if (ParEdit.EditSystem == ParEdit.EditType.Adsl2)
                {
                    AutoTestData.AutomaticSetup.SystemnameNr = 5;
                    AutoTestData.AutomaticSetup.AutoMeasType = 38;
                    AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.ADSL2STR);
                    AutoTestData.AutomaticSetup.vmmode = 5;
                    AutoTestData.AutomaticSetup.adluNum = 0;
                    AutoTestData.AutomaticSetup.adluVal = 32;
                }

                if (ParEdit.EditSystem == ParEdit.EditType.Adsl2p)
                {
                    AutoTestData.AutomaticSetup.SystemnameNr = 6;
                    AutoTestData.AutomaticSetup.AutoMeasType = 28;
                    AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.ADSL2PLUSSTR);
                    AutoTestData.AutomaticSetup.vmmode = 6;
                    AutoTestData.AutomaticSetup.adluNum = 0;
                    AutoTestData.AutomaticSetup.adluVal = 32;
                }

                // -32768 marks a value as not set: the page builders skip drawing it, the edit
                // dialogs open without a preset value, and sysparcheck keeps save disabled while
                // any required system value still holds it.
                AutoTestData.AutomaticSetup.RateUpVal = -32768;
                AutoTestData.AutomaticSetup.RateDownVal = -32768;
                AutoTestData.t.maxtxpowerup = -32768;
                AutoTestData.t.maxtxpowerdown = -32768;
                AutoTestData.t.maxbitloadup = -32768;
                AutoTestData.t.maxbitloaddown = -32768;
                AutoTestData.t.codinggainup = -32768;
                AutoTestData.t.codinggaindown = -32768;
                AutoTestData.t.noisemarginus0 = -32768;
                AutoTestData.t.noisemarginds1 = -32768;
                AutoTestData.t.noisemarginus1 = -32768;
                AutoTestData.t.noisemarginus2 = -32768;
                AutoTestData.t.noisemarginds2 = -32768;
                AutoTestData.t.noisemarginds3 = -32768;
                AutoTestData.AutomaticSetup.noisemargintype = 1;
                AutoTestData.t.noisemarginus0def = -32768;
                AutoTestData.t.noisemarginus1def = -32768;
                AutoTestData.t.noisemarginus2def = -32768;
                AutoTestData.t.noisemarginds1def = -32768;
                AutoTestData.t.noisemarginds2def = -32768;
                AutoTestData.t.noisemarginds3def = -32768;
                // N_Edit multiplies the carrier index by subchannelspacing when it redraws the kHz
                // column, so 1 keeps that figure equal to N times 4.3125, the same as cableparview
                // draws.
                AutoTestData.t.subchannelspacing = 1;

                // Clears all 8 rows of the 12 cable points: row 0 is the carrier index N, and rows
                // 1 to 7 are the limits cableparview draws in order: loss maximum, impedance
                // minimum and maximum, and the LCL, reflection, NEXT and FEXT minimums.
                for (int n = 0; n < 12; n++)
                {
                    AutoTestData.t.freqresplim[0, n] = -32768;
                    AutoTestData.t.freqresplim[1, n] = -32768;
                    AutoTestData.t.freqresplim[2, n] = -32768;
                    AutoTestData.t.freqresplim[3, n] = -32768;
                    AutoTestData.t.freqresplim[4, n] = -32768;
                    AutoTestData.t.freqresplim[5, n] = -32768;
                    AutoTestData.t.freqresplim[6, n] = -32768;
                    AutoTestData.t.freqresplim[7, n] = -32768;
                }
                // DPBO starts off, so moreparview keeps the ESEL and MUS boxes hidden until DPBO
                // is switched on.
                AutoTestData.AutomaticSetup.dpbob = false;
                AutoTestData.AutomaticSetup.eselvar = 0;
                AutoTestData.AutomaticSetup.musvar = -112;
                AutoTestData.AutomaticSetup.upbob = false;
                AutoTestData.AutomaticSetup.vectvar = 0;
                // Clears rows 0 to 4 of the upstream PSD table and rows 0 to 3 of the downstream
                // one, 12 points each; the PSD pages draw row 0 as the carrier index and row 1 as
                // the level.
                for (int i = 0; i <= 4; i++)
                {
                    for (int n = 0; n < 12; n++)
                    {
                        AutoTestData.t.uptxpsd[i, n] = -32768;
                    }
                }
                for (int i = 0; i <= 3; i++)
                {
                    for (int n = 0; n < 12; n++)
                    {
                        AutoTestData.t.downtxpsd[i, n] = -32768;
                    }
                }
            }

            // Both modes end on the system page, which also creates ParEdit.picturebox, the box
            // the click dispatchers refresh.
            syspar();
        }

        // ------------------------------------------------------------------
        // Exit keypress
        protected override void esc_Click(object sender, EventArgs e)
        {
            // The save query appears only while the save button is enabled; with save disabled,
            // unsaved edits are dropped without asking.
            if (saveButton.Enabled)
            {
                if (ParEdit.NotSaved)
                {
                    if (ParEdit.NotSavedQuery())
                    {
                        // Saves through the base form's save handler, with no sender or event
                        // arguments.
                        save_Click(null, null);
                    }
                }
            }

            // Both timers are disposed before closing so that no tick can run against a closed
            // form; setting DialogResult on a modal form closes it.
            ClickTimer.Dispose();
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
            return;
        }

        // ------------------------------------------------------------------
        private void ClickTimer_Tick(object sender, EventArgs e)
        {
            // The timer stops itself while a click is handled. The edit methods open modal
            // dialogs, and the message loop of a modal dialog would otherwise keep delivering
            // ticks and re-enter this handler in the middle of an edit. It is restarted at the
            // end.
            ClickTimer.Enabled = false;

            // mouse click
            if (ParEdit.ClickExist)
            {
                // The picture box name tells which page is showing: cp is the cable page, sp the
                // system page, mo the more page, up and dn the two PSD pages. Each branch first
                // resolves the click in that page's table, then dispatches on the item code.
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

                if (ParEdit.picturebox != null && ParEdit.picturebox.Name == "mo")
                {
                    SearchName_More();
                    Feldolg_More();
                }

                if (ParEdit.picturebox != null && ParEdit.picturebox.Name == "up")
                {
                    SearchName_Up();
                    Feldolg_Up();
                }

                if (ParEdit.picturebox != null && ParEdit.picturebox.Name == "dn")
                {
                    SearchName_Dn();
                    Feldolg_Dn();
                }
                // The flag is cleared after handling, so each recorded click is processed at most
                // once.
                ParEdit.ClickExist = false;
            }

            // picturebox1 and picturebox2 exist only on the more page and have their own flags and
            // boxes, so ESEL and MUS clicks are handled apart from clicks on the main picture.
            if (ParEdit.ClickExist1)
            {
                if (ParEdit.picturebox1 != null && ParEdit.picturebox1.Name == "mo1")
                {
                    SearchName_More1();
                    Feldolg_More1();
                }
                ParEdit.ClickExist1 = false;
            }

            if (ParEdit.ClickExist2)
            {
                if (ParEdit.picturebox2 != null && ParEdit.picturebox2.Name == "mo2")
                {
                    SearchName_More2();
                    Feldolg_More2();
                }
                ParEdit.ClickExist2 = false;
            }

            ClickTimer.Enabled = true;
        }
        
        // ------------------------------------------------------------------
        private void SearchName_Cable()
        {
            // Each SearchName_ helper hands one page's AdslData field table to ParEdit.SearchName;
            // the Feldolg_ method called right after it reads ParEdit.ClickedItem and the field
            // coordinates.
            ParEdit.SearchName(AdslData.adsl_cable_struct);
        }

        // ------------------------------------------------------------------
        private void SearchName_Syspar()
        {
            ParEdit.SearchName(AdslData.adsl_syspar_struct);
        }

        // ------------------------------------------------------------------
        private void SearchName_More()
        {
            ParEdit.SearchName(AdslData.adsl_more_struct);
        }

        // ------------------------------------------------------------------
        private void SearchName_More1()
        {
            ParEdit.SearchName(AdslData.adsl_more1_struct);
        }

        // ------------------------------------------------------------------
        private void SearchName_More2()
        {
            ParEdit.SearchName(AdslData.adsl_more2_struct);
        }

        // ------------------------------------------------------------------
        private void SearchName_Up()
        {
            ParEdit.SearchName(AdslData.adsl_psdup_struct);
        }

        // ------------------------------------------------------------------
        private void SearchName_Dn()
        {
            ParEdit.SearchName(AdslData.adsl_psddn_struct);
        }

        // ------------------------------------------------------------------
        private void Feldolg_Cable()
        {
            // ClickedItem carries the column in its high nibble and the row in its low nibble. For
            // example, 0x23 gives w1 0x20, the loss-maximum column, and w2 3, the fourth of the 12
            // rows.
            int w1 = ParEdit.ClickedItem & 0xF0,
                w2 = ParEdit.ClickedItem & 0xF;

            // Only the N column draws a second value, the kHz figure at x 96 on the same row;
            // Fr_YPos starts equal to YPos so getmaxindex can move both up together.
            if (w1 == 0x10)
            {
                ParEdit.Fr_XPos = 96;
                ParEdit.Fr_YPos = ParEdit.YPos;
            }

            switch (w1)
            {
                case 0x10:
                    N_Edit(w2);
                    break;

                case 0x20:
                    LOSS_MAX_Edit(w2);
                    break;

                case 0x30:
                    IMP_MIN_Edit(w2);
                    break;

                case 0x40:
                    IMP_MAX_Edit(w2);
                    break;

                case 0x50:
                    LCL_MIN_Edit(w2);
                    break;

                case 0x60:
                    REFL_MIN_Edit(w2);
                    break;

                case 0x70:
                    NEXT_MIN_Edit(w2);
                    break;

                case 0x80:
                    FEXT_MIN_Edit(w2);
                    break;

                case 0x90:
                    IMPEDANCE_Edit();
                    break;

                // Unknown column codes return before the refresh, so nothing is repainted.
                default:
                    return;
            }
            // Refresh repaints the picture box so that text just drawn into its bitmap becomes
            // visible.
            ParEdit.picturebox.Refresh();
        }

        // ------------------------------------------------------------------
        private void Feldolg_Syspar()
        {
            // The masks 240 and 15 split the item code in the same way as 0xF0 and 0xF. In each
            // handler w2 0 is the upstream value and any other row the downstream one. There is no
            // default, so every click on this page repaints.
            int w1 = ParEdit.ClickedItem & 240;
            int w2 = ParEdit.ClickedItem & 15;

            switch (w1)
            {
                case 0x10:
                    RATES_Edit(w2);
                    break;

                case 0x20:
                    POWER_Edit(w2);
                    break;

                case 0x30:
                    BITLOAD_Edit(w2);
                    break;

                case 0x40:
                    CODING_Edit(w2);
                    break;

                case 0x50:
                    MARGIN_Edit(w2);
                    break;
            }
            ParEdit.picturebox.Refresh();
        }

        // ------------------------------------------------------------------
        private void Feldolg_More()
        {
            // Each more box holds one field: DPBO here (0x60), ESEL on picturebox1 (0x70) and MUS
            // on picturebox2 (0x80). Other codes are ignored and nothing is refreshed.
            int w1 = ParEdit.ClickedItem & 240;

            if (w1 == 0x60)
            {
                DPBO_Edit();
                ParEdit.picturebox.Refresh();
            }
        }

        // ------------------------------------------------------------------
        private void Feldolg_More1()
        {
            int w1 = ParEdit.ClickedItem & 240;

            if (w1 == 0x70)
            {
                ESEL_Edit();
                // ESEL_Edit draws into bitmap1, so picturebox1 is the box to repaint.
                ParEdit.picturebox1.Refresh();
            }
        }

        // ------------------------------------------------------------------
        private void Feldolg_More2()
        {
            int w1 = ParEdit.ClickedItem & 240;

            if (w1 == 0x80)
            {
                MUS_Edit();
                // MUS_Edit draws into bitmap2, the image of picturebox2.
                ParEdit.picturebox2.Refresh();
            }
        }

        // ------------------------------------------------------------------
        private void Feldolg_Up()
        {
            // Same split as the cable page; on the PSD pages the kHz column sits at x 108.
            int w1 = ParEdit.ClickedItem & 0xF0;
            int w2 = ParEdit.ClickedItem & 0xF;

            if (w1 == 0x10)
            {
                ParEdit.Fr_XPos = 108;
                ParEdit.Fr_YPos = ParEdit.YPos;
            }

            switch (w1)
            {
                case 0x10:
                    N_UP_Edit(w2);
                    break;

                case 0x20:
                    PSD_UP_Edit(w2);
                    break;

                default:
                    return;
            }
            // Column codes other than 0x10 and 0x20 return before this refresh.
            ParEdit.picturebox.Refresh();
        }

        // ------------------------------------------------------------------
        private void Feldolg_Dn()
        {
            // Downstream counterpart of Feldolg_Up, with the same column codes and kHz position.
            int w1 = ParEdit.ClickedItem & 0xF0;
            int w2 = ParEdit.ClickedItem & 0xF;

            if (w1 == 0x10)
            {
                ParEdit.Fr_XPos = 108;
                ParEdit.Fr_YPos = ParEdit.YPos;
            }

            switch (w1)
            {
                case 0x10:
                    N_DN_Edit(w2);
                    break;

                case 0x20:
                    PSD_DN_Edit(w2);
                    break;

                default:
                    return;
            }
            ParEdit.picturebox.Refresh();
        }

        //------------------------------------------------------------------
        // Save test
        //------------------------------------------------------------------
        protected override bool SaveSetupBin(string dir, string filename)
        {
            // measid switches to 111, and AutomaticTest.t2t0copy and RefreshMSetup run before
            // either file write.
            @var.measid = 111;
            AutomaticTest.t2t0copy();
            RefreshMSetup();

            // OffDisable is held at 1 for the whole save and set back to 0 on every return path,
            // including both failures.
            BVar.OffDisable = 1;
            // SaveCommon returning 0 counts as failure: the method returns false and NotSaved
            // keeps its value, so leaving the form asks again.
            if (SaveCommon("\\Setup", filename, false) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }

            // Systemname is replaced by the file name without folder or extension, so 'line1.bin'
            // becomes 'line1'; the setup struct is then written under \Setup with the same
            // filename.
            AutoTestData.AutomaticSetup.Systemname = Path.GetFileNameWithoutExtension(filename);

            if (FileIO.WriteStructToFile(AutoTestData.AutomaticSetup,
               "\\Setup", filename, 1) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }

            BVar.OffDisable = 0;
            // NotSaved is cleared only after both writes succeed, which stops esc_Click from
            // offering to save again.
            ParEdit.NotSaved = false;
            return true;
        }

        // ------------------------------------------------------------------
        private void fb2_Click(object sender, EventArgs e)
        {
            // Each function key clears the current page with ParEdit.cls and builds another one;
            // fb2 opens the more page, which syspar enables only for Adsl2p.
            ParEdit.cls();
            morepar();
        }

        // ------------------------------------------------------------------
        private void fb3_Click(object sender, EventArgs e)
        {
            ParEdit.cls();
            syspar();
        }

        // ------------------------------------------------------------------
        private void fb4_Click(object sender, EventArgs e)
        {
            ParEdit.cls();
            cablepar();
        }

        // ------------------------------------------------------------------
        private void fb5_Click(object sender, EventArgs e)
        {
            ParEdit.cls();
            psduppar();
        }

        // ------------------------------------------------------------------
        private void fb6_Click(object sender, EventArgs e)
        {
            ParEdit.cls();
            psddnpar();
        }

        // ------------------------------------------------------------------
        // Syspar  Funkciogombok
        // ------------------------------------------------------------------
        private bool sysparcheck()
        {
            // Returns true only when all ten required system values are set: both rates, both
            // powers, both bit loads, both coding gains, and the noisemarginus0 and noisemarginds1
            // margins. Every call also resets the other four margins to -32768 and rewrites all
            // six def fields, even when the check fails.
            bool allgood = true;

            if (AutoTestData.AutomaticSetup.RateUpVal == -32768)
            {
                allgood = false;
            }
            if (AutoTestData.AutomaticSetup.RateDownVal == -32768)
            {
                allgood = false;
            }
            if (AutoTestData.t.maxtxpowerup == -32768)
            {
                allgood = false;
            }
            if (AutoTestData.t.maxtxpowerdown == -32768)
            {
                allgood = false;
            }
            if (AutoTestData.t.maxbitloadup == -32768)
            {
                allgood = false;
            }
            if (AutoTestData.t.maxbitloaddown == -32768)
            {
                allgood = false;
            }
            if (AutoTestData.t.codinggainup == -32768)
            {
                allgood = false;
            }
            if (AutoTestData.t.codinggaindown == -32768)
            {
                allgood = false;
            }
            if (AutoTestData.t.noisemarginus0 == -32768)
            {
                allgood = false;
            }
            if (AutoTestData.t.noisemarginds1 == -32768)
            {
                allgood = false;
            }
            // These four margins have no editor on this form, so each check forces them to unset.
            AutoTestData.t.noisemarginus1 = -32768;
            AutoTestData.t.noisemarginus2 = -32768;
            AutoTestData.t.noisemarginds2 = -32768;
            AutoTestData.t.noisemarginds3 = -32768;

            // The def fields take the current margins: noisemarginus0def and noisemarginds1def
            // carry the edited values, and the other four carry -32768.
            AutoTestData.t.noisemarginus0def = AutoTestData.t.noisemarginus0;
            AutoTestData.t.noisemarginus1def = AutoTestData.t.noisemarginus1;
            AutoTestData.t.noisemarginus2def = AutoTestData.t.noisemarginus2;
            AutoTestData.t.noisemarginds1def = AutoTestData.t.noisemarginds1;
            AutoTestData.t.noisemarginds2def = AutoTestData.t.noisemarginds2;
            AutoTestData.t.noisemarginds3def = AutoTestData.t.noisemarginds3;

            return allgood;
        }

        // ------------------------------------------------------------------
        private void savecheck()
        {
            // Save is enabled first and disabled if any check fails: all system values set, and at
            // least two adjacent level entries set in both the upstream and the downstream PSD
            // table. The || chain stops at the first failure, so sysparcheck and its side effects
            // always run but the PSD checks may not.
            saveButton.Enabled = true;
            if (!sysparcheck() || !us0ok() || !ds1ok())
            {
                saveButton.Enabled = false;
            }
        }

        // ------------------------------------------------------------------
        private void syspar()
        {
           
            // Builds the system page: a new box named sp at 140,100 whose MouseDown goes to
            // ParEdit.picture_MouseDown. All text below is drawn into ParEdit.bitmap, the image of
            // that box.
            ParEdit.picturebox = CreatePicFromFile("sp", @"paredit\syspar_a.bmp", 140, 100);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += ParEdit.picture_MouseDown;
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;

            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.UPSTR), 252, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DOWNSTR), 324, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MINIMUMRATESTR), 4, 22, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KBITPROSECSTR), 396, 22, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MAXPOWERSTR), 4, 45, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBMSTR), 396, 45, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MAXBITLOADSTR), 4, 68, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NSTR), 396, 68, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.CODINGGAINSTR), 4, 91, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 396, 91, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NOISEMARGINSTR), 4, 114, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 396, 114, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SPACINGSTR), 4, 160, 0, Const.KISZEL_COLORWHITE);
            // The spacing is drawn as fixed grey text, not read from the setup; it is the same
            // 4.3125 factor that the kHz columns multiply by.
            WriteTxtToBmp(null, ref ParEdit.bitmap, "4.3125", 324, 160, 1, Const.LGRAYLINECOLOR);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 396, 160, 1, Const.KISZEL_COLORWHITE);
            // Only Adsl2p gets the More key; for the other types fb2 is disabled and left blank.
            if (ParEdit.EditSystem == ParEdit.EditType.Adsl2p)
            {
                fb2.Enabled = true;
            }
            else
            {
                fb2.Enabled = false;
            }
            // fb3 is this page's own key, so it is disabled and blank while the page is shown.
            fb3.Enabled = false;
            fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = true;
            if (ParEdit.EditSystem == ParEdit.EditType.Adsl2p)
            {
                fb2.Text = txt.GetText(txt.MORESTR);
            }
            else
            {
                fb2.Text = "";
            }
            fb3.Text = "";
            fb4.Text = txt.GetText(txt.CABLESTR);
            fb5.Text = txt.GetText(txt.PSDUPSTR);
            fb6.Text = txt.GetText(txt.PSDDNSTR);
            HeadMenu.Text = txt.GetText(txt.SYSPARAMETERSSTR);

            // Each stored value is drawn only when set. The GetPosition call with the field's
            // AdslData entry must come first, because the write that follows uses ParEdit.XPos and
            // ParEdit.YPos.
            if (AutoTestData.AutomaticSetup.RateUpVal != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_syspar_struct, AdslData.RATES[0]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateUpVal.ToString(),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }

            if (AutoTestData.AutomaticSetup.RateDownVal != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_syspar_struct, AdslData.RATES[1]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateDownVal.ToString(),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }

            if (AutoTestData.t.maxtxpowerup != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_syspar_struct, AdslData.POWER[0]);
                // Powers, coding gains and the dB limits are stored in hundredths and drawn with
                // one decimal: -6000 is drawn as -60.0.
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.maxtxpowerup / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }

            if (AutoTestData.t.maxtxpowerdown != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_syspar_struct, AdslData.POWER[1]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.maxtxpowerdown / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }

            // Bit loads are stored unscaled and drawn as whole numbers.
            if (AutoTestData.t.maxbitloadup != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_syspar_struct, AdslData.BITLOAD[0]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloadup.ToString(),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }

            if (AutoTestData.t.maxbitloaddown != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_syspar_struct, AdslData.BITLOAD[1]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloaddown.ToString(),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }

            if (AutoTestData.t.codinggainup != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_syspar_struct, AdslData.CODING[0]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.codinggainup / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }

            if (AutoTestData.t.codinggaindown != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_syspar_struct, AdslData.CODING[1]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.codinggaindown / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }

            if (AutoTestData.t.noisemarginus0 != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_syspar_struct, AdslData.MARGIN[0]);
                // Noise margins are stored in hundredths and drawn with two decimals, so 650
                // becomes 6.50.
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.noisemarginus0 / 100.0F).ToString("0.00"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }

            if (AutoTestData.t.noisemarginds1 != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_syspar_struct, AdslData.MARGIN[1]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.noisemarginds1 / 100.0F).ToString("0.00"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        // More Funkciogombok
        // ------------------------------------------------------------------
        private void moreparview()
        {
            // Draws the DPBO state and sets which sub-boxes show: picturebox1 (ESEL) only while
            // DPBO is on, and picturebox2 (MUS) only while DPBO is on, eselvar is non-zero and
            // neither eselvar nor musvar is -32768.
            ParEdit.GetPosition(AdslData.adsl_more_struct, AdslData.DPBO);
            if (AutoTestData.AutomaticSetup.dpbob)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.ON_STR),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            else
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.OFF_STR),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.picturebox1.Visible = false;
                ParEdit.picturebox2.Visible = false;
            }

            // The picturebox2 visibility set in this block never lasts, because the block after it
            // always sets picturebox2 again.
            if (AutoTestData.AutomaticSetup.dpbob)
            {
                ParEdit.picturebox1.Visible = true;
                ParEdit.GetPosition(AdslData.adsl_more1_struct, AdslData.ESEL);
                WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.eselvar.ToString("0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                if (AutoTestData.AutomaticSetup.eselvar != 0)
                {
                    ParEdit.picturebox2.Visible = true;
                }
                else
                {
                    ParEdit.picturebox2.Visible = false;
                }
            }
            else
            {
                ParEdit.picturebox1.Visible = false;
                ParEdit.picturebox2.Visible = false;
            }

            // Example: DPBO on with eselvar 0 leaves picturebox1 showing 0 and picturebox2 hidden;
            // with eselvar 10 and musvar -112, both boxes show and MUS is drawn into bitmap2.
            if (AutoTestData.AutomaticSetup.dpbob &&
                AutoTestData.AutomaticSetup.eselvar != -32768 &&
                AutoTestData.AutomaticSetup.eselvar != 0 &&
                AutoTestData.AutomaticSetup.musvar != -32768)
            {
                ParEdit.picturebox2.Visible = true;
                ParEdit.GetPosition(AdslData.adsl_more2_struct, AdslData.MUS);
                WriteTxtToBmp(null, ref ParEdit.bitmap2, AutoTestData.AutomaticSetup.musvar.ToString("0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            else
            {
                ParEdit.picturebox2.Visible = false;
            }
        }

        // ------------------------------------------------------------------
        private void morepar()
        {
            // Builds the more page from three boxes stacked at y 100, 125 and 150, named mo, mo1
            // and mo2 so that ClickTimer_Tick can tell them apart. mo2 reuses the more1 bitmap
            // file with MUS labels, and each box has its own MouseDown handler and its own ParEdit
            // bitmap field.
            ParEdit.picturebox = CreatePicFromFile("mo", @"paredit\more_av.bmp", 140, 100);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += ParEdit.picture_MouseDown;
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DPBOSTR), 4, -1, 0, Const.KISZEL_COLORWHITE);

            ParEdit.picturebox1 = CreatePicFromFile("mo1", @"paredit\more1_av.bmp", 140, 125);
            ParEdit.picturebox1.Visible = true;
            ParEdit.picturebox1.MouseDown += ParEdit.picture1_MouseDown;
            ParEdit.bitmap1 = (Bitmap)ParEdit.picturebox1.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap1, txt.GetText(txt.ESELSTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap1, txt.GetText(txt.DBSTR), 396, -1, 1, Const.KISZEL_COLORWHITE);
            // The sub-boxes are hidden once their labels are drawn; moreparview shows them again
            // only when DPBO and ESEL allow it.
            ParEdit.picturebox1.Visible = false;

            ParEdit.picturebox2 = CreatePicFromFile("mo2", @"paredit\more1_av.bmp", 140, 150);
            ParEdit.picturebox2.Visible = true;
            ParEdit.picturebox2.MouseDown += ParEdit.picture2_MouseDown;
            ParEdit.bitmap2 = (Bitmap)ParEdit.picturebox2.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap2, txt.GetText(txt.MUSSTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap2, txt.GetText(txt.DBMPERHZSTR), 396, -1, 1, Const.KISZEL_COLORWHITE);
            ParEdit.picturebox2.Visible = false;

            // On this page fb2 is the current key, so it is disabled and fb3 becomes the way back
            // to the system page.
            fb2.Enabled = false;
            fb3.Enabled = true;
            fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = true;
            fb2.Text = "";
            fb3.Text = txt.GetText(txt.SYSTEMSTR);
            fb4.Text = txt.GetText(txt.CABLESTR);
            fb5.Text = txt.GetText(txt.PSDUPSTR);
            fb6.Text = txt.GetText(txt.PSDDNSTR);
            HeadMenu.Text = txt.GetText(txt.MORESTR);

            ParEdit.picturebox1.Visible = false;
            ParEdit.picturebox2.Visible = false;
            // Values are drawn only after all three boxes and their bitmaps exist, because
            // moreparview writes into bitmap1 and bitmap2.
            moreparview();
        }

        // ------------------------------------------------------------------
        private void cableparview()
        {
            // Redraws the stored cable points, skipping unset entries. Rows are 23 pixels apart
            // starting at y 81, so row 11 lands at 81 + 11 * 23 = 334. The N and kHz columns use
            // fixed coordinates, and the limit columns use their AdslData positions.
            string thestr;

            for (int n = 0; n < 12; n++)
            {
                if (AutoTestData.t.freqresplim[0, n] != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0, n].ToString(),
                       30, 81 + (n * 23), 1, Const.KISZEL_COLORWHITE);
                    // The kHz figure is N * 4.3125 rounded by adding 0.5 and truncating: N 32
                    // gives 138.0 + 0.5, drawn as 138, and N 7 gives 30.1875 + 0.5, drawn as 30.
                    int adr = (int)((AutoTestData.t.freqresplim[0, n] * 4.3125) + 0.5);
                    thestr = adr.ToString();
                    WriteTxtToBmp(null, ref ParEdit.bitmap, thestr,
                       96, 81 + (n * 23), 1, Const.KISZEL_COLORWHITE);
                }

                if (AutoTestData.t.freqresplim[1, n] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.LOSS_MAX[n]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.freqresplim[1, n]) / 100.0F).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }

                if (AutoTestData.t.freqresplim[2, n] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.IMP_MIN[n]);
                    // Impedance limits are stored in tenths of an ohm; integer division drops the
                    // fraction, so 1234 is drawn as 123.
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.freqresplim[2, n]) / 10).ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }

                if (AutoTestData.t.freqresplim[3, n] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.IMP_MAX[n]);
                    // The maximum impedance is rounded instead: (1235 + 5) / 10.0 = 124.0, drawn
                    // as 124, where plain division would give 123.
                    WriteTxtToBmp(null, ref ParEdit.bitmap,
                       ((int)((AutoTestData.t.freqresplim[3, n] + 5) / 10.0F)).ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }

                if (AutoTestData.t.freqresplim[4, n] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.LCL_MIN[n]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.freqresplim[4, n] / 100.0F).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }

                if (AutoTestData.t.freqresplim[5, n] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.REFL_MIN[n]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.freqresplim[5, n] / 100.0F).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }

                if (AutoTestData.t.freqresplim[6, n] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.NEXT_MIN[n]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.freqresplim[6, n] / 100.0F).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }

                if (AutoTestData.t.freqresplim[7, n] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.FEXT_MIN[n]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.freqresplim[7, n] / 100.0F).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }

            // The reference impedance is drawn as stored, at a fixed spot below the table between
            // the labels cablepar places at y 368.
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(),
                384, 368, 1, Const.KISZEL_COLORWHITE);
        }

        // ------------------------------------------------------------------
        private void cablepar()
        {
            // Builds the cable page as box cp at 15,44, labels each column with its name, unit and
            // min or max, and then draws the stored values.
            ParEdit.picturebox = CreatePicFromFile("cp", @"paredit\cablepar_av.bmp", 15, 44);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += ParEdit.picture_MouseDown;
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NSTR), 30, 23, 1, Const.KISZEL_COLORWHITE);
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

            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.IMPEDANCESTR), 276, 368, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.OHMSTR), 456, 368, 1, Const.KISZEL_COLORWHITE);

            fb2.Enabled = false;
            fb3.Enabled = true;
            fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = true;
            fb2.Text = "";
            fb3.Text = txt.GetText(txt.SYSTEMSTR);
            fb4.Text = "";
            fb5.Text = txt.GetText(txt.PSDUPSTR);
            fb6.Text = txt.GetText(txt.PSDDNSTR);
            HeadMenu.Text = txt.GetText(txt.CABLEPARAMETERSTR);

            cableparview();
        }

        // ------------------------------------------------------------------
        private void psduppar()
        {
            // Builds the upstream PSD page as box up; psddnpar builds the same layout from the
            // same bitmap as box dn, and that name alone decides which table a click edits.
            ParEdit.picturebox = CreatePicFromFile("up", @"paredit\psd_up_dn_a.bmp", 290, 50);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += ParEdit.picture_MouseDown;
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;

            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.FREQENCYSTR), 71, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.PSDSTR), 180, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NSTR), 35, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 108, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBMPERHZSTR), 180, 23, 1, Const.KISZEL_COLORWHITE);

            fb2.Enabled = false;
            fb3.Enabled = true;
            fb4.Enabled = true;
            fb5.Enabled = false;
            fb6.Enabled = true;
            fb2.Text = "";
            fb3.Text = txt.GetText(txt.SYSTEMSTR);
            fb4.Text = txt.GetText(txt.CABLESTR);
            fb5.Text = "";
            fb6.Text = txt.GetText(txt.PSDDNSTR);
            HeadMenu.Text = txt.GetText(txt.UPSTREAMTXPSDSTR);

            for (int i = 0; i < 12; i++)
            {
                if (AutoTestData.t.uptxpsd[0, i] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_psdup_struct, AdslData.NUP[i]);
                    // Fr_XPos is set to the kHz column at x 108 before the second write, which
                    // uses it.
                    ParEdit.Fr_XPos = 108;
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.uptxpsd[0, i].ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    // Same rounding as the cable page: N 64 gives 276.0 + 0.5, drawn as 276.
                    int adr = (int)((AutoTestData.t.uptxpsd[0, i] * 4.3125) + 0.5);
                    tmpstr = adr.ToString();
                    WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos,
                       ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }

                if (AutoTestData.t.uptxpsd[1, i] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_psdup_struct, AdslData.PSDUP[i]);
                    // Levels are stored in hundredths and drawn with one decimal: -4000 becomes
                    // -40.0.
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.uptxpsd[1, i] / 100.0F).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
        }

        // ------------------------------------------------------------------
        private void psddnpar()
        {
            // Mirrors psduppar for downTXPSD, with box name dn so that ClickTimer_Tick routes its
            // clicks to the downstream editors.
            ParEdit.picturebox = CreatePicFromFile("dn", @"paredit\psd_up_dn_a.bmp", 290, 50);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += ParEdit.picture_MouseDown;
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;

            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.FREQENCYSTR), 71, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.PSDSTR), 180, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NSTR), 35, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 108, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBMPERHZSTR), 180, 23, 1, Const.KISZEL_COLORWHITE);

            fb2.Enabled = false;
            fb3.Enabled = true;
            fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = false;
            fb2.Text = "";
            fb3.Text = txt.GetText(txt.SYSTEMSTR);
            fb4.Text = txt.GetText(txt.CABLESTR);
            fb5.Text = txt.GetText(txt.PSDUPSTR);
            fb6.Text = "";
            HeadMenu.Text = txt.GetText(txt.DOWNSTREAMTXPSDSTR);

            for (int i = 0; i < 12; i++)
            {
                if (AutoTestData.t.downtxpsd[0, i] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_psddn_struct, AdslData.NDN[i]);
                    ParEdit.Fr_XPos = 108;
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.downtxpsd[0, i].ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    int adr = (int)((AutoTestData.t.downtxpsd[0, i] * 4.3125) + 0.5);
                    tmpstr = adr.ToString();
                    WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos,
                       ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }

                if (AutoTestData.t.downtxpsd[1, i] != -32768)
                {
                    ParEdit.GetPosition(AdslData.adsl_psddn_struct, AdslData.PSDDN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.downtxpsd[1, i] / 100.0F).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
        }

        // ------------------------------------------------------------------
        // Cable parameters
        // ------------------------------------------------------------------
        private int getmaxindex(int index)
        {
            // Moves a click on an empty N row back to the first row after the last filled one,
            // raising YPos and Fr_YPos 23 pixels per skipped row. Example: rows 0 to 2 filled and
            // a click on row 7 finds rows 6, 5, 4 and 3 empty, returns 3 and moves both positions
            // up 92 pixels. A row whose predecessor is set, and row 0, come back unchanged.
            while (index > 0)
            {
                if (AutoTestData.t.freqresplim[0, index - 1] == -32768)
                {
                    index--;
                    ParEdit.Fr_YPos -= 23;
                    ParEdit.YPos -= 23;
                }
                else
                {
                    return index;
                }
            }
            return index;
        }

        // ------------------------------------------------------------------
        private void N_Edit(int index)
        {
            // A click on an empty row edits the first free row, so the N column fills from the top
            // without gaps.
            index = getmaxindex(index);

            ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.N[index]);
            // Old text is erased by drawing it again in the background colour before the dialog
            // opens, and the result is drawn in white afterwards. Every edit method keeps this
            // erase, edit, redraw order; without the erase, the old digits would stay under the
            // new ones.
            if (AutoTestData.t.freqresplim[0, index] > 0)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0, index].ToString(),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                int adr = (int)((AutoTestData.t.freqresplim[0, index] * 4.3125) + 0.5);
                tmpstr = adr.ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            // The type-based lower limit set here is replaced below in every case by the row-based
            // one; only the upper limit depends on the type: 511 for Adsl2p, 255 otherwise.
            int mini;
            if (ParEdit.EditSystem == ParEdit.EditType.Adsl)
            {
                mini = 6;
            }
            else
            {
                mini = 1;
            }

            int maxi;
            if (ParEdit.EditSystem == ParEdit.EditType.Adsl2p)
            {
                maxi = 511;
            }
            else
            {
                maxi = 255;
            }

            // N must rise strictly down the rows: the minimum is one above the previous row's N,
            // or 1 on row 0, and if the next row is set the maximum is one below it. Example: a
            // row between N 30 and N 60 accepts 31 to 59.
            if (index == 0)
            {
                mini = 1;
            }
            else
            {
                mini = AutoTestData.t.freqresplim[0, index - 1] + 1;
            }

            // When the previous row already holds 511 there is no higher N left, so no dialog
            // opens and nothing is redrawn.
            if (mini > 511)
            {
                return;
            }

            if (index < 11 && AutoTestData.t.freqresplim[0, index + 1] > 0)
            {
                maxi = AutoTestData.t.freqresplim[0, index + 1] - 1;
            }

            SimpleInput frm = new SimpleInput(txt.GetText(txt.FREQENCYSTR), txt.GetText(txt.NSTR),
               null, true, false, mini, maxi, 0, -32768);
            // This local hides the SIres field. Only OK stores the result; after a cancel the row
            // keeps its old value, which is still redrawn below.
            DialogResult SIres = frm.ShowDialog();
            frm = null;

            if (SIres == DialogResult.OK)
            {
                AutoTestData.t.freqresplim[0, index] = (short)@var.SimpleInputInt;
            }

            if (AutoTestData.t.freqresplim[0, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0, index].ToString(),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                // This redraw multiplies by subchannelspacing, which FormInit sets to 1 for new
                // setups, and writes at Fr_YPos, the row getmaxindex moved to.
                int adr = (int)((AutoTestData.t.freqresplim[0, index] * 4.3125 * AutoTestData.t.subchannelspacing) + 0.5);
                tmpstr = adr.ToString();


                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.Fr_XPos, ParEdit.Fr_YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        private void LOSS_MAX_Edit(int index)
        {
            // Row 0 of each limit column cannot be edited, and a click there returns before
            // anything is erased.
            if (index == 0)
            {
                return;
            }

            index = getmaxindex(index);

            ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.LOSS_MAX[index]);
            if (AutoTestData.t.freqresplim[1, index] != -32768)
            {
                tmpstr = ((AutoTestData.t.freqresplim[1, index]) / 100.0F).ToString("0.0");
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            // With a stored limit the dialog gets it in tenths of a dB (1250 hundredths gives 125)
            // and the fifth argument is true; without one that argument is false and nothing is
            // preset. On OK a returned -32768 clears the limit, and any other value is scaled
            // back: 130 becomes 1300, drawn as 13.0.
            if (AutoTestData.t.freqresplim[1, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[1, index] / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.DBSTR),
                    true, true, 0, 900, 1, -32768);
                    // This method keeps its result in a local res, so the SIres field is not
                    // touched.
                    DialogResult res = frm.ShowDialog();
                    if (res == DialogResult.OK)
                    {
                        if (@var.SimpleInputInt == -32768)
                        {
                            AutoTestData.t.freqresplim[1, index] = -32768;
                        }
                        else
                        {
                            AutoTestData.t.freqresplim[1, index] = (short)(@var.SimpleInputInt * 10);
                        }
                    }
                frm = null;
            }
            else
            {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.DBSTR), 
                        true, false, 0, 900, 1, -32768);
                    DialogResult res = frm.ShowDialog();
                    if (res == DialogResult.OK)
                    {
                        if (@var.SimpleInputInt == -32768)
                        {
                            AutoTestData.t.freqresplim[1, index] = -32768;
                        }
                        else
                        {
                            AutoTestData.t.freqresplim[1, index] = (short)(@var.SimpleInputInt * 10);
                        }
                    }
                    frm = null;
            }

            // An unset limit stays erased, so the cell is left blank.
            if (AutoTestData.t.freqresplim[1, index] != -32768)
            {
                tmpstr = ((AutoTestData.t.freqresplim[1, index]) / 100.0F).ToString("0.0");
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        private void IMP_MIN_Edit(int index)
        {
            // Same flow as LOSS_MAX_Edit for the minimum impedance, range 0 to 3000 ohms with no
            // decimals; storage is in tenths, so 3000 becomes 30000, still inside the short range.
            if (index == 0)
            {
                return;
            }

            index = getmaxindex(index);

            ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.IMP_MIN[index]);
            if (AutoTestData.t.freqresplim[2, index] != -32768)
            {
                tmpstr = ((AutoTestData.t.freqresplim[2, index]) / 10).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.freqresplim[2, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[2, index] / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.OHMSTR),
                    true, true, 0, 3000, 0, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                SimpleInput frm = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.OHMSTR),
                    true, false, 0, 3000, 0, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }

            // SIres was set by whichever branch opened the dialog, so a cancel leaves the stored
            // minimum as it was.
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[2, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[2, index] = (short)(@var.SimpleInputInt * 10);
                }
            }

            if (AutoTestData.t.freqresplim[2, index] != -32768)
            {
                tmpstr = ((AutoTestData.t.freqresplim[2, index]) / 10).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        private void IMP_MAX_Edit(int index)
        {
            // Same flow as IMP_MIN_Edit for the maximum impedance; this redraw truncates with
            // integer division, while cableparview rounds the same value.
            if (index == 0)
            {
                return;
            }

            index = getmaxindex(index);

            ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.IMP_MAX[index]);
            if (AutoTestData.t.freqresplim[3, index] != -32768)
            {
                tmpstr = ((AutoTestData.t.freqresplim[3, index]) / 10).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.freqresplim[3, index] != -32768)
            {
                {
                    @var.SimpleInputInt = AutoTestData.t.freqresplim[3, index] / 10;
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.OHMSTR),
                        true, true, 0, 3000, 0, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.OHMSTR),
                        true, false, 0, 3000, 0, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }
            }

            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[3, index] = -32768;
                }
                else
                {

                    {
                        AutoTestData.t.freqresplim[3, index] = (short)(@var.SimpleInputInt * 10);
                    }
                }
            }
            if (AutoTestData.t.freqresplim[3, index] != -32768)
            {
                tmpstr = ((AutoTestData.t.freqresplim[3, index]) / 10).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        private void LCL_MIN_Edit(int index)
        {
            // Same flow as LOSS_MAX_Edit for the LCL minimum: 0 to 900 tenths of a dB, stored in
            // hundredths.
            if (index == 0)
            {
                return;
            }

            index = getmaxindex(index);

            ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.LCL_MIN[index]);
            if (AutoTestData.t.freqresplim[4, index] != -32768)
            {
                tmpstr = ((AutoTestData.t.freqresplim[4, index]) / 100.0F).ToString("0.0");
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.freqresplim[4, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[4, index] / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.LCLSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR),
                    true, true, 0, 900, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                SimpleInput frm = new SimpleInput(txt.GetText(txt.LCLSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR),
                    true, false, 0, 900, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }

            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[4, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[4, index] = (short)(@var.SimpleInputInt * 10);
                }
            }

            if (AutoTestData.t.freqresplim[4, index] != -32768)
            {
                tmpstr = ((AutoTestData.t.freqresplim[4, index]) / 100.0F).ToString("0.0");
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        private void REFL_MIN_Edit(int index)
        {
            // Same flow for the reflection minimum, whose dialog is titled with the return-loss
            // text.
            if (index == 0)
            {
                return;
            }

            index = getmaxindex(index);

            ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.REFL_MIN[index]);
            if (AutoTestData.t.freqresplim[5, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.freqresplim[5, index]) / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.freqresplim[5, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[5, index] / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.RETURNLOSSSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR),
                    true, true, 0, 900, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                SimpleInput frm = new SimpleInput(txt.GetText(txt.RETURNLOSSSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR),
                    true, false, 0, 900, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }

            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[5, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[5, index] = (short)(@var.SimpleInputInt * 10);
                }
            }

            if (AutoTestData.t.freqresplim[5, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.freqresplim[5, index]) / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        private void NEXT_MIN_Edit(int index)
        {
            // Same flow for the NEXT minimum, row 6 of the cable table.
            if (index == 0)
            {
                return;
            }

            index = getmaxindex(index);

            ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.NEXT_MIN[index]);
            if (AutoTestData.t.freqresplim[6, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.freqresplim[6, index] / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.freqresplim[6, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[6, index] / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.NEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR),
                    true, true, 0, 900, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                SimpleInput frm = new SimpleInput(txt.GetText(txt.NEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR),
                    true, false, 0, 900, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }

            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[6, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[6, index] = (short)(@var.SimpleInputInt * 10);
                }
            }

            if (AutoTestData.t.freqresplim[6, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.freqresplim[6, index] / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        private void FEXT_MIN_Edit(int index)
        {
            // Same flow for the FEXT minimum, row 7 of the cable table.
            if (index == 0)
            {
                return;
            }

            index = getmaxindex(index);

            ParEdit.GetPosition(AdslData.adsl_cable_struct, AdslData.FEXT_MIN[index]);
            if (AutoTestData.t.freqresplim[7, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.freqresplim[7, index]) / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.freqresplim[7, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[7, index] / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.FEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR),
                    true, true, 0, 900, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                SimpleInput frm = new SimpleInput(txt.GetText(txt.FEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR),
                    true, false, 0, 900, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }

            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[7, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[7, index] = (short)(@var.SimpleInputInt * 10);
                }
            }

            if (AutoTestData.t.freqresplim[7, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.freqresplim[7, index]) / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        private void IMPEDANCE_Edit()
        {
            // Erases the reference impedance at the position of the last resolved click, opens
            // EditImped, and draws whatever imped holds afterwards; the dialog's result is not
            // checked.
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(),
               ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            EditImped frm = new EditImped(2, EditImped.EditSys.HF);
            frm.ShowDialog();
            frm = null;
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(),
               ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
        }

        // ------------------------------------------------------------------
        // Syspar. parameters
        // ------------------------------------------------------------------
        private void RATES_Up_Edit()
        {
            // Rates are kept unscaled, from 1 to 999999, and are drawn next to the kbit/s label.
            // An unset rate opens the dialog with nothing preset.
            if (AutoTestData.AutomaticSetup.RateUpVal != -32768)
            {
                @var.SimpleInputInt = AutoTestData.AutomaticSetup.RateUpVal;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.BITRATESTR), txt.GetText(txt.BITRATESTR), txt.GetText(txt.KBITPROSECSTR),
                    true, true, 1, 999999, 0, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.BITRATESTR), txt.GetText(txt.BITRATESTR), txt.GetText(txt.KBITPROSECSTR),
                        true, false, 1, 999999, 0, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }
            }

            // A cancelled dialog leaves the rate unchanged, and a returned -32768 unsets it.
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.AutomaticSetup.RateUpVal = -32768;
                }
                else
                {
                    AutoTestData.AutomaticSetup.RateUpVal = @var.SimpleInputInt;
                }
            }
        }

        // ------------------------------------------------------------------
        private void RATES_Down_Edit()
        {
            // Downstream counterpart of RATES_Up_Edit, using the minimum-rate texts for the
            // dialog.
            if (AutoTestData.AutomaticSetup.RateDownVal != -32768)
            {
                @var.SimpleInputInt = AutoTestData.AutomaticSetup.RateDownVal;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.MINIMUMRATESTR), txt.GetText(txt.MINIMUMRATESTR), txt.GetText(txt.KBITPROSECSTR),
                    true, true, 1, 999999, 0, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.MINIMUMRATESTR), txt.GetText(txt.MINIMUMRATESTR), txt.GetText(txt.KBITPROSECSTR),
                        true, false, 1, 999999, 0, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }
            }

            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.AutomaticSetup.RateDownVal = -32768;
                }
                else
                {
                    AutoTestData.AutomaticSetup.RateDownVal = @var.SimpleInputInt;
                }
            }
        }

        // ------------------------------------------------------------------
        private void RATES_Edit(int index)
        {
            // The position comes from VdslData's system table and is used for both the erase and
            // the redraw. Index 0 is the upstream rate and any other index the downstream one.
            ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.RATES[index]);
            if (index == 0)
            {
                if (AutoTestData.AutomaticSetup.RateUpVal != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateUpVal.ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                RATES_Up_Edit();
                if (AutoTestData.AutomaticSetup.RateUpVal != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateUpVal.ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (AutoTestData.AutomaticSetup.RateDownVal != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateDownVal.ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                RATES_Down_Edit();
                if (AutoTestData.AutomaticSetup.RateDownVal != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateDownVal.ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            // Each system-page edit ends with savecheck, so the save button follows the current
            // values after every change, even after a cancelled dialog.
            savecheck();
        }

        // ------------------------------------------------------------------
        private void POWER_Up_Edit()
        {
            // Power is stored in hundredths of a dBm and the dialog works in tenths between -600
            // and 210, so -60.0 to 21.0 as drawn: entering 145 stores 1450, drawn as 14.5.
            if (AutoTestData.t.maxtxpowerup != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.maxtxpowerup / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.DBMSTR),
                    true, true, -600, 210, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.DBMSTR),
                        true, false, -600, 210, 1, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }
            }

            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.maxtxpowerup = -32768;
                }
                else
                {
                    AutoTestData.t.maxtxpowerup = (short)(@var.SimpleInputInt * 10);
                }
            }
        }

        // ------------------------------------------------------------------
        private void POWER_Down_Edit()
        {
            // Downstream counterpart of POWER_Up_Edit with the same range and scaling.
            if (AutoTestData.t.maxtxpowerdown != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.maxtxpowerdown / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.DBMSTR),
                    true, true, -600, 210, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.DBMSTR),
                        true, false, -600, 210, 1, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }
            }

            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.maxtxpowerdown = -32768;
                }
                else
                {
                    AutoTestData.t.maxtxpowerdown = (short)(@var.SimpleInputInt * 10);
                }
            }
        }

        // ------------------------------------------------------------------
        private void POWER_Edit(int index)
        {
            // Same erase, edit, redraw order as RATES_Edit, with the power value drawn with one
            // decimal.
            ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.POWER[index]);
            if (index == 0)
            {
                if (AutoTestData.t.maxtxpowerup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.maxtxpowerup / 100.0F)).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                POWER_Up_Edit();
                if (AutoTestData.t.maxtxpowerup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.maxtxpowerup / 100.0F)).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (AutoTestData.t.maxtxpowerdown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((AutoTestData.t.maxtxpowerdown / 100.0F)).ToString("0.0")).ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                POWER_Down_Edit();
                if (AutoTestData.t.maxtxpowerdown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.maxtxpowerdown / 100.0F)).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }

        // ------------------------------------------------------------------
        private void BITLOAD_Up_Edit()
        {
            // The upstream bit-load maximum is 10 for Adsl and 12 for the other types, so the
            // starting 15 is always replaced. Bit loads are whole numbers from 2 upwards, stored
            // unscaled.
            int thamax = 15;
            if (ParEdit.EditSystem == ParEdit.EditType.Adsl)
            {
                thamax = 10;
            }
            else
            {
                thamax = 12;
            }

            if (AutoTestData.t.maxbitloadup != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.maxbitloadup;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.MAXBITLOADSTR), txt.GetText(txt.MAXBITLOADSTR),
                    null, true, true, 2, thamax, 0, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.MAXBITLOADSTR), txt.GetText(txt.MAXBITLOADSTR),
                        null, true, false, 2, thamax, 0, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }
            }

            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.maxbitloadup = -32768;
                }
                else
                {
                    AutoTestData.t.maxbitloadup = (short)@var.SimpleInputInt;
                }
            }
        }

        // ------------------------------------------------------------------
        private void BITLOAD_Down_Edit()
        {
            // The downstream maximum is 12 for Adsl and 15 for the other types.
            int thamax = 15;
            if (ParEdit.EditSystem == ParEdit.EditType.Adsl)
            {
                thamax = 12;
            }
            else
            {
                thamax = 15;
            }

            if (AutoTestData.t.maxbitloaddown != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.maxbitloaddown;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.MAXBITLOADSTR), txt.GetText(txt.MAXBITLOADSTR),
                    null, true, true, 2, thamax, 0, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.MAXBITLOADSTR), txt.GetText(txt.MAXBITLOADSTR),
                        null, true, false, 2, thamax, 0, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }
            }

            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.maxbitloaddown = -32768;
                }
                else
                {
                    AutoTestData.t.maxbitloaddown = (short)@var.SimpleInputInt;
                }
            }
        }

        // ------------------------------------------------------------------
        private void BITLOAD_Edit(int index)
        {
            // Same erase, edit, redraw order, with bit loads drawn as whole numbers.
            ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.BITLOAD[index]);
            if (index == 0)
            {
                if (AutoTestData.t.maxbitloadup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloadup.ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                BITLOAD_Up_Edit();
                if (AutoTestData.t.maxbitloadup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloadup.ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (AutoTestData.t.maxbitloaddown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloaddown.ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                BITLOAD_Down_Edit();
                if (AutoTestData.t.maxbitloaddown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloaddown.ToString(),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }

        // ------------------------------------------------------------------
        private void CODING_Up_Edit()
        {
            // Coding gain uses the same tenths-to-hundredths scaling as power, within 0 to 60,
            // which is 0.0 to 6.0 as drawn.
            if (AutoTestData.t.codinggainup != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.codinggainup / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.DBSTR),
                    true, true, 0, 60, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.DBSTR),
                        true, false, 0, 60, 1, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }
            }
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.codinggainup = -32768;
                }
                else
                {
                    AutoTestData.t.codinggainup = (short)(@var.SimpleInputInt * 10);
                }
            }
        }

        // ------------------------------------------------------------------
        private void CODING_Down_Edit()
        {
            // Downstream counterpart of CODING_Up_Edit with the same range and scaling.
            if (AutoTestData.t.codinggaindown != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.codinggaindown / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.DBSTR),
                    true, true, 0, 60, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.DBSTR),
                        true, false, 0, 60, 1, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }
            }
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.codinggaindown = -32768;
                }
                else
                {
                    AutoTestData.t.codinggaindown = (short)(@var.SimpleInputInt * 10);
                }
            }
        }

        // ------------------------------------------------------------------
        private void CODING_Edit(int index)
        {
            // Same erase, edit, redraw order for the coding gains.
            ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.CODING[index]);
            if (index == 0)
            {
                if (AutoTestData.t.codinggainup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.codinggainup / 100.0F)).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                CODING_Up_Edit();
                if (AutoTestData.t.codinggainup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.codinggainup / 100.0F)).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (AutoTestData.t.codinggaindown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.codinggaindown / 100.0F)).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                CODING_Down_Edit();
                if (AutoTestData.t.codinggaindown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.codinggaindown / 100.0F)).ToString("0.0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }

        // ------------------------------------------------------------------
        private void MARGIN_Up_Edit()
        {
            // The noise margin passes to and from the dialog unscaled, with two decimals and a
            // range of 0 to 4000, which is up to 40.00 as drawn. Only noisemarginus0 and
            // noisemarginds1 are edited, and sysparcheck copies them into their def fields.
            if (AutoTestData.t.noisemarginus0 != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.noisemarginus0;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR),
                    true, true, 0, 4000, 2, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR),
                        true, false, 0, 4000, 2, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }

            }
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.noisemarginus0 = -32768;
                }
                else
                {
                    AutoTestData.t.noisemarginus0 = (short)@var.SimpleInputInt;
                }
            }
        }

        // ------------------------------------------------------------------
        private void MARGIN_Down_Edit()
        {
            // Downstream counterpart of MARGIN_Up_Edit, editing noisemarginds1.
            if (AutoTestData.t.noisemarginds1 != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.noisemarginds1;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR),
                    true, true, 0, 4000, 2, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                {
                    SimpleInput frm = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR),
                        true, false, 0, 4000, 2, -32768);
                    SIres = frm.ShowDialog();
                    frm = null;
                }

            }
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.noisemarginds1 = -32768;
                }
                else
                {
                    AutoTestData.t.noisemarginds1 = (short)@var.SimpleInputInt;
                }
            }
        }

        // ------------------------------------------------------------------
        private void MARGIN_Edit(int index)
        {
            // The position comes from VdslData.MARGIN1, and both margins are drawn with two
            // decimals.
            ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.MARGIN1[index]);
            if (index == 0)
            {
                if (AutoTestData.t.noisemarginus0 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.noisemarginus0 / 100.0F)).ToString("0.00"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                MARGIN_Up_Edit();
                if (AutoTestData.t.noisemarginus0 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.noisemarginus0 / 100.0F)).ToString("0.00"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (AutoTestData.t.noisemarginds1 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.noisemarginds1 / 100.0F)).ToString("0.00"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                MARGIN_Down_Edit();
                if (AutoTestData.t.noisemarginds1 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.noisemarginds1 / 100.0F)).ToString("0.00"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }

        // ------------------------------------------------------------------
        // More parameters
        // ------------------------------------------------------------------
        private void DPBO_Edit()
        {
            // Erases the current ON or OFF text, then takes the new state from ONOFFselect's
            // outonoff however the dialog was closed.
            if (AutoTestData.AutomaticSetup.dpbob)
            {
                tmpstr = txt.GetText(txt.ON_STR);
            }
            else
            {
                tmpstr = txt.GetText(txt.OFF_STR);
            }

            WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
               ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);

            ONOFFselect frm = new ONOFFselect(txt.GetText(txt.DPBOSTR), AutoTestData.AutomaticSetup.dpbob);
            frm.ShowDialog();
            AutoTestData.AutomaticSetup.dpbob = frm.outonoff;
            frm = null;

            // Switching on redraws ON, draws the ESEL value and shows picturebox1, leaving
            // picturebox2 as it was. Switching off draws OFF, erases the ESEL text and hides both
            // sub-boxes.
            if (AutoTestData.AutomaticSetup.dpbob)
            {
                ParEdit.GetPosition(AdslData.adsl_more_struct, AdslData.DPBO);
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.ON_STR),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.GetPosition(AdslData.adsl_more1_struct, AdslData.ESEL);
                WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.eselvar.ToString("0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.picturebox1.Visible = true;
                return;
            }
            ParEdit.GetPosition(AdslData.adsl_more_struct, AdslData.DPBO);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.OFF_STR),
               ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            ParEdit.GetPosition(AdslData.adsl_more1_struct, AdslData.ESEL);
            WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.eselvar.ToString("0"),
               ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            ParEdit.picturebox1.Visible = false;
            ParEdit.picturebox2.Visible = false;
        }

        // ------------------------------------------------------------------
        private void ESEL_Edit()
        {
            // Has an effect only while DPBO is on. ESEL is a whole number from 0 to 120, and this
            // dialog gets no -32768 argument. On OK the new value is kept; a cancel redraws the
            // old one.
            if (AutoTestData.AutomaticSetup.dpbob)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.eselvar.ToString("0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                @var.SimpleInputInt = AutoTestData.AutomaticSetup.eselvar;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.ESELSTR), txt.GetText(txt.ESELSTR), txt.GetText(txt.DBSTR),
                    true, true, 0, 120, 0);
                SIres = frm.ShowDialog();
                frm = null;
                if (SIres == DialogResult.OK)
                {
                    AutoTestData.AutomaticSetup.eselvar = @var.SimpleInputInt;
                }
                WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.eselvar.ToString("0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                // A non-zero ESEL shows picturebox2 and draws MUS into bitmap2, and 0 hides the
                // box, so MUS is editable only after ESEL is set.
                if (AutoTestData.AutomaticSetup.eselvar != 0)
                {
                    ParEdit.picturebox2.Visible = true;
                    ParEdit.GetPosition(AdslData.adsl_more2_struct, AdslData.MUS);
                    WriteTxtToBmp(null, ref ParEdit.bitmap2, AutoTestData.AutomaticSetup.musvar.ToString("0"),
                       ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                else
                {
                    ParEdit.picturebox2.Visible = false;
                }
            }
        }

        // ------------------------------------------------------------------
        private void MUS_Edit()
        {
            // Requires the same conditions moreparview uses to show picturebox2, so a click does
            // nothing otherwise. MUS is a whole number from -130 to -30, and FormInit's default of
            // -112 lies inside that range.
            if (AutoTestData.AutomaticSetup.dpbob &&
                AutoTestData.AutomaticSetup.eselvar != -32768 &&
                AutoTestData.AutomaticSetup.eselvar != 0 &&
                AutoTestData.AutomaticSetup.musvar != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap2, AutoTestData.AutomaticSetup.musvar.ToString("0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                @var.SimpleInputInt = AutoTestData.AutomaticSetup.musvar;
                SimpleInput frm = new SimpleInput(txt.GetText(txt.MUSSTR), txt.GetText(txt.MUSSTR), txt.GetText(txt.DBMPERHZSTR),
                    true, true, -130, -30, 0);
                SIres = frm.ShowDialog();
                frm = null;
                if (SIres == DialogResult.OK)
                {
                    AutoTestData.AutomaticSetup.musvar = @var.SimpleInputInt;
                }
                WriteTxtToBmp(null, ref ParEdit.bitmap2, AutoTestData.AutomaticSetup.musvar.ToString("0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        // PSD Parameters
        // ------------------------------------------------------------------
        private int getmaxn()
        {
            int amaxn = -32768;
            for (int i = 0; i < 11; i++)
            {
                if (AutoTestData.t.uptxpsd[0, i] > amaxn)
                {
                    amaxn = AutoTestData.t.uptxpsd[0, i];
                }
            }
            return amaxn;
        }

        // ------------------------------------------------------------------
        private bool ds1ok()
        {
            // True as soon as two adjacent downstream level entries (row 1) are both set; i stops
            // at 10 so that i + 1 reaches the last of the 12. Example: only entry 3 set gives
            // false, while entries 3 and 4 set give true.
            for (int i = 0; i < 11; i++)
            {
                if (AutoTestData.t.downtxpsd[1, i] != -32768 && AutoTestData.t.downtxpsd[1, i + 1] != -32768)
                {
                    return true;
                }
            }
            return false;
        }

        // ------------------------------------------------------------------
        private bool us0ok()
        {
            // Same pair test on the upstream level row; savecheck needs both this and ds1ok to
            // pass.
            for (int i = 0; i < 11; i++)
            {
                if (AutoTestData.t.uptxpsd[1, i] != -32768 && AutoTestData.t.uptxpsd[1, i + 1] != -32768)
                {
                    return true;
                }
            }
            return false;
        }

        // ------------------------------------------------------------------
        private void UP_DN_Edit(string[] headstr, string[] paramstr, ref short PointerValue)
        {
            // Edits one PSD level through a ref to the table cell, so the caller's array element
            // is written directly. The dialog range -900 to -330 tenths is -90.0 to -33.0 as
            // drawn, and -400 is stored as -4000.
            if (PointerValue != -32768)
            {
                @var.SimpleInputInt = PointerValue / 10;
                SimpleInput frm = new SimpleInput(txt.GetText(headstr), txt.GetText(paramstr), txt.GetText(txt.DBMPERHZSTR),
                    true, true, -900, -330, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }
            else
            {
                SimpleInput frm = new SimpleInput(txt.GetText(headstr), txt.GetText(paramstr), txt.GetText(txt.DBMPERHZSTR),
                    true, false, -900, -330, 1, -32768);
                SIres = frm.ShowDialog();
                frm = null;
            }

            // A cancelled dialog leaves the cell unchanged; a returned -32768 unsets it.
            if (SIres == DialogResult.OK)
            {
                // Value not defined
                if (@var.SimpleInputInt == -32768)
                {
                    PointerValue = -32768;
                    return;
                }
                PointerValue = (short)(@var.SimpleInputInt * 10);
            }
        }

        // ------------------------------------------------------------------
        private int getmaxNUPindex(int index)
        {
            // Same walk as getmaxindex over upstream row 0, except that only YPos is raised,
            // because N_UP_Edit draws both columns at YPos.
            while (index > 0)
            {
                if (AutoTestData.t.uptxpsd[0, index - 1] == -32768)
                {
                    index--;
                    ParEdit.YPos -= 23;
                }
                else
                {
                    return index;
                }
            }
            return index;
        }

        // ------------------------------------------------------------------
        private void N_UP_Edit(int index)
        {
            // The field position here comes from VdslData.vdsl_psdup_struct and VdslData.NUP.
            index = getmaxNUPindex(index);

            ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.NUP[index]);
            if (AutoTestData.t.uptxpsd[0, index] > 0)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.uptxpsd[0, index].ToString(),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                int adr = (int)((AutoTestData.t.uptxpsd[0, index] * 4.3125) + 0.5);
                tmpstr = adr.ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            // As in N_Edit, the type-based lower limit is always replaced by the row-based one;
            // the upper limit is 511 for Adsl2p and 255 otherwise.
            int mini;
            if (ParEdit.EditSystem == ParEdit.EditType.Adsl)
            {
                mini = 6;
            }
            else
            {
                mini = 1;
            }

            int maxi;
            if (ParEdit.EditSystem == ParEdit.EditType.Adsl2p)
            {
                maxi = 511;
            }
            else
            {
                maxi = 255;
            }

            // The row's N must lie above the previous row's N; row 0 starts at 1.
            if (index == 0)
            {
                mini = 1;
            }
            else
            {
                mini = AutoTestData.t.uptxpsd[0, index - 1] + 1;
            }

            // A previous N of 511 leaves no room, so the edit stops before any dialog.
            if (mini > 511)
            {
                return;
            }

            // The next-point check reads index + 1, so it is limited to rows below 11 to stay
            // within the 12 points.
            if (index < 11 && AutoTestData.t.uptxpsd[0, index + 1] > 0)
            {

                maxi = AutoTestData.t.uptxpsd[0, index + 1] - 1;
            }

            // The local SIres hides the field; only OK stores the new N.
            SimpleInput frm = new SimpleInput(txt.GetText(txt.UPSTREAMTXPSDSTR), txt.GetText(txt.NSTR), null,
                true, false, mini, maxi, 0, -32768);
            DialogResult SIres = frm.ShowDialog();
            frm = null;

            if (SIres == DialogResult.OK)
            {
                AutoTestData.t.uptxpsd[0, index] = (short)@var.SimpleInputInt;
            }

            // Unlike N_Edit, this redraw uses YPos and no subchannelspacing factor.
            if (AutoTestData.t.uptxpsd[0, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.uptxpsd[0, index].ToString(),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                int adr = (int)((AutoTestData.t.uptxpsd[0, index] * 4.3125) + 0.5);
                tmpstr = adr.ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        private void PSD_UP_Edit(int index)
        {
            // There is no getmaxNUPindex call, so a level can be set on any clicked row. The
            // position lookup sits inside each if, so it runs only when there is text to erase or
            // draw.
            if (AutoTestData.t.uptxpsd[1, index] != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_psdup_struct, AdslData.PSDUP[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.uptxpsd[1, index]) / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            // UP_DN_Edit writes the result straight into uptxpsd[1, index] through the ref.
            UP_DN_Edit(txt.UPSTREAMTXPSDSTR, txt.US0STR, ref AutoTestData.t.uptxpsd[1, index]);

            if (AutoTestData.t.uptxpsd[1, index] != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_psdup_struct, AdslData.PSDUP[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.uptxpsd[1, index]) / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            // savecheck runs again because us0ok depends on these levels.
            savecheck();
        }

        // ------------------------------------------------------------------
        private int getmaxNDNindex(int index)
        {
            // Same walk as getmaxNUPindex over downstream row 0.
            while (index > 0)
            {
                if (AutoTestData.t.downtxpsd[0, index - 1] == -32768)
                {
                    index--;
                    ParEdit.YPos -= 23;
                }
                else
                {
                    return index;
                }
            }
            return index;
        }

        // ------------------------------------------------------------------
        private void N_DN_Edit(int index)
        {
            // Downstream counterpart of N_UP_Edit; its position lookup uses
            // AdslData.adsl_psddn_struct and AdslData.NDN.
            index = getmaxNDNindex(index);

            ParEdit.GetPosition(AdslData.adsl_psddn_struct, AdslData.NDN[index]);
            if (AutoTestData.t.downtxpsd[0, index] > 0)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.downtxpsd[0, index].ToString(),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                int adr = (int)((AutoTestData.t.downtxpsd[0, index] * 4.3125) + 0.5);
                tmpstr = adr.ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            int mini;
            if (ParEdit.EditSystem == ParEdit.EditType.Adsl)
            {
                mini = 6;
            }
            else
            {
                mini = 1;
            }

            int maxi;
            if (ParEdit.EditSystem == ParEdit.EditType.Adsl2p)
            {
                maxi = 511;
            }
            else
            {
                maxi = 255;
            }

            if (index == 0)
            {
                mini = 1;
            }
            else
            {
                mini = AutoTestData.t.downtxpsd[0, index - 1] + 1;
            }

            if (mini > 511)
            {
                return;
            }

            // index < 11 keeps index + 1 within the 12 points.
            if (index < 11 && AutoTestData.t.downtxpsd[0, index + 1] > 0)
            {
                maxi = AutoTestData.t.downtxpsd[0, index + 1] - 1;
            }

            SimpleInput frm = new SimpleInput(txt.GetText(txt.DOWNSTREAMTXPSDSTR), txt.GetText(txt.NSTR),
                null, true, false, mini, maxi, 0, -32768);
            DialogResult SIres = frm.ShowDialog();
            frm = null;

            // Only OK stores the new N; a cancel redraws the old one.
            if (SIres == DialogResult.OK)
            {
                AutoTestData.t.downtxpsd[0, index] = (short)@var.SimpleInputInt;
            }

            if (AutoTestData.t.downtxpsd[0, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.downtxpsd[0, index].ToString(),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                int adr = (int)((AutoTestData.t.downtxpsd[0, index] * 4.3125) + 0.5);
                tmpstr = adr.ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                   ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        // ------------------------------------------------------------------
        private void PSD_DN_Edit(int index)
        {
            // Downstream counterpart of PSD_UP_Edit, with no row snapping and the lookup done only
            // when there is text to draw.
            if (AutoTestData.t.downtxpsd[1, index] != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_psddn_struct, AdslData.PSDDN[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.downtxpsd[1, index]) / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            // The ref lets UP_DN_Edit write the downstream level cell directly.
            UP_DN_Edit(txt.DOWNSTREAMTXPSDSTR, txt.DS1STR, ref AutoTestData.t.downtxpsd[1, index]);

            if (AutoTestData.t.downtxpsd[1, index] != -32768)
            {
                ParEdit.GetPosition(AdslData.adsl_psddn_struct, AdslData.PSDDN[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.downtxpsd[1, index]) / 100.0F).ToString("0.0"),
                   ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            // savecheck runs again because ds1ok depends on these levels.
            savecheck();
        }
    }
}
