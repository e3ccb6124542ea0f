/*
 * A translatable string whose translated text and checksums are kept in an ILocalizedString rather
 * than in the base class. The ILocalizedString is either passed in directly or produced from the
 * parent object by a function. Lookups take the current project's languages and fall back to the
 * source text or the source document.
 */
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Translation;
using JetBrains.Annotations;
using System;

namespace Zaldaren.Design;

public class CultureSpecificTranslatableString : TranslatableString
{
    private readonly Func<object, ILocalizedString> localizedStringFunc;
    private ILocalizedString? localizedString;

    /// <summary>
    /// An instance given to the constructor takes precedence; otherwise the function is called with
    /// Parent on every access and the result is never cached.
    /// </summary>
    private ILocalizedString LocalizedString => localizedString ?? localizedStringFunc(Parent);

    public override bool ShouldBeTranslatedForLanguage(ILanguage language, string? sourceCheckSum)
    {
        return LocalizedString.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
    }

    public override void SetTargetTextForLanguage(TranslationArgs args)
    {
        LocalizedString.Set(args.Language, args.Value, args.SourceChecksum);
    }

    public override void SetSourceCheckSumForAllLanguages()
    {
        // The checksum is read through the ITranslationTextUnit interface and applied to every
        // language in the localized string.
        LocalizedString.SetSourceCheckSumForAllLanguages(((ITranslationTextUnit)this).SourceCheckSum);
    }

    public CultureSpecificTranslatableString(object parent, string parentId, string propertyName, string text, [CanBeNull] string parentDesc, [CanBeNull] string desc, ILocalizedString localizedString, bool useEditor = false, TranslationsPath path = null, TranslationMetaData metaData = null)
        : base(parent, parentId, propertyName, text, parentDesc, desc, useEditor, path, metaData)
    {
        this.localizedString = localizedString;
    }

    /// <summary>
    /// Gets no direct instance, so every access goes through localizedStringFunc, and the
    /// description is always empty.
    /// </summary>
    public CultureSpecificTranslatableString(object parent, string parentId, string propertyName, string text, [CanBeNull] string parentDesc, Func<object, ILocalizedString> localizedStringFunc, TranslationsPath path = null, TranslationMetaData metaData = null)
        : base(parent, parentId, propertyName, text, parentDesc, string.Empty, false, path, metaData)
    {
        this.localizedStringFunc = localizedStringFunc;
    }

    protected string? GetLocalizedTextForLanguage(ILanguage language, string? defaultValue)
    {
        var languages = ProjectProvider.Current.Languages;
        return LocalizedString.Get(languages, language, defaultValue);
    }

    public override string? GetLocalizedTextForLanguage(ILanguage language)
    {
        // Falls back to SourceText when the localized string has nothing for the language.
        return GetLocalizedTextForLanguage(language, SourceText);
    }

    public override string? GetLocalizedDocumentForLanguage(ILanguage language)
    {
        var languages = ProjectProvider.Current.Languages;
        return LocalizedString.Get(languages, language, SourceDocument);
    }
}
