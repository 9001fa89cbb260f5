/*
 * Runs a file upgrade on a device, started with one argument that names the device and a language.
 * The constructor drives the whole run. It reads a make file beside the program and checks that
 * its [DEVICE] entry matches the argument. It then deletes the listed files and folders under
 * \FlashDisk\ and copies the listed files and folders, or the whole DorroDor tree, from beside the
 * program to the same relative paths there. MesBox shows the wait box with its progress bar and
 * the result dialogs, with text picked from Texts by the static ActLang. Both the error and the
 * success paths end by starting DorroDor.exe and killing this process.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace Upgrade
{

public class MainForm : Form
{
		/// <summary>
		/// Each value is the index of that language's entry in every Texts string array, so this
		/// order must match the order of the translations.
		/// </summary>
		public enum LangType : int
		{
			English = 0,
			Russian = 1,
			German  = 2,
			Italian = 3,
			French  = 4,
			Hungarian = 5,
		}
		/// <summary>
		/// Read by Texts.GetText and set from the second comma-separated part of the start
		/// argument.
		/// </summary>
		public static LangType ActLang=LangType.English;
		
		
		private Label Head;
		string AppPath;
		string DesPath;
		
		string make_filename;
		string Device;
		/// <summary>
		/// All entries of the make file in order, after GetMakeFile strips and joins its lines;
		/// GetSection searches this array.
		/// </summary>
		string[] makelines;
		/// <summary>
		/// Each of these arrays holds the relative paths from one make section. It stays null when
		/// the section is missing or empty, and null skips that step in the constructor.
		/// </summary>
		string[] delfiles;
		string[] delfolders;
		string[] copyfiles;
		string[] copyfolders;

		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Total bytes of the DorroDor tree and bytes copied so far; they are static so
		/// MesBox.setProgressBar1 and setProgressBar2 can read them.
		/// </summary>
		public static long sumfilesize;
		public static long sumaktfilesize;
		
		public MainForm(string[] args)
		{
			InitializeComponent();

			this.ClientSize = new System.Drawing.Size(800,480);
			

			this.BackColor = Color.FromArgb(11, 25, 255);
			this.ForeColor = Color.FromArgb(255, 255, 255);
			this.FormBorderStyle = FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
	
			Head=new Label();
			Head.Location = new System.Drawing.Point(10,60);
			Head.Size = new System.Drawing.Size(780,36);
			Head.TextAlign=ContentAlignment.TopCenter;
			Head.BackColor = Color.FromArgb(255, 255, 120);
			Head.ForeColor = Color.FromArgb(11, 25, 254);
			Head.Font = new Font("Tahoma", 20, FontStyle.Regular);
			this.Controls.Add(Head);
			
			// The form is shown and activated inside the constructor because all the work runs
			// before Application.Run receives the form.
			this.Visible=true;
			this.Activate();
			if(args.Length==0)
			{
				error();
				start_program();
				return;
			}
			
			// The first character of the first part is dropped and the rest is upper-cased, so
			// "-kx5,2" gives Device "KX5" and ActLang German (2); upper-casing makes the make file
			// match ignore case.
			string argstring=args[0];
			string[] argss=argstring.Split(',');
			Device=argss[0].Substring(1).ToUpper();
			ActLang=(LangType)short.Parse(argss[1]);
			Head.Text=" "+Texts.GetText(Texts.headstr)+" "+Device+" ";
			SetLabelSize(Head);
			// DoEvents lets the header paint before the blocking file work starts.
			System.Windows.Forms.Application.DoEvents();
					
			AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)+"\\";
			make_filename = AppPath+"make";
			// A missing make file or a device that doesn't match shows the error and hands back to
			// the installed program without touching any files.
			if(!GetMakeFile())
			{
				error();
				start_program();
				return;
			}
			
			// This two-argument MesBox is the wait box with the progress bar. It must exist before
			// setProgressBar1 and setProgressBar2 are called, because they work on its static bar.
			MesBox mb=new MesBox(Texts.GetText(Texts.warningheadstr),Texts.GetText(Texts.pleasewaitstr));
			mb.Visible=true;
			System.Windows.Forms.Application.DoEvents();
			
			DesPath = "\\FlashDisk\\";
			
			// Deleting runs before copying, so a folder listed in both sections is removed and
			// then filled again with the new files.
			if(delfiles!=null)
			{
				filesdel();
			}
			
			if(delfolders!=null)
			{
				foldersdel();
			}

			// The progress bar counts in units of 1000 bytes, and the total always covers the
			// whole DorroDor tree beside this program.
			sumaktfilesize=0;
			DirectoryInfo Dir = new DirectoryInfo(AppPath+"DorroDor");
			sumfilesize=DirSize(Dir);
			MesBox.setProgressBar1();
			
			// When neither copy section is present, the whole DorroDor tree is copied.
			if(copyfiles==null && copyfolders==null)
			{
				copy_all();
			}
			else
			{
				// Files are copied before folders, and each copy adds to sumaktfilesize and moves
				// the bar.
				if(copyfiles!=null)
				{
					filescopy();
				}
				
				if(copyfolders!=null)
				{
					folderscopy();
				}
			}
			
			mb.Visible=false;
			System.Windows.Forms.Application.DoEvents();
			
			successfull();
			start_program();
			return;
		}

		
		/// <summary>
		/// Returns false when the make file is missing, has no [DEVICE] entry followed by a name,
		/// or names another device; the four path sections are read only when the device matches.
		/// </summary>
		private bool GetMakeFile()
		{
			int i;
			string line;
			bool get_device=false;
			string curr_device="";
			
			if(!File.Exists(make_filename))
			{
				return false;
			}
			
			StringBuilder makes=new StringBuilder();
			using(StreamReader sr=new StreamReader(make_filename)) 
			{
			    while ((line = sr.ReadLine()) != null)
			    {
			        line=getline(line);
			        if(line=="")
			        	continue;
			        makes.Append(line);
			        makes.Append(",");
			    }
			}
			// Spaces and tabs are stripped from every line, blank lines are dropped, and the rest
			// are joined with commas, so "A, B" on one line gives two entries. Section names and the
			// device name match in any letter case; the listed paths keep their own case, since
			// the file system may tell case apart.
			makelines=makes.ToString().Split(',');
			
			for(i=0;i<makelines.Length;i++)
			{
				// The device name is the first non-empty entry after [DEVICE]; if none follows,
				// get_device stays false.
				if(makelines[i].ToUpper()=="[DEVICE]")
				{
					do
					{
						i++;
					} while(i<makelines.Length && makelines[i]=="");
					
					if(i==makelines.Length)
					{
						break;
					}
					
					get_device=true;
					curr_device=makelines[i];
					break;
				}
			}
			
			if(!get_device || curr_device.ToUpper()!=Device)
			{
				return false;
			}
			
			GetSection("[DEL_FILES]",ref delfiles);
			GetSection("[DEL_FOLDERS]",ref delfolders);
			GetSection("[COPY_FILES]",ref copyfiles);
			GetSection("[COPY_FOLDERS]",ref copyfolders);

		return true;
			
		}
		
		/// <summary>
		/// Removes every space and tab anywhere in the line, so " a.txt, b.txt" becomes
		/// "a.txt,b.txt".
		/// </summary>
		private string getline(string inline)
		{
			char ch;
			string outline="";
			int i;
			for(i=0;i<inline.Length;i++)
			{
				ch= inline[i];
				if(ch!=' ' && ch!='\t')
				{
					outline+=ch;
				}
			}
			return outline;
		}
		
		/// <summary>
		/// Finds the first entry equal to sectionstr when compared in upper case, then returns the
		/// non-empty entries after it up to the next entry starting with "[". For example,
		/// "[DEL_FILES]", "a.txt", "", "b.txt", "[COPY_FILES]" gives {"a.txt", "b.txt"}. resultstr
		/// stays null when the header is absent, comes last, or is followed straight by another
		/// header.
		/// </summary>
		private void GetSection(string sectionstr, ref string[] resultstr)
		{
			resultstr=null;
			int i;
			for(i=0;i<makelines.Length;i++)
			{
				if(makelines[i].ToUpper()==sectionstr)
				{
					do
					{
						i++;
						if(i==makelines.Length)
						{
							return;
						}
					} while(makelines[i]=="");
					
					// The first pass only counts entries. The second pass walks again from start
					// and skips empty entries, so blanks between paths leave no gaps in the array.
					int start=i;
					int count=0;
					
					for(;i<makelines.Length;i++)
					{
						if(makelines[i]=="")
						{
							continue;
						}
						if(makelines[i].Substring(0,1)=="[")
						{
							break;
						}
						count++;
					}
					if(count==0)
					{
						return;
					}
					
					resultstr=new string[count];
					
					for(i=0;i<count;i++)
					{
						while(makelines[start]=="")
						{
							start++;
						}
						resultstr[i]=makelines[start];
						start=start+1;
					}
					return;
				}
			}
		}
		
		/// <summary>
		/// Paths are relative to DesPath, and missing files are skipped. Attributes are reset to
		/// Normal first because File.Delete fails on read-only files.
		/// </summary>
		private void filesdel()
		{
			int i;
			string filename;
			for(i=0;i<delfiles.Length;i++)
			{
				filename=DesPath+delfiles[i];
				if(File.Exists(filename))
				{
					FileInfo fileInfo = new FileInfo(filename);
					fileInfo.Attributes = FileAttributes.Normal;
					File.Delete(filename);
				}
			}
		}
		
		private void foldersdel()
		{
			int i;
			string foldername;
			for(i=0;i<delfolders.Length;i++)
			{
				foldername=DesPath+delfolders[i];
				if(Directory.Exists(foldername))
				{
					DirectoryInfo di = new DirectoryInfo(foldername);
					// The true argument deletes the folder together with all its contents.
					di.Delete(true);
				}
			}
		}
		
		/// <summary>
		/// Each entry names both sides: AppPath+entry is copied over DesPath+entry, and the target
		/// folder is created when needed. Entries with no source file are skipped and add nothing
		/// to the progress.
		/// </summary>
		private void filescopy()
		{
			int i;
			for(i=0;i<copyfiles.Length;i++)
			{
				string souname=AppPath+copyfiles[i];
				string desname=DesPath+copyfiles[i];
				if(File.Exists(souname))
				{
					// Clearing the attributes lets File.Copy overwrite a read-only target.
					if(File.Exists(desname))
					{
						FileInfo fileInfo = new FileInfo(desname);
						fileInfo.Attributes = FileAttributes.Normal;
					}
					
					if(!Directory.Exists(Path.GetDirectoryName(desname)))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(desname));
					}
					File.Copy(souname,desname,true);
					FileInfo fileInfosou = new FileInfo(souname);
					sumaktfilesize+=fileInfosou.Length;
					MesBox.setProgressBar2();
				}
			}
		}
		
		
		/// <summary>
		/// Copies only the files directly inside each listed folder; unlike CopyDirectory, it does
		/// not enter subfolders.
		/// </summary>
		private void folderscopy()
		{
			int i;
			for(i=0;i<copyfolders.Length;i++)
			{
				string souname=AppPath+copyfolders[i];
				string desname=DesPath+copyfolders[i];
				if(Directory.Exists(souname))
				{
					if(!Directory.Exists(desname))
					{
						Directory.CreateDirectory(desname);
					}
					
					foreach(string path in Directory.GetFiles(souname))
					{
						// The target path is the source path with the source folder prefix
						// replaced by the target folder.
						string desstring=path.Replace(souname,desname);
						if(File.Exists(desstring))
						{
							FileInfo fileInfo = new FileInfo(desstring);
							fileInfo.Attributes = FileAttributes.Normal;
						}
						File.Copy(path, path.Replace(souname, desname), true);
						FileInfo fileInfosou = new FileInfo(path);
						sumaktfilesize+=fileInfosou.Length;
						MesBox.setProgressBar2();
					}
				}
			}
		}
		
		/// <summary>
		/// Copies recursively: the files of this folder first, then each subfolder into a folder of
		/// the same name under desfolder. Existing files are overwritten, and each copied file's
		/// bytes are added for the progress bar.
		/// </summary>
		private void CopyDirectory(string soufolder, string desfolder)
		{
			if (! Directory.Exists(desfolder))
			{
				Directory.CreateDirectory(desfolder);
			}

			foreach (string path in Directory.GetFiles(soufolder))
			{
				string desstring=path.Replace(soufolder,desfolder);
				if(File.Exists(desstring))
				{
					FileInfo fileInfo = new FileInfo(desstring);
					fileInfo.Attributes = FileAttributes.Normal;
				}
				File.Copy(path, path.Replace(soufolder, desfolder), true);
				FileInfo fileInfosou = new FileInfo(path);
				sumaktfilesize+=fileInfosou.Length;
				MesBox.setProgressBar2();
			}

			foreach (string strDirPath in Directory.GetDirectories(soufolder))
			{
				string strDestDirPath = System.IO.Path.Combine(desfolder, System.IO.Path.GetFileName(strDirPath));
				CopyDirectory(strDirPath, strDestDirPath);
			}
			return;
		}//end of CopyDirectory
		
		
		/// <summary>
		/// Used when the make file has neither copy section: AppPath\DorroDor is copied to
		/// \FlashDisk\DorroDor.
		/// </summary>
		private void copy_all()
		{
			string souname=AppPath+"DorroDor";
			string desname=DesPath+"DorroDor";
			CopyDirectory(souname,desname);
		}
		
		
		/// <summary>
		/// Shows a modal error dialog that returns when OK is pressed.
		/// </summary>
		private void error()
		{
			MesBox mb=new MesBox(Texts.GetText(Texts.errorheadstr),Texts.GetText(Texts.errorstr),Texts.GetText(Texts.okstr));
			mb.ShowDialog();
			mb=null;
			
			return;
		}
		
		private void successfull()
		{
			MesBox mb=new MesBox(Texts.GetText(Texts.warningheadstr), Texts.GetText(Texts.successfullStr), Texts.GetText(Texts.okstr));
			mb.ShowDialog();
			mb=null;
			return;
		}

        /// <summary>
        /// Starts DorroDor.exe from \flashdisk\DorroDor, with backslashes turned into the platform
        /// separator, then kills this process. The endless loop keeps the caller from going on
        /// while the kill takes effect, so nothing after a call to this method runs.
        /// </summary>
        private void start_program()
        {
            Process Current = Process.GetCurrentProcess();
			Process.Start("\\flashdisk\\DorroDor\\DorroDor.exe".Replace('\\', Path.DirectorySeparatorChar),null);
			Current.Kill();
			for(;;) {};
        }

		
		/// <summary>
		/// Measures str in font with a Graphics of this form, which is disposed after the
		/// measurement.
		/// </summary>
		private SizeF GetTxtSize(string str,Font font)
 		{
			SizeF size = new SizeF();
			using(Graphics g = this.CreateGraphics())
			{
				size = g.MeasureString(str,font);												
			}
			return size;
		}
		
		/// <summary>
		/// Resizes a label to fit its text while keeping its anchor point: the left edge by
		/// default, the right edge for TopRight, or the center for TopCenter. The width is rounded
		/// up and padded to an odd number: 202.4 rounds to 203 and gets +2 (205), while 201.2
		/// rounds to 202 and gets +3 (205). For Head, X 10 and width 780 give a center of 400, so a
		/// 305-pixel text moves X to 248.
		/// </summary>
		private void SetLabelSize(Label l)
		{
			int x,y;
			y=l.Location.Y;
			x=l.Location.X;
			if(l.TextAlign==ContentAlignment.TopRight)
			{
				x=x+l.Size.Width;
			}
			if(l.TextAlign==ContentAlignment.TopCenter)
			{
				x=x+l.Size.Width/2;
			}

			SizeF sz=new SizeF();
			sz=GetTxtSize(l.Text,l.Font);
			int w = (int)Math.Ceiling(sz.Width);
			int h = (int)Math.Ceiling(sz.Height);
			if(w%2==0)
			{
				w=w+3;
			}
			else
			{
				w=w+2;
			}
			l.Size=new Size(w,h);
			
			if(l.TextAlign==ContentAlignment.TopRight)
			{
				l.Location=new Point(x-w,y);
			}

			if(l.TextAlign==ContentAlignment.TopCenter)
			{
				l.Location=new Point(x-w/2,y);
			}
		}

		/// <summary>
		/// Adds up the file lengths of d and, recursively, of all its subdirectories; the progress
		/// bar is sized from this total.
		/// </summary>
		private long DirSize(DirectoryInfo d)
		{
    		long Size = 0;
    		// Add file sizes.
    		FileInfo[] fis = d.GetFiles();
    		foreach (FileInfo fi in fis)
    		{
        		Size += fi.Length;
    		}
    // Add subdirectory sizes.
    		DirectoryInfo[] dis = d.GetDirectories();
   			foreach (DirectoryInfo di in dis)
    		{
        		Size += DirSize(di);
    		}
    		return(Size);  
		}

		#region Windows Forms Designer generated code
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// MainForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(800, 480);
			this.ControlBox = false;
			this.Font = new System.Drawing.Font("Tahoma", 10F);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "MainForm";
			this.ResumeLayout(false);

		}
		#endregion

}
	/// <summary>
	/// Holds the user-facing messages as one array per message, with one entry per LangType index.
	/// </summary>
	public static class Texts
	{
	    /// <summary>
	    /// Returns the entry for ActLang, or the English entry when that one is empty; every array
	    /// needs an entry at the ActLang index.
	    /// </summary>
	    public static string GetText(string[] str)
        {
            if(str[(int)MainForm.ActLang]=="")
        	{
        		return str[(int)MainForm.LangType.English];
        	}
        	else
        	{
        		return str[(int)MainForm.ActLang];
        	}        		
        }
		
		public static string[] headstr=     {"Upgrade program to","Обновление программы до","Upgrade-Programm auf","Aggiorna programma a","",""};
		public static string[] okstr =      {"OK","","","","",""};
		public static string[] errorheadstr={"Error!","Ошибка!","Fehler!","Errore!","",""};
		public static string[] warningheadstr={"Warning!","Предупреждение!","Warnung!","Attenzione!","",""};
		public static string[] pleasewaitstr={"Please wait ...","Подождите, пожалуйста ... ","Bitte warten ...","Per favore attendere ...","",""};

		public static string[] errorstr=    {"Missing or faulty upgrade file(s)!\nThe original program will restart!","Отсутствует или неисправен файл(ы) обновления!\nOригинальная программа будет перезапущена!","Fehlende oder fehlerhafte Upgrade-Datei(en)!\nDas ursprüngliche Programm wird neu gestartet!","File di aggiornamento mancanti o difettosi!\nIl programma originale verrà riavviato!","",""};

		public static string[] successfullStr=  {"The upgrade process successfully!\nThe new program will start!","Процесс обновления успешно!\nНовая программа будет перезапущена!","Der Upgrade-Prozess erfolgreich!\nDas neue Programm startet!","Il processo di aggiornamento è andato a buon fine!\nIl nuovo programma inizierà!","",""};

	}
	/// <summary>
	/// A borderless 600x200 box over the main form, used in two ways. With a button it is a modal
	/// message, and ShowDialog returns when the button is pressed. Without a button it is the wait
	/// box whose progress bar MainForm drives through the static methods.
	/// </summary>
	class MesBox : System.Windows.Forms.Form
    {
	   private const int PenWidth = 3;
	   private const int Delta = 1; 
	   private Button fb;
	   /// <summary>
	   /// The bar is static so setProgressBar1 and setProgressBar2 work without an instance; it
	   /// refers to the bar of the most recently built wait box.
	   /// </summary>
	   private static ProgressBar ProgressBar;
	   
	   private int	ClientX;
	   private int	ClientY;
	   private int	ClientXX;
	   private int	ClientYY;

	   public MesBox(string headstr,string labelstr, string buttonstr)
        {
	   		createPanel(headstr);
	   		createButtons(buttonstr);
	   		createLabel(labelstr);
        }

 		public MesBox(string headstr,string labelstr)
        {
	   		createPanel(headstr);
	   		createLabel(labelstr);
	   		CreateProgressBar();
        }

	   /// <summary>
	   /// Centers the box on (400, 240), the middle of the 800x480 main form, and raises it by 20:
	   /// X = 400-300 = 100 and Y = 240-100-20 = 120.
	   /// </summary>
	   private void createPanel(string headstr)
	   {
		   this.FormBorderStyle = FormBorderStyle.None;
		   this.MaximizeBox = false;
		   this.MinimizeBox = false;
		   ClientXX = 600;
			ClientYY = 200;
			ClientX = (400) - ClientXX/2;
			ClientY = (240) - ClientYY/2-20;
			this.Location = new System.Drawing.Point(ClientX, ClientY);
			this.Size = new System.Drawing.Size(ClientXX, ClientYY);
		   
		   BackColor = Color.FromArgb(255, 255, 120);
		   this.ForeColor = Color.FromArgb(255, 255, 255);
		   
			Paint += new PaintEventHandler(Panel_DrawFrame);
	   }

		/// <summary>
		/// Draws a black frame, PenWidth thick, along the four edges of the client area on every
		/// repaint.
		/// </summary>
		private void Panel_DrawFrame(Object sender, System.Windows.Forms.PaintEventArgs e)
		{
			int x1 = Delta;
			int y1 = 1;
			int x2 = ClientSize.Width - 2;
			int y2 = ClientSize.Height - 1;
			Pen myPen = new Pen (System.Drawing.Color.Black, PenWidth);

			e.Graphics.DrawLine(myPen, x1, y1, x1, y2);
			e.Graphics.DrawLine(myPen, x2, y1, x2, y2);
			e.Graphics.DrawLine(myPen, x1, y2-1, x2+2, y2-1);
			e.Graphics.DrawLine(myPen, x1, y1, x2+2, y1);
			return ;
		}

		/// <summary>
		/// Places one centered button near the bottom: y = 200-29-10 = 161 and x = (600-12-120)/2 =
		/// 234. Its click sets DialogResult, which closes a box shown with ShowDialog.
		/// </summary>
		private void createButtons(string buttonstr)
		{
			int butx_okcancel;
			int buty_okcancel;
			fb= new Button();
			this.Controls.Add(this.fb);
			
			int butw=120;
			int buth=29;
			
			buty_okcancel=ClientYY-buth-10;
			butx_okcancel=(ClientXX-8-4-butw)/2;
			
			
			fb.Visible=true;
   			fb.Location = new System.Drawing.Point(butx_okcancel, buty_okcancel);
   			fb.Size = new System.Drawing.Size(butw, buth);
   			fb.TabIndex = 0;
   			fb.BackColor = Color.FromArgb(208, 208, 208);
   			fb.Font = new Font("Tahoma", 14, FontStyle.Regular);
   			fb.Text = buttonstr;
   			fb.Click += new System.EventHandler(fb1_Click);
		}

		/// <summary>
		/// Splits labelstr at '\n' into up to three centered lines, and a message without a line
		/// break goes in the middle line. With fs 16.5, the rows sit at y 45, 77 and 109.
		/// </summary>
		private void createLabel(string labelstr)
		{
			Label l1,l2,l3;
			int y1,y2,y3;
			string str1="";
			string str2="";
			string str3="";
			float fs;
			
			fs=16.5F;
			string s=labelstr;
			int x;
			if((x=s.IndexOf('\n'))<=0)
			{
				str1=s;
			}
			else
			{
				str1=s.Substring(0,x);
				s=s.Substring(x+1);
				if((x=s.IndexOf('\n'))<=0)
				{
					str2=s;
				}
				else
				{
					str2=s.Substring(0,x);
					s=s.Substring(x+1);
					if((x=s.IndexOf('\n'))<=0)
					{
						str3=s;
					}
				}
			}
			if(str2=="" && str3=="")
			{
				str2=str1;
				str1="";
			}
			y1=29+(int)fs;
			y2=y1+(int)fs+(int)fs;
			y3=y2+(int)fs+(int)fs;
			
			l1=CreateLabel1("L1",20, "", ClientXX / 2,y1);
			l1.Font = new Font("Tahoma", fs, FontStyle.Bold);  
			l1.ForeColor = Color.FromArgb(11, 25, 255);
			l1.Text=str1;
			SetLabelSize(l1);
			
			l2=CreateLabel1("L2",20, "", ClientXX / 2,y2);
			l2.Font = new Font("Tahoma", fs, FontStyle.Bold);  
			l2.ForeColor = Color.FromArgb(11, 25, 255);
			l2.Text=str2;
			SetLabelSize(l2);

			l3=CreateLabel1("L3",20, "", ClientXX / 2,y3);
			l3.Font = new Font("Tahoma", fs, FontStyle.Bold);  
			l3.ForeColor = Color.FromArgb(11, 25, 255);
			l3.Text=str3;
			SetLabelSize(l3);
			return;
		}

		/// <summary>
		/// Creates a label sized to str and centered on x at height y; callers then set its font
		/// and text and call SetLabelSize to resize it around that center.
		/// </summary>
		private Label CreateLabel1(string name, float fontsize, string str, int x, int y)
		{
	  		Label label = new Label();
	  		this.Controls.Add(label);
	  		
	  		label.ForeColor = Color.FromArgb(255, 255, 255);
		    label.Font = new Font("Tahoma", fontsize, FontStyle.Regular);
		    
		    SizeF sz=new SizeF();
		    label.Text=str;
		    sz=GetTxtSize(label.Text,label.Font);
		    int w = (int)Math.Ceiling(sz.Width);
		    int h = (int)Math.Ceiling(sz.Height);
		    
		    if(w%2==0)
		    {
		    	w=w+3;
		    }
		    else
		    {
		    	w=w+2;
		    }
		    label.Size=new Size(w,h);
		    
		    label.TextAlign=ContentAlignment.TopCenter;
		    label.Location=new Point(x-w/2,y);
		    return label;
		}

		/// <summary>
		/// The bar stays hidden until setProgressBar1 sets its range.
		/// </summary>
		private void CreateProgressBar()
		{
		    ProgressBar=new ProgressBar();
			this.Controls.Add(ProgressBar);
	    	ProgressBar.Location = new Point(25,ClientYY-50); 
    		ProgressBar.Size = new Size(ClientXX-50,25); 
			ProgressBar.Visible=false;
		}

		/// <summary>
		/// Call this only after MainForm.sumfilesize is set. The range is in thousands of bytes, so
		/// 2,500,000 bytes gives a maximum of 2500.
		/// </summary>
		public static void setProgressBar1()
		{
			ProgressBar.Minimum=0; 
			ProgressBar.Maximum=(int)(MainForm.sumfilesize/1000);
			ProgressBar.Value=0;
			ProgressBar.Visible=true;

		}

		/// <summary>
		/// The value is clamped to Maximum because listed copies can exceed the DorroDor total;
		/// with Maximum 2500, 3,100,000 bytes copied shows 2500.
		/// </summary>
		public static void setProgressBar2()
		{
			ProgressBar.Value=(int)Math.Min(MainForm.sumaktfilesize/1000,(long)ProgressBar.Maximum);
				
		}

		/// <summary>
		/// Sizes the label the same way as MainForm.SetLabelSize, without the TopRight case.
		/// </summary>
		private void SetLabelSize(Label l)
		{
			int x,y;
			y=l.Location.Y;
			x=l.Location.X;
			if(l.TextAlign==ContentAlignment.TopCenter)
			{
				x=x+l.Size.Width/2;
			}

			SizeF sz=new SizeF();
			sz=GetTxtSize(l.Text,l.Font);
			int w = (int)Math.Ceiling(sz.Width);
			int h = (int)Math.Ceiling(sz.Height);
			if(w%2==0)
			{
				w=w+3;
			}
			else
			{
				w=w+2;
			}
			l.Size=new Size(w,h);
			
			if(l.TextAlign==ContentAlignment.TopCenter)
			{
				l.Location=new Point(x-w/2,y);
			}
		}
		
		private SizeF GetTxtSize(string str,Font font)
 		{
			SizeF size = new SizeF();
			using(Graphics g = this.CreateGraphics())
			{
				size = g.MeasureString(str,font);												
			}
			return size;
		}

		private void fb1_Click(object sender, EventArgs e)
		{
			DialogResult=DialogResult.OK;
		}
		
    }
}
