/*
 * Builds a help-topic picker for single-ended measurements. Each cell is a grid of image button,
 * caption label and a picture above it, and clicking a button opens a modal HelpDisp for one fixed
 * help key. The constructor lays everything out once from var.options. The first two rows are
 * always created, while the third row's echo, telephone and loss-estimation cells exist only when
 * GFast is off. Echo, telephone, loss estimation, interruption and spectrogram each show either a
 * live button or a grayed copy with no click handler, chosen by their own option flag. Of fb1 to
 * fb6 only fb1 is enabled; it disposes timer1 and sets DialogResult to Cancel.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    public class HelpMenu0 : CommonForm
    {

        public HelpMenu0()
        {
            this.Name = "HelpMenu0";

            // Of the six inherited function keys only fb1 stays usable: it gets its text from txt
            // and a handler that closes the form.
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;

            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new EventHandler(this.fb1_Click);

            this.HeadMenu.Text = txt.GetText(txt.HELP_SINGLESTR);
            // Grid layout: button columns at x = 24, 186, 348, 510 and 672 (step 162), and rows at
            // y = 81, 212 and 343 (step 131). Each caption sits 51 px right of and 57 px below its
            // button, e.g. 24 + 51 = 75 and 81 + 57 = 138. The picture sits above the button at a
            // smaller y.
            CreateBmButton(24,81, var.bmbimglist.Images[56],new EventHandler(bmbutton0_Click) );
            CreateLabel("l1", 14, txt.TRANSMITTERSTR, 1, 75, 138);
            CreatePicFromFile("pic1", "tx_l1.bmp", 99, 47);
            
            CreateBmButton(186,81, var.bmbimglist.Images[51],new EventHandler(bmbutton1_Click) );
            CreateLabel("l2", 14, txt.SEL_RECEIVERSTR, 1, 237, 138);
            CreatePicFromFile("pic2", "rx_l1.bmp", 261, 47);

            CreateBmButton(348,81, var.bmbimglist.Images[52],new EventHandler(bmbutton2_Click) );
            CreateLabel("l3", 14, txt.WBRECEIVERSTR, 1, 399, 138);
            CreatePicFromFile("pic3", "rx_l1.bmp", 423, 47);

            CreateBmButton(510,81, var.bmbimglist.Images[47],new EventHandler(bmbutton3_Click) );        
            CreateLabel("l4", 14, txt.WBNOISESTR, 1, 561, 138);
            CreatePicFromFile("pic4", "rx_l1.bmp", 585, 47);

            CreateBmButton(672,81, var.bmbimglist.Images[46],new EventHandler(bmbutton4_Click) );        
            CreateLabel("l5", 14, txt.IMPNOISESTR, 1, 722, 138);
            CreatePicFromFile("pic5", "rx_l1.bmp", 747, 47);

            CreateBmButton(24,212, var.bmbimglist.Images[17],new EventHandler(bmbutton5_Click) );       
            CreateLabel("l6", 14, txt.UNBALANCESTR, 1, 75, 269);
            CreatePicFromFile("pic6", "rx_tx_l1.bmp", 99, 178);

            // The NEXT cell draws two pictures side by side above its button, tx_l2.bmp at 194 and
            // rx_l1.bmp at 261, instead of the single picture most cells use.
            CreateBmButton(186,212, var.bmbimglist.Images[45],new EventHandler(bmbutton6_Click) );        
            CreateLabel("l7", 14, txt.NEXTSTR, 1, 237, 269);
            CreatePicFromFile("pic7", "tx_l2.bmp", 194, 178);
            CreatePicFromFile("pic8", "rx_l1.bmp", 261, 178);

            CreateBmButton(348,212, var.bmbimglist.Images[54],new EventHandler(bmbutton7_Click) );        
            CreateLabel("l8", 14, txt.SPECTRUMSTR, 1, 399, 269);
            CreatePicFromFile("pic9", "rx_l1.bmp", 412, 178);

            CreateBmButton(510,212, var.bmbimglist.Images[43],new EventHandler(bmbutton8_Click) );       
            CreateLabel("l9", 14, txt.IMPEDANCESTR, 1, 561, 269);
            CreatePicFromFile("pic10", "rx_tx_l1.bmp", 574, 178);

            CreateBmButton(672,212, var.bmbimglist.Images[50],new EventHandler(bmbutton9_Click) );         
            CreateLabel("l0", 14, txt.RETLOSSSTR, 1, 722, 269);
            CreatePicFromFile("pic11", "rx_tx_l1.bmp", 736, 178);

            // With GFast set, the echo, telephone and loss-estimation cells are not created at
            // all, not even grayed, so those third-row slots stay empty.
            if (!var.options.GFast)
            {
                if (var.options.VFPackage)
                {
                    CreateBmButton(24, 343, var.bmbimglist.Images[42], new EventHandler(bmbutton10_Click));
                    CreateLabel("l11", 14, txt.ECHOTESTSTR, 1, 75, 400);
                    CreatePicFromFile("pic12", "rx_tx_L1.bmp", 99, 309);
                }
                else
                {
                    // Disabled variant: a static picture of the grayed button bitmap is drawn at
                    // the button's position and the caption is recolored to LGRAYLINECOLOR. The
                    // item stays visible but nothing is clickable there.
                    CreatePicFromFile("pic12", "rx_tx_L1s.bmp", 99, 309);
                    CreatePicFromFile("pic12s", "bmbs\\bmb42s.bmp", 24, 343);

                    Label l  = CreateLabel("l11", 14, txt.ECHOTESTSTR, 1, 75, 400);
                    l.ForeColor = Const.LGRAYLINECOLOR;
                }

                // The enabled and disabled branches of each flag use the same coordinates, so the
                // grid keeps its shape whichever way the option is set.
                if (var.options.ActiveBridge)
                {
                    CreateBmButton(672, 343, var.bmbimglist.Images[55], new EventHandler(bmbutton14_Click));
                    CreateLabel("l15", 14, txt.TELEPHONESTR, 1, 722, 400);
                    CreatePicFromFile("pic17", "rx_tx_l1.bmp", 736, 309);
                }
                else
                {
                    CreatePicFromFile("pic17", "rx_tx_l1s.bmp", 736, 309);
                    CreatePicFromFile("pic17", "bmbs\\bmb55s.bmp", 672, 343);

                    Label l = CreateLabel("l15", 14, txt.TELEPHONESTR, 1, 722, 400);
                    l.ForeColor = Const.LGRAYLINECOLOR;
                }

                if (var.options.Selt)
                {
                    CreateBmButton(510, 343, var.bmbimglist.Images[44], new EventHandler(bmbutton13_Click));
                    CreateLabel("l14", 14, txt.LOSS_ESTIMSTR, 1, 561, 400);
                    CreatePicFromFile("pic16", "rx_tx_l1.bmp", 574, 309);
                }
                else
                {
                    CreatePicFromFile("pic16", "rx_tx_l1s.bmp", 574, 309);
                    CreatePicFromFile("pic16", "bmbs\\bmb44s.bmp", 510, 343);

                    Label l = CreateLabel("l14", 14, txt.LOSS_ESTIMSTR, 1, 561, 400);
                    l.ForeColor = Const.LGRAYLINECOLOR;
                }
            }

            // Interruption and spectrogram are built outside the GFast check, so in every mode
            // they fill columns 186 and 348 of the third row, live or grayed.
            if (var.options.Interruption)
            {
                CreateBmButton(186, 343, var.bmbimglist.Images[36], new EventHandler(bmbutton11_Click));
               CreateLabel("l12", 14, txt.INTERRUPTIONSTR, 1, 237, 400);
                CreatePicFromFile("pic13", "tx_l2.bmp", 194, 309);
                CreatePicFromFile("pic14", "rx_l1.bmp", 261, 309);
            }
           else 
            {
                CreatePicFromFile("pic14", "bmbs\\bmb36s.bmp", 186, 343);
                CreatePicFromFile("pic13", "tx_l2s.bmp", 194, 309);
                CreatePicFromFile("pic14", "rx_l1s.bmp", 261, 309);

                Label l = CreateLabel("l12", 14, txt.INTERRUPTIONSTR, 1, 237, 400);
                l.ForeColor = Const.LGRAYLINECOLOR;
            }

            if (var.options.Spectrogram)
            {
                CreateBmButton(348, 343, var.bmbimglist.Images[53], new EventHandler(bmbutton12_Click));
                CreateLabel("l13", 14, txt.SPECTROGRAMSTR, 1, 399, 400);
                CreatePicFromFile("pic15", "rx_l1.bmp", 412, 309);
            }
           else 
            {
                CreatePicFromFile("pic15", "rx_l1s.bmp", 412, 309);
                CreatePicFromFile("pic15", "bmbs\\bmb53s.bmp", 348, 343);

                Label l = CreateLabel("l13", 14, txt.SPECTROGRAMSTR, 1, 399, 400);
                l.ForeColor = Const.LGRAYLINECOLOR; 
            }

        }

        /// <summary>
        /// Disposes the inherited timer1 first, then sets DialogResult to Cancel, which in WinForms
        /// closes a form that was opened with ShowDialog.
        /// </summary>
        private void fb1_Click(Object sender, EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;

        }
        /// <summary>
        /// Each button handler builds a HelpDisp with a fixed help key and shows it modally, so
        /// this menu waits until it is closed. It then drops the local reference.
        /// </summary>
        private void bmbutton0_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("tx_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
            
        }

        /// <summary>
        /// The selective receiver and wideband receiver buttons both use the "rx_hlp" key, so they
        /// open the same help content.
        /// </summary>
        private void bmbutton1_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("rx_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;

        }

        private void bmbutton2_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("rx_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;

            
         
        }

        private void bmbutton3_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("wb_noise_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;

        }

        private void bmbutton4_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("imp_noise_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;

        }

        private void bmbutton5_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("lcl_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
     

        }

        private void bmbutton6_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("next_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
    
        }

        private void bmbutton7_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("spectrum_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
      

        }

        private void bmbutton8_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("z_rl_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
       
        }
        /// <summary>
        /// Impedance and return loss share the "z_rl_hlp" key with bmbutton8_Click.
        /// </summary>
        private void bmbutton9_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("z_rl_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;

        }

        /// <summary>
        /// Reachable only when GFast is off and VFPackage is set, the one case in which its button
        /// is created.
        /// </summary>
        private void bmbutton10_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("echo_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
     
       
        }

        /// <summary>
        /// Wired only when Interruption is set; otherwise that cell is a grayed picture.
        /// </summary>
        private void bmbutton11_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("interr_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
     
        }

        private void bmbutton12_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("spectrogr_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        
        }

        /// <summary>
        /// Reachable only when GFast is off and Selt is set.
        /// </summary>
        private void bmbutton13_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("send_loss_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
      
        }

        /// <summary>
        /// Reachable only when GFast is off and ActiveBridge is set.
        /// </summary>
        private void bmbutton14_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("phone_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;

        }

    }
}
