/*
 * Presents an asset's parsed captions as one translatable unit in caption format. When the
 * localization feature is available, group ids come from the primary asset, and the source
 * document holds only caption spans tagged with the project's primary language. Otherwise the base
 * group ids apply, and the full caption XML is built with no language. Stored per-language
 * checksums decide which languages still need translation.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ClosedCaptions.Parsers;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Localization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Text;
using Zaldaren.Translation;

namespace Zaldaren.Globalization;

public sealed class ClosedCaptionTranslatableString : TranslatableString
{
    readonly IAsset primaryAsset;

    IList<ParsedCaption> Captions { get; }

    Dictionary<string, string> SourceCheckSums { get; }

    /// <summary>
    /// The base text argument is null because the text overrides below build the text from the
    /// captions.
    /// </summary>
    public ClosedCaptionTranslatableString(IAsset primaryAsset, IList<ParsedCaption> captions, object parent, string parentId, string propertyName, Dictionary<string, string> sourceCheckSums, string parentDesc, string desc, bool useEditor, TranslationsPath path, TranslationMetaData metaData)
        : base(parent, parentId, propertyName, null, parentDesc, desc, useEditor, path, metaData)
    {
        this.primaryAsset = primaryAsset;
        Captions = captions;
        SourceCheckSums = sourceCheckSums;
    }

    public override IEnumerable<string> GroupIds
    {
        get
        {
            if (Features.Localization.IsAvailable(false))
            {
                return TranslationUnitHelper.GetTranslationGroupIdsForAsset(primaryAsset);
            }

            return base.GroupIds;
        }
    }

    public override string SourceText
    {
        // Captions "Hello" and "world" give "Hello world"; an empty caption list gives an empty
        // string.
        get { return string.Join(" ", Captions.Select(caption => caption.Caption.Text)); }
    }

    public override string SourceDocument
    {
        get
        {
            if (!Features.Localization.IsAvailable(false))
            {
                return ClosedCaptionsXmlHelper.XmlFromParsedCaptions(Captions, null);
            }

            return ClosedCaptionsXmlHelper.XmlSpansOnlyFromParsedCaptions(Captions, ((IProjectBase)ProjectProvider.Current).Languages.PrimaryLanguage);
        }
    }

    public override TranslationUnitFormat TranslationUnitFormat
    {
        get { return TranslationUnitFormat.Captions; }
    }

    public override bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
    {
        // A language needs translation if it has no stored checksum or its checksum differs, e.g.
        // stored "a1" against "b2".
        return !SourceCheckSums.TryGetValue(language.Name, out var checkSum) || sourceCheckSum != checkSum;
    }

    public override string GetLocalizedDocumentForLanguage(ILanguage language)
    {
        // Builds the full caption XML for the given language, whether or not localization is
        // available.
        return ClosedCaptionsXmlHelper.XmlFromParsedCaptions(Captions, language);
    }
}
