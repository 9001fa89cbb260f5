/*
 * Edits one of two shared degree settings, AutoTestData.t.vfjitter or vfphitthr, chosen by the
 * EditSys passed to the constructor, and offers nine values from 5 to 45 in steps of 5. The
 * constructor copies the selected setting into the phase field and greens its button. A click sets
 * phase from the pressed button and writes it back to the setting that Systype picked, while
 * escape discards the choice. Every exit disposes timer1 and sets DialogResult.Abort, and the
 * heading text comes from the caller instead of a fixed string id.
 */
namespace DorroDor
{
    using System;
    using System.Windows.Forms;

    internal class VFEditPhase : MeasForm
    {
        private Button bu0;
        private Button bu1;
        private Button bu2;
        private Button bu3;
        private Button bu4;
        private Button bu5;
        private Button bu6;
        private Button bu7;
        private Button bu8;
        /// <summary>
        /// Working copy of the selected setting; it stays 0 if Systype matches neither enum member.
        /// </summary>
        private short phase;
        /// <summary>
        /// Decides which AutoTestData field is read in the constructor and written in bu_Click,
        /// which keeps the two in step.
        /// </summary>
        private EditSys Systype;

        public VFEditPhase(string MenuText, EditSys edittype)
        {
            base.Name = "VFPhase";
            this.Systype = edittype;
            switch (this.Systype)
            {
                case EditSys.Jitter:
                    this.phase = AutoTestData.t.vfjitter;
                    break;

                case EditSys.HitThrshold:
                    this.phase = AutoTestData.t.vfphitthr;
                    break;
            }
            this.HeadMenu.Text = MenuText;
            this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = false;
            this.helpButton.Enabled = false;
            // Nine buttons sit at 0x101, with the fourth argument stepping by 42 from 0x38 (56) to
            // 0x188 (392), and button index i carries the label for (i + 1) * 5 degrees.
            this.bu0 = base.CreateTxtButton("bu0", txt.DEGREE5STR, (ushort) 0x101, (ushort) 0x38, (ushort) 150, (ushort) 40, new EventHandler(this.bu_Click));
            this.bu1 = base.CreateTxtButton("bu1", txt.DEGREE10STR, (ushort) 0x101, (ushort) 0x62, (ushort) 150, (ushort) 40, new EventHandler(this.bu_Click));
            this.bu2 = base.CreateTxtButton("bu2", txt.DEGREE15STR, (ushort) 0x101, (ushort) 0x8c, (ushort) 150, (ushort) 40, new EventHandler(this.bu_Click));
            this.bu3 = base.CreateTxtButton("bu3", txt.DEGREE20STR, (ushort) 0x101, (ushort) 0xb6, (ushort) 150, (ushort) 40, new EventHandler(this.bu_Click));
            this.bu4 = base.CreateTxtButton("bu4", txt.DEGREE25STR, (ushort) 0x101, (ushort) 0xe0, (ushort) 150, (ushort) 40, new EventHandler(this.bu_Click));
            this.bu5 = base.CreateTxtButton("bu5", txt.DEGREE30STR, (ushort) 0x101, (ushort) 0x10a, (ushort) 150, (ushort) 40, new EventHandler(this.bu_Click));
            this.bu6 = base.CreateTxtButton("bu6", txt.DEGREE35STR, (ushort) 0x101, (ushort) 0x134, (ushort) 150, (ushort) 40, new EventHandler(this.bu_Click));
            this.bu7 = base.CreateTxtButton("bu7", txt.DEGREE40STR, (ushort) 0x101, (ushort) 0x15e, (ushort) 150, (ushort) 40, new EventHandler(this.bu_Click));
            this.bu8 = base.CreateTxtButton("bu8", txt.DEGREE45STR, (ushort) 0x101, (ushort) 0x188, (ushort) 150, (ushort) 40, new EventHandler(this.bu_Click));
            this.bu0.Enabled = true;
            this.bu1.Enabled = true;
            this.bu2.Enabled = true;
            this.bu3.Enabled = true;
            this.bu4.Enabled = true;
            this.bu5.Enabled = true;
            this.bu6.Enabled = true;
            this.bu7.Enabled = true;
            this.bu8.Enabled = true;
            // Values are matched exactly, so a stored 12 or 0 greens nothing; 0x2d is 45.
            switch (this.phase)
            {
                case 5:
                    this.bu0.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 10:
                    this.bu1.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 15:
                    this.bu2.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 20:
                    this.bu3.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 25:
                    this.bu4.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 30:
                    this.bu5.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 35:
                    this.bu6.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 40:
                    this.bu7.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 0x2d:
                    this.bu8.BackColor = Const.LGREENBUTTONCOLOR;
                    return;
            }
        }

        private void bu_Click(object sender, EventArgs e)
        {
            // Button index i maps to (i + 1) * 5, for example bu4 gives 0x19, which is 25, and bu6
            // gives 0x23, which is 35.
            if (sender == this.bu0)
            {
                this.phase = 5;
            }
            if (sender == this.bu1)
            {
                this.phase = 10;
            }
            if (sender == this.bu2)
            {
                this.phase = 15;
            }
            if (sender == this.bu3)
            {
                this.phase = 20;
            }
            if (sender == this.bu4)
            {
                this.phase = 0x19;
            }
            if (sender == this.bu5)
            {
                this.phase = 30;
            }
            if (sender == this.bu6)
            {
                this.phase = 0x23;
            }
            if (sender == this.bu7)
            {
                this.phase = 40;
            }
            if (sender == this.bu8)
            {
                this.phase = 0x2d;
            }
            // The value goes back to whichever field Systype chose; for any other Systype nothing
            // is written, yet the form still closes.
            switch (this.Systype)
            {
                case EditSys.Jitter:
                    AutoTestData.t.vfjitter = this.phase;
                    break;

                case EditSys.HitThrshold:
                    AutoTestData.t.vfphitthr = this.phase;
                    break;
            }
            // Unlike the other selection forms, no button is recoloured here before closing.
            this.timer1.Dispose();
            base.DialogResult = DialogResult.Abort;
        }

        /// <summary>
        /// Sets all nine buttons back to BUTTONCOLOR without greening any of them.
        /// </summary>
        private void greenbutton()
        {
            this.bu0.BackColor = Const.BUTTONCOLOR;
            this.bu1.BackColor = Const.BUTTONCOLOR;
            this.bu2.BackColor = Const.BUTTONCOLOR;
            this.bu3.BackColor = Const.BUTTONCOLOR;
            this.bu4.BackColor = Const.BUTTONCOLOR;
            this.bu5.BackColor = Const.BUTTONCOLOR;
            this.bu6.BackColor = Const.BUTTONCOLOR;
            this.bu7.BackColor = Const.BUTTONCOLOR;
            this.bu8.BackColor = Const.BUTTONCOLOR;
        }

        protected override void esc_Click(object sender, EventArgs e)
        {
            this.timer1.Dispose();
            base.DialogResult = DialogResult.Abort;
        }

        /// <summary>
        /// Selects the target field; no member has the value 0, so default(EditSys) matches neither
        /// switch case.
        /// </summary>
        public enum EditSys
        {
            Jitter = 1,
            HitThrshold = 2
        }
    }
}
