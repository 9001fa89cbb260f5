/*
 * Builds a data-transfer menu with eight image buttons: three in a left column for FTP and five in
 * a right grid for USB stick transfers of test results, parameter sets and print screens. Each
 * button handler stores a document code and a direction code in the static fields DocType and
 * Direction, then opens a modal sub-menu. UsbMenuInit must run after construction to set the texts
 * and label positions and to load the saved type flags. The escape button writes those flags back
 * to a setup file before closing with Cancel.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace DorroDor
{
    internal class DataTransferMenu : MeasForm
    {
        /// <summary>
        /// Direction codes match the dir literals the click handlers pass: 0 to the stick, 1 from
        /// the stick, 2 to FTP.
        /// </summary>
        public const int TO_PEN = 0;
        public const int FROM_PEN = 1;
        public const int TO_FTP = 2;
        public const int PDF = 0;
        public const int HTML = 1;
        public const int CSV = 2;
        /// <summary>
        /// Holds the dt of the last pressed button: 0 for results, 1 for parameter sets, 3 for
        /// print screens. It is static, so other classes can read it after the handler returns.
        /// </summary>
        public static int DocType;
        /// <summary>
        /// These four flags mirror the matching var.doctype fields: LoadLastSetup fills them from
        /// the file and SaveLastSetup copies them back before writing.
        /// </summary>
        public static bool ResType;
        public static bool PdfType;
        public static bool HtmlType;
        public static bool CsvType;
        public static int Direction;
        /// <summary>
        /// Indices 0–2 hold the FTP captions; indices 3–11 hold the captions for the right-hand
        /// grid.
        /// </summary>
        private Label[] menulabel;

        /// <summary>
        /// Indices 0–2 are the FTP column and use image 71; indices 3–7 are the USB grid and use
        /// image 0.
        /// </summary>
        private BmButton[] bmbutton;

        public DataTransferMenu()
        {
            int num = 0;
            Name = nameof(DataTransferMenu);
            // Only fb1 (escape) and fb3 (server) are enabled, and only they get Click handlers.
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = true;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            fb1.Click += fb1_Click;
            fb3.Click += fb3_Click;
            escButton.Visible = false;
            startstopButton.Visible = false;
            prnscrButton.Visible = false;
            helpButton.Visible = false;
            DisableInfo();
            fb3.Text = txt.GetText(txt.WIFISERVERSTR);
            // The labels start with a single-space text; UsbMenuInit sets their real text and
            // position.
            menulabel = new Label[12];
            for (num = 0; num < 12; num++)
                menulabel[num] = CreateLabel1("menulabel" + num, 14f, " ", 1, 0, 0);
            bmbutton = new BmButton[8];
            for (num = 0; num < 3; num++)
            {
                bmbutton[num] = new BmButton();
                bmbutton[num].Parent = this;
                bmbutton[num].ButtonImage = var.bmbimglist.Images[71];
            }

            for (num = 3; num < 8; num++)
            {
                bmbutton[num] = new BmButton();
                bmbutton[num].Parent = this;
                bmbutton[num].ButtonImage = var.bmbimglist.Images[0];
            }

            bmbutton[0].Click += FtpResult_Click;
            bmbutton[1].Click += FtpSetup_Click;
            bmbutton[2].Click += FtpPrintScreen_Click;
            bmbutton[3].Click += ToResult_Click;
            bmbutton[4].Click += FromResult_Click;
            bmbutton[5].Click += ToSetup_Click;
            bmbutton[6].Click += FromSetup_Click;
            bmbutton[7].Click += ToPrintScreen_Click;
            // Button rows sit at y = 71, 193 and 315, 122 px apart, so the red lines drawn in
            // OnPaint at y = 170 and 293 fall between the rows.
            bmbutton[0].Bounds = new Rectangle(81, 71, 103, 59);
            bmbutton[1].Bounds = new Rectangle(81, 193, 103, 59);
            bmbutton[2].Bounds = new Rectangle(81, 315, 103, 59);
            bmbutton[3].Bounds = new Rectangle(411, 71, 103, 59);
            bmbutton[4].Bounds = new Rectangle(617, 71, 103, 59);
            bmbutton[5].Bounds = new Rectangle(411, 193, 103, 59);
            bmbutton[6].Bounds = new Rectangle(617, 193, 103, 59);
            bmbutton[7].Bounds = new Rectangle(411, 315, 103, 59);
            CreatePicFromFile("pBox1", "usb_stick.bmp", 551, 77);
            CreatePicFromFile("pBox2", "usb_stick.bmp", 551, 199);
            CreatePicFromFile("pBox3", "usb_stick.bmp", 551, 321);
            // UsbMenuInit sets measid to 1 again. LoadLastSetup may replace the default doctype
            // set here.
            var.measid = 1;
            var.doctype = default(var.DocType);
        }

        public void UsbMenuInit()
        {
            var.measid = 1;
            fb1.Text = txt.GetText(txt.ESCSTR);
            HeadMenu.Text = txt.GetText(txt.DATATRANSFERSTR);
            menulabel[0].Text = txt.GetText(txt.TOFTPSTR);
            menulabel[1].Text = txt.GetText(txt.TOFTPSTR);
            menulabel[2].Text = txt.GetText(txt.TOFTPSTR);
            menulabel[3].Text = txt.GetText(txt.TESTRESULTSTR);
            menulabel[4].Text = txt.GetText(txt.TOUSBSTICKSTR);
            menulabel[5].Text = txt.GetText(txt.FROMUSBSTICKSTR);
            menulabel[6].Text = txt.GetText(txt.PARAMETERSETSTR);
            menulabel[7].Text = txt.GetText(txt.TOUSBSTICKSTR);
            menulabel[8].Text = txt.GetText(txt.FROMUSBSTICKSTR);
            menulabel[9].Text = txt.GetText(txt.PRINTSCR_STR);
            menulabel[10].Text = txt.GetText(txt.TOUSBSTICKSTR);
            menulabel[11].Text = txt.GetText(txt.INSERTUSBSTICKSTR);
            menulabel[0].Location = new Point(132, 136);
            menulabel[1].Location = new Point(132, 258);
            menulabel[2].Location = new Point(132, 380);
            menulabel[3].Location = new Point(297, 91);
            menulabel[4].Location = new Point(462, 136);
            menulabel[5].Location = new Point(668, 136);
            menulabel[6].Location = new Point(297, 213);
            menulabel[7].Location = new Point(462, 258);
            menulabel[8].Location = new Point(668, 258);
            menulabel[9].Location = new Point(297, 335);
            menulabel[10].Location = new Point(462, 380);
            menulabel[11].Location = new Point(565, 416);
            // The loop bound is inclusive, so all 12 labels are sized after their texts are
            // assigned.
            for (int num = 0; num <= 11; num++) SetLabelSize(menulabel[num]);
            HeadInit();
            // Runs last, so the static type flags show the saved setup or fall back to false.
            LoadLastSetup();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Two 700 × 1 px separators start at x = 50, one between each pair of button rows.
            e.Graphics.DrawRectangle(new Pen(Const.REDLINECOLOR), 50, 170, 700, 1);
            e.Graphics.DrawRectangle(new Pen(Const.REDLINECOLOR), 50, 293, 700, 1);
            base.OnPaint(e);
        }

        private void fb1_Click(object sender, EventArgs e)
        {
            // Setting DialogResult ends the modal ShowDialog that shows this form.
            timer1.Dispose();
            SaveLastSetup();
            DialogResult = DialogResult.Cancel;
        }

        private void fb3_Click(object sender, EventArgs e)
        {
            // measid is 8 only while the Server dialog is open; the previous value is restored
            // once ShowDialog returns.
            int measid = var.measid;
            var.measid = 8;
            Server server = new Server();
            server.ServerMenuInit();
            server.ShowDialog();
            server = null;
            var.measid = measid;
        }

        private void FtpResult_Click(object sender, EventArgs e)
        {
            // Only this handler uses Common1_Click. For example, it passes results (0) to FTP (2)
            // and opens TransferResultMenu, while the other seven handlers open
            // TransferCommonMenu.
            Common1_Click(0, 2);
        }

        private void ToResult_Click(object sender, EventArgs e)
        {
            Common1_Click(0, 0);
        }

        private void FromResult_Click(object sender, EventArgs e)
        {
            Common2_Click(0, 1);
        }

        private void FtpSetup_Click(object sender, EventArgs e)
        {
            Common2_Click(1, 2);
        }

        private void ToSetup_Click(object sender, EventArgs e)
        {
            Common2_Click(1, 0);
        }

        private void FromSetup_Click(object sender, EventArgs e)
        {
            Common2_Click(1, 1);
        }

        private void FtpPrintScreen_Click(object sender, EventArgs e)
        {
            Common2_Click(3, 2);
        }

        private void ToPrintScreen_Click(object sender, EventArgs e)
        {
            Common2_Click(3, 0);
        }

        /// <summary>
        /// Fills the statics before the sub-menu is built, so they are already set when its init
        /// method and dialog run.
        /// </summary>
        private void Common1_Click(int dt, int dir)
        {
            DocType = dt;
            Direction = dir;
            TransferResultMenu transferResultMenu = new TransferResultMenu();
            transferResultMenu.TransferResultMenuInit();
            transferResultMenu.ShowDialog();
            // Clears the local reference; the form is not disposed here.
            transferResultMenu = null;
        }

        private void Common2_Click(int dt, int dir)
        {
            DocType = dt;
            Direction = dir;
            TransferCommonMenu transferCommonMenu = new TransferCommonMenu(true);
            transferCommonMenu.TransferCommonMenuInit();
            transferCommonMenu.ShowDialog();
            transferCommonMenu = null;
        }

        protected void SaveLastSetup()
        {
            // OffDisable is 1 only for the duration of the write and is reset to 0 afterwards.
            BVar.OffDisable = 1;
            var.doctype.ResType = ResType;
            var.doctype.PdfType = PdfType;
            var.doctype.HtmlType = HtmlType;
            var.doctype.CsvType = CsvType;
            // Writes to the \Stp folder, in a file named from the short name of slf_struct entry 7
            // plus ".stp".
            FileIO.WriteStructToFile(var.doctype, "\\Stp", FFiles.slf_struct[7].ShortName + ".stp", 0);
            BVar.OffDisable = 0;
        }

        private void LoadLastSetup()
        {
            // A nonzero return counts as a successful read. On failure, var.doctype is left
            // unchanged and all four flags are cleared.
            if (FileIO.ReadStructFromFile(out var.DocType docType, "\\Stp", FFiles.slf_struct[7].ShortName + ".stp", 0) != 0)
            {
                var.doctype = docType;
                ResType = var.doctype.ResType;
                PdfType = var.doctype.PdfType;
                HtmlType = var.doctype.HtmlType;
                CsvType = var.doctype.CsvType;
                return;
            }

            ResType = false;
            PdfType = false;
            HtmlType = false;
            CsvType = false;
        }
    }
}
