/*
 * Static tables that pair parameter codes with placement numbers for the VDSL editor pages. The
 * code arrays and single codes come first, and each *_struct table is built from them through
 * AdslData's Ids, Column, Pair, Single and Table helpers when the class loads. Codes repeat across
 * pages: 0x10 to 0x40 appear on the cable, system and PSD pages, and 0x80 and 0x90 on the cable
 * and more pages. A code therefore names a field only together with its table. Static initializers
 * run in textual order, so every code array must be declared above the table that reads it.
 */
namespace DorroDor
{
    /// <summary>
    /// Field IDs and screen layouts of the VDSL parameter editor (VdslForm), built like AdslData.
    /// Each picture of the system and more pages has its own table; the section codes follow the
    /// ones VdslForm's Feldolg handlers test (0x10 to 0xf0).
    /// </summary>
    class VdslData
    {
        // Cable page, same layout as ADSL.
        public static int[] N = AdslData.Ids(0x10, 12);
        public static int[] LOSS_MAX = AdslData.Ids(0x20, 12);
        public static int[] IMP_MIN = AdslData.Ids(0x30, 12);
        public static int[] IMP_MAX = AdslData.Ids(0x40, 12);
        public static int[] LCL_MIN = AdslData.Ids(0x50, 12);
        public static int[] REFL_MIN = AdslData.Ids(0x60, 12);
        public static int[] NEXT_MIN = AdslData.Ids(0x70, 12);
        public static int[] FEXT_MIN = AdslData.Ids(0x80, 12);
        /// <summary>
        /// A lone field rather than a column; the same 0x90 is ESEL on the more pages.
        /// </summary>
        public static int IMPEDANCE = 0x90;

        /// <summary>
        /// Table takes the Column results and the hand-built one-entry POS_STRUCT array alike, so
        /// the impedance field is given its five numbers directly. After N, each column's second
        /// argument steps by 72 (133, 205, ... 565) while the other two stay at 70.
        /// </summary>
        public static ParEdit.POS_STRUCT[] vdsl_cable_struct = AdslData.Table(
            AdslData.Column(N, 1, 82, 58), AdslData.Column(LOSS_MAX, 133, 70, 70), AdslData.Column(IMP_MIN, 205, 70, 70),
            AdslData.Column(IMP_MAX, 277, 70, 70), AdslData.Column(LCL_MIN, 349, 70, 70), AdslData.Column(REFL_MIN, 421, 70, 70),
            AdslData.Column(NEXT_MIN, 493, 70, 70), AdslData.Column(FEXT_MIN, 565, 70, 70),
            new ParEdit.POS_STRUCT[] { new ParEdit.POS_STRUCT(IMPEDANCE, 349, 369, 70, 21) });

        // System pages: first picture with five rows, then one margin row per picture.
        public static int[] RATES = new int[] { 0x10, 0x11 };
        public static int[] POWER = new int[] { 0x20, 0x21 };
        public static int[] BITLOAD = new int[] { 0x30, 0x31 };
        public static int[] CODING = new int[] { 0x40, 0x41 };
        public static int[] MARGIN1 = new int[] { 0x50, 0x51 };
        public static int[] MARGIN2 = new int[] { 0x60, 0x61 };
        public static int[] MARGIN3 = new int[] { 0x70, 0x71 };

        /// <summary>
        /// The five system rows differ only in Pair's second argument, which rises by 23 from RATES
        /// to MARGIN1. MARGIN2 and MARGIN3 start again at 0 because each is in a table of its own.
        /// </summary>
        public static ParEdit.POS_STRUCT[] vdsl_syspar_struct = AdslData.Table(
            AdslData.Pair(RATES, 23), AdslData.Pair(POWER, 46), AdslData.Pair(BITLOAD, 69), AdslData.Pair(CODING, 92), AdslData.Pair(MARGIN1, 115));
        public static ParEdit.POS_STRUCT[] vdsl_syspar1_struct = AdslData.Table(AdslData.Pair(MARGIN2, 0));
        public static ParEdit.POS_STRUCT[] vdsl_syspar2_struct = AdslData.Table(AdslData.Pair(MARGIN3, 0));

