/*
 * Lets the user pick stored result, setup or screenshot files from a paged list, then copy them to
 * a USB drive, import them from it, or send them over FTP, optionally turning results into PDF,
 * HTML or CSV reports first. TransferCommonMenuInit picks the source folder, destination folder
 * and extension from DataTransferMenu.DocType and Direction, and Directory_to_Display rebuilds the
 * list from them, including whenever the drive appears or vanishes. startstop_Click walks the
 * selected entries. Each report is written into the temp folder by CreateFile, which calls
 * OpenPrint, PrintSetup, PrintResult, Graph and ClosePrint in that order, and is then copied or
 * uploaded from there. Paths, the extension, the upload list and the three report writers are
 * static, so every instance shares one set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace DorroDor
{
    /// <summary>
    /// Files, Entry, FilesPage and dirButton are inherited state. This class decides which folder
    /// fills them and what selecting, paging and transferring do with them.
    /// </summary>
    class TransferCommonMenu : DirForm
    {
        /// <summary>
        /// A one-second poll for the USB drive, wired up only when the constructor's flag is set.
        /// startstop_Click stops it for the length of a run, and esc_Click disposes it.
        /// </summary>
        private Timer timer = new Timer();
        /// <summary>
        /// The latest drive check. PrevPenExist holds the value last acted on, so the list is
        /// rebuilt only when presence actually changes.
        /// </summary>
        private bool PenExist;
        private bool PrevPenExist;
        /// <summary>
        /// Folder the listed files come from. Its characters 1 to 6 are compared with "USB HD" to
        /// tell a drive path from a local one, so it needs at least seven characters whenever
        /// getDirectory or Check_Pendrive runs.
        /// </summary>
        public static string soudirectory="";
        /// <summary>
        /// USB destination for copies. CopyFile swaps it for a format subfolder and restores it
        /// before returning.
        /// </summary>
        private static string desdirectory="";
        /// <summary>
        /// Extension filter with its leading dot, for example ".res". It is also appended to entry
        /// names when copy and upload paths are built.
        /// </summary>
        public static string extension="";
        /// <summary>
        /// Holds the name handed to the measurement form in CreateFile, as well as source paths in
        /// CopyBinAll.
        /// </summary>
        private static string desfile;
        public static string soufile;
        /// <summary>
        /// Full paths for the next upload. They are filled just before ftp() runs and set back to
        /// null right after it.
        /// </summary>
        public static string[] FtpFileNames = null;

        /// <summary>
        /// Decorations around the report title and section headings. For example, a heading H
        /// becomes "---- H ----" and the title is framed by the longer "=" strings.
        /// </summary>
        private string StartEgal = "=============== ";
        private string StopEgal = " ===============";
        private string StartStr = "---- ";
        private string StopStr = " ----";
        /// <summary>
        /// True once the measurement form for the current entry has been opened, so the second and
        /// third formats of the same entry reuse it. startstop_Click clears it for every entry.
        /// </summary>
        bool FormAlreadyCreated;
        /// <summary>
        /// One writer per format. OpenPrint creates it, the print helpers use it, and ClosePrint
        /// finishes it; because these are static, only one report of each format can be open at a
        /// time.
        /// </summary>
        static Pdf pdf;
        static Html html;
        static Csv csv;

        /// <summary>
        /// flag decides whether the drive poll gets its handler. Even then, the poll is not started
        /// for Direction 2 (FTP), and startstop_Click restarts it under the same rule.
        /// </summary>
        public TransferCommonMenu(bool flag)
        {
            Name = "TransferCommonMenu";
            // fb1 and fb2 select and clear every entry, fb5 and fb6 page back and forward, and fb3
            // and fb4 start disabled.
            fb1.Enabled = true;
            fb2.Enabled = true;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = true;
            fb6.Enabled = true;
            fb1.Text = txt.GetText(txt.SELECTALLSTR);
            fb2.Text = txt.GetText(txt.UNSELECTALLSTR);
            fb5.Text = txt.GetText(txt.PREVPAGESTR);
            fb6.Text = txt.GetText(txt.NEXTPAGESTR);
            fb1.Click += new EventHandler(this.fb1_Click);
            fb2.Click += new EventHandler(this.fb2_Click);
            fb5.Click += new EventHandler(this.fb5_Click);
            fb6.Click += new EventHandler(this.fb6_Click);
            if (flag)
            {
                timer.Interval = 1000;
                timer.Tick += new EventHandler(this.timer_Tick);
                if (DataTransferMenu.Direction != 2)
                {
                    timer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Sets the static paths and extension from DocType (0 results, 1 setups, 3 screenshots)
        /// and Direction (0 local to USB, 1 USB to local, 2 local to FTP), then fills the list. A
        /// DocType or Direction pair not listed leaves the paths as they were.
        /// </summary>
        public void TransferCommonMenuInit()
        {
            MenuInit(DataTransferMenu.DocType);
            switch (DataTransferMenu.DocType)
            {
                case 0:
                    switch (DataTransferMenu.Direction)
                    {
                        case 0:
                            FileIODevice = 1;
                            HeadMenu.Text = txt.GetText(txt.RES_TO_USBSTR);
                            soudirectory = @var.AppPath + "\\Result";
                            desdirectory = "\\USB HD" + @var.ProgDir + "\\Result";
                            // Only the result export reads the drive here. For setups and
                            // screenshots, PenExist keeps whatever value an earlier check left.
                            Check_Pendrive();
                            // The USB folder is created only when the drive was found. Local
                            // folders are created unconditionally for imports.
                            if ((this.PenExist) && (!Directory.Exists(desdirectory)))
                            {
                                Directory.CreateDirectory(desdirectory);
                            }
                            break;
                        case 1:
                            // Importing results switches DocType to 5, so startstop_Click takes
                            // its default branch and copies the .res files as they are, without
                            // making reports.
                            DataTransferMenu.DocType = 5;
                            FileIODevice = 0;
                            HeadMenu.Text = txt.GetText(txt.RES_FROM_USBSTR);
                            soudirectory = "\\USB HD" + @var.ProgDir + "\\Result";
                            desdirectory = @var.AppPath + "\\Result";
                            if (!Directory.Exists(desdirectory))
                            {
                                Directory.CreateDirectory(desdirectory);
                            }
                            break;
                        case 2:
                            FileIODevice = 1;
                            HeadMenu.Text = txt.GetText(txt.RES_TO_FTPSTR);
                            soudirectory = @var.AppPath + "\\Result";
                            // FTP has no destination folder, so desdirectory keeps its previous
                            // value.
                            break;
                    }
                    extension = ".res";
                    break;
                case 1:
                    switch (DataTransferMenu.Direction)
                    {
                        case 0:
                            FileIODevice = 1;
                            HeadMenu.Text = txt.GetText(txt.SETUP_TOUSBSTR);
                            soudirectory = @var.AppPath + "\\Setup";
                            desdirectory = "\\USB HD" + @var.ProgDir + "\\Setup";
                            if ((this.PenExist) && (!Directory.Exists(desdirectory)))
                            {
                                Directory.CreateDirectory(desdirectory);
                            }
                            break;
                        case 1:
                            FileIODevice = 0;
                            HeadMenu.Text = txt.GetText(txt.SETUP_FROM_USBSTR);
                            soudirectory = "\\USB HD" + @var.ProgDir + "\\Setup";
                            desdirectory = @var.AppPath + "\\Setup";
                            if (!Directory.Exists(desdirectory))
                            {
                                Directory.CreateDirectory(desdirectory);
                            }
                            break;
                        case 2:
                            FileIODevice = 1;
                            HeadMenu.Text = txt.GetText(txt.SETUP_TO_FTPSTR);
                            soudirectory = @var.AppPath + "\\Setup";
                            break;
                    }
                    extension = ".stp";
                    break;
                case 3:
                    switch (DataTransferMenu.Direction)
                    {
                        case 0:
                            FileIODevice = 1;
                            HeadMenu.Text = txt.GetText(txt.PRINTSCR_TO_USBSTR);
                            soudirectory = @var.AppPath + "\\Images";
                            desdirectory = "\\USB HD" + @var.ProgDir + "\\Images";
                            if ((this.PenExist) && (!Directory.Exists(desdirectory)))
                            {
                                Directory.CreateDirectory(desdirectory);
                            }
                            break;
                        case 2:
                            FileIODevice = 1;
                            HeadMenu.Text = txt.GetText(txt.PRINTSCR_TO_FTPSTR);
                            soudirectory = @var.AppPath + "\\Images";
                            break;
                    }
                    // The screenshot extension comes from FFiles instead of being fixed here.
                    extension = FFiles.GetImageExtension();
                    break;
            }
            // For a result import this passes 5, the DocType just set above.
            Directory_to_Display(DataTransferMenu.DocType);
        }

        protected override void prnscr_Click(object sender, EventArgs e)
        {
            // After the screenshot is saved, an open screenshot list is reloaded so the new image
            // appears. Entry is dropped before getDirectory and setEntry(3) run again.
            PrintSzkrin(FFiles.GetShortName(1));
            if (DataTransferMenu.DocType == 3)
            {
                Entry = null;
                getDirectory();
                setEntry(3);
                fb1.Enabled = true;
                fb2.Enabled = true;
                setButtons();
                setDirButtons(true);
                setstartstopButton();
            }
        }
        
        //cancel button pressed
        protected override void esc_Click(object sender, EventArgs e)
        {
            // Drops the random files for this doc type, then disables the drive poll before
            // disposing it so no tick fires against the closing form.
            deleteallrandomfiles(DataTransferMenu.DocType);
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Dispose();
            }
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        private void Directory_to_Display(int filetype)
        {
            // A false result from getDirectory means no drive, no folder, or no file with the
            // extension. In every such case all list, paging and start controls are disabled and
            // no entries are built.
            if (!getDirectory())
            {
                fb1.Enabled = false;
                fb2.Enabled = false;
                fb5.Enabled = false;
                fb6.Enabled = false;
                setDirButtons(false);
                startstopButton.Enabled = false;
                return;
            }
            // Otherwise entries are built for filetype, and the paging and start buttons are set
            // from the page number and selection.
            setEntry(filetype);
            fb1.Enabled = true;
            fb2.Enabled = true;
            setButtons();
            setDirButtons(true);
            setstartstopButton();
        }
        private bool getDirectory()
        {
            // Paths built here for the drive start with "\\USB HD", so characters 1 to 6 match. A
            // drive source needs the drive present before the folder is read.
            if (soudirectory.Substring(1, "USB HD".Length) == "USB HD")
            {
                // When presence changed, this may call Directory_to_Display, which calls back into
                // getDirectory. PrevPenExist is already updated by then, so the nested check does
                // not loop.
                Check_Pendrive();
                if (!PenExist) return false;
            }
            if (!Directory.Exists(soudirectory))
            {
                return false;
            }
            DirectoryInfo drinfo = new DirectoryInfo(soudirectory);
            Files = drinfo.GetFiles("*" + extension);
            if (Files.Length == 0)
            {
                return false;
            }
            // Sorts newest first. StringComparer.Compare on two boxed DateTime values falls back
            // to their own CompareTo, and passing y before x reverses the order.
            Array.Sort(Files, delegate(FileInfo x, FileInfo y) { return StringComparer.OrdinalIgnoreCase.Compare(y.CreationTime, x.CreationTime); });
            return true;
        }

        private void setButtons()
        {
            // Ten entries per page and FilesPage counts from 1. With 23 files, page 2 gives 20 <
            // 23 so Next stays on, while page 3 gives 30 ≥ 23 so Next turns off.
            if (FilesPage * 10 >= Files.Length)
            {
                fb6.Enabled = false;
            }
            else
            {
                fb6.Enabled = true;
            }
            // Previous is available from page 2 onward.
            if (FilesPage > 1)
            {
                fb5.Enabled = true;
            }
            else
            {
                fb5.Enabled = false;
            }
        }

        private void setstartstopButton()
        {
            // Start is enabled only when the target can be reached (FTP, or the drive present) and
            // at least one entry is selected. The scan covers Entry up to Files.Length, so Entry
            // must be at least that long.
            if (Files != null)
            {
                if ((DataTransferMenu.Direction == 2) || PenExist) //ftp or pendrive
                {
                    for (int i = 0; i < Files.Length; i++)
                    {
                        if (Entry[i].Select)
                        {
                            startstopButton.Enabled = true;
                            return;
                        }
                    }
                }
            }
            startstopButton.Enabled = false;
        }
        protected override void dirButton_Click(object sender, EventArgs e)
        {
            int j;
            int i=0;
            // Finds which of the ten visible buttons was pressed. Its position plus the page
            // offset gives the entry, for example page 3, button 4 gives (3 - 1) * 10 + 4 = 24.
            for (i = 0; i < 10; i++)
            {
                if (sender as Button == dirButton[i])
                {
                    break;
                }
            }
            j = (FilesPage - 1) * 10 + i;
            
            // Deselecting first runs deleterandomfile for that entry.
            if (Entry[j].Select)
            {
                deleterandomfile(j, DataTransferMenu.DocType);
            }
            else
            {
                // Selecting a result with nonzero Valid for USB or FTP export runs notvalidentry
                // first. When that returns false, the list is rebuilt and the click ends without a
                // selection.
                if (Entry[j].Valid != 0)
                {
                    if (DataTransferMenu.DocType == 0)
                    {
                        if (DataTransferMenu.Direction == 0 || DataTransferMenu.Direction == 2)
                        {
                            if (!notvalidentry(j, 0))
                            {
                                Directory_to_Display(DataTransferMenu.DocType);
                                return;
                            }
                        }
                    }
                }
            }
            // Toggles the flag and colours the button to match: light green when selected, the
            // normal button colour when not.
            Entry[j].Select = !Entry[j].Select;
            if (!Entry[j].Select)
            {
                dirButton[i].BackColor = Const.FBUTTONCOLOR;
            }
            else
            {
                dirButton[i].BackColor = Const.LGREENBUTTONCOLOR;
            }
            setstartstopButton();
        }
        //select all
        private void fb1_Click(object sender, EventArgs e)
        {
            // Marks every file on all pages, not only the visible ten, then redraws the page and
            // enables fb3.
            for (int j = 0; j < Files.Length; j++)
            {
                Entry[j].Select = true;
            }
            setDirButtons(true);
            setstartstopButton();
            fb3.Enabled = true;
        }
        //deselect all
        private void fb2_Click(object sender, EventArgs e)
        {
            // Clears every file on all pages and disables fb3 again.
            for (int j = 0; j < Files.Length; j++)
            {
                Entry[j].Select = false;
            }
            setDirButtons(true);
            setstartstopButton();
            fb3.Enabled = false;
        }
        private void fb6_Click(object sender, EventArgs e)
        {
            // Relies on setButtons having disabled fb6 on the last page and fb5 on page 1, which
            // keeps FilesPage between 1 and the last page.
            FilesPage++;
            setButtons();
            setDirButtons(true);
        }
        private void fb5_Click(object sender, EventArgs e)
        {
            FilesPage--;
            setButtons();
            setDirButtons(true);
        }

        private void Check_Pendrive()
        {
            // Refreshes PenExist on every call. A presence change reloads the list only when the
            // files come from the drive, since a local list does not depend on it.
            PenExist = @var.Check_Pendrive();
            if (soudirectory.Substring(1, "USB HD".Length) == "USB HD")
            {
                if (this.PenExist != this.PrevPenExist)
                {
                    this.PrevPenExist = this.PenExist;
                    Directory_to_Display(DataTransferMenu.DocType);
                }
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Once a second, re-reads the drive and re-evaluates Start, so pulling the drive
            // disables the transfer.
            Check_Pendrive();
            setstartstopButton();
        }

        private bool checking(int index)
        {
            // Only Valid == 2 is rejected. The message quotes the file's version and offers to
            // delete its .res from the local Result folder. The method returns false whatever the
            // answer, so this entry gets no report; any other Valid passes.
            if (Entry[index].Valid == 2)
            {
                string str = txt.GetText(txt.NOTVALIDFILEFORTHISSTR) + "\r(" + txt.GetText(txt.VERNUMBERINFILESTR) + " " + Entry[index].SwVer + ")\r" +txt.GetText(txt.DELETEITSTR);
                MesBox mesbox = new MesBox(txt.GetText(txt.ERRORSTR), str, Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
                DialogResult res = mesbox.ShowDialog();
                mesbox = null;
                if (res==DialogResult.OK)
                {
                    File.Delete(@var.AppPath + "\\Result\\" + Entry[index].Name + ".res");
                }
                return false;
            }
            return true;
        }
        //----------------------------------------------
        //transfer and/or create files
        //----------------------------------------------
        protected override void startstop_Click(object sender, EventArgs e)
        {
            int i;
            
            bool result=true;
            bool resultbin = false;
            bool notvalid = false;
            bool file_exists = false;
            string[] destfile = { "", "", "" };
            bool spgminthere = false;
            bool finished = false;

            // Locks every control and the drive poll for the whole run, shows a wait box, sets
            // BVar.OffDisable and turns off auto power-off. The code after the loop restores all
            // of these.
            timer.Enabled = false;
            fb1.Enabled = false;
            fb2.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            escButton.Enabled = false;
            startstopButton.Enabled = false;

            PleaseWait pw = new PleaseWait(txt.GetText(txt.PLEASEWAIT2STR));
            pw.Visible = true;
            Application.DoEvents();

            BVar.OffDisable = 1;

            autopoweroff_off();

            // Emptying temp first means FtpFile's existence checks and the copy steps see only
            // reports written during this run.
            DeleteAllFileFromTemp();
            // Entries are handled in list order. Branches that act on the whole selection at once
            // set finished, so the loop ends after the first selected entry.
            for (i = 0; i < Files.Length; i++)
            {
                if (Entry[i].Select)
                {
                    notvalid = false;
                    switch (DataTransferMenu.DocType)
                    {
                        case 0://res
                            switch (DataTransferMenu.Direction)
                            {
                                case 0:
                                case 2:
                                    // With binary results requested, all selected .res files are
                                    // copied or uploaded in one go on the first selected entry.
                                    // resultbin stops later entries from repeating it, and the
                                    // reports are then made per entry as usual.
                                    if ((DataTransferMenu.ResType) && (!resultbin))
                                    {
                                        resultbin = true;
                                        if (DataTransferMenu.Direction == 0)
                                        {
                                            result = CopyBinAll();
                                        }
                                        else
                                        {
                                            result = FtpBinAll();
                                        }
                                        // A failed binary transfer ends the run. For FTP, result
                                        // is set back to true, so the closing error box is not
                                        // shown.
                                        if (!result)
                                        {
                                            if (DataTransferMenu.Direction == 2)
                                            {
                                                result = true;
                                            }
                                            finished = true;
                                            break; //switch
                                        }
                                    }
                                    
                                    file_exists = false;
                                    // Each new entry must open its own measurement form.
                                    FormAlreadyCreated = false;
                                    
                                    // All three formats follow one rule. Spectrogram entries only
                                    // set spgminthere and get no report. Otherwise checking runs;
                                    // once it rejects the entry, notvalid skips the remaining
                                    // formats, so its prompt appears at most once per entry.
                                    if (DataTransferMenu.PdfType)
                                    {
                                        if (Entry[i].ShortMeasMode == FFiles.GetShortName(157))//spgm
                                        {
                                            spgminthere = true;
                                        }
                                        else if (!notvalid)
                                        {
                                            if (checking(i))//check if valid entry for pdf
                                            {
                                                // CreateFile returns the temp path it wrote, or ""
                                                // when the user cancelled at the name prompt; only a
                                                // real path counts as a written report.
                                                destfile[0] = CreateFile(0, i);
                                                if (destfile[0] != "")
                                                {
                                                    file_exists = true;
                                                }
                                            }
                                            else
                                            {
                                                notvalid = true;
                                            }
                                        }
                                    }
                                    //----------
                                    if (DataTransferMenu.HtmlType)
                                    {
                                        if (Entry[i].ShortMeasMode == FFiles.GetShortName(157))//spgm
                                        {
                                            spgminthere = true;
                                        }
                                        else if (!notvalid)
                                        {
                                            if (checking(i))//check if valid entry for html
                                            {
                                                destfile[1] = CreateFile(1, i);
                                                if (destfile[1] != "")
                                                {
                                                    file_exists = true;
                                                }
                                            }
                                            else
                                            {
                                                notvalid = true;
                                            }
                                        }
                                        
                                        
                                    }
                                    //----------
                                    if (DataTransferMenu.CsvType)
                                    {
                                        if (Entry[i].ShortMeasMode == FFiles.GetShortName(157))//spgm
                                        {
                                            spgminthere = true;
                                        }
                                        else if (!notvalid)
                                        {
                                            if (checking(i))//check if valid entry for csv
                                            {
                                                destfile[2] = CreateFile(2, i);
                                                if (destfile[2] != "")
                                                {
                                                    file_exists = true;
                                                }
                                            }
                                            else
                                            {
                                                notvalid = true;
                                            }
                                        }
                                    }
                                    if (file_exists)
                                    {
                                        
                                        // For USB, each written report is copied from temp into
                                        // its format folder. The results are ANDed, so one failed
                                        // copy marks the whole run.
                                        if (!notvalid)
                                        {
                                            if (DataTransferMenu.Direction == 0)
                                            {
                                                BVar.OffDisable = 1;

                                                // destfile holds each format's report, under the
                                                // name chosen for it at the "File exists" prompt.
                                                if (DataTransferMenu.PdfType && destfile[0]!="")
                                                    result &= CopyFile(Path.GetFileName(destfile[0]));
                                                if (DataTransferMenu.HtmlType && destfile[1] != "")
                                                    result &= CopyFile(Path.GetFileName(destfile[1]));
                                                if (DataTransferMenu.CsvType && destfile[2] != "")
                                                    result &= CopyFile(Path.GetFileName(destfile[2]));

                                                BVar.OffDisable = 0;
                                            }
                                        }
                                        else
                                        {
                                            // A rejected entry does not count as a failure.
                                            result = true;
                                        }
                                        
                                        // For FTP, every report of this entry found in temp is
                                        // uploaded in one session, and that outcome replaces
                                        // result.
                                        if (DataTransferMenu.Direction == 2)
                                        {
                                            result = FtpFile(i);
                                        }
                                    }
                                    // The tables read by PrintSetup and PrintResult, and the temp
                                    // files, are cleared before the next entry, so nothing from
                                    // this entry reaches the next report.
                                    @var.document.SetupStr = null;
                                    @var.document.ResultStr = null;
                                    @var.document.CsvResultStr = null;
                                    DeleteAllFileFromTemp();
                                    // On failure the run stops. This break leaves the Direction
                                    // switch, and finished then leaves the entry loop. For FTP the
                                    // error box is suppressed as above.
                                    if (!result)
                                    {
                                        if (DataTransferMenu.Direction == 2)
                                        {
                                            result = true;
                                        }
                                        finished = true;
                                        break;//switch, if error, exit
                                    }
                                    break;
                                case 1:
                                    // Copies the whole selection as raw .res files, then ends the
                                    // loop.
                                    result = CopyBinAll();
                                    finished = true;
                                    break;
                            }
                            break; //switch (doctype)
                        //-------------------------------
                        default:
                            // Every other DocType, including 5 for result imports, moves the raw
                            // files of the whole selection in one call rather than per entry.
                            switch (DataTransferMenu.Direction)
                            {
                                case 0:
                                case 1:
                                    result = CopyBinAll();//store
                                    finished = true;
                                    break;//case 0,1
                                case 2:
                                    FtpBinAll();
                                    finished = true;
                                    break;
                            }
                            break;//switch direction
                    }
                    if (finished)
                    {
                        break;
                    }
                }
            }
            // Spectrogram results get no report, so when any were selected and the drive is
            // present, the user is pointed to the viewer program instead.
            if (spgminthere && @var.Check_Pendrive())
            {
                string usbfolder = "\\USB HD" + @var.ProgDir + "\\Spectrogram";
                string exesou = @var.AppPath + "\\Spectrogram\\spgmview.exe";
                string exedes = usbfolder + "\\spgmview.exe";
                string txtsou = @var.AppPath + "\\Str\\spgm.txt";
                string txtdes = usbfolder + "\\spgm.txt";
                // If either viewer file is missing on the drive, the user may copy both,
                // overwriting what is there. If both already exist, only a message box is shown.
                if (!File.Exists(exedes) || !File.Exists(txtdes))
                {
                    BigMesBox bpm = new BigMesBox(txt.GetText(txt.QUERY_QSTR), txt.GetText(txt.SPGM1STR) + "\n" + txt.GetText(txt.SPGM2STR), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
                    DialogResult res = bpm.ShowDialog();
                    bpm = null;
                    if (res == DialogResult.OK)
                    {
                        BVar.OffDisable = 1;
                        PleaseWait pwir = new PleaseWait(txt.GetText(txt.PLEASEWAIT2STR));
                        pwir.Visible = true;
                        Application.DoEvents();
                        if (!Directory.Exists(usbfolder))
                        {
                            Directory.CreateDirectory(usbfolder);
                        }
                        File.Copy(exesou, exedes, true);
                        File.Copy(txtsou, txtdes, true);
                        pwir.Visible = false;
                        pwir = null;
                        Application.DoEvents();
                        BVar.OffDisable = 0;
                    }
                }
                else
                {
                    BigMesBox bpm = new BigMesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(txt.SPGM1STR) + "\n" + txt.GetText(txt.SPGM3STR), Const.BGCOLOR, txt.GetText(txt.OKSTR));
                    bpm.ShowDialog();
                    bpm = null;
                }
            }

            pw.Visible = false;
            Application.DoEvents();

            autopoweroff_on();

            BVar.OffDisable = 0;

            // The list is reloaded because checking may have deleted a .res file and copies may
            // have added files. The selection is then cleared, and the random files for this doc
            // type are dropped.
            Directory_to_Display(DataTransferMenu.DocType);
            for (i = 0; i < Files.Length; i++)
            {
                Entry[i].Select = false;
            }
            deleteallrandomfiles(DataTransferMenu.DocType);
            setDirButtons(true);
            prnscrButton.Enabled = true;
            helpButton.Enabled = true;
            escButton.Enabled = true;
            setButtons();
            setstartstopButton();
            fb1.Enabled = true;
            fb2.Enabled = true;
            Application.DoEvents();
            // The poll resumes only for USB directions, matching the constructor.
            if (DataTransferMenu.Direction != 2)
            {
                timer.Enabled = true;
            }
            // One error box at the end covers any failure that kept result false.
            if (!result)
            {
                MesBox mbox = new MesBox(txt.GetText(txt.ERRORSTR), txt.GetText(txt.TRANSFERERRORSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR));
                mbox.ShowDialog();
                mbox = null;
            }
        }
        //-----------------------------------------------------------------
        private string Check_Get_Destination_Filename(string dfile, string ddir, string ext)
        {
            // FTP names are returned unchanged, so uploads never prompt. For local targets the
            // folder is created if needed, and the loop repeats while a file with the chosen name
            // and extension exists.
            if (DataTransferMenu.Direction == 2)//ftp
            {
                return dfile;
            }
            if (!Directory.Exists(ddir))
            {
                Directory.CreateDirectory(ddir);
            }
            string temp;
            while (File.Exists(ddir + "\\" + dfile + ext))
            {
                temp = dfile + ext + "\n" + txt.GetText(txt.FILE_EXISTS1STR);
                MesBox Ask_Name = new MesBox(txt.GetText(txt.QUERY_QSTR), temp, Const.BGCOLOR, txt.GetText(txt.OVERWRITESTR), txt.GetText(txt.RENAMESTR), txt.GetText(txt.CANCELSTR));
                DialogResult res = Ask_Name.ShowDialog();
                Ask_Name = null;
                Application.DoEvents();
                // Cancel opens the rename prompt, and a new name is checked again on the next
                // pass. Giving up in that prompt keeps the old name, so the question repeats.
                // Abort returns null, and any other answer keeps the name so the copy overwrites.
                switch (res)
                {
                    case DialogResult.Cancel:
                        //rename   
                        GetFileName gfn =new GetFileName(Path.GetFileNameWithoutExtension(dfile), txt.ENTERNEWNAMESTR, false);
                        if (gfn.Get())
                        {
                            dfile = gfn.OutputString;
                        }
                        gfn = null;
                        break;
                    case DialogResult.Abort:
                        //cancel
                        return null;
                    default:
                        //overwrite
                        return dfile;
                }
            }
            return dfile;
        }
        /// <summary>
        /// Copies to ddir\dfile+ext with overwrite on. Any exception is caught and reported only as
        /// false.
        /// </summary>
        private bool FileCopy(string sfile, string dfile, string ddir, string ext)
        {
            bool success = true;
            try
            {
                File.Copy(sfile, ddir + "\\" + dfile + ext, true);
            }
            catch
            {
                success = false;
            }
            return success;
        }
        /// <summary>
        /// Same as above for a full destination path.
        /// </summary>
        private bool FileCopy(string sfile, string dfile)
        {
            bool success = true;
            try
            {
                File.Copy(sfile, dfile, true);
            }
            catch
            {
                success = false;
            }
            return success;
        }
        private bool CopyBinAll()
        {
            // A file the user declines at the name prompt is skipped and does not count as a
            // failure. Only a failed copy turns success false.
            BVar.OffDisable = 1;

            int i;
            string destination_filename;

            PleaseWait pwir = new PleaseWait(txt.GetText(txt.PLEASEWAIT2STR));
            pwir.Visible = true;
            Application.DoEvents();

            bool success = true;
            for( i=0; i<Files.Length; i++ )
            {
                if (Entry[i].Select)
                {
                    soufile = soudirectory + "\\" + Entry[i].Name + extension;
                    desfile = desdirectory + "\\" + Entry[i].Name + extension;
                    // Asks about collisions in desdirectory, and the file is then copied under the
                    // name the user settled on.
                    destination_filename = Check_Get_Destination_Filename(Entry[i].Name, desdirectory, extension);
                    if (destination_filename != null)
                    {
                        success &= FileCopy(soufile, destination_filename, desdirectory, extension);
                    }
                }
            }
            pwir.Visible = false;
            pwir = null;
            Application.DoEvents();

            BVar.OffDisable = 0;
            return success;
        }
        private bool FtpBinAll()
        {
            // Nothing is sent unless setftp ends with usable settings.
            if (!setftp())
            {
                return false;
            }
            
            int i;
            int j = 0;
            bool result;

            // Two passes: the first sizes the array to the number of selected files, and the
            // second fills it. For example, 5 files with 2 selected give an array of two full
            // paths.
            for (i = 0; i < Files.Length; i++)
            {
                if (Entry[i].Select)
                {
                    j++;
                }
            }
            FtpFileNames = new string[j];
            j = 0;
            for (i = 0; i < Files.Length; i++)
            {
                if (Entry[i].Select)
                {
                    FtpFileNames[j++] = soudirectory + "\\" + Entry[i].Name + extension;
                }
            }
            result = ftp();
            FtpFileNames = null;
            return result;
        }
        private bool setftp()
        {
            // Saved WiFi/FTP settings are used without asking only if they load and every field is
            // non-empty, but for an OPEN network's password. Otherwise the settings screen is shown, and only OK allows the transfer.
            if (wifi_ftp_load() && CommonForm.wififtpentry.Wireless_Name != "" && (CommonForm.wififtpentry.Wireless_Password != "" || CommonForm.wififtpentry.Wireless_Security == "OPEN") &&
                CommonForm.wififtpentry.FTP_Server_Name != "" && CommonForm.wififtpentry.FTP_Username != "" &&
                CommonForm.wififtpentry.FTP_Password != "")
            {
                return true;
            }
            // @var.measid is saved before the settings screen and put back after it, so whatever
            // that screen leaves in it does not carry over. Only OK lets the transfer go ahead.
            int meastype = @var.measid;
            WiFiFtpSettingsMenu wififtpsettingsmenu = new WiFiFtpSettingsMenu(true);
            wififtpsettingsmenu.WiFiFtpSettingsMenuInit();
            DialogResult res = wififtpsettingsmenu.ShowDialog();
            wififtpsettingsmenu = null;
            @var.measid = meastype;
            if (res == DialogResult.OK)
            {
                return true;
            }
            return false;
        }
        private bool ftp()
        {
            bool success;

            // The wait box is shown only while the WIFI and Ftp objects are built. FtpSend then
            // runs without it, and Com_Close runs whatever the send returned.
            PleaseWait pwir = new PleaseWait(txt.GetText(txt.PLEASEWAIT2STR));
            pwir.Visible = true;
            Application.DoEvents();
            WIFI wifi = new WIFI(true);
            Ftp ftp = new Ftp(wifi);
            pwir.Visible = false;
            pwir = null;
            Application.DoEvents();
            success = ftp.FtpSend();
            ftp = null;
            wifi.Com_Close();
            wifi = null;
            return success;
        }
        private bool CopyFile(string filename)
        {
            // Copies a report from temp to its format folder under the USB Result folder, for
            // example "A1.pdf" goes from temp\A1.pdf to \USB HD<ProgDir>\Result\Pdf\A1.pdf.
            bool success = true;
            string sfile = Path.GetTempPath() + filename;
            string ext = Path.GetExtension(filename);
            // desdirectory is swapped and restored around the copy. The subfolder already exists
            // because CreateFile's name check created it.
            string odesdirectory = desdirectory;
            desdirectory = "\\USB HD" + @var.ProgDir + "\\Result";
            switch (ext)
            {
                case ".pdf":
                    desdirectory += "\\Pdf";
                    break;
                case ".html":
                    desdirectory += "\\Html";
                    break;
                case ".csv":
                    desdirectory += "\\Csv";
                    break;
            }
            success = FileCopy(sfile, Path.GetFileNameWithoutExtension(filename), desdirectory, ext);
            Application.DoEvents();
            desdirectory = odesdirectory;
            return success;
        }
        private bool FtpFile(int index)
        {
            // Uploads this entry's reports from temp. With FTP the name prompt is skipped, so each
            // report's name equals Entry.Name plus its extension, and the two passes first count
            // then list them.
            if (!setftp())
            {
                return false;
            }
            bool result;
            int j = 0;
            if (File.Exists(Path.GetTempPath() + Entry[index].Name + ".pdf"))
            {
                j++;
            }
            if (File.Exists(Path.GetTempPath() + Entry[index].Name + ".html"))
            {
                j++;
            }
            if (File.Exists(Path.GetTempPath() + Entry[index].Name + ".csv"))
            {
                j++;
            }
            FtpFileNames = new string[j];
            j = 0;
            if (File.Exists(Path.GetTempPath() + Entry[index].Name + ".pdf"))
            {
                FtpFileNames[j++] = Path.GetTempPath() + Entry[index].Name + ".pdf";
            }
            if (File.Exists(Path.GetTempPath() + Entry[index].Name + ".html"))
            {
                FtpFileNames[j++] = Path.GetTempPath() + Entry[index].Name + ".html";
            }
            if (File.Exists(Path.GetTempPath() + Entry[index].Name + ".csv"))
            {
                FtpFileNames[j++] = Path.GetTempPath() + Entry[index].Name + ".csv";
            }
            
            result = ftp();
            FtpFileNames = null;
            return result;
        }
        private void DeleteAllFileFromTemp()
        {
            // Removes every file directly in the temp folder and the "already" subfolder with its
            // contents. Other subfolders are left alone.
            string [] delfiles = Directory.GetFiles(Path.GetTempPath());
            foreach (string str in delfiles)
            {
                File.Delete(str);
            }
            if (Directory.Exists(Path.GetTempPath() + "already"))
            {
                Directory.Delete(Path.GetTempPath() + "already", true);
            }
        }
        private string CreateFile(int type, int index)
        {
            // Picks the extension and format subfolder, checks the name against the destination,
            // and writes the report under that name into temp. For example, entry "M12" as PDF,
            // renamed to "M12b" at the prompt, gives temp\M12b.pdf. A cancel returns "" and
            // nothing is written.
            string dfile="";
            string dext="";
            string ddir="";
            switch (type)
            {
                case 0://pdf
                    dext = ".pdf";
                    ddir = desdirectory + "\\Pdf";
                    dfile = Entry[index].Name;
                    break;
                case 1://html
                    dext = ".html";
                    ddir = desdirectory + "\\Html";
                    dfile = Entry[index].Name;
                    break;
                case 2://csv
                    dext = ".csv";
                    ddir = desdirectory + "\\Csv";
                    dfile = Entry[index].Name;
                    break;
            }
            dfile = Check_Get_Destination_Filename(dfile, ddir, dext);
            if (dfile == null)
            {
                return "";
            }
            dfile = Path.GetTempPath() + dfile + dext;
            
            CreateFile(type, index, dfile);
            return dfile;
        }
        private void CreateFile(int type, int index, string desfile)
        {
            PleaseWait pwir = null;
            // The wait box is shown here only for CSV or when graphics are off, and closed before
            // the B/W conversion box appears.
            if ((type == 2) || (!@var.setupdocument.Graphics))
            {
                pwir = new PleaseWait(txt.GetText(txt.PLEASEWAIT2STR));
                pwir.Visible = true;
                Application.DoEvents();
            }

            // Opens the measurement form once per entry. A nonempty RandomFileName is handed over
            // instead of the entry name, after dir_type and dir_filename are set.
            if (!FormAlreadyCreated)
            {
                FormAlreadyCreated = true;
                if (Entry[index].RandomFileName == "")
                {
                    soufile = Entry[index].Name;
                }
                else
                {
                    soufile = Entry[index].RandomFileName;
                }
                
                @var.dir_type = 2;
                @var.dir_filename = soufile;
                FFiles.GetId(Entry[index].ShortMeasMode);
                FFiles.openform(@var.measid);
            }
            
            if (pwir != null)
            {
                pwir.Visible = false;
                pwir = null;
            }

            // Graphics in format 0 are converted first, behind their own wait box.
            if (@var.setupdocument.Graphics && (int)@var.setupdocument.GraphicsFormat == 0)//B/W
            {
                pwir = new PleaseWait(txt.GetText(txt.WAITBWCONVERSIONSTR));
                pwir.Visible = true;
                Application.DoEvents();
                TransferConvert.bwconvert();
                pwir.Visible = false;
                pwir = null;
            }

            pwir = new PleaseWait(txt.GetText(txt.PLEASEWAIT2STR));
            pwir.Visible = true;
            Application.DoEvents();
            
            // The order is required. OpenPrint creates the writer the later steps use, and
            // ClosePrint finishes the file after the title, setup, result and graph sections.
            OpenPrint(type, index, desfile);
            PrintSetup(type);
            PrintResult(type);
            Graph(type);
            ClosePrint(type);

            pwir.Visible = false;
            pwir = null;
        }
        public void CreateFile(string filename_with_extension)
        {
            // Writes one report for a stored result named by the argument. For example, "M12.csv"
            // loads M12.res from the local Result folder into a one-element list, picks type 2 and
            // writes temp\M12.csv. An unknown extension leaves type 0, which is PDF.
            int type=0;
            
            DirectoryInfo drinfo;
            drinfo = new DirectoryInfo(@var.AppPath + "\\Result");
            Files = new FileInfo[1];
            Files = drinfo.GetFiles(Path.GetFileNameWithoutExtension(filename_with_extension) + ".res");
            Entry=new ONE_ENTRY[1];
    
            getMeasMode_DateTime(0, 0);

            desfile = Path.GetTempPath() + filename_with_extension;
            switch (Path.GetExtension(filename_with_extension))
            {
                case ".pdf":
                    type = 0;
                    break;
                case ".html":
                    type = 1;
                    break;
                case ".csv":
                    type = 2;
                    break;
            }
            // The result screens fill only the tables of the formats in doctype.
            @var.doctype.PdfType = type == 0;
            @var.doctype.HtmlType = type == 1;
            @var.doctype.CsvType = type == 2;
            CreateFile(type, 0, desfile);
            
        }
        private void OpenPrint(int type, int index, string desfile)
        {
            string[,] str = new string[4, 4];
            string[,] instrstr = new string[2, 4];
            string[,] slavestr = new string[4, 4];
            int i;

            // Creates the writer for this format and opens the target file, then writes the title
            // and the header tables.
            switch (type)
            {
                case 0:
                    pdf = new Pdf();
                    pdf.OpenPrint(desfile);
                    break;
                case 1:
                    html = new Html();
                    html.OpenPrint(desfile);
                    break;
                case 2:
                    csv = new Csv();
                    csv.OpenPrint(desfile);
                    break;
            }
            // The title text depends on @var.options.GFast.
            if (!@var.options.GFast)
            {
                PrintOneLine(type, StartEgal + txt.GetText(txt.TALRIVIO35RESULTSTR) + StopEgal);
            }
            else
            {
                PrintOneLine(type, StartEgal + txt.GetText(txt.ELQ200RESULTSTR) + StopEgal);
            }
            str[0, 0] = txt.GetText(txt.RESULTNAMESTR);
            str[0, 1] = Entry[index].Name;
            str[1, 0] = txt.GetText(txt.MEASURINGMODESTR);
            str[1, 1] = Entry[index].LongMeasMode;
            str[2, 0] = txt.GetText(txt.TIMESTR);
            str[2, 1] = Entry[index].DateTime;
            str[3, 0] = txt.GetText(txt.OPERATORSTR);
            str[3, 1] = MeasForm.LMSetup2.operatorname;
            // Tables are four columns wide but only the first two are filled, and the unused cells
            // stay null.
            CreateTable(type, ref str, 0, false, true);

            EmptyLine(type, 1);
            instrstr[0, 0] = txt.GetText(txt.SERNUMSTR);
            instrstr[0, 1] = MeasForm.LMSetup2.sernum;
            instrstr[1, 0] = txt.GetText(txt.SWVERSIONSTR);
            instrstr[1, 1] = MeasForm.LMSetup2.swver;
            CreateTable(type, ref instrstr, 0, false, true);

            // Slave type 0 adds nothing. Type 1 adds one named row. Types 2 and 3 add the slave
            // name plus any known serial number and version.
            switch (MeasForm.LMSetup2.slavetype)
            {
                case 0: //there is no slave
                    break;
                case 1:
                    EmptyLine(type, 1);
                    slavestr[0, 0] = txt.GetText(txt.SLAVETYPESTR);
                    slavestr[0, 1] = txt.GetText(txt.ELC30STR);
                    CreateTable(type, ref slavestr, 0, false, true);
                    break;
                case 2:
                case 3:
                    EmptyLine(type, 1);
                    slavestr[0, 0] = txt.GetText(txt.SLAVETYPESTR);
                    if (MeasForm.LMSetup2.slavetype == 2)
                    {
                        slavestr[0, 1] = txt.GetText(txt.ECFL30SSTR);
                    }
                    else
                    {
                        // With slave type 3, hw bits 0x2 and 0x4 choose the name. If both are set,
                        // as with hw = 6, the 0x4 text wins because it is assigned last. If
                        // neither is set, the cell stays null.
                        if ((@var.statusstr.hw & 0x2) == 2)
                        {
                            slavestr[0, 1] = txt.GetText(txt.TALRIVIO35STR);
                        }
                        if ((@var.statusstr.hw & 0x4) == 4)
                        {
                            slavestr[0, 1] = txt.GetText(txt.ELQ200STR);
                        }
                    }
                    // Rows are filled from 1 without gaps. For example, a serial number "123",
                    // version 0 and version text "2.1" give row 1 with the serial number and row 2
                    // with the version text.
                    i=1;
                    if (MeasForm.LMSetup2.slavesernum != "")
                    {
                        slavestr[i, 0] = txt.GetText(txt.SERNUMSTR);
	                    slavestr[i, 1] = MeasForm.LMSetup2.slavesernum;
                        i++;
                    }
                    if (MeasForm.LMSetup2.slaveswver != 0)
                    {
                        slavestr[i, 0] = txt.GetText(txt.SWVERSIONSTR);
	                    slavestr[i, 1] = MeasForm.LMSetup2.slaveswver.ToString();
                        i++;
                    }
                    if (MeasForm.LMSetup2.slaveswvertxt != "")
                    {
                        slavestr[i, 0] = txt.GetText(txt.SWVERSIONSTR);
	                    slavestr[i, 1] = MeasForm.LMSetup2.slaveswvertxt;
                    }
                    CreateTable(type, ref slavestr, 0, false, true);
                    break;
            }

        }
        private void ClosePrint(int type)
        {
            switch (type)
            {
                case 0:
                    pdf.ClosePrint();
                    break;
                case 1:
                    html.ClosePrint();
                    break;
                case 2:
                    csv.ClosePrint();
                    break;
            }
        }
        private void PrintSetup(int type)
        {
            bool someheader=false;
            // Nothing is printed unless the setup option is on. The blank line before the cable
            // section appears only after a printed setup table.
            if (!@var.setupdocument.Setup)
            {
                return;
            }
            if (@var.document.SetupStr != null)
            {
                EmptyLine(type, 1);
                PrintOneLine(type, StartStr + txt.GetText(txt.SETUPSSTR) + StopStr);
                // CSV gets false as the last flag, and the other formats get true.
                if (type == 2)
                {
                    CreateTable(type, ref @var.document.SetupStr, @var.document.SetupPageNew, @var.document.SetupAlign, @var.document.SetupBorderVisible, false);
                }
                else
                {
                    CreateTable(type, ref @var.document.SetupStr, @var.document.SetupPageNew, @var.document.SetupAlign, @var.document.SetupBorderVisible, true);  
                }
                someheader = true;
            }
            if (@var.document.PrintCable)
            {
                if (someheader)
                {
                    EmptyLine(type, 1);
                }
                PrintCable(type);
            }
        }
        private void PrintCable(int type)
        {
            float resans;
            string[,] tabstr = null;
            string[,] cablestr = null;

            PrintOneLine(type, StartStr + txt.GetText(txt.CABLEDATASTR) + StopStr);

            tabstr = new string[2, 4];
            tabstr[0, 0] = txt.GetText(txt.APPLIEDCABLESTR);
            switch (ResultWithCable.Saved_MeasuredCable.MeasuredCableType)
            {
                case Cable.MeasuredCableType.ActCable:
                    switch(ResultWithCable.Saved_ActCable.type)
                    {
                        case 0://std
                            tabstr[0, 1] = txt.GetText(txt.STANDARDCABLESSTR);
                            break;
                        case 1://user def
                            tabstr[0, 1] = txt.GetText(txt.USERDEFCABLESSTR);
                            break;
                    }
                    break;
                case Cable.MeasuredCableType.LoadedCable:
                    tabstr[0, 1] = txt.GetText(txt.LOADEDCABLESTR);
                    break;
                case Cable.MeasuredCableType.MultiSectionCable:
                    tabstr[0, 1] = txt.GetText(txt.MULTISECTIONCABLESTR);
                    break;
            }
            tabstr[1, 0] = txt.GetText(txt.CABLETEMPERATURESTR);
            // Temperature is stored in tenths of a degree, so 235 prints "23.5 °C" with the
            // Celsius text.
            tabstr[1, 1] = ((float)(ResultWithCable.Saved_MeasuredCable.ActTemp) / 10f).ToString("F1") + " " + txt.GetText(txt.CELSIUS_STR);
            CreateTable(type, ref tabstr, 0, false, true);

            EmptyLine(type, 1);
            switch (ResultWithCable.Saved_MeasuredCable.MeasuredCableType)
            {
                case Cable.MeasuredCableType.ActCable:
                    cablestr = new string[8, 4];
                    cablestr[0, 0] = txt.GetText(txt.CABLENAMESTR);
                    cablestr[0, 1] = ResultWithCable.Saved_ActCable.name;
                    cablestr[1, 0] = txt.GetText(txt.CABLETYPESTR);           //2_1
                    cablestr[1, 1] = ResultWithCable.Saved_ActCable.ctype;
                    switch (@var.pvunit)
                    {
                        case @var.PvType.Vper2:
                            cablestr[2, 0] = txt.GetText(txt.VPER2STR);       //2_2
                            // vper2 is stored in tenths, so 2010 prints "201.0".
                            cablestr[2, 1] = ((float)ResultWithCable.Saved_ActCable.vper2 / 10f).ToString("F1") + " " + txt.GetText(txt.mPERusSTR);
                            break;
                        case @var.PvType.VOP:
                            cablestr[2, 0] = txt.GetText(txt.VOPSTR);          //2_2
                            // Same stored value shown as a percentage by dividing by 15 (tenths, then
                            // 1.5). Example: 1005 prints "67.0".
                            cablestr[2, 1] = ((float)ResultWithCable.Saved_ActCable.vper2 / 15f).ToString("F1") + " " + txt.GetText(txt.PERCENTSTR);
                            break;
                    }
                    cablestr[3, 0] = txt.GetText(txt.WIREMATERIALSTR);         //2_3
                    switch (ResultWithCable.Saved_ActCable.material)
                    {
                        case Cable.MaterialType.Al:
                            cablestr[3, 1] = txt.GetText(txt.AL_STR);
                            break;
                        case Cable.MaterialType.Cu:
                            cablestr[3, 1] = txt.GetText(txt.CU_STR);
                            break;
                    }
                    cablestr[4, 0] = txt.GetText(txt.WIREDIAMETERSTR);         //2_4
                    // Diameter is stored in hundredths of a millimetre, so 65 prints "0.65".
                    cablestr[4, 1] = ((float)ResultWithCable.Saved_ActCable.dia / 100f).ToString("F2") + " " + txt.GetText(txt.MMSTR);
                    cablestr[5, 0] = txt.GetText(txt.WIRERESISTANCESTR);       //2_5
                    // Wire resistance is recomputed for the measured cable temperature from its
                    // 20-degree reference value, then shown in hundredths like the diameter.
                    resans = Cable.CalculateResvsTemp(ResultWithCable.Saved_ActCable.wresref20, ResultWithCable.Saved_MeasuredCable.ActTemp, ResultWithCable.Saved_ActCable.material);
                    cablestr[5, 1] = ((float)resans / 100f).ToString("F2") + " " + txt.GetText(txt.OHMPERKMSTR);
                    cablestr[6, 0] = txt.GetText(txt.MUTUALCAPACSTR);          //2_6
                    cablestr[6, 1] = ((float)ResultWithCable.Saved_ActCable.mcap / 10f).ToString("F1") + " " + txt.GetText(txt.NFSTR);
                    cablestr[7, 0] = txt.GetText(txt.WIRETOGNDCAPACSTR);       //2_7
                    cablestr[7, 1] = ((float)ResultWithCable.Saved_ActCable.wcap / 10f).ToString("F1") + " " + txt.GetText(txt.NFSTR);
                    break;
                case Cable.MeasuredCableType.LoadedCable:
                    // A loaded cable table has five two-column rows: coil count, coil resistance,
                    // cable name, diameter and material.
                    cablestr = new string[5, 2];
                    cablestr[0, 0] = txt.GetText(txt.NUMBEROFCOILSSTR);
                    cablestr[0, 1] = ResultWithCable.Saved_LoadedCable.coilnum.ToString();
                    cablestr[1, 0] = txt.GetText(txt.RESISTANCEOFCOILSSTR);
                    cablestr[1, 1] = ((float)ResultWithCable.Saved_LoadedCable.coilres / 100f).ToString("F2") + " " + txt.GetText(txt.OHMSTR);
                    cablestr[2, 0] = txt.GetText(txt.CABLENAMESTR);
                    cablestr[2, 1] = ResultWithCable.Saved_LoadedCable.Cable.name;
                    cablestr[3, 0] = txt.GetText(txt.WIREDIAMETERSTR);
                    cablestr[3, 1] = ((float)ResultWithCable.Saved_LoadedCable.Cable.dia / 100f).ToString("F2") + " " + txt.GetText(txt.MMSTR);
                    cablestr[4, 0] = txt.GetText(txt.WIREMATERIALSTR);         //2_3
                    switch (ResultWithCable.Saved_LoadedCable.Cable.material)
                    {
                        case Cable.MaterialType.Al:
                            cablestr[4, 1] = txt.GetText(txt.AL_STR);
                            break;
                        case Cable.MaterialType.Cu:
                            cablestr[4, 1] = txt.GetText(txt.CU_STR);
                            break;
                    }
                    break;                    
                case Cable.MeasuredCableType.MultiSectionCable:                    
                    int k, l;
                    // Counts sections up to the first with zero length, at most 10. Three filled
                    // sections give k = 3.
                    for (k = 0; k < 10; k++)
                    {
                        if (ResultWithCable.Saved_MultiSectionCable[k].length==0)
                        {
                            break;
                        }
                    }
                    l=k;    
                    // One header row plus one row per section, in six columns. Three sections give
                    // a 4×6 table with an empty top-left cell and rows labelled S1 to S3.
                    cablestr = new string[1 + l, 6];
                    cablestr[0, 1] = txt.GetText(txt.LENGTHSTR);
                    cablestr[0, 2] = txt.GetText(txt.CABLENAMESTR);
                    cablestr[0, 3] = txt.GetText(txt.WIREDIAMETERSTR);
                    cablestr[0, 4] = txt.GetText(txt.WIREMATERIALSTR);
                    cablestr[0, 5] = txt.GetText(txt.WIRERESISTANCESTR);
                    for (k = 0; k < l; k++)
                    {
                        cablestr[1+k, 0] = "S" + (k + 1).ToString();
                        cablestr[1+k, 1] = ResultWithCable.Saved_MultiSectionCable[k].length.ToString() + " " + txt.GetText(txt.MSTR);
                        cablestr[1+k, 2] = ResultWithCable.Saved_MultiSectionCable[k].Cable.name;
                        cablestr[1+k, 3] = ((float)ResultWithCable.Saved_MultiSectionCable[k].Cable.dia / 100f).ToString("F2") + " " + txt.GetText(txt.MMSTR);
                        switch (ResultWithCable.Saved_MultiSectionCable[k].Cable.material)
                        {
                            case Cable.MaterialType.Al:
                                cablestr[1+k, 4] = txt.GetText(txt.AL_STR);
                                break;
                            case Cable.MaterialType.Cu:
                                cablestr[1+k, 4] = txt.GetText(txt.CU_STR);
                                break;
                        }
                        resans = Cable.CalculateResvsTemp(ResultWithCable.Saved_MultiSectionCable[k].Cable.wresref20, ResultWithCable.Saved_MeasuredCable.ActTemp, ResultWithCable.Saved_MultiSectionCable[k].Cable.material);
                        cablestr[1+k, 5] = ((float)resans/100f).ToString("F2") + " " + txt.GetText(txt.OHMPERKMSTR);
                    }
                    break;
            }
            CreateTable(type, ref cablestr, 0, false, true);
        }
        private void PrintResult(int type)
        {
            switch (type)
            {
                // PDF and HTML print results only when the alphanumerics option is on.
                case 0:
                case 1:
                    if (!@var.setupdocument.Alphanumerics)
                    {
                        return;
                    }
                    if (@var.document.ResultStr != null)
                    {
                        EmptyLine(type, 1);
                        PrintOneLine(type, StartStr + txt.GetText(txt.RESULTSTR) + StopStr);
                        if (@var.document.ResultStr != null)
                        {
                            CreateTable(type, ref @var.document.ResultStr, @var.document.ResultPageNew, @var.document.ResultAlign, @var.document.ResultBorderVisible, true);
                        }
                    }
                    break;
                case 2://csv
                    // CSV ignores that option and prints its own table whenever one exists, with
                    // false as the last flag.
                    if (@var.document.CsvResultStr != null)
                    {
                        EmptyLine(type, 1);
                        PrintOneLine(type, StartStr + txt.GetText(txt.RESULTSTR) + StopStr);
                        if (@var.document.CsvResultStr != null)
                        {
                            CreateTable(type, ref @var.document.CsvResultStr, @var.document.ResultPageNew, @var.document.ResultAlign, @var.document.ResultBorderVisible, false);
                        }
                    }
                    break;
            }
        }
        private void PrintOneLine(int type, string str)
        {
            // Sends the line to whichever writer type selects, so OpenPrint must have created it.
            switch (type)
            {
                case 0:
                    pdf.PrintOneLine(str);
                    break;
                case 1:
                    html.PrintOneLine(str);
                    break;
                case 2:
                    csv.PrintOneLine(str);
                    break;
            }
        }
        private void EmptyLine(int type, int number)
        {
            
            // HTML has its own blank-line call. PDF and CSV get one " " line each, so number 2
            // prints two lines and 0 prints none.
            if (type == 1)
            {
                html.EmptyLine(number);
                return;
            }
            while (number != 0)
            {
                PrintOneLine(type, " ");
                number--;
            }
        }
        private void CreateTable(int type, ref string[,] Str, bool PageNew, int Align, bool Visible, bool typ)
        {
            // PDF uses the page break, alignment and border settings; HTML uses only alignment and
            // border; CSV uses only the typ flag.
            switch (type)
            {
                case 0:
                    pdf.CreateTable(ref Str, PageNew, Align, Visible);
                    break;
                case 1:
                    html.CreateTable(ref Str, Align, Visible);
                    break;
                case 2:
                    csv.CreateTable(ref Str, typ);
                    break;
            }
        }
        private void CreateTable(int type, ref string[,] Str, int Align, bool Visible, bool typ)
        {
            // No page break.
            CreateTable(type, ref Str, false, Align, Visible, typ);
        }
        private void CreateTable(int type, ref string[,] Str, bool typ)
        {
            // No page break, alignment 0 and no border.
            CreateTable(type, ref Str, false, 0, false, typ);
        }
        private void Graph(int type)
        {
            // CSV never gets graphics, and neither format does when the graphics option is off.
            if ((type == 2) || (!@var.setupdocument.Graphics))
            {
                return;
            }
            switch (type)
            {
                case 0:
                    pdf.Graph();
                    break;
                case 1:
                    html.Graph();
                    break;
            }
            Application.DoEvents();
        }
        public static string getpicname(string str)
        {
            string sn = "";
            // Collects the digits found from index 3 up to the first non-digit and pads one digit
            // to two. For example, "abc7x" gives "07" and looks for temp\07.png. It returns ""
            // when there are no digits there or the file is missing.
            for (int j = 3; j < str.Length; j++)
            {
                if (Char.IsDigit(str[j]))
                {
                    sn += str[j];
                }
                else
                {
                    break;
                }
            }
            if (sn == "")
            {
                return "";
            }
            if (sn.Length == 1)
            {
                sn = "0" + sn;
            }
            string filename = Path.GetTempPath() + sn + ".png";
            if (!File.Exists(filename))
            {
                return "";
            }
            return filename;
        }
        public static void picprinted(string filename)
        {
            // Moves a picture out of the temp root into the "already" subfolder, so a later
            // getpicname no longer finds it. Only the name is kept, so the source is always the
            // temp root.
            if (!Directory.Exists(Path.GetTempPath() + "already"))
            {
                Directory.CreateDirectory(Path.GetTempPath() + "already");
            }
            string temp = Path.GetFileName(filename);
            File.Move(Path.GetTempPath() + temp, Path.GetTempPath() + "already\\" + temp);
        }
        public static void getprintedpic()
        {
            // Moves every parked picture back to the temp root and removes "already", undoing
            // picprinted. Without that folder it does nothing.
            if (!Directory.Exists(Path.GetTempPath() + "already"))
            {
                return;
            }
            DirectoryInfo di;
            di = new DirectoryInfo(Path.GetTempPath() + "already");
            FileInfo[] files = di.GetFiles("*.*");
            if (files != null && files.Length != 0)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    File.Move(Path.GetTempPath() + "already\\" + files[i].Name, Path.GetTempPath() + files[i].Name);
                }
            }
            Directory.Delete(Path.GetTempPath() + "already", true);
        }
    }
}
