/*
 * Shows a table of strings in a details-mode ListView inside a MeasForm and lets the user page
 * through it fourteen rows at a time with the fb5 and fb6 buttons. Each constructor calls
 * initForm, then one of two builders, then setButtons. One builder takes a header array plus two
 * to six parallel column arrays and checks their lengths; the other takes a two-dimensional array
 * whose row 0 holds the headers. SelectedIndex and RowNumber are shared by the paging handlers and
 * setButtons, which turns each paging button off at its end of the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace DorroDor {
    internal class NumRes : MeasForm {

        private int ColNumber;
        private int RowNumber;

        private System.Windows.Forms.ListView listView;
        private Font listViewfont = new Font("Tahoma", 14, FontStyle.Regular);
        private int DeltaX;
        private int SelectedIndex;

        private const int ROWPERPAGE = 14;

        /// <summary>
        /// Stands in for every column the caller did not pass; CreateNumRes1 spots a missing column
        /// by comparing its reference against this array.
        /// </summary>
        private string[] qq = new string[] { "NULL" };

        /// <summary>
        /// The constructors with fewer columns fill the unused column slots with qq, so all of them
        /// go through NumRes1.
        /// </summary>
        public NumRes(string HeadStr, ref string[] header, ref string[] col1, ref string[] col2) {
            this.NumRes1(HeadStr, ref header, ref col1, ref col2, ref qq, ref qq, ref qq, ref qq);
        }

        public NumRes(string HeadStr, ref string[] header, ref string[] col1, ref string[] col2, ref string[] col3) {
            this.NumRes1(HeadStr, ref header, ref col1, ref col2, ref col3, ref qq, ref qq, ref qq);
        }

        public NumRes(
            string HeadStr, ref string[] header, ref string[] col1, ref string[] col2, ref string[] col3,
            ref string[] col4) {
            this.NumRes1(HeadStr, ref header, ref col1, ref col2, ref col3, ref col4, ref qq, ref qq);
        }

        public NumRes(
            string HeadStr, ref string[] header, ref string[] col1, ref string[] col2, ref string[] col3,
            ref string[] col4, ref string[] col5) {
            this.NumRes1(HeadStr, ref header, ref col1, ref col2, ref col3, ref col4, ref col5, ref qq);
        }

        public NumRes(
            string HeadStr, ref string[] header, ref string[] col1, ref string[] col2, ref string[] col3,
            ref string[] col4, ref string[] col5, ref string[] col6) {
            this.NumRes1(HeadStr, ref header, ref col1, ref col2, ref col3, ref col4, ref col5, ref col6);
        }

        /// <summary>
        /// In data, row 0 gives the column headers and rows 1 onward become list items.
        /// </summary>
        public NumRes(string HeadStr, ref string[,] data) {
            this.initForm(HeadStr);
            this.CreateNumRes2(ref data);
            this.setButtons();
        }

        private void initForm(string HeadStr) {
            this.Name = "NumRes";
            this.fb1.Enabled = false;
            this.fb2.Enabled = false;
            this.fb3.Enabled = false;
            this.fb4.Enabled = false;
            this.fb5.Enabled = false;
            this.fb6.Enabled = false;

            this.startstopButton.Visible = false;

            this.fb5.Text = txt.GetText(txt.PREVPAGESTR);
            this.fb6.Text = txt.GetText(txt.NEXTPAGESTR);
            this.fb5.Click += new System.EventHandler(this.fb5_Click);
            this.fb6.Click += new System.EventHandler(this.fb6_Click);
            this.HeadMenu.Text = HeadStr;
        }

        /// <summary>
        /// Setting DialogResult closes the form when it is shown modally; the base handler is not
        /// called.
        /// </summary>
        protected override void esc_Click(object sender, System.EventArgs e) {
            //In this class you don't want to store the numbers to the measurement data set:
            this.timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        private void NumRes1(
            string HeadStr, ref string[] header, ref string[] col1, ref string[] col2, ref string[] col3,
            ref string[] col4, ref string[] col5, ref string[] col6) {

            this.initForm(HeadStr);
            this.CreateNumRes1(ref header, ref col1, ref col2, ref col3, ref col4, ref col5, ref col6);
            this.setButtons();
        }

        /// <summary>
        /// A header array of length 2 to 6 needs every column array to have as many entries as
        /// col1.
        /// </summary>
        private void CreateNumRes1(
            ref string[] header, ref string[] col1, ref string[] col2, ref string[] col3, ref string[] col4,
            ref string[] col5, ref string[] col6) {
            // The flag means "no error": it starts true and any failed check sets it to false.
            bool errno = true;

            this.ColNumber = header.GetUpperBound(0) + 1;
            this.RowNumber = col1.GetUpperBound(0) + 1;

            switch (this.ColNumber) {

                // A single column is rejected, so a one-entry header array always shows the error
                // box.
                case 1:
                    errno = false;
                    break;
                case 2:
                    if (this.RowNumber != col2.GetUpperBound(0) + 1)
                        errno = false;
                    break;
                case 3:
                    // A reference match with qq means the caller used a constructor without this
                    // column.
                    if (col3 == this.qq)
                        errno = false;
                    if (this.RowNumber != col2.GetUpperBound(0) + 1)
                        errno = false;
                    if (this.RowNumber != col3.GetUpperBound(0) + 1)
                        errno = false;
                    break;
                case 4:
                    if (col3 == this.qq || col4 == this.qq)
                        errno = false;
                    if (this.RowNumber != col2.GetUpperBound(0) + 1)
                        errno = false;
                    if (this.RowNumber != col3.GetUpperBound(0) + 1)
                        errno = false;
                    if (this.RowNumber != col4.GetUpperBound(0) + 1)
                        errno = false;
                    break;
                case 5:
                    if (col3 == this.qq || col4 == this.qq || col5 == this.qq)
                        errno = false;
                    if (this.RowNumber != col2.GetUpperBound(0) + 1)
                        errno = false;
                    if (this.RowNumber != col3.GetUpperBound(0) + 1)
                        errno = false;
                    if (this.RowNumber != col4.GetUpperBound(0) + 1)
                        errno = false;
                    if (this.RowNumber != col5.GetUpperBound(0) + 1)
                        errno = false;
                    break;
                case 6:
                    if (col3 == this.qq || col4 == this.qq || col5 == this.qq || col6 == this.qq)
                        errno = false;
                    if (this.RowNumber != col2.GetUpperBound(0) + 1)
                        errno = false;
                    if (this.RowNumber != col3.GetUpperBound(0) + 1)
                        errno = false;
                    if (this.RowNumber != col4.GetUpperBound(0) + 1)
                        errno = false;
                    if (this.RowNumber != col5.GetUpperBound(0) + 1)
                        errno = false;
                    if (this.RowNumber != col6.GetUpperBound(0) + 1)
                        errno = false;
                    break;
            }

            // On failure no ListView is created, so listView stays null and setButtons disables
            // both paging buttons.
            if (!errno) {
                MesBox MB = new MesBox(txt.GetText(txt.ERRORSTR), txt.GetText(txt.ERRORSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR));
                MB.ShowDialog();
                MB = null;
                return;
            }
            this.createListView();
            int i;
            for (i = 0; i < this.ColNumber; i++)
                this.listView.Columns.Add(header[i], this.DeltaX, HorizontalAlignment.Center);

            for (i = 0; i < this.RowNumber; i++) {
                switch (this.ColNumber) {
                    case 2:
                        // The leading empty string fills the zero-width first column that
                        // createListView adds, so col1 lines up under header[0].
                        this.listView.Items.Add(new ListViewItem(new string[] { "", col1[i], col2[i] }));
                        break;
                    case 3:
                        this.listView.Items.Add(new ListViewItem(new string[] { "", col1[i], col2[i], col3[i]}));
                        break;
                    case 4:
                        this.listView.Items.Add(new ListViewItem(new string[] { "", col1[i], col2[i], col3[i],
                            col4[i] }));
                        break;
                    case 5:
                        this.listView.Items.Add(new ListViewItem(new string[] { "", col1[i], col2[i], col3[i],
                            col4[i], col5[i] }));
                        break;
                    case 6:
                        this.listView.Items.Add(new ListViewItem(new string[] { "", col1[i], col2[i], col3[i],
                            col4[i], col5[i], col6[i] }));
                        break;
                }
            }
            this.CreateNumRes_Common();
        }

        private void CreateNumRes2(ref string[,] data) {
            this.ColNumber = data.GetUpperBound(1) + 1;
            // RowNumber still counts the header row while createListView sizes the list, so a
            // 14-row data array with its header row (15) already gets the narrower layout.
            this.RowNumber = data.GetUpperBound(0) + 1;

            this.createListView();

            int i;
            for (i = 0; i < this.ColNumber; i++)
                this.listView.Columns.Add(data[0, i], this.DeltaX, HorizontalAlignment.Center);

            for (i = 1; i < this.RowNumber; i++) {
                string[] st = new string[this.ColNumber + 1];
                st[0] = "";

                int k;
                for (k = 0; k < this.ColNumber; k++) {
                    st[k + 1] = data[i, k];
                }
                this.listView.Items.Add(new ListViewItem(st));
            }
            // Resets RowNumber to the real item count so paging and setButtons ignore the header
            // row.
            this.RowNumber = this.listView.Items.Count;
            this.CreateNumRes_Common();
        }

        private void createListView() {
            this.listView = new System.Windows.Forms.ListView();

            this.listView.View = View.Details;
            this.listView.Font = this.listViewfont;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.FullRowSelect = true;

            const int x = 20;
            int h;
            int w;

            // The list starts 15 pixels below the head panel and stops 20 pixels above the fb1
            // button row.
            int y = this.HeadPanel.Location.Y + this.HeadPanel.Size.Height + 15;
            int ystop = this.prnscrButton.Location.X - 2 * x;
            int h0 = this.fb1.Location.Y - 20 - y;

            // When the rows fill more than one page, 20 pixels are held back from the columns.
            // Example: an available width of 600 with 3 columns gives DeltaX 193 and width 600 for
            // 20 rows, but DeltaX 200 and width 602 for 10 rows.
            if (this.RowNumber > ROWPERPAGE) {
                this.DeltaX = (ystop - 20) / this.ColNumber;
                ystop = (this.DeltaX) * this.ColNumber + 20 + 1;
            } else {
                this.DeltaX = ystop / this.ColNumber;
                ystop = (this.DeltaX) * this.ColNumber + 2;
            }

            h = h0;
            w = ystop;
            this.listView.Location = new Point(x, y);
            this.listView.Size = new Size(w, h);
            this.Controls.Add(this.listView);
            // A zero-width first column; each item's first subitem is an empty string that fills
            // it.
            this.listView.Columns.Add("", 0, HorizontalAlignment.Center);
        }

        private void CreateNumRes_Common() {
            // The handler is attached after the items are added, so filling the list does not fire
            // it, but selecting row 0 below does, and that calls setButtons.
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);

            this.SelectedIndex = 0;
            if (this.listView.Items.Count > 0)
                this.listView.Items[this.SelectedIndex].Selected = true;
        }

        private void listView_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (this.listView.SelectedIndices.Count > 0) {
                this.SelectedIndex = this.listView.SelectedIndices[0];
                this.setButtons();
            }
        }

        private void setButtons() {
            // listView is null when CreateNumRes1 rejected its input.
            if (this.RowNumber <= ROWPERPAGE || this.listView == null) {
                this.fb5.Enabled = false;
                this.fb6.Enabled = false;
            } else {
                // fb6 is off on the last row and fb5 on the first, so paging never tries to move
                // past either end.
                if (this.SelectedIndex == this.RowNumber - 1)
                    this.fb6.Enabled = false;
                else
                    this.fb6.Enabled = true;

                if (this.SelectedIndex == 0)
                    this.fb5.Enabled = false;
                else
                    this.fb5.Enabled = true;
            }
            if (this.listView != null)
                this.listView.Focus();
        }

        /// <summary>
        /// Moves the selection one page down and scrolls so it sits at the top of the view. Example
        /// with 40 rows: from 0 the selection goes to 14 and n to 27; from 20 it goes to 34 and n
        /// is capped at 39; from 30 both are capped at 39.
        /// </summary>
        private void fb6_Click(object sender, System.EventArgs e) {
            int n = 0;
            this.SelectedIndex += ROWPERPAGE;
            if (this.SelectedIndex > this.RowNumber - 1) {
                this.SelectedIndex = this.RowNumber - 1;
                n = this.RowNumber - 1;
            } else if (this.SelectedIndex + ROWPERPAGE > this.RowNumber - 1) {
                n = this.RowNumber - 1;
            } else {
                n = this.SelectedIndex + ROWPERPAGE - 1;
            }

            this.listView.Items[this.SelectedIndex].Selected = true;
            this.listView.Items[this.SelectedIndex].Focused = true;
            // Making the selection visible first and then n scrolls forward until row n is shown,
            // which leaves the selection near the top.
            this.listView.EnsureVisible(this.SelectedIndex);
            this.listView.EnsureVisible(n);
            this.setButtons();
        }

        /// <summary>
        /// Moves the selection one page up, clamped at 0. Example: from 30 it goes to 16 and n to
        /// 3, so rows 3 to 16 show; from 20 it goes to 6 and n is 0.
        /// </summary>
        private void fb5_Click(object sender, System.EventArgs e) {
            int n = 0;
            this.SelectedIndex -= ROWPERPAGE;
            if (this.SelectedIndex < 0) {
                this.SelectedIndex = 0;
                n = 0;
            } else if (this.SelectedIndex - ROWPERPAGE < 0) {
                n = 0;
            } else {
                n = this.SelectedIndex - ROWPERPAGE + 1;
            }

            this.listView.Items[this.SelectedIndex].Selected = true;
            this.listView.Items[this.SelectedIndex].Focused = true;
            this.listView.EnsureVisible(this.SelectedIndex);
            this.listView.EnsureVisible(n);
            this.setButtons();
        }

    }

}
