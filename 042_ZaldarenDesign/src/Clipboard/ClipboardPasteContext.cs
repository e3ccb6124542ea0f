using Zaldaren.Model;
using System.Diagnostics;

namespace Zaldaren.Design.Clipboard;

/// <summary>
/// Provides the snapshot and paste request that a V2 clipboard binding needs.
/// </summary>
[DebuggerDisplay("Formatting: {PasteFormatting}, Format Count: {Snapshot.SupportedFormats.Count}")]
internal sealed class ClipboardPasteContext
{
    public IClipboard Binding { get; }

    public PasteFormatting PasteFormatting { get; }

    public ClipboardSnapshot Snapshot { get; }

    /// <summary>
    /// No argument is validated. The coordinator rejects a null binding before building a context
    /// for a paste.
    /// </summary>
    public ClipboardPasteContext(
        IClipboard binding,
        PasteFormatting pasteFormatting,
        ClipboardSnapshot snapshot)
    {
        Binding = binding;
        PasteFormatting = pasteFormatting;
        Snapshot = snapshot;
    }
}
