using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// Defines an object that fills the interior of a path with a brush.
/// </summary>
public class EmfPlusFillPathRecord : IShapeMetafileRecord
{
    private readonly byte[] byteData;
    private readonly int flagData;

    public EmfPlusRecordType RecordType => EmfPlusRecordType.FillPath;

    /// <summary>
    /// Contains a bitflag field that specifies how this record is interpreted.
    /// </summary>
    public EmfPlusFillPathFlags Flags { get; }

    /// <summary>
    /// Contains an unsigned integer that specifies the index of a brush object in the EMF+ object table. 
    /// This value MUST be valid in the EMF+ object table.
    /// 
    /// The brush object MUST be used to fill the interior of the path object that is specified earlier in this record. 
    /// The path object MUST be an EmfPlusPath object that is delineated by a closed shape. 
    /// The graphics context MUST be filled with the brush object based on the value of the brush type of the brush object, the current clipping region, the region built from the current WorldTransform object as applied to the path object, the compositing quality, and whether antialiasing is used.
    /// </summary>
    public uint BrushId { get; private set; }

    public Color BrushColor { get; private set; }

    /// <summary>
    /// The payload holds either a color or a brush id, never both, so only one of BrushColor and
    /// BrushId is set and the other keeps its default.
    /// </summary>
    public EmfPlusFillPathRecord(int flags, byte[] data)
    {
        byteData = data;
        flagData = flags;
        Flags = new EmfPlusFillPathFlags(flags);
        using (var ms = new MemoryStream(data))
        {
            using (var reader = new BinaryReader(ms))
            {
                // With the ARGB bit set, the four payload bytes are a color literal and BrushId
                // stays 0, which could be confused with brush object 0.
                if (Flags.IsEmfPlusARGBObject)
                    BrushColor = RecordDataReaders.ReadEmfPlusARGB(reader);
                else
                    BrushId = reader.ReadUInt32();
            }
        }
    }

    public MetafileRecord GetRecordData() =>
        new()
        {
            RecordType = RecordType,
            Flags = flagData,
            DataSize = byteData.Length,
            Data = byteData
        };
}
