using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Zaldaren.Text
{
    /// <summary>
    /// The "=lorem(paragraphs,sentences)" shortcut: typed at the end of a block and followed by a
    /// block break, it is replaced by placeholder text. Missing counts default to 3 paragraphs of
    /// 3 sentences.
    /// </summary>
    internal class DummyText
    {
        private const int DefaultCount = 3;

        private static readonly Regex Trigger = new Regex(@"=lorem\((\d*)(?:,(\d+))?\)\s*$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private static readonly string[] Sentences =
        {
            "Lorem ipsum dolor sit amet, consectetur adipiscing elit.",
            "Sed do eiusmod tempor incididunt ut labore et dolore magna aliqua.",
            "Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat.",
            "Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur.",
            "Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum."
        };

        /// <summary>
        /// When the text ends with the shortcut, replaces the text with the placeholder text and
        /// gives where the shortcut starts in the text and how long it is.
        /// </summary>
        public bool GetDummyText(ref string text, out int start, out int length)
        {
            var match = Trigger.Match(text);
            if (!match.Success)
            {
                start = 0;
                length = 0;
                return false;
            }

            var paragraphs = Count(match.Groups[1]);
            var sentences = Count(match.Groups[2]);
            var sentenceIndex = 0;
            var builder = new StringBuilder();
            for (int p = 0; p < paragraphs; p++)
            {
                if (p > 0)
                {
                    builder.Append(Environment.NewLine);
                }

                builder.Append(string.Join(" ", Enumerable.Range(0, sentences).Select(_ => Sentences[sentenceIndex++ % Sentences.Length])));
            }

            start = match.Index;
            length = match.Length;
            text = builder.ToString();
            return true;
        }

        private static int Count(Group group) =>
            group.Success && group.Value.Length > 0 ? int.Parse(group.Value, CultureInfo.InvariantCulture) : DefaultCount;
    }
}
