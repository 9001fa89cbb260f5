/*
 * Runs an insulation-resistance reading across one of three terminal pairs and shows it as a
 * number and as a marker on a logarithmic scale. The three pair buttons set labe and restart
 * averaging. The start/stop button sends a bridge command built from labe. Each reply that reaches
 * RespondToMessage becomes one value in a 20-slot ring buffer. Nothing is shown until 20 readings
 * have arrived since the last restart; after that each reply updates a moving average of the
 * latest 20.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
internal class RisoMeas : BrMeasForm
{
	const int AVERAG=20;
	PictureBox scale;
	PictureBox scindi;
	Label scaleLabel1G,scaleLabel100M,scaleLabel10M,scaleLabel1M,scaleLabel100k,scaleLabel10k;
	Label res;
	Label res2;

	/// <summary>
	/// Set on every start or pair change so that the next reply resets resco and disphet.
	/// </summary>
	bool firstrun;

	/// <summary>
	/// Stays false until the ring buffer has been filled once since the restart.
	/// </summary>
	bool disphet;
	/// <summary>
	/// Selected pair: 0 for Meas.R_AB, 1 for R_AE, 2 for R_BE, as mapped in stmeas.
	/// </summary>
	int labe;
	int resco;
	float[] fx = new float[AVERAG];
	
	public RisoMeas()
	{
		Name="isolation";
		HeadMenu.Font = new System.Drawing.Font("Tahoma", 18f, System.Drawing.FontStyle.Regular);
				
		scale=CreateScale(42,160,574,110,1,1000,0,0);
		scindi=CreatePicFromFile("sc1indi","mutato.bmp",34,160);
		
		scindi.Visible=false;

		// The decade labels are 110 pixels apart, which is the pixels-per-decade the marker uses
		// in RespondToMessage.
		scaleLabel1G = CreateLabel1("a",14f,"1"+txt.GetText(txt.G_STR),1,42,105);
		scaleLabel100M = CreateLabel1("a",14f,"100"+txt.GetText(txt.M_STR),1,152,105);
		scaleLabel10M = CreateLabel1("a",14f,"10"+txt.GetText(txt.M_STR),1,262,105);
		scaleLabel1M = CreateLabel1("a",14f,"1"+txt.GetText(txt.M_STR),1,372,105);
		scaleLabel100k = CreateLabel1("a",14f,"100"+txt.GetText(txt.K_STR),1,482,105);
		scaleLabel10k = CreateLabel1("a",14f,"10"+txt.GetText(txt.K_STR),1,592,105);		
		scale.SendToBack();

		SetTxt();

		res = CreateLabel1("res",16f,txt.GetText(txt.RABSTR),2,334,234);
		res2 = CreateLabel1("res2",16f,"",0,336,234);

		res2.ClientSize=new Size(170,26);

		setbutton(fb2,txt.GetText(txt.ab_STR));
		fb2.Click += new EventHandler(fb2_Click);

		setbutton(fb3,txt.GetText(txt.aE_STR));
		fb3.Click += new EventHandler(fb3_Click);

		setbutton(fb4,txt.GetText(txt.bE_STR));
		fb4.Click += new EventHandler(fb4_Click);

		// labe starts at 0, so the A-B button begins disabled as the current choice.
		fb2.Enabled=false;

		InitBridgeCmd(MsgWin.Hwnd);
	     }
		
	void SetTxt()
	{
		if(MeasRunning==false)
		{
			dispStart(true,Txttype.OpenFar);
			return;
		}
		dispStartStop(Txttype.Progress);
		return;
	}

	public override void StopMeas()
	{
		this.StoP(true);
		startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
		SetTxt();
	}

	protected override void startstop_Click(object sender,EventArgs e)
	{
		if(MeasRunning==true)
		{
			StopMeas();
			return;

		}
		stmeas();
		return;
	}

	void stmeas()
	{
		startstopButton.BackColor=Const.REDBUTTONCOLOR;
		MeasRunning=true;
		SetTxt();					
		res2.Text="";
		
		firstrun=true;

		// Every send, including the resend after a pair change, carries a new sequence number.
		BridgeCmd.sn++;

		switch(labe)
		{
			case 0:
				BridgeCmd.meas=(short)Meas.R_AB;
				break;
			case 1:
				BridgeCmd.meas=(short)Meas.R_AE;
				break;
			case 2:
				BridgeCmd.meas=(short)Meas.R_BE;
				break;
		}
		BridgeCmd.volt=(short)Pv.Umax;
		BridgeCmd.cgain=(short)Dac.one;

		SendMeasCmd(BridgeCmd);
	}

    void fb2_Click(object sender, EventArgs e)
    {
    	labe=0;
    	firstrun=true;
    	res.Text=txt.GetText(txt.RABSTR);
		SetLabelSize(res);
    	res2.Text="";

    	fb2.Enabled=false;
		fb3.Enabled=true;
		fb4.Enabled=true;
	
    	scindi.Visible=false;
    	
    	// A pair change during a run resends the command at once for the new pair.
    	if(MeasRunning==true)
    		{
    		stmeas();	
    		}
    }

    void fb3_Click(object sender, EventArgs e)
    {
    	labe=1;
    	firstrun=true;
	    	res.Text=txt.GetText(txt.RAESTR);
			SetLabelSize(res);
    	res2.Text="";
    	
    	fb2.Enabled=true;
		fb3.Enabled=false;
		fb4.Enabled=true;
	
    	scindi.Visible=false;
    	
    	if(MeasRunning==true)
			{
    		stmeas();	
    		}
    }

    void fb4_Click(object sender, EventArgs e)
    {
    	labe=2;
    	firstrun=true;
    	res.Text=txt.GetText(txt.RBESTR);
		SetLabelSize(res);
    	res2.Text="";
 
    	fb2.Enabled=true;
		fb3.Enabled=true;
		fb4.Enabled=false;
	
    	scindi.Visible=false;
    	
    	if(MeasRunning==true)
			{
    		stmeas();	
    		}
    }

	
	public override void RespondToMessage(int wparam,int lparam)
	{
		if(LoadBridgeRes()==0)
		{
			return;
		}
		float f;
		int sc,i;
		if(labe==2)
		{
			f=Math.Abs(BridgeRes.a3);
		}
		else
		{
			f=Math.Abs(BridgeRes.a2);
		}
		// Stops the division below from dividing by zero when the divisor reading is 0.
		if(f==0)f=0.0000000001f;
		f=Math.Abs(BridgeRes.a1/1000f/f);
	
		// fx is not cleared here, but disphet hides its old contents until all 20 slots have been
		// overwritten.
		if(firstrun==true)
		{
			firstrun=false;
			resco=0;
			disphet=false;
		}

		// resco wraps to 0 at AVERAG, so once the buffer is full, fx holds the latest 20 readings.
		fx[resco++]=f;
		if(resco==AVERAG)
		{
			resco=0;
			disphet=true;
		}    
		if(disphet==false)
		{
			scindi.Visible=false;
			res2.Text="";
			return;
		}

		f=0;
		for(i=0;i<AVERAG;i++)f+=fx[i];
		f/=AVERAG;
    	res2.Text=displayMohm(f/1000,true);
		
		if(f<1025000)
		{
    		float fl;
			// Each decade is 110 pixels. For example, f=10 gives log 0, fl=550.4 and marker x=584
			// near the 10k label; f=1,000,000 gives log 5, fl=0.4 and x=34 near the 1G label.
			fl=(float)Math.Log10((double)(f/10));				
			fl=550.4f-fl*110.0f;
			// Returns before the marker is moved, so it keeps its previous place and visibility.
			if((int)fl<0)return;

			// Very small values are pinned to the right end of the 574-pixel scale.
			if((int)fl>573)sc=34+573;
			else
			sc=(int)fl+34;

			scindi.Location=new System.Drawing.Point(sc,160);
			scindi.Visible=true;		    
			return;
		}
			
		// From 1025000 upward the marker is hidden, but the number stays shown.
		scindi.Visible=false;
	}
}

}
