/*
 * Four caption text styles, from Regular (0) to BoldItalic (3).
 */
namespace Zaldaren.Design.ClosedCaptions
{
    public enum ClosedCaptionsTextFormat
    {
        Regular,
        Bold,
        Italic,
        BoldItalic
    }
}
