/*
 * Base for every HarfBuzz wrapper here: a zero handle counts as invalid, and each native call is
 * preceded by ThrowForClosedHandle. A constructor given no release action creates a non-owning
 * handle whose release does nothing. A constructor given a release action owns the handle and
 * calls that action when the SafeHandle is released. A zero handle makes the constructor throw the
 * subclass's own FontSubsetException.
 */
using System;
using System.Runtime.InteropServices;
using Zaldaren.Player.Fonts.Diagnostics;

namespace Zaldaren.Player.Fonts.HarfBuzz;

internal abstract class HarfBuzzSafeHandleBase : SafeHandle
{
    private readonly Action<nint> releaseHandleAction;
    protected readonly string? fontFamilyName;
    protected readonly string? fontFaceName;

    /// <summary>
    /// Zero is the only invalid value, so a SafeHandle holding zero never reaches ReleaseHandle.
    /// </summary>
    public sealed override bool IsInvalid => handle == IntPtr.Zero;

    protected HarfBuzzSafeHandleBase(nint handle, string? fontFamilyName, string? fontFaceName)
        : this(handle, static _ => { }, fontFamilyName, fontFaceName, ownsHandle: false)
    {
    }

    protected HarfBuzzSafeHandleBase(
        nint handle,
        Action<nint> releaseHandleAction,
        string? fontFamilyName,
        string? fontFaceName)
        : this(handle, releaseHandleAction, fontFamilyName, fontFaceName, ownsHandle: true)
    {
    }

    private HarfBuzzSafeHandleBase(
        nint handle,
        Action<nint> releaseHandleAction,
        string? fontFamilyName,
        string? fontFaceName,
        bool ownsHandle) : base(IntPtr.Zero, ownsHandle)
    {
        this.releaseHandleAction = releaseHandleAction;
        this.fontFamilyName = fontFamilyName;
        this.fontFaceName = fontFaceName;
        // The names are stored before the validity check because the overridden
        // ThrowForInvalidHandle reads them. That override runs before the derived constructor
        // body, so it may use only fields set here.
        SetHandle(handle);

        if (IsInvalid)
        {
            ThrowForInvalidHandle();
        }
    }

    protected override bool ReleaseHandle()
    {
        releaseHandleAction(handle);
        // Returning true tells the runtime that the release succeeded.
        return true;
    }

    protected void ThrowForClosedHandle()
    {
        if (IsClosed)
        {
            throw new FontSubsetException(
                "Attempted to use a closed handle",
                fontFamilyName,
                fontFaceName);
        }
    }

    protected abstract void ThrowForInvalidHandle();
}
