/*
 * Builds the setup screen for an automatic ADSL, ADSL2 or ADSL2+ line test and keeps every choice
 * in the shared static AutoTestData.AutomaticSetup structure. The constructor either reads a saved
 * setup struct from the "\Stp" directory or derives defaults from the vtype mode, then creates the
 * system-selection buttons, status labels and annex pictures. Button handlers change the setup and
 * then call AutoMeasSet, which reloads the test template for AutoMeasType and shows its band edges
 * and margins, and UPDPSet, which enables the DPBO and ADLU inputs. AutoMeasSet must run first
 * because it disables fb2, which UPDPSet may enable again. enter_Click prepares the result flags
 * and starts the test or the parameter editor, and SaveSetupBin writes the setup struct back.
 */
namespace DorroDor
{
	using System;
	using System.Drawing;
	using Microsoft.WindowsCE.Forms;
	using System.Windows.Forms;

	// ************************************************************************************
	// Az ADSL automatikus méréseknél beviteli funkciókat valósítja meg
	// ************************************************************************************
	internal class AutoADSL : MeasForm
	{
		/// <summary>
		/// Twenty-three buttons indexed by AutomaticSetup.vsetbuttonnum: 0 is Enter, 1 to 6 pick
		/// ADSL systems, 7 to 11 ADSL2, 12 to 16 ADSL2+, and 17 to 22 each show the single fixed
		/// system of one vtype mode and have no click handler.
		/// </summary>
		Button[] vdslsetb;
		/// <summary>
		/// Byte loop counter kept as a field; the constructor and the three selection handlers each
		/// reassign it before use, so no value carries from one call to the next.
		/// </summary>
		byte i;
		/// <summary>
		/// The status labels fddec, adlu, rd, dpbo, esel and mus are placed at y 416, 132 pixels
		/// apart, in the same order as the function buttons fb1 to fb6 whose values they show.
		/// </summary>
		Label fddec;
		Label adlu;
		Label rd;
		Label dpbo;
		Label esel;
		Label mus;
		Label psd;
		Label fr;
		/// <summary>
		/// Ten annex pictures, ec1 to ec5 and fdd1 to fdd5, all created at the same location;
		/// AutoMeasSet hides them all and then shows at most one.
		/// </summary>
		PictureBox ec1;
		PictureBox ec2;
		PictureBox ec3;
		PictureBox ec4;
		PictureBox ec5;
		PictureBox fdd1;
		PictureBox fdd2;
		PictureBox fdd3;
		PictureBox fdd4;
		PictureBox fdd5;
		/// <summary>
		/// us0a and ds1a hold the upstream and downstream captions, us0b and ds1b the kHz range
		/// text, and mu0 and md1 the margins read from the test template.
		/// </summary>
		Label us0a;
		Label us0b;
		Label ds1a;
		Label ds1b;
		Label marg;
		Label mu0;
		Label md1;
		/// <summary>
		/// Band edges in kHz computed by AutoMeasSet; when a PSD table starts with the -32768
		/// marker its pair is not recomputed, so the values from the previous call stay on screen.
		/// </summary>
		int us0min, us0max, ds1min, ds1max;
		/// <summary>
		/// vtype selects the screen variant: 4, 5 and 6 (or 104, 105, 106) show the ADSL, ADSL2 and
		/// ADSL2+ button groups, while 234, 235, 236 and 25, 26, 27 (or 125, 126, 127) fix a single
		/// system.
		/// </summary>
		public AutoADSL(int vtype)
		{
			// measid must be set first, since FFiles.GetShortName(var.measid) names the setup file
			// loaded below and the MeasShortName stored later.
			var.measid = (int)measurements.ADSL_AUTO;
			new AutoTestData();
			// These defaults last only when no setup struct is read; a successfully read setup
			// file replaces the whole AutomaticSetup, including these flags.
			AutoTestData.AutomaticSetup.fddecb = false;
			AutoTestData.AutomaticSetup.klob = false;
			AutoTestData.AutomaticSetup.musb = false;
			AutoTestData.AutomaticSetup.upbob = false;
			AutoTestData.AutomaticSetup.dpbob = false;
			AutoTestData.AutomaticSetup.klovar = 1;
			AutoTestData.AutomaticSetup.eselvar = 0;
			AutoTestData.AutomaticSetup.musvar = -112;
			AutoTestData.AutomaticSetup.lossb = false;
			AutoTestData.AutomaticSetup.noiseb = false;
			AutoTestData.AutomaticSetup.retlossb = false;
			AutoTestData.AutomaticSetup.impedb = false;
			AutoTestData.AutomaticSetup.balanceb = false;
			AutoTestData.AutomaticSetup.nextb = false;
			AutoTestData.AutomaticSetup.fextb = false;
			// masterb starts true here, but the branch taken when the struct cannot be read sets
			// it false again.
			AutoTestData.AutomaticSetup.masterb = true;
			AutoTestData.AutomaticSetup.totaldistorsionb = false;
			AutoTestData.AutomaticSetup.groupdelayb = false;
			AutoTestData.AutomaticSetup.jitterfreqb = false;
			AutoTestData.AutomaticSetup.eventcounterb = false;
			AutoTestData.AutomaticSetup.dialneedb = false;
			AutoTestData.AutomaticSetup.RateDownNum = 0;
			AutoTestData.AutoResults.slave_is_present = false;
			// fb1 toggles FDD/EC, fb2 opens ADLU, fb3 rate down, fb4 DPBO, fb5 ESEL and fb6 MUS;
			// fb2, fb5 and fb6 start disabled and UPDPSet enables them as the chosen type and DPBO
			// state allow.
			fb1.Text = txt.GetText(txt.FDD_ECSTR);
			fb1.Click += new System.EventHandler(this.fb1_Click);
			fb1.Enabled = true;
			fb2.Text = txt.GetText(txt.ADLUSTR);
			fb2.Click += new System.EventHandler(this.fb2_Click);
			fb2.Enabled = false;
			fb3.Text = txt.GetText(txt.RATE_DNSTR);
			fb3.Click += new System.EventHandler(this.fb3_Click);
			fb3.Enabled = true;
			fb4.Text = txt.GetText(txt.DPBOSTR);
			fb4.Click += new System.EventHandler(this.fb4_Click);
			fb4.Enabled = true;
			fb5.Text = txt.GetText(txt.ESELSTR);
			fb5.Click += new System.EventHandler(this.fb5_Click);
			fb5.Enabled = false;
			fb6.Text = txt.GetText(txt.MUSSTR);
			fb6.Click += new System.EventHandler(this.fb6_Click);
			fb6.Enabled = false;
			startstopButton.Visible = false;
			// Captions for the upstream and downstream ranges and the margins; AutoMeasSet fills
			// the range and margin texts and makes them visible.
			us0a = CreateLabel1("us0a", 14, txt.GetText(txt.USSTR) + "=", 2, 440, 194);
			ds1a = CreateLabel1("ds1a", 14, txt.GetText(txt.DSSTR) + "=", 2, 440, 214);
			us0b = CreateLabel1("us0b", 14, " " + txt.GetText(txt.KHZSTR), 2, 595, 194);
			ds1b = CreateLabel1("ds1b", 14, " " + txt.GetText(txt.KHZSTR), 2, 595, 214);
			marg = CreateLabel1("margin", 14, txt.GetText(txt.MARGINSTR), 2, 660, 174);
			mu0 = CreateLabel1("margus0", 14, " ", 2, 650, 194);
			md1 = CreateLabel1("margud1", 14, " ", 2, 650, 214);
			psd = CreateLabel("psd", 14, txt.PSDSTR, Const.TEXTL, 377, 100);
			psd.Visible = true;
			fr = CreateLabel("fr", 14, txt.FRSTR, Const.TEXTL, 640, 150);
			fr.Visible = true;
			// fddec, rd, esel and mus get their real texts at the end of the constructor, and dpbo
			// and adlu get theirs in UPDPSet, so these starting texts are only placeholders.
			fddec = CreateLabel("msf", 16, txt.AUTOSTR, Const.TEXTC, 70, 416);
			fddec.Visible = true;
			adlu = CreateLabel("msu", 16, txt.OFF_STR, Const.TEXTC, 202, 416);
			adlu.Visible = false;
			rd = CreateLabel("msr", 16, txt.AUTOSTR, Const.TEXTC, 334, 416);
			rd.Visible = true;
			dpbo = CreateLabel("msd", 16, txt.OFF_STR, Const.TEXTC, 466, 416);
			dpbo.Visible = true;
			esel = CreateLabel("mse", 16, txt.AUTOSTR, Const.TEXTC, 598, 416);
			esel.Visible = false;
			mus = CreateLabel("msm", 16, txt.AUTOSTR, Const.TEXTC, 730, 416);
			mus.Visible = false;

			automaticsetupstruct autostruct = new automaticsetupstruct();
			// LoadCommon returns n1, which is passed on to ReadStructFromFile; a return of 0 takes
			// the default branch without reading the struct at all.
			int n1 = LoadCommon("\\Stp", FFiles.GetShortName(var.measid) + ".stp", false);
			if (n1 == 0)
			{
				// Default setup: the requested mode, the default gauge, rate-down index 0 and ADLU
				// value 32 with index 0.
				AutoTestData.AutomaticSetup.vmmode = vtype;
				AutoTestData.AutomaticSetup.GaugeX100 = Const.DefaultGaugeX100;
				AutoTestData.AutomaticSetup.RateDownNum = 0;
				AutoTestData.AutomaticSetup.adluNum = 0;
				AutoTestData.AutomaticSetup.adluVal = 32;
				// Each mode picks the highlighted button, an EC-side AutoMeasType and its FDD
				// partner in fddecpair; a plain mode and its +100 mode share a case, and an
				// unknown mode leaves these fields unchanged.
				switch (AutoTestData.AutomaticSetup.vmmode)
				{
					case 4:
					case 104:
						AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
						// For plain ADSL the DPBO button and label are turned off; UPDPSet
						// recomputes fb4 from the type at the end of the constructor anyway.
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B_FDD;
						fb4.Enabled = false;
						dpbo.Visible = false;
						break;
					case 5:
					case 105:
						AutoTestData.AutomaticSetup.vsetbuttonnum = 7;
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B_FDD;
						fb4.Enabled = false;
						dpbo.Visible = false;
						break;
					case 6:
					case 106:
						AutoTestData.AutomaticSetup.vsetbuttonnum = 12;
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B_FDD;
						break;
					case 236:
						AutoTestData.AutomaticSetup.vsetbuttonnum = 17;
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_ITUPOTS_A;
						// For 234, 235 and 236 the type and its partner are the same value, so the
						// later swap changes nothing and only one variant exists.
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_ITUPOTS_A;
						AutoTestData.AutomaticSetup.fddecb = false;
						break;
					case 235:
						AutoTestData.AutomaticSetup.vsetbuttonnum = 18;
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_ITUPOTS_A;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_ITUPOTS_A;
						AutoTestData.AutomaticSetup.fddecb = false;
						break;
					case 234:
						AutoTestData.AutomaticSetup.vsetbuttonnum = 19;
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_ITUPOTS_A;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_ITUPOTS_A;
						AutoTestData.AutomaticSetup.fddecb = false;
						fb4.Enabled = false;
						dpbo.Visible = false;
						break;
					case 25:
					case 125:
						AutoTestData.AutomaticSetup.vsetbuttonnum = 20;
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B_FDD;
						AutoTestData.AutomaticSetup.fddecb = false;
						break;
					case 26:
					case 126:
						AutoTestData.AutomaticSetup.vsetbuttonnum = 21;
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J_FDD;
						AutoTestData.AutomaticSetup.fddecb = false;
						break;
					case 27:
					case 127:
						AutoTestData.AutomaticSetup.vsetbuttonnum = 22;
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B_FDD;
						AutoTestData.AutomaticSetup.fddecb = false;
						fb4.Enabled = false;
						dpbo.Visible = false;
						break;
					default:
						break;
				}
				// When fddecb is false the FDD variant must be active, so type and partner are
				// swapped: mode 4 with fddecb false ends with AutoMeasType = ADSL_OVERISDN_B_FDD
				// and fddecpair = ADSL_OVERISDN_B. fb1_Click keeps this pairing by swapping again
				// on every toggle.
				if (AutoTestData.AutomaticSetup.fddecb == false)
				{
					int qq = AutoTestData.AutomaticSetup.AutoMeasType;
					AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.fddecpair;
					AutoTestData.AutomaticSetup.fddecpair = qq;
				}
				// Runs after the swap so the rate-down default comes from the list of the type
				// actually active; it is element 0, matching RateDownNum = 0.
				AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
			}
			else
			{
				// A nonzero result means the struct was read into autostruct, which then replaces
				// the whole setup.
				if (FileIO.ReadStructFromFile<automaticsetupstruct>(out autostruct, "\\Stp", FFiles.GetShortName(var.measid) + ".stp", n1) != 0)
				{
					AutoTestData.AutomaticSetup = autostruct;
					AutomaticTest.t02tcopy();
					// A setup saved under another mode keeps most saved settings, such as dpbob,
					// masterb and the ESEL and MUS values, but gets the system choice, ADLU and
					// rate-down defaults of the requested mode.
					if (AutoTestData.AutomaticSetup.vmmode != vtype)
					{
						AutoTestData.AutomaticSetup.vmmode = vtype;
						AutoTestData.AutomaticSetup.RateDownNum = 0;
						AutoTestData.AutomaticSetup.adluNum = 0;
						AutoTestData.AutomaticSetup.adluVal = 32;
						switch (AutoTestData.AutomaticSetup.vmmode)
						{
							case 4:
							case 104:
								AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
								AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B;
								AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B_FDD;
								fb4.Enabled = false;
								dpbo.Visible = false;
								break;
							case 5:
							case 105:
								AutoTestData.AutomaticSetup.vsetbuttonnum = 7;
								AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B;
								AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B_FDD;
								fb4.Enabled = false;
								dpbo.Visible = false;
								break;
							case 6:
							case 106:
								AutoTestData.AutomaticSetup.vsetbuttonnum = 12;
								AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B;
								AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B_FDD;
								break;
							case 236:
								AutoTestData.AutomaticSetup.vsetbuttonnum = 17;
								AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_ITUPOTS_A;
								AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_ITUPOTS_A;
								AutoTestData.AutomaticSetup.fddecb = false;
								break;
							case 235:
								AutoTestData.AutomaticSetup.vsetbuttonnum = 18;
								AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_ITUPOTS_A;
								AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_ITUPOTS_A;
								AutoTestData.AutomaticSetup.fddecb = false;
								fb4.Enabled = false;
								break;
							case 234:
								AutoTestData.AutomaticSetup.vsetbuttonnum = 19;
								AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_ITUPOTS_A;
								AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_ITUPOTS_A;
								AutoTestData.AutomaticSetup.fddecb = false;
								fb4.Enabled = false;
								dpbo.Visible = false;
								break;
							case 25:
							case 125:
								AutoTestData.AutomaticSetup.vsetbuttonnum = 20;
								AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B;
								AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B_FDD;
								AutoTestData.AutomaticSetup.fddecb = false;
								break;
							case 26:
							case 126:
								AutoTestData.AutomaticSetup.vsetbuttonnum = 21;
								AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J;
								AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J_FDD;
								AutoTestData.AutomaticSetup.fddecb = false;
								break;
							case 27:
							case 127:
								AutoTestData.AutomaticSetup.vsetbuttonnum = 22;
								AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B;
								AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B_FDD;
								AutoTestData.AutomaticSetup.fddecb = false;
								fb4.Enabled = false;
								dpbo.Visible = false;
								break;
							default:
								break;
						}
						// Same swap as in the default branch, here driven by the fddecb read from
						// the file.
						if (AutoTestData.AutomaticSetup.fddecb == false)
						{
							int qq = AutoTestData.AutomaticSetup.AutoMeasType;
							AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.fddecpair;
							AutoTestData.AutomaticSetup.fddecpair = qq;
						}
						AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
					}
				}
				else
				{
					// a file is not available: default
					AutoTestData.AutomaticSetup.vmmode = vtype;
					AutoTestData.AutomaticSetup.RateDownNum = 0;
					AutoTestData.AutomaticSetup.adluNum = 0;
					AutoTestData.AutomaticSetup.adluVal = 32;
					// Unlike the n1 == 0 branch this one starts on the EC side with masterb off;
					// modes 25, 26 and 27 force fddecb false and so end on their FDD variant, for
					// example mode 26 gives ADSL2P_ALLDIGITAL_J_FDD.
					AutoTestData.AutomaticSetup.masterb = false;
					AutoTestData.AutomaticSetup.fddecb = true;
					switch (AutoTestData.AutomaticSetup.vmmode)
					{
						case 4:
						case 104:
							AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
							AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B;
							AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B_FDD;
							fb4.Enabled = false;
							dpbo.Visible = false;
							break;
						case 5:
						case 105:
							AutoTestData.AutomaticSetup.vsetbuttonnum = 7;
							AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B;
							AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B_FDD;
							fb4.Enabled = false;
							dpbo.Visible = false;
							break;
						case 6:
						case 106:
							AutoTestData.AutomaticSetup.vsetbuttonnum = 12;
							AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B;
							AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B_FDD;
							break;
						case 236:
							AutoTestData.AutomaticSetup.vsetbuttonnum = 17;
							AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_ITUPOTS_A;
							AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_ITUPOTS_A;
							AutoTestData.AutomaticSetup.fddecb = false;
							break;
						case 235:
							AutoTestData.AutomaticSetup.vsetbuttonnum = 18;
							AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_ITUPOTS_A;
							AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_ITUPOTS_A;
							AutoTestData.AutomaticSetup.fddecb = false;
							fb4.Enabled = false;
							break;
						case 234:
							AutoTestData.AutomaticSetup.vsetbuttonnum = 19;
							AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_ITUPOTS_A;
							AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_ITUPOTS_A;
							AutoTestData.AutomaticSetup.fddecb = false;
							fb4.Enabled = false;
							dpbo.Visible = false;
							break;
						case 25:
						case 125:
							AutoTestData.AutomaticSetup.vsetbuttonnum = 20;
							AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B;
							AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B_FDD;
							AutoTestData.AutomaticSetup.fddecb = false;
							break;
						case 26:
						case 126:
							AutoTestData.AutomaticSetup.vsetbuttonnum = 21;
							AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J;
							AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J_FDD;
							AutoTestData.AutomaticSetup.fddecb = false;
							break;
						case 27:
						case 127:
							AutoTestData.AutomaticSetup.vsetbuttonnum = 22;
							AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B;
							AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B_FDD;
							AutoTestData.AutomaticSetup.fddecb = false;
							fb4.Enabled = false;
							dpbo.Visible = false;
							break;
						default:
							break;
					}
					if (AutoTestData.AutomaticSetup.fddecb == false)
					{
						int qq = AutoTestData.AutomaticSetup.AutoMeasType;
						AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.fddecpair;
						AutoTestData.AutomaticSetup.fddecpair = qq;
					}
					AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
				}
			}
			// Operator name and measurement short name are overwritten on every opening, whatever
			// the file held.
			AutoTestData.AutomaticSetup.operatorname = var.OperatorName;
			AutoTestData.AutomaticSetup.MeasShortName = FFiles.GetShortName(var.measid);

			/* készülék beállítási gombok létrehozása */
			vdslsetb = new Button[23];
			// Button 0 is the Enter button at the lower right that runs enter_Click.
			i = 0;
			vdslsetb[i] = new Button();
			vdslsetb[i].Name = "adslsetb" + i;
			vdslsetb[i].Size = new System.Drawing.Size(97, 39);
			vdslsetb[i].TabIndex = 6 + i;
			vdslsetb[i].Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			Controls.Add(vdslsetb[i]);
			vdslsetb[i].Text = txt.GetText(txt.ENTERSTR);
			vdslsetb[i].Location = new System.Drawing.Point(671, 307);
			vdslsetb[i].Click += new System.EventHandler(this.enter_Click);
			vdslsetb[i].BackColor = Const.BUTTONCOLOR;
			// ADSL buttons in one column 42 pixels apart: button i sits at y = 97 + (i - 1) * 42,
			// so button 3 is at y 181; they are visible only in mode 4 or 104.
			for (i = 1; i < 7; i++)
			{
				vdslsetb[i] = new Button();
				vdslsetb[i].Name = "adslsetb" + i;
				vdslsetb[i].Size = new System.Drawing.Size(149, 39);
				vdslsetb[i].TabIndex = 6 + i;
				vdslsetb[i].Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
				Controls.Add(vdslsetb[i]);
				vdslsetb[i].Click += new System.EventHandler(this.ASetClick);
				vdslsetb[i].Location = new System.Drawing.Point(27, 97 + (i - 1) * 42);
				vdslsetb[i].BackColor = Const.BUTTONCOLOR;
				if ((AutoTestData.AutomaticSetup.vmmode == 4) || (AutoTestData.AutomaticSetup.vmmode == 104))
				{
					vdslsetb[i].Visible = true;
				}
				else
				{
					vdslsetb[i].Visible = false;
				}
			}
			// ADSL2 buttons at x 129 starting at y 97, using the same 42-pixel step; visible only
			// in mode 5 or 105.
			for (i = 7; i < 12; i++)
			{
				vdslsetb[i] = new Button();
				vdslsetb[i].Name = "adslsetb" + i;
				vdslsetb[i].Size = new System.Drawing.Size(149, 39);
				vdslsetb[i].TabIndex = 6 + i;
				vdslsetb[i].Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
				Controls.Add(vdslsetb[i]);
				vdslsetb[i].Click += new System.EventHandler(this.A2SetClick);
				vdslsetb[i].Location = new System.Drawing.Point(129, 97 + (i - 7) * 42);
				vdslsetb[i].BackColor = Const.BUTTONCOLOR;
				if ((AutoTestData.AutomaticSetup.vmmode == 5) || (AutoTestData.AutomaticSetup.vmmode == 105))
				{
					vdslsetb[i].Visible = true;
				}
				else
				{
					vdslsetb[i].Visible = false;
				}
			}
			// ADSL2+ buttons take the same places as the ADSL2 ones (button 12 lies exactly on
			// button 7), which works because at most one of the two groups is visible; shown only
			// in mode 6 or 106.
			for (i = 12; i < 17; i++)
			{
				vdslsetb[i] = new Button();
				vdslsetb[i].Name = "adslsetb" + i;
				vdslsetb[i].Size = new System.Drawing.Size(149, 39);
				vdslsetb[i].TabIndex = 6 + i;
				vdslsetb[i].Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
				Controls.Add(vdslsetb[i]);
				vdslsetb[i].Click += new System.EventHandler(this.A2PSetClick);
				vdslsetb[i].Location = new System.Drawing.Point(129, 97 + (i - 12) * 42);
				vdslsetb[i].BackColor = Const.BUTTONCOLOR;
				if ((AutoTestData.AutomaticSetup.vmmode == 6) || (AutoTestData.AutomaticSetup.vmmode == 106))
				{
					vdslsetb[i].Visible = true;
				}
				else
				{
					vdslsetb[i].Visible = false;
				}
			}
			// Buttons 17 to 22 all share location (90, 223) and start hidden; the mode switch
			// below shows only the one for the current mode, and its text becomes Systemname in
			// enter_Click.
			for (i = 17; i < 20; i++)
			{
				vdslsetb[i] = new Button();
				vdslsetb[i].Name = "adslsetb" + i;
				vdslsetb[i].Size = new System.Drawing.Size(249, 39);
				vdslsetb[i].TabIndex = 6 + i;
				vdslsetb[i].Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
				Controls.Add(vdslsetb[i]);
				vdslsetb[i].Location = new System.Drawing.Point(90, 223);
				vdslsetb[i].BackColor = Const.BUTTONCOLOR;
				vdslsetb[i].Visible = false;
			}
			for (i = 20; i < 23; i++)
			{
				vdslsetb[i] = new Button();
				vdslsetb[i].Name = "adslsetb" + i;
				vdslsetb[i].Size = new System.Drawing.Size(249, 39);
				vdslsetb[i].TabIndex = 6 + i;
				vdslsetb[i].Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
				Controls.Add(vdslsetb[i]);
				vdslsetb[i].Location = new System.Drawing.Point(90, 223);
				vdslsetb[i].BackColor = Const.BUTTONCOLOR;
				vdslsetb[i].Visible = false;
			}
			/* a nézet ADSL típusának megfelelően elnevezi ADSL rendszereket */
			vdslsetb[1].Text = txt.GetText(txt.OVERISDN_BSTR);
			vdslsetb[2].Text = txt.GetText(txt.OVERPOTS_ASTR);
			vdslsetb[3].Text = txt.GetText(txt.READSL_WIDESTR);
			vdslsetb[4].Text = txt.GetText(txt.READSL_NARROWSTR);
			vdslsetb[5].Text = txt.GetText(txt.GLITE_ASTR);
			vdslsetb[6].Text = txt.GetText(txt.GLITE_ISTR);
			vdslsetb[7].Text = txt.GetText(txt.OVERISDN_BSTR);
			vdslsetb[8].Text = txt.GetText(txt.OVERPOTS_ASTR);
			vdslsetb[9].Text = txt.GetText(txt.OVERPOTS_MSTR);
			vdslsetb[10].Text = txt.GetText(txt.ALLDIGITAL_ISTR);
			vdslsetb[11].Text = txt.GetText(txt.ALLDIGITAL_JSTR);
			vdslsetb[12].Text = txt.GetText(txt.OVERISDN_BSTR);
			vdslsetb[13].Text = txt.GetText(txt.OVERPOTS_ASTR);
			vdslsetb[14].Text = txt.GetText(txt.OVERPOTS_MSTR);
			vdslsetb[15].Text = txt.GetText(txt.ALLDIGITAL_ISTR);
			vdslsetb[16].Text = txt.GetText(txt.ALLDIGITAL_JSTR);
			vdslsetb[17].Text = txt.GetText(txt.ITADSL2PLOVERPOTSASTR);
			vdslsetb[18].Text = txt.GetText(txt.ITADSL2OVERPOTSASTR);
			vdslsetb[19].Text = txt.GetText(txt.ITADSLOVERPOTSASTR);
			vdslsetb[20].Text = txt.GetText(txt.OVERISDN_BSTR);
			vdslsetb[21].Text = txt.GetText(txt.ALLDIGITAL_JSTR);
			vdslsetb[22].Text = txt.GetText(txt.OVERISDN_BSTR);
			/* g.fast opció */
			if (var.options.GFast == true)
			{
				// With the GFast option these buttons stay hidden whatever visibility the group
				// loops gave them; this must stay after those loops, which would otherwise show
				// them again.
				vdslsetb[10].Visible = false;
				vdslsetb[11].Visible = false;
				vdslsetb[15].Visible = false;
				vdslsetb[16].Visible = false;
				vdslsetb[6].Visible = false;
			}
			// Sets the form name and header per mode; the single-system modes disable the FDD/EC
			// toggle fb1 and show their fixed button, and 234, 235 and 236 also hide the FDD/EC
			// label.
			switch (AutoTestData.AutomaticSetup.vmmode)
			{
				case 4:
				case 104:
					Name = txt.GetText(txt.ADSL_MENUSTR);
					HeadMenu.Text = txt.GetText(txt.ADSL_MENUSTR);
					// Three captions and white two-pixel lines at x 184 mark the button pairs 1-2,
					// 3-4 and 5-6: the lines start at y 104, 188 and 273 and run 66 pixels, beside
					// the button rows at 97, 181 and 265.
					Label al2 = CreateLabel("al2", 16, txt.ADSL_ITUSTR, Const.TEXTL, 194, 120);
					al2.Visible = true;
					Label al3 = CreateLabel("al2", 16, txt.ADSLGLIGHT_ITUSTR, Const.TEXTL, 194, 288);
					al3.Visible = true;
					Label al4 = CreateLabel("al2", 16, txt.READSL_ITUSTR, Const.TEXTL, 194, 204);
					al4.Visible = true;
					CreateColorYLine(184, 104, 66, Const.KISZEL_COLORWHITE);
					CreateColorYLine(184, 188, 66, Const.KISZEL_COLORWHITE);
					CreateColorYLine(184, 273, 66, Const.KISZEL_COLORWHITE);
					// dpbob is forced off for ADSL and ADSL2 even if the loaded file had it on.
					AutoTestData.AutomaticSetup.dpbob = false;
					dpbo.Visible = false;
					break;
				case 5:
				case 105:
					Name = txt.GetText(txt.ADSL2MENUSTR);
					HeadMenu.Text = txt.GetText(txt.ADSL2MENUSTR);
					AutoTestData.AutomaticSetup.dpbob = false;
					dpbo.Visible = false;
					break;
				case 6:
				case 106:
					Name = txt.GetText(txt.ADSL2P_MENUSTR);
					HeadMenu.Text = txt.GetText(txt.ADSL2P_MENUSTR);
					break;
				case 236:
					fb1.Enabled = false;
					fddec.Visible = false;
					vdslsetb[17].Visible = true;
					Name = txt.GetText(txt.ADSL2P_MENUSTR);
					HeadMenu.Text = txt.GetText(txt.ADSL2P_MENUSTR);
					break;
				case 235:
					fb1.Enabled = false;
					fddec.Visible = false;
					vdslsetb[18].Visible = true;
					Name = txt.GetText(txt.ADSL2MENUSTR);
					HeadMenu.Text = txt.GetText(txt.ADSL2MENUSTR);
					AutoTestData.AutomaticSetup.dpbob = false;
					dpbo.Visible = false;
					break;
				case 234:
					fb1.Enabled = false;
					fddec.Visible = false;
					vdslsetb[19].Visible = true;
					Name = txt.GetText(txt.ADSL_MENUSTR);
					HeadMenu.Text = txt.GetText(txt.ADSL_MENUSTR);
					AutoTestData.AutomaticSetup.dpbob = false;
					dpbo.Visible = false;
					break;
				case 25:
				case 125:
					fb1.Enabled = false;
					fddec.Visible = true;
					vdslsetb[20].Visible = true;
					Name = txt.GetText(txt.ADSL2P_MENUSTR);
					HeadMenu.Text = txt.GetText(txt.ADSL2P_MENUSTR);
					break;
				case 26:
				case 126:
					fb1.Enabled = false;
					fddec.Visible = true;
					vdslsetb[21].Visible = true;
					Name = txt.GetText(txt.ADSL2P_MENUSTR);
					HeadMenu.Text = txt.GetText(txt.ADSL2P_MENUSTR);
					break;
				case 27:
				case 127:
					fb1.Enabled = false;
					fddec.Visible = true;
					vdslsetb[22].Visible = true;
					Name = txt.GetText(txt.ADSL_MENUSTR);
					HeadMenu.Text = txt.GetText(txt.ADSL_MENUSTR);
					AutoTestData.AutomaticSetup.dpbob = false;
					dpbo.Visible = false;
					break;
				default:
					break;
			}
			// In MODIFY mode the header gets a parameter-edit prefix, and enter_Click later opens
			// the parameter editor instead of the test.
			if (AutoTestData.pareditmode == (int)ParEditType.MODIFY)
			{
				HeadMenu.Text = txt.GetText(txt.PAREDITSTR) + " " + HeadMenu.Text;
			}
			/* az FDD és az EC menüpont feliratozása */
			if (AutoTestData.AutomaticSetup.fddecb)
			{
				// fddecb true shows the EC text and false the FDD text; fb1_Click repeats this
				// after every toggle.
				fddec.Text = txt.GetText(txt.ECSTR);
			}
			else
			{
				fddec.Text = txt.GetText(txt.FDDSTR);
			}
			SetLabelSize(fddec);
			// All ten annex images are loaded hidden at (383, 123); AutoMeasSet shows the one
			// matching AutoMeasType.
			fdd1 = CreatePicFromFile("pud1", "auto\\fdd_annex_a.bmp", 383, 123);
			fdd1.Visible = false;
			fdd2 = CreatePicFromFile("pud2", "auto\\fdd_annex_b.bmp", 383, 123);
			fdd2.Visible = false;
			fdd3 = CreatePicFromFile("pud3", "auto\\fdd_annex_I.bmp", 383, 123);
			fdd3.Visible = false;
			fdd4 = CreatePicFromFile("pud4", "auto\\fdd_annex_J.bmp", 383, 123);
			fdd4.Visible = false;
			fdd5 = CreatePicFromFile("pud5", "auto\\fdd_annex_m.bmp", 383, 123);
			fdd5.Visible = false;
			ec1 = CreatePicFromFile("pd1", "auto\\ec_annex_a.bmp", 383, 123);
			ec1.Visible = false;
			ec2 = CreatePicFromFile("pd2", "auto\\ec_annex_B.bmp", 383, 123);
			ec2.Visible = false;
			ec3 = CreatePicFromFile("pd3", "auto\\ec_annex_I.bmp", 383, 123);
			ec3.Visible = false;
			ec4 = CreatePicFromFile("pd4", "auto\\ec_annex_J.bmp", 383, 123);
			ec4.Visible = false;
			ec5 = CreatePicFromFile("pd5", "auto\\ec_annex_m.bmp", 383, 123);
			ec5.Visible = false;

			// Highlights the selected system button in light green; the selection handlers reset
			// their group colours before moving the highlight.
			vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
			// The "0" format prints ESEL as a whole number and "00" pads MUS and the rate to at
			// least two digits, so a rate of 5 shows as "05" and the default MUS -112 as "-112".
			esel.Text = AutoTestData.AutomaticSetup.eselvar.ToString("0") + txt.GetText(txt.DBSTR);
			SetLabelSize(esel);
			mus.Text = AutoTestData.AutomaticSetup.musvar.ToString("00") + txt.GetText(txt.DBMPERHZSTR);
			SetLabelSize(mus);
			rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
			SetLabelSize(rd);
			/* mérési lista beállítása */
			AutoTestData.AutomaticSetup.totaldistorsionb = false;
			// These measurement flags are cleared again after loading, so a saved setup cannot
			// leave them switched on.
			AutoTestData.AutomaticSetup.groupdelayb = false;
			AutoTestData.AutomaticSetup.jitterfreqb = false;
			AutoTestData.AutomaticSetup.eventcounterb = false;
			AutoTestData.AutomaticSetup.dialneedb = false;
			// Builds the template and labels for the initial type; adluset, called inside
			// AutoMeasSet, updates RateUpVal and the upstream PSD table when the template uses
			// ADLU.
			AutoMeasSet();

			/* UP/DP beállítása */
			UPDPSet();
		}
		/* **********************************************************
		 * FDD/EC átkapcsolása, a mérési típus és párjának cseréje
		 * ********************************************************* */
		void fb1_Click(object sender, EventArgs e)
		{
			// Toggling fddecb and swapping AutoMeasType with fddecpair keep the pair in step:
			// ADSL2P_OVERISDN_B on the EC side becomes ADSL2P_OVERISDN_B_FDD on the FDD side, and
			// a second click restores it. RateDownVal and RateDownNum are kept from the previous
			// variant.
			AutoTestData.AutomaticSetup.fddecb = !AutoTestData.AutomaticSetup.fddecb;
			if (AutoTestData.AutomaticSetup.fddecb)
			{
				fddec.Text = txt.GetText(txt.ECSTR);
			}
			else
			{
				fddec.Text = txt.GetText(txt.FDDSTR);
			}
			SetLabelSize(fddec);
			int qq = AutoTestData.AutomaticSetup.AutoMeasType;
			AutoTestData.AutomaticSetup.AutoMeasType = AutoTestData.AutomaticSetup.fddecpair;
			AutoTestData.AutomaticSetup.fddecpair = qq;
			AutoMeasSet();
			UPDPSet();
		}
		/* **********************************************************
		 * ADLU beállítási beviteli lehetőség
		 * ********************************************************* */
		void fb2_Click(object sender, EventArgs e)
		{
			// The dialog starts at the stored ADLU index; its value and index are copied back
			// without checking DialogResult, then AutoMeasSet reruns adluset so RateUpVal and the
			// PSD table follow the new ADLU.
			AdluSetup adlusetup = new AdluSetup(AutoTestData.AutomaticSetup.adluNum);
			adlusetup.ShowDialog();
			AutoTestData.AutomaticSetup.adluVal = adlusetup.adluvalue;
			AutoTestData.AutomaticSetup.adluNum = adlusetup.adluvalb;
			adlusetup = null;
			AutoMeasSet();
			UPDPSet();
		}
		/* **********************************************************
		 * RATEDOWN beállítási beviteli lehetőség
		 * ********************************************************* */
		void fb3_Click(object sender, EventArgs e)
		{
			// The dialog gets the current rate and the parameter set of the active type;
			// RateDownNum is its index, later used in enter_Click to read minrateuplist. This
			// handler does not call AutoMeasSet, so ADLU-derived values are refreshed at the next
			// AutoMeasSet or at Enter.
			RateDownSetup ratedownsetup = new RateDownSetup(AutoTestData.AutomaticSetup.RateDownVal, AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType]);
			ratedownsetup.ShowDialog();
			AutoTestData.AutomaticSetup.RateDownVal = ratedownsetup.ratevalue;
			AutoTestData.AutomaticSetup.RateDownNum = ratedownsetup.ratevalb;
			ratedownsetup = null;
			rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
			SetLabelSize(rd);
		}
		/* **********************************************************
		 * DPBO be-ki kapcsolása
		 * ********************************************************* */
		void fb4_Click(object sender, EventArgs e)
		{
			// UPDPSet shows or hides the ESEL and MUS controls for the new state; fb4 is enabled
			// only for ADSL2+ types, so this toggle is reachable only there.
			AutoTestData.AutomaticSetup.dpbob = !AutoTestData.AutomaticSetup.dpbob;
			UPDPSet();
		}
		/* **********************************************************
		 * DPBO esel beállítási beviteli lehetőség
		 * ********************************************************* */
		void fb5_Click(object sender, EventArgs e)
		{
			// SimpleInput reads its start value from the shared var.SimpleInputInt and leaves its
			// result there; only OK copies the result into eselvar, while the label is refreshed
			// either way.
			var.SimpleInputInt = AutoTestData.AutomaticSetup.eselvar;
			SimpleInput simpleinput = new SimpleInput(txt.GetText(txt.ESELSTR) + " " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.ESELSTR), txt.GetText(txt.DBSTR), true, true, 0, 120, 0);
			simpleinput.ShowDialog();
			if (simpleinput.DialogResult == DialogResult.OK)
			{
				AutoTestData.AutomaticSetup.eselvar = var.SimpleInputInt;
			}
			esel.Text = AutoTestData.AutomaticSetup.eselvar.ToString("0") + txt.GetText(txt.DBSTR);
			SetLabelSize(esel);
			esel.Visible = true;
			simpleinput = null;

