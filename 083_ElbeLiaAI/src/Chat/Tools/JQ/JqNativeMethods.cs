/*
 * Declares the P/Invoke surface of the native jq library: the by-value jv struct, its kind codes,
 * and entry points for the interpreter state (init, compile, start, next, teardown) and for jv
 * values (parse, dump, copy, free, kind and error-message access). Strings go in as pointers to
 * caller-prepared NUL-terminated UTF-8 buffers, not as marshalled strings. Reference ownership is
 * not tracked here: JvValue and JqStateHandle copy a value before handing it to a consuming
 * function and free each reference they own.
 */
namespace ElbeLia.AI.Chat.Tools.JQ;

using System.Runtime.InteropServices;

internal static class JqNativeMethods
{
    /// <summary>
    /// This is the same file name as LibJqNative.LibJqDll, which JqEngine checks on disk before any
    /// call. The two names must stay equal for that check to cover the library that actually gets
    /// loaded.
    /// </summary>
    internal const string LibJqDll = "libjq-1.dll";

    /// <summary>
    /// Zero is passed both as the jv_dump_string flags, where no pretty-print bit gives single-line
    /// JSON, and as the jq_start flags.
    /// </summary>
    internal const int PrintCompactFlags = 0;

    /// <summary>
    /// This struct is passed and returned by value, so its field order and sizes have to match the
    /// native jv layout. Otherwise every call that takes or returns a Jv reads shifted fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct Jv
    {
        public byte KindFlags;

        public byte Pad;

        public ushort Offset;

        public int Size;

        public nint U;
    }

    /// <summary>
    /// These values are read straight from jv_get_kind, so their numbering must follow jq's own
    /// kind order. Invalid is what Next returns both at the end of output and on error.
    /// </summary>
    internal enum JvKind
    {
        Invalid = 0,
        Null = 1,
        False = 2,
        True = 3,
        Number = 4,
        String = 5,
        Array = 6,
        Object = 7,
    }

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jq_init",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern nint Init();

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jq_compile",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern int Compile(nint jq, nint programUtf8);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jq_start",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern void Start(
        nint jq,
        Jv input,
        int flags);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jq_next",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern Jv Next(nint jq);

    /// <summary>
    /// jq_teardown takes a pointer to the state pointer. Passing a local copy by ref means the
    /// native side can clear only that copy, so JqStateHandle clears its own field itself.
    /// </summary>
    internal static void Teardown(nint jq)
    {
        nint v = jq;
        JqNativeMethods.TeardownState(ref v);
    }

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jq_teardown",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    private static extern void TeardownState(ref nint jq);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jv_get_refcnt",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern int GetRefCount(Jv input);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jv_parse",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern Jv Parse(nint stringUtf8);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jv_dump_string",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern Jv DumpString(Jv value, int flags);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jv_free",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern void Free(Jv value);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jv_string_value",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern nint GetStringValue(Jv value);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jv_get_kind",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern JvKind GetKind(Jv value);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jv_copy",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern Jv Copy(Jv value);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jv_invalid_has_msg",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern int InvalidHasMessage(Jv value);

    [DllImport(
        JqNativeMethods.LibJqDll,
        EntryPoint = "jv_invalid_get_msg",
        CallingConvention = CallingConvention.Cdecl,
        CharSet = CharSet.Ansi,
        ExactSpelling = true)]
    internal static extern Jv GetInvalidMessage(Jv value);
}
