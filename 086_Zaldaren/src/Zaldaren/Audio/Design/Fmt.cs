using System;
using System.IO;

namespace Zaldaren.Audio.Design;

/// <summary>
/// The "fmt " chunk of a RIFF/WAVE file. Read skips the chunks before it and reads only PCM
/// formats; the reader is left after the chunk.
/// </summary>
public sealed class Fmt
{
    public ushort Channels { get; private set; }

    public uint SamplesPerSec { get; private set; }

    public uint AvgBytesPerSec { get; private set; }

    public ushort BlockAlign { get; private set; }

    public ushort BitsPerSample { get; private set; }

    public bool Read(BinaryReader reader)
    {
        try
        {
            while (true)
            {
                var id = new string(reader.ReadChars(4));
                var size = reader.ReadUInt32();
                if (!id.Equals("fmt ", StringComparison.Ordinal))
                {
                    // Chunks are word aligned: an odd size has a pad byte.
                    reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
                    continue;
                }
                var tag = reader.ReadUInt16();
                Channels = reader.ReadUInt16();
                SamplesPerSec = reader.ReadUInt32();
                AvgBytesPerSec = reader.ReadUInt32();
                BlockAlign = reader.ReadUInt16();
                BitsPerSample = reader.ReadUInt16();
                reader.BaseStream.Seek(size - 16 + (size & 1), SeekOrigin.Current);
                return tag == 1 && size >= 16;
            }
        }
        catch (EndOfStreamException)
        {
            return false;
        }
    }
}
