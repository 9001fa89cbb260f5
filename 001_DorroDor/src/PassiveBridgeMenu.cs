/*
 * Builds the passive-bridge measurement menu: ten bitmap buttons with caption labels and red
 * lines, an Escape key and, in service mode, two test keys. Each handler stores a measurement code
 * in the shared var.measid and shows one dialog modally. The Graaf master dialog is reopened while
 * it returns Retry, and the Graaf slave dialog runs with the power-off time switched off, then
 * restored. WarningSelectGraafSlave asks which slave device to use and can close the menu, and
 * Test loads var.Faultres with fixed sample values.
 */
using System;
using System.Windows.Forms;


namespace DorroDor
{
	internal class PassiveBridgeMenu : CommonForm
	{
		public PassiveBridgeMenu()
		{

      this.Name = "PassiveBridgeMenu";

      HeadMenu.Text=txt.GetText(txt.PASSIVBRMENUSTR);

      // Only Escape is enabled by default. fb5 and fb6 become test keys when var.SERVICE is set,
      // and fb2 to fb4 stay disabled.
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
        fb5.Enabled=true;
        fb5.Text="M TEST";
        fb5.Click+=new EventHandler(this.fb5_Click);

       fb6.Enabled=true;
       fb6.Text="TEST";
       fb6.Click+=new EventHandler(this.fb6_Click);
      }

      // Uses the same four columns as ActiveBridgeMenu (x = 56, 251, 446, 641), but rows start at
      // y = 107 and step by 92. The last row fills only x = 56 and 446. Image 15 is shared by two
      // buttons in the x = 251 column.
      CreateBmButton(56,107,var.bmbimglist.Images[31],new EventHandler(this.bmbutton0_Click));
      CreateBmButton(251,107,var.bmbimglist.Images[15],new EventHandler(this.bmbutton1_Click));
      CreateBmButton(446,107,var.bmbimglist.Images[27],new EventHandler(this.bmbutton2_Click));
      CreateBmButton(641,107,var.bmbimglist.Images[17],new EventHandler(this.bmbutton3_Click));

      CreateBmButton(56,199,var.bmbimglist.Images[22],new EventHandler(this.bmbutton4_Click));
      CreateBmButton(251,199,var.bmbimglist.Images[15],new EventHandler(this.bmbutton5_Click));
      CreateBmButton(446,199,var.bmbimglist.Images[16],new EventHandler(this.bmbutton6_Click));
      CreateBmButton(641,199,var.bmbimglist.Images[25],new EventHandler(this.bmbutton7_Click));

      CreateBmButton(56,291,var.bmbimglist.Images[32],new EventHandler(this.bmbutton8_Click));
      CreateBmButton(446,291,var.bmbimglist.Images[26],new EventHandler(this.bmbutton9_Click));

      // Each caption's x is its button column plus 51, so every label lines up with the column it
      // describes.
      CreateLabel("l1",14,txt.RESISTANCESTR,1,107,73);
      CreateLabel("l2",14,txt.GRAAFMETHODSTR,1,302,73);
      CreateLabel("l3",14,txt.DCFAULTLOCSTR,1,497,73);
      CreateLabel("l4",14,txt.ACFAULTLOCSTR,1,692,73);

      CreateLabel("l4",14,txt.LOOPRESISTANCESTR,1,107,163);
      CreateLabel("l5",14,txt.MASTERSTR,1,302,163);
      CreateLabel("l6",14,txt.MURRAYSTR,1,497,163);
      CreateLabel("l7",14,txt.CAPACBALANCESTR,1,692,163);

      CreateLabel("l8",14,txt.INSULATION_STR,1,107,255);
      CreateLabel("l9",14,txt.SLAVESTR,1,302,255);
      CreateLabel("l11",14,txt.TRIPOINTSTR,1,497,255);
      CreateLabel("l12",14,txt.KUPFMULLERSTR,1,692,255);


      CreateLabel("l13",14,txt.RESDIFFERENCESTR,1,107,347);
      CreateLabel("l14",14,txt.KUPFMULLERSTR,1,497,347);

      // One red line per column at y = 100, above the first button row.
      CreateRedLine(56,100,103);
      CreateRedLine(251,100,103);
      CreateRedLine(446,100,103);
      CreateRedLine(641,100,103);

      // Stores 1 in the shared var.dir_type, the same value ActiveBridgeMenu sets.
      var.dir_type=1;
    }

    private void fb1_Click(object sender, EventArgs e)
    {
      // Disposes timer1 and closes the modal menu with Cancel. The Abort branch of
      // WarningSelectGraafSlave closes it the same way.
      timer1.Dispose();
      this.DialogResult=DialogResult.Cancel;
    }

    private void fb4_Click(object sender, EventArgs e)
    {
    }


