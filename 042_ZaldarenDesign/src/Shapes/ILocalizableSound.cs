/*
 * Sound that can hold variants per language, with a check and removal for each language.
 */
namespace Zaldaren.Design.Shapes
{
    public interface ILocalizableSound
    {
        bool HasVariants { get; }

        bool HasVariantForLanguage(Zaldaren.Translation.ILanguage language);

        void RemoveVariantForLanguage(Zaldaren.Translation.ILanguage language);
    }
}
