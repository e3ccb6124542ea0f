/*
 * Shows a link message box; the second overload adds buttons and an image, which defaults to
 * Asterisk.
 */
using System.Windows;

namespace Zaldaren.Wpf;

public interface IWpfLinkMessageBox
{
    bool? Show(string title, string text);

    bool? Show(string title, string text, LinkMessageBoxButtons linkMessageBoxButtons, MessageBoxImage messageBoxImage = MessageBoxImage.Asterisk);
}
