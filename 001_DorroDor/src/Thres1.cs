/*
 * A settings form that edits four shared threshold values held in static SzVar fields. Three
 * values come from fixed button groups, and the fourth is typed into a modal SimpleInput dialog.
 * The constructor saves the current values into private backups and highlights the button that
 * matches each stored value. Each group's click handler writes its choice straight into SzVar.
 * Escape writes the backups back, which discards every change. The start/stop button closes the
 * form and keeps the changes.
 */
using System;
using System.Windows.Forms;




namespace DorroDor
{
    class Thres1 : LevelMeasForm
    {
        /// <summary>
        /// Snapshot of the SzVar thresholds taken in the constructor. esc_Click writes these back
        /// to undo every edit made while the form was open.
        /// </summary>
        private int bthri;
        private int bthra;
        private int bthrp;
        private int bthrn;



        Button a0;
        Button a1;

        Button b0;
        Button b1;
        Button b2;
        Button b3;

        Button c0;
        Button c1;
        Button c2;
        Button c3;
        Button c4;
        Button c5;
        Button c6;
        Button c7;
        Button c8;
        Button e0;


        Label L1;
        Label L2;
        Label L3;
        Label L10A;
        Label L10B;



        public Thres1()
        {
            Name = "Thres1";

            HeadMenu.Text = txt.GetText(txt.THRESHOLDSTR);


            // The inherited start/stop button is relabelled as the confirm action. startstop_Click
            // closes the form without restoring the backups.
            startstopButton.Visible = true;
            startstopButton.BackColor = Const.BUTTONCOLOR;
            startstopButton.Text = txt.GetText(txt.ENTERSTR);
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;


            L1 = CreateLabel1("l1", 12f, txt.GetText(txt.INTERRUPTIONSTR), 1, 137, 36);
            L1.Visible = true;

            L2 = CreateLabel1("l2", 12f, txt.GetText(txt.AMPLITUDEHITSTR), 1, 331, 36);
            L2.Visible = true;

            L3 = CreateLabel1("l3", 12f, txt.GetText(txt.PHASEHITSTR), 1, 525, 36);
            L3.Visible = true;


            // Group a sets g_thri, group b sets g_thra and group c sets g_thrp. Each button's
            // value is fixed in its group's click handler, not in its label.
            a0 = CreateTxtButton("a0", txt.DB6STR, 62, 56, 150, 40, new EventHandler(a_Click));
            a1 = CreateTxtButton("a1", txt.DB10STR, 62, 98, 150, 40, new EventHandler(a_Click));

            b0 = CreateTxtButton("b0", txt.DB2STR, 256, 56, 150, 40, new EventHandler(b_Click));
            b1 = CreateTxtButton("b1", txt.DB3STR, 256, 98, 150, 40, new EventHandler(b_Click));
            b2 = CreateTxtButton("b2", txt.DB6STR, 256, 140, 150, 40, new EventHandler(b_Click));
            b3 = CreateTxtButton("b3", txt.DB12STR, 256, 182, 150, 40, new EventHandler(b_Click));

            c0 = CreateTxtButton("c0", txt.DEGREE5STR, 450, 56, 150, 40, new EventHandler(c_Click));
            c1 = CreateTxtButton("c1", txt.DEGREE10STR, 450, 98, 150, 40, new EventHandler(c_Click));
            c2 = CreateTxtButton("c2", txt.DEGREE15STR, 450, 140, 150, 40, new EventHandler(c_Click));
            c3 = CreateTxtButton("c3", txt.DEGREE20STR, 450, 182, 150, 40, new EventHandler(c_Click));
            c4 = CreateTxtButton("c4", txt.DEGREE25STR, 450, 224, 150, 40, new EventHandler(c_Click));
            c5 = CreateTxtButton("c5", txt.DEGREE30STR, 450, 266, 150, 40, new EventHandler(c_Click));
            c6 = CreateTxtButton("c6", txt.DEGREE35STR, 450, 308, 150, 40, new EventHandler(c_Click));
            c7 = CreateTxtButton("c7", txt.DEGREE40STR, 450, 350, 150, 40, new EventHandler(c_Click));
            c8 = CreateTxtButton("c8", txt.DEGREE45STR, 450, 392, 150, 40, new EventHandler(c_Click));


            a0.Enabled = true;
            a1.Enabled = true;
            b0.Enabled = true;
            b1.Enabled = true;
            b2.Enabled = true;
            b3.Enabled = true;
            c0.Enabled = true;
            c1.Enabled = true;
            c2.Enabled = true;
            c3.Enabled = true;
            c4.Enabled = true;
            c5.Enabled = true;
            c6.Enabled = true;
            c7.Enabled = true;
            c8.Enabled = true;



            // The snapshot must be taken here, before the form is shown, because every click
            // handler changes SzVar directly. Saving later would save already-edited values.
            bthri = SzVar.g_thri;
            bthra = SzVar.g_thra;
            bthrp = SzVar.g_thrp;
            bthrn = SzVar.g_thrn;

            e0 = CreateTxtButton("e0", txt.EDITSTR, 140, 310, 150, 40, new EventHandler(e_Click));
            L10A = CreateLabel1("l10a", 14f, txt.GetText(txt.IIMPULSE_NOISE_THRESHOLDSTR) + " : ", 2, 294, 274);
            L10A.Visible = true;
            // The "0 " format rounds to a whole number and appends a space before the unit text,
            // so -30 is shown as "-30 " followed by the dBm string.
            L10B = CreateLabel1("l10b", 14f, SzVar.g_thrn.ToString("0 ") + txt.GetText(txt.DBMSTR), 0, 296, 274);
            L10B.Visible = true;




            // A stored value with no matching case leaves its whole group unhighlighted. For
            // example, g_thra = 4 lights none of b0 to b3 until the user clicks one.
            switch (SzVar.g_thri)
            {
                case 6: a0.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 10: a1.BackColor = Const.LGREENBUTTONCOLOR; break;
            }


            switch (SzVar.g_thra)
            {
                case 2: b0.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 3: b1.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 6: b2.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 12: b3.BackColor = Const.LGREENBUTTONCOLOR; break;

            }

            switch (SzVar.g_thrp)
            {
                case 5: c0.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 10: c1.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 15: c2.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 20: c3.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 25: c4.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 30: c5.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 35: c6.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 40: c7.BackColor = Const.LGREENBUTTONCOLOR; break;
                case 45: c8.BackColor = Const.LGREENBUTTONCOLOR; break;
            }


        }




