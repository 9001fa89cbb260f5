/*
 * Builds a small 400x200 waiting box on CommonForm with a heading from txt and either one centred
 * text line or two lines above an optional progress bar. Each constructor calls CreatePanel first,
 * because it sets the size fields and fontsize that the label and bar placement read. Callers
 * doing long work report progress through setProgressBar, which also lets pending window messages
 * run.
 */
namespace DorroDor
{
  using System.Drawing;
  using System.Windows.Forms;

  internal class PleaseWait : CommonForm
  {
    private const int PenWidth = 3;
    private const int Delta = 1;
    private int ClientX;
    private int ClientY;
    private int ClientXX;
    private int ClientYY;
    private int HeadpanelX;
    private int HeadpanelY;
    private int HeadpanelXX;
    private int HeadpanelYY;
    private int HeadmenuX;
    private int HeadmenuY;
    private int HeadmenuXX;
    private int HeadmenuYY;
    private Label label;
    private Label label1;
    private Label label2;
    public ProgressBar ProgressBar;
    private float fontsize;

    /// <summary>
    /// Single-line form; no ProgressBar is created, so setProgressBar is only for forms built by
    /// the three-argument constructor.
    /// </summary>
    public PleaseWait(string str)
    {
      batbmpvisible = false;

      CreatePanel();
      CreateLabel(str);
    }

    public PleaseWait(string str1, string str2, bool flag)
    {
      batbmpvisible = false;

      CreatePanel();
      CreateLabel(str1, str2);
      CreateProgressBar();
      // The bar always exists here; flag only decides whether it shows.
      ProgressBar.Visible = flag;
    }

    private void CreatePanel()
    {
      this.Name = "PleaseWaitBox";

      ClientXX = 400;
      ClientYY = 200;
      // ClientX = 400 - 200 = 200 and ClientY = 240 - 100 - 20 = 120.
      ClientX = 400 - ClientXX / 2;
      ClientY = 240 - ClientYY / 2 - 20;

      HeadpanelX = 3;
      HeadpanelY = 3;
      HeadpanelXX = ClientXX - 2 * HeadpanelX;
      HeadpanelYY = 26;
      HeadmenuX = 1;
      HeadmenuY = 1;
      HeadmenuXX = HeadpanelXX - 2 * HeadmenuX;
      HeadmenuYY = 35;

      //label
      timelabel.Visible = false;
      batstatlabel.Visible = false;

      //battery
      batbmp[0].Visible = false;
      batbmp[1].Visible = false;
      batbmp[2].Visible = false;
      batbmp[3].Visible = false;
      batbmp[4].Visible = false;

      //button
      fb1.Visible = false;
      fb2.Visible = false;
      fb3.Visible = false;
      fb4.Visible = false;
      fb5.Visible = false;
      fb6.Visible = false;

      this.Location = new Point(ClientX, ClientY);
      this.Size = new Size(ClientXX, ClientYY);
      this.BackColor = Const.HEADBGCOLOR;
      this.ForeColor = Const.FORMCOLOR;
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel_DrawFrame);

      HeadPanel.BackColor = Const.BUTTONCOLOR;
      HeadPanel.Location = new Point(HeadpanelX, HeadpanelY);
      HeadPanel.Size = new Size(HeadpanelXX, HeadpanelYY);

      //FejlMenu
      HeadMenu.Location = new Point(HeadmenuX, HeadmenuY);
      HeadMenu.Name = "HeadMenu";
      HeadMenu.Size = new Size(HeadmenuXX, HeadmenuYY);
      HeadMenu.TextAlign = ContentAlignment.TopCenter;
      HeadMenu.BackColor = Const.BUTTONCOLOR;
      HeadMenu.ForeColor = Const.HEADFONTCOLOR;
      HeadMenu.Font = new Font("Tahoma", 15, FontStyle.Regular);
      HeadMenu.Text = txt.GetText(txt.PLEASEWAIT2STR);

      timer1.Dispose();

      // Read by both CreateLabel overloads, which therefore must run after this.
      fontsize = 16;
    }

    private void CreateLabel(string str)
    {
      // y = (200 - 16) / 2 = 92 puts the single line near the vertical middle.
      label = CreateLabel1("Label", fontsize, "", 1, ClientXX / 2, (int)(ClientYY - fontsize) / 2);
      label.Font = new Font("Tahoma", fontsize, FontStyle.Bold);
      label.ForeColor = Const.BLUECOLOR;
      label.Text = str;
      SetLabelSize(label);
    }

    private void CreateLabel(string str1, string str2)
    {
      // Two lines around the middle: (200 - 48) / 2 = 76 and (200 + 16) / 2 = 108.
      label1 = CreateLabel1("label1", fontsize, "", 1, ClientXX / 2, (int)(ClientYY - 3 * fontsize) / 2);
      label1.Font = new Font("Tahoma", fontsize, FontStyle.Bold);
      label1.ForeColor = Const.BLUECOLOR;
      label1.Text = str1;
      SetLabelSize(label1);

      label2 = CreateLabel1("label2", fontsize, "", 1, ClientXX / 2, (int)(ClientYY + fontsize) / 2);
      label2.Font = new Font("Tahoma", fontsize, FontStyle.Bold);
      label2.ForeColor = Const.BLUECOLOR;
      label2.Text = str2;
      SetLabelSize(label2);
    }

    private void Panel_DrawFrame(object sender, PaintEventArgs e)
    {
      int x1 = 1;
      int y1 = 1;
      // With the 3 px pen, the horizontal lines run to x2 + 2 so they reach the right edge.
      int x2 = this.ClientSize.Width - 2;
      int y2 = this.ClientSize.Height - 1;
      Pen p = new Pen(Const.BLACKLINECOLOR, PenWidth);
      // Left
      e.Graphics.DrawLine(p, x1, y1, x1, y2);
      // Right
      e.Graphics.DrawLine(p, x2, y1, x2, y2);
      // Bottom
      e.Graphics.DrawLine(p, x1, y2 - 1, x2 + PenWidth - 1, y2 - 1);
      // Top
      e.Graphics.DrawLine(p, x1, y1, x2 + PenWidth - 1, y1);
    }

    private void CreateProgressBar()
    {
      ProgressBar = new ProgressBar();

      // ProgressBar - 1
      ProgressBar.Location = new Point(25, ClientYY - 50);
      ProgressBar.Size = new Size((int)(ClientXX - 50), 25);
      ProgressBar.Minimum = 0;
      // Range 0 to 1000, so a value of 500 fills half the bar.
      ProgressBar.Maximum = 1000;
      ProgressBar.Value = 0;

      this.Controls.Add(ProgressBar);
    }

    public void setProgressBar(int value)
    {
      // A value outside 0 to 1000 makes ProgressBar throw ArgumentOutOfRangeException; DoEvents
      // then runs pending messages so the bar repaints while the caller keeps the UI thread busy.
      ProgressBar.Value = value;
      Application.DoEvents();
    }
  }
}
