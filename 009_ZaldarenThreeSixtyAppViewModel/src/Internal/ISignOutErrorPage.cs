
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The page shown when signing out fails.
/// </summary>
internal interface ISignOutErrorPage : IModalPage
{
}
