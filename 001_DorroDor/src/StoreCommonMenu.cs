/*
 * Lists stored result, setup or screen-image files from one folder, one page of dirButton slots at
 * a time. From that list the user can open one entry, delete one, or empty the folder.
 * StoreCommonMenuInit picks the folder and extension from StoreMenu.filetype, then getDirectory
 * fills Files newest first and setEntry fills Entry from it. The button helpers read Files and
 * Entry together and index Entry by file position. Selection is single, because dirButton_Click
 * clears every other entry, and startstop_Click hands the chosen name to StoreMenu's static
 * fields. The constructor and then StoreCommonMenuInit must run before ShowDialog.
 */
using System;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Data;

namespace DorroDor
{
    /// <summary>
    /// Paged list of stored files for the current StoreMenu.filetype. Entry holds the listed
    /// files, packed at the front.
    /// </summary>
    class StoreCommonMenu : DirForm
    {
        /// <summary>
        /// Static, so the folder chosen by the latest StoreCommonMenuInit is shared by every
        /// instance, while extension below belongs to each instance.
        /// </summary>
        private static string soudirectory = "";
        private string extension = "";
        /// <summary>
        /// Static copy of the constructor argument, so a newer instance overwrites it. It is passed
        /// to setEntry and checked in startstop_Click to choose between opening a result form and
        /// returning OK.
        /// </summary>
        public static int Flag;

        /// <summary>
        /// Only Empty, Delete, Prev and Next are wired here, with fb1 and fb4 starting disabled. No
        /// files are read until StoreCommonMenuInit.
        /// </summary>
        public StoreCommonMenu(int flag)
        {
            Name = "StoreCommonMenu";
            this.fb1.Enabled = false;
            this.fb2.Enabled = true;
            this.fb3.Enabled = true;
            this.fb4.Enabled = false;
            this.fb5.Enabled = true;
            this.fb6.Enabled = true;
            this.fb2.Text = txt.GetText(txt.EMPTYSTR);
            this.fb3.Text = txt.GetText(txt.DELETESTR);
            this.fb5.Text = txt.GetText(txt.PREVPAGESTR);
            this.fb6.Text = txt.GetText(txt.NEXTPAGESTR);
            this.fb2.Click += new EventHandler(fb2_Click);
            this.fb3.Click += new EventHandler(fb3_Click);
            this.fb5.Click += new EventHandler(fb5_Click);
            this.fb6.Click += new EventHandler(fb6_Click);
            Flag = flag;
        }

        public void StoreCommonMenuInit()
        {
            MenuInit(StoreMenu.filetype);
            FileIODevice = FILEIODEVICE;
            // Each known filetype sets the heading, folder and extension. A filetype matching no
            // case keeps the previous soudirectory and an empty extension, so the filter becomes
            // "*" alone.
            switch (StoreMenu.filetype)
            {
                case (Const.RESULT):  // recall store res
                    this.HeadMenu.Text = txt.GetText(txt.STOREDRESULTSSTR);
                    soudirectory = var.AppPath + "\\Result";
                    extension = ".res";
                    break;
                case (Const.USBRESULT):  // recall store res from USB
                    this.HeadMenu.Text = txt.GetText(txt.STOREDRESULTSSTR);
                    // USB results use a Result folder under the program directory on the stick,
                    // with the same .res extension as internal results.
                    soudirectory = @"\USB HD" + var.ProgDir + @"\Result";
                    extension = ".res";
                    break;
                case (Const.SETUP):
                    this.HeadMenu.Text = txt.GetText(txt.STOREDSETUPSSTR);
                    soudirectory = var.AppPath + "\\Setup";
                    extension = ".stp";
                    break;
                case (Const.PRINTSCREEN):
                    this.HeadMenu.Text = txt.GetText(txt.STOREDPRINTSCR_STR);
                    soudirectory = var.AppPath + "\\Images";
                    // The image extension is taken from FFiles rather than fixed here.
                    extension = FFiles.GetImageExtension();
                    break;
            }
            Directory_to_Display(StoreMenu.filetype);
        }

