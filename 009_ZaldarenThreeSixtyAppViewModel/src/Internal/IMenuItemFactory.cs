/*
 * Builds menu entries: text-and-command pairs become IMenuCommand items, and separators come from
 * a separate method.
 */
using System.Windows.Input;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IMenuItemFactory
{
    IMenuCommand Create(string text, ICommand command);
    IMenuItem CreateSeparator();
}
