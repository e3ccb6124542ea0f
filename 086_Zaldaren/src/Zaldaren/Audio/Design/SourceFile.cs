using System;
using System.IO;
using Zaldaren.Audio.DataModel.Design;

namespace Zaldaren.Audio.Design;

/// <summary>
/// One PCM wave file that the working file's data blocks read samples from, or, made with an empty
/// name and <see cref="SetSilentData"/>, a run of silence. Positions are in bytes from the start of
/// the sample data; samples are mono, 8 or 16 bits.
/// </summary>
public sealed class SourceFile : IDisposable
{
    private FileStream stream;
    private long silentPosition;

    public SourceFile(string filename)
    {
        FileName = filename ?? string.Empty;
        if (FileName.Length == 0)
        {
            AudioProperties = Zaldaren.Audio.DataModel.Design.AudioProperties.Create();
            return;
        }
        AudioProperties = WaveFile.GetAudioPropertes(FileName);
        if (AudioProperties.IsValid && !AudioProperties.IsMp3)
        {
            stream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            SeekFromDataStart(0);
        }
    }

    public string FileName { get; }

    public IAudioProperties AudioProperties { get; }

    private int BytesPerSample => AudioProperties.Bits == 16 ? 2 : 1;

    /// <summary>The read position, in bytes from the start of the sample data.</summary>
    public long Position => stream == null ? silentPosition : stream.Position - AudioProperties.DataStartingPoint;

    public bool EndOfFile => Position >= AudioProperties.DataSize;

    public long CurrentSample
    {
        get => Position / BytesPerSample;
        set => SeekFromDataStart(value * BytesPerSample);
    }

    public void SeekFromDataStart(long offset)
    {
        if (stream == null)
            silentPosition = offset;
        else
            stream.Position = AudioProperties.DataStartingPoint + offset;
    }

    /// <summary>Skips the given number of bytes.</summary>
    public void Step(long bytes) => SeekFromDataStart(Position + bytes);

    /// <summary>Reads up to count bytes, fewer at the end of the data.</summary>
    public byte[] Read(int count)
    {
        var n = (int)Math.Max(0, Math.Min(count, AudioProperties.DataSize - Position));
        var data = new byte[n];
        if (stream == null)
        {
            if (AudioProperties.Bits == 8)
                for (var i = 0; i < n; i++)
                    data[i] = 0x80;
            silentPosition += n;
            return data;
        }
        var read = 0;
        while (read < n)
        {
            var r = stream.Read(data, read, n - read);
            if (r <= 0)
                break;
            read += r;
        }
        return data;
    }

    public short ReadInt16
    {
        get
        {
            var b = Read(2);
            return b.Length == 2 ? BitConverter.ToInt16(b, 0) : (short)0;
        }
    }

    public byte ReadByte
    {
        get
        {
            var b = Read(1);
            return b.Length == 1 ? b[0] : (byte)0x80;
        }
    }

    /// <summary>An 8-bit (unsigned) sample as a short.</summary>
    public short ReadInt8 => ReadByte;

    /// <summary>The lowest and highest sample values (signed for 16 bits, unsigned for 8 bits).</summary>
    public AudioPeaks PeakValues
    {
        get
        {
            var saved = Position;
            SeekFromDataStart(0);
            var peaks = AudioProperties.Bits == 16 ? new AudioPeaks(0, 0) : new AudioPeaks(127, 127);
            while (!EndOfFile)
            {
                var block = Read(65536);
                if (block.Length == 0)
                    break;
                for (var i = 0; i + BytesPerSample <= block.Length; i += BytesPerSample)
                {
                    int v = AudioProperties.Bits == 16 ? BitConverter.ToInt16(block, i) : block[i];
                    peaks.Min = Math.Min(peaks.Min, v);
                    peaks.Max = Math.Max(peaks.Max, v);
                }
            }
            SeekFromDataStart(saved);
            return peaks;
        }
    }

    /// <summary>Makes this a run of silence of the given length in bytes.</summary>
    public void SetSilentData(uint bytes, ushort bitsPerSample, uint samplesPerSecond)
    {
        AudioProperties.IsValid = true;
        AudioProperties.Channels = 1;
        AudioProperties.Bits = bitsPerSample;
        AudioProperties.SamplesPerSecond = samplesPerSecond;
        AudioProperties.DataSize = bytes;
        AudioProperties.DataStartingPoint = 0;
        AudioProperties.SampleCount = bytes / (bitsPerSample == 16 ? 2 : 1);
        silentPosition = 0;
    }

    public void Dispose()
    {
        stream?.Dispose();
        stream = null;
    }
}
