/*
 * Lets the user choose one of five quality tests, set the far-end termination and, for two of the
 * tests, a cable length, then opens TIQualityMeas with these settings. The quality struct holds
 * the state every handler shares: mode 0 means nothing chosen, 1 to 5 come from the five image
 * buttons, termin toggles between 0 and 1, and length is in metres. Each mode button calls Clear,
 * sets the mode and calls Setup, which shows one selection marker, enables the matching function
 * keys and calls SetTermin to redraw the wiring hint. Start checks the mode and, where needed, the
 * length before opening the measurement.
 */
using System;
using System.Windows.Forms;
using DorroDor;

namespace DorroDor
{
    class TIQualityStart : TI
    {
        /// <summary>
        /// All fields start at 0, so until a mode button is pressed, start only shows the
        /// no-function message.
        /// </summary>
        public CommonForm.All_In_Onestruct quality = new CommonForm.All_In_Onestruct();

        Label termin;
        Label info;

        PictureBox iso;
        PictureBox res;
        PictureBox volt;
        PictureBox capac;
        PictureBox auto;

        /// <summary>
        /// These three pictures share one position, so SetTermin hides all of them and then shows
        /// at most one.
        /// </summary>
        PictureBox aclose;
        PictureBox mclose;
        PictureBox aopen;

        PictureBox block1;
        PictureBox block2;
//-------------------------------------------------------------------------------------------------


        public TIQualityStart()
            : base()
        {
            Name = "TIQualityStart";
            prnscrButton.Visible = true;
            helpButton.Visible = true;
            startstopButton.Visible = true;
            escButton.Visible = true;

            fb1.Enabled = false;
            fb5.Enabled = true;

            fb1.Text = txt.GetText(txt.LENGTHSTR);
            fb5.Text = txt.GetText(txt.ELC30STR);

            fb1.Click += new EventHandler(fb1_Click);
            fb5.Click += new EventHandler(fb5_Click);

            quality.length = 0;
            quality.termin = 0;
            quality.mode = 0;

            // From left to right the buttons set modes 1 to 5: resistance, insulation,
            // capacitance, voltages and automatic, matching the labels placed below them at the
            // same 119-pixel spacing.
            CreateBmButton(40, 85, var.bmbimglist.Images[30], new EventHandler(bmbutton0_Click));
            CreateBmButton(159, 85, var.bmbimglist.Images[22], new EventHandler(bmbutton1_Click));
            CreateBmButton(278, 85, var.bmbimglist.Images[18], new EventHandler(bmbutton2_Click));
            CreateBmButton(397, 85, var.bmbimglist.Images[33], new EventHandler(bmbutton3_Click));
            CreateBmButton(516, 85, var.bmbimglist.Images[28], new EventHandler(bmbutton4_Click));

            CreateLabel("l2", 14, txt.RESISTANCESTR, 1, 89, 150);
            CreateLabel("l1", 14, txt.INSULATION_STR, 1, 208, 150);
            CreateLabel("l3", 14, txt.CAPACITANCESTR, 1, 327, 150);
            CreateLabel("l4", 14, txt.VOLTAGESSTR, 1, 446, 150);
            CreateLabel("l4", 14, txt.AUTOMATICSTR, 1, 565, 150);

            length = CreateLabel("l6", 14, txt.EMPTY_BUTTON_2STR, 1, 75, 412);
            termin = CreateLabel("l8", 14, txt.EMPTY_BUTTON_2STR, 1, 337, 340);
            info = CreateLabel("l5", 14, txt.SELECTSTR, 1, 337, 368);

            res = CreatePicFromFile("p1", "bridge\\ti_selected.bmp", 81, 65);
            iso = CreatePicFromFile("p2", "bridge\\ti_selected.bmp", 201, 65);
            capac = CreatePicFromFile("p3", "bridge\\ti_selected.bmp", 319, 65);
            volt = CreatePicFromFile("p4", "bridge\\ti_selected.bmp", 438, 65);
            auto = CreatePicFromFile("p5", "bridge\\ti_selected.bmp", 557, 65);

            aclose = CreatePicFromFile("p5", "bridge\\ti_block_zárva.bmp", 454, 184);
            aopen = CreatePicFromFile("p5", "bridge\\ti_block_nyitva.bmp", 454, 184);
            mclose = CreatePicFromFile("p5", "bridge\\ti_block_short.bmp", 454, 184);
            block1 = CreatePicFromFile("p5", "bridge\\ti_block.bmp", 112, 184);
            block2 = CreatePicFromFile("p5", "bridge\\ti_block_2.bmp", 112, 184);

            // Clear disables fb5 again, so the termination key stays off until a mode is chosen;
            // with mode 0, SetTermin only hides the three wiring pictures.
            Clear();
            SetTermin();
        }
//-------------------------------------------------------------------------------------------------


