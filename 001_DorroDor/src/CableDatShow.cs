/*
 * Shows one cable's parameters as a column of buttons with value labels beside them, and lets the
 * user edit them through modal input dialogs. The form works on its own record cbs: the
 * constructor sets it, the edit handlers change it, and the caller reads it back through
 * CableStruct after Save closes the form with OK. Temperature is not part of cbs. It lives in the
 * shared Cable.MeasuredCable.ActTemp, and on each full refresh the wire resistance is recomputed
 * from cbs.wresref20 at that temperature. Values are kept scaled by ten or a hundred and divided
 * for display, and var.SimpleInputInt carries each value into and out of SimpleInput.
 */
using System;
using System.Windows.Forms;       //Form, Button
using System.Threading;              //Thread
using System.Runtime.InteropServices;//DllImport
using System.IO;              //StreamReader,TextReader
using System.Drawing; 

namespace DorroDor
{ 
	class CableDatShow:MeasForm
	{
        protected System.Windows.Forms.Button TemperatureButton,NameButton,TypeButton,PvButton,WireMaterialButton,WireDiameterButton,WireResistanceButton,MutualCapacitanceButton,WireToGroundCapacitanceButton;
        protected System.Windows.Forms.Label TemperatureLabel,NameLabel,TypeLabel,PvLabel,MaterialLabel,DiameterLabel,ResistanceLabel,MutualCapacitanceLabel,WireToGroundCapacitanceLabel;
    
		/// <summary>
		/// Working record of the cable shown. Every edit handler writes into it, and fb4_Click
		/// replaces it with Cable.ActCable.
		/// </summary>
		private Cable.CableDatStruct cbs = new Cable.CableDatStruct();
		public Cable.CableDatStruct CableStruct
		{
			get
			{
				return cbs;
			}
			// Values assigned through the setter are discarded; the getter returns the record as
			// edited by this form.
			set
			{
			}
		}