    private void fb5_Click(object sender, EventArgs e)
    {
      // Service-only keys use their own codes, 997 here for P_Test and 998 for BridgeTest, set
      // before the dialog is created.
      var.measid=997;
      P_Test accDlg = new P_Test ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void fb6_Click(object sender, EventArgs e)
    {
        var.measid=998;
        BridgeTest accDlg = new BridgeTest();
        accDlg.ShowDialog();
        accDlg = null;
    }

    private void bmbutton0_Click(object sender, EventArgs e)
    {
      var.measid=126;
      BRMeas accDlg = new BRMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton1_Click(object sender, EventArgs e)
    {
      var.measid=150;
      // dr starts at Retry so P_GraafMaster opens at least once. Each Retry result builds a new
      // instance and shows it again, and any other result ends the handler.
      DialogResult dr =DialogResult.Retry;


      while(dr == DialogResult.Retry)
      {
        P_GraafMaster frmGm = new P_GraafMaster();
        dr=frmGm.ShowDialog();
        frmGm = null;
      }
    }

    private void bmbutton2_Click(object sender, EventArgs e)
    {
      var.measid=132;
      P_MurrayMeas accDlg = new P_MurrayMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton3_Click(object sender, EventArgs e)
    {
      var.measid=146;
      P_CapbalMeas accDlg = new P_CapbalMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton4_Click(object sender, EventArgs e)
    {
      var.measid=125;
      BRIMeas accDlg = new BRIMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton5_Click(object sender, EventArgs e)
    {
        // The current power-off time is saved and forced to Off while the P_GraafSlave dialog is
        // shown. It is put back once ShowDialog returns, so the user's setting is back in place
        // after the slave run.
        var.PoffTimeType tmp = var.PowerOffTime;

        var.PowerOffTime = var.PoffTimeType.Off;
        var.measid = 151;
        P_GraafSlave accDlg = new P_GraafSlave();
        accDlg.ShowDialog();
        accDlg = null;

        var.PowerOffTime = tmp;
    }

    private void bmbutton6_Click(object sender, EventArgs e)
    {
      var.measid=134;
      P_TripointMeas accDlg = new P_TripointMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton7_Click(object sender, EventArgs e)
    {
      var.measid=149;
      PACKupfMeas accDlg = new PACKupfMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    private void bmbutton8_Click(object sender, EventArgs e)
    {
      var.measid=136;
      P_ResDifMeas accDlg = new P_ResDifMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }


    private void bmbutton9_Click(object sender, EventArgs e)
    {
      var.measid=148;
      PDCKupfMeas accDlg = new PDCKupfMeas ();
      accDlg.ShowDialog();
      accDlg = null;
    }

    #region Null
	  public void WarningSelectGraafSlave()
    {
            MesBox mesDlg;

            // var.options.GFast changes only the caption of the first choice. The dialog results
            // are handled the same either way.
            if (!var.options.GFast)
                mesDlg = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(txt.SELECTSLAVESTR),
                    Const.BGCOLOR, txt.GetText(txt.TALRIVIO35STR), txt.GetText(txt.ECFL30SSTR),
                    txt.GetText(txt.ESCSTR));
            else
                mesDlg = new MesBox(txt.GetText(txt.WARNINGSTR), txt.GetText(txt.SELECTSLAVESTR),
                    Const.BGCOLOR, txt.GetText(txt.ELQ200STR), txt.GetText(txt.ECFL30SSTR),
                    txt.GetText(txt.ESCSTR));

            DialogResult dr = mesDlg.ShowDialog();
            mesDlg = null;

      // OK sets var.Faultres.Slave_type to None but leaves var.BridgeSlaveType as it was. Cancel
      // sets both to Ecfl30S.
      if(dr==DialogResult.OK)
      {
        var.Faultres.Slave_type=var.BrSlaveType.None;
        return;
      }

      if(dr==DialogResult.Cancel)
      {
        var.BridgeSlaveType = var.BrSlaveType.Ecfl30S;
        var.Faultres.Slave_type= var.BrSlaveType.Ecfl30S;
        return;
      }
      // Abort closes this menu the same way as the Escape key, and any other result changes
      // nothing.
      if(dr==DialogResult.Abort)
      {
        timer1.Dispose();
        this.DialogResult=DialogResult.Cancel;
      }
    }

    //Teszt

    public void Test()
    {
      // Writes the same fixed sample values as ActiveBridgeMenu.Test.
      var.Faultres.Br_mode=var.BRmodeType.Protected;
      var.Faultres.Fae=2.2f;
      var.Faultres.Fbe=347.8f;
      var.Faultres.rl=480.2f;
      var.Faultres.LxL=0.9f;
      var.Faultres.ra=255.8f;
      var.Faultres.rb=244.4f;
      // rx = 480.2 * 0.9 / 2 = 216.09 and ry = 255.8 - 216.09 = 39.71. Both depend on rl, LxL and
      // ra having been set first.
      var.Faultres.rx=var.Faultres.rl*var.Faultres.LxL/2;

      var.Faultres.ry=var.Faultres.ra-var.Faultres.rx;

      var.Faultres.V_DCab=-0.4f;

      var.Faultres.V_DCaE=-6.5f;

      var.Faultres.V_DCbE=-65.5f;

      var.Faultres.V_ACab=6.5f;

      var.Faultres.V_ACaE=66.5f;

      var.Faultres.V_ACbE=125.5f;

      var.Faultres.V_DCaE0=120;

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

      // Dividing by 1e9 in float turns 280 into 2.8e-7 and 350 into 3.5e-7.
      var.Faultres.CaE=280/1000000000f;

      var.Faultres.CbE=350/1000000000f;

      var.Faultres.A=0.8f;

      // The arrays must already hold at least seven (Lx1, Lx2) and nine (n1, n2) elements, or
      // these writes throw.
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
