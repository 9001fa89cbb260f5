/*
 * Drives a Wi-Fi module over the serial port held in var.WiFiComPort and over GPIO lines reached
 * through GpioLib.dll. SendCommandToWiFi sends commands as CRLF-terminated text, and WaitWiFiAck
 * collects reply lines into WiFiData until one contains "Ack"; Ftp and ScanningMenu read their
 * results from WiFiData. The constructor either powers the module up with a fresh port through
 * setColibri or only pulses reset. Com_Close releases the port and resets the module. openpw and
 * closepw manage the single PleaseWait window shown during slow steps.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DorroDor
{
    class WIFI
    {
        public string WiFiData;
        public PleaseWait pw;

        //GPIO Library for GPIO control
        [DllImport("GpioLib.dll")]
        public static extern bool SetPinAltFn(int pinNum, int altFn, bool dirOut);
        [DllImport("GpioLib.dll")]
        public static extern bool SetPinLevel(int gpioNum, int val);

        //WIFI line
        public int WIFI_RESET = 45;
        public int WIFI_IO0 = 110;
        /// <summary>
        /// Polled by Ftp.FtpSendPacket before each byte; setColibri makes this pin an input.
        /// </summary>
        public int WIFI_RTS = 25;
        public int WIFI_CTS = 27;

        public int SHORT_TIMO = 2000;
        /// <summary>
        /// Used as the port's default read and write timeout, which governs WaitWiFiAck() without
        /// an argument.
        /// </summary>
        public int LONG_TIMO = 5000;

        public WIFI(bool flag)
        {
           if (flag) setColibri();
            else reset_wifi();
        }
        /// <summary>
        /// Drives reset low for 100 ms and then high, and records in var that Wi-Fi is no longer in
        /// use, along with a new start time.
        /// </summary>
        public void reset_wifi()
        {
            SetPinAltFn(WIFI_RESET, -1, true);
            SetPinLevel(WIFI_RESET, 0);

            Thread.Sleep(100);
            SetPinLevel(WIFI_RESET, 1);

            var.useWiFi = false; var.start_WiFiOneHour = DateTime.Now;
        }
        /// <summary>
        /// Holds the module in reset while IO0 and CTS are driven and RTS is made an input. It then
        /// opens COM1 at 230400 baud, 8N1, with RTS/CTS handshake and 128 KiB buffers. Reset is
        /// released only after the port is open, followed by a 500 ms wait before Wi-Fi is marked
        /// in use.
        /// </summary>
        public void setColibri()
        {
            // WiFi Initialize
            SetPinAltFn(WIFI_RESET, -1, true);
            SetPinLevel(WIFI_RESET, 0);

            SetPinAltFn(WIFI_IO0, -1, true);
            SetPinLevel(WIFI_IO0, 1);

            SetPinAltFn(WIFI_CTS, -1, true);
            SetPinLevel(WIFI_CTS, 0);

            SetPinAltFn(WIFI_RTS, -1, false);

            // An earlier port is closed first so that the new one can open COM1.
            if (var.WiFiComPort != null)
            {
                var.WiFiComPort.Close();
                var.WiFiComPort = null;
            }

            var.WiFiComPort = new SerialPort("COM1", 230400, Parity.None, 8, StopBits.One);
            var.WiFiComPort.ReadTimeout = LONG_TIMO;
            var.WiFiComPort.WriteTimeout = LONG_TIMO;
            var.WiFiComPort.ReadBufferSize = 128 * 1024;
            var.WiFiComPort.WriteBufferSize = 128 * 1024;
            // ReadLine splits on CRLF, the same terminator SendCommandToWiFi appends.
            var.WiFiComPort.NewLine = "\r\n";

            var.WiFiComPort.DtrEnable = false;
            var.WiFiComPort.RtsEnable = true;
            var.WiFiComPort.Handshake = Handshake.RequestToSend;
            var.WiFiComPort.Open();

            SetPinLevel(WIFI_RESET, 1);
            Thread.Sleep(500);

            var.useWiFi = true;
        }
        /// <summary>
        /// The reset_wifi call already sets the var fields assigned on the next line.
        /// </summary>
        public void Com_Close()
        {
            if (var.WiFiComPort != null) { var.WiFiComPort.Close(); var.WiFiComPort = null; }
            reset_wifi();
            var.useWiFi = false; var.start_WiFiOneHour = DateTime.Now;
        }
        private long getTimeinMilliSec()
        {
            long nTime = 0;
            DateTime dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime current = DateTime.UtcNow;
            TimeSpan span = current - dt1970;
            nTime = (long)span.TotalMilliseconds;
            return nTime;
        }
        /// <summary>
        /// Drains whatever is still arriving, discards both buffers and empties WiFiData.
        /// </summary>
        public void ClearCom()
        {
            if (var.WiFiComPort != null)
            {
                ReadComToEmpty();
                var.WiFiComPort.DiscardInBuffer();
                var.WiFiComPort.DiscardOutBuffer();
            }
            WiFiData = "";
        }
        /// <summary>
        /// Sleeps 100 ms before each read and stops after the first pass that finds nothing, so it
        /// returns only after the line has been quiet for 100 ms.
        /// </summary>
        private void ReadComToEmpty()
        {
            if (var.WiFiComPort != null)
            {
                String x;
                do
                {
                    Thread.Sleep(100);
                    // Mono's ReadExisting waits ReadTimeout and throws when nothing is waiting.
                    x = var.WiFiComPort.BytesToRead > 0 ? var.WiFiComPort.ReadExisting() : "";
                } while (x.Length > 0);
            }
        }
        /// <summary>
        /// Clears pending input first, so leftovers from an earlier reply are not taken as this
        /// command's answer. Write exceptions are swallowed, and the caller sees only the later
        /// WaitWiFiAck result.
        /// </summary>
        public void SendCommandToWiFi(String data)
        {
            byte[] NewLine = new byte[2] { 0x0d, 0x0a };
            byte[] dataByte = System.Text.Encoding.UTF8.GetBytes(data.ToCharArray());
            ClearCom();
            try
            {
                var.WiFiComPort.Write(dataByte, 0, dataByte.Length);
                var.WiFiComPort.Write(NewLine, 0, 2);
            }
            catch { }
        }
        /// <summary>
        /// Reads lines until the collected text contains "Ack" anywhere, keeping each line with
        /// \r\n so callers can cut out the first line. A ReadLine timeout under the port's current
        /// ReadTimeout, or any other exception, gives false. Trailing data is drained on both
        /// paths.
        /// </summary>
        public bool WaitWiFiAck()
        {
            try
            {
                WiFiData = "";
                do
                {
                    WiFiData += var.WiFiComPort.ReadLine();
                    WiFiData += "\r\n";
                } while (WiFiData.IndexOf("Ack") == -1);
                ReadComToEmpty();
                return true;
            }
            catch
            {
                ReadComToEmpty();
                return false;
            }
        }
        /// <summary>
        /// Works like WaitWiFiAck() but swaps in timo_ms as the port's read timeout and restores it
        /// on both paths. The timeout applies to each ReadLine, so the total wait can exceed
        /// timo_ms while lines keep arriving.
        /// </summary>
        public bool WaitWiFiAck(int timo_ms)
        {
            int backup_timo = var.WiFiComPort.ReadTimeout;
            var.WiFiComPort.ReadTimeout = timo_ms;
            try
            {
                WiFiData = "";
                do
                {
                    WiFiData += var.WiFiComPort.ReadLine();
                    WiFiData += "\r\n";
                } while (WiFiData.IndexOf("Ack") == -1);

                ReadComToEmpty();
                var.WiFiComPort.ReadTimeout = backup_timo;
                return true;
            }
            catch
            {
                ReadComToEmpty();
                var.WiFiComPort.ReadTimeout = backup_timo;
                return false;
            }
        }
        /// <summary>
        /// Compares already-buffered bytes with str one at a time without waiting. It returns false
        /// as soon as the buffer runs out or a byte differs; the bytes read up to then stay
        /// consumed.
        /// </summary>
        public bool WaitWiFiString(String str)
        {
            for (int a = 0; a < str.Length; a++)
            {
                if (var.WiFiComPort.BytesToRead <= 0) return false;
                if (var.WiFiComPort.ReadByte() != str[a]) return false;
            }
            return true;
        }
        /// <summary>
        /// Stores one buffered byte through the pointer and returns true, or returns false without
        /// writing when nothing is buffered.
        /// </summary>
        public unsafe Boolean GetOneByte(char* data)
        {
            if (var.WiFiComPort.BytesToRead <= 0) return false;
            *data = (char)var.WiFiComPort.ReadByte();

            return true;

        }
        /// <summary>
        /// Closes any current window first, so at most one PleaseWait exists, and lets it paint
        /// before slow work begins.
        /// </summary>
        public void openpw(String str)
        {
            closepw();
            pw = new PleaseWait(str);
            pw.Visible = true;
            Application.DoEvents();
        }
        public void openpw(String str1, String str2, Boolean flag)
        {
            closepw();
            pw = new PleaseWait(str1, str2, flag);
            pw.Visible = true;
            Application.DoEvents();
        }
        /// <summary>
        /// Does nothing when no window is open, so callers may call it on any path.
        /// </summary>
        public void closepw()
        {
            if (pw != null)
            {
                pw.Visible = false;
                pw.Dispose();
                pw = null;
                Application.DoEvents();
            }
        }

    }
}
