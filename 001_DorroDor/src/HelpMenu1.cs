/*
 * Builds the end-to-end help menu from measurement groups, each a line picture flanked by a Tx
 * image button and an Rx image button 182 px to its right, with Tx, Rx and title labels. Both
 * buttons of a group call the same handler, which opens a modal HelpDisp for that group's help
 * key. The four corner groups are live when GFast is off and VFPackage is set, grayed when both
 * are off, and absent when GFast is on. The centre interruption group is always drawn, live or
 * grayed by its own flag, with its Tx image chosen by GFast.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    public class HelpMenu1 : CommonForm
    {

        public HelpMenu1()
        {
            this.Name = "HelpMenu1";

            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = false;
            fb6.Enabled = false;
  
            this.fb1.Text = txt.GetText(txt.ESCSTR);
            this.fb1.Click += new EventHandler(this.fb1_Click);

            this.HeadMenu.Text = txt.GetText(txt.HELP_ENDTOENDSTR);


            // This block and the next are mutually exclusive and both need GFast off; with GFast
            // on neither runs, so only the interruption group appears.
            if (!var.options.GFast && var.options.VFPackage)
            {
                CreatePicFromFile("pic1", "l1_l1.bmp", 81, 44);
                // The Tx and Rx buttons of a group share one handler, and each Tx/Rx label sits
                // 108 px right of its button, e.g. 22 + 108 = 130 and 204 + 108 = 312.
                CreateBmButton(22,75, var.bmbimglist.Images[40],new EventHandler(bmbutton0_Click) );
                CreateBmButton(204,75, var.bmbimglist.Images[38],new EventHandler(bmbutton0_Click) );

                CreateLabel("l4", 14, txt.NOISEWITHTONESTR, 1, 164, 138);
                CreateLabel("l1", 14, txt.Tx_STR, 0, 130, 99);
                CreateLabel("l2", 14, txt.Rx_STR, 0, 312, 99);

                CreatePicFromFile("pic2", "l1_l1.bmp", 542, 44);
                CreateBmButton(483,75, var.bmbimglist.Images[41],new EventHandler(bmbutton1_Click) );
                CreateBmButton(665,75, var.bmbimglist.Images[39],new EventHandler(bmbutton1_Click) );

                CreateLabel("l5", 14, txt.GROUPDELAYDISTSTR, 1, 625, 138);
                CreateLabel("l3", 14, txt.Tx_STR, 0, 591, 99);
                CreateLabel("l4", 14, txt.Rx_STR, 0, 773, 99);

                CreatePicFromFile("pic4", "l1_l1.bmp", 81, 318);
                CreateBmButton(22,349, var.bmbimglist.Images[40],new EventHandler(bmbutton2_Click) );
                CreateBmButton(204,349, var.bmbimglist.Images[37],new EventHandler(bmbutton2_Click) );

                CreateLabel("l8", 14, txt.PHASEJITTERSTR, 1, 164, 412);
                CreateLabel("l9", 14, txt.Tx_STR, 0, 130, 373);
                CreateLabel("l11", 14, txt.Rx_STR, 0, 312, 373);

                CreatePicFromFile("pic5", "l1_l1.bmp", 542, 318);
                CreateBmButton(483,349, var.bmbimglist.Images[40],new EventHandler(bmbutton4_Click) );
                CreateBmButton(665,349, var.bmbimglist.Images[35],new EventHandler(bmbutton4_Click) );

                CreateLabel("l15", 14, txt.EVENTSSTR, 1, 625, 412);
                CreateLabel("l12", 14, txt.Tx_STR, 0, 591, 373);
                CreateLabel("l13", 14, txt.Rx_STR, 0, 773, 373);
            }

            if (!var.options.GFast && !var.options.VFPackage)
            {
                // Grayed variant at the same coordinates as the live block. The buttons become
                // static pictures from the bmbs folder and every label is recolored to
                // LGRAYLINECOLOR, so no handlers are attached.
                CreatePicFromFile("pic1", "l1_l1s.bmp", 81, 44);
                CreatePicFromFile("pic12s", "bmbs\\bmb40s.bmp", 22,75);
                CreatePicFromFile("pic12s", "bmbs\\bmb38s.bmp", 204, 75);

                Label l = CreateLabel("l4", 14, txt.NOISEWITHTONESTR, 1, 164, 138);
                l.ForeColor = Const.LGRAYLINECOLOR;
                l = CreateLabel("l1", 14, txt.Tx_STR, 0, 130, 99);
                l.ForeColor = Const.LGRAYLINECOLOR;
                l = CreateLabel("l2", 14, txt.Rx_STR, 0, 312, 99);
                l.ForeColor = Const.LGRAYLINECOLOR;

                CreatePicFromFile("pic2", "l1_l1s.bmp", 542, 44);
                CreatePicFromFile("pic12s", "bmbs\\bmb41s.bmp", 483, 75);
                CreatePicFromFile("pic12s", "bmbs\\bmb39s.bmp", 665,75 ); 

                l = CreateLabel("l5", 14, txt.GROUPDELAYDISTSTR, 1, 625, 138);
                l.ForeColor = Const.LGRAYLINECOLOR;
                l = CreateLabel("l3", 14, txt.Tx_STR, 0, 591, 99);
                l.ForeColor = Const.LGRAYLINECOLOR;
                l = CreateLabel("l4", 14, txt.Rx_STR, 0, 773, 99);
                 l.ForeColor = Const.LGRAYLINECOLOR;

                CreatePicFromFile("pic4", "l1_l1s.bmp", 81, 318);
                CreatePicFromFile("pic12s", "bmbs\\bmb40s.bmp", 22,349 );
                CreatePicFromFile("pic12s", "bmbs\\bmb37s.bmp", 204,349 );

                l = CreateLabel("l8", 14, txt.PHASEJITTERSTR, 1, 164, 412);
                l.ForeColor = Const.LGRAYLINECOLOR;
                l = CreateLabel("l9", 14, txt.Tx_STR, 0, 130, 373);
                l.ForeColor = Const.LGRAYLINECOLOR;
                l = CreateLabel("l11", 14, txt.Rx_STR, 0, 312, 373);
                l.ForeColor = Const.LGRAYLINECOLOR;

                CreatePicFromFile("pic5", "l1_l1s.bmp", 542, 318);
                CreatePicFromFile("pic12s", "bmbs\\bmb40s.bmp", 483, 349);
                CreatePicFromFile("pic12s", "bmbs\\bmb35s.bmp", 665, 349);

                l = CreateLabel("l15", 14, txt.EVENTSSTR, 1, 625, 412);
                l.ForeColor = Const.LGRAYLINECOLOR;
                l = CreateLabel("l12", 14, txt.Tx_STR, 0, 591, 373);
                l.ForeColor = Const.LGRAYLINECOLOR;
                l = CreateLabel("l13", 14, txt.Rx_STR, 0, 773, 373);
                l.ForeColor = Const.LGRAYLINECOLOR;
            }

            if (var.options.Interruption)
            { 
                CreatePicFromFile("pic3", "l1_l1.bmp", 302, 181);
                CreateLabel("l14", 14, txt.INTERRUPTANALSTR, 1, 385, 275);
                CreateLabel("l6", 14, txt.Tx_STR, 0, 351, 236);
                CreateLabel("l7", 14, txt.Rx_STR, 0, 533, 236);

                // The Rx button is fixed at 425. The Tx button at 243 uses image index 76 when
                // GFast is set, otherwise index 40 like the other Tx buttons.
                CreateBmButton(425,212, var.bmbimglist.Images[36],new EventHandler(bmbutton3_Click) );
                if (var.options.GFast)
                    CreateBmButton(243,212, var.bmbimglist.Images[76],new EventHandler(bmbutton3_Click) );
                else
                    CreateBmButton(243, 212, var.bmbimglist.Images[40], new EventHandler(bmbutton3_Click));
            }
            else
            {
                // Disabled interruption group: same positions as the live one, with the Tx picture
                // following the same GFast choice (bmb76s versus bmb40s).
                CreatePicFromFile("pic12s", "bmbs\\bmb36s.bmp", 425, 212);
                Label l = CreateLabel("l14", 14, txt.INTERRUPTANALSTR, 1, 385, 275);
                l.ForeColor = Const.LGRAYLINECOLOR;
                l = CreateLabel("l6", 14, txt.Tx_STR, 0, 351, 236);
                l.ForeColor = Const.LGRAYLINECOLOR;
                l = CreateLabel("l7", 14, txt.Rx_STR, 0, 533, 236);
                l.ForeColor = Const.LGRAYLINECOLOR;

                CreatePicFromFile("pic3", "l1_l1s.bmp", 302, 181);

                if (var.options.GFast)
                    CreatePicFromFile("pic12s", "bmbs\\bmb76s.bmp", 243, 212);
                else
                    CreatePicFromFile("pic12s", "bmbs\\bmb40s.bmp", 243, 212);

              }
        }

        /// <summary>
        /// Closes the menu by disposing the inherited timer1 and then setting DialogResult to
        /// Cancel.
        /// </summary>
        private void fb1_Click(Object sender, EventArgs e)
        {
            timer1.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Shared by both buttons of the noise-with-tone group; it shows the help modally and
        /// returns once that window is closed.
        /// </summary>
        private void bmbutton0_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("noise_tone_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        /// <summary>
        /// Shared by both buttons of the group-delay-distortion group.
        /// </summary>
        private void bmbutton1_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("gdel_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        /// <summary>
        /// Shared by both buttons of the phase-jitter group.
        /// </summary>
        private void bmbutton2_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("jitter_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

        /// <summary>
        /// Attached to both interruption buttons only when Interruption is set; GFast changes the
        /// Tx image but not this handler.
        /// </summary>
        private void bmbutton3_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("interr_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;

        }

        /// <summary>
        /// Shared by both buttons of the events group, which is live only when GFast is off and
        /// VFPackage is set.
        /// </summary>
        private void bmbutton4_Click(Object sender, EventArgs e)
        {
            HelpDisp hlpdisp = new HelpDisp("event_hlp");
            hlpdisp.ShowDialog();
            hlpdisp = null;
        }

    }
}
