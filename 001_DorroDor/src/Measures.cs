/*
 * Holds two measuring forms. DISPTEST lets the user enter red, green and blue values through
 * SimpleInput, then paints a rectangle in that colour. It reads the colour back from the screen
 * with GetPixelColor and shows set and read values both in decimal and as two 4-bit binary groups.
 * DispMenuInit must run before painting, since it creates the labels. AutoESEL fills the shared
 * AutoTestData setup, from a saved .stp file when one is readable and matches the requested mode
 * or from built-in defaults otherwise, adds operator and naming fields, and shows AutomaticTest as
 * a modal dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DorroDor
{
	class DISPTEST: MeasForm
	{
		/// <summary>
		/// All three buttons are created with the same name, so button_Click tells them apart by
		/// reference, not by name.
		/// </summary>
		private Button Rbutton,Gbutton,Bbutton;
		private Label setRlabel,setGlabel,setBlabel,binsetRlabel,binsetGlabel,binsetBlabel;
		private Label getRlabel,getGlabel,getBlabel,bingetRlabel,bingetGlabel,bingetBlabel;
		/// <summary>
		/// Each single-element array serves both as a button caption and as the prompt passed to
		/// SimpleInput.
		/// </summary>
		private string[] rstr = new string[]{"R value"};
		private string[] gstr = new string[]{"G value"};
		private string[] bstr = new string[]{"B value"};
		/// <summary>
		/// Starting at 0xff means the rectangle is first painted white and every set binary label
		/// reads "1111 1111"; the read values are overwritten on the first paint.
		/// </summary>
		byte setrvalue = 0xff,setgvalue = 0xff,setbvalue = 0xff;
		byte getrvalue = 0xff,getgvalue = 0xff,getbvalue = 0xff;
		/// <summary>
		/// Used both as the painted area and as the area GetPixelColor reads back, so the drawing
		/// and the measurement always share one rectangle.
		/// </summary>
		Rectangle myRect = new Rectangle(300, 100, 140, 270);
        public DISPTEST()
		{
			this.Name = "DispTest";
			this.fb1.Enabled = false;
			this.fb2.Enabled = false;
			this.fb3.Enabled = false;
			this.fb4.Enabled = false;
			this.fb5.Enabled = false;
			this.fb6.Enabled = false;

			this.startstopButton.Visible = false;
			this.helpButton.Visible = false;

			this.DisableInfo();
		}
		/// <summary>
		/// Set-value labels sit in the column at x=220 and read-back labels at x=500, with decimal
		/// on each button's row and binary 40 pixels below it. Their single-space text is replaced
		/// on the first paint.
		/// </summary>
		public void DispMenuInit()
		{
			HeadMenu.Text = txt.GetText(txt.DISPTESTSTR);
			
			HeadInit();
			
			Rbutton = CreateTxtButton("rbutton",rstr,50,100,131,39,
									  new System.EventHandler(button_Click));
			Gbutton = CreateTxtButton("rbutton",gstr,50,200,131,39,
									  new System.EventHandler(button_Click));
			Bbutton = CreateTxtButton("rbutton",bstr,50,300,131,39,
									  new System.EventHandler(button_Click));
			
			setRlabel = CreateLabel1("setrlabel",14,""+" ",2,220,105);
			setGlabel = CreateLabel1("setglabel",14,""+" ",2,220,205);
			setBlabel = CreateLabel1("setblabel",14,""+" ",2,220,305);
			binsetRlabel = CreateLabel1("binsetrlabel",14,""+" ",2,220,145);
			binsetGlabel = CreateLabel1("binsetglabel",14,""+" ",2,220,245);
			binsetBlabel = CreateLabel1("binsetblabel",14,""+" ",2,220,345);

			getRlabel = CreateLabel1("getrlabel",14,""+" ",0,500,105);
			getGlabel = CreateLabel1("getglabel",14,""+" ",0,500,205);
			getBlabel = CreateLabel1("getblabel",14,""+" ",0,500,305);
			bingetRlabel = CreateLabel1("bingetrlabel",14,""+" ",0,500,145);
			bingetGlabel = CreateLabel1("bingetglabel",14,""+" ",0,500,245);
			bingetBlabel = CreateLabel1("bingetblabel",14,""+" ",0,500,345);

		}
		/// <summary>
		/// Each paint draws the colour, then re-reads the screen and rewrites every label, so the
		/// read-back values follow the latest repaint. It needs the labels created by DispMenuInit
		/// to exist.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			SolidBrush myBrush = new SolidBrush(Color.FromArgb(setrvalue, setgvalue, setbvalue));
			
			e.Graphics.FillRectangle(myBrush, myRect);
			e.Graphics.DrawRectangle(new Pen(Const.BLACKLINECOLOR), myRect);

			base.OnPaint(e);

			GetColor();
			ValueTodisp();
		}
		
		/// <summary>
		/// var.SimpleInputInt carries the channel's current value into SimpleInput and its result
		/// back out; the result is cast to byte, which keeps its low 8 bits. Invalidate runs even
		/// on cancel, so the rectangle is repainted and read back again.
		/// </summary>
		private void button_Click(Object sender, EventArgs e)
		{
			string str = null;
			if(sender == Rbutton)
			{
				str = rstr[0];
				var.SimpleInputInt = setrvalue;
			}
			if(sender == Gbutton)
			{
				str = gstr[0];
				var.SimpleInputInt = setgvalue;
			}
			if(sender == Bbutton)
			{
				str = bstr[0];
				var.SimpleInputInt = setbvalue;
			}
			SimpleInput frm = new SimpleInput(str,null,null,true,false,0,255,0);
			DialogResult asd = frm.ShowDialog();
			frm = null;
			if(asd == DialogResult.OK)
			{
				if(sender == Rbutton)
				{
					setrvalue = (byte)var.SimpleInputInt; setRlabel.Text = setrvalue.ToString(); SetLabelSize(setRlabel);
				}
				if(sender == Gbutton)
				{
					setgvalue = (byte)var.SimpleInputInt; setGlabel.Text = setgvalue.ToString(); SetLabelSize(setGlabel);
				}
				if(sender == Bbutton)
				{
					setbvalue = (byte)var.SimpleInputInt; setBlabel.Text = setbvalue.ToString(); SetLabelSize(setBlabel);
				}
			}
			Invalidate();
		}
		/// <summary>
		/// The binary form splits each byte into high and low nibbles, each padded to four digits:
		/// 165 (0xA5) shows as "1010 0101", and 5 shows as "0000 0101".
		/// </summary>
		private void ValueTodisp()
		{
			setRlabel.Text = setrvalue.ToString();
			setGlabel.Text = setgvalue.ToString();
			setBlabel.Text = setbvalue.ToString();
			SetLabelSize(setRlabel);
			SetLabelSize(setGlabel);
			SetLabelSize(setBlabel);

			binsetRlabel.Text = Convert.ToString((byte)(setrvalue >> 4),2).PadLeft(4,'0') + " " + Convert.ToString((byte)(setrvalue & 0x0f),2).PadLeft(4,'0');
			binsetGlabel.Text = Convert.ToString((byte)(setgvalue >> 4),2).PadLeft(4,'0') + " " + Convert.ToString((byte)(setgvalue & 0x0f),2).PadLeft(4,'0');
			binsetBlabel.Text = Convert.ToString((byte)(setbvalue >> 4),2).PadLeft(4,'0') + " " + Convert.ToString((byte)(setbvalue & 0x0f),2).PadLeft(4,'0');
			SetLabelSize(binsetRlabel);
			SetLabelSize(binsetGlabel);
			SetLabelSize(binsetBlabel);

			getRlabel.Text = getrvalue.ToString();
			getGlabel.Text = getgvalue.ToString();
			getBlabel.Text = getbvalue.ToString();
			SetLabelSize(getRlabel);
			SetLabelSize(getGlabel);
			SetLabelSize(getBlabel);

			bingetRlabel.Text = Convert.ToString((byte)(getrvalue >> 4),2).PadLeft(4,'0') + " " + Convert.ToString((byte)(getrvalue & 0x0f),2).PadLeft(4,'0');
			bingetGlabel.Text = Convert.ToString((byte)(getgvalue >> 4),2).PadLeft(4,'0') + " " + Convert.ToString((byte)(getgvalue & 0x0f),2).PadLeft(4,'0');
			bingetBlabel.Text = Convert.ToString((byte)(getbvalue >> 4),2).PadLeft(4,'0') + " " + Convert.ToString((byte)(getbvalue & 0x0f),2).PadLeft(4,'0');

			SetLabelSize(bingetRlabel);
			SetLabelSize(bingetGlabel);
			SetLabelSize(bingetBlabel);

		}
		/// <summary>
		/// Only the colour GetPixelColor returns for myRect is used; its R, G and B become the
		/// read-back values.
		/// </summary>
		private void GetColor()
		{
            Color col = GetPixelColor(myRect);
			getrvalue = col.R;
			getgvalue = col.G;
			getbvalue = col.B;
		}
	}
	
	class AutoESEL: MeasForm
	{
		/// <summary>
		/// All work happens in this constructor, which blocks until the AutomaticTest dialog
		/// closes. vtype is the mode the setup must match, and a saved setup with another vmmode is
		/// reset to defaults.
		/// </summary>
		public AutoESEL(int vtype)
		{
			var.measid = 111;
            new AutoTestData();
            // Defaults are written before the file is tried, so the branch taken when the saved
            // file cannot be read still starts from them.
            AutoTestData.AutomaticSetup.klob = false;
			AutoTestData.AutomaticSetup.musb = false;
			AutoTestData.AutomaticSetup.upbob = false;
			AutoTestData.AutomaticSetup.dpbob = false;
			AutoTestData.AutomaticSetup.klovar = 1;
			AutoTestData.AutomaticSetup.eselvar = 0;
			AutoTestData.AutomaticSetup.musvar = -112;
			AutoTestData.AutomaticSetup.lossb = false;
			AutoTestData.AutomaticSetup.noiseb = false;
			AutoTestData.AutomaticSetup.retlossb = false;
			AutoTestData.AutomaticSetup.impedb = false;
			AutoTestData.AutomaticSetup.balanceb = false;
			AutoTestData.AutomaticSetup.nextb = false;
			AutoTestData.AutomaticSetup.fextb = false;
			AutoTestData.AutomaticSetup.masterb = true;
			AutoTestData.AutomaticSetup.totaldistorsionb = false;
			AutoTestData.AutomaticSetup.groupdelayb = false;
			AutoTestData.AutomaticSetup.jitterfreqb = false;
			AutoTestData.AutomaticSetup.eventcounterb = false;
			AutoTestData.AutomaticSetup.dialneedb = false;
            AutoTestData.AutomaticSetup.RateDownNum = 0;
            AutoTestData.AutoResults.slave_is_present = false;
            automaticsetupstruct st = new automaticsetupstruct();
            int flen;
            // LoadCommon returns the file's length: 0 takes the default branch, and any other
            // length is passed on to the struct read.
            flen = LoadCommon("\\Stp", FFiles.GetShortName(var.measid) + ".stp", false);
            if (flen == 0)
			{
				AutoTestData.AutomaticSetup.vmmode = vtype;
				AutoTestData.AutomaticSetup.klob = false;
				AutoTestData.AutomaticSetup.musb = false;
				AutoTestData.AutomaticSetup.upbob = false;
				AutoTestData.AutomaticSetup.dpbob = false;
				AutoTestData.AutomaticSetup.klovar = 1;
				AutoTestData.AutomaticSetup.eselvar = 0;
				AutoTestData.AutomaticSetup.musvar = -112;
				AutoTestData.AutomaticSetup.lossb = false;
				AutoTestData.AutomaticSetup.noiseb = false;
				AutoTestData.AutomaticSetup.retlossb = false;
				AutoTestData.AutomaticSetup.impedb = false;
				AutoTestData.AutomaticSetup.balanceb = false;
				AutoTestData.AutomaticSetup.nextb = false;
				AutoTestData.AutomaticSetup.fextb = false;
				AutoTestData.AutomaticSetup.masterb = true;
				AutoTestData.AutomaticSetup.totaldistorsionb = false;
				AutoTestData.AutomaticSetup.groupdelayb = false;
				AutoTestData.AutomaticSetup.jitterfreqb = false;
				AutoTestData.AutomaticSetup.eventcounterb = false;
				AutoTestData.AutomaticSetup.dialneedb = false;
				AutoTestData.AutomaticSetup.RateDownNum = 0;
				AutoTestData.AutomaticSetup.eselimp = 100;
                AutoTestData.AutoResults.slave_is_present = false;
            }
            else if(FileIO.ReadStructFromFile<automaticsetupstruct>(out st, "\\Stp", FFiles.GetShortName(var.measid) + ".stp", flen) != 0)
			{
				// A nonzero return from ReadStructFromFile means st was read; it replaces the
				// whole setup before t02tcopy is called.
				AutoTestData.AutomaticSetup = st;
				AutomaticTest.t02tcopy();
				// A setup saved for another mode is not reused: vmmode takes vtype and the fields
				// go back to the defaults.
				if(AutoTestData.AutomaticSetup.vmmode != vtype)
				{
					AutoTestData.AutomaticSetup.vmmode = vtype;
					AutoTestData.AutomaticSetup.klob = false;
					AutoTestData.AutomaticSetup.musb = false;
					AutoTestData.AutomaticSetup.upbob = false;
					AutoTestData.AutomaticSetup.dpbob = false;
					AutoTestData.AutomaticSetup.klovar = 1;
					AutoTestData.AutomaticSetup.eselvar = 0;
					AutoTestData.AutomaticSetup.musvar = -112;
					AutoTestData.AutomaticSetup.lossb = false;
					AutoTestData.AutomaticSetup.noiseb = false;
					AutoTestData.AutomaticSetup.retlossb = false;
					AutoTestData.AutomaticSetup.impedb = false;
					AutoTestData.AutomaticSetup.balanceb = false;
					AutoTestData.AutomaticSetup.nextb = false;
					AutoTestData.AutomaticSetup.fextb = false;
					AutoTestData.AutomaticSetup.masterb = true;
					AutoTestData.AutomaticSetup.totaldistorsionb = false;
					AutoTestData.AutomaticSetup.groupdelayb = false;
					AutoTestData.AutomaticSetup.jitterfreqb = false;
					AutoTestData.AutomaticSetup.eventcounterb = false;
					AutoTestData.AutomaticSetup.dialneedb = false;
					AutoTestData.AutomaticSetup.RateDownNum = 0;
					AutoTestData.AutomaticSetup.eselimp = 100;
                    AutoTestData.AutoResults.slave_is_present = false;
                }
			}
			else
			{
				// Read failed: vmmode and eselimp are not among the defaults set at the top, so
				// they are filled here.
				AutoTestData.AutomaticSetup.vmmode = vtype;
				AutoTestData.AutomaticSetup.eselimp = 100;
				AutoTestData.AutomaticSetup.masterb = true;
			}

			// These are set on every path, overwriting any values that came from the saved file.
			AutoTestData.AutomaticSetup.operatorname = var.OperatorName;
			AutoTestData.AutomaticSetup.MeasShortName = FFiles.GetShortName(var.measid);
			AutoTestData.AutomaticSetup.Systemname = txt.GetText(txt.ESELMEASSTR);
			AutoTestData.AutoResults.meas_ready = false;
			var.dir_type = 1;
            AutoTestData.lsl = 100;

            // ShowDialog blocks, so the constructor returns only after the test form closes.
            AutomaticTest frm = new AutomaticTest();
			frm.ShowDialog();
            frm = null;
	    }
    }

    
}
