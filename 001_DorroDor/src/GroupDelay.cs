/*
 * Runs a group-delay and level sweep measurement form. It sends a sweep command, receives result
 * packets, scales them into resultarray and plots either the level curve or one of four delay
 * curves on the shared graph. Control runs from startstop_Click to StartMeas; RespondToMessage
 * then parses each accepted packet into LRes and calls ViewResult. ViewResult fills resultarray
 * with level at 0–34, raw delay at 40–74 and three reference-relative delay blocks at 80, 120 and
 * 160, and puts a clamped copy of each block in cresultarray. The globals SzVar.g_sm_mode (level
 * or delay view) and SzVar.g_reference (which delay curve) are read by every redraw. MRD, fixed in
 * the constructor, chooses live data or a loaded .res file, and MRD 2 renders every view in turn
 * through MakeDoc to fill a print document before the form closes.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Form for the group-delay sweep; it overrides StartMeas, startstop_Click, RespondToMessage,
    /// SaveSetup and SaveResultBin so the shared measurement form drives this particular sweep.
    /// </summary>
    class GroupDelay : LevelMeasForm
    {
        /// <summary>
        /// Receives each packet parsed in RespondToMessage; in measure mode ViewResult reads
        /// LRes.Res.data both for the result blocks and for the three reference delays.
        /// </summary>
        protected LevelRes LRes = new LevelRes();   //! mérési eredmény szerkezet létrehozása
        /// <summary>
        /// Each A label is a caption ending in " : " and its B label holds the value placed just
        /// right of it; the DL3 pair shows the delay reference and is visible only in the delay
        /// view.
        /// </summary>
        private Label DL1A;
        private Label DL1B;
        private Label DL2A;
        private Label DL2B;
        private Label DL3A;
        private Label DL3B;
        /// <summary>
        /// Shows either the start prompt or the in-progress text; startstop_Click, fb2_Click and
        /// SaveResultBin switch it, and it is hidden whenever a file is being shown.
        /// </summary>
        private Label measstat;


        public GroupDelay()
        {
            Name = "groupdelay"; //! form neve

            // The same id 145 goes to LoadSetup here and to SaveSetupP in SaveSetup, so setup is
            // read and written under one key.
            @var.measid = 145;           // mérésazonosító
            // The title check below runs after LoadSetup, so it sees g_sm_mode as it stands after
            // that call, not necessarily this 1.
            SzVar.g_sm_mode = 1;            // grafikon 1 = Level, 0 = Delay
            SzVar.g_reference = 0;

            LoadSetup(145);                 // dobozok beázolvassa

            if (SzVar.g_sm_mode == 0)
            {
                HeadMenu.Text = txt.GetText(txt.GROUPDELAYDISTSTR);  // cim
            }
            else
            {
                HeadMenu.Text = txt.GetText(txt.INPUT_LEVELSTR);  // cim
            }

            Resultready = false;     //nincs eredmény

            InitCursor(0);          //kurzor a grafikon 0 pontjára

            ValidRes = false;       // nincs érvényes eredmény
            ResultNotSaved = true;  // eredmény nem mentett

            // MRD 0 means live measuring. dir_type 0 and 2 try to load the .res file, and only a
            // successful load sets MRD to 1 or 2, so a failed load leaves MRD 0 and the form
            // starts in measure mode. For example, dir_type 2 with a readable file gives MRD 2,
            // which later runs MakeDoc.
            MRD = 0;
            switch (@var.dir_type)
            {
                case 1:
                    MRD = 0;
                    break;
                case 0:
                    if (loadResBin(@var.dir_filename + ".res")) MRD = 1;
                    break;
                case 2:
                    if (loadResBin(@var.dir_filename + ".res")) MRD = 2;
                    break;
            }
            // In measure mode save stays disabled until RespondToMessage accepts a result; with a
            // loaded file neither start/stop nor save is shown.
            if (MRD == 0)
            {                          // Mérés módban futtatja
                saveButton.Enabled = false;          // saveButton inaktíl
                saveButton.Visible = true;          // saveButton látható
                startstopButton.Enabled = true;      // startstopButton aktív
                startstopButton.Visible = true;      // startstopButton látható
            }
            else
            {                             // Mentés módban futtatja
                saveButton.Enabled = false;               // saveButton inaktív
                saveButton.Visible = false;               // saveButton nem látható
                startstopButton.Enabled = false;          // startstopButton inaktív
                startstopButton.Visible = false;          // startstopButton nem látható
            }
            // nev, méret, szöveg, igazítás (0=balra, 1=középre, 2=jobbra, x, y);
            DL1A = CreateLabel1("dl1a", 14f, txt.GetText(txt.LINESTR) + " : ", 2, 470, 354);
            DL1B = CreateLabel1("dl1b", 14f, txt.GetText(txt.L1STR), 0, 472, 354);
            // Each caption ends at x − 2 and its value starts at x (DL1 at 470/472, DL2 and DL3 at
            // 293/295), so each pair reads as "caption : value".
            DL2A = CreateLabel1("dl2a", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 295 - 2, 354);
            DL2B = CreateLabel1("dl2b", 14f, txt.GetText(txt.OHM600STR), 0, 295, 354);
            DL3A = CreateLabel1("dl3a", 14f, txt.GetText(txt.REFERENCESTR) + " : ", 2, 295 - 2, 374);
            DL3B = CreateLabel1("dl3b", 14f, " ", 0, 295, 374);

            measstat = CreateLabel("msa", 14f, txt.START_WITHSTSPSTR, 1, 334, 416);

            // The handlers are attached once here: fb2 opens the numeric list, fb3 toggles between
            // level and delay view, and fb4 opens the reference setup.
            fb2.Click += new EventHandler(fb2_Click);
            fb3.Click += new EventHandler(fb3_Click);
            fb4.Click += new EventHandler(fb4_Click);

            // The cursor range 0.2 to 3.6 in 35 steps matches the sweep table: (3.6 − 0.2) / 0.1 +
            // 1 = 35 points, the same count every result loop in this class uses.
            Cmin = 0.2;              // Jobb görgető minimum érték
            Cmax = 3.6;              // Jobb görgető maximum érték
            C_num = 35;              // Jobb görgető lépések száma 
            Cl = 11;                // Grafikon lépés garfikonhosszúság/Cnum

            // Sorolt lista
            fb2.Text = txt.GetText(txt.LISTSTR);
            // The list button stays off until ViewResult has data. With a loaded file it is made
            // visible here and is enabled when ViewResult runs further down.
            fb2.Enabled = false;

            if (MRD == 0)
            {                          // Mérés módban futtatja
                fb2.Enabled = false;
            }
            else
            {                             // Mentés módban futtatja
                fb2.Visible = true;
            }

            // Mérési infó
            if (MRD == 0)
            {                          // Mérés módban futtatja
                measstat.Visible = true;
            }
            else
            {                             // Mentés módban futtatja
                measstat.Visible = false;
            }

            // In delay view fb3 offers the level view and fb4 the reference setup; in level view
            // fb3 offers delay and fb4 is blank and disabled, so fb3 names the view it switches
            // to. fb3_Click repeats the same setup.
            if (SzVar.g_sm_mode == 0)
            {
                // Jobb oldali menu fel bal gomb
                fb3.Text = txt.GetText(txt.LEVELSTR);
                fb4.Text = txt.GetText(txt.REFERENCESTR);
                fb3.Enabled = true;
                fb3.Visible = true;
                fb4.Enabled = true;
                fb4.Visible = true;
                // Paraméter kiiratása
                DL1B.Visible = true;
                DL2B.Visible = true;
                DL3B.Visible = true;
                DL1A.Visible = true;
                DL2A.Visible = true;
                DL3A.Visible = true;
                // Grafikon kirajzolása
                drawboxrange();
                // Doboz ráadása a grafikonra
                gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);
                ShowCursor();              // cursor megjelenik
                parameter_kiir();          // paraméterek kiíratása
            }
            else
            {
                // Jobb oldali menu fel bal gomb
                fb3.Text = txt.GetText(txt.DELAYSTR);
                fb4.Text = " ";
                fb3.Enabled = true;
                fb3.Visible = true;
                fb4.Enabled = false;
                fb4.Visible = true;
                // Paraméter kiiratása
                DL1B.Visible = true;
                DL2B.Visible = true;
                DL3B.Visible = false;
                DL1A.Visible = true;
                DL2A.Visible = true;
                DL3A.Visible = false;
                // Grafikon kirajzolása
                drawboxrange();
                // Doboz ráadása a grafikonra
                gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);
                ShowCursor();              // cursor megjelenik
            }

            // Mérés parancs hívása
            InitLevelCmd(MsgWin.Hwnd);      //Szint mérés parancs hívása
            // Only a loaded file has data at construction time; in measure mode the graph waits
            // for RespondToMessage.
            if ((MRD == 1) || (MRD == 2))   // mérés ok, vagy mentés
            {
                // Mérés ok
                ViewResult();              // mérési eredmény grafikonon történő megjelenítése és értékek mérési tömbbe töltése
            }

            // MRD 2 goes straight on to render every view for the print document; MakeDoc closes
            // the form when it finishes.
            if (MRD == 2)                   // Mentés Print képernyőről dokkumentum készítése
            {
                MakeDoc();
            }

        }

        /// <summary>
        /// Builds the print document from the loaded results. It fills the setup and result tables,
        /// then redraws the form five times (level view, then delay with references 0, 1, 2 and 3)
        /// and calls docPrintSzkrin after each redraw.
        /// </summary>
        private void MakeDoc()
        {
            // dokkumentum készítése
            @var.document.SetupStr = new string[20, 5];
            @var.document.SetupAlign = 0;
            @var.document.SetupBorderVisible = false;
            @var.document.SetupPageNew = false;
            @var.document.CsvResultStr = new string[600, 12];
            @var.document.ResultStr = new string[600, 6];
            @var.document.ResultAlign = 0;
            @var.document.ResultPageNew = false;
            @var.document.ResultBorderVisible = false;
            @var.document.PrintCable = false;
            @var.document.SetupStr[0, 0] = txt.GetText(txt.GROUPDELAYDISTSTR);
            @var.document.SetupStr[1, 0] = txt.GetText(txt.IMPEDANCESTR) + " : " + txt.GetText(txt.OHM600STR);
            // Rows 0 to 2 hold "<<<" followed by 1, 2 and 3, row 3 holds the column headers and
            // rows 5 to 39 hold the 35 data rows; row 4 is never written.
            @var.document.ResultStr[0, 0] = "<<<" + 1;
            @var.document.ResultStr[1, 0] = "<<<" + 2;

            @var.document.ResultStr[2, 0] = "<<<" + 3;

            //              Mátrixok összehangolása,   CSV
            //              CsvResultStr[0, 0]   ResultStr[3,0]      tömb fejléc
            //              CsvResultStr[1+i, 0] ResultStr[5+i,0]    i = 0 - 34
            //              headerek generálása
            @var.document.CsvResultStr[0
                                        , 0] = @var.document.ResultStr[3, 0] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(txt.KHZSTR) + ")";
            @var.document.CsvResultStr[0, 1] = @var.document.ResultStr[3, 1] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBSTR) + ")";
            // Delay columns 2 to 5 follow the order of the resultarray blocks at offsets 40, 80,
            // 120 and 160 that the loop below reads.
            @var.document.CsvResultStr[0, 2] = @var.document.ResultStr[3, 2] = txt.GetText(txt.DELAYSTR) + " " + txt.GetText(txt.SMALLESTSTR) + "(" + txt.GetText(txt.MSECSTR) + ")";
            @var.document.CsvResultStr[0, 3] = @var.document.ResultStr[3, 3] = txt.GetText(txt.DELAYSTR) + " " + txt.GetText(txt.FR800HZSTR) + "(" + txt.GetText(txt.MSECSTR) + ")";
            @var.document.CsvResultStr[0, 4] = @var.document.ResultStr[3, 4] = txt.GetText(txt.DELAYSTR) + " " + txt.GetText(txt.FR1000HZSTR) + "(" + txt.GetText(txt.MSECSTR) + ")";
            @var.document.CsvResultStr[0, 5] = @var.document.ResultStr[3, 5] = txt.GetText(txt.DELAYSTR) + " " + txt.GetText(txt.FR1800HZSTR) + "(" + txt.GetText(txt.MSECSTR) + ")";

            // mérési ok kiolvasása a resultarraybol resultStr tömbbe
            double d;
            // The frequency starts at 0.2 and grows by 0.1 per row, so row i shows 0.2 + 0.1·i: i
            // = 0 gives 0.200 and i = 34 gives 3.600.
            d = 0.2;
            for (Int16 i = 0; i < 35; i++)
            {
                // Each value goes into both tables, CSV row i + 1 and print row i + 5. Level comes
                // from resultarray 0–34 and the delays from the blocks at 40, 80, 120 and 160,
                // each formatted to one decimal.
                @var.document.CsvResultStr[i + 1, 0] = @var.document.ResultStr[i + 1 + 4, 0] = d.ToString("0.000");
                @var.document.CsvResultStr[i + 1, 1] = @var.document.ResultStr[i + 1 + 4, 1] = resultarray[i].ToString("0.0");
                @var.document.CsvResultStr[i + 1, 2] = @var.document.ResultStr[i + 1 + 4, 2] = resultarray[i + 40].ToString("0.0");
                @var.document.CsvResultStr[i + 1, 3] = @var.document.ResultStr[i + 1 + 4, 3] = resultarray[i + 80].ToString("0.0");
                @var.document.CsvResultStr[i + 1, 4] = @var.document.ResultStr[i + 1 + 4, 4] = resultarray[i + 120].ToString("0.0");
                @var.document.CsvResultStr[i + 1, 5] = @var.document.ResultStr[i + 1 + 4, 5] = resultarray[i + 160].ToString("0.0");
                d += 0.1;
            }

            // Each window sets the globals first, because drawboxrange, parameter_kiir and
            // ViewResult all read g_sm_mode and g_reference.
            SzVar.g_sm_mode = 1;                           // grafikon 1 = Level, 0 = Delay
            // Ablak 1 rajzolása, ablak formázása Level
            HeadMenu.Text = txt.GetText(txt.INPUT_LEVELSTR);  // cim

            // Jobb oldali menu fel bal gomb
            fb3.Text = txt.GetText(txt.RANGESTR);
            fb4.Text = " ";
            fb3.Enabled = true;
            fb3.Visible = true;
            fb4.Enabled = false;
            fb4.Visible = true;
            // Paraméter kiiratása
            DL1B.Visible = true;
            DL2B.Visible = true;
            DL3B.Visible = false;
            DL1A.Visible = true;
            DL2A.Visible = true;
            DL3A.Visible = false;
            // Sorolt lista
            fb2.Text = txt.GetText(txt.LISTSTR);
            fb2.Enabled = true;
            measstat.Visible = false;
            // The old graph and cursor are removed before drawboxrange draws the empty frame and
            // ViewResult plots into it; each window repeats this order.
            DrawXYGraphBoxdispose();       // Grafikon dipóz
            DelCursor();               // Cursor törlés
            drawboxrange();            // Grafikon kirajzolása a requencia és level szerint
            ShowCursor();
            ViewResult();

            // Application.DoEvents processes pending paint messages, so the new view is on screen
            // before docPrintSzkrin is called.
            Show();                     // Ablakon lévő elemek ujrarajzolása
            Application.DoEvents();       // Várakozás véget érjen a rajzolás
            docPrintSzkrin();           // PrintKépernyő tömb feltöltése

            // Ablak 2 rajzolása, ablak formázása Delay
            SzVar.g_sm_mode = 0;                           // grafikon 1 = Level, 0 = Delay
            // Window 2 uses reference 0, so windows 2 to 5 cover references 0, 1, 2 and 3, each
            // plotted from its own delay block in ViewResult.
            SzVar.g_reference = 0;
            HeadMenu.Text = txt.GetText(txt.GROUPDELAYDISTSTR);  // cim
            // Jobb oldali menu fel bal gomb
            fb3.Text = txt.GetText(txt.LEVELSTR);
            fb4.Text = txt.GetText(txt.REFERENCESTR);
            fb3.Enabled = true;
            fb3.Visible = true;
            fb4.Enabled = true;
            fb4.Visible = true;
            // Paraméter kiiratása
            DL1B.Visible = true;
            DL2B.Visible = true;
            DL3B.Visible = true;
            DL1A.Visible = true;
            DL2A.Visible = true;
            DL3A.Visible = true;
            // Sorol
            fb2.Text = txt.GetText(txt.LISTSTR);
            fb2.Enabled = true;
            measstat.Visible = false;
            DrawXYGraphBoxdispose();       // Grafikon dipóz
            DelCursor();               // Cursor törlés
            drawboxrange();            // Grafikon kirajzolása a requencia és delay szerint
            ShowCursor();              // cursor megjelenik
            parameter_kiir();          // paraméterek kiiratása
            ViewResult();

            Show();                     // Ablakon lévő elemek ujrarajzolása
            Application.DoEvents();       // Várakozás véget érjen a rajzolás
            docPrintSzkrin();           // PrintKépernyő tömb feltöltése


            // Ablak 3 rajzolása, ablak formázása Smallest
            SzVar.g_sm_mode = 0;                           // grafikon 1 = Level, 0 = Delay
            SzVar.g_reference = 1;
            DrawXYGraphBoxdispose();               //! grafikon 
            DelCursor();               // Cursor törlés
            drawboxrange();            // Grafikon kirajzolása a requencia és delay szerint
            ShowCursor();              // cursor megjelenik
            parameter_kiir();          // paraméterek kiiratása
            ViewResult();

            Show();                     // Ablakon lévő elemek ujrarajzolása
            Application.DoEvents();       // Várakozás véget érjen a rajzolás
            docPrintSzkrin();           // PrintKépernyő tömb feltöltése

            // Ablak 4 rajzolása, ablak formázása 800Hz
            SzVar.g_sm_mode = 0;                           // grafikon 1 = Level, 0 = Delay
            SzVar.g_reference = 2;
            DrawXYGraphBoxdispose();               //! grafikon 
            DelCursor();               // Cursor törlés
            drawboxrange();            // Grafikon kirajzolása a requencia és delay szerint
            ShowCursor();              // cursor megjelenik
            parameter_kiir();          // paraméterek kiiratása
            ViewResult();

            Show();                     // Ablakon lévő elemek ujrarajzolása
            Application.DoEvents();       // Várakozás véget érjen a rajzolás
            docPrintSzkrin();           // PrintKépernyő tömb feltöltése

            // Ablak 5 rajzolása, ablak formázása 1000Hz
            SzVar.g_sm_mode = 0;            // grafikon 1 = Level, 0 = Delay
            SzVar.g_reference = 3;
            DrawXYGraphBoxdispose();               //! grafikon 
            DelCursor();               // Cursor törlés
            drawboxrange();            // Grafikon kirajzolása a requencia és delay szerint
            ShowCursor();              // cursor megjelenik
            parameter_kiir();          // paraméterek kiiratása
            ViewResult();

            Show();                      // Ablakon lévő elemek ujrarajzolása
            Application.DoEvents();        // Várakozás véget érjen a rajzolás

            docPrintSzkrin();            // PrintKépernyő tömb feltöltése

            // The form closes itself after the last capture, and then esc_Click runs with a null
            // sender and null arguments.
            base.Close();                // Ablak bezárása (2 factor)
            esc_Click(null, null);

        }

        /// <summary>
        /// Draws the empty frame for the current view and passes DrawGraph a buffer with all 600
        /// points set to -1000. The value pairs given to DrawXYGraphBox match ViewResult's clamps:
        /// 0 and 5 for raw delay, -1 and 4 for reference-relative delay, -100 and 0 for level.
        /// </summary>
        private void drawboxrange()
        {
            Int16[] laststep = new Int16[600];
            if (SzVar.g_sm_mode == 0)
            {
                if (SzVar.g_reference == 0)
                {
                    DrawXYGraphBox(44, 74, 595, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.MSECSTR), 200, 3600, 0, 5, 6, 0, 0);
                }
                else
                {
                    DrawXYGraphBox(44, 74, 595, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.MSECSTR), 200, 3600, -1, 4, 6, 0, 0);
                }
            }
            else
            {
                DrawXYGraphBox(44, 74, 595, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), 200, 3600, -100, 0, 11, 0, 0);
            }


            for (Int16 i = 0; i < 600; i++)
            {
                laststep[i] = -1000;
            }

            //! grafikon rajzolása
            DrawGraph(laststep, Const.GRAPHRESULTPEN, true, 0, 594);
            CPos = 0;
        }

        /// <summary>
        /// Setup is written only in measure mode, so viewing a loaded file does not write setup id
        /// 145 here.
        /// </summary>
        protected override void SaveSetup()
        {
            // paraméterek mentése a SzerSetupData-ba.bin-ba

            if (MRD == 0)
            {     // mérés mód
                SaveSetupP(145);
            }
        }

        // sorolt lista
        void fb2_Click(object sender, EventArgs e)
        {
            // Opens a modal numeric list of the current results. It stops any running sweep, then
            // builds the frequency, level and delay columns for the selected reference and hands
            // them to NumRes.
            String[] tabstring1 = new string[35];
            String[] tabstring2 = new string[35];
            String[] tabstring3 = new string[35];
            String[] tabstring4 = new string[3];

            // mérés leállítása
            MeasCmd.cmd = 1;
            // Command 1 stops the sweep, and clearing MeasRunning makes RespondToMessage ignore
            // further packets, so the arrays stay fixed while the list is built and shown.
            SendMeasCmd(MeasCmd);

            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            MeasRunning = false;
            measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(measstat);

            // Header row: frequency, level, and a delay title naming the selected reference. A
            // g_reference outside 0–3 leaves that header and the whole delay column null.
            tabstring4[0] = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
            tabstring4[1] = txt.GetText(txt.LEVELSTR) + " [" + txt.GetText(txt.DBMSTR) + "]";
            switch (SzVar.g_reference)
            {
                case 0:
                    tabstring4[2] = txt.GetText(txt.DELAYSTR) + " [" + txt.GetText(txt.MSECSTR) + "] " + txt.GetText(txt.SMALLESTSTR);
                    break;
                case 1:
                    tabstring4[2] = txt.GetText(txt.DELAYSTR) + " [" + txt.GetText(txt.MSECSTR) + "] " + txt.GetText(txt.FR800HZSTR);
                    break;
                case 2:
                    tabstring4[2] = txt.GetText(txt.DELAYSTR) + " [" + txt.GetText(txt.MSECSTR) + "] " + txt.GetText(txt.FR1000HZSTR);
                    break;
                case 3:
                    tabstring4[2] = txt.GetText(txt.DELAYSTR) + " [" + txt.GetText(txt.MSECSTR) + "] " + txt.GetText(txt.FR1800HZSTR);
                    break;
            }

            double d;
            d = 0.2;
            for (Int16 i = 0; i < 35; i++)
            {
                tabstring1[i] = d.ToString("0.000");
                d += 0.1;
                tabstring2[i] = resultarray[i].ToString("0.0");
                // The delay column is offset by reference: 0 → 40, 1 → 80, 2 → 120, 3 → 160. For
                // example, i = 3 with reference 2 reads resultarray[123].
                switch (SzVar.g_reference)
                {
                    case 0:
                        tabstring3[i] = resultarray[i + 40].ToString("0.0");
                        break;
                    case 1:
                        tabstring3[i] = resultarray[i + 80].ToString("0.0");
                        break;
                    case 2:
                        tabstring3[i] = resultarray[i + 120].ToString("0.0");
                        break;
                    case 3:
                        tabstring3[i] = resultarray[i + 160].ToString("0.0");
                        break;
                }
            }
            NumRes tm = new NumRes(txt.GetText(txt.LISTSTR), ref tabstring4, ref tabstring1, ref tabstring2, ref tabstring3);
            // ShowDialog blocks until the list window is closed.
            tm.ShowDialog();
            tm = null;
        }

        void fb4_Click(object sender, EventArgs e)
        {
            // referencia beállítása
            ReferenceSetup refss = new ReferenceSetup();
            refss.ShowDialog();
            refss = null;
            parameter_kiir();

            DrawXYGraphBoxdispose();       // Grafikon dipóz
            DelCursor();               // Cursor törlés
            drawboxrange();            // Grafikon kirajzolása a requencia és level szerint
            gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);
            ShowCursor();              // cursor megjelenik

            // A measure-mode form without a result gets the empty trace; otherwise ViewResult
            // replots the current data under the new settings.
            if ((MRD == 0) && (!Resultready))
            {
                ClearResult();
            }
            else
            {
                ViewResult();
            }
        }

        // 3-as gomb
        void fb3_Click(object sender, EventArgs e)
        {
            // level - delay
            if (SzVar.g_sm_mode == 0)
            {
                // Switching from delay to level view blanks and disables fb4 and hides the DL3
                // reference pair, since only the delay curves depend on the reference.
                HeadMenu.Text = txt.GetText(txt.INPUT_LEVELSTR);  // cim
                SzVar.g_sm_mode = 1;
                fb3.Text = txt.GetText(txt.DELAYSTR);        // ki kell iratni a 3-as gombra
                DL3B.Visible = false;
                DL3A.Visible = false;
                fb4.Text = " ";                    // referencia 4-es gombra kiiratása a csnálatból
                fb4.Enabled = false;
                fb4.Visible = true;
                DrawXYGraphBoxdispose();       // Grafikon dipóz
                DelCursor();               // Cursor törlés
                drawboxrange();            // Grafikon kirajzolása a requencia és level szerint
                gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);
                ShowCursor();              // cursor megjelenik

            }
            else
            {
                // menu fejléc
                HeadMenu.Text = txt.GetText(txt.GROUPDELAYDISTSTR);  // cim
                // Switching back to delay view restores the reference button and label, and
                // parameter_kiir refreshes the label text for the current g_reference.
                SzVar.g_sm_mode = 0;
                fb3.Text = txt.GetText(txt.LEVELSTR);
                DL3B.Visible = true;
                DL3A.Visible = true;
                fb4.Text = txt.GetText(txt.REFERENCESTR);   // referencia 4-es gombra kiiratása a csnálatból
                fb4.Enabled = true;
                fb4.Visible = true;
                DrawXYGraphBoxdispose();       // Grafikon dipóz
                DelCursor();               // Cursor törlés
                drawboxrange();            // Grafikon kirajzolása a requencia és level szerint
                gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);
                ShowCursor();              // cursor megjelenik
                parameter_kiir();          // paraméterek kiiratása
            }
            // The same rule as after the reference dialog: an empty trace while measuring without
            // a result, otherwise a replot for the new view.
            if ((MRD == 0) && (!Resultready))
            {
                ClearResult();
            }
            else
            {
                ViewResult();
            }
        }

        private void parameter_kiir()
        {
            // Sets the DL3 value to the name of the selected reference and resizes the label to
            // fit; a g_reference outside 0–3 leaves the previous text.
            switch (SzVar.g_reference)
            {
                case 0:
                    DL3B.Text = txt.GetText(txt.SMALLESTSTR);
                    SetLabelSize(DL3B);
                    break;
                case 1:
                    DL3B.Text = txt.GetText(txt.FR800HZSTR);
                    SetLabelSize(DL3B);
                    break;
                case 2:
                    DL3B.Text = txt.GetText(txt.FR1000HZSTR);
                    SetLabelSize(DL3B);
                    break;
                case 3:
                    DL3B.Text = txt.GetText(txt.FR1800HZSTR);
                    SetLabelSize(DL3B);
                    break;
            }
        }

        public override void StartMeas()
        {
            // Each start takes a new serial number; RespondToMessage accepts only packets whose sn
            // equals it, so late packets from an earlier sweep are dropped.
            LevelCmd.sn += 1;               // következő azonosító
            LevelCmd.meas = 9;
            LevelCmd.imped = 600;            //  0 = Hi, 600 = 600ohm
            LevelCmd.level = 0;              //  start level dB
            LevelCmd.freq = 400;             //  start freq khz
            LevelCmd.step = 200;             //  Hz
            // 35 steps, the count that every result loop in this class reads.
            LevelCmd.num = 35;               //  step num
            LevelCmd.smode = 35;             //  sledindg mode  megajelenítés hány hZ-enként legyen
            LevelCmd.rep = 300;              //  repetitio
            LevelCmd.rxgain = -1;            //  rx gain (*10 dB)
            LevelCmd.txfreq = 0;
            LevelCmd.tximped = 0;

            // Only sends the command; results arrive later through RespondToMessage.
            SendMeasCmd(LevelCmd);
        }

        protected override void startstop_Click(Object sender, EventArgs e)
        {
            // start - stop
            if (MeasRunning)
            {
                // menjen -> állitás
                MeasCmd.cmd = 1;
                // Stop path: command 1 halts the sweep, and clearing MeasRunning makes
                // RespondToMessage ignore any later packets.
                SendMeasCmd(MeasCmd);

                startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                MeasRunning = false;
                measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
                SetLabelSize(measstat);
            }
            else
            {
                // leállítva -> start
                ClearResult();

                // ClearResult has already reset the flags and the trace. The button turns red and
                // MeasRunning is set before StartMeas, so the first reply of the new sweep is
                // already accepted.
                startstopButton.BackColor = Const.REDBUTTONCOLOR;

                MeasRunning = true;
                StartMeas();               //! mérés
                measstat.Text = txt.GetText(txt.MEASPROGRESSSTR);
                SetLabelSize(measstat);

            }

        }


        /// <summary>
        /// Resets the result state: flags go to no result and unsaved, save and list are disabled,
        /// and the trace is replaced with all 600 points at -1000 as in drawboxrange. The cursor is
        /// redrawn last so it stays over the cleared graph.
        /// </summary>
        private void ClearResult()
        {
            // eredmény törlése

            Int16[] laststep = new Int16[600];

            Resultready = false;           //nincs eredmény
            ValidRes = false;              // nincs érvényes eredmény
            ResultNotSaved = true;         // eredmény nem mentett
            saveButton.Enabled = false;    // mentés nem lehetséges
            fb2.Enabled = false;           // Sorolt lista

            for (Int16 i = 0; i < 600; i++)
            {
                laststep[i] = -1000;
            }

            DrawGraph(laststep, Const.GRAPHRESULTPEN, true, 0, 594);

            DrawResultCursor();           // kurzor marad, vagy rajzol egyet

        }


        /// <summary>
        /// Converts and plots the results. In measure mode (MRD 0) it scales LRes.Res.data into
        /// resultarray; with a loaded file it reads resultarray as stored. Each block is also
        /// copied, clamped, into cresultarray, which only the plot uses, so the list and document
        /// show the unclamped values.
        /// </summary>
        private void ViewResult()
        {
            // eredmény a grafikon alsó felére
            double actres, reff;
            Int16 i, iX, iY, devide;
            Int16[] laststep = new Int16[600];

            for (i = 0; i < 35; i++)          //! Level count-55= 35
            {
                if (MRD == 0)
                {
                    // Level values are divided by 100: -2550 becomes -25.5. The plot copy is
                    // clamped to -100..0, so +3.0 is drawn as 0.
                    actres = LRes.Res.data[i] / 100.0;   // 100-al oszt
                    resultarray[i] = actres;
                }
                else
                {
                    actres = resultarray[i];
                }
                if (actres > 0) actres = 0;
                if (actres < -100) actres = -100;
                cresultarray[i] = actres;
            }

            // delay
            for (i = 0; i < 35; i++)
            {
                if (MRD == 0)
                {
                    // Delay block 40–74: data is divided by 1000, so 1500 becomes 1.5; the plot
                    // copy is clamped to 0..5.
                    actres = LRes.Res.data[i + 40] / 1000.0;
                    resultarray[i + 40] = actres;
                }
                else
                {
                    actres = resultarray[i + 40];
                }
                if (actres > 5) actres = 5;
                if (actres < 0) actres = 0;
                cresultarray[i + 40] = actres;
            }


            // reference smallest
            reff = LRes.Res.data[46] / 1000.0;
            for (i = 0; i < 35; i++)
            {
                if (MRD == 0)
                {
                    actres = LRes.Res.data[i + 40] / 1000.0;
                    actres -= reff;
                    resultarray[i + 80] = actres;
                }
                else
                {
                    actres = resultarray[i + 80];
                }
                if (actres > 4) actres = 4;
                if (actres < -1) actres = -1;
                cresultarray[i + 80] = actres;
            }


            // reference 800
            reff = LRes.Res.data[48] / 1000.0;
            for (i = 0; i < 35; i++)
            {
                if (MRD == 0)
                {
                    actres = LRes.Res.data[i + 40] / 1000.0;
                    actres -= reff;
                    resultarray[i + 120] = actres;
                }
                else
                {
                    actres = resultarray[i + 120];
                }
                if (actres > 4) actres = 4;
                if (actres < -1) actres = -1;
                cresultarray[i + 120] = actres;
            }


            // reference 1000
            reff = LRes.Res.data[56] / 1000.0;
            for (i = 0; i < 35; i++)
            {
                if (MRD == 0)
                {
                    actres = LRes.Res.data[i + 40] / 1000.0;
                    actres -= reff;
                    resultarray[i + 160] = actres;
                }
                else
                {
                    actres = resultarray[i + 160];
                }
                if (actres > 4) actres = 4;
                if (actres < -1) actres = -1;
                cresultarray[i + 160] = actres;
            }


            // Each of the 35 values fills 17 adjacent points, i × 17 + j, giving points 0–594. The
            // screen value is 220 − 40·v for raw delay (0 → 220, 5 → 20) and 180 − 40·v for
            // references (-1 → 220, 4 → 20), so every clamped range spans the same 20–220.
            if (SzVar.g_sm_mode == 0)
            {
                iX = 17;
                iY = 35;
                for (i = 0; i < iY; i++)
                {
                    for (int j = 0; j < iX; j++)
                    {
                        switch (SzVar.g_reference)
                        {
                            case 0:
                                laststep[i * iX + j] = (Int16)(220.0 - 40.0 * cresultarray[i + 40]);
                                break;
                            case 1:
                                laststep[i * iX + j] = (Int16)(180.0 - 40.0 * cresultarray[i + 80]);
                                break;
                            case 2:
                                laststep[i * iX + j] = (Int16)(180.0 - 40.0 * cresultarray[i + 120]);
                                break;
                            case 3:
                                laststep[i * iX + j] = (Int16)(180.0 - 40.0 * cresultarray[i + 160]);
                                break;
                        }
                    }
                }
                DrawGraph(laststep, Const.GRAPHRESULTPEN, true, 0, 594);
                // Resultready and the list button are set on every call; ValidRes and the save
                // button are set only in RespondToMessage.
                Resultready = true;
                fb2.Enabled = true;
            }
            else
            {
                iX = 17;
                iY = 35;
                for (i = 0; i < iY; i++)
                {
                    for (int j = 0; j < iX; j++)
                    {
                        // Level maps the clamped dB value as 2·|v| + 20: 0 dB gives 20, -25.5
                        // gives 71 (the cast truncates 71.0) and -100 gives 220, the same span as
                        // the delay view.
                        laststep[i * iX + j] = (Int16)(2.0 * Math.Abs(cresultarray[i]) + 20.0);
                    }
                }
                DrawGraph(laststep, Const.GRAPHRESULTPEN, true, 0, 594);
                Resultready = true;
                fb2.Enabled = true;
            }
            DrawResultCursor();      // kurzor marad, vagy rajzol egyet
        }


        public override void RespondToMessage(Int32 x, Int32 y)
        {
            // ez a readsocket, azt csinál amit akar létrehívódáskor
            Int32 bytes;

            // Drains every pending result, reading until GetMeasRes returns 0 bytes. Packets are
            // parsed only while a measurement runs, and only one with res 8 and the serial number
            // of the last StartMeas redraws the graph and enables save and the list; any other
            // packet is read and dropped.
            while (true)             // működjön amíg nem visszatérési parantccsal
            {
                bytes = GetMeasRes(ref measresbuf);   // beolvassa - ha nincs adat -> bytes = 0
                if (bytes == 0) break;    /// ---> olvasta amíg volt benne


                if (MeasRunning)
                {
                    // leveles eredmény
                    LRes.Res = ReadStruct<LevelRes.levelresstruct>(measresbuf);
                    if (LRes.Res.res == 8)
                    {
                        // sorszámellenőrzés
                        if (LevelCmd.sn == LRes.Res.sn)
                        {
                            ViewResult();

                            ValidRes = true;
                            ResultNotSaved = true;
                            saveButton.Enabled = true;
                            fb2.Enabled = true;
                        }
                    }
                }

            }

        }


        /// <summary>
        /// Stops any running sweep and resets the start controls before SRB writes the file, so
        /// RespondToMessage ignores packets during the save; it returns true whatever SRB does.
        /// </summary>
        protected override Boolean SaveResultBin(string filenev)          //! true-t ad vissza; filenev a forrásstruktúrából
        {
            //! mérés leállítása
            MeasCmd.cmd = 1;
            SendMeasCmd(MeasCmd);

            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            MeasRunning = false;

            measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(measstat);

            SRB(filenev);         // mentés
            return true;              // minden oké            
        }
    }
}
