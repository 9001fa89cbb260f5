/*
 * Edits a voice-frequency test setup on three bitmap pages: circuit options, system limits and a
 * twelve-row cable frequency-response table. Each page is drawn into a PictureBox whose Name
 * ("mp1"/"mp2"/"mp3", "sp" or "cp") later decides how a click is routed. A 100 ms timer polls the
 * ParEdit.ClickExist flags, resolves the clicked field against a VFData layout table through
 * ParEdit.SearchName, and calls that field's editor. Each editor erases the old text by redrawing
 * it in the background colour, opens a modal dialog, stores the result in AutoTestData.t or
 * AutoTestData.AutomaticSetup, and redraws it in white. FormInit must run before the form is used,
 * and SaveSetupBin writes the .ini and .Setup files.
 */
#region Using Directives

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

#endregion

namespace DorroDor
{
    /// <summary>
    /// All edits go straight into the static AutoTestData.t and AutoTestData.AutomaticSetup
    /// structures. The form keeps only page-drawing and dialog scratch state, so every page rebuilt
    /// from those structures shows the values last entered on any other page.
    /// </summary>
    internal class VFForm : MeasForm
    {
        private const short NO_LIMIT = -32768;    // nincs hatarertek

        /// <summary>
        /// Set only by FormInit. Create fills default values and opens the circuit page. Modify
        /// enables saving at once.
        /// </summary>
        ParEdit.EditMode EditMode;  // Szerkesztesi mod valasztas
        /// <summary>
        /// Polls the click flags on the form's own thread. Because it is a Windows Forms timer, its
        /// Tick handler and every dialog that handler opens run on the UI thread.
        /// </summary>
        System.Windows.Forms.Timer ClickTimer;              // Idozito palettara kattintas WM figyeleshez

        /// <summary>
        /// Dialog result shared by the impedance, LCL, return-loss, NEXT and FEXT editors. Each of
        /// them assigns it in both of its branches before testing it, so no earlier value leaks
        /// through.
        /// </summary>
        DialogResult SIres;       // SimpleInput visszateresi ertek kezeles
        /// <summary>
        /// Scratch text shared by the drawing helpers. The erase call and the redraw call for a
        /// field must produce the same string, or the old glyphs are only partly covered.
        /// </summary>
        string tmpstr;              // atmeneti string
        /// <summary>
        /// Public static bounds for the frequency dialog. FR_Edit recomputes both before every
        /// dialog, so these initial values are overwritten before they are used there.
        /// </summary>
        public static int VFFMin = 200;
        public static int VFFMax = 3600;

        #region Constructor

        public VFForm()
        {
            // Shared measurement id; SaveSetupBin switches it to a different value while saving.
            @var.measid = 167;
            startstopButton.Visible = false;
            helpButton.Visible = false;
            saveButton.Visible = true;      // Ment gomb

            // Every page button starts disabled. Each page method later enables the two buttons
            // that lead to the other pages, while fb5 and fb6 stay disabled and get no Click
            // handler.
            saveButton.Enabled = false;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            // fb2 opens the circuit page, fb3 the system page and fb4 the cable page. The buttons
            // are enabled and labelled by whichever page is current.
            fb2.Click += new EventHandler(fb2_Click);
            fb3.Click += new EventHandler(fb3_Click);
            fb4.Click += new EventHandler(fb4_Click);

            // Runs once, before any page exists.
            DisableInfo();

            // A timer inicializalasa
            ClickTimer = new System.Windows.Forms.Timer();
            // The timer is created stopped. FormInit enables it, so no click is handled before the
            // edit mode and the first page are set up.
            ClickTimer.Interval = 100;
            ClickTimer.Tick += new EventHandler(ClickTimer_Tick);
        }

        /// <summary>
        /// Entry point after construction. It clears stale click flags, starts polling, captures
        /// the edit space into editt and builds the first page. Create overwrites the setup with
        /// defaults before drawing, so the circuit page opens on those values; any other mode opens
        /// the system page on the existing data.
        /// </summary>
        public void FormInit(ParEdit.EditMode editmode)
        {
            EditMode = editmode;

            // A click flag left over from an earlier editor would otherwise be handled by the
            // first tick against this form's pages.
            ParEdit.ClickExist = false;         // Torli az alapbol kikattintott WM flag-et
            ParEdit.ClickExist1 = false;
            ParEdit.ClickExist2 = false;

            // Polling starts before the page exists, but the flags were just cleared. The page is
            // built synchronously later in this method, before any tick can run.
            ClickTimer.Enabled = true;      // inditja az idozitot

            // Szerkesztesi ter: kijelolt szabvany
            AutoTestData.editt = AutoTestData.t;

            // In Modify mode saving is possible at once. In Create mode the button stays disabled
            // until syspar runs savecheck, which happens when the user first reaches the system
            // page.
            if (EditMode == ParEdit.EditMode.Modify) // Ha modositjuk a setupot
            {
                saveButton.Enabled = true;  // akkor mindig bekapcsoljuk a mentes gombot
            }

            if (EditMode == ParEdit.EditMode.Create) // Ha uj parameter file lesz
            {
                // New setups start as circuit type 1, with zero receiver delay and phone number
                // "T". writephnum draws "T" as a blank.
                AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.VOICEFRSTR);
                AutoTestData.AutomaticSetup.vmmode = 12;
                AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                AutoTestData.AutomaticSetup.recdelay = 0;
                AutoTestData.AutomaticSetup.phnumber = "T";
                // The system limits below use the scales their view methods expect. Values drawn
                // with one decimal are stored in tenths, so vfnomtxlev 0 shows "0.0". Thresholds
                // and counts are whole numbers, and NO_LIMIT fields stay undrawn until edited.
                AutoTestData.t.vfimped = 600;
                AutoTestData.t.vfnomtxlev = 0;                            // dBr
                AutoTestData.t.vfloss1020 = NO_LIMIT;                     // dB
                AutoTestData.t.vfnoise = NO_LIMIT;                      // uW0p 
                AutoTestData.t.vftdist = NO_LIMIT;                         // dB 
                AutoTestData.t.vfctone = 0;                            // dBm0 
                AutoTestData.t.vfjitter = NO_LIMIT;                       // degree 
                AutoTestData.t.vffreqerr = NO_LIMIT;                       // Hz 20-500Hz

                // The default thresholds are shown as plain integers by the view methods, e.g.
                // vfphitthr 20 is drawn as "20".
                AutoTestData.t.vfahitthr = 2;                          // hitthreshold
                AutoTestData.t.vfphitthr = 20;
                AutoTestData.t.vfintthr = 6;
                AutoTestData.t.vfimpnoisethr = 6;

                AutoTestData.t.vfahitcnt = NO_LIMIT;
                AutoTestData.t.vfphitcnt = NO_LIMIT;
                AutoTestData.t.vfintcnt = NO_LIMIT;
                AutoTestData.t.vfimpnoisecnt = NO_LIMIT;
                // Reference index 0 selects the first of the four texts in view_vfgroupdelref.
                AutoTestData.t.vfgroupdelref = 0;

                // Switches off every cell of the ten limit rows for all twelve columns. The cable
                // page then starts empty, and getmaxindex moves any first click back to row 0.
                for (int x = 0; x < 12; x++)
                {
                    AutoTestData.t.vffreqresplim[0 /*freq*/, x] = NO_LIMIT;         // off
                    AutoTestData.t.vffreqresplim[1 /*loss_min*/, x] = NO_LIMIT;     // off
                    AutoTestData.t.vffreqresplim[2 /*loss_max*/, x] = NO_LIMIT;     // off
                    AutoTestData.t.vffreqresplim[3 /*imp_min*/, x] = NO_LIMIT;      // off
                    AutoTestData.t.vffreqresplim[4 /*imp_max*/, x] = NO_LIMIT;      // off
                    AutoTestData.t.vffreqresplim[5 /*retl_min*/, x] = NO_LIMIT;     // off
                    AutoTestData.t.vffreqresplim[6 /*bal_min*/, x] = NO_LIMIT;      // off
                    AutoTestData.t.vffreqresplim[7 /*next_min*/, x] = NO_LIMIT;     // off
                    AutoTestData.t.vffreqresplim[8 /*fext_min*/, x] = NO_LIMIT;     // off
                    AutoTestData.t.vffreqresplim[9 /*gdel_max*/, x] = NO_LIMIT;     // off

                }
            }


            // Create opens the circuit page first; Modify and any other mode open the system page.
            if (EditMode == ParEdit.EditMode.Create)
            {
                morepar();
            }
            else
            {
                syspar();
            }
        }


        /// <summary>
        /// Offers to save only when saving is enabled and there are unsaved changes; without a
        /// save the edit space is assigned back. Both timers are disposed before closing.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)  //ESC Clicked
        {
            // NotSavedQuery is only asked when saving is enabled and changes are pending. If it
            // returns false, or no question is needed, the else branch assigns editt back, so t
            // again holds the value captured in FormInit.
            if (saveButton.Enabled && ParEdit.NotSaved && ParEdit.NotSavedQuery())
                save_Click(null, null);
            else
                AutoTestData.t = AutoTestData.editt; // Szerkesztesi ter lemasolasa
            // Both timers are disposed here, so ClickTimer cannot tick again and reopen a dialog
            // on the closing form.
            ClickTimer.Dispose();
            timer1.Dispose();

            // Setting DialogResult closes the form when it was shown modally.
            DialogResult = DialogResult.Cancel;
        }

