/*
 * Shows the group delay results of the automatic test as two graphs over frequency, one for the
 * receiver at master and one for the receiver at slave, each with a tolerance line and a shared
 * cursor. The constructor resamples the stored results and the tolerance table into pixel arrays,
 * then draws both panels. Arrow clicks, a held arrow driving a timer, or a click inside a graph
 * all move the same xcurpos column. setxcurpos turns that column into a frequency and two delay
 * readouts. The list buttons open ListResult on the raw result arrays, and in documentation mode
 * the constructor prints the screen and closes itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{
    class GroupDelResult : MeasForm
    {
        /// <summary>
        /// Fires every 200 ms only while an arrow button is held, letting Cursor_Tick repeat and
        /// speed up the cursor movement.
        /// </summary>
        System.Windows.Forms.Timer CursorTimer;
        Label xndimenzio;
        Label xnvalmin;
        Label xnvalmax;

        Label xndimenzio2;
        Label xnvalmin2;
        Label xnvalmax2;

        Label curconstl;
        Label curvarl;
        Label curvarl1;
        Label curvarl2;

        /// <summary>
        /// These fields are static, so the axis ranges and widths set by one instance are shared
        /// with every other instance of this form.
        /// </summary>
        static int reslstmode = 20;

        private static int minx;
        private static int maxx;
        private static int miny;
        private static int maxy;
        static int maxnx;
        static int windowmaxnx;
        static int xmode;
        /// <summary>
        /// CurDir is 1 for right and 0 for left and is set on mouse down. CurSpeedUp is the extra
        /// step added per timer tick and is reset on mouse up.
        /// </summary>
        int CurDir = 1;
        int CurSpeedUp;
        int freq;
        int step;
        int num;
        int wmode;
        /// <summary>
        /// Pixel y values per graph column: dat for the master results, dat2 for the slave results,
        /// and toldatu for the tolerance line. Only the first maxnx entries are filled.
        /// </summary>
        short[] dat = new short[600];
        short[] dat2 = new short[600];
        short[] toldatu = new short[600];
        short[] toldatd = new short[600];

        /// <summary>
        /// Per tolerance point: frequency in imptolndat and pixel y in imptoldatu. The loops use
        /// indexes 0 to 11 only.
        /// </summary>
        short[] imptoldatu = new short[13];
        short[] imptoldatd = new short[13];
        short[] imptolndat = new short[13];
        Label resatc;
        Label resatr;

        public GroupDelResult(int mode)
        {
            AutoTestData.docmode = false;
            ValidRes = true;
            // This test uses the constructor argument before the vmmode 12 case overwrites mode,
            // so fb5 is wired only when the caller passed 2.
            if (mode == 2)
            {
                fb5.Text = txt.GetText(txt.LISTSTR);
                fb5.Click += new EventHandler(fb5_Click);
            }

            Name = txt.GetText(txt.GROUPDELAYSSTR);
            HeadMenu.Text = txt.GetText(txt.GROUPDELAYSSTR);
            startstopButton.Visible = false;
            prnscrButton.Enabled = true;
            helpButton.Enabled = false;

            // fb2 always opens the slave result list.
            fb2.Text = txt.GetText(txt.LISTSTR);
            fb2.Click += new EventHandler(fb2_Click);

            ArrowLeftButton.Enabled = true;
            ArrowLeftButton.Visible = true;
            ArrowLeftButton.Location = new System.Drawing.Point(663, 366);
            // Both Click and DoubleClick step the cursor, so a fast second click still moves it.
            ArrowLeftButton.DoubleClick += new EventHandler(ArrowLeftButton_Click);
            ArrowLeftButton.Click += new EventHandler(ArrowLeftButton_Click);
            // MouseDown and MouseUp start and stop the repeat timer that drives Cursor_Tick.
            ArrowLeftButton.MouseDown += new MouseEventHandler(ArrowLeftButton_MouseDown);
            ArrowLeftButton.MouseUp += new MouseEventHandler(ArrowLeftButton_MouseUp);

            ArrowRightButton.Enabled = true;
            ArrowRightButton.Visible = true;
            ArrowRightButton.Location = new System.Drawing.Point(745, 366);
            ArrowRightButton.DoubleClick += new EventHandler(ArrowRightButton_Click);
            ArrowRightButton.Click += new EventHandler(ArrowRightButton_Click);
            ArrowRightButton.MouseDown += new MouseEventHandler(ArrowRightButton_MouseDown);
            ArrowRightButton.MouseUp += new MouseEventHandler(ArrowRightButton_MouseUp);

            CursorTimer = new System.Windows.Forms.Timer();
            CursorTimer.Interval = 200;
            CursorTimer.Tick += new System.EventHandler(this.Cursor_Tick);
            CursorTimer.Enabled = false;

            // Only vmmode 12 is handled. For any other value, no graph, cursor labels or tolerance
            // data are built.
            switch (AutoTestData.AutomaticSetup.vmmode)
            {
                case 12:
                    // mode is forced to 2 here, so the two-panel branch below always runs in this
                    // case.
                    mode = 2;
                    wmode = mode;
                    reslstmode = 20;
                    freq = 200;
                    step = 100;
                    num = 35;
                    minx = freq;
                    // With freq 200, step 100 and num 35, the x axis runs from 200 to 200 + 100 *
                    // 34 = 3600.
                    maxx = freq + step * (num - 1);
                    miny = 0;
                    maxy = 5;
                    maxnx = 600;
                    xmode = 1;
                    // In two-panel mode, each graph is 300 columns wide, and windowmaxnx, 299, is
                    // the last column index.
                    if (mode == 2) maxnx = 300;
                    windowmaxnx = maxnx - 1;
                    AutoTestData.freqdiv = 1;

                    // Each column takes the result sample i * 35 / 300, so column 299 maps to
                    // sample 34. Samples live at offsets 40 to 74 of the result arrays.
                    for (int i = 0; i < maxnx; i++)
                    {
                        int j = i * num / maxnx;
                        if (wmode == 1) j = i * num / 600;
                        // Values are mapped to pixels as 220 minus value / 25, so a stored 2500
                        // lands at y 120. Larger values plot higher.
                        dat[i] = (short)(220f - AutoTestData.AutoResults.ARGroupd_atC[j + 40] / 25f);
                        if (mode == 2)
                        {
                            dat2[i] = (short)(220f - AutoTestData.AutoResults.ARGroupd_atR[j + 40] / 25f);
                        }
                    }
                    for (int i = 0; i < 12; i++)
                    {
                        // -32768 marks an unused tolerance row. Its frequency is stored as 0,
                        // which ends the filling loop below.
                        if (AutoTestData.t.vffreqresplim[0, i] != -32768)
                        {
                            if (i == 0)
                            {
                                imptolndat[i] = AutoTestData.t.vffreqresplim[0, i];
                                // A limit also equal to -32768 leaves that point's pixel y at 0.
                                // Both branches of the i == 0 test compute the same values.
                                if (AutoTestData.t.vffreqresplim[9, i] != -32768) imptoldatu[i] = (short)((220) - (AutoTestData.t.vffreqresplim[9, i] / 25));
                                else imptoldatu[i] = 0;
                            }
                            else
                            {
                                imptolndat[i] = AutoTestData.t.vffreqresplim[0, i];
                                if (AutoTestData.t.vffreqresplim[9, i] != -32768) imptoldatu[i] = (short)(220 - AutoTestData.t.vffreqresplim[9, i] / 25);
                                else imptoldatu[i] = 0;
                            }
                        }
                        else imptolndat[i] = 0;
                    }
                    int wmm = 0;
                    int fp;
                    float xfp;
                    int lastwmp = 0;
                    // Spreads each tolerance point's level over the graph columns up to its
                    // frequency. Each point continues from where the previous one stopped
                    // (lastwmp), and the first point whose frequency is 0 ends the loop.
                    for (int j = 0; j < 12; j++)
                    {
                        xfp = freq + step * wmm;
                        fp = (int)(xfp / AutoTestData.freqdiv);
                        if (imptolndat[j] != 0)
                        {
                            // fp is taken before wmm is increased, so the loop stops one sample
                            // past the matching frequency. For example, a limit at 1000 starting
                            // from wmm 0 exits with wmm 9.
                            while (wmm < num && imptolndat[j] > fp)
                            {
                                xfp = freq + step * wmm;
                                fp = (int)(xfp / AutoTestData.freqdiv);
                                wmm++;
                            }
                        }
                        else break;
                        int jjj = wmm;
                        if (jjj != lastwmp)
                        {
                            // Continuing that example, columns 0 to 9 * 299 / 35 = 76 get the
                            // point's level. Later points start from that column, and columns past
                            // the last point keep 0.
                            for (int ii = lastwmp * windowmaxnx / num; ii <= jjj * windowmaxnx / num; ii++)
                            {
                                toldatu[ii] = imptoldatu[j];
                            }
                            lastwmp = jjj;
                        }
                    }
                    // The master heading sits above the right panel at x 354, and the slave
                    // heading above the left panel at x 20.
                    resatc = CreateLabel1("resatc", 14f, txt.GetText(txt.RECEIVERATMASTERSTR), 1, 450, 50);
                    resatr = CreateLabel1("resatr", 14f, txt.GetText(txt.RECEIVERATSLAVESTR), 1, 110, 50);

                    resatc.Visible = true;
                    resatr.Visible = true;

                    if (mode == 2)
                    {
                        // The right panel is set up twice, with the tolerance drawn after the
                        // first call and the master curve and cursor after the second.
                        DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.MSECSTR), minx, maxx, miny, maxy, 6, 2, 0);
                        DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, gresb.Width);


                        DrawXYGraphBox(354, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.MSECSTR), minx, maxx, miny,
                             maxy, 6, 1, 0);
                        DrawGraph(dat, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        DrawCur(xcurpos, Const.GRAPHCURSORPEN);


                        // The left panel repeats the same sequence for the slave curve through
                        // DrawGraph2 and DrawCur2.
                        DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.MSECSTR), minx, maxx, miny,
                             maxy, 6, 102, 0);
                        DrawToler(toldatu, Const.GRAPHTOLERPEN, true, true, 0, gresb2.Width);

                        DrawXYGraphBox(20, 89, maxnx - 1, 240, txt.GetText(txt.KHZSTR), txt.GetText(txt.MSECSTR), minx, maxx, miny,
                             maxy, 6, 101, 0);

                        DrawGraph2(dat2, Const.GRAPHRESULTPEN, true, 0, maxnx - 1);
                        DrawCur2(xcurpos, Const.GRAPHCURSORPEN);

                        // These axis labels are created with empty text.
                        xndimenzio = CreateLabel1("xndim", 14f, "", 1, 504, 354);
                        xnvalmin = CreateLabel1("xnmin", 14f, "", 0, 354, 354);
                        xnvalmax = CreateLabel1("xnmax", 14f, "", 2, 654, 354);


                        xndimenzio2 = CreateLabel1("xndim", 14f, "", 1, 170, 354);
                        xnvalmin2 = CreateLabel1("xnmin", 14f, "", 0, 20, 354);
                        xnvalmax2 = CreateLabel1("xnmax", 14f, "", 2, 320, 354);

                        curconstl = CreateLabel1("curconst", 14f, txt.GetText(txt.CURSORSTR) + ":", 2, 300, 378);
                        curconstl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl = CreateLabel1("curvar", 14f, " ", 0, 302, 378);

                        curvarl1 = CreateLabel1("curvar1", 14f, " ", 0, 504, 402);
                        curvarl2 = CreateLabel1("curvar2", 14f, " ", 2, 170, 402);

                        curvarl.ForeColor = Const.KISZEL_COLORRED;
                        curvarl1.ForeColor = Const.KISZEL_COLORRED;
                        curvarl2.ForeColor = Const.KISZEL_COLORRED;
                        // Fills the cursor labels for the starting xcurpos before any user input.
                        setxcurpos();

                        // A left click in either graph moves the shared cursor to that column.
                        gresb.MouseDown += new MouseEventHandler(gresb_MouseDown);
                        gresb2.MouseDown += new MouseEventHandler(gresb2_MouseDown);

                    }
                    break;
            }

            // docprint
            if (@var.dir_type == 2)
            {
                AutoTestData.docmode = true;
                bool graph = @var.setupdocument.Graphics;
                if (graph)
                {
                    this.Show();
                    Application.DoEvents();
                    docPrintSzkrin();
                    AutoTestData.picidx++;
                    AutomaticTest.docresline("<<<NEW PAGE", " ", " ", " ", " ", " ");
                    AutomaticTest.docresline("<<<" + AutoTestData.picidx.ToString(), " ", " ", " ", " ", " ");
                }
                // In documentation mode, fb2_Click opens the slave list whether or not graphics is
                // on. Then the form is closed, its labels are disposed, and esc_Click runs.
                fb2_Click(null, null);
                this.Close();
                finishclass();
                esc_Click(null, null);
            }
        }
        /// <summary>
        /// Shown only for vmmode 12. It writes the cursor frequency into curvarl and the master and
        /// slave delays at the same sample into curvarl1 and curvarl2.
        /// </summary>
        private void setxcurpos()
        {
            // The integer division makes the cursor frequency snap to whole steps. For example,
            // column 150 gives sample 17, and 200 + 100*17 = 1900.
            float x;
            int xc_fp = (xcurpos) * num / 600;
            if (wmode == 2)
            {
                xc_fp = (xcurpos) * num / 300;
            }
            x = freq + step * xc_fp;
            {
                if (AutoTestData.AutomaticSetup.vmmode == 12)
                {
                    // Converts the frequency to kHz with three decimals, so 1900 becomes 1.900.
                    curvarl.Text = (x / 1000f).ToString("0.000") + txt.GetText(txt.KHZSTR);
                    SetLabelSize(curvarl);
                    // Uses the same offset of 40 as the graph. The stored value is divided by 1000
                    // and shown with the millisecond text.
                    curvarl1.Text = ((float)(AutoTestData.AutoResults.ARGroupd_atC[xc_fp + 40] / 1000f)).ToString("0.0") + txt.GetText(txt.MSECSTR);
                    curvarl2.Text = ((float)(AutoTestData.AutoResults.ARGroupd_atR[xc_fp + 40] / 1000f)).ToString("0.0") + txt.GetText(txt.MSECSTR);
                    SetLabelSize(curvarl1);
                    SetLabelSize(curvarl2);
                }
            }
        }

        /// <summary>
        /// Disposes the labels and graph boxes created in the two-panel branch. The null test skips
        /// the first group when that branch never ran.
        /// </summary>
        void finishclass()
        {
            if (xndimenzio != null)
            {
                DrawXYGraphBoxdispose();
                xndimenzio.Dispose();
                xnvalmin.Dispose();
                xnvalmax.Dispose();
                curconstl.Dispose();
                curvarl.Dispose();
                curvarl1.Dispose();
            }
            // Guards the slave panel labels and the two headings, which exist only in vmmode 12.
            if (AutoTestData.AutomaticSetup.vmmode == 12 || wmode == 2)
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
        /// Opens a ListResult for the slave results, ARGroupd_atR, with num samples and 2 as its
        /// third argument.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            int tm = 0;
            switch (AutoTestData.AutomaticSetup.vmmode)
            {
                case 12:
                {
                    tm = 2;
                    new ListResult(AutoTestData.AutoResults.ARGroupd_atR, num, tm, reslstmode);
                    Application.DoEvents();
                    break;
                }
            }
        }

        /// <summary>
        /// Same as fb2_Click, but for the master results, ARGroupd_atC, with 1 as the third
        /// argument. It is reachable only when the constructor was given mode 2.
        /// </summary>
        private void fb5_Click(object sender, EventArgs e)
        {
            int tm = 0;
            switch (AutoTestData.AutomaticSetup.vmmode)
            {
                case 12:
                {
                    tm = 1;
                    new ListResult(AutoTestData.AutoResults.ARGroupd_atC, num, tm, reslstmode);
                    break;
                }
            }
        }

        private void ArrowLeftButton_Click(object sender, EventArgs e)
        {
            // Moves the cursor xmode columns, which is 1 in vmmode 12, and stops at column 0.
            xcurpos = xcurpos - xmode;
            if (xcurpos < 0) xcurpos = 0;
            setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if ((wmode == 2) || (AutoTestData.AutomaticSetup.vmmode == 12))
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }
        private void ArrowRightButton_Click(object sender, EventArgs e)
        {
            xcurpos = xcurpos + xmode;
            // Stops at the last column, maxnx - 1, which is 299 in two-panel mode.
            if (xcurpos > maxnx - 1) xcurpos = maxnx - 1;
            setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if ((wmode == 2) || (AutoTestData.AutomaticSetup.vmmode == 12))
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }
        /// <summary>
        /// Each tick moves 10 columns plus CurSpeedUp, which then grows by 10. Holding the button
        /// for three ticks therefore moves 10, 20, then 30 columns, 60 in total, clamped to the
        /// graph.
        /// </summary>
        private void Cursor_Tick(object sender, EventArgs e)
        {
            // If the button in the current direction is no longer pressed, the position stays the
            // same, but the labels and cursors are redrawn.
            if (CurDir == 0 && ArrowLeftButton.pressed2 == true)
            {
                xcurpos = xcurpos - 10;
                xcurpos = xcurpos - CurSpeedUp;
                CurSpeedUp = CurSpeedUp + 10;
                if (xcurpos < 0) xcurpos = 0;
            }

            else if (CurDir == 1 && ArrowRightButton.pressed2 == true)
            {
                xcurpos = xcurpos + 10;
                xcurpos = xcurpos + CurSpeedUp;
                CurSpeedUp = CurSpeedUp + 10;
                if (xcurpos > maxnx - 1) xcurpos = maxnx - 1;
            }
            setxcurpos();
            DrawCur(xcurpos, Const.GRAPHCURSORPEN);
            if ((wmode == 2) || (AutoTestData.AutomaticSetup.vmmode == 12))
                DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
        }
        private void ArrowRightButton_MouseDown(object sender, MouseEventArgs e)
        {
            CursorTimer.Enabled = true;
            CurDir = 1;
        }

        private void ArrowRightButton_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button stops the timer and resets the acceleration for the next press.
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
        private void gresb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The click's x becomes the cursor column directly, with no clamping against
                // maxnx.
                xcurpos = (int)((float)e.X);
                setxcurpos();
                DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                // In vmmode 12 this always redraws the second cursor too, keeping both panels in
                // step.
                if (xmode == 5 || (AutoTestData.AutomaticSetup.vmmode == 12))
                    DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
            }
        }
        private void gresb2_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A click in the slave panel moves the same xcurpos as the master panel, so both
                // cursors show the same frequency.
                xcurpos = (int)((float)e.X);
                setxcurpos();
                DrawCur(xcurpos, Const.GRAPHCURSORPEN);
                if ((wmode == 2) || (AutoTestData.AutomaticSetup.vmmode == 12))
                    DrawCur2(xcurpos, Const.GRAPHCURSORPEN);
            }
        }
    }
}
