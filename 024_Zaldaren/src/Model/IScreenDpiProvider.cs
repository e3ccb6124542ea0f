/*
 * Horizontal and vertical DPI values plus matching scale factors as floats.
 */
namespace Zaldaren.Model;

public interface IScreenDpiProvider
{
    float DpiX { get; }

    float DpiY { get; }

    float GetDpiXScaleFactor();

    float GetDpiYScaleFactor();
}