        // More pages.
        public static int DPBO = 0x80;
        public static int ESEL = 0x90;
        public static int MUS = 0xa0;
        public static int UPBO = 0xb0;
        public static int VECTORING = 0xc0;
        public static int UPBOPAR0 = 0xd0;
        /// <summary>
        /// These two go through Column rather than Single, which makes vdsl_more6_struct and
        /// vdsl_more7_struct the only more-page tables with three fields.
        /// </summary>
        public static int[] UPBOPAR1 = new int[] { 0xe0, 0xe1, 0xe2 };
        public static int[] UPBOPAR2 = new int[] { 0xf0, 0xf1, 0xf2 };

        public static ParEdit.POS_STRUCT[] vdsl_more_struct = AdslData.Table(AdslData.Single(DPBO, 0));
        public static ParEdit.POS_STRUCT[] vdsl_more1_struct = AdslData.Table(AdslData.Single(ESEL, 0));
        public static ParEdit.POS_STRUCT[] vdsl_more2_struct = AdslData.Table(AdslData.Single(MUS, 0));
        public static ParEdit.POS_STRUCT[] vdsl_more3_struct = AdslData.Table(AdslData.Single(UPBO, 0));
        public static ParEdit.POS_STRUCT[] vdsl_more4_struct = AdslData.Table(AdslData.Single(VECTORING, 0));
        public static ParEdit.POS_STRUCT[] vdsl_more5_struct = AdslData.Table(AdslData.Single(UPBOPAR0, 0));
        public static ParEdit.POS_STRUCT[] vdsl_more6_struct = AdslData.Table(AdslData.Column(UPBOPAR1, 289, 0, 70));
        public static ParEdit.POS_STRUCT[] vdsl_more7_struct = AdslData.Table(AdslData.Column(UPBOPAR2, 289, 0, 70));

        // PSD pages: tone index, then one level column per band (US0..US3, DS1..DS3).
        public static int[] NUP = AdslData.Ids(0x10, 12);
        public static int[] US0 = AdslData.Ids(0x20, 12);
        public static int[] US1 = AdslData.Ids(0x30, 12);
        public static int[] US2 = AdslData.Ids(0x40, 12);
        public static int[] US3 = AdslData.Ids(0x50, 12);
        /// <summary>
        /// NDN repeats NUP's base 0x10, and DS1 to DS3 repeat the bases of US0 to US2, because the
        /// up and down PSD tables are separate pages.
        /// </summary>
        public static int[] NDN = AdslData.Ids(0x10, 12);
        public static int[] DS1 = AdslData.Ids(0x20, 12);
        public static int[] DS2 = AdslData.Ids(0x30, 12);
        public static int[] DS3 = AdslData.Ids(0x40, 12);

        public static ParEdit.POS_STRUCT[] vdsl_psdup_struct = AdslData.Table(
            AdslData.Column(NUP, 6, 47, 58), AdslData.Column(US0, 145, 47, 70), AdslData.Column(US1, 217, 47, 70),
            AdslData.Column(US2, 289, 47, 70), AdslData.Column(US3, 361, 47, 70));
        /// <summary>
        /// There is one band column fewer than upstream, so this table ends at 289 where
        /// vdsl_psdup_struct ends at 361.
        /// </summary>
        public static ParEdit.POS_STRUCT[] vdsl_psddn_struct = AdslData.Table(
            AdslData.Column(NDN, 6, 47, 58), AdslData.Column(DS1, 145, 47, 70), AdslData.Column(DS2, 217, 47, 70),
            AdslData.Column(DS3, 289, 47, 70));
    }
}
