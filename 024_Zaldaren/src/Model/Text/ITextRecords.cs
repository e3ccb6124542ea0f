/*
 * Groups the text elements, line and rectangle records that an ITextProvider fills, with font
 * records looked up by IFontRecordKey.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Model.Text;

[CLSCompliant(false)]
public interface ITextRecords
{
    IList<TextElement> TextElements { get; }
    IList<LineRecord> LineRecords { get; }
    IList<RectangleRecord> RectangleRecords { get; }
    IDictionary<IFontRecordKey, IFontRecord> FontRecords { get; }
}
