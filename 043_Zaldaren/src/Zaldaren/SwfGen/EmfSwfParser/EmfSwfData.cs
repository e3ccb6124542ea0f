/*
 * Plain mutable holder for a byte chunk, two ushort identifiers, and width and height.
 */
namespace Zaldaren.SwfGen.EmfSwfParser;

public sealed class EmfSwfData
{
    public byte[] Chunk = null!;
    public ushort ID;
    public int Width, Height;
    public ushort HighID;
}
