/*
 * Provides the TDR measurement menu and the routines that run a TDR measurement with a setup
 * loaded from disk. The parameterless constructor runs a measurement directly, while the bool
 * constructor builds a grid of buttons, labels, a preset toggle and a slave selector. Most
 * handlers follow one order: read the common header and then the TDR setup struct from a .stp
 * file, fall back to var.Init_TDR_Var on failure, set the mode, open TdrMeas modally with dir_type
 * 1, then write header and setup back. Settings live in static var fields; the MeasForm in mf
 * loads and saves the header.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class TdrMenu : CommonForm
    {
        /// <summary>
        /// preset1 (Off) and preset2 (On) are placed at the same spot, and only one is visible at a
        /// time to show var.Preset.
        /// </summary>
        private Label preset1;
        private Label preset2;

        /// <summary>
        /// slave1 to slave3 overlap at one spot and show None, Elc30 or Ecfl30S for
        /// var.TDRSetup.TDRSlave; onlyl1, placed above them, shows whenever a slave is chosen.
        /// </summary>
        private Label slave1;
        private Label slave2;
        private Label slave3;

        private Label onlyl1;

        /// <summary>
        /// Created at the end of TdrMenuCommon and used by the button handlers to load and save the
        /// common header of setup files; fb1_Click releases it.
        /// </summary>
        private MeasForm mf;

        /// <summary>
        /// Kept so that shared click handlers can tell which button raised the event by comparing
        /// window handles.
        /// </summary>
        private BmButton bmb1;
        private BmButton bmb2;
        private BmButton bmb3;
        private BmButton bmb4;
        private BmButton bmb5;
        private BmButton bmb6;
        private BmButton bmb7;
        private BmButton bmb8;
        private BmButton bmb9;
        private BmButton bmb10;
        private BmButton bmb11;
        private BmButton bmb12;

        /// <summary>
        /// Runs without building the menu: with dir_type 1 it loads the saved setup and returns
        /// when that fails; otherwise it creates a TdrMeas, shown unless dir_type is 2.
        /// </summary>
        public TdrMenu()
        {
            var.measid = 158;
            switch (var.dir_type)
            {
                case 1:
                    int res, err;
                    string filename = FFiles.GetShortName((int)var.measid) + ".stp";

                    mf = new MeasForm();
                    // This MeasForm is used only for this one load and released at once, since
                    // this constructor builds no menu.
                    err = mf.LoadCommon("\\Stp", filename, false);
                    mf = null;
                    
                    // LoadCommon returns the header length (0 on failure); the setup follows it.
                    if (err != 0)
                    {
                        res = err;
                        err = FileIO.ReadStructFromFile<var.tdrsetupstruct>(out var.TDRSetup, "\\Stp", filename, res);
                    }
                    if (err == 0)
                    {
                        return;
                    }
                    // A successful load goes on to the default case and opens TdrMeas.
                    goto default;
                case 0:
                case 2:
                default:
                    TdrMeas o = new TdrMeas();
                    if (var.dir_type != 2)
                        o.ShowDialog();
                    o = null;
                    break;
            }
        }

        /// <summary>
        /// Builds the visible menu through TdrMenuCommon; the bool argument selects this overload
        /// instead of the one that runs a measurement at once.
        /// </summary>
        public TdrMenu(bool flag)
        {
            TdrMenuCommon();
        }

        private void TdrMenuCommon()
        {
            this.Name = "TdrMenu";
            
            HeadMenu.Text = txt.GetText(txt.TDRMENUSTR);
            
            // fb1 closes, fb5 toggles the preset and fb6 cycles the slave; fb2, fb3 and fb4 are
            // disabled.
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = true;
            fb6.Enabled = true;
            fb3.Enabled = false;
            
            // for calculation of distance, default setting without bridging
            var.Cabletype = var.CableType.NonLoaded;
            Cable.MeasuredCable.MeasuredCableType = Cable.MeasuredCableType.ActCable;
            Cable.ActCable.type = 0;

            fb1.Text = txt.GetText(txt.ESCSTR);
            fb1.Click += new EventHandler(fb1_Click);

            fb5.Text = txt.GetText(txt.PRESETDTR);
            fb5.Click += new EventHandler(fb5_Click);
            
            fb6.Text = txt.GetText(txt.SLAVESTR);
            fb6.Click += new EventHandler(fb6_Click);

            // buttons
            bmb1 = CreateBmButton(56, 72, var.bmbimglist.Images[57], new EventHandler(bmbutton1_Click));
            bmb2 = CreateBmButton(251, 72, var.bmbimglist.Images[59], new EventHandler(bmbutton1_Click));
            bmb3 = CreateBmButton(446, 72, var.bmbimglist.Images[60], new EventHandler(bmbutton3_Click));
            bmb4 = CreateBmButton(641, 72, var.bmbimglist.Images[58], new EventHandler(bmbutton2_Click));

            bmb5 = CreateBmButton(56, 164, var.bmbimglist.Images[64], new EventHandler(bmbutton1_Click));
            bmb6 = CreateBmButton(251, 164, var.bmbimglist.Images[62], new EventHandler(bmbutton1_Click));
            bmb7 = CreateBmButton(446, 164, var.bmbimglist.Images[63], new EventHandler(bmbutton3_Click));
            bmb8 = CreateBmButton(641, 164, var.bmbimglist.Images[67], new EventHandler(bmbutton2_Click));

            bmb9 = CreateBmButton(56, 256, var.bmbimglist.Images[61], new EventHandler(bmbutton1_Click));
            bmb10 = CreateBmButton(251, 256, var.bmbimglist.Images[66], new EventHandler(bmbutton1_Click));
            bmb12 = CreateBmButton(446, 256, var.bmbimglist.Images[10], new EventHandler(bmbutton12_Click));

            bmb11 = CreateBmButton(56, 348, var.bmbimglist.Images[65], new EventHandler(bmbutton1_Click));

            // lables
            Label l1 = CreateLabel("l1", 14f, txt.SINGLEPAIRSTR, 1, 107, 40);
            Label l2 = CreateLabel("l2", 14f, txt.DOUBLEPAIRSTR, 1, 302, 40);
            Label l3 = CreateLabel("l3", 14f, txt.MEMORYSTR, 1, 497, 40);
            Label l4 = CreateLabel("l4", 14f, txt.AUTOMATICSTR, 1, 692, 40);

            Label l5 = CreateLabel("l4", 14f, txt.L1STR, 1, 107, 130);
            Label l6 = CreateLabel("l5", 14f, txt.TDRL1ANDL2STR, 1, 302, 130);
            Label l7 = CreateLabel("l6", 14f, txt.L1ANDMSTR, 1, 497, 130);
            Label l8 = CreateLabel("l7", 14f, txt.TDRL1AUTOSTR, 1, 692, 130);

            Label l9 = CreateLabel("l8", 14f, txt.L2STR, 1, 107, 222);
            Label l10 = CreateLabel("l9", 14f, txt.TDRL1MINUSL2STR, 1, 302, 222);
            Label l11 = CreateLabel("l11", 14f, txt.L1MINUSMSTR, 1, 497, 222);
            Label l12 = CreateLabel("l12", 14f, txt.TDRXTALKAUTOSTR, 1, 692, 222);

            Label l13 = CreateLabel("l13", 14f, txt.TDRL1LONGTIMESTR, 1, 107, 314);
            Label l14 = CreateLabel("l14", 14f, txt.TDRXTALKSTR, 1, 302, 314);
            Label l15 = CreateLabel("l15", 14f, txt.STOREDSETUPSTR, 1, 497, 314);

            Label l16 = CreateLabel("l16", 14f, txt.TDRL2LONGTIMESTR, 1, 107, 406);

            // Both preset labels are created, then var.Preset decides which one shows; any value
            // other than Off shows On.
            preset1 = CreateLabel("l17a", 14f, txt.OFF_STR, 1, 598, 411);
            preset2 = CreateLabel("l17b", 14f, txt.ON_STR, 1, 598, 411);
            if (var.Preset == var.OnOffType.Off)
            {
                preset1.Visible = true;
                preset2.Visible = false;
            }
            else
            {
                preset1.Visible = false;
                preset2.Visible = true;
            }

            slave1 = CreateLabel("l18a", 14f, txt.NONESTR, 1, 730, 411);
            slave2 = CreateLabel("l18b", 14f, txt.ELC30STR, 1, 730, 411);
            slave3 = CreateLabel("l18c", 14f, txt.ECFL30SSTR, 1, 730, 411);
            onlyl1 = CreateLabel("l18d", 14f, txt.ONLYL1STR, 1, 730, 380);
            // A TDRSlave value outside these three cases leaves the visibility of all four slave
            // labels unchanged.
            switch (var.TDRSetup.TDRSlave)
            {
                case var.TDRSlaveType.None:
                    slave1.Visible = true;
                    slave2.Visible = false;
                    slave3.Visible = false;

                    onlyl1.Visible = false;
                    break;
                case var.TDRSlaveType.Elc30:
                    slave1.Visible = false;
                    slave2.Visible = true;
                    slave3.Visible = false;

                    onlyl1.Visible = true;
                    break;
                case var.TDRSlaveType.Ecfl30S:
                    slave1.Visible = false;
                    slave2.Visible = false;
                    slave3.Visible = true;

                    onlyl1.Visible = true;
                    break;
            }

            // One red line per column at y = 65, starting at the column's x, between the headings
            // at 40 and the first button row at 72.
            CreateRedLine(56, 65, 103);
            CreateRedLine(251, 65, 103);
            CreateRedLine(446, 65, 103);
            CreateRedLine(641, 65, 103);
            // mf has to exist before any button handler runs, since they call LoadCommon and
            // SaveCommon on it.
            mf = new MeasForm();
        }

        private void fb1_Click(object sender, EventArgs e)
        {
            // mf is released and timer1 disposed before setting DialogResult, which closes the
            // modal menu with Cancel.
            mf = null;

            timer1.Dispose();

            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Toggles var.Preset between Off and On and swaps the visible label; any value other than
        /// Off becomes Off. The change is only held in var and not written to a file here.
        /// </summary>
        private void fb5_Click(object sender, EventArgs e)
        {
            if (var.Preset == var.OnOffType.Off)
            {
                var.Preset = var.OnOffType.On;
                preset2.Visible = true;
                preset1.Visible = false;
            }
            else
            {
                var.Preset = var.OnOffType.Off;
                preset2.Visible = false;
                preset1.Visible = true;
            }
        }

        /// <summary>
        /// Cycles the slave None → Elc30 → Ecfl30S → None, updating TDRSetup.TDRSlave and the
        /// labels; onlyl1 shows for both slave types, and any other value is left as it is.
        /// </summary>
        private void fb6_Click(object sender, EventArgs e)
        {
            switch (var.TDRSetup.TDRSlave)
            {
                case var.TDRSlaveType.None:
                    var.TDRSetup.TDRSlave = var.TDRSlaveType.Elc30;
                    slave1.Visible = false;
                    slave2.Visible = true;
                    slave3.Visible = false;

                    onlyl1.Visible = true;
                    break;
                case var.TDRSlaveType.Elc30:
                    var.TDRSetup.TDRSlave = var.TDRSlaveType.Ecfl30S;
                    slave1.Visible = false;
                    slave2.Visible = false;
                    slave3.Visible = true;

                    onlyl1.Visible = true;
                    break;
                case var.TDRSlaveType.Ecfl30S:
                    var.TDRSetup.TDRSlave = var.TDRSlaveType.None;
                    slave1.Visible = true;
                    slave2.Visible = false;
                    slave3.Visible = false;

                    onlyl1.Visible = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps the sender to a measurement type by comparing its window handle with the stored
        /// buttons, e.g. bmb6 gives L1minL2; a sender that matches none of the listed buttons gets
        /// XtalkAuto. The mode then goes to tdrcommon.
        /// </summary>
        private void bmbutton1_Click(object sender, EventArgs e)
        {
            var.TDRMeasType meastype;

            BmButton bb = (BmButton)sender;

            if (bb.Handle == bmb1.Handle)
            {
                meastype = var.TDRMeasType.L1;
            }
            else if (bb.Handle == bmb2.Handle)
            {
                meastype = var.TDRMeasType.L1andL2;
            }
            else if (bb.Handle == bmb5.Handle)
            {
                meastype = var.TDRMeasType.L2;
            }
            else if (bb.Handle == bmb6.Handle)
            {
                meastype = var.TDRMeasType.L1minL2;
            }
            else if (bb.Handle == bmb9.Handle)
            {
                meastype = var.TDRMeasType.L1Long;
            }
            else if (bb.Handle == bmb10.Handle)
            {
                meastype = var.TDRMeasType.Xtalk;
            }
            else if (bb.Handle == bmb11.Handle)
            {
                meastype = var.TDRMeasType.L2Long;
            }
            else if (bb.Handle == bmb4.Handle)
            {
                meastype = var.TDRMeasType.L1Auto;
            }
            else
            {
                meastype = var.TDRMeasType.XtalkAuto;
            }
            tdrcommon(meastype);
        }


        private void bmbutton2_Click(object sender, EventArgs e)
        {
            var.measid = 158;
            int num = 0;
            int err;
            string Filename = FFiles.GetShortName((int)var.measid) + ".stp";

            // When the saved setup cannot be read, Init_TDR_Var sets the defaults.
            err = mf.LoadCommon("\\Stp", Filename, false);
            // num starts at 0, so the struct is read at the position given by the header length
            // LoadCommon returned; the code treats a zero from either call as a failed read.
            if (err != 0)
            {
                num += err;
                err = FileIO.ReadStructFromFile<var.tdrsetupstruct>(out var.TDRSetup, "\\Stp", Filename, num);
            }
            if (err == 0)
            {
                var.Init_TDR_Var();
            }

            BmButton bb = (BmButton)sender;
            // bmb4 gives L1Auto; the only other button wired to this handler, bmb8, gives
            // XtalkAuto.
            if (bb.Handle == bmb4.Handle)
            {
                var.TDRSetup.TDRMeasMode = var.TDRMeasType.L1Auto;
            }
            else
            {
                var.TDRSetup.TDRMeasMode = var.TDRMeasType.XtalkAuto;
            }

            var.dir_type = 1;
            TdrMeas o = new TdrMeas();
            o.ShowDialog();
            o = null;

            // The setup is appended after the header, with OffDisable held at 1 during the write.
            if (mf.SaveCommon("\\Stp", Filename, false) != 0)
            {
                BVar.OffDisable = 1;
                FileIO.WriteStructToFile<var.tdrsetupstruct>(var.TDRSetup, "\\Stp", Filename, 1);
                BVar.OffDisable = 0;
            }
        }

        /// <summary>
        /// Runs a memory comparison: the user picks a stored result, which becomes var.dir_filename
        /// with a .res extension, and TdrMeas opens in L1andM mode for bmb3 or L1minM for bmb7. The
        /// setup file is neither loaded nor saved here, and any picker result other than OK returns
        /// without measuring.
        /// </summary>
        private void bmbutton3_Click(object sender, EventArgs e)
        {
            var.measid = 158;

            StoreMenu o = new StoreMenu(1);
            o.StoreMenuInit();
            DialogResult d = o.ShowDialog();

            if (d != DialogResult.OK)
            {
                o = null;
                return;
            }

            var.dir_filename = StoreMenu.filename + ".res";
            o = null;

            BmButton bb = (BmButton)sender;
            if (bb.Handle == bmb3.Handle)
            {
                var.TDRSetup.TDRMeasMode = var.TDRMeasType.L1andM;
            }
            else
            {
                var.TDRSetup.TDRMeasMode = var.TDRMeasType.L1minM;
            }

            var.dir_type = 1;
            TdrMeas o2 = new TdrMeas();
            o2.ShowDialog();
            o2 = null;
            // A converted temporary copy is removed once the screen has read it.
            if (StoreMenu.filename_is_temp)
            {
                // The path is the USB root plus var.ProgDir when var.LoadFromUSB is set, otherwise
                // var.AppPath, followed by \Result\ and the chosen name.
                System.IO.File.Delete((var.LoadFromUSB ? "\\USB HD" + var.ProgDir : var.AppPath) + "\\Result\\" + var.dir_filename);
                StoreMenu.filename_is_temp = false;
            }
        }

        /// <summary>
        /// Runs a measurement of type i: loads the header and setup struct from the shared .stp
        /// file, or whatever Init_TDR_Var sets on failure, opens TdrMeas, and writes the setup back
        /// once it closes.
        /// </summary>
        private void tdrcommon(var.TDRMeasType i)
        {
            // The slave chosen with fb6 is held here and restored after the load, which would
            // otherwise replace it with the saved or initial value.
            var.TDRSlaveType tdrslave = var.TDRSetup.TDRSlave;
            var.measid = 158;
            int num = 0;
            int err;
            string Filename = FFiles.GetShortName((int)var.measid) + ".stp";

            err = mf.LoadCommon("\\Stp", Filename, false);
            if (err != 0)
            {
                num += err;
                err = FileIO.ReadStructFromFile<var.tdrsetupstruct>(out var.TDRSetup, "\\Stp", Filename, num);
            }
            if (err == 0)
            {
                var.Init_TDR_Var();
            }

            var.TDRSetup.TDRSlave = tdrslave;
            var.TDRSetup.TDRMeasMode = i;
            var.dir_type = 1;
            TdrMeas o = new TdrMeas();
            o.ShowDialog();
            o = null;

            if (mf.SaveCommon("\\Stp", Filename, false) != 0)
            {
                BVar.OffDisable = 1;
                FileIO.WriteStructToFile<var.tdrsetupstruct>(var.TDRSetup, "\\Stp", Filename, 1);
                BVar.OffDisable = 0;
            }
        }

        /// <summary>
        /// Runs a measurement from a named setup chosen through StoreMenu(2); the choice is read
        /// from the static StoreMenu.res and StoreMenu.filename after construction, with no
        /// ShowDialog call here.
        /// </summary>
        private void bmbutton12_Click(object sender, EventArgs e)
        {
            var.measid = 158;
            string stpname = FFiles.GetShortName((int)var.measid) + ".stp";

            new StoreMenu(2);
            if (StoreMenu.res != DialogResult.OK)
            {
                return;
            }

            string filename = StoreMenu.filename + ".stp";

            int num = 0;
            int err;
            // The setup is read from \Setup but saved back to the shared setup file in \Stp.
            err = mf.LoadCommon("\\Setup", filename, false);
            if (err != 0)
            {
                num += err;
                err = FileIO.ReadStructFromFile<var.tdrsetupstruct>(out var.TDRSetup, "\\Setup", filename, num);
            }

            // TDRMeasMode and TDRSlave are not set here, so the values stored in the chosen setup,
            // or those Init_TDR_Var sets, decide the measurement.
            if (err == 0)
            {
                var.Init_TDR_Var();
            }

            var.dir_type = 1;
            TdrMeas o = new TdrMeas();
            o.ShowDialog();
            o = null;

            if (mf.SaveCommon("\\Stp", stpname, false) != 0)
            {
                BVar.OffDisable = 1;
                FileIO.WriteStructToFile<var.tdrsetupstruct>(var.TDRSetup, "\\Stp", stpname, 1);
                BVar.OffDisable = 0;
            }
        }
    }
}
