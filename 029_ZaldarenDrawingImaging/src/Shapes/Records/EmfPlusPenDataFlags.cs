/*
 * Maps each pen data bit to one optional field of EmfPlusPenData, from 0x1 for the transform up to
 * 0x1000 for the custom end cap. The bit order matches the order in which those fields are read.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusPenDataFlags
{
    private const uint Transform = 0x00000001;
    private const uint StartCap = 0x00000002;
    private const uint EndCap = 0x00000004;
    private const uint Join = 0x00000008;
    private const uint MiterLimit = 0x00000010;
    private const uint LineStyle = 0x00000020;
    private const uint DashedLineCap = 0x00000040;
    private const uint DashedLineOffset = 0x00000080;
    private const uint DashedLine = 0x00000100;
    private const uint NonCenter = 0x00000200;
    private const uint CompoundLine = 0x00000400;
    private const uint CustomStartCap = 0x00000800;
    private const uint CustomEndCap = 0x00001000;
    private readonly uint flagValue;
    public bool HasTransform => HasFlag(Transform);
    public bool HasStartCap => HasFlag(StartCap);
    public bool HasEndCap => HasFlag(EndCap);
    public bool HasJoin => HasFlag(Join);
    public bool HasMiterLimit => HasFlag(MiterLimit);
    public bool HasLineStyle => HasFlag(LineStyle);
    public bool HasDashedLineCap => HasFlag(DashedLineCap);
    public bool HasDashedLineOffset => HasFlag(DashedLineOffset);
    public bool HasDashedLine => HasFlag(DashedLine);
    public bool HasNonCenter => HasFlag(NonCenter);
    public bool HasCompoundLine => HasFlag(CompoundLine);
    public bool HasCustomStartCap => HasFlag(CustomStartCap);
    public bool HasCustomEndCap => HasFlag(CustomEndCap);
    public EmfPlusPenDataFlags(uint flags) => flagValue = flags;
    /// <summary>
    /// Requires every bit of the mask to be set; with single-bit masks this is a plain bit test.
    /// Example: 0x0000000A makes HasStartCap and HasJoin true and all others false.
    /// </summary>
    private bool HasFlag(uint flag) => (flagValue & flag) == flag;
}
