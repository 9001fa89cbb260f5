/*
 * Builds the active-bridge measurement menu: a grid of bitmap buttons with caption labels and red
 * divider lines, an Escape key and, in service mode, a TEST key. Each button handler writes a
 * measurement code into the shared var.measid and then shows one measurement dialog modally. The
 * dialog gets its job only through that shared state. Two handlers first make sure a bridge slave
 * type is chosen, asking through WarningSelectSlave when none is set, and then reopen their dialog
 * for as long as it returns Retry. Test loads var.Faultres with a fixed set of sample results.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
	/// <summary>
	/// Derives from CommonForm, which supplies the HeadMenu caption, the keys fb1 to fb6, timer1
	/// and the CreateBmButton, CreateLabel and CreateRedLine helpers used here.
	/// </summary>
	internal class ActiveBridgeMenu : CommonForm
	{
		public ActiveBridgeMenu()
		{

      this.Name = "ActiveBridgeMenu";

      HeadMenu.Text=txt.GetText(txt.ACTIVEBRMENUSTR);

      // Only the Escape key is active by default. Keys fb2 to fb5 stay disabled in every mode, and
      // fb6 is turned on below only when var.SERVICE is set.
      fb1.Enabled=true;
      fb2.Enabled=false;
      fb3.Enabled=false;
      fb4.Enabled=false;
      fb5.Enabled=false;
      fb6.Enabled=false;

      fb1.Text=txt.GetText(txt.ESCSTR);
      fb1.Click+=new EventHandler(this.fb1_Click);

      if(var.SERVICE)
      {
       fb6.Enabled=true;
       fb6.Text="TEST";
       fb6.Click+=new EventHandler(this.fb6_Click);
      }

      // Buttons sit on four columns 195 pixels apart (x = 56, 251, 446, 641) and four rows 92
      // apart (y = 72, 164, 256, 348). The third row leaves x = 641 empty and the fourth leaves x
      // = 251 empty, giving 14 buttons. The image index picks each icon from var.bmbimglist.
      CreateBmButton(56,72,var.bmbimglist.Images[31],new EventHandler(this.bmbutton0_Click));
      CreateBmButton(251,72,var.bmbimglist.Images[19],new EventHandler(this.bmbutton1_Click));
      CreateBmButton(446,72,var.bmbimglist.Images[27],new EventHandler(this.bmbutton2_Click));
      CreateBmButton(641,72,var.bmbimglist.Images[24],new EventHandler(this.bmbutton3_Click));

      CreateBmButton(56,164,var.bmbimglist.Images[30],new EventHandler(this.bmbutton4_Click));
      CreateBmButton(251,164,var.bmbimglist.Images[18],new EventHandler(this.bmbutton5_Click));
      CreateBmButton(446,164,var.bmbimglist.Images[16],new EventHandler(this.bmbutton6_Click));
      CreateBmButton(641,164,var.bmbimglist.Images[25],new EventHandler(this.bmbutton7_Click));

      CreateBmButton(56,256,var.bmbimglist.Images[22],new EventHandler(this.bmbutton8_Click));
      CreateBmButton(251,256,var.bmbimglist.Images[17],new EventHandler(this.bmbutton9_Click));
      CreateBmButton(446,256,var.bmbimglist.Images[26],new EventHandler(this.bmbutton10_Click));

      CreateBmButton(56,348,var.bmbimglist.Images[32],new EventHandler(this.bmbutton11_Click));
      CreateBmButton(446,348,var.bmbimglist.Images[26],new EventHandler(this.bmbutton12_Click));
      CreateBmButton(641,348,var.bmbimglist.Images[33],new EventHandler(this.bmbutton13_Click));


      // Each caption's x is its button column plus 51 (107 = 56 + 51, 302 = 251 + 51), so captions
      // line up with their button columns.
      CreateLabel("l1",14,txt.RESISTANCESTR,1,107,40);
      CreateLabel("l2",14,txt.CAPACITANCESTR,1,302,40);
      CreateLabel("l3",14,txt.DCFAULTLOCSTR,1,497,40);
      CreateLabel("l4",14,txt.ACFAULTLOCSTR,1,692,40);

      CreateLabel("l4",14,txt.TWOWIRESTR,1,107,130);
      CreateLabel("l5",14,txt.TWOWIRESTR,1,302,130);
      CreateLabel("l6",14,txt.MURRAYSTR,1,497,130);
      CreateLabel("l7",14,txt.INTERRUPTIONSTR,1,692,130);


      CreateLabel("l8",14,txt.TWOWIREANDGNDSTR,1,107,222);
      CreateLabel("l9",14,txt.TWOWIREANDGNDSTR,1,302,222);
      CreateLabel("l11",14,txt.TRIPOINTSTR,1,497,222);
      CreateLabel("l12",14,txt.REPEATEDKUPFMULLERSTR,1,692,222);

      CreateLabel("l13",14,txt.INSULATION_STR,1,107,314);
      CreateLabel("l14",14,txt.CAPACBALANCESTR,1,302,314);
      CreateLabel("l15",14,txt.KUPFMULLERSTR,1,497,314);
      CreateLabel("l16",14,txt.AC_DCSTR,1,692,315);

      CreateLabel("l16",14,txt.RESDIFFERENCESTR,1,107,406);
      CreateLabel("l17",14,txt.REPEATEDKUPFMULLERSTR,1,497,406);
      CreateLabel("l18",14,txt.VOLTAGESSTR,1,692,406);

      // Red lines run at y = 65 above the first row in each column, plus one at x = 641, y = 340
      // above that column's last button. All five lines pass the same third argument, 103.
      CreateRedLine(56,65,103);
      CreateRedLine(251,65,103);
      CreateRedLine(446,65,103);
      CreateRedLine(641,65,103);
      CreateRedLine(641,340,103);

      // Storing 1 in var.dir_type is what makes bmbutton7_Click and bmbutton12_Click run their
      // slave-type check, as long as the value is still 1 when those buttons are pressed.
      var.dir_type=1;
    }

    private void fb1_Click(object sender, EventArgs e)
    {
      // Disposes timer1 before closing. Assigning DialogResult on a form shown with ShowDialog
      // hides it and returns Cancel to the caller.
      timer1.Dispose();
      this.DialogResult=DialogResult.Cancel;
    }

    private void fb6_Click(object sender, EventArgs e)
    {
        // Every handler here follows the same order: the code goes into the shared var.measid
        // first, then a new dialog is created and shown modally, and the reference is dropped once
        // it closes.
        var.measid=999;
        BridgeTest accDlg = new BridgeTest();
        accDlg.ShowDialog();
        accDlg = null;
    }


    private void bmbutton0_Click(object sender, EventArgs e)
    {
      var.measid=118;
      // BRMeas serves three buttons with codes 118, 119 and 135, and only var.measid tells those
      // runs apart. BCMeas likewise serves codes 128, 129 and 130.
      BRMeas accDlg = new BRMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton1_Click(object sender, EventArgs e)
    {
      var.measid=128;
      BCMeas accDlg = new BCMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton2_Click(object sender, EventArgs e)
    {
      // The protected bridge mode is written into var.Faultres before the Murray dialog is
      // created, so anything reading the fault results during that run sees it.
      var.Faultres.Br_mode=var.BRmodeType.Protected;
      var.measid=131;
      A_MurrayMeas accDlg = new A_MurrayMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton3_Click(object sender, EventArgs e)
    {
      var.measid=154;
      A_InterruptMeas accDlg = new A_InterruptMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton4_Click(object sender, EventArgs e)
    {
      var.measid=119;
      BRMeas accDlg = new BRMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton5_Click(object sender, EventArgs e)
    {
      var.measid=129;
      BCMeas accDlg = new BCMeas ();
      accDlg.ShowDialog();
			accDlg = null;
    }

    private void bmbutton6_Click(object sender, EventArgs e)
    {
      var.measid=133;
      A_TripointMeas accDlg = new A_TripointMeas ();
      accDlg.ShowDialog();
			accDlg = null;
    }

    private void bmbutton7_Click(object sender, EventArgs e)
    {
            // When var.dir_type is 1 and no slave type is set, the user is prompted. The second
            // test re-reads the shared value, so the handler continues only if the prompt set a
            // slave, and returns without measuring otherwise. Once a slave is known, LC mode is
            // forced to Automatic.
            if (var.dir_type == 1)
            {
                if (var.BridgeSlaveType == var.BrSlaveType.None)
                    WarningSelectSlave();

                if (var.BridgeSlaveType != var.BrSlaveType.None)
                    var.LCmode = var.LCmodeType.Automatic;
                else
                    return;
            }
            var.measid = 153;
            // Starting at Retry makes the loop run at least once. Each pass builds a fresh
            // AC_RepKupf, so a dialog that closes with Retry is simply reopened, and any other
            // result ends the handler.
            DialogResult dr = DialogResult.Retry;
            while(dr == DialogResult.Retry)
            {
                AC_RepKupf accDlg = new AC_RepKupf();
                dr = accDlg.ShowDialog();
                accDlg = null;
            }
    }

    private void bmbutton8_Click(object sender, EventArgs e)
    {
      var.measid=127;
      BRIMeas accDlg = new BRIMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton9_Click(object sender, EventArgs e)
    {
      var.measid=130;
      BCMeas accDlg = new BCMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton10_Click(object sender, EventArgs e)
    {
      var.measid=147;
      ADCKupfMeas accDlg = new ADCKupfMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }


    private void bmbutton11_Click(object sender, EventArgs e)
    {
      var.measid=135;
      BRMeas accDlg = new BRMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton12_Click(object sender, EventArgs e)
    {
            // Same slave check as bmbutton7_Click, except that the automatic LC mode is also
            // stored in var.Faultres.Lc_mode here.
            if (var.dir_type == 1)
            {
                if (var.BridgeSlaveType == var.BrSlaveType.None)
                    WarningSelectSlave();

                if (var.BridgeSlaveType != var.BrSlaveType.None)
                {
                    var.LCmode = var.LCmodeType.Automatic;
                    var.Faultres.Lc_mode= var.LCmodeType.Automatic;
                }
                else
                    return;
            }
            var.measid = 152;

            // Reopens a new DC_RepKupf for as long as the previous one returns Retry.
            DialogResult dr = DialogResult.Retry;
            while(dr == DialogResult.Retry)
            {
                DC_RepKupf accDlg = new DC_RepKupf();
                dr = accDlg.ShowDialog();
                accDlg = null;
            }
    }

    private void bmbutton13_Click(object sender, EventArgs e)
    {
      var.measid=104;
      VoltageMeas accDlg = new VoltageMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

		#region  Null

		/// <summary>
		/// The message box result picks the slave: OK gives Elc30 and Cancel gives Ecfl30S, each
		/// written to both var.BridgeSlaveType and var.Faultres.Slave_type. Abort, or any other
		/// result, leaves both unchanged. The callers detect that case by reading BridgeSlaveType
		/// again.
		/// </summary>
		public void WarningSelectSlave()
    {
            MesBox mesDlg = new MesBox(txt.GetText(txt.WARNINGSTR),txt.GetText(txt.SELECTSLAVESTR),
                Const.BGCOLOR,txt.GetText(txt.ELC30STR),txt.GetText(txt.ECFL30SSTR),
                txt.GetText(txt.ESCSTR));

            DialogResult dr = mesDlg.ShowDialog();
            mesDlg = null;

            if (dr == DialogResult.OK)
            {
                var.BridgeSlaveType = var.BrSlaveType.Elc30;
                var.Faultres.Slave_type= var.BrSlaveType.Elc30;
            }
            if (dr == DialogResult.Cancel)
            {
                var.BridgeSlaveType = var.BrSlaveType.Ecfl30S;
                var.Faultres.Slave_type = var.BrSlaveType.Ecfl30S;
            }
			if (dr == DialogResult.Abort) return;

			// A chosen slave also switches LC mode to Automatic in both var.LCmode and
			// var.Faultres.Lc_mode. bmbutton7_Click sets only var.LCmode itself, so when the
			// prompt was shown this is where the Faultres copy is set.
			if (dr == DialogResult.OK || dr == DialogResult.Cancel)
			{
            	var.LCmode = var.LCmodeType.Automatic;
				var.Faultres.Lc_mode = var.LCmodeType.Automatic;
			}
		}

    //Teszt


    public void Test()
    {
      // Fills var.Faultres with fixed sample values in place of measured results.
      var.Faultres.Br_mode=var.BRmodeType.Protected;

      var.Faultres.Fae=2.2f;

      var.Faultres.Fbe=347.8f;

      var.Faultres.rl=480.2f;

      var.Faultres.LxL=0.9f;

      var.Faultres.ra=255.8f;

      var.Faultres.rb=244.4f;

      // rx is derived from the values above: 480.2 * 0.9 / 2 = 216.09, and then ry = 255.8 -
      // 216.09 = 39.71. These two lines must stay after rl, LxL and ra are set.
      var.Faultres.rx=var.Faultres.rl*var.Faultres.LxL/2;

      var.Faultres.ry=var.Faultres.ra-var.Faultres.rx;

      var.Faultres.V_DCab=-0.4f;

      var.Faultres.V_DCaE=-6.5f;

      var.Faultres.V_DCbE=-65.5f;

      var.Faultres.V_ACab=6.5f;

      var.Faultres.V_ACaE=66.5f;

      var.Faultres.V_ACbE=125.5f;

      var.Faultres.V_DCaE0=120;

      // V_DCbE0 copies V_DCaE0, so both hold 120.
      var.Faultres.V_DCbE0=var.Faultres.V_DCaE0;

      var.Faultres.WireChange=1;

      var.Faultres.CableTemp="20";

      var.Faultres.CableDiam="0.6";

      var.Faultres.CableName="Akármi";

      var.Faultres.Sdts=6;

      var.Faultres.Sdtf=5;

      var.Faultres.Dts=1299.91f;

      var.Faultres.Dtf=195.26f;

      var.Faultres.Dfs=1000;

      var.Faultres.Mk1=982;

      var.Faultres.Mk2=133;

      var.Faultres.Mk3=933;

      var.Faultres.ML=900;

      var.Faultres.Mk=982;

      // Capacitances are written as plain numbers divided by 1e9, so 280 becomes 2.8e-7 and 350
      // becomes 3.5e-7. The f suffix keeps the division in float rather than integer arithmetic.
      var.Faultres.CaE=280/1000000000f;

      var.Faultres.CbE=350/1000000000f;

      var.Faultres.A=0.8f;

      // Lx1 and Lx2 get seven entries each (indices 0 to 6), and n1 and n2 get nine each (0 to 8).
      // These arrays must already exist with at least that many elements, or the writes throw.
      var.Faultres.Lx1[0]=0.9f;
      var.Faultres.Lx1[1]=0.875f;
      var.Faultres.Lx1[2]=0.85f;
      var.Faultres.Lx1[3]=0.825f;
      var.Faultres.Lx1[4]=0.8f;
      var.Faultres.Lx1[5]=0.775f;
      var.Faultres.Lx1[6]=0.7f;

      var.Faultres.Lx2[0]=0.95f;
      var.Faultres.Lx2[1]=0.9f;
      var.Faultres.Lx2[2]=0.85f;
      var.Faultres.Lx2[3]=0.825f;
      var.Faultres.Lx2[4]=0.8f;
      var.Faultres.Lx2[5]=0.8f;
      var.Faultres.Lx2[6]=0.7f;

      var.Faultres.n1[0]=0;
      var.Faultres.n1[1]=0;
      var.Faultres.n1[2]=0;
      var.Faultres.n1[3]=2;
      var.Faultres.n1[4]=6;
      var.Faultres.n1[5]=2;
      var.Faultres.n1[6]=0;
      var.Faultres.n1[7]=0;
      var.Faultres.n1[8]=0;

      var.Faultres.n2[0]=0;
      var.Faultres.n2[1]=0;
      var.Faultres.n2[2]=1;
      var.Faultres.n2[3]=1;
      var.Faultres.n2[4]=1;
      var.Faultres.n2[5]=1;
      var.Faultres.n2[6]=1;
      var.Faultres.n2[7]=0;
      var.Faultres.n2[8]=0;

    }
	#endregion

  }
}
