/*
 * Declares an entry point in the native EMFServices.dll and converts a Metafile to a Bitmap
 * through the Bitmap constructor, sized as the metafile.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;


namespace Zaldaren.Drawing
{
    public static class MetafileExtensions
    {
        [DllImport("EMFServices.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern System.IntPtr ConvertEmf(System.IntPtr hMetafile, ref Zaldaren.Runtime.InteropServices.RECT lpRect);

        /// <summary>
        /// Converts an emf to a bitmap
        /// </summary>
        public static Bitmap AsBitmap(this Metafile metaFile)
        {
            return new Bitmap(metaFile);
        }
    }
}
