/*
 * Measures the resistance of the test leads through the bridge and stores it as the lead
 * calibration. The first Start moves from init to basic and shows the connection instructions. The
 * next Start runs lastmeas bridge measurements, with StartMeas choosing each step's mode from
 * meascounter and ShowRes solving the lead resistances after the third and sixth results. Reaching
 * ready saves to @var.TlCal and to flash only when the sequence completed and every reading passed
 * abetest.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;


namespace DorroDor
{
	internal class TestLeadCal : BrMeasForm
	{
		/// <summary>
		/// Upper limit for a single reading, in the same unit as ra, which is displayed multiplied
		/// by 1000 as mΩ.
		/// </summary>
		private const int MAXLEADR = 6;
		private const int RESSIZE = 6;
		private enum st {basic,meas,ready,init};
		private string mohm=" m"+txt.GetText(txt.OHMSTR);


		private int meastime=50; 


		private Label[] resName=new System.Windows.Forms.Label[RESSIZE];
		private Label[] resVal=new System.Windows.Forms.Label[RESSIZE];
		private PictureBox kabel;
		private Label ab;
		private Label pb;
		private st measStatus=st.init;

		private float ra,rb,re;
		private float pra,prb,pre;
		/// <summary>
		/// Cleared by abetest when a reading exceeds MAXLEADR, set again at each Start, and
		/// required for saving.
		/// </summary>
		private bool calhato;
		private float[] caladat=new float[6];
		/// <summary>
		/// Must be final before megJelenit runs, because it decides whether the passive-bridge
		/// heading is created.
		/// </summary>
		private bool passive=true; 

		public TestLeadCal()
		{
			Name="TLC";


			saveButton.Enabled=false;
            
            DisableInfo();
			
			if (@var.options.PassiveBridge)
			{
				// With the passive bridge there are six steps, three active and three passive;
				// otherwise there are three, and the passive values stay zero.
				lastmeas=6;
			}
			else 
			{
				meastime=6;
				lastmeas=3;
				pra=0.0f;
				prb=0.0f;
				pre=0.0f;
				passive=false;
			}
			megJelenit();
			InitBridgeCmd(MsgWin.Hwnd);
			setmstat(st.init);

		}
		private void SaveTSC()
		{
			@var.TlCal.ra=ra;
			@var.TlCal.rb=rb;
			@var.TlCal.re=re;
			@var.TlCal.pra=pra;
			@var.TlCal.prb=prb;
			@var.TlCal.pre=pre;
			// Writes six floats in the order ra, rb, re, pra, prb, pre, 4 bytes each through
			// BinaryWriter; any reader must use the same order.
			using (FileStream stream = File.Create("\\FlashDisk\\CalData\\leadcal.dat"))
			{
				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					writer.Write(ra);
					writer.Write(rb);
					writer.Write(re);
					writer.Write(pra);
					writer.Write(prb);
					writer.Write(pre);
					writer.Close();
				}
			}
			// Appends a readable copy of the same values in mΩ; the StreamWriter is opened with
			// append set to true.
			using (StreamWriter sw = new StreamWriter("\\FlashDisk\\CalData\\\\leadcal.dat",true))
			{
				sw.WriteLine(""); 
				sw.WriteLine("results:"); 
				sw.WriteLine((ra*1000).ToString("F0") + " mOhm");
				sw.WriteLine((rb*1000).ToString("F0") + " mOhm");
				sw.WriteLine((re*1000).ToString("F0") + " mOhm");
				sw.WriteLine((pra*1000).ToString("F0") + " mOhm");
				sw.WriteLine((prb*1000).ToString("F0") + " mOhm");
				sw.WriteLine((pre*1000).ToString("F0") + " mOhm");
				sw.Close();
			}


		}

		private void setmstat(st stat)
		{
			measStatus=stat;
			switch (stat)
			{
				case st.init:
					startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
					break;
				case st.basic:
					startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
					dispStart(true,Txttype.JoinABG);
					for (int i=0;i<lastmeas;i++)
					{
						resName[i].Visible=false;
						resVal[i].Visible=false;
						resVal[i].Text="";
					}
					ValidRes=false;
					break;
				case st.meas:
					RestTimer_ON(meastime);
					dispStartStop(Txttype.Off);
					for (int i=0;i<lastmeas;i++)
					{
						resVal[i].Text="";
					resVal[i].Visible=true;
					resName[i].Visible=true;
					}
					break;
				case st.ready:
					RestTimer_OFF();
					startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
					// Saves only when calhato holds and meascounter has reached lastmeas.
					if (calhato && meascounter==lastmeas)
					{
						SaveTSC();
					}
					break;
			}
		}

		protected override void startstop_Click(object sender, EventArgs e)
		{
			if (MeasRunning)
			{
				StopMeas();
			}
			else 
			{
				// The first Start only shows the connection instructions; measurement begins on
				// the next press.
				if (measStatus==st.init)
				{
					setmstat(st.basic);
				}
				else 
				{
					setmstat(st.meas);
					calhato=true;
					NewBMeas();
				}
			}
		}
		public override void StopMeas()
		{
			MeasRunning=false;
			MeasCmd.cmd=(short)Const.MEASCMD.STOP;
			SendMeasCmd(MeasCmd);
			setmstat(st.ready);

		}
		public override  void StartMeas()
		{
			switch (meascounter)
			{
				// Voltage and gains are set only on the first step; later steps change just the
				// measurement mode and keep those settings.
				case 0:
					BridgeCmd.meas=(short)Meast.LL;
					BridgeCmd.volt=2;
					BridgeCmd.cgain=1;
					BridgeCmd.vgain=1;
					break;
				case 1:
					BridgeCmd.meas=(short)Meast.LR; 
					break;
				case 2:
					BridgeCmd.meas=(short)Meast.RL; 
					break;   
				case 3:
					BridgeCmd.meas=(short)Meast.LLP;
					break;
				case 4:
					BridgeCmd.meas=(short)Meast.LRP; 
					break;
				case 5:
					BridgeCmd.meas=(short)Meast.RLP; 
					break;
			}
			bresix=0;
			// The sequence number is increased for every command sent.
			BridgeCmd.sn++;
			SendMeasCmd(BridgeCmd);
		}
		protected override void ShowRes(int mc, bool csv)
		{
			resVal[mc].Text="*";
			switch (mc) 
			{
				case 0 :
					break;
				case 1 :
					break;
				case 2:
					float ab,ae,be;
            
					ab=System.Math.Abs(ResS[0].a1/ResS[0].a2);
					NANtest(ref ab);
					ae=System.Math.Abs(ResS[1].a1/ResS[1].a2);
					NANtest(ref ae);
					be=System.Math.Abs(ResS[2].a1/ResS[2].a3);
					NANtest(ref be);
					
					if (abetest( ab, ae, be,0))
					{
						// The three readings are treated as sums of pairs, ab = ra+rb, ae = ra+re
						// and be = rb+re, so re = (ae+be-ab)/2. Example: ab 0.3, ae 0.4 and be 0.5
						// give re 0.3, ra 0.1 and rb 0.2, shown as 300, 100 and 200 mΩ. Negative
						// results are clamped to zero.
						re=((ae+be)-ab)/2.0f;
						if (re<0)  re=0.0f;
						ra=ae-re;
						if (ra<0) ra=0.0f;
						rb=be-re;
						if (rb<0) rb=0.0f;
						resVal[0].Text="= "+(ra*1000).ToString("F0")+mohm;
						resVal[1].Text="= "+(rb*1000).ToString("F0")+mohm;
						resVal[2].Text="= "+(re*1000).ToString("F0")+mohm;
					}
					break;
				case 3:
					break;
				case 4:
					break;
				case 5:
					// The passive readings take a1 directly, without the ratio and NANtest used
					// for the active readings, then go through the same pair-sum solve.
					ab=ResS[3].a1;
					ae=ResS[4].a1;
					be=ResS[5].a1;
					
					if ( abetest( ab, ae, be,3))
					{
						pre=((ae+be)-ab)/2.0f;
						if (pre<0)  pre=0.0f;
						pra=ae-pre;
						if (pra<0) pra=0.0f;
						prb=be-pre;
						if (prb<0) prb=0.0f;
						resVal[3].Text="= "+(pra*1000).ToString("F0")+mohm;
						resVal[4].Text="= "+(prb*1000).ToString("F0")+mohm;
						resVal[5].Text="= "+(pre*1000).ToString("F0")+mohm;
					}

					break;
			}
		}

		private bool abetest(float ab,float ae, float be,int startindex)
		{
			bool retval=true;
			// The non-short-circuit OR evaluates all three comparisons. When a reading is over the
			// limit, each usable reading is split evenly over its two leads (×500 = ×1000/2); e.g.
			// ab 0.3 with another reading too high shows 150 mΩ for Ra and Rb and ??? for Re.
			if (( ab>MAXLEADR)  |  (ae>MAXLEADR)  |  (be>MAXLEADR))
			{
				calhato=false;
				{
					retval=false;
					if (ab>MAXLEADR)
					{
						if (ae>MAXLEADR)
						{
							resVal[startindex].Text=" ??? ";
							if (be>MAXLEADR)
							{
								resVal[1+startindex].Text=" ??? ";
								resVal[2+startindex].Text=" ??? ";
							}
							else
							{
								resVal[1+startindex].Text="= "+(be*500).ToString("F0")+mohm;
								resVal[2+startindex].Text="= "+(be*500).ToString("F0")+mohm;
							}
						}
						else
						{
							if (be>MAXLEADR)
							{
								resVal[startindex].Text="= "+(ae*500).ToString("F0")+mohm;
								resVal[1+startindex].Text=" ??? ";
								resVal[2+startindex].Text="= "+(ae*500).ToString("F0")+mohm;
							}
						}

					}
					else
					{
						resVal[startindex].Text="= "+(ab*500).ToString("F0")+mohm;
						resVal[1+startindex].Text="= "+(ab*500).ToString("F0")+mohm;
						resVal[2+startindex].Text=" ??? ";
					}
				
				}
			}

			return retval;
		}


		private void megJelenit()
		{
			manjoin=CreatePicFromFile("q2","bridge2\\short2.bmp",p3x,49);
			kabel=CreatePicFromFile("k1","bridge2\\2wg_cal_t.bmp",224,49);  
			BSetup.bridgemode=(short)joinmode.JOIN_P3;
			displayBridge();
			writeBAE(kabel);
			ab=CreateLabel1("a",14f,txt.GetText(txt.ACTIVEBRIDGESTR),0,175,285);
			if (passive)
			{
				pb=CreateLabel1("a",14f,txt.GetText(txt.PASSIVEBRIDGESTR),0,375,285);
			}
			
			// Builds two columns of three rows. The first column is at x 200 with y 331, 354 and
			// 377; at res 3, x becomes 400 and y restarts at 331, overwriting the step just added.
			int res=0,x=200,y=308;
			for (;res<=5;res++)
			{
				y=y+23;
				if (res==3) 
				{
					x=x+200;
					y=331;   // 308+23
				}
				resName[res]=CreateLabel1("n"+res.ToString("0"),14f,"WWWW",2,x-4,y);
				resVal[res]=CreateLabel1("r"+res.ToString("0"),14f,"",0,x,y);
				resVal[res].ClientSize=new System.Drawing.Size(160,20);
			}
			resName[0].Text=txt.GetText(txt.Ra_STR);
			resName[1].Text=txt.GetText(txt.Rb_STR);
			resName[2].Text=txt.GetText(txt.RESTR);
			resName[3].Text=txt.GetText(txt.Ra_STR);
			resName[4].Text=txt.GetText(txt.Rb_STR);
			resName[5].Text=txt.GetText(txt.RESTR);
			for (res=0;res<6;res++) SetLabelSize(resName[res]);
			// The stored calibration values are shown until a new run replaces them.
			resVal[0].Text="= "+(@var.TlCal.ra*1000).ToString("F0")+mohm;
			resVal[1].Text="= "+(@var.TlCal.rb*1000).ToString("F0")+mohm;
			resVal[2].Text="= "+(@var.TlCal.re*1000).ToString("F0")+mohm;
			resVal[3].Text="= "+(@var.TlCal.pra*1000).ToString("F0")+mohm;
			resVal[4].Text="= "+(@var.TlCal.prb*1000).ToString("F0")+mohm;
			resVal[5].Text="= "+(@var.TlCal.pre*1000).ToString("F0")+mohm;
			// Rows beyond lastmeas are hidden, so units without the passive bridge show only the
			// first column.
			for (res=lastmeas;res<6;res++)
			{
				resName[res].Visible=false;
				resVal[res].Visible=false;
			}
			ValidRes=false;
			ResultNotSaved=false;
		}
	}
}
