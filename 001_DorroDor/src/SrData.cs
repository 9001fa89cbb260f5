/*
 * Defines the fixed-layout records exchanged with the measuring side for the service dialog.
 * dgresstruct carries an incoming screen: the input flag, a title, eight button labels and a
 * message. dialogcmdstruct returns a button press together with the typed input. servicecmdstruct
 * opens the session with the current date. The constructor sizes every byte array to its SizeConst
 * and stores each outgoing record's marshalled length in its size field.
 */
using System;
using System.Runtime.InteropServices;

namespace DorroDor
{
    class SrData
    {
        /// <summary>
        /// Marshalled length is three shorts plus 16 + 48 + 8 * 16 + 1024 bytes, 1222 bytes in all.
        /// </summary>
        public struct dgresstruct
        {
            public short size;
            public short res;
            public short flag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] input;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] title;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] b0txt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] b1txt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] b2txt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] b3txt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] b4txt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] b5txt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] b6txt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] b7txt;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public byte[] mtext;
        }
        
        public struct dialogcmdstruct
        {
            public short size;
            public short res;
            public short bnum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
            public byte[] input;
        }

        public dgresstruct DRes;
        public dialogcmdstruct DCmd;

        public struct servicecmdstruct
        {
            public short size;
            public short cmd;
            public short year;
            public short month;
            public short day;
        }

        public servicecmdstruct SCmd;

        public SrData()
        {
            // csak a stringek foglalat alapból
            DRes.input = new byte[16];
            DRes.title = new byte[48];

            DRes.b0txt = new byte[16];
            DRes.b1txt = new byte[16];
            DRes.b2txt = new byte[16];
            DRes.b3txt = new byte[16];
            DRes.b4txt = new byte[16];
            DRes.b5txt = new byte[16];
            DRes.b6txt = new byte[16];
            DRes.b7txt = new byte[16];
            DRes.mtext = new byte[1024];

            DCmd.input = new byte[16];
            // Three shorts and 16 bytes give a size of 22. res = 6 matches the record type that
            // ServiceMeas unpacks into DRes.
            DCmd.size = (short)Marshal.SizeOf(DCmd);
            DCmd.res = 6; 

            DateTime now = DateTime.Now; 
            // Five shorts give a size of 10; the date fields hold the local date at the moment
            // SrData is constructed.
            SCmd.size = (short)Marshal.SizeOf(SCmd);
            SCmd.cmd = 7;
            SCmd.year = (short)now.Year;
            SCmd.month = (short)now.Month;
            SCmd.day = (short)now.Day;
        }
    }
}
