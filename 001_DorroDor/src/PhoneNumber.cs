/*
 * A modal keypad that builds a dial string: a leading T or P for tone or pulse, then digits, *, #,
 * W entries and further mode letters. The string lives in pnumber and is mirrored in label pn, and
 * dialnum counts entries so each add handler stops once the count exceeds maxdial. Enter copies
 * pnumber into AutoTestData.AutomaticSetup.phnumber and closes; escape closes without copying.
 * Built with a string, the dialog starts from that string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
	internal class PhoneNumber : MeasForm
	{
		/// <summary>
		/// Each add handler checks dialnum &gt; maxdial before incrementing, so dialnum can reach
		/// 26.
		/// </summary>
		private const int  maxdial=25;
		private System.Windows.Forms.Button[] phonesimb; 
		private byte i;
		
		private Label dialmode;			//dialmode
		private Label pn;  	 //phone number

		/// <summary>
		/// Starts at 1 because the leading mode letter counts as an entry.
		/// </summary>
		int dialnum;	//number of dials

		int xpos;
		int ypos;
		int numb;

		string pnumber;
		string pnumber1;
		/// <summary>
		/// Starts as tone even when a string is passed in; fb1 toggles it.
		/// </summary>
		bool dialmodeb=true;//false=pulse

		/// <summary>
		/// Set only by the string constructor, so the passed string replaces the default prefix.
		/// </summary>
		bool param;

		public PhoneNumber(string p)
		{
			pnumber1=p;
			param=true;
			
			PhoneNumber0();
		}
		public PhoneNumber()
		{
			
			PhoneNumber0();
		}

		public void PhoneNumber0()
		{
			
			dialnum=1;

			fb1.Text= txt.GetText(txt.DIALMODESTR);
            fb1.Click += new System.EventHandler(fb1_Click);
			fb1.Enabled=true;

			fb2.Text= txt.GetText(txt.WAITINGSTR);
            fb2.Click += new System.EventHandler(fb2_Click);
			fb2.Enabled=true;
			
			fb3.Text= txt.GetText(txt.CLEARSTR);
            fb3.Click += new System.EventHandler(fb3_Click);
			fb3.Enabled=true;

			startstopButton.Visible=false; 
			
			dialmode=CreateLabel("dialmode", 16, txt.TONESTR,1,69,416);
		
			dialmode.Visible=true;

			this.Name = txt.GetText(txt.TELEFONSIMULATORSTR);
			HeadMenu.Text = txt.GetText(txt.TELEFONSIMULATORSTR);
			phonesimb= new System.Windows.Forms.Button[14];
			xpos =260;
			ypos =207;
			numb =1;
			// Builds three columns of four keys. numb starts at 1, 2 and 3 per column and steps by
			// 3, giving columns 1-4-7-10, 2-5-8-11 and 3-6-9-12. ypos is rebased at i = 5 and i =
			// 9 so that every column starts at 207; for example, at i = 5, ypos = 31 and 31 + 4*44
			// = 207.
			for (i=1;i<13;i++) 
			{ 
				if (i==5)
				{
					xpos = xpos +50;
					ypos =207-(i-1)*44;
					numb =2;
				}
				if (i==9)
				{
					xpos = xpos +50;
					ypos =207-(i-1)*44;
					numb =3;
				}
				phonesimb[numb]=new System.Windows.Forms.Button(); 
				phonesimb[numb].Name="phonesimb"+numb.ToString(); 
				phonesimb[numb].Text=numb.ToString(); 
				phonesimb[numb].Size= new System.Drawing.Size(40,39);  
				phonesimb[numb].TabIndex=6+i; 
				phonesimb[numb].Font= new Font("Tahoma",14,FontStyle.Regular);   
				
				Controls.Add(phonesimb[numb]); 
				
				phonesimb[numb].Click += new System.EventHandler(ASetClick);  
				phonesimb[numb].Location = new System.Drawing.Point(xpos,ypos+(i-1)*44);
				phonesimb[numb].BackColor=Const.BUTTONCOLOR;	
				phonesimb[numb].Visible=true;
				numb =numb+3;
			}
			// The fourth row is relabelled so it reads * 0 #; index 0 of the array is never
			// filled.
			phonesimb[11].Text="0";
			phonesimb[10].Text="*";
			phonesimb[12].Text="#";
			
			// Index 13 is Enter; its TabIndex uses i, which is 13 when the loop ends.
			numb =13;
			phonesimb[numb]=new System.Windows.Forms.Button(); 
			phonesimb[numb].Name="phonesimb"+numb.ToString(); 

			phonesimb[numb].Text= txt.GetText(txt.ENTERSTR);
			phonesimb[numb].Size= new System.Drawing.Size(97,39);
			phonesimb[numb].TabIndex=6+i; 
			phonesimb[numb].Font= new Font("Tahoma",14,FontStyle.Regular);   
				
			Controls.Add(phonesimb[numb]); 
				
			phonesimb[numb].Click += new System.EventHandler(enter_Click);  
			phonesimb[numb].Location = new System.Drawing.Point(671,307);
			phonesimb[numb].BackColor=Const.BUTTONCOLOR;	
			phonesimb[numb].Visible=true;



			pnumber= "                                           ";
			pn=CreateLabel1("l2", 14,pnumber,0,200,150);
			pn.BackColor=Const.KISZEL_COLORYELLOW; 
			pn.ForeColor=Const.KISZEL_COLORBLACK; 
			pn.Text="";
			pnumber="";

			if (dialmodeb) //tone
			{
				dialmode.Text=txt.GetText(txt.TONESTR);
				pnumber = pnumber+"T";
			}
			else  //pulse
			{
				dialmode.Text= txt.GetText(txt.PULSESTR);
				pnumber = pnumber+"P";
			}
			SetLabelSize(dialmode);
			// A passed string replaces the prefix entirely, and dialnum takes its length, so
			// "T123" gives 4.
			if (param)
			{
				pnumber=pnumber1;
				dialnum=pnumber.Length;
			}

			pn.Text=pnumber;
			





		}

		private void enter_Click(object sender, System.EventArgs e)
		{
			// Closes with DialogResult.Cancel; AutoVoiceFr reads phnumber rather than the result.
			AutoTestData.AutomaticSetup.phnumber=pnumber;
			DialogResult=DialogResult.Cancel;
		}
		/// <summary>
		/// Toggles the mode and appends its letter, so "T12" becomes "T12P".
		/// </summary>
		private void fb1_Click(object sender, System.EventArgs e)
		{
			if (dialnum > maxdial) return;			//elerte a kiszelben megjeleniteheto szamok maximalis szamat
			dialnum=dialnum+1;
			dialmodeb=!dialmodeb;
			
			if (dialmodeb) //tone
			{
				dialmode.Text= txt.GetText(txt.TONESTR);
				pnumber = pnumber+"T";
			}
			else  //pulse
			{
				dialmode.Text= txt.GetText(txt.PULSESTR);
				pnumber = pnumber+"P";
			}
			SetLabelSize(dialmode);
			pn.Text=pnumber;
		}
		/// <summary>
		/// Appends a W wait entry.
		/// </summary>
		private void fb2_Click(object sender, System.EventArgs e)
		{
			if (dialnum > maxdial) return;			//elerte a kiszelben megjeleniteheto szamok maximalis szamat
			dialnum=dialnum+1;
			pnumber = pnumber+"W";
			pn.Text=pnumber;
		}
		/// <summary>
		/// Resets to a single mode letter that matches the current mode.
		/// </summary>
		private void fb3_Click(object sender, System.EventArgs e)
		{
			dialnum=1;	// v. 2.0 VAN ogy, hogy a rogzitett szam nem lathato, de erkezik
			pn.Text="";
			pnumber="";
			pn.Text=pnumber;
			if (dialmodeb) //tone
			{
				pnumber = pnumber+"T";
			}
			else  //pulse
			{
				pnumber = pnumber+"P";
			}
		}
		/// <summary>
		/// Appends the caption of the pressed key (digit, *, 0 or #) and resets the colour of all
		/// twelve keys.
		/// </summary>
		private void ASetClick(System.Object sender, System.EventArgs e)
		{
			if (dialnum > maxdial) return;			//elerte a kiszelben megjeleniteheto szamok maximalis szamat
			dialnum=dialnum+1;
			for (i=1;i<13;i++) 
			{ 
				if (sender.Equals(phonesimb[i])) 
				{ 
				pnumber = pnumber +phonesimb[i].Text;
				pn.Text=pnumber;
				} 
				phonesimb[i].BackColor=Const.BUTTONCOLOR;	

			}			
		}
      
       protected override void esc_Click(object sender, System.EventArgs e)
        {
			DialogResult=DialogResult.Cancel;
		}

		/// <summary>
		/// Same save sequence as in AutoVoiceFr: OffDisable is held during the write, and the
		/// method returns false unless both writes succeed.
		/// </summary>
		protected override bool SaveSetupBin(string dir,string filenev)
		{
			int r=0;
			AutoTestData.AutomaticSetup.operatorname = var.OperatorName;
			BVar.OffDisable=1;
			if (SaveCommon(dir,filenev,false) != 0)
			{
				r =FileIO.WriteStructToFile<automaticsetupstruct>(AutoTestData.AutomaticSetup,dir,filenev,1);
			}
			BVar.OffDisable=0;
			if (r==0)
			{
				return false;
			}
			return true;
		}
		protected override void prnscr_Click(object sender, System.EventArgs e)
		{
			string datafname;
			// The printout is named after the short name for id 137.
			datafname = FFiles.GetShortName(137);
			PrintSzkrin(datafname);
		}

		protected override void help_Click(object sender, System.EventArgs e)
		{
			
			
		}
	}//class
}//namespace
