/*
 * Runs a two-ended fault measurement in which this unit drives a remote slave device and combines
 * readings from both ends. StartGraaf either starts a live session (dir_type 1), probing slave
 * types 2 then 3, or reloads a saved ".res" result to view or write to a document. A live run is a
 * state machine in mstate: MeasStart advances it and sends commands, and RespondToMessage reads
 * replies and calls MeasStart again when a step is done. Slave replies count only when their sn
 * matches the last command sent by setslave, and ShowResult turns the final readings into Lx1/Lx2
 * values and quality flags.
 */
using System;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DorroDor
{
internal class	P_GraafMaster:FaultMeasForm
{
/// <summary>
/// Slave type being probed or in use: 2 and 3 are the valid types, and getSlave gives up once the
/// value passes 3.
/// </summary>
protected short			slavedevice;

public P_GraafMaster() : base()
{
	Name = "pgraafmaster";

	(fb1).Click += new EventHandler(fb1_Click);
	(fb2).Click += new EventHandler(fb2_Click);
	(fb3).Click += new EventHandler(fb3_Click);

	BridgeBmp = LoadBitmap("bridge\\bridge.bmp");
	WriteTxtToBmp(BridgeBmp, ref P1Bmp, txt.GetText(txt.MASTERSTR), 79, 130, 1, Const.BLACKTXTCOLOR);

	Bridge2Bmp = this.BridgeBmp;
	WriteTxtToBmp(Bridge2Bmp, ref G3Bmp, txt.GetText(txt.SLAVESTR), 79, 130, 1, Const.BLACKTXTCOLOR);

	// GRAAF testauksen alustus
	GraafBmp = LoadBitmap("bridge2\\graaf.bmp");
	// The labels are drawn into the loaded bitmaps once here, so StartGraaf can reuse them on
	// every restart.
	WriteTxtToBmp(null, ref GraafBmp, "A", 12, 88, 0, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafBmp, "B", 12, 32, 0, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafBmp, "E", 12, 151, 0, Const.WHITETXTCOLOR);

	WriteTxtToBmp(null, ref GraafBmp, "A", 225, 88, 2, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafBmp, "B", 225, 32, 2, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafBmp, "E", 225, 151, 2, Const.WHITETXTCOLOR);

	WriteTxtToBmp(null, ref GraafBmp, "L", 112, 7, 0, Const.WHITETXTCOLOR);

	WriteTxtToBmp(null, ref GraafBmp, "Lx", 72, 24, 1, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafBmp, "Ly", 156, 24, 1, Const.WHITETXTCOLOR);

	WriteTxtToBmp(null, ref GraafBmp, "Rx", 72, 80, 1, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafBmp, "Ry", 156, 80, 1, Const.WHITETXTCOLOR);

	GraafResBmp = LoadBitmap("bridge2\\graaf_res.bmp");
	WriteTxtToBmp(null, ref GraafResBmp, "A", 0, 76, 0, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafResBmp, "B", 0, 20, 0, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafResBmp, "A", 210, 76, 2, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafResBmp, "B", 210, 20, 2, Const.WHITETXTCOLOR);

	WriteTxtToBmp(null, ref GraafResBmp, "L", 100, -4, 0, Const.WHITETXTCOLOR);

	WriteTxtToBmp(null, ref GraafResBmp, "Lx", 61, 12, 1, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafResBmp, "Ly", 146, 12, 1, Const.WHITETXTCOLOR);

	WriteTxtToBmp(null, ref GraafResBmp, "Rx", 61, 68, 1, Const.WHITETXTCOLOR);
	WriteTxtToBmp(null, ref GraafResBmp, "Ry", 146, 68, 1, Const.WHITETXTCOLOR);

	InitCommonBrMeas2();

	StartGraaf();
}

//***************************************************************
private void StartGraaf ()
//***************************************************************
{
	// In mstate 0, RespondToMessage treats incoming replies as slave identification.
	mstate = 0;
	ValidRes = false;
	ResultNotSaved = false;

	// kuvan alustus
	P1.Visible = true;
	G2.Visible = true;
	G3.Visible = true;
	fb1.Enabled = false;
	fb2.Enabled = false;
	fb3.Enabled = false;

	P1.Image = P1Bmp;
	G2.Image = GraafBmp;
	G3.Image = G3Bmp;

	CommandL1Label.Text = txt.GetText(txt.SLAVECONNECTSTR) + ". " + txt.GetText(txt.PLEASEWAIT2STR);
	SetLabelSize(this.CommandL1Label);

	if (@var.dir_type == 1)
	{
		InitBridgeCmd ( this.MsgWin.Hwnd );
		ResultNotSaved = true;
		ValidRes = false;
		RefreshMSetup ();
		@var.Faultres.ShowCable		= 1;
		@var.LCmode					= @var.LCmodeType.Automatic;
		this.CommandL1Label.Visible	= true;

		@var.options.GFast = false;

    	// Starting at 1 makes the getSlave call below try type 2 first.
    	slavedevice = 1;
		ClearSlavePar ();
    	getSlave ();
	}

	if (@var.dir_type==0 || @var.dir_type==2)
	{
		// Nothing is shown unless the saved file loads; if it fails, the form keeps the prepared
		// images and disabled buttons.
		if (loadResBin( @var.dir_filename + ".res" ))
		{
			ShowFarEnd2 (1);
			RepResult (1);
			ShowCable3 ();
			FboardStop ();
			saveButton.Visible = false;
			startstopButton.Visible = false;
			CommandL1Label.Visible = false;

			CommandL2Label.Visible = true;
 
			if (@var.Faultres.ShowCable == 1)
				setbutton  (fb2, txt.GetText(txt.CABLESSTR));

            if (@var.dir_type == 2)
			{
                setupdocu(3, 31 , 31, @var.Faultres.ShowCable, 4, 4, 4);
                if (@var.setupdocument.Setup) GraafSetupBlock();

  				@var.document.BridgeSlaveSernum		= bytearray_to_string (@var.Faultres.Ssernum);
  				@var.document.BridgeSlaveType	= @var.Faultres.BridgeSlaveType;

				if ((@var.doctype.HtmlType || (@var.doctype.PdfType) ))
				{
					RepLxLBlock ();
					docline (6, txt.GetText(txt.N_N_STR), txt.GetText(txt.N_NPLUS1_STR));
					RepResBlock ();
					RepCableBlock ();
				}

				if (@var.doctype.CsvType)
				{
					RepLxLBlock_csv ();
					docsline (6, txt.GetText(txt.N_N_STR), txt.GetText(txt.N_NPLUS1_STR));
					RepResBlock_csv ();
					RepCableBlock_csv ();
					RepCableBlock_csv ();
				}
                docprscreen ();
                esc_Click(null, null);
            }
        }
	}
}

//***************************************************************
protected override void startstop_Click(System.Object sender, System.EventArgs e)
//***************************************************************
{
	// mstate 0 means no measurement is running, so the button starts one. In any other state it
	// stops the run, warns about an unsaved result and starts slave detection again through
	// StartGraaf.
	if (mstate == 0)
	{
		// mittaus käyntiin
		CommandL1Label.Visible = false;
		CommandL3Label.Visible = true;
		CommandL3Label.Text = txt.GetText(txt.MEASPROGRESSSTR);
		SetLabelSize(this.CommandL3Label);
		@var.Faultres.empty = 1e-20F;

		// Remaining testing time
		RestTimeLabel.Visible = true;
		RestTime = 91;

		RestTimer.Enabled = true;
		MeasRunning = true;
		startstopButton.BackColor = Const.REDBUTTONCOLOR;
		// MeasStart moves mstate from 0 to 1 and sends the first slave and bridge commands.
		MeasStart ();
	}
	else
	{
		// mittaus pysäytettävä
		StoPP ();
		SaveWarn ();
		FboardStop() ;
		DisplayClear();
		// StartGraaf resets mstate to 0 and, for dir_type 1, probes the slave again.
		StartGraaf ();
		this.SlaveReadyLabel.Visible = true;
		this.SlaveTypLabel2.Visible = true;
	}
}

//***************************************************************
private void fb1_Click(Object sender, EventArgs e)
//***************************************************************
{
	// Cable length, parameters and temperature can be edited only once a result exists, which is
	// mstate 5.
	if (mstate == 5)
		SetCableLength();
}

//***************************************************************
private void fb2_Click(Object sender, EventArgs e)
//***************************************************************
{
	// dir_type 0 views a stored result, so only read-only cable data is offered.
	if ( @var.dir_type == 0 )
	{
		ResultWithCable.ReadOnlyCableDat();
	}
	else
	{
		if (mstate == 5)
		{
			SetCablePar();
			ShowCable();
		}
	}
}
 
//***************************************************************
private void fb3_Click(Object sender, EventArgs e)
//***************************************************************
{
	if (mstate == 5)
		SetCableTemp();
}

//******************************************
protected void getSlave()
//******************************************
{
	// Each call moves to the next slave type, so a slave that times out as type 2 is retried as
	// type 3. After type 3 the user is warned and the run stops.
	slavedevice ++;
	if (slavedevice > 3)
	{
		MeasRunning = false;
    	WarningSlaveNotResp2();
		return ;
	}
	startstopButton.Visible = false;
	MeasRunning = true;
	// setslave(12) asks the slave for its info; RespondToMessage handles the reply in state 0.
	setslave(12);
}

//******************************************
private void setslave(short scmd)
//******************************************
{
	
	BridgeSlaveCmd.size = (short)Marshal.SizeOf(BridgeSlaveCmd);
	BridgeSlaveCmd.cmd = 5;
	// Incrementing sn lets LoadGraafRes and LoadSlaveInfo ignore replies to earlier commands.
	BridgeSlaveCmd.sn ++;
	BridgeSlaveCmd.type = slavedevice;
	BridgeSlaveCmd.scmd = scmd;
	BridgeSlaveCmd.stime = 20;
	SendMeasCmd (BridgeSlaveCmd);
}

//**********************************
private void MeasStart()
//**********************************
{
	// Until a slave type is identified, MeasStart does nothing and mstate cannot advance.
	if ( (slavedevice == 2) || (slavedevice == 3))
	{
		// Incrementing before the switch makes each call run the next step. State 1 starts the
		// loop measurement, 2 measures bridge resistance, 3 and 4 start the slave test, and 5
		// stops and shows the result.
		mstate ++;
		switch (mstate)
		{
			case 1:
				lastmeas = 2;
				setslave(2);
				setMeas(BrMeasForm.Meastype.RloopP);
				HWStart (true);

				// wait for res from ecfl30s or talrivio35/elq200
			break;
			case 2:
				bresix = 0;
				BridgeCmd.volt = 2;
				HWStart (false);
			break;
			case 3:
				MeasCmd.cmd = 1;
				SendMeasCmd(MeasCmd);
				if (slavedevice == 2)			// ecfl30s
				{
					// With slavedevice 2, state 4 is entered directly here, so RespondToMessage
					// goes straight to loading results. With slavedevice 3 it first waits in state
					// 3 for a reply with flag 2.
					mstate ++;
					setslave(10);

					// wait for start test res from ecfl30s
				}
			break;
			case 4:
				setslave(10);

				// wait for start test res from talrivio35/elq200

			break;
			case 5:
				StoPP();
				ValidRes = true;
				ResultNotSaved = true;
				ShowResult ();
			break;
		}
	}
}

//***************************************************************
public override void RespondToMessage(Int32 wparam, Int32 lparam)
//***************************************************************
{
  // Replies that arrive when no measurement is running are read and dropped, so leftovers from a
  // finished run are not later read as new replies.
  if (!MeasRunning)
  {
    // clear the buffer
    while (GetMeasRes(ref measresbuf) != 0) ;
    
    return;
  }
	switch (mstate)
  {
  case 0: // waiting for info

    if (LoadSlaveInfo() != 0)
    {
      if (slavedevice == 2) // ecfl30s
      {
        // flag 1 is treated as a timeout, and the next slave type is tried.
        if (ECFLINFO.flag == 1) // check timeout
          getSlave();
        else
        {
          MeasRunning = false;

          // Print press 'Start/Stop' button to start measuring
          CommandL1Label.Text = txt.GetText(txt.START_WITHSTSPSTR);
          SetLabelSize(CommandL1Label);
	  
          // slave status is ready
          this.SlaveReadyLabel.Text = txt.GetText(txt.READYSTR);
          SetLabelSize(this.SlaveReadyLabel);

          // slave device type and revision is ECFL30S
          this.SlaveTypLabel2.Text = txt.GetText(txt.ECFL30SSTR);
          SetLabelSize(this.SlaveTypLabel2);
            
          this.startstopButton.Visible = true;

          // Slave unit serial number
          @var.Faultres.Ssernum = this.ECFLINFO.sernum;

          // ECFL30S SW version and caldate
          @var.Faultres.Sswver = this.ECFLINFO.swver;
          @var.Faultres.Scaldate = this.ECFLINFO.caldate;

          @var.Faultres.BridgeSlaveType = @var.BrSlaveType.Ecfl30S;

          @var.slavestatusstr.slavetype = 2;
          @var.slavestatusstr.sernum = bytearray_to_string(this.ECFLINFO.sernum);
          @var.slavestatusstr.swver = this.ECFLINFO.swver;
        }
      }
      else if (slavedevice == 3) // talrivio35/elq200
      {
        if (this.BridgeSlaveRes.flag == 1) // check timeout
          getSlave();
        else
        {
          MeasRunning = false;

          // Slave device is conn and ready
          this.CommandL1Label.Visible = false;
          this.SlaveReadyLabel.Text = txt.GetText(txt.READYSTR);
          SetLabelSize(this.SlaveReadyLabel);

          // TALRIVIO35 or ELQ200
          if (!@var.options.GFast)
            this.SlaveTypLabel2.Text = txt.GetText(txt.TALRIVIO35STR);
          else
            this.SlaveTypLabel2.Text = txt.GetText(txt.ELQ200STR);
          SetLabelSize(this.SlaveTypLabel2);

          this.CommandL2Label.Text = txt.GetText(txt.START_WITHSTSPSTR);
          SetLabelSize(this.CommandL2Label);

          this.startstopButton.Visible = true;

          // Slave unit serial number
          @var.Faultres.Ssernum = this.InfoRes.sernum;

          // TALRIVIO35&ELQ200 SW version and caldate
          @var.Faultres.Sswver = this.InfoRes.version;
          @var.Faultres.Scaldate = this.InfoRes.caldate;

          @var.Faultres.BridgeSlaveType = @var.BrSlaveType.DorroDor;

          @var.slavestatusstr.slavetype = 3;
          @var.slavestatusstr.sernum = bytearray_to_string(this.InfoRes.sernum);
          @var.slavestatusstr.swver = this.InfoRes.version;
        }
      }
      }
	    break;
  case 3: // ecfl30s measuring

    if (LoadSlaveInfo() == 0) return ;

    // A reply with flag 2 lets MeasStart move to state 4 and send setslave(10).
    if (this.BridgeSlaveRes.flag == 2)
      MeasStart();

    break;

  case 4: // load graaf result
    // wait for results from talrivio35 or elq200
    if (LoadGraafRes() == 0) return ;
    MeasStart();
    
    break;
  // The bridge-reading states (1 and 2) land here. All pending readings are read, and at most
  // resMax of them are kept.
  default:
  
    if (LoadBridgeRes() == 0) return ;

    do {
      // Readings beyond resMax are still read but dropped, which empties the buffer.
      if (bresix < resMax) CollectBridgeRes();

    } while (LoadBridgeRes () != 0);
  
    // The step ends only when exactly resMax readings have been collected; otherwise it waits for
    // more messages.
    if (bresix == resMax)
    {
      bresix = 0;
      if (mstate == 2)
      {
        // If averaging returns 0, the step does not advance. bresix is already 0, so collection
        // starts over with the next messages.
        if (AverageBridgeRes (0, resMax) == 0) return;

      // bridge resistance result for the measuring
        @var.Faultres.rl = BridgeRes.a1;
      }

      MeasStart();
    }
    break;
  }
}

//***************************************************************
public int LoadGraafRes()
//***************************************************************
{
int	readsucc;

	readsucc = 0;

	// Every pending message is read; if several match, the last one is kept in GraafRes.
	while (true)
	{
		if (GetMeasRes(ref measresbuf) == 0) break;

		graafresstruct reply = this.ReadStruct<graafresstruct>(measresbuf);

		// res 5 with the current sn marks a reply to the latest slave command; anything else is
		// skipped.
		if ((reply.res == 5) && (BridgeSlaveCmd.sn == reply.sn))
		{
			GraafRes = reply;
			readsucc = 1;
		}
	}

	return readsucc;
}

//***************************************************************
public int LoadSlaveInfo()
//***************************************************************
{
int readsucc;

  readsucc = 0;

  while (true)
  {
    if (GetMeasRes(ref measresbuf) == 0)
      break;

    if (slavedevice == 2) // ecfl30s
    {
      ecfl30sinforesstruct info = this.ReadStruct<ecfl30sinforesstruct>(measresbuf);

      if ((info.res == 5) && (BridgeSlaveCmd.sn == info.sn))
      {
        ECFLINFO = info;
        readsucc = 1;
      }
    }
    else if (slavedevice == 3) // talrivio35/elq200
    {
      bridgeslaveresstruct reply = this.ReadStruct<bridgeslaveresstruct>(measresbuf);

      if ((reply.res == 5) && (BridgeSlaveCmd.sn == reply.sn))
      {
        BridgeSlaveRes = reply;
        // convert ushorts in BrSlaveRes.data to bytearray by one by one since the struct
        // is not in the ecfl30s format and need to do some conversion.
      int i;
      // Each ushort of data becomes two bytes, low byte first, so the bytes follow the
      // inforesstruct layout. For example, 0x1234 gives 0x34 then 0x12.
      byte [] byteBrSlaveInfoRes = new byte [System.Runtime.InteropServices.Marshal.SizeOf(InfoRes)];
      for (i = 0; i < System.Runtime.InteropServices.Marshal.SizeOf(InfoRes); i += 2)
      {
        byteBrSlaveInfoRes [i + 1] = (byte)(BridgeSlaveRes.data[i/2] >> 8);
        byteBrSlaveInfoRes [i] = (byte)(BridgeSlaveRes.data[i/2] & 0xFF);
      }

      // The array is pinned so its address stays fixed while PtrToStructure copies it into a
      // struct; the handle is freed right after.
      System.Runtime.InteropServices.GCHandle gch = System.Runtime.InteropServices.GCHandle.Alloc(byteBrSlaveInfoRes, System.Runtime.InteropServices.GCHandleType.Pinned);
      inforesstruct converted = (inforesstruct)System.Runtime.InteropServices.Marshal.PtrToStructure (gch.AddrOfPinnedObject(), typeof(inforesstruct));
      gch.Free();
      InfoRes = converted;

      readsucc = 1;
      }
    }
  }

  return readsucc;
}

//***************************************************************
protected void StoPP()
//***************************************************************
{
	// Both the local measurement (cmd 1) and the slave (setslave(1)) are told to stop before the
	// run is marked as finished.
	MeasCmd.cmd = 1;
	SendMeasCmd (MeasCmd);
	setslave(1);
	MeasRunning = false;
	RefreshMSetup();
	RestTimer_OFF();

	startstopButton.BackColor = Const.LGREENBUTTONCOLOR;
}

//***************************************************************
protected void ShowResult()
//***************************************************************
{
	float a;
	float b;
	int i;

	// flag 1 in the graaf reply is handled like a slave that did not answer, and no result is
	// kept.
	if (GraafRes.flag == 1)
	{
		ValidRes = false;
		ResultNotSaved = false;
		WarningSlaveNotResp2();
		return;
	}

	// Seven index pairs are read: mres and sres at 2i feed Lx1[i], and those at 2i+1 feed Lx2[i].
	for (i = 0; i <= 6; i++)
	{
		a = (float)(GraafRes.mres [2*i]);
		b = (float)(GraafRes.sres [2*i]);

		// Quality is 1 when good, 2 if either magnitude is below 50, and 0 if either is zero. With
		// a zero, Lx is set to 0 so no division by zero occurs.
		Q1[i] = 1;
		a = System.Math.Abs(a);
		b = System.Math.Abs(b);
		if (a < 50 || b < 50)
			Q1 [i] = 2;

		// Otherwise Lx = (1 - a/b + rl) / (1 + a/b) / rl. For example, a = b = 200 and rl = 0.5
		// give 0.5 / 2 / 0.5 = 0.5.
		if ((a == 0) || (b == 0))
		{
			Q1 [i] = 0;
			@var.Faultres.Lx1 [i] = 0;
		}
		else
			@var.Faultres.Lx1 [i] = (1 - (a / b) + @var.Faultres.rl) / (1 + (a / b)) / @var.Faultres.rl;

		a = (float)(GraafRes.mres [2*i+1]);
		b = (float)(GraafRes.sres [2*i+1]);
		Q2 [i] = 1;
		a = System.Math.Abs(a);
		b = System.Math.Abs(b);
		if (a < 50 || b < 50)
			Q2 [i] = 2;

		if ((a == 0) || (b == 0))
		{
			Q2 [i] = 0;
			@var.Faultres.Lx2 [i] = 0;
		}
		else
			@var.Faultres.Lx2 [i] = (1 - (a / b) + @var.Faultres.rl) / (1 + (a / b)) / @var.Faultres.rl;
	}

	// gresok counts the good values among the 14. Fewer than 7 raises the low-current warning, but
	// the results are still stored and shown.
	int gresok = 0;

	for (i = 0; i < 7; i ++)
	{
		if (Q1 [i] == 1) gresok ++;
		if (Q2 [i] == 1) gresok ++;
	}

	if (gresok < 7)
		WarningLowCurrentCont();

	for (i = 0; i <= 6; i++)
	{
		@var.Faultres.Q1 [i] = Q1 [i];
		@var.Faultres.Q2 [i] = Q2 [i];
	}

	RepResult(1);
}

}
}
