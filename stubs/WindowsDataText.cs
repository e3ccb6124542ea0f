// Stand-in for Windows.Data.Text's word breaker (Windows Runtime, which is not here). Only the members
// the reference search calls: the words of a text, as ICU4N's word break iterator finds them for the
// language.
using System.Collections.Generic;
using System.Globalization;
using ICU4N.Text;

namespace Windows.Data.Text
{
    public struct TextSegment
    {
        public uint StartPosition;
        public uint Length;
    }

    public sealed class WordSegment
    {
        internal WordSegment(string text, int start)
        {
            Text = text;
            SourceTextSegment = new TextSegment { StartPosition = (uint)start, Length = (uint)text.Length };
        }

        public string Text { get; }

        public TextSegment SourceTextSegment { get; }
    }

    public sealed class WordsSegmenter
    {
        private readonly CultureInfo culture;

        /// <summary>An unknown or empty language tag segments by the invariant rules.</summary>
        public WordsSegmenter(string language)
        {
            try
            {
                culture = string.IsNullOrEmpty(language) ? CultureInfo.InvariantCulture : new CultureInfo(language);
            }
            catch (CultureNotFoundException)
            {
                culture = CultureInfo.InvariantCulture;
            }
        }

        /// <summary>The words of the text (letters, numbers, kana, ideographs), without spaces and punctuation.</summary>
        public IReadOnlyList<WordSegment> GetTokens(string text)
        {
            var words = new List<WordSegment>();
            if (string.IsNullOrEmpty(text))
            {
                return words;
            }

            BreakIterator iterator = BreakIterator.GetWordInstance(culture);
            iterator.SetText(text);
            int start = iterator.First();
            for (int end = iterator.Next(); end != BreakIterator.Done; start = end, end = iterator.Next())
            {
                if (iterator.RuleStatus >= BreakIterator.WordNoneLimit)
                {
                    words.Add(new WordSegment(text.Substring(start, end - start), start));
                }
            }

            return words;
        }
    }
}
