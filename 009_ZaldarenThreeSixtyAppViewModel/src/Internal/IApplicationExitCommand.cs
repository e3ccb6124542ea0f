using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Exits the app from the tray menu once no product operation is running.
/// </summary>
internal interface IApplicationExitCommand : ICommand
{
}
