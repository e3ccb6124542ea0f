/*
 * Rewrites markdown so that spaces and '#' inside link destinations starting with "command:" (any
 * case) become %20 and %23, and leaves all other text unchanged. Sanitize scans for each "](" and
 * asks TryGetCommandDestination to find a command destination: an angle-bracketed one runs to the
 * next '>', and a bare one runs to the matching ')' found by FindUnbracketedDestinationEnd. The
 * encoded text from EncodeDestination is spliced into a builder. If nothing needs encoding, the
 * original string instance is returned.
 */
using System;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
    /// <summary>
    /// Percent-encodes spaces and '#' in command link destinations before the markdown is parsed.
    /// </summary>
    internal static class CommandLinkMarkdownSanitizer
    {
        private const string LinkDestinationPrefix = "](";
        private const string CommandScheme = "command:";

        public static string Sanitize(string markdown)
        {
            // Null, empty, or text with no "command:" anywhere is returned as is, before any
            // scanning.
            if (string.IsNullOrEmpty(markdown) ||
                markdown.IndexOf(CommandScheme, StringComparison.OrdinalIgnoreCase) < 0)
                return markdown;

            // The builder stays null until a destination really needs encoding. copyStart marks
            // the first input character not yet copied, and searchStart is where the next "]("
            // search begins.
            System.Text.StringBuilder output = null;
            var copyStart = 0;
            var searchStart = 0;

            while (searchStart < markdown.Length)
            {
                var linkStart = markdown.IndexOf(LinkDestinationPrefix, searchStart, StringComparison.Ordinal);
                if (linkStart < 0)
                    break;

                var destinationStart = linkStart + LinkDestinationPrefix.Length;
                if (!TryGetCommandDestination(
                        markdown, destinationStart, out var destinationLength, out var isAngleBracketed))
                {
                    // Not a command destination: resume right after "](", so a later link in the
                    // same text is still examined.
                    searchStart = destinationStart;
                    continue;
                }

                var originalDestination = markdown.Substring(destinationStart, destinationLength);
                var destination = isAngleBracketed
                    ? originalDestination.Substring(1, originalDestination.Length - 2)
                    : originalDestination;

                if (!NeedsEncoding(destination))
                {
                    searchStart = destinationStart + destinationLength;
                    continue;
                }

                var encodedDestination = EncodeDestination(destination);
                var replacement = isAngleBracketed ? "<" + encodedDestination + ">" : encodedDestination;

                if (output == null)
                    output = new System.Text.StringBuilder(markdown.Length + 8);

                // Copies the untouched text since the last replacement, then the encoded
                // destination; for example, "[x](command:a b)" becomes "[x](command:a%20b)".
                output.Append(markdown, copyStart, destinationStart - copyStart);
                output.Append(replacement);

                copyStart = destinationStart + destinationLength;
                searchStart = copyStart;
            }

            if (output == null)
                return markdown;

            // Appends the tail after the last replaced destination.
            output.Append(markdown, copyStart, markdown.Length - copyStart);
            return output.ToString();
        }

        internal static string EncodeDestination(string destination)
        {
            if (string.IsNullOrEmpty(destination) || !NeedsEncoding(destination))
                return destination;

            // For example, "open file#2" becomes "open%20file%232".
            return destination.Replace(" ", "%20").Replace("#", "%23");
        }

        private static bool NeedsEncoding(string destination)
        {
            return destination.IndexOf(' ') >= 0 || destination.IndexOf('#') >= 0;
        }

        /// <summary>
        /// The returned length includes the brackets in the angle form. For example, for
        /// "&lt;command:x&gt;" closingAngle is destinationStart + 10, so the length is 11.
        /// </summary>
        private static bool TryGetCommandDestination(
            string markdown,
            int destinationStart,
            out int destinationLength,
            out bool isAngleBracketed)
        {
            destinationLength = 0;
            isAngleBracketed = false;

            if (destinationStart >= markdown.Length)
                return false;

            if (markdown[destinationStart] == '<')
            {
                var closingAngle = markdown.IndexOf('>', destinationStart + 1);
                if (closingAngle < 0)
                    return false;

                var innerDestinationLength = closingAngle - destinationStart - 1;
                // The inner text must be at least as long as the scheme and start with it,
                // ignoring case. A '<' with no later '>' was already rejected above.
                if (innerDestinationLength < CommandScheme.Length ||
                    !markdown.AsSpan(destinationStart + 1, innerDestinationLength)
                        .StartsWith(CommandScheme.AsSpan(), StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                isAngleBracketed = true;
                destinationLength = closingAngle - destinationStart + 1;
                return true;
            }

            // The bare form must begin with the scheme right at destinationStart; for example,
            // "](http:...)" is rejected here.
            if (destinationStart + CommandScheme.Length > markdown.Length ||
                !markdown.AsSpan(destinationStart)
                    .StartsWith(CommandScheme.AsSpan(), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var destinationEnd = FindUnbracketedDestinationEnd(markdown, destinationStart);
            if (destinationEnd < 0)
                return false;

            destinationLength = destinationEnd - destinationStart;
            return true;
        }

        /// <summary>
        /// Returns the index of the first ')' not balanced by an earlier '(' from destinationStart,
        /// or -1 if there is none. For example, in "command:f(1))" it is the second ')'. Spaces do
        /// not end the destination, so a bare destination containing spaces is still found whole.
        /// </summary>
        private static int FindUnbracketedDestinationEnd(string markdown, int destinationStart)
        {
            var nestedDepth = 0;

            for (var index = destinationStart; index < markdown.Length; index++)
            {
                var character = markdown[index];

                if (character == '(')
                {
                    nestedDepth++;
                    continue;
                }

                if (character != ')')
                    continue;

                if (nestedDepth == 0)
                    return index;

                nestedDepth--;
            }

            return -1;
        }
    }
}
