/*
 * Lets the user edit the global level SzVar.g_level on a small form, either by typing up to three
 * digits with a sign key or by holding the up or down arrow to step one selected digit. The
 * working value is kept in leveltmp, and LD_Kiir redraws its sign, three digits and decimal point
 * after every change. lmode records whether the last edit was typing (1), arrow stepping (2) or
 * nothing yet (0), and switching between them resets the edit state. While an arrow is held,
 * StepTimer fires every 100 ms and, if meresfut is set, pushes each new value to SzVar.g_level and
 * calls szulo.StartMeas(). Enter clamps and stores the value, while Cancel restores the level read
 * at construction.
 */
namespace DorroDor
{
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The header panel, the arrow buttons, timer1 and the fb and base buttons come from LevelMeasForm;
/// the constructor repositions them or hides the ones this form does not use.
/// </summary>
class LevelSetup : LevelMeasForm
{
    private int ClientX;
    private int ClientY;
    private int ClientXX;
    private int ClientYY;
    private int HeadpanelX;
    private int HeadpanelY;
    private int HeadpanelXX;
    private int HeadpanelYY;
    private int HeadmenuX;
    private int HeadmenuY;
    private int HeadmenuXX;
    private int HeadmenuYY;
    private Button Bn0;
    private Button Bn1;
    private Button Bn2;
    private Button Bn3;
    private Button Bn4;
    private Button Bn5;
    private Button Bn6;
    private Button Bn7;
    private Button Bn8;
    private Button Bn9;
    private Button Bn10;
    private Button Bn11;
    private Button Bn12;
    private Button Bn13;
    private Label inf0;
    private Label c0;
    private Label c1;
    private Label c2;
    private Label c3;
    private Label c4;
    private Label c5;
    /// <summary>
    /// Level read at construction. Cancel writes it back, so any live values Step_Tick stored
    /// during a measurement are undone.
    /// </summary>
    private int in_level;
    /// <summary>
    /// Working value. LD_Kiir shows its last digit after the decimal point, so 57 appears as +05.7;
    /// Enter clamps it to -600..100.
    /// </summary>
    private int leveltmp;
    /// <summary>
    /// 0 before any edit, 1 while typing digits, 2 while stepping with arrows. Entering mode 1 from
    /// another mode clears leveltmp, and entering mode 2 selects the tens digit.
    /// </summary>
    private int lmode;
    /// <summary>
    /// Selected digit for stepping: 1 is hundreds (step 100), 2 is tens (step 10), 3 is ones (step
    /// 1); 0 highlights nothing.
    /// </summary>
    private int ad;
    /// <summary>
    /// Pending sign, used only while leveltmp is 0, so a minus pressed before any digit can be
    /// shown and then applied to the first digit.
    /// </summary>
    private int prem;
    private Timer StepTimer;
    /// <summary>
    /// upm and downm are 1 while the up or down arrow is held; Step_Tick steps on each tick while
    /// one of them is set.
    /// </summary>
    private int upm;
    private int downm;
    /// <summary>
    /// Step_Tick calls StartMeas on this form at each step when meresfut is true, so it must be
    /// assigned before stepping in that case.
    /// </summary>
    public LevelMeasForm szulo;
    public  bool meresfut;
    /// <summary>
    /// Step size chosen from ad in Step_Tick; it keeps its last value when ad is 0.
    /// </summary>
    private int   st1;
    
