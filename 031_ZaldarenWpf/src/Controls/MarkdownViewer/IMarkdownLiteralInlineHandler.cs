/*
 * Contract that scans plain text and yields every literal replacement found.
 */
using System.Collections.Generic;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

public interface IMarkdownLiteralInlineHandler
{
    IEnumerable<MarkdownLiteralReplacement> FindReplacements(string text);
}
