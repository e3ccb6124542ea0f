/*
 * Turns an enumerated metafile into a list of record objects and answers two yes-or-no questions
 * about record types. CreateRecords gives the enumerator a callback that copies each record's
 * unmanaged payload into a managed array and passes it to CreateRecord, which maps the record type
 * to its parser class. A record whose bytes cannot be copied, that has no parser, or whose parser
 * throws is still kept in the list as an ErrorRecord, so the output keeps the input order.
 * RecordIsDisplayed and RecordIsBitmapOperation are separate lookups that share no state.
 */
using System;
using Zaldaren.Drawing.Imaging.Shapes.Records;
using Zaldaren.Model.Text;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Zaldaren.Drawing.Imaging.Shapes;

public static class MetafileShapeSource
{
    /// <summary>
    /// A new list is built on each call. Each path through the callback adds exactly one entry,
    /// either a parsed record or an ErrorRecord, so the list has one entry per record the
    /// enumerator reports.
    /// </summary>
    public static IList<IShapeMetafileRecord> CreateRecords(IMetafileEnumerator metafileEnumerator)
    {
        List<IShapeMetafileRecord> newMetafileRecords = [];

        // The fifth callback argument is ignored. Every path returns true, failures included, so a
        // bad record is reported only through the list.
        metafileEnumerator.Enumerate((recordType, flags, dataSize, data, _) =>
        {
            // This is declared outside both try blocks so the outer catch can attach the copied
            // bytes. It stays null when the payload pointer is zero.
            byte[]? byteData = null;
            try
            {
                try
                {
                    // With a zero pointer, null is passed on as the data. Types that need no
                    // payload still parse. A parser that wraps the bytes in a MemoryStream throws
                    // ArgumentNullException, which becomes RecordCreateFailure. A negative
                    // dataSize makes the allocation throw, and that is handled like a failed copy.
                    if (data != IntPtr.Zero)
                    {
                        byteData = new byte[dataSize];
                        Marshal.Copy(data, byteData, 0, dataSize);
                    }
                }
                catch (Exception ex)
                {
                    // After a failed copy, the error entry keeps the exception but none of the
                    // enumerated values. Its RecordData carries EmfPlusRecordBase with zero flags,
                    // zero size and null data.
                    newMetafileRecords.Add(new ErrorRecord
                    {
                        Exception = ex,
                        ErrorType = ErrorType.RecordDataMarshalFailure,
                        RecordData = new MetafileRecord
                        {
                            RecordType = EmfPlusRecordType.EmfPlusRecordBase,
                            Flags = 0,
                            DataSize = 0,
                            Data = null
                        }
                    });
                    // Returning here skips CreateRecord, so this record adds only the error entry.
                    return true;
                }

                IShapeMetafileRecord? metafileRecord = CreateRecord(recordType, flags, dataSize, byteData, metafileEnumerator);

                if (metafileRecord != null)
                {
                    newMetafileRecords.Add(metafileRecord);
                }
                else
                {
                    // A null result means no parser exists for this type. The raw type, flags,
                    // size and bytes are kept unchanged, and no Exception is set.
                    IShapeMetafileRecord errorRecord = new ErrorRecord
                    {
                        ErrorType = ErrorType.UnsupportedRecordType,
                        RecordData = new MetafileRecord
                        {
                            RecordType = recordType,
                            Flags = flags,
                            DataSize = dataSize,
                            Data = byteData
                        }
                    };

                    newMetafileRecords.Add(errorRecord);
                }

                return true;
            }
            catch (Exception ex)
            {
                // This catches whatever a parser constructor throws, for example
                // EndOfStreamException when BinaryReader reads past the end of a payload that is
                // too short. The entry keeps the exception together with the original type, flags,
                // size and bytes.
                newMetafileRecords.Add(new ErrorRecord
                {
                    Exception = ex,
                    ErrorType = ErrorType.RecordCreateFailure,
                    RecordData = new MetafileRecord
                    {
                        RecordType = recordType,
                        Flags = flags,
                        DataSize = dataSize,
                        Data = byteData
                    }
                });

                return true;
            }
        });

        return newMetafileRecords;
    }

