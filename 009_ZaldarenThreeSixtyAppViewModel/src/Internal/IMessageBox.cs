/*
 * Message box with title and text, optional link buttons, an Asterisk icon by default, and a
 * nullable bool result.
 */
using System.Windows;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface IMessageBox
{
    bool? Show(string title, string text);

    bool? Show(
        string title,
        string text,
        LinkMessageBoxButtons linkMessageBoxButtons,
        MessageBoxImage messageBoxImage = MessageBoxImage.Asterisk);

}
