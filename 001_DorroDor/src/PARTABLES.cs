/*
 * Defines plain data records whose fields are laid out for marshaling to and from unmanaged
 * memory: a parameter table in two shapes, and an automatic measurement setup that carries one of
 * those tables. partabtmp keeps its limit and PSD tables as two-dimensional arrays. partabtmpx
 * keeps the same scalar fields in the same order, but splits each table into consecutive
 * one-dimensional fixed-length rows. automaticsetupstruct holds fixed-width strings, flags and
 * counts, and embeds a partabtmpx as t0. No code here computes anything: each constructor only
 * copies its arguments into fields, so the order in which fields are declared alone fixes the
 * marshaled layout.
 */
using System;
using System.Runtime.InteropServices;

namespace DorroDor
{
    /// <summary>
    /// With no StructLayout attribute, a C# struct is marshaled with sequential layout, so each
    /// field's offset in the unmanaged block follows its position in this list; inserting, removing
    /// or reordering a field shifts every offset after it.
    /// </summary>
    public struct partabtmp
    {
        public short bitrate;
        public short linerate;
        public short minfreq;
        public short maxfreq;
        public short maxtxpower;
        public short maxbitload;
        public short codinggain;
        public short noisemargin;
        public short inputnoise;
        public short el04;

        public short vfimped;
        public short vfnomtxlev;
        public short vfloss1020;
        public short vfnoise;
        public short vftdist;
        public short vfctone;
        public short vfjitter;
        public short vffreqerr;
        public short vfahitthr;
        public short vfphitthr;
        public short vfintthr;
        public short vfimpnoisethr;
        public short vfahitcnt;
        public short vfphitcnt;
        public short vfintcnt;
        public short vfimpnoisecnt;
        public short vfgroupdelref;
        /// <summary>
        /// ByValArray with SizeConst 66 * 2 reserves 132 Int16 elements inline; only this total
        /// count enters the layout, not the managed array's rank or bounds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 66 * 2)]
        public Int16[,] vffreqresplim;
        /// <summary>
        /// Reserves 13 Int32 slots inline, 52 bytes; the length in the layout comes from this
        /// count, not from the array the caller supplies.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public Int32[] minrateuplist;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public Int32[] minratedownlist;

        public short maxtxpowerup;
        public short maxtxpowerdown;
        public short maxbitloadup;
        public short maxbitloaddown;
        public short codinggainup;
        public short codinggaindown;
        /// <summary>
        /// The margins are declared interleaved (us0, ds1, us1, ds2, us2, ds3), and that order
        /// fixes their marshaled offsets. The constructor takes them grouped as us0, us1, us2 and
        /// then ds1, ds2, ds3, so callers passing values by position must follow the parameter
        /// list, not this declaration order.
        /// </summary>
        public short noisemarginus0;
        public short noisemarginds1;
        public short noisemarginus1;
        public short noisemarginds2;
        public short noisemarginus2;
        public short noisemarginds3;
        /// <summary>
        /// The default margins repeat the same interleaving as the live margins above, and
        /// therefore have the same mismatch with the constructor's grouped parameter order.
        /// </summary>
        public short noisemarginus0def;
        public short noisemarginds1def;
        public short noisemarginus1def;
        public short noisemarginds2def;
        public short noisemarginus2def;
        public short noisemarginds3def;

        public short subchannelspacing;
        public short imped;
        public short dpbo;
        public short upbo;
        public short upbous0a;
        public short upbous1a;
        public short upbous1b;
        public short upbous1ref;
        public short upbous2a;
        public short upbous2b;
        public short upbous2ref;