		/// <summary>
		/// editable unlocks every field except temperature, and tempeditable unlocks temperature
		/// alone. Either one turns on the Save key fb6, while cablebutton turns on fb4, which opens
		/// the cable library. All buttons and labels are built before DisplayCableParams runs,
		/// because it writes to every label.
		/// </summary>
		public CableDatShow(Cable.CableDatStruct icbs, bool editable, bool tempeditable, bool cablebutton)
			: base()
		{
			cbs = icbs;

			this.Name = "cable data";
			HeadMenu.Text = txt.GetText(txt.CABLEDATASTR);
			saveButton.Visible = false;
			prnscrButton.Visible = true;
			helpButton.Visible = false;
			startstopButton.Visible = false;
			escButton.Visible = true;
			fb1.Enabled = false;
			fb2.Enabled = false;
			fb3.Enabled = false;
			fb5.Enabled = false;


			if ((!editable) && (!tempeditable))
			{
				fb6.Enabled = false;
				fb6.Text = "";
			}
			else
			{
				fb6.Enabled = true;
				fb6.Text = txt.GetText(txt.SAVESTR);
				fb6.Click += new System.EventHandler(this.fb6_Click);
			}

			if (cablebutton)
			{
				fb4.Enabled = true;
				fb4.Text = txt.GetText(txt.CABLESSTR);
				fb4.Click += new System.EventHandler(this.fb4_Click);
			}
			else
			{
				fb4.Enabled = false;
				fb4.Text = "";
			}



			// Parameter buttons sit in one column 33 pixels apart, from y=134 down to y=365, with
			// temperature set apart at y=68. Each label below is placed at x=413, 8 pixels lower
			// than its button.
			TemperatureButton = CreateTxtButton("b1", txt.CABLETEMPERATURESTR, 173, 68, 226, 30, new System.EventHandler(this.TemperatureButton_Click));
			NameButton = CreateTxtButton("b2", txt.CABLENAMESTR, 173, 134, 226, 30, new System.EventHandler(this.NameButton_Click));
			TypeButton = CreateTxtButton("b3", txt.CABLETYPESTR, 173, 167, 226, 30, new System.EventHandler(this.TypeButton_Click));
			// The velocity button text follows the selected unit, var.pvunit.
			switch (var.pvunit)
			{
				case var.PvType.Vper2:
					PvButton = CreateTxtButton("b4", txt.VPER2STR, 173, 200, 226, 30, new System.EventHandler(this.PvButton_Click));
					break;
				case var.PvType.VOP:
					PvButton = CreateTxtButton("b4", txt.VOPSTR, 173, 200, 226, 30, new System.EventHandler(this.PvButton_Click));
					break;
			}

			WireMaterialButton = CreateTxtButton("b5", txt.WIREMATERIALSTR, 173, 233, 226, 30, new System.EventHandler(this.WireMaterialButton_Click));
			WireDiameterButton = CreateTxtButton("b6", txt.WIREDIAMETERSTR, 173, 266, 226, 30, new System.EventHandler(this.WireDiameterButton_Click));
			WireResistanceButton = CreateTxtButton("b7", txt.WIRERESISTANCESTR, 173, 299, 226, 30, new System.EventHandler(this.WireResistanceButton_Click));
			MutualCapacitanceButton = CreateTxtButton("b8", txt.MUTUALCAPACSTR, 173, 332, 226, 30, new System.EventHandler(this.MutualCapacitanceButton_Click));
			WireToGroundCapacitanceButton = CreateTxtButton("b8", txt.WIRETOGNDCAPACSTR, 173, 365, 226, 30, new System.EventHandler(this.WireToGroundCapacitanceButton_Click));

			// With editable false, every button except temperature is disabled, so the form is a
			// view unless tempeditable is set.
			if (!editable)
			{
				 NameButton.Enabled=false;  TypeButton.Enabled=false;  PvButton.Enabled=false;
				 WireMaterialButton.Enabled=false;  WireDiameterButton.Enabled=false;  WireResistanceButton.Enabled=false;
				 MutualCapacitanceButton.Enabled=false;  WireToGroundCapacitanceButton.Enabled=false;
			}

			if (!tempeditable)
			{
				 TemperatureButton.Enabled = false;
			}

			TemperatureLabel = CreateLabel1("l1", 14, "", 0, 413, 76);
			NameLabel = CreateLabel1("l2", 14, "", 0, 413, 142);
			TypeLabel = CreateLabel1("l3", 14, "", 0, 413, 175);
			PvLabel = CreateLabel1("l4", 14, "", 0, 413, 208);
			MaterialLabel = CreateLabel1("l5", 14, "", 0, 413, 241);
			DiameterLabel = CreateLabel1("l6", 14, "", 0, 413, 274);
			ResistanceLabel = CreateLabel1("l7", 14, "", 0, 413, 307);
			MutualCapacitanceLabel = CreateLabel1("l8", 14, "", 0, 413, 340);
			WireToGroundCapacitanceLabel = CreateLabel1("l9", 14, "", 0, 413, 373);

			DisplayCableParams();
		}

		/// <summary>
		/// Opens the library with NoSpecCable=1, which keeps its multi-section and loaded choices
		/// disabled. The form then adopts Cable.ActCable in place of cbs, dropping any edits not
		/// yet saved, and redraws every label.
		/// </summary>
		private void fb4_Click(object sender, System.EventArgs e)
		{
			CableLibrary cl = new CableLibrary(1);
			cl.ShowDialog();
			cl = null;
			this.cbs = Cable.ActCable;
			DisplayCableParams();
		}



		/// <summary>
		/// InvCalculateResvsTemp maps the resistance at the current ActTemp back to the reference
		/// value for cbs.material, the inverse of CalculateResvsTemp. Setting DialogResult then
		/// closes the modal form so the caller can read CableStruct.
		/// </summary>
		private void fb6_Click(object sender, System.EventArgs e)
		{
			cbs.wresref20 = Cable.InvCalculateResvsTemp(cbs.wres, Cable.MeasuredCable.ActTemp, cbs.material);	
			this.DialogResult = DialogResult.OK;

		}

