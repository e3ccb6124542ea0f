/*
 * Contract that turns a matched block tag, keyed by TagName, into a UI element.
 */
using System.Windows;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

public interface IMarkdownBlockElementHandler
{
    string TagName { get; }

    UIElement CreateElement(MarkdownBlockElementMatch match);
}