        /// <summary>
        /// The current g_thrn is passed in through the shared var.SimpleInputInt, and the result is
        /// read back from it after the modal dialog closes. If the dialog leaves that field
        /// untouched, g_thrn keeps its old value because it was preloaded.
        /// </summary>
        private void e_Click(object sender, EventArgs e)
        {
            var.SimpleInputInt = SzVar.g_thrn;
            SimpleInput thrn = new SimpleInput(txt.GetText(txt.IIMPULSE_NOISE_THRESHOLDSTR), txt.GetText(txt.THRESHOLDSTR),
                txt.GetText(txt.DBMSTR), true, true, -50, 0, 0);
            thrn.ShowDialog();
            thrn = null;
            SzVar.g_thrn = var.SimpleInputInt;
            L10B.Text = SzVar.g_thrn.ToString("0 ") + txt.GetText(txt.DBMSTR);
            // The label is resized after its text changes, so a longer number such as -50 still
            // fits.
            SetLabelSize(L10B);
        }



        /// <summary>
        /// The handler resets both buttons first and then compares the sender by reference, so
        /// exactly one button of the pair stays highlighted after a click.
        /// </summary>
        private void a_Click(object sender, EventArgs e)
        {
            a0.BackColor = Const.BUTTONCOLOR;
            a1.BackColor = Const.BUTTONCOLOR;

            if (sender == a0) { a0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thri = 6; }

            if (sender == a1) { a1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thri = 10; }

        }

        /// <summary>
        /// The same reset-then-highlight pattern maps b0, b1, b2 and b3 to 2, 3, 6 and 12.
        /// </summary>
        private void b_Click(object sender, EventArgs e)
        {


            b0.BackColor = Const.BUTTONCOLOR;
            b1.BackColor = Const.BUTTONCOLOR;
            b2.BackColor = Const.BUTTONCOLOR;
            b3.BackColor = Const.BUTTONCOLOR;



            if (sender == b0) { b0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thra = 2; }
            if (sender == b1) { b1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thra = 3; }
            if (sender == b2) { b2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thra = 6; }
            if (sender == b3) { b3.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thra = 12; }


        }


        /// <summary>
        /// Buttons c0 to c8 map to 5 to 45 in steps of 5. For example, c3 is fourth, so it stores 5
        /// + 3×5 = 20.
        /// </summary>
        private void c_Click(object sender, EventArgs e)
        {

            c0.BackColor = Const.BUTTONCOLOR;
            c1.BackColor = Const.BUTTONCOLOR;
            c2.BackColor = Const.BUTTONCOLOR;
            c3.BackColor = Const.BUTTONCOLOR;
            c4.BackColor = Const.BUTTONCOLOR;
            c5.BackColor = Const.BUTTONCOLOR;
            c6.BackColor = Const.BUTTONCOLOR;
            c7.BackColor = Const.BUTTONCOLOR;
            c8.BackColor = Const.BUTTONCOLOR;

            if (sender == c0) { c0.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thrp = 5; }
            if (sender == c1) { c1.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thrp = 10; }
            if (sender == c2) { c2.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thrp = 15; }
            if (sender == c3) { c3.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thrp = 20; }
            if (sender == c4) { c4.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thrp = 25; }
            if (sender == c5) { c5.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thrp = 30; }
            if (sender == c6) { c6.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thrp = 35; }
            if (sender == c7) { c7.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thrp = 40; }
            if (sender == c8) { c8.BackColor = Const.LGREENBUTTONCOLOR; SzVar.g_thrp = 45; }

        }


        /// <summary>
        /// All four values are restored, including g_thrn, so an edit made in the SimpleInput
        /// dialog is also undone. timer1 comes from the base form and is disposed before the form
        /// closes.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
        {


            SzVar.g_thri = bthri;
            SzVar.g_thra = bthra;
            SzVar.g_thrp = bthrp;
            SzVar.g_thrn = bthrn;

            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;


        }


        /// <summary>
        /// The changes stay in SzVar. Both exits set DialogResult.Cancel, so a caller can tell
        /// confirm from escape only by reading the SzVar values.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            timer1.Dispose();

            this.DialogResult = DialogResult.Cancel;
        }


    }
}
