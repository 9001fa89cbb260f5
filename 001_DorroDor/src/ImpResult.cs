/*
 * Shows one automatic impedance sweep as a graph of pixel columns, with an optional tolerance
 * band, a movable cursor and list buttons. The constructor reads the measurement mode from
 * AutoTestData.AutomaticSetup and turns it into a sweep start, step and sample count (freq, step,
 * num). It scales each stored result to a pixel height in dat and dat2, and each limit table to
 * per-column upper and lower masks. It draws one plot (central end) or two plots (central end on
 * the right, remote end on the left), then hooks the mouse and arrow buttons. Each cursor move
 * goes through setxcurpos, which maps the shared column position back to a sample and rewrites the
 * readout labels. In document mode the constructor also prints, lists and closes the form before
 * it returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


// ---------------------------------------------------------------------------*/
//  Form for Individual Automatic response results (gain,impedance)           
// ---------------------------------------------------------------------------*/

namespace DorroDor
{
    /// <summary>
    /// The form keeps no result data of its own: every value it draws or lists is read from
    /// AutoTestData.AutoResults and the limit tables in AutoTestData.t when the constructor runs.
    /// </summary>
    class ImpResult : MeasForm
    {
        /// <summary>
        /// Pixel height of the central-end result for each graph column. Only the first maxnx
        /// entries (300 or 600) are filled.
        /// </summary>
        private short[] dat = new short[600];
        /// <summary>
        /// Pixel height of the remote-end result for each column. It is filled only when the layout
        /// has two plots.
        /// </summary>
        private short[] dat2 = new short[600];
        /// <summary>
        /// Upper tolerance height for each column, filled segment by segment from imptoldatu.
        /// Columns after the last segment keep their default value of 0.
        /// </summary>
        private short[] toldatu = new short[600];
        /// <summary>
        /// Lower tolerance height for each column, built the same way from imptoldatd.
        /// </summary>
        private short[] toldatd = new short[600];
        /// <summary>
        /// Upper limit of each tolerance segment, already scaled to pixels. There are 13 slots, but
        /// only indexes 0 to 11 are read or written.
        /// </summary>
        private short[] imptoldatu = new short[13];
        /// <summary>
        /// Lower limit of each tolerance segment, scaled to pixels. A missing limit is stored as
        /// 240.
        /// </summary>
        private short[] imptoldatd = new short[13];
        /// <summary>
        /// Frequency bound where each tolerance segment ends, in the same units as freq / freqdiv.
        /// A value of 0 marks the end of the table.
        /// </summary>
        private short[] imptolndat = new short[13];
        /// <summary>
        /// Frequency of sample 0, multiplied by AutoTestData.freqdiv in the sweep modes. The
        /// frequency of sample k is freq + step * k.
        /// </summary>
        private int freq;
        private int step;
        /// <summary>
        /// Number of stored samples. Column-to-sample mappings divide by 300 or 600, so num must be
        /// positive before any graph is built.
        /// </summary>
        private int num;
        /// <summary>
        /// The axis ranges, column counts and cursor step below are static, so every ImpResult
        /// shares them, and each constructor call overwrites them.
        /// </summary>
        private static int minx;
        private static int maxx;
        private static int miny;
        private static int maxy;
        /// <summary>
        /// Number of graph columns: 600 for a single plot, 300 for each of two plots.
        /// </summary>
        private static int maxnx;
        /// <summary>
        /// Index of the last column. It is used as the cursor's right limit and as the width when
        /// sample indexes are scaled to columns.
        /// </summary>
        private static int windowmaxnx;
        /// <summary>
        /// Cursor step in columns. It is set to 1, so the arrows move one column and mouse clicks
        /// are not rounded.
        /// </summary>
        private static int xmode;
        private System.Windows.Forms.Label xndimenzio;
        private System.Windows.Forms.Label xnvalmin;
        private System.Windows.Forms.Label xnvalmax;
        private System.Windows.Forms.Label xndimenzio2;
        private System.Windows.Forms.Label xnvalmin2;
        private System.Windows.Forms.Label xnvalmax2;
        /// <summary>
        /// Layout actually built: 1 for one plot, 2 for two plots. The vf-range path forces it to
        /// 2.
        /// </summary>
        private int wmode;
        /// <summary>
        /// Constructor argument as passed in. The readout, list and cursor code tests this value,
        /// not wmode, to decide whether the remote-end labels and second cursor are in use.
        /// </summary>
        private static int modein;
        private Label curconstl;
        private Label curvarl;
        private Label curvarl1;
        private Label curvarl2;
        private Label resatc;
        private Label resatr;
        /// <summary>
        /// Last argument passed to ListResult for the vf-range list modes (12 and 30). It is reset
        /// to 15 in the vf path.
        /// </summary>
        private static int reslstmode = 15;
        /// <summary>
        /// Drives auto-repeat while an arrow button is held down. It ticks every 200 ms.
        /// </summary>
        private System.Windows.Forms.Timer CursorTimer;
        /// <summary>
        /// Direction of the auto-repeat: 0 moves left, 1 moves right.
        /// </summary>
        private int CurDir = 1;
        /// <summary>
        /// Extra columns added on each timer tick. It grows by 10 per tick and is reset when the
        /// mouse is released.
        /// </summary>
        private int CurSpeedUp;

