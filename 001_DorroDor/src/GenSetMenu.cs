/*
 * Builds and runs the general-settings screen: a grid of buttons for the PV unit, power-off time,
 * language, bridge slave type, save warning and decimal separator, plus buttons that open other
 * dialogs or run actions. The constructor only creates, places and wires the controls;
 * GenSetMenuInit fills in every text and highlights the buttons that match the current values in
 * the shared static `var` state. Each click handler writes its choice straight into `var` and
 * re-colours its button group, so the light green colour always marks the active option. Enter
 * (fb1) saves the settings to a struct file through saveSetup, writes a changed decimal separator
 * to the registry and restarts, then closes the form with a result that tells whether the language
 * changed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;

namespace DorroDor
{
    /// <summary>
    /// A modal settings form. The layout and the event wiring come from the constructor, and the
    /// displayed state comes from GenSetMenuInit.
    /// </summary>
    class GenSetMenu : CommonForm
    {

        #region Declarations

        /// <summary>
        /// Index 0–3 are the group headings, 4 is the operator name, 5 is the live clock and 6 is
        /// the decimal-separator heading.
        /// </summary>
        Label[] menulabel;
        /// <summary>
        /// Buttons are addressed by fixed index throughout the class, so changing an index here
        /// means changing every handler and switch that uses it.
        /// </summary>
        Button[] gensetb;
        /// <summary>
        /// Reused by every saveSetup call; each save overwrites all of its fields from `var` before
        /// writing.
        /// </summary>
        Genset gset = new Genset();


        /// <summary>
        /// Captured when the form is built, before the constructor body runs, so fb1_Click can tell
        /// whether the user changed the language while the screen was open.
        /// </summary>
        var.LangType tmpLang = var.ActLang;

        #endregion


        #region Init

        public GenSetMenu()
        {

            // LightSet and fb3_Click save and restore var.measid around their child dialogs, so
            // the value set here is the one in force while this screen is active.
            var.measid = 2;

            byte i;
       
            this.Name = "GenSetMenu";

            HeadMenu.Text = txt.GetText(txt.GENERALSETTINGSSTR);

            //MENU BUTTONS
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = true;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            fb1.Text = txt.GetText(txt.ENTERSTR);
            fb3.Text = txt.GetText(txt.WIFIFTPBUTTONSTR);

            fb1.Click += new EventHandler(fb1_Click);
            fb3.Click += new EventHandler(fb3_Click);



            // All 24 buttons are created and added here, but index 19 gets no position, text or
            // handler below.
            gensetb = new Button[24];
            for (i = 0; i < 24; i++)
            {
                gensetb[i] = new Button();
                gensetb[i].Name = "gensetb" + i;
                gensetb[i].Size = new Size(149, 39);
                gensetb[i].TabIndex = 6 + i;
                gensetb[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                this.Controls.Add(gensetb[i]);
            }

            // The columns sit at x 62, 256, 450 and 640 and the rows at 42 px steps from y 61.
            // With buttons 149 wide, neighbouring columns leave a 45 px gap (62 + 149 = 211, then
            // 256).
            gensetb[0].Location = new Point(62, 61);
            gensetb[1].Location = new Point(256, 61);
            gensetb[2].Location = new Point(450, 61);
            gensetb[3].Location = new Point(62, 103);
            gensetb[4].Location = new Point(256, 103);
            gensetb[5].Location = new Point(450, 103);
            gensetb[6].Location = new Point(640, 103);
            gensetb[7].Location = new Point(256, 145);
            gensetb[8].Location = new Point(450, 145);
            gensetb[9].Location = new Point(62, 187);
            gensetb[10].Location = new Point(256, 187);
            gensetb[11].Location = new Point(450, 187);
            gensetb[12].Location = new Point(62, 229);
            gensetb[13].Location = new Point(450, 229);
            gensetb[14].Location = new Point(62, 271);
            gensetb[15].Location = new Point(256, 271);
            gensetb[16].Location = new Point(450, 271);
            gensetb[17].Location = new Point(256, 313);
            gensetb[18].Location = new Point(62, 355);
            gensetb[20].Location = new Point(62, 397);
            gensetb[21].Location = new Point(450, 397);
            gensetb[22].Location = new Point(640, 355);
            gensetb[23].Location = new Point(640,397);

            // This button stays wired to LanguageSet and is still highlighted for French in
            // GenSetMenuInit, even though it is never shown.
            gensetb[13].Visible = false;

            // Each group shares one handler, and the handler tells the buttons apart with
            // sender.Equals.
            gensetb[0].Click += new EventHandler(PVSet);
            gensetb[3].Click += new EventHandler(PVSet);

            gensetb[9].Click += new EventHandler(BridgeSlaveTypeSet);
            gensetb[12].Click += new EventHandler(BridgeSlaveTypeSet);
            gensetb[14].Click += new EventHandler(BridgeSlaveTypeSet);

            gensetb[1].Click += new EventHandler(PowerOffTimeSet);
            gensetb[4].Click += new EventHandler(PowerOffTimeSet);
            gensetb[7].Click += new EventHandler(PowerOffTimeSet);
            gensetb[10].Click += new EventHandler(PowerOffTimeSet);

            gensetb[2].Click += new EventHandler(LanguageSet);
            gensetb[5].Click += new EventHandler(LanguageSet);
            gensetb[8].Click += new EventHandler(LanguageSet);
            gensetb[11].Click += new EventHandler(LanguageSet);
            gensetb[13].Click += new EventHandler(LanguageSet);

            gensetb[16].Click += new EventHandler(LightSet);
            gensetb[21].Click += new EventHandler(SaveWarningSet);

            gensetb[15].Click += new EventHandler(LoadDefaultClick);
            gensetb[17].Click += new EventHandler(UpgradeClick);
            gensetb[20].Click += new EventHandler(SetDateAndTimeClick);

            gensetb[6].Click += new EventHandler(prnscr_Click);
            gensetb[18].Click += new EventHandler(opera_Click);

            gensetb[22].Click += new EventHandler(Point_Click);
            gensetb[23].Click += new EventHandler(Comma_Click);

            // Labels get their sizes and most of their positions only in GenSetMenuInit, because
            // both depend on the measured width of their text.
            menulabel = new Label[7];
            for (i = 0; i < 7; i++)
            {
                menulabel[i] = new Label();
                menulabel[i].Name = "menulabel" + i.ToString();
                menulabel[i].ForeColor = Const.MENULABELCOLOR;
                menulabel[i].Font = new Font("Tahoma", 14, FontStyle.Regular);
                this.Controls.Add(menulabel[i]);
            }
            menulabel[0].TextAlign = ContentAlignment.MiddleCenter;
            menulabel[1].TextAlign = ContentAlignment.MiddleCenter;
            menulabel[2].TextAlign = ContentAlignment.MiddleCenter;
            menulabel[3].TextAlign = ContentAlignment.MiddleCenter;

            menulabel[4].TextAlign = ContentAlignment.MiddleLeft;
            menulabel[5].TextAlign = ContentAlignment.MiddleLeft;
            menulabel[6].TextAlign = ContentAlignment.MiddleLeft;

           

            //EVENT HANDLERS
            timer1.Tick += new EventHandler(DispDateTime);

            var.measid = 2;
        }

        void prnscr_Click(object sender, EventArgs e)
        {
            PrintSzkrin(FFiles.GetShortName(2));
        }

        #endregion


        #region Public methodes

        /// <summary>
        /// Rebuilds the whole visible state from `var`: it resets the colours, sets all texts,
        /// highlights the current choices and re-measures the labels. LanguageSet and
        /// LoadDefaultClick call it again after they change global values.
        /// </summary>
        public void GenSetMenuInit()
        {
            byte i;
            
            // Buttons 22 and 23 are outside this reset. The decimal-separator check below colours
            // only one of them, based on the registry value.
            for (i = 0; i < 22; i++)
            {
                gensetb[i].BackColor = Const.BUTTONCOLOR;
            }

            gensetb[0].Text = txt.GetText(txt.VPER2STR);
            gensetb[1].Text = txt.GetText(txt.OFF_STR);
            gensetb[2].Text = txt.GetText(txt.ENGLISHSTR);

            gensetb[3].Text = txt.GetText(txt.VOPSTR);
            gensetb[4].Text = txt.GetText(txt.MIN10STR);
            gensetb[5].Text = txt.GetText(txt.RUSSIANSTR);
            gensetb[6].Text = txt.GetText(txt.PRINTSCRSTR);
            gensetb[7].Text = txt.GetText(txt.MIN30STR);
            gensetb[8].Text = txt.GetText(txt.GERMANSTR);
            gensetb[9].Text = txt.GetText(txt.NONESTR);
            gensetb[10].Text = txt.GetText(txt.MIN60STR);
            gensetb[11].Text = txt.GetText(txt.ITALIANSTR);
            gensetb[12].Text = txt.GetText(txt.ELC30STR);
            gensetb[14].Text = txt.GetText(txt.ECFL30SSTR);
            gensetb[15].Text = txt.GetText(txt.LOADDEFAULTSSTR);
            gensetb[16].Text = txt.GetText(txt.LIGHTSTR);
            gensetb[17].Text = txt.GetText(txt.UPGRADESTR);
            gensetb[18].Text = txt.GetText(txt.OPERATORSTR);
            gensetb[20].Text = txt.GetText(txt.DATEANDTIMESTR);
            gensetb[21].Text = txt.GetText(txt.SAVEWARNINGSTR);
            gensetb[22].Text = txt.GetText(txt.POINTSTR);
            gensetb[23].Text = txt.GetText(txt.COMMASTR);


            // Any value other than Vper2 highlights the VOP button.
            if (var.pvunit == var.PvType.Vper2)
            {
                gensetb[0].BackColor = Const.LGREENBUTTONCOLOR;
            }
            else
            {
                gensetb[3].BackColor = Const.LGREENBUTTONCOLOR;
            }

            // Besides highlighting a button, this also sets var.LCmode from the slave type, using
            // the same mapping as BridgeSlaveTypeSet: None gives Manual, and Elc30 or Ecfl30S
            // gives Automatic. A value with no case leaves LCmode unchanged and nothing
            // highlighted.
            switch (var.BridgeSlaveType)
            {
                case var.BrSlaveType.None:
                    gensetb[9].BackColor = Const.LGREENBUTTONCOLOR;
                    var.LCmode = var.LCmodeType.Manual;
                    break;
                case var.BrSlaveType.Elc30:
                    gensetb[12].BackColor = Const.LGREENBUTTONCOLOR;
                    var.LCmode = var.LCmodeType.Automatic;
                    break;
                case var.BrSlaveType.Ecfl30S:
                    var.LCmode = var.LCmodeType.Automatic;
                    gensetb[14].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
            }

            // A value with no case here leaves all four power-off buttons at the reset colour.
            switch (var.PowerOffTime)
            {
                case var.PoffTimeType.Off:
                    gensetb[1].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case var.PoffTimeType.min10:
                    gensetb[4].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case var.PoffTimeType.min30:
                    gensetb[7].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case var.PoffTimeType.min60:
                    gensetb[10].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
            }
            // French maps to the hidden button 13 and Hungarian to index 16. Any other language
            // highlights nothing.
            switch (var.ActLang)
            {
                case var.LangType.English:
                    gensetb[2].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case var.LangType.Russian:
                    gensetb[5].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case var.LangType.German:
                    gensetb[8].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case var.LangType.Italian:
                    gensetb[11].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case var.LangType.French:
                    gensetb[13].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case var.LangType.Hungarian:
                    gensetb[16].BackColor = Const.LGREENBUTTONCOLOR;
                    break;
            }

            // Off needs no branch, because the reset loop has already given button 21 the normal
            // colour.
            if (var.SaveWarning == var.OnOffType.On)
            {
                gensetb[21].BackColor = Const.LGREENBUTTONCOLOR;
            }

            //DECIMAL SEPARATOR
            if (MainForm.ReadDecimalSeparatorFromRegistry() == ".")
                gensetb[22].BackColor = Const.LGREENBUTTONCOLOR;
            else
                gensetb[23].BackColor = Const.LGREENBUTTONCOLOR;
            
            
            
            
            // Per-label measurements, used first to size each label and then to centre the
            // headings.
            SizeF[] txtSize = new SizeF[7];
            int[] width = new int[7];
            int[] height = new int[7];


            menulabel[0].Text = txt.GetText(txt.PVUNITSTR);
            menulabel[1].Text = txt.GetText(txt.POWEROFFTIMESTR);
            menulabel[2].Text = txt.GetText(txt.LANGUAGESTR);
            menulabel[3].Text = txt.GetText(txt.SLAVETYPESTR);

            menulabel[4].Text = var.OperatorName;
            // The format gives month/day/two-digit year, then a 24-hour time whose hour has no
            // leading zero. DispDateTime uses the same format so the text does not jump on the
            // first tick.
            menulabel[5].Text = DateTime.Now.ToString("MM/dd/yy H:mm:ss");

            menulabel[6].Text = txt.GetText(txt.DOCDECIMALSTR);



            // Each label is sized to its measured text rounded up, plus 2 px of width. For
            // example, a measurement of 101.3 × 22.6 gives a 104 × 23 label.
            for (i = 0; i < 7; i++)
            {
                txtSize[i] = GetTxtSize(menulabel[i].Text, menulabel[i].Font);
                width[i] = (int)Math.Ceiling(txtSize[i].Width);
                height[i] = (int)Math.Ceiling(txtSize[i].Height);


                menulabel[i].Size = new Size(width[i]+2, height[i]);
            }
            // Each heading is centred over its column: 136 = 62 + 149/2 rounded down, and likewise
            // 330 and 524. With a width of 104, heading 0 is placed at x = 136 − 52 = 84.
            menulabel[0].Location = new Point(136 - width[0] / 2, 36);
            menulabel[1].Location = new Point(330 - width[1] / 2, 36);
            menulabel[2].Location = new Point(524 - width[2] / 2, 36);
            menulabel[3].Location = new Point(136 - width[3] / 2, 160);


            // These sit just right of the operator and date/time buttons, which end at x 211.
            // Their y values line up with the rows at 355 and 397.
            menulabel[4].Location = new Point(221, 363);
            menulabel[5].Location = new Point(221, 402);


            // Centred over the separator column at 640 + 74 = 714, above the point/comma buttons.
            menulabel[6].Location = new Point(714 - width[6] / 2, 330);


        }

        #endregion


        #region Buttons Click

        /// <summary>
        /// A two-button toggle: any sender other than gensetb[0] is treated as the VOP button.
        /// </summary>
        void PVSet(object sender, System.EventArgs e)
        {

            if (sender.Equals(gensetb[0]))
            {
                var.pvunit = var.PvType.Vper2;
         
                gensetb[0].BackColor = Const.LGREENBUTTONCOLOR;
                gensetb[3].BackColor = Const.BUTTONCOLOR;
            }
            else
            {
                var.pvunit = var.PvType.VOP;
   
                gensetb[0].BackColor = Const.BUTTONCOLOR;
                gensetb[3].BackColor = Const.LGREENBUTTONCOLOR;
            }
        }
        /// <summary>
        /// The final else catches gensetb[14] and any other sender. Every branch sets LCmode
        /// together with the slave type, keeping the two consistent.
        /// </summary>
        void BridgeSlaveTypeSet(object sender, System.EventArgs e)
        {

            if (sender.Equals(gensetb[9]))
            {
                var.BridgeSlaveType = var.BrSlaveType.None;
                var.LCmode = var.LCmodeType.Manual;

                gensetb[9].BackColor = Const.LGREENBUTTONCOLOR;
                gensetb[12].BackColor = Const.BUTTONCOLOR;
                gensetb[14].BackColor = Const.BUTTONCOLOR;

            }
            else if (sender.Equals(gensetb[12]))
            {
                var.BridgeSlaveType = var.BrSlaveType.Elc30;
                var.LCmode = var.LCmodeType.Automatic;

                gensetb[9].BackColor = Const.BUTTONCOLOR;
                gensetb[12].BackColor = Const.LGREENBUTTONCOLOR;
                gensetb[14].BackColor = Const.BUTTONCOLOR;

            }
            else // from ECFL30S
            {
                var.BridgeSlaveType = var.BrSlaveType.Ecfl30S;
                var.LCmode = var.LCmodeType.Automatic;

                gensetb[9].BackColor = Const.BUTTONCOLOR;
                gensetb[12].BackColor = Const.BUTTONCOLOR;
                gensetb[14].BackColor = Const.LGREENBUTTONCOLOR;
            }
        }

        /// <summary>
        /// All four are cleared first so that only the chosen one ends up highlighted. The last
        /// else handles gensetb[10].
        /// </summary>
        void PowerOffTimeSet(object sender, System.EventArgs e)
        {

            gensetb[1].BackColor = Const.BUTTONCOLOR;
            gensetb[4].BackColor = Const.BUTTONCOLOR;
            gensetb[7].BackColor = Const.BUTTONCOLOR;
            gensetb[10].BackColor = Const.BUTTONCOLOR;


            if (sender.Equals(gensetb[1]))
            {
                var.PowerOffTime = var.PoffTimeType.Off;
                gensetb[1].BackColor = Const.LGREENBUTTONCOLOR;
            }
            else if (sender.Equals(gensetb[4]))
            {
                var.PowerOffTime = var.PoffTimeType.min10;
                gensetb[4].BackColor = Const.LGREENBUTTONCOLOR;
            }
            else if (sender.Equals(gensetb[7]))
            {
                var.PowerOffTime = var.PoffTimeType.min30;
                gensetb[7].BackColor = Const.LGREENBUTTONCOLOR;
            }
            else
            {
                var.PowerOffTime = var.PoffTimeType.min60;
                gensetb[10].BackColor = Const.LGREENBUTTONCOLOR;
            }
        }

        /// <summary>
        /// A click on gensetb[13] matches no branch, so ActLang keeps its value. GenSetMenuInit
        /// then re-colours every group from `var` and resets all texts, which also restores the
        /// correct language highlight.
        /// </summary>
        void LanguageSet(object sender, System.EventArgs e)
        {

            gensetb[2].BackColor = Const.BUTTONCOLOR;
            gensetb[5].BackColor = Const.BUTTONCOLOR;
            gensetb[8].BackColor = Const.BUTTONCOLOR;
            gensetb[11].BackColor = Const.BUTTONCOLOR;

            if (sender.Equals(gensetb[2]))
            {
                var.ActLang = var.LangType.English;
                gensetb[2].BackColor = Const.LGREENBUTTONCOLOR;
            }
            else if (sender.Equals(gensetb[5]))
            {
                var.ActLang = var.LangType.Russian;
                gensetb[5].BackColor = Const.LGREENBUTTONCOLOR;
            }

            else if (sender.Equals(gensetb[8]))
            {
                var.ActLang = var.LangType.German;
                gensetb[8].BackColor = Const.LGREENBUTTONCOLOR;
            }
            else if (sender.Equals(gensetb[11]))
            {
                var.ActLang = var.LangType.Italian;
                gensetb[11].BackColor = Const.LGREENBUTTONCOLOR;
            }


            GenSetMenuInit();

        }

        /// <summary>
        /// ShowDialog blocks until the Light dialog closes. measid is held at 2000 only while it is
        /// open, then restored to the value it had before.
        /// </summary>
        void LightSet(object sender, EventArgs e)
        {
            int m = var.measid;
            var.measid = 2000;
            Light light = new Light(false);
            light.ShowDialog();
            light = null;
            var.measid = m;
        }

        /// <summary>
        /// Flips the setting and its highlight together. Nothing is saved until saveSetup runs.
        /// </summary>
        void SaveWarningSet(object sender, EventArgs e)
        {
            if (var.SaveWarning == var.OnOffType.On)
            {
                var.SaveWarning = var.OnOffType.Off;
                gensetb[21].BackColor = Const.BUTTONCOLOR;
            }
            else
            {
                var.SaveWarning = var.OnOffType.On;
                gensetb[21].BackColor = Const.LGREENBUTTONCOLOR;
            }
        }

        /// <summary>
        /// Only an OK result resets anything. The defaults are loaded into `var` first, then
        /// redrawn, then written, so the screen and the file both show the reset values.
        /// </summary>
        void LoadDefaultClick(object sender, EventArgs e)
        {
            MesBox mesbox = new MesBox(txt.GetText(txt.LOADDEFAULTSSTR), txt.GetText(txt.LOADDEFAULTSSTR), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
  
            if (mesbox.ShowDialog() == DialogResult.OK)
            {
                var.Init_Variables();
                GenSetMenuInit();
                saveSetup();
            }
        }

        /// <summary>
        /// A Cancel result stops here, and any other result goes on to look for the upgrade program
        /// on the USB drive.
        /// </summary>
        void UpgradeClick(object sender, EventArgs e)
        {
            string prgpath = "\\USB HD\\upgrade.exe";

            MesBox mesbox = new MesBox(txt.GetText(txt.UPGRADESTR), txt.GetText(txt.INSERTUPGFILESTR), Const.BGCOLOR, txt.GetText(txt.OKSTR), txt.GetText(txt.CANCELSTR));
            if (mesbox.ShowDialog() == DialogResult.Cancel)
                return;

            if (File.Exists(prgpath))
            {
                Process selfprc = Process.GetCurrentProcess();
                // Builds one argument of the form "<ProgDir>,<language number>". For example, a
                // ProgDir of \Program with a language value of 1 gives \Program,1.
                string para = var.ProgDir + "," + ((int)var.ActLang);
                // Quoted so that the leading backslash of ProgDir reaches the program as it is.
                Process.Start(prgpath.Replace('\\', Path.DirectorySeparatorChar), "\"" + para + "\"");
                // The app ends itself once the upgrade program has started. The empty loop keeps
                // this handler from returning into UI code while the kill takes effect.
                selfprc.Kill();
                while (true) ;                              
            }
            else
            {
                // Shown when the upgrade program is not at the expected path. The settings are
                // left untouched.
                mesbox = new MesBox(txt.GetText(txt.ERRORSTR), txt.GetText(txt.UPGFILEERRORSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR));
                mesbox.ShowDialog();
                mesbox = null;
            }
        }

        /// <summary>
        /// SetDateTimeMenuInit must run before the dialog is shown. The clock label picks up any
        /// new time on the next timer tick.
        /// </summary>
        void SetDateAndTimeClick(object sender, EventArgs e)
        {
            SetDateTimeMenu sdt = new SetDateTimeMenu();
            sdt.SetDateTimeMenuInit();
            sdt.ShowDialog();

        }


        /// <summary>
        /// Only the in-memory choice and the colours change here. The registry write and the
        /// restart happen in fb1_Click, and clicking the option that is already active does
        /// nothing.
        /// </summary>
        void Point_Click(object sender, System.EventArgs e)
        {

            if (var.AktDecimalSeparator == (string)".") return;

            var.AktDecimalSeparator = ".";

            gensetb[22].BackColor = Const.LGREENBUTTONCOLOR;
            gensetb[23].BackColor = Const.BUTTONCOLOR;

        }
        void Comma_Click(object sender, System.EventArgs e)
        {
            if (var.AktDecimalSeparator == (string)",") return;

            var.AktDecimalSeparator = ",";

            gensetb[22].BackColor = Const.BUTTONCOLOR;
            gensetb[23].BackColor = Const.LGREENBUTTONCOLOR;

        }


        /// <summary>
        /// Runs on each tick of timer1 and keeps the clock label current.
        /// </summary>
        void DispDateTime(object sender, EventArgs e)
        {
            menulabel[5].Text = DateTime.Now.ToString("MM/dd/yy H:mm:ss");
        }
        #endregion


        #region Menu Buttons Click

        /// <summary>
        /// The timer is disposed of first so no tick writes to the label while the form closes. The
        /// settings are saved before any restart, so they survive it.
        /// </summary>
        void fb1_Click(object sender, EventArgs e)
        {
            timer1.Dispose();



            saveSetup();

            // The separator takes effect only through the registry and a restart, and only when it
            // differs from the stored value. Setting DialogResult closes the modal form: Yes means
            // the language changed since construction and Cancel means it did not.
            if (var.AktDecimalSeparator != MainForm.ReadDecimalSeparatorFromRegistry())
            {
                MainForm.WriteDecimalSeparatorToRegistry(var.AktDecimalSeparator);

                MesBox mb = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(txt.DECSEPWARNINGSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR));
                mb.ShowDialog(); mb = null;
                MainForm.Restart();
            }




            if (tmpLang == var.ActLang)
                this.DialogResult = DialogResult.Cancel;
            else
                this.DialogResult = DialogResult.Yes;
            
        }

        /// <summary>
        /// measid is restored after the WiFi/FTP dialog closes, so any change made to it while that
        /// dialog was open is undone.
        /// </summary>
        void fb3_Click(object sender, EventArgs e)
        {
            int m = var.measid;
            WiFiFtpSettingsMenu wifimnu = new WiFiFtpSettingsMenu(true);
            wifimnu.WiFiFtpSettingsMenuInit();
            wifimnu.ShowDialog();
            wifimnu = null;
            var.measid = m;
        }

        #endregion

        #region Structs

        /// <summary>
        /// The record written to the settings file. Its field order and types define the marshalled
        /// layout, so changing them changes that layout.
        /// </summary>
        public struct Genset
        {
            /// <summary>
            /// Gives opnam a fixed 25-character inline buffer when marshalled, so the record's
            /// unmanaged size does not depend on the name's length.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
            public string opnam;
            public var.LangType ActLang;
            public var.PvType pvunit;
            public var.BrSlaveType BridgeSlaveType;
            public var.PoffTimeType PowerOffTime;
            public var.OnOffType SaveWarning;
            public var.CableType Cabletype;
            public var.OnOffType Preset;
            public var.OnOffType SlaveOnOff;
            public bool SaveToUSB;
            public short Backlight;
        }

        #endregion


        /// <summary>
        /// Copies the current global settings into gset, then writes it as Stp\&lt;ShortName of
        /// slf_struct[9]&gt;.stp. LoadDefaultClick and fb1_Click both call this.
        /// </summary>
        public void saveSetup()
        {
            gset.ActLang = var.ActLang;
            gset.pvunit = var.pvunit;
            gset.BridgeSlaveType = var.BridgeSlaveType;
            gset.PowerOffTime = var.PowerOffTime;
            gset.SaveWarning = var.SaveWarning;
            gset.Cabletype = var.Cabletype;
            gset.Preset = var.Preset;
            gset.SlaveOnOff = var.SlaveOnOff;
            gset.opnam = var.OperatorName;
            gset.SaveToUSB = var.SaveToUSB;
            gset.Backlight = var.Backlight;

            // OffDisable is 1 only for the duration of the write and is set back to 0 once
            // WriteStructToFile returns.
            BVar.OffDisable = 1;
            FileIO.WriteStructToFile<Genset>(gset, @"\Stp", FFiles.slf_struct[9].ShortName + ".stp", 0);
            BVar.OffDisable = 0;
        }

        

        /// <summary>
        /// Opens the on-screen keyboard preloaded with the current name. Only an OK result stores
        /// the new name and refreshes and resizes label 4. The name reaches the file only at the
        /// next saveSetup.
        /// </summary>
        void opera_Click(object sender, EventArgs e)
        {
            Keyboard kbr = new Keyboard(var.OperatorName, false, 16, null, txt.OPERATORSTR,false);
            if (kbr.ShowDialog() == DialogResult.OK)
            {
                var.OperatorName = kbr.OutputString;
                this.menulabel[4].Text = var.OperatorName;
                this.SetLabelSize(menulabel[4]);
            }
            kbr = null;
        }

       
    }
}
