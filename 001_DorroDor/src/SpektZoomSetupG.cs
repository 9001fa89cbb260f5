/*
 * Two dialogs built on LevelMeasForm share static and global state rather than returning values.
 * SpektZoomSetupG shows a grid of step buttons and enables only the ones listed for the current
 * SzVar.g_range. It highlights the button whose step equals the static LevelMeasForm.sstep, and a
 * click writes the chosen step back into sstep and closes the dialog. JFErr either runs a live
 * measurement or shows a stored one: StartMeas sends a LevelCmd with a new sequence number,
 * RespondToMessage drains replies and keeps only the matching one, and ViewResult copies four
 * values into resultarray and the labels. In one stored-file mode MakeDoc also fills var.document
 * from resultarray and then closes the form.
 */
namespace DorroDor
{
   using System;
   using System.Windows.Forms;

   /// <summary>
   /// Dialog for picking the step stored in the static LevelMeasForm.sstep; it has no start/stop,
   /// print-screen or help actions.
   /// </summary>
   internal class SpektZoomSetupG : LevelMeasForm
   {
      /// <summary>
      /// Buttons f5 through f18 stand for the steps 500, 1000, 2000, 5000, 10000, 15000, 20000,
      /// 30000, 40000, 50000, 60000, 100000, 250000 and 500000, in that order; both the constructor
      /// switch and f_Click use this same mapping.
      /// </summary>
      private Button f5;
      private Button f6;
      private Button f7;
      private Button f8;
      private Button f9;
      private Button f10;
      private Button f11;
      private Button f12;
      private Button f13;
      private Button f14;
      private Button f15;
      private Button f16;
      private Button f17;
      private Button f18;

