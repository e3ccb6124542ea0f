/*
 * Returns a new window settings object on each call, wrapping the given settings and zoom level.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class WindowSettingsFactory : IWindowSettingsFactory
    {
        public IWindowSettings Create(ISettings settings, IZoomLevel zoomLevel)
        {
            return new WindowSettings(settings, zoomLevel);
        }
    }
}
