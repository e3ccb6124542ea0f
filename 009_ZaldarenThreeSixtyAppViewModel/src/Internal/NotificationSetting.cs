/*
 * Stores an on/off notification flag in a settings store under one fixed key; a missing or
 * unreadable value counts as enabled.
 */
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class NotificationSetting : INotificationSetting
    {
        private const string IsNotificationEnabledKey = "IsNotificationEnabled";
        private readonly Zaldaren.Configuration.ISettings settings;

        public bool IsNotificationEnabled
        {
            get
            {
                // Reads with TrueString as the default and falls back to true when parsing fails,
                // so a value such as "yes" gives true while "False" gives false.
                var isNotificationEnabled =
                    bool.TryParse(
                        (string)this.settings.Read(IsNotificationEnabledKey, bool.TrueString), out var result)
                        ? result
                        : true;

                return isNotificationEnabled;
            }

            set => this.settings.Write(IsNotificationEnabledKey, value);
        }

        public NotificationSetting(Zaldaren.Configuration.ISettings settings)
        {
            this.settings = settings;
        }
    }
}
