using System;
using System.Windows.Forms;

namespace DorroDor
{
    internal class EditImped : MeasForm
    {
        private short imped=0;
        private Button fr0, fr1, fr2, fr3;

        public enum EditSys
        {
            Voice = 1,
            Indep = 2,
            HF = 3
        }
        private EditSys Systype;

        public EditImped(int par, EditSys edittype)
        {
            Name = "EditImped";
            HeadMenu.Text = txt.GetText(txt.IMPEDANCESTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;

            fr0 = CreateTxtButton("fr0", txt.OHM100STR, 256, 140, 150, 40, f_Click);
            fr1 = CreateTxtButton("fr1", txt.OHM135STR, 256, 182, 150, 40, f_Click);
            fr2 = CreateTxtButton("fr2", txt.OHM150STR, 256, 224, 150, 40, f_Click);
            fr3 = CreateTxtButton("fr3", txt.OHM600STR, 256, 266, 150, 40, f_Click);
            fr0.Enabled = true;
            fr1.Enabled = true;
            fr2.Enabled = true;
            fr3.Enabled = true;
            if (par == 1) { fr0.Enabled = false; fr1.Enabled = false; fr2.Enabled = false; }
            if (par == 2) { fr3.Enabled = false; }

            Systype = edittype;
            switch (edittype)
            {
                case EditSys.Voice:
                    imped = AutoTestData.t.vfimped;
                    break;
                case EditSys.HF:
                    imped = AutoTestData.t.imped;
                    break;
                case EditSys.Indep:
                    imped = (short)AutoTestData.AutomaticSetup.sysindimp;
                    break;
            }
            switch (imped)
            {
                case 100:
                    fr0.BackColor=Const.LGREENBUTTONCOLOR;
                break;
                case 135:
                    fr1.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case 150:
                    fr2.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
                case 600:
                    fr3.BackColor = Const.LGREENBUTTONCOLOR;
                    break;
            }
        }

        private void f_Click(object sender, EventArgs e)
        {
            fr0.BackColor = Const.BUTTONCOLOR;
            fr1.BackColor = Const.BUTTONCOLOR;
            fr2.BackColor = Const.BUTTONCOLOR;
            fr3.BackColor = Const.BUTTONCOLOR;
            if (sender == (object)fr0)
            {
                fr0.BackColor = Const.LGREENBUTTONCOLOR;
                imped = 100;
            }
            if (sender == (object)fr1)
            {
                fr1.BackColor = Const.LGREENBUTTONCOLOR;
                imped = 135;
            }
            if (sender == (object)fr2)
            {
                fr2.BackColor = Const.LGREENBUTTONCOLOR;
                imped = 150;
            }
            if (sender == (object)fr3)
            {
                fr3.BackColor = Const.LGREENBUTTONCOLOR;
                imped = 600;
            }
            switch (Systype)
            {
                case EditSys.Voice:
                    AutoTestData.t.vfimped = imped;
                    break;
                case EditSys.HF:
                    AutoTestData.t.imped = imped;
                    break;
                case EditSys.Indep:
                    AutoTestData.AutomaticSetup.sysindimp = imped;
                    break;
            }
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        protected override void esc_Click(object sender, System.EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }
    }

    internal class ONOFFselect : MeasForm
    {
        private Button bu0, bu1;
        public bool outonoff;

        public ONOFFselect(string MenuText, bool inonoff)
        {
            Name = "ONOFFselect";
            HeadMenu.Text = MenuText;
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            bu0 = CreateTxtButton("bu1", txt.ON_STR, 256, 182, 150, 40, f_Click);
            bu1 = CreateTxtButton("bu2", txt.OFF_STR, 256, 224, 150, 40, f_Click);
            bu0.Enabled = true;
            bu1.Enabled = true;
            outonoff = inonoff;
            if (inonoff) bu0.BackColor = Const.LGREENBUTTONCOLOR;
            else bu1.BackColor = Const.LGREENBUTTONCOLOR;
        }

        private void f_Click(object sender, EventArgs e)
        {
            bu0.BackColor = Const.BUTTONCOLOR;
            bu1.BackColor = Const.BUTTONCOLOR;
            if (sender == (object)bu0)
            {
                bu0.BackColor = Const.LGREENBUTTONCOLOR;
                outonoff = true;
            }
            if (sender == (object)bu1)
            {
                bu1.BackColor = Const.LGREENBUTTONCOLOR;
                outonoff = false;
            }
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        protected override void esc_Click(object sender, System.EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

    }

    internal class SpacingSelect : MeasForm
    {
        private Button bu0, bu1;

        public SpacingSelect()
        {
            Name = "SpacingSselect";
            HeadMenu.Text = txt.GetText(txt.SPACINGSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = false;
            helpButton.Enabled = false;
            bu0 = CreateTxtButton("bu1", txt.FR43125KHZSTR, 256, 182, 150, 40, f_Click);
            bu1 = CreateTxtButton("bu2", txt.FR8625KHZSTR, 256, 224, 150, 40, f_Click);
            bu0.Enabled = true;
            bu1.Enabled = true;
            if (AutoTestData.t.subchannelspacing == 1) bu0.BackColor = Const.LGREENBUTTONCOLOR;
            else bu1.BackColor = Const.LGREENBUTTONCOLOR;
        }

        private void f_Click(object sender, EventArgs e)
        {
            bu0.BackColor = Const.BUTTONCOLOR;
            bu1.BackColor = Const.BUTTONCOLOR;
            if (sender == (object)bu0)
            {
                bu0.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.subchannelspacing = 1;
            }
            if (sender == (object)bu1)
            {
                bu1.BackColor = Const.LGREENBUTTONCOLOR;
                AutoTestData.t.subchannelspacing = 2;
            }
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        protected override void esc_Click(object sender, System.EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }
    }

    class HdslData
    {
        public static int[] FR = { 16,17,18,19,20,21,22,23,24,25,26};
        public static int[] LOSS_MAX = { 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43 };
        public static int[] IMP_MIN = { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59 };
        public static int[] IMP_MAX = { 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75 };
        public static int[] LCL_MIN = { 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 91 };
        public static int[] REFL_MIN = { 96, 97, 98, 99, 100, 101, 102, 103, 104, 105, 106, 107 };
        public static int[] NEXT_MIN = { 112, 113, 114, 115, 116, 117, 118, 119, 120, 121, 122, 123 };
        public static int[] FEXT_MIN = { 128, 129, 130, 131, 132, 133, 134, 135, 136, 137, 138, 139 };
        public static int IMPEDANCE = 144;

        public static ParEdit.POS_STRUCT[] Hdsl_cable_struct = 
                                                {new ParEdit.POS_STRUCT(FR[0], 61, 82, 58, 21),
                                                new ParEdit.POS_STRUCT(FR[1], 61, 105, 58, 21),
                                                new ParEdit.POS_STRUCT(FR[2], 61, 128, 58, 21),
                                                new ParEdit.POS_STRUCT(FR[3], 61, 151, 58, 21),
                                                new ParEdit.POS_STRUCT(FR[4], 61, 174, 58, 21),
                                                new ParEdit.POS_STRUCT(FR[5], 61, 197, 58, 21),
                                                new ParEdit.POS_STRUCT(FR[6], 61, 220, 58, 21),
                                                new ParEdit.POS_STRUCT(FR[7], 61, 243, 58, 21),
                                                new ParEdit.POS_STRUCT(FR[8], 61, 266, 58, 21),
                                                new ParEdit.POS_STRUCT(FR[9], 61, 289, 58, 21),
                                                new ParEdit.POS_STRUCT(FR[10], 61, 312, 58, 21),

                                                new ParEdit.POS_STRUCT(LOSS_MAX[0], 133, 70, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[1], 133, 93, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[2], 133, 116, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[3], 133, 139, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[4], 133, 162, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[5], 133, 185, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[6], 133, 208, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[7], 133, 231, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[8], 133, 254, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[9], 133, 277, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[10], 133, 300, 70, 21),
                                                new ParEdit.POS_STRUCT(LOSS_MAX[11], 133, 323, 70, 21),

                                                new ParEdit.POS_STRUCT(IMP_MIN[0], 205, 70, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[1], 205, 93, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[2], 205, 116, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[3], 205, 139, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[4], 205, 162, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[5], 205, 185, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[6], 205, 208, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[7], 205, 231, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[8], 205, 254, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[9], 205, 277, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[10], 205, 300, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MIN[11], 205, 323, 70, 21),

                                                new ParEdit.POS_STRUCT(IMP_MAX[0], 277, 70, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[1], 277, 93, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[2], 277, 116, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[3], 277, 139, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[4], 277, 162, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[5], 277, 185, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[6], 277, 208, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[7], 277, 231, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[8], 277, 254, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[9], 277, 277, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[10], 277, 300, 70, 21),
                                                new ParEdit.POS_STRUCT(IMP_MAX[11], 277, 323, 70, 21),

                                                new ParEdit.POS_STRUCT(LCL_MIN[0], 349, 70, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[1], 349, 93, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[2], 349, 116, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[3], 349, 139, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[4], 349, 162, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[5], 349, 185, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[6], 349, 208, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[7], 349, 231, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[8], 349, 254, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[9], 349, 277, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[10], 349, 300, 70, 21),
                                                new ParEdit.POS_STRUCT(LCL_MIN[11], 349, 323, 70, 21),

                                                new ParEdit.POS_STRUCT(REFL_MIN[0], 421, 70, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[1], 421, 93, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[2], 421, 116, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[3], 421, 139, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[4], 421, 162, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[5], 421, 185, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[6], 421, 208, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[7], 421, 231, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[8], 421, 254, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[9], 421, 277, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[10], 421, 300, 70, 21),
                                                new ParEdit.POS_STRUCT(REFL_MIN[11], 421, 323, 70, 21),

                                                new ParEdit.POS_STRUCT(NEXT_MIN[0], 493, 70, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[1], 493, 93, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[2], 493, 116, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[3], 493, 139, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[4], 493, 162, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[5], 493, 185, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[6], 493, 208, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[7], 493, 231, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[8], 493, 254, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[9], 493, 277, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[10], 493, 300, 70, 21),
                                                new ParEdit.POS_STRUCT(NEXT_MIN[11], 493, 323, 70, 21),

                                                new ParEdit.POS_STRUCT(FEXT_MIN[0], 565, 70, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[1], 565, 93, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[2], 565, 116, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[3], 565, 139, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[4], 565, 162, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[5], 565, 185, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[6], 565, 208, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[7], 565, 231, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[8], 565, 254, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[9], 565, 277, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[10], 565, 300, 70, 21),
                                                new ParEdit.POS_STRUCT(FEXT_MIN[11], 565, 323, 70, 21),

                                                new ParEdit.POS_STRUCT(IMPEDANCE, 349, 369, 70, 21),

                                                new ParEdit.POS_STRUCT(ParEdit.NONE,0,0,0,0)   
                                                };
        public static int BITRATE = 16;
        public static int POWER = 32;
        public static int CODING = 48;
        public static int MARGIN = 64;
        public static int MINFREQ = 80;
        public static int MAXFREQ = 96;
        
        public static ParEdit.POS_STRUCT[] Hdsl_syspar_struct = 
                                                {new ParEdit.POS_STRUCT(BITRATE, 217,  1, 70, 21),
                                                new ParEdit.POS_STRUCT(POWER, 217, 24, 70, 21),
                                                new ParEdit.POS_STRUCT(CODING, 217, 47, 70, 21),
                                                new ParEdit.POS_STRUCT(MARGIN, 217, 70, 70, 21),
                                                new ParEdit.POS_STRUCT(MINFREQ, 217, 116, 70, 21),
                                                new ParEdit.POS_STRUCT(MAXFREQ, 217, 139, 70, 21),
                                               
                                                new ParEdit.POS_STRUCT(ParEdit.NONE,0,0,0,0)   
                                                };
    }
}
