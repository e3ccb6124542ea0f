/*
 * Handles object-definition records, storing each kind in the shared object table under the
 * record's object id so that later draw and fill records can find it. A path is built into a
 * GraphicsPath, baked with the world matrix current at this point, classed as a line, a rectangle
 * or a general path, and added to the basic shapes at the record's index. Pens and brushes are
 * stored as the raw object record. Compressed bitmaps and metafiles become ImageModels added to
 * the images. Other object data is ignored.
 */
using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Records;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers
{
	public class EmfPlusObjectParser : IShapeRecordParser
	{
		public EmfPlusObjectRecord Record { get; set; }

		public EmfPlusObjectParser(EmfPlusObjectRecord record)
		{
			Record = record;
		}

		/// <inheritdoc />
		public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
		{

			if (Record.ObjectData is EmfPlusPathRecord)
			{
				ParsePathObject(metafileShapeContext, modelShapes, index);
				
			} else if (Record.ObjectData is EmfPlusPenRecord)
			{
				ParsePenObject(metafileShapeContext, modelShapes);

			} else if (Record.ObjectData is EmfPlusBrushRecord)
			{
				ParseBrushObject(metafileShapeContext, modelShapes);
				
			} else if (Record.ObjectData is EmfPlusImageRecord)
			{
				ParseImageObject(metafileShapeContext, modelShapes, index);
			}
		}

		private void ParsePathObject(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
		{
			EmfPlusPathRecord pathRecord = Record.ObjectData as EmfPlusPathRecord;
			// The flag picks the nonzero winding rule over the even-odd alternate rule for
			// deciding which areas count as inside.
			FillMode fillMode = pathRecord.Flags.UsesFillModeWinding ? FillMode.Winding : FillMode.Alternate;

			GraphicsPath path = new GraphicsPath(pathRecord.PathPoints.ToArray(), pathRecord.PathPointTypes.Select(x => (byte)x.Type).ToArray(), fillMode);
			
			// The matrix is applied when the object is defined, so a later transform record does
			// not move shapes already created.
			if (!metafileShapeContext.Matrix.IsIdentity)
			{
				path.Transform(metafileShapeContext.Matrix);
			}

			ShapeBase shape;

			// The line test runs before the rectangle test, and a general path is the fallback.
			if (LineShapeModel.IsLine(path))
			{
				shape = new LineShapeModel(path);
			} 
			else if (RectangleShapeModel.IsRectangle(path))
			{
				ShapeMetrics metrics = RectangleShapeModel.GetRotationAndLocation(path);
				shape = new RectangleShapeModel(metrics.Location, metrics.RotatedLocation, metrics.Rotation);
			}
			else
			{
				shape = new PathShapeModel( path,0);
			}

			modelShapes.BasicShapes.Add(index, shape);

			metafileShapeContext.EmfObjectTable[Record.Flags.ObjectId] = shape;
		}

		private void ParsePenObject(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes)
		{
			metafileShapeContext.EmfObjectTable[Record.Flags.ObjectId] = Record;
		}

		private void ParseBrushObject(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes)
		{
			metafileShapeContext.EmfObjectTable[Record.Flags.ObjectId] = Record;
		}


		private void ParseImageObject(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
		{
			EmfPlusImageRecord imageRecord = Record.ObjectData as EmfPlusImageRecord;

			switch (imageRecord.Type)
			{
				case EmfPlusImageDataType.ImageDataTypeBitmap:
					EmfPlusBitmapRecord bitmapRecord = imageRecord.BitmapRecord;

					// A bitmap of any other data type is neither added to the images nor stored in
					// the object table.
					if (bitmapRecord.Type == EmfPlusBitmapDataType.BitmapDataTypeCompressed)
					{
						ImageModel bitmapModel = new ImageModel(bitmapRecord.CompressedImageData, true, false);
						modelShapes.Images.Add(index, bitmapModel);

						metafileShapeContext.EmfObjectTable[Record.Flags.ObjectId] = bitmapModel;
					}
					break;

				case EmfPlusImageDataType.ImageDataTypeMetafile:
					ImageModel metafileModel = new ImageModel(imageRecord.MetafileRecord.MetafileData, true, true);
					modelShapes.Images.Add(index, metafileModel);

					metafileShapeContext.EmfObjectTable[Record.Flags.ObjectId] = metafileModel;
					break;
			}
		}
	}
}
