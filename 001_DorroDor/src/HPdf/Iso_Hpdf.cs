/*
 * Wraps native image handles from the hpdf.dll library so the rest of the program can query and
 * change images through methods instead of raw pointers. The base class stores a handle, refuses a
 * zero handle, and exposes it through GetHandle. The image subclass sends each getter and setter
 * to a P/Invoke entry point, always passing the stored handle. No call here releases the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace HPdf
{
    public class HPdfXObject
    {
        /// <summary>
        /// The constructor guarantees this is non-zero, and every native call in the subclass
        /// passes it unchanged.
        /// </summary>
        protected IntPtr hobj;

        public HPdfXObject(IntPtr hobj)
        {
            // A zero handle means the native side produced no object, so rejecting it here keeps a
            // null pointer out of every later native call.
            if (hobj == System.IntPtr.Zero)
            {
                throw new System.Exception("cannot create HPdfImage object.");
            }

            this.hobj = hobj;
        }

        /// <summary>
        /// Returns the raw pointer so another wrapper can pass it to native code, as SetMaskImage
        /// does with its mask image.
        /// </summary>
        public IntPtr GetHandle()
        {
            return this.hobj;
        }
    }

    public class HPdfImage : HPdfXObject
    {
        /// <summary>
        /// Each import binds by entry-point name with default marshalling, so HPdfPoint has to
        /// match the native struct layout for GetSize to return correct values.
        /// </summary>
        [DllImport("hpdf.dll")]
        private static extern HPdfPoint HPDF_Image_GetSize(IntPtr image);

        [DllImport("hpdf.dll")]
        private static extern UInt32 HPDF_Image_GetWidth(IntPtr image);

        [DllImport("hpdf.dll")]
        private static extern UInt32 HPDF_Image_GetHeight(IntPtr image);

        [DllImport("hpdf.dll")]
        private static extern UInt32 HPDF_Image_GetBitsPerComponent(IntPtr image);

        [DllImport("hpdf.dll")]
        private static extern IntPtr HPDF_Image_GetColorSpace(IntPtr image);

        [DllImport("hpdf.dll")]
        private static extern UInt32 HPDF_Image_SetColorMask(IntPtr image, UInt32 rmin, UInt32 rmax, UInt32 gmin, UInt32 gmax, UInt32 bmin, UInt32 bmax);

        [DllImport("hpdf.dll")]
        private static extern void HPDF_Image_SetMaskImage(IntPtr image, IntPtr mask_image, byte[] result);

        public HPdfImage(IntPtr hobj) : base(hobj) { }

        public HPdfPoint GetSize()
        {
            return HPDF_Image_GetSize(this.hobj);
        }

        public UInt32 GetWidth()
        {
            return HPDF_Image_GetWidth(this.hobj);
        }

        public UInt32 GetHeight()
        {
            return HPDF_Image_GetHeight(this.hobj);
        }

        public UInt32 GetBitsPerComponent()
        {
            return HPDF_Image_GetBitsPerComponent(this.hobj);
        }

        /// <summary>
        /// The name returned by the native call is copied into a fresh 128-byte buffer, and the whole buffer is returned,
        /// unused tail bytes included.
        /// </summary>
        public byte[] GetColorSpace()
        {
            byte[] gs = new byte[128];
            IntPtr ptr = HPDF_Image_GetColorSpace(hobj);
            // On a null pointer the buffer is returned still zero-filled instead of throwing.
            if (ptr != IntPtr.Zero)
            {
                // The text is read as ANSI and re-encoded as ASCII, so non-ASCII characters become
                // '?'. Names longer than 128 bytes are cut off by the Math.Min bound.
                byte[] name = System.Text.Encoding.ASCII.GetBytes(Marshal.PtrToStringAnsi(ptr));
                Array.Copy(name, gs, Math.Min(name.Length, gs.Length));
            }
            return gs;
        }

        public void SetColorMask(UInt32 rmin, UInt32 rmax, UInt32 gmin, UInt32 gmax, UInt32 bmin, UInt32 bmax)
        {
            // The status value from the native call is discarded.
            HPDF_Image_SetColorMask(this.hobj, rmin, rmax, gmin, gmax, bmin, bmax);
        }

        public void SetMaskImage(HPdfImage mask_image)
        {
            // A mask_image of null throws at GetHandle before any native call is made. The
            // 128-byte buffer is not read after the call.
            byte[] ret = new byte[128];

            HPDF_Image_SetMaskImage(this.hobj, mask_image.GetHandle(), ret);
        }
    }
}
