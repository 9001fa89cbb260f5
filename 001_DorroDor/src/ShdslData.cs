/*
 * Holds static lookup tables for two parameter screens. Each table pairs a numeric id with four
 * numbers in ParEdit.POS_STRUCT entries. The id arrays are declared first because
 * Shdsl_cable_struct reads them in its field initializer, and C# runs static field initializers in
 * textual order. The cable table lists its ids group by group: within a group the first number is
 * fixed and the second grows by 23 per row, and the system parameter table follows the same row
 * step in a single group. Both tables end with a ParEdit.NONE entry whose other values are zero.
 */
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
    /// <summary>
    /// Has only static members and keeps no instance state.
    /// </summary>
    class ShdslData
    {
        /// <summary>
        /// The ids follow one pattern across the arrays: the upper hex digit marks the array and
        /// the low digit is the index, so FR[3] = 0x0013. FR has 11 entries and the other limit
        /// arrays have 12.
        /// </summary>
        public static int[] FR = new int[] { 0x0010, 0x0011, 0x0012, 0x0013, 0x0014, 0x0015, 0x0016, 0x0017, 0x0018, 0x0019, 0x001a };
        /// <summary>
        /// LOSS_MAX and the arrays below it run from index 0 to 11, and Shdsl_cable_struct reads
        /// each of them up to [11].
        /// </summary>
        public static int[] LOSS_MAX = new int[] { 0x0020, 0x0021, 0x0022, 0x0023, 0x0024, 0x0025, 0x0026, 0x0027, 0x0028, 0x0029, 0x002a, 0x002b };
        public static int[] IMP_MIN = new int[] { 0x0030, 0x0031, 0x0032, 0x0033, 0x0034, 0x0035, 0x0036, 0x0037, 0x0038, 0x0039, 0x003a, 0x003b };
        public static int[] IMP_MAX = new int[] { 0x0040, 0x0041, 0x0042, 0x0043, 0x0044, 0x0045, 0x0046, 0x0047, 0x0048, 0x0049, 0x004a, 0x004b };
        public static int[] LCL_MIN = new int[] { 0x0050, 0x0051, 0x0052, 0x0053, 0x0054, 0x0055, 0x0056, 0x0057, 0x0058, 0x0059, 0x005a, 0x005b };
        public static int[] REFL_MIN = new int[] { 0x0060, 0x0061, 0x0062, 0x0063, 0x0064, 0x0065, 0x0066, 0x0067, 0x0068, 0x0069, 0x006a, 0x006b };
        public static int[] NEXT_MIN = new int[] { 0x0070, 0x0071, 0x0072, 0x0073, 0x0074, 0x0075, 0x0076, 0x0077, 0x0078, 0x0079, 0x007a, 0x007b };
        public static int[] FEXT_MIN = new int[] { 0x0080, 0x0081, 0x0082, 0x0083, 0x0084, 0x0085, 0x0086, 0x0087, 0x0088, 0x0089, 0x008a, 0x008b };
        /// <summary>
        /// A single id outside the per-row arrays. It gets its own entry after the FEXT_MIN group.
        /// </summary>
        public static int IMPEDANCE = 0x0090;
        /// <summary>
        /// Must stay below the id arrays: reading FR before its declaration would find null and
        /// throw, and IMPEDANCE would read as 0. In each group the second number steps by 23, so
        /// FR[3] gets 82 + 3*23 = 151. FR starts at 82 with 58 as its third value, while the other
        /// groups start at 70 with 70. The first numbers run 61, 133, 205, 277, 349, 421, 493 and
        /// 565, each 72 apart.
        /// </summary>
        public static ParEdit.POS_STRUCT[] Shdsl_cable_struct = new ParEdit.POS_STRUCT[] {
		    new ParEdit.POS_STRUCT(FR[ 0], 61, 82, 58, 21),
		    new ParEdit.POS_STRUCT(FR[ 1], 61, 105, 58, 21),
		    new ParEdit.POS_STRUCT(FR[ 2], 61, 128, 58, 21),
		    new ParEdit.POS_STRUCT(FR[ 3], 61, 151, 58, 21),
		    new ParEdit.POS_STRUCT(FR[ 4], 61, 174, 58, 21),
		    new ParEdit.POS_STRUCT(FR[ 5], 61, 197, 58, 21),
		    new ParEdit.POS_STRUCT(FR[ 6], 61, 220, 58, 21),
		    new ParEdit.POS_STRUCT(FR[ 7], 61, 243, 58, 21),
		    new ParEdit.POS_STRUCT(FR[ 8], 61, 266, 58, 21),
		    new ParEdit.POS_STRUCT(FR[ 9], 61, 289, 58, 21),
		    new ParEdit.POS_STRUCT(FR[10], 61, 312, 58, 21), 

		    new ParEdit.POS_STRUCT(LOSS_MAX[ 0], 133,  70, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[ 1], 133,  93, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[ 2], 133, 116, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[ 3], 133, 139, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[ 4], 133, 162, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[ 5], 133, 185, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[ 6], 133, 208, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[ 7], 133, 231, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[ 8], 133, 254, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[ 9], 133, 277, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[10], 133, 300, 70, 21),
		    new ParEdit.POS_STRUCT(LOSS_MAX[11], 133, 323, 70, 21),

		    new ParEdit.POS_STRUCT(IMP_MIN[ 0], 205,  70, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[ 1], 205,  93, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[ 2], 205, 116, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[ 3], 205, 139, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[ 4], 205, 162, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[ 5], 205, 185, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[ 6], 205, 208, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[ 7], 205, 231, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[ 8], 205, 254, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[ 9], 205, 277, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[10], 205, 300, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MIN[11], 205, 323, 70, 21),

		    new ParEdit.POS_STRUCT(IMP_MAX[ 0], 277,  70, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[ 1], 277,  93, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[ 2], 277, 116, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[ 3], 277, 139, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[ 4], 277, 162, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[ 5], 277, 185, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[ 6], 277, 208, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[ 7], 277, 231, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[ 8], 277, 254, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[ 9], 277, 277, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[10], 277, 300, 70, 21),
		    new ParEdit.POS_STRUCT(IMP_MAX[11], 277, 323, 70, 21),

		    new ParEdit.POS_STRUCT(LCL_MIN[ 0], 349,  70, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[ 1], 349,  93, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[ 2], 349, 116, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[ 3], 349, 139, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[ 4], 349, 162, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[ 5], 349, 185, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[ 6], 349, 208, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[ 7], 349, 231, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[ 8], 349, 254, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[ 9], 349, 277, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[10], 349, 300, 70, 21),
		    new ParEdit.POS_STRUCT(LCL_MIN[11], 349, 323, 70, 21),

		    new ParEdit.POS_STRUCT(REFL_MIN[ 0], 421,  70, 70, 21),
		    new ParEdit.POS_STRUCT(REFL_MIN[ 1], 421,  93, 70, 21),
            new ParEdit.POS_STRUCT(REFL_MIN[ 2], 421, 116, 70, 21),
		    new ParEdit.POS_STRUCT(REFL_MIN[ 3], 421, 139, 70, 21),
		    new ParEdit.POS_STRUCT(REFL_MIN[ 4], 421, 162, 70, 21),
		    new ParEdit.POS_STRUCT(REFL_MIN[ 5], 421, 185, 70, 21),
		    new ParEdit.POS_STRUCT(REFL_MIN[ 6], 421, 208, 70, 21),
		    new ParEdit.POS_STRUCT(REFL_MIN[ 7], 421, 231, 70, 21),
		    new ParEdit.POS_STRUCT(REFL_MIN[ 8], 421, 254, 70, 21),
		    new ParEdit.POS_STRUCT(REFL_MIN[ 9], 421, 277, 70, 21),
		    new ParEdit.POS_STRUCT(REFL_MIN[10], 421, 300, 70, 21),
		    new ParEdit.POS_STRUCT(REFL_MIN[11], 421, 323, 70, 21),

		    new ParEdit.POS_STRUCT(NEXT_MIN[ 0], 493,  70, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[ 1], 493,  93, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[ 2], 493, 116, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[ 3], 493, 139, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[ 4], 493, 162, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[ 5], 493, 185, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[ 6], 493, 208, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[ 7], 493, 231, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[ 8], 493, 254, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[ 9], 493, 277, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[10], 493, 300, 70, 21),
		    new ParEdit.POS_STRUCT(NEXT_MIN[11], 493, 323, 70, 21),

		    new ParEdit.POS_STRUCT(FEXT_MIN[ 0], 565,  70, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[ 1], 565,  93, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[ 2], 565, 116, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[ 3], 565, 139, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[ 4], 565, 162, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[ 5], 565, 185, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[ 6], 565, 208, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[ 7], 565, 231, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[ 8], 565, 254, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[ 9], 565, 277, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[10], 565, 300, 70, 21),
		    new ParEdit.POS_STRUCT(FEXT_MIN[11], 565, 323, 70, 21),

            new ParEdit.POS_STRUCT(IMPEDANCE, 349, 369, 70, 21),

	        new ParEdit.POS_STRUCT(ParEdit.NONE, 0, 0, 0 ,0)
        };



        /// <summary>
        /// These ids repeat the values held by FR[0], LOSS_MAX[0] and the others, so an id alone
        /// does not tell the two tables apart.
        /// </summary>
        public static int BITRATE = 0x0010;
        public static int POWER = 0x0020;
        public static int CODING = 0x0030;
        public static int MARGIN = 0x0040;
        public static int LINECODE = 0x0050;
        public static int MAXFREQ = 0x0060;
        /// <summary>
        /// Rows step by 23 from 1 to 93, and then MAXFREQ skips one step to 139. LINECODE has 142
        /// as its third number where the others have 70.
        /// </summary>
        public static ParEdit.POS_STRUCT[] Shdsl_syspar_struct = new ParEdit.POS_STRUCT[] {
		    new ParEdit.POS_STRUCT(BITRATE, 217,  1, 70, 21),
		    new ParEdit.POS_STRUCT(POWER, 217,  24, 70, 21),
		    new ParEdit.POS_STRUCT(CODING, 217,  47, 70, 21),
		    new ParEdit.POS_STRUCT(MARGIN, 217,  70, 70, 21),
		    new ParEdit.POS_STRUCT(LINECODE, 217,  93, 142, 21),
		    new ParEdit.POS_STRUCT(MAXFREQ, 217, 139, 70, 21),
	        new ParEdit.POS_STRUCT(ParEdit.NONE, 0, 0, 0 ,0)
	    };

    }
  
}
