using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.WordTimings;

/// <summary>
/// The spoken words of a media asset with their start and end, in seconds from the start of the
/// audio, read from what the speech services return: the speech marks of a synthesis, a
/// transcription's items, or the alignment of a generated voice.
/// </summary>
public static class WordTimingExtractor
{
    /// <summary>
    /// Speech marks, one JSON object a line ("time" in milliseconds, "type", "value"), a list for
    /// each synthesized piece in the order of the audio. A word ends where the next one starts; the
    /// last word of a piece ends at its own start. Each piece goes on from the end of the one before.
    /// </summary>
    public static WordTiming[] Extract(IEnumerable<string> jsonSpeeches)
    {
        var result = new List<WordTiming>();
        double offset = 0;
        foreach (var jsonSpeech in jsonSpeeches ?? Enumerable.Empty<string>())
        {
            var marks = (jsonSpeech ?? string.Empty)
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(JObject.Parse)
                .Where(mark => (string)mark["type"] == "word" && mark["time"] != null)
                .Select(mark => (Word: (string)mark["value"] ?? string.Empty, Start: offset + (double)mark["time"] / 1000.0))
                .ToList();

            for (var index = 0; index < marks.Count; index++)
            {
                var end = index + 1 < marks.Count ? marks[index + 1].Start : marks[index].Start;
                result.Add(new WordTiming(marks[index].Word, marks[index].Start, end));
            }

            if (marks.Count > 0)
            {
                offset = marks[marks.Count - 1].Start;
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// The pronounced items of a transcription (punctuation has no timing), each with its most
    /// confident alternative.
    /// </summary>
    internal static WordTiming[] Extract(TranscriptionResponse response) =>
        (response?.Results?.Items ?? new List<TranscriptionItem>())
            .Where(item => item.Type == "pronunciation" && item.Alternatives.Count > 0)
            .Select(item => new WordTiming(
                item.Alternatives.OrderByDescending(alternative => alternative.Confidence).First().Content ?? string.Empty,
                item.StartTime,
                item.EndTime))
            .ToArray();

    /// <summary>
    /// A voice's alignment: its sub-strings with their start and end times. Sub-strings of one
    /// character are joined into words at white space; longer ones are words of their own.
    /// </summary>
    public static WordTiming[] Extract(AiConnectTextToSpeechAlignment alignment)
    {
        var subStrings = alignment?.SubStrings;
        if (subStrings == null || alignment.StartTimes == null || alignment.EndTimes == null)
        {
            return [];
        }

        var count = Math.Min(subStrings.Length, Math.Min(alignment.StartTimes.Length, alignment.EndTimes.Length));
        var characters = subStrings.Take(count).All(subString => (subString ?? string.Empty).Length <= 1);
        var result = new List<WordTiming>();
        string word = null;
        double start = 0, end = 0;
        for (var index = 0; index < count; index++)
        {
            var text = subStrings[index] ?? string.Empty;
            if (string.IsNullOrWhiteSpace(text) || !characters)
            {
                if (word != null)
                {
                    result.Add(new WordTiming(word, start, end));
                    word = null;
                }

                if (!characters && !string.IsNullOrWhiteSpace(text))
                {
                    result.Add(new WordTiming(text.Trim(), alignment.StartTimes[index], alignment.EndTimes[index]));
                }

                continue;
            }

            if (word == null)
            {
                word = text;
                start = alignment.StartTimes[index];
            }
            else
            {
                word += text;
            }

            end = alignment.EndTimes[index];
        }

        if (word != null)
        {
            result.Add(new WordTiming(word, start, end));
        }

        return result.ToArray();
    }
}
