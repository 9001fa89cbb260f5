/*
 * Polls an I2C device at address 0x20 for an 8-byte status block when constructed and then every
 * 10 seconds, turning it into battery voltage, battery percent and a mains flag stored on var.
 * PowerOff writes an 8-byte command block to the same address. Both paths run the same sequence:
 * init the library, set 100 kbps, take the bus lock, do one burst transfer, then release the lock
 * and deinit. A failed lock or transfer returns early, leaving earlier values in place.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
    public class I2C
    {
        protected Timer timer;
        #region 
        public enum I2CSpeed
        {
            I2C_100KBPS = 0,
            I2C_400KBPS,
            I2C_UNDEF_KBPS
        };

        //***************************************************************
        // Functions in I2CLib.dll
        //***************************************************************
        [DllImport("I2cLib.dll")]
        public static extern void I2CInit();
        [DllImport("I2cLib.dll")]
        public static extern bool GetI2CLock(int timeout);
        [DllImport("I2cLib.dll")]
        public static extern void I2CSetSpeed(I2CSpeed Speed);
        [DllImport("I2cLib.dll")]
        public static extern bool I2CBurstRead(byte uSlaveAddress, out byte pBuffer, short ucOffset, short iNumberBytes);
        [DllImport("I2cLib.dll")]
        public static extern bool I2CBurstWrite(byte uSlaveAddress, ref byte pBuffer, short ucOffset, short iNumberBytes);
        [DllImport("I2cLib.dll")]
        public static extern void I2CDeInit();
        [DllImport("I2cLib.dll")]
        public static extern bool ReleaseI2CLock();
        //---------------------------------------------------------------
        //***************************************************************

        public static Byte[] PicStatusData = new Byte[9];

        private static Byte I2C_CS_ADDR = 0x20;

        public I2C()
        {
            // Reads once right away so the values exist before the first timer tick.
            GetAccuStatus();
            this.timer = new System.Windows.Forms.Timer();
            // Interval is in milliseconds, so 10000 gives a read every 10 seconds.
            this.timer.Interval = 10000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            this.timer.Enabled = true;
        }
        private void timer_Tick(object sender, EventArgs e)
        {
            GetAccuStatus();
        }

        private static void GetAccuStatus()
        {
            bool resultlock;
            Byte[] statusdata = new Byte[8];

            I2C.I2CInit();
            I2CSetSpeed(I2CSpeed.I2C_100KBPS);
            resultlock = GetI2CLock(500);
            if (!resultlock)
            {
                // The lock was not taken here, so only deinit runs and there is no release.
                I2C.I2CDeInit();
                return;
            }

            resultlock = I2CBurstRead(I2C_CS_ADDR, out statusdata[0], -1, 8);
            if (!resultlock)
            {
                ReleaseI2CLock();
                I2C.I2CDeInit();
                return;
            }

            // The copy happens only after a successful read, so a failed poll keeps the last good
            // status.
            PicStatusData[0] = statusdata[0];
            PicStatusData[1] = statusdata[1];
            PicStatusData[2] = statusdata[2];
            PicStatusData[3] = statusdata[3];
            PicStatusData[4] = statusdata[4];
            PicStatusData[5] = statusdata[5];
            PicStatusData[6] = statusdata[6];
            PicStatusData[7] = statusdata[7];

            ReleaseI2CLock();
            I2C.I2CDeInit();

            int i2cvalue = PicStatusData[1];
            // Bytes 1 and 2 form a big-endian 16-bit count: 0x01, 0x00 gives 256, and 256 × 78.125
            // / 1e6 = 0.02 V.
            i2cvalue = (i2cvalue << 8) + PicStatusData[2];
            var.accufesz = (float)((float)i2cvalue * 78.125 / 1000.0 / 1000.0);   //VOLT
            var.accupercent = PicStatusData[3];

            var.mainsexist = false;
            // Both limits are strict: byte 7 = 4 with byte 6 = 156 sets the flag, while byte 6 =
            // 155 leaves it false.
            if ( (PicStatusData[7] > 3) && (PicStatusData[6] > 155) )
            {
                var.mainsexist = true;
            }
        }

        public static void PowerOff()
        {
            bool resultlock;
            Byte[] statusdata = new Byte[8];

            I2C.I2CInit();
            I2CSetSpeed(I2CSpeed.I2C_100KBPS);
            resultlock = GetI2CLock(500);
            if (!resultlock)
            {
                I2C.I2CDeInit();
                return;
            }
            // Only the first byte is set; the other seven stay zero, and all eight are sent.
            statusdata[0] = 0x03;
            resultlock = I2CBurstWrite(I2C_CS_ADDR, ref statusdata[0], -1, 8);
            if (!resultlock)
            {
                ReleaseI2CLock();
                I2C.I2CDeInit();
                return;
            }

            ReleaseI2CLock();
            I2C.I2CDeInit();
        }
    }
}
#endregion
