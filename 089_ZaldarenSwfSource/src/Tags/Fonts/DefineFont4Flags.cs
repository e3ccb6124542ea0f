/*
 * Font tag bit flags; HasFontData is another name for Embedded's 0x04 bit.
 */
namespace Zaldaren.SwfSource.Tags.Fonts
{
    [System.Flags()]
    public enum DefineFont4Flags : byte
    {
        None       = 0x0,
        Bold       = 0x01,
        Italic     = 0x02,
        Embedded   = 0x04,
        HasFontData = Embedded,
    }
}
