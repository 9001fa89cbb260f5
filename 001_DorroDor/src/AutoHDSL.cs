/*
 * Builds the setup screen for an automatic line test whose mode comes from the constructor's vtype
 * code. It lets the user pick a transmission system from one of several button groups, then starts
 * the test or the parameter editor. The constructor loads the saved automaticsetupstruct or falls
 * back to per-mode defaults, lays out 23 buttons of which only the group for the current vmmode is
 * visible, and highlights the stored selection. Each group's click handler stores the chosen
 * button in vsetbuttonnum, maps it to AutoMeasType, and refreshes the labels through AutoMeasSet
 * and UPDPSet. All of this state lives in the static AutoTestData.AutomaticSetup, so enter_Click,
 * hdslcalc and SaveSetupBin work on whatever the last handler left there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
    /// <summary>
    /// Setup form for the modes labelled ATU-C, HDSL, ISDN and SHDSL in the switches below. Every
    /// chosen setting is written into the shared AutoTestData.AutomaticSetup rather than kept on
    /// the form.
    /// </summary>
    class AutoHDSL : MeasForm
    {
        /// <summary>
        /// Every selectable button on the form, indexed as follows: 0 is Enter, 1-4 the ATU-C
        /// group, 5-6 HDSL, 7-8 ISDN, 9-16 mode 237, 17-20 mode 238 and 21-22 mode 239.
        /// AutomaticSetup.vsetbuttonnum indexes this array directly, so it must stay within 0..22.
        /// </summary>
        private Button[] hdslsetb;
        /// <summary>
        /// Loop counter kept as a field and reused by the constructor and by every group click
        /// handler. A byte is enough for the 23 buttons, and no code reads it after its loop ends.
        /// </summary>
        private byte i;
        /// <summary>
        /// rd shows the downstream rate and gauged the wire gauge; UPDPSet makes both visible only
        /// in ATU-C modes. psd and fr are fixed caption labels.
        /// </summary>
        private Label rd, gauged, psd, fr;
        /// <summary>
        /// Picture loaded from auto\psd.bmp and placed near the psd caption.
        /// </summary>
        private PictureBox ud1;
        /// <summary>
        /// Shows the frequency range of the selected measurement type; AutoMeasSet rewrites it.
        /// </summary>
        private Label frl;
        /// <summary>
        /// Minimum and maximum frequency, copied from stockhdslparstruct[AutoMeasType] each time
        /// AutoMeasSet runs.
        /// </summary>
        int frmin;
        int frmax;
        /// <summary>
        /// Table row for the selected system: 0-3 for the ATU-C buttons, 4 for HDSL and mode 239, 5
        /// for ISDN, 6 and 7 for modes 237 and 238. fb3_Click passes it to RateDownSetup, and
        /// TIHDSLSetClick uses it as the hdsltypeidx row.
        /// </summary>
        int hdsltypeidxval;

        /// <summary>
        /// vtype is the mode code requested by the caller, and it overrides any mode stored in the
        /// saved setup file.
        /// </summary>
        public AutoHDSL(int vtype)
        {
            // The measurement id selects the setup file name through FFiles.GetShortName and is
            // stored as MeasShortName further down.
            var.measid = 111;

            AutoTestData td = new AutoTestData();

            // Only the master flag is turned on. Every other test selection is cleared so this
            // form starts without them, whatever an earlier test form left in the shared setup.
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
            // Cleared when the form is created; nothing on this form sets it back to true.
            AutoTestData.AutoResults.slave_is_present = false;
            
            // The inherited start/stop button is hidden because this form starts the test with the
            // Enter button, hdslsetb[0].
            startstopButton.Visible = false;

            // Created with only the unit text; AutoMeasSet replaces the text with the actual range
            // before the form is shown.
            frl = CreateLabel1("frl", 14, " " + txt.GetText(txt.KHZSTR),0, 453, 194);

            psd=CreateLabel("psd", 14, txt.PSDSTR,0, 377, 120);
            psd.Visible = true;

            fr = CreateLabel("fr", 14, txt.FRSTR, 0, 640, 170);
            fr.Visible = true;

            rd = CreateLabel("msr", 16, txt.AUTOSTR, 1, 334, 416);
            rd.Visible = true;

            gauged = CreateLabel("gsr", 16, txt.AUTOSTR, 1, 598, 416);
            // Hidden until the mode switch below shows it for ATU-C modes.
            gauged.Visible = false;

            automaticsetupstruct via;
            via = new automaticsetupstruct();
            // LoadCommon returns a record number. 0 means no stored setup exists, and any other
            // value is passed on as the record to read from the .stp file.
            int rnum = LoadCommon("\\Stp", FFiles.GetShortName(var.measid) + ".stp", false);

            // No stored setup exists, so the form starts from the defaults for the requested mode.
            // Unlike the later branches, mode 7 keeps Const.DefaultGaugeX100 here, while the other
            // modes use a gauge of 60.
            if (rnum == 0)
            {
                AutoTestData.AutomaticSetup.vmmode = vtype;
                AutoTestData.AutomaticSetup.RateDownNum = 0;
                AutoTestData.AutomaticSetup.GaugeX100 = Const.DefaultGaugeX100;

			    // Each mode sets the initially highlighted button (vsetbuttonnum) and the stock
			    // parameter row (AutoMeasType), then takes the default rate from that row's
			    // bitrate. For example, mode 10 highlights button 7 and reads
			    // stockhdslparstruct[20]. Mode 9 sets nothing and keeps whatever AutomaticSetup
			    // already held.
			    switch(AutoTestData.AutomaticSetup.vmmode)
			    {
			    case 7: //ATU-C
				    AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                    AutoTestData.AutomaticSetup.AutoMeasType = 1;
                    AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
                    break;

                case 107: //F2B ATU-C
                    AutoTestData.AutomaticSetup.GaugeX100 = 60;
				    AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                    AutoTestData.AutomaticSetup.AutoMeasType = 1;
                    AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
                    break;

			    case 8: //HDSL
			    case 108: //F2B HDSL
                    AutoTestData.AutomaticSetup.GaugeX100 = 60;
                    AutoTestData.AutomaticSetup.vsetbuttonnum = 5;
                    AutoTestData.AutomaticSetup.AutoMeasType = 18;
                    AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
                    break;

			    case 9:
				    break;

			    case 10: //ISDN
                    AutoTestData.AutomaticSetup.GaugeX100 = 60;
				    AutoTestData.AutomaticSetup.vsetbuttonnum = 7;
                    AutoTestData.AutomaticSetup.AutoMeasType = 20;
                    AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
				    break;

			    case 237: //SHDSL16TCPAM ATU-C
                    AutoTestData.AutomaticSetup.GaugeX100 = 60;
				    AutoTestData.AutomaticSetup.vsetbuttonnum = 9;
                    AutoTestData.AutomaticSetup.AutoMeasType = 2;
                    AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
				    break;

			    case 238: //SHDSL32TCPAM ATU-C
                    AutoTestData.AutomaticSetup.GaugeX100 = 60;
				    AutoTestData.AutomaticSetup.vsetbuttonnum = 17;
                    AutoTestData.AutomaticSetup.AutoMeasType = 12;
                    AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
				    break;

			    case 239: //HDSL4WIRE4
                    AutoTestData.AutomaticSetup.GaugeX100 = 60;
				    AutoTestData.AutomaticSetup.vsetbuttonnum = 21;
                    AutoTestData.AutomaticSetup.AutoMeasType = 18;
                    AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
				    break;
                }
			}
			else
			{
				// A non-zero return means the struct was read. The whole stored setup then
				// replaces AutomaticSetup, and only then does t02tcopy run.
				if(FileIO.ReadStructFromFile<automaticsetupstruct>(out via, "\\Stp", FFiles.GetShortName(var.measid) + ".stp", rnum) != 0)
				{
					AutoTestData.AutomaticSetup = via;
                    AutomaticTest.t02tcopy();
                    // The stored setup was saved for a different mode, so its button index and
                    // measurement type belong to another group. Both are reset to the requested
                    // mode's defaults; other stored fields, such as the gauge for mode 7, are
                    // kept.
                    if (AutoTestData.AutomaticSetup.vmmode != vtype)
					{
						AutoTestData.AutomaticSetup.vmmode = vtype;
						AutoTestData.AutomaticSetup.RateDownNum = 0;
						switch(AutoTestData.AutomaticSetup.vmmode)
						{
							case 7: //ATU-C
								AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                                AutoTestData.AutomaticSetup.AutoMeasType = 1;
                                AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
								break;
                            case 107: //F2B ATU-C
                                AutoTestData.AutomaticSetup.GaugeX100 = 60;
								AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                                AutoTestData.AutomaticSetup.AutoMeasType = 1;
                                AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
								break;
							case 8:  //HDSL
							case 108: //F2B HDSL
                                AutoTestData.AutomaticSetup.GaugeX100 = 60;
                                AutoTestData.AutomaticSetup.vsetbuttonnum = 5;
                                AutoTestData.AutomaticSetup.AutoMeasType = 18;
                                AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
								break;
							case 9:
								break;
							case 10: //ISDN
                                AutoTestData.AutomaticSetup.GaugeX100 = 60;
								AutoTestData.AutomaticSetup.vsetbuttonnum = 7;
                                AutoTestData.AutomaticSetup.AutoMeasType = 20;
                                AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
								break;
							case 237: //SHDSL16TCPAM ATU-C
                                AutoTestData.AutomaticSetup.GaugeX100 = 60;
								AutoTestData.AutomaticSetup.vsetbuttonnum = 9;
                                AutoTestData.AutomaticSetup.AutoMeasType = 2;
                                AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
								break;
							case 238: //SHDSL32TCPAM ATU-C
                                AutoTestData.AutomaticSetup.GaugeX100 = 60;
								AutoTestData.AutomaticSetup.vsetbuttonnum = 17;
                                AutoTestData.AutomaticSetup.AutoMeasType = 12;
                                AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
								break;
							case 239: //HDSL4WIRE4
                                AutoTestData.AutomaticSetup.GaugeX100 = 60;
								AutoTestData.AutomaticSetup.vsetbuttonnum = 21;
                                AutoTestData.AutomaticSetup.AutoMeasType = 18;
                                AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
								break;
						}
					}
				}
				else
				{
					// The record number was non-zero but the struct could not be read, so the
					// defaults are rebuilt. In this branch every mode, ATU-C included, starts with
					// gauge 60.
					AutoTestData.AutomaticSetup.vmmode = vtype;
					AutoTestData.AutomaticSetup.RateDownNum = 0;
                    AutoTestData.AutomaticSetup.GaugeX100 = 60;

					switch(AutoTestData.AutomaticSetup.vmmode)
					{
						case 7: //ATU-C
                        case 107: //F2B ATU-C
                            AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
                            AutoTestData.AutomaticSetup.AutoMeasType = 1;
                            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
							break;
						case 8:  //HDSL
						case 108: //F2B HDSL
							AutoTestData.AutomaticSetup.vsetbuttonnum = 5;
                            AutoTestData.AutomaticSetup.AutoMeasType = 18;
                            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
							break;
						case 9:
							break;
						case 10: //ISDN
							AutoTestData.AutomaticSetup.vsetbuttonnum = 7;
                            AutoTestData.AutomaticSetup.AutoMeasType = 20;
                            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
							break;
						case 237: //SHDSL16TCPAM ATU-C
							AutoTestData.AutomaticSetup.vsetbuttonnum = 9;
                            AutoTestData.AutomaticSetup.AutoMeasType = 2;
                            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
							break;
						case 238: //SHDSL32TCPAM ATU-C
							AutoTestData.AutomaticSetup.vsetbuttonnum = 17;
                            AutoTestData.AutomaticSetup.AutoMeasType = 12;
                            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
							break;
						case 239: //HDSL4WIRE4
							AutoTestData.AutomaticSetup.vsetbuttonnum = 21;
                            AutoTestData.AutomaticSetup.AutoMeasType = 18;
                            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
							break;
					}
				}
			}

            // The operator name and short measurement name are overwritten after loading, so the
            // values from a stored file are not kept.
            AutoTestData.AutomaticSetup.operatorname = var.OperatorName;
            AutoTestData.AutomaticSetup.MeasShortName = FFiles.GetShortName(var.measid);

			
		// Second pass over the final mode. It sets the table row, form name and title, and for
		// ATU-C modes it wires the rate (fb3) and gauge (fb5) buttons. The other modes blank or
		// leave those buttons without handlers, and HDSL, ISDN and modes 237-239 force the gauge
		// back to 60 even if a stored file held another value.
		switch(AutoTestData.AutomaticSetup.vmmode)
		{
		case 7: //ATU-C
		case 107: //F2B ATU-C
				// Row 0 is set even when the stored selection is button 2, 3 or 4, whose handler
				// uses rows 1-3; the row changes only after a button in the group is clicked.
				this.hdsltypeidxval = 0;
				this.Name = "SHDSL";
				this.HeadMenu.Text = txt.GetText(txt.SHDSL_16_32STR);
				// Re-derived from the stock table, so a rate that was chosen in RateDownSetup and
				// saved earlier is replaced by the default bitrate of the current measurement
				// type.
				AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;

                fb3.Text = txt.GetText(txt.RATE_DNSTR);
                fb5.Text = txt.GetText(txt.GAUGESTR);

                // GaugeX100 holds hundredths of a millimetre, so 60 is shown as "0.6 mm" and 40 as
                // "0.4 mm".
                gauged.Text = (((float)AutoTestData.AutomaticSetup.GaugeX100) / 100).ToString("0.0") + " mm";
                SetLabelSize(gauged);
                gauged.Visible = true;

				fb3.Text = txt.GetText(txt.RATE_DNSTR);
				fb3.Click +=new EventHandler(fb3_Click);
                fb3.Enabled = true;

                fb5.Text = txt.GetText(txt.GAUGESTR);
                fb5.Click +=new EventHandler(fb5_Click);
                fb5.Enabled = true;

				break;
			case 8:  //HDSL
			case 108:  //F2B HDSL
                AutoTestData.AutomaticSetup.GaugeX100 = 60;
                this.hdsltypeidxval = 4;
				this.Name = "HDSL";
				this.HeadMenu.Text = txt.GetText(txt.HDSLMENUSTR);
				AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;

				fb3.Text = "";
				fb5.Text = "";
				break;

			case 9:
				break;
			
			case 10: //ISDN
                AutoTestData.AutomaticSetup.GaugeX100 = 60;
                this.hdsltypeidxval = 5;
				this.Name = "ISDN";
				this.HeadMenu.Text = txt.GetText(txt.ISDNMENUSTR);
				AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;

				fb3.Text = "";
				fb5.Text = "";
				break;

			case 237: //SHDSL16TCPAM ATU-C
                AutoTestData.AutomaticSetup.GaugeX100 = 60;
                this.hdsltypeidxval = 6;
				this.Name = "SHDSL";
				this.HeadMenu.Text = txt.GetText(txt.SHDSL16TCPAMITUSTR);
				break;

			case 238: //SHDSL32TCPAM ATU-C
                AutoTestData.AutomaticSetup.GaugeX100 = 60;
                this.hdsltypeidxval = 7;
				this.Name = "SHDSL";
				this.HeadMenu.Text = txt.GetText(txt.SHDSL32TCPAMITUSTR);
				break;

			case 239: //HDSL4WIRE4
                AutoTestData.AutomaticSetup.GaugeX100 = 60;
				this.hdsltypeidxval = 4;
				this.Name = "HDSL";
				this.HeadMenu.Text = txt.GetText(txt.HDSLMENUSTR);
				break;
			}
			// Parameter-edit mode 2 prefixes the title. The same flag makes enter_Click open the
			// parameter editor instead of running the test.
			if (AutoTestData.pareditmode == 2)
			    this.HeadMenu.Text = txt.GetText(txt.PAREDITSTR) + " " + this.HeadMenu.Text;

            // The "00" format pads to at least two digits, so a rate of 5 shows as "05" and 2048
            // stays "2048".
            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            rd.Enabled = true;

			// All 23 buttons are created first with the same size, font and an empty caption. The
			// group loops below then give each index range its own size, position, handler and
			// visibility.
			this.hdslsetb = new Button[23];
			for(this.i = 0; this.i < 23; this.i++)
			{
				this.hdslsetb[this.i] = new Button();
				this.hdslsetb[this.i].Name = "hdslsetb" + this.i.ToString();
				this.hdslsetb[this.i].Size = new Size(97, 39);
				// Tab order follows the array: Enter gets 6 and the last button gets 28.
				this.hdslsetb[this.i].TabIndex = 6 + i;
				this.hdslsetb[this.i].Font = new Font("Tahoma", 14, FontStyle.Regular );
				this.Controls.Add(this.hdslsetb[this.i]);

				this.hdslsetb[this.i].Text = "";
			}

			this.hdslsetb[0].Text = txt.GetText(txt.ENTERSTR);
		    this.hdslsetb[0].Location = new Point(671,307);
		    this.hdslsetb[0].Click += new EventHandler(this.enter_Click);
            this.hdslsetb[0].BackColor = Const.BUTTONCOLOR;

			int hdsltypeidxrow;

		    // Buttons 1-4 form the ATU-C group, stacked 42 pixels apart from y=55, so button 3
		    // lands at 55 + 2*42 = 139. They are visible only in modes 7 and 107.
		    for(this.i = 1; this.i < 5; this.i++)
			    {
				    this.hdslsetb[this.i].Size = new Size(149, 39);
				    this.hdslsetb[this.i].Click += new EventHandler(this.SHDSLSetClick);
				    this.hdslsetb[this.i].Location = new Point(129, 55 + (i - 1) * 42);
                    this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;

				    if((AutoTestData.AutomaticSetup.vmmode == 7) || AutoTestData.AutomaticSetup.vmmode == 107)
					    this.hdslsetb[this.i].Visible = true;
				    else
					    this.hdslsetb[this.i].Visible = false;
			    }
			    this.hdslsetb[1].Text = txt.GetText(txt.SHDSL_TC16STR);
			    this.hdslsetb[2].Text = txt.GetText(txt.SHDSL_TC32STR);
			    this.hdslsetb[3].Text = txt.GetText(txt.SHDSL_TC16STR) + " " + txt.GetText(txt.WIRE4STR);
			    this.hdslsetb[4].Text = txt.GetText(txt.SHDSL_TC32STR) + " " + txt.GetText(txt.WIRE4STR);
				
			    // Buttons 5-6 form the HDSL group at x=27 starting at y=97, so button 6 sits at
			    // 139. They are visible only for modes 8 and 108.
			    for(this.i = 5; this.i < 7; this.i++)
			    {
				    this.hdslsetb[this.i].Size = new Size(149, 39);
				    this.hdslsetb[this.i].Click += new EventHandler(this.HDSLSetClick);
				
				    if(this.i < 14)
						    this.hdslsetb[this.i].Location = new Point(27, 97 + (i - 5) * 42);
				    else
						    this.hdslsetb[this.i].Location = new Point(206, 97 + (i - 5) * 42);
				
				    this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;

				    if(AutoTestData.AutomaticSetup.vmmode == 8 || AutoTestData.AutomaticSetup.vmmode == 108)
					    this.hdslsetb[this.i].Visible = true;
				    else
					    this.hdslsetb[this.i].Visible = false;
			    }

			    this.hdslsetb[5].Text = txt.GetText(txt.HDSL_2B1QSTR);
			    this.hdslsetb[6].Text = txt.GetText(txt.HDSL_CAPSTR);
			
			    // The ISDN group, buttons 7-8, is visible only for mode 10 and shares the HDSL
			    // group's vertical spacing.
			    for(this.i = 7; this.i < 9; this.i++)
			    {
				    this.hdslsetb[this.i].Size = new Size(149, 39);
				    this.hdslsetb[this.i].Click += new EventHandler(this.ISDNSetClick);
				    this.hdslsetb[this.i].Location = new Point(129, 97 + (i - 7) * 42);
                    this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;

                    if (AutoTestData.AutomaticSetup.vmmode == 10)
					    this.hdslsetb[this.i].Visible = true;
				    else
					    this.hdslsetb[this.i].Visible = false;
			    }

			    this.hdslsetb[7].Text = txt.GetText(txt.BASICRATESTR);
			    this.hdslsetb[8].Text = txt.GetText(txt.PRIMARYRATESTR);

                // Buttons 9-16 belong to mode 237. Each caption is the stock bitrate of the
                // measurement type found in hdsltypeidx row 6, column i-9, so button 9 shows the
                // rate of hdsltypeidx[6,0]. TISHDSLSetClick uses the same row and column rule,
                // which keeps each caption matched to the type its click selects.
                hdsltypeidxrow = 6;
			    for(this.i = 9; this.i < 17; this.i++)
			    {
				    // All eight buttons share one Name string. For mode 237, enter_Click copies
				    // this Name, not the rate caption, into Systemname.
				    this.hdslsetb[this.i].Name = txt.GetText(txt.SHDSL16TCPAM_STR);
				    this.hdslsetb[this.i].Size = new Size(149, 39);
				    this.hdslsetb[this.i].Click += new EventHandler(this.TISHDSLSetClick);
				    this.hdslsetb[this.i].Location = new Point(129, 73 + (i - 9) * 42);
                    this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;

				    if(AutoTestData.AutomaticSetup.vmmode == 237)
					    this.hdslsetb[this.i].Visible = true;
				    else
					    this.hdslsetb[this.i].Visible = false;

				    this.hdslsetb[this.i].Text = AutoTestData.stockhdslparstruct[AutoTestData.hdsltypeidx[hdsltypeidxrow, i - 9]].bitrate.ToString() + txt.GetText(txt.KBITPROSECSTR);
				
			    }

                // Buttons 17-20 belong to mode 238 and read row 7 of hdsltypeidx, columns 0-3,
                // mirroring TISHDSL32SetClick.
                hdsltypeidxrow = 7;
			    for(this.i = 17; this.i < 21; this.i++)
			    {
				    this.hdslsetb[this.i].Name = txt.GetText(txt.SHDSL32TCPAM_STR);
				    this.hdslsetb[this.i].Size = new Size(149, 39);
				    this.hdslsetb[this.i].Click += new EventHandler(this.TISHDSL32SetClick);
				    this.hdslsetb[this.i].Location = new Point(129, 73 + (i - 17) * 42);
                    this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;

				    if(AutoTestData.AutomaticSetup.vmmode == 238)
					    this.hdslsetb[this.i].Visible = true;
				    else
					    this.hdslsetb[this.i].Visible = false;

				    this.hdslsetb[this.i].Text = AutoTestData.stockhdslparstruct[AutoTestData.hdsltypeidx[hdsltypeidxrow, i - 17]].bitrate.ToString() + txt.GetText(txt.KBITPROSECSTR);
				
			    }

			    // Buttons 21-22 belong to mode 239 and reuse the HDSL captions; TIHDSLSetClick
			    // maps them through hdsltypeidx row 4.
			    for(this.i = 21; this.i < 23; this.i++)
			    {
				    this.hdslsetb[this.i].Size = new Size(149, 39);
				    this.hdslsetb[this.i].Click += new EventHandler(this.TIHDSLSetClick);
				    this.hdslsetb[this.i].Location = new Point(129, 73 + (i - 21) * 42);
                    this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;

				    if(AutoTestData.AutomaticSetup.vmmode == 239)
					    this.hdslsetb[this.i].Visible = true;
				    else
					    this.hdslsetb[this.i].Visible = false;
			    }
			    this.hdslsetb[21].Text = txt.GetText(txt.HDSL_2B1QSTR);
			    this.hdslsetb[22].Text = txt.GetText(txt.HDSL_CAPSTR);

			ud1=CreatePicFromFile("pud1", "auto\\psd.bmp", 383, 143);
			ud1.Visible = true;

			// Highlights the stored or default selection. vsetbuttonnum must be within 0..22 here
			// because it indexes the button array directly, and mode 9 leaves it at whatever value
			// it already had.
			this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
            
            // Cleared a second time because the stored setup copied in above may have set these
            // flags again.
            AutoTestData.AutomaticSetup.totaldistorsionb = false;
            AutoTestData.AutomaticSetup.groupdelayb = false;
            AutoTestData.AutomaticSetup.jitterfreqb = false;
            AutoTestData.AutomaticSetup.eventcounterb = false;
            AutoTestData.AutomaticSetup.dialneedb = false;
         
            // Both calls read the final AutomaticSetup. AutoMeasSet fills the frequency label from
            // AutoMeasType, and UPDPSet then shows or hides the rate and gauge labels for the
            // mode.
            AutoMeasSet();
            UPDPSet();
		}
        /// <summary>
        /// Attached only in ATU-C modes. It opens RateDownSetup modally with the current rate and
        /// table row, then takes ratevalue and ratevalb after the dialog closes, without checking
        /// how it was closed. The new rate is shown and both label helpers rerun.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            RateDownSetup ratedpset = new RateDownSetup(AutoTestData.AutomaticSetup.RateDownVal, this.hdsltypeidxval);
            ratedpset.ShowDialog();
            AutoTestData.AutomaticSetup.RateDownVal = ratedpset.ratevalue;
            AutoTestData.AutomaticSetup.RateDownNum = ratedpset.ratevalb;
            ratedpset = null;
            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            AutoMeasSet();
            UPDPSet(); 
        }

        /// <summary>
        /// Follows the same pattern for the wire gauge. The GaugeSetup result replaces GaugeX100
        /// unconditionally, and that value later selects the coefficient set in hdslcalc.
        /// </summary>
        private void fb5_Click(object sender, EventArgs e)
        {
            GaugeSetup gaugedpset = new GaugeSetup(AutoTestData.AutomaticSetup.GaugeX100);
            gaugedpset.ShowDialog();
            AutoTestData.AutomaticSetup.GaugeX100 = gaugedpset.gaugevalue;
            gaugedpset = null;
            gauged.Text = (((float)AutoTestData.AutomaticSetup.GaugeX100) / 100).ToString("0.0") + " mm";
            SetLabelSize(gauged);
            AutoMeasSet();
            UPDPSet(); 
        }

        /// <summary>
        /// Shows the rate and gauge labels and enables fb3/fb5 only for ATU-C modes 7 and 107;
        /// every other listed mode hides both labels. This method never disables fb3 or fb5.
        /// </summary>
        protected void UPDPSet()
        {
            switch(AutoTestData.AutomaticSetup.vmmode)
            {
                case 7://ATU-C
                case 107://F2B ATU-C
                    rd.Visible = true;
                    fb3.Enabled = true;
                    fb5.Enabled = true;
                    gauged.Visible = true;
                    break;
                case 8://HDSL
                case 108://F2B HDSL
                    rd.Visible = false;
                    gauged.Visible = false;
                    break;
                case 9:
                    break;
                case 10://ISDN
                    rd.Visible = false;
                    gauged.Visible = false;
                    break;
                case 237://SHDSL16TCPAM ATU-C
                case 238://SHDSL32TCPAM ATU-C
                case 239://HDSL4WIRE4
                    rd.Visible = false;
                    gauged.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Reads the minimum and maximum frequency of stockhdslparstruct[AutoMeasType] and
        /// right-aligns each in six characters. For example, 0 and 400 become "     0 -   400"
        /// followed by the unit text. It must run after AutoMeasType changes for the label to match
        /// the selection.
        /// </summary>
        protected void AutoMeasSet()
        {
            frmin = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minfreq;
            frmax = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].maxfreq;

            string frmin1 = frmin.ToString();
            frmin1 = frmin1.PadLeft(6, ' ');

            string frmax1 = frmax.ToString();
            frmax1 = frmax1.PadLeft(6, ' ');

            frl.Text = frmin1 + " -" + frmax1 + txt.GetText(txt.KHZSTR);
            SetLabelSize(frl);
            frl.Visible = true;
        }

        /// <summary>
        /// The loop records which ISDN button sent the click and resets the whole group to the
        /// normal colour, then the chosen button turns green. Button 7 selects measurement type 20
        /// and button 8 selects type 21, and both use table row 5.
        /// </summary>
        private void ISDNSetClick(object sender, EventArgs e)
        {
			for(this.i = 7; this.i < 9; this.i++)
			{
				if(sender.Equals(this.hdslsetb[this.i]))
					AutoTestData.AutomaticSetup.vsetbuttonnum = this.i;
				
				this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;
			}
			
			this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
				
		    switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
		    {
                case 7:
                    AutoTestData.AutomaticSetup.AutoMeasType = 20;
                    this.hdsltypeidxval = 5;
                    break;
                case 8:
                    AutoTestData.AutomaticSetup.AutoMeasType = 21;
                    this.hdsltypeidxval = 5;
                    break;
		    }

            // The rate follows the newly chosen type, so a rate picked in an earlier dialog is
            // discarded.
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
            AutoMeasSet();
            UPDPSet();
		}

        /// <summary>
        /// Button 5 selects type 18 and button 6 selects type 19, both with table row 4. The rd
        /// label is rewritten even though UPDPSet keeps it hidden in HDSL modes.
        /// </summary>
        private void HDSLSetClick(object sender, EventArgs e)
        {
			for(this.i = 5; this.i < 7; this.i++)
			{
				if(sender.Equals(this.hdslsetb[this.i]))
					AutoTestData.AutomaticSetup.vsetbuttonnum = this.i;
				
				this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;
			}
			
			this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
				
		    switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
		    {
                case 5:
                    AutoTestData.AutomaticSetup.AutoMeasType = 18;
                    this.hdsltypeidxval = 4;
                    break;
                case 6:
                    AutoTestData.AutomaticSetup.AutoMeasType = 19;
                    this.hdsltypeidxval = 4;
                    break;
		    }

            // AutoMeasSet reads only AutoMeasType, so calling it before RateDownVal is updated
            // produces the same label.
            AutoMeasSet();
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;

            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            UPDPSet();
		    }

        /// <summary>
        /// Maps buttons 1-4 to measurement types 1, 11, 22 and 32, SystemnameNr 1-4 and table rows
        /// 0-3; for example, button 3 gives type 22, SystemnameNr 3 and row 2. Colours are reset in
        /// the loop, and the green highlight is applied only after the switch.
        /// </summary>
        private void SHDSLSetClick(object sender, EventArgs e)
        {
			for(this.i = 1; this.i < 5; this.i++)
			{
				if(sender.Equals(this.hdslsetb[this.i]))
					AutoTestData.AutomaticSetup.vsetbuttonnum = this.i;
				
				this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;
			}

            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 1:
                    AutoTestData.AutomaticSetup.AutoMeasType = 1;
                    AutoTestData.AutomaticSetup.SystemnameNr = 1;
                    this.hdsltypeidxval = 0;
                    break;
                case 2:
                    AutoTestData.AutomaticSetup.AutoMeasType = 11;
                    AutoTestData.AutomaticSetup.SystemnameNr = 2;
                    this.hdsltypeidxval = 1;
                    break;
                case 3:
                    AutoTestData.AutomaticSetup.AutoMeasType = 22;
                    AutoTestData.AutomaticSetup.SystemnameNr = 3;
                    this.hdsltypeidxval = 2;
                    break;
                case 4:
                    AutoTestData.AutomaticSetup.AutoMeasType = 32;
                    AutoTestData.AutomaticSetup.SystemnameNr = 4;
                    this.hdsltypeidxval = 3;
                    break;
            }

			this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
				
            AutoMeasSet();
            // Resets the rate to the new type's stock bitrate and shows it, dropping any rate
            // chosen earlier in RateDownSetup.
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;

            rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
            SetLabelSize(rd);
            UPDPSet();
		}	

        /// <summary>
        /// The measurement type is looked up in a table rather than fixed per button. Button 12
        /// gives column 12-9 = 3, so AutoMeasType becomes hdsltypeidx[6,3], the same entry whose
        /// bitrate the constructor printed on that button.
        /// </summary>
        private void TISHDSLSetClick(object sender, EventArgs e)
        {
            int hdsltypeidxrow = 6;
			for(this.i = 9; this.i < 17; this.i++)
			{
				if(sender.Equals(this.hdslsetb[this.i]))
					AutoTestData.AutomaticSetup.vsetbuttonnum = this.i;
				
				this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;
			}

            this.hdsltypeidxval = 6;
            AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.hdsltypeidx[hdsltypeidxrow, AutoTestData.AutomaticSetup.vsetbuttonnum - 9];
			this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
				
            AutoMeasSet();
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
            // The rate is updated but rd is not rewritten; UPDPSet keeps rd hidden in this mode.
            UPDPSet();
		}

        /// <summary>
        /// Uses the same lookup with row 7 and columns 0-3, so button 19 selects hdsltypeidx[7,2].
        /// </summary>
        private void TISHDSL32SetClick(object sender, EventArgs e)
        {
            int hdsltypeidxrow = 7;
			for(this.i = 17; this.i < 21; this.i++)
			{
				if(sender.Equals(this.hdslsetb[this.i]))
					AutoTestData.AutomaticSetup.vsetbuttonnum = this.i;
				
				this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;
			}

            this.hdsltypeidxval = 7;
            AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.hdsltypeidx[hdsltypeidxrow, AutoTestData.AutomaticSetup.vsetbuttonnum - 17];
			this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
				
            AutoMeasSet();
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
            UPDPSet();
		}

        /// <summary>
        /// Uses hdsltypeidxval as the row, so it must be set to 4 before the lookup. Buttons 21 and
        /// 22 then select hdsltypeidx[4,0] and hdsltypeidx[4,1].
        /// </summary>
        private void TIHDSLSetClick(object sender, EventArgs e)
        {
			for(this.i = 21; this.i < 23; this.i++)
			{
				if(sender.Equals(this.hdslsetb[this.i]))
					AutoTestData.AutomaticSetup.vsetbuttonnum = this.i;
				
				this.hdslsetb[this.i].BackColor = Const.BUTTONCOLOR;
			}

            this.hdsltypeidxval = 4;
            AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.hdsltypeidx[this.hdsltypeidxval, AutoTestData.AutomaticSetup.vsetbuttonnum - 21];
			this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
				
            AutoMeasSet();
            AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockhdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].bitrate;
            UPDPSet();
		}

		/// <summary>
		/// Builds the frequency-response limit table in AutoTestData.t.freqresplim for the selected
		/// type and gauge. hdslmeasrange runs twice, with true and then false, and f0/fs/fn are
		/// copied into the long* and short* fields after each call. The copies must happen between
		/// the calls because both calls leave their results in the same f0, fs and fn.
		/// </summary>
		public void hdslcalc()
		{
		    AutomaticTest.hdslmeasrange(true);
		    AutoTestData.longn0 = AutoTestData.f0;
		    AutoTestData.longns = AutoTestData.fs;
		    AutoTestData.longnn = AutoTestData.fn;
		    AutomaticTest.hdslmeasrange(false);
		    AutoTestData.shortn0 = AutoTestData.f0;
		    AutoTestData.shortns = AutoTestData.fs;
		    AutoTestData.shortnn = AutoTestData.fn;

		    float a = 0, b = 0, c = 0;
		    double d;
		    int i, j;
		    short[] df = new short[10];

		    // A zero maxfreq is derived from linerate / maxbitload plus 0.9, then truncated. For
		    // example, 2049/4 = 512.25 gives 513, while 2048/4 = 512 stays 512, so any fraction
		    // above 0.1 rounds up.
		    if (AutoTestData.t.maxfreq == 0)
                AutoTestData.t.maxfreq = (short)((float)AutoTestData.t.linerate / (float)AutoTestData.t.maxbitload + 0.9);

		    // short.MinValue marks every cell as empty. Only rows 0-3, columns 0-5 are filled
		    // below, and rows 2 and 3 keep the marker in column 0.
		    for(i = 0; i < 10; i++)
		      for(j = 0; j < 16; j++)
			      AutoTestData.t.freqresplim[i,j] = short.MinValue;

		    // Six frequency points at 10, 20, 40, 60, 80 and 100 percent of maxfreq, truncated to
		    // short; maxfreq 400 gives 40, 80, 160, 240, 320 and 400. Entries 6-9 of df stay 0 and
		    // are not read.
		    df[0] = (short)(AutoTestData.t.maxfreq/10.0);
		    df[1] = (short)(AutoTestData.t.maxfreq/5.0);
		    df[2] = (short)(AutoTestData.t.maxfreq*2.0/5.0);
		    df[3] = (short)(AutoTestData.t.maxfreq*3.0/5.0);
		    df[4] = (short)(AutoTestData.t.maxfreq*4.0/5.0);
		    df[5] = AutoTestData.t.maxfreq;

            // Each gauge, in hundredths of a millimetre, picks the coefficients a, b and c of the
            // curve a + b*sqrt(f) + c*f. For any other gauge value, a, b and c stay 0.
            switch (AutoTestData.AutomaticSetup.GaugeX100)
            {
                case 40:
                    a = 6.11339f;
                    b = 0.1617f;
                    c = 0.00994f;
                    break;
                case 50:
                    a = 4.440835f;
                    b = 0.2483f;
                    c = 0.00472f;
                    break;
                case 60:
                    a = 3.260576f;
                    b = 0.21f;
                    c = 0.00525f;
                    break;
                case 80:
                    a = 1.89951f;
                    b = 0.23f;
                    c = 0.00269f;
                    break;
                case 90:
                    a = 1.601479f;
                    b = 0.175f;
                    c = 0.0035f;
                    break;
                case 120:
                    a = 0.94225f;
                    b = 0.1655f;
                    c = 0.00194f;
                    break;
            }


            // d rescales the value el04/1000 by the ratio of the gauge-40 curve (the same
            // constants as case 40) to the selected curve, both evaluated at maxfreq/2. With gauge
            // 40 the ratio is exactly 1, so d equals el04/1000.
            d = AutoTestData.t.el04/1000.0 * (6.113395 + 0.1617 * System.Math.Sqrt(AutoTestData.t.maxfreq / 2.0) + 0.00994 * AutoTestData.t.maxfreq / 2.0) / (a + b * System.Math.Sqrt(AutoTestData.t.maxfreq / 2.0) + c * AutoTestData.t.maxfreq / 2.0);
            // Row 1, columns 1-5, holds the selected curve at each df point, scaled by d and by
            // 100 before truncation to short. Column 0 then copies column 1 so the first point
            // also has a value.
            for (i = 1; i < 6; i++)
            {
                AutoTestData.t.freqresplim[1, i] = (short)(d * ((a + b * System.Math.Sqrt(df[i])) + c * df[i]) * 100.0);

            }
            AutoTestData.t.freqresplim[1, 0] = AutoTestData.t.freqresplim[1, 1];


            // a, b and c are reused as the coefficients of the row 3 limit 10*(a + b/(df - c)).
            // With c = -0.8 the divisor is df + 0.8, so df = 40 gives 10*(158 + 3800/40.8), about
            // 2511.
            a = 158;
            b = 3800;
            c = -0.8f;

		    // Row 0 holds the frequency points themselves. Row 2 is a fixed 600 and row 3 is the
		    // curve above, both from column 1 on, which leaves column 0 at short.MinValue.
		    for(i = 0; i < 6; i++)
		    {
			    AutoTestData.t.freqresplim[0,i] = df[i];

			    if(i != 0)
				    AutoTestData.t.freqresplim[2,i] = 600;

			    if(i != 0)
				    AutoTestData.t.freqresplim[3,i] = (short)(10.0 * (a + b/(df[i] - c)));
		    }
		}

        /// <summary>
        /// When spectrcalc is set, this only builds the spectrum reference template and flags it
        /// ready; otherwise it prepares and launches the selected test or editor. In both cases the
        /// form closes afterwards.
        /// </summary>
        private void enter_Click(object sender, EventArgs e)
		{
            if (AutoTestData.spectrcalc)
            {
                AutoTestData.spreftemplate();
                AutoTestData.spectrcalc_ready = 1;
            }
            else
            {
                // tshcopy receives the chosen AutoMeasType before hdslcalc reads maxfreq,
                // linerate, maxbitload and el04 from AutoTestData.t and writes freqresplim.
                AutomaticTest.tshcopy(AutoTestData.AutomaticSetup.AutoMeasType);
                hdslcalc();

                // Systemname comes from the selected button's caption, except in modes 237 and
                // 238. Their captions are bit rates, so the shared group Name is used instead.
                switch (AutoTestData.AutomaticSetup.vmmode)
                {
                    case 7:  //ATU-C
                    case 8:  //HDSL
                    case 10: //ISDN
                    case 107:  //ATU-C F2B
                    case 108:  //HDSL F2B
                    case 239: //HDSL4WIRE4
                        AutoTestData.AutomaticSetup.Systemname = this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].Text;
                        break;
                    case 237: //SHDSL16TCPAM ATU-C
                    case 238: //SHDSL32TCPAM ATU-C
                        AutoTestData.AutomaticSetup.Systemname = this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].Name;
                        break;
                    case 9:
                        break;
                }

                // Every ready flag is cleared and nolossresult is set, so no result from an
                // earlier run is marked ready when the next step starts.
                AutoTestData.AutomaticSetup.loss1refb = false;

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

                // In parameter-edit mode, ParEdit is opened in Modify mode instead of measuring.
                // It uses the Hdsl edit type for HDSL, ISDN and mode 239, and the Shdsl type for
                // ATU-C and modes 237/238. lsl is set to 100 for the call and set back to 0
                // afterwards.
                if (AutoTestData.pareditmode == 2)
                {
                    var.dir_type = 1;
                    AutoTestData.lsl = 100;

                    switch (AutoTestData.AutomaticSetup.vmmode)
                    {
                        case 8:  //HDSL
                        case 10: //ISDN
                        case 108:  //HDSL F2B
                        case 239: //HDSL4WIRE4
                            AutoTestData.AutomaticSetup.Systemname = this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].Text;
                            ParEdit.paredit(ParEdit.EditMode.Modify, ParEdit.EditType.Hdsl);
                            break;
                        case 7:  //ATU-C
                        case 107:  //ATU-C F2B
                            AutoTestData.AutomaticSetup.Systemname = this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].Text;
                            ParEdit.paredit(ParEdit.EditMode.Modify, ParEdit.EditType.Shdsl);
                            break;
                        case 237: //SHDSL16TCPAM ATU-C
                        case 238: //SHDSL32TCPAM ATU-C
                            AutoTestData.AutomaticSetup.Systemname = this.hdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].Name;
                            ParEdit.paredit(ParEdit.EditMode.Modify, ParEdit.EditType.Shdsl);
                            break;
                        case 9:
                            break;
                    }
                    AutoTestData.lsl = 00;
                }
                else
                {
                    // For a normal run, the AutomaticTest dialog is shown modally and this handler
                    // continues only when it closes. Unlike the edit branch, lsl stays at 100
                    // here.
                    var.dir_type = 1;
                    AutoTestData.lsl = 100;
                    AutomaticTest at = new AutomaticTest();
                    at.ShowDialog();
                    at = null;
                }
            }
            // Setting DialogResult on a form shown with ShowDialog closes it, so this form closes
            // after the template, editor or test step.
            this.DialogResult = DialogResult.Cancel;
		}
        /// <summary>
        /// Saves the common part through SaveCommon and, only if that returns non-zero, writes
        /// AutomaticSetup as record 1. BVar.OffDisable is 1 while both writes run and is reset to 0
        /// afterwards. The result is true only when WriteStructToFile returned non-zero, so a
        /// failed SaveCommon yields false.
        /// </summary>
        protected override bool SaveSetupBin(string dir, String filenev)
        {
            int irnum = 0;
            // The operator name is refreshed so the saved file carries the current operator.
            AutoTestData.AutomaticSetup.operatorname = var.OperatorName;
            BVar.OffDisable = 1;
            if (SaveCommon(dir, filenev, false) != 0)
                irnum = FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, dir, filenev, 1);
            BVar.OffDisable = 0;
            if (irnum == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Shows the help page keyed "DPBO_hlp" in a modal HelpDisp dialog.
        /// </summary>
        protected override void help_Click(object sender, EventArgs e)
        {
            HelpDisp dispdlg = new HelpDisp("DPBO_hlp");
            dispdlg.ShowDialog();
            dispdlg = null;
        }
    }
}
