/*
 * Non-owning handle to a HarfBuzz set used for glyph ids; it fills the set through AddToSet from
 * HarfBuzzSetBase.
 */
using Zaldaren.Player.Fonts.Diagnostics;

namespace Zaldaren.Player.Fonts.HarfBuzz;

internal sealed class HarfBuzzGlyphSet : HarfBuzzSetBase
{
    public HarfBuzzGlyphSet(nint handle, string? fontFamilyName, string? fontFaceName)
        : base(handle, fontFamilyName, fontFaceName)
    {
    }

    protected override void ThrowForInvalidHandle()
    {
        throw new FontSubsetException(
            "Failed to create a glyph set",
            fontFamilyName,
            fontFaceName);
    }
}
