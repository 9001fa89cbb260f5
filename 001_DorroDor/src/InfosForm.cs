/*
 * Builds a read-only information screen for a measurement record, with a left column of caption
 * labels and a right column of value labels filled from the shared MeasForm.LMSetup1 and LMSetup2
 * settings. It reuses the MeasForm frame, hiding the function buttons and keeping only
 * print-screen and escape. A running row counter positions the captions, while a separate loop
 * positions the values. Both apply the same blank-row gaps, so each value lines up with its
 * caption. Extra slave-device rows are added only when a slave type is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    class InfosForm : MeasForm
    {
        /// <summary>
        /// Row counter for the caption column: each caption's Y is ypos + ystep * stepcount, and a
        /// double increment leaves a blank row.
        /// </summary>
        int stepcount;
        int xpos = 260;
        int ypos = 86;
        int ystep = 25;
        /// <summary>
        /// Eleven slots per column: rows 0 to 7 hold the fixed fields and rows 8 to 10 the optional
        /// slave fields.
        /// </summary>
        Label[] rName = new Label[11];
        Label[] Val = new Label[11];

        public InfosForm()
        {
            this.Name = "InfosForm";
            this.fb1.Visible = false;
            this.fb2.Visible = false;
            this.fb3.Visible = false;
            this.fb4.Visible = false;
            this.fb5.Visible = false;
            this.fb6.Visible = false;
            this.prnscrButton.Visible = true;
            this.helpButton.Visible = false;
            this.escButton.Visible = true;
            this.startstopButton.Visible = false;
            this.infoButton.Visible = false;

            HeadMenu.Text = txt.GetText(txt.DEVICEINFOSTR);
            rName[0] = CreateLabel1("n0", 14f, txt.GetText(txt.RESULTFILESTR) + ":", 2, xpos, ypos + ystep * stepcount);
            stepcount++;
            stepcount++;
            rName[1] = CreateLabel1("n1", 14f, txt.GetText(txt.MEASURINGMODESTR) + ":", 2, xpos, ypos + ystep * stepcount);
            stepcount++;
            rName[2] = CreateLabel1("n2", 14f, txt.GetText(txt.TIMESTR) + ":", 2, xpos, ypos + ystep * stepcount);
            stepcount++;
            rName[3] = CreateLabel1("n3", 14f, txt.GetText(txt.OPERATOSNAMESTR) + ":", 2, xpos, ypos + ystep * stepcount);
            stepcount++;
            stepcount++;
            rName[4] = CreateLabel1("n4", 14f, txt.GetText(txt.NAMESTR) + ":", 2, xpos, ypos + ystep * stepcount);
            stepcount++;
            rName[5] = CreateLabel1("n4", 14f, txt.GetText(txt.SERNUMSTR) + ":", 2, xpos, ypos + ystep * stepcount);
            stepcount++;
            rName[6] = CreateLabel1("n5", 14f, txt.GetText(txt.SWVERSIONSTR) + ":", 2, xpos, ypos + ystep * stepcount);
            stepcount++;
            rName[7] = CreateLabel1("n6", 14f, txt.GetText(txt.SUBVERSTR) + ":", 2, xpos, ypos + ystep * stepcount);
            stepcount++;
            stepcount++;
            // Value rows are laid out apart from stepcount, and the extra ystep after rows 0, 3
            // and 7 mirrors the double increments above. Example: Val[4] sits at 86+50+25+25+50 =
            // 236, the same as rName[4] at 86 + 25*6.
            int m2 = ypos;
            for (int i = 0; i < 11; i = i + 1)
            {
                Val[i] = CreateLabel1("v" + i.ToString("00"), 14f, "", 0, xpos + 4, m2);
                if (i == 1)
                {
                    // Row 1 shows the long measuring-mode name, so it is wider than the other
                    // value labels.
                    Val[i].ClientSize = new Size(490, 24);
                }
                else
                {
                    Val[i].ClientSize = new Size(350, 24);
                }
                if (i == 0 || i == 3 || i == 7)
                {
                    m2 += ystep;
                }
                m2 += ystep;
            }

            Val[0].Text = MeasForm.LMSetup2.resfilename;
            Val[1].Text = FFiles.GetLongName(MeasForm.LMSetup1.MeasId);
            Val[2].Text = MeasForm.LMSetup1.date;
            Val[3].Text = MeasForm.LMSetup2.operatorname;
            // A blank or single-space operator name also clears its caption, so the whole row
            // looks empty.
            if (Val[3].Text == "" | Val[3].Text == " ")
            {
                rName[3].Text = "";
            }
            Val[4].Text = MeasForm.LMSetup2.name;
            Val[5].Text = MeasForm.LMSetup2.sernum;
            Val[6].Text = MeasForm.LMSetup2.swver;
            Val[7].Text = MeasForm.LMSetup2.subver;
            // Slave rows appear only for a nonzero slave type. Val[8] to Val[10] already exist
            // from the loop, so only their captions are created here.
            if (MeasForm.LMSetup2.slavetype != 0)
            {
                rName[8] = CreateLabel1("n7", 14f, txt.GetText(txt.SLAVETYPESTR) + ":", 2, xpos, ypos + ystep * stepcount);
                stepcount++;
                switch (MeasForm.LMSetup2.slavetype)
                {
                    case 1:
                        Val[8].Text = txt.GetText(txt.ELC30STR);
                        // For type 1 the constructor returns here, so no slave serial number or
                        // software version rows are added.
                        return;
                    case 2:
                        Val[8].Text = txt.GetText(txt.ECFL30SSTR);
                        break;
                    case 3:
                        Val[8].Text = txt.GetText(txt.TALRIVIO35STR);
                        break;
                    case 4:
                        Val[8].Text = txt.GetText(txt.OTHERSSTR);
                        break;
                }
                // row advances only when a serial number is shown, so the software version lands
                // in row 9, or in row 10 when a serial number is present.
                int row = 9;
                if (MeasForm.LMSetup2.slavesernum != "" && MeasForm.LMSetup2.slavesernum != null)
                {
                    Val[row].Text = MeasForm.LMSetup2.slavesernum;
                    rName[row] = CreateLabel1("n8", 14f, txt.GetText(txt.SERNUMSTR) + ":", 2, xpos, ypos + ystep * stepcount);
                    row++;
                    stepcount++;
                }
                // The numeric version wins; the text version is used only when the number is 0 and
                // the text is not empty.
                if (MeasForm.LMSetup2.slaveswver != 0)
                {
                    rName[row] = CreateLabel1("n9", 14f, txt.GetText(txt.SWVERSIONSTR) + ":", 2, xpos, ypos + ystep * stepcount);
                    stepcount++;
                    Val[row].Text = MeasForm.LMSetup2.slaveswver.ToString("0");
                }
                else if (MeasForm.LMSetup2.slaveswvertxt != "")
                {
                    rName[row] = CreateLabel1("n9", 14f, txt.GetText(txt.SWVERSIONSTR) + ":", 2, xpos, ypos + ystep * stepcount);
                    stepcount++;
                    Val[row].Text = MeasForm.LMSetup2.slaveswvertxt;
                }
            }
        }

        protected override void esc_Click(object sender, EventArgs e)
        {
            // Disposes the inherited timer before setting DialogResult, which closes the form when
            // it is shown modally.
            this.timer1.Dispose();
            base.DialogResult = DialogResult.Cancel;
        }

        protected override void prnscr_Click(object sender, EventArgs e)
        {
            PrintSzkrin(FFiles.GetShortName(14));
        }
    }
}
