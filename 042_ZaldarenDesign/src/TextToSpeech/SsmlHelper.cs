using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Zaldaren.Design.TextToSpeech;

/// <summary>
/// Helpers for narration text that opts in to SSML by being wrapped in speak tags; plain text
/// passes through most members unchanged.
/// </summary>
public static class SsmlHelper
{
    /// <summary>
    /// Two limits: the raw trimmed SSML may hold up to 6000 characters, while the text left after
    /// removing tags may hold up to 3000.
    /// </summary>
    private const int MaxTotalCharacters = 6000;
    private const int MaxBilledCharacters = 3000;
    private const char TagStart = '<';
    private const char TagEnd = '>';
    private const string SsmlOpenTag = "<speak>";
    private const string SsmlCloseTag = "</speak>";

    private const char ReservedCharEscapeStart = '&';
    private const string EscapedLessThan = "&lt;";
    private const string EscapedGreaterThan = "&gt;";

    /// <summary>
    /// Only quote, apostrophe and ampersand are escaped here; angle brackets are left alone because
    /// they delimit tags.
    /// </summary>
    private static readonly Dictionary<char, string> Escapes
      = new()
      {
          { '"', "&quot;" },
          { '\'', "&apos;" },
          { '&', "&amp;" },
      };

    /// <summary>
    /// Returns true if text is wrapped in SSML speak tags
    /// </summary>
    /// <returns>True if SSML</returns>
    public static bool OptedInToSsml(string text)
    {
        // Null, empty or whitespace-only text is never treated as SSML.
        if (string.IsNullOrWhiteSpace(text)) return false;

        var trimmed = text.Trim();
        return trimmed.StartsWith(SsmlOpenTag, System.StringComparison.Ordinal) &&
               trimmed.EndsWith(SsmlCloseTag, System.StringComparison.Ordinal);
    }

    /// <summary>
    /// Escapes reserved chars for ssml o/w just returns text.
    /// Respects placeholders that are subsitituted before speech synthesis flow.
    /// </summary>
    /// <returns>Escaped text</returns>
    public static string EscapeSsml(string text)
    {
        // Plain text is returned untrimmed and unescaped; only SSML is rewritten.
        if (!OptedInToSsml(text)) return text;

        // resolve placeholders to reserved chars before escaping them for api
        text = text.Trim();
        // Existing entities are first turned back into raw characters so that escaping below does
        // not double-escape them, e.g. "&amp;" becomes "&" and then "&amp;" again rather than
        // "&amp;amp;".
        foreach (var escapedChar in Escapes.Keys)
        {
            text = text.Replace(Escapes[escapedChar], escapedChar.ToString(), System.StringComparison.Ordinal);
        }

        // "stateInTag" is true between tags, i.e. inside spoken content, after a '>' and before
        // the next '<'; only that content is escaped, so attribute quotes stay intact.
        var stateInTag = false;
        var builder = new StringBuilder();
        var index = 0;
        foreach (var character in text)
        {
            if (stateInTag)
            {
                if (character is TagStart)
                {
                    builder.Append(character);
                    stateInTag = false;
                }
                else
                {
                    // Ignore when it's an escaped char: `&lt;` or `&gt;`
                    if (character == ReservedCharEscapeStart && index + 4 <= text.Length)
                    {
                        if (text.Substring(index, 4) == EscapedLessThan ||
                            text.Substring(index, 4) == EscapedGreaterThan)
                        {
                            builder.Append(character);
                            index++;
                            continue;
                        }
                    }

                    //within a tag an `<`, `>` etc does not need to be escaped.
                    if (Escapes.TryGetValue(character, out var replacement))
                    {
                        builder.Append(replacement);
                    }
                    else
                    {
                        builder.Append(character);
                    }
                }
            }
            else
            {
                builder.Append(character);
                if (character is TagEnd)
                {
                    stateInTag = true;
                }
            }
            index++;
        }

        return builder.ToString();
    }

    /// <summary>
    /// Removes everything from each '&lt;' to the next '&gt;' and trims the result; an unmatched
    /// '&lt;' drops the rest of the text.
    /// </summary>
    public static string StripSsml(string text, bool unescapeReservedChars = true)
    {
        var state = false;

        // resolve placeholders to reserved chars before stripping tags
        if (unescapeReservedChars)
        {
            foreach (var escapedChar in Escapes.Keys)
            {
                text = text.Replace(Escapes[escapedChar], escapedChar.ToString(), System.StringComparison.Ordinal);
            }
        }

        var builder = new StringBuilder();
        foreach (var character in text)
        {
            if (!state)
            {
                if (character is TagStart)
                {
                    state = true;
                }
                else
                {
                    builder.Append(character);
                }
            }
            else if (character is TagEnd)
            {
                state = false;
            }
        }

        return builder.ToString().Trim();
    }

    /// <summary>
    /// Determines if there are too meany ssml characters which would mean
    /// an audio preview would reject the text for being too long before 
    /// synthesis.
    /// </summary>
    /// <returns>True if ssml text length exceeded</returns>
    public static bool IsTextLengthExceeded(string text)
    {
        if (!OptedInToSsml(text)) return false;

        // The billed length counts escaped spoken text without tags, so "&" counts as five
        // characters ("&amp;").
        return text.Trim().Length > MaxTotalCharacters ||
               StripSsml(EscapeSsml(text), false).Length > MaxBilledCharacters;
    }

    /// <summary>
    /// Captures all of the SSML in a serialized format with counts for telemetry.
    /// Returns a json serialized array of objects like:
    /// [{"t":"<prosody>","c":1}]
    /// </summary>
    /// <returns>JSON string</returns>
    internal static string GetSerializedTagUsages(string text)
    {
        // Non-SSML text yields an empty JSON array "[]".
        var usages = new List<object>();

        if (OptedInToSsml(text))
        {
            var tags = new List<string>();
            // Matches opening and self-closing tags only: the character after '<' must be neither
            // '/' nor whitespace, so closing tags are skipped.
            foreach (Match match in Regex.Matches(text, $"{TagStart}[^/\\s][^<]*{TagEnd}", RegexOptions.Compiled))
            {
                // The outer speak tag is left out because every SSML text has one.
                if (match.Value != SsmlOpenTag) tags.Add(match.Value);
            }
            usages.AddRange(tags
                     .GroupBy(t => t)
                     .Select(g => new { t = g.Key, c = g.Count() }));
        }
        return JsonSerializer.Serialize(usages);
    }
}
