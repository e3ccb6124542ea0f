/*
 * Applies a SelectObject record by setting the context's selected pen or brush, which later shape
 * parsers use for borders and fills. An index with the high bit set names a stock object, which is
 * built here as a new pen or fill model. Any other index reads the context's object table, which
 * must already hold an entry at that position.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
  using System;
  using System.Drawing;
  using Records;
  using Model;

  public class SelectObjectParser : IShapeRecordParser
  {
    public SelectObjectRecord Record { get; set; }

    public SelectObjectParser(SelectObjectRecord record)
    {
      Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
      // Only forwards the call, because selecting an object creates no shape and needs neither the
      // model nor the index.
      Parse(metafileShapeContext);
    }

    public void Parse(MetafileShapeContext metafileShapeContext)
    {
      // The full index, high bit included, is cast to EmfStockObjects, so only enum members whose
      // values carry that bit can match a case below.
      if ((Record.Index & 0x80000000) != 0)
      {
        var stockObjectIndex = (EmfStockObjects)Record.Index;

        switch (stockObjectIndex)
        {
          case EmfStockObjects.WhiteBrush:
            metafileShapeContext.SelectedBrush = new()
            {
              Type = FillType.Solid,
              SolidColor = Color.White,
            };

            break;
          case EmfStockObjects.LBGrayBrush:
            metafileShapeContext.SelectedBrush = new()
            {
              Type = FillType.Solid,
              SolidColor = Color.Silver,
            };
            break;
          case EmfStockObjects.GrayBrush:
            metafileShapeContext.SelectedBrush = new()
            {
              Type = FillType.Solid,
              SolidColor = Color.Gray,
            };

            break;
          case EmfStockObjects.DkGrayBrush:
            metafileShapeContext.SelectedBrush = new()
            {
              Type = FillType.Solid,
              SolidColor = Color.FromArgb(255, 64, 64, 64),
            };
            break;

          case EmfStockObjects.BlackBrush:
            metafileShapeContext.SelectedBrush = new()
            {
              Type = FillType.Solid,
              SolidColor = Color.Black,
            };
            break;

          // A null brush still replaces the selection, using a fill of type None rather than a
          // null reference.
          case EmfStockObjects.NullBrush:
            metafileShapeContext.SelectedBrush = new()
            {
              Type = FillType.None,
            };
            break;
          case EmfStockObjects.WhitePen:
            metafileShapeContext.SelectedPen = new()
            {
              Type = LineType.Solid,
              Width = 1,
              Fill = new()
              {
                Type = FillType.Solid,
                SolidColor = Color.White,
              }
            };
            break;
          case EmfStockObjects.BlackPen:
            metafileShapeContext.SelectedPen = new()
            {
              Type = LineType.Solid,
              Width = 1,
              Fill = new()
              {
                Type = FillType.Solid,
                SolidColor = Color.Black,
              }
            };
            break;
          // A null pen is stored as a solid line of width 0 whose fill type is None.
          case EmfStockObjects.NullPen:
            metafileShapeContext.SelectedPen = new()
            {
              Type = LineType.Solid,
              Width = 0,
              Fill = new()
              {
                Type = FillType.None
              }
            };
            break;
          // The exception is thrown before any assignment, so the previous pen and brush stay
          // selected, and the dispatcher records a parse failure.
          default:
            throw new Exception("Unsupported Stock Object requested.");
        }
      }
      else
      {
        // The unsigned index is cast to int to index the object table. What that table does with a
        // missing entry depends on its type.
        var selected = metafileShapeContext.EmfObjectTable[(int)Record.Index];

        // A table entry may be a pen model, a fill model or a raw brush record. Any other kind of
        // entry leaves the selection unchanged.
        if (selected is LineModel)
        {
          metafileShapeContext.SelectedPen = selected as LineModel;
        }
        else if (selected is FillModel)
        {
          metafileShapeContext.SelectedBrush = selected as FillModel;
        }
        else if (selected is EmfCreateBrushIndirectRecord)
        {
          // Only the brush record's ColorRef is read, so the result is always a solid fill of that
          // color.
          var logicalBrush = selected as EmfCreateBrushIndirectRecord;
          metafileShapeContext.SelectedBrush = new FillModel()
          {
            Type = FillType.Solid,
            SolidColor = logicalBrush!.LogBrush.ColorRef,
          };
        }
      }
    }
  }
}
