/*
 * A MenuItems subclass that adds only a Factory delegate. Callers can build instances from a list
 * of menu commands, while the dispatcher is supplied by whatever resolves the delegate.
 */
using System.Collections.Generic;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class ButtonMenuItems : MenuItems
{
    public delegate ButtonMenuItems Factory(IEnumerable<IMenuCommand> menuCommands);

    public ButtonMenuItems(IEnumerable<IMenuCommand> menuCommands, IDispatcher dispatcher)
        : base(menuCommands, dispatcher)
    {
    }
}
