/*
 * Gives the slide browser its own settings key, "SlidesZoomLevel", for the zoom level.
 */
using Zaldaren.ContentLibrary.ViewModel.Properties;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class SettingsWrapper : Internal.SettingsWrapper
    {
        protected override string ZoomLevelSettingKey => "SlidesZoomLevel";

        public SettingsWrapper(Settings settings) : base(settings)
        {
        }
    }
}
