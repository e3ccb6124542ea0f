/*
 * Adds a filled rectangle shape at the record's index, built from the first rectangle in the
 * record mapped through the current world matrix. The fill is either the record's inline ARGB
 * color or a brush taken from the object table, in the same way as EmfPlusFillPathParser.
 */
using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Records;
using Zaldaren.Utility;
using System;
using System.Drawing;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
	public class EmfPlusFillRectsParser : IShapeRecordParser
	{
		public EmfPlusFillRectsRecord Record { get; set; }

		public EmfPlusFillRectsParser(EmfPlusFillRectsRecord record)
		{
			Record = record;
		}

		/// <inheritdoc />
		public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
		{
			RectangleShapeModel rectangleShapeModel = new RectangleShapeModel(GetBounds(metafileShapeContext), GetBounds(metafileShapeContext), 0)
			{
				Fill = GetFillModel(metafileShapeContext),
			};

			modelShapes.BasicShapes.Add(index, rectangleShapeModel);
		}

		/// <summary>
		/// Maps only the top-left and bottom-right corners and rebuilds the rectangle from them.
		/// Under a 2x scale, (10, 20, 30, 40) becomes corners (20, 40) and (80, 120), giving width
		/// 60 and height 80. Rects must hold at least one entry.
		/// </summary>
		RectangleF GetBounds(MetafileShapeContext metafileShapeContext)
		{
			RectangleF rectangleF = Record.Rects[0];

			PointF[] pointFs = new PointF[] { rectangleF.TopLeft(), rectangleF.BottomRight() };
			metafileShapeContext.Matrix.TransformPoints(pointFs);

			return RectangleF.FromLTRB(pointFs[0].X, pointFs[0].Y, pointFs[1].X, pointFs[1].Y);
		}

		FillModel GetFillModel(MetafileShapeContext metafileShapeContext)
		{
			if (Record.Flags.IsEmfPlusARGBObject)
			{
				return new()
				{
					Type = FillType.Solid,
					SolidColor = Record.BrushColor
				};
			}

			EmfPlusObjectRecord brushRecord = metafileShapeContext.EmfObjectTable[(int) Record.BrushId] as EmfPlusObjectRecord;

			if (brushRecord == null)
			{
				throw new Exception("Emf Conversion failure: Brush ID refers to a null or non-brush index in the object table.");
			}

			return FillModel.GetFillModelFromBrush(brushRecord.ObjectData as EmfPlusBrushRecord);
		}
	}
}
