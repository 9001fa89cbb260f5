/*
 * Two modal forms let the user view and set the stored propagation-velocity setting, kept
 * separately for loaded and not-loaded cables, in one of four display units picked by var.pvunit.
 * TdrPvSet shows the current value and sets it either by typing a number or by calibrating against
 * a known distance. Values move between forms through shared static state: var.SimpleInputInt
 * carries the number into and out of SimpleInput, and TdrValue carries cursor positions, distances
 * and factor limits. Calibration works as follows. TdrPvSet works out TdrValue.CurDist. CurMar
 * collects TdrValue.NewDist. On OK, TdrPvSet rescales TdrValue.ActPvf by NewDist/CurDist and
 * stores the result only if it lies between MinPvf and MaxPvf.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;

namespace DorroDor
{
    /// <summary>
    /// Setting screen for the propagation-velocity value of the cable type currently selected in
    /// var.Cabletype. Buttons fb2, fb4, fb5 and fb6 open the cable library, the numeric editor,
    /// cursor calibration and cursor-to-marker calibration.
    /// </summary>
    internal class TdrPvSet : MeasForm
    {
        /// <summary>
        /// l1a/l1b are the caption and value for the actual setting, and l2a/l2b the caption and
        /// text for the acceptable range; DispPv rewrites l1b, l2b and the header.
        /// </summary>
        Label l1a, l1b, l2a, l2b, l3;
        public TdrPvSet()
        {
            base.Name = "tdrpvset";
            startstopButton.Visible = false;

            string actstr = txt.GetText(txt.ACTVALUESTR) + ":";
            l1a = CreateLabel1("l1a", 14, actstr, Const.TEXTR, 203 + 200, 120);
            l1b = CreateLabel1("l1b", 14, " ", Const.TEXTL, 205 + 200, 120);
            string accetstr = txt.GetText(txt.ACCEPTABLESTR) + ":";
            l2a = CreateLabel1("l2a", 14, accetstr, Const.TEXTR, 172 + 200, 120 + 37);
            l2b = CreateLabel1("l2b", 14, " ", Const.TEXTL, 174 + 200, 120 + 37);
            // DispPv writes into l1b and l2b, so it has to run after both labels are created.
            DispPv();

            // off the normal function buttons fb1, fb3
            fb1.Enabled = false;
            fb3.Enabled = false;
            fb2.Text = txt.GetText(txt.CABLESSTR);
            fb4.Text = txt.GetText(txt.EDITSTR);
            fb5.Text = txt.GetText(txt.CURSORSTR);
            fb6.Text = txt.GetText(txt.CURMARSTR);
            // Each handler is attached once here; the constructor also renames fb2, fb4, fb5 and
            // fb6, while fb1 and fb3 stay disabled with no handler.
            fb2.Click += new EventHandler(fb2_Click);
            fb4.Click += new EventHandler(fb4_Click);
            fb5.Click += new EventHandler(fb5_Click);
            fb6.Click += new EventHandler(fb6_Click);

            helpButton.Visible = false;
            l3 = CreateLabel("l3", 14, txt.CALCBYSTR, Const.TEXTC, 666, 388);
        }
        /// <summary>
        /// Chooses the header, range text and value from var.pvunit and var.Cabletype, reading the
        /// loaded ("…l") or not-loaded field of var.TDRSetup. No case matches other units, so l1b
        /// then shows a single space.
        /// </summary>
        private void DispPv()
        {
            float pvf;
            string dispstr=" ";
            
            switch (var.pvunit)
            {
                case (var.PvType.PVF):
                    HeadMenu.Text = txt.GetText(txt.PROPVELFSTR);
                    if (var.Cabletype == var.CableType.Loaded)
                    {
                        l2b.Text = txt.GetText(txt.PVFMINMAX_LSTR);
                        // The PVF fields hold thousandths: a stored 670 is shown as 0.670.
                        pvf=var.TDRSetup.tdrpvfl / 1000f;
                        dispstr = pvf.ToString("F3");
                        
                    }
                    else
                    {
                        l2b.Text = txt.GetText(txt.PVFMINMAXSTR);
                        pvf = var.TDRSetup.tdrpvf / 1000f;
                        dispstr = pvf.ToString("F3");
                    }
                    break;
                case (var.PvType.VOP):
                    HeadMenu.Text = txt.GetText(txt.VELOFPROPSTR);
                    if (var.Cabletype == var.CableType.Loaded)
                    {
                        l2b.Text = txt.GetText(txt.VOPMINMAX_LSTR);
                        // VOP fields hold tenths of a percent: a stored 670 is shown as "67.0 %".
                        pvf = var.TDRSetup.tdrvopl / 10f;
                        dispstr = pvf.ToString("F1") + " " + txt.GetText(txt.PERCENTSTR);
                    }
                    else
                    {
                        l2b.Text =txt.GetText(txt.VOPMINMAXSTR);
                        pvf = var.TDRSetup.tdrvop / 10f;
                        dispstr = pvf.ToString("F1") + " " + txt.GetText(txt.PERCENTSTR);
                    }
                    break;
                case (var.PvType.PV):
                    HeadMenu.Text = txt.GetText(txt.TDRSTR);
                    l2b.Text = txt.GetText(txt.HELPSTR);
                    if (var.Cabletype == var.CableType.Loaded)
                    {
                        // PV is divided by 10 and then halved: a stored 2000 is shown as 100.0.
                        // This case shows a help text in l2b instead of a range.
                        pvf = var.TDRSetup.tdrpvl / 10f / 2;
                        dispstr = pvf.ToString("F1") + " " + txt.GetText(txt.mPERusSTR);
                    }
                    else
                    {
                        pvf = var.TDRSetup.tdrpv / 10f / 2f;
                        dispstr = pvf.ToString("F1") + " " + txt.GetText(txt.mPERusSTR);
                    }
                    break;
                case (var.PvType.Vper2):
                    HeadMenu.Text = txt.GetText(txt.HALFPRVELSTR);

                    if (var.Cabletype == var.CableType.Loaded)
                    {
                        l2b.Text = txt.GetText(txt.PV2MINMAX_LSTR);
                        // Vper2 fields hold tenths: a stored 1000 is shown as 100.0.
                        pvf = var.TDRSetup.tdrpvper2l / 10f;
                        dispstr = pvf.ToString("F1") + " " + txt.GetText(txt.mPERusSTR);
                    }
                    else
                    {
                        l2b.Text = txt.GetText(txt.PV2MINMAXSTR);
                        pvf = var.TDRSetup.tdrpvper2 / 10f;
                        dispstr = pvf.ToString("F1") + " " + txt.GetText(txt.mPERusSTR);
                    }
                    break;
            }
            // Label widths are recomputed after the text changes, since a translated string or a
            // longer number can be wider than before.
            l1b.Text = dispstr;
            SetLabelSize(l1b);
            SetLabelSize(l2b);
       
        }

        /// <summary>
        /// Opens the cable library modally with argument 1 and drops the reference once the dialog
        /// closes.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e) //cables
        {
            CableLibrary cl = new CableLibrary(1);
            cl.ShowDialog();
            cl = null;
        }

        /// <summary>
        /// Numeric editing: chooses the header, unit, allowed range and decimal places for the
        /// active unit and cable type, seeds SimpleInput through var.SimpleInputInt, and writes the
        /// result back to the same TDRSetup field on OK.
        /// </summary>
        private void fb4_Click(object sender, EventArgs e)//edit
        {
            string head, unit;
            int min, max, dec;
            float val;
            switch (var.pvunit)
            {
                case var.PvType.PVF:
                    head = txt.GetText(txt.PROPVELFSTR);
                    unit = "";
                    dec = 3;
                    if (var.Cabletype == var.CableType.NotLoaded)
                    {
                        // Range limits are raw stored integers, not display values. With dec 3,
                        // the range 300..999 appears to the user as 0.300..0.999.
                        min = 300;
                        max = 999;
                        val = var.TDRSetup.tdrpvf;
                    }
                    else
                    {
                        min = 8;
                        max = 200;
                        val = var.TDRSetup.tdrpvfl;
                    }
                    break;
                case var.PvType.VOP:
                    head = txt.GetText(txt.VELOFPROPSTR);
                    unit = "%";
                    dec = 1;
                    if (var.Cabletype == var.CableType.NotLoaded)
                    {
                        min = 300;
                        max = 999;
                        val = var.TDRSetup.tdrvop;
                    }
                    else
                    {
                        min = 8;
                        max = 200;
                        val = var.TDRSetup.tdrvopl;
                    }
                    break;
                // PV passes 0 for both min and max to SimpleInput, and that is all this code
                // supplies for it.
                case var.PvType.PV:
                    head = txt.GetText(txt.TDRSTR);
                    unit = "";
                    dec = 0;
                    if (var.Cabletype == var.CableType.NotLoaded)
                    {
                        min = 0;
                        max = 0;
                        // The editor works on half of the stored PV value (2000 becomes 1000), and
                        // the write-back on OK doubles it again.
                        val = var.TDRSetup.tdrpv / 2; ;
                    }
                    else
                    {
                        min = 0;
                        max = 0;
                        val = var.TDRSetup.tdrpvl / 2; ;
                    }
                    break;
                case var.PvType.Vper2:
                    head = txt.GetText(txt.HALFPRVELSTR);
                    unit = txt.GetText(txt.mPERusSTR);
                    dec = 1;
                    if (var.Cabletype == var.CableType.NotLoaded)
                    {
                        min = 450;
                        max = 1490;
                        val = var.TDRSetup.tdrpvper2;
                    }
                    else
                    {
                        min = 12;
                        max = 300;
                        val = var.TDRSetup.tdrpvper2l;
                    }
                    break;
                // Any other unit gets an empty header and zero limits. The OK branch has no
                // matching case either, so only DispPv runs.
                default:
                    head = ""; unit = "";
                    min = 0; max = 0; dec = 0; val = 0;
                    break;
                
            }
            // The cast truncates, so a fractional stored value, such as 682.5 from calibration,
            // opens in the editor as 682.
            var.SimpleInputInt = (int)val;
            SimpleInput si = new SimpleInput(head,
                                              txt.GetText(txt.ACTVALUESTR),
                                              unit, true, true,
                            min, max, dec);
            DialogResult result = si.ShowDialog();
            si = null;
            // Fields change only on OK; cancelling leaves var.TDRSetup and the display as they
            // were.
            if (result == DialogResult.OK)
            {
                switch (var.pvunit)
                {
                    case var.PvType.PVF:
                        if (var.Cabletype == var.CableType.NotLoaded)
                        {
                            var.TDRSetup.tdrpvf = var.SimpleInputInt;
                        }
                        else
                        {
                            var.TDRSetup.tdrpvfl = var.SimpleInputInt;
                        }
                        break;
                    case var.PvType.VOP:
                        if (var.Cabletype == var.CableType.NotLoaded)
                        {
                            var.TDRSetup.tdrvop = var.SimpleInputInt;
                        }
                        else
                        {
                            var.TDRSetup.tdrvopl = var.SimpleInputInt;
                        }
                        break;
                    case var.PvType.PV:
                        if (var.Cabletype == var.CableType.NotLoaded)
                        {
                            // Example: the user enters 1000, so the stored value becomes 2000,
                            // which DispPv shows as 100.0.
                            var.TDRSetup.tdrpv = (float)var.SimpleInputInt * 2f;
                        }
                        else
                        {
                            var.TDRSetup.tdrpvl = (float)var.SimpleInputInt * 2f;
                        }
                        break;
                    case var.PvType.Vper2:
                        if (var.Cabletype == var.CableType.NotLoaded)
                        {
                            var.TDRSetup.tdrpvper2 = var.SimpleInputInt;
                        }
                        else
                        {
                            var.TDRSetup.tdrpvper2l = var.SimpleInputInt;
                        }
                        break;
                }
                // Refreshes the labels so they show the value just stored.
                DispPv();
            }
           
        }
     
        private void fb5_Click(object sender, EventArgs e) //cursor
        {
            fb56(0);
        }

        private void fb6_Click(object sender, EventArgs e) //curmarker
        {
            fb56(1);
        }
        /// <summary>
        /// Shared body of fb5 and fb6. Flag 0 measures from the start of the trace to the cursor,
        /// and flag 1 measures the gap between the cursor and the marker. CurMar receives the flag
        /// and reads CurDist when it is constructed, so CurDist must be set before CurMar is
        /// created.
        /// </summary>
        private void fb56(int flag)
        {
            if (flag == 1)
            {
                // Example: TdrDistance 1595, MarkPos 100 and CurPos 500 give CurDist = 1 × 400 =
                // 400. Abs makes the result independent of which of the two is further right.
                TdrValue.CurDist = TdrValue.TdrDistance / 1595f * (float)Math.Abs(TdrValue.MarkPos - TdrValue.CurPos);
            }
            else
            {
                TdrValue.CurDist = TdrValue.TdrDistance / 1595f * (float)TdrValue.CurPos;
            }


            // CurMar reads and writes TdrValue directly. On OK, TdrValue.NewDist holds the entered
            // distance, or the computed minimum if the user never edited it.
            CurMar cumamar = new CurMar(flag);
            DialogResult result = cumamar.ShowDialog();
            cumamar = null;
            if (result == DialogResult.OK)
            {
                // Scales the current factor by the distance ratio. For example, CurDist 400,
                // NewDist 420 and ActPvf 0.65 give 0.6825. If CurDist is 0, the result is infinite
                // or NaN, and neither passes the range check below.
                float pvf = (TdrValue.NewDist / TdrValue.CurDist) * TdrValue.ActPvf;
                // An out-of-range result is dropped quietly: no field changes and the display
                // keeps its old value.
                if (pvf >= TdrValue.MinPvf && pvf <= TdrValue.MaxPvf)
                {
                    switch (var.pvunit)
                    {
                        case var.PvType.PVF:
                            if (var.Cabletype == var.CableType.NotLoaded)
                            {
                                // The PVF fields keep thousandths, so 0.6825 is stored as 682.5.
                                // The other three units below multiply by 10.
                                var.TDRSetup.tdrpvf = pvf * 1000f;
                            }
                            else
                            {
                                var.TDRSetup.tdrpvfl = pvf * 1000f;
                            }
                            break;
                        case var.PvType.VOP:
                            if (var.Cabletype == var.CableType.NotLoaded)
                            {
                                var.TDRSetup.tdrvop = pvf * 10f;
                            }
                            else
                            {
                                var.TDRSetup.tdrvopl = pvf * 10f;
                            }
                            break;
                        case var.PvType.PV:
                            if (var.Cabletype == var.CableType.NotLoaded)
                            {
                                var.TDRSetup.tdrpv = pvf * 10f;
                            }
                            else
                            {
                                var.TDRSetup.tdrpvl = pvf * 10f;
                            }
                            break;
                        case var.PvType.Vper2:
                            if (var.Cabletype == var.CableType.NotLoaded)
                            {
                                var.TDRSetup.tdrpvper2 = pvf * 10f;
                            }
                            else
                            {
                                var.TDRSetup.tdrpvper2l = pvf * 10f;
                            }
                            break;
                    }
                    // Runs only when a value was stored, so the labels show the new setting.
                    DispPv();
                    
                   
                }
            }
        }
        /// <summary>
        /// Disposes the base timer and closes the form as cancelled.
        /// </summary>
        protected override void esc_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }

    } //class TdrPvSet
    
    /// <summary>
    /// Calibration dialog that marks the cursor, and for flag 1 also the marker, on a 642×262
    /// bitmap. It works out the distance range that maps to acceptable factors and lets the user
    /// enter the known true distance into TdrValue.NewDist.
    /// </summary>
    internal class CurMar : MeasForm
    {
        /// <summary>
        /// gresbmp is the background and gcurbmp the composed image. DrawCursor copies the
        /// background into gcurbmp each time, so earlier cursor lines do not build up.
        /// </summary>
        Bitmap gresbmp = new Bitmap(642, 262);
        Bitmap gcurbmp = new Bitmap(642, 262);
        
        Graphics lineGraphics;
        /// <summary>
        /// 0 means the cursor-only measurement and 1 means cursor-to-marker; the value changes the
        /// labels and whether the green marker line is drawn.
        /// </summary>
        int Flag;
        /// <summary>
        /// Never assigned in this class, so it stays 0 and the pixel position is just the position
        /// times PixStep.
        /// </summary>
        int firstpoint;

        Label Label1, Label2, Label3;
        PictureBox gres;
        Label dispminLabel, dispmaxLabel;
        float mindist, maxdist;
        /// <summary>
        /// Decimal places used for the distance (0, 1 or 2), chosen from maxdist. fb2_Click uses
        /// the same value to scale distances to integers for SimpleInput.
        /// </summary>
        int decp;
        string minstr = "", maxstr = "", actstr = "";

        /// <summary>
        /// Of the function buttons only fb2 (edit) is enabled, and the start/stop button becomes
        /// Apply, which closes the dialog with OK.
        /// </summary>
        public CurMar(int flag)
        {
            base.Name = "CursorMarker";
            HeadMenu.Text = txt.GetText(txt.CALCBYDISTSTR);
            Flag = flag;
            
            fb1.Enabled = false;
            fb2.Enabled = true;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            fb2.Text = txt.GetText(txt.EDITSTR);
            fb2.Click += new EventHandler(fb2_Click);

            helpButton.Visible = false;
            startstopButton.Text = txt.GetText(txt.APPLYSTR);
            startstopButton.BackColor = Const.FBUTTONCOLOR;
            startstopButton.Click += new EventHandler(startstopButton_Click);


            gres = new PictureBox();
            gres.Size = new System.Drawing.Size(642, 262);
            gres.Location = new Point(6, 63);
            gres.BackColor = Const.PICTURETEXTCOLOR;
            base.Controls.Add(gres);

            SolidBrush solidBrushWeiss = new SolidBrush(Const.WHITETXTCOLOR);
            // The same Graphics variable is used first to fill gresbmp white and then gcurbmp, so
            // both bitmaps start blank.
            lineGraphics = Graphics.FromImage(gresbmp);
            lineGraphics.FillRectangle(solidBrushWeiss, new Rectangle(0, 0, 642, 262));
            lineGraphics = Graphics.FromImage(gcurbmp);
            lineGraphics.FillRectangle(solidBrushWeiss, new Rectangle(0, 0, 642, 262));

            dispminLabel = CreateLabel1("dminl", 14, "|˂ ", Const.TEXTL, 3, 326);
            dispmaxLabel = CreateLabel1("dmaxl", 14, " m ˃|", Const.TEXTR, 651, 326); 
            // The trace-end labels show TdrValue.MinStr and MaxStr, each followed by a resize.
            WriteMinMax();

            DrawCursor();

            Label1 = CreateLabel1("label1", 14, txt.GetText(txt.ENTERDISTSTR), Const.TEXTC, 330, 354);

            //try to hav the dispstr(measured cable) within a readable range
            //min and max dist for acceptable propagation velocity.
            mindist = (TdrValue.CurDist*TdrValue.MinPvf)/TdrValue.ActPvf;
            maxdist = (TdrValue.CurDist*TdrValue.MaxPvf)/TdrValue.ActPvf;
           
            // mindist and maxdist are the distances that give exactly MinPvf and MaxPvf in the
            // ratio formula. Example: CurDist 400, MinPvf 0.5, MaxPvf 0.9 and ActPvf 0.6 give
            // 333.33 and 600, so F1 and decp 1 are used.
            if (maxdist < 100)
            {
                minstr = mindist.ToString("F2");
                maxstr = maxdist.ToString("F2");
                decp = 2;
            }
            else if (maxdist < 1000)
            {
                minstr = mindist.ToString("F1");
                maxstr = maxdist.ToString("F1");
                decp = 1;
            }
            else
            {
                minstr = mindist.ToString("F0");
                maxstr = maxdist.ToString("F0");
                decp = 0;
            }
            
            string str3 = txt.GetText(txt.ACCEPTABLESTR) + ": " + minstr + " " + txt.GetText(txt.TOSTR) + " " + maxstr + " " + txt.GetText(txt.MSTR);
            Label3 = CreateLabel1("label3", 14, str3, Const.TEXTC, 330, 410);
            // Label2 starts by showing the minimum distance, because NewDist is seeded with
            // mindist just below.
            if (Flag == 0)
            {
                str3 = txt.GetText(txt.DISTTOCURSORSTR) + ": ";
            }
            else
            {
                str3 = txt.GetText(txt.CURSORMARKERSTR)+ ": ";
            }

            str3 += minstr + " " + txt.GetText(txt.MSTR);
            Label2 = CreateLabel1("label2", 14, str3, Const.TEXTC, 330, 382);
            // If Apply is pressed without editing, the caller receives mindist, which gives
            // exactly MinPvf.
            TdrValue.NewDist = mindist;

        }

        /// <summary>
        /// Copies the range strings into the labels at the two ends of the trace and resizes each
        /// label to fit.
        /// </summary>
        private void WriteMinMax()
        {
            dispminLabel.Text = TdrValue.MinStr;
            SetLabelSize(dispminLabel);
            dispmaxLabel.Text = TdrValue.MaxStr;
            SetLabelSize(dispmaxLabel);

        }
       
        /// <summary>
        /// Rebuilds gcurbmp from the background and draws a red cursor line. For flag 1, a green
        /// marker line is added only when the marker and cursor positions differ.
        /// </summary>
        private void DrawCursor()
        {
            lineGraphics = Graphics.FromImage(gcurbmp);
            lineGraphics.DrawImage(gresbmp, 0, 0);
            // Positions outside the 642-pixel width are clamped to 0 or 641, so the line stays on
            // the left or right edge instead of disappearing.
            int posx = (int)((TdrValue.CurPos - firstpoint) * TdrValue.PixStep);
            if (posx < 0)
            {
                posx = 0;
            }
            if (posx > 641)
            {
                posx = 641;
            }
            lineGraphics.DrawLine(Const.REDPEN, posx, 0, posx, 261);
            if (Flag==1)
            {
             
                    //curmarker
                    if (TdrValue.MarkPos != TdrValue.CurPos)
                    {
                        posx = (int)((TdrValue.MarkPos - firstpoint) * TdrValue.PixStep);
                        if (posx < 0)
                        {
                            posx = 0;
                        }
                        if (posx > 641)
                        {
                            posx = 641;
                        }
                        lineGraphics.DrawLine(Const.GREENPEN, posx, 0, posx, 261);
                    }
            }
            // Setting Image after drawing updates the picture box with the composed bitmap.
            gres.Image = gcurbmp;
        }
        /// <summary>
        /// Apply closes the form with OK. The caller then reads TdrValue.NewDist.
        /// </summary>
        private void startstopButton_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Edits the distance as an integer count of 1, 0.1 or 0.01 units depending on decp. The
        /// value is converted back afterwards, and the SimpleInput result is passed on as this
        /// form's own result.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            string head = "";

            // The limits are truncated before scaling. With mindist 333.33 and maxdist 600 at decp
            // 1, the editor allows 3330..6000.
            int minsi = (int)mindist;
            int maxsi =(int)maxdist;

            if (Flag == 0)
            {
                head = txt.GetText(txt.DISTTOCURSORSTR);
            }
            else
            {
                head = txt.GetText(txt.CURSORMARKERSTR);
            }
           
            // Half a unit is added before the truncating cast so that the value is rounded.
            // Example at decp 1: 333.33 + 0.05 = 333.38, times 10 is 3333.8, and the cast gives
            // 3333.
            switch (decp)
            {
                case 0:
                    TdrValue.NewDist +=0.5f;
                    break;
                // NewDist is scaled in place, so after a cancel it keeps the scaled value. The
                // form closes in that case as well, and the caller ignores NewDist unless the
                // result is OK.
                case 1:
                    TdrValue.NewDist += 0.05f;
                    TdrValue.NewDist *= 10f;
                    minsi *= 10;
                    maxsi *= 10;
                    break;
                case 2:
                    TdrValue.NewDist += 0.005f;
                    TdrValue.NewDist *= 100f;
                    minsi *= 100;
                    maxsi *= 100;
                    break;
            }
            var.SimpleInputInt = (int)TdrValue.NewDist;
            SimpleInput si = new SimpleInput(txt.GetText(txt.ENTERDISTSTR),
                head, txt.GetText(txt.MSTR), true, true, minsi, maxsi, decp);
            DialogResult result = si.ShowDialog();
            si = null;
            if (result == DialogResult.OK)
            {
                // Converts back to metres, so an entry of 4200 at decp 1 becomes 420.0.
                TdrValue.NewDist = var.SimpleInputInt;
                switch (decp)
                {
                    case 1:
                        TdrValue.NewDist /= 10f; 
                        break;
                    case 2:
                        TdrValue.NewDist /= 100f;
                        break;
                    default: break;
                }
                // Uses the same maxdist thresholds as the constructor, so the new value is shown
                // with as many decimals as the range.
                if (maxdist < 100)
                {
                    actstr = TdrValue.NewDist.ToString("F2");
                }
                else if (maxdist < 1000)
                {
                    actstr = TdrValue.NewDist.ToString("F1");
                }
                else
                {
                    actstr = TdrValue.NewDist.ToString("F0");
                }


                if (Flag == 0)
                {
                    head = txt.GetText(txt.DISTTOCURSORSTR) + ": ";
                }
                else
                {
                    head = txt.GetText(txt.CURSORMARKERSTR) + ": ";
                }
                head += actstr + " " + txt.GetText(txt.MSTR);
                Label2.Text = head;
                SetLabelSize(Label2);
                
            }
            // Assigning a value to DialogResult closes a modal form, so this dialog closes
            // straight after the editor either way: as OK after an entry, or as Cancel after the
            // editor is cancelled.
            base.DialogResult = result;
        }
        

    }
}
