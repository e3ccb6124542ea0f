
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Opens the diagnostics page on the API URI overrides.
/// </summary>
internal interface IViewApiUriOverridesButton : Design.ViewModel.IButton
{
}
