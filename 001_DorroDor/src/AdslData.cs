using System.Collections.Generic;

namespace DorroDor
{
    /// <summary>
    /// Field IDs and screen layouts of the ADSL parameter editor (AdslForm). As in ShdslData, the
    /// high nibble of an ID names the column and the low nibble the row; IDs are unique only within
    /// their own table. Positions follow the texts AdslForm paints: value centres are xpos +
    /// width / 2, one pixel below YPos.
    /// </summary>
    class AdslData
    {
        // Cable page: tone index N per row, limits between the rows (as the SHDSL page).
        public static int[] N = Ids(0x10, 12);
        public static int[] LOSS_MAX = Ids(0x20, 12);
        public static int[] IMP_MIN = Ids(0x30, 12);
        public static int[] IMP_MAX = Ids(0x40, 12);
        public static int[] LCL_MIN = Ids(0x50, 12);
        public static int[] REFL_MIN = Ids(0x60, 12);
        public static int[] NEXT_MIN = Ids(0x70, 12);
        public static int[] FEXT_MIN = Ids(0x80, 12);
        public static int IMPEDANCE = 0x90;

        public static ParEdit.POS_STRUCT[] adsl_cable_struct = Table(
            Column(N, 1, 82, 58), Column(LOSS_MAX, 133, 70, 70), Column(IMP_MIN, 205, 70, 70),
            Column(IMP_MAX, 277, 70, 70), Column(LCL_MIN, 349, 70, 70), Column(REFL_MIN, 421, 70, 70),
            Column(NEXT_MIN, 493, 70, 70), Column(FEXT_MIN, 565, 70, 70),
            new ParEdit.POS_STRUCT[] { new ParEdit.POS_STRUCT(IMPEDANCE, 349, 369, 70, 21) });

        // System page: index 0 is upstream (centre 252), index 1 downstream (centre 324).
        public static int[] RATES = new int[] { 0x10, 0x11 };
        public static int[] POWER = new int[] { 0x20, 0x21 };
        public static int[] BITLOAD = new int[] { 0x30, 0x31 };
        public static int[] CODING = new int[] { 0x40, 0x41 };
        public static int[] MARGIN = new int[] { 0x50, 0x51 };

        public static ParEdit.POS_STRUCT[] adsl_syspar_struct = Table(
            Pair(RATES, 23), Pair(POWER, 46), Pair(BITLOAD, 69), Pair(CODING, 92), Pair(MARGIN, 115));

        // More page: one switch or value per picture, drawn in the downstream column.
        public static int DPBO = 0x60;
        public static int ESEL = 0x70;
        public static int MUS = 0x80;

        public static ParEdit.POS_STRUCT[] adsl_more_struct = Table(Single(DPBO, 0));
        public static ParEdit.POS_STRUCT[] adsl_more1_struct = Table(Single(ESEL, 0));
        public static ParEdit.POS_STRUCT[] adsl_more2_struct = Table(Single(MUS, 0));

        // PSD pages: tone index (centre 35) and level (centre 180), rows from y 46.
        public static int[] NUP = Ids(0x10, 12);
        public static int[] PSDUP = Ids(0x20, 12);
        public static int[] NDN = Ids(0x10, 12);
        public static int[] PSDDN = Ids(0x20, 12);

        public static ParEdit.POS_STRUCT[] adsl_psdup_struct = Table(Column(NUP, 6, 47, 58), Column(PSDUP, 145, 47, 70));
        public static ParEdit.POS_STRUCT[] adsl_psddn_struct = Table(Column(NDN, 6, 47, 58), Column(PSDDN, 145, 47, 70));

        /// <summary>
        /// count IDs from first upward: first + row.
        /// </summary>
        internal static int[] Ids(int first, int count)
        {
            int[] r = new int[count];
            for (int i = 0; i < count; i++) r[i] = first + i;
            return r;
        }

        /// <summary>
        /// One entry per ID, rows 23 px apart from y, 21 px high.
        /// </summary>
        internal static ParEdit.POS_STRUCT[] Column(int[] ids, int x, int y, int width)
        {
            ParEdit.POS_STRUCT[] r = new ParEdit.POS_STRUCT[ids.Length];
            for (int i = 0; i < ids.Length; i++) r[i] = new ParEdit.POS_STRUCT(ids[i], x, y + i * 23, width, 21);
            return r;
        }

        /// <summary>
        /// Upstream and downstream field of one system row.
        /// </summary>
        internal static ParEdit.POS_STRUCT[] Pair(int[] ids, int y)
        {
            return new ParEdit.POS_STRUCT[] { new ParEdit.POS_STRUCT(ids[0], 217, y, 70, 21), new ParEdit.POS_STRUCT(ids[1], 289, y, 70, 21) };
        }

        internal static ParEdit.POS_STRUCT[] Single(int id, int y)
        {
            return new ParEdit.POS_STRUCT[] { new ParEdit.POS_STRUCT(id, 289, y, 70, 21) };
        }

        /// <summary>
        /// Joins the parts and closes the table with the ParEdit.NONE entry SearchName stops at.
        /// </summary>
        internal static ParEdit.POS_STRUCT[] Table(params ParEdit.POS_STRUCT[][] parts)
        {
            List<ParEdit.POS_STRUCT> l = new List<ParEdit.POS_STRUCT>();
            foreach (ParEdit.POS_STRUCT[] p in parts) l.AddRange(p);
            l.Add(new ParEdit.POS_STRUCT(ParEdit.NONE, 0, 0, 0, 0));
            return l.ToArray();
        }
    }
}
