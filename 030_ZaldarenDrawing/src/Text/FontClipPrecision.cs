/*
 * Byte-sized clip-precision codes: small values lie below Mask (15), and the single-bit values
 * from 16 upward sit above it.
 */
namespace Zaldaren.Drawing.Text
{
    public enum FontClipPrecision : byte
    {
        Default,
        Character,
        Stroke,
        Mask = 15,
        LHAngles = 16,
        TTAlways = 32,
        DFADisable = 64,
        Embedded = 128
    }
}