      /// <summary>
      /// Builds the buttons, applies the g_range rule to their Enabled state, then marks the
      /// current step; the marking only reads sstep and never changes it.
      /// </summary>
      public SpektZoomSetupG()
      {
         base.Name = "ZoomG";
         this.HeadMenu.Text = txt.GetText(txt.ZOOMSTR);
         this.startstopButton.Visible = false;
         this.prnscrButton.Enabled = false;
         this.helpButton.Enabled = false;
         // Three columns at x 0x3e, 0x100 and 450 hold f5–f9, f10–f16 and f17–f18. Rows start at y
         // 0x38 (56) and step by 42 (98, 140, 182 and so on), so 40-pixel-high buttons leave a
         // 2-pixel gap; a new button must follow the same step to line up.
         this.f5 = base.CreateTxtButton("f5", txt.FR05KHZSTR, 0x3e, 0x38, 150, 40, new EventHandler(this.f_Click));
         this.f6 = base.CreateTxtButton("f6", txt.FR1KHZSTR, 0x3e, 0x62, 150, 40, new EventHandler(this.f_Click));
         this.f7 = base.CreateTxtButton("f7", txt.FR2KHZSTR, 0x3e, 140, 150, 40, new EventHandler(this.f_Click));
         this.f8 = base.CreateTxtButton("f8", txt.FR5KHZSTR, 0x3e, 0xb6, 150, 40, new EventHandler(this.f_Click));
         this.f9 = base.CreateTxtButton("f9", txt.FR10KHZSTR, 0x3e, 0xe0, 150, 40, new EventHandler(this.f_Click));
         this.f10 = base.CreateTxtButton("f10", txt.FR15KHZSTR, 0x100, 0x38, 150, 40, new EventHandler(this.f_Click));
         this.f11 = base.CreateTxtButton("f11", txt.FR20KHZSTR, 0x100, 0x62, 150, 40, new EventHandler(this.f_Click));
         this.f12 = base.CreateTxtButton("f12", txt.FR30KHZSTR, 0x100, 140, 150, 40, new EventHandler(this.f_Click));
         this.f13 = base.CreateTxtButton("f13", txt.FR40KHZSTR, 0x100, 0xb6, 150, 40, new EventHandler(this.f_Click));
         this.f14 = base.CreateTxtButton("f14", txt.FR50KHZSTR, 0x100, 0xe0, 150, 40, new EventHandler(this.f_Click));
         this.f15 = base.CreateTxtButton("f15", txt.FR60KHZSTR, 0x100, 0x10a, 150, 40, new EventHandler(this.f_Click));
         this.f16 = base.CreateTxtButton("f16", txt.FR100KHZSTR, 0x100, 0x134, 150, 40, new EventHandler(this.f_Click));
         this.f17 = base.CreateTxtButton("f17", txt.FR250KHZSTR, 450, 0x38, 150, 40, new EventHandler(this.f_Click));
         this.f18 = base.CreateTxtButton("f18", txt.FR500KHZSTR, 450, 0x62, 150, 40, new EventHandler(this.f_Click));
         // Each listed g_range value sets every button explicitly; any other value leaves Enabled
         // as CreateTxtButton set it. For 1500000 only f5–f8 are enabled, and for 0x2dc6c0
         // (3000000) it is f5–f9.
         int g_range = SzVar.g_range;
         switch (g_range)
         {
            case 1500000:
               this.f5.Enabled = true;
               this.f6.Enabled = true;
               this.f7.Enabled = true;
               this.f8.Enabled = true;
               this.f9.Enabled = false;
               this.f10.Enabled = false;
               this.f11.Enabled = false;
               this.f12.Enabled = false;
               this.f13.Enabled = false;
               this.f14.Enabled = false;
               this.f15.Enabled = false;
               this.f16.Enabled = false;
               this.f17.Enabled = false;
               this.f18.Enabled = false;
               break;

            case 0x2dc6c0:
               this.f5.Enabled = true;
               this.f6.Enabled = true;
               this.f7.Enabled = true;
               this.f8.Enabled = true;
               this.f9.Enabled = true;
               this.f10.Enabled = false;
               this.f11.Enabled = false;
               this.f12.Enabled = false;
               this.f13.Enabled = false;
               this.f14.Enabled = false;
               this.f15.Enabled = false;
               this.f16.Enabled = false;
               this.f17.Enabled = false;
               this.f18.Enabled = false;
               break;

            // 0x895440 is 9000000; here f10 and f12 are enabled while f11 stays off, so the
            // enabled set is not simply a prefix of the list.
            case 0x895440:
               this.f5.Enabled = true;
               this.f6.Enabled = true;
               this.f7.Enabled = true;
               this.f8.Enabled = true;
               this.f9.Enabled = true;
               this.f10.Enabled = true;
               this.f11.Enabled = false;
               this.f12.Enabled = true;
               this.f13.Enabled = false;
               this.f14.Enabled = false;
               this.f15.Enabled = false;
               this.f16.Enabled = false;
               this.f17.Enabled = false;
               this.f18.Enabled = false;
               break;

            // 0xb71b00 is 12000000; its set is f5–f9 plus f11 and f13.
            case 0xb71b00:
               this.f5.Enabled = true;
               this.f6.Enabled = true;
               this.f7.Enabled = true;
               this.f8.Enabled = true;
               this.f9.Enabled = true;
               this.f10.Enabled = false;
               this.f11.Enabled = true;
               this.f12.Enabled = false;
               this.f13.Enabled = true;
               this.f14.Enabled = false;
               this.f15.Enabled = false;
               this.f16.Enabled = false;
               this.f17.Enabled = false;
               this.f18.Enabled = false;
               break;

            // 0x112a880 is 18000000 and 0x1c9c380 below is 30000000; both keep f5–f9 and f11 and
            // add other wider steps.
            case 0x112a880:
               this.f5.Enabled = true;
               this.f6.Enabled = true;
               this.f7.Enabled = true;
               this.f8.Enabled = true;
               this.f9.Enabled = true;
               this.f10.Enabled = false;
               this.f11.Enabled = true;
               this.f12.Enabled = false;
               this.f13.Enabled = false;
               this.f14.Enabled = false;
               this.f15.Enabled = true;
               this.f16.Enabled = false;
               this.f17.Enabled = false;
               this.f18.Enabled = false;
               break;

            case 0x1c9c380:
               this.f5.Enabled = true;
               this.f6.Enabled = true;
               this.f7.Enabled = true;
               this.f8.Enabled = true;
               this.f9.Enabled = true;
               this.f10.Enabled = false;
               this.f11.Enabled = true;
               this.f12.Enabled = false;
               this.f13.Enabled = false;
               this.f14.Enabled = true;
               this.f15.Enabled = false;
               this.f16.Enabled = true;
               this.f17.Enabled = false;
               this.f18.Enabled = false;
               break;

            case 35000000:
               this.f5.Enabled = true;
               this.f6.Enabled = true;
               this.f7.Enabled = true;
               this.f8.Enabled = true;
               this.f9.Enabled = true;
               this.f10.Enabled = false;
               this.f11.Enabled = true;
               this.f12.Enabled = false;
               this.f13.Enabled = false;
               this.f14.Enabled = true;
               this.f15.Enabled = false;
               this.f16.Enabled = true;
               this.f17.Enabled = false;
               this.f18.Enabled = false;
               break;

            // From 106000000 up, f5 (the 500 step) is disabled, and f17 and then f18 become
            // available.
            case 106000000:
               this.f5.Enabled = false;
               this.f6.Enabled = true;
               this.f7.Enabled = true;
               this.f8.Enabled = true;
               this.f9.Enabled = true;
               this.f10.Enabled = false;
               this.f11.Enabled = true;
               this.f12.Enabled = false;
               this.f13.Enabled = false;
               this.f14.Enabled = true;
               this.f15.Enabled = false;
               this.f16.Enabled = true;
               this.f17.Enabled = true;
               this.f18.Enabled = false;
               break;

            case 212000000:
               this.f5.Enabled = false;
               this.f6.Enabled = true;
               this.f7.Enabled = true;
               this.f8.Enabled = true;
               this.f9.Enabled = true;
               this.f10.Enabled = false;
               this.f11.Enabled = true;
               this.f12.Enabled = false;
               this.f13.Enabled = false;
               this.f14.Enabled = true;
               this.f15.Enabled = false;
               this.f16.Enabled = true;
               this.f17.Enabled = true;
               this.f18.Enabled = true;
               break;
         }

         // Highlights the button whose step equals the current sstep; if sstep matches none of the
         // fourteen values, no button is highlighted.
         switch (LevelMeasForm.sstep)
         {
            case 500:
               this.f5.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 1000:
               this.f6.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0x7d0:
               this.f7.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0x1388:
               this.f8.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0x2710:
               this.f9.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0x3a98:
               this.f10.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0x4e20:
               this.f11.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0x7530:
               this.f12.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0x9c40:
               this.f13.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0xc350:
               this.f14.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0xea60:
               this.f15.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0x186a0:
               this.f16.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0x3d090:
               this.f17.BackColor = Const.LGREENBUTTONCOLOR;
               break;

            case 0x7a120:
               this.f18.BackColor = Const.LGREENBUTTONCOLOR;
               break;
         }
      }

