/*
 * Edits the threshold in AutoTestData.t.vfintthr with two choices, 6 and 10, which are stored as
 * the values themselves. The constructor greens the button matching the stored value. A click
 * greens the chosen button, writes its value and closes the form with DialogResult.Abort, which is
 * also how escape closes it.
 */
namespace DorroDor
{
    using System;
    using System.Windows.Forms;

    internal class VFEditIntThr : MeasForm
    {
        private Button bu0;
        private Button bu1;

        public VFEditIntThr()
        {
            base.Name = "VFEditIntThr";
            this.HeadMenu.Text = txt.GetText(txt.INTERRTHRESHSTR);
            this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = false;
            this.helpButton.Enabled = false;
            // Only two buttons are made, placed at the second and third fourth-argument positions
            // (182, 224) used by the four-button forms; their control names are fr0 and fr1
            // although the fields are bu0 and bu1.
            this.bu0 = base.CreateTxtButton("fr0", txt.DB6STR, (ushort) 0x100, (ushort) 0xb6, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.bu1 = base.CreateTxtButton("fr1", txt.DB10STR, (ushort) 0x100, (ushort) 0xe0, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.bu0.Enabled = true;
            this.bu1.Enabled = true;
            // A stored value other than 6 or 10 leaves both buttons uncoloured.
            switch (AutoTestData.t.vfintthr)
            {
                case 6:
                    this.bu0.BackColor = Const.LGREENBUTTONCOLOR;
                    return;

                case 10:
                    this.bu1.BackColor = Const.LGREENBUTTONCOLOR;
                    return;
            }
        }

        private void f_Click(object sender, EventArgs e)
        {
            this.bu0.BackColor = Const.BUTTONCOLOR;
            this.bu1.BackColor = Const.BUTTONCOLOR;
            if (sender == this.bu0)
            {
                this.bu0.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.vfintthr = 6;
            }
            if (sender == this.bu1)
            {
                this.bu1.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.vfintthr = 10;
            }
            this.timer1.Dispose();
            base.DialogResult = DialogResult.Abort;
        }

        protected override void esc_Click(object sender, EventArgs e)
        {
            this.timer1.Dispose();
            base.DialogResult = DialogResult.Abort;
        }
    }
}
