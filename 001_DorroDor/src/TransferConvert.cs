/*
 * Recolours every PNG in the temp folder through a fixed colour table and adds a silver one-pixel
 * border. Separately, it dumps a PNG's 24-bit pixels to a headerless raw file in R, G, B byte
 * order. bwconvert lists the temp PNGs and runs Change_Color on each, which maps pixels, calls
 * CreateFrame and overwrites the same file. Convert_Png_To_Raw copies locked pixel memory, row
 * padding included, and Change_RGB swaps the outer bytes of each triple before writing. The static
 * bm, rawdata, fs and bw fields hold Convert_Png_To_Raw's working objects between its steps.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace DorroDor
{
    class TransferConvert
    {
        private struct Color1Str
        {
            public byte R;
            public byte G;
            public byte B;

            public Color1Str(byte inR, byte inG, byte inB)
            {
                R = inR;
                G = inG;
                B = inB;
            }
        }

        /// <summary>
        /// One table row: a pixel whose R, G and B equal fromColor is replaced by toColor, and
        /// alpha is not compared.
        /// </summary>
        private struct ColorStr
        {
            public Color1Str fromColor;
            public Color1Str toColor;

            public ColorStr(byte R1, byte G1, byte B1, byte R2, byte G2, byte B2)
            {
                fromColor = new Color1Str(R1, G1, B1);
                toColor = new Color1Str(R2, G2, B2);
            }

            public ColorStr(Color color1, Color color2)
            {
                fromColor = new Color1Str(color1.R, color1.G, color1.B);
                toColor = new Color1Str(color2.R, color2.G, color2.B);
            }
        }

        /// <summary>
        /// Rows are searched top to bottom and the first match wins, so order matters. LightGray
        /// becomes DarkGray and DarkGray becomes LightGray in one pass without swapping back. A
        /// pixel matching WHITECOLOR becomes Black by row three and is not then turned Gainsboro by
        /// the Color.Black row.
        /// </summary>
        private static ColorStr[] ccs = new ColorStr[]
        {
            new ColorStr(Const.BGCOLOR, Color.White),
            new ColorStr(Const.ALWAYSWHITE, Color.FromArgb(245, 245, 245)),
            new ColorStr(Const.WHITECOLOR, Color.Black),
            new ColorStr(Color.Blue, Color.Black),
            new ColorStr(Const.BUTTONCOLOR, Color.DarkGray),
            new ColorStr(Const.FBUTTONCOLOR, Color.Gainsboro),
            new ColorStr(Const.HEADBGCOLOR, Color.Gainsboro),
            new ColorStr(Const.SCALEWHITE, Color.DimGray),
            new ColorStr(Const.HEADFONTCOLOR, Color.DarkSlateGray),
            new ColorStr(Const.INVERZFORECOLOR, Color.Black),
            new ColorStr(Const.REDCOLOR, Color.Gray),
            new ColorStr(Color.Red, Color.Gray),
            new ColorStr(Const.REDLABELCOLOR, Color.Gray),
            new ColorStr(Color.Yellow, Color.LightGray),
            new ColorStr(Color.FromArgb(0x00, 0xFF, 0x00), Color.DarkGray),
            new ColorStr(Color.LightGreen, Color.Silver),
            new ColorStr(Color.Black, Color.Gainsboro),
            new ColorStr(Color.LightGray, Color.DarkGray),
            new ColorStr(Color.DarkGray, Color.LightGray),
            new ColorStr(Color.FromArgb(0xFF, 0x14, 0x93), Color.Gray)
        };

        static Bitmap bm;
        static byte[] rawdata;
        static FileStream fs;
        static BinaryWriter bw;

        /// <summary>
        /// Returns at once when the temp folder holds no PNG. Otherwise each file, newest first, is
        /// recoloured in place independently of the others.
        /// </summary>
        public static void bwconvert()
        {
            int i;
            FileInfo[] fi = null;
            DirectoryInfo d = new DirectoryInfo(Path.GetTempPath());
            fi = d.GetFiles("*.png");
            if (fi == null || fi.Length == 0)
            {
                return;
            }
            Array.Sort(fi, delegate(FileInfo x, FileInfo y)
            {
                return StringComparer.OrdinalIgnoreCase.Compare(y.CreationTime, x.CreationTime);
            });
            for (i = 0; i < fi.Length; i++)
            {
                Change_Color(Path.GetTempPath() + fi[i].Name);
            }
        }

        private static void Change_Color(string png_filename)
        {
            int X, Y, i;
            Bitmap bmp;
            // The loaded image is copied and the source disposed, which releases the file so Save
            // can overwrite the same path.
            using (Bitmap src = new Bitmap(png_filename))
            {
                bmp = new Bitmap(src);
            }
            int W = bmp.Width;
            int H = bmp.Height;

            Rectangle R = new Rectangle(0, 0, W, H);
            // Locking as Format24bppRgb gives 3 bytes per pixel stored B, G, R, with each row
            // padded out to Stride bytes.
            BitmapData BmpData =
              bmp.LockBits(R, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            IntPtr Scan = BmpData.Scan0;

            int Count = W * H * 3;
            int Stride = BmpData.Stride;
            int byteW = W * 3;
            int StridePos = Stride - byteW;
            // Count ends as H * Stride. Example: W 10 gives 30 pixel bytes per row, and with a
            // Stride of 32 the padding is 2, so H 5 gives 150 + 10 = 160 = 5 * 32.
            Count += H * StridePos;

            byte[] Data = new byte[Count];
            System.Runtime.InteropServices.Marshal.Copy(Scan, Data, 0, Count);
            byte[,,] rgbData = new byte[W, H, 3];
            int DataPos = 0;
            for (Y = 0; Y < H; Y++)
            {
                for (X = 0; X < W; X++)
                {
                    // The byte at +2 is red and the one at +0 is blue, so rgbData holds R, G, B in
                    // index order; DataPos skips the padding after each row.
                    rgbData[X, Y, 0] = Data[DataPos + 2];
                    rgbData[X, Y, 1] = Data[DataPos + 1];
                    rgbData[X, Y, 2] = Data[DataPos];
                    DataPos += 3;
                }
                DataPos += StridePos;
            }

            for (Y = 0; Y < H; Y++)
            {
                for (X = 0; X < W; X++)
                {
                    for (i = 0; i < ccs.Length; i++)
                    {
                        if (rgbData[X, Y, 0] == ccs[i].fromColor.R &&
                            rgbData[X, Y, 1] == ccs[i].fromColor.G &&
                            rgbData[X, Y, 2] == ccs[i].fromColor.B)
                        {
                            rgbData[X, Y, 0] = ccs[i].toColor.R;
                            rgbData[X, Y, 1] = ccs[i].toColor.G;
                            rgbData[X, Y, 2] = ccs[i].toColor.B;
                            break;
                        }
                    }
                }
            }

            // The mapped values go back in the same B, G, R layout with the same padding skipped,
            // so padding bytes keep their copied values.
            DataPos = 0;
            for (Y = 0; Y < H; Y++)
            {
                for (X = 0; X < W; X++)
                {
                    Data[DataPos + 2] = rgbData[X, Y, 0];
                    Data[DataPos + 1] = rgbData[X, Y, 1];
                    Data[DataPos] = rgbData[X, Y, 2];
                    DataPos += 3;
                }
                DataPos += StridePos;
            }

            System.Runtime.InteropServices.Marshal.Copy(Data, 0, Scan, Count);
            bmp.UnlockBits(BmpData);

            // The frame is drawn after UnlockBits, because SetPixel fails on a bitmap whose bits
            // are still locked.
            CreateFrame(bmp, Color.Silver);
            bmp.Save(png_filename, System.Drawing.Imaging.ImageFormat.Png);
            bmp.Dispose();
        }


        /// <summary>
        /// Paints the outermost row and column on every side, which needs a width and height of at
        /// least 1.
        /// </summary>
        private static void CreateFrame(Bitmap bmp, Color color)
        {
            for (int i = 0; i < bmp.Width; i++)
            {
                bmp.SetPixel(i, 0, color);
                bmp.SetPixel(i, bmp.Height - 1, color);
            }
            for (int i = 0; i < bmp.Height; i++)
            {
                bmp.SetPixel(0, i, color);
                bmp.SetPixel(bmp.Width - 1, i, color);
            }
        }

        /// <summary>
        /// The output is exactly Stride * Height bytes, padding included, with no size or header,
        /// so a reader must already know the dimensions and stride.
        /// </summary>
        public static void Convert_Png_To_Raw(string png_filename, string raw_filename)
        {
            bm = new Bitmap(png_filename);
            BitmapData bmpData = bm.LockBits(new Rectangle(0, 0, bm.Width, bm.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            IntPtr ptr = bmpData.Scan0;
            int bytes = bmpData.Stride * bmpData.Height;
            rawdata = new byte[bytes];
            Marshal.Copy(ptr, rawdata, 0, bytes);
            bm.UnlockBits(bmpData);
            bm.Dispose();
            Change_RGB(ref rawdata);
            using (fs = new FileStream(raw_filename, FileMode.Create))
            {
                using (bw = new BinaryWriter(fs))
                {
                    bw.Write(rawdata);
                    bw.Flush();
                }
            }
        }


        /// <summary>
        /// Example: bytes 10, 20, 30 become 30, 20, 10, turning the B, G, R memory order into R, G,
        /// B while the middle byte stays put.
        /// </summary>
        private static void Change_RGB(ref byte[] data)
        {
            byte temp;
            for (int i = 0; i < data.Length; i = i + 3)
            {
                temp = data[i];
                data[i] = data[i + 2];
                data[i + 2] = temp;
            }
        }

    }
 }