		/// <summary>
		/// Rebuilds all nine labels from cbs and the shared temperature. Each stored number is
		/// divided down for display: ActTemp 235 shows 23.5, dia 55 shows 0.55 and mcap 520 shows
		/// 52.0.
		/// </summary>
		private void DisplayCableParams()
		{

			TemperatureLabel.Text = ((float)Cable.MeasuredCable.ActTemp / 10).ToString("F1") + " " + txt.GetText(txt.CELSIUS_STR);
			SetLabelSize(TemperatureLabel);

			NameLabel.Text = resizeText(cbs.name, NameLabel.Font, 250);
			SetLabelSize(NameLabel);

			TypeLabel.Text = cbs.ctype;
			SetLabelSize(TypeLabel);

			switch (var.pvunit)
			{

				case var.PvType.Vper2:
					PvLabel.Text = ((float)cbs.vper2 / 10).ToString("F1") + " " + txt.GetText(txt.mPERusSTR);
					break;
				case var.PvType.VOP:
					// In VOP mode vper2 is shown as a percentage after dividing by 1.5. For
					// example, vper2 1000 (100.0 in the other mode) gives 1000 / 10 / 1.5 = 66.67,
					// shown as 66.7.
					PvLabel.Text = ((float)cbs.vper2 / 10.0F / 1.5f).ToString("F1") + " " + txt.GetText(txt.PERCENTSTR);
					break;
			}

			SetLabelSize(PvLabel);

			string s = "";
			// A material other than Cu or Al leaves the label empty.
			switch (cbs.material)
			{
				case Cable.MaterialType.Cu:
					s = txt.GetText(txt.CU_STR);
					break;
				case Cable.MaterialType.Al:
					s = txt.GetText(txt.AL_STR);
					break;
			}
			MaterialLabel.Text = s;
			SetLabelSize(MaterialLabel);


			DiameterLabel.Text = ((float)cbs.dia / 100).ToString("F2") + " " + txt.GetText(txt.MMSTR);
			SetLabelSize(DiameterLabel);

			// wres is derived here rather than taken from the stored record, so the label matches
			// the current temperature.
			cbs.wres = Cable.CalculateResvsTemp(cbs.wresref20, Cable.MeasuredCable.ActTemp, cbs.material);

			// The resistance text embeds TemperatureLabel's text, so that label has to be filled
			// first.
			ResistanceLabel.Text = ((float)cbs.wres / 100).ToString("F2") + " " + txt.GetText(txt.OHMPERKMSTR) + " @ " + TemperatureLabel.Text;
			SetLabelSize(ResistanceLabel);

			MutualCapacitanceLabel.Text = ((float)cbs.mcap/10).ToString("F1") + " " + txt.GetText(txt.NFSTR);
			SetLabelSize(MutualCapacitanceLabel);

			WireToGroundCapacitanceLabel.Text = ((float)cbs.wcap/10).ToString("F1") + " " + txt.GetText(txt.NFSTR);
			SetLabelSize(WireToGroundCapacitanceLabel);

			DisableInfo();

		}

		private void TemperatureButton_Click(object sender, System.EventArgs e)
		{

			// ActTemp is kept in tenths of a degree, so the limits -400 and 999 with one decimal
			// allow -40.0 to 99.9. Because ActTemp is shared, a change here also moves the
			// temperature that every other cable screen reads.
			var.SimpleInputInt = (int)Cable.MeasuredCable.ActTemp;
			SimpleInput si = new SimpleInput(txt.GetText(txt.CABLEDATASTR),
											 txt.GetText(txt.CABLETEMPERATURESTR), txt.GetText(txt.CELSIUS_STR),
											 true, true, -400, 999, 1);
			DialogResult ret;

			ret = si.ShowDialog();
			si = null;

			if (ret == DialogResult.OK)
			{
				// Sets the global temperature and re-derives the resistance from the reference, so
				// the resistance follows the new temperature. The reference is first taken from the
				// resistance shown, which the user may have entered. The labels below are refreshed
				// even on cancel and then show unchanged values.
				cbs.wresref20 = Cable.InvCalculateResvsTemp(cbs.wres, Cable.MeasuredCable.ActTemp, cbs.material);
				Cable.MeasuredCable.ActTemp = var.SimpleInputInt;
				cbs.wres = Cable.CalculateResvsTemp(cbs.wresref20, Cable.MeasuredCable.ActTemp, cbs.material);
			}

			string s;
			// Temperature is relabelled before resistance because the resistance label copies the
			// temperature text.
			s =((float)Cable.MeasuredCable.ActTemp / 10).ToString("F1") + " " + txt.GetText(txt.CELSIUS_STR);
			TemperatureLabel.Text=s;
			SetLabelSize(TemperatureLabel);

			ResistanceLabel.Text = ((float)cbs.wres / 100).ToString("F2") + " " + txt.GetText(txt.OHMPERKMSTR) + " @ " + TemperatureLabel.Text;
			SetLabelSize(ResistanceLabel);
		}

