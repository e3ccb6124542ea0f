using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

//Is used to define a path and store it in the EMF+ object table. 
//All the generic EMF+ objects can be used in the EmfPlusSelectObject record

public class EmfPlusPathRecord
{
    public uint Version { get; private set; }

    //Should specify the number of path points in the path data. 
    //Both the Count and the number of path points defined in PathPointTypes array MUST be the same.
    public uint PathPointCount { get; internal set; }

    //When the U bit is set, the path object uses compressed (2-byte) data instead of floating-point data.
    //When the P bit is set, the path object uses EmfPlusPoint or EmfPlusPointR objects for path data instead of EmfPlusPointF or EmfPlusPointRF.
    //When the P bit is set, and the x-coordinates and y-coordinates are outside the range of an int16, the points SHOULD be clamped to be in range.
    public EmfPlusPathPointFlags Flags { get; internal set; }

    //An array of PointF objects that specifies the points used to create the path. 
    //The first element specified in the PathPointTypes array MUST match the first element specified in this array. 
    //Similarly, each successive element in the PathPointTypes array MUST match the subsequent elements in this array.
    public List<PointF> PathPoints { get; internal set; }

    public List<EmfPlusPathPointType> PathPointTypes { get; internal set; }

    public EmfPlusPathRecord()
    {
    }

    public EmfPlusPathRecord(byte[] data)
    {
        using (var ms = new MemoryStream(data))
        {
            using (var reader = new BinaryReader(ms))
            {
                Version = reader.ReadUInt32();
                PathPointCount = reader.ReadUInt32();
                Flags = new EmfPlusPathPointFlags(reader.ReadUInt16());
                // Two bytes after the 16-bit flags are skipped so the points start 12 bytes into
                // the data.
                reader.ReadBytes(2);
                PathPoints = new List<PointF>();
                PathPointTypes = new List<EmfPlusPathPointType>();
                for (int i = 0; i < PathPointCount; ++i)
                {
                    // Relative points are offsets from the previous point, the first from the origin.
                    if (!Flags.UsesEmfPlusPointR)
                    {
                        if (Flags.UsesEmfPlusPoint)
                        {
                            PathPoints.Add(RecordDataReaders.ReadEmfPlusPoint(reader));
                        }
                        else
                        {
                            PathPoints.Add(RecordDataReaders.ReadEmfPlusPointF(reader));
                        }
                    }
                    else
                    {
                        var previous = PathPoints.Count > 0 ? PathPoints[PathPoints.Count - 1] : PointF.Empty;
                        PathPoints.Add(ReadEmfPlusPointR(reader, previous));
                    }
                }

                // The types follow all the points, one byte each, so point decoding must consume
                // exactly the right number of bytes first.
                for (int i = 0; i < PathPointCount; ++i)
                {
                    var toRead = new EmfPlusPathPointType(reader.ReadByte());
                    PathPointTypes.Add(toRead);
                }
            }
        }
    }

    private static PointF ReadEmfPlusPointR(BinaryReader reader, PointF previous)
    {
        int dx = ReadEmfPlusInteger(reader);
        int dy = ReadEmfPlusInteger(reader);
        return new PointF(previous.X + dx, previous.Y + dy);
    }

    private static int ReadEmfPlusInteger(BinaryReader reader)
    {
        byte first = reader.ReadByte();
        if ((first & 0x80) == 0)
        {
            return (first & 0x40) != 0 ? first - 0x80 : first;
        }
        int value = ((first & 0x7F) << 8) | reader.ReadByte();
        return (value & 0x4000) != 0 ? value - 0x8000 : value;
    }
}
