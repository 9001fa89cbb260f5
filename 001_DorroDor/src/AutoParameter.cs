/*
 * Builds a screen that shows the parameters of an automatic cable test: system settings, cable
 * limit tables and the upstream and downstream transmit PSD tables. It writes them as text onto
 * bitmap images loaded from the auto folder. The constructor maps AutomaticSetup.vmmode to at most
 * one of five display families (vdsl, shdsl, hdsl, vf, sinde), and the family decides which
 * pictures, labels and function buttons are built. Most values come from AutoTestData.t and
 * AutomaticSetup scaled by 100 or 10 and are divided back for display. The constructor builds the
 * views, and the fb2v, fb3, fb4, fb5 and fb6 handlers only switch between them through hideall().
 * When AutoTestData.docmode is set, the same values also go out as six-cell rows through
 * AutomaticTest.docsetline. When @var.dir_type is 2 with setup documentation on, the constructor
 * steps through the views itself, captures each with docPrintSzkrin, then releases resources in
 * finishclass and closes through esc_Click.
 */
using System.Drawing;
using System.Windows.Forms;


namespace DorroDor
{

/// <summary>
/// Works through members not declared here (fb1–fb6, HeadMenu, helpButton, prnscrButton, escButton,
/// CreateLabel1, CreatePicFromFile, WriteTxtToBmp) and configures them differently for each display
/// family.
/// </summary>
internal class AutoParameter : MeasForm
{
/// <summary>
/// Bitmap behind vapar, the cable-limit picture (in sinde mode the only picture). Text is drawn
/// into it during construction, and fb1_Click and finishclass dispose it.
/// </summary>
protected Bitmap pBmp;
/// <summary>
/// Bitmap behind vasys, the system-parameter picture. It stays unassigned in sinde mode.
/// </summary>
protected Bitmap sBmp;
/// <summary>
/// Bitmap behind dnpar, the downstream transmit PSD table.
/// </summary>
protected Bitmap dBmp;
/// <summary>
/// Bitmap behind uppar, the upstream transmit PSD table.
/// </summary>
protected Bitmap uBmp;
/// <summary>
/// Cable-limit picture, or the single parameter picture in sinde mode. This is the view made
/// visible at the end of the constructor.
/// </summary>
private PictureBox vapar;
/// <summary>
/// System-parameter picture. The sinde branch never creates it, which is why hideall and
/// finishclass leave it alone in that mode.
/// </summary>
private PictureBox vasys;
private PictureBox dnpar;
private PictureBox uppar;
/// <summary>
/// "System:" caption shown beside the system name on the system view. Like sysnamelabel, it is only
/// created for the vdsl, shdsl, hdsl and vf families.
/// </summary>
private Label atl0;
private Label sysnamelabel;
/// <summary>
/// Scratch caption, value and unit for the current row of the 17-row VF loop. Each iteration
/// overwrites them before drawing.
/// </summary>
private string vftmp;
private string vfvaltmp;
private string vfdimtmp;
/// <summary>
/// SHDSL line-code text, chosen once from SystemnameNr, drawn into the bitmap and reused as a
/// documentation cell.
/// </summary>
private string shlinecode;
/// <summary>
/// Display-family flags. The constructor sets at most one of them from vmmode, and all stay false
/// for a mode it does not list.
/// </summary>
private bool vdsl;
private bool shdsl;
private bool hdsl;
private bool vf;
private bool sinde;
/// <summary>
/// Labels for the "more" page opened by fb2v: DPBO state, ESEL, MUS, UPBO state and vectoring,
/// placed 23 pixels apart from y 100.
/// </summary>
private Label udpars1;
private Label udpars2;
private Label udpars3;
private Label udpars4;
private Label udpars5;
/// <summary>
/// Each flag decides whether the label with the same number is shown by fb2v and logged in the
/// automatic documentation run. A label can exist with its flag false, holding a single space.
/// </summary>
private bool u1en;
private bool u2en;
private bool u3en;
private bool u4en;
private bool u5en;
/// <summary>
/// Heading and seven UPBO value labels. They are shown by fb2v and logged only when u4en and
/// AutomaticSetup.upbob are both true.
/// </summary>
private Label uppar00;
private Label upbous0a;
private Label upbous1a;
private Label upbous1b;
private Label upbous1ref;
private Label upbous2a;
private Label upbous2b;
private Label upbous2ref;
/// <summary>
/// One cell each of the six-cell rows passed to docsetline. They are reset after every row, so a
/// value that is not drawn leaves a blank cell instead of repeating the previous row.
/// </summary>
private string tmp1 = "";
private string tmp2 = "";
private string tmp3 = "";
private string tmp4 = "";
private string tmp5 = "";
private string tmp6 = "";

public AutoParameter()
{
	// 111 is the measurement id this screen uses. It is set again before each capture and in
	// finishclass.
	@var.measid = 111;
	Name = txt.GetText(txt.CABLEPARAMETERSTR);
	HeadMenu.Text = txt.GetText(txt.CABLEPARAMETERSTR);
	vdsl = false;
	shdsl = false;
	hdsl = false;
	vf = false;
	sinde = false;
	// VDSL family: modes 1–6, 14, 15, 20–27, 33–35, 101–106, 114, 133–135 and 230–236. SHDSL: 7,
	// 107, 237 and 238. HDSL: 8, 10, 108 and 239. VF: 12. Sinde: 11. The split at 114 only groups
	// the case lists; each value reaches at most one flag.
	int vmmode = AutoTestData.AutomaticSetup.vmmode;
	if (vmmode <= 114)
	{
		switch (vmmode)
		{
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 14:
			case 15:
			case 20:
			case 21:
			case 22:
			case 23:
			case 24:
			case 25:
			case 26:
			case 27:
			case 33:
			case 34:
			case 35:
			case 101:
			case 102:
			case 103:
			case 104:
			case 105:
			case 106:
			case 114:
				vdsl = true;
				break;
			case 7:
			case 107:
				shdsl = true;
				break;
			case 8:
			case 10:
			case 108:
				hdsl = true;
				break;
			case 12:
				vf = true;
				break;
			case 11:
				sinde = true;
				break;
		}
	}
	else
	{
		switch (vmmode)
		{
			case 133:
			case 134:
			case 135:
			case 230:
			case 231:
			case 232:
			case 233:
			case 234:
			case 235:
			case 236:
				vdsl = true;
				break;
			case 237:
			case 238:
				shdsl = true;
				break;
			case 239:
				hdsl = true;
				break;
		}
	}

	// The start/stop button is hidden because the screen only displays values.
	startstopButton.Visible = false;
	helpButton.Enabled = true;
	// VF mode uses fb1 as escape (fb1_Click disposes resources and cancels) and fb2 as print
	// screen. fb5 and fb6 later swap these for the standard help, print and escape buttons.
	if (vf)
	{
		fb1.Text = txt.GetText(txt.ESCSTR);
		fb1.Click += fb1_Click;
		fb1.Enabled = true;
		fb2.Text = txt.GetText(txt.PRINTSCRSTR);
		fb2.Click += fb2_Click;
		fb2.Enabled = true;
		DisableInfo();
	}

	if (vdsl)
	{
		// For modes 4, 5, 27, 104, 105, 234 and 235 the shared AutomaticSetup.dpbob is cleared, so
		// the DPBO label below reads OFF, and fb2 gets no handler. Every other VDSL mode gets fb2
		// as "more", which opens the fb2v label page.
		switch (AutoTestData.AutomaticSetup.vmmode)
		{
			case 4:
			case 5:
			case 27:
			case 104:
			case 105:
			case 234:
			case 235:
				AutoTestData.AutomaticSetup.dpbob = false;
				break;
			default:
				fb2.Text = txt.GetText(txt.MORESTR);
				fb2.Click += fb2v_Click;
				fb2.Enabled = true;
				break;
		}

		// The upstream and downstream PSD buttons are only wired for VDSL. In other families uppar
		// and dnpar are still built, but no button shows them.
		fb3.Text = txt.GetText(txt.PSDUPSTR);
		fb3.Click += fb3_Click;
		fb3.Enabled = true;
		fb4.Text = txt.GetText(txt.PSDDNSTR);
		fb4.Click += fb4_Click;
		fb4.Enabled = true;
	}

	// System and cable buttons are wired for every family. The sinde branch later disables and
	// blanks them because it has only one picture.
	fb5.Text = txt.GetText(txt.SYSTEMSTR);
	fb5.Click += fb5_Click;
	fb5.Enabled = true;
	fb6.Text = txt.GetText(txt.CABLESTR);
	fb6.Click += fb6_Click;
	fb6.Enabled = true;
	u1en = false;
	u2en = false;
	u3en = false;
	u4en = false;
	u5en = false;
	// With DPBO on, the ESEL value is formatted "0": 42 gives "42". The MUS label is filled only
	// when musb is set and eselvar is above 0, and its "00" format turns 5 into "05".
	if (AutoTestData.AutomaticSetup.dpbob)
	{
		u1en = true;
		u2en = true;
		udpars1 = CreateLabel1("ud1", 14f, txt.GetText(txt.DPBOSTR) + " : " + txt.GetText(txt.ON_STR), 0, 140, 100);
		udpars2 = CreateLabel1("ud2", 14f, txt.GetText(txt.ESELSTR) + " : " + AutoTestData.AutomaticSetup.eselvar.ToString("0") + txt.GetText(txt.DBSTR), 0, 140, 123);
		if (AutoTestData.AutomaticSetup.musb && AutoTestData.AutomaticSetup.eselvar > 0)
		{
			u3en = true;
			udpars3 = CreateLabel1("ud3", 14f, txt.GetText(txt.MUSSTR) + " : " + AutoTestData.AutomaticSetup.musvar.ToString("00") + txt.GetText(txt.DBMPERHZSTR), 0, 140, 146);
		}
		else
		{
			udpars3 = CreateLabel1("ud3", 14f, " ", 0, 140, 146);
		}
	}
	else
	{
		u1en = true;
		udpars1 = CreateLabel1("ud1", 14f, txt.GetText(txt.DPBOSTR) + " : " + txt.GetText(txt.OFF_STR), 0, 140, 100);
		udpars2 = CreateLabel1("ud2", 14f, " ", 0, 140, 123);
		udpars3 = CreateLabel1("ud3", 14f, " ", 0, 140, 146);
	}

	// u4en is set true in both branches, so only the ON/OFF text depends on upbob. The isvdsl
	// check below is what can disable it.
	if (AutoTestData.AutomaticSetup.upbob)
	{
		u4en = true;
		udpars4 = CreateLabel1("ud4", 14f, txt.GetText(txt.UPBOSTR) + " : " + txt.GetText(txt.ON_STR), 0, 140, 169);
	}
	else
	{
		u4en = true;
		udpars4 = CreateLabel1("ud4", 14f, txt.GetText(txt.UPBOSTR) + " : " + txt.GetText(txt.OFF_STR), 0, 140, 169);
	}

	// Vectoring follows the same pattern: u5en is true either way, and only the text depends on
	// whether vectvar is non-zero.
	if (AutoTestData.AutomaticSetup.vectvar != 0)
	{
		u5en = true;
		udpars5 = CreateLabel1("ud5", 14f, txt.GetText(txt.VECTORINGSTR) + " : " + txt.GetText(txt.ON_STR), 0, 140, 192);
	}
	else
	{
		u5en = true;
		udpars5 = CreateLabel1("ud5", 14f, txt.GetText(txt.VECTORINGSTR) + " : " + txt.GetText(txt.OFF_STR), 0, 140, 192);
	}

	// When AutomaticTest.isvdsl() returns 0, the UPBO and vectoring labels are blanked and
	// disabled, so neither fb2v nor the documentation run uses them.
	if (AutomaticTest.isvdsl() == 0)
	{
		udpars4.Text = " ";
		udpars5.Text = " ";
		u4en = false;
		u5en = false;
	}

	// All five labels start hidden; only fb2v makes them visible.
	udpars1.Visible = false;
	udpars2.Visible = false;
	udpars3.Visible = false;
	udpars4.Visible = false;
	udpars5.Visible = false;
	// UPBO values are stored in hundredths and shown with "00.00": 1234 gives "12.34" and 5 gives
	// "00.05". The labels run from y 215 to 376 in 23-pixel steps.
	uppar00 = CreateLabel1("uppar", 14f, txt.GetText(txt.UPBOPARSTR), 0, 140, 215);
	upbous0a = CreateLabel1("up0a", 14f, txt.GetText(txt.UPBOUS0ASTR) + " : " + ((float)AutoTestData.t.upbous0a / 100.0f).ToString("00.00"), 0, 140, 238);
	upbous1a = CreateLabel1("up1a", 14f, txt.GetText(txt.UPBOUS1ASTR) + " : " + ((float)AutoTestData.t.upbous1a / 100.0f).ToString("00.00"), 0, 140, 261);
	upbous1b = CreateLabel1("up1b", 14f, txt.GetText(txt.UPBOUS1BSTR) + " : " + ((float)AutoTestData.t.upbous1b / 100.0f).ToString("00.00"), 0, 140, 284);
	upbous1ref = CreateLabel1("up1ref", 14f, txt.GetText(txt.UPBOUS1REFSTR) + " : " + ((float)AutoTestData.t.upbous1ref / 100.0f).ToString("00.00"), 0, 140, 307);
	upbous2a = CreateLabel1("up2a", 14f, txt.GetText(txt.UPBOUS2ASTR) + " : " + ((float)AutoTestData.t.upbous2a / 100.0f).ToString("00.00"), 0, 140, 330);
	upbous2b = CreateLabel1("up2b", 14f, txt.GetText(txt.UPBOUS2BSTR) + " : " + ((float)AutoTestData.t.upbous2b / 100.0f).ToString("00.00"), 0, 140, 353);
	upbous2ref = CreateLabel1("up2ref", 14f, txt.GetText(txt.UPBOUS2REFSTR) + " : " + ((float)AutoTestData.t.upbous2ref / 100.0f).ToString("00.00"), 0, 140, 376);
	uppar00.Visible = false;
	upbous0a.Visible = false;
	upbous1a.Visible = false;
	upbous1b.Visible = false;
	upbous1ref.Visible = false;
	upbous2a.Visible = false;
	upbous2b.Visible = false;
	upbous2ref.Visible = false;
	if (vdsl)
	{
		// Noise-margin types 1, 2 and 3 each load their own image variant for the system table.
		switch (AutoTestData.AutomaticSetup.noisemargintype)
		{
			case 1:
				vasys = CreatePicFromFile("va2", "auto\\sysparava0.bmp", 140, 136);
				break;

			case 2:
				vasys = CreatePicFromFile("v2a2", "auto\\sysparava1.bmp", 140, 136);
				break;

			case 3:
				vasys = CreatePicFromFile("v2a2", "auto\\sysparava2.bmp", 140, 136);
				break;
		}

		vasys.Visible = true;
		// The picture's Image is taken as the Bitmap that the following WriteTxtToBmp calls draw
		// into. The columns are the caption at x 4, upstream at 252, downstream at 324 and the
		// unit at 396, with rows 23 pixels apart.
		sBmp = (Bitmap)vasys.Image;
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.UPSTR), 252, -1, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DOWNSTR), 324, -1, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.MINIMUMRATESTR), 4, 22, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, AutoTestData.AutomaticSetup.RateUpVal.ToString(), 252, 22, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, AutoTestData.AutomaticSetup.RateDownVal.ToString(), 324, 22, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.KBITPROSECSTR), 396, 22, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.MAXPOWERSTR), 4, 45, 0, Const.KISZEL_COLORWHITE);
		// Transmit power is held in hundredths and shown with one decimal: 1450 gives "14.5".
		WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.maxtxpowerup / 100f).ToString("0.0"), 252, 45, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.maxtxpowerdown / 100.0f).ToString("0.0"), 324, 45, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBMSTR), 396, 45, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.MAXBITLOADSTR), 4, 68, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, AutoTestData.t.maxbitloadup.ToString(), 252, 68, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, AutoTestData.t.maxbitloaddown.ToString(), 324, 68, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.CODINGGAINSTR), 4, 91, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.codinggainup / 100.0f).ToString("0.0"), 252, 91, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.codinggaindown / 100.0f).ToString("0.0"), 324, 91, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBSTR), 396, 91, 1, Const.KISZEL_COLORWHITE);
		// The goto cases fall downward, so type 3 draws row 23 at y 160, then row 12 at y 137,
		// then row 01 at y 114. Type 2 draws two rows and type 1 draws one. Each upstream index is
		// paired with the downstream index one higher (us0 with ds1). The values are hundredths:
		// 1250 gives "12.50".
		switch (AutoTestData.AutomaticSetup.noisemargintype)
		{
			case 3:
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.NOISEMARGINSTR) + " 23", 4, 160, 0, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.noisemarginus2 / 100f).ToString("0.00"), 252, 160, 1, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.noisemarginds3 / 100f).ToString("0.00"), 324, 160, 1, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBSTR), 396, 160, 1, Const.KISZEL_COLORWHITE);
				goto case 2;
			case 2:
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.NOISEMARGINSTR) + " 12", 4, 137, 0, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.noisemarginus1 / 100f).ToString("0.00"), 252, 137, 1, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.noisemarginds2 / 100f).ToString("0.00"), 324, 137, 1, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBSTR), 396, 137, 1, Const.KISZEL_COLORWHITE);
				goto case 1;
			case 1:
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.NOISEMARGINSTR) + " 01", 4, 114, 0, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.noisemarginus0 / 100f).ToString("0.00"), 252, 114, 1, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.noisemarginds1 / 100f).ToString("0.00"), 324, 114, 1, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBSTR), 396, 114, 1, Const.KISZEL_COLORWHITE);
				break;
		}

		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.SPACINGSTR), 4, 206, 0, Const.KISZEL_COLORWHITE);
		// The spacing shown is 4.3125 times subchannelspacing with four decimals: a value of 2
		// gives "8.6250".
		WriteTxtToBmp(null, ref sBmp, (4.3125 * (double)AutoTestData.t.subchannelspacing).ToString("0.0000"), 324, 206, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.KHZSTR), 396, 206, 1, Const.KISZEL_COLORWHITE);
		// The caption and name label sit at y 94, beside the picture placed at x 140. The name
		// text is assigned after creation and then SetLabelSize is called with it.
		atl0 = CreateLabel1("atl0", 14f, txt.GetText(txt.SYSTEMSTR) + ":", 2, 300, 94);
		sysnamelabel = CreateLabel1("sysnamelabel", 14f, " ", 0, 310, 94);
		sysnamelabel.Text = AutoTestData.AutomaticSetup.Systemname;
		SetLabelSize(sysnamelabel);
		// In documentation mode picidx is increased and a "<<<" marker row is written before the
		// view's rows. Each of the family blocks below follows the same pattern.
		if (AutoTestData.docmode)
		{
			AutoTestData.picidx++;
			AutomaticTest.docsetline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.SYSTEMSTR) + ": ", " ", AutoTestData.AutomaticSetup.Systemname, " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", txt.GetText(txt.UPSTR), " ", txt.GetText(txt.DOWNSTR), " ");
			// Numbers and units are joined without a space, so a rate of 2000 becomes "2000"
			// followed directly by the kbit/s text.
			tmp1 = AutoTestData.AutomaticSetup.RateUpVal + txt.GetText(txt.KBITPROSECSTR);
			tmp2 = AutoTestData.AutomaticSetup.RateDownVal + txt.GetText(txt.KBITPROSECSTR);
			tmp3 = ((float)AutoTestData.t.maxtxpowerup / 100.0f).ToString("0.0") + txt.GetText(txt.DBMSTR);
			tmp4 = ((float)AutoTestData.t.maxtxpowerdown / 100.0f).ToString("0.0") + txt.GetText(txt.DBMSTR);
			tmp5 = AutoTestData.t.maxbitloadup.ToString();
			tmp6 = AutoTestData.t.maxbitloaddown.ToString();
			AutomaticTest.docsetline(txt.GetText(txt.MINIMUMRATESTR), " ", tmp1, " ", tmp2, " ");
			AutomaticTest.docsetline(txt.GetText(txt.MAXPOWERSTR), " ", tmp3, " ", tmp4, " ");
			AutomaticTest.docsetline(txt.GetText(txt.MAXBITLOADSTR), " ", tmp5, " ", tmp6, " ");
			tmp1 = ((float)AutoTestData.t.codinggainup / 100.0f).ToString("0.0") + txt.GetText(txt.DBSTR);
			tmp2 = ((float)AutoTestData.t.codinggaindown / 100.0f).ToString("0.0") + txt.GetText(txt.DBSTR);
			// tmp5 takes the spacing cell here. The noise-margin switch below only uses tmp1 to
			// tmp3, so tmp5 still holds this value when the spacing row is written after the
			// switch.
			tmp5 = (4.3125 * (double)AutoTestData.t.subchannelspacing).ToString("0.0000") + txt.GetText(txt.KHZSTR);
			AutomaticTest.docsetline(txt.GetText(txt.CODINGGAINSTR), " ", tmp1, " ", tmp2, " ");
			// Unlike the fall-through used for the bitmap, each case here writes its rows in
			// ascending order 01, 12, 23 by repeating the lower rows itself. Type 3 therefore
			// gives three rows, type 2 two and type 1 one.
			switch (AutoTestData.AutomaticSetup.noisemargintype)
			{
				case 3:
					tmp1 = txt.GetText(txt.NOISEMARGINSTR) + " 01";
					tmp2 = ((float)AutoTestData.t.noisemarginus0 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					tmp3 = ((float)AutoTestData.t.noisemarginds1 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					AutomaticTest.docsetline(tmp1, " ", tmp2, " ", tmp3, " ");
					tmp1 = txt.GetText(txt.NOISEMARGINSTR) + " 12";
					tmp2 = ((float)AutoTestData.t.noisemarginus1 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					tmp3 = ((float)AutoTestData.t.noisemarginds2 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					AutomaticTest.docsetline(tmp1, " ", tmp2, " ", tmp3, " ");
					tmp1 = txt.GetText(txt.NOISEMARGINSTR) + " 23";
					tmp2 = ((float)AutoTestData.t.noisemarginus2 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					tmp3 = ((float)AutoTestData.t.noisemarginds3 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					AutomaticTest.docsetline(tmp1, " ", tmp2, " ", tmp3, " ");
					break;
				case 2:
					tmp1 = txt.GetText(txt.NOISEMARGINSTR) + " 01";
					tmp2 = ((float)AutoTestData.t.noisemarginus0 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					tmp3 = ((float)AutoTestData.t.noisemarginds1 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					AutomaticTest.docsetline(tmp1, " ", tmp2, " ", tmp3, " ");
					tmp1 = txt.GetText(txt.NOISEMARGINSTR) + " 12";
					tmp2 = ((float)AutoTestData.t.noisemarginus1 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					tmp3 = ((float)AutoTestData.t.noisemarginds2 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					AutomaticTest.docsetline(tmp1, " ", tmp2, " ", tmp3, " ");
					break;
				case 1:
					tmp1 = txt.GetText(txt.NOISEMARGINSTR) + " 01";
					tmp2 = ((float)AutoTestData.t.noisemarginus0 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					tmp3 = ((float)AutoTestData.t.noisemarginds1 / 100.0f).ToString("0.00") + txt.GetText(txt.DBSTR);
					AutomaticTest.docsetline(tmp1, " ", tmp2, " ", tmp3, " ");
					break;
			}

			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.SPACINGSTR), " ", tmp5, " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
		}
	}

	if (shdsl)
	{
		// SHDSL has a single value column at x 252 with units at 324. Row y 114 is left unused,
		// and maximum frequency goes at y 137.
		vasys = CreatePicFromFile("va2", "auto\\sysparas.bmp", 140, 180);
		vasys.Visible = true;
		sBmp = (Bitmap)vasys.Image;
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.BITRATESTR), 4, 0, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, AutoTestData.t.bitrate.ToString(), 252, 0, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.KBITPROSECSTR), 324, 0, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.MAXPOWERSTR), 4, 22, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.maxtxpower / 100f).ToString("0.0"), 252, 22, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBMSTR), 324, 22, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.CODINGGAINSTR), 4, 45, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.codinggain / 100f).ToString("0.0"), 252, 45, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBSTR), 324, 45, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.NOISEMARGINSTR), 4, 68, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.noisemargin / 100f).ToString("0.0"), 252, 68, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBSTR), 324, 68, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.LINECODESTR), 4, 91, 0, Const.KISZEL_COLORWHITE);
		// SystemnameNr 4 gives TC32 four-wire, 3 gives TC16 four-wire and 2 gives TC32. Any other
		// value, for example 1, falls to TC16. The text is drawn at x 288 and reused in the
		// documentation rows.
		switch (AutoTestData.AutomaticSetup.SystemnameNr)
		{
			case 4:
				shlinecode = txt.GetText(txt.SHDSL_TC32STR) + " " + txt.GetText(txt.WIRE4STR);
				break;
			case 3:
				shlinecode = txt.GetText(txt.SHDSL_TC16STR) + " " + txt.GetText(txt.WIRE4STR);
				break;
			case 2:
				shlinecode = txt.GetText(txt.SHDSL_TC32STR);
				break;
			default:
				shlinecode = txt.GetText(txt.SHDSL_TC16STR);
				break;
		}

		WriteTxtToBmp(null, ref sBmp, shlinecode, 288, 91, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.MAXFREQUSTR), 4, 137, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, AutoTestData.t.maxfreq.ToString(), 252, 137, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.KHZSTR), 324, 137, 1, Const.KISZEL_COLORWHITE);
		atl0 = CreateLabel1("atl0", 14f, txt.GetText(txt.SYSTEMSTR) + ":", 2, 300, 94);
		sysnamelabel = CreateLabel1("sysnamelabel", 14f, " ", 0, 310, 94);
		sysnamelabel.Text = AutoTestData.AutomaticSetup.Systemname;
		SetLabelSize(sysnamelabel);
		if (AutoTestData.docmode)
		{
			AutoTestData.picidx++;
			AutomaticTest.docsetline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.SYSTEMSTR) + ": ", " ", AutoTestData.AutomaticSetup.Systemname, " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
			// The documentation rows have one value cell each. The line code comes from
			// shlinecode, so its text matches the bitmap exactly.
			tmp1 = AutoTestData.t.bitrate + txt.GetText(txt.KBITPROSECSTR);
			tmp2 = ((float)AutoTestData.t.maxtxpower / 100f).ToString("0.0") + txt.GetText(txt.DBMSTR);
			tmp3 = ((float)AutoTestData.t.codinggain / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
			tmp4 = ((float)AutoTestData.t.noisemargin / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
			tmp5 = shlinecode;
			tmp6 = AutoTestData.t.maxfreq + txt.GetText(txt.KHZSTR);
			AutomaticTest.docsetline(txt.GetText(txt.BITRATESTR), " ", tmp1, " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.MAXPOWERSTR), " ", tmp2, " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.CODINGGAINSTR), " ", tmp3, " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.NOISEMARGINSTR), " ", tmp4, " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.LINECODESTR), " ", tmp5, " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.MAXFREQUSTR), " ", tmp6, " ", " ", " ");
		}
	}

	if (hdsl)
	{
		// HDSL uses the same layout as SHDSL, except that minimum frequency takes row y 114 and
		// there is no line-code row.
		vasys = CreatePicFromFile("va2", "auto\\sysparahi.bmp", 140, 180);
		vasys.Visible = true;
		sBmp = (Bitmap)vasys.Image;
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.BITRATESTR), 4, 0, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, AutoTestData.t.bitrate.ToString(), 252, 0, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.KBITPROSECSTR), 324, 0, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.MAXPOWERSTR), 4, 22, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.maxtxpower / 100f).ToString("0.0"), 252, 22, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBMSTR), 324, 22, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.CODINGGAINSTR), 4, 45, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.codinggain / 100f).ToString("0.0"), 252, 45, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBSTR), 324, 45, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.NOISEMARGINSTR), 4, 68, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, ((float)AutoTestData.t.noisemargin / 100f).ToString("0.0"), 252, 68, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.DBSTR), 324, 68, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.MINFREQUSTR), 4, 114, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, AutoTestData.t.minfreq.ToString(), 252, 114, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.KHZSTR), 324, 114, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.MAXFREQUSTR), 4, 137, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, AutoTestData.t.maxfreq.ToString(), 252, 137, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.KHZSTR), 324, 137, 1, Const.KISZEL_COLORWHITE);
		atl0 = CreateLabel1("atl0", 14f, txt.GetText(txt.SYSTEMSTR) + ":", 2, 300, 94);
		sysnamelabel = CreateLabel1("sysnamelabel", 14f, " ", 0, 310, 94);
		sysnamelabel.Text = AutoTestData.AutomaticSetup.Systemname;
		SetLabelSize(sysnamelabel);
		if (AutoTestData.docmode)
		{
			AutoTestData.picidx++;
			AutomaticTest.docsetline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.SYSTEMSTR) + ": ", " ", AutoTestData.AutomaticSetup.Systemname, " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
			tmp1 = AutoTestData.t.bitrate + txt.GetText(txt.KBITPROSECSTR);
			tmp2 = ((float)AutoTestData.t.maxtxpower / 100f).ToString("0.0") + txt.GetText(txt.DBMSTR);
			tmp3 = ((float)AutoTestData.t.codinggain / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
			tmp4 = ((float)AutoTestData.t.noisemargin / 100f).ToString("0.0") + txt.GetText(txt.DBSTR);
			tmp5 = AutoTestData.t.minfreq + txt.GetText(txt.KHZSTR);
			tmp6 = AutoTestData.t.maxfreq + txt.GetText(txt.KHZSTR);
			AutomaticTest.docsetline(txt.GetText(txt.BITRATESTR), " ", tmp1, " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.MAXPOWERSTR), " ", tmp2, " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.CODINGGAINSTR), " ", tmp3, " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.NOISEMARGINSTR), " ", tmp4, " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.MINFREQUSTR), " ", tmp5, " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.MAXFREQUSTR), " ", tmp6, " ", " ", " ");
		}
	}

	if (vf)
	{
		// The VF system picture sits at 30,40. The system caption and name appear both as labels
		// at x 377 and as text drawn into the bitmap at y 253 and 276.
		vasys = CreatePicFromFile("va2", "auto\\sysparavf.bmp", 30, 40);
		vasys.Visible = true;
		sBmp = (Bitmap)vasys.Image;
		atl0 = CreateLabel1("atl0", 14f, txt.GetText(txt.SYSTEMSTR) + ":", 2, 377, 74);
		sysnamelabel = CreateLabel1("sysnamelabel", 14f, " ", 0, 377, 94);
		sysnamelabel.Text = AutoTestData.AutomaticSetup.Systemname;
		SetLabelSize(sysnamelabel);
		WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.SYSTEMSTR) + " :", 377, 253, 0, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref sBmp, AutoTestData.AutomaticSetup.Systemname, 377, 276, 0, Const.KISZEL_COLORWHITE);
		// The circuit-type rows add up: 1 writes passive, 2 adds the receiver delay, and 3 adds
		// the delay, the slave phone caption and the number. Any other value writes none of them.
		switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
		{
			case 1:
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.CIRCUITTYPESTR) + " : " + txt.GetText(txt.PASSIVESTR), 377, 299, 0, Const.KISZEL_COLORWHITE);
				break;
			case 2:
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.CIRCUITTYPESTR) + " : " + txt.GetText(txt.ACTIVESTR), 377, 299, 0, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.RECEIVERDELAYSTR) + " : " + AutoTestData.AutomaticSetup.recdelay + " " + txt.GetText(txt.SECSTR), 377, 322, 0, Const.KISZEL_COLORWHITE);
				break;
			case 3:
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.CIRCUITTYPESTR) + " : " + txt.GetText(txt.SWITCHEDSTR), 377, 299, 0, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.RECEIVERDELAYSTR) + " : " + AutoTestData.AutomaticSetup.recdelay + " " + txt.GetText(txt.SECSTR), 377, 322, 0, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, txt.GetText(txt.SLAVEPHONENUMBER2STR), 377, 345, 0, Const.KISZEL_COLORWHITE);
				WriteTxtToBmp(null, ref sBmp, AutoTestData.AutomaticSetup.phnumber, 377, 368, 0, Const.KISZEL_COLORWHITE);
				break;
		}

		if (AutoTestData.docmode)
		{
			AutoTestData.picidx++;
			AutomaticTest.docsetline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.SYSTEMSTR) + ": ", " ", AutoTestData.AutomaticSetup.Systemname, " ", " ", " ");
			switch (AutoTestData.AutomaticSetup.vsetbuttonnum)
			{
				case 1:
					AutomaticTest.docsetline(txt.GetText(txt.CIRCUITTYPESTR) + " : ", " ", txt.GetText(txt.PASSIVESTR), " ", " ", " ");
					break;
				case 2:
					AutomaticTest.docsetline(txt.GetText(txt.CIRCUITTYPESTR) + " : ", " ", txt.GetText(txt.ACTIVESTR), " ", " ", " ");
					AutomaticTest.docsetline(txt.GetText(txt.RECEIVERDELAYSTR) + " : ", " ", AutoTestData.AutomaticSetup.recdelay + " " + txt.GetText(txt.SECSTR), " ", " ", " ");
					break;
				case 3:
					AutomaticTest.docsetline(txt.GetText(txt.CIRCUITTYPESTR) + " : ", " ", txt.GetText(txt.SWITCHEDSTR), " ", " ", " ");
					AutomaticTest.docsetline(txt.GetText(txt.RECEIVERDELAYSTR) + " : ", " ", AutoTestData.AutomaticSetup.recdelay + " " + txt.GetText(txt.SECSTR), " ", " ", " ");
					AutomaticTest.docsetline(txt.GetText(txt.SLAVEPHONENUMBER2STR) + ": ", " ", AutoTestData.AutomaticSetup.phnumber, " ", " ", " ");
					break;
			}

			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
		}

		// Each of the 17 rows at y = i × 23 (0 to 368) sets a caption, value and unit. Values
		// stored in tenths are divided by 10: vfnomtxlev -130 gives "-13.0". Entries equal to
		// -32768 show six spaces, so the value is blank but the unit still shows.
		for (int i = 0; i < 17; i++)
		{
			switch (i)
			{
				case 0:
					vftmp = txt.GetText(txt.IMPEDANCESTR);
					vfvaltmp = AutoTestData.t.vfimped.ToString();
					vfdimtmp = txt.GetText(txt.OHMSTR);
					break;
				case 1:
					vftmp = txt.GetText(txt.NOMTXSTR);
					vfvaltmp = ((float)AutoTestData.t.vfnomtxlev / 10f).ToString("0.0");
					vfdimtmp = txt.GetText(txt.DBRSTR);
					break;
				case 2:
					vftmp = txt.GetText(txt.MAXLOSSSTR);
					if (AutoTestData.t.vfloss1020 != -32768)
					{
						vfvaltmp = ((float)AutoTestData.t.vfloss1020 / 10f).ToString("0.0");
					}
					else
					{
						vfvaltmp = "      ";
					}

					vfdimtmp = txt.GetText(txt.DBSTR);
					break;
				case 3:
					vftmp = txt.GetText(txt.MAXNOISESTR);
					if (AutoTestData.t.vfnoise != -32768)
					{
						vfvaltmp = ((float)AutoTestData.t.vfnoise / 10f).ToString("0.0");
					}
					else
					{
						vfvaltmp = "      ";
					}

					vfdimtmp = txt.GetText(txt.DBM0PSTR);
					break;
				case 4:
					vftmp = txt.GetText(txt.MAXTOTDISTSTR);
					if (AutoTestData.t.vftdist != -32768)
					{
						vfvaltmp = ((float)AutoTestData.t.vftdist / 10f).ToString("0.0");
					}
					else
					{
						vfvaltmp = "      ";
					}

					vfdimtmp = txt.GetText(txt.DBSTR);
					break;
				case 5:
					vftmp = txt.GetText(txt.CONDTONESTR);
					vfvaltmp = ((float)AutoTestData.t.vfctone / 10f).ToString("0.0");
					vfdimtmp = txt.GetText(txt.DBM0STR);
					break;
				case 6:
					vftmp = txt.GetText(txt.MAXPHJITSTR);
					if (AutoTestData.t.vfjitter != -32768)
					{
						// Jitter, the hit thresholds, the counts and the impedance are shown as
						// stored, with no scaling.
						vfvaltmp = AutoTestData.t.vfjitter.ToString();
					}
					else
					{
						vfvaltmp = "      ";
					}

					vfdimtmp = txt.GetText(txt.DEGREESTR);
					break;
				case 7:
					vftmp = txt.GetText(txt.MAXFREQERRORSTR);
					if (AutoTestData.t.vffreqerr != -32768)
					{
						vfvaltmp = ((float)AutoTestData.t.vffreqerr / 10f).ToString("0.0");
					}
					else
					{
						vfvaltmp = "      ";
					}

					vfdimtmp = txt.GetText(txt.HZSTR);
					break;
				case 8:
					vftmp = txt.GetText(txt.AMPLITUDEHIT_THRESHOLDSTR);
					vfvaltmp = AutoTestData.t.vfahitthr.ToString();
					vfdimtmp = txt.GetText(txt.DBSTR);
					break;
				case 9:
					vftmp = txt.GetText(txt.PHASEHIT_THRESHOLDSTR);
					vfvaltmp = AutoTestData.t.vfphitthr.ToString();
					vfdimtmp = txt.GetText(txt.DEGREESTR);
					break;
				case 10:
					vftmp = txt.GetText(txt.INTERRUPTION_THRESHOLDSTR);
					vfvaltmp = AutoTestData.t.vfintthr.ToString();
					vfdimtmp = txt.GetText(txt.DBSTR);
					break;
				case 11:
					vftmp = txt.GetText(txt.IIMPULSE_NOISE_THRESHOLDSTR);
					vfvaltmp = AutoTestData.t.vfimpnoisethr.ToString();
					vfdimtmp = txt.GetText(txt.DBM0STR);
					break;
				case 12:
					vftmp = txt.GetText(txt.MAXAMPLHITCOUNTSTR);
					if (AutoTestData.t.vfahitcnt != -32768)
					{
						vfvaltmp = AutoTestData.t.vfahitcnt.ToString();
					}
					else
					{
						vfvaltmp = "      ";
					}

					vfdimtmp = " ";
					break;
				case 13:
					vftmp = txt.GetText(txt.MAXPHASEHITCOUNTSTR);
					if (AutoTestData.t.vfphitcnt != -32768)
					{
						vfvaltmp = AutoTestData.t.vfphitcnt.ToString();
					}
					else
					{
						vfvaltmp = "      ";
					}

					vfdimtmp = " ";
					break;
				case 14:
					vftmp = txt.GetText(txt.MAXINTERRCOUNTSTR);
					if (AutoTestData.t.vfintcnt != -32768)
					{
						vfvaltmp = AutoTestData.t.vfintcnt.ToString();
					}
					else
					{
						vfvaltmp = "      ";
					}

					vfdimtmp = " ";
					break;
				case 15:
					vftmp = txt.GetText(txt.MAXIMPNOISECOUNTSTR);
					if (AutoTestData.t.vfimpnoisecnt != -32768)
					{
						vfvaltmp = AutoTestData.t.vfimpnoisecnt.ToString();
					}
					else
					{
						vfvaltmp = "      ";
					}

					vfdimtmp = " ";
					break;
				case 16:
					vftmp = txt.GetText(txt.GROUDELREFSTR);
					// The group-delay row does not print the stored value. 0 shows the "smallest"
					// text with no unit, and any other value shows a fixed "800" with Hz.
					if (AutoTestData.t.vfgroupdelref == 0)
					{
						vfvaltmp = txt.GetText(txt.SMALLESTSTR);
						vfdimtmp = " ";
					}
					else
					{
						vfvaltmp = "800";
						vfdimtmp = txt.GetText(txt.HZSTR);
					}

					break;
			}

			// The bitmap gets the caption at x 0 and "value unit" at x 250, while the
			// documentation row keeps the value and the unit in separate cells.
			WriteTxtToBmp(null, ref sBmp, vftmp, 0, i * 23, 0, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref sBmp, vfvaltmp + " " + vfdimtmp, 250, i * 23, 0, Const.KISZEL_COLORWHITE);
			if (AutoTestData.docmode)
			{
				AutomaticTest.docsetline(vftmp, " ", vfvaltmp, vfdimtmp, " ", " ");
			}
		}

		if (AutoTestData.docmode)
		{
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
		}
	}

	if (sinde)
	{
		// Sinde mode blanks and disables the system and cable buttons. It builds only vapar;
		// vasys, atl0 and sysnamelabel stay unassigned, which is why hideall and finishclass have
		// separate paths for it.
		fb5.Enabled = false;
		fb6.Enabled = false;
		fb5.Text = " ";
		fb6.Text = " ";
		vapar = CreatePicFromFile("va1", "auto\\sysparasi.bmp", 220, 176);
		vapar.Visible = true;
		pBmp = (Bitmap)vapar.Image;
		WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.RANGESTR), 72, 1, 1, Const.KISZEL_COLORWHITE);
		// The frequency is converted to MHz with the default float format: 2048000 gives "2.048".
		WriteTxtToBmp(null, ref pBmp, ((float)AutoTestData.AutomaticSetup.sysindfreq / 1000000.0f).ToString(), 216, 1, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MHZSTR), 324, 1, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.IMPEDANCESTR), 72, 31, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref pBmp, AutoTestData.AutomaticSetup.sysindimp.ToString(), 216, 31, 1, Const.KISZEL_COLORWHITE);
		WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.OHMSTR), 324, 31, 1, Const.KISZEL_COLORWHITE);
		if (AutoTestData.docmode)
		{
			AutoTestData.picidx++;
			AutomaticTest.docsetline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
			// Unlike the other families, these rows put the value in the second cell and the unit
			// in the third.
			AutomaticTest.docsetline(txt.GetText(txt.RANGESTR), ((float)AutoTestData.AutomaticSetup.sysindfreq / 1000000.0f).ToString(), txt.GetText(txt.MHZSTR), " ", " ", " ");
			AutomaticTest.docsetline(txt.GetText(txt.IMPEDANCESTR), AutoTestData.AutomaticSetup.sysindimp.ToString(), txt.GetText(txt.OHMSTR), " ", " ", " ");
			AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
		}
	}
	else
	{
		if (vf)
		{
			// The VF cable table has ten columns: frequency, loss min and max, impedance min and
			// max, return loss, LCL, NEXT, FEXT and group delay. Only the first six fit in one
			// documentation row, so the rest go into a second table below.
			vapar = CreatePicFromFile("va1", "auto\\cableparamvf.bmp", 10, 44);
			vapar.Visible = true;
			pBmp = (Bitmap)vapar.Image;
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.FRSTR), 30, 12, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.HZSTR), 30, 35, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.LOSSSTR), 132, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.DBSTR), 132, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 96, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MAXSTR), 168, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.IMPEDANCESTR), 276, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.OHMSTR), 276, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 240, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MAXSTR), 312, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.RETLSTR), 384, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.DBSTR), 384, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 384, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.LCLSTR), 456, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.DBSTR), 456, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 456, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.NEXTSTR), 528, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.DBSTR), 528, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 528, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.FEXTSTR), 600, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.DBSTR), 600, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 600, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.GRDELSTR), 672, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MSECSTR), 672, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MAXSTR), 672, 46, 1, Const.KISZEL_COLORWHITE);
			if (AutoTestData.docmode)
			{
				AutoTestData.picidx++;
				AutomaticTest.docsetline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
				AutomaticTest.docsetline(txt.GetText(txt.FRSTR), txt.GetText(txt.LOSSSTR), txt.GetText(txt.LOSSSTR), txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.RETLSTR));
				AutomaticTest.docsetline(txt.GetText(txt.HZSTR), txt.GetText(txt.DBSTR), txt.GetText(txt.DBSTR), txt.GetText(txt.OHMSTR), txt.GetText(txt.OHMSTR), txt.GetText(txt.DBSTR));
				AutomaticTest.docsetline(" ", txt.GetText(txt.MINSTR), txt.GetText(txt.MAXSTR), txt.GetText(txt.MINSTR), txt.GetText(txt.MAXSTR), txt.GetText(txt.MINSTR));
			}

			// tmp1 and tmp2 reset to a single space and tmp3 to tmp6 to empty strings, both here
			// and after every row.
			tmp1 = " ";
			tmp2 = " ";
			tmp3 = "";
			tmp4 = "";
			tmp5 = "";
			tmp6 = "";
			// There are 12 rows. Frequency is drawn at y 81 + i × 23, while the value columns use
			// 69 + i × 23. Any entry equal to -32768 is skipped and its cell stays blank.
			for (int i = 0; i < 12; i++)
			{
				if (AutoTestData.t.vffreqresplim[0, i] != -32768)
				{
					tmp1 = AutoTestData.t.vffreqresplim[0, i].ToString();
					WriteTxtToBmp(null, ref pBmp, tmp1, 30, 81 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.vffreqresplim[1, i] != -32768)
				{
					// Loss limits are hundredths with one decimal: 350 gives "3.5".
					tmp2 = ((float)AutoTestData.t.vffreqresplim[1, i] / 100f).ToString("0.0");
					WriteTxtToBmp(null, ref pBmp, tmp2, 96, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.vffreqresplim[2, i] != -32768)
				{
					tmp3 = ((float)AutoTestData.t.vffreqresplim[2, i] / 100f).ToString("0.0");
					WriteTxtToBmp(null, ref pBmp, tmp3, 168, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.vffreqresplim[3, i] != -32768)
				{
					// Impedance has no float cast here, so an integer entry divides with
					// truncation: 6009 gives 600.
					tmp4 = (AutoTestData.t.vffreqresplim[3, i] / 10).ToString();
					WriteTxtToBmp(null, ref pBmp, tmp4, 240, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.vffreqresplim[4, i] != -32768)
				{
					tmp5 = (AutoTestData.t.vffreqresplim[4, i] / 10).ToString();
					WriteTxtToBmp(null, ref pBmp, tmp5, 312, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.vffreqresplim[5, i] != -32768)
				{
					tmp6 = ((float)AutoTestData.t.vffreqresplim[5, i] / 100f).ToString("0.0");
					WriteTxtToBmp(null, ref pBmp, tmp6, 384, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				// The LCL, NEXT and FEXT columns (6–8) and the group delay are drawn but not kept
				// in tmp cells. They reach the documentation only through the second loop.
				if (AutoTestData.t.vffreqresplim[6, i] != -32768)
				{
					WriteTxtToBmp(null, ref pBmp, ((float)AutoTestData.t.vffreqresplim[6, i] / 100f).ToString("0.0"), 456, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.vffreqresplim[7, i] != -32768)
				{
					WriteTxtToBmp(null, ref pBmp, ((float)AutoTestData.t.vffreqresplim[7, i] / 100f).ToString("0.0"), 528, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.vffreqresplim[8, i] != -32768)
				{
					WriteTxtToBmp(null, ref pBmp, ((float)AutoTestData.t.vffreqresplim[8, i] / 100f).ToString("0.0"), 600, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.vffreqresplim[9, i] != -32768)
				{
					// Group delay is stored in thousandths and shown in milliseconds with one
					// decimal: 2500 gives "2.5".
					WriteTxtToBmp(null, ref pBmp, ((float)AutoTestData.t.vffreqresplim[9, i] / 1000f).ToString("0.0"), 672, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.docmode)
				{
					AutomaticTest.docsetline(tmp1, tmp2, tmp3, tmp4, tmp5, tmp6);
				}

				tmp1 = " ";
				tmp2 = " ";
				tmp3 = "";
				tmp4 = "";
				tmp5 = "";
				tmp6 = "";
			}

			// The second documentation table repeats the frequency and adds LCL, NEXT, FEXT and
			// group delay. tmp6 stays empty in these rows.
			if (AutoTestData.docmode)
			{
				AutomaticTest.docsetline(txt.GetText(txt.FRSTR), txt.GetText(txt.LCLSTR), txt.GetText(txt.NEXTSTR), txt.GetText(txt.FEXTSTR), txt.GetText(txt.GRDELSTR), " ");
				AutomaticTest.docsetline(txt.GetText(txt.HZSTR), txt.GetText(txt.DBSTR), txt.GetText(txt.DBSTR), txt.GetText(txt.DBSTR), txt.GetText(txt.MSECSTR), " ");
				AutomaticTest.docsetline(" ", txt.GetText(txt.MINSTR), txt.GetText(txt.MINSTR), txt.GetText(txt.MINSTR), txt.GetText(txt.MAXSTR), " ");
				tmp1 = " ";
				tmp2 = " ";
				tmp3 = "";
				tmp4 = "";
				tmp5 = "";
				tmp6 = "";
				for (int i = 0; i < 12; i++)
				{
					if (AutoTestData.t.vffreqresplim[0, i] != -32768)
					{
						tmp1 = AutoTestData.t.vffreqresplim[0, i].ToString();
					}

					if (AutoTestData.t.vffreqresplim[6, i] != -32768)
					{
						tmp2 = ((float)AutoTestData.t.vffreqresplim[6, i] / 100f).ToString("0.0");
					}

					if (AutoTestData.t.vffreqresplim[7, i] != -32768)
					{
						tmp3 = ((float)AutoTestData.t.vffreqresplim[7, i] / 100f).ToString("0.0");
					}

					if (AutoTestData.t.vffreqresplim[8, i] != -32768)
					{
						tmp4 = ((float)AutoTestData.t.vffreqresplim[8, i] / 100f).ToString("0.0");
					}

					if (AutoTestData.t.vffreqresplim[9, i] != -32768)
					{
						tmp5 = ((float)AutoTestData.t.vffreqresplim[9, i] / 1000f).ToString("0.0");
					}

					AutomaticTest.docsetline(tmp1, tmp2, tmp3, tmp4, tmp5, tmp6);
					tmp1 = " ";
					tmp2 = " ";
					tmp3 = "";
					tmp4 = "";
					tmp5 = "";
					tmp6 = "";
				}
			}
		}
		else
		{
			// vdsl and the shdsl/hdsl pair each load their own cable image, and only one family
			// flag is true. In VF mode the branch above loads the image instead.
			if (vdsl)
			{
				vapar = CreatePicFromFile("va1", "auto\\cableparamva.bmp", 15, 44);
			}

			if (shdsl || hdsl)
			{
				vapar = CreatePicFromFile("va1", "auto\\cableparamshi.bmp", 15, 44);
			}

			vapar.Visible = true;
			pBmp = (Bitmap)vapar.Image;
			// Only VDSL has the tone-index column "N". SHDSL and HDSL put their frequency straight
			// into the kHz column at x 96.
			if (vdsl)
			{
				WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.NSTR), 30, 23, 1, Const.KISZEL_COLORWHITE);
			}

			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.KHZSTR), 96, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.LOSS2STR), 168, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.DBSTR), 168, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MAXSTR), 168, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.IMPEDANCESTR), 276, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.OHMSTR), 276, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 240, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MAXSTR), 312, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.LCLSTR), 384, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.DBSTR), 384, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 384, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.REFLSTR), 456, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.DBSTR), 456, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 456, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.NEXTSTR), 528, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.DBSTR), 528, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 528, 46, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.FEXTSTR), 600, 0, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.DBSTR), 600, 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.MINSTR), 600, 46, 1, Const.KISZEL_COLORWHITE);
			// This footer row at y 368 carries the impedance caption and unit. The t.imped value
			// goes at x 384, after the documentation block.
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.IMPEDANCESTR), 276, 368, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref pBmp, txt.GetText(txt.OHMSTR), 456, 368, 1, Const.KISZEL_COLORWHITE);
			if (AutoTestData.docmode)
			{
				AutoTestData.picidx++;
				AutomaticTest.docsetline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
				if (vdsl)
				{
					AutomaticTest.docsetline(txt.GetText(txt.NSTR), txt.GetText(txt.KHZSTR), txt.GetText(txt.LOSS2STR), txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.LCLSTR));
				}
				else
				{
					AutomaticTest.docsetline(" ", txt.GetText(txt.KHZSTR), txt.GetText(txt.LOSS2STR), txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.IMPEDANCESTR), txt.GetText(txt.LCLSTR));
				}

				AutomaticTest.docsetline(" ", " ", txt.GetText(txt.DBSTR), txt.GetText(txt.OHMSTR), txt.GetText(txt.OHMSTR), txt.GetText(txt.DBSTR));
				AutomaticTest.docsetline(" ", " ", txt.GetText(txt.MAXSTR), txt.GetText(txt.MINSTR), txt.GetText(txt.MAXSTR), txt.GetText(txt.MINSTR));
			}

			tmp1 = "";
			tmp2 = "";
			tmp3 = "";
			tmp4 = "";
			tmp5 = "";
			tmp6 = "";
			for (int i = 0; i < 12; i++)
			{
				if (AutoTestData.t.freqresplim[0, i] != -32768)
				{
					// For VDSL, column 0 is a tone index, and the kHz value is index × 4.3125 ×
					// subchannelspacing + 0.5 cast to int. Index 100 with spacing 1 gives 431.75,
					// which becomes "431".
					if (vdsl)
					{
						tmp1 = AutoTestData.t.freqresplim[0, i].ToString();
						tmp2 = ((int)(AutoTestData.t.freqresplim[0, i] * 4.3125 * (double)AutoTestData.t.subchannelspacing + 0.5)).ToString();
						WriteTxtToBmp(null, ref pBmp, tmp1, 30, 81 + i * 23, 1, Const.KISZEL_COLORWHITE);
						WriteTxtToBmp(null, ref pBmp, tmp2, 96, 81 + i * 23, 1, Const.KISZEL_COLORWHITE);
					}

					// For SHDSL and HDSL the column 0 value is shown unchanged as kHz, and tmp1
					// keeps its blank.
					if (shdsl || hdsl)
					{
						tmp2 = AutoTestData.t.freqresplim[0, i].ToString();
						WriteTxtToBmp(null, ref pBmp, tmp2, 96, 81 + i * 23, 1, Const.KISZEL_COLORWHITE);
					}
				}

				if (AutoTestData.t.freqresplim[1, i] != -32768)
				{
					tmp3 = ((float)AutoTestData.t.freqresplim[1, i] / 100f).ToString("0.0");
					WriteTxtToBmp(null, ref pBmp, tmp3, 168, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.freqresplim[2, i] != -32768)
				{
					// Minimum impedance is tenths divided with integer truncation: 6009 gives
					// "600".
					tmp4 = (AutoTestData.t.freqresplim[2, i] / 10).ToString();
					WriteTxtToBmp(null, ref pBmp, tmp4, 240, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.freqresplim[3, i] != -32768)
				{
					// Maximum impedance adds 5 before dividing by 10 and casting, which rounds to
					// the nearest whole number: 1234 gives 123 and 1235 gives 124.
					tmp5 = ((int)((float)(AutoTestData.t.freqresplim[3, i] + 5) / 10f)).ToString();
					WriteTxtToBmp(null, ref pBmp, tmp5, 312, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.freqresplim[4, i] != -32768)
				{
					tmp6 = ((float)AutoTestData.t.freqresplim[4, i] / 100f).ToString("0.0");
					WriteTxtToBmp(null, ref pBmp, tmp6, 384, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				// The reflection, NEXT and FEXT columns are only drawn here. They are documented
				// in the second table below.
				if (AutoTestData.t.freqresplim[5, i] != -32768)
				{
					WriteTxtToBmp(null, ref pBmp, ((float)AutoTestData.t.freqresplim[5, i] / 100f).ToString("0.0"), 456, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.freqresplim[6, i] != -32768)
				{
					WriteTxtToBmp(null, ref pBmp, ((float)AutoTestData.t.freqresplim[6, i] / 100f).ToString("0.0"), 528, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.t.freqresplim[7, i] != -32768)
				{
					WriteTxtToBmp(null, ref pBmp, ((float)AutoTestData.t.freqresplim[7, i] / 100f).ToString("0.0"), 600, 69 + i * 23, 1, Const.KISZEL_COLORWHITE);
				}

				if (AutoTestData.docmode)
				{
					AutomaticTest.docsetline(tmp1, tmp2, tmp3, tmp4, tmp5, tmp6);
				}

				tmp1 = " ";
				tmp2 = " ";
				tmp3 = "";
				tmp4 = "";
				tmp5 = "";
				tmp6 = "";
			}

			if (AutoTestData.docmode)
			{
				AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
				if (vdsl)
				{
					AutomaticTest.docsetline(txt.GetText(txt.NSTR), txt.GetText(txt.KHZSTR), txt.GetText(txt.REFLSTR), txt.GetText(txt.NEXTSTR), txt.GetText(txt.FEXTSTR), " ");
				}
				else
				{
					AutomaticTest.docsetline(" ", txt.GetText(txt.KHZSTR), txt.GetText(txt.REFLSTR), txt.GetText(txt.NEXTSTR), txt.GetText(txt.FEXTSTR), " ");
				}

				AutomaticTest.docsetline(" ", " ", txt.GetText(txt.DBSTR), txt.GetText(txt.DBSTR), txt.GetText(txt.DBSTR), " ");
				AutomaticTest.docsetline(" ", " ", txt.GetText(txt.MINSTR), txt.GetText(txt.MINSTR), txt.GetText(txt.MINSTR), " ");
				// The loop runs again to write the second table: index, kHz, reflection, NEXT and
				// FEXT. tmp6 is still empty from the last reset, so the sixth cell stays empty.
				for (int i = 0; i < 12; i++)
				{
					if (AutoTestData.t.freqresplim[0, i] != -32768)
					{
						if (vdsl)
						{
							tmp1 = AutoTestData.t.freqresplim[0, i].ToString();
							tmp2 = ((int)(AutoTestData.t.freqresplim[0, i] * 4.3125 * (double)AutoTestData.t.subchannelspacing + 0.5)).ToString();
						}

						if (shdsl || hdsl)
						{
							tmp2 = AutoTestData.t.freqresplim[0, i].ToString();
						}
					}

					if (AutoTestData.t.freqresplim[5, i] != -32768)
					{
						tmp3 = ((float)AutoTestData.t.freqresplim[5, i] / 100f).ToString("0.0");
					}

					if (AutoTestData.t.freqresplim[6, i] != -32768)
					{
						tmp4 = ((float)AutoTestData.t.freqresplim[6, i] / 100f).ToString("0.0");
					}

					if (AutoTestData.t.freqresplim[7, i] != -32768)
					{
						tmp5 = ((float)AutoTestData.t.freqresplim[7, i] / 100f).ToString("0.0");
					}

					AutomaticTest.docsetline(tmp1, tmp2, tmp3, tmp4, tmp5, tmp6);
					tmp1 = " ";
					tmp2 = " ";
					tmp3 = "";
					tmp4 = "";
					tmp5 = "";
					tmp6 = "";
				}

				// The table ends with an impedance row carrying the value, in the same t.imped
				// field drawn into the footer below.
				AutomaticTest.docsetline(txt.GetText(txt.IMPEDANCESTR), AutoTestData.t.imped.ToString(), txt.GetText(txt.OHMSTR), " ", " ", " ");
			}

			WriteTxtToBmp(null, ref pBmp, AutoTestData.t.imped.ToString(), 384, 368, 1, Const.KISZEL_COLORWHITE);
		}
	}

	// The upstream PSD picture is built for every family, but it is documented only when vdsl is
	// set. Only the VDSL-only fb3 handler shows it.
	uppar = CreatePicFromFile("va3", "auto\\paraup.bmp", 140, 60);
	uppar.Visible = true;
	uBmp = (Bitmap)uppar.Image;
	WriteTxtToBmp(null, ref uBmp, txt.GetText(txt.FREQENCYSTR), 72, -1, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref uBmp, txt.GetText(txt.US0STR), 180, -1, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref uBmp, txt.GetText(txt.US1STR), 252, -1, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref uBmp, txt.GetText(txt.US2STR), 324, -1, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref uBmp, txt.GetText(txt.US3STR), 396, -1, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref uBmp, txt.GetText(txt.NSTR), 36, 22, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref uBmp, txt.GetText(txt.KHZSTR), 108, 22, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref uBmp, txt.GetText(txt.DBMPERHZSTR), 288, 22, 1, Const.KISZEL_COLORWHITE);
	if (AutoTestData.docmode && vdsl)
	{
		AutoTestData.picidx++;
		AutomaticTest.docsetline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
		AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
		AutomaticTest.docsetline(txt.GetText(txt.UPSTREAMTXPSDSTR), " ", " ", " ", " ", " ");
		AutomaticTest.docsetline(txt.GetText(txt.FREQENCYSTR), " ", txt.GetText(txt.US0STR), txt.GetText(txt.US1STR), txt.GetText(txt.US2STR), txt.GetText(txt.US3STR));
		AutomaticTest.docsetline(txt.GetText(txt.NSTR), txt.GetText(txt.KHZSTR), txt.GetText(txt.DBMPERHZSTR), txt.GetText(txt.DBMPERHZSTR), txt.GetText(txt.DBMPERHZSTR), txt.GetText(txt.DBMPERHZSTR));
	}

	tmp1 = " ";
	tmp2 = " ";
	tmp3 = "";
	tmp4 = "";
	tmp5 = "";
	tmp6 = "";
	// There are 12 rows at y 45 + j × 23. Column 0 is a tone index converted to kHz with the same
	// rounding as the cable table. Columns 1–4 (US0 to US3) are hundredths: -3650 gives "-36.5".
	for (int j = 0; j < 12; j++)
	{
		if (AutoTestData.t.uptxpsd[0, j] != -32768)
		{
			tmp1 = AutoTestData.t.uptxpsd[0, j].ToString();
			tmp2 = ((int)(AutoTestData.t.uptxpsd[0, j] * 4.3125 * (double)AutoTestData.t.subchannelspacing + 0.5)).ToString();
			WriteTxtToBmp(null, ref uBmp, tmp1, 36, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref uBmp, tmp2, 108, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
		}

		if (AutoTestData.t.uptxpsd[1, j] != -32768)
		{
			tmp3 = ((float)AutoTestData.t.uptxpsd[1, j] / 100f).ToString("0.0");
			WriteTxtToBmp(null, ref uBmp, tmp3, 180, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
		}

		if (AutoTestData.t.uptxpsd[2, j] != -32768)
		{
			tmp4 = ((float)AutoTestData.t.uptxpsd[2, j] / 100f).ToString("0.0");
			WriteTxtToBmp(null, ref uBmp, tmp4, 252, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
		}

		if (AutoTestData.t.uptxpsd[3, j] != -32768)
		{
			tmp5 = ((float)AutoTestData.t.uptxpsd[3, j] / 100f).ToString("0.0");
			WriteTxtToBmp(null, ref uBmp, tmp5, 324, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
		}

		if (AutoTestData.t.uptxpsd[4, j] != -32768)
		{
			tmp6 = ((float)AutoTestData.t.uptxpsd[4, j] / 100f).ToString("0.0");
			WriteTxtToBmp(null, ref uBmp, tmp6, 396, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
		}

		if (AutoTestData.docmode && vdsl)
		{
			AutomaticTest.docsetline(tmp1, tmp2, tmp3, tmp4, tmp5, tmp6);
		}

		tmp1 = " ";
		tmp2 = " ";
		tmp3 = "";
		tmp4 = "";
		tmp5 = "";
		tmp6 = "";
	}

	// The downstream picture has three band columns, DS1 to DS3. In its documentation rows tmp6
	// stays empty.
	dnpar = CreatePicFromFile("va4", "auto\\paradn.bmp", 140, 60);
	dnpar.Visible = true;
	dBmp = (Bitmap)dnpar.Image;
	WriteTxtToBmp(null, ref dBmp, txt.GetText(txt.FREQENCYSTR), 72, -1, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref dBmp, txt.GetText(txt.DS1STR), 180, -1, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref dBmp, txt.GetText(txt.DS2STR), 252, -1, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref dBmp, txt.GetText(txt.DS3STR), 324, -1, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref dBmp, txt.GetText(txt.NSTR), 36, 22, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref dBmp, txt.GetText(txt.KHZSTR), 108, 22, 1, Const.KISZEL_COLORWHITE);
	WriteTxtToBmp(null, ref dBmp, txt.GetText(txt.DBMPERHZSTR), 252, 22, 1, Const.KISZEL_COLORWHITE);
	if (AutoTestData.docmode && vdsl)
	{
		AutoTestData.picidx++;
		AutomaticTest.docsetline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
		AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
		AutomaticTest.docsetline(txt.GetText(txt.DOWNSTREAMTXPSDSTR), " ", " ", " ", " ", " ");
		AutomaticTest.docsetline(txt.GetText(txt.FREQENCYSTR), " ", txt.GetText(txt.DS1STR), txt.GetText(txt.DS2STR), txt.GetText(txt.DS3STR), " ");
		AutomaticTest.docsetline(txt.GetText(txt.NSTR), txt.GetText(txt.KHZSTR), txt.GetText(txt.DBMPERHZSTR), txt.GetText(txt.DBMPERHZSTR), txt.GetText(txt.DBMPERHZSTR), " ");
	}

	tmp1 = " ";
	tmp2 = " ";
	tmp3 = "";
	tmp4 = "";
	tmp5 = "";
	tmp6 = "";
	// Each row follows the upstream loop but stops at column 3; the x positions and the
	// tone-to-kHz rounding are the same.
	for (int j = 0; j < 12; j++)
	{
		if (AutoTestData.t.downtxpsd[0, j] != -32768)
		{
			tmp1 = AutoTestData.t.downtxpsd[0, j].ToString();
			tmp2 = ((int)(AutoTestData.t.downtxpsd[0, j] * 4.3125 * (double)AutoTestData.t.subchannelspacing + 0.5)).ToString();
			WriteTxtToBmp(null, ref dBmp, tmp1, 36, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
			WriteTxtToBmp(null, ref dBmp, tmp2, 108, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
		}

		if (AutoTestData.t.downtxpsd[1, j] != -32768)
		{
			tmp3 = ((float)AutoTestData.t.downtxpsd[1, j] / 100f).ToString("0.0");
			WriteTxtToBmp(null, ref dBmp, tmp3, 180, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
		}

		if (AutoTestData.t.downtxpsd[2, j] != -32768)
		{
			tmp4 = ((float)AutoTestData.t.downtxpsd[2, j] / 100f).ToString("0.0");
			WriteTxtToBmp(null, ref dBmp, tmp4, 252, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
		}

		if (AutoTestData.t.downtxpsd[3, j] != -32768)
		{
			tmp5 = ((float)AutoTestData.t.downtxpsd[3, j] / 100f).ToString("0.0");
			WriteTxtToBmp(null, ref dBmp, tmp5, 324, 45 + j * 23, 1, Const.KISZEL_COLORWHITE);
		}

		if (AutoTestData.docmode && vdsl)
		{
			AutomaticTest.docsetline(tmp1, tmp2, tmp3, tmp4, tmp5, tmp6);
		}

		tmp1 = " ";
		tmp2 = " ";
		tmp3 = "";
		tmp4 = "";
		tmp5 = "";
		tmp6 = "";
	}

	// The cable picture is the first view shown. uppar and dnpar are hidden explicitly because
	// hideall returns early in sinde mode, where they would otherwise stay visible.
	hideall();
	vapar.Visible = true;
	uppar.Visible = false;
	dnpar.Visible = false;
	// This is the automatic documentation run. Each view is selected through its own handler,
	// measid is set to 111, and Show plus Application.DoEvents handle pending window messages
	// before docPrintSzkrin captures the screen.
	if (@var.dir_type == 2 && @var.setupdocument.Setup)
	{
		if (@var.setupdocument.Graphics)
		{
			if (!sinde)
			{
				// The captures run system, cable, then for VDSL upstream and downstream PSD. This
				// is the same order in which the "<<<" markers were written while the views were
				// built.
				fb5_Click(null, null);
				@var.measid = 111;
				Show();
				Application.DoEvents();
				docPrintSzkrin();
				fb6_Click(null, null);
				@var.measid = 111;
				Show();
				Application.DoEvents();
				docPrintSzkrin();
				if (vdsl)
				{
					fb3_Click(null, null);
					@var.measid = 111;
					Show();
					Application.DoEvents();
					docPrintSzkrin();
					fb4_Click(null, null);
					@var.measid = 111;
					Show();
					Application.DoEvents();
					docPrintSzkrin();
					// The fb2v label page has no marker from construction, so one is written here,
					// and its captured labels follow as single-cell rows.
					AutoTestData.picidx++;
					AutomaticTest.docsetline("<<<" + AutoTestData.picidx, " ", " ", " ", " ", " ");
					fb2v_Click(null, null);
					@var.measid = 111;
					Show();
					Application.DoEvents();
					docPrintSzkrin();
					
					// Only labels whose flag is set are logged. The UPBO values follow under the
					// same condition fb2v uses to show them, u4en and upbob.
					if (u1en)
					{
						AutomaticTest.docsetline(udpars1.Text, " ", " ", " ", " ", " ");
					}
					if (u2en)
					{
						AutomaticTest.docsetline(udpars2.Text, " ", " ", " ", " ", " ");
					}
					if (u3en)
					{
						AutomaticTest.docsetline(udpars3.Text, " ", " ", " ", " ", " ");
					}
					if (u4en)
					{
						AutomaticTest.docsetline(udpars4.Text, " ", " ", " ", " ", " ");
					}
					if (u5en)
					{
						AutomaticTest.docsetline(udpars5.Text, " ", " ", " ", " ", " ");
					}
					if (u4en && AutoTestData.AutomaticSetup.upbob)
					{
						AutomaticTest.docsetline(uppar00.Text, " ", " ", " ", " ", " ");
						AutomaticTest.docsetline(" ", upbous0a.Text, " ", " ", " ", " ");
						AutomaticTest.docsetline(" ", upbous1a.Text, " ", " ", " ", " ");
						AutomaticTest.docsetline(" ", upbous1b.Text, " ", " ", " ", " ");
						AutomaticTest.docsetline(" ", upbous1ref.Text, " ", " ", " ", " ");
						AutomaticTest.docsetline(" ", upbous2a.Text, " ", " ", " ", " ");
						AutomaticTest.docsetline(" ", upbous2b.Text, " ", " ", " ", " ");
						AutomaticTest.docsetline(" ", upbous2ref.Text, " ", " ", " ", " ");
						AutomaticTest.docsetline(" ", " ", " ", " ", " ", " ");
					}
				}
			}
			else
			{
				// Sinde mode has one picture, which is already visible, so it is captured without
				// switching views.
				@var.measid = 111;
				Show();
				Application.DoEvents();
				docPrintSzkrin();
			}
		}

		// After the captures, finishclass releases the bitmaps and controls and esc_Click follows.
		// In this mode the screen documents itself and closes without user input.
		Application.DoEvents();
		finishclass();
		esc_Click(null, null);
	}
}

/// <summary>
/// Escape handler, wired only for VF. It disposes the four bitmaps, the four pictures and the two
/// system labels, then sets DialogResult to Cancel.
/// </summary>
private void fb1_Click(object sender, System.EventArgs e)
{
	pBmp.Dispose();
	sBmp.Dispose();
	dBmp.Dispose();
	uBmp.Dispose();
	vapar.Dispose();
	vasys.Dispose();
	dnpar.Dispose();
	uppar.Dispose();
	atl0.Dispose();
	sysnamelabel.Dispose();
	DialogResult = DialogResult.Cancel;
}

/// <summary>
/// Print-screen handler, wired only for VF. The short file name comes from FFiles.GetShortName for
/// the current measid.
/// </summary>
private void fb2_Click(object sender, System.EventArgs e)
{
	PrintSzkrin(FFiles.GetShortName(@var.measid));
}

/// <summary>
/// "More" page for VDSL. It hides every view and shows only the enabled udpars labels, plus the
/// UPBO values when u4en and upbob are both set. The system picture stays hidden on this page.
/// </summary>
private void fb2v_Click(object sender, System.EventArgs e)
{
	hideall();
	if (u1en)
	{
		udpars1.Visible = true;
	}
	if (u2en)
	{
		udpars2.Visible = true;
	}
	if (u3en)
	{
		udpars3.Visible = true;
	}
	if (u4en)
	{
		udpars4.Visible = true;
		if (AutoTestData.AutomaticSetup.upbob)
		{
			uppar00.Visible = true;
			upbous0a.Visible = true;
			upbous1a.Visible = true;
			upbous1b.Visible = true;
			upbous1ref.Visible = true;
			upbous2a.Visible = true;
			upbous2b.Visible = true;
			upbous2ref.Visible = true;
		}
	}
	if (u5en)
	{
		udpars5.Visible = true;
	}
	HeadMenu.Text = txt.GetText(txt.SYSPARSTR);
}

/// <summary>
/// Opens an InfosForm with ShowDialog, which blocks until that form is closed, then drops the
/// reference.
/// </summary>
private void fb3vf_Click(object sender, System.EventArgs e)
{
	InfosForm infosForm = new InfosForm();
	infosForm.ShowDialog();
	infosForm = null;
}

/// <summary>
/// Switches to the upstream transmit PSD table and retitles the header.
/// </summary>
private void fb3_Click(object sender, System.EventArgs e)
{
	hideall();
	uppar.Visible = true;
	HeadMenu.Text = txt.GetText(txt.UPSTREAMTXPSDSTR);
}

/// <summary>
/// Switches to the downstream transmit PSD table and retitles the header.
/// </summary>
private void fb4_Click(object sender, System.EventArgs e)
{
	hideall();
	dnpar.Visible = true;
	HeadMenu.Text = txt.GetText(txt.DOWNSTREAMTXPSDSTR);
}

/// <summary>
/// Shows the system picture with its caption and name. In VF mode it also brings up the standard
/// help, print and escape buttons and blanks and disables fb1 and fb2; fb6 undoes this swap.
/// </summary>
private void fb5_Click(object sender, System.EventArgs e)
{
	hideall();
	vasys.Visible = true;
	atl0.Visible = true;
	sysnamelabel.Visible = true;
	HeadMenu.Text = txt.GetText(txt.SYSPARSTR);
	if (vf)
	{
		helpButton.Visible = true;
		prnscrButton.Visible = true;
		escButton.Visible = true;
		fb1.Enabled = false;
		fb2.Enabled = false;
		fb1.Text = "";
		fb2.Text = "";
	}
}

/// <summary>
/// Shows the cable-limit picture. In VF mode it hides the standard buttons again and restores fb1
/// and fb2 as escape and print screen.
/// </summary>
private void fb6_Click(object sender, System.EventArgs e)
{
	hideall();
	vapar.Visible = true;
	HeadMenu.Text = txt.GetText(txt.CABLEPARAMETERSTR);
	if (vf)
	{
		helpButton.Visible = false;
		prnscrButton.Visible = false;
		escButton.Visible = false;
		fb1.Enabled = true;
		fb2.Enabled = true;
		fb1.Text = txt.GetText(txt.ESCSTR);
		fb2.Text = txt.GetText(txt.PRINTSCRSTR);
	}
}

/// <summary>
/// Hides every picture and label before a view is shown. It returns at once in sinde mode because
/// vasys, atl0 and sysnamelabel were never created there. In VF mode it hides the standard buttons
/// and restores fb1 as escape; fb2 is left to fb5 and fb6.
/// </summary>
private void hideall()
{
	if (sinde)
	{
		return;
	}
	vapar.Visible = false;
	vasys.Visible = false;
	atl0.Visible = false;
	sysnamelabel.Visible = false;
	uppar.Visible = false;
	dnpar.Visible = false;
	udpars1.Visible = false;
	udpars2.Visible = false;
	udpars3.Visible = false;
	udpars4.Visible = false;
	udpars5.Visible = false;
	uppar00.Visible = false;
	upbous0a.Visible = false;
	upbous1a.Visible = false;
	upbous1b.Visible = false;
	upbous1ref.Visible = false;
	upbous2a.Visible = false;
	upbous2b.Visible = false;
	upbous2ref.Visible = false;
	if (vf)
	{
		helpButton.Visible = false;
		prnscrButton.Visible = false;
		escButton.Visible = false;
		fb1.Visible = true;
		fb1.Enabled = true;
		fb1.Text = txt.GetText(txt.ESCSTR);
	}
}

/// <summary>
/// Resets measid to 111 and releases resources. Sinde mode disposes only its single bitmap and sets
/// DialogResult to Cancel. Other modes dispose the four bitmaps, four pictures and two system
/// labels and leave DialogResult unchanged.
/// </summary>
private void finishclass()
{
	@var.measid = 111;
	if (sinde)
	{
		pBmp.Dispose();
		DialogResult = DialogResult.Cancel;
	}
	else
	{
		pBmp.Dispose();
		sBmp.Dispose();
		dBmp.Dispose();
		uBmp.Dispose();
		vapar.Dispose();
		vasys.Dispose();
		dnpar.Dispose();
		uppar.Dispose();
		atl0.Dispose();
		sysnamelabel.Dispose();
	}
}
}
}