      /// <summary>
      /// Shared handler for every step button: it identifies the button by reference through
      /// sender, stores its step and closes the dialog.
      /// </summary>
      private void f_Click(object sender, EventArgs e)
      {
         // Returns f5 through f16 to the normal color before the sender is marked; f17 and f18 are
         // not part of this reset.
         this.f5.BackColor = Const.BUTTONCOLOR;
         this.f6.BackColor = Const.BUTTONCOLOR;
         this.f7.BackColor = Const.BUTTONCOLOR;
         this.f8.BackColor = Const.BUTTONCOLOR;
         this.f9.BackColor = Const.BUTTONCOLOR;
         this.f10.BackColor = Const.BUTTONCOLOR;
         this.f11.BackColor = Const.BUTTONCOLOR;
         this.f12.BackColor = Const.BUTTONCOLOR;
         this.f13.BackColor = Const.BUTTONCOLOR;
         this.f14.BackColor = Const.BUTTONCOLOR;
         this.f15.BackColor = Const.BUTTONCOLOR;
         this.f16.BackColor = Const.BUTTONCOLOR;
         // The branches are independent ifs, but sender equals one button at most, so only one of
         // them runs.
         if (sender == this.f5)
         {
            this.f5.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 500;
         }
         if (sender == this.f6)
         {
            this.f6.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x3e8;
         }
         if (sender == this.f7)
         {
            this.f7.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x7d0;
         }
         if (sender == this.f8)
         {
            this.f8.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x1388;
         }
         if (sender == this.f9)
         {
            this.f9.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x2710;
         }
         if (sender == this.f10)
         {
            this.f10.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x3a98;
         }
         if (sender == this.f11)
         {
            this.f11.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x4e20;
         }
         if (sender == this.f12)
         {
            this.f12.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x7530;
         }
         if (sender == this.f13)
         {
            this.f13.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x9c40;
         }
         if (sender == this.f14)
         {
            this.f14.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0xc350;
         }
         if (sender == this.f15)
         {
            this.f15.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0xea60;
         }
         if (sender == this.f16)
         {
            this.f16.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x186a0;
         }
         if (sender == this.f17)
         {
            this.f16.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x3d090;
         }
         if (sender == this.f18)
         {
            this.f16.BackColor = Const.LGREENBUTTONCOLOR;
            LevelMeasForm.sstep = 0x7a120;
         }
         // timer1 is disposed before the dialog result is set, so the form stops ticking as it
         // closes; setting DialogResult on a modally shown form ends ShowDialog.
         base.timer1.Dispose();
         base.DialogResult = DialogResult.Cancel;
      }

