/*
 * Settings wrapper that stores the stock-media zoom level under its own setting key.
 */
using Zaldaren.ContentLibrary.ViewModel.Properties;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal sealed class SettingsWrapper : Internal.SettingsWrapper
    {
        protected override string ZoomLevelSettingKey => "StockMediaZoomLevel";
        public SettingsWrapper(Settings settings) : base(settings)
        {
        }
    }
}
