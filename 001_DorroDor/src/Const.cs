/*
 * Gathers the fixed numbers, strings, colours and pens that the rest of the program shares, so it
 * holds no logic of its own. Screen geometry is derived from an 800 by 480 display. Six function
 * buttons sit in one row along the bottom, and a header strip runs across the top. The class also
 * holds length limits, font settings, mode codes, date formats and integer ids for measurement
 * kinds. A few members are plain mutable statics, so any code can change them for the whole
 * process. TelephoneSimRes wraps a value-type result record of four Int16 fields and seven floats.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;

namespace DorroDor
{
    /// <summary>
    /// Constans and prompts
    /// 
    /// </summary>
    public static class Const
    {
        

        /// <summary>
        /// 0x8000 is the Windows WM_APP base, and values from there up to 0xBFFF are free for
        /// private window messages. Any custom message built from it must stay inside that range.
        /// </summary>
        public const int WM_APPMSG = 0x8000;

        //-----------------------------------------------------FORM
        public const int DISPxx = 800;
        /// <summary>
        /// Every other layout figure here is derived from DISPxx and DISPyy. Changing them moves
        /// the function-button row and the header width with them.
        /// </summary>
        public const int DISPyy = 480;

        //---Function buttons--------------------------
        public const int FB1x = 2;
        /// <summary>
        /// FB1y works out to 480 - 40 = 440. With a height of 39, the button row covers y 440 to
        /// 478 and leaves the last pixel row free.
        /// </summary>
        public const int FB1y = DISPyy - 40;
        public const int FB1xx = 131;
        public const int FB1yy = 39;

        /// <summary>
        /// Each button is 131 wide and the next one starts 133 further on, which leaves a 2 pixel
        /// gap. The left edges come out as 2, 135, 268, 401, 534 and 667, and the sixth button ends
        /// at 798, inside the 800 pixel width.
        /// </summary>
        public const int FB2x = FB1x + 133;
        public const int FB2y = FB1y;
        public const int FB2xx = 131;
        public const int FB2yy = 39;

        public const int FB3x = FB2x + 133;
        public const int FB3y = FB1y;
        public const int FB3xx = 131;
        public const int FB3yy = 39;

        public const int FB4x = FB3x + 133;
        public const int FB4y = FB1y;
        public const int FB4xx = 131;
        public const int FB4yy = 39;

        public const int FB5x = FB4x + 133;
        public const int FB5y = FB1y;
        public const int FB5xx = 131;
        public const int FB5yy = 39;

        public const int FB6x = FB5x + 133;
        public const int FB6y = FB1y;
        public const int FB6xx = 131;
        public const int FB6yy = 39;

        public const int HEADLINEx = 0;
        public const int HEADLINEy = 0;
        /// <summary>
        /// The headline spans the full display width and is 36 high, so its strip ends just above y
        /// 36.
        /// </summary>
        public const int HEADLINExx = DISPxx;
        public const int HEADLINEyy = 36;

        /// <summary>
        /// The header menu starts at x 170 and is 460 wide, so it ends at 630. The time label runs
        /// from x 4 to 164 and ends before the menu begins.
        /// </summary>
        public const int HEADMENUx = HEADLINEx + 170;
        public const int HEADMENUy = 1;
        public const int HEADMENUxx = 460;
        public const int HEADMENUyy = 35;

        public const int TIMELABELx = HEADLINEx + 4;
        public const int TIMELABELy = 8;
        public const int TIMELABELxx = 160;
        public const int TIMELABELyy = 30;

        public const int CLOCKPERIOD = 100;

        /// <summary>
        /// The battery label runs from x 540 to 790. The battery bitmap's x of 740 falls inside
        /// that span.
        /// </summary>
        public const int BATSTATLABELx = HEADLINEx + 540;
        public const int BATSTATLABELy = 8;
        public const int BATSTATLABELxx = 250;
        public const int BATSTATLABELyy = 30;

        public const int BATBMPx = HEADLINEx + 740;
        public const int BATBMPy = 8;

        
        /// <summary>
        /// These limits are byte constants, so no value here may exceed 255. URLLEN, at 200, is the
        /// largest.
        /// </summary>
        public const byte CENTRALELEN = 15;
        public const byte ELEMENTLEN = 15;
        public const byte NOTELEN = 127;
        public const byte USERNAMELEN = 16;
        public const byte PASSWORDLEN = 16;
        public const byte FILENAMELEN = 20; //lehet kevesebb
        public const byte URLLEN = 200;
        //Wifi
        public const byte SSIDLEN = 16;
        public const byte WEPPASSWORDLEN = 13;
        public const byte SHAREDKEYLEN = 63;
        public const byte PSKPASSWORDLEN = 63;
        //IPv4
        public const byte PORTLEN = 4;
        
        /// <summary>
        /// Measurement result length
        /// </summary>
        public const int RESULTLEN = 4*1024 + 1;
        /// <summary>
        /// IdWrLEN further down holds the same value as a separate constant. Changing one of them
        /// does not change the other.
        /// </summary>
        public const int IDWRLEN = 64;
        public const int COMMENTLEN = 1024;

        /// <summary>
        /// 128 * 1024 evaluates to 131072.
        /// </summary>
        public const int COMRECBUFLEN = 128*1024;

//-----------------------------------------------------FONT
        public const float FORMFONTSIZE = 14.0f;
        public const float HEADFONTSIZE = 20.0f;
        public const float HEADFONTSIZE2 = 14.0f;   // 18 rosszabb mint 20+ItemSize(1)
        public const float FBUTTONFONTSIZE = 14.0f;
        public const float BUTTONFONTSIZE = 14.0f;
        public const float MENUFONTSIZE = 14.0f;
        public const float FONTSIZE10 = 10.0f;
        public const float FONTSIZE12 = 12.0f;
        public const float FONTSIZE14 = 14.0f;
        public const float FONTSIZE16 = 16.0f;
        public const float FONTSIZE18 = 18.0f;
        public const float FONTSIZE20 = 20.0f;
        public const float FONTSIZE22 = 22.0f;
        public const float PANEL1FONTSIZE = 12.0f;
        public const float PANEL2FONTSIZE = 10.0f;
        public const float VARNAMEFONTSIZE = 12.0f;
        public const float VARVALUEFONTSIZE = 14.0f;
        public const float DEBUGFONTSIZE = 8.0f;
        public const float LISTVIEWFONTSIZE = 10.0f;
        public const float GRAPHFONTSIZE = 6.0f;
        public const float RADIOFONTSIZE = 12.0f;
        public const float CHECKFONTSIZE = 12.0f;

        public const string FONTNAME = "Tahoma";
        public const FontStyle FORMFONTSTYLE = FontStyle.Regular;
        public const FontStyle FBUTTONFONTSTYLE = FontStyle.Regular;
        public const FontStyle BUTTONFONTSTYLE = FontStyle.Regular;
        public const FontStyle MAINMENUFONTSTYLE = FontStyle.Regular;
        public const FontStyle HEADFONTSTYLE = FontStyle.Regular;

        /// <summary>
        /// Courier New is monospaced, so text padded to a fixed character count lines up in
        /// columns.
        /// </summary>
        public const string LISTVIEWFONTNAME = "Courier New";

//-----------------------------------------------------TEXT
        
        public const int TEXTL = 0;
        /// <summary>
        /// TEXTL, TEXTC and TEXTR use a different order from LEFT_ALIGNMENT, RIGHT_ALIGNMENT and
        /// CENTER_ALIGNMENT. Here 1 means centre, but in that set 1 means right, so the two sets
        /// cannot be swapped for each other.
        /// </summary>
        public const int TEXTC = 1;
        public const int TEXTR = 2;

//-----------------------------------------------------DISPMODE
        public const int RESULT = 0;
        /// <summary>
        /// The display mode codes run from 0 (RESULT) to 5 (USBRESULT) with no gaps.
        /// </summary>
        public const int SETUP = 1;
        public const int DOC = 2;
        public const int PRINTSCREEN = 3;
        public const int REMOTE = 4;
        public const int USBRESULT = 5;
 
        public const int DIR_FILES_PER_PAGE = 10;
 
        public const int LEFT_ALIGNMENT = 0;
        public const int RIGHT_ALIGNMENT = 1;
        public const int CENTER_ALIGNMENT = 2;

//-----------------------------------------------------PICTURE
        
        public const string DOC_PIC_START = "<<<";
        /// <summary>
        /// DOC_NEWPAGE begins with DOC_PIC_START. A prefix test for DOC_PIC_START therefore also
        /// matches a new-page line unless DOC_NEWPAGE is tested first.
        /// </summary>
        public const string DOC_NEWPAGE = "<<<NEW PAGE";




//-----------------------------------------------------TIME
        public const string DTFORMAT = "MM/dd/yyyy-HH:mm:ss";
        /// <summary>
        /// In .NET custom formats, MM is the month, HH is the 24-hour clock and yy is a two-digit
        /// year. The '/' and ':' are replaced by the current culture's separators, so the output
        /// can vary with the culture.
        /// </summary>
        public const string DTFORMAT1 = "MM/dd/yy-HH:mm";
        /// <summary>
        /// This format gives twelve digits with no separators. Unlike DTFORMAT, its output contains
        /// no '/' or ':' characters, which are not allowed in Windows file names.
        /// </summary>
        public const string DTFORMATFILENAME = "MMddyyHHmmss";
//-----------------------------------------------------USB
        public const string PENDRIVE = "USB HD";

//-----------------------------------------------------GRAPH
        //graph
        public const string minarrow = "|˂ ";
        public const string mmaxarrow = " m ˃|";
        /// <summary>
        /// Graph width
        /// </summary>
        public const int GRWITH = 642;
        /// <summary>
        /// Graph height
        /// </summary>
        public const int GRHEIGHT = 262;
        /// <summary>
        /// Tdr max result legth
        /// </summary>
        public const int TDRSIZE = 1596;


//-----------------------------------------------------COLORS
        public static readonly Color BLACKCOLOR             = Color.Black;
        /// <summary>
        /// This colour differs from Color.Black by one step per channel. An equality test against
        /// BLACKCOLOR is therefore false, even though the two look the same.
        /// </summary>
        public static readonly Color INVERZFORECOLOR        = Color.FromArgb(1, 1, 1);
        public static readonly Color BLACKLINECOLOR         = Color.Black;
        public static readonly Color BLACKTXTCOLOR          = Color.Black;
        public static readonly Color BLACKLABELCOLOR        = Color.Black;
        public static readonly Color KISZEL_COLORBLACK      = Color.Black;

        public static readonly Color BUTTONTXT_COLOR        = Color.FromArgb(10, 10, 10);

        /// <summary>
        /// ALWAYSWHITE, SCALEWHITE and FORMCOLOR are three distinct near-white values, and each
        /// compares unequal to the others.
        /// </summary>
        public static readonly Color ALWAYSWHITE            = Color.FromArgb(255, 254, 255);  // white has blue dots
        public static readonly Color SCALEWHITE             = Color.FromArgb(254, 255, 255);
        /// <summary>
        /// FORMCOLOR is built from ARGB values. System.Drawing's Color equality also compares
        /// known-colour state, so FORMCOLOR == WHITECOLOR is false even though their ToArgb values
        /// match.
        /// </summary>
        public static readonly Color FORMCOLOR              = Color.FromArgb(255, 255, 255);
        public static readonly Color MENULABELCOLOR         = Color.FromArgb(255, 255, 255);
        public static readonly Color WHITECOLOR             = Color.White;
        public static readonly Color WHITELINECOLOR         = Color.White;
        public static readonly Color WHITETEXTBOXCOLOR      = Color.White;
        public static readonly Color PICTURETEXTCOLOR       = Color.White;
        public static readonly Color WHITETXTCOLOR          = Color.White;
        public static readonly Color WHITELABELCOLOR        = Color.White;
        /// <summary>
        /// Static initialisers run in textual order. GRAPHBGCOLOR only reads a set ALWAYSWHITE
        /// because it is declared below it; moved above, it would get the empty default Color.
        /// BGLINECOLOR depends on BLUECOLOR in the same way.
        /// </summary>
        public static readonly Color GRAPHBGCOLOR           = ALWAYSWHITE;
        public static readonly Color KISZEL_COLORWHITE      = Color.White;
        public static readonly Color BUTTONCOLOR            = Color.FromArgb(208, 208, 208);
        public static readonly Color FBUTTONCOLOR           = Color.FromArgb(208, 208, 208);
        public static readonly Color EDITCOLOR              = Color.FromArgb(224, 224, 224);
        public static readonly Color DARKGRAYCOLOR          = Color.DarkGray;
        public static readonly Color GRAYLINECOLOR          = Color.Gray; // alakzat magazo szoveg graph kozos szinek
        public static readonly Color LGRAYLINECOLOR         = Color.LightGray;
        public static readonly Color X2LINECOLOR            = Color.FromArgb(210, 210, 210);
        public static readonly Color KISZEL_COLORGRAY       = Color.Gray;
        /// <summary>
        /// BGCOLOR and SELECTEDITCOLOR hold the same value. HEADFONTCOLOR differs from them by one
        /// in the blue channel, so equality tests can tell it apart.
        /// </summary>
        public static readonly Color BGCOLOR                = Color.FromArgb(11, 25, 255);
        public static readonly Color HEADFONTCOLOR          = Color.FromArgb(11, 25, 254);
        public static readonly Color SELECTEDITCOLOR        = Color.FromArgb(11, 25, 255);
        public static readonly Color PANEL1COLOR            = Color.SkyBlue;// aktualis pozonak megfelelo szin: 3panelre valo jelklasz
        public static readonly Color DARKBLUECOLOR          = Color.DarkBlue;
        public static readonly Color BLUECOLOR              = Color.Blue;
        public static readonly Color BLUELINECOLOR          = Color.Blue;
        public static readonly Color BGLINECOLOR            = BLUECOLOR;
        public static readonly Color LGREENLINECOLOR        = Color.LightGreen;
        public static readonly Color LGREENBUTTONCOLOR      = Color.LightGreen;
        public static readonly Color HEADBGCOLOR            = Color.FromArgb(255, 255, 120);
        /// <summary>
        /// Despite the name, REDCOLOR and REDLABELCOLOR are LightSalmon. REDBUTTONCOLOR and
        /// REDLINECOLOR are pure Red, and REDTXTCOLOR is DeepPink.
        /// </summary>
        public static readonly Color REDCOLOR               = Color.LightSalmon;
        public static readonly Color REDLINECOLOR           = Color.Red;
        /// <summary>
        /// X1LINECOLOR and X1LABELCOLOR are both pure green (0, 255, 0).
        /// </summary>
        public static readonly Color X1LINECOLOR            = Color.FromArgb(0, 255, 0);
        public static readonly Color REDBUTTONCOLOR         = Color.Red;
        public static readonly Color YELLOWBUTTONCOLOR      = Color.Yellow;
        public static readonly Color REDTXTCOLOR            = Color.DeepPink;
        public static readonly Color LGREENTXTCOLOR         = Color.LightGreen;
        public static readonly Color LGREENLABELCOLOR       = Color.LightGreen;
        public static readonly Color REDLABELCOLOR          = Color.LightSalmon;
        public static readonly Color YELLOWLABELCOLOR       = Color.Yellow;
        public static readonly Color X1LABELCOLOR           = Color.FromArgb(0, 255, 0);  
        public static readonly Color X2LABELCOLOR           = Color.FromArgb(240, 240, 240);
        public static readonly Color KISZEL_COLORRED        = Color.LightSalmon;
        public static readonly Color KISZEL_COLORYELLOW     = Color.Yellow;

        public static readonly Color COLORPASS              = Color.LightGreen;
        public static readonly Color COLORFAIL              = Color.Red;

        public static readonly Color WARNINGFORECOLOR       = Color.Red;
        public static readonly Color WARNINGBACKCOLOR       = Color.LightYellow;


        /// <summary>
        /// Only the references are readonly; each Pen is one shared, mutable GDI+ object. Setting
        /// its Width or Color changes it for every drawer, and disposing it breaks all later
        /// drawing that uses it.
        /// </summary>
        public static readonly Pen REDPEN                   = new Pen(Color.Red);
        public static readonly Pen GREENPEN                 = new Pen(Color.LightGreen);
        public static readonly Pen BLACKPEN                 = new Pen(Color.Black);
        public static readonly Pen BLUEPEN                  = new Pen(Color.Blue);
        public static readonly Pen GRAYPEN                  = new Pen(Color.Gray);
        public static readonly Pen LGRAYPEN                 = new Pen(Color.LightGray);
        public static readonly Pen GRAPHTOLERPEN            = new Pen(Color.LightGray);
        public static readonly Pen GRAPHCURSORPEN           = new Pen(Color.Red);
        public static readonly Pen GRAPHRESULTPEN            = new Pen(Color.Blue);
        public static readonly Pen GRAPHRESULTPEN2           = new Pen(Color.Gray);
        public static readonly Pen GRAPHRASTERPEN            = new Pen(Color.Gray);


//-----------------------------------------------------PARAM
        public static bool DTmode = true;

        /// <summary>
        /// These are static readonly rather than const. They are read at run time and cannot appear
        /// as switch case labels or attribute arguments.
        /// </summary>
        public static readonly string TALRIVIO35STR = "TALRIVIO35";
        public static readonly string ELQ200STR = "ELQ200";
        
        public const int ZWWITH = 133;
        public const int ZWHEIGHT = 57;


        /// MIN/MAX, STEPVALUE, DEFAULTVALUE-
        ///          (non linear 100 is maximum)
        /// 100   83   73  |63  53  43*|33  23  13
        /// >|     BL    M      D    *D     BD     

        public static short MAXLIGHT = 83;
        /// <summary>
        /// From MINSET, ten steps of LIGHTSTEP reach MAXLIGHT: 13 + 10 * 7 = 83. MINLIGHT sits one
        /// below MINSET. These are writable statics, so a change made anywhere is seen everywhere.
        /// </summary>
        public static short MINSET = 13;
        public static short MINLIGHT = 12;
        public static short LIGHTSTEP = 7;
        /// <summary>
        /// Unlike the neighbouring light settings, this is const. Its value is copied into the code
        /// that uses it at compile time.
        /// </summary>
        public const int DefaultGaugeX100 = 60;
        
        //on low temperature reset occur on COM ready,
        //bad ack sometimes
        public const int OFF_ENABLE = 163;
        public const int SEND_OFF = 153;
        

        /// <summary>
        /// Measurement types, on device
        /// </summary>
        public const int TCPAM16 = 1;
        public const int TCPAM32 = 2;
        public const int TCPAM16W4 = 3;
        public const int TCPAM32W4 = 4;

        /// <summary>
        /// World record hazat tarto string hossz
        /// </summary>
        public const int IdWrLEN = 64;

        public const int VFeventmeastime = 900;
        /// <summary>
        /// The measurement-type ids run from 1 to 15, skip 16 to 19, and continue from 20 to 35.
        /// </summary>
        public const int V2POTS = 1;
        public const int V2ISDN = 2;
        public const int V1 = 3;
        public const int ADSL = 4;
        public const int ADSL2 = 5;
        public const int ADSL2PLUS = 6;
        public const int SHDSL = 7;
        public const int HDSL = 8;  
        public const int LOCALSys = 9;
        public const int ISDN = 10;
        public const int TestSeq = 11;// not to be changed, Mb uses
        public const int VoiceSys = 12;
        public const int ESELMeas = 13;
        public const int V2PLUS = 14;//V2PLUS
        public const int GFAST = 15;

        public const int V2PLUSDT = 20;
        public const int V2PLUSVDT = 21;
        public const int V2B17DT = 22;
        public const int V2B17VDT = 23;
        public const int V2B8DT = 24;
        public const int ADSL2PLUSISDNDT = 25;
        public const int ADSL2PLUSJDT = 26;
        public const int ADSLISDNDT = 27;
        public const int SYSINDA = 28; // indirect
        public const int SYSINDV = 29;
        public const int SYSINDVOI = 30;
        public const int SYSINDFX = 31;
        public const int SYSINDFAST = 32;
        public const int V2PLUSDTMENU = 33;
        public const int V2PLUSVDTMENU = 34;
        public const int V2PLUSSVDTMENU = 35;

        /// <summary>
        /// Single testing (load opt) // warning must fit to sqlite tevekenyseg column type
        /// </summary>
        public const int SingleV2POTS = 101;
        /// <summary>
        /// Most Single ids are the matching base id plus 100. For example, SingleV2PLUS is 14 + 100
        /// = 114 and SingleV2PLUSDT is 20 + 100 = 120. ISDN, TestSeq, VoiceSys, ESELMeas, GFAST and
        /// the SYSIND ids have no Single counterpart.
        /// </summary>
        public const int SingleV2ISDN = 102;
        public const int SingleV1 = 103;
        public const int SingleADSL = 104;
        public const int SingleADSL2 = 105;
        public const int SingleADSL2PLUS = 106;
        public const int SingleSHDSL = 107;
        public const int SingleHDSL = 108;
        public const int SingleLOCALSys = 109;
        public const int SingleV2PLUS = 114;//V2PLUS egy merest jelent mint delta meres vagy nagy kudos
        public const int SingleV2PLUSDT = 120;
        public const int SingleV2PLUSVDT = 121;
        public const int SingleV2B17DT = 122;
        public const int SingleV2B17VDT = 123;
        public const int SingleV2B8DT = 124;
        public const int SingleADSL2PLUSISDNDT = 125;
        public const int SingleADSL2PLUSJDT = 126;
        public const int SingleADSLISDNDT = 127;
        public const int SingleV2PLUSDTMENU = 133;
        public const int SingleV2PLUSVDTMENU = 134;
        public const int SingleV2PLUSSVDTMENU = 135;

        /// <summary>
        /// This group runs from 230 to 239 with no gaps, and it does not follow the base plus 100
        /// pattern.
        /// </summary>
        public const int SingleV2TI8 = 230;
        public const int SingleV2TI12 = 231;
        public const int SingleV2TI17 = 232;
        public const int SingleV2TI35 = 233;
        public const int SingleADSLTI =234;
        public const int SingleADSL2TI =235;
        public const int SingleADSL2PLUSTI = 236;
        public const int SingleSHDSL16TI = 237;
        public const int SingleSHDSL32TI = 238;
        public const int SingleHDSLTI = 239;

        /// <summary>
        /// BCMeas modes: the measids of 2-wire, 2-wire to ground and balance capacitance.
        /// </summary>
        public const int MAKE2POLE = 128;
        /// <summary>
        /// The values 128 to 130 lie in the Single range, where plus 100 would put SYSINDA to
        /// SYSINDFX. Ids from different groups overlap elsewhere too: SR_RECALL and SR_CARCALL
        /// equal SYSINDFX and SYSINDFAST. A bare number therefore does not identify its group.
        /// </summary>
        public const int SHORT = 129;
        public const int PHYSIC = 130;

        /// <summary>
        /// StoreMenu flags. Only NO_SPECIAL opens the recalled result itself; the others hand the
        /// chosen file back to the caller. ID_STOREIMAGE is the store menu's measid.
        /// </summary>
        public const int NO_SPECIAL = 0;
        public const int SR_STRRES = 1;
        public const int SR_SETUP = 2;
        public const int SR_RECALL = 31;
        public const int SR_CARCALL = 32;
        public const int ID_STOREIMAGE = 3;

        /// <summary>
        /// Each of these enums has a single named member. The enum default of 0 is not a named
        /// value, so default(MEASCMD) is not STOP.
        /// </summary>
        public enum MEASCMD { STOP = 1 }
        public enum TIMERESULTID { IMPULSE_NOISE = 121 }
        /// <summary>
        /// Level results answer with res 8, the level command's id.
        /// </summary>
        public enum LEVELRESPTYPE { IMPULSIVE_NOISE = 8 }

    }

    /// <summary>
    /// This class holds one result record as a value-type field. Code that writes through Res
    /// changes this object in place, but a copy of Res taken into a local is separate, and changes
    /// to that copy do not reach this object.
    /// </summary>
    class TelephoneSimRes
    {
        /// <summary>
        /// Res is a field rather than a property. Assignments such as Res.a1 = ... therefore modify
        /// the stored struct instead of a temporary copy.
        /// </summary>
        public bridgeresstruct Res = new bridgeresstruct();

        /// <summary>
        /// new bridgeresstruct() already leaves every field at zero. That includes size, res and
        /// sn, which this constructor does not assign, so after construction every field is zero.
        /// </summary>
        public TelephoneSimRes()
        {
            Res.a1 = 0;
            Res.a2 = 0;
            Res.a3 = 0;
            Res.b1 = 0;
            Res.b2 = 0;
            Res.b3 = 0;
            Res.c1 = 0;
            Res.status = 0;
        }
        /// <summary>
        /// Under C#'s default sequential struct layout, the four Int16 fields take 8 bytes and the
        /// seven floats start at offset 8. That gives 36 bytes with no padding.
        /// </summary>
        public struct bridgeresstruct
        {
            //'A' atjatszando IDrec-k
            public Int16 size; // = sizeof(TelephoneSimRes)
            public Int16 res;  // szam
            public Int16 sn;   // szam
            public Int16 status;

            public float a1;   // elsodleges impedancia
            public float a2;   // tartalek
            public float a3;

            public float b1;   // masodlagos impedancia
            public float b2;   // harmadlagos impedancia
            public float b3;

            public float c1;

        };
    }
}
