/*
 * Registry of clipboard format descriptors: the full list, and the subset that a given data object
 * supports.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard
{
    internal interface IClipboardFormatRegistry
    {
        IReadOnlyList<ClipboardFormatDescriptor> Formats { get; }
        IReadOnlyList<ClipboardFormatDescriptor> GetSupportedFormats(IDataObject dataObject);
    }
}