        /// <summary>
        /// After base.PrintSzkrin runs, and only while the image list is shown, this rebuilds Files
        /// and Entry from the folder and restores the earlier selection by matching names.
        /// </summary>
        protected override void prnscr_Click(object sender, System.EventArgs e)
        {
            int i, j;
            bool found = false;
            ONE_ENTRY[] tempEntry = null;
            if (Entry != null)
            {
                tempEntry = new ONE_ENTRY[Entry.Length];
            }
            base.PrintSzkrin(FFiles.GetShortName(Const.ID_STOREIMAGE));
            if (StoreMenu.filetype == Const.PRINTSCREEN)
            {
                // The old entries are kept so the selected name can still be found after setEntry
                // replaces Entry.
                tempEntry = Entry;
                Entry = null;
                getDirectory();
                setEntry(Const.PRINTSCREEN);
                if (tempEntry != null)
                {
                    // With single selection, the search stops at the first earlier-selected name
                    // that still exists; entries whose files are gone drop out.
                    for (i = 0; i < Entry.Length; i++)
                    {
                        for (j = 0; j < tempEntry.Length; j++)
                        {
                            if (Entry[i].Name.Equals(tempEntry[j].Name) && tempEntry[j].Select)
                            {
                                Entry[i].Select = true;
                                found = true;
                                break;
                            }
                        }
                        if (found) { break; }
                    }
                    tempEntry = null;
                }
                this.fb1.Enabled = true;
                this.fb2.Enabled = true;
                setButtons();
                setDirButtons(true);
                setstartstopButton();
            }
        }

