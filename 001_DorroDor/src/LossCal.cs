/*
 * Loss self-calibration dialog: the constructor prepares a passive calibration command and waits,
 * the Start button sends it or sends STOP, and RespondToMessage reports the flag of the first
 * calibration record. Unlike the balance calibration, no rest timer is started or stopped.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices; 

namespace DorroDor
{
	internal class LossCal : MeasForm
	{
		private CommonForm.calcmdstruct calcmd;
		private CommonForm.calresstruct calres;

		public LossCal()
		{
			Name="LossCal";

			HeadMenu.Text=txt.GetText(txt.SELFCALIBRATIONSTR);

			fb1.Enabled=false;
			fb2.Enabled=false;
			fb3.Enabled=false;
			fb4.Enabled=false;
			fb5.Enabled=false;
			fb6.Enabled=false;

			DisableInfo();
			helpButton.Visible=false;
			CreateLabel("l13",14f,txt.CONTINUEWITHSTARTSTR,1,354,374);
			CreateLabel("l12",14f,txt.CONNECTL1TOL2STR,1,354,351);
			
			// The G.fast option selects a different wiring picture and position.
			if (@var.options.GFast)
			{
				CreatePicFromFile("LossCalTalrivio","LossCalGfast.bmp",210,100);
			}
			else
			{
				CreatePicFromFile("LossCalTalrivio","LossCalTALRIVIO.bmp",200,140);
			}

			SendMeasNotify(MsgWin.Hwnd);
			
			calcmd.size=(short)Marshal.SizeOf(calcmd);
			calcmd.cmd=4;
			calcmd.flag=(short)CalTest.Passive;
		}

		protected override void startstop_Click(object sender, EventArgs e)
		{

			if (MeasRunning)
			{
				MeasCmd.cmd=(short)Const.MEASCMD.STOP;
				SendMeasCmd(MeasCmd);
				startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
				MeasRunning=false;										
			}
			else
			{
				startstopButton.BackColor=Const.REDBUTTONCOLOR;
				MeasRunning=true;
				SendMeasCmd(calcmd);
			}
		}

		public override void RespondToMessage(int x, int y)
		{
			int error_code;
			do
			{
				error_code = GetMeasRes(ref measresbuf);
				if (error_code == 0)
				{ 
					return;
				}
				// Pending results are read and discarded while no run is active. The loop ends
				// only on a calibration record or an empty buffer, and an empty buffer returns
				// with the run still marked active.
				if (MeasRunning)
				{
					calres=ReadStruct<CommonForm.calresstruct>(measresbuf);
					if (calres.res==(long)MeasRes.CalRes) break;
				}
					
			} while (true);
			startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
			MeasRunning=false;										
			
			string uzenet="Error";
			// Flags 0 and 2 report OK, 1 and 3 report failure, and other values show "Error".
			switch (calres.flag)
			{
				case 0: uzenet=txt.GetText(txt.SELFCALOKSTR); break;
				case 1: uzenet=txt.GetText(txt.SELFCALFAILSTR); break;
				case 2: uzenet=txt.GetText(txt.SELFCALOKSTR); break;
				case 3: uzenet=txt.GetText(txt.SELFCALFAILSTR);break;

			}
			MesBox mes=new MesBox(txt.GetText(txt.CALIBRATIONSTR),uzenet,System.Drawing.Color.Black,"Ok");
			mes.ShowDialog();
			mes=null;

		}
	}
}