      /// <summary>
      /// Escape closes the same way as a step click but leaves sstep unchanged, so the earlier step
      /// remains in effect.
      /// </summary>
      protected override void esc_Click(object sender, EventArgs e)
      {
         base.timer1.Dispose();
         base.DialogResult = DialogResult.Cancel;
      }
   }

    /// <summary>
    /// Form for a single measurement of four values; resultarray holds them for display, document
    /// output and saving, and MRD selects live (0), view stored (1) or view stored and build a
    /// document (2).
    /// </summary>
    internal class JFErr : LevelMeasForm
    {
        // Fields
        private Label DL1A;
        private Label DL1B;
        private Label DL2A;
        private Label DL2B;
        private Label DL3A;
        private Label DL3B;
        private Label DL4A;
        private Label DL4B;
        private Label HL1A;
        private Label HL1B;
        private Label HL2A;
        private Label HL2B;
        private Label measstat;
        /// <summary>
        /// Latest reply decoded by RespondToMessage; ViewResult reads its data array only in live
        /// mode.
        /// </summary>
        protected LevelRes LRes = new LevelRes();

        // Methods
        public JFErr()
        {
            // MRD starts at 0 and rises only when loadResBin succeeds, so a failed load falls back
            // to live mode with the start button shown.
            base.Name = "JitterFrequencyError";
            // measid is set globally before anything else; its value identifies this measurement
            // and is not interpreted here.
            var.measid = 0x9f;
            this.ValidRes = false;
            this.ResultNotSaved = true;
            this.MRD = 0;
            // dir_type 1 and any unlisted value give live mode; 0 and 2 both load dir_filename +
            // ".res" and differ only in the MRD value they set on success.
            switch (var.dir_type)
            {
                case 1:
                    this.MRD = 0;
                    break;

                case 0:
                    if (this.loadResBin(var.dir_filename + ".res"))
                    {
                        this.MRD = 1;
                    }
                    break;

                case 2:
                    if (this.loadResBin(var.dir_filename + ".res"))
                    {
                        this.MRD = 2;
                    }
                    break;
            }
            // In a stored mode the measurement cannot be restarted or saved, so both buttons are
            // hidden; in live mode save stays disabled until a valid reply arrives.
            if (this.MRD == 0)
            {
                this.saveButton.Enabled = false;
                this.saveButton.Visible = true;
                this.startstopButton.Enabled = true;
                this.startstopButton.Visible = true;
            }
            else
            {
                this.saveButton.Enabled = false;
                this.saveButton.Visible = false;
                this.startstopButton.Enabled = false;
                this.startstopButton.Visible = false;
            }
            this.HeadMenu.Text = txt.GetText(txt.PHASEJITTERSTR);
            // Each row pairs an "A" caption label with a "B" value label on the same y; the B
            // labels start with dashes until ViewResult fills them.
            this.DL1A = base.CreateLabel1("dl1a", 14f, txt.GetText(txt.LINESTR) + " : ", 2, 0x14e, 0xc2);
            this.DL1A.Visible = true;
            this.DL2A = base.CreateLabel1("dl2a", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 0x14e, 0xd6);
            this.DL2A.Visible = true;
            this.DL3A = base.CreateLabel1("dl3a", 14f, txt.GetText(txt.FREQENCYSTR) + " : ", 2, 0x14e, 0xea);
            this.DL3A.Visible = true;
            this.DL4A = base.CreateLabel1("dl4a", 14f, txt.GetText(txt.LEVELSTR) + " : ", 2, 0x14e, 0xfe);
            this.DL4A.Visible = true;
            this.DL1B = base.CreateLabel1("dl1b", 14f, txt.GetText(txt.L1STR), 0, 0x150, 0xc2);
            this.DL1B.Visible = true;
            this.DL2B = base.CreateLabel1("dl2b", 14f, txt.GetText(txt.OHM600STR), 0, 0x150, 0xd6);
            this.DL2B.Visible = true;
            this.DL3B = base.CreateLabel1("dl3b", 14f, "---- " + txt.GetText(txt.HZSTR), 0, 0x150, 0xea);
            this.DL3B.Visible = true;
            this.DL4B = base.CreateLabel1("dl4b", 14f, "--- " + txt.GetText(txt.DBMSTR), 0, 0x150, 0xfe);
            this.DL4B.Visible = true;
            // The status label prompts for start/stop, which only applies in live mode, so it is
            // hidden otherwise.
            this.measstat = base.CreateLabel("msa", 14f, txt.START_WITHSTSPSTR, 1, 0x14e, 0x162);
            if (this.MRD == 0)
            {
                this.measstat.Visible = true;
            }
            else
            {
                this.measstat.Visible = false;
            }
            this.HL1A = base.CreateLabel1("hl1a", 16f, txt.GetText(txt.PHASEJITTERSTR) + " : ", 2, 0x14e, 0x5e);
            this.HL1A.Visible = true;
            this.HL2A = base.CreateLabel1("hl2a", 16f, txt.GetText(txt.FREQUENCY_ERRORSTR) + " : ", 2, 0x14e, 0x7c);
            this.HL2A.Visible = true;
            this.HL1B = base.CreateLabel1("hl1b", 16f, "---- " + txt.GetText(txt.DEGREESTR), 0, 0x150, 0x5e);
            this.HL1B.Visible = true;
            this.HL2B = base.CreateLabel1("hl2b", 16f, "---- " + txt.GetText(txt.HZSTR), 0, 0x150, 0x7c);
            this.HL2B.Visible = true;
            // InitLevelCmd receives the message window handle before any result is shown.
            base.InitLevelCmd(base.MsgWin.Hwnd);
            // In a stored mode ViewResult reads resultarray as it stands, so the loaded values
            // must already be in it by this point.
            if ((this.MRD == 1) || (this.MRD == 2))
            {
                this.ViewResult();
            }
            // MakeDoc ends with esc_Click, so in mode 2 the form closes right after building the
            // document.
            if (this.MRD == 2)
            {
                this.MakeDoc();
            }
        }

