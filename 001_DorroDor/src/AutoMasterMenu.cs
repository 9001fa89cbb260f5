/*
 * Main automatic-test menu: each button opens a modal test form, built with a fixed number, for
 * VDSL, ADSL, SHDSL/HDSL, ISDN and voice lines, plus an optional local-systems submenu. The
 * constructor clears shared AutoTestData state before building the grid. The static
 * AutoTestData.pareditmode links this form to ParEdmenu and to the user-defined entry. After the
 * editor returns with mode 2, the menu hides its system-independent and ESEL entries. b14_Click
 * then moves the mode to 3, copies a chosen setup file and opens form 111.
 */
using System;
using System.Windows.Forms;



using System.Runtime.CompilerServices;


namespace DorroDor
{
	internal class AutoMasterMenu : CommonForm
	{
        /// <summary>
        /// These two buttons and the two labels below are kept as fields so fb3_Click can hide them
        /// in parameter-edit layout; the other menu buttons are not stored.
        /// </summary>
        private Button sysinden;
        private Button eselen;
        private Label sysindenl;
        private Label eselenl;

        public AutoMasterMenu() //Start of own code
        {

            this.Name = "AutoMasterMenu";
            AutoTestData data = new AutoTestData();
            // AutoTestData fields are static and outlive each form, so every new menu clears
            // spectrcalc, pareditmode, lsl and vectvar instead of inheriting a previous test's
            // values.
            AutoTestData.spectrcalc = false;
            AutoTestData.pareditmode = 0;
            this.HeadMenu.Text = txt.GetText(txt.AUTOTESTSTR);
            var.dir_type = 1;
            AutoTestData.lsl = 0;
            AutoTestData.AutomaticSetup.vectvar = 0;
            fb1.Enabled = true;
            fb2.Enabled = false;
            fb3.Enabled = false;
            fb4.Enabled = false;
            fb5.Enabled = true;
            fb6.Enabled = true;			
            this.fb1.Text = txt.GetText(txt.ESCSTR);

            // fb3 opens the parameter editor, so the Enabled = false set a few lines above is
            // overridden here.
            this.fb3.Enabled = true;
            this.fb3.Text = txt.GetText(txt.EDITORSTR);
            this.fb3.Click += new EventHandler(this.fb3_Click);
            this.fb5.Text = txt.GetText(txt.TELEPHONESTR);
            this.fb6.Text = txt.GetText(txt.TONESTR);
            this.fb1.Click += new EventHandler(this.fb1_Click);

            this.fb5.Click += new EventHandler(this.fb5_Click);
            this.fb6.Click += new EventHandler(this.fb6_Click);
            

            // Columns sit at 0x38 (56), 0xbd (189), 320, 0x1de (478) and 0x27c (636). Rows sit at
            // 0x89 (137), 200, 0x107 (263) and 0x146 (326), 63 apart. Every button passes 0x67
            // (103) and 60 as its last two arguments. Handler names don't match button names; here
            // b1a runs b0_Click, which opens AutoVDSL(14).
            CreateTxtButton("b1a", txt.VDSL2PLUSSTR, 0x38, 0x89, 0x67, 60, new EventHandler(this.b0_Click));
            CreateTxtButton("b1", txt.ADSL2PLUSSTR, 0xbd, 0x89, 0x67, 60, new EventHandler(this.b1_Click));
            CreateTxtButton("b2", txt.SHDSLSTR, 320, 0x89, 0x67, 60, new EventHandler(this.b2_Click));

            // The local-systems button exists only when LocalSystems is not None. Its two-line
            // caption joins the configured name with a translated word, so it goes through
            // CreateTxtButton1 as finished text rather than as a text constant.
            if (var.options.LocalSystems != var.LocalSystemsType.None)
            {
                CreateTxtButton1("b3", var.options.LocalSystemName + "\n" + txt.GetText(txt.SYSTEMSSTR), 0x1de, 0x89, 0x67, 60, new EventHandler(this.b3_Click));
            }

			sysinden = CreateTxtButton("b4", txt.GOMB_TESTSEQSTR, 0x27c, 0x89, 0x67, 60, new EventHandler(this.b4_Click));
			this.sysinden.Visible = true;

            CreateTxtButton("b0", txt.GOMBVDSL_POTSSTR, 0x38, 200, 0x67, 60, new EventHandler(this.b5_Click));
            CreateTxtButton("b6", txt.ADSL2STR, 0xbd, 200, 0x67, 60, new EventHandler(this.b6_Click));
            CreateTxtButton("b7", txt.HDSLSTR, 320, 200, 0x67, 60, new EventHandler(this.b7_Click));

            CreateTxtButton("b5", txt.GOMBVDSL_ISDNSTR, 0x38, 0x107, 0x67, 60, new EventHandler(this.b8_Click));
            CreateTxtButton("b9", txt.ADSLSTR, 0xbd, 0x107, 0x67, 60, new EventHandler(this.b9_Click));
            CreateTxtButton("b10", txt.ISDNSTR, 320, 0x107, 0x67, 60, new EventHandler(this.b10_Click));

			eselen = CreateTxtButton("b12", txt.ESELSTR, 0x27c, 0x107, 0x67, 60, new EventHandler(this.b11_Click));
			this.eselen.Visible = true;

            this.CreateTxtButton("b8", txt.VDSL1STR, 0x38, 0x146, 0x67, 60, new EventHandler(this.b12_Click));
            this.CreateTxtButton("b11", txt.VOICESTR, 320, 0x146, 0x67, 60, new EventHandler(this.b13_Click));
			this.CreateTxtButton("b14", txt.USERDEFINED1STR, 0x1de, 0x146, 0x67, 60, new EventHandler(this.b14_Click));

            this.CreateLabel("l1", 14f, txt.STANDARD_SYSTEMSSTR, 1, 0xf0, 0x6d);
            sysindenl = CreateLabel("l3", 14f, txt.SYSINDEPSTR, 1, 0x2af, 0x6d);
			eselenl = CreateLabel("l5", 14f, txt.ESELMEASSTR, 1, 0x2af, 0xeb);
			
			sysindenl.Visible = true;
			eselenl.Visible = true;

		}