        /// <summary>
        /// Builds the whole display at once. It chooses an effective mode, fills the column data
        /// and tolerance masks, draws the plots, creates the readout labels and attaches the
        /// handlers. Mode 1 gives one plot and mode 2 gives two, though the vf path always switches
        /// to two plots.
        /// </summary>
        public ImpResult(int mode)
        {
            ValidRes = true;
            wmode = mode;
            modein = mode;
            // Cleared here and set only in the printing branch at the end, so a form opened
            // interactively never runs in document mode.
            AutoTestData.docmode = false;
            xmode = 1;
            /***********  List button   *************/
            if (mode == 2)
            {
                // Only the two-plot layout gets this second list button. In that layout fb5 lists
                // the central-end results and fb2 lists the remote-end results.
                fb5.Text = txt.GetText(txt.LISTSTR);
                fb5.Click += new System.EventHandler(fb5_Click);
            }
            /**************************/
            Name = txt.GetText(txt.IMPEDANCESTR);

            /************* HeadMenu ***********/
            HeadMenu.Text = txt.GetText(txt.IMPEDANCESTR);

            /**********  Run button    ****************/
            startstopButton.Visible = false;
            /***************************/

            /********** Print  button ************/
            prnscrButton.Enabled = true;
            helpButton.Enabled = false;

            /*******   List button  ***********************/
            fb2.Text = txt.GetText(txt.LISTSTR);
            // fb2 is the list button in every layout. The printing branch also calls its handler
            // directly.
            fb2.Click += new System.EventHandler(fb2_Click);
            /****************************/

            /***********  Mousign ********************/
            ArrowLeftButton.Enabled = true;
            ArrowLeftButton.Visible = true;
            ArrowLeftButton.Location = new Point(663, 366);
            // Click and DoubleClick both step the cursor, so pressing quickly twice moves it two
            // columns instead of raising only one Click.
            ArrowLeftButton.DoubleClick += new System.EventHandler(ArrowLeftButton_Click);
            ArrowLeftButton.Click += new System.EventHandler(ArrowLeftButton_Click);
            // MouseDown starts the auto-repeat timer and MouseUp stops it. Click fires after
            // MouseUp, so a press that is held and then released moves one more column after the
            // repeated steps.
            ArrowLeftButton.MouseDown += new MouseEventHandler(ArrowLeftButton_MouseDown);
            ArrowLeftButton.MouseUp += new MouseEventHandler(ArrowLeftButton_MouseUp);

            ArrowRightButton.Enabled = true;
            ArrowRightButton.Visible = true;
            ArrowRightButton.Location = new Point(745, 366);
            ArrowRightButton.DoubleClick += new System.EventHandler(ArrowRightButton_Click);
            ArrowRightButton.Click += new System.EventHandler(ArrowRightButton_Click);
            ArrowRightButton.MouseDown += new MouseEventHandler(ArrowRightButton_MouseDown);
            ArrowRightButton.MouseUp += new MouseEventHandler(ArrowRightButton_MouseUp);

            // Created disabled. Only an arrow MouseDown turns it on.
            CursorTimer = new System.Windows.Forms.Timer();
            CursorTimer.Interval = 200;
            CursorTimer.Tick += new EventHandler(Cursor_Tick);
            CursorTimer.Enabled = false;

            /************** graph *******************/
            int i, j;
            int xx, xx1;
            float f;
            int w, ww;

            // wvmmode is the mode after remapping. The stored vmmode is left unchanged, and later
            // code still reads the stored value directly.
            int wvmmode = AutoTestData.AutomaticSetup.vmmode;
            // Mode 11 takes its sub-type from sysindmode. Values 0 and 9 lead to the vf graph, 1–8
            // lead to the sweep graph with freqdiv 2000, and 10–12 lead to the sweep graph with
            // freqdiv 8625. Any other sysindmode leaves wvmmode at 11, which no case below
            // handles, so no graph is built.
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:
                        wvmmode = 30;
                        // In case 0, mode 30 later goes through the vfrange block, which replaces
                        // these freq, step and num values with its own.
                        freq = 200;
                        step = 20;
                        num = 171;
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        // The sweep case below skips its 8625 default for modes 28 and 29, so the
                        // value set here is the one that stays.
                        AutoTestData.freqdiv = 2000;
                        wvmmode = 28;
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        AutoTestData.freqdiv = 2000;
                        wvmmode = 29;
                        break;
                    case 9:
                        wvmmode = 31;
                        freq = AutoTestData.AutomaticSetup.sysindfreq;
                        step = 0;
                        // A single sample with step 0 means every column maps to sample 0, and the
                        // axis starts and ends at the same frequency.
                        num = 1;
                        break;
                    case 10:
                        wvmmode = 32;
                        break;
                    case 11:
                        wvmmode = 32;
                        break;
                    case 12:
                        wvmmode = 32;
                        break;
                }
            }

            // These flags pick the drawing path: vfrange loads a fixed 35-point sweep and then
            // sets vfgraph; vfgraph draws the kHz two-plot layout; shortgraph draws the sweep
            // layout in one or two plots.
            bool vfrange = false;
            bool vfgraph = false;
            bool shortgraph = false;

