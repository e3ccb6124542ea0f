namespace Zaldaren.Model;

/// <summary>
/// The screen's DPI and scale factors as <see cref="ScreenDpi"/> reads them.
/// </summary>
public sealed class ScreenDpiProvider : IScreenDpiProvider
{
    public float DpiX => ScreenDpi.DpiX;

    public float DpiY => ScreenDpi.DpiY;

    public float GetDpiXScaleFactor() => ScreenDpi.GetDpiXScaleFactor();

    public float GetDpiYScaleFactor() => ScreenDpi.GetDpiYScaleFactor();
}
