/*
 * P/Invoke declarations for the HarfBuzz subset API, loaded from the native library that ships
 * with HarfBuzzSharp, plus two enums whose numeric values go to native code unchanged. The wrapper
 * classes call these entry points with raw handles: a subset input is created and filled, a plan
 * is built from a face and that input, and executing the plan yields a new face. Pointers from the
 * create, reference and execute calls carry a reference that the caller releases with the matching
 * destroy call. The glyph-set, input-set and mapping getters return objects owned by their input
 * or plan.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Player.Fonts.HarfBuzz;

/// <summary>
/// Each bit must equal the value HarfBuzz uses for the same subset option, because the enum is
/// marshalled as its raw uint; options combine with bitwise OR, and Default (0) turns none on.
/// </summary>
[Flags]
internal enum SubsetFlags : uint
{
    Default = 0x00000000,
    NoHinting = 0x00000001,
    RetainGids = 0x00000002,
    Desubroutinize = 0x00000004,
    NameLegacy = 0x00000008,
    SetOverlapsFlag = 0x00000010,
    PassthroughUnrecognized = 0x00000020,
    NotdefOutline = 0x00000040,
    GlyphNames = 0x00000080,
    NoPruneUnicodeRanges = 0x00000100,
    NoLayoutClosure = 0x00000200,
    OptimizeIupDeltas = 0x00000400,
    NoBidiClosure = 0x00000800,
}

/// <summary>
/// Selects which of the input's sets hb_subset_input_set returns, so the numbering must follow
/// HarfBuzz's own order.
/// </summary>
internal enum SubsetSet : uint
{
    GlyphIndex = 0,
    Unicode = 1,
    NoSubsetTableTag = 2,
    DropTableTag = 3,
    NameId = 4,
    NameLangId = 5,
    LayoutFeatureTag = 6,
    LayoutScriptTag = 7,
}

internal static class HarfBuzzNativeMethods
{
    /// <summary>
    /// The runtime's native loader adds the platform's file extension when it resolves this name,
    /// so one name serves each operating system.
    /// </summary>
    private const string HarfBuzzNativeLibrary = "libHarfBuzzSharp";

    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_set_add", CallingConvention = CallingConvention.Cdecl)]
    public static extern void AddToSet(nint set, uint codepoint);

    /// <summary>
    /// Returns zero when HarfBuzz cannot allocate the input.
    /// </summary>
    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_subset_input_create_or_fail", CallingConvention = CallingConvention.Cdecl)]
    public static extern nint CreateSubsetInput();
    
    /// <summary>
    /// Returns the glyph-id set owned by the input rather than a new object, so it is valid only
    /// while the input lives.
    /// </summary>
    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_subset_input_glyph_set", CallingConvention = CallingConvention.Cdecl)]
    public static extern nint CreateGlyphSet(nint input);

    /// <summary>
    /// Returns the plan's own map from old to new glyph ids, which is valid only while the plan
    /// lives.
    /// </summary>
    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_subset_plan_old_to_new_glyph_mapping", CallingConvention = CallingConvention.Cdecl)]
    public static extern nint CreateNewMappingFromPlan(nint plan);

    /// <summary>
    /// Returns a new blob reference that must be released with DestroyBlob.
    /// </summary>
    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_face_reference_blob", CallingConvention = CallingConvention.Cdecl)]
    public static extern nint CreateRefBlobFromFace(nint face);

    /// <summary>
    /// A table the face lacks comes back as an empty blob rather than zero, and that blob still
    /// needs DestroyBlob.
    /// </summary>
    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_face_reference_table", CallingConvention = CallingConvention.Cdecl)]
    public static extern nint GetReferenceTableFromFace(nint face, uint tag);

    /// <summary>
    /// Returns zero if no plan can be computed from the face and input.
    /// </summary>
    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_subset_plan_create_or_fail", CallingConvention = CallingConvention.Cdecl)]
    public static extern nint CreateSubsetPlan(nint face, nint input);

    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_blob_destroy", CallingConvention = CallingConvention.Cdecl)]
    public static extern void DestroyBlob(nint blob);

    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_face_destroy", CallingConvention = CallingConvention.Cdecl)]
    public static extern void DestroyFace(nint face);

    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_subset_input_destroy", CallingConvention = CallingConvention.Cdecl)]
    public static extern void DestroySubsetInput(nint input);

    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_subset_plan_destroy", CallingConvention = CallingConvention.Cdecl)]
    public static extern void DestroySubsetPlan(nint plan);

    /// <summary>
    /// Returns a new subset face, released with DestroyFace, or zero on failure.
    /// </summary>
    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_subset_plan_execute_or_fail", CallingConvention = CallingConvention.Cdecl)]
    public static extern nint ExecutePlan(nint plan);

    /// <summary>
    /// Length comes back as nuint, widened from the native 32-bit unsigned length; the pointer stays valid only
    /// while the blob lives.
    /// </summary>
    public static nint GetBlobData(
        nint blob,
        out nuint length
    )
    {
        // Example: a 1,200-byte blob sets nativeLength to 1200, which is copied into length
        // unchanged.
        nint data = GetBlobDataNative(blob, out uint nativeLength);
        length = nativeLength;
        return data;
    }

    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_blob_get_data", CallingConvention = CallingConvention.Cdecl)]
    private static extern nint GetBlobDataNative(nint blob, out uint length);

    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_blob_get_length", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint GetBlobLength(
        nint blob
    );

    /// <summary>
    /// Looks up the new id for an old glyph id; a key with no mapping gives HarfBuzz's invalid
    /// value, uint.MaxValue.
    /// </summary>
    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_map_get", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint GetIdFromMap(nint map, uint key);

    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_subset_input_get_flags", CallingConvention = CallingConvention.Cdecl)]
    public static extern SubsetFlags GetSubsetInputFlags(nint input);

    /// <summary>
    /// The returned set belongs to the input, so adding to it changes what a plan built later keeps
    /// or drops.
    /// </summary>
    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_subset_input_set", CallingConvention = CallingConvention.Cdecl)]
    public static extern nint GetSubsetInputSet(nint input, SubsetSet set);

    [DllImport(HarfBuzzNativeLibrary, EntryPoint = "hb_subset_input_set_flags", CallingConvention = CallingConvention.Cdecl)]
    public static extern void SetSubsetInputFlags(nint input, SubsetFlags flags);

}