            switch (wvmmode)
            {
                case 30:
                    miny = -120;
                    maxy = 0;
                    vfrange = true;
                    break;
                case 31:
                    miny = 200;
                    maxy = 2000;
                    vfgraph = true;
                    break;
                // Mode 12 gets no values here, so it relies entirely on the fixed sweep that
                // vfrange sets.
                case 12:
                    vfrange = true;
                    break;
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
                case 28:
                case 29:
                    if (wvmmode != 28 && wvmmode != 29)
                        AutoTestData.freqdiv = 8625;
                    // freq, step and num come from the stored sweep start, step and count,
                    // multiplied by freqdiv. The axis label below divides by freqdiv again, so
                    // it shows shortn0 itself.
                    freq = AutoTestData.shortn0 * AutoTestData.freqdiv;
                    step = AutoTestData.shortns * AutoTestData.freqdiv;
                    // The cast to short truncates shortnn if it is larger than 32767.
                    num = (short)AutoTestData.shortnn;
                    if (mode == 1)
                    {
                        xndimenzio = CreateLabel1("xndim", 14f, "(n)", 1, 354, 354);
                        // The axis end labels show freq / freqdiv = shortn0 and shortn0 + shortns
                        // * (num - 1). Example: shortn0 = 1, shortns = 2, num = 50 gives labels 1
                        // and 99.
                        xnvalmin = CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 54, 354);
                        xnvalmax = CreateLabel1("xnmax", 14f, ((freq + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 654, 354);
                    }
                    if (mode == 2)
                    {
                        // The two-plot layout repeats the axis labels at the x offsets of both
                        // plot boxes: 354 for the right plot and 20 for the left.
                        xndimenzio = CreateLabel1("xndim", 14f, "(n)", 1, 504, 354);
                        xnvalmin = CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 354, 354);
                        xnvalmax = CreateLabel1("xnmax", 14f, ((freq + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 654, 354);
                        xndimenzio2 = CreateLabel1("xndim", 14f, "(n)", 1, 170, 354);
                        xnvalmin2 = CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 20, 354);
                        xnvalmax2 = CreateLabel1("xnmax", 14f, ((freq + step * (num - 1)) / AutoTestData.freqdiv).ToString(), 2, 320, 354);
                    }
                    shortgraph = true;
                    break;
                case 7:
                case 8:
                case 10:
                case 107:
                case 108:
                case 237:
                case 238:
                case 239:
                    // These modes use the same sweep scaling as above with freqdiv fixed at 2000.
                    // Their axis labels are created empty.
                    AutoTestData.freqdiv = 2000;
                    freq = AutoTestData.shortn0 * AutoTestData.freqdiv;
                    step = AutoTestData.shortns * AutoTestData.freqdiv;
                    num = (short)AutoTestData.shortnn;
                    if (mode == 1)
                    {
                        xndimenzio = CreateLabel1("xndim", 14f, "", 1, 354, 354);
                        xnvalmin = CreateLabel1("xnmin", 14f, "", 0, 54, 354);
                        xnvalmax = CreateLabel1("xnmax", 14f, "", 2, 654, 354);
                    }
                    if (mode == 2)
                    {
                        xndimenzio = CreateLabel1("xndim", 14f, "", 1, 504, 354);
                        xnvalmin = CreateLabel1("xnmin", 14f, "", 0, 354, 354);
                        xnvalmax = CreateLabel1("xnmax", 14f, "", 2, 654, 354);
                        xndimenzio2 = CreateLabel1("xndim", 14f, "", 1, 170, 354);
                        xnvalmin2 = CreateLabel1("xnmin", 14f, "", 0, 20, 354);
                        xnvalmax2 = CreateLabel1("xnmax", 14f, "", 2, 320, 354);
                    }
                    shortgraph = true;
                    break;
            }

            // Sets a fixed sweep of 35 samples from 200 to 3600 (200 + 100 * 34) and a 200–2000
            // axis. These replace any freq, step and num set earlier.
            if (vfrange)
            {
                freq = 200;
                step = 100;
                num = 35;
                miny = 200;
                maxy = 2000;
                vfgraph = true;
            }

            // Sweep layout. The X axis runs from freq / 2000 to the last sample's frequency /
            // 2000, using integer division. Example: freqdiv 8625 and shortn0 = 2 give minx =
            // 17250 / 2000 = 8.
            if (shortgraph)
            {
                minx = freq / 2000;
                maxx = (freq + step * (num - 1)) / 2000;
                miny = 0;
                maxy = 600;
                maxnx = 600;
                if (mode == 2)
                    maxnx = 300;
                windowmaxnx = maxnx - 1;

                for (i = 0; i < maxnx; i++)
                {
                    // For these measurement modes in the two-plot layout the first 300 columns use
                    // the 300-column mapping and fill both curves. Other layouts fall through to
                    // the general mapping below.
                    if ((AutoTestData.AutomaticSetup.vmmode == 14 || AutoTestData.AutomaticSetup.vmmode == 20 || AutoTestData.AutomaticSetup.vmmode == 21 || AutoTestData.AutomaticSetup.vmmode == 233) && i < 300 && mode == 2)
                    {
                        j = i * num / 300;
                        dat[i] = (short)(210 - AutoTestData.AutoResults.ARImp_atC[j] / 33);
                        if (mode == 2)
                            dat2[i] = (short)(210 - AutoTestData.AutoResults.ARImp_atR[j] / 33);
                        continue;
                    }
                    // Each column takes the sample at column * num / width, rounded down. Width is
                    // 300 for two plots and 600 for one. Example: num = 100 in one plot gives
                    // column 599 → 599 * 100 / 600 = 99, the last sample, so j stays below num.
                    j = i * num / 300;
                    if (wmode == 1)
                        j = i * num / 600;
                    // A result v becomes height 210 - v / 33, using integer division. v = 0 gives
                    // 210, v = 3300 gives 110 and v = 6930 gives 0.
                    dat[i] = (short)(210 - AutoTestData.AutoResults.ARImp_atC[j] / 33);
                    if (wmode == 2)
                        dat2[i] = (short)(210 - AutoTestData.AutoResults.ARImp_atR[j] / 33);
                }
                /// toler lekrdezés, lekérdezet tolerenciákból felso és also korlát tömbbõl maszkrendezés
                for (i = 0; i < 12; i++)
                {
                    // Each limit table column describes one segment. Row 0 holds its frequency
                    // bound, row 2 its lower limit and row 3 its upper limit, and -32768 marks an
                    // empty cell. A missing lower limit falls to 240, the plot height passed to
                    // DrawXYGraphBox, and a missing upper limit rises to 0.
                    if (AutoTestData.t.freqresplim[0, i] != -32768)
                    {
                        imptolndat[i] = AutoTestData.t.freqresplim[0, i];
                        if (AutoTestData.t.freqresplim[2, i] != -32768)
                            imptoldatd[i] = (short)(210 - AutoTestData.t.freqresplim[2, i] / 33);
                        else
                            imptoldatd[i] = 240;
                        if (AutoTestData.t.freqresplim[3, i] != -32768)
                            imptoldatu[i] = (short)(210 - AutoTestData.t.freqresplim[3, i] / 33);
                        else
                            imptoldatu[i] = 0;
                    }
                    else
                    {
                        imptolndat[i] = 0;
                    }
                }
                /// upper toler
                j = 0;
                xx = 0;
                xx1 = 0;
                for (i = 0; i < 12; i++)
                {
                    f = freq + step * j;
                    w = (int)(f / AutoTestData.freqdiv);
                    if (imptolndat[i] != 0)
                        while ((imptolndat[i] > w) && j < num)
                        {
                            f = freq + step * j;
                            w = (int)(f / AutoTestData.freqdiv);
                            j++;
                        }
                    else
                        break;
                    ww = j;
                    if (ww != xx1)
                    {
                        // xx1 holds a sample index between segments, and these lines turn it into
                        // columns. Example: windowmaxnx = 299, num = 35 and a segment ending at ww
                        // = 4 fill columns 0 through 4 * 299 / 35 = 34.
                        xx = xx1 * windowmaxnx / num;
                        xx1 = ww * windowmaxnx / num;
                        while (xx <= xx1)
                        {
                            toldatu[xx] = imptoldatu[i];
                            xx++;
                        }
                        // The last column is written by both adjacent segments, so the later
                        // segment's value wins at the boundary.
                        xx1 = ww;
                    }
                }
                /// lower toler
                j = 0;
                xx = 0;
                xx1 = 0;
                for (i = 0; i < 12; i++)
                {
                    f = freq + step * j;
                    w = (int)(f / AutoTestData.freqdiv);
                    if (imptolndat[i] != 0)
                        while ((imptolndat[i] > w) && j < num)
                        {
                            f = freq + step * j;
                            w = (int)(f / AutoTestData.freqdiv);
                            j++;
                        }
                    else
                        break;
                    ww = j;
                    if (ww != xx1)
                    {
                        xx = xx1 * windowmaxnx / num;
                        xx1 = ww * windowmaxnx / num;
                        while (xx <= xx1)
                        {
                            toldatd[xx] = imptoldatd[i];
                            xx++;
                        }
                        xx1 = ww;
                    }
                }

                if (mode == 1)
                {
                    // The box is drawn, then the tolerance bands, then the box again and finally
                    // the result curve, so the curve is painted over the bands.
                    DrawXYGraphBox(54, 89, windowmaxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 7, 2, 0);
                    DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, MeasForm.gresb.Width);
                    DrawToler(toldatd, Const.GRAPHTOLERPEN, false, false, 0, MeasForm.gresb.Width);
                    DrawXYGraphBox(54, 89, windowmaxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 7, 1, 0);
                    DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx * xmode - 1);
                    curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 237, 384);
                    curconstl.ForeColor = Const.KISZEL_COLORRED;
                    curvarl = CreateLabel1("curvar", 14f, (" "), 0, 239, 384);
                    curvarl1 = CreateLabel1("curvar1", 14f, (" "), 0, 420, 384);
                    curvarl.ForeColor = Const.KISZEL_COLORRED;
                    curvarl1.ForeColor = Const.KISZEL_COLORRED;

