
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The banner that tells how long the trial has left.
/// </summary>
internal interface ITrialRemainingMarquee : IMarquee
{
}
