/*
 * Computes a token-level diff. Both strings are split into word, whitespace-run and single-symbol
 * tokens, and a longest-common-subsequence table is built over them. A backward walk turns the
 * gaps between matched tokens into replacements of old-text spans. Neighbouring changes separated
 * only by non-alphanumeric old text are then merged. Identical input, an empty side, or too many
 * token pairs short-circuit to no change or one whole-text replacement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zaldaren.Text;

/// <summary>
///     Compares two strings, calculates the difference, and returns it as an array of <see cref="TextChange" />s.
/// </summary>
public static class TextComparer
{
    /// <summary>
    /// Each match is a word run, a whitespace run or one other character, so every input character
    /// falls in exactly one token.
    /// </summary>
    private static readonly Regex WordRegex = new(@"\w+|\s+|[^\w\s]", RegexOptions.Compiled);
    /// <summary>
    /// Keeping the product of token counts at one million bounds the shorter list to 1000 tokens,
    /// so LCS lengths fit the ushort table.
    /// </summary>
    private const long MaxWordComparisons = 1000000;

    /// <summary>
    ///     Gets the differences between two strings as an array of <see cref="TextChange" />s.
    /// </summary>
    /// <param name="oldText">The old text to compare.</param>
    /// <param name="newText">The new text to compare.</param>
    /// <returns>
    ///     An array containing the differences between <paramref name="oldText" /> and <paramref name="newText" />.
    /// </returns>
    public static System.Collections.Generic.IReadOnlyList<TextChange> GetChanges(string oldText, string newText)
    {
        if (oldText == newText)
        {
            return Array.Empty<TextChange>();
        }
        // With one side empty there is nothing to align; an empty new text gives a pure deletion.
        if (oldText.Length == 0 || newText.Length == 0)
        {
            return new[] { new TextChange(0, oldText.Length, newText) };
        }

        var oldWords = WordRegex.Matches(oldText).Cast<Match>().ToArray();
        var newWords = WordRegex.Matches(newText).Cast<Match>().ToArray();
        if ((long)oldWords.Length * newWords.Length > MaxWordComparisons)
        {
            return new[] { new TextChange(0, oldText.Length, newText) }; // Avoid overflow and overload.
        }

        var lcs = BuildLongestCommonSubsequenceTable(oldWords, newWords);

        var changes = new List<TextChange>();
        int oldIndex = oldWords.Length;
        int newIndex = newWords.Length;
        // These marks hold where the last matched token began, so the text from a new match's end
        // up to them is unmatched.
        int currentOldStart = oldText.Length;
        int currentNewStart = newText.Length;

        while (oldIndex > 0 && newIndex > 0)
        {
            var oldWord = oldWords[oldIndex - 1];
            var newWord = newWords[newIndex - 1];

            if (oldWord.Value == newWord.Value)
            {
                int oldMatchEnd = oldWord.Index + oldWord.Length;
                int newMatchEnd = newWord.Index + newWord.Length;

                if (currentOldStart != oldMatchEnd || currentNewStart != newMatchEnd) // Check for trailing changes after matching words.
                {
                    // For old "a b" and new "a c", the space tokens match with ends 2 and 2 while
                    // the marks are 3 and 3, giving TextChange(2, 1, "c").
                    changes.Add(new TextChange(oldMatchEnd, currentOldStart - oldMatchEnd, newText[newMatchEnd..currentNewStart]));
                }

                currentOldStart = oldWord.Index;
                currentNewStart = newWord.Index;
                oldIndex--;
                newIndex--;
            }
            else if (lcs[oldIndex - 1, newIndex] >= lcs[oldIndex, newIndex - 1])
            {
                oldIndex--; // Remove word from old.
            }
            else
            {
                newIndex--; // Add word from new.
            }
        }

        if (currentOldStart != 0 || currentNewStart != 0) // Check for leading changes before matching words.
        {
            changes.Add(new TextChange(0, currentOldStart, newText[..currentNewStart]));
        }

        // Changes were found end-first; reversing gives ascending OldStart order, which the merge
        // needs to read the old text between neighbours.
        changes.Reverse();

        return MergeChangesSeparatedBySpacesOrPunctuation(oldText, changes);
    }

    private static List<TextChange> MergeChangesSeparatedBySpacesOrPunctuation(string oldText, List<TextChange> changes)
    {
        if (changes.Count < 2)
        {
            return changes;
        }

        var merged = new List<TextChange>();
        foreach (var change in changes)
        {
            if (merged.Count == 0)
            {
                merged.Add(change);
                continue;
            }

            var previous = merged[^1];
            int previousEnd = previous.OldStart + previous.OldLength;
            bool separatedByChange = false;
            // Any letter or digit between the previous change's end and this start keeps the two
            // changes apart.
            for (int i = previousEnd; i < change.OldStart; i++)
            {
                if (char.IsLetterOrDigit(oldText[i]))
                {
                    separatedByChange = true;
                    break;
                }
            }
            if (separatedByChange)
            {
                merged.Add(change);
                continue;
            }

            // The untouched separator is copied into the merged NewText, so (0,1,"x") and
            // (2,1,"y") over old "a,b" become (0,3,"x,y").
            string separator = oldText[previousEnd..change.OldStart];
            merged[^1] = new TextChange(
                previous.OldStart,
                change.OldStart + change.OldLength - previous.OldStart,
                previous.NewText + separator + change.NewText);
        }
        return merged;
    }

    private static ushort[,] BuildLongestCommonSubsequenceTable(Match[] oldWords, Match[] newWords)
    {
        // Cell [i, j] holds the LCS length of the first i old and first j new tokens; row and
        // column 0 stay zero.
        var lengths = new ushort[oldWords.Length + 1, newWords.Length + 1];
        for (int i = 1; i <= oldWords.Length; i++)
        {
            for (int j = 1; j <= newWords.Length; j++)
            {
                bool match = oldWords[i - 1].Value == newWords[j - 1].Value;
                lengths[i, j] = (ushort)(match ? lengths[i - 1, j - 1] + 1 : Math.Max(lengths[i - 1, j], lengths[i, j - 1]));
            }
        }
        return lengths;
    }
}
