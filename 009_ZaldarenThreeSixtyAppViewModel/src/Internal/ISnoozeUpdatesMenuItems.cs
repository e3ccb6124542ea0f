
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The choices of how long to snooze update reminders.
/// </summary>
internal interface ISnoozeUpdatesMenuItems : Design.ViewModel.IMenuItems
{
}
