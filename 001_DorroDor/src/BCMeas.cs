/*
 * Runs a capacitance measurement screen built on BrMeasForm, with three layouts chosen by measide:
 * MAKE2POLE, SHORT and PHYSIC. The constructor branches on var.dir_type to run a live measurement,
 * reload a stored .res result for viewing, or replay a stored result into CSV, HTML or PDF
 * document lines. In live use, startstop_Click switches state through setmstat and starts the
 * sequence. StartMeas picks the bridge command for the step given by meascounter. ShowRes turns
 * the raw readings in ResS into the cm, cae and cbe fields and into label text, and adds derived
 * values on the last step (lastmeas - 1). megJelenit must run before setmstat or ShowRes, because
 * it creates the labels they use and sets lastmeas through setlastmeas.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
	class BCMeas : BrMeasForm
	{
		/// <summary>
		/// Number of result rows; resName has one extra slot at index RESSIZE, a second row-0
		/// caption used in SHORT layout.
		/// </summary>
		const int RESSIZE = 8;
		/// <summary>
		/// Index into measmode of the label for BSetup.measmode 2, whose visibility decides which
		/// row-0 caption is shown during measurement.
		/// </summary>
		const int LASTMEAS2P = 2;
		/// <summary>
		/// Index into measmode of the selectable-modes caption label, which is not tied to any
		/// single mode.
		/// </summary>
		const int LASTMEASSHORT = 3;
		PictureBox kabel;
		/// <summary>
		/// One picture per SHORT measmode 0..2; created only in the SHORT layout.
		/// </summary>
		PictureBox[] s2p = new PictureBox[3];
		Label[] resName = new Label[RESSIZE+1];
		Label[] resVal = new Label[RESSIZE];
		Label[] measmode = new Label[4];

		/// <summary>
		/// basic is idle, meas is running, ready means the sequence finished and results are shown.
		/// </summary>
		enum st { basic, meas, ready };
		st measStatus;

		/// <summary>
		/// Capacitances set by ShowRes and handed out by RemData.
		/// </summary>
		float cm, cae, cbe;

		public BCMeas()
		{
			measide = var.measid;
			switch (var.dir_type)
			{
				case 4:  // bachecsatlakoztatás
					megJelenit();
					InitLoop(false, false);
					InitBridgeCmd(MsgWin.Hwnd);
					BridgeCmd.port = 1;
					return;

				case 1:  // mérés
					// Runs before megJelenit, whose setlastmeas call reads BSetup.measmode.
					LoadLastSetup();
					megJelenit();
                    if (var.measid == Const.SHORT)
                    {
                        InitLoop(false, true, 600, 170, true);
                    }
                    else
                    {
                        InitLoop(false, true);
                    }
                    
                    
					displayBridge();
					setmstat(st.basic);
					InitBridgeCmd(MsgWin.Hwnd);
					break;

				case 0:  // dokumentum áttöltés
					startstopButton.Visible = false;
					// If the result file can't be loaded the constructor returns at once, before
					// any labels are created.
					if (!loadResBin(var.dir_filename + ".res")) return;
					megJelenit();
					if (measide == Const.SHORT)
					{
						dispmeasmode();
						measmode[LASTMEASSHORT].Visible = false;
					}
					InitLoop(false, false, false);
					// Replays each stored step so the labels are rebuilt from the loaded ResS
					// readings.
					for (int i = 0; i < BSetup.LastMeas; i++) ShowRes(i, false);
					break;

				case 2:  // dokumentum másolás html-ben, csv-ben és pdf-ben
					if (!loadResBin(var.dir_filename + ".res")) return;
					buttonsunvisible();
					megJelenit();
					if (measide == Const.SHORT)
					{
						dispmeasmode();
						measmode[LASTMEASSHORT].Visible = false;
					}
					InitLoop(false, false, false);
					bool beirVanKul = false;
					if (var.measid == Const.MAKE2POLE)
					{
						// Only MAKE2POLE without a cable length sets this flag for setupdocu.
						if (BSetup.cableLength == 0) beirVanKul = true;
					}
					setupdocu(4, 7, 7, beirVanKul);
					docloop();
					if (measide == Const.SHORT) doccmode();
					if (measide == Const.MAKE2POLE|| measide == Const.SHORT) doclength(dispmeter(BSetup.cableLength));
					if (var.doctype.CsvType)
					{
						for (int row = 0; row < BSetup.LastMeas; row++) ShowRes(row, true);
						// CSV rows per layout: MAKE2POLE writes rows 0 and 1, plus the DTS row 7
						// when no length is set; SHORT writes rows 0..5; PHYSIC writes rows 1..4
						// because its row 0 caption is blank.
						if (measide == Const.MAKE2POLE) // acb
						{
							doccsvline(0, resName[0].Text, resVal[0].Text);
							doccsvline(1, resName[1].Text, resVal[1].Text);
							if (BSetup.cableLength == 0)
								doccsvline(2,resName[7].Text,resVal[7].Text);
						}
						if (measide == Const.SHORT)
						{
							doccsvline(0, resName[0].Text, resVal[0].Text);
							doccsvline(1, resName[1].Text, resVal[1].Text);
							doccsvline(2,resName[2].Text,resVal[2].Text);
							doccsvline(3,resName[3].Text,resVal[3].Text);
							doccsvline(4,resName[4].Text,resVal[4].Text);
							doccsvline(5,resName[5].Text,resVal[5].Text);
						}
						if (measide == Const.PHYSIC)
						{
							doccsvline(0, resName[1].Text, resVal[1].Text);
							doccsvline(1, resName[2].Text, resVal[2].Text);
							doccsvline(2,resName[3].Text,resVal[3].Text);
							doccsvline(3,resName[4].Text,resVal[4].Text);
						}
					}
					if (var.doctype.HtmlType | var.doctype.PdfType)
					{
						for (int row = 0; row < BSetup.LastMeas; row++) ShowRes(row, false);
						int x = 0;
						if (var.setupdocument.Graphics)
						{
							docline(0, "<<<1","");
							x = 1;
						}
						
						if (measide == Const.MAKE2POLE)
						{
							// x is incremented after every line except the last of each layout, so
							// the lines are numbered consecutively.
							docline(x++,resName[0].Text,resVal[0].Text);
							docline(x++,resName[1].Text,resVal[1].Text);
							if (BSetup.cableLength == 0)
								docline(x,resName[7].Text, resVal[7].Text);
						}
						if (measide == Const.SHORT)
						{
							docline(x++, resName[0].Text, resVal[0].Text);
							docline(x++, resName[1].Text, resVal[1].Text);
							docline(x++, resName[2].Text, resVal[2].Text);
							docline(x++,resName[3].Text,resVal[3].Text);
							docline(x++,resName[4].Text,resVal[4].Text);
							docline(x,resName[5].Text,resVal[5].Text);
						}
						if (measide == Const.PHYSIC)
						{
							docline(x++, resName[1].Text, resVal[1].Text);
							docline(x++, resName[2].Text, resVal[2].Text);
							docline(x++,resName[3].Text,resVal[3].Text);
							docline(x,resName[4].Text,resVal[4].Text);
						}
					}
					docprscreen();
					// After the document is produced, the form is handled as if the escape button
					// had been pressed.
					esc_Click(null, null);
					break;

				case 3:  // dokumentum mentés csv-ben
					break;
			}
		}

		/// <summary>
		/// qq must hold at least three elements; they receive cm, cae and cbe in that order.
		/// </summary>
		public void RemData(ref float[] qq)
		{
			qq[0] = cm;
			qq[1] = cae;
			qq[2] = cbe;
		}

		private void setmstat(st stat)
		{
			measStatus = stat;
			switch (stat)
			{
				case st.basic:
					// Entering basic hides every result row, including the extra RESSIZE caption.
					// SHORT also offers the three mode buttons again.
					ValidRes = false;
					startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
					setbutton(fb1, txt.GetText(txt.MODESTR));
					dispStart(BSetup.manloop, BrMeasForm.Txttype.OpenFar);
					dispLoop(true, true);
					resetbutton(fb3);
					for (int i = 0; i < RESSIZE; i++)
					{
						resName[i].Visible = false;
						resVal[i].Visible = false;
					}
					resName[RESSIZE].Visible = false;
					if (measide == Const.SHORT)
					{
						setbutton(fb3, txt.GetText(txt.SHORTSTR));
						setbutton(fb4, txt.GetText(txt.TWOPOLESTR));
						setbutton(fb5, txt.GetText(txt.PHYSICSTR));
						dispmeasmode();
					}
					break;

				case st.meas:
					// Stores the step count so a later document replay loops over the same number
					// of steps.
					BSetup.LastMeas = lastmeas;
					dispStartStop(BrMeasForm.Txttype.Off);
					resetbutton(fb1);
					hideLoop();
					// Rows 0..5 show both name and value; rows 6 and 7 show only their value cells
					// here.
					for (int i = 0; i < RESSIZE - 2; i++)
					{
						resVal[i].Text = "";
						resVal[i].Visible = true;
						resName[i].Visible = true;
					}
					for (int i = RESSIZE - 2; i < RESSIZE; i++)
					{
						resVal[i].Text = "";
						resVal[i].Visible = true;
						resName[i].Visible = false;
					}
					if (measide == Const.SHORT)
					{
						measmode[LASTMEASSHORT].Visible = false;
						resetbutton(fb3);
						resetbutton(fb4, fb5);
						// In SHORT, row 0 is captioned either by resName[0] or by the extra
						// resName[RESSIZE] created on the same row, depending on whether the
						// mode-2 label is visible.
						resName[0].Visible = !measmode[LASTMEAS2P].Visible;
						resName[RESSIZE].Visible = !resName[0].Visible;
					}
					break;

				case st.ready:
					// In the ready state fb1 becomes the length button, and in MAKE2POLE fb2 also
					// becomes the cable button.
					MeasRunning = false;
					startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
					switch (measide)
					{
						case Const.MAKE2POLE:
							setbutton(fb1, txt.GetText(txt.LENGTHSTR));
							setbutton(fb2, txt.GetText(txt.CABLESSTR));
							break;
						case Const.SHORT:
							setbutton(fb1, txt.GetText(txt.LENGTHSTR));
							break;
						case Const.PHYSIC:
							setbutton(fb1, txt.GetText(txt.LENGTHSTR));
							break;
					}
					break;

			}
		}

		protected override void startstop_Click(object sender, EventArgs e)
		{
			// Pressing start/stop in ready state does not start a new run: it calls SaveWarn and
			// returns to basic, so a second press is needed to measure.
			if (MeasRunning)
				StopMeas();
			else
			{
				if (measStatus == st.ready)
				{
					SaveWarn();
					setmstat(st.basic);
					return;
				}
				setmstat(st.meas);
				NewBMeas();
			}
		}

		public override void StartMeas()
		{
			bool start = true;
			// Step 0 connects loop 1 in capacitance mode and sends command 22 for PHYSIC,
			// otherwise 19. Step 1 depends on layout and mode. Step 2 is only reached when
			// lastmeas is 3 (SHORT mode 0).
			switch (meascounter)
			{
				case 0:
					setHWloop(1);  // ez kell
					setMeas(BrMeasForm.Meastype.Capac);
					if (measide == Const.PHYSIC) BridgeCmd.meas = 22;
					else BridgeCmd.meas = 19;
					break;

				case 1:
					switch (measide)
					{
						case Const.SHORT:
							switch (BSetup.measmode)
							{
								case 0:
									BridgeCmd.meas = 23;
									break;
								case 1:
								case 2:
									BridgeCmd.meas = 22;
									break;
							}
							break;

						case Const.PHYSIC:
							BridgeCmd.meas = 21;
							break;
					}
					break;

				case 2:
					BridgeCmd.meas = 24;
					break;
			}
			HWStart(start);
		}

		protected override void ShowRes(int mc, bool csv)
		{
			float c1, x;
			float correct1 = 0;
			float correct2 = 0;
			// With automatic loop handling, 0.5 is passed to every capcalc call as the correction;
			// with a manual loop it is 0.
			if (!BSetup.manloop)
			{ correct1 = 0.5f; correct2 = 0.5f; }

			switch (mc)
			{
				case 0:
					// Step 0 clears rows 6 and 7 so that values from a previous run don't remain.
					for (int i = 6; i < RESSIZE; i++)
					{
						resName[i].Visible = false;
						resVal[i].Text = "";
						resVal[i].Visible = true;
					}
					switch (measide)
					{
						case Const.MAKE2POLE:
						case Const.SHORT:
							cm = capcalc(ResS[0].a1, ResS[0].a2, ResS[0].b1, ResS[0].b2, ResS[0].c1, correct1);
							// If the two-argument test fails the row shows "= ?". The loss factor
							// in row 1 is only shown when the one-argument test also passes.
							if (TestCapac(cm, 0))
							{
								resVal[0].Text = dispCap(cm, true);
								if (TestCapac(cm))
								{
									c1 = tgDcalc(ResS[0].a1, ResS[0].a2, ResS[0].b1, ResS[0].b2, ResS[0].c1);
									resVal[1].Text = "= " + c1.ToString("F3");
								}
							}
							else
							{
								resVal[0].Text = "= ?";
							}
							break;
						case Const.PHYSIC:
							// PHYSIC takes both capacitances from the single step 0 reading, using
							// the a2/b2 and a3/b3 pairs respectively.
							cae = capcalc(ResS[0].a1, ResS[0].a2, ResS[0].b1, ResS[0].b2, ResS[0].c1, correct2);
							cbe = capcalc(ResS[0].a1, ResS[0].a3, ResS[0].b1, ResS[0].b3, ResS[0].c1, correct2);
							if (TestCapac(cae, 0))
							{
								resVal[1].Text = dispCap(cae, true);
							}
							if (TestCapac(cbe, 0))
							{
								resVal[2].Text = dispCap(cbe, true);
							}
							if (TestCapac(cae) & TestCapac(cbe))
							{
								// Unbalance shown as absolute difference and percentage. For
								// example, cae=100 and cbe=90 give 10, and 10/190 is about 0.0526,
								// which "P1" formats as 5.3 %.
								c1 = System.Math.Abs(cae - cbe);
								resVal[3].Text = dispCap(c1, true);
								resVal[4].Text = "= " + (c1 / (cae + cbe)).ToString("P1");
							}
							break;
					}
					break;
				case 1:
					switch (BSetup.measmode)
					{
						case 1:
						case 2:
							// In modes 1 and 2, step 1 recomputes cm from step 0 and takes cae and
							// cbe from step 1, with loss factors in rows 3 and 5.
							cm = capcalc(ResS[0].a1, ResS[0].a2, ResS[0].b1, ResS[0].b2, ResS[0].c1, correct1);
							cae = capcalc(ResS[1].a1, ResS[1].a2, ResS[1].b1, ResS[1].b2, ResS[1].c1, correct2);
							cbe = capcalc(ResS[1].a1, ResS[1].a3, ResS[1].b1, ResS[1].b3, ResS[1].c1, correct2);
							if (TestCapac(cae))
							{
								c1 = tgDcalc(ResS[1].a1, ResS[1].a2, ResS[1].b1, ResS[1].b2, ResS[1].c1);
								resVal[3].Text = "= " + c1.ToString("F3");
							}
							if (TestCapac(cbe))
							{
								c1 = tgDcalc(ResS[1].a1, ResS[1].a3, ResS[1].b1, ResS[1].b3, ResS[1].c1);
								resVal[5].Text = "= " + c1.ToString("F3");
							}
							break;
						case 0:
							break;
					}
					if (BSetup.measmode == 1)
					{
						// x keeps the old cae so both corrections use values from before this
						// line. cae gains RXR(cm, cbe) and cbe gains RXR(cm, old cae).
						x = cae; cae = x + RXR(cm, cbe); cbe = cbe + RXR(cm, x);
					}
					break;
				case 2:
					// Mode 0's third step: cae comes from step 1's a2/b2 pair and cbe from step
					// 2's a3/b3 pair, each from its own reading.
					cm = capcalc(ResS[0].a1, ResS[0].a2, ResS[0].b1, ResS[0].b2, ResS[0].c1, correct1);
					cae = capcalc(ResS[1].a1, ResS[1].a2, ResS[1].b1, ResS[1].b2, ResS[1].c1, correct2);
					cbe = capcalc(ResS[2].a1, ResS[2].a3, ResS[2].b1, ResS[2].b3, ResS[2].c1, correct2);
					if (TestCapac(cae))
					{
						c1 = tgDcalc(ResS[1].a1, ResS[1].a2, ResS[1].b1, ResS[1].b2, ResS[1].c1);
						resVal[3].Text = "= " + c1.ToString("F3");
					}
					if (TestCapac(cbe))
					{
						c1 = tgDcalc(ResS[2].a1, ResS[2].a3, ResS[2].b1, ResS[2].b3, ResS[2].c1);
						resVal[5].Text = "= " + c1.ToString("F3");
					}
					break;
			}
			if (mc == lastmeas - 1)
			{
				if (measide == Const.SHORT)
				{
					// Mode 2 removes the series combination of cae and cbe from cm. For example,
					// cae=cbe=200 gives 200*200/400=100, so cm=150 becomes 50.
					if (BSetup.measmode == 2 && TestCapac(cm))
						cm = System.Math.Abs(cm - cae * cbe / (cae + cbe));

					// Without a cable length, absolute capacitances are shown; with one, per-km
					// values plus the length in row 7.
					if (BSetup.cableLength == 0)
					{
						if (TestCapac(cm, 0))
							resVal[0].Text = dispCap(cm, true);
						if (TestCapac(cae, 0))
							resVal[2].Text = dispCap(cae, true);
						if (TestCapac(cbe, 0))
							resVal[4].Text = dispCap(cbe, true);
					}
					else
					{
						resName[7].Text = txt.GetText(txt.LENGTHSTR);
						resName[7].Visible = true;
						resVal[7].Text = dispmeter(BSetup.cableLength);
						if (TestCapac(cm, 0))
							resVal[0].Text = dispCapperkm(cm);
						if (TestCapac(cae, 0))
							resVal[2].Text = dispCapperkm(cae);
						if (TestCapac(cbe, 0))
							resVal[4].Text = dispCapperkm(cbe);
					}
				}
				if (measide == Const.MAKE2POLE && TestCapac(cm, 0))
				{
					resName[7].Visible = true;
					if (BSetup.cableLength == 0)
					{
						// Live measurement switches the measured cable type to ActCable only when
						// it differs, reselects the cable, then saves the cable data. Document
						// modes instead turn fb3 into the cable button.
						if (var.dir_type == 1)
						{
							if (Cable.MeasuredCable.MeasuredCableType != Cable.MeasuredCableType.ActCable)
							{
								Cable.MeasuredCable.MeasuredCableType = Cable.MeasuredCableType.ActCable;
								SelectCable(1);
							}
							SaveCableData();
						}
						else setbutton(fb3, txt.GetText(txt.CABLESSTR));
						resName[7].Text = txt.GetText(txt.DTSSTR);
						ShowKabel();
						if (var.dir_type == 1)
						{
							// DTS is 10000*cm/mcap. For example, cm=60 and mcap=50 give 12000.
							// Values of 0.5 or below store 0.
							if (cm > 0.5f)
								CableData.DTS = 10000 * cm / CableData.mcap;
							else
								CableData.DTS = 0;
						}
						// Fills rows 6 and 7 from the cable result; nulla fills the middle
						// reference.
						DispCableRes(ref resVal[6], ref nulla, ref resVal[7]);
					}
					else
					{
						HideKabel();
						resName[7].Text = txt.GetText(txt.LENGTHSTR);
						resVal[7].Text = dispmeter(BSetup.cableLength);
						resVal[0].Text = dispCapperkm(cm);
					}
				}
			}
		}

		public override void StopMeas()
		{
			StoP(true);
			// Stopping before meascounter reaches lastmeas discards the run by returning to basic
			// instead of ready.
			if (meascounter == lastmeas)
				setmstat(st.ready);
			else setmstat(st.basic);
		}

		void fb1_Click(object sender, EventArgs e)
		{
			if (fb1.Text == txt.GetText(txt.MODESTR))
			{
				// Toggles bridgemode between 0 and 1. The byte complement flips the low bit and &
				// 1 keeps only that bit, so 0 gives 1 and 1 gives 0.
				BSetup.bridgemode = (short)((byte)~BSetup.bridgemode & 1);
				displayBridge();
				return;
			}
			// Otherwise fb1 is the length button; all steps are replayed so per-km values and the
			// length row follow the new length.
			GetCableLength();
			for (int i = 0; i < lastmeas; i++) ShowRes(i,false);
		}

		protected override void bfb2_Click(object sender, EventArgs e)
		{
			if (fb2.Text == txt.GetText(txt.LOOPSTR))
			{
				setgloballoop();
				setmstat(st.basic);
				return;
			}
			// Otherwise fb2 is the cable button; replaying the steps refreshes the DTS result for
			// the chosen cable.
			SelectCable(1);
			for (int i = 0; i < lastmeas; i++) ShowRes(i,false);
		}

		void fb3_Click(object sender, EventArgs e)
		{
			// When viewing a stored result, fb3 opens the cable data read-only instead of
			// selecting mode 0.
			if (var.dir_type == 0) // dokumentum áttöltés
			{
				ResultWithCable.ReadOnlyCableDat();
				return;
			}
			BSetup.measmode = 0;
			dispmeasmode();
		}

		void fb4_Click(object sender, EventArgs e)
		{
			BSetup.measmode = 1;
			dispmeasmode();
		}

		void fb5_Click(object sender, EventArgs e)
		{
			BSetup.measmode = 2;
			dispmeasmode();
		}

		void dispmeasmode()
		{
			// Shows the picture and label of the current mode and hides the other two. It relies
			// on s2p and measmode[0..3], which only the SHORT layout creates.
			for (int i = 0; i < 3; i++)
			{
				if (i == BSetup.measmode)
				{
					s2p[i].Visible = true;
					measmode[i].Visible = true;
					measmode[i].BringToFront();
				}
				else
				{
					measmode[i].Visible = false;
					s2p[i].Visible = false;
				}
			}
			measmode[3].Visible = true;
			// lastmeas must follow the mode change, since modes need different step counts.
			setlastmeas();
		}

		void setlastmeas()
		{
			// MAKE2POLE and PHYSIC use one step; SHORT uses three in mode 0 and two in modes 1 and
			// 2. Any other measide leaves lastmeas as it was.
			switch (measide)
			{
				case Const.MAKE2POLE: lastmeas = 1; break;
				case Const.SHORT:
					switch (BSetup.measmode)
					{
						case 0: lastmeas = 3; break;
						case 1:
						case 2: lastmeas = 2; break;
					}
					break;
				case Const.PHYSIC:
					lastmeas = 1; break;
			}
		}

		void megJelenit()
		{
			Name = "Crx";
			// Rows are placed 20 pixels apart from y=294 at x=505. Row 6's value is pushed one row
			// lower and then moved to (28,310) with a wider size. Row 7 is moved to (118,376) and
			// its name is hidden.
			int x = 505, y = 274;
			for (int i = 0; i < RESSIZE; i++)
			{
				y += 20;
				if (i == RESSIZE - 1) { y = 376; x = 118; }
				// "WWWWWW" marks rows that get no caption below; the loop after the switch blanks
				// them and auto-sizes the rest.
				resName[i] = CreateLabel1("n" + i.ToString("00"), 14f, "WWWWWW", 2, x - 4, y);
				if (i == RESSIZE - 2) y += 20;
				resVal[i] = CreateLabel1("r" + i.ToString("00"), 14f, "", 0, x, y);
				resVal[i].ClientSize = new Size(160, 20);
			}
			resName[RESSIZE - 1].Visible = false;
			resVal[RESSIZE - 2].ClientSize = new Size(280, 23);
			resVal[RESSIZE - 2].Location = new Point(28, 310);
			resName[0].Text = txt.GetText(txt.Cm_STR);
			resName[RESSIZE] = CreateLabel1("8", 14f, txt.GetText(txt.Ca_b_STR), 2, 505, 274 + 20);
			resName[RESSIZE].Visible = false;
			resName[1].Text = txt.GetText(txt.TANGENSDELTASTR);

			autoopen = CreatePicFromFile("c2", "bridge\\open.bmp", p3x, 49);

			switch (measide)
			{
				case Const.MAKE2POLE:
					kabel = CreatePicFromFile("k1", "bridge2\\c_2w.bmp", 224, 49);
					Bitmap bm = (Bitmap)kabel.Image;
					// Captions are drawn directly onto the cable diagram bitmap at fixed pixel
					// positions.
					WriteTxtToBmp(null, ref bm, txt.GetText(txt.Cm_STR), 178 - 13, 112 - 42, 0, Const.PICTURETEXTCOLOR);
					WriteTxtToBmp(null, ref bm, txt.GetText(txt.Cm_STR), 178, 112, 1, Const.PICTURETEXTCOLOR);
					WriteTxtToBmp(null, ref bm, "a", 150, 144, 0, Const.PICTURETEXTCOLOR);
					WriteTxtToBmp(null, ref bm, "b", 150 + 48, 144, 0, Const.PICTURETEXTCOLOR);
					// fb3 gets a handler only in MAKE2POLE and SHORT; fb4 and fb5 only in SHORT.
					fb3.Click += new EventHandler(fb3_Click);
					break;
				case Const.SHORT:
					s2p[0] = CreatePicFromFile("p1", "bridge2\\c_short_t.bmp", 368, 176);
					s2p[1] = CreatePicFromFile("p1", "bridge2\\c_2pol_t.bmp", 368, 176);
					s2p[2] = CreatePicFromFile("p1", "bridge2\\c_phys_t.bmp", 368, 176);
					measmode[3] = CreateLabel1("m1", 14f, txt.GetText(txt.SELECTABLECMODESSTR), 1, 464, 416);
					resName[2].Text = txt.GetText(txt.Ca_E_STR);
					resName[3].Text = txt.GetText(txt.TANGENSDELTASTR);
					resName[4].Text = txt.GetText(txt.Cb_E_STR);
					resName[5].Text = txt.GetText(txt.TANGENSDELTASTR);
					kabel = CreatePicFromFile("k1", "bridge2\\c_2wg.bmp", 224, 49);
					Bitmap bmkep = (Bitmap)kabel.Image;
					WriteTxtToBmp(null, ref bmkep, txt.GetText(txt.Ca_b_STR), 66, 67, 0, Const.PICTURETEXTCOLOR);
					WriteTxtToBmp(null, ref bmkep, txt.GetText(txt.Cb_E_STR), 136, 67, 0, Const.PICTURETEXTCOLOR);
					WriteTxtToBmp(null, ref bmkep, txt.GetText(txt.Ca_E_STR), 66, 127, 0, Const.PICTURETEXTCOLOR);
					measmode[0] = CreateLabel1("m3", 14f, txt.GetText(txt.WITSHORTKAPAZSTR), 0, 230, 54);
					measmode[1] = CreateLabel1("m1", 14f, txt.GetText(txt.TWOPOLEKAPAZSTR), 1, 374, 54);
					measmode[2] = CreateLabel1("m2", 14f, txt.GetText(txt.PHYSIKAPSTR), 1, 374, 54);
					fb3.Click += new EventHandler(fb3_Click);
					fb4.Click += new EventHandler(fb4_Click);
					fb5.Click += new EventHandler(fb5_Click);
					break;
				case Const.PHYSIC:
					// PHYSIC leaves row 0 uncaptioned and uses rows 1..4 for both capacitances and
					// the two unbalance values.
					resName[0].Text = "";
					resName[1].Text = txt.GetText(txt.Ca_E_STR);
					resName[2].Text = txt.GetText(txt.Cb_E_STR);
					resName[3].Text = txt.GetText(txt.DELTACSTR);
					resName[4].Text = txt.GetText(txt.DELTACSTR);
					kabel = CreatePicFromFile("k1", "bridge2\\c_bal.bmp", 224, 49);
					Bitmap bmph = (Bitmap)kabel.Image;
					WriteTxtToBmp(null, ref bmph, txt.GetText(txt.Ca_E_STR), 99, 128, 2, Const.PICTURETEXTCOLOR);
					WriteTxtToBmp(null, ref bmph, txt.GetText(txt.Cb_E_STR), 198, 128, 0, Const.PICTURETEXTCOLOR);
					break;
			}
			for (int i = 0; i < RESSIZE; i++)
			{
				if (resName[i].Text == "WWWWWW") resName[i].Text = "";
				else SetLabelSize(resName[i]);
			}
			writeBAE(kabel);
			displayBridge();
			fb1.Click += new EventHandler(fb1_Click);
			// A freshly built screen starts with no valid and no unsaved result.
			ValidRes = false;
			ResultNotSaved = false;
			setlastmeas();
		}
	}
}
