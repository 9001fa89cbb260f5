/*
 * Lists the wireless networks the Wi-Fi module reports. In selection mode it lets the user pick
 * one, whose SSID and security name are written to CommonForm.wififtpentry. The constructor and
 * ScanMenuInit take the same flag: true means selection mode, and false means a test mode in which
 * the Enter button is hidden and the list turns a pass or fail color. Scan opens a WIFI session,
 * lets ScanInfo parse the Scan reply into the Value grid, fills the list box from it and closes
 * the session again, so each scan starts with a fresh port setup. Header widths drive the column
 * padding that VALUE1 applies.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class ScanningMenu : MeasForm
    {
        /// <summary>
        /// Builds a header cell. A maximum length of 0 keeps the text unchanged; any other length
        /// cuts the text or right-pads it with spaces to exactly that length, so "AB" with 5 gives
        /// "AB   ".
        /// </summary>
        private struct HEADERSTR
        {
            public string outstr;
            public HEADERSTR(String instr, int inmaxlen)
            {
                if (inmaxlen == 0) { outstr = instr; return; }
                if (inmaxlen < instr.Length)
                {
                    outstr = instr.Substring(0, inmaxlen);
                }
                else
                {
                    outstr = instr;
                    for (int a = instr.Length; a < inmaxlen; a++) outstr += " ";
                }
            }
        }
        /// <summary>
        /// One cell of a scanned network row. value holds the text parsed as a short, or
        /// Int32.MinValue when the text is not numeric. printvaluestr is the text right-padded to
        /// the width of Header[index]; a negative index leaves it unpadded.
        /// </summary>
        private struct VALUE1
        {
            public string valuestr;
            public string printvaluestr;
            public int value;
            public VALUE1(String instr, int index)
            {
                valuestr = instr;
                try
                {
                    value = short.Parse(instr);
                }
                catch
                {
                    value = Int32.MinValue;
                }
                printvaluestr = valuestr;
                if (index >= 0)
                    while (printvaluestr.Length < Header[index].Length)
                        printvaluestr += " ";

            }
        }

        protected System.Windows.Forms.Label lHeader;
        protected System.Windows.Forms.ListBox ListBox;

        /// <summary>
        /// Column headings in the order of Value's columns: the row label padded to 2, the SSID
        /// padded or cut to 33, and the encryption and RSSI headings unchanged. The array's length
        /// of 4 sets Value's column count.
        /// </summary>
        private static string[] Header = {
            new HEADERSTR("  ", 2).outstr,
            new HEADERSTR(DorroDor.txt.GetText(txt.SSIDSTR), 33).outstr,
            new HEADERSTR(DorroDor.txt.GetText(txt.ENCRYPTIONTYPESTR), 0).outstr,
            new HEADERSTR(DorroDor.txt.GetText(txt.RSSISTR), 0).outstr
        };
        /// <summary>
        /// The list box row and the Value row are the same index, because Scan adds exactly one
        /// item per network row.
        /// </summary>
        public int SelectedItem;
        /// <summary>
        /// Grid of networks by 4 columns, filled by ScanInfo. It is null when the Scan command
        /// failed or found no networks.
        /// </summary>
        private VALUE1[,] Value;
        /// <summary>
        /// Number of usable rows in Value after networks with an unrecognized encryption code are
        /// dropped.
        /// </summary>
        private int SumNetwork;

        /// <summary>
        /// Created on demand by Scan and set back to null at the end of every scan.
        /// </summary>
        public WIFI wifi;
        private bool inflag;

        /// <summary>
        /// Among the function keys, only the Scan key is enabled; the help button is hidden.
        /// </summary>
        public ScanningMenu(bool flag)
        {
            Name = "Scan";
            if (flag == true) { var.measid = 9; } else { var.measid = 138; }
            fb1.Enabled = false;
            fb2.Enabled = true;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            startstopButton.Text = txt.GetText(txt.ENTERSTR);
            startstopButton.BackColor = Const.FBUTTONCOLOR;
            helpButton.Visible = false;
            DisableInfo();
            fb2.Text = txt.GetText(txt.SCANSTR);
            fb2.Click += new System.EventHandler(fb2_Click);
            inflag = flag;

        }

        /// <summary>
        /// Builds the header label and the list box, using fixed-pitch Courier New so the padded
        /// columns line up, and runs the first scan at once. Only selection mode hooks the
        /// selection handler, so there the Enter button stays disabled until a network row is
        /// chosen.
        /// </summary>
        public void ScanMenuInit(bool flag)
        {
            if (flag)
            {
                HeadMenu.Text = DorroDor.txt.GetText(txt.SCANSTR);
                startstopButton.Enabled = false;
            }
            else
            {
                HeadMenu.Text = DorroDor.txt.GetText(txt.WIFITESTSTR);
                startstopButton.Visible = false;
            }
            HeadInit();

            // Header
            lHeader = new System.Windows.Forms.Label();
            lHeader.Location = new System.Drawing.Point(20, 50);
            lHeader.Size = new System.Drawing.Size(startstopButton.Left - 40, 20);
            lHeader.BackColor = Const.HEADBGCOLOR;
            lHeader.ForeColor = Const.HEADFONTCOLOR;
            lHeader.Font = new System.Drawing.Font("Courier New", 12, System.Drawing.FontStyle.Regular);
            lHeader.Text = "";
            this.Controls.Add(lHeader);

            // List box
            ListBox = new ListBox();
            ListBox.Location = new System.Drawing.Point(20, 70);
            ListBox.Size = new System.Drawing.Size(startstopButton.Left - 40, fb1.Top - 65);
            ListBox.BackColor = Const.HEADBGCOLOR;
            ListBox.ForeColor = Const.HEADFONTCOLOR;
            ListBox.Font = new System.Drawing.Font("Courier New", 12, System.Drawing.FontStyle.Regular);
            ListBox.Items.Clear();
            this.Controls.Add(ListBox);
            if (flag) ListBox.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);

            inflag = flag;
            Scan();
        }

        /// <summary>
        /// Hides the list and disables the buttons while Scan blocks the UI thread. Afterwards
        /// every button except Enter comes back, so a row must be selected again before Enter
        /// works.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            fb2.Enabled = false; prnscrButton.Enabled = false; helpButton.Enabled = false; escButton.Enabled = false; startstopButton.Enabled = false;
            ListBox.Visible = false; lHeader.Visible = false;
            Scan();
            lHeader.Visible = true; ListBox.Visible = true; fb2.Enabled = true; prnscrButton.Enabled = true; helpButton.Enabled = true; escButton.Enabled = true;
        }
        /// <summary>
        /// Enter is enabled only for a real selection while Value holds networks. The message lines
        /// added for an empty scan leave Value null, so selecting them keeps Enter disabled.
        /// </summary>
        private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ListBox.SelectedIndex >= 0 && Value != null)
            {
                startstopButton.Enabled = true;
            }
            else
            {
                startstopButton.Enabled = false;
            }
        }
        private void Scan()
        {
            int a;

            PleaseWait pw = null;
            // The WIFI constructor resets the module and opens the port. DoEvents lets the wait
            // window paint first, because this work runs on the UI thread.
            if (wifi == null)
            {
                pw = new PleaseWait(DorroDor.txt.GetText(txt.PLEASEWAIT2STR));
                pw.Visible = true;
                Application.DoEvents();

                wifi = new WIFI(true);

                pw.Visible = false;
                pw = null;
                Application.DoEvents();
            }

            pw = new PleaseWait(DorroDor.txt.GetText(txt.SCANSTR));
            pw.Visible = true;
            Application.DoEvents();

            ListBox.Items.Clear();
            // The header uses the same single-space prefix and two-space gaps as the rows built
            // below, so the columns align.
            lHeader.Text = " " + Header[0] + "  " + Header[1] + "  " + Header[2] + "  " + Header[3];
            ScanInfo();

            if (Value != null)
            {
                for (a = 0; a < SumNetwork; a++)
                {
                    ListBox.Items.Add(" " + Value[a, 0].printvaluestr + "  " + Value[a, 1].printvaluestr + "  " + Value[a, 2].printvaluestr + "  " + Value[a, 3].valuestr);
                }
            }
            else
            {
                // Value is null both when the command failed and when zero networks were found, so
                // both cases show the Wi-Fi error box in selection mode.
                if (inflag)
                {
                    MesBox mesbox = new MesBox(DorroDor.txt.GetText(txt.ERRORSTR), DorroDor.txt.GetText(txt.WIFIERRORSTR), Const.BGCOLOR, DorroDor.txt.GetText(txt.OKSTR), 0);
                    mesbox.ShowDialog();
                    mesbox = null;
                }
            }

            // The port is closed and the module reset after every scan, whatever its outcome.
            wifi.Com_Close();
            wifi = null;
            pw.Visible = false;
            pw = null;
            // In test mode the result is shown by color: the fail color when Value is null, and
            // the pass color otherwise.
            if (!inflag)
            {
                if (Value == null)
                {
                    lHeader.BackColor = Const.COLORFAIL;
                    ListBox.BackColor = Const.COLORFAIL;
                }
                else
                {
                    lHeader.BackColor = Const.COLORPASS;
                    ListBox.BackColor = Const.COLORPASS;
                }
            }
            Application.DoEvents();

        }

        /// <summary>
        /// Turns the module's numeric encryption code into the security names that
        /// Ftp.WirelessConnect branches on; any other code becomes "Other". short.Parse throws for
        /// non-numeric text, and that exception is not caught here.
        /// </summary>
        private string GetEncryption(String str)
        {
            String ret = "";
            int val = short.Parse(str);
            switch (val)
            {
                case 2: ret = "WPA_PSK"; break;
                case 4: ret = "WPA2_PSK"; break;
                case 5: ret = "WEP"; break;
                case 7: ret = "OPEN"; break;
                case 8: ret = "MIXED"; break;
                default: ret = "Other"; break;
            }
            return ret;
        }
        private void ScanInfo()
        {

            // Resetting both fields first means a failed Scan command leaves Value null and
            // SumNetwork at 0.
            SumNetwork = 0;
            Value = null;

            wifi.SendCommandToWiFi("Scan");
            if (wifi.WaitWiFiAck())
            {
                // The count is the text before " networks found" on the first reply line. The
                // network lines follow the first \r\n.
                SumNetwork = short.Parse(wifi.WiFiData.Substring(0, wifi.WiFiData.IndexOf(" networks found\r\n") - 0));

                if (SumNetwork == 0)
                {
                    ListBox.Items.Add(" ");
                    ListBox.Items.Add(DorroDor.txt.GetText(txt.NOWIRELESSNETWORKSTR));
                }
                else
                {
                    Value = new VALUE1[SumNetwork, Header.GetLength(0)];

                    string subbuf = wifi.WiFiData.Substring(wifi.WiFiData.IndexOf("\r\n") + 2);

                    for (int i = 0; i < SumNetwork; i++)
                    {
                        String buf, buf1, buf2, buf3, buf4;
                        int a, x, y;

                        a = subbuf.IndexOf("\r\n");
                        buf = subbuf.Substring(0, a);
                        subbuf = subbuf.Substring(a + 2);

                        // Each line is parsed from the right: the text after the last space is the
                        // RSSI, and the token before it is the encryption code. The SSID runs from
                        // two characters after the first colon up to the space before that code,
                        // and the text before the colon is the row label. "3: Home Net 4 -60"
                        // yields "3", "Home Net", "4" and "-60", so an SSID may contain spaces.
                        x = buf.Length;
                        while (buf[x - 1] != ' ') x--;
                        buf4 = buf.Substring(x);
                        x -= 2;
                        y = x;
                        while ((char)buf[x - 1] != ' ') x--;
                        buf3 = buf.Substring(x, y - x + 1);
                        y = x - 2;
                        x = buf.IndexOf(":") + 2;
                        buf2 = buf.Substring(x, y - x + 1);
                        buf1 = buf.Substring(0, x - 2);

                        Value[i, 0] = new VALUE1(buf1, 0);
                        if (buf2.Length > Header[1].Length)
                        {
                            // A long SSID is cut to 30 characters plus "...", which is exactly the
                            // 33-character column width, so index -1 skips padding.
                            buf2 = buf2.Substring(0, Header[1].Length - 3) + "...";
                            Value[i, 1] = new VALUE1(buf2, -1);
                        }
                        else
                        {
                            Value[i, 1] = new VALUE1(buf2, 1);
                        }

                        buf3 = GetEncryption(buf3);
                        // A network with an unrecognized code is dropped by reusing its row. For
                        // three lines where the first is "Other", i returns to 0 and SumNetwork
                        // drops to 2, and the next two lines fill rows 0 and 1. All three lines
                        // are consumed.
                        if (buf3 == "Other")
                        {
                            i--;
                            SumNetwork--;
                        }
                        else
                        {
                            Value[i, 2] = new VALUE1(buf3, 2);
                            Value[i, 3] = new VALUE1(buf4, 3);
                        }
                    }
                }
            }
        }
        string endnospace(string str)
        {
            int len = str.Length - 1;
            for (; len >= 0; len--) if (str[len] != ' ') break;
            return str.Substring(0, ++len);
        }
        /// <summary>
        /// Copies the selected row's SSID and security name into the shared entry that
        /// WirelessConnect reads, then closes the dialog with OK.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            SelectedItem = ListBox.SelectedIndex;
            CommonForm.wififtpentry.Wireless_Name = Value[SelectedItem, 1].valuestr;
            CommonForm.wififtpentry.Wireless_Security = Value[SelectedItem, 2].valuestr;

            timer1.Dispose();
            DialogResult = DialogResult.OK;
        }
    }
}
