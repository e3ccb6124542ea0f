/*
 * Builds one snapshot per call from the clipboard's data object. The snapshot combines the
 * object's full list of format names, the registry's descriptors matching those names, and data
 * read through the data object provider.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard;

/// <summary>
/// Creates clipboard snapshots from the OS clipboard.
/// </summary>
internal sealed class ClipboardSnapshotFactory
{
    private readonly IClipboardDataObjectProvider _dataObjectProvider;
    private readonly IClipboardFormatRegistry _formatRegistry;

    public ClipboardSnapshotFactory(
        IClipboardDataObjectProvider dataObjectProvider,
        IClipboardFormatRegistry formatRegistry)
    {
        _dataObjectProvider = dataObjectProvider ?? throw new ArgumentNullException(nameof(dataObjectProvider));
        _formatRegistry = formatRegistry ?? throw new ArgumentNullException(nameof(formatRegistry));
    }

    /// <summary>
    /// A null data object yields the shared Unavailable snapshot; ClipboardAccess returns null
    /// after any read error. The reporting flag is passed unchanged to the snapshot, which forwards
    /// it to each format read.
    /// </summary>
    public ClipboardSnapshot Create(bool reportFormatDataReadFailures = true)
    {
        var dataObject = _dataObjectProvider.GetDataObject();
        if (dataObject is null)
        {
            return ClipboardSnapshot.Unavailable;
        }

        var availableFormats = dataObject.GetFormats();
        var supportedFormats = _formatRegistry.GetSupportedFormats(dataObject);
        return new ClipboardSnapshot(
            dataObject,
            availableFormats,
            supportedFormats,
            _dataObjectProvider,
            reportFormatDataReadFailures);
    }
}
