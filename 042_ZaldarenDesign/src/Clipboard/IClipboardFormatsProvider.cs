/*
 * Public source of clipboard format descriptors, returned as a read-only list.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Clipboard
{
    public interface IClipboardFormatsProvider
    {
        IReadOnlyList<ClipboardFormatDescriptor> GetFormats();
    }
}
