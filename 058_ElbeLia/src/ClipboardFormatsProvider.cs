/*
 * Supplies the clipboard layer with the formats this application recognizes, which is a single XML
 * format carrying table-cell data.
 */
using System.Collections.Generic;

using Zaldaren.Design.Clipboard;
using ElbeLia.Shapes.Controls.Tables;

namespace ElbeLia
{
    internal sealed class ClipboardFormatsProvider : ClipboardFormatsProviderBase
    {
        /// <summary>
        /// Built once and shared, so every call to GetFormats returns this same list instance.
        /// </summary>
        private static readonly IReadOnlyList<ClipboardFormatDescriptor> KnownFormats =
            new[]
            {
                CreateXmlDescriptor(TableCellsClipboardData.XmlDataFormat.Name, ClipboardPayloadKind.TableCells)
            };

        public override IReadOnlyList<ClipboardFormatDescriptor> GetFormats()
        {
            return KnownFormats;
        }
    }
}
