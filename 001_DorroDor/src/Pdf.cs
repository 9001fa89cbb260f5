/*
 * Writes a measurement report as an A4 PDF through the HPdf library: text lines, tables built from
 * string grids, and PNG images converted to raw RGB. Almost all state is static (document, font,
 * current page, line counter, page counter, text or graphics mode), so every Pdf instance shares
 * one document. OpenPrint must run first; then PrintOneLine, CreateTable and Graph write content;
 * and ClosePrint writes the last footer, saves and frees the document. Pages are created lazily: a
 * full page gets its footer from PageNumber, MyPdfPage is set to null, and the next NewPage call
 * adds a fresh page. Mode tracks whether a BeginText block is open so that it is opened and closed
 * only once.
 */
using System;
using System.Windows.Forms;
using System.IO;
using HPdf;
using System.Drawing;

namespace DorroDor
{
   class Pdf : Form
   {
        /// <summary>
        /// All vertical spacing is measured in units of this font size: one text line advances 8
        /// points.
        /// </summary>
        private const int PDFFONTSIZE = 8;//Pdf betűméret
        /// <summary>
        /// 8/12, about 0.667; scales the vertical offset of text inside a table cell in InsertRow.
        /// </summary>
        private const float ADJUST_FONT_IN_CELL = (float)(8.0F/12.0F);//Ha benne van, akkor szépen igazítja a képernyőn is, de valamiféle skálázás a Pdf-en

        private const int LEFTMARGO = 32;
        private const int TOPMARGO = 32;
        private const int BOTTOMMARGO = 8;

        /// <summary>
        /// Values for Mode: EMPTYMODE means no text object is open, TEXTMODE means BeginText has
        /// been called without EndText, and GRAPHMODE means the page is set up for stroking.
        /// </summary>
        private const int EMPTYMODE = 0;
        private const int TEXTMODE = 1;
        private const int GRAPHMODE = 2;


        private static HPdfDoc Myhpdf;
        private static HPdfFont MyPdfFont;
        private static int RowPerPage;
        private static HPdfPage MyPdfPage = null;
        /// <summary>
        /// ActLineNumber counts text lines from the top margin of the current page; ActYCoord holds
        /// the matching y coordinate, and the two are kept in step by the conversion methods below.
        /// </summary>
        private static int ActPageNumber, ActLineNumber, Mode = EMPTYMODE;
        private static float ActYCoord;
        private static int PdfHeight, PdfWidth;
        private static int ActGraphNumber;
        private static float RowHeight;
        /// <summary>
        /// Number of table rows already drawn on the current page since the table or page started;
        /// InsertRow uses it to move each row downward.
        /// </summary>
        private static int Row_in_Page;
        /// <summary>
        /// desfile keeps the full output path for saving, and filename_to_pdf keeps only the last
        /// path part, which is printed in every footer.
        /// </summary>
        private string desfile;
        private string filename_to_pdf;
        private static bool VisibleFlag = false;
        /// <summary>
        /// Scratch grid filled by NewTable and drawn by CreateTable1 for one section of a table.
        /// </summary>
        private string[,] SStr;
      
        public Pdf()
     
        {


          }

        /// <summary>
        /// Cuts everything up to each directory separator in turn, so a Windows path
        /// "a\b\report.pdf" leaves "report.pdf" for the footer. A name without a separator is kept
        /// as it is.
        /// </summary>
        private void setfilename(string file)
        {
            desfile = file;
            filename_to_pdf = file;
            int i;
            while (true)
            {
                i = filename_to_pdf.IndexOf(Path.DirectorySeparatorChar);
                if (i < 0)
                    break;
                filename_to_pdf = filename_to_pdf.Substring(i + 1);
            }
        }

