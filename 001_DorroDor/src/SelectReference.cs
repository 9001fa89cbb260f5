/*
 * Lets the user pick one of four options shown under the GROUDELREFSTR heading and stores the pick
 * as 0 to 3 in the shared AutoTestData.t.vfgroupdelref. The constructor reads that value to
 * highlight its button. The shared click handler rewrites the value from whichever button was
 * pressed and then closes the form. Escape closes without writing, and both exits dispose timer1
 * and return DialogResult.Abort.
 */
namespace DorroDor
{
    using System;
    using System.Windows.Forms;

    internal class SelectReference : MeasForm
    {
        private Button bu0;
        private Button bu1;
        private Button bu2;
        private Button bu3;

        public SelectReference()
        {
            base.Name = "SelectReference";
            this.HeadMenu.Text = txt.GetText(txt.GROUDELREFSTR);
            this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = false;
            this.helpButton.Enabled = false;
            this.bu0 = base.CreateTxtButton("bu0", txt.SMALLESTSTR, (ushort) 0x100, (ushort) 140, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.bu1 = base.CreateTxtButton("bu1", txt.FR800HZSTR, (ushort) 0x100, (ushort) 0xb6, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.bu2 = base.CreateTxtButton("bu2", txt.FR1000HZSTR, (ushort) 0x100, (ushort) 0xe0, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.bu3 = base.CreateTxtButton("bu3", txt.FR1800HZSTR, (ushort) 0x100, (ushort) 0x10a, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            // Only bu0 can be clicked because bu1 to bu3 are created disabled, so clicks can only
            // store 0, though a stored 1 to 3 is still shown highlighted below.
            this.bu0.Enabled = true;
            this.bu1.Enabled = false;
            this.bu2.Enabled = false;
            this.bu3.Enabled = false;
            // Unlike SelectCircuit the index is 0-based: 0 lights bu0 and 3 lights bu3, and values
            // outside 0 to 3 leave every button uncoloured.
            switch (AutoTestData.t.vfgroupdelref)
            {
                case 0:
                    this.bu0.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 1:
                    this.bu1.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 2:
                    this.bu2.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 3:
                    this.bu3.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
            }
        }

        private void f_Click(object sender, EventArgs e)
        {
            // Reset all four colours, then the if chain below greens the sender and stores its
            // index; a sender that is none of these buttons stores nothing but still closes the
            // form.
            this.bu0.BackColor = Const.BUTTONCOLOR;
            this.bu1.BackColor = Const.BUTTONCOLOR;
            this.bu2.BackColor = Const.BUTTONCOLOR;
            this.bu3.BackColor = Const.BUTTONCOLOR;
            if (sender == this.bu0)
            {
                this.bu0.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.vfgroupdelref = 0;
            }
            if (sender == this.bu1)
            {
                this.bu1.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.vfgroupdelref = 1;
            }
            if (sender == this.bu2)
            {
                this.bu2.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.vfgroupdelref = 2;
            }
            if (sender == this.bu3)
            {
                this.bu3.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.vfgroupdelref = 3;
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
