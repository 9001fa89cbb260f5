/*
 * Uploads the files listed in TransferCommonMenu.FtpFileNames to an FTP server through a
 * serial-attached Wi-Fi module, which it drives with text commands through the WIFI helper.
 * FtpSend runs the whole sequence. WirelessConnect joins the network described in
 * CommonForm.wififtpentry, FtpInit passes the server, login and folder, and FTPConnect opens the
 * session. Each file then goes through FtpSendOneFile, and FTPClose ends the session. Every step
 * sends a command and waits for an acknowledgement whose text lands in wifi.WiFiData.
 * databytearray carries the current file's bytes from FtpSendOneFile to FtpSendPacket.
 */
using System;
using System.IO.Ports;
using System.IO;
using System.Threading;
using System.Net;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;

namespace DorroDor
{
    class Ftp : MeasForm
    {
        /// <summary>
        /// Chunk size for progress updates while sending, and the size above which FtpSend picks
        /// the progress-bar send path.
        /// </summary>
        private const int SEGMENT = 2048;
        private String Filename_addition1 = "";
        private String Filename_addition2 = "";
        /// <summary>
        /// Replaced in FtpInit by the normalized address text whenever the server name parses as an
        /// IP address.
        /// </summary>
        private String FTP_IpAddress = "xxx.xxx.xxx.xxx";
        private Byte[] databytearray;
        private WIFI wifi;
        public Ftp(WIFI WiFi)
        {
            wifi = WiFi;
        }