        void fb1_Click(object sender, EventArgs e)
		{
			// Setting DialogResult to Cancel closes this form and ends the caller's ShowDialog;
			// timer1 is disposed first.
			timer1.Dispose();
			this.DialogResult = DialogResult.Cancel;
		}

		void fb3_Click(object sender, EventArgs e)
		{
			// pareditmode is read only after the modal editor closes. ParEdmenu sets it to 0 on
			// opening and on Esc, and to 1 on create. Only its Modify button leaves 2, which
			// switches this menu into edit layout.
			ParEdmenu x = new ParEdmenu();
			x.ShowDialog();
			x = null;
			if(AutoTestData.pareditmode == 2)
			{
				sysinden.Visible = false;
				eselen.Visible = false;
				sysindenl.Visible = false;
				eselenl.Visible = false;
				this.HeadMenu.Text = txt.GetText(txt.PAREDITSTR);
				fb3.Enabled = false;
				fb5.Enabled = false;
				fb6.Enabled = false;
			    fb3.Text = "";
			    fb5.Text = "";
			    fb6.Text = "";
			    
			    
			    
			}
		}
		
		void fb5_Click(object sender, EventArgs e)
		{
			MSTelephone x = new MSTelephone(true);
			x.ShowDialog();
			x = null;
		}

		void fb6_Click(object sender, EventArgs e)
		{
			MSTone x = new MSTone();
			x.ShowDialog();
			x = null;
		}

