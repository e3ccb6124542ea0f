/*
 * Shows link message boxes through the dialog factory, creating and showing each dialog inside
 * dispatcher.Invoke and returning its ShowDialog result.
 */
using Zaldaren.Doubles.Windows.Threading;
using System.Windows;

namespace Zaldaren.Wpf;

internal sealed class WpfLinkMessageBox : IWpfLinkMessageBox
{
    private readonly IDispatcher dispatcher;
    private readonly IDialogFactory dialogFactory;

    public WpfLinkMessageBox(IDispatcher dispatcher, IDialogFactory dialogFactory)
    {
        this.dispatcher = dispatcher;
        this.dialogFactory = dialogFactory;
    }

    public bool? Show(string title, string text)
    {
        // The two-argument form uses an OK button and the Hand image.
        return Show(title, text, LinkMessageBoxButtons.OK, MessageBoxImage.Hand);
    }

    /// <summary>
    /// Without an image argument the box shows Asterisk.
    /// </summary>
    public bool? Show(string title, string text, LinkMessageBoxButtons linkMessageBoxButtons, MessageBoxImage messageBoxImage = MessageBoxImage.Asterisk)
    {
        return dispatcher.Invoke(() =>
        {
            var dialog = dialogFactory.CreateLinkMessageBox(title, text, linkMessageBoxButtons, messageBoxImage, null);
            return dialog.ShowDialog();
        });
    }
}
