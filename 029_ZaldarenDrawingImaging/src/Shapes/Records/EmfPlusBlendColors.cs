/*
 * Reads a count, then that many float positions, then that many colors, with all positions stored
 * before all colors rather than interleaved.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusBlendColors
{
    public uint PositionCount { get; }
    /// <summary>
    /// Each access returns a new copy, so editing it does not change this object. A count of zero
    /// gives empty arrays.
    /// </summary>
    public float[] BlendPositions => blendPositions.ToArray();
    public Color[] BlendColors => blendColors.ToArray();


    private readonly List<Color> blendColors = [];
    private readonly List<float> blendPositions = [];

    public EmfPlusBlendColors(BinaryReader reader)
    {
        PositionCount = reader.ReadUInt32();
        for (int i = 0; i < PositionCount; i++)
        {
            blendPositions.Add(reader.ReadSingle());
        }
        for (int i = 0; i < PositionCount; i++)
        {
            blendColors.Add(RecordDataReaders.ReadEmfPlusARGB(reader));
        }
    }
}
