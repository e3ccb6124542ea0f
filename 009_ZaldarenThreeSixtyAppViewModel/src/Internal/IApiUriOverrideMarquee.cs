
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The banner shown while API URI overrides are in effect.
/// </summary>
internal interface IApiUriOverrideMarquee : IMarquee
{
}
