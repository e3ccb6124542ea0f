/*
 * Feeds the title bar: close button visibility and command, culture chooser and browse command.
 */
using System.Windows;
using System.Windows.Input;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

internal interface ITitleBarViewModel
{
    Visibility CloseButtonVisibility { get; }

    ICommand CloseButtonCommand { get; }

    ICultureViewModel CultureViewModel { get; set; }

    ICommand BrowseButtonCommand { get; set; }
}
