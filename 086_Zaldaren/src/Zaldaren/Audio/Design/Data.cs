using System;
using System.IO;

namespace Zaldaren.Audio.Design;

/// <summary>
/// The "data" chunk of a RIFF/WAVE file. Read skips the chunks before it, noting a broadcast
/// extension ("bext") chunk, and leaves the reader at the first sample.
/// </summary>
public sealed class Data
{
    public uint DataSize { get; private set; }

    public long NumSamples { get; private set; }

    public bool Read(BinaryReader reader, ushort bitsPerSample, ref bool hasBextChunk)
    {
        try
        {
            while (true)
            {
                var id = new string(reader.ReadChars(4));
                var size = reader.ReadUInt32();
                if (id.Equals("data", StringComparison.Ordinal))
                {
                    DataSize = size;
                    NumSamples = bitsPerSample >= 8 ? size / (bitsPerSample / 8) : 0;
                    return true;
                }
                if (id.Equals("bext", StringComparison.Ordinal))
                    hasBextChunk = true;
                reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
            }
        }
        catch (EndOfStreamException)
        {
            return false;
        }
    }
}
