/*
 * Sets the fill of a shape already stored in the object table under the record's fill object id.
 * An ARGB-flagged record carries its color inline and becomes a solid fill. Otherwise the brush id
 * selects a brush object stored by EmfPlusObjectParser, and FillModel converts its data. Either
 * way the shape's previous fill is replaced.
 */
using Zaldaren.Drawing.Imaging.Shapes.Records;
using System;
using Zaldaren.Drawing.Imaging.Shapes.Model;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
	public class EmfPlusFillPathParser : IShapeRecordParser
	{
		public EmfPlusFillPathRecord Record { get; set; }

		public EmfPlusFillPathParser(EmfPlusFillPathRecord record)
		{
			Record = record;
		}

		/// <inheritdoc />
		public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
		{
			ShapeBase shape = metafileShapeContext.EmfObjectTable[Record.Flags.FillObjectId] as ShapeBase;
			
			if (shape == null)
			{
				throw new Exception("Emf Conversion failure: Fill Path refers to a null or non-path index in the object table.");
			}

			if (Record.Flags.IsEmfPlusARGBObject)
			{
				shape.Fill = new()
				{
					Type = FillType.Solid,
					SolidColor = Record.BrushColor
				};
			}
			else
			{
				EmfPlusObjectRecord brushRecord = metafileShapeContext.EmfObjectTable[(int) Record.BrushId] as EmfPlusObjectRecord;

				if (brushRecord == null)
				{
					throw new Exception("Emf Conversion failure: Brush ID refers to a null or non-brush index in the object table.");
				}

				shape.Fill = FillModel.GetFillModelFromBrush(brushRecord.ObjectData as EmfPlusBrushRecord);
			}
		}
	}
}
