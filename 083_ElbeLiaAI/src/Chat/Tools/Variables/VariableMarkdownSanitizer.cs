using System.Text;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal static class VariableMarkdownSanitizer
{
    /// <summary>
    /// Inserts a zero-width space before characters that would otherwise start markdown inline syntax. Avoid backslash escapes here:
    /// assistant markdown uses Markdig <c>leaf-inline</c>, and a backslash before an emphasis marker (for example in a variable named
    /// <c>total*</c>) can leave an unclosed emphasis delimiter and drop following navigation links in the bubble.
    /// </summary>
    internal static string SanitizeForMarkdownInline(string text)
    {
        // Null and empty both map to an empty string, so callers may pass null.
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        // The four extra characters are only an initial capacity guess; each marked character adds
        // one.
        var sb = new StringBuilder(text.Length + 4);
        foreach (var c in text)
        {
            // A zero-width space before these characters stops them from opening emphasis, code or
            // link syntax while leaving the visible text unchanged.
            if (c is '*' or '_' or '`' or '[')
            {
                sb.Append('\u200B');
            }

            sb.Append(c);
        }

        return sb.ToString();
    }

    /// <summary>
    /// The inline form with the label's brackets escaped, since a bracket inside a link label would end or nest the link.
    /// </summary>
    internal static string SanitizeForMarkdownLinkLabel(string text) =>
        SanitizeForMarkdownInline(text).Replace("[", "\\[").Replace("]", "\\]");
}