    /// <summary>
    /// Returns true for the record types that produce visible output: drawing, filling, bit-block
    /// transfer, text and clearing, from both the EMF and the EMF+ ranges. State, object, transform
    /// and clip records fall to false. EmfPolyPolyline16 and EmfStrokeAndFillPath count as
    /// displayed even though CreateRecord has no parser for them.
    /// </summary>
    public static bool RecordIsDisplayed(EmfPlusRecordType recordType)
    {
        return recordType switch
        {
            EmfPlusRecordType.EmfRectangle => true,
            EmfPlusRecordType.EmfBeginPath => true,
            EmfPlusRecordType.EmfEndPath => true,
            EmfPlusRecordType.EmfCloseFigure => true,
            EmfPlusRecordType.EmfStrokeAndFillPath => true,
            EmfPlusRecordType.EmfFillPath => true,
            EmfPlusRecordType.EmfPolyBezierTo16 => true,
            EmfPlusRecordType.EmfPolyPolyline16 => true,
            EmfPlusRecordType.EmfPolyPolygon16 => true,
            EmfPlusRecordType.FillRects => true,
            EmfPlusRecordType.FillPath => true,
            EmfPlusRecordType.DrawPath => true,
            EmfPlusRecordType.DrawImagePoints => true,
            EmfPlusRecordType.EmfBitBlt => true,
            EmfPlusRecordType.EmfStretchBlt => true,
            EmfPlusRecordType.EmfMaskBlt => true,
            EmfPlusRecordType.EmfPlgBlt => true,
            EmfPlusRecordType.EmfSetDIBitsToDevice => true,
            EmfPlusRecordType.EmfStretchDIBits => true,
            EmfPlusRecordType.EmfAlphaBlend => true,
            EmfPlusRecordType.EmfTransparentBlt => true,
            EmfPlusRecordType.EmfPolyBezier => true,
            EmfPlusRecordType.EmfPolygon => true,
            EmfPlusRecordType.EmfPolyline => true,
            EmfPlusRecordType.EmfPolyBezierTo => true,
            EmfPlusRecordType.EmfPolyLineTo => true,
            EmfPlusRecordType.EmfPolyPolyline => true,
            EmfPlusRecordType.EmfPolyPolygon => true,
            EmfPlusRecordType.EmfSetPixelV => true,
            EmfPlusRecordType.EmfAngleArc => true,
            EmfPlusRecordType.EmfEllipse => true,
            EmfPlusRecordType.EmfRoundRect => true,
            EmfPlusRecordType.EmfChord => true,
            EmfPlusRecordType.EmfPie => true,
            EmfPlusRecordType.EmfExtFloodFill => true,
            EmfPlusRecordType.EmfLineTo => true,
            EmfPlusRecordType.EmfArcTo => true,
            EmfPlusRecordType.EmfPolyDraw => true,
            EmfPlusRecordType.EmfStrokePath => true,
            EmfPlusRecordType.EmfFillRgn => true,
            EmfPlusRecordType.EmfFrameRgn => true,
            EmfPlusRecordType.EmfPaintRgn => true,
            EmfPlusRecordType.EmfExtTextOutA => true,
            EmfPlusRecordType.EmfExtTextOutW => true,
            EmfPlusRecordType.EmfPolygon16 => true,
            EmfPlusRecordType.EmfPolyline16 => true,
            EmfPlusRecordType.EmfPolylineTo16 => true,
            EmfPlusRecordType.EmfPolyDraw16 => true,
            EmfPlusRecordType.EmfPolyTextOutA => true,
            EmfPlusRecordType.EmfPolyTextOutW => true,
            EmfPlusRecordType.EmfGlsRecord => true,
            EmfPlusRecordType.EmfGlsBoundedRecord => true,
            EmfPlusRecordType.EmfSmallTextOut => true,
            EmfPlusRecordType.EmfGradientFill => true,
            EmfPlusRecordType.Clear => true,
            EmfPlusRecordType.DrawRects => true,
            EmfPlusRecordType.FillPolygon => true,
            EmfPlusRecordType.DrawLines => true,
            EmfPlusRecordType.FillEllipse => true,
            EmfPlusRecordType.DrawEllipse => true,
            EmfPlusRecordType.FillPie => true,
            EmfPlusRecordType.DrawPie => true,
            EmfPlusRecordType.DrawArc => true,
            EmfPlusRecordType.FillRegion => true,
            EmfPlusRecordType.FillClosedCurve => true,
            EmfPlusRecordType.DrawClosedCurve => true,
            EmfPlusRecordType.DrawCurve => true,
            EmfPlusRecordType.DrawBeziers => true,
            EmfPlusRecordType.DrawImage => true,
            EmfPlusRecordType.DrawString => true,
            EmfPlusRecordType.DrawDriverString => true,
            _ => false,
        };
    }

