/*
 * Shows the results of a SELT-mode call on a Windows Forms measurement screen. It shows eleven
 * point lengths and losses with two subtotals and a total, five frequency-dependent attenuation
 * values and six auxiliary parameters. The constructor builds every label through the CreateLabel
 * helpers of MeasForm and wires the six function buttons. It then zeroes the data in test0 with
 * Clear and fills the labels with SeltSimulator. The fb1 button passes test0 to a TI_Motore
 * dialog, takes the data back after the dialog closes and redraws. The fb2 to fb6 buttons only
 * change test0.fref and the reference-frequency label.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Motore hívás SELT módban: a mérési eredmények megjelenítése.
    /// </summary>
    internal class TI_Test0 : MeasForm
    {
        /// <summary>
        /// Holds the shared measurement data: SeltSimulator reads every displayed value from it,
        /// fb1_Click replaces it with what TI_Motore returns, and fb2 to fb6 write its fref field.
        /// </summary>
        public motorestruct test0;                          //Az adatstruktúra másolat
        /// <summary>
        /// Shows the reference frequency chosen by fb2 to fb6, as the number followed by " kHz".
        /// </summary>
        Label fref;
        /// <summary>
        /// The eleven point lengths, shown with no decimals in the column at x = 260; points 0 to 6
        /// come before the first subtotal row and points 7 to 10 before the second.
        /// </summary>
        Label length0;
        Label length1;
        Label length2;
        Label length3;
        Label length4;
        Label length5;
        Label length6;
        Label length7;
        Label length8;
        Label length9;
        Label length10;
        /// <summary>
        /// The eleven point losses, shown in the column at x = 325 as the stored value divided by
        /// 100 with two decimals, so a stored 1234 appears as 12.34.
        /// </summary>
        Label loss0;
        Label loss1;
        Label loss2;
        Label loss3;
        Label loss4;
        Label loss5;
        Label loss6;
        Label loss7;
        Label loss8;
        Label loss9;
        Label loss10;
        /// <summary>
        /// Subtotal and total rows for length and loss, at y = 229, 344 and 367 below their point
        /// groups.
        /// </summary>
        Label sublength1;
        Label sublength2;
        Label totallength;
        Label subloss1;
        Label subloss2;
        Label totalloss;
        /// <summary>
        /// Five attenuation values, placed at x = 500 on the rows of the 40, 150, 300, 1024 and
        /// 4000 kHz captions.
        /// </summary>
        Label db1;
        Label db2;
        Label db3;
        Label db4;
        Label db5;
        /// <summary>
        /// Value labels for the six auxiliary parameters, shown with four decimals.
        /// </summary>
        Label A1;
        Label B1;
        Label C1;
        Label A2;
        Label B2;
        Label C2;
        /// <summary>
        /// Caption labels "A1: " to "C2: " for the parameters; each uses the same x and y as its
        /// value label, and only the fourth CreateLabel1 argument differs (2 here, 0 for the
        /// values).
        /// </summary>
        Label AA1;
        Label BB1;
        Label CC1;
        Label AA2;
        Label BB2;
        Label CC2;

        /// <summary>
        /// Creates all labels first and only then calls Clear and SeltSimulator, because
        /// SeltSimulator writes the Text of every label field and needs them to exist.
        /// </summary>
        public TI_Test0()
            : base()
        {
            Name = "TI_Test0";                                      //Ablak neve                                  
            HeadMenu.Text = "Motore hívás SELT módban";        //Ablak címe
            // Enables all six function buttons; fb1 opens the TI_Motore dialog, fb2 to fb6 set the
            // reference frequency.
            fb1.Enabled = true;                                                  
            fb2.Enabled = true;
            fb3.Enabled = true;
            fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = true;
            fb1.Text = txt.GetText(txt.ENGINESTR);
            fb2.Text = txt.GetText(txt.R_40KHZ_STR);
            fb3.Text = txt.GetText(txt.R_150KHZ_STR);
            fb4.Text = txt.GetText(txt.R_300KHZ_STR);
            fb5.Text = txt.GetText(txt.R_1024KHZ_STR);
            fb6.Text = txt.GetText(txt.R_4000KHZ_STR);
            // Attaches the click handlers defined at the end of the class.
            fb1.Click += new EventHandler(fb1_Click);                            //A gombok aktiválókódjai
            fb2.Click += new EventHandler(fb2_Click);
            fb3.Click += new EventHandler(fb3_Click);
            fb4.Click += new EventHandler(fb4_Click);
            fb5.Click += new EventHandler(fb5_Click);
            fb6.Click += new EventHandler(fb6_Click);
            // This screen uses print-screen, help and escape but hides start/stop; no measurement
            // is started from here.
            this.prnscrButton.Visible = true;
            this.helpButton.Visible = true;
            this.startstopButton.Visible = false;
            this.escButton.Visible = true;
            // Frekvencia
            CreateLabel("l4", 14, txt.FREQENCY2STR, 2, 400, 409);
            // The first text comes from test0.fref before it is set, but it is replaced right
            // after by "40 kHz".
            String s1 = test0.fref.ToString("F0");
            fref = CreateLabel1("l2", 14, s1, 0, 400, 409);
            // Starts at 40 kHz, the same value fb2 sets; Clear does not reset fref, so this stays
            // in effect.
            test0.fref = 40;
            fref.Text = test0.fref + " kHz";
            SetLabelSize(fref);   
         
            // Frekvenciafüggő csillapítás
            String _db1 = test0.db1.ToString("F0");
            // These first texts show the raw value with no decimals; SeltSimulator at the end of
            // the constructor replaces them with the value divided by 100.
            db1 = CreateLabel1("l2", 14, _db1, 2, 500, 235);
            String _db2 = test0.db2.ToString("F0");
            db2 = CreateLabel1("l2", 14, _db2, 2, 500, 258);
            String _db3 = test0.db3.ToString("F0");
            db3 = CreateLabel1("l2", 14, _db3, 2, 500, 298);
            String _db4 = test0.db4.ToString("F0");
            db4 = CreateLabel1("l2", 14, _db4, 2, 500, 333);
            String _db5 = test0.db5.ToString("F0");
            db5 = CreateLabel1("l2", 14, _db5, 2, 500, 356);
            
            // Segédparaméterek
            String _A1 = test0.A1.ToString("F4");
            // Rows step about 23 pixels; the two parameter groups start at y = 234 and y = 310.
            A1 = CreateLabel1("l2", 14, _A1, 0, 558, 234);
            String _B1 = test0.B1.ToString("F4");
            B1 = CreateLabel1("l2", 14, _B1, 0, 558, 257);
            String _C1 = test0.C1.ToString("F4");
            C1 = CreateLabel1("l2", 14, _C1, 0, 558, 280);
            String _A2 = test0.A2.ToString("F4");
            A2 = CreateLabel1("l2", 14, _A2, 0, 558, 310);
            String _B2 = test0.B2.ToString("F4");
            B2 = CreateLabel1("l2", 14, _B2, 0, 558, 333);
            String _C2 = test0.C2.ToString("F4");
            C2 = CreateLabel1("l2", 14, _C2, 0, 558, 356);

            //A fenti értékekhez tartozó szövegek
            String _AA1 = "A1: ";
            // The caption strings are fixed here rather than taken from txt.
            AA1 = CreateLabel1("l2", 14, _AA1, 2, 558, 234);
            String _BB1 = "B1: ";
            BB1 = CreateLabel1("l2", 14, _BB1, 2, 558, 257);
            String _CC1 = "C1: ";
            CC1 = CreateLabel1("l2", 14, _CC1, 2, 558, 280);
            String _AA2 = "A2: ";
            AA2 = CreateLabel1("l2", 14, _AA2, 2, 558, 310);
            String _BB2 = "B2: ";
            BB2 = CreateLabel1("l2", 14, _BB2, 2, 558, 333);
            String _CC2 = "C2: ";
            CC2 = CreateLabel1("l2", 14, _CC2, 2, 558, 356);


            // Hossz
            CreateLabel("l2", 14, txt.LENGTHSTR, 2, 260,  45);
            CreateLabel("l2", 14, txt.DBSTR, 2, 325, 45);
            CreateLabel("l2", 14, txt.DBSTR, 2, 500, 211);
            // Frequency captions for the attenuation rows, at the same y values as db1 to db5.
            CreateLabel("l1", 14, txt.R_40KHZ_STR        , 2, 430, 234);   
            CreateLabel("l1", 14, txt.R_150KHZ_STR       , 2, 430, 257);   
            CreateLabel("l1", 14, txt.R_300KHZ_STR       , 2, 430, 298);
            CreateLabel("l1", 14, txt.R_1024KHZ_STR      , 2, 430, 333);
            CreateLabel("l1", 14, txt.R_4000KHZ_STR      , 2, 430, 356);
            
            //0. pont
            String s = test0.length0.ToString("F0");
            // Point rows start at y = 68 and step 23 pixels, e.g. point 3 at 68 + 3 * 23 = 137.
            length0 = CreateLabel1("l2", 14, s, 2, 260, 68);            
            //1. pont
            String s1_ = test0.length1.ToString("F0");
            length1 = CreateLabel1("l2", 14, s1_, 2, 260,  91);       
            //2. pont
            String s2 = test0.length2.ToString("F0");
            length2 = CreateLabel1("l2", 14, s2, 2, 260, 114);     
            //3. pont
            String s3 = test0.length3.ToString("F0");
            length3 = CreateLabel1("l2", 14, s3, 2, 260, 137);      
            //4. pont
            String s4 = test0.length4.ToString("F0");
            length4 = CreateLabel1("l2", 14, s4, 2, 260, 160);   
            //5. pont
            String s5 = test0.length5.ToString("F0");
            length5 = CreateLabel1("l2", 14, s5, 2, 260, 183);  
            //6. pont
            String s6 = test0.length6.ToString("F0");
            length6 = CreateLabel1("l2", 14, s6, 2, 260, 206);  
            // Közbenső összeg
            CreateLabel("l1", 14, txt.SUBTOTALSTR, 2, 200, 229);
            String s1_1 = test0.sublength1.ToString("F0");
            sublength1 = CreateLabel1("l2", 14, s1_1, 2, 260, 229); 
            //7. pont
            String s7 = test0.length7.ToString("F0");
            length7 = CreateLabel1("l2", 14, s7, 2, 260, 252);  
            //8. pont
            String s8 = test0.length8.ToString("F0");
            length8 = CreateLabel1("l2", 14, s8, 2, 260, 275);  
            //9. pont
            String s9 = test0.length9.ToString("F0");
            length9 = CreateLabel1("l2", 14, s9, 2, 260, 298);   
            //10. pont
            String s10 = test0.length10.ToString("F0");
            length10 = CreateLabel1("l2", 14, s10, 2, 260, 321);
            // Közbenső összeg
            CreateLabel("l1", 14, txt.SUBTOTALSTR, 2, 200, 344);
            String s2_2 = test0.sublength2.ToString("F0");
            sublength2 = CreateLabel1("l2", 14, s2_2, 2, 260, 344);
            //Végösszeg
            CreateLabel("l1", 14, txt.TOTALSTR, 2, 200, 367);
            String s3_3 = test0.totallength.ToString("F0");
            totallength = CreateLabel1("l2", 14, s3_3, 2, 260, 367);
            
          
            // Csillapítás
            float  _ss0 = (float)test0.loss0/((float)(100.0));        
            String ss0 = _ss0.ToString("F2");
            loss0 = CreateLabel1("l1", 14, ss0, 2, 325, 68);   
            float _ss1 =(float)test0.loss1/((float)(100.0));
            String ss1 = _ss1.ToString("F2");
            loss1 = CreateLabel1("l1", 14, ss1, 2, 325,  91);  
            float _ss2 =(float)test0.loss2/((float)(100.0));
            String ss2 = _ss2.ToString("F2");
            loss2 = CreateLabel1("l1", 14, ss2, 2, 325, 114);
            float _ss3 =(float)test0.loss3/((float)(100.0));
            String ss3 = _ss3.ToString("F2");
            loss3 = CreateLabel1("l1", 14, ss3, 2, 325, 137);   
            float _ss4 =(float)test0.loss4/((float)(100.0));
            String ss4 = _ss4.ToString("F2");
            loss4 = CreateLabel1("l1", 14, ss4, 2, 325, 160);
            float _ss5 =(float)test0.loss5/((float)(100.0));
            String ss5 = _ss5.ToString("F2");
            loss5 = CreateLabel1("l1", 14, ss5, 2, 325, 183) ;
            float _ss6 =(float)test0.loss6/((float)(100.0));
            String ss6 = _ss6.ToString("F2");
            loss6 = CreateLabel1("l1", 14, ss6, 2, 325, 206);
            // Közbenső értékek
            float _ss1_1 = (float)test0.subloss1 / ((float)(100.0));
            String ss1_1 = _ss1_1.ToString("F2");
            subloss1 = CreateLabel1("l1", 14, ss1_1, 2, 325, 229); 
            float _ss7 =(float)test0.loss7/((float)(100.0));
            String ss7 = _ss7.ToString("F2");
            loss7 = CreateLabel1("l1", 14, ss7, 2, 325, 252);  
            float _ss8 =(float)test0.loss8/((float)(100.0));
            String ss8 = _ss8.ToString("F2");
            loss8 = CreateLabel1("l1", 14, ss8, 2, 325, 275);
            float _ss9 =(float)test0.loss9/((float)(100.0));
            String ss9 = _ss9.ToString("F2");
            loss9 = CreateLabel1("l1", 14, ss9, 2, 325, 298);
            float _ss10 =(float)test0.loss10/((float)(100.0));
            String ss10 =_ss10.ToString("F2");
            loss10 = CreateLabel1("l1", 14, ss10, 2, 325, 321);  
            // Közbenső értékek
            float _ss2_2 = (float)test0.subloss2 / ((float)(100.0));
            String ss2_2 = _ss2_2.ToString("F2");
            subloss2 = CreateLabel1("l1", 14, ss2_2, 2, 325, 344);
            // Végösszeg
            float _ss3_3 = (float)test0.totalloss / ((float)(100.0));
            String ss3_3 = _ss3_3.ToString("F2");
            totalloss = CreateLabel1("l1", 14, ss3_3, 2, 325, 367);
            //Nullázom a struktúrát
            this.Clear();
            this.SeltSimulator();
        }

        /// <summary>
        /// Az adatok nullázása a mérési struktúrában
        /// </summary>
        public void Clear()
        {
            // Segédparaméterek
            test0.A1 = 0.0;
            test0.B1 = 0.0;
            test0.C1 = 0.0;
            test0.A2 = 0.0;
            test0.B2 = 0.0;
            test0.C2 = 0.0;
            // Csillapítások
            test0.db1 = 0.0f;
            test0.db2 = 0.0f;
            test0.db3 = 0.0f;
            test0.db4 = 0.0f;
            test0.db5 = 0.0f; 
            test0.loss0 = 0.0f;
            test0.loss1 = 0.0f;
            test0.loss2 = 0.0f;
            test0.loss3 = 0.0f;
            test0.loss4 = 0.0f;
            test0.loss5 = 0.0f;
            test0.loss6 = 0.0f;
            test0.loss7 = 0.0f;
            test0.loss8 = 0.0f;
            test0.loss9 = 0.0f;
            test0.loss10 = 0.0f;
            test0.subloss1 = 0.0f;
            test0.subloss2 = 0.0f;
            test0.totalloss = 0.0f;
            //Hosszak
            test0.length0 = 0;
            test0.length1 = 0;
            test0.length2 = 0;
            test0.length3 = 0;
            test0.length4 = 0;
            test0.length5 = 0;
            test0.length6 = 0;
            test0.length7 = 0;
            test0.length8 = 0;
            test0.length9 = 0;
            test0.length10 = 0;
            test0.sublength1 = 0;
            test0.sublength2 = 0;
            test0.totallength = 0;
        }
    
        /// <summary>
        /// A motore teszt program által visszatérő struktúra értékek megjelenítése
        /// </summary>
        public void SeltSimulator()
        {
            float _ss0;
            // Same scaling as the constructor: a stored 1234 becomes 12.34.
            _ss0 =(float)test0.loss0/((float)(100.0));

            String ss0 = _ss0.ToString("F2");
            loss0.Text = ss0;
            SetLabelSize(loss0);

            float _ss1 = (float)test0.loss1 / ((float)(100.0));
            String ss1 = _ss1.ToString("F2");
            loss1.Text = ss1;
            SetLabelSize(loss1);

            float _ss2 = (float)test0.loss2 / ((float)(100.0));
            String ss2 = _ss2.ToString("F2");
            loss2.Text = ss2;
            SetLabelSize(loss2);

            float _ss3 = (float)test0.loss3 / ((float)(100.0));
            String ss3 = _ss3.ToString("F2");
            loss3.Text = ss3;
            SetLabelSize(loss3);

            float _ss4 = (float)test0.loss4 / ((float)(100.0));
            String ss4 = _ss4.ToString("F2");
            loss4.Text = ss4;
            SetLabelSize(loss4);

            float _ss5 = (float)test0.loss5 / ((float)(100.0));
            String ss5 = _ss5.ToString("F2");
            loss5.Text = ss5;
            SetLabelSize(loss5);

            float _ss6 = (float)test0.loss6 / ((float)(100.0));
            String ss6 = _ss6.ToString("F2");
            loss6.Text = ss6;
            SetLabelSize(loss6);

            float _ss7 = (float)test0.loss7 / ((float)(100.0));
            String ss7 = _ss7.ToString("F2");
            loss7.Text = ss7;
            SetLabelSize(loss7);

            float _ss8 = (float)test0.loss8 / ((float)(100.0));
            String ss8 = _ss8.ToString("F2");
            loss8.Text = ss8;
            SetLabelSize(loss8);


            float _ss9 = (float)test0.loss9 / ((float)(100.0));
            String ss9 = _ss9.ToString("F2");
            loss9.Text = ss9;
            SetLabelSize(loss9);

            float _ss10 = (float)test0.loss10 / ((float)(100.0));
            String ss10 = _ss10.ToString("F2");
            loss10.Text = ss10;
            SetLabelSize(loss10);
            
            //Hossz
            // 0-pont
            String _s0 = test0.length0.ToString("F0");            
            length0.Text = _s0;
            SetLabelSize(length0);
            // 1-pont
            String _s1 = test0.length1.ToString("F0");
            length1.Text = _s1;
            SetLabelSize(length1);
            // 2-pont
            String _s2 = test0.length2.ToString("F0");
            length2.Text = _s2;
            SetLabelSize(length2);
            // 3-pont
            String _s3 = test0.length3.ToString("F0");
            length3.Text = _s3;
            SetLabelSize(length3);
            // 4-pont
            String _s4 = test0.length4.ToString("F0");
            length4.Text = _s4;
            SetLabelSize(length4);
            // 5-pont
            String _s5 = test0.length5.ToString("F0");
            length5.Text = _s5;
            SetLabelSize(length5);
            // 6-pont
            String _s6 = test0.length6.ToString("F0");
            length6.Text = _s6;
            SetLabelSize(length6);
            // 7-pont
            String _s7 = test0.length7.ToString("F0");
            length7.Text = _s7;
            SetLabelSize(length7);
            // 8-pont
            String _s8 = test0.length8.ToString("F0");
            length8.Text = _s8;
            SetLabelSize(length8);
            // 9-pont
            String _s9 = test0.length9.ToString("F0");
            length9.Text = _s9;
            SetLabelSize(length9);
            // 10-pont
            String _s10 = test0.length10.ToString("F0");
            length10.Text = _s10;
            SetLabelSize(length10);
            // Közbenső érték
            String _ss1_1 = test0.sublength1.ToString("F0");
            sublength1.Text = _ss1_1;
            SetLabelSize(sublength1);
            // Közbenső érték
            String _ss2_2 = test0.sublength2.ToString("F0");
            sublength2.Text = _ss2_2;
            SetLabelSize(sublength2);
            // Végösszeg
            String _ssss = test0.totallength.ToString("F0");
            totallength.Text = _ssss;
            SetLabelSize(totallength);

            // Csillapítás közbenső értékei
            String ss1_1 = test0.subloss1.ToString("F2");
            subloss1.Text = ss1_1;
            SetLabelSize(subloss1);
            String ss2_2 = test0.subloss2.ToString("F2");
            subloss2.Text = ss2_2;
            SetLabelSize(subloss2);
            // Végösszeg
            String ss3_3 = test0.totalloss.ToString("F2");
            totalloss.Text = ss3_3;
            SetLabelSize(totalloss);

            //Segédparaméterek
            String _As = test0.A1.ToString("F4");
            A1.Text = _As;
            SetLabelSize(A1);
            String _Bs = test0.B1.ToString("F4");
            B1.Text = _Bs;
            SetLabelSize(B1);
            String _Cs = test0.C1.ToString("F4");
            C1.Text = _Cs;
            SetLabelSize(C1);

            String _A2s = test0.A2.ToString("F4");
            A2.Text = _A2s;
            SetLabelSize(A2);

            String _B2s = test0.B2.ToString("F4");
            B2.Text = _B2s;
            SetLabelSize(B2);

            String _C2s = test0.C2.ToString("F4");
            C2.Text = _C2s;
            SetLabelSize(C2);

            // Frekvenciafüggő csillapítás
            float _db11 = (float)test0.db1 / ((float)(100.0));
            String _db1s = _db11.ToString("F2");
            db1.Text = _db1s;
            SetLabelSize(db1);

            float _db22 = (float)test0.db2 / ((float)(100.0));
            String _db2s = _db22.ToString("F2");
            db2.Text = _db2s;
            SetLabelSize(db2);
            
            float _db33 = (float)test0.db3 / ((float)(100.0));
            String _db3s = _db33.ToString("F2");
            db3.Text = _db3s;
            SetLabelSize(db3);

            float _db44 = (float)test0.db4 / ((float)(100.0));
            String _db4s = _db44.ToString("F2");
            db4.Text = _db4s;
            SetLabelSize(db4);

            float _db55 = (float)test0.db5 / ((float)(100.0));
            String _db5s = _db55.ToString("F2");
            db5.Text = _db5s;
            SetLabelSize(db5);
        }

        /// <summary>
        /// A fb1-es gomb eseménykezelése: "Motore hívás" teszt "SELT mód"   
        /// </summary>
        void fb1_Click(object sender, EventArgs e)
        {
            TI_Motore t = new TI_Motore();
            // The current data, including the chosen fref, goes to the dialog before it shows
            // anything.
            t.Setparams(test0);
            t.ShowResult();                 
            // ShowDialog blocks until the dialog is closed, so Getparams reads the state the
            // dialog ended with.
            t.ShowDialog();  
            // test0 is replaced by the dialog's data before SeltSimulator runs, so the labels show
            // the returned results.
            test0 = t.Getparams();  
            t = null;
            SeltSimulator();
        }

        /// <summary>
        /// A fb2-es gomb eseménykezelése: 40kHz-es referenciafrekvencia
        /// </summary>
        void fb2_Click(object sender, EventArgs e)
        {
            test0.fref = 40;
            fref.Text = test0.fref + " kHz";
            SetLabelSize(fref);
        }

        /// <summary>
        /// A fb3-as gomb eseménykezelése: 150kHz-es referenciafrekvencia
        /// </summary>
        void fb3_Click(object sender, EventArgs e)
        {
            test0.fref = 150;
            // fb3 to fb6 write the label with a trailing space after "kHz", while fb2 and the
            // constructor do not.
            fref.Text = test0.fref + " kHz ";
            SetLabelSize(fref);
        }

        /// <summary>
        /// A fb4-as gomb eseménykezelése: 300kHz-es referenciafrekvencia
        /// </summary>
        void fb4_Click(object sender, EventArgs e)
        {
            // The 300 kHz reference; like the other frequency buttons, it changes only fref and
            // its label.
            test0.fref = 300;
            fref.Text = test0.fref + " kHz " ;
            SetLabelSize(fref);
        }

        /// <summary>
        /// A fb5-ös gomb eseménykezelése: 1024kHz-es referenciafrekvencia
        /// </summary>
        void fb5_Click(object sender, EventArgs e)
        {
            // The 1024 kHz reference.
            test0.fref = 1024;
            fref.Text = test0.fref + " kHz " ;
            SetLabelSize(fref);
        }

        /// <summary>
        /// A fb6-os gomb eseménykezelése: 4000kHz-es referenciafrekvencia
        /// </summary>
        void fb6_Click(object sender, EventArgs e)
        {
            // The 4000 kHz reference, the highest of the five.
            test0.fref = 4000;
            fref.Text = test0.fref + " kHz " ;
            SetLabelSize(fref);
        }
    }
}