        /// <summary>
        /// Asks the module to join the network it was just configured for and returns a three-way
        /// code. It returns 0 when no acknowledgement arrives within 15 seconds or GetIP is not
        /// acknowledged, 1 when the first reply line is exactly "Connected" and GetIP was
        /// acknowledged, and 2 for any other first line. Callers treat 0 and 2 alike.
        /// </summary>
        private int Connect()
        {
            wifi.SendCommandToWiFi("Connect");

            if (!wifi.WaitWiFiAck(15000))
                return 0;

            // WaitWiFiAck appends \r\n after every line it reads, so after a successful wait
            // IndexOf always finds the end of the first reply line.
            if (wifi.WiFiData.Substring(0, wifi.WiFiData.IndexOf("\r\n")) == "Connected")
            {
                wifi.SendCommandToWiFi("GetIP");
                if (!wifi.WaitWiFiAck())
                    return 0;

                return 1;
            }
            else
            {
                return 2;
            }
        }
        /// <summary>
        /// Sends the SSID, then an encryption code for the chosen security name, then the password
        /// where one applies, and finally calls Connect. It returns true only when Connect returns
        /// 1. The codes 7, 5, 2, 4 and 8 are the same numbers ScanningMenu.GetEncryption maps to
        /// these security names.
        /// </summary>
        public Boolean WirelessConnect()
        {
            string errmsg = "";
            wifi.openpw(txt.GetText(txt.CONNECTTOWIRELESSSTR));

            wifi.SendCommandToWiFi("SSID " + CommonForm.wififtpentry.Wireless_Name);
            if (wifi.WaitWiFiAck())
            {
                // OPEN networks get no Password command.
                if (CommonForm.wififtpentry.Wireless_Security == "OPEN")
                {
                    wifi.SendCommandToWiFi("Encryption 7");
                    if (wifi.WaitWiFiAck())
                    {
                        switch (Connect())
                        {
                            case 0: break;
                            case 2: break;
                            case 1: wifi.closepw(); return true;
                        }
                    }
                }
                else if (CommonForm.wififtpentry.Wireless_Security == "WEP")
                {
                    wifi.SendCommandToWiFi("Encryption 5");
                    if (wifi.WaitWiFiAck())
                    {
                        // A WEP key is sent only when it has 5 or 13 characters. Any other length
                        // skips the connection attempt and sets the specific WEP error text in
                        // place of the generic one.
                        if (CommonForm.wififtpentry.Wireless_Password.Length == 5 || CommonForm.wififtpentry.Wireless_Password.Length == 13)
                        {
                            wifi.SendCommandToWiFi("Password " + CommonForm.wififtpentry.Wireless_Password);
                            if (wifi.WaitWiFiAck())
                            {
                                switch (Connect())
                                {
                                    case 0: break;
                                    case 2: break;
                                    case 1: wifi.closepw(); return true;
                                }
                            }
                        }
                        else
                        {
                            errmsg = txt.GetText(txt.FALSEWEPPWSTR);
                        }
                    }
                }
                else if (CommonForm.wififtpentry.Wireless_Security == "WPA_PSK")
                {
                    wifi.SendCommandToWiFi("Encryption 2");
                    if (wifi.WaitWiFiAck())
                    {
                        wifi.SendCommandToWiFi("Password " + CommonForm.wififtpentry.Wireless_Password);
                        if (wifi.WaitWiFiAck())
                        {
                            switch (Connect())
                            {
                                case 0: break;
                                case 2: break;
                                case 1: wifi.closepw(); return true;
                            }
                        }
                    }
                }
                else if (CommonForm.wififtpentry.Wireless_Security == "WPA2_PSK")
                {
                    wifi.SendCommandToWiFi("Encryption 4");
                    if (wifi.WaitWiFiAck())
                    {
                        wifi.SendCommandToWiFi("Password " + CommonForm.wififtpentry.Wireless_Password);
                        if (wifi.WaitWiFiAck())
                        {
                            switch (Connect())
                            {
                                case 0: break;
                                case 2: break;
                                case 1: wifi.closepw(); return true;
                            }
                        }
                    }
                }
                else
                {
                    // Any other security name, such as MIXED reported by a scan, lands here with
                    // code 8.
                    wifi.SendCommandToWiFi("Encryption 8");
                    if (wifi.WaitWiFiAck())
                    {
                        wifi.SendCommandToWiFi("Password " + CommonForm.wififtpentry.Wireless_Password);
                        if (wifi.WaitWiFiAck())
                        {
                            switch (Connect())
                            {
                                case 0: break;
                                case 2: break;
                                case 1: wifi.closepw(); return true;
                            }
                        }
                    }
                }
            }
            // errmsg is still empty after every failure except a bad WEP key length, so all other
            // failures report the generic connection error.
            if (errmsg == "") errmsg = txt.GetText(txt.CONNERRORSTR);

            wifi.closepw();

            MesBox mesbox = new MesBox(DorroDor.txt.GetText(txt.ERRORSTR), errmsg, Const.BGCOLOR, DorroDor.txt.GetText(txt.OKSTR), 0);
            mesbox.ShowDialog();
            mesbox = null;
            return false;
        }
        private void WirelessDisconnect()
        {
            wifi.openpw(txt.GetText(txt.DISCONNSTR));
            wifi.SendCommandToWiFi("Close");
            wifi.WaitWiFiAck();
            wifi.closepw();
        }
        /// <summary>
        /// Sends the server, username, password and folder in that order. Each must be acknowledged
        /// before the next goes out, and a missing acknowledgement at any step gives the same init
        /// error box.
        /// </summary>
        private Boolean FtpInit()
        {
            wifi.openpw(txt.GetText(txt.FTPINITSTR));

            //Check whether the input is ip address or url
            try
            {
                // IPAddress.Parse throws for a host name, so the catch branch sends the text
                // unchanged as a URL. A literal address is sent in IPAddress's normalized string
                // form.
                IPAddress ipaddress = IPAddress.Parse(CommonForm.wififtpentry.FTP_Server_Name);
                FTP_IpAddress = ipaddress.ToString();
                wifi.SendCommandToWiFi("FtpIP " + FTP_IpAddress);
            }
            catch { wifi.SendCommandToWiFi("FtpUrl " + CommonForm.wififtpentry.FTP_Server_Name); }

            if (wifi.WaitWiFiAck())
            {
                wifi.SendCommandToWiFi("FtpUsername " + CommonForm.wififtpentry.FTP_Username);
                if (wifi.WaitWiFiAck())
                {
                    wifi.SendCommandToWiFi("FtpPassword " + CommonForm.wififtpentry.FTP_Password);
                    if (wifi.WaitWiFiAck())
                    {
                        wifi.SendCommandToWiFi("FtpFolder " + CommonForm.wififtpentry.FTP_Folder);
                        if (wifi.WaitWiFiAck())
                        {
                            wifi.closepw();
                            return true;
                        }
                    }
                }
            }
            wifi.closepw();
            MesBox mesbox = new MesBox(DorroDor.txt.GetText(txt.ERRORSTR), DorroDor.txt.GetText(txt.FTPINITERRORSTR), Const.BGCOLOR, DorroDor.txt.GetText(txt.OKSTR), 0);
            mesbox.ShowDialog();
            mesbox = null;
            return false;
        }
        private String CreateFtpFilename(int index)
        {
            String buf = Path.GetFileNameWithoutExtension(TransferCommonMenu.FtpFileNames[index]);
            if (Path.GetExtension(TransferCommonMenu.FtpFileNames[index]) == FFiles.GetImageExtension())
            {
                buf = buf + Filename_addition2;
            }
            else
            {
                buf = buf + Filename_addition1 + Filename_addition2;
            }
            buf = buf + Path.GetExtension(TransferCommonMenu.FtpFileNames[index]);
            return buf;
        }
        /// <summary>
        /// Maps the module's FTP reply codes to messages: 2 is an invalid server, 4 is a wrong
        /// login and 5 is a missing remote folder. Any other text gives the generic FTP error.
        /// </summary>
        private String translateerrorstr(String str)
        {
            if (str == "2") { return txt.GetText(txt.INVALIDFTRSERVERSTR); }
            if (str == "4") { return txt.GetText(txt.INCORRECTLOGINPASSWORDSTR); }
            if (str == "5") { return txt.GetText(txt.REMOTEFOLDERNOTEXISTSTR); }
            return txt.GetText(txt.FTPERRORSTR);
        }
        /// <summary>
        /// Opens the FTP session and allows 20 seconds for the reply. Success is a first reply line
        /// of exactly "1"; any other line is turned into a message by translateerrorstr and shown
        /// in an error box.
        /// </summary>
        private Boolean FTPConnect()
        {
            String errmsg = "";
            wifi.openpw(txt.GetText(txt.CONNECTTOFTPSERVERSTR));

            wifi.SendCommandToWiFi("FtpConnect");
            if (!wifi.WaitWiFiAck(20000))
            {
                errmsg = txt.GetText(txt.FTPTIMEOUTSTR);
            }
            else
            {
                //check FTP connect
                errmsg = wifi.WiFiData.Substring(0, wifi.WiFiData.IndexOf("\r\n"));
                if (errmsg == "1")
                {
                    wifi.closepw();
                    return true;
                }
            }
            errmsg = translateerrorstr(errmsg);

            wifi.closepw();
            MesBox mesbox = new MesBox(DorroDor.txt.GetText(txt.ERRORSTR), errmsg, Const.BGCOLOR, DorroDor.txt.GetText(txt.OKSTR), 0);
            mesbox.ShowDialog();
            mesbox = null;
            return false;

        }
        /// <summary>
        /// Sends FtpClose and reports only whether it was acknowledged within the port's current
        /// read timeout.
        /// </summary>
        private Boolean FTPClose()
        {
            wifi.SendCommandToWiFi("FtpClose");
            if (!wifi.WaitWiFiAck())
                return false;
            return true;
        }
        /// <summary>
        /// Writes databytearray[start] through databytearray[start+length-1] one byte at a time.
        /// Before each byte it spins while the module's RTS line reads high, which lets the module
        /// pause the stream. databytearray must already be filled.
        /// </summary>
        private Boolean FtpSendPacket(int start, int length)
        {
            int a;
            for (a = start; a < start + length; a++)
            {
                while (CommonForm.GetPinLevel(wifi.WIFI_RTS)) ; // Wait until RTS pin is low
                var.WiFiComPort.Write(databytearray, a, 1);
            }
            return true;
        }
        /// <summary>
        /// Loads one whole file into databytearray and announces its name without the folder. It
        /// then requests the transfer and requires the reply "FTP start" within 20 seconds, streams
        /// the raw bytes, and requires a final acknowledgement whose first line is "FTP ok".
        /// GUIflag selects chunked sending with progress updates; otherwise the file goes out in a
        /// single FtpSendPacket call.
        /// </summary>
        private Boolean FtpSendOneFile(int index, int filelength, Boolean GUIflag)
        {
            int progressbaraddnum, onebytes, addindex;
            Boolean flag = true;
            databytearray = new Byte[filelength];

            FileStream f = new FileStream(TransferCommonMenu.FtpFileNames[index], FileMode.Open);
            BinaryReader bf = new BinaryReader(f);

            // ReadBytes returns a new array of the bytes actually read, which replaces the one
            // allocated above.
            databytearray = bf.ReadBytes(filelength);

            bf.Close();
            f.Close();

            wifi.SendCommandToWiFi("FtpSendfilename " + Path.GetFileName(TransferCommonMenu.FtpFileNames[index]));
            if (!wifi.WaitWiFiAck())
                return false;

            wifi.SendCommandToWiFi("FtpStart");
            if (!wifi.WaitWiFiAck(20000))
                return false;

            if (wifi.WiFiData.Substring(0, wifi.WiFiData.IndexOf("\r\n")) != "FTP start")
                return false;

            if (!GUIflag)
            {
                flag = FtpSendPacket(0, filelength);
            }
            else
            {
                // FtpSend sets GUIflag only when filelength exceeds SEGMENT, so the divisor is at
                // least 1. For example, with a bar maximum of 100 and a 5000-byte file, 5000/2048
                // = 2, so each full segment adds 50.
                progressbaraddnum = wifi.pw.ProgressBar.Maximum / (filelength / SEGMENT);
                onebytes = 0;
                addindex = 1;
                // Trace for 5000 bytes: the segments at 0 and 2048 are sent, moving the bar to 50
                // and then 100. At 4096 the test 6144 < 5000 fails, and the final call sends the
                // remaining 904 bytes. For an exact multiple such as 4096, the loop stops at 2048
                // and the final call still sends a full 2048 bytes, so the last chunk is never
                // empty.
                while (onebytes + SEGMENT < filelength)
                {
                    flag = FtpSendPacket(onebytes, SEGMENT);
                    if (!flag) break;

                    onebytes = onebytes + SEGMENT;
                    wifi.pw.setProgressBar(addindex * progressbaraddnum);
                    addindex++;
                    Thread.Sleep(100);
                }
                if (flag)
                {
                    flag = FtpSendPacket(onebytes, filelength - onebytes);
                    wifi.pw.setProgressBar(wifi.pw.ProgressBar.Maximum);
                }
            }
            if (!flag) return false; databytearray = null;

            // The acknowledgement that follows the data carries the upload result.
            if (!wifi.WaitWiFiAck())
                return false;

            if (wifi.WiFiData.Substring(0, wifi.WiFiData.IndexOf("\r\n")) != "FTP ok")
                return false;

            return true;
        }
        /// <summary>
        /// Runs the whole upload and stops with false at the first failing step. Each step has
        /// already shown its own error box by then. It returns true after every file has been sent
        /// and FtpClose has been issued; the close result is not checked.
        /// </summary>
        public Boolean FtpSend()
        {
            Boolean isLargeSize, ftpsendresult;
            int a, filelength;
            String buf = "";
            if (!WirelessConnect()) return false;
            if (!FtpInit()) return false;
            if (!FTPConnect())
            {
                return false;
            }
            for (a = 0; a < TransferCommonMenu.FtpFileNames.Length; a++)
            {
                // Before every file after the first, the Wi-Fi link is checked and re-established
                // if needed.
                if (a != 0)
                {
                    if (!CheckConnection())
                    {
                        return false;
                    }
                }
                FileInfo info = new FileInfo(TransferCommonMenu.FtpFileNames[a]);
                filelength = (int)info.Length;

                // Files larger than one SEGMENT get the progress-bar form of the wait window and
                // the chunked send path in FtpSendOneFile.
                if (filelength > SEGMENT)
                    isLargeSize = true;
                else
                    isLargeSize = false;

                buf = txt.GetText(txt.SENDINGFILESTR);
                if (TransferCommonMenu.FtpFileNames.Length > 1)
                {
                    // With three files, the second shows as "(2/3)".
                    buf = buf + " (" + (a + 1).ToString() + "/" + (TransferCommonMenu.FtpFileNames.Length).ToString() + ")";
                }

                wifi.openpw(buf, Path.GetFileName(TransferCommonMenu.FtpFileNames[a]), isLargeSize);
                ftpsendresult = FtpSendOneFile(a, filelength, isLargeSize);
                wifi.closepw();

                // A failed file closes the FTP session and names the file in the error box. The
                // remaining files are not attempted.
                if (!ftpsendresult)
                {
                    FTPClose();
                    buf = txt.GetText(txt.FTPERRORSTR);
                    buf = buf + "\n(" + Path.GetFileName(TransferCommonMenu.FtpFileNames[a]) + ")";

                    MesBox mesbox = new MesBox(DorroDor.txt.GetText(txt.ERRORSTR), buf, Const.BGCOLOR, DorroDor.txt.GetText(txt.OKSTR));
                    mesbox.ShowDialog();
                    mesbox = null;
                    return false;
                }

            }

            FTPClose();

            return true;
        }

