/*
 * Shows a modal message box of fixed size with a header, up to three text lines and one, two or
 * three buttons, and reports through DialogResult what closed it. Each public constructor only
 * checks that its button texts are non-empty, with the array forms first passing them through
 * txt.GetText, and then hands everything to MesBox1. MesBox1 lays out the frame and header, then
 * the buttons, then the labels, because the later steps read sizes that the first step stores in
 * fields. With one button and a positive delay, a timer closes the box as OK. A click or the timer
 * disposes that timer and sets DialogResult.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
/// <summary>
/// Inherits fb1 to fb6, HeadPanel, HeadMenu, timer1 and helpers such as CreateLabel1 from
/// CommonForm. Once layout runs, fb1 to fb3 act as the dialog buttons and fb4 to fb6 stay hidden.
/// </summary>
class MesBox : CommonForm
{
    /// <summary>
    /// Width of the frame pen in Panel_DrawFrame. PenWidth/2 is integer division, so the frame
    /// inset is 1 pixel.
    /// </summary>
    private const int PenWidth		= 3;
    private const int Delta           = 1;                
	
    /// <summary>
    /// Form position and size, set in createPanel. createButtons reads ClientYY to place the button
    /// row, and createLabel reads ClientXX for the label x.
    /// </summary>
    private int ClientX;
    private int ClientY;
    private int ClientXX;
    private int ClientYY;
    /// <summary>
    /// Header panel rectangle. Its Y plus its height places the first label row.
    /// </summary>
    private int HeadpanelX;
    private int HeadpanelY;
    private int HeadpanelXX;
    private int HeadpanelYY;
    /// <summary>
    /// Header label rectangle. HeadmenuXX is the width createButtons spreads the buttons over.
    /// </summary>
    private int HeadmenuX;
    private int HeadmenuY;
    private int HeadmenuXX;
    private int HeadmenuYY;
	
	/// <summary>
	/// Closing timer. It stays null unless MesBox1 creates it, and it is set back to null after
	/// disposal so the null check in click skips a timer that is already gone.
	/// </summary>
	private System.Windows.Forms.Timer timer;
	/// <summary>
	/// Nonzero only through the constructor that takes automeas. When it is nonzero, timer_Tick
	/// calls docPrintSzkrin before closing.
	/// </summary>
	private int automatictestdoc;

    /// <summary>
    /// Constructor for invokation with no return value
    /// </summary>    
    public MesBox(string headstr, string labelstr, System.Drawing.Color color, string buttonstr)
    {
		// An empty button text skips MesBox1, so no layout, labels or timer are set up.
		if(buttonstr == "")
			return;

		MesBox1(headstr, labelstr, color, buttonstr, "", "", 0);
    }

    /// <summary>
    /// Constructor for invokation with no return value
    /// </summary>    
    public MesBox(string[] headstr, string[] labelstr, System.Drawing.Color color, string[] buttonstr)
    {
		// The array arguments are reduced to strings with txt.GetText and then checked in the same
		// way as the string overloads.
		string sButtonstr = txt.GetText(buttonstr);
		if(sButtonstr == "")
			return;
		MesBox1(txt.GetText(headstr), txt.GetText(labelstr), color, sButtonstr, "", "", 0);
    }

    /// <summary>
    /// Constructor for invocation with no return value for doc.Print
    /// </summary>    
    public MesBox(string headstr, string labelstr, System.Drawing.Color color, string buttonstr, int del)
    {
		if(buttonstr == "")
			return;

		// del goes to MesBox1 as seconds for the auto-close timer.
		MesBox1(headstr, labelstr, color, buttonstr, "", "", del);
    }

    /// <summary>
    /// Constructor for invocation with no return value for doc.Print
    /// </summary>    
    public MesBox(string[] headstr, string[] labelstr, System.Drawing.Color color, string[] buttonstr, int del)
    {
		string sButtonstr = txt.GetText(buttonstr);
		if(sButtonstr == "")
			return;
		MesBox1(txt.GetText(headstr), txt.GetText(labelstr), color, sButtonstr, "", "", del);
    }

    /// <summary>
    /// Constructor for invocation with return value. 
    /// Return value will be either OK (1) or Cancel (2).
    /// </summary>    
    public MesBox(string headstr, string labelstr, System.Drawing.Color color, string button1str, string button2str)
    {
		// Both buttons need text. If either is empty, all layout is skipped.
		if(button1str == "" || button2str == "")
			return;

		MesBox1(headstr, labelstr, color, button1str, button2str, "", 0);
    }

    /// <summary>
    /// Constructor for invocation with return value. 
    /// Return value will be either OK (1) or Cancel (2).
    /// </summary>    
    public MesBox(string[] headstr, string[] labelstr, System.Drawing.Color color, string[] button1str, string[] button2str)
    {
		string sButton1str = txt.GetText(button1str);
		string sButton2str = txt.GetText(button2str);
		if(sButton1str == "" || sButton2str == "")
			return;
		MesBox1(txt.GetText(headstr), txt.GetText(labelstr), color, sButton1str, sButton2str, "", 0);
    }

    /// <summary>
    /// Constructor for invocation with return value. 
    /// Return value will be either OK (1), Cancel (2) or Abort (3).
    /// </summary>    
    public MesBox(string headstr, string labelstr, System.Drawing.Color color, string button1str, string button2str, string button3str)
    {
		// All three buttons need text, or nothing is laid out.
		if(button1str == "" || button2str == "" || button3str == "")
			return;

		MesBox1(headstr, labelstr, color, button1str, button2str, button3str, 0);
    }

    /// <summary>
    /// Constructor for invocation with return value. 
    /// Return value will be either OK (1), Cancel (2) or Abort (3).
    /// </summary>    
    public MesBox(string[] headstr, string[] labelstr, System.Drawing.Color color, string[] button1str, string[] button2str, string[] button3str)
    {
		string sButton1str = txt.GetText(button1str);
		string sButton2str = txt.GetText(button2str);
		string sButton3str = txt.GetText(button3str);
		if(sButton1str == "" || sButton2str == "" || sButton3str == "")
			return;
		MesBox1(txt.GetText(headstr), txt.GetText(labelstr), color, sButton1str, sButton2str, sButton3str, 0);
    }

	/// <summary>
    /// Constructor for invocation with no return value
    /// </summary>    
    public MesBox(string headstr, string labelstr, System.Drawing.Color color, string buttonstr, int del, int automeas)
    {
		// Stored before the empty check, so it is kept even when layout is skipped.
		automatictestdoc = automeas;
		if(buttonstr == "")
			return;

		MesBox1(headstr, labelstr, color, buttonstr, "", "", del);
    }

    /// <summary>
    /// Builds the box and, for a single button with a delay, sets up a closing timer.
    /// </summary>
    private void MesBox1(string headstr, string labelstr, System.Drawing.Color color, string button1str, string button2str, string button3str, int del)
    {	
		// Order matters. createPanel fills the size fields that createButtons and createLabel
		// read, and if it ran later those two would see zeros.
		createPanel(headstr);
		createButtons(button1str, button2str, button3str);
		createLabel(labelstr, color);
		
		// A timer is made only for a lone button with nonzero del. For any negative del the timer
		// is created but never enabled, so only a click closes the box. For example, del = 5 gives
		// an Interval of 5000 ms.
		if((button2str == "") && (button3str == "") && (del != 0))
		{
			timer = new System.Windows.Forms.Timer();
			timer.Tick += new System.EventHandler(timer_Tick);
			if (del > 0)
			{
				timer.Interval = del * 1000; // Wait forever if Del = -1;
				timer.Enabled = true;
			}
		}
    }

    private void createPanel(string headstr)
    {
		//
		// Warningbox
		//
		this.Name = "Warningbox";
		
		// A 600 x 200 box placed around (400, 240) and lifted by 20: ClientX = 400 - 300 = 100 and
		// ClientY = 240 - 100 - 20 = 120.
		ClientXX = 600;
		ClientYY = 200;
		ClientX = 400 - ClientXX/2;
		ClientY = 240 - ClientYY/2 - 20;

		HeadpanelX = 3;
		HeadpanelY = 3;
		// 594 = 600 - 2*3, an equal inset on both sides.
		HeadpanelXX = ClientXX - (2 * HeadpanelX);
		HeadpanelYY = 26;

		HeadmenuX = 1;
		HeadmenuY = 1;
		// 592 = 594 - 2*1. The button x positions are computed from this width.
		HeadmenuXX = HeadpanelXX - (2 * HeadmenuX);
		HeadmenuYY = 35;
		float HeadFontSize = 15f;

		No_Date_Batt();

		// All six buttons are hidden here, and createButtons shows again only the ones it uses.
		this.fb1.Visible = false;
		this.fb2.Visible = false;
		this.fb3.Visible = false;
		this.fb4.Visible = false;
		this.fb5.Visible = false;
		this.fb6.Visible = false;

		this.Location = new System.Drawing.Point(ClientX, ClientY);
		this.Size = new System.Drawing.Size(ClientXX, ClientYY);
		this.BackColor = Const.HEADBGCOLOR;
		this.ForeColor = Const.FORMCOLOR;
		// The frame is redrawn on every repaint by Panel_DrawFrame.
		this.Paint += new PaintEventHandler(this.Panel_DrawFrame);

		//
		// HeadPanel
		//
		this.HeadPanel.BackColor = Const.BUTTONCOLOR;
		this.HeadPanel.Location = new System.Drawing.Point(HeadpanelX, HeadpanelY);
		this.HeadPanel.Size = new System.Drawing.Size(HeadpanelXX, HeadpanelYY);

		//
		// HeaderMenu
		//
		this.HeadMenu.Location = new System.Drawing.Point(HeadmenuX, HeadmenuY);
		this.HeadMenu.Name = "HeadMenu";
		this.HeadMenu.Size = new System.Drawing.Size(HeadmenuXX, HeadmenuYY);
		this.HeadMenu.TextAlign = ContentAlignment.TopCenter;
		this.HeadMenu.BackColor = Const.BUTTONCOLOR;
		this.HeadMenu.ForeColor = Const.HEADFONTCOLOR;
		this.HeadMenu.Font = new System.Drawing.Font("Tahoma", HeadFontSize, System.Drawing.FontStyle.Regular);
		this.HeadMenu.Text = headstr;
    }

   /// <summary>
   /// Draws four PenWidth-wide lines around the client area. For a 600 x 200 client, X2 = 598, Y1 =
   /// 1 and Y2 = 199. The bottom line lands at y 198, and both horizontal lines run from x 1 to x
   /// 600.
   /// </summary>
   private void Panel_DrawFrame(Object sender, System.Windows.Forms.PaintEventArgs e)
   {
      int PenX;
      Size s;
      int X2, Y1, Y2;
      Pen p;
        
      PenX = PenWidth/2;
        
      s = this.ClientSize;
      X2 = s.Width - PenWidth/2 - 1;
      Y1 = PenWidth/2;
      Y2 = this.ClientSize.Height - PenWidth/2;
      p = new System.Drawing.Pen(Const.BLACKLINECOLOR, PenWidth);

      e.Graphics.DrawLine(p, PenX, Y1, PenX, Y2);  
      e.Graphics.DrawLine(p, X2, Y1, X2, Y2);  
      e.Graphics.DrawLine(p, PenX, Y2-1, X2+PenWidth-1, Y2-1);  
      e.Graphics.DrawLine(p, PenX, Y1, X2+PenWidth-1, Y1);  
   }

    /// <summary>
    /// Create 1, 2 or 3 buttons and set up event-handlers for for each button.
    /// </summary>
    private void createButtons(string button1str, string button2str, string button3str)
    {
       int X1 = 0;
       int X2 = 0;
       int X3 = 0;
       int Y = 0;
       int BX = 120;
       int BY = 35-6;
	   
       Y = ClientYY - BY - 10;
	   	     
       if(button1str != "" && button2str != "" && button3str != "")
       {
			X1 = 25;
			X2 = (HeadmenuXX / 2) - (BX / 2);
			X3 = HeadmenuXX - BX - 20;
			this.fb1.Visible = true;
			this.fb2.Visible = true;
			this.fb3.Visible = true;
       }
       else if(button1str != "" && button2str != "")
       {
			X1 = 45;
			X2 = HeadmenuXX - BX - 40;
			this.fb1.Visible = true;
			this.fb2.Visible = true;
       }
       else
       {
			// Reached for a single button. fb2 and fb3 keep x 0 but stay hidden.
			X1 = (HeadmenuXX / 2) - (BX / 2);
			this.fb1.Visible = true;
       }
		
		// All three buttons get a position, font, text and Click handler whatever the button
		// count. Only the Visible flags set above differ.
		this.fb1.Location = new System.Drawing.Point(X1, Y);
		this.fb1.Size = new System.Drawing.Size(BX, BY);
		this.fb1.Name = "fb1";
		this.fb1.TabIndex = 0;
		this.fb1.BackColor = Const.FBUTTONCOLOR;
		this.fb1.Font = new System.Drawing.Font("Tahoma", 14, System.Drawing.FontStyle.Regular);
		this.fb1.Text = button1str;
		this.fb1.Click += new System.EventHandler(this.fb1_Click);

		this.fb2.Location = new System.Drawing.Point(X2, Y);
		this.fb2.Size = new System.Drawing.Size(BX, BY);
		this.fb2.Name = "fb2";
		this.fb2.TabIndex = 1;
		this.fb2.BackColor = Const.FBUTTONCOLOR;
		this.fb2.Font = new System.Drawing.Font("Tahoma", 14, System.Drawing.FontStyle.Regular);
		this.fb2.Text = button2str;
		this.fb2.Click += new System.EventHandler(this.fb2_Click);

		this.fb3.Location = new System.Drawing.Point(X3, Y);
		this.fb3.Size = new System.Drawing.Size(BX, BY);
		this.fb3.Name = "fb3";
		this.fb3.TabIndex = 2;
		this.fb3.BackColor = Const.FBUTTONCOLOR;
		this.fb3.Font = new System.Drawing.Font("Tahoma", 14, System.Drawing.FontStyle.Regular);
		this.fb3.Text = button3str;
		this.fb3.Click += new System.EventHandler(this.fb3_Click);

		this.fb6.Focus();
    }

    /// <summary>
    /// Create 1, 2 or 3 labels in each line.
    /// </summary>
    private void createLabel(string labelstr, System.Drawing.Color color)
    {
		// Splits labelstr at newlines into up to three rows. A newline at index 0 counts as no
		// split (n <= 0), so the whole string goes to t1. For example, A newline B gives t1 = A
		// and t2 = B.
		Label l1, l2, l3;
		int py1, py2, py3;
		float Fsize_def;
		string t1 = "";
		string t2 = "";
		string t3 = "";
		string split;
		int n;
	        	
		Fsize_def = 16.5f;
		split = labelstr;
		n = split.IndexOf('\n');
		
		if (n <= 0) { 
			t1 = split;
		} else {
			t1 = split.Substring(0, n); 
			split = split.Substring(n+1);
			n = split.IndexOf('\n');
			if (n <= 0) { 
				t2 = split;
			} else {	
				t2 = split.Substring(0, split.IndexOf('\n'));
				split = split.Substring(n+1);
				n = split.IndexOf('\n');
				if (n <= 0) { 
					t3 = split;
				}
			}
		}
		// A single line moves to the middle row, so Done ends up with t1 empty and t2 = Done.
		if (t2 == "" && t3 == "")
		{
			t2 = t1;
			t1 = "";
		}
		// (int)16.5 is 16, so the rows fall at y 3 + 26 + 16 = 45, then 77 and 109, each 32 apart.
		py1 = HeadpanelY+HeadpanelYY + (int)Fsize_def;
		py2 = py1 + (int)Fsize_def + (int)Fsize_def;
		py3 = py2 + (int)Fsize_def + (int)Fsize_def;
		
		// All three labels are always created, even empty ones. Each gets x ClientXX/2 = 300 and
		// the caller's colour.
		l1 = CreateLabel1("L1", 20, "", 1, ClientXX/2, py1);
		l1.Font = new System.Drawing.Font("Tahoma", Fsize_def, System.Drawing.FontStyle.Bold);
		l1.ForeColor = color;
		l1.Text = t1;
		SetLabelSize(l1);
		l2 = CreateLabel1("L2", 20, "", 1, ClientXX/2, py2);
		l2.Font = new System.Drawing.Font("Tahoma", Fsize_def, System.Drawing.FontStyle.Bold);
		l2.ForeColor = color;
		l2.Text = t2;
		SetLabelSize(l2);
		l3 = CreateLabel1("L3", 20, "", 1, ClientXX/2, py3);
		l3.Font = new System.Drawing.Font("Tahoma", Fsize_def, System.Drawing.FontStyle.Bold);
		l3.ForeColor = color;
		l3.Text = t3;
		SetLabelSize(l3);
    }

    /// <summary>
    /// This function is invoked when event for field 'timer' is raised.
    /// </summary>
    private void timer_Tick(Object sender, EventArgs e)
    {
		// Timer expiry gives OK, the same result as fb1. When automatictestdoc is nonzero,
		// docPrintSzkrin runs first.
		if (automatictestdoc != 0)
		{
			docPrintSzkrin();
		}
		timer.Dispose();
		timer = null;
		// Setting DialogResult on a form shown with ShowDialog closes it.
		this.DialogResult = DialogResult.OK;
    }

    private void fb1_Click(Object sender, EventArgs e)
    {
		click(1);
    }
    private void fb2_Click(Object sender, EventArgs e)
    {
		click(2);
    }
    private void fb3_Click(Object sender, EventArgs e)
    {
		click(3);
    }
    /// <summary>
    /// The cast relies on DialogResult values 1, 2 and 3 being OK, Cancel and Abort. Any pending
    /// close timer is disposed first so it cannot fire after the choice, and timer1 from CommonForm
    /// is disposed on every click.
    /// </summary>
    private void click(int result)
    {
		if (timer != null)
		{
			timer.Dispose();
			timer = null;
		}
		timer1.Dispose();
		this.DialogResult = (System.Windows.Forms.DialogResult) result;
    }

} // CLASS WARNINGBOX
} // NAMESPACE
