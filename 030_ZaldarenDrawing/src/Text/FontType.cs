/*
 * Font format kinds, numbered 0 to 2 by their declaration order.
 */
namespace Zaldaren.Drawing.Text
{
    public enum FontType
    {
        Type1,
        TrueType,
        OpenType
    }
}
