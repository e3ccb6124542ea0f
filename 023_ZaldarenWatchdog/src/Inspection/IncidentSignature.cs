using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Derives the stable problem-type signature for an incident from its kind, version,
/// channel and a description of what went wrong.
/// </summary>
internal static partial class IncidentSignature
{
    /// <summary>
    /// How many named frames make up a stack fingerprint.
    /// </summary>
    private const int TopFramesInSignature = 8;

    // ── hangs ────────────────────────────────────────────────────────────

    /// <summary>
    /// Hang fingerprint from the main thread's top named frames. The hash identifies
    /// repeated incidents without making the readable key long.
    /// </summary>
    public static string ForHang(
        IReadOnlyList<InspectedThread>? threads,
        string? version,
        string? channel)
    {
        // PickThread can fall back to a non-main thread that has an identifying frame, so the hash
        // may not come from the main thread.
        var main = PickThread(threads, WatchdogThreadKind.Main);
        if (main is null)
        {
            // With no threads, version or channel, this gives
            // "hang|unknown-version|unknown-channel|no-stack".
            return Format("hang", version, channel, "no-stack");
        }

        var hash = HashFrames(main);
        return Format("hang", version, channel, hash ?? "no-stack");
    }

    // ── crashes ──────────────────────────────────────────────────────────

    /// <summary>
    /// Crash fingerprint: exception code plus faulting module at a binary offset, joined to
    /// the faulting thread's stack hash when both are available. The offset is stable
    /// across reboots where absolute addresses are not.
    /// </summary>
    public static string ForCrash(
        FaultInfo? fault,
        IReadOnlyList<InspectedThread>? threads,
        int exitCode,
        string? version,
        string? channel)
    {
        if (fault is null)
        {
            // Without fault information the exit code is the only detail.
            var exitCodeSignature = $"0x{(uint)exitCode:x8}";
            // The unsigned cast writes negative exit codes as eight hex digits, so -1 becomes
            // "0xffffffff".
            return Format("crash", version, channel, exitCodeSignature);
        }

        // The detail takes the form code@detail. Detail is "module+0xrva", the stack hash, or both
        // joined by '|', and it becomes "unknown-module" when neither exists.
        var code = fault.ExceptionCodeName ?? $"0x{fault.ExceptionCode:x8}";
        var where = string.IsNullOrEmpty(fault.FaultingModule)
            ? null
            : $"{fault.FaultingModule}+0x{fault.FaultingRva:x}";

        var thread = NamedThread(threads, fault);

        // A thread whose only signature frame is native adds nothing beyond the faulting
        // module, so its stack is not joined.
        var curated = thread?.SignatureFrames is { Count: 1 } signatureFrames
            && signatureFrames[0]?.Kind == StackFrameKind.Native;
        // A thread with no signature frames left after filtering also hashes to null, which leaves
        // only the module part.
        var stack = thread is null || curated ? null : HashFrames(thread);
        var detail = string.Join("|", new[] { where, stack }.Where(part => part != null));
        return Format("crash", version, channel, $"{code}@{(detail.Length == 0 ? "unknown-module" : detail)}");
    }

    // ── resources ────────────────────────────────────────────────────────

    public static string ForResourceExhaustion(
        string resource,
        string? version,
        string? channel)
    {
        return Format("resource", version, channel, resource);
    }

    /// <summary>
    /// The thread the fault occurred on, when it could be identified. A faulting thread that
    /// is not present in the captured set has no stack to join, which falls back to the
    /// module-only key.
    /// </summary>
    internal static InspectedThread? NamedThread(IReadOnlyList<InspectedThread>? threads, FaultInfo? fault)
    {
        // An OS thread id of 0 counts as unknown, so no thread is matched.
        if (fault is null || fault.FaultingOsThreadId == 0)
        {
            return null;
        }

        return threads?.FirstOrDefault(t => t.OsThreadId == fault.FaultingOsThreadId);
    }

    /// <summary>
    /// Generic type arguments written as <c>[[...]]</c> carry volatile identity that would
    /// yield a new fingerprint whenever a library changes. The shape of the call is the
    /// stable part.
    /// </summary>
    [GeneratedRegex(@"\[\[.*?\]\]", RegexOptions.Singleline)]
    private static partial Regex GenericArgumentsRegex();

    private static InspectedThread? PickThread(IReadOnlyList<InspectedThread>? threads, WatchdogThreadKind kind)
    {
        // Prefer a thread of the requested kind that has an identifying frame, then any
        // thread that has one.
        return threads?.FirstOrDefault(t => t.Kind == kind && t.SignatureFrames.Any(HasIdentity))
            ?? threads?.FirstOrDefault(t => t.SignatureFrames.Any(HasIdentity));
    }

    /// <summary>
    /// Runtime frames never identify a stack.
    /// </summary>
    private static bool HasIdentity(InspectedFrame frame)
    {
        return frame.Kind != StackFrameKind.Runtime;
    }

