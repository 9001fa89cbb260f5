/*
 * Collects the header fields of a TI report on one screen and, when saved, copies the texts shown
 * on screen into var.represult. The static repti holds a numeric code for each choice. The area
 * and line pick lists (AOAMenu, CentroMenu, NordEstMenu, NordOvestMenu and the others) write repti
 * directly, and this form then redraws its labels from those codes through SetAOA_AOLText and
 * SetPoinA_PointBText. Exchange and element are typed on the keyboard and set their repti flags to
 * 1. Area and line codes persist in \Setup\location.stp: the constructor reads them and
 * SaveLocation writes them after a successful save.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace DorroDor
{
	class TIReportMenu : DorroDor.MeasForm
	{
        public TIReportMenu()
        {
            // ReadStructFromFile returns 0 when nothing was read. Both codes then fall back to 0,
            // which shows the area as undefined and keeps the line button hidden.
            if (DorroDor.FileIO.ReadStructFromFile<Loc>(out this.location, "\\Setup", "location.stp", 0) == 0)
            {
                this.location.aoa = 0;
                this.location.aol = 0;
            }

            this.Name = "TIReportMenu";

            this.HeadMenu.Text = DorroDor.txt.GetText(DorroDor.txt.REPORTSTR);

            this.prnscrButton.Visible = true;
            this.helpButton.Visible = true;
            this.startstopButton.Visible = false;
            this.escButton.Visible = true;

            this.fb1.Enabled = true;
            this.fb1.Text = DorroDor.txt.GetText(DorroDor.txt.SAVESTR);
            this.fb1.Click += new System.EventHandler(this.fb1_Click);

            // repti is static, so values from the last time this screen was open would otherwise
            // remain. Only area and line carry over from the file; points, exchange and element
            // start unset on every opening. The file holds int, repti holds short, and the codes
            // the label switches use run from 0 to 49.
            repti.aoa = (short)this.location.aoa;
            repti.aol = (short)this.location.aol;
            repti.pnta = 0;
            repti.pntb = 0;
            // The exchange and element labels start undefined, so their entry flags start at 0 too.
            repti.cent = 0;
            repti.elem = 0;

            // Buttons are 36 pixels apart starting at y 50. Each value label at x 350 sits about 4
            // pixels lower than its button, so b0 at 50 pairs with the aoa label at 54.
            this.CreateTxtButton("b0", DorroDor.txt.AOASTR, 70, 50, 260, 33,  new System.EventHandler(this.b0_Click));
            // Stays hidden until an area is known. SetAOA_AOLText shows it for area codes 1 to 4
            // and hides it again for 0.
            this.AOLButton = this.CreateTxtButton("b1", DorroDor.txt.AOLSTR, 70, 86, 260, 33, new System.EventHandler(this.b1_Click));
            this.AOLButton.Visible= false;
            this.CreateTxtButton("b2", DorroDor.txt.CENTRALE_STR, 70, 122, 260, 33, new System.EventHandler(this.b2_Click));
            this.CreateTxtButton("b3", DorroDor.txt.TELCLIENTESTR, 70, 158, 260, 33, new System.EventHandler(this.b3_Click));
            this.CreateTxtButton("b4", DorroDor.txt.ELEMENTOSTR, 70, 194, 260, 33, new System.EventHandler(this.b4_Click));
            this.CreateTxtButton("b5", DorroDor.txt.CONWRSTR, 70, 230, 260, 33, new System.EventHandler(this.b5_Click));
            this.CreateTxtButton("b6", DorroDor.txt.PUNTOASTR, 70, 266, 260, 33, new System.EventHandler(this.b6_Click));
            this.CreateTxtButton("b7", DorroDor.txt.PUNTOBSTR, 70, 302, 260, 33, new System.EventHandler(this.b7_Click));
            this.CreateTxtButton("b8", DorroDor.txt.NOTETSTR, 70, 338, 260, 33, new System.EventHandler(this.b8_Click));

            this.aoa = this.CreateLabel("l1", 14F, DorroDor.txt.INDEFINITOSTR, 0, 350, 54);
            this.aol = this.CreateLabel("l1", 14F, DorroDor.txt.EMPTY_BUTTON_2STR, 0, 350, 90);
            this.cent = this.CreateLabel("l1", 14F, DorroDor.txt.INDEFINITOSTR, 0, 350, 125);
            this.phon = this.CreateLabel("l1", 14F, DorroDor.txt.EMPTY_BUTTON_2STR, 0, 350, 161);
            this.elem = this.CreateLabel("l1", 14F, DorroDor.txt.INDEFINITOSTR, 0, 350, 197);
            this.wr = this.CreateLabel("l1", 14F, DorroDor.txt.EMPTY_BUTTON_2STR, 0, 350, 233);
            this.pnta = this.CreateLabel("l1", 14F, DorroDor.txt.INDEFINITOSTR, 0, 350, 270);
            this.pntb = this.CreateLabel("l1", 14F, DorroDor.txt.INDEFINITOSTR, 0, 350, 306);
            this.note = this.CreateLabel("l1", 14F, DorroDor.txt.EMPTY_BUTTON_2STR, 0, 70, 380);
            // Status line for saving: empty, the OK text, or the refusal text set by fb1_Click.
            this.test = this.CreateLabel("l1", 14F, DorroDor.txt.EMPTY_BUTTON_2STR, 1, 610, 327);

           

            // Runs after repti is filled, so a restored area and line appear as soon as the screen
            // opens.
            SetAOA_AOLText();
            SetPoinA_PointBText();
            ResetWarning();
        }
        /// <summary>
        /// Blanks the status line before each new action, so an OK or refusal from an earlier save
        /// attempt does not stay next to a field that has since changed.
        /// </summary>
        private void ResetWarning()
        {
            this.test.Text = DorroDor.txt.GetText(DorroDor.txt.EMPTY_BUTTON_2STR);
            this.SetLabelSize(this.test);
        }
        /// <summary>
        /// Turns the area and line codes into label texts. The area switch runs first and sets the
        /// line label to undefined whenever an area is known. The line switch then overwrites that
        /// with a real line name if repti.aol holds a code from 15 to 41. Example: aoa 2 and aol 27
        /// give the NORD_ESTR area text, a visible line button and the NORD_E5STR line text. A code
        /// outside all cases leaves its label unchanged.
        /// </summary>
        private void SetAOA_AOLText()
        {
            switch (repti.aoa)
            {
                case 0:
                    this.aoa.Text = txt.GetText(txt.INDEFINITOSTR);
                    this.SetLabelSize(this.aoa);

                    this.AOLButton.Visible= false;
                    break;
                case 1:
                    this.aoa.Text = txt.GetText(txt.CENTROSTR);
                    this.SetLabelSize(this.aoa);

                    this.AOLButton.Visible = true;
                    this.aol.Text = txt.GetText(txt.INDEFINITOSTR);
                    this.SetLabelSize(this.aol);
                    break;
                case 2:
                    this.aoa.Text = txt.GetText(txt.NORD_ESTR);
                    this.SetLabelSize(this.aoa);

                    this.AOLButton.Visible = true;
                    this.aol.Text = txt.GetText(txt.INDEFINITOSTR);
                    this.SetLabelSize(this.aol);
                    break;
                case 3:
                    this.aoa.Text = txt.GetText(txt.NORD_OVESTSTR);
                    this.SetLabelSize(this.aoa);

                    this.AOLButton.Visible = true;
                    this.aol.Text = txt.GetText(txt.INDEFINITOSTR);
                    this.SetLabelSize(this.aol);
                    break;
                case 4:
                    this.aoa.Text = txt.GetText(txt.SUDSTR);
                    this.SetLabelSize(this.aoa);

                    this.AOLButton.Visible = true;
                    this.aol.Text = txt.GetText(txt.INDEFINITOSTR);
                    this.SetLabelSize(this.aol);
                    break;
            }
            // Code ranges match the pick lists: 15 to 22 CentroMenu, 23 to 29 NordEstMenu, 30 to
            // 35 NordOvestMenu, 36 to 41 the SUD_ texts. The line text is chosen from repti.aol
            // alone, without comparing it to the area code.
            switch (repti.aol)
            {
                case 15:
                    this.aol.Text = txt.GetText(txt.CENTRO1STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 16:
                    this.aol.Text = txt.GetText(txt.CENTRO2STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 17:
                    this.aol.Text = txt.GetText(txt.CENTRO3STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 18:
                    this.aol.Text = txt.GetText(txt.CENTRO4STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 19:
                    this.aol.Text = txt.GetText(txt.CENTRO5STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 20:
                    this.aol.Text = txt.GetText(txt.CENTRO6STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 21:
                    this.aol.Text = txt.GetText(txt.CENTRO7STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 22:
                    this.aol.Text = txt.GetText(txt.CENTRO8STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 23:
                    this.aol.Text = txt.GetText(txt.NORD_E1STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 24:
                    this.aol.Text = txt.GetText(txt.NORD_E2STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 25:
                    this.aol.Text = txt.GetText(txt.NORD_E3STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 26:
                    this.aol.Text = txt.GetText(txt.NORD_E4STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 27:
                    this.aol.Text = txt.GetText(txt.NORD_E5STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 28:
                    this.aol.Text = txt.GetText(txt.NORD_E6STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 29:
                    this.aol.Text = txt.GetText(txt.NORD_E7STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 30:
                    this.aol.Text = txt.GetText(txt.NORD_O1STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 31:
                    this.aol.Text = txt.GetText(txt.NORD_O2STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 32:
                    this.aol.Text = txt.GetText(txt.NORD_O3STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 33:
                    this.aol.Text = txt.GetText(txt.NORD_O4STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 34:
                    this.aol.Text = txt.GetText(txt.NORD_O5STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 35:
                    this.aol.Text = txt.GetText(txt.NORD_O6STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 36:
                    this.aol.Text = txt.GetText(txt.SUD_1STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 37:
                    this.aol.Text = txt.GetText(txt.SUD_2STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 38:
                    this.aol.Text = txt.GetText(txt.SUD_3STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 39:
                    this.aol.Text = txt.GetText(txt.SUD_4STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 40:
                    this.aol.Text = txt.GetText(txt.SUD_5STR);
                    this.SetLabelSize(this.aol);
                    break;
                case 41:
                    this.aol.Text = txt.GetText(txt.SUD_6STR);
                    this.SetLabelSize(this.aol);
                    break;
            }
        }
        /// <summary>
        /// Same scheme for the two end points: 0 is undefined, 42 to 45 are used for point A and 46
        /// to 49 for point B. Each range maps to CENTRALESTR, RIPARTISTR, TERMRETESTR and
        /// CLIENTESTR in that order, so the two points never share a code.
        /// </summary>
        private void SetPoinA_PointBText()
        {
            switch (repti.pnta)
            {
                case 0:
                    this.pnta.Text = txt.GetText(txt.INDEFINITOSTR);
                    this.SetLabelSize(this.pnta);
                    break;
                case 42:
                    this.pnta.Text = txt.GetText(txt.CENTRALESTR);
                    this.SetLabelSize(this.pnta);
                    break;
                case 43:
                    this.pnta.Text = txt.GetText(txt.RIPARTISTR);
                    this.SetLabelSize(this.pnta);
                    break;
                case 44:
                    this.pnta.Text = txt.GetText(txt.TERMRETESTR);
                    this.SetLabelSize(this.pnta);
                    break;
                case 45:
                    this.pnta.Text = txt.GetText(txt.CLIENTESTR);
                    this.SetLabelSize(this.pnta);
                    break;
            }
            switch (repti.pntb)
            {
                case 0:
                    this.pntb.Text = txt.GetText(txt.INDEFINITOSTR);
                    this.SetLabelSize(this.pntb);
                    break;
                case 46:
                    this.pntb.Text = txt.GetText(txt.CENTRALESTR);
                    this.SetLabelSize(this.pntb);
                    break;
                case 47:
                    this.pntb.Text = txt.GetText(txt.RIPARTISTR);
                    this.SetLabelSize(this.pntb);
                    break;
                case 48:
                    this.pntb.Text = txt.GetText(txt.TERMRETESTR);
                    this.SetLabelSize(this.pntb);
                    break;
                case 49:
                    this.pntb.Text = txt.GetText(txt.CLIENTESTR);
                    this.SetLabelSize(this.pntb);
                    break;
            }
        }
        /// <summary>
        /// Saving needs six fields set: area, line, both points, exchange and element. Phone, WR
        /// and note are not checked. Example: with everything set except the element (repti.elem
        /// 0), the test fails and the refusal text appears.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            ResetWarning();
            // The & operator evaluates every comparison. On these bool results it gives the same
            // answer as && would.
            if (repti.aoa > 0 & repti.aol > 0 & repti.pnta > 0 & repti.pntb > 0 & repti.cent > 0 & repti.elem > 0)
            {
                this.test.Text = DorroDor.txt.GetText(DorroDor.txt.OKSTR);
                this.SetLabelSize(this.test);

                // var.represult receives the label texts, not the codes, so the report carries
                // exactly what the screen displays.
                DorroDor.var.represult.AOA = this.aoa.Text;
                DorroDor.var.represult.AOL = this.aol.Text;
                DorroDor.var.represult.cent = this.cent.Text;
                DorroDor.var.represult.phon = this.phon.Text;
                DorroDor.var.represult.elem = this.elem.Text;
                DorroDor.var.represult.wr = this.wr.Text;
                DorroDor.var.represult.pnta = this.pnta.Text;
                DorroDor.var.represult.pntb = this.pntb.Text;
                DorroDor.var.represult.note = this.note.Text;


                // Only area and line go back to location.stp; the next time this screen opens, the
                // constructor restores them.
                this.location.aoa = repti.aoa;
                this.location.aol = repti.aol;
                this.SaveLocation();

                // Stops this screen's clock and power-off tick before the dialog returns OK to its
                // caller.
                this.timer1.Dispose();
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // A refusal leaves every field and repti untouched, so the missing entries can be
                // filled in and save pressed again.
                this.test.Text = DorroDor.txt.GetText(DorroDor.txt.NONPOSS_STR);
                this.SetLabelSize(this.test);
                this.test.ForeColor = DorroDor.Const.REDTXTCOLOR;
            }
        }
        /// <summary>
        /// AOAMenu writes repti.aoa (1 to 4) itself and always closes with Cancel, so the dialog
        /// result is ignored. The labels are simply redrawn from repti afterwards.
        /// </summary>
        private void b0_Click(object sender, System.EventArgs e)
        {
            ResetWarning(); 
            AOAMenu f = new AOAMenu();
            f.ShowDialog();
            f = null;
            this.SetAOA_AOLText();
        }
        private void b1_Click(object sender, System.EventArgs e)
        {
            ResetWarning();
            // Opens the line list that belongs to the current area. With area 0 no case matches
            // and nothing opens, which fits the hidden button. Each list writes repti.aol, and the
            // fifth NordEstMenu entry also writes aoa 2.
            switch (repti.aoa)
            {
                case 1:
                    CentroMenu f1 = new CentroMenu();
                    f1.ShowDialog();
                    f1 = null;
                    this.SetAOA_AOLText();
                    break;
                case 2:
                    NordEstMenu f;
                    f = new NordEstMenu();
                    f.ShowDialog();
                    f = null;
                    this.SetAOA_AOLText();
                    break;
                case 3:
                    NordOvestMenu f2 = new NordOvestMenu();
                    f2.ShowDialog();
                    f2 = null;
                    this.SetAOA_AOLText();
                    break;
                case 4:
                    SudMenu f3 = new SudMenu();
                    f3.ShowDialog();
                    f3 = null;
                    this.SetAOA_AOLText();
                    break;
            }
        }
        private void b2_Click(object sender, System.EventArgs e)
        {
            ResetWarning();
            DorroDor.Keyboard K1 = new DorroDor.Keyboard(null, false, 15, null, txt.CENTRALE_STR, false);
            // The entry counts only when the keyboard returns OK. A text that is empty after
            // trimming returns early and leaves both the label and repti.cent as they were.
            if (K1.ShowDialog() == DialogResult.OK)
            {
                string  s = K1.OutputString;
                s = s.Trim();
                if(s.Length == 0)return;
                this.cent.Text = s;
                this.SetLabelSize(this.cent);
                this.test.Text = DorroDor.txt.GetText(DorroDor.txt.EMPTY_BUTTON_2STR);
                this.SetLabelSize(this.test);

                // Marks the exchange as entered for the check in fb1_Click.
                repti.cent = 1;
            }
        }
        private void b3_Click(object sender, System.EventArgs e)
        {
            // The dialog result is not checked: after the box closes, var.SimpleInputInt is shown
            // as the phone text whichever way it was closed. This field plays no part in the save
            // check.
            DorroDor.SimpleInput f3 = new DorroDor.SimpleInput("", DorroDor.txt.GetText(DorroDor.txt.CONWRSTR), "", false, false, 0, 999999999, 0);
            f3.ShowDialog();
            f3 = null;

            this.phon.Text = DorroDor.var.SimpleInputInt.ToString();
            this.SetLabelSize(this.phon);
        }
        private void b4_Click(object sender, System.EventArgs e)
        {
            ResetWarning();
            // Same rules as the exchange entry: only OK counts, blank text is dropped, and a real
            // entry sets repti.elem to 1.
            DorroDor.Keyboard f = new DorroDor.Keyboard(null, false, 15, null, txt.ELEMENTOSTR, false);
            if (f.ShowDialog() == DialogResult.OK)
            {
                string s = f.OutputString;
                s = s.Trim();
                if (s.Length == 0) return;
                this.elem.Text = s;
                this.SetLabelSize(this.elem);
                this.test.Text = DorroDor.txt.GetText(DorroDor.txt.EMPTY_BUTTON_2STR);
                this.SetLabelSize(this.test);

                repti.elem = 1;
            }
        }
        private void b5_Click(object sender, System.EventArgs e)
        {
            // Same number entry as b3. The value ends up only in the WR label and, on save, in
            // var.represult.wr.
            DorroDor.SimpleInput f5 = new DorroDor.SimpleInput("", DorroDor.txt.GetText(DorroDor.txt.CONWRSTR), "", false, false, 0, 999999999, 0);
            f5.ShowDialog();
            f5 = null;

            this.wr.Text = DorroDor.var.SimpleInputInt.ToString();
            this.SetLabelSize(this.wr);
        }
        private void b6_Click(object sender, System.EventArgs e)
        {
            ResetWarning();
            // After the box closes, the label is redrawn from repti.pnta, so whatever code the
            // list stored there is what appears.
            PointAMenu f = new PointAMenu();
            f.ShowDialog();
            f = null;
            this.SetPoinA_PointBText();
        }
        private void b7_Click(object sender, System.EventArgs e)
        {
            ResetWarning();
            // Point B works like point A but reads repti.pntb, whose codes are 46 to 49.
            PointBMenu f = new PointBMenu();
            f.ShowDialog();
            f = null;
            this.SetPoinA_PointBText();
        }
        private void b8_Click(object sender, System.EventArgs e)                       //Report Note
        {
            DorroDor.Keyboard K1 = new DorroDor.Keyboard(null, true, 127, null, txt.NOTETSTR, false);
            if (K1.ShowDialog() == DialogResult.OK)
            {
                string s = K1.OutputString;
                s = s.Trim();

                // Line breaks typed by the user are removed first, so the only break in the note
                // is the one added below.
                s = s.Replace("\r\n", "");
                // A note longer than 63 characters gets a single break after its 64th character.
                // Example: 100 characters give 64 on the first line and 36 on the second. A longer
                // note still gets only this one break.
                if(s.Length > 63)
                    s = s.Insert(64, "\r\n");

                this.note.Text = s;
                this.SetLabelSize(this.note);
            }
        }

        /// <summary>
        /// Layout of location.stp: the area code, then the line code, both int.
        /// </summary>
        public struct Loc
        {
            public int aoa;
            public int aol;
        }

        public Loc location;

        /// <summary>
        /// Codes of the current choices, read by the label switches and by the save check. aoa,
        /// aol, pnta and pntb hold list codes; cent and elem hold 0 or 1 as entry flags.
        /// </summary>
        public struct reptistruct
        {
            public short aoa;
            public short aol;
            public short pnta;
            public short pntb;
            public short cent;
            public short elem;
            public short phon;
            public short wr;
            public short note;
            public short test;
            public static int filetype;
        }

        /// <summary>
        /// Static so the pick-list forms, which hold no reference to this screen, can store their
        /// choice in it.
        /// </summary>
        public static reptistruct repti;


        /// <summary>
        /// Value labels beside the buttons. Their texts, not the repti codes, are what fb1_Click
        /// copies into var.represult.
        /// </summary>
        Label aoa;
        Label aol;
        Label pnta;
        Label pntb;
        Label cent;
        Label elem;
        Label phon;
        Label wr;
        Label note;
        Label test;
        Button AOLButton;

        /// <summary>
        /// Sets BVar.OffDisable to 1 while location.stp is written, so CommonForm's timer tick
        /// cannot switch the device off during the write. It goes back to 0 once WriteStructToFile
        /// returns.
        /// </summary>
        private void SaveLocation()                      
        {
            DorroDor.BVar.OffDisable = 1;
            DorroDor.FileIO.WriteStructToFile<Loc>(this.location, "\\Setup", "location.stp", 0);
            DorroDor.BVar.OffDisable = 0;
        }

	}
}