    /// <summary>
    /// Returns true for the eight bit-block transfer types and also for eleven clip-related EMF and
    /// EMF+ types, so clip changes are grouped with bitmap operations. The transfer types are also
    /// listed in RecordIsDisplayed, but the clip types are not.
    /// </summary>
    public static bool RecordIsBitmapOperation(EmfPlusRecordType recordType)
    {
        return recordType switch
        {
            EmfPlusRecordType.EmfBitBlt => true,
            EmfPlusRecordType.EmfStretchBlt => true,
            EmfPlusRecordType.EmfMaskBlt => true,
            EmfPlusRecordType.EmfPlgBlt => true,
            EmfPlusRecordType.EmfSetDIBitsToDevice => true,
            EmfPlusRecordType.EmfStretchDIBits => true,
            EmfPlusRecordType.EmfAlphaBlend => true,
            EmfPlusRecordType.EmfTransparentBlt => true,
            EmfPlusRecordType.EmfOffsetClipRgn => true,
            EmfPlusRecordType.EmfSetMetaRgn => true,
            EmfPlusRecordType.EmfExcludeClipRect => true,
            EmfPlusRecordType.EmfIntersectClipRect => true,
            EmfPlusRecordType.EmfSelectClipPath => true,
            EmfPlusRecordType.EmfExtSelectClipRgn => true,
            EmfPlusRecordType.ResetClip => true,
            EmfPlusRecordType.SetClipRect => true,
            EmfPlusRecordType.SetClipPath => true,
            EmfPlusRecordType.SetClipRegion => true,
            EmfPlusRecordType.OffsetClip => true,
            _ => false,
        };
    }

    /// <summary>
    /// Maps a record type to its parser and returns null when there is none. Most EMF+ parsers also
    /// receive the record flags. BeginPath, EndPath and CloseFigure use neither flags nor bytes.
    /// Null for EmfPolyPolyline16 and EmfStrokeAndFillPath has the same effect as the default arm.
    /// Exceptions thrown by a parser reach the caller's outer catch.
    /// </summary>
    private static IShapeMetafileRecord? CreateRecord(EmfPlusRecordType recordType, int flags, int dataSize, byte[] data, IMetafileEnumerator metafileEnumerator)
    {
        return recordType switch
        {
            EmfPlusRecordType.DrawImagePoints => new EmfPlusDrawImagePointsRecord(flags, data),
            EmfPlusRecordType.DrawPath => new EmfPlusDrawPathRecord(flags, data),
            EmfPlusRecordType.EmfBeginPath => new BeginPathRecord(),
            EmfPlusRecordType.EmfCloseFigure => new CloseFigureRecord(),
            EmfPlusRecordType.EmfCreateBrushIndirect => new EmfCreateBrushIndirectRecord(data),
            EmfPlusRecordType.EmfEndPath => new EndPathRecord(),
            EmfPlusRecordType.EmfExtCreatePen => new EmfExtCreatePenRecord(data),
            EmfPlusRecordType.EmfHeader => new EmfHeaderRecord(data),
            EmfPlusRecordType.EmfModifyWorldTransform => new ModifyWorldTransformRecord(data),
            EmfPlusRecordType.EmfMoveToEx => new MoveToExRecord(data),
            EmfPlusRecordType.EmfPolyBezierTo16 => new PolyBezierTo16Record(data),
            EmfPlusRecordType.EmfPolyPolygon16 => new PolyPolygon16Record(data),
            EmfPlusRecordType.EmfPolyPolyline16 => null,
            EmfPlusRecordType.EmfRectangle => new Records.RectangleRecord(data),
            EmfPlusRecordType.EmfSelectObject => new SelectObjectRecord(data),
            EmfPlusRecordType.EmfSetMapMode => new SetMapModeRecord(data),
            EmfPlusRecordType.EmfSetWindowExtEx => new SetWindowExtExRecord(data),
            EmfPlusRecordType.EmfSetWindowOrgEx => new SetWindowOrgExRecord(data),
            EmfPlusRecordType.EmfSetViewportExtEx => new SetViewportExtExRecord(data),
            EmfPlusRecordType.EmfSetViewportOrgEx => new SetViewportOrgExRecord(data),
            EmfPlusRecordType.EmfSetWorldTransform => new SetWorldTransformRecord(data),
            EmfPlusRecordType.EmfStrokeAndFillPath => null,
            EmfPlusRecordType.FillPath => new EmfPlusFillPathRecord(flags, data),
            EmfPlusRecordType.FillRects => new EmfPlusFillRectsRecord(flags, data),
            EmfPlusRecordType.Object => new EmfPlusObjectRecord(flags, data),
            EmfPlusRecordType.ScaleWorldTransform => new EmfPlusScaleWorldTransformRecord(flags, data),
            EmfPlusRecordType.SetWorldTransform => new EmfPlusSetWorldTransformRecord(data),
            EmfPlusRecordType.SetPageTransform => new SetPageTransformRecord(data),
            EmfPlusRecordType.TranslateWorldTransform => new EmfPlusTranslateWorldTransformRecord(flags, data),
            _ => null,
        };
    }
}