        /// <summary>
        /// Resets the value labels to dashes and clears the valid/saved flags, which also disables
        /// save, so a new run cannot save values left from the previous one.
        /// </summary>
        private void ClearResult()
        {
            this.DL3B.Text = "---- " + txt.GetText(txt.HZSTR);
            this.DL4B.Text = "--- " + txt.GetText(txt.DBMSTR);
            this.HL1B.Text = "---- " + txt.GetText(txt.DEGREESTR);
            this.HL2B.Text = "---- " + txt.GetText(txt.HZSTR);
            base.SetLabelSize(this.HL1B);
            base.SetLabelSize(this.HL2B);
            base.SetLabelSize(this.DL3B);
            base.SetLabelSize(this.DL4B);
            this.ValidRes = false;
            this.ResultNotSaved = true;
            this.saveButton.Enabled = false;
        }

        /// <summary>
        /// Fills var.document in two layouts from resultarray: ResultStr puts the captions in row 1
        /// and the values in row 2, and CsvResultStr puts the captions in row 0 and the values in
        /// row 1, with one column per value.
        /// </summary>
        private void MakeDoc()
        {
            // The arrays are recreated on each call, so no cells remain from an earlier document.
            var.document.SetupStr = new string[20, 5];
            var.document.SetupAlign = 0;
            var.document.SetupBorderVisible = false;
            var.document.SetupPageNew = false;
            var.document.CsvResultStr = new string[600, 5];
            var.document.ResultStr = new string[600, 5];
            var.document.ResultAlign = 0;
            var.document.ResultPageNew = false;
            var.document.ResultBorderVisible = false;
            var.document.PrintCable = false;
            var.document.SetupStr[0, 0] = txt.GetText(txt.PHASEJITTERSTR);
            var.document.SetupStr[1, 0] = txt.GetText(txt.IMPEDANCESTR);
            var.document.SetupStr[1, 1] = txt.GetText(txt.OHM600STR);
            var.document.ResultStr[0, 0] = "<<<1";
            var.document.ResultStr[1, 0] = txt.GetText(txt.PHASEJITTERSTR) + "(" + txt.GetText(txt.DEGREESTR) + ")";
            // -32768 marks a missing value and prints as dashes. Otherwise resultarray[0] holds
            // hundredths, so 1234 gives "12.34".
            if (this.resultarray[0] == -32768.0)
            {
                var.document.ResultStr[2, 0] = "----";
            }
            else
            {
                var.document.ResultStr[2, 0] = (this.resultarray[0] / 100.0).ToString("0.00");
            }
            var.document.ResultStr[1, 1] = txt.GetText(txt.FREQUENCY_ERRORSTR) + "(" + txt.GetText(txt.HZSTR) + ")";
            // resultarray[1] is also in hundredths: -250 prints as -2.5 with the "0.0 " format.
            if (this.resultarray[1] == -32768.0)
            {
                var.document.ResultStr[2, 1] = "----";
            }
            else
            {
                var.document.ResultStr[2, 1] = (this.resultarray[1] / 100.0).ToString("0.0 ");
            }
            var.document.ResultStr[1, 2] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(txt.HZSTR) + ")";
            // resultarray[2] is printed as a whole number and has no missing-value check.
            var.document.ResultStr[2, 2] = this.resultarray[2].ToString("0");
            var.document.ResultStr[1, 3] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBMSTR) + ")";
            // resultarray[3] is printed without dividing by 100, because ViewResult already stores
            // it scaled in live mode.
            var.document.ResultStr[2, 3] = this.resultarray[3].ToString("0.0");
            var.document.CsvResultStr[0, 0] = txt.GetText(txt.PHASEJITTERSTR) + "(" + txt.GetText(txt.DEGREESTR) + ")";
            if (this.resultarray[0] == -32768.0)
            {
                var.document.CsvResultStr[1, 0] = "----";
            }
            else
            {
                var.document.CsvResultStr[1, 0] = (this.resultarray[0] / 100.0).ToString("0.00");
            }
            var.document.CsvResultStr[0, 1] = txt.GetText(txt.FREQUENCY_ERRORSTR) + "(" + txt.GetText(txt.HZSTR) + ")";
            if (this.resultarray[1] == -32768.0)
            {
                var.document.CsvResultStr[1, 1] = "----";
            }
            else
            {
                var.document.CsvResultStr[1, 1] = (this.resultarray[1] / 100.0).ToString("0.0 ");
            }
            var.document.CsvResultStr[0, 2] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(txt.HZSTR) + ")";
            var.document.CsvResultStr[1, 2] = this.resultarray[2].ToString("0");
            var.document.CsvResultStr[0, 3] = txt.GetText(txt.LEVELSTR) + "(" + txt.GetText(txt.DBMSTR) + ")";
            var.document.CsvResultStr[1, 3] = this.resultarray[3].ToString("0.0");
            // docprscreen runs only after both arrays are complete.
            this.docprscreen();
            this.esc_Click(null, null);
        }

