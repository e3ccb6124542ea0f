using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// Reads the little-endian structures that EMF and EMF+ records are made of (MS-EMF, MS-EMFPLUS).
/// </summary>
public static class RecordDataReaders
{
    /// <summary>
    /// Everything from the reader's position to the end of its stream.
    /// </summary>
    public static byte[] ReadRemainingBytes(BinaryReader reader)
    {
        return reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
    }

    /// <summary>
    /// An EmfPlusPointF: two 32-bit floats.
    /// </summary>
    public static PointF ReadEmfPlusPointF(BinaryReader reader)
    {
        var x = reader.ReadSingle();
        var y = reader.ReadSingle();
        return new PointF(x, y);
    }

    /// <summary>
    /// An EmfPlusPoint: two 16-bit signed integers.
    /// </summary>
    public static Point ReadEmfPlusPoint(BinaryReader reader)
    {
        var x = reader.ReadInt16();
        var y = reader.ReadInt16();
        return new Point(x, y);
    }

    /// <summary>
    /// An EmfPlusRectF: X, Y, width and height as 32-bit floats.
    /// </summary>
    public static RectangleF ReadEmfPlusRectF(BinaryReader reader)
    {
        var x = reader.ReadSingle();
        var y = reader.ReadSingle();
        var width = reader.ReadSingle();
        var height = reader.ReadSingle();
        return new RectangleF(x, y, width, height);
    }

    /// <summary>
    /// An EmfPlusRect: X, Y, width and height as 16-bit signed integers.
    /// </summary>
    public static Rectangle ReadEmfPlusRect(BinaryReader reader)
    {
        var x = reader.ReadInt16();
        var y = reader.ReadInt16();
        var width = reader.ReadInt16();
        var height = reader.ReadInt16();
        return new Rectangle(x, y, width, height);
    }

    /// <summary>
    /// An EmfPlusARGB: the bytes blue, green, red and alpha.
    /// </summary>
    public static Color ReadEmfPlusARGB(BinaryReader reader)
    {
        var blue = reader.ReadByte();
        var green = reader.ReadByte();
        var red = reader.ReadByte();
        var alpha = reader.ReadByte();
        return Color.FromArgb(alpha, red, green, blue);
    }

    /// <summary>
    /// An EmfPlusTransformMatrix: six 32-bit floats, m11, m12, m21, m22, dx, dy.
    /// </summary>
    public static Matrix ReadMatrix(BinaryReader reader)
    {
        var m11 = reader.ReadSingle();
        var m12 = reader.ReadSingle();
        var m21 = reader.ReadSingle();
        var m22 = reader.ReadSingle();
        var dx = reader.ReadSingle();
        var dy = reader.ReadSingle();
        return new Matrix(m11, m12, m21, m22, dx, dy);
    }

    /// <summary>
    /// A 32-bit count followed by that many 32-bit floats.
    /// </summary>
    public static List<float> ReadVariableLengthFloatCollection(BinaryReader reader)
    {
        var count = reader.ReadInt32();
        var values = new List<float>(count);
        for (var i = 0; i < count; i++)
        {
            values.Add(reader.ReadSingle());
        }

        return values;
    }

    /// <summary>
    /// A RectL: left, top, right and bottom as 32-bit signed integers.
    /// </summary>
    public static Rectangle ReadRectL(BinaryReader reader)
    {
        var left = reader.ReadInt32();
        var top = reader.ReadInt32();
        var right = reader.ReadInt32();
        var bottom = reader.ReadInt32();
        return Rectangle.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// A SizeL: cx and cy as 32-bit signed integers.
    /// </summary>
    public static Point ReadEmfSizeL(BinaryReader reader)
    {
        var cx = reader.ReadInt32();
        var cy = reader.ReadInt32();
        return new Point(cx, cy);
    }
}
