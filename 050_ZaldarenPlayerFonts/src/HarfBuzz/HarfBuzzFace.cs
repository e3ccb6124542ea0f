/*
 * Wraps an owned HarfBuzz face handle that is destroyed through DestroyFace when released.
 * GetBytes serializes the whole face into a temporary blob, and HasCmapTable requests only the
 * cmap table blob. Both methods dispose their blob before returning.
 */
using System;
using Zaldaren.Player.Fonts.Diagnostics;

namespace Zaldaren.Player.Fonts.HarfBuzz;

internal sealed class HarfBuzzFace : HarfBuzzSafeHandleBase
{
    public HarfBuzzFace(nint handle, string? fontFamilyName, string? fontFaceName)
        : base(handle, static handle => HarfBuzzNativeMethods.DestroyFace(handle), fontFamilyName, fontFaceName)
    {
    }

    public ReadOnlySpan<byte> GetBytes()
    {
        ThrowForClosedHandle();

        using var blob = new HarfBuzzBlob(
            HarfBuzzNativeMethods.CreateRefBlobFromFace(handle),
            fontFamilyName,
            fontFaceName
        );
        // GetData returns a managed copy, so the result outlives the blob that the using statement
        // disposes.
        return blob.GetData();
    }

    public bool HasCmapTable()
    {
        ThrowForClosedHandle();

        using var blob = new HarfBuzzBlob(
            HarfBuzzNativeMethods.GetReferenceTableFromFace(handle, FontTableTag.CMAP),
            fontFamilyName,
            fontFaceName);
        // A face without the requested table yields a zero-length blob rather than a zero handle,
        // so the table's presence is judged by its length.
        return blob.GetLength() != 0;
    }

    protected override void ThrowForInvalidHandle()
    {
        throw new FontSubsetException(
            "Failed to execute subset plan",
            fontFamilyName,
            fontFaceName);
    }
}
