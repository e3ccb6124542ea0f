using System;
using System.Drawing;
using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes.Parsers;

/// <summary>
/// Places an image object of the table into the parallelogram the record's three points give
/// (upper-left, upper-right, lower-left), mapped through the world transform.
/// </summary>
public class EmfPlusDrawImagePointsParser : IShapeRecordParser
{
    public EmfPlusDrawImagePointsRecord Record { get; set; }

    public EmfPlusDrawImagePointsParser(EmfPlusDrawImagePointsRecord record)
    {
        Record = record;
    }

    public void Parse(MetafileShapeContext metafileShapeContext, ModelShapes modelShapes, int index)
    {
        if (metafileShapeContext.EmfObjectTable[Record.Flags.ObjectId] is not ImageModel image)
        {
            throw new Exception("Emf Conversion failure: Draw Image refers to a null or non-image index in the object table.");
        }

        if (Record.PointData == null || Record.PointData.Length != 3)
        {
            throw new Exception("Emf Conversion failure: Draw Image needs three points.");
        }

        PointF[] points = (PointF[])Record.PointData.Clone();
        metafileShapeContext.Matrix.TransformPoints(points);
        PointF[] corners =
        [
            points[0],
            points[1],
            new PointF(points[1].X + points[2].X - points[0].X, points[1].Y + points[2].Y - points[0].Y),
            points[2],
        ];

        modelShapes.BasicShapes.Add(index, new ImageShapeModel(image, RectangleShapeModel.GetRotationAndLocation(corners)));
    }
}