        void Clear()
        {
            iso.Visible = false;
            res.Visible = false;
            capac.Visible = false;
            volt.Visible = false;
            auto.Visible = false;

            aclose.Visible = false;
            mclose.Visible = false;
            aopen.Visible = false;

            fb2.Enabled = false;
            fb5.Enabled = false;

            // Switching mode always drops a length entered earlier, so it must be entered again
            // for modes 2 and 5; termin is not reset and carries over.
            quality.length = 0;
            length.Text = txt.GetText(txt.EMPTY_BUTTON_2STR);
            SetLabelSize(length);
        }
//-------------------------------------------------------------------------------------------------

        void Setup()
        {
            // Modes 2 and 5 need a length, so only they enable fb1 and fb2 and show the
            // undefined-length text; mode 5 also disables the termination key. A value outside 1
            // to 5 changes no key or marker.
            switch (quality.mode)
            {
                case 1:
                    fb1.Enabled = false;
                    fb5.Enabled = true;
                    res.Visible = true;
                    break;

                case 2:
                    fb1.Enabled = true;
                    fb2.Enabled = true;
                    fb5.Enabled = true;
                    length.Text = txt.GetText(txt.INDEFINITOSTR);
                    SetLabelSize(length);
                    iso.Visible = true;
                    break;

                case 3:
                    fb1.Enabled = false;
                    fb5.Enabled = true;
                    capac.Visible = true;
                    break;

                case 4:
                    fb1.Enabled = false;
                    fb5.Enabled = true;
                    volt.Visible = true;
                    break;

                case 5:
                    fb1.Enabled = true;
                    fb2.Enabled = true;
                    fb5.Enabled = false;
                    length.Text = txt.GetText(txt.INDEFINITOSTR);
                    SetLabelSize(length);
                    auto.Visible = true;
                    break;
            }

            // Runs for every mode value, replacing the select prompt or an earlier no-function
            // message.
            info.Text = txt.GetText(txt.START_WITHSTSPSTR);
            SetLabelSize(info);
            SetTermin();
        }
//-------------------------------------------------------------------------------------------------

        void SetTermin()
        {
            // Traced cases: with termin 0, mode 1 shows aclose and modes 2 to 4 show aopen; with
            // termin 1, mode 1 shows mclose and the ABG join text, and modes 2 to 4 show the
            // open-far-end text with no picture.
            aclose.Visible = false;
            mclose.Visible = false;
            aopen.Visible = false;

            if (quality.termin == 0)
            {
                if (quality.mode > 0)
                {
                    termin.Text = txt.GetText(txt.JOIN_SLAVESTR);
                    SetLabelSize(termin);
                }
                if ((quality.mode == 2) || (quality.mode == 3) || (quality.mode == 4))
                {
                    aopen.Visible = true;
                }
                if (quality.mode == 1)
                {
                    aclose.Visible = true;
                }
            }
            if (quality.termin == 1)
            {
                if ((quality.mode == 2) || (quality.mode == 3) || (quality.mode == 4))
                {
                    termin.Text = txt.GetText(txt.OPENFARENDSTR);
                    SetLabelSize(termin);
                }
                if (quality.mode == 1)
                {
                    termin.Text = txt.GetText(txt.JOIN_ABGSTR);
                    SetLabelSize(termin);
                    mclose.Visible = true;
                }
            }
            // This runs after the termin checks and overrides them, so mode 5 shows the slave join
            // text and aopen whatever termin holds.
            if (quality.mode == 5)
            {
                termin.Text = txt.GetText(txt.JOIN_SLAVESTR);
                SetLabelSize(termin);
                aopen.Visible = true;
            }
        }
//-------------------------------------------------------------------------------------------------

