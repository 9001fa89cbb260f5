/*
 * Lists measurement results, setups or bitmap images as pages of ten rows, reading each file's
 * header to show its mode and time. setEntry fills Entry from Files through getMeasMode_DateTime,
 * setDirButtons then shows the page FilesPage, and MenuInit sets the column headings and goes back
 * to page 1. Files whose second header block is missing or whose version check fails are marked in
 * Entry. notvalidentry then either writes a converted copy under a temporary name or offers to
 * delete the file. deleterandomfile and deleteallrandomfiles remove those temporary copies again;
 * the read and delete paths depend on the shared @var.LoadFromUSB flag and the static
 * FileIODevice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using System.Runtime.InteropServices;
using System.Globalization;

namespace DorroDor
{
    /// <summary>
    /// Column layout: each row's button sits at x 23 and its mode and date labels at x 381 and 585,
    /// which matches the three heading labels above them.
    /// </summary>
    class DirForm : MeasForm
    {
        /// <summary>
        /// Headings for the name, mode and time columns; MenuInit sets their text.
        /// </summary>
        public System.Windows.Forms.Label[] menulabel = new System.Windows.Forms.Label[3];
        /// <summary>
        /// One button per visible row; clicks go to dirButton_Click, which does nothing unless a
        /// subclass overrides it.
        /// </summary>
        protected System.Windows.Forms.Button[] dirButton = new System.Windows.Forms.Button[10];
        public System.Windows.Forms.Label[] measmodelabel = new System.Windows.Forms.Label[10];
        public System.Windows.Forms.Label[] datetimelabel = new System.Windows.Forms.Label[10];
        /// <summary>
        /// Page number starting at 1; setDirButtons shows Entry slots (FilesPage-1)*10 onward.
        /// </summary>
        public int FilesPage = 1;

        public const int FILEIOPENDRIVE    = 0;
        public const int FILEIODEVICE      = 1;
        /// <summary>
        /// Static, so every list form shares it; the default case of getMeasMode_DateTime reads it
        /// to choose between USB and flash for setups.
        /// </summary>
        public static int FileIODevice     = FILEIODEVICE;

        /// <summary>
        /// Must be assigned before setEntry or setDirButtons run, because both size their loops by
        /// Files.Length.
        /// </summary>
        public FileInfo[] Files;
        private int     aktfiletype;

        /// <summary>
        /// Valid is 0 for a usable entry, 1 when the second header block could not be read, and 2
        /// when checkversion rejected the file. RandomFileName is set only for 1 and 2.
        /// </summary>
        public struct ONE_ENTRY
        {
            public string Name;
            public string ShortMeasMode;
            public string LongMeasMode;
            public string DateTime;
            public bool   Select;
            public int    Valid;
            public string RandomFileName;
            public string SwVer;
        }
        public ONE_ENTRY[] Entry;

        /// <summary>
        /// Fixed-layout ANSI struct, so operatorname is marshalled as a 21-character inline buffer.
        /// notvalidentry reads it from the same offset where a MeasStp2Struct would start.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi), Serializable]
        public struct Old1MeasStp2Struct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string   operatorname;
        }

        public DirForm() : base()
        {
            base.Name = "DirForm";
            // Soft keys fb1 to fb6 stay off in this list; only the start/stop button, relabelled
            // as enter, is active.
            fb1.Enabled = false; fb2.Enabled = false; fb3.Enabled = false; fb4.Enabled = false; fb5.Enabled = false; fb6.Enabled = false;
            startstopButton.BackColor = Const.FBUTTONCOLOR;
            startstopButton.Text = txt.GetText(txt.ENTERSTR);

            menulabel[0] = CreateLabel1("menulabel0", 14, " ", 1, 131,  75);
            menulabel[1] = CreateLabel1("menulabel1", 14, " ", 1, 381,  75);
            menulabel[2] = CreateLabel1("menulabel2", 14, " ", 1, 585,  75);

            // Row i is at y 101 + 33*i for the button and 4 px lower for its labels, so row 9 is
            // at 398 and 402.
            for (int i = 0; i < 10; i++)
            {
                measmodelabel[i] = CreateLabel1("measmodelabel" + i.ToString(), 14, " ", 1, 381, 105 + i* 33);
                datetimelabel[i] = CreateLabel1("datetimelabel" + i.ToString(), 14, " ", 1, 585, 105 + i * 33);
                dirButton[i]     = CreateTxtButton1("dirbutton" + i.ToString(), " ", 23, (101 + i * 33), 226, 30, new System.EventHandler(this.dirButton_Click));
            }
            // DisableInfo is called once all controls exist.
            DisableInfo();
        }

        protected virtual void dirButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns false only when both hold: the saved version string sorts below the literal
        /// under String.Compare, and the mode matches short name 111. Any other mode passes
        /// whatever its version. Because the comparison is culture-aware and not ordinal, the order
        /// is that of the current culture.
        /// </summary>
        public bool checkversion(string savedvernum, string shortmeasmode)
        {
            if ((String.Compare(savedvernum, "v2205111600") < 0) && (0 == String.Compare(shortmeasmode, FFiles.GetShortName(111))))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public void MenuInit(int flag)
        {
            switch (flag)
            {
                // Flags 5 and 0 both list results, from USB and from the device, so they share
                // headings; flags not listed leave the headings as they were.
                case 5:
                case 0:
                    menulabel[0].Text   = txt.GetText(txt.RESULTNAMESTR);
                    menulabel[1].Text   = txt.GetText(txt.MEASURINGMODESTR);
                    menulabel[2].Text   = txt.GetText(txt.TIMESTR);
                    break;

                case 1:
                    menulabel[0].Text = txt.GetText(txt.SETUPNAMESTR);
                    menulabel[1].Text = txt.GetText(txt.MEASURINGMODESTR);
                    menulabel[2].Text = txt.GetText(txt.TIMESTR);
                    break;

                case 3:
                    menulabel[0].Text = txt.GetText(txt.IMAGENAMESTR);
                    menulabel[1].Text = txt.GetText(txt.MODESTR);
                    menulabel[2].Text = txt.GetText(txt.TIMESTR);
                    break;
            }

            for (int i = 0; i < 3; i++)
            {
                SetLabelSize(menulabel[i]);
            }

            // Rows are cleared here and page 1 is selected, so setDirButtons must run afterwards
            // to fill the list again.
            for (int i = 0; i < 10; i++)
            {
                measmodelabel[i].Text = "";
                datetimelabel[i].Text = "";
            }
            FilesPage = 1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws two thin rules at y 101, the top edge of the first row, under the mode and
            // time headings.
            e.Graphics.DrawRectangle(new Pen(Const.MENULABELCOLOR), 262, 101, 237, 1);
            e.Graphics.DrawRectangle(new Pen(Const.MENULABELCOLOR), 519, 101, 132, 1);
            base.OnPaint(e);
        }

        /// <summary>
        /// Shows page FilesPage, ten entries per page. The page start is (FilesPage-1)*10 counted
        /// in Entry slots; setEntry leaves the slots with a null Name at the end.
        /// </summary>
        public void setDirButtons(bool flag)                                    // true: visible direction buttons || false: invisible direction buttons
        {
            // Start slot for the page, e.g. page 3 starts at slot 20. With flag false, i stays 0
            // and the clearing loop below hides all ten rows.
            int     respos  = (FilesPage -1) * 10;
            int     i       = 0;

            if (flag)
            {
                for (i = 0; i < 10; i++)
                {
                    // Stops once the slots run out, and the remaining rows are hidden by the next
                    // loop.
                    if (respos < Files.Length)
                    {
                        if (Entry[respos].Name != null)
                        {
                            dirButton[i].Text = resizeText(Entry[respos].Name, dirButton[i].Font, dirButton[i].Width);
                            dirButton[i].Visible = true;
                            dirButton[i].Enabled = true;

                            if (!Entry[respos].Select)
                            {
                                dirButton[i].BackColor = Const.FBUTTONCOLOR;
                            }
                            else
                            {
                                // Selected entries show light green, the others use the normal
                                // button colour.
                                dirButton[i].BackColor = Const.LGREENBUTTONCOLOR;
                            }

                            measmodelabel[i].Text = resizeText(Entry[respos].LongMeasMode, measmodelabel[i].Font, 250);
                            datetimelabel[i].Text = Entry[respos].DateTime;
                        }
                        else
                        {
                            // A slot with no name uses no row, so i is moved back and the same row
                            // is tried with the next slot.
                            i--;
                        }
                        respos++;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Continues from where filling stopped, so only unused rows are hidden and cleared.
            for (; i < 10; i++)
            {
                dirButton[i].Visible    = false;
                measmodelabel[i].Text   = "";
                datetimelabel[i].Text   = "";
            }

            for (i = 0; i < 10; i++)
            {
                SetLabelSize(measmodelabel[i]);
                SetLabelSize(datetimelabel[i]);
            }
        }

        /// <summary>
        /// Fills Entry with the files that pass the check in getMeasMode_DateTime, packed at the
        /// front in Files order, so that list rows and pages count listed entries only. The slots
        /// left at the end have Name set to null, and the list display skips them.
        /// </summary>
        public void setEntry(int filetype)
        {
            // Entry is rebuilt with one slot per file, so earlier selections and markings are
            // lost.
            aktfiletype = filetype;
            Entry = new ONE_ENTRY[Files.Length];
            int ptr = 0;
            for (int i = 0; i < Files.Length; i++)
            {
                if (getMeasMode_DateTime(filetype, i))
                {
                    if (ptr != i)
                    {
                        // Moves the entry just built at slot i down to the packed slot and nulls
                        // slot i's name. Slot i's other fields stay, so its RandomFileName can
                        // also appear at slot ptr.
                        Entry[ptr] = Entry[i];
                        Entry[i].Name = null;
                    }
                    Entry[ptr].Select = false;
                    ptr++;
                }
            }
        }

        /// <summary>
        /// After the base fill, flag 2 keeps only mode 158, flag 3 only 156 and flag 4 only 111.
        /// Flag 1 keeps mode 158 entries whose result file has TDRMeasMode 0; any other flag leaves
        /// the list as filled.
        /// </summary>
        public void setEntry(int filetype, int flag)
        {
            int                         i, j;
            @var.tdrsetupstruct struc;
            int                         resPtr      = 0;
            int                         size;
            string                      filename;

            setEntry(filetype);
            switch (flag)
            {
                case 1:
                    // This pass uses break, not return, so flag 1 goes on to the result-file check
                    // below.
                    for (i = 0; i < Files.Length; i++)
                    {
                        if (Entry[i].Name == null)
                        {
                            break;
                        }

                        if (Entry[i].ShortMeasMode != FFiles.GetShortName(158))
                        {
                            // Removal shifts every later slot down by one and nulls the last name.
                            // i-- then rechecks the slot that moved in: with A, B, C and B
                            // removed, C moves to slot 1 and is checked next.
                            for (j = i; j < Files.Length - 1; j++)
                            {
                                Entry[j]            = Entry[j + 1];
                                Entry[j + 1].Name   = null;
                            }
                            Entry[Files.Length - 1].Name = null;

                            i--;
                        }
                    }

                    for (i = 0; i < Files.Length; i++)
                    {
                        if (Entry[i].Name == null)
                        {
                            return;
                        }

                        filename    = Entry[i].Name + ".res";
                        // LoadCommon's return value is used as the offset where the tdrsetupstruct
                        // follows in the result file.
                        size        = LoadCommon("\\Result", filename, @var.LoadFromUSB);
                        if (size != 0)
                        {
                            resPtr  = size;
                            size    = FileIO.ReadStructFromFile<@var.tdrsetupstruct>(out struc, "\\Result", filename, resPtr, @var.LoadFromUSB);
                            // An entry is kept only if both reads succeed and TDRMeasMode is 0; a
                            // failed read removes it just like a non-zero mode.
                            if ((size != 0) && (struc.TDRMeasMode == 0))
                            {
                                continue;
                            }
                        }

                        // The last slot has nothing after it to shift in, so its name is nulled
                        // and the loop ends without stepping back.
                        if (i == Files.Length - 1)
                        {
                            Entry[i].Name = null;
                        }
                        else
                        {
                            for (j = i; j < Files.Length - 1; j++)
                            {
                                Entry[j]            = Entry[j + 1];
                                Entry[j + 1].Name   = null;
                            }

                            i--;
                        }
                    }
                    break;

                case 2:
                    for (i = 0; i < Files.Length; i++)
                    {
                        if (Entry[i].Name == null)
                        {
                            return;
                        }

                        if (Entry[i].ShortMeasMode != FFiles.GetShortName(158))
                        {
                            for (j = i; j < Files.Length - 1; j++)
                            {
                                Entry[j]            = Entry[j + 1];
                                Entry[j + 1].Name   = null;
                            }
                            Entry[Files.Length - 1].Name = null;

                            i--;
                        }
                    }
                    break;

                case 3:
                    for (i = 0; i < Files.Length; i++)
                    {
                        if (Entry[i].Name == null)
                        {
                            return;
                        }

                        if (Entry[i].ShortMeasMode != FFiles.GetShortName(156))
                        {
                            for (j = i; j < Files.Length - 1; j ++)
                            {
                                Entry[j]            = Entry[j + 1];
                                Entry[j + 1].Name   = null;
                            }
                            Entry[Files.Length - 1].Name = null;

                            i--;
                        }
                    }
                    break;

                case 4:
                    for (i = 0; i < Files.Length; i++)
                    {
                        if (Entry[i].Name == null)
                        {
                            return;
                        }

                        if (Entry[i].ShortMeasMode != FFiles.GetShortName(111))
                        {
                            for (j = i; j < Files.Length - 1; j++)
                            {
                                Entry[j]            = Entry[j + 1];
                                Entry[j + 1].Name   = null;
                            }
                            Entry[Files.Length - 1].Name = null;

                            i--;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills Entry[index] from Files[index] and returns true if the file is listed. For setups
        /// and results it reads the first header block for mode and date, then tries the second
        /// block to set Valid. A file that cannot be read makes it offer deletion, clears the slot
        /// and return false.
        /// </summary>
        public bool getMeasMode_DateTime(int filetype, int index)
        {
            int                 resPtr;
            int                 size;
            string      longname;
            string      dir, extension;
            MeasStp1Struct      meas1   = new MeasStp1Struct();
            MeasStp2Struct      meas2   = new MeasStp2Struct();

            if (filetype == 3)      // bitmap
            {
                Entry[index].Name               = Path.GetFileNameWithoutExtension(Files[index].Name);
                // Bitmaps take their mode from the file name: the last 12 characters are cut off,
                // so names must be at least 12 long.
                Entry[index].ShortMeasMode      = Entry[index].Name.Substring(0, Entry[index].Name.Length - 12);
                Entry[index].LongMeasMode       = FFiles.GetLongName(Entry[index].ShortMeasMode);
                Entry[index].DateTime           = Files[index].CreationTime.ToString("MM/dd/yy-HH:mm");
                Entry[index].Valid              = 0;
                Entry[index].RandomFileName     = "";
                Entry[index].SwVer              = "";

                return true;
            }
            else                    // measurement setups & results
            {
                switch (filetype)
                {
                    case 0:
                        dir         = "\\Result";
                        extension   = ".res";
                        // Sets the shared @var.LoadFromUSB flag, which later reads and deletes in
                        // this class and in notvalidentry also use.
                        @var.LoadFromUSB = false;
                        break;

                    case 5:
                        dir = "\\Result";
                        extension = ".res";
                        @var.LoadFromUSB = true;
                        break;

                    default:
                        // Setups are read from the device the list is of: 0 is the USB stick
                        // (a transfer from it), 1 the flash disk.
                        if (FileIODevice == 0)
                        {
                            @var.LoadFromUSB = true;
                        }
                        else
                        {
                            @var.LoadFromUSB = false;
                        }

                        dir         = "\\Setup";
                        extension   = ".stp";
                        break;
                }

                // The first header block starts at offset 0; resPtr then moves past it to where
                // the second block starts.
                resPtr = 0;
                Entry[index].Name    = Path.GetFileNameWithoutExtension(Files[index].Name);
                size    = FileIO.ReadStructFromFile<MeasStp1Struct>(out meas1, dir, Path.GetFileNameWithoutExtension(Files[index].Name) + extension, resPtr, @var.LoadFromUSB);
                if (size != 0)
                {
                    resPtr              += size;
                    Entry[index].ShortMeasMode = meas1.MeasId;
                    longname            = FFiles.GetLongName(Entry[index].ShortMeasMode);
                    // An unknown mode id yields no long name and the file is treated as not valid.
                    if (longname != null)
                    {
                        // Long names over 27 characters are cut to 24 plus "...", so a
                        // 30-character name becomes 27 characters.
                        if (longname.Length > 27)
                        {
                            longname    = longname.Substring(0, 24) + "...";
                        }

                        Entry[index].LongMeasMode = longname;

                        bool dateok = true;
                        try
                        {
                            // Reformats the stored date to a two-digit year without seconds. Text
                            // that does not match the exact pattern throws, and the file then
                            // counts as not valid.
                            Entry[index].DateTime = DateTime.ParseExact(meas1.date, "MM/dd/yyyy-HH:mm:ss", CultureInfo.InvariantCulture).ToString("MM/dd/yy-HH:mm");
                        }
                        catch
                        {
                            dateok = false;
                        }

                        if (dateok)
                        {
                            size    = FileIO.ReadStructFromFile<MeasStp2Struct>(out meas2, dir, Entry[index].Name + extension, resPtr, @var.LoadFromUSB);
                            // MeasStp2Struct could not be read, so the entry is marked for
                            // conversion. The tick count plus the index gives a temporary name for
                            // the converted copy, and that copy must not clash with an existing file
                            // or another entry's copy made within the same clock tick.
                            if (size == 0)
                            {
                                Entry[index].Valid          = 1;
                                Entry[index].RandomFileName = string.Format("{0}", DateTime.Now.Ticks + index);
                            }
                            else
                            {
                                // A second block that reads but fails checkversion gets Valid 2
                                // with a temporary name and keeps its version for the message in
                                // notvalidentry.
                                if (checkversion(meas2.swver, Entry[index].ShortMeasMode))
                                {
                                    Entry[index].Valid = 0;
                                    Entry[index].RandomFileName = "";
                                    Entry[index].SwVer = "";
                                }
                                else
                                {
                                    Entry[index].Valid = 2;
                                    Entry[index].RandomFileName = string.Format("{0}", DateTime.Now.Ticks + index);
                                    Entry[index].SwVer = meas2.swver;
                                }
                            }
                            return true;
                        }
                    }
                }

                // Reached when the header, mode or date cannot be used. Answering yes deletes the
                // file, from the USB path or the application path as the shared flag says.
                MesBox box = new MesBox(txt.GetText(txt.ERRORSTR), txt.GetText(txt.NOTVALIDFILESTR) + "\r" + "(" + Entry[index].Name + ")" + "\r" + txt.GetText(txt.DELETEITSTR), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
                DialogResult res = box.ShowDialog();
                box = null;
                if (res == DialogResult.OK)
                {
                    if (@var.LoadFromUSB)
                    {
                        File.Delete("\\USB HD" + @var.ProgDir + dir + "\\" + Entry[index].Name + extension);
                    }
                    else
                    {
                        File.Delete(@var.AppPath + dir + "\\" + Entry[index].Name + extension);
                    }
                }

                // The slot is cleared either way, so setEntry and setDirButtons skip it.
                Entry[index].Name               = null;
                Entry[index].ShortMeasMode      = null;
                Entry[index].LongMeasMode       = null;
                Entry[index].DateTime           = null;
                Entry[index].SwVer              = null;
                return false;
            }
        }

        /// <summary>
        /// Returns true when the entry can be used as listed or after conversion, and false after
        /// showing the error dialog. Entries with an empty RandomFileName return true at once.
        /// </summary>
        public bool notvalidentry(int index, int filetype)
        {
            MesBox              box     = null;
            DialogResult        res;
            string              sv      = "";
            int                 resPtr;
            int                 size;
            string              dir     = "";
            string              extension = "";
            MeasStp1Struct      meas1   = new MeasStp1Struct();
            MeasStp2Struct      meas2   = new MeasStp2Struct();
            Old1MeasStp2Struct  meas21  = new Old1MeasStp2Struct();

            if (Entry[index].RandomFileName == "")
            {
                return true;
            }

            // Only filetypes 0, 5 and 1 set a directory and the USB flag; any other value leaves
            // dir and extension empty.
            switch (filetype)
            {
                case 0:
                    dir         = "\\Result";
                    extension   = ".res";
                    @var.LoadFromUSB = false;
                    break;

                case 5:
                    dir         = "\\Result";
                    extension   = ".res";
                    @var.LoadFromUSB = true;
                    break;

                case 1:
                    dir         = "\\Setup";
                    extension = ".stp";
                    @var.LoadFromUSB = false;
                    break;
            }

            switch (Entry[index].Valid)
            {
                case 1:
                    resPtr  = 0;
                    // Valid 1 rereads the first block, then reads the old operator-name block at
                    // the offset just after it.
                    size    = FileIO.ReadStructFromFile<MeasStp1Struct>(out meas1, dir, Entry[index].Name + extension, resPtr, @var.LoadFromUSB);
                    if (size != 0)
                    {
                        resPtr  += size;
                        size    = FileIO.ReadStructFromFile<Old1MeasStp2Struct>(out meas21, dir, Entry[index].Name + extension, resPtr, @var.LoadFromUSB);
                        // A file with no second block at all is accepted only if its mode is 157;
                        // its temporary name is cleared so no copy is made.
                        if (size == 0)
                        {
                            if (meas1.MeasId == FFiles.GetShortName(157))
                            {
                                Entry[index].RandomFileName     = "";
                                return true;
                            }
                        }
                        else
                        {
                            resPtr                      += size;
                            // Builds a new second block from the old operator name and the entry's
                            // name, with the remaining fields empty or zero.
                            meas2.operatorname           = meas21.operatorname;
                            meas2.resfilename            = Entry[index].Name;
                            meas2.name                   = "";
                            meas2.sernum                 = "";
                            meas2.subver                 = "";
                            meas2.swver                  = "";
                            meas2.slavetype              = 0;
                            @var.SaveToUSB               = @var.LoadFromUSB;

                            // OffDisable is set to 1 while the three writes run and set back to 0
                            // on both the success and failure paths.
                            BVar.OffDisable = 1;
                            // Writes both header blocks to the temporary file, then appends the
                            // rest of the original from resPtr. && stops at the first failing
                            // step.
                            if (
                                (FileIO.WriteStructToFile<MeasStp1Struct>(meas1, dir, Entry[index].RandomFileName + extension, 0, @var.SaveToUSB) != 0)
                                &&
                                (FileIO.WriteStructToFile<MeasStp2Struct>(meas2, dir, Entry[index].RandomFileName + extension, 1, @var.SaveToUSB) != 0)
                                &&
                                (appendbinfile(dir, index, extension, resPtr, @var.LoadFromUSB))
                               )
                            {
                                BVar.OffDisable = 0;
                                return true;
                            }
                        }
                    }

                    BVar.OffDisable = 0;

                    box = new MesBox(txt.GetText(txt.ERRORSTR), txt.GetText(txt.NOTVALIDFILESTR) + "\r" + "(" + Entry[index].Name + ")" + "\r" + txt.GetText(txt.DELETEITSTR), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
                    res = box.ShowDialog();
                    box = null;
                    if (res == DialogResult.OK)
                    {
                        // Deletion here goes by filetype 5, not by the shared flag, to choose the
                        // USB path.
                        if (filetype == 5)
                        {
                            File.Delete("\\USB HD" + @var.ProgDir + dir + "\\" + Entry[index].Name + extension);
                        }
                        else
                        {
                            File.Delete(@var.AppPath + dir + "\\" + Entry[index].Name + extension);
                        }
                    }
                    break;

                case 2:
                    // The message shows the version stored in the file, saved by
                    // getMeasMode_DateTime.
                    sv = txt.GetText(txt.NOTVALIDFILEFORTHISSTR) + "\r" + "(" + txt.GetText(txt.VERNUMBERINFILESTR) + " " + Entry[index].SwVer + ")" + "\r" + txt.GetText(txt.DELETEITSTR);
                    box = new MesBox(txt.GetText(txt.ERRORSTR), sv, Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
                    res = box.ShowDialog();
                    box = null;
                    if (res == DialogResult.OK)
                    {
                        if (filetype == 5)
                        {
                            File.Delete("\\USB HD" + @var.ProgDir + dir + "\\" + Entry[index].Name + extension);
                        }
                        else
                        {
                            File.Delete(@var.AppPath + dir + "\\" + Entry[index].Name + extension);
                        }
                    }
                    break;
            }
            // Both invalid branches end here with false, whether or not the file was deleted.
            return false;
        }

        /// <summary>
        /// Copies everything in the source file from filepos to its end onto the end of the
        /// temporary file, the part after the rewritten headers. Both paths are built the same way,
        /// from the USB root or the application path.
        /// </summary>
        private bool appendbinfile(string directory, int index, string extension, int filepos, bool USBflag)
        {
            string filenameFrom, filenameTo;

            if (USBflag)
            {
                filenameFrom    = "\\USB HD" + @var.ProgDir + directory + "\\" + Entry[index].Name + extension;
                filenameTo      = "\\USB HD" + @var.ProgDir + directory + "\\" + Entry[index].RandomFileName + extension;
            }
            else
            {
                filenameFrom    = @var.AppPath + directory + "\\" + Entry[index].Name + extension;
                filenameTo      = @var.AppPath + directory + "\\" + Entry[index].RandomFileName + extension;
                
            }

            long        size    = new System.IO.FileInfo(filenameFrom).Length;
            byte[]      buffer  = new byte[size];
            int         ret;

            System.IO.BinaryReader r    = new System.IO.BinaryReader(System.IO.File.Open(filenameFrom, System.IO.FileMode.Open, System.IO.FileAccess.Read));
            r.BaseStream.Position = filepos;
            ret = r.Read(buffer, 0, (int)(size - filepos));
            r.Close();

            // A read of 0 bytes, for example when filepos already equals the file length, counts
            // as failure and nothing is appended.
            if (ret == 0)
            {
                return false;
            }

            // Append mode adds to the headers that WriteStructToFile just wrote to this file.
            System.IO.BinaryWriter  w = new System.IO.BinaryWriter(System.IO.File.Open(filenameTo, System.IO.FileMode.Append));
            w.Write(buffer, 0, (int)(size - filepos));
            w.Close();

            return true;
        }

        /// <summary>
        /// Removes the temporary converted copy of one entry, if any. Setups are looked for only
        /// under the application path.
        /// </summary>
        public void deleterandomfile(int index, int filetype)
        {
            string filename = "";

            if (Entry[index].RandomFileName == "")
            {
                return;
            }

            switch (filetype)
            {
                case 0:
                    filename = @var.AppPath + "\\Result\\" + Entry[index].RandomFileName + ".res";
                    break;

                case 5:
                    filename = "\\USB HD" + @var.ProgDir +"\\Result\\" + Entry[index].RandomFileName + ".res";
                    break;

                case 1:
                    filename = @var.AppPath + "\\Setup\\" + Entry[index].RandomFileName + ".stp";
                    break;
            }

            // The existence check covers slots whose copy was never written, or was already
            // deleted through another slot holding the same name after setEntry's packing copy.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }

        /// <summary>
        /// Runs over every slot, including those with no name; Entry being null means setEntry has
        /// not run yet.
        /// </summary>
        public void deleteallrandomfiles(int filetype)
        {
            if (Entry != null)
            {
                for (int i = 0; i < Entry.Length; i++)
                    deleterandomfile(i, filetype);
            }
        }
    }
}
