/*
 * Gathers the program's fixed path pieces, file extensions and screen Ids, and maps each Id to a
 * short name, long-name texts, a form class and a help page through the slf_struct table. Every
 * lookup scans that table in order. GetHelpName, GetShortName() and GetLongName() read var.measid,
 * which GetId sets from a short name, so GetId or another writer of var.measid must run first for
 * them to match the current screen. openform turns an Id into a form by reflection and shows it
 * modally. GetImageExtension picks the suffix for the configured screenshot format.
 */
using System;
using System.Windows.Forms;

#nullable disable
namespace DorroDor
{
  /// <summary>
  /// All fields and methods are const or static, so nothing here needs an instance.
  /// </summary>
  public class FFiles
  {
    /// <summary>
    /// Directory names start with a backslash so they can be appended straight onto a base path
    /// such as var.AppPath, as FileIO does. StrDir, CablesDir, HelpDir, HelpGDir and CalDir also
    /// end in one, so a file name can follow directly; the others need a separator added.
    /// </summary>
    public const string StrDir = "\\Str\\";
    public const string SetupDir = "\\Setup";
    /// <summary>
    /// FileIO.WriteStructToFile compares its dir argument with the literal "\\Result", the same
    /// text as this value, and only that directory can be redirected to the USB path, so the two
    /// must stay equal.
    /// </summary>
    public const string ResultDir = "\\Result";
    public const string PrintScreenDir = "\\Images";
    public const string LastSetupDir = "\\Stp";
    public const string CablesDir = "\\Cables\\";
    public const string PdfDir = "\\Pdf";
    public const string HtmlDir = "\\Html";
    public const string CsvDir = "\\Csv";
    public const string SpgmDir = "\\Spectrogram";
    public const string HelpDir = "\\help\\";
    public const string HelpGDir = "\\helpg\\";
    public const string CalDir = "\\FlashDisk\\CalData\\";
    /// <summary>
    /// These extensions include their leading dot and are appended directly to a base file name.
    /// </summary>
    public const string SaveSetup = ".stp";
    public const string SaveRes = ".res";
    public const string SaveIni = ".ini";
    public const string SavePdf = ".pdf";
    public const string SaveHtml = ".html";
    public const string SaveCsv = ".csv";
    public const string SaveUcables = ".ucab";
    /// <summary>
    /// Unlike the extensions above, these cable names have the dot inside, so each is a complete
    /// name or name ending rather than a bare extension.
    /// </summary>
    public const string SaveMcables = "multi.cab";
    public const string SaveLcables = "loaded.cab";
    public const string SaveActCables = "act.cab";
    public const string SaveMeasCable = "meas.cab";
    /// <summary>
    /// Spells out CalDir followed by "Ident.txt" in full instead of building it from CalDir.
    /// </summary>
    public const string Identfile = "\\FlashDisk\\CalData\\Ident.txt";
    /// <summary>
    /// Bare file names with no directory part; the caller supplies the folder.
    /// </summary>
    public const string TestLeadCal = "leadcal.dat";
    public const string BCal = "bcal.dat";
    /// <summary>
    /// Each Id must equal the Id of its slf_struct entry, because the lookups compare numbers.
    /// ID_TINEXT, ID_CAL, ID_REM_VOLT, ID_TESTPOTMETER, ID_TESTPASSIVE, ID_TESTACTIVE and ID_LIGHT
    /// have no entry, so the name lookups return "" for them and openform does nothing.
    /// </summary>
    public const int ID_DATATRANSFER = 1;
    public const int ID_GENERALSETTINGS = 2;
    public const int ID_STORE = 3;
    public const int ID_LIST = 4;
    public const int ID_CABLEPARAMETER = 6;
    public const int ID_SYSPAR = 7;
    public const int ID_SERVER = 8;
    public const int ID_WIFIFTPSETTINGS = 9;
    public const int ID_SETUPDOC = 10;
    public const int ID_STATUS = 11;
    public const int ID_DATETIME = 12;
    public const int ID_INFOS = 14;
    public const int ID_AUTOQUICKTEST = 100;
    public const int ID_ISOLATION_RISO = 101;
    public const int ID_CAPAC_AB = 102;
    public const int ID_CURRENT_AB = 103;
    public const int ID_VOLTAGEMEAS = 104;
    public const int ID_RLOOPRESISTANCE = 105;
    public const int ID_TEMPERATURE = 106;
    public const int ID_AUTOQUALITYTEST = 107;
    public const int ID_TRANSMITTER = 108;
    public const int ID_WBRECEIVER = 109;
    public const int ID_SINGLE_E_LOSS = 110;
    /// <summary>
    /// openform checks this Id to reset AutoTestData.lsl before it creates the form.
    /// </summary>
    public const int ID_AUTOMATICTEST = 111;
    public const int ID_SEL_RECEIVER = 112;
    public const int ID_NEXT = 113;
    public const int ID_BALANCE_LCL = 114;
    public const int ID_RETURNLOSS = 115;
    public const int ID_IMPEDANCE = 116;
    public const int ID_CONDITIONMEAS = 117;
    public const int ID_RESIST2WIRE = 118;
    public const int ID_RESIST2WGND = 119;
    public const int ID_WIDEBANDNOISE = 120;
    public const int ID_IMPNOISE = 121;
    public const int ID_ECHOTEST = 122;
    public const int ID_UPSTREAMTXPSD = 123;
    public const int ID_DOWNSTREAMTXPSD = 124;
    public const int ID_ISOLATION_PASSIV = 125;
    public const int ID_LOOPRESISTANCE = 126;
    public const int ID_ISOLATION_ACTIV = 127;
    public const int ID_CAPAC2W = 128;
    public const int ID_CAPAC2WG = 129;
    public const int ID_CAPBAL = 130;
    public const int ID_MURRAY_ACTIV = 131;
    public const int ID_MURRAY_PASSIV = 132;
    public const int ID_3P_ACTIV = 133;
    public const int ID_3P_PASSIV = 134;
    public const int ID_RDIF_ACTIV = 135;
    public const int ID_RDIF_PASSIV = 136;
    public const int ID_PHONESIMULATOR = 137;
    public const int ID_WIFI_TEST = 138;
    public const int ID_BLUETOOTH_TEST = 139;
    public const int ID_ETHERNET_TEST = 140;
    public const int ID_TINEXT = 141;
    public const int ID_TIEXIST = 142;
    public const int ID_TINEW = 143;
    public const int ID_TIQUALITY = 144;
    public const int ID_GROUPDELAY = 145;
    public const int ID_CAPBAL_PASSIV = 146;
    public const int ID_DC_KUPFMULLER_ACTIV = 147;
    public const int ID_DC_KUPFMULLER_PASSIV = 148;
    public const int ID_AC_KUPFMULLER_PASSIV = 149;
    public const int ID_GRAAF_MASTER = 150;
    public const int ID_GRAAF_SLAVE = 151;
    public const int ID_DC_REPKUPF_ACTIV = 152;
    public const int ID_AC_REPKUPF_ACTIV = 153;
    public const int ID_AC_INTERRUPT_ACTIV = 154;
    public const int ID_NOISEwTONE = 155;
    public const int ID_SPECTRUM = 156;
    public const int ID_SPECTROGRAM = 157;
    /// <summary>
    /// openform constructs the form for this Id but never calls ShowDialog on it.
    /// </summary>
    public const int ID_TDR = 158;
    public const int ID_JITTER = 159;
    public const int ID_INTERRUPTION = 160;
    public const int ID_EVENTC = 161;
    public const int ID_DISPLAY_TEST = 162;
    public const int ID_CAL = 163;
    public const int ID_ADSLPAREDIT = 164;
    public const int ID_VDSLPAREDIT = 165;
    public const int ID_SHDSLPAREDIT = 166;
    public const int ID_VFPAREDIT = 167;
    public const int ID_SIPAREDIT = 168;
    public const int ID_HDSLPAREDIT = 169;
    public const int ID_REM_VOLT = 300;
    public const int ID_TESTPOTMETER = 997;
    public const int ID_TESTPASSIVE = 998;
    public const int ID_TESTACTIVE = 999;
    public const int ID_TESTLEADS = 1000;
    public const int ID_LIGHT = 2000;
    /// <summary>
    /// Each entry has an Id, a short name, localized long-name texts, a form class name in the
    /// DorroDor namespace, and a help page name. The lookups scan in order and return the first
    /// match, so an Id or short name should appear only once. Several entries share a form or help
    /// page. A null FormName means openform shows no screen for that entry. Entry 10 has no
    /// long-name texts. Built at each use: txt.ReadStrings replaces the text arrays after FFiles
    /// is first used.
    /// </summary>
    public static FFiles.SLF_STRUCT[] slf_struct => new FFiles.SLF_STRUCT[]
    {
      new FFiles.SLF_STRUCT(100, "aquic", txt.AUTOQUICKTESTSTR, "AutoQuick", "quick_hlp"),
      new FFiles.SLF_STRUCT(101, "r_iso", txt.INSULATIONRESSTR, (string) null, "f_iso_hlp"),
      new FFiles.SLF_STRUCT(102, "capac", txt.CAPAC_ABSTR, (string) null, "f_capac_hlp"),
      new FFiles.SLF_STRUCT(103, "currm", txt.CURRENT_ABSTR, (string) null, "f_curr_hlp"),
      new FFiles.SLF_STRUCT(104, "voltm", txt.VOLTAGEMEASSTR, (string) null, "a_volt_hlp"),
      new FFiles.SLF_STRUCT(105, "rloop", txt.LOOPRESISTANCESTR, (string) null, "f_r_loop_hlp"),
      new FFiles.SLF_STRUCT(106, "temp_", txt.TEMPERATURESTR, (string) null, "f_temper_hlp"),
      new FFiles.SLF_STRUCT(1, "dtran", txt.DATATRANSFERSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(107, "aqual", txt.AUTOQUALITYTESTSTR, "AutoQuality", "qual_hlp"),
      new FFiles.SLF_STRUCT(2, "gsett", txt.GENERALSETTINGSSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(108, "trans", txt.TRANSMITTERSTR, (string) null, "tx_hlp"),
      new FFiles.SLF_STRUCT(3, "store", txt.STORESTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(109, "wbrec", txt.WBRECEIVERSTR, "WbRec", "rx_hlp"),
      new FFiles.SLF_STRUCT(110, "selos", txt.SINGLE_E_LOSSSTR, "SELoss", "send_loss_hlp"),
      new FFiles.SLF_STRUCT(111, "autot", txt.AUTOMATICTESTSTR, "AutomaticTest", ""),
      new FFiles.SLF_STRUCT(112, "s_rec", txt.SEL_RECEIVERSTR, "Rec", "rx_hlp"),
      new FFiles.SLF_STRUCT(113, "next_", txt.NEXTSTR, "NBR", "next_hlp"),
      new FFiles.SLF_STRUCT(114, "b_lcl", txt.BALANCE_LCLSTR, "NBR", "lcl_hlp"),
      new FFiles.SLF_STRUCT(115, "rloss", txt.RETURNLOSSSTR, "NBR", "z_rl_hlp"),
      new FFiles.SLF_STRUCT(116, "imped", txt.IMPEDANCESTR, "Impedance", "z_rl_hlp"),
      new FFiles.SLF_STRUCT(117, "parco", txt.CONDITIONMEASSTR, "PairCondi", "surv_hlp"),
      new FFiles.SLF_STRUCT(120, "wbnoi", txt.WIDEBANDNOISESTR, "WNoise", "wb_noise_hlp"),
      new FFiles.SLF_STRUCT(121, "imp_n", txt.IMPNOISESTR, "INoise", "imp_noise_hlp"),
      new FFiles.SLF_STRUCT(122, "echot", txt.ECHOTESTSTR, "Echo", "echo_hlp"),
      new FFiles.SLF_STRUCT(6, "cable", txt.CABLEPARAMETERSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(7, "syspa", txt.SYSPARSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(123, "upstr", txt.UPSTREAMTXPSDSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(124, "downs", txt.DOWNSTREAMTXPSDSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(4, "alist", txt.LISTSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(127, "abiso", txt.INSULATIONRESSTR, "BRIMeas", "a_iso_hlp"),
      new FFiles.SLF_STRUCT(118, "abres", txt.RESIST2WIRESTR, "BRMeas", "a_r_2w_hlp"),
      new FFiles.SLF_STRUCT(126, "p_abr", txt.LOOPRESISTANCESTR, "BRMeas", "p_r_loop_hlp"),
      new FFiles.SLF_STRUCT(119, "abreg", txt.RESIST2WGNDSTR, "BRMeas", "a_r_2wg_hlp"),
      new FFiles.SLF_STRUCT(125, "p_iso", txt.INSULATIONRESSTR, "BRIMeas", "p_iso_hlp"),
      new FFiles.SLF_STRUCT(128, "c2wir", txt.C2WIRESTR, "BCMeas", "a_c_2w_hlp"),
      new FFiles.SLF_STRUCT(129, "c_2wg", txt.C2WIREGNDSTR, "BCMeas", "a_c_2wg_hlp"),
      new FFiles.SLF_STRUCT(130, "c_bal", txt.CAPACBALANCESTR, "BCMeas", "a_c_bal_hlp"),
      new FFiles.SLF_STRUCT(131, "mur_a", txt.FAULTMURRAYSTR, "A_MurrayMeas", "a_murr_hlp"),
      new FFiles.SLF_STRUCT(132, "mur_p", txt.FAULTMURRAYSTR, "P_MurrayMeas", "p_murr_hlp"),
      new FFiles.SLF_STRUCT(133, "3p__a", txt.FAULT3POINTRSTR, "A_TripointMeas", "a_tripol_hlp"),
      new FFiles.SLF_STRUCT(134, "3p__p", txt.FAULT3POINTRSTR, "P_TripointMeas", "p_tripol_hlp"),
      new FFiles.SLF_STRUCT(135, "rd__a", txt.RESDIFFERENCESTR, "BRMeas", "a_r_diff_hlp"),
      new FFiles.SLF_STRUCT(136, "rd__p", txt.RESDIFFERENCESTR, "P_ResDifMeas", "p_r_diff_hlp"),
      new FFiles.SLF_STRUCT(147, "dkupa", txt.KUPFMULLERSTR, "ADCKupfMeas", "a_kupf_hlp"),
      new FFiles.SLF_STRUCT(148, "dkupp", txt.KUPFMULLERSTR, "PDCKupfMeas", "p_dc_kupf_hlp"),
      new FFiles.SLF_STRUCT(149, "akupp", txt.AC_KUPFMULLERSTR, "PACKupfMeas", "p_ac_kupf_hlp"),
      new FFiles.SLF_STRUCT(152, "drkup", txt.DC_REPKUPFMSTR, "DC_RepKupf", "dc_repkup_hlp"),
      new FFiles.SLF_STRUCT(153, "arkup", txt.AC_REPKUPFMSTR, "AC_RepKupf", "ac_repkup_hlp"),
      new FFiles.SLF_STRUCT(154, "a_int", txt.A_INTERRUPT_STR, "A_InterruptMeas", "a_interrupt_hlp"),
      new FFiles.SLF_STRUCT(150, "grafm", txt.GRAAFMETHODSTR, "P_GraafMaster", "graaf_hlp"),
      new FFiles.SLF_STRUCT(151, "grafs", txt.GRAAFSLAVESTR, "P_GraafSlave", "graaf_hlp"),
      new FFiles.SLF_STRUCT(146, "cbalp", txt.CAPACBALANCESTR, "P_CapbalMeas", "p_c_bal_hlp"),
      new FFiles.SLF_STRUCT(1000, "testl", txt.CALIBRATIONOFTESTLEADSSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(137, "phone", txt.TELEFONSIMULATORSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(8, "wifis", txt.WIFISERVERSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(138, "wifit", txt.WIFITESTSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(139, "bt__t", txt.BTTESTSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(140, "ether", txt.ETHERNETTESTSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(162, "displ", txt.DISPTESTSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(142, "tiexi", txt.TESTEXISTNETWORKSTR, "TIResultView", "tiEXIST"),
      new FFiles.SLF_STRUCT(143, "tinew", txt.TESTNEWINSTALLSTR, "TIResultView", "tiNEW"),
      new FFiles.SLF_STRUCT(144, "tiqua", txt.QUALITYTESTSTR, "TIResultView", "tiQUALITY"),
      new FFiles.SLF_STRUCT(9, "wiftp", txt.WIFIFTPSETTINGSSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(10, "docst", (string[]) null, (string) null, (string) null),
      new FFiles.SLF_STRUCT(11, "statu", txt.STATUSSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(12, "datim", txt.DATETIMESTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(145, "g_del", txt.GROUPDELAYSSTR, "GroupDelay", "gdel_hlp"),
      new FFiles.SLF_STRUCT(155, "nowto", txt.NOISEWITHTONESTR, "NwT", "noise_tone_hlp"),
      new FFiles.SLF_STRUCT(156, "spekt", txt.SPECTRUMANALYSERSTR, "Spekt", "spectrum_hlp"),
      new FFiles.SLF_STRUCT(157, "spgm_", txt.SPECTROGRAMSTR, "spgm", (string) null),
      new FFiles.SLF_STRUCT(158, "tdr_m", txt.TDRSTR, "TdrMenu", (string) null),
      new FFiles.SLF_STRUCT(159, "jittr", txt.JITTERSTR, "JFErr", "jitter_hlp"),
      new FFiles.SLF_STRUCT(160, "inter", txt.INTERRUPTIONSTR, "Interruption", "interr_hlp"),
      new FFiles.SLF_STRUCT(161, "event", txt.EVENT_COUNTERSTR, "EventC", "event_hlp"),
      new FFiles.SLF_STRUCT(14, "infos", txt.DEVICEINFOSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(164, "apare", txt.ADSLPAREDITSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(165, "vpare", txt.VDSLPAREDITSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(166, "shpar", txt.SHDSLPAREDITSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(167, "vfpar", txt.VOICEFREQPAREDITSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(168, "sipar", txt.SYSINDPAREDITSTR, (string) null, (string) null),
      new FFiles.SLF_STRUCT(169, "hpare", txt.HDSLPAREDITSTR, (string) null, (string) null)
    };

    /// <summary>
    /// One row of the slf_struct table. Because slf_struct builds a new array on every access,
    /// assigning to a field of one of its elements changes nothing that later lookups see.
    /// </summary>
    public struct SLF_STRUCT
    {
      public int Id;
      public string ShortName;
      /// <summary>
      /// All three GetLongName overloads pass this array unchanged to txt.GetText and return that
      /// call's result.
      /// </summary>
      public string[] LongName;
      /// <summary>
      /// This is a class name without its namespace. openform prefixes "DorroDor." and looks the
      /// type up by reflection, so the name must match an existing Form subclass exactly, including
      /// case.
      /// </summary>
      public string FormName;
      /// <summary>
      /// May be null (Id 1) or empty (Id 111); GetHelpName returns it as is.
      /// </summary>
      public string HelpName;

      public SLF_STRUCT(int inId, string inShortName, string[] inLongName, string inFormName, string inHelpName)
      {
        this.Id = inId;
        this.ShortName = inShortName;
        this.LongName = inLongName;
        this.FormName = inFormName;
        this.HelpName = inHelpName;
      }
    }


    /// <summary>
    /// Returns the help page of the entry whose Id equals var.measid, and "" when none matches,
    /// such as var.measid -1 after a failed GetId. For example, var.measid 113 gives "next_hlp".
    /// </summary>
    public static string GetHelpName()
    {
      for (int index = 0; index < FFiles.slf_struct.Length; ++index)
      {
        if (FFiles.slf_struct[index].Id == var.measid)
          return FFiles.slf_struct[index].HelpName;
      }
      return "";
    }

    /// <summary>
    /// Stores the result in var.measid instead of returning it: the Id of the first entry whose
    /// short name equals shortname, compared ordinally and case-sensitively. For example, "rloop"
    /// gives 105, while "RLOOP" leaves -1.
    /// </summary>
    public static void GetId(string shortname)
    {
      // Reset first so that an unknown name never leaves the previous screen's Id in place.
      var.measid = -1;
      for (int index = 0; index < FFiles.slf_struct.Length; ++index)
      {
        // A null shortname matches nothing, since every entry's ShortName is non-null and
        // Equals(null) is false.
        if (FFiles.slf_struct[index].ShortName.Equals(shortname))
        {
          var.measid = FFiles.slf_struct[index].Id;
          break;
        }
      }
    }

    /// <summary>
    /// The reverse of GetId for a given Id; returns "" when no entry has it, e.g. 163.
    /// </summary>
    public static string GetShortName(int id)
    {
      for (int index = 0; index < FFiles.slf_struct.Length; ++index)
      {
        if (FFiles.slf_struct[index].Id == id)
          return FFiles.slf_struct[index].ShortName;
      }
      return "";
    }

    /// <summary>
    /// Same as GetShortName(int), with var.measid as the Id.
    /// </summary>
    public static string GetShortName()
    {
      for (int index = 0; index < FFiles.slf_struct.Length; ++index)
      {
        if (FFiles.slf_struct[index].Id == var.measid)
          return FFiles.slf_struct[index].ShortName;
      }
      return "";
    }

    /// <summary>
    /// Returns "" without calling txt.GetText when no entry has the given Id.
    /// </summary>
    public static string GetLongName(int id)
    {
      for (int index = 0; index < FFiles.slf_struct.Length; ++index)
      {
        if (FFiles.slf_struct[index].Id == id)
          return txt.GetText(FFiles.slf_struct[index].LongName);
      }
      return "";
    }

    /// <summary>
    /// Several Ids share one text array; 101, 125 and 127 all use txt.INSULATIONRESSTR, so equal
    /// results do not mean equal Ids.
    /// </summary>
    public static string GetLongName()
    {
      for (int index = 0; index < FFiles.slf_struct.Length; ++index)
      {
        if (FFiles.slf_struct[index].Id == var.measid)
          return txt.GetText(FFiles.slf_struct[index].LongName);
      }
      return "";
    }

    /// <summary>
    /// Matches with ==, which for strings behaves like the Equals call in GetId, so both pick the
    /// same entry for a given name.
    /// </summary>
    public static string GetLongName(string shortname)
    {
      for (int index = 0; index < FFiles.slf_struct.Length; ++index)
      {
        if (FFiles.slf_struct[index].ShortName == shortname)
          return txt.GetText(FFiles.slf_struct[index].LongName);
      }
      return "";
    }

    /// <summary>
    /// Creates the form named in the entry for id by reflection. With a null FormName the
    /// type name is just "DorroDor.", which resolves to null, so nothing opens.
    /// </summary>
    public static void openform(int id)
    {
      // An Id that is not in the table runs through the whole loop, and nothing happens.
      for (int index = 0; index < FFiles.slf_struct.Length; ++index)
      {
        if (FFiles.slf_struct[index].Id == id)
        {
          // This reset runs before the form type is resolved, so it takes effect even if no form
          // can be created.
          if (id == ID_AUTOMATICTEST)
            AutoTestData.lsl = 0;
          // Type.GetType with a namespace-qualified name searches the calling assembly and the
          // core library, so the form class must be in this assembly's DorroDor namespace.
          Type type = Type.GetType("DorroDor." + FFiles.slf_struct[index].FormName);
          // The matching entry has already been found, so leaving the loop skips no other
          // candidate.
          if (type == (Type) null)
            break;
          // Activator.CreateInstance needs a public parameterless constructor, and the cast needs
          // the class to derive from Form.
          Form instance = (Form) Activator.CreateInstance(type);
          if (instance != null)
          {
            // For ID_TDR the form is constructed but not shown here, so only its constructor runs.
            if (FFiles.slf_struct[index].Id != ID_TDR)
            {
              // When var.dir_type is 2 no form is shown either; otherwise ShowDialog blocks the
              // caller until the user closes the form.
              if (var.dir_type != 2)
                instance.ShowDialog();
            }
          }
          break;
        }
      }
    }

    /// <summary>
    /// Maps var.ImageType to a dotted suffix: Bmp gives ".bmp", Png gives ".png", and any other
    /// value gives "".
    /// </summary>
    public static string GetImageExtension()
    {
      string imageExtension = "";
      switch (var.ImageType)
      {
        case @var.PSImageType.Bmp:
          imageExtension = ".bmp";
          break;
        case @var.PSImageType.Png:
          imageExtension = ".png";
          break;
      }
      return imageExtension;
    }
  }
}
