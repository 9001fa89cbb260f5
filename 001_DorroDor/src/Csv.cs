/*
 * Writes a UTF-16 little-endian text file one line at a time. OpenPrint creates the file and
 * writes the byte-order mark, PrintOneLine appends each string plus a CRLF, and ClosePrint adds
 * one last empty line before closing. CreateTable turns a 2-D string array into rows joined by the
 * configured separator and writes them through PrintOneLine, so OpenPrint must be called first and
 * ClosePrint last.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace DorroDor
{
internal class	Csv:Form
{
private FileStream      fs;

public Csv()
{
}

//**************************************
public void OpenPrint (string file)
//**************************************
{
	// FileMode.Create replaces any existing file with the same name.
	fs = new FileStream (file, FileMode.Create, FileAccess.Write);

	// write BOM first
	byte[] buf = {0xFF, 0xFE};
	fs.Write (buf, 0, buf.Length);
}

//**************************************
public void ClosePrint ()
//**************************************
{
	PrintOneLine ("\r\n");

	fs.Close();
}

//**************************************
public void PrintOneLine(string str)
//**************************************
{
	byte[] buf;

	if (str == null)
		buf = System.Text.Encoding.Unicode.GetBytes ("");
	else
		buf = System.Text.Encoding.Unicode.GetBytes (str);

	// CR and LF in UTF-16LE, so the line ending matches the encoding of buf.
	byte[] nextline = {0x0D, 0x00, 0x0A, 0x00};

	fs.Write (buf, 0, buf.Length);
	fs.Write (nextline, 0, nextline.Length);
}

//**************************************
public void CreateTable(ref string[,] Str, bool typ)
//**************************************
{
int rows = System.Convert.ToInt32(Str.GetUpperBound(0)+1);
int cols =  System.Convert.ToInt32(Str.GetUpperBound(1)+1);
int i, j;
string tua = "";
    // Rows with a null or empty first cell are skipped. For example, the row {"a","b","c"} with
    // Semicolon becomes "a;b;c". A separator value other than the three listed puts nothing
    // between cells.
    for (i=0; i < rows;i++)
    {
        if (Str[i, 0] != null)
        if (Str[i, 0] != "")
        {
            // Ei kudota näytön näkymää
            if ((!typ) && (Str[i, 0].Length > 3) && (Str[i, 0].Substring(0, 3) == "<<<"))
                continue;
            
            tua = "";
            for (j=0; j < cols-1;j++)
            {
                tua = tua + Str[i,j];

				switch (@var.setupdocument.ListSeparator)
				{
				case @var.listseparator.Comma:
                	tua = tua + ",";
                	break;
							
				case @var.listseparator.Semicolon:
                	tua = tua + ";";
                	break;

				case @var.listseparator.Tab:
                	tua = tua + "\t";
                	break;
				}
            }
            
            // j equals cols-1 here, so the last cell gets no trailing separator.
            tua = tua + Str[i, j];
            PrintOneLine (tua);
        }
    }
}
}
}
