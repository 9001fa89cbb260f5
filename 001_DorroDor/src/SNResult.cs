/*
 * Displays the results of an automatic line test in one of two layouts, chosen by
 * AutomaticSetup.vmmode: per-tone SN and bit-loading graphs for the central and remote ends with a
 * movable cursor, or a table of master and slave signal, noise and SN levels with line capacities.
 * The constructor builds the whole screen. When var.dir_type is 2, it also captures screenshots,
 * writes rows through AutomaticTest.docresline and closes itself at once. AutoTestData.SNSide
 * picks the end that the graphs, readouts and list buttons use; fb1_Click flips it. xcurpos is the
 * one cursor column that both graphs share. finishclass disposes controls using the same vmmode
 * grouping as the constructor, so the two case lists must stay in step.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace DorroDor
{

    /// <summary>
    /// Derives from MeasForm and uses members it does not declare, such as the fb1–fb4 buttons, the
    /// arrow buttons, xcurpos, the gresb graph boxes and the drawing helpers.
    /// </summary>
    class SNResult : MeasForm
    {
        /// <summary>
        /// Created only in the graph layout. It is enabled while an arrow button is held down, so
        /// the cursor keeps moving with growing speed.
        /// </summary>
        private System.Windows.Forms.Timer CursorTimer;

        private System.Windows.Forms.Label xndimenzio;
        private System.Windows.Forms.Label xnvalmin;
        private System.Windows.Forms.Label xnvalmax;
        private System.Windows.Forms.Label curconstl;
        private System.Windows.Forms.Label curvarl;
        private System.Windows.Forms.Label curvarl1;
        private System.Windows.Forms.Label curvarl2;
        private System.Windows.Forms.Label resatc;
        private System.Windows.Forms.Label resatr;
        private System.Windows.Forms.Label bitrateconstl;
        private System.Windows.Forms.Label bitrateconstl2;
        private System.Windows.Forms.Label bitratevar;
        private System.Windows.Forms.Label vecgain;
        private System.Windows.Forms.Label sl;
        private System.Windows.Forms.Label nl;
        private System.Windows.Forms.Label snr;
        private System.Windows.Forms.Label lc;
        private System.Windows.Forms.Label stom;
        private System.Windows.Forms.Label mtos;
        private System.Windows.Forms.Label m1;
        private System.Windows.Forms.Label m1val;
        private System.Windows.Forms.Label s1;
        private System.Windows.Forms.Label s1val;
        private System.Windows.Forms.Label m2;
        private System.Windows.Forms.Label m2val;
        private System.Windows.Forms.Label s2;
        private System.Windows.Forms.Label s2val;
        private System.Windows.Forms.Label m3;
        private System.Windows.Forms.Label m3val;
        private System.Windows.Forms.Label s3;
        private System.Windows.Forms.Label s3val;
        private System.Windows.Forms.Label lc1val;
        private System.Windows.Forms.Label lc2val;
        /// <summary>
        /// Axis bounds and sizes for the graph layout. They are static, so they are shared by every
        /// SNResult instance and rewritten by each constructor that builds graphs.
        /// </summary>
        private static int minx;
        private static int maxx;
        private static int miny;
        private static int maxy;
        /// <summary>
        /// maxnx is the plotting width of 600 pixel columns. windowmaxnx is the last column index
        /// (599), which setxcurpos uses to map a column onto a tone index.
        /// </summary>
        private static int maxnx;
        private static int windowmaxnx;
        private static int xmode;

        /// <summary>
        /// freq and step share one scale: tone number times AutoTestData.freqdiv. The axis labels
        /// divide them by freqdiv to get tone numbers and by 2000000 for the cursor MHz readout.
        /// </summary>
        private int freq;
        private int step;
        private int num;
        private int wmode;
        private int CurSpeedUp;
        /// <summary>
        /// One vertical pixel value for each of the 600 graph columns. dat and dat2 hold the
        /// central-end SN and bit curves, and datr and datr2 hold the remote-end ones; fb1_Click
        /// swaps between the pairs.
        /// </summary>
        private Int16[] dat = new short[600];
        private Int16[] dat2 = new short[600];
        private Int16[] datr = new short[600];
        private Int16[] datr2 = new short[600];
        private Int16[] toldatu = new short[600];
        private Int16[] toldatd = new short[600];
        private Int16[] imptoldatu = new short[13];
        private Int16[] imptoldatd = new short[13];
        private Int16[] imptolndat = new short[13];
        /// <summary>
        /// Direction of the held arrow button: 1 means right and 0 means left. Cursor_Tick reads
        /// it, and CurSpeedUp holds the extra pixels it adds on each tick.
        /// </summary>
        private int CurDir = 1;


        /// <summary>
        /// Sets up the common parts of the form, then branches on vmmode into the graph layout, the
        /// table layout, or neither. SNSide starts false, so the graph layout opens on the central
        /// end.
        /// </summary>
        public SNResult(int mode)
        {
            ValidRes = true;

            this.wmode = mode;
            AutoTestData.docmode = false;
            Name = txt.GetText(txt.SIGNALNOISERATIOSTR) + " " + txt.GetText(txt.RESULTSTR);
            HeadMenu.Text = txt.GetText(txt.SIGNALNOISERATIOSTR) + " " + txt.GetText(txt.RESULTSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = true;
            helpButton.Enabled = false;
            AutoTestData.SNSide = false;
            // Every vmmode not listed in either group falls to default, which adds nothing to the
            // form. finishclass must use the same two groups, or it will dispose labels that were
            // never created.
            switch (AutoTestData.AutomaticSetup.vmmode)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 14:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 33:
                case 34:
                case 35:
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 114:
                case 120:
                case 121:
                case 122:
                case 123:
                case 124:
                case 125:
                case 126:
                case 127:
                case 133:
                case 134:
                case 135:
                case 230:
                case 231:
                case 232:
                case 233:
                case 234:
                case 235:
                case 236:

                    {//SPERN && BITRATE
                        Name = txt.GetText(txt.SPERNBITRATESTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                        HeadMenu.Text = txt.GetText(txt.SPERNBITRATESTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                        // fb1 switches ends. fb2 and fb3 open lists of the SN and bit values for
                        // the current end. fb4 opens the SpeedCalc dialog.
                        fb1.Text = txt.GetText(txt.REMOTEEND_GOMBSTR);
                        fb1.Click += new System.EventHandler(this.fb1_Click);
                        fb2.Text = txt.GetText(txt.SPERNSTR)+ " " + txt.GetText(txt.LISTSTR);
                        fb2.Click += new System.EventHandler(this.fb2_Click);
                        fb3.Text = txt.GetText(txt.bSTR)+ " " + txt.GetText(txt.LISTSTR);
                        fb3.Click += new System.EventHandler(this.fb3_Click);
                        fb4.Text = txt.GetText(txt.MARGINSTR);
                        fb4.Click += new System.EventHandler(this.fb4_Click);


                        // Bit rates are worked out here from the stored per-tone arrays before any
                        // label shows them. The central-end data gives bitrateup (last argument
                        // true), and the remote-end data gives bitratedown.
                        AutoTestData.AutoResults.bitrateup = AutomaticTest.snbitrateresultvdsl(AutoTestData.AutoResults.ARSN_atC, AutoTestData.AutoResults.ARSNb_atC, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atC, true);
                        AutoTestData.AutoResults.bitratedown = AutomaticTest.snbitrateresultvdsl(AutoTestData.AutoResults.ARSN_atR, AutoTestData.AutoResults.ARSNb_atR, AutoTestData.AutoResults.ARLoss, AutoTestData.AutoResults.ARNoise_atR, false);

                        ArrowLeftButton.Enabled = true;
                        ArrowLeftButton.Visible = true;
                        ArrowLeftButton.Location = new Point(663, 366);
                        // DoubleClick is wired to the same handler as Click, so two quick clicks
                        // still move the cursor two steps. MouseDown and MouseUp start and stop
                        // the auto-repeat timer.
                        ArrowLeftButton.DoubleClick += new System.EventHandler(this.ArrowLeftButton_Click);
                        ArrowLeftButton.Click += new System.EventHandler(this.ArrowLeftButton_Click);
                        ArrowLeftButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArrowLeftButton_MouseDown);
                        ArrowLeftButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ArrowLeftButton_MouseUp);

                        ArrowRightButton.Enabled = true;
                        ArrowRightButton.Visible = true;
                        ArrowRightButton.Location = new Point(745, 366);
                        ArrowRightButton.DoubleClick += new System.EventHandler(this.ArrowRightButton_Click);
                        ArrowRightButton.Click += new System.EventHandler(this.ArrowRightButton_Click);
                        ArrowRightButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ArrowRightButton_MouseDown);
                        ArrowRightButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ArrowRightButton_MouseUp);

                        CursorTimer = new System.Windows.Forms.Timer();
                        // The timer ticks every 200 ms while enabled. It starts disabled and only
                        // the arrow MouseDown handlers turn it on.
                        CursorTimer.Interval = 200;
                        CursorTimer.Tick += new System.EventHandler(this.Cursor_Tick);
                        CursorTimer.Enabled = false;

                        AutoTestData.freqdiv = 8625;

                        // The tone index values (longn0 for the first tone, longns for the
                        // spacing, longnn for the count) are scaled by freqdiv. For example,
                        // longn0 = 32 gives freq = 32 × 8625 = 276000, so minx = 138.
                        this.freq = (int)AutoTestData.longn0 * AutoTestData.freqdiv;
                        this.step = (int)AutoTestData.longns * AutoTestData.freqdiv;
                        this.num = (short)AutoTestData.longnn;

                        minx = freq / 2000;
                        maxx = (freq + step * (this.num - 1)) / 2000;
                        miny = 0;
                        maxy = 80;
                        maxnx = 600;
                        xmode = 1;
                        // This must stay maxnx − 1. setxcurpos divides by it so that the last
                        // column, 599, lands exactly on tone num − 1.
                        windowmaxnx = maxnx - 1;

                        int xx, tt;
                        for (xx = 0; xx < maxnx; xx++)
                        {
                            // Maps pixel column xx to a tone index with integer division by 600,
                            // so tt stays below num. For example, with num = 4096, column 599
                            // gives 599 × 4096 / 600 = 4089.
                            tt = (xx * this.num) / maxnx;
                            // SN values are stored in hundredths of a dB (setxcurpos divides by
                            // 100), so × 0.02 gives 2 pixels per dB below a baseline at 167. For
                            // example, 4000 (40.00 dB) is plotted at 167 − 80 = 87. The clamp
                            // keeps zero or negative values on the baseline.
                            dat[xx] = (Int16)(167.0f - (AutoTestData.AutoResults.ARSN_atC[tt] * 0.02f));
                            if (dat[xx] > 167) dat[xx] = 167;
                            datr[xx] = (Int16)(167.0f - (AutoTestData.AutoResults.ARSN_atR[tt] * 0.02f));
                            if (datr[xx] > 167) datr[xx] = 167;

                            // The bit graph uses 4 pixels per bit/Hz below a baseline at 67, so
                            // the axis maximum of 15 reaches 67 − 60 = 7. Values at or below zero
                            // are clamped to the baseline.
                            dat2[xx] = (Int16)(67 - (AutoTestData.AutoResults.ARSNb_atC[tt] * 4));
                            if (dat2[xx] > 67) dat2[xx] = 67;

                            datr2[xx] = (Int16)(67 - (AutoTestData.AutoResults.ARSNb_atR[tt] * 4));
                            if (datr2[xx] > 67) datr2[xx] = 67;
                        }
                        // Each graph box is drawn twice with a different eighth-from-last
                        // argument. The central curves and cursors are then drawn into the upper
                        // SN box and the lower bit box.
                        DrawXYGraphBox(54, 65, maxnx - 1, 170, null, txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 9, 2, 0);
                        DrawXYGraphBox(54, 65, maxnx - 1, 170, null, txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 9, 3, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                        DrawXYGraphBox(54, 267, maxnx - 1, 70, txt.GetText(txt.MHZSTR), txt.GetText(txt.BPSHZSTR), minx, maxx, miny, 15, 4, 0x66, 0);
                        DrawXYGraphBox(54, 267, maxnx - 1, 70, txt.GetText(txt.MHZSTR), txt.GetText(txt.BPSHZSTR), minx, maxx, miny, 15, 4, 0xcb, 0);
                        DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        DrawCur2(xcurpos, Const.GRAPHCURSORPEN);

                        xndimenzio = CreateLabel1("xndim", 14f, "(n)", 1, 334, 357);
                        // The x-axis end labels show tone numbers: freq / freqdiv gives back
                        // longn0, and the right end gives longn0 + longns × (num − 1).
                        xnvalmin = CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 54, 357);
                        xnvalmax = CreateLabel1("xnmax", 14f, ((freq + step * (this.num - 1)) / AutoTestData.freqdiv).ToString(), 2, 54 + maxnx - 1, 357);
                        curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 144, 384);
                        curconstl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl = CreateLabel1("curvar", 14f, " ", 0, 148, 384);
                        curvarl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl1 = CreateLabel1("curvar1", 14f, " ", 0, 350, 384);
                        curvarl2 = CreateLabel1("curvar2", 14f, " ", 0, 475, 384);
                        curvarl1.ForeColor = Const.KISZEL_COLORRED;
                        curvarl2.ForeColor = Const.KISZEL_COLORRED;


                        resatc = CreateLabel1("resatc", 14f, txt.GetText(txt.SPERNSTR), 1, 334, 42);
                        resatr = CreateLabel1("resatr", 14f, txt.GetText(txt.bSTR), 1, 334, 245);

                        // The down and up captions sit at the same spot. Only one is visible at a
                        // time: the up caption at start for the central end, and fb1_Click swaps
                        // them.
                        bitrateconstl = CreateLabel1("bitrconst", 14f, txt.GetText(txt.BITRATEDOWNSTR) + ":", 2, 193, 416);
                        bitrateconstl.ForeColor = Const.KISZEL_COLORRED;
                        bitrateconstl.Visible = false;
                        bitrateconstl2 = CreateLabel1("bitr2const", 14f, txt.GetText(txt.BITRATEUPSTR) + ":", 2, 193, 416);
                        bitrateconstl2.ForeColor = Const.KISZEL_COLORRED;
                        bitratevar = CreateLabel1("bitrvar", 14f, " ", 0, 197, 416);
                        // Starts with bitrateup, to match the central end shown first. fb1_Click
                        // and fb4_Click rewrite this label when the end changes or the margin
                        // dialog closes.
                        bitratevar.Text = AutoTestData.AutoResults.bitrateup.ToString() + txt.GetText(txt.KBITPROSECSTR);
                        SetLabelSize(bitratevar);
                        vecgain = CreateLabel1("vectoring gain", 14f, txt.GetText(txt.VECTORINGSTR) + " " +txt.GetText(txt.GAINSTR) + ": "+AutoTestData.AutoResults.vgain.ToString("0.00"), 0, 400, 416);
                        vecgain.Visible = false;

                        // Must run after curvarl, curvarl1, curvarl2 and vecgain exist, because
                        // setxcurpos writes into all of them.
                        setxcurpos();
                        gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb_MouseDown);
                        gresb2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb2_MouseDown);

                        // In report mode the form runs itself: it switches to the remote end,
                        // captures the screen, switches back and captures again. Then it produces
                        // the SN list and closes, all inside the constructor.
                        if (var.dir_type == 2)
                        {
                            AutoTestData.docmode = true;
                            if (var.setupdocument.Graphics)
                            {
                                // The first call flips SNSide to true, so the first screenshot
                                // shows the remote end. The second call flips it back to the
                                // central end. Each DoEvents lets the form paint before
                                // docPrintSzkrin captures it.
                                fb1_Click(null, null);
                                Show();
                                Application.DoEvents();
                                docPrintSzkrin();
                                // Each screenshot increases picidx and writes a page-break marker
                                // line plus a marker line carrying the new picture index into the
                                // report.
                                AutoTestData.picidx += 1;
                                AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline("<<<" + AutoTestData.picidx.ToString(), " ", " ", " ", " ", " ");
                                fb1_Click(null, null);
                                Show();
                                Application.DoEvents();
                                docPrintSzkrin();
                                AutoTestData.picidx += 1;
                                AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline("<<<" + AutoTestData.picidx.ToString(), " ", " ", " ", " ", " ");
                            }
                            // SNSide is back to false here, but fb2_Click checks docmode first, so
                            // it lists the remote-end SN array and also builds a SpeedCalc(3).
                            fb2_Click(null, null);
                            Close();
                            finishclass();
                            esc_Click(null, null);
                        }
                    }

                    break;
                case 7:
                case 8:
                case 10:
                case 107:
                case 108:
                case 237:
                case 238:
                case 239:
                    {
                        // Table layout: four section headings, each followed by master and slave
                        // value labels laid out in two columns.
                        sl = CreateLabel1("signallevel", 20f, txt.GetText(txt.SIGNALLEVELSTR), 1, 334, 76);
                        nl = CreateLabel1("noiselevel", 20f, txt.GetText(txt.NOISELEVELSTR), 1, 334, 154);
                        snr = CreateLabel1("signalnoiseratio", 20f, txt.GetText(txt.SIGNALNOISERATIOSTR), 1, 334, 234);
                        lc = CreateLabel1("linecapacity", 20f, txt.GetText(txt.LINECAPACITYSTR), 1, 334, 314);

                        m1 = CreateLabel1("signallevel", 14f, txt.GetText(txt.MASTERSTR) + ":", 2, 169, 102);
                        // Levels are stored in hundredths and shown with two decimals. For
                        // example, a signallevelM of −1234 is displayed as −12.34 followed by the
                        // DBM text.
                        m1val = CreateLabel1("signallevel", 14f, (AutoTestData.AutoResults.signallevelM / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR), 1, 228, 102);
                        s1 = CreateLabel1("signallevel", 14f, txt.GetText(txt.SLAVESTR) + ":", 2, 480, 102);
                        s1val = CreateLabel1("signallevel", 14f, (AutoTestData.AutoResults.signallevelS / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR), 1, 538, 102);

                        m2 = CreateLabel1("noiselevel", 14f, txt.GetText(txt.MASTERSTR) + ":", 2, 169, 185);
                        m2val = CreateLabel1("noiselevel", 14f, (AutoTestData.AutoResults.noiselevelM / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR), 1, 228, 185);
                        s2 = CreateLabel1("noiselevel", 14f, txt.GetText(txt.SLAVESTR) + ":", 2, 480, 185);
                        s2val = CreateLabel1("noiselevel", 14f, (AutoTestData.AutoResults.noiselevelS / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR), 1, 538, 185);

                        m3 = CreateLabel1("signalnoiseratio", 14f, txt.GetText(txt.MASTERSTR) + ":", 2, 169, 264);
                        m3val = CreateLabel1("signalnoiseratio", 14f, (AutoTestData.AutoResults.snrM / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR), 1, 228, 264);
                        s3 = CreateLabel1("signalnoiseratio", 14f, txt.GetText(txt.SLAVESTR) + ":", 2, 480, 264);
                        s3val = CreateLabel1("signalnoiseratio", 14f, (AutoTestData.AutoResults.snrS / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR), 1, 538, 264);

                        stom = CreateLabel1("slavetomaster", 14f, txt.GetText(txt.SLAVETOMASTERSTR) + ":", 2, 356, 344);
                        // The slave-to-master row shows bitratedown and the master-to-slave row
                        // shows bitrateup. Both come from the stored results; this branch does not
                        // compute them.
                        lc1val = CreateLabel1("linecapacity", 14f, AutoTestData.AutoResults.bitratedown.ToString() + txt.GetText(txt.KBITPROSECSTR), 1, 429, 344);
                        mtos = CreateLabel1("mastretoslave", 14f, txt.GetText(txt.MASTERTOSLAVESTR) + ":", 2, 356, 364);
                        lc2val = CreateLabel1("linecapacity", 14f, AutoTestData.AutoResults.bitrateup.ToString() + txt.GetText(txt.KBITPROSECSTR), 1, 429, 364);


                        if (var.dir_type == 2)
                        {
                            string r;
                            string p;
                            AutoTestData.docmode = true;
                            if (var.setupdocument.Graphics)
                            {
                                Show();
                                Application.DoEvents();
                                docPrintSzkrin();
                                AutoTestData.picidx += 1;
                                AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline("<<<" + AutoTestData.picidx.ToString(), " ", " ", " ", " ", " ");

                            }
                            // Writes the table into the report as six-column rows, rebuilding the
                            // same strings as the labels. Master values go in the fourth column
                            // and slave values in the fifth, with blank rows between blocks.
                            AutomaticTest.docresline(txt.GetText(txt.SIGNALNOISERATIOSTR), " ", " ", " ", " ", " ");
                            r = (AutoTestData.AutoResults.signallevelM / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR);
                            p = (AutoTestData.AutoResults.signallevelS / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR);
                            AutomaticTest.docresline(" ", " ", " ", m1.Text, s1.Text, " ");
                            AutomaticTest.docresline(sl.Text, " ", " ", r, p, " ");
                            r = (AutoTestData.AutoResults.noiselevelM / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR);
                            p = (AutoTestData.AutoResults.noiselevelS / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR);
                            AutomaticTest.docresline(nl.Text, " ", " ", r, p, " ");
                            r = (AutoTestData.AutoResults.snrM / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR);
                            p = (AutoTestData.AutoResults.snrS / 100.0f).ToString("0.00") + txt.GetText(txt.DBMSTR);
                            AutomaticTest.docresline(snr.Text, " ", " ", r, p, " ");
                            AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            r = Convert.ToString(AutoTestData.AutoResults.bitratedown.ToString() + txt.GetText(txt.KBITPROSECSTR));
                            p = Convert.ToString(AutoTestData.AutoResults.bitrateup.ToString() + txt.GetText(txt.KBITPROSECSTR));
                            AutomaticTest.docresline(" ", " ", " ", stom.Text, mtos.Text, " ");
                            AutomaticTest.docresline(lc.Text, " ", " ", r, p, " ");
                            AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            Close();
                            finishclass();
                            esc_Click(null, null);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Converts the cursor column into a tone index, then refreshes the frequency readout and
        /// the SN and bit readouts for the end chosen by SNSide. Every cursor move and end switch
        /// calls this.
        /// </summary>
        private void setxcurpos()
        {
            float curfreq = 1.0f;
            // The index is computed with integer division by windowmaxnx (599), so column 0 maps
            // to tone 0 and column 599 maps to num − 1. For example, with num = 4096 and xcurpos =
            // 300, the index is 300 × 4095 / 599 = 2050.
            curfreq = freq + (step * (xcurpos * (this.num - 1) / windowmaxnx));
            // onum is the tone number again. With freq = 276000, step = 8625 and index 2050,
            // curfreq = 17957250, so onum = 2082 and the readout shows 8.979 MHz.
            int onum = (int)(curfreq / AutoTestData.freqdiv);
            int anum = (xcurpos * (this.num - 1) / windowmaxnx);
            curvarl.Text = (curfreq / 2000000.0f).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + onum.ToString() + ") ";
            SetLabelSize(curvarl);
            // Raw copies are read once so each readout can be checked against the Int16.MinValue
            // marker. A readout whose value equals the marker is set to null.
            short arsr = AutoTestData.AutoResults.ARSN_atR[anum];
            short arsc = AutoTestData.AutoResults.ARSN_atC[anum];
            short arbr = AutoTestData.AutoResults.ARSNb_atR[anum];
            short arbc = AutoTestData.AutoResults.ARSNb_atC[anum];
            // The SN readout converts hundredths to dB with one decimal. For example, 4567 is
            // shown as 45.7.
            if (AutoTestData.SNSide)
            {
                curvarl1.Text = txt.GetText(txt.SPERNSTR) + ": " + ((float)(AutoTestData.AutoResults.ARSN_atR[anum] / 100.0f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                if (arsr == Int16.MinValue)
                    curvarl1.Text = null;
            }
            else
            {
                curvarl1.Text = txt.GetText(txt.SPERNSTR) + ": " + ((float)(AutoTestData.AutoResults.ARSN_atC[anum] / 100.0f)).ToString("0.0") + txt.GetText(txt.DBSTR);
                if(arsc == Int16.MinValue)
                    curvarl1.Text = null;
            }
            SetLabelSize(curvarl1);
            // On the remote end, the vectoring gain label is refreshed and shown only when
            // AutomaticTest.isvect() returns nonzero. On the central end, fb1_Click has already
            // hidden it.
            if (AutoTestData.SNSide)
            {
                vecgain.Text = txt.GetText(txt.VECTORINGSTR) + " " + txt.GetText(txt.GAINSTR) + ": " + AutoTestData.AutoResults.vgain.ToString("0.00");
                if (AutomaticTest.isvect() == 0)
                    vecgain.Visible = false;
                else
                    vecgain.Visible = true;
                SetLabelSize(vecgain);
                // Bit values are shown as whole bits/Hz, without scaling.
                curvarl2.Text = txt.GetText(txt.bSTR) + ": " + ((int)(float)AutoTestData.AutoResults.ARSNb_atR[anum]).ToString()+txt.GetText(txt.BPSHZSTR);
                if(arbr == Int16.MinValue)
                    curvarl2.Text = null;
            }
            else
            {
                curvarl2.Text = txt.GetText(txt.bSTR) + ": " + ((int)(float)AutoTestData.AutoResults.ARSNb_atC[anum]).ToString() + txt.GetText(txt.BPSHZSTR);
                if (arbc == Int16.MinValue)
                    curvarl2.Text = null;
            }
            SetLabelSize(curvarl2);
        }

        /// <summary>
        /// Disposes the labels created for the active layout, using the same vmmode groups as the
        /// constructor. It is called after Close in report mode.
        /// </summary>
        private void finishclass()
        {
            switch (AutoTestData.AutomaticSetup.vmmode)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 14:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 33:
                case 34:
                case 35:
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 114:
                case 120:
                case 121:
                case 122:
                case 123:
                case 124:
                case 125:
                case 126:
                case 127:
                case 133:
                case 134:
                case 135:
                case 230:
                case 231:
                case 232:
                case 233:
                case 234:
                case 235:
                case 236:
                    {
                        // Graph layout: releases the graph boxes through the base helper, then the
                        // axis, cursor and heading labels.
                        DrawXYGraphBoxdispose();
                        xndimenzio.Dispose();
                        xnvalmin.Dispose();
                        xnvalmax.Dispose();
                        curconstl.Dispose();
                        curvarl.Dispose();
                        curvarl1.Dispose();
                        curvarl2.Dispose();
                        resatc.Dispose();
                        resatr.Dispose();
                        break;
                    }
                case 7:
                case 8:
                case 10:
                case 107:
                case 108:
                case 237:
                case 238:
                case 239:
                    {
                        // Table layout: disposes all twenty labels made for the master/slave
                        // table.
                        sl.Dispose();
                        nl.Dispose();
                        snr.Dispose();
                        lc.Dispose();
                        stom.Dispose();
                        mtos.Dispose();
                        m1.Dispose();
                        m1val.Dispose();
                        s1.Dispose();
                        s1val.Dispose();
                        m2.Dispose();
                        m2val.Dispose();
                        s2.Dispose();
                        s2val.Dispose();
                        m3.Dispose();
                        m3val.Dispose();
                        s3.Dispose();
                        s3val.Dispose();
                        lc1val.Dispose();
                        lc2val.Dispose();
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Flips SNSide and redraws both graphs, the cursors, the title, the button text and the
        /// bit-rate caption for the newly chosen end. It then calls setxcurpos so the readouts
        /// follow the new end at the same column.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            AutoTestData.SNSide = !AutoTestData.SNSide;
            if (AutoTestData.SNSide)
            {//remote
                Name = txt.GetText(txt.SPERNBITRATESTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                HeadMenu.Text = txt.GetText(txt.SPERNBITRATESTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                // The remote end uses the datr and datr2 buffers and bitratedown. The down caption
                // replaces the up caption at the same position.
                DrawGraph(datr, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                DrawGraph2(datr2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                resatc.Text = txt.GetText(txt.SPERNSTR);
                fb1.Text = txt.GetText(txt.CENTRALEND_GOMBSTR);
                bitratevar.Text = AutoTestData.AutoResults.bitratedown.ToString() + txt.GetText(txt.KBITPROSECSTR);
                SetLabelSize(bitratevar);
                bitrateconstl.Visible = true;
                bitrateconstl2.Visible = false;
                SetLabelSize(bitrateconstl);
                SetLabelSize(bitrateconstl2);
                vecgain.Text = txt.GetText(txt.VECTORINGSTR) + " " + txt.GetText(txt.GAINSTR) + ": " + AutoTestData.AutoResults.vgain.ToString("0.00");
                // The vectoring gain label appears only on the remote end, and only when
                // AutomaticTest.isvect() returns nonzero.
                if (AutomaticTest.isvect() == 0)
                    vecgain.Visible = false;
                else
                    vecgain.Visible = true;
                SetLabelSize(vecgain);
            }
            else
            {//central
                Name = txt.GetText(txt.SPERNBITRATESTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                HeadMenu.Text = txt.GetText(txt.SPERNBITRATESTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                resatc.Text = txt.GetText(txt.SPERNSTR);
                fb1.Text = txt.GetText(txt.REMOTEEND_GOMBSTR);
                bitratevar.Text = AutoTestData.AutoResults.bitrateup.ToString() + txt.GetText(txt.KBITPROSECSTR);
                SetLabelSize(bitratevar);
                // Back on the central end: bitrateup, the up caption, and the gain label hidden.
                bitrateconstl.Visible = false;
                bitrateconstl2.Visible = true;
                vecgain.Visible = false;
                SetLabelSize(vecgain);
            }
            SetLabelSize(resatc);
            setxcurpos();

        }

        /// <summary>
        /// Opens a list of per-tone SN values, with 2 for the remote array and 1 for the central
        /// one as the third argument. The list object is not kept.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            int curvis = 0;
            // The report-mode path is checked first and ignores SNSide: it lists the remote array
            // and also constructs SpeedCalc(3), pumping messages after each.
            if (AutoTestData.docmode)
            {
                curvis = 2;
                ListResult mynew = new ListResult(AutoTestData.AutoResults.ARSN_atR, this.num, curvis, 3);
                Application.DoEvents();
                SpeedCalc snsp = new SpeedCalc(3);
                Application.DoEvents();
                return;
            }
            if (AutoTestData.SNSide == true)
            {
                curvis = 2;
                ListResult mynew = new ListResult(AutoTestData.AutoResults.ARSN_atR, this.num, curvis, 3);
                Application.DoEvents();
                return;
            }
            curvis = 1;
            ListResult mynew1 = new ListResult(AutoTestData.AutoResults.ARSN_atC, this.num, curvis, 3);
            Application.DoEvents();
        }

        /// <summary>
        /// Like fb2_Click but for the bit-loading arrays, with 4 as the last ListResult argument.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            int curvis = 0;
            if (AutoTestData.SNSide)
            {
                curvis = 2;
                ListResult myres = new ListResult(AutoTestData.AutoResults.ARSNb_atR, this.num, curvis, 4);
            }
            else {
                curvis = 1;
                ListResult myres1 = new ListResult(AutoTestData.AutoResults.ARSNb_atC, this.num, curvis, 4);
            }
        }

        /// <summary>
        /// Opens SpeedCalc as a modal dialog: 2 for the remote end, 1 for the central end. After it
        /// closes, the bit-rate label is reloaded from AutoResults for that end and the cursor
        /// readouts are refreshed.
        /// </summary>
        private void fb4_Click(object sender, EventArgs e)
        {
            if (AutoTestData.SNSide == true)
            {

                SpeedCalc spcal= new SpeedCalc(2);
                spcal.ShowDialog();
                spcal = null;
                bitratevar.Text = AutoTestData.AutoResults.bitratedown.ToString() + txt.GetText(txt.KBITPROSECSTR);
            }
            else
            {
                SpeedCalc spcal = new SpeedCalc(1);
                spcal.ShowDialog();
                spcal = null;
                bitratevar.Text = AutoTestData.AutoResults.bitrateup.ToString() + txt.GetText(txt.KBITPROSECSTR);
            }
            SetLabelSize(bitratevar);
            setxcurpos();
        }

        /// <summary>
        /// The list always uses the central bit array, a count of 20 and 10 as the last argument.
        /// Only curvis follows SNSide.
        /// </summary>
        private void fb5_Click(object sender, EventArgs e)
        {
            int curvis;
            if (AutoTestData.SNSide == true)
            {
                curvis = 2;
            }
            else
            {
                curvis = 1;
            }
            ListResult tt = new ListResult(AutoTestData.AutoResults.ARSNb_atC, 20, curvis, 10);
        }

        /// <summary>
        /// Moves the cursor one step (xmode pixels) left, stopping at column 0, then updates the
        /// readouts and redraws the cursor on both graphs.
        /// </summary>
        private void ArrowLeftButton_Click(object sender, EventArgs e)
        {
            xcurpos -= xmode;
            if (xcurpos < 0)
                xcurpos = 0;
            setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }
        /// <summary>
        /// Mirror of the left step, stopping at column maxnx − 1 (599).
        /// </summary>
        private void ArrowRightButton_Click(object sender, EventArgs e)
        {
            xcurpos += xmode;
            if (xcurpos > maxnx - 1)
                xcurpos = maxnx - 1;
            setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }

        /// <summary>
        /// While the button is still pressed, each tick moves 10 + CurSpeedUp pixels and then
        /// increases CurSpeedUp by 10. Steps run 10, 20, 30 and so on, so after three ticks (600
        /// ms) the cursor has moved 60 pixels, clamped to 0..599.
        /// </summary>
        private void Cursor_Tick(object sender, EventArgs e)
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
                if (xcurpos > maxnx - 1)
                    xcurpos = maxnx - 1;
            }
            setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }
        /// <summary>
        /// MouseDown only starts the timer and sets the direction. The Click event still moves one
        /// step by itself.
        /// </summary>
        private void ArrowRightButton_MouseDown(object sender, MouseEventArgs e)
        {
            CursorTimer.Enabled = true;
            CurDir = 1;
        }

        /// <summary>
        /// Stopping the timer and resetting CurSpeedUp makes the next hold start again at 10-pixel
        /// steps.
        /// </summary>
        private void ArrowRightButton_MouseUp(object sender, MouseEventArgs e)
        {
            CursorTimer.Enabled = false;
            CurSpeedUp = 0;
        }
        private void ArrowLeftButton_MouseDown(object sender, MouseEventArgs e)
        {
            CursorTimer.Enabled = true;
            CurDir = 0;
        }

        private void ArrowLeftButton_MouseUp(object sender, MouseEventArgs e)
        {
            CursorTimer.Enabled = false;
            CurSpeedUp = 0;
        }

        /// <summary>
        /// A left click puts the cursor directly at the clicked x position inside the graph box,
        /// then refreshes the readouts and both cursors.
        /// </summary>
        private void gresb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                xcurpos = (int)e.X;
                setxcurpos();
                DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
            }
        }

        private void gresb2_MouseDown(object sender, MouseEventArgs e)
        {
            // A click on the lower graph is handled the same way, so both graphs move the one
            // shared cursor.
            gresb_MouseDown(sender, e);
        }
    }
}
