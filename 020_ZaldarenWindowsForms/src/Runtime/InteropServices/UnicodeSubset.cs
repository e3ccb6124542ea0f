using System;
using System.Reflection;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// The Unicode blocks that the symbol dialog offers (the ones a font covers); each member's
    /// UnicodeSubsetAttribute gives its range of code points and its name.
    /// </summary>
    public enum UnicodeSubset
    {
        /// <summary>No subset: an empty range (the low end above the high one) with no name.</summary>
        [UnicodeSubset(1, 0, "")] None,
        [UnicodeSubset(0x0000, 0x007F, "Basic Latin")] BasicLatin,
        [UnicodeSubset(0x0080, 0x00FF, "Latin-1 Supplement")] Latin1Supplement,
        [UnicodeSubset(0x0100, 0x017F, "Latin Extended-A")] LatinExtendedA,
        [UnicodeSubset(0x0180, 0x024F, "Latin Extended-B")] LatinExtendedB,
        [UnicodeSubset(0x0250, 0x02AF, "IPA Extensions")] IpaExtensions,
        [UnicodeSubset(0x02B0, 0x02FF, "Spacing Modifier Letters")] SpacingModifierLetters,
        [UnicodeSubset(0x0300, 0x036F, "Combining Diacritical Marks")] CombiningDiacriticalMarks,
        [UnicodeSubset(0x0370, 0x03FF, "Greek and Coptic")] Greek,
        [UnicodeSubset(0x0400, 0x04FF, "Cyrillic")] Cyrillic,
        [UnicodeSubset(0x0530, 0x058F, "Armenian")] Armenian,
        [UnicodeSubset(0x0590, 0x05FF, "Hebrew")] Hebrew,
        [UnicodeSubset(0x0600, 0x06FF, "Arabic")] Arabic,
        [UnicodeSubset(0x0E00, 0x0E7F, "Thai")] Thai,
        [UnicodeSubset(0x2000, 0x206F, "General Punctuation")] GeneralPunctuation,
        [UnicodeSubset(0x2070, 0x209F, "Superscripts and Subscripts")] SuperscriptsAndSubscripts,
        [UnicodeSubset(0x20A0, 0x20CF, "Currency Symbols")] CurrencyAndSymbols,
        [UnicodeSubset(0x2100, 0x214F, "Letterlike Symbols")] LetterlikeSymbols,
        [UnicodeSubset(0x2150, 0x218F, "Number Forms")] NumberForms,
        [UnicodeSubset(0x2190, 0x21FF, "Arrows")] Arrows,
        [UnicodeSubset(0x2200, 0x22FF, "Mathematical Operators")] MathematicalOperators,
        [UnicodeSubset(0x2300, 0x23FF, "Miscellaneous Technical")] MiscellaneousTechnical,
        [UnicodeSubset(0x2500, 0x257F, "Box Drawing")] BoxDrawing,
        [UnicodeSubset(0x2580, 0x259F, "Block Elements")] BlockElements,
        [UnicodeSubset(0x25A0, 0x25FF, "Geometric Shapes")] GeometricShapes,
        [UnicodeSubset(0x2600, 0x26FF, "Miscellaneous Symbols")] MiscellaneousSymbols,
        [UnicodeSubset(0x2700, 0x27BF, "Dingbats")] Dingbats,
        [UnicodeSubset(0x3000, 0x303F, "CJK Symbols and Punctuation")] CjkSymbolsAndPunctuation,
        [UnicodeSubset(0xE000, 0xF8FF, "Private Use Area")] PrivateUseArea,
        /// <summary>The range where symbol fonts (Symbol, Wingdings, Webdings) put their characters.</summary>
        [UnicodeSubset(0xF000, 0xF0FF, "Symbol")] Symbol
    }

    /// <summary>The code point range (inclusive) and name of a Unicode subset.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UnicodeSubsetAttribute : System.ComponentModel.DescriptionAttribute
    {
        public readonly int subRangeLow;
        public readonly int subRangeHi;

        public UnicodeSubsetAttribute(int low, int high, string name) : base(name)
        {
            subRangeLow = low;
            subRangeHi = high;
            Name = name;
        }

        public string Name { get; }

        public bool Contains(int codePoint) => codePoint >= subRangeLow && codePoint <= subRangeHi;

        /// <summary>The range and name of the subset.</summary>
        public static UnicodeSubsetAttribute GetUnicodeSubset(UnicodeSubset subset)
        {
            return typeof(UnicodeSubset).GetField(subset.ToString())?.GetCustomAttribute<UnicodeSubsetAttribute>();
        }
    }
}