        // onMouseClick WM notifier visszatoltese form metodusba
        private void ClickTimer_Tick(object sender, EventArgs e)
        {
            // A modal dialog opened below runs its own message loop, and this timer would keep
            // ticking inside it and handle the same flag a second time. Stopping it here and
            // restarting it at the end keeps to one click at a time.
            ClickTimer.Enabled = false; // leallitja az idozitot
            // ClickExist belongs to ParEdit.picturebox, which may be the cable ("cp"), system
            // ("sp") or first circuit ("mp1") page. The Name test selects the layout table and the
            // dispatcher that fit the page now shown.
            if (ParEdit.ClickExist)
            {
                // Only one of these three names can match, because each page method assigns
                // ParEdit.picturebox a single new box.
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
                if (ParEdit.picturebox != null && ParEdit.picturebox.Name == "mp1")
                {
                    SearchName_More1();
                    Feldolg_More1();
                }
                // The flag is cleared even when no name matched, so a click that belongs to no
                // current page is dropped rather than retried.
                ParEdit.ClickExist = false;
            }
            // picturebox1 and picturebox2 exist only after morepar has run. ClickExist1 and
            // ClickExist2 are therefore only acted on while their names are "mp2" and "mp3".
            if (ParEdit.ClickExist1)
            {
                if (ParEdit.picturebox1 != null && ParEdit.picturebox1.Name == "mp2")
                {
                    SearchName_More2();
                    Feldolg_More2();
                }
                ParEdit.ClickExist1 = false;
            }
            if (ParEdit.ClickExist2)
            {
                if (ParEdit.picturebox2 != null && ParEdit.picturebox2.Name == "mp3")
                {
                    SearchName_More3();
                    Feldolg_More3();
                }
                ParEdit.ClickExist2 = false;
            }
            // Polling resumes only after the editor and its dialog have returned.
            ClickTimer.Enabled = true;
        }

        // CableParameters javascript Name() fuggvenyenek megfelelo kereso
        private void SearchName_Cable()
        {
            // Resolves the last click against the cable layout table. Feldolg_Cable then reads
            // ParEdit.ClickedItem, so this call must come first.
            ParEdit.SearchName(VFData.VF_cable_struct);
        }

        // Syspar javascript Name() fuggvenyenek megfelelo kereso
        private void SearchName_Syspar()
        {
            // Resolves the click against the system-parameter layout table before Feldolg_Syspar
            // reads ClickedItem.
            ParEdit.SearchName(VFData.VF_syspar_struct);
        }

        // Az adott rendszer esetn kikattintott elemhez a megfelelo fv meghivasa
        private void Feldolg_Cable()
        {
            // The high nibble selects the column and the low nibble the row. For example 0x23
            // gives ind1 0x20, which is LOSS_MIN_Edit, and ind2 3, which is the fourth row.
            int ind1 = ParEdit.ClickedItem & 0xf0;                                  // Clickedetm index value for name
            int ind2 = ParEdit.ClickedItem & 0x0f;
            // Only for the frequency column is the row's frequency position recorded. getmaxindex
            // then moves Fr_YPos and YPos up by 23 pixels for each empty row it skips.
            if (ind1 == 0x10)						      // Ha a frekvencia resz a kijelolve
            {
                ParEdit.Fr_XPos = 96;									      // akkor az ala eso reszek X, Y kurzorait hozzarendeljuk a kattintott
                ParEdit.Fr_YPos = ParEdit.YPos;		      // frekvencia X, Y kurzorahoz
            }
            switch (ind1)
            {
                case 0x10:
                    FR_Edit(ind2); break;
                case 0x20:
                    LOSS_MIN_Edit(ind2); break;
                case 0x30:
                    LOSS_MAX_Edit(ind2); break;
                case 0x40:
                    IMP_MIN_Edit(ind2); break;
                case 0x50:
                    IMP_MAX_Edit(ind2); break;
                case 0x60:
                    RETL_MIN_Edit(ind2); break;
                case 0x70:
                    LCL_MIN_Edit(ind2); break;
                case 0x80:
                    NEXT_MIN_Edit(ind2); break;
                case 0x90:
                    FEXT_MIN_Edit(ind2); break;
                case 0xA0:
                    GDEL_MAX_Edit(ind2); break;
                // Unknown column codes return before Refresh, so nothing on screen changes.
                default:
                    return;
            }
            // The editors draw into ParEdit.bitmap, the box's Image. Refresh makes the change
            // visible.
            ParEdit.picturebox.Refresh();
        }

        // Az adott rendszer esetn kikattintott elemhez a megfelelo fv meghivasa
        private void Feldolg_Syspar() // Minden
        {
            // Bits 4–11 select the field and the low four bits are ignored, e.g. 0x0a3 masks to
            // 0x0a0 (phase hit threshold) and 0x105 to 0x100 (impulse noise count). 0x010 and any
            // unlisted code only refresh the page.
            int ind = ParEdit.ClickedItem & 0x0ff0;                                        // Clickedetm index value for name
            switch (ind)
            {
                case 0x020:
                    NOMINAL_TX_LEVEL_Edit(); break;
                case 0x030:
                    MAX_LOSS_1020HZ_Edit(); break;
                case 0x040:
                    MAX_NOISE_LEVEL_Edit(); break;
                case 0x050:
                    MAX_TOTAL_DISTORTION_Edit(); break;
                case 0x060:
                    CONDITIONING_TONE_Edit(); break;
                case 0x070:
                    MAX_PHASE_JITTER_Edit(); break;
                case 0x080:
                    MAX_FREQUENCY_ERROR_Edit(); break;
                case 0x090:
                    AMPLITUDE_HIT_THRESHOLD_Edit(); break;
                case 0x0a0:
                    PHASE_HIT_THRESHOLD_Edit(); break;
                case 0x0b0:
                    INTERRUPT_THRESHOLD_Edit(); break;
                case 0x0c0:
                    IMPULSE_NOISE_THRESHOLD_Edit(); break;
                case 0x0d0:
                    MAX_AMPLITUDE_HIT_COUNT_Edit(); break;
                case 0x0e0:
                    MAX_PHASE_HIT_COUNT_Edit(); break;
                case 0x0f0:
                    MAX_INTERRUPT_COUNT_Edit(); break;
                case 0x100:
                    MAX_IMPULSE_NOISE_COUNT_Edit(); break;
                case 0x110:
                    GROUP_DELAY_REFERENCE_Edit(); break;
                case 0x010:
                    break;
            }
            ParEdit.picturebox.Refresh();
        }

        // MoreParameters 1. bitmap name() fuggvenyenek megfelelo kereso
        private void SearchName_More1()
        {
            // Resolves the click against the first circuit-page layout table.
            ParEdit.SearchName(VFData.VF_morepar1_struct);
        }

        // Az adott rendszer esetn kikattintott elemhez a megfelelo fv meghivasa
        private void Feldolg_More1()
        {
            // The first circuit page holds a single field, so any resolved click opens the
            // circuit-type selection.
            CIRCUIT_Edit();
        }

        // MoreParameters 2. bitmap name() fuggvenyenek megfelelo kereso
        private void SearchName_More2()
        {
            // Resolves the click against the receiver-delay layout table.
            ParEdit.SearchName(VFData.VF_morepar2_struct);
        }

        // Az adott rendszer esetn kikattintott elemhez a megfelelo fv meghivasa
        private void Feldolg_More2()
        {
            // The second circuit page holds only the receiver delay.
            RECDELAY_Edit();
        }

        // MoreParameters 3. bitmap name() fuggvenyenek megfelelo kereso
        private void SearchName_More3()
        {
            // Resolves the click against the phone-number layout table.
            ParEdit.SearchName(VFData.VF_morepar3_struct);
        }

        // Az adott rendszer esetn kikattintott elemhez a megfelelo fv meghivasa
        private void Feldolg_More3()
        {
            // The third circuit page holds only the phone number.
            PHONENUMBER_Edit();
        }

        #endregion

        #region Save and close

        // Mentes
        protected override bool SaveSetupBin(string dir, string filename)
        {
            //File-nev helyesbito kovetkezik
            @var.measid = 111;
            //copy AutoTestData.t values into AutomaticSetup.measdata/AutoTestData.t
            AutomaticTest.t2t0copy();
            //refresh Hardware Configuration file e.g. RS232 mode change
            RefreshMSetup();
            // OffDisable stays at 1 for the whole save and is reset to 0 on each of the three
            // exits. The steps above run first, so the files written next already contain the
            // edited values.
            BVar.OffDisable = 1;
            //try to save .ini
            if (SaveCommon("\\Setup", filename, false) == 0)
            {
                // A zero from SaveCommon stops the save before the .Setup file is written.
                // NotSaved stays set, so Esc will still offer to save. After this step Systemname
                // becomes the file name without extension, e.g. "line1.Setup" gives "line1".
                BVar.OffDisable = 0;
                return false;
            }
            //correct filename: syspar with file nam without extension
            AutoTestData.AutomaticSetup.Systemname = Path.GetFileNameWithoutExtension(filename);
            //save Setup\filename.Setup if .ini is not skipped
            if (FileIO.WriteStructToFile(AutoTestData.AutomaticSetup, "\\Setup", filename, 1) == 0)
            {
                // The .Setup write failed. NotSaved is left set, as for the .ini failure.
                BVar.OffDisable = 0;
                return false;
            }
            // Both files were written. Clearing NotSaved stops esc_Click from asking again.
            BVar.OffDisable = 0;
            ParEdit.NotSaved = false;
            return true;
        }

        #endregion

        #region Menu Events

        // To more parameters
        private void fb2_Click(object sender, EventArgs e)
        {
            // Every page switch calls ParEdit.cls before the page method creates its own picture
            // boxes and reassigns ParEdit.picturebox and its bitmap.
            ParEdit.cls();
            morepar();
        }

        // To System Parameters
        private void fb3_Click(object sender, EventArgs e)
        {
            // Same order as fb2_Click: clear first, then build the system page.
            ParEdit.cls();
            syspar();
        }

        // To Cable Parameters
        private void fb4_Click(object sender, EventArgs e)
        {
            // Same order: clear first, then build the cable page.
            ParEdit.cls();
            cablepar();
        }
        #endregion

        #region Szerkesztes