			// A zero ESEL turns MUS off and any other value turns it on, so fb6 becomes usable
			// only after a nonzero ESEL once UPDPSet applies it.
			if (AutoTestData.AutomaticSetup.eselvar == 0)
			{
				AutoTestData.AutomaticSetup.musb = false;
			}
			else
			{
				AutoTestData.AutomaticSetup.musb = true;
			}
			UPDPSet();
		}
		/* **********************************************************
		 * DPBO mus beállítási beviteli lehetőség
		 * ********************************************************* */
		void fb6_Click(object sender, EventArgs e)
		{
			// Same shared-variable exchange as fb5_Click; Cancel keeps the previous MUS value,
			// which is still redisplayed and made visible.
			var.SimpleInputInt = AutoTestData.AutomaticSetup.musvar;
			SimpleInput simpleinput = new SimpleInput(txt.GetText(txt.MUSSTR) + " " + txt.GetText(txt.SETTINGSSTR), txt.GetText(txt.MUSSTR), txt.GetText(txt.DBMPERHZSTR), true, true, -130, -30, 0);
			simpleinput.ShowDialog();
			if (simpleinput.DialogResult == DialogResult.OK)
			{
				AutoTestData.AutomaticSetup.musvar = var.SimpleInputInt;
			}
			mus.Text = AutoTestData.AutomaticSetup.musvar.ToString("00") + txt.GetText(txt.DBMPERHZSTR);
			SetLabelSize(mus);
			mus.Visible = true;
			simpleinput = null;
		}
		/* **********************************************************
		 * up dp beállítási lehetőségek láthatóúak-e
		 * ********************************************************* */
		protected void UPDPSet()
		{
			// DPBO on shows ESEL and, when musb is set, MUS; DPBO off hides both and disables fb5
			// and fb6.
			if (AutoTestData.AutomaticSetup.dpbob)
			{
				dpbo.Text = txt.GetText(txt.ON_STR);
				fb5.Enabled = true;
				esel.Visible = true;
				if (AutoTestData.AutomaticSetup.musb)
				{
					fb6.Enabled = true;
					mus.Visible = true;
				}
				else
				{
					fb6.Enabled = false;
					mus.Visible = false;
				}
			}
			else
			{
				dpbo.Text = txt.GetText(txt.OFF_STR);
				fb5.Enabled = false;
				fb6.Enabled = false;
				esel.Visible = false;
				mus.Visible = false;
			}
			// fb2 and fb4 start disabled and only the types listed below enable them; types not
			// listed, such as ADSL2_OVERISDN_B, leave both off but keep the DPBO visibility chosen
			// above.
			fb2.Enabled = false;
			fb4.Enabled = false;
			switch (AutoTestData.AutomaticSetup.AutoMeasType)
			{
				case (int)AmpLabTest.AutoType.ADSL_OVERISDN_B:
				case (int)AmpLabTest.AutoType.ADSL_OVERISDN_B_FDD:
				case (int)AmpLabTest.AutoType.ADSL_OVERPOTS_A:
				case (int)AmpLabTest.AutoType.ADSL_OVERPOTS_A_FDD:
				case (int)AmpLabTest.AutoType.ADSL_GLITE_A:
				case (int)AmpLabTest.AutoType.ADSL_GLITE_A_FDD:
				case (int)AmpLabTest.AutoType.ADSL_GLITE_I:
				case (int)AmpLabTest.AutoType.ADSL_GLITE_I_FDD:
				case (int)AmpLabTest.AutoType.ADSL_READSL_WIDE:
				case (int)AmpLabTest.AutoType.ADSL_READSL_WIDE_FDD:
				case (int)AmpLabTest.AutoType.ADSL_READSL_NARROW:
				case (int)AmpLabTest.AutoType.ADSL_READSL_NARROW_FDD:
				case (int)AmpLabTest.AutoType.ADSL2_ITUPOTS_A:
				case (int)AmpLabTest.AutoType.ADSL_ITUPOTS_A:
					// Plain ADSL types and the fixed ITU POTS types of ADSL and ADSL2 always hide
					// DPBO, ESEL and MUS, even when dpbob is true.
					fb4.Enabled = false;
					fb5.Enabled = false;
					fb6.Enabled = false;
					dpbo.Visible = false;
					esel.Visible = false;
					mus.Visible = false;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_ITUPOTS_A:
					fb4.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_M:
					// ADLU input is offered only for the M and J variants of ADSL2 and ADSL2+, on
					// both the EC and FDD side.
					fb2.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_J:
					fb2.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_M_FDD:
					fb2.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_J_FDD:
					fb2.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B:
					fb4.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_A:
					fb4.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_M:
					fb4.Enabled = true;
					fb2.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_I:
					fb4.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J:
					fb4.Enabled = true;
					fb2.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B_FDD:
					fb4.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_A_FDD:
					fb4.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_M_FDD:
					fb4.Enabled = true;
					fb2.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_I_FDD:
					fb4.Enabled = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J_FDD:
					fb4.Enabled = true;
					fb2.Enabled = true;
					break;
				default:
					break;
			}
			// The ADLU label follows fb2, so it shows only while ADLU can be edited; adluVal 32
			// prints as "32".
			if (fb2.Enabled)
			{
				adlu.Text = AutoTestData.AutomaticSetup.adluVal.ToString("00");
				SetLabelSize(adlu);
				adlu.Visible = true;
			}
			else
			{
				adlu.Visible = false;
			}
		}

		/* **********************************************************
		 * mérések/panelek láthatóságának beállítása, AutoTestData.AutomaticSetup.AutoMeasType és
		 * AutoTestData.AutomaticSetup.fddecb alapján
		 * ********************************************************** */
		protected void AutoMeasSet()
		{
			// Loads the test template t for the active type; adluset loads it again before
			// changing uptxpsd, so the scans below see its ADLU changes.
			AutomaticTest.tcopy(AutoTestData.AutomaticSetup.AutoMeasType);
			/* a Delta ADSLU számolása !!!!!már nem Vdsl2-ben kell végigszámolni*/
			adluset();
			// Every picture and band label is hidden first, so only the items of the current type
			// end up visible.
			ec1.Visible = false;
			ec2.Visible = false;
			ec3.Visible = false;
			ec4.Visible = false;
			ec5.Visible = false;
			fdd1.Visible = false;
			fdd2.Visible = false;
			fdd3.Visible = false;
			fdd4.Visible = false;
			fdd5.Visible = false;
			fb2.Enabled = false;
			us0a.Visible = false;
			us0b.Visible = false;
			ds1a.Visible = false;
			ds1b.Visible = false;
			mu0.Visible = false;
			md1.Visible = false;
			// us0stop and ds1stop stay 0 and serve as the row index, while us0start and ds1start
			// walk the columns of row 0.
			short us0start = 0;
			short us0stop = 0;
			short ds1start = 0;
			short ds1stop = 0;

			// -32768 (short.MinValue) ends a PSD list. The first entry gives the lower band edge
			// and the last entry before the marker, up to column 15, the upper edge; each is entry
			// * subchannelspacing * 4.3125 kHz rounded half up, so entry 6 with spacing 1 gives
			// 25.875 + 0.5, truncated to 26 kHz.
			if (AutoTestData.t.uptxpsd[us0stop, us0start] != -32768)
			{
				AutoTestData.AutomaticSetup.us0eb = true;
				us0min = (int)(AutoTestData.t.uptxpsd[us0stop, us0start] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
				us0start++;
				us0max = (int)(AutoTestData.t.uptxpsd[us0stop, us0start] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
				us0start++;
				for (; us0start < 16; us0start++)
				{
					if (AutoTestData.t.uptxpsd[us0stop, us0start] == -32768)
					{
						break;
					}
					us0max = (int)(AutoTestData.t.uptxpsd[us0stop, us0start] * AutoTestData.t.subchannelspacing *4.3125 + 0.5);
				}
			}
			// Same scan for the downstream table, giving the DS range.
			if (AutoTestData.t.downtxpsd[ds1stop, ds1start] != -32768)
			{
				AutoTestData.AutomaticSetup.ds1eb = true;
				ds1min = (int)(AutoTestData.t.downtxpsd[ds1stop, ds1start] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
				ds1start++;
				ds1max = (int)(AutoTestData.t.downtxpsd[ds1stop, ds1start] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
				ds1start++;
				for (; ds1start < 16; ds1start++)
				{
					if (AutoTestData.t.downtxpsd[ds1stop, ds1start] == -32768)
					{
						break;
					}
					ds1max = (int)(AutoTestData.t.downtxpsd[ds1stop, ds1start] * AutoTestData.t.subchannelspacing * 4.3125 + 0.5);
				}
			}
			// Each edge is right-aligned in six characters, so 26 and 138 display as "    26-
			// 138" followed by the kHz text.
			string d = us0min.ToString();
			d = d.PadLeft(6, ' ');
			string u = us0max.ToString();
			u = u.PadLeft(6, ' ');
			us0b.Text = d + "-" + u + txt.GetText(txt.KHZSTR);
			SetLabelSize(us0b);
			us0a.Visible = true;
			us0b.Visible = true;
			d = ds1min.ToString();
			d = d.PadLeft(6, ' ');
			u = ds1max.ToString();
			u = u.PadLeft(6, ' ');
			ds1b.Text = d + "-" + u + txt.GetText(txt.KHZSTR);
			SetLabelSize(ds1b);
			ds1a.Visible = true;
			ds1b.Visible = true;
			// Margins are stored in hundredths: 600 shows as "6.00".
			mu0.Text = (AutoTestData.t.noisemarginus0 / 100F).ToString("0.00");
			SetLabelSize(mu0);
			mu0.Visible = true;
			md1.Text = (AutoTestData.t.noisemarginds1 / 100F).ToString("0.00");
			SetLabelSize(md1);
			md1.Visible = true;
			// EC types show an ec picture and FDD types an fdd picture, chosen by the annex letter
			// in the image file name; the fixed ITU POTS types all use fdd1.
			switch (AutoTestData.AutomaticSetup.AutoMeasType)
			{
				case (int)AmpLabTest.AutoType.ADSL_OVERISDN_B:
					ec2.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_OVERPOTS_A:
					ec1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_GLITE_A:
					ec1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_GLITE_I:
					ec3.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_READSL_WIDE:
					ec1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_READSL_NARROW:
					ec1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_OVERISDN_B_FDD:
					fdd2.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_OVERPOTS_A_FDD:
					fdd1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_GLITE_A_FDD:
					fdd1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_GLITE_I_FDD:
					fdd3.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_READSL_WIDE_FDD:
					fdd1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_READSL_NARROW_FDD:
					fdd1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B:
					ec2.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_A:
					ec1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_M:
					ec5.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_I:
					ec3.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_J:
					ec4.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B_FDD:
					fdd2.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_A_FDD:
					fdd1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_M_FDD:
					fdd5.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_I_FDD:
					fdd3.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_J_FDD:
					fdd4.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B:
					ec2.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_A:
					ec1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_M:
					ec5.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_I:
					ec3.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J:
					ec4.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B_FDD:
					fdd2.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_A_FDD:
					fdd1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_M_FDD:
					fdd5.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_I_FDD:
					fdd3.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J_FDD:
					fdd4.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2_ITUPOTS_A:
					fdd1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL_ITUPOTS_A:
					fdd1.Visible = true;
					break;
				case (int)AmpLabTest.AutoType.ADSL2P_ITUPOTS_A:
					fdd1.Visible = true;
					break;
				default:
					break;
			}
		}
		/* **********************************************************
		 * ADSL2+ rendszer kiválasztása, a kiválasztott gomb
		 * megváltozott színnel jelzi a kiválasztást
		 * ********************************************************* */
		void A2PSetClick(object sender, EventArgs e)
		{
			// Finds which of buttons 12 to 16 raised the event, resets their colours and then
			// highlights the chosen one.
			for (i = 12; i < 17; i++)
			{
				if (sender.Equals(vdslsetb[i]))
				{
					AutoTestData.AutomaticSetup.vsetbuttonnum = i;
				}
				vdslsetb[i].BackColor = Const.BUTTONCOLOR;
			}
			vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
			// fddecb decides which variant becomes active: with EC, button 13 gives
			// ADSL2P_OVERPOTS_A with partner ADSL2P_OVERPOTS_A_FDD, and with FDD the two are
			// reversed.
			if (AutoTestData.AutomaticSetup.fddecb)
			{
				switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
				{
					case 12:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B_FDD;
						break;
					case 13:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_A;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_A_FDD;
						break;
					case 14:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_M;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_M_FDD;
						break;
					case 15:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_I;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_I_FDD;
						break;
					case 16:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J_FDD;
						break;
				}
			}
			else
			{
				switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
				{
					case 12:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERISDN_B;
						break;
					case 13:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_A_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_A;
						break;
					case 14:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_M_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_OVERPOTS_M;
						break;
					case 15:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_I_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_I;
						break;
					case 16:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2P_ALLDIGITAL_J;
						break;
				}
			}
			// A new system resets the rate down to its first list entry and index 0, then UPDPSet
			// refreshes DPBO and ADLU for the new type.
			AutoMeasSet();
			AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
			AutoTestData.AutomaticSetup.RateDownNum = 0;
			rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
			SetLabelSize(rd);
			UPDPSet();
		}
		/* **********************************************************
		 * ADSL2 rendszer kiválasztása, a kiválasztott gomb
		 * megváltozott színnel jelzi a kiválasztást
		 * ********************************************************* */
		void A2SetClick(object sender, EventArgs e)
		{
			// Same selection logic as A2PSetClick, for the ADSL2 buttons 7 to 11.
			for (i = 7; i < 12; i++)
			{
				if (sender.Equals(vdslsetb[i]))
				{
					AutoTestData.AutomaticSetup.vsetbuttonnum = i;
				}
				vdslsetb[i].BackColor = Const.BUTTONCOLOR;
			}
			vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
			// Button 9 with fddecb false, for example, makes ADSL2_OVERPOTS_M_FDD active with
			// ADSL2_OVERPOTS_M as its partner.
			if (AutoTestData.AutomaticSetup.fddecb)
			{
				switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
				{
					case 7:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B_FDD;
						break;
					case 8:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_A;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_A_FDD;
						break;
					case 9:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_M;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_M_FDD;
						break;
					case 10:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_I;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_I_FDD;
						break;
					case 11:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_J;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_J_FDD;
						break;
				}
			}
			else
			{
				switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
				{
					case 7:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_OVERISDN_B;
						break;
					case 8:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_A_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_A;
						break;
					case 9:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_M_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_OVERPOTS_M;
						break;
					case 10:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_I_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_I;
						break;
					case 11:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_J_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL2_ALLDIGITAL_J;
						break;
				}
			}
			AutoMeasSet();
			AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
			AutoTestData.AutomaticSetup.RateDownNum = 0;
			rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
			SetLabelSize(rd);
			UPDPSet();
		}
		/* **********************************************************
		 * ADSL rendszer kiválasztása, a kiválasztott gomb
		 * megváltozott színnel jelzi a kiválasztást
		 * ********************************************************* */
		void ASetClick(object sender, EventArgs e)
		{
			// ADSL buttons 1 to 6; here the highlight is applied after the type switch, with the
			// same visible result.
			for (i = 1; i < 7; i++)
			{
				if (sender.Equals(vdslsetb[i]))
				{
					AutoTestData.AutomaticSetup.vsetbuttonnum = i;
				}
				vdslsetb[i].BackColor = Const.BUTTONCOLOR;
			}
			// Buttons 3 and 4 choose the READSL_WIDE and READSL_NARROW types and 5 and 6 the
			// GLITE_A and GLITE_I types, each with its FDD partner.
			if (AutoTestData.AutomaticSetup.fddecb)
			{
				switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
				{
					case 1:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B_FDD;
						break;
					case 2:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_OVERPOTS_A;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_OVERPOTS_A_FDD;
						break;
					case 3:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_READSL_WIDE;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_READSL_WIDE_FDD;
						break;
					case 4:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_READSL_NARROW;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_READSL_NARROW_FDD;
						break;
					case 5:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_GLITE_A;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_GLITE_A_FDD;
						break;
					case 6:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_GLITE_I;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_GLITE_I_FDD;
						break;
				}
			}
			else
			{
				switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
				{
					case 1:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_OVERISDN_B;
						break;
					case 2:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_OVERPOTS_A_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_OVERPOTS_A;
						break;
					case 3:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_READSL_WIDE_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_READSL_WIDE;
						break;
					case 4:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_READSL_NARROW_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_READSL_NARROW;
						break;
					case 5:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_GLITE_A_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_GLITE_A;
						break;
					case 6:
						AutoTestData.AutomaticSetup.AutoMeasType = (int)AmpLabTest.AutoType.ADSL_GLITE_I_FDD;
						AutoTestData.AutomaticSetup.fddecpair = (int)AmpLabTest.AutoType.ADSL_GLITE_I;
						break;
				}
			}
			vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].BackColor = Const.LGREENBUTTONCOLOR;
			AutoMeasSet();
			AutoTestData.AutomaticSetup.RateDownVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minratedownlist[0];
			AutoTestData.AutomaticSetup.RateDownNum = 0;
			rd.Text = AutoTestData.AutomaticSetup.RateDownVal.ToString("00") + txt.GetText(txt.KBITPROSECSTR);
			SetLabelSize(rd);
			UPDPSet();
		}
		/* **********************************************************
		 * Függőleges színes vonal rajzolása
		 * ********************************************************* */
		protected PictureBox CreateColorYLine(int x, int y, int len, Color col)
		{
			// Draws a vertical line two pixels wide and len long by painting two one-pixel lines
			// into a bitmap shown in a new PictureBox added to the form.
			PictureBox pb = new PictureBox();
			pb.Size = new System.Drawing.Size(2, len);
			pb.Location = new System.Drawing.Point(x, y);
			Controls.Add(pb);
			Bitmap pBitmap = new Bitmap(2, len);
			Graphics pGraphics = Graphics.FromImage(pBitmap);
			pGraphics.DrawLine(new Pen(col), 0, 0, 0, len);
			pGraphics.DrawLine(new Pen(col), 1, 0, 1, len);
			pb.Image = pBitmap;
			return pb;
		}
		/* **********************************************************
		 * ADLU értékének kiszámolása
		 * ********************************************************* */
		void adluset()
		{
			// Reloads the template so uptxpsd starts from its stock values and repeated calls do
			// not stack changes.
			AutomaticTest.tcopy(AutoTestData.AutomaticSetup.AutoMeasType);
			AutoTestData.AutomaticSetup.noisemargintype = (int)NoiseMarginType.EXG_INT_BIT_CF;
			// vdslmeasrange runs with true and then with false; the n0, ns and nn left by each run
			// are stored in the long and the short fields respectively.
			AutomaticTest.vdslmeasrange(true);
			AutoTestData.longn0 = (int)AutoTestData.n0;
			AutoTestData.longns = (int)AutoTestData.ns;
			AutoTestData.longnn = (int)AutoTestData.nn;
			AutomaticTest.vdslmeasrange(false);
			AutoTestData.shortn0 = (int)AutoTestData.n0;
			AutoTestData.shortns = (int)AutoTestData.ns;
			AutoTestData.shortnn = (int)AutoTestData.nn;
			// Only templates with a nonzero adlu field use the ADLU tables; otherwise only
			// losslimgen runs.
			if ((int)AutoTestData.t.adlu != 0)
			{
				int i, j;
				int val = AutoTestData.AutomaticSetup.RateDownVal;
				int[, ] adlutab;
				// adlu 2 selects adlutab2, any other nonzero value adlutab1.
				if (AutoTestData.t.adlu == 2)
				{
					adlutab = AutoTestData.adlutab2;

				}
				else
				{
					adlutab = AutoTestData.adlutab1;
				}
				/* RateDown kiszámolása AutoTestData.AutomaticSetup.RateDownVal segítségével */
				for (i = 0; val != adlutab[i, 0]; i++)
				{
				}
				/* ADLU kiszámolása AutoTestData.AutomaticSetup.adluVal segítségével */
				val = AutoTestData.AutomaticSetup.adluVal;
				// Column 0 is searched for the rate-down value and row 0 for the ADLU value, and
				// their crossing cell is the upstream rate; a value absent from the table drives
				// the index past its end and throws IndexOutOfRangeException.
				for (j = 0; val != adlutab[0, j]; j++)
				{
				}
				/* RateUp eltárolása */
				AutoTestData.AutomaticSetup.RateUpVal = adlutab[i, j];
				/* ADLU elyezése a tesst tömbbe */
				AutoTestData.t.uptxpsd[0, 1] = (short)AutoTestData.AutomaticSetup.adluVal;
				/* minimális határérték kiszámolása */
				switch (AutoTestData.t.uptxpsd[0, 1])
				{
					// Each ADLU code maps to a lower limit; a value matching no case leaves val
					// equal to adluVal.
					case (short)(phase1.ADLUTX3334):
						val = -165;
						break;
					case (short)(phase1.ADLUTX36):
						val = -215;
						break;
					case (short)(phase1.ADLUTX40):
						val = -265;
						break;
					case (short)(phase1.ADLUTX44):
						val = -306;
						break;
					case (short)(phase1.ADLUTX48):
						val = -346;
						break;
					case (short)(phase1.ADLUTX52):
						val = -366;
						break;
					case (short)(phase1.ADLUTX56):
						val = -405;
						break;
					case (short)(phase1.ADLUTX60):
						val = -435;
						break;
					case (short)(phase1.ADLUTX64):
						val = -465;
						break;
				}
				short[, ] contans = AutoTestData.t.uptxpsd; // test tömb beállítása aztán értékadás !!!!!
				// contans refers to the same array as t.uptxpsd, so both assignments write t's
				// table: cells [1,0] and [1,1] get val - 3635, for example -165 gives -3800.
				AutoTestData.t.uptxpsd[1, 1] = contans[1, 0] = (short)(val - 3635);
			}
			// losslimgen runs on every call, with or without ADLU.
			AutomaticTest.losslimgen();
		}
		/* **********************************************************
		 * ADSL / VDSL automatikus mérések adatstruktúrájának feltöltése
		 * ********************************************************* */
		void enter_Click(object sender, EventArgs e)
		{
			// With spectrcalc set, Enter only builds the reference template and flags it ready,
			// skipping the test and the result reset.
			if (AutoTestData.spectrcalc == true)
			{ // hullámlálóknál ilyen nincs
				AutoTestData.spreftemplate();
				AutoTestData.spectrcalc_ready = 1;
			}
			else
			{
				// Repeats the template load and vdslmeasrange runs of adluset so n0, ns and nn are
				// current even in SLAVE_ADSL mode, where adluset is skipped.
				AutomaticTest.tcopy(AutoTestData.AutomaticSetup.AutoMeasType);
				AutoTestData.AutomaticSetup.noisemargintype = (int)NoiseMarginType.EXG_INT_BIT_CF;
				AutomaticTest.vdslmeasrange(true);
				AutoTestData.longn0 = (int)AutoTestData.n0;
				AutoTestData.longns = (int)AutoTestData.ns;
				AutoTestData.longnn = (int)AutoTestData.nn;
				AutomaticTest.vdslmeasrange(false);
				AutoTestData.shortn0 = (int)AutoTestData.n0;
				AutoTestData.shortns = (int)AutoTestData.ns;
				AutoTestData.shortnn = (int)AutoTestData.nn;

				if (AutoTestData.AutomaticSetup.vmmode != (int)phase1.SLAVE_ADSL)
				{
					// The selected button's text becomes the system name; RateUpVal is first taken
					// from the stock list at RateDownNum, and adluset then overwrites it from the
					// ADLU table when the template uses ADLU.
					AutoTestData.AutomaticSetup.Systemname = vdslsetb[AutoTestData.AutomaticSetup.vsetbuttonnum].Text;
					AutoTestData.AutomaticSetup.RateUpVal = AutoTestData.stockvdslparstruct[AutoTestData.AutomaticSetup.AutoMeasType].minrateuplist[AutoTestData.AutomaticSetup.RateDownNum];
					adluset();
				}
				// All result flags are cleared so no earlier run's results count as ready for the
				// new test.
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
				// Both paths set dir_type 1 and lsl 100; the parameter-editor path sets lsl back
				// to 0 after it returns, while the test path leaves it at 100.
				if (AutoTestData.pareditmode == (int)ParEditType.MODIFY)
				{ // módosítás üzemmód
					var.dir_type = 1; // új adatszerkezet
					AutoTestData.lsl = 100;  // margin
					ParEdit.paredit(ParEdit.EditMode.Modify, ParEdit.EditType.Adsl);
					AutoTestData.lsl = 0;  // margin
				}
				else
				{
					var.dir_type = 1; // új adatszerkezet
					AutoTestData.lsl = 100;  // margin
					// The test runs as a modal dialog, so this form continues only after it
					// closes.
					AutomaticTest automilleniumt02test = new AutomaticTest();
					automilleniumt02test.ShowDialog();
					automilleniumt02test = null;
				}
			}
			// Setting DialogResult closes this form when it was shown as a dialog, after either
			// path.
			DialogResult = DialogResult.Cancel;
		}
		/* **********************************************************
		 * Automata beállítás mentése fájlba
		 * ********************************************************* */
		protected override bool SaveSetupBin(string dir, string filenev)
		{
			// OffDisable is 1 during the write and set back to 0 afterwards; the struct is written
			// only when SaveCommon returns nonzero, and the method returns true only when that
			// write also returns nonzero. The constructor reads this same struct back with
			// ReadStructFromFile.
			int ret = 0;
			BVar.OffDisable = 1;
			if (SaveCommon(dir, filenev, false) != 0)
			{
				ret = FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, dir, filenev, 1);
			}
			BVar.OffDisable = 0;
			return (ret == 0) ? false : true;
		}
		/* **********************************************************
		 * Help funkció
		 * ********************************************************* */
		protected override void help_Click(object sender, EventArgs e)
		{
			// Opens the DPBO_hlp help topic.
			HelpDisp.Shovv("DPBO_hlp");
		}
	}
}
