/*
 * Names character blocks as plain sequential integers: None is 0 and each later member takes the
 * previous value plus one, in declaration order. Blank lines group related blocks but have no
 * effect on the values. IFontGenerator.AddFontDefinition takes a single member and returns a
 * single DefineFont for it.
 */
namespace Zaldaren.SwfGen
{
    /// <summary>
    /// There is no Flags attribute and the values are consecutive, so combining members with |
    /// gives another member rather than a set: BasicLatin (1) | LatinSupplement (2) is 3, which is
    /// LatinExtendedA.
    /// </summary>
    public enum CharacterRange
    {
        /// <summary>
        /// None is the only member given an explicit value; every other member is numbered from it.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// BasicLatin is 1 and LatinSupplement 2. Inserting or removing a member shifts every later
        /// value, so any number already saved for a member would then name a different block.
        /// </summary>
        BasicLatin,
        LatinSupplement,
        LatinExtendedA,
        LatinExtendedB,
        IpaExtensions,
        SpacingModifier,
        CombiningDiacritical,

        /// <summary>
        /// Counting from BasicLatin at 1, CombiningDiacritical is 7, so Greek is 8 and Cyrillic 9.
        /// </summary>
        Greek,

        Cyrillic,
        CurillicSupplement,

        Armenian,

        /// <summary>
        /// Following the same count, Armenian is 11 and Hebrew 12.
        /// </summary>
        Hebrew,

        Arabic,
        Syriac,
        ArabicSupplement,

        Thaana,

        Devanagari,
        Bengali,
        Gurmukhi,
        Gujarati,
        Oriya,
        Tamil,
        Telugu,
        Kannada,
        Malayalam,
        Sinhala,

        Thai,

        Lao,

        Tibetan,

        Myanmar,

        Georgian,

        HangulJamo,

        Etheopic,
        EtheopicSuppliment,

        Cherokee,

        UnifiedCanadianAboriginalSyllabics,

        Ogham,

        Runic,

        Tagalog,
        Hanunoo,
        Buhid,
        Tagbanwah,

        Khmer,

        Mongolian,

        Limbu,

        TaiLe,

        NewTaiLe,

        KhmerSymbols,

        Buginese,

        PhoneticExtensions,
        PhoneticExtensionsSupplement,

        CombiningDiacriticalMarksSupplement,

        LatinExtendedAdditional,
        GreekExtended,

        GeneralPunctuation,
        SuperscriptsAndSubscripts,
        CurrencySymbols,
        CombiningDiacriticalMarksForSymbols,
        LetterlikeSymbols,
        NumberForms,
        Arrows,
        MathematicalOperators,
        MiscTechnical,
        ControlPictures,
        OpticalCharacterRecognition,
        EnclosedAlphanumerics,
        BoxDrawing,
        BlockElements,
        GeometricShapes,
        MiscSymbols,
        Dingbats,
        MiscMathematicalSymbols,
        SupplementalArrowsA,

        BraillePatterns,

        SupplementalArrowsB,

        MiscMathematicalSymbolsB,

        SupplementalMathematicalOperators,

        MiscSymbolsAndArrows,

        Glacolitic,
        Coptic,
        GeorgianSuppliment,
        Tifinagh,
        EtheopicExtended,
        SupplementalPunctuation,

        CjkRadicalsSupplement,
        KangXiRadicals,
        IdeographicDescriptionCharacters,
        CjkSymbolsAndPunctuation,
        Hiragana,
        Katakana,
        BopoMofo,
        HangulCompatibilityJamo,
        Kanbun,
        BopoMofoExtended,
        CjkStrokes,
        KatakanaPhoneticExtensions,
        EnclosedCjkLettersAndMonths,
        CjkCompatibility,
        CjkUnifiedIdeographsExtensionA,
        YijingHexagramSymbols,
        CjkUnifiedIdeographs,
        YiSyllables,
        YiRadicals,

        ModifierToneLetters,

        SylotiNagri,

        HangulSyllables,

        PrivateUseArea,

        CjkCompatibilityIdeographs,

        AlphabeticPresentationForms,
        ArabicPresentationFormsA,

        VarationSelectors,

        VerticalForms,

        CombiningHalfMarks,

        CjkCompatibilityForms,
        SmallFormVariants,
        ArabicPresentationFormsB,
        HalfwidthAndFullWidthForms,


        /// <summary>
        /// SpecialsXtra is declared before Specials, so it gets the smaller number of the two.
        /// </summary>
        SpecialsXtra,
        Specials,

        LinearBSyllabary,
        LinearBIdeograms,
        AegeanNumbers,
        AncientGreekNumbers,
        OldItalic,
        Gothic,
        Ugarithic,
        OldPersian,
        Deseret,
        Shavian,
        Osmanya,
        CypriotSyllabary,
        Kharoshthi,
        ByzantineMusicalSymbols,
        MusicalSymbols,
        AncientGreekMusicalNotation,
        TaiXuanJingSymbols,
        MathematicalAlphaNumbericSymbols,

        /// <summary>
        /// Only declaration order sets values, so CjkUnifiedIdeographsExtensionB is numbered right
        /// after MathematicalAlphaNumbericSymbols, far from CjkUnifiedIdeographs.
        /// </summary>
        CjkUnifiedIdeographsExtensionB,
        CjkCompatibilityIdeographsSupplement,

        Tags,

        /// <summary>
        /// The trailing comma is allowed by C#; this last member's value is one more than Tags.
        /// </summary>
        VariationSelectorsSupplement,
    }
}
