/*
 * Heading1 through Heading9 are 0 to 8, and NoLevel is 9.
 */
namespace Zaldaren.Globalization
{
    public enum OutlineLevel
    {
        Heading1,
        Heading2,
        Heading3,
        Heading4,
        Heading5,
        Heading6,
        Heading7,
        Heading8,
        Heading9,
        NoLevel,
    }
}