        /// <summary>
        /// Must be called before any other output method, because it creates the shared document,
        /// font and first page that all the static helpers use.
        /// </summary>
        public void OpenPrint(string file)
        {
            setfilename(file);

            Myhpdf = new HPdfDoc();
            Myhpdf.SetCompressionMode(15);
            // The creation date comes from GetDateTime, built from the local clock.
            Myhpdf.SetInfoDateAttr(HPdfInfoType.HPDF_INFO_CREATION_DATE, GetDateTime());
            Myhpdf.UseUTFEncodings();

            Myhpdf.SetCurrentEncoder("UTF-8");
            String Title;
            // The title is chosen by the GFast option from the txt strings, followed by the
            // result-file text.
            if (@var.options.GFast == true)
                Title = txt.GetText(txt.COPPERQUALIFIERSTR) + " " + txt.GetText(txt.RESULTFILESTR);
            else
                Title = txt.GetText(txt.CABLEEXPERTSTR) + " " + txt.GetText(txt.RESULTFILESTR);

            Myhpdf.SetInfoAttr(HPdfInfoType.HPDF_INFO_TITLE, Title);
            Myhpdf.SetInfoAttr(HPdfInfoType.HPDF_INFO_AUTHOR, txt.GetText(txt.ELEKTRONIKA_TTESTR));
            if (@var.options.GFast)
                Myhpdf.SetInfoAttr(HPdfInfoType.HPDF_INFO_CREATOR, txt.GetText(txt.CABLEEXPERTSTR));
            else
                Myhpdf.SetInfoAttr(HPdfInfoType.HPDF_INFO_CREATOR, txt.GetText(txt.COPPERQUALIFIERSTR));
            
        
            // A TrueType font is read from the given path, and GetFont uses it with the UTF-8
            // encoder set just above, so the txt strings can contain non-ASCII characters.
            byte[] buff = Myhpdf.LoadTTFontFromFile("\\Windows\\cour.ttf", true);
            MyPdfFont = Myhpdf.GetFont(buff, "UTF-8");
       
            MyPdfPage = null;
            ActPageNumber = 1;
            ActLineNumber = 0;
            ActLineNumber_to_ActYCoord();

            // The first page is added directly rather than through NewPage, so the size, font and
            // RowPerPage are set up the same way here.
            MyPdfPage = Myhpdf.AddPage();
            MyPdfPage.SetSize(HPdfPageSizes.HPDF_PAGE_SIZE_A4, HPdfPageDirection.HPDF_PAGE_PORTRAIT);

            PdfHeight = (int)MyPdfPage.GetHeight();
            PdfWidth = (int)MyPdfPage.GetWidth();

            MyPdfPage.SetFontAndSize(MyPdfFont, (float)PDFFONTSIZE);

            // Usable text lines per page. For example, with a page height of 841 points:
            // 841/8=105, minus 32/8=4, minus 8/8=1, minus 1 gives 99 lines.
            RowPerPage = PdfHeight / PDFFONTSIZE - TOPMARGO / PDFFONTSIZE - BOTTOMMARGO / PDFFONTSIZE - 1;
            Mode = EMPTYMODE;
        }
   
        /// <summary>
        /// If the current page has content, it still lacks its footer, so PageNumber writes one
        /// before the document is saved to desfile and released.
        /// </summary>
        public void ClosePrint()
        {
            if (ActLineNumber != 0)
                PageNumber();


            Myhpdf.SetInfoDateAttr(HPdfInfoType.HPDF_INFO_MOD_DATE, GetDateTime());
            Myhpdf.SaveToFile (desfile); 
            
            Myhpdf.FreeDoc ();
            Mode = EMPTYMODE;
        }

        private static void ActLineNumber_to_ActYCoord()
        {
            ActYCoord = PdfHeight - TOPMARGO - ((float)(ActLineNumber) * PDFFONTSIZE) - PDFFONTSIZE;
        }

        /// <summary>
        /// Inverse of ActLineNumber_to_ActYCoord; the integer cast rounds toward zero, so a y
        /// between two line positions counts as the line above it.
        /// </summary>
        private static void ActYCoord_to_ActLineNumber()
        {
            ActLineNumber = (int)(((PdfHeight - TOPMARGO - PDFFONTSIZE) - ActYCoord) / PDFFONTSIZE);
        }

       //HIBÁS A PDF STEMPLIJE, ezért a rendarzernek adom az időt!
        private HPdfDate GetDateTime()
        {
            // Filled field by field from DateTime.Now, with the zone offset set to zero.
            HPdfDate d;

            System.DateTime dt = DateTime.Now;

            d.year = dt.Year;
            d.month = dt.Month;
            d.day = dt.Day;
            d.hour = dt.Hour;
            d.minutes = dt.Minute;
            d.seconds = dt.Second;
            d.ind = ' ';
            d.off_hour = 0;
            d.off_minutes = 0;
            return d;
        }
        
