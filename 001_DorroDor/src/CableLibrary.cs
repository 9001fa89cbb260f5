/*
 * Acts as the cable menu: it shows which cable is active and at what temperature, and opens the
 * dialogs that choose or view a cable. Each selection dialog changes the shared Cable state
 * itself. After it closes, ShowSelectedCable redraws the summary from Cable.MeasuredCable and
 * Cable.ActCable. While the form is open it sets var.measid to 6, and esc_Click restores the
 * earlier value after calling Cable.WriteActCableData.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
	class CableLibrary : MeasForm
	{
		protected System.Windows.Forms.Button AppliedCablesButton, StandardCablesButton, UserDefinedCablesButton, MultiSectionCablesButton, LoadedCablesButton;
		protected System.Windows.Forms.Label TemperatureLabel, CableTypeLabel, CableDescriptionLabel, CableTypesLabel;

		/// <summary>
		/// Holds the value of var.measid at construction so that esc_Click can put it back.
		/// </summary>
		private int save_meas_id;

		/// <summary>
		/// A nonzero NoSpecCable disables the multi-section and loaded buttons even when the
		/// options allow them; CableDatShow passes 1.
		/// </summary>
		public CableLibrary(int NoSpecCable) : base()
		{
			this.Name = "cable lib";
			HeadMenu.Text = txt.GetText(txt.CABLELIBRARYSTR);
			saveButton.Visible = false;
			prnscrButton.Visible = true;
			helpButton.Visible = false;
			startstopButton.Visible = false;
			escButton.Visible = true;

			fb1.Enabled = false;
			fb2.Enabled = false;
			fb3.Enabled = true; 
			fb4.Enabled = false;
			fb5.Enabled = false;
			fb6.Enabled = false;
	
			fb3.Text = txt.GetText(txt.TEMPERATURESTR);
			fb3.Click += new System.EventHandler(this.fb3_Click);

			AppliedCablesButton = CreateTxtButton("b1", txt.APPLIEDCABLESTR, 257, 96, 270, 30, new System.EventHandler(this.AppliedCablesButton_Click));
			StandardCablesButton = CreateTxtButton("b2", txt.STANDARDSTR, 257, 258, 270, 30, new System.EventHandler(this.StandardCablesButton_Click));
			UserDefinedCablesButton = CreateTxtButton("b3", txt.USERDEFINEDSTR, 257, 291, 270, 30, new System.EventHandler(this.UserDefinedCablesButton_Click));
			MultiSectionCablesButton = CreateTxtButton("b4", txt.MULTISECTIONSTR, 257, 324, 270, 30, new System.EventHandler(this.MultiSectionCablesButton_Click));
			LoadedCablesButton = CreateTxtButton("b5", txt.LOADEDSTR, 257, 357, 270, 30, new System.EventHandler(this.LoadedCablesButton_Click));
			DisableInfo();

			// Options gate the two special cable kinds. A missing option grays out and disables
			// its button, and GFast hides the loaded button entirely.
			if (!var.options.MSCables)
			{
				MultiSectionCablesButton.ForeColor = Const.DARKGRAYCOLOR;
				MultiSectionCablesButton.Enabled = false;
			}
			if (!var.options.LoadedCables)
			{
				LoadedCablesButton.ForeColor = Const.DARKGRAYCOLOR;
				LoadedCablesButton.Enabled = false;
			}
			if (var.options.GFast)
			{
				LoadedCablesButton.Visible = false;
			}

			if (var.options.MSCables && NoSpecCable != 0)
			{
				MultiSectionCablesButton.ForeColor = Const.DARKGRAYCOLOR;
				MultiSectionCablesButton.Enabled = false;
			}
			if (var.options.LoadedCables && NoSpecCable != 0)
			{
				LoadedCablesButton.ForeColor = Const.DARKGRAYCOLOR;
				LoadedCablesButton.Enabled = false;
			}


			TemperatureLabel = CreateLabel1("l4", 14, " ", 1, 392, 177);
			CableTypeLabel = CreateLabel1("l1", 14, " ", 1, 392, 152);
			CableDescriptionLabel = CreateLabel1("l2", 14, " ", 1, 392, 127);
			CableTypesLabel = CreateLabel("l3", 14, txt.CABLETYPESSTR, 1, 392, 230);


			// measid is switched only after the controls exist and just before the summary is
			// drawn.
			save_meas_id = var.measid;
			var.measid = 6;
			ShowSelectedCable();
		}

		/// <summary>
		/// Single cables of type 0 or 1 show the name and the diameter in hundredths, so dia 55
		/// appears as Ø 0.55; any other type leaves both lines empty. The applied-cable button is
		/// enabled for a single cable and disabled for multi-section or loaded cables. For an
		/// unknown kind it keeps its previous state.
		/// </summary>
		private void ShowSelectedCable()
		{
			string s20, s;
			char DiameterSign = 'Ø';

			switch (Cable.MeasuredCable.MeasuredCableType)
			{
				case Cable.MeasuredCableType.ActCable:
					switch (Cable.ActCable.type)
					{
						case 0: // standard

							s20 = Cable.ActCable.name + "   " + DiameterSign + " " + ((float)Cable.ActCable.dia / 100.0F).ToString("F2") + " " + txt.GetText(txt.MMSTR);
							s = txt.GetText(txt.STANDARDCABLESSTR);
							break;

						case 1: //User defined
							s20 = Cable.ActCable.name + "   " + DiameterSign + " " + ((float)Cable.ActCable.dia / 100.0F).ToString("F2") + " " + txt.GetText(txt.MMSTR);
							s = txt.GetText(txt.USERDEFINEDSTR);
							break;

						default:
							s20 = "";
							s = "";
							break;
					}
					AppliedCablesButton.Enabled = true;
					break;


				case Cable.MeasuredCableType.MultiSectionCable:
					s20 = "";
					s = txt.GetText(txt.MULTISECTIONCABLESTR);
					AppliedCablesButton.Enabled = false;
					break;


				case Cable.MeasuredCableType.LoadedCable:
					s20 = "";
					s = txt.GetText(txt.LOADEDCABLESTR);
					AppliedCablesButton.Enabled = false;
					break;

				default:
					s20 = "";
					s = "";
					break;


			}

			CableTypeLabel.Text = s20;
			SetLabelSize(CableTypeLabel);
			CableDescriptionLabel.Text = s;
			SetLabelSize(CableDescriptionLabel);
			TemperatureLabel.Text = txt.GetText(txt.CABLETEMPERATURESTR) + ":" + ((float)Cable.MeasuredCable.ActTemp / 10).ToString("F1") + " " + txt.GetText(txt.CELSIUS_STR);
			SetLabelSize(TemperatureLabel);

		}


		/// <summary>
		/// Temperature changes go through Cable.SetActCableTemp, not a direct write to ActTemp, and
		/// the label updates only on OK. The limits are -40.0 to 99.9 in tenths of a degree.
		/// </summary>
		private void fb3_Click(object sender, System.EventArgs e)
		{

			var.SimpleInputInt = (int)Cable.MeasuredCable.ActTemp;
			SimpleInput si = new SimpleInput(txt.GetText(txt.CABLEDATASTR),
											 txt.GetText(txt.CABLETEMPERATURESTR), txt.GetText(txt.CELSIUS_STR),
											 true, true, -400, 999, 1);
			DialogResult ret;

			ret = si.ShowDialog();
			si = null;

			if (ret == DialogResult.OK)
			{
				Cable.SetActCableTemp(var.SimpleInputInt);
				TemperatureLabel.Text = txt.GetText(txt.CABLETEMPERATURESTR) + ":" + ((float)Cable.MeasuredCable.ActTemp / 10).ToString("F1") + " " + txt.GetText(txt.CELSIUS_STR);
				SetLabelSize(TemperatureLabel);

			}

		}


		/// <summary>
		/// Opens the active cable with only temperature editable. Since temperature is global, OK
		/// only recomputes the active cable's wres from its wresref20 at the new temperature.
		/// </summary>
		private void AppliedCablesButton_Click(object sender, System.EventArgs e)
		{
			CableDatShow cd = new CableDatShow(Cable.ActCable, false, true, false);
			if (cd.ShowDialog() == DialogResult.OK)
			{
				Cable.ActCable.wres = Cable.CalculateResvsTemp(Cable.ActCable.wresref20, Cable.MeasuredCable.ActTemp, Cable.ActCable.material);
			}
			cd = null;


		}





		/// <summary>
		/// This and the next three handlers open a dialog that sets the active cable itself. The
		/// summary is then redrawn whatever the dialog returned.
		/// </summary>
		private void StandardCablesButton_Click(object sender, System.EventArgs e)
		{
			StandardCableSelection si = new StandardCableSelection();
			si.ShowDialog();
			si = null;
			ShowSelectedCable();
		}

		private void UserDefinedCablesButton_Click(object sender, System.EventArgs e)
		{

			UserCableSelection si = new UserCableSelection();
			si.ShowDialog();
			si = null;
			ShowSelectedCable();

		}

		private void MultiSectionCablesButton_Click(object sender, System.EventArgs e)
		{

			MultiSectionCable si = new MultiSectionCable(true);
			si.ShowDialog();
			si = null;
			ShowSelectedCable();

		}

		private void LoadedCablesButton_Click(object sender, System.EventArgs e)
		{

			LoadedCable si = new LoadedCable(true);
			si.ShowDialog();
			si = null;
			ShowSelectedCable();

		}
		/// <summary>
		/// Leaving the menu first writes the active cable data, then restores measid, disposes the
		/// timer and sets Cancel to close the form.
		/// </summary>
		protected override void esc_Click(object sender, System.EventArgs e)
		{
			Cable.WriteActCableData();
			var.measid = this.save_meas_id;
			timer1.Dispose();
			this.DialogResult = DialogResult.Cancel;

		}

	}
}
