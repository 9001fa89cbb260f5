using System;
using System.Runtime.InteropServices;

namespace DorroDor
{
    /// <summary>
    /// Crosstalk (NEXT) step of the TI existing-network test. TI starts it with RemStart and
    /// is told by message 0x8001 (SourceID = measid 141) when it is done; TI.NextMeas then reads
    /// AutoResults.ARNext_atC over shortn0/shortns/shortnn x freqdiv. TI keeps its system in
    /// AutomaticSetup.vmmode: 264-269 are the TI DSL tables 64-69, lower values SHDSL/HDSL tables.
    /// </summary>
    internal class TINext : AutomaticTest
    {
        public TINext() : base(0)
        {
        }

        public void RemStart(IntPtr win)
        {
            TargetWindow = win;
            SourceID = (IntPtr)@var.measid;
            int sys = AutoTestData.AutomaticSetup.vmmode;
            if (sys >= 264)
            {
                tcopy(sys - 200);
                vdslmeasrange(false);
                AutoTestData.shortn0 = AutoTestData.n0;
                AutoTestData.shortns = AutoTestData.ns;
                AutoTestData.shortnn = AutoTestData.nn;
            }
            else
            {
                // kHz grid to the top frequency, 50 points, as hdslmeasrange builds it.
                tshcopy(sys);
                int top = AutoTestData.t.maxfreq;
                AutoTestData.shortns = Math.Max(1, top / 50);
                AutoTestData.shortnn = Math.Min(50, top / AutoTestData.shortns);
                AutoTestData.shortn0 = AutoTestData.shortns;
                AutoTestData.freqdiv = 2000;
            }
            AutoTestData.AutoResults.next_ready = false;
            steps = new int[] { NEXT };
            stepidx = 0;
            MeasRunning = true;
            SendMeasNotify(MsgWin.Hwnd);
            sendstep();
        }

        protected override void command(int s)
        {
            base.command(s);
            AutoTestData.MSCmd.imped = AutoTestData.t.imped;
            AutoTestData.MSCmd.level = AutoTestData.AutomaticSetup.vmmode >= 264 ? AutoTestData.t.maxtxpowerdown : AutoTestData.t.maxtxpower;
            AutoTestData.MSCmd.freq = AutoTestData.shortn0 * AutoTestData.freqdiv;
            AutoTestData.MSCmd.step = AutoTestData.shortns * AutoTestData.freqdiv;
            AutoTestData.MSCmd.num = (short)AutoTestData.shortnn;
        }

        protected override void finish()
        {
            steptimer.Enabled = false;
            MeasRunning = false;
            AutoTestData.AutoResults.next_qualification = AutoTestData.AutomaticSetup.vmmode < 264
                || check(NEXT, AutoTestData.AutoResults.ARNext_atC, null, 6, -1);
            SendWMessage(0);
        }
    }
}
