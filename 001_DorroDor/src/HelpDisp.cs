/*
 * Shows help pages in a modal CommonForm. Each page is a text file whose tagged lines place up to
 * 20 text labels and 5 pictures, set a heading and name the next and previous pages. The
 * constructor creates all labels and picture boxes once, hidden, and every later page reuses them.
 * ShowHelp drives each change of page: FileText reads the file into the box, help, pic and aktPic
 * arrays and the nexthelp and prevhelp fields, using getPar to decode each tag line's position.
 * wTexttoTb then lays out, shows or hides each slot from those arrays. fb3 and fb6 step to the
 * named neighbours, fb5 rereads the current file and fb1 closes.
 */
namespace DorroDor
{
  using System;
  using System.Drawing;
  using System.IO;
  using System.Text;
  using System.Windows.Forms;

  internal partial class HelpDisp : CommonForm
  {
    /// <summary>
    /// boxno label slots and picno picture slots; FileText ignores any body or img tag beyond these
    /// counts.
    /// </summary>
    private const int boxno = 20;
    private const int picno = 5;
    string[] aktPic = new string[picno];
    PictureBox[] helpkep = new PictureBox[picno];

    Label[] tb = new Label[boxno];
    string[] help = new string[boxno];

    string nexthelp = "";
    string prevhelp = "";
    /// <summary>
    /// File and folder of the last page read; a reread (utan true) reopens exactly these.
    /// </summary>
    string aktFile = "";
    string aktPath = "";
    string helpId;
    bool utan;
    boxPos[] box = new boxPos[boxno];
    boxPos[] pic = new boxPos[picno];

    /// <summary>
    /// Opens the help page whose name FFiles supplies; with no name, nothing is shown.
    /// </summary>
    public static void Shovv()
    {
      string hname = FFiles.GetHelpName();
      if (hname == "" || hname == null)
        return;

      Shovv(hname);
    }

    public static void Shovv(string helpname)
    {
      // An empty or null name falls back to a fixed page code; if that file is missing, ShowHelp
      // shows its fallback text.
      if (helpname == "" || helpname == null)
        helpname = "QWER";

      HelpDisp hh = new HelpDisp(helpname);
      // Blocks until fb1 sets DialogResult.
      hh.ShowDialog();
      hh = null;
    }

    public HelpDisp(string code)
    {
      this.Name = "HelpDisp";
      // Counted up here and down in fb1_Click.
      var.Formopen++;

      timelabel.Visible = false;
      batstatlabel.Visible = false;

      HeadMenu.Location = new Point(1, 1);
      HeadMenu.Size = new Size(799, 35);

      // Only fb1 (close) and fb5 (reread) start enabled; ShowHelp enables fb3 and fb6 when the
      // page names a neighbour.
      fb1.Enabled = true;
      fb2.Enabled = false;
      fb3.Enabled = false;
      fb4.Enabled = false;
      fb5.Enabled = true;
      fb6.Enabled = false;

      fb1.Text = txt.GetText(txt.ESCSTR);

      fb1.Click += new EventHandler(fb1_Click);
      fb3.Click += new EventHandler(fb3_Click);
      fb5.Click += new EventHandler(fb5_Click);
      fb6.Click += new EventHandler(fb6_Click);

      // Controls are made once and hidden; each page only changes their text, place and
      // visibility.
      for (int i = 0; i < boxno; i++)
      {
        tb[i] = new Label();
        tb[i].Font = new System.Drawing.Font("Tahoma", 14F);
        tb[i].Name = "tb";
        tb[i].Visible = false;
        Controls.Add(tb[i]);
      }

      for (int i = 0; i < picno; i++)
      {
        helpkep[i] = new PictureBox();
        Controls.Add(helpkep[i]);
        helpkep[i].BringToFront();
        helpkep[i].Visible = false;
      }

      ShowHelp(code);
    }

    private void fb1_Click(object sender, EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      var.Formopen--;
    }

    private void fb3_Click(object sender, EventArgs e)
    {
      ShowHelp(nexthelp);
    }

    private void fb6_Click(object sender, EventArgs e)
    {
      ShowHelp(prevhelp);
    }

    private void fb5_Click(object sender, EventArgs e)
    {
      // "q" is a reserved code meaning reread the current file, so no page named q can be opened
      // by code.
      ShowHelp("q");
    }