		/// <summary>
		/// Only OK is accepted, and input that is empty after trimming is ignored, so a name cannot
		/// be cleared. The label is set directly, without passing through resizeText as
		/// DisplayCableParams does.
		/// </summary>
		private void NameButton_Click(object sender, System.EventArgs e)
		{
			Keyboard frmk = new Keyboard(cbs.name, false, 16, null, txt.CABLENAMESTR, false);
			if (frmk.ShowDialog() == DialogResult.OK)
			{
				string s = frmk.OutputString;

				s = s.Trim();

				if (s.Length == 0)
				{
					return;
				}
				cbs.name = s;
				NameLabel.Text = cbs.name;
				SetLabelSize(NameLabel);

			}
		}

		/// <summary>
		/// Follows the same flow as NameButton_Click for the type text, passing 24 to Keyboard
		/// where the name passes 16.
		/// </summary>
		private void TypeButton_Click(object sender, System.EventArgs e)
		{
			Keyboard frmk = new Keyboard(cbs.ctype, false, 24, null, txt.CABLETYPESTR, false);

			if (frmk.ShowDialog() == DialogResult.OK)
			{
				string s = frmk.OutputString;

				s = s.Trim();

				if (s.Length == 0)
				{
					return;
				}
				cbs.ctype = s;
				TypeLabel.Text = cbs.ctype;
				SetLabelSize(TypeLabel);
			}

		}

		/// <summary>
		/// var.SimpleInputInt carries the value into SimpleInput and back out.
		/// </summary>
		private void PvButton_Click(object sender, System.EventArgs e)
		{
			var.SimpleInputInt = (int)cbs.vper2;

			SimpleInput si;

			switch (var.pvunit)
			{
				// An unknown unit returns at once and leaves cbs unchanged.
				default:
					return;
				case var.PvType.Vper2:

					// The limits 450 and 1490 with one decimal give 45.0 to 149.0 in the mPERus
					// unit.
					si = new SimpleInput(txt.GetText(txt.HALFPRVELSTR), txt.GetText(txt.VPER2STR),
						txt.GetText(txt.mPERusSTR), true, true, 450, 1490, 1);
					si.ShowDialog();
					si = null;
					cbs.vper2 = var.SimpleInputInt;
					PvLabel.Text = ((float)cbs.vper2 / 10).ToString("F1") + " " + txt.GetText(txt.mPERusSTR);

					SetLabelSize(PvLabel);
					break;


				case var.PvType.VOP:

					// The stored value is converted to tenths of a percent and rounded: vper2 1000
					// gives (int)(666.67 + 0.5) = 667, which is 66.7. The accepted range is 30.0
					// to 99.9.
					var.SimpleInputInt = (int)(cbs.vper2 / 1.5f + 0.5f);
					si = new SimpleInput(txt.GetText(txt.VELOFPROPSTR), txt.GetText(txt.VOPSTR),
					txt.GetText(txt.PERCENTSTR), true, true, 300, 999, 1);
					if (si.ShowDialog() != DialogResult.OK)
						return;
					si = null;

					cbs.vper2 = var.SimpleInputInt;
					// The label shows the percentage as entered. Only after that is vper2 scaled
					// back by 1.5 to its stored form, so 667 becomes 1000.5.
					PvLabel.Text = ((float)cbs.vper2 / 10).ToString("F1") + " " + txt.GetText(txt.PERCENTSTR);
					SetLabelSize(PvLabel);
					cbs.vper2 = cbs.vper2 * 1.5f;
					break;
			}
		}

