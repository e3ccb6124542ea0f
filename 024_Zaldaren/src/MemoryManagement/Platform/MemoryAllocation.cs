/*
 * Wraps a managed byte array pinned through a GCHandle, so its fixed address can be handed out as
 * IntPtr or typed pointers and read or written through UnmanagedMemoryStream. Expand swaps in a
 * larger array and pins it again, so any pointer taken before an expansion no longer refers to the
 * live buffer. Dispose releases the pin.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaldaren.MemoryManagement.Platform
{
    public class MemoryAllocation : IDisposable
    {
        /// <summary>
        /// Length of the currently pinned array, kept in step by Initialize.
        /// </summary>
        private uint currentLength;
        private GCHandle gcHandle;

        public static implicit operator IntPtr(MemoryAllocation a) => a.RawPtr;
        public static unsafe explicit operator byte*(MemoryAllocation a) => (byte*)a.RawPtr;
        public static unsafe explicit operator sbyte*(MemoryAllocation a) => (sbyte*)a.RawPtr;
        public static unsafe explicit operator int*(MemoryAllocation a) => (int*)a.RawPtr;
        public static unsafe explicit operator float*(MemoryAllocation a) => (float*)a.RawPtr;
        public static unsafe explicit operator short*(MemoryAllocation a) => (short*)a.RawPtr;
        public static unsafe explicit operator ushort*(MemoryAllocation a) => (ushort*)a.RawPtr;

        /// <summary>
        /// Returns the address offset by a number of bytes, e.g. a + 4 points at the fifth byte.
        /// </summary>
        public static IntPtr operator +(MemoryAllocation a, int other) => a.RawPtr + other;

        /// <summary>
        /// Valid only while the handle is allocated; after Dispose AddrOfPinnedObject throws
        /// InvalidOperationException.
        /// </summary>
        public virtual IntPtr RawPtr => gcHandle.AddrOfPinnedObject();

        public virtual uint Size => currentLength;

        public MemoryAllocation(uint length)
        {
            Initialize(new byte[length]);
        }

        /// <summary>
        /// A negative length wraps when cast, e.g. -1 becomes 4294967295.
        /// </summary>
        public MemoryAllocation(int length)
            : this((uint)length)
        {
        }

        public virtual void Dispose()
        {
            FreePinnedHandle();
        }

        /// <summary>
        /// The destination must hold at least Size bytes.
        /// </summary>
        public virtual void CopyTo(byte[] destination)
        {
            Read(destination, 0, System.Convert.ToInt32(Size), 0);
        }

        /// <summary>
        /// Growing from 16 to 32 bytes copies the 16 existing bytes and leaves the new 16 zeroed; a
        /// size no larger than the current one does nothing.
        /// </summary>
        public virtual void Expand(uint newSize)
        {
            if (newSize <= currentLength)
                return;

            var data = new byte[newSize];
            Marshal.Copy(RawPtr, data, 0, (int)currentLength);
            Initialize(data);
        }

        public virtual unsafe void Read(byte[] destination, int destinationOffset, int count, int allocationOffset)
        {
            // The stream length is the size remaining after the offset, so a read stops at the end
            // of the buffer.
            using (var ums = new System.IO.UnmanagedMemoryStream(((byte*)RawPtr) + allocationOffset, currentLength - (uint)allocationOffset))
                ums.Read(destination, destinationOffset, count);
        }

        /// <summary>
        /// Length and capacity both equal the bytes left after allocationOffset, so a write longer
        /// than that fails rather than running past the buffer.
        /// </summary>
        public virtual unsafe void Write(
          byte[] buffer,
          int offset,
          int count,
          int allocationOffset)
        {
            using (var ums = new System.IO.UnmanagedMemoryStream(
                pointer: ((byte*)RawPtr) + allocationOffset,
                length: currentLength - (uint)allocationOffset,
                capacity: currentLength - (uint)allocationOffset,
                access: System.IO.FileAccess.Write))
                ums.Write(buffer, offset, count);
        }

        /// <summary>
        /// Reads from the source starting at offset and writes into this allocation starting at
        /// allocationOffset.
        /// </summary>
        public virtual unsafe void Write(
          MemoryAllocation source,
          int offset,
          int count,
          int allocationOffset)
        {
            using (var ums = new System.IO.UnmanagedMemoryStream(
                pointer: ((byte*)RawPtr) + allocationOffset,
                length: currentLength - (uint)allocationOffset,
                capacity: currentLength - (uint)allocationOffset,
                access: System.IO.FileAccess.Write))
            {
                var buffer = new byte[count];
                // Copies count bytes of the source, starting at offset, into a buffer of count
                // bytes.
                source.Read(buffer, 0, count, offset);
                ums.Write(buffer, 0, count);
            }
        }

        /// <summary>
        /// The previous array is unpinned first, so only one array is pinned at a time.
        /// </summary>
        private void Initialize(byte[] data)
        {
            FreePinnedHandle();

            currentLength = (uint)data.Length;
            gcHandle = GCHandle.Alloc(data, type: GCHandleType.Pinned);
        }

        private void FreePinnedHandle()
        {
            if (gcHandle.IsAllocated)
                gcHandle.Free();
        }
    }
}
