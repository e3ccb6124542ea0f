/*
 * Splits text into pieces near MaxTextLength characters, starting with the coarsest separator. The
 * loop visits pieces by index. A piece over the limit is split at line breaks, then periods,
 * semicolons, commas and spaces, each step only if the piece is still too long. Following pieces
 * are then merged into it while their combined length stays under the limit. Each separator stays
 * at the end of the piece it closes. A run of text with none of these separators can stay longer
 * than the limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.TextToSpeech;

public static class TextSplitter
{
    public const int MaxTextLength = 1024;

    public static IEnumerable<string> SplitText(string text)
    {
        List<string> textPieces = new[] { text }.ToList();

        for (int i = 0; i < textPieces.Count; i++)
        {
            DecomposeLongText(textPieces, i, "\r\n");
            DecomposeLongText(textPieces, i, '\n');
            DecomposeLongText(textPieces, i, '.');
            DecomposeLongText(textPieces, i, ';');
            DecomposeLongText(textPieces, i, ',');
            DecomposeLongText(textPieces, i, ' ');
            RecomposeShortText(textPieces, i);
        }
        return textPieces;
    }

    private static void RecomposeShortText(List<string> textPieces, int i)
    {
        // The merge uses a strict less-than. For example, pieces of 600 and 400 characters merge
        // into 1000, but 600 and 500 stay apart.
        while (i + 1 < textPieces.Count && (textPieces[i].Length + textPieces[i + 1].Length) < MaxTextLength)
        {
            textPieces[i] += textPieces[i + 1];
            textPieces.RemoveAt(i + 1);
        }
    }

    private static void DecomposeLongText(List<string> textPieces, int i, char separator) => DecomposeLongText(textPieces, i, separator.ToString());

    private static void DecomposeLongText(List<string> textPieces, int i, string separator)
    {
        if (textPieces[i].Length > MaxTextLength)
        {
            string overLongText = textPieces[i];
            // A trailing separator makes Split yield an empty last element, which is dropped.
            // "a.b." gives "a." and "b.", while "a.b" gives "a." and "b" after the last piece is
            // trimmed.
            bool notDecomposable = overLongText.EndsWith(separator, StringComparison.Ordinal);
            string[] pieces = overLongText.Split(new[] { separator }, StringSplitOptions.None)
                .SkipLast(notDecomposable ? 1 : 0)
                .Select(t => (t + separator)).ToArray();
            if (!notDecomposable)
            {
                pieces[^1] = pieces[^1].TrimEnd(separator);
            }

            textPieces.RemoveAt(i);
            // The list is replaced in place, so index i now points at the first sub-piece, which
            // later separators in SplitText can split further.
            textPieces.InsertRange(i, pieces);
        }
    }

    /// <summary>
    /// Removes from the last occurrence of value and is only applied when the string ends with it.
    /// </summary>
    public static string TrimEnd(this string source, string value) => source.EndsWith(value, StringComparison.Ordinal) ? source.Remove(source.LastIndexOf(value)) : source;
}
