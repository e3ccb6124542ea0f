using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using Zaldaren.Runtime.Remoting.MemoryMapping;
using UnmanagedMemoryStream = Zaldaren.Runtime.Remoting.MemoryMapping.UnmanagedMemoryStream;

namespace Zaldaren.Tests.RuntimeRemoting
{
    public sealed class UnmanagedMemoryStreamTests
    {
        /// <summary>A block of process memory, as a mapped view hands it to the stream.</summary>
        private sealed class Block : IUnmanagedMemoryResource, IBufferedResource
        {
            public readonly List<string> Calls = new List<string>();

            public Block(int length, bool canWrite = true)
            {
                BaseAddress = Marshal.AllocHGlobal(length);
                for (var i = 0; i < length; i++)
                    Marshal.WriteByte(BaseAddress, i, (byte)(100 + i));
                Length = (uint)length;
                CanWrite = canWrite;
            }

            public nint BaseAddress { get; }

            public uint Length { get; }

            public bool CanWrite { get; }

            public byte this[int index] => Marshal.ReadByte(BaseAddress, index);

            public void Flush() => Calls.Add("Flush");

            public void Dispose()
            {
                Calls.Add("Dispose");
                Marshal.FreeHGlobal(BaseAddress);
            }
        }

        [Fact]
        public void BytesWrittenAreReadBackFromTheMemory()
        {
            var block = new Block(6);
            var stream = new UnmanagedMemoryStream(block);

            stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
            stream.WriteByte(4);
            Assert.Equal(4, stream.Position);
            Assert.Equal(4, block[3]);

            stream.Seek(0, SeekOrigin.Begin);
            var read = new byte[6];
            Assert.Equal(6, stream.Read(read, 0, 6));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 104, 105 }, read);
            stream.Close();
        }

        [Fact]
        public void ReadingStopsAtTheLengthAndWritingPastItWritesNothing()
        {
            var block = new Block(8);
            var stream = new UnmanagedMemoryStream(block);
            stream.SetLength(4);
            stream.Position = 2;

            var read = new byte[10];
            Assert.Equal(2, stream.Read(read, 0, 10));
            Assert.Equal(0, stream.Read(read, 0, 10));
            Assert.Equal(-1, stream.ReadByte());
            Assert.Throws<ArgumentException>(() => stream.WriteByte(9));

            stream.Position = 3;
            Assert.Throws<ArgumentException>(() => stream.Write(new byte[] { 7, 7 }, 0, 2));
            Assert.Equal(103, block[3]);
            Assert.Equal(3, stream.Position);
            stream.Close();
        }

        [Fact]
        public void SeekingFromTheEndCountsBackWithANegativeOffset()
        {
            var block = new Block(8);
            var stream = new UnmanagedMemoryStream(block);

            Assert.Equal(6, stream.Seek(-2, SeekOrigin.End));
            Assert.Equal(106, stream.ReadByte());
            Assert.Equal(5, stream.Seek(-2, SeekOrigin.Current));
            Assert.Equal(8, stream.Seek(0, SeekOrigin.End));
            Assert.Equal(-1, stream.ReadByte());
            stream.Close();
        }

        [Fact]
        public void TheLengthShrinksAndGrowsBackButNeverPastTheBlock()
        {
            var block = new Block(8);
            var stream = new UnmanagedMemoryStream(block);

            stream.SetLength(2);
            stream.SetLength(8);
            Assert.Throws<ArgumentOutOfRangeException>(() => stream.SetLength(9));
            Assert.Equal(8, stream.Length);
            stream.Close();
        }

        [Fact]
        public void AReadOnlyBlockRefusesWrites()
        {
            var block = new Block(4, canWrite: false);
            var stream = new UnmanagedMemoryStream(block);

            Assert.False(stream.CanWrite);
            Assert.Throws<NotSupportedException>(() => stream.Write(new byte[] { 1 }, 0, 1));
            Assert.Throws<NotSupportedException>(() => stream.WriteByte(1));
            Assert.Equal(100, block[0]);
            stream.Close();
        }

        [Fact]
        public void ClosingFlushesTheBlockBeforeReleasingIt()
        {
            var block = new Block(4);
            var stream = new UnmanagedMemoryStream(block);

            stream.Close();

            Assert.Equal(new[] { "Flush", "Dispose" }, block.Calls);
        }
    }
}
