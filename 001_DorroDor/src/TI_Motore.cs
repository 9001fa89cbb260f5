/*
 * Shows a form where the user enters the lengths of up to eleven cable sections and reads back
 * each section's attenuation, the column subtotals, the grand totals and limit warnings. Each of
 * the eleven buttons opens a modal numeric prompt. A matching TypeN method then reads the entered
 * value, picks a per-kilometre coefficient for the reference frequency in motore.fref, and stores
 * the section loss in hundredths of a dB. Every change ends in Summa, which recomputes totals and
 * colours over-limit values red, and then Graph, which fits two three-point attenuation curves
 * over five fixed frequencies. All working data lives in the motore field, which callers read and
 * replace through Getparams and Setparams.
 */
namespace DorroDor
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Cable attenuation form built on MeasForm, whose CreateTxtButton, CreateLabel, CreateLabel1
    /// and SetLabelSize helpers, HeadMenu and toolbar buttons are used unqualified throughout.
    /// </summary>
    class TI_Motore : MeasForm
    {
        /// <summary>
        /// Labels for the eleven section lengths entered in metres. Indices 0 to 6 are placed in
        /// the left column and 7 to 10 in the right, each on the same row as its button.
        /// </summary>
        private System.Windows.Forms.Label length0;
        private System.Windows.Forms.Label length1;
        private System.Windows.Forms.Label length2;
        private System.Windows.Forms.Label length3;
        private System.Windows.Forms.Label length4;
        private System.Windows.Forms.Label length5;
        private System.Windows.Forms.Label length6;
        private System.Windows.Forms.Label length7;
        private System.Windows.Forms.Label length8;
        private System.Windows.Forms.Label length9;
        private System.Windows.Forms.Label length10;
        /// <summary>
        /// sublength1 and sublength2 show the left and right column length sums, and totallength
        /// shows their sum; Summa rewrites all three.
        /// </summary>
        private System.Windows.Forms.Label sublength1;
        private System.Windows.Forms.Label sublength2;
        private System.Windows.Forms.Label totallength;
        /// <summary>
        /// warning is shown when the total length exceeds 30000 and warning2 when the total loss
        /// exceeds 120; both start hidden through Clear.
        /// </summary>
        private System.Windows.Forms.Label warning;
        private System.Windows.Forms.Label warning2;

        /// <summary>
        /// Loss labels show the matching loss field divided by 100 with two decimals, so the stored
        /// hundredths of a dB read as dB.
        /// </summary>
        private System.Windows.Forms.Label loss0;
        private System.Windows.Forms.Label loss1;
        private System.Windows.Forms.Label loss2;
        private System.Windows.Forms.Label loss3;
        private System.Windows.Forms.Label loss4;
        private System.Windows.Forms.Label loss5;
        private System.Windows.Forms.Label loss6;
        private System.Windows.Forms.Label loss7;
        private System.Windows.Forms.Label loss8;
        private System.Windows.Forms.Label loss9;
        private System.Windows.Forms.Label loss10;
        private System.Windows.Forms.Label subloss1;
        private System.Windows.Forms.Label subloss2;
        private System.Windows.Forms.Label totalloss;
        private System.Windows.Forms.Label fref;


        /// <summary>
        /// Shared working state: every TypeN method, Summa and Graph read and write fields of this
        /// one value, and Getparams and Setparams expose it.
        /// </summary>
        public motorestruct motore;

        /// <summary>
        /// Builds the static screen: eleven input buttons, one label per section length and loss,
        /// subtotal and total labels, column captions and two hidden red warnings. The initial
        /// label texts come from motore as it stands before Clear runs. Clear then zeroes only the
        /// data, so those starting texts stay until ShowResult or a TypeN call rewrites them.
        /// </summary>
        public TI_Motore()
        {
            this.Name = "TI_Motore";
            this.HeadMenu.Text = txt.GetText(txt.CALC_ATTSTR);

            // Only the first of the fb buttons stays enabled; fb2 to fb6 are disabled on this
            // form.
            this.fb2.Enabled = false;
            this.fb3.Enabled = false;
            this.fb4.Enabled = false;
            this.fb5.Enabled = false;
            this.fb6.Enabled = false;

            this.prnscrButton.Visible = true;
            this.helpButton.Visible = true;
            this.startstopButton.Visible = false;
            this.escButton.Visible = true;

            // The left column of seven buttons, 35 pixels apart from y 96 to y 306, drives
            // sections 0 to 6 through b0_Click to b6_Click. The control names (b16, b6, b7…) do
            // not follow the section index, so follow the handler rather than the name.
            this.CreateTxtButton("b16", txt.G_04_1031_STR, 21, 96, 185, 32, new System.EventHandler(this.b0_Click));
            this.CreateTxtButton("b6", txt.G_06_1031_33_STR, 21, 131, 185, 32, new System.EventHandler(this.b1_Click));
            this.CreateTxtButton("b7", txt.G_07_1031_STR, 21, 166, 185, 32, new System.EventHandler(this.b2_Click));
            this.CreateTxtButton("b8", txt.G_09_1031_33_STR, 21, 201, 185, 32, new System.EventHandler(this.b3_Click));
            this.CreateTxtButton("b9", txt.G_04_1240_STR, 21, 236, 185, 32, new System.EventHandler(this.b4_Click));
            this.CreateTxtButton("b10", txt.G_06_1240_1285_STR, 21, 271, 185, 32, new System.EventHandler(this.b5_Click));
            this.CreateTxtButton("b11", txt.G_VECCHI_STR, 21, 306, 185, 32, new System.EventHandler(this.b6_Click));
            // Right-column buttons at x 343 drive sections 7 to 10 on rows y 96 to 201, the same
            // rows as the right-hand length and loss labels.
            this.CreateTxtButton("b12", txt.G_061341_STR, 343, 96, 185, 32, new System.EventHandler(this.b7_Click));
            this.CreateTxtButton("b13", txt.G_1_1221_STR, 343, 131, 185, 32, new System.EventHandler(this.b8_Click));
            this.CreateTxtButton("b14", txt.G_125_1074_STR, 343, 166, 185, 32, new System.EventHandler(this.b9_Click));
            this.CreateTxtButton("b15", txt.G_05_1341_STR, 343, 201, 185, 32, new System.EventHandler(this.b10_Click));

            // freq. indication
            string fref1 = motore.fref.ToString("F0");
            // The frequency value label sits at y 409 beside its caption; ShowResult later appends
            // the kHz unit to it.
            this.fref = CreateLabel1("l2", 14f, fref1, 0, 400, 409);
            // left column

            string length0S = (motore.length0).ToString("F0");
            // Left-column length labels sit at x 260, four pixels below their button's top, for
            // example y 100 for the button at y 96.
            this.length0 = CreateLabel1("l2", 14f, length0S, 2, 260, 100);

            string length1S = (motore.length1).ToString("F0");
            this.length1 = CreateLabel1("l2", 14f, length1S, 2, 260, 135);

            string length2S = (motore.length2).ToString("F0");
            this.length2 = CreateLabel1("l2", 14f, length2S, 2, 260, 170);

            string length3S = (motore.length3).ToString("F0");
            this.length3 = CreateLabel1("l2", 14f, length3S, 2, 260, 205);

            string length4S = (motore.length4).ToString("F0");
            this.length4 = CreateLabel1("l2", 14f, length4S, 2, 260, 240);

            string length5S = (motore.length5).ToString("F0");
            this.length5 = CreateLabel1("l2", 14f, length5S, 2, 260, 275);

            string length6S = (motore.length6).ToString("F0");
            this.length6 = CreateLabel1("l2", 14f, length6S, 2, 260, 310);

            string length7S = (motore.length7).ToString("F0");
            // Sections 7 to 10 continue in the right column at x 582.
            this.length7 = CreateLabel1("l2", 14f, length7S, 2, 582, 100);

            string length8S = (motore.length8).ToString("F0");
            this.length8 = CreateLabel1("l2", 14f, length8S, 2, 582, 135);

            string length9S = (motore.length9).ToString("F0");
            this.length9 = CreateLabel1("l2", 14f, length9S, 2, 582, 170);

            string length10S = (motore.length10).ToString("F0");
            this.length10 = CreateLabel1("l2", 14f, length10S, 2, 582, 205);

            // right column				
            float dbv0 = (float)motore.loss0 / (float)100;
            // Loss fields hold hundredths of a dB, so a stored 400 appears as 4.00. Loss labels
            // sit 65 pixels to the right of their length labels (x 325 on the left, 647 on the
            // right).
            string loss0S = dbv0.ToString("F2");
            this.loss0 = CreateLabel1("l1", 14f, loss0S, 2, 325, 100);

            float dbv1 = (float)motore.loss1 / (float)100;
            string loss1S = dbv1.ToString("F2");
            this.loss1 = CreateLabel1("l1", 14f, loss1S, 2, 325, 135);

            float dbv2 = (float)motore.loss2 / (float)100;
            string loss2S = dbv2.ToString("F2");
            this.loss2 = CreateLabel1("l1", 14f, loss2S, 2, 325, 170);

            float dbv3 = (float)motore.loss3 / (float)100;
            string loss3S = dbv3.ToString("F2");
            this.loss3 = CreateLabel1("l1", 14f, loss3S, 2, 325, 205);

            float dbv4 = (float)motore.loss4 / (float)100;
            string loss4S = dbv4.ToString("F2");
            this.loss4 = CreateLabel1("l1", 14f, loss4S, 2, 325, 240);

            float dbv5 = (float)motore.loss5 / (float)100;
            string loss5S = dbv5.ToString("F2");
            this.loss5 = CreateLabel1("l1", 14f, loss5S, 2, 325, 275);

            float dbv6 = (float)motore.loss6 / (float)100;
            string loss6S = dbv6.ToString("F2");
            this.loss6 = CreateLabel1("l1", 14f, loss6S, 2, 325, 310);

            float dbv7 = (float)motore.loss7 / (float)100;
            string loss7S = dbv7.ToString("F2");
            // Right-column losses begin here, at x 647 on the same rows as lengths 7 to 10.
            this.loss7 = CreateLabel1("l1", 14f, loss7S, 2, 647, 100);

            float dbv8 = (float)motore.loss8 / (float)100;
            string loss8S = dbv8.ToString("F2");
            this.loss8 = CreateLabel1("l1", 14f, loss8S, 2, 647, 135);

            float dbv9 = (float)motore.loss9 / (float)100;
            string loss9S = dbv9.ToString("F2");
            this.loss9 = CreateLabel1("l1", 14f, loss9S, 2, 647, 170);

            float dbv10 = (float)motore.loss10 / (float)100;
            string loss10S = dbv10.ToString("F2");
            this.loss10 = CreateLabel1("l1", 14f, loss10S, 2, 647, 205);

            // left & right
            string sublength1S = (motore.sublength1).ToString("F0");
            // The left subtotal goes under the left column at y 351. The right subtotal sits at y
            // 240, just below section 10. The grand totals share row 351 on the right side.
            this.sublength1 = CreateLabel1("l2", 14f, sublength1S, 2, 260, 351);

            string sublength2S = (motore.sublength2).ToString("F0");
            this.sublength2 = CreateLabel1("l2", 14f, sublength2S, 2, 582, 240);

            string totallengthS = (motore.totallength).ToString("F0");
            this.totallength = CreateLabel1("l2", 14f, totallengthS, 2, 582, 351);


            float dbv21 = (float)motore.subloss1 / (float)100;
            string subloss1S = dbv21.ToString("F2");
            this.subloss1 = CreateLabel1("l1", 14f, subloss1S, 2, 325, 351);

            float dbv22 = (float)motore.subloss2 / (float)100;
            string subloss2S = dbv22.ToString("F2");
            this.subloss2 = CreateLabel1("l1", 14f, subloss2S, 2, 647, 240);

            float dbv2T = (float)motore.totalloss / (float)100;
            string totallossS = dbv2T.ToString("F2");
            this.totalloss = CreateLabel1("l1", 14f, totallossS, 2, 647, 351);

            // columns' titles
            this.CreateLabel("l2", 14f, txt.NETWORKCABLESTR, 1, 113, 67);
            // Column captions: a section caption over each column, then a length caption and a dB
            // caption above the length and loss labels of that column.
            this.CreateLabel("l1", 14f, txt.LMSTR, 1, 240, 65);
            this.CreateLabel("l4", 14f, txt.DBSTR, 1, 300, 65);
            this.CreateLabel("l5", 14f, txt.SUBSCRIBERCABLESTR, 1, 437, 65);
            this.CreateLabel("l4", 14f, txt.LMSTR, 1, 564, 65);
            this.CreateLabel("l5", 14f, txt.DBSTR, 1, 624, 65);

            //total lines
            this.CreateLabel("l1", 14f, txt.SUBTOTALSTR, 2, 200, 351);
            this.CreateLabel("l2", 14f, txt.SUBTOTALSTR, 2, 520, 240);
            // The grand-total block has its own caption and its own length and dB captions above
            // row 351.
            this.CreateLabel("l2", 14f, txt.EXCH_SUBSSTR, 1, 562, 305);
            this.CreateLabel("l1", 14f, txt.LMSTR, 1, 562, 328);
            this.CreateLabel("l4", 14f, txt.DBSTR, 1, 624, 328);
            this.CreateLabel("l4", 14f, txt.TOTALSTR, 2, 520, 351);


            this.CreateLabel("l4", 14f, txt.FREQENCY2STR, 2, 400, 409);
            // warning
            this.warning = this.CreateLabel("l1", 14f, txt.EMPTY_BUTTON_2STR, 0, 520, 386);
            // The warning label is created with a placeholder text and then given the long-line
            // message. SetLabelSize is called after the text change, as it is after every text
            // change in this class.
            this.warning.Text = txt.GetText(txt.LINELONGSTR);
            base.SetLabelSize(this.warning);
            this.warning.ForeColor = Const.REDCOLOR;

            // The second warning, for total loss, sits in row 409 to the right of the frequency
            // caption and value.
            this.warning2 = this.CreateLabel("l1", 14f, txt.EMPTY_BUTTON_2STR, 0, 520, 409);
            this.warning2.Text = txt.GetText(txt.ATTLONGSTR);
            base.SetLabelSize(this.warning2);
            this.warning2.ForeColor = Const.REDCOLOR;

            // Clear dereferences warning and warning2, so this call must stay after both labels
            // are created.
            this.Clear();
        }

        /// <summary>
        /// Replaces the whole working structure. No label is refreshed here, so ShowResult must
        /// follow for the screen, totals and model to reflect the new data.
        /// </summary>
        public void Setparams(motorestruct test)
        {
            this.motore = test;
        }
        /// <summary>
        /// Returns the working structure, including totals and model coefficients as last computed
        /// by Summa and Graph. After an over-limit result, the totals Summa left in it are zero.
        /// </summary>
        public motorestruct Getparams()
        {
            return this.motore;
        }

        /// <summary>
        /// Zeroes the section lengths and losses, the five per-frequency sums db1 to db5, both
        /// coefficient sets and all totals, and hides both warnings. fref, mode and fr1 to fr5 are
        /// left untouched, and no label text is rewritten.
        /// </summary>
        public void Clear()
        {
            this.motore.db1 = 0;
            this.motore.db2 = 0;
            this.motore.db3 = 0;
            this.motore.db4 = 0;
            this.motore.db5 = 0;
            this.motore.A1 = 0;
            this.motore.B1 = 0;
            this.motore.C1 = 0;
            this.motore.A2 = 0;
            this.motore.B2 = 0;
            this.motore.C2 = 0;
            this.motore.length0 = 0;
            this.motore.length1 = 0;
            this.motore.length2 = 0;
            this.motore.length3 = 0;
            this.motore.length4 = 0;
            this.motore.length5 = 0;
            this.motore.length6 = 0;
            this.motore.length7 = 0;
            this.motore.length8 = 0;
            this.motore.length9 = 0;
            this.motore.length10 = 0;
            this.motore.sublength1 = 0;
            this.motore.sublength2 = 0;
            this.motore.totallength = 0;

            this.motore.loss0 = 0;
            this.motore.loss1 = 0;
            this.motore.loss2 = 0;
            this.motore.loss3 = 0;
            this.motore.loss4 = 0;
            this.motore.loss5 = 0;
            this.motore.loss6 = 0;
            this.motore.loss7 = 0;
            this.motore.loss8 = 0;
            this.motore.loss9 = 0;
            this.motore.loss10 = 0;
            this.motore.subloss1 = 0;
            this.motore.subloss2 = 0;
            this.motore.totalloss = 0;

            this.warning.Visible = false;
            this.warning2.Visible = false;
        }

        /// <summary>
        /// Rewrites every section length and loss label and the frequency label from motore. It
        /// then calls Summa, so subtotals and totals already held in motore are recomputed from the
        /// sections rather than shown as they were.
        /// </summary>
        public void ShowResult()
        {
            this.length0.Text = motore.length0.ToString("F0");
            SetLabelSize(this.length0);

            this.length1.Text = motore.length1.ToString("F0");
            SetLabelSize(this.length1);

            this.length2.Text = motore.length2.ToString("F0");
            SetLabelSize(this.length2);

            this.length3.Text = motore.length3.ToString("F0");
            SetLabelSize(this.length3);

            this.length4.Text = motore.length4.ToString("F0");
            SetLabelSize(this.length4);

            this.length5.Text = motore.length5.ToString("F0");
            SetLabelSize(this.length5);

            this.length6.Text = motore.length6.ToString("F0");
            SetLabelSize(this.length6);

            this.length7.Text = motore.length7.ToString("F0");
            SetLabelSize(this.length7);

            this.length8.Text = motore.length8.ToString("F0");
            SetLabelSize(this.length8);

            this.length9.Text = motore.length9.ToString("F0");
            SetLabelSize(this.length9);

            this.length10.Text = motore.length10.ToString("F0");
            SetLabelSize(this.length10);

            this.loss0.Text = (motore.loss0 / (float)100).ToString("F2");
            SetLabelSize(this.loss0);

            this.loss1.Text = (motore.loss1 / (float)100).ToString("F2");
            SetLabelSize(this.loss1);

            this.loss2.Text = (motore.loss2 / (float)100).ToString("F2");
            SetLabelSize(this.loss2);

            this.loss3.Text = (motore.loss3 / (float)100).ToString("F2");
            SetLabelSize(this.loss3);

            this.loss4.Text = (motore.loss4 / (float)100).ToString("F2");
            SetLabelSize(this.loss4);

            this.loss5.Text = (motore.loss5 / (float)100).ToString("F2");
            SetLabelSize(this.loss5);

            this.loss6.Text = (motore.loss6 / (float)100).ToString("F2");
            SetLabelSize(this.loss6);

            this.loss7.Text = (motore.loss7 / (float)100).ToString("F2");
            SetLabelSize(this.loss7);

            this.loss8.Text = (motore.loss8 / (float)100).ToString("F2");
            SetLabelSize(this.loss8);

            this.loss9.Text = (motore.loss9 / (float)100).ToString("F2");
            SetLabelSize(this.loss9);

            this.loss10.Text = (motore.loss10 / (float)100).ToString("F2");
            SetLabelSize(this.loss10);

            // This is the only place that adds the kHz unit; the constructor's label shows the
            // bare number.
            this.fref.Text = motore.fref.ToString("F0") + " kHz";
            SetLabelSize(this.fref);
            Summa();
        }

        /// <summary>
        /// Recomputes subtotals and totals from the section fields and writes them in white. It
        /// then repaints red any value over its limit, shows the matching warning, and finally
        /// calls Graph. Every TypeN method and ShowResult end here, so this runs after each single
        /// change.
        /// </summary>
        private void Summa()
        {
            // Both warnings are hidden first, so a total that has dropped back under its limit
            // clears its warning on the next pass.
            warning.Visible = false;
            warning2.Visible = false;

            // cavo utente
            motore.sublength1 = motore.length0 + motore.length1 + motore.length2 + motore.length3 + motore.length4 + motore.length5 + motore.length6;

            // cavo abbonato
            motore.sublength2 = motore.length7 + motore.length8 + motore.length9 + motore.length10;

            //lunghezza totale
            motore.totallength = motore.sublength1 + motore.sublength2;

            // Example: sections 0 to 6 summing to 20000 m and sections 7 to 10 to 12000 m give
            // subtotals of 20000 and 12000 and a total of 32000.
            sublength1.Text = motore.sublength1.ToString("F0");
            SetLabelSize(this.sublength1);
            sublength1.ForeColor = Const.WHITETXTCOLOR;
            sublength2.Text = motore.sublength2.ToString("F0");
            SetLabelSize(this.sublength2);
            sublength2.ForeColor = Const.WHITETXTCOLOR;
            totallength.Text = motore.totallength.ToString("F0");
            SetLabelSize(this.totallength);
            totallength.ForeColor = Const.WHITETXTCOLOR;

            // db per cavo singolo

            // cavo utente
            motore.subloss1 = (motore.loss0 + motore.loss1 + motore.loss2 + motore.loss3 + motore.loss4 + motore.loss5 + motore.loss6) / (float)100;

            // cavo abbonato
            motore.subloss2 = (motore.loss7 + motore.loss8 + motore.loss9 + motore.loss10) / (float)100;

            //perdita totale
            motore.totalloss = motore.subloss1 + motore.subloss2;

            // Section losses are in hundredths of a dB, but the subtotals above are divided by
            // 100, so subloss1, subloss2 and totalloss are in dB. Left losses of 400 and 250 with
            // the rest zero give subloss1 = 6.5, shown as 6.50.
            subloss1.Text = motore.subloss1.ToString("F2");
            SetLabelSize(this.subloss1);
            subloss1.ForeColor = Const.WHITETXTCOLOR;
            subloss2.Text = motore.subloss2.ToString("F2");
            SetLabelSize(this.subloss2);
            subloss2.ForeColor = Const.WHITETXTCOLOR;
            totalloss.Text = motore.totalloss.ToString("F2");
            SetLabelSize(this.totalloss);
            totalloss.ForeColor = Const.WHITETXTCOLOR;

            // Each length over 30000 turns red, but only the total length also raises the
            // long-line warning. The text is written again unchanged; only the colour differs from
            // the white pass. In the 32000 m example, only the total turns red and warning
            // appears.
            if (motore.sublength1 > 30000)
            {
                sublength1.Text = motore.sublength1.ToString("F0");
                SetLabelSize(this.sublength1);
                sublength1.ForeColor = Const.REDTXTCOLOR;
            }
            if (motore.sublength2 > 30000)
            {
                sublength2.Text = motore.sublength2.ToString("F0");
                SetLabelSize(this.sublength2);
                sublength2.ForeColor = Const.REDTXTCOLOR;
            }
            if (motore.totallength > 30000)
            {
                totallength.Text = motore.totallength.ToString("F0");
                SetLabelSize(this.totallength);
                totallength.ForeColor = Const.REDTXTCOLOR;
                warning.Visible = true;
            }
            // The loss limit of 120 applies to the dB-scaled subtotals. Only totalloss above 120
            // shows warning2; a subtotal alone only turns red.
            if (motore.subloss1 > 120)
            {
                subloss1.Text = motore.subloss1.ToString("F2");
                SetLabelSize(this.subloss1);
                subloss1.ForeColor = Const.REDTXTCOLOR;
            }
            if (motore.subloss2 > 120)
            {
                subloss2.Text = motore.subloss2.ToString("F2");
                SetLabelSize(this.subloss2);
                subloss2.ForeColor = Const.REDTXTCOLOR;
            }
            if (motore.totalloss > 120)
            {
                totalloss.Text = motore.totalloss.ToString("F2");
                SetLabelSize(this.totalloss);
                totalloss.ForeColor = Const.REDTXTCOLOR;
                warning2.Visible = true;
            }
            // When the left loss subtotal exceeds 120 or the total length exceeds 30000, all six
            // summary fields are zeroed. This happens after the labels were written, so the screen
            // still shows the red values while Getparams returns zeros. A right subtotal or total
            // loss over 120 on its own does not trigger this reset.
            if ((motore.subloss1 > 120) || (motore.totallength > 30000))
            {
                motore.subloss1 = 0;
                motore.subloss2 = 0;
                motore.totalloss = 0;
                motore.sublength1 = 0;
                motore.sublength2 = 0;
                motore.totallength = 0;
            }

            // Graph reads only the section lengths, so the reset above does not change the fitted
            // model.
            Graph();

        }

        /// <summary>
        /// Opens the numeric prompt as a modal dialog, with the engine title, a length prompt and a
        /// metre unit; ShowDialog blocks until it closes. The value is not returned here. The
        /// following TypeN call reads it from var.SimpleInputInt, which is why every click handler
        /// calls this first.
        /// </summary>
        private void TipeIn()
        {
            SimpleInput si = new SimpleInput(txt.GetText(txt.ENGINESTR), txt.GetText(txt.LENGTHSTR), txt.GetText(txt.METERSTR), true, false, 0, 9999, 0);
            si.ShowDialog();
            si = null;
        }

        /// <summary>
        /// Stores the prompted length for section 0, derives its loss from a coefficient chosen by
        /// motore.fref, refreshes both labels and recomputes the totals. Coefficients are in
        /// hundredths of a dB per kilometre: at 150 kHz a 500 m entry gives 1100 * 500 / 1000 =
        /// 550, shown as 5.50.
        /// </summary>
        private void Type0()
        {           
            motore.length0 = var.SimpleInputInt;
            this.length0.Text = motore.length0.ToString("F0");
            SetLabelSize(this.length0);
            // An fref other than 40, 150, 300, 1024 or 4000 matches no case and leaves the loss at
            // its previous value. The five coefficients must equal the length0 terms of db1 to db5
            // in Graph, or the section losses and the fitted model disagree.
            switch (motore.fref)
            {
                case 40:
                    motore.loss0 = 800 * motore.length0 / 1000;
                    break;
                case 150:
                    motore.loss0 = 1100 * motore.length0 / 1000;
                    break;
                case 300:
                    motore.loss0 = 1400 * motore.length0 / 1000;
                    break;
                case 1024:
                    motore.loss0 = 2800 * motore.length0 / 1000;
                    break;
                case 4000:
                    motore.loss0 = 5800 * motore.length0 / 1000;
                    break;
            }
            // The loss is written before Summa runs, because Summa reads all eleven loss fields to
            // build the subtotals.
            this.loss0.Text = (motore.loss0 / (float)100).ToString("F2");
            SetLabelSize(this.loss0);
            Summa();

        }

        /// <summary>
        /// Same flow for section 1 with its own table. At 40 kHz, a 1000 m entry gives 430 * 1000 /
        /// 1000 = 430, shown as 4.30.
        /// </summary>
        private void Type1()
        {            
            motore.length1 = var.SimpleInputInt;
            this.length1.Text = motore.length1.ToString("F0");
            SetLabelSize(this.length1);
            switch (motore.fref)
            {
                case 40:
                    motore.loss1 = 430 * motore.length1 / 1000;
                    break;
                case 150:
                    motore.loss1 = 700 * motore.length1 / 1000;
                    break;
                case 300:
                    motore.loss1 = 1000 * motore.length1 / 1000;
                    break;
                case 1024:
                    motore.loss1 = 2000 * motore.length1 / 1000;
                    break;
                case 4000:
                    motore.loss1 = 4200 * motore.length1 / 1000;
                    break;
            }
            this.loss1.Text = (motore.loss1 / (float)100).ToString("F2");
            SetLabelSize(this.loss1);
            Summa();

        }

        /// <summary>
        /// Section 2. At 4000 kHz, a 250 m entry gives 3800 * 250 / 1000 = 950, shown as 9.50.
        /// </summary>
        private void Type2()
        {           
            motore.length2 = var.SimpleInputInt;
            this.length2.Text = motore.length2.ToString("F0");
            SetLabelSize(this.length2);
            switch (motore.fref)
            {
                case 40:
                    motore.loss2 = 370 * motore.length2 / 1000;
                    break;
                case 150:
                    motore.loss2 = 630 * motore.length2 / 1000;
                    break;
                case 300:
                    motore.loss2 = 900 * motore.length2 / 1000;
                    break;
                case 1024:
                    motore.loss2 = 1800 * motore.length2 / 1000;
                    break;
                case 4000:
                    motore.loss2 = 3800 * motore.length2 / 1000;
                    break;
            }
            this.loss2.Text = (motore.loss2 / (float)100).ToString("F2");
            SetLabelSize(this.loss2);
            Summa();

        }

        /// <summary>
        /// Section 3 has the lowest coefficients of the left column. At 300 kHz, 2000 m gives 700 *
        /// 2000 / 1000 = 1400, shown as 14.00.
        /// </summary>
        private void Type3()
        {           
            motore.length3 = var.SimpleInputInt;
            this.length3.Text = motore.length3.ToString("F0");
            SetLabelSize(this.length3);
            switch (motore.fref)
            {
                case 40:
                    motore.loss3 = 230 * motore.length3 / 1000;
                    break;
                case 150:
                    motore.loss3 = 480 * motore.length3 / 1000;
                    break;
                case 300:
                    motore.loss3 = 700 * motore.length3 / 1000;
                    break;
                case 1024:
                    motore.loss3 = 1400 * motore.length3 / 1000;
                    break;
                case 4000:
                    motore.loss3 = 2900 * motore.length3 / 1000;
                    break;
            }
            this.loss3.Text = (motore.loss3 / (float)100).ToString("F2");
            SetLabelSize(this.loss3);
            Summa();

        }

        /// <summary>
        /// Section 4. At 1024 kHz, 100 m gives 2400 * 100 / 1000 = 240, shown as 2.40.
        /// </summary>
        private void Type4()
        {            
            motore.length4 = var.SimpleInputInt;
            this.length4.Text = motore.length4.ToString("F0");
            SetLabelSize(this.length4);
            switch (motore.fref)
            {
                case 40:
                    motore.loss4 = 750 * motore.length4 / 1000;
                    break;
                case 150:
                    motore.loss4 = 1000 * motore.length4 / 1000;
                    break;
                case 300:
                    motore.loss4 = 1300 * motore.length4 / 1000;
                    break;
                case 1024:
                    motore.loss4 = 2400 * motore.length4 / 1000;
                    break;
                case 4000:
                    motore.loss4 = 4800 * motore.length4 / 1000;
                    break;
            }
            this.loss4.Text = (motore.loss4 / (float)100).ToString("F2");
            SetLabelSize(this.loss4);
            Summa();

        }

        /// <summary>
        /// Section 5. At 150 kHz, 800 m gives 630 * 800 / 1000 = 504, shown as 5.04.
        /// </summary>
        private void Type5()
        {
            
            motore.length5 = var.SimpleInputInt;
            this.length5.Text = motore.length5.ToString("F0");
            SetLabelSize(this.length5);
            switch (motore.fref)
            {
                case 40:
                    motore.loss5 = 390 * motore.length5 / 1000;
                    break;
                case 150:
                    motore.loss5 = 630 * motore.length5 / 1000;
                    break;
                case 300:
                    motore.loss5 = 900 * motore.length5 / 1000;
                    break;
                case 1024:
                    motore.loss5 = 1600 * motore.length5 / 1000;
                    break;
                case 4000:
                    motore.loss5 = 3300 * motore.length5 / 1000;
                    break;
            }
            this.loss5.Text = (motore.loss5 / (float)100).ToString("F2");
            SetLabelSize(this.loss5);
            Summa();

        }

        /// <summary>
        /// Section 6 uses the same table as section 10 in Type10. At 40 kHz, 1500 m gives 600 *
        /// 1500 / 1000 = 900, shown as 9.00.
        /// </summary>
        private void Type6()
        {            
            motore.length6 = var.SimpleInputInt;
            this.length6.Text = motore.length6.ToString("F0");
            SetLabelSize(this.length6);
            switch (motore.fref)
            {
                case 40:
                    motore.loss6 = 600 * motore.length6 / 1000;
                    break;
                case 150:
                    motore.loss6 = 900 * motore.length6 / 1000;
                    break;
                case 300:
                    motore.loss6 = 1200 * motore.length6 / 1000;
                    break;
                case 1024:
                    motore.loss6 = 2300 * motore.length6 / 1000;
                    break;
                case 4000:
                    motore.loss6 = 4800 * motore.length6 / 1000;
                    break;
            }
            this.loss6.Text = (motore.loss6 / (float)100).ToString("F2");
            SetLabelSize(this.loss6);
            Summa();

        }

        /// <summary>
        /// Section 7, the first of the right column, shares section 1's coefficients and adds to
        /// the right subtotal. At 300 kHz, 300 m gives 1000 * 300 / 1000 = 300, shown as 3.00.
        /// </summary>
        private void Type7()
        {           
            motore.length7 = var.SimpleInputInt;
            this.length7.Text = motore.length7.ToString("F0");
            SetLabelSize(this.length7);
            switch (motore.fref)
            {
                case 40:
                    motore.loss7 = 430 * motore.length7 / 1000;
                    break;
                case 150:
                    motore.loss7 = 700 * motore.length7 / 1000;
                    break;
                case 300:
                    motore.loss7 = 1000 * motore.length7 / 1000;
                    break;
                case 1024:
                    motore.loss7 = 2000 * motore.length7 / 1000;
                    break;
                case 4000:
                    motore.loss7 = 4200 * motore.length7 / 1000;
                    break;
            }
            this.loss7.Text = (motore.loss7 / (float)100).ToString("F2");
            SetLabelSize(this.loss7);
            Summa();
        }

        /// <summary>
        /// Section 8. At 4000 kHz, 2000 m gives 3000 * 2000 / 1000 = 6000, shown as 60.00.
        /// </summary>
        private void Type8()
        {            
            motore.length8 = var.SimpleInputInt;
            this.length8.Text = motore.length8.ToString("F0");
            SetLabelSize(this.length8);
            switch (motore.fref)
            {
                case 40:
                    motore.loss8 = 180 * motore.length8 / 1000;
                    break;
                case 150:
                    motore.loss8 = 500 * motore.length8 / 1000;
                    break;
                case 300:
                    motore.loss8 = 700 * motore.length8 / 1000;
                    break;
                case 1024:
                    motore.loss8 = 1300 * motore.length8 / 1000;
                    break;
                case 4000:
                    motore.loss8 = 3000 * motore.length8 / 1000;
                    break;
            }
            this.loss8.Text = (motore.loss8 / (float)100).ToString("F2");
            SetLabelSize(this.loss8);
            Summa();

        }

        /// <summary>
        /// Section 9 has the lowest table of all sections. At 40 kHz, 2000 m gives 150 * 2000 /
        /// 1000 = 300, shown as 3.00.
        /// </summary>
        private void Type9()
        {            
            motore.length9 = var.SimpleInputInt;
            this.length9.Text = motore.length9.ToString("F0");
            SetLabelSize(this.length9);
            switch (motore.fref)
            {
                case 40:
                    motore.loss9 = 150 * motore.length9 / 1000;
                    break;
                case 150:
                    motore.loss9 = 420 * motore.length9 / 1000;
                    break;
                case 300:
                    motore.loss9 = 600 * motore.length9 / 1000;
                    break;
                case 1024:
                    motore.loss9 = 1100 * motore.length9 / 1000;
                    break;
                case 4000:
                    motore.loss9 = 2600 * motore.length9 / 1000;
                    break;
            }
            this.loss9.Text = (motore.loss9 / (float)100).ToString("F2");
            SetLabelSize(this.loss9);
            Summa();

        }

        /// <summary>
        /// Section 10, the last one summed into the right subtotal. At 1024 kHz, 400 m gives 2300 *
        /// 400 / 1000 = 920, shown as 9.20.
        /// </summary>
        private void Type10()
        {           
            motore.length10 = var.SimpleInputInt;
            this.length10.Text = motore.length10.ToString("F0");
            SetLabelSize(this.length10);
            switch (motore.fref)
            {
                case 40:
                    motore.loss10 = 600 * motore.length10 / 1000;
                    break;
                case 150:
                    motore.loss10 = 900 * motore.length10 / 1000;
                    break;
                case 300:
                    motore.loss10 = 1200 * motore.length10 / 1000;
                    break;
                case 1024:
                    motore.loss10 = 2300 * motore.length10 / 1000;
                    break;
                case 4000:
                    motore.loss10 = 4800 * motore.length10 / 1000;
                    break;
            }
            this.loss10.Text = (motore.loss10 / (float)100).ToString("F2");
            SetLabelSize(this.loss10);
            Summa();

        }

        /// <summary>
        /// Computes the whole line's attenuation at five fixed frequencies from the section
        /// lengths, using the same per-kilometre tables as the TypeN methods, so db1 is the line
        /// loss at 40 kHz in hundredths of a dB. It then fits two curves of the form A + B *
        /// sqrt(f) + C * f: one through the 40, 150 and 300 kHz points, the other through 300, 1024
        /// and 4000. The coefficients come out in dB.
        /// </summary>
        private void Graph()
        {
            // valore db a fref per cavo
            // FREQUENZA  40 kHz

            motore.db1 = (800 * motore.length0 + 430 * motore.length1 + 370 * motore.length2 + 230 * motore.length3 +
                750 * motore.length4 + 390 * motore.length5 + 600 * motore.length6 + 430 * motore.length7 + 180 * motore.length8 +
                150 * motore.length9 + 600 * motore.length10) / 1000;

            // FREQUENZA  150 kHz 

            motore.db2 = (1100 * motore.length0 + 700 * motore.length1 + 630 * motore.length2 + 480 * motore.length3 +
                1000 * motore.length4 + 630 * motore.length5 + 900 * motore.length6 + 700 * motore.length7 + 500 * motore.length8 +
                420 * motore.length9 + 900 * motore.length10) / 1000;

            // FREQUENZA  300 kHz

            motore.db3 = (1400 * motore.length0 + 1000 * motore.length1 + 900 * motore.length2 + 700 * motore.length3 +
                1300 * motore.length4 + 900 * motore.length5 + 1200 * motore.length6 + 1000 * motore.length7 + 700 * motore.length8 +
                600 * motore.length9 + 1200 * motore.length10) / 1000;

            // FREQUENZA  1 MHz

            motore.db4 = (2800 * motore.length0 + 2000 * motore.length1 + 1800 * motore.length2 + 1400 * motore.length3 +
                2400 * motore.length4 + 1600 * motore.length5 + 2300 * motore.length6 + 2000 * motore.length7 + 1300 * motore.length8 +
                1100 * motore.length9 + 2300 * motore.length10) / 1000;

            // FREQUENZA  4 MHz

            motore.db5 = (5800 * motore.length0 + 4200 * motore.length1 + 3800 * motore.length2 + 2900 * motore.length3 +
                4800 * motore.length4 + 3300 * motore.length5 + 4800 * motore.length6 + 4200 * motore.length7 + 3000 * motore.length8 +
                2600 * motore.length9 + 4800 * motore.length10) / 1000;


            // model attenuazione      A1  + B1* f^0.5            + C1*f

            motore.fr1 = 40;
            // These frequencies must stay distinct. The shared denominator of each fit reduces to
            // (sqrt f2 - sqrt f1)(sqrt f3 - sqrt f1)(sqrt f3 - sqrt f2), which is zero when any
            // two coincide.
            motore.fr2 = 150;
            motore.fr3 = 300;
            motore.fr4 = 1024;
            motore.fr5 = 4000;

            // Subtracting the 40 kHz equation from the 150 and 300 kHz equations removes A1,
            // leaving two equations in B1 and C1 that are solved by Cramer's rule; the final
            // division by 100 converts to dB. With all lengths zero, every db value is zero and so
            // are B1, C1 and A1.
            motore.B1 = (((motore.fr3 - motore.fr1) * (motore.db2 - motore.db1) - (motore.fr2 - motore.fr1) * (motore.db3 - motore.db1)) / ((Math.Sqrt(motore.fr2) - Math.Sqrt(motore.fr1)) * (motore.fr3 - motore.fr1) - (Math.Sqrt(motore.fr3) - Math.Sqrt(motore.fr1)) * (motore.fr2 - motore.fr1))) / (100);
            motore.C1 = (((Math.Sqrt(motore.fr2) - Math.Sqrt(motore.fr1)) * (motore.db3 - motore.db1) - (Math.Sqrt(motore.fr3) - Math.Sqrt(motore.fr1)) * (motore.db2 - motore.db1)) / ((motore.fr3 - motore.fr1) * (Math.Sqrt(motore.fr2) - Math.Sqrt(motore.fr1)) - (motore.fr2 - motore.fr1) * (Math.Sqrt(motore.fr3) - Math.Sqrt(motore.fr1)))) / (100);
            // A1 is recovered from the 40 kHz point, so the first curve passes exactly through db1
            // / 100 at fr1, and through the other two points by construction.
            motore.A1 = (motore.db1 / 100) - motore.B1 * (Math.Sqrt(motore.fr1)) - motore.C1 * (motore.fr1);

            // model attenuazione      A2  + B2* f^0.5            + C2*f

            motore.B2 = (((motore.fr5 - motore.fr3) * (motore.db4 - motore.db3) - (motore.fr4 - motore.fr3) * (motore.db5 - motore.db3)) / ((Math.Sqrt(motore.fr4) - Math.Sqrt(motore.fr3)) * (motore.fr5 - motore.fr3) - (Math.Sqrt(motore.fr5) - Math.Sqrt(motore.fr3)) * (motore.fr4 - motore.fr3))) / (100);
            // The second fit repeats the same elimination with fr3 as the anchor. Both curves
            // therefore pass through db3 / 100 at 300 kHz, joining the two pieces there.
            motore.C2 = (((Math.Sqrt(motore.fr4) - Math.Sqrt(motore.fr3)) * (motore.db5 - motore.db3) - (Math.Sqrt(motore.fr5) - Math.Sqrt(motore.fr3)) * (motore.db4 - motore.db3)) / ((motore.fr5 - motore.fr3) * (Math.Sqrt(motore.fr4) - Math.Sqrt(motore.fr3)) - (motore.fr4 - motore.fr3) * (Math.Sqrt(motore.fr5) - Math.Sqrt(motore.fr3)))) / (100);
            motore.A2 = (motore.db3 / 100) - motore.B2 * (Math.Sqrt(motore.fr3)) - motore.C2 * (motore.fr3);
        }

        /// <summary>
        /// Each button handler acts only while motore.mode is 0; in any other mode the click is
        /// ignored. The prompt runs before the matching TypeN so that the value is ready to be
        /// read.
        /// </summary>
        private void b0_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type0();
            }
        }
        /// <summary>
        /// Section 1, wired to control b6.
        /// </summary>
        private void b1_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type1();
            }
        }
        private void b2_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type2();
            }
        }
        private void b3_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type3();
            }
        }
        /// <summary>
        /// Section 4, wired to control b9.
        /// </summary>
        private void b4_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type4();
            }
        }
        private void b5_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type5();
            }
        }
        private void b6_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type6();
            }
        }
        /// <summary>
        /// Section 7, the first right-column button, wired to control b12.
        /// </summary>
        private void b7_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type7();
            }
        }
        private void b8_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type8();
            }
        }
        private void b9_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type9();
            }
        }
        /// <summary>
        /// Last handler, for section 10 (control b15) in the right column.
        /// </summary>
        private void b10_Click(object sender, EventArgs e)
        {
            if (motore.mode == 0)
            {
                TipeIn();
                Type10();
            }
        }
        
    }
}
