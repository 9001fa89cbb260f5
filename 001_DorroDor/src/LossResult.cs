/*
 * Shows measured loss from AutoTestData.AutoResults against frequency, with tolerance steps, an
 * optional calculated curve and a movable cursor readout. The constructor picks a measurement mode
 * from vmmode (remapped through sysindmode when vmmode is 11) and sets the frequency plan freq,
 * step, num and freqdiv. It then turns ARLoss, and ARLossCalc where used, into per-column pixel
 * rows, builds per-column tolerance rows from the limit tables and draws the result. setxcurpos
 * turns the cursor column xcurpos into a point index and fills the readout labels; the arrow
 * buttons, their repeat timer and the graph mouse handlers only move xcurpos, then call it and
 * redraw the cursor. The List buttons open ListResult on the loss arrays, and in document mode the
 * constructor itself prints, lists, closes and releases its labels through finishclass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
    /// <summary>
    /// A new instance is built for each display: the constructor computes, draws and wires every
    /// handler, and in document mode it also closes the form before it returns.
    /// </summary>
    class LossResult : DorroDor.MeasForm

    {
        /// <summary>
        /// Direction for Cursor_Tick: 0 moves left, 1 moves right. Each arrow's MouseDown sets it,
        /// so the button held last decides.
        /// </summary>
        int CurDir = 1;
        /// <summary>
        /// The per-column arrays have 600 slots, the largest maxnx; in the 300-column layouts only
        /// the first half is filled and drawn.
        /// </summary>
        short[]         motoreloss = new Int16[600];
        short[]         motoredat = new Int16[600];
        /// <summary>
        /// Indexed by point rather than column, so fb4_Click can list it with num entries.
        /// </summary>
        short[]         motorelosspt = new Int16[600];

        /// <summary>
        /// Pixel rows per graph column: dat for the measured loss, dat2 for ARLossCalc in the
        /// layouts that draw a second curve.
        /// </summary>
        short[] dat = new Int16[600];
        short[] dat2 = new Int16[600];
        
        /// <summary>
        /// Per-column tolerance rows built by the step-fill loops below. toldatu holds the upper
        /// limit and toldatd the lower one; columns past the last breakpoint keep the default 0.
        /// </summary>
        short[] toldatu = new Int16[600];
        short[] toldatd = new Int16[600];
        /// <summary>
        /// Breakpoint tables from the limit arrays: losstolndat holds the breakpoint n value, the
        /// other two hold pixel rows. Only 12 of the 13 entries are read, and a 0 in losstolndat
        /// ends the list.
        /// </summary>
        short[] losstoldatu = new Int16[13];
        short[] losstoldatd = new Int16[13];
        short[] losstolndat = new Int16[13];
        
        /// <summary>
        /// Repeats cursor moves while an arrow button is held; it is enabled on MouseDown and
        /// disabled on MouseUp.
        /// </summary>
        private System.Windows.Forms.Timer CursorTimer;

        /// <summary>
        /// Axis labels under the graph. The ...2 set is created only for the second graph of the
        /// two-graph layout, and finishclass releases it.
        /// </summary>
        Label xndimenzio;
        Label xnvalmin;
        Label xnvalmax;
        Label curconstl;
        Label xndimenzio2;
        Label xnvalmin2;
        Label xnvalmax2;
        
        
        /// <summary>
        /// Cursor readout: curvarl shows the frequency, curvarl1 the measured loss and curvarl2 the
        /// calculated loss. curvarl2 exists only in the layouts that create it.
        /// </summary>
        Label curvarl;
        Label curvarl1;
        Label curvarl2;
     

        /// <summary>
        /// Captions over the two graphs, created only in case 31 and case 12 and hidden when a
        /// single graph is shown.
        /// </summary>
        Label resatc;
        Label resatr;
        
        /// <summary>
        /// Reference-level labels. Case 12 fills in the values; case 31 shows only the text.
        /// </summary>
        Label refm;
        Label refs;

        
        
        
        /// <summary>
        /// Static, so a value set by one instance stays for the next. Cases set it to 1, 11 or 21
        /// before it reaches ListResult; a measmode with no case keeps the old value.
        /// </summary>
        static int reslstmode=21;
     
        /// <summary>
        /// Axis range passed to DrawXYGraphBox. These are static and are overwritten by every case
        /// that draws.
        /// </summary>
        static int minx, maxx, miny, maxy;
        /// <summary>
        /// maxnx is the column count (600, or 300 in the two-graph layout), and windowmaxnx is
        /// maxnx - 1, the last column index used when mapping points onto columns.
        /// </summary>
        static int maxnx; 
        static int windowmaxnx;
        /// <summary>
        /// Every case sets xmode to 1, so the cursor moves, snaps and clamps in single columns.
        /// </summary>
        static int xmode;
        /// <summary>
        /// The frequency plan: point i has raw frequency freq + step * i, and dividing by
        /// AutoTestData.freqdiv gives the value shown on the axis and in the readout. num is the
        /// point count.
        /// </summary>
        int freq, step, num;
        /// <summary>
        /// Column-to-point divisor selector: 1 maps 600 columns onto num points, and any other
        /// value uses a 300-column divisor.
        /// </summary>
        int wmode;
        /// <summary>
        /// 0 means no calculated curve. It is set from motoresetup.fref while the columns are built
        /// and selects the eloss coefficient break and the extra labels and list.
        /// </summary>
        Int16 italymode = 0;
        /// <summary>
        /// Extra columns added per timer tick. It grows by 10 on every tick and goes back to 0 on
        /// MouseUp.
        /// </summary>
        int CurSpeedUp;
		
        /// <summary>
        /// mode 2 selects the 300-column layout in most cases. Case 31 forces it to 1, and case 12
        /// replaces it according to vsetbuttonnum.
        /// </summary>
        public LossResult(int mode)
        {	
			wmode = mode;
            // docmode stays false for interactive use; only the document branch at the end sets it
            // true, and fb2_Click reads it for button 1.
            AutoTestData.docmode = false;
            ValidRes = true;
         
            int measmode;
            int ax;
            int vl;
            int vr;
            int x;
            float asd;
            int asdf;
                      
            this.Name = txt.GetText(txt.LOSSSTR);
            HeadMenu.Text = txt.GetText(txt.LOSSSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = true;
            helpButton.Enabled = false;
            
            // measmode starts as vmmode. When vmmode is 11 it is remapped so that the switch below
            // reuses the drawing of another mode. A sysindmode outside 0 to 12 leaves it at 11,
            // which has no case below, so nothing is drawn.
            measmode = AutoTestData.AutomaticSetup.vmmode;
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                // sysindmode 1 to 8 reach case 28 or 29 directly, so freqdiv is set here to 2000,
                // because those two cases do not set it. 0 and 9 go to the dfdi plan, and 10 to 12
                // go through 32 to case 29 with freqdiv 8625.
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:  //f05
                        {
                            measmode = 30;
                            freq = 400;
                            step = 200;
                            num = 35;
                            break;
                        }

                    case 1:  //f1
                        {
                            AutoTestData.freqdiv = 2000;
                            measmode = 28;
                            break;
                        }
                    case 2:
                        {
                            AutoTestData.freqdiv = 2000;
                            measmode = 28;
                            break;
                        }
                    case 3:
                        {
                            AutoTestData.freqdiv = 2000;
                            measmode = 28;
                            break;

                        }
                    case 4:
                        {
                            AutoTestData.freqdiv = 2000;
                            measmode = 28;
                            break;

                        }
                    case 5:  //f2
                        {
                            AutoTestData.freqdiv = 2000;
                            measmode = 29;
                            break;
                        }
                    case 6:
                        {
                            AutoTestData.freqdiv = 2000;
                            measmode = 29;
                            break;
                        }

                    case 7:
                        {
                            AutoTestData.freqdiv = 2000;
                            measmode = 29;
                            break;

                        }
                    case 8:
                        {
                            AutoTestData.freqdiv = 2000;
                            measmode = 29;
                            break;
                        }
                    case 9:   //f05v2
                        {
                            // A single point at sysindfreq with step 0, so case 31 gives minx
                            // equal to maxx.
                            measmode = 31;
                            freq = AutoTestData.AutomaticSetup.sysindfreq;
                            step = 0;
                            num = 1;
                            break;
                        }

                    case 10:   //f2
                        {
                            measmode = 32;
                            break;
                        }
                    case 11:   //f2
                        {
                            measmode = 32;
                            break;
                        }
                    case 12:   //f2
                        {
                            measmode = 32;
                            break;

                        }

  
                }
            }        
            
            // Both arrow buttons sit below the graph. Click steps the cursor once, and MouseDown
            // and MouseUp start and stop the repeat timer.
            ArrowLeftButton.Enabled = true;
            ArrowLeftButton.Visible = true;
            ArrowLeftButton.Location = new Point(663, 366);
            // Click and DoubleClick share one handler, so either event steps the cursor by xmode.
            ArrowLeftButton.DoubleClick += new System.EventHandler(ArrowLeftButton_Click);
            ArrowLeftButton.Click += new System.EventHandler(ArrowLeftButton_Click);
            ArrowLeftButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArrowLeftButton_MouseDown);
            ArrowLeftButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ArrowLeftButton_MouseUp);

            ArrowRightButton.Enabled = true;
            ArrowRightButton.Visible = true;
             ArrowRightButton.Location = new Point(745, 366);
            ArrowRightButton.DoubleClick += new System.EventHandler(ArrowRightButton_Click);
            ArrowRightButton.Click += new System.EventHandler(ArrowRightButton_Click);
            
            ArrowRightButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArrowRightButton_MouseDown);
            ArrowRightButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ArrowRightButton_MouseUp);
            

            // Ticks every 200 ms, but only between an arrow's MouseDown and MouseUp.
            this.CursorTimer = new System.Windows.Forms.Timer();
            this.CursorTimer.Interval = 200;
            this.CursorTimer.Tick += new System.EventHandler(this.Cursor_Tick);
            CursorTimer.Enabled = false;
            // The groups that set freqdiv and then jump reuse the plan of case 28 or 29. The fxx
            // group sets its own freqdiv and runs into calcres. Cases 13, 30/31 and 12 each build
            // their own display.
            switch (measmode)
            {
                case 1:    // f0 lookdown
                case 2:    // f0.5 lookdown
                case 3:    // f1 lookdown
                case 4:    // f2 lookdown
                case 5:    // f3 lookdown
                case 6:    // f4 lookdown
                case 22:    // f0 lookdown v2
                case 23:    // f0.5 lookdown v2
                case 24:    // f1 lookdown v2
                case 25:    // f2 lookdown v2
                case 26:    // f3 lookdown v2
                case 27:    // f4 lookdown v2

                case 101:    // f0 lookdown
                case 102:    // f0 lookdown
                case 103:    // f1 lookdown
                case 104:    // f2 lookdown
                case 105:    // f3 lookdown
                case 106:    // f4 lookdown
                case 122:    // f0 lookdown v2
                case 123:    // f0 lookdown v2
                case 124:    // f1 lookdown v2
                case 125:    // f2 lookdown v2
                case 126:    // f3 lookdown v2
                case 127:    // f4 lookdown v2

                case 230:    //upre-s
                case 231:    //mcoup-s
                case 232:    //fcoup-s
                case 234:    //upre-s
                case 235:    //mcoup-s
                case 236:    //fcoup-s
		            // These modes use freqdiv 8625 and then share case 28's plan. A direct entry
		            // to case 28 keeps whatever freqdiv was set before, such as the 2000 from the
		            // sysindmode remap.
		            AutoTestData.freqdiv = 8625;
                    goto case 28;

                case 28:    // main_dfdi v2
                    
            #region dfdi
            
                // The plan comes from longn0, longns and longnn scaled by freqdiv. For example,
                // longn0 5 with freqdiv 2000 gives freq 10000, and xnvalmin later divides it back
                // to 5.
                freq = AutoTestData.longn0 * AutoTestData.freqdiv;
                step = AutoTestData.longns * AutoTestData.freqdiv;
                num = (Int16)AutoTestData.longnn;

                // The axis range always divides by 2000 whatever freqdiv is. For example, freqdiv
                // 8625 and longn0 4 give freq 34500 and minx 17 after integer division.
                minx = freq / 2000; maxx = (freq + step * (num - 1)) / 2000;

                miny = 0; maxy = 100;

                // mode 2 halves the width to 300 columns; windowmaxnx is then 299 and sets the
                // last column the tolerance fill can reach.
                maxnx = 600;
                xmode = 1;
                if (mode == 2) maxnx = 300;
                windowmaxnx = maxnx - 1;
                // The label x positions follow the graph width: the dimension label sits in the
                // middle, at 54 + maxnx/2, and the maximum label at the right edge. The maximum
                // shows the n value of the last point, longn0 + longns*(num - 1).
                xndimenzio = CreateLabel1("xndim", 14, "(n)", 1, 54 + ((maxnx * xmode) / 2), 354 );
                xnvalmin = CreateLabel1("xnmin", 14, (freq / AutoTestData.freqdiv).ToString(), 0, 54, 354);
                xnvalmax = CreateLabel1("xnmax", 14, ((freq + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 54 + (maxnx * xmode), 354);
                reslstmode = 1;

                // Skips the fxx block so that its freqdiv of 2000 and its blank labels do not
                // override this plan.
                goto calcres;

            #endregion

                case 14:    // ef dfdi
                case 20:    // f0.5
                case 21:    // f1
                case 32:    //ef dfdi v2
                case 33:    // f0.5 v2
                case 34:    // f1 v2
                case 35:    // f2 v2
                case 114:    // f0.5
                case 120:    // f0 v2
                case 121:    // f0.5 v2
                case 133:    // f0 v2
                case 134:    // f0.5 v2
                case 135:    // f1 v2
                case 233:    // f05 v2
		            AutoTestData.freqdiv = 8625;
                    goto case 29;

                case 29:    // aux_dfdi v2
                    #region ef dfdi
                    
                    // Same plan as case 28. Entered directly, freqdiv is whatever was set before;
                    // through the group above, it is 8625.
                    freq = AutoTestData.longn0 * AutoTestData.freqdiv;
                    step = AutoTestData.longns * AutoTestData.freqdiv;
                    num = (Int16)AutoTestData.longnn;
                    minx = freq / 2000; maxx = (freq + step * (num - 1)) / 2000;
                    miny = 0; maxy = 100;

                    maxnx = 600;
                    xmode = 1;
                    if (mode == 2) maxnx = 300;
                    windowmaxnx = maxnx - 1;
                    xndimenzio = CreateLabel1("xndim", 14, "(n)", 1, 54 + ((maxnx * xmode) / 2), 354 );
                    xnvalmin = CreateLabel1("xnmin", 14, (freq / AutoTestData.freqdiv).ToString(), 0, 54, 354);
                    xnvalmax = CreateLabel1("xnmax", 14, ((freq  + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 54 + (maxnx * xmode), 354);                    
                    reslstmode = 1;

                    goto calcres;
                    #endregion
               
                case 7:    // f0
                case 8:    // f0 and 2 Mhz
                case 10:    // f0  V2
                case 107: 
                case 108:	
                case 237:
                case 238:	
                case 239:    // 2    V2
                    #region fxx
                  
		            // These modes fix freqdiv at 2000 themselves, place blank axis labels at fixed
		            // positions and then fall straight into calcres.
		            AutoTestData.freqdiv = 2000;
                    freq = AutoTestData.longn0 * AutoTestData.freqdiv;
                    step = AutoTestData.longns * AutoTestData.freqdiv;
                    num = (Int16)AutoTestData.longnn;
                    minx = freq / 2000; maxx = (freq + step * (num - 1)) / 2000;
                    miny = 0; maxy = 100;
                    maxnx = 600;
                    xmode = 1;
                    if (mode == 2) maxnx = 300;
                    windowmaxnx = maxnx - 1;
                    xndimenzio = CreateLabel1("xndim", 14, "", 1, 504, 354);//*2
                    xnvalmin = CreateLabel1("xnmin", 14, "", 0, 354, 354);//*2
                    xnvalmax = CreateLabel1("xnmax", 14, "", 2, 654, 354);//*2
                    reslstmode = 1;
                    #endregion
                    
                // Shared result drawing for the case 28, case 29 and fxx plans: it builds the
                // curve columns, the eloss curve and the upper tolerance, then draws them and sets
                // up the cursor.
                calcres:
                    #region neu
                    
                    fb2.Text = txt.GetText(txt.LISTSTR);
                    // Handlers are added with +=, once per constructed form, so each click opens
                    // one list.
                    fb2.Click += new System.EventHandler(fb2_Click);
                   						
			        // Maps each graph column to a point dg. The divisor matches the width: 600
			        // when wmode is 1, 300 for the 300-column layout.
			        for (ax = 0; ax < maxnx; ++ax)
			        {
                        // For example, with num 35, column 599 at wmode 1 gives 34.94 and column
                        // 299 in the 300-column layout gives 34.88; both truncate to the last
                        // point, 34.
                        int dg = (int)(ax * num / 300f);
                        if (wmode == 1)
                        {
                            dg = (int)(ax * num / 600f);
                        }
                        // vmmode 13 draws on a 234 baseline instead of 220; in both, 50 units of
                        // ARLoss make one pixel row.
                        if (AutoTestData.AutomaticSetup.vmmode == 13)
                        {
                            dat[ax] = (Int16)(234 - (AutoTestData.AutoResults.ARLoss[dg] / 50));
                        }
                        else
                        {
                            // For example, ARLoss 3000 gives 220 - 60 = row 160; under vmmode 13
                            // it gives row 174.
                            dat[ax] = (Int16)(220 - (AutoTestData.AutoResults.ARLoss[dg] / 50));
                        }

                        // The raw point frequency divided by 2000. For example, freq 10000, step
                        // 2000 and dg 3 give 16000 / 2000 = 8.0, which is below both breaks, so
                        // the A1, B1, C1 set applies.
                        double fmhz = (freq + step * dg) / 2000f;
                        double eloss = 1d;
                        // fref 300 and 1024 give italymode 1, 4000 gives 2 and 150 gives 3. Any
                        // other fref leaves it at 0, and no calculated curve is drawn.
                        if (AutoTestData.AutomaticSetup.motoresetup.fref == 300)
                            italymode = 1;
                        if (AutoTestData.AutomaticSetup.motoresetup.fref == 1024)
                            italymode = 1;
                        if (AutoTestData.AutomaticSetup.motoresetup.fref == 4000)
                            italymode = 2;
                        if (AutoTestData.AutomaticSetup.motoresetup.fref == 150)
                            italymode = 3;
                        // eloss = A + B*sqrt(f) + C*f. Modes 1 and 2 switch coefficient sets at
                        // 300 and mode 3 at 150; a frequency equal to the break uses the second
                        // set.
                        switch (italymode)
                        {
                            case 1:
                            case 2:
                                if (fmhz < 300d)
                                    eloss = AutoTestData.AutomaticSetup.motoresetup.A1 + AutoTestData.AutomaticSetup.motoresetup.B1 * Math.Sqrt(fmhz) + AutoTestData.AutomaticSetup.motoresetup.C1 * fmhz;
                                else
                                    eloss = AutoTestData.AutomaticSetup.motoresetup.A2 + AutoTestData.AutomaticSetup.motoresetup.B2 * Math.Sqrt(fmhz) + AutoTestData.AutomaticSetup.motoresetup.C2 * fmhz;
                                break;
                            case 3:
                                if (fmhz < 150d)
                                    eloss = AutoTestData.AutomaticSetup.motoresetup.A1 + AutoTestData.AutomaticSetup.motoresetup.B1 * Math.Sqrt(fmhz) + AutoTestData.AutomaticSetup.motoresetup.C1 * fmhz;
                                else
                                    eloss = AutoTestData.AutomaticSetup.motoresetup.A2 + AutoTestData.AutomaticSetup.motoresetup.B2 * Math.Sqrt(fmhz) + AutoTestData.AutomaticSetup.motoresetup.C2 * fmhz;
                                break;
                        }
                        // motoreloss holds the calculated loss in hundredths of a dB per column
                        // for the readout, motorelosspt per point for the list, motoredat the same
                        // value in pixel rows on the 220 baseline. With no recognised fref, eloss
                        // stays 1 and gives 100 and 218.
                        motoreloss[ax] = (Int16)(eloss * 100d);
                        motoredat[ax] = (Int16)(220d - eloss * 100d / 50d);
                        // eloss depends only on dg, so the several columns that map to one point
                        // all store the same value here.
                        motorelosspt[dg] = motoreloss[ax];
			        }

                    // Row 0 of freqresplim gives the breakpoint n and row 1 the upper limit.
                    // -32768 marks an unused entry, and its losstolndat of 0 stops the fill loop.
                    for (int i = 0; i < 12; ++i)
                    {
                        if (AutoTestData.t.freqresplim[0, i] != -32768)
                        {
                            losstolndat[i] = (Int16)AutoTestData.t.freqresplim[0, i];
                            // Uses the same 50-units-per-row scale as dat, so limit and curve line
                            // up. For example, a limit of 2000 gives row 180.
                            losstoldatu[i] = (Int16)(220 - AutoTestData.t.freqresplim[1, i] / 50);
                        }
                        else
                        {
                            losstolndat[i] = 0;
                        }
                    }

                    // Step fill: for each breakpoint, ax advances through the points until one
                    // reaches the breakpoint n, and columns vl..vr, scaled onto the window, get
                    // that entry's limit row. vl then moves to vr, so each segment starts where
                    // the last one ended.
                    ax = 0; vl = 0; vr = 0;
                    for (int vm = 0; vm < 12; ++vm)
                    {
                        asd = freq + step * ax;
                        asdf = (int)(asd / AutoTestData.freqdiv);
                        if (losstolndat[vm] == 0)
                            break;
                        // asdf is computed before ax++, so the loop stops with ax one past the
                        // first point whose n is not below the breakpoint. For example, freq 200,
                        // step 100, freqdiv 1 and breakpoint 1000 stop at ax 9, after point 8
                        // reached 1000.
                        for (; losstolndat[vm] > asdf && ax < num; ax++)
                        {
                            asd = freq + step * ax;
                            asdf = (int)(asd / AutoTestData.freqdiv);
                        }
                        vr = ax;
                        if (vr != vl)
                        {
                            // Point index to column. For example, vl 0, vr 9, num 35 and
                            // windowmaxnx 599 fill columns 0 to 5391/35 = 154. The shared end
                            // column is then overwritten by the next segment.
                            int ml = (int)(vl * windowmaxnx / num);
                            int mr = (int)(vr * windowmaxnx / num);
                            for (x = ml; x <= mr; ++x)
                            {
                                toldatu[x] = losstoldatu[vm];
                            }
                            vl = vr;
                        }
                    }

                    // Under vmmode 11 no tolerance is drawn. Otherwise the box is drawn with
                    // argument 2, the tolerance next, the box again with argument 1, and the
                    // result curve last, so the curve lies over the limit line.
                    if (AutoTestData.AutomaticSetup.vmmode == 11)
                    {
                        DrawXYGraphBox(54, 89, maxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 11, 0, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, false, 0, windowmaxnx);
                    }
                    else
                    {
                        DrawXYGraphBox(54, 89, maxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 11, 2, 0);
                        DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, gresb.Width);
                        DrawXYGraphBox(54, 89, maxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 11, 1, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, false, 0, windowmaxnx);
                    }
                    // The calculated eloss curve uses its own pen and the full column width.
                    if (italymode > 0)
                    {
                        DrawGraph(motoredat, Const.GRAPHRESULTPEN2, false, 0, (maxnx * xmode) - 1);
                    }
                    // Without a calculated curve, the readout has two labels on one line and fb4
                    // is not wired. With one, a second line pairs the measured and calculated
                    // values.
                    if (italymode == 0)
                    {
                        curconstl = CreateLabel1("curconst", 14, txt.GetText(txt.CURSORSTR) + ":", 2, 237, 384);
                        curconstl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl = CreateLabel1("curvar", 14, " ", 0, 239, 384);
                        curvarl1 = CreateLabel1("curvar1", 14, " ", 0, 420, 384);
                        curvarl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl1.ForeColor = Const.KISZEL_COLORRED;
                    }
                    else
                    {
                        // fb4 lists the per-point calculated loss, so it is wired only when
                        // motorelosspt was filled.
                        fb4.Text = txt.GetText(txt.LISTSTR);
                        fb4.Click += new System.EventHandler(fb4_Click);
                        curconstl = CreateLabel1("curconst", 14, txt.GetText(txt.CURSORSTR) + ":", 2, 330, 384);//*2
                        curconstl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl = CreateLabel1("curvar", 14, " ", 0, 332, 384);//*2
                        curvarl1 = CreateLabel1("curvar1", 14, " ", 0, 202, 410);//*2
                        curvarl2 = CreateLabel1("curvar2", 14, " ", 0, (470 + 2), 410);
                        curvarl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl1.ForeColor = Const.KISZEL_COLORRED;
                        curvarl2.ForeColor = Const.KISZEL_COLORGRAY;
                        Label meas = CreateLabel1("listmeas", 14, txt.GetText(txt.MEASUREDSTR) + ":", 2, 200, 410);
                        Label calc = CreateLabel1("listcalc", 14, txt.GetText(txt.CALCULATEDSTR) + ":", 2, 470, 410);
                    }
                    // The labels are filled for the current cursor column before the cursor is
                    // drawn, so the readout matches the cursor from the first paint.
                    setxcurpos();
                    DrawCur(xcurpos, Const.GRAPHCURSORPEN);				
                    gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb_MouseDown);

                    break;
                    #endregion

                // A fixed plan of 25 points, from freq 160000 in steps of 80000. Both the measured
                // and the calculated curve are drawn, with no tolerance.
                case 13:    // aux dfdi
                    fb2.Text = txt.GetText(txt.LISTSTR);
                    fb2.Click += new System.EventHandler(fb2_Click);
                    reslstmode = 11;
                    freq = 160000;
                    step = 80000;
                    num = 25;
                    // minx is 160000/2000 = 80 and maxx is (160000 + 80000*24)/2000 = 1040.
                    minx = freq / 2000; maxx = (freq + step * (num - 1)) / 2000;
                    miny = 0; maxy = 120;
                    maxnx = 600;
                    xmode = 1;
                    if (mode == 2) maxnx = 300;
                    windowmaxnx = maxnx - 1;
                    // freqdiv 2 is used by setxcurpos for the (ax) value; the readout labels for
                    // this case do not show it.
                    AutoTestData.freqdiv = 2;

			        for (ax = 0; ax < maxnx; ++ax)
			        {
                        int dg = (int)(ax * num / 300f);
                        if (wmode == 1)
                        {
                            dg = (int)(ax * num / 600f);
                        }
				        // Both curves use the 234 baseline and 50 units per row, the same scale
				        // that vmmode 13 uses in calcres.
				        dat[ax] = (Int16)(234 - (AutoTestData.AutoResults.ARLoss[dg]/50));//111
                        dat2[ax] = (Int16)(234 - (AutoTestData.AutoResults.ARLossCalc[dg] / 50));//111
			        }

					DrawXYGraphBox(54, 89, maxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 13, 0, 0);
                    DrawGraph(dat, Const.GRAPHRESULTPEN, false, 0, maxnx-1);
                    DrawGraph3(dat2, Const.GRAPHRESULTPEN, false, 0, maxnx-1);
                    xndimenzio = CreateLabel1("xndim", 14, "", 1, 54 + ((maxnx * xmode) / 2), 354);
                    xnvalmin = CreateLabel1("xnmin", 14, "", 0, 54, 354);
                    xnvalmax = CreateLabel1("xnmax", 14, "", 2, 54 + (maxnx * xmode), 354);
                    fb4.Text = txt.GetText(txt.LISTSTR);
                    fb4.Click += new System.EventHandler(fb4_Click);
                    curconstl = CreateLabel1("curconst", 14, txt.GetText(txt.CURSORSTR)+":", 2, 330, 384);//*2
                    curconstl.ForeColor = Const.KISZEL_COLORRED;
                    curvarl = CreateLabel1("curvar", 14, " ", 0, 332, 384);//*2
                    curvarl1 = CreateLabel1("curvar1", 14, " ", 0, 202, 410);//*2
                    curvarl2 = CreateLabel1("curvar2", 14, " ", 0, (470 + 2), 410);
                    curvarl.ForeColor = Const.KISZEL_COLORRED;
                    curvarl1.ForeColor = Const.KISZEL_COLORRED;
                    curvarl2.ForeColor = Const.KISZEL_COLORGRAY;
                    Label listmeas = CreateLabel1("listmeas", 14, txt.GetText(txt.MEASUREDSTR) + ":", 2, 200, 410);
                    Label listcalc = CreateLabel1("listcalc", 14, txt.GetText(txt.CALCULATEDSTR) + ":", 2, 470, 410);
                    setxcurpos();
                    DrawCur(xcurpos, Const.GRAPHCURSORPEN);				
                    gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb_MouseDown);
                    break;

                // A fixed plan of 35 points from 200 in steps of 100, then the case 31 drawing.
                // Case 31 entered directly keeps the freq, step and num set before the switch.
                case 30:    // dfdi
                    freq = 200;
                    step = 100;
                    num = 35;
                    goto case 31;

                case 31:    // dfdi v2
                    reslstmode = 21;
                    // With freqdiv 1 the axis shows raw frequencies; for the case 30 plan that is
                    // 200 to 200 + 100*34 = 3600.
                    minx = freq; maxx = freq + step * (num - 1);
                    miny = -5; maxy = 15;      
                    AutoTestData.freqdiv = 1;
                    // mode and wmode are forced to 1, so this case always gets the 600-column
                    // single graph and the mode == 1 branch below.
                    mode = 1;
                    wmode = mode;
                    fb2.Text = txt.GetText(txt.LISTSTR);
                    fb2.Click += new System.EventHandler(fb2_Click);

                    maxnx = 600;
                    xmode = 1;
                    if (mode == 2) 
                    {maxnx = 300;}
                    windowmaxnx = maxnx - 1;

			        for (ax = 0; ax < maxnx; ++ax)
			        {
                        int dg = (int)(ax * num / 300f);
                        if (wmode == 1)
                        {
                            dg = (int)(ax * num / 600f);
                        }
				        // An offset scale: (ARLoss + 500) / 10 rows up from 220. For example,
				        // ARLoss 250 gives row 145, ARLoss -500 gives 220 and 1500 gives 20, the
				        // miny and maxy ends of the axis.
				        dat[ax] = (Int16)(220 - ((AutoTestData.AutoResults.ARLoss[dg]+500) / 10f));
                        if (mode == 2)
                        {
                            dat2[ax] = (Int16)(220 - ((AutoTestData.AutoResults.ARLossCalc[dg] + 500) / 10f));
                        }
			        }
                    // vffreqresplim: row 0 is the breakpoint, row 2 the upper limit and row 1 the
                    // lower limit, each using the same offset scale as dat.
                    for (int i = 0; i < 12; ++i)
                    {
                        if (AutoTestData.t.vffreqresplim[0, i] != -32768)
                        {
                            losstolndat[i] = (Int16)(AutoTestData.t.vffreqresplim[0, i] + 0);
                            if (AutoTestData.t.vffreqresplim[2, i] != -32768)
                            {
                                // Integer division here: a limit of 1000 gives (1500)/10 = 150 and
                                // row 70.
                                losstoldatu[i] = (Int16)(220 - ((AutoTestData.t.vffreqresplim[2, i] + 500) / 10));
                            }
                            else
                            {
                                // A missing upper limit becomes row 0 and a missing lower limit
                                // row 240, the two edges of the 240-high graph box.
                                losstoldatu[i] = ((Int16)0);
                            }

                            if (AutoTestData.t.vffreqresplim[1, i] != -32768)
                            {
                                losstoldatd[i] = (Int16)(220 - ((AutoTestData.t.vffreqresplim[1, i] + 500) / 10));
                            }
                            else
                            {
                                losstoldatd[i] = ((Int16)240);
                            }
                        }
                        else
                        {
                            losstolndat[i] = 0;
                        }
                    }

                    // The same step fill as in calcres, here filling the upper limits into
                    // toldatu.
                    ax = 0; vl = 0; vr = 0;
                    for (int vm = 0; vm < 12; ++vm)
                    {
                        asd = freq + step * ax;
                        asdf = (int)(asd / AutoTestData.freqdiv);
                        if (losstolndat[vm] == 0)
                            break;
                        for (; losstolndat[vm] > asdf && ax < num; ax++)
                        {
                            asd = freq + step * ax;
                            asdf = (int)(asd / AutoTestData.freqdiv);
                        }
                        vr = ax;
                        if (vr != vl)
                        {
                            int ml = (int)(vl * windowmaxnx / num);
                            int mr = (int)(vr * windowmaxnx / num);
                            for (x = ml; x <= mr; ++x)
                            {
                                toldatu[x] = losstoldatu[vm];
                            }
                            vl = vr;
                        }
                    }

                    // The same scan again from ax 0, filling the lower limits into toldatd over
                    // the same segments.
                    ax = 0; vl = 0; vr = 0;
                    for (int vm = 0; vm < 12; ++vm)
                    {
                        asd = freq + step * ax;
                        asdf = (int)(asd / AutoTestData.freqdiv);
                        if (losstolndat[vm] == 0)
                            break;
                        for (; losstolndat[vm] > asdf && ax < num; ax++)
                        {
                            asd = freq + step * ax;
                            asdf = (int)(asd / AutoTestData.freqdiv);
                        }
                        vr = ax;
                        if (vr != vl)
                        {
                            int ml = (int)(vl * windowmaxnx / num);
                            int mr = (int)(vr * windowmaxnx / num);
                            for (x = ml; x <= mr; ++x)
                            {
                                toldatd[x] = losstoldatd[vm];
                            }
                            vl = vr;
                        }
                    }

                    // The captions and reference labels are created in every mode, then hidden for
                    // the single-graph layout.
                    resatc = CreateLabel1("resatc", 14, txt.GetText(txt.RECEIVERATMASTERSTR), 1, 450, 50);
                    resatr = CreateLabel1("resatr", 14, txt.GetText(txt.RECEIVERATSLAVESTR), 1, 110, 50);
                    resatc.Visible = true;
                    resatr.Visible = true;
                    refm = CreateLabel1("refm", 14, txt.GetText(txt.REF1020HZ2STR) + " : " + txt.GetText(txt.DBSTR), 0, 350, 350);
                    refs = CreateLabel1("refs", 14, txt.GetText(txt.REF1020HZ2STR) + " : " + txt.GetText(txt.DBSTR), 0, 20, 350);
                    refm.Visible = false;
                    refs.Visible = false;
                    // Only the mode 1 branch draws. reslistcol 1 is set for ListResult's column
                    // layout, and the graph box here is drawn without tolerance.
                    if (mode == 1)
                    {
                        AutoTestData.reslistcol = 1;
                        resatc.Visible = false;
                        resatr.Visible = false;
                        
                        DrawXYGraphBox(54, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 0, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, false, 0, maxnx - 1);
                        DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                        xndimenzio = CreateLabel1("xndim", 14, "", 1, (320), 354);//*2
                        xnvalmin = CreateLabel1("xnmin", 14, "", 0, (20), 354);//*2
                        xnvalmax = CreateLabel1("xnmax", 14, "", 2, (620), 354);//*2
                        curconstl = CreateLabel1("curconst", 14, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 378);//*2
                        curconstl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl = CreateLabel1("curvar", 14, " ", 0, 302, 378);//*2
                        curvarl1 = CreateLabel1("curvar1", 14, " ", 0, 504, 402);//*2
                        curvarl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl1.ForeColor = Const.KISZEL_COLORRED;
                        setxcurpos();
                        gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb_MouseDown);
                    }
                    break;
                
                // The same offset scale and frequency plan as case 30, but vsetbuttonnum chooses
                // between one graph (button 1) and measured and calculated graphs side by side
                // (buttons 2 and 3).
                case 12:    // 2 Mhz network
                    #region 2 Mhz network

                    freq = 200;
                    step = 100;
                    num = 35;
                     reslstmode = 21;
                    
                   
                    minx = freq; maxx = freq + step * (num - 1);
                    miny = -5; maxy = 15;      
                     AutoTestData.freqdiv=1;
		            
                    // fb5 is wired for every button number; fb2 only for buttons 2 and 3, where
                    // the second list is available.
                    fb5.Text = txt.GetText(txt.LISTSTR);
                    fb5.Click += new System.EventHandler(fb5_Click);

                    // Any other button number keeps the mode passed in, and only mode 1 or mode 2
                    // draws below.
                    switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
                    {
                        case 1: 
                           {
                               mode = 1;
                               wmode = 1;
                            
                               
                               break;
                           }
                        case 2:
                            {
                                fb2.Text = txt.GetText(txt.LISTSTR);
                                fb2.Click += new System.EventHandler(fb2_Click);
                                
                                mode = 2;
                                wmode = 2;
                                break;
                            }
                        case 3:
                            {
                                fb2.Text = txt.GetText(txt.LISTSTR);
                                fb2.Click += new System.EventHandler(fb2_Click);
                              
                                mode = 2;
                                wmode = 2;
                                break;

                            }
                    }
                    
					                   
                    maxnx = 600;
                    xmode = 1;
                    if (mode == 2) 
                    {maxnx = 300;}
                    windowmaxnx = maxnx - 1;
                    
			        // With mode 2 the 300 columns map onto num points through the 300 divisor, and
			        // dat2 is filled for the second graph.
			        for (ax = 0; ax < maxnx; ++ax)
			        {
                        int dg = (int)(ax * num / 300f);
                        if (wmode == 1)
                        {
                            dg = (int)(ax * num / 600f);
                        }
				        dat[ax] = (Int16)(220 - ((AutoTestData.AutoResults.ARLoss[dg]+500) / 10f));//111
                        if (mode == 2)
                        {
                            dat2[ax] = (Int16)(220 - ((AutoTestData.AutoResults.ARLossCalc[dg] + 500) / 10f));//111
                        }

                        
			        }
                    // Every used entry, the first one included, is converted the same way as in
                    // case 31: upper from row 2, lower from row 1, with 0 and 240 when a limit is
                    // missing.
                    for (int i = 0; i < 12; ++i)		//lettrolt a limitunk
                    {
                        if (AutoTestData.t.vffreqresplim[0, i] != -32768)
                        {
                            if (i == 0)
                            {
                                losstolndat[i] = (Int16)(AutoTestData.t.vffreqresplim[0, i] + 0);
                                if (AutoTestData.t.vffreqresplim[2, i] != -32768)
                                {
                                    losstoldatu[i] = (Int16)(220 - ((AutoTestData.t.vffreqresplim[2, i] + 500) / 10));
                                }
                                else
                                {
                                    losstoldatu[i] = ((Int16)0);
                                }

                                if (AutoTestData.t.vffreqresplim[1, i] != -32768)
                                {
                                    losstoldatd[i] = (Int16)(220 - ((AutoTestData.t.vffreqresplim[1, i] + 500) / 10));
                                }
                                else
                                {
                                    losstoldatd[i] = ((Int16)240);
                                }
                                
                            }
                            else
                            {
                                losstolndat[i] = (Int16)(AutoTestData.t.vffreqresplim[0, i] + 0);
                                
                                if (AutoTestData.t.vffreqresplim[2, i] != -32768)
                                {
                                    losstoldatu[i] = (Int16)(220 - ((AutoTestData.t.vffreqresplim[2, i] + 500) / 10));
                                }
                                else
                                {
                                    losstoldatu[i] = ((Int16)0);
                                }

                                if (AutoTestData.t.vffreqresplim[1, i] != -32768)
                                {
                                    losstoldatd[i] = (Int16)(220 - ((AutoTestData.t.vffreqresplim[1, i] + 500) / 10));
                                }
                                else
                                {
                                    losstoldatd[i] = ((Int16)240);
                                }

                            }
                        }
                        else
                        {
                            losstolndat[i] = 0;
                        }
                    }

                    // Upper step fill, the same as in case 31.
                    ax = 0; vl = 0; vr = 0;
                    for (int vm = 0; vm < 12; ++vm)
                    {
                        asd = freq + step * ax;
                        asdf = (int)(asd / AutoTestData.freqdiv);
                        if (losstolndat[vm] == 0)
                            break;
                        for (; losstolndat[vm] > asdf && ax < num; ax++)
                        {
                            asd = freq + step * ax;
                            asdf = (int)(asd / AutoTestData.freqdiv);
                        }
                        vr = ax;
                        if (vr != vl)
                        {
                            int ml = (int)(vl * windowmaxnx / num);
                            int mr = (int)(vr * windowmaxnx / num);
                            for (x = ml; x <= mr; ++x)
                            {
                                toldatu[x] = losstoldatu[vm];
                            }
                            vl = vr;
                        }
                    }

                    // Lower step fill, the same as in case 31.
                    ax = 0; vl = 0; vr = 0;
                    for (int vm = 0; vm < 12; ++vm)
                    {
                        asd = freq + step * ax;
                        asdf = (int)(asd / AutoTestData.freqdiv);
                        if (losstolndat[vm] == 0)
                            break;
                        for (; losstolndat[vm] > asdf && ax < num; ax++)
                        {
                            asd = freq + step * ax;
                            asdf = (int)(asd / AutoTestData.freqdiv);
                        }
                        vr = ax;
                        if (vr != vl)
                        {
                            int ml = (int)(vl * windowmaxnx / num);
                            int mr = (int)(vr * windowmaxnx / num);
                            for (x = ml; x <= mr; ++x)
                            {
                                toldatd[x] = losstoldatd[vm];
                            }
                            vl = vr;
                        }
                    }
                    
                    resatc = CreateLabel1("resatc", 14, txt.GetText(txt.RECEIVERATMASTERSTR), 1, 450, 50);
                    resatr = CreateLabel1("resatr", 14, txt.GetText(txt.RECEIVERATSLAVESTR), 1, 110, 50);
                    resatc.Visible = true;
                    resatr.Visible = true;
                    // The reference values are shown in dB to one decimal. For example, vfLossRefM
                    // 1234 becomes 12.34 and prints as 12.3.
                    refm = CreateLabel1("refm", 14, txt.GetText(txt.REF1020HZ2STR) + " : " + (AutoTestData.AutoResults.vfLossRefM / 100f).ToString("0.0") + txt.GetText(txt.DBSTR), 0, 350, 350);
                    refs = CreateLabel1("refs", 14, txt.GetText(txt.REF1020HZ2STR) + " : " + (AutoTestData.AutoResults.vfLossRefS / 100f).ToString("0.0") + txt.GetText(txt.DBSTR), 0, 20, 350);
                    // refm is shown for one graph, and refs is added only in the two-graph layout.
                    refm.Visible = true;
                    refs.Visible = false;
                    // Single graph: the upper and lower tolerance are drawn between the two box
                    // calls, the result curve after them.
                    if (mode == 1)
                    {
                        AutoTestData.reslistcol = 1;
                        resatc.Visible = false;
                        resatr.Visible = false;
                        
                        DrawXYGraphBox(54, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 2, 0);
                        DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, gresb.Width);
                        DrawToler(toldatd, Const.GRAPHTOLERPEN, false, false, 0, gresb.Width);
                        DrawXYGraphBox(54, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 1, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, false, 0, maxnx - 1);
                        DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                        xndimenzio = CreateLabel1("xndim", 14, "", 1, (320), 354);//*2
                        xnvalmin = CreateLabel1("xnmin", 14, "", 0, (20), 354);//*2
                        xnvalmax = CreateLabel1("xnmax", 14, "", 2, (620), 354);//*2
                        curconstl = CreateLabel1("curconst", 14, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 378);//*2
                        curconstl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl = CreateLabel1("curvar", 14, " ", 0, 302, 378);//*2
                        curvarl1 = CreateLabel1("curvar1", 14, " ", 0, 504, 402);//*2
                        curvarl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl1.ForeColor = Const.KISZEL_COLORRED;
                        setxcurpos();
                        gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb_MouseDown);
                    }
                    else if (mode == 2)
                    {
                        AutoTestData.reslistcol = 2;
                        DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 2, 0);
                        DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, gresb.Width);
                        DrawToler(toldatd, Const.GRAPHTOLERPEN, false, false, 0, gresb.Width);
                        DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 1, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, (maxnx * xmode) - 1);
                        DrawCur(xcurpos, Const.GRAPHCURSORPEN);

                        DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 102, 0);
                        DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, gresb2.Width);
                        DrawToler(toldatd, Const.GRAPHTOLERPEN, false, false, 0, gresb2.Width);
                        DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 101, 0);
                            DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                            DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                        xndimenzio = CreateLabel1("xndim", 14, "", 1, (504), 354);//*2
                        xnvalmin = CreateLabel1("xnmin", 14, "", 0, (354), 354);//*2
                        xnvalmax = CreateLabel1("xnmax", 14, "", 2, (654), 354);//*2
                        // The second axis label set is placed under the left graph and is released
                        // in finishclass for buttons 2 and 3.
                        xndimenzio2 = CreateLabel1("xndim", 14, "", 1, 170, 354);
                        xnvalmin2 = CreateLabel1("xnmin", 14, "", 0, 20, 354);
                        xnvalmax2 = CreateLabel1("xnmax", 14, "", 2, 320, 354);
                        curconstl = CreateLabel1("curconst", 14, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 378);//
                        curconstl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl = CreateLabel1("curvar", 14, " ", 0, 302, 378);//
                        curvarl1 = CreateLabel1("curvar1", 14, " ", 0, 504, 402);//
                        curvarl2 = CreateLabel1("curvar2", 14, " ", 2, 170, 402);
                        curvarl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl1.ForeColor = Const.KISZEL_COLORRED;
                        curvarl2.ForeColor = Const.KISZEL_COLORRED;
                        refm.Visible = true;
                        refs.Visible = true;
                        setxcurpos();
                        gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb_MouseDown);
                        // Either graph's click moves the shared cursor; the handlers redraw it on
                        // both graphs for buttons 2 and 3.
                        gresb2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb2_MouseDown);
                        
                    }
                    break;	
                    #endregion
            }
		
						
            
            // Document mode: the result is optionally captured, then listed into the document, and
            // the form is closed and cleaned up before the constructor returns.
            if (@var.dir_type == 2)
            {
                AutoTestData.docmode = true;
                // DoEvents lets the newly shown form process its pending paint before
                // docPrintSzkrin runs.
                if (@var.setupdocument.Graphics)
                {
                    if (AutoTestData.AutoResults.nolossresult == false)
                    {
                        this.Show();
                        System.Windows.Forms.Application.DoEvents();
                        docPrintSzkrin();
                        
                    }
                    else
                    {
                        this.Show();
                        System.Windows.Forms.Application.DoEvents();
                        // With no loss result, a message box is shown modally in place of the
                        // capture.
                        MesBox ad = new MesBox(txt.GetText(txt.MISSRESHEADSTR), txt.GetText(txt.MISSRESSTR), Const.KISZEL_COLORBLACK, txt.GetText(txt.OKSTR), 1, 1);
                        ad.ShowDialog();

                        ad = null;
                        System.Windows.Forms.Application.DoEvents();
                    }
                    
                    // The picture index is advanced and written after a page marker, whether a
                    // capture was made or the message box was shown.
                    AutoTestData.picidx++;
                    AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
                    AutomaticTest.docresline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
                }
                if (AutoTestData.AutoResults.nolossresult == true)
                {
                    AutomaticTest.docresline(txt.GetText(txt.RESULTSTR) + " :", txt.GetText(txt.INVALIDLEVELSTR), " ", " ", " ", " ");
                }

                // fb2_Click does not read its arguments. docmode is now true, so button 1 under
                // vmmode 12 also produces its list.
                fb2_Click(null, null);

                // The labels are released only after Close, and esc_Click runs last.
                this.Close();

                finishclass();

                esc_Click(null, null);
            }
            else
            {
                // Interactive use only reports a missing result; the empty graph stays open.
                if (AutoTestData.AutoResults.nolossresult == true)
                {
                    AutomaticTest.losserrorbox();
                }
            }
        }

        /// <summary>
        /// Updates the cursor readout for column xcurpos. th is the point index used for the loss
        /// values; a is the frequency of point th in raw units; ax is that frequency divided by
        /// freqdiv.
        /// </summary>
        void setxcurpos()
        {
            
            // th indexes ARLoss and ARLossCalc by point, while motoreloss below is indexed by the
            // column xcurpos.
            int th;
    // th uses the same mapping as the plotting loop, so the readout matches the plotted column
    // and the frequency a below.
    th = (int)(xcurpos * num / 300f);
            if (wmode == 1)
            { th = (int)(xcurpos * num / 600f); }
            // Example: xcurpos 300, num 35, wmode 1 gives 300*35/600 = 17 after truncation, so
            // a = freq + 17*step.
            float a = freq + step * th;
            // The raw frequency divided by freqdiv, shown in parentheses by the first group.
            int ax = (int)(a / AutoTestData.freqdiv);

            // The vmmode 11 remap here uses readout groups: 4 for the constructor's case 28 plan,
            // 14 for the case 29/32 plan, and 12 for the dfdi plan. Each lands in the group that
            // matches what was drawn.
            int measmode = AutoTestData.AutomaticSetup.vmmode;
          if (AutoTestData.AutomaticSetup.vmmode ==11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:  //f05
                        {
                            measmode = 12;
                            break;
                        }

                    case 1:  //f1
                        {
                            measmode = 4;
                            break;
                        }
                    case 2:
                        {
                            measmode = 4;
                            break;
                        }
                    case 3:
                        {
                            measmode = 4;
                            break;

                        }
                    case 4:
                        {
                            measmode = 4;
                            break;

                        }
                    case 5:  //f2
                        {
                            measmode = 14;
                            break;
                        }
                    case 6:
                        {
                            measmode = 14;
                            break;
                        }

                    case 7:
                        {
                            measmode = 14;
                            break;

                        }
                    case 8:
                        {
                            measmode = 14;
                            break;
                        }
                    case 9:   //f05v2
                        {
                            measmode = 12;
                            break;
                        }

                    case 10:   //f2
                        {
                            measmode = 14;
                            break;
                        }
                    case 11:   //f2
                        {
                            measmode = 14;
                            break;
                        }
                    case 12:   //f2
                        {
                            measmode = 14;
                            break;

                        }

  
                }
            } 

            // A measmode with no case here leaves the readout labels unchanged.
            switch (measmode)
            {
            
                case 1:    // f0 lookdown
                case 2:    // f0.5 lookdown
                case 3:    // f1 lookdown
                case 4:    // f2 lookdown
                case 5:    // f3 lookdown
                case 6:    // f4 lookdown
                case 22:    // f0 lookdown
                case 23:    // f0.5 lookdown
                case 24:    // f1 lookdown
                case 25:    // f2 lookdown
                case 26:    // f3 lookdown
                case 27:    // f4 lookdown

                case 101:   // f05 lookdown v2
                case 102:    // f0 lookdown v2
                case 103:    // f1 lookdown v2
                case 104:    // f2 lookdown v2
                case 105:   // f3 lookdown v2
                case 106:   // f4 lookdown v2
                case 122:   // f05 lookdown v2
                case 123:    // f0 lookdown v2
                case 124:    // f1 lookdown v2
                case 125:    // f2 lookdown v2
                case 126:   // f3 lookdown v2
                case 127:   // f4 lookdown v2

                case 230:    //upre-s
                case 231:    //mcoup-s
                case 232:    //fcoup-s
                case 234:    //upre-s
                case 235:    //mcoup-s
                case 236:    //fcoup-s

                        // Without a calculated curve no calculated value is shown, and curvarl2 is
                        // neither written nor required.
                        if (italymode == 0)
                        {
                            // The frequency is a divided by 2000000 with three decimals, followed
                            // by the point's n value in parentheses.
                            curvarl.Text = (a / 2000000).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + (ax) + ") ";
                            SetLabelSize(curvarl);
                            curvarl1.Text = ((float)((AutoTestData.AutoResults.ARLoss[th]) / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                            SetLabelSize(curvarl1);
                        }
                        else
                        {
                            curvarl.Text = (a / 2000000).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + (ax) + ") ";
                            SetLabelSize(curvarl);
                            curvarl1.Text = ((float)(AutoTestData.AutoResults.ARLoss[th] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                            SetLabelSize(curvarl1);
                            // Indexed by column, since motoreloss has one entry per graph column.
                            curvarl2.Text = ((float)(motoreloss[xcurpos] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                            SetLabelSize(curvarl2);

                        }
                       
                        break;

                case 14:    // ef dfdi
                case 20:    // f0.5
                case 21:    // f1
                case 33:    // f0.5 v2
                case 34:    // f1 v2
                case 35:    // f2 v2
                case 114:    // f0.5
                case 120:    // f0 v2
                case 121:    // f0.5 v2
                case 133:    // f0 v2
                case 134:    // f0.5 v2
                case 135:    // f1 v2
            case 233:    // f05 v2
                    if (italymode == 0)
                        {
                            curvarl.Text = (a / 2000000).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + (ax) + ") ";
                            SetLabelSize(curvarl);
                            curvarl1.Text = ((float)((AutoTestData.AutoResults.ARLoss[th]) / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                            SetLabelSize(curvarl1);
                        }
                        else
                        {
                            curvarl.Text = (a / 2000000).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + (ax) + ") ";
                            SetLabelSize(curvarl);
                            curvarl1.Text = ((float)(AutoTestData.AutoResults.ARLoss[th] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                            SetLabelSize(curvarl1);
                            curvarl2.Text = ((float)(motoreloss[xcurpos] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                            SetLabelSize(curvarl2);

                        }
                       
                        break;
                  
                // This group shows the frequency without the (ax) value.
                case 7:    // f0
                case 8:    // f0 and 2 Mhz
                case 10:    // f0  V2
                case 107:    // f0  V2
                case 108:    // f0 master
                case 237:    // f0  V2
                case 238:    // f0 master
                case 239:    // 2    V2
                        if (italymode == 0)
                        {
                            curvarl.Text = (a / 2000000).ToString("0.000") + txt.GetText(txt.MHZSTR);
                            SetLabelSize(curvarl);
                            curvarl1.Text = ((float)((AutoTestData.AutoResults.ARLoss[th]) / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                            SetLabelSize(curvarl1);
                        }
                        else
                        {
                            curvarl.Text = (a / 2000000).ToString("0.000") + txt.GetText(txt.MHZSTR);
                            SetLabelSize(curvarl);
                            curvarl1.Text = ((float)(AutoTestData.AutoResults.ARLoss[th] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                            SetLabelSize(curvarl1);
                            curvarl2.Text = ((float)(motoreloss[xcurpos] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                            SetLabelSize(curvarl2);

                        }
                       
                        break;

                // The dfdi and 2 MHz network readout shows a / 1000 in kHz; for example, a = 3600
                // prints 3.600.
                case 12:    // 2 Mhz network
                        // Under vmmode 11 no calculated curve exists, so only curvarl and curvarl1
                        // are written.
                        if (AutoTestData.AutomaticSetup.vmmode == 11)
                        {
                            curvarl.Text = (a / 1000).ToString("0.000") + txt.GetText(txt.KHZSTR);
                            SetLabelSize(curvarl);
                            curvarl1.Text = ((float)(AutoTestData.AutoResults.ARLoss[th] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                            SetLabelSize(curvarl1);

                        }
                        else
                        {
                            switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
                            {
                                case 1:
                                    {
                                        curvarl.Text = (a / 1000).ToString("0.000") + txt.GetText(txt.KHZSTR);
                                        SetLabelSize(curvarl);
                                        curvarl1.Text = ((float)(AutoTestData.AutoResults.ARLoss[th] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                                        SetLabelSize(curvarl1);

                                        break;
                                    }
                                case 2:
                                case 3:
                                // Buttons 2, 3 and any other number also write curvarl2 from
                                // ARLossCalc.
                                default:
                                    {
                                        curvarl.Text = (a / 1000).ToString("0.000") + txt.GetText(txt.KHZSTR);
                                        SetLabelSize(curvarl);
                                        curvarl1.Text = ((float)(AutoTestData.AutoResults.ARLoss[th] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                                        curvarl2.Text = ((float)(AutoTestData.AutoResults.ARLossCalc[th] / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                                        SetLabelSize(curvarl1);
                                        SetLabelSize(curvarl2);

                                        break;
                                    }
                            }
                           
                           
                               }
                        break;
                
                // curvarl2 exists here because case 13 creates it in the constructor.
                case 13:        //aux dfdi
                    curvarl.Text = (a / 2000000).ToString("0.000") + txt.GetText(txt.MHZSTR);
                    SetLabelSize(curvarl);
                    curvarl1.Text = ((float)((AutoTestData.AutoResults.ARLoss[th]) / 100f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                    SetLabelSize(curvarl1);
                    curvarl2.Text = ((float)((AutoTestData.AutoResults.ARLossCalc[th]) / 100f)).ToString("0.0")+ txt.GetText(txt.DBSTR);
                    SetLabelSize(curvarl2);
                    break;
            }
        }

		/// <summary>
		/// Releases the graph box and the labels created by the constructor. It runs in document
		/// mode after Close.
		/// </summary>
		void finishclass()
        {
            // The labels in the first group are disposed without null checks, so they must have
            // been created by one of the drawing cases.
            DrawXYGraphBoxdispose();
            xndimenzio.Dispose();
            xnvalmin.Dispose();
            xnvalmax.Dispose();
            curconstl.Dispose();
            curvarl.Dispose();

            curvarl1.Dispose();
			// vmmode 12 decides by button number; other modes fall back to wmode 2, where
			// whichever of the second set of labels exist are released.
			if(AutoTestData.AutomaticSetup.vmmode==12)
			{
			switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
			{
				case 1:
				break;
				
				case 2:
				case 3:
					curvarl2.Dispose();
                    xndimenzio2.Dispose();
                    xnvalmin2.Dispose();
                    xnvalmax2.Dispose();
                    resatc.Dispose();
                    resatr.Dispose();
				break;
			}
			}
            else if (wmode == 2)
            {
                if (curvarl2 != null) curvarl2.Dispose();
                if (xndimenzio2 != null) xndimenzio2.Dispose();
                if (xnvalmin2 != null) xnvalmin2.Dispose();
                if (xnvalmax2 != null) xnvalmax2.Dispose();
                if (resatc != null) resatc.Dispose();
                if (resatr != null) resatr.Dispose();
				
            }
        }


        /// <summary>
        /// Opens ListResult on ARLoss with the current reslstmode; the instance is created with new
        /// and not stored. calcmode 2 is used only for vmmode 12 buttons 2 and 3.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
			int calcmode=0;
		if(AutoTestData.AutomaticSetup.vmmode==12)
		{	
			switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
			{
				case 1:
				{
					// For button 1 the list is produced only in document mode; interactively, fb5
					// provides that list.
					if (AutoTestData.docmode)
					{calcmode=0;
					new ListResult(AutoTestData.AutoResults.ARLoss, num, calcmode, reslstmode);
					Application.DoEvents();}
					break;
				}
				case 2:
				case 3:
				{
					calcmode=2;
					new ListResult(AutoTestData.AutoResults.ARLoss, num, calcmode, reslstmode);
					Application.DoEvents();
					break;
				}
							   
			}
		}
                
		else
	       {
			// Modes other than vmmode 12 list with calcmode 0.
			new ListResult(AutoTestData.AutoResults.ARLoss, num, calcmode, reslstmode);
               Application.DoEvents();
		
            }
               
        }

        /// <summary>
        /// vmmode 13 lists the calculated loss; otherwise the calculated values per point from
        /// motorelosspt are listed with list mode 1.
        /// </summary>
        private void fb4_Click(object sender, EventArgs e)
        {
            int calcmode = 0;
            // The if governs the single ListResult call that follows despite the blank line, and
            // the else takes the other call.
            if (AutoTestData.AutomaticSetup.vmmode == 13)

            new ListResult(AutoTestData.AutoResults.ARLossCalc, num, calcmode, reslstmode);
            else new ListResult(motorelosspt, num, calcmode,1);
        }
        
        /// <summary>
        /// Used only under vmmode 12: button 1 lists ARLoss with calcmode 0, buttons 2 and 3 list
        /// ARLossCalc with calcmode 1. Other modes do nothing.
        /// </summary>
        private void fb5_Click(object sender, EventArgs e)
        {
            int calcmode = 0;
            if (AutoTestData.AutomaticSetup.vmmode == 12)
            {
                switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
                {
                    case 1:
                        {
                            calcmode = 0;
                            new ListResult(AutoTestData.AutoResults.ARLoss, num, calcmode, reslstmode);

                            break;
                        }
                    case 2:
                    case 3:
                        {
                            calcmode = 1;
                            new ListResult(AutoTestData.AutoResults.ARLossCalc, num, calcmode, reslstmode);
                            break;
                        }

                }
            }
        }


        /// <summary>
        /// Steps the cursor one xmode to the left, clamped at column 0, then refreshes the readout
        /// and the cursor.
        /// </summary>
        private void ArrowLeftButton_Click(object sender, EventArgs e)
        {
            xcurpos -= xmode;
			if (xcurpos < 0)
				xcurpos = 0;
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            
			// The second graph's cursor exists only in the vmmode 12 two-graph layout, so only
			// buttons 2 and 3 redraw it.
			if(AutoTestData.AutomaticSetup.vmmode==12)
			{	
			switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
			{
				case 1:
				break;
				
				case 2:
				case 3:
					DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
				break;
							   
			}
		}
        }

        /// <summary>
        /// Steps one xmode to the right and clamps at the last column, (maxnx - 1) * xmode, which
        /// is 599 or 299.
        /// </summary>
        private void ArrowRightButton_Click(object sender, EventArgs e)
        {
            xcurpos += xmode;
			if (xcurpos > (maxnx - 1) * xmode)
				xcurpos = (maxnx - 1) * xmode;
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if(AutoTestData.AutomaticSetup.vmmode==12)
			{	
			switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
			{
				case 1:
				break;
				
				case 2:
				case 3:
					DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
				break;
							   
			}
		}
        }

        
        /// <summary>
        /// Each 200 ms tick while the arrow reports pressed2 moves 10 + CurSpeedUp columns, then
        /// adds 10. Three ticks move 10 + 20 + 30 = 60 columns, clamped to the graph.
        /// </summary>
        private void Cursor_Tick(object sender, System.EventArgs e)
        {
			if (CurDir == 0 && ArrowLeftButton.pressed2)
			{
				xcurpos -= 10; 
				xcurpos -= CurSpeedUp;
				CurSpeedUp += 10;
				if (xcurpos < 0)
					xcurpos = 0;
			}
			else if (CurDir == 1 && ArrowRightButton.pressed2)
			{
				xcurpos += 10;
				xcurpos += CurSpeedUp;
				CurSpeedUp += 10;
				if (xcurpos > (maxnx - 1) * xmode)
					xcurpos = (maxnx - 1) * xmode;
			}
			// The readout and cursor are refreshed on every tick, even when neither arrow reports
			// pressed2.
			setxcurpos();
			DrawCur(xcurpos, Const.GRAPHCURSORPEN);
			if(AutoTestData.AutomaticSetup.vmmode==12)
			{	
			switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
			{
				case 1:
				break;
				
				case 2:
				case 3:
					DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
				break;
							   
			}
		}
        }

		/// <summary>
		/// Starts the repeat timer. A single click also steps through the Click handler, so holding
		/// the button adds ticks on top of that step.
		/// </summary>
		private void ArrowRightButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.CursorTimer.Enabled = true;
			CurDir = 1;
        }

        /// <summary>
        /// Stopping the timer and resetting CurSpeedUp makes the next hold start again at 10
        /// columns per tick.
        /// </summary>
        private void ArrowRightButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.CursorTimer.Enabled = false;
            CurSpeedUp = 0;
        }

        private void ArrowLeftButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.CursorTimer.Enabled = true;
			CurDir = 0;
        }

        private void ArrowLeftButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.CursorTimer.Enabled = false;
            CurSpeedUp = 0;
        }
		
		

        /// <summary>
        /// A left click moves the cursor to the clicked column. Under vmmode 12 it snaps to a
        /// multiple of xmode; other modes snap to an even column, so e.X 257 gives 256.
        /// </summary>
        private void gresb_MouseDown(object sender, MouseEventArgs e)
        {
			if (AutoTestData.AutomaticSetup.vmmode == 12)
            {
				if (e.Button == MouseButtons.Left)
				{

					xcurpos = (int)(e.X / (float)xmode) * xmode;
                    setxcurpos();
                    DrawCur(xcurpos, Const.GRAPHCURSORPEN);
					switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
					{
						case 1:
						{
							break;
						}
						case 2:
						case 3:
						{
									DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
							break;
						}
					}
				  
				 
				}
            }
            else
            {
				if (e.Button == MouseButtons.Left)
				{
					xcurpos = (int)(e.X / 2f) * 2;
					setxcurpos();
					DrawCur(xcurpos, Const.GRAPHCURSORPEN);
				}
            }
        }

        /// <summary>
        /// The same as gresb_MouseDown for the left graph; both graphs share xcurpos, so clicking
        /// either one moves both cursors.
        /// </summary>
        private void gresb2_MouseDown(object sender, MouseEventArgs e)
        {
            if (AutoTestData.AutomaticSetup.vmmode == 12)
            {
               
				if (e.Button == MouseButtons.Left)
				{

					xcurpos = (int)(e.X / (float)xmode) * xmode;
                    setxcurpos();
                    DrawCur(xcurpos, Const.GRAPHCURSORPEN);
					switch(AutoTestData.AutomaticSetup.vsetbuttonnum)
					{
						case 1:
						{
							break;
						}
						case 2:
						case 3:
						{
									DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
							break;
						}
					}
				  
				 
				}
            }
            else
            {
				if (e.Button == MouseButtons.Left)
				{
					xcurpos = (int)(e.X / 2f) * 2;
				setxcurpos();
				DrawCur(xcurpos, Const.GRAPHCURSORPEN);
				}
            }
        }
    }
        
}
