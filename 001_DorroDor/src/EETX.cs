/*
 * Sets up and runs one of five end-to-end transmit measurements, chosen by a mode number passed to
 * the constructor. The constructor sets the heading, the signal label and @var.measid for that
 * mode, then builds labels showing the fixed transmit settings. StartMeas fills the inherited
 * LevelCmd with values that match those labels and sends it. The start/stop handler toggles
 * MeasRunning, either calling StartMeas or sending MeasCmd, and updates the button colour and
 * status labels. The GFast option picks the impedance and tone frequency in both the labels and
 * the command, so the two places must be changed together.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    internal class EETX : LevelMeasForm
    {
        /// <summary>
        /// Keeps the constructor's mode so StartMeas builds the command for the same measurement.
        /// </summary>
        int MM;
        private Label measstat;
        private Label blocked, line, imp, freq, level;
        private Label l1, l2, l3, l4, Sr1;

        public EETX(int mm)
        {
            Name = "EndToEndTX";

            MM = mm;
            // Modes 1 to 5 each set a heading, a signal label and a measurement id; any other
            // value creates no Sr1 and leaves @var.measid as it was.
            switch (mm)
            {
                case 1://NWT
                    HeadMenu.Text = txt.GetText(txt.NOISEWITHTONESTR);
                    Sr1 = CreateLabel("sr1", 14, txt.SIGNAL_FORNOISEWITHTONESTR, 1, 336, 64);
                    Sr1.Visible = true;
                    @var.measid = 155;
                    break;
                case 2://GDD
                    HeadMenu.Text = txt.GetText(txt.GROUPDELAYDISTSTR);
                    Sr1 = CreateLabel("sr1", 14, txt.SIGNAL_FOR_GROUP_DELAYSTR, 1, 336, 64);
                    Sr1.Visible = true;
                      @var.measid = 145;
                    break;
                case 3://SIG
                    HeadMenu.Text = txt.GetText(txt.PHASEJITTERSTR);
                    Sr1 = CreateLabel("sr1", 14, txt.SIGNAL_FOR_JITTERSTR, 1, 336, 64);
                    Sr1.Visible = true;
                    @var.measid = 159;
                    break;
                case 4://INT
                    HeadMenu.Text = txt.GetText(txt.INTERRUPTANALSTR);
                    Sr1 = CreateLabel("sr1", 14, txt.SIGNAL_FOR_INTERRUPTSTR, 1, 336, 64);
                    Sr1.Visible = true;
                    @var.measid = 160;
                    break;
                case 5://IEVENT
                    HeadMenu.Text = txt.GetText(txt.EVENTSSTR);
                    Sr1 = CreateLabel("sr1", 14, txt.SIGNAL_FOR_IEVENT_COUNTERSTR, 1, 336, 64);
                    Sr1.Visible = true;
                    @var.measid = 161;
                    break;
            }

            measstat = CreateLabel("msa", 14, txt.START_WITHSTSPSTR, 1, 334, 354);
            measstat.Visible = true;

            // Shown in red while idle and hidden while a measurement runs.
            blocked = CreateLabel("msg", 14, txt.LEVEL_BLOCKEDSTR, 1, 334, 144);
            blocked.Visible = true;
            blocked.ForeColor = Const.REDCOLOR;

            line = CreateLabel1("msb", 14, txt.GetText(txt.LINESTR) + " : ", 2, 334, 194);
            line.Visible = true;
            imp = CreateLabel1("msc", 14, txt.GetText(txt.IMPEDANCESTR) + " : ", 2, 334, 214);
            imp.Visible = true;
            freq = CreateLabel1("msd", 14, txt.GetText(txt.FREQENCYSTR) + " : ", 2, 334, 234);
            freq.Visible = true;
            level = CreateLabel1("mse", 14, txt.GetText(txt.LEVELSTR) + " : ", 2, 334, 254);
            level.Visible = true;
             l1 = CreateLabel("l1", 14, txt.L1STR, 0, 336, 194);
             l1.Visible = true;
             // The impedance shown here must match LevelCmd.imped in StartMeas: 600 normally, 100
             // with GFast.
             if (!@var.options.GFast)
             {
                 l2 = CreateLabel("l2", 14, txt.OHM600STR, 0, 336, 214);
             }
             else
             {
                 l2 = CreateLabel("l2", 14, txt.OHM100STR, 0, 336, 214);
             }
             l2.Visible = true;
            // l3 and l4 stay null for modes outside 1 to 5.
            switch (mm)
            {
                case 1:
                case 3:
                case 4:
                case 5:
                    if (!@var.options.GFast)
                    {
                        l3 = CreateLabel1("l3", 14, "1.020 " + txt.GetText(txt.KHZSTR), 0, 336, 234);
                    }
                    else
                    {
                        l3 = CreateLabel1("l3", 14, "25 " + txt.GetText(txt.KHZSTR), 0, 336, 234);
                    }
                    l3.Visible = true;
                    l4 = CreateLabel1("l4", 14, "0.0 " + txt.GetText(txt.DBMSTR), 0, 336, 254);
                    l4.Visible = true; break;
                 case 2:
                    // Matches the sweep in StartMeas: start 400/2 = 0.2 kHz, step 200/2 = 0.1 kHz,
                    // 35 points, so the last is 0.2 + 34 × 0.1 = 3.6 kHz.
                    l3 = CreateLabel1("l3", 14, "0.2 "+txt.GetText(txt.TOSTR)+" 3.6 "+txt.GetText(txt.KHZSTR), 0, 336, 234);
                    l3.Visible = true;
                    l4 = CreateLabel1("l4", 14, "-20 "+txt.GetText(txt.DBMSTR)+"/"+txt.GetText(txt.FREQENCYSTR), 0, 336, 254);
                    l4.Visible = true; break;
            }
            InitLevelCmd(MsgWin.Hwnd);
        }

        public override void StartMeas()
        {
            // sn goes up on every start.
            LevelCmd.sn++;
            LevelCmd.meas = 1;
            if (!@var.options.GFast)
            {
                LevelCmd.imped = 600;
            }
            else
            {
                LevelCmd.imped = 100;
            }
            // Modes 1, 3, 4 and 5 send one fixed tone, with num 1 and step 0. Mode 2 sends a
            // stepped sweep instead. Any other mode leaves level, freq, step, num and smode as
            // they already were.
            switch (MM)
            {
                case 1:
                case 3:
                case 4:
                case 5:
                    // Level appears to be in hundredths of a dBm: 0 here matches the 0.0 dBm
                    // label, and -2000 in mode 2 matches -20 dBm.
                    LevelCmd.level = 0; 
                    if (!@var.options.GFast)
                    {
                        // 2040 / 2 = 1020 Hz, the 1.020 kHz shown in l3; the GFast value 50000 / 2
                        // gives 25 kHz.
                        LevelCmd.freq = 2040;//Khz x 2
                    }
                    else
                    {
                        LevelCmd.freq = 50000;//Khz x 2
                    }
                    LevelCmd.step = 0; LevelCmd.num = 1; LevelCmd.smode = 1; break;
                case 2:
                    LevelCmd.level = -2000; //from -20dBm
                    LevelCmd.freq = 400;//from 0.2KHz
                    LevelCmd.step = 200; LevelCmd.num = 35; LevelCmd.smode = 35; break;
            }
            LevelCmd.rep = 0;
            LevelCmd.rxgain = 0;
            LevelCmd.txfreq = 0;
            LevelCmd.tximped = 0;

            SendMeasCmd(LevelCmd);
        }

        protected override void startstop_Click(object sender, System.EventArgs e)
        {
            // Stopping sends MeasCmd with cmd 1, then returns the button, status text and blocked
            // warning to their idle state.
            if (MeasRunning)
            {
                MeasCmd.cmd = 1;
                SendMeasCmd(MeasCmd);
                startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                MeasRunning = false;
                measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
                // Called after each text change so the label is resized to the new string.
                SetLabelSize(measstat);
                blocked.Visible = true;
            }
            else
            {
                // MeasRunning is set before StartMeas, so the next click takes the stop branch.
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                MeasRunning = true;
                StartMeas();
                measstat.Text = txt.GetText(txt.MEASPROGRESSSTR);
                SetLabelSize(measstat);
                blocked.Visible = false;
            }
        }
    }
}
