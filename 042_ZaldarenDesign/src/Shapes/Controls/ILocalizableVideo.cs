/*
 * Shape that can hold per-language video variants, which are checked and removed by a language
 * that may be null.
 */
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes.Controls;

public interface ILocalizableVideo : IShape
{
    bool HasVideoVariants { get; }
    bool HasVideoVariantForLanguage(ILanguage? language);

    void RemoveVideoVariantForLanguage(ILanguage? language);
}
