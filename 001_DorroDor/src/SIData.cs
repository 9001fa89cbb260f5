/*
 * Holds fixed tables for one parameter screen: static integer ids grouped in blocks of sixteen,
 * and SI_cable_struct, which pairs every id with four layout numbers through ParEdit.POS_STRUCT.
 * Eight arrays give per-row ids (FR has eleven rows, the other seven have twelve), three scalars
 * give single ids, and the table is built from them once, when the type is first initialised.
 * Static initialisers run in textual order, so the id fields must stay declared above
 * SI_cable_struct, and the table ends with a ParEdit.NONE entry.
 */
using System.Windows.Forms;

namespace DorroDor
{
    class SIData
    {
        /// <summary>
        /// Every member is static, so an instance carries no state; the tables are reached through
        /// the type name.
        /// </summary>
        public SIData( ){}
        /// <summary>
        /// Ids 16 to 26, one per row, and SI_cable_struct uses all eleven, FR[0] to FR[10]. These
        /// are plain public static arrays, not readonly, so reassigning an element after type
        /// initialisation changes this array but not the table, which was built from the values
        /// read at initialisation.
        /// </summary>
        static public int[] FR = new int[] {
            16, 17, 18,
            19, 20, 21,
            22, 23, 24,
            25, 26 };
        /// <summary>
        /// Ids 32 to 43, twelve rows, starting the block of sixteen after FR; each group below
        /// begins 16 above the one before (48, 64, 80, 96, 112, 128), so index i of a group maps to
        /// its first id plus i.
        /// </summary>
        static public int[] LOSS_MAX = new int[] {
            32, 33,
            34, 35,
            36, 37,
            38, 39,
            40, 41,
            42, 43  };
        /// <summary>
        /// Ids 48 to 59; in the table its entries share the second argument 145, which is 72 more
        /// than LOSS_MAX's 73.
        /// </summary>
        static public int[] IMP_MIN = new int[] {
            48, 49,
            50, 51,
            52, 53,
            54, 55,
            56, 57,
            58, 59  };
        /// <summary>
        /// Ids 64 to 75, placed with second argument 217.
        /// </summary>
        static public int[] IMP_MAX = new int[] {
            64, 65,
            66, 67,
            68, 69,
            70, 71,
            72, 73,
            74, 75  };
        /// <summary>
        /// Ids 80 to 91, placed with second argument 289.
        /// </summary>
        static public int[] LCL_MIN = new int[] {
            80, 81,
            82, 83,
            84, 85,
            86, 87,
            88, 89,
            90, 91  };
        /// <summary>
        /// Ids 96 to 107, placed with second argument 361.
        /// </summary>
        static public int[] REFL_MIN = new int[] {
            96, 97,
            98, 99,
            100, 101,
            102, 103,
            104, 105,
            106, 107 };
        /// <summary>
        /// Ids 112 to 123, placed with second argument 433.
        /// </summary>
        static public int[] NEXT_MIN = new int[] {
            112, 113,
            114, 115,
            116, 117,
            118, 119,
            120, 121,
            122, 123  };
        /// <summary>
        /// Ids 128 to 139, the last twelve-row group, placed with second argument 505, which ends
        /// the step of 72 that starts at 73.
        /// </summary>
        static public int[] FEXT_MIN = new int[] {
            128, 129,
            130, 131,
            132, 133,
            134, 135,
            136, 137,
            138, 139 };
        /// <summary>
        /// Single ids continue the sixteen-step spacing after FEXT_MIN: 144, then FMIN 160 and FMAX
        /// 176. They are declared above the table so their values reach it; declared below
        /// SI_cable_struct they would still read as zero while it is built.
        /// </summary>
        static public int Z = 144;
        static public int FMIN = 160;
        static public int FMAX = 176;

