using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Signs in with single sign-on through the browser.
/// </summary>
internal interface ISsoCommand : ICommand
{
}