        /// <summary>
        /// Prints at the left margin, on the baseline of the next free line.
        /// </summary>
        public void PrintOneLine(string pstr)
        {            
            PrintOneLine(LEFTMARGO, PdfHeight - TOPMARGO - ActLineNumber * PDFFONTSIZE, pstr);
        }

        /// <summary>
        /// An empty or null string is replaced with a space, so an empty line still advances the
        /// line counter.
        /// </summary>
        private void PrintOneLine(int X, int Y, string pstr)
        {
            if (pstr == null || pstr == "")
                pstr = " ";

            int x = X;
            int y = Y;

            // If the previous line finished a page, NewPage creates a new one and returns 1, and
            // the passed coordinates are replaced with the top-left of the new page.
            if (NewPage() == 1)             //Settext mode inside !!!
            {
                x = LEFTMARGO;
                y = PdfHeight - TOPMARGO;
            }

            StartTextMode();

            MyPdfPage.TextOut(x, y, pstr);
            ActLineNumber++;
            ActLineNumber_to_ActYCoord();

            // When the page is full, PageNumber writes the footer inside the text object that is
            // still open and closes it, so EndText below must be skipped; nulling the page makes
            // the next call create a new one.
            if (ActLineNumber == RowPerPage)
            {
                PageNumber();
                MyPdfPage = null;
                return;
            }

            MyPdfPage.EndText();
            Mode = EMPTYMODE;

        }
   

