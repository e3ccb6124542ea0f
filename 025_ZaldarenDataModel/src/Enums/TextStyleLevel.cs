/*
 * Lists text style levels with explicit values that skip 5 and 6, so 0 names no member.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum TextStyleLevel
    {
        H1 = 1,
        H2 = 2,
        H3 = 3,
        H4 = 4,
        P = 7,
        A = 8,
        Blockquote = 9,
    }
}
