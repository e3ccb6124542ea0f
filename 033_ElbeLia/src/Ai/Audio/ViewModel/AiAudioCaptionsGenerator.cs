using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.WordTimings;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai.Audio.ViewModel;

/// <summary>
/// Writes the WebVTT captions file of a generated clip: a voice's words from its alignment, a few
/// words a cue, or one text over the whole length of a sound effect.
/// </summary>
internal static class AiAudioCaptionsGenerator
{
    private const int WordsPerCue = 8;

    /// <returns>The path of the written .vtt file, or null when the alignment holds no words.</returns>
    public static string Generate(AiConnectTextToSpeechAlignment alignment)
    {
        var words = WordTimingExtractor.Extract(alignment);
        if (words.Length == 0)
        {
            return null;
        }

        var vtt = new StringBuilder("WEBVTT").AppendLine().AppendLine();
        for (var index = 0; index < words.Length; index += WordsPerCue)
        {
            var cue = words.Skip(index).Take(WordsPerCue).ToList();
            AppendCue(vtt, cue[0].Start, cue[cue.Count - 1].End, string.Join(" ", cue.Select(w => w.Word)));
        }

        return Write(vtt);
    }

    public static string Generate(string text, TimeSpan duration)
    {
        var vtt = new StringBuilder("WEBVTT").AppendLine().AppendLine();
        AppendCue(vtt, 0, duration.TotalSeconds, text);
        return Write(vtt);
    }

    private static void AppendCue(StringBuilder vtt, double start, double end, string text) =>
        vtt.Append(Time(start)).Append(" --> ").Append(Time(end)).AppendLine().AppendLine(text).AppendLine();

    private static string Write(StringBuilder vtt)
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".vtt");
        File.WriteAllText(path, vtt.ToString());
        return path;
    }

    private static string Time(double seconds) =>
        TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss\.fff", CultureInfo.InvariantCulture);
}
