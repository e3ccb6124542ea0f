/*
 * Collects the distinct non-blank text strings of one slide, tagged with its slide and scene ids,
 * and keeps a running word count; Content joins the stored strings with newlines.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;

namespace ElbeLia.Ai.Export;

[SupportedOSPlatform("windows")]
internal sealed class AiInputChunk
{
    public int WordCount { get; private set; }
    public Guid SlideId { get; private set; }
    public Guid SceneId { get; private set; }

    public string Content => string.Join("\n", strings);

    /// <summary>
    /// A HashSet does not promise enumeration order, so the line order in Content is not guaranteed
    /// to follow the order of AddText calls.
    /// </summary>
    private readonly HashSet<string> strings = [];

    public AiInputChunk(Guid slideId, Guid sceneId)
    {
        SlideId = slideId;
        SceneId = sceneId;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        return Content;
    }

    public void AddText(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return;
        }
        // Duplicate text is stored once in the set and its words are counted only once.
        if (strings.Add(text))
        {
            WordCount += GetWordCount(text);
        }
    }

    private static int GetWordCount(string text)
    {
        return SplitText(text).Length;
    }

    private static string[] SplitText(string text)
    {
        char[] delimiters = [' ', '\r', '\n'];
        // Empty entries are dropped, so "a  b\r\n" counts 2 words; tabs are not delimiters and do
        // not separate words.
        return text.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
    }
}
