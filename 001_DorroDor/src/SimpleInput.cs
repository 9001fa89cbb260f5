/*
 * Runs a modal number-entry dialog driven by on-screen buttons: digits 0 to 9, a sign toggle,
 * clear, backspace, escape and enter. Typed digits build an unsigned integer string in valtxt,
 * which is shown divided by 10 to the power of the decimal-place count, while the sign lives only
 * in the L2s label text. The value moves through the shared @var.SimpleInputInt both ways: the
 * caller presets it when init is true, and Enter writes the signed, in-range integer back before
 * closing with OK. Limits are in the same scaled integer units, and an empty entry is accepted
 * only when the constructor that takes an empty value was used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    internal class SimpleInput : CommonForm
    {
        private System.Windows.Forms.Label L1;
        private System.Windows.Forms.Label L2;
        private System.Windows.Forms.Label L2s;
        private System.Windows.Forms.Label L3;
        private System.Windows.Forms.Label L4; 
        /// <summary>
        /// Indexed by digit, so b[i] is the button for digit i; each button's Tag carries the digit
        /// b_Click appends.
        /// </summary>
        private System.Windows.Forms.Button[] b = new System.Windows.Forms.Button[10];

        private Button pmb;
 
        /// <summary>
        /// Display format chosen from the decimal-place count; stays F0 when the count is outside 0
        /// to 4.
        /// </summary>
        private string decform = "F0";
        /// <summary>
        /// Shown when nothing is typed: empty for whole numbers, otherwise a point followed by one
        /// space per decimal place.
        /// </summary>
        private string emptydectxt;

        /// <summary>
        /// Holds the magnitude as digits only; the decimal point and sign are never part of it.
        /// </summary>
        private string valtxt = "";
        private int decimalp;
        private int vallolim;
        private int valhilim;
        /// <summary>
        /// Most digits that can be typed, taken from the longer of the two limits.
        /// </summary>
        private int vlen;

        /// <summary>
        /// EmptyFlag decides whether Enter with nothing typed closes the dialog, returning
        /// EmptyValue.
        /// </summary>
        private bool EmptyFlag;
        private int EmptyValue;

        /// <summary>
        /// Allows an empty entry, which Enter returns as emptyvalue.
        /// </summary>
        public SimpleInput(string headtxt, string paramtxt, string dimtxt, bool limittxt,
                              bool init, int lolimit, int hilimit, int decpnum, int emptyvalue)
        {
            EmptyFlag = true;
            EmptyValue = emptyvalue;
            SimpleInput1(headtxt, paramtxt, dimtxt, limittxt,
                              init, lolimit, hilimit, decpnum);
        }

        /// <summary>
        /// Without an empty value, Enter on an empty field does nothing and the dialog stays open.
        /// </summary>
        public SimpleInput(string headtxt, string paramtxt, string dimtxt, bool limittxt,
                              bool init ,int lolimit, int hilimit,int decpnum)
        {
            EmptyFlag = false;
            SimpleInput1(headtxt, paramtxt, dimtxt, limittxt,
                              init, lolimit, hilimit, decpnum);
        }

        public enum SizeEnum { Small }

        /// <summary>
        /// Whole-number entry: no decimal places.
        /// </summary>
        public SimpleInput(string headtxt, string paramtxt, string dimtxt, bool limittxt,
                              bool init, int lolimit, int hilimit, SizeEnum size)
            : this(headtxt, paramtxt, dimtxt, limittxt, init, lolimit, hilimit, 0)
        {
        }

        /// <summary>
        /// Builds the buttons and labels and sets the starting text; lolimit and hilimit are scaled
        /// integers, e.g. 0 and 900 with decpnum 1 mean 0.0 to 90.0.
        /// </summary>
        public void SimpleInput1(string headtxt, string paramtxt, string dimtxt, bool limittxt,
                              bool init ,int lolimit, int hilimit,int decpnum)
        {
            int i;
            int val;
            double fnum;
            string str;

            vallolim = lolimit;
            valhilim = hilimit;
  
            this.Name = "SimpleInput";
            HeadMenu.Text = headtxt;

            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new System.EventHandler(this.esc_Click);
            fb1.Visible = true;
            fb1.Enabled = true;

            fb3.Text = txt.GetText(txt.CLEARSTR);
            fb3.Click += new System.EventHandler(this.clear_Click);
            fb3.Visible = true;
            fb3.Enabled = true;

            fb4.Text = txt.GetText(txt.BACKSTR);
            fb4.Click += new System.EventHandler(this.back_Click);
            fb4.Visible = true;
            fb4.Enabled = true;

            fb6.Text = txt.GetText(txt.ENTERSTR);
            fb6.Click += new System.EventHandler(this.ok_Click);
            fb6.Visible = true;
            fb6.Enabled = true;
      
            // Digits 1 to 9 run left to right 50 pixels apart from x 150, so 9 sits at 550 and 0
            // follows at 600.
            for (i = 1; i < 10; i++)
            {
                b[i] = CreateTxtButton1(i.ToString(), i.ToString(), 150 + (i - 1) * 50, 242, 40, 40, new System.EventHandler(this.b_Click));
                b[i].Tag = i;
            }
            b[0] = CreateTxtButton1("0", "0", 600, 242, 40, 40, new System.EventHandler(this.b_Click));
            b[0].Tag = 0;

            // The sign-toggle button sits after the 0 key.
            pmb = CreateTxtButton1("pmb", "", 650,242,40,40, new System.EventHandler(this.pmb_Click));
            char pm = '±';
            pmb.Text = pm.ToString();
            
            L1 = CreateLabel1("l1", 14.0f, paramtxt + ":", 2, 400, 120);

            decimalp = decpnum;
            emptydectxt = "";
            switch (decimalp)
            {
                case 0:
                    decform = "F0";
                    emptydectxt = "";
                    break;
                case 1:
                    decform = "F1";
                    emptydectxt = ". ";
                    break;
                case 2:
                    decform = "F2";
                    emptydectxt = ".  ";
                    break;
                case 3:
                    decform = "F3";
                    emptydectxt = ".   ";
                    break;
                case 4:
                    decform = "F4";
                    emptydectxt = ".    ";
                    break;
            }

            L2s = CreateLabel1("l2s", 14.0f," ", 0, 402, 120);
            L2s.BackColor = Const.YELLOWLABELCOLOR;
            L2s.ForeColor = Const.BLACKLABELCOLOR;
 
            // The toggle stays visible only when the range spans both signs (lolimit below 0 and
            // hilimit above 0); a range with hilimit at or below 0 fixes the sign to minus.
            pmb.Visible = true;
            if (hilimit <= 0)
            {
                pmb.Visible = false;
                L2s.Text = "-";
            }
            if (lolimit >= 0)
            {
                pmb.Visible = false;
            }
            
            // E.g. limits -50 and 900 give vlen 3, so at most three digits are taken.
            vlen = Math.Max(Math.Abs(lolimit).ToString().Length,
                            Math.Abs(hilimit).ToString().Length);
            
            val = Math.Max(Math.Abs(lolimit), Math.Abs(hilimit));

            fnum = (double)val / Math.Pow(10, decpnum);

            str = fnum.ToString(decform);
            L2 = CreateLabel1("l2", 14.0f, str, 0, L2s.Right, 120);
            L2.BackColor = Const.YELLOWLABELCOLOR;
            L2.ForeColor = Const.BLACKLABELCOLOR;
            L2.TextAlign = ContentAlignment.MiddleCenter;

            // Shows the preset magnitude and its sign, e.g. SimpleInputInt -45 with one decimal
            // place shows "-" and 4.5 and sets valtxt to "45".
            if (init)
            {
                fnum = (double)Math.Abs(@var.SimpleInputInt) / Math.Pow(10, decpnum);
                L2.Text = fnum.ToString(decform);
                if(@var.SimpleInputInt<0)
                    L2s.Text = "-";
                valtxt = Math.Abs(@var.SimpleInputInt).ToString();
            }
            else
            {
                L2.Text = emptydectxt;
                valtxt = "";
            }
            if (dimtxt != "")
            {
                L3 = CreateLabel1("l3", 14.0f, dimtxt, 0, L2.Right + 2, 120);
            }
            // Builds the range line from the scaled limits, e.g. 0 and 900 with one decimal place
            // read 0.0 - 90.0, with the unit and the "or empty" text appended when they apply.
            if (limittxt)
            {
                str = txt.GetText(txt.ACCEPTABLESTR) + ": " + 
                      (lolimit / Math.Pow(10, decimalp)).ToString(decform) + " - " + (hilimit / Math.Pow(10, decimalp)).ToString(decform);
                if (dimtxt != "")
                    str += " " + dimtxt;
                if(EmptyFlag)
                    str += " " + txt.GetText(txt.OREMPTYSTR);
                L4 = CreateLabel1("l4", 14.0f, str, 1, 400, 157);
            }
        }

        /// <summary>
        /// Appends the pressed digit while fewer than vlen are held, then redraws the scaled value;
        /// once full, further digits are ignored.
        /// </summary>
        private void b_Click(object sender, EventArgs e)
        {
            double fnum;
      		Button butt =(Button) sender;
           
            if(valtxt.Length < vlen)
            {
                valtxt += butt.Tag.ToString();
            }
            int dnum = int.Parse(valtxt);
            fnum = (double)dnum / Math.Pow(10, decimalp);
            L2.Text = fnum.ToString(decform);
            // For whole numbers valtxt is replaced by the formatted text, dropping leading zeros,
            // so typing 0 then 5 leaves "5"; with decimals the zeros stay, so 0 then 5 reads 0.5.
            if (decform == "F0")
            {
                valtxt = L2.Text;
            }
        }

        /// <summary>
        /// Only flips the sign shown; ok_Click reads this label to negate the value.
        /// </summary>
        private void pmb_Click(object sender, EventArgs e)
        {
            if (L2s.Text == "-")
            {
                L2s.Text = "";
            }
            else
            {
                L2s.Text = "-";
            }
        }

        /// <summary>
        /// Clears the digits but keeps the sign.
        /// </summary>
        private void clear_Click(object sender, EventArgs e)
        {
            L2.Text = emptydectxt;
            valtxt = "";
        }

        /// <summary>
        /// Drops the last digit and redraws; removing the last one shows the empty text again.
        /// </summary>
        private void back_Click(object sender, EventArgs e)
        {
            double fnum;
            int dnum;
            
            if (valtxt.Length > 0)
            {
               valtxt = valtxt.Substring(0, valtxt.Length - 1);
            }

            if (valtxt.Length > 0)
            {
                dnum = int.Parse(valtxt);
                fnum = (double)dnum / Math.Pow(10, decimalp);
                L2.Text = fnum.ToString(decform);
            }
            else
                L2.Text = emptydectxt;
        }

        private void esc_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }


        /// <summary>
        /// Accepts the entry only when it is in range or, if allowed, empty; otherwise the dialog
        /// stays open.
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            int intval;

            if (valtxt.Length > 0)
            {
                intval = int.Parse(valtxt);
                if (L2s.Text == "-")
                    intval = -intval;
                // The sign is applied before the check, so with limits 0 and 900 a typed 999
                // (99.9) is rejected and the entry is cleared for retyping.
                if (intval >= vallolim && intval <= valhilim)
                {
                    @var.SimpleInputInt = intval;
                    timer1.Dispose();
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    L2.Text = emptydectxt;
                    valtxt = "";
                }
            }
            else
            {
                // With nothing typed, the dialog closes only when an empty value was given to the
                // constructor.
                if (EmptyFlag)
                {
                    @var.SimpleInputInt = EmptyValue;
                    timer1.Dispose();
                    DialogResult = DialogResult.OK;
                }
            }
        }
    }
}
