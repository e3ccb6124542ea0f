/*
 * Builds a link message box from title, text, buttons and image; owner may be omitted.
 */
using System.Windows;

namespace Zaldaren.Wpf;

public interface IDialogFactory
{
    IDialog CreateLinkMessageBox(string title, string text, LinkMessageBoxButtons buttons, MessageBoxImage image, System.Windows.Window owner = null);
}
