/*
 * Holds the code tables and the static state shared by the automatic line test. It resets the
 * result record whenever an instance is built, and it builds the reference curve that the level
 * display draws against. Every field is static, so all instances and any code reading these fields
 * share one copy, and constructing a new instance wipes the results of an earlier run.
 * spreftemplate reads the active parameter set t and AutomaticSetup.vmmode, so t must be loaded
 * before the call. It writes LevelMeasForm.sprefdata and the SzVar range and impedance globals.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
	// *** Modul mit variablen für AutomatikTest weil enorm sonst ***
	
	internal class AutoTestData : MeasForm
	{
		/// <summary>
		/// First code list, 1 to 37, covering the s16_ and s32_ entries and then the h_ and i_
		/// entries. Numbering restarts at 1 in the next two lists, so a code only has meaning
		/// together with the list it comes from.
		/// </summary>
		public const byte s16_2w256 = 1;
		public const byte s16_2w384 = 2;
		public const byte s16_2w512 = 3;
		public const byte s16_2w768 = 4;
		public const byte s16_2w1024 = 5;
		public const byte s16_2w1280 = 6;
		public const byte s16_2w1536 = 7;
		public const byte s16_2w2048 = 8;
		public const byte s16_2w2304 = 9;
		public const byte s16_2w3848 = 10;
		public const byte s32_2w768 = 11;
		public const byte s32_2w1344 = 12;
		public const byte s32_2w1536 = 13;
		public const byte s32_2w2688 = 14;
		public const byte s32_2w3072 = 15;
		public const byte s32_2w3848 = 16;
		public const byte s32_2w5696 = 17;
		public const byte h_2b1q2w = 18;
		public const byte h_cap2w = 19;
		public const byte i_basic = 20;
		public const byte i_primary = 21;
		public const byte s16_4w512 = 22;
		public const byte s16_4w768 = 23;
		public const byte s16_4w1024 = 24;
		public const byte s16_4w1536 = 25;
		public const byte s16_4w2048 = 26;
		public const byte s16_4w2560 = 27;
		public const byte s16_4w3072 = 28;
		public const byte s16_4w4096 = 29;
		public const byte s16_4w4608 = 30;
		public const byte s16_4w7696 = 31;
		public const byte s32_4w1536 = 32;
		public const byte s32_4w2688 = 33;
		public const byte s32_4w3072 = 34;
		public const byte s32_4w6144 = 35;
		public const byte s32_4w7696 = 36;
		public const byte s32_4w11392 = 37;
		/// <summary>
		/// Second code list, 1 to 16, whose values overlap those of the other two lists.
		/// </summary>
		public const byte vfM1020a2wl = 1;
		public const byte vfM1020p2wl = 2;
		public const byte vfM1020a4wl = 3;
		public const byte vfM1020p4wl = 4;
		public const byte vfM1020a2ws = 5;
		public const byte vfM1025a2wl = 6;
		public const byte vfM1025p2wl = 7;
		public const byte vfM1025a4wl = 8;
		public const byte vfM1025p4wl = 9;
		public const byte vfM1025a2ws = 10;
		public const byte vfM1040a2wl = 11;
		public const byte vfM1040p2wl = 12;
		public const byte vfM1040a4wl = 13;
		public const byte vfM1040p4wl = 14;
		public const byte vfM1040a2ws = 15;
		public const byte vfirishrailpar = 16;
		/// <summary>
		/// Third code list, 1 to 80, numbered consecutively across the v, a, gl, re and GFast
		/// entries. A new entry has to take the next free number to stay unique within this list.
		/// </summary>
		public const byte v2998m1xb = 1;
		public const byte v2998m2xb8 = 2;
		public const byte v2998m2xb = 3;
		public const byte v2998m2xb17 = 4;
		public const byte v2998m1xnus0 = 5;
		public const byte v2998m2xnus0 = 6;
		public const byte v2997m1ca7 = 7;
		public const byte v2997m1xm8 = 8;
		public const byte v2997m1xm = 9;
		public const byte v2997m2xm8 = 10;
		public const byte v2997m2xa = 11;
		public const byte v2997m2xm = 12;
		public const byte v2998m1xa = 13;
		public const byte v2998m2xa = 14;
		public const byte v2998m2xm8 = 15;
		public const byte v2998m2xm = 16;
		public const byte v2998m2xm17 = 17;
		public const byte v2998m2xb8dt = 18;
		public const byte v2998m2xb17dt = 19;
		public const byte v2998m2xm8dt = 20;
		public const byte v2998m2xm17dt = 21;
		public const byte v2998e17m2xnsu0 = 22;
		public const byte v1997p1m2 = 23;
		public const byte v1998p1m2 = 24;
		public const byte v1997p2m2 = 25;
		public const byte v1998p2m2 = 26;
		public const byte a2pecb = 27;
		public const byte a2pfddb = 28;
		public const byte a2peca = 29;
		public const byte a2pfdda = 30;
		public const byte a2peci = 31;
		public const byte a2pfddi = 32;
		public const byte a2pecj = 33;
		public const byte a2pfddj = 34;
		public const byte a2pecm = 35;
		public const byte a2pfddm = 36;
		public const byte a2ecb = 37;
		public const byte a2fddb = 38;
		public const byte a2eca = 39;
		public const byte a2fdda = 40;
		public const byte a2eci = 41;
		public const byte a2fddi = 42;
		public const byte a2ecj = 43;
		public const byte a2fddj = 44;
		public const byte a2ecm = 45;
		public const byte a2fddm = 46;
		public const byte aecb = 47;
		public const byte afddb = 48;
		public const byte aeca = 49;
		public const byte afdda = 50;
		public const byte gleca = 51;
		public const byte glfdda = 52;
		public const byte gleci = 53;
		public const byte glfddi = 54;
		public const byte reecw = 55;
		public const byte refddw = 56;
		public const byte reecn = 57;
		public const byte refddn = 58;
		public const byte v2998m2xa10ti = 59;
		public const byte v2998e35m2xasv = 60;
		public const byte v2998ade35m2xasv = 61;
		public const byte v2998ade35m2xbsv = 62;
		public const byte v2998ade35m2xmsv = 63;
		public const byte v2998m2xa8ti = 64;
		public const byte v2998m2xati = 65;
		public const byte v2998e17m2xnsu0ti = 66;
		public const byte v2998ade35m2xbti = 67;
		public const byte a2pfddati = 68;
		public const byte a2fddati = 69;
		public const byte afddati = 70;
		public const byte a2pfddbmat = 71;
		public const byte v2998m2xb17v = 72;
		public const byte v2998m2xm17v = 73;
		public const byte v2998m2xb17dtv = 74;
		public const byte v2998ade35m2xbsvdt = 75;
		public const byte GFast_106a = 76;
		public const byte GFast_106b = 77;
		public const byte GFast_212a = 78;
		public const byte v2998m2xb17dtvr = 79;
		public const byte v2998ade35m2xmsvdt = 80;
		
		
		public static int docidx;
		public static int picidx;
		public static int reslistcol;
		public static bool docmode;
		public static bool spectrcalc;
		public static int spectrcalc_ready;
		public static int lsl;
		public static int pareditmode;
		public static long[] speedup;
		public static long[] speeddown;
		public static int[,, ] vcdnlistl;
		public static int[,] vcuplisti;
		public static int[,] vcdnlisti;
		public static int[,] vcuplistb;
		public static int[,] vcdnlistb;
		public static int[,, ] gfreqlistl;
		public static short[] ARNoise_atCx;
		public static short[] ARNoise_atRx;
		public static bool SNSide;
		public static short esellevelincmd;
		public static int[] gaugetab;
		public static int n0;
		public static int ns;
		public static int nn;
		public static int longn0;
		public static int longns;
		public static int longnn;
		public static int shortn0;
		public static int shortns;
		public static int shortnn;
		public static int f0;
		public static int fs;
		public static int fn;
		public static int fr;
		public static int freqdiv;
		public static bool dpboflag;
		public static float KAn;
		public static float P0An;
		public static float KBn;
		public static float P0Bn;
		public static float An;
		public static float Bn;
		public static float Cn;
		public static float LossRef;
		public static float ESEL;
		public static float DPBOMUSn;
		public static float PMINn;
		public static float PSn;
		public static float DEL_Fn;
		public static float D_FEXT;
		public static float RxTransit;
		public static float TxTransit;
		public static float Tx_Exch;
		public static float DescTx;
		public static float AscTx;
		public static short Fmin;
		public static short Frequ;
		public static short f_MUFn;
		public static short fA0n;
		public static short fB0n;
		public static bool upboflag;
		public static short f1_1;
		public static short f1_2;
		public static float a_0;
		public static float a_1;
		public static float b_1;
		public static float a_2;
		public static float b_2;
		public static float Klo_1;
		public static float Klo_2;
		public static float Add_1;
		public static float Add_2;
		public static float Klo;
		public static motorestruct motoredef;
		public static int[,] adlutab1;
		public static int[,] adlutab2;
		/// <summary>
		/// t is the active parameter set that spreftemplate reads: imped, minfreq, maxfreq,
		/// maxtxpower and the two PSD tables.
		/// </summary>
		public static partabtmp editt;
		public static partabtmp t;
		public static partabtmpx t0;
		/// <summary>
		/// vmmode in this record decides which branch spreftemplate takes.
		/// </summary>
		public static automaticsetupstruct AutomaticSetup;
		public static CommonForm.masterslavecmdstruct MSCmd;
		public static MasterSlaveRes MSRes;
		public static automaticresstruct AutoResults;
		public static CommonForm.slavecmdstruct MSSlaveCmd;
		public static CommonForm.cmdstruct MeasGCmd;
		public static CommonForm.selosscmdstruct MSLossCmd;
		public static SELOSSRes MSLossRes;
		public static CommonForm.freqlistcmdstruct MSVectFreqListCmd;
		public static CommonForm.inforesstruct measMasterDevInfo;
		public static CommonForm.inforesstruct measSlaveDevInfo;
		public static int[] s16w2idx;
		public static int[] s32w2idx;
		public static int[] s16w4idx;
		public static int[] s32w4idx;
		public static int[] shdsl4w16tcpambitratelist;
		public static int[] shdsl4w32ucpambitratelist;
		public static int[] shdsl16tcpambitratelist;
		public static int[] shdsl32ucpambitratelist;
		public static int[,] hdsltypeidx;
		public static partabsh[] stockhdslparstruct;
		public static partabvf[] stockvfparstruct;
		public static partab[] stockvdslparstruct;
		// The stock tables and the arrays of t are built once, before any setup screen uses them.
		static AutoTestData()
		{
			AutomaticTest.stockinit();
		}
		public AutoTestData()
		{
			// lsl is cleared on every construction, not only the first.
			lsl = 0;
			// Only DT changes anything here, by setting Const.DTmode. This constructor never sets
			// that flag back to false, so a later construction with None or TI leaves an earlier
			// true in place.
			switch (var.options.LocalSystems)
			{
				 
				case var.LocalSystemsType.DT: 
					Const.DTmode = true;
					break;
				 
				case var.LocalSystemsType.None: 
					break;
				 
				case var.LocalSystemsType.TI: 
					break;
				 
			}
			// Each per-measurement result array gets 500 short entries on every construction,
			// which replaces the arrays of a previous run. Code that fills them must stay below
			// index 500.
			AutoResults.ARLoss = new short[500];
			AutoResults.ARLossCalc = new short[500];
			AutoResults.ARNoise_atC = new short[500];
			AutoResults.ARNoise_atR = new short[500];
			AutoResults.ARRetLoss_atC = new short[500];
			AutoResults.ARRetLoss_atR = new short[500];
			AutoResults.ARImp_atC = new short[500];
			AutoResults.ARImp_atR = new short[500];
			AutoResults.ARBalance_atC = new short[500];
			AutoResults.ARBalance_atR = new short[500];
			AutoResults.ARNext_atC = new short[500];
			AutoResults.ARNext_atR = new short[500];
			AutoResults.ARFext_atC = new short[500];
			AutoResults.ARFext_atR = new short[500];
			AutoResults.ARSN_atC = new short[500];
			AutoResults.ARSN_atR = new short[500];
			AutoResults.ARSNb_atC = new short[500];
			AutoResults.ARSNb_atR = new short[500];
			AutoResults.ARDist_atC = new short[500];
			AutoResults.ARDist_atR = new short[500];
			AutoResults.ARGroupd_atC = new short[500];
			AutoResults.ARGroupd_atR = new short[500];
			AutoResults.ARJitter_atC = new short[500];
			AutoResults.ARJitter_atR = new short[500];
			AutoResults.AREvent_atC = new short[500];
			AutoResults.AREvent_atR = new short[500];
			// Room for 60 frequencies in the vector frequency-list command.
			MSVectFreqListCmd.freq = new int[60];
			// All ready, qualification and slave-side flags start false, so no result counts as
			// present until a measurement sets its flag. nolossresult is the one flag that starts
			// true.
			AutoResults.dialneed_ready = false;
			AutoResults.meas_ready = false;
			AutoResults.slave_is_present = false;
			AutoResults.nolossresult = true;
			AutoResults.dmm_ready = false;
			AutoResults.loss_ready = false;
			AutoResults.loss1ref_ready = false;
			AutoResults.noise_ready = false;
			AutoResults.noisepsopho_ready = false;
			AutoResults.retloss_ready = false;
			AutoResults.imped_ready = false;
			AutoResults.balance_ready = false;
			AutoResults.next_ready = false;
			AutoResults.fext_ready = false;
			AutoResults.sn_ready = false;
			AutoResults.totaldistorsion_ready = false;
			AutoResults.groupdelay_ready = false;
			AutoResults.jitterfreq_ready = false;
			AutoResults.eventcounter_ready = false;
			AutoResults.totaldistorsionpsopho_ready = false;
			AutoResults.meas_qualification = false;
			AutoResults.dmm_qualification = false;
			AutoResults.loss_qualification = false;
			AutoResults.noise_qualification = false;
			AutoResults.retloss_qualification = false;
			AutoResults.imped_qualification = false;
			AutoResults.balance_qualification = false;
			AutoResults.next_qualification = false;
			AutoResults.fext_qualification = false;
			AutoResults.sn_qualification = false;
			AutoResults.totaldistorsion_qualification = false;
			AutoResults.groupdelay_qualification = false;
			AutoResults.jitterfreq_qualification = false;
			AutoResults.eventcounter_qualification = false;
			AutoResults.loss_slavesideready = false;
			AutoResults.loss1ref_slavesideready = false;
			AutoResults.noise_slavesideready = false;
			AutoResults.noisepsopho_slavesideready = false;
			AutoResults.retloss_slavesideready = false;
			AutoResults.imped_slavesideready = false;
			AutoResults.balance_slavesideready = false;
			AutoResults.next_slavesideready = false;
			AutoResults.fext_slavesideready = false;
			AutoResults.sn_slavesideready = false;
			AutoResults.totaldistorsion_slavesideready = false;
			AutoResults.groupdelay_slavesideready = false;
			AutoResults.jitterfreq_slavesideready = false;
			AutoResults.eventcounter_slavesideready = false;
			AutoResults.totaldistorsionpsopho_slavesideready = false;
			// Both stamps use month/day/year-hour:minute:second form, but each comes from its own
			// read of DateTime.Now, so they can differ by the time between the two calls.
			AutoResults.startdate = System.DateTime.Now.ToString("MM/dd/yyyy-HH:mm:ss");
			AutoResults.stopdate = System.DateTime.Now.ToString("MM/dd/yyyy-HH:mm:ss");
			// Every numeric result, the M and S variants alike, starts at zero.
			AutoResults.bitratedown = 0;
			AutoResults.bitrateup = 0;
			AutoResults.signallevelM = 0;
			AutoResults.signallevelS = 0;
			AutoResults.noiselevelM = 0;
			AutoResults.noiselevelS = 0;
			AutoResults.snrM = 0;
			AutoResults.snrS = 0;
			AutoResults.eseldb = 0;
			AutoResults.eselfreq = 0;
			AutoResults.eselidx = 0;
			AutoResults.vfLossRefM = 0;
			AutoResults.vfLossRefS = 0;
			AutoResults.vfNoiseM = 0;
			AutoResults.vfNoiseS = 0;
			AutoResults.vfTDCondiToneM = 0;
			AutoResults.vfTDCondiToneS = 0;
			AutoResults.vfTDPsophNoiseM = 0;
			AutoResults.vfTDPsophNoiseS = 0;
			AutoResults.vfJPhaseJittM = 0;
			AutoResults.vfJPhaseJittS = 0;
			AutoResults.vfJFreqErrM = 0;
			AutoResults.vfJFreqErrS = 0;
			AutoResults.vfJFreqM = 0;
			AutoResults.vfJFreqS = 0;
			AutoResults.vfJLevelM = 0;
			AutoResults.vfJLevelS = 0;
			AutoResults.vfEAmpHitM = 0;
			AutoResults.vfEAmpHitS = 0;
			AutoResults.vfEPhaseHitM = 0;
			AutoResults.vfEPhaseHitS = 0;
			AutoResults.vfEInterrM = 0;
			AutoResults.vfEInterrS = 0;
			AutoResults.vfEImpNoiseM = 0;
			AutoResults.vfEImpNoiseS = 0;
			AutoResults.vfERefLevelM = 0;
			AutoResults.vfERefLevelS = 0;
			AutoResults.meastime = 0;
			AutoResults.vgain = 0;
			// Each text field of the master and slave device records gets a 16-byte buffer, and
			// caldate gets three shorts.
			measMasterDevInfo.name = new byte[16];
			measMasterDevInfo.sernum = new byte[16];
			measMasterDevInfo.subver = new byte[16];
			measMasterDevInfo.cpucard = new byte[16];
			measMasterDevInfo.bridgecard = new byte[16];
			measMasterDevInfo.levelcard = new byte[16];
			measMasterDevInfo.options = new byte[16];
			measMasterDevInfo.caldate = new short[3];
			measSlaveDevInfo.name = new byte[16];
			measSlaveDevInfo.sernum = new byte[16];
			measSlaveDevInfo.subver = new byte[16];
			measSlaveDevInfo.cpucard = new byte[16];
			measSlaveDevInfo.bridgecard = new byte[16];
			measSlaveDevInfo.levelcard = new byte[16];
			measSlaveDevInfo.options = new byte[16];
			measSlaveDevInfo.caldate = new short[3];
			esellevelincmd = 0;
		}
		/// <summary>
		/// Fills LevelMeasForm.sprefdata with one reference level per display point and sets
		/// SzVar.g_range and g_impedance. Levels are scaled so that 1000 stands for a factor of
		/// ten, and 10000 is stored for a point outside the band or without PSD data.
		/// </summary>
		public static void spreftemplate()
		{
			SzVar.g_impedance = t.imped;
			int a, b, c, d, e, f, g;
			// These eight vmmode values get a flat curve built from minfreq, maxfreq and
			// maxtxpower. Every other mode builds the curve from the PSD tables.
			if (AutomaticSetup.vmmode == 7 || AutomaticSetup.vmmode == 8 || AutomaticSetup.vmmode == 107 || AutomaticSetup.vmmode == 108 || AutomaticSetup.vmmode == 237 || AutomaticSetup.vmmode == 238 || AutomaticSetup.vmmode == 239 || AutomaticSetup.vmmode == 10)
			{
				
				a = t.minfreq;
				b = t.maxfreq;
				// The curve has 300 points. The range c is the smallest of 300, 600 or 1500 that
				// covers maxfreq, with 1500 as the ceiling, giving bin widths c/f of 1, 2 or 5.
				f = 300;
				c = 300;
				if (b > 300)
				{
					c = 600;
				}
				if (b > 600)
				{
					c = 1500;
				}
				SzVar.g_range = c * 1000;
				d = t.maxtxpower;
				// Spreads maxtxpower evenly over the bins inside the band. It converts to linear,
				// divides by the bin count (b-a)/(c/f) with integer division, and converts back.
				// Example: minfreq 25, maxfreq 1100 and maxtxpower 20000 give c 1500, width 5 and
				// 215 bins, so e = (int)(1000*(20 - log10 215)) = 17667.
				e = (int) (1000 * (double) System.Math.Log10(System.Math.Pow(10.0, d / 1000.0) / ((b - a) / (c / f))));
				for (g = 0; (g < f); g++)
				{
					
					// This is the upper edge of bin g, in the units of minfreq and maxfreq. With
					// width 5 in the example above, bin 0 ends at 5 and bin 4 at 25. So bins 4 to
					// 219 get 17667, and bins 0 to 3 and 220 onward get 10000.
					d = c / f * (g + 1);
					if (d >= a && d <= b)
					{
						d = e;
					}
					else
					{
						d = 10000;
					}
					LevelMeasForm.sprefdata[g] = d;
				}
			}
			else
			{
				
				// The maximum starts at 0, so it is never negative. It scans columns 0 to 15 of
				// row 0 in both PSD tables, and those columns must exist.
				b = 0;
				for (g = 0; (g < 16); g++)
				{
					
					if (t.downtxpsd[0, g] > b)
					{
						b = t.downtxpsd[0, g];
					}
					if (t.uptxpsd[0, g] > b)
					{
						b = t.uptxpsd[0, g];
					}
				}
				AutomaticTest.dpboinit(false);
				f = 300;
				c = 1500;
				// b*4.3125 picks the smallest range of 1500, 3000, 9000, 12000 or 18000 that
				// covers it. For example, b 500 gives 2156.25 and a range of 3000.
				if (b * 4.3125 > 1500)
				{
					c = 3000;
				}
				if (b * 4.3125 > 3000)
				{
					c = 9000;
				}
				if (b * 4.3125 > 9000)
				{
					c = 12000;
				}
				if (b * 4.3125 > 12000)
				{
					c = 18000;
				}
				SzVar.g_range = c * 1000;
				// Above 18000 the widest setting uses 353 points of width 100, and g_range is set
				// to 35000000 directly rather than to c*1000. sprefdata then needs at least 353
				// entries.
				if (b * 4.3125 > 18000)
				{
					c = 35300;
					f = 353;
					SzVar.g_range = 35000000;
				}
				// Adding the log of the bin width c*1000/f turns a per-index density into a
				// per-point level. For example, 1500 over 300 points gives width 5000 and e =
				// 3698, while 35300 over 353 points gives 100000 and e = 5000.
				e = (int) (1000 * (double) System.Math.Log10(c * 1000.0 / f));
				for (g = 0; (g < f); g++)
				{
					// Maps point g back to an index by dividing its start value by 4.3125 and
					// rounding half up. c/f*g is integer arithmetic. With c 1500, g 10 gives
					// 50/4.3125 = 11.59, which rounds to 12. Unlike the flat branch, points here
					// start at g rather than g+1.
					d = (int) (c / f * g / 4.3125 + 0.5);
					d = AutomaticTest.getpsddn(d);
					// A -32768 from getpsddn counts as no value and is stored as 10000, the same
					// marker the flat branch uses for points outside the band. Any other value
					// gets e added.
					if (d == -32768)
					{
						d = 10000;
					}
					else
					{
						d += e;
					}
					LevelMeasForm.sprefdata[g] = d;
				}
			}
		}
	}
}
