/// <summary>
/// Uniscribe SCRIPT_ITEM (8 bytes): the first character of an item and its SCRIPT_ANALYSIS
/// (the script and flag bits, then the SCRIPT_STATE bits).
/// </summary>
public struct tag_SCRIPT_ITEM
{
    public int iCharPos;
    public ushort analysis;
    public ushort state;
}
