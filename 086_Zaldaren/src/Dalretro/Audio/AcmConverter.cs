using System;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
    /// <summary>
    /// Converts audio data from one wave format to another through an Audio Compression Manager
    /// stream (msacm32), one buffer at a time; the stream keeps what a buffer leaves over for the
    /// next one.
    /// </summary>
    public sealed class AcmConverter
    {
        private IntPtr stream;
        private bool first = true;

        /// <param name="inFormat">The source format (a WAVEFORMATEX block).</param>
        /// <param name="outFormat">The target format.</param>
        /// <param name="realTime">Whether the stream must convert in real time; otherwise any driver may take its time.</param>
        public AcmConverter(IntPtr inFormat, IntPtr outFormat, bool realTime)
        {
            int err = WinApi.acmStreamOpen(out stream, IntPtr.Zero, inFormat, outFormat, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero,
                realTime ? 0 : WinApi.ACM_STREAMOPENF_NONREALTIME);
            Helper.CheckError(err, Helper.acmStreamOpenError);
        }

        /// <summary>Converts one buffer; the result holds the bytes the stream gave for it.</summary>
        public byte[] Convert(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return new byte[0];
            }
            Helper.CheckError(WinApi.acmStreamSize(stream, data.Length, out int outSize, WinApi.ACM_STREAMSIZEF_SOURCE), Helper.convertError);
            IntPtr src = Marshal.AllocHGlobal(data.Length);
            IntPtr dst = Marshal.AllocHGlobal(Math.Max(1, outSize));
            try
            {
                Marshal.Copy(data, 0, src, data.Length);
                var header = new WinApi.AcmStreamHeader
                {
                    cbStruct = Helper.SizeOfAcmStreamHeader,
                    pbSrc = src,
                    cbSrcLength = data.Length,
                    pbDst = dst,
                    cbDstLength = outSize,
                    dwReservedDriver = new int[10],
                };
                Helper.CheckError(WinApi.acmStreamPrepareHeader(stream, ref header, 0), Helper.acmStreamPrepareHeaderError);
                try
                {
                    int flags = WinApi.ACM_STREAMCONVERTF_BLOCKALIGN | (first ? WinApi.ACM_STREAMCONVERTF_START : 0);
                    Helper.CheckError(WinApi.acmStreamConvert(stream, ref header, flags), Helper.transformError);
                    first = false;
                }
                finally
                {
                    WinApi.acmStreamUnprepareHeader(stream, ref header, 0);
                }
                byte[] result = new byte[header.cbDstLengthUsed];
                Marshal.Copy(dst, result, 0, result.Length);
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(src);
                Marshal.FreeHGlobal(dst);
            }
        }

        public void Close()
        {
            if (stream != IntPtr.Zero)
            {
                WinApi.acmStreamClose(stream, 0);
                stream = IntPtr.Zero;
            }
        }
    }
}
