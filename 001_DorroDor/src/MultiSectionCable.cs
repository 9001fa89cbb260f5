/*
 * Edits a cable made of up to ten sections, each with a length and cable parameters, shown as rows
 * of a section button plus five labels. The working array mscbsarr holds the rows, which are
 * filled from index 0 with no gaps; a length of 0 marks an empty row. Function keys add, insert,
 * change length, pick cable, delete and clear; they all act on selsection, and SetButtons
 * re-enables keys from selsection and mcablesnum after each change. Apply copies the rows back to
 * Cable.ActMultiSectionCable, writes them out and marks the measured cable as multi-section. In
 * view-only mode the rows are only displayed.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace DorroDor
{
	internal class MultiSectionCable : MeasForm
	{
		#region VARIABLES

		protected Label l1, l2, l3;
		protected Button[] cb = new Button[10];
		protected Label[] cleng = new Label[10];
		protected Label[] cname = new Label[10];
		protected Label[] cdiam = new Label[10];
		protected Label[] cmater = new Label[10];
		protected Label[] cresi = new Label[10];

		/// <summary>
		/// selsection is the highlighted row, or -1 when none is selected; mcablesnum counts the
		/// filled rows, which occupy indices 0 to mcablesnum-1.
		/// </summary>
		private int selsection, mcablesnum;
		/// <summary>
		/// Slots 0 to 9 back the ten rows; slot 10 is a scratch slot used by insert (fb2), and
		/// DispValue ignores it.
		/// </summary>
		private Cable.MultiSectionCableDatStruct[] mscbsarr = new Cable.MultiSectionCableDatStruct[11];

		#endregion

		// Constructor
		public MultiSectionCable(bool editable)
		{
			this.Name="MultiSecCab";
			this.HeadMenu.Text=txt.GetText(txt.MULTISECTIONCABLESTR);
			
			this.saveButton.Visible=false;
			this.prnscrButton.Visible=true;
			this.helpButton.Visible=false;
			this.escButton.Visible=true;
			
			this.startstopButton.Visible=true;
			this.startstopButton.Text=txt.GetText(txt.APPLYSTR);
			this.startstopButton.Enabled=false;
			this.startstopButton.BackColor=Const.BUTTONCOLOR;
			
			fb1.Enabled=false;
			fb2.Enabled=false;
			fb3.Enabled=false;
			fb4.Enabled=false;
			fb5.Enabled=false;
			fb6.Enabled=false;
						
			if(editable)
			{
				fb1.Text=txt.GetText(txt.NEWSTR);
				fb1.Click+=new EventHandler(fb1_Click);	
	
				fb2.Text=txt.GetText(txt.INSERTSTR);
				fb2.Click+=new EventHandler(fb2_Click);	

				fb3.Text=txt.GetText(txt.LENGTHSTR);	
				fb3.Click+=new EventHandler(fb3_Click);	

				fb4.Text=txt.GetText(txt.CABLESTR);
				fb4.Click+=new EventHandler(fb4_Click);	

				fb5.Text=txt.GetText(txt.DELETESTR);					
				fb5.Click+=new EventHandler(fb5_Click);	

				fb6.Text=txt.GetText(txt.EMPTYSTR);
				fb6.Click+=new EventHandler(fb6_Click);	
			} else  //non editable
			{
				fb1.Text="";
				fb2.Text="";
				fb3.Text="";
				fb4.Text="";
				fb5.Text="";
				fb6.Text="";
			}

			for(int i=0; i<10; i++)
			{
				cb[i]=CreateTxtButton1("cb","",40,110+i*33,50,30,
					new EventHandler(cb_Click));
				cb[i].Text="S "+(i+1);
				cb[i].Visible=false;

				cleng[i]=CreateLabel1("ctl", 14, "", Const.TEXTR, 190, 114+i*33);
				cname[i]=CreateLabel1("ctl", 14, "", Const.TEXTC, 280, 114+i*33);
				cdiam[i]=CreateLabel1("cdl", 14, "", Const.TEXTC, 400, 114+i*33);
				cmater[i]=CreateLabel1("ctl", 14, "", Const.TEXTC, 480, 114+i*33);
				cresi[i]=CreateLabel1("ctl", 14, "", Const.TEXTC, 560, 114+i*33);
			}

			l1=CreateLabel("cn",14, txt.SECTIONSTR,Const.TEXTC, 65, 85);
			l2=CreateLabel("dia",14, txt.CABLETYPESTR,Const.TEXTC, 400, 85);
			l3=CreateLabel("ct",14, txt.LENGTHSTR,Const.TEXTC, 160, 85);

			CreatePicFromFile("p1","bridge\\multy_section.bmp",130, 45);

			CreateRedLine(130, 110, 67);
			CreateRedLine(235, 110, 380); 

	// Load data and show
			if(editable) mcablesnum=Cable.ReadMultiSectionCableData();
			else
			{
				// In view-only mode the count is taken from the shared array by counting sections
				// up to the first zero length.
				this.mcablesnum=0;
				for(int i=0; i<10; i++)
					if(Cable.ActMultiSectionCable[i].length==0) break;
					else mcablesnum++;
			}
			
			for(int i=0; i<mcablesnum; i++)	
			{
				mscbsarr[i]=Cable.ActMultiSectionCable[i];
				// The working resistance is recomputed from the 20-degree reference value at the
				// current temperature before the row is displayed.
				mscbsarr[i].Cable.wres=Cable.CalculateResvsTemp(mscbsarr[i].Cable.wresref20, Cable.MeasuredCable.ActTemp,mscbsarr[i].Cable.material);
				DispValue(1,i);
				DispValue(2,i);
			}
			
			// Rows past the count get length 0, so DispValue blanks their labels and hides their
			// buttons.
			for(int i=mcablesnum; i<10; i++)
			{
				mscbsarr[i].length=0;
				DispValue(1,i);	
				DispValue(2,i);				
			}
			
// Set buttons
			selsection=-1;
			
			if(editable) SetButtons();
			else
			{
				// Hiding Apply and disabling every row button leaves nothing that can change the
				// data.
				startstopButton.Visible=false;
				for(int i=0; i<10; i++)
					cb[i].Enabled=false;
			}
			
			DisableInfo();			
		}
		
		#region Button click events
		//----------------------------------------------------------------
		
		private void cb_Click(object sender, EventArgs e)
		{
			Button bbb=(Button)sender;
			IntPtr p1=bbb.Handle;
			int i;
	
			for(i=0; i<10; i++)
				cb[i].BackColor=Const.BUTTONCOLOR;
			for(i=0; i<10; i++)	
				if(p1==cb[i].Handle) break;
				
			cb[i].BackColor=Const.LGREENBUTTONCOLOR;
			selsection=i;
	
			// An empty length label marks an unused row, so clicking it asks for a length; only on
			// OK does the row become a section and the count grow. On cancel the row stays
			// selected but empty.
			if(cleng[i].Text=="")		// No length, so there is a new one
				if(SetCabLength(true))
				{
					this.cb[selsection].Visible=true; 
					mcablesnum++;
				}
		
			SetButtons();
		}
		
		#endregion
		
		//----------------------------------------------------
		private void SetCabPar()
		{		
			// Takes the cable currently in Cable.ActCable without touching the length; selsection
			// may be the scratch slot 10 when called from insert.
			mscbsarr[selsection].Cable.name=Cable.ActCable.name;
			mscbsarr[selsection].Cable.ctype=Cable.ActCable.ctype;
			mscbsarr[selsection].Cable.vper2=Cable.ActCable.vper2;
			mscbsarr[selsection].Cable.material=Cable.ActCable.material;
			
			mscbsarr[selsection].Cable.dia=Cable.ActCable.dia;
			mscbsarr[selsection].Cable.wresref20=Cable.ActCable.wresref20;
			mscbsarr[selsection].Cable.wres=Cable.ActCable.wres;
			mscbsarr[selsection].Cable.mcap=Cable.ActCable.mcap;
			mscbsarr[selsection].Cable.wcap=Cable.ActCable.wcap;
		
			DispValue(2,selsection);

			SetButtons();
		}

		//----------------------------------------------
		private void SetButtons()
		{
		// Start/Stop
			if(mcablesnum>0) 
			{
				startstopButton.Enabled=true;
				fb6.Enabled=true;
			}
			else 
			{
				startstopButton.Enabled=false;
				fb6.Enabled=false;
			}
			
		// Others in form
			if(mcablesnum==10)
			{
				fb1.Enabled=false;
				fb2.Enabled=false;
			}
			else
			{
				fb1.Enabled=true;
				if(selsection>=0) fb2.Enabled=true;
				else fb2.Enabled=false;
			}
				
			if(selsection<0) 
			{
				fb3.Enabled=false;
				fb4.Enabled=false;
				fb5.Enabled=false;
			}
			else
			{
				fb3.Enabled=true;
				fb4.Enabled=true;
				fb5.Enabled=true;				
			}
		}
	
		//-------------------------------------------
		private bool SetCabLength(bool flag)
		{
			bool rv=false;

			// The current length is passed to the dialog through var.SimpleInputInt and read back
			// from it on OK; the dialog accepts 1 to 15000 metres. Returns true only on OK, and
			// flag false skips the display, as insert does for the scratch slot.
			var.SimpleInputInt=mscbsarr[selsection].length;
			SimpleInput si=new SimpleInput(txt.GetText(txt.SECTIONSTR)+"  "+
				(selsection+1).ToString(), txt.GetText(txt.LENGTHSTR), txt.GetText(txt.METERSTR), true, false, 1, 15000, 0);
			si.ShowDialog();

			if(si.DialogResult==DialogResult.OK)
			{
				mscbsarr[selsection].length=(short)var.SimpleInputInt;
				if(flag) DispValue(1, selsection);
				rv= true; 
			}
			
			SetButtons();
			return rv;
		}	
//---------------
		private int WarningClear()
		{		
			MesBox msb=new MesBox(txt.GetText(txt.WARNINGSTR),
				txt.GetText(txt.AREYOUSURESTR), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
			DialogResult dr=msb.ShowDialog();
			msb=null;
			// Returns 1 when the user confirms and 0 otherwise.
			if(dr==DialogResult.OK) return 1;
			return 0;	
		}

		#region Function keys
		//-------------------------------------
		private int GetActNum()
		{
			int i;
	
			// Returns the index of the first zero-length slot, which is the first free row, or 10
			// when all rows are filled.
			for(i=0; i<10; i++)
				if(mscbsarr[i].length==0) break;
			
			return i;
		}
		
		//---------------------------------------
		private void fb1_Click(object sender, EventArgs e)
		{
			selsection=GetActNum();
			// The first free row is selected and cb_Click asks for its length; a cancel leaves the
			// length at 0, so the selection is dropped. Otherwise the new row takes the cable in
			// Cable.ActCable.
			cb_Click(cb[selsection],null);
			if(mscbsarr[selsection].length==0)
			{
				cb[selsection].BackColor=Const.BUTTONCOLOR;
				selsection=-1;
				SetButtons();
				return;
			}
				
			SetCabPar();
		}
	
		//------------------------------------------
		private void fb2_Click(object sender, EventArgs e)
		{
			int i, tmp=this.selsection;
	
			// The new section is built in scratch slot 10 first, so a cancelled length prompt
			// leaves the visible rows untouched.
			selsection=10;
			SetCabPar();
			
			if(SetCabLength(false))
			{	
				selsection=tmp;
			
				// Shifts rows down by one from the bottom so no row is overwritten before it is
				// copied. Example: sections in 0 to 2 with row 1 selected, then slots 8..1 move to
				// 9..2, so old row 1 lands in 2 and old row 2 in 3.
				for(i=8; i>=selsection; i--)
				{
					mscbsarr[i+1]=mscbsarr[i];
					DispValue(1,i+1);
					DispValue(2,i+1);
				}
			
				// The selected row is overwritten with the scratch slot, which holds the chosen
				// cable and the new length.
				mscbsarr[selsection]=mscbsarr[10];
				DispValue(1,selsection);
				DispValue(2,selsection);
				
				mcablesnum++;
			}
			else selsection=tmp;
				
			// Row buttons are shown or hidden according to whether their length label has text.
			for(i=0; i<9; i++)
				if(this.cleng[i].Text=="")
					this.cb[i].Visible=false;
				else this.cb[i].Visible=true;
					
			SetButtons();
		}
	
		//---------------------------------------------
		private void fb3_Click(object sender, EventArgs e)
		{
			SetCabLength(true);
		}
	
		//--------------------------------------------
		private void fb4_Click(object sender, EventArgs e)
		{		
			CableLibrary cl=new CableLibrary(1);
			cl.ShowDialog();
			cl=null;

			// The selected row takes whatever cable is in Cable.ActCable after the library dialog
			// closes, without checking the dialog result.
			SetCabPar();
		}
	
		//--------------------------------------------------
		private void fb5_Click(object sender, EventArgs e)
		{
			if(WarningClear()==0) return;

			// Rows below the selection move up by one; each step also blanks the source row, so
			// the row freed at the end is left empty. Example: rows 0 to 2 filled, delete row 0,
			// then 1 goes to 0, 2 goes to 1, and the empty row 3 goes to 2.
			for(int i=selsection; i<9; i++)
			{
				mscbsarr[i]=mscbsarr[i+1];
				DispValue(1,i);
				DispValue(2,i);

				if(mscbsarr[i].length==0)
				{
					this.cleng[i].Text="";
					this.cname[i].Text="";
					this.cdiam[i].Text="";
					this.cmater[i].Text="";
					this.cresi[i].Text="";
					this.cb[i].Visible=false;
				}
			
				mscbsarr[i+1].length=0;
				this.cleng[i+1].Text="";
				this.cname[i+1].Text="";
				this.cdiam[i+1].Text="";
				this.cmater[i+1].Text="";
				this.cresi[i+1].Text="";
				this.cb[i+1].Visible=false;			
			}
	
			// The last row is always cleared, because nothing shifts into it.
			mscbsarr[9].length=0;
			cleng[9].Text="";
			cname[9].Text="";
			cdiam[9].Text="";
			cmater[9].Text="";
			cresi[9].Text="";
			cb[9].Visible=false;					
	
			cb[selsection].BackColor=Const.BUTTONCOLOR;
		
			selsection=-1;
	
			mcablesnum--;
		
			SetButtons();
		}
	
		//---------------------------------------------
		private void fb6_Click(object sender, EventArgs e)
		{
			if(WarningClear()==0) return;

			// Clearing also deletes the saved multi-section file and, after the rows are emptied,
			// reverts the measured cable type to the single active cable.
			if(System.IO.File.Exists(var.AppPath+"\\Cables\\multi.cab"))
				System.IO.File.Delete(var.AppPath+"\\Cables\\multi.cab");
	
			for(int i=0; i<10; i++)
			{
				this.cb[i].Visible=false;
				this.cleng[i].Text="";
				this.cname[i].Text="";
				this.cdiam[i].Text="";
				this.cmater[i].Text="";
				this.cresi[i].Text="";					

				this.mscbsarr[i].length=0;			
			}
						
			this.selsection=-1;
			this.mcablesnum=0;
			this.SetButtons();		
			Cable.MeasuredCable.MeasuredCableType=
				Cable.MeasuredCableType.ActCable;
		}
		#endregion
			
		//----------------------------------------------------------
		protected override void startstop_Click(object sender, EventArgs e)
		{
			for(int i=0; i<10; i++)
			{
				// Only filled rows get their resistance recomputed, but all ten slots are copied,
				// so empty rows overwrite any sections left in the shared array.
				if(i<mcablesnum) 
					mscbsarr[i].Cable.wres=Cable.CalculateResvsTemp(
						mscbsarr[i].Cable.wresref20,Cable.MeasuredCable.ActTemp,mscbsarr[i].Cable.material);
				Cable.ActMultiSectionCable[i]=mscbsarr[i];				
			}

			Cable.WriteMultiSectionCableData();
			Cable.MeasuredCable.MeasuredCableType=
				Cable.MeasuredCableType.MultiSectionCable;

			esc_Click(sender, e);
		}
	
		//- - -- ---------------------
		private void DispValue(int i, int index)
		{
			// i chooses what to refresh, 1 for the length label and 2 for the cable labels; the
			// resistance column and the row button are then refreshed whatever i is.
			if(index>=10) return;

			switch(i)
			{
				case 1:
					if(this.mscbsarr[index].length==0) 
						this.cleng[index].Text="";
					else this.cleng[index].Text=
						 this.mscbsarr[index].length.ToString()+" "+txt.GetText(txt.MSTR);

					SetLabelSize(cleng[index]);
					break;
				
				case 2:
					if(this.mscbsarr[index].length==0)
					{
						this.cname[index].Text="";
						this.cdiam[index].Text="";
						this.cmater[index].Text="";
						this.cresi[index].Text="";
					}
					else
					{
						cname[index].Text=resizeText(mscbsarr[index].Cable.name,this.cname[index].Font,150);
						
						// Diameter is stored in hundredths of a millimetre, so a stored 125
						// displays as 1.25 mm.
						float fx=(float)mscbsarr[index].Cable.dia/(float)100.0;
						cdiam[index].Text=fx.ToString("F2")+" "+txt.GetText(txt.MMSTR);
				
						// Any material other than Cu is displayed as Al.
						if(mscbsarr[index].Cable.material==Cable.MaterialType.Cu) 
							cmater[index].Text=txt.GetText(txt.CU_STR);	
						else  this.cmater[index].Text=txt.GetText(txt.AL_STR);	
					}
					
					SetLabelSize(cname[index]);
					SetLabelSize(cdiam[index]);
					SetLabelSize(cmater[index]);
					break;
			}

// Draw resi
			for(i=0; i<10; i++)
			{
				if(this.mscbsarr[i].length==0) break;
				this.mscbsarr[i].Cable.wres=Cable.CalculateResvsTemp(
				this.mscbsarr[i].Cable.wresref20,Cable.MeasuredCable.ActTemp,this.mscbsarr[i].Cable.material);
				
				// Resistance is stored in hundredths of ohm per km, so 1842 displays as 18.42.
				float fx=(float)mscbsarr[i].Cable.wres/(float)100.0;
				this.cresi[i].Text=fx.ToString("F2")+" "+txt.GetText(txt.OHMPERKMSTR);
				SetLabelSize(cresi[i]);
			}

			if(mscbsarr[index].length==0)
			{
				this.cb[index].Visible=false;
				return;
			}
			else cb[index].Visible=true;
		}
	}
}
