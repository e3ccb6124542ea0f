/*
 * Returns DisplayUnit.PixelsPerInch as a float pixel density.
 */
namespace Zaldaren.Drawing;

public sealed class PixelMetricProvider
{
    public float GetPixelsPerInch() => (float)DisplayUnit.PixelsPerInch;
}
