/*
 * Shows a modal choice of three circuit types and records the pick in the shared
 * AutoTestData.AutomaticSetup.vsetbuttonnum as 1, 2 or 3. The constructor highlights the button
 * that matches the stored number. The click handler moves the highlight, stores the new number and
 * closes the form, while escape closes without changing anything. Both paths dispose timer1 and
 * set DialogResult.Abort, so the dialog result never tells a pick from a cancel; only the stored
 * number does.
 */
namespace DorroDor
{
    using System;
    using System.Windows.Forms;

    internal class SelectCircuit : MeasForm
    {
        private Button bu0;
        private Button bu1;
        private Button bu2;

        public SelectCircuit()
        {
            base.Name = "SelectCircuit";
            this.HeadMenu.Text = txt.GetText(txt.CIRCUITTYPESTR);
            this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = false;
            this.helpButton.Enabled = false;
            // The three buttons share one handler and differ only in label and in the fourth
            // argument, which steps by 42 (140, 182, 224).
            this.bu0 = base.CreateTxtButton("bu0", txt.PASSIVESTR, (ushort) 0x100, (ushort) 140, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.bu1 = base.CreateTxtButton("bu1", txt.ACTIVESTR, (ushort) 0x100, (ushort) 0xb6, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.bu2 = base.CreateTxtButton("bu2", txt.SWITCHEDSTR, (ushort) 0x100, (ushort) 0xe0, (ushort) 150, (ushort) 40, new EventHandler(this.f_Click));
            this.bu0.Enabled = true;
            this.bu1.Enabled = true;
            this.bu2.Enabled = true;
            // The stored number is 1-based, so 2 lights bu1, while 0 or any value above 3 lights
            // nothing.
            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
            {
                case 1:
                    this.bu0.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 2:
                    this.bu1.BackColor = Const.LGREENBUTTONCOLOR;
                    break;

                case 3:
                    this.bu2.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
            }
        }

        private void f_Click(object sender, EventArgs e)
        {
            // All colours are reset first so only the clicked button stays green.
            this.bu0.BackColor = Const.BUTTONCOLOR;
            this.bu1.BackColor = Const.BUTTONCOLOR;
            this.bu2.BackColor = Const.BUTTONCOLOR;
            if (sender == this.bu0)
            {
                this.bu0.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.AutomaticSetup.vsetbuttonnum = 1;
            }
            if (sender == this.bu1)
            {
                this.bu1.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.AutomaticSetup.vsetbuttonnum = 2;
            }
            if (sender == this.bu2)
            {
                this.bu2.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.AutomaticSetup.vsetbuttonnum = 3;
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
