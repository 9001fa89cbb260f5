namespace DorroDor {
    /// <summary>
    /// G.fast counterpart of FrangeSetup: no kHz ranges, the ADSL/VDSL MHz ranges and the 35, 106
    /// and 212 MHz ranges.
    /// </summary>
    class GFrangeSetup : RangePicker {
        public GFrangeSetup() :base("GFrange", txt.FREQUENCYRANGESTR,
            new[] { 1500000, 3000000, 9000000, 12000000, 18000000, 35000000, 106000000, 212000000 },
            new[] { txt.FR1E5MHZSTR, txt.FR3MHZSTR, txt.FR9MHZSTR, txt.FR12MHZSTR, txt.FR18MHZSTR, txt.FR35MHZSTR, txt.FR106MHZSTR, txt.FR212MHZSTR },
            new[] { 62, 62, 256, 256, 256, 450, 450, 450 },
            new[] { 98, 140, 98, 140, 182, 98, 140, 182 }) {
        }
    }
}
