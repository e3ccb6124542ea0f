/*
 * Builds a navigate link tag from a slide base's UniqueKey, with the label sanitized for inline
 * markdown and a null label treated as empty.
 */
using System.Globalization;
using Zaldaren.Design;
using ElbeLia.AI.Chat.Tools.Variables;

namespace ElbeLia.AI.Chat.Tools.Navigation;

internal static class NavigateLinkMarkdownBuilder
{
    public static string ForSlideBase(ISlideBase slideBase, string label)
    {
        return string.Format(
            CultureInfo.InvariantCulture,
            "<link command=\"{0}\" id=\"{1}\">{2}</link>",
            "navigate",
            slideBase.UniqueKey,
            VariableMarkdownSanitizer.SanitizeForMarkdownInline(label ?? string.Empty));
    }
}
