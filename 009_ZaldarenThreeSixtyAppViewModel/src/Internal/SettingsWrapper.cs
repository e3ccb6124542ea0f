/*
 * Caches the saved window position and writes it back to the application settings only when Save
 * is called.
 */
using Zaldaren.ThreeSixty.App.ViewModel.Properties;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class SettingsWrapper : ISettings
    {
        private readonly Settings settings;

        public double Top { get; set; }

        public double Left { get; set; }

        public SettingsWrapper(Settings settings)
        {
            this.settings = settings;
            Left = settings.Left;
            Top = settings.Top;
        }

        /// <summary>
        /// Edits to Top and Left are lost unless Save runs.
        /// </summary>
        public void Save()
        {
            settings.Top = Top;
            settings.Left = Left;
            settings.Save();
        }
    }
}
