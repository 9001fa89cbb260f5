/*
 * Four modal setting dialogs built on LevelMeasForm, each storing its choice in shared state that
 * is read after the dialog returns. DurationSetup3 writes a duration to SzVar.g_duration, Thres2
 * writes a threshold to SzVar.g_thra, and GCategory writes a view category to IntVar.LastGViewMode
 * and IntVar.IntViewMode. Each of these three pickers highlights the button matching the stored
 * value when it is built. A button click clears every highlight, highlights the pressed button,
 * stores its value, disposes timer1 and closes the form with DialogResult.Cancel. Because escape
 * also returns Cancel, callers learn the choice from the stored value and not from the dialog
 * result. GandLView has no list of its own: its fb2, fb3 and fb4 buttons step IntVar.IntViewMode
 * between the G category modes, GRelDur, LCount and LRelDur, and fb2 opens GCategory as a nested
 * dialog.
 */
using System;

using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Media;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
    /// <summary>
    /// Duration picker whose buttons stand for fixed durations; the stored numbers match the labels
    /// read as seconds, for example MIN4STR with 240 = 4 × 60 and HOUR72STR with 259200 = 72 ×
    /// 3600.
    /// </summary>
    internal class DurationSetup3 : LevelMeasForm
    {

        /// <summary>
        /// f5 to f16 are the twelve duration buttons; f5 to f8 carry minute labels and f9 to f16
        /// carry hour labels.
        /// </summary>
        private Button f5;
        private Button f6;
        private Button f7;
        private Button f8;
        private Button f9;
        private Button f10;
        private Button f11;
        private Button f12;
        private Button f13;
        private Button f14;
        private Button f15;
        private Button f16;
        public DurationSetup3()
            : base()
        {
            this.Name = "Duration3";
            this.HeadMenu.Text = txt.GetText(txt.DURATIONSTR);
            // The inherited start/stop button is hidden, and print-screen and help are disabled,
            // because this form only picks a value.
            this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = false;
            this.helpButton.Enabled = false;

            // Buttons are 150 × 40 and placed 42 pixels apart vertically, which leaves a 2-pixel
            // gap. Minutes go in a column at x = 256 starting at y = 56, and hours go in a column
            // at x = 450 running from y = 56 down to y = 350.
            f5 = CreateTxtButton("f5", txt.MIN4STR, 256, 56, 150, 40, new System.EventHandler(f_Click));
            f6 = CreateTxtButton("f6", txt.MIN8STR, 256, 98, 150, 40, new System.EventHandler(f_Click));
            f7 = CreateTxtButton("f7", txt.MIN12STR, 256, 140, 150, 40, new System.EventHandler(f_Click));
            f8 = CreateTxtButton("f8", txt.MIN24STR, 256, 182, 150, 40, new System.EventHandler(f_Click));

            f9 = CreateTxtButton("f9", txt.HOUR1STR, 450, 56, 150, 40, new System.EventHandler(f_Click));
            f10 = CreateTxtButton("f10", txt.HOUR2STR, 450, 98, 150, 40, new System.EventHandler(f_Click));
            f11 = CreateTxtButton("f11", txt.HOUR4STR, 450, 140, 150, 40, new System.EventHandler(f_Click));
            f12 = CreateTxtButton("f12", txt.HOUR8STR, 450, 182, 150, 40, new System.EventHandler(f_Click));
            f13 = CreateTxtButton("f13", txt.HOUR12STR, 450, 224, 150, 40, new System.EventHandler(f_Click));
            f14 = CreateTxtButton("f14", txt.HOUR24STR, 450, 266, 150, 40, new System.EventHandler(f_Click));
            f15 = CreateTxtButton("f15", txt.HOUR48STR, 450, 308, 150, 40, new System.EventHandler(f_Click));
            f16 = CreateTxtButton("f16", txt.HOUR72STR, 450, 350, 150, 40, new System.EventHandler(f_Click));

            f5.Enabled = true;
            f6.Enabled = true;
            f7.Enabled = true;
            f8.Enabled = true;
            f9.Enabled = true;
            f10.Enabled = true;
            f11.Enabled = true;
            f12.Enabled = true;
            f13.Enabled = true;
            f14.Enabled = true;
            f15.Enabled = true;
            f16.Enabled = true;

            // Highlights the button whose value equals the current g_duration. A value outside the
            // twelve cases matches no case, so nothing is highlighted, but any button can still be
            // chosen.
            switch (SzVar.g_duration)
            {
                case 240: f5.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 480: f6.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 720: f7.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 1440: f8.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 3600: f9.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 7200: f10.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 14400: f11.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 28800: f12.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 43200: f13.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 86400: f14.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 172800: f15.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 259200: f16.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
            }
        }
        /// <summary>
        /// Shared handler for all twelve buttons. It first resets every button to BUTTONCOLOR, so
        /// at most one is green afterwards. It then compares sender by reference with each field.
        /// Only the matching block runs, so only that block sets its colour and g_duration.
        /// </summary>
        private void f_Click(Object sender, EventArgs e)
        {
            f5.BackColor = Const.BUTTONCOLOR;
            f6.BackColor = Const.BUTTONCOLOR;
            f7.BackColor = Const.BUTTONCOLOR;
            f8.BackColor = Const.BUTTONCOLOR;
            f9.BackColor = Const.BUTTONCOLOR;
            f10.BackColor = Const.BUTTONCOLOR;
            f11.BackColor = Const.BUTTONCOLOR;
            f12.BackColor = Const.BUTTONCOLOR;
            f13.BackColor = Const.BUTTONCOLOR;
            f14.BackColor = Const.BUTTONCOLOR;
            f15.BackColor = Const.BUTTONCOLOR;
            f16.BackColor = Const.BUTTONCOLOR;

            if (sender == f5)
            {
                f5.BackColor = Const.LGREENBUTTONCOLOR;
                // Stored in the same unit the constructor's switch compares against, so reopening
                // the dialog highlights this button again.
                SzVar.g_duration = 240;
            }
            if (sender == f6)
            {
                f6.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 480;
            }
            if (sender == f7)
            {
                f7.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 720;
            }
            if (sender == f8)
            {
                f8.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 1440;
            }
            if (sender == f9)
            {
                f9.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 3600;
            }
            if (sender == f10)
            {
                f10.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 7200;
            }
            if (sender == f11)
            {
                f11.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 14400;
            }
            if (sender == f12)
            {
                f12.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 28800;
            }
            if (sender == f13)
            {
                f13.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 43200;
            }
            if (sender == f14)
            {
                f14.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 86400;
            }
            if (sender == f15)
            {
                f15.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 172800;
            }
            if (sender == f16)
            {
                f16.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_duration = 259200;
            }

            // Disposing the inherited timer1 stops it before the form closes; the dialog result
            // alone then ends ShowDialog.
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Escape closes without touching g_duration, so the earlier duration stays in force.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

    }

    /// <summary>
    /// Threshold picker for SzVar.g_thra with four choices, 3, 6, 10 and 20, shown with the DB3STR
    /// to DB20STR labels in one column at x = 256.
    /// </summary>
    internal class Thres2 : LevelMeasForm
    {
        private Button f0;
        private Button f1;
        private Button f2;
        private Button f3;
        public Thres2()
            : base()
        {
            this.Name = "thres2";
            this.HeadMenu.Text = txt.GetText(txt.THRESHOLDSTR);
            this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = false;
            this.helpButton.Enabled = false;

            f0 = CreateTxtButton("f0", txt.DB3STR, 256, 140, 150, 40, new System.EventHandler(f_Click));
            f1 = CreateTxtButton("f1", txt.DB6STR, 256, 182, 150, 40, new System.EventHandler(f_Click));
            f2 = CreateTxtButton("f2", txt.DB10STR, 256, 224, 150, 40, new System.EventHandler(f_Click));
            f3 = CreateTxtButton("f3", txt.DB20STR, 256, 266, 150, 40, new System.EventHandler(f_Click));

            f0.Enabled = true;
            f1.Enabled = true;
            f2.Enabled = true;
            f3.Enabled = true;

            // A g_thra value other than 3, 6, 10 or 20 leaves all four buttons uncoloured.
            switch (SzVar.g_thra)
            {
                case 3: f0.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 6: f1.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 10: f2.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 20: f3.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
            }
        }
        /// <summary>
        /// Uses the same reset-then-highlight pattern as the duration picker. Clicking f2, for
        /// example, makes only f2 green and sets g_thra to 10.
        /// </summary>
        private void f_Click(Object sender, EventArgs e)
        {
            f0.BackColor = Const.BUTTONCOLOR;
            f1.BackColor = Const.BUTTONCOLOR;
            f2.BackColor = Const.BUTTONCOLOR;
            f3.BackColor = Const.BUTTONCOLOR;

            if (sender == f0)
            {
                f0.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_thra = 3;
            }
            if (sender == f1)
            {
                f1.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_thra = 6;
            }
            if (sender == f2)
            {
                f2.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_thra = 10;
            }
            if (sender == f3)
            {
                f3.BackColor = Const.LGREENBUTTONCOLOR;
                SzVar.g_thra = 20;
            }
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Escape keeps g_thra as it was.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

    }
    /// <summary>
    /// Picker for the G view category. It keeps two values in IntVar: LastGViewMode remembers the
    /// most recently chosen category, and IntViewMode is the mode currently in use.
    /// </summary>
    internal class GCategory : LevelMeasForm
    {

        private Button f0;
        private Button f1;
        private Button f2;
        private Button f3;
        private Button f4;

        public GCategory()
            : base()
        {
            this.Name = "GCategory";
            this.HeadMenu.Text = txt.GetText(txt.CATEGORYSTR);
            this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = false;
            this.helpButton.Enabled = false;

            f0 = CreateTxtButton("f0", txt.CAT_06_3STR, 256, 140, 150, 40, new System.EventHandler(f_Click));
            f1 = CreateTxtButton("f1", txt.CAT_3_30STR, 256, 182, 150, 40, new System.EventHandler(f_Click));
            f2 = CreateTxtButton("f2", txt.CAT_30_300STR, 256, 224, 150, 40, new System.EventHandler(f_Click));
            f3 = CreateTxtButton("f3", txt.CAT_300_1MINSTR, 256, 266, 150, 40, new System.EventHandler(f_Click));
            f4 = CreateTxtButton("f4", txt.CAT_OVER_1MINSTR, 256, 308, 150, 40, new System.EventHandler(f_Click));

            f0.Enabled = true;
            f1.Enabled = true;
            f2.Enabled = true;
            f3.Enabled = true;
            f4.Enabled = true;

            // The highlight follows LastGViewMode rather than IntViewMode, so the last chosen
            // category stays marked even while IntViewMode holds another mode.
            switch (IntVar.LastGViewMode)
            {
                case IntView.G06ms: f0.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case IntView.G3ms: f1.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case IntView.G30ms: f2.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case IntView.G300ms: f3.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case IntView.G1min: f4.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

            }
        }
        /// <summary>
        /// Each button writes the same category to both fields through a chained assignment.
        /// IntViewMode therefore switches immediately and the choice is remembered for the next
        /// opening.
        /// </summary>
        private void f_Click(Object sender, EventArgs e)
        {
            f0.BackColor = Const.BUTTONCOLOR;
            f1.BackColor = Const.BUTTONCOLOR;
            f2.BackColor = Const.BUTTONCOLOR;
            f3.BackColor = Const.BUTTONCOLOR;
            f4.BackColor = Const.BUTTONCOLOR;

            if (sender == f0)
            {
                f0.BackColor = Const.LGREENBUTTONCOLOR;
                IntVar.LastGViewMode = IntVar.IntViewMode = IntView.G06ms;
            }
            if (sender == f1)
            {
                f1.BackColor = Const.LGREENBUTTONCOLOR;
                IntVar.LastGViewMode = IntVar.IntViewMode = IntView.G3ms;
            }
            if (sender == f2)
            {
                f2.BackColor = Const.LGREENBUTTONCOLOR;
                IntVar.LastGViewMode = IntVar.IntViewMode = IntView.G30ms;
            }
            if (sender == f3)
            {
                f3.BackColor = Const.LGREENBUTTONCOLOR;
                IntVar.LastGViewMode = IntVar.IntViewMode = IntView.G300ms;
            }
            if (sender == f4)
            {
                f4.BackColor = Const.LGREENBUTTONCOLOR;
                IntVar.LastGViewMode = IntVar.IntViewMode = IntView.G1min;
            }
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Escape resets IntViewMode to LastGViewMode. Any change made to the current mode while
        /// this dialog was open, or before it if the two fields differed, is replaced by the last
        /// chosen category.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
        {
            IntVar.IntViewMode = IntVar.LastGViewMode;
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }

    /// <summary>
    /// Container view that changes IntVar.IntViewMode through the inherited buttons fb2, fb3 and
    /// fb4. Which mode each press leads to depends on the current mode.
    /// </summary>
    internal class GandLView : LevelMeasForm
    {
        public GandLView(IntView Picture)
            : base()
        {


            this.Name = "GandLView";
            this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = false;
            this.helpButton.Enabled = false;

            // The three inherited buttons get blank text here and are wired to this class's
            // handlers.
            fb2.Text = " ";
            fb2.Click += new System.EventHandler(fb2_Click);
            fb2.Enabled = true;

            fb3.Text = " ";
            fb3.Click += new System.EventHandler(fb3_Click);
            fb3.Enabled = true;

            fb4.Text = " ";
            fb4.Click += new System.EventHandler(fb4_Click);
            fb4.Enabled = true;
        }
        /// <summary>
        /// From any G category mode, fb2 opens the GCategory picker modally. When the picker
        /// closes, IntViewMode holds the newly chosen category, or LastGViewMode if the user
        /// pressed escape. From GRelDur, fb2 switches to LCount. In LCount, LRelDur or any other
        /// mode, it does nothing.
        /// </summary>
        private void fb2_Click(Object sender, EventArgs e)
        {
            switch (IntVar.IntViewMode)
            {
                case IntView.G06ms:
                case IntView.G3ms:
                case IntView.G30ms:
                case IntView.G300ms:
                case IntView.G1min:
                    {
                        GCategory f = new GCategory();
                        f.ShowDialog();
                        f = null;
                        break;
                    }
                case IntView.GRelDur:
                    IntVar.IntViewMode = IntView.LCount;
                    break;
                case IntView.LCount:
                case IntView.LRelDur:
                default:
                    break;
            }
        }
        /// <summary>
        /// From any G category, fb3 moves to LCount; after that, it toggles between LCount and
        /// LRelDur. Trace: G3ms → LCount → LRelDur → LCount. In GRelDur, fb3 changes nothing.
        /// </summary>
        private void fb3_Click(Object sender, EventArgs e)
        {
            switch (IntVar.IntViewMode)
            {
                case IntView.G06ms:
                case IntView.G3ms:
                case IntView.G30ms:
                case IntView.G300ms:
                case IntView.G1min:
                    IntVar.IntViewMode = IntView.LCount;
                    break;
                case IntView.LCount:
                    IntVar.IntViewMode = IntView.LRelDur;
                    break;
                case IntView.LRelDur:
                    IntVar.IntViewMode = IntView.LCount;
                    break;
                case IntView.GRelDur:
                default:
                    break;
            }
        }
        /// <summary>
        /// Only the G category modes react to fb4, which moves them to GRelDur; in every other mode
        /// the switch has no matching case. Example: G30ms, then fb4 gives GRelDur, then fb2 gives
        /// LCount.
        /// </summary>
        private void fb4_Click(Object sender, EventArgs e)
        {
            switch (IntVar.IntViewMode)
            {
                case IntView.G06ms:
                case IntView.G3ms:
                case IntView.G30ms:
                case IntView.G300ms:
                case IntView.G1min:
                    IntVar.IntViewMode = IntView.GRelDur;
                    break;
            }
        }
        /// <summary>
        /// Escape leaves IntViewMode at whatever these buttons last set.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
