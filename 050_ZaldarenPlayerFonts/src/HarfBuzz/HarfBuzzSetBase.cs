/*
 * Non-owning HarfBuzz set handle; AddToSet inserts one value only after confirming the handle is
 * still open.
 */
using Zaldaren.Player.Fonts.Diagnostics;

namespace Zaldaren.Player.Fonts.HarfBuzz;

internal abstract class HarfBuzzSetBase : HarfBuzzSafeHandleBase
{
    protected HarfBuzzSetBase(nint handle, string? fontFamilyName, string? fontFaceName)
        : base(handle, fontFamilyName, fontFaceName)
    {
    }

    public void AddToSet(uint codepoint)
    {
        ThrowForClosedHandle();
        HarfBuzzNativeMethods.AddToSet(handle, codepoint);
    }
}
