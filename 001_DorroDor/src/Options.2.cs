/*
 * Defines the option and version codes for two device types and decodes them from a byte array.
 * Each option code keeps a byte index in its high byte and a bit mask in its low byte; GetOption
 * tests that bit, while GetVersion reads one fixed byte. The name tables pair codes with display
 * text, and the per-device arrays list which options and versions each device offers, next to its
 * device name and option file name.
 */
using System;

namespace DorroDor
{
    public static class Options
    {
        // Option codes
        public const int OPTION_OPT1 = 0x100 + 0x01;
        public const int OPTION_OPT2 = 0x100 + 0x02;
        public const int OPTION_OPT3 = 0x100 + 0x04;
        
        /// <summary>
        /// Adding 0x100 puts these codes in byte 1 of the option data, with one bit in the low
        /// byte, e.g. OPTION_MSCABLE = 0x140 tests bit 0x40 of byte 1. The first three share their
        /// values with OPTION_OPT1 to OPTION_OPT3.
        /// </summary>
        public const int OPTION_SELT = 0x100 + 0x01;
        public const int OPTION_VECTORED = 0x100 + 0x02;
        public const int OPTION_SPECTROGRAM = 0x100 + 0x04;
        public const int OPTION_SPECTRALTRACE = 0x100 + 0x08;
        public const int OPTION_VFLINE = 0x100 + 0x10;
        public const int OPTION_LOADEDCABLE = 0x100 + 0x20;
        public const int OPTION_MSCABLE = 0x100 + 0x40;
        public const int OPTION_INTERRUPTION = 0x100 + 0x80;

        /// <summary>
        /// Pairs a numeric code with display text; the same struct serves both the option and the
        /// version name tables.
        /// </summary>
        public struct OptionName
        {
            public Int32 code;
            public string name;
            public OptionName(Int32 icode, string iname) {
                code = icode;
                name = iname;
            }
        }

        // Version codes
        public const int VERSION_VER1 = 1;
        public const int VERSION_VER2 = 2;
        public const int VERSION_VER3 = 3;

        /// <summary>
        /// These hold the same values 1 to 3 as VERSION_VER1 to VERSION_VER3.
        /// </summary>
        public const int VERSION_LOCALSYSTEM_NONE = 1;
        public const int VERSION_LOCALSYSTEM_DT= 2;
        public const int VERSION_LOCALSYSTEM_TI = 3;

        public static Options.OptionName[] OptionNames = new Options.OptionName[] {
            new Options.OptionName(OPTION_SELT, "Single End Line Test"),
            new Options.OptionName(OPTION_VECTORED, "Test Beside Vectored Groups"),
            new Options.OptionName(OPTION_SPECTROGRAM, "Spectrogram Measurement"),
            new Options.OptionName(OPTION_SPECTRALTRACE, "Spectral Trace as Reference"),
            new Options.OptionName(OPTION_VFLINE, "VF Line qualification"),
            new Options.OptionName(OPTION_LOADEDCABLE, "Test of loaded cables"),
            new Options.OptionName(OPTION_MSCABLE, "Test of multi section cables"),
            new Options.OptionName(OPTION_INTERRUPTION, "Interruption Test")
        };

        public static Options.OptionName[] VersionNames = new Options.OptionName[] { 
            new Options.OptionName(VERSION_VER1, "Local System: None"),
            new Options.OptionName(VERSION_VER2, "Local System: DT"),
            new Options.OptionName(VERSION_VER3, "Local System: TI")
        };

        public static int[] Options_TALRIVIO35 = new int[] {
            OPTION_SELT,
            OPTION_VECTORED,
            OPTION_SPECTROGRAM,
            OPTION_SPECTRALTRACE,
            OPTION_VFLINE,
            OPTION_LOADEDCABLE,
            OPTION_MSCABLE,
            OPTION_INTERRUPTION
        };

        public static int[] Versions_TALRIVIO35 = new int[] {
            VERSION_VER1,
            VERSION_VER2,
            VERSION_VER3
        };

        /// <summary>
        /// ELQ200 offers the first three options and versions 1 and 3, a subset of the TALRIVIO35
        /// lists.
        /// </summary>
        public static int[] Options_ELQ200 = new int[] {
            OPTION_SELT,
            OPTION_VECTORED,
            OPTION_SPECTROGRAM,
        };

        public static int[] Versions_ELQ200 = new int[] {
            VERSION_VER1,
            VERSION_VER3
        };

        public const string Device_TALRIVIO35 = "TALRIVIO35";
        public const string OptionFile_TALRIVIO35 = "talrivio35.opt";

        public const string Device_ELQ200 = "ELQ200";
        public const string OptionFile_ELQ200 = "elq200.opt";

        /// <summary>
        /// optioncode &gt;&gt; 8 selects the byte and optioncode &amp; 0xff the mask; for
        /// OPTION_VFLINE = 0x110 this is optiondata[1] &amp; 0x10, true when that bit is set. An
        /// array too short for the index makes the access throw IndexOutOfRangeException.
        /// </summary>
        public static bool GetOption(Int32 optioncode, byte[] optiondata)
        {
            return ((optiondata[optioncode >> 8] & (optioncode & 0xff)) != 0);
        }

        /// <summary>
        /// The version is the raw value of byte 11, so optiondata needs at least 12 bytes; the
        /// value is not checked against the VERSION_ constants.
        /// </summary>
        public static Int32 GetVersion(byte[] optiondata)
        {
            return (Int32)(optiondata[11]);
        }
    }
}
