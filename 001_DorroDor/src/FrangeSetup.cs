namespace DorroDor {
    /// <summary>
    /// Sweep range picker. Only the ranges the calling screen can draw are enabled: mode 0 NBR, 1
    /// Rec and TransmitMeas, 2 Spekt.
    /// </summary>
    class FrangeSetup : RangePicker {
        // kHz ranges in the left column, MHz ranges in the middle and right ones.
        public FrangeSetup(int mode) :base("Frange", txt.FREQUENCYRANGESTR,
            new[] { 300, 4000, 9000, 20000, 300000, 600000, 1500000, 3000000, 9000000, 12000000, 18000000, 30000000 },
            new[] { txt.FR300HZSTR, txt.FR4KHZSTR, txt.FR9KHZSTR, txt.FR20KHZSTR, txt.FR03MHZSTR, txt.FR06MHZSTR,
                    txt.FR1E5MHZSTR, txt.FR3MHZSTR, txt.FR9MHZSTR, txt.FR12MHZSTR, txt.FR18MHZSTR, txt.FR30MHZSTR },
            new[] { 62, 62, 62, 62, 256, 256, 256, 256, 450, 450, 450, 450 },
            new[] { 98, 140, 182, 224, 98, 140, 182, 224, 98, 140, 182, 224 }) {

            // NBR sweeps 4, 9 and 20 kHz; Rec and TransmitMeas only 4 kHz; Spekt 300 Hz, 4 and
            // 20 kHz and also 30 MHz.
            switch (mode) {
                case 0:
                    fr[0].Enabled = false;
                    fr[11].Enabled = false;
                    break;
                case 1:
                    fr[0].Enabled = false;
                    fr[2].Enabled = false;
                    fr[3].Enabled = false;
                    fr[11].Enabled = false;
                    break;
                case 2:
                    fr[2].Enabled = false;
                    break;
            }
        }
    }
}
