namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// owerdraw actions, returned by CDDS_PREPAINT and CDDS_ITEMPREPAINT messages
/// </summary>
public enum CDRF
{
    /// <summary>
    /// Return values for custom draw notifications; the bits can be or-ed together.
    /// </summary>
    CDRF_DODEFAULT = 0x00000000, // Let Windows do its thing 
    CDRF_NEWFONT = 0x00000002, // Will call SelectObject with a new font (only specified when CDDS_ITEMPREPAINT notification sent) 
    CDRF_SKIPDEFAULT = 0x00000004, // Skip all Windows next drawing stages 
    CDRF_NOTIFYPOSTPAINT = 0x00000010, // Notify parent about CDDS_ITEMPOSTPAINT (only specified when CDDS_ITEMPREPAINT notification sent) 
    CDRF_NOTIFYITEMDRAW = 0x00000020, // Notify parent about CDDS_ITEMPREPAINT before painting item 
    /// <summary>
    /// Has the same value as CDRF_NOTIFYITEMDRAW, so the two cannot be told apart when reading a
    /// value.
    /// </summary>
    CDRF_NOTIFYSUBITEMDRAW = 0x00000020, // Notify parent about CDDS_SUBITEM | CDDS_ITEMPREPAINT before painting subitem
    CDRF_NOTIFYPOSTERASE = 0x00000040, // Notify parent about CDDS_ITEMPOSTERASE (only specified when CDDS_ITEMPREPAINT notification sent) 
    CDRF_NOTIFYITEMERASE = 0x00000080 // Notify parent about CDDS_ITEMPREERASE before erasing item 
}
