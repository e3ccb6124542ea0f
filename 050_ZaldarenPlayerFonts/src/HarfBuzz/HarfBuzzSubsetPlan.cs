/*
 * Owns a native subset plan, freed with DestroySubsetPlan, and exposes its two results, the subset
 * face and the map from old to new glyph ids, both wrapped with the font names carried over from
 * the input.
 */
using HarfBuzzSharp;
using Zaldaren.Player.Fonts.Diagnostics;

namespace Zaldaren.Player.Fonts.HarfBuzz;

internal sealed class HarfBuzzSubsetPlan : HarfBuzzSafeHandleBase
{
    public HarfBuzzSubsetPlan(nint handle, string fontFamilyName, string fontFaceName) : base(
        handle,
        HarfBuzzNativeMethods.DestroySubsetPlan,
        fontFamilyName,
        fontFaceName)
    {
    }

    public HarfBuzzMap CreateNewMappingFromPlan()
    {
        ThrowForClosedHandle();

        return new HarfBuzzMap(
            HarfBuzzNativeMethods.CreateNewMappingFromPlan(handle),
            fontFamilyName,
            fontFaceName);
    }

    /// <summary>
    /// Each call executes the plan again and returns a face wrapper that owns its own reference.
    /// </summary>
    public HarfBuzzFace ExecutePlan()
    {
        ThrowForClosedHandle();

        return new HarfBuzzFace(
            HarfBuzzNativeMethods.ExecutePlan(handle),
            fontFamilyName,
            fontFaceName);
    }

    protected override void ThrowForInvalidHandle()
    {
        throw new FontSubsetException(
            "Failed to create a subset plan",
            fontFamilyName,
            fontFaceName);
    }
}
