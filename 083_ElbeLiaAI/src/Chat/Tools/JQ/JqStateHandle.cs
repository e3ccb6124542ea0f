using System;
namespace ElbeLia.AI.Chat.Tools.JQ;

using System.Runtime.InteropServices;

using Zaldaren.Runtime.InteropServices.Managed;

/// <summary>
/// A <see cref="SafeHandle"/> that owns a jq interpreter state pointer (<c>jq_init</c> / <c>jq_teardown</c>).
/// </summary>
/// <remarks>
/// Releasing the handle calls <c>jq_teardown</c>, which takes <c>struct jq_state **</c>; the handle field is
/// cleared afterwards. <see cref="IsInvalid"/> becomes <see langword="true"/> after release.
/// </remarks>
internal sealed class JqStateHandle : SafeHandle
{
    public override bool
        IsInvalid => this.handle == IntPtr.Zero;

    public JqStateHandle()
        : base(IntPtr.Zero, ownsHandle: true)
    {
        // A null state means jq could not allocate; the exception is thrown before SetHandle, so
        // there is no handle to release.
        nint ptr = JqNativeMethods.Init();
        if (ptr == IntPtr.Zero)
        {
            throw new InvalidOperationException("jq_init failed.");
        }

        this.SetHandle(ptr);
        this.ThrowForInvalidHandle();
    }

    /// <summary>
    /// Compiles a NUL-terminated UTF-8 program into the interpreter state.
    /// Source is the script text; it is read while the compiler parses it, then build state is held inside jq
    /// until <see cref="JqNativeMethods.Start"/> / execution and <see cref="JqNativeMethods.Teardown"/> release it.
    /// </summary>
    /// <returns><see langword="true"/> if compile succeeded; <see langword="false"/> if the program was invalid.</returns>
    public bool Compile(SafeHGlobalHandle queryHandle)
    {
        this.ThrowForClosedHandle();
        var jqState = this.handle;

        // The query buffer must stay alive for the duration of this call, since jq reads the
        // program text from it.
        var compiled = JqNativeMethods.Compile(jqState, (nint)queryHandle);
        return compiled != 0;
    }

    /// <summary>
    /// Transfers a new ref to the <see cref="JqStateHandle"/>.
    /// </summary>
    public void Start(JvValue input)
    {
        this.ThrowForClosedHandle();
        // jq_start consumes the jv it receives, so a copy is passed and the caller's JvValue keeps
        // its own reference for Dispose.
        var inputCopy = JqNativeMethods.Copy(input.GetRaw());
        JqNativeMethods.Start(this.handle, inputCopy, JqNativeMethods.PrintCompactFlags);
    }

    /// <summary>
    /// Produces the next jq value.
    /// </summary>
    public JqNativeMethods.Jv Next()
    {
        this.ThrowForClosedHandle();
        // The returned jv is owned by the caller, which must free it before the next call.
        JqNativeMethods.Jv result = JqNativeMethods.Next(this.handle);

        return result;
    }

    protected override bool ReleaseHandle()
    {
        // Guards against a second teardown if release runs after the handle field was already
        // cleared.
        if (this.handle == IntPtr.Zero)
        {
            return true;
        }

        JqNativeMethods.Teardown(this.handle);
        this.handle = IntPtr.Zero;

        return true;
    }

    private void ThrowForInvalidHandle()
    {
        if (this.IsInvalid)
        {
            throw new InvalidOperationException("Attempted to use an invalid jq state handle.");
        }
    }

    private void ThrowForClosedHandle()
    {
        if (this.IsClosed || this.IsInvalid)
        {
            throw new ObjectDisposedException(nameof(JqStateHandle), "Attempted to use a closed jq state handle.");
        }
    }
}