                    // The readout labels must exist before setxcurpos runs, because it writes
                    // their Text.
                    setxcurpos();
                    DrawCur(xcurpos, Const.GRAPHCURSORPEN);

                    // gresb is a static member of MeasForm, so the handler is attached to the
                    // graph control that MeasForm holds.
                    MeasForm.gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb_MouseDown);
                }

                if (mode == 2)
                {
                    // For system mode 11 (sysindmode 1–8 or 10–12 on this path), both plots are
                    // drawn without tolerance bands.
                    if (AutoTestData.AutomaticSetup.vmmode == 11)
                    {
                        // The right-hand plot at x 354 shows the central-end data (dat). The
                        // left-hand plot at x 20 shows the remote-end data (dat2).
                        DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 7, 0, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx * xmode - 1);
                        DrawCur(xcurpos, Const.GRAPHCURSORPEN);

                        DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 7, 100, 0);
                        DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx * xmode - 1);
                        DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                    }
                    else
                    {
                        DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 7, 2, 0);
                        DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, MeasForm.gresb.Width);
                        DrawToler(toldatd, Const.GRAPHTOLERPEN, false, false, 0, MeasForm.gresb.Width);
                        DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 7, 1, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx * xmode - 1);
                        DrawCur(xcurpos, Const.GRAPHCURSORPEN);

                        DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 7, 102, 0);
                        DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, MeasForm.gresb2.Width);
                        DrawToler(toldatd, Const.GRAPHTOLERPEN, false, false, 0, MeasForm.gresb2.Width);
                        DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 7, 101, 0);
                        DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx * xmode - 1);
                        DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                    }
                    curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 378); //Az x  Hz-nél
                    curconstl.ForeColor = Const.KISZEL_COLORRED;
                    curvarl = CreateLabel1("curvar", 14f, (" "), 0, 302, 378);
                    curvarl1 = CreateLabel1("curvar1", 14f, (" "), 0, 504, 402); // Zz(f)r
                    curvarl2 = CreateLabel1("curvar2", 14f, (" "), 2, 170, 402); // Z(f),r
                    curvarl.ForeColor = Const.KISZEL_COLORRED;
                    curvarl1.ForeColor = Const.KISZEL_COLORRED;
                    curvarl2.ForeColor = Const.KISZEL_COLORRED;
                    // These headings sit above the two plots: the central end over the right plot
                    // and the remote end over the left.
                    resatc = CreateLabel1("resatc", 14f, txt.GetText(txt.ATCENTRALENDSTR), 1, 505, 60);
                    resatr = CreateLabel1("resatr", 14f, txt.GetText(txt.ATREMOTEENDSTR), 1, 170, 60);

                    setxcurpos();

                    // Both graph controls set the same xcurpos, so a click on either plot moves
                    // both cursors.
                    MeasForm.gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb_MouseDown);
                    MeasForm.gresb2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb2_MouseDown);
                }
            }

            // vf layout. Frequencies are used unscaled (freqdiv 1), so the X axis runs directly
            // from freq to freq + step * (num - 1), for example 200 to 3600 kHz for the fixed
            // sweep.
            if (vfgraph)
            {
                // Changing the parameter here does not change modein. Code that tests modein may
                // therefore still see 1 in this two-plot layout.
                mode = 2;
                wmode = mode;
                reslstmode = 15;

                minx = freq;
                maxx = freq + step * (num - 1);
                AutoTestData.freqdiv = 1;

                maxnx = 600;
                xmode = 1;
                if (mode == 2)
                    maxnx = 300;
                windowmaxnx = maxnx - 1;

                for (i = 0; i < maxnx; i++)
                {
                    j = i * num / 300;
                    if (wmode == 1)
                        j = i * num / 600;
                    // A result v becomes height 232 - (v - 2000) / 80. v = 2000 gives 232 and v =
                    // 20000 gives 7. The readout divides results by 10, so these stand for 200.0
                    // and 2000.0 ohm, the ends of the 200–2000 axis.
                    dat[i] = (short)(232 - (AutoTestData.AutoResults.ARImp_atC[j] - 2000) / 80);
                    if (mode == 2)
                    {
                        dat2[i] = (short)(232 - (AutoTestData.AutoResults.ARImp_atR[j] - 2000) / 80);
                    }
                }
                /// toler lekrdezés, lekérdezet tolerenciákból felso és also korlát tömbbõl maszkrendezés
                for (i = 0; i < 12; i++)
                {
                    if (AutoTestData.t.vffreqresplim[0, i] != -32768)
                    {
                        if (i == 0)
                        {
                            imptolndat[i] = AutoTestData.t.vffreqresplim[0, i];
                            if (AutoTestData.t.vffreqresplim[4, i] != -32768)
                                imptoldatu[i] = (short)(232 - (AutoTestData.t.vffreqresplim[4, i] - 2000) / 80);
                            else
                                imptoldatu[i] = 0;
                            if (AutoTestData.t.vffreqresplim[3, i] != -32768)
                                imptoldatd[i] = (short)(232 - (AutoTestData.t.vffreqresplim[3, i] - 2000) / 80);
                            else
                                imptoldatd[i] = 240;
                        }
                        else
                        {
                            imptolndat[i] = AutoTestData.t.vffreqresplim[0, i];
                            if (AutoTestData.t.vffreqresplim[4, i] != -32768)
                                imptoldatu[i] = (short)(232 - (AutoTestData.t.vffreqresplim[4, i] - 2000) / 80);
                            else
                                imptoldatu[i] = 0;
                            if (AutoTestData.t.vffreqresplim[3, i] != -32768)
                                imptoldatd[i] = (short)(232 - (AutoTestData.t.vffreqresplim[3, i] - 2000) / 80);
                            else
                                imptoldatd[i] = 240;
                        }
                    }
                    else
                    {
                        imptolndat[i] = 0;
                    }
                }
                /// upper toler
                j = 0;
                xx = 0;
                xx1 = 0;
                for (i = 0; i < 12; i++)
                {
                    f = freq + step * j;
                    w = (int)(f / AutoTestData.freqdiv);
                    if (imptolndat[i] != 0)
                        while ((imptolndat[i] > w) && j < num)
                        {
                            f = freq + step * j;
                            w = (int)(f / AutoTestData.freqdiv);
                            j++;
                        }
                    else
                        break;
                    ww = j;
                    if (ww != xx1)
                    {
                        xx = xx1 * windowmaxnx / num;
                        xx1 = ww * windowmaxnx / num;
                        while (xx <= xx1)
                        {
                            toldatu[xx] = imptoldatu[i];
                            xx++;
                        }
                        xx1 = ww;
                    }
                }
                /// lower toler
                j = 0;
                xx = 0;
                xx1 = 0;
                for (i = 0; i < 12; i++)
                {
                    f = freq + step * j;
                    w = (int)(f / AutoTestData.freqdiv);
                    if (imptolndat[i] != 0)
                        while ((imptolndat[i] > w) && j < num)
                        {
                            f = freq + step * j;
                            w = (int)(f / AutoTestData.freqdiv);
                            j++;
                        }
                    else
                        break;
                    ww = j;
                    if (ww != xx1)
                    {
                        xx = xx1 * windowmaxnx / num;
                        xx1 = ww * windowmaxnx / num;
                        while (xx <= xx1)
                        {
                            toldatd[xx] = imptoldatd[i];
                            xx++;
                        }
                        xx1 = ww;
                    }
                }

                // In this layout the end headings use the master and slave texts instead of the
                // central and remote texts.
                resatc = CreateLabel1("resatc", 14f, txt.GetText(txt.ATMASTERENDSTR), 1, 450, 50); //A mérõvégi Z(f
                resatr = CreateLabel1("resatr", 14f, txt.GetText(txt.ATSLAVEENDSTR), 1, 110, 50); // A távoli végi Zz(f)
                resatc.Visible = true;
                resatr.Visible = true;

                // mode was set to 2 at the start of this path, so this block always runs.
                if (mode == 2)
                {

                    // As in the sweep layout, system mode 11 draws both plots without tolerance
                    // bands.
                    if (AutoTestData.AutomaticSetup.vmmode == 11)
                    {
                        DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 10, 0, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        DrawCur(xcurpos, Const.GRAPHCURSORPEN);

                        DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 10, 100, 0);
                        DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                    }
                    else
                    {
                        DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 10, 2, 0);
                        DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, MeasForm.gresb.Width);
                        DrawToler(toldatd, Const.GRAPHTOLERPEN, false, false, 0, MeasForm.gresb.Width);
                        DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 10, 1, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        DrawCur(xcurpos, Const.GRAPHCURSORPEN);

                        DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 10, 102, 0);
                        DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, MeasForm.gresb2.Width);
                        DrawToler(toldatd, Const.GRAPHTOLERPEN, false, false, 0, MeasForm.gresb2.Width);
                        DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.OHMSTR), minx, maxx, miny, maxy, 10, 101, 0);
                        DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                    }
                    // These axis labels are empty, but creating them sets the fields that
                    // finishclass disposes.
                    xndimenzio = CreateLabel1("xndim", 14f, (""), 1, 504, 354);
                    xnvalmin = CreateLabel1("xnmin", 14f, (""), 0, 354, 354);
                    xnvalmax = CreateLabel1("xnmax", 14f, (""), 2, 654, 354);
                    xndimenzio2 = CreateLabel1("xndim", 14f, (""), 1, 170, 354); // freqz.
                    xnvalmin2 = CreateLabel1("xnmin", 14f, (""), 0, 20, 354);
                    xnvalmax2 = CreateLabel1("xnmax", 14f, (""), 2, 320, 354);
                    curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 378); //Az x  Hz-nél
                    curconstl.ForeColor = Const.KISZEL_COLORRED;
                    curvarl = CreateLabel1("curvar", 14f, (" "), 0, 302, 378);
                    curvarl1 = CreateLabel1("curvar1", 14f, (" "), 0, 504, 402); // Zz(f)r
                    curvarl2 = CreateLabel1("curvar2", 14f, (" "), 2, 170, 402); // Z(f),r
                    curvarl.ForeColor = Const.KISZEL_COLORRED;
                    curvarl1.ForeColor = Const.KISZEL_COLORRED;
                    curvarl2.ForeColor = Const.KISZEL_COLORRED;

                    setxcurpos();

                    MeasForm.gresb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb_MouseDown);
                    MeasForm.gresb2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gresb2_MouseDown);
                }
            }
            /*************************************/

            /*************  Print ************/
            if (@var.dir_type == 2)
            {
                AutoTestData.docmode = true;
                if (@var.setupdocument.Graphics)
                {
                    // Show and DoEvents let the form paint before docPrintSzkrin runs.
                    Show();
                    System.Windows.Forms.Application.DoEvents();
                    docPrintSzkrin();
                    AutoTestData.picidx++;
                    // Writes a page-break marker and then the new picture index into the report,
                    // after picidx has been incremented.
                    AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
                    AutomaticTest.docresline("<<<" + AutoTestData.picidx.ToString(), " ", " ", " ", " ", " ");
                }

                // Adds the result list to the document, using the same path as pressing fb2.
                fb2_Click(null, null);
                Close();

                finishclass();
                esc_Click(null, null);
            }
            /**********************************/
        }



        /// <summary>
        /// Converts the shared cursor column xcurpos into a sample index and writes that sample's
        /// frequency and impedances into the readout labels. Every cursor move calls it before the
        /// cursor is redrawn.
        /// </summary>
        private void setxcurpos()
        {
            // This uses the same column-to-sample mapping as the data fill, so the readout matches
            // the plotted column. Example: one plot, num = 100, xcurpos = 300 gives sspos = 50 and
            // cf = shortn0 + 50 * shortns.
            int sspos = xcurpos * num / 300;
            if (wmode == 1)
                sspos = xcurpos * num / 600;
            // The frequency is that of sample sspos, so it snaps to a whole sample. Example:
            // xcurpos = 299, num = 35 in mode 2 give 299*35/300 = 34, so f = 200 + 100*34 = 3600.
            float f = freq + step * sspos;
            int cf = (int)(f / AutoTestData.freqdiv);
            int wvmmode = AutoTestData.AutomaticSetup.vmmode;

            // This remap is not the same as the one in the constructor. sysindmode 0 and 9 give
            // the kHz readout (12), 1–4 give 4, and 5–8 and 10–12 give 14. Any other value keeps
            // 11, which matches no case, so the labels are left unchanged.
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:
                        wvmmode = 12;
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        wvmmode = 4;
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        wvmmode = 14;
                        break;
                    case 9:
                        wvmmode = 12;
                        break;
                    case 10:
                        wvmmode = 14;
                        break;
                    case 11:
                        wvmmode = 14;
                        break;
                    case 12:
                        wvmmode = 14;
                        break;
                }
            }


            switch (wvmmode)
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
                    // The MHz value is f / 2000000. The sample's scaled number cf is shown in
                    // brackets after it.
                    curvarl.Text = (f / 2000000f).ToString("0.000") + txt.GetText(txt.MHZSTR) + " (" + cf.ToString() + ") ";
                    SetLabelSize(curvarl);
                    // Stored results are shown divided by 10 with one decimal place, so 1234 reads
                    // 123.4 followed by the ohm unit.
                    curvarl1.Text = ((float)AutoTestData.AutoResults.ARImp_atC[sspos] / 10).ToString("0.0") + txt.GetText(txt.OHMSTR);
                    SetLabelSize(curvarl1);
                    // curvarl2 is created only in the two-plot layouts.
                    if (modein == 2)
                    {
                        curvarl2.Text = ((float)AutoTestData.AutoResults.ARImp_atR[sspos] / 10).ToString("0.0") + txt.GetText(txt.OHMSTR);
                        SetLabelSize(curvarl2);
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
                    curvarl.Text = (f / 2000000f).ToString("0.000") + txt.GetText(txt.MHZSTR);
                    SetLabelSize(curvarl);
                    curvarl1.Text = ((float)AutoTestData.AutoResults.ARImp_atC[sspos] / 10).ToString("0.0") + txt.GetText(txt.OHMSTR);
                    SetLabelSize(curvarl1);
                    if (modein == 2)
                    {
                        curvarl2.Text = ((float)AutoTestData.AutoResults.ARImp_atR[sspos] / 10).ToString("0.0") + txt.GetText(txt.OHMSTR);
                        SetLabelSize(curvarl2);
                    }
                    break;
                case 12:
                    // On the kHz path, f is unscaled because freqdiv is 1, so f = 3600 reads
                    // 3.600.
                    curvarl.Text = ((float)f / 1000).ToString("0.000") + txt.GetText(txt.KHZSTR);
                    SetLabelSize(curvarl);
                    // curvarl2 is set here without a modein check. This case is reached only from
                    // the vf layout, which always creates the two-plot labels.
                    curvarl1.Text = ((float)AutoTestData.AutoResults.ARImp_atC[sspos] / 10).ToString("0.0") + txt.GetText(txt.OHMSTR);
                    curvarl2.Text = ((float)AutoTestData.AutoResults.ARImp_atR[sspos] / 10).ToString("0.0") + txt.GetText(txt.OHMSTR);
                    SetLabelSize(curvarl1);
                    SetLabelSize(curvarl2);
                    break;
            }
        }

        /// <summary>
        /// Disposes the graph box and the readout labels created by the constructor. The second set
        /// of labels is disposed only when vmmode is 12 or modein is 2.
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
            if (AutoTestData.AutomaticSetup.vmmode == 12 || modein == 2)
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
        /// Opens a list of the stored results by using the same mode remap as the constructor. In
        /// the two-plot layout it lists the remote end with relt 2; otherwise it lists the central
        /// end with relt 0. Any mode missing from both case lists lists nothing.
        /// </summary>
        private void fb2_Click(object sender, System.EventArgs e)
        {
            int relt = 0;
            int wvmmode = AutoTestData.AutomaticSetup.vmmode;

            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:
                        wvmmode = 30;
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        wvmmode = 28;
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        wvmmode = 29;
                        break;
                    case 9:
                        wvmmode = 31;
                        break;
                    case 10:
                        wvmmode = 32;
                        break;
                    case 11:
                        wvmmode = 32;
                        break;
                    case 12:
                        wvmmode = 32;
                        break;
                }
            }

            switch (wvmmode)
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
                case 13:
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
                case 31:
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
                case 107:
                case 108:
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
                case 237:
                case 238:
                case 239:
                    if (modein == 2)
                    {
                        relt = 2;
                        new ListResult(AutoTestData.AutoResults.ARImp_atR, num, relt, 6);
                        Application.DoEvents();
                    }
                    else
                    {
                        new ListResult(AutoTestData.AutoResults.ARImp_atC, num, relt, 6);
                        Application.DoEvents();
                    }
                    break;
                // The vf-range modes always list the remote-end results, using reslstmode instead
                // of 6.
                case 12:
                case 30:
                    relt = 2;
                    new ListResult(AutoTestData.AutoResults.ARImp_atR, num, relt, reslstmode);
                    Application.DoEvents();
                    break;
            }
        }

        /// <summary>
        /// Lists the central-end results. It is attached only in mode 2, where relt is 1; the
        /// vf-range modes also use relt 1 with reslstmode.
        /// </summary>
        private void fb5_Click(object sender, System.EventArgs e)
        {
            int relt = 0;
            int wvmmode = AutoTestData.AutomaticSetup.vmmode;

            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:
                        wvmmode = 30;
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        wvmmode = 28;
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        wvmmode = 29;
                        break;
                    case 9:
                        wvmmode = 31;
                        break;
                    case 10:
                        wvmmode = 32;
                        break;
                    case 11:
                        wvmmode = 32;
                        break;
                    case 12:
                        wvmmode = 32;
                        break;
                }
            }

            switch (wvmmode)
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
                case 13:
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
                case 31:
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
                case 107:
                case 108:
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
                case 237:
                case 238:
                case 239:
                    if (modein == 2)
                    {
                        relt = 1;
                    }
                    new ListResult(AutoTestData.AutoResults.ARImp_atC, num, relt, 6);
                    break;
                case 12:
                case 30:
                    relt = 1;
                    new ListResult(AutoTestData.AutoResults.ARImp_atC, num, relt, reslstmode);
                    break;
            }
        }

        /// <summary>
        /// Steps the cursor left by xmode columns, stopping at column 0, then refreshes the readout
        /// and redraws the cursor.
        /// </summary>
        private void ArrowLeftButton_Click(object sender, System.EventArgs e)
        {
            xcurpos -= xmode;
            if (xcurpos < 0)
                xcurpos = 0;
            setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            // The second cursor is redrawn in every two-plot layout: when modein is 2, or in the
            // vf paths (vmmode 12, or vmmode 11 with sysindmode 0 or 9), which switch to two plots
            // even when modein is 1.
            if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }

        /// <summary>
        /// Steps the cursor right, stopping at windowmaxnx (599 for one plot, 299 for two).
        /// </summary>
        private void ArrowRightButton_Click(object sender, System.EventArgs e)
        {
            xcurpos += xmode;
            if (xcurpos > windowmaxnx)
                xcurpos = windowmaxnx;
            setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }

        /// <summary>
        /// Each tick moves the cursor 10 + CurSpeedUp columns while the matching arrow is still
        /// pressed, so the steps grow 10, 20, 30 and the cursor moves 10, 30, 60 columns in total
        /// after three ticks. The readout and cursor are redrawn on every tick, whether or not the
        /// cursor moved.
        /// </summary>
        private void Cursor_Tick(Object sender, EventArgs e)
        {

            if (CurDir == 0 && ArrowLeftButton.pressed2)
            {
                xcurpos -= 10;
                xcurpos -= CurSpeedUp;
                CurSpeedUp += 10;
                if (xcurpos < 0)
                    xcurpos = 0;
            }
            if (CurDir == 1 && ArrowRightButton.pressed2)
            {
                xcurpos += 10;
                xcurpos += CurSpeedUp;
                CurSpeedUp += 10;
                if (xcurpos > windowmaxnx)
                    xcurpos = windowmaxnx;
            }
            setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }

        /// <summary>
        /// This sets only the direction. CurSpeedUp carries over from the last release, which
        /// resets it to 0.
        /// </summary>
        private void ArrowRightButton_MouseDown(object sender, MouseEventArgs e)
        {
            CursorTimer.Enabled = true;
            CurDir = 1;
        }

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
        /// A left click moves the cursor to the clicked X position, rounded down to a multiple of
        /// xmode. Because xmode is 1, the column equals e.X.
        /// </summary>
        private void gresb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                xcurpos = (int)((float)e.X / xmode) * xmode;
                setxcurpos();
                DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
                    DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
            }
        }

        /// <summary>
        /// Because the two plots have the same column count, a click on the left plot sets the same
        /// xcurpos and moves both cursors.
        /// </summary>
        private void gresb2_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                xcurpos = (int)((float)e.X / xmode) * xmode;
                setxcurpos();
                DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
                    DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
            }
        }


    }
}
