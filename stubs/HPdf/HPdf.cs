// Stand-in for the libharu .NET binding (HPdfDoc, HPdfPage, HPdfFont, ...): a small wrapper with
// only the members Pdf.cs and src/HPdf/Iso_Hpdf.cs use, each calling Debian's real libharu C API
// ("hpdf.dll" = libhpdf.so, package libhpdf-dev). HPdfXObject and HPdfImage are in Iso_Hpdf.cs.
// Strings go to libharu as UTF-8, and the program's Windows CE paths (\Windows\cour.ttf) are
// handed to the native fopen with '/' separators.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace HPdf
{
    /// <summary>
    /// Only some members are present, but each keeps libharu's value. TITLE stays 5 because the
    /// skipped PRODUCER is 4.
    /// </summary>
    public enum HPdfInfoType
    {
        HPDF_INFO_CREATION_DATE = 0,
        HPDF_INFO_MOD_DATE = 1,
        HPDF_INFO_AUTHOR = 2,
        HPDF_INFO_CREATOR = 3,
        HPDF_INFO_TITLE = 5
    }

    public enum HPdfColorSpace
    {
        HPDF_CS_DEVICE_RGB = 1
    }

    public enum HPdfPageSizes
    {
        /// <summary>
        /// Matches libharu, where LETTER, LEGAL and A3 take 0 to 2.
        /// </summary>
        HPDF_PAGE_SIZE_A4 = 3
    }

    public enum HPdfPageDirection
    {
        HPDF_PAGE_PORTRAIT = 0
    }

    public enum HPdfTextRenderingMode
    {
        HPDF_FILL = 0
    }

    /// <summary>HPDF_Date; ind is a one-byte C char.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct HPdfDate
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minutes;
        public int seconds;
        public char ind;
        public int off_hour;
        public int off_minutes;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HPdfPoint
    {
        public float x;
        public float y;
    }

    internal static class HPdfStr
    {
        /// <summary>NUL-terminated UTF-8 bytes for a const char* parameter.</summary>
        public static byte[] Utf8(string s)
        {
            return s == null ? null : Encoding.UTF8.GetBytes(s + "\0");
        }

        public static byte[] FileName(string s)
        {
            return Utf8(Path.DirectorySeparatorChar == '/' ? s.Replace('\\', '/') : s);
        }
    }

    public class HPdfDoc
    {
        [DllImport("hpdf.dll")]
        private static extern IntPtr HPDF_New(IntPtr user_error_fn, IntPtr user_data);

        [DllImport("hpdf.dll")]
        private static extern void HPDF_FreeDoc(IntPtr pdf);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_SaveToFile(IntPtr pdf, byte[] file_name);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_SetCompressionMode(IntPtr pdf, uint mode);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_SetInfoAttr(IntPtr pdf, HPdfInfoType type, byte[] value);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_SetInfoDateAttr(IntPtr pdf, HPdfInfoType type, HPdfDate value);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_UseUTFEncodings(IntPtr pdf);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_SetCurrentEncoder(IntPtr pdf, byte[] encoding_name);

        [DllImport("hpdf.dll")]
        private static extern IntPtr HPDF_LoadTTFontFromFile(IntPtr pdf, byte[] file_name, int embedding);

        [DllImport("hpdf.dll")]
        private static extern IntPtr HPDF_GetFont(IntPtr pdf, byte[] font_name, byte[] encoding_name);

        [DllImport("hpdf.dll")]
        private static extern IntPtr HPDF_AddPage(IntPtr pdf);

        [DllImport("hpdf.dll")]
        private static extern IntPtr HPDF_LoadRawImageFromFile(IntPtr pdf, byte[] filename, uint width, uint height, HPdfColorSpace color_space);

        private IntPtr hpdf;

        // No error handler: libharu keeps the error code and the failing call returns 0/NULL.
        public HPdfDoc()
        {
            // In libharu's own .NET binding, the constructor passes an error callback that throws
            // and also throws when HPDF_New returns null. This stub does neither. Every wrapper
            // below drops the status that the C call returns, so a failure shows only as a zero
            // handle or missing output.
            hpdf = HPDF_New(IntPtr.Zero, IntPtr.Zero);
        }

        public void FreeDoc()
        {
            HPDF_FreeDoc(hpdf);
        }

        public void SaveToFile(string filename)
        {
            HPDF_SaveToFile(hpdf, HPdfStr.FileName(filename));
        }

        public void SetCompressionMode(uint mode)
        {
            HPDF_SetCompressionMode(hpdf, mode);
        }

        public void SetInfoAttr(HPdfInfoType type, string value)
        {
            HPDF_SetInfoAttr(hpdf, type, HPdfStr.Utf8(value));
        }

        public void SetInfoDateAttr(HPdfInfoType type, HPdfDate value)
        {
            HPDF_SetInfoDateAttr(hpdf, type, value);
        }

        public void UseUTFEncodings()
        {
            HPDF_UseUTFEncodings(hpdf);
        }

        public void SetCurrentEncoder(string encodingName)
        {
            HPDF_SetCurrentEncoder(hpdf, HPdfStr.Utf8(encodingName));
        }

        /// <summary>
        /// Returns the name libharu gives the loaded font (its const char*, without the NUL), for
        /// GetFont; null when loading failed.
        /// </summary>
        public byte[] LoadTTFontFromFile(string filename, bool embedding)
        {
            // libharu's .NET binding returns this name as a string. Here the raw bytes are kept
            // instead, and GetFont adds back the terminating NUL before passing them on.
            IntPtr name = HPDF_LoadTTFontFromFile(hpdf, HPdfStr.FileName(filename), embedding ? 1 : 0);
            if (name == IntPtr.Zero)
            {
                return null;
            }
            int len = 0;
            while (Marshal.ReadByte(name, len) != 0)
            {
                len++;
            }
            byte[] b = new byte[len];
            Marshal.Copy(name, b, 0, len);
            return b;
        }

        public HPdfFont GetFont(byte[] fontName, string encodingName)
        {
            byte[] name = null;
            if (fontName != null)
            {
                name = new byte[fontName.Length + 1];
                Array.Copy(fontName, name, fontName.Length);
            }
            return new HPdfFont(HPDF_GetFont(hpdf, name, HPdfStr.Utf8(encodingName)));
        }

        public HPdfPage AddPage()
        {
            return new HPdfPage(HPDF_AddPage(hpdf));
        }

        public HPdfImage LoadRawImageFromFile(string filename, uint width, uint height, HPdfColorSpace colorSpace)
        {
            return new HPdfImage(HPDF_LoadRawImageFromFile(hpdf, HPdfStr.FileName(filename), width, height, colorSpace));
        }
    }

    public class HPdfFont
    {
        private IntPtr hfont;

        public HPdfFont(IntPtr hfont)
        {
            this.hfont = hfont;
        }

        public IntPtr GetHandle()
        {
            return hfont;
        }
    }

    public class HPdfPage
    {
        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_SetSize(IntPtr page, HPdfPageSizes size, HPdfPageDirection direction);

        [DllImport("hpdf.dll")]
        private static extern float HPDF_Page_GetHeight(IntPtr page);

        [DllImport("hpdf.dll")]
        private static extern float HPDF_Page_GetWidth(IntPtr page);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_SetFontAndSize(IntPtr page, IntPtr font, float size);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_BeginText(IntPtr page);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_EndText(IntPtr page);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_TextOut(IntPtr page, float xpos, float ypos, byte[] text);

        [DllImport("hpdf.dll")]
        private static extern float HPDF_Page_TextWidth(IntPtr page, byte[] text);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_SetLineWidth(IntPtr page, float line_width);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_SetDash(IntPtr page, ushort[] dash_ptn, uint num_param, uint phase);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_SetHorizontalScalling(IntPtr page, float value);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_SetTextRenderingMode(IntPtr page, HPdfTextRenderingMode mode);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_SetRGBStroke(IntPtr page, float r, float g, float b);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_Rectangle(IntPtr page, float x, float y, float width, float height);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_Stroke(IntPtr page);

        [DllImport("hpdf.dll")]
        private static extern uint HPDF_Page_DrawImage(IntPtr page, IntPtr image, float x, float y, float width, float height);

        private IntPtr hpage;

        public HPdfPage(IntPtr hpage)
        {
            this.hpage = hpage;
        }

        public void SetSize(HPdfPageSizes size, HPdfPageDirection direction)
        {
            HPDF_Page_SetSize(hpage, size, direction);
        }

        public float GetHeight()
        {
            return HPDF_Page_GetHeight(hpage);
        }

        public float GetWidth()
        {
            return HPDF_Page_GetWidth(hpage);
        }

        public void SetFontAndSize(HPdfFont font, float size)
        {
            HPDF_Page_SetFontAndSize(hpage, font.GetHandle(), size);
        }

        public void BeginText()
        {
            HPDF_Page_BeginText(hpage);
        }

        public void EndText()
        {
            HPDF_Page_EndText(hpage);
        }

        public void TextOut(float xpos, float ypos, string text)
        {
            HPDF_Page_TextOut(hpage, xpos, ypos, HPdfStr.Utf8(text));
        }

        public float TextWidth(string text)
        {
            return HPDF_Page_TextWidth(hpage, HPdfStr.Utf8(text));
        }

        public void SetLineWidth(float lineWidth)
        {
            HPDF_Page_SetLineWidth(hpage, lineWidth);
        }

        /// <summary>A null pattern clears the dash (solid line).</summary>
        public void SetDash(ushort[] dashPtn, uint phase)
        {
            HPDF_Page_SetDash(hpage, dashPtn, dashPtn == null ? 0 : (uint)dashPtn.Length, phase);
        }

        public void SetHorizontalScalling(float value)
        {
            HPDF_Page_SetHorizontalScalling(hpage, value);
        }

        public void SetTextRenderingMode(HPdfTextRenderingMode mode)
        {
            HPDF_Page_SetTextRenderingMode(hpage, mode);
        }

        public void SetRGBStroke(float r, float g, float b)
        {
            HPDF_Page_SetRGBStroke(hpage, r, g, b);
        }

        public void Rectangle(float x, float y, float width, float height)
        {
            HPDF_Page_Rectangle(hpage, x, y, width, height);
        }

        public void Stroke()
        {
            HPDF_Page_Stroke(hpage);
        }

        public void DrawImage(HPdfImage image, float x, float y, float width, float height)
        {
            HPDF_Page_DrawImage(hpage, image.GetHandle(), x, y, width, height);
        }
    }
}
