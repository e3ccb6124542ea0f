/*
 * Splits fill-path flags into the 0x8000 color-instead-of-id bit and a low-byte object id.
 */
namespace Zaldaren.Drawing.Imaging.Shapes.Records;

public class EmfPlusFillPathFlags
{
    private readonly int flagValue;

    public bool IsEmfPlusARGBObject => (flagValue & 0x8000) != 0;

    public int FillObjectId => flagValue & 0xFF;

    public EmfPlusFillPathFlags(int flags) => flagValue = flags;
}
