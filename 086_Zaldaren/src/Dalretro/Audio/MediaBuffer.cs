using System;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
    /// <summary>
    /// A buffer in native memory that a DirectX Media Object reads its input from or writes its
    /// output to: loaded from a byte array, read back after processing.
    /// </summary>
    [ComVisible(true)]
    internal sealed class MediaBuffer : WinApi.IMediaBuffer, IDisposable
    {
        private readonly int maxLength;
        private IntPtr buffer;
        private int length;

        public MediaBuffer(int maxLength)
        {
            this.maxLength = maxLength;
            buffer = Marshal.AllocCoTaskMem(Math.Max(maxLength, 1));
        }

        ~MediaBuffer()
        {
            Dispose();
        }

        /// <summary>The number of valid bytes in the buffer.</summary>
        public int Length => length;

        /// <summary>Copies the first count bytes of data into the buffer; they become its content.</summary>
        public void LoadData(byte[] data, int count)
        {
            if (count > maxLength)
                throw new ArgumentOutOfRangeException(nameof(count));
            Marshal.Copy(data, 0, buffer, count);
            length = count;
        }

        /// <summary>Copies the buffer's content into data, starting at offset.</summary>
        public void RetrieveData(byte[] data, int offset)
        {
            Marshal.Copy(buffer, data, offset, length);
        }

        public int SetLength(int cbLength)
        {
            if (cbLength > maxLength)
                return unchecked((int)0x80070057); // E_INVALIDARG
            length = cbLength;
            return 0;
        }

        public int GetMaxLength(out int pcbMaxLength)
        {
            pcbMaxLength = maxLength;
            return 0;
        }

        public int GetBufferAndLength(out IntPtr ppBuffer, out int pcbLength)
        {
            ppBuffer = buffer;
            pcbLength = length;
            return 0;
        }

        public void Dispose()
        {
            if (buffer != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(buffer);
                buffer = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }
    }
}
