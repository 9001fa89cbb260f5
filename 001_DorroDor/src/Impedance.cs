namespace DorroDor
{
	using System;
	using System.Drawing;

	/// <summary>
	/// Line impedance screen (measid 116), the ohm counterpart of the NBR return loss screen: one
	/// frequency (g_sm_mode 0) or a sweep over g_range (g_sm_mode 1). The device answers level
	/// command meas 5 with the impedance in tenths of an ohm per point, as in the automatic test.
	/// NBR builds the screen and runs its keys; this class gives the ohm readout, scale, graph,
	/// list, report and command.
	/// </summary>
	internal class Impedance : NBR
	{
		// Top of the ohm axis of the scale and the sweep graph.
		private const double ZMAX = 2000.0;

		/// <summary>
		/// MRD 0 is a live measurement, 1 a loaded result shown for viewing and 2 a loaded result
		/// turned into the report and then closed, as in NBR.
		/// </summary>
		public Impedance() : base(true)
		{
			@var.measid = FFiles.ID_IMPEDANCE;
			this.NBR_1(0);
			this.Name = "impedance";
		}

		protected override void CreateReadout()
		{
			this.DL1A = this.CreateLabel1("dl1a", 14f, txt.GetText(txt.LINESTR) + " : ", 2, 334, 254);
			this.DL1B = this.CreateLabel1("dl1b", 14f, txt.GetText(txt.L1STR), 0, 336, 254);
			this.DL2A = this.CreateLabel1("dl2a", 14f, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 274);
			this.DL2B = this.CreateLabel1("dl2b", 14f, " ", 0, 336, 274);
			this.RL = this.CreateLabel1("rl", 18f, txt.GetText(txt.OHMSTR), 1, 334, 194);
			// 0..2000 ohm over 600 px, a label every 200 ohm.
			this.scale = this.CreateScale(32, 160, 601, 12, 5, 0, 0, 200);
			this.scindi = this.CreatePicFromFile("sc1indi", "mutato.bmp", 24, 160);
		}

		/// <summary>
		/// The title follows the mode; NBR_1 and the mode key show it through here.
		/// </summary>
		protected override void parameter_kiir()
		{
			base.parameter_kiir();
			this.HeadMenu.Text = txt.GetText(SzVar.g_sm_mode == 0 ? txt.IMPED_1FREQUENCYSTR : txt.IMPED_SWEEPSTR);
		}

		/// <summary>
		/// Sweep grid of g_range: first point f0 and step df in kHz (kHz ranges) or MHz, and the
		/// point count. Returns false for a range this screen does not sweep.
		/// </summary>
		private bool GetGrid(out double f0, out double df, out int num, out bool mhz)
		{
			mhz = SzVar.g_range > 20000;
			switch (SzVar.g_range)
			{
				case 4000:
					f0 = 0.2; df = 0.1; num = 35;
					return true;
				case 9000:
					f0 = 0.1; df = 0.1; num = 90;
					return true;
				case 20000:
					f0 = 0.2; df = 0.2; num = 100;
					return true;
				case 300000:
				case 600000:
				case 1500000:
				case 3000000:
				case 9000000:
				case 12000000:
				case 18000000:
					f0 = SzVar.g_range / 60.0 / 1000000.0; df = f0; num = 60;
					return true;
				case 35000000:
					f0 = 0.5; df = 0.5; num = 70;
					return true;
				case 106000000:
					f0 = 1.0; df = 1.0; num = 106;
					return true;
				case 212000000:
					f0 = 2.0; df = 2.0; num = 106;
					return true;
			}
			f0 = 0.0; df = 0.0; num = 0;
			return false;
		}

		private string RangeText()
		{
			switch (SzVar.g_range)
			{
				case 4000: return txt.GetText(txt.FR4KHZSTR);
				case 9000: return txt.GetText(txt.FR9KHZSTR);
				case 20000: return txt.GetText(txt.FR20KHZSTR);
				case 300000: return txt.GetText(txt.FR03MHZSTR);
				case 600000: return txt.GetText(txt.FR06MHZSTR);
				case 1500000: return txt.GetText(txt.FR1E5MHZSTR);
				case 3000000: return txt.GetText(txt.FR3MHZSTR);
				case 9000000: return txt.GetText(txt.FR9MHZSTR);
				case 12000000: return txt.GetText(txt.FR12MHZSTR);
				case 18000000: return txt.GetText(txt.FR18MHZSTR);
				case 35000000: return txt.GetText(txt.FR35MHZSTR);
				case 106000000: return txt.GetText(txt.FR106MHZSTR);
				case 212000000: return txt.GetText(txt.FR212MHZSTR);
			}
			return null;
		}

		/// <summary>
		/// Fills the shared report tables like NBR: ResultStr row 0 the marker, row 1 the headings,
		/// data from row 2; CsvResultStr has the headings in row 0. Unmeasured points (-1000) keep
		/// an empty impedance cell.
		/// </summary>
		protected override void MakeDoc()
		{
			@var.document.SetupStr = new string[20, 5];
			@var.document.SetupAlign = 0;
			@var.document.SetupBorderVisible = false;
			@var.document.SetupPageNew = false;
			@var.document.CsvResultStr = new string[600, 5];
			@var.document.ResultStr = new string[600, 5];
			@var.document.ResultAlign = 0;
			@var.document.ResultPageNew = false;
			@var.document.ResultBorderVisible = false;
			@var.document.PrintCable = false;
			string zhead = txt.GetText(txt.IMPEDANCESTR) + "(" + txt.GetText(txt.OHMSTR) + ")";
			if (SzVar.g_sm_mode == 0)
			{
				@var.document.SetupStr[0, 0] = txt.GetText(txt.IMPED_1FREQUENCYSTR);
				@var.document.SetupStr[1, 0] = txt.GetText(txt.FREQENCYSTR);
				@var.document.SetupStr[1, 1] = (SzVar.g_frequency / 1000.0).ToString("0.000 ") + txt.GetText(txt.KHZSTR);
			}
			else
			{
				@var.document.SetupStr[0, 0] = txt.GetText(txt.IMPED_SWEEPSTR);
				@var.document.SetupStr[1, 0] = txt.GetText(txt.RANGESTR);
				@var.document.SetupStr[1, 1] = this.RangeText();
			}
			@var.document.SetupStr[2, 0] = txt.GetText(txt.IMPEDANCESTR);
			@var.document.SetupStr[2, 1] = SzVar.g_impedance.ToString("0 ") + txt.GetText(txt.OHMSTR);
			@var.document.ResultStr[0, 0] = "<<<1";
			if (SzVar.g_sm_mode == 0)
			{
				@var.document.ResultStr[1, 0] = @var.document.CsvResultStr[0, 0] = zhead;
				@var.document.ResultStr[2, 0] = @var.document.CsvResultStr[1, 0] = this.resultarray[0].ToString("0");
			}
			else
			{
				double freq, df;
				int num;
				bool mhz;
				if (this.GetGrid(out freq, out df, out num, out mhz))
				{
					@var.document.ResultStr[1, 0] = @var.document.CsvResultStr[0, 0] = txt.GetText(txt.FREQENCYSTR) + "(" + txt.GetText(mhz ? txt.MHZSTR : txt.KHZSTR) + ")";
					@var.document.ResultStr[1, 1] = @var.document.CsvResultStr[0, 1] = zhead;
					for (int i = 0; i < num; i++, freq += df)
					{
						@var.document.ResultStr[i + 2, 0] = @var.document.CsvResultStr[i + 1, 0] = freq.ToString("0.000");
						if (this.resultarray[i] != -1000.0)
						{
							@var.document.ResultStr[i + 2, 1] = @var.document.CsvResultStr[i + 1, 1] = this.resultarray[i].ToString("0");
						}
					}
				}
			}
			// docprscreen must run before esc_Click, which closes this screen.
			this.docprscreen();
			this.esc_Click(null, null);
		}

		/// <summary>
		/// Recreates the sweep graph (0..2000 ohm) for the current range and resets the cursor.
		/// resultarray is only cleared in live mode, so a loaded result survives the redraw. The
		/// cursor modes Cl 7..10 and C_mode 3 are the ohm ones of LevelMeasForm.
		/// </summary>
		protected override void drawboxrange()
		{
			short[] dataArray = new short[600];
			for (int i = 0; i < 600; i++)
			{
				dataArray[i] = -1000;
				if (this.MRD == 0)
				{
					this.resultarray[i] = -1000.0;
				}
				this.cresultarray[i] = -1000.0;
			}
			string ohm = txt.GetText(txt.OHMSTR);
			switch (SzVar.g_range)
			{
				case 4000:
					this.DrawXYGraphBox(44, 74, 595, 240, txt.GetText(txt.KHZSTR), ohm, 200, 3600, 0, (int)ZMAX, 5, 0, 0);
					this.Cmin = 0.2;
					this.Cmax = 3.6;
					this.C_num = 35;
					this.Cl = 7.0;
					this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 594);
					break;
				case 9000:
					this.DrawXYGraphBox(74, 74, 540, 240, txt.GetText(txt.KHZSTR), ohm, 100, 9000, 0, (int)ZMAX, 5, 0, 0);
					this.Cmin = 0.1;
					this.Cmax = 9.0;
					this.C_num = 90;
					this.Cl = 8.0;
					this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 539);
					break;
				case 20000:
					this.DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.KHZSTR), ohm, 200, 20000, 0, (int)ZMAX, 5, 0, 0);
					this.Cmin = 0.2;
					this.Cmax = 20.0;
					this.C_num = 100;
					this.Cl = 9.0;
					this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 599);
					break;
				case 300000:
				case 600000:
				case 1500000:
				case 3000000:
				case 9000000:
				case 12000000:
				case 18000000:
					this.DrawXYGraphBox(44, 74, 600, 240, txt.GetText(txt.MHZSTR), ohm, SzVar.g_range / 1000 / 30 / 2, SzVar.g_range / 1000, 0, (int)ZMAX, 5, 0, 0);
					this.Cmin = (double)SzVar.g_range / 1000000.0 / 30.0;
					this.Cmax = (double)SzVar.g_range / 1000000.0;
					this.C_num = 60;
					this.Cl = 10.0;
					this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 599);
					break;
				case 35000000:
					this.DrawXYGraphBox(64, 74, 560, 240, txt.GetText(txt.MHZSTR), ohm, 500, 35000, 0, (int)ZMAX, 5, 0, 0);
					this.C_fr = 0.5;
					this.C_step = 0.5;
					this.C_num = 70;
					this.C_mult = 8;
					this.C_mode = 3;
					this.Cl = 100.0;
					this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 559);
					break;
				case 106000000:
				case 212000000:
					this.DrawXYGraphBox(79, 74, 530, 240, txt.GetText(txt.MHZSTR), ohm, SzVar.g_range / 106000, SzVar.g_range / 1000, 0, (int)ZMAX, 5, 0, 0);
					this.C_fr = SzVar.g_range / 106000000.0;
					this.C_step = this.C_fr;
					this.C_num = 106;
					this.C_mult = 5;
					this.C_mode = 3;
					this.Cl = 100.0;
					this.DrawGraph(dataArray, Const.GRAPHRESULTPEN, true, 0, 529);
					break;
			}
			this.CPos = 0.0;
		}

		/// <summary>
		/// The setup is only stored for a live measurement started from the menu (dir_type 1).
		/// </summary>
		protected override void SaveSetup()
		{
			if (@var.dir_type == 1)
			{
				this.SaveSetupP(FFiles.ID_IMPEDANCE);
			}
		}

		private void StopMeas()
		{
			this.MeasCmd.cmd = 1;
			this.SendMeasCmd(this.MeasCmd);
			this.startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
			this.MeasRunning = false;
			this.measstats.Text = txt.GetText(txt.START_WITHSTSPSTR);
			this.SetLabelSize(this.measstats);
			this.measstatm.Text = txt.GetText(txt.START_WITHSTSPSTR);
			this.SetLabelSize(this.measstatm);
			this.fb6.Enabled = this.MRD == 0;
		}

		/// <summary>
		/// Shows the sweep values as a list; a running measurement is stopped first.
		/// </summary>
		protected override void fb2_Click(object sender, EventArgs e)
		{
			double freq, df;
			int num;
			bool mhz;
			this.StopMeas();
			if (!this.GetGrid(out freq, out df, out num, out mhz))
			{
				return;
			}
			string[] tstr = new string[2];
			string[] xstr = new string[num];
			string[] y = new string[num];
			tstr[0] = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(mhz ? txt.MHZSTR : txt.KHZSTR) + "]";
			tstr[1] = txt.GetText(txt.IMPEDANCESTR) + " [" + txt.GetText(txt.OHMSTR) + "]";
			for (int i = 0; i < num; i++, freq += df)
			{
				xstr[i] = freq.ToString("0.000");
				y[i] = this.resultarray[i] == -1000.0 ? "" : this.resultarray[i].ToString("0");
			}
			NumRes numRes = new NumRes(txt.GetText(txt.LISTSTR), ref tstr, ref xstr, ref y);
			numRes.ShowDialog();
			numRes = null;
		}

		// Every range up to 20 kHz (the 300 Hz one too) takes 600 ohm, the split fb4 uses.
		protected override void par_range_korrekcio()
		{
			if (SzVar.g_range <= 20000)
			{
				SzVar.g_impedance = 600;
			}
			else if (SzVar.g_impedance == 600)
			{
				SzVar.g_impedance = 100;
			}
		}

		/// <summary>
		/// Sends one impedance command (level command meas 5). Frequencies go to the device doubled,
		/// as in the other level measurements: the 9 MHz sweep starts at 0.15 MHz, sent as 300000.
		/// </summary>
		public override void StartMeas()
		{
			this.LevelCmd.sn++;
			this.LevelCmd.meas = 5;
			this.LevelCmd.imped = (short)SzVar.g_impedance;
			this.LevelCmd.level = -600;
			if (SzVar.g_sm_mode == 0)
			{
				this.LevelCmd.freq = SzVar.g_frequency * 2;
				this.LevelCmd.step = 0;
				this.LevelCmd.num = 1;
			}
			else
			{
				double f0, df;
				int num;
				bool mhz;
				this.GetGrid(out f0, out df, out num, out mhz);
				double unit = mhz ? 1000000.0 : 1000.0;
				this.LevelCmd.freq = (int)Math.Round(f0 * unit * 2.0);
				this.LevelCmd.step = (int)Math.Round(df * unit * 2.0);
				this.LevelCmd.num = (short)num;
			}
			this.LevelCmd.smode = 1;
			this.LevelCmd.rep = 250;
			this.LevelCmd.rxgain = -1;
			this.LevelCmd.txfreq = 0;
			this.LevelCmd.tximped = (short)SzVar.g_impedance;
			this.SendMeasCmd(this.LevelCmd);
		}

		protected override void ClearResult()
		{
			base.ClearResult();
			if (SzVar.g_sm_mode == 0)
			{
				this.RL.Text = txt.GetText(txt.OHMSTR);
				this.SetLabelSize(this.RL);
			}
		}

		private static double Clamp(double z)
		{
			return z < 0.0 ? 0.0 : (z > ZMAX ? ZMAX : z);
		}

		/// <summary>
		/// Shows the result. Live values arrive in tenths of an ohm (1234 is 123.4 ohm); loaded
		/// ones come from resultarray.
		/// </summary>
		protected override void ViewResult()
		{
			if (SzVar.g_sm_mode == 0)
			{
				double z;
				if (this.MRD == 0)
				{
					z = (double)this.LRes.Res.data[0] / 10.0;
					this.resultarray[0] = z;
				}
				else
				{
					z = this.resultarray[0];
				}
				this.RL.Text = z.ToString("0 ") + txt.GetText(txt.OHMSTR);
				this.SetLabelSize(this.RL);
				// 0..2000 ohm onto x 32..632; the marker is drawn 8 px left so it is centred.
				int pos = (int)(32.0 + Clamp(z) * 600.0 / ZMAX + 0.5);
				this.scindi.Location = new Point(pos - 8, 160);
				this.scindi.Visible = true;
				return;
			}
			double f0, df;
			int num;
			bool mhz;
			this.GetGrid(out f0, out df, out num, out mhz);
			if (this.MRD == 0)
			{
				double z = (double)this.LRes.Res.data[0] / 10.0;
				this.resultarray[this.LRes.Res.index] = z;
				this.cresultarray[this.LRes.Res.index] = Clamp(z);
			}
			else
			{
				for (int i = 0; i < num; i++)
				{
					this.cresultarray[i] = Clamp(this.resultarray[i]);
				}
			}
			// Each point is pointWidth pixels wide; 0..2000 ohm maps onto y 220..20.
			int pointWidth = num == 0 ? 0 : 600 / num;
			for (int i = 0; i < num; i++)
			{
				for (int j = 0; j < pointWidth; j++)
				{
					this.disparray[i * pointWidth + j] = (short)(220.0 - 200.0 * this.cresultarray[i] / ZMAX + 0.5);
				}
			}
			// Only the leading run of measured points is drawn.
			int measured = 0;
			while (measured < num && this.resultarray[measured] != -1000.0)
			{
				measured++;
			}
			this.DrawGraph(this.disparray, Const.GRAPHRESULTPEN, true, 0, measured * pointWidth - 1);
			this.Resultready = true;
			this.CPos = (double)this.LRes.Res.index;
			this.DrawResultCursor();
		}
	}
}
