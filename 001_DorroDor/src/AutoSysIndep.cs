/*
 * Shows a setup screen for a system-independent automatic test: the operator picks a frequency
 * range or a typed fixed frequency and a line impedance, then starts the automatic test. The
 * constructor loads the saved setup or fills in defaults, builds the buttons and labels, and lays
 * them out according to the GFast option. All choices are written into the shared
 * AutoTestData.AutomaticSetup structure. The index of the chosen range button is used as
 * sysindmode, and imp_Click keeps the frequency controls and the impedance in line with that mode.
 * enter_Click fills in the measuring ranges, clears all earlier results and opens AutomaticTest.
 * SaveSetupBin writes the same structure back to the setup file.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    internal class AutoSysIndep : MeasForm
    {
        /// <summary>
        /// Column headings above the range buttons; in GFast mode the first three are retitled.
        /// </summary>
        private Label txt1, txt2, txt3, txt4, txt5;

        /// <summary>
        /// Shows the selected impedance; imp_Click and fb3_Click set its text.
        /// </summary>
        private Label siimp;

        /// <summary>
        /// Shows the fixed frequency in kHz; it is visible only when mode 9 is selected.
        /// </summary>
        private Label sifreq;

        private Button sitenter;

        /// <summary>
        /// Range buttons. The array index is the value stored as sysindmode, vsetbuttonnum and
        /// AutoMeasType, so indexes must stay in step with the frequency table in f_Click.
        /// </summary>
        private Button[] sitb;

        /// <summary>
        /// Index of the range button pressed last; f_Click sets it.
        /// </summary>
        public int sitbnum;

        /// <summary>
        /// Every other test type is switched off and only masterb is left on, so the automatic test
        /// runs only this measurement.
        /// </summary>
        public AutoSysIndep()
        {
            AutoTestData autoTestData = new AutoTestData();
            AutoTestData.AutomaticSetup.lossb = false;
            AutoTestData.AutomaticSetup.noiseb = false;
            AutoTestData.AutomaticSetup.retlossb = false;
            AutoTestData.AutomaticSetup.impedb = false;
            AutoTestData.AutomaticSetup.balanceb = false;
            AutoTestData.AutomaticSetup.nextb = false;
            AutoTestData.AutomaticSetup.fextb = false;
            AutoTestData.AutomaticSetup.masterb = true;
            AutoTestData.AutomaticSetup.totaldistorsionb = false;
            AutoTestData.AutomaticSetup.groupdelayb = false;
            AutoTestData.AutomaticSetup.jitterfreqb = false;
            AutoTestData.AutomaticSetup.eventcounterb = false;
            AutoTestData.AutomaticSetup.dialneedb = false;
            AutoTestData.AutoResults.slave_is_present = false;
            // A saved setup is kept as it is only if its vmmode equals this value; otherwise its
            // mode and impedance are reset.
            int vmmode = 11;

            Name = "SystemIndependentTest";
            var.measid = 111;

            HeadMenu.Text = txt.GetText(txt.SYSTEMINDEPENDENTESTSTR);

            startstopButton.Visible = false;

            prnscrButton.Enabled = true;
            helpButton.Enabled = false;
            automaticsetupstruct automaticsetupstruct = default(automaticsetupstruct);
            // LoadCommon returns zero when no usable setup file exists. A nonzero result is passed
            // on to ReadStructFromFile, and if that read also fails, the defaults in the last else
            // branch are used.
            int num = LoadCommon("\\Stp", FFiles.GetShortName(var.measid) + ".stp", false);
            if (num == 0)
            {
                AutoTestData.AutomaticSetup.GaugeX100 = Const.DefaultGaugeX100;
                if (var.options.GFast)
                {
                    AutoTestData.AutomaticSetup.vmmode = vmmode;

                    AutoTestData.AutomaticSetup.vsetbuttonnum = 3;

                    AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.vsetbuttonnum;

                    AutoTestData.AutomaticSetup.sysindmode = 3;
                    // A value of 1 is not a known impedance, so imp_Click later turns it into 100
                    // ohms.
                    AutoTestData.AutomaticSetup.sysindimp = 1;
                    AutoTestData.AutomaticSetup.sysindfreq = 3000000;
                }
                else
                {
                    AutoTestData.AutomaticSetup.vmmode = vmmode;

                    AutoTestData.AutomaticSetup.vsetbuttonnum = 1;

                    AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.vsetbuttonnum;

                    AutoTestData.AutomaticSetup.sysindmode = 1;
                    AutoTestData.AutomaticSetup.sysindimp = 1;
                    AutoTestData.AutomaticSetup.sysindfreq = 300000;
                }
            }
            else if (FileIO.ReadStructFromFile<automaticsetupstruct>(out automaticsetupstruct, "\\Stp", FFiles.GetShortName(var.measid) + ".stp", num) != 0)
            {
                // The whole structure is replaced by the stored copy, so every field, including
                // operator name and short name, comes from the file until the lines after this
                // block overwrite them.
                AutoTestData.AutomaticSetup = automaticsetupstruct;
                if (AutoTestData.AutomaticSetup.vmmode != vmmode)
                {
                    AutoTestData.AutomaticSetup.vmmode = vmmode;
                    if (var.options.GFast)
                    {

                        AutoTestData.AutomaticSetup.vsetbuttonnum = 3;
                        
                        AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.vsetbuttonnum;
                        
                        AutoTestData.AutomaticSetup.sysindmode = 3;
                        AutoTestData.AutomaticSetup.sysindimp = 1;
                    }
                    else
                    {

                        AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                        
                        AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.vsetbuttonnum;
                        
                        AutoTestData.AutomaticSetup.sysindmode = 1;
                        AutoTestData.AutomaticSetup.sysindimp = 1;
                        AutoTestData.AutomaticSetup.sysindfreq = 300000;
                    }
                }
            }
            else
            {
                if (var.options.GFast)
                {
                    AutoTestData.AutomaticSetup.vmmode = vmmode;

                    AutoTestData.AutomaticSetup.vsetbuttonnum = 3;

                    AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.vsetbuttonnum;

                    AutoTestData.AutomaticSetup.sysindmode = 3;
                    AutoTestData.AutomaticSetup.sysindimp = 1;
                    AutoTestData.AutomaticSetup.sysindfreq = 3000000;
                }
                else
                {
                    AutoTestData.AutomaticSetup.vmmode = vmmode;
                    
                    AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                    
                    AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.vsetbuttonnum;
                    
                    AutoTestData.AutomaticSetup.sysindmode = 1;
                    AutoTestData.AutomaticSetup.sysindimp = 1;
                    AutoTestData.AutomaticSetup.sysindfreq = 300000;
                }
            }
            // Operator name and measurement short name are always refreshed from the current
            // session, whichever branch ran above.
            AutoTestData.AutomaticSetup.operatorname = var.OperatorName;
            AutoTestData.AutomaticSetup.MeasShortName = FFiles.GetShortName(var.measid);

            fb3.Text = txt.GetText(txt.IMPEDANCESTR);
            fb3.Click += fb3_Click;
            fb3.Enabled = true;

            fb5.Text = txt.GetText(txt.FREQENCYSTR);
            fb5.Click += fb5_Click;
            // Frequency entry starts disabled; imp_Click enables it only for mode 9.
            fb5.Enabled = false;

            CreateRedLine(30, 137, 448);

            // Thirteen buttons in four columns at x = 30, 194, 358 and 522. Buttons 10 to 12 share
            // positions with buttons 4, 5 and 6, so only one of each group is shown, depending on
            // GFast.
            sitb = new Button[13];

            sitb[0] = CreateTxtButton("fr0", txt.FR4KHZSTR, 30, 140, 120, 40, f_Click);

            sitb[1] = CreateTxtButton("fr1", txt.FR03MHZSTR, 194, 140, 120, 40, f_Click);

            sitb[2] = CreateTxtButton("fr2", txt.FR06MHZSTR, 194, 182, 120, 40, f_Click);

            sitb[3] = CreateTxtButton("fr3", txt.FR1E5MHZSTR, 194, 224, 120, 40, f_Click);

            sitb[4] = CreateTxtButton("fr4", txt.FR3MHZSTR, 194, 266, 120, 40, f_Click);

            sitb[5] = CreateTxtButton("fr5", txt.FR9MHZSTR, 358, 140, 120, 40, f_Click);

            sitb[6] = CreateTxtButton("fr6", txt.FR12MHZSTR, 358, 182, 120, 40, f_Click);

            sitb[7] = CreateTxtButton("fr7", txt.FR18MHZSTR, 358, 224, 120, 40, f_Click);

            sitb[8] = CreateTxtButton("fr8", txt.FR35MHZSTR, 358, 266, 120, 40, f_Click);

            sitb[9] = CreateTxtButton("fr9", txt.FREQENCYSTR, 522, 140, 120, 40, f_Click);

            sitb[10] = CreateTxtButton("fr10", txt.FR35MHZSTR, 194, 266, 120, 40, f_Click);

            sitb[11] = CreateTxtButton("fr11", txt.FR106MHZSTR, 358, 140, 120, 40, f_Click);

            sitb[12] = CreateTxtButton("fr12", txt.FR212MHZSTR, 358, 182, 120, 40, f_Click);

            // The Enter button is built by hand instead of through CreateTxtButton, so its size,
            // font and location are set here.
            sitenter = new Button();

            sitenter.Name = "sitenter";
            sitenter.Size = new System.Drawing.Size(97, 39);
            sitenter.TabIndex = 7;
            sitenter.Font = new System.Drawing.Font("Tahoma", 14F);
            base.Controls.Add(sitenter);
            sitenter.Text = txt.GetText(txt.ENTERSTR);

            sitenter.Location = new System.Drawing.Point(671, 225);
            sitenter.Click += enter_Click;
            
            txt1 = CreateLabel1("txt1", 14F, txt.GetText(txt.VOICEFREQUENCYSTR), 1, 90, 116);
            txt1.Visible = true;
            txt2 = CreateLabel1("txt2", 14F, txt.GetText(txt.ADSLSTR) + ", " + txt.GetText(txt.HDSLSTR) + ", " + txt.GetText(txt.SHDSLSTR), 1, 254, 116);
            txt2.Visible = true;
            txt3 = CreateLabel1("txt3", 14F, txt.GetText(txt.VDSLSTR), 1, 418, 116);
            txt3.Visible = true;
            txt4 = CreateLabel1("txt4", 14F, txt.GetText(txt.FIXSTR), 1, 582, 116);
            txt4.Visible = true;
            
            // Label placed above the column headings.
            txt5 = CreateLabel1("txt5", 14F, txt.GetText(txt.PREPROGRANGESSTR), 1, 254, 70);
            txt5.Visible = true;

            // In GFast mode buttons 0, 1, 2 and 8 are hidden and buttons 3 to 7 move left to fill
            // the first two columns. Buttons 10 to 12 stay in place. Impedance selection is
            // disabled, so the impedance stays as imp_Click sets it.
            if (var.options.GFast)
            {
                sitb[0].Visible = false;
                sitb[1].Visible = false;
                sitb[2].Visible = false;
                sitb[8].Visible = false;

                sitb[3].Location = new System.Drawing.Point(30, 140);
                sitb[4].Location = new System.Drawing.Point(30, 182);
                sitb[5].Location = new System.Drawing.Point(194, 140);
                sitb[6].Location = new System.Drawing.Point(194, 182);
                sitb[7].Location = new System.Drawing.Point(194, 224);

                txt1.Text = txt.GetText(txt.ADSLSTR);
                txt2.Text = txt.GetText(txt.VDSLSTR);
                txt3.Text = txt.GetText(txt.GFASTSTR);

                SetLabelSize(txt1);
                SetLabelSize(txt2);
                SetLabelSize(txt3);

                fb3.Enabled = false;
            }
            else
            {
                sitb[10].Visible = false;
                sitb[11].Visible = false;
                sitb[12].Visible = false;
            }
            // Marks the stored mode's button. The mode must be 0 to 12, or the array index throws.
            sitb[AutoTestData.AutomaticSetup.sysindmode].BackColor = Const.LGREENBUTTONCOLOR;

            siimp = CreateLabel1("impedance", 14F, " " + txt.GetText(txt.OHM100STR) + " ", 1, 334, 416);

            sifreq = CreateLabel1("fix frequency", 14F, " ", 1, 598, 416);

            // Called once here so the impedance label and the frequency controls match the loaded
            // mode before the form is shown.
            imp_Click();
        }
        /// <summary>
        /// Moves to the next impedance: 100 → 135 → 150 → 100. A value of 600 stays 600, and any
        /// other value becomes 100. imp_Click then applies the mode rules, so in any mode other
        /// than 0, 600 is replaced by 100.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            switch (AutoTestData.AutomaticSetup.sysindimp)
            {
                case 100:
                    siimp.Text = txt.GetText(txt.OHM135STR);
                    AutoTestData.AutomaticSetup.sysindimp = 135;
                    break;
                case 135:
                    siimp.Text = txt.GetText(txt.OHM150STR);
                    AutoTestData.AutomaticSetup.sysindimp = 150;
                    break;
                case 150:
                    siimp.Text = txt.GetText(txt.OHM100STR);
                    AutoTestData.AutomaticSetup.sysindimp = 100;
                    break;
                case 600:
                    siimp.Text = txt.GetText(txt.OHM600STR);
                    AutoTestData.AutomaticSetup.sysindimp = 600;
                    break;
                default:
                    siimp.Text = txt.GetText(txt.OHM100STR);
                    AutoTestData.AutomaticSetup.sysindimp = 100;
                    break;
            }
            imp_Click();
        }

        /// <summary>
        /// Lets the operator type a fixed frequency. The allowed range is 1500000 to 212000000 with
        /// GFast and 100 to 35300000 without it, in the same units as sysindfreq.
        /// </summary>
        private void fb5_Click(object sender, EventArgs e)
        {
            int vtop, vbottom;

            if (var.options.GFast)
            {
                vtop = 212000000;
                vbottom = 1500000;
            }
            else
            {
                vtop = 35300000;
                vbottom = 100;
            }

            // var.SimpleInputInt carries the current value into the dialog and the typed value
            // back out.
            var.SimpleInputInt = AutoTestData.AutomaticSetup.sysindfreq;

            SimpleInput t = new SimpleInput(txt.GetText(txt.FREQENCYSTR) + " " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.FREQENCYSTR), txt.GetText(txt.KHZSTR), true, true, vbottom, vtop, 3);
            t.ShowDialog();
            // The new value is taken only when the dialog returns OK; on Cancel the old frequency
            // stays.
            if (t.DialogResult == DialogResult.OK)
            {
                {
                    AutoTestData.AutomaticSetup.sysindfreq = var.SimpleInputInt;
                }
            }
            t = null;
            // Refreshed in either case. sysindfreq is divided by 1000 for display, so 300000 is
            // shown as "300.000" followed by the kHz text.
            sifreq.Text = (AutoTestData.AutomaticSetup.sysindfreq / 1000.0).ToString("0.000") + " " + txt.GetText(txt.KHZSTR);

            SetLabelSize(sifreq);
        }
        /// <summary>
        /// Applies the rules tied to the selected mode. Mode 9 enables frequency entry and shows
        /// the frequency label. Mode 0 forces 600 ohms, and any other mode turns 600 back into 100.
        /// The final switch limits the impedance to 100, 135, 150 or 600, with anything else
        /// becoming 100.
        /// </summary>
        private void imp_Click()
        {

            if (AutoTestData.AutomaticSetup.sysindmode == 9)
            {
                fb5.Enabled = true;
                sifreq.Visible = true;
                sifreq.Text = (AutoTestData.AutomaticSetup.sysindfreq / 1000.0).ToString("0.000") + " " + txt.GetText(txt.KHZSTR);

                SetLabelSize(sifreq);
            }
            else
            {
                fb5.Enabled = false;
                sifreq.Visible = false;
            }
            if (AutoTestData.AutomaticSetup.sysindmode == 0)
            {
                siimp.Text = txt.GetText(txt.OHM600STR);
                AutoTestData.AutomaticSetup.sysindimp = 600;
            }
            else if (AutoTestData.AutomaticSetup.sysindimp == 600)
            {
                AutoTestData.AutomaticSetup.sysindimp = 100;
            }

            switch (AutoTestData.AutomaticSetup.sysindimp)
            {
                case 100:
                    siimp.Text = txt.GetText(txt.OHM100STR);
                    AutoTestData.AutomaticSetup.sysindimp = 100;
                    break;
                case 135:
                    siimp.Text = txt.GetText(txt.OHM135STR);
                    AutoTestData.AutomaticSetup.sysindimp = 135;
                    break;
                case 150:
                    siimp.Text = txt.GetText(txt.OHM150STR);
                    AutoTestData.AutomaticSetup.sysindimp = 150;
                    break;
                case 600:
                    siimp.Text = txt.GetText(txt.OHM600STR);
                    AutoTestData.AutomaticSetup.sysindimp = 600;
                    break;
                default:
                    siimp.Text = txt.GetText(txt.OHM100STR);
                    AutoTestData.AutomaticSetup.sysindimp = 100;
                    break;
            }
        }
        /// <summary>
        /// Handles all thirteen range buttons. Each button's index selects the frequency stored
        /// from this table: button 0 stores 4000, button 4 stores 3000000, and so on.
        /// </summary>
        private void f_Click(object sender, EventArgs e)
        {
            int[] array = new int[]
            {
                4000,
                300000,
                600000,
                1500000,
                3000000,
                9000000,
                12000000,
                18000000,
                35000000,
                30000000,
                35000000,
                106000000,
                212000000
            };

            // Clears every highlight first, so only the newly chosen button ends up green.
            sitb[0].BackColor =
            sitb[1].BackColor =
            sitb[2].BackColor =
            sitb[3].BackColor =
            sitb[4].BackColor =
            sitb[5].BackColor =
            sitb[6].BackColor =
            sitb[7].BackColor =
            sitb[8].BackColor =
            sitb[9].BackColor =
            sitb[10].BackColor =
            sitb[11].BackColor =
            sitb[12].BackColor = Const.BUTTONCOLOR;

            // If the sender matches no button in the array, index 1 is used.
            sitbnum = 1;

            if (sender.Equals(sitb[0])) sitbnum = 0;
            else if (sender.Equals(sitb[1])) sitbnum = 1;
            else if (sender.Equals(sitb[2])) sitbnum = 2;
            else if (sender.Equals(sitb[3])) sitbnum = 3;
            else if (sender.Equals(sitb[4])) sitbnum = 4;
            else if (sender.Equals(sitb[5])) sitbnum = 5;
            else if (sender.Equals(sitb[6])) sitbnum = 6;
            else if (sender.Equals(sitb[7])) sitbnum = 7;
            else if (sender.Equals(sitb[8])) sitbnum = 8;
            else if (sender.Equals(sitb[9])) sitbnum = 9;
            else if (sender.Equals(sitb[10])) sitbnum = 10;
            else if (sender.Equals(sitb[11])) sitbnum = 11;
            else if (sender.Equals(sitb[12])) sitbnum = 12;

            sitb[sitbnum].BackColor = Const.LGREENBUTTONCOLOR;

            // The same index is written as button number, mode and measurement type, so the three
            // fields always agree after a click.
            AutoTestData.AutomaticSetup.vsetbuttonnum = sitbnum;

            AutoTestData.AutomaticSetup.sysindmode = sitbnum;

            AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.vsetbuttonnum;

            // Runs before the frequency is set. It reads sysindfreq only for mode 9, and mode 9
            // leaves the frequency unchanged, so this order does not show a stale value.
            imp_Click();

            // Button 9 means a typed frequency, so the value entered through fb5 is kept rather
            // than replaced from the table.
            if (sitbnum != 9)
            {
                AutoTestData.AutomaticSetup.sysindfreq = array[sitbnum];
            }
        }
        /// <summary>
        /// Starts the test. hdslmeasrange fills the shared f0, fs and fn fields, so each call's
        /// results must be copied before the next call overwrites them: first into the long* fields
        /// with true, then into the short* fields with false.
        /// </summary>
        private void enter_Click(object sender, EventArgs e)
        {
            AutomaticTest.hdslmeasrange(true);
            
            AutoTestData.longn0 = AutoTestData.f0;
            AutoTestData.longns = AutoTestData.fs;
            AutoTestData.longnn = AutoTestData.fn;
            
            AutomaticTest.hdslmeasrange(false);
            
            AutoTestData.shortn0 = AutoTestData.f0;
            AutoTestData.shortns = AutoTestData.fs;
            AutoTestData.shortnn = AutoTestData.fn;
            
            // Every ready flag is cleared so AutomaticTest starts without results from an earlier
            // run.
            AutoTestData.AutoResults.meas_ready = false;
            
            AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.SYSTEMINDEPENDENTESTSTR);
            
            AutoTestData.AutoResults.meas_ready = false;
            
            
            AutoTestData.AutoResults.nolossresult = true;
            
            AutoTestData.AutoResults.dmm_ready = false;
            AutoTestData.AutoResults.loss_ready = false;
            AutoTestData.AutoResults.loss1ref_ready = false;
            AutoTestData.AutoResults.noise_ready = false;
            AutoTestData.AutoResults.noisepsopho_ready = false;
            AutoTestData.AutoResults.retloss_ready = false;
            AutoTestData.AutoResults.imped_ready = false;
            AutoTestData.AutoResults.balance_ready = false;
            AutoTestData.AutoResults.next_ready = false;
            AutoTestData.AutoResults.fext_ready = false;
            AutoTestData.AutoResults.sn_ready = false;
            AutoTestData.AutoResults.totaldistorsion_ready = false;
            AutoTestData.AutoResults.totaldistorsionpsopho_ready = false;
            AutoTestData.AutoResults.groupdelay_ready = false;
            AutoTestData.AutoResults.jitterfreq_ready = false;
            AutoTestData.AutoResults.eventcounter_ready = false;
            var.dir_type = 1;
            AutoTestData.lsl = 100;
            // AutomaticTest is shown modally, so this line waits until it closes. Setting
            // DialogResult afterwards closes this setup form as well.
            AutomaticTest t3 = new AutomaticTest();
            t3.ShowDialog();
            t3 = null;
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Saves the setup. The operator name is refreshed first. The structure is written only if
        /// SaveCommon succeeds, and the method returns true only when both writes succeed.
        /// </summary>
        protected override bool SaveSetupBin(string dir, string filenev)
        {
            int num = 0;
            AutoTestData.AutomaticSetup.operatorname = var.OperatorName;
            // BVar.OffDisable is 1 while the files are written and is set back to 0 afterwards,
            // whether or not the writes succeeded.
            BVar.OffDisable = 1;
            if (SaveCommon(dir, filenev, false) != 0)
            {
                num = FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, dir, filenev, 1);
            }
            BVar.OffDisable = 0;
            return num != 0;
        }

        /// <summary>
        /// Opens the help page for the key string as a modal dialog. In the constructor helpButton
        /// is disabled, so this runs only if that button is enabled elsewhere.
        /// </summary>
        protected override void help_Click(object sender, EventArgs e)
        {
            HelpDisp helpDisp = new HelpDisp("DPBO_hlp");
            helpDisp.ShowDialog();
            helpDisp = null;
        }

    }
}
