namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// Object flags: bits 0-6 are the object id, bit 7 marks an object split over several records, and
/// bits 8 and up give the object type.
/// </summary>
public class EmfPlusObjectFlags
{
    private readonly int flagValue;
    public bool IsMultiRecordObject => (flagValue & 0x80) != 0;
    public EmfPlusObjectType ObjectType => (EmfPlusObjectType)(flagValue >> 8);
    /// <summary>
    /// The mask is 0x7F rather than 0xFF because bit 7 is the multi-record flag.
    /// </summary>
    public int ObjectId => flagValue & 0x7F;

    public EmfPlusObjectFlags()
    {
    }

    public EmfPlusObjectFlags(int flags) => flagValue = flags;
}
