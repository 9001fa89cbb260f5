/*
 * Defines four Windows Forms screens. GaugeSetup lets the user pick one gauge value from
 * AutoTestData.gaugetab, which is read up to its first zero entry, and hands the value back in
 * gaugevalue together with DialogResult OK. TIExistingStart gathers a mode from 1 to 4, a
 * polarity, a system and a termin choice into its exist record, redrawing pictures and labels
 * after each click. On start/stop it opens TIExistingMeas modally with that record. TIExistingMeas
 * keeps the record in the static emeas, writes fixed limits into limit and starts measuring
 * through getmeaspar and MeasStarter. Its fb6 opens TIExistingParam, which shows those limits with
 * their units.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace DorroDor
{
    /// <summary>
    /// Modal picker: the caller reads gaugevalue after the dialog closes with OK; on Cancel it
    /// still holds the value passed to the constructor.
    /// </summary>
    class GaugeSetup:MeasForm
    {
        byte i;
        /// <summary>
        /// Number of buttons actually built, from 0 to 12; gbclear walks only this many, because
        /// the slots of Gaugeb past it stay null.
        /// </summary>
        byte maxgauge;
        public int gaugevalue;
        /// <summary>
        /// Index into both Gaugeb and AutoTestData.gaugetab of the highlighted choice; enter_Click
        /// turns it back into a value.
        /// </summary>
        public int gaugebnum;
        private Button [] Gaugeb;
        private Button gaugeenter;
        public GaugeSetup(int GaugeV)
        {
            Name = txt.GetText(txt.RATE_DNSTR);
            HeadMenu.Text = txt.GetText(txt.RATE_DNSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled=false;
            helpButton.Enabled=false;
            // If GaugeV matches no table entry, the first button stays the preselected one.
            gaugebnum = 0;
            gaugevalue = GaugeV;
            Gaugeb = new Button[12];
            i = 0;
            // The table is read until its first zero entry and for at most 12 entries, the size of
            // Gaugeb, because of the break below.
            while(AutoTestData.gaugetab[i]!=0)
            {
                Gaugeb[i] = new Button();
                Gaugeb[i].Name = "Gaugeb" + i.ToString();
                Gaugeb[i].Size = new Size(149,39);
                Gaugeb[i].TabIndex=6+i;
                Gaugeb[i].BackColor = Const.BUTTONCOLOR;
                Gaugeb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                Controls.Add(Gaugeb[i]);
                Gaugeb[i].Click += new EventHandler(gaugebClick);
                // Entries are divided by 100 and shown in millimetres, so an entry of 150 is
                // labelled "1.5 mm".
                Gaugeb[i].Text = (AutoTestData.gaugetab[i]/100f).ToString("0.0")+" mm";
                if(AutoTestData.gaugetab[i]==GaugeV)
                {
                    gaugebnum = i;
                }
                // Entries 0 to 5 form the left column and 6 to 11 the right, 42 pixels apart from
                // y=55; entry 7 lands at (450, 97).
                if(i<6)
                {
                    Gaugeb[i].Location = new Point(129,55 + i * 42);
                }
                else
                {
                    Gaugeb[i].Location = new Point(450,55 + (i-6)*42);
                }
                i +=1;
                if(i==12)
                {
                    break;
                }
            }
            maxgauge = i;
            // Every built button starts in the normal colour before the current choice is tinted
            // at the end of the constructor.
            gbclear();
            gaugeenter = new Button();
            gaugeenter.Name = "gaugeenter";
            gaugeenter.Size = new Size(97,39);
            gaugeenter.TabIndex=6+i;
            gaugeenter.Font = new Font("Tahoma", 14, FontStyle.Regular);
            Controls.Add(gaugeenter);
            gaugeenter.Text = txt.GetText(txt.ENTERSTR);
            gaugeenter.Location = new Point(671,225);
            gaugeenter.Click += new EventHandler(enter_Click);
            // Marks the preselected entry: with GaugeV equal to gaugetab[3], button 3 starts light
            // green.
            Gaugeb[gaugebnum].BackColor = Const.LGREENBUTTONCOLOR;
        }
        protected override void esc_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        private void enter_Click(object sender, EventArgs e)
        {
            // The value is taken from the table by index rather than parsed from the button text,
            // so it keeps the full stored number and not the one-decimal label.
            gaugevalue = AutoTestData.gaugetab[gaugebnum];
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        private void gaugebClick(object sender, EventArgs e)
        {
            // The clicked button is matched by reference against each slot in turn, and the
            // matching index becomes the selection.
            if(sender.Equals(Gaugeb[0]))
                gaugebnum = 0;
            else if(sender.Equals(Gaugeb[1]))
                gaugebnum = 1;
            else if(sender.Equals(Gaugeb[2]))
                gaugebnum = 2;
            else if(sender.Equals(Gaugeb[3]))
                gaugebnum = 3;
            else if(sender.Equals(Gaugeb[4]))
                gaugebnum = 4;
            else if(sender.Equals(Gaugeb[5]))
                gaugebnum = 5;
            else if(sender.Equals(Gaugeb[6]))
                gaugebnum = 6;
            else if(sender.Equals(Gaugeb[7]))
                gaugebnum = 7;
            else if(sender.Equals(Gaugeb[8]))
                gaugebnum = 8;
            else if(sender.Equals(Gaugeb[9]))
                gaugebnum = 9;
            else if(sender.Equals(Gaugeb[10]))
                gaugebnum = 10;
            else if(sender.Equals(Gaugeb[11]))
                gaugebnum = 11;
            else
                gaugebnum = 12;
            // All built buttons are reset first, so the previous choice loses its tint before the
            // new one is coloured.
            gbclear();
            Gaugeb[gaugebnum].BackColor = Const.LGREENBUTTONCOLOR;
        }

        private void gbclear()
        {
            for(byte a=0; a!=maxgauge; a++)
            {
                Gaugeb[a].BackColor = Const.BUTTONCOLOR;
            }
        }
    }
    /// <summary>
    /// Setup screen; exist is the working record that every handler reads and writes, and it is
    /// what gets handed to the measuring screen.
    /// </summary>
    class TIExistingStart:TI
	{
		public CommonForm.All_In_Onestruct exist;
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

        public TIExistingStart()
		{
			Name="TIExistingStart";
			fb1.Enabled=false;
			fb2.Enabled=false;
			fb3.Enabled=false;
			fb4.Enabled=false;
			// fb5 is enabled here, but Clear below disables it again, so no function button is
			// usable until a mode is picked.
			fb5.Enabled=true;
			fb6.Enabled=false;
			prnscrButton.Visible=true;
			startstopButton.Visible=true;
			escButton.Visible=true;
			fb2.Text =txt.GetText(txt.POLARITYSTR);
			fb3.Text =txt.GetText(txt.SYSTEMSTR);
			fb5.Text =txt.GetText(txt.ELC30STR);
			fb2.Click += new EventHandler(fb2_Click);
			fb3.Click += new EventHandler(fb3_Click);
			fb5.Click += new EventHandler(fb5_Click);
			exist.polar = 0;
			exist.system = 0;
			exist.speed = 0;
			exist.termin = 0;
			exist.mode = 0;
			// Four mode buttons in a row, 158 pixels apart; their handlers set mode 1 to 4 from
			// left to right, matching the labels and selection frames placed beneath at the same
			// spacing.
			CreateBmButton (40, 80,  var.bmbimglist.Images[30], new EventHandler (bmbutton1_Click));
			CreateBmButton (198, 80,  var.bmbimglist.Images[22], new EventHandler (bmbutton0_Click));
			CreateBmButton (356, 80,  var.bmbimglist.Images[45], new EventHandler (bmbutton2_Click));
			CreateBmButton (514, 80,  var.bmbimglist.Images[75], new EventHandler (bmbutton3_Click));
			CreateLabel ("l2", 14, txt.RESISTANCESTR, 1, 89, 145);
			CreateLabel ("l1", 14, txt.INSULATION_STR, 1, 247, 145);
			CreateLabel ("l4", 14, txt.NEXTSTR, 1, 405, 145);
			CreateLabel ("l5", 14, txt.AUTOMATICSTR, 1, 563, 145);
			system = CreateLabel ("l6", 14, txt.EMPTY_BUTTON_2STR, 1, 339, 412);
			speed = CreateLabel ("l6", 14, txt.EMPTY_BUTTON_2STR, 1, 471, 412);
			termin = CreateLabel ("l7", 14, txt.EMPTY_BUTTON_2STR, 1, 337, 340);
			info = CreateLabel ("l8", 14, txt.SELECTSTR, 1, 337, 368);
			polb = CreateLabel ("l8", 18, txt.EMPTY_BUTTON_2STR, 1, 324, 227);
			pola = CreateLabel ("l8", 18, txt.EMPTY_BUTTON_2STR, 1, 324, 275);
			// One selection frame over each mode button; Setup shows the one for the active mode.
			res = CreatePicFromFile ("p2", "bridge\\ti_selected.bmp", 81, 65);
			iso = CreatePicFromFile ("p1", "bridge\\ti_selected.bmp", 239, 65);
			next = CreatePicFromFile ("p3", "bridge\\ti_selected.bmp", 398, 65);
			auto = CreatePicFromFile ("p4", "bridge\\ti_selected.bmp", 555, 65);
			// Three far-end pictures share one spot and two block pictures share another;
			// SetTermin hides all five and then shows at most one of each group.
			aclose = CreatePicFromFile ("p5", "bridge\\ti_block_zárva.bmp", 454, 184);
			aopen = CreatePicFromFile ("p5", "bridge\\ti_block_nyitva.bmp", 454, 184);
			mclose = CreatePicFromFile ("p5", "bridge\\ti_block_short.bmp", 454, 184);
			block1 = CreatePicFromFile ("p5", "bridge\\ti_block.bmp", 112, 184);
			block2 = CreatePicFromFile ("p5", "bridge\\ti_block_2.bmp", 112, 184);
			// With mode still 0, this leaves every picture hidden and the termin label unset.
			Clear ();
			SetTermin ();
			speed.Text = SetSpeed (exist.system);
			SetLabelSize (speed);
			system.Text = SetSystem(exist.system);
			SetLabelSize (system);
		}
		/// <summary>
		/// Shows which side is positive: polar 0 puts a white minus on pola and a red plus on polb,
		/// and polar 1 swaps them; any other value changes nothing.
		/// </summary>
		void SetPolar()
		{
			switch (exist.polar)
			{
				case 0:
					pola.Text=txt.GetText (txt.MINUSCHARSTR);
					SetLabelSize (pola);
					pola.ForeColor=Const.WHITETXTCOLOR;
					polb.Text = txt.GetText (txt.PLUSCHARSTR);
					SetLabelSize (polb);
					polb.ForeColor =Const.REDTXTCOLOR;
					break;
				case 1:
					polb.Text = txt.GetText (txt.MINUSCHARSTR);
					SetLabelSize (polb);
					polb.ForeColor =Const.WHITETXTCOLOR;
					pola.Text=txt.GetText (txt.PLUSCHARSTR);
					SetLabelSize (pola);
					pola.ForeColor =Const.REDTXTCOLOR;
					break;
			}
		}
		/// <summary>
		/// Resets the display and drops the chosen system to 0, so a mode change always needs a new
		/// system choice; polar and termin keep their values across the change.
		/// </summary>
		void Clear()
		{
			iso.Visible=false;
			res.Visible=false;
			next.Visible=false;
			auto.Visible=false;
			pola.Text=txt.GetText (txt.EMPTY_BUTTON_2STR);
			SetLabelSize (pola);
			pola.ForeColor=Const.WHITETXTCOLOR;
			polb.Text = txt.GetText (txt.EMPTY_BUTTON_2STR);
			SetLabelSize (polb);
			polb.ForeColor = Const.WHITETXTCOLOR;
			aclose.Visible=false;
			mclose.Visible=false;
			aopen.Visible=false;
			block1.Visible=false;
			block2.Visible=false;
			fb3.Enabled=false;
			fb4.Enabled=false;
			fb5.Enabled=false;
			exist.system = 0;
			system.Text= txt.GetText (txt.EMPTY_BUTTON_2STR);
			SetLabelSize (system);
			speed.Text = txt.GetText (txt.EMPTY_BUTTON_2STR);
			SetLabelSize (speed);
		}
		/// <summary>
		/// Applies the mode just set by a mode button on top of a cleared screen: shows its frame,
		/// enables the buttons that mode uses, then prompts for start/stop and redraws the termin
		/// pictures.
		/// </summary>
		void Setup()
		{
			switch (exist.mode)
			{
				case 1:
					res.Visible=true;
					fb5.Enabled=true;
					break;
				case 2:
					// These texts are overwritten right away by SetPolar, which applies the stored
					// polarity.
					pola.Text=txt.GetText (txt.MINUSCHARSTR);
					SetLabelSize (pola);
					pola.ForeColor=Const.WHITETXTCOLOR;
					polb.Text = txt.GetText (txt.PLUSCHARSTR);
					SetLabelSize (polb);
					polb.ForeColor =Const.REDTXTCOLOR;
					SetPolar ();
					iso.Visible=true;
					fb2.Enabled=true;
					fb5.Enabled=true;
					break;
				case 3:
					next.Visible=true;
					// Modes 3 and 4 need a system, so fb3 is enabled and the system label shows
					// INDEFINITOSTR until fb3_Click fills it.
					fb3.Enabled=true;
					fb5.Enabled=true;
					system.Text = txt.GetText (txt.INDEFINITOSTR);
					SetLabelSize (system);
					break;
				case 4:
					pola.Text=txt.GetText (txt.MINUSCHARSTR);
					SetLabelSize (pola);
					pola.ForeColor=Const.WHITETXTCOLOR;
					polb.Text = txt.GetText (txt.PLUSCHARSTR);
					SetLabelSize (polb);
					polb.ForeColor =Const.REDTXTCOLOR;
					SetPolar ();
					auto.Visible=true;
					fb2.Enabled=true;
					fb3.Enabled=true;
					// Mode 4 keeps termin from being toggled, since SetTermin draws the same
					// pictures for mode 4 whatever termin holds.
					fb5.Enabled=false;
					system.Text = txt.GetText (txt.INDEFINITOSTR);
					SetLabelSize (system);
					break;
			}
			info.Text = txt.GetText (txt.START_WITHSTSPSTR);
			SetLabelSize (info);
			SetTermin ();
		}
		/// <summary>
		/// Picks pictures and termin text from the pair (termin, mode): termin 1 with mode 1 shows
		/// block1, mclose and JOIN_ABGSTR, while mode 4 always shows block2 and aopen.
		/// </summary>
		void SetTermin()
		{
			aclose.Visible=false;
			mclose.Visible=false;
			aopen.Visible=false;
			block1.Visible=false;
			block2.Visible=false;
			if(exist.termin==0)
			{
				// At mode 0 the termin label is not written, so it keeps whatever text it had
				// before.
				if (exist.mode>0)
				{
					termin.Text=txt.GetText (txt.JOIN_SLAVESTR);
					SetLabelSize (termin);
				}
				if(exist.mode==1)
				{
					block1.Visible=true;
					aclose.Visible=true;
				}
				if(exist.mode==2)
				{
					block1.Visible=true;
					aopen.Visible=true;
				}
				if(exist.mode==3)
				{
					block2.Visible=true;
					aopen.Visible=true;
				}
			}
			if(exist.termin==1)
			{
				if(exist.mode==1)
				{
					termin.Text=txt.GetText (txt.JOIN_ABGSTR);
					SetLabelSize (termin);
					block1.Visible=true;
					mclose.Visible=true;
				}
				if(exist.mode==2)
				{
					termin.Text=txt.GetText (txt.OPENFARENDSTR);
					SetLabelSize (termin);
					block1.Visible=true;
				}
				if(exist.mode==3)
				{
					termin.Text=txt.GetText (txt.OPENFARENDSTR);
					SetLabelSize (termin);
					block2.Visible=true;
				}
			}
			if(exist.mode==4)
			{
				termin.Text=txt.GetText (txt.JOIN_SLAVESTR);
				SetLabelSize (termin);
				block2.Visible=true;
				aopen.Visible=true;
			}
		}
		/// <summary>
		/// Flips polarity between 0 and 1 and redraws the signs.
		/// </summary>
		private void fb2_Click(object sender, EventArgs e)
		{
			switch (exist.polar)
			{
				case 0:
					exist.polar = 1;
					break;
				case 1:
					exist.polar = 0;
					break;
			}
			SetPolar ();
		}
		/// <summary>
		/// Opens the system menu modally, takes its system field once it closes, however it was
		/// closed, and refreshes the speed and system labels from it.
		/// </summary>
		private void fb3_Click(object sender, EventArgs e)
		{
			TINextMenu Next = new TINextMenu();
			Next.ShowDialog ();
			exist.system = Next.system;
			Next = null;
			speed.Text = SetSpeed (exist.system);
			SetLabelSize (speed);
			system.Text = SetSystem(exist.system);
			SetLabelSize (system);
		}
		/// <summary>
		/// Flips termin between 0 and 1 and redraws the termin pictures.
		/// </summary>
		private void fb5_Click(object sender, EventArgs e)
		{
			switch (exist.termin)
			{
				case 0:
					exist.termin = 1;
					break;
				case 1:
					exist.termin = 0;
					break;
			}
			SetTermin ();
		}
		private void fb6_Click(object sender, EventArgs e)
		{
		}
		private void bmbutton1_Click(object sender, EventArgs e)
		{
			Clear ();
			exist.mode = 1;
			Setup ();
		}
		private void bmbutton0_Click(object sender, EventArgs e)
		{
			Clear ();
			exist.mode = 2;
			Setup ();
		}
		private void bmbutton2_Click(object sender, EventArgs e)
		{
			Clear ();
			exist.mode = 3;
			Setup ();
		}
		private void bmbutton3_Click(object sender, EventArgs e)
		{
			Clear ();
			exist.mode = 4;
			Setup ();
		}
		/// <summary>
		/// Mode 0 only shows a no-function hint. Modes 1 and 2 open the measuring screen at once.
		/// Modes 3 and 4 open it only when a system above 0 has been chosen; otherwise they put
		/// QUESTIONSTR in the system label.
		/// </summary>
		protected override void startstop_Click(object sender, EventArgs e)
		{
			if(exist.mode == 0)
			{
				info.Text = txt.GetText (txt.NOFUNCTIONSTR);
			}
			SetLabelSize (info);
			if (exist.mode == 1 || exist.mode == 2)
			{
				// The measuring screen is shown modally, so this handler waits until it closes.
				TIExistingMeas MeasMenue = new TIExistingMeas(exist);
				MeasMenue.ShowDialog();
				MeasMenue = null;
			}
			if(exist.mode == 3)
			{
				if(exist.system>0)
				{
					TIExistingMeas MeasMenue = new TIExistingMeas(exist);
					MeasMenue.ShowDialog();
					MeasMenue = null;

				}
				else
				{
					system.Text = txt.GetText (txt.QUESTIONSTR);
					SetLabelSize (system);
				}
			}
			if(exist.mode == 4)
			{
				if(exist.system>0)
				{
					TIExistingMeas MeasMenue = new TIExistingMeas(exist);
					MeasMenue.ShowDialog();
					MeasMenue = null;
				}
				if(exist.system==0)
				{
					system.Text = txt.GetText (txt.QUESTIONSTR);
				}
				SetLabelSize (system);
			}
		}
	}
	/// <summary>
	/// Measuring screen built from the record handed in by TIExistingStart; measuring is started
	/// from its constructor.
	/// </summary>
	class TIExistingMeas:TI
	{
		private Label temp;
		/// <summary>
		/// Static, so any code reading emeas sees the record passed to the most recently built
		/// instance.
		/// </summary>
		public static CommonForm.All_In_Onestruct emeas;
		public TIExistingMeas(CommonForm.All_In_Onestruct existin)
		{
			emeas = existin;
			this.Name="TIExistingMeas ";
			prnscrButton.Visible=true;
			escButton.Visible=true;
			startstopButton.Visible=false;
			ArrowLeftButton.Enabled=true;
			ArrowLeftButton.Visible=false;
			ArrowLeftButton.Location = new Point(663, 389);		
			ArrowRightButton.Enabled=true;
			ArrowRightButton.Visible=false;
			ArrowRightButton.Location = new Point(745, 389);
			fb1.Enabled=false;
			fb6.Enabled=true;
			fb6.Text = txt.GetText (txt.PARAMETERSTR);
			fb6.Click  += new EventHandler(fb6_Click);
			// Fixed limits written into limit before measuring starts; TIExistingParam shows them
			// with the unit texts DBSTR for the minnext values, MOHMSTR for miniso, OHMSTR for
			// maxres and maxrdif1, and PERCENTSTR for maxrdif2.
			limit.miniso = 100;
			limit.maxres = 1400;
			limit.maxrdif1 = 5;
			limit.maxrdif2 = 10;
			limit.minnext1 = 65;
			limit.minnext2 = 60;
			limit.minnext3 = 55;
			limit.minnext4 = 45;
			// qualif and temp are reset in emeas before any measuring is set up.
			emeas.qualif = 1;
            emeas.temp = 0;
            temp = CreateLabel("l1", 14, txt.EMPTY_BUTTON_2STR, 0, 600, 57);
			cursor0 = CreateLabel ("l2", 14, txt.EMPTY_BUTTON_2STR, 2, 450, 405);
			// The stored record's termin, mode, polar, length and system are passed on before
			// MeasStarter is called.
			getmeaspar (emeas.termin, emeas.mode, emeas.polar, emeas.length, emeas.system);
			// Mode 4 calls MeasStarter with 1 and 3; the other modes pass their own number twice,
			// so mode 2 gives (2, 2).
			if (emeas.mode == 4)
			{
				MeasStarter (1, 3);
			}
			else
			{
				MeasStarter (emeas.mode, emeas.mode);
			}
		}
		/// <summary>
		/// Builds a new cursor label with CURSORSTR at the spot of the blank one from the
		/// constructor and points cursor0 at it.
		/// </summary>
		protected void xNextMeas()
		{
            cursor0 = CreateLabel("l2", 14, txt.CURSORSTR, 2, 450, 405);
        }
		private void fb2_Click(object sender, EventArgs e)
		{
		}
		private void fb3_Click(object sender, EventArgs e)
		{
		}
		private void fb4_Click(object sender, EventArgs e)
		{
		}
		private void fb5_Click(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Opens the parameter screen modally; this screen carries on once it closes.
		/// </summary>
		private void fb6_Click(object sender, EventArgs e)
		{
			TIExistingParam Param = new TIExistingParam();
			Param.ShowDialog();
			Param=null;
		}
	}
	/// <summary>
	/// Read-only view of the limits, laid out in three groups, each marked by a red vertical line.
	/// </summary>
	class TIExistingParam:TI
	{
		public TIExistingParam()
		{
			this.Name="TIExistingParam";
			HeadMenu.Text=txt.GetText (txt.PARAMETERSTR);
			prnscrButton.Visible=true;
			startstopButton.Visible=false;
			escButton.Visible=true;
			helpButton.Visible=false;
			// Writes the same eight values as TIExistingMeas before building the texts, so the
			// screen always shows these numbers.
			limit.minnext1 = 65;
			limit.minnext2 = 60;
			limit.minnext3 = 55;
			limit.minnext4 = 45;
			limit.miniso = 100;
			limit.maxres = 1400;
			limit.maxrdif1 = 5;
			limit.maxrdif2 = 10;
			CreateLabel ("l1", 14, txt.NEXTSTR, 2, 256, 154);
			// Each line reads as name = value unit, for example the MINNEXT1STR text, then " = 65
			// ", then the DBSTR text.
			string s1 = txt.GetText (txt.MINNEXT1STR) + " = " + TI.limit.minnext1.ToString () + " " + txt.GetText (txt.DBSTR);
			string s2 = txt.GetText (txt.MINNEXT2STR) + " = " + TI.limit.minnext2.ToString () + " " + txt.GetText (txt.DBSTR);
			string s3 = txt.GetText (txt.MINNEXT3STR) + " = " + TI.limit.minnext3.ToString () + " " + txt.GetText (txt.DBSTR);
			string s4 = txt.GetText (txt.MINNEXT4STR) + " = " + TI.limit.minnext4.ToString () + " " + txt.GetText (txt.DBSTR);
			CreateLabel1 ("l2", 14, s1, 0, 289, 121);
			CreateLabel1 ("l3", 14, s2, 0, 289, 144);
			CreateLabel1 ("l3", 14, s3, 0, 289, 167);
			CreateLabel1 ("l1", 14, s4, 0, 289, 190);
			CreateLabel ("l3", 14, txt.INSULATION_STR, 2, 256, 236);
			string s5 = txt.GetText (txt.MIN_RES2STR) + " = "+ TI.limit.miniso.ToString () + " " + txt.GetText (txt.MOHMSTR);
			CreateLabel1 ("l2", 14, s5, 0, 289, 236);
			CreateLabel ("l3", 14, txt.RESDIFFERENCESTR, 2, 256, 305);
			string s6 = txt.GetText (txt.MAXRLSTR) + " = " + TI.limit.maxres.ToString () + " " + txt.GetText (txt.OHMSTR);
			string s7 = txt.GetText (txt.MAXDELTAR1STR) + " = " + TI.limit.maxrdif1.ToString () + " " + txt.GetText (txt.OHMSTR);
			string s8 = txt.GetText (txt.MAXDELTAR2STR) + " = " + TI.limit.maxrdif2.ToString () + " " + txt.GetText (txt.PERCENTSTR);
			CreateLabel1 ("l2", 14, s6, 0, 289, 282);
			CreateLabel1 ("l2", 14, s7, 0, 289, 305);
			CreateLabel1 ("l3", 14, s8, 0, 289, 328);
			// Red lines at x=273 beside each group: 84 pixels next to the four minnext limits, 20
			// beside the insulation limit and 63 beside the three resistance limits.
			CreateVRedLine (273, 126, 84);
			CreateVRedLine (273, 240, 20);
			CreateVRedLine (273, 288, 63);
		}
		/// <summary>
		/// Releases timer1 before closing the screen with Cancel.
		/// </summary>
		protected override void esc_Click(object sender, EventArgs e)
		{
			timer1.Dispose ();
			DialogResult=DialogResult.Cancel;
		}
	}
}
