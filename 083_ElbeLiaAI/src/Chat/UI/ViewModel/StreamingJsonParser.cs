using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ElbeLia.AI.Chat.UI.ViewModel;

/// <summary>
/// Reads string properties out of a tool's JSON arguments while they still stream in. Each chunk is
/// added to the text received so far; a registered top-level property whose string value has grown
/// (or ended) is handed to its callback with the value read so far, unescaped. Property names match
/// ignoring case, so "Message" reads the model's "message".
/// </summary>
internal sealed class StreamingJsonParser
{
    private readonly StringBuilder json = new();
    private readonly Dictionary<string, Action<string>> callbacks = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, string> lastValues = new(StringComparer.OrdinalIgnoreCase);

    public void AddStreamingProperty(string propertyName, Action<string> onValue)
    {
        callbacks[propertyName] = onValue;
    }

    public void AppendJson(string? chunk)
    {
        if (string.IsNullOrEmpty(chunk))
        {
            return;
        }

        json.Append(chunk);
        foreach (var (name, value) in ReadTopLevelStrings(json.ToString()))
        {
            if (!callbacks.TryGetValue(name, out var callback) ||
                (lastValues.TryGetValue(name, out var last) && last == value))
            {
                continue;
            }

            lastValues[name] = value;
            callback(value);
        }
    }

    /// <summary>
    /// The top-level properties whose values are strings, the last one possibly unfinished.
    /// </summary>
    private static IEnumerable<(string Name, string Value)> ReadTopLevelStrings(string text)
    {
        int depth = 0;
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (c == '{' || c == '[')
            {
                depth++;
                i++;
            }
            else if (c == '}' || c == ']')
            {
                depth--;
                i++;
            }
            else if (c == '"')
            {
                string token = ReadString(text, ref i, out bool complete);
                if (!complete)
                {
                    yield break;
                }

                int next = SkipWhitespace(text, i);
                if (depth != 1 || next >= text.Length || text[next] != ':')
                {
                    continue;
                }

                int valueStart = SkipWhitespace(text, next + 1);
                if (valueStart >= text.Length)
                {
                    yield break;
                }

                if (text[valueStart] != '"')
                {
                    i = valueStart;
                    continue;
                }

                i = valueStart;
                string value = ReadString(text, ref i, out _);
                yield return (token, value);
            }
            else
            {
                i++;
            }
        }
    }

    private static int SkipWhitespace(string text, int i)
    {
        while (i < text.Length && char.IsWhiteSpace(text[i]))
        {
            i++;
        }
        return i;
    }

    /// <summary>
    /// Reads the string that starts at the quote at i, leaving i after its closing quote. An
    /// unfinished string (or escape) ends at what has arrived.
    /// </summary>
    private static string ReadString(string text, ref int i, out bool complete)
    {
        var value = new StringBuilder();
        i++;
        while (i < text.Length)
        {
            char c = text[i];
            if (c == '"')
            {
                i++;
                complete = true;
                return value.ToString();
            }

            if (c != '\\')
            {
                value.Append(c);
                i++;
                continue;
            }

            if (i + 1 >= text.Length)
            {
                break;
            }

            char escaped = text[i + 1];
            if (escaped == 'u')
            {
                if (i + 6 > text.Length)
                {
                    break;
                }

                value.Append((char)int.Parse(text.Substring(i + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                i += 6;
                continue;
            }

            value.Append(escaped switch
            {
                'n' => '\n',
                'r' => '\r',
                't' => '\t',
                'b' => '\b',
                'f' => '\f',
                _ => escaped
            });
            i += 2;
        }

        i = text.Length;
        complete = false;
        return value.ToString();
    }
}
