/*
 * Reads a 32-bit count followed by that many floats. BlendFactors returns a new copy of them on
 * each access.
 */
using System.Collections.Generic;
using System.IO;

namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusBlendFactors
{
    public uint PositionCount { get; }
    public float[] BlendFactors => blendFactors.ToArray();

    private readonly List<float> blendFactors = [];

    public EmfPlusBlendFactors(BinaryReader reader)
    {
        PositionCount = reader.ReadUInt32();
        for (int i = 0; i < PositionCount; i++)
        {
            blendFactors.Add(reader.ReadSingle());
        }
    }
}
