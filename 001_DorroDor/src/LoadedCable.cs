/*
 * Shows or edits the loaded-cable record: coil count, coil resistance and base cable data. The
 * form works on lcbsarr, a struct copy, so edits stay local until Apply copies it into
 * Cable.ActLoadedCable and writes loaded.cab. In editable mode the record is read from file, or
 * its cable fields are seeded from Cable.ActCable when that read fails. Otherwise the shared
 * record is shown with its input buttons blanked and Apply hidden. Each input handler updates
 * lcbsarr, refreshes its label and re-checks whether Apply is allowed.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    class LoadedCable : MeasForm
    {
        /// <summary>
        /// Struct value: assigning from Cable.ActLoadedCable copies it, so the shared record stays
        /// unchanged until startstop_Click runs.
        /// </summary>
        Cable.LoadedCableDatStruct lcbsarr = new Cable.LoadedCableDatStruct();
        private Label coilnum, coilres, cname, cdiam, cmater, TestLabel1;

        public LoadedCable(bool editable)
        {
            this.Name = "LoadCab";
            HeadMenu.Text=txt.GetText(txt.LOADEDCABLESTR);

            fb1.Enabled=false; //not Active
            fb2.Enabled=true;
            fb3.Enabled=true;
            fb4.Enabled=true;
			fb5.Enabled=false; //not Active 
			fb6.Enabled=false; //not Active
           
			fb2.Click+= new EventHandler(this.fb2_Click);
			fb3.Click+= new EventHandler(this.fb3_Click);
			fb4.Click+=new EventHandler(this.fb4_Click);
			
            fb2.Text=txt.GetText(txt.N_STR); //Number of coils
            fb3.Text=txt.GetText(txt.Rc_STR); //measured coil resistance
            fb4.Text=txt.GetText(txt.CABLESSTR);
	
            saveButton.Visible=false; 
            prnscrButton.Visible=true;
            helpButton.Visible=false; 
            escButton.Visible=true;
            startstopButton.Visible = true; 
            startstopButton.Text = txt.GetText(txt.APPLYSTR); 
            // Enabled here, then recomputed by SetButton in editable mode or hidden in read-only
            // mode.
            startstopButton.Enabled = true;
            startstopButton.BackColor = Const.BUTTONCOLOR;

            CreatePicFromFile ("p1", "bridge\\loaded_cable.bmp", 140, 70 );
            CreateLabel1 ("l1", 14f, txt.GetText(txt.NUMBEROFCOILSSTR) + ":", 
                2, 400,
                264); 
            coilnum = CreateLabel1 ("l1a", 14f, "", 
                0, 400, 
                264);
           
            CreateLabel1 ("l2", 14f, txt.GetText(txt.RESISTANCEOFCOILSSTR) + ":", 
                2, 400,
                284); 
            coilres = CreateLabel1 ("l2a", 14f, "", 0, 
                400, 
                284); 
            
            CreateLabel1 ("l3", 14f, txt.GetText(txt.CABLENAMESTR) + ":", 
                2, 400,
                304); 
            cname = CreateLabel1 ("l3a", 14f, "", 
                0, 400,
                304); 
            
            CreateLabel1 ("l4", 14f, txt.GetText(txt.WIREDIAMETERSTR) + ":",
                2, 400,
                324); 
            cdiam = CreateLabel1 ("l4a", 14f, "", 
                0, 400,
                324); 
            
            CreateLabel1 ("l5", 14f, txt.GetText(txt.WIREMATERIALSTR) + ":",
                2, 400,
                344);
            cmater = CreateLabel1 ("ll5a", 14f, "", 
                0, 400,
                344); 
            
            TestLabel1 = CreateLabel1 ("ll5a", 14f, "", 
                1, 400, 384); 

            if (editable == true)
            {
                // A successful read also replaces Cable.ActLoadedCable, which is then copied. On
                // failure only the cable fields come from ActCable, so coilnum and coilres stay 0
                // and Apply starts disabled.
                if (Cable.ReadLoadedCableData() == 0)
                {
                    this.SetCabPar();
                }
                else
                {
                    lcbsarr = Cable.ActLoadedCable;
                }
            }
            else
            {
                lcbsarr = Cable.ActLoadedCable;
            }

            this.DispValue();
            
            if (editable == true)
            {
                this.SetButton();
            }
            else
            {
                fb2.Text = "";
                fb3.Text = "";
                fb4.Text = "";
                fb2.Enabled=false; //not Active
                fb3.Enabled=false; //not Active
                fb4.Enabled=false; //not Active
                startstopButton.Visible = false; 
            }
            DisableInfo();
        }

        /// <summary>
        /// Copies every cable field except type and num, which keep their current values in
        /// lcbsarr.
        /// </summary>
        private void SetCabPar()
        {
            lcbsarr.Cable.name = Cable.ActCable.name;
            lcbsarr.Cable.ctype = Cable.ActCable.ctype;
            lcbsarr.Cable.vper2 = Cable.ActCable.vper2;
            lcbsarr.Cable.material = Cable.ActCable.material;
            lcbsarr.Cable.dia = Cable.ActCable.dia;
            lcbsarr.Cable.wresref20 = Cable.ActCable.wresref20;
            lcbsarr.Cable.wres = Cable.ActCable.wres;
            lcbsarr.Cable.mcap = Cable.ActCable.mcap;
            lcbsarr.Cable.wcap = Cable.ActCable.wcap;
        }

        private void SetButton()
        {
            // Apply needs both coil values to be nonzero and the cable name to be non-empty.
            if ((lcbsarr.coilnum != 0) && (lcbsarr.coilres != 0) && (lcbsarr.Cable.name != ""))
            {
				startstopButton.Enabled = true;
            }
			else 
			{
				startstopButton.Enabled = false;
				
			}
        }
        private void DispValue()
        {
            cname.Text = lcbsarr.Cable.name;
            // Diameter and coil resistance are stored scaled by 100, so dia 40 shows as 0.40
            // followed by the mm text.
            cdiam.Text = ((float)lcbsarr.Cable.dia / 100).ToString("F2") + " " + txt.GetText(txt.MMSTR);      
            // Any material other than Cu is shown as Al.
            if ((int)lcbsarr.Cable.material == (int)Cable.MaterialType.Cu)
            {
                cmater.Text = txt.GetText(txt.CU_STR);
            }
            else
            {
                cmater.Text = txt.GetText(txt.AL_STR);
            }
			SetLabelSize(cname);
			SetLabelSize(cdiam);
			SetLabelSize(cmater);

            // Zero counts as unset and is shown as an empty label.
            if (lcbsarr.coilnum != 0)
            {
                coilnum.Text = lcbsarr.coilnum.ToString();
            }
            else
            {
                coilnum.Text = "";
            }
            SetLabelSize(coilnum);
            
            if (lcbsarr.coilres != 0)
            {
                coilres.Text = ((float)lcbsarr.coilres / 100).ToString("F2") + " " + txt.GetText(txt.OHMSTR);
            }
            else
            {
                coilres.Text = "";
            }
            SetLabelSize(coilres);
        }

        private void fb2_Click(object sender, EventArgs e)
        {
            SimpleInput a = 
                new SimpleInput(txt.GetText(txt.NUMBEROFCOILSSTR),txt.GetText(txt.N_STR),"",
                true,false,1,99,0);
            a.ShowDialog();
            a = null;

            // The dialog's result is read from the shared var.SimpleInputInt after the dialog
            // closes. Zero or a negative value leaves the previous coil count unchanged.
            if (var.SimpleInputInt > 0)
            {
                lcbsarr.coilnum = (short)var.SimpleInputInt;
                coilnum.Text = lcbsarr.coilnum.ToString();
                SetLabelSize(coilnum);
            }
            this.SetButton();
        }

        private void fb3_Click(object sender, EventArgs e)
        {
            SimpleInput a = 
                new SimpleInput(txt.GetText(txt.RESISTANCEOFCOILSSTR),txt.GetText(txt.Rc_STR),txt.GetText(txt.OHMSTR),
                true,false,10,9999,2);
			a.ShowDialog();
			a = null;
			if(var.SimpleInputInt > 0)
			{
			   // The entered integer is stored unchanged and shown divided by 100, so 1000
			   // displays as 10.00.
			   lcbsarr.coilres = (short)var.SimpleInputInt;
			   coilres.Text = ((float)lcbsarr.coilres / 100).ToString("F2") + " " + txt.GetText(txt.OHMSTR);
				SetLabelSize(coilres);
			}
            SetButton();
        }
        private void fb4_Click(object sender, EventArgs e)
        {
            CableLibrary cl = new CableLibrary(1);
            cl.ShowDialog();
            cl = null;

            // After the library dialog closes, the cable fields are copied again from
            // Cable.ActCable. Whatever the dialog left there becomes the base cable here.
            this.SetCabPar();
            this.DispValue();
            this.SetButton();
        }

        protected override void startstop_Click(object sender, EventArgs e) 
        {
            // wres is recomputed from wresref20 at the current measured temperature before the
            // record is saved.
            lcbsarr.Cable.wres = Cable.CalculateResvsTemp(lcbsarr.Cable.wresref20,
                    Cable.MeasuredCable.ActTemp, lcbsarr.Cable.material);
            Cable.ActLoadedCable = lcbsarr;
            Cable.WriteLoadedCableData();
            // The measurement switches to the loaded cable only after the file write. esc_Click
            // then leaves the form the same way the Esc button does.
            Cable.MeasuredCable.MeasuredCableType = Cable.MeasuredCableType.LoadedCable;
            this.esc_Click(sender, e);
        }
    }
}
