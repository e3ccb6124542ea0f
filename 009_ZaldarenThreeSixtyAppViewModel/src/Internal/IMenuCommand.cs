/*
 * Menu item with text, a command and an enabled flag.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface IMenuCommand : IMenuItem
{
    string Text { get; }
    ICommand Command { get; }
    bool IsEnabled { get; }
}