        /// <summary>
        /// Returns 1 only when a page was actually added; an existing page is left alone and 0 is
        /// returned. A new page restarts the line count and recomputes RowPerPage from its height.
        /// </summary>
        public static int NewPage()
        {
            if (MyPdfPage == null)
            {
                MyPdfPage = Myhpdf.AddPage();
                MyPdfPage.SetSize(HPdfPageSizes.HPDF_PAGE_SIZE_A4, HPdfPageDirection.HPDF_PAGE_PORTRAIT);

                PdfHeight = (int)MyPdfPage.GetHeight();
                PdfWidth = (int)MyPdfPage.GetWidth();

                MyPdfPage.SetFontAndSize(MyPdfFont, (float)PDFFONTSIZE);

                ActLineNumber = 0;
                ActLineNumber_to_ActYCoord();
                RowPerPage = PdfHeight / PDFFONTSIZE - TOPMARGO / PDFFONTSIZE - BOTTOMMARGO / PDFFONTSIZE - 1;
                Mode = EMPTYMODE;

                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Writes the file name at the bottom left and the page label right-aligned, ending at the
        /// left margin width from the right edge. It increments the page counter and resets the
        /// line count, but leaves MyPdfPage set, so callers null it themselves to force a new page.
        /// </summary>
        private void PageNumber()
        {
            StartTextMode();
            MyPdfPage.TextOut(LEFTMARGO, BOTTOMMARGO, filename_to_pdf);
            string str1 = txt.GetText(txt.PAGESTR) + " " + ActPageNumber.ToString();
            MyPdfPage.TextOut(PdfWidth - (long)(MyPdfPage.TextWidth(str1)) - LEFTMARGO, BOTTOMMARGO, str1);
            MyPdfPage.EndText();
            ActPageNumber++;
            Mode = EMPTYMODE;
            ActLineNumber = 0;

        }

        /// <summary>
        /// Creates a page if none exists and opens a text object only if one is not already open,
        /// so repeated calls do not nest BeginText.
        /// </summary>
        private static void StartTextMode()
        {
            if (Mode == GRAPHMODE || Mode == EMPTYMODE)
            {
                if (MyPdfPage == null)
                    NewPage();
            }

            if (Mode != TEXTMODE)
            {
                MyPdfPage.BeginText();
                MyPdfPage.SetFontAndSize(MyPdfFont, PDFFONTSIZE);
                Mode = TEXTMODE;
            }
        }

        /// <summary>
        /// Resets line width, dash pattern, horizontal scaling and text rendering before rectangles
        /// are stroked, so settings left over from text output do not affect them.
        /// </summary>
        private static void StartGraphMode()
        {
            if (Mode == TEXTMODE || Mode == EMPTYMODE)
            {
                if (MyPdfPage == null)
                    NewPage();
            }
            
            MyPdfPage.SetLineWidth((float)0.1);               /* set the line width */
            MyPdfPage.SetDash(null, 0);                              /* clear dash pattern */
            MyPdfPage.SetHorizontalScalling(100F);
            MyPdfPage.SetTextRenderingMode(HPdfTextRenderingMode.HPDF_FILL);
            Mode = GRAPHMODE;
       }

        /// <summary>
        /// Copies rows start to ActRow-1 into SStr, which has ActRow rows. The rows before start
        /// stay null, so CreateTable1 skips them. With ActRow 0, SStr is left unchanged.
        /// </summary>
        private  void NewTable (ref string[,] Str,int start, int ActRow, int ColNumber)
        {
            if (ActRow > 0)
            {
                SStr = new string[ActRow, ColNumber];
                for (int I = start; I < ActRow; I++)
                    for (int J = 0; J < ColNumber; J++)
                        SStr[I, J] = Str[I, J];
            }
        }
        
        /// <summary>
        /// Str's first dimension indexes table rows and its second dimension indexes cells,
        /// although the local names say otherwise. A row whose first cell is null or empty is
        /// skipped entirely.
        /// </summary>
        private void CreateTable1(ref string[,] Str, bool PageNew, int Align, bool Visible)
        {
            float yy;
            int ActRow,J; 
            int Columnumber = Str.GetUpperBound(0)+1;
            int RowNumber = Str.GetUpperBound(1) + 1;
            string[] CellStr = new string[RowNumber];

            if (PageNew)
            {
                if (MyPdfPage != null)
                {
                    PageNumber();
                    MyPdfPage = null;
                }

                NewPage();
            }
            else 
                if (MyPdfPage == null)
                    NewPage();

            VisibleFlag=Visible;
            RowHeight = SetRowHeight();
            Row_in_Page = 0;

            for (ActRow = 0; ActRow < Columnumber; ActRow++)
            {
                if (Str[ActRow, 0] != null)
                    if (Str[ActRow, 0] != "")
                    {
                        for (J = 0; J < RowNumber; J++)
                        {

                            
                            CellStr[J] = Str[ActRow, J];
                        }
                        // InsertRow places rows relative to the saved ActYCoord (the table top)
                        // using Row_in_Page. Its return value, minus three rows, is converted only
                        // to update ActLineNumber, and then ActYCoord is restored so the next row
                        // is measured from the same top.
                        yy = ActYCoord;
                        ActYCoord = InsertRow(ref CellStr, Align) - 3 * RowHeight;
                        ActYCoord_to_ActLineNumber();
                        ActYCoord = yy;
                        Row_in_Page++;
                        // When the table reaches the last usable line, the page gets its footer
                        // and the next rows start at the top of a new page with Row_in_Page reset.
                        if (ActLineNumber >= RowPerPage)
                        {
                            PageNumber();
                            MyPdfPage = null;
                            NewPage();
                            RowHeight = SetRowHeight();
                            Row_in_Page = 0;
                            ActLineNumber_to_ActYCoord();
                        }
                    }
            }

            // After the table, ActYCoord is set from the line counter, so later text or pictures
            // continue below the last row.
            ActLineNumber_to_ActYCoord();
        }
        

        /// <summary>
        /// Splits Str at marker rows whose first cell starts with "&lt;&lt;&lt;". "&lt;&lt;&lt;NEW
        /// PAGE" forces a page break, and any other marker longer than three characters inserts a
        /// picture with Insert_Pic. The rows between markers are drawn as separate tables. For
        /// example, rows {A, "&lt;&lt;&lt;NEW PAGE", B} draw A, start a new page, then draw B.
        /// </summary>
        public void CreateTable(ref string[,] Str,bool PageNew,int Align, bool Visible)
        
        {
            int start, Role;
            bool NewPageflag;
            int Columnumber = Str.GetUpperBound(0) + 1;
            int RowNumber1 = Str.GetUpperBound(1) + 1;


            // NewPageflag ends up true on every path, so CreateTable1 is always called with
            // PageNew false and continues on the page prepared here.
            if (PageNew)
            {
                if (MyPdfPage != null)
                {
                    PageNumber();
                    MyPdfPage = null;
                }

                NewPage();
                NewPageflag = true;
            }
            else 
                if (MyPdfPage == null) {
                    NewPage();
                    NewPageflag = true;
                }
                else
                    NewPageflag = !PageNew;

            VisibleFlag = Visible;
            RowHeight = SetRowHeight();
            Row_in_Page = 0;


            start = 0;
            while (true)
            {
                // Searches from start for the next marker row; if none is found, Role ends equal
                // to the row count.
                for (Role = start; Role < Columnumber; Role++)
                {
                    if (Str[Role, 0] != null)
                        if (Str[Role, 0] != "")
                            if (Str[Role, 0] == "<<<NEW PAGE" || (Str[Role, 0].Length > 3 && Str[Role, 0].Substring(0, 3) == "<<<"))
                                break;
                }
                if (Role != Columnumber)
                {
                    if (Str[Role, 0] == "<<<NEW PAGE") 
                    {
                        if (Role > start)
                        {
                            NewTable(ref Str, start, Role, RowNumber1);
                            CreateTable1(ref SStr, !NewPageflag, Align, Visible);
                        }
                        // A page break is made only if rows were drawn on the current page, so a
                        // marker directly after a fresh page does not leave an empty page.
                        if (Row_in_Page != 0)
                        {
                            PageNumber();
                            MyPdfPage = null;
                            NewPage();
                            RowHeight = SetRowHeight();
                            Row_in_Page = 0;
                            ActLineNumber_to_ActYCoord();
                            NewPageflag = true;
                        }
                        if (Role == Columnumber)
                            return;
                        start = Role + 1;
                        continue;
                    }
                    if ( Str[Role, 0].Length > 3 && Str[Role, 0].Substring(0, 3) == "<<<")
                    {
                        if (Role > start)
                        {
                            NewTable(ref Str, start, Role, RowNumber1);
                            CreateTable1(ref SStr, !NewPageflag, Align, Visible);
                        }
                        // Insert_Pic works with ActYCoord, which CreateTable1 has just placed
                        // below the drawn rows, and Row_in_Page is reset so the rows that follow
                        // start just below the picture.
                        Insert_Pic(Str[Role, 0]);
                        Row_in_Page = 0;
                        if (Role == Columnumber)
                            return;
                        start = Role + 1;
                        continue;
                    }
                }
                // No marker remains: the rest of the rows are drawn. If the last row was a marker,
                // start equals the row count and an all-null grid is passed, which draws nothing.
                NewTable(ref Str, start, Role, RowNumber1);
                CreateTable1(ref SStr, !NewPageflag, Align, Visible);

                if (Role == Columnumber)
                    break;
                start = Role + 1;

            }

        } 
             

 
        /// <summary>
        /// Visible tables get black borders and 12-point rows; otherwise borders are stroked in
        /// white and rows are 8 points high, the same as plain text lines.
        /// </summary>
        private float SetRowHeight()
        {
            if (VisibleFlag)
            {
                //Kitöltött lett a menete, feketék a címek és a celláknak a keretei is
                MyPdfPage.SetRGBStroke(0f, 0f, 0f); //3*float, black
                RowHeight = (PDFFONTSIZE + 4);
            }
            else
            {
                //Itt csak a tartalom fekete és a táblázat alapból fehér, a szürke marad
                MyPdfPage.SetRGBStroke(1f, 1f, 1f);// 3*float, white
                RowHeight = (PDFFONTSIZE);
            }
            return RowHeight;
 
        }
        /// <summary>
        /// Draws one row of equal-width cells and returns the text baseline of the last cell. Cell
        /// width is integer division: for page width 595 and 4 cells, (595-32-2)/4 = 140.
        /// </summary>
        private float InsertRow(ref string[] CellStr, int Align)
        {
            float w;
            float x = 0;
            float y = 0;
            float tmpTextWidth;
            float yy = 0;
            float scale;
               
            int j;
            int CellNumber = CellStr.Length;
            int CellWidth = (PdfWidth-LEFTMARGO - 2) / CellNumber;

            for (j = 0; j < CellNumber; j++)
            {
                StartGraphMode();
                w = LEFTMARGO + (j * CellWidth); 
                // Each row lies one RowHeight below the previous one, counted from the table top
                // stored in ActYCoord.
                y = ActYCoord - Row_in_Page * RowHeight;

                
                MyPdfPage.Rectangle(w, y, CellWidth, RowHeight);
                MyPdfPage.Stroke();
                Mode = EMPTYMODE;


                // The text is padded with a space on each side, and the padded width is used both
                // for alignment and for scaling. Any other Align value keeps the text at the left
                // edge of the cell.
                string stemp = " " + CellStr[j] +" ";
                tmpTextWidth = (float)MyPdfPage.TextWidth(stemp);
                x = (int)w;
                switch (Align)
                {
                    case Const.CENTER_ALIGNMENT:
                        x += (int)((CellWidth - tmpTextWidth) / 2.0F); 
                        break;
                    case Const.RIGHT_ALIGNMENT:
                        x += (int)(CellWidth - tmpTextWidth);
                        break;
                }
                
                // Text wider than 75% of the cell is squeezed horizontally: for a cell of 140 and
                // a text width of 210, 0.75*140*100/210 = 50, so 50% scaling is used. Short text
                // gives a value above 100 and is capped at 100.
                scale = (float)Math.Ceiling(0.75 * CellWidth * 100 / tmpTextWidth);
                if (scale > 100F)
                    scale = 100F;
                // Baseline offset within the cell: visible rows use (12-8)*0.667, giving about
                // 2.7, and invisible rows use 8*0.667, about 5.3; both are truncated to whole
                // points.
                if (VisibleFlag)
                    yy = (int) (y + (RowHeight - PDFFONTSIZE)*ADJUST_FONT_IN_CELL);
                else
                    yy = (int)(y + PDFFONTSIZE * ADJUST_FONT_IN_CELL);

             
                // Scaling is set before the text object is opened and reset to 100 after it, so
                // the next cell and the borders start from normal width.
                MyPdfPage.SetHorizontalScalling(scale);
                StartTextMode();
                MyPdfPage.TextOut (x, yy, stemp);
                MyPdfPage.EndText();
                Mode = EMPTYMODE;
                MyPdfPage.SetHorizontalScalling(100F);
              }

            return yy;
        }

        /// <summary>
        /// Places every PNG from the temporary folder into the PDF, two per page, oldest first. A
        /// page that is not exactly full gets its footer first.
        /// </summary>
        public void Graph()
        {
            if (ActLineNumber != RowPerPage)
                PageNumber();

            int i;
            DirectoryInfo di = new DirectoryInfo(Path.GetTempPath());
            FileInfo[] rgFiles = di.GetFiles("*.png");

            if (rgFiles == null || rgFiles.Length == 0)
                return; 
            

            //Érdekes, de így is működik!
            Array.Sort(rgFiles, delegate(FileInfo x, FileInfo y)
            {
                return StringComparer.OrdinalIgnoreCase.Compare(x.CreationTime, y.CreationTime); });
            ActGraphNumber = 0;

            for (i = 0; i < rgFiles.Length; i++)
            {
                // ActGraphNumber alternates between 1 and 0. At 1 a new page is started and its
                // footer is written at once, and the image goes in the upper half; at 0 the next
                // image goes at the bottom of the same page.
                if (ActGraphNumber == 0)
                {
                    ActGraphNumber = 1;
                    MyPdfPage = null;
                    NewPage();
                    PageNumber();
                }
                else
                    ActGraphNumber = 0;
                LoadGraphFile(Path.GetTempPath() + rgFiles[i].Name);
             
            }
        }

        /// <summary>
        /// The PNG is converted to a .raw file next to it, loaded as an RGB raw image at the
        /// bitmap's size, and drawn at full text width with the aspect ratio kept: an 800x600 image
        /// on a 595-wide page becomes 531 by 531*600/800 = 398. The raw file is deleted afterwards.
        /// </summary>
        private void LoadGraphFile(string png_filename)
        {
            int x;
            int y;
            int width;
            int height;

            string raw_filename = Path.Combine(Path.GetDirectoryName(png_filename), Path.GetFileNameWithoutExtension(png_filename)) + ".raw";
  
            TransferConvert.Convert_Png_To_Raw(png_filename, raw_filename);

            Bitmap MyBitmap = new Bitmap(png_filename);
            HPdfImage graphimage = Myhpdf.LoadRawImageFromFile(raw_filename, (uint)MyBitmap.Width, (uint)MyBitmap.Height, HPdfColorSpace.HPDF_CS_DEVICE_RGB);
            x = LEFTMARGO;
            // PDF coordinates start at the bottom, so ActGraphNumber 1 gives a bottom edge at half
            // the page height plus the margin (upper half), and 0 gives the bottom margin.
            y = ActGraphNumber * PdfHeight / 2 + TOPMARGO;
            width = PdfWidth - 2 * LEFTMARGO;
            height = (int)(((float)(width) * MyBitmap.Height) / MyBitmap.Width);
            MyPdfPage.DrawImage(graphimage, x,  y, width, height);
            File.Delete(raw_filename);
            MyBitmap.Dispose();
            TransferCommonMenu.picprinted(png_filename);
        }

        /// <summary>
        /// Same drawing steps as the other overload but at a y chosen by the caller; the picprinted
        /// call and the PNG deletion are left to Insert_Pic.
        /// </summary>
        private void LoadGraphFile(string png_filename, int y)
        {
            int x;



            int width;
            int height;

            string raw_filename = Path.Combine(Path.GetDirectoryName(png_filename), Path.GetFileNameWithoutExtension(png_filename)) + ".raw";

            TransferConvert.Convert_Png_To_Raw(png_filename, raw_filename);

            Bitmap MyBitmap = new Bitmap(png_filename);
            HPdfImage graphimage = Myhpdf.LoadRawImageFromFile(raw_filename, (uint)MyBitmap.Width, (uint)MyBitmap.Height, HPdfColorSpace.HPDF_CS_DEVICE_RGB);
            x = LEFTMARGO;
            width = PdfWidth - 2 * LEFTMARGO;
            height = (int)(((float)(width) * MyBitmap.Height) / MyBitmap.Width);
            MyPdfPage.DrawImage(graphimage, x, y, width, height);
            File.Delete(raw_filename);
            MyBitmap.Dispose();
        }

        /// <summary>
        /// Resolves a picture marker to a PNG file and places it so that a picture never crosses
        /// the page bottom. The bitmap is opened first only to compute the height it will have at
        /// full text width.
        /// </summary>
        private void Insert_Pic(string str)
        {
            string png_filename = TransferCommonMenu.getpicname(str);
            if (png_filename == "")
                return;

            int png_height;
            int starty;
            Bitmap MyBitmap = new Bitmap(png_filename);
            int width = PdfWidth - 2 * LEFTMARGO;
            png_height= (int)(((float)(width) * MyBitmap.Height) / MyBitmap.Width);
            MyBitmap.Dispose();
            // If the space below the current position minus one row and the picture height would
            // leave less than four rows, the picture goes to the upper half of a new page.
            if ((ActYCoord - RowHeight - png_height) < 4.0F * RowHeight)
            {
               
                PageNumber();
                MyPdfPage = null;
                NewPage();
                RowHeight = SetRowHeight();
                Row_in_Page = 0;
                ActLineNumber_to_ActYCoord();
                starty = PdfHeight/2+ TOPMARGO;
            }
            else
                if (ActYCoord == (PdfHeight - TOPMARGO - PDFFONTSIZE))
                    starty = PdfHeight / 2 + TOPMARGO;
                else
                {
                    // This value is exactly what the end of this method leaves after an upper-half
                    // picture, so a second picture in a row goes to the bottom margin.
                    if (ActYCoord == (PdfHeight / 2 + TOPMARGO - 3.0F * RowHeight))
                        starty = TOPMARGO;
                    else
                        starty = (int)(ActYCoord - png_height + RowHeight);

                }
            LoadGraphFile(png_filename, starty);
            TransferCommonMenu.picprinted(png_filename);
            File.Delete(png_filename);
            // starty is the picture's bottom edge; content continues three rows below it.
            ActYCoord = (float)(starty - 3.0F * RowHeight);
            MyBitmap = null;

        }
    }
       
       
        
}
