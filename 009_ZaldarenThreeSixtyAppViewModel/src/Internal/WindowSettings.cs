/*
 * Keeps the window's position in persisted settings and moves the window back onto a screen when
 * needed. Width and Height are fixed at 476 by 720, and Top and Left read and write the settings,
 * saving on every set. Initialize converts the saved top-left corner to pixels and checks whether
 * the window rectangle overlaps any screen. If it does not, or if either coordinate is NaN,
 * Initialize centers the window on the primary screen.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class WindowSettings : NotifyPropertyChangedSource, IWindowSettings
    {
        private const double WindowWidth = 476;
        private const double WindowHeight = 720;
        private readonly ISettings settings;
        private readonly IScreenBounds screenBounds;

        public WindowSettings(ISettings settings, IScreenBounds screenBounds)
        {
            this.settings = settings;
            this.screenBounds = screenBounds;
        }

        public double Width => WindowWidth;

        public double Height => WindowHeight;

        public double Top
        {
            get => settings.Top;
            set
            {
                settings.Top = value;
                settings.Save();
                NotifyPropertyChanged();
            }
        }

        public double Left
        {
            get => settings.Left;
            set
            {
                settings.Left = value;
                settings.Save();
                NotifyPropertyChanged();
            }
        }

        public void Initialize(IWpfLogicalUnitToPixelConverter logicalUnitsToPixelsConverter)
        {
            if (!IsVisible(logicalUnitsToPixelsConverter))
            {
                CenterWindowOnScreen();
            }
        }

        private bool IsVisible(Vector topLeftCorner)
        {
            // The corner coordinates are truncated to int, and the rectangle uses the fixed Width
            // and Height as they are, without passing them through the converter.
            Rectangle window = new((int) topLeftCorner.X, (int) topLeftCorner.Y, (int) Width, (int) Height);
            return screenBounds.AllScreens.Any(workingArea => workingArea.IntersectsWith(window));
        }

        private bool IsVisible(IWpfLogicalUnitToPixelConverter logicalUnitsToPixelsConverter)
        {
            if (double.IsNaN(Left) || double.IsNaN(Top))
            {
                return false;
            }

            Vector topLeftCorner = logicalUnitsToPixelsConverter.Convert(new Vector(Left, Top));

            return IsVisible(topLeftCorner);
        }

        private void CenterWindowOnScreen()
        {
            double screenWidth = screenBounds.PrimaryScreenWidth;
            double screenHeight = screenBounds.PrimaryScreenHeight;

            // For example, a 1920 by 1080 primary screen gives Left (1920 - 476) / 2 = 722 and Top
            // (1080 - 720) / 2 = 180. Each assignment goes through its setter, so the settings are
            // saved twice.
            Left = (screenWidth - WindowWidth) / 2;
            Top = (screenHeight - WindowHeight) / 2;
        }
    }
}
