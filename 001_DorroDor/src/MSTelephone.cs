using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DorroDor
{
  internal class MSTelephone : MeasForm
  { 
    /// <summary>
    /// These flags are static, so their values are shared by every MSTelephone and carry over to
    /// the next one opened, while the labels always start with the OFF text.
    /// </summary>
    private static bool ringstatus = false;
    private static bool micstatus = false;
    private static bool mastermode = true;
    /// <summary>
    /// Holds the last result read in RespondToMessage; being public and static, it can still be
    /// read after the form closes.
    /// </summary>
    public static CommonForm.slaveresstruct SlaveTelRes;
    private Label lringstatus;
    private Label lmicstatus;
    private Label lline;
    
    public MSTelephone(bool master) : base()
    {
      Name="Acoustic Pair Detection";
      HeadMenu.Text=txt.GetText(txt.TELEPHONESTR);
      fb4.Text="RING";
      fb4.Click+=new EventHandler(fb4_Click);
      fb4.Enabled=true;
      fb6.Text=txt.GetText(txt.MICROPHOESTR);
      fb6.Click+=new EventHandler(fb6_Click);
      fb6.Enabled=true;
      startstopButton.Visible=false;
      
      lringstatus = CreateLabel1("n",14,txt.GetText(txt.OFF_STR),1,465,416);
      lmicstatus  = CreateLabel1("n",14,txt.GetText(txt.OFF_STR),1,730,416);
      lline  = CreateLabel1("n",14,txt.GetText(txt.LINESTR)+": "+txt.GetText(txt.L1STR),1,400,200);
      
      // The message window's handle is passed on before any command is sent.
      SendMeasNotify(MsgWin.Hwnd);
      
      mastermode = master;
      // TelCmd is one record reused for every request: size is set from Marshal.SizeOf each time,
      // and fields left unwritten keep their values from the previous request.
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=2;
      TelCmd.data0=1;
      SendMeasCmd(TelCmd);
      
      // Master sends func 10 with data0 1, which esc_Click later undoes with data0 0; slave sends
      // func 9 instead.
      if(mastermode)
      {
        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=10;
        TelCmd.data0=1;
        SendMeasCmd(TelCmd);
      }
      else
      {
        // data0 is not set here, so it still holds 1 from the func 2 request above.
        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=9;
        SendMeasCmd(TelCmd);
      }
      
      // Ends with func 3 and data0 1, the same state each toggle button restores after its change.
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=3;
      TelCmd.data0=1;
      SendMeasCmd(TelCmd);
    }

    /// <summary>
    /// Each press flips ringstatus and updates the label to match. The on branch sends func 3 with
    /// data0 0 and then func 5. The off branch sends func 6 and then restores func 3 with data0 1.
    /// </summary>
    private void fb4_Click(Object sender, EventArgs e)
    {
      ringstatus=!ringstatus;
      if(ringstatus)
      {
        lringstatus.Text = txt.GetText(txt.ON_STR);
        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=3;
        TelCmd.data0=0;
        SendMeasCmd(TelCmd);

        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=5;
        TelCmd.data0=400;
        // data1 through data5 are cleared so that no leftovers from earlier requests go out with
        // func 5.
        TelCmd.data1=0;
        TelCmd.data2=0;
        TelCmd.data3=0;
        TelCmd.data4=0;
        TelCmd.data5=0;
        SendMeasCmd(TelCmd);       
      }
      else
      {
        lringstatus.Text = txt.GetText(txt.OFF_STR);
        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=6;
        SendMeasCmd(TelCmd);

        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=3;
        TelCmd.data0=1;
        SendMeasCmd(TelCmd);       
      }
    }
    
    /// <summary>
    /// Follows the same toggle pattern as fb4_Click, with func 4 carrying the new state in data0.
    /// Example: a first press sets micstatus true, then sends func 3/0 followed by func 4/1; the
    /// next press sends func 4/0 followed by func 3/1.
    /// </summary>
    private void fb6_Click(Object sender, EventArgs e)
    {
      micstatus=!micstatus;
      if(micstatus)
      {
        lmicstatus.Text = txt.GetText(txt.ON_STR);
        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=3;
        TelCmd.data0=0;
        SendMeasCmd(TelCmd);

        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=4;
        TelCmd.data0=1;
        SendMeasCmd(TelCmd);       
      }
      else
      {
        lmicstatus.Text = txt.GetText(txt.OFF_STR);
        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=4;
        TelCmd.data0=0;
        SendMeasCmd(TelCmd);

        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=3;
        TelCmd.data0=1;
        SendMeasCmd(TelCmd);       
      }
    }

    /// <summary>
    /// Shutdown order is func 3 with data0 0, then the master-only func 10 reset, then func 0, and
    /// only then the Cancel result that closes the form.
    /// </summary>
    protected override void esc_Click(Object sender, EventArgs e)
    {
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=3;
      TelCmd.data0=0;
      SendMeasCmd(TelCmd);
      
      if(mastermode)
      {
        TelCmd.size=(short)Marshal.SizeOf(TelCmd);
        TelCmd.cmd=10;
        TelCmd.func=10;
        TelCmd.data0=0;
        SendMeasCmd(TelCmd);
      }
      
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=0;
      SendMeasCmd(TelCmd);

      DialogResult=DialogResult.Cancel;
    }
    
    public override void RespondToMessage(Int32 wparam, Int32 lparam)
    {
      // Reads results until GetMeasRes returns 0, so one notification drains every queued result.
      while(true)
      {
      	int result=GetMeasRes(ref measresbuf);
      	if (result==0) return;

        SlaveTelRes = ReadStruct<CommonForm.slaveresstruct>(measresbuf);

        if(SlaveTelRes.res == (int)CommonForm.RESCODES.SLAVERESULTS)
        {
          // A HOOKOFF flag closes the form with Cancel and sends func 0, as esc_Click ends; the
          // loop keeps draining results afterwards.
          if((int)SlaveTelRes.flag == (int)CommonForm.SlaveMsgFlags.HOOKOFF)
          {
            DialogResult=DialogResult.Cancel;
            TelCmd.size=(short)Marshal.SizeOf(TelCmd);
            TelCmd.cmd=10;
            TelCmd.func=0;
            SendMeasCmd(TelCmd);
          }
        }
      }
    }
  }
}
