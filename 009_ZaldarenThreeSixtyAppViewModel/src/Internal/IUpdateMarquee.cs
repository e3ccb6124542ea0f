
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The banner that offers the available updates.
/// </summary>
internal interface IUpdateMarquee : IMarquee
{
}