    private void ShowHelp(string helpc)
    {
      // helpId changes only for a real code; on a reread it keeps the last code, and utan makes
      // FileText use aktPath and aktFile.
      if (!helpc.Equals("q"))
      {
        helpId = helpc;
        utan = false;
      }
      else
        utan = true;

      if (FileText(helpId, utan))
      {
        if (nexthelp != "")
        {
          fb3.Enabled = true;
          fb3.Text = txt.GetText(txt.NEXTPAGESTR);
        }
        else
        {
          fb3.Enabled = false;
          fb3.Text = "";
        }

        if (prevhelp != "")
        {
          fb6.Enabled = true;
          fb6.Text = txt.GetText(txt.PREVPAGESTR);
        }
        else
        {
          fb6.Enabled = false;
          fb6.Text = "";
        }

        wTexttoTb();
      }
      else
      {
        // FileText changed nothing, so the previous page's slots stay as they were; only slot 0 is
        // overwritten with the fallback text, centred on x 400 at y 200.
        help[0] = "HELP YOURSELF";
        box[0].visible = true;
        box[0].pos = p.center;
        box[0].red = false;
        box[0].x = 400;
        box[0].y = 200;
        wTexttoTb();
      }
    }

    /// <summary>
    /// Reads page code from AppPath\help (helpg in G.fast mode), file code.txt, UTF-8; again
    /// reads the page shown again. "&lt;title&gt;" is followed by the head line; "&lt;body&gt;" and
    /// "&lt;img&gt;" carry a place (getPar) and are followed by the text lines, or by the picture
    /// file beside the page, up to the next tag line. "&lt;next&gt; code" and "&lt;prev&gt; code"
    /// name the neighbour pages. A missing page returns false and changes nothing.
    /// </summary>
    private bool FileText(string code, bool again)
    {
      string path = again ? aktPath : var.AppPath + (var.options.GFast ? FFiles.HelpGDir : FFiles.HelpDir);
      string file = again ? aktFile : code + ".txt";
      if (!File.Exists(path + file)) return false;
      aktPath = path;
      aktFile = file;

      string[] lines = File.ReadAllLines(path + file, Encoding.UTF8);
      int nb = 0, np = 0;
      nexthelp = "";
      prevhelp = "";
      HeadMenu.Text = "";
      for (int i = 0; i < boxno; i++) box[i].visible = false;
      for (int i = 0; i < picno; i++) pic[i].visible = false;
      // Each tag line takes the lines after it, up to the next line starting with '<', as its
      // text, and i = j - 1 then skips them. Lines before the first tag and unknown tags are
      // passed over. For example, "<body> <left> 10 40", "Hello", "World" fills slot 0 with
      // "Hello\nWorld" at the left, x 10, y 40.
      for (int i = 0; i < lines.Length; i++)
      {
        string l = lines[i].Trim();
        string text = "";
        int j = i + 1;
        for (; j < lines.Length && !lines[j].TrimStart().StartsWith("<"); j++)
          text += (text == "" ? "" : "\n") + lines[j].TrimEnd();
        if (l.StartsWith("<next>")) nexthelp = l.Substring(6).Trim();
        else if (l.StartsWith("<prev>")) prevhelp = l.Substring(6).Trim();
        else if (l.StartsWith("<title>")) HeadMenu.Text = text;
        else if (l.StartsWith("<body>") && nb < boxno)
        {
          box[nb] = getPar(l);
          help[nb++] = text;
        }
        else if (l.StartsWith("<img>") && np < picno)
        {
          pic[np] = getPar(l);
          // Backslashes in the page become the platform's separator, so paths written with
          // backslashes resolve where '/' is used.
          aktPic[np++] = (path + text.Trim()).Replace('\\', Path.DirectorySeparatorChar);
        }
        i = j - 1;
      }
      return true;
    }

    private void WriteLab(int i)
    {
      if (box[i].red)
        tb[i].ForeColor = Const.REDCOLOR;
      else
        tb[i].ForeColor = Const.MENULABELCOLOR;

      SizeF size = new SizeF();
      tb[i].Text = help[i];

      size = GetTxtSize(tb[i].Text, tb[i].Font);
      int sizeX = (int)Math.Ceiling(size.Width);
      int sizeY = (int)Math.Ceiling(size.Height);
      // Width is padded to an odd number: 100 becomes 103, and 101 also becomes 103.
      if (sizeX % 2 == 0)
        sizeX += 3;
      else
        sizeX += 2;

      tb[i].Size = new Size(sizeX, sizeY);

      switch (box[i].pos)
      {

        case p.left:
          tb[i].TextAlign = ContentAlignment.TopLeft;
          tb[i].Location = new Point(box[i].x, box[i].y);
          break;

        case p.center:
          tb[i].TextAlign = ContentAlignment.TopCenter;
          // A centred label with x 0 is centred on the form's width; otherwise x is the label's
          // centre, so sizeX 103 at x 400 starts at 349.
          if (box[i].x == 0) tb[i].Location = new Point((Width - sizeX) / 2, box[i].y);
          else tb[i].Location = new Point(box[i].x - sizeX / 2, box[i].y);
          break;

        case p.right:
          tb[i].TextAlign = ContentAlignment.TopRight;
          // For right alignment, x is the gap from the form's right edge.
          tb[i].Location = new Point(Width - sizeX - box[i].x, box[i].y);
          break;
      }
      tb[i].Visible = true;
    }

