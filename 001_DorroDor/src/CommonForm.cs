using System;
using System.Resources;
using System.Windows.Forms;


namespace DorroDor
{
    /// <summary>
    /// Area picker. Each button stores a code from 1 to 4 in TIReportMenu.repti.aoa.
    /// </summary>
    class AOAMenu : CommonForm
    {
        public AOAMenu()
        {
            this.Name = "AOAMenu";


            // The title uses the same text key as the area button on the report screen.
            this.HeadMenu.Text = txt.GetText(txt.AOASTR);

            this.fb1.Enabled = true;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new System.EventHandler(this.fb1_Click);

            this.CreateTxtButton("b0", txt.CENTROSTR, 269, 146, 260, 40, new System.EventHandler(this.b0_Click));
            this.CreateTxtButton("b1", txt.NORD_ESTR, 269, 189, 260, 40, new System.EventHandler(this.b1_Click));
            this.CreateTxtButton("b2", txt.NORD_OVESTSTR, 269, 232, 260, 40, new System.EventHandler(this.b2_Click));
            this.CreateTxtButton("b3", txt.SUDSTR, 269, 275, 260, 40, new System.EventHandler(this.b3_Click));
        }
        /// <summary>
        /// Escape closes without touching repti, so the caller's refresh shows the old choice.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Every choice closes with Cancel as well. The caller ignores the dialog result and reads
        /// repti instead.
        /// </summary>
        private void b0_Click(object sender, System.EventArgs e)
        {
            // Code 1 is the area that SetAOA_AOLText shows as CENTROSTR and that opens CentroMenu.
            TIReportMenu.repti.aoa = 1;
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b1_Click(object sender, System.EventArgs e)
        {
            // Code 2 matches NORD_ESTR and opens NordEstMenu.
            TIReportMenu.repti.aoa = 2;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b2_Click(object sender, System.EventArgs e)
        {
            // Code 3 matches NORD_OVESTSTR and opens NordOvestMenu.
            TIReportMenu.repti.aoa = 3;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b3_Click(object sender, System.EventArgs e)
        {
            // Code 4 matches SUDSTR and opens SudMenu.
            TIReportMenu.repti.aoa = 4;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
    /// <summary>
    /// Sub-area picker for area 1. Its buttons store codes 15 to 22 in order.
    /// </summary>
    class CentroMenu : CommonForm
    {
        public CentroMenu()
        {
            this.Name = "CentroMenu";

            this.HeadMenu.Text = txt.GetText(txt.CENTROSTR);

            this.fb1.Enabled = true;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new System.EventHandler(this.fb1_Click);

            // Button n stores code 15 + n. For example, b3 stores 18, which the report screen
            // shows as CENTRO4STR.
            this.CreateTxtButton("b0", txt.CENTRO1STR, 269, 60, 260, 40, new System.EventHandler(this.b0_Click));
            this.CreateTxtButton("b1", txt.CENTRO2STR, 269, 103, 260, 40, new System.EventHandler(this.b1_Click));
            this.CreateTxtButton("b2", txt.CENTRO3STR, 269, 146, 260, 40, new System.EventHandler(this.b2_Click));
            this.CreateTxtButton("b3", txt.CENTRO4STR, 269, 189, 260, 40, new System.EventHandler(this.b3_Click));
            this.CreateTxtButton("b4", txt.CENTRO5STR, 269, 232, 260, 40, new System.EventHandler(this.b4_Click));
            this.CreateTxtButton("b5", txt.CENTRO6STR, 269, 275, 260, 40, new System.EventHandler(this.b5_Click));
            this.CreateTxtButton("b6", txt.CENTRO7STR, 269, 318, 260, 40, new System.EventHandler(this.b6_Click));
            this.CreateTxtButton("b7", txt.CENTRO8STR, 269, 361, 260, 40, new System.EventHandler(this.b7_Click));
        }
        /// <summary>
        /// Escape keeps the previous sub-area code.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b0_Click(object sender, System.EventArgs e)
        {
            // The area code is not changed here. The report screen opens this menu only when
            // repti.aoa is 1.
            TIReportMenu.repti.aol = 15;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b1_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 16;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b2_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 17;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b3_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 18;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b4_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 19;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b5_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 20;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b6_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 21;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b7_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 22;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
    /// <summary>
    /// Sub-area picker for area 2. Its buttons store codes 23 to 29 in order.
    /// </summary>
    class NordEstMenu : CommonForm
    {
        public NordEstMenu()
        {
            this.Name = "NordEstMenu";


            this.HeadMenu.Text = txt.GetText(txt.NORD_ESTR);

            this.fb1.Enabled = true;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new System.EventHandler(this.fb1_Click);

            // Button n stores code 23 + n. For example, b6 stores 29, shown as NORD_E7STR.
            this.CreateTxtButton("b0", txt.NORD_E1STR, 269, 80, 260, 40, new System.EventHandler(this.b0_Click));
            this.CreateTxtButton("b1", txt.NORD_E2STR, 269, 123, 260, 40, new System.EventHandler(this.b1_Click));
            this.CreateTxtButton("b2", txt.NORD_E3STR, 269, 166, 260, 40, new System.EventHandler(this.b2_Click));
            this.CreateTxtButton("b3", txt.NORD_E4STR, 269, 209, 260, 40, new System.EventHandler(this.b3_Click));
            this.CreateTxtButton("b4", txt.NORD_E5STR, 269, 252, 260, 40, new System.EventHandler(this.b4_Click));
            this.CreateTxtButton("b5", txt.NORD_E6STR, 269, 295, 260, 40, new System.EventHandler(this.b5_Click));
            this.CreateTxtButton("b6", txt.NORD_E7STR, 269, 338, 260, 40, new System.EventHandler(this.b6_Click));
        }
        /// <summary>
        /// Escape keeps the previous sub-area code.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b0_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 23;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b1_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 24;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b2_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 25;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b3_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 26;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b4_Click(object sender, System.EventArgs e)
        {
            // This choice also writes area code 2, the area this menu is opened from.
            TIReportMenu.repti.aoa = 2;
            TIReportMenu.repti.aol = 27;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b5_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 28;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b6_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 29;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
    /// <summary>
    /// Sub-area picker for area 3. Its buttons store codes 30 to 35 in order.
    /// </summary>
    class NordOvestMenu : CommonForm
    {
        public NordOvestMenu()
        {
            this.Name = "NordOvestMenu";

            this.HeadMenu.Text = txt.GetText(txt.NORD_OVESTSTR);

            this.fb1.Enabled = true;
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new System.EventHandler(this.fb1_Click);

            // Button n stores code 30 + n. For example, b5 stores 35, shown as NORD_O6STR.
            this.CreateTxtButton("b0", txt.NORD_O1STR, 269, 103, 260, 40, new System.EventHandler(this.b0_Click));
            this.CreateTxtButton("b1", txt.NORD_O2STR, 269, 146, 260, 40, new System.EventHandler(this.b1_Click));
            this.CreateTxtButton("b2", txt.NORD_O3STR, 269, 189, 260, 40, new System.EventHandler(this.b2_Click));
            this.CreateTxtButton("b3", txt.NORD_O4STR, 269, 232, 260, 40, new System.EventHandler(this.b3_Click));
            this.CreateTxtButton("b4", txt.NORD_O5STR, 269, 275, 260, 40, new System.EventHandler(this.b4_Click));
            this.CreateTxtButton("b5", txt.NORD_O6STR, 269, 318, 260, 40, new System.EventHandler(this.b5_Click));
        }
        /// <summary>
        /// Escape keeps the previous sub-area code.
        /// </summary>
        private void fb1_Click(object sender, System.EventArgs e)
        {
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b0_Click(object sender, System.EventArgs e)
        {
            // Only the sub-area changes here. The report screen opens this menu when repti.aoa is
            // 3.
            TIReportMenu.repti.aol = 30;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b1_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 31;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b2_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 32;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b3_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 33;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b4_Click(object sender, System.EventArgs e)
        {
           TIReportMenu.repti.aol = 34;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        private void b5_Click(object sender, System.EventArgs e)
        {
            TIReportMenu.repti.aol = 35;

            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