        /// <summary>
        /// Drains every pending reply until GetMeasRes returns 0. Replies that arrive while no
        /// measurement runs are read and dropped, so they never pile up.
        /// </summary>
        public override void RespondToMessage(int x, int y)
        {
            while (true)
            {
                int size = this.GetMeasRes(ref this.measresbuf);
                if (size == 0)
                {
                    return;
                }
                if (this.MeasRunning)
                {
                    this.LRes.Res = this.ReadStruct<LevelRes.levelresstruct>(this.measresbuf);
                    // Only replies with res 8 and the sequence number of the latest StartMeas are
                    // used, so a late reply from an earlier start is ignored.
                    if ((this.LRes.Res.res == 8) && (this.LevelCmd.sn == this.LRes.Res.sn))
                    {
                        // ViewResult must run before ValidRes is set, since in live mode it is the
                        // step that copies the reply into resultarray.
                        this.ViewResult();
                        this.ValidRes = true;
                        this.ResultNotSaved = true;
                        this.saveButton.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Stops a running measurement exactly as the stop branch of startstop_Click does, so
        /// saving cannot overlap live updates, then hands the file name to SRB; it returns true
        /// whatever SRB does.
        /// </summary>
        protected override bool SaveResultBin(string filenev)
        {
            this.MeasCmd.cmd = 1;
            this.SendMeasCmd(this.MeasCmd);
            this.startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            this.MeasRunning = false;
            this.measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
            base.SetLabelSize(this.measstat);
            base.SRB(filenev);
            return true;
        }

        /// <summary>
        /// Toggles between running and stopped, with MeasRunning as the single flag;
        /// RespondToMessage checks the same flag to decide whether to accept replies.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            if (this.MeasRunning)
            {
                // cmd 1 is the stop command, also sent by SaveResultBin; the button turns green
                // again and the prompt is restored.
                this.MeasCmd.cmd = 1;
                this.SendMeasCmd(this.MeasCmd);
                this.startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                this.MeasRunning = false;
                this.measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
                base.SetLabelSize(this.measstat);
            }
            else
            {
                // ClearResult comes first so stale values and the save button are reset before the
                // new run starts.
                this.ClearResult();
                this.startstopButton.BackColor = Const.REDBUTTONCOLOR;
                this.MeasRunning = true;
                this.StartMeas();
                this.measstat.Text = txt.GetText(txt.MEASPROGRESSSTR);
                base.SetLabelSize(this.measstat);
            }
        }

        /// <summary>
        /// Sends a fixed single-measurement LevelCmd; only sn changes between runs.
        /// </summary>
        public override void StartMeas()
        {
            // The increment gives each run a new sequence number for RespondToMessage to match.
            // The cast to short wraps from 32767 to -32768 in the default unchecked context.
            this.LevelCmd.sn = (short)(this.LevelCmd.sn + 1);
            this.LevelCmd.meas = 15;
            // imped 600 is the same setting the impedance label shows through OHM600STR, so the
            // two must be changed together.
            this.LevelCmd.imped = 600;
            this.LevelCmd.level = 0;
            this.LevelCmd.freq = 0;
            this.LevelCmd.step = 0;
            this.LevelCmd.num = 1;
            this.LevelCmd.smode = 1;
            this.LevelCmd.rep = 300;
            this.LevelCmd.rxgain = -1;
            this.LevelCmd.txfreq = 0;
            this.LevelCmd.tximped = 0;
            this.SendMeasCmd(this.LevelCmd);
        }

        /// <summary>
        /// Handles each of the four values the same way: in live mode it copies the reply into
        /// resultarray, otherwise it reads resultarray, and then it formats the label.
        /// </summary>
        private void ViewResult()
        {
            double num;
            // The chained assignment stores the raw value in resultarray[0] and also keeps it in
            // num for formatting.
            if (this.MRD == 0)
            {
                num = this.resultarray[0] = this.LRes.Res.data[0];
            }
            else
            {
                num = this.resultarray[0];
            }
            // The -32768 check is made before dividing, on the raw value; for example raw 37
            // becomes 0.37 and shows as "0.37 ".
            if (num == -32768.0)
            {
                this.HL1B.Text = "---- " + txt.GetText(txt.DEGREESTR);
                base.SetLabelSize(this.HL1B);
            }
            else
            {
                num /= 100.0;
                this.HL1B.Text = num.ToString("0.00 ") + txt.GetText(txt.DEGREESTR);
                base.SetLabelSize(this.HL1B);
            }
            if (this.MRD == 0)
            {
                num = this.resultarray[1] = this.LRes.Res.data[1];
            }
            else
            {
                num = this.resultarray[1];
            }
            // Frequency error uses the same missing-value marker and hundredths scale as the first
            // value, but it is shown with one decimal.
            if (num == -32768.0)
            {
                this.HL2B.Text = "---- " + txt.GetText(txt.HZSTR);
                base.SetLabelSize(this.HL2B);
            }
            else
            {
                num /= 100.0;
                this.HL2B.Text = num.ToString("0.0 ") + txt.GetText(txt.HZSTR);
                base.SetLabelSize(this.HL2B);
            }
            if (this.MRD == 0)
            {
                num = this.resultarray[2] = this.LRes.Res.data[2];
            }
            else
            {
                num = this.resultarray[2];
            }
            // The third value has no missing-value check and is shown rounded to a whole number.
            this.DL3B.Text = num.ToString("0 ") + txt.GetText(txt.HZSTR);
            base.SetLabelSize(this.DL3B);
            if (this.MRD == 0)
            {
                // Only this value is divided before it is stored, so raw -1050 is kept as -10.5,
                // and MakeDoc and the stored-mode path must not divide it again.
                num = this.resultarray[3] = this.LRes.Res.data[3] / 100.0;
            }
            else
            {
                num = this.resultarray[3];
            }
            this.DL4B.Text = num.ToString("0.0 ") + txt.GetText(txt.DBMSTR);
            base.SetLabelSize(this.DL4B);
        }
    }
}