        /// <summary>
        /// Asks the module for its link state. If the reply does not contain "Connected" anywhere,
        /// it sends Connect and requires a first reply line of exactly "Connected" within 15
        /// seconds. No SSID or password is sent here. Any failure shows the no-internet message and
        /// returns false.
        /// </summary>
        private Boolean CheckConnection()
        {
            Boolean flag = true;
            wifi.openpw(txt.GetText(txt.CHECKINGCONNSTR));
            wifi.SendCommandToWiFi("GetConnection");

            if (!wifi.WaitWiFiAck())
            {
                flag = false;
            }
            else
            {
                if (!wifi.WiFiData.Contains("Connected"))
                {
                    wifi.SendCommandToWiFi("Connect");
                    if (!wifi.WaitWiFiAck(15000))
                    {
                        flag = false;
                    }
                    else
                    {
                        if (wifi.WiFiData.Substring(0, wifi.WiFiData.IndexOf("\r\n")) != "Connected")
                        {
                            flag = false;
                        }
                    }
                }
            }
            wifi.closepw();
            if (!flag)
            {
                MesBox mesbox = new MesBox(DorroDor.txt.GetText(txt.ERRORSTR), DorroDor.txt.GetText(txt.NOINTERNETSTR), Const.BGCOLOR, DorroDor.txt.GetText(txt.OKSTR), 0);
                mesbox.ShowDialog();
                mesbox = null;
            }
            return flag;
        }
    }
}
