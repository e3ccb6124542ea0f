using System;
namespace ElbeLia.AI.Chat.Tools.JQ;

using System.Runtime.InteropServices;

using Zaldaren.Runtime.InteropServices.Managed;

/// <summary>
/// Minimal wrapper over a <see cref="JqNativeMethods.Jv"/> owning one native reference:
/// <see cref="JqNativeMethods.Parse"/>, then <see cref="Dispose"/> calls <see cref="JqNativeMethods.Free"/>.
/// </summary>
internal sealed class JvValue : IDisposable
{
    private readonly JqNativeMethods.Jv value;

    private bool disposed;

    internal JvValue(JqNativeMethods.Jv value)
    {
        this.value = value;
    }

    /// <summary>
    /// The returned value owns the parse result, including an Invalid kind on malformed JSON, and
    /// must be disposed.
    /// </summary>
    public static JvValue Parse(SafeHGlobalHandle stringHandle) =>
        new(JqNativeMethods.Parse((nint)stringHandle));

    public JqNativeMethods.Jv GetRaw()
    {
        this.ThrowIfDisposed();
        return this.value;
    }

    public JqNativeMethods.JvKind GetKind()
    {
        this.ThrowIfDisposed();
        return JqNativeMethods.GetKind(this.value);
    }

    public bool InvalidHasMessage()
    {
        this.ThrowIfDisposed();

        // Use a copy to get the message without consuming the original reference
        return JqNativeMethods.InvalidHasMessage(JqNativeMethods.Copy(this.value)) != 0;
    }

    public string GetInvalidMessage()
    {
        this.ThrowIfDisposed();

        // jv_invalid_get_msg is only valid for Invalid kinds, so this check keeps a wrong-kind
        // call from reaching native code.
        if (JqNativeMethods.GetKind(this.value) != JqNativeMethods.JvKind.Invalid)
        {
            throw new InvalidOperationException(
                "GetInvalidMessage may only be called when GetKind() is Invalid; calling it on other kinds can cause native access violations.");
        }

        // Take a copy of the invalid message so it does not otherwise get consumed.
        JqNativeMethods.Jv messageValue = JqNativeMethods.GetInvalidMessage(JqNativeMethods.Copy(this.value));
        if (JqNativeMethods.GetKind(messageValue) != JqNativeMethods.JvKind.String)
        {
            // A message that is not a string is dumped to compact JSON; DumpString consumes it.
            messageValue = JqNativeMethods.DumpString(messageValue, JqNativeMethods.PrintCompactFlags);
        }

        try
        {
            return JvToString(messageValue);
        }
        finally
        {
            // Freed in finally so the message jv is released even if string conversion throws.
            JqNativeMethods.Free(messageValue);
        }
    }

    /// <summary>
    /// Renders this value as compact jq JSON (native <see cref="JqNativeMethods.DumpString"/>), owning the result ref.
    /// Uses a copy of this <see cref="JqNativeMethods.Jv"/> so the source value still has a valid reference for
    /// <see cref="Dispose"/> after dump consumes its argument.
    /// </summary>
    public string DumpToCompactString()
    {
        this.ThrowIfDisposed();

        JqNativeMethods.Jv encoded = JqNativeMethods.DumpString(
            JqNativeMethods.Copy(this.value),
            JqNativeMethods.PrintCompactFlags);
        try
        {
            return JvToString(encoded);
        }
        finally
        {
            JqNativeMethods.Free(encoded);
        }
    }

    public void Dispose()
    {
        if (this.disposed)
        {
            return;
        }

        // Set before Free so a repeated Dispose never frees the same reference twice.
        this.disposed = true;
        JqNativeMethods.Free(this.value);
    }

    private void ThrowIfDisposed()
    {
        if (this.disposed)
        {
            throw new ObjectDisposedException(nameof(JvValue), "The underlying jv has been freed.");
        }
    }

    private static string JvToString(JqNativeMethods.Jv j)
    {
        nint ptr = JqNativeMethods.GetStringValue(j);
        return PtrToUtf8String(ptr);
    }

    /// <summary>
    /// A null pointer maps to an empty string instead of throwing.
    /// </summary>
    private static string PtrToUtf8String(nint ptr)
    {
        if (ptr == IntPtr.Zero)
        {
            return string.Empty;
        }

        // The string ends at its first NUL byte (net48's Marshal has no PtrToStringUTF8).
        var length = 0;
        while (Marshal.ReadByte(ptr, length) != 0)
        {
            length++;
        }

        var bytes = new byte[length];
        Marshal.Copy(ptr, bytes, 0, length);
        return System.Text.Encoding.UTF8.GetString(bytes);
    }
}
