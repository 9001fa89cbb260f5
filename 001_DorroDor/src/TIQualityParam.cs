/*
 * Builds a read-only screen that lists limit values in four groups (voltages, insulation,
 * resistance difference and capacitance balance), each written as localized name, " = ", number
 * and unit. Group headings go at x 256 and values at x 289, in rows 23 pixels apart, with red
 * vertical lines at x 273 between them. Escape disposes the timer and closes the dialog with
 * Cancel.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class TIQualityParam : TI
    {
        public TIQualityParam()
            : base()
        {
            Name = "TTIQualityParam";

            HeadMenu.Text = txt.GetText(txt.PARAMETERSTR);
            prnscrButton.Visible = true;
            helpButton.Visible = false;
            startstopButton.Visible = false;
            escButton.Visible = true;

            CreateLabel("l1", 14, txt.VOLTAGESSTR, 2, 256, 108);

            // The strings are built once from limit here, so later changes to limit do not update
            // these labels.
            string str1 = txt.GetText(txt.MAXDCSTR) + " = " + limit.maxcc.ToString() + " " + txt.GetText(txt.VOLTSTR);
            string str2 = txt.GetText(txt.MAXAC_ABSTR) + " = " + limit.maxacab.ToString() + " " + txt.GetText(txt.VOLTSTR);
            string str3 = txt.GetText(txt.MAXAC_AB_ESTR) + " = " + limit.maxac.ToString() + " " + txt.GetText(txt.VOLTSTR);

            CreateLabel1("l2", 14, str1, 0, 289, 85);
            CreateLabel1("l3", 14, str2, 0, 289, 108);
            CreateLabel1("l3", 14, str3, 0, 289, 131);

            CreateLabel("l3", 14, txt.INSULATION_STR, 2, 256, 177);
            string str4 = txt.GetText(txt.MIN_RES2STR) + " = " + limit.miniso.ToString() + " " + txt.GetText(txt.MOHMPERKMSTR);
            CreateLabel1("l2", 14, str4, 0, 289, 177);

            // Each heading sits on the middle row of its group, for example y 245 between the rows
            // at 222 and 268.
            CreateLabel("l3", 14, txt.RESDIFFERENCESTR, 2, 256, 245);
            string str5 = txt.GetText(txt.MAXRLSTR) + " = " + limit.maxres.ToString() + " " + txt.GetText(txt.OHMSTR);
            string str6 = txt.GetText(txt.MAXDELTAR1STR) + " = " + limit.maxrdif1.ToString() + " " + txt.GetText(txt.OHMSTR);
            string str7 = txt.GetText(txt.MAXDELTAR2STR) + " = " + limit.maxrdif2.ToString() + " " + txt.GetText(txt.PERCENTSTR);
            CreateLabel1("l2", 14, str5, 0, 289, 222);
            CreateLabel1("l2", 14, str6, 0, 289, 245);
            CreateLabel1("l3", 14, str7, 0, 289, 268);

            CreateLabel("l3", 14, txt.CAPACBALANCESTR, 2, 256, 338);
            string str8 = txt.GetText(txt.MAXCMSTR) + " = " + limit.maxcap.ToString() + " " + txt.GetText(txt.NFSTR);
            string str9 = txt.GetText(txt.MAXDELTAC1STR) + " = " + limit.maxcdif1.ToString() + " " + txt.GetText(txt.NFSTR);
            string str10 = txt.GetText(txt.MAXDELTAC2STR) + " = " + limit.maxcdif2.ToString() + " " + txt.GetText(txt.PERCENTSTR);
            CreateLabel1("l2", 14, str8, 0, 289, 315);
            CreateLabel1("l2", 14, str9, 0, 289, 338);
            CreateLabel1("l3", 14, str10, 0, 289, 361);

            // One line per group; the three-row groups get 63 and the single insulation row gets
            // 20.
            CreateVRedLine(273, 89, 63);
            CreateVRedLine(273, 180, 20);
            CreateVRedLine(273, 226, 63);
            CreateVRedLine(273, 319, 63);
        }
//-------------------------------------------------------------------------------------------------
        protected override void esc_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            // Setting DialogResult on a form opened with ShowDialog closes it and makes ShowDialog
            // return Cancel to the caller.
            DialogResult = DialogResult.Cancel;
        }
    }
}
