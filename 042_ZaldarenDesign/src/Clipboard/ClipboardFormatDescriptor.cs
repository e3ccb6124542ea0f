/*
 * Pairs a clipboard format name with the payload kind it carries and an optional function that
 * reads that format's data from a data object. The name is required; the reader is not.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard;

/// <summary>
/// Identifies a supported clipboard data format.
/// </summary>
[DebuggerDisplay("Payload Kind: {PayloadKind}")]
public sealed class ClipboardFormatDescriptor
{
    public string FormatName { get; }

    public ClipboardPayloadKind PayloadKind { get; }

    public Func<IDataObject, object?>? DataFactory { get; }

    /// <summary>
    /// Snapshots read data only for descriptors with a factory. Others record only that the format
    /// is present.
    /// </summary>
    public bool CapturesData => DataFactory is not null;

    public ClipboardFormatDescriptor(
        string formatName,
        ClipboardPayloadKind payloadKind,
        Func<IDataObject, object?>? dataFactory = null)
    {
        FormatName = formatName ?? throw new ArgumentNullException(nameof(formatName));
        PayloadKind = payloadKind;
        DataFactory = dataFactory;
    }
}
