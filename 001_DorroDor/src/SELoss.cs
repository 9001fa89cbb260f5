/*
 * Measures single-ended loss over a frequency range chosen by SzVar.g_range, or shows and
 * documents a result loaded from a .res file. The constructor sets the mode MRD from var.dir_type:
 * 0 is a live measurement, 1 views a stored result, and 2 views it and also builds a printable
 * document in MakeDoc. In live mode the start/stop button sends SELossCmd and starts a two-minute
 * countdown. RespondToMessage accepts only the finished reply with the current sequence number,
 * and ViewResult runs it through selosscalc to get one level per frequency point. drawboxrange
 * sets the sweep grid (C_fr, C_step, C_num, C_mult) that the calculation, graph, list and document
 * all share.
 */
using System;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
internal class SELoss : LevelMeasForm
{
	/// <summary>
	/// Holds the latest reply; ViewResult reads Res2 from it.
	/// </summary>
	protected LevelRes SELRes = new LevelRes();
	Label measstat;
	System.Windows.Forms.Timer TTimer;
	/// <summary>
	/// Seconds left on the countdown shown in ET.
	/// </summary>
	int tr;
	Label ET;
	Label SL;

	public SELoss()
	{
		Name="seloss";
		var.measid=(short)MeasID.meas_s_e_loss;
		HeadMenu.Text=txt.GetText(txt.SINGLE_E_LOSSSTR);
		SzVar.g_range=9000000;
		LoadSetup(MeasID.meas_s_e_loss);		
		Resultready=false;
		InitCursor(0);
		ValidRes=false;
		ResultNotSaved=true;
		MRD=0;
		// If the .res file fails to load, MRD stays 0 and the form runs in live mode.
		switch(var.dir_type)
		{
		case 1:
			MRD=0;
			break;
		case 0:
			if(loadResBin(var.dir_filename+".res"))
			{
				MRD=1;
			}
			break;
		case 2:
			if(loadResBin(var.dir_filename+".res"))
			{
				MRD=2;
			}
			break;
		}

		// In modes 1 and 2, start/stop and save are hidden, so a loaded result cannot be measured
		// again or saved again.
		if(MRD==0)
		{
			saveButton.Enabled=false;
			saveButton.Visible=true;
			startstopButton.Enabled=true;
			startstopButton.Visible=true;
		}
		else
		{
			saveButton.Enabled=false;
			saveButton.Visible=false;
			startstopButton.Enabled=false;
			startstopButton.Visible=false;
		}

		drawboxrange();
		gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);

		measstat = CreateLabel("msa",14f,txt.START_WITHSTSPSTR,1,334,394);
		
		fb5.Text=txt.GetText(txt.RANGESTR);
		fb5.Click += new EventHandler(fb5_Click);	
		
		fb2.Text=txt.GetText(txt.LISTSTR);
		fb2.Click += new EventHandler(fb2_Click);	

		if(MRD==0)
		{
			fb2.Enabled=false;
			fb2.Visible=true;
			fb5.Enabled=true;
			fb5.Visible=true;
			measstat.Visible=true;
		}
		else
		{
			fb2.Enabled=true;
			fb2.Visible=true;
			fb5.Enabled=false;
			fb5.Visible=true;
			measstat.Visible=false;
		}

		ET = CreateLabel1("et",14f," ",2,620,394);
		ET.Visible=false;

		SL = CreateLabel1("sl",14f,txt.GetText(txt.LINESTR)+" : "+txt.GetText(txt.L1STR),1,334,364);

		TTimer = new System.Windows.Forms.Timer();
		TTimer.Interval=1000;
		TTimer.Tick += new EventHandler(T_Tick);
		TTimer.Enabled = false;

		ShowCursor();
		InitSELossCmd(MsgWin.Hwnd);

