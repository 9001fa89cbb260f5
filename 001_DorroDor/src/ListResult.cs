/*
 * Shows one series of stored measurement results as a table of frequency against value. The table
 * goes to one of three places: a paged on-screen list, a modal NumRes dialog, or a report written
 * row by row through AutomaticTest.docresline when AutoTestData.docmode is set. The constructor
 * does all the work. It copies the input series, then uses resmode (kept as rmode) and mode to
 * choose the start frequency, the step, the title and the column headers. It then runs pagelistdoc
 * or nodoclist, disposes its labels through finishclass and calls esc_Click. pagelist is driven by
 * the fb5 and fb6 paging handlers and fills one 20-row page from pagestart. Every formatter uses
 * the same row formula, freq + step * i, and the same rmode-specific scaling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
    /// <summary>
    /// List result screen (paginated measurement results).
    /// </summary>
    class ListResult : MeasForm
    {
        /// <summary>
        /// These three parallel label arrays make up one visible page, and index i in each array
        /// belongs to the same row. lstfreq holds the frequency, or the margin-step index for
        /// bitrate. lstn holds the bracketed tone number, or the bitrate value in rmode 10. lstdat
        /// holds the scaled measured value.
        /// </summary>
        private Label[] lstdat;
        private Label[] lstn;
        private Label[] lstfreq;
        /// <summary>
        /// Working copy of the result series, with room for 600 values. rmode 10 replaces it with
        /// an AutoTestData bitrate series. rmode 20 reads it from offset 40, so that mode needs at
        /// least maxdata + 40 filled entries.
        /// </summary>
        long[] indata;
        /// <summary>
        /// Three column header texts, captured from col1, col2 and col3 once every mode-specific
        /// change is done. They are handed by ref to the NumRes dialog together with the three
        /// value columns.
        /// </summary>
        string[] out0;
        /// <summary>
        /// Header labels above the frequency, tone-number and value columns. Each resmode case may
        /// retitle, move or hide them before their texts are copied into out0.
        /// </summary>
        Label col1;
        Label col2;
        Label col3;
        /// <summary>
        /// Number of result rows to format. Every row loop stops at maxdata, and the next-page test
        /// compares pagestart against maxdata - 1.
        /// </summary>
        int maxdata;
        /// <summary>
        /// The mode and resmode arguments as received. rmode drives every later formatting, scaling
        /// and visibility decision in pagelist, pagelistdoc and nodoclist.
        /// </summary>
        int lmode;
        int rmode;
        /// <summary>
        /// Frequency of row 0 and the increment per row, so row i sits at freq + step * i. For the
        /// list modes both are built as a count times AutoTestData.freqdiv, which makes dividing by
        /// freqdiv give back the tone number n0 + ns * i.
        /// </summary>
        int freq;
        int step;
        /// <summary>
        /// Point count that goes with freq and step. Each resmode case that picks a frequency plan
        /// sets it alongside them.
        /// </summary>
        int num;
        /// <summary>
        /// Set by the vmmode switch in the constructor for one group of setups. It blanks and hides
        /// col2, and in all three formatters it suppresses the bracketed tone-number column.
        /// </summary>
        bool shdslmode;
        /// <summary>
        /// Index into indata of the first row on the visible page. It starts at 0 and the paging
        /// handlers move it in steps of 20.
        /// </summary>
        int pagestart;
        /// <summary>
        /// Margin setting used only by rmode 10. The first row whose index is at least currmarg /
        /// 100 gets the *** marker. The division is integer, so 650 gives 6.
        /// </summary>
        short currmarg;
        /// <summary>
        /// Scratch text for an extra report heading cell, usually the sixth column of a docresline
        /// heading block.
        /// </summary>
        string coltmp;
        
        /// <summary>
        /// Parameters: data is the raw short series, maxd the row count, mode (0, 1 or 2) picks the
        /// title and heading variant, and resmode picks the measurement kind. The whole screen runs
        /// inside this constructor: by the time it returns, the results have been listed or
        /// exported, the labels disposed and esc_Click called.
        /// </summary>
        public ListResult(short[] data, int maxd, int mode, int resmode)
        {
            // Fixed capacity that does not depend on maxd. Array.Copy below throws if data holds
            // more than 600 elements.
            indata = new long[600];
            out0 = new string[3];
            coltmp = "";
            // docmode is static state shared through AutoTestData. Clearing it first means a value
            // left by earlier code cannot switch this screen into report mode. After the dir_type
            // check below, every docresline call in this class runs only when docmode is true.
            AutoTestData.docmode = false;
            if (var.dir_type == 2)
            {
                // esetleges pdf/html exportálás előkészítése
                AutoTestData.docmode = true;
                // Blank six-column spacer written before this section's own heading block.
                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
            }
            // Array.Copy widens each short to long. Positions at or past data.Length keep their
            // zero value.
            Array.Copy(data, indata, data.Length);
            maxdata = maxd;
            lmode = mode; rmode = resmode;
            pagestart = 0;
            shdslmode = false;
            // Default plan taken from the short frequency set. Most resmode cases below replace it
            // with the long set or with a fixed plan.
            freq = AutoTestData.shortn0 * AutoTestData.freqdiv;
            step = AutoTestData.shortns * AutoTestData.freqdiv;
            num = (Int16)AutoTestData.shortnn;
            // Hidden because this screen only presents results that have already been stored.
            startstopButton.Visible = false;
           
            // A page is exactly 20 rows. pagelist, hidelist, finishclass and the paging step of 20
            // all depend on this fixed size.
            lstdat = new Label[20];
            lstn = new Label[20];
            lstfreq = new Label[20];
            
            // col1 starts with the frequency heading and MHZ unit, and col2 with the bracketed
            // tone-number heading. Both are placed at y=50 above the rows.
            col1 = CreateLabel1("col1", 14, txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.MHZSTR) + "]", 2, 220, 50);
            col1.Visible = true;
            
            col2 = CreateLabel1("col2", 14, "(" + txt.GetText(txt.NSTR) + ")", 2, 340, 50);
            col2.Visible = true;
            // Setup groups: the first group of vmmode values turns on shdslmode and hides col2,
            // and 12 switches col1 to the KHZ unit. The third group, and any value not listed,
            // leaves the default headers unchanged.
            switch (AutoTestData.AutomaticSetup.vmmode)
            {
                case 7:
                case 8:
                case 10:
                case 107:
                case 108:
                case 237:
                case 238:
                case 239:
                    // col2 gets a single space as well as being hidden, so a doc heading that
                    // copies col2.Text prints an empty cell.
                    shdslmode = true; col2.Text = " "; col2.Visible = false;
                    break;
                // Only the unit in the col1 heading changes; the row frequencies are still
                // computed the same way.
                case 12:
                    col1.Text = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
                    break;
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
                    break;
            }
            
            // Rows are 18 pixels apart from y=72, so row 19 lands at 72 + 19 * 18 = 414. Each
            // label starts as a single space and stays hidden until pagelist shows it.
            for (int i = 0; i < 20; i++)
            {
                lstfreq[i] = CreateLabel1("lf" + i.ToString(), 14, " ", 2, 170, 72 + i * 18);
                lstn[i] = CreateLabel1("ln" + i.ToString(), 14, " ", 2, 340, 72 + i * 18);
                lstdat[i] = CreateLabel1("ld" + i.ToString(), 14, " ", 2, 530, 72 + i * 18);

            }
            // Each resmode case sets the title in both this.Name and HeadMenu.Text and creates the
            // col3 heading. The list kinds also set freq, step and num. With docmode on, most
            // variants then write a four-line heading block: title line, spacer, column headings
            // and spacer. pagelistdoc appends rows under that block.
            switch (resmode)
            {
                // Line loss uses the long frequency plan. Only mode 0 creates col3 and writes a
                // doc heading. Modes 1 and 2 leave col3 null, so the fallback after the switch
                // supplies a blank header.
                case 1:   // line loss
                    freq = AutoTestData.longn0 * AutoTestData.freqdiv;
                    step = AutoTestData.longns * AutoTestData.freqdiv;
                    num = (Int16)AutoTestData.longnn;
                    this.Name = txt.GetText(txt.LOSSSTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR);
                    HeadMenu.Text = txt.GetText(txt.LOSSSTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR); 
                    switch (mode)
                    {
                        case 1: break;
                        case 2: break;
                        case 0:
                        {
                            // col2.Text goes into the second report column. When shdslmode is on
                            // it is the single space set by the vmmode switch.
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.LOSSSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                AutomaticTest.docresline(txt.GetText(txt.LOSSSTR), " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        }
                    }
                    break;
                // Noise uses the long plan. Mode 2 puts the remote-end title in column 4 and the
                // central-end title in column 6. That matches pagelistdoc for rmode 2, which
                // writes indata in column 4 and ARNoise_atC in column 6 when reslistcol is 2.
                case 2:   //line noise
                    freq = AutoTestData.longn0 * AutoTestData.freqdiv;
                    step = AutoTestData.longns * AutoTestData.freqdiv;
                    num = (Int16)AutoTestData.longnn;
                    this.Name = txt.GetText(txt.NOISESTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR);
                    HeadMenu.Text = txt.GetText(txt.NOISESTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR); 
                    switch(mode)
                    {
                        // Mode 0 only retitles col3 and writes no doc heading, so a report in this
                        // mode gets rows without a heading block.
                        case 0: col3 = CreateLabel1("col3", 14, txt.GetText(txt.NOISESTR) + " [" + txt.GetText(txt.DBMPERHZSTR) + "]", 0, 450, 50); break;
                        case 1: this.Name = txt.GetText(txt.NOISESTR)+ " " + txt.GetText(txt.ATCENTRALENDSTR);
                            HeadMenu.Text = txt.GetText(txt.NOISESTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.NOISESTR) + " [" + txt.GetText(txt.DBMPERHZSTR) + "]  ", 0, 450, 50);
                            // A test with no far end reports the central end alone.
                            if (AutoTestData.docmode == true)
                            {
                                AutomaticTest.docresline(txt.GetText(txt.NOISESTR), " ", " ", txt.GetText(txt.ATCENTRALENDSTR), " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        // The remote-end title is assigned before the heading block here, so it
                        // does not depend on this.Name at the time of writing.
                        case 2: this.Name = txt.GetText(txt.NOISESTR)+ " " + txt.GetText(txt.ATREMOTEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.NOISESTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.NOISESTR) + " [" + txt.GetText(txt.DBMPERHZSTR) + "]  ", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                AutomaticTest.docresline(txt.GetText(txt.NOISESTR), " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                    }
                    break;
               // Signal/noise uses the long plan. Its mode 2 heading spreads four value columns:
               // SN and bits at the remote end in columns 3 and 4, then SN and bits at the central
               // end in columns 5 and 6. That is the order pagelistdoc writes for rmode 3.
               case 3:  //line signal/noise
                    freq = AutoTestData.longn0 * AutoTestData.freqdiv;
                    step = AutoTestData.longns * AutoTestData.freqdiv;
                    num = (Int16)AutoTestData.longnn;
                    this.Name = txt.GetText(txt.SIGNALNOISERATIOSTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR);
                    HeadMenu.Text = txt.GetText(txt.SIGNALNOISERATIOSTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR); 
                    switch (mode)
                    {
                        case 0: col3 = CreateLabel1("col3", 14, txt.GetText(txt.SIGNALNOISERATIOSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50); break;
                        case 1: this.Name = txt.GetText(txt.SPERNSTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            HeadMenu.Text = txt.GetText(txt.SPERNSTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.SPERNSTR) + " [" + txt.GetText(txt.DBSTR) + "]  ", 0, 450, 50); break;
                        case 2: 
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.SPERNSTR) + " [" + txt.GetText(txt.DBSTR) + "]  ", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                // The heading uses the SIGNALNOISERATIOSTR text directly, not
                                // this.Name, so setting the title afterwards does not change the
                                // report.
                                AutomaticTest.docresline(txt.GetText(txt.SIGNALNOISERATIOSTR), " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp, " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, col3.Text, txt.GetText(txt.bSTR) + " [" + txt.GetText(txt.BPSHZSTR) + "]  ", col3.Text, txt.GetText(txt.bSTR) + " [" + txt.GetText(txt.BPSHZSTR) + "]  ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            // The window title for mode 2 is set only after the report heading has
                            // been written.
                            this.Name = txt.GetText(txt.SPERNSTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.SPERNSTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            break;
                    }
                    break;
                    // Bits uses the long plan and places col3 further right, at x=480. No mode
                    // writes a doc heading for this kind.
                    case 4:  //bits
                    freq = AutoTestData.longn0 * AutoTestData.freqdiv;
                    step = AutoTestData.longns * AutoTestData.freqdiv;
                    num = (Int16)AutoTestData.longnn;
                    this.Name = txt.GetText(txt.bSTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR);
                    HeadMenu.Text = txt.GetText(txt.bSTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR);
                    switch (mode)
                    {
                        // Screen and report print bits as whole numbers with no scaling, and
                        // -32768 shows as an empty cell.
                        case 0: col3 = CreateLabel1("col3", 14, txt.GetText(txt.bSTR) + " [" + txt.GetText(txt.BPSHZSTR) + "]", 0, 480, 50); break;
                        case 1: this.Name = txt.GetText(txt.bSTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            HeadMenu.Text = txt.GetText(txt.bSTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.bSTR) + " [" + txt.GetText(txt.BPSHZSTR) + "]  ", 0, 480, 50); break;
                        case 2: this.Name = txt.GetText(txt.bSTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.bSTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.bSTR) + " [" + txt.GetText(txt.BPSHZSTR) + "]  ", 0, 480, 50); break;
                    }
                    break;
                // Return loss leaves freq and step at the short-plan defaults set before the
                // switch.
                case 5:  // return loss
                    this.Name = txt.GetText(txt.RETURNLOSSSTR);
                    HeadMenu.Text = txt.GetText(txt.RETURNLOSSSTR);
                    switch (mode)
                    {
                        case 0:
                            // Mode 0 heading uses this.Name, which still holds the plain
                            // RETURNLOSSSTR title at this point.
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.RETURNLOSSSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                AutomaticTest.docresline(this.Name, " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        case 1: this.Name = txt.GetText(txt.RETURNLOSSSTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            HeadMenu.Text = txt.GetText(txt.RETURNLOSSSTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            // Modes 1 and 2 show only the unit, at x=530 above the lstdat value
                            // column.
                            col3 = CreateLabel1("col3", 14, " [" + txt.GetText(txt.DBSTR) + "]  ", 2, 530, 50);
                            break;
                        case 2:
                            col3 = CreateLabel1("col3", 14, " [" + txt.GetText(txt.DBSTR) + "]  ", 2, 530, 50);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                // In mode 2 the heading is written while this.Name still holds the
                                // plain title. The remote-end title is assigned only afterwards,
                                // so moving those lines above this block would change the report
                                // heading.
                                AutomaticTest.docresline(this.Name, " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            // Title switch for mode 2, deliberately after the report heading has
                            // used the plain name.
                            this.Name = txt.GetText(txt.RETURNLOSSSTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.RETURNLOSSSTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            break;
                    }
                    break;
                // Impedance uses the default plan. Its values are stored in tenths: the screen and
                // report divide by 10 and print whole numbers, so a stored 1234 prints as 123.
                case 6:  // impedance
                    this.Name = txt.GetText(txt.IMPEDANCESTR);
                    HeadMenu.Text = txt.GetText(txt.IMPEDANCESTR);
                    switch (mode)
                    {
                        case 0:
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.IMPEDANCESTR) + " [" + txt.GetText(txt.OHMSTR) + "]", 0, 450, 50); 
                            if (AutoTestData.docmode == true)
                            {
                                AutomaticTest.docresline(this.Name, " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        // Mode 1 retitles the screen for the central end and writes no report
                        // heading.
                        case 1: this.Name = txt.GetText(txt.IMPEDANCESTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            HeadMenu.Text = txt.GetText(txt.IMPEDANCESTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.IMPEDANCESTR) + " [" + txt.GetText(txt.OHMSTR) + "]  ", 0, 450, 50); break;
                        case 2:
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.IMPEDANCESTR) + " [" + txt.GetText(txt.OHMSTR) + "]  ", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                AutomaticTest.docresline(this.Name, " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            this.Name = txt.GetText(txt.IMPEDANCESTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.IMPEDANCESTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            break;
                    }
                    break;
                // Balance follows the same pattern as impedance: mode 0 and mode 2 write heading
                // blocks, and mode 2 sets its remote-end title only after the heading has used
                // this.Name.
                case 7: // balance
                    this.Name = txt.GetText(txt.BALANCESTR);
                    HeadMenu.Text = txt.GetText(txt.BALANCESTR);
                    switch (mode)
                    {
                        case 0:
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.BALANCESTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                AutomaticTest.docresline(this.Name, " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        case 1:
                            this.Name = txt.GetText(txt.BALANCESTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            HeadMenu.Text = txt.GetText(txt.BALANCESTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.BALANCESTR) + " [" + txt.GetText(txt.DBSTR) + "]  ", 0, 450, 50); break;
                        case 2: 
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.BALANCESTR) + " [" + txt.GetText(txt.DBSTR) + "]  ", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                AutomaticTest.docresline(this.Name, " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            this.Name = txt.GetText(txt.BALANCESTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.BALANCESTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            break;
                    }
                    break;
                // FEXT writes a heading only in mode 2; mode 0 creates the col3 label alone.
                case 8: // FEXT
                    this.Name = txt.GetText(txt.FEXTSTR);
                    HeadMenu.Text = txt.GetText(txt.FEXTSTR);
                    switch (mode)
                    {
                        case 0: col3 = CreateLabel1("col3", 14, txt.GetText(txt.FEXTSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                            break;
                        case 1: this.Name = txt.GetText(txt.FEXTSTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            HeadMenu.Text = txt.GetText(txt.FEXTSTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.FEXTSTR) + " [" + txt.GetText(txt.DBSTR) + "]  ", 0, 450, 50); break;
                        case 2:
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.FEXTSTR) + " [" + txt.GetText(txt.DBSTR) + "]  ", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                AutomaticTest.docresline(this.Name, " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            this.Name = txt.GetText(txt.FEXTSTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.FEXTSTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            break;
                    }
                    break;
                // NEXT mirrors balance: headings in modes 0 and 2, with the mode 2 title set after
                // the heading.
                case 9: // NEXT
                    this.Name = txt.GetText(txt.NEXTSTR);
                    HeadMenu.Text = txt.GetText(txt.NEXTSTR);
                    switch (mode)
                    {
                        case 0:
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.NEXTSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                AutomaticTest.docresline(this.Name, " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        case 1: this.Name = txt.GetText(txt.NEXTSTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            HeadMenu.Text = txt.GetText(txt.NEXTSTR) + " " + txt.GetText(txt.ATCENTRALENDSTR);
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.NEXTSTR) + " [" + txt.GetText(txt.DBSTR) + "]  ", 0, 450, 50); break;
                        case 2:
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.NEXTSTR) + " [" + txt.GetText(txt.DBSTR) + "]  ", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                AutomaticTest.docresline(this.Name, " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            this.Name = txt.GetText(txt.NEXTSTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.NEXTSTR) + " " + txt.GetText(txt.ATREMOTEENDSTR);
                            break;
                    }
                    break;
               // Bitrate lists margin steps instead of frequencies. col1 and col2 are retitled and
               // col2 moves to x=370. indata is replaced by the upstream or downstream series,
               // together with the matching margin. For a mode other than 1 or 2, indata keeps the
               // copied input and currmarg stays 0.
               case 10:  // bitrate
                    freq = AutoTestData.longn0 * AutoTestData.freqdiv;
                    step = AutoTestData.longns * AutoTestData.freqdiv;
                    num = (Int16)AutoTestData.longnn;
                    this.Name = txt.GetText(txt.BITRATEDOWNSTR);
                    HeadMenu.Text = txt.GetText(txt.BITRATEDOWNSTR);
                    switch (mode)
                    {
                        case 1: this.Name = txt.GetText(txt.BITRATEUPSTR);
                            HeadMenu.Text = txt.GetText(txt.BITRATEUPSTR);
                            col3 = CreateLabel1("col3", 14, " ", 0, 450, 50);
                            // From here on indata refers to the AutoTestData bitrate series
                            // instead of the copy made above.
                            indata = AutoTestData.speedup;
                            currmarg = AutoTestData.AutomaticSetup.MarginUp;
                            break;
                        case 2: this.Name = txt.GetText(txt.BITRATEDOWNSTR);
                            HeadMenu.Text = txt.GetText(txt.BITRATEDOWNSTR);
                            col3 = CreateLabel1("col3", 14, " ", 0, 450, 50);
                            indata = AutoTestData.speeddown;
                            currmarg = AutoTestData.AutomaticSetup.MarginDown;
                            break;
                    }
                    // These headings are set for every bitrate mode, after the inner switch, so
                    // they override the defaults chosen at the start of the constructor.
                    col1.Text = txt.GetText(txt.MARGINSTR) + " [" + txt.GetText(txt.DBSTR) + "]";
                    col2.Text = txt.GetText(txt.BITRATESTR) + " [" + txt.GetText(txt.KBITPROSECSTR) + "]";
                    // Moved right to sit above lstn, which holds the bitrate value in this mode.
                    col2.Location = new Point(370, 50);
                    if (AutoTestData.docmode == true)
                    {
                        coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                        AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                        AutomaticTest.docresline(txt.GetText(txt.BITRATEDOWNSTR), " ", " ", txt.GetText(txt.MARGINSTR), " ", " ");
                        // Each margin is divided by 100 before printing. With short operands this
                        // is integer division, so 650 prints as 6.
                        AutomaticTest.docresline(AutoTestData.AutoResults.bitratedown.ToString()+txt.GetText(txt.KBITPROSECSTR), " ", " ", (AutoTestData.AutomaticSetup.MarginDown/100).ToString() + txt.GetText(txt.DBSTR), " ", " ");
                        AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                        AutomaticTest.docresline(txt.GetText(txt.BITRATEUPSTR), " ", " ", txt.GetText(txt.MARGINSTR), " ", " ");
                        AutomaticTest.docresline(AutoTestData.AutoResults.bitrateup.ToString() + txt.GetText(txt.KBITPROSECSTR), " ", " ", (AutoTestData.AutomaticSetup.MarginUp / 100).ToString() + txt.GetText(txt.DBSTR), " ", " ");
                        AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                        // Last report line for bitrate. pagelistdoc returns at once for rmode 10,
                        // so the report holds only these summary lines.
                        AutomaticTest.docresline(txt.GetText(txt.MARGINSTR), txt.GetText(txt.BITRATEDOWNSTR), " ", txt.GetText(txt.MARGINSTR), txt.GetText(txt.BITRATEUPSTR), " ");
                    }
                    break;
               // 250 m loss uses a fixed plan of 25 points from 160000 in steps of 80000, with no
               // freqdiv factor. Row 24 is at 160000 + 24 * 80000 = 2080000. Every formatter
               // blanks the bracketed column for rmode 11.
               case 11:  // 250m line loss
                    col2.Visible = false;
                    col2.Text = " ";
                    freq = 160 * 1000;
                    step = 80 * 1000;
                    num = 25;
                    this.Name = txt.GetText(txt.LOSSSTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR);
                    HeadMenu.Text = txt.GetText(txt.LOSSSTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR); 
                    switch (mode)
                    {
                        case 1: break;
                        case 2: break;
                        case 0:
                        {
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.LOSSSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                // coltmp is assigned twice, and only the second value reaches
                                // docresline. That value is the calculated-loss heading in column
                                // 6, where pagelistdoc writes ARLossCalc.
                                coltmp = txt.GetText(txt.CALCULATEDSTR) + " " + txt.GetText(txt.RESULTSTR);
                                AutomaticTest.docresline(" ", this.Name, " ", " ", " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                // Heading row has col3.Text in column 3, but pagelistdoc rows for
                                // rmode 11 put the measured loss in column 4.
                                coltmp = txt.GetText(txt.CALCULATEDSTR) + " " + txt.GetText(txt.LOSSSTR)+ " [" + txt.GetText(txt.DBSTR) + "]";
                                AutomaticTest.docresline(col1.Text, col2.Text, col3.Text, " ", " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        }
                    }
                    break;
                // 250 m noise uses the same fixed 25-point plan as 250 m loss and hides col2.
                case 12:   //250 m line noise
                    col2.Visible = false;
                    freq = 160 * 1000;
                    step = 80 * 1000;
                    num = 25;
                    this.Name = txt.GetText(txt.NOISESTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR);
                    HeadMenu.Text = txt.GetText(txt.NOISESTR) + " " + txt.GetText(txt.RESULTSTR) + " " + txt.GetText(txt.LISTSTR); 
                    switch(mode)
                    {
                        case 1: break;
                        case 2: break;
                        case 0:
                            {
                                col3 = CreateLabel1("col3", 14, txt.GetText(txt.NOISESTR) + " [" + txt.GetText(txt.DBMSTR) + "]", 0, 450, 50);
                                if (AutoTestData.docmode == true)
                                {
                                    coltmp = " ";
                                    // reslistcol is shared AutoTestData state. Setting it to 1
                                    // makes pagelistdoc write only frequency and value, with the
                                    // value in column 4, and blank the second value.
                                    AutoTestData.reslistcol = 1;
                                    AutomaticTest.docresline(this.Name, " ", " ", " ", " ", coltmp);
                                    AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                    AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                    AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                }
                                break;
                            }
                    }
                    break;
                // System noise: sysindmode 9 gives a single row at sysindfreq, with step 0 and num
                // 1. Otherwise the list has 171 points from 200 in steps of 20, the last at 200 +
                // 170 * 20 = 3600. These frequencies carry no freqdiv factor and are shown divided
                // by 1000.
                case 13:  // system noise
                    col2.Visible = false;
                    col2.Text = " ";
                    // The single-frequency branch makes freq + step * i the same for every row.
                    if (AutoTestData.AutomaticSetup.sysindmode == 9)
                    {
                        freq = AutoTestData.AutomaticSetup.sysindfreq;
                        step = 0;
                        num = 1;
                    }
                    else
                    {
                        freq = 200;
                        step = 20;
                        num = 171;
                    }
                    this.Name = txt.GetText(txt.NOISESTR);
                    HeadMenu.Text = txt.GetText(txt.NOISESTR);
                    col1.Text = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
                    // col3 is created here and again for mode 0. Modes 1 and 2 keep this first
                    // label.
                    col3 = CreateLabel1("col3", 14, txt.GetText(txt.NOISESTR) + " [" + txt.GetText(txt.DBMSTR) + "]", 0, 450, 50);
                    switch(mode)
                    {
                        case 0: col3 = CreateLabel1("col3", 14, txt.GetText(txt.NOISESTR) + " [" + txt.GetText(txt.DBMSTR) + "]", 0, 450, 50); break;
                        // Mode 1 heading puts the slave-end text in column 3 and this screen's
                        // master-end title in column 6.
                        case 1: 
                            this.Name = txt.GetText(txt.NOISEATMASTERENDSTR);
                            HeadMenu.Text = txt.GetText(txt.NOISEATMASTERENDSTR);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.NOISEATSLAVEENDSTR);
                                AutomaticTest.docresline(" ", " ", coltmp, " ", " ", this.Name);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break; 
                        // Mode 2 reverses that: the slave-end title goes in column 3 and the
                        // master-end text in column 6.
                        case 2:
                            this.Name = txt.GetText(txt.NOISEATSLAVEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.NOISEATSLAVEENDSTR);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.NOISEATMASTERENDSTR);
                                AutomaticTest.docresline(" ", " ", this.Name, " ", " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                    }
                    break;
                // System return loss: single-frequency when sysindmode is 9, otherwise 35 points
                // from 200 in steps of 100, ending at 200 + 34 * 100 = 3600.
                case 14:   // system return loss
                    col2.Visible = false;
                    if (AutoTestData.AutomaticSetup.sysindmode == 9)
                    {
                        freq = AutoTestData.AutomaticSetup.sysindfreq; step = 0; num = 1;
                    }
                    else
                    {
                        // The same 35-point plan is repeated in the impedance, balance, NEXT and
                        // FEXT system cases.
                        freq = 200; step = 100; num = 35;
                    }
                    this.Name = txt.GetText(txt.RETURNLOSSSTR);
                    HeadMenu.Text = txt.GetText(txt.RETURNLOSSSTR);
                    col1.Text = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
                    col3 = CreateLabel1("col3", 14, txt.GetText(txt.RETURNLOSSSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                    switch (mode)
                    {
                        case 0: col3 = CreateLabel1("col3", 14, txt.GetText(txt.RETURNLOSSSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50); break;
                        case 1: this.Name = txt.GetText(txt.RLOSSEATMASTERENDSTR);
                            HeadMenu.Text = txt.GetText(txt.RLOSSEATMASTERENDSTR);
                            break;
                        // The heading is written while this.Name already holds the slave-end
                        // title. HeadMenu is updated only afterwards.
                        case 2:
                            this.Name = txt.GetText(txt.RLOSSEATSLAVEENDSTR);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                AutomaticTest.docresline(this.Name, " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            HeadMenu.Text = txt.GetText(txt.RLOSSEATSLAVEENDSTR);
                            break;
                    }
                    break;
                // System impedance: its values are in tenths. The screen shows one decimal, while
                // pagelistdoc rounds to whole numbers.
                case 15:  // system impedance
                    col2.Visible = false;
                    if (AutoTestData.AutomaticSetup.sysindmode == 9)
                    {
                        freq = AutoTestData.AutomaticSetup.sysindfreq; step = 0; num = 1;
                    }
                    else
                    {
                        freq = 200; step = 100; num = 35;
                    }
                    this.Name = txt.GetText(txt.IMPEDANCESTR);
                    HeadMenu.Text = txt.GetText(txt.IMPEDANCESTR);
                    col1.Text = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
                    col3 = CreateLabel1("col3", 14, txt.GetText(txt.IMPEDANCESTR) + " [" + txt.GetText(txt.OHMSTR) + "]", 0, 450, 50);
                    switch (mode)
                    {
                        case 0:
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.IMPEDANCESTR) + " [" + txt.GetText(txt.OHMSTR) + "]", 0, 450, 50); 
                            if (AutoTestData.docmode == true)
                            {
                                AutomaticTest.docresline(this.Name, " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        case 1: this.Name = txt.GetText(txt.IMPATMASTERENDSTR);
                            HeadMenu.Text = txt.GetText(txt.IMPATMASTERENDSTR); break;
                        case 2:
                            this.Name = txt.GetText(txt.IMPEATSLAVEENDSTR);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                AutomaticTest.docresline(this.Name, " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            HeadMenu.Text = txt.GetText(txt.IMPEATSLAVEENDSTR); break;
                    }
                    break;
                // System balance uses the same plan. Here HeadMenu is set before the mode 2
                // heading, unlike the return-loss case.
                case 16:   //system balance
                    col2.Visible = false;
                    if (AutoTestData.AutomaticSetup.sysindmode == 9)
                    {
                        freq = AutoTestData.AutomaticSetup.sysindfreq; step = 0; num = 1;
                    }
                    else
                    {
                        freq = 200; step = 100; num = 35;
                    }
                    this.Name = txt.GetText(txt.BALANCESTR);
                    HeadMenu.Text = txt.GetText(txt.BALANCESTR);
                    col1.Text = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
                    col3 = CreateLabel1("col3", 14, txt.GetText(txt.BALANCESTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                    switch (mode)
                    {
                        case 0:
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.BALANCESTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50); 
                            if (AutoTestData.docmode == true)
                            {
                                AutomaticTest.docresline(this.Name, " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        case 1: this.Name = txt.GetText(txt.BALATMASTERENDSTR);
                            HeadMenu.Text = txt.GetText(txt.BALATMASTERENDSTR); break;
                        case 2: 
                            this.Name = txt.GetText(txt.BALATSLAVEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.BALATSLAVEENDSTR);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                AutomaticTest.docresline(this.Name, " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                    }
                    break;
                // System NEXT. In pagelistdoc rmode 17 reads indata for the first value and
                // ARNext_atC for the second.
                case 17:  // system NEXT
                    col2.Visible = false;
                    if (AutoTestData.AutomaticSetup.sysindmode == 9)
                    {
                        freq = AutoTestData.AutomaticSetup.sysindfreq; step = 0; num = 1;
                    }
                    else
                    {
                        freq = 200; step = 100; num = 35;
                    }
                    this.Name = txt.GetText(txt.NEXTSTR);
                    HeadMenu.Text = txt.GetText(txt.NEXTSTR);
                    col1.Text = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
                    col3 = CreateLabel1("col3", 14, txt.GetText(txt.NEXTSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                    switch (mode)
                    {
                        case 0: 
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.NEXTSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                AutomaticTest.docresline(this.Name, " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        case 1: this.Name = txt.GetText(txt.NEXTATMASTERENDSTR);
                            HeadMenu.Text = txt.GetText(txt.NEXTATMASTERENDSTR); break;
                        case 2: 
                            this.Name = txt.GetText(txt.NEXTATSLAVEENDSTR);
                            HeadMenu.Text = txt.GetText(txt.NEXTATSLAVEENDSTR);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                AutomaticTest.docresline(this.Name, " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                    }
                    break;
                // System FEXT. Modes 1 and 2 use the receiver-side titles, and the second value
                // comes from ARFext_atC.
                case 18:  // system FEXT
                    col2.Visible = false;
                    if (AutoTestData.AutomaticSetup.sysindmode == 9)
                    {
                        freq = AutoTestData.AutomaticSetup.sysindfreq; step = 0; num = 1;
                    }
                    else
                    {
                        freq = 200; step = 100; num = 35;
                    }
                    this.Name = txt.GetText(txt.FEXTSTR);
                    HeadMenu.Text = txt.GetText(txt.FEXTSTR);
                    col1.Text = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
                    col3 = CreateLabel1("col3", 14, txt.GetText(txt.FEXTSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                    switch (mode)
                    {
                        case 0: col3 = CreateLabel1("col3", 14, txt.GetText(txt.FEXTSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50); break;
                        case 1: this.Name = txt.GetText(txt.RECEIVERATMASTERSTR);
                            HeadMenu.Text = txt.GetText(txt.RECEIVERATMASTERSTR); break;
                        case 2:
                            this.Name = txt.GetText(txt.RECEIVERATSLAVESTR);
                            HeadMenu.Text = txt.GetText(txt.RECEIVERATSLAVESTR);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = txt.GetText(txt.ATCENTRALENDSTR);
                                AutomaticTest.docresline(this.Name, " ", " ", txt.GetText(txt.ATREMOTEENDSTR), " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", col3.Text);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                    }
                    break;
                //---szimulált rendszerek mérési eredményei
                case 19: // total distortion 
                    // Total distortion: 171 points from 200 in steps of 20. Mode 0 creates no
                    // col3, so the blank fallback header appears. Modes 1 and 2 place a level
                    // heading at x=400. No doc heading is written for this kind.
                    col2.Visible = false;
                    freq = 200; step = 20; num = 171;
                    this.Name = txt.GetText(txt.TOTALDISTORTIONSTR);
                    HeadMenu.Text = txt.GetText(txt.TOTALDISTORTIONSTR);
                    col1.Text = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
                    switch (mode)
                    {
                        case 0: break;
                        case 1: col3 = CreateLabel1("col3", 14, txt.GetText(txt.LEVELSTR) + " " + txt.GetText(txt.ATMASTERENDSTR) + " [" + txt.GetText(txt.DBMSTR) + "]", 0, 400, 50); break;
                        case 2:
                            col3 = CreateLabel1("col3", 14, txt.GetText(txt.LEVELSTR) + " " + txt.GetText(txt.ATSLAVEENDSTR) + " [" + txt.GetText(txt.DBMSTR) + "]", 0, 400, 50); break;
                    }
                    break;
                // Group delay: 35 points from 200 in steps of 100. Values come from indata at
                // offset 40 and are divided by 1000 with three decimals, so a stored 2500 prints
                // as 2.500.
                case 20: //group delays
                    col2.Visible = false;
                    freq = 200; step = 100; num = 35;
                    this.Name = txt.GetText(txt.GROUPDELAYSSTR);
                    HeadMenu.Text = txt.GetText(txt.GROUPDELAYSSTR);
                    col1.Text = txt.GetText(txt.FREQENCYSTR) + " [" + txt.GetText(txt.KHZSTR) + "]";
                    col3 = CreateLabel1("col3", 14, txt.GetText(txt.GROUPDELAYSSTR) + " [" + txt.GetText(txt.MSECSTR) + "]", 0, 450, 50);
                    switch (mode)
                    {
                        case 0: col3 = CreateLabel1("col3", 14, txt.GetText(txt.GROUPDELAYSSTR) + " [" + txt.GetText(txt.MSECSTR) + "]", 0, 450, 50); break;
                        case 1: this.Name = txt.GetText(txt.RECEIVERATMASTERSTR);
                            HeadMenu.Text = txt.GetText(txt.RECEIVERATMASTERSTR); break;
                        case 2: this.Name = txt.GetText(txt.RECEIVERATSLAVESTR);
                            HeadMenu.Text = txt.GetText(txt.RECEIVERATSLAVESTR); break;
                    }
                    break;
                // Loss with a calculated companion column. col1 is not retitled here, so it keeps
                // the heading chosen before the resmode switch.
                case 21: //ZráS
                    col2.Visible = false;
                    freq = 200; step = 100; num = 35;
                    this.Name = txt.GetText(txt.LOSSSTR);
                    HeadMenu.Text = txt.GetText(txt.LOSSSTR);
                    col3 = CreateLabel1("col3", 14, txt.GetText(txt.LOSSSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                    switch (mode)
                    {
                        case 0: col3 = CreateLabel1("col3", 14, txt.GetText(txt.LOSSSTR) + " [" + txt.GetText(txt.DBSTR) + "]", 0, 450, 50);
                            if (AutoTestData.docmode == true)
                            {
                                coltmp = " ";
                                AutomaticTest.docresline(this.Name, " ", " ", " ", " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", " ");
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                        case 1: this.Name = txt.GetText(txt.RECEIVERATMASTERSTR);
                            HeadMenu.Text = txt.GetText(txt.RECEIVERATMASTERSTR); break;
                        case 2:
                            this.Name = txt.GetText(txt.RECEIVERATSLAVESTR);
                            HeadMenu.Text = txt.GetText(txt.RECEIVERATSLAVESTR);
                            if (AutoTestData.docmode == true)
                            {
                                // coltmp is first the master-end title for the heading line, then
                                // the calculated-loss heading for the column line. Each value is
                                // used right after it is assigned.
                                coltmp = txt.GetText(txt.RECEIVERATMASTERSTR);
                                AutomaticTest.docresline(" ", " ", " ", this.Name, " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                                // Column 6 here lines up with the ARLossCalc values that
                                // pagelistdoc writes in column 6 when reslistcol is 2.
                                coltmp = txt.GetText(txt.CALCULATEDSTR) + " " + txt.GetText(txt.LOSSSTR) + " [" + txt.GetText(txt.DBSTR) + "]";
                                AutomaticTest.docresline(col1.Text, col2.Text, " ", col3.Text, " ", coltmp);
                                AutomaticTest.docresline(" ", " ", " ", " ", " ", " ");
                            }
                            break;
                    }
                    break;
            }
            // Paging setup: previous starts disabled because pagestart is 0, and next starts
            // enabled. Each handler is attached once for this instance.
            fb5.Enabled = false; fb5.Visible = true;
            fb5.Text = txt.GetText(txt.PREVPGSTR);
            fb5.Click += new EventHandler(ArrowUpButton_Click);
            fb6.Enabled = true; fb6.Visible = true;
            fb6.Text = txt.GetText(txt.NEXTPGSTR);
            fb6.Click += new EventHandler(ArrowDownButton_Click);
            
            // Headers are sized before their texts are copied into out0.
            SetLabelSize(col1);
            SetLabelSize(col2);
            // Several combinations never create col3, for example resmode 1 with mode 1 or 2,
            // resmode 10 with mode 0, resmode 19 with mode 0, or a resmode outside 1 to 21. This
            // blank label keeps col3.Text and col3.Dispose from hitting null.
            if (col3 == null)
            {
                col3 = CreateLabel1("col3", 14, " ", 0, 450, 50);
            }
            col3.Visible = true;
            // out0 is filled only now, after every case has adjusted its headings. Header changes
            // made after this point do not reach NumRes.
            out0[0] = col1.Text;
            if (col2.Visible == true)
            {
                out0[1] = col2.Text;
            }
            else
            {
               // A hidden col2 still gives a single-space cell, so the dialog receives three
               // headers.
               out0[1] = " "; 
            }
            out0[2] = col3.Text;
            // Both branches end the same way: pending window messages are processed, the labels
            // are disposed, and the inherited esc_Click is called with null arguments. nodoclist
            // blocks on a modal dialog, so disposal waits until that dialog closes.
            if (AutoTestData.docmode == true)
            {
                pagelistdoc();
                Application.DoEvents();
                finishclass();
                esc_Click(null, null);
            }
            else
            {
                nodoclist();
                Application.DoEvents();
                finishclass();
                esc_Click(null, null);
            }
        }
        /// <summary>
        /// Hides all 60 row labels, so rows past maxdata on a short last page stay hidden. pagelist
        /// and nodoclist call it before showing anything. It touches every label, so it cannot run
        /// after finishclass.
        /// </summary>
        void hidelist()
        {
            //ha csak rövid lista, hide
            for (int i = 0; i < 20; i++)
            {
                lstfreq[i].Visible = false;
                lstn[i].Visible = false;
                lstdat[i].Visible = false;
            }
        }
        /// <summary>
        /// Writes one report row per result through docresline, with six columns: frequency,
        /// bracketed tone number, then value columns placed according to rmode and reslistcol.
        /// Per-mode formatting fills tmp0 to tmp4, and one of three row shapes is written at the
        /// end of each pass. It writes nothing for rmode 10, whose summary lines come from the
        /// constructor.
        /// </summary>
        void pagelistdoc()
        {
            // The tmp strings live outside the loop. A mode that does not assign one carries its
            // last or initial value into the row; for example, tmp2 stays empty for rmode 4, and
            // tmp2 keeps the previous row's value in system modes when vmmode is not 11.
            string freqstr = "";
            string tmp0 = "";
            string tmp1 = "";
            string tmp2 = "";
            string tmp3 = "";
            string tmp4 = "";

            // Runs from 0 to maxdata - 1. maxdata 0 writes no rows, leaving only the heading
            // block.
            for (int i = 0; i < maxdata; i++)
            {
                // Bitrate has no per-row report lines, so the method leaves before any row is
                // written.
                if (rmode == 10)
                {
                    return;
                }
                else
                {
                    // Row frequency: freq1 = freq + step * i, and freqn divides freqdiv back out.
                    // With n0 = 32 and ns = 2, row 3 gives freqn = 32 + 2 * 3 = 38, printed as (
                    // 38 ).
                    float freq1 = (float)(freq + step * i);
                    int freqn = (int)((float)freq1 / AutoTestData.freqdiv);
                    float freq0 = freq1 / 2000000;
                    freqstr = freq0.ToString("0.000");
                    tmp0 = "( " + freqn.ToString() + " )"; 
                    // Scaling by rmode: impedance (6 and 15) is stored in tenths, group delay (20)
                    // in thousandths, bits (4) unscaled, and most other kinds in hundredths. A
                    // stored 1234 prints as 12.3 in hundredths and as 123 in tenths with format 0.
                    if (rmode == 6)
                    {
                        // The central-end impedance for the same row comes from
                        // AutoResults.ARImp_atC at index i.
                        float tmp1f = ((float)((float)indata[i]) / 10);                        
                        tmp1 = tmp1f.ToString("0");
                        float tmp0f = (float)((float)AutoTestData.AutoResults.ARImp_atC[i]) / 10;
                        tmp2 = tmp0f.ToString("0");
                    }
                    else if (rmode == 1)
                    {
                        // Loss has no second value, so tmp2 is a blank.
                        float tmp1f = ((float)((float)indata[i]) / 100);
                        tmp1 = tmp1f.ToString("0.0");
                        tmp2 = (" ");
                    }
                    else if (rmode == 4)
                    {
                        float tmp1f = ((float)(indata[i]));
                        tmp1 = tmp1f.ToString("0");
                        // -32768 is treated as "no reading" and prints as a blank cell, unlike
                        // rmode 3 on screen, where the cell text is set to null.
                        if (indata[i] == -32768) { tmp1 = (" "); }
                    }
                    else if (rmode == 3)
                    {
                        //line SN
                        float tmp1f = ((float)(AutoTestData.AutoResults.ARSN_atR[i]) / 100);
                        // Signal/noise ignores indata and reads all four values from AutoResults:
                        // SN at the remote end (tmp1), bits at the remote end (tmp4), SN at the
                        // central end (tmp2) and bits at the central end (tmp3). Each one is
                        // blanked on -32768.
                        tmp1 = tmp1f.ToString("0.0");
                        if (AutoTestData.AutoResults.ARSN_atR[i] == -32768) { tmp1 = (" "); }

                        float tmp0f = (float)((float)AutoTestData.AutoResults.ARSNb_atR[i]);
                        tmp4 = tmp0f.ToString("0");
                        if (AutoTestData.AutoResults.ARSNb_atR[i] == -32768) { tmp4 = (" "); }

                        float tmp2f = (float)((float)AutoTestData.AutoResults.ARSN_atC[i]) / 100;
                        tmp2 = tmp2f.ToString("0.0");
                        if (AutoTestData.AutoResults.ARSN_atC[i] == -32768) { tmp2 = (" "); }

                        float tmp3f = (float)((float)AutoTestData.AutoResults.ARSNb_atC[i]); 
                        tmp3 = tmp3f.ToString("0");
                        if (AutoTestData.AutoResults.ARSNb_atC[i] == -32768) { tmp3 = (" "); }
                    }
                    else if (rmode == 13)
                    {
                       // System modes 13 to 18 take the first value from AutoResults or indata and
                       // show the frequency divided by 1000. They fill the central-end value only
                       // when vmmode is 11.
                       float tmp0f = ((float)AutoTestData.AutoResults.ARNoise_atR[i] / 100);
                        tmp1 = tmp0f.ToString("0.0");
                        // System frequency text: freq1 / 1000 with three decimals, so 200 + 100 *
                        // 2 = 400 prints as 0.400.
                        float freqqf = (float)(freq1 / 1000);
                        freqstr = freqqf.ToString("0.000");
                        // Only vmmode 11 supplies a central-end value. Otherwise tmp2 is left as
                        // it was.
                        if (AutoTestData.AutomaticSetup.vmmode == 11)
                        {
                            float tmp2f = ((float)AutoTestData.AutoResults.ARNoise_atC[i] / 100);
                            tmp2 = tmp2f.ToString("0.0");
                        }
                    }
                    else if (rmode == 14)
                    {
                        float tmp0f = ((float)AutoTestData.AutoResults.ARRetLoss_atR[i] / 100);
                        tmp1 = tmp0f.ToString("0.0");
                        float freqqf = (float)(freq1 / 1000);
                        freqstr = freqqf.ToString("0.000");
                        if (AutoTestData.AutomaticSetup.vmmode == 11) 
                        {
                            float tmp2f = ((float)AutoTestData.AutoResults.ARRetLoss_atC[i] / 100); 
                            tmp2 = tmp2f.ToString("0.0"); 
                        }
                    }
                    else if (rmode == 15)
                    {
                        // Impedance rounds to whole numbers in the report, while pagelist and
                        // nodoclist show one decimal for rmode 15.
                        float tmp0f = (float)((float)AutoTestData.AutoResults.ARImp_atR[i] / 10);
                        tmp1 = tmp0f.ToString("0");
                        float freqqf = (float)(freq1 / 1000);
                        freqstr = freqqf.ToString("0.000");
                        if (AutoTestData.AutomaticSetup.vmmode == 11)
                        {
                            float tmp2f = (float)((float)AutoTestData.AutoResults.ARImp_atC[i] / 10);
                            tmp2 = tmp2f.ToString("0");
                        }
                    }
                    else if (rmode == 16)
                    {
                        float tmp0f = ((float)AutoTestData.AutoResults.ARBalance_atR[i] / 100);
                        tmp1 = tmp0f.ToString("0.0");
                        float freqqf = (float)(freq1 / 1000);
                        freqstr = freqqf.ToString("0.000");
                        if (AutoTestData.AutomaticSetup.vmmode == 11) 
                        {
                            float tmp2f = ((float)AutoTestData.AutoResults.ARBalance_atC[i] / 100); 
                            tmp2 = tmp2f.ToString("0.0"); 
                        }
                    }
                    else if (rmode == 17)
                    {
                        float tmp1f = ((float)((float)indata[i]) / 100);
                        tmp1 = tmp1f.ToString("0.0");
                        float freqqf = (float)(freq1 / 1000);
                        freqstr = freqqf.ToString("0.000");
                        if (AutoTestData.AutomaticSetup.vmmode == 11)
                        {
                            float tmp2f = ((float)AutoTestData.AutoResults.ARNext_atC[i] / 100);
                            tmp2 = tmp2f.ToString("0.0");
                        }
                    }
                    else if (rmode == 18)
                    {
                        float tmp1f = ((float)((float)indata[i]) / 100);
                        tmp1 = tmp1f.ToString("0.0");
                        float freqqf = (float)(freq1 / 1000);
                        freqstr = freqqf.ToString("0.000");
                        if (AutoTestData.AutomaticSetup.vmmode == 11)
                        {
                            float tmp2f = ((float)AutoTestData.AutoResults.ARFext_atC[i] / 100);
                            tmp2 = tmp2f.ToString("0.0");
                        }
                    }
                    else if (rmode == 19)
                    {
                        float tmp1f = ((float)((float)indata[i]) / 100);
                        tmp1 = tmp1f.ToString("0.0");
                        float freqqf = (float)(freq1 / 1000);
                        freqstr = freqqf.ToString("0.000");
                    }
                    else if (rmode == 20)
                    {
                        // Group delay reads 40 entries further into indata, so row i uses indata[i
                        // + 40]. With 600 slots, maxdata can be at most 560.
                        float tmp1f = ((float)((float)indata[i + 40]) / 1000);
                        tmp1 = tmp1f.ToString("0.000");
                        float freqqf = (float)(freq1 / 1000);
                        freqstr = freqqf.ToString("0.000");
                    }
                    else if (rmode == 21)
                    {
                        float tmp1f = ((float)((float)indata[i]) / 100);
                        tmp1 = tmp1f.ToString("0.0");
                        // Measured loss goes into tmp1 and the calculated loss from ARLossCalc
                        // into tmp2. They land in columns 4 and 6 when reslistcol is 2.
                        float tmp2f = ((float)((float)AutoTestData.AutoResults.ARLossCalc[i]) / 100);
                        tmp2 = tmp2f.ToString("0.0");
                        float freqqf = (float)(freq1 / 1000);
                        freqstr = freqqf.ToString("0.000");
                    }
                    else
                    {
                        // The remaining kinds pair indata with the matching central-end
                        // AutoResults series: 2 noise, 5 return loss, 7 balance, 8 FEXT, 9 NEXT
                        // and 11 calculated loss. 12 has no second value.
                        if (rmode == 2)
                        {
                            float tmp1f = ((float)((float)indata[i]) / 100);
                            tmp1 = tmp1f.ToString("0.0");
                            float tmp2f = (float)((float)AutoTestData.AutoResults.ARNoise_atC[i]) / 100;
                            tmp2 = tmp2f.ToString("0.0");
                        }
                        else
                        {
                            if (rmode == 5)
                            {
                                float tmp1f = (float)((float)indata[i]) / 100;
                                tmp1 = tmp1f.ToString("0.0");
                                float tmp2f = (float)((float)AutoTestData.AutoResults.ARRetLoss_atC[i]) / 100;
                                tmp2 = tmp2f.ToString("0.0");
                            }
                            else
                            {
                                if (rmode == 7)
                                {
                                    float tmp1f = (float)((float)indata[i]) / 100;
                                    tmp1 = tmp1f.ToString("0.0");
                                    float tmp2f = (float)((float)AutoTestData.AutoResults.ARBalance_atC[i]) / 100;
                                    tmp2 = tmp2f.ToString("0.0");
                                }
                                else
                                {
                                    if (rmode == 8)
                                    {
                                        float tmp1f = (float)((float)indata[i]) / 100;
                                        tmp1 = tmp1f.ToString("0.0");
                                        float tmp2f = (float)((float)AutoTestData.AutoResults.ARFext_atC[i]) / 100;
                                        tmp2 = tmp2f.ToString("0.0");
                                    }
                                    else
                                    {
                                        if (rmode == 9)
                                        {
                                            float tmp1f = (float)((float)indata[i]) / 100;
                                            tmp1 = tmp1f.ToString("0.0");
                                            float tmp2f = (float)((float)AutoTestData.AutoResults.ARNext_atC[i]) / 100;
                                            tmp2 = tmp2f.ToString("0.0");
                                        }
                                        else
                                        {
                                            if (rmode == 11)
                                            {
                                                float tmp1f = (float)((float)indata[i]) / 100;
                                                tmp1 = tmp1f.ToString("0.0");
                                                float tmp2f = (float)((float)AutoTestData.AutoResults.ARLossCalc[i]) / 100;
                                                tmp2 = tmp2f.ToString("0.0");
                                            }
                                            else
                                            {
                                                if (rmode == 12)
                                                {
                                                    float tmp1f = (float)((float)indata[i]) / 100;
                                                    tmp1 = tmp1f.ToString("0.0");
                                                    tmp2 = " ";
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // reslistcol 1 blanks the second value for every kind handled in this else
                        // block.
                        if (AutoTestData.reslistcol == 1)
                        {
                            tmp2 = " ";
                        }
                    }
                    // These kinds, and shdslmode setups, have no tone-number column, so tmp0 is
                    // blanked.
                    if ((shdslmode == true) || (rmode == 11) || (rmode == 12) || (rmode == 14) || (rmode == 15) || (rmode == 16) || (rmode == 17) || (rmode == 18)
                        || (rmode == 19) || (rmode == 20) || (rmode == 21) || (rmode == 13))
                    {
                        tmp0 = " ";
                    }
                    if (rmode != 10)
                    {
                        // Signal/noise writes all six columns in heading order: frequency, tone,
                        // SN remote, bits remote, SN central, bits central.
                        if (rmode == 3)
                        {
                            AutomaticTest.docresline(freqstr, tmp0, tmp1, tmp4, tmp2, tmp3);
                        }
                        else
                        {
                            // Other kinds depend on reslistcol: 1 writes only the first value, in
                            // column 4, and 2 adds the second value in column 6. With any other
                            // value, no row is written for these kinds.
                            if (AutoTestData.reslistcol == 1)
                            {

                                AutomaticTest.docresline(freqstr, tmp0, " ", tmp1, " ", " ");
                            }
                            else
                            {
                                if (AutoTestData.reslistcol == 2)
                                {
                                    AutomaticTest.docresline(freqstr, tmp0, " ", tmp1, " ", tmp2);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills the 20 on-screen rows from pagestart, hiding leftovers first. For rmode 10,
        /// lstfreq shows the step index and lstn the bitrate. Otherwise lstfreq shows the
        /// frequency, lstn the tone number and lstdat the scaled value, and each text change is
        /// followed by SetLabelSize.
        /// </summary>
        void pagelist()
        {
            // Keeps the *** marker to a single row per page: the first one at or past the margin
            // index.
            bool yetmarg = false;
            hidelist();
            for (int i = 0; i < 20; i++)
            {
                if (pagestart + i < maxdata)
                {
                    if (rmode == 10)
                    {
                        // The margin test and the row label both use the on-page index i. With
                        // currmarg 600, the first page shows rows 00 to 05 plain, 06 as ***06***,
                        // and 07 onward plain.
                        if (currmarg / 100 <= i)
                        {
                            if (yetmarg == false)
                            {lstfreq[i].Text = "***" + (i).ToString("00") + "***"; }
                            else
                            {lstfreq[i].Text = (i).ToString("00"); }
                            // Set after the first match, so later rows print their plain index.
                            yetmarg = true;
                        }
                        else
                        {lstfreq[i].Text = (i).ToString("00"); }
                        SetLabelSize(lstfreq[i]);
                        lstn[i].Text = indata[pagestart + i].ToString();
                        SetLabelSize(lstn[i]);
                    }
                    else
                    {
                        // Same row formula as the report, using the absolute index pagestart + i.
                        // With pagestart 20 and i 3, row 23 sits at freq + 23 * step.
                        float freq1 = (float)(freq + step * (pagestart + i));
                        int freqn = (int)((float)freq1 / AutoTestData.freqdiv);
                        lstfreq[i].Text = (freq1 / 2000000).ToString("0.000");
                        SetLabelSize(lstfreq[i]);
                        lstn[i].Text = "( " + freqn.ToString() + " )";
                        SetLabelSize(lstn[i]);
                        // Scaling on screen matches nodoclist: tenths for 6 and 15, thousandths
                        // for 20, unscaled for 4, hundredths otherwise.
                        if (rmode == 6)
                        {
                            lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 10).ToString("0");
                        }
                        else
                        {
                            if (rmode == 4)
                            {
                                lstdat[i].Text = ((float)(indata[pagestart + i])).ToString("0");
                                if (indata[pagestart + i] == -32768)
                                {
                                    // Null text leaves the cell empty for the -32768 "no reading"
                                    // value.
                                    lstdat[i].Text = null;
                                }
                            }
                            else 
                            {
                                if (rmode == 3)
                                {
                                    lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 100).ToString("0.0");
                                    if (indata[pagestart + i] == -32768)
                                    {
                                        lstdat[i].Text = null;
                                    }
                                }
                                else
                                {
                                    // System and simulated kinds replace the default frequency
                                    // text with freq1 / 1000 and re-size the label.
                                    if (rmode == 13)
                                    {
                                        lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 100).ToString("0.0");
                                        lstfreq[i].Text = ((float)(freq1 / 1000)).ToString("0.000");
                                        SetLabelSize(lstfreq[i]);
                                    }
                                    else
                                    {
                                        if (rmode == 14)
                                        {
                                            lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 100).ToString("0.0");
                                            lstfreq[i].Text = ((float)(freq1 / 1000)).ToString("0.000");
                                            SetLabelSize(lstfreq[i]);
                                        }
                                        else
                                        {
                                            if (rmode == 15)
                                            {
                                                // Impedance on screen keeps one decimal, so a stored
                                                // 1234 shows as 123.4.
                                                lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 10).ToString("0.0");
                                                lstfreq[i].Text = ((float)(freq1 / 1000)).ToString("0.000");
                                                SetLabelSize(lstfreq[i]);
                                            }
                                            else
                                            {
                                                if (rmode == 16)
                                                {
                                                    lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 100).ToString("0.0");
                                                    lstfreq[i].Text = ((float)(freq1 / 1000)).ToString("0.000");
                                                    SetLabelSize(lstfreq[i]);
                                                }
                                                else
                                                {
                                                    if (rmode == 17)
                                                    {
                                                        lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 100).ToString("0.0");
                                                        lstfreq[i].Text = ((float)(freq1 / 1000)).ToString("0.000");
                                                        SetLabelSize(lstfreq[i]);
                                                    }
                                                    else
                                                    {
                                                        if (rmode == 18)
                                                        {
                                                            lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 100).ToString("0.0");
                                                            lstfreq[i].Text = ((float)(freq1 / 1000)).ToString("0.000");
                                                            SetLabelSize(lstfreq[i]);
                                                        }
                                                        else
                                                        {
                                                            if (rmode == 19)
                                                            {
                                                                lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 100).ToString("0.0");
                                                                lstfreq[i].Text = ((float)(freq1 / 1000)).ToString("0.000");
                                                                SetLabelSize(lstfreq[i]);
                                                            }
                                                            else
                                                            {
                                                                if (rmode == 20)
                                                                {
                                                                    // Group delay reads 40 entries ahead, as in the
                                                                    // report, and divides by 1000.
                                                                    lstdat[i].Text = ((float)((float)indata[pagestart + i + 40]) / 1000).ToString("0.000");
                                                                    lstfreq[i].Text = ((float)(freq1 / 1000)).ToString("0.000");
                                                                    SetLabelSize(lstfreq[i]);
                                                                }
                                                                else
                                                                {
                                                                    if (rmode == 21)
                                                                    {
                                                                        lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 100).ToString("0.0");
                                                                        lstfreq[i].Text = ((float)(freq1 / 1000)).ToString("0.000");
                                                                        SetLabelSize(lstfreq[i]);
                                                                    }
                                                                    else
                                                                    {
                                                                        // Default hundredths formatting. This covers kinds
                                                                        // 1, 2, 5, 7, 8, 9, 11 and 12, and any rmode not
                                                                        // tested above.
                                                                        lstdat[i].Text = ((float)((float)indata[pagestart + i]) / 100).ToString("0.0");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // lstdat is shown only in this branch. For rmode 10 it stays hidden from
                        // hidelist, and lstn carries the value.
                        SetLabelSize(lstdat[i]);
                        lstdat[i].Visible = true;
                    }
                    // lstfreq is shown for every filled row. lstn is hidden for shdslmode and for
                    // kinds without a tone number. Rows past maxdata are skipped entirely and stay
                    // hidden.
                    if ((shdslmode == true) || (rmode == 11) || (rmode == 12) || (rmode == 14) || (rmode == 15) || (rmode == 16) || (rmode == 17) || (rmode == 18)
                        || (rmode == 19) || (rmode == 20) || (rmode == 21) || (rmode == 13))
                    {
                        lstfreq[i].Visible = true;
                        lstn[i].Visible = false;
                    }
                    else
                    {
                        lstfreq[i].Visible = true;
                        lstn[i].Visible = true;
                    }
                }
            }
        }
        /// <summary>
        /// Moves back one page of 20 rows. If fewer than 20 rows come before pagestart, it returns
        /// to page 0. From 40 it goes to 20 with previous still enabled; from 20 it goes to 0 and
        /// previous is disabled. Next is re-enabled in both cases.
        /// </summary>
        void ArrowUpButton_Click(object sender, EventArgs e)
        {
            // Also covers the first page, where the page is just redrawn at 0.
            if (pagestart < 20)
            {
                fb5.Enabled = false;
                fb6.Enabled = true;
                pagestart = 0;
                pagelist();
            }
            else
            {
                fb6.Enabled = true;
                pagestart -= 20;
                pagelist();
                if (pagestart < 20)
                {
                    fb5.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Moves forward one page while rows remain, judged by pagestart + 20 &gt;= maxdata - 1.
        /// With maxdata 35, starting from 0 the test 20 &gt;= 34 is false, so pagestart becomes 20.
        /// Then 40 &gt;= 34 disables next, and the page shows rows 20 to 34.
        /// </summary>
        void ArrowDownButton_Click(object sender, EventArgs e)
        {
            // When the test is already true, pagestart stays put and the current page is only
            // redrawn.
            if (pagestart + 20 >= maxdata - 1)
            {
                fb5.Enabled = true;
                fb6.Enabled = false;
                pagelist();
            }
            else
            {
                fb5.Enabled = true;
                pagestart += 20;
                pagelist();
                if (pagestart + 20 >= maxdata - 1)
                {
                    fb6.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Disposes the three header labels and all 60 row labels. pagelist, hidelist and the
        /// paging handlers use these labels, so it has to run after them. col3 must be non-null
        /// here, which the constructor's fallback ensures.
        /// </summary>
        void finishclass()
        {
            col1.Dispose();
            col2.Dispose();
            col3.Dispose();
            for (int i = 0; i < 20; i++)
            {
                lstdat[i].Dispose();
                lstn[i].Dispose();
                lstfreq[i].Dispose();
            }
        }
        /// <summary>
        /// Builds whole-series columns and shows them in a modal NumRes dialog instead of paged
        /// labels. out1 holds the frequency, or the step index for rmode 10. out2 holds the
        /// bracketed tone number or a blank. out3 holds the scaled value, which stays null for
        /// rmode 10.
        /// </summary>
        void nodoclist()
        {
            bool yetmarg = false;
            int i = 0;
            // Each column is sized to maxdata, so maxdata 0 hands the dialog empty columns.
            string[] out1 = new string[this.maxdata];
            string[] out2 = new string[this.maxdata];
            string[] out3 = new string[this.maxdata];
            hidelist();
            for (i = 0; i < this.maxdata; i++)
            {
                // Bitrate uses the absolute row index for the label and the margin test, since the
                // whole series is listed at once.
                if (rmode == 10)
                {
                    // currmarg 600 marks row 06 as ***06***. Rows after it print plain because
                    // yetmarg is set.
                    if (currmarg / 100 <= i)
                    {
                        if (yetmarg == false)
                        {out1[i] = "***" + i.ToString("00") + "***"; }
                        else
                        {out1[i] = i.ToString("00"); }
                        yetmarg = true;
                    }
                    else
                    {out1[i] = i.ToString("00"); }
                    // The bitrate value goes into the second column, and out3 is left null.
                    out2[i] = indata[i].ToString();
                }
                else
                {
                    // Same row formula as the other formatters. The default text is freq1 /
                    // 2000000 with three decimals; system kinds replace it below.
                    float freq1 = (float)(freq + step * i);
                    int freqn = (int)((float)freq1 / AutoTestData.freqdiv);
                    out1[i] = (freq1 / 2000000).ToString("0.000");
                    // Blank by default. Only kinds with a tone-number column overwrite it.
                    out2[i] = " ";
                    if (rmode == 6)
                    {
                        out2[i] = "( " + freqn.ToString() + " )";
                        out3[i] = ((float)((float)indata[i]) / 10).ToString("0");
                    }
                    else
                    {
                        if (rmode == 4)
                        {
                            out2[i] = "( " + freqn.ToString() + " )";
                            out3[i] = ((float)(indata[i])).ToString("0");
                            if (indata[i] == -32768)
                            {
                                // The "no reading" value -32768 gives a null cell.
                                out3[i] = null;
                            }
                        }
                        else
                        {
                            if (rmode == 3)
                            {
                                out2[i] = "( " + freqn.ToString() + " )";
                                out3[i] = ((float)((float)indata[i]) / 100).ToString("0.0");
                                if (indata[i] == -32768)
                                {
                                    out3[i] = null;
                                }
                            }
                            else
                            {
                                if (rmode == 13)
                                {
                                    out3[i] = ((float)((float)indata[i]) / 100).ToString("0.0");
                                    out1[i] = ((float)(freq1 / 1000)).ToString("0.000");
                                }
                                else
                                {
                                    if (rmode == 14)
                                    {
                                        out3[i] = ((float)((float)indata[i]) / 100).ToString("0.0");
                                        out1[i] = ((float)(freq1 / 1000)).ToString("0.000");
                                    }
                                    else
                                    {
                                        if (rmode == 15)
                                        {
                                            // Impedance in system mode keeps one decimal here as
                                            // on screen.
                                            out3[i] = ((float)((float)indata[i]) / 10).ToString("0.0");
                                            out1[i] = ((float)(freq1 / 1000)).ToString("0.000");
                                        }
                                        else
                                        {
                                            if (rmode == 16)
                                            {
                                                out3[i] = ((float)((float)indata[i]) / 100).ToString("0.0");
                                                out1[i] = ((float)(freq1 / 1000)).ToString("0.000");
                                            }
                                            else
                                            {
                                                if (rmode == 17)
                                                {
                                                    out3[i] = ((float)((float)indata[i]) / 100).ToString("0.0");
                                                    out1[i] = ((float)(freq1 / 1000)).ToString("0.000");
                                                }
                                                else
                                                {
                                                    if (rmode == 18)
                                                    {
                                                        out3[i] = ((float)((float)indata[i]) / 100).ToString("0.0");
                                                        out1[i] = ((float)(freq1 / 1000)).ToString("0.000");
                                                    }
                                                    else
                                                    {
                                                        if (rmode == 19)
                                                        {
                                                            out3[i] = ((float)((float)indata[i]) / 100).ToString("0.0");
                                                            out1[i] = ((float)(freq1 / 1000)).ToString("0.000");
                                                        }
                                                        else
                                                        {
                                                            if (rmode == 20)
                                                            {
                                                                // Group delay again reads at offset 40 and divides
                                                                // by 1000.
                                                                out3[i] = ((float)((float)indata[i + 40]) / 1000).ToString("0.000");
                                                                out1[i] = ((float)(freq1 / 1000)).ToString("0.000");
                                                            }
                                                            else
                                                            {
                                                                if (rmode == 21)
                                                                {
                                                                    out3[i] = ((float)((float)indata[i]) / 100).ToString("0.0");
                                                                    out1[i] = ((float)(freq1 / 1000)).ToString("0.000");
                                                                }
                                                                else
                                                                {
                                                                    // Default hundredths with the tone number in out2.
                                                                    // This covers kinds 1, 2, 5, 7, 8, 9, 11 and 12 and
                                                                    // any unlisted rmode.
                                                                    out2[i] = "( " + freqn.ToString() + " )";
                                                                    out3[i] = ((float)((float)indata[i]) / 100).ToString("0.0");
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Both branches build the same NumRes dialog with the LISTSTR title, the headers and
            // the three columns passed by ref. ShowDialog blocks until the dialog closes, then the
            // reference is dropped.
            if ((shdslmode == true) || (rmode == 11) || (rmode == 12) || (rmode == 14) || (rmode == 15) || (rmode == 16) || (rmode == 17) || (rmode == 18)
                || (rmode == 19) || (rmode == 20) || (rmode == 21) || (rmode == 13))
            {
                NumRes csomag = new NumRes(txt.GetText(txt.LISTSTR), ref out0, ref out1, ref out2, ref out3);
                csomag.ShowDialog();
                csomag = null;
            }
            else
            {
                NumRes csomag = new NumRes(txt.GetText(txt.LISTSTR), ref out0, ref out1, ref out2, ref out3);
                csomag.ShowDialog();
                csomag = null;
            }
        }
    }
}
