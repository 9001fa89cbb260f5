using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Global settings and state shared by every form. The settings part is saved in gsett.stp
    /// (GenSetMenu.Genset); Init_Variables puts back the defaults.
    /// </summary>
    public static class var
    {
        #region Enums

        // Stored in gsett.stp; the value is also the index into every txt string array.
        public enum LangType { English, Russian, German, Italian, French, Hungarian }
        public enum PvType { PVF, VOP, PV, Vper2 }
        // The values match slavestatusstr.slavetype (1 ELC30, 2 ECFL30S, 3 an instrument of this type).
        public enum BrSlaveType { None, Elc30, Ecfl30S, DorroDor }
        public enum PoffTimeType { Off, min10, min30, min60 }
        // Off is written as slave type 0 (no slave).
        public enum OnOffType { Off, On }
        public enum CableType { NotLoaded, Loaded, NonLoaded = NotLoaded }
        public enum LocalSystemsType { None, DT, TI }      // option byte 11
        public enum MainMenuType { Normal, TI }
        // Manual is 0 (ADCKupfMeas tests LCmode == 0); None/Default: no slave chosen yet.
        public enum LCmodeType { Manual, Automatic, None, Default = None }
        // Protected (0) is the low-gain mode (cgain 0); the fault forms name it Normal or Manual too.
        public enum BRmodeType { Protected, Sensitive, Normal = Protected, Manual = Protected }
        public enum ACDCFormStyle { Auto, Single }
        public enum ACDCScaleType { Low, High }
        public enum ACDCMeasPointType { Vab, VaE, VbE }
        public enum PSImageType { Bmp, Png }
        public enum graphicsformat { BW, Color }           // 0 = black and white
        public enum listseparator { Tab, Semicolon, Comma }
        // dir_type values: 0 view a stored result, 1 run a measurement, 2 build a report (not shown).
        public enum RunDirType { Eeprom, Setup, Open }

        // TDR. Range and pulse are ordered from short to long (TdrMeas.SetPulseVsRange relies on it);
        // each value indexes the matching TDR... table below. TDRMeasType L1 must be 0 (DirForm).
        public enum TDRMeasType { L1, L2, L1Long, L2Long, L1andL2, L1minL2, Xtalk, L1andM, L1minM, L1Auto, XtalkAuto }
        public enum TDRModeType { L1, L2, L1andL2, L1minL2, XTALK }
        public enum TDRRangeType { m16, m32, m64, m160, m320, m640, m1600, m3200, m6400, m16000, m32000 }
        public enum TDRPulseType { ns3, ns6, ns10, ns30, ns60, ns100, ns300, ns600, us1, us3, us6, loaded }
        public enum TDRGainType { dB0, dB6, dB12, dB18, dB24, dB30, dB36, dB42, dB48, dB54, dB60, dB66, dB72, dB78, dB84, dB90 }
        public enum TDRZoomType { Off, x2, x4, x8, x16 }
        public enum TDRAlignmentType { Normal, Locked }
        // Sent as tdrcmdstruct.slave and stored as slavestatusstr.slavetype.
        public enum TDRSlaveType { None, Elc30, Ecfl30S }
        // tdrresstruct.line of a trace taken on L2.
        public enum TDRLineType { L2_line = 1 }

        #endregion

        #region Structs

        [StructLayout(LayoutKind.Sequential)]
        public struct DocType
        {
            public bool ResType;
            public bool PdfType;
            public bool HtmlType;
            public bool CsvType;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SetupDocument
        {
            public bool Setup;
            public bool Graphics;
            public bool Alphanumerics;
            public graphicsformat GraphicsFormat;
            public listseparator ListSeparator;
        }

        /// <summary>
        /// Report tables filled by the measurement forms (dir_type 2) and printed by
        /// TransferCommonMenu.
        /// </summary>
        public struct documentstruct
        {
            public string[,] SetupStr;
            public int SetupAlign;
            public bool SetupPageNew;
            public bool SetupBorderVisible;
            public string[,] ResultStr;
            public string[,] CsvResultStr;
            public int ResultAlign;
            public bool ResultPageNew;
            public bool ResultBorderVisible;
            public bool PrintCable;
            public string BridgeSlaveSernum;
            public BrSlaveType BridgeSlaveType;
        }

        /// <summary>
        /// Fault-location results and settings shared by the bridge forms.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct faultresstruct
        {
            public BRmodeType Br_mode;
            public LCmodeType Lc_mode;
            public BrSlaveType Slave_type;
            public BrSlaveType BridgeSlaveType;
            public int ShowCable;
            public int WireChange;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string FaultyWire;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
            public string CableName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string CableDiam;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string CableTemp;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Dimension;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Range;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string ComperC;
            public int ComperCapac;
            public float rl, ra, rb, rx, ry, dr;
            public int dp;
            public float Fae, Fbe, LxL, KK, A, empty;
            public float CaE, CbE;
            public float Mk, Mk1, Mk2, Mk3, ML;
            public float Dts, Dtf;
            public int Sdts, Sdtf, Dfs;
            public float V_DCab, V_DCaE, V_DCbE, V_ACab, V_ACaE, V_ACbE;
            public int V_DCaE0, V_DCbE0;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public float[] Lx1, Lx2, Q1, Q2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public int[] n1, n2;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ssernum;
            public short Sswver;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public short[] Scaldate;
        }

        public struct optionsstruct
        {
            public bool ActiveBridge;
            public bool PassiveBridge;
            public bool GFast;
            public bool Selt;
            public bool Spectrogram;
            public bool VFPackage;
            public bool SpectralTrace;
            public bool Vectoring;
            public bool LoadedCables;
            public bool MSCables;
            public bool Interruption;
            public LocalSystemsType LocalSystems;
            public string LocalSystemName;
            public MainMenuType TypeOfMainmenu;
        }

        /// <summary>
        /// Identity and status of this instrument (device info, cmd 9).
        /// </summary>
        public struct statusstruct
        {
            public int version;
            public int hw;
            public int cal;
            public string name;
            public string sernum;
            public string subver;
            public string cpucard;
            public string bridgecard;
            public string levelcard;
            public string swver;
            public char[] swoptions;
            public short[] caldate;
            public int picver;
        }

        public struct slavestatusstruct
        {
            public short slavetype;
            public string sernum;
            public short swver;
            public string swvertxt;
            public short[] caldate;
            public int batt;
        }

        // Test-lead resistances in ohms: active (ra, rb, re) and passive (pra, prb, pre) bridge.
        public struct tlcalstruct
        {
            public float ra, rb, re;
            public float pra, prb, pre;
        }

        /// <summary>
        /// TDR settings, saved after the common header of the TDR setup and result files. The Id
        /// fields index the TDR tables; velocities are stored scaled (PVF x1000, VOP, PV and V/2
        /// x10; PV is twice V/2), the *l fields for loaded cables.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct tdrsetupstruct
        {
            public TDRMeasType TDRMeasMode;
            public TDRModeType TDRMode;
            public TDRRangeType TDRRangeId, TDRRangeIdMin, TDRRangeIdMax;
            public TDRPulseType TDRPulseId, TDRPulseIdMin, TDRPulseIdMax;
            public TDRGainType TDRGainId, TDRGainIdMin, TDRGainIdMax;
            public int TDRSmoothId, TDRSmoothIdMin, TDRSmoothIdMax;
            public TDRZoomType TDRZoomId, TDRZoomIdMin, TDRZoomIdMax;
            public TDRAlignmentType TDRAlignment;
            public TDRSlaveType TDRSlave;
            public short AutoTdrMax;
            public float tdrpvf, tdrpvfmin, tdrpvfmax;
            public float tdrvop, tdrvopmin, tdrvopmax;
            public float tdrpv, tdrpvmin, tdrpvmax;
            public float tdrpvper2, tdrpvper2min, tdrpvper2max;
            public float tdrpvfl, tdrpvflmin, tdrpvflmax;
            public float tdrvopl, tdrvoplmin, tdrvoplmax;
            public float tdrpvl, tdrpvlmin, tdrpvlmax;
            public float tdrpvper2l, tdrpvper2lmin, tdrpvper2lmax;
        }

        public struct represultstruct
        {
            public string AOA, AOL, cent, phon, elem, wr, pnta, pntb, note;
        }

        public struct gfastinitstruct
        {
            public int Sys;
            public int Tdiv;
            public int RateDs;
        }

        #endregion

        #region TDR tables

        // Values sent in tdrcmdstruct: range in metres, pulse as the pulse number, gain in dB,
        // smoothing level; zoom is the display magnification.
        public static short[] TDRRange = { 16, 32, 64, 160, 320, 640, 1600, 3200, 6400, 16000, 32000 };
        public static short[] TDRPulse = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        public static short[] TDRGain = { 0, 6, 12, 18, 24, 30, 36, 42, 48, 54, 60, 66, 72, 78, 84, 90 };
        public static short[] TDRSmooth = { 0, 1, 2, 3, 4 };
        public static short[] TDRZoom = { 1, 2, 4, 8, 16 };

        // Built at each use: txt.ReadStrings replaces the text arrays after var is set up.
        public static string[][] TDRRangeTxt => new[] { txt.M16STR, txt.M32STR, txt.M64STR, txt.M160STR, txt.M320STR, txt.M640STR,
            txt.M1600STR, txt.M3200STR, txt.M6400STR, txt.M16000STR, txt.M32000STR };
        public static string[][] TDRPulseTxt => new[] { txt.NS4STR, txt.NS6STR, txt.NS10STR, txt.NS30STR, txt.NS60STR, txt.NS100STR,
            txt.NS300STR, txt.NS600STR, txt.USEC1STR, txt.USEC3STR, txt.USEC6STR, txt.USEC330STR };
        public static string[][] TDRGainTxt => new[] { txt.DB0STR, txt.DB6STR, txt.DB12STR, txt.DB18STR, txt.DB24STR, txt.DB30STR,
            txt.DB36STR, txt.DB42STR, txt.DB48STR, txt.DB54STR, txt.DB60STR, txt.DB66STR, txt.DB72STR, txt.DB78STR,
            txt.DB84STR, txt.DB90STR };
        public static string[][] TDRSmoothTxt => new[] { txt.OFF_STR, txt.NUM1STR, txt.NUM2STR, txt.NUM3STR, txt.NUM4STR };
        public static string[][] TDRZoomTxt => new[] { txt.OFF_STR, txt.ZOOM2XSTR, txt.ZOOM4XSTR, txt.ZOOM8XSTR, txt.ZOOM16XSTR };

        #endregion

        #region Fields

        // At 1 every licensed option is switched on (MainForm); it must stay 0.
        public const int GEPKONYV = 0;
        public static bool SERVICE = false;
        public static bool DEBUGINFO = false;

        // Folder of the running program, without a trailing separator.
        public static string AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        // Folder of this model on the USB stick, set from the hardware bits (GetStatusForm).
        public static string ProgDir = "";

        // Settings saved in gsett.stp.
        public static string OperatorName;
        public static LangType ActLang;
        public static PvType pvunit;
        public static BrSlaveType BridgeSlaveType;
        public static PoffTimeType PowerOffTime;
        public static OnOffType SaveWarning;
        public static CableType Cabletype;
        public static OnOffType Preset;
        public static OnOffType SlaveOnOff;
        public static bool SaveToUSB;
        public static short Backlight;

        public static string AktDecimalSeparator;
        public static bool LoadFromUSB;

        // Current measurement and how its form is opened (see RunDirType).
        public static int measid;
        public static int dir_type = 1;
        public static string dir_filename = "";
        public static string ResFile = "";
        public static string SetupFile = "";

        // Values handed to and back from the SimpleInput and RadioInput dialogs.
        public static int SimpleInputInt;
        public static int RadioInputInt;

        public static LCmodeType LCmode;
        public static BRmodeType BRmode;
        public static ACDCFormStyle ACDCForm;
        public static ACDCScaleType ACDCScale;
        public static ACDCMeasPointType ACDCMeasPoint;
        public static PSImageType ImageType;

        // Telephone: tone levels in 0.1 dBm, dial pulses in ms.
        public static int ToneHighParam;
        public static int ToneLowParam;
        public static int PulseMakeParam;
        public static int PulseBreakParam;

        public static optionsstruct options;
        public static statusstruct statusstr;
        public static slavestatusstruct slavestatusstr;
        public static tlcalstruct TlCal;
        public static tdrsetupstruct TDRSetup;
        public static faultresstruct Faultres;
        public static documentstruct document;
        public static DocType doctype;
        public static SetupDocument setupdocument;
        public static represultstruct represult;
        public static gfastinitstruct GFastInitData;

        public static ImageList bmbimglist;
        public static int Formopen;
        public static DateTime Start_AutoPowerOff;

        // Battery (I2C).
        public static float accufesz;
        public static byte accupercent;
        public static bool mainsexist;

        public static SerialPort WiFiComPort;
        public static bool useWiFi;
        public static DateTime start_WiFiOneHour;
        public static SerialPort BTComPort;

        #endregion

        #region Methods

        /// <summary>
        /// Default settings; called at start before gsett.stp is read, and by Load defaults.
        /// </summary>
        public static void Init_Variables()
        {
            OperatorName = "";
            ActLang = LangType.English;
            pvunit = PvType.Vper2;
            BridgeSlaveType = BrSlaveType.None;
            PowerOffTime = PoffTimeType.min30;
            SaveWarning = OnOffType.On;
            Cabletype = CableType.NotLoaded;
            Preset = OnOffType.On;
            SlaveOnOff = OnOffType.Off;
            SaveToUSB = false;
            LoadFromUSB = false;
            Backlight = Const.MAXLIGHT;
            AktDecimalSeparator = MainForm.ReadDecimalSeparatorFromRegistry();

            LCmode = LCmodeType.None;
            BRmode = BRmodeType.Protected;
            ACDCForm = ACDCFormStyle.Auto;
            ACDCScale = ACDCScaleType.High;
            ACDCMeasPoint = ACDCMeasPointType.Vab;
            ImageType = PSImageType.Png;

            // The defaults of the telephone screen's default key.
            ToneHighParam = -60;
            ToneLowParam = -80;
            PulseMakeParam = 40;
            PulseBreakParam = 60;

            GFastInitData.Sys = 76;
            GFastInitData.Tdiv = 90;
            GFastInitData.RateDs = 0;

            Faultres.Lx1 = new float[7];
            Faultres.Lx2 = new float[7];
            Faultres.Q1 = new float[7];
            Faultres.Q2 = new float[7];
            Faultres.n1 = new int[9];
            Faultres.n2 = new int[9];

            setup_slavestatusstr();
            Init_TDR_Var();
        }

        /// <summary>
        /// Default TDR setup, used when no saved setup could be read.
        /// </summary>
        public static void Init_TDR_Var()
        {
            TDRSetup.TDRMeasMode = TDRMeasType.L1;
            TDRSetup.TDRMode = TDRModeType.L1;
            TDRSetup.TDRRangeId = TDRRangeType.m1600;
            TDRSetup.TDRRangeIdMin = TDRRangeType.m16;
            TDRSetup.TDRRangeIdMax = TDRRangeType.m32000;
            TDRSetup.TDRPulseId = TDRPulseType.ns30;
            TDRSetup.TDRPulseIdMin = TDRPulseType.ns3;
            TDRSetup.TDRPulseIdMax = TDRPulseType.ns600;
            TDRSetup.TDRGainId = TDRGainType.dB24;
            TDRSetup.TDRGainIdMin = TDRGainType.dB0;
            TDRSetup.TDRGainIdMax = TDRGainType.dB90;
            TDRSetup.TDRSmoothId = 0;
            TDRSetup.TDRSmoothIdMin = 0;
            TDRSetup.TDRSmoothIdMax = TDRSmooth.Length - 1;
            TDRSetup.TDRZoomId = TDRZoomType.Off;
            TDRSetup.TDRZoomIdMin = TDRZoomType.Off;
            TDRSetup.TDRZoomIdMax = TDRZoomType.x16;
            TDRSetup.TDRAlignment = TDRAlignmentType.Normal;
            TDRSetup.TDRSlave = TDRSlaveType.None;
            TDRSetup.AutoTdrMax = 2000;

            // Velocity 0.67 c; limits as in TdrMeas.tdrdistance.
            TDRSetup.tdrpvf = 670;     TDRSetup.tdrpvfmin = 300;    TDRSetup.tdrpvfmax = 999;
            TDRSetup.tdrvop = 670;     TDRSetup.tdrvopmin = 300;    TDRSetup.tdrvopmax = 999;
            TDRSetup.tdrpv = 2010;     TDRSetup.tdrpvmin = 900;     TDRSetup.tdrpvmax = 2990;
            TDRSetup.tdrpvper2 = 1005; TDRSetup.tdrpvper2min = 450; TDRSetup.tdrpvper2max = 1490;
            // Loaded cables: velocity 0.05 c.
            TDRSetup.tdrpvfl = 50;     TDRSetup.tdrpvflmin = 8;     TDRSetup.tdrpvflmax = 200;
            TDRSetup.tdrvopl = 50;     TDRSetup.tdrvoplmin = 8;     TDRSetup.tdrvoplmax = 200;
            TDRSetup.tdrpvl = 150;     TDRSetup.tdrpvlmin = 24;     TDRSetup.tdrpvlmax = 600;
            TDRSetup.tdrpvper2l = 75;  TDRSetup.tdrpvper2lmin = 12; TDRSetup.tdrpvper2lmax = 300;
        }

        /// <summary>
        /// No licence option until the device reports it.
        /// </summary>
        public static void defoptions()
        {
            options.ActiveBridge = false;
            options.PassiveBridge = false;
            options.GFast = false;
            options.Selt = false;
            options.Spectrogram = false;
            options.VFPackage = false;
            options.SpectralTrace = false;
            options.Vectoring = false;
            options.LoadedCables = false;
            options.MSCables = false;
            options.Interruption = false;
            options.LocalSystems = LocalSystemsType.None;
            options.LocalSystemName = "";
            options.TypeOfMainmenu = MainMenuType.Normal;
        }

        public static void setup_statusstr()
        {
            statusstr.version = 0;
            statusstr.hw = 0;
            statusstr.cal = 0;
            statusstr.name = "";
            statusstr.sernum = "";
            statusstr.subver = "";
            statusstr.cpucard = "";
            statusstr.bridgecard = "";
            statusstr.levelcard = "";
            statusstr.swver = "";
            statusstr.swoptions = new char[12];
            statusstr.caldate = new short[3];
            statusstr.picver = 0;
        }

        public static void setup_slavestatusstr()
        {
            slavestatusstr.sernum = "";
            slavestatusstr.swver = 0;
            slavestatusstr.swvertxt = "";
            slavestatusstr.caldate = new short[3];
            slavestatusstr.batt = 0;
        }

        /// <summary>
        /// Reads the report setup (docst.stp); without one every part is printed, graphics in
        /// colour, CSV fields split by tabs.
        /// </summary>
        public static void setupdocument_load()
        {
            if (FileIO.ReadStructFromFile<SetupDocument>(out setupdocument, "\\Stp", FFiles.GetShortName(10) + ".stp", 0) == 0)
            {
                setupdocument.Setup = true;
                setupdocument.Graphics = true;
                setupdocument.Alphanumerics = true;
                setupdocument.GraphicsFormat = graphicsformat.Color;
                setupdocument.ListSeparator = listseparator.Tab;
            }
        }

        public static void setupdocument_save()
        {
            FileIO.WriteStructToFile<SetupDocument>(setupdocument, "\\Stp", FFiles.GetShortName(10) + ".stp", 0);
        }

        /// <summary>
        /// True when a USB stick is plugged in (its folder "\USB HD" exists).
        /// </summary>
        public static bool Check_Pendrive()
        {
            return Directory.Exists("\\USB HD");
        }

        #endregion
    }
}
