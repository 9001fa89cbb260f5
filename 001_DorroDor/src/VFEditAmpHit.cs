/*
 * Edits the threshold kept in AutoTestData.t.vfahitthr by offering four fixed values. The stored
 * number is the value itself (2, 3, 6 or 9) rather than a button index, and the constructor maps
 * it back to a button to highlight. Picking a button writes its value and closes the form, and
 * escape closes without writing. Both paths dispose timer1 and end with DialogResult.Abort.
 */
namespace DorroDor
{
    using System;
    using System.Windows.Forms;

    internal class VFEditAmpHit : MeasForm
    {
        private Button fr0;
        private Button fr1;
        private Button fr2;
        private Button fr3;

        public VFEditAmpHit()
        {
            base.Name = "VFAmpHit";
            this.HeadMenu.Text = txt.GetText(txt.AMPLITUDEHIT_THRESHOLDSTR);
            this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = false;
            this.helpButton.Enabled = false;
            // Each button's label id (DB2STR, DB3STR, DB6STR, DB9STR) lines up with the value
            // f_Click writes for it: fr0 stores 2, fr1 stores 3, fr2 stores 6 and fr3 stores 9.
            this.fr0 = base.CreateTxtButton("fr0", txt.DB2STR, (ushort) 0x100, (ushort) 140, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.fr1 = base.CreateTxtButton("fr1", txt.DB3STR, (ushort) 0x100, (ushort) 0xb6, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.fr2 = base.CreateTxtButton("fr2", txt.DB6STR, (ushort) 0x100, (ushort) 0xe0, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.fr3 = base.CreateTxtButton("fr3", txt.DB9STR, (ushort) 0x100, (ushort) 0x10a, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.fr0.Enabled = true;
            this.fr1.Enabled = true;
            this.fr2.Enabled = true;
            this.fr3.Enabled = true;
            // Each matched case returns at once, ending the constructor. Cases 4 and 5 are listed
            // but highlight nothing, exactly like an unlisted value such as 0 or 7.
            switch (AutoTestData.t.vfahitthr)
            {
                case 2:
                    this.fr0.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 3:
                    this.fr1.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 4:
                case 5:
                    return;

                case 6:
                    this.fr2.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 9:
                    this.fr3.BackColor = Const.LGREENBUTTONCOLOR;
                    return;
            }
        }

        private void f_Click(object sender, EventArgs e)
        {
            // Colours are reset before the sender is greened; the checks below are independent
            // ifs, but a sender can match only one button.
            this.fr0.BackColor = Const.BUTTONCOLOR;
            this.fr1.BackColor = Const.BUTTONCOLOR;
            this.fr2.BackColor = Const.BUTTONCOLOR;
            this.fr3.BackColor = Const.BUTTONCOLOR;
            if (sender == this.fr0)
            {
                this.fr0.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.vfahitthr = 2;
            }
            if (sender == this.fr1)
            {
                this.fr1.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.vfahitthr = 3;
            }
            if (sender == this.fr2)
            {
                this.fr2.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.vfahitthr = 6;
            }
            if (sender == this.fr3)
            {
                this.fr3.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.vfahitthr = 9;
            }
            this.timer1.Dispose();
            // The value is already written to AutoTestData at this point, so the Abort result is
            // the same for a pick as for escape.
            base.DialogResult = DialogResult.Abort;
        }

        protected override void esc_Click(object sender, EventArgs e)
        {
            this.timer1.Dispose();
            base.DialogResult = DialogResult.Abort;
        }
    }
}
