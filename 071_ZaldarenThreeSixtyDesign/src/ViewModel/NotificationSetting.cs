/*
 * Stores whether notifications are on under a fixed settings key, treating a missing or unreadable
 * value as on.
 */
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    internal sealed class NotificationSetting : INotificationSetting
    {
        const string IsNotificationEnabledKey = nameof(IsNotificationEnabled);

        public bool IsNotificationEnabled
        {
            get
            {
                // A missing key yields the default "True"; a stored "False" gives false, while
                // text like "yes" fails to parse and gives true.
                return bool.TryParse((string)settings.Read(IsNotificationEnabledKey, true.ToString()), out bool isEnabled) ? isEnabled : true;
            }
            set
            {
                settings.Write(IsNotificationEnabledKey, value);
            }
        }
        
        public NotificationSetting(ISettings settings)
        {
            this.settings = settings;
        }

        readonly ISettings settings;
    }
}
