/*
 * Holds one parsed custom element: its tag name, attributes and inner content. A null name throws,
 * while null attributes or content become an empty case-insensitive dictionary and an empty
 * string.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
    public sealed class MarkdownBlockElementMatch
    {
        public MarkdownBlockElementMatch(string tagName, IReadOnlyDictionary<string, string> attributes, string content)
        {
            this.TagName = tagName ?? throw new ArgumentNullException(nameof(tagName));
            // A dictionary passed in is used as given, so whether attribute names ignore case
            // depends on the caller.
            this.Attributes = attributes ?? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            this.Content = content ?? string.Empty;
        }

        public string TagName { get; }

        public IReadOnlyDictionary<string, string> Attributes { get; }

        public string Content { get; }
    }
}
