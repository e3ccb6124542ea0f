using System;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// Image helpers shared by the drawing code.
    /// </summary>
    public static partial class ImagingHelper
    {
        /// <summary>
        /// Writes the metafile's enhanced-metafile (EMF) bytes to the stream. The metafile's handle
        /// is handed over in the process, so the metafile is not usable afterwards.
        /// </summary>
        public static void SaveEmfToStream(this Metafile metafile, Stream stream)
        {
            var handle = metafile.GetHenhmetafile();
            try
            {
                var size = GetEnhMetaFileBits(handle, 0, null);
                var bytes = new byte[size];
                GetEnhMetaFileBits(handle, size, bytes);
                stream.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                DeleteEnhMetaFile(handle);
            }
        }

        [DllImport("gdi32.dll")]
        private static extern uint GetEnhMetaFileBits(IntPtr hemf, uint cbBuffer, [Out] byte[] lpbBuffer);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteEnhMetaFile(IntPtr hemf);
    }
}
