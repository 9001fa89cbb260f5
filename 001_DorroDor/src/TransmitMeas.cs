/*
 * Configures and runs a transmitter measurement (id 108) in one of two modes held in g_sm_mode: a
 * single frequency (0) or a multi-tone sweep over a range (1). All settings live in static SzVar
 * fields that the setup dialogs, the display and the command builder share. The constructor seeds
 * defaults, loads the saved setup and builds the labels and buttons for the current mode. Each
 * button opens a modal dialog or toggles the mode, corrects the impedance, redraws the values with
 * IFRL_Kiir and, while a measurement runs, resends the command through StartMeas.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Text;

namespace DorroDor
{
	internal class TransmitMeas : LevelMeasForm
	{
		private Label measstat;
		private Label line;
		private Label l1;
		private Label imp;
		private Label freq;
		private Label level;
		private Label blocked;
		private Label Sr1;
		private Label Sr2;
		private Label Sr3;
		
		
		
		public TransmitMeas()
		{
			Name = "transmit";
			// This id matches the 108 passed to LoadSetup and SaveSetupP, so the three must change
			// together.
			@var.measid = 108;
			SzVar.g_sm_mode = 0;
			SzVar.g_level = 0;
			SzVar.g_impedance = 100;
			SzVar.g_frequency = 1000000;
			SzVar.g_range = 9000000;
			// The defaults are written first, so anything this call stores in SzVar takes
			// precedence; every mode check below reads g_sm_mode after it.
			LoadSetup(108);
			
			// The value labels must exist before IFRL_Kiir runs, since it writes their Text; Sr1,
			// Sr2 and Sr3 show impedance, frequency or range, and level, in rows 214, 234 and 254
			// beside the captions built below.
			Sr1 = CreateLabel1("sr1", 14f, " ", 0, 336, 214);
			Sr1.Visible = true;
			Sr2 = CreateLabel1("sr1", 14f, " ", 0, 336, 234);
			Sr2.Visible = true;
			Sr3 = CreateLabel1("sr1", 14f, " ", 0, 336, 254);
			Sr3.Visible = true;
			IFRL_Kiir();
			
			if (SzVar.g_sm_mode == 0)
			{
				HeadMenu.Text = txt.GetText(txt.TRANSMITTER_1FREQUENCYSTR);
			}
			else
			{
				HeadMenu.Text = txt.GetText(txt.TRANSMITTER_MTTSSTR);
			}
			
			
			
			// The handler is attached even when the button is disabled, because fb6_Click only
			// flips Enabled and Text when the mode changes and never rewires events.
			if (SzVar.g_sm_mode == 0)
			{
				fb1.Text = txt.GetText(txt.LEVELSTR);
				fb1.Click += new EventHandler(fb1_Click);
				fb1.Enabled = true;
			}
			else
			{
				fb1.Text = "";
				fb1.Click += new EventHandler(fb1_Click);
				fb1.Enabled = false;
			}
			
			if (!@var.options.GFast)
			{
				fb4.Text = txt.GetText(txt.IMPEDANCESTR);
				fb4.Click += new EventHandler(fb4_Click);
				fb4.Enabled = true;
			}
			else
			{
				fb4.Text = "";
				fb4.Click += new EventHandler(fb4_Click);
				fb4.Enabled = false;
			}
			
			if (SzVar.g_sm_mode == 0)
			{
				fb5.Text = txt.GetText(txt.FREQENCYSTR);
				fb5.Click += new EventHandler(fb5_Click);
				fb5.Enabled = true;
			}
			else
			{
				fb5.Text = txt.GetText(txt.RANGESTR);
				fb5.Click += new EventHandler(fb5_Click);
				fb5.Enabled = true;
			}
			
			// fb6 is labelled with the mode it switches to, not the current one.
			if (SzVar.g_sm_mode == 0)
			{
				fb6.Text = txt.GetText(txt.MTTSSTR);
				fb6.Click += new EventHandler(fb6_Click);
				fb6.Enabled = true;
			}
			else
			{
				fb6.Text = txt.GetText(txt.EGY_FREQUSTR);
				fb6.Click += new EventHandler(fb6_Click);
				fb6.Enabled = true;
			}
			
			
			measstat = CreateLabel("msa", 14f, txt.START_WITHSTSPSTR, 1, 334, 354);
			measstat.Visible = true;
			line = CreateLabel1("msb", 14f, txt.GetText(txt.LINESTR) + " : ", 2, 334, 194);
			line.Visible = true;
			imp = CreateLabel1("msc", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 214);
			imp.Visible = true;


			if (SzVar.g_sm_mode == 0)
			{
				freq = CreateLabel1("msd", 14f, txt.GetText(txt.FREQENCYSTR) + " : ", 2, 334, 234);
			}
			else
			{
				freq = CreateLabel1("msd", 14f, txt.GetText(txt.RANGESTR) + " : ", 2, 334, 234);
			}

			freq.Visible = true;
			level = CreateLabel1("mse", 14f, txt.GetText(txt.LEVELSTR) + " : ", 2, 334, 254);
			level.Visible = true;
			l1 = CreateLabel("msf", 14f, txt.L1STR, 0, 336, 194);
			l1.Visible = true;
			// Shown while no measurement runs; startstop_Click hides it on start and shows it
			// again on stop.
			blocked = CreateLabel("msg", 14f, txt.LEVEL_BLOCKEDSTR, 1, 334, 104);
			blocked.Visible = true;
			blocked.ForeColor = Const.REDCOLOR;
			InitLevelCmd(MsgWin.Hwnd);
			
		}
		

		protected override void SaveSetup()
		{
			SaveSetupP(108);
		}
		
		private void fb1_Click(object sender, EventArgs e)
		{
			LevelSetup lsetup = new LevelSetup();
			
			lsetup.szulo = this;
			lsetup.meresfut = MeasRunning;
			lsetup.ShowDialog();
			lsetup = null;
			IFRL_Kiir();
			
			if (MeasRunning)
			{
				StartMeas();
			}
			
		}
		
		
		private void fb4_Click(object sender, EventArgs e)
		{
			// p1 is 2 exactly when the current setting falls where the correction methods force
			// 600 ohms, otherwise 1; for example a frequency of 5000 gives 2 and 1000000 gives 1.
			int p1;

			if (SzVar.g_sm_mode == 0)
			{
				if (SzVar.g_frequency < 10000)
				{
					p1 = 2;
				}
				else
				{
					p1 = 1;
				}
			}
			else
			{
				if (SzVar.g_range == 4000)
				{
					p1 = 2;
				}
				else
				{
					p1 = 1;
				}
			}

			ImpSetup NewImpSetup = new ImpSetup(p1);
			NewImpSetup.ShowDialog();
			NewImpSetup = null;
			IFRL_Kiir();
			
			if (MeasRunning)
			{
				StartMeas();
			}
			
			
		}
		
		
		/// <summary>
		/// In both branches the impedance correction runs before StartMeas, so a restarted
		/// measurement carries the corrected impedance.
		/// </summary>
		private void fb5_Click(object sender, EventArgs e)
		{
			if (SzVar.g_sm_mode == 1)
			{
				if (!@var.options.GFast)
				{
					FrangeSetup NewFrangeSetup = new FrangeSetup(1);
					NewFrangeSetup.ShowDialog();
					NewFrangeSetup = null;
				}
				else
				{
					GFrangeSetup GFrangeSetup = new GFrangeSetup();
					GFrangeSetup.ShowDialog();
					GFrangeSetup = null;
				}
				par_range_korrekcio();
				if (MeasRunning)
				{
					StartMeas();
				}
				IFRL_Kiir();
			}
			else
			{
				FrequencySetup FrequSetup = new FrequencySetup();
				
				FrequSetup.szulo = this;
				FrequSetup.meresfut = MeasRunning;
				FrequSetup.ShowDialog();
				FrequSetup = null;
				par_freq_korrekcio();
				
				if (MeasRunning)
				{
					StartMeas();
				}
				IFRL_Kiir();
			}
		}
		
		
		/// <summary>
		/// Range 4000 forces 600 ohms; any other range turns 600 back into 100 and leaves other
		/// impedances as they are, e.g. going from 4000 to 9000000 changes 600 to 100.
		/// </summary>
		private void par_range_korrekcio()
		{
			
			if (SzVar.g_range == 4000)
			{
				SzVar.g_impedance = 600;
			}
			else
			{
				if (SzVar.g_impedance == 600)
				{
					SzVar.g_impedance = 100;
				}
			}
			
		}
		
		
		/// <summary>
		/// Below 10000 the impedance is forced to 600; at or above it a 600 reverts to 100, so 5000
		/// gives 600 and 1000000 with 600 gives 100.
		/// </summary>
		public override void par_freq_korrekcio()
		{

			if (SzVar.g_frequency < 10000)
			{
				SzVar.g_impedance = 600;
			}
			else
			{
				if (SzVar.g_impedance == 600)
				{
					SzVar.g_impedance = 100;
				}
			}
		}
		
		
		/// <summary>
		/// Each call flips g_sm_mode, relabels the buttons and the caption, then applies the
		/// correction for the new mode. startstop_Click disables this button while running, so the
		/// mode cannot change mid-measurement.
		/// </summary>
		private void fb6_Click(object sender, EventArgs e)
		{

			if (SzVar.g_sm_mode == 0)
			{
				HeadMenu.Text = txt.GetText(txt.TRANSMITTER_MTTSSTR);
				SzVar.g_sm_mode = 1;
				fb6.Text = txt.GetText(txt.EGY_FREQUSTR);
				fb5.Text = txt.GetText(txt.RANGESTR);
				fb1.Text = "";
				fb1.Enabled = false;
				freq.Text = txt.GetText(txt.RANGESTR) + " : ";
				SetLabelSize(freq);
				par_range_korrekcio();
			}
			else
			{
				HeadMenu.Text = txt.GetText(txt.TRANSMITTER_1FREQUENCYSTR);
				SzVar.g_sm_mode = 0;
				fb6.Text = txt.GetText(txt.MTTSSTR);
				fb5.Text = txt.GetText(txt.FREQENCYSTR);
				fb1.Text = txt.GetText(txt.LEVELSTR);
				fb1.Enabled = true;
				freq.Text = txt.GetText(txt.FREQENCYSTR) + " : ";
				SetLabelSize(freq);
				par_freq_korrekcio();
			}
			IFRL_Kiir();
		}
		
		
		public override void StartMeas()
		{
			// The sequence number increases on every send; the short cast wraps 32767 to -32768.
			LevelCmd.sn = (short)(LevelCmd.sn + 1);
			LevelCmd.meas = 1;
			LevelCmd.imped = (short)SzVar.g_impedance;
			
			if (SzVar.g_sm_mode == 0)
			{
				// g_level is in tenths of dB, so times 10 gives hundredths, minus a 600-ohm
				// reference correction. Example: g_level -100 at 100 ohms gives -1000 -
				// 1000*log10(6) = -1778.15, truncated to -1778; at 600 ohms the correction is 0.
				// The frequency is sent doubled, so 1000000 becomes 2000000.
				LevelCmd.level = (short)(SzVar.g_level * 10 - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
				LevelCmd.freq = SzVar.g_frequency * 2;
				LevelCmd.step = 0;
				LevelCmd.num = 1;
				LevelCmd.smode = 1;
			}
			else
			{
				// Range 4000 sends 35 tones from 400 in steps of 200. Ranges 300000 to 18000000
				// start and step at range*2/30, e.g. 9000000 gives 600000 for 30 tones, and the
				// three largest ranges use fixed values. The -2000 and -1200 bases match the -20.0
				// and -12.0 that IFRL_Kiir shows. A range with no case here leaves these five
				// fields as they were.
				switch (SzVar.g_range) {
					case 4000: 
						LevelCmd.level = (short)(-2000d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = 400;
						LevelCmd.step = 200;
						LevelCmd.num = 35;
						LevelCmd.smode = 35;
						break;
					case 300000: 
						LevelCmd.level = (short)(-1200d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.step = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.num = 30;
						LevelCmd.smode = 30;
						break;
					case 600000: 
						LevelCmd.level = (short)(-1200d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.step = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.num = 30;
						LevelCmd.smode = 30;
						break;
					case 1500000: 
						LevelCmd.level = (short)(-1200d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.step = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.num = 30;
						LevelCmd.smode = 30;
						break;
					case 3000000: 
						LevelCmd.level = (short)(-1200d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.step = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.num = 30;
						LevelCmd.smode = 30;
						break;
					case 9000000: 
						LevelCmd.level = (short)(-1200d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.step = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.num = 30;
						LevelCmd.smode = 30;
						break;
					case 12000000: 
						LevelCmd.level = (short)(-1200d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.step = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.num = 30;
						LevelCmd.smode = 30;
						break;
					case 18000000: 
						LevelCmd.level = (short)(-1200d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.step = (int)((double)(SzVar.g_range * 2) / 30d);
						LevelCmd.num = 30;
						LevelCmd.smode = 30;
						break;
					case 35000000: 
						LevelCmd.level = (short)(-1200d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = 2350000;
						LevelCmd.step = 2350000;
						LevelCmd.num = 30;
						LevelCmd.smode = 30;
						break;
					case 106000000: 
						LevelCmd.level = (short)(-1200d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = 7050000;
						LevelCmd.step = 7050000;
						LevelCmd.num = 30;
						LevelCmd.smode = 30;
						break;
					case 212000000: 
						LevelCmd.level = (short)(-1200d - 1000d * Math.Log10(600d / (double)SzVar.g_impedance));
						LevelCmd.freq = 14100000;
						LevelCmd.step = 14100000;
						LevelCmd.num = 30;
						LevelCmd.smode = 30;
						break;
				} //end switch
			}
				
			// These fields are reset on every call regardless of mode.
			LevelCmd.rep = 0;
			LevelCmd.rxgain = 0;
			LevelCmd.txfreq = 0;
			LevelCmd.tximped = 0;
			SendMeasCmd(LevelCmd);
		}
		
		
		/// <summary>
		/// Stop sends MeasCmd with cmd 1 before clearing MeasRunning. Start sets MeasRunning before
		/// StartMeas, so the dialogs that see it during the run restart the measurement after each
		/// change.
		/// </summary>
		protected override void startstop_Click(object sender, EventArgs e)
		{

			if (MeasRunning)
			{
				MeasCmd.cmd = 1;
				SendMeasCmd(MeasCmd);
				startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
				MeasRunning = false;
				measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
				SetLabelSize(measstat);
				blocked.Visible = true;
				fb6.Enabled = true;
			}
			else
			{
				startstopButton.BackColor = Const.REDBUTTONCOLOR;
				MeasRunning = true;
				StartMeas();
				measstat.Text = txt.GetText(txt.MEASPROGRESSSTR);
				SetLabelSize(measstat);
				blocked.Visible = false;
				fb6.Enabled = false;
			}
		}
		
		
		public void IFRL_Kiir()
		{
			// The format literal puts a space before the unit, e.g. 100 becomes "100 " followed by
			// the ohm text.
			Sr1.Text = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
			SetLabelSize(Sr1);

			if (SzVar.g_sm_mode == 0)
			{
				// Example: g_level -105 shows "-10.5 " followed by the dBm text.
				Sr3.Text = ((double)SzVar.g_level / 10d).ToString("0.0 ") + txt.GetText(txt.DBMSTR);
				SetLabelSize(Sr3);
			}
			else
			{
				// Range 4000 shows -20.0 and every larger range -12.0, matching the level bases in
				// StartMeas.
				if (SzVar.g_range > 4000)
				{
					Sr3.Text = "-12.0 " + txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.FREQENCYSTR);
					SetLabelSize(Sr3);
				}
				else
				{
					Sr3.Text = "-20.0 " + txt.GetText(txt.DBMSTR) + "/" + txt.GetText(txt.FREQENCYSTR);
					SetLabelSize(Sr3);
				}
			}
			
			if (SzVar.g_sm_mode == 0)
			{
				// The frequency is stored in hertz and shown in kHz, so 1000000 shows "1000.000 ".
				Sr2.Text = ((double)SzVar.g_frequency / 1000d).ToString("0.000 ") + txt.GetText(txt.KHZSTR);
				SetLabelSize(Sr2);
			}
			else
			{
				// A range with no case here leaves Sr2 showing its previous text.
				switch (SzVar.g_range) {
					case 4000: 
						Sr2.Text = "4 " + txt.GetText(txt.KHZSTR);
						SetLabelSize(Sr2);
						break;
					case 300000: 
						Sr2.Text = "0.3 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
					case 600000: 
						Sr2.Text = "0.6 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
					case 1500000: 
						Sr2.Text = "1.5 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
					case 3000000: 
						Sr2.Text = "3 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
					case 9000000: 
						Sr2.Text = "9 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
					case 12000000: 
						Sr2.Text = "12 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
					case 18000000: 
						Sr2.Text = "18 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
					case 30000000: 
						Sr2.Text = "30 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
					case 35000000: 
						Sr2.Text = "35 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
					case 106000000: 
						Sr2.Text = "106 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
					case 212000000: 
						Sr2.Text = "212 " + txt.GetText(txt.MHZSTR);
						SetLabelSize(Sr2);
						break;
				}
			}
			
		}

	} //end of class TransmitMeas
} //end of namespace DorroDor
