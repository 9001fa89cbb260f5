/*
 * Builds a fixed-size message dialog on top of CommonForm: a heading bar, up to six coloured text
 * lines taken from one string split at line feeds, and one or two buttons whose clicks become the
 * form's DialogResult. Both constructors run createPanel, createButtons and createLabel in that
 * order. createPanel fills the layout fields (ClientYY, HeadmenuXX, head panel sizes) that the two
 * later steps read, so the order must stay. The frame is drawn on each Paint by Panel_DrawFrame,
 * and a click disposes timer1 before setting the result.
 */
namespace DorroDor
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  internal class BigMesBox : CommonForm
  {
    private const int PenWidth = 3;
    private const int Delta = 1;
    /// <summary>
    /// X and Y fields hold offsets, XX and YY fields hold widths and heights; all are written once
    /// by createPanel and read by the later layout steps.
    /// </summary>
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

    /// <summary>
    /// One-button form; an empty buttonstr returns before any layout of this class runs, leaving
    /// only what CommonForm built.
    /// </summary>
    public BigMesBox(string headstr, string labelstr, Color color, string buttonstr)
    {
      if (buttonstr == "")
        return;

      // Passing "" as the second text makes createButtons centre the single button and leave fb2
      // hidden.
      BigMesBox1(headstr, labelstr, color, buttonstr, "");
    }

    public BigMesBox(string headstr, string labelstr, Color color, string button1str, string button2str)
    {
      // Both texts are required; if either is empty, nothing from this class is built.
      if (button1str == "" || button2str == "")
        return;

      BigMesBox1(headstr, labelstr, color, button1str, button2str);
    }

    private void BigMesBox1(string headstr, string labelstr, Color color, string button1str, string button2str)
    {
      // Must come first: it fills the geometry fields that createButtons and createLabel read.
      createPanel(headstr);
      createButtons(button1str, button2str);
      createLabel(labelstr, color);
      return;
    }

    private void createPanel(string headstr)
    {
      this.Name = "BigWarningbox";

      ClientXX = 600;
      ClientYY = 300;
      // Centres a 600x300 form on x 400: ClientX = 400 - 300 = 100, ClientY = 240 - 150 - 70 = 20.
      ClientX = 400 - ClientXX / 2;
      ClientY = 240 - ClientYY / 2 - 70;

      HeadpanelX = 3;
      HeadpanelY = 3;
      // The head panel is inset 3 px per side, 600 - 6 = 594 wide; the menu inside it is 594 - 2 =
      // 592 wide, the HeadmenuXX that places the buttons.
      HeadpanelXX = ClientXX - 2 * HeadpanelX;
      HeadpanelYY = 26;
      HeadmenuX = 1;
      HeadmenuY = 1;
      HeadmenuXX = HeadpanelXX - 2 * HeadmenuX;
      HeadmenuYY = 35;

      float fontsize = 15;

      No_Date_Batt();

      // All six CommonForm buttons start hidden; createButtons shows only the ones it uses.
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
      HeadMenu.Font = new Font("Tahoma", fontsize, System.Drawing.FontStyle.Regular);
      HeadMenu.Text = headstr;

      return;
    }

    private void Panel_DrawFrame(object sender, PaintEventArgs e)
    {
      int x1 = 1;
      int y1 = 1;
      // Right and bottom edges sit just inside the client area; with the 3 px pen the horizontal
      // lines run to x2 + 2 so they reach the right edge.
      int x2 = ClientSize.Width - 2;
      int y2 = ClientSize.Height - 1;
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

    private void createButtons(string button1str, string button2str)
    {
      int x1;
      int x2 = 0;          // Start Helye
      int y1;
      int xsize = 120;
      int ysize = 29;

      // Buttons sit 10 px above the bottom edge: 300 - 29 - 10 = 261.
      y1 = ClientYY - ysize - 10;

      // Two buttons: fb1 at x 45 and fb2 at 592 - 120 - 40 = 432. One button: fb1 centred at 592 /
      // 2 - 60 = 236.
      if (button1str != "" && button2str != "")
      {
        x1 = 45;
        x2 = HeadmenuXX - xsize - 40;

        fb1.Visible = true;
        fb2.Visible = true;
      }
      else
      {
        x1 = HeadmenuXX / 2 - xsize / 2;

        fb1.Visible = true;
      }

      //1.Gomb
      fb1.Location = new Point(x1, y1);
      fb1.Size = new Size(xsize, ysize);
      fb1.Name = "fb1";
      fb1.TabIndex = 0;
      fb1.BackColor = Const.FBUTTONCOLOR;
      fb1.Font = new Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
      fb1.Text = button1str;
      fb1.Click += new System.EventHandler(fb1_Click);

      //2.Gomb
      fb2.Location = new Point(x2, y1);
      fb2.Size = new Size(xsize, ysize);
      fb2.Name = "fb2";
      fb2.TabIndex = 1;
      fb2.BackColor = Const.FBUTTONCOLOR;
      fb2.Font = new Font("Tahoma", 14f, System.Drawing.FontStyle.Regular);
      fb2.Text = button2str;
      fb2.Click += new System.EventHandler(fb2_Click);

      fb6.Focus();
    }

    private void createLabel(string labelstr, Color color)
    {
      Label tb1, tb2, tb3, tb4, tb5, tb6;
      int y1, y2, y3, y4, y5, y6;

      string str1 = "", str2 = "", str3 = "", str4 = "", str5 = "", str6 = "";
      float delta = 16.5f;

      // Splits labelstr at line feeds (char 10) into at most six lines, str1 to str6; unfilled
      // lines stay empty and their labels show nothing. For example, "A\nB" gives str1 "A" and
      // str2 "B".
      string str = labelstr;
      int i;
      i = str.IndexOf((char)10);
      if (i <= 0) str1 = str;
      else
      {
        str1 = str.Substring(0, i);
        str = str.Substring(i + 1);

        i = str.IndexOf((char)10);
        if (i <= 0) str2 = str;
        else
        {
          str2 = str.Substring(0, i);
          str = str.Substring(i + 1);

          i = str.IndexOf((char)10);
          if (i <= 0) str3 = str;
          else
          {
            str3 = str.Substring(0, i);
            str = str.Substring(i + 1);

            i = str.IndexOf((char)10);
            if (i <= 0) str4 = str;
            else
            {
              str4 = str.Substring(0, i);
              str = str.Substring(i + 1);

              i = str.IndexOf((char)10);
              if (i <= 0) str5 = str;
              else
              {
                str5 = str.Substring(0, i);
                str = str.Substring(i + 1);

                i = str.IndexOf((char)10);
                if (i <= 0) str6 = str;
              }
            }
          }
        }
      }

      y1 = HeadpanelY + HeadpanelYY + (int)delta;
      y2 = y1 + (int)delta + (int)delta;
      y3 = y2 + (int)delta + (int)delta;
      y4 = y3 + (int)delta + (int)delta;
      y5 = y4 + (int)delta + (int)delta;
      y6 = y5 + (int)delta + (int)delta;

      //1-es uzenet
      tb1 = CreateLabel1("L1", 20, "", 1, ClientXX / 2, y1);
      tb1.Font = new Font("Tahoma", delta, System.Drawing.FontStyle.Bold);
      tb1.ForeColor = color;
      tb1.Text = str1;
      SetLabelSize(tb1);

      //2-es uzenet
      tb2 = CreateLabel1("L2", 20, "", 1, ClientXX / 2, y2);
      tb2.Font = new Font("Tahoma", delta, FontStyle.Bold);
      tb2.ForeColor = color;
      tb2.Text = str2;
      SetLabelSize(tb2);

      //3-es uzenet
      tb3 = CreateLabel1("L3", 20, "", 1, ClientXX / 2, y3);
      tb3.Font = new Font("Tahoma", delta, FontStyle.Bold);
      tb3.ForeColor = color;
      tb3.Text = str3;
      SetLabelSize(tb3);

      //4-es uzenet
      tb4 = CreateLabel1("L4", 20, "", 1, ClientXX / 2, y4);
      tb4.Font = new Font("Tahoma", delta, FontStyle.Bold);
      tb4.ForeColor = color;
      tb4.Text = str4;
      SetLabelSize(tb4);

      //5-es uzenet
      tb5 = CreateLabel1("L5", 20, "", 1, ClientXX / 2, y5);
      tb5.Font = new Font("Tahoma", delta, FontStyle.Bold);
      tb5.ForeColor = color;
      tb5.Text = str5;
      SetLabelSize(tb5);

      //6-es uzenet
      tb6 = CreateLabel1("L6", 20, "", 1, ClientXX / 2, y6);
      tb6.Font = new Font("Tahoma", delta, FontStyle.Bold);
      tb6.ForeColor = color;
      tb6.Text = str6;
      SetLabelSize(tb6);
    }

    private void fb1_Click(object sender, EventArgs e)
    {
      click(1);
    }

    private void fb2_Click(object sender, EventArgs e)
    {
      click(2);
    }

    private void click(int result)
    {
      // DialogResult values 1 and 2 are OK and Cancel, so fb1 yields OK and fb2 Cancel; setting
      // the value ends a dialog shown with ShowDialog.
      timer1.Dispose();
      this.DialogResult = (DialogResult)result;
    }
  }
}
