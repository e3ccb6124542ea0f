using System;
using System.Collections.Generic;

#nullable enable

namespace ElbeLia.AI.Chat.ContentGeneration;

/// <summary>
/// Tracks unique strings added to it to calculate the cumulative word count
/// </summary>
internal sealed class AiInputChunk
{
    private readonly HashSet<string> strings = [];

    public int WordCount { get; private set; }
    public Guid SlideId { get; private set; }
    public Guid SceneId { get; private set; }
    public string Content => string.Join("\n", strings);

    public AiInputChunk(Guid slideId, Guid sceneId)
    {
        SlideId = slideId;
        SceneId = sceneId;
    }

    public override string ToString() => Content;

    public void AddText(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return;

        // Duplicate text is stored once in the set and its words are counted only once.
        if (strings.Add(text))
            WordCount += GetWordCount(text);
    }

    /// <summary>
    /// Words are runs split on spaces, CR and LF only; tabs do not separate words, so "a\tb" counts
    /// as one.
    /// </summary>
    private static int GetWordCount(string text)
    {
        return SplitText(text).Length;
    }

    private static string[] SplitText(string text)
    {
        return text.Split([' ', '\r', '\n'], StringSplitOptions.RemoveEmptyEntries);
    }
}
