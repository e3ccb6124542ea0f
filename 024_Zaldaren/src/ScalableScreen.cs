using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren;

/// <summary>
/// One monitor's bounds as this process sees them (logical) and as the display mode gives them
/// (physical), with the ratio between the two.
/// </summary>
internal sealed class ScalableScreen
{
    private const int ENUM_CURRENT_SETTINGS = -1;

    public Rectangle logicalBounds;
    public Rectangle physicalBounds;
    public float scaleFactor;

    public static List<ScalableScreen> CalculateScalableScreens()
    {
        List<ScalableScreen> screens = new();
        foreach (Screen screen in Screen.AllScreens)
        {
            Rectangle logical = screen.Bounds;
            Rectangle physical = logical;

            DEVMODE devMode = new();
            devMode.dmSize = (ushort)Marshal.SizeOf(devMode);
            if (user32.EnumDisplaySettings(screen.DeviceName, ENUM_CURRENT_SETTINGS, ref devMode))
            {
                POINT position = devMode.DummyUnionName.dmPosition;
                physical = new Rectangle(position.X, position.Y, (int)devMode.dmPelsWidth, (int)devMode.dmPelsHeight);
            }

            screens.Add(new ScalableScreen
            {
                logicalBounds = logical,
                physicalBounds = physical,
                scaleFactor = logical.Width == 0 ? 1f : physical.Width / (float)logical.Width,
            });
        }

        return screens;
    }
}
