namespace DorroDor {
    /// <summary>
    /// Range picker of the single-ended loss screen (SELoss), which draws 1.5 to 30 MHz.
    /// </summary>
    class RangeSetup2 : RangePicker {
        public RangeSetup2() :base("Range2", txt.RANGESTR,
            new[] { 1500000, 3000000, 9000000, 12000000, 18000000, 30000000 },
            new[] { txt.FR1E5MHZSTR, txt.FR3MHZSTR, txt.FR9MHZSTR, txt.FR12MHZSTR, txt.FR18MHZSTR, txt.FR30MHZSTR },
            new[] { 256, 256, 256, 256, 256, 256 },
            new[] { 98, 140, 182, 224, 266, 308 }) {
        }
    }
}