    /// <summary>
    /// SHA-256 hash of a thread's normalized signature frames, top eight joined by '|';
    /// <c>null</c> when the thread has no such frames. Shared by hang and crash signatures
    /// so one thread's code always fingerprints the same way across both. The first six
    /// bytes, as lowercase hex, are ample for distinguishing problem shapes while keeping
    /// the key short.
    /// </summary>
    private static string? HashFrames(InspectedThread thread)
    {
        // Unstable and repeated frames are filtered before Take. The eight kept are the first
        // eight that survive, not the first eight captured.
        var frames = SignatureFrames(thread.SignatureFrames)
            .Take(TopFramesInSignature)
            .ToList();
        if (frames.Count == 0)
        {
            return null;
        }

        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("|", frames)));
        // Six bytes give twelve lowercase hex characters.
        return Convert.ToHexString(hash, 0, 6).ToLowerInvariant();
    }

    private static IEnumerable<string> SignatureFrames(IEnumerable<InspectedFrame> frames)
    {
        string? previous = null;
        foreach (var frame in frames)
        {
            // Identity, not Display, is normalized, so repetition counts never reach the hash.
            var normalized = Normalize(frame.Identity);
            // Only a frame equal to the one just yielded is skipped, so recursion or collapsed
            // overloads count once. A skipped unstable frame does not reset that comparison.
            if (IsUnstableLeafFrame(normalized)
                || string.Equals(normalized, previous, StringComparison.Ordinal))
            {
                continue;
            }

            yield return normalized;
            previous = normalized;
        }
    }

    private static bool IsUnstableLeafFrame(string frame)
    {
        // These literals are matched after normalization, which is why the PInvoke entry ends in
        // "()". '&&' binds tighter than '||', so each StartsWith goes only with the checks chained
        // to it.
        return frame == "[InlinedCallFrame]"
            || frame == "[DebuggerU2MCatchHandlerFrame]"
            || frame.StartsWith("[HelperMethodFrame", StringComparison.Ordinal)
                && frame.EndsWith("]", StringComparison.Ordinal)
            || frame == "[GCFrame]"
            || frame == "System.Threading.WaitHandle.<WaitOneCore>g____PInvoke|0_0()"
            || frame.StartsWith("System.Runtime.CompilerServices.AsyncTaskMethodBuilder", StringComparison.Ordinal)
                && frame.Contains("+AsyncStateMachineBox", StringComparison.Ordinal)
                && frame.EndsWith(".ExecutionContextCallback()", StringComparison.Ordinal);
    }

    private static string Format(string kind, string? version, string? channel, string detail)
    {
        // Empty version or channel become placeholders, so the key always starts with three
        // fields. The detail itself may contain further '|'.
        return string.Join(
            "|",
            kind,
            string.IsNullOrEmpty(version) ? "unknown-version" : version,
            string.IsNullOrEmpty(channel) ? "unknown-channel" : channel,
            detail);
    }

    /// <summary>
    /// Removes the volatile parts of a method signature or frame: the parameter type list
    /// (overload shapes collapse) and generic type arguments. The name survives – that is
    /// the identity.
    /// </summary>
    private static string Normalize(string frameDisplay)
    {
        if (string.IsNullOrEmpty(frameDisplay))
        {
            return string.Empty;
        }

        // Generic arguments are replaced before the bracket passes run. "Cache`1[[System.Int32,
        // System.Private.CoreLib]].Get(Int32)" ends as "Cache`1[].Get()".
        var withoutGenerics = GenericArgumentsRegex().Replace(frameDisplay, "[]");

        // A '<' only opens a type-argument list when it follows a name; otherwise it is kept
        // as text. Parameter lists are emptied so overloads collapse; the method name and
        // declaring type remain.
        var withoutTypeArgs = StripNested(StripNested(withoutGenerics, '<', '>', requireNameBefore: true), '(', ')', requireNameBefore: false);
        // Angle brackets are emptied before parentheses, so "Walk<Frame>(Frame, Int32)" becomes
        // "Walk<>()".
        return withoutTypeArgs.Trim();
    }

    /// <summary>
    /// Empties each outermost <paramref name="open"/>/<paramref name="close"/> delimited
    /// segment (nesting included), keeping the delimiters. With
    /// <paramref name="requireNameBefore"/>, an opening delimiter that does not follow a name
    /// is kept as plain text.
    /// </summary>
    private static string StripNested(string value, char open, char close, bool requireNameBefore)
    {
        if (value.IndexOf(open) < 0)
        {
            return value;
        }

        var builder = new StringBuilder(value.Length);
        var depth = 0;
        for (var index = 0; index < value.Length; index++)
        {
            var current = value[index];
            if (current == open)
            {
                // Inside a segment every opening delimiter only deepens nesting, so the name check
                // applies only at depth 0: "A<B<C>>" becomes "A<>".
                if (depth > 0 || !requireNameBefore || ClosesAName(value, index))
                {
                    if (depth == 0)
                    {
                        builder.Append(open);
                    }

                    depth++;
                    continue;
                }
            }

            // A closing delimiter with no open segment is kept as text.
            if (current == close && depth > 0)
            {
                depth--;
                if (depth == 0)
                {
                    builder.Append(close);
                }

                continue;
            }

            if (depth == 0)
            {
                builder.Append(current);
            }
        }

        // An unclosed segment (truncated frame) is still closed.
        if (depth > 0)
        {
            // For example, "Foo(Int32, Str" becomes "Foo()".
            builder.Append(close);
        }

        return builder.ToString();
    }

    private static bool ClosesAName(string value, int index)
    {
        // A segment opens a type-argument list after the member or type it applies to
        // (`Walk<Frame>`, `Dictionary<k,v>.KeyCollection`); `a < b > c` comparison operands
        // never do. A bracket at the very start is a lone operand by the same rule.
        if (index == 0)
        {
            return false;
        }

        // In "WaitHandle.<WaitOneCore>g__" the '<' follows '.', so the angle-bracketed name is
        // kept whole.
        var previous = value[index - 1];
        return char.IsLetterOrDigit(previous) || previous is '_';
    }
}
