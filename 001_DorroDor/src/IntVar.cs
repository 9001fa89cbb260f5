/*
 * Holds application-wide values in static storage: a start time and three IntView settings, which
 * the whole program shares.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    public static class IntVar {
        /// <summary>
        /// The backing field is public, so writes through _StartTime and through StartTime reach
        /// the same value.
        /// </summary>
        public static DateTime _StartTime;
        public static DateTime StartTime {
            get {return _StartTime;}
             set {_StartTime=value;}
        }
        
        private static IntView _IntViewMode;
        public static IntView IntViewMode {
            get {return _IntViewMode;}
             set {_IntViewMode=value;}
        }
        
        private static IntView _LastViewMode;
        public static IntView LastViewMode {
            get {return _LastViewMode;}
             set {_LastViewMode=value;}
        }
        
        private static IntView _LastGViewMode;
        public static IntView LastGViewMode {
            get {return _LastGViewMode;}
             set {_LastGViewMode=value;}
        }

    }

}
