/*
 * Runs bridge measurements as a base form: it builds command structures, sends them to the
 * measuring hardware and turns the replies into displayed, saved and documented values. A run
 * starts in NewBMeas or RemStart, which call the subclass's StartMeas. HWStart raises the command
 * serial number and sends BridgeCmd. RespondToMessage then reads replies through LoadBridgeRes,
 * drops those that arrive while the Delay timer runs, and collects resMax samples. It averages
 * them into ResS[meascounter] and either starts the next step or stops after lastmeas steps.
 * Helpers turn samples into capacitance, resistance, insulation and cable-length figures, and
 * BSetup, ResS and CableData are written to and read from result files in one fixed order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace DorroDor
{
    /// <summary>
    /// StartMeas and ShowRes are empty here, so a subclass has to override them for a run to
    /// measure or display anything; HWStart, StoP, loadResBin and LoadLastSetup may also be
    /// replaced.
    /// </summary>
    internal class BrMeasForm : MeasForm
    {
        /// <summary>
        /// Setup stored whole through FileIO in .stp files and after the common block in result
        /// files; LastMeas tells SaveResultBin and loadResBin how many ResS entries follow it.
        /// </summary>
        protected struct BrStpStruct
        {
            public short LastMeas;
            /// <summary>
            /// 100 selects the passive bridge picture and text; other values pick abridge slot
            /// bridgemode&amp;3, and 0 (and 4 for Iso) also switch cgain on in setMeas.
            /// </summary>
            public short bridgemode;
            /// <summary>
            /// True when the loop is closed by hand; set from the global settings by getloopdevice
            /// or flipped by setgloballoop.
            /// </summary>
            public bool manloop;
            /// <summary>
            /// Read only when manloop is false, to name the device as Elc30 rather than ECFL30S.
            /// </summary>
            public bool elc;
            public bool polari;
            /// <summary>
            /// docvoltage reports 250 V when set, otherwise 100 V.
            /// </summary>
            public bool V250;
            /// <summary>
            /// Chooses the longer settling delay for Iso and IsoP in setMeas.
            /// </summary>
            public bool longrange;
            /// <summary>
            /// Metres, from GetCableLength; divisor for the per-km capacitance in dispCapperkm.
            /// </summary>
            public int cableLength;
            /// <summary>
            /// Values 0, 1 and 2 choose the mode text written by doccmode.
            /// </summary>
            public int measmode;
            /// <summary>
            /// Test-lead calibration values, copied by setBSetupTlead from either the passive or
            /// the active set.
            /// </summary>
            public float cala;
            public float calb;
            public float cale;
        }

        /// <summary>
        /// Snapshot of the cable used for a result, filled by SaveCableData and completed by
        /// kabelcalc, and stored after the ResS block so DispCableRes can show it again without the
        /// cable library.
        /// </summary>
        protected struct CableDataStruct
        {
            public Cable.MeasuredCableType MeasuredCableType;
            public short type;
            /// <summary>
            /// ByValTStr with SizeConst 17 makes the marshaled name a fixed 17-character field, so
            /// longer names are cut when the struct is written.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=17)]
            public string name;
            /// <summary>
            /// Hundredths of a millimetre: dia/100 is shown with two decimals, so 40 shows as 0.40
            /// mm.
            /// </summary>
            public float dia;
            /// <summary>
            /// Tenths of a degree Celsius; displays divide by 10, so 235 shows as 23.5.
            /// </summary>
            public float acttemp;
            public float wres;
            public float mcap;
            /// <summary>
            /// Cable length in metres from kabelcalc; 0 until then, which dispmeter turns into an
            /// empty string.
            /// </summary>
            public float DTS;
        }

        /// <summary>
        /// setMeas sets command fields, sample count and settling delay from this value; NoDelay
        /// only clears the delay.
        /// </summary>
        public enum Meastype : byte
        {
            OFF,
            Capac,
            Iso,
            IsoP,
            Rloop,
            RloopP,
            Volt,
            NoDelay
        }

        /// <summary>
        /// Chooses which prompt dispStartStop and dispStart put below the start area.
        /// </summary>
        public enum Txttype : byte
        {
            Off,
            Start,
            JoinSlave,
            JoinAB,
            JoinABG,
            OpenFar,
            Progress
        }

        /// <summary>
        /// Second dimensions of the report arrays given to setupdocu; doccsvline also stops filling
        /// a CSV row at DOCCSVCOLUMN.
        /// </summary>
        protected const int DOCDATACOLUMN = 7;
        protected const int DOCCSVCOLUMN = 7;
        protected const int DOCSETUPCOLUMN = 4;

        /// <summary>
        /// Y positions of the join/open prompt and of the start/progress prompt, both shifted by
        /// startoffset.
        /// </summary>
        private const int JOINPOS = 331;
        private const int STARTPOS = 354;


        protected const int RESHEIGHT = 25;
        /// <summary>
        /// Value of BSetup.bridgemode for the passive bridge; displayBridge compares with the
        /// literal 100.
        /// </summary>
        protected const int PASSIVEBRIDGE = 100;
        /// <summary>
        /// Sent as vgain of the discharge command by HWStart and StoP.
        /// </summary>
        protected const short CableDischargeTime= 300;

        /// <summary>
        /// Milliseconds, loaded into Delay.Interval by setMeas; replies that arrive while Delay is
        /// enabled are read off and not counted.
        /// </summary>
        protected const int DELBEFMEAS = 6000;
        protected const int DELISOS = 6000;
        protected const int DELISOL = 10000;
        protected const int DELSHORT = 1000;
        protected const int DELVERYSHORT = 500;
        protected const int DEL10G = 10000;
        protected const int DEL300M = 1000;
        protected const int DELOFF = 0;

        /// <summary>
        /// Samples averaged into one result for each measurement type; setMeas copies one of these
        /// into resMax.
        /// </summary>
        protected const int RESMAXS = 5;
        protected const int RESMAX = 10;
        protected const int RESMAXR = 10;
        protected const int RESMAXPR = 6;
        protected const int RESMAXC = 6;
        protected const int RESMAXISO = 12;
        protected const int RESMAXPASSIVE = 5;
        /// <summary>
        /// Size of ResS, so a run holds at most 15 averaged results; LASTMEAS is the default step
        /// count in lastmeas.
        /// </summary>
        protected const int MAXMEAS = 15;
        protected const int LASTMEAS = 1;
        protected const bool eqjel = true;

        /// <summary>
        /// Pixel positions: p1x and py place the bridge picture, and my is the height of the E
        /// letter in writeBAE.
        /// </summary>
        protected const int p1x = 74;
        protected const int p2x = 224;
        protected const int p3x = 494;
        protected const int py = 49;
        protected const int m1x = 78;
        protected const int m2x = 260;
        protected const int m3x = 478;
        protected const int my = 148;

        /// <summary>
        /// Diameter sign put before the wire diameter in the cable name label.
        /// </summary>
        protected char atmero = 'Ø';

        /// <summary>
        /// Capacity of BridgeResArray; CollectBridgeRes stops storing there and AverageBridgeRes
        /// refuses ranges that pass it.
        /// </summary>
        public const int BRRESNUMMAX = 100;

        protected System.Drawing.Bitmap P1Bmp = new Bitmap(150, 186);
        protected System.Drawing.Bitmap P2Bmp = new Bitmap(270, 201);
        protected System.Drawing.Bitmap P3Bmp = new Bitmap(115, 121);

        /// <summary>
        /// Samples to collect before averaging one step; set for each type by setMeas.
        /// </summary>
        protected int resMax = RESMAX;
        /// <summary>
        /// Number of averaged steps after which RespondToMessage stops the run.
        /// </summary>
        protected short lastmeas = LASTMEAS;

        /// <summary>
        /// Debug counters shown by debugdisplay: results read, results with rn 1 outside the delay,
        /// and results read during the delay.
        /// </summary>
        protected int mnu, rnu, dnu;

        /// <summary>
        /// Averaged results, one per step, indexed by meascounter, and saved or loaded as
        /// BSetup.LastMeas entries.
        /// </summary>
        protected CommonForm.bridgeresstruct[] ResS = new CommonForm.bridgeresstruct[MAXMEAS];

        protected BrStpStruct BSetup = new BrStpStruct();
        protected CableDataStruct CableData = new CableDataStruct();

        /// <summary>
        /// Main measurement command; LoadBridgeRes only accepts replies whose sn equals its sn.
        /// </summary>
        protected CommonForm.bridgecmdstruct BridgeCmd = new CommonForm.bridgecmdstruct();
        protected CommonForm.bridgeresstruct BridgeRes = new CommonForm.bridgeresstruct();
        protected CommonForm.bridgeresstruct BridgeResSave = new CommonForm.bridgeresstruct();
        protected CommonForm.bridgeslavecmdstruct BridgeSlaveCmd = new CommonForm.bridgeslavecmdstruct();
        protected CommonForm.calcmdstruct CalCmd = new CommonForm.calcmdstruct();
        protected CommonForm.calresstruct CalRes = new CommonForm.calresstruct();
        protected CommonForm.beepcmdstruct BeepCmd = new CommonForm.beepcmdstruct();
        protected CommonForm.dialogresstruct Dialogres = new CommonForm.dialogresstruct();


        protected System.Windows.Forms.Label nulla;

        protected System.Windows.Forms.PictureBox PirosLine;
        protected System.Windows.Forms.Label Cabletext;
        /// <summary>
        /// Seven debug labels, created only when DEBUGINFO is set, which is also the only case in
        /// which debugdisplay writes them.
        /// </summary>
        protected System.Windows.Forms.Label[] deb = new System.Windows.Forms.Label[7];

        /// <summary>
        /// ISO, FaE and FbE are the inputs of IsoCalculator; Fab, RAE and RBE are its outputs.
        /// </summary>
        protected float RaE, RbE, ISO, Fab, FaE, FbE, RAE, RBE;

        protected System.Windows.Forms.Label LoopLabel;
        protected System.Windows.Forms.Label LCmodeLabel;
        protected System.Windows.Forms.Label CommandL1Label;
        protected System.Windows.Forms.Label CommandL2Label;
        protected System.Windows.Forms.Label CommandL3Label;
        protected System.Windows.Forms.PictureBox P1;
        protected System.Windows.Forms.PictureBox P2;
        protected System.Windows.Forms.PictureBox P3;
        protected System.Windows.Forms.PictureBox M1;
        protected System.Windows.Forms.PictureBox M2;
        protected System.Windows.Forms.PictureBox M3;
        protected System.Windows.Forms.PictureBox BrScale;
        protected System.Windows.Forms.PictureBox BrIndi;

        /// <summary>
        /// Raw samples of the current step, filled from index 0 by CollectBridgeRes and averaged by
        /// AverageBridgeRes.
        /// </summary>
        protected CommonForm.bridgeresstruct[] BridgeResArray = new CommonForm.bridgeresstruct[BRRESNUMMAX];

        protected System.Drawing.Bitmap BridgeBmp;
        protected System.Drawing.Bitmap ShortBmp;
        protected System.Drawing.Bitmap CloseBmp;
        protected System.Drawing.Bitmap OpenBmp;
        protected int mstate;

        /// <summary>
        /// Index of the current step in ResS; NewBMeas sets it to 0 and RespondToMessage advances
        /// it.
        /// </summary>
        protected int meascounter;
        protected int measide;
        /// <summary>
        /// Next free slot in BridgeResArray; HWStart and each completed average set it back to 0.
        /// </summary>
        protected short bresix;

        /// <summary>
        /// Cable length in metres entered by the user; 0 when none was entered or after
        /// SelectCable, and copied into BSetup.cableLength.
        /// </summary>
        protected int CableLen;
        /// <summary>
        /// Bridge pictures cached per bridgemode&amp;3, each created the first time it is
        /// displayed.
        /// </summary>
        protected System.Windows.Forms.PictureBox[] abridge = new System.Windows.Forms.PictureBox[4];
        private System.Windows.Forms.PictureBox pbridge;
        protected System.Windows.Forms.PictureBox warn, manopen, manjoin, autoopen, autoclose;
        protected System.Windows.Forms.Label loopmanual, loopauto, lstartprogress, ljoinopen;

        /// <summary>
        /// Added to JOINPOS and STARTPOS when the prompt labels are created.
        /// </summary>
        protected int startoffset;

        /// <summary>
        /// Sets the heading from the measurement's long name, with the result word in front unless
        /// dir_type is 1; hides help when no help name exists; builds the hidden cable line and
        /// label; and checks for bridge calibration data.
        /// </summary>
        public BrMeasForm()
        {
            Dialogres.button = new char[8, 16];

            if (@var.dir_type == 1)
            {
                HeadMenu.Text = FFiles.GetLongName(@var.measid);
            }
            else
            {
                HeadMenu.Text = txt.GetText(txt.RESULTSTR) + " " + FFiles.GetLongName(@var.measid);
            }

            string helpname = FFiles.GetHelpName();

            if (helpname == "" | helpname == null)
            {
                helpButton.Visible = false;
            }

            BSetup.cableLength = CableLen;

            PirosLine = CreateRedLine(26, 305, 192);
            PirosLine.Visible = false;
            Cabletext = CreateLabel1("ct", 14, txt.GetText(txt.CABLESTR), 1, 122, 282);
            Cabletext.Visible = false;

            // Labels are stacked 20 pixels apart from y 38, so the seventh sits at y 158.
            if (@var.DEBUGINFO)
            {
                int i = 0;
                int xp = 2;
                int yp = 38;
                for (i = 0; i < 7; i++)
                {
                    deb[i] = CreateLabel1("deb" + i.ToString("0"), 12, "", 0, xp, yp);
                    deb[i].ClientSize = new System.Drawing.Size(88, 20);
                    yp = yp + 20;
                    deb[i].BackColor = System.Drawing.Color.Black;
                    deb[i].ForeColor = System.Drawing.Color.Yellow;
                }
            }

            // Without the calibration file, every measurement except measid 163 first shows a
            // notice and runs the Cal form; measid is switched to 163 for that dialog and put back
            // afterwards, so this form keeps its own id.
            if (@var.measid != 163 && !File.Exists("\\FlashDisk\\CalData\\bcal.dat"))
            {
                MesBox mb = new MesBox("", txt.GetText(txt.CALNOTCOMLETEDSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR), 3);
                mb.ShowDialog();
                mb = null;
                int measid_bak = @var.measid;
                @var.measid = 163;
                Cal c = new Cal();
                c.ShowDialog();
                c = null;
                @var.measid = measid_bak;
            }
        }

        protected void ShowKabel()
        {
            PirosLine.Visible = true;
            Cabletext.Visible = true;
        }

        protected void HideKabel()
        {
            PirosLine.Visible = false;
            Cabletext.Visible = false;
        }

        /// <summary>
        /// Resets the command to code 3 with zero gains and voltage on port 0 and sends it with the
        /// window handle; InitBridgeSlaveCmd later reads port to choose master or slave.
        /// </summary>
        protected void InitBridgeCmd(IntPtr hwnd)
        {
            BridgeCmd.size = (short)System.Runtime.InteropServices.Marshal.SizeOf(BridgeCmd);
            BridgeCmd.cmd = 3; // 3: HW
            BridgeCmd.sn = 0;
            BridgeCmd.volt = 0;
            BridgeCmd.vgain = 0;
            BridgeCmd.cgain = 0;
            BridgeCmd.beep = 0;
            BridgeCmd.port = 0; //Master
            SendMeasNotify(hwnd);
        }

        /// <summary>
        /// Slave command type is a base plus an offset: 0 when BridgeCmd.port is 0, else 16, plus 1
        /// for Elc30 or 2 for ECFL30S, so a slave port with ECFL30S gives 18; any other slave type
        /// adds nothing, and scmd is set by the caller.
        /// </summary>
        protected void InitBridgeSlaveCmd()
        {
            BridgeSlaveCmd.size = (short)System.Runtime.InteropServices.Marshal.SizeOf(BridgeSlaveCmd);
            BridgeSlaveCmd.cmd = 5; // 5: Slave

            if (BridgeCmd.port == 0)
            {
                BridgeSlaveCmd.type = 0; //Master
            }
            else
            {
                BridgeSlaveCmd.type = 16; //Slave
            }

            switch (@var.BridgeSlaveType)
            {
                case var.BrSlaveType.Elc30:
                    BridgeSlaveCmd.type += 1; //Elc30
                    break;
                case var.BrSlaveType.Ecfl30S:
                    BridgeSlaveCmd.type += 2; //ECFL30S
                    break;
            }
        }

        /// <summary>
        /// Ringing 
        /// </summary>
        /// <param name="ms"></param>
        public void Beep(short ms)
        {
            // As with the other commands, size carries the marshaled struct size and cmd the
            // command code, here with the tone length in time.
            BeepCmd.size = (short)System.Runtime.InteropServices.Marshal.SizeOf(BeepCmd);
            BeepCmd.cmd = 20; // 20: Beep
            BeepCmd.time = ms;
            SendMeasCmd(BeepCmd);
        }

        /// <summary>
        /// Capacitance in nF: |I/U·sin(fu−fi)|/(2πf)·1e9. Example: u 10, i 6.2832e-4, a phase
        /// difference of π/2 and f 1000 give 1e-8 F, returned as 10. NaN gives -1, and so does a
        /// value above 0.5 whose tgDcalc exceeds 1, which for differences up to 90° means a phase
        /// difference under 45°.
        /// </summary>
        public float capcalc(float u, float i, float fu, float fi, float f)
        {
            float c = (float)(Math.Abs(i / u * Math.Sin(fu - fi) / f / 2 / 3.1415926535897) * 1e9);
            if (NANtest(ref c)) return -1;
            if (c > 0.50f && tgDcalc(u, i, fu, fi, f) > 1) return -1;
            return c;
        }

        /// <summary>
        /// Same as the other capcalc, then subtracts the slave's own capacitance slavec; if that
        /// goes negative the subtraction is undone, so 3 with slavec 5 stays 3 rather than -2, and
        /// the loss check runs on the result.
        /// </summary>
        public float capcalc(float u, float i, float fu, float fi, float f, float slavec)
        {
            float c = (float)(Math.Abs(i / u * Math.Sin(fu - fi) / f / 2 / 3.1415926535897) * 1e9);
            if (NANtest(ref c)) return -1;
            c -= slavec;
            if (c < 0) c += slavec;
            if (c > 0.50f && tgDcalc(u, i, fu, fi, f) > 1) return -1;
            return c;
        }

        /// <summary>
        /// Tangent of the gap between the phase difference and 90°: about 0 for a pure 90° shift, 1
        /// at 45°.
        /// </summary>
        public float tgDcalc(float u, float i, float fu, float fi, float f)
        {
            return (float)(Math.Abs(Math.Tan(1.5707963f - Math.Abs(fu - fi))));
        }
        /// <summary>
        /// Accepts c from 0.5 up to CAPMAX.
        /// </summary>
        public bool TestCapac(float c)
        {
            return TestC(c, 0.5f, CAPMAX);
        }

        /// <summary>
        /// Same check with the lower bound at 0 instead of 0.5.
        /// </summary>
        public bool TestCapac(float c, int i)
        {
            return TestC(c, 0, CAPMAX);
        }

        /// <summary>
        /// Both bounds are inclusive; a NaN fails neither comparison and so passes.
        /// </summary>
        public bool TestC(float c, float min, float max)
        {
            if (c < min | c > max) return false;
            return true;
        }

        //C[nF]
        protected string dispCap(float szam, bool egyenlo)
        {
            string s;

            if (szam < 0) s = "?";
            else
                if (szam < 0.5f) return "< " + 0.5f.ToString("F1") + " " + txt.GetText(txt.NFSTR);
                else
                    if (szam > CAPMAX) return "> " + 20f.ToString("F0") + " " + txt.GetText(txt.UFSTR);
                    else
                        if (szam > 1000f)
                        {
                            s = (szam / 1000).ToString("F2") + " " + txt.GetText(txt.UFSTR);
                        }
                        else
                            if (szam > 200f)
                            {
                                s = szam.ToString("F0") + " " + txt.GetText(txt.NFSTR);
                            }
                            else
                            {
                                s = szam.ToString("F1") + " " + txt.GetText(txt.NFSTR);
                            }
            if (egyenlo)
            {
                s = "= " + s;
            }
            return s;
        }

        protected string dispCap(float szam)
        {
            return dispCap(szam, false);
        }
        //C[nF/km]
        protected string dispCapperkm(float szam)
        {
            return dispCap(1000f * szam / (float)BSetup.cableLength, true) + "/" + txt.GetText(txt.KM_STR);
        }

        /// <summary>
        /// Opens the cable library with z, restores the measid saved before the dialog, and clears
        /// the entered length so it is entered again for the new cable.
        /// </summary>
        protected void SelectCable(int z)
        {
            int measid = @var.measid;
            CableLibrary c = new CableLibrary(z);
            c.ShowDialog();
            c = null;
            @var.measid = measid;
            CableLen = 0;
            BSetup.cableLength = CableLen;
        }

        /// <summary>
        /// Copies the current cable from the Cable library into CableData; DTS is zeroed here and
        /// set later by kabelcalc.
        /// </summary>
        protected void SaveCableData()
        {
            CableData.MeasuredCableType = Cable.MeasuredCable.MeasuredCableType;
            CableData.name = Cable.ActCable.name;
            CableData.dia = Cable.ActCable.dia;
            CableData.acttemp = Cable.MeasuredCable.ActTemp;
            CableData.mcap = Cable.ActCable.mcap;
            CableData.wres = Cable.ActCable.wres;
            CableData.DTS = 0;
        }

        /// <summary>
        /// Asks for the cable temperature in tenths of a degree (-500 to 1000, one decimal shown).
        /// On OK it stores the value and recomputes the cable's wire resistance for that
        /// temperature; on cancel nothing changes.
        /// </summary>
        public void GetActTemp()
        {
            @var.SimpleInputInt = (int)Cable.MeasuredCable.ActTemp;
            SimpleInput si = new SimpleInput(txt.GetText(txt.TEMPERATURESTR), txt.GetText(txt.CABLETEMPERATURESTR), txt.GetText(txt.CELSIUS_STR), true, true, -500, 1000, 1);
            si.ShowDialog();
            if (si.DialogResult == DialogResult.OK)
            {
                Cable.MeasuredCable.ActTemp = @var.SimpleInputInt;

                Cable.ActCable.wres = Cable.CalculateResvsTemp(Cable.ActCable.wresref20, Cable.MeasuredCable.ActTemp, Cable.ActCable.material);

            }
            si = null;
        }

        /// <summary>
        /// Asks for the length in metres, 1 to 15000; cancelling sets 0, which dispmeter shows as
        /// nothing. BSetup.cableLength follows in both cases.
        /// </summary>
        public void GetCableLength()
        {
            @var.SimpleInputInt = CableLen;
            SimpleInput si = new SimpleInput(txt.GetText(txt.CABLEDATASTR), txt.GetText(txt.LENGTHSTR), txt.GetText(txt.METERSTR), true, true, 1, 15000, 0);
            si.ShowDialog();
            if (si.DialogResult == DialogResult.OK)
            {
                CableLen = @var.SimpleInputInt;
            }
            else
            {
                CableLen = 0;
            }
            si = null;
            BSetup.cableLength = CableLen;
        }

        /// <summary>
        /// Zero means no length and gives an empty string; any other value uses the display form.
        /// </summary>
        public string dispmeter(float meter)
        {
            if (meter == 0) return "";
            else return dispmeter(meter, false);
        }

        /// <summary>
        /// In csv form the value is scientific, so 250 gives "= 2.5e2" m and anything under 1 gives
        /// "&lt; 1e0". Otherwise under 1 gives "&lt; 1 m", over 1000 km with two decimals (1500 →
        /// "= 1.50" km), under 100 one decimal (50 → "= 50.0") and else whole metres (250 → "=
        /// 250").
        /// </summary>
        public string dispmeter(float meter, bool csv)
        {
            string s;

            if (csv)
            {
                if (meter < 1) s = "< " + (1f).ToString("0.##e-0");
                else s = "= " + meter.ToString("0.##e-0");
                return s + " " + txt.GetText(txt.METERSTR);
            }

            if (meter < 1) return "< 1 " + txt.GetText(txt.METERSTR);

            if (meter > 1000f)
            {
                return "= " + (meter / 1000f).ToString("F2") + " " + txt.GetText(txt.KM_STR);
            }

            if (meter < 100)
            {
                s = meter.ToString("F1");
            }
            else
            {
                s = meter.ToString("F0");
            }
            return "= " + s + " " + txt.GetText(txt.METERSTR);
        }

        /// <summary>
        /// Shows cable name, temperature and the length worked out from the loop resistance rabohm
        /// for the current cable type, and stores that length in CableData.DTS. Labels passed as
        /// null are skipped; for ActCable and LoadedCable the length is only worked out when hossz
        /// is given, so DTS stays 0 without it.
        /// </summary>
        public void kabelcalc(float rabohm, ref System.Windows.Forms.Label nev, ref System.Windows.Forms.Label fok, ref System.Windows.Forms.Label hossz)
        {
            float kabelhossz = 0;

            // Refreshes the snapshot first, so DTS starts at 0 and is only set at the end.
            SaveCableData();

            if (fok != null)
            {
                fok.Text = "= " + (Cable.MeasuredCable.ActTemp / 10f).ToString("F1") + " " + txt.GetText(txt.CELSIUS_STR);
                fok.Visible = true;
            }
            switch (Cable.MeasuredCable.MeasuredCableType)
            {
                case Cable.MeasuredCableType.ActCable:
                    if (nev != null)
                    {
                        nev.Text = Cable.ActCable.name + "   " + atmero.ToString() + " "  + (Cable.ActCable.dia / 100f).ToString("F2") + " mm ";
                        nev.Visible = true;
                    }

                    if (hossz != null)
                    {
                        // Length rises with rabohm and falls with the wire resistance of the
                        // cable, scaled by ISOMAXS.
                        kabelhossz = rabohm * ISOMAXS / Cable.ActCable.wres;
                        hossz.Text = dispmeter(kabelhossz);
                        hossz.Visible = true;
                    }
                    break;

                case Cable.MeasuredCableType.MultiSectionCable:
                    // If the first section has no length, nothing is shown and DTS stays 0.
                    if (Cable.ActMultiSectionCable[0].length != 0)
                    {
                        float kabR;

                        if (nev != null)
                        {
                            nev.Text = txt.GetText(txt.MULTISECTIONCABLESTR);
                            nev.Visible = true;
                        }

                        //calcres
                        for (short j = 0; j < 10; j++)
                        {
                            if (Cable.ActMultiSectionCable[j].length == 0)
                            {
                                j -= 2; if (j < 0) j = -1;
                            }
                            else
                            {
                                kabR = 2E-05f * Cable.ActMultiSectionCable[j].length * Cable.ActMultiSectionCable[j].Cable.wres;
                                if (kabR >= rabohm)
                                {
                                    kabelhossz += (rabohm * ISOMAXS / Cable.ActMultiSectionCable[j].Cable.wres);
                                    break;
                                }
                                else
                                {
                                    rabohm -= kabR;
                                    kabelhossz += Cable.ActMultiSectionCable[j].length;
                                }
                            }
                        }
                        if (hossz != null)
                        {
                            hossz.Text = dispmeter(kabelhossz);
                            hossz.Visible = true;
                        }
                    }
                    break;

                case Cable.MeasuredCableType.LoadedCable:
                    if (nev != null)
                    {
                        nev.Text = txt.GetText(txt.LOADEDCABLESTR);
                        nev.Visible = true;
                    }

                    // Coil resistance, coilnum·coilres/100, is removed first; if it exceeds rabohm
                    // the remainder is negative and no length is shown.
                    rabohm -= Cable.ActLoadedCable.coilnum * Cable.ActLoadedCable.coilres / 100f;
                    if (rabohm >= 0)
                    {
                        if (hossz != null)
                        {
                            kabelhossz = rabohm * ISOMAXS / Cable.ActLoadedCable.Cable.wres;
                            hossz.Text = dispmeter(kabelhossz);
                            hossz.Visible = true;
                        }
                    }
                    break;
            }
            CableData.DTS = kabelhossz;
        }

        /// <summary>
        /// Shows a result's cable data from CableData alone, so a loaded result shows what
        /// kabelcalc recorded and not the library's current cable.
        /// </summary>
        public void DispCableRes(ref Label nev, ref Label fok, ref Label hossz)
        {
            if (fok != null)
            {
                fok.Text = "= " + (CableData.acttemp / 10f).ToString("F1") + " " + txt.GetText(txt.CELSIUS_STR);
                fok.Visible = true;
            }

            if (hossz != null)
            {
                hossz.Text = dispmeter(CableData.DTS);
                hossz.Visible = true;
            }

            if (nev != null)
            {
                switch (CableData.MeasuredCableType)
                {
                    case Cable.MeasuredCableType.ActCable:

                        nev.Text = CableData.name + "   " + atmero.ToString() + " " + (CableData.dia / 100f).ToString("F2") + " mm ";
                        break;
                    case Cable.MeasuredCableType.MultiSectionCable:
                        nev.Text = txt.GetText(txt.MULTISECTIONCABLESTR);
                        break;
                    case Cable.MeasuredCableType.LoadedCable:
                        nev.Text = txt.GetText(txt.LOADEDCABLESTR);
                        break;
                }

                nev.Visible = true;
            }
        }

        /// <summary>
        /// Reads queued replies until one is the finished answer to the current command: res is
        /// measready and sn equals BridgeCmd.sn, so replies with an older sn, such as those to a
        /// discharge, are skipped. Returns the size read, or 0 once the queue is empty. While no
        /// run is active everything queued is read off and 0 returned. An overdriven input stops
        /// the run, shows a message and calls esc_Click.
        /// </summary>
        public int LoadBridgeRes()
        {
            int size1;

            do
            {
                if ((size1 = GetMeasRes(ref measresbuf)) == 0) return 0;
                if (MeasRunning == false)
                {
                    do
                    {
                        if ((size1 = GetMeasRes(ref measresbuf)) == 0) return 0;
                    } while (true);
                }
                BridgeRes = ReadStruct<CommonForm.bridgeresstruct>(measresbuf);
                if (BridgeRes.status == (short)CommonForm.bridgeresstat.overdriven)
                {
                    StopMeas();
                    MesBox mb = new MesBox(txt.GetText(txt.OVERDRIVENSTR), txt.GetText(txt.INPUTSTR)+" "+txt.GetText(txt.OVERDRIVENSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR));
                    mb.ShowDialog();
                    mb = null;
                    esc_Click(null, null);
                    return 0;
                }
            } while (!(BridgeRes.res == (short)CommonForm.bridgeresstat.measready & BridgeCmd.sn == BridgeRes.sn));

            debugdisplay(size1);

            return size1;
        }


        /// <summary>
        /// Collect Measurement Results
        /// </summary>
        public int CollectBridgeRes()
        {
            // Once BRRESNUMMAX samples are held the sample is dropped and BRRESNUMMAX returned.
            if (bresix == BRRESNUMMAX) return BRRESNUMMAX;
            BridgeResArray[bresix] = BridgeRes;
            bresix++;
            return bresix;
        }

        /// <summary>
        /// Averages len stored samples from index startp into BridgeRes and returns how many were
        /// used. Samples with status above 2 are skipped; the highest status of the used samples is
        /// kept, so a 2 in any of them survives (ShowRes uses it to show the warning
        /// icon). Returns 0, with BridgeRes left unchanged, when the range passes BRRESNUMMAX, and
        /// 0 with zeroed fields when no sample is usable.
        /// </summary>
        public int AverageBridgeRes(int startp, int len)
        {
            int okres = 0;

            if (startp + len > BRRESNUMMAX) return 0;
            BridgeRes.a1 = 0;
            BridgeRes.a2 = 0;
            BridgeRes.a3 = 0;
            BridgeRes.b1 = 0;
            BridgeRes.b2 = 0;
            BridgeRes.b3 = 0;
            BridgeRes.c1 = 0;
            BridgeRes.status = 0;
            // Example: three samples with a1 of 10, 12 and one with status 3 give a1 11 and return
            // 2.
            for (int i = startp; i < startp + len; i++)
            {
                if (BridgeResArray[i].status <= 2)
                {
                    BridgeRes.a1 += BridgeResArray[i].a1;
                    BridgeRes.a2 += BridgeResArray[i].a2;
                    BridgeRes.a3 += BridgeResArray[i].a3;
                    BridgeRes.b1 += BridgeResArray[i].b1;
                    BridgeRes.b2 += BridgeResArray[i].b2;
                    BridgeRes.b3 += BridgeResArray[i].b3;
                    BridgeRes.c1 += BridgeResArray[i].c1;
                    if (BridgeResArray[i].status > BridgeRes.status) BridgeRes.status = BridgeResArray[i].status;
                    okres++;
                }
            }
            if (okres != 0)
            {
                BridgeRes.a1 /= okres;
                BridgeRes.a2 /= okres;
                BridgeRes.a3 /= okres;
                BridgeRes.b1 /= okres;
                BridgeRes.b2 /= okres;
                BridgeRes.b3 /= okres;
                BridgeRes.c1 /= okres;
            }
            return okres;
        }

        /// <summary>
        /// Sends a discharge command (meas 5, time in vgain) under a new serial number, then puts
        /// back the command fields saved before, so the next HWStart sends the measurement
        /// settings; sn keeps its rise because it was raised before the copy.
        /// </summary>
        public void CableDischarge(short time)
        {
            BridgeCmd.sn++;
            CommonForm.bridgecmdstruct BridgeCmdSave = BridgeCmd;
            BridgeCmd.meas = 5; //CableDischarge
            BridgeCmd.vgain = time;
            BridgeCmd.cgain = 0;
            BridgeCmd.volt = 0;
            SendMeasCmd(BridgeCmd);
            BridgeCmd = BridgeCmdSave;
        }

        /// <summary>
        /// During the delay it shows the interval in seconds and how many replies came in it.
        /// Otherwise it shows counters, step and sample counts, a1 in volts, a2 in µA and
        /// a1/a2/1000 with a K, so 10 V over 1 µA shows 10000.0K.
        /// </summary>
        private void debugdisplay(int rn)
        {
            if (@var.DEBUGINFO == false) return;
            if (Delay.Enabled)
            {
                deb[1].Text =" D" +(Delay.Interval / 1000).ToString("0") +"-"+ ++dnu;
            }
            else
            {
                deb[1].Text = "";
                dnu = 0;
                if (rn == 1) rnu++;
            }
            deb[0].Text = " " + ++mnu + "-" + rnu.ToString("0");
            deb[2].Text = " " + meascounter.ToString("0") + ":" + resMax.ToString("0") + "-" + bresix.ToString("0");
            deb[3].Text = " "+BridgeRes.a1.ToString("0.0V");
            deb[4].Text = " " + (BridgeRes.a2 * 1e6f).ToString("0.000")+ "uA";
            deb[5].Text = " " + (BridgeRes.a1 / BridgeRes.a2/1000).ToString("0.0K");
            deb[6].Text = " SN:" + BridgeRes.sn.ToString("0");
        }

        /// <summary>
        /// Nothing happens until LoadBridgeRes finds a current reply. While Delay is enabled all
        /// replies are read off and the sample index reset, so only replies after the settling time
        /// count. Otherwise replies are stored until resMax are held; further ones in the same
        /// batch are read but dropped. A full set is averaged into ResS[meascounter], the warning
        /// icon follows status 2, ShowRes draws the step, and the run stops after lastmeas steps or
        /// StartMeas begins the next.
        /// </summary>
        public override void RespondToMessage(int wparam, int lparam)
        {
            if (LoadBridgeRes() == 0) return;

            if (Delay.Enabled == true)
            {
                bresix = 0;
                do
                {
                } while (LoadBridgeRes() != 0);
                return;
            }

            do
            {
                if (bresix < resMax) CollectBridgeRes();
            } while (LoadBridgeRes() != 0);

            if (bresix == resMax)
            {
                bresix = 0;
                // If no sample was usable nothing is stored and meascounter does not advance;
                // bresix is already 0.
                if (AverageBridgeRes(0, resMax) == 0) return;
                ResS[meascounter] = BridgeRes;
                if (warn != null)
                {
                    if (BridgeRes.status == 2)
                    {
                        warn.Visible = true;
                    }
                    else
                    {
                        warn.Visible = false;
                    }
                }
                ShowRes(meascounter, false);
                meascounter++;
                // StopMeas runs before ReadyMeas, so the hardware is stopped, by default with a
                // discharge, before the run is finished off.
                if (meascounter == lastmeas)
                {
                    StopMeas();
                    ReadyMeas(meascounter);
                }
                else
                {
                    StartMeas();
                }
            }
        }

        /// <summary>
        /// Optionally discharges the cable, then starts a step: clears the sample index, raises sn
        /// so replies to earlier commands, including the discharge, are ignored, and sends
        /// BridgeCmd. A nonzero Delay.Interval from setMeas starts the settling timer; after
        /// NoDelay, replies count at once.
        /// </summary>
        protected virtual void HWStart(bool disch)
        {
            if (disch)
            {
                CableDischarge(CableDischargeTime);
            }
            bresix = 0;
            BridgeCmd.sn++;
            SendMeasCmd(BridgeCmd);
            if (Delay.Interval != 0)
            {
                Delay.Enabled = true;
            }
        }

        /// <summary>
        /// Ends a run: discharges the cable or sends command 1 on MeasCmd, sends slave command 1
        /// when the loop is automatic, turns the delay off, and clears MeasRunning so LoadBridgeRes
        /// reads off later replies; then refreshes the setup and stops the rest timer.
        /// </summary>
        protected virtual void StoP(bool disch)
        {
            if (disch)
            {
                CableDischarge(CableDischargeTime);
            }
            else
            {
                MeasCmd.cmd = 1;
                SendMeasCmd(MeasCmd);
            }
            setHWloop(1);
            Delay.Enabled = false;
            Delay.Interval = 0;

            MeasRunning = false;
            RefreshMSetup();
            RestTimer_OFF();
        }

        protected virtual void ShowRes(int mc, bool csv)
        {
        }

        public virtual void StartMeas()
        {
        }

        /// <summary>
        /// By default stopping also discharges the cable.
        /// </summary>
        public virtual void StopMeas()
        {
            StoP(true);
        }

        public override void MeasStop()
        {
            StopMeas();
        }

        /// <summary>
        /// Starts a new run from step 0, clearing the saved and valid flags. MeasRunning is set
        /// before StartMeas, because LoadBridgeRes reads off all replies while it is false.
        /// </summary>
        protected void NewBMeas()
        {
            saveButton.Visible = false;
            SaveWarn();
            startstopButton.BackColor = Const.REDBUTTONCOLOR;
            MeasRunning = true;
            ResultNotSaved = false;
            ValidRes = false;
            meascounter = 0;
            StartMeas();
        }

        /// <summary>
        /// Stores voltage, polarity and mode in the setup, keeps win as TargetWindow and the
        /// measurement id as SourceID, then starts a run.
        /// </summary>
        public void RemStart(bool V250, bool polari, int measmode, IntPtr win)
        {
            BSetup.V250 = V250;
            BSetup.polari = polari;
            BSetup.measmode = measmode;
            TargetWindow = win;
            SourceID = (IntPtr)@var.measid;
            NewBMeas();
        }

        /// <summary>
        /// Replaces non-finite values with ±1e38; only NaN returns true, so capcalc treats NaN as
        /// no result while infinities go on as very large values.
        /// </summary>
        public bool NANtest(ref float w)
        {
            if (float.IsNaN(w)) { w = 1e38f; return true; }
            if (float.IsPositiveInfinity(w)) { w = 1e38f; return false; }
            if (float.IsNegativeInfinity(w)) { w = -1e38f; return false; }
            return false;
        }

        /// <summary>
        /// Loads a fresh bridge picture into slot tip&amp;3 and writes the bridge word plus a mode
        /// word for tip 0 to 3; tip 4 shares slot 0 and gets no mode word, and above 8 nothing
        /// happens. Each call also creates the warning icon, hidden.
        /// </summary>
        protected void activebridgebmp(int tip)
        {
            if (tip > 8) return;
            abridge[tip&3] = CreatePicFromFile("q1", "bridge\\bridge.bmp", p1x, py);
            Bitmap bmp = (Bitmap)abridge[tip&3].Image;
            WriteTxtToBmp(null, ref bmp, txt.GetText(txt.BRIDGESTR), 80, 116, 1, Const.BLACKCOLOR);
            switch (tip)
            {
                case 0:
                    WriteTxtToBmp(null, ref bmp, txt.GetText(txt.SENSITIVESTR), 80, 140, 1, Const.BLACKCOLOR);
                    break;
                case 1:
                    WriteTxtToBmp(null, ref bmp, txt.GetText(txt.PROTECTEDSTR), 80, 140, 1, Const.BLACKCOLOR);
                    break;
                case 2:
                    WriteTxtToBmp(null, ref bmp, txt.GetText(txt.AUTOSTR), 80, 140, 1, Const.BLACKCOLOR);
                    break;
                case 3:
                    WriteTxtToBmp(null, ref bmp, txt.GetText(txt.OVERLOADEDSTR), 80, 140, 1, Const.BLACKCOLOR);
                    break;
                case 4:
                    break;

            }
            bmp = null;

            warn = CreatePicFromFile("p2", "bridge\\k warning.bmp", 18, 180);
            warn.Visible = false;
        }

        /// <summary>
        /// Mode 100 shows the passive bridge picture, built only once. Any other mode shows slot
        /// bridgemode&amp;3, creating it on first use, and hides the rest: mode 1 shows slot 1 and
        /// hides 0, 2 and 3.
        /// </summary>
        protected void displayBridge()
        {
            if (BSetup.bridgemode == 100)
            {
                if (pbridge != null) return;
                pbridge = CreatePicFromFile("q1", "bridge\\bridge.bmp", p1x, py);
                Bitmap bmp = (Bitmap)pbridge.Image;
                WriteTxtToBmp(null, ref bmp, txt.GetText(txt.PASSIVESTR), 80, 116, 1, Const.BLACKCOLOR);
                WriteTxtToBmp(null, ref bmp, txt.GetText(txt.BRIDGESTR), 80, 140, 1, Const.BLACKCOLOR);
                bmp = null;
                return;
            }

            for (int i = 0; i < 4; i++)
            {
                if (i == (BSetup.bridgemode & 3))
                {
                    if (abridge[i] == null) activebridgebmp(BSetup.bridgemode);
                    else abridge[i].Visible = true;
                }
                else
                    if (abridge[i] != null) abridge[i].Visible = false;
            }
        }

        /// <summary>
        /// Writes B, A and E into the picture's bitmap at x 12, at heights 30, 84 and my.
        /// </summary>
        protected void writeBAE(PictureBox kepp)
        {
            Bitmap bmp = (Bitmap)kepp.Image;
            WriteTxtToBmp(null, ref bmp, "B", 12, 30, 0, Const.PICTURETEXTCOLOR);
            WriteTxtToBmp(null, ref bmp, "A", 12, 84, 0, Const.PICTURETEXTCOLOR);
            WriteTxtToBmp(null, ref bmp, "E", 12, my, 0, Const.PICTURETEXTCOLOR);
            bmp = null;
        }

        protected void resetbutton(Button bu)
        {
            bu.Text = "";
            bu.Enabled = false;
        }

        protected void resetbutton(Button bu, Button bu1)
        {
            bu.Text = "";
            bu.Enabled = false;
            bu1.Text = "";
            bu1.Enabled = false;
        }

        protected void setbutton(Button bu, string busz)
        {
            bu.Text = busz;
            bu.Enabled = true;
        }

        /// <summary>
        /// Asks which slave device is used: OK picks Elc30, Cancel ECFL30S, and either also sets
        /// the loop to automatic; Abort changes neither and calls esc_Click.
        /// </summary>
        public void WarningSelectSlave()
        {

            MesBox mb = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(txt.SELECTSLAVESTR), Const.BGCOLOR, txt.GetText(txt.ELC30STR), txt.GetText(txt.ECFL30SSTR), txt.GetText(txt.ESCSTR));
            DialogResult mr = mb.ShowDialog();
            mb = null;
            if (mr == DialogResult.OK) @var.BridgeSlaveType = var.BrSlaveType.Elc30;
            if (mr == DialogResult.Cancel) @var.BridgeSlaveType = var.BrSlaveType.Ecfl30S;
            if (mr == DialogResult.Abort)
            {
                mb = null;
                esc_Click(null, null);
            }
            if (mr == DialogResult.OK || mr == DialogResult.Cancel) @var.LCmode = var.LCmodeType.Automatic;
        }

        /// <summary>
        /// Takes the loop flags from the global settings: manual when there is no slave or the mode
        /// is Manual, and elc only for Elc30.
        /// </summary>
        public void getloopdevice()
        {
            if (@var.BridgeSlaveType == @var.BrSlaveType.None | @var.LCmode == var.LCmodeType.Manual) BSetup.manloop = true; else BSetup.manloop = false;
            if (@var.BridgeSlaveType == var.BrSlaveType.Elc30) BSetup.elc = true; else BSetup.elc = false;
        }

        /// <summary>
        /// Builds and sends the slave command with scmd qq only in automatic mode; in manual mode
        /// nothing is sent. StoP passes 1.
        /// </summary>
        public void setHWloop(short qq)
        {
            if (@var.LCmode == var.LCmodeType.Automatic)
            {
                InitBridgeSlaveCmd();
                BridgeSlaveCmd.scmd = qq;
                SendMeasCmd(BridgeSlaveCmd);
            }
        }

        /// <summary>
        /// With no slave chosen it asks for one and re-reads the flags; otherwise it flips between
        /// manual and automatic and writes that back to the global mode.
        /// </summary>
        public void setgloballoop()
        {
            if (@var.BridgeSlaveType == var.BrSlaveType.None)
            {
                WarningSelectSlave();
                getloopdevice();
            }
            else
            {
                BSetup.manloop = !BSetup.manloop;
                if (BSetup.manloop)
                {
                    @var.LCmode = @var.LCmodeType.Manual;
                }
                else
                {
                    @var.LCmode = @var.LCmodeType.Automatic;
                }
            }
        }

        protected virtual void bfb2_Click(object sender, System.EventArgs e)
        {
        }

        protected void InitLoop(bool open, bool fb2enable)
        {
            InitLoop(open, fb2enable, 570, 180, true);
        }

        protected void InitLoop(bool open, bool fb2enable, bool getgloballoop)
        {
            InitLoop(open, fb2enable, 570, 180, getgloballoop);
        }

        /// <summary>
        /// Creates the manual and automatic labels at the same place, only one of which dispLoop
        /// shows, plus the device label, hooks the loop button, optionally takes the loop flags
        /// from the global settings, and draws the loop state.
        /// </summary>
        protected void InitLoop(bool open, bool fb2enable, int xlooplabel, int ylooplabel, bool getgloballoop)
        {
            loopauto = CreateLabel("lm", 14, txt.AUTOMATICSTR, 1, 202, 416);
            loopmanual = CreateLabel("lm", 14, txt.MANUALSTR, 1, 202, 416);
            LoopLabel = CreateLabel("ll", 14, txt.MANUALSTR, 1, xlooplabel, ylooplabel);
            LoopLabel.BringToFront();
            fb2.Click += new System.EventHandler(bfb2_Click);
            if (getgloballoop)
            {
                getloopdevice();
            }
            dispLoop(fb2enable, open);
        }

        /// <summary>
        /// Shows manual or automatic, names the device only in automatic mode, labels and enables
        /// the loop button, and picks the loop picture.
        /// </summary>
        protected void dispLoop(bool fb2en, bool open)
        {
            loopmanual.Visible = BSetup.manloop;
            loopauto.Visible = ! BSetup.manloop;
            if (BSetup.manloop == false)
            {
                if (BSetup.elc)
                {
                    LoopLabel.Text = txt.GetText(txt.ELC30STR);
                }
                else
                {
                    LoopLabel.Text = txt.GetText(txt.ECFL30SSTR);
                }
                SetLabelSize(LoopLabel);
                LoopLabel.Visible = true;
            }
            else
            {
                LoopLabel.Visible = false;
            }
            fb2.Text = txt.GetText(txt.LOOPSTR);
            fb2.Enabled = fb2en;
            disploopbmps(BSetup.manloop, open);
        }

        protected void hideLoop()
        {
            if (loopmanual != null) loopmanual.Visible = false;
            if (loopauto != null) loopauto.Visible = false;
            
            resetbutton(fb2);
        }

        /// <summary>
        /// One of the four loop pictures is visible, chosen by manual or automatic and open or
        /// closed; pictures not created yet are skipped.
        /// </summary>
        protected void disploopbmps(bool man, bool open)
        {
            if (manopen != null) manopen.Visible = man & open;
            if (manjoin != null) manjoin.Visible = man & !open;
            if (autoopen != null) autoopen.Visible = !man & open;
            if (autoclose != null) autoclose.Visible = !man & !open;
        }

        /// <summary>
        /// Creates the start prompt on first use; later calls reset its text and size and show it
        /// again.
        /// </summary>
        private void DispStart()
        {
            if (lstartprogress == null)
            {
                lstartprogress = CreateLabel("s1", 14, txt.START_WITHSTSPSTR, 1, 334, STARTPOS + startoffset);
            }
            else
            {
                lstartprogress.Text = txt.GetText(txt.START_WITHSTSPSTR);
                SetLabelSize(lstartprogress);
                lstartprogress.Visible = true;
            }
        }

        /// <summary>
        /// Off hides both prompts, Start shows the start prompt, Progress puts the progress text
        /// into the same label, and JoinSlave adds the join-slave prompt; the manual join texts are
        /// shown by dispStart.
        /// </summary>
        protected void dispStartStop(Txttype etxt)
        {
            switch (etxt)
            {
                case Txttype.Off:
                    if (lstartprogress != null) lstartprogress.Visible = false;
                    if (ljoinopen != null) ljoinopen.Visible = false;
                    break;

                case Txttype.Start:
                    DispStart();
                    if (ljoinopen != null) ljoinopen.Visible = false;
                    break;

                case Txttype.Progress:
                    if (lstartprogress == null)
                    {
                        lstartprogress = CreateLabel("p1", 14, txt.MEASPROGRESSSTR, 1, 334, STARTPOS + startoffset);
                    }
                    else
                    {
                        lstartprogress.Text = txt.GetText(txt.MEASPROGRESSSTR);
                        SetLabelSize(lstartprogress);
                        lstartprogress.Visible = true;
                    }
                    if (ljoinopen != null) ljoinopen.Visible = false;
                    break;

                case Txttype.JoinSlave:
                    DispStart();
                    if (ljoinopen == null)
                    {
                        ljoinopen = CreateLabel("p1", 14, txt.JOIN_SLAVESTR, 1, 334, JOINPOS + startoffset);
                    }
                    else
                    {
                        ljoinopen.Text = txt.GetText(txt.JOIN_SLAVESTR);
                        SetLabelSize(ljoinopen);
                        ljoinopen.Visible = true;
                    }
                    break;

                case Txttype.JoinAB:
                case Txttype.JoinABG:
                case Txttype.OpenFar:
                    break;
            }
        }

        /// <summary>
        /// Shows the start prompt and, in automatic mode, the join-slave prompt, or in manual mode
        /// the prompt chosen by etxt. Existing labels only get new text; the size is set once at
        /// the end for every case.
        /// </summary>
        protected void dispStart(bool manual, Txttype etxt)
        {
            DispStart();
            if (manual == false)
            {
                if (ljoinopen == null)
                {
                    ljoinopen = CreateLabel("m1", 14, txt.JOIN_SLAVESTR, 1, 334, JOINPOS + startoffset);
                }
                else
                {
                    ljoinopen.Text = txt.GetText(txt.JOIN_SLAVESTR);
                }

            }
            else
            {
                switch (etxt)
                {
                    case Txttype.JoinAB:
                        if (ljoinopen == null)
                        {
                            ljoinopen = CreateLabel("m2", 14, txt.JOIN_ABSTR, 1, 334, JOINPOS + startoffset);
                        }
                        else
                        {
                            ljoinopen.Text = txt.GetText(txt.JOIN_ABSTR);
                        }
                        break;
                    case Txttype.JoinABG:
                        if (ljoinopen == null)
                        {
                            ljoinopen = CreateLabel("m4", 14, txt.JOIN_ABGSTR, 1, 334, JOINPOS + startoffset);
                        }
                        else
                        {
                            ljoinopen.Text = txt.GetText(txt.JOIN_ABGSTR);
                        }
                        break;
                    case Txttype.OpenFar:
                        if (ljoinopen == null)
                        {
                            ljoinopen = CreateLabel("m5", 14, txt.OPENFARENDSTR, 1, 334, JOINPOS + startoffset);
                        }
                        else
                        {
                            ljoinopen.Text = txt.GetText(txt.OPENFARENDSTR);
                        }
                        break;
                }
            }
            SetLabelSize(ljoinopen);
            ljoinopen.Visible = true;
        }

        /// <summary>
        /// OffDisable is 1 during the write and 0 afterwards. Returns true only when both the
        /// common block and BSetup were written, judged by the nonzero size from WriteStructToFile.
        /// </summary>
        protected override bool SaveSetupBin(string dir, string file)
        {
            int b = 0;
            BVar.OffDisable = 1; //Not Switch OFF after Save
            if (SaveCommon(dir, file, false) != 0)
            {
                b = FileIO.WriteStructToFile(BSetup, dir, file, 1);
            }
            BVar.OffDisable = 0; //Switch OFF after Save
            if (b == 0) return false;
            return true;
        }

        /// <summary>
        /// Writes the common block, BSetup, BSetup.LastMeas entries of ResS and CableData, in that
        /// order, which is the order loadResBin reads them back, so LastMeas must be right before
        /// saving. Any failed write leaves b at 0 and returns false.
        /// </summary>
        protected override bool SaveResultBin(string filenev)
        {
            int b = 0;
            ClearSlavePar();

            if (BSetup.manloop == false)
            {
                @var.slavestatusstr.slavetype = (short)((BSetup.elc == true) ? 1 : 2); //EL or ECFL
            }

            BVar.OffDisable = 1; //Not Switch OFF after Save
            if (SaveCommon("\\Result", filenev, @var.SaveToUSB) != 0)
            {
                if (FileIO.WriteStructToFile(BSetup, "\\Result", filenev, 1,@var.SaveToUSB) != 0)
                {
                    bool resok = true;
                    for (int i = 0; i < BSetup.LastMeas; i++)
                    {
                        if ((b = FileIO.WriteStructToFile(ResS[i], "\\Result", filenev, 1, @var.SaveToUSB)) == 0) { resok = false; break; }
                    }
                    if (resok) b = FileIO.WriteStructToFile(CableData, "\\Result", filenev, 1, @var.SaveToUSB);
                }
            }
            BVar.OffDisable = 0; //Switch OFF after Save
            if (b == 0) return false;
            return true;
        }

        /// <summary>
        /// BSetup is read from the measurement's .stp file at the offset LoadCommon returns; the
        /// current CableLen and the global loop settings then replace the stored length and loop
        /// flags.
        /// </summary>
        protected virtual void LoadLastSetup()
        {
            int size1;
            BrStpStruct b = new BrStpStruct();
            if ((size1 = LoadCommon("\\Stp", FFiles.GetShortName(@var.measid)+".stp", false)) == 0) return;

            if (FileIO.ReadStructFromFile(out b, "\\Stp", FFiles.GetShortName(@var.measid) + ".stp", size1) != 0)
            {
                BSetup = b;
                setglobalparameters();
            }
        }

        /// <summary>
        /// Reads a result file in the order SaveResultBin wrote it, advancing the offset by each
        /// returned size. A read of size 0 returns false, with BSetup and any ResS entries read so
        /// far already replaced.
        /// </summary>
        protected virtual bool loadResBin(string filenev)
        {
            BrStpStruct BSs;
            CommonForm.bridgeresstruct mres;
            int size1 = 0;
            CableDataStruct cabledata;

            int size2 = LoadCommon("\\Result", filenev,@var.LoadFromUSB);
            if (size2 == 0) { return false; }
            size1 += size2;
            size2 = FileIO.ReadStructFromFile(out BSs, "\\Result", filenev, size1, @var.LoadFromUSB);
            if (size2 == 0) { return false; }
            BSetup = BSs;
            size1 += size2;

            for (int i = 0; i < BSetup.LastMeas; i++)
            {
                size2 = FileIO.ReadStructFromFile(out mres, "\\Result", filenev, size1,@var.LoadFromUSB);
                if (size2 != 0)
                {
                    size1 += size2;
                    ResS[i] = mres;
                }
                else
                {
                    return false;
                }
            }
            
            size2 = FileIO.ReadStructFromFile(out cabledata, "\\Result", filenev, size1, @var.LoadFromUSB);
            if (size2 == 0) { return false; }
            
            CableData = cabledata;
            return true;
        }

        protected void setglobalparameters()
        {
            BSetup.cableLength = CableLen;
            getloopdevice();
        }

        /// <summary>
        /// Copies the passive (pbridge true) or active test-lead calibration into the setup.
        /// </summary>
        protected void setBSetupTlead(bool pbridge)
        {
            if (pbridge)
            {
                BSetup.cala = var.TlCal.pra;
                BSetup.calb = var.TlCal.prb;
                BSetup.cale = var.TlCal.pre;
            }
            else {
                BSetup.cala = var.TlCal.ra;
                BSetup.calb = var.TlCal.rb;
                BSetup.cale = var.TlCal.re;
            }
        }

        /// <summary>
        /// Sets gains, voltage code, sample count and settling delay for a type. Both gains are
        /// cleared first; only Rloop and RloopP write BridgeCmd.meas, so other types keep the one
        /// already in the command, and IsoP also keeps its voltage. Example: Iso with longrange
        /// gives 12 samples after 10000 ms.
        /// </summary>
        protected void setMeas(Meastype meas)
        {
            if (meas == Meastype.NoDelay)
            {
                Delay.Interval = 0;
                return;
            }
            BridgeCmd.vgain = 0;
            BridgeCmd.cgain = 0;
            switch (meas)
            {
                case Meastype.Rloop:
                    BridgeCmd.meas = 19;//Hloop
                    resMax = RESMAXR;
                    Delay.Interval = DELSHORT;
                    BridgeCmd.vgain = 1;
                    if (BSetup.bridgemode == 0) BridgeCmd.cgain = 1;
                    BridgeCmd.volt = 10;//4U/3
                    break;
                case Meastype.RloopP:
                    BridgeCmd.meas = 13;//PasHloop
                    resMax = 2;
                    Delay.Interval = 7000;
                    BridgeCmd.vgain = 1;
                    BridgeCmd.volt = 10; //4U/3
                    break;

                case Meastype.Volt:
                    resMax = RESMAXS;
                    Delay.Interval = DELVERYSHORT;
                    BridgeCmd.volt = 0;
                    break;

                case Meastype.Capac:
                    resMax = RESMAXC;
                    Delay.Interval = DELSHORT;
                    if (BSetup.bridgemode == 0) BridgeCmd.cgain = 1;
                    else BridgeCmd.cgain = 0;
                    BridgeCmd.volt = 4; // 2U
                    break;

                case Meastype.Iso:
                    resMax = RESMAXISO;
                    if (BSetup.longrange)
                    {
                        Delay.Interval = DELISOL;
                    }
                    else
                    {
                        Delay.Interval = DELISOS;
                    }
                    if (BSetup.bridgemode == 0 |BSetup.bridgemode == 4) BridgeCmd.cgain = 1;
                    BridgeCmd.volt = 10;// 4U/3
                    break;
                case Meastype.IsoP:
                    resMax = RESMAXPASSIVE;
                    if (BSetup.longrange)
                    {
                        Delay.Interval = DEL10G;
                    }
                    else
                    {
                        Delay.Interval = DEL300M;
                    }
                    break;
            }
        }

        /// <summary>
        /// a1 is voltage and a2 current scaled by 1e6, so R1 comes out in megaohms: 10 V at 10 µA
        /// gives 1. With zerokorr, the change from ResS[index] to ResS[index+1] is used instead,
        /// which cancels an offset common to both. A zero current becomes 1e-10 to avoid dividing
        /// by zero. Returns |U|.
        /// </summary>
        protected float Rcalc(int index, ref float R1, bool zerokorr)
        {
            float U, I = 0;
            if (!zerokorr)
            {
                U = ResS[index].a1;
                I = ResS[index].a2 * 1E6f;
                if (I ==0 ) I = 1E-10f;
                R1 = U / I;
            }
            else
            {
                I = (ResS[index + 1].a2 - ResS[index].a2) * 1E6f;
                if (I == 0) I = 1E-10f;
                U = ResS[index + 1].a1 - ResS[index].a1;
                R1 = U / I;
            }
            return Math.Abs(U);
        }

        /// <summary>
        /// Two-current form, with R1 from a2 and R2 from a3. Values below -10000 are flipped; if
        /// either is still negative, both become |2U/(I1+I2)|, the voltage over the mean current,
        /// so U 10 with I1 6 and I2 4 gives 2.
        /// </summary>
        protected float Rcalc(int index, ref float R1, ref float R2, bool zerokorr)
        {
            float U, I1 = 0, I2 = 0;
            if (!zerokorr)
            {
                U = ResS[index].a1;
                I1 = ResS[index].a2 * 1E6f;
                if (I1 == 0) I1 = 1E-10f;
                R1 = U / I1;
                I2 = ResS[index].a3 * 1E6f;
                if (I2 == 0) I2 = 1E-10f;
                R2 = U / I2;
            }
            else
            {
                I1 = (ResS[index + 1].a2 - ResS[index].a2) * 1E6f;
                if (I1 == 0) I1 = 1E-10f;
                U = ResS[index + 1].a1 - ResS[index].a1;
                R1 = U / I1;
                I2 = (ResS[index + 1].a3 - ResS[index].a3) * 1E6f;
                if (I2 == 0) I2 = 1E-10f;
                R2 = U / I2;
            }
            if (R1 < -10000) R1 = -R1;
            if (R2 < -10000) R2 = -R2;
            if (R1 < 0 | R2 < 0)
            {
                R1 = Math.Abs(2 * U / (I1 + I2));
                R2 = R1;
            }
            return Math.Abs(U);
        }

        /// <summary>
        /// Works out Fab, RAE and RBE from ISO, FaE and FbE, taking ISO as FaE+FbE in parallel with
        /// Fab, so Fab = invRXR(FaE+FbE, ISO), and then each R as its F in parallel with the other
        /// path. Example: FaE and FbE 10 and ISO 5 give Fab 6.667 and RAE = RBE = 6.25. A very
        /// small ISO, FaE or FbE takes one of the early returns.
        /// </summary>
        public void IsoCalculator(float UxE)
        {
            if (ISO < 0.001f)
            {
                Fab = ISO;
                RAE = RXR(FaE, Fab + FbE);
                RBE = RXR(FbE, Fab + FaE);
                return;
            }
            if (FaE < 0.002f)
            {
                RBE = ISO - FaE;
                RAE = FaE;
                return;
            }
            if (FbE < 0.002f)
            {
                RAE = ISO - FbE;
                RBE = FbE;
                return;
            }
            // Keeps FaE+FbE above ISO so invRXR gives a positive Fab.
            if (FaE + FbE < ISO) ISO = 0.95f * (FaE + FbE);

            if (FaE + FbE != ISO)
            {
                Fab = invRXR(FaE + FbE, ISO);
            }
            else
            {
                Fab = 1e10f; // Nyitott végû kábel, de Cs+Ceb < 20nF
            }

            RAE = RXR(FaE, Fab + FbE);
            RBE = RXR(FbE, Fab + FaE);
        }

        /// <summary>
        /// Two resistances in parallel: 2 and 2 give 1.
        /// </summary>
        public float RXR(float x, float y)          // Párhuzamos ellenállásszámítás
        {
            return (x * y) / (x + y);
        }

        /// <summary>
        /// Gives z such that RXR(x, z) equals y: invRXR(20, 5) is 6.667, and RXR(20, 6.667) is 5
        /// again.
        /// </summary>
        public float invRXR(float x, float y)  // Párhuzamos ellenállás kifejezése
        {
            return (x * y) / (x - y);
        }

        /// <summary>
        /// First row of SetupStr with an empty first column, or -1 when the array is absent or
        /// full; the setup doc methods append their rows there.
        /// </summary>
        protected int getfirstempty()
        {
            if (@var.document.SetupStr == null) return -1;
            for (int i = 0; i < @var.document.SetupStr.GetLength(0); i++)
            {
                if (@var.document.SetupStr[i, 0] == null) return i;
            }
            return -1;
        }

        /// <summary>
        /// Appends a loop row with manual, or the automatic device name.
        /// </summary>
        protected void docloop()
        {
            int fe = getfirstempty();
            if (fe == -1) return;
            @var.document.SetupStr[fe, 0] = txt.GetText(txt.LOOPSTR);
            if (BSetup.manloop)
            {
                @var.document.SetupStr[fe, 1] = txt.GetText(txt.MANUALSTR);
                return;
            }
            if (BSetup.elc)
            {
                @var.document.SetupStr[fe, 1] = txt.GetText(txt.ELC30STR);
                return;
            }
            @var.document.SetupStr[fe, 1] = txt.GetText(txt.ECFL30SSTR);
        }

        /// <summary>
        /// A bridgemode other than 0, 1 or 100 leaves the value column empty.
        /// </summary>
        protected void docbridgemode()
        {
            int fe = getfirstempty();
            if (fe == -1) return;
            @var.document.SetupStr[fe, 0] = txt.GetText(txt.BRIDGESTR);
            if (BSetup.bridgemode == 0) @var.document.SetupStr[fe, 1] = txt.GetText(txt.SENSITIVESTR);
            if (BSetup.bridgemode == 1) @var.document.SetupStr[fe, 1] = txt.GetText(txt.PROTECTEDSTR);
            if (BSetup.bridgemode == 100) @var.document.SetupStr[fe, 1] = txt.GetText(txt.PASSIVEBRIDGESTR);
        }

        protected void doccmode()
        {
            int fe = getfirstempty();
            if (fe == -1) return;
            @var.document.SetupStr[fe, 0] = txt.GetText(txt.MODESTR);
            if (BSetup.measmode == 0) @var.document.SetupStr[fe, 1] = txt.GetText(txt.WITSHORTKAPAZSTR);
            if (BSetup.measmode == 1) @var.document.SetupStr[fe, 1] = txt.GetText(txt.TWOPOLEKAPAZSTR);
            if (BSetup.measmode == 2) @var.document.SetupStr[fe, 1] = txt.GetText(txt.PHYSIKAPSTR);
        }

        /// <summary>
        /// Fills two rows, fe and fe+1: the voltage, 250 if V250 else 100, and the polarity sign.
        /// </summary>
        protected void docvoltage()
        {
            int fe = getfirstempty();
            if (fe == -1) return;
            int max=100;
            
            @var.document.SetupStr[fe, 0] = txt.GetText(txt.VOLTAGESSTR);
            @var.document.SetupStr[fe + 1,  0] = txt.GetText(txt.POLARITYSTR);
            if (BSetup.V250) max=250;
            @var.document.SetupStr[fe,  1] = max.ToString("0") + " " + txt.GetText(txt.VOLTSTR);
            if (BSetup.polari) @var.document.SetupStr[fe + 1,  1] = txt.GetText(txt.PLUSCHARSTR);
            else @var.document.SetupStr[fe + 1,1] = txt.GetText(txt.MINUSCHARSTR);
        }

        /// <summary>
        /// An empty length adds no row; the "= " display prefix is trimmed off.
        /// </summary>
        protected void doclength(string len)
        {
            if (len == "") return;
            int fe = getfirstempty();
            if (fe == -1) return;
            @var.document.SetupStr[fe, 0] = txt.GetText(txt.LENGTHSTR);
            @var.document.SetupStr[fe,1] = len.Trim(new char[]{' ','=' });
        }

        protected void docrange(string range)
        {
            int fe = getfirstempty();
            if (fe == -1) return;
            @var.document.SetupStr[fe, 0] = txt.GetText(txt.RANGESTR);
            @var.document.SetupStr[fe, 1] = range;
        }

        protected void setupdocu(int linesetup, int linedata, int linecsv, bool cable)
        {
            setupdocu(linesetup, linedata, linecsv, cable, DOCSETUPCOLUMN, DOCDATACOLUMN, DOCCSVCOLUMN);
        }

        protected void setupdocu(int linesetup, int linedata, int linecsv, int cable, int ysetup, int ydata, int ycsv)
        {
            bool b = false;
            if (cable == 1) b = true;
            setupdocu(linesetup, linedata, linecsv, b, ysetup, ydata, ycsv);
        }
        /// <summary>
        /// Allocates report arrays for the chosen outputs: setup rows only when setup documentation
        /// is on and linesetup is nonzero (else SetupStr is null and the setup doc methods add
        /// nothing), CSV rows for CSV, result rows for HTML or PDF. Alignment, borders and page
        /// breaks are reset.
        /// </summary>
        protected void setupdocu(int linesetup, int linedata, int linecsv, bool cable, int ysetup, int ydata, int ycsv)
        {
            if (@var.setupdocument.Setup == true && linesetup != 0)
            {
                @var.document.SetupStr = new string[linesetup, ysetup];
            }
            else
            {
                @var.document.SetupStr = null;
            }
            @var.document.SetupAlign = 0;
            @var.document.SetupBorderVisible = false;
            @var.document.SetupPageNew = false;
            if (@var.doctype.CsvType)
            {
                @var.document.CsvResultStr = new string[linecsv, ycsv];
            }
            if (@var.doctype.HtmlType|@var.doctype.PdfType)
            {
                @var.document.ResultStr = new string[linedata, ydata];
            }
            @var.document.ResultAlign = 0;
            @var.document.ResultPageNew = false;
            @var.document.ResultBorderVisible = false;
            @var.document.PrintCable = cable;
        }

        /// <summary>
        /// Trims signs, blanks and "?" and returns the first word, so "&lt; 0.5 nF" gives "0.5".
        /// </summary>
        protected string sdoc(string data)
        {
            data = data.Trim(new char[] { ' ', '=', '<', '>', '\t','?' });
            string[] os = data.Split(new char[] { ' ', '\t' });
            return os[0];
        }

        /// <summary>
        /// Also gives the second word through qq when qq is not null: "= 12.5 nF" returns "12.5"
        /// with qq "nF". A single word returns "" and sets a non-null qq to "".
        /// </summary>
        protected string sdoc(string data, ref string qq)
        {
            data = data.Trim(new char[] { ' ', '=', '<', '>', '\t','?' });
            string[] os = data.Split(new char[] { ' ', '\t' });
            if (os.GetLength(0) > 1)
            {
                if (qq != null) qq = os[1];
            }
            else
            {
                if (qq != null) qq = "";
                return "";
            }
            return os[0];
        }

        /// <summary>
        /// Name goes in column 0 and the words of data in columns 1 onward, skipping empty words
        /// left by repeated blanks and stopping at DOCCSVCOLUMN; "= 12.5  nF" fills columns 1 and 2
        /// with 12.5 and nF.
        /// </summary>
        protected void doccsvline(int line, string name, string data)
        {
            @var.document.CsvResultStr[line, 0] = name.Trim(new char[]{' ','\t'});
            data = data.Trim(new char[] { ' ', '=', '<', '>', '\t' });
            string[] os = data.Split(new char[] { ' ', '\t' });
            int length = os.GetLength(0);
            if (length!=0)
            {
                int r=1;
                for (int j = 0; j < length;j++ )
                {
                    if (os[j] != "") @var.document.CsvResultStr[line, r++] = os[j];
                    if (r == DOCCSVCOLUMN) return;
                }
            }
        }

        /// <summary>
        /// Fills CSV columns 0 and 1; each longer overload calls the one before and adds one more
        /// column, up to column 5.
        /// </summary>
        protected void docsline(int line, string name, string data)
        {
            @var.document.CsvResultStr[line, 0] = name;
            @var.document.CsvResultStr[line,  1] = data;
        }

        protected void docsline(int line, string name, string data1, string data2)
        {
            docsline(line, name, data1);
            @var.document.CsvResultStr[line,  2] = data2;
        }

        protected void docsline(int line, string name, string data1, string data2, string data3)
        {
            docsline(line, name, data1, data2);
            @var.document.CsvResultStr[line,  3] = data3;
        }

        protected void docsline(int line, string name, string data1, string data2, string data3, string data4)
        {
            docsline(line, name, data1, data2, data3);
            @var.document.CsvResultStr[line,  4] = data4;
        }

        protected void docsline(int line, string name, string data1, string data2, string data3, string data4, string data5)
        {
            docsline(line, name, data1, data2, data3, data4);
            @var.document.CsvResultStr[line,  5] = data5;
        }

        /// <summary>
        /// Same column filling for ResultStr, up to column 4.
        /// </summary>
        protected void docline(int line, string name, string data)
        {
            @var.document.ResultStr[line, 0] = name;
            @var.document.ResultStr[line,  1] = data;
        }

        protected void docline(int line, string name, string data1, string data2)
        {
            docline(line, name, data1);
            @var.document.ResultStr[line,  2] = data2;
        }
        protected void docline(int line, string name, string data1, string data2, string data3)
        {
            docline(line, name, data1, data2);
            @var.document.ResultStr[line,  3] = data3;
        }
        protected void docline(int line, string name, string data1, string data2, string data3, string data4)
        {
            docline(line, name, data1, data2, data3);
            @var.document.ResultStr[line,  4] = data4;
        }

        protected void buttonsunvisible()
        {
            startstopButton.Visible = false;
            helpButton.Visible = false;
            prnscrButton.Visible = false;
            escButton.Visible = false;
        }

    }
}
