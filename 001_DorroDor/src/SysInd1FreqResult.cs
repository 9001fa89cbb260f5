/*
 * Shows the automatic test results at the setup's sysindfreq frequency: loss first, then noise,
 * return loss, impedance, balance, NEXT and FEXT, each with a remote-end and a central-end value.
 * The constructor creates a label row only for results whose ready flag is set, reading element 0
 * of each result array. When dir_type is 2, it also writes the same label texts as document rows
 * through AutomaticTest.docresline, optionally capturing the screen first, and then closes itself.
 */
using System.Drawing;
using System.Windows.Forms;



namespace DorroDor
{
	internal class SysInd1FreqResult : MeasForm
	{
		private Label col1;
		private Label col2;

		private Label lol;
		private Label nol;
		private Label retl;
		private Label impl;
		private Label ball;
		private Label nel;
		private Label fel;
		private Label atl0;

		private Label sysnamelabel;

		private Label mlab;
		private Label slab;

		private Label lolm;
		private Label nolm;
		private Label retlm;
		private Label implm;
		private Label ballm;
		private Label nelm;
		private Label felm;

		private Label nols;
		private Label retls;
		private Label impls;
		private Label balls;
		private Label nels;
		private Label fels;

		int lrx,lry;

		public SysInd1FreqResult()
		{
			// docmode stays false unless the dir_type 2 branch below sets it.
			AutoTestData.docmode=false;
 
			HeadMenu.Text=txt.GetText(txt.AUTOMATICTESTSTR);
 
			startstopButton.Visible=false;
        
			atl0=CreateLabel1("atl0",14, txt.GetText(txt.SYSTEMSTR)+":",0,217,74);
		
			sysnamelabel=CreateLabel1("sysnamelabel",14," ",0,417,74);
			sysnamelabel.Text=AutoTestData.AutomaticSetup.Systemname;
			SetLabelSize(sysnamelabel);
			sysnamelabel.Visible=true;
			
			col1=CreateLabel1("col1",14,txt.GetText(txt.FREQENCYSTR)+":",0,217,94);
			col1.Visible=true;
		   
			// sysindfreq is divided by 1,000,000, so 1500000 shows as "1.5" with the MHz text.
			col2=CreateLabel1("col1",14,(AutoTestData.AutomaticSetup.sysindfreq/1000000f).ToString()+" "+txt.GetText(txt.MHZSTR),0,417,94);
			col2.Visible=true;
		  
			col1.Text=txt.GetText(txt.FREQENCYSTR)+" ["+txt.GetText(txt.KHZSTR)+"]";
			
			SetLabelSize(col1);

			// lrx and lry act as a layout cursor: rows start at y=130, and each row that is shown
			// moves the cursor down 25.
			lrx=30;lry=2*65;

			if(AutoTestData.AutoResults.loss_ready==true)
			{
				lol=CreateLabel1("losslabel",14,txt.GetText(txt.LOSSSTR)+":",0,lrx,lry);
		
				// ARLoss holds hundredths of a dB, so 1234 becomes 12.34 and shows as "12.3" dB at
				// x=300.
				lolm=CreateLabel1("losslabelm",14,((float)AutoTestData.AutoResults.ARLoss[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBSTR),0,lrx+270,lry);
			}
			// The end-header row is always added, even when no paired result is ready; slab at
			// x=200 sits over the _atR column and mlab at x=400 over the _atC column.
			lry=lry+25;
			lrx=400;
			mlab=CreateLabel1("masterlabel",14,txt.GetText(txt.ATCENTRALENDSTR)+":",0,lrx,lry);
			lrx=200;
			slab=CreateLabel1("slavelabel",14,txt.GetText(txt.ATREMOTEENDSTR)+":",0,lrx,lry);
			
			lrx=30;

			if(AutoTestData.AutoResults.noise_ready==true)
			{
				// Each block advances lry before it places labels, so a result that is not ready
				// leaves no gap.
				lry=lry+25;
				nol=CreateLabel1("noiselabel",14,txt.GetText(txt.NOISESTR)+":",0,lrx,lry);
				nolm=CreateLabel1("noiselabelm",14,((float)AutoTestData.AutoResults.ARNoise_atR[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBMSTR),0,lrx+170,lry);
				nols=CreateLabel1("noiselabels",14,((float)AutoTestData.AutoResults.ARNoise_atC[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBMSTR),0,lrx+370,lry);
			}
			if(AutoTestData.AutoResults.retloss_ready==true)
			{
				lry=lry+25;
				retl=CreateLabel1("retlosslabel",14,txt.GetText(txt.RETURNLOSSSTR)+":",0,lrx,lry);
				retlm=CreateLabel1("retlosslabel",14,((float)AutoTestData.AutoResults.ARRetLoss_atR[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBSTR),0,lrx+170,lry);
				retls=CreateLabel1("retlosslabel",14,((float)AutoTestData.AutoResults.ARRetLoss_atC[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBSTR),0,lrx+370,lry);

			}

			if(AutoTestData.AutoResults.imped_ready==true)
			{
				lry=lry+25;
				impl=CreateLabel1("impedancelabel",14,txt.GetText(txt.IMPEDANCESTR)+":",0,lrx,lry);
				// Impedance is stored in tenths and shown with no decimals: 503 becomes 50.3 and
				// shows as "50".
				implm=CreateLabel1("impedancelabel",14,((float)AutoTestData.AutoResults.ARImp_atR[0]/10).ToString("0")+" "+txt.GetText(txt.OHMSTR),0,lrx+170,lry);
				impls=CreateLabel1("impedancelabel",14,((float)AutoTestData.AutoResults.ARImp_atC[0]/10).ToString("0")+" "+txt.GetText(txt.OHMSTR),0,lrx+370,lry);

			}
			if(AutoTestData.AutoResults.balance_ready==true)
			{
				lry=lry+25;
				ball=CreateLabel1("balancelabel",14,txt.GetText(txt.BALANCESTR)+":",0,lrx,lry);
				ballm=CreateLabel1("balancelabel",14,((float)AutoTestData.AutoResults.ARBalance_atR[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBSTR),0,lrx+170,lry);
				balls=CreateLabel1("balancelabel",14,((float)AutoTestData.AutoResults.ARBalance_atC[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBSTR),0,lrx+370,lry);

			}
			if(AutoTestData.AutoResults.next_ready==true)
			{
				lry=lry+25;
				nel=CreateLabel1("nextlabel",14,txt.GetText(txt.NEXTSTR)+":",0,lrx,lry);
				nelm=CreateLabel1("nextlabel",14,((float)AutoTestData.AutoResults.ARNext_atR[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBSTR),0,lrx+170,lry);
				nels=CreateLabel1("nextlabel",14,((float)AutoTestData.AutoResults.ARNext_atC[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBSTR),0,lrx+370,lry);

			}
			if(AutoTestData.AutoResults.fext_ready==true)
			{
				lry=lry+25;
				fel=CreateLabel1("fextlabel",14,txt.GetText(txt.FEXTSTR)+":",0,lrx,lry);
				felm=CreateLabel1("fextlabel",14,((float)AutoTestData.AutoResults.ARFext_atR[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBSTR),0,lrx+170,lry);
				fels=CreateLabel1("fextlabel",14,((float)AutoTestData.AutoResults.ARFext_atC[0]/100).ToString("0.0")+" "+txt.GetText(txt.DBSTR),0,lrx+370,lry);

			}
			// In this mode the results are written to the document as well as shown on screen.
			if(@var.dir_type==2)
			{
				AutoTestData.docmode=true;
				if(@var.setupdocument.Graphics==true)
				{
					// Show and DoEvents paint the form before docPrintSzkrin runs, so the labels
					// are drawn by that point.
					Show();
					Application.DoEvents();
					docPrintSzkrin();
					// The incremented picidx is written after a "<<<NEW PAGE" row, with "<<<" in
					// front of it.
					AutoTestData.picidx++;
					AutomaticTest.docresline("<<<NEW PAGE"," "," "," "," "," ");
					AutomaticTest.docresline("<<<"+AutoTestData.picidx.ToString()," "," "," "," "," ");
				}

        AutomaticTest.docresline(" "," "," "," "," "," ");
        // Each document row uses the same ready flag that created its label, because the label
        // fields stay null when their result was skipped.
        if(AutoTestData.AutoResults.loss_ready==true)
        {
						AutomaticTest.docresline(txt.GetText(txt.LOSSSTR)," "," ",lolm.Text," "," ");
        }
        // The remote-end heading goes in the fourth argument and the central-end heading in the
        // sixth, matching the _atR and _atC texts in the rows below.
        AutomaticTest.docresline(" "," "," ",txt.GetText(txt.ATREMOTEENDSTR)," ",txt.GetText(txt.ATCENTRALENDSTR));
		if(AutoTestData.AutoResults.noise_ready==true)
		{
			AutomaticTest.docresline(txt.GetText(txt.NOISESTR)," "," ",nolm.Text," ",nols.Text);
		}
		if(AutoTestData.AutoResults.retloss_ready==true)
		{
			AutomaticTest.docresline(txt.GetText(txt.RETURNLOSSSTR)," "," ",retlm.Text," ",retls.Text);
		}
		if(AutoTestData.AutoResults.imped_ready==true)
		{
			AutomaticTest.docresline(txt.GetText(txt.IMPEDANCESTR)," "," ",implm.Text," ",impls.Text);
		}
		if(AutoTestData.AutoResults.balance_ready==true)
		{
			AutomaticTest.docresline(txt.GetText(txt.BALANCESTR)," "," ",ballm.Text," ",balls.Text);
		}
		if(AutoTestData.AutoResults.next_ready==true)
		{
			AutomaticTest.docresline(txt.GetText(txt.NEXTSTR)," "," ",nelm.Text," ",nels.Text);
		}
		if(AutoTestData.AutoResults.fext_ready==true)
		{
			AutomaticTest.docresline(txt.GetText(txt.FEXTSTR)," "," ",felm.Text," ",fels.Text);
		}

		// esc_Click is called with null sender and arguments after Close, so that handler must not
		// read them.
		Close();
		esc_Click(null,null);
			}
		}

		/// <summary>
		/// Disposes only the two frequency labels; the result labels are not touched here.
		/// </summary>
		private void finishclass()
		{
			col1.Dispose();
            col2.Dispose();
		}
	 }
}
