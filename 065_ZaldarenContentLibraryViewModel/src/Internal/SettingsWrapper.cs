/*
 * Adapts the application settings object to ISettings. Bounds passes straight through, and each
 * subclass names the key under which its zoom level is stored.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System.Drawing;

    internal abstract class SettingsWrapper : ISettings
    {
        protected SettingsWrapper(Properties.Settings settings)
        {
            Settings = settings;
        }

        public Rectangle Bounds
        {
            get => Settings.Bounds;
            set => Settings.Bounds = value;
        }

        public float ZoomLevel
        {
            // Unboxes the stored value, so it must really be a float or the cast throws.
            get => (float)Settings[ZoomLevelSettingKey];
            set => Settings[ZoomLevelSettingKey] = value;
        }

        protected Properties.Settings Settings { get; }

        protected abstract string ZoomLevelSettingKey { get; }

        public void Save() => Settings.Save();
    }
}