        void fb1_Click(object sender, EventArgs e)
        {
            SimpleInput simpleInput;

            // The entered number is not returned by the dialog but read from var.SimpleInputInt
            // after it closes.
            simpleInput = new SimpleInput(txt.GetText(txt.TESTNEWINSTALLSTR), txt.GetText(txt.LENGTHSTR), txt.GetText(txt.METERSTR),
            true, false, 0, 9999, 0);

            DialogResult dres;

            dres = simpleInput.ShowDialog();
            simpleInput = null;

            // Cancel leaves quality.length and its label as they were.
            if (dres == DialogResult.Cancel)
                return;

            // Narrowed to short; an entry of 250 shows "250  m ", while 0 shows the
            // undefined-length text and start will then refuse modes 2 and 5.
            quality.length = (short)var.SimpleInputInt;

            if (quality.length > 0)
            {
                length.Text = var.SimpleInputInt.ToString() + "  m ";
                SetLabelSize(length);
            }
            else
            {
                length.Text = txt.GetText(txt.INDEFINITOSTR);
                SetLabelSize(length);
            }

        }
//-------------------------------------------------------------------------------------------------

        void fb5_Click(object sender, EventArgs e)
        {
            // Any termin value other than 0 or 1 is left unchanged, though SetTermin still
            // redraws.
            switch (quality.termin)
            {
                case 0:
                    quality.termin = 1;
                    break;
                case 1:
                    quality.termin = 0;
                    break;
            }
            SetTermin();
        }
//-------------------------------------------------------------------------------------------------


        void fb6_Click(object sender, EventArgs e)
        {
        }
//-------------------------------------------------------------------------------------------------

        void bmbutton0_Click(object sender, EventArgs e)
        {
            // Clear runs before the new mode is set, so markers and keys from the previous mode
            // are hidden first.
            Clear();
            quality.mode = 1;
            Setup();
        }
//-------------------------------------------------------------------------------------------------

        void bmbutton1_Click(object sender, EventArgs e)
        {
            Clear();
            quality.mode = 2;
            Setup();
        }
//-------------------------------------------------------------------------------------------------

        void bmbutton2_Click(object sender, EventArgs e)
        {
            Clear();
            quality.mode = 3;
            Setup();
        }
//-------------------------------------------------------------------------------------------------

        void bmbutton3_Click(object sender, EventArgs e)
        {
            Clear();
            quality.mode = 4;
            Setup();
        }
//-------------------------------------------------------------------------------------------------

        void bmbutton4_Click(object sender, EventArgs e)
        {
            Clear();
            quality.mode = 5;
            Setup();
        }
//-------------------------------------------------------------------------------------------------

        protected override void startstop_Click(object sender, EventArgs e)
        {
            // The three checks test disjoint mode values, so at most one branch runs per press.
            if (quality.mode == 0)
            {
                info.Text = txt.GetText(txt.NOFUNCTIONSTR);
                SetLabelSize(info);
            }
            if ((quality.mode == 2) || (quality.mode == 5))
            {
                // Modes 2 and 5 need a positive length; otherwise the length label shows a
                // question prompt and nothing is measured.
                if (quality.length > 0)
                {
                    TIQualityMeas qm = new TIQualityMeas(quality);
                    // ShowDialog blocks until the measurement screen closes; its constructor reads
                    // the settings.
                    qm.ShowDialog();
                    qm = null;
                }
                else
                {
                    length.Text = txt.GetText(txt.QUESTIONSTR);
                    SetLabelSize(length);
                }
            }
            if ((quality.mode == 1) || (quality.mode == 3) || (quality.mode == 4))
            {
                // Modes 1, 3 and 4 start without a length check; quality.length is then 0, because
                // Clear reset it and fb1 stays disabled in these modes.
                TIQualityMeas qm = new TIQualityMeas(quality);
                qm.ShowDialog();
                qm = null;
            }

        }
    }
}
