using System;
using System.IO;

namespace Zaldaren.Audio.Design;

/// <summary>
/// Reads an MP3 file's first frame header (after an ID3v2 tag) and its Xing/Info frame count
/// where there is one: channels, sample rate, bit rate (kbit/s), sample count and length (s).
/// Without a frame count the length is worked out from the file size at the first frame's bit rate.
/// </summary>
public sealed class Mp3Header
{
    public long lngFileSize;
    public int intChannels;
    public int intFrequency;
    public int intBitRate;
    public long intSamplesCount;
    public float floatLength;

    private static readonly int[,] BitRates =
    {
        // MPEG-1 layer I, II, III; MPEG-2/2.5 layer I, II/III
        { 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448, 0 },
        { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384, 0 },
        { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 },
        { 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256, 0 },
        { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 },
    };

    private static readonly int[] SampleRates = { 44100, 48000, 32000 };

    public bool ReadMp3Information(string fileName)
    {
        byte[] bytes;
        using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            lngFileSize = stream.Length;
            bytes = new byte[(int)Math.Min(stream.Length, 1 << 20)];
            stream.Read(bytes, 0, bytes.Length);
        }

        var pos = 0;
        if (bytes.Length >= 10 && bytes[0] == 'I' && bytes[1] == 'D' && bytes[2] == '3')
            pos = 10 + ((bytes[6] & 0x7f) << 21 | (bytes[7] & 0x7f) << 14 | (bytes[8] & 0x7f) << 7 | (bytes[9] & 0x7f));

        for (; pos + 4 <= bytes.Length; pos++)
        {
            if (bytes[pos] != 0xff || (bytes[pos + 1] & 0xe0) != 0xe0)
                continue;
            var version = (bytes[pos + 1] >> 3) & 3;   // 0: MPEG-2.5, 2: MPEG-2, 3: MPEG-1
            var layer = (bytes[pos + 1] >> 1) & 3;     // 1: III, 2: II, 3: I
            var bitrateIndex = bytes[pos + 2] >> 4;
            var rateIndex = (bytes[pos + 2] >> 2) & 3;
            if (version == 1 || layer == 0 || bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3)
                continue;

            var mpeg1 = version == 3;
            intBitRate = BitRates[mpeg1 ? 3 - layer : (layer == 3 ? 3 : 4), bitrateIndex];
            intFrequency = SampleRates[rateIndex] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
            intChannels = (bytes[pos + 3] >> 6) == 3 ? 1 : 2;
            var samplesPerFrame = layer == 3 ? 384 : layer == 2 || mpeg1 ? 1152 : 576;

            // The Xing/Info frame follows the side information of the first frame.
            var xing = pos + 4 + (mpeg1 ? (intChannels == 1 ? 17 : 32) : (intChannels == 1 ? 9 : 17));
            if (xing + 12 <= bytes.Length
                && (Tag(bytes, xing, "Xing") || Tag(bytes, xing, "Info")) && (bytes[xing + 7] & 1) != 0)
            {
                long frames = bytes[xing + 8] << 24 | bytes[xing + 9] << 16 | bytes[xing + 10] << 8 | bytes[xing + 11];
                intSamplesCount = frames * samplesPerFrame;
                floatLength = (float)intSamplesCount / intFrequency;
            }
            else
            {
                floatLength = (lngFileSize - pos) * 8f / (intBitRate * 1000f);
                intSamplesCount = (long)(floatLength * intFrequency);
            }
            return true;
        }
        return false;
    }

    private static bool Tag(byte[] bytes, int at, string tag)
    {
        for (var i = 0; i < tag.Length; i++)
            if (bytes[at + i] != tag[i])
                return false;
        return true;
    }
}
