using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DorroDor
{
    // ******************************************************************************
    // Status Screen Form
    // ******************************************************************************
    class StatusForm : MeasForm
    {
        private const int IDENTNUM = 11;    // Number of identification items
        private const int OPTNUM = 8;       // Number of option items
        private const int SLAVENUM = 5;     // Number of slave items


        // ----------------------------------------
        // Programm info

        // Identification area
        private Label[,] identlabel = new Label[IDENTNUM, 2];
        // Options area
        private Label[,] optlabel = new Label[OPTNUM, 2];
        // Local systems area
        private Label[,] lslabel = new Label[1, 2];
        // Slave info
        private Label[,] slavelabel = new Label[SLAVENUM, 2];
        private Label slaveerrorlabel;

        // ----------------------------------------
        private int MaxIdentStringLength;
        private int MaxSlaveStringLength;
        private int MaxOptStringLength;
        private Timer timer;
        private bool SlaveDataExist;
        private bool SlaveQuery;

        // Option command sent to the instrument
        public static CommonForm.optcmdstruct optcmd;

        // ****************************************
        // Constructor. Initializes the Status Screen Form
        // ----------------------------------------
        public StatusForm()
        {
            this.Name = "StatusForm";

            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = true;

            prnscrButton.Visible = false;
            helpButton.Visible = false;
            escButton.Visible = false;
            startstopButton.Visible = false;

            // -------------------
            // Softkeys's captions
            fb1.Text = txt.GetText(txt.ESCSTR);        // "Esc"
            fb4.Text = txt.GetText(txt.NEWOPTSTR);     // "New option file"
            fb5.Text = txt.GetText(txt.SAVESTR);       // "Save"
            fb6.Text = txt.GetText(txt.PRINTSCR_STR);  // "Print screen"
            // Assign functions for softkeys's buttons
            fb1.Click += new EventHandler(fb1_Click);
            fb4.Click += new EventHandler(fb4_Click);
            fb5.Click += new EventHandler(fb5_Click);
            fb6.Click += new EventHandler(fb6_Click);

            // -------------------
            // "To USB stick" label
            Label tousblabel = new Label();
            tousblabel.Name = "tousb label";
            tousblabel.ForeColor = Const.FBUTTONCOLOR;
            tousblabel.Font = new Font("Tahoma", 14f, FontStyle.Regular);
            // Add "To USB stick" to form
            this.Controls.Add(tousblabel);
            // "To USB stick"
            tousblabel.Text = txt.GetText(txt.TOUSBSTICKSTR);
            // The height follows the measured font height; the width is fixed so the caption
            // centres over the bracket drawn in OnPaint.
            SizeF tousblabel_size = GetTxtSize(tousblabel.Text, tousblabel.Font);
            tousblabel.Size = new Size(262, (int)Math.Ceiling(tousblabel_size.Height));
            tousblabel.Location = new Point(534, 410);
            tousblabel.TextAlign = ContentAlignment.TopCenter;

            // -------------------
            // Fill identification area
            for (int i = 0; i < 2; i++) {
                // -------------------
                // Identification area
                for (int j = 0; j < IDENTNUM; j++) {
                    // Ident string labels
                    identlabel[j, i] = new Label();
                    // Names join the row and column indexes without a separator, e.g. row 10
                    // column 1 gives "identlabel101".
                    identlabel[j, i].Name = "identlabel" + j.ToString() + i.ToString();
                    identlabel[j, i].ForeColor = Const.MENULABELCOLOR;
                    identlabel[j, i].Font = new Font("Tahoma", 14f, FontStyle.Regular);
                    // Add Ident string labels to form
                    this.Controls.Add(identlabel[j, i]);
                }

                // -------------------
                // Option area
                for (int j = 0; j < OPTNUM; j++) {
                    // Option string label
                    optlabel[j, i] = new Label();
                    optlabel[j, i].Name = "optlabel" + j.ToString() + i.ToString();
                    optlabel[j, i].ForeColor = Const.MENULABELCOLOR;
                    optlabel[j, i].Font = new Font("Tahoma", 14f, FontStyle.Regular);
                    // Add Option string label to form
                    this.Controls.Add(optlabel[j, i]);
                }

                // -------------------
                // Local Systems area
                //      Option string label
                lslabel[0, i] = new Label();
                lslabel[0, i].Name = "lslabel0" + i.ToString();
                lslabel[0, i].ForeColor = Const.MENULABELCOLOR;
                lslabel[0, i].Font = new Font("Tahoma", 14f, FontStyle.Regular);
                // Add Option string label to form
                this.Controls.Add(lslabel[0, i]);

                // -------------------
                // Slave area
                for (int j = 0; j < SLAVENUM; j++) {
                    // Ident string labels
                    slavelabel[j, i] = new Label();
                    slavelabel[j, i].Name = "slavelabel" + j.ToString() + i.ToString();
                    slavelabel[j, i].ForeColor = Const.MENULABELCOLOR;
                    slavelabel[j, i].Font = new Font("Tahoma", 14f, FontStyle.Regular);
                    // Add Ident string labels to form
                    this.Controls.Add(slavelabel[j, i]);
                }

                //      Slave not connected
                slaveerrorlabel = new Label();
                slaveerrorlabel.Name = "slaveerrorlabel";
                slaveerrorlabel.ForeColor = Const.MENULABELCOLOR;
                slaveerrorlabel.Font = new Font("Tahoma", 14f, FontStyle.Regular);
                // Add Ident string labels to form
                this.Controls.Add(slaveerrorlabel);
            }

            // -------------------
            // SoftKey buttons state
            fb5.Enabled = fb6.Enabled = var.Check_Pendrive();

            // ****************
            // Timer
            timer = new Timer();
            // The stick is polled once a second.
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;

            // -------------------
            // "RS-232 slave queries" button
            if (var.BridgeSlaveType == var.BrSlaveType.Ecfl30S) {
                fb3.Enabled = true;
                fb3.Text = txt.GetText(txt.SLAVESTR);     // "Slave"
                fb3.Click += new EventHandler(fb3_Click);
            }

            // -------------------
            // Disable useless information labels
            DisableInfo();
        }

        // ****************************************
        // Event handler for painting the Status Screen Form
        // ----------------------------------------
        protected override void OnPaint(PaintEventArgs e)
        {
            // These lines draw a bracket under the "To USB stick" caption. It spans 599..732,
            // whose centre, about 665, matches the caption's centre of 534 + 262/2.
            int x1 = 599;
            int x2 = 732;
            int y = 435;

            // Vertical lines
            e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), x1, y, 1, 15);
            e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), x2, y, 1, 15);
            // Horizontal line
            e.Graphics.DrawRectangle(new Pen(Const.FBUTTONCOLOR), x1, y, x2 - x1, 1);

            base.OnPaint(e);
        }

        // ****************************************
        // Initialization of the Status Screen Form
        // ----------------------------------------
        public void StatusFormInit()
        {
            var.measid = IDENTNUM;

            // Head menu text
            HeadMenu.Text = txt.GetText(txt.STATUSSTR);     // "Status"
            HeadInit();

            StatusToDisp(0);
        }

        // ****************************************
        // Timer handler. Check if there is a Pendrive connected. If there is then enable 
        // Save und Print Screen softkeys
        // ----------------------------------------
        private void timer_Tick(object sender, EventArgs e)
        {
            // During a remote query the handler keeps the Save and Print screen keys off, so
            // polling does not switch them back on.
            if (!SlaveQuery) {
                fb5.Enabled = fb6.Enabled = var.Check_Pendrive();
            }
        }

        // ****************************************
        // Escape Softkey handler
        // ----------------------------------------
        private void fb1_Click(object sender, EventArgs e)
        {
            // The timer is stopped and disposed before the form closes, so no tick runs against a
            // closed form.
            timer.Enabled = false;
            timer.Dispose();
            timer1.Dispose();

            // Show close dialog with result Cancel
            this.DialogResult = DialogResult.Cancel;
        }

        // ****************************************
        // Slave query Softkey handler
        // ----------------------------------------
        private void fb3_Click(object sender, EventArgs e)
        {
            // SlaveQuery keeps timer_Tick from re-enabling the Save and Print screen keys while
            // the query runs.
            SlaveQuery = true;

            // Disable softkeys
            fb1.Enabled = false;
            fb3.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            // Query in process. Pleade wait!
            PleaseWait pl = new PleaseWait(txt.GetText(txt.PLEASEWAIT2STR));
            pl.Visible = true;
            pl.TopMost = true;
            // Needed to refresh the form
            Application.DoEvents();

            // Query form
            GetSlaveStatusForm gs = new GetSlaveStatusForm();

            // End of slave query
            pl.Visible = false;
            pl = null;

            // The result code chooses how the remote block is shown: 1 means no answer, 2 means
            // data.
            StatusToDisp(gs.retcode);
            gs = null;

            fb1.Enabled = true;
            fb3.Enabled = true;
            // The Save and Print screen keys stay off here until the next timer tick checks for
            // the stick again.
            SlaveQuery = false;
            Application.DoEvents();
        }

        // ****************************************
        // New Option file Softkey handler
        // ----------------------------------------
        private void fb4_Click(object sender, EventArgs e)
        {
            // Filename to load
            string filename = "\\USB HD" + var.ProgDir + ".opt";

            MesBox m;

            // Insert the USB stick with the Option file and click OK
            m = new MesBox(txt.GetText(txt.NEWOPTSTR),     // "New option file"
                    txt.GetText(txt.INSERTOPTFILESTR),     // "Insert the USB stick with the option file press OK to update"
                    Const.BGCOLOR,
                    txt.GetText(txt.OKSTR),    // "OK"
                    txt.GetText(txt.CANCELSTR));   // "Cancel"
            // Only Cancel aborts; any other result goes on to read the file.
            DialogResult ret = m.ShowDialog();
            m = null;
            // Cancel button was pressed -> ret == DialogResult.Cancel
            if (ret == DialogResult.Cancel) {
                return;
            }

            // Check if there is a valid option file in the option folder 
            if (File.Exists(filename)) {
                // The whole option file is read into memory at once; the scan below works on this
                // byte array, and lines in it end with a carriage return (byte 13).
                BinaryReader br = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read));
                // Calculate usb stick option file size
                int file_size = (int)br.BaseStream.Length;
                // Buffer for the usb stick option file
                byte[] rec = new byte[file_size];
                // Load the usb stick option file
                br.Read(rec, 0, file_size);
                br.Close();

                // Processing search for instrument serial number
                int j, k;
                string str;
                string[] s;
                bool nextline = true;
                j = 0;
                // Each pass reads one header line of the form "Option,<program>,<serial number>".
                // Another pass runs only when the header belongs to this program but carries a
                // different serial number.
                while (nextline) {
                    nextline = false;
                    // Selecting the begining of text line on usb stick option file
                    str = null;
                    s = null;
                    for (; j < file_size; j++) {
                        // Receiving the text line on usb stick option file
                        if (rec[j] != 13) {
                            // The line is built one ASCII byte at a time. str starts as null, so
                            // an empty line reaches the split as an empty string through the ??
                            // below.
                            str += System.Text.Encoding.ASCII.GetString(rec, j, 1);
                        }
                        else {
                            // Splitting the header line of the option file
                            s = (str ?? string.Empty).Split(',');
                            // Line end on option file
                            j++;
                            // The end of option file
                            if (j == file_size) {
                                // A header at the very end of the file has no data after it, so
                                // the scan stops without loading anything.
                                break;
                            }
                            // Not an option line for this program
                            string dirname;
                            // The program name expected in the header comes from ProgDir. Only
                            // "\TALRIVIO35" maps to "TALRIVIO35"; every other ProgDir is treated as
                            // "ELQ200".
                            if (var.ProgDir == "\\TALRIVIO35") {
                                dirname = "TALRIVIO35";
                            }
                            else {
                                dirname = "ELQ200";
                            }
                            // A header with fewer than three fields, or one for another program,
                            // ends the whole scan. Later records in the file are not searched.
                            if (s.Length < 3 || s[0] != "Option" || s[1] != dirname) {
                                break;
                            }

                            // The serial number wasn't found ->
                            // step to next text line on usb stick option file
                            if (s[2] != var.statusstr.sernum) {
                                // This steps over a record belonging to another instrument by a
                                // fixed 259 bytes. The next header is therefore expected exactly
                                // there, so every record must have the same fixed-length data
                                // block.
                                j += 259;
                                nextline = true;
                                break;
                            }
                            // Step to the option data
                            j++;
                            // Option data incomplete
                            if (j < 0 || file_size - j < 256) {
                                break;
                            }
                            // Receiving the option data
                            // from the USB stick option file
                            optcmd = new CommonForm.optcmdstruct();
                            optcmd.data = new byte[256];
                            for (k = 0; k < 256; k++) {
                                optcmd.data[k] = rec[j + k];
                            }

                            // Writing into the EEPROM area
                            optcmd.cmd = 18;
                            // The size field is the marshalled size of the whole struct, taken
                            // after data has been set to its 256 bytes.
                            optcmd.size = (short)Marshal.SizeOf(optcmd);

                            SetOptForm s2 = new SetOptForm();
                            bool result = s2.result;
                            s2 = null;

                            if (result == false) {
                                // Error writing to EEPROM
                                m = new MesBox(txt.GetText(txt.ERRORSTR),     // "Error"
                                    txt.GetText(txt.OPTFILEERROR2STR),     // "Error while writing Eeprom"
                                    Const.BGCOLOR,
                                    txt.GetText(txt.OKSTR));    // "OK"
                                m.ShowDialog();
                                m = null;
                                return;
                            }
                            else {
                                // Options were updated
                                m = new MesBox(txt.GetText(txt.WARNINGSTR),     // "Warning"
                                    txt.GetText(txt.OPTFILEOKSTR),     // "Options successfully updated"
                                    Const.BGCOLOR,
                                    txt.GetText(txt.OKSTR));    // "OK"
                                m.ShowDialog();
                                m = null;

                                // A restart follows only a successful write. A failed write leaves
                                // the options as they were.
                                MainForm.Restart();
                            }
                        }
                    }
                }
            }
            // It isn't a valid option file in the option folder
            m = new MesBox(txt.GetText(txt.ERRORSTR),     // "Error"
                txt.GetText(txt.OPTFILEERROR1STR),     // "Can't found \"..\TALRIVIO35 \ xxx-xxxxxxx-x.opt\""
                Const.BGCOLOR,
                txt.GetText(txt.OKSTR));    // "OK"
            m.ShowDialog();
            m = null;
        }

        // ****************************************
        // Save SoftKey handler
        // ----------------------------------------
        private void fb5_Click(object sender, EventArgs e)
        {
            int i;
            string s;
            byte[] cr = System.Text.Encoding.ASCII.GetBytes(new[] { (char)13, (char)10 });
            byte[] b, conv;

            string fname = var.statusstr.sernum + ".txt";
            // The report is first written to the temp folder and then copied to the stick, so the
            // same file can be copied a second time under the remote unit's name.
            FileStream fs = File.Open(Path.GetTempPath() + fname, FileMode.Create, FileAccess.Write);

            // ---------------------
            // Identification area
            for (i = 0; i < IDENTNUM; i++) {
                // Row 4 (bridge card) is hidden on screen when ActiveBridge is false, so it is
                // left out of the file as well.
                if (i == 4 && var.options.ActiveBridge == false) {
                    continue;
                }

                // label + tab + string
                s = identlabel[i, 0].Text;
                // Padding counts characters, not pixels: every caption is filled with spaces up to
                // the longest caption, then a tab follows. For example, with a longest caption of
                // 20 characters, "Name:" gets 15 spaces.
                while (s.Length < MaxIdentStringLength) {
                    s += ' ';
                }
                s = s + "\t" + identlabel[i, 1].Text;

                // Unicode -> UTF8
                b = System.Text.Encoding.Unicode.GetBytes(s);
                // The text is written as UTF-8 bytes without a byte order mark, each line followed
                // by CR LF.
                conv = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, b);
                fs.Write(conv, 0, conv.Length);
                // CRLF
                fs.Write(cr, 0, 2);
            }
            // CRLF
            fs.Write(cr, 0, 2);

            // ---------------------
            // Options area
            for (i = 0; i < OPTNUM; i++) {
                // Row 5 is hidden on screen when ActiveBridge is false, so it is skipped here too.
                if (i == 5 && var.options.ActiveBridge == false) {
                    continue;
                }

                // label + tab + string
                s = optlabel[i, 0].Text;
                while (s.Length < MaxOptStringLength) {
                    s += ' ';
                }
                s = s + "\t" + optlabel[i, 1].Text;

                // Unicode -> UTF8
                b = System.Text.Encoding.Unicode.GetBytes(s);
                conv = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, b);
                fs.Write(conv, 0, conv.Length);
                // CRLF
                fs.Write(cr, 0, 2);
            }

            // ---------------------
            // Local systems area
            if (var.options.LocalSystems != var.LocalSystemsType.None) {

                // label + tab + string
                s = lslabel[0, 0].Text;
                // This line is padded to the option captions' width, because it is laid out as
                // part of the options column.
                while (s.Length < MaxOptStringLength) {
                    s += ' ';
                }
                s = s + "\t" + lslabel[0, 1].Text;

                // Unicode -> UTF8
                b = System.Text.Encoding.Unicode.GetBytes(s);
                conv = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, b);
                fs.Write(conv, 0, conv.Length);
                // CRLF
                fs.Write(cr, 0, 2);
            }

            // ---------------------
            // Slave area
            if (SlaveDataExist) {
                // An empty line comes before the remote unit's block, which is written only after
                // a successful query.
                fs.Write(cr, 0, 2);
                for (i = 0; i < SLAVENUM; i++) {

                    // label + tab + string
                    s = slavelabel[i, 0].Text;
                    while (s.Length < MaxSlaveStringLength) {
                        s += ' ';
                    }
                    s = s + "\t" + slavelabel[i, 1].Text;

                    // Unicode -> UTF8
                    b = System.Text.Encoding.Unicode.GetBytes(s);
                    conv = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, b);
                    fs.Write(conv, 0, conv.Length);
                    // CRLF
                    fs.Write(cr, 0, 2);
                }
            }

            fs.Close();

            // Without remote data the temp file is deleted after the copy. With remote data it is
            // kept, so filecopy2 can copy it again under the remote serial number and delete it
            // then.
            if (!SlaveDataExist) {
                filecopy1(fname, true);
            }
            else {
                filecopy1(fname, false);
                filecopy2(fname, var.slavestatusstr.sernum + ".txt");
            }
        }

        // ****************************************
        // Print Screen SoftKey handler
        // ----------------------------------------
        private void fb6_Click(object sender, EventArgs e)
        {
            // The screenshot follows the same naming and copy rules as the text report, with a
            // .png extension.
            string fname = var.statusstr.sernum + ".png";
            docPrintSzkrin(fname);

            if (!SlaveDataExist) {
                filecopy1(fname, true);
            }
            else {
                filecopy1(fname, false);
                filecopy2(fname, var.slavestatusstr.sernum + ".png");
            }
        }

        // ****************************************
        // Copy file to remote memory
        // ----------------------------------------
        private void filecopy1(string filename, bool flag)
        {
            string sourcefile = Path.GetTempPath() + filename;
            string destfile = "\\USB HD\\" + filename;

            MesBox m;
            DialogResult ret;

            // If file exists
            if (File.Exists(destfile)) {
                // File exists!
                string text = filename + "\n" + txt.GetText(txt.FILE_EXISTSSTR);
                m = new MesBox(txt.GetText(txt.QUERY_QSTR),    // "Query"
                        text,
                        Const.BGCOLOR,
                        txt.GetText(txt.YESSTR),   // "Yes"
                        txt.GetText(txt.NOSTR));   // "No"
                ret = m.ShowDialog();
                m = null;
                // The Yes button of MesBox comes back as DialogResult.OK. Any other answer leaves
                // the existing file untouched.
                if (ret == DialogResult.OK) {
                    File.Copy(sourcefile, destfile, true);
                }
            }
            else {
                File.Copy(sourcefile, destfile, true);
            }

            // Delete source file
            if (flag) {
                // When flag is false the temp file stays for a second copy, and the caller must
                // delete it.
                File.Delete(sourcefile);
            }
        }

        // ****************************************
        // Copy file to remote memory
        // ----------------------------------------
        private void filecopy2(string soufilename, string desfilename)
        {
            string sourcefile = Path.GetTempPath() + soufilename;
            string destfile = "\\USB HD\\" + desfilename;

            MesBox m;
            DialogResult ret;

            // If file exists
            if (File.Exists(destfile)) {
                // File exists!
                string text = desfilename + "\n" + txt.GetText(txt.FILE_EXISTSSTR);
                m = new MesBox(txt.GetText(txt.QUERY_QSTR),    // "Query"
                        text,
                        Const.BGCOLOR,
                        txt.GetText(txt.YESSTR),   // "Yes"
                        txt.GetText(txt.NOSTR));   // "No"
                ret = m.ShowDialog();
                m = null;
                if (ret == DialogResult.OK) {
                    File.Copy(sourcefile, destfile, true);
                }
            }
            else {
                File.Copy(sourcefile, destfile, true);
            }

            // Delete source file
            File.Delete(sourcefile);
        }

        // ****************************************
        // Displaying all informations on Status Screen Form
        // ----------------------------------------
        public void StatusToDisp(short flag)
        {
            int i;

            SizeF[,] ident_size = new SizeF[IDENTNUM, 2];
            SizeF[,] opt_size = new SizeF[OPTNUM, 2];
            SizeF[,] slave_size = new SizeF[SLAVENUM, 2];
            SizeF[,] ls_size = new SizeF[1, 2];
            SizeF str_size = new SizeF();

            int[] identlabel_width = new int[2];
            int[] optlabel_width = new int[2];
            int[] slavelabel_width = new int[2];

            // Y coordinate of the first line on the first page
            int identlabel_height;
            int identlabel_x1 = 2;
            int identlabel_x2 = identlabel_x1 + 10;
            int optlabel_height;
            int optlabel_x1 = 401;
            int optlabel_x2 = optlabel_x1 + 10;
            int slavelabel_height;
            int slavelabel_x1 = 268;
            int slavelabel_x2 = slavelabel_x1 + 10;
            int label_y = 46;

            // ----------------------------------------
            // Labels of Identification area
            identlabel[0, 0].Text = txt.GetText(txt.NAMESTR) + ":";                   // "Name"
            identlabel[1, 0].Text = txt.GetText(txt.SERNUMSTR) + ":";                 // "Serial number"
            identlabel[2, 0].Text = txt.GetText(txt.SUBVERSTR) + ":";                 // "Base SW version"
            identlabel[3, 0].Text = txt.GetText(txt.CPUCARDNUMSTR) + ":";             // "CPU card order number"
            identlabel[4, 0].Text = txt.GetText(txt.BRCARDNUMSTR) + ":";              // "Bridge card order number"
            identlabel[5, 0].Text = txt.GetText(txt.AVCARDNUMSTR) + ":";              // "Level card order number"
            identlabel[6, 0].Text = txt.GetText(txt.DLLVERSIONSTR) + ":";             // "DLL version"
            identlabel[7, 0].Text = txt.GetText(txt.PICVERSIONSTR) + ":";             // "Microcontroller version"
            identlabel[8, 0].Text = txt.GetText(txt.SPECTROGRAMVERSIONSTR) + ":";     // "Spectrogram version"
            identlabel[9, 0].Text = txt.GetText(txt.CALDATESTR) + ":";                // "Calibration date"
            identlabel[10, 0].Text = txt.GetText(txt.SWVERSIONSTR) + ":";              // "SW version"

            // Strings of Identification area
            identlabel[0, 1].Text = var.statusstr.name;
            identlabel[1, 1].Text = var.statusstr.sernum;
            identlabel[2, 1].Text = var.statusstr.subver;
            identlabel[3, 1].Text = var.statusstr.cpucard;

            // No bridge card -> "-----"
            if ((var.statusstr.hw & 0x01) == 0x01) {
                identlabel[4, 1].Text = var.statusstr.bridgecard;
            }
            else {
                identlabel[4, 1].Text = "-----";
            }

            // No level card -> "-----"
            if ((var.statusstr.hw & 0x02) == 0x02 || (var.statusstr.hw & 0x04) == 0x04) {
                identlabel[5, 1].Text = var.statusstr.levelcard;
            }
            else {
                identlabel[5, 1].Text = "-----";
            }

            identlabel[6, 1].Text = "v" + var.statusstr.version.ToString() + ".00";
            identlabel[7, 1].Text = "v" + var.statusstr.picver.ToString() + ".00";

            // Spectrogram isn't available -> "-----"
            if (var.options.Spectrogram == true) {
                identlabel[8, 1].Text = "v" + spgm.getversion();
            }
            else {
                identlabel[8, 1].Text = "-----";
            }

            // Calibration date isn't available -> "-----"
            if (var.statusstr.cal == 2) {
                identlabel[9, 1].Text = "-----";
            }
            else {
                identlabel[9, 1].Text = var.statusstr.caldate[1].ToString() + "/" + var.statusstr.caldate[2].ToString() + "/" + var.statusstr.caldate[0].ToString();
            }

            identlabel[10, 1].Text = var.statusstr.swver;

            // -------------------
            // Size of Identification area
            for (i = 0; i < IDENTNUM; i++) {
                ident_size[i, 0] = GetTxtSize(identlabel[i, 0].Text, identlabel[i, 0].Font);
                ident_size[i, 1] = GetTxtSize(identlabel[i, 1].Text, identlabel[i, 1].Font);
            }

            // Label size parameters - initial value is from the first string
            identlabel_width[0] = (int)Math.Ceiling(ident_size[0, 0].Width);
            identlabel_width[1] = (int)Math.Ceiling(ident_size[0, 1].Width);
            identlabel_height = (int)Math.Ceiling(ident_size[0, 0].Height);
            // This counts the characters in the caption, not its pixel width; the Save handler
            // uses it to pad the saved text.
            MaxIdentStringLength = identlabel[0, 0].Text.Length;

            // Length of longest string
            for (i = 1; i < IDENTNUM; i++) {
                // Label width
                if ((int)Math.Ceiling(ident_size[i, 0].Width) > identlabel_width[0]) {
                    identlabel_width[0] = (int)Math.Ceiling(ident_size[i, 0].Width);
                }
                if ((int)Math.Ceiling(ident_size[i, 1].Width) > identlabel_width[1]) {
                    identlabel_width[1] = (int)Math.Ceiling(ident_size[i, 1].Width);
                }
                // Label height
                if ((int)Math.Ceiling(ident_size[i, 0].Height) > identlabel_height) {
                    identlabel_height = (int)Math.Ceiling(ident_size[i, 0].Height);
                }
                // Maximum length of labels text
                if (identlabel[i, 0].Text.Length > MaxIdentStringLength) {
                    MaxIdentStringLength = identlabel[i, 0].Text.Length;
                }
            }

            // Set distance between labels
            identlabel_width[0] += 10;
            identlabel_width[1] += 10;

            // -------------------
            // Identification area
            for (i = 0; i < IDENTNUM; i++) {
                // Label string labels
                identlabel[i, 0].Size = new Size(identlabel_width[0], (int)Math.Ceiling(ident_size[i, 0].Height));
                // The rows use a constant pitch, the tallest caption height, so rows stay aligned
                // even if one caption is shorter.
                identlabel[i, 0].Location = new Point(identlabel_x1, label_y + i * identlabel_height);
                identlabel[i, 0].TextAlign = ContentAlignment.TopRight;

                // String string labels
                identlabel[i, 1].Size = new Size(identlabel_width[1], (int)Math.Ceiling(ident_size[i, 1].Height));
                identlabel[i, 1].Location = new Point(identlabel_x2 + identlabel_width[0], label_y + i * identlabel_height);
                identlabel[i, 1].TextAlign = ContentAlignment.TopLeft;
            }

            // If there is no LAN option -> the next param is not active
            if (var.options.ActiveBridge == false) {
                identlabel[4, 0].Visible = false;
                identlabel[4, 1].Visible = false;
            }

            // -------------------
            // Y coordinate of first line of the slave area
            int slave_y = label_y + i * identlabel_height + 20;

            // Option area
            // Options labels
            optlabel[0, 0].Text = txt.GetText(txt.OPTSELTSTR) + ":";                 // "Selt (step length) measurement"
            optlabel[1, 0].Text = txt.GetText(txt.OPTVECTOREDSTR) + ":";             // "Vektorizing measurement"
            optlabel[2, 0].Text = txt.GetText(txt.OPTSPECTROGRAMSTR) + ":";          // "Spectrogram"
            optlabel[3, 0].Text = txt.GetText(txt.OPTSPECTRALTRACESTR) + ":";        // "Spectral traces"
            optlabel[4, 0].Text = txt.GetText(txt.OPTVFLINESTR) + ":";               // "Conductor loop resistance graph"
            optlabel[5, 0].Text = txt.GetText(txt.OPTLOADEDCABLESTR) + ":";          // "Loaded cables"
            optlabel[6, 0].Text = txt.GetText(txt.OPTMSCABLESTR) + ":";              // "MS cables"
            optlabel[7, 0].Text = txt.GetText(txt.INTERRUPTIONSTR) + ":";            // "Interruptions"
            // Interpretation of bit values of the Option package
            writeopt(var.options.Selt, 0);
            writeopt(var.options.Vectoring, 1);
            writeopt(var.options.Spectrogram, 2);
            writeopt(var.options.SpectralTrace, 3);
            writeopt(var.options.VFPackage, 4);
            writeopt(var.options.LoadedCables, 5);
            writeopt(var.options.MSCables, 6);
            writeopt(var.options.Interruption, 7);

            // -------------------
            // Size of Option area
            for (i = 0; i < OPTNUM; i++) {
                opt_size[i, 0] = GetTxtSize(optlabel[i, 0].Text, optlabel[i, 0].Font);
                opt_size[i, 1] = GetTxtSize(optlabel[i, 1].Text, optlabel[i, 1].Font);
            }

            // Label size parameters - initial value is from the first string
            optlabel_width[0] = (int)Math.Ceiling(opt_size[0, 0].Width);
            optlabel_width[1] = (int)Math.Ceiling(opt_size[0, 1].Width);
            optlabel_height = (int)Math.Ceiling(opt_size[0, 0].Height);
            MaxOptStringLength = optlabel[0, 0].Text.Length;

            // Length of longest string
            for (i = 1; i < OPTNUM; i++) {
                // Label width
                if ((int)Math.Ceiling(opt_size[i, 0].Width) > optlabel_width[0]) {
                    optlabel_width[0] = (int)Math.Ceiling(opt_size[i, 0].Width);
                }
                if ((int)Math.Ceiling(opt_size[i, 1].Width) > optlabel_width[1]) {
                    optlabel_width[1] = (int)Math.Ceiling(opt_size[i, 1].Width);
                }
                // Label height
                if ((int)Math.Ceiling(opt_size[i, 0].Height) > optlabel_height) {
                    optlabel_height = (int)Math.Ceiling(opt_size[i, 0].Height);
                }
                // Maximum length of labels text
                if (optlabel[i, 0].Text.Length > MaxOptStringLength) {
                    MaxOptStringLength = optlabel[i, 0].Text.Length;
                }
            }

            // Set distance between labels
            optlabel_width[0] += 10;
            optlabel_width[1] += 10;

            // Option area
            for (i = 0; i < OPTNUM; i++) {
                // Label string labels
                optlabel[i, 0].Size = new Size(optlabel_width[0], (int)Math.Ceiling(opt_size[i, 0].Height));
                optlabel[i, 0].Location = new Point(optlabel_x1, label_y + i * optlabel_height);
                optlabel[i, 0].TextAlign = ContentAlignment.TopRight;

                // String string labels
                optlabel[i, 1].Size = new Size(optlabel_width[1], (int)Math.Ceiling(opt_size[i, 1].Height));
                optlabel[i, 1].Location = new Point(optlabel_x2 + optlabel_width[0], label_y + i * optlabel_height);
                optlabel[i, 1].TextAlign = ContentAlignment.TopLeft;
            }

            // If there is no LAN option -> the next param is not active
            if (var.options.ActiveBridge == false) {
                optlabel[5, 0].Visible = false;
                optlabel[5, 1].Visible = false;
            }

            // After the loop i is OPTNUM (8); the increment to 9 leaves one empty row before the
            // local-systems line, e.g. y = 46 + 9*23 = 253.
            i++;

            // -------------------
            // Local systems
            lslabel[0, 0].Text = txt.GetText(txt.LOCAL_SYSTEMSSTR) + ":";              // "Local Systems"
            lslabel[0, 1].Text = var.options.LocalSystemName;

            ls_size[0, 0] = GetTxtSize(lslabel[0, 0].Text, lslabel[0, 0].Font);
            ls_size[0, 1] = GetTxtSize(lslabel[0, 1].Text, lslabel[0, 1].Font);

            // Option area
            // Label string labels
            lslabel[0, 0].Size = new Size(optlabel_width[0], (int)Math.Ceiling(ls_size[0, 0].Height));
            lslabel[0, 0].Location = new Point(optlabel_x1, label_y + i * optlabel_height);
            lslabel[0, 0].TextAlign = ContentAlignment.TopRight;

            // String string labels
            lslabel[0, 1].Size = new Size(optlabel_width[1], (int)Math.Ceiling(ls_size[0, 1].Height));
            lslabel[0, 1].Location = new Point(optlabel_x2 + optlabel_width[0], label_y + (i * optlabel_height));
            lslabel[0, 1].TextAlign = ContentAlignment.TopLeft;

            // If there is no Local Systems option -> the next param is not active
            if (var.options.LocalSystems == var.LocalSystemsType.None) {
                lslabel[0, 0].Visible = false;
                lslabel[0, 1].Visible = false;
            }

            // -------------------
            // Slave algorithms
            switch (flag) {
                // At program start -> no query
                case 0:
                    SlaveDataExist = false;
                    slaveerrorlabel.Visible = false;
                    // At start-up the method returns here. No remote labels are filled or placed,
                    // and SlaveDataExist stays false, so Save writes no remote block.
                    return;
                // Slave unit not connected
                case 1:
                    SlaveDataExist = false;
                    for (i = 0; i < SLAVENUM; i++) {
                        slavelabel[i, 0].Visible = false;
                        slavelabel[i, 1].Visible = false;
                    }
                    slaveerrorlabel.Visible = true;
                    break;
                case 2:
                    SlaveDataExist = true;
                    slaveerrorlabel.Visible = false;
                    for (i = 0; i < SLAVENUM; i++) {
                        slavelabel[i, 0].Visible = true;
                        slavelabel[i, 1].Visible = true;
                    }
                    slaveerrorlabel.Visible = false;
                    break;
            }

            // Labels of Slave area
            slavelabel[0, 0].Text = txt.GetText(txt.SLAVETYPESTR) + ":";          // "Slave type"
            slavelabel[1, 0].Text = txt.GetText(txt.SERNUMSTR) + ":";             // "Serial number"
            slavelabel[2, 0].Text = txt.GetText(txt.SWVERSIONSTR) + ":";          // "SW version"
            slavelabel[3, 0].Text = txt.GetText(txt.CALDATESTR) + ":";            // "Calibration date"
            slavelabel[4, 0].Text = txt.GetText(txt.BATTERYLEVELSTR) + ":";       // "Battery level"

            // Strings of slave area
            slavelabel[0, 1].Text = txt.GetText(txt.ECFL30SSTR);
            slavelabel[1, 1].Text = var.slavestatusstr.sernum;
            slavelabel[2, 1].Text = var.slavestatusstr.swver.ToString();
            // The remote date is printed in the same field order as the local one: [1]/[2]/[0].
            slavelabel[3, 1].Text = var.slavestatusstr.caldate[1].ToString() + "/" + var.slavestatusstr.caldate[2].ToString() + "/" + var.slavestatusstr.caldate[0].ToString();
            // batt is held in hundredths of a volt, e.g. 1234 shows as "12.34" plus the volt unit.
            slavelabel[4, 1].Text = ((double)var.slavestatusstr.batt * 0.01).ToString("N") + " " + txt.GetText(txt.VOLTSTR);

            // -------------------
            // Size of Slave area
            for (i = 0; i < SLAVENUM; i++) {
                slave_size[i, 0] = GetTxtSize(slavelabel[i, 0].Text, slavelabel[i, 0].Font);
                slave_size[i, 1] = GetTxtSize(slavelabel[i, 1].Text, slavelabel[i, 1].Font);
            }

            // Label size parameters - initial value is from the first string
            slavelabel_width[0] = (int)Math.Ceiling(slave_size[0, 0].Width);
            slavelabel_width[1] = (int)Math.Ceiling(slave_size[0, 1].Width);
            slavelabel_height = (int)Math.Ceiling(slave_size[0, 0].Height);
            MaxSlaveStringLength = slavelabel[0, 0].Text.Length;

            // Length of longest string
            for (i = 1; i < SLAVENUM; i++) {
                // Label width
                if ((int)Math.Ceiling(slave_size[i, 0].Width) > slavelabel_width[0]) {
                    slavelabel_width[0] = (int)Math.Ceiling(slave_size[i, 0].Width);
                }
                if ((int)Math.Ceiling(slave_size[i, 1].Width) > slavelabel_width[1]) {
                    slavelabel_width[1] = (int)Math.Ceiling(slave_size[i, 1].Width);
                }
                // Label height
                if ((int)Math.Ceiling(slave_size[i, 0].Height) > slavelabel_height) {
                    slavelabel_height = (int)Math.Ceiling(slave_size[i, 0].Height);
                }
                // Maximum length of labels text
                if (slavelabel[i, 0].Text.Length > MaxSlaveStringLength) {
                    MaxSlaveStringLength = slavelabel[i, 0].Text.Length;
                }
            }

            // Set distance between labels
            slavelabel_width[0] += 10;
            slavelabel_width[1] += 10;

            // Slave area
            for (i = 0; i < SLAVENUM; i++) {
                // Label string labels
                slavelabel[i, 0].Size = new Size(slavelabel_width[0], (int)Math.Ceiling(slave_size[i, 0].Height));
                slavelabel[i, 0].Location = new Point(slavelabel_x1, slave_y + i * slavelabel_height);
                slavelabel[i, 0].TextAlign = ContentAlignment.TopRight;

                // String string labels
                slavelabel[i, 1].Size = new Size(slavelabel_width[1], (int)Math.Ceiling(slave_size[i, 1].Height));
                slavelabel[i, 1].Location = new Point(slavelabel_x2 + slavelabel_width[0], slave_y + i * slavelabel_height);
                slavelabel[i, 1].TextAlign = ContentAlignment.TopLeft;
            }

            // -------------------
            // Slave not connected
            slaveerrorlabel.Text = txt.GetText(txt.SLAVENOTRESPSTR);
            str_size = GetTxtSize(slaveerrorlabel.Text, slaveerrorlabel.Font);
            int Width = (int)Math.Ceiling(str_size.Width) + 10;

            // Slave not connected
            slaveerrorlabel.Size = new Size(Width, (int)Math.Ceiling(str_size.Height));
            // The message is centred on x = 400 and placed 20 pixels below the top of the remote
            // block.
            slaveerrorlabel.Location = new Point(400 - Width / 2, slave_y + 20);
            slaveerrorlabel.TextAlign = ContentAlignment.TopCenter;
        }

        // ****************************************
        // Interpritation of bits
        // ----------------------------------------
        private void writeopt(bool opt, int index)
        {
            // Each option row shows "Active" or "Not active" from one flag; index is the row in
            // optlabel.
            if ((bool)opt == true) {
                optlabel[index, 1].Text = txt.GetText(txt.OPTACTIVESTR);     // "Active"
            }
            else {
                optlabel[index, 1].Text = txt.GetText(txt.OPTNOTACTIVESTR);  // "Not active"
            }
        }
    }
}
