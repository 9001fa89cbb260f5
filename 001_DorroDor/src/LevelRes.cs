/*
 * Declares fixed-size structs that mirror binary records for interop, using ByValArray so each
 * array marshals inline with a set length. An instance holds level, selective-loss and
 * interruption results in Res, Res2 and Res3. Break statistics and save/load data live in static
 * fields that every instance shares. The constructor allocates arrays whose lengths match the
 * marshalling sizes.
 */
using System;
using System.Runtime.InteropServices;



namespace DorroDor {
    internal class LevelRes {
        /// <summary>
        /// Length of each of the six per-band arrays in Breakresstruct; all six use it.
        /// </summary>
        const int BREAKGRAPHNUM=240;
        
        /// <summary>
        /// With default sequential layout, index lands at offset 4 and data at 10. 501 Int16 values
        /// add 1002 bytes, for 1012 in all.
        /// </summary>
        public struct levelresstruct {
            public Int16 size;
            public Int16 res;
            public Int32 index;
            public Int16 sn;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 501)]
            public Int16[] data;
        }
        public levelresstruct Res;
        /// <summary>
        /// Four Int16 fields take 8 bytes, time follows at offset 8, and 250 Int32 values add 1000
        /// bytes. The total is 1012 bytes, the same as levelresstruct.
        /// </summary>
        public struct interruptionresstruct {
            public Int16 size;
            public Int16 res;
            public Int16 sn;
            public Int16 flag;
            public Int32 time;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 250)]
            public Int32[] data;
        }
 		
	public interruptionresstruct Res3;
	

        /// <summary>
        /// One 6-byte entry made of three Int16 values; selossresstruct embeds 16 of them inline,
        /// 96 bytes.
        /// </summary>
        public struct SELRES {
            public Int16 freq;
            public Int16 dist;
            public Int16 loss;
        }

        public struct selossresstruct {
            public Int16 size;
            public Int16 res;
            public Int16 sn;
            public Int16 num;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public SELRES[] data;
        }
        public selossresstruct Res2;
		
        public struct Breakresstruct {
            /// <summary>
            /// Marshalled as an OLE Automation date (a double), as desktop .NET marshals a DateTime;
            /// Mono marshals no DateTime field.
            /// </summary>
            private double measStartTime;
            /// <summary>
            /// Each get and set converts between DateTime and the stored double. A zero double, as
            /// in a new struct, reads back as the OLE Automation base date, not DateTime.MinValue.
            /// </summary>
            public DateTime MeasStartTime { get { return DateTime.FromOADate(measStartTime); } set { measStartTime = value.ToOADate(); } }
            public int reflevel;
            public int starttime;
            public int meastime;
            public int ac_06_3;
            public int ac_3_30;
            public int ac_30_300;
            public int ac_300_1;
            public int ac_1;
            public int erroredsec;
            public int breakstep;
            public int brksec;
            public int tmp1;
            public int tmp2;
            public int tmp3;
            public int tmp4;
            public int tmp5;
            public int tmp6;
            public int tmp7;
            public int tmp8;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BREAKGRAPHNUM)]
            public int[] c_06_3;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BREAKGRAPHNUM)]
            public int[] c_3_30;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BREAKGRAPHNUM)]
            public int[] c_30_300;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BREAKGRAPHNUM)]
            public int[] c_300_1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BREAKGRAPHNUM)]
            public int[] c_1;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = BREAKGRAPHNUM)]
            public int[] c_off;
        }
        /// <summary>
        /// Static, so every LevelRes instance reads and writes the same break record.
        /// </summary>
        public static Breakresstruct Breakres=new Breakresstruct();
		
        public struct levelsaveloadstruct {
            public Int32 index;
            public Int16 sn;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public Int32[] setup;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 600)]
            public double[] data;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 600)]
            public double[] datatpl;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public Int32[] sdata;
        }
        /// <summary>
        /// Static, so the arrays below are replaced, with their contents lost, each time a LevelRes
        /// is constructed.
        /// </summary>
        public static levelsaveloadstruct LevelSaveLoad=new levelsaveloadstruct();
		

        public LevelRes() {
            // Lengths match SizeConst: 501 and 16 here, then 250 and the save/load sizes below.
            Res.data = new Int16[501];
            Res2.data = new SELRES[16];
            for (int i = 0; i < 16; i++) {
                Res2.data[i].freq = 0;
                Res2.data[i].dist=0;
                Res2.data[i].loss=0;
            }
            Res3.data = new Int32[250];
            LevelSaveLoad.setup=new Int32[20];
            LevelSaveLoad.data=new double[600];
            LevelSaveLoad.sdata=new Int32[100];
            
        }
    }
}
