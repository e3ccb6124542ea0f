namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    /// <summary>
    /// Provides a mechanism for a view to specify if a notification should be triggered.
    /// </summary>
    public interface INotificationSetting
    {
        /// <summary>
        /// Gets or sets a value indicating whether a tray notification should be raised for the proposed event.
        /// </summary>
        bool IsNotificationEnabled { get; set; }
    }
}
