/*
 * Flattens every provider's descriptors into one list and an ordinal, case-sensitive name index,
 * then matches a data object's format names against that index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard;

/// <summary>
/// Collects format descriptors from the providers and maps format names to them.
/// </summary>
internal sealed class ClipboardFormatRegistry : IClipboardFormatRegistry
{
    private readonly IReadOnlyDictionary<string, ClipboardFormatDescriptor> _formatsByName;

    public IReadOnlyList<ClipboardFormatDescriptor> Formats { get; }

    public ClipboardFormatRegistry(IReadOnlyList<IClipboardFormatsProvider>? formatProviders)
    {
        var formats = formatProviders?.SelectMany(provider => provider.GetFormats()).ToList();
        Formats = formats is not null && formats.Any() ? formats : new List<ClipboardFormatDescriptor>();
        // ToDictionary throws ArgumentException on a repeated format name, so names must be unique
        // across all providers.
        _formatsByName = Formats.ToDictionary(format => format.FormatName, StringComparer.Ordinal);
    }

    public IReadOnlyList<ClipboardFormatDescriptor> GetSupportedFormats(IDataObject? dataObject)
    {
        if (dataObject is null)
        {
            return Array.Empty<ClipboardFormatDescriptor>();
        }

        var supportedFormats = new List<ClipboardFormatDescriptor>();
        // The result follows the data object's format order, which decides which format
        // TryGetClipboardData tries first. Names without a descriptor are skipped.
        foreach (var formatName in dataObject.GetFormats())
        {
            if (_formatsByName.TryGetValue(formatName, out var format))
            {
                supportedFormats.Add(format);
            }
        }

        return supportedFormats;
    }
}
