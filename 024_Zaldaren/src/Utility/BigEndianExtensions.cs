using System;
using System.Buffers.Binary;
using System.IO;

namespace Zaldaren.Utility;

/// <summary>
/// Big-endian reads and writes on byte spans and binary writers, as font tables hold their
/// numbers. The forms taking "ref offset" move the offset past what they read or wrote.
/// </summary>
public static class BigEndianExtensions
{
    public static ushort ReadUInt16BigEndian(this ReadOnlySpan<byte> data, int offset) =>
        BinaryPrimitives.ReadUInt16BigEndian(data.Slice(offset));

    public static uint ReadUInt32BigEndian(this ReadOnlySpan<byte> data, int offset) =>
        BinaryPrimitives.ReadUInt32BigEndian(data.Slice(offset));

    public static ushort ReadUInt16BigEndian(this ReadOnlySpan<byte> data, ref int offset)
    {
        var value = BinaryPrimitives.ReadUInt16BigEndian(data.Slice(offset));
        offset += sizeof(ushort);
        return value;
    }

    public static uint ReadUInt32BigEndian(this ReadOnlySpan<byte> data, ref int offset)
    {
        var value = BinaryPrimitives.ReadUInt32BigEndian(data.Slice(offset));
        offset += sizeof(uint);
        return value;
    }

    public static ushort ReadUInt16BigEndian(this Span<byte> data, int offset) =>
        ((ReadOnlySpan<byte>)data).ReadUInt16BigEndian(offset);

    public static uint ReadUInt32BigEndian(this Span<byte> data, int offset) =>
        ((ReadOnlySpan<byte>)data).ReadUInt32BigEndian(offset);

    public static ushort ReadUInt16BigEndian(this Span<byte> data, ref int offset) =>
        ((ReadOnlySpan<byte>)data).ReadUInt16BigEndian(ref offset);

    public static uint ReadUInt32BigEndian(this Span<byte> data, ref int offset) =>
        ((ReadOnlySpan<byte>)data).ReadUInt32BigEndian(ref offset);

    public static void WriteUInt16BigEndian(this Span<byte> data, ushort value, int offset) =>
        BinaryPrimitives.WriteUInt16BigEndian(data.Slice(offset), value);

    public static void WriteUInt32BigEndian(this Span<byte> data, uint value, int offset) =>
        BinaryPrimitives.WriteUInt32BigEndian(data.Slice(offset), value);

    public static void WriteUInt16BigEndian(this Span<byte> data, ushort value, ref int offset)
    {
        BinaryPrimitives.WriteUInt16BigEndian(data.Slice(offset), value);
        offset += sizeof(ushort);
    }

    public static void WriteInt16BigEndian(this Span<byte> data, short value, ref int offset)
    {
        BinaryPrimitives.WriteInt16BigEndian(data.Slice(offset), value);
        offset += sizeof(short);
    }

    public static void WriteUInt32BigEndian(this Span<byte> data, uint value, ref int offset)
    {
        BinaryPrimitives.WriteUInt32BigEndian(data.Slice(offset), value);
        offset += sizeof(uint);
    }

    public static void WriteUInt16BigEndian(this BinaryWriter writer, ushort value)
    {
        Span<byte> bytes = stackalloc byte[sizeof(ushort)];
        BinaryPrimitives.WriteUInt16BigEndian(bytes, value);
        writer.Write(bytes.ToArray());
    }

    public static void WriteUInt32BigEndian(this BinaryWriter writer, uint value)
    {
        Span<byte> bytes = stackalloc byte[sizeof(uint)];
        BinaryPrimitives.WriteUInt32BigEndian(bytes, value);
        writer.Write(bytes.ToArray());
    }
}
