/*
 * Owns a native subset input and hands out wrappers for objects derived from it, each tagged with
 * the same family and face names so errors can name the font. Callers set the flags and fill the
 * sets first, because CreateSubsetPlan then combines the input with a face into a plan. Each
 * member checks for a closed handle before it touches native memory.
 */
using System;
using Zaldaren.Player.Fonts.Diagnostics;
using HarfBuzzSharp;

namespace Zaldaren.Player.Fonts.HarfBuzz;

internal sealed class HarfBuzzSubsetInput : HarfBuzzSafeHandleBase
{
    public SubsetFlags Flags
    {
        get
        {
            ThrowForClosedHandle();

            return HarfBuzzNativeMethods.GetSubsetInputFlags(handle);
        }

        set
        {
            ThrowForClosedHandle();

            HarfBuzzNativeMethods.SetSubsetInputFlags(handle, value);
        }
    }

    /// <summary>
    /// Creates the native input and passes the pointer on, so the overload below takes ownership of
    /// it.
    /// </summary>
    public HarfBuzzSubsetInput(string fontFamilyName, string fontFaceName) :
        this(HarfBuzzNativeMethods.CreateSubsetInput(),
            fontFamilyName,
            fontFaceName)
    {
    }

    /// <summary>
    /// Registers DestroySubsetInput as the release routine, so disposing this wrapper frees the
    /// input.
    /// </summary>
    public HarfBuzzSubsetInput(nint handle, string fontFamilyName, string fontFaceName) : base(
        handle,
        HarfBuzzNativeMethods.DestroySubsetInput,
        fontFamilyName,
        fontFaceName)
    {
    }

    public HarfBuzzGlyphSet CreateGlyphSet()
    {
        ThrowForClosedHandle();

        return new HarfBuzzGlyphSet(
            HarfBuzzNativeMethods.CreateGlyphSet(handle),
            fontFamilyName,
            fontFaceName);
    }

    public HarfBuzzSubsetPlan CreateSubsetPlan(Face face)
    {
        ThrowForClosedHandle();

        // A null Face or one with a zero handle is rejected here instead of being passed to native
        // code.
        if (face is null || face.Handle == IntPtr.Zero)
        {
            throw new ArgumentException("Invalid Face provided", nameof(face));
        }

        return new HarfBuzzSubsetPlan(
            HarfBuzzNativeMethods.CreateSubsetPlan(face.Handle, handle),
            fontFamilyName,
            fontFaceName);
    }

    public HarfBuzzSubsetSet GetSubsetSet(SubsetSet set)
    {
        ThrowForClosedHandle();

        return new HarfBuzzSubsetSet(
            HarfBuzzNativeMethods.GetSubsetInputSet(
                handle,
                set),
            fontFamilyName,
            fontFaceName);
    }

    /// <summary>
    /// Reports failures of this handle as a FontSubsetException naming the subset input and the
    /// font.
    /// </summary>
    protected override void ThrowForInvalidHandle()
    {
        throw new FontSubsetException(
            "Failed to create a subset input",
            fontFamilyName,
            fontFaceName);
    }
}
