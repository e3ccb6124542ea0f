using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.TextToSpeech;

/// <summary>
/// Writes a WebVTT captions file for a synthesis: one cue for each text piece, from its first
/// spoken word (the speech marks' "time", in milliseconds) to the end of its audio, each piece
/// shifted by the length of the audio pieces before it.
/// </summary>
internal class CaptionsGenerator
{
    private static readonly int[] Mpeg1Layer3Bitrates = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
    private static readonly int[] Mpeg2Layer3Bitrates = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
    private static readonly int[] Mpeg1SampleRates = { 44100, 48000, 32000 };

    /// <returns>The path of the written .vtt file.</returns>
    public string Generate(IList<string> textPieces, IList<string> jsonSpeeches, IList<string> audioFiles)
    {
        var vtt = new StringBuilder("WEBVTT").AppendLine().AppendLine();
        double offset = 0;
        for (int i = 0; i < textPieces.Count; i++)
        {
            double duration = Mp3DurationSeconds(File.ReadAllBytes(audioFiles[i]));
            double first = FirstMarkSeconds(jsonSpeeches[i]);
            string text = textPieces[i].Trim();
            if (text.Length > 0)
            {
                vtt.Append(Time(offset + Math.Min(first, duration))).Append(" --> ").Append(Time(offset + duration)).AppendLine()
                   .AppendLine(text).AppendLine();
            }

            offset += duration;
        }

        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".vtt");
        File.WriteAllText(path, vtt.ToString());
        return path;
    }

    private static double FirstMarkSeconds(string jsonSpeech)
    {
        // Speech marks come one JSON object a line.
        var times = (jsonSpeech ?? string.Empty)
            .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(line => (double?)JObject.Parse(line)["time"])
            .Where(time => time.HasValue)
            .ToList();
        return times.Count == 0 ? 0 : times.Min().Value / 1000.0;
    }

    /// <summary>Adds up the MPEG audio layer III frames of the file.</summary>
    internal static double Mp3DurationSeconds(byte[] bytes)
    {
        int at = 0;
        if (bytes.Length >= 10 && bytes[0] == 'I' && bytes[1] == 'D' && bytes[2] == '3')
        {
            at = 10 + ((bytes[6] & 0x7F) << 21 | (bytes[7] & 0x7F) << 14 | (bytes[8] & 0x7F) << 7 | (bytes[9] & 0x7F));
        }

        double seconds = 0;
        while (at + 4 <= bytes.Length)
        {
            if (bytes[at] != 0xFF || (bytes[at + 1] & 0xE0) != 0xE0)
            {
                at++;
                continue;
            }

            int version = (bytes[at + 1] >> 3) & 3; // 3: MPEG 1, 2: MPEG 2, 0: MPEG 2.5
            int layer = (bytes[at + 1] >> 1) & 3;   // 1: layer III
            int bitrateIndex = bytes[at + 2] >> 4;
            int rateIndex = (bytes[at + 2] >> 2) & 3;
            if (version == 1 || layer != 1 || bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3)
            {
                at++;
                continue;
            }

            bool mpeg1 = version == 3;
            int sampleRate = Mpeg1SampleRates[rateIndex] / (mpeg1 ? 1 : version == 2 ? 2 : 4);
            int bitrate = (mpeg1 ? Mpeg1Layer3Bitrates : Mpeg2Layer3Bitrates)[bitrateIndex] * 1000;
            int samples = mpeg1 ? 1152 : 576;
            int padding = (bytes[at + 2] >> 1) & 1;
            int length = samples / 8 * bitrate / sampleRate + padding;
            seconds += (double)samples / sampleRate;
            at += Math.Max(length, 1);
        }

        return seconds;
    }

    private static string Time(double seconds) =>
        TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss\.fff", CultureInfo.InvariantCulture);
}
