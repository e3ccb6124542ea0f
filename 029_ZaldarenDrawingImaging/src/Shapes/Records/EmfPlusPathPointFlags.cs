/*
 * Decodes the path flags read as a 16-bit word: 0x0400 marks relative points, 0x4000 EmfPlusPoint
 * points, and 0x2000 the winding fill mode.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusPathPointFlags
{
    internal const int UsesPoint = 0x4000;
    internal const int UsesPointR = 0x0400;
    internal const int FillModeWinding = 0x2000;
    private readonly uint flagValue;

    public bool UsesEmfPlusPointR => (flagValue & 0x0400) != 0;

    public bool UsesEmfPlusPoint => (flagValue & 0x4000) != 0;

    public bool UsesFillModeWinding => (flagValue & 0x2000) != 0;

    public EmfPlusPathPointFlags(uint flags) => flagValue = flags;
}
