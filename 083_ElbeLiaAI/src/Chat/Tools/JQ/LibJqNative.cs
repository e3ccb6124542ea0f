using System;
using System.Threading;
namespace ElbeLia.AI.Chat.Tools.JQ;

using System.Runtime.InteropServices;
using System.Text;

using Zaldaren.Runtime.InteropServices.Managed;

internal static class LibJqNative
{
    public const string LibJqDll = "libjq-1.dll";

    /// <summary>
    /// Parses <paramref name="jsonInput"/>, compiles <paramref name="query"/>, runs it, and returns
    /// newline-separated outputs. Stops when jq reports end-of-stream; returns the error message with
    /// <c>Ok</c> set to <see langword="false"/> if compile, parse or runtime produced an error.
    /// </summary>
    public static (string Output, bool Ok) RunQuery(string query, string jsonInput, CancellationToken cancellationToken)
    {
        // Checked before any native allocation so an empty query costs no jq state.
        if (string.IsNullOrEmpty(query))
        {
            return ("Query must not be null or empty.", false);
        }

        cancellationToken.ThrowIfCancellationRequested();

        // Three distinct native resources: jq interpreter state, UTF-8 program text, and parsed input.
        using JqStateHandle jqStateHandle = new JqStateHandle();
        using SafeHGlobalHandle queryHandle = MarshalStringToUtf8(query);
        using SafeHGlobalHandle jsonInputHandle = MarshalStringToUtf8(jsonInput ?? string.Empty);

        // Cancellation is checked between each native step; jq itself cannot be interrupted once a
        // call is running.
        cancellationToken.ThrowIfCancellationRequested();

        if (!jqStateHandle.Compile(queryHandle))
        {
            return ("jq_compile failed: invalid program.", false);
        }

        cancellationToken.ThrowIfCancellationRequested();

        // Assigned to a using variable immediately so the parsed input is freed on every return
        // path, including compile failure paths below.
        JvValue inputJv = JvValue.Parse(jsonInputHandle);
        using JvValue success = inputJv;
        // An Invalid parse result means malformed JSON input; its message, when present, is jq's
        // parse error text.
        if (success.GetKind() == JqNativeMethods.JvKind.Invalid)
        {
            string parseError = success.InvalidHasMessage()
                ? success.GetInvalidMessage()
                : "jv_parse failed: invalid JSON input.";
            return (parseError, false);
        }

        cancellationToken.ThrowIfCancellationRequested();

        // jq_start consumes a copy of the input reference; the original is freed on dispose.
        jqStateHandle.Start(success);

        var parts = new StringBuilder();

        // Drain outputs until Invalid: normal finish has no error message; otherwise surface the message.
        // Each non-error kind must be freed before the next jq_next.
        while (true)
        {
            cancellationToken.ThrowIfCancellationRequested();

            using JvValue result = new(jqStateHandle.Next());
            // Invalid without a message is jq's normal end of output; with a message it is a
            // runtime error.
            if (result.GetKind() == JqNativeMethods.JvKind.Invalid)
            {
                if (result.InvalidHasMessage())
                {
                    return ($"jq failed: {result.GetInvalidMessage()}", false);
                }
                break;
            }

            // Outputs are newline-separated; for example three outputs 1, 2, 3 yield "1\n2\n3".
            if (parts.Length > 0)
            {
                parts.Append('\n');
            }

            parts.Append(result.DumpToCompactString());
        }

        return (parts.ToString(), true);
    }

    /// <summary>
    /// Allocates a native buffer and copies UTF-8 bytes followed by a NUL terminator for <c>char const *</c>
    /// arguments to <c>jv_parse</c> / <c>jq_compile</c>.
    /// </summary>
    private static SafeHGlobalHandle MarshalStringToUtf8(string s)
    {
        // The appended NUL terminates the native C string; for example "." becomes the two bytes
        // for "." and 0.
        byte[] bytes = Encoding.UTF8.GetBytes(s + '\0');
        var handle = new SafeHGlobalHandle(bytes.Length);

        if (handle.IsInvalid)
        {
            throw new InvalidOperationException("Failed to allocate handle");
        }

        try
        {
            Marshal.Copy(bytes, 0, (nint)handle, bytes.Length);
            return handle;
        }
        catch
        {
            // Frees the buffer if the copy fails so the allocation is never leaked.
            handle.Dispose();
            throw;
        }
    }
}
