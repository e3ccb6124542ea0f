/*
 * Maps a BlendMode value to a newly built blend object through one switch, returned as Normal;
 * each call creates a fresh instance and nothing is cached or shared between calls.
 */
using Zaldaren.Drawing.Imaging.Blends;
using Zaldaren.Enums;

namespace Zaldaren.Design;

/// <summary>
/// Factory for creating blend instances.
/// </summary>
public static class BlendFactory
{
    /// <summary>
    /// Creates a blend instance for the specified blend mode.
    /// </summary>
    /// <param name="blendMode">The blend mode.</param>
    /// <returns>A blend instance.</returns>
    public static Normal Create(BlendMode blendMode)
    {
        // Declared without a value; every branch of the switch, including default, assigns it
        // before the single return.
        Normal blend;
        switch (blendMode)
        {
            case BlendMode.Overlay:
                // Each case builds a different type that is assignable to Normal; for example,
                // BlendMode.Overlay yields a new Overlay.
                blend = new Overlay();
                break;
            case BlendMode.Multiply:
                blend = new Multiply();
                break;
            case BlendMode.Screen:
                blend = new Screen();
                break;
            case BlendMode.Lighten:
                blend = new Lighten();
                break;
            case BlendMode.Darken:
                blend = new Darken();
                break;
            case BlendMode.Difference:
                blend = new Difference();
                break;
            case BlendMode.LinearDodge:
                blend = new LinearDodge();
                break;
            case BlendMode.LinearBurn:
                blend = new LinearBurn();
                break;
            case BlendMode.Exclusion:
                blend = new Exclusion();
                break;
            case BlendMode.ColorBurn:
                blend = new ColorBurn();
                break;
            case BlendMode.ColorDodge:
                blend = new ColorDodge();
                break;
            case BlendMode.HardLight:
                blend = new HardLight();
                break;
            case BlendMode.SoftLight:
                blend = new SoftLight();
                break;
            case BlendMode.PinLight:
                blend = new PinLight();
                break;
            case BlendMode.LinearLight:
                blend = new LinearLight();
                break;
            case BlendMode.VividLight:
                blend = new VividLight();
                break;
            default:
                // Any mode without a case, including values outside the named members, ends here
                // and the method returns null; the null-forgiving operator only silences the
                // nullable warning, so callers receive null instead of an exception.
                blend = null!;
                break;
        }

        return blend;
    }
}
