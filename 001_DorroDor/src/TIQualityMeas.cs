/*
 * Runs one quality test as its own modal screen: the constructor takes mode, termination and
 * length from the settings it is given, fills the limit table with fixed values, hands the
 * parameters to getmeaspar and starts measuring through MeasStarter. The IsoMeas, CapacMeas and
 * VoltageMeas overrides then copy or derive readings into fixed slots of TI.BRMres.result and
 * redraw the matching display. The parameter key opens TIQualityParam as a nested modal dialog.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class TIQualityMeas : TI
    {
        public CommonForm.All_In_Onestruct qmeas;

        public TIQualityMeas(CommonForm.All_In_Onestruct qualityin)
            : base()
        {
            qmeas.mode = qualityin.mode;
            qmeas.termin = qualityin.termin;
            qmeas.length = qualityin.length;

            Name = "TIQualityMeas";
            HeadMenu.Text = txt.GetText(txt.QUALITYTESTSTR);

            prnscrButton.Visible = true;
            helpButton.Visible = true;
            escButton.Visible = true;
            startstopButton.Visible = false;

            fb6.Enabled = true;
            fb6.Text = txt.GetText(txt.PARAMETERSTR);

            fb6.Click += new EventHandler(fb6_Click);

            // These limits are set to the same fixed values each time the screen is built, before
            // measuring starts; TIQualityParam formats limit fields for display.
            limit.maxcc = 1;
            limit.maxacab = 3;
            limit.maxac = 10;
            limit.miniso = 1000;
            limit.maxres = 1400;
            limit.maxrdif1 = 5;
            limit.maxrdif2 = 10;
            limit.maxcap = 50;
            limit.maxcdif1 = 5;
            limit.maxcdif2 = 10;
            limit.qualif = 1;

            // Modes 1 to 4 become codes 9 to 12 by adding 8; for example mode 3 gives 11.
            getmeaspar(qmeas.termin, (short)(qmeas.mode + 8), qmeas.polar, qmeas.length, qmeas.system);

            // Mode 5 would give 13, so it passes 9 and 12 instead, the codes of mode 1 and mode 4,
            // while other modes pass their own code twice.
            if (qmeas.mode == 5)
                MeasStarter(9, 12);
            else
                MeasStarter((short)(qmeas.mode + 8), (short)(qmeas.mode + 8));
        }
//-------------------------------------------------------------------------------------------------

        protected override void IsoMeas()
        {
            // Turns the readings (MΩ) into GΩ·km by dividing by 1,000,000 and multiplying by the
            // length in metres. Example: 5000 MΩ on 200 m gives 1. With a length of 0 the results
            // are 0.
            TI.BRMres.result[8] = TI.BRMres.result[5]/1000000 * qmeas.length;
            TI.BRMres.result[9] = TI.BRMres.result[6]/1000000 * qmeas.length;
            TI.BRMres.result[10] = TI.BRMres.result[7]/1000000 * qmeas.length;

            displayISO2();
        }
//-------------------------------------------------------------------------------------------------
        protected override void CapacMeas()
        {
            TI.BRMres.result[11] = remres[0];
            TI.BRMres.result[12] = remres[1];
            TI.BRMres.result[13] = remres[2];

            // Slots 14 and 15 are recomputed only when reading 0 is above 1 and otherwise keep
            // earlier values; readings 1 and 2 of 52 and 48 give 4 and 4 / 100 = 0.04.
            if (remres[0] > 1)
            {
                TI.BRMres.result[14] = Math.Abs(remres[1] - remres[2]);
                TI.BRMres.result[15] = TI.BRMres.result[14] / (remres[1] + remres[2]);
            }
            displayCapac();

        }
//-------------------------------------------------------------------------------------------------
        protected override void VoltageMeas()
        {
            TI.BRMres.result[16] = remres[0];
            TI.BRMres.result[17] = remres[1];
            TI.BRMres.result[18] = remres[2];
            TI.BRMres.result[19] = remres[3];
            TI.BRMres.result[20] = remres[4];
            TI.BRMres.result[21] = remres[5];

            displayVolt();
        }
        //-------------------------------------------------------------------------------------------------

        void fb1_Click(object sender, EventArgs e)
        {
        }
        //-------------------------------------------------------------------------------------------------

        void fb6_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the parameter screen closes, for example through its escape
            // handler.
            TIQualityParam parm = new TIQualityParam();
            parm.ShowDialog();
            parm = null;

        }
        //-------------------------------------------------------------------------------------------------

    }

}
