using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DorroDor
{
  internal class MSTone : MeasForm
  {
    private Label ltone;
    private Label lline;

    public MSTone()
    {
      Name="Acoustic Pair Detection";
      HeadMenu.Text=txt.GetText(txt.TONEGENSTR);
      fb3.Text=txt.GetText(txt.ON_STR);
      fb3.Click+=new EventHandler(fb3_Click);
      fb3.Enabled=true;
      fb4.Text=txt.GetText(txt.OFF_STR);
      fb4.Click+=new EventHandler(fb4_Click);
      fb4.Enabled=true;
      startstopButton.Visible=false;
      
      ltone = CreateLabel1("n",14,txt.GetText(txt.TONESTR),1,400,416);
      lline = CreateLabel1("n",14,txt.GetText(txt.LINESTR)+": "+txt.GetText(txt.L1STR),1,400,200);

      // Every request refills size from Marshal.SizeOf before SendMeasCmd, and fields left
      // unwritten keep their previous values.
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=2;
      TelCmd.data0=1; //Line 1
      SendMeasCmd(TelCmd);     
      
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=3;
      TelCmd.data0=1;
      SendMeasCmd(TelCmd);       

      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=8;
      TelCmd.data0=30;
      SendMeasCmd(TelCmd);       
    }

    /// <summary>
    /// The func 11 start is sent only while func 3 holds data0 0, and func 3 is set back to 1
    /// afterwards, leaving the state the constructor set. No state is kept here, so repeated
    /// presses resend the same three requests.
    /// </summary>
    private void fb3_Click(Object sender, EventArgs e)
    {
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=3;
      TelCmd.data0=0;
      SendMeasCmd(TelCmd);       

      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=11;//Tone Gen Start
      TelCmd.data0=1; 
      SendMeasCmd(TelCmd);       
      
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=3;
      TelCmd.data0=1;
      SendMeasCmd(TelCmd);       
    }

    /// <summary>
    /// Mirrors fb3_Click, differing only in data0 0 for func 11.
    /// </summary>
    private void fb4_Click(Object sender, EventArgs e)
    {
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=3;
      TelCmd.data0=0;
      SendMeasCmd(TelCmd);       

      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=11;//Tone Gen Stop
      TelCmd.data0=0; 
      SendMeasCmd(TelCmd);       
      
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=3;
      TelCmd.data0=1;
      SendMeasCmd(TelCmd);                     
    }

    /// <summary>
    /// Unlike the telephone form, Cancel is set before func 0 is sent, and no func 3 reset is sent
    /// first.
    /// </summary>
    protected override void esc_Click(Object sender, EventArgs e)
    {
      DialogResult=DialogResult.Cancel;
      TelCmd.size=(short)Marshal.SizeOf(TelCmd);
      TelCmd.cmd=10;
      TelCmd.func=0;
      SendMeasCmd(TelCmd);
    }
  }
}
