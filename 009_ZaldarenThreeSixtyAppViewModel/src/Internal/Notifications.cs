namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Registered by the module under its interfaces; nothing in the program names it or calls it
/// (the service's notifications reach the tray through ServiceTrayNotifier), so it has no members here.
/// </summary>
internal sealed class Notifications
{
}
