/*
 * Builds the main menu form. The constructor enables the function keys, then places picture
 * buttons, labels and red lines at fixed coordinates. Flags in @var.options decide which entries
 * are clickable and which are grey placeholders. Each clickable entry opens its own submenu with
 * ShowDialog, so control returns here when that submenu closes. Handlers that must close this menu
 * dispose timer1 and then set DialogResult: Retry after the GFast toggle or a Retry from the
 * settings menu, and Cancel after five quick presses of fb1.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DorroDor;

public class MainM : CommonForm
{
	/// <summary>
	/// Counts fb1 presses within the current 5-second window. fb1timer_Tick resets it to zero, and
	/// reaching exactly 5 closes the form.
	/// </summary>
	private int fb1clicknumber;

	/// <summary>
	/// One-shot window timer. The first fb1 press starts it, and its tick stops it again and clears
	/// the counter.
	/// </summary>
	private Timer fb1timer;

	public MainM()
	{
		this.Name = "MainMenu";
		// Images are loaded before any CreateBmButton call, because every button below takes its
		// picture by index from @var.bmbimglist.Images.
		MainForm.LoadBMBImages();
		HeadMenu.Text = txt.GetText(txt.MAINMENUSTR);
		fb1.Enabled = true;
		fb2.Enabled = true;
		fb3.Enabled = true;
		fb4.Enabled = false;
		fb5.Enabled = true;
		fb6.Enabled = false;
		fb2.Text = txt.GetText(txt.HELPSTR);
		fb3.Text = txt.GetText(txt.STATUSSTR);
		fb5.Text = txt.GetText(txt.CALIBRATIONSTR);
		fb1.Click += fb1_Click;
		fb2.Click += fb2_Click;
		fb3.Click += fb3_Click;
		fb5.Click += fb5_Click;
		SetLight();
		// fb6 is enabled and wired only when GEPKONYV is 1. Its caption names the mode it switches
		// to: the GFAST text while GFast is off, the NORMAL text while it is on.
		if (@var.GEPKONYV == 1)
		{
			fb6.Enabled = true;
			if (!@var.options.GFast)
			{
				fb6.Text = txt.GetText(txt.GFASTSTR);
			}
			else
			{
				fb6.Text = txt.GetText(txt.NORMALSTR);
			}
			fb6.Click += fb6_Click;
		}
		// The two top-row layouts exclude each other. GFast places the manual buttons at x 104/266
		// and master/slave at 428/590, while the normal layout uses 27/188/349 and 510/671 and
		// adds the Selt entry.
		if (@var.options.GFast)
		{
			CreateLabel("l1", 14f, txt.MANUALMEASUREMENTSSTR, 1, 237, 45);
			CreateBmButton(104, 80, @var.bmbimglist.Images[12], bmbutton0_Click);
			CreateLabel("l3", 14f, txt.SINGLEENDSTR, 1, 158, 138);
			CreateLabel("l2", 14f, txt.AUTOMATICTESTSTR, 1, 560, 45);
			CreateBmButton(428, 80, @var.bmbimglist.Images[7], bmbutton3_Click);
			CreateBmButton(590, 80, @var.bmbimglist.Images[8], bmbutton4_Click);
			CreateLabel("l5", 14f, txt.MASTERSTR, 1, 480, 138);
			CreateLabel("l6", 14f, txt.SLAVESTR, 1, 641, 138);
			CreateRedLine(104, 72, 264);
			CreateRedLine(428, 72, 264);
			// Without Interruption, the end-to-end slot shows a static picture from bmbs\bmb6s.bmp
			// with a grey label instead of a button, so the grid keeps its shape.
			if (@var.options.Interruption)
			{
				CreateBmButton(266, 80, @var.bmbimglist.Images[6], bmbutton1_Click);
				CreateLabel("l4", 14f, txt.ENDTOENDSTR, 1, 319, 138);
			}
			else
			{
				CreatePicFromFile("pic6s", "bmbs\\bmb6s.bmp", 266, 80);
				Label endToEndLabel = CreateLabel("l4", 14f, txt.ENDTOENDSTR, 1, 319, 138);
				endToEndLabel.ForeColor = Const.LGRAYLINECOLOR;
			}
		}
		if (!@var.options.GFast)
		{
			CreateLabel("l1", 14f, txt.MANUALMEASUREMENTSSTR, 1, 158, 45);
			CreateBmButton(27, 80, @var.bmbimglist.Images[12], bmbutton0_Click);
			CreateLabel("l3", 14f, txt.SINGLEENDSTR, 1, 78, 138);
			CreateLabel("l2", 14f, txt.AUTOMATICTESTSTR, 1, 560, 45);
			CreateBmButton(510, 80, @var.bmbimglist.Images[7], bmbutton3_Click);
			CreateBmButton(671, 80, @var.bmbimglist.Images[8], bmbutton4_Click);
			CreateLabel("l6", 14f, txt.ENDTOENDSTR, 1, 641, 138);
			CreateRedLine(27, 72, 264);
			CreateRedLine(349, 72, 425);
			// In the normal layout, either VFPackage or Interruption is enough to make end-to-end
			// clickable.
			if (@var.options.VFPackage || @var.options.Interruption)
			{
				CreateBmButton(188, 80, @var.bmbimglist.Images[6], bmbutton1_Click);
				CreateLabel("l4", 14f, txt.ENDTOENDSTR, 1, 236, 138);
			}
			else
			{
				CreatePicFromFile("pic6s", "bmbs\\bmb6s.bmp", 188, 80);
				Label endToEndLabel = CreateLabel("l4", 14f, txt.ENDTOENDSTR, 1, 236, 138);
				endToEndLabel.ForeColor = Const.LGRAYLINECOLOR;
			}
			if (@var.options.Selt)
			{
				CreateBmButton(349, 80, @var.bmbimglist.Images[13], bmbutton2_Click);
				CreateLabel("l5", 14f, txt.SINGLEENDSTR, 1, 399, 138);
			}
			else
			{
				CreatePicFromFile("pic12s", "bmbs\\bmb13s.bmp", 349, 80);
				Label singleEndLabel = CreateLabel("l5", 14f, txt.SINGLEENDSTR, 1, 399, 138);
				singleEndLabel.ForeColor = Const.LGRAYLINECOLOR;
			}
		}
		// The bottom row (store, data transfer, settings, cables) is created whatever the options
		// are.
		CreateBmButton(104, 354, @var.bmbimglist.Images[10], bmbutton9_Click);
		CreateBmButton(266, 354, @var.bmbimglist.Images[14], bmbutton10_Click);
		CreateBmButton(428, 354, @var.bmbimglist.Images[9], bmbutton11_Click);
		CreateBmButton(590, 354, @var.bmbimglist.Images[4], bmbutton12_Click);
		CreateLabel("l12", 14f, txt.OTHERSSTR, 1, 399, 319);
		CreateLabel("l13", 14f, txt.STORESTR, 1, 158, 412);
		CreateLabel("l14", 14f, txt.DATATRANSFERSTR, 1, 319, 412);
		CreateLabel("l15", 14f, txt.SETTINGSSTR, 1, 490, 412);
		CreateLabel("l16", 14f, txt.CABLESSTR, 1, 641, 412);
		CreateRedLine(104, 346, 588);
		CreateRedLine(104, 209, 588);
		// These three conditions exclude each other, so each fault-location slot is created once.
		// With ActiveBridge off, PassiveBridge is ignored and every slot except TDR is grey.
		// ActiveBridge alone enables three buttons, and ActiveBridge with PassiveBridge enables
		// all four.
		if (!@var.options.ActiveBridge)
		{
			// With ActiveBridge off, the TDR button is still live in GFast mode; in the normal
			// layout it is a grey picture.
			if (!@var.options.GFast)
			{
				Label faultLocationLabel = CreateLabel("l7", 14f, txt.FAULTLOCATIONSTR, 1, 399, 182);
				faultLocationLabel.ForeColor = Const.LGRAYLINECOLOR;
				CreatePicFromFile("pic11s", "bmbs\\bmb11s.bmp", 266, 217);
				Label tdrLabel = CreateLabel("l9", 14f, txt.TDRSTR, 1, 319, 275);
				tdrLabel.ForeColor = Const.LGRAYLINECOLOR;
			}
			else
			{
				CreateLabel("l7", 14f, txt.FAULTLOCATIONSTR, 1, 399, 182);
				CreateBmButton(266, 217, @var.bmbimglist.Images[11], bmbutton6_Click);
				CreateLabel("l9", 14f, txt.TDRSTR, 1, 319, 275);
			}
			CreatePicFromFile("pic5s", "bmbs\\bmb5s.bmp", 104, 217);
			CreatePicFromFile("pic2s", "bmbs\\bmb2s.bmp", 428, 217);
			CreatePicFromFile("pic3s", "bmbs\\bmb3s.bmp", 590, 217);
			Label preMeasurementsLabel = CreateLabel("l8", 14f, txt.PREMEASUREMENTSSTR, 1, 158, 275);
			preMeasurementsLabel.ForeColor = Const.LGRAYLINECOLOR;
			Label activeBridgeLabel = CreateLabel("l10", 14f, txt.ACTIVEBRIDGESTR, 1, 480, 275);
			activeBridgeLabel.ForeColor = Const.LGRAYLINECOLOR;
			Label passiveBridgeLabel = CreateLabel("l11", 14f, txt.PASSIVEBRIDGESTR, 1, 641, 275);
			passiveBridgeLabel.ForeColor = Const.LGRAYLINECOLOR;
		}
		if (@var.options.ActiveBridge && !@var.options.PassiveBridge)
		{
			CreateLabel("l7", 14f, txt.FAULTLOCATIONSTR, 1, 399, 182);
			CreateBmButton(104, 217, @var.bmbimglist.Images[5], bmbutton5_Click);
			CreateBmButton(266, 217, @var.bmbimglist.Images[11], bmbutton6_Click);
			CreateBmButton(428, 217, @var.bmbimglist.Images[2], bmbutton7_Click);
			CreatePicFromFile("pic3s", "bmbs\\bmb3s.bmp", 590, 217);
			CreateLabel("l8", 14f, txt.PREMEASUREMENTSSTR, 1, 158, 275);
			CreateLabel("l9", 14f, txt.TDRSTR, 1, 319, 275);
			CreateLabel("l10", 14f, txt.ACTIVEBRIDGESTR, 1, 480, 275);
			Label passiveBridgeLabel = CreateLabel("l11", 14f, txt.PASSIVEBRIDGESTR, 1, 641, 275);
			passiveBridgeLabel.ForeColor = Const.LGRAYLINECOLOR;
		}
		if (@var.options.ActiveBridge && @var.options.PassiveBridge)
		{
			CreateLabel("l7", 14f, txt.FAULTLOCATIONSTR, 1, 399, 182);
			CreateLabel("l8", 14f, txt.PREMEASUREMENTSSTR, 1, 158, 275);
			CreateLabel("l9", 14f, txt.TDRSTR, 1, 319, 275);
			CreateLabel("l10", 14f, txt.ACTIVEBRIDGESTR, 1, 480, 275);
			CreateLabel("l11", 14f, txt.PASSIVEBRIDGESTR, 1, 641, 275);
			CreateBmButton(104, 217, @var.bmbimglist.Images[5], bmbutton5_Click);
			CreateBmButton(266, 217, @var.bmbimglist.Images[11], bmbutton6_Click);
			CreateBmButton(428, 217, @var.bmbimglist.Images[2], bmbutton7_Click);
			CreateBmButton(590, 217, @var.bmbimglist.Images[3], bmbutton8_Click);
		}
		// The timer starts disabled, and fb1_Click enables it on the first press of a sequence.
		fb1timer = new Timer();
		fb1timer.Interval = 5000;
		fb1timer.Tick += fb1timer_Tick;
		fb1timer.Enabled = false;
		fb1clicknumber = 0;
		// ANDing with 254 clears only bit 0 of cal and keeps the others, for example 3 becomes 2.
		if (!@var.options.ActiveBridge)
		{
			@var.statusstr.cal &= 254;
		}
	}

	/// <summary>
	/// Ignores x and y and shows a fixed Yes/No question with No as the default; the answer is
	/// discarded.
	/// </summary>
	public override void RespondToMessage(int x, int y)
	{
		MessageBox.Show("menu1", "caption", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
	}

	/// <summary>
	/// Five presses must fall inside the window opened by the first press. Presses at 0, 1, 2, 3
	/// and 4 s reach 5 before the 5000 ms tick and close the form. If only three presses come
	/// before the tick, the count returns to 0 and the next press opens a new window.
	/// </summary>
	private void fb1_Click(object sender, EventArgs e)
	{
		if (fb1clicknumber == 0)
		{
			fb1timer.Enabled = true;
		}
		fb1clicknumber++;
		if (fb1clicknumber == 5)
		{
			((System.ComponentModel.Component)fb1timer).Dispose();
			((System.ComponentModel.Component)timer1).Dispose();
			// Both timers are disposed before DialogResult is set, so neither can fire on the
			// closing form.
			this.DialogResult = DialogResult.Cancel;
		}
	}

	private void fb1timer_Tick(object sender, EventArgs e)
	{
		fb1timer.Enabled = false;
		fb1clicknumber = 0;
	}

	/// <summary>
	/// Like the other submenu handlers, this opens the form modally and clears the local reference
	/// once it closes.
	/// </summary>
	private void fb2_Click(object sender, EventArgs e)
	{
		HelpMenu helpMenu = new HelpMenu();
		helpMenu.ShowDialog();
		helpMenu = null;
	}

	private void fb3_Click(object sender, EventArgs e)
	{
		StatusForm statusForm = new StatusForm();
		// StatusFormInit runs before ShowDialog, so the form is prepared before it is shown.
		statusForm.StatusFormInit();
		statusForm.ShowDialog();
		statusForm = null;
	}

	private void fb5_Click(object sender, EventArgs e)
	{
		Calibration calibration = new Calibration();
		calibration.ShowDialog();
		calibration = null;
	}

	/// <summary>
	/// The layout is chosen only in the constructor, so this form cannot show the new mode itself.
	/// It flips GFast and returns Retry instead.
	/// </summary>
	private void fb6_Click(object sender, EventArgs e)
	{
		@var.options.GFast = !@var.options.GFast;
		((System.ComponentModel.Component)timer1).Dispose();
		this.DialogResult = DialogResult.Retry;
	}

	private void bmbutton0_Click(object sender, EventArgs e)
	{
		ManSingleEndMenu manSingleEndMenu = new ManSingleEndMenu();
		manSingleEndMenu.ShowDialog();
		manSingleEndMenu = null;
	}

	private void bmbutton1_Click(object sender, EventArgs e)
	{
		ManEndEndMenu manEndEndMenu = new ManEndEndMenu();
		manEndEndMenu.ShowDialog();
		manEndEndMenu = null;
	}

	private void bmbutton2_Click(object sender, EventArgs e)
	{
		AutoSingleEndMenu autoSingleEndMenu = new AutoSingleEndMenu(false);
		autoSingleEndMenu.ShowDialog();
		autoSingleEndMenu = null;
	}

	/// <summary>
	/// The GFast flag is read at click time, which picks the master menu type to match the current
	/// layout.
	/// </summary>
	private void bmbutton3_Click(object sender, EventArgs e)
	{
		if (@var.options.GFast)
		{
			GFastAutoMasterMenu gFastAutoMasterMenu = new GFastAutoMasterMenu(false);
			gFastAutoMasterMenu.ShowDialog();
			gFastAutoMasterMenu = null;
		}
		else
		{
			AutoMasterMenu autoMasterMenu = new AutoMasterMenu();
			autoMasterMenu.ShowDialog();
			autoMasterMenu = null;
		}
	}

	/// <summary>
	/// Both modes open the same slave menu; GFast passes 1 to a different constructor.
	/// </summary>
	private void bmbutton4_Click(object sender, EventArgs e)
	{
		if (!@var.options.GFast)
		{
			AutoSlaveMenu autoSlaveMenu = new AutoSlaveMenu();
			autoSlaveMenu.ShowDialog();
			autoSlaveMenu = null;
		}
		else
		{
			AutoSlaveMenu autoSlaveMenu2 = new AutoSlaveMenu(1);
			autoSlaveMenu2.ShowDialog();
			autoSlaveMenu2 = null;
		}
	}

	private void bmbutton5_Click(object sender, EventArgs e)
	{
		DmmMenu dmmMenu = new DmmMenu();
		dmmMenu.ShowDialog();
		dmmMenu = null;
	}

	private void bmbutton6_Click(object sender, EventArgs e)
	{
		TdrMenu tdrMenu = new TdrMenu(true);
		tdrMenu.ShowDialog();
		tdrMenu = null;
	}

	private void bmbutton7_Click(object sender, EventArgs e)
	{
		ActiveBridgeMenu activeBridgeMenu = new ActiveBridgeMenu();
		activeBridgeMenu.ShowDialog();
		activeBridgeMenu = null;
	}

	private void bmbutton8_Click(object sender, EventArgs e)
	{
		PassiveBridgeMenu passiveBridgeMenu = new PassiveBridgeMenu();
		passiveBridgeMenu.ShowDialog();
		passiveBridgeMenu = null;
	}

	/// <summary>
	/// On OK, the static StoreMenu.filename and StoreMenu.measmode are read. The setup file is
	/// copied into the Stp folder under the measurement name, overwriting any existing copy. A
	/// temporary source is deleted and its flag cleared. Then a form is opened by the measid read
	/// after FFiles.GetId.
	/// </summary>
	private void bmbutton9_Click(object sender, EventArgs e)
	{
		StoreMenu storeMenu = new StoreMenu(0);
		storeMenu.StoreMenuInit();
		if (storeMenu.ShowDialog() == DialogResult.OK)
		{
			string filename = StoreMenu.filename;
			string text = StoreMenu.measmode;
			storeMenu = null;
			// File.Copy does not create folders, so the Stp folder must exist before the copy.
			if (!Directory.Exists(@var.AppPath + "\\Stp"))
			{
				Directory.CreateDirectory(@var.AppPath + "\\Stp");
			}
			// For example, filename "a" and measmode "b" copy AppPath\Setup\a.stp to
			// AppPath\Stp\b.stp.
			string sourceFileName = @var.AppPath + "\\Setup\\" + filename + ".stp";
			string destFileName = @var.AppPath + "\\Stp\\" + text + ".stp";
			File.Copy(sourceFileName, destFileName, overwrite: true);
			if (StoreMenu.filename_is_temp)
			{
				File.Delete(sourceFileName);
				StoreMenu.filename_is_temp = false;
			}
			@var.dir_type = 1;
			@var.dir_filename = "";
			FFiles.GetId(text);
			// The six ids 164 to 169 all open form 111; any other id opens the form with that same
			// number.
			if (@var.measid == 164 || @var.measid == 165 || @var.measid == 166 || @var.measid == 169 || @var.measid == 167 || @var.measid == 168)
			{
				FFiles.openform(111);
			}
			else
			{
				FFiles.openform(@var.measid);
			}
		}
		else
		{
			storeMenu = null;
		}
	}

	private void bmbutton10_Click(object sender, EventArgs e)
	{
		DataTransferMenu dataTransferMenu = new DataTransferMenu();
		dataTransferMenu.UsbMenuInit();
		dataTransferMenu.ShowDialog();
		dataTransferMenu = null;
	}

	private void bmbutton11_Click(object sender, EventArgs e)
	{
		// measid is set to 2 before the settings menu opens.
		@var.measid = 2;
		GenSetMenu genSetMenu = new GenSetMenu();
		genSetMenu.GenSetMenuInit();
		DialogResult dialogResult = genSetMenu.ShowDialog();
		genSetMenu = null;
		// A Retry from the settings menu is passed upward by closing this menu with Retry too.
		if (dialogResult == DialogResult.Retry)
		{
			((System.ComponentModel.Component)timer1).Dispose();
			this.DialogResult = DialogResult.Retry;
		}
	}

	private void bmbutton12_Click(object sender, EventArgs e)
	{
		CableLibrary cableLibrary = new CableLibrary(0);
		cableLibrary.ShowDialog();
		cableLibrary = null;
	}
}