    private void ShowPic(int i)
    {
      int x, y;

      // Each call loads the picture file anew and sizes the box to it.
      Bitmap helpBmp = new Bitmap(aktPic[i]);
      x = pic[i].x;
      y = pic[i].y;

      helpkep[i].Size = new System.Drawing.Size(helpBmp.Size.Width, helpBmp.Size.Height);
      helpkep[i].Image = helpBmp;

      // Centre ignores the page's x; right treats x as the gap from the right edge; left uses x as
      // given.
      if (pic[i].pos == p.center) // kozep
        x = (this.Width - helpBmp.Size.Width) / 2;
      else if (pic[i].pos == p.right) //jobb
        x = Width - helpBmp.Size.Width - x;

      helpkep[i].Location = new Point(x, y);
      helpkep[i].Visible = true;
    }

    private void wTexttoTb()
    {
      int i;
      for (i = 0; i < boxno; i++)
      {
        // Slots that FileText left invisible hide their controls, clearing what the previous page
        // showed.
        if (box[i].visible) WriteLab(i);
        else tb[i].Visible = false;
      }

      for (i = 0; i < picno; i++)
      {
        if (pic[i].visible) ShowPic(i);
        else helpkep[i].Visible = false;
      }
    }

    /// <summary>
    /// Returns the first run of decimal digits in qq ('/' &lt; c &lt; ':' is '0' to '9'), or with
    /// masodik the second run; 0 when there is none. "x12 y34" gives 12, or 34 with masodik.
    /// </summary>
    int getIntfromString(string qq, bool masodik)
    {
      int i = 0;
      int ii = 0;
      bool was = false;

      if (masodik)
      {
        for (ii = 0; ii < qq.Length; ii++)
        {
          if (qq[ii] > '/' && qq[ii] < ':')
          {
            was = true;
            continue;
          }
          else if (was == true) break;
        }
      }
      was = false;
      for (; ii < qq.Length; ii++)
      {
        if (qq[ii] > '/' && qq[ii] < ':')
        {
          i *= 10;
          i += qq[ii] - '0';
          was = true;
          continue;
        }
        else if (was == true) break;
      }
      return i;
    }

    enum p
    {
      left,
      right,
      center
    }

    /// <summary>
    /// Where a slot goes: x and y in pixels, whose meaning pos decides (see WriteLab and ShowPic);
    /// visible if the current page filled the slot; red for red text.
    /// </summary>
    struct boxPos
    {
      public int x;
      public int y;
      public bool visible;
      public bool red;
      public p pos;
    }

    /// <summary>
    /// Parses a tag line. Defaults are visible, centred, not red, x 0 and y 0, and they are
    /// returned at once when nothing follows the title, img or body tag.
    /// </summary>
    boxPos getPar(string qq)
    {
      boxPos xx = new boxPos();
      string[] sz = new string[] { "<title>", "<img>", "<body>", "<center>", "<left>", "<right>", "<red>" };

      xx.visible = true;
      xx.pos = p.center;
      xx.red = false;
      xx.x = 0;
      xx.y = 0;

      string cim = qq.Trim();

      for (int i = 0; i < 3; i++)
      {
        if (cim.StartsWith(sz[i]))
        {
          cim = cim.Remove(0, sz[i].Length);
          cim = cim.Trim();
          if (cim == "") return xx;
          else break;
        }
      }

      // Each tag found removes its own length from the front of cim, so position tags are expected
      // straight after the leading tag, in the order center, left, right, red; for pos the later
      // tag wins.
      if (qq.Contains(sz[3]))
      {
        xx.pos = p.center;
        cim = cim.Remove(0, sz[3].Length);
      }

      if (qq.Contains(sz[4]))
      {
        xx.pos = p.left;
        cim = cim.Remove(0, sz[4].Length);
      }

      if (qq.Contains(sz[5]))
      {
        xx.pos = p.right;
        cim = cim.Remove(0, sz[5].Length);
      }

      if (qq.Contains(sz[6]))
      {
        xx.red = true;
        cim = cim.Remove(0, sz[6].Length);
      }

      cim = cim.Trim();
      if (cim == "") return xx;

      // Two numbers give x then y; one number is y with x 0, so "<body> 120" gives x 0, y 120,
      // which for center means centred on the form.
      xx.x = getIntfromString(cim, false);
      xx.y = getIntfromString(cim, true);
      if (xx.y == 0)
      {
        xx.y = xx.x;
        xx.x = 0;
      }
      return xx;
    }
  }
}
