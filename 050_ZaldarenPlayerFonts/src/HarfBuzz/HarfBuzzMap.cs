/*
 * Non-owning handle to a HarfBuzz map; disposing it never destroys the native map. GetNewGlyphId
 * looks up a glyph id from before subsetting and returns the id the map assigns to it.
 */
using System;
using Zaldaren.Player.Fonts.Diagnostics;

namespace Zaldaren.Player.Fonts.HarfBuzz;

internal sealed class HarfBuzzMap : HarfBuzzSafeHandleBase
{
    public HarfBuzzMap(nint handle, string? fontFamilyName, string? fontFaceName)
        : base(handle, fontFamilyName, fontFaceName)
    {
    }

    public uint GetNewGlyphId(uint previousGlyphId)
    {
        ThrowForClosedHandle();
        return HarfBuzzNativeMethods.GetIdFromMap(handle, previousGlyphId);
    }

    protected override void ThrowForInvalidHandle()
    {
        throw new FontSubsetException(
            "Failed to create a new mapping from the subset plan",
            fontFamilyName,
            fontFaceName);
    }
}
