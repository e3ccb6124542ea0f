using System.Collections.Generic;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard
{
    /// <summary>
    /// Base implementation of an <see cref="IClipboardFormatsProvider"/>.
    /// </summary>
    public abstract class ClipboardFormatsProviderBase : IClipboardFormatsProvider
    {
        public abstract IReadOnlyList<ClipboardFormatDescriptor> GetFormats();

        /// <summary>
        /// Create a descriptor for a custom XML clipboard format.
        /// </summary>
        protected static ClipboardFormatDescriptor CreateXmlDescriptor(
            string formatName,
            ClipboardPayloadKind payloadKind) =>
            new(
                formatName,
                payloadKind,
                dataObject => dataObject.TryGetData<string>(formatName, out var xml)
                    ? xml
                    : null);
    }
}
