/*
 * Shows the TI main menu, which MainForm opens instead of MainM when the TI menu type is
 * configured. The constructor reloads the shared button images, wires the function keys (G.fast
 * only when that option is on) and lays out six text buttons that open the fault-location,
 * qualification, all-in-one, POTS, other-functions and stored-data paths. Closing with fb4 returns
 * Cancel, which ends MainForm's menu loop and the application.
 */
using System;
using System.Windows.Forms;

namespace DorroDor
{
    public class TI_MainMenu : CommonForm
    {
        public TI_MainMenu()
        {
            Name = "TI_MainMenu";
            // Rebuilds var.bmbimglist so the submenus opened from here find their images by index.
            MainForm.LoadBMBImages();
            HeadMenu.Text = txt.GetText(txt.MAINMENUSTR);
            fb1.Enabled = true;
            fb3.Enabled = true;
            fb4.Enabled = true;
            fb5.Enabled = true;
            fb6.Enabled = true;

            fb1.Text = txt.GetText(txt.CABLESSTR);
            fb3.Text = txt.GetText(txt.HELPSTR);
            fb5.Text = txt.GetText(txt.CALIBRATIONSTR);
            fb6.Text = txt.GetText(txt.MAINMENUSTR);

            fb1.Click += new EventHandler(fb1_Click);
            fb3.Click += new EventHandler(fb3_Click);
            fb4.Click += new EventHandler(fb4_Click);
            fb5.Click += new EventHandler(fb5_Click);
            fb6.Click += new EventHandler(fb6_Click);

            // The G.fast key exists only when the option is on; otherwise it stays disabled with
            // no handler.
            if (var.options.GFast)
            {
                fb2.Enabled = true;
                fb2.Text = txt.GetText(txt.GFASTSTR);
                fb2.Click += new EventHandler(fb2_Click);
            }
            else fb2.Enabled = false;

            // Buttons share x=269 and a 262×45 size, stepping 50 pixels down from y=90.
            CreateTxtButton("b0", txt.CABLEFAULTLOCSTR, 269, 90, 262, 45, new EventHandler(b0_Click));            
            CreateTxtButton("b1", txt.LINEQUALIFSTR, 269, 140, 262, 45, new EventHandler(b1_Click));            
            CreateTxtButton("b2", txt.ALLINONESTR, 269, 190, 262, 45, new EventHandler(b2_Click));            
            CreateTxtButton("b3", txt.POTSSTR, 269, 240, 262, 45, new EventHandler(b3_Click));            
            CreateTxtButton("b4", txt.OTHERFUNCTIONSTR, 269, 290, 262, 45, new EventHandler(b4_Click));
            CreateTxtButton("b5", txt.STOREDDATASTR, 269, 340, 262, 45, new EventHandler(b5_Click));
        }

        private void fb1_Click(object sender, EventArgs e)
        {

            CableLibrary clib = new CableLibrary(0);
            clib.ShowDialog();
            clib = null;
        }
        private void fb2_Click(object sender, EventArgs e)
        {
            // Flips the option; when it becomes off, the normal main menu opens modally on top of
            // this one.
            var.options.GFast = !var.options.GFast;
            if (!var.options.GFast)
            {
                MainM mainform = new MainM(); 
                mainform.ShowDialog();
                mainform = null;
            }
        }

        private void fb3_Click(object sender, EventArgs e)
        {
            TI_HelpMenu TI_Hmenu = new TI_HelpMenu();
            TI_Hmenu.ShowDialog();
            TI_Hmenu = null;
        }

        private void fb4_Click(object sender, EventArgs e)
        {
            timer1.Dispose();
            // Cancel is not Retry, so MainForm's do-while loop ends and the application exits.
            this.DialogResult = DialogResult.Cancel;
        }

        private void fb5_Click(object sender, EventArgs e)
        {
            Calibration calib = new Calibration();
            calib.ShowDialog();
            calib = null;
        }

        private void fb6_Click(object sender, EventArgs e)
        {
            MainM mainform = new MainM();
            mainform.ShowDialog();
            mainform = null;
        }

        void b0_Click(object sender, EventArgs e)
        {
            TIFaultLocMenu Faultmenu = new TIFaultLocMenu();
            Faultmenu.ShowDialog();
            Faultmenu = null;
        }

        private void b1_Click(object sender, EventArgs e)
        {
            TILineQualificationMenu LineQualificationMenu = new TILineQualificationMenu();
            LineQualificationMenu.ShowDialog();
            LineQualificationMenu = null;
        }

        private void b2_Click(object sender, EventArgs e)
        {
            TIAllinOneMenu allinone = new TIAllinOneMenu();
            allinone.ShowDialog();
            allinone = null;
        }

        private void b3_Click(object sender, EventArgs e)
        {
            ManEndEndMenu endend = new ManEndEndMenu();
            endend.ShowDialog();
            endend = null;
        }

        private void b4_Click(object sender, EventArgs e)
        {
            MenuOthersTI others = new MenuOthersTI(); 
            others.ShowDialog();
            others = null;
        }

        private void b5_Click(object sender, EventArgs e)
        {
            string file;
            string meas = null;

            // Only an OK result continues, and the chosen file and measurement mode are read from
            // StoreMenu's static fields.
            StoreMenu storemenu = new StoreMenu(0);
            storemenu.StoreMenuInit();

            DialogResult result = storemenu.ShowDialog();
            if (result == DialogResult.OK)
            {
                file = StoreMenu.filename;
                meas = StoreMenu.measmode;
                storemenu = null;
            }
            else { storemenu = null; return; }

            // The stored setup overwrites the measurement's working setup, for example
            // AppPath\Setup\A.stp copied to AppPath\Stp\B.stp for file "A" and mode "B".
            String SourceFile = var.AppPath + "\\Setup\\" + file + ".stp";
            String destpath = var.AppPath + "\\" + "Stp" + "\\" + meas + ".stp";
            System.IO.File.Copy(SourceFile, destpath, true);
            var.dir_type = 1;
            var.dir_filename = "";
            // GetId runs before openform, which opens the form for the current var.measid.
            FFiles.GetId(meas);
            FFiles.openform((int)var.measid);
        }
    }
}
