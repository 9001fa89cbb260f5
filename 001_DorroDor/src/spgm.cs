/*
 * Runs a native program from spgm.dll inside an otherwise empty form. The constructor hides the
 * function buttons and starts a 10 ms timer, whose first tick calls start. start passes the window
 * handle, file paths and settings to spgmstart along with mainprog as a callback, then closes the
 * form with OK. mainprog serves numbered requests from the native side: it sets the header, shows
 * dialogs, picks a result file, prints and switches auto power-off, and writes strings back into
 * caller buffers.
 */
#undef RELEASE
#define RELEASE
using System;
using System.Windows.Forms;
using System.Text;
using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;

namespace DorroDor
{
class spgm : CommonForm
{    
    /// <summary>
    /// Callback signature handed to spgmstart. The string arguments are read with PtrToStringUni as
    /// UTF-16.
    /// </summary>
    delegate int mainfunc(int func, IntPtr str1, IntPtr str2, int num1);
    /// <summary>
    /// Set by the first start call so that a later tick cannot launch spgmstart again.
    /// </summary>
    bool flag = false;
    
    Timer tm = new Timer();
  
    [DllImport("spgm.dll", EntryPoint = "spgmstart")]
    static extern void spgmstart( IntPtr hwndParent, mainfunc func, Int32 meas, string resultfile, Int32 reservedspace, Int32 language, string operatorname, string inifile, string txtfile, Int32 helpflag);

