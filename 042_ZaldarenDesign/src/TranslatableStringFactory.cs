/*
 * Chooses which TranslatableString variant to build for a property. The culture-specific one is
 * used only when the target is a localization platform target and a localized string is supplied;
 * otherwise the plain one is built. All other arguments are passed through unchanged.
 */
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Translation;

namespace Zaldaren.Design;

public static class TranslatableStringFactory
{
    public static TranslatableString? Create(object? parent, string? parentId,
        string propertyName, string text, string parentDesc, string desc,
        TranslationTarget translationTarget, ILocalizedString? localizedString = null,
        bool useEditor = false, TranslationsPath? translationsPath = null,
        TranslationMetaData? metaData = null)
    {
        if (translationTarget.IsLocalizationPlatformTarget() && localizedString != null)
            return new CultureSpecificTranslatableString(parent, parentId, propertyName, text, parentDesc,
                desc, localizedString, useEditor, translationsPath, metaData);
        return new TranslatableString(parent, parentId, propertyName, text, parentDesc, desc, useEditor,
            translationsPath, metaData);
    }
}