    public LevelSetup() : base()
    {
        ClientXX = 770;
        ClientYY = 200;
        // (800 - 770) / 2 = 15, which centers the 770-pixel form in an 800-pixel width.
        ClientX = (800 - ClientXX) / 2;
        ClientY = 235;

        HeadpanelX = 0;
        HeadpanelY = 0;
        HeadpanelXX = ClientXX;
        HeadpanelYY = 26;

        float FontSize;
        HeadmenuX = 1;
        HeadmenuY = 1;
        HeadmenuXX = HeadpanelXX - 2 * HeadmenuX;
        HeadmenuYY = 35;
                
        FontSize = 13.0F;

        Name = "level";
        No_Date_Batt();
        fb1.Visible = false;
        fb2.Visible = false;
        fb3.Visible = false;
        fb4.Visible = false;
        fb5.Visible = false;
        fb6.Visible = false;
       
        Location = new Point(ClientX, ClientY);
        Size = new Size(ClientXX, ClientYY);
        this.BackColor = Const.HEADBGCOLOR;
        this.ForeColor = Const.FORMCOLOR;
        this.HeadPanel.BackColor = Const.BUTTONCOLOR;
        this.HeadPanel.Location = new Point(HeadpanelX, HeadpanelY);
        this.HeadPanel.Size = new Size(HeadpanelXX, HeadpanelYY);
        
        this.HeadMenu.Location = new Point(HeadmenuX, HeadmenuY);
        this.HeadMenu.Name = "HeadMenu";
        this.HeadMenu.Size = new Size(HeadmenuXX, HeadmenuYY);
        this.HeadMenu.TextAlign = ContentAlignment.TopCenter;
        this.HeadMenu.BackColor = Const.BUTTONCOLOR;
        this.HeadMenu.ForeColor = Const.HEADFONTCOLOR;
        this.HeadMenu.Font = new Font("Tahoma", FontSize, FontStyle.Regular);
        this.HeadMenu.Text = txt.GetText(txt.SETLEVELSTR);

        startstopButton.Visible = false;
        prnscrButton.Visible = false;
        helpButton.Visible = false;
        escButton.Visible = false;
        //A cim
        inf0 = CreateLabel1("inf0", 14.0F,txt.GetText(txt.LEVELSTR) + " : ",
				2, 10 + 270, 44);
        inf0.ForeColor = Const.BLACKCOLOR;
        inf0.Visible=true;
        
        // Keypad row at y 90 with keys 48 pixels apart: sign key, digits 1 to 9 and 0, then
        // backspace. All digit keys share n_Click, which tells them apart by sender.
        Bn11 = CreateTxtButton("bn11", txt.MINUSCHARSTR,
            10, 90, 40, 40, new EventHandler(this.n11_Click));
        Bn1 = CreateTxtButton("bn1", txt.NUM1STR,
            58, 90, 40, 40, new EventHandler(this.n_Click));
        Bn2 = CreateTxtButton("bn2", txt.NUM2STR,
            106, 90, 40, 40, new EventHandler(this.n_Click));
        Bn3 = CreateTxtButton("bn3", txt.NUM3STR,
            154, 90, 40, 40, new EventHandler(this.n_Click));
        Bn4 = CreateTxtButton("bn4", txt.NUM4STR,
            202, 90, 40, 40, new EventHandler(this.n_Click));
        Bn5 = CreateTxtButton("bn5", txt.NUM5STR,
            250, 90, 40, 40, new EventHandler(this.n_Click));
        Bn6 = CreateTxtButton("bn6", txt.NUM6STR,
            298, 90, 40, 40, new EventHandler(this.n_Click));
        Bn7 = CreateTxtButton("bn7", txt.NUM7STR,
            346, 90, 40, 40, new EventHandler(this.n_Click));
        Bn8 = CreateTxtButton("bn8", txt.NUM8STR,
            394, 90, 40, 40, new EventHandler(this.n_Click));
        Bn9 = CreateTxtButton("bn9", txt.NUM9STR,
            442, 90, 40, 40, new EventHandler(this.n_Click));
        Bn0 = CreateTxtButton("bn0", txt.NUM0STR,
            490, 90, 40, 40, new EventHandler(this.n_Click));
        Bn10 = CreateTxtButton1("bn10", "˂",
            538, 90, 40, 40, new EventHandler(this.n10_Click));

        Bn12 = CreateTxtButton("bn12", txt.CANCELSTR,
            10, 140, 120, 40, new EventHandler(this.n12_Click));
        Bn13 = CreateTxtButton("bn13", txt.ENTERSTR,
            458, 140, 120, 40, new EventHandler(this.n13_Click));

        Bn0.Enabled = true;
        Bn0.Visible = true;
        Bn1.Enabled = true;
        Bn1.Visible = true;
        Bn2.Enabled = true;
        Bn2.Visible = true;
        Bn3.Enabled = true;
        Bn3.Visible = true;
        Bn4.Enabled = true;
        Bn4.Visible = true;
        Bn5.Enabled = true;
        Bn5.Visible = true;
        Bn6.Enabled = true;
        Bn6.Visible = true;
        Bn7.Enabled = true;
        Bn7.Visible = true;
        Bn8.Enabled = true;
        Bn8.Visible = true;
        Bn9.Enabled = true;
        Bn9.Visible = true;
        Bn10.Enabled = true;
        Bn10.Visible = true;
        Bn11.Enabled = true;
        Bn11.Visible = true;
        Bn12.Enabled = true;
        Bn12.Visible = true;
        Bn13.Enabled = true;
        Bn13.Visible = true;

        // DoubleClick goes to the same handlers as Click, so a press raised as a double-click is
        // handled like a click.
        this.ArrowUpButton.DoubleClick += new System.EventHandler(this.ArrowUpButton_Click);
        this.ArrowDownButton.DoubleClick += new System.EventHandler(this.ArrowDownButton_Click);
        this.ArrowLeftButton.DoubleClick += new System.EventHandler(this.ArrowLeftButton_Click);
        this.ArrowRightButton.DoubleClick += new System.EventHandler(this.ArrowRightButton_Click);
        this.ArrowUpButton.Click += new System.EventHandler(this.ArrowUpButton_Click);
        this.ArrowDownButton.Click += new System.EventHandler(this.ArrowDownButton_Click);
        this.ArrowLeftButton.Click += new System.EventHandler(this.ArrowLeftButton_Click);
        this.ArrowRightButton.Click += new System.EventHandler(this.ArrowRightButton_Click);
        // Up and down change the value only through MouseDown, MouseUp and StepTimer; their Click
        // handlers just switch to arrow mode.
        this.ArrowUpButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArrowUpButton_MouseDown);
        this.ArrowUpButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ArrowUpButton_MouseUp);
        this.ArrowDownButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArrowDownButton_MouseDown);
        this.ArrowDownButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ArrowDownButton_MouseUp);
		ArrowUpButton.Location = new Point(652, 40);
		ArrowDownButton.Location = new Point(652, 140);
		ArrowLeftButton.Location = new Point(602, 90);
		ArrowRightButton.Location = new Point(702, 90);
        ArrowUpButton.Enabled = true;
        ArrowUpButton.Visible = true;
        ArrowLeftButton.Enabled = true;
        ArrowLeftButton.Visible = true;
        ArrowRightButton.Enabled = true;
        ArrowRightButton.Visible = true;
        ArrowDownButton.Enabled = true;
        ArrowDownButton.Visible = true;
        // Display row from left to right: c1 sign, c2 hundreds, c3 tens, c0 decimal point, c4
        // ones, c5 unit text. The placeholder texts are replaced by the LD_Kiir call below.
        c1 = CreateLabel1("c1", 14.0F, "+",
				0, 10+272, 44);
        c1.Visible=true;
        c2 = CreateLabel1("c2", 14.0F, "8",
				0, 10+288, 44);
        c2.Visible=true;
        c3 = CreateLabel1("c3", 14.0F, "8",
				0, 10+300, 44);
        c3.Visible=true;
        c0 = CreateLabel1("c4", 14.0F, ".",
				0, 10+312, 44);
        c0.Visible=true;
        c4 = CreateLabel1("c0", 14.0F, "8",
				0, 10+320, 44);
        c4.Visible=true;
        c5 = CreateLabel("c5", 14.0F, txt.DBMSTR,
				0, 10+332, 44);
        c5.Visible=true;

        // The saved copy and the working value both start from the current global level, and lmode
        // 0 with ad 0 shows that level with no digit highlighted.
        in_level = SzVar.g_level;
        leveltmp=SzVar.g_level;
        prem = 1;
        lmode = 0;
        ad = 0;
        LD_Kiir();
		// The timer starts disabled and only the arrow MouseDown handlers enable it, so the first
		// step comes one 100 ms interval after the press.
		StepTimer = new Timer();
		StepTimer.Interval = 100;
		StepTimer.Tick+=new EventHandler(this.Step_Tick);
		StepTimer.Enabled=false;
    }

    // szam gomb lenyomása.. ha kell törli , majd ráírja a gomb feliratát számnak...
    private void n_Click(object sender, EventArgs e)
    {
        // Appends the pressed digit. Typing 1, 2, 3 gives 0, 1, 12, 123; a fourth digit is ignored
        // because 123 is not below 100. For negative values the digit is subtracted, so -12
        // followed by 3 gives -123.
        int i = 0;
		if(sender==Bn0) i=0;
		if(sender==Bn1) i=1;
		if(sender==Bn2) i=2;
		if(sender==Bn3) i=3;
		if(sender==Bn4) i=4;
		if(sender==Bn5) i=5;
		if(sender==Bn6) i=6;
		if(sender==Bn7) i=7;
		if(sender==Bn8) i=8;
		if(sender==Bn9) i=9;

		// Typing after the initial or arrow mode replaces the old value instead of appending to
		// it.
		if(lmode==0 || lmode==2) { lmode=1; leveltmp=0; }
		if(leveltmp<0)
		{
			if(leveltmp>-100) leveltmp=leveltmp*10-i;
		}
		else
		{
			if(leveltmp<100) leveltmp=leveltmp*10+i;
		}
        // A minus pressed while the value was 0 is applied now: minus and then 5 takes leveltmp
        // from 0 to 5 to -5.
        if(prem== -1)
        {
            leveltmp *= -1;
            prem = 1;
        }
        ad = 0;
		LD_Kiir();
    }
    // Törlés
    private void n10_Click(object sender, EventArgs e)
    {
		if(lmode==0 || lmode==2) lmode=1;
		// Integer division truncates toward zero, so -123 becomes -12 and -5 becomes 0. Unlike the
		// digit keys, this does not clear the value when coming from mode 0 or 2, so it trims the
		// level already shown.
		leveltmp/=10;
        // Also drops a pending minus that was waiting for a digit.
        prem = 1;
        ad = 0;
		LD_Kiir();
   }
    // előjelcsere
   private void n11_Click(object sender, EventArgs e)
    {
		if(lmode==0 || lmode==2) { lmode=1; leveltmp=0; }
		// At 0 there is nothing to negate, so the sign is held in prem and only the displayed sign
		// flips; otherwise the value itself is negated.
		if(leveltmp==0)
        {
            prem *= -1;
        }
		else leveltmp *= -1;
        ad = 0;
		LD_Kiir();
    }
    // Bezárás
	private void n12_Click(object sender, EventArgs e)
    {
        SzVar.g_level=in_level;
        timer1.Dispose();
        // Setting DialogResult closes the form when it is shown modally.
        this.DialogResult=DialogResult.Cancel;
	}
    // Mentés
	private void n13_Click(object sender, EventArgs e)
    {
        // n_Click only limits the number of digits, so typed values can reach ±999 and are clamped
        // here before saving.
        if (leveltmp > 100) leveltmp = 100;
        if (leveltmp <- 600) leveltmp = - 600;
        SzVar.g_level = leveltmp;
        timer1.Dispose();

        // Enter also returns Cancel, so a caller learns the new level only through SzVar.g_level,
        // not through the dialog result.
        this.DialogResult = DialogResult.Cancel;
    }
    // X gombok !!
	private void ArrowUpButton_Click(object sender, EventArgs e)
    {
		// A click changes no value. It only enters arrow mode with the tens digit selected and any
		// pending minus dropped.
		if(lmode==0 || lmode==1) { lmode=2; ad=2; prem = 1; }
		LD_Kiir();
    }
    // X gombok !!
	private void ArrowDownButton_Click(object sender, EventArgs e)
    {
		if(lmode==0 || lmode==1) { lmode=2; ad=2; prem = 1; }
		LD_Kiir();
    }
    // X gombok !!
	private void ArrowLeftButton_Click(object sender, EventArgs e)
    {
		// Moves the selection toward hundreds and stops at 1. Coming from another mode, ad starts
		// at 2, so the first press selects hundreds.
		if(lmode==0 || lmode==1) { lmode=2; ad=2; prem = 1; }
		ad--;
		if(ad==0) ad=1;
		LD_Kiir();
    }
    // X gombok !!
	private void ArrowRightButton_Click(object sender, EventArgs e)
    {
		// Moves the selection toward ones and stops at 3; the first press from another mode
		// selects ones.
		if(lmode==0 || lmode==1) { lmode=2; ad=2; prem = 1;}
		ad++;
		if(ad==4) ad=3;
		LD_Kiir();
    }
    // Le nyomjuk a Fel gombot !! 
	private void ArrowUpButton_MouseDown(object sender, EventArgs e)
    {
		// Arrow mode is also entered here because MouseDown is raised before Click.
		if(lmode==0 || lmode==1) { lmode=2; ad=2; prem = 1; }
        StepTimer.Enabled = true;
        upm = 1;
    }
    // Le nyomjuk a Le gombot !! 
	private void ArrowDownButton_MouseDown(object sender, EventArgs e)
    {
		if(lmode==0 || lmode==1) { lmode=2; ad=2; prem = 1;}
        StepTimer.Enabled = true;
        downm = 1;
    }
    // Fel engedjük a Fel gombot !! 
	private void ArrowUpButton_MouseUp(object sender, EventArgs e)
    {
		if(lmode==0 || lmode==1) { lmode=2; ad=2; prem = 1;}
        // Both arrows share StepTimer, so releasing either one stops all stepping.
        StepTimer.Enabled = false;
        upm = 0;
    }
    // Fel engedjük a Le gombot !! 
	private void ArrowDownButton_MouseUp(object sender, EventArgs e)
    {
		if(lmode==0 || lmode==1) { lmode=2; ad=2; prem = 1;}
        StepTimer.Enabled = false;
        downm = 0;
    }
    // Le nyomva tartva X gombot
    private void Step_Tick(object sender, EventArgs e)
    {
        // ad values 1, 2 and 3 map to steps of 100, 10 and 1.
        switch(ad)
        {
			case 3: st1=1; break;
			case 2: st1=10; break;
            case 1: st1 = 100; break;
        }
        if(upm==1)
        {
            // For example, leveltmp 95 with ad 2 steps to 105 and is clamped to 100.
            leveltmp+=st1;
            if(leveltmp>100) leveltmp=100;
            LD_Kiir();
            //párhuzamos mérés kiiratása ha mér
            if (meresfut)
            {
                SzVar.g_level = leveltmp;
                szulo.StartMeas();
            }
        }
        if(downm==1)
        {
            leveltmp-=st1;
            // The lower bound is the same -600 that Enter applies.
            if(leveltmp<- 600) leveltmp = - 600;
            LD_Kiir();
            //párhuzamos mérés kiiratása ha mér
            if (meresfut)
            {
                SzVar.g_level = leveltmp;
                szulo.StartMeas();
            }
        }
    }
    public void LD_Kiir()
    {
        // Each case first resets every label to normal colors and then inverts the selected digit:
        // ad 3 selects c4, ad 2 selects c3 and ad 1 selects c2. ad 0 leaves everything normal.
        switch(ad)
        {
            case 3: 
                c0.BackColor = Const.HEADBGCOLOR;
		c0.ForeColor = Const.BLACKCOLOR;
		c5.BackColor = Const.HEADBGCOLOR;
		c5.ForeColor = Const.BLACKCOLOR;
                c1.BackColor = Const.HEADBGCOLOR;
		c1.ForeColor = Const.BLACKCOLOR;
                c2.BackColor = Const.HEADBGCOLOR;
		c2.ForeColor = Const.BLACKCOLOR;
                c3.BackColor = Const.HEADBGCOLOR;
		c3.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.HEADBGCOLOR;
		c4.ForeColor = Const.BLACKCOLOR;
                c4.BackColor = Const.BGCOLOR;
		c4.ForeColor = Const.FORMCOLOR;
                break;
            case 2:
		c0.BackColor = Const.HEADBGCOLOR;
		c0.ForeColor = Const.BLACKCOLOR;
		c5.BackColor = Const.HEADBGCOLOR;
		c5.ForeColor = Const.BLACKCOLOR;
		c1.BackColor = Const.HEADBGCOLOR;
		c1.ForeColor = Const.BLACKCOLOR;
		c2.BackColor = Const.HEADBGCOLOR;
		c2.ForeColor = Const.BLACKCOLOR;
		c3.BackColor = Const.HEADBGCOLOR;
		c3.ForeColor = Const.BLACKCOLOR;
		c4.BackColor = Const.HEADBGCOLOR;
		c4.ForeColor = Const.BLACKCOLOR;
		c3.BackColor = Const.BGCOLOR;
		c3.ForeColor = Const.FORMCOLOR;
                break;
            case 1: 
		c0.BackColor = Const.HEADBGCOLOR;
		c0.ForeColor = Const.BLACKCOLOR;
		c5.BackColor = Const.HEADBGCOLOR;
		c5.ForeColor = Const.BLACKCOLOR;
		c1.BackColor = Const.HEADBGCOLOR;
		c1.ForeColor = Const.BLACKCOLOR;
		c2.BackColor = Const.HEADBGCOLOR;
		c2.ForeColor = Const.BLACKCOLOR;
		c3.BackColor = Const.HEADBGCOLOR;
		c3.ForeColor = Const.BLACKCOLOR;
		c4.BackColor = Const.HEADBGCOLOR;
		c4.ForeColor = Const.BLACKCOLOR;
		c2.BackColor = Const.BGCOLOR;
		c2.ForeColor = Const.FORMCOLOR;
                break;
            case 0: 
				c0.BackColor = Const.HEADBGCOLOR;
				c0.ForeColor = Const.BLACKCOLOR;
				c5.BackColor = Const.HEADBGCOLOR;
				c5.ForeColor = Const.BLACKCOLOR;
				c1.BackColor = Const.HEADBGCOLOR;
				c1.ForeColor = Const.BLACKCOLOR;
				c2.BackColor = Const.HEADBGCOLOR;
				c2.ForeColor = Const.BLACKCOLOR;
				c3.BackColor = Const.HEADBGCOLOR;
				c3.ForeColor = Const.BLACKCOLOR;
				c4.BackColor = Const.HEADBGCOLOR;
				c4.ForeColor = Const.BLACKCOLOR;
                break;
        }
        // Zero has no sign of its own, so the pending prem sign is shown, which lets a minus
        // appear before any digit is typed.
        if(leveltmp == 0)
        {
            if(prem == -1)
            {
                c1.Text = "-";
            }
            else c1.Text = "+";
        }
        else
        {
            if (leveltmp < 0)
            {
		c1.Text="-";
            }
            else c1.Text = "+";
        }       
        int i, j, k;
		// Takes the digits of |leveltmp| from the right. For -123, c4 shows 3, c3 shows 2 and c2
		// shows 1, which together with c1 reads -12.3. Only three digits are drawn, and typing
		// stops at three digits while stepping clamps to -600..100.
		int n = Math.Abs(leveltmp);
        i = n % 10;
		c4.Text = i.ToString("0");
        i = n / 10;
        j = i % 10;
		c3.Text = j.ToString("0");
        j = i / 10;
		k = j % 10;
		c2.Text = k.ToString("0");
        k = j / 10;
    }
}
}
