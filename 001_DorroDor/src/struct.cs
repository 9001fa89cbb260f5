using System.Runtime.InteropServices;
namespace DorroDor
{
        /// <summary>
        /// Line record built from positional constructor arguments, so the argument order must
        /// match the parameter list exactly. It holds two sets of A/B/C coefficients, eleven
        /// cumulative section lengths with their losses, two sub-totals and a total, and five
        /// frequency/dB pairs.
        /// </summary>
        public struct motorestruct
    {
        public short fref; //base frequency ex: dsl ADSL hdsl shdsl gshdsl
        public short mode; //downstream used
        public double A1; 
        public double B1; 
        public double C1;
        public double A2; 
        public double B2; 
        public double C2; 

        /// <summary>
        /// Paired by index with loss0..loss10, so length3 goes with loss3.
        /// </summary>
        public int length0;
        public int length1;
        public int length2;
        public int length3;
        public int length4;
        public int length5;
        public int length6;
        public int length7;
        public int length8;
        public int length9;
        public int length10;
        public int sublength1;
        public int sublength2;
        public int totallength;
        public float loss0;
        public float loss1;
        public float loss2;
        public float loss3;
        public float loss4;
        public float loss5;
        public float loss6;
        public float loss7;
        public float loss8;
        public float loss9;
        public float loss10;
        public float subloss1;
        public float subloss2;
        public float totalloss;
        /// <summary>
        /// fr1..fr5 pair with db1..db5 by index.
        /// </summary>
        public short fr1;
        public short fr2;
        public short fr3;
        public short fr4;
        public short fr5;
        public float db1;
        public float db2;
        public float db3;
        public float db4;
        public float db5;

        public motorestruct(short ifref, short imode, double iA1, double iB1,
                          double iC1, double iA2, double iB2, double iC2,
                          int ilength0, int ilength1, int ilength2, int ilength3, int ilength4, //length0-10 in yards
                          int ilength5, int ilength6, int ilength7, int ilength8, int ilength9, int ilength10,
                          int isublength1, int isublength2, int itotallength,
                          float iloss0, float iloss1, float iloss2, float iloss3, float iloss4, //loss0-10 cumulative loss in dB
                          float iloss5, float iloss6, float iloss7, float iloss8, float iloss9, float iloss10,
                          float isubloss1, float isubloss2, float itotalloss,
                          short ifr1, short ifr2, short ifr3, short ifr4, short ifr5,
                          float idb1, float idb2, float idb3, float idb4, float idb5)
        {
            // The fields are assigned in a different order from the parameters. A struct
            // constructor must assign every field before it returns, so adding a field also needs
            // an assignment here.
            fref = ifref; mode = imode;
            A1 = iA1; B1 = iB1; C1 = iC1; A2 = iA2; B2 = iB2; C2 = iC2;
            db1 = idb1; db2 = idb2; db3 = idb3; db4 = idb4; db5 = idb5;
            fr1 = ifr1; fr2 = ifr2; fr3 = ifr3; fr4 = ifr4; fr5 = ifr5;
            loss0 = iloss0; loss1 = iloss1; loss2 = iloss2; loss3 = iloss3; loss4 = iloss4; loss5 = iloss5;
            loss6 = iloss6; loss7 = iloss7; loss8 = iloss8; loss9 = iloss9; loss10 = iloss10;
            subloss1 = isubloss1; subloss2 = isubloss2; totalloss = itotalloss;
            length0 = ilength0; length1 = ilength1; length2 = ilength2; length3 = ilength3; length4 = ilength4; length5 = ilength5;
            length6 = ilength6; length7 = ilength7; length8 = ilength8; length9 = ilength9; length10 = ilength10;
            sublength1 = isublength1; sublength2 = isublength2;totallength = itotallength;
 
        }
    }
    //--------------------------------------------------------------------------
    class MasterSlaveRes
    {
        public masterslaveresstruct Res;

        /// <summary>
        /// The array is allocated here because struct fields cannot have initializers. It must hold
        /// exactly 500 elements to satisfy the ByValArray SizeConst when the struct is marshalled.
        /// </summary>
        public MasterSlaveRes()
        {
            Res.data = new short[500];
        }

        public struct masterslaveresstruct
        {
            public short size;
            public short res;
            public short sn;
            public short flag;
            /// <summary>
            /// Fixed size inline array. Marshalling uses exactly 500 shorts whatever the managed
            /// array length is.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 500)]
            public short[] data; //500 element
        }
    }
    //--------------------------------------------------------------------------
    class SELOSSRes
    {
        public selossresstruct Res;

        /// <summary>
        /// Allocates the 16 result slots to match SizeConst. The explicit zeroing restates the
        /// default values that new already gives.
        /// </summary>
        public SELOSSRes()
        {
            Res.data = new SELRES[16];
            for (int i = 0; i < 16; i++)
            {
                Res.data[i].freq = 0;
                Res.data[i].dist = 0;
                Res.data[i].loss = 0;
            }
        }

        public struct SELRES
        {
            public short freq;
            public short dist;
            public short loss;
        }

