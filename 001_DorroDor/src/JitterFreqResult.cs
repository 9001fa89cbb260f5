/*
 * Builds a read-only result screen for the phase jitter test as two label columns, one for the
 * receiver at master and one for the receiver at slave. Each column shows jitter, frequency error,
 * frequency, level and impedance, with the measured values read from ARJitter_atC and
 * ARJitter_atR. All work happens in the constructor. When @var.dir_type is 2, the constructor also
 * writes the screen into the documentation output and then leaves through esc_Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
    /// <summary>
    /// A MeasForm subclass whose logic is entirely in its constructor; the remaining methods have
    /// empty bodies.
    /// </summary>
    class JitterFreqResult : MeasForm
    {
        public JitterFreqResult()
        {
            AutoTestData.docmode = false;
            ValidRes = true;
            Name = txt.GetText(txt.PHASEJITTERSTR);
            HeadMenu.Text = txt.GetText(txt.PHASEJITTERSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = true;
            helpButton.Enabled = false;

            int tm, tmm;
            // masterb swaps the two columns: when it is true, master results start at x 10 and
            // slave results at x 350; otherwise the reverse.
            if (AutoTestData.AutomaticSetup.masterb)
            {
                tm = 10;
                tmm = 350;
            }
            else
            {
                tm = 350;
                tmm = 10;
            }

            CreateLabel1("resatc", 14f, txt.GetText(txt.RECEIVERATMASTERSTR), 1, tm + 100, 50);
            CreateLabel1("phase jitter", 14f, txt.GetText(txt.JITTERSTR) + ":", 0, tm, 100);
            // Jitter, frequency error and level are stored multiplied by 100 and divided back
            // here. For example, a stored 1234 at index 0 shows as 12.34 with the degree text,
            // while the same number at index 1 would show as 12.3 with the Hz text.
            CreateLabel1("phase jitterval", 14f, ((float)AutoTestData.AutoResults.ARJitter_atC[0] / 100f).ToString("0.00") + " " + txt.GetText(txt.DEGREESTR), 0, tm + 40, 120);
            CreateLabel1("freq err", 14f, txt.GetText(txt.FREQUENCY_ERRORSTR) + ":", 0, tm, 140);
            CreateLabel1("freq errval", 14f, ((float)AutoTestData.AutoResults.ARJitter_atC[1] / 100f).ToString("0.0") + " " + txt.GetText(txt.HZSTR), 0, tm + 40, 160);
            CreateLabel1("freq", 14f, txt.GetText(txt.FREQENCYSTR) + ":", 0, tm, 180);
            // Index 2, the frequency, is not scaled and prints as a whole number of Hz.
            CreateLabel1("freqval", 14f, ((float)AutoTestData.AutoResults.ARJitter_atC[2]).ToString("0") + " " + txt.GetText(txt.HZSTR), 0, tm + 40, 200);
            CreateLabel1("level", 14f, txt.GetText(txt.LEVELSTR) + ":", 0, tm, 220);
            CreateLabel1("levelval", 14f, ((float)AutoTestData.AutoResults.ARJitter_atC[3] / 100f).ToString("0.0") + " " + txt.GetText(txt.DBMSTR), 0, tm + 40, 240);
            CreateLabel1("impedance", 14f, txt.GetText(txt.IMPEDANCESTR) + ":", 0, tm, 260);
            // Impedance is a setting from AutoTestData.t rather than a result, so both columns
            // print the same value.
            CreateLabel1("impedanceval", 14f, ((float)(AutoTestData.t.vfimped)).ToString("0") + " " + txt.GetText(txt.OHMSTR), 0, tm + 40, 280);

            // The slave column mirrors the master rows at the same y positions, offset by tmm, and
            // reads ARJitter_atR with the same indexes and scaling.
            CreateLabel1("resatr", 14f, txt.GetText(txt.RECEIVERATSLAVESTR), 1, tmm + 100, 50);
            CreateLabel1("phase jitter", 14f, txt.GetText(txt.JITTERSTR) + ":", 0, tmm, 100);
            CreateLabel1("phase jitterval", 14f, ((float)AutoTestData.AutoResults.ARJitter_atR[0] / 100f).ToString("0.00") + " " + txt.GetText(txt.DEGREESTR), 0, tmm + 40, 120);
            CreateLabel1("freq err", 14f, txt.GetText(txt.FREQUENCY_ERRORSTR) + ":", 0, tmm, 140);
            CreateLabel1("freq errval", 14f, ((float)AutoTestData.AutoResults.ARJitter_atR[1] / 100f).ToString("0.0") + " " + txt.GetText(txt.HZSTR), 0, tmm + 40, 160);
            CreateLabel1("freq", 14f, txt.GetText(txt.FREQENCYSTR) + ":", 0, tmm, 180);
            CreateLabel1("freqval", 14f, ((float)AutoTestData.AutoResults.ARJitter_atR[2]).ToString("0") + " " + txt.GetText(txt.HZSTR), 0, tmm + 40, 200);
            CreateLabel1("level", 14f, txt.GetText(txt.LEVELSTR) + ":", 0, tmm, 220);
            CreateLabel1("levelval", 14f, ((float)AutoTestData.AutoResults.ARJitter_atR[3] / 100f).ToString("0.0") + " " + txt.GetText(txt.DBMSTR), 0, tmm + 40, 240);
            CreateLabel1("impedance", 14f, txt.GetText(txt.IMPEDANCESTR) + ":", 0, tmm, 260);
            CreateLabel1("impedanceval", 14f, ((float)(AutoTestData.t.vfimped)).ToString("0") + " " + txt.GetText(txt.OHMSTR), 0, tmm + 40, 280);

            // docprint
            if (@var.dir_type == 2)
            {
                AutoTestData.docmode = true;
                bool graph = @var.setupdocument.Graphics;
                // With graphics on, the form is shown and Application.DoEvents processes pending
                // messages before docPrintSzkrin. Then picidx is increased and two marker lines
                // are written, the second carrying the new picidx.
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
                // finishclass is empty here; esc_Click runs whether or not graphics is on.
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
