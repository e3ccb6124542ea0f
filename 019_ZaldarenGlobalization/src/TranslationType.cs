/*
 * Xliff starts at 1, so the default value zero names no member.
 */
namespace Zaldaren.Globalization
{
    public enum TranslationType
    {
        Xliff = 1,
        Word2Column,
        Word3Column,
        OpenXmlWord2Column,
        OpenXmlWord3Column
    }
}
