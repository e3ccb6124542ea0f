/*
 * Builds menu entries for callers that see only the factory interface. Each call returns a new
 * enabled command entry or a separator.
 */
using System.Windows.Input;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class MenuItemFactory : IMenuItemFactory
    {
        public IMenuCommand Create(string text, ICommand command)
        {
            return new MenuCommand(text, command);
        }

        public IMenuItem CreateSeparator()
        {
            return new MenuSeparator();
        }
    }
}
