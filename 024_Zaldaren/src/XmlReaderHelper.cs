using System.Xml;

namespace Zaldaren;

/// <summary>
/// Helpers for text read into XML.
/// </summary>
public static class XmlReaderHelper
{
    /// <summary>
    /// The text without the characters XML 1.0 does not allow (most control characters, lone
    /// surrogates, U+FFFE and U+FFFF); valid surrogate pairs stay.
    /// </summary>
    public static string RemoveInvalidXmlChars(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        var result = new System.Text.StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
            {
                result.Append(c).Append(text[++i]);
            }
            else if (XmlConvert.IsXmlChar(c))
            {
                result.Append(c);
            }
        }

        return result.ToString();
    }
}