        // Megnezi, hogy a systemshoz tartozo dialoog boxban a dolgok jok-e
        private bool sysparcheck()
        {

            // No check sets result to false here, so savecheck leaves the save button enabled.
            bool result = true;   /* there's no fault */

            return result;
        }
        private void savecheck()
        {
            // Runs each time the system page is built. It enables saving and disables it again
            // only when sysparcheck reports a fault.
            saveButton.Enabled = true;
            if (sysparcheck() == false)
            {
                saveButton.Enabled = false;
            }
        }


        // Nominal trans level megjelenito rajzolo
        private void view_vfnomtxlev(Color color)
        {
            // vfnomtxlev is stored in tenths: -35 is drawn as "-3.5". The editors call this once
            // with BGCOLOR to erase and once with white to draw, and both calls format the value
            // the same way.
            if (AutoTestData.t.vfnomtxlev != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.NOMINALTX);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    (AutoTestData.t.vfnomtxlev / 10.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_fvloss rajzolo
        private void view_vfloss1020(Color color)
        {
            // Tenths with one decimal, e.g. 120 is drawn as "12.0". NO_LIMIT leaves the field
            // empty.
            if (AutoTestData.t.vfloss1020 != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.MAXLOSS);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    String.Format("{0:0.0}", (AutoTestData.t.vfloss1020 / 10.0f)),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfnoise rajzolo
        private void view_vfnoise(Color color)
        {
            // Tenths with one decimal; a stored -650 is drawn as "-65.0".
            if (AutoTestData.t.vfnoise != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.MAXNOISE);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    (AutoTestData.t.vfnoise / 10.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vftdist rajzolo
        private void view_vftdist(Color color)
        {
            // Tenths with one decimal, same layout lookup pattern as the other system values.
            if (AutoTestData.t.vftdist != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.MAXTOTAL);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    String.Format("{0:0.0}", (AutoTestData.t.vftdist / 10.0f)),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfctone rajzolo
        private void view_vfctone(Color color)
        {
            // Tenths with one decimal. Its editor offers no NO_LIMIT, so after an edit the field
            // is always drawn.
            if (AutoTestData.t.vfctone != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.CONDTONE);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    String.Format("{0:0.0}", (AutoTestData.t.vfctone / 10.0f)),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }         
        }

        // view_vfjitter rajzolo
        private void view_vfjitter(Color color)
        {
            // Whole degrees with no scaling, e.g. 10 is drawn as "10".
            if (AutoTestData.t.vfjitter != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.MAXPHASE);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    AutoTestData.t.vfjitter.ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vffreqerr rajzolo
        private void view_vffreqerr(Color color)
        {
            // Tenths with one decimal, e.g. 25 is drawn as "2.5".
            if (AutoTestData.t.vffreqerr != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.MAXFREQ);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    String.Format("{0:0.0}", (AutoTestData.t.vffreqerr / 10.0f)),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfahitthr rajzolo
        private void view_vfahitthr(Color color)
        {
            // Whole number with no scaling; the default 2 is drawn as "2".
            if (AutoTestData.t.vfahitthr != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.AMPHIT);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    AutoTestData.t.vfahitthr.ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfphitthr rajzolo
        private void view_vfphitthr(Color color)
        {
            // Whole number with no scaling; the default 20 is drawn as "20".
            if (AutoTestData.t.vfphitthr != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.PHASEHIT);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    AutoTestData.t.vfphitthr.ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfintthr rajzolo
        private void view_vfintthr(Color color)
        {
            // Whole number with no scaling; the default 6 is drawn as "6".
            if (AutoTestData.t.vfintthr != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.INTERR);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    AutoTestData.t.vfintthr.ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfimpnoisethr rajzolo
        private void view_vfimpnoisethr(Color color)
        {
            // Whole number with no scaling; a negative value such as -12 is drawn as "-12".
            if (AutoTestData.t.vfimpnoisethr != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.IMPNOISE);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    AutoTestData.t.vfimpnoisethr.ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfahitcnt rajzolo
        private void view_vfahitcnt(Color color)
        {
            // Count limit drawn as an integer. The default NO_LIMIT from FormInit leaves it blank.
            if (AutoTestData.t.vfahitcnt != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.MAXAMPL);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    AutoTestData.t.vfahitcnt.ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfphitcnt rajzolo
        private void view_vfphitcnt(Color color)
        {
            // Count limit drawn as an integer; NO_LIMIT leaves it blank.
            if (AutoTestData.t.vfphitcnt != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.MAXPHASEHIT);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    AutoTestData.t.vfphitcnt.ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfintcnt rajzolo
        private void view_vfintcnt(Color color)
        {
            // Count limit drawn as an integer; NO_LIMIT leaves it blank.
            if (AutoTestData.t.vfintcnt != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.MAXINT);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    AutoTestData.t.vfintcnt.ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfimpnoisecnt rajzolo
        private void view_vfimpnoisecnt(Color color)
        {
            // Count limit drawn as an integer; NO_LIMIT leaves it blank.
            if (AutoTestData.t.vfimpnoisecnt != NO_LIMIT)
            {
                ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.MAXIMP);
                WriteTxtToBmp(null, ref ParEdit.bitmap,
                    AutoTestData.t.vfimpnoisecnt.ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, color);
            }
        }

        // view_vfgroupdelref rajzolo
        private void view_vfgroupdelref(Color color)
        {
            // There is no NO_LIMIT test here. Values 0–3 each pick one text, and any other value
            // draws nothing, although the position is still looked up.
            ParEdit.GetPosition(VFData.VF_syspar_struct, VFData.GRDEL);
            switch (AutoTestData.t.vfgroupdelref)
            {
                case 0:         // 500Hz
                    WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.SMALLESTSTR),
                       ParEdit.XPos, ParEdit.YPos, 1, color);
                    break;
                case 1:         // 800Hz
                    WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.FR800HZSTR),
                       ParEdit.XPos, ParEdit.YPos, 1, color);
                    break;
                case 2:           // 1000Hz
                    WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.FR1000HZSTR),
                       ParEdit.XPos, ParEdit.YPos, 1, color);
                    break;
                case 3:         // 1800Hz
                    WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.FR1800HZSTR),
                       ParEdit.XPos, ParEdit.YPos, 1, color);
                    break;
            }
        }
        // Syspar adatok rajzolo
        private void sysparview()
        {
            // Draws all sixteen editable system values in white. Each helper skips its own
            // NO_LIMIT case, so switched-off limits stay blank.
            view_vfnomtxlev(Const.KISZEL_COLORWHITE);
            view_vfloss1020(Const.KISZEL_COLORWHITE);
            view_vfnoise(Const.KISZEL_COLORWHITE);
            view_vftdist(Const.KISZEL_COLORWHITE);
            view_vfctone(Const.KISZEL_COLORWHITE);
            view_vfjitter(Const.KISZEL_COLORWHITE);
            view_vffreqerr(Const.KISZEL_COLORWHITE);

            view_vfahitthr(Const.KISZEL_COLORWHITE);
            view_vfphitthr(Const.KISZEL_COLORWHITE);
            view_vfintthr(Const.KISZEL_COLORWHITE);
            view_vfimpnoisethr(Const.KISZEL_COLORWHITE);

            view_vfahitcnt(Const.KISZEL_COLORWHITE);
            view_vfphitcnt(Const.KISZEL_COLORWHITE);
            view_vfintcnt(Const.KISZEL_COLORWHITE);
            view_vfimpnoisecnt(Const.KISZEL_COLORWHITE);
            view_vfgroupdelref(Const.KISZEL_COLORWHITE);

        }

        private void syspar()
        {
            // The name "sp" is what ClickTimer_Tick tests to route clicks on this box to the
            // system-parameter dispatcher.
            ParEdit.picturebox = CreatePicFromFile("sp", "paredit\\syspar_vf.bmp", 140, 44);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += new MouseEventHandler(ParEdit.picture_MouseDown);

            // Text is drawn into the box's Image itself, so later erase-and-redraw calls change
            // what the box shows.
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Impedancia
                txt.GetText(txt.IMPEDANCESTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            // The impedance value is drawn once in gray, and no view method in this form redraws
            // it.
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.vfimped.ToString(),
                324, 0, 1, Const.LGRAYLINECOLOR);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.OHMTXTSTR), 396, -1, 1, Const.KISZEL_COLORWHITE);

            // The labels sit at x 4 and the units at x 396, on rows 23 pixels apart (22, 45, 68
            // …), the same step getmaxindex uses for the cable table.
            WriteTxtToBmp(null, ref ParEdit.bitmap, 	// Nominal trans level	(x/10)
                txt.GetText(txt.NOMTXSTR), 4, 22, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.DBRSTR), 396, 22, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Max loss 1020 Hz	(x/10)
                txt.GetText(txt.MAXLOSSSTR), 4, 45, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.DBSTR), 396, 45, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Max noise level 	(x/10)
                txt.GetText(txt.MAXNOISESTR), 4, 68, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.DBM0PSTR), 396, 68, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Max total distortion	(x/10)
                txt.GetText(txt.MAXTOTDISTSTR), 4, 91, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.DBSTR), 396, 91, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Conditioning tone (in dBm0)(x/10)
                txt.GetText(txt.CONDTONESTR), 4, 114, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.DBM0STR), 396, 114, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Max phase jitter
                txt.GetText(txt.MAXPHJITSTR), 4, 137, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.DEGREESTR), 396, 137, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Max frequency error(x/10)
                txt.GetText(txt.MAXFREQERRORSTR), 4, 160, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.HZSTR), 396, 160, 1, Const.KISZEL_COLORWHITE);


            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Amplitude hit threshold
                txt.GetText(txt.AMPLITUDEHIT_THRESHOLDSTR), 4, 183, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.DBSTR), 396, 183, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Phase hit threshold
                txt.GetText(txt.PHASEHIT_THRESHOLDSTR), 4, 206, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.DEGREESTR), 396, 206, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Interrupt thershold
                txt.GetText(txt.INTERRTHRESHSTR), 4, 229, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.DBSTR), 396, 229, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Impulse noise threshold
                txt.GetText(txt.IIMPULSE_NOISE_THRESHOLDSTR), 4, 252, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap,
                txt.GetText(txt.DBM0STR), 396, 252, 1, Const.KISZEL_COLORWHITE);

            // The four count rows have no unit label, matching the null unit passed by their
            // editors.
            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Max amplitude hit count
                txt.GetText(txt.MAXAMPLHITCOUNTSTR), 4, 275, 0, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Max phase hit cobt
                txt.GetText(txt.MAXPHASEHITCOUNTSTR), 4, 298, 0, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Max interrupr count
                txt.GetText(txt.MAXINTERRCOUNTSTR), 4, 321, 0, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Máx impulse noise count
                txt.GetText(txt.MAXIMPNOISECOUNTSTR), 4, 344, 0, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Group delay reference
                txt.GetText(txt.GROUDELREFSTR), 4, 367, 0, Const.KISZEL_COLORWHITE);

            // On the system page the button to itself is disabled and blanked; the other two lead
            // to the circuit and cable pages.
            fb2.Enabled = true;
            fb3.Enabled = false;
            fb4.Enabled = true;
            fb2.Text = txt.GetText(txt.CIRCUITSTR);
            fb3.Text = "";
            fb4.Text = txt.GetText(txt.CABLESTR);
            HeadMenu.Text = txt.GetText(txt.SYSPARAMETERSSTR);

            // The values are drawn after the labels. savecheck then enables saving, which also
            // takes effect in Create mode.
            sysparview();
            savecheck();
        }


        private void cablepar()
        {
            // The name "cp" is what ClickTimer_Tick tests to route clicks to Feldolg_Cable and the
            // cable layout table.
            ParEdit.picturebox = CreatePicFromFile("cp", "paredit\\cablepar_vf.bmp", 10, 54);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += new MouseEventHandler(ParEdit.picture_MouseDown);

            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;
            // Column headers at fixed pixel positions. The limit cells below take their positions
            // from VFData.VF_cable_struct instead.
            WriteTxtToBmp(null, ref ParEdit.bitmap,    // Titles 
                txt.GetText(txt.FRSTR), 27, 12, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.HZSTR), 27, 35, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.LOSSSTR), 119, 0, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.DBSTR), 119, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.MINSTR), 87, 46, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.MAXSTR), 152, 46, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.IMPEDANCESTR), 248, 0, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.OHMSTR), 248, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.MINSTR), 216, 46, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.MAXSTR), 281, 46, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.RETLSTR), 346, 0, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.DBSTR), 346, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.MINSTR), 346, 46, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.LCLSTR), 411, 0, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.DBSTR), 411, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.MINSTR), 411, 46, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.NEXTSTR), 476, 0, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.DBSTR), 476, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.MINSTR), 476, 46, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.FEXTSTR), 540, 0, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.DBSTR), 540, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.MINSTR), 540, 46, 1, Const.KISZEL_COLORWHITE);

            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.GRDELSTR), 605, 0, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.MSECSTR), 605, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, 
                txt.GetText(txt.MAXSTR), 605, 46, 1, Const.KISZEL_COLORWHITE);

            // On the cable page its own button is disabled and blanked; the other two lead to the
            // circuit and system pages.
            fb2.Enabled = true;
            fb3.Enabled = true;
            fb4.Enabled = false;
            fb2.Text = txt.GetText(txt.CIRCUITSTR);
            fb3.Text = txt.GetText(txt.SYSTEMSTR);
            fb4.Text = "";
            HeadMenu.Text = txt.GetText(txt.CABLEPARAMETERSTR);

            // Each column has its own scale. Frequency is in Hz; loss, return loss, balance, NEXT
            // and FEXT are in hundredths shown with one decimal (1250 → "12.5"); impedance is in
            // tenths shown as an integer (6000 → "600"); group delay is in thousandths (2500 →
            // "2.5").
            for (int i = 0; i < 12; i++)  /* register the freq response limits */
            {
                /* frequency values */
                if (AutoTestData.t.vffreqresplim[0, i] != NO_LIMIT)
                {
                    // Cells holding NO_LIMIT are skipped, so switched-off limits leave their cells
                    // blank.
                    ParEdit.GetPosition(VFData.VF_cable_struct, VFData.FR[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.vffreqresplim[0, i].ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                /* loss min values */
                if (AutoTestData.t.vffreqresplim[1, i] != NO_LIMIT)
                {
                    ParEdit.GetPosition(VFData.VF_cable_struct, VFData.LOSS_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, String.Format("{0:0.0}", (AutoTestData.t.vffreqresplim[1, i] / 100.0f)),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                /* loss max values */
                if (AutoTestData.t.vffreqresplim[2, i] != NO_LIMIT)
                {
                    ParEdit.GetPosition(VFData.VF_cable_struct, VFData.LOSS_MAX[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, String.Format("{0:0.0}", (AutoTestData.t.vffreqresplim[2, i] / 100.0f)),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                /* impedance min values */
                if (AutoTestData.t.vffreqresplim[3, i] != NO_LIMIT)
                {
                    ParEdit.GetPosition(VFData.VF_cable_struct, VFData.IMP_MIN[i]);
                    // Integer division truncates, so 6009 is drawn as "600". IMP_MIN_Edit erases
                    // with the same formula.
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.vffreqresplim[3, i]) / 10).ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                /* impedance max values */
                if (AutoTestData.t.vffreqresplim[4, i] != NO_LIMIT)
                {
                    ParEdit.GetPosition(VFData.VF_cable_struct, VFData.IMP_MAX[i]);
                    // Drawn with truncating division here, while IMP_MAX_Edit formats with
                    // rounding. Both give the same text for stored multiples of ten, which is what
                    // its dialog writes back.
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((AutoTestData.t.vffreqresplim[4, i]) / 10).ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                /* return loss min values */
                if (AutoTestData.t.vffreqresplim[5, i] != NO_LIMIT)
                {
                    ParEdit.GetPosition(VFData.VF_cable_struct, VFData.RETL_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[5, i] / 100.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                /* balance min values */
                if (AutoTestData.t.vffreqresplim[6, i] != NO_LIMIT)
                {
                    ParEdit.GetPosition(VFData.VF_cable_struct, VFData.BAL_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[6, i] / 100.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                /* NEXT min values */
                if (AutoTestData.t.vffreqresplim[7, i] != NO_LIMIT)
                {
                    ParEdit.GetPosition(VFData.VF_cable_struct, VFData.NEXT_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[7, i] / 100.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                /* FEXT min values */
                if (AutoTestData.t.vffreqresplim[8, i] != NO_LIMIT)
                {
                    ParEdit.GetPosition(VFData.VF_cable_struct, VFData.FEXT_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[8, i] / 100.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                /* group delay max values */
                if (AutoTestData.t.vffreqresplim[9, i] != NO_LIMIT)
                {
                    ParEdit.GetPosition(VFData.VF_cable_struct, VFData.GDEL_MAX[i]);
                    // A stored 2500 gives 2.5 and is drawn as "2.5".
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[9, i] / 1000.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
        }

        // Circuit ertekerek kiirasa
        private void writecircuit(Color color)
        {
            // vsetbuttonnum 1, 2 and 3 select the passive, active and switched-network texts.
            ParEdit.GetPosition(VFData.VF_morepar1_struct, VFData.CIRCUIT);
            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 1:
                    tmpstr = txt.GetText(txt.PASSIVESTR);
                    break;
                case 2:
                    tmpstr = txt.GetText(txt.ACTIVESTR);
                    break;
                case 3:
                    tmpstr = txt.GetText(txt.SWITCHEDSTR);
                    break;
            }
            WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos,
                1, color);

        }
        // Recdelay ertekerek kiirasa
        private void writedelay(Color color)
        {
            // Draws on bitmap1, the second circuit page, at the position looked up from the
            // receiver-delay table.
            ParEdit.GetPosition(VFData.VF_morepar2_struct, VFData.RECDELAY);
            WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.recdelay.ToString(),
                ParEdit.XPos, ParEdit.YPos, 1, color);
        }

        // Telefonszam ertekerek kiirasa
        private void writephnum(Color color)
        {
            ParEdit.GetPosition(VFData.VF_morepar3_struct, VFData.PHONENUMBER);
            // "T" and "P" are drawn as a single space, so a new setup with phnumber "T" shows an
            // empty field.
            if ((AutoTestData.AutomaticSetup.phnumber == "T") || (AutoTestData.AutomaticSetup.phnumber == "P"))
            {
                tmpstr = " ";
            }
            else
            {
                tmpstr = AutoTestData.AutomaticSetup.phnumber;
            }
            // Drawn at a fixed position on bitmap2, the third circuit page.
            WriteTxtToBmp(null, ref ParEdit.bitmap2, tmpstr,
                310, -1, 1, color);
        }

        #endregion

        #region More Parameters Edit

        /// <summary>
        /// Circuit Edit
        /// </summary>
        private void CIRCUIT_Edit()
        {
            // The current circuit text is erased first, because the redraw after the dialog may
            // write a different, shorter text at the same place.
            writecircuit(Const.BGCOLOR);    // Hatter szinnel kell beirni
            SelectCircuit SC = new SelectCircuit();
            // The dialog result is not checked. The switch below reads vsetbuttonnum as it stands
            // when the dialog closes.
            SC.ShowDialog();
            SC = null;
            // The visibility rules match morepar: type 1 hides both extra pages, type 2 shows only
            // the delay page and type 3 shows both. Each newly shown page has its value redrawn.
            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 1:     // " Passive link"
                    AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                    ParEdit.picturebox1.Visible = false;
                    ParEdit.picturebox2.Visible = false;
                    break;
                case 2:     // " Active link"
                    AutoTestData.AutomaticSetup.vsetbuttonnum = 2;
                    ParEdit.picturebox1.Visible = true;
                    writedelay(Const.KISZEL_COLORWHITE);
                    ParEdit.picturebox2.Visible = false;
                    break;
                case 3:     //"Switched net"
                    AutoTestData.AutomaticSetup.vsetbuttonnum = 3;
                    ParEdit.picturebox1.Visible = true;
                    writedelay(Const.KISZEL_COLORWHITE);
                    ParEdit.picturebox2.Visible = true;
                    writephnum(Const.KISZEL_COLORWHITE);
                    break;
            }
            writecircuit(Const.KISZEL_COLORWHITE);
            // All three boxes are refreshed, because any of them may have changed visibility or
            // text.
            ParEdit.picturebox.Refresh();
            ParEdit.picturebox1.Refresh();
            ParEdit.picturebox2.Refresh();
        }

        // RECDELAY szerkeztes
        private void RECDELAY_Edit()
        {
            // The position is set before writedelay erases the current delay with BGCOLOR.
            ParEdit.GetPosition(VFData.VF_morepar2_struct, VFData.RECDELAY);
            writedelay(Const.BGCOLOR);    // Hatter szinnel kell beirni
            // The current delay is loaded into @var.SimpleInputInt before the dialog opens, and
            // the fifth constructor argument is true, as in every editor branch that preloads a
            // value.
            @var.SimpleInputInt = AutoTestData.AutomaticSetup.recdelay;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.RECEIVERDELAYSTR), txt.GetText(txt.RECEIVERDELAYSTR), txt.GetText(txt.SECSTR), true, true, 0, 10, 0);
            DialogResult res = SI.ShowDialog();
            SI = null;
            // On Cancel the old delay is kept and simply redrawn in white.
            if (res == DialogResult.OK)
                AutoTestData.AutomaticSetup.recdelay = @var.SimpleInputInt;
            writedelay(Const.KISZEL_COLORWHITE);    // visszairja, mondjuk mas szinnel
            ParEdit.picturebox1.Refresh();
        }

        // Phone number szerkeztes
        private void PHONENUMBER_Edit()
        {
            // The old number is erased first. The PhoneNumber dialog gets the current string, and
            // the redraw reads phnumber again after it closes.
            writephnum(Const.BGCOLOR);    // Hatter szinnel kell beirni
            PhoneNumber PH = new PhoneNumber(AutoTestData.AutomaticSetup.phnumber);
            PH.ShowDialog();
            PH = null;
            writephnum(Const.KISZEL_COLORWHITE);    // visszairja, mondjuk mas szinnel
            ParEdit.picturebox2.Refresh();
        }

        private void morepar()
        {
            // Builds three stacked boxes: "mp1" is always shown, "mp2" only for circuit types 2
            // and 3, and "mp3" only for type 3. ClickTimer_Tick checks each box under its own
            // ClickExist flag.
            ParEdit.picturebox = CreatePicFromFile("mp1", "paredit\\more1_vf.bmp", 105, 150);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += new MouseEventHandler(ParEdit.picture_MouseDown);
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;

            WriteTxtToBmp(null, ref ParEdit.bitmap,		// Circuit type
                txt.GetText(txt.CIRCUITTYPESTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            // writecircuit draws on ParEdit.bitmap, so bitmap must be assigned before this call.
            writecircuit(Const.KISZEL_COLORWHITE);    // Kiirja a circuit erteket

            ParEdit.picturebox1 = CreatePicFromFile("mp2", "paredit\\more2_vf.bmp", 105, 174);
            if (AutoTestData.AutomaticSetup.vsetbuttonnum == 2 || AutoTestData.AutomaticSetup.vsetbuttonnum == 3)
                ParEdit.picturebox1.Visible = true;
            else
                ParEdit.picturebox1.Visible = false;
            // Hidden boxes still get their handler and text, so CIRCUIT_Edit only has to switch
            // Visible when the type changes.
            ParEdit.picturebox1.MouseDown += new MouseEventHandler(ParEdit.picture1_MouseDown);
            ParEdit.bitmap1 = (Bitmap)ParEdit.picturebox1.Image;

            WriteTxtToBmp(null, ref ParEdit.bitmap1,	// Receiver Delay [s]
                txt.GetText(txt.RECEIVERDELAYSTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            // writedelay draws on bitmap1, so bitmap1 must be assigned first.
            writedelay(Const.KISZEL_COLORWHITE);    // Kiirja the value

            WriteTxtToBmp(null, ref ParEdit.bitmap1,    // s
                txt.GetText(txt.SECSTR), 446, -1, 0, Const.KISZEL_COLORWHITE);

            ParEdit.picturebox2 = CreatePicFromFile("mp3", "paredit\\more1_vf.bmp", 105, 198);
            if (AutoTestData.AutomaticSetup.vsetbuttonnum == 3)
                ParEdit.picturebox2.Visible = true;
            else
                ParEdit.picturebox2.Visible = false;
            ParEdit.picturebox2.MouseDown += new MouseEventHandler(ParEdit.picture2_MouseDown);
            ParEdit.bitmap2 = (Bitmap)ParEdit.picturebox2.Image;

            WriteTxtToBmp(null, ref ParEdit.bitmap2,	// Telephone client is
                txt.GetText(txt.TELCLIENTESTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            // writephnum draws on bitmap2, which was assigned just above.
            writephnum(Const.KISZEL_COLORWHITE);    // Kiirja the value

            // On the circuit page its own button is disabled and blanked; the other two lead to
            // the system and cable pages.
            fb2.Enabled = false;
            fb3.Enabled = true;
            fb4.Enabled = true;
            fb2.Text = "";
            fb3.Text = txt.GetText(txt.SYSTEMSTR);
            fb4.Text = txt.GetText(txt.CABLESTR);
            HeadMenu.Text =  txt.GetText(txt.CIRCUITSTR);
        }
        #endregion

        #region System Parameters Edit

        // giving back the value of max fr on catched index
        private int getmaxindex(int index)
        {
            // Moves a click back to the first empty row after the filled frequency rows, so the
            // table fills without gaps. With rows 0 and 1 filled, a click on row 5 walks 5→4→3→2
            // and stops because row 1 holds a frequency. Both Y positions move up 3 × 23 = 69
            // pixels. Row 0 is never moved.
            if (0 == index) return index;
            while (index > 0)
            {
                if (AutoTestData.t.vffreqresplim[0, index - 1] == NO_LIMIT)
                {
                    index--;
                    ParEdit.Fr_YPos -= 23;
                    ParEdit.YPos -= 23;
                }
                else break;
            }
            return index;
        }

        /// <summary>
        /// Automatikus Teszt: VF Frequency szerkesztese
        /// </summary>
        private void FR_Edit(int index)
        {
            // Row clamping runs first so that the position lookup and the bounds below use the
            // adjusted row.
            index = getmaxindex(index);
            ParEdit.GetPosition(VFData.VF_cable_struct, VFData.FR[index]);		// Meg kell hatarozni az irasi poziciot

            // A szerkesztes elott  torolni kell a szerkesztendo adatokat:  VT's:
            if (AutoTestData.t.vffreqresplim[0, index] > 0)
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.vffreqresplim[0, index].ToString(),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);

            // Editalasi tartomany meghatarozasa
            VFFMin = 200;
            VFFMax = 3600;
            // Row 0 may start at 1 Hz. Later rows start at the previous row's frequency and end at
            // the next filled row's frequency, or 3600. With rows 300, 1000, 3000, editing row 1
            // gives bounds 300 and 3000.
            if (index == 0)
                VFFMin = 1;
            else
                VFFMin = AutoTestData.t.vffreqresplim[0, index - 1];
            // The index < 11 test keeps index + 1 inside the table. The upper bound comes from the
            // next row only when that row holds a frequency, and otherwise stays at 3600.
            if (index < 11 && (AutoTestData.t.vffreqresplim[0, index + 1] > 0))
                VFFMax = AutoTestData.t.vffreqresplim[0, index + 1];

            // frekvencia szerkesztese
            SimpleInput SI = new SimpleInput(txt.GetText(txt.FREQENCYSTR), txt.GetText(txt.FREQENCYSTR),
                 txt.GetText(txt.HZSTR), true, false, VFFMin, VFFMax, 0, NO_LIMIT);
            DialogResult res = SI.ShowDialog();
            SI = null;
            // OK stores the dialog's integer as a short. Cancel keeps the old value, which the
            // redraw below writes back.
            if (res == DialogResult.OK)
                AutoTestData.t.vffreqresplim[0, index] = (short)@var.SimpleInputInt;

            // Visszairas
            if (AutoTestData.t.vffreqresplim[0, index] != NO_LIMIT)
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.vffreqresplim[0, index].ToString(),
                ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
        }

        /// <summary>
        /// Automatikus Teszt: VF Loss minimum szerkesztese
        /// </summary>
        private void LOSS_MIN_Edit(int index)
        {
            // Loss cells are stored in hundredths, but the dialog works in tenths. For example,
            // 350 is preloaded as 35, an entry of 42 is stored as 420, and 420 is drawn as "4.2".
            index = getmaxindex(index);
            ParEdit.GetPosition(VFData.VF_cable_struct, VFData.LOSS_MIN[index]);		// Meg kell hatarozni az irasi poziciot

            // A szerkesztes elott  torolni kell a szerkesztendo adatokat:  VT's:
            if (AutoTestData.t.vffreqresplim[1, index] != NO_LIMIT)
            {
                tmpstr = String.Format("{0:0.0}", AutoTestData.t.vffreqresplim[1, index] / 100.0f);
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                    ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);

                // Preloading @var.SimpleInputInt goes with a true fifth argument. The empty-cell
                // branch below passes false and loads no value.
                @var.SimpleInputInt = AutoTestData.t.vffreqresplim[1, index] / 10;
                SimpleInput SI = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR),
                    txt.GetText(txt.DBSTR), true, true, 0, 900, 1, NO_LIMIT);
                DialogResult res = SI.ShowDialog();
                if (res == DialogResult.OK)
                {
                    // The sentinel is stored as it is, because NO_LIMIT × 10 does not fit in a
                    // short.
                    if (@var.SimpleInputInt == NO_LIMIT)
                        AutoTestData.t.vffreqresplim[1, index] = NO_LIMIT;
                    else
                        AutoTestData.t.vffreqresplim[1, index] = (short)(@var.SimpleInputInt * 10);
                }
                SI = null;
            }
            else
            {
                // The cell is empty, so there is nothing to erase and no value to preload.
                SimpleInput SI = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR),
                    txt.GetText(txt.DBSTR), true, false, 0, 900, 1, NO_LIMIT);
                DialogResult res = SI.ShowDialog();
                if (res == DialogResult.OK)
                {
                    if (@var.SimpleInputInt == NO_LIMIT)
                        AutoTestData.t.vffreqresplim[1, index] = NO_LIMIT;
                    else
                        AutoTestData.t.vffreqresplim[1, index] = (short)(@var.SimpleInputInt * 10);
                }
                SI = null;
            }
            // Visszairas
            if (AutoTestData.t.vffreqresplim[1, index] != NO_LIMIT)
            {
                tmpstr = String.Format("{0:0.0}", AutoTestData.t.vffreqresplim[1, index] / 100.0f);
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        /// <summary>
        /// Automatikus Teszt: VF Loss maximum szerkesztese
        /// </summary>
        private void LOSS_MAX_Edit(int index)
        {
            // The same hundredths-to-tenths conversion as LOSS_MIN_Edit, applied to row 2 of the
            // limit table.
            index = getmaxindex(index);
            ParEdit.GetPosition(VFData.VF_cable_struct, VFData.LOSS_MAX[index]);		// Meg kell hatarozni az irasi poziciot

            // A szerkesztes elott  torolni kell a szerkesztendo adatokat:  VT's:
            if (AutoTestData.t.vffreqresplim[2, index] != NO_LIMIT)
            {
                tmpstr = String.Format("{0:0.0}", AutoTestData.t.vffreqresplim[2, index] / 100.0f);
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                    ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                // 350 hundredths is preloaded as 35 tenths; the OK branch multiplies back by ten.
                @var.SimpleInputInt = AutoTestData.t.vffreqresplim[2, index] / 10;
                SimpleInput SI = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR),
                    txt.GetText(txt.DBSTR), true, true, 0, 900, 1, NO_LIMIT);
                DialogResult res = SI.ShowDialog();
                if (res == DialogResult.OK)
                {
                    if (@var.SimpleInputInt == NO_LIMIT)
                        AutoTestData.t.vffreqresplim[2, index] = NO_LIMIT;
                    else
                        AutoTestData.t.vffreqresplim[2, index] = (short)(@var.SimpleInputInt * 10);
                }
                SI = null;
            }
            else
            {
                SimpleInput SI = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR),
                    txt.GetText(txt.DBSTR), true, false, 0, 900, 1, NO_LIMIT);
                DialogResult res = SI.ShowDialog();
                if (res == DialogResult.OK)
                {
                    if (@var.SimpleInputInt == NO_LIMIT)
                        AutoTestData.t.vffreqresplim[2, index] = NO_LIMIT;
                    else
                        AutoTestData.t.vffreqresplim[2, index] = (short)(@var.SimpleInputInt * 10);
                }
                SI = null;
            }
            // Visszairas
            if (AutoTestData.t.vffreqresplim[2, index] != NO_LIMIT)
            {
                tmpstr = String.Format("{0:0.0}", AutoTestData.t.vffreqresplim[2, index] / 100.0f);
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        /// <summary>
        /// Automatikus Teszt: VF Impedance minimum szerkesztese
        /// </summary>
        private void IMP_MIN_Edit(int index)
        {
            // Impedance is stored in tenths of an ohm and edited in whole ohms: 6000 is preloaded
            // as 600, and an entry of 650 is stored as 6500.
            index = getmaxindex(index);
            ParEdit.GetPosition(VFData.VF_cable_struct, VFData.IMP_MIN[index]);		// Meg kell hatarozni az irasi poziciot

            // A szerkesztes elott  torolni kell a szerkesztendo adatokat:  VT's:
            if (AutoTestData.t.vffreqresplim[3, index] != NO_LIMIT)
            {
                tmpstr = String.Format("{0}", AutoTestData.t.vffreqresplim[3, index] / 10);
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                    ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.vffreqresplim[3, index] != NO_LIMIT)
            {
                @var.SimpleInputInt = AutoTestData.t.vffreqresplim[3, index] / 10;
                SimpleInput SI = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MINIMUMSTR),
                    txt.GetText(txt.OHMSTR), true, true, 0, 3000, 0, NO_LIMIT);

                SIres = SI.ShowDialog();
                SI = null;
            }
            else
            {
                SimpleInput SI = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MINIMUMSTR),
                    txt.GetText(txt.OHMSTR), true, false, 0, 3000, 0, NO_LIMIT);
                SIres = SI.ShowDialog();
                SI = null;
            }
            // SIres was set in whichever branch ran, so Cancel skips the store and the old value
            // is redrawn.
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vffreqresplim[3, index] = NO_LIMIT;
                else
                    AutoTestData.t.vffreqresplim[3, index] = (short)(@var.SimpleInputInt * 10);
            }

            // Visszairas
            if (AutoTestData.t.vffreqresplim[3, index] != NO_LIMIT)
            {
                tmpstr = String.Format("{0}", AutoTestData.t.vffreqresplim[3, index] / 10);
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        /// <summary>
        /// Automatikus Teszt: VF Impedance maximum szerkesztese
        /// </summary>
        private void IMP_MAX_Edit(int index)
        {
            index = getmaxindex(index);
            ParEdit.GetPosition(VFData.VF_cable_struct, VFData.IMP_MAX[index]);		// Meg kell hatarozni az irasi poziciot

            // A szerkesztes elott  torolni kell a szerkesztendo adatokat:  VT's:
            if (AutoTestData.t.vffreqresplim[4, index] != NO_LIMIT)
            {
                // Rounded to the nearest ohm: 6004 becomes "600" and 6005 becomes "601". The erase
                // here and the redraw below use the same formula, so the old text is covered
                // exactly.
                tmpstr = String.Format("{0}", (int)((AutoTestData.t.vffreqresplim[4, index] + 5) / 10.0f));
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                    ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.vffreqresplim[4, index] != NO_LIMIT)
            {
                // Truncated for the dialog, so 6005 is offered as 600 even though "601" was drawn.
                @var.SimpleInputInt = AutoTestData.t.vffreqresplim[4, index] / 10;
                SimpleInput SI = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MAXIMUMSTR),
                    txt.GetText(txt.OHMSTR), true, true, 0, 3000, 0, NO_LIMIT);

                SIres = SI.ShowDialog();
                SI = null;
            }
            else
            {
                SimpleInput SI = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MAXIMUMSTR),
                    txt.GetText(txt.OHMSTR), true, false, 0, 3000, 0, NO_LIMIT);
                SIres = SI.ShowDialog();
                SI = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vffreqresplim[4, index] = NO_LIMIT;
                else
                    AutoTestData.t.vffreqresplim[4, index] = (short)(@var.SimpleInputInt * 10);
            }

            // Visszairas
            if (AutoTestData.t.vffreqresplim[4, index] != NO_LIMIT)
            {
                tmpstr = String.Format("{0}", (int)((AutoTestData.t.vffreqresplim[4, index] + 5) / 10.0f));
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        /// <summary>
        /// Automatikus Teszt: VF Longitudinal Balance (LCL) minimum szerkesztese
        /// </summary>
        private void LCL_MIN_Edit(int index)
        {
            // Row 0 has no balance cell to edit, so such clicks return before any drawing.
            if (0 == index) return;
            index = getmaxindex(index);
            // Balance limits are kept in row 6 of the table and laid out with the BAL_MIN
            // positions.
            ParEdit.GetPosition(VFData.VF_cable_struct, VFData.BAL_MIN[index]);		// Meg kell hatarozni az irasi poziciot

            // A szerkesztes elott  torolni kell a szerkesztendo adatokat:  VT's:
            if (AutoTestData.t.vffreqresplim[6, index] != NO_LIMIT)
            {
                tmpstr = String.Format("{0:0.0}", AutoTestData.t.vffreqresplim[6, index] / 100.0f);
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                    ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.vffreqresplim[6, index] != NO_LIMIT)
            {
                // Hundredths on screen, tenths in the dialog, as for loss: 400 is preloaded as 40.
                @var.SimpleInputInt = AutoTestData.t.vffreqresplim[6, index] / 10;
                SimpleInput SI = new SimpleInput(txt.GetText(txt.LCLSTR), txt.GetText(txt.MINIMUMSTR),
                    txt.GetText(txt.DBSTR), true, true, 0, 900, 1, NO_LIMIT);

                SIres = SI.ShowDialog();
                SI = null;
            }
            else
            {
                SimpleInput SI = new SimpleInput(txt.GetText(txt.LCLSTR), txt.GetText(txt.MINIMUMSTR),
                    txt.GetText(txt.DBSTR), true, false, 0, 900, 1, NO_LIMIT);
                SIres = SI.ShowDialog();
                SI = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vffreqresplim[6, index] = NO_LIMIT;
                else
                    AutoTestData.t.vffreqresplim[6, index] = (short)(@var.SimpleInputInt * 10);
            }

            // Visszairas
            if (AutoTestData.t.vffreqresplim[6, index] != NO_LIMIT)
            {
                tmpstr = String.Format("{0:0.0}", AutoTestData.t.vffreqresplim[6, index] / 100.0f);
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr,
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        /// <summary>
        /// Automatikus Teszt: VF Return loss minimum szerkesztese
        /// </summary>
        private void RETL_MIN_Edit(int index)
        {
            // Return loss uses row 5 and the same hundredths/tenths conversion as the loss
            // editors.
            index = getmaxindex(index);
            ParEdit.GetPosition(VFData.VF_cable_struct, VFData.RETL_MIN[index]);		// Meg kell hatarozni az irasi poziciot

            // A szerkesztes elott  torolni kell a szerkesztendo adatokat:  VT's:
            if (AutoTestData.t.vffreqresplim[5, index] != NO_LIMIT)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[5, index] / 100.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.vffreqresplim[5, index] != NO_LIMIT)
            {
                @var.SimpleInputInt = AutoTestData.t.vffreqresplim[5, index] / 10;
                SimpleInput SI = new SimpleInput(txt.GetText(txt.RETURNLOSSSTR), txt.GetText(txt.MINIMUMSTR),
                    txt.GetText(txt.DBSTR), true, true, 0, 900, 1, NO_LIMIT);

                SIres = SI.ShowDialog();
                SI = null;
            }
            else
            {
                SimpleInput SI = new SimpleInput(txt.GetText(txt.RETURNLOSSSTR), txt.GetText(txt.MINIMUMSTR),
                    txt.GetText(txt.DBSTR), true, false, 0, 900, 1, NO_LIMIT);
                SIres = SI.ShowDialog();
                SI = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vffreqresplim[5, index] = NO_LIMIT;
                else
                    AutoTestData.t.vffreqresplim[5, index] = (short)(@var.SimpleInputInt * 10);
            }

            // Visszairas
            if (AutoTestData.t.vffreqresplim[5, index] != NO_LIMIT)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[5, index] / 100.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        /// <summary>
        /// Automatikus Teszt: VF NEXT minimum szerkesztese
        /// </summary>
        private void NEXT_MIN_Edit(int index)
        {
            // NEXT uses row 7 with the same conversion: 550 hundredths is drawn as "5.5" and
            // preloaded as 55.
            index = getmaxindex(index);
            ParEdit.GetPosition(VFData.VF_cable_struct, VFData.NEXT_MIN[index]);		// Meg kell hatarozni az irasi poziciot

            // A szerkesztes elott  torolni kell a szerkesztendo adatokat:  VT's:
            if (AutoTestData.t.vffreqresplim[7, index] != NO_LIMIT)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[7, index] / 100.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.vffreqresplim[7, index] != NO_LIMIT)
            {
                @var.SimpleInputInt = AutoTestData.t.vffreqresplim[7, index] / 10;
                SimpleInput SI = new SimpleInput(txt.GetText(txt.NEXTSTR), txt.GetText(txt.MINIMUMSTR),
                    txt.GetText(txt.DBSTR), true, true, 0, 900, 1, NO_LIMIT);

                SIres = SI.ShowDialog();
                SI = null;
            }
            else
            {
                SimpleInput SI = new SimpleInput(txt.GetText(txt.NEXTSTR), txt.GetText(txt.MINIMUMSTR),
                    txt.GetText(txt.DBSTR), true, false, 0, 900, 1, NO_LIMIT);
                SIres = SI.ShowDialog();
                SI = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vffreqresplim[7, index] = NO_LIMIT;
                else
                    AutoTestData.t.vffreqresplim[7, index] = (short)(@var.SimpleInputInt * 10);
            }

            // Visszairas
            if (AutoTestData.t.vffreqresplim[7, index] != NO_LIMIT)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[7, index] / 100.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        /// <summary>
        /// Automatikus Teszt: VF FEXT minimum szerkesztese
        /// </summary>
        private void FEXT_MIN_Edit(int index)
        {
            // FEXT uses row 8 with the same conversion and NO_LIMIT handling.
            index = getmaxindex(index);
            ParEdit.GetPosition(VFData.VF_cable_struct, VFData.FEXT_MIN[index]);		// Meg kell hatarozni az irasi poziciot

            // A szerkesztes elott  torolni kell a szerkesztendo adatokat:  VT's:
            if (AutoTestData.t.vffreqresplim[8, index] != NO_LIMIT)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[8, index] / 100.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }

            if (AutoTestData.t.vffreqresplim[8, index] != NO_LIMIT)
            {
                @var.SimpleInputInt = AutoTestData.t.vffreqresplim[8, index] / 10;
                SimpleInput SI = new SimpleInput(txt.GetText(txt.FEXTSTR), txt.GetText(txt.MINIMUMSTR),
                    txt.GetText(txt.DBSTR), true, true, 0, 900, 1, NO_LIMIT);

                SIres = SI.ShowDialog();
                SI = null;
            }
            else
            {
                SimpleInput SI = new SimpleInput(txt.GetText(txt.FEXTSTR), txt.GetText(txt.MINIMUMSTR),
                    txt.GetText(txt.DBSTR), true, false, 0, 900, 1, NO_LIMIT);
                SIres = SI.ShowDialog();
                SI = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vffreqresplim[8, index] = NO_LIMIT;
                else
                    AutoTestData.t.vffreqresplim[8, index] = (short)(@var.SimpleInputInt * 10);
            }

            // Visszairas
            if (AutoTestData.t.vffreqresplim[8, index] != NO_LIMIT)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqresplim[8, index] / 100.0f).ToString("0.0"),
                    ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }

        /// <summary>
        /// Automatikus Teszt: VF GDEL 
        /// itt nem lehet szerkeszteni
        /// </summary>
        private void GDEL_MAX_Edit(int index)
        {
            // Opens no dialog and draws the fixed text at whatever position was last looked up, so
            // the stored group-delay limits are not changed here.
            WriteTxtToBmp(null, ref ParEdit.bitmap, "gdel",
                 ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
        }

        /// <summary>
        /// Automatikus Teszt: VF IMPEDANCE
        /// </summary>
        private void IMPEDANCE_edit()
        {
        }
        /// <summary>
        /// Automatikus Teszt: VF NOMINAL_TX_LEVEL
        /// </summary>
        private void NOMINAL_TX_LEVEL_Edit()
        {
            // This field has no off state: its dialog gets no NO_LIMIT argument, and the current
            // value is always preloaded.
            view_vfnomtxlev(Const.BGCOLOR);   // hatter szinnel torli, ha volt ott valami.
            @var.SimpleInputInt = AutoTestData.t.vfnomtxlev;  // eltarolja, amit kiirogettunk
            SimpleInput SI = new SimpleInput(txt.GetText(txt.NOMTXSTR), txt.GetText(txt.NOMTXSTR),
                txt.GetText(txt.DBRSTR), 
                true, true, -200, 100, 1);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                // The dialog value is stored in tenths without conversion, so a returned -35 is
                // drawn as "-3.5".
                AutoTestData.t.vfnomtxlev = (short)@var.SimpleInputInt;
            }
            view_vfnomtxlev(Const.KISZEL_COLORWHITE);     // megint kiirogetjuk
        }
        /// <summary>
        /// Automatikus Teszt: VF MAX_LOSS_1020HZ
        /// </summary>
        private void MAX_LOSS_1020HZ_Edit()
        {
            // The old value is preloaded only when the limit is set; NO_LIMIT may be returned to
            // switch the limit off.
            view_vfloss1020(Const.BGCOLOR);   // hatter szinnel torli, ha volt ott valami.
            if (AutoTestData.t.vfloss1020 != NO_LIMIT)
                @var.SimpleInputInt = AutoTestData.t.vfloss1020;  // eltarolja, amit kiirogettunk
            SimpleInput SI = new SimpleInput(txt.GetText(txt.MAXLOSSSTR), txt.GetText(txt.MAXLOSSSTR),
                                          txt.GetText(txt.DBSTR), 
                                          true, false, -200, 900, 1, NO_LIMIT);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vfloss1020 = NO_LIMIT;
                else
                    AutoTestData.t.vfloss1020 = (short)@var.SimpleInputInt;
            }
            view_vfloss1020(Const.KISZEL_COLORWHITE);     // megint kiirogetjuk
        }
        /// <summary>
        /// Automatikus Teszt: VF MAX_NOISE_LEVEL
        /// </summary>
        private void MAX_NOISE_LEVEL_Edit()
        {
            // Same pattern as the loss limit: erase, preload if set, accept NO_LIMIT and redraw in
            // tenths.
            view_vfnoise(Const.BGCOLOR);   // hatter szinnel torli, ha volt ott valami.
            if (AutoTestData.t.vfnoise != NO_LIMIT) // ha volt mit kiirni, akkor eltarolja, amit kiirogetunk
                @var.SimpleInputInt = AutoTestData.t.vfnoise;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.MAXNOISESTR), txt.GetText(txt.MAXNOISESTR),
                                          txt.GetText(txt.DBM0PSTR), 
                                          true, false, -900, 200, 1, NO_LIMIT);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vfnoise = NO_LIMIT;
                else
                    AutoTestData.t.vfnoise = (short)@var.SimpleInputInt;
            }
            view_vfnoise(Const.KISZEL_COLORWHITE);     // megint kiirogetjuk
        }
        /// <summary>
        /// Automatikus Teszt: VF MAX_TOTAL_DISTORTION
        /// </summary>
        private void MAX_TOTAL_DISTORTION_Edit()
        {
            // Same erase, preload and NO_LIMIT handling as the other tenths-based limits.
            view_vftdist(Const.BGCOLOR);   // hatter szinnel torli, ha volt ott valami.
            if (AutoTestData.t.vftdist != NO_LIMIT) // ha volt mit kiirni, akkor eltarolja, amit kiirogetunk
                @var.SimpleInputInt = AutoTestData.t.vftdist;  
            @var.SimpleInputInt = AutoTestData.t.vftdist;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.MAXTOTDISTSTR), txt.GetText(txt.MAXTOTDISTSTR),
                                          txt.GetText(txt.DBSTR), 
                                          true, false, -900, 200, 1, NO_LIMIT);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vftdist = NO_LIMIT;
                else
                    AutoTestData.t.vftdist = (short)@var.SimpleInputInt;
            }
            view_vftdist(Const.KISZEL_COLORWHITE);     // megint kiirogetjuk
        }
        /// <summary>
        /// Automatikus Teszt: VF CONDITIONING_TONE
        /// </summary>
        private void CONDITIONING_TONE_Edit()
        {
            // The conditioning tone has no off state: the dialog gets no NO_LIMIT argument, and
            // the value returned on OK is stored directly.
            view_vfctone(Const.BGCOLOR);   // hatter szinnel torli, ha volt ott valami.
            @var.SimpleInputInt = AutoTestData.t.vfctone;  // eltarolja, amit kiirogettunk
            SimpleInput SI = new SimpleInput(txt.GetText(txt.CONDTONESTR), txt.GetText(txt.CONDTONESTR),
                                          txt.GetText(txt.DBM0STR), true, true, -200, 0, 1);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                AutoTestData.t.vfctone = (short)@var.SimpleInputInt;
            }
            view_vfctone(Const.KISZEL_COLORWHITE);     // megint kiirogetjuk
        }
        /// <summary>
        /// Automatikus Teszt: VF MAX_PHASE_JITTER
        /// </summary>
        private void MAX_PHASE_JITTER_Edit()
        {
            // No value is preloaded. The result is stored as whole degrees, or NO_LIMIT to switch
            // the check off.
            view_vfjitter(Const.BGCOLOR);   // hatter szinnel torli, ha volt ott valami.
            SimpleInput SI = new SimpleInput(txt.GetText(txt.MAXPHJITSTR), txt.GetText(txt.MAXPHJITSTR), (string)null,
                                          true, false, 1, 45, 0, NO_LIMIT);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vfjitter = NO_LIMIT;
                else
                    AutoTestData.t.vfjitter = (short)@var.SimpleInputInt;
            }
            view_vfjitter(Const.KISZEL_COLORWHITE);     // megint kiirogetjuk
        }
        /// <summary>
        /// Automatikus Teszt: VF MAX_FREQUENCY_ERROR
        /// </summary>
        private void MAX_FREQUENCY_ERROR_Edit()
        {
            // Stored in tenths like the other one-decimal limits. view_vffreqerr finally redraws
            // the value at the looked-up position in the usual one-decimal format.
            view_vffreqerr(Const.BGCOLOR);   // hatter szinnel torli, ha volt ott valami.
            if (AutoTestData.t.vffreqerr != NO_LIMIT) // ha volt mit kiirni, akkor eltarolja, amit kiirogetunk
                @var.SimpleInputInt = AutoTestData.t.vffreqerr;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.FREQENCYSTR), txt.GetText(txt.MAXFREQERRORSTR),
                                          txt.GetText(txt.HZSTR), true, false, 1, 300, 1, NO_LIMIT);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vffreqerr = NO_LIMIT;
                else
                {
                    AutoTestData.t.vffreqerr = (short)@var.SimpleInputInt;
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.vffreqerr / 10.0f).ToString(),
                        ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            view_vffreqerr(Const.KISZEL_COLORWHITE);     // megint kiirogetjuk
        }
        /// <summary>
        /// Automatikus Teszt: VF AMPLITUDE_HIT_THRESHOLD
        /// </summary>
        private void AMPLITUDE_HIT_THRESHOLD_Edit()
        {
            // The dialog gets no arguments. The redraw reads vfahitthr from AutoTestData.t after
            // it closes, so any change the dialog makes there is shown.
            view_vfahitthr(Const.BGCOLOR);
            VFEditAmpHit VAH = new VFEditAmpHit();
            VAH.ShowDialog();
            VAH = null;
            view_vfahitthr(Const.KISZEL_COLORWHITE);
        }
        /// <summary>
        /// Automatikus Teszt: VF PHASE_HIT_THRESHOLD
        /// </summary>
        private void PHASE_HIT_THRESHOLD_Edit()
        {
            view_vfphitthr(Const.BGCOLOR);
            // Phase hit threshold is edited in VFEditPhase in its hit-threshold mode; the redraw
            // reads vfphitthr afterwards.
            VFEditPhase VEP = new VFEditPhase(txt.GetText(txt.PHASEHIT_THRESHOLDSTR), VFEditPhase.EditSys.HitThrshold);
            VEP.ShowDialog();
            VEP = null;
            view_vfphitthr(Const.KISZEL_COLORWHITE);
        }
        /// <summary>
        /// Automatikus Teszt: VF INTERRUPT_THRESHOLD
        /// </summary>
        private void INTERRUPT_THRESHOLD_Edit()
        {
            view_vfintthr(Const.BGCOLOR);
            // The redraw after the dialog reads vfintthr, so any change the dialog stores there
            // becomes visible.
            VFEditIntThr VI = new VFEditIntThr();
            VI.ShowDialog();
            VI = null;
            view_vfintthr(Const.KISZEL_COLORWHITE);
        }
        /// <summary>
        /// Automatikus Teszt: VF IMPULSE_NOISE_THRESHOLD
        /// </summary>
        private void IMPULSE_NOISE_THRESHOLD_Edit()
        {
            view_vfimpnoisethr(Const.BGCOLOR);
            // Always preloaded, and there is no off state. The dialog value is stored as a whole
            // number and drawn unscaled.
            @var.SimpleInputInt = AutoTestData.t.vfimpnoisethr;
            SimpleInput SI = new SimpleInput(txt.GetText(txt.AMPLITUDEHIT_THRESHOLDSTR), txt.GetText(txt.AMPLITUDEHIT_THRESHOLDSTR),
                                          txt.GetText(txt.DBM0STR), true, true, -50, 0, 0);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)
            {
                AutoTestData.t.vfimpnoisethr = (short)@var.SimpleInputInt;
            }
            view_vfimpnoisethr(Const.KISZEL_COLORWHITE);
        }
        /// <summary>
        /// Automatikus Teszt: VF MAX_AMPLITUDE_HIT_COUNT
        /// </summary>
        private void MAX_AMPLITUDE_HIT_COUNT_Edit()
        {
            // Count limits are whole numbers with no unit. NO_LIMIT may be returned to switch the
            // limit off.
            view_vfahitcnt(Const.BGCOLOR);
            SimpleInput SI = new SimpleInput(txt.GetText(txt.MAXAMPLHITCOUNTSTR), txt.GetText(txt.MAXAMPLHITCOUNTSTR),
                                          (string)null, true, false, 0, 10000, 
                                          0, NO_LIMIT);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vfahitcnt = NO_LIMIT;
                else
                    AutoTestData.t.vfahitcnt = (short)@var.SimpleInputInt;
            }
            view_vfahitcnt(Const.KISZEL_COLORWHITE);     // megint kiirogetjuk
        }
        /// <summary>
        /// Automatikus Teszt: VF MAX_PHASE_HIT_COUNT
        /// </summary>
        private void MAX_PHASE_HIT_COUNT_Edit()
        {
            // Same count-limit pattern as the amplitude hit count.
            view_vfphitcnt(Const.BGCOLOR);
            SimpleInput SI = new SimpleInput(txt.GetText(txt.MAXPHASEHITCOUNTSTR), txt.GetText(txt.MAXPHASEHITCOUNTSTR),
                                          (string)null, true, false, 0, 10000, 
                                          0, NO_LIMIT);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vfphitcnt = NO_LIMIT;
                else
                    AutoTestData.t.vfphitcnt = (short)@var.SimpleInputInt;
            }
            view_vfphitcnt(Const.KISZEL_COLORWHITE);     // megint kiirogetjuk
        }
        /// <summary>
        /// Automatikus Teszt: VF MAX_INTERRUPT_COUNT
        /// </summary>
        private void MAX_INTERRUPT_COUNT_Edit()
        {
            // Same count-limit pattern, stored in vfintcnt.
            view_vfintcnt(Const.BGCOLOR);
            SimpleInput SI = new SimpleInput(txt.GetText(txt.MAXINTERRCOUNTSTR), txt.GetText(txt.MAXINTERRCOUNTSTR),
                                          (string)null, true, false, 0, 10000, 
                                          0, NO_LIMIT);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vfintcnt = NO_LIMIT;
                else
                    AutoTestData.t.vfintcnt = (short)@var.SimpleInputInt;
            }
            view_vfintcnt(Const.KISZEL_COLORWHITE);     // megint kiirogetjuk
        }
        /// <summary>
        /// Automatikus Teszt: VF MAX_IMPULSE_NOISE_COUNT
        /// </summary>
        private void MAX_IMPULSE_NOISE_COUNT_Edit()
        {
            // Same count-limit pattern, stored in vfimpnoisecnt.
            view_vfimpnoisecnt(Const.BGCOLOR);
            SimpleInput SI = new SimpleInput(txt.GetText(txt.MAXIMPNOISECOUNTSTR), txt.GetText(txt.MAXIMPNOISECOUNTSTR),
                                          (string)null, true, false, 0, 10000, 
                                          0, NO_LIMIT);
            DialogResult res = SI.ShowDialog();
            SI = null;
            if (res == DialogResult.OK)         // amit visszakaptunk azt belerakja
            {
                if (@var.SimpleInputInt == NO_LIMIT)
                    AutoTestData.t.vfimpnoisecnt = NO_LIMIT;
                else
                    AutoTestData.t.vfimpnoisecnt = (short)@var.SimpleInputInt;
            }
            view_vfimpnoisecnt(Const.KISZEL_COLORWHITE);
        }
        /// <summary>
        /// Automatikus Teszt: VF GROUP_DELAY_REFERENCE
        /// </summary>
        private void GROUP_DELAY_REFERENCE_Edit()
        {
            // The old reference text is erased first. SelectReference gets no arguments, and the
            // redraw reads vfgroupdelref afterwards, so values 0–3 show a text and any other value
            // shows nothing.
            view_vfgroupdelref(Const.BGCOLOR);
            SelectReference SR = new SelectReference();
            SR.ShowDialog();
            SR = null;
            view_vfgroupdelref(Const.KISZEL_COLORWHITE);
        }
        #endregion


    }
}
