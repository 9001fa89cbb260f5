/*
 * Builds a help menu whose icons and labels are laid out according to the option flags in
 * @var.options, mainly GFast, Interruption, VFPackage, Selt, ActiveBridge and PassiveBridge. An
 * enabled feature gets a clickable button from @var.bmbimglist and a normal label, and a disabled
 * one gets a static picture loaded from the bmbs folder and a label greyed with
 * Const.LGRAYLINECOLOR. Each button handler opens a sub-help form modally and waits until it is
 * closed. fb1 is the only enabled function button and closes the menu with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    /// <summary>
    /// Builds all of its content in the constructor; the click handlers only open further help
    /// forms.
    /// </summary>
    public class HelpMenu : CommonForm
    {
        public HelpMenu()
        {
            Name = "HelpMenu";

            // The header text comes from the txt lookup, so it follows the selected language.
            HeadMenu.Text = txt.GetText(txt.HELP_MENUSTR);

            // Only fb1 is enabled; it serves as the escape key of this menu, and fb2 to fb6 stay
            // disabled.
            fb1.Enabled = true; fb2.Enabled = false; fb3.Enabled = false; fb4.Enabled = false; fb5.Enabled = false; fb6.Enabled = false;
            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new EventHandler(this.fb1_Click);


            // Drawn in both layouts: the red separator above the lower icon row.
            CreateRedLine(104, 271, 588);
            // The GFast layout has three manual columns starting at x=104 and the automatic master
            // and slave pair at x=428 and x=590; the fault location label is placed here, so the
            // lower-row code adds it again only for non-GFast.
            if (@var.options.GFast == true)
            {
                Label l = CreateLabel("l1", 14, txt.MANUALMEASUREMENTSSTR, 1, 237, 110);

                CreateBmButton(104, 142, @var.bmbimglist.Images[12], new EventHandler(this.bmbutton0_Click));
                Label l3 = CreateLabel("l3", 14, txt.SINGLEENDSTR, 1, 158, 203);

                Label l7 = CreateLabel("l7", 14, txt.FAULTLOCATIONSTR, 1, 399, 247);

                Label l2 = CreateLabel("l2", 14, txt.AUTOMATICTESTSTR, 1, 560, 110);

                // Master and slave share one handler, so both open the same HelpMenu2 page.
                CreateBmButton(428, 142, @var.bmbimglist.Images[7], new EventHandler(this.bmbutton3_4_Click));
                CreateBmButton(590, 142, @var.bmbimglist.Images[8], new EventHandler(this.bmbutton3_4_Click));
                Label l5 = CreateLabel("l5", 14, txt.MASTERSTR, 1, 480, 203);

                Label l6 = CreateLabel("l6", 14, txt.SLAVESTR, 1, 641, 203);

                CreateRedLine(104, 134, 264);
                CreateRedLine(428, 134, 264);
                // Same pattern as every optional slot below: a live button when the option is on,
                // otherwise a picture loaded from bmbs plus a greyed copy of the label at the same
                // position.
                if (@var.options.Interruption == true)
                {
                    CreateBmButton(266, 142, @var.bmbimglist.Images[6], new EventHandler(this.bmbutton1_Click));
                    Label l4 = CreateLabel("l4", 14, txt.ENDTOENDSTR, 1, 319, 203);
                }
                else
                {
                    CreatePicFromFile("pic6s", "bmbs\\bmb6s.bmp", 266, 142);
                    Label l4 = CreateLabel("l4", 14, txt.ENDTOENDSTR, 1, 319, 203);
                    l4.ForeColor = Const.LGRAYLINECOLOR;
                } 
            }
            // The non-GFast layout moves the first column left to x=27 and adds a fourth manual
            // slot at x=349 for the Selt feature, so its separators and label positions differ
            // from the GFast ones.
            if (@var.options.GFast == false)
            {
                Label l1 = CreateLabel("l1", 14, txt.MANUALMEASUREMENTSSTR, 1, 158, 110);

                CreateBmButton(27, 142, @var.bmbimglist.Images[12], new EventHandler(this.bmbutton0_Click));
                Label l3 = CreateLabel("l3", 14, txt.SINGLEENDSTR, 1, 78, 203);
                Label l2 = CreateLabel("l2", 14, txt.AUTOMATICTESTSTR, 1, 560, 110);

                CreateBmButton(510, 142, @var.bmbimglist.Images[7], new EventHandler(this.bmbutton3_4_Click));
                CreateBmButton(671, 143, @var.bmbimglist.Images[8], new EventHandler(this.bmbutton3_4_Click));
                Label l6 = CreateLabel("l6", 14, txt.ENDTOENDSTR, 1, 641, 203);

                CreateRedLine(27, 134, 264);
                CreateRedLine(349, 134, 425);
                // End-to-end help is offered if either VFPackage or Interruption is set; only when
                // both are off does the slot show a greyed picture.
                if (@var.options.VFPackage == true || @var.options.Interruption == true)
                {
                    CreateBmButton(188, 142, @var.bmbimglist.Images[6], new EventHandler(this.bmbutton1_Click));
                    Label l4 = CreateLabel("l4", 14, txt.ENDTOENDSTR, 1, 236, 203);
                }
                else
                {
                    CreatePicFromFile("pic6s", "bmbs\\bmb6s.bmp", 188, 142);
                    Label l4 = CreateLabel("l4", 14, txt.ENDTOENDSTR, 1, 236, 203);
                    l4.ForeColor = Const.LGRAYLINECOLOR;
                } 
                if (@var.options.Selt == true)
                {
                    // This button does not use a dedicated menu form; it opens HelpDisp with the
                    // "selt_hlp" key.
                    CreateBmButton(349, 142, @var.bmbimglist.Images[13], new EventHandler(this.bmbutton2_Click));
                    Label l5 = CreateLabel("l5", 14, txt.SINGLEENDSTR, 1, 399, 203);
                }
                else
                {
                    CreatePicFromFile("pic12s", "bmbs\\bmb13s.bmp", 349, 142);
                    Label l5 = CreateLabel("l5", 14, txt.SINGLEENDSTR, 1, 399, 203);
                    l5.ForeColor = Const.LGRAYLINECOLOR;
                } 
            }
            // The three lower-row blocks test ActiveBridge and PassiveBridge so that exactly one
            // of them runs. With ActiveBridge off, every lower icon is a greyed picture, except
            // the TDR slot, which stays a live button under GFast.
            if (@var.options.ActiveBridge == false)
            {
                if (@var.options.GFast == false)
                {
                    CreatePicFromFile("pic11s", "bmbs\\bmb11s.bmp", 266, 279);
                    Label l9 = CreateLabel("l9", 14, txt.TDRSTR, 1, 319, 340);
                    l9.ForeColor = Const.LGRAYLINECOLOR;
                    Label l7 = CreateLabel("l7", 14, txt.FAULTLOCATIONSTR, 1, 399, 247);
                    l7.ForeColor = Const.LGRAYLINECOLOR;
                }
                else
                {
                    // Under GFast, TDR help stays reachable even without the active bridge option.
                    CreateBmButton(266, 279, @var.bmbimglist.Images[11], new EventHandler(this.bmbutton6_Click));
                    Label l9 = CreateLabel("l9", 14, txt.TDRSTR, 1, 319, 340);
                }

                CreatePicFromFile("pic5s", "bmbs\\bmb5s.bmp", 104, 279);
                CreatePicFromFile("pic2s", "bmbs\\bmb2s.bmp", 428, 279);
                CreatePicFromFile("pic3s", "bmbs\\bmb3s.bmp", 590, 279);
                Label l8 = CreateLabel("l8", 14, txt.PREMEASUREMENTSSTR, 1, 158, 340);
                l8.ForeColor = Const.LGRAYLINECOLOR;
                Label l10 = CreateLabel("l10", 14, txt.ACTIVEBRIDGESTR, 1, 480, 340);
                l10.ForeColor = Const.LGRAYLINECOLOR;
                Label l11 = CreateLabel("l11", 14, txt.PASSIVEBRIDGESTR, 1, 641, 340);
                l11.ForeColor = Const.LGRAYLINECOLOR;
            }
            // Active bridge without passive bridge: pre-measurement, TDR and active bridge are
            // live, and the passive bridge slot at x=590 is a greyed picture.
            if (@var.options.ActiveBridge == true && @var.options.PassiveBridge == false)
            {
                CreateBmButton(104, 279, @var.bmbimglist.Images[5], new EventHandler(this.bmbutton5_Click));
                CreateBmButton(266, 279, @var.bmbimglist.Images[11], new EventHandler(this.bmbutton6_Click));
                CreateBmButton(428, 279, @var.bmbimglist.Images[2], new EventHandler(this.bmbutton7_Click));
                CreatePicFromFile("pic3s", "bmbs\\bmb3s.bmp", 590, 279);
                Label l8 = CreateLabel("l8", 14, txt.PREMEASUREMENTSSTR, 1, 158, 340);
                Label l9 = CreateLabel("l9", 14, txt.TDRSTR, 1, 319, 275);
                Label l10 = CreateLabel("l10", 14, txt.ACTIVEBRIDGESTR, 1, 480, 340);
                Label l11 = CreateLabel("l11", 14, txt.PASSIVEBRIDGESTR, 1, 641, 340);
                l11.ForeColor = Const.LGRAYLINECOLOR;
            }
            // With both bridge options on, all four lower buttons are live and no label is greyed.
            if (@var.options.ActiveBridge == true && @var.options.PassiveBridge == true)
            {
                Label l8 = CreateLabel("l8", 14, txt.PREMEASUREMENTSSTR, 1, 158, 340);
                Label l9 = CreateLabel("l9", 14, txt.TDRSTR, 1, 319, 340);
                Label l10 = CreateLabel("l10", 14, txt.ACTIVEBRIDGESTR, 1, 480, 340);
                Label l11 = CreateLabel("l11", 14, txt.PASSIVEBRIDGESTR, 1, 641, 340);


                CreateBmButton(104, 279, @var.bmbimglist.Images[5], new EventHandler(this.bmbutton5_Click));
                CreateBmButton(266, 279, @var.bmbimglist.Images[11], new EventHandler(this.bmbutton6_Click));
                CreateBmButton(428, 279, @var.bmbimglist.Images[2], new EventHandler(this.bmbutton7_Click));
                CreateBmButton(590, 279, @var.bmbimglist.Images[3], new EventHandler(this.bmbutton8_Click));
            }
        }

        /// <summary>
        /// timer1 is disposed before the result is set. Setting DialogResult on a form shown with
        /// ShowDialog closes it and returns Cancel to the caller.
        /// </summary>
        private void fb1_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// ShowDialog blocks until the sub-help form closes, so only one help page is open at a
        /// time; the local reference is cleared afterwards. The other handlers below follow the
        /// same sequence.
        /// </summary>
        private void bmbutton0_Click(object sender, EventArgs e)
        {
            HelpMenu0 DF = new HelpMenu0();
            DF.ShowDialog();
            DF = null;
        }

        private void bmbutton1_Click(object sender, EventArgs e)
        {
            HelpMenu1 DF = new HelpMenu1();
            DF.ShowDialog();
            DF = null;
        }
        /// <summary>
        /// The "selt_hlp" string selects which help content HelpDisp shows.
        /// </summary>
        private void bmbutton2_Click(object sender, EventArgs e)
        {
            HelpDisp DF = new HelpDisp("selt_hlp");
            DF.ShowDialog();
            DF = null;
        }
        /// <summary>
        /// Bound to both the master and the slave buttons in both layouts.
        /// </summary>
        private void bmbutton3_4_Click(object sender, EventArgs e)
        {
            HelpMenu2 DF = new HelpMenu2();
            DF.ShowDialog();
            DF = null;
        }
        private void bmbutton5_Click(object sender, EventArgs e)
        {
            HelpMenu3 DF = new HelpMenu3();
            DF.ShowDialog();
            DF = null;
        }
        private void bmbutton6_Click(object sender, EventArgs e)
        {
            HelpMenu4 DF = new HelpMenu4();
            DF.ShowDialog();
            DF = null;
        }
        private void bmbutton7_Click(object sender, EventArgs e)
        {
            HelpMenu5 DF = new HelpMenu5();
            DF.ShowDialog();
            DF = null;
        }    
        /// <summary>
        /// Only reachable when both ActiveBridge and PassiveBridge are on, because only that block
        /// binds it.
        /// </summary>
        private void bmbutton8_Click(object sender, EventArgs e)
        {
            HelpMenu6 DF = new HelpMenu6();
            DF.ShowDialog();
            DF = null;
        }      
    }
}