		if((MRD==1)||(MRD==2))ViewResult();
		// Only mode 2 builds the document, and it does so after the loaded result has been drawn.
		if(MRD==2)MakeDoc();
	}

	void MakeDoc()
	{
		int i;

		@var.document.SetupStr = new string[20,5];

		@var.document.SetupAlign=Const.LEFT_ALIGNMENT;
		@var.document.SetupBorderVisible=false;
		@var.document.SetupPageNew=false;	

		@var.document.CsvResultStr = new string[600,5];

		@var.document.ResultStr = new string[600,5];
		@var.document.ResultAlign=Const.LEFT_ALIGNMENT;
		@var.document.ResultPageNew=false;
		@var.document.ResultBorderVisible=false;
		@var.document.PrintCable=false;
	
		@var.document.SetupStr[0,0]=txt.GetText(txt.SINGLE_E_LOSSSTR);

		@var.document.SetupStr[1,0]=txt.GetText(txt.RANGESTR);
        // Only the listed ranges get a name; any other value leaves SetupStr[1,1] null.
        switch ((int)SzVar.g_range)
		{
	    case 300:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR300HZSTR);
			break;
	    case 4000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR4KHZSTR);
			break;
	    case 9000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR9KHZSTR);
			break;
	    case 20000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR20KHZSTR);
			break;
	    case 300000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR03MHZSTR);
			break;
	    case 600000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR06MHZSTR);
			break;
	    case 1500000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR1E5MHZSTR);
			break;
	    case 3000000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR3MHZSTR);
			break;
	    case 9000000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR9MHZSTR);
			break;
	    case 12000000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR12MHZSTR);
			break;
	    case 18000000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR18MHZSTR);
			break;
	    case 35000000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR35MHZSTR);
			break;
	    case 106000000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR106MHZSTR);
			break;
	    case 212000000:
			@var.document.SetupStr[1,1]=txt.GetText(txt.FR212MHZSTR);
			break;
		}

		// The printed table has headers in row 1 and data from row 2; the CSV table has headers in
		// row 0 and data from row 1.
		@var.document.ResultStr[0,0]="<<<1";
		@var.document.ResultStr[1,0]=txt.GetText(txt.FREQENCYSTR)+"("+txt.GetText(txt.MHZSTR)+")";
		@var.document.ResultStr[1,1]=txt.GetText(txt.LEVELSTR)+"("+txt.GetText(txt.DBSTR)+")";

		@var.document.CsvResultStr[0,0]=txt.GetText(txt.FREQENCYSTR)+"("+txt.GetText(txt.MHZSTR)+")";
		@var.document.CsvResultStr[0,1]=txt.GetText(txt.LEVELSTR)+"("+txt.GetText(txt.DBSTR)+")";

		// Frequencies are rebuilt from C_fr and C_step, so the first data row is C_fr, not zero.
		double d1 = C_fr;
		for(i=0;i<C_num;i++)
		{
			@var.document.ResultStr[2+i,0]=d1.ToString("0.000");
			@var.document.ResultStr[2+i,1]=resultarray[i].ToString("0.0");

			@var.document.CsvResultStr[1+i,0]=d1.ToString("0.000");
			@var.document.CsvResultStr[1+i,1]=resultarray[i].ToString("0.0");

			d1+=C_step;
		}

		docprscreen();
		esc_Click(null,null);
	}

	protected override void SaveSetup()
	{
		// Only live mode saves the setup; viewing a loaded result leaves the stored setup
		// unchanged.
		if(MRD==0)SaveSetupP(MeasID.meas_s_e_loss);
	}


	void T_Tick(object sender, EventArgs e)
	{
		int min,sec;

		// For example, tr=75 gives min 1 and sec 15, shown as 01:15.
		min = tr / 60;
		sec = tr - min*60;
		
		ET.Text=txt.GetText(txt.TIMELEFTSTR)+": "+min.ToString("00")+":"+sec.ToString("00");
		SetLabelSize(ET);

		// Stops at 0, so the display holds at 00:00 if no result has come in.
		if(tr>0)tr-=1;
	}

	void drawboxrange()
	{
		short[] resultar = new short[600];
		int i;
		
		// -1000 lies far outside the rows 20..220 that ViewResult produces.
		for(i=0;i<600;i+=1)
		{   
			resultar[i] =-1000;
		}
        // Each point is drawn over C_mult pixels, so the graph width is C_num*C_mult. Ranges with
        // no case keep the previous grid values.
        switch ((int)SzVar.g_range)
		{
			case 1500000:
			case 3000000:
			case 9000000:
			case 12000000:
			case 18000000:
			case 30000000:
				DrawXYGraphBox(44,74,600,240,txt.GetText(txt.MHZSTR),txt.GetText(txt.DBSTR),SzVar.g_range/1000/60,SzVar.g_range/1000,0,80,5,0,0);

				// For 9000000, start and step are both 0.15, so 60 points reach 9.0 across
				// 60×10=600 pixels.
				C_fr=SzVar.g_range/1000.0/1000.0/60.0;
				C_step=SzVar.g_range/1000.0/1000.0/60.0;
				C_num=60;
				C_mult=10;
				C_mode=1;

				Cl=100;

	  			DrawGraph(resultar,Const.GRAPHRESULTPEN,true,0,599);
				break;

			case 35000000:
				DrawXYGraphBox(64,74,560,240,txt.GetText(txt.MHZSTR),txt.GetText(txt.DBSTR),500,35000,0,80,5,0,0);

				// 70 points of 0.5 run from 0.5 to 35 across 70×8=560 pixels.
				C_fr=0.5;
				C_step=0.5;
				C_num=70;
				C_mult=8;
				C_mode=1;

				Cl=100;

	  			DrawGraph(resultar,Const.GRAPHRESULTPEN,true,0,559);
				break;

			case 106000000:
				DrawXYGraphBox(79,74,530,240,txt.GetText(txt.MHZSTR),txt.GetText(txt.DBSTR),1000,106000,0,80,5,0,0);

				C_fr=1;
				C_step=1;
				C_num=106;
				C_mult=5;
				C_mode=1;

				Cl=100;

	  			DrawGraph(resultar,Const.GRAPHRESULTPEN,true,0,529);
				break;

			case 212000000:
				DrawXYGraphBox(79,74,530,240,txt.GetText(txt.MHZSTR),txt.GetText(txt.DBSTR),2000,212000,0,80,5,0,0);

				// Same 106 points as the 106000000 range but with twice the step, ending at 212
				// across the same 530 pixels.
				C_fr=2;
				C_step=2;
				C_num=106;
				C_mult=5;
				C_mode=1;

				Cl=100;

	  			DrawGraph(resultar,Const.GRAPHRESULTPEN,true,0,529);
				break;
		}
		CPos=0;
	}

	void fb2_Click(object sender, EventArgs e)
	{
		// One frequency string and one level string per grid point, for the NumRes list.
		string[] junk1 = new string [C_num];
		string[] junk2 = new string [C_num];
		string[] junk3 = new string [2];

		junk3[0]=(txt.GetText(txt.FREQENCYSTR)+" ["+txt.GetText(txt.MHZSTR)+"]");
		junk3[1]=(txt.GetText(txt.LEVELSTR)+" ["+txt.GetText(txt.DBSTR)+"]");
		double idx = C_fr;
		int i;
		for(i=0;i<C_num;i++)
		{   
			junk1[i]=(idx.ToString("0.000"));
			idx+=C_step;
			junk2[i]=(resultarray[i].ToString("0.0"));
		}

		NumRes fa2 = new NumRes(txt.GetText(txt.LISTSTR),ref junk3,ref junk1,ref junk2);
		fa2.ShowDialog();
		fa2 = null;
	}

	void fb5_Click(object sender, EventArgs e)
	{
		if(!var.options.GFast)
		{
			RangeSetup2 fa1 = new RangeSetup2();
			fa1.ShowDialog();
			fa1 = null;
		}
		else
		{
			GRangeSetup2 fa1 = new GRangeSetup2();
			fa1.ShowDialog();
			fa1 = null;
		}

		// Rebuilds the box for the new range and reattaches the mouse handler, as the constructor
		// does. The old result is cleared because it no longer matches the grid.
		DrawXYGraphBoxdispose();
		drawboxrange();
		gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);
		ClearResult();
	}

	void ClearResult()
	{
		Resultready=false;
		ValidRes=false;

		ResultNotSaved=true;
		saveButton.Enabled=false;
		fb2.Enabled=false;

		DrawResultCursor();
	}

	public override void StartMeas()
	{
		SELossCmd.sn++;

		SendMeasCmd(SELossCmd);
	}

	protected override void startstop_Click(object sender,EventArgs e)
	{
		if(MeasRunning==true)
		{
			// Replies that arrive after the stop are dropped, because RespondToMessage checks
			// MeasRunning.
			MeasCmd.cmd=(short)Const.MEASCMD.STOP;
			SendMeasCmd(MeasCmd);
			startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
			MeasRunning=false;
			measstat.Text=txt.GetText(txt.START_WITHSTSPSTR);
			SetLabelSize(measstat);
			fb5.Enabled=true;
			ET.Visible=false;
			TTimer.Enabled = false;
		}
		else
		{
			ClearResult();
			DrawXYGraphBoxdispose();
			drawboxrange();
			gresb.MouseDown += new MouseEventHandler(Cgresb_MouseDown);

			// 120 seconds, shown as 02:00 before the first tick.
			tr=120;
			int min = tr / 60;
			int sec = tr - min*60;		
			ET.Text=txt.GetText(txt.TIMELEFTSTR)+": "+min.ToString("00")+":"+sec.ToString("00");
			SetLabelSize(ET);
			ET.Visible=true;

			TTimer.Enabled = true;

			startstopButton.BackColor=Const.REDBUTTONCOLOR;
			MeasRunning=true;
			StartMeas();
			measstat.Text=txt.GetText(txt.MEASPROGRESSSTR);
			SetLabelSize(measstat);
			fb5.Enabled=false;
		}
	}
	
	public override void RespondToMessage(int x,int y)
	{
		int q;
		// Drains every queued reply. A reply counts only while running, only when it is Done, and
		// only with the sequence number of the latest SELossCmd, so replies from an earlier start
		// are ignored.
		while((q=GetMeasRes(ref measresbuf))!=0)
		{
			if(MeasRunning==true)
			{
				SELRes.Res2= ReadStruct<LevelRes.selossresstruct>(measresbuf);
				if(SELRes.Res2.res==(int)Meas_res.Done)
				{
					if(SELossCmd.sn==SELRes.Res2.sn)
					{
						ViewResult();
					}
				}
			}
		}
	}

	void ViewResult()
	{
		int cv,i,j;
		// 106 is the largest C_num of any range, so res fits every grid.
		short[] res = new short[106];
		short[] eredm = new short[600];

		cv=1;
		// Live mode computes levels in hundredths. Loaded mode converts the stored levels back to
		// hundredths, so both modes share the clamp and the drawing below.
		if(MRD==0)
			cv=selosscalc(SELRes.Res2,res,(float)(C_fr*1000),(float)(C_step*1000),C_num);
	
		for(i=0;i<C_num;i++)
		{
			if(MRD==0)
				resultarray[i]=res[i]/100.0;
			else
				res[i] = (short)(100.0f*resultarray[i]);

			// Clamps to 0..8000 hundredths, the graph's 0–80 axis. In live mode resultarray keeps
			// the unclamped value, and cresultarray holds the clamped one.
			if(res[i]>8000)res[i]=8000;
			if(res[i]<0)res[i]=0;

			cresultarray[i]=res[i]/100.0;

		}

		if(cv==1)
		{
			for(i=0;i<C_num;i++)
			{
				for(j=0;j<C_mult;j++)
				{
					// Maps a level to a pixel row with 220-200*v/80, so 0 gives 220, 40 gives 120
					// and 80 gives 20; each point fills C_mult columns.
					eredm[i*C_mult+j]=(short)(220-(200*cresultarray[i])/80);			
				}
			}

			DrawGraph(eredm,Const.GRAPHRESULTPEN,true,0,C_num*C_mult-1);

			// Only a live result becomes saveable; a loaded one is shown with save disabled.
			Resultready=true;
			fb2.Enabled=true;
			if(MRD==0)
			{
				ValidRes=true;
				ResultNotSaved=true;
				saveButton.Enabled=true;
			}
			else
			{
				ValidRes=false;
				ResultNotSaved=false;
				saveButton.Enabled=false;
			}
		}

		// The run state and countdown are reset whether or not a curve was drawn.
		startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
		MeasRunning=false;
		measstat.Text=txt.GetText(txt.START_WITHSTSPSTR);
		SetLabelSize(measstat);
		if(MRD==0)fb5.Enabled=true;
		ET.Visible=false;
		TTimer.Enabled = false;
	
		DrawResultCursor();
	}

	/// <summary>
	/// Evaluates curve c (0..4) at f as k0*(k1+k2*sqrt(f)+k3*f). For example, c=0 and f=100 give
	/// 23.1*(0.357407+0.09332+0.0347), about 11.21.
	/// </summary>
	static float selosscabfunc(int c,float f)
	{
	float[,,] cabfunc1 = new float[,,] 
	{
		{{23.1F   , 0.357407F   , 0.009332F  ,  0.000347F},{23.1F   , 0.357407F   , 0.009332F  ,  0.000347F}},

		{{21.2F   , 0.030570F   , 0.029580F  ,  0.0000325F},{21.200F , 0.295800F   , 0.007390F  ,  0.000470F}},

		{{18.0F   , 0.013000F   , 0.029700F  ,  0.000050F},{18.000F , 0.173000F   , 0.009630F  ,  0.000660F}},

		{{14.6F   , 0.000962F   , 0.028855F  ,  0.000087F},{14.600F , 0.153893F   , 0.007695F  ,  0.000800F}},

		{{11.4F   , 0.034550F   , 0.025500F  ,  0.000160F},{11.4F   , 0.120000F   , 0.008200F  ,  0.000860F}},
	};
	int[] ft = new int[] {0,1000,300,300,300};
	// Coefficient set 1 is used below the threshold ft[c], and set 0 at or above it; for c=0 the
	// threshold is 0 and both sets are the same.
	int ff=f<ft[c] ? 1 : 0;	
	return(cabfunc1[c,ff,0]*(cabfunc1[c,ff,1]+cabfunc1[c,ff,2]*(float)Math.Sqrt(f)+cabfunc1[c,ff,3]*f)) ;
  } 

	int selosscalc(LevelRes.selossresstruct sr,short[] r,float f0,float fs,int fn)
	{
		int n,j,cn=0;
		float lm,c,bc=0;
		// Returns 0 and leaves r untouched when there is no usable sample.
		if(sr.num==0)return(0); 

		// n is the middle sample, ceil(num/2)-1: num=5 gives 2 and num=4 gives 1, while num=1 or 2
		// gives 0, which is rejected below.
		n=sr.num/2+sr.num%2-1;

		if(n==0)return(0); 

		lm=(float)sr.data[n].loss/(float)sr.data[n].dist*10;

		// Picks the curve whose value at the sample frequency is closest to loss/dist*10; on a tie
		// the lower index wins.
		for(j=0;j<5;j++)
		{
  		  c=Math.Abs(lm-selosscabfunc(j,sr.data[n].freq));
		  if(j==0 || c<bc){bc=c;cn=j;}
		}

		// The scale factor makes the fitted curve pass through the middle sample's loss.
		lm=(float)(((double)sr.data[n].loss/100)/selosscabfunc(cn,sr.data[n].freq));

		// ViewResult passes C_fr and C_step times 1000, so f0 and fs are on that scale, and r must
		// hold at least fn entries.
		for(j=0;j<fn;j++)
		{
		// For example, lm=2 and a curve value of 15 give 3000, which ViewResult shows as 30.0.
		c=100*lm*selosscabfunc(cn, j*fs + f0);
		if(c<0)c=0;
		if(c>9000)c=9000;
		r[j]=(short)c;
		}

		return(1);
	} 

	protected override bool SaveResultBin(string filenev)
	{
		// Always returns true once SRB has run.
		SRB(filenev);
		return true;
	}
}

}
