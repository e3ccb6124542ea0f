/*
 * Carries the attributes and inner content of a clicked element to its command handler and names
 * the attributes the viewer reads itself.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
    /// <summary>
    /// The data captured from a clickable element and handed to its command handler.
    /// </summary>
    public sealed class MarkdownCommandRequest
    {
        public const string CommandAttributeName = "command";
        public const string TextAttributeName = "text";
        public const string SubmitAttributeName = "submit";
        public const string OnceAttributeName = "once";
        public const string IdAttributeName = "id";
        public const string ContextAttributeName = "context";
        public const string NameAttributeName = "name";

        public MarkdownCommandRequest(IReadOnlyDictionary<string, string> attributes, string content)
        {
            // Null attributes become an empty dictionary that ignores case; a dictionary passed in
            // is used as given.
            this.Attributes = attributes ?? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            this.Content = content ?? string.Empty;
        }

        public IReadOnlyDictionary<string, string> Attributes { get; }

        public string Content { get; }

        /// <summary>
        /// True only when the attribute is present and bool.TryParse reads it as true, so "true"
        /// and "TRUE" count but "1", "yes" or a missing attribute do not.
        /// </summary>
        public bool IsTruthyAttribute(string name) =>
            this.Attributes.TryGetValue(name, out var value) && bool.TryParse(value, out var result) && result;
    }
}
