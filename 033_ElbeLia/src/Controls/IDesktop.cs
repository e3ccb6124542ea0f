using System.Drawing;

namespace ElbeLia.Controls;

/// <summary>
/// Captures the screen.
/// </summary>
internal interface IDesktop
{
    /// <summary>
    /// Gets the virtual screen bounds.
    /// </summary>
    Rectangle VirtualScreenBounds { get; }

    /// <summary>
    /// Draws the desktop as Bitmap within the input graphics.
    /// </summary>
    /// <param name="graphics">graphics dest</param>
    /// <param name="sourceX">specified source X location</param>
    /// <param name="sourceY">specified source Y location</param>
    /// <param name="destinationX">destination x location</param>
    /// <param name="destinationY">destination y location</param>
    /// <param name="blockRegionSize">size of the region to copy</param>
    void CopyToGraphics(Graphics graphics, int sourceX, int sourceY, int destinationX, int destinationY, Size blockRegionSize);
}
