/*
 * Shows the noise results of an automatic test as one graph, or as two side by side for the
 * central and remote ends, with a movable cursor that reads out frequency and level. The
 * constructor turns vmmode (and, for vmmode 11, sysindmode) into a display code, sets the sweep
 * and axis values, scales the result arrays into dat and dat2, draws the graphs and hooks up the
 * cursor controls. Every cursor move, from the arrow buttons, the hold-to-repeat timer or a click
 * on a graph, goes through setxcurpos, which turns the cursor column into a sample index and
 * frequency and rewrites the labels. fb2 and fb5 open ListResult tables, or in modes 12 and 30 fb5
 * switches between the master and slave end. The static xmode, axis bounds and reslstmode,
 * together with AutoTestData.freqdiv, are written by the constructor and read by the handlers
 * afterwards. In document mode the constructor prints, lists and closes the form by itself.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using System.Drawing.Printing;
using Microsoft.WindowsCE.Forms;


using System.Drawing;

namespace DorroDor
{
	/// <summary>
    /// AutoTest Noise Results
	/// </summary>
    internal class NoiseResult : MeasForm
    {
        /// <summary>
        /// Axis end labels under the right graph (or the only graph) and, with the 2 suffix, under
        /// the left graph of the two-end view.
        /// </summary>
        Label xndimenzio, xnvalmin, xnvalmax;
        Label xndimenzio2, xnvalmin2, xnvalmax2;
        /// <summary>
        /// Cursor readout: curvarl shows the frequency, curvarl1 the central or master level,
        /// curvarl2 the remote level.
        /// </summary>
        Label curconstl, curvarl, curvarl1, curvarl2;
        Label resatc, resatr;
        Label psophonoisel, psophonoisevall;
        /// <summary>
        /// Sweep start, step and point count in the units of the chosen mode; setxcurpos turns a
        /// cursor column into freq + step * index.
        /// </summary>
        int freq, step, num;
        private System.Windows.Forms.Timer CursorTimer;
        /// <summary>
        /// 1 for the single-graph view, 2 for the two-end view; constructor cases 12, 13, 30 and 31
        /// force it to 1.
        /// </summary>
        int wmode;
        /// <summary>
        /// Extra columns added per timer tick while an arrow is held; it grows by 10 each tick and
        /// MouseUp sets it back to 0.
        /// </summary>
        int CurSpeedUp = 0;
        /// <summary>
        /// Cursor step and click snap unit; every constructor case shown sets it to 1.
        /// </summary>
        static int xmode;
        /// <summary>
        /// Axis bounds and plot width in columns: maxnx is 600 for one graph or 300 per graph in
        /// the two-end view, and windowmaxnx is the last column index.
        /// </summary>
        static int minx, maxx, miny, maxy, maxnx, windowmaxnx;
        /// <summary>
        /// Static list mode passed to ListResult: constructor case 13 sets 12 and cases 12, 30 and
        /// 31 set 13, so each list call that reads it runs after the constructor has set it.
        /// </summary>
        static int reslstmode = 12;

        /// <summary>
        /// Scaled plot values, one per column: dat holds the central or master end and dat2 the
        /// remote or slave end.
        /// </summary>
        short[] dat = new short[600];
        short[] dat2 = new short[600];
        short[] toldatu = new short[600];
        short[] toldatd = new short[600];

        short[] imptoldatu = new short[13];
        short[] imptoldatd = new short[13];
        short[] imptolndat = new short[13];

        /// <summary>
        /// Which end the single graph shows in modes 12 and 30; fb5 flips it, and setxcurpos and
        /// fb2 read it.
        /// </summary>
        bool masterside = true;
        /// <summary>
        /// Direction for Cursor_Tick: 0 is left, 1 is right, set by the matching MouseDown handler.
        /// </summary>
        int CurDir = 1;


        /// <summary>
        /// Constructor
        /// </summary>
        public NoiseResult(int mode)
        {
            wmode = mode;
            AutoTestData.docmode = false;
            ValidRes = true;
            // Gets the generic noise title; in mode 12 setxcurpos replaces it with the master or
            // slave end title.
            this.Name = txt.GetText(txt.NOISESTR);
            this.HeadMenu.Text = txt.GetText(txt.NOISESTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = true;
            helpButton.Enabled = false;

            fb2.Text = txt.GetText(txt.LISTSTR);
            fb2.Click += new EventHandler(fb2_Click);

            ArrowLeftButton.Enabled = true;
            ArrowLeftButton.Visible = true;
            ArrowLeftButton.Location = new System.Drawing.Point(663, 366);
            ArrowLeftButton.DoubleClick += new System.EventHandler(this.ArrowLeftButton_Click);
            ArrowLeftButton.Click += new System.EventHandler(this.ArrowLeftButton_Click);
            ArrowLeftButton.MouseDown += new MouseEventHandler(this.ArrowLeftButton_MouseDown);
            ArrowLeftButton.MouseUp += new MouseEventHandler(this.ArrowLeftButton_MouseUp);

            ArrowRightButton.Enabled = true;
            ArrowRightButton.Visible = true;
            ArrowRightButton.Location = new System.Drawing.Point(745, 366);
            ArrowRightButton.DoubleClick += new System.EventHandler(this.ArrowRightButton_Click);
            ArrowRightButton.Click += new System.EventHandler(this.ArrowRightButton_Click);
            ArrowRightButton.MouseDown += new MouseEventHandler(this.ArrowRightButton_MouseDown);
            ArrowRightButton.MouseUp += new MouseEventHandler(this.ArrowRightButton_MouseUp);


            // Runs only while an arrow button is held: MouseDown enables it and MouseUp disables
            // it, so each 200 ms tick moves the cursor again.
            CursorTimer = new System.Windows.Forms.Timer();
            CursorTimer.Interval = 200;
            CursorTimer.Tick += new System.EventHandler(this.Cursor_Tick);
            CursorTimer.Enabled = false;

            // mod starts as vmmode; for vmmode 11 the system indicator mode chooses a code that
            // reuses one of the cases in the switch below.
            int i, j, mod = AutoTestData.AutomaticSetup.vmmode;
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    // Sets fixed sweep values here because case 30 below reads freq, step and num
                    // but does not set them.
                    case 0:
                        mod = 30;
                        freq = 200;
                        step = 20;
                        num = 171;
                        break;

                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        // The 2000 divisor set here survives the switch below, because the 8625
                        // reset skips codes 28 and 29.
                        AutoTestData.freqdiv = 2000;
                        mod = 28;
                        break;

                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        AutoTestData.freqdiv = 2000;
                        mod = 29;
                        break;

                    // A single point at the configured frequency: num 1 and step 0 make every
                    // cursor column read index 0.
                    case 9:
                        mod = 31;
                        freq = AutoTestData.AutomaticSetup.sysindfreq;
                        step = 0;
                        num = 1;
                        break;

                    case 10:
                    case 11:
                    case 12:
                        mod = 32;
                        break;
                }
            }

            switch (mod)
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
                case 28:
                case 29:
                case 32:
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
                    // Example with freqdiv 8625, longn0 10, longns 2 and longnn 50: freq 86250,
                    // step 17250, minx = 86250 / 2000 = 43, maxx = (86250 + 17250 * 49) / 2000 =
                    // 465.
                    if ((mod != 28) && (mod != 29))
                        AutoTestData.freqdiv = 8625;
                    freq = AutoTestData.longn0 * AutoTestData.freqdiv;
                    step = AutoTestData.longns * AutoTestData.freqdiv;
                    num = (short)AutoTestData.longnn;
                    minx = freq / 2000;
                    maxx = (freq + (step * (num - 1))) / 2000;
                    miny = -140;
                    maxy = -20;
                    maxnx = 600;
                    xmode = 1;
                    // The two-end view puts two 300-column graphs side by side instead of one
                    // 600-column graph.
                    if (mode == 2)
                        maxnx = 300;
                    windowmaxnx = maxnx - 1;

                    xndimenzio = CreateLabel1("xndim", 14F, "(n)", 1, 354 + windowmaxnx / 2, 354);
                    // freq / freqdiv gives back longn0, so the end labels show start and end
                    // indices, for example 10 and 10 + 2 * 49 = 108 with the values above.
                    xnvalmin = CreateLabel1("xnmin", 14F, (freq / AutoTestData.freqdiv).ToString(), 0, 354, 354);
                    xnvalmax = CreateLabel1("xnmax", 14F, ((freq + (step * (num - 1))) / AutoTestData.freqdiv).ToString(), 2, 354 + windowmaxnx, 354);
                    xndimenzio2 = CreateLabel1("xndim", 14F, "(n)", 1, 15 + windowmaxnx / 2, 354);
                    xnvalmin2 = CreateLabel1("xnmin", 14F, (freq / AutoTestData.freqdiv).ToString(), 0, 15, 354);
                    xnvalmax2 = CreateLabel1("xnmax", 14F, ((freq + (step * (num - 1))) / AutoTestData.freqdiv).ToString(), 2, 15 + windowmaxnx, 354);
                    break;

                case 7:
                case 8:
                case 10:
                case 107:
                case 108:
                case 237:
                case 238:
                case 239:
                    // These codes use a 2000 divisor and leave the axis end labels empty.
                    AutoTestData.freqdiv = 2000;
                    freq = AutoTestData.longn0 * AutoTestData.freqdiv;
                    step = AutoTestData.longns * AutoTestData.freqdiv;
                    num = (short)AutoTestData.longnn;
                    minx = freq / 2000;
                    maxx = (freq + (step * (num - 1))) / 2000;
                    miny = -140;
                    maxy = -20;
                    maxnx = 600;
                    xmode = 1;
                    if (mode == 2)
                        maxnx = 300;
                    windowmaxnx = maxnx - 1;

                    xndimenzio = CreateLabel1("xndim", 14F, "", 1, 504, 354);
                    xnvalmin = CreateLabel1("xnmin", 14F, "", 0, 354, 354);
                    xnvalmax = CreateLabel1("xnmax", 14F, "", 2, 654, 354);
                    xndimenzio2 = CreateLabel1("xndim", 14F, "", 1, 170, 354);
                    xnvalmin2 = CreateLabel1("xnmin", 14F, "", 0, 20, 354);
                    xnvalmax2 = CreateLabel1("xnmax", 14F, "", 2, 320, 354);
                    break;


                case 13:
                    // Forcing mode to 1 here also sets wmode, so the single-graph layout below and
                    // the handlers all treat this as a one-graph view.
                    mode = 1;
                    wmode = mode;
                    reslstmode = 12;
                    // Fixed sweep of 25 points: minx = 160000 / 2000 = 80 and maxx = (160000 +
                    // 80000 * 24) / 2000 = 1040.
                    freq = 160000;
                    step = 80000;
                    num = 25;
                    minx = freq / 2000;
                    maxx = (freq + (step * (num - 1))) / 2000;
                    miny = -120;
                    maxy = 0;
                    maxnx = 600;
                    xmode = 1;
                    if (mode == 2)
                        maxnx = 300;
                    windowmaxnx = maxnx - 1;
                    AutoTestData.freqdiv = 2;
                    break;

                case 12:
                case 30:
                case 31:
                    // Codes 30 and 31 already got freq, step and num from the sysindmode switch,
                    // so only code 12 sets them here.
                    if (mod == 12)
                    {
                        freq = 200;
                        step = 20;
                        num = 171;
                        miny = -100;
                    }
                    else
                        miny = -120;
                    maxy = 0;
                    mode = 1;
                    wmode = mode;
                    reslstmode = 13;
                    // These axis bounds use the raw freq units with no division by 2000, for
                    // example 200 and 200 + 20 * 170 = 3600 for code 12.
                    minx = freq;
                    maxx = freq + (step * (num - 1));
                    maxnx = 600;
                    xmode = 1;
                    windowmaxnx = maxnx - 1;
                    // A divisor of 1 makes the index value in setxcurpos equal to f itself.
                    AutoTestData.freqdiv = 1;

                    // Here fb5 switches the shown end instead of listing; mode was forced to 1
                    // above, so the mode 2 block below does not add a second handler.
                    fb5.Text = txt.GetText(txt.SIDESTR);
                    fb5.Click += new EventHandler(fb5_Click);

                    AutoTestData.reslistcol = 2;
                    break;
            }

            if (mode == 2)
            {
                fb5.Text = txt.GetText(txt.LISTSTR);
                fb5.Click += new EventHandler(fb5_Click);
            }

            //preparing the graph data
            for (i = 0; i < maxnx; i++)
            {
                if (AutoTestData.AutomaticSetup.vmmode == 13)
                {
                    // vmmode 13 always runs with wmode 1, so the 600 mapping applies: column 599
                    // reads index 599 * 25 / 600 = 24, the last point.
                    j = (i * num) / 300;
                    if (wmode == 1)
                        j = (i * num) / 600;
                    // Results are in hundredths of a dB; for example -6000 gives 30 + 90.09,
                    // stored as 120, and 0 gives 30.
                    dat[i] = (short)(30.0 + ((double)AutoTestData.AutoResults.ARNoise_atC[j] / -66.6));
                }
                else if (AutoTestData.AutomaticSetup.vmmode == 12)
                {
                    j = (i * num) / 300;
                    if (wmode == 1)
                        j = (i * num) / 600;
                    // Both ends are scaled because fb5 can switch the graph to dat2; for example
                    // -5000 gives 20 + 100 = 120.
                    dat[i] = (short)(20.0 + ((double)AutoTestData.AutoResults.ARNoise_atC[j] / -50.0));
                    dat2[i] = (short)(20.0 + ((double)AutoTestData.AutoResults.ARNoise_atR[j] / -50.0));
                }
                else
                {
                    // For these modes the first 300 columns are filled here, with the mapping of
                    // the branch below: 300 columns in the two-end view, 600 in the single view.
                    if (((AutoTestData.AutomaticSetup.vmmode == 14) || (AutoTestData.AutomaticSetup.vmmode == 233)) && (i < 300))
                    {
                        j = (i * num) / 300; //compressing data
                        if (wmode == 1)
                            j = (i * num) / 600;
                        // Integer division truncates: -8000 gives (2000 - 8000) / -66 = 90, so the
                        // stored value is 120.
                        dat[i] = (short)(30 + (2000 + AutoTestData.AutoResults.ARNoise_atC[j]) / -66);
                        if (mode == 2)
                            dat2[i] = (short)(30 + (2000 + AutoTestData.AutoResults.ARNoise_atR[j]) / -66);
                    }
                    else
                    {
                        // Two-end view: column i of 300 reads index i * num / 300; single view: i
                        // * num / 600, so the last column always reads index num - 1.
                        j = (i * num) / 300; //compressing data
                        if (wmode == 1)
                            j = (i * num) / 600;
                        dat[i] = (short)(30 + (2000 + AutoTestData.AutoResults.ARNoise_atC[j]) / -66);
                        // The remote end array is filled in the two-end view and in the system
                        // indicator mode 0 view, where fb5 switches to it; otherwise dat2 keeps its zeros.
                        if ((wmode == 2) || ((AutoTestData.AutomaticSetup.vmmode == 11) && (AutoTestData.AutomaticSetup.sysindmode == 0)))
                            dat2[i] = (short)(30 + (2000 + AutoTestData.AutoResults.ARNoise_atR[j]) / -66);
                    }
                }
            }

            // The right box at x 354 shows the central end through DrawGraph and DrawCur, and the
            // left box at x 15 shows the remote end through DrawGraph2 and DrawCur2, matching the
            // resatc and resatr headings placed over them below.
            if (mode == 2)
            {
                if (AutoTestData.AutomaticSetup.vmmode == 11)
                {
                    this.DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBMPERHZSTR), minx, maxx, miny, maxy, 7, 0, 0);
                    this.DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx * xmode - 1);
                    this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);

                    this.DrawXYGraphBox(15, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBMPERHZSTR), minx, maxx, miny, maxy, 7, 100, 0);
                    this.DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx * xmode - 1);
                    this.DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                }
                else
                {
                    this.DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBMPERHZSTR), minx, maxx, miny, maxy, 7, 2, 0);
                    this.DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBMPERHZSTR), minx, maxx, miny, maxy, 7, 3, 0);
                    this.DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx * xmode - 1);
                    this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);

                    this.DrawXYGraphBox(15, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBMPERHZSTR), minx, maxx, miny, maxy, 7, 102, 0);
                    this.DrawXYGraphBox(15, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBMPERHZSTR), minx, maxx, miny, maxy, 7, 103, 0);
                    this.DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx * xmode - 1);
                    this.DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                }

                curconstl = CreateLabel1("curconst", 14F, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 378);
                curconstl.ForeColor = Const.KISZEL_COLORRED;
                curvarl = CreateLabel1("curvar", 14F, " ", 0, 302, 378);
                curvarl1 = CreateLabel1("curvar1", 14F, " ", 0, 504, 402);
                curvarl2 = CreateLabel1("curvar2", 14F, " ", 2, 170, 402);
                curvarl.ForeColor = Const.KISZEL_COLORRED;
                curvarl1.ForeColor = Const.KISZEL_COLORRED;
                curvarl2.ForeColor = Const.KISZEL_COLORRED;

                resatc = CreateLabel1("resatc", 14F, txt.GetText(txt.ATCENTRALENDSTR), 1, 505, 60);
                resatr = CreateLabel1("resatr", 14F, txt.GetText(txt.ATREMOTEENDSTR), 1, 170, 60);

                // Fills the readout for the starting cursor position before the graphs start
                // taking clicks.
                setxcurpos();
                // Both graphs take clicks, and both handlers move the one shared cursor.
                MeasForm.gresb.MouseDown += new MouseEventHandler(this.gresb_MouseDown);
                MeasForm.gresb2.MouseDown += new MouseEventHandler(this.gresb2_MouseDown);
            }
            else
            {
                // Both end headings share one position and start hidden; vmmode 12 shows the
                // master heading and fb5 swaps them.
                resatc = CreateLabel1("resatc", 14F, txt.GetText(txt.MASTERSTR), 1, 598, 416);
                resatr = CreateLabel1("resatr", 14F, txt.GetText(txt.SLAVESTR), 1, 598, 416);

                psophonoisel = CreateLabel1("psophometric noise", 14F, txt.GetText(txt.PSOPHOMETRICNOISESTR) + ":", 2, 237, 394);
                // vfNoiseM is in hundredths, so -4230 is shown as -42.3.
                psophonoisevall = CreateLabel1("psophometric noise val", 14F, ((float)(AutoTestData.AutoResults.vfNoiseM / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBM0PSTR), 0, 239, 394);
                resatc.Visible = false;
                resatr.Visible = false;
                psophonoisel.Visible = false;
                psophonoisevall.Visible = false;

                if (AutoTestData.AutomaticSetup.vmmode == 12)
                {
                    resatc.Visible = true;
                    resatr.Visible = false;
                    psophonoisel.Visible = true;
                    psophonoisevall.Visible = true;
                    // vmmode 12 uses a kHz axis with plain dBm; other single views use MHz.
                    this.DrawXYGraphBox(54, 89, maxnx, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBMSTR), minx, maxx, miny, maxy, 11, 0, 0);
                }
                else
                {
                    this.DrawXYGraphBox(54, 89, maxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBMSTR), minx, maxx, miny, maxy, 7, 0, 0);
                }
                this.DrawGraph(dat, Const.GRAPHRESULTPEN, false, 0, windowmaxnx);

                // The single view gets its own axis end labels at x 54, the left edge of its box.
                xndimenzio = CreateLabel1("xndim", 14F, "", 1, 54 + maxnx / 2, 354);
                xnvalmin = CreateLabel1("xnmin", 14F, "", 0, 54, 354);
                xnvalmax = CreateLabel1("xnmax", 14F, "", 2, 54 + maxnx, 354);

                curconstl = CreateLabel1("curconst", 14F, txt.GetText(txt.CURSORSTR) + ":", 2, 237, 364);
                curconstl.ForeColor = Const.KISZEL_COLORRED;
                curvarl = CreateLabel1("curvar", 14F, " ", 0, 239, 364);
                curvarl1 = CreateLabel1("curvar1", 14F, " ", 0, 420, 364);
                curvarl.ForeColor = Const.KISZEL_COLORRED;
                curvarl1.ForeColor = Const.KISZEL_COLORRED;

                // curvarl2 is also created in the single view, even though setxcurpos fills it
                // only when wmode is 2.
                curvarl2 = CreateLabel1("curvar2", 14F, " ", 2, 170, 402);
                curvarl2.ForeColor = Const.KISZEL_COLORRED;

                setxcurpos();
                MeasForm.gresb.MouseDown += new MouseEventHandler(this.gresb_MouseDown);
            }

            // Document mode: the form prints, lists its results and closes within the constructor,
            // so the caller gets back a form that is already closed.
            if (@var.dir_type == 2)
            {
                AutoTestData.docmode = true;
                bool drsx;
                drsx = @var.setupdocument.Setup;

                if (@var.setupdocument.Graphics == true)
                {
                    // The form must be shown and pending messages handled before docPrintSzkrin,
                    // so that the printed screen shows the drawn graph.
                    this.Show();
                    Application.DoEvents();
                    docPrintSzkrin();
                    AutoTestData.picidx++;
                    // Puts a page break and the picture number in the result document so the
                    // printed picture can be matched with its page.
                    AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
                    AutomaticTest.docresline("<<<" + AutoTestData.picidx.ToString(), " ", " ", " ", " ", " ");
                }
                // Also writes the result table through the same path the List button uses.
                this.fb2_Click(null, null);

                this.Close();
                finishclass();
                esc_Click(null, null);
            }
        }

        void setxcurpos()
        {
            int i, j;
            float f;
            // The index is computed in integers before it is multiplied by step, so the cursor
            // snaps to a measured point: with windowmaxnx 599 and num 100, column 300 gives 300 *
            // 99 / 599 = 49, so f = freq + 49 * step.
            f = freq + step * (xcurpos * (num - 1) / windowmaxnx);
            // Gets back the index-scale value shown in brackets, for example 931500 / 8625 = 108.
            i = (int)(f / AutoTestData.freqdiv); //freq after the division
            j = xcurpos * (num - 1) / windowmaxnx;
            // The readout mapping differs from the constructor's: sysindmode 0 and 9 use the kHz
            // master/slave readout of code 12, and the other system indicator modes use one of the
            // MHz readouts.
            int mod = AutoTestData.AutomaticSetup.vmmode;
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:
                        mod = 12;
                        break;

                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        mod = 4;
                        break;

                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        mod = 14;
                        break;

                    case 9:
                        mod = 12;
                        break;

                    case 10:
                    case 11:
                    case 12:
                        mod = 14;
                        break;
                }
            }

            switch (mod)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 122:
                case 123:
                case 124:
                case 125:
                case 126:
                case 127:
                case 230:
                case 231:
                case 232:
                case 234:
                case 235:
                case 236:
                    // f divided by 2,000,000 is shown in MHz: 931500 shows as 0.466 with index
                    // 108, and levels are the stored hundredths divided by 100.
                    curvarl.Text = ((float)f / (float)2000000.0).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + i + ") ";
                    SetLabelSize(curvarl);
                    curvarl1.Text = ((float)((float)((float)AutoTestData.AutoResults.ARNoise_atC[j]) / (float)100)).ToString("0.0") + txt.GetText(txt.DBMPERHZSTR);
                    SetLabelSize(curvarl1);
                    if (wmode == 2)
                    {
                        curvarl2.Text = ((float)((float)((float)AutoTestData.AutoResults.ARNoise_atR[j]) / (float)100)).ToString("0.0") + txt.GetText(txt.DBMPERHZSTR);
                        SetLabelSize(curvarl2);
                    }
                    break;

                case 14:
                case 20:
                case 21:
                case 33:
                case 34:
                case 35:
                case 114:
                case 120:
                case 121:
                case 133:
                case 134:
                case 135:
                case 233:
                    curvarl.Text = ((float)f / (float)2000000.0).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + i + ") ";
                    SetLabelSize(curvarl);
                    curvarl1.Text = ((float)((float)((float)AutoTestData.AutoResults.ARNoise_atC[j]) / (float)100)).ToString("0.0") + txt.GetText(txt.DBMPERHZSTR);
                    SetLabelSize(curvarl1);
                    if (wmode == 2)
                    {
                        curvarl2.Text = ((float)((float)((float)AutoTestData.AutoResults.ARNoise_atR[j]) / (float)100)).ToString("0.0") + txt.GetText(txt.DBMPERHZSTR);
                        SetLabelSize(curvarl2);
                    }
                    break;

                case 12:
                    // The kHz readout divides f by 1000: with the fixed sweep, the last column
                    // gives 200 + 20 * 170 = 3600, shown as 3.600.
                    curvarl.Text = ((float)f / (float)1000.0).ToString("0.000") + txt.GetText(txt.KHZSTR);
                    SetLabelSize(curvarl);
                    // The form title follows the shown end, so after fb5 flips masterside, this
                    // call also changes the heading.
                    if(masterside)
                    {
                      this.Name = txt.GetText(txt.NOISEATMASTERENDSTR);
                      this.HeadMenu.Text = txt.GetText(txt.NOISEATMASTERENDSTR);
                      curvarl1.Text = ((float)((float)((float)AutoTestData.AutoResults.ARNoise_atC[j]) / (float)100)).ToString("0.0") + txt.GetText(txt.DBMSTR);
                    }
                    else
                    {
                      this.Name = txt.GetText(txt.NOISEATSLAVEENDSTR);
                      this.HeadMenu.Text = txt.GetText(txt.NOISEATSLAVEENDSTR);
                      curvarl1.Text = ((float)((float)((float)AutoTestData.AutoResults.ARNoise_atR[j]) / (float)100)).ToString("0.0") + txt.GetText(txt.DBMSTR);
                    }
                    SetLabelSize(curvarl1);
                    break;

                case 7:
                case 8:
                case 10:
                case 107:
                case 108:
                case 237:
                case 238:
                case 239:
                    // These codes show no index in brackets, so their empty axis labels leave the
                    // frequency as the only position shown.
                    curvarl.Text = ((float)f / (float)2000000.0).ToString("0.000") + txt.GetText(txt.MHZSTR);
                    SetLabelSize(curvarl);
                    curvarl1.Text = ((float)((float)((float)AutoTestData.AutoResults.ARNoise_atC[j]) / (float)100)).ToString("0.0") + txt.GetText(txt.DBMPERHZSTR);
                    SetLabelSize(curvarl1);
                    if (wmode == 2)
                    {
                        curvarl2.Text = ((float)((float)((float)AutoTestData.AutoResults.ARNoise_atR[j]) / (float)100)).ToString("0.0") + txt.GetText(txt.DBMPERHZSTR);
                        SetLabelSize(curvarl2);
                    }
                    break;

                case 13:
                    // Example: the last column gives j = 24 and f = 160000 + 80000 * 24 = 2080000,
                    // shown as 2.080.
                    curvarl.Text = ((float)f / (float)2000000.0).ToString("0.000") + txt.GetText(txt.MHZSTR);
                    SetLabelSize(curvarl);
                    curvarl1.Text = ((float)((float)((float)AutoTestData.AutoResults.ARNoise_atC[j]) / (float)100)).ToString("0.0") + txt.GetText(txt.DBMSTR);
                    SetLabelSize(curvarl1);
                    break;
            }
        }

        void finishclass()
        {
            // Removes the graph boxes first, then the labels; the left-window labels exist only in
            // the two-end view.
            this.DrawXYGraphBoxdispose();

            xndimenzio.Dispose();
            xnvalmin.Dispose();
            xnvalmax.Dispose();

            curconstl.Dispose();
            curvarl.Dispose();
            curvarl1.Dispose();
            resatc.Dispose();
            resatr.Dispose();
            if (wmode == 2)
            {
                curvarl2.Dispose();
                xndimenzio2.Dispose();
                xnvalmin2.Dispose();
                xnvalmax2.Dispose();
            }

            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Opens the result table for the current mode; it repeats the constructor's sysindmode
        /// mapping, so both sides agree on the code.
        /// </summary>
        void fb2_Click(object sender, EventArgs e)
        {
            int vj = 0;
            int mod = AutoTestData.AutomaticSetup.vmmode;
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:
                        mod = 30;
                        break;

                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        mod = 28;
                        break;

                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        mod = 29;
                        break;

                    case 9:
                        mod = 31;
                        break;

                    case 10:
                    case 11:
                    case 12:
                        mod = 32;
                        break;
                }
            }

            switch (mod)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 10:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 107:
                case 108:
                case 122:
                case 123:
                case 124:
                case 125:
                case 126:
                case 127:
                case 230:
                case 231:
                case 232:
                case 234:
                case 235:
                case 236:
                case 237:
                case 238:
                case 239:
                    // fb2 lists the remote end results in these modes, and the central end when the
                    // test had no far end; fb5 lists the central end.
                    vj = AutoTestData.AutoResults.slave_is_present ? 2 : 1;
                    // DoEvents lets the newly opened list window process its pending messages
                    // before this handler returns.
                    new ListResult(vj == 1 ? AutoTestData.AutoResults.ARNoise_atC : AutoTestData.AutoResults.ARNoise_atR, num, vj, 2);
                    Application.DoEvents();
                    break;

                case 14:
                case 20:
                case 21:
                case 29:
                case 31:
                case 32:
                case 33:
                case 34:
                case 35:
                case 114:
                case 120:
                case 121:
                case 133:
                case 134:
                case 135:
                case 233:
                    vj = AutoTestData.AutoResults.slave_is_present ? 2 : 1;
                    new ListResult(vj == 1 ? AutoTestData.AutoResults.ARNoise_atC : AutoTestData.AutoResults.ARNoise_atR, num, vj, 2);
                    Application.DoEvents();
                    break;

                // In modes 12 and 30 the table follows the end currently shown, with the list mode
                // that the constructor set to 13.
                case 12:
                case 30:
                    if(masterside)
                    {
                      AutoTestData.reslistcol = 2;
                      vj = 1;
                      new ListResult(AutoTestData.AutoResults.ARNoise_atC, num, vj, reslstmode);
                    }
                    else
                    {
                     AutoTestData.reslistcol = 2;
                     vj = 2;
                     new ListResult(AutoTestData.AutoResults.ARNoise_atR, num, vj, reslstmode);
                    }
                    Application.DoEvents();
                  break;

                // Mode 13 lists the central end with list mode 12; fb5 lists the remote end for
                // this code.
                case 13:
                    vj = 0;
                    new ListResult(AutoTestData.AutoResults.ARNoise_atC, num, vj, reslstmode);
                    Application.DoEvents();
                    break;
            }
        }

        /// <summary>
        /// fb5 has a handler only in the two-end view or in constructor cases 12, 30 and 31; in
        /// list modes it always lists the central end.
        /// </summary>
        void fb5_Click(object sender, EventArgs e)
        {
            int vj = 0;
            int mod = AutoTestData.AutomaticSetup.vmmode;
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:
                        mod = 30;
                        break;

                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        mod = 28;
                        break;

                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        mod = 29;
                        break;

                    case 9:
                        mod = 31;
                        break;

                    case 10:
                    case 11:
                    case 12:
                        mod = 32;
                        break;
                }
            }

            switch (mod)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 10:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                case 28:
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 107:
                case 108:
                case 122:
                case 123:
                case 124:
                case 125:
                case 126:
                case 127:
                case 230:
                case 231:
                case 232:
                case 234:
                case 235:
                case 236:
                case 237:
                case 238:
                case 239:
                    vj = 1;
                    new ListResult(AutoTestData.AutoResults.ARNoise_atC, num, vj, 2);
                    break;

                case 14:
                case 20:
                case 21:
                case 29:
                case 31:
                case 32:
                case 33:
                case 34:
                case 35:
                case 114:
                case 120:
                case 121:
                case 133:
                case 134:
                case 135:
                case 233:
                    vj = 1;
                    new ListResult(AutoTestData.AutoResults.ARNoise_atC, num, vj, 2);
                    break;

                case 12:
                case 30:
                    // Switches the shown end: the psophometric value, the heading and the single
                    // graph all change to the other end.
                    masterside = !masterside;
                    if (masterside)
                    {
                        psophonoisevall.Text = ((float)(AutoTestData.AutoResults.vfNoiseM / 100.0)).ToString("0.0") + " " + txt.GetText(txt.DBM0PSTR);
                        SetLabelSize(psophonoisevall);
                        resatc.Visible = true;
                        resatr.Visible = false;
                        // Redraws the one graph with the other end's column data over the same
                        // 600-column range.
                        DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                    }
                    else
                    {
                        psophonoisevall.Text = (AutoTestData.AutoResults.vfNoiseS / 100.0).ToString("0.0") + " " + txt.GetText(txt.DBM0PSTR);
                        SetLabelSize(psophonoisevall);
                        resatc.Visible = false;
                        resatr.Visible = true;
                        DrawGraph(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                    }
                    // Rewrites the cursor readout and the title for the new end at the same cursor
                    // position.
                    setxcurpos();
                    break;

                case 13:
                    vj = 0;
                    // Mode 13 lists the remote end; fb2 lists the central end for this code.
                    new ListResult(AutoTestData.AutoResults.ARNoise_atR, num, vj, reslstmode);
                    break;
            }
        }

        /// <summary>
        /// Click and DoubleClick both call this handler, so each press moves the cursor by one
        /// xmode step, stopping at column 0.
        /// </summary>
        void ArrowLeftButton_Click(object sender, EventArgs e)
        {
            xcurpos = xcurpos - xmode;
            if (xcurpos < 0)
                xcurpos = 0;
            setxcurpos();
            this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if (wmode == 2)
                this.DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }

        void ArrowRightButton_Click(object sender, EventArgs e)
        {
            xcurpos = xcurpos + xmode;
            // The right limit is the last column: 599 in the single view, 299 in the two-end view.
            if (xcurpos >= ((maxnx - 1) * xmode))
                xcurpos = (maxnx - 1) * xmode;
            setxcurpos();
            this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if (wmode == 2)
                this.DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }


       /// <summary>
       /// Each tick moves the cursor by 10 + CurSpeedUp columns, and CurSpeedUp then grows by 10,
       /// so the steps are 10, 20, 30 and so on: 60 columns after three ticks, clamped to the graph
       /// ends.
       /// </summary>
       private void Cursor_Tick(object sender, EventArgs e)
        {
            // A move happens only while the button for the current direction still reports
            // pressed2; otherwise the tick just redraws at the same position.
            if ((CurDir == 0) && ArrowLeftButton.pressed2)
            {
                xcurpos = xcurpos - 10;
                xcurpos = xcurpos - CurSpeedUp;
                CurSpeedUp = CurSpeedUp + 10;
                if (xcurpos < 0)
                    xcurpos = 0;
            }
            else
                if ((CurDir == 1) && ArrowRightButton.pressed2)
                {
                    xcurpos = xcurpos + 10;
                    xcurpos = xcurpos + CurSpeedUp;
                    CurSpeedUp = CurSpeedUp + 10;
                    if (xcurpos >= ((maxnx - 1) * xmode))
                        xcurpos = (maxnx - 1) * xmode;
                }
            // Both graphs share xcurpos, so the second cursor is drawn only in the two-end view.
            setxcurpos();
            this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if (wmode == 2)
                this.DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }

        private void ArrowRightButton_MouseDown(object sender, MouseEventArgs e)
        {
            CursorTimer.Enabled = true;
            CurDir = 1;
        }

        void ArrowRightButton_MouseUp(object sender, MouseEventArgs e)
        {
            CursorTimer.Enabled = false;
            // Setting the speed back to 0 makes the next hold start again from steps of 10.
            CurSpeedUp = 0;
        }

        private void ArrowLeftButton_MouseDown(object sender, MouseEventArgs e)
        {
            CursorTimer.Enabled = true;
            CurDir = 0;
        }

        void ArrowLeftButton_MouseUp(object sender, MouseEventArgs e)
        {
            CursorTimer.Enabled = false;
            CurSpeedUp = 0;
        }

        void gresb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Snaps the clicked x position to a multiple of xmode; with xmode 1 a click at X
                // 137 puts the cursor on column 137.
                xcurpos = ((int)((float)e.X / (float)xmode)) * xmode;
                setxcurpos();
                this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                if (wmode == 2)
                    this.DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
            }
        }

        void gresb2_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A click on the left graph moves the same shared cursor, so both graphs and the
                // readout follow it.
                xcurpos = ((int)((float)e.X / (float)xmode)) * xmode;
                setxcurpos();
                this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                if (wmode == 2)
                    this.DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
            }
        }
    }
}
