using System.Text.RegularExpressions;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
	internal static class MarkdownInlineElementPatterns
    {
        /// <summary>
        /// Matches any inline <c>&lt;element-name ...attrs...&gt;content&lt;/element-name&gt;</c> (or self-closing
        /// <c>&lt;element-name .../&gt;</c>) element, e.g. <c>&lt;link command="open-url" url="..."&gt;Visit us&lt;/link&gt;</c>.
        /// Named capture groups: <c>name</c> (tag name), <c>attrs</c> (raw attribute string), <c>content</c> (inner
        /// content, absent for self-closing tags, may be empty).
        /// </summary>
        public static readonly Regex InlineElementRegex = new Regex(
            "<\\s*"
            + $"(?<{MarkdownCustomElementParser.TagNameGroup}>" + "[A-Za-z][A-Za-z0-9_\\-]*" + ")"
            + $"{MarkdownCustomElementParser.AttributesCaptureGroup}"
            + "\\s*"
            + "(?:/" + "\\s*" + ">"
            + $"|>(?<{MarkdownCustomElementParser.ContentGroup}>.*?)"
            + "<\\s*/\\s*" + $"\\k<{MarkdownCustomElementParser.TagNameGroup}>\\s*>"
            + ")",
            RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Compiled
        );
    }
}
