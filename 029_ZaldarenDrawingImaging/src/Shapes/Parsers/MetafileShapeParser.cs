/*
 * Walks a sequence of metafile records in order and turns each one into shapes, changes to the
 * shared MetafileShapeContext, or error entries in ModelShapes. A record's position in the
 * sequence is the key it is stored under in Errors or in a parser's shape collection, so any
 * result can be traced back to its record. Records already flagged as errors are stored as they
 * are; every other record goes through CreateParser, which picks a parser by record type. The
 * parsers read and update the context's draw location, current path, selected pen and brush, and
 * object table, so later records depend on earlier ones and the records must arrive in metafile
 * order.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
  using System;
  using System.Collections.Generic;
  using Model;
  using Records;

  public static class MetafileShapeParser
  {
    public static void Parse(
      MetafileShapeContext metafileShapeContext,
      ModelShapes modelShapes,
      IEnumerable<IShapeMetafileRecord> metafileRecords)
    {
      // Counts every record, including errors and types with no parser, so the keys match input
      // positions; for example, the third record is keyed 2 whatever happened to the first two.
      var currentRecordIndex = 0;
      foreach (var metafileRecord in metafileRecords)
      {
        // A record the reader already marked as an error is wrapped directly and is never passed
        // to a parser.
        if (metafileRecord is ErrorRecord errorRecord)
        {
          modelShapes.Errors.Add(currentRecordIndex, new ErrorModel(errorRecord));
        }
        else
        {
          try
          {
            // Record types with no parser yield null, and the null-conditional call skips them
            // without adding an error entry.
            var parser = CreateParser(metafileRecord);
            parser?.Parse(metafileShapeContext, modelShapes, currentRecordIndex);
          }
          catch (Exception ex)
          {
            var errorModel = new ErrorModel
            {
              Exception = ex,
              ErrorType = ErrorType.RecordParseFailure,
              Record = metafileRecord
            };
            modelShapes.Errors.Add(currentRecordIndex, errorModel);
          }
        }

        // Runs on both branches, so the index advances exactly once per record.
        currentRecordIndex++;
      }
    }

    /// <summary>
    /// Picks a parser by comparing the record's type code as an int against
    /// System.Drawing.Imaging.EmfPlusRecordType values, which covers both EMF and EMF+ codes. Each
    /// cast assumes the record object has the class that matches its type code; a mismatch throws
    /// InvalidCastException, and Parse records that as a parse failure.
    /// </summary>
    internal static IShapeRecordParser? CreateParser(IShapeMetafileRecord metafileRecord)
    {
      switch ((int)metafileRecord.RecordType)
      {
        case (int)System.Drawing.Imaging.EmfPlusRecordType.DrawImagePoints:
          return new EmfPlusDrawImagePointsParser((EmfPlusDrawImagePointsRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.DrawPath:
          return new EmfPlusDrawPathParser((EmfPlusDrawPathRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfBeginPath:
          // The begin, close and end path parsers take no record, because the record type alone
          // carries their meaning.
          return new BeginPathParser();
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfCloseFigure:
          return new CloseFigureParser();
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfCreateBrushIndirect:
          return new CreateBrushIndirectParser((EmfCreateBrushIndirectRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfEndPath:
          return new EndPathParser();
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfExtCreatePen:
          return new ExtCreatePenParser((EmfExtCreatePenRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfHeader:
          return new EmfHeaderParser((EmfHeaderRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfModifyWorldTransform:
          return new ModifyWorldTransformParser((ModifyWorldTransformRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfMoveToEx:
          return new MoveToExParser((MoveToExRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfPolyBezierTo16:
          return new PolyBezierTo16Parser((PolyBezierTo16Record)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfPolyPolygon16:
          return new PolyPolygon16Parser((PolyPolygon16Record)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfRectangle:
          return new RectangleParser((RectangleRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfSelectObject:
          return new SelectObjectParser((SelectObjectRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfSetViewportExtEx:
          return new SetViewportExtExParser((SetViewportExtExRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.EmfSetWorldTransform:
          return new SetWorldTransformParser((SetWorldTransformRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.FillPath:
          return new EmfPlusFillPathParser((EmfPlusFillPathRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.FillRects:
          return new EmfPlusFillRectsParser((EmfPlusFillRectsRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.Object:
          return new EmfPlusObjectParser((EmfPlusObjectRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.ScaleWorldTransform:
          return new EmfPlusScaleWorldTransformParser((EmfPlusScaleWorldTransformRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.SetWorldTransform:
          return new EmfPlusSetWorldTransformParser((EmfPlusSetWorldTransformRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.SetPageTransform:
          return new SetPageTransformParser((SetPageTransformRecord)metafileRecord);
        case (int)System.Drawing.Imaging.EmfPlusRecordType.TranslateWorldTransform:
          return new EmfPlusTranslateWorldTransformParser((EmfPlusTranslateWorldTransformRecord)metafileRecord);
        // Every other record type returns null, and Parse skips it silently.
        default:
          return null;
      }
    }
  }
}
