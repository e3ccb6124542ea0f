namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Registered by the module under its interfaces; nothing in the program names it or calls it,
/// so it has no members here.
/// </summary>
internal sealed class AdditionalAnalyticsSessionProperties
{
}
