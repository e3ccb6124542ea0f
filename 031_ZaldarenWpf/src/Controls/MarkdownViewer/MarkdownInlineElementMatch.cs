/*
 * Immutable holder for a matched inline element's tag name, attributes and content. A null tag
 * name throws, null attributes become an empty case-insensitive dictionary, and null content
 * becomes an empty string.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
	public sealed class MarkdownInlineElementMatch
	{
		public MarkdownInlineElementMatch(
			string tagName,
			IReadOnlyDictionary<string, string> attributes,
			string content)
		{
			TagName = tagName ?? throw new ArgumentNullException(nameof(tagName));
			Attributes = attributes ?? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			Content = content ?? string.Empty;
		}

		public string TagName { get; }

		public IReadOnlyDictionary<string, string> Attributes { get; }

		public string Content { get; }
	}
}