    [DllImport("spgm.dll", EntryPoint = "spgmver")]
    static extern void spgmver( byte[] version);

    
    /// <summary>
    /// Returns 0 for the cases that only act (1, 6, 7 and 9) and for any unknown func value.
    /// </summary>
    private Int32 mainprog( Int32 func, IntPtr str1, IntPtr str2, Int32 num1)
    {
        switch (func)
        {
            	case 1: // HEADTEXT(str1)
						HeadMenu.Text = Marshal.PtrToStringUni(str1);					
						break;

	            case 2: // KEYBOARD( str1[lang]->lang, str2, num1)               
					// Only the slot at var.ActLang is filled, and the array is sized ActLang + 1
					// so that this index exists.
					string[] s = new string[(int)var.ActLang + 1];
						s[(int)var.ActLang] = Marshal.PtrToStringUni(str1);
						Keyboard keyboard = new Keyboard( Marshal.PtrToStringUni(str2), true, num1, null, s, false);
						if (keyboard.ShowDialog() == DialogResult.OK)
						{
							char[] chAry = keyboard.OutputString.ToCharArray();
							int strlength = chAry.Length;
							// At most num1 characters are copied, followed by a 16-bit zero, so
							// str2 needs room for num1 + 1 chars. For example, abcdef with num1 =
							// 4 writes abcd and then a zero at byte 8.
							if (strlength > num1) strlength = num1;
							Marshal.Copy(chAry, 0, str2, strlength);
							Marshal.WriteInt16(str2, strlength * 2, 0);
							keyboard = null;
							return 1;
						}
						keyboard = null;
						return 0;

            	case 3: // INTEDIT (str1 -> caption, str2 -> label, num1)
						// The start value goes in through var.SimpleInputInt and the result is
						// read back from it. On cancel, num1 is returned unchanged.
						var.SimpleInputInt = num1;
						SimpleInput sinput = new SimpleInput(Marshal.PtrToStringUni(str1),
															 Marshal.PtrToStringUni(str1),
															 Marshal.PtrToStringUni(str2),
															 false, true, -999, 999, 0);
						if (sinput.ShowDialog() == DialogResult.OK)
						{
							sinput = null;
							return var.SimpleInputInt;
						}
						sinput = null;
						return num1;

	            case 4: // RESULTFILE
						if (GetRSFileName(0))
						{
							string sPath;
							// The file goes into a Result folder under \USB HD or under AppPath.
							// The return value tells the caller which: 2 for USB, 1 for local, and
							// 0 if GetRSFileName(0) fails.
							sPath = var.SaveToUSB ? @"\USB HD" + var.ProgDir : var.AppPath;
							sPath += @"\Result";
							System.IO.Directory.CreateDirectory(sPath);

							char[] chAry = (sPath + @"\" + var.ResFile + ".res").ToCharArray();
							int strlength = chAry.Length;
							if (strlength > num1) strlength = num1;
							Marshal.Copy(chAry, 0, str2, strlength);
							Marshal.WriteInt16(str2, strlength * 2, 0);
							return var.SaveToUSB ? 2 : 1;
						}
						return 0;

		
            	case 5: // WARNING( str1 -> header, str2 -> label, num1)				
						MesBox mesbox;
						// Only the low three bits decide: num1 = 4 or 12 gives a Yes/No box, and
						// any other value gives a single OK box. Button 1 yields OK and returns 6,
						// while anything else returns 0.
						if ((num1 & 7) == 4)
							mesbox = new MesBox(Marshal.PtrToStringUni(str1), Marshal.PtrToStringUni(str2), Const.BGCOLOR, txt.GetText(txt.YESSTR), txt.GetText(txt.NOSTR));
						else
							mesbox = new MesBox(Marshal.PtrToStringUni(str1), Marshal.PtrToStringUni(str2), Const.BGCOLOR, txt.GetText(txt.OKSTR));


						// MBkeys
						if (mesbox.ShowDialog() == DialogResult.OK)
						{
							mesbox = null;
							return 6;
						}
						mesbox = null;
						return 0;

	            case 6: // FPRINT
						PrintSzkrin(FFiles.GetShortName(157));
						break;

	            case 7: // KEY Disable ON/OFF
						// num1 = 1 turns automatic power-off off, and any other value turns it
						// back on.
						BVar.OffDisable = num1;
						if (num1 == 1) autopoweroff_off();
						else autopoweroff_on();
						break;

			case 8: // PASSWD
						if (GetPinLevel(153)) return 1;
						return 0;

			case 9: // HELP
						// Values 1, 2 and 4 each open a HelpDisp with an empty string. Other
						// values show nothing.
						switch (num1) {
							case 1:
								HelpDisp dlg1 = new HelpDisp("");
								dlg1.ShowDialog();
								break;
							case 2:
								HelpDisp dlg2 = new HelpDisp("");
								dlg2.ShowDialog();
								break;
							case 4:
								HelpDisp dlg3 = new HelpDisp("");
								dlg3.ShowDialog();
								break;
						}
						break;
        }
        return 0;
    }
    
    void start(object sender, EventArgs args)
    {
       	// The timer only defers the call. It is stopped and disposed on its first tick, so start
       	// runs from the form's message loop with a usable Handle.
       	tm.Enabled = false;
		tm.Dispose();
		if (flag)
			return;
		flag = true;
	
		// For a recall (dir_type 0), the save settings point at the loaded file while spgmstart
		// runs and are restored afterwards.
		bool	sSaveToUSB = var.SaveToUSB;
		string	sResFile = var.ResFile;
		if (var.dir_type == 0) {
			var.SaveToUSB = var.LoadFromUSB;
			var.ResFile = var.dir_filename;			
		}
		mainfunc func = new mainfunc(mainprog);
		spgmstart(Handle, func,								// WndHandle, main function
								  var.dir_type == 0 ? 0 : 1,			// measurement - 0 : recall, 1 : create new 
								  (var.LoadFromUSB ? @"\USB HD" + var.ProgDir : var.AppPath) + 
														@"\Result\" + var.dir_filename + ".res",
																		// result file path
								  200000000, (int) var.ActLang + 1, var.OperatorName, 
								  var.AppPath + @"\Stp\" + FFiles.GetShortName(157) + ".stp",
																		// setup file path
								  var.AppPath + @"\Str\spgm.txt", 0);	// language file path
		if (var.dir_type == 0) {
			var.SaveToUSB = sSaveToUSB;
			var.ResFile = sResFile;			
		}
		// Set once spgmstart returns, closing the dialog.
		DialogResult = DialogResult.OK;
    }

    public spgm()
    {
		tm.Interval = 10;
		tm.Enabled = true;
		tm.Tick +=new EventHandler(start);
        fb1.Hide();
        fb2.Hide();
        fb3.Hide();
        fb4.Hide();
        fb5.Hide();
        fb6.Hide();
    }

    public static string getversion()
    {
		// All 32 bytes are decoded as UTF-16, which gives 16 characters including any trailing
		// zero characters.
		byte[] data = new byte[32];
		spgmver(data);
		return System.Text.Encoding.Unicode.GetString(data, 0, 32);
    }

} // class spgm
} // namespace DorroDor
