/*
 * Builds a bridge measurement form that lays out a grid of result labels, runs a ten-step
 * measurement sequence and turns each step's stored values into text. The constructor switches on
 * @var.dir_type: case 1 prepares a live run, case 0 loads a .res file and displays it, and case 2
 * loads a file and exports it as CSV or HTML/PDF lines before closing. StartMeas sets BridgeCmd
 * for the current meascounter step, and ShowRes fills resVal for a step. megJelenit must run
 * before ShowRes because it creates the labels ShowRes writes to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorroDor
{
    class AutoQuick : BrMeasForm
    {
        /// <summary>
        /// resName holds ten heading labels. resVal holds fifteen value cells: 0-11 form four rows
        /// of three (DC, AC, Iso, C), and 12-14 hold the capacitance ratio, percent difference and
        /// which side is larger.
        /// </summary>
        private Label[] resName = new Label[10];
        private Label[] resVal = new Label[15];
        
        private const int MEASTIME = 47;
        private const int RESSIZE = 15;
        private const int LASTMEASQ = 10;
        
        /// <summary>
        /// Capacitance from step 8, kept so step 9 can compare against it.
        /// </summary>
        private float Cae;
        
public AutoQuick()
{
    // Receives an extra string through the ref parameter of sdoc and is passed on to docsline in
    // the same call.
    string csvsor = "";
    lastmeas = LASTMEASQ;
    switch (@var.dir_type)
    {
        case 1:
        BSetup.LastMeas = LASTMEASQ;
        megJelenit();
        InitLoop(true, true, 610, 200, true);
        setmtxt(true, false);
        InitBridgeCmd(MsgWin.Hwnd);
        break;
        case 0:
        if(dispres() == true) {
        for(int i = 0; i < BSetup.LastMeas; i++) {
          ShowRes(i, false);
           }
        
           }
        
        break;
        case 2:
        // If the result file cannot be loaded, the form closes and construction stops.
        if(dispres() == false ) {
          esc_Click(null, null);
          return;
        }
        buttonsunvisible();
        if(@var.setupdocument.Setup)
            {
            setupdocu(1, 9, 8, false);
           docloop();
            }
          else
            {
            setupdocu(0, 9, 8, false);
             }
       if(@var.doctype.CsvType)
          {
        for(int i = 0; i < BSetup.LastMeas; i++)
             {
             ShowRes(i, true);
              }

        docsline(0, " ", resName[0].Text, resName[1].Text, resName[2].Text);
        // C# evaluates arguments left to right, so the trailing csvsor already holds what the ref
        // sdoc call just wrote.
        docsline(1, resName[3].Text, sdoc(resVal[0].Text), sdoc(resVal[1].Text), sdoc(resVal[2].Text, ref csvsor), csvsor);
        docsline(2, resName[4].Text, sdoc(resVal[3].Text), sdoc(resVal[4].Text), sdoc(resVal[5].Text, ref csvsor), csvsor);
        docsline(3, resName[5].Text, sdoc(resVal[6].Text), sdoc(resVal[7].Text), sdoc(resVal[8].Text, ref csvsor), csvsor);
        docsline(4, resName[6].Text, sdoc(resVal[9].Text), sdoc(resVal[10].Text), sdoc(resVal[11].Text, ref csvsor), csvsor);
        docsline(5, resName[7].Text, " ");
        docsline(6, resName[8].Text, resName[9].Text);
        docsline(7, sdoc(resVal[12].Text), sdoc(resVal[13].Text, ref csvsor), csvsor,  resVal[14].Text);
         }

       // When Graphics is set, a "<<<1" line is written first, and j shifts every table row down
       // by one.
       if(@var.doctype.HtmlType | @var.doctype.PdfType)
        {
        for(int i = 0; i < BSetup.LastMeas; i++)
           {
             ShowRes(i, false);
            }
           int j = 0;
           if(@var.setupdocument.Graphics)
             {
              docline(j++, "<<<1", "");
             }
        docline(j++, " ", resName[0].Text, resName[1].Text, resName[2].Text);
        docline(j++, resName[3].Text, resVal[0].Text, resVal[1].Text, resVal[2].Text);
        docline(j++, resName[4].Text, resVal[3].Text, resVal[4].Text, resVal[5].Text);
        docline(j++, resName[5].Text, resVal[6].Text, resVal[7].Text, resVal[8].Text);
        docline(j++, resName[6].Text, resVal[9].Text, resVal[10].Text, resVal[11].Text);
        docline(j++, resName[7].Text, " ");
        docline(j++, resName[8].Text, resName[9].Text);
        docline(j, resVal[12].Text, resVal[13].Text, resVal[14].Text, "");
        }
        // In export mode the form only converts the file, so it closes straight after output.
        docprscreen();
        esc_Click(null, null);
        break;
       }
      } 
 
private bool dispres()
{
  startstopButton.Visible = false;
  if(loadResBin(@var.dir_filename + ".res") == false)
      {
         return false;
      }
 megJelenit();
 InitLoop(true, false, 610, 200, false);
  return true;
}
 private void setmtxt( bool fb2enable, bool run )
  { 
   if (run)
   { 
   hideLoop();
   dispStartStop(Txttype.Progress); 
   }
   else
   {
   dispLoop(fb2enable, true);
   dispStart(BSetup.manloop, Txttype.OpenFar);
   }
  }
private void megJelenit()
    {
       
     Name = "autoquick";
     resName[0] = CreateLabel("ab", 14F, txt.ab_STR, 1, 150, 50); 
     resName[1] = CreateLabel("ae", 14F, txt.aE_AE_STR, 1, 310, 50); 
     resName[2] = CreateLabel("be", 14F, txt.bE_BE_STR, 1, 470, 50); 
     resName[3] = CreateLabel("dc", 14F, txt.DCSTR, 1, 58, 80);
     resName[4] = CreateLabel("ac", 14F, txt.ACSTR, 1, 58, 110);
     resName[5] = CreateLabel("is", 14F, txt.IsoSTR, 1, 58, 140);
     resName[6] = CreateLabel("cc", 14F, txt.C_STR, 1, 58, 170);
     resName[7] = CreateLabel("cb", 14F, txt.CAPACBALANCESTR, 1, 310, 220);
     resName[8] = CreateLabel("ce", 14F, txt.CaE_PER_CbE_STR, 1, 150, 240); 
     resName[9] = CreateLabel("bal", 14F, txt.BALANCESTR, 1, 310, 240);
     manopen = CreatePicFromFile("q1", "bridge\\open3.bmp", 545, 60);
     autoopen = CreatePicFromFile("q1b", "bridge\\open2.bmp", 545, 60);
     int k = 0;
     int xp = 75;
     int yp = 80;
     // Cells advance 160 pixels across (75, 235, 395), then wrap to the next row 30 pixels lower;
     // k 0-2 land at y 80, 3-5 at 110, 6-8 at 140 and 9-11 at 170.
     while(k < 15)
        {
        resVal[k] = CreateLabel1("rz", 16F, "", 1, xp, yp);
        resVal[k].BackColor = Const.HEADBGCOLOR;
        resVal[k].ForeColor = Const.INVERZFORECOLOR;
        resVal[k].ClientSize = new Size(150, 26);
        if (xp == 395)
         {
          xp = 75;
          yp += 30;
          }
        else
           {
           xp += 160;
            }
         // After k 11, yp would be 200; it jumps to 270 so the last three cells sit under the
         // headings placed at y 220 and 240.
         if (k == 11)
          {
            yp = 270;
          }
         k++;
           }
            
        ValidRes = false;
        ResultNotSaved = false;
        }

protected override void bfb2_Click(object sender, EventArgs e)
        {
        setgloballoop();
        setmtxt(true, false);
      }

protected override void startstop_Click(object sender, EventArgs e)
      {
       if(MeasRunning)
           {
         StopMeas();
         }
         else
         {
         // Starting clears all fifteen cells so values from an earlier run are not mixed with new
         // ones.
         for(int i = 0; i < RESSIZE; i++)
            {
            resVal[i].Text = "";
           }
         RestTimer_ON(MEASTIME);
         setmtxt(false, true);
         NewBMeas();
        }
      }
      
public override void StopMeas()
    {
        CableDischarge(300);
        RefreshMSetup();
        Delay.Enabled = false;
        Delay.Interval = 0;
        MeasRunning = false;
        MeasCmd.cmd = 1;
        SendMeasCmd(MeasCmd);
        startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
        setmtxt(true, false);
        RestTimer_OFF();
     }
      
 /// <summary>
 /// Each step sets only the fields that change, so BridgeCmd keeps earlier values: step 4 changes
 /// only volt and keeps meas 22 from step 3, and step 6 keeps meas 19 from step 5. mm is true only
 /// at steps 0, 5 and 7.
 /// </summary>
 public override void StartMeas()
      {
      bool mm = false;
        switch(meascounter)
           {
          case 0:
           setHWloop(1);
           setMeas(Meastype.Volt);
           BridgeCmd.meas = 1;
           mm = true;
           break;
           case 1:
            BridgeCmd.meas = 2;
           break;
           case 2:
            BridgeCmd.meas = 3;
           break;
           case 3:    
           setMeas(Meastype.Iso);
           BridgeCmd.meas = 22;
            break;
           case 4:
           BridgeCmd.volt = 2;  
           break;
   
           case 5:
           BridgeCmd.meas = 19;
           BridgeCmd.volt = 10;
           mm = true;
           break;
           case 6:
           BridgeCmd.volt = 2; 
           break;
           case 7:
            setMeas(Meastype.Capac);
           BridgeCmd.meas = 19;
           mm = true;
           break;
           case 8:
            BridgeCmd.meas = 23;
           break;
           case 9:
             BridgeCmd.meas = 24;
           break;
            }
            HWStart(mm);
       }
     
protected override void ShowRes(int mc, bool csv)
  {
  float[] TLoc = new float[3];
 
 // Both stay 0 under a manual loop and are 0.5 otherwise; they are passed to capcalc for steps 7
 // and 8 (CaE) and steps 8 and 9 (CbE).
 float CaE = 0F;
 float CbE = 0F; 
 if(BSetup.manloop == false)
      {
      CaE = 0.5F;
      CbE = 0.5F;
       }
       
     // Steps 3 to 5 write nothing; their readings are only used through step 6.
     switch (mc)
     {
      case 0:
      case 1:
      case 2:
      // Steps 0-2 fill the DC row from a1 and the AC row, three cells later, from a2.
      resVal[mc].Text = ResS[mc].a1.ToString("0.0 ") + txt.GetText(txt.VOLTSTR);
      resVal[mc+3].Text = ResS[mc].a2.ToString("0.0 ") + txt.GetText(txt.VOLTSTR);
      break;      
      case 6:
      Rcalc(5, ref ISO, true);
      IsoCalculator(Rcalc(3, ref FaE, ref FbE, true));
      resVal[6].Text = displayMohm(ISO); 
      resVal[7].Text = displayMohm(RAE); 
      resVal[8].Text = displayMohm(RBE); 
      break;
      case 7:
      TLoc[1] = capcalc(ResS[mc].a1, ResS[mc].a2, ResS[mc].b1, ResS[mc].b2, ResS[mc].c1, CaE);
      resVal[mc+2].Text = dispCap(TLoc[1]);
      break;
      case 8:
      // Cae is reset to 0.5 so that a result outside (0.5, CAPMAX) leaves a value that fails the
      // step 9 test, which then shows "---".
      Cae = 0.5F;
      TLoc[1] = capcalc(ResS[mc].a1, ResS[mc].a2, ResS[mc].b1, ResS[mc].b2, ResS[mc].c1, CbE);
      resVal[mc+2].Text = dispCap(TLoc[1]);
      if((TLoc[1] > 0.5F)&&(TLoc[1] < CAPMAX))
          {
          Cae = TLoc[1];
          }
      break;
      case 9:
      TLoc[1] = capcalc(ResS[mc].a1, ResS[mc].a3, ResS[mc].b1, ResS[mc].b3, ResS[mc].c1, CbE);
      resVal[mc+2].Text = dispCap(TLoc[1]);
             // Example: Cae 2.0 and step 9 value 1.6 give a ratio of 1.25 and a difference of
             // 2*0.4/3.6, about 0.222, shown as 22.2 % by the P1 format.
             if((Cae > 0.5F)&&(TLoc[1] > 0.5F)&&(TLoc[1] < CAPMAX))
               {
                TLoc[2] = Cae / TLoc[1];
                resVal[12].Text = TLoc[2].ToString("F2");
                TLoc[2] = 2 * Math.Abs(Cae - TLoc[1]) / (Cae + TLoc[1]);
                resVal[13].Text = TLoc[2].ToString("P1");
               if(Cae > TLoc[1])
                  {
                   resVal[14].Text = txt.GetText(txt.Ca_E_STR) + " > " + txt.GetText(txt.Cb_E_STR);
                  }
                  else
                  {
                  resVal[14].Text =  txt.GetText(txt.Cb_E_STR) + " > " + txt.GetText(txt.Ca_E_STR);
                  }
                 }
               else
                  {
                   resVal[12].Text = "---";
                   resVal[13].Text = "---";
                   resVal[14].Text = "---";
                 }
           break;
      default:
      break;
      }
   }
}}
