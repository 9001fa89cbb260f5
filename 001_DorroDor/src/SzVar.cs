/*
 * Holds the program's measurement settings as static int properties, one backing field each, so
 * every form reads and writes the same values. The setters do no range checks. Each value starts
 * at 0 until set. The setup dialogs write g_impedance in ohms (100, 135, 150, 600), g_filter as a
 * button index from 0 to 11, and g_input as 0 to 2, then read them back to highlight the current
 * choice.
 */
namespace DorroDor
{
    public static class SzVar
    {
        private static int _g_impedance;
        /// <summary>
        /// A start of 0 matches none of ImpSetup's four values, so no impedance button shows as
        /// selected until one is picked.
        /// </summary>
        public static int g_impedance {
            get {return _g_impedance;}
            set {_g_impedance=value;}
        }

        private static int _g_filter;
        /// <summary>
        /// FilterSetup and GFilterSetup share this value. The default 0 highlights the first
        /// FilterSetup button but nothing in GFilterSetup, which accepts 2 to 11.
        /// </summary>
        public static int g_filter {
            get {return _g_filter;}
            set {_g_filter=value;}
        }

        private static int _g_input;
        /// <summary>
        /// InputSetup writes 0, 1 or 2 here; its par 1 mode greys out 2 but still shows it as
        /// selected if stored.
        /// </summary>
        public static int g_input {
            get {return _g_input;}
            set {_g_input=value;}
        }

        private static int _g_range;
        public static int g_range {
            get {return _g_range;}
            set {_g_range=value;}
        }

        private static int _g_sm_mode;
        public static int g_sm_mode {
            get {return _g_sm_mode;}
            set {_g_sm_mode=value;}
        }

        private static int _g_level;
        public static int g_level {
            get {return _g_level;}
            set {_g_level=value;}
        }

        private static int _g_frequency;
        public static int g_frequency {
            get {return _g_frequency;}
            set {_g_frequency=value;}
        }

        private static int _g_bandwidth;
        public static int g_bandwidth {
            get {return _g_bandwidth;}
            set {_g_bandwidth=value;}
        }

        private static int _g_duration;
        public static int g_duration {
            get {return _g_duration;}
            set {_g_duration=value;}
        }

        private static int _g_thri;
        public static int g_thri {
            get {return _g_thri;}
            set {_g_thri=value;}
        }

        private static int _g_thra;
        public static int g_thra {
            get {return _g_thra;}
            set {_g_thra=value;}
        }

        private static int _g_thrp;
        public static int g_thrp {
            get {return _g_thrp;}
            set {_g_thrp=value;}
        }

        private static int _g_thrn;
        public static int g_thrn {
            get {return _g_thrn;}
            set {_g_thrn=value;}
        }

        private static int _g_reference;
        public static int g_reference {
            get {return _g_reference;}
            set {_g_reference=value;}
        }

        private static int _g_scale;
        public static int g_scale {
            get {return _g_scale;}
            set {_g_scale=value;}
        }

        private static int _g_spektmode;
        public static int g_spektmode {
            get {return _g_spektmode;}
            set {_g_spektmode=value;}
        }

        private static int _g_sgain;
        public static int g_sgain {
            get {return _g_sgain;}
            set {_g_sgain=value;}
        }

        private static int _g_spekttplmode;
        public static int g_spekttplmode {
            get {return _g_spekttplmode;}
            set {_g_spekttplmode=value;}
        }

    }
}
