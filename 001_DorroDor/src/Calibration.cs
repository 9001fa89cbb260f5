/*
 * Calibration menu that opens each calibration dialog modally from its buttons. Bridge
 * calibration, hardware test and service mode close the menu afterwards through fb1_Click, while
 * test-lead, loss and balance calibration return to it.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
	internal class Calibration : MeasForm
	{
		/// <summary>
		/// These first buttons are replaced by the ones CreateTxtButton1 returns in the
		/// constructor.
		/// </summary>
		protected Button b1=new Button(),b2=new Button(),b3=new Button(),b4=new Button() ;

		public Calibration()
		{
			Name="calibration";
			HeadMenu.Text=txt.GetText(txt.CALIBRATIONSTR);
			saveButton.Visible=false;
			prnscrButton.Visible=false;
			helpButton.Visible=false;
			startstopButton.Visible=false;
			escButton.Visible=false;

			DisableInfo();

			fb5.Text=txt.GetText(txt.HARDWARETESTSTR);
			fb5.Click+=new EventHandler(fb5_Click);
			fb6.Text=txt.GetText(txt.SERVICEMODESTR);
			fb6.Click+=new EventHandler(fb6_Click);
			fb1.Text=txt.GetText(txt.ESCSTR);
			fb1.Click+=new EventHandler(fb1_Click);				
				

			// The buttons stack at y 186, 219, 252 and 285: each is 30 px tall with a 3 px gap.
			b1=CreateTxtButton1("b1",txt.GetText(txt.BRIDGESTR),284,186,200,30,new EventHandler(b1_Click));
			b2=CreateTxtButton1("b2",txt.GetText(txt.TESTLEADSSTR),284,219,200,30,new EventHandler(b2_Click));
			b3=CreateTxtButton1("b3",txt.GetText(txt.LOSSSTR),284,252,200,30,new EventHandler(b3_Click));
			b4=CreateTxtButton1("b4",txt.GetText(txt.BALANCE_LCLSTR),284,285,200,30,new EventHandler(b4_Click));
			// Bridge and test-lead calibration are offered only on units with the active bridge
			// option.
			if (!@var.options.ActiveBridge) 
			{
				b1.Visible=false;
				b2.Visible=false;
			}
		}

		private void fb1_Click(object sender, System.EventArgs e)
		{
			// Disposes the timer before closing; the other handlers that leave the menu call this
			// method.
			timer1.Dispose();
			DialogResult=DialogResult.Cancel;
		}

		private void fb5_Click(object sender, System.EventArgs e)
		{
			HWTEST HW=new HWTEST();
			fb1_Click(null,null);
		}

		//-----------------------------------------------
		private void fb6_Click(object sender, System.EventArgs e)
		{
			ServiceMeas si=new ServiceMeas();
			si.ShowDialog();
			si=null;
			fb1_Click(null,null);
		}
		

		//-----------------------------------------------
		private void b1_Click(object sender, System.EventArgs e)
		{

			// Sets the global measurement id before Cal is created; Cal's constructor already
			// sends the calibration command.
			@var.measid=163;
			Cal ca=new Cal();
			ca.ShowDialog();
			ca=null;
			fb1_Click(null,null);
		}

		//-----------------------------------------------
		private void b2_Click(object sender, System.EventArgs e)
		{
			// Sets the global direction type and measurement id before TestLeadCal's constructor
			// runs; unlike b1, this handler leaves the menu open afterwards.
			@var.dir_type=1;
			@var.measid=1000;
			TestLeadCal tlc=new TestLeadCal();
			tlc.ShowDialog();
			tlc=null;
		}

		private void b3_Click(object sender, System.EventArgs e)
		{
			LossCal lc=new LossCal();
			lc.ShowDialog();
			lc=null;
		}

		//--
		private void b4_Click(object sender, System.EventArgs e)
		{
			LCL lcl=new LCL();
			lcl.ShowDialog();
			lcl=null;
		}


	

	}
}
