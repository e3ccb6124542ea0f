using System;
using System.Buffers.Binary;

namespace Zaldaren.Utility
{
    /// <summary>
    /// Reads little-endian integers at a byte offset of a span, as binary file formats lay them out.
    /// </summary>
    public static class SpanExtensions
    {
        public static uint ReadUInt32LittleEndian(this ReadOnlySpan<byte> source, int offset) =>
            BinaryPrimitives.ReadUInt32LittleEndian(source.Slice(offset, sizeof(uint)));

        public static uint ReadUInt32LittleEndian(this ReadOnlySpan<byte> source) =>
            BinaryPrimitives.ReadUInt32LittleEndian(source);

        /// <summary>
        /// Reads at the offset and moves the offset past the value read.
        /// </summary>
        public static uint ReadUInt32LittleEndian(this ReadOnlySpan<byte> source, ref int offset)
        {
            var value = BinaryPrimitives.ReadUInt32LittleEndian(source.Slice(offset, sizeof(uint)));
            offset += sizeof(uint);
            return value;
        }

        /// <summary>
        /// Reads at the offset and moves the offset past the value read.
        /// </summary>
        public static int ReadInt32LittleEndian(this ReadOnlySpan<byte> source, ref int offset)
        {
            var value = BinaryPrimitives.ReadInt32LittleEndian(source.Slice(offset, sizeof(int)));
            offset += sizeof(int);
            return value;
        }

        public static ulong ReadUInt64LittleEndian(this ReadOnlySpan<byte> source, int offset) =>
            BinaryPrimitives.ReadUInt64LittleEndian(source.Slice(offset, sizeof(ulong)));
    }
}
