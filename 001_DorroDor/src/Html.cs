/*
 * Writes a UTF-8 HTML report to a file. OpenPrint creates the file and writes the head and opening
 * body; PrintOneLine, EmptyLine, CreateTable and Graph append content; ClosePrint ends the
 * document and closes the stream. Every writer goes through htmlstrsave on the shared FileStream,
 * so OpenPrint must come first and nothing may be written after ClosePrint. Images are embedded as
 * base64 data URIs, so the report needs no separate image files.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

#nullable disable
namespace DorroDor
{
  internal class Html : Form
  {
    private string desfile;
    private string filename_to_html;
    private FileStream fs;
    private bool tableVisible;

    public Html()
    {
    }

    /// <summary>
    /// Converts the text from UTF-16 to UTF-8 before writing, and a null or empty string becomes
    /// one space. crlfflag 1 appends CRLF, then brflag 1 appends &lt;BR&gt;, in that order.
    /// </summary>
    private void htmlstrsave(string str, int crlfflag, int brflag)
    {
      if (str == null || str == "")
        str = " ";
      byte[] bytes = Encoding.Unicode.GetBytes(str);
      byte[] buffer = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, bytes);
      this.fs.Write(buffer, 0, buffer.Length);
      if (crlfflag == 1)
      {
        byte[] utF8 = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, Encoding.Unicode.GetBytes("\r\n"));
        this.fs.Write(utF8, 0, utF8.Length);
      }
      if (brflag != 1)
        return;
      byte[] utF8Bytes = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, Encoding.Unicode.GetBytes("<BR>"));
      this.fs.Write(utF8Bytes, 0, utF8Bytes.Length);
    }

    /// <summary>
    /// Keeps the full path for opening the file and strips everything up to the last separator for
    /// the title, e.g. "\\Result\\a.html" gives "a.html".
    /// </summary>
    private void setfilename(string file)
    {
      this.desfile = file;
      this.filename_to_html = file;
      while (true)
      {
        int pos = this.filename_to_html.IndexOf(Path.DirectorySeparatorChar);
        if (pos >= 0)
          this.filename_to_html = this.filename_to_html.Substring(pos + 1);
        else
          break;
      }
    }

    public void OpenPrint(string file)
    {
      this.setfilename(file);
      this.fs = File.Open(this.desfile, FileMode.Create, FileAccess.Write);
      this.htmlstrsave("<HTML>", 1, 0);
      this.htmlstrsave("<HEAD>", 1, 0);
      this.htmlstrsave("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />", 1, 0);
      this.htmlstrsave("<TITLE>" + this.filename_to_html + "</TITLE>", 1, 0);
      this.htmlstrsave("<style type=\"text/css\">", 1, 0);
      this.htmlstrsave(".collapse {border-collapse: collapse;}", 1, 0);
      this.htmlstrsave("TR, TD {border: 1px solid black; line-height: normal}", 1, 0);
      this.htmlstrsave("TR.noborder, TR.noborder TD {border: 0; line-height: 75%}", 1, 0);
      this.htmlstrsave("</style>", 1, 0);
      this.htmlstrsave("</HEAD>", 1, 0);
      this.htmlstrsave("<BODY>", 1, 0);
      TransferCommonMenu.getprintedpic();
    }

    public void ClosePrint()
    {
      this.htmlstrsave("</BODY>", 1, 0);
      this.htmlstrsave("</HTML>", 0, 0);
      this.fs.Close();
    }

    public void PrintOneLine(string pstr) => this.htmlstrsave(pstr, 1, 1);

    /// <summary>
    /// Writes the given number of lines, each holding one space; 0 writes nothing.
    /// </summary>
    public void EmptyLine(int number)
    {
      while (number-- != 0)
        this.PrintOneLine(" ");
    }

    /// <summary>
    /// Remembers the border style so Insert_Pic can reopen a table that looks the same.
    /// </summary>
    public void startTable(bool Visible)
    {
      this.tableVisible = Visible;
      this.htmlstrsave("<P><CENTER>", 1, 0);
      this.htmlstrsave(!Visible ? "<TABLE WIDTH=90% CELLPADDING=4>" : "<TABLE WIDTH=90% CELLPADDING=4 class=\"collapse\">", 1, 0);
    }

    public void stopTable()
    {
      this.htmlstrsave("</TABLE>", 1, 0);
      this.htmlstrsave("</CENTER>", 1, 0);
    }

    /// <summary>
    /// Skips rows whose first cell is null, empty or "&lt;&lt;&lt;NEW PAGE". A first cell longer
    /// than three characters that starts with "&lt;&lt;&lt;" is treated as a picture reference, and
    /// the rest of that row is ignored.
    /// </summary>
    public void CreateTable(ref string[,] Str, int Align, bool Visible)
    {
      int upperBound = Str.GetUpperBound(0);
      int colCount = Str.GetUpperBound(1) + 1;
      int colWidth = 100 / colCount;
      this.startTable(Visible);
      for (int index = 0; index <= upperBound; ++index)
      {
        if (Str[index, 0] != null && !(Str[index, 0] == "") && !(Str[index, 0] == "<<<NEW PAGE"))
        {
          if (Str[index, 0].Length > 3 && Str[index, 0].Substring(0, 3) == "<<<")
          {
            this.Insert_Pic(Str[index, 0]);
          }
          else
          {
            if (Visible)
              this.htmlstrsave("<TR>", 1, 0);
            else
              this.htmlstrsave("<TR class=\"noborder\">", 1, 0);
            for (int ColNumber = 0; ColNumber < colCount; ++ColNumber)
            {
              this.html_width_align(colCount, Align);
              this.htmlstrsave(Str[index, ColNumber], 0, 0);
              this.htmlstrsave("</TD>", 1, 0);
            }
            this.htmlstrsave("</TR>", 1, 0);
          }
        }
      }
      this.stopTable();
    }

    private void Insert_Pic(string str)
    {
      string picname = TransferCommonMenu.getpicname(str);
      if (picname == "")
        return;
      // The picture goes between tables, so the open table is closed first and reopened afterwards
      // with the saved style.
      this.stopTable();
      this.EmptyLine(1);
      this.LoadGraphFile(picname);
      // The file is deleted once embedded, since the data URI already holds its bytes.
      File.Delete(picname);
      this.EmptyLine(2);
      this.startTable(this.tableVisible);
    }

    private void html_width_align(int ColNumber, int Align)
    {
      // The width is an integer percentage, so 3 columns give WIDTH=33%. Align 0 adds no ALIGN
      // attribute, 1 aligns right and 2 centers.
      string str = "<TD WIDTH=" + (100 / ColNumber).ToString() + "%";
      switch (Align)
      {
        case 0:
          str += ">";
          break;
        case 1:
          str += " ALIGN=right>";
          break;
        case 2:
          str += " ALIGN=center>";
          break;
      }
      this.htmlstrsave(str, 0, 0);
    }

    public void Graph()
    {
      DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetTempPath());
      FileInfo[] files = directoryInfo.GetFiles("*.png");
      if (files == null || files.Length == 0)
        return;
      // Sorted by creation time, earliest first: for non-string objects StringComparer falls back
      // to IComparable, so the DateTime values compare chronologically.
      Array.Sort<FileInfo>(files, (Comparison<FileInfo>) ((x, y) => StringComparer.OrdinalIgnoreCase.Compare((object) x.CreationTime, (object) y.CreationTime)));
      // Embeds every .png in the temp folder; unlike Insert_Pic, it leaves the files in place.
      for (int index = 0; index < files.Length; ++index)
        this.LoadGraphFile(Path.GetTempPath() + files[index].Name);
    }

    private void LoadGraphFile(string png_filename)
    {
      string str1 = "<center>";
      string str2 = "</center>";
      this.EmptyLine(2);
      // The extension without its dot becomes the MIME subtype, so "png" gives data:image/png.
      string str3 = Path.GetExtension(png_filename).Substring(1);
      string str4 = "<img src=\"data:image/" + str3 + ";base64," + this.base64converter(png_filename) + "\">";
      byte[] bytes = Encoding.ASCII.GetBytes(str4);
      this.htmlstrsave(str1, 1, 0);
      // The tag and the base64 text are pure ASCII, so the string length equals the byte count.
      this.fs.Write(bytes, 0, str4.Length);
      this.htmlstrsave(str2, 1, 0);
    }

    private string base64converter(string image_filename)
    {
      FileStream input = new FileStream(image_filename, FileMode.Open);
      BinaryReader binaryReader = new BinaryReader((Stream) input);
      byte[] bytes = binaryReader.ReadBytes((int) input.Length);
      binaryReader.Close();
      ((Stream) input).Close();
      return Convert.ToBase64String(bytes);
    }
  }
}
