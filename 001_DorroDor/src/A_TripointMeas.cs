/*
 * Runs a three-point fault-location measurement on a bridge instrument, or shows a stored result.
 * Start_A_Tripoint resets to idle state 0. When var.dir_type is 1 it prepares a live run;
 * otherwise it loads a saved .res file and displays it, and when dir_type is 2 it also writes
 * document blocks and closes. A live run is a state machine. From state 0, startstop_Click calls
 * MeasStart, which increments mstate and sends the next bridge command. RespondToMessage collects
 * resMax readings, averages them, stores the derived values and calls MeasStart again, until state
 * 12 computes and shows the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
	class A_TripointMeas : FaultMeasForm
	{
		/// <summary>
		/// Subscribes the three function buttons, loads the short and close diagrams, then puts the
		/// form into idle state 0 through Start_A_Tripoint.
		/// </summary>
		public A_TripointMeas()
		{
			Name = "atripointmeas ";
			HeadMenu.Text = txt.GetText(txt.FAULT3POINTRSTR);
			fb1.Click += new EventHandler(fb1_Click);
			fb2.Click += new EventHandler(fb2_Click);
			fb3.Click += new EventHandler(fb3_Click);

			ShortBmp = LoadBitmap("bridge2\\short_tripoint.bmp");
			CloseBmp = LoadBitmap("bridge2\\close_tripoint.bmp");
			InitCommonBrMeas2();
			Start_A_Tripoint();
		}
		/// <summary>
		/// Common restart point, also reached after an abort, a high loop resistance or a switch to
		/// protected mode. mstate 0 means idle. Modes 0 and 2 load the file named by dir_filename
		/// plus .res and show it read-only.
		/// </summary>
		private void Start_A_Tripoint()
		{
			mstate = 0;
			ValidRes = false;
			ResultNotSaved = false;
			fb1.Enabled = true;
			fb2.Enabled = true;
			fb3.Enabled = false;
			ShowActBr();
			if (var.dir_type == 1)
			{
				InitBridgeCmd(MsgWin.Hwnd);
				ResultNotSaved = true;
				ValidRes = false;
				RefreshMSetup();
				var.Faultres.ShowCable = 1;
				var.Faultres.WireChange = 0;
				ShowTripoint();
				ShowFarEnd(3);
				ShowKeyboard(1);
			}
			if (var.dir_type == 0 || var.dir_type == 2)
			{
				if (loadResBin(var.dir_filename + ".res"))
				{
					Result(3);
					ShowTripoint();
					ShowFarEnd2(3);
					
					// A stored result hides save and start/stop, so no measurement can be started
					// while viewing it.
					FboardStop();
					saveButton.Visible = false;
					startstopButton.Visible = false;
					CommandL1Label.Visible = false;
					CommandL2Label.Visible = false;
					if (var.Faultres.ShowCable == 1)
					{
						setbutton(fb2, txt.GetText(txt.CABLESSTR));
					}				
					// for the printing process
					if (var.dir_type == 2)
					{
						// The setup block is optional. HTML/PDF and CSV each get the same four
						// blocks in their own format, and both kinds can be produced in one pass.
						setupdocu(3, 28, 28, var.Faultres.ShowCable, 4, 4, 4);
						if (var.setupdocument.Setup)
						{
							ActiveSetupBlock();
						}
						if (var.doctype.HtmlType || var.doctype.PdfType)
						{
							// for the pdf or for the html process
							FaultresBlock();
							ResistanceBlock();
							DisturberBlock();
							CableBlock();
						}							
						if (var.doctype.CsvType) // for the txt process
						{
							FaultresBlock_csv();
							ResistanceBlock_csv();
							DisturberBlock_csv();
							CableBlock_csv();
						}
						docprscreen();
						// simulate esc, to open the previous test
						esc_Click(null, null);
					}
				}
			}
		}
		/// <summary>
		/// In state 0 this starts a run: it clears the function buttons, shows the voltage step
		/// with a 28 countdown, and MeasStart moves to state 1. In any other state it aborts the
		/// run, calls SaveWarn, and returns to idle.
		/// </summary>
		protected override void startstop_Click(object sender, System.EventArgs e)
		{
			if (mstate == 0)
			{
				MeasRunning = false;
				LCmodeLabel.Visible = false;
				CommandL1Label.Visible = false;
				CommandL2Label.Text = txt.GetText(txt.VOLTAGEMEASSTR);
				SetLabelSize(CommandL2Label);
				CommandL2Label.Visible = true;
				CommandL3Label.Visible = false;
				fb1.Enabled = false;
				fb1.Text = "";
				fb2.Enabled = false;
				fb2.Text = "";
				RestTime = 28;
				RestTimer.Enabled = true;
				RestTimeLabel.Visible = true;
				var.Faultres.empty = 1E-20f;
				MeasStart();
			}
			else
			{
				StopMeas();
				SaveWarn();
				FboardStop();
				DisplayClear();
				Start_A_Tripoint();
			}
		}
		/// <summary>
		/// Advances mstate by one and sends the command for the new state. RespondToMessage calls
		/// back here once that state's readings are averaged. States 4 to 11 come in pairs that
		/// keep the same meas code and use volt 10, then volt 2, so each pair yields two points
		/// whose differences are used below.
		/// </summary>
		private void MeasStart()
		{
			MeasRunning = true;
			mstate++;
			switch (mstate)
			{
				case 1:
					startstopButton.BackColor = Const.REDBUTTONCOLOR;
					if (var.BRmode == var.BRmodeType.Normal)
					{
						BridgeCmd.cgain = 0;
					}
					else // in the protected case we need measuring with low gain
					{
						BridgeCmd.cgain = 1;
					}
					// In automatic LC mode, the slave unit is sent command 4 before the first
					// measurement.
					if (var.LCmode == var.LCmodeType.Automatic)
					{
						InitBridgeSlaveCmd();
						BridgeSlaveCmd.scmd = 4;
						SendMeasCmd(BridgeSlaveCmd);
					}

					resMax = 6;
					BridgeCmd.meas = 1;
					BridgeCmd.vgain = 0;
					HWStart(false);
					break;

				case 2:
					BridgeCmd.meas = 2;					
					HWStart(false);
					break;

				case 3:
					BridgeCmd.meas = 3;
					HWStart(false);
					break;

				case 4:
					CommandL2Label.Text = txt.GetText(txt.LOOPRESMEASSTR);
					SetLabelSize(CommandL2Label);
					resMax = 6;
					BridgeCmd.meas = 19;
					BridgeCmd.volt = 10;
					BridgeCmd.vgain = 1;
					HWStart(false);
					break;

				case 5:
					BridgeCmd.volt = 2;
					HWStart(false);
					break;

				case 6:
					// Lr over 10000
					if (var.Faultres.rl > 10000)
					{
						StopMeas();
						WarningLrHigh();
						FboardStop();
						DisplayClear();
						Start_A_Tripoint();
					}
					else
					{
						// second measure
						CommandL2Label.Text = txt.GetText(txt.THREEPOINT_2_STR);
						SetLabelSize(CommandL2Label);
						resMax = 6;
						BridgeCmd.meas = 22;
						BridgeCmd.volt = 10;
						BridgeCmd.vgain = 0;
						HWStart(false);
					}
					break;

				case 7:
					BridgeCmd.volt = 2;
					HWStart(false);
					break;

				// third measure
				case 8:
					CommandL2Label.Text = txt.GetText(txt.THREEPOINT_3_STR);
					SetLabelSize(CommandL2Label);
					resMax = 6;
					BridgeCmd.meas = 25;
					BridgeCmd.volt = 10;
					HWStart(false);
					break;

				case 9:
					BridgeCmd.volt = 2;
					HWStart(false);
					break;

				// Measure riv - tripoint
				case 10:
					HeadMenu.Text = txt.GetText(txt.FAULT3POINTRSTR);
					CommandL2Label.Text = txt.GetText(txt.INSULRESMEASSTR);
					SetLabelSize(CommandL2Label);
					lastmeas = 2;
					resMax = 6;
					// The wire chosen in state 7 selects the insulation measurement: meas 20 for
					// WireChange 0, meas 21 otherwise.
					if (var.Faultres.WireChange == 0)
					{
						BridgeCmd.meas = 20;
					}
					else
					{
						BridgeCmd.meas = 21;
					}
					BridgeCmd.volt = 10;
					HWStart(true);
					break;

				case 11:
					BridgeCmd.volt = 2;
					// Sets a longer Delay before the last reading. While Delay is enabled,
					// RespondToMessage discards incoming results.
					Delay.Interval = 6000;
					HWStart(false);
					break;

				case 12:
					// State 12 sends no command. It stops the hardware, calls Calcul3pole on the
					// values gathered in states 1 to 11, and marks the result valid but unsaved.
					CommandL2Label.Visible = false;
					StopMeas();

					Calcul3pole();

					ValidRes = true;
					ResultNotSaved = true;
					Result(3);
					break;
			}
		}
		/// <summary>
		/// Handles each bridge message and returns at once if no result is waiting. While the Delay
		/// timer runs, all queued results are drained and the buffer index reset, so readings from
		/// the settling period never enter an average.
		/// </summary>
		public override void RespondToMessage(int wparam, int lparam)
		{
			/* Load result */
			if (LoadBridgeRes() == 0)
			{
				return;
			}

			/* wait for first result after */
			/* getting measurement command */
			if (Delay.Enabled)
			{
				/* dismiss all results */

				bresix = 0;
				do { ; } while (LoadBridgeRes() != 0);
				return;
			}

			/* bridge problem treatment */
			if (BridgeRes.status == 2 && mstate != 5)
			{
				StopMeas();
				if (var.BRmode == var.BRmodeType.Normal)
				{
					WarningProtOverdr();
				}
				else
				{
					SensOverdr();
				}
			}

			switch (mstate)
			{
				case 1:
				case 2:
				case 3: 	// voltage measurements
					// Drains every waiting result but buffers only the first resMax. When exactly
					// resMax are held, they are averaged into BridgeRes and the next state starts.
					// If AverageBridgeRes returns 0, the buffer restarts and mstate stays
					// unchanged.
					do
					{
						if (bresix < resMax)
						{
							CollectBridgeRes();
						}
					} while (LoadBridgeRes() != 0);

					if (bresix == resMax)
					{
						bresix = 0;
						if (AverageBridgeRes(0, resMax) == 0)
						{
							return;
						}
						// In each voltage state, a1 is stored in the DC field and a2 in the AC
						// field of the pair measured.
						if (mstate == 1)
						{
							var.Faultres.V_DCab = BridgeRes.a1;
							var.Faultres.V_ACab = BridgeRes.a2;
						}
						if (mstate == 2)
						{
							var.Faultres.V_DCaE = BridgeRes.a1;
							var.Faultres.V_ACaE = BridgeRes.a2;
						}
						if (mstate == 3)
						{
							var.Faultres.V_DCbE = BridgeRes.a1;
							var.Faultres.V_ACbE = BridgeRes.a2;
						}

						MeasStart();
					}

					break;

				case 4:
				case 5: 	// Lr measurement
					do
					{
						if (bresix < resMax)
						{
							CollectBridgeRes();
						}
					} while (LoadBridgeRes() != 0);

					if (bresix == resMax)
					{
						bresix = 0;

						if (AverageBridgeRes(0, resMax) == 0)
						{
							return;
						}
						if (mstate == 4)
						{
							U1 = BridgeRes.a1;
							Ia1 = BridgeRes.a2;
						}
						if (mstate == 5)
						{
							U2 = BridgeRes.a1;
							Ia2 = BridgeRes.a2;
							// Loop resistance is the slope between the two points. For example,
							// U1=10, Ia1=0.002, U2=2, Ia2=0.0004 gives |(-8)/(-0.0016)| = 5000,
							// below the 10000 limit checked in state 6.
							var.Faultres.rl = Math.Abs(((U2 - U1) / (Ia2 - Ia1)));
						}
						MeasStart();
					}

					break;

				case 6:
				case 7:
					do
					{
						if (bresix < resMax)
						{
							CollectBridgeRes();
						}
					} while (LoadBridgeRes() != 0);

					if (bresix == resMax)
					{
						bresix = 0;
						if (AverageBridgeRes(0, resMax) == 0)
						{
							return;
						}
						if (mstate == 6)
						{
							Ia1 = BridgeRes.a2;
							Ib1 = BridgeRes.a3;
						}

						if (mstate == 7)
						{
							Ia2 = BridgeRes.a2;
							Ib2 = BridgeRes.a3;
							// The wire with the larger second current is the reference. The ratio
							// r of the two current changes gives Mk2 = 2000/(r+1). For example,
							// ΔIa=0.003 and ΔIb=0.001 give r=3 and Mk2=500. WireChange keeps this
							// choice for state 10.
							if (Ia2 > Ib2)
							{
								var.Faultres.Mk2 = 2000 / (float)(Math.Abs(((Ia2 - Ia1) / (Ib2 - Ib1))) + 1);
								WireChange2 = 0;
								var.Faultres.WireChange = 0;
							}
							else
							{
								var.Faultres.Mk2 = 2000 / (float)(Math.Abs(((Ib2 - Ib1) / (Ia2 - Ia1))) + 1);
								WireChange2 = 1;
								var.Faultres.WireChange = 1;
							}
						}
						MeasStart();
					}
					break;


				case 8:
				case 9:
					do
					{
						if (bresix < resMax)
						{
							CollectBridgeRes();
						}
					} while (LoadBridgeRes() != 0);

					if (bresix == resMax)
					{
						bresix = 0;
						if (AverageBridgeRes(0, resMax) == 0)
						{
							return;
						}
						if (mstate == 8)
						{
							Ia1 = BridgeRes.a2;
							Ib1 = BridgeRes.a3;
						}

						if (mstate == 9)
						{
							Ia2 = BridgeRes.a2;
							Ib2 = BridgeRes.a3;
							// Uses the same rule as state 7 to compute Mk3. Only WireChange3 is
							// set here, so var.Faultres.WireChange keeps the choice made in state
							// 7.
							if (Ia2 > Ib2)
							{
								WireChange3 = 0;
								var.Faultres.Mk3 = 2000 / (float)(Math.Abs(((Ia2 - Ia1) / (Ib2 - Ib1))) + 1);
							}
							else
							{
								WireChange3 = 1;
								var.Faultres.Mk3 = 2000 / (float)(Math.Abs(((Ib2 - Ib1) / (Ia2 - Ia1))) + 1);
							}
						}
						MeasStart();
					}
					break;

				case 10:
				case 11: 	// RIn measurement
					do
					{
						if (bresix < resMax)
						{
							CollectBridgeRes();
						}
					} while (LoadBridgeRes() != 0);

					if (bresix == resMax)
					{
						bresix = 0;
						if (AverageBridgeRes(0, resMax) == 0)
						{
							return;
						}
						if (mstate == 10)
						{
							U1 = BridgeRes.a1;
							Ia1 = BridgeRes.a2;
							Ib1 = BridgeRes.a3;
							// The first-point voltage is stored truncated to int in both V_DCaE0
							// and V_DCbE0.
							var.Faultres.V_DCaE0 = (int)U1;
							var.Faultres.V_DCbE0 = (int)U1;
						}
						if (mstate == 11)
						{
							U2 = BridgeRes.a1;
							Ia2 = BridgeRes.a2;
							Ib2 = BridgeRes.a3;
							// Insulation resistance of the wire chosen in state 7, divided by
							// 1000000. For example, a voltage change of 8 over a current change of
							// 0.000002 gives 4000000, stored as 4.
							if (var.Faultres.WireChange == 0)
							{
								var.Faultres.Fae = (Math.Abs(((U2 - U1) / (Ia2 - Ia1)))) / 1000000;
							}
							else
							{
								var.Faultres.Fbe = (Math.Abs(((U2 - U1) / (Ib2 - Ib1)))) / 1000000;
							}
						}
						MeasStart();
					}

					break;

			}
		}
		/// <summary>
		/// Writes the M and Vm labels and the B, A, E and C terminal letters at fixed pixel
		/// positions on the given bitmap.
		/// </summary>
		private void TripointTxToBmp(Bitmap inbmp)
		{
			WriteTxtToBmp(null,
				ref inbmp, "M", 0, 47, 0, Const.WHITETXTCOLOR);

			WriteTxtToBmp(null,
				ref inbmp, txt.GetText(txt.VmSTR), 69, 136, 0, Const.WHITETXTCOLOR);

			WriteTxtToBmp(null,
				ref inbmp, "B", 175, 12, 2, Const.WHITETXTCOLOR);
			WriteTxtToBmp(null,
				ref inbmp, "A", 175, 52, 2, Const.WHITETXTCOLOR);
			WriteTxtToBmp(null,
				ref inbmp, "E", 175, 92, 2, Const.WHITETXTCOLOR);
			WriteTxtToBmp(null,
				ref inbmp, "C", 175, 120, 2, Const.WHITETXTCOLOR);
		}
		/// <summary>
		/// Sets the bridge mode when idle and the cable length once a result is shown. Other states
		/// ignore this button.
		/// </summary>
		private void fb1_Click(object sender, EventArgs e)
		{
			if(mstate == 0)
			{
				SetBrMode();
			}
			
			if(mstate == 12)
			{
				SetCableLength();
			}
		}
		/// <summary>
		/// For dir_type 0, shows the cable data read-only whatever the state. Otherwise it sets LC
		/// mode and redraws the far end when idle, or edits cable parameters after a result.
		/// </summary>
		private void fb2_Click(object sender, EventArgs e)
		{
			if(var.dir_type == 0)
			{
				ResultWithCable.ReadOnlyCableDat();
			}
			else
			{
				switch (mstate)
				{
					case 0:
						SetLCMode();
						ShowFarEnd(3);
						break;

					case 12:
						SetCablePar();
						ShowCable();
						break;
				}
			}
		}
		private void fb3_Click(object sender, EventArgs e)
		{
			if(mstate == 12)
			{
				SetCableTemp();
			}
		}
		/// <summary>
		/// On OK, switches to protected bridge mode, updates its label and restarts from idle. On
		/// Cancel, calls PresszEsc. Any other dialog result does nothing.
		/// </summary>
		private void SensOverdr()
		{
			MesBox w = new MesBox(txt.GetText(txt.WARNINGSTR), 
				txt.GetText(txt.OVERDR_1STR),
				Const.BGCOLOR, 
				txt.GetText(txt.YESSTR),
				txt.GetText(txt.NOSTR));

			DialogResult dr = w.ShowDialog();
			w = null;

			if (dr == DialogResult.Cancel)
			{
				PresszEsc();
			}
			if (dr == DialogResult.OK)
			{
				var.BRmode = var.BRmodeType.Protected;
				BRmode2Label.Text = txt.GetText(txt.BRIDGEPROTECTEDSTR);
				SetLabelSize(BRmode2Label);
				FboardStop();
				DisplayClear();
				Start_A_Tripoint();
			}
		}
	}
}
