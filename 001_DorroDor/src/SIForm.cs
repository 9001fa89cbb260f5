/*
 * Edits the system-independent cable limit table on a clickable bitmap and saves it as an
 * automatic-test setup. FormInit prepares AutoTestData.t and draws the page through cablepar. From
 * then on a 100 ms ClickTimer polls ParEdit for taps, maps each tapped field to an item code and
 * hands it to one of the edit methods. Each edit method erases the old text, asks for a value in a
 * SimpleInput dialog and redraws the value. Throughout, -32768 marks an unset cell: show draws
 * nothing for it and savecheck blocks saving while the frequency range or the first table
 * frequency still holds it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Parameter editor of the system-independent test: the cable limit table of SIData
    /// (frequency in kHz, loss, impedance, LCL, reflection, NEXT and FEXT limits), the impedance
    /// and the frequency range, saved as a setup with vmmode 11. Built like the cable page of
    /// ShdslForm.
    /// </summary>
    internal class SIForm : MeasForm
    {
        /// <summary>
        /// Create resets the table to unset values; Modify enables Save at once because the loaded
        /// setup is already complete.
        /// </summary>
        private ParEdit.EditMode EditMode;
        private Timer ClickTimer;

        public SIForm()
        {
            @var.measid = 168;
            startstopButton.Visible = false;
            helpButton.Visible = false;
            saveButton.Visible = true;
            saveButton.Enabled = false;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
            DisableInfo();
            // Taps are not handled in the MouseDown handler itself but picked up here every 100 ms
            // from ParEdit.ClickExist.
            ClickTimer = new Timer();
            ClickTimer.Interval = 100;
            ClickTimer.Tick += new EventHandler(ClickTimer_Tick);
        }

        public void FormInit(ParEdit.EditMode editmode)
        {
            EditMode = editmode;
            ParEdit.ClickExist = false;
            ClickTimer.Enabled = true;
            // Esc puts editt back into AutoTestData.t when the user does not choose to save.
            AutoTestData.editt = AutoTestData.t;
            if (EditMode == ParEdit.EditMode.Modify)
                saveButton.Enabled = true;
            if (EditMode == ParEdit.EditMode.Create)
            {
                AutoTestData.AutomaticSetup.vmmode = 11;
                AutoTestData.AutomaticSetup.sysindmode = 1;
                AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.SYSTEMINDEPENDENTESTSTR);
                AutoTestData.t.imped = 100;
                // -32768 is the unset marker, so a new setup starts with no range and an empty
                // 8-by-12 table.
                AutoTestData.t.minfreq = -32768;
                AutoTestData.t.maxfreq = -32768;
                for (int r = 0; r < 8; r++)
                    for (int i = 0; i < 12; i++)
                        AutoTestData.t.freqresplim[r, i] = -32768;
            }
            cablepar();
        }

        protected override void esc_Click(object sender, EventArgs e)
        {
            // Saving is only offered when Save is enabled and ParEdit reports unsaved edits; in
            // every other case the edits are rolled back to editt.
            if (saveButton.Enabled && ParEdit.NotSaved && ParEdit.NotSavedQuery())
                save_Click(null, null);
            else
                AutoTestData.t = AutoTestData.editt;
            ClickTimer.Dispose();
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        private void ClickTimer_Tick(object sender, EventArgs e)
        {
            // The timer is off while an edit dialog is open, so a tap made during the dialog
            // cannot start a second edit; it is switched back on at the end.
            ClickTimer.Enabled = false;
            if (ParEdit.ClickExist)
            {
                // Only taps on the cable page bitmap ("cp") count; SearchName turns the tap into
                // ParEdit.ClickedItem.
                if (ParEdit.picturebox != null && ParEdit.picturebox.Name == "cp")
                {
                    ParEdit.SearchName(SIData.SI_cable_struct);
                    Feldolg_Cable();
                }
                ParEdit.ClickExist = false;
            }
            ClickTimer.Enabled = true;
        }

        private void Feldolg_Cable()
        {
            // The item code has the field group in the high nibble and the table row in the low
            // nibble: 0x10 groups are the frequency column, and, for example, 0x35 edits limit row
            // 2 (impedance minimum) at table row 5.
            int item = ParEdit.ClickedItem;
            if (item == ParEdit.NONE) return;
            if (item == SIData.Z) IMPEDANCE_Edit();
            else if (item == SIData.FMIN) FRANGE_Edit(true);
            else if (item == SIData.FMAX) FRANGE_Edit(false);
            else if ((item & 0xF0) == 0x10) FR_Edit(item & 0xF);
            // Groups 0x20 to 0x80 are the limit rows 1 to 7 of freqresplim.
            else LIMIT_Edit((item >> 4) - 1, item & 0xF);
            ParEdit.picturebox.Refresh();
            // Save is re-evaluated after every edit, so clearing a required value disables it
            // again.
            savecheck();
        }

        protected override bool SaveSetupBin(string dir, string filename)
        {
            // The setup is written under measid 111 rather than the editor's 168.
            @var.measid = 111;
            AutomaticTest.t2t0copy();
            RefreshMSetup();
            // OffDisable is set to 1 for the whole write and reset to 0 on each of the three
            // exits.
            BVar.OffDisable = 1;
            if (SaveCommon("\\Setup", filename, false) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }
            // The stored system name becomes the file name without its extension.
            AutoTestData.AutomaticSetup.Systemname = Path.GetFileNameWithoutExtension(filename);
            if (FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup, "\\Setup", filename, 1) == 0)
            {
                BVar.OffDisable = 0;
                return false;
            }
            BVar.OffDisable = 0;
            ParEdit.NotSaved = false;
            return true;
        }

        /// <summary>
        /// Saving needs the frequency range and at least one table frequency.
        /// </summary>
        private void savecheck()
        {
            // A setup needs both range ends and table frequency 0; the limit cells may stay empty.
            saveButton.Enabled = AutoTestData.t.minfreq != -32768 && AutoTestData.t.maxfreq != -32768 && AutoTestData.t.freqresplim[0, 0] != -32768;
        }

        private void cablepar()
        {
            // Headings and units are written into the page bitmap itself, so redrawing a value
            // means writing into the same bitmap.
            ParEdit.picturebox = CreatePicFromFile("cp", "paredit\\cablepar_hs.bmp", 15, 44);
            ParEdit.picturebox.Visible = true;
            ParEdit.picturebox.MouseDown += new MouseEventHandler(ParEdit.picture_MouseDown);
            ParEdit.bitmap = (Bitmap)ParEdit.picturebox.Image;
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.KHZSTR), 30, 23, 1, Const.KISZEL_COLORWHITE);
            string[][] head = new string[][] { txt.LOSS2STR, txt.IMPEDANCESTR, null, txt.LCLSTR, txt.REFLSTR, txt.NEXTSTR, txt.FEXTSTR };
            for (int c = 0; c < 7; c++)
            {
                // Column c starts at x = 108 + 72c; column 1 carries the impedance heading shifted
                // 36 px so it spans both impedance columns, and column 2 has none.
                int x = 108 + 72 * c;
                if (head[c] != null) WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(head[c]), c == 1 ? x + 36 : x, 0, 1, Const.KISZEL_COLORWHITE);
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(c == 1 || c == 2 ? txt.OHMSTR : txt.DBSTR), x, 23, 1, Const.KISZEL_COLORWHITE);
                // Loss and the upper impedance column are maxima; every other column is a minimum.
                WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(c == 0 || c == 2 ? txt.MAXSTR : txt.MINSTR), x, 46, 1, Const.KISZEL_COLORWHITE);
            }
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.IMPEDANCESTR), 78, 368, 2, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MINSTR) + " " + txt.GetText(txt.KHZSTR), 272, 368, 2, Const.KISZEL_COLORWHITE);
            WriteTxtToBmp(null, ref ParEdit.bitmap, txt.GetText(txt.MAXSTR) + " " + txt.GetText(txt.KHZSTR), 466, 368, 2, Const.KISZEL_COLORWHITE);
            HeadMenu.Text = txt.GetText(txt.CABLEPARAMETERSTR);
            for (int i = 0; i < 12; i++)
            {
                // The frequency column is only drawn for table rows 0 to 10, while the limit rows
                // are drawn for all 12.
                if (i < 11) show(SIData.FR[i], AutoTestData.t.freqresplim[0, i].ToString(), AutoTestData.t.freqresplim[0, i], Const.KISZEL_COLORWHITE);
                for (int r = 1; r < 8; r++)
                    show(id(r, i), text(r, AutoTestData.t.freqresplim[r, i]), AutoTestData.t.freqresplim[r, i], Const.KISZEL_COLORWHITE);
            }
            show(SIData.Z, AutoTestData.t.imped.ToString(), AutoTestData.t.imped, Const.KISZEL_COLORWHITE);
            show(SIData.FMIN, AutoTestData.t.minfreq.ToString(), AutoTestData.t.minfreq, Const.KISZEL_COLORWHITE);
            show(SIData.FMAX, AutoTestData.t.maxfreq.ToString(), AutoTestData.t.maxfreq, Const.KISZEL_COLORWHITE);
        }

        private static int id(int row, int i)
        {
            // Maps limit row 1..7 (loss max, impedance min and max, LCL, reflection, NEXT, FEXT)
            // and table row i to a field id.
            int[][] ids = new int[][] { SIData.LOSS_MAX, SIData.IMP_MIN, SIData.IMP_MAX, SIData.LCL_MIN, SIData.REFL_MIN, SIData.NEXT_MIN, SIData.FEXT_MIN };
            return ids[row - 1][i];
        }

        /// <summary>
        /// Impedances are kept in tenths of an ohm, the other limits in hundredths of a dB.
        /// </summary>
        private static string text(int row, short v)
        {
            // Integer division drops the tenth: impedance 1234 shows as "123", while a loss of
            // 1550 shows as "15.5".
            if (row == 2 || row == 3) return (v / 10).ToString();
            return (v / 100.0F).ToString("0.0");
        }

        /// <summary>
        /// Draws a set value at its field; the background colour erases it.
        /// </summary>
        private void show(int name, string s, short v, Color col)
        {
            // Unset cells are never drawn, so erasing or redrawing an empty cell does nothing.
            if (v == -32768) return;
            ParEdit.GetPosition(SIData.SI_cable_struct, name);
            WriteTxtToBmp(null, ref ParEdit.bitmap, s, ParEdit.XPos, ParEdit.YPos, 1, col);
        }

        /// <summary>
        /// Moves a tap on an empty row up to the first row after the last set frequency.
        /// </summary>
        private int getmaxindex(int index)
        {
            while (index > 0 && AutoTestData.t.freqresplim[0, index - 1] == -32768) index--;
            // With frequencies set in rows 0 to 2, a tap on row 7 edits row 3, so the table fills
            // without gaps.
            return index;
        }

        private int input(string[] head, string[] param, string[] dim, short v, int lo, int hi, int dec, out bool ok)
        {
            // The dialog reads and writes the value through @var.SimpleInputInt; the return value
            // is only meaningful when ok is true, which every caller checks.
            @var.SimpleInputInt = v;
            SimpleInput si = new SimpleInput(txt.GetText(head), txt.GetText(param), txt.GetText(dim), true, v != -32768, lo, hi, dec, -32768);
            ok = si.ShowDialog() == DialogResult.OK;
            si = null;
            return @var.SimpleInputInt;
        }

        private void FR_Edit(int index)
        {
            bool ok;
            index = getmaxindex(index);
            short v = AutoTestData.t.freqresplim[0, index];
            // Frequencies must rise strictly. With neighbours 100 and 200 kHz the allowed range is
            // 101 to 199, and an unset or last row allows up to 32000.
            int lo = index == 0 ? 1 : AutoTestData.t.freqresplim[0, index - 1] + 1;
            int hi = index < 10 && AutoTestData.t.freqresplim[0, index + 1] > 0 ? AutoTestData.t.freqresplim[0, index + 1] - 1 : 32000;
            // Drawing the old value in the background colour erases it before the dialog, and the
            // final show writes the resulting value, old or new.
            show(SIData.FR[index], v.ToString(), v, Const.BGCOLOR);
            int n = input(txt.FREQENCYSTR, txt.FREQENCYSTR, txt.KHZSTR, v, lo, hi, 0, out ok);
            if (ok) AutoTestData.t.freqresplim[0, index] = (short)n;
            v = AutoTestData.t.freqresplim[0, index];
            show(SIData.FR[index], v.ToString(), v, Const.KISZEL_COLORWHITE);
        }

        /// <summary>
        /// Limit row 1..7 at table row index; row 0 of the limit columns is not used.
        /// </summary>
        private void LIMIT_Edit(int row, int index)
        {
            bool ok;
            // Table row 0 of the limit rows is never edited, so a tap there is ignored.
            if (row < 1 || row > 7 || index == 0) return;
            index = getmaxindex(index);
            short v = AutoTestData.t.freqresplim[row, index];
            show(id(row, index), text(row, v), v, Const.BGCOLOR);
            bool imp = row == 2 || row == 3;
            // The dialog works in whole ohms or tenths of a dB.
            short shown = v == -32768 ? v : (short)(v / 10);
            string[][] head = new string[][] { txt.LOSSSTR, txt.IMPEDANCESTR, txt.IMPEDANCESTR, txt.LCLSTR, txt.REFLSTR, txt.NEXTSTR, txt.FEXTSTR };
            // Ohms take 0..9999 with no decimals and dB values take 0..900 tenths. The prompt says
            // maximum for loss and the upper impedance limit.
            int n = input(head[row - 1], row == 1 || row == 3 ? txt.MAXIMUMSTR : txt.MINIMUMSTR, imp ? txt.OHMSTR : txt.DBSTR, shown, 0, imp ? 9999 : 900, imp ? 0 : 1, out ok);
            // Multiplying by 10 returns to storage units (15.5 dB: 155 in the dialog, 1550
            // stored), and -32768 is kept as is so the cell can be cleared. An impedance of 123.4
            // ohm comes back as 1230.
            if (ok) AutoTestData.t.freqresplim[row, index] = n == -32768 ? (short)-32768 : (short)(n * 10);
            v = AutoTestData.t.freqresplim[row, index];
            show(id(row, index), text(row, v), v, Const.KISZEL_COLORWHITE);
        }

        private void IMPEDANCE_Edit()
        {
            bool ok;
            short v = AutoTestData.t.imped;
            show(SIData.Z, v.ToString(), v, Const.BGCOLOR);
            int n = input(txt.IMPEDANCESTR, txt.IMPEDANCESTR, txt.OHMSTR, v, 50, 1000, 0, out ok);
            // The line impedance cannot be cleared; an unset answer leaves the old value.
            if (ok && n != -32768) AutoTestData.t.imped = (short)n;
            show(SIData.Z, AutoTestData.t.imped.ToString(), AutoTestData.t.imped, Const.KISZEL_COLORWHITE);
        }

        private void FRANGE_Edit(bool min)
        {
            bool ok;
            short v = min ? AutoTestData.t.minfreq : AutoTestData.t.maxfreq;
            int name = min ? SIData.FMIN : SIData.FMAX;
            show(name, v.ToString(), v, Const.BGCOLOR);
            // Range ends take 1..32000 kHz; no check ties the minimum to the maximum.
            int n = input(txt.FREQENCYSTR, min ? txt.MINIMUMSTR : txt.MAXIMUMSTR, txt.KHZSTR, v, 1, 32000, 0, out ok);
            if (ok)
            {
                if (min) AutoTestData.t.minfreq = (short)n;
                else AutoTestData.t.maxfreq = (short)n;
            }
            v = min ? AutoTestData.t.minfreq : AutoTestData.t.maxfreq;
            show(name, v.ToString(), v, Const.KISZEL_COLORWHITE);
        }
    }
}
