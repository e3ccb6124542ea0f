/*
 * Describes a dialog with an optional app icon, a product logo, a title and error descriptions,
 * plus learn-more and clipboard-copy commands.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IProductItemErrorDialog : IDialog
{
    System.Windows.Media.Imaging.BitmapSource? ApplicationIcon { get; }
    
    IProductItemLogo ProductLogo { get; }

    string Title { get; }

    IReadOnlyList<string> ErrorDescriptions { get; }

    ICommand LearnMore { get; }

    ICommand CopyToClipboard { get; }
}
