/*
 * Represents one transcript segment of a video variant as a translatable unit. The base
 * constructor receives the variant asset, its key and the segment text, plus a translations path
 * that jumps to the primary asset and uses the segment's path id. Source text is read live from
 * the primary asset's transcript, while translated text is written straight into the variant
 * segment. ShouldBeTranslatedForLanguage always returns false. Group ids and notifications come
 * from the primary asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.Media;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Autofac;
using Castle.Core.Internal;
using Microsoft.VisualStudio.Threading;
using Serilog;
using ITextToSpeech = Zaldaren.ThreeSixty.Model.ITextToSpeech;
using TranslationTarget = Zaldaren.Globalization.TranslationTarget;
using TranslationUnitFormat = Zaldaren.Globalization.TranslationUnitFormat;

namespace Zaldaren.Design.Localization;

public sealed class MediaTranscriptTranslatableString: TranslatableString, ITranslationUnitWithNotificationProvider
{
    private readonly IVideoAsset primaryAsset;

    public ILanguage                     Language { get; }

    public MediaTranslationTranscriptSegment Segment { get; }
    
    public override IEnumerable<string> GroupIds => TranslationUnitHelper.GetTranslationGroupIdsForAsset(primaryAsset);
    public override TranslationUnitFormat TranslationUnitFormat => TranslationUnitFormat.PlainText;

    ITranslationUnitWithNotification ITranslationUnitWithNotificationProvider.TranslationUnitWithNotifications => primaryAsset;

    public MediaTranscriptTranslatableString
    (
        IVideoAsset primaryAsset, 
        IVideoAsset variantAsset,
        ILanguage language,
        MediaTranslationTranscriptSegment segment
    ) : base
    (
        variantAsset,
        variantAsset.UniqueKey,
        "segment",
        segment.Text,
        variantAsset.DisplayName,
        $"Transcript for {variantAsset.DisplayName}",
        useEditor: false,
        new TranslationsPath
        {
            PlayerObjectType = PlayerObjectType.VideoTranscript,
            JumpToContextId = primaryAsset.UniqueKey,
            Id = segment.PathId
        }
    )
    {
        this.primaryAsset = primaryAsset;
        Language        = language;
        Segment       = segment;
        // This runs after primaryAsset and Segment are assigned because SourceText reads both.
        // IsAuthored is true when that text is empty or whitespace, for example when no primary
        // segment shares this path id.
        MetaData =new TranslationMetaData(variantAsset) {Type = "videoTranscript", IsAuthored = string.IsNullOrWhiteSpace(SourceText)};
    }

    /// <summary>
    /// Returns empty when the primary asset is not a VideoAsset, has no transcript, or has no
    /// segment with a matching PathId.
    /// </summary>
    public override string SourceText => (primaryAsset as VideoAsset)?.Transcript?
        .FirstOrDefault(primarySegment => primarySegment.PathId == Segment.PathId)?.Text ?? string.Empty;

    public override bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
    {
        return false;
    }

    public override void SetTargetTextForLanguage(TranslationArgs args)
    {
        // Overwrites the text of the variant's segment object directly.
        Segment.Text = args.Value;
    }
}
