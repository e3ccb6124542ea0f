/*
 * Decodes the custom line cap flags word: value 1 marks a fill path and value 2 a line path, and
 * EmfPlusCustomLineCapData reads both.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusCustomLineCapDataFlags
{
    private const uint FillPath = 1;
    private const uint LinePath = 2;
    private readonly uint flagValue;

    public bool HasFillPath => HasFlag(FillPath);

    public bool HasLinePath => HasFlag(LinePath);

    public EmfPlusCustomLineCapDataFlags(uint flags) => flagValue = flags;

    private bool HasFlag(uint flag) => (flagValue & flag) == flag;
}
