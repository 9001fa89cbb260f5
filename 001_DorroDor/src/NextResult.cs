/*
 * Shows the stored next-result level arrays ARNext_atC and, in two-graph layout, ARNext_atR,
 * either as one 600-column graph or as two 300-column graphs. Each graph can carry a stepped
 * tolerance trace and a movable cursor that reads out frequency and levels. The constructor takes
 * the sweep start, spacing and count (freq, step, num) and the layout from vmmode, or from
 * sysindmode when vmmode is 11. It then turns each level into a y value, maps the freqresplim
 * limits onto columns, draws, and builds the labels. Arrow buttons, a press-and-hold timer and
 * clicks on either graph all move the shared xcurpos and call setxcurpos. When @var.dir_type is 2,
 * the constructor runs the whole output-list-close cycle itself.
 */
namespace DorroDor
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Form for one next-result screen. xcurpos, gresb, gresb2, the fb buttons, the arrow buttons
    /// and the Draw helpers are not declared here, so they come from MeasForm or its bases.
    /// </summary>
    internal class NextResult : MeasForm
    {
        /// <summary>
        /// Fires Cursor_Tick every 200 ms. It runs only between an arrow button's MouseDown, which
        /// enables it, and MouseUp, which disables it.
        /// </summary>
        private Timer CursorTimer;      
        /// <summary>
        /// Holds one y value per graph column for ARNext_atC. The 600 entries cover the one-graph
        /// layout; the two-graph layout fills and draws only the first 300.
        /// </summary>
        private short[] dat = new short[600];
        /// <summary>
        /// Holds the y values for ARNext_atR. It is filled only in the two-graph layout, where it
        /// feeds DrawGraph2.
        /// </summary>
        private short[] dat2 = new short[600];
        private Label xndimenzio;
        private Label xnvalmin;
        private Label xnvalmax;
        private Label xndimenzio2;
        private Label xnvalmin2;
        private Label xnvalmax2;
        private Label curconstl;
        private Label curvarl;        
        private Label curvarl1;
        private Label curvarl2;
        private Label resatc;
        private Label resatr;
        /// <summary>
        /// Sets the direction of the held-button movement: 0 moves left and 1 moves right.
        /// MouseDown sets it, and Cursor_Tick reads it.
        /// </summary>
        private int CurDir = 1;
        /// <summary>
        /// The axis ends and column counts are static, so every NextResult shares them and each
        /// constructor run overwrites them. xcurpos is clamped against windowmaxnx long after
        /// construction.
        /// </summary>
        private static int minx;
        private static int maxx;
        private static int miny;
        private static int maxy;
        /// <summary>
        /// Holds the number of graph columns: 600 for one graph and 300 for each of two graphs.
        /// windowmaxnx is the last column, maxnx - 1.
        /// </summary>
        private static int maxnx;
        private static int windowmaxnx;
        /// <summary>
        /// Holds the number of columns one arrow click moves the cursor. Both constructor paths set
        /// it to 1.
        /// </summary>
        private static int xmode;
        /// <summary>
        /// Holds the extra columns added on each timer tick beyond the base 10. It grows by 10 per
        /// tick and is reset to 0 when the button is released.
        /// </summary>
        private int CurSpeedUp;
        private short[] toldatu = new short[600];
        /// <summary>
        /// Holds the tolerance y value per column, built from the limit segments. Columns that no
        /// segment reaches keep the array default of 0.
        /// </summary>
        private short[] toldatd = new short[600];
        private short[] imptoldatu = new short[13];
        /// <summary>
        /// Holds one y value per limit entry and is indexed like imptolndat. Only the first 12 of
        /// the 13 entries are ever filled.
        /// </summary>
        private short[] imptoldatd = new short[13];
        /// <summary>
        /// Holds the limit position per entry, in the same n units as freq / freqdiv. A 0 marks an
        /// absent entry, and the segment loop stops at the first one.
        /// </summary>
        private short[] imptolndat = new short[13];
        /// <summary>
        /// Static copy of the constructor's mode argument, read by setxcurpos, finishclass, the
        /// list buttons and the cursor handlers. The low-frequency path changes wmode but leaves
        /// this value as passed in.
        /// </summary>
        private static int modein;
        /// <summary>
        /// Sample i of the sweep lies at freq + step * i, for i from 0 to num - 1. These three
        /// values drive the curve filling, the axis ends, the limit mapping and the cursor readout.
        /// </summary>
        private int freq;
        private int step;
        private int num;
        /// <summary>
        /// Static list mode passed to ListResult for the index 12 and 30 setups. Both this
        /// initialiser and the low-frequency path set it to 17.
        /// </summary>
        private static int reslstmode = 17;
        /// <summary>
        /// Holds the layout that picks the column-to-sample scale: 1 divides by 600 and 2 divides
        /// by 300. The low-frequency path forces it to 2.
        /// </summary>
        private int wmode;

        /// <summary>
        /// Builds and draws the whole screen from AutoTestData, selecting the layout with mode (1
        /// for one graph, 2 for two). Nothing is drawn unless the resolved index falls into the
        /// scaled, unscaled or low-frequency group.
        /// </summary>
        public NextResult(int mode)
        {
            this.ValidRes = true;
            this.wmode = mode;
            modein = mode;
            // Cleared on every construction; only the dir_type 2 block at the end sets it back to
            // true.
            AutoTestData.docmode = false;
            // The second list button, fb5, is relabelled and wired only when the caller asks for
            // two graphs. fb2 is wired in every layout.
            if (mode == 2)
            {
                this.fb5.Text = txt.GetText(txt.LISTSTR);
                this.fb5.Click += new EventHandler(this.fb5_Click);
            }
            this.Name = txt.GetText(txt.NEXTSTR);
            this.HeadMenu.Text = txt.GetText(txt.NEXTSTR);
            this.startstopButton.Visible = false;
            this.prnscrButton.Enabled = true;
            this.helpButton.Enabled = false;
            this.fb2.Text = txt.GetText(txt.LISTSTR);
            this.fb2.Click += new EventHandler(this.fb2_Click);
            this.ArrowLeftButton.Enabled = true;
            this.ArrowLeftButton.Visible = true;
            this.ArrowLeftButton.Location = new Point(0x297, 0x16e);
            // Each arrow button moves the cursor one step per click or double-click, and starts or
            // stops the repeat timer on press and release.
            this.ArrowLeftButton.DoubleClick += new EventHandler(this.ArrowLeftButton_Click);
            this.ArrowLeftButton.Click += new EventHandler(this.ArrowLeftButton_Click);
            this.ArrowLeftButton.MouseDown += new MouseEventHandler(this.ArrowLeftButton_MouseDown);
            this.ArrowLeftButton.MouseUp += new MouseEventHandler(this.ArrowLeftButton_MouseUp);
            this.ArrowRightButton.Enabled = true;
            this.ArrowRightButton.Visible = true;
            this.ArrowRightButton.Location = new Point(0x2e9, 0x16e);
            this.ArrowRightButton.DoubleClick += new EventHandler(this.ArrowRightButton_Click);
            this.ArrowRightButton.Click += new EventHandler(this.ArrowRightButton_Click);
            this.ArrowRightButton.MouseDown += new MouseEventHandler(this.ArrowRightButton_MouseDown);
            this.ArrowRightButton.MouseUp += new MouseEventHandler(this.ArrowRightButton_MouseUp);
            this.CursorTimer = new Timer();
            this.CursorTimer.Interval = 200;
            this.CursorTimer.Tick += new EventHandler(this.Cursor_Tick);
            this.CursorTimer.Enabled = false;
            // Works out the setup index: vmmode itself, or for vmmode 11 a value chosen from
            // sysindmode. The switch below classifies this index, not vmmode.
            int index = AutoTestData.AutomaticSetup.vmmode;
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    // These values do not survive. Index 30 reaches the low-frequency case below,
                    // which resets them to freq 200, step 100 and num 0x23 (35).
                    case 0:
                        index = 30;
                        this.freq = 200;
                        this.step = 20;
                        this.num = 0xab;
                        break;

                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        // freqdiv is set here because the later switch cases for 0x1c and 0x1d
                        // mark the data scaled but leave freqdiv unchanged.
                        AutoTestData.freqdiv = 0x7d0;
                        index = 0x1c;
                        break;

                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        AutoTestData.freqdiv = 0x7d0;
                        index = 0x1d;
                        break;

                    // Produces a single sample at sysindfreq (step 0, num 1). Index 0x1f keeps
                    // these values and only selects the low-frequency path.
                    case 9:
                        index = 0x1f;
                        this.freq = AutoTestData.AutomaticSetup.sysindfreq;
                        this.step = 0;
                        this.num = 1;
                        break;

                    case 10:
                    case 11:
                    case 12:
                        // Index 0x20 is case 32 in the scaled group below, so these setups use
                        // freqdiv 0x21b1.
                        index = 0x20;
                        break;
                }
            }
            // At most one of these flags becomes true. An index outside every case leaves all
            // three false, which skips all drawing and label creation.
            bool scaled = false;
            bool unscaled = false;
            bool lowfreq = false;
            switch (index)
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
                case 0x17:
                case 0x18:
                case 0x19:
                case 0x1a:
                case 0x1b:
                case 32:
                case 33:
                case 0x22:
                case 0x23:
                case 0x65:
                case 0x66:
                case 0x67:
                case 0x68:
                case 0x69:
                case 0x6a:
                case 0x72:
                case 120:
                case 0x79:
                case 0x7a:
                case 0x7b:
                case 0x7c:
                case 0x7d:
                case 0x7e:
                case 0x7f:
                case 0x85:
                case 0x86:
                case 0x87:
                case 230:
                case 0xe7:
                case 0xe8:
                case 0xe9:
                case 0xea:
                case 0xeb:
                case 0xec:
                    // Sets the divisor that turns a frequency back into the n value (freq /
                    // freqdiv) shown on the axis labels and the cursor.
                    AutoTestData.freqdiv = 0x21b1;
                    scaled = true;
                    break;

                case 0x1c:
                case 0x1d:
                    scaled = true;
                    break;

                case 7:
                case 8:
                case 10:
                case 0x6b:
                case 0x6c:
                case 0xed:
                case 0xee:
                case 0xef:
                    AutoTestData.freqdiv = 0x7d0;
                    unscaled = true;
                    break;

                case 12:
                case 30:
                    this.freq = 200;
                    this.step = 100;
                    this.num = 0x23;
                    lowfreq = true;
                    break;

                case 0x1f:
                    lowfreq = true;
                    break;
            }
            if (scaled || unscaled)
            {
                // freq and step are stored multiplied by freqdiv, so freq / freqdiv gives back
                // shortn0 exactly. For example, shortn0 = 10, shortns = 2 and shortnn = 5 give n
                // values 10, 12, 14, 16 and 18.
                freq = AutoTestData.shortn0 * AutoTestData.freqdiv;
                step = AutoTestData.shortns * AutoTestData.freqdiv;
                num = AutoTestData.shortnn;
                if (scaled)
                {
                    if (mode == 1)
                    {
                        // With the example above, the minimum label reads 10 and the maximum reads
                        // (freq + step * 4) / freqdiv = 10 + 2 * 4 = 18. Mode 2 repeats the three
                        // labels for the left graph at x 170, 0x14 and 320.
                        this.xndimenzio = this.CreateLabel1("xndim", 14f, "(n)", 1, 0x162, 0x162);
                        this.xnvalmin = this.CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 0x36, 0x162);
                        this.xnvalmax = this.CreateLabel1("xnmax", 14f, (((freq + (step * (num - 1))) / AutoTestData.freqdiv)).ToString(), 2, 0x28e, 0x162);
                    }
                    if (mode == 2)
                    {
                        this.xndimenzio = this.CreateLabel1("xndim", 14f, "(n)", 1, 0x1f8, 0x162);
                        this.xnvalmin = this.CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 0x162, 0x162);
                        this.xnvalmax = this.CreateLabel1("xnmax", 14f, (((freq + (step * (num - 1))) / AutoTestData.freqdiv)).ToString(), 2, 0x28e, 0x162);
                        this.xndimenzio2 = this.CreateLabel1("xndim", 14f, "(n)", 1, 170, 0x162);
                        this.xnvalmin2 = this.CreateLabel1("xnmin", 14f, (freq / AutoTestData.freqdiv).ToString(), 0, 0x14, 0x162);
                        this.xnvalmax2 = this.CreateLabel1("xnmax", 14f, (((freq + (step * (num - 1))) / AutoTestData.freqdiv)).ToString(), 2, 320, 0x162);
                    }
                }
                else
                {
                    if (mode == 1)
                    {
                        // The unscaled setups get the same three or six labels but with empty
                        // text, so finishclass can still dispose them.
                        this.xndimenzio = this.CreateLabel1("xndim", 14f, "", 1, 0x162, 0x162);
                        this.xnvalmin = this.CreateLabel1("xnmin", 14f, "", 0, 0x36, 0x162);
                        this.xnvalmax = this.CreateLabel1("xnmax", 14f, "", 2, 0x28e, 0x162);
                    }
                    if (mode == 2)
                    {
                        this.xndimenzio = this.CreateLabel1("xndim", 14f, "", 1, 0x1f8, 0x162);
                        this.xnvalmin = this.CreateLabel1("xnmin", 14f, "", 0, 0x162, 0x162);
                        this.xnvalmax = this.CreateLabel1("xnmax", 14f, "", 2, 0x28e, 0x162);
                        this.xndimenzio2 = this.CreateLabel1("xndim", 14f, "", 1, 170, 0x162);
                        this.xnvalmin2 = this.CreateLabel1("xnmin", 14f, "", 0, 0x14, 0x162);
                        this.xnvalmax2 = this.CreateLabel1("xnmax", 14f, "", 2, 320, 0x162);
                    }
                }
                // The axis ends always divide by 0x7d0, whatever freqdiv is. For the unscaled
                // group, where freqdiv is 0x7d0, this gives the n values (10 and 18 in the
                // example).
                minx = freq / 0x7d0;
                maxx = (freq + (step * (num - 1))) / 0x7d0;
                miny = 0;
                maxy = 80;
                xmode = 1;
                maxnx = 600;
                if (mode == 2)
                {
                    maxnx = 300;
                }
                windowmaxnx = maxnx - 1;
                int n = 0;
                // Each column takes the sample at column * num / 300 (or / 600 in mode 1) and
                // stores 220 - level / 40. For example, num = 35 and column 299 give sample 34,
                // and a level of 4000 gives y = 120. Higher levels give smaller y values.
                while (n < maxnx)
                {
                    // Modes 14 and 0xe9 map the first 300 columns with a 300-column scale in
                    // two-graph mode; one-graph mode uses the 600-column scale below.
                    if ((AutoTestData.AutomaticSetup.vmmode == 14) || (AutoTestData.AutomaticSetup.vmmode == 0xe9))
                    {
                        if ((n < 300) && (wmode == 2))
                        {
                            index = (n * num) / 300;
                            this.dat[n] = (short)(220 - (AutoTestData.AutoResults.ARNext_atC[index] / 40));
                            if (mode == 2)
                            {
                                this.dat2[n] = (short)(220 - (AutoTestData.AutoResults.ARNext_atR[index] / 40));
                            }
                        }
                        else
                        {
                            index = (n * num) / 300;
                            if (wmode == 1)
                            {
                                index = (n * num) / 600;
                            }
                            this.dat[n] = (short)(220 - (AutoTestData.AutoResults.ARNext_atC[index] / 40));
                            if (wmode == 2)
                            {
                                this.dat2[n] = (short)(220 - (AutoTestData.AutoResults.ARNext_atR[index] / 40));
                            }
                        }
                    }
                    else
                    {
                        index = (n * num) / 300;
                        if (wmode == 1)
                        {
                            index = (n * num) / 600;
                        }
                        this.dat[n] = (short)(220 - (AutoTestData.AutoResults.ARNext_atC[index] / 40));
                        if (wmode == 2)
                        {
                            this.dat2[n] = (short)(220 - (AutoTestData.AutoResults.ARNext_atR[index] / 40));
                        }
                    }
                    n++;
                }
                n = 0;
                // Copies up to 12 limits from freqresplim. Row 0 holds the position, and row 6
                // holds the level, which is turned into y like the curve. -32768 (short.MinValue)
                // marks an absent value.
                while (n < 12)
                {
                    if (AutoTestData.t.freqresplim[0, n] != -32768)
                    {
                        if (n == 0)
                        {
                            this.imptolndat[n] = AutoTestData.t.freqresplim[0, n];
                            if (AutoTestData.t.freqresplim[6, n] != -32768)
                            {
                                this.imptoldatd[n] = (short)(220 - (AutoTestData.t.freqresplim[6, n] / 40));
                            }
                            else
                            {
                                // With no level in row 6, the entry gets y = 240. The entry still
                                // keeps its position, so it still forms a segment.
                                this.imptoldatd[n] = 240;
                            }
                        }
                        else
                        {
                            this.imptolndat[n] = AutoTestData.t.freqresplim[0, n];
                            if (AutoTestData.t.freqresplim[6, n] != -32768)
                            {
                                this.imptoldatd[n] = (short)(220 - (AutoTestData.t.freqresplim[6, n] / 40));
                            }
                            else
                            {
                                this.imptoldatd[n] = 240;
                            }
                        }
                    }
                    else
                    {
                        this.imptolndat[n] = 0;
                    }
                    n++;
                }
                int pointIdx = 0;
                int segEnd = 0;
                int segStart = 0;
                // Turns the limit positions into column runs of toldatd. Each limit owns the
                // samples from the previous segment end up to one past the first sample whose n
                // value reaches it. The loop stops at the first absent limit.
                for (n = 0; n < 12; n++)
                {
                    float pointFreq = freq + (step * pointIdx);
                    int pointN = (int)(pointFreq / ((float)AutoTestData.freqdiv));
                    if (this.imptolndat[n] == 0)
                    {
                        break;
                    }
                    // pointN is computed before pointIdx is incremented, so it lags by one sample.
                    // With n values 10, 12, 14, 16, 18 and a limit of 14, pointIdx stops at 3, one
                    // past the sample whose n is 14. The num bound stops it at the end of the
                    // sweep.
                    while ((this.imptolndat[n] > pointN) && (pointIdx < num))
                    {
                        pointFreq = freq + (step * pointIdx);
                        pointN = (int)(pointFreq / ((float)AutoTestData.freqdiv));
                        pointIdx++;
                    }
                    segEnd = pointIdx;
                    // A limit that does not move pointIdx past segStart writes no columns, and its
                    // level is dropped. Once pointIdx reaches num, every later limit is dropped
                    // this way.
                    if (segEnd != segStart)
                    {
                        // Sample positions are scaled to columns 0 to windowmaxnx. For example,
                        // num = 5, windowmaxnx = 599 and segEnd = 3 fill columns 0 to 1797 / 5 =
                        // 359. The end column is inclusive, so the next segment overwrites the
                        // shared boundary column.
                        int x = segStart * windowmaxnx / num;
                        int xEnd = segEnd * windowmaxnx / num;
                        while (x <= xEnd)
                        {
                            this.toldatd[x] = this.imptoldatd[n];
                            x++;
                        }
                        segStart = segEnd;
                    }
                }
                // One graph: the tolerance trace is drawn between two DrawXYGraphBox calls that
                // differ only in the twelfth argument (2, then 1). The curve, cursor labels and
                // first cursor follow. Only gresb takes mouse clicks.
                if (mode == 1)
                {
                    this.DrawXYGraphBox(0x36, 0x59, windowmaxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 2, 0);
                    this.DrawToler(this.toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb.Width);
                    this.DrawXYGraphBox(0x36, 0x59, windowmaxnx, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 1, 0);
                    this.DrawGraph(this.dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                    this.curconstl = this.CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 0xed, 0x180);
                    this.curconstl.ForeColor = Const.KISZEL_COLORRED;
                    this.curvarl = this.CreateLabel1("curvar", 14f, " ", 0, 0xef, 0x180);
                    this.curvarl1 = this.CreateLabel1("curvar1", 14f, " ", 0, 0x1a4, 0x180);
                    this.curvarl.ForeColor = Const.KISZEL_COLORRED;
                    this.curvarl1.ForeColor = Const.KISZEL_COLORRED;
                    this.setxcurpos();
                    this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                    gresb.MouseDown += new MouseEventHandler(this.gresb_MouseDown);
                }
                if (mode == 2)
                {

                    // For vmmode 11 both graphs are drawn without tolerance traces. The right box
                    // at 0x162 shows dat (ARNext_atC), and the left box at 0x14 shows dat2
                    // (ARNext_atR).
                    if (AutoTestData.AutomaticSetup.vmmode == 11)
                    {
                        this.DrawXYGraphBox(0x162, 0x59, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 0, 0);
                        this.DrawGraph(this.dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        this.DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                        this.DrawXYGraphBox(0x14, 0x59, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 100, 0);
                        this.DrawGraph2(this.dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        this.DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                    }
                    else
                    {
                        // The right graph at x 354 shows dat (ARNext_atC) over its tolerance
                        // trace. The left graph at x 20 shows dat2 (ARNext_atR), using the same
                        // toldatd trace sized to gresb2.
                        DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 2, 0);
                        DrawToler(toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb.Width);
                        DrawXYGraphBox(354, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 1, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                        DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 0x66, 0);
                        DrawToler(toldatd, Const.GRAPHTOLERPEN, true, false, 0, gresb2.Width);
                        DrawXYGraphBox(20, 89, windowmaxnx - 1, 240, txt.GetText(txt.MHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 0x65, 0);
                        DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                    }
                    // curvarl1 sits under the right graph and shows the ARNext_atC level. curvarl2
                    // sits under the left graph and shows ARNext_atR, matching the resatc and
                    // resatr captions above each graph.
                    this.curconstl = this.CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 0x17a);
                    this.curconstl.ForeColor = Const.KISZEL_COLORRED;
                    this.curvarl = this.CreateLabel1("curvar", 14f, " ", 0, 0x12e, 0x17a);
                    this.curvarl1 = this.CreateLabel1("curvar1", 14f, " ", 0, 0x1f8, 0x192);
                    this.curvarl2 = this.CreateLabel1("curvar2", 14f, " ", 2, 170, 0x192);
                    this.curvarl.ForeColor = Const.KISZEL_COLORRED;
                    this.curvarl1.ForeColor = Const.KISZEL_COLORRED;
                    this.curvarl2.ForeColor = Const.KISZEL_COLORRED;
                    this.resatc = this.CreateLabel1("resatc", 14f, txt.GetText(txt.ATCENTRALENDSTR), 1, 0x1f9, 60);
                    this.resatr = this.CreateLabel1("resatr", 14f, txt.GetText(txt.ATREMOTEENDSTR), 1, 170, 60);
                    // In this layout the cursors are drawn during the graph drawing above, so
                    // setxcurpos runs afterwards, only to fill in the readout labels.
                    this.setxcurpos();
                    gresb.MouseDown += new MouseEventHandler(this.gresb_MouseDown);
                    gresb2.MouseDown += new MouseEventHandler(this.gresb2_MouseDown);
                }
            }
            else if (lowfreq)
            {
                // Every low-frequency setup is drawn as two graphs, even if the caller passed mode
                // 1. Only wmode follows the change; modein keeps the argument.
                mode = 2;
                this.wmode = mode;
                reslstmode = 17;
                minx = freq;
                // Here the axis runs over the raw frequencies. With freq 200, step 100 and num 35,
                // maxx is 200 + 100 * 34 = 3600.
                maxx = freq + (step * (num - 1));
                miny = 0;
                maxy = 80;
                maxnx = 600;
                xmode = 1;
                if (mode == 2)
                {
                    maxnx = 300;
                }
                windowmaxnx = maxnx - 1;
                // With freqdiv set to 1, the nvalue that setxcurpos computes equals the frequency
                // itself.
                AutoTestData.freqdiv = 1;
                int n = 0;
                while (n < maxnx)
                {
                    index = (n * num) / 300;
                    if (wmode == 1)
                    {
                        index = (n * num) / 600;
                    }
                    this.dat[n] = (short)(220 - (AutoTestData.AutoResults.ARNext_atC[index] / 40));
                    if (mode == 2)
                    {
                        this.dat2[n] = (short)(220 - (AutoTestData.AutoResults.ARNext_atR[index] / 40));
                    }
                    n++;
                }
                n = 0;
                // Fills imptolndat and imptoldatd from vffreqresplim, reading the level from row 7
                // instead of row 6. The same -32768 marker and the 240 fallback apply.
                while (n < 12)
                {
                    if (AutoTestData.t.vffreqresplim[0, n] != -32768)
                    {
                        this.imptolndat[n] = AutoTestData.t.vffreqresplim[0, n];
                        if (AutoTestData.t.vffreqresplim[7, n] != -32768)
                        {
                            this.imptoldatd[n] = (short)(220 - (AutoTestData.t.vffreqresplim[7, n] / 40));
                        }
                        else
                        {
                            this.imptoldatd[n] = 240;
                        }
                    }
                    else
                    {
                        this.imptolndat[n] = 0;
                    }
                    n++;
                }
                this.resatc = this.CreateLabel1("resatc", 14f, txt.GetText(txt.ATMASTERENDSTR), 1, 450, 50);
                this.resatr = this.CreateLabel1("resatr", 14f, txt.GetText(txt.ATSLAVEENDSTR), 1, 110, 50);
                this.resatc.Visible = true;
                this.resatr.Visible = true;
                if (mode == 2)
                {
                    // Each graph gets two DrawXYGraphBox calls with different twelfth arguments (2
                    // and 3 on the right, 0x66 and 0x67 on the left) around its curve and cursor.
                    DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 2, 0);
                    DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 3, 0);
                    DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                    DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                    DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 0x66, 0);
                    DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.DBSTR), minx, maxx, miny, maxy, 5, 0x67, 0);
                    DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                    DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                    // The axis labels are created with empty text. They exist so that finishclass,
                    // which checks modein == 2 or vmmode 12, has objects to dispose.
                    this.xndimenzio = this.CreateLabel1("xndim", 14f, "", 1, 0x1f8, 0x162);
                    this.xnvalmin = this.CreateLabel1("xnmin", 14f, "", 0, 0x162, 0x162);
                    this.xnvalmax = this.CreateLabel1("xnmax", 14f, "", 2, 0x28e, 0x162);
                    this.xndimenzio2 = this.CreateLabel1("xndim", 14f, "", 1, 170, 0x162);
                    this.xnvalmin2 = this.CreateLabel1("xnmin", 14f, "", 0, 0x14, 0x162);
                    this.xnvalmax2 = this.CreateLabel1("xnmax", 14f, "", 2, 320, 0x162);
                    this.curconstl = this.CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 0x17a);
                    this.curconstl.ForeColor = Const.KISZEL_COLORRED;
                    this.curvarl = this.CreateLabel1("curvar", 14f, " ", 0, 0x12e, 0x17a);
                    this.curvarl1 = this.CreateLabel1("curvar1", 14f, " ", 0, 0x1f8, 0x192);
                    this.curvarl2 = this.CreateLabel1("curvar2", 14f, " ", 2, 170, 0x192);
                    this.curvarl.ForeColor = Const.KISZEL_COLORRED;
                    this.curvarl1.ForeColor = Const.KISZEL_COLORRED;
                    this.curvarl2.ForeColor = Const.KISZEL_COLORRED;
                    this.setxcurpos();
                    gresb.MouseDown += new MouseEventHandler(this.gresb_MouseDown);
                    gresb2.MouseDown += new MouseEventHandler(this.gresb2_MouseDown);
                }
            }
            // When dir_type is 2, the form never waits for the user. It optionally outputs a page,
            // writes the list, then closes and releases itself before the constructor returns.
            if (@var.dir_type == 2)
            {
                AutoTestData.docmode = true;
                if (@var.setupdocument.Graphics)
                {
                    base.Show();
                    // Processes pending window messages after Show, before docPrintSzkrin runs.
                    Application.DoEvents();
                    this.docPrintSzkrin();
                    // picidx is advanced first, so the marker line written next carries the new
                    // count.
                    AutoTestData.picidx++;
                    AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
                    AutomaticTest.docresline("<<<" + AutoTestData.picidx.ToString(), " ", " ", " ", " ", " ");
                }
                // Makes the same ListResult call the fb2 button would make, then closes and
                // disposes the labels, and finally runs esc_Click.
                this.fb2_Click(null, null);
                base.Close();
                this.finishclass();
                this.esc_Click(null, null);
            }
        }

        /// <summary>
        /// Updates the cursor readout for xcurpos. The frequency steps in whole sample intervals.
        /// For example, two-graph mode, num = 35 and xcurpos = 150 give 150*35/300 = 17, so the
        /// frequency is freq + 17*step.
        /// </summary>
        private void setxcurpos()
        {
            // The level index uses the same column-to-sample scale as the curve filling, so the
            // readout and the frequency match the drawn point.
            int index = xcurpos * this.num / 300;
            if (this.wmode == 1)
            {
                index = xcurpos * this.num / 600;
            }
            // This local freq shadows the field. It holds the frequency of the sample under the
            // cursor, and nvalue divides it back by freqdiv.
            float freq = this.freq + (this.step * index);
            int nvalue = (int)(freq / ((float)AutoTestData.freqdiv));
            int vmmode = AutoTestData.AutomaticSetup.vmmode;
            // Resolves the display case for vmmode 11 by sysindmode, using a different table from
            // the constructor. sysindmode 0 and 9 give the kHz readout; 1–8 and 10–12 give the
            // frequency with n value.
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:
                        vmmode = 12;
                        break;

                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        vmmode = 4;
                        break;

                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        vmmode = 14;
                        break;

                    case 9:
                        vmmode = 12;
                        break;

                    case 10:
                    case 11:
                    case 12:
                        vmmode = 14;
                        break;
                }
            }
            bool showlevels = false;
            switch (vmmode)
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
                case 0x17:
                case 0x18:
                case 0x19:
                case 0x1a:
                case 0x1b:
                case 33:
                case 0x22:
                case 0x23:
                case 0x65:
                case 0x66:
                case 0x67:
                case 0x68:
                case 0x69:
                case 0x6a:
                case 0x72:
                case 120:
                case 0x79:
                case 0x7a:
                case 0x7b:
                case 0x7c:
                case 0x7d:
                case 0x7e:
                case 0x7f:
                case 0x85:
                case 0x86:
                case 0x87:
                case 230:
                case 0xe7:
                case 0xe8:
                case 0xe9:
                case 0xea:
                case 0xeb:
                case 0xec:
                    // Shows freq / 2000000 with three decimals, followed by nvalue in brackets.
                    // For example, shortn0 = 10, shortns = 2 and freqdiv 0x7d0 at index 2 give
                    // freq 28000, shown as 0.014, and nvalue 14.
                    this.curvarl.Text = string.Concat((new object[] { 
                        (freq / 2000000f).ToString("0.000"), txt.GetText(txt.MHZSTR), " (", nvalue, ") " }));
                    showlevels = true;
                    break;

                case 7:
                case 8:
                case 10:
                case 0x6b:
                case 0x6c:
                case 0xed:
                case 0xee:
                case 0xef:
                    // Same frequency text as above, but without the n value.
                    this.curvarl.Text = (freq / 2000000f).ToString("0.000") + txt.GetText(txt.MHZSTR);
                    showlevels = true;
                    break;

                case 12:
                    // Shows the frequency in thousands and both levels in hundredths, whatever
                    // modein holds. For example, index 17 gives freq 200 + 17 * 100 = 1900, shown
                    // as 1.900; a level of 4250 shows as 42.5.
                    this.curvarl.Text = (freq / 1000f).ToString("0.000") + txt.GetText(txt.KHZSTR);
                    SetLabelSize(this.curvarl);
                    this.curvarl1.Text = (AutoTestData.AutoResults.ARNext_atC[index] / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
                    this.curvarl2.Text = (AutoTestData.AutoResults.ARNext_atR[index] / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
                    SetLabelSize(this.curvarl1);
                    SetLabelSize(this.curvarl2);
                    break;
            }
            // Levels are stored in hundredths and shown with one decimal, so 4250 reads 42.5. The
            // ARNext_atR readout goes to curvarl2 only when the caller asked for two graphs.
            if (showlevels)
            {
                SetLabelSize(this.curvarl);
                this.curvarl1.Text = (AutoTestData.AutoResults.ARNext_atC[index] / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
                SetLabelSize(this.curvarl1);
                if (modein == 2)
                {
                    this.curvarl2.Text = (AutoTestData.AutoResults.ARNext_atR[index] / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
                    SetLabelSize(this.curvarl2);
                }
            }
        }

        /// <summary>
        /// Releases the graph box resources and the labels. The second-graph labels are disposed
        /// only for two-graph callers or vmmode 12. It runs after base.Close in the dir_type 2
        /// path.
        /// </summary>
        private void finishclass()
        {
            DrawXYGraphBoxdispose();
            this.xndimenzio.Dispose();
            this.xnvalmin.Dispose();
            this.xnvalmax.Dispose();
            this.curconstl.Dispose();
            this.curvarl.Dispose();           
            this.curvarl1.Dispose();
            if ((modein == 2) || (AutoTestData.AutomaticSetup.vmmode == 12))
            {
                this.curvarl2.Dispose();
                this.xndimenzio2.Dispose();
                this.xnvalmin2.Dispose();
                this.xnvalmax2.Dispose();
                this.resatc.Dispose();
                this.resatr.Dispose();
            }
        }

        /// <summary>
        /// Opens the list for the current setup, using the same index remap as the constructor. In
        /// two-graph mode it lists ARNext_atR with 2 as the third argument; otherwise it lists
        /// ARNext_atC with 0.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            int i = 0;
            int index = AutoTestData.AutomaticSetup.vmmode;
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:
                        index = 30;
                        break;

                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        index = 0x1c;
                        break;

                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        index = 0x1d;
                        break;

                    case 9:
                        index = 0x1f;
                        break;

                    case 10:
                    case 11:
                    case 12:
                        index = 0x20;
                        break;
                }
            }
            // This group also takes 0x1f and 0x20, and every listed index uses list mode 9. Only
            // 12 and 30 use reslstmode, and an index outside both groups creates no list.
            switch (index)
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
                case 0x17:
                case 0x18:
                case 0x19:
                case 0x1a:
                case 0x1b:
                case 0x1c:
                case 0x1d:
                case 0x1f:
                case 0x20:
                case 0x21:
                case 0x22:
                case 0x23:
                case 0x65:
                case 0x66:
                case 0x67:
                case 0x68:
                case 0x69:
                case 0x6a:
                case 0x6b:
                case 0x6c:
                case 0x72:
                case 120:
                case 0x79:
                case 0x7a:
                case 0x7b:
                case 0x7c:
                case 0x7d:
                case 0x7e:
                case 0x7f:
                case 0x85:
                case 0x86:
                case 0x87:
                case 230:
                case 0xe7:
                case 0xe8:
                case 0xe9:
                case 0xea:
                case 0xeb:
                case 0xec:
                case 0xed:
                case 0xee:
                case 0xef:
                    if (modein == 2)
                    {
                        i = 2;
                        new ListResult(AutoTestData.AutoResults.ARNext_atR, this.num, i, 9);
                        Application.DoEvents();
                    }
                    else
                    {
                        new ListResult(AutoTestData.AutoResults.ARNext_atC, this.num, i, 9);
                        Application.DoEvents();
                    }
                    break;

                // These setups always list ARNext_atR with 2, whatever modein holds.
                case 12:
                case 30:
                    i = 2;
                    new ListResult(AutoTestData.AutoResults.ARNext_atR, this.num, i, reslstmode);
                    Application.DoEvents();
                    break;
            }
        }

        /// <summary>
        /// Opens the second list, which is wired only in two-graph mode. It lists ARNext_atC with 1
        /// as the third argument when modein is 2, and with 0 otherwise.
        /// </summary>
        private void fb5_Click(object sender, EventArgs e)
        {
            int i = 0;
            int index = AutoTestData.AutomaticSetup.vmmode;
            if (AutoTestData.AutomaticSetup.vmmode == 11)
            {
                switch (AutoTestData.AutomaticSetup.sysindmode)
                {
                    case 0:
                        index = 30;
                        break;

                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        index = 0x1c;
                        break;

                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        index = 0x1d;
                        break;

                    case 9:
                        index = 0x1f;
                        break;

                    case 10:
                    case 11:
                    case 12:
                        index = 0x20;
                        break;
                }
            }
            switch (index)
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
                case 0x17:
                case 0x18:
                case 0x19:
                case 0x1a:
                case 0x1b:
                case 0x1c:
                case 0x1d:
                case 0x1f:
                case 0x20:
                case 0x21:
                case 0x22:
                case 0x23:
                case 0x65:
                case 0x66:
                case 0x67:
                case 0x68:
                case 0x69:
                case 0x6a:
                case 0x6b:
                case 0x6c:
                case 0x72:
                case 120:
                case 0x79:
                case 0x7a:
                case 0x7b:
                case 0x7c:
                case 0x7d:
                case 0x7e:
                case 0x7f:
                case 0x85:
                case 0x86:
                case 0x87:
                case 230:
                case 0xe7:
                case 0xe8:
                case 0xe9:
                case 0xea:
                case 0xeb:
                case 0xec:
                case 0xed:
                case 0xee:
                case 0xef:
                    if (modein == 2)
                    {
                        i = 1;
                    }
                    new ListResult(AutoTestData.AutoResults.ARNext_atC, this.num, i, 9);
                    break;

                case 12:
                case 30:
                    i = 1;
                    // The index 12 and 30 setups always pass 1 and use reslstmode.
                    new ListResult(AutoTestData.AutoResults.ARNext_atC, this.num, i, reslstmode);
                    break;
            }
        }

        /// <summary>
        /// Moves the cursor one xmode step left and stops at column 0. The readout is then
        /// refreshed and the cursor redrawn.
        /// </summary>
        private void ArrowLeftButton_Click(object sender, EventArgs e)
        {
            xcurpos -= xmode;
            if (xcurpos < 0)
            {
                xcurpos = 0;
            }
            this.setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            // Redraws the second graph's cursor in every setup the constructor draws as two
            // graphs: two-graph callers, vmmode 12, and vmmode 11 with sysindmode 0 or 9.
            if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
            {
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
            }
        }

        private void ArrowRightButton_Click(object sender, EventArgs e)
        {
            // Moves the cursor right and stops at windowmaxnx, which is 599 for one graph and 299
            // for each of two graphs.
            xcurpos += xmode;
            if (xcurpos > windowmaxnx)
            {
                xcurpos = windowmaxnx;
            }
            this.setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
            {
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
            }
        }

        /// <summary>
        /// Moves the cursor faster the longer a button is held: 10 + CurSpeedUp columns per tick,
        /// with CurSpeedUp growing by 10. Three ticks move 10, 20 and 30, so 60 columns. The move
        /// happens only while the button's pressed2 flag is set; the readout and cursor are redrawn
        /// on every tick.
        /// </summary>
        private void Cursor_Tick(object sender, EventArgs e)
        {
            if ((this.CurDir == 0) && this.ArrowLeftButton.pressed2)
            {
                xcurpos -= 10;
                xcurpos -= this.CurSpeedUp;
                this.CurSpeedUp += 10;
                if (xcurpos < 0)
                {
                    xcurpos = 0;
                }
            }
            else if ((this.CurDir == 1) && this.ArrowRightButton.pressed2)
            {
                xcurpos += 10;
                xcurpos += this.CurSpeedUp;
                this.CurSpeedUp += 10;
                if (xcurpos > windowmaxnx)
                {
                    xcurpos = windowmaxnx;
                }
            }
            this.setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
            {
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
            }
        }

        /// <summary>
        /// Starts the repeat timer moving right. MouseUp stops it and resets the speed-up, so each
        /// new press starts slowly again.
        /// </summary>
        private void ArrowRightButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.CursorTimer.Enabled = true;
            this.CurDir = 1;
        }

        /// <summary>
        /// Stopping the timer here, and resetting CurSpeedUp to 0, ends a held move.
        /// </summary>
        private void ArrowRightButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.CursorTimer.Enabled = false;
            this.CurSpeedUp = 0;
        }

        private void ArrowLeftButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.CursorTimer.Enabled = true;
            this.CurDir = 0;
        }

        private void ArrowLeftButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.CursorTimer.Enabled = false;
            this.CurSpeedUp = 0;
        }

        /// <summary>
        /// A left click on gresb uses the click's X coordinate within that control as the cursor
        /// column. It is not clamped, and both cursors then follow.
        /// </summary>
        private void gresb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                xcurpos = e.X;
                this.setxcurpos();
                DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
                {
                    DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                }
            }
        }

        /// <summary>
        /// A click on the left graph sets the same shared xcurpos, so both graphs' cursors and
        /// readouts move together.
        /// </summary>
        private void gresb2_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                xcurpos = e.X;
                this.setxcurpos();
                DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                if (modein == 2 || AutoTestData.AutomaticSetup.vmmode == 12 || (AutoTestData.AutomaticSetup.vmmode == 11 && (AutoTestData.AutomaticSetup.sysindmode == 0 || AutoTestData.AutomaticSetup.sysindmode == 9)))
                {
                    DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
                }
            }
        }
    }
}
