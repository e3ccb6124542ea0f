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

        public static ulong ReadUInt64LittleEndian(this ReadOnlySpan<byte> source, int offset) =>
            BinaryPrimitives.ReadUInt64LittleEndian(source.Slice(offset, sizeof(ulong)));
    }
}