		/// <summary>
		/// Each test handler builds its form with a code, shows it modally so the menu waits until
		/// the test closes, then drops the local reference.
		/// </summary>
		void b0_Click(object sender, EventArgs e)
		{
	        
			AutoVDSL x = new AutoVDSL(14);
			x.ShowDialog();
			x = null;
		}
			
		void b1_Click(object sender, EventArgs e)
		{
			AutoADSL x = new AutoADSL(6);
			x.ShowDialog();
			x = null;
		}
		
		void b2_Click(object sender, EventArgs e)
		{
			AutoHDSL x = new AutoHDSL(7);
			x.ShowDialog();
			x = null;
		}

		void b3_Click(object sender, EventArgs e)
		{
			DTSystems x = new DTSystems();
			x.ShowDialog();
			x = null;
		}

		void b4_Click(object sender, EventArgs e)
		{
			AutoSysIndep x = new AutoSysIndep();
			x.ShowDialog();
			x = null;
		}


		void b5_Click(object sender, EventArgs e)
		{
			AutoVDSL x = new AutoVDSL(1);
			x.ShowDialog();
			x = null;
		}
			
		void b6_Click(object sender, EventArgs e)
		{
			AutoADSL x = new AutoADSL(5);
			x.ShowDialog();
			x = null;
		}
		void b7_Click(object sender, EventArgs e)
		{
			AutoHDSL x = new AutoHDSL(8);
			x.ShowDialog();
			x = null;
		}

		void b8_Click(object sender, EventArgs e)
		{
			AutoVDSL x = new AutoVDSL(2);
			x.ShowDialog();
			x = null;
		}
			
		void b9_Click(object sender, EventArgs e)
		{
			AutoADSL x = new AutoADSL(4);
			x.ShowDialog();
			x = null;
		}
		
		void b10_Click(object sender, EventArgs e)
		{
			AutoHDSL x = new AutoHDSL(10);
			x.ShowDialog();
			x = null;
		}
		
		void b11_Click(object sender, EventArgs e)
		{
			AutoESEL x = new AutoESEL(13);
		}
		
		void b12_Click(object sender, EventArgs e)
		{
			AutoVDSL x = new AutoVDSL(3);
			x.ShowDialog();
			x = null;
		}
		
		void b13_Click(object sender, EventArgs e)
		{
			AutoVoiceFr x = new AutoVoiceFr();
			x.ShowDialog();
			x = null;
		}
		
		void b14_Click(object sender, EventArgs e)
		{
			
			string stpfilename;
			string measfilename = null;

			// Mode 2 is advanced to 3 before the file choice and stays 3 even if no file is
			// picked; any other mode is left unchanged.
			if (AutoTestData.pareditmode == 2)
			{
			  AutoTestData.pareditmode = 3;
			}
            StoreMenu stmenu = new StoreMenu(4);
            // If StoreMenu.filename is null, the handler stops before any directory or file is
            // touched.
            if (StoreMenu.filename == null)
            {
                return;
            }
            stpfilename = StoreMenu.filename;
            measfilename = StoreMenu.measmode;
          
           // The Stp folder is created on first use so File.Copy has a target directory.
           if (! System.IO.Directory.Exists(var.AppPath + @"\Stp"))
            {
                System.IO.Directory.CreateDirectory(var.AppPath + @"\Stp");
            }

           // filenames
            string source = var.AppPath + @"\Setup" + @"\" + stpfilename + ".stp";
            // Example: filename "a" and measmode "m" copy AppPath\Setup\a.stp to
            // AppPath\Stp\m.stp; overwrite is true, so an existing m.stp is replaced.
            string destin = var.AppPath + @"\Stp" + @"\" + measfilename + ".stp";
          
            System.IO.File.Copy(source, destin, true);

            // dir_type is set back to 1 and dir_filename cleared, then FFiles.GetId gets the
            // measurement name before openform(111) runs.
            var.dir_type = 1;
            var.dir_filename = "";
 		   FFiles.GetId(measfilename);
		   FFiles.openform(111);			

		}
	}
}
