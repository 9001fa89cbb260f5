/*
 * Builds a read-only result screen for the automatic test's event counters as two columns of
 * labels, one for the receiver at master and one for the receiver at slave, plus a block of
 * threshold settings and a fixed duration. The counts and reference levels come from
 * AutoTestData.AutoResults.AREvent_atC and AREvent_atR, and the thresholds from AutoTestData.t.
 * All work happens in the constructor. When @var.dir_type is 2, the same constructor also writes
 * the screen into the documentation output and then leaves through esc_Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
    /// <summary>
    /// A MeasForm subclass whose only logic is its constructor; finishclass and both click handlers
    /// have empty bodies.
    /// </summary>
    class EventCountResult : MeasForm
    {
        public EventCountResult()
        {
            // docmode starts false for normal viewing and is set true only in the documentation
            // branch at the end.
            AutoTestData.docmode = false;
            ValidRes = true;

            Name = txt.GetText(txt.EVENT_COUNTERSTR);
            HeadMenu.Text = txt.GetText(txt.EVENT_COUNTERSTR);

            startstopButton.Visible = false;
            prnscrButton.Enabled = true;
            helpButton.Enabled = false;
            int tm, tm1, tm3;
            tm3 = 170;
            // masterb decides which side each receiver takes. When it is true, the master column
            // starts at x 10 and the slave column at x 350; otherwise they swap. tm3 stays 170
            // either way, so the threshold block keeps its place.
            if (AutoTestData.AutomaticSetup.masterb)
            {
                tm = 10;
                tm1 = 350;
            }
            else
            {
                tm = 350;
                tm1 = 10;
            }
            CreateLabel1("resatc", 14f, txt.GetText(txt.RECEIVERATMASTERSTR), 1, tm + 100, 50);
            CreateLabel1("amplitude hit", 14f, txt.GetText(txt.AMPLITUDEHITSTR) + ":", 0, tm, 80);
            // Indexes 1 to 4 of AREvent_atC are the amplitude hit, phase hit, interruption and
            // impulse noise counts, printed with no decimals. Index 0 is the reference level
            // further down.
            CreateLabel1("amplitude hitval", 14f, AutoTestData.AutoResults.AREvent_atC[1].ToString("0"), 0, tm + 40, 100);
            CreateLabel1("phase hit", 14f, txt.GetText(txt.PHASEHITSTR) + ":", 0, tm, 120);
            CreateLabel1("phase hitval", 14f, AutoTestData.AutoResults.AREvent_atC[2].ToString("0"), 0, tm + 40, 140);
            CreateLabel1("interruption", 14f, txt.GetText(txt.INTERRUPTIONSTR) + ":", 0, tm, 160);
            CreateLabel1("interruptionval", 14f, ((float)AutoTestData.AutoResults.AREvent_atC[3]).ToString("0"), 0, tm + 40, 180);
            CreateLabel1("impulse noise", 14f, txt.GetText(txt.IMPNOISESTR) + ":", 0, tm, 200);
            CreateLabel1("impulse noiseval", 14f, ((float)AutoTestData.AutoResults.AREvent_atC[4]).ToString("0"), 0, tm + 40, 220);
            CreateLabel1("reference level", 14f, txt.GetText(txt.REFERENCE_LEVELSTR) + ":", 0, tm, 240);
            // Only the reference level gets one decimal place and the dBm unit text, so a stored
            // -10 shows as -10.0 followed by that text.
            CreateLabel1("reference levelval", 14f,
                (((float)AutoTestData.AutoResults.AREvent_atC[0]).ToString("0.0") + " " + txt.GetText(txt.DBMSTR)), 0, tm + 40, 260);

            // The thresholds are read from the settings in AutoTestData.t rather than from the
            // results, so they appear once instead of once per receiver.
            CreateLabel1("amplitude hit thr", 14f, txt.GetText(txt.AMPLITUDEHIT_THRESHOLDSTR) + ":", 0, tm3, 280);
            CreateLabel1("amplitude hit thrval", 14f, AutoTestData.t.vfahitthr.ToString("0") + " " + txt.GetText(txt.DBSTR), 0, tm3 + 40, 300);
            CreateLabel1("phase hit thr", 14f, txt.GetText(txt.PHASEHIT_THRESHOLDSTR) + ":", 0, tm3, 320);
            CreateLabel1("phase hit thrval", 14f, AutoTestData.t.vfphitthr.ToString("0") + " " + txt.GetText(txt.DEGREESTR), 0, tm3 + 40, 340);
            CreateLabel1("interruption thr", 14f, txt.GetText(txt.INTERRUPTION_THRESHOLDSTR) + ":", 0, tm3, 360);
            CreateLabel1("interruption thrval", 14f, AutoTestData.t.vfintthr.ToString("0") + " " + txt.GetText(txt.DBSTR), 0, tm3 + 40, 380);
            CreateLabel1("impulse noise thr", 14f, txt.GetText(txt.IMPNOISETHRESHSTR) + ":", 0, tm3, 400);
            CreateLabel1("impulse noise thrval", 14f, AutoTestData.t.vfimpnoisethr.ToString("0") + " " + txt.GetText(txt.DBM0STR), 0, tm3 + 40, 420);

            CreateLabel1("duration", 14f, txt.GetText(txt.DURATIONSTR) + ":", 0, tm3 + 350, 380);
            // The duration is the literal 15 with the minute unit text, not a measured value.
            CreateLabel1("duration val", 14f, 15.ToString("0") + " " + txt.GetText(txt.MINSTR), 0, tm3 + 40 + 350, 400);

            // The slave column repeats the master rows at the same y positions, offset by tm1, and
            // reads AREvent_atR with the same indexes.
            CreateLabel1("resatr", 14f, txt.GetText(txt.RECEIVERATSLAVESTR), 1, tm1 + 100, 50);

            CreateLabel1("amplitude hit", 14f, txt.GetText(txt.AMPLITUDEHITSTR) + ":", 0, tm1, 80);
            CreateLabel1("amplitude hitval", 14f, AutoTestData.AutoResults.AREvent_atR[1].ToString("0"), 0, tm1 + 40, 100);
            CreateLabel1("phase hit", 14f, txt.GetText(txt.PHASEHITSTR) + ":", 0, tm1, 120);
            CreateLabel1("phase hitval", 14f, AutoTestData.AutoResults.AREvent_atR[2].ToString("0"), 0, tm1 + 40, 140);
            CreateLabel1("interruption", 14f, txt.GetText(txt.INTERRUPTIONSTR) + ":", 0, tm1, 160);
            CreateLabel1("interruptionval", 14f, ((float)AutoTestData.AutoResults.AREvent_atR[3]).ToString("0"), 0, tm1 + 40, 180);
            CreateLabel1("impulse noise", 14f, txt.GetText(txt.IMPNOISESTR) + ":", 0, tm1, 200);
            CreateLabel1("impulse noiseval", 14f, ((float)AutoTestData.AutoResults.AREvent_atR[4]).ToString("0"), 0, tm1 + 40, 220);
            CreateLabel1("reference level", 14f, txt.GetText(txt.REFERENCE_LEVELSTR) + ":", 0, tm1, 240);
            CreateLabel1("reference levelval", 14f,
                (((float)AutoTestData.AutoResults.AREvent_atR[0]).ToString("0.0"))
                + " " + txt.GetText(txt.DBMSTR), 0, tm1 + 40, 260);

            // docprint
            if (@var.dir_type == 2)
            {
                AutoTestData.docmode = true;
                bool graph = @var.setupdocument.Graphics;
                // With graphics on, the form is shown and Application.DoEvents processes pending
                // messages before docPrintSzkrin runs. After that, picidx is increased and two
                // marker lines go through AutomaticTest.docresline, the second carrying the new
                // picidx.
                if (graph)
                {
                    this.Show();
                    Application.DoEvents();
                    docPrintSzkrin();
                    AutoTestData.picidx++;
                    AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
                    AutomaticTest.docresline("<<<" + AutoTestData.picidx.ToString(), " ", " ", " ", " ", " ");
                    this.Close();
                }
                // These two calls run whether or not graphics is on.
                finishclass();
                esc_Click(null, null);
            }
        }
        void finishclass()
        {
        }
        private void fb2_Click(object sender, EventArgs e)
        {
        }
        private void fb5_Click(object sender, EventArgs e)
        {
        }
    }
}