        /// <summary>
        /// Table of 99 entries: FR's 11, seven twelve-row groups, the three single ids and a
        /// closing ParEdit.NONE entry of zeros, which is to stay last, so new entries go before it.
        /// Within a group the second argument is fixed and the third steps by 23 per row from 70,
        /// so LOSS_MAX[3] gets 70 + 3 × 23 = 139; FR rows start 12 further on at 82 and use 58
        /// instead of 70 as the fourth argument. The three single ids share third argument 369,
        /// with second arguments 81, 275 and 469, 194 apart.
        /// </summary>
        static public ParEdit.POS_STRUCT[] SI_cable_struct = new ParEdit.POS_STRUCT[] {
            //FREQUENCY
            new ParEdit.POS_STRUCT( FR[0], 1, 82, 58, 21 ),
            new ParEdit.POS_STRUCT( FR[1], 1, 105, 58, 21 ),
            new ParEdit.POS_STRUCT( FR[2], 1, 128, 58, 21 ),
            new ParEdit.POS_STRUCT( FR[3], 1, 151, 58, 21 ),
            new ParEdit.POS_STRUCT( FR[4], 1, 174, 58, 21 ),
            new ParEdit.POS_STRUCT( FR[5], 1, 197, 58, 21 ),
            new ParEdit.POS_STRUCT( FR[6], 1, 220, 58, 21 ),
            new ParEdit.POS_STRUCT( FR[7], 1, 243, 58, 21 ),
            new ParEdit.POS_STRUCT( FR[8], 1, 266, 58, 21 ),
            new ParEdit.POS_STRUCT( FR[9], 1, 289, 58, 21 ),
            new ParEdit.POS_STRUCT( FR[10], 1, 312, 58, 21 ),
            
            //LOSS MAX
            new ParEdit.POS_STRUCT( LOSS_MAX[0], 73, 70, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[1], 73, 93, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[2], 73, 116, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[3], 73, 139, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[4], 73, 162, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[5], 73, 185, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[6], 73, 208, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[7], 73, 231, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[8], 73, 254, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[9], 73, 277, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[10], 73, 300, 70, 21 ),
            new ParEdit.POS_STRUCT( LOSS_MAX[11], 73, 323, 70, 21 ),
               
            //IMPEDANCE MIN
            new ParEdit.POS_STRUCT( IMP_MIN[0], 145, 70, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[1], 145, 93, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[2], 145, 116, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[3], 145, 139, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[4], 145, 162, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[5], 145, 185, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[6], 145, 208, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[7], 145, 231, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[8], 145, 254, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[9], 145, 277, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[10], 145, 300, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MIN[11], 145, 323, 70, 21 ),
            
            //IMPEDANCE MAX
            new ParEdit.POS_STRUCT( IMP_MAX[0], 217, 70, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[1], 217, 93, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[2], 217, 116, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[3], 217, 139, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[4], 217, 162, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[5], 217, 185, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[6], 217, 208, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[7], 217, 231, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[8], 217, 254, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[9], 217, 277, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[10], 217, 300, 70, 21 ),
            new ParEdit.POS_STRUCT( IMP_MAX[11], 217, 323, 70, 21 ),
            
            //LCL MIN
            new ParEdit.POS_STRUCT( LCL_MIN[0], 289, 70, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[1], 289, 93, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[2], 289, 116, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[3], 289, 139, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[4], 289, 162, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[5], 289, 185, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[6], 289, 208, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[7], 289, 231, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[8], 289, 254, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[9], 289, 277, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[10], 289, 300, 70, 21 ),
            new ParEdit.POS_STRUCT( LCL_MIN[11], 289, 323, 70, 21 ),
            //REFL MIN
            new ParEdit.POS_STRUCT( REFL_MIN[0], 361, 70, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[1], 361, 93, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[2], 361, 116, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[3], 361, 139, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[4], 361, 162, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[5], 361, 185, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[6], 361, 208, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[7], 361, 231, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[8], 361, 254, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[9], 361, 277, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[10], 361, 300, 70, 21 ),
            new ParEdit.POS_STRUCT( REFL_MIN[11], 361, 323, 70, 21 ),
            
            //NEXT MIN
            new ParEdit.POS_STRUCT( NEXT_MIN[0], 433, 70, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[1], 433, 93, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[2], 433, 116, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[3], 433, 139, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[4], 433, 162, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[5], 433, 185, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[6], 433, 208, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[7], 433, 231, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[8], 433, 254, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[9], 433, 277, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[10], 433, 300, 70, 21 ),
            new ParEdit.POS_STRUCT( NEXT_MIN[11], 433, 323, 70, 21 ),
            //FEXT MIN
            new ParEdit.POS_STRUCT( FEXT_MIN[0], 505, 70, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[1], 505, 93, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[2], 505, 116, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[3], 505, 139, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[4], 505, 162, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[5], 505, 185, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[6], 505, 208, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[7], 505, 231, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[8], 505, 254, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[9], 505, 277, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[10], 505, 300, 70, 21 ),
            new ParEdit.POS_STRUCT( FEXT_MIN[11], 505, 323, 70, 21 ),
            //Z
            new ParEdit.POS_STRUCT( Z, 81, 369, 53, 21 ),
            //F-MIN
            new ParEdit.POS_STRUCT( FMIN, 275, 369, 53, 21 ),
            //F-MAX
            new ParEdit.POS_STRUCT( FMAX, 469, 369, 53, 21 ),
              //last item
            new ParEdit.POS_STRUCT( ParEdit.NONE, 0, 0, 0, 0 )
        };
    }
}
