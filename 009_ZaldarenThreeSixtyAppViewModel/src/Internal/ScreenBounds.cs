/*
 * Supplies screen geometry: working areas of all monitors from Windows Forms and the primary
 * screen size from WPF.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using Screen = System.Windows.Forms.Screen;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ScreenBounds : IScreenBounds
    {
        /// <summary>
        /// Working areas exclude taskbars and docked toolbars; each read builds a new list.
        /// </summary>
        public List<Rectangle> AllScreens => Screen.AllScreens.Select(screen => screen.WorkingArea).ToList();

        public double PrimaryScreenWidth => SystemParameters.PrimaryScreenWidth;

        public double PrimaryScreenHeight => SystemParameters.PrimaryScreenHeight;
    }
}
