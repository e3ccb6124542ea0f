/*
 * Splits a run's string into consecutive pieces that share one script type, and each piece keeps
 * the run properties alongside its script classification. The constructor runs the lazy splitter
 * once and keeps the result as a list. Each character is classified by fixed Unicode ranges. The
 * run's language code matters only inside the U+2018–U+201F range.
 */
using System.Linq;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Text;

internal class TextOrFieldRun : Runlike
{
    /// <summary>
    /// Holds the pieces in text order. Joining their text gives back the original string, and the
    /// list is empty for null or empty text.
    /// </summary>
    public IReadOnlyList<ScriptTypeRun> ScriptTypeRuns { get; }

    public TextOrFieldRun(RunProperties? runProperties, string text)
        : base(runProperties)
    {
        ScriptTypeRuns = ScriptTypeRunsFromRunText(runProperties, text).ToList();
    }

    /// <summary>
    /// Walks the text once, appends each character to the current piece and emits that piece
    /// whenever the script type changes. For example, "ab", then U+05D0, then "c" gives Latin "ab",
    /// ComplexScript U+05D0 and Latin "c". The first character seeds scriptType, so an empty piece
    /// is never emitted.
    /// </summary>
    private static IEnumerable<ScriptTypeRun> ScriptTypeRunsFromRunText(RunProperties? runProperties, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            yield break;
        }

        string? languageCode = runProperties?.Language?.Nullable();
        string? subString = null;
        ScriptType? scriptType = null;

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            ScriptType scriptType2 = ScriptTypeFromChar(languageCode, c);
            scriptType ??= scriptType2;

            if (scriptType2 != scriptType)
            {
                if (!string.IsNullOrEmpty(subString))
                {
                    yield return new ScriptTypeRun(runProperties!, subString, scriptType!.Value);
                }

                // Starts the new piece empty. The current character is appended just below, so it
                // opens the new piece.
                subString = "";
                scriptType = scriptType2;
            }

            subString += c;
        }

        // Flushes the last piece, because the loop emits a piece only when a change follows it.
        if (!string.IsNullOrEmpty(subString))
        {
            yield return new ScriptTypeRun(runProperties!, subString, scriptType!.Value);
        }
    }

    /// <summary>
    /// Ranges are tested from top to bottom and the first match wins. Any character outside all
    /// listed ranges, including the gaps between them, falls through to EastAsian. A char is one
    /// UTF-16 code unit, so only the U+D835 high surrogate is singled out, and all other surrogates
    /// end up EastAsian.
    /// </summary>
    private static ScriptType ScriptTypeFromChar(string? languageCode, char runChar)
    {
        if (runChar is >= '\0' and <= '\u007f')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\u0080' and <= '¦')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '©' and <= '¯')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '²' and <= '³')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= 'µ' and <= 'Ö')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= 'Ø' and <= 'ö')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= 'ø' and <= '\u058f')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\u0590' and <= '\u074f')
        {
            return ScriptType.ComplexScript;
        }

        if (runChar is >= 'ހ' and <= '\u07bf')
        {
            return ScriptType.ComplexScript;
        }

        if (runChar is >= 'ऀ' and <= '\u109f')
        {
            return ScriptType.ComplexScript;
        }

        if (runChar is >= '\u10a0' and <= '\u10ff')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\u1200' and <= '\u137f')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\u13a0' and <= '\u177f')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\u1d00' and <= '\u1d7f')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= 'Ḁ' and <= '\u1fff')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\u1780' and <= '\u18af')
        {
            return ScriptType.ComplexScript;
        }

        if (runChar is >= '\u2000' and <= '\u200b')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\u200c' and <= '\u200f')
        {
            return ScriptType.ComplexScript;
        }

        // Within U+2010–U+2029, only U+2018–U+201F under one of the listed East Asian language
        // codes gives EastAsian. A null language code is not in the list, so it gives Latin.
        if (runChar is >= '‐' and <= '\u2029')
        {
            List<string> eastAsianLanguages = new List<string> { "ii-CN", "ja-JP", "ko-KR", "zh-CN", "zh-HK", "zh-MO", "zh-SG", "zh-TW" };
            if (runChar is < '\u2018' or > '\u201f' || !eastAsianLanguages.Contains(languageCode!))
            {
                return ScriptType.Latin;
            }

            return ScriptType.EastAsian;
        }

        if (runChar is >= '\u202a' and <= '\u202f')
        {
            return ScriptType.ComplexScript;
        }

        if (runChar is >= '‰' and <= '\u2046')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\u204a' and <= '\u245f')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\u2670' and <= '\u2671')
        {
            return ScriptType.ComplexScript;
        }

        if (runChar is >= '\u27c0' and <= '\u2bff')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\u3099' and <= '\u309a')
        {
            return ScriptType.EastAsian;
        }

        if (runChar == '\ud835')
        {
            return ScriptType.Latin;
        }

        // U+F000–U+F0FF is the only range mapped to Symbol.
        if (runChar is >= '\uf000' and <= '\uf0ff')
        {
            return ScriptType.Symbol;
        }

        if (runChar is >= 'ﬀ' and <= '\ufb17')
        {
            return ScriptType.Latin;
        }

        if (runChar is >= '\ufb1d' and <= '\ufb4f')
        {
            return ScriptType.ComplexScript;
        }

        if (runChar is >= '\ufe50' and <= '\ufe6f')
        {
            return ScriptType.Latin;
        }

        return ScriptType.EastAsian;
    }
}
