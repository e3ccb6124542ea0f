namespace Zaldaren.Drawing;

/// <summary>
/// The resolution of the screen and its scale against 96 dots an inch.
/// </summary>
public static partial class ScreenDpi
{
    private const float DesignDpi = 96f;

    public static float DpiX => (float)DisplayUnit.PixelsPerInch;

    public static float DpiY => (float)DisplayUnit.PixelsPerInch;

    public static float GetDpiXScaleFactor() => DpiX / DesignDpi;

    public static float GetDpiYScaleFactor() => DpiY / DesignDpi;
}
