/*
 * Strips characters that XML 1.0 does not allow from a string, while keeping valid surrogate pairs
 * intact.
 */
namespace Zaldaren.Design.Internal;

using System;
using System.Text;

internal static class XmlSanitizer
{
    public static string Sanitize(string xml)
    {
        if (xml == null)
        {
            throw new ArgumentNullException("xml");
        }

        StringBuilder builder = new StringBuilder(xml.Length);

        string value = xml;
        for (int position = 0; position < value.Length; position++)
        {
            char surrogateChar = value[position];
            if (char.IsSurrogatePair(value, position))
            {
                builder.Append(value, position, 2);
                position++;
            }
            else if (IsLegalXmlChar(surrogateChar))
            {
                // Character is valid
                builder.Append(surrogateChar);
            }
        }

        return builder.ToString();
    }

    private static bool IsLegalXmlChar(int character)
    {
        // Besides tab, line feed and carriage return, these spans leave out the other controls,
        // the surrogate block, U+FFFE and U+FFFF.
        return
        (
            character == 9 ||
            character == 10 ||
            character == 13 ||
            (character >= 32 && character <= 55295) ||
            (character >= 57344 && character <= 65533) ||
            (character >= 65536 && character <= 0x10ffff)
        );
    }
}
