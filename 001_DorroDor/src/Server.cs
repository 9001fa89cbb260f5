/*
 * Runs a small web server through the WiFi module. Once started, a one-second timer polls the
 * serial link for an "*OPEN*" marker. http() then collects the request, RequestFeldolg maps its
 * path to a code, and mainpage answers with a menu page, a directory listing or a file. Replies
 * are written to the WiFi serial port one byte at a time, waiting on the RTS pin before each byte.
 * A listing request stores the folder and extension that a later file request resolves against.
 * The HttpRun flag makes Stop and Esc clicks wait until the current request is finished.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace DorroDor
{
    /// <summary>
    /// Dialog derived from MeasForm; its Esc and start/stop handlers override the base ones, and
    /// ServerMenuInit must run before it is shown because it creates the WiFi and FTP objects every
    /// handler uses.
    /// </summary>
    class Server : MeasForm
    {
        /// <summary>
        /// Request codes returned by RequestFeldolg. Codes 2 to 7 also serve as indices into
        /// SearchEntry, whose entries are ordered so that SearchEntry[code].RetCode equals code;
        /// the menu page builds its links from that.
        /// </summary>
        private const int HTTPBASE = 1;
        private const int RESULT_BINARY = 2;
        private const int RESULT_PDF = 3;
        private const int RESULT_HTML = 4;
        private const int RESULT_CSV = 5;
        private const int PARAMETER = 6;
        private const int PRINTSCREEN = 7;
        private const int GETFILE = 8;

        private Label label;
        
        private Timer servertimer;

        private WIFI wifi;
        private Ftp ftp;

        /// <summary>
        /// Raw request text as read in http(); RequestFeldolg strips its leading "GET /", so
        /// getfilerut later sees the requested path first.
        /// </summary>
        private string StringFromClient = "";
        /// <summary>
        /// Stays true until the first start, so the WiFi module is reset only once per dialog
        /// instance.
        /// </summary>
        private bool FirstRun = true;
        /// <summary>
        /// True while the module's server is started and the poll timer is running.
        /// </summary>
        private bool ServerRun;
        /// <summary>
        /// True while http() serves a request; the click handlers then only set StopClicked or
        /// EscClicked, which http() acts on when it is done.
        /// </summary>
        private bool HttpRun;
        private bool StopClicked;
        private bool EscClicked;

        /// <summary>
        /// Folder and extension of the most recent listing. A later file request is resolved
        /// against actdirectory, so a file link only works after its listing has been served.
        /// </summary>
        private string actdirectory = "";
        private string actextension = "";
        private string actfilename = "";

        /// <summary>
        /// Exists only while a listing is being built; getDirectory fills its Files and rewrites
        /// its Entry names.
        /// </summary>
        private DirForm dirform;

        /// <summary>
        /// Whole file read by readfile, sent by getfilerut and then set back to null.
        /// </summary>
        private int filelength;
        private byte[] filecontent;


        /// <summary>
        /// Pairs a request-path prefix with the code it yields.
        /// </summary>
        struct SEARCH_STRUCT
        {
	        public string Name;
            public int RetCode;
	
	        public SEARCH_STRUCT(string iName, int iRetCode)
            {
                this.Name = iName;
                this.RetCode = iRetCode;
            }
        };


        /// <summary>
        /// Checked in order by RequestFeldolg, and the first prefix match wins. " HTTP" catches the
        /// root page, because a bare "GET /" is followed by a space. The order must stay in step
        /// with the code constants, which mainpage uses as indices.
        /// </summary>
        private SEARCH_STRUCT[] SearchEntry = 
        {
                new SEARCH_STRUCT(" HTTP", HTTPBASE),
                new SEARCH_STRUCT("favicon.ico", HTTPBASE),
                new SEARCH_STRUCT("GET_BINRES", RESULT_BINARY),
                new SEARCH_STRUCT("GET_PDFRES", RESULT_PDF),
                new SEARCH_STRUCT("GET_HTMLRES", RESULT_HTML),
                new SEARCH_STRUCT("GET_CSVRES", RESULT_CSV),
                new SEARCH_STRUCT("GET_PAR", PARAMETER),
                new SEARCH_STRUCT("GET_PS", PRINTSCREEN)
        };



        /// <summary>
        /// Builds the status label and the one-second poll timer; the timer stays off until
        /// StartServer succeeds.
        /// </summary>
        public Server()
        {
            Name = "ServerMenu";

            // LABEL /////////////////////////////////////////
            label = new Label();
            label.Name = "label";
            label.ForeColor = Const.MENULABELCOLOR;
            label.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label.Location = new System.Drawing.Point(10, 250);
            label.Size = new System.Drawing.Size(780, 50);
            this.Controls.Add(label);



            servertimer = new Timer();
            servertimer.Interval = 1000;
            servertimer.Tick += new EventHandler(servertimer_Tick);

        }

        /// <summary>
        /// Sets the texts and creates the WiFi and FTP objects; the FTP object is built on top of
        /// the WiFi one.
        /// </summary>
        public void ServerMenuInit()
        {
            HeadMenu.Text = txt.GetText(txt.WIFISERVERSTR);

            HeadInit();

            label.Text = txt.GetText(txt.SERVERSTOPPEDSTR);

            wifi = new WIFI(true);
            ftp = new Ftp(wifi);
        }



        /// <summary>
        /// While a request is being served, this only records the click, and http() calls back here
        /// after it finishes. Otherwise it stops a running server, calls Com_Close on the WiFi
        /// object, disposes both timers and closes the dialog with Cancel.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
        {
            if (HttpRun)
            {
                EscClicked = true;
                return;
            }

            // Goes through startstop_Click so the stop is handled like a manual one; HttpRun is
            // false here, so it takes the direct StopServer branch.
            if(ServerRun)
                startstop_Click(null, null);

            if(ftp != null)
                ftp = null;

            if (wifi != null)
            {
                wifi.Com_Close();
                wifi = null;
            }

            servertimer.Dispose();

            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }


        /// <summary>
        /// Returns true when the stored settings have a network name and either a password or OPEN
        /// security. Otherwise it shows the settings dialog and returns true only if that dialog
        /// closes with OK.
        /// </summary>
        bool checkwifi()
        {
            int origmeasid;

            if (CommonForm.wifi_ftp_load())
            {
                if ((CommonForm.wififtpentry.Wireless_Name != "") && (CommonForm.wififtpentry.Wireless_Password != "" || CommonForm.wififtpentry.Wireless_Security == "OPEN"))
                {
                    return true;
                }
            }

            // var.measid is saved and restored, so the settings dialog leaves it unchanged.
            origmeasid = var.measid;
            WiFiFtpSettingsMenu eeemenu = new WiFiFtpSettingsMenu(false);
            eeemenu.WiFiFtpSettingsMenuInit();
            DialogResult menures = eeemenu.ShowDialog();
            eeemenu = null;
            var.measid = origmeasid;

            if (menures == DialogResult.OK)
                return true;

            return false;
        }


        /// <summary>
        /// Toggles the server. The button is disabled first and DoEvents repaints it before the
        /// slow WiFi exchange begins.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            startstopButton.Enabled = false;
            Application.DoEvents();


            if (ServerRun == false)
            {
                if (checkwifi())
                {
                    // When no WiFi port exists yet, setColibri is called before the server is
                    // started.
                    if (var.WiFiComPort == null)
                        wifi.setColibri();
                    if (StartServer())
                    {
                        startstopButton.BackColor = Const.REDBUTTONCOLOR;

                        ServerRun = true;

                        servertimer.Enabled = true;
                    }
                }

                // The button is re-enabled whether or not the start succeeded; it turns red only
                // on success.
                startstopButton.Enabled = true;
                Application.DoEvents();

            }
            else
            {
                // Polling stops first, so no new request can begin during the stop.
                servertimer.Enabled = false;
                ServerRun = false;

                // A request in progress finishes first. http() then sees StopClicked, sends
                // ServerStop, restores the button and closes the wait window, so the button stays
                // disabled until that point.
                if (HttpRun)
                {
                    StopClicked = true;
                    wifi.openpw(txt.GetText(txt.PLEASEWAIT2STR));
                    return;
                }
                else
                {
                    StopServer();
                    startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                    startstopButton.Enabled = true;
                    Application.DoEvents();
                    return;
                }
            }
        }



        

        /// <summary>
        /// Reads every byte now available from the module and returns true as soon as the text
        /// contains "*OPEN*". On a miss, the bytes read so far are dropped; on a hit, the rest of
        /// the stream is left for http().
        /// </summary>
        private unsafe bool SearchOpen()
        {
            char ch = '\0';
            String st = "";
            while (wifi.GetOneByte(&ch))
            {
                st = st + ch;
                if (st.Contains("*OPEN*"))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The timer is stopped so ticks cannot re-enter while a request is served. http() restarts
        /// it unless a stop was requested, and a miss restarts it here.
        /// </summary>
        private void servertimer_Tick(object sender, EventArgs e)
        {
            servertimer.Enabled = false;
            
            if (SearchOpen())
                http();
            else
                servertimer.Enabled = true;
        }



        /// <summary>
        /// Calls ftp.WirelessConnect, sends ServerStart and, on acknowledgement, shows the reply
        /// text up to its first CRLF as the URL to open. Returns false if either step fails.
        /// </summary>
        private bool StartServer()
        {
            if (FirstRun)
            {
                FirstRun = false;

                wifi.reset_wifi();         
            }


            if (ftp.WirelessConnect() == false)
            {
                return false;
            }



            wifi.SendCommandToWiFi("ServerStart");
            if (wifi.WaitWiFiAck())
            {
                // Example: if WiFiData is "abc\r\nOK", the label shows the URL prompt followed by
                // abc.
                String st = wifi.WiFiData.Substring(0, wifi.WiFiData.IndexOf("\r\n"));
                label.Text = txt.GetText(txt.USETHISURLSTR) + st;

                Application.DoEvents();

                return true;
            }

            return false;
        }


        /// <summary>
        /// Sends ServerStop and waits for the acknowledgement; the label is set to stopped whatever
        /// the reply.
        /// </summary>
        private void StopServer()
        {
            wifi.SendCommandToWiFi("ServerStop");
            wifi.WaitWiFiAck();

            label.Text = txt.GetText(txt.SERVERSTOPPEDSTR);
        }

        /// <summary>
        /// Reads the request into StringFromClient and answers it if it is a complete GET. It then
        /// clears HttpRun and acts on any Stop or Esc click that arrived meanwhile.
        /// </summary>
        private unsafe void http()
        {
            HttpRun = true;
            char ch = '\0';
            // endss is a sliding window over the last eight characters read; its initial text only
            // pads the window.
            String endss = "12345678";
            int flag;

            StringFromClient = "";

            //---- feldolgozás ----------------------------
            while (wifi.GetOneByte(&ch))
            {
                // Drops the oldest character and appends the new one; for example, "12345678"
                // followed by 'G' gives "2345678G".
                endss = endss.Substring(1) + ch;
                StringFromClient = StringFromClient + ch;
            }

            // The request is handled only if the blank line ending the HTTP headers lies within
            // the last eight characters read. Otherwise the text is dropped and polling resumes.
            if (endss.Contains("\r\n\r\n"))
            {
                //---- még kell beolvasni ------------------------
                while (wifi.GetOneByte(&ch))
                {
                    StringFromClient = StringFromClient + ch;
                }

                //---- string eleje GET------------------------
                if (StringFromClient.Substring(0, 5) == "GET /")
                {
                    // Only GET requests are answered; RequestFeldolg maps the path to a code and
                    // mainpage writes the reply.
                    flag = RequestFeldolg();
                    mainpage(flag);
                }
            }


            // Cleared before the deferred actions, so esc_Click, called below, takes its normal
            // path.
            HttpRun = false;

            // With a pending stop the timer stays off; otherwise polling resumes for the next
            // request.
            if (StopClicked)
            {
                StopClicked = false;
                StopServer();

                startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                wifi.closepw();
                startstopButton.Enabled = true;
                Application.DoEvents();

            }
            else
                servertimer.Enabled = true;

            // A deferred Esc runs last, after any stop handling, and closes the dialog.
            if (EscClicked)
            {
                EscClicked = false;
                esc_Click(null, null);
            }
        }

        /// <summary>
        /// Sends one text line. The UTF-8 bytes go out one at a time, each after waiting while the
        /// RTS pin reads high, followed by CR and LF. Any exception while writing returns false. A
        /// string that already ends in "\r\n" therefore produces an empty line, which ends the HTTP
        /// headers.
        /// </summary>
        private bool SendDataToClient(String data)
        {
            byte[] crlf = { 13, 10 };
            byte[] datab = System.Text.Encoding.UTF8.GetBytes(data.ToCharArray());

            try
            {
                for (int i = 0; i < datab.Length; i++)
                {
                    while (CommonForm.GetPinLevel(wifi.WIFI_RTS))
                        ;
                    var.WiFiComPort.Write(datab, i, 1);
                }

                //---- CR -------
                while (CommonForm.GetPinLevel(wifi.WIFI_RTS))
                    ;
                var.WiFiComPort.Write(crlf, 0, 1);

                //---- LF -------
                while (CommonForm.GetPinLevel(wifi.WIFI_RTS))
                    ;
                var.WiFiComPort.Write(crlf, 1, 1);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends raw bytes with the same per-byte RTS wait but appends no line ending; used for
        /// file bodies.
        /// </summary>
        private bool SendDataToClient(byte[] data)
        {
            try
            {
                for (int i = 0; i < data.Length; i++)
                {
                    while (CommonForm.GetPinLevel(wifi.WIFI_RTS))
                        ;
                    var.WiFiComPort.Write(data, i, 1);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// Writes the status line and an HTML content type followed by the blank line that ends the
        /// headers. It then opens a page with a UTF-8 meta tag and a centred title, returning false
        /// at the first failed write.
        /// </summary>
        private bool starthtml()
        {
            // HTML page header
            if (!SendDataToClient("HTTP/1.1 200 OK"))
                return false;


            if (!SendDataToClient("Content-Type: text/html\r\n"))
                return false;


            // HTML page content
            if (!SendDataToClient("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">"))
                return false;

            if (!SendDataToClient("<html>"))
                return false;

            if (!SendDataToClient("<head>"))
                return false;


            if (var.ActLang == var.LangType.Russian)
            {
                if (!SendDataToClient("<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">"))
                    return false;
            }
            else
            {
                if (!SendDataToClient("<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">"))
                    return false;
            }

            if (!SendDataToClient("</head>"))
                return false;

            if (!SendDataToClient("<body>"))
                return false;

            if (!SendDataToClient("<br>"))
                return false;

            // The title text depends on the GFast option.
            if (var.options.GFast == false)
            {
                if (!SendDataToClient("<center>" + txt.GetText(txt.TALRIVIO35STR) + "</center>"))
                    return false;
            }
            else
            {
                if (!SendDataToClient("<center>" + txt.GetText(txt.ELQ200STR) + "</center>"))
                    return false;
            }

            if (!SendDataToClient("<br>"))
                return false;

            if (!SendDataToClient("<br>"))
                return false;

            return true;
        }


        /// <summary>
        /// Closes the page opened by starthtml.
        /// </summary>
        private bool stophtml()
        {
            if (!SendDataToClient("<br>"))
                return false;

            if (!SendDataToClient("</body>"))
                return false;
            if (!SendDataToClient("</html>"))
                return false;

            return true;
        }





        /// <summary>
        /// Writes the reply for a request code and shows connected, disconnected or error on the
        /// label. Any failed write jumps to err, leaving the reply unfinished.
        /// </summary>
        private void mainpage(int flag)
        {
            label.Text = txt.GetText(txt.BROWSERCONNECTEDSTR);
            Application.DoEvents();


            wifi.ClearCom();

            switch (flag)
            {

                // Main menu: one row linking the four result formats, then rows for setups and
                // screenshots. Each href is a SearchEntry prefix, so a click comes back as a
                // request that RequestFeldolg maps to the same code.
                case HTTPBASE:
                    if (starthtml() == false)
                        goto err;

                    if (SendDataToClient("<table style=\"text-align: left; width: 100%;\" border=\"1\" cellpadding=\"2\" cellspacing=\"2\">") == false)
                        goto err;
                    if (SendDataToClient("<tbody>") == false)
                        goto err;
                    if (SendDataToClient("<tr>") == false)
                        goto err;
                    if (SendDataToClient("<td style=\"vertical-align: middle; width: 20%; text-align: center;\">" + txt.GetText(txt.TESTRESULTSTR) + "<br></td>") == false)
                        goto err;
                    if (SendDataToClient("<td style=\"vertical-align: middle; text-align: center; width: 20%;\"><a href=\"" + SearchEntry[RESULT_BINARY].Name + "\">" + txt.GetText(txt.FORMATBINARYSTR) + "</a><br></td>") == false)
                        goto err;
                    if (SendDataToClient("<td style=\"vertical-align: middle; text-align: center; width: 20%;\"><a href=\"" + SearchEntry[RESULT_PDF].Name + "\">" + txt.GetText(txt.FORMATPDFSTR) + "</a><br></td>") == false)
                        goto err;
                    if (SendDataToClient("<td style=\"vertical-align: middle; text-align: center; width: 20%;\"><a href=\"" + SearchEntry[RESULT_HTML].Name + "\">" + txt.GetText(txt.FORMATHTMLSTR) + "</a><br></td>") == false)
                        goto err;
                    if (SendDataToClient("<td style=\"vertical-align: middle; text-align: center; width: 20%;\"><a href=\"" + SearchEntry[RESULT_CSV].Name + "\">" + txt.GetText(txt.FORMATCSVSTR) + "</a><br></td>") == false)
                        goto err;
                    if (SendDataToClient("</tr>") == false)
                        goto err;
                    if (SendDataToClient("<tr align=\"center\">") == false)
                        goto err;
                    if (SendDataToClient("<td colspan=\"5\" style=\"vertical-align: middle; width: 280px; text-align: center;\"><a href=\"" + SearchEntry[PARAMETER].Name + "\">" + txt.GetText(txt.PARAMETERSETSTR) + "</a><br></td>") == false)
                        goto err;
                    if (SendDataToClient("</tr>") == false)
                        goto err;
                    if (SendDataToClient("<tr align=\"center\">") == false)
                        goto err;
                    if (SendDataToClient("<td colspan=\"5\" style=\"vertical-align: middle; width: 280px; text-align: center;\"><a href=\"" + SearchEntry[PRINTSCREEN].Name + "\">" + txt.GetText(txt.PRINTSCREENSTR) + "</a><br></td>") == false)
                        goto err;
                    if (SendDataToClient("</tr>") == false)
                        goto err;
                    if (SendDataToClient("</tbody>") == false)
                        goto err;
                    if (SendDataToClient("</table>") == false)
                        goto err;

                    if (stophtml() == false)
                        goto err;

                    break;

                case RESULT_BINARY:
                case RESULT_PDF:
                case RESULT_HTML:
                case RESULT_CSV:
                case PARAMETER:
                case PRINTSCREEN:
                    // A fresh DirForm holds the listing for this request only.
                    dirform = new DirForm();

                    if (starthtml() == false)
                        goto err;

                    if (directoryhead(flag) == false)
                            goto err;


                    // false means the folder is missing or has no matching files; the table is
                    // closed and an empty-folder message follows.
                    if (getDirectory(flag) == false)
                    {
                        if (SendDataToClient("</tbody>") == false)
                            goto err;
                        if (SendDataToClient("</table>") == false)
                            goto err;
                        if (SendDataToClient("<br><font color = \"red\"><center>" + txt.GetText(txt.DIRECTORYEMPTYSTR) + "</center></font>") == false)
                            goto err;
                    }
                    else
                    {
                        // One row per file: the link points to the entry name with the extension
                        // getDirectory chose for this format, and the link text is that name
                        // without its extension, followed by measuring mode and date.
                        for (int i = 0; i < dirform.Entry.Length; i++)
                        {
                            String item;

                            if (SendDataToClient("<tr>") == false)
                                goto err;

                            item = "<td style=\"vertical-align: middle; text-align: center; width: 33%;\">";
                            item = item + "<a href=\"" + dirform.Entry[i].Name + "\">";

                            if (SendDataToClient(item) == false)
                                goto err;
                            if (SendDataToClient(System.IO.Path.GetFileNameWithoutExtension(dirform.Entry[i].Name) + "</a><br></td>") == false)
                                goto err;
                            if (SendDataToClient("<td style=\"vertical-align: middle; text-align: center; width: 33%;\">" + dirform.Entry[i].LongMeasMode + "<br></td>") == false)
                                goto err;
                            if (SendDataToClient("<td style=\"vertical-align: middle; text-align: center; width: 33%;\">" + dirform.Entry[i].DateTime + "<br></td>") == false)
                                goto err;

                            if (SendDataToClient("</tr>") == false)
                                goto err;
                        }
                        if (SendDataToClient("</tbody>") == false)
                            goto err;
                        if (SendDataToClient("</table>") == false)
                            goto err;
                    }

                    dirform = null;

                    if (stophtml() == false)
                        goto err;

                    break;

                // 255 is RequestFeldolg's code for any other path, which is taken as a file name.
                case 255:
                    if (getfilerut() == false)
                        goto err;

                    break;
            }

            label.Text = txt.GetText(txt.BROWSERDISCONNECTEDSTR);
            Application.DoEvents();
            return;

        // Reached on any failed write; the browser is left with a partial reply.
        err:
            if(dirform != null)
                dirform = null;

            label.Text = txt.GetText(txt.BROWSERERRORSTR);
            Application.DoEvents();
        }




        /// <summary>
        /// Opens the listing table and writes its header row. The first column title differs for
        /// results, setups and images; the other two are the same.
        /// </summary>
        private bool directoryhead(int flag)
        {
            // HTML page dir table header
            if (SendDataToClient("<table style=\"text-align: left; width: 100%;\" border=\"1\" cellpadding=\"2\" cellspacing=\"2\">") == false)
                return false;
            if (SendDataToClient("<tbody>") == false)
                return false;
            if (SendDataToClient("<tr>") == false)
                return false;

            switch (flag)
            {
                case RESULT_BINARY:
                case RESULT_PDF:
                case RESULT_HTML:
                case RESULT_CSV:
                    if (SendDataToClient("<th style=\"vertical-align: middle; width: 33%; text-align: center;\">" + txt.GetText(txt.RESULTNAMESTR) + "<br></th>") == false)
                        return false;
                    if (SendDataToClient("<th style=\"vertical-align: middle; width: 33%; text-align: center;\">" + txt.GetText(txt.MEASURINGMODESTR) + "<br></th>") == false)
                        return false;
                    if (SendDataToClient("<th style=\"vertical-align: middle; width: 33%; text-align: center;\">" + txt.GetText(txt.STARTTIMESTR) + "<br></th>") == false)
                        return false;
                    break;
                case PARAMETER:
                    if (SendDataToClient("<th style=\"vertical-align: middle; width: 33%; text-align: center;\">" + txt.GetText(txt.SETUPNAMESTR) + "<br></th>") == false)
                        return false;
                    if (SendDataToClient("<th style=\"vertical-align: middle; width: 33%; text-align: center;\">" + txt.GetText(txt.MEASURINGMODESTR) + "<br></th>") == false)
                        return false;
                    if (SendDataToClient("<th style=\"vertical-align: middle; width: 33%; text-align: center;\">" + txt.GetText(txt.STARTTIMESTR) + "<br></th>") == false)
                        return false;
                    break;
                case PRINTSCREEN:
                    if (SendDataToClient("<th style=\"vertical-align: middle; width: 33%; text-align: center;\">" + txt.GetText(txt.IMAGENAMESTR) + "<br></th>") == false)
                        return false;
                    if (SendDataToClient("<th style=\"vertical-align: middle; width: 33%; text-align: center;\">" + txt.GetText(txt.MEASURINGMODESTR) + "<br></th>") == false)
                        return false;
                    if (SendDataToClient("<th style=\"vertical-align: middle; width: 33%; text-align: center;\">" + txt.GetText(txt.STARTTIMESTR) + "<br></th>") == false)
                        return false;
                    break;
            }

            if (SendDataToClient("</tr>") == false)
                return false;

            return true;
        }






        /// <summary>
        /// Removes the "GET /" prefix and returns the code of the first SearchEntry prefix the rest
        /// starts with, or 255. Example: "GET /GET_PDFRES HTTP/1.1" leaves "GET_PDFRES HTTP/1.1",
        /// which matches GET_PDFRES and returns 3. "GET / HTTP/1.1" leaves " HTTP/1.1" and returns
        /// 1.
        /// </summary>
        private int RequestFeldolg()
        {
            StringFromClient = StringFromClient.Substring(5);

            for (int i = 0; i < SearchEntry.Length; i++)
            {
                if (StringFromClient.Substring(0, SearchEntry[i].Name.Length) == SearchEntry[i].Name)
                    return SearchEntry[i].RetCode;
            }

            return 255;
        }




        /// <summary>
        /// Picks the folder, the listing extension and the setEntry argument for the code, and
        /// lists the matching files newest first into dirform. It then rewrites each entry name to
        /// the extension the link should request. Returns false if the folder is missing or empty.
        /// </summary>
        private bool getDirectory(int flag)
        {
            int kell = 0;

            DirForm.FileIODevice = 1;


            switch (flag)
            {
                case RESULT_BINARY:
                case RESULT_PDF:
                case RESULT_HTML:
                case RESULT_CSV:
                    // All four result formats list the same .res files; the format only changes
                    // the link extension set below.
                    actdirectory = var.AppPath + @"\Result";
                    actextension = ".res";
                    kell = 0;
                    break;
                case PARAMETER:
                    actdirectory = var.AppPath + @"\Setup";
                    actextension = ".stp";
                    kell = 1;
                    break;
                case PRINTSCREEN:
                    actdirectory = var.AppPath + @"\Images";
                    actextension = FFiles.GetImageExtension();
                    kell = 3;
                    break;
            }


            if (Directory.Exists(actdirectory) == false)
                return false;

            DirectoryInfo di = new DirectoryInfo(actdirectory);
            dirform.Files = di.GetFiles("*" + actextension);

            if (dirform.Files.Length == 0)
                return false;

            // StringComparer's object overload compares the two DateTime values through
            // IComparable; passing y before x gives newest first.
            Array.Sort<FileInfo>(dirform.Files, delegate(FileInfo x, FileInfo y)
            {
                return StringComparer.OrdinalIgnoreCase.Compare(y.CreationTime, x.CreationTime);
            });


            dirform.setEntry(kell);


            // Sets the link extension per format. For example, a PDF listing turns meas1.res into
            // meas1.pdf, which getfilerut later maps back to meas1.res.
            switch (flag)
            {
                case RESULT_BINARY:
                    actextension = ".res";
                    break;
                case PARAMETER:
                    actextension = ".stp";
                    break;
                case PRINTSCREEN:
                    actextension = FFiles.GetImageExtension();
                    break;
                case RESULT_PDF:
                    actextension = ".pdf";
                    break;
                case RESULT_HTML:
                    actextension = ".html";
                    break;
                case RESULT_CSV:
                    actextension = ".csv";
                    break;
            }


            for (int i = 0; i < dirform.Entry.Length; i++)
            {
                dirform.Entry[i].Name = System.IO.Path.GetFileNameWithoutExtension(dirform.Entry[i].Name) + actextension;
            }

            return true;
        }


        /// <summary>
        /// True for the formats generated from a .res file on request rather than read as stored.
        /// </summary>
        private bool check_extension()
        {
            if ((actextension == ".pdf") || (actextension == ".html") || (actextension == ".csv"))
                return true;

            return false;
        }

        /// <summary>
        /// Serves the file named in the request path, resolved against actdirectory. A missing file
        /// gets an HTML notice. A stored .res, .stp or image file is sent as is. PDF, HTML or CSV
        /// is first generated from the matching .res file.
        /// </summary>
        private bool getfilerut()
        {
            int i;
            bool fileexist;

            i = 0;
            actfilename = "";
            // StringFromClient starts after "GET /", so the name runs up to the first space; for
            // example, "meas1.pdf HTTP/1.1" gives meas1.pdf.
            while (StringFromClient[i] != ' ')
                actfilename = actfilename + StringFromClient[i++];

            actextension = System.IO.Path.GetExtension(actfilename);
            // A name containing a backslash, slash or colon is treated as not existing.
            if (actfilename.IndexOfAny(new char[] { '\\', '/', ':' }) >= 0)
                fileexist = false;
            else if (check_extension())
                fileexist = System.IO.File.Exists(actdirectory + @"\" + System.IO.Path.GetFileNameWithoutExtension(actfilename) + ".res");
            else
                fileexist = System.IO.File.Exists(actdirectory + @"\" + actfilename);



            // The notice page still counts as success and goes through the temp-folder cleanup.
            if (fileexist == false)
            {
                if (starthtml() == false)
                    goto err;

                if (SendDataToClient("<center>" + actfilename + "</center>") == false)
                    goto err;

                if (SendDataToClient("<br>") == false)
                    goto err;

                if (SendDataToClient("<br>") == false)
                    goto err;

                if (SendDataToClient("<font color = \"red\"><center>" + txt.GetText(txt.FILENOTEXISTSTR) + "</center></font>") == false)
                    goto err;

                if (stophtml() == false)
                    goto err;

                goto @out;
            }

            if (check_extension() == false)
            {
                // The whole file is read before the headers are sent.
                readfile(actdirectory, actfilename);

                // HTML page header
                if (SendDataToClient("HTTP/1.1 200 OK") == false)
                    goto err;



                // Stored files are sent as octet-stream, or as BMP or PNG depending on the current
                // image type.
                if ((actextension == ".res") || (actextension == ".stp"))
                {
                    if (SendDataToClient("Content-Type: application/octet-stream\r\n") == false)
                        goto err;
                }

                if (actextension == FFiles.GetImageExtension())
                {
                    switch (var.ImageType)
                    {
                        case var.PSImageType.Bmp:
                            if (SendDataToClient("Content-Type: image/bmp\r\n") == false)
                                goto err;
                            break;

                        case var.PSImageType.Png:
                            if (SendDataToClient("Content-Type: image/png\r\n") == false)
                                goto err;
                            break;
                    }
                }
            }
            else
            {
                // createfile builds the requested format; readfile then reads it from the system
                // temp folder.
                createfile(actfilename);
                readfile(System.IO.Path.GetTempPath(), actfilename);

                // HTML page header
                if (SendDataToClient("HTTP/1.1 200 OK") == false)
                    goto err;


                if (actextension == ".pdf")
                {
                    if (SendDataToClient("Content-Type: application/pdf\r\n") == false)
                        goto err;
                }
                else
                {
                    if (actextension == ".html")
                    {
                        if (SendDataToClient("Content-Type: text/html\r\n") == false)
                            goto err;
                    }
                    else
                    {
                        if (actextension == ".csv")
                        {
                            if (SendDataToClient("Content-Type: text/csv\r\n") == false)
                                goto err;
                        }
                    }
                }
            }


            // The body bytes follow the headers; the blank line was already sent with the
            // Content-Type line.
            if (SendDataToClient(filecontent) == false)
                goto err;

        // Afterwards every file in the system temp folder is deleted, and any that cannot be
        // deleted are skipped.
        @out:
            string[] filePaths = Directory.GetFiles(System.IO.Path.GetTempPath());
            foreach (string filePath in filePaths)
            {
                try
                {
                    File.Delete(filePath);
                }
                catch
                {
                }
            }
            filecontent = null;
            return true;

        // The failure path skips the temp cleanup.
        err:
            filecontent = null;
            return false;
        }


        /// <summary>
        /// Reads the whole file at directory\filename into filecontent with a single Read call,
        /// storing its length as an int.
        /// </summary>
        private void readfile(string directory, string filename_with_extension)
        {
           System.IO.FileStream file;

           // ezt olvassa be
           file = new System.IO.FileStream(directory + @"\" + filename_with_extension, System.IO.FileMode.Open);
           this.filelength = (int)file.Length;
           this.filecontent = new byte[this.filelength];
           file.Read(this.filecontent, 0, this.filelength);
           file.Close();
        }

        /// <summary>
        /// Loads the setup document, then asks TransferCommonMenu to create the named file.
        /// </summary>
        private void createfile(string filename_with_extension)
        {
            var.setupdocument_load();

            TransferCommonMenu eeemenu = new TransferCommonMenu(false);
            eeemenu.CreateFile(filename_with_extension);
            eeemenu = null;
        }

    }
}
