/*
 * Edits the parameters of an automatic test setup: bit rates, transmit power, bit load, coding
 * gain, noise margins, cable limit points, upstream and downstream transmit PSD points, and the
 * on/off options on the More page. Each page is made of picture boxes whose bitmaps get labels and
 * values drawn into them. The fb2–fb6 buttons clear the screen with ParEdit.cls and build one
 * page. A 100 ms timer polls ParEdit's click flags, resolves the hit with ParEdit.SearchName
 * against that page's VdslData layout table, and hands ParEdit.ClickedItem to a Feldolg_
 * dispatcher, which calls one *_Edit method. Each editor works on AutoTestData.t or
 * AutoTestData.AutomaticSetup, where -32768 marks an unset value, and system and PSD edits re-run
 * savecheck to decide whether Save is enabled.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace DorroDor
{
    /// <summary>
    /// Members used here but not declared here, such as fb2–fb6, saveButton, startstopButton,
    /// timer1, HeadMenu, CreatePicFromFile and WriteTxtToBmp, come from MeasForm, because this
    /// class is not partial.
    /// </summary>
    class VdslForm : MeasForm
    {
        /// <summary>
        /// Only fixed control state is set up here. Save is visible but stays disabled until
        /// FormInit (Modify mode) or savecheck enables it. The five page buttons stay disabled
        /// until a page builder sets them. ClickTimer is created and wired here but only started by
        /// FormInit, so no clicks are polled before a session begins.
        /// </summary>
        public VdslForm()
        {
            // SaveSetupBin later sets var.measid to 111 before writing, so this value holds only
            // while the form is editing.
            var.measid = 165;
            startstopButton.Visible = false;
            helpButton.Visible = false;
            saveButton.Visible = true;
            saveButton.Enabled = false;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            // The page buttons are wired once, here. Each handler rebuilds its page from scratch,
            // so a button can be pressed any number of times without adding handlers.
            fb2.Click += new EventHandler(fb2_Click);
            fb3.Click += new EventHandler(fb3_Click);
            fb4.Click += new EventHandler(fb4_Click);
            fb5.Click += new EventHandler(fb5_Click);
            fb6.Click += new EventHandler(fb6_Click);
            DisableInfo();
            // ClickTimer is the only path from a mouse click to an edit; the picture boxes'
            // MouseDown events go to ParEdit handlers, and this form reacts on the next tick.
            ClickTimer = new Timer();
            ClickTimer.Interval = 100;
            ClickTimer.Tick += new EventHandler(ClickTimer_Tick);
        }
        /// <summary>
        /// Set by FormInit and read only there, to choose between the Modify and Create start-ups.
        /// </summary>
        ParEdit.EditMode EditMode;
        /// <summary>
        /// Polls every 100 ms. It is switched off while one tick's clicks are handled and disposed
        /// in esc_Click.
        /// </summary>
        Timer ClickTimer;
        /// <summary>
        /// Result of the most recent SimpleInput dialog, shared by the edit methods that open the
        /// dialog in one of two branches and test the result after both.
        /// </summary>
        DialogResult SIres;
        /// <summary>
        /// Scratch text for formatted values. It is overwritten by nearly every drawing step, so it
        /// must be used right after it is set.
        /// </summary>
        string tmpstr;
        
        /// <summary>
        /// Starts an edit session. The click flag is cleared and the timer started first.
        /// AutoTestData.t is assigned to editt before Create mode writes its defaults into t. The
        /// System page is drawn last, so it shows either the loaded values (Modify) or the defaults
        /// (Create).
        /// </summary>
        public void FormInit(ParEdit.EditMode editmode)
        {
            EditMode = editmode;
            // Drops any click flag left from an earlier session, so the first tick does not act on
            // a stale click.
            ParEdit.ClickExist = false;
            ClickTimer.Enabled = true;
            AutoTestData.editt = AutoTestData.t;
            // A setup opened for modification is treated as savable at once; in other modes Save
            // stays off until savecheck finds all required values.
            if (EditMode == ParEdit.EditMode.Modify)
            {
                saveButton.Enabled = true;
            }
            // Create mode fills in a new setup. Rates, power, bit load and coding gain start unset
            // (-32768), so sysparcheck fails and Save stays disabled until the user sets them.
            if (EditMode == ParEdit.EditMode.Create)
            {
                AutoTestData.AutomaticSetup.SystemnameNr = 14;
                AutoTestData.AutomaticSetup.AutoMeasType = 3;
                AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.VDSL2STR);
                AutoTestData.AutomaticSetup.vmmode = 3;
                AutoTestData.AutomaticSetup.RateUpVal = -32768;
                AutoTestData.AutomaticSetup.RateDownVal = -32768;
                AutoTestData.t.maxtxpowerup = (short)-32768;
                AutoTestData.t.maxtxpowerdown = (short)-32768;
                AutoTestData.t.maxbitloadup = (short)-32768;
                AutoTestData.t.maxbitloaddown = (short)-32768;
                AutoTestData.t.codinggainup = (short)-32768;
                AutoTestData.t.codinggaindown = (short)-32768;
                // Noise margins are kept in hundredths, so 600 is drawn by syspar as "6.00". The
                // *def copies start equal to the current margins.
                AutoTestData.t.noisemarginus0 = (short)600;
                AutoTestData.t.noisemarginds1 = (short)600;
                AutoTestData.t.noisemarginus1 = (short)600;
                AutoTestData.t.noisemarginds2 = (short)600;
                AutoTestData.t.noisemarginus2 = (short)600;
                AutoTestData.t.noisemarginds3 = (short)600;
                // Type 1 is also what setnoisemargintype returns when no higher band group has a
                // usable PSD.
                AutoTestData.AutomaticSetup.noisemargintype = 1;
                AutoTestData.t.noisemarginus0def = (short)600;
                AutoTestData.t.noisemarginds1def = (short)600;
                AutoTestData.t.noisemarginus1def = (short)600;
                AutoTestData.t.noisemarginds2def = (short)600;
                AutoTestData.t.noisemarginus2def = (short)600;
                AutoTestData.t.noisemarginds3def = (short)600;
                // The spacing multiplies the 4.3125 factor used for every kHz column. With 1,
                // getvdslnmax returns 8191 and vectoring stores 2; any other value gives 4096 and
                // 1.
                AutoTestData.t.subchannelspacing = 1;
                // Clears all eight rows of the 12 cable limit points. Row 0 holds the N values.
                // Rows 1–7 hold loss max, impedance min, impedance max, LCL min, return loss min,
                // NEXT min and FEXT min, in the column order cableparview draws them.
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
                // DPBO and UPBO start off and vectoring at 0. moreparview then hides the ESEL, MUS
                // and UPBO parameter strips. MUS keeps a value that is shown only once DPBO is on
                // and ESEL is non-zero.
                AutoTestData.AutomaticSetup.dpbob = false;
                AutoTestData.AutomaticSetup.eselvar = 0;
                AutoTestData.AutomaticSetup.musvar = -112;
                AutoTestData.AutomaticSetup.upbob = false;
                AutoTestData.AutomaticSetup.vectvar = 0;
                // Upstream PSD row 0 is the N column and rows 1–4 are US0–US3. With all entries
                // unset, psdcheck fails until at least one band in each direction has two adjacent
                // points.
                for (int i = 0; i < 12; i++)
                {
                    AutoTestData.t.uptxpsd[0, i] = -32768;
                    AutoTestData.t.uptxpsd[1, i] = -32768;
                    AutoTestData.t.uptxpsd[2, i] = -32768;
                    AutoTestData.t.uptxpsd[3, i] = -32768;
                    AutoTestData.t.uptxpsd[4, i] = -32768;
                }
                // Downstream PSD row 0 is the N column and rows 1–3 are DS1–DS3.
                for (int i = 0; i < 12; i++)
                {
                    AutoTestData.t.downtxpsd[0, i] = -32768;
                    AutoTestData.t.downtxpsd[1, i] = -32768;
                    AutoTestData.t.downtxpsd[2, i] = -32768;
                    AutoTestData.t.downtxpsd[3, i] = -32768;
                }
            }
            // Draws the System page, which also sets the page buttons so the other pages become
            // reachable.
            syspar();
        }
        
        /// <summary>
        /// Closes the editor. The user is asked to save only when Save is enabled, so a setup that
        /// failed savecheck is never offered for saving here.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
        {
            if (saveButton.Enabled && ParEdit.NotSaved && ParEdit.NotSavedQuery())
            {
                // Uses the same path as the Save button, with null sender and arguments.
                save_Click(null, null);
            }
            // Both timers are disposed before the form closes, so no tick can run against picture
            // boxes that are being torn down.
            ClickTimer.Dispose();
            timer1.Dispose();
            // Setting DialogResult ends the form's ShowDialog when it was opened that way; the
            // caller sees Cancel even if a save ran just before.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Handles the pending clicks once per tick. The timer is stopped first because the edit
        /// methods open modal dialogs, whose message loop would otherwise keep raising Tick and
        /// re-enter this handler while a dialog is open. Each ClickExist flag belongs to one
        /// picture box slot, and the box's Name tells which page built it, so one slot routes to
        /// different layout tables depending on the page.
        /// </summary>
        void ClickTimer_Tick(object sender, EventArgs e)
        {
            // Must come before any edit call; see the reason above. It is re-enabled only at the
            // end.
            ClickTimer.Enabled = false;
            // Slot 0 is built by every page: 'cp' (Cable), 'sp1' (System), 'mo' (More), 'up' and
            // 'dn' (PSD pages).
            if (ParEdit.ClickExist)
            {
                // SearchName must run before the Feldolg_ method, because the Feldolg_ method
                // reads ParEdit.ClickedItem and the drawing position that the lookup leaves
                // behind.
                if (ParEdit.picturebox != null && ParEdit.picturebox.Name == "cp")
                {
                    SearchName_Cable();
                    Feldolg_Cable();
                }
                if (ParEdit.picturebox != null && ParEdit.picturebox.Name == "sp1")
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
                // The flag is cleared even when no name matched, so a click on a box with no
                // branch here (for example the System page's 'sp4' spacing strip) is dropped.
                ParEdit.ClickExist = false;
            }
            // Slot 1 holds 'mo1' (ESEL) on the More page or 'sp2' (second noise margin) on the
            // System page.
            if (ParEdit.ClickExist1)
            {
                if (ParEdit.picturebox1 != null && ParEdit.picturebox1.Name == "mo1")
                {
                    SearchName_More1();
                    Feldolg_More1();
                }
                if (ParEdit.picturebox1 != null && ParEdit.picturebox1.Name == "sp2")
                {
                    SearchName_Syspar1();
                    Feldolg_Syspar1();
                }
                ParEdit.ClickExist1 = false;
            }
            // Slot 2 holds 'mo2' (MUS) or 'sp3' (third noise margin).
            if (ParEdit.ClickExist2)
            {
                if (ParEdit.picturebox2 != null && ParEdit.picturebox2.Name == "mo2")
                {
                    SearchName_More2();
                    Feldolg_More2();
                }
                if (ParEdit.picturebox2 != null && ParEdit.picturebox2.Name == "sp3")
                {
                    SearchName_Syspar2();
                    Feldolg_Syspar2();
                }
                ParEdit.ClickExist2 = false;
            }
            // Slots 3 and 4 react only on the More page: UPBO on/off and vectoring.
            if (ParEdit.ClickExist3)
            {
                if (ParEdit.picturebox3 != null && ParEdit.picturebox3.Name == "mo3")
                {
                    SearchName_More3();
                    Feldolg_More3();
                }
                ParEdit.ClickExist3 = false;
            }
            if (ParEdit.ClickExist4)
            {
                if (ParEdit.picturebox4 != null && ParEdit.picturebox4.Name == "mo4")
                {
                    SearchName_More4();
                    Feldolg_More4();
                }
                ParEdit.ClickExist4 = false;
            }
            // Slots 6–8 are the UPBO parameter strips of the More page.
            if (ParEdit.ClickExist6)
            {
                if (ParEdit.picturebox6 != null && ParEdit.picturebox6.Name == "mo6")
                {
                    SearchName_More6();
                    Feldolg_More6();
                }
                ParEdit.ClickExist6 = false;
            }
            if (ParEdit.ClickExist7)
            {
                if (ParEdit.picturebox7 != null && ParEdit.picturebox7.Name == "mo7")
                {
                    SearchName_More7();
                    Feldolg_More7();
                }
                ParEdit.ClickExist7 = false;
            }
            if (ParEdit.ClickExist8)
            {
                if (ParEdit.picturebox8 != null && ParEdit.picturebox8.Name == "mo8")
                {
                    SearchName_More8();
                    Feldolg_More8();
                }
                ParEdit.ClickExist8 = false;
            }
            // Restarts polling only after every modal dialog opened above has closed.
            ClickTimer.Enabled = true;
        }

        /// <summary>
        /// Each SearchName_ wrapper passes one VdslData layout table to ParEdit.SearchName. The
        /// table must match the page that built the clicked box, or the decoded section and row
        /// refer to another page's cells.
        /// </summary>
        void SearchName_Cable()
        {
            ParEdit.SearchName(VdslData.vdsl_cable_struct);
        }
        void SearchName_Syspar()
        {
            // Used for 'sp1', which holds the rate, power, bit load, coding gain and first noise
            // margin rows.
            ParEdit.SearchName(VdslData.vdsl_syspar_struct);
        }
        void SearchName_Syspar1()
        {
            ParEdit.SearchName(VdslData.vdsl_syspar1_struct);
        }
        void SearchName_Syspar2()
        {
            ParEdit.SearchName(VdslData.vdsl_syspar2_struct);
        }
        void SearchName_More()
        {
            ParEdit.SearchName(VdslData.vdsl_more_struct);
        }
        void SearchName_More1()
        {
            ParEdit.SearchName(VdslData.vdsl_more1_struct);
        }
        void SearchName_More2()
        {
            ParEdit.SearchName(VdslData.vdsl_more2_struct);
        }
        void SearchName_More3()
        {
            ParEdit.SearchName(VdslData.vdsl_more3_struct);
        }
        void SearchName_More4()
        {
            ParEdit.SearchName(VdslData.vdsl_more4_struct);
        }
        /// <summary>
        /// From here the method suffix runs one ahead of the table: box mo6 uses vdsl_more5_struct,
        /// mo7 vdsl_more6_struct and mo8 vdsl_more7_struct. These are the same tables UPBOPAR_view
        /// uses to place the values it draws.
        /// </summary>
        void SearchName_More6()
        {
            ParEdit.SearchName(VdslData.vdsl_more5_struct);
        }
        void SearchName_More7()
        {
            ParEdit.SearchName(VdslData.vdsl_more6_struct);
        }
        void SearchName_More8()
        {
            ParEdit.SearchName(VdslData.vdsl_more7_struct);
        }
        void SearchName_Up()
        {
            ParEdit.SearchName(VdslData.vdsl_psdup_struct);
        }
        void SearchName_Dn()
        {
            ParEdit.SearchName(VdslData.vdsl_psddn_struct);
        }
        /// <summary>
        /// ParEdit.ClickedItem carries the column in its high nibble and the row in its low nibble.
        /// For example, 0x23 gives section 0x20 and row 3, which edits the maximum loss of point 3.
        /// Sections 0x10–0x90 select N, loss max, impedance min and max, LCL, return loss, NEXT,
        /// FEXT and the line impedance. Any other section returns without a refresh.
        /// </summary>
        void Feldolg_Cable()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            int index = ParEdit.ClickedItem & 0x0f;
            // For the N column, the kHz cell sits at x 96 on the clicked row. N_Edit and
            // getmaxindex use Fr_XPos and Fr_YPos, so they must be set before that call.
            if (clickedsection == 0x10)
            {
                ParEdit.Fr_XPos = 96;
                ParEdit.Fr_YPos = ParEdit.YPos;
            }
            if (clickedsection == 0x10)
            {
                N_Edit(index);
            }
            else
                if (clickedsection == 0x20)
                {
                    LOSS_MAX_Edit(index);
                }
                else
                    if (clickedsection == 0x30)
                    {
                        IMP_MIN_Edit(index);
                    }
                    else
                        if (clickedsection == 0x40)
                        {
                            IMP_MAX_Edit(index);
                        }
                        else
                            if (clickedsection == 0x50)
                            {
                                LCL_MIN_Edit(index);
                            }
                            else
                                if (clickedsection == 0x60)
                                {
                                    REFL_MIN_Edit(index);
                                }
                                else
                                    if (clickedsection == 0x70)
                                    {
                                        NEXT_MIN_Edit(index);
                                    }
                                    else
                                        if (clickedsection == 0x80)
                                        {
                                            FEXT_MIN_Edit(index);
                                        }
                                        else
                                            if (clickedsection == 0x90)
                                            {
                                                // The impedance cell is a single field, so the row
                                                // nibble is not passed.
                                                IMPEDANCE_Edit();
                                            }
                                            else
                                            {
                                                return;
                                            }
            // Text drawn into the bitmap only shows on screen after the box repaints.
            ParEdit.picturebox.Refresh();
        }
        /// <summary>
        /// Rows use index 0 for upstream and 1 for downstream. Unlike Feldolg_Cable, an unknown
        /// section still refreshes the box.
        /// </summary>
        void Feldolg_Syspar()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            int index = ParEdit.ClickedItem & 0x0f;
            if (clickedsection == 0x10)
            {
                RATES_Edit(index);
            }
            else
                if (clickedsection == 0x20)
                {
                    POWER_Edit(index);
                }
                else
                    if (clickedsection == 0x30)
                    {
                        BITLOAD_Edit(index);
                    }
                    else
                        if (clickedsection == 0x40)
                        {
                            CODING_Edit(index);
                        }
                        else
                            if (clickedsection == 0x50)
                            {
                                MARGIN1_Edit(index);
                            }
            ParEdit.picturebox.Refresh();
        }
        /// <summary>
        /// The second and third noise margin rows sit in their own strips, so each of these
        /// dispatchers checks a single section and repaints its own box.
        /// </summary>
        void Feldolg_Syspar1()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            int index = ParEdit.ClickedItem & 0x0f;
            if (clickedsection == 0x60)
            {
                MARGIN2_Edit(index);
            }
            ParEdit.picturebox1.Refresh();
        }
        void Feldolg_Syspar2()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            int index = ParEdit.ClickedItem & 0x0f;
            if (clickedsection == 0x70)
            {
                MARGIN3_Edit(index);
            }
            ParEdit.picturebox2.Refresh();
        }
        /// <summary>
        /// Each More strip carries one setting, so only the section is checked. The box is
        /// repainted only when the section matches.
        /// </summary>
        void Feldolg_More()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            if (clickedsection == 0x80)
            {
                DPBO_Edit();
                ParEdit.picturebox.Refresh();
            }
        }
        void Feldolg_More1()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            // ESEL sits in slot 1; ESEL_Edit may also show or hide slot 2, whose visibility change
            // needs no repaint here.
            if (clickedsection == 0x90)
            {
                ESEL_Edit();
                ParEdit.picturebox1.Refresh();
            }
        }
        void Feldolg_More2()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            if (clickedsection == 0xa0)
            {
                MUS_Edit();
                ParEdit.picturebox2.Refresh();
            }
        }
        void Feldolg_More3()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            if (clickedsection == 0xb0)
            {
                UPBO_Edit();
                ParEdit.picturebox3.Refresh();
            }
        }
        /// <summary>
        /// Slot 4's section 0xc0 opens the vectoring switch.
        /// </summary>
        void Feldolg_More4()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            if (clickedsection == 0xc0)
            {
                Vectoring_Edit();
                ParEdit.picturebox4.Refresh();
            }
        }
        void Feldolg_More6()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            if (clickedsection == 0xd0)
            {
                UPBOPAR0_Edit();
                ParEdit.picturebox6.Refresh();
            }
        }
        /// <summary>
        /// The US1 parameter strip has three rows; the low nibble (0–2) picks a, b or ref.
        /// </summary>
        void Feldolg_More7()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            int index = ParEdit.ClickedItem & 0x0f;
            if (clickedsection == 0xe0)
            {
                UPBOPAR1_Edit(index);
                ParEdit.picturebox7.Refresh();
            }
        }
        /// <summary>
        /// The US2 parameter strip uses section 0xf0, the highest value the high nibble can hold.
        /// </summary>
        void Feldolg_More8()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            int index = ParEdit.ClickedItem & 0x0f;
            if (clickedsection == 0xf0)
            {
                UPBOPAR2_Edit(index);
                ParEdit.picturebox8.Refresh();
            }
        }
        /// <summary>
        /// Same packing as the Cable page. The PSD pages put the kHz cell at x 108, which N_UP_Edit
        /// uses through Fr_XPos. Sections 0x20–0x50 are US0–US3.
        /// </summary>
        void Feldolg_Up()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            int index = ParEdit.ClickedItem & 0x0f;
            if (clickedsection == 0x10)
            {
                ParEdit.Fr_XPos = 108;
                ParEdit.Fr_YPos = ParEdit.YPos;
            }
            if (clickedsection == 0x10)
            {
                N_UP_Edit(index);
            }
            else
                if (clickedsection == 0x20)
                {
                    US0_UP_Edit(index);
                }
                else
                    if (clickedsection == 0x30)
                    {
                        US1_UP_Edit(index);
                    }
                    else
                        if (clickedsection == 0x40)
                        {
                            US2_UP_Edit(index);
                        }
                        else
                            if (clickedsection == 0x50)
                            {
                                US3_UP_Edit(index);
                            }
                            else
                            {
                                return;
                            }

            ParEdit.picturebox.Refresh();
        }
        /// <summary>
        /// Downstream has three bands, so sections 0x20–0x40 map to DS1–DS3 and 0x50 and above
        /// return without a refresh.
        /// </summary>
        void Feldolg_Dn()
        {
            int clickedsection = ParEdit.ClickedItem & 0xf0;
            int index = ParEdit.ClickedItem & 0x0f;
            if (clickedsection == 0x10)
            {
                ParEdit.Fr_XPos = 108;
                ParEdit.Fr_YPos = ParEdit.YPos;
            }
            if (clickedsection == 0x10)
            {
                N_DN_Edit(index);
            }
            else
                if (clickedsection == 0x20)
                {
                    DS1_DN_Edit(index);
                }
                else
                    if (clickedsection == 0x30)
                    {
                        DS2_DN_Edit(index);
                    }
                    else
                        if (clickedsection == 0x40)
                        {
                            DS3_DN_Edit(index);
                        }
                        else
                        {
                            return;
                        }
            ParEdit.picturebox.Refresh();
        }


        /// <summary>
        /// Writes the setup through SaveCommon under "\\Setup" and then writes AutomaticSetup as a
        /// struct to the same folder and file name. Either call returning 0 makes the method return
        /// false. BVar.OffDisable is 1 only while the writes run and is set back to 0 on all three
        /// exits. NotSaved is cleared only on success, so esc_Click still offers to save after a
        /// failed write.
        /// </summary>
        protected override bool SaveSetupBin(string dir, string filename)
        {
            // Overrides the id set in the constructor for as long as the form is open.
            var.measid = 111;
            AutomaticTest.t2t0copy();
            RefreshMSetup();
            BVar.OffDisable = 1;
            if (SaveCommon("\\Setup", filename, false) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }
            // The stored system name follows the chosen file name. Saving as "line5.bin" stores
            // "line5", replacing the text FormInit put there in Create mode.
            AutoTestData.AutomaticSetup.Systemname = Path.GetFileNameWithoutExtension(filename);
            if (FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, "\\Setup", filename, 1) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }
            BVar.OffDisable = 0;
            ParEdit.NotSaved = false;
            return true;
        }

        /// <summary>
        /// Every page button clears the current picture boxes with ParEdit.cls before building the
        /// new page. The builder reassigns ParEdit.picturebox and its siblings, then disables its
        /// own button.
        /// </summary>
        void fb2_Click(object sender, EventArgs e)
        {
            ParEdit.cls();
            morepar();
        }
        /// <summary>
        /// Rebuilds the System page, which is also the first page FormInit draws.
        /// </summary>
        void fb3_Click(object sender, EventArgs e)
        {
            ParEdit.cls();
            syspar();
        }
        /// <summary>
        /// Opens the Cable page with the 12 limit points.
        /// </summary>
        void fb4_Click(object sender, EventArgs e)
        {
            ParEdit.cls();
            cablepar();
        }
        /// <summary>
        /// Opens the upstream PSD page.
        /// </summary>
        void fb5_Click(object sender, EventArgs e)
        {
            ParEdit.cls();
            psduppar();
        }
        /// <summary>
        /// Opens the downstream PSD page.
        /// </summary>
        void fb6_Click(object sender, EventArgs e)
        {
            ParEdit.cls();
            psddnpar();
        }

        /// <summary>
        /// Later tests override earlier ones, so the result is the highest group that has a usable
        /// band. Usable US0 and DS2 give 2. Any usable US2, US3 or DS3 gives 3. No usable band at
        /// all still gives 1.
        /// </summary>
        int setnoisemargintype()
        {
            int res = 1;
            if (us0ok() || ds1ok())
            {
                res = 1;
            }
            if (us1ok() || ds2ok())
            {
                res = 2;
            }
            if (us2ok() || us3ok() || ds3ok())
            {
                res = 3;
            }
            return res;
        }

        /// <summary>
        /// Copies the six current noise margins into their *def fields on every call and stores a
        /// freshly computed noisemargintype, so each check also changes the setup. It returns false
        /// if a required value is unset. Rates, power, bit load and coding gain in both directions
        /// and all six current margins are always required. Band-0 defaults are always required,
        /// band-1 defaults from type 2 upward and band-2 defaults only for type 3.
        /// </summary>
        bool sysparcheck()
        {
            bool res = true;
            // The copy comes first, so the default checks below test the values just copied from
            // the current margins.
            AutoTestData.t.noisemarginus0def = AutoTestData.t.noisemarginus0;
            AutoTestData.t.noisemarginus1def = AutoTestData.t.noisemarginus1;
            AutoTestData.t.noisemarginus2def = AutoTestData.t.noisemarginus2;
            AutoTestData.t.noisemarginds1def = AutoTestData.t.noisemarginds1;
            AutoTestData.t.noisemarginds2def = AutoTestData.t.noisemarginds2;
            AutoTestData.t.noisemarginds3def = AutoTestData.t.noisemarginds3;
            if (AutoTestData.AutomaticSetup.RateUpVal == -32768) res = false;
            if (AutoTestData.AutomaticSetup.RateDownVal == -32768) res = false;
            if (AutoTestData.t.maxtxpowerup == -32768) res = false;
            if (AutoTestData.t.maxtxpowerdown == -32768) res = false;
            if (AutoTestData.t.maxbitloadup == -32768) res = false;
            if (AutoTestData.t.maxbitloaddown == -32768) res = false;
            if (AutoTestData.t.codinggainup == -32768) res = false;
            if (AutoTestData.t.codinggaindown == -32768) res = false;
            if (AutoTestData.t.noisemarginus0 == -32768) res = false;
            if (AutoTestData.t.noisemarginds1 == -32768) res = false;
            if (AutoTestData.t.noisemarginus1 == -32768) res = false;
            if (AutoTestData.t.noisemarginds2 == -32768) res = false;
            if (AutoTestData.t.noisemarginus2 == -32768) res = false;
            if (AutoTestData.t.noisemarginds3 == -32768) res = false;
            if (AutoTestData.t.noisemarginus0def == -32768) res = false;
            if (AutoTestData.t.noisemarginds1def == -32768) res = false;
            // The type depends on the PSD tables, so a PSD edit followed by savecheck can change
            // which margin defaults are required.
            AutoTestData.AutomaticSetup.noisemargintype = setnoisemargintype();
            if (AutoTestData.AutomaticSetup.noisemargintype == 2 || AutoTestData.AutomaticSetup.noisemargintype == 3)
            {
                if (AutoTestData.t.noisemarginus1def == -32768) res = false;
                if (AutoTestData.t.noisemarginds2def == -32768) res = false;
                // Type 2 returns here, before the band-2 defaults are looked at.
                if (AutoTestData.AutomaticSetup.noisemargintype == 2) return res;
            }
            if (AutoTestData.AutomaticSetup.noisemargintype == 3)
            {
                if (AutoTestData.t.noisemarginus2def == -32768) res = false;
                if (AutoTestData.t.noisemarginds3def == -32768) res = false;
            }
            if (false == res) return false;
            return res;
        }
        /// <summary>
        /// The PSD is valid when at least one upstream and one downstream band has entries, and
        /// every band with entries has two adjacent set points. For example, US0 and DS1 each set
        /// in rows 0 and 1 pass. A lone US1 value in row 5 makes US1 non-empty but unusable, so the
        /// whole check fails.
        /// </summary>
        bool psdcheck()
        {
            if (us0empty() && us1empty() && us2empty() && us3empty()) return false;
            if (ds1empty() && ds2empty() && ds3empty()) return false;
            if (false == us0empty() && false == us0ok()) return false;
            if (false == us1empty() && false == us1ok()) return false;
            if (false == us2empty() && false == us2ok()) return false;
            if (false == us3empty() && false == us3ok()) return false;
            if (false == ds1empty() && false == ds1ok()) return false;
            if (false == ds2empty() && false == ds2ok()) return false;
            if (false == ds3empty() && false == ds3ok()) return false;
            return true;
        }
        /// <summary>
        /// Save is enabled only when both the system values and the PSD tables pass. This is called
        /// after every rate, power, bit load, coding gain, margin and PSD band edit, so the button
        /// follows the data.
        /// </summary>
        void savecheck()
        {
            saveButton.Enabled = true;
            if (false == sysparcheck()) saveButton.Enabled = false;
            if (false == psdcheck()) saveButton.Enabled = false;
        }
        /// <summary>
        /// Builds the System page from four strips: 'sp1' at y 100 (rate, power, bit load, coding
        /// gain, first noise margin), 'sp2' and 'sp3' (second and third noise margins, both from
        /// syspar_v2.bmp) and 'sp4' (spacing). Labels are drawn first. Then each set value is drawn
        /// at the cell ParEdit.GetPosition finds in the layout table, with up values in one column
        /// and down values in the other.
        /// </summary>
        void syspar()
        {
            // ParEdit.picturebox and ParEdit.bitmap are replaced here; every later edit on this
            // page draws into this bitmap through ParEdit.bitmap.
            ParEdit.picturebox = CreatePicFromFile("sp1", "paredit\\syspar_v1.bmp", 140, 100);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += new MouseEventHandler(ParEdit.picture_MouseDown);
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
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NOISEMARGINSTR) + " 01", 4, 114, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBSTR), 396, 114, 1, Const.KISZEL_COLORWHITE);
            ParEdit.picturebox1 = CreatePicFromFile("sp2", "paredit\\syspar_v2.bmp", 140, 239);
            ParEdit.picturebox1.Visible = true;
            ParEdit.picturebox1.MouseDown += new MouseEventHandler(ParEdit.picture1_MouseDown);
            ParEdit.bitmap1 = (Bitmap)ParEdit.picturebox1.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap1, txt.GetText(txt.NOISEMARGINSTR)+" 12", 4, -1, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap1, txt.GetText(txt.DBSTR), 396, -1, 1, Const.KISZEL_COLORWHITE);
            ParEdit.picturebox2 = CreatePicFromFile("sp3", "paredit\\syspar_v2.bmp", 140, 263);
            ParEdit.picturebox2.Visible = true;
            ParEdit.picturebox2.MouseDown += new MouseEventHandler(ParEdit.picture2_MouseDown);
            ParEdit.bitmap2 = (Bitmap)ParEdit.picturebox2.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap2, txt.GetText(txt.NOISEMARGINSTR)+" 23", 4, -1, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap2, txt.GetText(txt.DBSTR), 396, -1, 1, Const.KISZEL_COLORWHITE);
            ParEdit.picturebox3 = CreatePicFromFile("sp4", "paredit\\syspar_v3.bmp", 140, 311);
            ParEdit.picturebox3.Visible = true;
            ParEdit.picturebox3.MouseDown += new MouseEventHandler(ParEdit.picture3_MouseDown);
            ParEdit.bitmap3 = (Bitmap)ParEdit.picturebox3.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap3, txt.GetText(txt.SPACINGSTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap3, txt.GetText(txt.KHZSTR), 396, -1, 1, Const.KISZEL_COLORWHITE);
            // The System button is disabled and blanked because this is the current page; the
            // other four stay usable.
            fb2.Enabled = true;
            fb3.Enabled = false;
            fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = true;
            fb2.Text = txt.GetText(txt.MORESTR);
            fb3.Text = "";
            fb4.Text = txt.GetText(txt.CABLESTR);
            fb5.Text = txt.GetText(txt.PSDUPSTR);
            fb6.Text = txt.GetText(txt.PSDDNSTR);
            HeadMenu.Text = txt.GetText(txt.SYSPARAMETERSSTR);
            // Only set values are drawn. Rates are drawn as stored. Power and coding gain are kept
            // in hundredths and drawn with one decimal, so 1450 appears as "14.5". Bit load is
            // drawn as an integer.
            if (AutoTestData.AutomaticSetup.RateUpVal != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.RATES[0]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateUpVal.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            if (AutoTestData.AutomaticSetup.RateDownVal != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.RATES[1]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateDownVal.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            if (AutoTestData.t.maxtxpowerup != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.POWER[0]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.maxtxpowerup/100).ToString("0.0") , ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            if (AutoTestData.t.maxtxpowerdown != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.POWER[1]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.maxtxpowerdown / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            if (AutoTestData.t.maxbitloadup != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.BITLOAD[0]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloadup.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            if (AutoTestData.t.maxbitloaddown != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.BITLOAD[1]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloaddown.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            if (AutoTestData.t.codinggainup != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.CODING[0]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.codinggainup / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            if (AutoTestData.t.codinggaindown != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.CODING[1]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.codinggaindown / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            // The stored type is read here, not recomputed, so it reflects the last sysparcheck or
            // the value loaded with the setup. Each margin is drawn only when its band is usable,
            // so margins of bands without a valid PSD stay blank even if set.
            int nmtype = AutoTestData.AutomaticSetup.noisemargintype;
            if (nmtype == 3)
            {
                // The upstream margin of the third group belongs to US2 or US3, matching the type
                // 3 test in setnoisemargintype.
                if (us2ok() || us3ok())
                {
                    if (AutoTestData.t.noisemarginus2 != -32768)
                    {
                        ParEdit.GetPosition(VdslData.vdsl_syspar2_struct, VdslData.MARGIN3[0]);
                        WriteTxtToBmp(null, ref ParEdit.bitmap2, (((float)AutoTestData.t.noisemarginus2 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    }
                }
                if (ds3ok())
                {
                    if (AutoTestData.t.noisemarginds3 != -32768) 
                    {
                        ParEdit.GetPosition(VdslData.vdsl_syspar2_struct, VdslData.MARGIN3[1]);
                        WriteTxtToBmp(null, ref ParEdit.bitmap2, (((float)AutoTestData.t.noisemarginds3 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    }
                }
            }
            if (nmtype == 3 || nmtype == 2)
            {
                if (us1ok())
                {
                    if (AutoTestData.t.noisemarginus1 != -32768)
                    {
                        ParEdit.GetPosition(VdslData.vdsl_syspar1_struct, VdslData.MARGIN2[0]);
                        WriteTxtToBmp(null, ref ParEdit.bitmap1, (((float)AutoTestData.t.noisemarginus1 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    }
                }
                if (ds2ok())
                {
                    if (AutoTestData.t.noisemarginds2 != -32768)
                    {
                        ParEdit.GetPosition(VdslData.vdsl_syspar1_struct, VdslData.MARGIN2[1]);
                        WriteTxtToBmp(null, ref ParEdit.bitmap1, (((float)AutoTestData.t.noisemarginds2 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    }
                }
            }
            // Margins are in hundredths and drawn with two decimals; the default 600 appears as
            // "6.00".
            if (nmtype == 3 || nmtype == 2 || nmtype == 1)
            {
                if (us0ok())
                {
                    if (AutoTestData.t.noisemarginus0 != -32768)
                    {
                        ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.MARGIN1[0]);
                        WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.noisemarginus0 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    }
                }
                if (ds1ok())
                {
                    if (AutoTestData.t.noisemarginds1 != -32768)
                    {
                        ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.MARGIN1[1]);
                        WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.noisemarginds1 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    }
                }
            }
            // The spacing strip shows 4.3125 times the spacing: "4.3125" for 1 and "8.625" for 2,
            // with the current culture's decimal separator. It is drawn in the grey line colour,
            // and no tick branch reacts to 'sp4'.
            tmpstr = (4.3125 * AutoTestData.t.subchannelspacing).ToString();
            WriteTxtToBmp(null, ref ParEdit.bitmap3, tmpstr, 324, -1, 1, Const.LGRAYLINECOLOR);
        }
        /// <summary>
        /// A band is empty when none of its 12 entries is set. Row 1 of uptxpsd is US0 because row
        /// 0 holds the N points.
        /// </summary>
        bool us0empty()
        {
            for (int i = 0; i < 12; i++)
            {
                if (AutoTestData.t.uptxpsd[1, i] != -32768) return false;
            }
            return true;
        }
        /// <summary>
        /// Row 2 is US1; same test as us0empty.
        /// </summary>
        bool us1empty()
        {
            for (int i = 0; i < 12; i++)
            {
                if (AutoTestData.t.uptxpsd[2, i] != -32768) return false;
            }
            return true;
        }
        /// <summary>
        /// Row 3 is US2.
        /// </summary>
        bool us2empty()
        {
            for (int i = 0; i < 12; i++)
            {
                if (AutoTestData.t.uptxpsd[3, i] != -32768) return false;
            }
            return true;
        }
        /// <summary>
        /// Row 4 is US3.
        /// </summary>
        bool us3empty()
        {
            for (int i = 0; i < 12; i++)
            {
                if (AutoTestData.t.uptxpsd[4, i] != -32768) return false;
            }
            return true;
        }
        /// <summary>
        /// A band is usable when two neighbouring entries are both set, so the loop stops at 10 and
        /// compares i with i+1. Entries at rows 2 and 3 pass; entries at rows 2 and 4 alone do not.
        /// </summary>
        bool us0ok()
        {
            for (int i = 0; i < 11; i++)
            {
                if (AutoTestData.t.uptxpsd[1, i] != -32768 && AutoTestData.t.uptxpsd[1, i+1] != -32768)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same pairing test on row 2 (US1).
        /// </summary>
        bool us1ok()
        {
            for (int i = 0; i < 11; i++)
            {
                if (AutoTestData.t.uptxpsd[2, i] != -32768 && AutoTestData.t.uptxpsd[2, i + 1] != -32768)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same pairing test on row 3 (US2).
        /// </summary>
        bool us2ok()
        {
            for (int i = 0; i < 11; i++)
            {
                if (AutoTestData.t.uptxpsd[3, i] != -32768 && AutoTestData.t.uptxpsd[3, i + 1] != -32768)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same pairing test on row 4 (US3).
        /// </summary>
        bool us3ok()
        {
            for (int i = 0; i < 11; i++)
            {
                if (AutoTestData.t.uptxpsd[4, i] != -32768 && AutoTestData.t.uptxpsd[4, i + 1] != -32768)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Downstream rows 1–3 are DS1–DS3; the empty tests match the upstream ones.
        /// </summary>
        bool ds1empty()
        {
            for (int i = 0; i < 12; i++)
            {
                if (AutoTestData.t.downtxpsd[1, i] != -32768) return false;
            }
            return true;
        }
        bool ds2empty()
        {
            for (int i = 0; i < 12; i++)
            {
                if (AutoTestData.t.downtxpsd[2, i] != -32768) return false;
            }
            return true;
        }
        bool ds3empty()
        {
            for (int i = 0; i < 12; i++)
            {
                if (AutoTestData.t.downtxpsd[3, i] != -32768) return false;
            }
            return true;
        }
        /// <summary>
        /// Same neighbour pairing as us0ok, on downstream row 1.
        /// </summary>
        bool ds1ok()
        {
            for (int i = 0; i < 11; i++)
            {
                if (AutoTestData.t.downtxpsd[1, i] != -32768 && AutoTestData.t.downtxpsd[1, i + 1] != -32768)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Downstream row 2 (DS2).
        /// </summary>
        bool ds2ok()
        {
            for (int i = 0; i < 11; i++)
            {
                if (AutoTestData.t.downtxpsd[2, i] != -32768 && AutoTestData.t.downtxpsd[2, i + 1] != -32768)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Downstream row 3 (DS3).
        /// </summary>
        bool ds3ok()
        {
            for (int i = 0; i < 11; i++)
            {
                if (AutoTestData.t.downtxpsd[3, i] != -32768 && AutoTestData.t.downtxpsd[3, i + 1] != -32768)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws one UPBO parameter given as index 0 (US0 a), 1–3 (US1 a, b, ref) or 4–6 (US2 a, b,
        /// ref). The first switch finds the cell in the strip's layout table. The second writes
        /// into the matching bitmap 6, 7 or 8. Values are in hundredths, so 350 appears as "3.50".
        /// Callers pass BGCOLOR to blank a value and white to draw it.
        /// </summary>
        void UPBOPAR_view(int index, short value, Color color)
        {
            // An unset value draws nothing, so erasing before an edit is skipped when there is
            // nothing on screen.
            if (value == -32768) return;
            switch (index)
            {
                case 0:
                    ParEdit.GetPosition(VdslData.vdsl_more5_struct, VdslData.UPBOPAR0);
                    break;
                case 1:
                    ParEdit.GetPosition(VdslData.vdsl_more6_struct, VdslData.UPBOPAR1[0]);
                    break;
                case 2:
                    ParEdit.GetPosition(VdslData.vdsl_more6_struct, VdslData.UPBOPAR1[1]);
                    break;
                case 3:
                    ParEdit.GetPosition(VdslData.vdsl_more6_struct, VdslData.UPBOPAR1[2]);
                    break;
                case 4:
                    ParEdit.GetPosition(VdslData.vdsl_more7_struct, VdslData.UPBOPAR2[0]);
                    break;
                case 5:
                    ParEdit.GetPosition(VdslData.vdsl_more7_struct, VdslData.UPBOPAR2[1]);
                    break;
                case 6:
                    ParEdit.GetPosition(VdslData.vdsl_more7_struct, VdslData.UPBOPAR2[2]);
                    break;
            }
            // An index outside 0–6 matches no case in either switch and draws nothing.
            switch (index)
            {
                case 0:
                    WriteTxtToBmp(null, ref ParEdit.bitmap6, ((float)value / 100).ToString("0.00"), ParEdit.XPos, ParEdit.YPos, 1, color);
                    break;
                case 1:
                case 2:
                case 3:
                    WriteTxtToBmp(null, ref ParEdit.bitmap7, ((float)value / 100).ToString("0.00"), ParEdit.XPos, ParEdit.YPos, 1, color);
                    break;
                case 4:
                case 5:
                case 6: 
                    WriteTxtToBmp(null, ref ParEdit.bitmap8, ((float)value / 100).ToString("0.00"), ParEdit.XPos, ParEdit.YPos, 1, color);
                    break;
            }
        }
        /// <summary>
        /// Sets the More page's values and visibility. ESEL shows only when DPBO is on. MUS shows
        /// only when DPBO is on, ESEL is set and non-zero, and MUS itself is set. The UPBO
        /// parameter strips show only when UPBO is on, each only for an upstream band that is
        /// usable.
        /// </summary>
        void moreparview()
        {
            // GetPosition sets ParEdit.XPos and YPos, which the following draw uses; every value
            // on this page is drawn right after its own lookup.
            ParEdit.GetPosition(VdslData.vdsl_more_struct, VdslData.DPBO);
            if (AutoTestData.AutomaticSetup.dpbob == true)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.ON_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            else
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.OFF_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.picturebox1.Visible = false;
                ParEdit.picturebox2.Visible = false;
            }
            if (AutoTestData.AutomaticSetup.dpbob == true)
            {
                ParEdit.picturebox1.Visible = true;
                ParEdit.GetPosition(VdslData.vdsl_more1_struct, VdslData.ESEL);
                WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.eselvar.ToString("0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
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
            // This later test decides MUS visibility and overrides the ESEL-based setting just
            // above, adding the unset checks on ESEL and MUS.
            if (AutoTestData.AutomaticSetup.dpbob == true && AutoTestData.AutomaticSetup.eselvar != -32768 && AutoTestData.AutomaticSetup.eselvar != 0 && AutoTestData.AutomaticSetup.musvar != -32768) 
            {
                ParEdit.picturebox2.Visible = true;
                ParEdit.GetPosition(VdslData.vdsl_more2_struct, VdslData.MUS);
                WriteTxtToBmp(null, ref ParEdit.bitmap2, AutoTestData.AutomaticSetup.musvar.ToString("0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            else
            {
                ParEdit.picturebox2.Visible = false;
            }
            // The UPBO on/off text goes into bitmap3 and the vectoring text into bitmap4, the
            // 'mo3' and 'mo4' strips.
            ParEdit.GetPosition(VdslData.vdsl_more3_struct, VdslData.UPBO);
            if (AutoTestData.AutomaticSetup.upbob == true)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap3, txt.GetText(txt.ON_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.picturebox5.Visible = true;
            }
            else
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap3, txt.GetText(txt.OFF_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.picturebox5.Visible = false;
            }
            ParEdit.GetPosition(VdslData.vdsl_more4_struct, VdslData.VECTORING);
            // Vectoring is stored as a number; only 0 counts as off, so both 1 and 2 draw the on
            // text.
            if (AutoTestData.AutomaticSetup.vectvar == 0)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap4, txt.GetText(txt.OFF_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            else
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap4, txt.GetText(txt.ON_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            // All UPBO strips are hidden first and then re-shown one by one. The header 'mo5'
            // shows whenever UPBO is on, and each parameter strip shows only for a band that has a
            // usable PSD.
            ParEdit.picturebox5.Visible = false;
            ParEdit.picturebox6.Visible = false;
            ParEdit.picturebox7.Visible = false;
            ParEdit.picturebox8.Visible = false;
            if (AutoTestData.AutomaticSetup.upbob == true)
            {
                ParEdit.picturebox5.Visible = true;
                if (us0ok() == true)
                {
                    ParEdit.picturebox6.Visible = true;
                    UPBOPAR_view(0, AutoTestData.t.upbous0a, Const.KISZEL_COLORWHITE);
                }
                if (us1ok() == true)
                {
                    ParEdit.picturebox7.Visible = true;
                    UPBOPAR_view(1, AutoTestData.t.upbous1a, Const.KISZEL_COLORWHITE);
                    UPBOPAR_view(2, AutoTestData.t.upbous1b, Const.KISZEL_COLORWHITE);
                    UPBOPAR_view(3, AutoTestData.t.upbous1ref, Const.KISZEL_COLORWHITE);
                }
                // US2 and US3 share one parameter strip, matching the shared margin group in
                // setnoisemargintype.
                if (us2ok() == true || us3ok() == true)
                {
                    ParEdit.picturebox8.Visible = true;
                    UPBOPAR_view(4, AutoTestData.t.upbous2a, Const.KISZEL_COLORWHITE);
                    UPBOPAR_view(5, AutoTestData.t.upbous2b, Const.KISZEL_COLORWHITE);
                    UPBOPAR_view(6, AutoTestData.t.upbous2ref, Const.KISZEL_COLORWHITE);
                }
            }
        }
        /// <summary>
        /// Builds nine More strips, 'mo' to 'mo8', at fixed y positions, then lets moreparview set
        /// values and visibility. 'mo1' and 'mo2' are hidden right after their labels are drawn, so
        /// only moreparview's tests can bring them up.
        /// </summary>
        void morepar()
        {
            ParEdit.picturebox = CreatePicFromFile("mo", "paredit\\more_av.bmp", 140, 75);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += new MouseEventHandler(ParEdit.picture_MouseDown);
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DPBOSTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            ParEdit.picturebox1 = CreatePicFromFile("mo1", "paredit\\more1_av.bmp", 140, 100);
            ParEdit.picturebox1.Visible = true;
            ParEdit.picturebox1.MouseDown += new MouseEventHandler(ParEdit.picture1_MouseDown);
            ParEdit.bitmap1 = (Bitmap)ParEdit.picturebox1.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap1, txt.GetText(txt.ESELSTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap1, txt.GetText(txt.DBSTR), 396, -1, 1, Const.KISZEL_COLORWHITE);
            ParEdit.picturebox1.Visible = false;
            ParEdit.picturebox2 = CreatePicFromFile("mo2", "paredit\\more1_av.bmp", 140, 125);
            ParEdit.picturebox2.Visible = true;
            ParEdit.picturebox2.MouseDown += new MouseEventHandler(ParEdit.picture2_MouseDown);
            ParEdit.bitmap2 = (Bitmap)ParEdit.picturebox2.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap2, txt.GetText(txt.MUSSTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap2, txt.GetText(txt.DBMPERHZSTR), 396, -1, 1, Const.KISZEL_COLORWHITE);
            ParEdit.picturebox2.Visible = false;
            // The UPBO and vectoring strips reuse more_av.bmp; each CreatePicFromFile call gets
            // its own picture box and ParEdit bitmap slot.
            ParEdit.picturebox3 = CreatePicFromFile("mo3", "paredit\\more_av.bmp", 140, 150);
            ParEdit.picturebox3.Visible = true;
            ParEdit.picturebox3.MouseDown += new MouseEventHandler(ParEdit.picture3_MouseDown);
            ParEdit.bitmap3 = (Bitmap)ParEdit.picturebox3.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap3, txt.GetText(txt.UPBOSTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            ParEdit.picturebox4 = CreatePicFromFile("mo4", "paredit\\more_av.bmp", 140, 175);
            ParEdit.picturebox4.Visible = true;
            ParEdit.picturebox4.MouseDown += new MouseEventHandler(ParEdit.picture4_MouseDown);
            ParEdit.bitmap4 = (Bitmap)ParEdit.picturebox4.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap4, txt.GetText(txt.VECTORINGSTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            // 'mo5' has no editable value; it only carries the parameter header, centred at x 179.
            ParEdit.picturebox5 = CreatePicFromFile("mo5", "paredit\\more2_v.bmp", 140, 230);
            ParEdit.picturebox5.Visible = true;
            ParEdit.picturebox5.MouseDown += new MouseEventHandler(ParEdit.picture5_MouseDown);
            ParEdit.bitmap5 = (Bitmap)ParEdit.picturebox5.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap5, txt.GetText(txt.UPBOPARSTR), 179, -1, 1, Const.KISZEL_COLORWHITE);
            ParEdit.picturebox6 = CreatePicFromFile("mo6", "paredit\\more3_v.bmp", 140, 254);
            ParEdit.picturebox6.Visible = true;
            ParEdit.picturebox6.MouseDown += new MouseEventHandler(ParEdit.picture6_MouseDown);
            ParEdit.bitmap6 = (Bitmap)ParEdit.picturebox6.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap6, txt.GetText(txt.UPBOUS0ASTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            // The US1 and US2 parameter strips have three label rows at y -1, 22 and 45, matching
            // the a, b and ref indices 0–2 of UPBOPAR1_Edit and UPBOPAR2_Edit.
            ParEdit.picturebox7 = CreatePicFromFile("mo7", "paredit\\more4_v.bmp", 140, 278);
            ParEdit.picturebox7.Visible = true;
            ParEdit.picturebox7.MouseDown += new MouseEventHandler(ParEdit.picture7_MouseDown);
            ParEdit.bitmap7 = (Bitmap)ParEdit.picturebox7.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap7, txt.GetText(txt.UPBOUS1ASTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap7, txt.GetText(txt.UPBOUS1BSTR), 4, 22, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap7, txt.GetText(txt.UPBOUS1REFSTR), 4, 45, 0, Const.KISZEL_COLORWHITE);
            ParEdit.picturebox8 = CreatePicFromFile("mo8", "paredit\\more4_v.bmp", 140, 348);
            ParEdit.picturebox8.Visible = true;
            ParEdit.picturebox8.MouseDown += new MouseEventHandler(ParEdit.picture8_MouseDown);
            ParEdit.bitmap8 = (Bitmap)ParEdit.picturebox8.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap8, txt.GetText(txt.UPBOUS2ASTR), 4, -1, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap8, txt.GetText(txt.UPBOUS2BSTR), 4, 22, 0, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap8, txt.GetText(txt.UPBOUS2REFSTR), 4, 45, 0, Const.KISZEL_COLORWHITE);
            // The More button is disabled and blanked because this is the current page.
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
            moreparview();
        }

        /// <summary>
        /// Draws every set value of the 12 limit points. N is drawn with its kHz value at x 96,
        /// rounded as (int)(N × 4.3125 × spacing + 0.5); N = 100 with spacing 1 gives 431. Loss,
        /// LCL, return loss, NEXT and FEXT are in hundredths with one decimal. Impedance values are
        /// kept ×10 and drawn as whole ohms.
        /// </summary>
        void cableparview()
        {
            for (int i = 0; i < 12; i++)
            {
                if (AutoTestData.t.freqresplim[0, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.N[i]);
                    ParEdit.Fr_XPos = 96;
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0, i].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    // Adding 0.5 before the int cast rounds to the nearest kHz for positive N:
                    // 431.25 becomes 431 and 431.75 would become 432.
                    tmpstr = ((int)(AutoTestData.t.freqresplim[0, i] * 4.3125 * AutoTestData.t.subchannelspacing + 0.5)).ToString();
                    WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.freqresplim[1, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.LOSS_MAX[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[1, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.freqresplim[2, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.IMP_MIN[i]);
                    // The minimum impedance is divided without an offset, so 1009 draws as "100".
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.freqresplim[2, i] / 10).ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.freqresplim[3, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.IMP_MAX[i]);
                    // Adding 5 before dividing rounds to the nearest ohm: 1004 draws as "100" and
                    // 1005 as "101". Values stored by IMP_MAX_Edit are multiples of 10, so both
                    // forms give the same text for them.
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((int)((AutoTestData.t.freqresplim[3, i] + 5) / 10)).ToString()), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.freqresplim[4, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.LCL_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[4, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.freqresplim[5, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.REFL_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[5, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.freqresplim[6, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.NEXT_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[6, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.freqresplim[7, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.FEXT_MIN[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[7, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            // The line impedance sits in a fixed cell at (384, 368) and is drawn whether or not it
            // is set.
            WriteTxtToBmp(null, ref ParEdit.bitmap, (AutoTestData.t.imped).ToString(), 384, 368, 1, Const.KISZEL_COLORWHITE);
        }
        /// <summary>
        /// Builds the Cable page from one box 'cp' at (15, 44). Three header rows at y 0, 23 and 46
        /// label the columns at x 30 (N), 96 (kHz), 168 (loss), 240 and 312 (impedance min and
        /// max), 384 (LCL), 456 (return loss), 528 (NEXT) and 600 (FEXT). The bottom row at y 368
        /// shows the line impedance.
        /// </summary>
        void cablepar()
        {
            ParEdit.picturebox = CreatePicFromFile("cp", "paredit\\cablepar_av.bmp", 15, 44);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += new MouseEventHandler(ParEdit.picture_MouseDown);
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
            // The Cable and More buttons are disabled; Cable because it is the current page.
            fb2.Enabled = false;
            fb3.Enabled = true;
            fb4.Enabled = false;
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
        /// <summary>
        /// Builds the upstream PSD page from box 'up' at (182, 50). N sits at x 35, kHz at x 108
        /// and US0–US3 at x 180, 252, 324 and 396. Row 0 of uptxpsd gives N and its kHz value; rows
        /// 1–4 are in hundredths and drawn with one decimal, so -6550 appears as "-65.5".
        /// </summary>
        void psduppar()
        {
            ParEdit.picturebox = CreatePicFromFile("up", "paredit\\psd_up_v.bmp", 182, 50);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += new MouseEventHandler(ParEdit.picture_MouseDown);
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.FREQENCYSTR), 71, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.US0STR), 180, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.US1STR), 252, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.US2STR), 324, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.US3STR), 396, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NSTR), 35, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 108, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBMPERHZSTR), 288, 23, 1, Const.KISZEL_COLORWHITE);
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
                if (AutoTestData.t.uptxpsd[0,i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.NUP[i]);
                    // Fr_XPos is set before the kHz text is drawn; N_UP_Edit later relies on the
                    // same x 108 set in Feldolg_Up.
                    ParEdit.Fr_XPos = 108;
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.uptxpsd[0,i].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    tmpstr = ((int)(AutoTestData.t.uptxpsd[0,i]*4.3125*AutoTestData.t.subchannelspacing + 0.5)).ToString();
                    WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.uptxpsd[1,i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US0[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[1, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.uptxpsd[2, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US1[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[2, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.uptxpsd[3, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US2[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[3, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.uptxpsd[4, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US3[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[4, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
        }
        /// <summary>
        /// Builds the downstream PSD page from box 'dn' at (214, 50), with DS1–DS3 at x 180, 252
        /// and 324. Rows 1–3 of downtxpsd are drawn in hundredths with one decimal, like the
        /// upstream page.
        /// </summary>
        void psddnpar()
        {
            ParEdit.picturebox = CreatePicFromFile("dn", "paredit\\psd_dn_v.bmp", 214, 50);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += new MouseEventHandler(ParEdit.picture_MouseDown);
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.FREQENCYSTR), 71, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DS1STR), 180, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DS2STR), 252, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DS3STR), 324, -1, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.NSTR), 35, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 108, 23, 1, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.DBMPERHZSTR), 252, 23, 1, Const.KISZEL_COLORWHITE);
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
                    ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.NDN[i]);
                    ParEdit.Fr_XPos = 108;
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.downtxpsd[0, i].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                    tmpstr = ((int)(AutoTestData.t.downtxpsd[0, i] * 4.3125 * AutoTestData.t.subchannelspacing + 0.5)).ToString();
                    WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.downtxpsd[1, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.DS1[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.downtxpsd[1, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.downtxpsd[2, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.DS2[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.downtxpsd[2, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                if (AutoTestData.t.downtxpsd[3, i] != -32768)
                {
                    ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.DS3[i]);
                    WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.downtxpsd[3, i] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
        }
        /// <summary>
        /// Pulls a clicked row back to the first row after the last set N, so points stay
        /// contiguous from row 0. With N set in rows 0–2, a click on row 6 finds rows 5, 4 and 3
        /// unset, returns 3, and moves both Y positions up by 3 × 23 = 69 px.
        /// </summary>
        int getmaxindex(int index)
        {
            if (index != 0)
            {
                while (index > 0 && AutoTestData.t.freqresplim[0, index - 1] == -32768)
                {
                    index = index - 1;
                    // One row is 23 px high, the same step as the header rows. Fr_YPos must move
                    // with the row because N_Edit draws the new kHz value at Fr_YPos.
                    ParEdit.Fr_YPos = ParEdit.Fr_YPos - 23;
                    ParEdit.YPos = ParEdit.YPos - 23;
                }
            }
            return index;
        }
        /// <summary>
        /// Same pull-back on upstream PSD row 0, moving only ParEdit.YPos.
        /// </summary>
        int getmaxNUPindex(int index)
        {
            if (index != 0)
            {
                while (index > 0 && AutoTestData.t.uptxpsd[0, index - 1] == -32768)
                {
                    index = index - 1;
                    ParEdit.YPos = ParEdit.YPos - 23;
                }
            }
            return index;
        }
        /// <summary>
        /// Same pull-back on downstream PSD row 0.
        /// </summary>
        int getmaxNDNindex(int index)
        {
            if (index != 0)
            {
                while (index > 0 && AutoTestData.t.downtxpsd[0, index - 1] == -32768)
                {
                    index = index - 1;
                    ParEdit.YPos = ParEdit.YPos - 23;
                }
            }
            return index;
        }
        /// <summary>
        /// Edits the N of a cable limit point. The row is pulled back first, then the old text is
        /// blanked and a range is offered that lies strictly between the neighbours. With point 1
        /// at 100 and point 3 at 300, row 2 accepts 101–299. The dialog opens without a preset
        /// value; cancel keeps the old N, which is then redrawn.
        /// </summary>
        void N_Edit(int index)
        {
            index = getmaxindex(index);
            ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.N[index]);
            // Only a positive N is on screen, so only that is blanked, at the N cell and at the
            // kHz cell set by Feldolg_Cable.
            if (AutoTestData.t.freqresplim[0, index] > 0)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0, index].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                tmpstr = ((int)(AutoTestData.t.freqresplim[0, index] * 4.3125 * AutoTestData.t.subchannelspacing + 0.5)).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            int frmin = 1;
            int frmax = 8191;
            if (index == 0) frmin = 1;
            else frmin = AutoTestData.t.freqresplim[0, index - 1] + 1;
            // A previous point at 8191 leaves no room; returning here skips the dialog and leaves
            // the blanked text undrawn.
            if (frmin > 8191) return;
            // The next-row limit is looked at up to row 11. A next row that is not set
            // (-32768) fails the "> 0" test and leaves the upper limit at 8191.
            if (index < 11)
            {
                if (AutoTestData.t.freqresplim[0, index + 1] > 0) frmax = AutoTestData.t.freqresplim[0, index + 1] - 1;
            }
            SimpleInput fr = new SimpleInput(txt.GetText(txt.FREQENCYSTR), txt.GetText(txt.NSTR), null, true, false, frmin, frmax, 0, -32768);
            DialogResult res = fr.ShowDialog();
            fr = null;
            // On OK the dialog's integer is stored as a short; a result of -32768 leaves the row
            // unset and nothing is redrawn.
            if (res == DialogResult.OK)
            {
                AutoTestData.t.freqresplim[0, index] = (short)var.SimpleInputInt;
            }
            if (AutoTestData.t.freqresplim[0, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.freqresplim[0, index].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                tmpstr = ((int)(AutoTestData.t.freqresplim[0, index] * 4.3125 * AutoTestData.t.subchannelspacing + 0.5)).ToString();
                // The kHz value goes to Fr_YPos, which getmaxindex moved together with the row.
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos, ParEdit.Fr_YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// Edits the maximum loss of one point. Row 0 is skipped, as in every limit column, so only
        /// points 1–11 take limits. The value is kept in hundredths: stored 2550 is shown as "25.5"
        /// and seeds the dialog with 255. The dialog accepts 0–900, and OK with 255 stores 2550
        /// again.
        /// </summary>
        void LOSS_MAX_Edit(int index)
        {
            if (index == 0) return;
            index = getmaxindex(index);
            ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.LOSS_MAX[index]);
            if (AutoTestData.t.freqresplim[1, index] != -32768)
            {
                tmpstr = ((float)AutoTestData.t.freqresplim[1, index] / 100).ToString("0.0");
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                // The dialog is seeded only when a value exists; an unset value opens it with
                // false as its fifth argument and no seed.
                var.SimpleInputInt = AutoTestData.t.freqresplim[1, index] / 10;
                SimpleInput loss = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
                DialogResult res = loss.ShowDialog();
                if (res == DialogResult.OK)
                {
                    // A -32768 result clears the limit. Cancel leaves the stored value, which is
                    // then redrawn over the blanked text.
                    if (var.SimpleInputInt == -32768)
                    {
                        AutoTestData.t.freqresplim[1, index] = -32768;
                    }
                    else
                    {
                        AutoTestData.t.freqresplim[1, index] = (short)(var.SimpleInputInt * 10);
                    }
                }
                loss = null;
            }
            else
            {
                SimpleInput loss = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
                DialogResult res = loss.ShowDialog();
                if (res == DialogResult.OK)
                {
                    if (var.SimpleInputInt == -32768)
                    {
                        AutoTestData.t.freqresplim[1, index] = -32768;
                    }
                    else
                    {
                        AutoTestData.t.freqresplim[1, index] = (short)(var.SimpleInputInt * 10);
                    }
                }
                loss = null;
            }
            if (AutoTestData.t.freqresplim[1, index] != -32768)
            {
                tmpstr = ((float)AutoTestData.t.freqresplim[1, index] / 100).ToString("0.0");
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// Edits the minimum impedance. The value is kept ×10 and drawn as whole ohms: OK with 100
        /// stores 1000 and draws "100". The dialog accepts 0–3000.
        /// </summary>
        void IMP_MIN_Edit(int index)
        {
            if (index == 0) return;
            index = getmaxindex(index);
            ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.IMP_MIN[index]);
            if (AutoTestData.t.freqresplim[2, index] != -32768)
            {
                tmpstr = (AutoTestData.t.freqresplim[2, index]/10).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            if (AutoTestData.t.freqresplim[2, index] != -32768)
            {
                // The seed is the stored value divided by 10; integer division drops any
                // remainder.
                var.SimpleInputInt = AutoTestData.t.freqresplim[2, index] / 10;
                SimpleInput imp = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.OHMSTR), true, true, 0, 3000, 0, -32768);
                SIres = imp.ShowDialog();
                imp = null;
            }
            else
            {
                SimpleInput imp = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.OHMSTR), true, false, 0, 3000, 0, -32768);
                SIres = imp.ShowDialog();
                imp = null;
            }
            // SIres holds whichever branch's dialog ran, so one result test covers both.
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[2, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[2, index] = (short)(var.SimpleInputInt * 10);
                }
            }
            if (AutoTestData.t.freqresplim[2, index] != -32768)
            {
                tmpstr = (AutoTestData.t.freqresplim[2, index] / 10).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// Edits the maximum impedance with the same ×10 storage and 0–3000 range as the minimum.
        /// Its drawing here truncates, where cableparview rounds; values stored here are multiples
        /// of 10, so the text is the same.
        /// </summary>
        void IMP_MAX_Edit(int index)
        {
            if (index == 0) return;
            index = getmaxindex(index);
            ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.IMP_MAX[index]);
            if (AutoTestData.t.freqresplim[3, index] != -32768)
            {
                tmpstr = (AutoTestData.t.freqresplim[3, index] / 10).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            if (AutoTestData.t.freqresplim[3, index] != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.freqresplim[3, index] / 10;
                SimpleInput imp = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.OHMSTR), true, true, 0, 3000, 0, -32768);
                SIres = imp.ShowDialog();
                imp = null;
            }
            else
            {
                SimpleInput imp = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MAXIMUMSTR), txt.GetText(txt.OHMSTR), true, false, 0, 3000, 0, -32768);
                SIres = imp.ShowDialog();
                imp = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[3, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[3, index] = (short)(var.SimpleInputInt * 10);
                }
            }
            if (AutoTestData.t.freqresplim[3, index] != -32768)
            {
                tmpstr = (AutoTestData.t.freqresplim[3, index] / 10).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// Edits the minimum LCL, kept in hundredths with the same 0–900 dialog as the loss: OK
        /// with 305 stores 3050, shown as "30.5".
        /// </summary>
        void LCL_MIN_Edit(int index)
        {
            if (index == 0) return;
            index = getmaxindex(index);
            ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.LCL_MIN[index]);
            if (AutoTestData.t.freqresplim[4, index] != -32768)
            {
                tmpstr = ((float)AutoTestData.t.freqresplim[4, index] / 100).ToString("0.0");
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            if (AutoTestData.t.freqresplim[4, index] != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.freqresplim[4, index] / 10;
                SimpleInput lcl = new SimpleInput(txt.GetText(txt.LCLSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
                SIres = lcl.ShowDialog();
                lcl = null;
            }
            else
            {
                SimpleInput lcl = new SimpleInput(txt.GetText(txt.LCLSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
                SIres = lcl.ShowDialog();
                lcl = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[4, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[4, index] = (short)(var.SimpleInputInt * 10);
                }
            }
            if (AutoTestData.t.freqresplim[4, index] != -32768)
            {
                tmpstr = ((float)AutoTestData.t.freqresplim[4, index] / 100).ToString("0.0");
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// Edits the minimum return loss; same scaling and range as LCL.
        /// </summary>
        void REFL_MIN_Edit(int index)
        {
            if (index == 0) return;
            index = getmaxindex(index);
            ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.REFL_MIN[index]);
            if (AutoTestData.t.freqresplim[5, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[5, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            if (AutoTestData.t.freqresplim[5, index] != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.freqresplim[5, index] / 10;
                SimpleInput refl = new SimpleInput(txt.GetText(txt.RETURNLOSSSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
                SIres = refl.ShowDialog();
                refl = null;
            }
            else
            {
                SimpleInput refl = new SimpleInput(txt.GetText(txt.RETURNLOSSSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
                SIres = refl.ShowDialog();
                refl = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[5, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[5, index] = (short)(var.SimpleInputInt * 10);
                }
            }
            if (AutoTestData.t.freqresplim[5, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[5, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// Edits the minimum NEXT; same scaling and range as LCL.
        /// </summary>
        void NEXT_MIN_Edit(int index)
        {
            if (index == 0) return;
            index = getmaxindex(index);
            ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.NEXT_MIN[index]);
            if (AutoTestData.t.freqresplim[6, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[6, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            if (AutoTestData.t.freqresplim[6, index] != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.freqresplim[6, index] / 10;
                SimpleInput next = new SimpleInput(txt.GetText(txt.NEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
                SIres = next.ShowDialog();
                next = null;
            }
            else
            {
                SimpleInput next = new SimpleInput(txt.GetText(txt.NEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
                SIres = next.ShowDialog();
                next = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[6, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[6, index] = (short)(var.SimpleInputInt * 10);
                }
            }
            if (AutoTestData.t.freqresplim[6, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[6, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// Edits the minimum FEXT; same scaling and range as LCL.
        /// </summary>
        void FEXT_MIN_Edit(int index)
        {
            if (index == 0) return;
            index = getmaxindex(index);
            ParEdit.GetPosition(VdslData.vdsl_cable_struct, VdslData.FEXT_MIN[index]);
            if (AutoTestData.t.freqresplim[7, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[7, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            if (AutoTestData.t.freqresplim[7, index] != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.freqresplim[7, index] / 10;
                SimpleInput fext = new SimpleInput(txt.GetText(txt.FEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
                SIres = fext.ShowDialog();
                fext = null;
            }
            else
            {
                SimpleInput fext = new SimpleInput(txt.GetText(txt.FEXTSTR), txt.GetText(txt.MINIMUMSTR), txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
                SIres = fext.ShowDialog();
                fext = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.freqresplim[7, index] = -32768;
                }
                else
                {
                    AutoTestData.t.freqresplim[7, index] = (short)(var.SimpleInputInt * 10);
                }
            }
            if (AutoTestData.t.freqresplim[7, index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.freqresplim[7, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// Blanks the line impedance, opens EditImped with 2 and EditImped.EditSys.HF, and redraws
        /// AutoTestData.t.imped afterwards. The redraw happens whatever the dialog returns, so an
        /// unchanged value is simply drawn again.
        /// </summary>
        void IMPEDANCE_Edit()
        {
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            EditImped imped = new EditImped(2, EditImped.EditSys.HF);
            imped.ShowDialog();
            imped = null;
            WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.imped.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
        }

        /// <summary>
        /// Upstream rate, taken as entered (1–999999, no scaling). OK with -32768 clears it, which
        /// makes sysparcheck fail until it is set again.
        /// </summary>
        void RATES_Up_Edit()
        {
            if (AutoTestData.AutomaticSetup.RateUpVal != -32768)
            {
                var.SimpleInputInt = AutoTestData.AutomaticSetup.RateUpVal;
                SimpleInput rate = new SimpleInput(txt.GetText(txt.BITRATESTR), txt.GetText(txt.BITRATESTR), txt.GetText(txt.KBITPROSECSTR), true, true, 1, 999999, 0, -32768);
                SIres = rate.ShowDialog();
                rate = null;
            }
            else
            {
                SimpleInput rate = new SimpleInput(txt.GetText(txt.BITRATESTR), txt.GetText(txt.BITRATESTR), txt.GetText(txt.KBITPROSECSTR), true, false, 1, 999999, 0, -32768);
                SIres = rate.ShowDialog();
                rate = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.AutomaticSetup.RateUpVal = -32768;
                }
                else
                {
                    AutoTestData.AutomaticSetup.RateUpVal = var.SimpleInputInt;
                }
            }
        }
        /// <summary>
        /// Downstream rate with the same range and handling as the upstream one.
        /// </summary>
        void RATES_Down_Edit()
        {
            if (AutoTestData.AutomaticSetup.RateDownVal != -32768)
            {
                var.SimpleInputInt = AutoTestData.AutomaticSetup.RateDownVal;
                SimpleInput rate = new SimpleInput(txt.GetText(txt.MINIMUMRATESTR), txt.GetText(txt.MINIMUMRATESTR), txt.GetText(txt.KBITPROSECSTR), true, true, 1, 999999, 0, -32768);
                SIres = rate.ShowDialog();
                rate = null;
            }
            else
            {
                SimpleInput rate = new SimpleInput(txt.GetText(txt.MINIMUMRATESTR), txt.GetText(txt.MINIMUMRATESTR), txt.GetText(txt.KBITPROSECSTR), true, false, 1, 999999, 0, -32768);
                SIres = rate.ShowDialog();
                rate = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.AutomaticSetup.RateDownVal = -32768;
                }
                else
                {
                    AutoTestData.AutomaticSetup.RateDownVal = var.SimpleInputInt;
                }
            }
        }
        /// <summary>
        /// Row 0 edits the upstream rate, any other row the downstream rate. Each path blanks the
        /// old text, edits, and redraws only a set value. savecheck runs afterwards so Save follows
        /// the new state.
        /// </summary>
        void RATES_Edit(int index)
        {
            ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.RATES[index]);
            if (index == 0)
            {
                if (AutoTestData.AutomaticSetup.RateUpVal != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateUpVal.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                RATES_Up_Edit();
                if (AutoTestData.AutomaticSetup.RateUpVal != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateUpVal.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (AutoTestData.AutomaticSetup.RateDownVal != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateDownVal.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                RATES_Down_Edit();
                if (AutoTestData.AutomaticSetup.RateDownVal != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.AutomaticSetup.RateDownVal.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }
        /// <summary>
        /// Power is kept in hundredths but edited in tenths: stored 1450 seeds 145, and OK with 145
        /// stores 1450, shown as "14.5". The dialog accepts -600 to 210.
        /// </summary>
        void POWER_Up_Edit()
        {
            if (AutoTestData.t.maxtxpowerup != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.maxtxpowerup/10;
                SimpleInput pwr = new SimpleInput(txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.DBMSTR), true, true, -600, 210, 1, -32768);
                SIres = pwr.ShowDialog();
                pwr = null;
            }
            else
            {
                SimpleInput pwr = new SimpleInput(txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.DBMSTR), true, false, -600, 210, 1, -32768);
                SIres = pwr.ShowDialog();
                pwr = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.maxtxpowerup = -32768;
                }
                else
                {
                    AutoTestData.t.maxtxpowerup = (short)(var.SimpleInputInt * 10);
                }
            }
        }
        /// <summary>
        /// Downstream power with the same scaling and range as upstream.
        /// </summary>
        void POWER_Down_Edit()
        {
            if (AutoTestData.t.maxtxpowerdown != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.maxtxpowerdown/10;
                SimpleInput pwr = new SimpleInput(txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.DBMSTR), true, true, -600, 210, 1, -32768);
                SIres = pwr.ShowDialog();
                pwr = null;
            }
            else
            {
                SimpleInput pwr = new SimpleInput(txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.MAXPOWERSTR), txt.GetText(txt.DBMSTR), true, false, -600, 210, 1, -32768);
                SIres = pwr.ShowDialog();
                pwr = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.maxtxpowerdown = -32768;
                }
                else
                {
                    AutoTestData.t.maxtxpowerdown = (short)(var.SimpleInputInt * 10);
                }
            }
       
        }
        /// <summary>
        /// Same blank, edit, redraw and savecheck sequence as RATES_Edit, for the power row.
        /// </summary>
        void POWER_Edit(int index)
        {
            ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.POWER[index]);
            if (index == 0)
            {
                if (AutoTestData.t.maxtxpowerup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.maxtxpowerup / 100).ToString("0.0")), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                POWER_Up_Edit();
                if (AutoTestData.t.maxtxpowerup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.maxtxpowerup / 100).ToString("0.0")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (AutoTestData.t.maxtxpowerdown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.maxtxpowerdown / 100)).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                POWER_Down_Edit();
                if (AutoTestData.t.maxtxpowerdown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.maxtxpowerdown / 100)).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }
        /// <summary>
        /// Bit load is stored as entered, 2–15, with no scaling.
        /// </summary>
        void BITLOAD_Up_Edit()
        {
            if (AutoTestData.t.maxbitloadup != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.maxbitloadup;
                SimpleInput bitload = new SimpleInput(txt.GetText(txt.MAXBITLOADSTR), txt.GetText(txt.MAXBITLOADSTR), null, true, true, 2, 15, 0, -32768);
                SIres = bitload.ShowDialog();
                bitload = null;
            }
            else
            {
                SimpleInput bitload = new SimpleInput(txt.GetText(txt.MAXBITLOADSTR), txt.GetText(txt.MAXBITLOADSTR), null, true, false, 2, 15, 0, -32768);
                SIres = bitload.ShowDialog();
                bitload = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.maxbitloadup = -32768;
                }
                else
                {
                    AutoTestData.t.maxbitloadup = (short)var.SimpleInputInt;
                }
            }
        }
        /// <summary>
        /// Downstream bit load, same range.
        /// </summary>
        void BITLOAD_Down_Edit()
        {
            if (AutoTestData.t.maxbitloaddown != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.maxbitloaddown;
                SimpleInput bitload = new SimpleInput(txt.GetText(txt.MAXBITLOADSTR), txt.GetText(txt.MAXBITLOADSTR), null, true, true, 2, 15, 0, -32768);
                SIres = bitload.ShowDialog();
                bitload = null;
            }
            else
            {
                SimpleInput bitload = new SimpleInput(txt.GetText(txt.MAXBITLOADSTR), txt.GetText(txt.MAXBITLOADSTR), null, true, false, 2, 15, 0, -32768);
                SIres = bitload.ShowDialog();
                bitload = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.maxbitloaddown = -32768;
                }
                else
                {
                    AutoTestData.t.maxbitloaddown = (short)var.SimpleInputInt;
                }
            }
        }
        /// <summary>
        /// Same sequence as RATES_Edit for the bit load row.
        /// </summary>
        void BITLOAD_Edit(int index)
        {
            ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.BITLOAD[index]);
            if (index == 0)
            {
                if (AutoTestData.t.maxbitloadup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloadup.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                BITLOAD_Up_Edit();
                if (AutoTestData.t.maxbitloadup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloadup.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (AutoTestData.t.maxbitloaddown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloaddown.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                BITLOAD_Down_Edit();
                if (AutoTestData.t.maxbitloaddown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.maxbitloaddown.ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }
        /// <summary>
        /// Coding gain is edited in tenths (0–60) and stored ×10: OK with 35 stores 350, shown as
        /// "3.5".
        /// </summary>
        void CODING_Up_Edit()
        {
            if (AutoTestData.t.codinggainup != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.codinggainup/10;
                SimpleInput cdng = new SimpleInput(txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.DBSTR), true, true, 0, 60, 1, -32768);
                SIres = cdng.ShowDialog();
                cdng = null;
            }
            else
            {
                SimpleInput cdng = new SimpleInput(txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.DBSTR), true, false, 0, 60, 1, -32768);
                SIres = cdng.ShowDialog();
                cdng = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.codinggainup = -32768;
                }
                else
                {
                    AutoTestData.t.codinggainup = (short)(var.SimpleInputInt*10);
                }
            }
         
        }
        /// <summary>
        /// Downstream coding gain with the same scaling.
        /// </summary>
        void CODING_Down_Edit()
        {
            if (AutoTestData.t.codinggaindown != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.codinggaindown/10;
                SimpleInput cdng = new SimpleInput(txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.DBSTR), true, true, 0, 60, 1, -32768);
                SIres = cdng.ShowDialog();
                cdng = null;
            }
            else
            {
                SimpleInput cdng = new SimpleInput(txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.CODINGGAINSTR), txt.GetText(txt.DBSTR), true, false, 0, 60, 1, -32768);
                SIres = cdng.ShowDialog();
                cdng = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.codinggaindown = -32768;
                }
                else
                {
                    AutoTestData.t.codinggaindown = (short)(var.SimpleInputInt * 10);
                }
            }
         
        }
        /// <summary>
        /// Same sequence as RATES_Edit for the coding gain row.
        /// </summary>
        void CODING_Edit(int index)
        {
            ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.CODING[index]);
            if (index == 0)
            {
                if (AutoTestData.t.codinggainup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.codinggainup / 100).ToString("0.0")), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                CODING_Up_Edit();
                if (AutoTestData.t.codinggainup != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.codinggainup / 100).ToString("0.0")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (AutoTestData.t.codinggaindown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.codinggaindown / 100).ToString("0.0")), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                CODING_Down_Edit();
                if (AutoTestData.t.codinggaindown != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.codinggaindown / 100).ToString("0.0")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }
        /// <summary>
        /// The first upstream margin belongs to US0 and is not edited without a usable US0. Margins
        /// are stored as entered, in hundredths, 0–4000: 600 is shown as "6.00".
        /// </summary>
        void MARGIN1_Up_Edit()
        {
            if (us0ok() == false) return;
            if (AutoTestData.t.noisemarginus0 != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.noisemarginus0;
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            else
            {
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, false, 0, 4000, 2);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.noisemarginus0 = -32768;
                }
                else
                {
                    AutoTestData.t.noisemarginus0 = (short)(var.SimpleInputInt);
                }
            }
        }
        /// <summary>
        /// Downstream margin for DS1; MARGIN1_Edit checks ds1ok before calling.
        /// </summary>
        void MARGIN1_Down_Edit()
        {
            if (AutoTestData.t.noisemarginds1 != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.noisemarginds1;
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            else
            {
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, false, 0, 4000, 2);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.noisemarginds1 = -32768;
                }
                else
                {
                    AutoTestData.t.noisemarginds1 = (short)var.SimpleInputInt;
                }
            }
        }
        /// <summary>
        /// Row 0 needs a usable US0 and row 1 a usable DS1. The early returns leave the text in
        /// place and skip savecheck, because nothing changed.
        /// </summary>
        void MARGIN1_Edit(int index)
        {
            ParEdit.GetPosition(VdslData.vdsl_syspar_struct, VdslData.MARGIN1[index]);
            if (index == 0)
            {
                if (us0ok() == false) return;
                if (AutoTestData.t.noisemarginus0 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.noisemarginus0 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                if (us0ok() == true)
                {
                    MARGIN1_Up_Edit();
                }
                if (AutoTestData.t.noisemarginus0 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.noisemarginus0 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (ds1ok() == false) return;
                if (AutoTestData.t.noisemarginds1 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.noisemarginds1 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                MARGIN1_Down_Edit();
                if (AutoTestData.t.noisemarginds1 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap, (((float)AutoTestData.t.noisemarginds1 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }
        /// <summary>
        /// Upstream margin for US1, stored in hundredths like the first margin.
        /// </summary>
        void MARGIN2_Up_Edit()
        {
            if (AutoTestData.t.noisemarginus1 != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.noisemarginus1;
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            else
            {
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, false, 0, 4000, 2);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.noisemarginus1 = -32768;
                }
                else
                {
                    AutoTestData.t.noisemarginus1 = (short)var.SimpleInputInt;
                }
            }
        }
        /// <summary>
        /// Downstream margin for DS2.
        /// </summary>
        void MARGIN2_Down_Edit()
        {
            if (AutoTestData.t.noisemarginds2 != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.noisemarginds2;
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            else
            {
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, false, 0, 4000, 2);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.noisemarginds2 = -32768;
                }
                else
                {
                    AutoTestData.t.noisemarginds2 = (short)var.SimpleInputInt;
                }
            }
        }
        /// <summary>
        /// Draws into bitmap1, the 'sp2' strip. Row 0 needs a usable US1 and row 1 a usable DS2,
        /// the same bands that set type 2 in setnoisemargintype.
        /// </summary>
        void MARGIN2_Edit(int index)
        {
            ParEdit.GetPosition(VdslData.vdsl_syspar1_struct, VdslData.MARGIN2[index]);
            if (index == 0)
            {

                if (us1ok() == false) return;
                if (AutoTestData.t.noisemarginus1 != -32768) 
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap1, (((float)AutoTestData.t.noisemarginus1 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                MARGIN2_Up_Edit();
                if (AutoTestData.t.noisemarginus1 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap1, (((float)AutoTestData.t.noisemarginus1 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {

                if (ds2ok() == false) return;
                if (AutoTestData.t.noisemarginds2 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap1, (((float)AutoTestData.t.noisemarginds2 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                MARGIN2_Down_Edit();
                if (AutoTestData.t.noisemarginds2 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap1, (((float)AutoTestData.t.noisemarginds2 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }
        /// <summary>
        /// Upstream margin for the US2/US3 group, stored in hundredths.
        /// </summary>
        void MARGIN3_Up_Edit()
        {
            if (AutoTestData.t.noisemarginus2 != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.noisemarginus2;
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2, -32768);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            else
            {
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, false, 0, 4000, 2, -32768);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.noisemarginus2 = -32768;
                }
                else
                {
                    AutoTestData.t.noisemarginus2 = (short)var.SimpleInputInt;
                }
            }
        }
        /// <summary>
        /// Downstream margin for DS3.
        /// </summary>
        void MARGIN3_Down_Edit()
        {
            if (AutoTestData.t.noisemarginds3 != -32768)
            {
                var.SimpleInputInt = AutoTestData.t.noisemarginds3;
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, true, 0, 4000, 2, -32768);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            else
            {
                SimpleInput mgn = new SimpleInput(txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.NOISEMARGINSTR), txt.GetText(txt.DBSTR), true, false, 0, 4000, 2, -32768);
                SIres = mgn.ShowDialog();
                mgn = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    AutoTestData.t.noisemarginds3 = -32768;
                }
                else
                {
                    AutoTestData.t.noisemarginds3 = (short)var.SimpleInputInt;
                }
            }
        }
        /// <summary>
        /// Draws into bitmap2, the 'sp3' strip. The upstream margin is accepted when US2 or US3 is
        /// usable, matching the type 3 test.
        /// </summary>
        void MARGIN3_Edit(int index)
        {
            ParEdit.GetPosition(VdslData.vdsl_syspar2_struct, VdslData.MARGIN3[index]);
            if (index == 0)
            {
                if (us2ok() == false && us3ok() == false) return;
                if (AutoTestData.t.noisemarginus2 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap2, (((float)AutoTestData.t.noisemarginus2 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                MARGIN3_Up_Edit();
                if (AutoTestData.t.noisemarginus2 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap2, (((float)AutoTestData.t.noisemarginus2 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            else
            {
                if (ds3ok() == false) return;
                if (AutoTestData.t.noisemarginds3 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap2, (((float)AutoTestData.t.noisemarginds3 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                }
                MARGIN3_Down_Edit();
                if (AutoTestData.t.noisemarginds3 != -32768)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap2, (((float)AutoTestData.t.noisemarginds3 / 100).ToString("0.00")), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
            savecheck();
        }

        /// <summary>
        /// Toggles DPBO through ONOFFselect, whose outonoff is stored whatever way the dialog
        /// closes. Turning it on draws ESEL and shows its strip. Turning it off blanks ESEL and
        /// hides both the ESEL and MUS strips, matching moreparview's rules.
        /// </summary>
        void DPBO_Edit()
        {
            if (AutoTestData.AutomaticSetup.dpbob == true) tmpstr = txt.GetText(txt.ON_STR);
            else tmpstr = txt.GetText(txt.OFF_STR);
            WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            ONOFFselect dpbo = new ONOFFselect(txt.GetText(txt.DPBOSTR), AutoTestData.AutomaticSetup.dpbob);
            dpbo.ShowDialog();
            AutoTestData.AutomaticSetup.dpbob = dpbo.outonoff;
            dpbo = null;
            if (AutoTestData.AutomaticSetup.dpbob == true)
            {
                ParEdit.GetPosition(VdslData.vdsl_more_struct, VdslData.DPBO);
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.ON_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.GetPosition(VdslData.vdsl_more1_struct, VdslData.ESEL);
                WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.eselvar.ToString("0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.picturebox1.Visible = true;
            }
            else
            {
                ParEdit.GetPosition(VdslData.vdsl_more_struct, VdslData.DPBO);
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.OFF_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.GetPosition(VdslData.vdsl_more1_struct, VdslData.ESEL);
                WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.eselvar.ToString("0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                ParEdit.picturebox1.Visible = false;
                ParEdit.picturebox2.Visible = false;
            }
        }
        /// <summary>
        /// ESEL is editable only while DPBO is on; range 0–120, stored as entered. A non-zero
        /// result shows the MUS strip with its current value, and 0 hides it.
        /// </summary>
        void ESEL_Edit()
        {
            if (AutoTestData.AutomaticSetup.dpbob == true)
            {

                WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.eselvar.ToString("0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                var.SimpleInputInt = AutoTestData.AutomaticSetup.eselvar;
                SimpleInput esel = new SimpleInput(txt.GetText(txt.ESELSTR), txt.GetText(txt.ESELSTR), txt.GetText(txt.DBSTR), true, true, 0, 120, 0);
                SIres = esel.ShowDialog();
                esel = null;
                if (SIres == DialogResult.OK)
                {
                    AutoTestData.AutomaticSetup.eselvar = var.SimpleInputInt;
                }
                WriteTxtToBmp(null, ref ParEdit.bitmap1, AutoTestData.AutomaticSetup.eselvar.ToString("0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                if (AutoTestData.AutomaticSetup.eselvar != 0)
                {
                    ParEdit.picturebox2.Visible = true;
                    ParEdit.GetPosition(VdslData.vdsl_more2_struct, VdslData.MUS);
                    WriteTxtToBmp(null, ref ParEdit.bitmap2, AutoTestData.AutomaticSetup.musvar.ToString("0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                else
                {
                    ParEdit.picturebox2.Visible = false;
                }
            }
        }
        /// <summary>
        /// Uses the same gate as moreparview's MUS visibility, so a click on a hidden or unset MUS
        /// does nothing. MUS is stored as entered, -130 to -30.
        /// </summary>
        void MUS_Edit()
        {
            if (AutoTestData.AutomaticSetup.dpbob == true && AutoTestData.AutomaticSetup.eselvar != -32768 && AutoTestData.AutomaticSetup.eselvar != 0 && AutoTestData.AutomaticSetup.musvar != -32768)
            {

                WriteTxtToBmp(null, ref ParEdit.bitmap2, AutoTestData.AutomaticSetup.musvar.ToString("0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                var.SimpleInputInt = AutoTestData.AutomaticSetup.musvar;
                SimpleInput mus = new SimpleInput(txt.GetText(txt.MUSSTR), txt.GetText(txt.MUSSTR), txt.GetText(txt.DBMPERHZSTR), true, true, -130, -30, 0);
                SIres = mus.ShowDialog();
                mus = null;
                if (SIres == DialogResult.OK)
                {
                    AutoTestData.AutomaticSetup.musvar = var.SimpleInputInt;
                }
                WriteTxtToBmp(null, ref ParEdit.bitmap2, AutoTestData.AutomaticSetup.musvar.ToString("0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// Toggles UPBO. Turning it on shows the header strip and the parameter strips of usable
        /// upstream bands; their values were drawn by moreparview when the page was built. Turning
        /// it off hides all four strips.
        /// </summary>
        void UPBO_Edit()
        {
            if (AutoTestData.AutomaticSetup.upbob == true) tmpstr = txt.GetText(txt.ON_STR);
            else tmpstr = txt.GetText(txt.OFF_STR);
            WriteTxtToBmp(null, ref ParEdit.bitmap3, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            ONOFFselect upbo = new ONOFFselect(txt.GetText(txt.UPBOSTR), AutoTestData.AutomaticSetup.upbob);
            upbo.ShowDialog();
            AutoTestData.AutomaticSetup.upbob = upbo.outonoff;
            upbo = null;
            if (AutoTestData.AutomaticSetup.upbob == true)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap3, txt.GetText(txt.ON_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.picturebox5.Visible = true;
                if (us0ok() == true)
                {
                    ParEdit.picturebox6.Visible = true;
                }
                if (us1ok() == true)
                {
                    ParEdit.picturebox7.Visible = true;
                }
                if (us2ok() == true || us3ok() == true)
                {
                    ParEdit.picturebox8.Visible = true;
                }
            }
            else
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap3, txt.GetText(txt.OFF_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                ParEdit.picturebox5.Visible = false;
                ParEdit.picturebox6.Visible = false;
                ParEdit.picturebox7.Visible = false;
                ParEdit.picturebox8.Visible = false;
            }
        }
        /// <summary>
        /// Spacing 1 allows N up to 8191; any other spacing gives 4096.
        /// </summary>
        int getvdslnmax()
        {
            if (AutoTestData.t.subchannelspacing == 1) return 8191;
            else return 4096;
        }
        /// <summary>
        /// Since getvdslnmax returns only 8191 or 4096, the test passes for every spacing. On is
        /// stored as 1 for 4096 and 2 for 8191, so the stored value also records the spacing in
        /// force when vectoring was switched on.
        /// </summary>
        void Vectoring_Edit()
        {
            if (getvdslnmax() == 4096 || getvdslnmax() == 8191)
            {
                if (AutoTestData.AutomaticSetup.vectvar == 0) tmpstr = txt.GetText(txt.OFF_STR);
                else tmpstr = txt.GetText(txt.ON_STR);
                WriteTxtToBmp(null, ref ParEdit.bitmap4, tmpstr, ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                ONOFFselect vectoring = new ONOFFselect(txt.GetText(txt.VECTORINGSTR), AutoTestData.AutomaticSetup.vectvar == 0 ? false : true);
                vectoring.ShowDialog();
                if (vectoring.outonoff == false) AutoTestData.AutomaticSetup.vectvar = 0;
                else
                {
                    if (getvdslnmax() == 4096) AutoTestData.AutomaticSetup.vectvar = 1;
                    else AutoTestData.AutomaticSetup.vectvar = 2;
                }
                vectoring = null;
                if (AutoTestData.AutomaticSetup.vectvar == 0)
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap4, txt.GetText(txt.OFF_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
                else
                {
                    WriteTxtToBmp(null, ref ParEdit.bitmap4, txt.GetText(txt.ON_STR), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                }
            }
        }
        /// <summary>
        /// Edits one UPBO parameter through a ref to its field. Values are stored as entered, in
        /// hundredths, 0–9000, and drawn by UPBOPAR_view with two decimals: 350 becomes "3.50".
        /// Cancel leaves the field unchanged.
        /// </summary>
        void UPBOPAR_edit(string[] headstr, ref short PointerValue)
        {
            if (PointerValue != -32768)
            {
                var.SimpleInputInt = PointerValue;
                SimpleInput upbopar = new SimpleInput(txt.GetText(txt.UPBOPARSTR), txt.GetText(headstr), null, true, true, 0, 9000, 2);
                SIres = upbopar.ShowDialog();
                upbopar = null;
            }
            else
            {
                SimpleInput upbopar = new SimpleInput(txt.GetText(txt.UPBOPARSTR), txt.GetText(headstr), null, true, false, 0, 9000, 2);
                SIres = upbopar.ShowDialog();
                upbopar = null;
            }
            if (SIres == DialogResult.OK)
            {
                PointerValue = (short)var.SimpleInputInt;
            }
        }
        /// <summary>
        /// The order is fixed: blank with BGCOLOR, edit, then redraw in white; skipping the blank
        /// would draw the new text over the old.
        /// </summary>
        void UPBOPAR0_Edit()
        {
            UPBOPAR_view(0, AutoTestData.t.upbous0a, Const.BGCOLOR);
            UPBOPAR_edit(txt.UPBOUS0ASTR, ref AutoTestData.t.upbous0a);
            UPBOPAR_view(0, AutoTestData.t.upbous0a, Const.KISZEL_COLORWHITE);
        }
        /// <summary>
        /// Row 0–2 picks a, b or ref of the US1 group; each switch repeats the same mapping for
        /// blank, edit and redraw. A row outside 0–2 does nothing.
        /// </summary>
        void UPBOPAR1_Edit(int index)
        {
            switch (index)
            {
                case 0:
                    UPBOPAR_view(1, AutoTestData.t.upbous1a, Const.BGCOLOR);
                    break;
                case 1:
                    UPBOPAR_view(2, AutoTestData.t.upbous1b, Const.BGCOLOR);
                    break;
                case 2:
                    UPBOPAR_view(3, AutoTestData.t.upbous1ref, Const.BGCOLOR);
                    break;
            }
            switch (index)
            {
                case 0:
                    UPBOPAR_edit(txt.UPBOUS1ASTR, ref AutoTestData.t.upbous1a);
                    break;
                case 1:
                    UPBOPAR_edit(txt.UPBOUS1BSTR, ref AutoTestData.t.upbous1b);
                    break;
                case 2:
                    UPBOPAR_edit(txt.UPBOUS1REFSTR, ref AutoTestData.t.upbous1ref);
                    break;

            }
            switch (index)
            {
                case 0:
                    UPBOPAR_view(1, AutoTestData.t.upbous1a, Const.KISZEL_COLORWHITE);
                    break;
                case 1:
                    UPBOPAR_view(2, AutoTestData.t.upbous1b, Const.KISZEL_COLORWHITE);
                    break;
                case 2:
                    UPBOPAR_view(3, AutoTestData.t.upbous1ref, Const.KISZEL_COLORWHITE);
                    break;
            }
        }
        /// <summary>
        /// Same three-step pattern for the US2 group, view indices 4–6.
        /// </summary>
        void UPBOPAR2_Edit(int index)
        {
            switch (index)
            {
                case 0:
                    UPBOPAR_view(4, AutoTestData.t.upbous2a, Const.BGCOLOR);
                    break;
                case 1:
                    UPBOPAR_view(5, AutoTestData.t.upbous2b, Const.BGCOLOR);
                    break;
                case 2:
                    UPBOPAR_view(6, AutoTestData.t.upbous2ref, Const.BGCOLOR);
                    break;
            }
            switch (index)
            {
                case 0:
                    UPBOPAR_edit(txt.UPBOUS2ASTR, ref AutoTestData.t.upbous2a);
                    break;
                case 1:
                    UPBOPAR_edit(txt.UPBOUS2BSTR, ref AutoTestData.t.upbous2b);
                    break;
                case 2:
                    UPBOPAR_edit(txt.UPBOUS2REFSTR, ref AutoTestData.t.upbous2ref);
                    break;

            }
            switch (index)
            {
                case 0:
                    UPBOPAR_view(4, AutoTestData.t.upbous2a, Const.KISZEL_COLORWHITE);
                    break;
                case 1:
                    UPBOPAR_view(5, AutoTestData.t.upbous2b, Const.KISZEL_COLORWHITE);
                    break;
                case 2:
                    UPBOPAR_view(6, AutoTestData.t.upbous2ref, Const.KISZEL_COLORWHITE);
                    break;
            }
        }
        /// <summary>
        /// Shared editor for every PSD value. The stored value is in hundredths and edited in
        /// tenths (-900 to -330): stored -6550 seeds -655, and OK with -655 stores -6550, shown as
        /// "-65.5". A -32768 result clears the entry.
        /// </summary>
        void UP_DN_Edit(string[] headstr, string[] paramstr, ref short PointerValue)
        {
            if (PointerValue != -32768)
            {
                var.SimpleInputInt = PointerValue/10;
                SimpleInput up = new SimpleInput(txt.GetText(headstr), txt.GetText(paramstr), txt.GetText(txt.DBMPERHZSTR), true, true, -900, -330, 1, -32768);
                SIres = up.ShowDialog();
                up = null;
            }
            else
            {
                SimpleInput up = new SimpleInput(txt.GetText(headstr), txt.GetText(paramstr), txt.GetText(txt.DBMPERHZSTR), true, false, -900, -330, 1, -32768);
                SIres = up.ShowDialog();
                up = null;
            }
            if (SIres == DialogResult.OK)
            {
                if (var.SimpleInputInt == -32768)
                {
                    PointerValue = -32768;
                }
                else
                {
                    PointerValue = (short)(var.SimpleInputInt*10);
                }
            }
        }
        /// <summary>
        /// Edits an upstream PSD N the same way N_Edit does: the row is pulled back after the last
        /// set N and the range is limited by the neighbours. The kHz value goes to x 108, set in
        /// Feldolg_Up.
        /// </summary>
        void N_UP_Edit(int index)
        {
            index = getmaxNUPindex(index);
            ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.NUP[index]);
            if (AutoTestData.t.uptxpsd[0,index] > 0)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.uptxpsd[0,index].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                tmpstr = ((int)(AutoTestData.t.uptxpsd[0,index] * 4.3125 * AutoTestData.t.subchannelspacing + 0.5)).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            int frmin = 1;
            int frmax = 8191;
            if (index == 0) frmin = 1;
            else frmin = AutoTestData.t.uptxpsd[0,index - 1] + 1;
            if (frmin > 8191) return;
            if (index < 11)
            {
                if (AutoTestData.t.uptxpsd[0,index + 1] > 0) frmax = AutoTestData.t.uptxpsd[0,index + 1] - 1;
            }
            SimpleInput fr = new SimpleInput(txt.GetText(txt.UPSTREAMTXPSDSTR), txt.GetText(txt.NSTR), null, true, false, frmin, frmax, 0, -32768);
            DialogResult res = fr.ShowDialog();
            fr = null;
            if (res == DialogResult.OK)
            {
                AutoTestData.t.uptxpsd[0,index] = (short)var.SimpleInputInt;
            }
            if (AutoTestData.t.uptxpsd[0,index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.uptxpsd[0,index].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                tmpstr = ((int)(AutoTestData.t.uptxpsd[0,index] * 4.3125 * AutoTestData.t.subchannelspacing + 0.5)).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// PSD values are not pulled back, so any row 0–11 can hold a value. GetPosition runs only
        /// when there is text to blank or draw, and savecheck runs every time because a band's
        /// usability may have changed.
        /// </summary>
        void US0_UP_Edit(int index)
        {
            if (AutoTestData.t.uptxpsd[1,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US0[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[1, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            UP_DN_Edit(txt.UPSTREAMTXPSDSTR, txt.US0STR, ref AutoTestData.t.uptxpsd[1,index]);
            if (AutoTestData.t.uptxpsd[1,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US0[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[1, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            savecheck();
        }
        /// <summary>
        /// Same as US0_UP_Edit for row 2 (US1) of uptxpsd.
        /// </summary>
        void US1_UP_Edit(int index)
        {
            if (AutoTestData.t.uptxpsd[2,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US1[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[2, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            UP_DN_Edit(txt.UPSTREAMTXPSDSTR, txt.US1STR, ref AutoTestData.t.uptxpsd[2,index]);
            if (AutoTestData.t.uptxpsd[2,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US1[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[2, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            savecheck();
        }
        /// <summary>
        /// Same for row 3 (US2).
        /// </summary>
        void US2_UP_Edit(int index)
        {
            if (AutoTestData.t.uptxpsd[3,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US2[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[3, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            UP_DN_Edit(txt.UPSTREAMTXPSDSTR, txt.US2STR, ref AutoTestData.t.uptxpsd[3,index]);
            if (AutoTestData.t.uptxpsd[3,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US2[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[3, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            savecheck();
        }
        /// <summary>
        /// Same for row 4 (US3).
        /// </summary>
        void US3_UP_Edit(int index)
        {
            if (AutoTestData.t.uptxpsd[4,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US3[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[4, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            UP_DN_Edit(txt.UPSTREAMTXPSDSTR, txt.US3STR, ref AutoTestData.t.uptxpsd[4,index]);
            if (AutoTestData.t.uptxpsd[4,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psdup_struct, VdslData.US3[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.uptxpsd[4, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            savecheck();
        }
        /// <summary>
        /// Downstream counterpart of N_UP_Edit, on row 0 of downtxpsd with the same neighbour
        /// limits.
        /// </summary>
        void N_DN_Edit(int index)
        {
            index = getmaxNDNindex(index);
            ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.NDN[index]);
            if (AutoTestData.t.downtxpsd[0, index] > 0)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.downtxpsd[0,index].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
                tmpstr = ((int)(AutoTestData.t.downtxpsd[0,index] * 4.3125 * AutoTestData.t.subchannelspacing + 0.5)).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            int frmin = 1;
            int frmax = 8191;
            if (index == 0) frmin = 1;
            else frmin = AutoTestData.t.downtxpsd[0,index - 1] + 1;
            if (frmin > 8191) return;
            if (index < 11)
            {
                if (AutoTestData.t.downtxpsd[0,index + 1] > 0) frmax = AutoTestData.t.downtxpsd[0,index + 1] - 1;
            }
            SimpleInput fr = new SimpleInput(txt.GetText(txt.DOWNSTREAMTXPSDSTR), txt.GetText(txt.NSTR), null, true, false, frmin, frmax, 0, -32768);
            DialogResult res = fr.ShowDialog();
            fr = null;
            if (res == DialogResult.OK)
            {
                AutoTestData.t.downtxpsd[0,index] = (short)var.SimpleInputInt;
            }
            if (AutoTestData.t.downtxpsd[0,index] != -32768)
            {
                WriteTxtToBmp(null, ref ParEdit.bitmap, AutoTestData.t.downtxpsd[0,index].ToString(), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
                tmpstr = ((int)(AutoTestData.t.downtxpsd[0,index] * 4.3125 * AutoTestData.t.subchannelspacing + 0.5)).ToString();
                WriteTxtToBmp(null, ref ParEdit.bitmap, tmpstr, ParEdit.Fr_XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
        }
        /// <summary>
        /// Same as US0_UP_Edit for row 1 (DS1) of downtxpsd.
        /// </summary>
        void DS1_DN_Edit(int index)
        {
            if (AutoTestData.t.downtxpsd[1,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.DS1[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.downtxpsd[1, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            UP_DN_Edit(txt.DOWNSTREAMTXPSDSTR, txt.DS1STR, ref AutoTestData.t.downtxpsd[1,index]);
            if (AutoTestData.t.downtxpsd[1,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.DS1[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.downtxpsd[1, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            savecheck();
        }
        /// <summary>
        /// Same for row 2 (DS2).
        /// </summary>
        void DS2_DN_Edit(int index)
        {
            if (AutoTestData.t.downtxpsd[2,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.DS2[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.downtxpsd[2, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            UP_DN_Edit(txt.DOWNSTREAMTXPSDSTR, txt.DS2STR, ref AutoTestData.t.downtxpsd[2,index]);
            if (AutoTestData.t.downtxpsd[2,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.DS2[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.downtxpsd[2, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            savecheck();
        }
        /// <summary>
        /// Same for row 3 (DS3); savecheck can enable Save once DS3 is the only usable downstream
        /// band.
        /// </summary>
        void DS3_DN_Edit(int index)
        {
            if (AutoTestData.t.downtxpsd[3,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.DS3[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.downtxpsd[3, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.BGCOLOR);
            }
            UP_DN_Edit(txt.DOWNSTREAMTXPSDSTR, txt.DS3STR, ref AutoTestData.t.downtxpsd[3,index]);
            if (AutoTestData.t.downtxpsd[3,index] != -32768)
            {
                ParEdit.GetPosition(VdslData.vdsl_psddn_struct, VdslData.DS3[index]);
                WriteTxtToBmp(null, ref ParEdit.bitmap, ((float)AutoTestData.t.downtxpsd[3, index] / 100).ToString("0.0"), ParEdit.XPos, ParEdit.YPos, 1, Const.KISZEL_COLORWHITE);
            }
            savecheck();
        }
    }
}
