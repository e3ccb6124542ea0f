/*
 * Runs a jq program in-process over a JSON string by calling libjq's C API. RunQuery drives the
 * whole sequence. It creates a jq state, copies the query and the input into null-terminated UTF-8
 * native buffers, compiles the program, parses the input into a jv, starts the program and pulls
 * results with jq_next until one comes back invalid. JqStateHandle owns the native state and
 * JvValue owns each jv; both free their native value on dispose. Most jv functions consume their
 * argument, so a value that is still needed is passed through jv_copy first. Compile, parse and
 * runtime failures come back as a (message, false) tuple rather than as an exception.
 */
using System.Runtime.InteropServices;
using System.Text;
using System;
using System.Threading;

namespace ElbeLia.AI.Chat.Tools.Jq;

/// <summary>
/// P/Invoke declarations for jq's C API. All String values passed are converted to UTF-8 before marshalling.
/// </summary>
internal static class JqNativeMethods
{
    internal const string LibJqDll = "libjq-1.dll";

    internal const int PrintCompactFlags = 0;

    /// <summary>
    /// Numbered to match jq's jv_kind enum, so the int returned by jv_get_kind maps straight onto
    /// these members.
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
        Object = 7
    }

    /// <summary>
    /// jv is a struct passed by value; assume 64-bit platform.
    /// </summary>
    internal struct Jv
    {
        /// <summary>
        /// The fields mirror jq's jv struct one for one, so the struct can be passed to and
        /// returned from native calls by value. U holds either the pointer to the reference-counted
        /// payload or the raw bits of a number.
        /// </summary>
        public byte KindFlags;
        public byte Pad;
        public ushort Offset;
        public int Size;
        public nint U;
    }

    [DllImport(LibJqDll, EntryPoint = "jq_init", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern nint Init();

    [DllImport(LibJqDll, EntryPoint = "jq_compile", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern int Compile(nint jq, nint programUtf8);

    [DllImport(LibJqDll, EntryPoint = "jq_start", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern void Start(nint jq, Jv input, int flags);

    /// <summary>
    /// Each jv returned here belongs to the caller and must be freed; RunQuery wraps it in a
    /// JvValue for that.
    /// </summary>
    [DllImport(LibJqDll, EntryPoint = "jq_next", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern Jv Next(nint jq);

    [DllImport(LibJqDll, EntryPoint = "jq_teardown", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    private static extern void TeardownState(ref nint jq);

    [DllImport(LibJqDll, EntryPoint = "jv_get_refcnt", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern int GetRefCount(Jv input);

    /// <summary>
    /// Returns an invalid jv, possibly carrying a message, when the text is not valid JSON;
    /// RunQuery checks the kind before using the result.
    /// </summary>
    [DllImport(LibJqDll, EntryPoint = "jv_parse", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern Jv Parse(nint stringUtf8);

    [DllImport(LibJqDll, EntryPoint = "jv_dump_string", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern Jv DumpString(Jv value, int flags);

    [DllImport(LibJqDll, EntryPoint = "jv_free", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern void Free(Jv value);

    [DllImport(LibJqDll, EntryPoint = "jv_string_value", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern nint GetStringValue(Jv value);

    [DllImport(LibJqDll, EntryPoint = "jv_get_kind", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern JvKind GetKind(Jv value);

    [DllImport(LibJqDll, EntryPoint = "jv_copy", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern Jv Copy(Jv value);

    [DllImport(LibJqDll, EntryPoint = "jv_invalid_has_msg", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern int InvalidHasMessage(Jv value);

    [DllImport(LibJqDll, EntryPoint = "jv_invalid_get_msg", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
    internal static extern Jv GetInvalidMessage(Jv value);

    /// <summary>
    /// jq_teardown takes the address of the state pointer. Passing a local copy by ref leaves the
    /// caller's value untouched, so JqStateHandle clears its own handle field itself.
    /// </summary>
    internal static void Teardown(nint jq)
    {
        nint arg = jq;
        TeardownState(ref arg);
    }
}

/// <summary>
/// Safe handle that releases a jq state via jq_teardown when closed.
/// </summary>
internal sealed class JqStateHandle : SafeHandle
{
    public override bool IsInvalid => handle == IntPtr.Zero;

    public JqStateHandle() : base(IntPtr.Zero, ownsHandle: true)
    {
        // A null result from jq_init throws, so a constructed handle always holds a live state
        // until it is closed.
        nint ptr = JqNativeMethods.Init();
        if (ptr == IntPtr.Zero)
        {
            throw new InvalidOperationException("jq_init failed.");
        }

        SetHandle(ptr);
        ThrowForInvalidHandle();
    }

    public bool Compile(Zaldaren.Runtime.InteropServices.Managed.SafeHGlobalHandle queryHandle)
    {
        ThrowForClosedHandle();
        // jq_compile returns nonzero on success; the buffer must hold a null-terminated UTF-8
        // program, as produced by MarshalStringToUtf8.
        return JqNativeMethods.Compile(handle, (nint)queryHandle) != 0;
    }

    public void Start(JvValue input)
    {
        ThrowForClosedHandle();

        // jq_start takes ownership of the jv, so copy it first.
        JqNativeMethods.Jv copy = JqNativeMethods.Copy(input.GetRaw());
        // The caller's JvValue keeps its own reference and still frees it on dispose.
        JqNativeMethods.Start(handle, copy, JqNativeMethods.PrintCompactFlags);
    }

    public JqNativeMethods.Jv Next()
    {
        ThrowForClosedHandle();
        return JqNativeMethods.Next(handle);
    }

    /// <summary>
    /// SafeHandle calls this at most once when the handle is closed or finalized; zeroing the field
    /// afterwards keeps IsInvalid true from then on.
    /// </summary>
    protected override bool ReleaseHandle()
    {
        if (handle == IntPtr.Zero)
        {
            return true;
        }

        JqNativeMethods.Teardown(handle);
        handle = IntPtr.Zero;

        return true;
    }

    private void ThrowForInvalidHandle()
    {
        if (IsInvalid)
        {
            throw new InvalidOperationException("Attempted to use an invalid jq state handle.");
        }
    }

    /// <summary>
    /// Checked before every native call, so a torn-down state pointer is never passed back to
    /// libjq.
    /// </summary>
    private void ThrowForClosedHandle()
    {
        if (IsClosed || IsInvalid)
        {
            throw new ObjectDisposedException(nameof(JqStateHandle), "Attempted to use a closed jq state handle.");
        }
    }
}

/// <summary>
/// Owning wrapper around a jq jv that frees it when disposed.
/// </summary>
internal sealed class JvValue : IDisposable
{
    private readonly JqNativeMethods.Jv value;
    /// <summary>
    /// Makes Dispose idempotent, so jv_free runs only once for the single reference this instance
    /// owns.
    /// </summary>
    private bool disposed;

    internal JvValue(JqNativeMethods.Jv value)
    {
        this.value = value;
    }

    public static JvValue Parse(Zaldaren.Runtime.InteropServices.Managed.SafeHGlobalHandle stringHandle)
    {
        return new JvValue(JqNativeMethods.Parse((nint)stringHandle));
    }

    /// <summary>
    /// Returns the struct without taking a reference; a caller that passes it to a consuming
    /// function must copy it first, as Start does.
    /// </summary>
    public JqNativeMethods.Jv GetRaw()
    {
        ThrowIfDisposed();
        return value;
    }

    /// <summary>
    /// jv_get_kind only reads the value, so no copy is needed here.
    /// </summary>
    public JqNativeMethods.JvKind GetKind()
    {
        ThrowIfDisposed();
        return JqNativeMethods.GetKind(value);
    }

    public bool InvalidHasMessage()
    {
        ThrowIfDisposed();

        // jv_invalid_has_msg consumes the jv value, hence the copy.
        return JqNativeMethods.InvalidHasMessage(JqNativeMethods.Copy(value)) != 0;
    }

    public string GetInvalidMessage()
    {
        ThrowIfDisposed();

        if (JqNativeMethods.GetKind(value) != JqNativeMethods.JvKind.Invalid)
        {
            throw new InvalidOperationException("GetInvalidMessage may only be called when GetKind() is Invalid; calling it on other kinds can cause native access violations.");
        }

        // jv_invalid_get_msg consumes the copy and returns the message as a new jv. A string
        // message is read as is, while an object message is turned into its compact JSON text.
        JqNativeMethods.Jv msgJv = JqNativeMethods.GetInvalidMessage(JqNativeMethods.Copy(value));
        if (JqNativeMethods.GetKind(msgJv) != JqNativeMethods.JvKind.String)
        {
            // A message that is not a string is dumped to compact JSON; DumpString consumes it.
            msgJv = JqNativeMethods.DumpString(msgJv, JqNativeMethods.PrintCompactFlags);
        }
        // The string pointer refers to memory owned by msgJv, so it is converted to a managed
        // string before the finally block frees the jv.
        try
        {
            return JvToString(msgJv);
        }
        finally
        {
            JqNativeMethods.Free(msgJv);
        }
    }

    public string DumpToCompactString()
    {
        ThrowIfDisposed();

        // Example: a number output of 1.5 dumps to the string jv "1.5". The copy keeps this
        // instance's own reference alive after DumpString consumes its argument.
        JqNativeMethods.Jv dump = JqNativeMethods.DumpString(JqNativeMethods.Copy(value), JqNativeMethods.PrintCompactFlags);
        try
        {
            return JvToString(dump);
        }
        finally
        {
            JqNativeMethods.Free(dump);
        }
    }

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        disposed = true;
        JqNativeMethods.Free(value);
    }

    private void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(nameof(JvValue), "The underlying jv has been freed.");
        }
    }

    private static string JvToString(JqNativeMethods.Jv j)
    {
        // Only valid for string-kind jvs; both callers pass a string, either the message itself or
        // a DumpString result.
        return PtrToUtf8String(JqNativeMethods.GetStringValue(j));
    }

    private static string PtrToUtf8String(nint ptr)
    {
        // A null pointer becomes an empty string instead of null.
        if (ptr == IntPtr.Zero)
        {
            return string.Empty;
        }

        // Marshal.PtrToStringUTF8 requires .NET 5+.
        return Marshal.PtrToStringUTF8(ptr) ?? string.Empty;
    }
}

/// <summary>
/// Runs a jq query against a JSON input using the libjq C API (defined in libjq-1.dll).
/// </summary>
internal static class LibJqNative
{
    public const string LibJqDll = JqNativeMethods.LibJqDll;

    /// <summary>
    /// Returns (output, true) with each result on its own line, or (error text, false). Only
    /// cancellation and failures while allocating the state or the buffers surface as exceptions.
    /// </summary>
    public static (string Text, bool Success) RunQuery(string query, string jsonInput, CancellationToken cancellationToken)
    {
        if (string.IsNullOrEmpty(query))
        {
            return ("Query must not be null or empty.", false);
        }

        // Cancellation is checked only between native steps and before each jq_next, so a single
        // long native call runs to completion before cancellation is observed.
        cancellationToken.ThrowIfCancellationRequested();

        using JqStateHandle jqState = new JqStateHandle();
        using Zaldaren.Runtime.InteropServices.Managed.SafeHGlobalHandle queryHandle = MarshalStringToUtf8(query);
        using Zaldaren.Runtime.InteropServices.Managed.SafeHGlobalHandle inputHandle = MarshalStringToUtf8(jsonInput ?? string.Empty);

        // The using declarations dispose in reverse order on every return: the input jv first,
        // then the two native buffers, then the jq state.
        cancellationToken.ThrowIfCancellationRequested();

        // The program is compiled before the input is parsed, so an invalid program is reported
        // even when the JSON is also invalid.
        if (!jqState.Compile(queryHandle))
        {
            return ("jq_compile failed: invalid program.", false);
        }

        cancellationToken.ThrowIfCancellationRequested();

        using JvValue inputValue = JvValue.Parse(inputHandle);

        // A parse failure returns jv_parse's own message when it has one, and a generic message
        // otherwise.
        if (inputValue.GetKind() == JqNativeMethods.JvKind.Invalid)
        {
            return (inputValue.InvalidHasMessage()
                        ? inputValue.GetInvalidMessage()
                        : "jv_parse failed: invalid JSON input.", false);
        }

        cancellationToken.ThrowIfCancellationRequested();

        // Start takes its own copy, so inputValue is still freed when the method returns.
        jqState.Start(inputValue);

        var sb = new StringBuilder();

        // jq_next yields one output per call. An invalid jv without a message marks the end of the
        // stream. One with a message is a runtime error, which returns failure and drops any
        // outputs already collected.
        while (true)
        {
            cancellationToken.ThrowIfCancellationRequested();

            using var outValue = new JvValue(jqState.Next());

            if (outValue.GetKind() == JqNativeMethods.JvKind.Invalid)
            {
                if (outValue.InvalidHasMessage())
                {
                    return ("jq failed: " + outValue.GetInvalidMessage(), false);
                }

                break;
            }

            // Outputs are joined by single newlines as compact JSON; e.g. the query .[] over
            // [1,"a"] gives 1, a newline, then "a" with its quotes.
            if (sb.Length > 0)
            {
                sb.Append('\n');
            }

            sb.Append(outValue.DumpToCompactString());
        }

        // A program with no outputs, such as empty, returns an empty string with success true.
        return (sb.ToString(), true);
    }

    private static Zaldaren.Runtime.InteropServices.Managed.SafeHGlobalHandle MarshalStringToUtf8(string s)
    {
        // The terminator is appended before encoding so native code sees a C string; e.g. "ab"
        // becomes 3 bytes.
        byte[] bytes = Encoding.UTF8.GetBytes(s + "\0");

        var handle = new Zaldaren.Runtime.InteropServices.Managed.SafeHGlobalHandle(bytes.Length);
        if (handle.IsInvalid)
        {
            throw new InvalidOperationException("Failed to allocate handle");
        }

        // If the copy fails, the buffer is disposed before rethrowing; on success, ownership
        // passes to the caller's using declaration.
        try
        {
            Marshal.Copy(bytes, 0, (nint)handle, bytes.Length);
            return handle;
        }
        catch
        {
            handle.Dispose();
            throw;
        }
    }
}
