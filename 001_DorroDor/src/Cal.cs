/*
 * Starts the bridge self-calibration while the form is being built: the constructor sends a
 * calibration command, registers the message window and starts the rest timer. RespondToMessage
 * later reads the result and either reports success and closes, or shows a failure text with the
 * Esc button.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices; 


namespace DorroDor
{
	internal class Cal : BrMeasForm
	{
		private const int MEASTIME=76;
		private System.Windows.Forms.Label measstat;
		
		
		public Cal()
		{
			Name="cal";

			saveButton.Visible=false;
			prnscrButton.Visible=false;
			helpButton.Visible=false;
			startstopButton.Visible=false;
			escButton.Visible=false;

			DisableInfo();
			measstat=CreateLabel1("msa",18.0f,txt.GetText(txt.MEASPROGRESSSTR),1,400,250);
			measstat.Visible=true;
			HeadMenu.Text=txt.GetText(txt.BRIDGESELFCASTR);

			// The command's size field is filled from the marshalled struct size before it is
			// sent.
			CalCmd.size=(short)Marshal.SizeOf(CalCmd);
			CalCmd.cmd=4;
			CalCmd.flag=1;
			SendMeasCmd(CalCmd);
			SendMeasNotify(MsgWin.Hwnd);

			RestTimer_ON(MEASTIME);
		}

		public override void RespondToMessage(int wparam, int lparam)
		{
			if (LoadCalRes()!=0)
			{
				Beep(DELVERYSHORT);
				RestTimer_OFF();
				if ((CalRes.flag & 1)==1)
				{
					escButton.Visible=true;
					measstat.Text=txt.GetText(txt.HARDWARETESTSTR)+" "+txt.GetText(txt.ERRORSTR);
					SetLabelSize(measstat);
				}
				else 
				{
					// Success when no bit in the 240 mask is set, or when bit 16 is clear on a
					// unit without a passive bridge; e.g. flag 32 without a passive bridge
					// succeeds, and flag 16 fails.
					if ((CalRes.flag & 240)==0 || (!@var.options.PassiveBridge && (CalRes.flag & 16)==0))
					{
						MesBox error=new MesBox(txt.GetText(txt.CALIBRATIONSTR),txt.GetText(txt.SELFCALOKSTR), Const.BGCOLOR, txt.GetText(txt.OKSTR), 4);
						error.ShowDialog();
						error=null;
						DialogResult=DialogResult.Cancel;
					}
					else 
					{
						escButton.Visible=true;
						if (@var.options.PassiveBridge && (CalRes.flag & 16)==0)
						{
							measstat.Text=txt.GetText(txt.PASSIVEBRIDGESTR) +" "+txt.GetText(txt.SELFCALFAILSTR) +" "+CalRes.flag.ToString();
						}
						else
						{
							measstat.Text=txt.GetText(txt.SELFCALFAILSTR)+" "+CalRes.flag.ToString();
						}
						SetLabelSize(measstat);
					}
				}
			}
			else
			{
				// No calibration record was found among the pending results, so the form stays
				// open with Esc shown.
				measstat.Text=txt.GetText(txt.CALNOTCOMLETEDSTR);
				SetLabelSize(measstat);
				escButton.Visible=true;
			}
		}

		/// <summary>
		/// Reads pending results until a calibration record appears, overwriting the shared CalRes
		/// each time. Returns 0 if the results run out first, otherwise the nonzero code of the
		/// call that delivered the record.
		/// </summary>
		private int LoadCalRes()
		{	
			int error_code;
			do
			{
				error_code = GetMeasRes(ref measresbuf);
				if (error_code == 0)
				{ 
					return 0;
				}
				else 
				{
					CalRes=ReadStruct<CommonForm.calresstruct>(measresbuf);
				}
					
			} while (CalRes.res!=(short)MeasRes.CalRes);
	
			return error_code;
		}
		
		// -------------------------------------------

		protected override void help_Click(Object sender, EventArgs e)
		{
		}
	
		
	
	}
}
