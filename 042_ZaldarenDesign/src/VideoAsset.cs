/*
 * Represents a video media asset in a project: it keeps its encoding package, the original file
 * size and date, an optional link to an alternate-format video, and transcript data used for
 * dubbing translations. CreateXElement writes its state to XML, GetObjectData writes it to a
 * SerializationInfo, and SetObjectData reads it back one entry at a time. The alternate-format
 * link is stored as a Guid and resolved lazily through the asset collection, and that same Guid is
 * reported as an asset reference. For translation, GetTranslationTextItemsForTarget exposes the
 * transcript segments of language variants. AfterApplyingTranslations groups edited segments by
 * language and calls RetranslateVariantForLanguage, and SetTargetMediaForLanguage attaches the
 * returned media as a language variant.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autofac;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Video;
using Zaldaren.Globalization;
using Zaldaren.Globalization.Translation;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Forms;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Video;
using Zaldaren.Video.Design;
using Zaldaren.Video.Encoder;
using ASVersion = Zaldaren.Enums.ASVersion;
using AssetType = Zaldaren.Enums.AssetType;

namespace Zaldaren.Design;

[Serializable]
internal sealed class VideoAsset : MediaAsset, IVideoAsset, IMutableVideoAsset, ITranslationMediaUnit, ITranslationUnitWithNotification
{
    /// <summary>
    /// Element name for this asset in XML, returned through the XName override.
    /// </summary>
    internal const string LocalName = "video";
    /// <summary>
    /// Cache for the asset resolved from alternateFormatAssetGuid; it is set back to null whenever
    /// the Guid changes, so the next getter call looks it up again.
    /// </summary>
    private IVideoAsset alternateFormatAsset;
    private Guid alternateFormatAssetGuid = Guid.Empty;
    private long _originalsize;
    /// <summary>
    /// Stays DateTime.MinValue until assigned; it is written unchanged to both XML and the
    /// SerializationInfo.
    /// </summary>
    private DateTime _originaldatemodified = DateTime.MinValue;
    private ASVersion _asversion = ASVersion.Unknown;
    /// <summary>
    /// Filled on first use by the JoinableTaskFactory property below.
    /// </summary>
    private Microsoft.VisualStudio.Threading.JoinableTaskFactory joinableTaskFactory;
    protected override XName XName => LocalName;

    /// <summary>
    /// Names with the Xml prefix are XML attribute names; the others are SerializationInfo entry
    /// names. CompressedOnInsert, TranslationRequestId and AssetOrigin are used by both writers, so
    /// renaming any value changes how saved data is keyed.
    /// </summary>
    private static class SerializationConstants
    {
        public const string XmlOriginalSize = "origBytes";
        public const string OriginalSize = "originalsize";
        public const string XmlActionScriptVersion = "as";
        public const string ActionScriptVersion = "ASVersion";
        public const string AlternateFormatAssetGuid = "altFormatG";
        public const string XmlEncodingPackage = "encPkg";
        public const string EncodingPackage = "EncodingPackage";
        public const string XmlOriginalDateModified = "origModDt";
        public const string OriginalDateModified = "originaldatemodified";
        public const string IsAlternateFormat = "isAltFormat";
        public const string CompressedOnInsert = "compressedOnInsert";
        public const string TranslationRequestId = "translationRequestId";
        public const string Transcript = "transcript";
        public const string AssetOrigin = "assetOrigin";
    }

    /// <summary>
    /// The getter finds the asset by Guid in Assets; when Assets is null or nothing matches, it
    /// returns null and retries on the next call. A found asset is flagged IsAlternateFormat, so
    /// CreateXElement skips it.
    /// </summary>
    public IVideoAsset AlternateFormatAsset
    {
        get
        {
            if (alternateFormatAsset == null)
            {
                alternateFormatAsset = this.Assets?.FindAsset(AlternateFormatAssetGuid) as IVideoAsset;
                if (alternateFormatAsset is IMutableVideoAsset alternateMutableFormatAsset)
                {
                    alternateMutableFormatAsset.IsAlternateFormat = true;
                }
            }

            return alternateFormatAsset;
        }
        set
        {
            // A null value clears the link to Guid.Empty. The Guid property setter nulls the
            // cache, which is why the cache is assigned afterwards. If the Guid is unchanged, the
            // cached instance is kept even when a different object with that Guid is passed.
            var valueGuid = value != null ? value.Guid : Guid.Empty;
            if (AlternateFormatAssetGuid != valueGuid)
            {
                AlternateFormatAssetGuid = valueGuid;
                alternateFormatAsset = value;
            }

            // Runs whether or not the link changed, so an assigned asset is always flagged as an
            // alternate format.
            if (alternateFormatAsset is IMutableVideoAsset alternateMutableFormatAsset2)
            {
                alternateMutableFormatAsset2.IsAlternateFormat = true;
            }
        }
    }

    public Guid AlternateFormatAssetGuid
    {
        get => alternateFormatAssetGuid;
        // The project is marked dirty and a change notification is raised only when the value
        // really differs; the cached asset is dropped so it is resolved again.
        set
        {
            if (alternateFormatAssetGuid != value)
            {
                alternateFormatAssetGuid = value;
                alternateFormatAsset = null;
                ProjectFile?.MakeDirty();
                OnPropertyChanged(nameof(AlternateFormatAssetGuid));
            }
        }
    }

    public IEncodingPackage EncodingPackage { get; set; }

    public bool IsAlternateFormat { get; set; }

    public long OriginalSize
    {
        get => _originalsize;
        set => _originalsize = value;
    }

    public DateTime OriginalDateModified
    {
        get => _originaldatemodified;
        set => _originaldatemodified = value;
    }

    public ASVersion ASVersion
    {
        get => _asversion;
        set => _asversion = value;
    }

    public bool CompressedOnInsert
    {
        get => compressedOnInsert;
        set => compressedOnInsert = value;
    }
    /// <summary>
    /// New assets default to true; the copy constructor and both serialization paths carry the
    /// stored value.
    /// </summary>
    private bool compressedOnInsert = true;

    public string TranslationRequestId { get; set; }

    public List<MediaTranslationTranscriptSegment> Transcript { get; set; }

    public VideoAssetOrigin Origin { get; set; }

    protected override bool SupportsAltText => true;

    public VideoAsset()
    {
    }

    /// <summary>
    /// EncodingPackage and Transcript are cloned according to copyOptions, and the rest is copied
    /// by value. The alternate Guid goes straight to the field, so the copy raises no dirty mark or
    /// notification, and its cached asset stays null until it is resolved from the copy's own
    /// Assets.
    /// </summary>
    public VideoAsset(VideoAsset other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        EncodingPackage = ObjectCloner.CloneMember(other.EncodingPackage, copyOptions, null);
        ASVersion = other.ASVersion;
        IsAlternateFormat = other.IsAlternateFormat;
        _originaldatemodified = other._originaldatemodified;
        _originalsize = other._originalsize;
        alternateFormatAssetGuid = other.alternateFormatAssetGuid;
        compressedOnInsert = other.compressedOnInsert;
        TranslationRequestId = other.TranslationRequestId;
        Transcript = ObjectCloner.CloneMember(other.Transcript, copyOptions, null);
        Origin  = other.Origin;
    }

    public VideoAsset(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private VideoAsset(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        // Alternate format assets are not embedded in the project file.
        if (IsAlternateFormat)
        {
            // A null element means the caller writes nothing for this asset; it is reached through
            // the Guid held by the asset that points to it.
            return null;
        }

        XElement element = base.CreateXElement(writer);

        // ASVersion and Origin go through EnumValue; Origin is passed with
        // VideoAssetOrigin.Default as its default value.
        element.Add(
            EnumValue.ToXAttribute(SerializationConstants.XmlActionScriptVersion, ASVersion),
            new XAttribute(SerializationConstants.XmlOriginalDateModified, _originaldatemodified),
            new XAttribute(SerializationConstants.XmlOriginalSize, _originalsize),
            new XAttribute(SerializationConstants.CompressedOnInsert, compressedOnInsert),
            EnumValue.ToXAttribute(SerializationConstants.AssetOrigin, Origin, VideoAssetOrigin.Default));

        // Only write translation request ID if set
        if (!string.IsNullOrWhiteSpace(TranslationRequestId))
        {
            element.Add(new XAttribute(SerializationConstants.TranslationRequestId, TranslationRequestId));
            // We use a feature so that it can't be edited in an earlier version of Storyline
            writer.AddFeatureReference(ManifestFeatures.MultiLanguageVideoDubbingSupport.FeatureName);
        }

        if (Transcript != null)
        {
            // An empty list still produces an empty transcript element and the feature reference;
            // only a null Transcript omits both.
            var transcriptElement = new XElement("transcript");
            foreach (var segment in Transcript)
            {
                transcriptElement.Add(segment.CreateXElement(writer));
            }

            element.Add(transcriptElement);
            // We use a feature so that it can't be edited in an earlier version of Storyline
            writer.AddFeatureReference(ManifestFeatures.MultiLanguageVideoDubbingSupport.FeatureName);
        }

        if (EncodingPackage != null)
        {
            // The child element name matches SerializationConstants.XmlEncodingPackage.
            element.Add(EncodingPackage.CreateXElement(writer, "encPkg"));
        }

        // Has WebM features
        if (AssetType == AssetType.Video)
        {
            // Added only for AssetType.Video, not for AssetType.VideoFile.
            writer.AddFeatureReference(ManifestFeatures.WebMSupport.FeatureName);
        }

        return element;
    }

    /// <summary>
    /// Returns null for a missing asset; otherwise it renders the frame at position 0 of the
    /// working file at the requested size.
    /// </summary>
    public Image GenerateThumbnail(int width, int height) =>
        IsMissing ? null : ThumbnailGenerator.GetVideoThumbnail(WorkingFilename, new Size(width, height), 0);

    internal static bool IsNativeVideoAssetType(AssetType assetType)
    {
        return assetType == AssetType.Video || assetType == AssetType.VideoFile;
    }

    internal static bool TryGetDurationMilliseconds(IVideoAsset videoAsset, out int durationMilliseconds)
    {
        // A cached positive SourceVideoDuration is used first, which avoids reading the file.
        if (videoAsset.EncodingPackage is { SourceVideoDuration: > 0 })
        {
            durationMilliseconds = videoAsset.EncodingPackage.SourceVideoDuration;
            return true;
        }

        var mediaInfo = Zaldaren.Video.Encoder.MediaInfoReader.ReadMediaInfo(videoAsset.WorkingFilename);
        if (mediaInfo is { Success: true })
        {
            var timeSpan = mediaInfo.Duration;
            // Rounded to the nearest millisecond, so 12345.6 ms becomes 12346.
            durationMilliseconds = (int)Math.Round(timeSpan.TotalMilliseconds);
            if (videoAsset.EncodingPackage is { } encodingPackage2)
            {
                // Caches the measured value in the package, so later calls take the fast path.
                encodingPackage2.SourceVideoDuration = durationMilliseconds;
            }

            return true;
        }

        // When the media info cannot be read, the result is false with a duration of 0.
        durationMilliseconds = 0;
        return false;
    }

    internal static void GetMovieSize(IVideoAsset asset, out Size movieSize, out int framesPerSecond, out int movieDuration)
    {
        // Reads the media info from the working file on every call, with no caching, and lets
        // MediaContainerVideoInitializationInfo derive the size, frame rate and duration.
        var initializationInfo = new Zaldaren.Design.Video.VideoInitializationInfo.MediaContainerVideoInitializationInfo(
            Zaldaren.Video.Encoder.MediaInfoReader.ReadMediaInfo(asset.WorkingFilename), null);

        movieSize = initializationInfo.Size;
        framesPerSecond = initializationInfo.FrameRate;
        movieDuration = initializationInfo.DurationMilliseconds;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue(SerializationConstants.EncodingPackage, EncodingPackage);
        info.AddValue(SerializationConstants.AlternateFormatAssetGuid, AlternateFormatAssetGuid);
        info.AddValue(SerializationConstants.IsAlternateFormat, IsAlternateFormat);
        info.AddValue(SerializationConstants.ActionScriptVersion, ASVersion);
        // The date is stored as its Ticks value, a long, instead of as a DateTime.
        info.AddValue(SerializationConstants.OriginalDateModified, _originaldatemodified.Ticks);
        info.AddValue(SerializationConstants.OriginalSize, _originalsize);
        info.AddValue(SerializationConstants.CompressedOnInsert, compressedOnInsert);
        info.AddValue(SerializationConstants.TranslationRequestId, TranslationRequestId);
        info.AddValue(SerializationConstants.Transcript, Transcript);
        info.AddValue(SerializationConstants.AssetOrigin, Origin);
    }

    /// <summary>
    /// Called once per serialized entry; it returns true when the entry matched a known key. The
    /// base class gets the first chance, and each match returns early, so at most one property is
    /// set per entry.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (Serialization.GetValue(entry, SerializationConstants.EncodingPackage) is IEncodingPackage encodingPackage)
        {
            EncodingPackage = encodingPackage;
            return true;
        }

        Guid alternateFormatAssetGuid = Guid.Empty;
        if (Serialization.GetGuid(entry, c, SerializationConstants.AlternateFormatAssetGuid, ref alternateFormatAssetGuid))
        {
            // Assigned to the field directly, so no dirty mark or notification happens while
            // loading; the cache is cleared so the asset is resolved later.
            this.alternateFormatAssetGuid = alternateFormatAssetGuid;
            alternateFormatAsset = null;
            return true;
        }

        bool isAlternateFormat = false;
        if (Serialization.GetBoolean(entry, c, SerializationConstants.IsAlternateFormat, ref isAlternateFormat))
        {
            IsAlternateFormat = isAlternateFormat;
            return true;
        }

        if (Serialization.GetValue(entry, SerializationConstants.ActionScriptVersion) is ASVersion asVersion)
        {
            ASVersion = asVersion;
            return true;
        }

        if (Serialization.GetValue(entry, SerializationConstants.TranslationRequestId) is string translationRequestId)
        {
            TranslationRequestId = translationRequestId;
            return true;
        }

        if (Serialization.GetValue(entry, SerializationConstants.Transcript) is List<Zaldaren.Translation.MediaTranslationTranscriptSegment> transcript)
        {
            Transcript = transcript;
            return true;
        }

        if (Serialization.GetValue(entry, SerializationConstants.AssetOrigin) is VideoAssetOrigin assetOrigin)
        {
            Origin = assetOrigin;
            return true;
        }

        // The last three are chained with ||, so evaluation stops at the first match; each helper
        // writes into its backing field by ref.
        return Serialization.GetDateTime(entry, c, SerializationConstants.OriginalDateModified, ref _originaldatemodified) ||
               Serialization.GetInt64(entry, c, SerializationConstants.OriginalSize, ref _originalsize) ||
               Serialization.GetBoolean(entry, c, SerializationConstants.CompressedOnInsert, ref compressedOnInsert);
    }

    public override IEnumerable<Guid> GetAssetGuids()
    {
        foreach (var assetGuid in base.GetAssetGuids())
        {
            yield return assetGuid;
        }

        // Reports the alternate asset as referenced by this one whenever a link exists.
        if (AlternateFormatAssetGuid != Guid.Empty)
        {
            yield return AlternateFormatAssetGuid;
        }
    }

    protected override void AddAssetReference(IAssetUsageCalculator calculator, Lazy<List<IAssetConsumer>> lazyConsumers)
    {
        base.AddAssetReference(calculator, lazyConsumers);
        if (AlternateFormatAssetGuid == Guid.Empty)
        {
            return;
        }

        // Each consumer of this video is also recorded as a consumer of the alternate asset. The
        // lazy consumer list is only built when such a link exists.
        List<IAssetConsumer> consumers = lazyConsumers.Value;
        foreach (var consumer in consumers)
        {
            calculator.AddReference(consumer, AlternateFormatAssetGuid);
        }
    }

    /// <summary>
    /// Resolved from the container once, then reused.
    /// </summary>
    private Microsoft.VisualStudio.Threading.JoinableTaskFactory JoinableTaskFactory => joinableTaskFactory ??= Configuration.ContainerFactoryBase.Container.Resolve<Microsoft.VisualStudio.Threading.JoinableTaskFactory>();

    /// <summary>
    /// Requires ProjectFile.Project to be a Project. It builds a TranslationContext from the
    /// provider key, the project title, the project file name, the product version and the
    /// comma-joined names of available flagged features (for example "A,B"), then runs
    /// RetranslateMediaAsync synchronously through JoinableTaskFactory.Run, blocking until it
    /// finishes.
    /// </summary>
    public void RetranslateVariantForLanguage(ILanguage language, VideoAsset variantAsset, List<MediaTranslationTranscriptSegment> segments)
    {
        var translationService = Configuration.ContainerFactoryBase.Container.Resolve<ITranslator>();
        var formalityService = Configuration.ContainerFactoryBase.Container.Resolve<ITranslationUnitProvider>();
        var productInfo = Configuration.ContainerFactoryBase.Container.Resolve<Configuration.IProductInformationBase>();

        var project = ProjectFile.Project as Project;

        var context = new TranslationContext(formalityService.UniqueKey, project.Title,
            Path.GetFileName(project.ProjectFile.FileName), false, productInfo.InformationalVersion,
            string.Join(",", Configuration.Features.AllFeatures
                .Where(feature => feature.AssociatedFlag != null && feature.IsAvailable())
                .Select(feature => feature.FeatureName)));

        var t = new MediaTranslator(context, translationService);

        // The project's primary language is the source, the target is the given language with
        // default formality, and the variant's TranslationRequestId identifies the earlier request
        // whose segments are replaced.
        JoinableTaskFactory.Run(async () =>
            await t.RetranslateMediaAsync(project.LocalizationProjectId.ToString(),
            project.Languages.PrimaryLanguage,
            (language, Formality.Default),
            "",
            variantAsset.TranslationRequestId,
            this,
            segments,
            null,
            null,
            CancellationToken.None).ConfigureAwait(false));
    }

    public override IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
    {
        var baseTranslationItems = base.GetTranslationTextItemsForTarget(target, language);
        IEnumerable<ITranslationTextUnit> dubbingTranslationItems = Array.Empty<ITranslationTextUnit>();

        // Transcript items are added only for caption generation, with the feature available, an
        // existing variant for the language and at least one consumer of this asset.
        if (Configuration.Features.LocalizationVideoTranslation.IsAvailable(false) 
            && target == TranslationTarget.GenerateCaptions 
            && Variants.HasVariantForLanguage(language)
            && Consumers.Any())
        {
            var targetLanguageAsset = Variants.GetAssetForLanguage(language) as IVideoAsset;
            if(targetLanguageAsset?.Transcript != null && targetLanguageAsset.Transcript.Count > 0)
            {
                // There are some translations available
                dubbingTranslationItems = targetLanguageAsset.Transcript.Select(segment => new MediaTranscriptTranslatableString(this, targetLanguageAsset, language, segment));
            }
        }

        return baseTranslationItems.Concat(dubbingTranslationItems ?? Array.Empty<ITranslationTextUnit>());
    }

    public override bool? IsTranslatable
    {
        get
        {
            // Videos generated as AI avatars always report false, whatever value is stored; the
            // setter still stores into the base class.
            if (GenerationData is AiAvatarGenerationData)
            {
                return false;
            }

            return base.IsTranslatable;
        }
        set => base.IsTranslatable = value;
    }

    public override IEnumerable<ITranslationMediaUnit> GetTranslationMediaItemsForTarget(TranslationTarget target, ILanguage language)
    {
        // This asset is its own and only media unit, for every target and language.
        yield return this;
    }

    public string SourceFile => this.WorkingFilename;

    public void SetSourceMediaTranscript(List<MediaTranslationTranscriptSegment> transcript)
    {
        // A null transcript leaves the current one unchanged. Otherwise a new list is sorted by
        // start ascending, then by end descending: segments 0–5, 0–8 and 3–4 become 0–8, 0–5, 3–4.
        if (transcript is { } someTranscript)
        {
            Transcript = someTranscript.OrderBy(segment => segment.StartSeconds).ThenByDescending(segment => segment.EndSeconds).ToList();
        }
    }

    public void SetTargetMediaForLanguage(ILanguage language, MediaTranslationTranscriptResult translationResult)
    {
        string filePath = translationResult.OutputPath;
        // Existing variant for this language, if any
        var asset = Variants.GetAssetForLanguage(language) as IVideoAsset;

        // Get or create the asset
        var newAsset = this.Assets.FindVideoAssetByFileName(filePath, this.Assets.Project.Size);
        if (newAsset == null)
        {
            newAsset = VideoImporter.AddVariantVideoFromFile(filePath);
            if (newAsset is IMutableVideoAsset mutableNewAsset)
            {
                mutableNewAsset.DisplayName = this.DisplayName + " (" + language.TwoLetterName + ")";
            }
        }

        if (newAsset == null)
        {
            // If neither lookup nor import gives an asset, nothing is changed.
            return;
        }

        Variants.SetAssetForLanguage(language, newAsset);

        if (newAsset is IMutableVideoAsset mutableVideoAsset)
        {
            mutableVideoAsset.TranslationRequestId = translationResult.TranslationRequestId;
            // Uses the same start-ascending, end-descending order as SetSourceMediaTranscript; a
            // null transcript stays null.
            mutableVideoAsset.Transcript = translationResult.Transcript?.OrderBy(segment => segment.StartSeconds).ThenByDescending(segment => segment.EndSeconds).ToList();

            // Closed captions
            IVideoAsset originalAsset = asset ?? this;
            mutableVideoAsset.ClosedCaptionsAsset = originalAsset.GetClosedCaptionsForAsset();
            mutableVideoAsset.HasClosedCaptions = originalAsset.HasClosedCaptions;
        }

        // We may have a non-translatable asset now
        IsTranslatable = true;
    }

    public void SetTargetMediaIsNotTranslatable()
    {
        IsTranslatable = false;
    }

    /// <summary>
    /// Media needs translating for a language only while it has no variant for that language.
    /// </summary>
    public bool ShouldMediaBeTranslatedForLanguage(ILanguage language) => !this.Variants.HasVariantForLanguage(language);

    public void BeforeApplyingTranslations(IEnumerable<ITranslationUnit> units)
    {
    }

    public void AfterApplyingTranslations(IEnumerable<ITranslationUnit> units)
    {
        // Skipped only for an IProject with LocalizationTranslateVideoAudio off; a project of any
        // other type still proceeds.
        if (this.Assets.Project is IProject { LocalizationTranslateVideoAudio: false })
        {
            return;
        }

        // Find the media transcript units.
        var mediaTranscriptTranslatableStrings = units.OfType<MediaTranscriptTranslatableString>();

        // Group by language
        var groups = mediaTranscriptTranslatableStrings.GroupBy(unit => unit.Language);

        foreach (var group in groups)
        {
            var language = group.Key;
            // Languages without a VideoAsset variant are skipped. Each retranslation blocks until
            // it completes, so languages are processed one after another.
            var asset = Variants.GetAssetForLanguage(language) as VideoAsset;
            if (asset is not null)
            {
                RetranslateVariantForLanguage(language, asset, group.Select(unit => unit.Segment).ToList());
            }
        }
    }
}