		private void WireMaterialButton_Click(object sender, System.EventArgs e)
		{
			// Cable.MaterialInput is the channel to CableWireMaterialInput. It is seeded with the
			// current material so the dialog highlights it, and it is read back only on OK.
			Cable.MaterialInput = cbs.material;
			CableWireMaterialInput si = new CableWireMaterialInput();

			if (si.ShowDialog() == DialogResult.OK)
			{
				cbs.material = Cable.MaterialInput;
				// Any material other than Cu is labelled as Al.
				if (cbs.material == Cable.MaterialType.Cu)
				{
					MaterialLabel.Text = txt.GetText(txt.CU_STR);
				}
				else
				{
					MaterialLabel.Text = txt.GetText(txt.AL_STR);
				}
				SetLabelSize(MaterialLabel);
			}
		}


		private void WireDiameterButton_Click(object sender, System.EventArgs e)
		{
			// Diameter is in hundredths of the MMSTR unit, so the limits 10 and 999 with two
			// decimals allow 0.10 to 9.99.
			var.SimpleInputInt = (int)cbs.dia;
			SimpleInput si = new SimpleInput(txt.GetText(txt.WIREDIAMETERSTR),
											txt.GetText(txt.DIAMETR1STR), txt.GetText(txt.MMSTR),
											 true, true, 10, 999, 2);

			si.ShowDialog();
			si = null;
			cbs.dia = var.SimpleInputInt;
			DiameterLabel.Text = ((float)cbs.dia / 100).ToString("F2") + " " + txt.GetText(txt.MMSTR);
			SetLabelSize(DiameterLabel);
		}

		/// <summary>
		/// The entered value is the resistance at the current temperature, in hundredths of Ω/km
		/// (100..99999 is 1.00 to 999.99). wresref20 is updated from it on Save in fb6_Click and
		/// before a temperature change.
		/// </summary>
		private void WireResistanceButton_Click(object sender, System.EventArgs e)
		{
			var.SimpleInputInt = (int)cbs.wres;
			SimpleInput si = new SimpleInput(txt.GetText(txt.WIRERESISTANCESTR),
											 "R/2", txt.GetText(txt.OHMPERKMSTR) + " @ "+TemperatureLabel.Text,
											 true, true, 100, 99999, 2);

			si.ShowDialog();
			si = null;
			cbs.wres = var.SimpleInputInt;
			ResistanceLabel.Text = ((float)cbs.wres / 100).ToString("F2") + " " + txt.GetText(txt.OHMPERKMSTR) + " @ " + TemperatureLabel.Text;
			SetLabelSize(ResistanceLabel);
		}

		private void MutualCapacitanceButton_Click(object sender, System.EventArgs e)
		{
			// Capacitance is in tenths of the NFSTR unit, so 10 to 999 with one decimal allows 1.0
			// to 99.9. The wire-to-ground handler below does the same with wcap.
			var.SimpleInputInt = (int)cbs.mcap;
			SimpleInput si = new SimpleInput(txt.GetText(txt.MUTUALCAPACSTR),
											txt.GetText(txt.Cm_STR), txt.GetText(txt.NFSTR),
											 true, true, 10, 999, 1);


			si.ShowDialog();
			si = null;
			cbs.mcap = var.SimpleInputInt;
			MutualCapacitanceLabel.Text = ((float)cbs.mcap/10).ToString("F1") + " " + txt.GetText(txt.NFSTR);
			SetLabelSize(MutualCapacitanceLabel);
		}

		private void WireToGroundCapacitanceButton_Click(object sender, System.EventArgs e)
		{
			var.SimpleInputInt = (int)cbs.wcap;
			SimpleInput si = new SimpleInput(txt.GetText(txt.WIRETOGNDCAPACSTR),
											 txt.GetText(txt.C_STR), txt.GetText(txt.NFSTR), 
											 true, true, 10, 999, 1);


			si.ShowDialog();
			si = null;
			cbs.wcap = var.SimpleInputInt;
			WireToGroundCapacitanceLabel.Text = ((float)cbs.wcap/10).ToString("F1") + " " + txt.GetText(txt.NFSTR);
			SetLabelSize(WireToGroundCapacitanceLabel);
		}


	}
}
