/*
 * Shows a modal choice among 2 to 16 labelled options as buttons and returns the picked 1-based
 * index through var.RadioInputInt. Each constructor overload passes its option arrays to
 * RadioInput1 and fills the unused slots with null. RadioInput1 wires the escape and enter
 * controls, counts the options, checks the stored starting value against that count, places the
 * buttons in one or two columns and highlights the current pick. Clicking an option button only
 * changes InputValue and repaints through setcolor. The shared value is written back only in
 * ok_Click, so escaping leaves it as it was, and invalid input shows a program error and cancels
 * before any option button is created.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DorroDor
{
    /// <summary>
    /// A CommonForm subclass whose only choice state is InputValue, read from var.RadioInputInt
    /// during setup and written back to it on OK. The caller must set var.RadioInputInt to the
    /// preselected index before constructing the form, because construction checks that value
    /// against the option count.
    /// </summary>
    class RadioInput : CommonForm
    {
        /// <summary>
        /// Option buttons, where bN selects index N. Only the first szam of them are created in
        /// RadioInput1 and the rest stay null, which is why setcolor null-checks b3 to b16. b1 and
        /// b2 are created whenever setup gets past validation.
        /// </summary>
        private Button b1;
        private Button b2;
        private Button b3;
        private Button b4;
        private Button b5;
        private Button b6;
        private Button b7;
        private Button b8;
        private Button b9;
        private Button b10;
        private Button b11;
        private Button b12;
        private Button b13;
        private Button b14;
        private Button b15;
        private Button b16;
        /// <summary>
        /// Currently selected option, 1-based to match the button numbers. It starts as
        /// var.RadioInputInt, changes on each option click, and is copied back to var.RadioInputInt
        /// only in ok_Click.
        /// </summary>
        int InputValue;

        /// <summary>
        /// Fifteen overloads cover 2 to 16 options, each passing its arrays by position and filling
        /// the remaining slots with null. The header array goes through txt.GetText and becomes a
        /// single string, while each option array is passed unchanged to CreateTxtButton.
        /// RadioInput1 counts options only up to the first null, so a null array in a middle
        /// position cuts the list off there.
        /// </summary>
        public RadioInput(string[] headstr, string[] v1str, string[] v2str)
        {
            // With two options, v3 onward is null, so RadioInput1 computes szam = 2 and uses the
            // two-row layout.
            RadioInput1(txt.GetText(headstr), v1str, v2str, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, null, null, null, null, null, null, null, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, null, null, null, null, null, null, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str, string[] v7str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, v7str, null, null, null, null, null, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str, string[] v7str, string[] v8str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, v7str, v8str, null, null, null, null, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str, string[] v7str, string[] v8str, string[] v9str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, v7str, v8str, v9str, null, null, null, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str, string[] v7str, string[] v8str, string[] v9str, string[] v10str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, v7str, v8str, v9str, v10str, null, null, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str, string[] v7str, string[] v8str, string[] v9str, string[] v10str, string[] v11str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, v7str, v8str, v9str, v10str, v11str, null, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str, string[] v7str, string[] v8str, string[] v9str, string[] v10str, string[] v11str, string[] v12str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, v7str, v8str, v9str, v10str, v11str, v12str, null, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str, string[] v7str, string[] v8str, string[] v9str, string[] v10str, string[] v11str, string[] v12str, string[] v13str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, v7str, v8str, v9str, v10str, v11str, v12str, v13str, null, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str, string[] v7str, string[] v8str, string[] v9str, string[] v10str, string[] v11str, string[] v12str, string[] v13str, string[] v14str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, v7str, v8str, v9str, v10str, v11str, v12str, v13str, v14str, null, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str, string[] v7str, string[] v8str, string[] v9str, string[] v10str, string[] v11str, string[] v12str, string[] v13str, string[] v14str, string[] v15str)
        {
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, v7str, v8str, v9str, v10str, v11str, v12str, v13str, v14str, v15str, null);
        }
        public RadioInput(string[] headstr, string[] v1str, string[] v2str, string[] v3str, string[] v4str, string[] v5str, string[] v6str, string[] v7str, string[] v8str, string[] v9str, string[] v10str, string[] v11str, string[] v12str, string[] v13str, string[] v14str, string[] v15str, string[] v16str)
        {
            // The only overload with no padding. All sixteen slots can be non-null, which gives
            // szam = 16 and the fullest two-column layout.
            RadioInput1(txt.GetText(headstr), v1str, v2str, v3str, v4str, v5str, v6str, v7str, v8str, v9str, v10str, v11str, v12str, v13str, v14str, v15str, v16str);
        }

        /// <summary>
        /// Shared setup for every constructor, and the order of steps matters. The escape and enter
        /// handlers are attached first so the error paths below can run esc_Click. The option count
        /// is derived next and InputValue is checked against it. Only then are buttons created and
        /// coloured, because setcolor dereferences b1 and b2 without a null check.
        /// </summary>
        void RadioInput1(string head, string[] v1, string[] v2, string[] v3, string[] v4, string[] v5, string[] v6, string[] v7, string[] v8, string[] v9, string[] v10, string[] v11, string[] v12, string[] v13, string[] v14, string[] v15, string[] v16)
        {
            this.Name = "RadioInput";
            HeadMenu.Text = head;
            // fb1 becomes the cancel control and fb6 the confirm control, and both are made
            // visible and enabled explicitly.
            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new EventHandler(esc_Click);
            fb1.Visible = true;
            fb1.Enabled = true;
            fb6.Text = txt.GetText(txt.ENTERSTR);
            // Handlers are attached with +=, so ok_Click added here can be detached again on the
            // validation failure below by passing an equal delegate.
            fb6.Click += new EventHandler(ok_Click);
            fb6.Visible = true;
            fb6.Enabled = true;

            // The first two options are required. If either is missing, the form reports a program
            // error and cancels itself from inside the constructor. No buttons are created and
            // setcolor is never reached, so b1 and b2 stay null.
            if (v1 == null || v2 == null)
            {
                progerror();
                esc_Click(null, null);
                return;
            }

            // szam is the length of the leading run of non-null arrays, starting at 2 for v1 and
            // v2, and the nesting stops at the first null. For example, with v3 and v4 given, v5
            // null and v6 given, szam = 4 and v6 is never shown.
            int szam = 2;
            if (v3 != null)
            {
                szam = szam + 1;
                if (v4 != null)
                {
                    szam = szam + 1;
                    if (v5 != null)
                    {
                        szam = szam + 1;
                        if (v6 != null)
                        {
                            szam = szam + 1;
                            if (v7 != null)
                            {
                                szam = szam + 1;
                                if (v8 != null)
                                {
                                    szam = szam + 1;
                                    if (v9 != null)
                                    {
                                        szam = szam + 1;
                                        if (v10 != null)
                                        {
                                            szam = szam + 1;
                                            if (v11 != null)
                                            {
                                                szam = szam + 1;
                                                if (v12 != null)
                                                {
                                                    szam = szam + 1;
                                                    if (v13 != null)
                                                    {
                                                        szam = szam + 1;
                                                        if (v14 != null)
                                                        {
                                                            szam = szam + 1;
                                                            if (v15 != null)
                                                            {
                                                                szam = szam + 1;
                                                                if (v16 != null)
                                                                {
                                                                    // Reached only when every slot is filled, so szam
                                                                    // tops out at 16, the number of buttons the form
                                                                    // has.
                                                                    szam = szam + 1;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The preselected index comes from the shared value, so whatever the caller last
            // stored there is the starting choice.
            InputValue = var.RadioInputInt;

            // The valid range is 1 through szam inclusive; with 3 options, a stored value of 0 or
            // 4 is rejected. On rejection the OK handler is detached and fb6 disabled, so the
            // out-of-range value can never be written back. The error is then shown and the dialog
            // cancelled, again before any option button exists.
            if (InputValue < 1 || InputValue > szam)
            {
                // A new delegate for the same method and target compares equal to the one attached
                // earlier, so -= removes that handler.
                fb6.Click -= new EventHandler(ok_Click);
                fb6.Enabled = false;
                progerror();
                esc_Click(null, null);
                return;
            }

            // Layout values in pixels. Rows are 50 apart starting at 50 and buttons are 30 high,
            // leaving a 20-pixel gap between rows. The one-column X1 with width 264 centres
            // buttons on x = 400 (268 + 132). The two-column X2 and X3 with width 198 span 135 to
            // 333 and 466 to 664, a block whose midpoint is also about 400.
            int X;
            int X1 = 268;
            int X2 = 135;
            int X3 = 466;
            int Y1 = 50;
            int Y2 = 100;
            int Y3 = 150;
            int Y4 = 200;
            int Y5 = 250;
            int Y6 = 300;
            int Y7 = 350;
            int Y8 = 400;
            int Widht = 264;
            int Widht2 = 198;
            // X starts at the one-column position. The two-column cases set it to X2 before the
            // left column and to X3 before the right.
            X = X1;

            // Up to 8 options use one column of the wider buttons, and from 9 on two columns of
            // narrower ones. The starting row for each count moves the block up as options are
            // added, keeping it roughly centred vertically.
            switch (szam)
            {
                // Two options sit at rows 200 and 250.
                case 2:
                    b1 = CreateTxtButton("b1", v1, X, Y4, Widht, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y5, Widht, 30, new EventHandler(b2_Click));
                    break;
                // Three options use rows 150 to 250 and four use 150 to 300, each extra option
                // adding a row below.
                case 3:
                    b1 = CreateTxtButton("b1", v1, X, Y3, Widht, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y4, Widht, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y5, Widht, 30, new EventHandler(b3_Click));
                    break;
                case 4:
                    b1 = CreateTxtButton("b1", v1, X, Y3, Widht, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y4, Widht, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y5, Widht, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y6, Widht, 30, new EventHandler(b4_Click));
                    break;
                // Five and six options start one row higher at 100, so five fill rows 100 to 300
                // and six fill 100 to 350.
                case 5:
                    b1 = CreateTxtButton("b1", v1, X, Y2, Widht, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y3, Widht, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y4, Widht, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y5, Widht, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y6, Widht, 30, new EventHandler(b5_Click));
                    break;
                case 6:
                    b1 = CreateTxtButton("b1", v1, X, Y2, Widht, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y3, Widht, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y4, Widht, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y5, Widht, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y6, Widht, 30, new EventHandler(b5_Click));
                    b6 = CreateTxtButton("b6", v6, X, Y7, Widht, 30, new EventHandler(b6_Click));
                    break;
                // Seven and eight options start at the top row, 50. Eight fill every row down to
                // 400, the most a single column holds.
                case 7:
                    b1 = CreateTxtButton("b1", v1, X, Y1, Widht, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y2, Widht, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y3, Widht, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y4, Widht, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y5, Widht, 30, new EventHandler(b5_Click));
                    b6 = CreateTxtButton("b6", v6, X, Y6, Widht, 30, new EventHandler(b6_Click));
                    b7 = CreateTxtButton("b7", v7, X, Y7, Widht, 30, new EventHandler(b7_Click));
                    break;
                case 8:
                    b1 = CreateTxtButton("b1", v1, X, Y1, Widht, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y2, Widht, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y3, Widht, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y4, Widht, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y5, Widht, 30, new EventHandler(b5_Click));
                    b6 = CreateTxtButton("b6", v6, X, Y6, Widht, 30, new EventHandler(b6_Click));
                    b7 = CreateTxtButton("b7", v7, X, Y7, Widht, 30, new EventHandler(b7_Click));
                    b8 = CreateTxtButton("b8", v8, X, Y8, Widht, 30, new EventHandler(b8_Click));
                    break;
                // With nine options, the left column at X2 takes b1 to b5 at rows 100 to 300 and
                // the right column at X3 takes b6 to b9 at rows 100 to 250. The left column is the
                // longer one when the count is odd, and numbering runs down the left column and
                // then down the right.
                case 9:
                    X = X2;
                    b1 = CreateTxtButton("b1", v1, X, Y2, Widht2, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y3, Widht2, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y4, Widht2, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y5, Widht2, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y6, Widht2, 30, new EventHandler(b5_Click));
                    X = X3;
                    b6 = CreateTxtButton("b6", v6, X, Y2, Widht2, 30, new EventHandler(b6_Click));
                    b7 = CreateTxtButton("b7", v7, X, Y3, Widht2, 30, new EventHandler(b7_Click));
                    b8 = CreateTxtButton("b8", v8, X, Y4, Widht2, 30, new EventHandler(b8_Click));
                    b9 = CreateTxtButton("b9", v9, X, Y5, Widht2, 30, new EventHandler(b9_Click));
                    break;
                // Ten options split evenly, five per column at rows 100 to 300.
                case 10:
                    X = X2;
                    b1 = CreateTxtButton("b1", v1, X, Y2, Widht2, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y3, Widht2, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y4, Widht2, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y5, Widht2, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y6, Widht2, 30, new EventHandler(b5_Click));
                    X = X3;
                    b6 = CreateTxtButton("b6", v6, X, Y2, Widht2, 30, new EventHandler(b6_Click));
                    b7 = CreateTxtButton("b7", v7, X, Y3, Widht2, 30, new EventHandler(b7_Click));
                    b8 = CreateTxtButton("b8", v8, X, Y4, Widht2, 30, new EventHandler(b8_Click));
                    b9 = CreateTxtButton("b9", v9, X, Y5, Widht2, 30, new EventHandler(b9_Click));
                    b10 = CreateTxtButton("b10", v10, X, Y6, Widht2, 30, new EventHandler(b10_Click));
                    break;
                // Eleven and twelve options put six on the left at rows 100 to 350. Eleven leaves
                // the right column one short at five.
                case 11:
                    X = X2;
                    b1 = CreateTxtButton("b1", v1, X, Y2, Widht2, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y3, Widht2, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y4, Widht2, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y5, Widht2, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y6, Widht2, 30, new EventHandler(b5_Click));
                    b6 = CreateTxtButton("b6", v6, X, Y7, Widht2, 30, new EventHandler(b6_Click));
                    X = X3;
                    b7 = CreateTxtButton("b7", v7, X, Y2, Widht2, 30, new EventHandler(b7_Click));
                    b8 = CreateTxtButton("b8", v8, X, Y3, Widht2, 30, new EventHandler(b8_Click));
                    b9 = CreateTxtButton("b9", v9, X, Y4, Widht2, 30, new EventHandler(b9_Click));
                    b10 = CreateTxtButton("b10", v10, X, Y5, Widht2, 30, new EventHandler(b10_Click));
                    b11 = CreateTxtButton("b11", v11, X, Y6, Widht2, 30, new EventHandler(b11_Click));
                    break;
                case 12:
                    X = X2;
                    b1 = CreateTxtButton("b1", v1, X, Y2, Widht2, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y3, Widht2, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y4, Widht2, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y5, Widht2, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y6, Widht2, 30, new EventHandler(b5_Click));
                    b6 = CreateTxtButton("b6", v6, X, Y7, Widht2, 30, new EventHandler(b6_Click));
                    X = X3;
                    b7 = CreateTxtButton("b7", v7, X, Y2, Widht2, 30, new EventHandler(b7_Click));
                    b8 = CreateTxtButton("b8", v8, X, Y3, Widht2, 30, new EventHandler(b8_Click));
                    b9 = CreateTxtButton("b9", v9, X, Y4, Widht2, 30, new EventHandler(b9_Click));
                    b10 = CreateTxtButton("b10", v10, X, Y5, Widht2, 30, new EventHandler(b10_Click));
                    b11 = CreateTxtButton("b11", v11, X, Y6, Widht2, 30, new EventHandler(b11_Click));
                    b12 = CreateTxtButton("b12", v12, X, Y7, Widht2, 30, new EventHandler(b12_Click));
                    break;
                // Thirteen and fourteen options move both columns up to start at row 50, with
                // seven on the left. Thirteen puts six on the right.
                case 13:
                    X = X2;
                    b1 = CreateTxtButton("b1", v1, X, Y1, Widht2, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y2, Widht2, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y3, Widht2, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y4, Widht2, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y5, Widht2, 30, new EventHandler(b5_Click));
                    b6 = CreateTxtButton("b6", v6, X, Y6, Widht2, 30, new EventHandler(b6_Click));
                    b7 = CreateTxtButton("b7", v7, X, Y7, Widht2, 30, new EventHandler(b7_Click));
                    X = X3;
                    b8 = CreateTxtButton("b8", v8, X, Y1, Widht2, 30, new EventHandler(b8_Click));
                    b9 = CreateTxtButton("b9", v9, X, Y2, Widht2, 30, new EventHandler(b9_Click));
                    b10 = CreateTxtButton("b10", v10, X, Y3, Widht2, 30, new EventHandler(b10_Click));
                    b11 = CreateTxtButton("b11", v11, X, Y4, Widht2, 30, new EventHandler(b11_Click));
                    b12 = CreateTxtButton("b12", v12, X, Y5, Widht2, 30, new EventHandler(b12_Click));
                    b13 = CreateTxtButton("b13", v13, X, Y6, Widht2, 30, new EventHandler(b13_Click));
                    break;
                case 14:
                    X = X2;
                    b1 = CreateTxtButton("b1", v1, X, Y1, Widht2, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y2, Widht2, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y3, Widht2, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y4, Widht2, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y5, Widht2, 30, new EventHandler(b5_Click));
                    b6 = CreateTxtButton("b6", v6, X, Y6, Widht2, 30, new EventHandler(b6_Click));
                    b7 = CreateTxtButton("b7", v7, X, Y7, Widht2, 30, new EventHandler(b7_Click));
                    X = X3;
                    b8 = CreateTxtButton("b8", v8, X, Y1, Widht2, 30, new EventHandler(b8_Click));
                    b9 = CreateTxtButton("b9", v9, X, Y2, Widht2, 30, new EventHandler(b9_Click));
                    b10 = CreateTxtButton("b10", v10, X, Y3, Widht2, 30, new EventHandler(b10_Click));
                    b11 = CreateTxtButton("b11", v11, X, Y4, Widht2, 30, new EventHandler(b11_Click));
                    b12 = CreateTxtButton("b12", v12, X, Y5, Widht2, 30, new EventHandler(b12_Click));
                    b13 = CreateTxtButton("b13", v13, X, Y6, Widht2, 30, new EventHandler(b13_Click));
                    b14 = CreateTxtButton("b14", v14, X, Y7, Widht2, 30, new EventHandler(b14_Click));
                    break;
                // Fifteen and sixteen options use all eight rows on the left, from 50 to 400.
                // Fifteen puts seven on the right, and sixteen fills both columns.
                case 15:
                    X = X2;
                    b1 = CreateTxtButton("b1", v1, X, Y1, Widht2, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y2, Widht2, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y3, Widht2, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y4, Widht2, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y5, Widht2, 30, new EventHandler(b5_Click));
                    b6 = CreateTxtButton("b6", v6, X, Y6, Widht2, 30, new EventHandler(b6_Click));
                    b7 = CreateTxtButton("b7", v7, X, Y7, Widht2, 30, new EventHandler(b7_Click));
                    b8 = CreateTxtButton("b8", v8, X, Y8, Widht2, 30, new EventHandler(b8_Click));
                    X = X3;
                    b9 = CreateTxtButton("b9", v9, X, Y1, Widht2, 30, new EventHandler(b9_Click));
                    b10 = CreateTxtButton("b10", v10, X, Y2, Widht2, 30, new EventHandler(b10_Click));
                    b11 = CreateTxtButton("b11", v11, X, Y3, Widht2, 30, new EventHandler(b11_Click));
                    b12 = CreateTxtButton("b12", v12, X, Y4, Widht2, 30, new EventHandler(b12_Click));
                    b13 = CreateTxtButton("b13", v13, X, Y5, Widht2, 30, new EventHandler(b13_Click));
                    b14 = CreateTxtButton("b14", v14, X, Y6, Widht2, 30, new EventHandler(b14_Click));
                    b15 = CreateTxtButton("b15", v15, X, Y7, Widht2, 30, new EventHandler(b15_Click));
                    break;
                case 16:
                    X = X2;
                    b1 = CreateTxtButton("b1", v1, X, Y1, Widht2, 30, new EventHandler(b1_Click));
                    b2 = CreateTxtButton("b2", v2, X, Y2, Widht2, 30, new EventHandler(b2_Click));
                    b3 = CreateTxtButton("b3", v3, X, Y3, Widht2, 30, new EventHandler(b3_Click));
                    b4 = CreateTxtButton("b4", v4, X, Y4, Widht2, 30, new EventHandler(b4_Click));
                    b5 = CreateTxtButton("b5", v5, X, Y5, Widht2, 30, new EventHandler(b5_Click));
                    b6 = CreateTxtButton("b6", v6, X, Y6, Widht2, 30, new EventHandler(b6_Click));
                    b7 = CreateTxtButton("b7", v7, X, Y7, Widht2, 30, new EventHandler(b7_Click));
                    b8 = CreateTxtButton("b8", v8, X, Y8, Widht2, 30, new EventHandler(b8_Click));
                    X = X3;
                    b9 = CreateTxtButton("b9", v9, X, Y1, Widht2, 30, new EventHandler(b9_Click));
                    b10 = CreateTxtButton("b10", v10, X, Y2, Widht2, 30, new EventHandler(b10_Click));
                    b11 = CreateTxtButton("b11", v11, X, Y3, Widht2, 30, new EventHandler(b11_Click));
                    b12 = CreateTxtButton("b12", v12, X, Y4, Widht2, 30, new EventHandler(b12_Click));
                    b13 = CreateTxtButton("b13", v13, X, Y5, Widht2, 30, new EventHandler(b13_Click));
                    b14 = CreateTxtButton("b14", v14, X, Y6, Widht2, 30, new EventHandler(b14_Click));
                    b15 = CreateTxtButton("b15", v15, X, Y7, Widht2, 30, new EventHandler(b15_Click));
                    b16 = CreateTxtButton("b16", v16, X, Y8, Widht2, 30, new EventHandler(b16_Click));
                    break;
            }

            // Paints the initial highlight. It is reached only after every button for this count
            // exists.
            setcolor();
        }

        /// <summary>
        /// Repaints every created option button: the one whose number equals InputValue gets
        /// Const.LGREENBUTTONCOLOR and all others get Const.BUTTONCOLOR. It runs once at the end of
        /// setup and after every option click, so the previous pick's highlight is reset each time.
        /// b1 and b2 are not null-checked because they exist whenever this runs, while b3 to b16
        /// exist only when szam reaches their number.
        /// </summary>
        private void setcolor()
        {
            if (InputValue == 1)
            {
                b1.BackColor = Const.LGREENBUTTONCOLOR;
            }
            else
            {
                b1.BackColor = Const.BUTTONCOLOR;
            }

            if (InputValue == 2)
            {
                b2.BackColor = Const.LGREENBUTTONCOLOR;
            }
            else
            {
                b2.BackColor = Const.BUTTONCOLOR;
            }
            // Example with szam = 3 and InputValue = 3: b1 and b2 get BUTTONCOLOR, b3 gets the
            // highlight, and the checks for b4 onward skip the null buttons.
            if (b3 != null)
            {
            if (InputValue == 3)
            {
                b3.BackColor = Const.LGREENBUTTONCOLOR;
            }
            else
            {
                b3.BackColor = Const.BUTTONCOLOR;
            }
            }
            if (b4 != null)
            {
                if (InputValue == 4)
                {
                    b4.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b4.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b5 != null)
            {
                if (InputValue == 5)
                {
                    b5.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b5.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b6 != null)
            {
                if (InputValue == 6)
                {
                    b6.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b6.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b7 != null)
            {
                if (InputValue == 7)
                {
                    b7.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b7.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b8 != null)
            {
                if (InputValue == 8)
                {
                    b8.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b8.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b9 != null)
            {
                if (InputValue == 9)
                {
                    b9.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b9.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b10 != null)
            {
                if (InputValue == 10)
                {
                    b10.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b10.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b11 != null)
            {
                if (InputValue == 11)
                {
                    b11.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b11.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b12 != null)
            {
                if (InputValue == 12)
                {
                    b12.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b12.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b13 != null)
            {
                if (InputValue == 13)
                {
                    b13.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b13.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b14 != null)
            {
                if (InputValue == 14)
                {
                    b14.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b14.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b15 != null)
            {
                if (InputValue == 15)
                {
                    b15.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b15.BackColor = Const.BUTTONCOLOR;
                }
            }
            if (b16 != null)
            {
                if (InputValue == 16)
                {
                    b16.BackColor = Const.LGREENBUTTONCOLOR;
                }
                else
                {
                    b16.BackColor = Const.BUTTONCOLOR;
                }
            }

        }

        /// <summary>
        /// Cancel path, also used by both validation failures in setup. It leaves var.RadioInputInt
        /// untouched, so the previous value survives a cancel. timer1 is disposed before the result
        /// is set, and setting DialogResult on a form shown modally closes it.
        /// </summary>
        private void esc_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Confirm path, and the only place the choice leaves the form. InputValue is copied to
        /// var.RadioInputInt before the result is set, so after an OK result that value holds the
        /// highlighted option's 1-based index.
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            var.RadioInputInt = InputValue;
            timer1.Dispose();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Each option handler stores its fixed 1-based index and repaints, matching v1 for index 1
        /// through v16 for index 16. None of them closes the form, so the pick can change any
        /// number of times before confirming or cancelling.
        /// </summary>
        private void b1_Click(object sender, EventArgs e)
        {
            InputValue = 1;
            setcolor();
        }

        private void b2_Click(object sender, EventArgs e)
        {
            InputValue = 2;
            setcolor();
        }

        private void b3_Click(object sender, EventArgs e)
        {
            InputValue = 3;
            setcolor();
        }

        private void b4_Click(object sender, EventArgs e)
        {
            InputValue = 4;
            setcolor();
        }

        private void b5_Click(object sender, EventArgs e)
        {
            InputValue = 5;
            setcolor();
        }
        private void b6_Click(object sender, EventArgs e)
        {
            InputValue = 6;
            setcolor();
        }

        private void b7_Click(object sender, EventArgs e)
        {
            InputValue = 7;
            setcolor();
        }

        private void b8_Click(object sender, EventArgs e)
        {
            InputValue = 8;
            setcolor();
        }

        private void b9_Click(object sender, EventArgs e)
        {
            InputValue = 9;
            setcolor();
        }

        private void b10_Click(object sender, EventArgs e)
        {
            InputValue = 10;
            setcolor();
        }

        private void b11_Click(object sender, EventArgs e)
        {
            InputValue = 11;
            setcolor();
        }

        private void b12_Click(object sender, EventArgs e)
        {
            InputValue = 12;
            setcolor();
        }

        private void b13_Click(object sender, EventArgs e)
        {
            InputValue = 13;
            setcolor();
        }

        private void b14_Click(object sender, EventArgs e)
        {
            InputValue = 14;
            setcolor();
        }

        private void b15_Click(object sender, EventArgs e)
        {
            InputValue = 15;
            setcolor();
        }

        /// <summary>
        /// Last of the option handlers; this button exists only when all sixteen options were
        /// supplied.
        /// </summary>
        private void b16_Click(object sender, EventArgs e)
        {
            InputValue = 16;
            setcolor();
        }   

        /// <summary>
        /// Shows a modal message box with the error text, a fixed caption and a single button, and
        /// blocks until it is dismissed. Both callers then cancel the dialog through esc_Click.
        /// Setting mb to null afterwards only clears the local variable.
        /// </summary>
        void progerror()
        {
            MesBox mb = new MesBox(txt.GetText(txt.ERRORSTR), "Program error!", Color.Black, "Ok");
            mb.ShowDialog();
            mb = null;
        }
    }
}
