/*
 * Lets the user choose, create, edit, delete or clear user cable records, each stored as a .ucab
 * file in the Cables folder under the application path. getDirectory loads every file, newest
 * created first, into slots of ucbsarr, and DispCables shows ten slots per page as buttons with
 * diameter and type labels. selecteducablenum holds the chosen slot, or -1 for none, and
 * uactdisppos and uactdisppage always move together to mark the page. After each write or delete,
 * Load_and_Disp reloads the folder and redraws the page. Apply copies the selected record into
 * Cable.ActCable, with its resistance set for the measured temperature, and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.IO;

namespace DorroDor
{
	internal class UserCableSelection : MeasForm
	{
		/// <summary>
		/// Ten on-screen rows; slot index = uactdisppos + row.
		/// </summary>
		protected Button[] cb = new Button[10];
		protected Label[] cdiam = new Label[10];
		protected Label[] ctypel = new Label[10];
		protected Label l1, l2, l3, TestLabel1;
		
		/// <summary>
		/// Slot i holds the record read from the i-th file after sorting, and the slot at
		/// ucablesnum is used to build a new cable.
		/// </summary>
		private Cable.CableDatStruct[] ucbsarr = new Cable.CableDatStruct[MAXUSEDCABLE];
		
		private FileInfo[] Files;
		
		private int ucablesnum;
		private int uactdisppos;
		private int uactdisppage;
		
		private const int MAXUSEDCABLE = 100;
		private string path = @var.AppPath + "\\Cables\\";
		
		private int selecteducablenum;
		
		private string editable_usercablename = "";
		
		public UserCableSelection()
		{
			this.Name ="select user cables";
			HeadMenu.Text = txt.GetText(txt.USERDEFCABLESSTR);
			
			saveButton.Visible = false;
			prnscrButton.Visible = true;
			helpButton.Visible = false;
			
			startstopButton.Visible = true;
			startstopButton.Text = txt.GetText(txt.APPLYSTR);
			startstopButton.Enabled = false;
			startstopButton.BackColor = Const.BUTTONCOLOR;
			
			this.escButton.Visible = true;
			
			fb1.Enabled = false;
			fb2.Enabled = false;
			fb3.Enabled = false;
			fb4.Enabled = false;
			fb5.Enabled = false;
			fb6.Enabled = false;
			
			fb1.Text = txt.GetText(txt.NEWSTR);
			fb1.Click +=new System.EventHandler(this.fb1_Click);
			
			fb2.Text = txt.GetText(txt.EDITSTR);
			fb2.Click +=new System.EventHandler(this.fb2_Click);
			
			fb3.Text = txt.GetText(txt.DELETESTR);
			fb3.Click +=new System.EventHandler(this.fb3_Click);
			
			fb4.Text = txt.GetText(txt.EMPTYSTR);
			fb4.Click +=new System.EventHandler(this.fb4_Click);
			
			fb6.Text = txt.GetText(txt.NEXTPGSTR);
			fb6.Click +=new System.EventHandler(this.fb6_Click);
			
			fb5.Text = txt.GetText(txt.PREVPGSTR);
			fb5.Click += new System.EventHandler(this.fb5_Click);
			
			// Row i sits 33 pixels below row i-1, and the label columns are centred near x 334 and
			// 530, the same x values as the header labels.
			for (int i = 0; i < 10; i++) {
				cb[i] = CreateTxtButton1("cb", "", 23, 96 + i * 33, 226, 30, new System.EventHandler(this.cb_Click));
				cb[i].Visible = false;
				
				cdiam[i] = CreateLabel1("cdl", 14, "", 1, 334, 100 + (i * 33));
				cdiam[i].Visible = false;
				
				ctypel[i] = CreateLabel1("ctl", 14, "", 1, 530, 100 + (i * 33));
				ctypel[i].Visible = false;
			}
			l1 = CreateLabel("cn", 14f, txt.CABLENAMESTR, 1, 136, 71);
			l2 = CreateLabel("dia", 14f, txt.DIAMETRSTR, 1, 334, 71);
			l3 = CreateLabel("ct", 14f, txt.CABLETYPESTR, 1, 530, 71);
			TestLabel1 = CreateLabel1("test", 14f, "", 1, 400, 400);
			SetLabelSize(TestLabel1);
			
			int w;
			w = this.l2.Size.Width;
			// Subtracting half the header width centres the red line under a label placed at 334.
			CreateRedLine(334 - w / 2, 96, w);
			
			w = this.l3.Size.Width;
			CreateRedLine(530 - w / 2, 96, w);
			
			// -1 starts with no cable selected, which keeps Edit, Delete and Apply disabled.
			Load_and_Disp(-1);
			DisableInfo();
		}
		
		/// <summary>
		/// Seeds a new slot from the active cable so the editor opens with its values, its 20 degree
		/// reference resistance included.
		/// </summary>
		private void SetCabPar(int index)
		{
			ucbsarr[index].type = 1;
			ucbsarr[index].num = (short)(index);
			ucbsarr[index].name = Cable.ActCable.name;
			ucbsarr[index].ctype = Cable.ActCable.ctype;
			ucbsarr[index].vper2 = Cable.ActCable.vper2;
			ucbsarr[index].material = Cable.ActCable.material;
			ucbsarr[index].dia = Cable.ActCable.dia;
			ucbsarr[index].wresref20 = Cable.ActCable.wresref20;
			ucbsarr[index].wres = ucbsarr[index].wresref20;
			ucbsarr[index].mcap = Cable.ActCable.mcap;
			ucbsarr[index].wcap = Cable.ActCable.wcap;
		}
		
		/// <summary>
		/// Converts a slot index into a page. Example: 23 runs the loop twice, giving uactdisppos
		/// 20 and page 3; -1 or 0 to 9 stay on page 1.
		/// </summary>
		private void Load_and_Disp(int index)
		{
			uactdisppos = 0;
			uactdisppage = 1;
			ucablesnum = getDirectory();
			selecteducablenum = index;
			
			while (index >= 10) {
				uactdisppos += 10;
				uactdisppage++;
				
				index -= 10;
			}
			DispCables();
		}
		
		
		protected override void startstop_Click(object sender, System.EventArgs e)
		{
			// The stored wres is reset to wresref20 on each edit, so it is recalculated here from
			// the 20 degree value at the measured temperature before the record becomes the active
			// cable.
			ucbsarr[selecteducablenum].wres = Cable.CalculateResvsTemp(
				ucbsarr[selecteducablenum].wresref20, Cable.MeasuredCable.ActTemp, ucbsarr[selecteducablenum].material);
			Cable.ActCable = ucbsarr[selecteducablenum];
			Cable.MeasuredCable.MeasuredCableType = DorroDor.Cable.MeasuredCableType.ActCable;
			
			esc_Click(sender, e);
		}
		
		/// <summary>
		/// The new record goes into the first unused slot, ucablesnum, which DispCables makes sure
		/// is below MAXUSEDCABLE by disabling fb1 otherwise.
		/// </summary>
		private void fb1_Click(object sender, System.EventArgs e)
		{
			int index = selecteducablenum;
			selecteducablenum = ucablesnum;
			
			SetCabPar(selecteducablenum);
			// An empty name tells WriteUCableData that no old file needs deleting and that a name
			// clash must be confirmed.
			editable_usercablename = "";
			
			if (!CabEdit()) {
				selecteducablenum = index;
				DispCables();
				return;
			}
			Load_and_Disp(selecteducablenum);
		}
		
		/// <summary>
		/// Keeping the current name lets WriteUCableData skip the overwrite prompt when the name is
		/// unchanged and delete the old file when it is renamed.
		/// </summary>
		private void fb2_Click(object sender, System.EventArgs e)
		{
			editable_usercablename = ucbsarr[selecteducablenum].name;
			CabEdit();
		}
		
		private void fb3_Click(object sender, System.EventArgs e)
		{
			MesBox MB = new MesBox(txt.GetText(txt.QUERY_QSTR), txt.GetText(txt.AREYOUSURESTR), Const.BGCOLOR,
			                       txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
			DialogResult result2 = MB.ShowDialog();
			MB = null;
			
			if (result2 == DialogResult.OK) {
				// The file name comes from the record's name field, the same way WriteUCableData
				// builds it.
				File.Delete(path + ucbsarr[selecteducablenum].name + ".ucab");
				Load_and_Disp(-1);
			}
		}

		private void fb4_Click(object sender, System.EventArgs e)
		{
			MesBox MB = new MesBox(txt.GetText(txt.QUERY_QSTR), txt.GetText(txt.AREYOUSURESTR), Const.BGCOLOR,
			                       txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
			DialogResult result2 = MB.ShowDialog();
			MB = null;
			
			if (result2 == DialogResult.OK) {
				DirectoryInfo di = new DirectoryInfo(path);
				
				foreach (FileInfo file in di.GetFiles("*.ucab")) {
					file.Delete();
				}
				
				Load_and_Disp(-1);
			}
		}
		
		/// <summary>
		/// Shows the editor again after an empty name or a declined overwrite, and stops when the
		/// user cancels or a write succeeds.
		/// </summary>
		private bool CabEdit()
		{
			bool fm5ok = false;
			CableDatShow FM5 = new CableDatShow(ucbsarr[selecteducablenum], true, true, true);
			while (FM5.ShowDialog() == DialogResult.OK) {
				if (FM5.CableStruct.name == "") {
					MesBox MB = new MesBox(txt.GetText(txt.ERRORSTR), txt.GetText(txt.CABLENAMEEMPTYSTR), Const.BGCOLOR,
					                       txt.GetText(txt.OKSTR));
					MB.ShowDialog();
					MB = null;
				} else {
					ucbsarr[selecteducablenum].name = FM5.CableStruct.name;
					ucbsarr[selecteducablenum].ctype = FM5.CableStruct.ctype;
					ucbsarr[selecteducablenum].vper2 = FM5.CableStruct.vper2;
					ucbsarr[selecteducablenum].material = FM5.CableStruct.material;
					ucbsarr[selecteducablenum].dia = FM5.CableStruct.dia;
					ucbsarr[selecteducablenum].wresref20 = FM5.CableStruct.wresref20;
					
					ucbsarr[selecteducablenum].wres = ucbsarr[selecteducablenum].wresref20;
					
					ucbsarr[selecteducablenum].mcap = FM5.CableStruct.mcap;
					ucbsarr[selecteducablenum].wcap = FM5.CableStruct.wcap;
					
					if (WriteUCableData(ucbsarr[selecteducablenum].name)) {
						// Reloads and selects slot 0, which under the newest-first sort is the
						// file that was just created.
						Load_and_Disp(0);
						fm5ok = true;
						break;
					}
				}
			}

			FM5 = null;
			return fm5ok;
		}

		private void fb6_Click(object sender, System.EventArgs e)
		{
			uactdisppos += 10;
			uactdisppage++;
			
			DispCables();
		}
		
		private void fb5_Click(object sender, System.EventArgs e)
		{
			uactdisppos -= 10;
			uactdisppage--;
			
			DispCables();
		}
		
		private void DispCables()
		{
			int i, actpos = uactdisppos;
			for (i = 0; i < 10; i++) {
				// index and actpos stay equal because uactdisppage and uactdisppos always change
				// together.
				int index = (uactdisppage - 1) * 10 + i;
				// Reaching ucablesnum hides the remaining rows of a partly filled last page.
				if (index == ucablesnum) {
					for (; i < 10; i++) {
						cb[i].Visible = false;
						cdiam[i].Visible = false;
						ctypel[i].Visible = false;
					}
					break;
				}
				cb[i].Text = resizeText(ucbsarr[index].name, cb[i].Font, cb[i].Width);
				cb[i].Visible = true;
				if (actpos == selecteducablenum) {
					cb[i].BackColor = Const.LGREENBUTTONCOLOR;
				} else {
					cb[i].BackColor = Const.BUTTONCOLOR;
				}
				// dia is kept in hundredths, so a stored 250 shows as 2.50.
				cdiam[i].Text = ((float)ucbsarr[index].dia / 100).ToString("F2");
				SetLabelSize(cdiam[i]);
				cdiam[i].Visible = true;
				
				ctypel[i].Text = ucbsarr[index].ctype;
				SetLabelSize(ctypel[i]);
				ctypel[i].Visible = true;
				actpos++;
			}
			
			if (ucablesnum < UserCableSelection.MAXUSEDCABLE) {
				fb1.Enabled = true;
			} else {
				fb1.Enabled = false;
			}
			
			// Edit and Delete are enabled only while the selected slot is on the page being shown.
			if (selecteducablenum >= uactdisppos && selecteducablenum < uactdisppos + 10) {
				fb2.Enabled = true;
				fb3.Enabled = true;
			} else {
				fb2.Enabled = false;
				fb3.Enabled = false;
			}
			
			if (ucablesnum == 0)
				fb4.Enabled = false;
			else
				fb4.Enabled = true;
			
			// actpos ends one past the last row shown. Example: 23 cables on page 2 leave actpos
			// at 20, so Next stays on; on page 3 it ends at 23 and Next turns off.
			if (ucablesnum > actpos) {
				fb6.Enabled = true;
			} else {
				fb6.Enabled = false;
			}
			if (uactdisppage > 1) {
				fb5.Enabled = true;
			} else {
				fb5.Enabled = false;
			}
			if (selecteducablenum > -1) {
				startstopButton.Enabled = true;
			} else {
				startstopButton.Enabled = false;
			}
		}
		
		#region File-Access;show some label
		/// <summary>
		/// Returns 0 when the folder is missing, and the slots then count as empty.
		/// </summary>
		private int getDirectory()
		{
			if (Directory.Exists(path)) {
				int i;
				DirectoryInfo di = new DirectoryInfo(path);
				Files = di.GetFiles("*.ucab");
				if (Files.Length > 0) {
					// The comparer falls back to comparing the two creation times, and passing y
					// before x puts the newest file in slot 0.
					Array.Sort(Files, delegate(FileInfo x, FileInfo y) {
					           return StringComparer.OrdinalIgnoreCase.Compare(
						           y.CreationTime, x.CreationTime); //neuste zuerst
				           });
				}
				for (i = 0; i < Files.Length; i++) {
					ReadUCableData(i, Files[i].Name);
				}
				return Files.Length;
			}
			return 0;
		}

		private void ReadUCableData(int index, string filename)
		{
			Cable.CableDatStruct CDS = new Cable.CableDatStruct();
			// Only a nonzero return stores the record; otherwise the slot keeps what it held
			// before.
			if (FileIO.ReadStructFromFile<Cable.CableDatStruct>(out CDS, @"\Cables\", filename) != 0) {
				ucbsarr[index] = CDS;
			}
		}
		
		private bool WriteUCableData(string filename)
		{
			if (!Directory.Exists(path)) {
				Directory.CreateDirectory(path);
			}
			
			// The old file is deleted only after the existence check, and a file kept under the
			// same name does not prompt for an overwrite.
			if (File.Exists(path + filename + ".ucab") && string.Compare(filename, editable_usercablename, true) != 0) {
				MesBox MB = new MesBox(txt.GetText(txt.QUERY_QSTR), txt.GetText(txt.CABLEEXISTSTR), Const.BGCOLOR,
				                       txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
				DialogResult result2 = MB.ShowDialog();
				MB = null;
				
				if (result2 != DialogResult.OK) {
					return false;
				}
				fb2.Enabled = false;
				fb3.Enabled = false;
				fb4.Enabled = false;
			}
			// When an edited cable is saved, its old file is removed before the new one is
			// written, so a renamed cable leaves only one file.
			if (editable_usercablename != "") {
				//User hat Kabel ueberschrieben:
				System.IO.File.Delete(path + editable_usercablename + ".ucab");
				editable_usercablename = "";
			}
			// OffDisable is 1 only while the file is being written.
			BVar.OffDisable = 1;
			DorroDor.FileIO.WriteStructToFile<Cable.CableDatStruct>(ucbsarr[selecteducablenum], @"\Cables\",
			                                                       filename + ".ucab");
			BVar.OffDisable = 0;
			return true;
		}
		#endregion
		
		private void cb_Click(object sender, System.EventArgs e)
		{
			Button CBTn;
			CBTn = (Button)sender;
			int i;
			
			for (i = 0; i < 10; i++) {
				cb[i].BackColor = Const.BUTTONCOLOR;
			}
			for (i = 0; i < 10; i++) {
				// The pressed button is found by comparing handles. Example: the third row on page
				// 2 selects slot 2 + 10 = 12.
				if (CBTn.Handle == cb[i].Handle) { //to know which button was pressed
					break;
				}
			}
			cb[i].BackColor = Const.LGREENBUTTONCOLOR;
			selecteducablenum = i + uactdisppos;
			
			fb2.Enabled = true;
			fb3.Enabled = true;
			startstopButton.Enabled = true;
		}

		
	} //UserCableSelection
	 //===================================================================

} //namespace
