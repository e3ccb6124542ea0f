/*
 * Captures the clipboard's format names and the readable data of supported formats once, then
 * answers queries from that capture. A snapshot is Current, Expired or Unavailable. Expire moves
 * Current to Expired, and the shared Unavailable instance never changes. Queries return false once
 * the snapshot is not current, while the two format-list properties throw. State reads and changes
 * go through one lock. Construction fails if a factory returns disposable data. HasCaptureFailures
 * records kinds whose readable formats all came back empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard;

/// <summary>
/// Represents an immutable view of the clipboard contents.
/// </summary>
internal sealed class ClipboardSnapshot
{
    /// <summary>
    /// Guarded by _stateLock; it is set only in constructors and Expire.
    /// </summary>
    private ClipboardSnapshotState State { get; set; }
    private readonly Lock _stateLock = new();
    private readonly Dictionary<string, object?> _clipboardData;

    /// <summary>
    /// Throws InvalidOperationException unless current, unlike ContainsFormat, which returns false.
    /// </summary>
    public IReadOnlyCollection<string> AvailableFormats
    {
        get
        {
            ThrowIfNotCurrent();
            return field;
        }
    } = default!;

    public bool HasSupportedFormat
    {
        get
        {
            // The state test comes first, so SupportedFormats is read only when current and its
            // own check does not throw.
            using var _ = _stateLock.EnterScope();
            return State == ClipboardSnapshotState.Current &&
                   SupportedFormats.Any(IsAvailable);
        }
    }

    public bool IsCurrent => GetState() is ClipboardSnapshotState.Current;

    public bool IsExpired => GetState() is ClipboardSnapshotState.Expired;

    public bool IsUnavailable => GetState() is ClipboardSnapshotState.Unavailable;

    public IReadOnlyList<ClipboardFormatDescriptor> SupportedFormats
    {
        get
        {
            ThrowIfNotCurrent();
            return field;
        }
    } = default!;

    internal bool HasCaptureFailures { get; }

    public ClipboardSnapshot(
        IDataObject dataObject,
        IEnumerable<string> availableFormats,
        IEnumerable<ClipboardFormatDescriptor> supportedFormats)
    {
        State = ClipboardSnapshotState.Current;
        // An ordinal set makes lookups case-sensitive, and null input gives an empty set.
        AvailableFormats = (availableFormats ?? Array.Empty<string>())
            .ToHashSet(StringComparer.Ordinal);
        SupportedFormats = [.. supportedFormats ?? Array.Empty<ClipboardFormatDescriptor>()];
        // Calls each descriptor's factory directly, so a factory exception escapes this
        // constructor unlogged.
        _clipboardData = CaptureData(
            dataObject,
            SupportedFormats,
            format => format.DataFactory!(dataObject),
            out var hasCaptureFailures);
        HasCaptureFailures = hasCaptureFailures;
    }

    internal ClipboardSnapshot(
        IDataObject dataObject,
        IEnumerable<string> availableFormats,
        IEnumerable<ClipboardFormatDescriptor> supportedFormats,
        IClipboardDataObjectProvider dataObjectProvider,
        bool reportCaptureFailures = true)
    {
        ArgumentNullException.ThrowIfNull(dataObjectProvider);

        State = ClipboardSnapshotState.Current;
        AvailableFormats = (availableFormats ?? Array.Empty<string>())
            .ToHashSet(StringComparer.Ordinal);
        SupportedFormats = [.. supportedFormats ?? Array.Empty<ClipboardFormatDescriptor>()];
        // Reads go through the provider, which turns factory exceptions into null and logs only
        // when reportCaptureFailures is true. The coordinator passes false until its last retry.
        _clipboardData = CaptureData(
            dataObject,
            SupportedFormats,
            format => dataObjectProvider.TryGetFormatData<object>(
                    dataObject,
                    format.FormatName,
                    format.DataFactory!,
                    out var data,
                    reportCaptureFailures)
                ? data
                : null,
            out var hasCaptureFailures);
        HasCaptureFailures = hasCaptureFailures;
    }

    /// <summary>
    /// Used only for the static Unavailable instance, which has empty lists and no data.
    /// </summary>
    private ClipboardSnapshot(ClipboardSnapshotState state)
    {
        State = state;
        AvailableFormats = Array.Empty<string>();
        SupportedFormats = Array.Empty<ClipboardFormatDescriptor>();
        _clipboardData = new();
    }

    /// <summary>
    /// True when a supported format of the kind is present by name, even if its data was never
    /// captured.
    /// </summary>
    public bool Contains(ClipboardPayloadKind payloadKind)
    {
        using var _ = _stateLock.EnterScope();
        return State == ClipboardSnapshotState.Current &&
               SupportedFormats.Any(format => format.PayloadKind == payloadKind && IsAvailable(format));
    }

    public bool ContainsFormat(string formatName)
    {
        using var _ = _stateLock.EnterScope();
        return State == ClipboardSnapshotState.Current &&
            AvailableFormats.Contains(formatName);
    }
    public bool TryGetClipboardData<T>(
        ClipboardPayloadKind payloadKind,
        out T? data)
    {
        using var _ = _stateLock.EnterScope();
        if (State == ClipboardSnapshotState.Current)
        {
            // Tries formats of the kind in supported-format order and returns the first captured
            // value of type T. Example: if both trigger XML formats are supported and only the
            // second was read, the first has no entry and the second's string is returned.
            foreach (var format in SupportedFormats.Where(format => format.PayloadKind == payloadKind))
            {
                if (_clipboardData.TryGetValue(format.FormatName, out var value) &&
                    value is T typedValue)
                {
                    data = typedValue;
                    return true;
                }
            }
        }

        data = default;
        return false;
    }

    /// <summary>
    /// Marks the snapshot as stale before replacing it with a newer capture.
    /// </summary>
    internal void Expire()
    {
        using var _ = _stateLock.EnterScope();
        // Expired and Unavailable are final, so a second Expire changes nothing.
        if (State is ClipboardSnapshotState.Expired or ClipboardSnapshotState.Unavailable)
        {
            return;
        }

        State = ClipboardSnapshotState.Expired;
    }

    private bool IsAvailable(ClipboardFormatDescriptor format)
    {
        return AvailableFormats.Contains(format.FormatName);
    }

    private void ThrowIfNotCurrent()
    {
        if (GetState() is not ClipboardSnapshotState.Current)
        {
            throw new InvalidOperationException("This clipboard snapshot is no longer current.");
        }
    }

    private ClipboardSnapshotState GetState()
    {
        using var _ = _stateLock.EnterScope();
        return State;
    }

    private static Dictionary<string, object?> CaptureData(
        IDataObject? dataObject,
        IEnumerable<ClipboardFormatDescriptor> supportedFormats,
        Func<ClipboardFormatDescriptor, object?> dataFactory,
        out bool hasCaptureFailures)
    {
        hasCaptureFailures = false;
        var clipboardData = new Dictionary<string, object?>(StringComparer.Ordinal);
        if (dataObject is null)
        {
            return clipboardData;
        }

        // Failures are counted per payload kind, not per format. Example: if one trigger format
        // reads as null and the other reads a string, Triggers is in both sets and no failure is
        // reported. If both read as null, Triggers is left over after Except and the flag becomes
        // true.
        var formatsWithData = new HashSet<ClipboardPayloadKind>();
        var capturedFormats = new HashSet<ClipboardPayloadKind>();
        // Descriptors without a factory are neither read nor counted as attempted.
        foreach (var format in supportedFormats.Where(format => format.CapturesData))
        {
            formatsWithData.Add(format.PayloadKind);

            var value = dataFactory(format);
            if (value is null)
            {
                continue;
            }

            // One disposable value aborts the whole snapshot, and values already captured are
            // dropped with it.
            if (value is IDisposable disposable)
            {
                disposable.Dispose();
                // Managed COM wrappers can own native handles; a snapshot must not
                // expose disposable clipboard data that callers could dispose later.
                throw new ClipboardSnapshotDataException(
                    "Clipboard snapshots cannot own disposable clipboard data.");
            }

            clipboardData[format.FormatName] = value;
            capturedFormats.Add(format.PayloadKind);
        }

        // Only report kinds we explicitly attempted to capture.
        hasCaptureFailures = formatsWithData
            .Except(capturedFormats)
            .Any();

        return clipboardData;
    }

    /// <summary>
    /// Represents unavailable clipboard data.
    /// </summary>
    public static readonly ClipboardSnapshot Unavailable = new(ClipboardSnapshotState.Unavailable);
}
