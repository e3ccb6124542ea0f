/*
 * Turns captured search text into one line: carriage returns are removed, surrounding newlines are
 * trimmed, and inner lines are joined by single spaces with blank lines dropped. The instance form
 * wraps a StringBuilder and cleans its contents lazily, only once.
 */
using System;
using System.Text;

namespace Zaldaren.Design.Publish
{
    public sealed class PlayerSearchStringCleaner
    {
        private string cleanedString;
        private readonly StringBuilder rawStringBuilder;

        /// <summary>
        /// Computed on first read and then cached, so text appended to the builder afterwards is
        /// not reflected.
        /// </summary>
        public string Cleaned
        {
            get
            {
                return cleanedString ??= CleanSearchString();
            }
        }

        public PlayerSearchStringCleaner(StringBuilder rawStringBuilder)
        {
            this.rawStringBuilder = rawStringBuilder;
        }


        /// <summary>
        /// For example, a\r\n\r\nb\n loses its carriage returns, trims to a\n\nb and joins its
        /// non-empty lines as a b. Spaces and tabs are kept. Text with no inner newline comes back
        /// as the same instance when nothing was trimmed.
        /// </summary>
        public static string Clean(string rawString)
        {
            rawString = rawString.Replace("\r", "", StringComparison.Ordinal);
            ReadOnlySpan<char> trimmed = rawString.AsSpan().Trim('\n');

            if (trimmed.Contains('\n') == false)
            {
                return trimmed.Length == rawString.Length ? rawString : trimmed.ToString();
            }

            var sb = new StringBuilder(trimmed.Length);

            foreach (Range lineRange in trimmed.Split('\n'))
            {
                ReadOnlySpan<char> line = trimmed[lineRange];
                if (line.IsEmpty)
                {
                    continue;
                }

                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }

                sb.Append(line);
            }

            return sb.ToString();
        }

        private string CleanSearchString()
        {
            return rawStringBuilder.Length <= 0 ? string.Empty : Clean(rawStringBuilder.ToString());
        }
    }
}
