/*
 * Provides the shared state and helpers behind the parameter-editing screens, and edits single
 * entries of the frequency-response limit table. paredit resets the shared picture boxes and
 * bitmaps, marks the setup as unsaved and opens the modal editor form chosen by the edit type. The
 * MouseDown handlers record a click into the shared XPos/YPos, which SearchName hit-tests against
 * a NONE-terminated POS_STRUCT table; GetPosition does the reverse and moves XPos/YPos onto a
 * named item. Each *_Edit method picks one row of AutoTestData.t.freqresplim, opens a SimpleInput
 * dialog on it, and writes the result back in tenths, with -32768 meaning an empty entry.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    internal class ParEdit
    {
        /// <summary>
        /// Result of the most recent SimpleInput dialog opened by the *_Edit methods; each of them
        /// reads it right after ShowDialog to decide whether to store the value.
        /// </summary>
        private DialogResult SIres_uni;

        /// <summary>
        /// Set to true each time paredit opens an editor; NotSavedQuery clears it when the user
        /// declines to save.
        /// </summary>
        public static bool NotSaved = true;
        /// <summary>
        /// Set only for the Adsl, Adsl2 and Adsl2p cases in paredit, so after any other edit type
        /// it keeps whatever value it had before.
        /// </summary>
        public  static EditType EditSystem = EditType.Adsl;
        /// <summary>
        /// Values are not consecutive (12, 13, 51, 52), so code that casts stored integers to this
        /// enum must use these exact numbers.
        /// </summary>
        public enum EditType
        {
            Adsl = 1,
            Vdsl = 2,
            Shdsl = 3,
            VoiceFreq = 4,
            SystemInd = 5,
            Hdsl = 6,
            Adsl2 = 12,
            Adsl2p = 13,
            SystemIndVF = 51,
            SystemIndHF = 52
        };

        public enum EditMode
        {
            Create = 0,
            Modify = 1
        };

        /// <summary>
        /// One rectangular clickable item: name is its identifier and xpos/ypos/width/height its
        /// area; tables of these end with an entry whose name is NONE.
        /// </summary>
        public struct POS_STRUCT
        {
            public int name;
            public int xpos;
            public int ypos;
            public int width;
            public int height;

            public POS_STRUCT(int in_name, int in_xpos, int in_ypos, int in_width, int in_height)
            {
                name = in_name;
                xpos = in_xpos;
                ypos = in_ypos;
                width = in_width;
                height = in_height;
            }
        };

        /// <summary>
        /// Terminator name for POS_STRUCT tables and the "nothing clicked" value of ClickedItem.
        /// </summary>
        public static int NONE = 0;

        /// <summary>
        /// Up to nine picture boxes with their bitmaps, shared by all editor forms; paredit nulls
        /// them all and cls hides and drops the non-null ones.
        /// </summary>
        public static PictureBox picturebox, picturebox1, picturebox2, picturebox3, picturebox4;
        public static PictureBox picturebox5, picturebox6, picturebox7, picturebox8;
        public static Bitmap bitmap, bitmap1, bitmap2, bitmap3, bitmap4;
        public static Bitmap bitmap5, bitmap6, bitmap7, bitmap8;

        /// <summary>
        /// Shared by every MouseDown handler, SearchName, GetPosition and getmaxindex_uni, so a
        /// click on any picture box overwrites the last position.
        /// </summary>
        public static int XPos, YPos;
        /// <summary>
        /// Fr_YPos is moved up in step with YPos when getmaxindex_uni skips empty rows.
        /// </summary>
        public static int Fr_XPos, Fr_YPos;
        /// <summary>
        /// One flag per picture box, set by that box's MouseDown handler, telling which box the
        /// position in XPos/YPos came from; nothing in this class clears them.
        /// </summary>
        public static bool ClickExist, ClickExist1, ClickExist2, ClickExist3, ClickExist4;
        public static bool ClickExist5, ClickExist6, ClickExist7, ClickExist8;
        /// <summary>
        /// Output of SearchName: the name and table index of the hit item, or NONE and -1 when
        /// nothing was hit.
        /// </summary>
        public static int ClickedItem, ClickedIndex;

        /// <summary>
        /// Opens the editor for the given edit type and returns only after the user closes it; edit
        /// types with no case here, such as SystemIndVF and SystemIndHF, open nothing but still get
        /// the reset below.
        /// </summary>
        public static void paredit(EditMode editmode, EditType edittype)
        {

            picturebox8 = null;
            picturebox7 = null;
            picturebox6 = null;
            picturebox5 = null;
            picturebox4 = null;
            picturebox3 = null;
            picturebox2 = null;
            picturebox1 = null;
            picturebox = null;
            bitmap8 = null;
            bitmap7 = null;
            bitmap6 = null;
            bitmap5 = null;
            bitmap4 = null;
            bitmap3 = null;
            bitmap2 = null;
            bitmap1 = null;
            bitmap = null;

            // Set before the form opens so the form starts from the unsaved state.
            NotSaved = true;

            switch (edittype)
            {
                case EditType.Adsl:
                case EditType.Adsl2:
                case EditType.Adsl2p:

                    EditSystem = edittype;
                    AdslForm a = new AdslForm();
                    a.FormInit(editmode);
                    // ShowDialog is modal, so control returns to the switch only after the form
                    // closes.
                    a.ShowDialog();
                    a = null;
                    break;

                case EditType.Vdsl:

                    VdslForm v = new VdslForm();
                    v.FormInit(editmode);
                    v.ShowDialog();
                    v = null;
                    break;

                case EditType.Shdsl:

                    ShdslForm f = new ShdslForm();
                    f.FormInit(editmode);

                    f.ShowDialog();
                    f = null;
                    break;

                case EditType.VoiceFreq:

                    VFForm vf = new VFForm();
                    vf.FormInit(editmode);
                    vf.ShowDialog();
                    vf = null;
                    break;

                case EditType.SystemInd:

                    SIForm si = new SIForm();
                    si.FormInit(editmode);
                    si.ShowDialog();
                    si = null;
                    break;
                case EditType.Hdsl:

                    HdslForm hl = new HdslForm();
                    hl.FormInit(editmode);
                    hl.ShowDialog();
                    hl = null;
                    break;
            }

        }

        /// <summary>
        /// Hides each picture box that is set and forgets it and its bitmap, so the next drawing
        /// starts from an empty set; boxes already null are skipped.
        /// </summary>
        public static void cls()
        {
            if (picturebox != null)
            {
                picturebox.Visible = false;
                picturebox = null;
                bitmap = null;
            }

            if (picturebox1 != null)
            {
                picturebox1.Visible = false;
                picturebox1 = null;
                bitmap1 = null;
            }
            if (picturebox2 != null)
            {
                picturebox2.Visible = false;
                picturebox2 = null;
                bitmap2 = null;
            }
            if (picturebox3 != null)
            {
                picturebox3.Visible = false;
                picturebox3 = null;
                bitmap3 = null;
            }
            if (picturebox4 != null)
            {
                picturebox4.Visible = false;
                picturebox4 = null;
                bitmap4 = null;
            }
            if (picturebox5 != null)
            {
                picturebox5.Visible = false;
                picturebox5 = null;
                bitmap5 = null;
            }
            if (picturebox6 != null)
            {
                picturebox6.Visible = false;
                picturebox6 = null;
                bitmap6 = null;
            }
            if (picturebox7 != null)
            {
                picturebox7.Visible = false;
                picturebox7 = null;
                bitmap7 = null;
            }
            if (picturebox8 != null)
            {
                picturebox8.Visible = false;
                picturebox8 = null;
                bitmap8 = null;
            }
        }

        /// <summary>
        /// Every picture handler does the same two steps: store the click position relative to the
        /// picture box and raise its own ClickExist flag.
        /// </summary>
        public static void picture_MouseDown(object sender, MouseEventArgs e)
        {
            XPos = e.X;
            YPos = e.Y;
            ClickExist = true;
        }

        public static void picture1_MouseDown(object sender, MouseEventArgs e)
        {
            XPos = e.X;
            YPos = e.Y;
            ClickExist1 = true;
        }

        public static void picture2_MouseDown(object sender, MouseEventArgs e)
        {
            XPos = e.X;
            YPos = e.Y;
            ClickExist2 = true;
        }

        public static void picture3_MouseDown(object sender, MouseEventArgs e)
        {
            XPos = e.X;
            YPos = e.Y;
            ClickExist3 = true;
        }

        public static void picture4_MouseDown(object sender, MouseEventArgs e)
        {
            XPos = e.X;
            YPos = e.Y;
            ClickExist4 = true;
        }
        public static void picture5_MouseDown(object sender, MouseEventArgs e)
        {
            XPos = e.X;
            YPos = e.Y;
            ClickExist5 = true;
        }
        public static void picture6_MouseDown(object sender, MouseEventArgs e)
        {
            XPos = e.X;
            YPos = e.Y;
            ClickExist6 = true;
        }

        public static void picture7_MouseDown(object sender, MouseEventArgs e)
        {
            XPos = e.X;
            YPos = e.Y;
            ClickExist7 = true;
        }
        public static void picture8_MouseDown(object sender, MouseEventArgs e)
        {
            XPos = e.X;
            YPos = e.Y;
            ClickExist8 = true;
        }
        /// <summary>
        /// Hit-tests the last click against a table and, on a hit, moves XPos/YPos to the item's
        /// top-centre point.
        /// </summary>
        public static void SearchName(POS_STRUCT[] pos_struct)
        {
            ClickedItem = NONE;
            ClickedIndex = -1;
            int i = 0;
            // The table must end with a NONE-named entry; the loop stops there or at the first
            // item containing the click, so with overlapping items the earliest one wins.
            while (pos_struct[i].name != NONE)
            {
                // Edges are inclusive: an item at xpos 10, width 40 is hit for XPos 10 through 50.
                if (XPos >= pos_struct[i].xpos && XPos <= pos_struct[i].xpos + pos_struct[i].width &&
                    YPos >= pos_struct[i].ypos && YPos <= pos_struct[i].ypos+pos_struct[i].height)
                {
                    ClickedItem = pos_struct[i].name;
                    ClickedIndex = i;
                    break;
                }

                i++;
            }
            // i still points at the hit item after the break, while a miss leaves it on the NONE
            // terminator; e.g. item xpos 10, width 40, ypos 100 gives XPos 30, YPos 99.
            if (pos_struct[i].name != NONE)
            {
                XPos = pos_struct[ClickedIndex].xpos + pos_struct[ClickedIndex].width / 2;
                YPos = pos_struct[ClickedIndex].ypos - 1;
            }
        }

        /// <summary>
        /// Moves XPos/YPos to the top-centre point of the first item named name, using the same
        /// formula as SearchName.
        /// </summary>
        public static void GetPosition(POS_STRUCT[] pos_struct, int name)
        {
            int i = 0;
            // If the name is not found before the NONE terminator, the position stays at (1, 1).
            XPos = 1;
            YPos = 1;

            while (true)
            {
                if (pos_struct[i].name == NONE)
                    break;
                if (pos_struct[i].name == name)
                {
                    XPos = pos_struct[i].xpos + pos_struct[i].width / 2;
                    YPos = pos_struct[i].ypos - 1;
                    break;
                }
                i++;
            }
        }
    
        /// <summary>
        /// Asks whether to save the setup; returns true on an OK result and leaves NotSaved
        /// unchanged, otherwise clears NotSaved and returns false.
        /// </summary>
        public static bool NotSavedQuery()
        {
            MesBox mesbox = new MesBox(txt.GetText(txt.SAVESETUPSTR),txt.GetText(txt.SAVESETUPSTR),Const.BGCOLOR,
                                            txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
            DialogResult res = mesbox.ShowDialog();
            mesbox = null;

            if (res == DialogResult.OK)
                return true;

            NotSaved = false;

            return false;
        }
        /// <summary>
        /// Walks index down past trailing empty entries (-32768) in row 0 of freqresplim, so
        /// editing beyond the last filled column lands on the first free column after the filled
        /// ones.
        /// </summary>
        private int getmaxindex_uni(int index)
        {
            while (index > 0)
            {
                if (AutoTestData.t.freqresplim[0, index - 1] == -32768)
                {
                    index--;
                    // Each skipped column moves both positions up 23 pixels; e.g. index 5 with
                    // columns 4 and 3 empty and column 2 filled returns 3 and lowers Fr_YPos and
                    // YPos by 46.
                    Fr_YPos -= 23;
                    YPos -= 23;
                }
                else
                    break;
            }
            return index;
        }

        /// <summary>
        /// Edits row 1 of freqresplim, which is stored in tenths of the shown unit.
        /// </summary>
        private void LOSS_MAX_Edit(int index)
        {
            index = getmaxindex_uni(index);

            // A filled entry is divided by 10 into SimpleInputInt and the dialog opens with init
            // true to show it; an empty entry opens with nothing shown and SimpleInputInt
            // untouched.
            if (AutoTestData.t.freqresplim[1, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[1, index] / 10;
                // Limits 0 to 900 with one decimal place give an accepted range of 0.0 to 90.0;
                // passing -32768 as the empty value lets the user confirm an empty field.
                SimpleInput si5 = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR),
                                txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
                SIres_uni = si5.ShowDialog();
                si5 = null;
            }
            else
            {
                SimpleInput si6 = new SimpleInput(txt.GetText(txt.LOSSSTR), txt.GetText(txt.MAXIMUMSTR),
                                        txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
                SIres_uni = si6.ShowDialog();
                si6 = null;
            }

            // Cancel leaves the table entry as it was.
            if (SIres_uni == DialogResult.OK)
            {
                // An empty confirmation stores -32768; otherwise the value is multiplied back by
                // 10, e.g. stored 450 is shown as 4.5, and confirming 45 writes 450; the largest
                // value, 900, becomes 9000 and fits a short.
                if (@var.SimpleInputInt == -32768)
                    AutoTestData.t.freqresplim[1, index] = -32768;
                else
                    AutoTestData.t.freqresplim[1, index] = (short)(@var.SimpleInputInt * 10);
            }
            
        }

        /// <summary>
        /// Same flow as LOSS_MAX_Edit on row 2, but with no decimal places and limits 0 to 3000;
        /// the largest value stored, 3000 × 10 = 30000, still fits in a short.
        /// </summary>
        private void IMP_MIN_Edit(int index)
        {
            index = getmaxindex_uni(index);

            // E.g. a stored 6000 is loaded as 600 and shown as 600.
            if (AutoTestData.t.freqresplim[2, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[2, index] / 10;
                SimpleInput si5 = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MINIMUMSTR),
                                txt.GetText(txt.OHMSTR), true, true, 0, 3000, 0, -32768);
                SIres_uni = si5.ShowDialog();
                si5 = null;
            }
            else
            {
                SimpleInput si6 = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MINIMUMSTR),
                                        txt.GetText(txt.OHMSTR), true, false, 0, 3000, 0, -32768);
                SIres_uni = si6.ShowDialog();
                si6 = null;
            }
            if (SIres_uni == DialogResult.OK)
            {
                if (@var.SimpleInputInt == -32768)
                    AutoTestData.t.freqresplim[2, index] = -32768;
                else
                    AutoTestData.t.freqresplim[2, index] = (short)(@var.SimpleInputInt * 10);
            }
            
        }

        /// <summary>
        /// Same flow as IMP_MIN_Edit on row 3, with the maximum label.
        /// </summary>
        private void IMP_MAX_Edit(int index)
        {
            index = getmaxindex_uni(index);

            if (AutoTestData.t.freqresplim[3, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[3, index] / 10;
                SimpleInput si5 = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MAXIMUMSTR),
                                txt.GetText(txt.OHMSTR), true, true, 0, 3000, 0, -32768);
                SIres_uni = si5.ShowDialog();
                si5 = null;
            }
            else
            {
                SimpleInput si6 = new SimpleInput(txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.MAXIMUMSTR),
                                        txt.GetText(txt.OHMSTR), true, false, 0, 3000, 0, -32768);
                SIres_uni = si6.ShowDialog();
                si6 = null;
            }
            if (SIres_uni == DialogResult.OK)
            {
                if(@var.SimpleInputInt == -32768)
                    AutoTestData.t.freqresplim[3, index] = -32768;
                else
                    AutoTestData.t.freqresplim[3, index] = (short)(@var.SimpleInputInt * 10);
            }

        }

        /// <summary>
        /// Same flow as LOSS_MAX_Edit on row 4: one decimal place, 0.0 to 90.0 accepted, -32768 for
        /// empty.
        /// </summary>
        private void LCL_MIN_Edit(int index)
        {
            index = getmaxindex_uni(index);

            if (AutoTestData.t.freqresplim[4, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[4, index] / 10;
                SimpleInput si5 = new SimpleInput(txt.GetText(txt.LCLSTR), txt.GetText(txt.MINIMUMSTR),
                                txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
                SIres_uni = si5.ShowDialog();
                si5 = null;
            }
            else
            {
                SimpleInput si6 = new SimpleInput(txt.GetText(txt.LCLSTR), txt.GetText(txt.MINIMUMSTR),
                                        txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
                SIres_uni = si6.ShowDialog();
                si6 = null;
            }
            if (SIres_uni == DialogResult.OK)
            {
                if(@var.SimpleInputInt == -32768)
                    AutoTestData.t.freqresplim[4, index] = -32768;
                else
                    AutoTestData.t.freqresplim[4, index] = (short)(@var.SimpleInputInt * 10);
            }
        }

        /// <summary>
        /// Same flow as LOSS_MAX_Edit on row 5.
        /// </summary>
        private void REFL_MIN_Edit(int index)
        {
            index = getmaxindex_uni(index);

            if (AutoTestData.t.freqresplim[5, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[5, index] / 10;
                SimpleInput si5 = new SimpleInput(txt.GetText(txt.RETURNLOSSSTR), txt.GetText(txt.MINIMUMSTR),
                                txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
                SIres_uni = si5.ShowDialog();
                si5 = null;
            }
            else
            {
                SimpleInput si6 = new SimpleInput(txt.GetText(txt.RETURNLOSSSTR), txt.GetText(txt.MINIMUMSTR),
                                        txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
                SIres_uni = si6.ShowDialog();
                si6 = null;
            }
            if (SIres_uni == DialogResult.OK)
            {
                if(@var.SimpleInputInt == -32768)
                    AutoTestData.t.freqresplim[5, index] = -32768;
                else
                    AutoTestData.t.freqresplim[5, index] = (short)(@var.SimpleInputInt * 10);
            }

        }

        /// <summary>
        /// Same flow as LOSS_MAX_Edit on row 6.
        /// </summary>
        private void NEXT_MIN_Edit(int index)
        {
            index = getmaxindex_uni(index);

            if (AutoTestData.t.freqresplim[6, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[6, index] / 10;
                SimpleInput si5 = new SimpleInput(txt.GetText(txt.NEXTSTR), txt.GetText(txt.MINIMUMSTR),
                                txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
                SIres_uni = si5.ShowDialog();
                si5 = null;
            }
            else
            {
                SimpleInput si6 = new SimpleInput(txt.GetText(txt.NEXTSTR), txt.GetText(txt.MINIMUMSTR),
                                        txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
                SIres_uni = si6.ShowDialog();
                si6 = null;
            }
            if (SIres_uni == DialogResult.OK)
            {
                if(@var.SimpleInputInt == -32768)
                    AutoTestData.t.freqresplim[6, index] = -32768;
                else
                    AutoTestData.t.freqresplim[6, index] = (short)(@var.SimpleInputInt * 10);
            }
        }

        /// <summary>
        /// Same flow as LOSS_MAX_Edit on row 7, the last row these methods edit.
        /// </summary>
        private void FEXT_MIN_Edit_uni(int index)
        {
            index = getmaxindex_uni(index);

            if (AutoTestData.t.freqresplim[7, index] != -32768)
            {
                @var.SimpleInputInt = AutoTestData.t.freqresplim[7, index] / 10;
                SimpleInput si5 = new SimpleInput(txt.GetText(txt.FEXTSTR), txt.GetText(txt.MINIMUMSTR),
                                txt.GetText(txt.DBSTR), true, true, 0, 900, 1, -32768);
                SIres_uni = si5.ShowDialog();
                si5 = null;
            }
            else
            {
                SimpleInput si6 = new SimpleInput(txt.GetText(txt.FEXTSTR), txt.GetText(txt.MINIMUMSTR),
                                        txt.GetText(txt.DBSTR), true, false, 0, 900, 1, -32768);
                SIres_uni = si6.ShowDialog();
                si6 = null;
            }
            if (SIres_uni == DialogResult.OK)
            {
                if(@var.SimpleInputInt == -32768)
                    AutoTestData.t.freqresplim[7, index] = -32768;
                else 
                    AutoTestData.t.freqresplim[7, index] = (short)(@var.SimpleInputInt * 10);
            }
        }

    }
}
