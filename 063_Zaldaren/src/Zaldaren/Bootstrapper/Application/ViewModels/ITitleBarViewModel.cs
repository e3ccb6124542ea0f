using System.Windows;
using System.Windows.Input;

namespace Zaldaren.Bootstrapper.Application.ViewModels;

internal interface ITitleBarViewModel
{
    Visibility CloseButtonVisiblity { get; }

    ICommand CloseButtonCommand { get; }

    ICultureViewModel CultureViewModel { get; set; }

    ICommand BrowseButtonCommand { get; set; }
}
