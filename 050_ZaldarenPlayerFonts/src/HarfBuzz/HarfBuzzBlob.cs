/*
 * Wraps an owned HarfBuzz blob handle that is destroyed through DestroyBlob when released. GetData
 * copies the native bytes into a managed array, so the returned span stays valid after the blob is
 * disposed. HarfBuzzFace relies on this because it disposes its blobs as soon as it has read them.
 */
using System;
using Zaldaren.Player.Fonts.Diagnostics;

namespace Zaldaren.Player.Fonts.HarfBuzz;

internal sealed class HarfBuzzBlob : HarfBuzzSafeHandleBase
{
    public HarfBuzzBlob(nint handle, string? fontFamilyName, string? fontFaceName)
        : base(handle, HarfBuzzNativeMethods.DestroyBlob, fontFamilyName, fontFaceName)
    {
    }

    public ReadOnlySpan<byte> GetData()
    {
        ThrowForClosedHandle();

        var dataPtr = HarfBuzzNativeMethods.GetBlobData(handle, out var length);
        // A null pointer or a zero length is treated as a failure and throws, rather than
        // returning an empty span.
        if (dataPtr == IntPtr.Zero || length == UIntPtr.Zero)
        {
            throw new FontSubsetException("Failed to get blob data", fontFamilyName, fontFaceName);
        }

        var lengthValue = (ulong)length;
        // Managed arrays are indexed by int, so a longer native buffer cannot be copied and is
        // rejected.
        if (lengthValue > int.MaxValue)
        {
            throw new FontSubsetException("Blob data length exceeds maximum supported size", fontFamilyName, fontFaceName);
        }

        var buffer = new byte[(int)lengthValue];
        System.Runtime.InteropServices.Marshal.Copy(dataPtr, buffer, 0, buffer.Length);
        return buffer;
    }

    public uint GetLength()
    {
        ThrowForClosedHandle();
        return HarfBuzzNativeMethods.GetBlobLength(handle);
    }

    protected override void ThrowForInvalidHandle()
    {
        throw new FontSubsetException(
            "Failed to create a blob from the subset face",
            fontFamilyName,
            fontFaceName);
    }
}
