/*
 * Wraps a set borrowed from a subset input; the constructor registers no release routine, because
 * the input owns the set and frees it.
 */
using Zaldaren.Player.Fonts.Diagnostics;
using HarfBuzzSharp;

namespace Zaldaren.Player.Fonts.HarfBuzz;

internal sealed class HarfBuzzSubsetSet : HarfBuzzSafeHandleBase
{
    public HarfBuzzSubsetSet(nint subsetSet, string fontFamilyName, string fontFaceName) : base(subsetSet,
        fontFamilyName,
        fontFaceName)
    {
    }

    public void AddToSet(params Tag[] tags)
    {
        ThrowForClosedHandle();

        // Each Tag packs four ASCII characters into a uint; duplicate tags collapse into one
        // entry, and an empty call adds nothing.
        foreach (var t in tags)
        {
            HarfBuzzNativeMethods.AddToSet(handle, (uint)t);
        }
    }

    protected override void ThrowForInvalidHandle()
    {
        throw new FontSubsetException(
            "Failed to create a subset set",
            fontFamilyName,
            fontFaceName);
    }
}
