using System;
using Microsoft.WindowsCE.Forms;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
	/// <summary>
    ///
    /// namespace    : DorroDor
	///
    /// class        : FextResult
	///
    /// content      : Far-end crosstalk measurement result
	///                     in frequency domain
	///
    /// version      : 1.0
	///
    /// date         : 10/23/2013
	///
    /// </summary>
	internal class FextResult : MeasForm
	{
		private static int reslstmode=18;
		private short[] dat=new short[600];
		private short[] dat2=new short[600];
		private short[] toldatu=new short[600];
		private short[] toldatd=new short[600];
		private short[] imptoldatu=new short[13];
		private short[] imptoldatd=new short[13];
		private short[] imptolndat=new short[13];
		private System.Windows.Forms.Timer CursorTimer;
		private int CurDir=1;

		private System.Windows.Forms.Label xndimenzio;
		private System.Windows.Forms.Label xnvalmin;
		private System.Windows.Forms.Label xnvalmax;

   		private System.Windows.Forms.Label xndimenzio2;
		private System.Windows.Forms.Label xnvalmin2;
		private System.Windows.Forms.Label xnvalmax2;

		private System.Windows.Forms.Label curconstl;
		private System.Windows.Forms.Label curvarl;
		private System.Windows.Forms.Label curvarl1;
		private System.Windows.Forms.Label curvarl2;

		private System.Windows.Forms.Label resatc;
		private System.Windows.Forms.Label resatr;

		private static int minx;
		private static int maxx;
		private static int miny;
		private static int maxy;
		private static int maxnx;
		private static int windowmaxnx;
		private static int xmode;
		private static int modein;
		private int freq;
		private int step;
		private int num;

		private int wmode;
		private int CurSpeedUp;

    	
		public FextResult(int mode)
		{

			// The result is marked valid before any data is read.
			ValidRes=true;
			wmode=mode;

			modein=mode;

			// docmode is cleared at the start of every result screen. It is set again only when
			// the document output below runs.
			AutoTestData.docmode=false;
    		
			if (mode==2)
    			{
	    			fb5.Text=txt.GetText(txt.LISTSTR);

	    			fb5.Click+=new System.EventHandler(this.fb5_Click);
    			}
    			
			this.Name = txt.GetText(txt.FEXTSTR);
			HeadMenu.Text=txt.GetText(txt.FEXTSTR);
			startstopButton.Visible=false;
			prnscrButton.Enabled=true;
			helpButton.Enabled=false;

			fb2.Text=txt.GetText(txt.LISTSTR);

			fb2.Click+=new System.EventHandler(this.fb2_Click);

			this.ArrowLeftButton.Enabled=true;
			this.ArrowLeftButton.Visible=true;
			this.ArrowLeftButton.Location=new System.Drawing.Point(663,366);
			this.ArrowLeftButton.DoubleClick += new System.EventHandler(this.ArrowLeftButton_Click);
   			this.ArrowLeftButton.Click += new System.EventHandler(this.ArrowLeftButton_Click);
			this.ArrowLeftButton.MouseDown+=new MouseEventHandler(this.ArrowLeftButton_MouseDown);
			this.ArrowLeftButton.MouseUp+=new MouseEventHandler(this.ArrowLeftButton_MouseUp);

			this.ArrowRightButton.Enabled=true;
			this.ArrowRightButton.Visible=true;
			this.ArrowRightButton.Location=new System.Drawing.Point(745,366);
			this.ArrowRightButton.DoubleClick += new System.EventHandler(this.ArrowRightButton_Click);
   			this.ArrowRightButton.Click += new System.EventHandler(this.ArrowRightButton_Click);
			this.ArrowRightButton.MouseDown+=new MouseEventHandler(this.ArrowRightButton_MouseDown);
			this.ArrowRightButton.MouseUp+=new MouseEventHandler(this.ArrowRightButton_MouseUp);

     		// The 200 ms timer repeats the cursor movement while an arrow button is held.
     		CursorTimer = new System.Windows.Forms.Timer();
            CursorTimer.Interval = 200;
   			CursorTimer.Tick += new System.EventHandler(this.Cursor_Tick);
			CursorTimer.Enabled=false;

			int tmode=AutoTestData.AutomaticSetup.vmmode;
			bool freqgraph=false;
			// For vmmode 11, sysindmode decides the effective test mode, and that mode selects the
			// switch branch below. setxcurpos, fb2_Click and fb5_Click repeat this mapping with
			// their own targets, so a change here has to be made in those places too.
			if (AutoTestData.AutomaticSetup.vmmode==11)
			{
			switch(AutoTestData.AutomaticSetup.sysindmode)
			 {
               case 0: // cat5
					tmode=30;
						freq = 200;
						step = 20;
						num = 171;
		               break;
               case 1:
               case 2:
               case 3:
               case 4:// cat3
					tmode=28;
					// Set to 1000 and then doubled, giving 2000, the same value as the group at
					// 247.
					AutoTestData.freqdiv = 1000;
					AutoTestData.freqdiv*=2;

		               break;
               case 5:
               case 6:
               case 7:
               case 8:// cat3
					tmode=29;
					AutoTestData.freqdiv = 1000;
					AutoTestData.freqdiv*=2;
		               break;
               case 9:// line rf
					tmode=31;
					freq = AutoTestData.AutomaticSetup.sysindfreq;
					step = 0;
					num = 1;
		               break;
               case 10:
               case 11:
               case 12:
					tmode=32;
		               break;
              }
			}

			switch(tmode)
			{
			 case 1: // 1 pair cat.1 100-as impedancia
			 case 2: // 1 pair cat.2 100-as impedancia
			 case 3: // 1 pair cat.3 100-as impedancia
			 case 4: // 1 pair cat.4 100-as impedancia
			 case 5: // 1 pair cat.5 100-as impedancia
			 case 6: // 1 pair cat.6 100-as impedancia
			 case 14: // 2 pair cat.7 100-as impedancia
			 case 20: // 1 pair cat.1 150-es impedancia
			 case 21: // 1 pair cat.2 150-es impedancia
			 case 22: // 1 pair cat.3 150-es impedancia
			 case 23: // 1 pair cat.4 150-es impedancia
			 case 24: // 1 pair cat.5 150-es impedancia
			 case 25: // 1 pair cat.6 150-es impedancia
			 case 26: // 2 pair cat.7 150-es impedancia
			 case 27: // 2 pair cat.7A 150-es impedancia
			 case 32: // 4 pair cat.7A 100-as impedancia
			 case 33: // 4 pair cat.6A 100-as impedancia
			 case 34: // 4 pair cat.7 100-as impedancia
			 case 35: // 4 pair cat.6 100-as impedancia
			 case 101: // 1 pair cat.1 120-as impedancia
			 case 102: // 1 pair cat.2 120-as impedancia
			 case 103: // 1 pair cat.3 120-as impedancia
			 case 104: // 1 pair cat.4 120-as impedancia
			 case 105: // 1 pair cat.5 120-as impedancia
			 case 106: // 1 pair cat.6 120-as impedancia
			 case 114: // 2 pair cat.7 100-as impedancia dual
			 case 120: // 1 pair cat.1 1oo-as impedancia short channel
			 case 121: // 1 pair cat.2 1oo-as impedancia short channel
			 case 122: // 1 pair cat.3 1oo-as impedancia short channel
			 case 123: // 1 pair cat.4 1oo-as impedancia short channel
			 case 124: // 1 pair cat.5 1oo-as impedancia short channel
			 case 125: // 1 pair cat.6 1oo-as impedancia short channel
			 case 126: // 1 pair cat.6A 1oo-as impedancia short channel
			 case 127: // 1 pair cat.7 1oo-as impedancia short channel
			 case 133: // 4 pair cat.5 150-as impedancia
			 case 134: // 4 pair cat.6 150-as impedancia
			 case 135: // 4 pair cat.7 150-as impedancia
			 case 230: // 1 pair cat.7 100-as impedancia  
			 case 231: // 1 pair cat.7 100-as impedancia  
			 case 232: // 1 pair cat.7 100-as impedancia  
			 case 233: // 1 pair cat.7 100-as impedancia  
			 case 234: // 1 pair cat.7 100-as impedancia  
			 case 235: // 1 pair cat.7 100-as impedancia  
			 case 236: // 1 pair cat.7 100-as impedancia  
			 case 28: // cat5 auxiliary
			 case 29: // cat3 auxiliary
				  // The auxiliary modes keep the freqdiv already set by the sysindmode switch;
				  // every other mode in this group uses 8625.
				  if (tmode!=28 && tmode!=29)
				  {
				  AutoTestData.freqdiv = 8625;
				  }
				  // The sweep start and step are the stored short-form counts multiplied by
				  // freqdiv, so dividing by freqdiv again later recovers the counts.
				  freq = AutoTestData.shortn0*AutoTestData.freqdiv;
				  step = AutoTestData.shortns*AutoTestData.freqdiv;
				  // Cast to short, so a count above 32767 would wrap.
				  num = (short)AutoTestData.shortnn;
				  freqgraph=true;

				 if (mode==1)
				{
				xndimenzio=CreateLabel1("xndim",14.0f,"(n)",1,354,354);
				xnvalmin=CreateLabel1("xnmin",14.0f,(freq/AutoTestData.freqdiv).ToString(),0,54,354);
				xnvalmax=CreateLabel1("xnmax",14.0f,((freq+step*(num-1))/AutoTestData.freqdiv).ToString(),2,654,354);
				}
				else
					if (mode==2)
				{
					
				xndimenzio=CreateLabel1("xndim",14.0f,"(n)",1,504,354);
				xnvalmin=CreateLabel1("xnmin",14.0f,(freq/AutoTestData.freqdiv).ToString(),0,354,354);
				xnvalmax=CreateLabel1("xnmax",14.0f,((freq+step*(num-1))/AutoTestData.freqdiv).ToString(),2,654,354);

    			xndimenzio2=CreateLabel1("xndim",14.0f,"(n)",1,170,354);
				xnvalmin2=CreateLabel1("xnmin",14.0f,(freq/AutoTestData.freqdiv).ToString(),0,20,354);
				xnvalmax2=CreateLabel1("xnmax",14.0f,((freq+step*(num-1))/AutoTestData.freqdiv).ToString(),2,320,354);
				}
				break;
			 case 7: // 1 pair cat.7 100-as impedancia
			 case 8: // 1 pair cat.7 120-as impedancia
			 case 10: // 1 pair cat.7 150-es impedancia
			 case 107: // 1 pair cat.6 / cat.7 100-as impedancia
			 case 108: // 1 pair cat.6 / cat.7 120-as impedancia
			 case 237: // 1 pair cat.7 100-as impedancia automotive8-akcio
			 case 238: // 1 pair cat.7 100-as impedancia usb_2
			 case 239: // 1 pair cat.7 100-as impedancia usb_3

				  AutoTestData.freqdiv = 1000;
				  AutoTestData.freqdiv*=2;
				  freq = AutoTestData.shortn0*AutoTestData.freqdiv;
				  step = AutoTestData.shortns*AutoTestData.freqdiv;
				  num = (short)AutoTestData.shortnn;
				  freqgraph=true;

				 if (mode==1)
				{
				xndimenzio=CreateLabel1("xndim",14.0f,"",1,354,354);
				xnvalmin=CreateLabel1("xnmin",14.0f,"",0,54,354);
				xnvalmax=CreateLabel1("xnmax",14.0f,"",2,654,354);
				}
				 if (mode==2)
				{
				xndimenzio=CreateLabel1("xndim",14.0f,"",1,504,354);
				xnvalmin=CreateLabel1("xnmin",14.0f,"",0,354,354);
				xnvalmax=CreateLabel1("xnmax",14.0f,"",2,654,354);

				xndimenzio2=CreateLabel1("xndim",14.0f,"",1,170,354);
				xnvalmin2=CreateLabel1("xnmin",14.0f,"",0,20,354);
				xnvalmax2=CreateLabel1("xnmax",14.0f,"",2,320,354);
				}
				break;
 			 case 9: // 1PEC 150
 			 case 11: // 1PEC 150-es impedancia
 			 case 13: // 2pairPEC 150
 			 case 15: // 1pairPCJ 120ohm
 			 case 16: // 1pairPCJ 120ohm eltavoli korbekottetessel
 			 case 17: // jack2-tfs eltavolitasa
    		  case 18: // jack3-ash eltavolitasa
    		  case 19: // jack4 eltavolitasa
 			 case 109: // 1pairPCJ 120ohm MicD
 			 case 110: // 1pairPCJ 120ohm eltavoli korbekottetessel MicD
 			 case 111: // jack2-tfs eltavolitasa MicD
    		  case 112: // jack3-ash eltavolitasa MicD
    		  case 113: // jack4 eltavolitasa MicD
 			 case 115: // 1PEC 120-as impedancia MicD
 			 case 116: // 2pairPEC 120-as impedancia MicD
 			 case 117: // 1pairPCJ 120-as impedancia 7A,6A
 			 case 118: // 1pairPCJ 120-as impedancia 6,5-5e
 			 	break;
 			 case 128: // cablu cu impedanta programabila 120-200Ohm
 			 case 129: // cablu cu impedanta programabila 120-200Ohm, cat7/6/6A
    			 case 130: // cablu cu impedanta programabila 120-200Ohm, cat7 AWG24
 			 case 131: // cablu cu impedanta programabila 120-200Ohm, cat7A/6/6A AWG24
 			 case 132: // cablu cu impedanta programabila 120-200Ohm, cat5/6/6A 4 pair
    			 	break;
			 case 12: // NYR optika    
			 case 30: // CAT5 Link
			 case 31: // Line RF
					if (tmode!=31)
					{
						freq = 200;
						step = 100;
						num = 35;
					}
			            // These modes always show two graphs, whatever mode was passed in. modein
			            // keeps the value that was passed, and the cursor and list handlers test
			            // modein, not mode.
			            mode=2;
						wmode=mode;
						// reslstmode is static, so every instance shares this value.
						reslstmode=18;
 				minx=freq;
				maxx=freq+step*(num-1);
 				miny=0;
				maxy=80;

				maxnx=600;
				xmode=1;
				if (mode==2) maxnx=300;
				windowmaxnx=maxnx-1;

			    // Set to 1 here, so setxcurpos shows raw frequency units for these modes.
			    AutoTestData.freqdiv=1;
  				for (int n=0;n<maxnx;n++)
    			{
					// Spreads num samples over the plot width. Example: with 300 pixels and
					// num=35, pixels 0..8 all show sample 0. Because of integer division, idx
					// stays below num for every n below maxnx.
					int idx=(n*num/300);
					if (wmode==1) idx=(n*num/600);
   					// Plot conversion: results are stored in hundredths of dB, and dividing by 40
   					// maps 80 dB onto 200 pixels. The value is subtracted from 220 because the y
   					// axis grows downward. Example: 4000 (40.0 dB) becomes 220-100 = 120.
   					dat[n]=(short)(220-AutoTestData.AutoResults.ARFext_atC[idx]/40);
  					if (mode==2) dat2[n]=(short)(220-AutoTestData.AutoResults.ARFext_atR[idx]/40);
    			}

  				// Only 12 of the 13 slots in the limit arrays are filled. In this branch the
  				// converted levels are not turned into a mask.
  				for (int n=0;n<12;n++)
    			{
    			if (AutoTestData.t.vffreqresplim[0,n]!=-32768)
				{
    				 if (n==0)
					 {
						   imptolndat[n]=AutoTestData.t.vffreqresplim[0,n];
						   if (AutoTestData.t.vffreqresplim[8,n]!=-32768)
						   {
						    imptoldatd[n]=(short)(220-AutoTestData.t.vffreqresplim[8,n]/40);
						   }
						   else
						   {
						   // 240 lies below the 220 baseline, which puts a missing limit value off
						   // the bottom of the plot instead of drawing it as a real limit.
						   imptoldatd[n]=240;
						   }
						   continue;
					 }
					 imptolndat[n]=AutoTestData.t.vffreqresplim[0,n];
						   if (AutoTestData.t.vffreqresplim[8,n]!=-32768)
						   {
						    imptoldatd[n]=(short)(220-AutoTestData.t.vffreqresplim[8,n]/40);
						   }
						   else
						   {
						   imptoldatd[n]=240;
						   }

 				}
				else
				{
						   imptolndat[n]=0;
				   		   continue;
				}
				continue;
    			}

				resatc=CreateLabel1("resatc",14.0f,txt.GetText(txt.RECEIVERATMASTERSTR),1,450,50);
				resatr=CreateLabel1("resatr",14.0f,txt.GetText(txt.RECEIVERATSLAVESTR),1,110,50);
				this.resatc.Visible=true;
				this.resatr.Visible=true;
				 if(mode==2)
				{


					// The same box is drawn twice, with styles 2 and 3, before the curve. The
					// first argument pair places the graph: 354 is the right-hand (central-end)
					// graph and 20 the left-hand (remote-end) graph.
					DrawXYGraphBox(354,89,maxnx-1,240,txt.GetText(txt.KHZSTR),
									txt.GetText(txt.DBSTR), minx,maxx,
									   miny, maxy,5,2,0);
					DrawXYGraphBox(354,89,maxnx-1,240,txt.GetText(txt.KHZSTR),
									txt.GetText(txt.DBSTR), minx,maxx,
									   miny, maxy,5,3,0);
				
    				DrawGraph(dat,Const.GRAPHRESULTPEN,true,0,maxnx-1);
    				DrawCur(xcurpos,Const.GRAPHCURSORPEN);
				
    				DrawXYGraphBox(20,89,maxnx-1,240,txt.GetText(txt.KHZSTR),
									txt.GetText(txt.DBSTR), minx,maxx,
									   miny, maxy,5,102,0);
					DrawXYGraphBox(20,89,maxnx-1,240,txt.GetText(txt.KHZSTR),
									txt.GetText(txt.DBSTR), minx,maxx,
									   miny, maxy,5,103,0);

    				DrawGraph2(dat2,Const.GRAPHRESULTPEN,true,0,maxnx-1);
    				DrawCur2(xcurpos,Const.GRAPHCURSORPEN);
    				}
				// These labels are created again after the switch so that finishclass can dispose
				// them in two-graph mode; here they are left empty.
				xndimenzio=CreateLabel1("xndim",14.0f,"",1,504,354);
				xnvalmin=CreateLabel1("xnmin",14.0f,"",0,354,354);
				xnvalmax=CreateLabel1("xnmax",14.0f,"",2,654,354);

    			xndimenzio2=CreateLabel1("xndim",14.0f,"",1,170,354);
				xnvalmin2=CreateLabel1("xnmin",14.0f,"",0,20,354);
				xnvalmax2=CreateLabel1("xnmax",14.0f,"",2,320,354);

    			curconstl=CreateLabel1("curconst",14.0f,txt.GetText(txt.CURSORSTR)+":",2,300,378);
    			curconstl.ForeColor=Const.KISZEL_COLORRED;
    			curvarl=CreateLabel1("curvar",14.0f," ",0,302,378);
    			curvarl1=CreateLabel1("curvar1",14.0f," ",0,504,402);
    			curvarl2=CreateLabel1("curvar2",14.0f," ",2,170,402);
    			curvarl.ForeColor=Const.KISZEL_COLORRED;
    			curvarl1.ForeColor=Const.KISZEL_COLORRED;
    			curvarl2.ForeColor=Const.KISZEL_COLORRED;
				setxcurpos();
				gresb.MouseDown+= new MouseEventHandler(this.gresb_MouseDown);
   				gresb2.MouseDown+= new MouseEventHandler(this.gresb2_MouseDown);
				break;
		  }
		  if (freqgraph)
		  {
			// The frequency units are divided by 2000 for the MHz axis. This matches a freqdiv of
			// 2000; it does not match the 8625 set for the other group of modes above. Example:
			// freq=2000000 gives an axis start of 1000.
			minx=freq/2000;
			maxx=(freq+step*(num-1))/2000;
 			miny=0;
			maxy=80;

			maxnx=600;
			xmode=1;
			if (mode==2) maxnx=300;
				windowmaxnx=maxnx-1;
  			for (int n=0;n<maxnx;n++)
    		{
    		int idx=(n*num/300);
			// For these two modes in two-graph mode, the 300 pixels use the 300-pixel index
			// spacing. Single-graph mode uses the 600-pixel spacing.
			if ((AutoTestData.AutomaticSetup.vmmode==14 || AutoTestData.AutomaticSetup.vmmode==233) && n<300 && wmode==2)
			{
   			dat[n]=(short)(220-AutoTestData.AutoResults.ARFext_atC[idx]/40);
  			if (mode==2) dat2[n]=(short)(220-AutoTestData.AutoResults.ARFext_atR[idx]/40);
			continue;
			}
			if (wmode==1) idx=(n*num/600);
   			dat[n]=(short)(220-AutoTestData.AutoResults.ARFext_atC[idx]/40);
  			if (wmode==2) dat2[n]=(short)(220-AutoTestData.AutoResults.ARFext_atR[idx]/40);
    		}

  			// Builds the mask breakpoints from row 0 (frequencies) and row 7 (levels) of the limit
  			// table. The value -32768 means no entry.
  			for (int n=0;n<12;n++)
    		{
    		if (AutoTestData.t.freqresplim[0,n]!=-32768)
			{
    				 if (n==0)
					 {
						   imptolndat[n]=AutoTestData.t.freqresplim[0,n];
						   if (AutoTestData.t.freqresplim[7,n]!=-32768)
						   {
						    imptoldatd[n]=(short)(220-AutoTestData.t.freqresplim[7,n]/40);
						   }
						   else
						   {
						   imptoldatd[n]=240;
						   }
						   continue;
					 }
					 imptolndat[n]=AutoTestData.t.freqresplim[0,n];
						   if (AutoTestData.t.freqresplim[7,n]!=-32768)
						   {
						    imptoldatd[n]=(short)(220-AutoTestData.t.freqresplim[7,n]/40);
						   }
						   else
						   {
						   imptoldatd[n]=240;
						   }

 
			}
			else
			{
						   imptolndat[n]=0;
				   		   continue;
			}
			continue;
    		}

    		float f;
    		int x=0;
    		int y=0;
    		int z=0;
    		int p=0;
    		int xx=0;
    		// Turns the breakpoint table into a per-pixel mask in toldatd, one step segment for
    		// each breakpoint.
    		for (int n=0;n<12;n++)
    		{
    				f=freq+step*x;
    				xx=(int)(f/AutoTestData.freqdiv);
					// A zero entry marks the end of the limit table; it is written wherever the
					// source limit holds the -32768 sentinel.
					if (imptolndat[n]==0) break;
    				// Moves the sweep index x forward until the converted frequency reaches this
    				// limit breakpoint. The check x<num stops it at the end of the sweep. x keeps
    				// its value between breakpoints, so the breakpoints in imptolndat must be in
    				// ascending order.
    				while(imptolndat[n]>xx && x<num)
					{
    				f=freq+step*x;
    				xx=(int)(f/AutoTestData.freqdiv);
    				x++;
					}
					y=x;
    				if (y!=z)
    				{

					   // Fills the mask pixels from the previous breakpoint up to this one with
					   // the current limit level. Both ends are scaled the same way as the cursor,
					   // so neighbouring segments share their edge pixel and the later segment
					   // overwrites it.
					   for (p=z*windowmaxnx/num;p<=y*windowmaxnx/num;p++)
						   toldatd[p]=imptoldatd[n];
					   z=y;
    				}
    		}

    		if (mode==1)
    		{
    			// The grid is drawn first, then the mask, then the grid again with a different
    			// style, and the curve last, so the curve ends up on top of the mask.
    			DrawXYGraphBox(54,89,windowmaxnx,240,txt.GetText(txt.MHZSTR),
					txt.GetText(txt.DBSTR), minx,maxx,
					   miny, maxy,5,2,0);
    			DrawToler(toldatd,Const.GRAPHTOLERPEN,
						   true,false,0,gresb.Width);
    			DrawXYGraphBox(54,89,windowmaxnx,240,txt.GetText(txt.MHZSTR),
					txt.GetText(txt.DBSTR), minx,maxx,
					   miny, maxy,5,1,0);
    			DrawGraph(dat,Const.GRAPHRESULTPEN,true,0,maxnx-1);
    			curconstl=CreateLabel1("curconst",14.0f,txt.GetText(txt.CURSORSTR)+":",2,237,384);
    			curconstl.ForeColor=Const.KISZEL_COLORRED;
    			curvarl=CreateLabel1("curvar",14.0f," ",0,239,384);
    			curvarl1=CreateLabel1("curvar1",14.0f," ",0,420,384);
    			curvarl.ForeColor=Const.KISZEL_COLORRED;
    			curvarl1.ForeColor=Const.KISZEL_COLORRED;
				setxcurpos();
    			DrawCur(xcurpos,Const.GRAPHCURSORPEN);
				gresb.MouseDown+= new MouseEventHandler(this.gresb_MouseDown);
    		}

	    if (mode==2)
    	{

     	// In vmmode 11 this two-graph path draws no tolerance mask.
     	if (AutoTestData.AutomaticSetup.vmmode==11)
		{
    	// The box width is windowmaxnx-1, which is one less than the 299 used in the branch at
    	// 370.
    	DrawXYGraphBox(354,89,windowmaxnx-1,240,txt.GetText(txt.MHZSTR),txt.GetText(txt.DBSTR), minx,maxx,
					   miny, maxy,5,0,0);
    	DrawGraph(dat,Const.GRAPHRESULTPEN,true,0,maxnx-1);
    	DrawCur(xcurpos,Const.GRAPHCURSORPEN);

    	DrawXYGraphBox(20,89,windowmaxnx-1,240,txt.GetText(txt.MHZSTR),txt.GetText(txt.DBSTR), minx,maxx,
					   miny, maxy,5,100,0);
    	DrawGraph2(dat2,Const.GRAPHRESULTPEN,true,0,maxnx-1);
    	DrawCur2(xcurpos,Const.GRAPHCURSORPEN);

		}
		else
		{
    	DrawXYGraphBox(354,89,windowmaxnx-1,240,txt.GetText(txt.MHZSTR),
					txt.GetText(txt.DBSTR), minx,maxx,
					   miny, maxy,5,2,0);
    	DrawToler(toldatd,Const.GRAPHTOLERPEN,
						   true,false,0,gresb.Width);

    	DrawXYGraphBox(354,89,windowmaxnx-1,240,txt.GetText(txt.MHZSTR),
					txt.GetText(txt.DBSTR), minx,maxx,
					   miny, maxy,5,1,0);
    	DrawGraph(dat,Const.GRAPHRESULTPEN,true,0,maxnx-1);
    	DrawCur(xcurpos,Const.GRAPHCURSORPEN);

    	DrawXYGraphBox(20,89,windowmaxnx-1,240,txt.GetText(txt.MHZSTR),
					txt.GetText(txt.DBSTR), minx,maxx,
					   miny, maxy,5,102,0);
    	DrawToler(toldatd,Const.GRAPHTOLERPEN,
						   true,false,0,gresb2.Width);

    	DrawXYGraphBox(20,89,windowmaxnx-1,240,txt.GetText(txt.MHZSTR),
					txt.GetText(txt.DBSTR), minx,maxx,
					   miny, maxy,5,101,0);
    	DrawGraph2(dat2,Const.GRAPHRESULTPEN,true,0,maxnx-1);
    	DrawCur2(xcurpos,Const.GRAPHCURSORPEN);

		}
    	curconstl=CreateLabel1("curconst",14.0f,txt.GetText(txt.CURSORSTR)+":",2,300,378);
    	curconstl.ForeColor=Const.KISZEL_COLORRED;
    	curvarl=CreateLabel1("curvar",14.0f," ",0,302,378);
    	curvarl1=CreateLabel1("curvar1",14.0f," ",0,504,402);
    	curvarl2=CreateLabel1("curvar2",14.0f," ",2,170,402);
    	curvarl.ForeColor=Const.KISZEL_COLORRED;
    	curvarl1.ForeColor=Const.KISZEL_COLORRED;
    	curvarl2.ForeColor=Const.KISZEL_COLORRED;
		resatc=CreateLabel1("resatc",14.0f,txt.GetText(txt.RECEIVERSTR)+" "+
										   txt.GetText(txt.ATCENTRALENDSTR),
										   1,505,60);
		resatr=CreateLabel1("resatr",14.0f,txt.GetText(txt.RECEIVERSTR)+" "+
										   txt.GetText(txt.ATREMOTEENDSTR),
										   1,170,60);
    	setxcurpos();
    	gresb.MouseDown+= new MouseEventHandler(this.gresb_MouseDown);
    	gresb2.MouseDown+= new MouseEventHandler(this.gresb2_MouseDown);
    	}
		  }
			// Automatic document mode: docmode is switched on, the form is shown, and pending
			// paint events are processed before the screen is printed, so the capture contains the
			// drawn graphs. The list is then written, and the form closes itself right away.
			if (@var.dir_type==2)
			{
				AutoTestData.docmode=true;
			if (@var.setupdocument.Graphics) 
			{
			this.Show();
			System.Windows.Forms.Application.DoEvents();
			docPrintSzkrin();
			// picidx numbers the screenshots. Each screenshot gets a page break and a reference
			// line in the report.
			AutoTestData.picidx++;
			AutomaticTest.docresline("<<<NEW PAGE"," "," "," "," "," ");

			AutomaticTest.docresline("<<<"+AutoTestData.picidx.ToString()," "," "," "," "," ");
			}
				fb2_Click(null,null);
				this.Close();
				finishclass();
				esc_Click(null,null);
			}

		}

		private void setxcurpos()
		{

    		// Sample index for the dB readout. In two-graph mode each graph is 300 pixels wide, so
    		// xcurpos*num/300 spans the whole sweep; in single-graph mode the width is 600.
    		// Example: num=35, xcurpos=299 gives index 34, the last sample.
    		int x=(int)(xcurpos*(num)/300);
			if (wmode==1) x=(int)(xcurpos*(num)/600);
    		// Cursor frequency: the frequency of sample x, so the readout steps in whole sweep
    		// points. Example: num=171, single-graph mode, xcurpos=300 gives index 300*171/600 =
    		// 85, so f = freq + 85*step.
    		float f=freq+step*x;
    		int fr=(int)(f/AutoTestData.freqdiv);
			int idx=AutoTestData.AutomaticSetup.vmmode;
			bool showres=false;
   			if (AutoTestData.AutomaticSetup.vmmode==11)
			{
			switch(AutoTestData.AutomaticSetup.sysindmode)
			 {
               case 0: // cat5
					idx=12;
		               break;
               case 1:
               case 2:
               case 3:
               case 4:// cat3
					idx=4;
					break;
               case 5:
               case 6:
               case 7:
               case 8:// cat3
					idx=14;
		               break;
               case 9:// line rf
					idx=12;
		               break;
               case 10:
               case 11:
               case 12:
					idx=14;
		               break;
              }
			}

		     // Chooses the cursor readout format from the effective mode. Only the modes that set
		     // showres also get the dB values written below.
		     switch(idx)
	        {
	         case 1: // 1 pair cat.1 100-as impedancia
	         case 2: // 1 pair cat.2 100-as impedancia
	         case 3: // 1 pair cat.3 100-as impedancia
	         case 4: // 1 pair cat.4 100-as impedancia
	         case 5: // 1 pair cat.5 100-as impedancia
	         case 6: // 1 pair cat.5e 100-as impedancia
    		 case 14: // 2 pair cat.7 100-as impedancia
	         case 20: // 1 pair cat.1 150-es impedancia
	         case 21: // 1 pair cat.2 150-es impedancia
	         case 22: // 1 pair cat.3 150-es impedancia
	         case 23: // 1 pair cat.4 150-es impedancia
	         case 24: // 1 pair cat.5 150-es impedancia
	         case 25: // 1 pair cat.5e 150-es impedancia
    		 case 26: // 2 pair cat.7 150-es impedancia
    		 case 27: // 2 pair cat.7A 150-es impedancia
	         case 33: // 4 pair cat.6A 100-as impedancia
	         case 34: // 4 pair cat.7 100-as impedancia
	         case 35: // 4 pair cat.6 100-as impedancia
	         case 101: // 1 pair cat.1 120-as impedancia
	         case 102: // 1 pair cat.2 120-as impedancia
	         case 103: // 1 pair cat.3 120-as impedancia
	         case 104: // 1 pair cat.4 120-as impedancia
	         case 105: // 1 pair cat.5 120-as impedancia
	         case 106: // 1 pair cat.5e120-as impedancia
    		 case 114: // 2 pair cat.7 100-as impedancia dual
	         case 120: // 1 pair cat.1 1oo-as impedancia short channel
	         case 121: // 1 pair cat.2 1oo-as impedancia short channel
	         case 122: // 1 pair cat.3 1oo-as impedancia short channel
	         case 123: // 1 pair cat.4 1oo-as impedancia short channel
	         case 124: // 1 pair cat.5 1oo-as impedancia short channel
	         case 125: // 1 pair cat.5e 1oo-as impedancia short channel
	         case 126: // 1 pair cat.6A 1oo-as impedancia short channel
	         case 127: // 1 pair cat.7 1oo-as impedancia short channel
    		 case 133: // 4 pair cat.5e 150-as impedancia
    		 case 134: // 4 pair cat.6 150-as impedancia
    		 case 135: // 4 pair cat.7 150-as impedancia
	         case 230: // 1 pair cat.7 100-as impedancia
	         case 231: // 1 pair cat.7 100-as impedancia
	         case 232: // 1 pair cat.7 100-as impedancia
	         case 233: // 1 pair cat.7 100-as impedancia
	         case 234: // 1 pair cat.7 100-as impedancia
	         case 235: // 1 pair cat.7 100-as impedancia
	         case 236: // 1 pair cat.7 100-as impedancia
	    		  // f is shown as f/2000000 MHz, which assumes freqdiv is 2000. The value in
	    		  // brackets is the frequency divided by the actual freqdiv.
	    		  curvarl.Text=(f/2000000f).ToString("0.000")+txt.GetText(txt.MHZSTR)+" ("+fr.ToString()+") ";
				  showres=true;
	    		  break;
    		 case 12: // NYR optika
    		  // The NYR optics readout fills both dB labels directly and always reads ARFext_atR,
    		  // whether or not mode 2 was passed in.
    		  curvarl.Text=(f/1000).ToString("0.000")+txt.GetText(txt.KHZSTR);
  				 SetLabelSize(curvarl);
			     curvarl1.Text=((float)(AutoTestData.AutoResults.ARFext_atC[x]/100f)).ToString("0.0")+txt.GetText(txt.DBSTR);
			     curvarl2.Text=((float)(AutoTestData.AutoResults.ARFext_atR[x]/100f)).ToString("0.0")+txt.GetText(txt.DBSTR);

			    SetLabelSize(curvarl1);
 			    SetLabelSize(curvarl2);
				break;
    		 case 7: // 1 pair cat.7 100-as impedancia
    		 case 8: // 1 pair cat.7 120-as impedancia
    		 case 10: // 1 pair cat.7 150-es impedancia
    		 case 107: // 1 pair cat.6 / cat.7 100-as impedancia
    		 case 108: // 1 pair cat.6 / cat.7 120-as impedancia
			 case 237: // 1 pair cat.7 100-as impedancia automotive8-akcio
	         case 238: // 1 pair cat.7 100-as impedancia usb_2
	         case 239: // 1 pair cat.7 100-as impedancia usb_3
	    		  curvarl.Text=(f/2000000f).ToString("0.000")+txt.GetText(txt.MHZSTR);
				  showres=true;
	    		  break;
     		 case 9: // 1PEC 150
     		 case 11: // 1PEC 150-es impedancia
     		 case 13: // 2pairPEC 150
     		 case 15: // 1pairPCJ 120ohm
     		 case 16: // 1pairPCJ 120ohm eltavoli korbekottetessel
     		 case 17: // jack2-tfs eltavolitasa
    		  case 18: // jack3-ash eltavolitasa
    		  case 19: // jack4 eltavolitasa
     		 case 28: // cat5 auxiliary
     		 case 29: // cat3 auxiliary
     		 case 30: // CAT5 Link
     		 case 31: // Line RF
	         case 32: // 4 pair cat.7A 100-as impedancia
     		 case 109: // 1pairPCJ 120ohm MicD
     		 case 110: // 1pairPCJ 120ohm eltavoli korbekottetessel MicD
     		 case 111: // jack2-tfs eltavolitasa MicD
    		  case 112: // jack3-ash eltavolitasa MicD
    		  case 113: // jack4 eltavolitasa MicD 
     		 case 115: // 1PEC 120-as impedancia MicD
     		 case 116: // 2pairPEC 120-as impedancia MicD
     		 case 117: // 1pairPCJ 120-as impedancia 7A,6A
     		 case 118: // 1pairPCJ 120-as impedancia 6,5-5e
 			     case 128: // cablu cu impedanta programabila 120-200Ohm
     		 case 129: // cablu cu impedanta programabila 120-200Ohm, cat7/6/6A
 			     case 130: // cablu cu impedanta programabila 120-200Ohm, cat7 AWG24
 			     case 131: // cablu cu impedanta programabila 120-200Ohm, cat7A/6/6A AWG24
 			     case 132: // cablu cu impedanta programabila 120-200Ohm, cat5/6/6A 4 pair
    					break;

	        }

			if (showres)
			{
  				SetLabelSize(curvarl);
 				curvarl1.Text=(((float)(AutoTestData.AutoResults.ARFext_atC[x]/100f)).ToString("0.0"))
			    				+txt.GetText(txt.DBSTR);
 				SetLabelSize(curvarl1);
				// The remote-end value is shown only when the form was opened in two-graph mode,
				// because curvarl2 is created only in that layout.
				if (modein==2)
				{
 				curvarl2.Text=(((float)(AutoTestData.AutoResults.ARFext_atR[x]/100f)).ToString("0.0"))
	    			+txt.GetText(txt.DBSTR);
 				SetLabelSize(curvarl2);
				}
			}

	      }

		/// <summary>
		/// Disposes the labels this form created. The second group exists only in two-graph
		/// layouts, which is why it is guarded.
		/// </summary>
		private void finishclass()
   		{
			DrawXYGraphBoxdispose();
			xndimenzio.Dispose();
		    xnvalmin.Dispose();
			xnvalmax.Dispose();
			curconstl.Dispose();
			curvarl.Dispose();
			curvarl1.Dispose();
			// A non-short-circuit | is used; both operands are plain comparisons without side
			// effects.
			if (modein==2 | AutoTestData.AutomaticSetup.vmmode==12)
    		{
				curvarl2.Dispose();
				xndimenzio2.Dispose();
		    	xnvalmin2.Dispose();
				xnvalmax2.Dispose();
				resatc.Dispose();
				resatr.Dispose();
   			}
   		}

		/// <summary>
		/// Opens the list of results for the effective mode. In two-graph mode only the remote-end
		/// list is opened, and the method returns early.
		/// </summary>
		private void fb2_Click(object sender, System.EventArgs e)
  		{
     		 int p=0;
     		 int idx=AutoTestData.AutomaticSetup.vmmode;
   			if (AutoTestData.AutomaticSetup.vmmode==11)
			{
			switch(AutoTestData.AutomaticSetup.sysindmode)
			 {
               case 0: // cat5
					idx=30;
		               break;
               case 1:
               case 2:
               case 3:
               case 4:// cat3
					idx=28;
					break;
               case 5:
               case 6:
               case 7:
               case 8:// cat3
					idx=29;
		               break;
               case 9:// line rf
					idx=31;
					break;
               case 10:
               case 11:
               case 12:
					idx=32;
		               break;
              }
			}

		     switch(idx)
	        {
	         case 1: // 1 pair cat.1 100-as impedancia
			 case 2: // 1 pair cat.2 100-as impedancia
			 case 3: // 1 pair cat.3 100-as impedancia
			 case 4: // 1 pair cat.4 100-as impedancia
			 case 5: // 1 pair cat.5 100-as impedancia
			 case 6: // 1 pair cat.5e 100-as impedancia
			 case 7: // 1 pair cat.7 100-as impedancia
			 case 8: // 1 pair cat.7 120-as impedancia
			 case 10: // 1 pair cat.7 150-es impedancia
			 case 13: // 2pairPEC 150
			 case 14: // 2 pair cat.7 100-as impedancia
			 case 20: // 1 pair cat.1 150-es impedancia
			 case 21: // 1 pair cat.2 150-es impedancia
			 case 22: // 1 pair cat.3 150-es impedancia
			 case 23: // 1 pair cat.4 150-es impedancia
			 case 24: // 1 pair cat.5 150-es impedancia
			 case 25: // 1 pair cat.5e 150-es impedancia
			 case 26: // 2 pair cat.7 150-es impedancia
			 case 27: // 2 pair cat.7A 150-es impedancia
			 case 28: // cat5 auxiliary
			 case 29: // cat3 auxiliary
			 case 31: // Line RF
			 case 32: // 4 pair cat.7A 100-as impedancia
			 case 33: // 4 pair cat.6A 100-as impedancia
			 case 34: // 4 pair cat.7 100-as impedancia
			 case 35: // 4 pair cat.6 100-as impedancia
			 case 101: // 1 pair cat.1 120-as impedancia
			 case 102: // 1 pair cat.2 120-as impedancia
			 case 103: // 1 pair cat.3 120-as impedancia
			 case 104: // 1 pair cat.4 120-as impedancia
			 case 105: // 1 pair cat.5 120-as impedancia
			 case 106: // 1 pair cat.5e120-as impedancia
			 case 107: // 1 pair cat.6 / cat.7 100-as impedancia
			 case 108: // 1 pair cat.6 / cat.7 120-as impedancia
			 case 114: // 2 pair cat.7 100-as impedancia dual
			 case 120: // 1 pair cat.1 1oo-as impedancia short channel
			 case 121: // 1 pair cat.2 1oo-as impedancia short channel
			 case 122: // 1 pair cat.3 1oo-as impedancia short channel
			 case 123: // 1 pair cat.4 1oo-as impedancia short channel
			 case 124: // 1 pair cat.5 1oo-as impedancia short channel
			 case 125: // 1 pair cat.5e 1oo-as impedancia short channel
			 case 126: // 1 pair cat.6A 1oo-as impedancia short channel
			 case 127: // 1 pair cat.7 1oo-as impedancia short channel
			 case 133: // 4 pair cat.5e 150-as impedancia
			 case 134: // 4 pair cat.6 150-as impedancia
			 case 135: // 4 pair cat.7 150-as impedancia
			 case 230: // 1 pair cat.7 1oo-as impedancia
			 case 231: // 1 pair cat.7 1oo-as impedancia
			 case 232: // 1 pair cat.7 1oo-as impedancia
			 case 233: // 1 pair cat.7 1oo-as impedancia
			 case 234: // 1 pair cat.7 1oo-as impedancia
			 case 235: // 1 pair cat.7 1oo-as impedancia
			 case 236: // 1 pair cat.7 1oo-as impedancia
			 case 237: // 1 pair cat.7 100-as impedancia automotive 7-akció
			 case 238: // 1 pair cat.7 100-as impedancia usb_2
			 case 239: // 1 pair cat.7 100-as impedancia usb_3
	    		  // p selects which end the list shows: 2 for the remote end here, 1 for the
	    		  // central end in fb5_Click.
	    		  if (modein==2){
    				p=2;
						new ListResult(
						AutoTestData.AutoResults.ARFext_atR,num,p,8);
					System.Windows.Forms.Application.DoEvents();
					return;}

				new ListResult(
					AutoTestData.AutoResults.ARFext_atC,num,p,8);
					System.Windows.Forms.Application.DoEvents();
	    		  break;
    		 // These modes always list the remote end and use reslstmode as the list type; the
    		 // others use type 8.
    		 case 12: // NYR optika
    		 case 30: // CAT5 Link
					p=2;
					new ListResult(
						AutoTestData.AutoResults.ARFext_atR,num,p,reslstmode);
					System.Windows.Forms.Application.DoEvents();
	    		  break;
     		 case 9: // 1PEC 150
     		 case 11: // 1PEC 150-es impedancia
     		 case 15: // 1pairPCJ 120ohm
     		 case 16: // 1pairPCJ 120ohm eltavoli korbekottetessel
     		 case 17: // jack2-tfs eltavolitasa
    		  case 18: // jack3-ash eltavolitasa
    		  case 19: // jack4 eltavolitasa
     		 case 109: // 1pairPCJ 120ohm MicD
     		 case 110: // 1pairPCJ 120ohm eltavoli korbekottetessel MicD
     		 case 111: // jack2-tfs eltavolitasa MicD
    		  case 112: // jack3-ash eltavolitasa MicD
    		  case 113: // jack4 eltavolitasa MicD
     		 case 115: // 1PEC 120-as impedancia MicD
     		 case 116: // 2pairPEC 120-as impedancia MicD
     		 case 117: // 1pairPCJ 120-as impedancia 7A,6A
     		 case 118: // 1pairPCJ 120-as impedancia 6,5-5e
 			 case 128: // cablu cu impedanta programabila 120-200Ohm
 			 case 129: // cablu cu impedanta programabila 120-200Ohm, cat7/6/6A
    			 case 130: // cablu cu impedanta programabila 120-200Ohm, cat7 AWG24
 			 case 131: // cablu cu impedanta programabila 120-200Ohm, cat7A/6/6A AWG24
 			 case 132: // cablu cu impedanta programabila 120-200Ohm, cat5/6/6A 4 pair
    					break;


	        }
  		}		
		/// <summary>
		/// The central-end list button. It is wired up only when the form is opened with mode 2.
		/// </summary>
		private void fb5_Click(object sender, System.EventArgs e)
  		{
      	int p=0;
     	int idx=AutoTestData.AutomaticSetup.vmmode;
   		if (AutoTestData.AutomaticSetup.vmmode==11)
			{
			switch(AutoTestData.AutomaticSetup.sysindmode)
			 {
               case 0: // cat5
					idx=30;
		               break;
               case 1:
               case 2:
               case 3:
               case 4:// cat3
					idx=28;
					break;
               case 5:
               case 6:
               case 7:
               case 8:// cat3
					idx=29;
		               break;
               case 9:// line rf
					idx=31;
					break;
               case 10:
               case 11:
               case 12:
					idx=32;
		               break;
              }
			}

		     switch(idx)
	        {
	         case 1: // 1 pair cat.1 100-as impedancia
			 case 2: // 1 pair cat.2 100-as impedancia
			 case 3: // 1 pair cat.3 100-as impedancia
			 case 4: // 1 pair cat.4 100-as impedancia
			 case 5: // 1 pair cat.5 100-as impedancia
			 case 6: // 1 pair cat.5e 100-as impedancia
			 case 7: // 1 pair cat.7 100-as impedancia
			 case 8: // 1 pair cat.7 120-as impedancia
			 case 10: // 1 pair cat.7 150-es impedancia
			 case 13: // 2pairPEC 150
			 case 14: // 2 pair cat.7 100-as impedancia
			 case 20: // 1 pair cat.1 150-es impedancia
			 case 21: // 1 pair cat.2 150-es impedancia
			 case 22: // 1 pair cat.3 150-es impedancia
			 case 23: // 1 pair cat.4 150-es impedancia
			 case 24: // 1 pair cat.5 150-es impedancia
			 case 25: // 1 pair cat.5e 150-es impedancia
			 case 26: // 2 pair cat.7 150-es impedancia
			 case 27: // 2 pair cat.7 150-es impedancia
			 case 28: // cat5 auxiliary
			 case 29: // cat3 auxiliary
			 case 31: // Line RF
			 case 32: // 4 pair cat.7A 100-as impedancia
			 case 33: // 4 pair cat.6A 100-as impedancia
			 case 34: // 4 pair cat.7 100-as impedancia
			 case 35: // 4 pair cat.6 100-as impedancia
			 case 101: // 1 pair cat.1 120-as impedancia
			 case 102: // 1 pair cat.2 120-as impedancia
			 case 103: // 1 pair cat.3 120-as impedancia
			 case 104: // 1 pair cat.4 120-as impedancia
			 case 105: // 1 pair cat.5 120-as impedancia
			 case 106: // 1 pair cat.5e120-as impedancia
			 case 107: // 1 pair cat.6 / cat.7 100-as impedancia
			 case 108: // 1 pair cat.6 / cat.7 120-as impedancia
			 case 114: // 2 pair cat.7 100-as impedancia dual
			 case 120: // 1 pair cat.1 1oo-as impedancia short channel
			 case 121: // 1 pair cat.2 1oo-as impedancia short channel
			 case 122: // 1 pair cat.3 1oo-as impedancia short channel
			 case 123: // 1 pair cat.4 1oo-as impedancia short channel
			 case 124: // 1 pair cat.5 1oo-as impedancia short channel
			 case 125: // 1 pair cat.5e 1oo-as impedancia short channel
			 case 126: // 1 pair cat.6A 1oo-as impedancia short channel
			 case 127: // 1 pair cat.7 1oo-as impedancia short channel
			 case 133: // 4 pair cat.5e 150-as impedancia
			 case 134: // 4 pair cat.6 150-as impedancia
			 case 135: // 4 pair cat.7 150-as impedancia
			 case 230: // 1 pair cat.7 1oo-as impedancia
			 case 231: // 1 pair cat.7 1oo-as impedancia
			 case 232: // 1 pair cat.7 1oo-as impedancia
			 case 233: // 1 pair cat.7 1oo-as impedancia
			 case 234: // 1 pair cat.7 1oo-as impedancia
			 case 235: // 1 pair cat.7 1oo-as impedancia
			 case 236: // 1 pair cat.7 1oo-as impedancia
			 case 237: // 1 pair cat.7 100-as impedancia automotive 7-akció
			 case 238: // 1 pair cat.7 100-as impedancia usb_2
			 case 239: // 1 pair cat.7 100-as impedancia usb_3
					if (modein==2) p=1;

					new ListResult(
						AutoTestData.AutoResults.ARFext_atC,
							num,p,8);
					break;
    		 case 12: // NYR optika
    		 case 30: // CAT5 Link
    			p=1;
				new ListResult(
						AutoTestData.AutoResults.ARFext_atC,
							num,p,reslstmode);
									 
	    		  break;
     		 case 9: // 1PEC 150
     		 case 11: // 1PEC 150-es impedancia
     		 case 15: // 1pairPCJ 120ohm
     		 case 16: // 1pairPCJ 120ohm eltavoli korbekottetessel
     		 case 17: // jack2-tfs eltavolitasa
    		  case 18: // jack3-ash eltavolitasa
    		  case 19: // jack4 eltavolitasa
     		 case 109: // 1pairPCJ 120ohm MicD
     		 case 110: // 1pairPCJ 120ohm eltavoli korbekottetessel MicD
     		 case 111: // jack2-tfs eltavolitasa MicD
    		  case 112: // jack3-ash eltavolitasa MicD
    		  case 113: // jack4 eltavolitasa MicD
     		 case 115: // 1PEC 120-as impedancia MicD
     		 case 116: // 2pairPEC 120-as impedancia MicD
     		 case 117: // 1pairPCJ 120-as impedancia 7A,6A
     		 case 118: // 1pairPCJ 120-as impedancia 6,5-5e
 			 case 128: // cablu cu impedanta programabila 120-200Ohm
 			 case 129: // cablu cu impedanta programabila 120-200Ohm, cat7/6/6A
    			 case 130: // cablu cu impedanta programabila 120-200Ohm, cat7 AWG24
 			 case 131: // cablu cu impedanta programabila 120-200Ohm, cat7A/6/6A AWG24
 			 case 132: // cablu cu impedanta programabila 120-200Ohm, cat5/6/6A 4 pair
					break;


	        }
   		}
  		private void ArrowLeftButton_Click(object sender, System.EventArgs e)
   		{

   			// A single click moves the cursor by xmode pixels and clamps it at 0. Double clicks
   			// are wired to the same handler, so they move it as well.
   			xcurpos-=xmode;
   			if (xcurpos<0) xcurpos=0;
  			setxcurpos();
    		DrawCur(xcurpos,Const.GRAPHCURSORPEN);
			// The second cursor is redrawn whenever a second graph is shown: when opened in mode
			// 2, for vmmode 12, and for vmmode 11 with sysindmode 0 or 9.
			if (modein==2 | AutoTestData.AutomaticSetup.vmmode==12 |
						 (AutoTestData.AutomaticSetup.vmmode==11 &
					      (AutoTestData.AutomaticSetup.sysindmode==0 | AutoTestData.AutomaticSetup.sysindmode==9)))
    		{
    		DrawCur2(xcurpos,Const.GRAPHCURSORPEN);
    		}
   		}

		private void ArrowRightButton_Click(object sender, System.EventArgs e)
   		{

   		xcurpos+=xmode;
   		// Clamped to windowmaxnx, the last pixel column of the graph.
   		if (xcurpos>windowmaxnx) xcurpos=windowmaxnx;
   		setxcurpos();
    	DrawCur(xcurpos,Const.GRAPHCURSORPEN);
    	if (modein==2 | AutoTestData.AutomaticSetup.vmmode==12 |
						 (AutoTestData.AutomaticSetup.vmmode==11 &
					      (AutoTestData.AutomaticSetup.sysindmode==0 | AutoTestData.AutomaticSetup.sysindmode==9)))    		{
    		DrawCur2(xcurpos,Const.GRAPHCURSORPEN);
    		}
   		}

		private void Cursor_Tick(object sender, System.EventArgs e)
    	{
    		// While the button is held, each tick moves the cursor 10 pixels plus a speed-up that
    		// grows by 10 each tick. Example: the steps are 10, 20, 30, and so on.
    		if (CurDir==0 && ArrowLeftButton.pressed2)
    		{
    		    xcurpos-=10;
     	  	    xcurpos-=CurSpeedUp;
     	  		CurSpeedUp+=10;
    			if (xcurpos<0) xcurpos=0;
   			}
    		if (CurDir==1 && ArrowRightButton.pressed2)
    		{
    		    xcurpos+=10;
    		    xcurpos+=CurSpeedUp;
     	  		CurSpeedUp+=10;
    			// Clamping keeps the accelerated move inside 0..windowmaxnx, so the index computed
    			// in setxcurpos stays below num.
    			if (xcurpos>windowmaxnx) xcurpos=windowmaxnx;
    		}
   			setxcurpos();
    		DrawCur(xcurpos,Const.GRAPHCURSORPEN);
    		if (modein==2 | AutoTestData.AutomaticSetup.vmmode==12 |
						 (AutoTestData.AutomaticSetup.vmmode==11 &
					      (AutoTestData.AutomaticSetup.sysindmode==0 | AutoTestData.AutomaticSetup.sysindmode==9)))    		
				{
    			DrawCur2(xcurpos,Const.GRAPHCURSORPEN);
    			}
    	}
    	private void ArrowRightButton_MouseDown(object sender, MouseEventArgs e)
    	{
			CursorTimer.Enabled=true;
    		CurDir=1;
    	}

		private void ArrowRightButton_MouseUp(object sender, MouseEventArgs e)
    	{
			CursorTimer.Enabled=false;
    		// Releasing the button resets the acceleration, so the next hold starts slowly again.
    		CurSpeedUp=0;
    	}
		private void ArrowLeftButton_MouseDown(object sender, MouseEventArgs e)
    	{
			CursorTimer.Enabled=true;
    		CurDir=0;
    	}

		private void ArrowLeftButton_MouseUp(object sender, MouseEventArgs e)
    	{
			CursorTimer.Enabled=false;
    		CurSpeedUp=0;
    	}
		private void gresb_MouseDown(object sender, MouseEventArgs e)
    	{
			if (e.Button==MouseButtons.Left)
			{
    		// The click's X coordinate is used directly as the cursor pixel. It is not clamped, so
    		// it relies on the click falling inside the graph box.
    		xcurpos=(int)((float)e.X);
   			setxcurpos();
    		DrawCur(xcurpos,Const.GRAPHCURSORPEN);
    		if (modein==2 | AutoTestData.AutomaticSetup.vmmode==12 |
						 (AutoTestData.AutomaticSetup.vmmode==11 &
					      (AutoTestData.AutomaticSetup.sysindmode==0 | AutoTestData.AutomaticSetup.sysindmode==9)))    		{
    		DrawCur2(xcurpos,Const.GRAPHCURSORPEN);
    		}

			}

    	}
     	private void gresb2_MouseDown(object sender, MouseEventArgs e)
    	{
			if (e.Button==MouseButtons.Left)
			{
    		// Both graphs share one cursor position, so a click on the left graph moves the cursor
    		// on both.
    		xcurpos=(int)((float)e.X);
   			setxcurpos();
    		DrawCur(xcurpos,Const.GRAPHCURSORPEN);
    		if (modein==2 | AutoTestData.AutomaticSetup.vmmode==12 |
						 (AutoTestData.AutomaticSetup.vmmode==11 &
					      (AutoTestData.AutomaticSetup.sysindmode==0 | AutoTestData.AutomaticSetup.sysindmode==9)))    		{
    		DrawCur2(xcurpos,Const.GRAPHCURSORPEN);
    		}

			}

    	}
	}
}
