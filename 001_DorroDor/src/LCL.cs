/*
 * Balance calibration dialog: the constructor prepares a leak calibration command and waits. The
 * Start button sends that command and starts a rest timer, or sends STOP. RespondToMessage drains
 * results until a calibration record arrives, then shows OK or failure in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices; 

namespace DorroDor
{
	internal class LCL : MeasForm
	{
		private CommonForm.calcmdstruct calcmd;
		private CommonForm.calresstruct calres;
		public LCL()
		{
			Name="LCLCal";

			HeadMenu.Text=txt.GetText(txt.BALANCECALIBRATIONSTR);

			fb1.Enabled=false;
			fb2.Enabled=false;
			fb3.Enabled=false;
			fb4.Enabled=false;
			fb5.Enabled=false;
			fb6.Enabled=false;

			DisableInfo();
			helpButton.Visible=false;
			CreateLabel("l13",14f,txt.CONTINUEWITHSTARTSTR,1,354,374);
			// With German selected, the connection label is placed at y 328 instead of 351, which
			// is 23 px higher.
			if (@var.ActLang==@var.LangType.German)
			{
				CreateLabel("l12",14f,txt.CONNECTLCLCALSTR,1,354,328);
			}
			else
			{
				CreateLabel("l12",14f,txt.CONNECTLCLCALSTR,1,354,351);

			}
			CreatePicFromFile("BalCalTALRIVIO","BalCalTALRIVIO.bmp",210,100);

			SendMeasNotify(MsgWin.Hwnd);
			
			calcmd.size=(short)Marshal.SizeOf(calcmd);
			calcmd.cmd=4;
			calcmd.flag=(short)CalTest.Leak;
		}

		protected override void startstop_Click(object sender, EventArgs e)
		{

			if (MeasRunning)
			{
				MeasCmd.cmd=(short)Const.MEASCMD.STOP;
				SendMeasCmd(MeasCmd);
				startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
				MeasRunning=false;			
				RestTimer_OFF();
			}
			else
			{
				startstopButton.BackColor=Const.REDBUTTONCOLOR;
				MeasRunning=true;
				SendMeasCmd(calcmd);
				RestTimer_ON(65);

			}
		}

		/// <summary>
		/// Results are parsed only while a run is active; otherwise each pending result is
		/// discarded. If the results run out before a calibration record appears, the method
		/// returns and the run stays marked active.
		/// </summary>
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
				if (MeasRunning)
				{
					calres=ReadStruct<CommonForm.calresstruct>(measresbuf);
					if (calres.res==(long)MeasRes.CalRes) break;
				}
					
			} while (true);
			startstopButton.BackColor=Const.LGREENBUTTONCOLOR;
			MeasRunning=false;										
			
			string uzenet="Error";
			RestTimer_OFF();

			// Only flags 0 to 3 are mapped: 0 and 2 mean OK, 1 and 3 mean failure, and any other
			// value keeps the text "Error".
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
