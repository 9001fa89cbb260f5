/*
 * Presents a form for entering up to eleven lengths and showing a computed loss for each, at a
 * chosen frequency, then passes everything on to a result dialog. The single motorestruct in test1
 * is the shared state: the frequency buttons write its fref, the eleven row buttons write one
 * length and one loss each, and the start/stop button hands the whole struct to TI_Motore. Each
 * loss is computed once, from the fref in effect when its length is typed, so changing the
 * frequency later leaves losses already shown as they are. Losses are stored as whole hundredths
 * and displayed divided by 100.
 */
using Microsoft.WindowsCE.Forms;
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace DorroDor
{
    /// <summary>
    /// TI Motore Test Aszimmetrikus barkácsos összeállítás
    /// </summary>
    class TI_Test1 : MeasForm
    {
        /// <summary>
        /// Public working record for the form; every handler reads or writes it, and
        /// startstop_Click passes it to the result dialog as the form's output.
        /// </summary>
        public motorestruct test1;

        /// <summary>
        /// Shows the current value of test1.fref followed by " kHz"; rewritten by the constructor
        /// and by each fb handler.
        /// </summary>
        System.Windows.Forms.Label fref;
        /// <summary>
        /// Length labels 0 to 6 sit in the left column at x 260 and labels 7 to 10 in the right
        /// column at x 582, one row per length button.
        /// </summary>
        System.Windows.Forms.Label length0;
        System.Windows.Forms.Label length1;
        System.Windows.Forms.Label length2;
        System.Windows.Forms.Label length3;
        System.Windows.Forms.Label length4;
        System.Windows.Forms.Label length5;
        System.Windows.Forms.Label length6;
        System.Windows.Forms.Label length7;
        System.Windows.Forms.Label length8;
        System.Windows.Forms.Label length9;
        System.Windows.Forms.Label length10;
        /// <summary>
        /// Loss labels sit 65 pixels to the right of their length labels (x 325 and x 647) and
        /// always show the matching loss field divided by 100.
        /// </summary>
        System.Windows.Forms.Label loss0;
        System.Windows.Forms.Label loss1;
        System.Windows.Forms.Label loss2;
        System.Windows.Forms.Label loss3;
        System.Windows.Forms.Label loss4;
        System.Windows.Forms.Label loss5;
        System.Windows.Forms.Label loss6;
        System.Windows.Forms.Label loss7;
        System.Windows.Forms.Label loss8;
        System.Windows.Forms.Label loss9;
        System.Windows.Forms.Label loss10;

        /// <summary>
        /// Builds the whole screen in code: footer buttons, frequency label, eleven input buttons
        /// and the twenty-two value labels, all filled from the current contents of test1.
        /// </summary>
        public TI_Test1()
        {
            this.Name = "TI_Test1";
            this.HeadMenu.Text = "Tárolt Eredmény Szimulátor";

            // fb1 is left disabled; fb2 to fb6 each select one of five fixed frequencies, and
            // those five values are exactly the cases the row handlers' switch statements
            // recognise.
            this.fb1.Enabled = false;
            this.fb2.Enabled = true;
            this.fb3.Enabled = true;
            this.fb4.Enabled = true;
            this.fb5.Enabled = true;
            this.fb6.Enabled = true;
            this.fb2.Text = txt.GetText(txt.R_40KHZ_STR);
            this.fb3.Text = txt.GetText(txt.R_150KHZ_STR);
            this.fb4.Text = txt.GetText(txt.R_300KHZ_STR);
            this.fb5.Text = txt.GetText(txt.R_1024KHZ_STR);
            this.fb6.Text = txt.GetText(txt.R_4000KHZ_STR);

            this.fb2.Click += new System.EventHandler(this.fb2_Click);
            this.fb3.Click += new System.EventHandler(this.fb3_Click);
            this.fb4.Click += new System.EventHandler(this.fb4_Click);
            this.fb5.Click += new System.EventHandler(this.fb5_Click);
            this.fb6.Click += new System.EventHandler(this.fb6_Click);

            this.prnscrButton.Visible = true;
            this.helpButton.Visible = true;
            this.startstopButton.Visible = true;
            this.escButton.Visible = true;

            CreateLabel("l4", 14, txt.FREQENCY2STR, 2, 400, 409);
            // This label text comes from test1.fref before the constructor assigns it; it is
            // replaced two lines further down by the 40 kHz starting value.
            string frefs = test1.fref.ToString("F0");
            fref = CreateLabel1("l2", 14, frefs, 0, 400, 409);
            // test adatok
            this.test1.fref = 40;
            // 40 is the starting frequency, so a length entered before any frequency button is
            // pressed uses the 40 kHz coefficient.
            this.fref.Text = test1.fref + " kHz";
            SetLabelSize(fref);
            // gombok
            CreateTxtButton("b16", txt.G_04_1031_STR, 21, 96, 185, 32, b0_Click);
            // Row buttons are spaced 35 pixels apart starting at y 96; the labels for the same row
            // start 4 pixels lower (y 100, 135, 170 and so on), so button bN-style handler
            // bK_Click always fills lengthK and lossK on the same row.
            CreateTxtButton("b6", txt.G_06_1031_33_STR, 21, 131, 185, 32, b1_Click);
            CreateTxtButton("b7", txt.G_07_1031_STR, 21, 166, 185, 32, b2_Click);
            CreateTxtButton("b8", txt.G_09_1031_33_STR, 21, 201, 185, 32, b3_Click);
            CreateTxtButton("b9", txt.G_04_1240_STR, 21, 236, 185, 32, b4_Click);
            CreateTxtButton("b10", txt.G_06_1240_1285_STR, 21, 271, 185, 32, b5_Click);
            CreateTxtButton("b11", txt.G_VECCHI_STR, 21, 306, 185, 32, b6_Click);
            CreateTxtButton("b12", txt.G_061341_STR, 343, 96, 185, 32, b7_Click);
            CreateTxtButton("b13", txt.G_1_1221_STR, 343, 131, 185, 32, b8_Click);
            CreateTxtButton("b14", txt.G_125_1074_STR, 343, 166, 185, 32, b9_Click);
            CreateTxtButton("b15", txt.G_05_1341_STR, 343, 201, 185, 32, b10_Click);
            // labels
            string length0s = test1.length0.ToString("F0");
            // Each length label is created from the field's current value with no decimals; with a
            // freshly initialised test1 these start at whatever the struct holds before any input.
            length0 = CreateLabel1("l2", 14, length0s, 2, 260, 100);
            string length1s = test1.length1.ToString("F0");
            length1 = CreateLabel1("l2", 14, length1s, 2, 260, 135);
            string length2s = test1.length2.ToString("F0");
            length2 = CreateLabel1("l2", 14, length2s, 2, 260, 170);
            string length3s = test1.length3.ToString("F0");
            length3 = CreateLabel1("l2", 14, length3s, 2, 260, 205);
            string length4s = test1.length4.ToString("F0");
            length4 = CreateLabel1("l2", 14, length4s, 2, 260, 240);
            string length5s = test1.length5.ToString("F0");
            length5 = CreateLabel1("l2", 14, length5s, 2, 260, 275);
            string length6s = test1.length6.ToString("F0");
            length6 = CreateLabel1("l2", 14, length6s, 2, 260, 310);
            string length7s = test1.length7.ToString("F0");
            length7 = CreateLabel1("l2", 14, length7s, 2, 582, 100);
            string length8s = test1.length8.ToString("F0");
            length8 = CreateLabel1("l2", 14, length8s, 2, 582, 135);
            string length9s = test1.length9.ToString("F0");
            length9 = CreateLabel1("l2", 14, length9s, 2, 582, 170);
            string length10s = test1.length10.ToString("F0");
            length10 = CreateLabel1("l2", 14, length10s, 2, 582, 205);
            // Loss fields hold hundredths, so a stored 250 is shown as "2.50"; the same division
            // is repeated in every row handler so the label and the field stay consistent.
            string loss0s = ((float)test1.loss0 / 100.0f).ToString("F2");
            loss0 = CreateLabel1("l1", 14, loss0s, 2, 325, 100);
            string loss1s = ((float)test1.loss1 / 100.0f).ToString("F2");
            loss1 = CreateLabel1("l1", 14, loss1s, 2, 325, 135);
            string loss2s = ((float)test1.loss2 / 100.0f).ToString("F2");
            loss2 = CreateLabel1("l1", 14, loss2s, 2, 325, 170);
            string loss3s = ((float)test1.loss3 / 100.0f).ToString("F2");
            loss3 = CreateLabel1("l1", 14, loss3s, 2, 325, 205);
            string loss4s = ((float)test1.loss4 / 100.0f).ToString("F2");
            loss4 = CreateLabel1("l1", 14, loss4s, 2, 325, 240);
            string loss5s = ((float)test1.loss5 / 100.0f).ToString("F2");
            loss5 = CreateLabel1("l1", 14, loss5s, 2, 325, 275);
            string loss6s = ((float)test1.loss6 / 100.0f).ToString("F2");
            loss6 = CreateLabel1("l1", 14, loss6s, 2, 325, 310);
            string loss7s = ((float)test1.loss7 / 100.0f).ToString("F2");
            loss7 = CreateLabel1("l1", 14, loss7s, 2, 647, 100);
            string loss8s = ((float)test1.loss8 / 100.0f).ToString("F2");
            loss8 = CreateLabel1("l1", 14, loss8s, 2, 647, 135);
            string loss9s = ((float)test1.loss9 / 100.0f).ToString("F2");
            loss9 = CreateLabel1("l1", 14, loss9s, 2, 647, 170);
            string loss10s = ((float)test1.loss10 / 100.0f).ToString("F2");
            loss10 = CreateLabel1("l1", 14, loss10s, 2, 647, 205);
        }

        /// <summary>
        /// Opens a modal numeric entry dialog with engine, length and metre captions and blocks
        /// until it is closed; callers then pick the entered number up from var.SimpleInputInt.
        /// </summary>
        private void TipeIn()
        {
            SimpleInput numInputFrm = new SimpleInput((txt.GetText(txt.ENGINESTR)), (txt.GetText(txt.LENGTHSTR)), (txt.GetText(txt.METERSTR)), true, false, 0, 9999, 0);
            // The dialog result is not inspected, so callers read var.SimpleInputInt whatever way
            // the dialog was closed.
            DialogResult dr = numInputFrm.ShowDialog();
            numInputFrm = null;
        }
        /// <summary>
        /// Selects 40 kHz for lengths entered from now on; losses already computed are not
        /// recalculated.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            test1.fref = 40;
            fref.Text = test1.fref + " kHz";
            SetLabelSize(fref);
        }
        /// <summary>
        /// Selects 150 kHz for later entries; the label text differs from the 40 kHz handler only
        /// by a trailing space.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            test1.fref = 150;
            fref.Text = test1.fref + " kHz ";
            SetLabelSize(fref);
        }
        /// <summary>
        /// Selects 300 kHz for later entries; existing losses are unchanged.
        /// </summary>
        private void fb4_Click(object sender, EventArgs e)
        {
            test1.fref = 300;
            fref.Text = test1.fref + " kHz ";
            SetLabelSize(fref);
        }
        /// <summary>
        /// Selects 1024 kHz for later entries; existing losses are unchanged.
        /// </summary>
        private void fb5_Click(object sender, EventArgs e)
        {
            test1.fref = 1024;
            fref.Text = test1.fref + " kHz ";
            SetLabelSize(fref);
        }
        /// <summary>
        /// Selects 4000 kHz, the highest of the five; for every row its coefficient is the largest,
        /// so it gives the greatest loss per metre.
        /// </summary>
        private void fb6_Click(object sender, EventArgs e)
        {
            test1.fref = 4000;
            fref.Text = test1.fref + " kHz ";
            SetLabelSize(fref);
        }

        /// <summary>
        /// Asks for row 0's length, stores it, then derives loss0 as coefficient × length / 1000
        /// truncated to an int, using the coefficient for the current fref. All eleven row handlers
        /// follow this same pattern and differ only in their fields and coefficient table.
        /// </summary>
        private void b0_Click(object sender, EventArgs e)
        {
            // Must run before the next line, since the length is read from var.SimpleInputInt that
            // this dialog is expected to leave behind.
            TipeIn();
            // The value is cast to int before storing, so any fractional part is dropped here.
            test1.length0 = (int)var.SimpleInputInt;
            length0.Text = test1.length0.ToString("F0");
            SetLabelSize(length0);
            // Coefficients are loss in hundredths per 1000 length units. Example at 40 kHz with
            // length 250: 800 × 250 / 1000 = 200, displayed as "2.00". At 4000 kHz with length
            // 9999: 5800 × 9999 / 1000 = 57994.2, truncated to 57994, displayed as "579.94".
            switch (test1.fref)
            {
                case 40:
                    test1.loss0 = (int)((float)800 * (float)test1.length0 / 1000);
                    break;
                case 150:
                    test1.loss0 = (int)((float)1100 * (float)test1.length0 / 1000);
                    break;
                case 300:
                    test1.loss0 = (int)((float)1400 * (float)test1.length0 / 1000);
                    break;
                case 1024:
                    test1.loss0 = (int)((float)2800 * (float)test1.length0 / 1000);
                    break;
                case 4000:
                    test1.loss0 = (int)((float)5800 * (float)test1.length0 / 1000);
                    break;
                // Any fref other than the five listed leaves loss0 at its previous value, which is
                // then simply redisplayed.
                default:
                    break;
            }
            // Always refreshed after the switch, so the label matches loss0 even when the default
            // branch left it unchanged.
            loss0.Text = ((float)test1.loss0 / 100.0f).ToString("F2");
            SetLabelSize(loss0);
        }
        /// <summary>
        /// Row 1 handler; same steps as b0_Click with coefficients 400, 700, 1000, 2000 and 4200
        /// for the five frequencies. Example at 150 kHz, length 100: 700 × 100 / 1000 = 70, shown
        /// as "0.70".
        /// </summary>
        private void b1_Click(object sender, EventArgs e)
        {
            TipeIn();
            test1.length1 = (int)var.SimpleInputInt;
            length1.Text = test1.length1.ToString("F0");
            SetLabelSize(length1);
            switch (test1.fref)
            {
                case 40:
                    test1.loss1 = (int)((float)400 * (float)test1.length1 / 1000);
                    break;
                case 150:
                    test1.loss1 = (int)((float)700 * (float)test1.length1 / 1000);
                    break;
                case 300:
                    test1.loss1 = (int)((float)1000 * (float)test1.length1 / 1000);
                    break;
                case 1024:
                    test1.loss1 = (int)((float)2000 * (float)test1.length1 / 1000);
                    break;
                case 4000:
                    test1.loss1 = (int)((float)4200 * (float)test1.length1 / 1000);
                    break;
                default:
                    break;
            }
            loss1.Text = ((float)test1.loss1 / 100.0f).ToString("F2");
            SetLabelSize(loss1);
        }
        /// <summary>
        /// Row 2 handler; coefficients 370, 630, 900, 1800 and 3800. Example at 40 kHz, length 10:
        /// 370 × 10 / 1000 = 3.7, truncated to 3, shown as "0.03", so short lengths lose precision
        /// to the int cast.
        /// </summary>
        private void b2_Click(object sender, EventArgs e)
        {
            TipeIn();
            test1.length2 = (int)var.SimpleInputInt;
            length2.Text = test1.length2.ToString("F0");
            SetLabelSize(length2);
            switch (test1.fref)
            {
                case 40:
                    test1.loss2 = (int)((float)370 * (float)test1.length2 / 1000);
                    break;
                case 150:
                    test1.loss2 = (int)((float)630 * (float)test1.length2 / 1000);
                    break;
                case 300:
                    test1.loss2 = (int)((float)900 * (float)test1.length2 / 1000);
                    break;
                case 1024:
                    test1.loss2 = (int)((float)1800 * (float)test1.length2 / 1000);
                    break;
                case 4000:
                    test1.loss2 = (int)((float)3800 * (float)test1.length2 / 1000);
                    break;
                default:
                    break;
            }
            loss2.Text = ((float)test1.loss2 / 100.0f).ToString("F2");
            SetLabelSize(loss2);
        }
        /// <summary>
        /// Row 3 handler; coefficients 230, 480, 700, 1400 and 2900. Example at 300 kHz, length
        /// 500: 700 × 500 / 1000 = 350, shown as "3.50".
        /// </summary>
        private void b3_Click(object sender, EventArgs e)
        {
            TipeIn();
            test1.length3 = (int)var.SimpleInputInt;
            length3.Text = test1.length3.ToString("F0");
            SetLabelSize(length3);
            switch (test1.fref)
            {
                case 40:
                    test1.loss3 = (int)((float)230 * (float)test1.length3 / 1000);
                    break;
                case 150:
                    test1.loss3 = (int)((float)480 * (float)test1.length3 / 1000);
                    break;
                case 300:
                    test1.loss3 = (int)((float)700 * (float)test1.length3 / 1000);
                    break;
                case 1024:
                    test1.loss3 = (int)((float)1400 * (float)test1.length3 / 1000);
                    break;
                case 4000:
                    test1.loss3 = (int)((float)2900 * (float)test1.length3 / 1000);
                    break;
                default:
                    break;
            }
            loss3.Text = ((float)test1.loss3 / 100.0f).ToString("F2");
            SetLabelSize(loss3);
        }
        /// <summary>
        /// Row 4 handler; coefficients 750, 1000, 1300, 2400 and 4800. Example at 1024 kHz, length
        /// 50: 2400 × 50 / 1000 = 120, shown as "1.20".
        /// </summary>
        private void b4_Click(object sender, EventArgs e)
        {
            TipeIn();
            test1.length4 = (int)var.SimpleInputInt;
            length4.Text = test1.length4.ToString("F0");
            SetLabelSize(length4);
            switch (test1.fref)
            {
                case 40:
                    test1.loss4 = (int)((float)750 * (float)test1.length4 / 1000);
                    break;
                case 150:
                    test1.loss4 = (int)((float)1000 * (float)test1.length4 / 1000);
                    break;
                case 300:
                    test1.loss4 = (int)((float)1300 * (float)test1.length4 / 1000);
                    break;
                case 1024:
                    test1.loss4 = (int)((float)2400 * (float)test1.length4 / 1000);
                    break;
                case 4000:
                    test1.loss4 = (int)((float)4800 * (float)test1.length4 / 1000);
                    break;
                default:
                    break;
            }
            loss4.Text = ((float)test1.loss4 / 100.0f).ToString("F2");
            SetLabelSize(loss4);
        }
        /// <summary>
        /// Row 5 handler; coefficients 390, 630, 900, 1600 and 3300. Example at 40 kHz, length 3:
        /// 390 × 3 / 1000 = 1.17, truncated to 1, shown as "0.01".
        /// </summary>
        private void b5_Click(object sender, EventArgs e)
        {
            TipeIn();
            test1.length5 = (int)var.SimpleInputInt;
            length5.Text = test1.length5.ToString("F0");
            SetLabelSize(length5);
            switch (test1.fref)
            {
                case 40:
                    test1.loss5 = (int)((float)390 * (float)test1.length5 / 1000);
                    break;
                case 150:
                    test1.loss5 = (int)((float)630 * (float)test1.length5 / 1000);
                    break;
                case 300:
                    test1.loss5 = (int)((float)900 * (float)test1.length5 / 1000);
                    break;
                case 1024:
                    test1.loss5 = (int)((float)1600 * (float)test1.length5 / 1000);
                    break;
                case 4000:
                    test1.loss5 = (int)((float)3300 * (float)test1.length5 / 1000);
                    break;
                default:
                    break;
            }
            loss5.Text = ((float)test1.loss5 / 100.0f).ToString("F2");
            SetLabelSize(loss5);
        }
        /// <summary>
        /// Row 6 handler, the last row of the left column; coefficients 600, 900, 1200, 2300 and
        /// 4800, the same table that b10_Click uses.
        /// </summary>
        private void b6_Click(object sender, EventArgs e)
        {
            TipeIn();
            test1.length6 = (int)var.SimpleInputInt;
            length6.Text = test1.length6.ToString("F0");
            SetLabelSize(length6);
            switch (test1.fref)
            {
                case 40:
                    test1.loss6 = (int)((float)600 * (float)test1.length6 / 1000);
                    break;
                case 150:
                    test1.loss6 = (int)((float)900 * (float)test1.length6 / 1000);
                    break;
                case 300:
                    test1.loss6 = (int)((float)1200 * (float)test1.length6 / 1000);
                    break;
                case 1024:
                    test1.loss6 = (int)((float)2300 * (float)test1.length6 / 1000);
                    break;
                case 4000:
                    test1.loss6 = (int)((float)4800 * (float)test1.length6 / 1000);
                    break;
                default:
                    break;
            }
            loss6.Text = ((float)test1.loss6 / 100.0f).ToString("F2");
            SetLabelSize(loss6);
        }
        /// <summary>
        /// Row 7 handler, first row of the right column; coefficients 430, 700, 1000, 2000 and
        /// 4200, matching row 1 except at 40 kHz.
        /// </summary>
        private void b7_Click(object sender, EventArgs e)
        {
            TipeIn();
            test1.length7 = (int)var.SimpleInputInt;
            length7.Text = test1.length7.ToString("F0");
            SetLabelSize(length7);
            switch (test1.fref)
            {
                case 40:
                    test1.loss7 = (int)((float)430 * (float)test1.length7 / 1000);
                    break;
                case 150:
                    test1.loss7 = (int)((float)700 * (float)test1.length7 / 1000);
                    break;
                case 300:
                    test1.loss7 = (int)((float)1000 * (float)test1.length7 / 1000);
                    break;
                case 1024:
                    test1.loss7 = (int)((float)2000 * (float)test1.length7 / 1000);
                    break;
                case 4000:
                    test1.loss7 = (int)((float)4200 * (float)test1.length7 / 1000);
                    break;
                default:
                    break;
            }
            loss7.Text = ((float)test1.loss7 / 100.0f).ToString("F2");
            SetLabelSize(loss7);
        }
        /// <summary>
        /// Row 8 handler; coefficients 180, 500, 700, 1300 and 3000. Example at 4000 kHz, length
        /// 20: 3000 × 20 / 1000 = 60, shown as "0.60".
        /// </summary>
        private void b8_Click(object sender, EventArgs e)
        {
            TipeIn();
            test1.length8 = (int)var.SimpleInputInt;
            length8.Text = test1.length8.ToString("F0");
            SetLabelSize(length8);
            switch (test1.fref)
            {
                case 40:
                    test1.loss8 = (int)((float)180 * (float)test1.length8 / 1000);
                    break;
                case 150:
                    test1.loss8 = (int)((float)500 * (float)test1.length8 / 1000);
                    break;
                case 300:
                    test1.loss8 = (int)((float)700 * (float)test1.length8 / 1000);
                    break;
                case 1024:
                    test1.loss8 = (int)((float)1300 * (float)test1.length8 / 1000);
                    break;
                case 4000:
                    test1.loss8 = (int)((float)3000 * (float)test1.length8 / 1000);
                    break;
                default:
                    break;
            }
            loss8.Text = ((float)test1.loss8 / 100.0f).ToString("F2");
            SetLabelSize(loss8);
        }
        /// <summary>
        /// Row 9 handler; coefficients 150, 420, 600, 1100 and 2600, the smallest at 40 kHz of all
        /// rows. Example at 40 kHz, length 6: 150 × 6 / 1000 = 0.9, truncated to 0, shown as
        /// "0.00".
        /// </summary>
        private void b9_Click(object sender, EventArgs e)
        {
            TipeIn();
            test1.length9 = (int)var.SimpleInputInt;
            length9.Text = test1.length9.ToString("F0");
            SetLabelSize(length9);
            switch (test1.fref)
            {
                case 40:
                    test1.loss9 = (int)((float)150 * (float)test1.length9 / 1000);
                    break;
                case 150:
                    test1.loss9 = (int)((float)420 * (float)test1.length9 / 1000);
                    break;
                case 300:
                    test1.loss9 = (int)((float)600 * (float)test1.length9 / 1000);
                    break;
                case 1024:
                    test1.loss9 = (int)((float)1100 * (float)test1.length9 / 1000);
                    break;
                case 4000:
                    test1.loss9 = (int)((float)2600 * (float)test1.length9 / 1000);
                    break;
                default:
                    break;
            }
            loss9.Text = ((float)test1.loss9 / 100.0f).ToString("F2");
            SetLabelSize(loss9);
        }
        /// <summary>
        /// Row 10 handler; coefficients 600, 900, 1200, 2300 and 4800, identical to row 6, so equal
        /// lengths in these two rows give equal losses.
        /// </summary>
        private void b10_Click(object sender, EventArgs e)
        {
            TipeIn();
            test1.length10 = (int)var.SimpleInputInt;
            length10.Text = test1.length10.ToString("F0");
            SetLabelSize(length10);
            switch (test1.fref)
            {
                case 40:
                    test1.loss10 = (int)((float)600 * (float)test1.length10 / 1000);
                    break;
                case 150:
                    test1.loss10 = (int)((float)900 * (float)test1.length10 / 1000);
                    break;
                case 300:
                    test1.loss10 = (int)((float)1200 * (float)test1.length10 / 1000);
                    break;
                case 1024:
                    test1.loss10 = (int)((float)2300 * (float)test1.length10 / 1000);
                    break;
                case 4000:
                    test1.loss10 = (int)((float)4800 * (float)test1.length10 / 1000);
                    break;
                default:
                    break;
            }
            loss10.Text = ((float)test1.loss10 / 100.0f).ToString("F2");
            SetLabelSize(loss10);
        }

        /// <summary>
        /// Replaces the base form's start/stop behaviour: instead of starting a measurement it
        /// opens the result screen built from the values entered on this form.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            // kiszámolás
            TI_Motore result = new TI_Motore();
            // Parameters are handed over before ShowResult so the result view is prepared from the
            // current lengths, losses and fref.
            result.Setparams(test1);
            result.ShowResult();
            // Blocks until the result dialog is closed; test1 is not cleared afterwards, so the
            // entries remain for another run.
            result.ShowDialog();
            result = null;
        }
    }
}
