/*
 * Builds screens of a menu-driven measuring device on Windows CE Forms. Two real-time test pages
 * and an automatic single-ended test menu open further test dialogs modally, and they share static
 * state such as var.dir_type and AutoTestData with those dialogs. A tone generator form fills one
 * command struct and sends it on start or on a mode change, and a separate command stops it. A
 * loop-resistance form sends bridge commands, gets results through RespondToMessage, and places an
 * indicator on a scale. Menus close by disposing their timers and setting DialogResult to Cancel.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;


namespace DorroDor
{
    /// <summary>
    /// First real-time test page: a 3 by 3 grid of bitmap buttons, each with a caption label and a
    /// picture, plus Esc on fb1 and a More key on fb6 that opens the second page.
    /// </summary>
    internal class TIRealTimeMenu : CommonForm
    {
        
        /// <summary>
        /// Both message arguments are ignored; it only shows a Yes/No box with the second button as
        /// default, and the answer is not used.
        /// </summary>
        public override void RespondToMessage(int x, int y)
        {
            MessageBox.Show("menu2", "caption", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }
 

        public TIRealTimeMenu()
        {
            Name = "TIRealTimeMenu";
            HeadMenu.Text = txt.GetText(txt.REALTIMETESTSTR);
              
            // Only fb1 (Esc) and fb6 (More) are active on this page; the other function keys stay
            // disabled.
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = true;                

            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new EventHandler(fb1_Click);

            fb6.Text = txt.GetText(txt.MORESTR);
            fb6.Click += new EventHandler(fb6_Click);
                        
            // Buttons sit in three columns at x 62, 312 and 562 and three rows at y 81, 212 and
            // 343; the image is picked by casting the BitmButton value to an index into
            // var.bmbimglist.
            CreateBmButton(62, 81, var.bmbimglist.Images[(int)BitmButton.IMPULSE_NOISE_MEASURE],
                           new EventHandler(bmbutton0_Click));
            CreateBmButton(312, 81, var.bmbimglist.Images[(int)BitmButton.WIDE_BAND_NOISE],
                           new EventHandler(bmbutton1_Click));
            CreateBmButton(562, 81, var.bmbimglist.Images[(int)BitmButton.NOISE_POWER_SPECTRUM],
                           new EventHandler(bmbutton2_Click));
            CreateBmButton(62, 212, var.bmbimglist.Images[(int)BitmButton.RESPONSE_CURVE_NOISE],
                           new EventHandler(bmbutton3_Click));
            CreateBmButton(312, 212, var.bmbimglist.Images[(int)BitmButton.RESPONSE_CURVE_NBR],
                           new EventHandler(bmbutton4_Click));
            CreateBmButton(562, 212, var.bmbimglist.Images[(int)BitmButton.NOISE_POWER_SPECTRUM],
                           new EventHandler(bmbutton5_Click));
            CreateBmButton(62, 343, var.bmbimglist.Images[(int)BitmButton.SINGLE_ENDED_TEST],
                           new EventHandler(bmbutton6_Click));
            CreateBmButton(312, 343, var.bmbimglist.Images[(int)BitmButton.IMPULSE_NOISE_500],
                           new EventHandler(bmbutton7_Click));
            CreateBmButton(562, 343, var.bmbimglist.Images[(int)BitmButton.VDSL],
                           new EventHandler(bmbutton8_Click));
                           
            // Each caption sits 51 px to the right of its button and 61 px below it, e.g. the
            // button at (62, 81) gets its label at (113, 142).
            CreateLabel("l1", 14f, txt.IMPULSENOISESTR, 1, 113, 142);
            CreateLabel("l2", 14f, txt.WIDEBANDNOISESTR, 1, 363, 142);  
            CreateLabel("l3", 14f, txt.NOISESPECTRUMSTR, 1, 613, 142); 
            CreateLabel("l4", 14f, txt.RETURNLOSSSTR, 1, 113, 273);  
            CreateLabel("l5", 14f, txt.BALANCE_LCLSTR, 1, 363, 273); 
            CreateLabel("l6", 14f, txt.PSD_PSD_STR, 1, 613, 273);
            CreateLabel("l7", 14f, txt.LOSSSTR, 1, 113, 404);  
            CreateLabel("l8", 14f, txt.NEXTSTR, 1, 363, 404); 
            CreateLabel("l9", 14f, txt.SPECTROGRAMSTR, 1, 613, 404); 
                           
            // Pictures are loaded by file name and placed above the buttons; the same bitmap file
            // is reused at several positions.
            CreatePicFromFile("pic1", "rx_l1.bmp", 137, 47);
            CreatePicFromFile("pic2", "rx_l1.bmp", 387, 47);
            CreatePicFromFile("pic3", "rx_l1.bmp", 637, 47);
            CreatePicFromFile("pic4", "rx_tx_l1.bmp", 127, 178);
            CreatePicFromFile("pic5", "rx_tx_l1.bmp", 377, 178);
            CreatePicFromFile("pic6", "rx_l1_test_head.bmp", 637, 178);
            CreatePicFromFile("pic7", "rx_tx_l1.bmp", 127, 309);
            CreatePicFromFile("pic8", "rx_l1.bmp", 320, 309);
            CreatePicFromFile("pic9", "tx_l2.bmp", 387, 309);
            CreatePicFromFile("pic10", "rx_l1_test_head.bmp", 637, 309);
        }

        #region draw


        #endregion

        #region button handlers

        /// <summary>
        /// fbXClick handles the click of the function button with the same number
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            // timer1 comes from CommonForm and is disposed before the dialog closes; setting
            // DialogResult on a form shown with ShowDialog ends that call in the caller.
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        private void fb6_Click(object sender, EventArgs e)
        {
            // Opens the second page modally, so this handler blocks until that page returns; the
            // reference is dropped afterwards.
            TIRealTimeMenu2 tirealtimemenu2Menu = new TIRealTimeMenu2();
            tirealtimemenu2Menu.ShowDialog();
            tirealtimemenu2Menu = null;
        }
        
        private void bmbutton0_Click(object sender, EventArgs e)
        {
            // var.dir_type is shared static state; the handlers here that open a test dialog set
            // it to 1 first, so the dialog sees that value when it is built.
            var.dir_type = 1;
        }
        private void bmbutton1_Click(object sender, EventArgs e)
        {
            var.dir_type = 1;
        }
        private void bmbutton2_Click(object sender, EventArgs e)
        {
           
        }
        private void bmbutton3_Click(object sender, EventArgs e)
        {
            var.dir_type = 1;
            // The three NBR buttons share one dialog class and differ only in the number passed to
            // it: 3 here, 2 for button 4 and 1 for button 7.
            NBR nbr = new NBR(3);
            nbr.ShowDialog();
            nbr = null;
        }
        private void bmbutton4_Click(object sender, EventArgs e)
        {
            var.dir_type = 1;
            NBR nbr = new NBR(2);
            nbr.ShowDialog();
            nbr = null;
        }
        private void bmbutton5_Click(object sender, EventArgs e)
        {
        }
        private void bmbutton6_Click(object sender, EventArgs e)
        {
            var.dir_type = 1;   
            SELoss seloss = new SELoss();
            seloss.ShowDialog();
            seloss = null;        
        }
        private void bmbutton7_Click(object sender, EventArgs e)
        {
            var.dir_type = 1;
            NBR nbr = new NBR(1);
            nbr.ShowDialog();
            nbr = null;
        }
        private void bmbutton8_Click(object sender, EventArgs e)
        {
        }
        #endregion

    } // class TIRealTimeMenu

    /// <summary>
    /// Second real-time test page, reached from fb6 of the first page: a 2 by 3 grid of bitmap
    /// buttons with captions and pictures, and only Esc active.
    /// </summary>
    internal class TIRealTimeMenu2 : CommonForm
    {

        public override void RespondToMessage(int x, int y)
        {
            MessageBox.Show("menu2", "caption", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }
 

        public TIRealTimeMenu2()
        {
            Name = "TIRealTimeMenu2";
            HeadMenu.Text = txt.GetText(txt.REALTIMETESTSTR);
              
            // Unlike the first page, fb6 is disabled here, so there is no further page.
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false; 

            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new EventHandler(fb1_Click);
                      
                      
            // Buttons sit in columns at x 219 and 477 and rows at y 81, 212 and 343; each label is
            // 52 px right and 61 px down, e.g. (219, 81) gives (271, 142).
            CreateBmButton(219, 81, var.bmbimglist.Images[(int)BitmButton.TX_],
                           new EventHandler(bmbutton0_Click));
            CreateBmButton(477, 81, var.bmbimglist.Images[(int)BitmButton.IMPEDANCE],
                           new EventHandler(bmbutton1_Click));
            CreateBmButton(219, 212, var.bmbimglist.Images[(int)BitmButton.REC],
                           new EventHandler(bmbutton2_Click));
            CreateBmButton(477, 212, var.bmbimglist.Images[(int)BitmButton.ECHO],
                           new EventHandler(bmbutton3_Click));
            CreateBmButton(219, 343, var.bmbimglist.Images[(int)BitmButton.TELEPHONE],
                           new EventHandler(bmbutton4_Click));
            CreateBmButton(477, 343, var.bmbimglist.Images[(int)BitmButton.NONE_BUTT],
                           new EventHandler(bmbutton5_Click));
            
                                      
            CreateLabel("l1", 14f, txt.TRANSMITTERSTR, 1, 271, 142);
            CreateLabel("l2", 14f, txt.IMPEDANCESTR, 1, 529, 142);
            CreateLabel("l3", 14f, txt.SEL_RECEIVERSTR, 1, 271, 273); 
            CreateLabel("l4", 14f, txt.ECHOTESTSTR, 1, 529, 273);
            CreateLabel("l5", 14f, txt.WBRECEIVERSTR, 1, 271, 404);
            CreateLabel("l6", 14f, txt.TELEPHONESTR, 1, 529, 404);
                       
                           
            CreatePicFromFile("pic1", "tx_l1.bmp", 294, 49);
            CreatePicFromFile("pic2", "rx_tx_l1.bmp", 541, 49);
            CreatePicFromFile("pic3", "rx_l1.bmp", 294, 178);
            CreatePicFromFile("pic4", "rx_tx_l1.bmp", 541, 178);
            CreatePicFromFile("pic5", "rx_l1.bmp", 294, 309);
            CreatePicFromFile("pic6", "rx_tx_l1.bmp", 541, 309);
        }

        #region draw


        #endregion

        #region button handlers

        /// <summary>
        /// fbXClick handles the click of the function button with the same number
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            // Same close sequence as on the first page: dispose the inherited timer, then end the
            // modal dialog.
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        private void bmbutton0_Click(object sender, EventArgs e)
        {
            // Each of the five active buttons sets var.dir_type to 1 and then blocks in its own
            // modal dialog; the sixth button, with the NONE_BUTT image, does nothing.
            var.dir_type = 1;
            TransmitMeas transmitmeasMenu = new TransmitMeas();
            transmitmeasMenu.ShowDialog();
            transmitmeasMenu = null;
        }

        private void bmbutton1_Click(object sender, EventArgs e)
        {
            var.dir_type = 1;
            Impedance impedanceMenu = new Impedance();
            impedanceMenu.ShowDialog();
            impedanceMenu = null;
        }
        private void bmbutton2_Click(object sender, EventArgs e)
        {
            var.dir_type = 1;
            Rec recMenu = new Rec();
            recMenu.ShowDialog();
            recMenu = null;
        }

        private void bmbutton3_Click(object sender, EventArgs e)
        {
            var.dir_type = 1;
            Echo echomenu = new Echo();
            echomenu.ShowDialog();
            echomenu = null;
        }
        private void bmbutton4_Click(object sender, EventArgs e)
        {
            var.dir_type = 1;
            WbRec wbrecmenu = new WbRec();
            wbrecmenu.ShowDialog();
            wbrecmenu = null;
        }
        private void bmbutton5_Click(object sender, EventArgs e)
        {
        }

        #endregion

    } // class TIRealTimeMenu2
        
    /// <summary>
    /// Form that drives a tone output: it fills a command struct once in the constructor and sends
    /// it when started, or again when the mode changes while running; stopping sends the base
    /// MeasCmd instead.
    /// </summary>
    internal class ToneGenerator : BrMeasForm
    {
        /// <summary>
        /// false means continuous mode and true means alternating; the field starts false, which
        /// matches the cont label being the visible one at start.
        /// </summary>
        protected bool alter;
        
        Label cim, lb, sas, alt, cont; 
        
        /// <summary>
        /// Kept for the form's lifetime; after construction only its time field is changed, by
        /// setsound.
        /// </summary>
        CommonForm.tdrtonecmdstruct tcmd = new tdrtonecmdstruct();

        public ToneGenerator():base()
        {
            Name = "ToneGenerator";
            HeadMenu.Text = txt.GetText(txt.TONEGENSTR);
            
            cim = CreateLabel("a", 14f, txt.TONEGENERATIONSTR, 1, 334, 64);
            // The inherited save, print-screen and help buttons are hidden on this form.
            saveButton.Visible = false;
            prnscrButton.Visible = false;
            lb = CreateLabel("a", 22f, txt.LEVEL_BLOCKEDSTR, 1, 334, 144);
            lb.ForeColor = Const.COLORFAIL;
            sas = CreateLabel("a", 14f, txt.START_WITHSTSPSTR, 1, 334, 354);
            helpButton.Visible = false;
            
            setbutton(fb2, txt.GetText(txt.CONTINUOUSSTR));
            fb2.Click += new EventHandler(fb2_Click);
            setbutton(fb4, txt.GetText(txt.ALTERNATINGSTR));
            fb4.Click += new EventHandler(fb4_Click);
            
            // alt and cont share the position (334, 224); fb2 and fb4 always leave exactly one of
            // them visible.
            alt = CreateLabel("a", 14f, txt.ALTERNATINGSTR, 1, 334, 224);
            cont = CreateLabel("b", 14f, txt.CONTINUOUSSTR, 1, 334, 224);
            alt.Visible = false;
            
            ValidRes = false;
            
            // size holds the marshalled byte length of the struct, filled before any send; the
            // remaining fields are sent exactly as set here.
            tcmd.size = (short)Marshal.SizeOf(tcmd);
            tcmd.cmd = 19;
            tcmd.freq1 = 800;
            tcmd.freq2 = 880;
            tcmd.time = 0;
            tcmd.port= 0;
        }

        /// <summary>
        /// MeasRunning is flipped only after the branch, so inside it the value still shows the
        /// state before the click: a running tone is stopped and the blocked-level and start
        /// prompts come back, while a stopped one hides them and sends the tone command.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            if (MeasRunning)
            {
                startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
                StopMeas();
                lb.Visible = true;
                sas.Visible = true;
            }
            else
            {
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                lb.Visible = false;
                sas.Visible = false;
                setsound();
            }
            MeasRunning = !MeasRunning;
        }

        /// <summary>
        /// Alternating mode sends time = DELVERYSHORT and continuous mode sends 0; the same tcmd
        /// instance is sent every time.
        /// </summary>
        private void setsound()
        {
            if (alter)
            {
                tcmd.time = DELVERYSHORT;
            }
            else
            {
                tcmd.time = 0;
            }
            SendMeasCmd(tcmd);
        }

        /// <summary>
        /// Stops by sending the base form's MeasCmd with cmd set to 1, not tcmd.
        /// </summary>
        public override void StopMeas()
        {
            MeasCmd.cmd = 1;
            SendMeasCmd(MeasCmd);
        }
        
        /// <summary>
        /// Switching mode while running resends the command at once; when stopped, only the labels
        /// change and the mode takes effect at the next start.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            alter = false;
            alt.Visible = alter;
            cont.Visible = !alter;
            if (MeasRunning)
            {
                setsound();
            }
        }

        private void fb4_Click(object sender, EventArgs e)
        {
            alter = true;
            alt.Visible = alter;
            cont.Visible = !alter;
            if (MeasRunning)
            {
                setsound();
            }
        }
                 
    } // class ToneGenerator

    /// <summary>
    /// Loop-resistance measurement: it starts bridge measurements, receives results through
    /// RespondToMessage, shows each value as text and as an indicator on a scale, and keeps a user
    /// limit that feeds the beep setting.
    /// </summary>
    internal class RloopMeas : BrMeasForm
    {
        /// <summary>
        /// Records whether the beep is on; it starts false, matching the tone label that shows Off.
        /// </summary>
        protected bool ton;
        
        PictureBox scale, scindi;
        Label measstat, measstat2, limit, tone, res, res2;
        
        /// <summary>
        /// Limit in ohms, shown on the limit label and copied into BridgeCmd.beep when the tone is
        /// switched on.
        /// </summary>
        protected int limm = 600;
        
        protected float z = 600;

        public RloopMeas():base()
        {
            Name = "rloop";
            
            fb2.Text = txt.GetText(txt.LIMITSTR);
            fb2.Click += new EventHandler(fb2_Click);
            fb2.Enabled = true;
            fb3.Text = txt.GetText(txt.TONESTR);
            fb3.Click += new EventHandler(fb3_Click);
            fb3.Enabled = true;
            
            // The scale starts at x 32 and is 601 px wide; the indicator picture starts at x 24,
            // the same offset ShowRes adds back when it moves the picture.
            scale = CreateScale(32, 160, 601, 12, 5, 0, 10, -1);
            scindi = CreatePicFromFile("sc1indi", "mutato.bmp", 24, 160);
            scale.Visible = true;
            scindi.Visible = false;
            
            measstat = CreateLabel("msa", 14f, txt.START_WITHSTSPSTR, 1, 334, 354);
            measstat2 = CreateLabel("msb", 14f, txt.JOIN_ABSTR, 1, 334, 324);
            limit = CreateLabel("msa", 16f, txt.OHMSTR, 1, 202, 414);
            limit.Text = limm.ToString("0 ") + txt.GetText(txt.OHMSTR);
            SetLabelSize(limit);
            limit.Visible = true;
            
            tone = CreateLabel("msb", 16f, txt.OFF_STR, 1, 334, 414);
            
            res = CreateLabel1("res", 16f, txt.GetText(txt.RLSTR),2,334,234);
            res2 = CreateLabel1("res2", 16f, "", 0, 336, 234);
            
            // Binds the bridge command to MsgWin's window handle before any measurement can be
            // started.
            InitBridgeCmd(MsgWin.Hwnd);
            ValidRes = false;
        }

        /// <summary>
        /// The current limit goes into var.SimpleInputInt before the dialog opens and is read back
        /// from there only when the dialog returns OK; on any other result limm and the label stay
        /// unchanged.
        /// </summary>
        private void fb2_Click(object sender, EventArgs e)
        {
            var.SimpleInputInt = limm;
            SimpleInput inp = new SimpleInput (txt.GetText(txt.LOOPRESISTANCESTR), 
                                               txt.GetText(txt.LIMITSTR), 
                                               txt.GetText(txt.OHMSTR), 
                                               true, 
                                               true, 
                                               (int)100, 
                                               (int)10000, 
                                               (int)0);
            inp.ShowDialog();
            if (inp.DialogResult == DialogResult.OK)
            {
                limm = var.SimpleInputInt;
                limit.Text = limm.ToString("00 ") + txt.GetText(txt.OHMSTR);
                SetLabelSize(limit);
            }
            inp = null;
        }
        
        /// <summary>
        /// Toggles the beep. BridgeCmd.beep takes the value of limm at the moment of the toggle, so
        /// a later limit change reaches it only after the tone is switched off and on again; while
        /// running, StartMeas resends the command with the new beep value.
        /// </summary>
        private void fb3_Click(object sender, EventArgs e)
        {
            if (ton)
            {
                ton = false;
                tone.Text = txt.GetText(txt.OFF_STR);
                BridgeCmd.beep = 0;
            }
            else
            {
                ton = true;
                tone.Text = txt.GetText(txt.ON_STR);
                BridgeCmd.beep = (short)limm;
            }
            if (MeasRunning)
            {
                StartMeas();
            }
        }

        /// <summary>
        /// BridgeCmd.sn is incremented on every send, so repeated starts, such as those from the
        /// tone key, go out with a new sn each time.
        /// </summary>
        public override void StartMeas()
        {
            BridgeCmd.sn++;
            BridgeCmd.meas = 29;
            BridgeCmd.volt = 2;
            BridgeCmd.cgain = 0;
            BridgeCmd.vgain = 1;
            SendMeasCmd(BridgeCmd);
        }

        /// <summary>
        /// Starting sets MeasRunning before StartMeas, hides the scale indicator and clears the
        /// previous result text; stopping goes through StopMeas.
        /// </summary>
        protected override void startstop_Click(object sender, EventArgs e)
        {
            if (MeasRunning)
            {
                StopMeas();
            }
            else
            {
                startstopButton.BackColor = Const.REDBUTTONCOLOR;
                MeasRunning = true;
                StartMeas();
                measstat.Text = txt.GetText(txt.MEASPROGRESSSTR);
                SetLabelSize(measstat);
                scindi.Visible = false;
                measstat2.Visible = false;
                res2.Text = "";
            }
        }

        /// <summary>
        /// StoP(false) runs first; then the button colour and the prompts return to their idle
        /// look.
        /// </summary>
        public override void StopMeas()
        {
            StoP(false);
            startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
            measstat.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(measstat);
            measstat2.Visible = true;
        }

        /// <summary>
        /// The message arguments are not used; a result is shown only when LoadBridgeRes returns
        /// non-zero.
        /// </summary>
        public override void RespondToMessage(int wparam, int lparam)
        {
            if (LoadBridgeRes() != 0)
            {
                ShowRes();
            }
        }

        /// <summary>
        /// Uses the absolute value of a1/a2 as the result. Below LOOPMAX the value is scaled by
        /// 1/1000 and mapped to x = 600 - 60 * value, clamped at 0, then shifted by 24: 2500 gives
        /// 2.5, 600 - 150 = 450, so x is 474; 12000 gives -120, so x is 24. At or above LOOPMAX the
        /// indicator is hidden, but the text still shows the value.
        /// </summary>
        private void ShowRes()
        {
            float res = Math.Abs(BridgeRes.a1 / BridgeRes.a2);
            // res is passed by reference, so whatever NANtest leaves in it is used for both the
            // text and the indicator position.
            NANtest(ref res);
            res2.Text = displayohm(res);
            if (res < LOOPMAX)
            {
                res /= 1000f;
                res = 600f - res * 60;
                int ind;
                // The cast truncates toward zero, so a value between -1 and 0 becomes 0, goes to
                // the else branch and still lands at 24.
                if ((int)res < 0)
                {
                    ind = 24;
                }
                else
                {
                    ind = (int)res + 24;
                }
                scindi.Location = new Point(ind, 160);
                scindi.Visible = true;
            }
            else
            {
                scindi.Visible = false;
            }
            SetLabelSize(res2);
        }
           
    } // class RloopMeas


    /// <summary>
    /// Menu of standard line systems for the automatic single-ended test. In spectrum-calc mode it
    /// also offers reference results from memory or from a drive, and it closes itself after any
    /// choice.
    /// </summary>
    internal class AutoSingleEndMenu : CommonForm
    {

        /// <summary>
        /// Created only when the menu is built in spectrum-calc mode; handlers dispose it only when
        /// AutoTestData.spectrcalc is set, and the constructor sets that from the same flag.
        /// </summary>
        private System.Windows.Forms.Timer pendrivetimer;
        
        private System.Windows.Forms.Button b21button;
        
        //=== Konstruktor  ==================================================================
        public AutoSingleEndMenu(bool spcalcmode)
        {
            // The mode is stored in static AutoTestData fields, so the test dialogs opened from
            // here can read it; spectrcalc_ready is reset to 0 on every construction.
            AutoTestData.spectrcalc = spcalcmode;
            AutoTestData.spectrcalc_ready = 0;
            
            Name = "AutoSingleEndMenu";
            if (!spcalcmode)
            {
                HeadMenu.Text = txt.GetText(txt.SINGLEEND_LINETESTSTR);
            }
            else
            {
                HeadMenu.Text = txt.GetText(txt.SPECTRUMANALYSERSTR);
                // pendrive keresese
                pendrivetimer = new System.Windows.Forms.Timer();
                // Polls once a second. The first tick can only run after the constructor returns,
                // so b21button is assigned by then.
                pendrivetimer.Interval = 1000;
                pendrivetimer.Tick += new EventHandler(timer_Tick);
                pendrivetimer.Enabled = true;
            }
            
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new EventHandler(fb1_Click);
                                    
            // Text buttons form columns at x 119, 251 and 383 and rows 63 px apart (y 137, 200,
            // 263, 326), each 103 by 60 px.
            CreateTxtButton("b1", txt.VDSL2PLUSSTR, 119,  137, 103, 60, new EventHandler(b0_Click));
            CreateTxtButton("b1", txt.ADSL2PLUSSTR, 251,  137, 103, 60, new EventHandler(b1_Click));
            CreateTxtButton("b2", txt.SHDSLSTR, 383, 137, 103, 60, new EventHandler(b2_Click));
            
            // Added only outside spectrum-calc mode and only when a local system type is
            // configured; its text puts the system name on one line and the systems caption on the
            // next.
            if (!spcalcmode && var.options.LocalSystems != var.LocalSystemsType.None)
            {	
                // lokalis kapcsolatok menu
                CreateTxtButton1("b3", var.options.LocalSystemName+ "\n" + txt.GetText(txt.SYSTEMSSTR), 575, 137, 103, 60, new EventHandler(b3_Click));
            }
            
            
            CreateTxtButton("b0", txt.GOMBVDSL_POTSSTR, 119,  200, 103, 60, new EventHandler(b4_Click));
            CreateTxtButton("b5", txt.ADSL2STR, 251,  200, 103, 60, new EventHandler(b5_Click));
            CreateTxtButton("b6", txt.HDSLSTR, 383,  200, 103, 60, new EventHandler(b6_Click));
            
            CreateTxtButton("b4", txt.GOMBVDSL_ISDNSTR, 119,  263, 103, 60, new EventHandler(b7_Click));
            CreateTxtButton("b8", txt.ADSLSTR, 251,  263, 103, 60, new EventHandler(b8_Click));
            
            CreateTxtButton("b7", txt.VDSL1STR, 119, 326, 103, 60, new EventHandler(b9_Click));
            
            CreateLabel("l1", 14f, txt.STANDARD_SYSTEMSSTR, 1, 322, 104);           
                       
            // The two reference-result buttons take the column at x 550, near where the
            // local-systems button sits, which is never created in this mode.
            if (AutoTestData.spectrcalc)
            {
                CreateTxtButton("b20", txt.REFRESULTFROMMEMORYSTR, 550, 137, 200, 60, new EventHandler(b20_Click));

                b21button = CreateTxtButton("b21", txt.REFRESULTFROMUSBSTR, 550, 200, 200, 60, new EventHandler(b21_Click));

            }            
        }

        #region button handlers

        /// <summary>
        /// fbXClick handles the click of the function button with the same number
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            // pendrivetimer exists only in spectrum-calc mode, so it is disposed only under this
            // check.
            if (AutoTestData.spectrcalc) 
            {pendrivetimer.Dispose();}
                
            timer1.Dispose();

            DialogResult = DialogResult.Cancel;
        }
        
        
       
        /// <summary>
        /// Each system button opens its test dialog with a code number and waits for it. In
        /// spectrum-calc mode the menu then disposes both timers and closes; in normal mode it
        /// stays open for another choice.
        /// </summary>
        private void b0_Click(object sender, EventArgs e)
        {
            AutoVDSL autovdslmenu = new AutoVDSL(114);
            autovdslmenu.ShowDialog();
            autovdslmenu = null;
            
            if (AutoTestData.spectrcalc) 
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }
        }
        private void b1_Click(object sender, EventArgs e)
        {
            AutoADSL autoadslMenu = new AutoADSL(106);
            autoadslMenu.ShowDialog();
            autoadslMenu = null;
            
            if (AutoTestData.spectrcalc) 
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }            
        }
        private void b2_Click(object sender, EventArgs e)
        {
            AutoHDSL autohdslMenu = new AutoHDSL(107);
            autohdslMenu.ShowDialog();
            autohdslMenu = null;
            
            if (AutoTestData.spectrcalc) 
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }            
        }
        /// <summary>
        /// Only the DT local system type opens a dialog; any other configured type makes this
        /// button do nothing.
        /// </summary>
        private void b3_Click(object sender, EventArgs e)
        {                       
            if (var.options.LocalSystems == var.LocalSystemsType.DT)
            {
                DTSystems dts = new DTSystems();
                dts.ShowDialog();
                dts = null;
            }
        }
        private void b4_Click(object sender, EventArgs e)
        {
            AutoVDSL autovdslmenu = new AutoVDSL(101);
            autovdslmenu.ShowDialog();
            autovdslmenu = null;
            
            if (AutoTestData.spectrcalc) 
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }            
        }
        private void b5_Click(object sender, EventArgs e)
        {
            AutoADSL autoadslMenu = new AutoADSL(105);
            autoadslMenu.ShowDialog();
            autoadslMenu = null;
            
            if (AutoTestData.spectrcalc) 
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }            
        }          
        private void b6_Click(object sender, EventArgs e)
        {
            AutoHDSL autohdslMenu = new AutoHDSL(108);
            autohdslMenu.ShowDialog();
            autohdslMenu = null;
            
            if (AutoTestData.spectrcalc) 
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }            
        }           
        private void b7_Click(object sender, EventArgs e)
        {
            AutoVDSL autovdslmenu = new AutoVDSL(102);
            autovdslmenu.ShowDialog();
            autovdslmenu = null;
            
            if (AutoTestData.spectrcalc) 
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }            
        }
        private void b8_Click(object sender, EventArgs e)
        {
            AutoADSL autoadslMenu = new AutoADSL(104);
            autoadslMenu.ShowDialog();
            autoadslMenu = null;
            
            if (AutoTestData.spectrcalc) 
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }            
        }          
        private void b9_Click(object sender, EventArgs e)
        {
            AutoVDSL autovdslmenu = new AutoVDSL(103);
            autovdslmenu.ShowDialog();
            autovdslmenu = null;
            
            if (AutoTestData.spectrcalc) 
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }            
        }

        private void b10_Click(object sender, EventArgs e)
        {
            TIAutoSingleEndMenu tiautosingleendmenu = new TIAutoSingleEndMenu();
            tiautosingleendmenu.ShowDialog();
            tiautosingleendmenu = null;
   
            if (AutoTestData.spectrcalc) 
            {
                pendrivetimer.Dispose();
                timer1.Dispose();
                DialogResult = DialogResult.Cancel;
            }            

        }        
        
        /// <summary>
        /// StoreMenu.filename is static and is cleared before StoreMenuInit; if it is still empty
        /// afterwards, the handler returns and the menu stays open. Otherwise spectrcalc_ready
        /// becomes 2, both timers are disposed and the menu closes, with var.dir_filename set to
        /// the name plus .res.
        /// </summary>
        private void b20_Click(object sender, EventArgs e)
        {
            StoreMenu storemenu = new StoreMenu(31);
            StoreMenu.filename = "";
            storemenu.StoreMenuInit();
            var.dir_filename = StoreMenu.filename + ".res";	
            storemenu = null;
            if (StoreMenu.filename == "")
            {return;}
            
            pendrivetimer.Dispose();
            AutoTestData.spectrcalc_ready = 2;
            timer1.Dispose();
            
            DialogResult = DialogResult.Cancel;
        }


        /// <summary>
        /// Same sequence as b20_Click, but StoreMenu is built with 32 instead of 31.
        /// </summary>
        private void b21_Click(object sender, EventArgs e)
        {
            StoreMenu storemenu = new StoreMenu(32);
            StoreMenu.filename = "";
            storemenu.StoreMenuInit();
            var.dir_filename = StoreMenu.filename + ".res";
            storemenu = null;
            if (StoreMenu.filename == "")
            {return;}

            AutoTestData.spectrcalc_ready = 2;
            pendrivetimer.Dispose();
            timer1.Dispose();
            
            DialogResult = DialogResult.Cancel;
        }
        
        /// <summary>
        /// Sets the b21 button's enabled state to the result of var.Check_Pendrive() on each 1000
        /// ms tick, so the button follows that check while the menu is open.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            b21button.Enabled = var.Check_Pendrive();
        }

        #endregion
    }
}
