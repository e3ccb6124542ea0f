/*
 * Writes integers in big-endian order by swapping their bytes before BinaryWriter writes them
 * little-endian. Disposal only flushes the writer and never disposes it, so the wrapped stream
 * stays open.
 */
using System.Buffers.Binary;
using System.IO;
using System.Text;
using Zaldaren.Utility;

namespace Zaldaren.Player.Fonts;

internal sealed class FontWriter : DisposableBase
{
    private readonly BinaryWriter writer;

    public FontWriter(Stream stream)
    {
        writer = new BinaryWriter(stream, Encoding.UTF8);
    }

    public void Write(ushort value)
    {
        writer.Write(BinaryPrimitives.ReverseEndianness(value));
    }

    public void Write(short value)
    {
        writer.Write(BinaryPrimitives.ReverseEndianness(value));
    }

    public void Write(uint value)
    {
        writer.Write(BinaryPrimitives.ReverseEndianness(value));
    }

    protected override void DisposeManagedResources()
    {
        writer.Flush();
    }

    protected override void DisposeUnmanagedResources()
    {
    }
}
