// Stand-in for System.Unicode.UnicodeInfo of the UnicodeInformation package, which no registry
// serves. Only the member that the symbol dialog calls: the character name, handed on to ICU4N's
// Unicode character names.
namespace System.Unicode
{
    public static class UnicodeInfo
    {
        /// <summary>The Unicode name of the code point (e.g. "LATIN CAPITAL LETTER A"); null when it has none.</summary>
        public static string GetName(int codePoint) => ICU4N.UChar.GetName(codePoint);
    }
}
