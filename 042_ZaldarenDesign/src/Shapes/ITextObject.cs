/*
 * Text holder with a default Text plus per-language text, alt text and a presence check. Setting a
 * language's text accepts a null source checksum, while ShouldBeTranslatedForLanguage requires
 * one.
 */
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes;

public interface ITextObject
{
    string Text { get; set; }

    string GetTextForLanguage(ILanguage language);

    bool HasTextForLanguage(ILanguage language);

    string GetAltTextForLanguage(ILanguage language);

    void SetTextForLanguage(ILanguage language,
                            string value,
                            string? sourceCheckSum);

    bool ShouldBeTranslatedForLanguage(ILanguage language,
                                       string sourceCheckSum);
}
