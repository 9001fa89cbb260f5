/*
 * Holds several dialogs for a cable-measurement UI and the holders for TDR results. AdluSetup
 * offers nine values from 32 to 64 in steps of 4. It tracks the highlighted button's index and
 * returns the matching value once Enter is pressed. TINewInstallStart collects mode, length,
 * polarity, system and termination in the newi record, and Start/stop passes that record to
 * TINewInstallMeas after per-mode checks. TINewInstallMeas keeps the record in a static field,
 * writes the limits into the shared TI.limit and starts the measurement. Its fb6 button opens
 * TINewInstallParam, which only displays those limits. TdrRes and TdrValue hold TDR trace buffers
 * and shared static TDR values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DorroDor
{
    /// <summary>
    /// Modal chooser: a click highlights one button in light green and records its index, Enter
    /// closes with OK, and Esc closes with Cancel.
    /// </summary>
    class AdluSetup: MeasForm
    {
        /// <summary>
        /// Loop counter kept as a field; after the constructor's loop it equals 9, which sets both
        /// maxadlunum and the Enter button's TabIndex of 15.
        /// </summary>
        private byte i;
        private byte maxadlunum;
        /// <summary>
        /// Computed as 32 + 4 × index, e.g. index 3 gives 44. It is recomputed only on Enter, so
        /// after Cancel it still holds the value derived from the constructor argument.
        /// </summary>
        public int adluvalue = 0;
        /// <summary>
        /// Index of the highlighted button; it starts at the constructor argument and is then
        /// changed by clicks.
        /// </summary>
        public int adluvalb = 0;
        /// <summary>
        /// Sized for 12 entries, but the constructor fills only indices 0..8.
        /// </summary>
        private Button[] adludnb;//button listhez
        private Button adluenter;//Enter gomb

        /// <summary>
        /// adluDownV is used directly as an index into adludnb for the initial highlight, so it
        /// must name a created button (0..8).
        /// </summary>
        public AdluSetup(int adluDownV) : base()
        {
            this.Name = "ADLU";
            HeadMenu.Text = "ADLU";
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            
            adluvalb = adluDownV;
            adluvalue = 32 + (4 * adluvalb);

            this.adludnb = new Button[12];
            // Creates nine buttons labelled 32, 36, …, 64. Indices 0..5 fill the left column at x
            // 129 and 6..8 the right column at x 450, with a 42-pixel row step; e.g. i = 7 is
            // placed at (450, 97).
            for (i = 0; i < 9; i++)
            {
                adludnb[i] = new Button();
                adludnb[i].Name = "adludnb" + i.ToString();
                adludnb[i].Size = new Size(149, 39);
                adludnb[i].TabIndex = 6 + i;
                adludnb[i].BackColor = Const.BUTTONCOLOR;
                adludnb[i].Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
                Controls.Add(adludnb[i]);
                adludnb[i].Click += new System.EventHandler(this.adludnbClick);
                adludnb[i].Text = (32 + (i*4)).ToString();
                if(i < 6)
                     adludnb[i].Location = new System.Drawing.Point(129, 55 + (i * 42));
                else
                     adludnb[i].Location = new System.Drawing.Point(450, 55 + ((i - 6) * 42));
                if (i == 12)
                    break;
            }
            // Records how many buttons exist so rdclear resets only created buttons.
            maxadlunum = i;
            // Resets every button to the normal colour before the initial selection is highlighted
            // below.
            this.rdclear();
            //enter button
            adluenter = new Button();
            this.adluenter.Name = "adluenter";
            this.adluenter.Size = new System.Drawing.Size(97, 39);
            this.adluenter.TabIndex = 6 + i;
            this.adluenter.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            Controls.Add(this.adluenter);
            this.adluenter.Text = txt.GetText(txt.ENTERSTR);
            this.adluenter.Location = new System.Drawing.Point(671, 225);
            this.adluenter.Click += new System.EventHandler(this.enter_Click);
            // Highlights the button matching the starting index so the dialog opens showing the
            // current choice.
            adludnb[adluvalb].BackColor = Const.LGREENBUTTONCOLOR;
        }
        /// <summary>
        /// Leaves adluvalue untouched, so the caller still sees the value computed in the
        /// constructor.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        private void enter_Click(object sender, EventArgs e)
        {
            // Converts the last clicked index into the returned value, e.g. a click on the "52"
            // button (index 5) gives 32 + 20 = 52.
            adluvalue = 32 + (4 * adluvalb);
            this.DialogResult = DialogResult.OK;
        }
        private void adludnbClick(object sender, EventArgs e)
        {
            // Finds the clicked button by comparing the sender with each array entry in turn; the
            // matching position becomes the new index.
            if (sender.Equals(adludnb[0]))
            {
                adluvalb = 0;
            }
            else if (sender.Equals(adludnb[1]))
            {
                adluvalb = 1;
            }
            else if (sender.Equals(adludnb[2]))
            {
                adluvalb = 2;
            }
            else if (sender.Equals(adludnb[3]))
            {
                adluvalb = 3;
            }
            else if (sender.Equals(adludnb[4]))
            {
                adluvalb = 4;
            }
            else if (sender.Equals(adludnb[5]))
            {
                adluvalb = 5;
            }
            else if (sender.Equals(adludnb[6]))
            {
                adluvalb = 6;
            }
            else if (sender.Equals(adludnb[7]))
            {
                adluvalb = 7;
            }
            else if (sender.Equals(adludnb[8]))
            {
                adluvalb = 8;
            }
            else if (sender.Equals(adludnb[9]))
            {
                adluvalb = 9;
            }
            else if (sender.Equals(adludnb[10]))
            {
                adluvalb = 10;
            }
            else if (sender.Equals(adludnb[11]))
            {
                adluvalb = 11;
            }
            else
            {
                adluvalb = 12;
            }
            // Clears all highlights first so that only the newly clicked button ends up green.
            this.rdclear();
            adludnb[adluvalb].BackColor = Const.LGREENBUTTONCOLOR;
        }
        private void rdclear()
        {
            // Walks indices 0..maxadlunum-1 with a byte counter.
            for (byte a = 0; a != maxadlunum; a++)
            {
                adludnb[a].BackColor = Const.BUTTONCOLOR;
            }
        }
    }
    /// <summary>
    /// Start screen for the new-installation test: four bitmap buttons pick a mode, the function
    /// keys adjust that mode's settings in newi, and Start/stop validates them before opening the
    /// measurement form.
    /// </summary>
    class TINewInstallStart: TI
    {
        /// <summary>
        /// Settings passed on to TINewInstallMeas: mode 0 means none chosen, 1 resistance, 2
        /// insulation, 3 NEXT and 4 automatic. polar and termin toggle between 0 and 1, length is
        /// in metres, and system comes from TINextMenu.
        /// </summary>
        public CommonForm.All_In_Onestruct newi;

        private Label termin;
        private Label speed;
        private Label info;
        private Label pola;
        private Label polb;
        private PictureBox iso;
        private PictureBox res;
        private PictureBox next;
        private PictureBox auto;
        private PictureBox aclose;
        private PictureBox mclose;
        private PictureBox aopen;
        private PictureBox block1;
        private PictureBox block2;

        public TINewInstallStart(): base()
        {
            this.Name = "TINewInstallStart";
            fb1.Enabled = false;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = true;
            fb6.Enabled = false;
            prnscrButton.Visible = true;
            helpButton.Visible = true;
            startstopButton.Visible = true;
            escButton.Visible = true;
            fb1.Text = txt.GetText(txt.LENGTHSTR); //Hossz
            fb2.Text = txt.GetText(txt.POLARITYSTR); //Polaritás
            fb3.Text = txt.GetText(txt.SYSTEMSTR); //Sebesség
            fb5.Text = txt.GetText(txt.ELC30STR); //Termin.
            fb1.Click += new EventHandler(this.fb1_Click);
            fb2.Click += new EventHandler(this.fb2_Click);
            fb3.Click += new EventHandler(this.fb3_Click);
            fb5.Click += new EventHandler(this.fb5_Click);

            // Everything starts at zero, so Start/stop reports that no function is selected until
            // a mode button is pressed.
            newi.length = 0;
            newi.polar = 0;
            newi.system = 0;
            newi.termin = 0;
            newi.mode = 0;

            // Four mode buttons spaced 158 pixels apart. Each handler runs Clear, sets newi.mode
            // to 1..4 and then calls Setup.
            CreateBmButton(40, 80, var.bmbimglist.Images[30], new System.EventHandler(this.bmbutton0_Click));
            CreateBmButton(198, 80, var.bmbimglist.Images[22], new System.EventHandler(this.bmbutton1_Click));
            CreateBmButton(356, 80, var.bmbimglist.Images[45], new EventHandler(this.bmbutton2_Click));
            CreateBmButton(514, 80, var.bmbimglist.Images[75], new EventHandler(this.bmbutton3_Click));
            CreateLabel("l2", 14F, txt.RESISTANCESTR, 1, 89, 145); //Ellenállás
            CreateLabel("l1", 14F, txt.INSULATION_STR, 1, 247, 145); //Szigetelés
            CreateLabel("l4", 14F, txt.NEXTSTR, 1, 405, 145); //NEXT
            CreateLabel("l5", 14F, txt.AUTOMATICSTR, 1, 563, 145); //Automatikus

            // The three value labels on the bottom row show length, system and speed; each starts
            // blank until a mode or input fills it.
            length = CreateLabel("l6", 14F, txt.EMPTY_BUTTON_2STR, 1, 75, 412);
            system = CreateLabel("l6", 14F, txt.EMPTY_BUTTON_2STR, 1, 339, 412);
            speed = CreateLabel("l6", 14F, txt.EMPTY_BUTTON_2STR, 1, 471, 412);
            termin = CreateLabel("l7", 14F, txt.EMPTY_BUTTON_2STR, 1, 337, 340);
            info = CreateLabel("l8", 14F, txt.SELECTSTR, 1, 337, 368);
            polb = CreateLabel("l8", 18F, txt.EMPTY_BUTTON_2STR, 1, 324, 227);
            pola = CreateLabel("l8", 18F, txt.EMPTY_BUTTON_2STR, 1, 324, 275);

            // Selection frames over the four mode buttons; Setup makes only the frame for the
            // current mode visible.
            res = CreatePicFromFile("p2", "bridge\\ti_selected.bmp", 81, 65);
            iso = CreatePicFromFile("p1", "bridge\\ti_selected.bmp", 239, 65);
            next = CreatePicFromFile("p3", "bridge\\ti_selected.bmp", 398, 65);
            auto = CreatePicFromFile("p4", "bridge\\ti_selected.bmp", 555, 65);

            // The three termination pictures share one position, and SetTermin shows at most one
            // of them at a time; block1 and block2 also share a position.
            aclose = CreatePicFromFile("p5", "bridge\\ti_block_zárva.bmp", 454, 184);
            aopen = CreatePicFromFile("p5", "bridge\\ti_block_nyitva.bmp", 454, 184);
            mclose = CreatePicFromFile("p5", "bridge\\ti_block_short.bmp", 454, 184);
            block1 = CreatePicFromFile("p5", "bridge\\ti_block.bmp", 112, 184);
            block2 = CreatePicFromFile("p5", "bridge\\ti_block_2.bmp", 112, 184);

            // Hides all pictures and disables fb1..fb5, so the fb5 enabling above does not survive
            // construction.
            Clear(); //Képernyő törlése

            // With mode 0, SetTermin hides every picture and leaves the termination label blank.
            SetTermin();
            speed.Text = SetSpeed(newi.system);
            SetLabelSize(speed);
            system.Text = SetSystem(newi.system);
            SetLabelSize(system);
       }

        /// <summary>
        /// Resets the display between mode choices. It zeroes length and system but keeps polar and
        /// termin, so polarity and termination carry over when the mode changes.
        /// </summary>
        private void Clear()
        {
            iso.Visible = false;
            res.Visible = false;
            next.Visible = false;
            auto.Visible = false;

            pola.Text = txt.GetText(txt.EMPTY_BUTTON_2STR);
            SetLabelSize(pola);
            pola.ForeColor = Const.WHITETXTCOLOR;

            polb.Text = txt.GetText(txt.EMPTY_BUTTON_2STR);
            SetLabelSize(polb);
            polb.ForeColor = Const.WHITETXTCOLOR;

            aclose.Visible = false;
            mclose.Visible = false;
            aopen.Visible = false;
            block1.Visible = false;
            block2.Visible = false;

            fb1.Enabled = false;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;

            newi.length = 0;
            newi.system = 0;

            length.Text = txt.GetText(txt.EMPTY_BUTTON_2STR);
            SetLabelSize(length);

            system.Text = txt.GetText(txt.EMPTY_BUTTON_2STR);
            SetLabelSize(system);

            speed.Text = txt.GetText(txt.EMPTY_BUTTON_2STR);
            SetLabelSize(speed);       
        }

        /// <summary>
        /// Polar 0 puts a white minus on pola and a red plus on polb, and polar 1 swaps them; any
        /// other value leaves both labels as they are.
        /// </summary>
        private void SetPolar()
        {

            switch (newi.polar)
            {
                case 0://+/-
                    pola.Text = txt.GetText(txt.MINUSCHARSTR);
                    SetLabelSize(pola);
                    pola.ForeColor = Const.WHITETXTCOLOR;
                    polb.Text = txt.GetText(txt.PLUSCHARSTR);
                    SetLabelSize(polb);
                    polb.ForeColor = Const.REDTXTCOLOR;
                    break;
                case 1:///+
                    polb.Text = txt.GetText(txt.MINUSCHARSTR);
                    SetLabelSize(polb);
                    polb.ForeColor = Const.WHITETXTCOLOR;
                    pola.Text = txt.GetText(txt.PLUSCHARSTR);
                    SetLabelSize(pola);
                    pola.ForeColor = Const.REDTXTCOLOR;
                    break;
            }
        }

        /// <summary>
        /// Called right after Clear with newi.mode already set. It shows the mode's frame, enables
        /// only that mode's function keys and marks the mode's required fields as not yet defined.
        /// </summary>
        private void Setup()
        {
            switch (newi.mode)
            {
                case 1: //Ellenáll.
                    res.Visible = true;
                    fb5.Enabled = true;
                    break;
                case 2://Szig.
                    iso.Visible = true;
                    
                    // Insulation and automatic show the polarity kept in newi.polar.
                    pola.Text = txt.GetText(txt.MINUSCHARSTR);
                    SetLabelSize(pola);
                    pola.ForeColor = Const.WHITETXTCOLOR;
                    polb.Text = txt.GetText(txt.PLUSCHARSTR);
                    SetLabelSize(polb);
                    polb.ForeColor = Const.REDTXTCOLOR;
                    SetPolar();

                    fb1.Enabled = true;
                    fb2.Enabled = true;
                    fb5.Enabled = true;

                    // Length shows as undefined because Clear zeroed newi.length; Start/stop
                    // refuses insulation until fb1 sets a positive length.
                    length.Text = txt.GetText(txt.INDEFINITOSTR);
                    SetLabelSize(length);

                    break;
                case 3://NEXT
                    next.Visible = true;
                    fb3.Enabled = true;
                    fb4.Enabled = true;
                    fb5.Enabled = true;

                    // System shows as undefined because Clear zeroed newi.system; Start/stop
                    // requires a positive value before NEXT can begin.
                    system.Text = txt.GetText(txt.INDEFINITOSTR);
                    SetLabelSize(system);

                    break;
                case 4://Aut.
                    auto.Visible = true;
                    pola.Text = txt.GetText(txt.MINUSCHARSTR);
                    SetLabelSize(pola);
                    pola.ForeColor = Const.WHITETXTCOLOR;
                    polb.Text = txt.GetText(txt.PLUSCHARSTR);
                    SetLabelSize(polb);
                    polb.ForeColor = Const.REDTXTCOLOR;
                    SetPolar();
                    fb1.Enabled = true;
                    fb2.Enabled = true;
                    fb3.Enabled = true;
                    // Termination cannot be toggled in automatic mode, since SetTermin always
                    // shows the same pictures for mode 4.
                    fb5.Enabled = false;

                    length.Text = txt.GetText(txt.INDEFINITOSTR);
                    SetLabelSize(length);
                    system.Text = txt.GetText(txt.INDEFINITOSTR);
                    SetLabelSize(system);

                    break;

            }

            // Prompts the user to press Start/stop, then redraws the termination pictures for the
            // new mode.
            info.Text = txt.GetText(txt.START_WITHSTSPSTR); //Kezdéshez STSP
            SetLabelSize(info);
            SetTermin();
        }

        /// <summary>
        /// Hides all five pictures first, then shows one combination. For example, termin 0 with
        /// mode 2 shows block1 and the open picture, while termin 1 with mode 1 shows block1 and
        /// the short picture. Mode 4 is handled last, so it overrides whatever termin selects.
        /// </summary>
        private void SetTermin()
        {
            aclose.Visible = false;
            mclose.Visible = false;
            aopen.Visible = false;
            block1.Visible = false;
            block2.Visible = false;

            if (newi.termin == 0)
            {
                if (newi.mode > 0)
                {
                    termin.Text = txt.GetText(txt.JOIN_SLAVESTR); //Szál+Ernyő
                    SetLabelSize(termin);
                }
                if (newi.mode == 1)
                {
                    block1.Visible = true;
                    aclose.Visible = true;
                }
                if (newi.mode == 2)
                {
                    block1.Visible = true;
                    aopen.Visible = true;
                }
                if (newi.mode == 3)
                {
                    block2.Visible = true;
                    aopen.Visible = true;
                }
            }
            if (newi.termin == 1)
            {
                if (newi.mode == 1)
                {
                    termin.Text = txt.GetText(txt.JOIN_ABGSTR); //Távoli + Ernyő
                    SetLabelSize(termin);
                    block1.Visible = true;
                    mclose.Visible = true;
                }
                if (newi.mode == 2)
                {
                    termin.Text = txt.GetText(txt.OPENFARENDSTR); //Nyitott tav. vég
                    SetLabelSize(termin);
                    block1.Visible = true;
                }
                if (newi.mode == 3)
                {
                    termin.Text = txt.GetText(txt.OPENFARENDSTR); //Nyitott tav. vég
                    SetLabelSize(termin);
                    block2.Visible = true;
                }
            }
            if (newi.mode == 4)
            {
                termin.Text = txt.GetText(txt.JOIN_SLAVESTR); //Szál+Ernyő
                SetLabelSize(termin);
                block2.Visible = true;
                aopen.Visible = true;
            }
        }


        /// <summary>
        /// Prompts for the cable length. On Cancel the previous length is kept; otherwise the value
        /// is read from var.SimpleInputInt and cast to short.
        /// </summary>
        private void fb1_Click(Object sender, System.EventArgs e)
        {
            SimpleInput input = new SimpleInput(txt.GetText(txt.TESTNEWINSTALLSTR), txt.GetText(txt.LENGTHSTR), txt.GetText(txt.METERSTR), true, false, 0, 9999, 0);
            DialogResult nd = input.ShowDialog();
            input = null;
            if (nd == DialogResult.Cancel)
            {
                return;
            }
            newi.length = (short)var.SimpleInputInt;
            // A length of zero is shown as undefined, which also blocks insulation and automatic
            // starts.
            if (newi.length > 0)
            {
                length.Text = (short)var.SimpleInputInt + "  m ";
                SetLabelSize(length);
            }
            else
            {
                length.Text = txt.GetText(txt.INDEFINITOSTR);
                SetLabelSize(length);
            }
        }

        /// <summary>
        /// Flips polarity between 0 and 1 and redraws the signs at once.
        /// </summary>
        private void fb2_Click(Object sender, System.EventArgs e)
        {
            switch (newi.polar)
            {
                case 0://+/-
                    newi.polar = 1;
                    break;
                case 1://+
                    newi.polar = 0;
                    break;
               
            }
            SetPolar();
        }

        /// <summary>
        /// Takes the system chosen in TINextMenu however that dialog was closed, then refreshes the
        /// speed and system labels from it.
        /// </summary>
        private void fb3_Click(Object sender, System.EventArgs e)
        {
            TINextMenu next = new TINextMenu();
            next.ShowDialog();
            newi.system = next.system;
            next = null;
            speed.Text = SetSpeed(newi.system);
            SetLabelSize(speed);
            system.Text = SetSystem(newi.system);
            SetLabelSize(system);
        }

        /// <summary>
        /// Flips termination between 0 and 1 and redraws the termination pictures.
        /// </summary>
        private void fb5_Click(Object sender, System.EventArgs e)
        {
            switch (newi.termin)
            {
                case 0://Szál+Ernyő
                    newi.termin = 1;
                    break;
                case 1://Tav+Ernyő
                    newi.termin = 0;
                    break;
            }
            SetTermin();
        }

        private void bmbutton0_Click(Object sender, System.EventArgs e)
        {
            Clear();
            newi.mode = 1;
            Setup();
        }

        private void bmbutton1_Click(Object sender, System.EventArgs e)
        {
            Clear();
            newi.mode = 2;
            Setup();
        }

        private void bmbutton2_Click(Object sender, System.EventArgs e)
        {
            Clear();
            newi.mode = 3;
            Setup();
        }

        private void bmbutton3_Click(Object sender, System.EventArgs e)
        {
            Clear();
            newi.mode = 4;
            Setup();
        }

        /// <summary>
        /// Validates per mode before opening the measurement form: resistance starts unchecked,
        /// insulation needs length &gt; 0, NEXT needs system &gt; 0, and automatic needs both. Each
        /// missing value is marked with a question mark in its own label.
        /// </summary>
        protected override void startstop_Click(Object sender, System.EventArgs e)
        {
            if (newi.mode == 0)
            {
                // The info label changes only when no mode is chosen; otherwise it keeps the
                // prompt set by Setup.
                info.Text = txt.GetText(txt.NOFUNCTIONSTR);
            }

            SetLabelSize(info);
            if (newi.mode == 2)//Isolation
            {
                if (newi.length > 0)
                {

                    TINewInstallMeas measi = new TINewInstallMeas(newi);
                    measi.ShowDialog();
                    measi = null;
                }
                else
                {
                    length.Text = txt.GetText(txt.QUESTIONSTR);
                    SetLabelSize(length);
                }
            }

            if (newi.mode == 1)//Resz
            {
                TINewInstallMeas measi = new TINewInstallMeas(newi);
                measi.ShowDialog();
                measi = null;
            }

            if (newi.mode == 3)//Next
            {
                if (newi.system > 0)
                {

                    TINewInstallMeas measi = new TINewInstallMeas(newi);
                    measi.ShowDialog();
                    measi = null;
                }
                else
                {
                    system.Text = txt.GetText(txt.QUESTIONSTR);
                    SetLabelSize(system);
                }
            }
            if (newi.mode == 4)//auto
            {
                // Both conditions are checked separately below, so when both are missing the
                // length and system labels are each marked.
                if (newi.length > 0 && newi.system > 0)
                {

                    TINewInstallMeas measi = new TINewInstallMeas(newi);
                    measi.ShowDialog();
                    measi = null;
                }
                if (newi.system == 0)
                {
                    system.Text = txt.GetText(txt.QUESTIONSTR);
                }
                SetLabelSize(system);
                if (newi.length == 0)
                {
                    length.Text = txt.GetText(txt.QUESTIONSTR);
                }
                SetLabelSize(length);
            }
        }


    }
    /// <summary>
    /// Measurement form for the new-installation test. It sets the pass limits, starts measuring in
    /// the constructor, and recomputes the insulation results when IsoMeas runs.
    /// </summary>
    class TINewInstallMeas: TI
    {
        /// <summary>
        /// Static, so the settings of the most recently constructed instance are what IsoMeas uses.
        /// </summary>
        public static CommonForm.All_In_Onestruct nmeas;
        
        private Label temp;

        public TINewInstallMeas(CommonForm.All_In_Onestruct newiin)
            : base()
        {

            nmeas = newiin;

            this.Name = "TINewInstallMeas ";
            HeadMenu.Text = txt.GetText(txt.TESTNEWINSTALLSTR); //Ujhalozat. merese

            var.measid = 143; //MEAS_NEW_INSTALLformhoz

            prnscrButton.Visible = true;
            helpButton.Visible = true;
            escButton.Visible = true;
            startstopButton.Visible = false;

            ArrowLeftButton.Enabled = true;
            ArrowLeftButton.Visible = false;
            ArrowLeftButton.Location = new Point(663, 389);

            ArrowRightButton.Enabled = true;
            ArrowRightButton.Visible = false;
            ArrowRightButton.Location = new Point(745, 389);

            fb6.Enabled = true;
            fb6.Text = txt.GetText(txt.PARAMETERSTR); //Parameterek
            fb6.Click += new EventHandler(this.fb6_Click);

            // These limits are written into the shared TI.limit every time the form is built, and
            // TINewInstallParam displays whatever values are there.
            TI.limit.miniso = 1000; //MIN_RES2VOLT
            TI.limit.maxres = 1400; //MAX_RES
            TI.limit.maxrdif1 = 5; //MAX_DELTAR1
            TI.limit.maxrdif2 = 10; //MAX_DELTAR2
            TI.limit.minnext1 = 65; //MIN_NEXT1
            TI.limit.minnext2 = 60; //MIN_NEXT2
            TI.limit.minnext3 = 55; //MIN_NEXT3
            TI.limit.minnext4 = 45; //MIN_NEXT4

            temp = CreateLabel("l1", 14F, txt.EMPTY_BUTTON_2STR, 0, 600, 57);

            // Resets the qualification and temperature fields of the stored record before the
            // measurement starts.
            nmeas.qualif = (byte)1;
            nmeas.temp = 0;
            cursor0 = CreateLabel("l2", 14F, txt.EMPTY_BUTTON_2STR, 2, 450, 405);
            // Each mode is shifted by 4 to get its measurement code: resistance 5, insulation 6,
            // NEXT 7, automatic 8.
            this.getmeaspar(nmeas.termin, (short)(nmeas.mode + 4), nmeas.polar, nmeas.length, nmeas.system);
            // Automatic starts with codes 5 to 7, the codes of the three single modes; the other
            // modes pass their own code twice, e.g. insulation passes 6 and 6.
            if (nmeas.mode == 4) //AUTO
            {
                this.MeasStarter(5, 7);
            }
            else
            {
                this.MeasStarter((short)(nmeas.mode + 4), (short)(nmeas.mode + 4));
            }
        }

        /// <summary>
        /// Results 5..7 (MΩ) times the cable length in metres give 8..10 in GΩ·km, as in the
        /// quality test. Example: 3810 on a length of 1500 gives 5.715. The start screen only lets
        /// insulation and automatic begin with length &gt; 0.
        /// </summary>
        protected override void IsoMeas()
        {
            TI.BRMres.result[8] = TI.BRMres.result[5] / 1000000 * nmeas.length;
            TI.BRMres.result[9] = TI.BRMres.result[6] / 1000000 * nmeas.length;
            TI.BRMres.result[10] = TI.BRMres.result[7] / 1000000 * nmeas.length;
            displayISO2();
        }

        private void fb1_Click(Object sender, System.EventArgs e)
        {
        }

        private void fb3_Click(Object sender, System.EventArgs e)
        {
        }

        private void fb4_Click(Object sender, System.EventArgs e)
        {
        }

        private void fb5_Click(Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Opens the limits display modally on top of the measurement form.
        /// </summary>
        private void fb6_Click(Object sender, System.EventArgs e)
        {
            TINewInstallParam param = new TINewInstallParam();
            param.ShowDialog();
            param = null;
        }
    }

    /// <summary>
    /// Read-only view of the TI.limit values. Each line reads "name = value unit", e.g. minnext1 at
    /// 65 shows "&lt;MINNEXT1 text&gt; = 65 &lt;dB text&gt;".
    /// </summary>
    class TINewInstallParam : TI
    {
        public TINewInstallParam()
            : base()
        {

            this.Name = "TINewInstallParam";
            HeadMenu.Text = txt.GetText(txt.PARAMETERSTR); //Parameterek

            prnscrButton.Visible = true;
            helpButton.Visible = false;
            startstopButton.Visible = false;
            escButton.Visible = true;

            CreateLabel("l1", 14F, txt.NEXTSTR, 2, 256, 154); //NEXT
            String minnext1 = txt.GetText(txt.MINNEXT1STR) + " = " + TI.limit.minnext1.ToString() + " " + txt.GetText(txt.DBSTR);
            String minnext2 = txt.GetText(txt.MINNEXT2STR) + " = " + TI.limit.minnext2.ToString() + " " + txt.GetText(txt.DBSTR);
            String minnext3 = txt.GetText(txt.MINNEXT3STR) + " = " + TI.limit.minnext3.ToString() + " " + txt.GetText(txt.DBSTR);
            String minnext4 = txt.GetText(txt.MINNEXT4STR) + " = " + TI.limit.minnext4.ToString() + " " + txt.GetText(txt.DBSTR);
            CreateLabel1("l2", 14F, minnext1, 0, 289, 121);
            CreateLabel1("l3", 14F, minnext2, 0, 289, 144);
            CreateLabel1("l3", 14F, minnext3, 0, 289, 167);
            CreateLabel1("l1", 14F, minnext4, 0, 289, 190);


            CreateLabel("l3", 14F, txt.INSULATION_STR, 2, 256, 236); //Szigeteles
            String miniso = txt.GetText(txt.MIN_RES2STR) + " = " + TI.limit.miniso.ToString() + " " + txt.GetText(txt.MOHMPERKMSTR); //MIN_RES2VOLT
            CreateLabel1("l2", 14F, miniso, 0, 289, 236);

            CreateLabel("l3", 14F, txt.RESDIFFERENCESTR, 2, 256, 305); //Resz. elteres
            String maxres = txt.GetText(txt.MAXRLSTR) + " = " + TI.limit.maxres.ToString() + " " + txt.GetText(txt.OHMSTR); //MAX_RES
            String maxres1 = txt.GetText(txt.MAXDELTAR1STR) + " = " + TI.limit.maxrdif1.ToString() + " " + txt.GetText(txt.OHMSTR); //MAX_DELTAR1
            String maxres2 = txt.GetText(txt.MAXDELTAR2STR) + " = " + TI.limit.maxrdif2.ToString() + " " + txt.GetText(txt.PERCENTSTR); //MAX_DELTAR2
            CreateLabel1("l2", 14F, maxres, 0, 289, 282);
            CreateLabel1("l2", 14F, maxres1, 0, 289, 305);
            CreateLabel1("l3", 14F, maxres2, 0, 289, 328);

            // Red vertical bars at x 273 mark the NEXT, insulation and resistance groups; the
            // arguments are the x position, the top y and the height.
            this.CreateVRedLine(273, 126, 84);
            this.CreateVRedLine(273, 240, 20);
            this.CreateVRedLine(273, 288, 63);

        }

        protected override void esc_Click(Object sender, System.EventArgs e)
        {
            // Disposes timer1 before closing the dialog.
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }

    /// <summary>
    /// Container for TDR traces: Res holds a single trace and Res2 holds two lines, each of 1596
    /// samples plus size, resolution and cursor/marker positions.
    /// </summary>
    class TdrRes
    {
        public tdrresstruct Res = new tdrresstruct();
        public tdrres2struct Res2 = new tdrres2struct();

        public TdrRes()
        {
            // Allocates each array at the 1596 length declared by MarshalAs SizeConst, so the
            // arrays match the fixed layout used when the structs are marshalled.
            this.Res.data = new short[1596];
            this.Res2.l1data = new short[1596];
            this.Res2.l2data = new short[1596];
        }
        public struct tdrresstruct
        {
            public short size, res, sn, line;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1596)]
            public short[] data;
            public int curpos, markpos;
        }
        public struct tdrres2struct
        {
            public short size, res, sn, line;
            /// <summary>
            /// The attribute covers both fields in this declaration, so l1data and l2data are each
            /// marshalled as 1596 inline shorts.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1596)]
            public short[] l1data, l2data;
            public int curpos, markpos;
        }

    }
    /// <summary>
    /// Static TDR values shared by all users. The two strings start empty and the numeric fields
    /// default to zero until set.
    /// </summary>
    class TdrValue
    {
        public static string MinStr = "";
        public static string MaxStr = "";
        public static float PixStep;
        public static int CurPos;
        public static int MarkPos;
        public static float TdrDistance;
        public static float MinPvf;
        public static float MaxPvf;
        public static float ActPvf;
        public static float CurDist;
        public static float NewDist;

        public static short FoundAct;
        public static short FoundMin;
        public static short FoundMax;
    }
}
