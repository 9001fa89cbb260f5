/*
 * Holds the program-wide cable state in static fields: the active cable, up to MAXSECTION
 * multi-section entries, one loaded-cable record and the measured-cable settings with their
 * temperature. SetCables fills them from act.cab and meas.cab, falling back to built-in defaults
 * when either read fails, and then reads multi.cab and loaded.cab. Forms read and replace these
 * fields directly, and the Write methods save them back. CalculateResvsTemp converts a 20-degree
 * wire resistance to the measured temperature, and InvCalculateResvsTemp reverses that.
 */
namespace DorroDor
{
    static class Cable
    {
        public const int MAXSECTION = 10;

        public enum MaterialType { Cu, Al }
        public enum MeasuredCableType {ActCable, MultiSectionCable, LoadedCable }

        public struct CableDatStruct
        {
            public short type;
            public short num;
            
            /// <summary>
            /// ByValTStr marshals the string as a fixed 17-character inline buffer that includes
            /// the terminator, which is why the defaults below note 16 usable characters; changing
            /// SizeConst or the field order changes the marshaled layout of this struct and of
            /// every struct that embeds it.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 17)]
            public string name;

            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 25)]
            public string ctype;
            public float vper2;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
            public MaterialType material;
            public float dia;
            public float wresref20;
            public float wres;
            public float mcap;
            public float wcap;
        }

        public struct MultiSectionCableDatStruct
        {
            public CableDatStruct Cable;
            public short length;
        }

        public struct LoadedCableDatStruct
        {
            public CableDatStruct Cable;
            public short coilnum;
            public float coilres;
        }

        public static MaterialType MaterialInput;

        public struct MeasuredCableStruct 
        {
            public MeasuredCableType MeasuredCableType;
            public float ActTemp;   //measured cable temp
        }

        public static MeasuredCableStruct MeasuredCable = new Cable.MeasuredCableStruct();
        public static CableDatStruct ActCable = new CableDatStruct();
        /// <summary>
        /// Fixed at MAXSECTION entries; ReadMultiSectionCableData overwrites only as many as the
        /// file holds, so later entries keep their earlier contents.
        /// </summary>
        public static MultiSectionCableDatStruct[] ActMultiSectionCable = new MultiSectionCableDatStruct[MAXSECTION];
        public static LoadedCableDatStruct ActLoadedCable = new LoadedCableDatStruct();
        public static MeasuredCableStruct Saved_MeasuredCable = new MeasuredCableStruct();

        /// <summary>
        /// Loads the built-in cable for the configured local system: TI gets one record, while DT,
        /// None and any other value share the second. wres is set equal to wresref20 because
        /// ActTemp is reset to 200 below, where the correction factor is 1.
        /// </summary>
        public static void SetDefaultActCable()
        {
		switch (var.options.LocalSystems) 
		{
			case var.LocalSystemsType.TI:
				ActCable.num = 0;
				ActCable.type = 0;
				ActCable.name = "CT.1033";           // 12345678901234567  max 16
				ActCable.ctype = "PL/AE";   //12345678901234567890123
				ActCable.vper2 = 1020f;
				ActCable.material = MaterialType.Cu;
				ActCable.dia = 60f;
				ActCable.wresref20 = 6167f;
				ActCable.wres = 6167f;
				ActCable.mcap = 450f;
				ActCable.wcap = 634f;
				break;
			case var.LocalSystemsType.DT:
			case var.LocalSystemsType.None:
			default:
				ActCable.num = 2;
				ActCable.type = 0;
				ActCable.name = "A2YFg";           // 12345678901234567  max 16
				ActCable.ctype = "FullPEfilled";   //12345678901234567890123
				ActCable.vper2 = 930f;
				ActCable.material = MaterialType.Cu;
				ActCable.dia = 40f;
				ActCable.wresref20 = 13801f;
				ActCable.wres = 13801f;
				ActCable.mcap = 490f;
				ActCable.wcap = 480f;
				break;
		}
            MeasuredCable.MeasuredCableType = MeasuredCableType.ActCable;
            // CalculateResvsTemp divides this by 10, giving 20, the reference temperature.
            MeasuredCable.ActTemp = 200f;
        }
		
       	// measured all cable temp
		public static void SetActCableTemp(float acttemp)
		{
			MeasuredCable.ActTemp = acttemp;
            ActCable.wres = CalculateResvsTemp(ActCable.wresref20,acttemp, ActCable.material);
		}

        /// <summary>
        /// Scales the reference resistance linearly: wresref20 * (1 + (acttemp/10 - 20) * alpha) +
        /// 0.5, clamped to the range 1 to 30000. Example for Cu, 13801 at 300: 1380.1 * 1.0393 * 10
        /// = 14343.38, and adding 0.5 gives 14343.88. No rounding follows, so the float keeps the
        /// fraction.
        /// </summary>
        public static float CalculateResvsTemp(float wresref20, float acttemp, MaterialType material)
        {
            float temp1_tcas, tmpa;
            float temp1 = wresref20 / 10;

            // Al uses 0.00401 per degree, and every other material, Cu included, uses 0.00393.
            if (material == MaterialType.Al)
            {
                temp1_tcas = 0.00401f;
            }
            else 
            {
                temp1_tcas = 0.00393f;
            }
            tmpa = acttemp / 10.0f;
            temp1 = temp1 * (1 + (tmpa - 20.0f) * temp1_tcas) * 10;
            float retval = temp1 + 0.5f;
            if(retval < 1.0f)
            {
                retval = 1.0f;
            }
            else if(retval > 30000.0f) 
            {
                retval = 30000.0f;
            }
            return retval;

        }

        /// <summary>
        /// Reverses CalculateResvsTemp without its clamping: it subtracts the 0.5 and divides by
        /// the same factor. Example: 13801.5 at 200 for Cu gives back 13801. A result that was
        /// clamped does not round-trip.
        /// </summary>
        public static float InvCalculateResvsTemp(float wres, float acttemp,  MaterialType material)
        {
            float temp1_tcas, tmpb;

            if (material == MaterialType.Al)
            {
                temp1_tcas = 0.00401f;
            }
            else
            {
                temp1_tcas = 0.00393f;
            }
            float temp1 = wres - 0.5f;

            tmpb = acttemp / 10.0f;
            float res20 = (temp1 / 10) / (1 + (tmpb - 20.0f) * temp1_tcas);
            float resin = res20 * 10.0f;
            return resin;
        }

        /// <summary>
        /// The return values of the multi-section and loaded reads are ignored, so a missing file
        /// leaves those fields at their earlier values.
        /// </summary>
        public static void SetCables()
        {
            if (ReadActCableData() == 0)
            {
                SetDefaultActCable();
            }
            ReadMultiSectionCableData();
            ReadLoadedCableData();
        }

        /// <summary>
        /// Both files must read before either global is assigned, so a failure on meas.cab leaves
        /// ActCable unchanged as well.
        /// </summary>
        private static int ReadActCableData()
        {
            CableDatStruct cableData = new CableDatStruct();                
            MeasuredCableStruct meascableData = new MeasuredCableStruct();

            if (FileIO.ReadStructFromFile(out cableData, @"\Cables\", @"act.cab", 0) == 0)
            {
                return 0;
            }
            if (FileIO.ReadStructFromFile(out meascableData, @"\Cables\", @"meas.cab", 0) == 0)
            {
                return 0;
            }
            ActCable = cableData;
            MeasuredCable = meascableData;
            return 1;
        }

        public static void WriteActCableData()
        {
            BVar.OffDisable = 1;
            FileIO.WriteStructToFile(ActCable, @"\Cables\", @"act.cab", 0);
            FileIO.WriteStructToFile(MeasuredCable, @"\Cables\", @"meas.cab", 0);
            BVar.OffDisable = 0;
        }

        /// <summary>
        /// Reads consecutive records, advancing pos by each returned length, and stops at the first
        /// zero return or after MAXSECTION records. It counts records with a nonzero length, not
        /// records read: lengths 5, 0 and 7 give 2.
        /// </summary>
        public static int ReadMultiSectionCableData()
        {
            MultiSectionCableDatStruct cableData = new MultiSectionCableDatStruct();
            int retlen = 0;
            int pos = 0;
            int SectionNum = 0;

            for (int PartNum = 0; PartNum < MAXSECTION; PartNum++)
            {
                retlen = FileIO.ReadStructFromFile(out cableData, @"\Cables\", @"multi.cab", pos);
                if (retlen == 0)
                {
                    break;
                }
                pos += retlen;
                ActMultiSectionCable[PartNum] = cableData;
                if (ActMultiSectionCable[PartNum].length != 0)
                {
                    SectionNum++;
                }
            }
            return SectionNum;
        }

        public static void WriteMultiSectionCableData()
        {
            BVar.OffDisable = 1;
            // Nothing is written when section 0 has zero length. Otherwise all MAXSECTION entries
            // are written, empty ones included: the first with last argument 0 and the rest with
            // 1.
            if (ActMultiSectionCable[0].length != 0)
            {
                FileIO.WriteStructToFile(ActMultiSectionCable[0], @"\Cables\", @"multi.cab", 0);
                for (int i = 1; i < MAXSECTION; i++)
                {
                    FileIO.WriteStructToFile(ActMultiSectionCable[i], @"\Cables\", @"multi.cab", 1);
                }
            }
            BVar.OffDisable = 0;
        }

        public static int ReadLoadedCableData()
        {
            LoadedCableDatStruct cableData = new LoadedCableDatStruct();
            if (FileIO.ReadStructFromFile(out cableData, @"\Cables\", @"loaded.cab", 0) == 0)
            {
                return 0;
            }
            ActLoadedCable = cableData;
            return 1;
        }

        public static void WriteLoadedCableData()
        {
            BVar.OffDisable = 1;
            FileIO.WriteStructToFile(ActLoadedCable, @"\Cables\", @"loaded.cab", 0);
            BVar.OffDisable = 0;
        }
    }
}
