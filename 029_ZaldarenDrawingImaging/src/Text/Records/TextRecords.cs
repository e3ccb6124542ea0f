/*
 * Holds the four collections of text data behind ITextRecords: text elements, lines, rectangles
 * and font records keyed by IFontRecordKey. The properties return the backing collections
 * themselves, so callers fill them directly. Calibration is a separate settable value.
 */
using System.Collections.Generic;
using Zaldaren.Model.Text;

namespace Zaldaren.Drawing.Imaging.Text.Records;

public sealed class TextRecords : InfiniteLifetimeMarshalByRefObject, ITextRecords
{
    private readonly List<TextElement> textElements;

    private readonly List<LineRecord> lineRecords;

    private readonly List<RectangleRecord> rectangleRecords;

    private readonly Dictionary<IFontRecordKey, IFontRecord> fontRecords;

    public float Calibration { get; set; }

    public IList<TextElement> TextElements => this.textElements;

    public IList<LineRecord> LineRecords => this.lineRecords;

    public IList<RectangleRecord> RectangleRecords => this.rectangleRecords;

    public IDictionary<IFontRecordKey, IFontRecord> FontRecords => this.fontRecords;

    public TextRecords()
    {
        this.textElements = new List<TextElement>();
        this.lineRecords = new List<LineRecord>();
        this.rectangleRecords = new List<RectangleRecord>();
        this.fontRecords = new Dictionary<IFontRecordKey, IFontRecord>();
    }

    /// <summary>
    /// Keeps the given collections by reference without copying or null checks, so the caller and
    /// this object see the same changes.
    /// </summary>
    public TextRecords(
        List<TextElement> textElements,
        List<LineRecord> lineRecords,
        List<RectangleRecord> rectangleRecords,
        Dictionary<IFontRecordKey, IFontRecord> fontRecords)
    {
        this.textElements = textElements;
        this.lineRecords = lineRecords;
        this.rectangleRecords = rectangleRecords;
        this.fontRecords = fontRecords;
    }
}