        public short adsl;
        public short adlu;
        /// <summary>
        /// 2 * (8 * 11) reserves 176 Int16 elements inline for this table.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2 * (8 * 11))]
        public Int16[,] freqresplim;
        /// <summary>
        /// 2 * (8 * 8) reserves 128 Int16 elements inline; downtxpsd directly after it reserves
        /// another 128.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2 * (8 * 8))]
        public Int16[,] uptxpsd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2 * (8 * 8))]
        public Int16[,] downtxpsd;

        /// <summary>
        /// Copies every argument into the field of the same name, without range checks or
        /// conversions. The array arguments are stored as references, so the struct and the caller
        /// share the same array objects, and later writes through either are seen by both.
        /// </summary>
        public partabtmp(short ibitrate, short ilinerate, short iminfreq, short imaxfreq, short imaxtxpower,
                          short imaxbitload, short icodinggain, short inoisemargin, short iinputnoise, short iel04,
                          short ivfimped, short ivfnomtxlev, short ivfloss1020, short ivfnoise, short ivftdist,
                          short ivfctone, short ivfjitter, short ivffreqerr, short ivfahitthr, short ivfphitthr,
                          short ivfintthr, short ivfimpnoisethr, short ivfahitcnt, short ivfphitcnt, short ivfintcnt,
                          short ivfimpnoisecnt, short ivfgroupdelref, Int16[,] ivffreqresplim, Int32[] iminrateuplist,
                          Int32[] iminratedownlist,
                          short imaxtxpowerup, short imaxtxpowerdown, short imaxbitloadup, short imaxbitloaddown,
                          short icodinggainup, short icodinggaindown, short inoisemarginus0,
                          short inoisemarginus1, short inoisemarginus2, short inoisemarginds1, short inoisemarginds2, short inoisemarginds3,
                          short inoisemarginus0def, short inoisemarginus1def, short inoisemarginus2def, short inoisemarginds1def, short inoisemarginds2def, short inoisemarginds3def,
                          short isubchannelspacing, short iimped, short idpbo, short iupbo, short iupbous0a, short iupbous1a, short iupbous1b,
                          short iupbous1ref, short iupbous2a, short iupbous2b, short iupbous2ref, short iadsl, short iadlu,
                          Int16[,] ifreqresplim, Int16[,] iuptxpsd, Int16[,] idowntxpsd)
        {
            bitrate = ibitrate;
            linerate = ilinerate;
            minfreq = iminfreq;
            maxfreq = imaxfreq;
            maxtxpower = imaxtxpower;
            maxbitload = imaxbitload;
            codinggain = icodinggain;
            noisemargin = inoisemargin;
            inputnoise = iinputnoise;
            el04 = iel04;
            vfimped = ivfimped;
            vfnomtxlev = ivfnomtxlev;
            vfloss1020 = ivfloss1020;
            vfnoise = ivfnoise;
            vftdist = ivftdist;
            vfctone = ivfctone;
            vfjitter = ivfjitter;
            vffreqerr = ivffreqerr;
            vfahitthr = ivfahitthr;
            vfphitthr = ivfphitthr;
            vfintthr = ivfintthr;
            vfimpnoisethr = ivfimpnoisethr;
            vfahitcnt = ivfahitcnt;
            vfphitcnt = ivfphitcnt;
            vfintcnt = ivfintcnt;
            vfimpnoisecnt = ivfimpnoisecnt;
            vfgroupdelref = ivfgroupdelref;
            // Only the reference is kept here; no element count is checked at construction, and
            // the 132 slots reserved above apply only when the struct is marshaled.
            vffreqresplim = ivffreqresplim;
            minrateuplist = iminrateuplist;
            minratedownlist = iminratedownlist;
            maxtxpowerup = imaxtxpowerup;
            maxtxpowerdown = imaxtxpowerdown;
            maxbitloadup = imaxbitloadup;
            maxbitloaddown = imaxbitloaddown;
            codinggainup = icodinggainup;
            codinggaindown = icodinggaindown;
            // Assignments follow the parameter order, not the declaration order; because each
            // target is named explicitly, this order has no effect on the layout.
            noisemarginus0 = inoisemarginus0;
            noisemarginus1 = inoisemarginus1;
            noisemarginus2 = inoisemarginus2;
            noisemarginds1 = inoisemarginds1;
            noisemarginds2 = inoisemarginds2;
            noisemarginds3 = inoisemarginds3;
            noisemarginus0def = inoisemarginus0def;
            noisemarginus1def = inoisemarginus1def;
            noisemarginus2def = inoisemarginus2def;
            noisemarginds1def = inoisemarginds1def;
            noisemarginds2def = inoisemarginds2def;
            noisemarginds3def = inoisemarginds3def;
            subchannelspacing = isubchannelspacing;
            imped = iimped;
            dpbo = idpbo;
            upbo = iupbo;
            upbous0a = iupbous0a;
            upbous1a = iupbous1a;
            upbous1b = iupbous1b;
            upbous1ref = iupbous1ref;
            upbous2a = iupbous2a;
            upbous2b = iupbous2b;
            upbous2ref = iupbous2ref;
            adsl = iadsl;
            adlu = iadlu;
            // All three table fields alias the caller's arrays. Copying a partabtmp value copies
            // these references, not the elements, so the copies still share their table contents.
            freqresplim = ifreqresplim;
            uptxpsd = iuptxpsd;
            downtxpsd = idowntxpsd;
        }
    }

    /// <summary>
    /// Carries the same scalar fields as partabtmp in the same order. Each multi-dimensional table
    /// is replaced by a run of one-dimensional arrays, one field per row, and the marshaler places
    /// those rows back to back in declaration order.
    /// </summary>
    public struct partabtmpx
    {
        public short bitrate;
        public short linerate;
        public short minfreq;
        public short maxfreq;
        public short maxtxpower;
        public short maxbitload;
        public short codinggain;
        public short noisemargin;
        public short inputnoise;
        public short el04;
        public short vfimped;
        public short vfnomtxlev;
        public short vfloss1020;
        public short vfnoise;
        public short vftdist;
        public short vfctone;
        public short vfjitter;
        public short vffreqerr;
        public short vfahitthr;
        public short vfphitthr;
        public short vfintthr;
        public short vfimpnoisethr;
        public short vfahitcnt;
        public short vfphitcnt;
        public short vfintcnt;
        public short vfimpnoisecnt;
        public short vfgroupdelref;
        /// <summary>
        /// vffreqresplim0 through vffreqresplim11 are twelve rows of 12 Int16 each, 144 elements in
        /// all, stored row after row because the rows are consecutive fields.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim3;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim4;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim5;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim6;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim7;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim8;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim9;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim10;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Int16[] vffreqresplim11;
        /// <summary>
        /// The same 13-slot Int32 lists as in partabtmp, at the same place in the field sequence.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public Int32[] minrateuplist;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public Int32[] minratedownlist;

        public short maxtxpowerup;
        public short maxtxpowerdown;
        public short maxbitloadup;
        public short maxbitloaddown;
        public short codinggainup;
        public short codinggaindown;
        /// <summary>
        /// The interleaved order of the margins (us0, ds1, us1, ...) is kept identical to
        /// partabtmp, so the two structs agree on these offsets.
        /// </summary>
        public short noisemarginus0;
        public short noisemarginds1;
        public short noisemarginus1;
        public short noisemarginds2;
        public short noisemarginus2;
        public short noisemarginds3;
        public short noisemarginus0def;
        public short noisemarginds1def;
        public short noisemarginus1def;
        public short noisemarginds2def;
        public short noisemarginus2def;
        public short noisemarginds3def;

        public short subchannelspacing;
        public short imped;
        public short dpbo;
        public short upbo;
        public short upbous0a;
        public short upbous1a;
        public short upbous1b;
        public short upbous1ref;
        public short upbous2a;
        public short upbous2b;
        public short upbous2ref;

        public short adsl;
        public short adlu;
        /// <summary>
        /// freqresplim0 through freqresplim10 are eleven rows of 16 Int16 each, 176 elements, the
        /// same count that partabtmp reserves as 2 * (8 * 11).
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim3;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim4;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim5;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim6;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim7;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim8;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim9;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] freqresplim10;
        /// <summary>
        /// uptxpsd0 through uptxpsd7 are eight rows of 16, 128 elements, matching 2 * (8 * 8) in
        /// partabtmp; downtxpsd0 to downtxpsd7 follow directly with another 128.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] uptxpsd0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] uptxpsd1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] uptxpsd2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] uptxpsd3;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] uptxpsd4;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] uptxpsd5;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] uptxpsd6;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] uptxpsd7;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] downtxpsd0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] downtxpsd1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] downtxpsd2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] downtxpsd3;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] downtxpsd4;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] downtxpsd5;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] downtxpsd6;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Int16[] downtxpsd7;

        /// <summary>
        /// Takes 41 array parameters (12 vf rows, the two rate lists, 11 response rows and 8 rows
        /// for each transmit direction) and stores each one unchanged. A row of the wrong length
        /// passes construction unchecked, because SizeConst matters only at marshaling time.
        /// </summary>
        public partabtmpx(short ibitrate, short ilinerate, short iminfreq, short imaxfreq, short imaxtxpower,
                  short imaxbitload, short icodinggain, short inoisemargin, short iinputnoise, short iel04,
                  short ivfimped, short ivfnomtxlev, short ivfloss1020, short ivfnoise, short ivftdist,
                  short ivfctone, short ivfjitter, short ivffreqerr, short ivfahitthr, short ivfphitthr,
                  short ivfintthr, short ivfimpnoisethr, short ivfahitcnt, short ivfphitcnt, short ivfintcnt,
                  short ivfimpnoisecnt, short ivfgroupdelref, Int16[] ivffreqresplim0, Int16[] ivffreqresplim1,
                  Int16[] ivffreqresplim2, Int16[] ivffreqresplim3, Int16[] ivffreqresplim4, Int16[] ivffreqresplim5,
                  Int16[] ivffreqresplim6, Int16[] ivffreqresplim7, Int16[] ivffreqresplim8, Int16[] ivffreqresplim9,
                  Int16[] ivffreqresplim10,
                  Int16[] ivffreqresplim11, Int32[] iminrateuplist,Int32[] iminratedownlist,
                  short imaxtxpowerup, short imaxtxpowerdown, short imaxbitloadup, short imaxbitloaddown,
                  short icodinggainup, short icodinggaindown, short inoisemarginus0, short inoisemarginus1, 
                  short inoisemarginus2, short inoisemarginds1, short inoisemarginds2, short inoisemarginds3,
                  short inoisemarginus0def, short inoisemarginus1def, short inoisemarginus2def,
                  short inoisemarginds1def, short inoisemarginds2def,short inoisemarginds3def,
                  short isubchannelspacing, short iimped, short idpbo, short iupbo, short iupbous0a, short iupbous1a, short iupbous1b,
                  short iupbous1ref, short iupbous2a, short iupbous2b, short iupbous2ref, short iadsl, short iadlu,
                  Int16[] ifreqresplim0, Int16[] ifreqresplim1, Int16[] ifreqresplim2, Int16[] ifreqresplim3,
                  Int16[] ifreqresplim4, Int16[] ifreqresplim5,Int16[] ifreqresplim6, Int16[] ifreqresplim7,
                  Int16[] ifreqresplim8, Int16[] ifreqresplim9, Int16[] ifreqresplim10,
                  Int16[] iuptxpsd0, Int16[] iuptxpsd1, Int16[] iuptxpsd2, Int16[] iuptxpsd3, Int16[] iuptxpsd4, Int16[] iuptxpsd5,
                  Int16[] iuptxpsd6, Int16[] iuptxpsd7, Int16[] idowntxpsd0, Int16[] idowntxpsd1, Int16[] idowntxpsd2, Int16[] idowntxpsd3,
                  Int16[] idowntxpsd4, Int16[] idowntxpsd5, Int16[] idowntxpsd6, Int16[] idowntxpsd7)
        {
            bitrate = ibitrate;
            linerate = ilinerate;
            minfreq = iminfreq;
            maxfreq = imaxfreq;
            maxtxpower = imaxtxpower;
            maxbitload = imaxbitload;
            codinggain = icodinggain;
            noisemargin = inoisemargin;
            inputnoise = iinputnoise;
            el04 = iel04;
            vfimped = ivfimped;
            vfnomtxlev = ivfnomtxlev;
            vfloss1020 = ivfloss1020;
            vfnoise = ivfnoise;
            vftdist = ivftdist;
            vfctone = ivfctone;
            vfjitter = ivfjitter;
            vffreqerr = ivffreqerr;
            vfahitthr = ivfahitthr;
            vfphitthr = ivfphitthr;
            vfintthr = ivfintthr;
            vfimpnoisethr = ivfimpnoisethr;
            vfahitcnt = ivfahitcnt;
            vfphitcnt = ivfphitcnt;
            vfintcnt = ivfintcnt;
            vfimpnoisecnt = ivfimpnoisecnt;
            vfgroupdelref = ivfgroupdelref;
            // Each row keeps the caller's array reference. Passing the same array for two rows
            // makes those rows alias, so a write to one shows up in both.
            vffreqresplim0 = ivffreqresplim0;
            vffreqresplim1 = ivffreqresplim1;
            vffreqresplim2 = ivffreqresplim2;
            vffreqresplim3 = ivffreqresplim3;
            vffreqresplim4 = ivffreqresplim4;
            vffreqresplim5 = ivffreqresplim5;
            vffreqresplim6 = ivffreqresplim6;
            vffreqresplim7 = ivffreqresplim7;
            vffreqresplim8 = ivffreqresplim8;
            vffreqresplim9 = ivffreqresplim9;
            vffreqresplim10 = ivffreqresplim10;
            vffreqresplim11 = ivffreqresplim11;
            minrateuplist = iminrateuplist;
            minratedownlist = iminratedownlist;

            maxtxpowerup = imaxtxpowerup;
            maxtxpowerdown = imaxtxpowerdown;
            maxbitloadup = imaxbitloadup;
            maxbitloaddown = imaxbitloaddown;
            codinggainup = icodinggainup;
            codinggaindown = icodinggaindown;
            // As in partabtmp, the margins are assigned in grouped parameter order, us0 to us2 and
            // then ds1 to ds3, while the fields stay interleaved.
            noisemarginus0 = inoisemarginus0;
            noisemarginus1 = inoisemarginus1;
            noisemarginus2 = inoisemarginus2;
            noisemarginds1 = inoisemarginds1;
            noisemarginds2 = inoisemarginds2;
            noisemarginds3 = inoisemarginds3;
            noisemarginus0def = inoisemarginus0def;
            noisemarginus1def = inoisemarginus1def;
            noisemarginus2def = inoisemarginus2def;
            noisemarginds1def = inoisemarginds1def;
            noisemarginds2def = inoisemarginds2def;
            noisemarginds3def = inoisemarginds3def;

            subchannelspacing = isubchannelspacing;
            imped = iimped;
            dpbo = idpbo;
            upbo = iupbo;
            upbous0a = iupbous0a;
            upbous1a = iupbous1a;
            upbous1b = iupbous1b;
            upbous1ref = iupbous1ref;
            upbous2a = iupbous2a;
            upbous2b = iupbous2b;
            upbous2ref = iupbous2ref;
            adsl = iadsl;
            adlu = iadlu;
            // The response rows, then the up rows, then the down rows are assigned here; as with
            // the earlier rows, only references are stored.
            freqresplim0 = ifreqresplim0;
            freqresplim1 = ifreqresplim1;
            freqresplim2 = ifreqresplim2;
            freqresplim3 = ifreqresplim3;
            freqresplim4 = ifreqresplim4;
            freqresplim5 = ifreqresplim5;
            freqresplim6 = ifreqresplim6;
            freqresplim7 = ifreqresplim7;
            freqresplim8 = ifreqresplim8;
            freqresplim9 = ifreqresplim9;
            freqresplim10 = ifreqresplim10;
            uptxpsd0 = iuptxpsd0;
            uptxpsd1 = iuptxpsd1;
            uptxpsd2 = iuptxpsd2;
            uptxpsd3 = iuptxpsd3;
            uptxpsd4 = iuptxpsd4;
            uptxpsd5 = iuptxpsd5;
            uptxpsd6 = iuptxpsd6;
            uptxpsd7 = iuptxpsd7;
            downtxpsd0 = idowntxpsd0;
            downtxpsd1 = idowntxpsd1;
            downtxpsd2 = idowntxpsd2;
            downtxpsd3 = idowntxpsd3;
            downtxpsd4 = idowntxpsd4;
            downtxpsd5 = idowntxpsd5;
            downtxpsd6 = idowntxpsd6;
            downtxpsd7 = idowntxpsd7;
        }
    }

    /// <summary>
    /// Internal, so only code in this assembly can use the type. Default sequential layout applies
    /// again: strings first, then flags, then integers, ending with the embedded parameter table.
    /// </summary>
    internal struct automaticsetupstruct
    {
        /// <summary>
        /// ByValTStr with SizeConst 6 reserves a six-character inline buffer that includes the
        /// terminating null, so at most five characters survive marshaling. For example, "ABCDEFG"
        /// comes out as "ABCDE". Under the default Ansi character set each character takes one
        /// byte.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string MeasShortName;
        /// <summary>
        /// 20-character buffer including the terminator, so up to 19 characters of the date string
        /// are kept.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string date;
        /// <summary>
        /// 21-character buffer, so up to 20 characters of operatorname survive marshaling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string operatorname;

        /// <summary>
        /// By default a bool marshals as a four-byte Win32 BOOL, not one byte, so each flag from
        /// here to dialneedb takes four bytes in the unmanaged block, 112 bytes for the 28 flags.
        /// </summary>
        public bool fddecb;

        public bool klob;
        public bool upbob;
        public bool dpbob;
        public bool musb;
        public bool us0eb;
        public bool ds1eb;
        public bool us1eb;
        public bool ds2eb;
        public bool us2eb;
        public bool ds3eb;
        public bool us3eb;
        public bool dmmb;
        public bool snb;
        public bool lossb;
        public bool loss1refb;
        public bool noiseb;
        public bool retlossb;
        public bool impedb;
        public bool balanceb;
        public bool nextb;
        public bool fextb;
        public bool masterb;
        public bool totaldistorsionb;
        public bool groupdelayb;
        public bool jitterfreqb;
        public bool eventcounterb;
        public bool dialneedb;

        /// <summary>
        /// Integer settings follow the flags; each int is four bytes and keeps its declared
        /// position.
        /// </summary>
        public int Adlu;
        public int AutoMeasType;

        public int RateDownVal;
        public int RateDownNum;
        public int RateUpVal;
        public int RateUpNum;
        public int adluVal;
        public int adluNum;
        public int GaugeX100;
        public int fddecpair;
        public int klovar;
        public int eselvar;
        public int musvar;
        public int vectvar;
        public int vmmode;
        public int vsetbuttonnum;

        public int cmdfreq;
        public int cmdstep;
        public int cmdnum;
        /// <summary>
        /// Buffer of 20 characters including the terminator, so Systemname keeps at most 19
        /// characters when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string Systemname;
        public int SystemnameNr;
        public int eselimp;
        public int voicequal;
        public int recdelay;
        /// <summary>
        /// Buffer of 40 characters including the terminator, so phnumber keeps at most 39
        /// characters when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string phnumber;
        public int sysindmode;
        public int sysindimp;
        public int sysindfreq;
        /// <summary>
        /// Two shorts between four-byte ints: with default packing, MarginUp and MarginDown
        /// together fill one four-byte slot, so gfastTDiv stays four-byte aligned without padding.
        /// </summary>
        public short MarginUp;
        public short MarginDown;
        public int gfastTDiv;
        public motorestruct motoresetup;
        public int noisemargintype;
        /// <summary>
        /// partabtmpx is a struct, so t0 is stored inline, and its marshaled form (every scalar and
        /// every fixed-length row) occupies the tail of this block.
        /// </summary>
        public partabtmpx t0;

        /// <summary>
        /// Copies arguments straight into fields, without trimming strings or checking numbers. A
        /// string longer than its ByValTStr buffer is kept whole in the managed field and is
        /// shortened only when the struct is marshaled.
        /// </summary>
        public automaticsetupstruct(string iMeasShortName, string idate, string ioperatorname,bool ifddecb,
                                      bool iklob, bool iupbob, bool idpbob, bool imusb, bool ius0eb,
                                      bool ids1eb, bool ius1eb, bool ids2eb, bool ius2eb, bool ids3eb, bool ius3eb,
                                      bool idmmb, bool isnb, bool ilossb, bool iloss1refb, bool inoiseb,
                                      bool iretlossb, bool iimpedb, bool ibalanceb, bool inextb, bool ifextb,
                                      bool imasterb, bool itotaldistorsionb, bool igroupdelayb, bool ijitterfreqb, 
                                      bool ieventcounterb, bool idialneedb,
                                      int iAdlu, int iAutoMeasType, int iRateDownVal, int iRateDownNum,
                                      int iRateUpVal, int iRateUpNum, int iadluVal, int iadluNum, int iGaugeX100,
                                      int ifddecpair, int iklovar, int ieselvar,int imusvar,int ivectvar,int ivmmode,
                                      int ivsetbuttonnum, int icmdfreq, int icmdstep, int icmdnum, string iSystemname,
                                      int iSystemnameNr, int ieselimp, int ivoicequal, int irecdelay, string iphnumber,
                                      int isysindmode, int isysindimp, int isysindfreq, short iMarginUp, short iMarginDown, int igfastTDiv,
                                      motorestruct imotoresetup, int inoisemargintype, partabtmpx it0)
        {
            // The three strings are stored as given; their length limits come from the SizeConst
            // values on the fields, not from anything here.
            MeasShortName = iMeasShortName;
            date = idate;
            operatorname = ioperatorname;

            fddecb = ifddecb;
            klob = iklob;
            upbob = iupbob;
            dpbob = idpbob;
            musb = imusb;
            us0eb = ius0eb;
            ds1eb = ids1eb;
            us1eb = ius1eb;
            ds2eb = ids2eb;
            us2eb = ius2eb;
            ds3eb = ids3eb;
            us3eb = ius3eb;
            dmmb = idmmb;
            snb = isnb;
            lossb = ilossb;
            loss1refb = iloss1refb;
            noiseb = inoiseb;
            retlossb = iretlossb;
            impedb = iimpedb;
            balanceb = ibalanceb;
            nextb = inextb;
            fextb = ifextb;
            masterb = imasterb;
            totaldistorsionb = itotaldistorsionb;
            groupdelayb = igroupdelayb;
            jitterfreqb = ijitterfreqb;
            eventcounterb = ieventcounterb;
            dialneedb = idialneedb;

            // Adlu and adluVal differ only in case and are separate fields with separate
            // parameters, so callers must pass each to the matching position.
            Adlu = iAdlu;
            AutoMeasType = iAutoMeasType;

            RateDownVal = iRateDownVal;
            RateDownNum = iRateDownNum;
            RateUpVal = iRateUpVal;
            RateUpNum = iRateUpNum;
            adluVal = iadluVal;
            adluNum = iadluNum;
            GaugeX100 = iGaugeX100;
            fddecpair = ifddecpair;
            klovar = iklovar;
            eselvar = ieselvar;
            musvar = imusvar;

            vectvar = ivectvar;
            vmmode = ivmmode;
            vsetbuttonnum = ivsetbuttonnum;

            cmdfreq = icmdfreq;
            cmdstep = icmdstep;
            cmdnum = icmdnum;

            Systemname = iSystemname;
            SystemnameNr = iSystemnameNr;
            eselimp = ieselimp;
            voicequal = ivoicequal;
            recdelay = irecdelay;
            phnumber = iphnumber;
            sysindmode = isysindmode;
            sysindimp = isysindimp;
            sysindfreq = isysindfreq;
            MarginUp = iMarginUp;
            MarginDown = iMarginDown;
            gfastTDiv = igfastTDiv;
            motoresetup = imotoresetup;
            noisemargintype = inoisemargintype;
            // Assigning it0 copies the partabtmpx value. Later changes to the caller's scalar
            // fields do not reach t0, but element writes into its row arrays do, because the row
            // arrays are shared.
            t0 = it0;
        }
    }
}
