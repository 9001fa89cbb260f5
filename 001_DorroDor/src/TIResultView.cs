/*
 * Shows a stored TI result read back from its .res file. The constructor puts the result name in
 * the header, clears the valid and unsaved flags, hides start/stop and calls loadResBin. Only when
 * that succeeds does it show the quality block and the sections chosen by BRMres.mode, and turn
 * fb6 into a button that opens the matching parameter dialog. loadResBin reads a common header and
 * then three records in order, storing them in TI.BRMres and AutoTestData.
 */
using System;
 
using System.Windows.Forms;

namespace DorroDor
{
    class TIResultView : TI
    {
        public TIResultView()
        {
            this.HeadMenu.Text = txt.GetText(txt.RESULTSTR) + " " + FFiles.GetLongName(var.measid);
            ValidRes = false;
            ResultNotSaved = false;
            // meas mode label
            MakeResLabel();

            startstopButton.Visible = false;

            if ( loadResBin(var.dir_filename + ".res") )
			{
				displayQualy();
				int i, mode = BRMres.mode;
				
                // Composite modes expand to a range of section codes: 4 runs i = 1..3, 8 runs 5..7
                // and 13 runs 9..12. Any other mode m runs only i = m, because mode is incremented
                // to act as the exclusive end of the loop.
                switch (mode)
				{
					case 4:
                        i = 1;
		                break;
	                case 8:
                        i = 5;
		                break;
	                case 13:
                        i = 9;
		                break;
                    default:
                        i = mode;
                        mode++;
                        break;
                }
                
                for (; i < mode; i++)
	            {
                    // For example, mode 8 shows resistance (5), then the ISO block with false plus
                    // the second ISO block (6), then the system block followed by NextMeas (7).
                    // Codes not listed here show nothing.
                    switch (i)
                    {
                        case 1:
                        case 5:
                        case 9:
                            MakeResistName();
		                    displayResist();
                            break;
                        case 2:
                            MakeIsoName();
                            displayISO1(true);
                            break;
                        case 6:
                        case 10:
                            MakeIsoName();
                            displayISO1(false);
                            MakeIso2Name();
		                    displayISO2();
                            break;
                        case 3:
                        case 7:
                            displaySystem();
                            NextMeas();
                            break;
                        case 11:
                            MakeCapacName();
                            displayCapac();
                            break;
                        case 12:
                            MakeVoltName();
                            displayVolt();
                            break;
                    }
		        }
				fb6.Text = txt.GetText(txt.PARAMETERSTR);
                fb6.Enabled = true;
				fb6.Click += new System.EventHandler(this.fb6_parameters_Click);
			}
        }

        private void fb6_parameters_Click(object sender, System.EventArgs e)
        {
            // Chooses the parameter dialog by var.measid; ids other than 142, 143 and 144 open
            // nothing.
            switch (var.measid)
            {
                case 144:
                   TIQualityParam qparform;
                   qparform = new TIQualityParam();
                   qparform.ShowDialog();
                   qparform = null;
                    break;
                case 143:
                   TINewInstallParam nparform;
                   nparform = new TINewInstallParam();
                   nparform.ShowDialog();
                   nparform = null;
                    break;
                case 142:
                        TIExistingParam oparform;
                        oparform = new TIExistingParam();
                        oparform.ShowDialog();
                        oparform = null;
                    break;
            }
        }
        /// <summary>
        /// Reads the file in sequence: num is the running byte offset, each read returns the bytes
        /// it used, and 0 means failure. If LoadCommon returns 100 and BRMstruct takes 60, the
        /// setup record is read at offset 160.
        /// </summary>
        protected bool loadResBin(string filenev)
    	{
            BRMstruct res = new BRMstruct();
            automaticsetupstruct autoset = new automaticsetupstruct();
            automaticresstruct autores = new automaticresstruct();
            int num = 0, siz;
            siz = LoadCommon(@"\Result", filenev, var.LoadFromUSB);
            if (siz == 0)
                return false;

            num = siz;
            siz = FileIO.ReadStructFromFile<BRMstruct>(out res, @"\Result", filenev, num, var.LoadFromUSB);
            if (siz == 0)
                return false;
            // Each record is stored as soon as it is read. A later failure therefore returns false
            // with the earlier values already replaced.
            TI.BRMres = res;
            num += siz;

            siz = FileIO.ReadStructFromFile<automaticsetupstruct>(out autoset, @"\Result", filenev, num, var.LoadFromUSB);
            if (siz == 0)
                return false;
            AutoTestData.AutomaticSetup = autoset;
            num += siz;

            siz = FileIO.ReadStructFromFile<automaticresstruct>(out autores, @"\Result", filenev, num, var.LoadFromUSB);
            if (siz == 0)
                return false;
            AutoTestData.AutoResults = autores;

    	    return true;
        }
       
     }
}
