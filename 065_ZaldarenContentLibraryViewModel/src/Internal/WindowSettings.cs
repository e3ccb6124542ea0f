/*
 * Window settings facade: bounds and saving pass through to the given ISettings, while the zoom
 * level is the separate object supplied by the caller.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System.Drawing;

    internal sealed class WindowSettings : IWindowSettings
    {
        private readonly ISettings settings;

        public WindowSettings(ISettings settings, IZoomLevel zoomLevel)
        {
            this.settings = settings;
            ZoomLevel = zoomLevel;
        }

        public Rectangle Bounds
        {
            get => settings.Bounds;
            set => settings.Bounds = value;
        }

        public IZoomLevel ZoomLevel { get; }

        public void Save()
        {
            settings.Save();
        }
    }
}