        public struct selossresstruct
        {
            public short size;
            public short res;
            public short sn;
            /// <summary>
            /// num is a count field next to the fixed 16-slot array. Slots are filled only as far
            /// as the producer writes them.
            /// </summary>
            public short num;
            /// <summary>
            /// Exactly 16 SELRES entries of three shorts each are marshalled inline.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public SELRES[] data;
        }
    }
    //--------------------------------------------------------------------------
    struct partabsh
    {
    public short bitrate;
    public short linerate;
    public short minfreq;
    public short maxfreq;
    public short maxtxpower;
    public short maxbitload;
    public short codinggain;
    public short noisemargin;
    public short inputnoise;
    public short imped;
    public short el04;
        public partabsh(short ibitrate,short ilinerate,short iminfreq,short imaxfreq
       ,short imaxtxpower,short imaxbitload,short icodinggain,short inoisemargin
       ,short iinputnoise,short iimped,short iel04
        )
    {
        bitrate=ibitrate; linerate=ilinerate;minfreq=iminfreq; maxfreq=imaxfreq;
        maxtxpower=imaxtxpower; maxbitload=imaxbitload; codinggain=icodinggain;
        noisemargin=inoisemargin; inputnoise=iinputnoise; imped=iimped; el04=iel04;
    }
    }
    //-------------------------------------------------------------------------
    struct partab
{
   public int[] minrateuplist; //14x4 approximated bit rates, 
   public int[] minratedownlist;//14x4 approximated bit rates, 
   public short maxtxpowerup;
   public short maxtxpowerdown;
   public short maxbitloadup;
   public short maxbitloaddown;
   public short codinggainup;
   public short codinggaindown;
   public short noisemarginup;
   public short noisemargindown;
   public short subchannelspacing;
   public short imped;
   public short dpbo;
   public short upbo;
   public short adsl;
   public short adlu;
   /// <summary>
   /// The 20x2 tables are indexed [row, column]. Callers must supply arrays of that shape.
   /// </summary>
   public short[,] freqresplim; //20x2
   public short[,] uptxpsd;  //20x2
   public short[,] downtxpsd;  //20x2
       public partab(int[] iminrateuplist,int[] iminratedownlist,short imaxtxpowerup,short imaxtxpowerdown
       ,short imaxbitloadup,short imaxbitloaddown,short icodinggainup,short icodinggaindown
       ,short inoisemarginup,short inoisemargindown,short isubchannelspacing,short iimped
       ,short idpbo,short iupbo,short iadsl,short iadlu,short[,] ifreqresplim,short[,] iuptxpsd,
        short[,] idowntxpsd)
    {
   minrateuplist=iminrateuplist; //14x4 approximated bit rates, 
   minratedownlist=iminratedownlist; //14x4 approximated bit rates, 
   maxtxpowerup=imaxtxpowerup; maxtxpowerdown=imaxtxpowerdown;
   maxbitloadup=imaxbitloadup; maxbitloaddown=imaxbitloaddown; codinggainup=icodinggainup;
   codinggaindown=icodinggaindown; noisemarginup=inoisemarginup; noisemargindown=inoisemargindown;
   subchannelspacing=isubchannelspacing; imped=iimped;dpbo=idpbo;upbo=iupbo;adsl=iadsl; 
   adlu=iadlu; freqresplim=ifreqresplim; uptxpsd=iuptxpsd;  downtxpsd=idowntxpsd;
    }

}
    //---------------------------------
struct partabvf
{
    public short vfimped; //ex 100 or 135 loaded from eeprom
    public short vfnomtxlev; //nominal transmit level ex noise: -15dbmv
    public short vfloss1020; //cable at 1020Khz: 30dB
    public short vfnoise; //noise level: (-RxNoise)c8" and 100k:80 c8" 150k 55db
    public short vftdist; //distance to noise analysis:-dir 0-max standard65
    public short vfctone; //used if feature code option: used to point max of psd
    public short vfjitter; //jitter value from clock:ex 1.5ns declared at 10Hz
    /// <summary>
    /// The frequency error setting has no unit in the code.
    /// </summary>
    public short vffreqerr;
    public short vfahitthr;//ahit thresh
    public short vfphitthr;//phit theresh
    public short vfintthr;//int_cdthresh
    public short vfimpnoisethr; //impulse noise threshold
    public short vfahitcnt; //int cdcount
    public short vfphitcnt; //int cdcount
    public short vfintcnt; //int cdcount
    public short vfimpnoisecnt; //int cdcount
    public short vfgroupdelref; //feature code vf or vo '00' or 51:dsp calc votigl, 52:write to myfile
    public short[,] vffreqresplim;
    public partabvf(short ivfimped,short ivfnomtxlev,short ivfloss1020,short ivfnoise,short ivftdist,
    short ivfctone,short ivfjitter,short ivffreqerr,short ivfahitthr,short ivfphitthr,short ivfintthr,
    short ivfimpnoisethr,short ivfahitcnt,short ivfphitcnt,short ivfintcnt,short ivfimpnoisecnt,
    short ivfgroupdelref,short[,] ivffreqresplim)
    {
    vfimped=ivfimped; //ex 100 or 135 loaded from eeprom
            vfnomtxlev=ivfnomtxlev; //nominal transmit level ex noise: -15dbmv
            vfloss1020=ivfloss1020; //cable at 1020Khz: 30dB
            vfnoise=ivfnoise ; //noise level: (-RxNoise)c8" and 100k:80 c8" 150k 55db
            vftdist=ivftdist; //distance to noise analysis:-dir 0-max standard65
            vfctone=ivfctone; //used if feature code option: used to point max of psd
    vfjitter=ivfjitter; //jitter value from clock:ex 1.5ns declared at 10Hz
    vffreqerr=ivffreqerr;
    vfahitthr=ivfahitthr;//ahit thresh
    vfphitthr=ivfphitthr;//phit theresh
    vfintthr=ivfintthr;//int_cdthresh
    vfimpnoisethr=ivfimpnoisethr;//impthresh
    vfahitcnt=ivfahitcnt; //int cdcount
    vfphitcnt=ivfphitcnt; //int cdcount
    vfintcnt=ivfintcnt; //int cdcount
    vfimpnoisecnt=ivfimpnoisecnt; //int cdcount
    vfgroupdelref=ivfgroupdelref;

            vffreqresplim = ivffreqresplim;
    }
    }
}