        protected override void esc_Click(object sender, System.EventArgs e)
        {
            // Deletes the random-named files for the current file type before closing with Cancel.
            deleteallrandomfiles(StoreMenu.filetype);
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Reloads the list from disk at start, after deletes, and when an entry fails
        /// notvalidentry. With no folder or no matching file, every action, paging and list button
        /// is disabled. Otherwise Empty is on, Delete waits for a list click, and
        /// setstartstopButton turns on start and fb4 if setEntry left an entry selected.
        /// </summary>
        private void Directory_to_Display(int filetype)
        {
            if (getDirectory() == false)
            {
                this.fb2.Enabled = false;
                this.fb3.Enabled = false;
                this.fb4.Enabled = false;
                this.fb5.Enabled = false;
                this.fb6.Enabled = false;
                setDirButtons(false);
                startstopButton.Enabled = false;
                return;
            }
            setEntry(filetype, Flag);
            this.fb2.Enabled = true;
            this.fb3.Enabled = false;
            this.fb4.Enabled = false;
            setButtons();
            setDirButtons(true);
            setstartstopButton();
        }

        /// <summary>
        /// Fills Files with the folder's files that match the extension, returning false when the
        /// folder is missing or holds none. The sort compares y before x, so the newest creation
        /// time comes first. StringComparer hands the non-string DateTime operands to their own
        /// IComparable.
        /// </summary>
        private bool getDirectory()
        {
            if (!Directory.Exists(soudirectory))
            {
                return false;
            }
            DirectoryInfo d = new DirectoryInfo(soudirectory);
            Files = d.GetFiles("*" + extension);
            if (Files.Length == 0)
            {
                return false;
            }
            Array.Sort(Files, delegate(FileInfo x, FileInfo y)
            {
                return StringComparer.OrdinalIgnoreCase.Compare(y.CreationTime, x.CreationTime);
            });
            return true;
        }

        /// <summary>
        /// A page holds Const.DIR_FILES_PER_PAGE entries and FilesPage starts at 1. Next is offered only
        /// while later pages exist. Example: with 5 per page and 12 files, page 3 covers 11 to 15,
        /// so Next is off.
        /// </summary>
        private void setButtons()
        {
            if (Files == null)
            {
                fb6.Enabled = false;
            }
            else
            {
                if (FilesPage * Const.DIR_FILES_PER_PAGE >= Files.Length)
                {
                    fb6.Enabled = false;
                }
                else
                {
                    fb6.Enabled = true;
                }
            }
            // Prev is on only above page 1, so fb5 never takes FilesPage below 1; together with
            // Next being off on the last page, paging stays in range.
            if (FilesPage > 1)
            {
                fb5.Enabled = true;
            }
            else
            {
                fb5.Enabled = false;
            }
        }

        /// <summary>
        /// Delete and fb4 are enabled only while some entry is selected, and the scan stops at the
        /// first one found.
        /// </summary>
        private void set_fb3_fb4_button()
        {
            fb3.Enabled = false;
            fb4.Enabled = false;
            for (int i = 0; i < Files.Length; i++)
            {
                if (Entry[i].Select == true)
                {
                    fb3.Enabled = true;
                    fb4.Enabled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Start and fb4 turn on when any entry is selected; with Files null, start simply stays
        /// off.
        /// </summary>
        private void setstartstopButton()
        {
            startstopButton.Enabled = false;
            if (Files != null)
            {
                for (int i = 0; i < Files.Length; i++)
                {
                    if (Entry[i].Select == true)
                    {
                        startstopButton.Enabled = true;
                        fb4.Enabled = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the pressed slot to an absolute entry index, toggles that entry and clears all
        /// others, so at most one entry is ever selected. It then recolours the current page's
        /// slots.
        /// </summary>
        protected override void dirButton_Click(object sender, EventArgs e)
        {
            int i, j;
            int matrixid = 0;
            int index;
            for (; matrixid < Const.DIR_FILES_PER_PAGE; matrixid++)
            {
                if ((Button)sender == dirButton[matrixid])
                {
                    break;
                }
            }
            // Example with 5 slots per page: the third slot (matrixid 2) on page 3 gives index
            // (3-1)*5+2 = 12.
            index = (FilesPage - 1) * Const.DIR_FILES_PER_PAGE + matrixid;
            for (j = 0; j < Files.Length; j++)
            {
                if (j == index)
                {
                    // Deselecting calls deleterandomfile for the entry before its flag is cleared.
                    if (Entry[j].Select == true)
                    {
                        deleterandomfile(j, StoreMenu.filetype);
                        Entry[j].Select = !Entry[j].Select;
                    }
                    else if (Entry[j].Valid != 0)
                    {
                        // An entry with nonzero Valid is selected only when notvalidentry returns
                        // true. Otherwise the list is reloaded from disk and the method returns
                        // before recolouring, since Entry has been rebuilt.
                        if (notvalidentry(j, StoreMenu.filetype))
                        {
                            Entry[j].Select = !Entry[j].Select;
                        }
                        else
                        {
                            Directory_to_Display(StoreMenu.filetype);
                            return;
                        }
                    }
                    else
                    {
                        Entry[j].Select = !Entry[j].Select;
                    }
                }
                else
                {
                    Entry[j].Select = false;
                }
            }

            // Only the current page's slots are recoloured, stopping at the end of Entry on a
            // short last page; a selected entry shows light green.
            for (j = 0; j < Const.DIR_FILES_PER_PAGE; j++)
            {
                index = (FilesPage - 1) * Const.DIR_FILES_PER_PAGE + j;
                if (index >= Entry.Length)
                {
                    break;
                }
                if (Entry[index].Select == false)
                {
                    dirButton[j].BackColor = Const.FBUTTONCOLOR;
                }
                else
                {
                    dirButton[j].BackColor = Const.LGREENBUTTONCOLOR;
                }
            }
            setstartstopButton();
            set_fb3_fb4_button();
        }

        /// <summary>
        /// After a yes, deletes the file of every entry in Files, not only the selected one, then
        /// reloads the list.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            MesBox M = new MesBox(txt.GetText(txt.QUERY_QSTR), txt.GetText(txt.AREYOUSURESTR), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
            DialogResult d = M.ShowDialog();
            M = null;
            if (d == DialogResult.OK)
            {
                for (int i = 0; i < Files.Length; i++)
                {
                    System.IO.File.Delete(soudirectory + "\\" + Entry[i].Name + extension);
                }
                Directory_to_Display(StoreMenu.filetype);
            }
        }

        /// <summary>
        /// Deletes only the first selected entry's file, which under single selection is the chosen
        /// one, then reloads the list.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            MesBox M = new MesBox(txt.GetText(txt.QUERY_QSTR), txt.GetText(txt.AREYOUSURESTR), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
            DialogResult d = M.ShowDialog();
            M = null;
            if (d == DialogResult.OK)
            {
                for (int i = 0; i < Files.Length; i++)
                {
                    if (Entry[i].Select == true)
                    {
                        System.IO.File.Delete(soudirectory + "\\" + Entry[i].Name + extension);
                        break;
                    }
                }
                Directory_to_Display(StoreMenu.filetype);
            }
        }

        /// <summary>
        /// Next is enabled only while later pages exist, so the increment stays in range;
        /// setDirButtons then redraws the slots for the new page.
        /// </summary>
        private void fb6_Click(object sender, EventArgs e)
        {
            FilesPage = FilesPage + 1;
            setButtons();
            setDirButtons(true);
        }

        private void fb5_Click(object sender, EventArgs e)
        {
            FilesPage = FilesPage - 1;
            setButtons();
            setDirButtons(true);
        }

        /// <summary>
        /// Publishes the first selected entry through StoreMenu's static fields, then acts on the
        /// file type. Images open in ViewImage, results either open a form or return OK to the
        /// caller depending on Flag, and setups always close with OK.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            startstopButton.Enabled = false;
            int i;
            for (i = 0; i < Files.Length; i++)
            {
                if (Entry[i].Select == true)
                {
                    // An entry with no random name points at its stored file. Otherwise the
                    // random-named file in the same folder is used, and filename_is_temp marks it
                    // as temporary.
                    if (Entry[i].RandomFileName == @"")
                    {
                        StoreMenu.filename = Entry[i].Name;
                        StoreMenu.longfilename = soudirectory + "\\" + Entry[i].Name + extension;
                        StoreMenu.filename_is_temp = false;
                    }
                    else
                    {
                        StoreMenu.filename = Entry[i].RandomFileName;
                        StoreMenu.longfilename = soudirectory + "\\" + Entry[i].RandomFileName + extension;
                        StoreMenu.filename_is_temp = true;
                    }
                    StoreMenu.measmode = Entry[i].ShortMeasMode;
                    break;
                }
            }
            switch (StoreMenu.filetype)
            {
                case (Const.PRINTSCREEN):
                    ViewImage V = new ViewImage();
                    V.ViewImageInit();
                    V.ShowDialog();
                    V = null;
                    break;
                case (Const.RESULT):
                case (Const.USBRESULT):
                    // Internal and USB results are both recorded as RESULT; only the folder they
                    // were read from differs.
                    var.dir_type = Const.RESULT;
                    var.dir_filename = StoreMenu.filename;
                    FFiles.GetId(StoreMenu.measmode);
                    if (Flag == Const.NO_SPECIAL)
                    {
                        FFiles.openform(var.measid);
                    }
                    else
                    {
                        this.DialogResult = DialogResult.OK;
                        return;
                    }
                    break;
                case (Const.SETUP):
                    timer1.Dispose();
                    this.DialogResult = DialogResult.OK;
                    return;
            }
            // Reached after viewing an image or opening a result form: the entry is deselected,
            // its random-named file removed and its slot recoloured. The slot is i modulo the page
            // size, so with 5 per page entry 7 is slot 2.
            Entry[i].Select = false;
            if (Entry[i].RandomFileName != @"")
            {
                deleterandomfile(i, StoreMenu.filetype);
            }
            dirButton[(i % Const.DIR_FILES_PER_PAGE)].BackColor = Const.FBUTTONCOLOR;
            fb3.Enabled = false;
        }
    }
}
