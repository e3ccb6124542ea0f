using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zaldaren.Design.TextToSpeech;

/// <summary>
/// Joins the MP3 pieces of one synthesis, in order, into one MP3 file. MP3 is a stream of
/// self-contained frames, so the pieces' frames are copied one after another; the ID3v2 tag at the
/// start of each later piece and the ID3v1 tag at the end of each piece are dropped.
/// </summary>
internal class AudioStitcher
{
    private const int Id3V2HeaderLength = 10;
    private const int Id3V1TagLength = 128;

    /// <returns>The joined file; a single piece is returned as it is.</returns>
    public string Stitch(IList<string> audioFiles)
    {
        if (audioFiles == null || audioFiles.Count == 0)
        {
            throw new ArgumentException("No audio to stitch.", nameof(audioFiles));
        }

        if (audioFiles.Count == 1)
        {
            return audioFiles[0];
        }

        string result = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mp3");
        using (var output = File.Create(result))
        {
            for (int i = 0; i < audioFiles.Count; i++)
            {
                byte[] bytes = File.ReadAllBytes(audioFiles[i]);
                int start = i == 0 ? 0 : Id3V2Length(bytes);
                int end = HasId3V1Tag(bytes) ? bytes.Length - Id3V1TagLength : bytes.Length;
                if (end > start)
                {
                    output.Write(bytes, start, end - start);
                }
            }
        }

        return result;
    }

    private static int Id3V2Length(byte[] bytes)
    {
        if (bytes.Length < Id3V2HeaderLength || bytes[0] != 'I' || bytes[1] != 'D' || bytes[2] != '3')
        {
            return 0;
        }

        // The tag size is four 7-bit bytes; a footer (flag bit 4) adds another header's length.
        int size = (bytes[6] & 0x7F) << 21 | (bytes[7] & 0x7F) << 14 | (bytes[8] & 0x7F) << 7 | (bytes[9] & 0x7F);
        int footer = (bytes[5] & 0x10) != 0 ? Id3V2HeaderLength : 0;
        return Math.Min(bytes.Length, Id3V2HeaderLength + size + footer);
    }

    private static bool HasId3V1Tag(byte[] bytes)
    {
        int at = bytes.Length - Id3V1TagLength;
        return at >= 0 && bytes.Skip(at).Take(3).SequenceEqual(new[] { (byte)'T', (byte)'A', (byte)'G' });
    }
}
