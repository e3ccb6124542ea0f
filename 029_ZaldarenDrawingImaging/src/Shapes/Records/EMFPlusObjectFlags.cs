namespace Zaldaren.Drawing.Imaging.Shapes.Records;

/// <summary>
/// Object flags: bits 0-6 are the object id, bits 8-14 give the object type, and
/// bit 15 marks an object split over several records.
/// </summary>
public class EmfPlusObjectFlags
{
    private readonly int flagValue;
    public bool IsMultiRecordObject => (flagValue & 0x8000) != 0;
    public EmfPlusObjectType ObjectType => (EmfPlusObjectType)((flagValue >> 8) & 0x7F);
    /// <summary>
    /// The mask is 0x7F rather than 0xFF.
    /// </summary>
    public int ObjectId => flagValue & 0x7F;

    public EmfPlusObjectFlags()
    {
    }

    public EmfPlusObjectFlags(int flags) => flagValue = flags;
}
