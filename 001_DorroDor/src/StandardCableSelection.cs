/*
 * Lists standard cables read from a semicolon-separated text file chosen by the local system, ten
 * rows per page. The user can pick one, view its data, or apply it as Cable.ActCable. Rows come
 * from cbsarr, which holds at most 100 records. actdisppos is the index of the first row on the
 * page, and selectedcablenum is the absolute index of the picked record, or -1 when nothing is
 * picked. The page buttons move actdisppos by ten and call DispCables, which refills the rows and
 * decides which buttons are enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace DorroDor
{
    class StandardCableSelection : MeasForm
    {
        protected Label l1, l2, l3;
        protected Button[] cb = new Button[10];
        protected Label[] cdiam = new Label[10];
        protected Label[] ctypel = new Label[10];
        /// <summary>
        /// Its capacity of 100 matches the read limit in ReadCableData; only the first cablesnum
        /// entries are filled.
        /// </summary>
        Cable.CableDatStruct[] cbsarr = new Cable.CableDatStruct[100];
        private StreamReader CableFile;
        private int cablesnum;
        private int actdisppos;
        private int selectedcablenum;

        public StandardCableSelection ()
        {
            this.Name = "select cables";
            HeadMenu.Text=txt.GetText(txt.STANDARDCABLESSTR);
            saveButton.Visible=false; 
            prnscrButton.Visible=true;
            helpButton.Visible=false; 
            startstopButton.Visible=true; 
            startstopButton.Text=txt.GetText(txt.APPLYSTR); 
            startstopButton.Enabled=false; //not Active
            startstopButton.BackColor = Const.BUTTONCOLOR;
            escButton.Visible=true; 
            fb1.Enabled=false; //not Active
            fb2.Enabled=true; 
            fb3.Enabled=false; //not Active
            fb4.Enabled=false; //not Active
            fb5.Enabled=false; //not Active
            fb6.Enabled=false; //not Active
            fb2.Text=txt.GetText(txt.VIEWSTR);
            fb2.Click+= new EventHandler(this.fb2_Click);
            fb6.Text=txt.GetText(txt.NEXTPGSTR);
            fb6.Click+=new EventHandler(this.fb6_Click);
            fb5.Text=txt.GetText(txt.PREVPGSTR);
            fb5.Click+=new EventHandler(this.fb5_Click);
			for(int i=0; i<10; i++) 
			{
				cb[i] =   CreateTxtButton1("cb", "", 
                    23, 96 + i*33, 
                    226, 30, new EventHandler(this.cb_Click));
                cb[i].Visible = false;
                
				cdiam[i] =   CreateLabel1("cdl", 14f, "", 
                    1, 334, 100 + i*33);
                cdiam[i].Visible = false;
                
				ctypel[i] =   CreateLabel1("ctl", 14f, "", 
                    1, 530, 100 + i*33);
                ctypel[i].Visible = false;
            }

            //szöveges fejrész
            l1 = CreateLabel("cn", 14f, txt.CABLENAMESTR,
                1, 136, 71);
            l2 = CreateLabel("dia", 14f, txt.DIAMETRSTR,
                1, 334, 71);
            l3 = CreateLabel("ct", 14f, txt.CABLETYPESTR,
                1, 530, 71);

            //vonal a fejrész alatt
			int linesz;
			// Each red line is as wide as its header label and starts half that width to the left
			// of the column position, 334 or 530.
			linesz = l2.Size.Width;
            CreateRedLine(334 - linesz/2, 96, linesz);
			linesz = l3.Size.Width;
            CreateRedLine(530 - linesz/2, 96, linesz);
            cablesnum = ReadCableData();

			// When the active cable came from this list (type 0), its num is used directly as the
			// row index for preselection.
			if(Cable.ActCable.type==0) 
			{
				this.selectedcablenum=Cable.ActCable.num;
			}
			else 
			{
				this.selectedcablenum=-1;
			}

            actdisppos=0;
            DispCables();
        }

        protected override void startstop_Click(object sender, EventArgs e)
        {
            Cable.ActCable.type = 0;
            // wres is recomputed so it matches MeasuredCable.ActTemp at the time of applying. The
            // whole record then replaces Cable.ActCable, and nothing is written to a file.
            cbsarr[this.selectedcablenum].wres =
                Cable.CalculateResvsTemp(cbsarr[this.selectedcablenum].wresref20, 
                Cable.MeasuredCable.ActTemp, cbsarr[this.selectedcablenum].material);
            Cable.ActCable = cbsarr[this.selectedcablenum];
            Cable.MeasuredCable.MeasuredCableType = Cable.MeasuredCableType.ActCable;
            this.esc_Click(sender, e);
        }

       // View function
       private void fb2_Click(object sender, EventArgs e)
       {
			CableDatShow b = new CableDatShow(this.cbsarr[this.selectedcablenum], false, false, false);
			b.ShowDialog(); 
			b = null;
        }
		
		// next page button
		private void fb6_Click(object sender, EventArgs e)
		{
            this.actdisppos = this.actdisppos + 10;
            this.DispCables();		
		}

		// prev page button
		private void fb5_Click(object sender, EventArgs e)
		{
            this.actdisppos = this.actdisppos - 10;
            this.DispCables();
  		}


		/// <summary>
		/// Fills the ten rows from cbsarr starting at actdisppos and returns m, the index just past
		/// the last row shown. Example with 23 cables: the page at 20 shows records 20 to 22, m is
		/// 23, rows 3 to 9 are hidden and Next is disabled.
		/// </summary>
		private int DispCables ()
		{
            int i, m;

            m = actdisppos;
            for (i = 0; i < 10; i++)
            {
                if (m == cablesnum)
                {
                    break;
                }
                cb[i].Text = cbsarr[m].name;
                cb[i].Visible = true;
                if (m == this.selectedcablenum) 
                {
	                cb[i].BackColor = Const.LGREENBUTTONCOLOR;
                }
                else 
                {
					cb[i].BackColor = Const.BUTTONCOLOR;
				}
                
                cdiam[i].Text = ((float)cbsarr[m].dia / 100).ToString("F2");
                SetLabelSize(cdiam[i]);
                cdiam[i].Visible = true;
                ctypel[i].Text = cbsarr[m].ctype;
                SetLabelSize(ctypel[i]);
                ctypel[i].Visible = true;
                
                m++;
            }
            for(  ; i < 10; i++)
            {
				cb[i].Visible = false;
                cdiam[i].Visible = false;
                ctypel[i].Visible = false;
            }
                
      		//* fb5>*
      		if (actdisppos >= 10)
      		{	
				fb5.Enabled = true; 
			}
      		else
      		{  
      			fb5.Enabled = false; 
                  }

           //* <fb6* 
            if (cablesnum > m)
            {
                fb6.Enabled = true; 
            }
            else
            {	
                fb6.Enabled = false; 
            }

			// View is allowed only when the selection lies on the current page. Apply stays
			// enabled for a selection on any page.
			if (this.selectedcablenum >= actdisppos && 
			this.selectedcablenum < actdisppos+10)
      		{	
				fb2.Enabled = true; 
			}
      		else
      		{	
				fb2.Enabled = false; 
			}
			
			if(this.selectedcablenum > -1)
			{
				startstopButton.Enabled = true;
			}
			else 
			{
				startstopButton.Enabled = false;
			}
			DisableInfo();
            return (m);
		}

        /// <summary>
        /// Reads up to 100 records, one per line, in the order
        /// num;name;ctype;vper2;material;dia;wresref20;mcap;wcap, and returns how many were read.
        /// It returns 0 when the file is missing, and extra fields are ignored.
        /// </summary>
        private int ReadCableData()
		{
            int i = 0;
            string strLine;
            string[] strArray;
            float actTemp = Cable.MeasuredCable.ActTemp;
			
			string path = var.AppPath + "\\Str\\";
			
			switch (var.options.LocalSystems) 
			{
				case var.LocalSystemsType.DT:
					path += "scable1.txt";
					break;
				case var.LocalSystemsType.TI:
					path += "scable2.txt";
					break;
				default:
					path += "scable0.txt";
					break;
			}
            if (!File.Exists(path))
            {
                return (0);
            }
            // The second argument lets StreamReader detect the encoding from a byte order mark.
            CableFile = new StreamReader(path, true);
            while (i < 100)
            {
                strLine = CableFile.ReadLine();
                if (strLine == null)
                {
                    break;
                }
                strArray = strLine.Split(';');
                // Lines with fewer than nine fields are skipped and do not count toward the 100.
                if (strArray.Length < 9)
                {
                    continue;
                }

				cbsarr[i] = new Cable.CableDatStruct();
				cbsarr[i].type = 0;
				// Numbers are parsed with the current culture, and a malformed numeric field
				// throws and ends the read.
				cbsarr[i].num = short.Parse(strArray[0]);
				cbsarr[i].name = strArray[1];
				cbsarr[i].ctype = strArray[2];
				cbsarr[i].vper2 = float.Parse(strArray[3]);
				// The material field is compared with the localized Cu text; any other value
				// becomes Al.
				if (strArray[4] == txt.GetText(txt.CU_STR)) 
				{
					cbsarr[i].material = Cable.MaterialType.Cu;
				}
				else
				{
					cbsarr[i].material = Cable.MaterialType.Al;
				}
				cbsarr[i].dia = float.Parse(strArray[5]);
				cbsarr[i].wresref20 = float.Parse(strArray[6]);
				// wres is derived at the measured temperature when the file is read, and
				// startstop_Click derives it again on apply.
				cbsarr[i].wres = Cable.CalculateResvsTemp(cbsarr[i].wresref20, 
                    actTemp, cbsarr[i].material);
				cbsarr[i].mcap = float.Parse(strArray[7]);
				cbsarr[i].wcap = float.Parse(strArray[8]);
                i++;
            }
            CableFile.Close();
            return (i);
        }
        /// <summary>
        /// Finds the clicked row by comparing window handles, highlights only that row, and records
        /// its absolute index by adding actdisppos.
        /// </summary>
        private void cb_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            int i;
            for (i = 0; i < 10; i++)
            {
                cb[i].BackColor = Const.BUTTONCOLOR;
            }
            for (i = 0; i < 10; i++)
            {
                if (btn.Handle == cb[i].Handle)
                {
                    break;
                }
            }
            cb[i].BackColor = Const.LGREENBUTTONCOLOR;
            this.selectedcablenum = i + actdisppos;
            this.fb2.Enabled = true;
            this.startstopButton.Enabled = true;
        }
	}
}
