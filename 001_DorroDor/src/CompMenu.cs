/*
 * Three small menu forms and one static data class. Each menu builds its buttons in its
 * constructor and has the click handlers write a fixed integer code into one field of the shared
 * static object TIReportMenu.repti. SudMenu writes to aol, PointAMenu to pnta and PointBMenu to
 * pntb. The form then closes, so whoever opened it reads its choice from that field after the
 * dialog returns. VFData holds no logic, only public static integer IDs and ParEdit.POS_STRUCT
 * tables that pair each ID with four numbers. Each table ends with a ParEdit.NONE entry.
 */
using System;


using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;

namespace DorroDor
{
	/// <summary>
	/// Six-choice menu: button bN stores 36+N in TIReportMenu.repti.aol, so b0 gives 36 and b5
	/// gives 41.
	/// </summary>
	class SudMenu : CommonForm
	{
		/// <summary>
		/// Configures controls inherited from CommonForm (HeadMenu, fb1, timer1) and adds its own
		/// buttons, with fb1 serving as the escape key.
		/// </summary>
		public SudMenu()
		{
			this.Name="SudMenu";
            // Heading and button captions are passed as txt keys and resolved through txt.GetText,
            // so the text shown depends on txt's current lookup.
            HeadMenu.Text=txt.GetText(txt.SUDSTR);
            fb1.Enabled=true;
            fb1.Text=txt.GetText(txt.ESCSTR);
            // The handler is attached once per construction, so each new SudMenu instance starts
            // with a single subscription.
            fb1.Click+=new EventHandler(this.fb1_Click);
            // The third value rises by 43 from one button to the next (103, 146, ... 318) while
            // the last value stays 40; a seventh button at 361 would keep that spacing.
            CreateTxtButton("b0",txt.SUD_1STR,269,103,260,40,new System.EventHandler(this.b0_Click));
            CreateTxtButton("b1",txt.SUD_2STR,269,146,260,40,new System.EventHandler(this.b1_Click));
            CreateTxtButton("b2",txt.SUD_3STR,269,189,260,40,new System.EventHandler(this.b2_Click));
            CreateTxtButton("b3",txt.SUD_4STR,269,232,260,40,new System.EventHandler(this.b3_Click));
            CreateTxtButton("b4",txt.SUD_5STR,269,275,260,40,new System.EventHandler(this.b4_Click));
            CreateTxtButton("b5",txt.SUD_6STR,269,318,260,40,new System.EventHandler(this.b5_Click));
        }
        /// <summary>
        /// Escape path: repti.aol is left exactly as it was before the menu opened.
        /// </summary>
        private void fb1_Click(object sender,EventArgs e)
        {
            // Every handler in the three menus disposes timer1 before setting DialogResult, so the
            // form's timer stops once the dialog ends; a new handler should keep this order.
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b0_Click(object sender,EventArgs e)
        {
            // The code outlives the form because repti is static, and it overwrites any earlier
            // choice.
            TIReportMenu.repti.aol=36;
            timer1.Dispose();
            // DialogResult is Cancel here too, so a choice and an escape look the same to the
            // caller's return value; only a change in repti.aol shows that a button was picked.
            DialogResult=DialogResult.Cancel;
        }
        private void b1_Click(object sender,EventArgs e)
        {
            // Each handler differs from b0_Click only in the stored value, which is one higher per
            // button: b1 gives 37.
            TIReportMenu.repti.aol=37;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b2_Click(object sender,EventArgs e)
        {
            TIReportMenu.repti.aol=38;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b3_Click(object sender,EventArgs e)
        {
            // b3 gives 39, following the 36+N rule.
            TIReportMenu.repti.aol=39;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b4_Click(object sender,EventArgs e)
        {
            // b4 gives 40.
            TIReportMenu.repti.aol=40;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b5_Click(object sender,EventArgs e)
        {
            // b5 gives 41, the top of SudMenu's range; PointAMenu continues at 42, so the three
            // menus never share a code.
            TIReportMenu.repti.aol=41;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
	}
    /// <summary>
    /// Four-choice menu: button bN stores 42+N in TIReportMenu.repti.pnta, giving codes 42 to 45.
    /// </summary>
    class PointAMenu : CommonForm
    {
        public PointAMenu()
        {
            this.Name="PointAMenu";
            // Uses the same heading key as PointBMenu; the two forms differ only in the field they
            // write and their code range.
            HeadMenu.Text=txt.GetText(txt.AOASTR);
            fb1.Enabled=true;
            fb1.Text=txt.GetText(txt.ESCSTR);
            fb1.Click+=new EventHandler(this.fb1_Click);
            // The first button starts at 146 instead of 103, so the four buttons occupy the same
            // slots as SudMenu's b1 to b4: 146, 189, 232 and 275.
            CreateTxtButton("b0",txt.CENTRALESTR,269,146,260,40,new System.EventHandler(this.b0_Click));
            CreateTxtButton("b1",txt.RIPARTISTR,269,189,260,40,new System.EventHandler(this.b1_Click));
            CreateTxtButton("b2",txt.TERMRETESTR,269,232,260,40,new System.EventHandler(this.b2_Click));
            CreateTxtButton("b3",txt.CLIENTESTR,269,275,260,40,new System.EventHandler(this.b3_Click));
        }
        /// <summary>
        /// Escape leaves repti.pnta unchanged.
        /// </summary>
        private void fb1_Click(object sender,EventArgs e)
        {
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b0_Click(object sender,EventArgs e)
        {
            // The combined ranges are aol 36 to 41, pnta 42 to 45 and pntb 46 to 49.
            TIReportMenu.repti.pnta=42;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b1_Click(object sender,EventArgs e)
        {
            // b1 gives 43.
            TIReportMenu.repti.pnta=43;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b2_Click(object sender,EventArgs e)
        {
            // b2 gives 44.
            TIReportMenu.repti.pnta=44;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b3_Click(object sender,EventArgs e)
        {
            // b3 gives 45, the top of this menu's range.
            TIReportMenu.repti.pnta=45;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
    }
    /// <summary>
    /// Same layout and heading as PointAMenu, but button bN stores 46+N in TIReportMenu.repti.pntb.
    /// </summary>
    class PointBMenu : CommonForm
    {
        public PointBMenu()
        {
            this.Name="PointBMenu";
            HeadMenu.Text=txt.GetText(txt.AOASTR);
            fb1.Enabled=true;
            fb1.Text=txt.GetText(txt.ESCSTR);
            fb1.Click+=new EventHandler(this.fb1_Click);
            CreateTxtButton("b0",txt.CENTRALESTR,269,146,260,40,new System.EventHandler(this.b0_Click));
            CreateTxtButton("b1",txt.RIPARTISTR,269,189,260,40,new System.EventHandler(this.b1_Click));
            CreateTxtButton("b2",txt.TERMRETESTR,269,232,260,40,new System.EventHandler(this.b2_Click));
            CreateTxtButton("b3",txt.CLIENTESTR,269,275,260,40,new System.EventHandler(this.b3_Click));
        }
        /// <summary>
        /// Escape leaves repti.pntb unchanged.
        /// </summary>
        private void fb1_Click(object sender,EventArgs e)
        {
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b0_Click(object sender,EventArgs e)
        {
            // 46 is the first code after PointAMenu's 42 to 45 range.
            TIReportMenu.repti.pntb=46;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b1_Click(object sender,EventArgs e)
        {
            // b1 gives 47.
            TIReportMenu.repti.pntb=47;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b2_Click(object sender,EventArgs e)
        {
            // b2 gives 48.
            TIReportMenu.repti.pntb=48;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
        private void b3_Click(object sender,EventArgs e)
        {
            // b3 gives 49, the last code used by these menus.
            TIReportMenu.repti.pntb=49;
            timer1.Dispose();
            DialogResult=DialogResult.Cancel;
        }
    }
    /// <summary>
    /// Static ID arrays, ID constants and POS_STRUCT tables; nothing here runs except static
    /// initialisation.
    /// </summary>
    class VFData
    {
    // Make sure starting position equals ParID in global analyzer setup table. Same parameter may pop up in different screens with same ID but language independ name.
        public static int[] FR=new int[]{16,17,18,19,20,21,22,23,24,25,26,27};
        /// <summary>
        /// Each array lists consecutive IDs from a base that is a multiple of 16. LOSS_MIN holds 13
        /// IDs (32 to 44), while FR holds 12 (16 to 27), so each 16-wide block has room for a few
        /// more IDs.
        /// </summary>
        public static int[] LOSS_MIN=new int[]{32,33,34,35,36,37,38,39,40,41,42,43,44};
        public static int[] LOSS_MAX=new int[]{48,49,50,51,52,53,54,55,56,57,58,59,60};
        /// <summary>
        /// IMP_MIN and IMP_MAX follow the same rule with bases 64 and 80, each holding index 0 to
        /// 12.
        /// </summary>
        public static int[] IMP_MIN=new int[]{64,65,66,67,68,69,70,71,72,73,74,75,76};
        public static int[] IMP_MAX=new int[]{80,81,82,83,84,85,86,87,88,89,90,91,92};
        public static int[] RETL_MIN=new int[]{96,97,98,99,100,101,102,103,104,105,106,107,108};
        /// <summary>
        /// BAL_MIN's base 112 is 16 times 7, the seventh block after FR's 16.
        /// </summary>
        public static int[] BAL_MIN=new int[]{112,113,114,115,116,117,118,119,120,121,122,123,124};
        public static int[] NEXT_MIN=new int[]{128,129,130,131,132,133,134,135,136,137,138,139,140};
        public static int[] FEXT_MIN=new int[]{144,145,146,147,148,149,150,151,152,153,154,155,156};
        /// <summary>
        /// In VF_cable_struct, the second number is fixed per array: 1 for FR, 56 for LOSS_MIN, 121
        /// for LOSS_MAX and so on up to 574 for GDEL_MAX. The third number starts at 70 (82 for FR)
        /// and rises by 23 per index. For example, LOSS_MIN[12] is ID 44 with third value 70 + 12 *
        /// 23 = 346. The table ends with its ParEdit.NONE row.
        /// </summary>
        public static int[] GDEL_MAX=new int[]{160,161,162,163,164,165,166,167,168,169,170,171,172};
    // 2. copper cable type scaling values
        public static ParEdit.POS_STRUCT[] VF_cable_struct=new ParEdit.POS_STRUCT[]
        {
            new ParEdit.POS_STRUCT(VFData.FR[0],  1,    82,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[1],  1,    105,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[2],  1,    128,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[3],  1,    151,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[4],  1,    174,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[5],  1,    197,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[6],  1,    220,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[7],  1,    243,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[8],  1,    266,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[9],  1,    289,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[10], 1,   312,  53, 21),
            new ParEdit.POS_STRUCT(VFData.FR[11], 1,   334,  53, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[0],  56,    70,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[1],  56,    93,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[2],  56,    116,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[3],  56,    139,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[4],  56,    162,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[5],  56,    185,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[6],  56,    208,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[7],  56,    231,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[8],  56,    254,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[9],  56,    277,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[10], 56,   300,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[11], 56,   323,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MIN[12], 56,   346,  63, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[0], 121,    70,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[1], 121,    93,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[2], 121,    116,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[3], 121,    139,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[4], 121,    162,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[5], 121,    185,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[6], 121,    208,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[7], 121,    231,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[8], 121,    254,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[9], 121,    277,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[10], 121,  300,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[11], 121,  323,  62, 21),
            new ParEdit.POS_STRUCT(VFData.LOSS_MAX[12], 121,  346,  62, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[0], 185,    70,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[1], 185,    93,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[2], 185,    116,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[3], 185,    139,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[4], 185,    162,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[5], 185,    185,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[6], 185,    208,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[7], 185,    231,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[8], 185,    254,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[9], 185,    277,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[10], 185,  300,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[11], 185,  323,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MIN[12], 185,  346,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[0], 250,    70,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[1], 250,    93,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[2], 250,    116,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[3], 250,    139,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[4], 250,    162,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[5], 250,    185,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[6], 250,    208,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[7], 250,    231,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[8], 250,    254,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[9], 250,    277,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[10], 250,  300,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[11], 250,  323,  63, 21),
            new ParEdit.POS_STRUCT(VFData.IMP_MAX[12], 250,  346,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[0], 315,    70,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[1], 315,    93,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[2], 315,    116,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[3], 315,    139,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[4], 315,    162,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[5], 315,    185,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[6], 315,    208,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[7], 315,    231,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[8], 315,    254,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[9], 315,    277,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[10], 315,  300,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[11], 315,  323,  63, 21),
            new ParEdit.POS_STRUCT(VFData.RETL_MIN[12], 315,  346,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[0], 380,    70,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[1], 380,    93,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[2], 380,    116,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[3], 380,    139,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[4], 380,    162,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[5], 380,    185,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[6], 380,    208,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[7], 380,    231,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[8], 380,    254,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[9], 380,    277,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[10], 380,  300,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[11], 380,  323,  63, 21),
            new ParEdit.POS_STRUCT(VFData.BAL_MIN[12], 380,  346,  63, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[0], 445,    70,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[1], 445,    93,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[2], 445,    116,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[3], 445,    139,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[4], 445,    162,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[5], 445,    185,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[6], 445,    208,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[7], 445,    231,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[8], 445,    254,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[9], 445,    277,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[10], 445,  300,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[11], 445,  323,  62, 21),
            new ParEdit.POS_STRUCT(VFData.NEXT_MIN[12], 445,  346,  62, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[0], 508,    70,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[1], 508,    93,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[2], 508,    116,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[3], 508,    139,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[4], 508,    162,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[5], 508,    185,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[6], 508,    208,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[7], 508,    231,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[8], 508,    254,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[9], 508,    277,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[10], 508,  300,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[11], 508,  323,  64, 21),
            new ParEdit.POS_STRUCT(VFData.FEXT_MIN[12], 508,  346,  64, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[0], 574,   70,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[1], 574,   93,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[2], 574,   116,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[3], 574,   139,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[4], 574,   162,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[5], 574,   185,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[6], 574,   208,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[7], 574,   231,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[8], 574,   254,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[9], 574,   277,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[10], 574,  300,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[11], 574,  323,  63, 21),
            new ParEdit.POS_STRUCT(VFData.GDEL_MAX[12], 574,  346,  63, 21),
            new ParEdit.POS_STRUCT(ParEdit.NONE,     0,  0,  0, 0)
        };

        /// <summary>
        /// System parameter IDs run from 16 to 272 in steps of 16. They reuse numbers already in
        /// the cable arrays (IMPED 16 equals FR[0], NOMINALTX 32 equals LOSS_MIN[0]). As the
        /// comment above FR says, an ID may appear on several screens, so the table an ID sits in
        /// decides which screen it belongs to.
        /// </summary>
        public static int IMPED=16;
        public static int NOMINALTX=32;
        public static int MAXLOSS=48;
        public static int MAXNOISE=64;
        public static int MAXTOTAL=80;
        public static int CONDTONE=96;
        public static int MAXPHASE=112;
        public static int MAXFREQ=128;
        /// <summary>
        /// AMPHIT 144 equals FEXT_MIN[0] and PHASEHIT 160 equals GDEL_MAX[0]; these are the same
        /// numbers placed in a different table.
        /// </summary>
        public static int AMPHIT=144;
        public static int PHASEHIT=160;
        public static int INTERR=176;
        public static int IMPNOISE=192;
        public static int MAXAMPL=208;
        public static int MAXPHASEHIT=224;
        public static int MAXINT=240;
        public static int MAXIMP=256;
        /// <summary>
        /// GRDEL is the 17th ID (16 * 17 = 272). In VF_syspar_struct every entry has second value
        /// 289 and a third value starting at 1 and rising by 23, so GRDEL sits at 1 + 16 * 23 =
        /// 369. GRDEL is also the only entry whose fourth value is 142 rather than 70.
        /// </summary>
        public static int GRDEL=272;

    // 3. system parameters scaling values
        public static ParEdit.POS_STRUCT[] VF_syspar_struct=new ParEdit.POS_STRUCT[]
        {
            new ParEdit.POS_STRUCT(VFData.IMPED,   289,   1,   70, 21),
            new ParEdit.POS_STRUCT(VFData.NOMINALTX,  289,   24,   70, 21),
            new ParEdit.POS_STRUCT(VFData.MAXLOSS,  289,   47,   70, 21),
            new ParEdit.POS_STRUCT(VFData.MAXNOISE,  289,   70,   70, 21),
            new ParEdit.POS_STRUCT(VFData.MAXTOTAL,  289,   93,   70, 21),
            new ParEdit.POS_STRUCT(VFData.CONDTONE,  289,   116,   70, 21),
            new ParEdit.POS_STRUCT(VFData.MAXPHASE,  289,   139,   70, 21),
            new ParEdit.POS_STRUCT(VFData.MAXFREQ,  289,   162,   70, 21),
            new ParEdit.POS_STRUCT(VFData.AMPHIT,  289,  185,    70, 21),
            new ParEdit.POS_STRUCT(VFData.PHASEHIT,  289,   208,   70, 21),
            new ParEdit.POS_STRUCT(VFData.INTERR,  289,   231,   70, 21),
            new ParEdit.POS_STRUCT(VFData.IMPNOISE,289,   254,   70, 21),
            new ParEdit.POS_STRUCT(VFData.MAXAMPL, 289,   277,  70, 21),
            new ParEdit.POS_STRUCT(VFData.MAXPHASEHIT, 289,   300,  70, 21),
            new ParEdit.POS_STRUCT(VFData.MAXINT, 289,   323,  70, 21),
            new ParEdit.POS_STRUCT(VFData.MAXIMP, 289,  346,   70, 21),
            new ParEdit.POS_STRUCT(VFData.GRDEL, 289,  369,   142, 21),
            new ParEdit.POS_STRUCT(ParEdit.NONE, 0, 0, 0, 0)
        };

        /// <summary>
        /// Reuses 16 yet again, here for a table holding a single parameter; CIRCUIT, RECDELAY and
        /// PHONENUMBER each have their own table.
        /// </summary>
        public static int CIRCUIT=16;
        /// <summary>
        /// RECDELAY 32 appears only in VF_morepar2_struct, whose single entry has fourth value 269
        /// against 317 in the other two.
        /// </summary>
        public static int RECDELAY=32;
        /// <summary>
        /// Each VF_morepar table is one entry with second value 152 and third value 1, followed by
        /// the ParEdit.NONE row; a second parameter in the same table goes before that closing row.
        /// </summary>
        public static int PHONENUMBER=48;

        // 3B) miscellaneous: more par 1 : circuit number
        public static ParEdit.POS_STRUCT[] VF_morepar1_struct=new ParEdit.POS_STRUCT[]
        {
            new ParEdit.POS_STRUCT(VFData.CIRCUIT,  152,   1,   317, 21),
                                     new ParEdit.POS_STRUCT(ParEdit.NONE,     0,   0,   0, 0)
        };

        // 3C) miscellaneous: more par 2 : time ref.
        public static ParEdit.POS_STRUCT[] VF_morepar2_struct=new ParEdit.POS_STRUCT[]
        {
            new ParEdit.POS_STRUCT(VFData.RECDELAY,      152,   1,   269, 21),
                                          new ParEdit.POS_STRUCT(ParEdit.NONE,      0,   0,   0, 0)
        };

        // 3D) miscellaneous: more par 3 : phone number
        public static ParEdit.POS_STRUCT[] VF_morepar3_struct=new ParEdit.POS_STRUCT[]
        {
            new ParEdit.POS_STRUCT(VFData.PHONENUMBER,  152,   1,   317, 21),
            new ParEdit.POS_STRUCT(ParEdit.NONE,      0,   0,   0, 0)
        };
    }
}
