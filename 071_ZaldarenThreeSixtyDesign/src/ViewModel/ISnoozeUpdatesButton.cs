namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    /// <summary>
    /// A button that snoozes the update reminders for a while.
    /// </summary>
    public interface ISnoozeUpdatesButton : IButton
    {
    }
}
