/*
 * Turns the base video shape into an AI avatar whose video comes from a generation job for each
 * language, and shows a poster image until a generated video is attached. Each per-language answer
 * (pending, generating, failed, completed) is worked out from the avatar media entry's
 * GenerationJobId and Video.Url, together with the attached asset and thumbnail. The
 * display-language properties hand off to these per-language methods. A session cache keyed by job
 * id holds failures, posters, replaced placeholders, videos and AI-Connect ids, and Restore merges
 * it back and reapplies it after a history state is restored. A language that has only a poster is
 * published and exported as an image instead of a video.
 */
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Design.Shapes.Controls;
using static Zaldaren.Design.Shapes.Controls.Video;
using Zaldaren.Design.Video.VideoInitializationInfo;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using MessagePack;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.AiAvatars
{
    [Serializable]
    public class AiAvatarVideo : Controls.Video, IAiAvatarShape
    {
        /// <summary>
        /// Returned by XName, so the shape's XML element carries this local name.
        /// </summary>
        public const string LocalName = "aiAvatarVideo";

        /// <summary>
        /// Holds job-keyed data for the session only. It is created lazily by EnsureCache, carried
        /// over by the copy constructor through Copy, and merged back by Restore after base state
        /// is restored.
        /// </summary>
        [NonSerialized] private AiAvatarGenerationSessionCache generationCache;
        /// <summary>
        /// Backing field for FeedbackDialogOpen. It is not part of the serialized state.
        /// </summary>
        [NonSerialized] private bool feedbackDialogOpen;

        /// <summary>
        /// Per-language avatar media. When it is null, the language-media getters return null,
        /// GetPendingLanguages yields nothing and IsCurrentDisplayLanguage falls back to plain
        /// project-language checks.
        /// </summary>
        public IAiAvatarMedia AvatarMedia { get; set; }

        /// <summary>
        /// Gets whether the display-language media has a completed video asset.
        /// </summary>
        public bool HasVideoAsset => HasVideoAssetForLanguage(Project?.Languages?.DisplayLanguage);


        /// <summary>
        /// Gets whether the display-language media was marked as producing acceptable results.
        /// </summary>
        public bool FeedbackGiven => FeedbackGivenForLanguage(Project?.Languages?.DisplayLanguage);

        /// <summary>
        /// Gets whether the shape currently has a poster-style thumbnail for the display language.
        /// </summary>
        public bool HasPoster => ThumbnailAssetGuid != Guid.Empty;

        /// <summary>
        /// Gets whether the current poster is only a placeholder while generation is in-flight.
        /// </summary>
        public bool HasPlaceholderPoster => HasPlaceholderPosterForLanguage(Project?.Languages?.DisplayLanguage);

        /// <summary>
        /// Gets whether the display-language media is currently queued or generating.
        /// </summary>
        public bool IsGenerationPending => IsGenerationPendingForLanguage(Project?.Languages?.DisplayLanguage);

        /// <summary>
        /// Gets whether the display-language media has reached a generating state.
        /// </summary>
        public bool IsGenerating => IsGeneratingForLanguage(Project?.Languages?.DisplayLanguage);

        /// <summary>
        /// Gets or sets the last known failure state for the display-language media.
        /// </summary>
        public AiAvatarFailureKind GenerationFailure
        {
            get => GetGenerationFailure(Project?.Languages?.DisplayLanguage);
            set => SetGenerationFailure(Project?.Languages?.DisplayLanguage, value);
        }

        /// <summary>
        /// Gets whether the display-language media generation has failed.
        /// </summary>
        public bool HasFailed => HasFailedForLanguage(Project?.Languages?.DisplayLanguage);

        /// <summary>
        /// Gets or sets whether feedback controls are currently shown on the slide canvas.
        /// </summary>
        public bool FeedbackDialogOpen
        {
            get => feedbackDialogOpen;
            set
            {
                // Unchanged values return early, so the canvas is only invalidated on a real
                // change.
                if (feedbackDialogOpen == value)
                {
                    return;
                }

                feedbackDialogOpen = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets the manifest features required to publish the avatar and its completed video.
        /// </summary>
        public override ISet<string> ManifestFeatureNames
        {
            get
            {
                // Starts from the base video feature set and adds the AI avatar feature. Because
                // it is a set, a name already present is not duplicated.
                ISet<string> features = base.ManifestFeatureNames;

                features.Add(ManifestFeatures.AiAvatars.FeatureName);

                return features;
            }
        }

        /// <summary>
        /// Gets whether the selected language can expose auto-format actions for the avatar video.
        /// </summary>
        public override bool CanFormat => HasVideoAsset && base.CanFormat;

        /// <summary>
        /// Gets whether the shape can replace the generation poster with a regular video or image asset.
        /// </summary>
        protected override bool CanResetPicture => !IsGenerating && base.CanResetPicture;

        /// <summary>
        /// Gets whether the shape can receive a new poster, which is not allowed while the avatar workflow is generating.
        /// </summary>
        protected override bool CanChangePicture => !IsGenerating;

        /// <summary>
        /// Gets whether the thumbnail shown on the canvas belongs to the selected language.
        /// </summary>
        protected override bool SupportsPerLanguagePoster => true;

        /// <summary>
        /// Gets the asset library identifier, or an empty identifier when no completed video exists.
        /// </summary>
        public override Guid AssetLibraryAssetGuid
        {
            get
            {
                // While the display language has no completed video (no attached video, or a job
                // id with an empty URL), the shape reports no library asset even if an older asset
                // is still attached.
                if (!HasVideoAsset)
                {
                    return Guid.Empty;
                }

                return base.AssetLibraryAssetGuid;
            }
        }

        public override bool CanPublish
        {
            get
            {
                // A shape that has both a completed video and a poster uses the base video rules.
                if (!IsPosterOnly)
                {
                    return base.CanPublish;
                }

                // A poster-only shape skips the base video checks and is publishable when it is
                // not hidden and its rounded bounds pass ArePublishable.
                return !InternalHidden && ArePublishable(Rectangle.Round(Location));
            }
        }

        /// <summary>
        /// Gets the layer type of the shape.
        /// </summary>
        protected override Type LayerType => typeof(AiAvatarVideoLayer);

        /// <summary>
        /// Gets the XML element name.
        /// </summary>
        protected override XName XName => LocalName;

        /// <summary>
        /// Gets the display name of the current avatar transcript.
        /// </summary>
        public override string Name
        {
            // Uses the transcript name for the display language and falls back to the stored base
            // name when that is null. The setter therefore only shows through when no transcript
            // name exists.
            get => AiAvatarTranscript.GetTranscriptDisplayName(AvatarMedia, Project?.Languages) ?? base.Name;
            set => base.Name = value;
        }

        /// <summary>
        /// Used as the shape's default name, taken from the resources.
        /// </summary>
        protected override string DefaultName => Properties.Resources.AiAvatarTypeName;

        /// <summary>
        /// The avatar's name from its media (its transcript, in the current project's display
        /// language); null where the media gives none.
        /// </summary>
        internal static string NameFromMedia(IAiAvatarMedia media) =>
            AiAvatarTranscript.GetTranscriptDisplayName(media, ProjectProvider.Current?.Languages);

        /// <summary>
        /// Timeline changes made by ApplyTimelineDuration and SyncDurationToVideo apply only when
        /// this is true, meaning the video does not open in a new browser window and the base uses
        /// the timeline.
        /// </summary>
        private bool UsesSlideTimeline => VideoDisplayMode != VideoDisplayMode.InNewBrowserWindow && UsesTimeline;

        /// <summary>
        /// True, for example, while a job is pending and only its placeholder thumbnail is
        /// attached.
        /// </summary>
        private bool IsPosterOnly => !HasVideoAsset && HasPoster;

        public AiAvatarVideo()
        {
        }

        /// <summary>
        /// Clones the avatar media with the same copy options and copies the session cache. Cached
        /// failures, posters and videos therefore stay reachable from the copy under the same job
        /// ids.
        /// </summary>
        public AiAvatarVideo(AiAvatarVideo other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            AvatarMedia = ObjectCloner.CloneMember(other.AvatarMedia, copyOptions);
            generationCache = other.generationCache?.Copy();
        }

        /// <summary>
        /// Does no avatar-specific work itself. Avatar media in XML is picked up by the
        /// ReadXElement override below.
        /// </summary>
        public AiAvatarVideo(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        /// <summary>
        /// Does no avatar-specific work itself. The avatar media entry is recognized by the
        /// SetObjectData override below.
        /// </summary>
        protected AiAvatarVideo(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets whether the supplied language has a completed video asset.
        /// </summary>
        public bool HasVideoAssetForLanguage(ILanguage language)
        {
            // A non-missing video asset is not enough on its own. If the effective media has a job
            // id but no video URL, the language still counts as awaiting, so an older attached
            // video reads as not completed.
            return HasAttachedVideoAssetForLanguage(language) && !IsAwaitingGeneratedVideoForLanguage(language);
        }

        /// <summary>
        /// Gets whether the supplied language has recorded a successful generation as acceptable.
        /// </summary>
        public bool FeedbackGivenForLanguage(ILanguage language)
        {
            if (!HasVideoAssetForLanguage(language))
            {
                return false;
            }

            // Only a completed video can carry feedback. Generation data of any other type, or no
            // data at all, reads as false.
            return GetAssetForLanguage(language)?.GenerationData is AiAvatarGenerationData data && data.FeedbackGiven;
        }

        /// <summary>
        /// Gets whether the supplied language has a poster thumbnail.
        /// </summary>
        public bool HasPosterForLanguage(ILanguage language)
        {
            // Also accepts the language-neutral thumbnail. Because of the override below, the
            // primary language only finds a thumbnail when the neutral thumbnail type is Custom.
            return GetThumbnailAssetForLanguage(language) != null
                || GetThumbnailAssetForLanguage(null) != null;
        }

        /// <summary>
        /// Gets whether the supplied language is still showing an in-flight placeholder.
        /// </summary>
        public bool HasPlaceholderPosterForLanguage(ILanguage language)
        {
            // Still a placeholder when no replaced poster was recorded for the job. It also counts
            // as a placeholder when the poster now shown is the recorded replaced one, as after a
            // history restore brings it back. A poster the user swapped in does not count as a
            // placeholder.
            return IsGenerationPendingForLanguage(language)
                && (!HasReplacedPlaceholderForJob(language) || IsShowingReplacedPlaceholderForLanguage(language));
        }

        /// <summary>
        /// Gets whether the supplied language is generating or has a placeholder poster without a completed video.
        /// </summary>
        public bool IsGenerationPendingForLanguage(ILanguage language)
        {
            // This lookup falls back to the primary language's entry, so a translated language
            // without its own entry shares the primary job id and URL.
            IAiAvatarLanguageMedia media = GetEffectiveLanguageMedia(language);
            // Covers a translated language that has its own media entry but no completed video of
            // its own. It stays pending even when the primary entry already has a URL. This
            // requires project languages, because IsPrimary must return false and not null.
            bool recordedMediaMissingVideo = language != null
                && Project?.Languages?.IsPrimary(language) == false
                && GetLanguageMedia(language) != null
                && (!HasAssetForLanguage(language) || !HasVideoAssetForLanguage(language));

            // Three conditions must all hold: a poster exists, a job id is set, and either the URL
            // is missing or the translated-language case above applies.
            return HasPosterForLanguage(language) && (media?.GenerationJobId ?? Guid.Empty) != Guid.Empty && (string.IsNullOrEmpty(media?.Video?.Url) || recordedMediaMissingVideo);
        }

        /// <summary>
        /// Gets whether the supplied language has entered the generating workflow.
        /// </summary>
        public bool IsGeneratingForLanguage(ILanguage language)
        {
            // Narrower than pending. It requires an empty URL on the effective media, and any
            // recorded failure takes the language out of the generating state.
            return HasPosterForLanguage(language)
                && IsAwaitingGeneratedVideoForLanguage(language)
                && !HasFailedForLanguage(language);
        }

        /// <summary>
        /// Gets the last known failure state for the supplied language.
        /// </summary>
        public AiAvatarFailureKind GetGenerationFailure(ILanguage language)
        {
            // Failures are stored per job, not per language. A translated language without its own
            // media therefore reads the primary job's failure.
            Guid jobId = GetEffectiveLanguageMedia(language)?.GenerationJobId ?? Guid.Empty;

            // Without a cache, or with no entry for the job, the result is None.
            return generationCache?.GetFailure(jobId) ?? AiAvatarFailureKind.None;
        }

        /// <summary>
        /// Sets the failure state for the supplied language.
        /// </summary>
        public void SetGenerationFailure(ILanguage language, AiAvatarFailureKind failureKind)
        {
            // An unchanged value writes nothing and does not invalidate.
            if (GetGenerationFailure(language) == failureKind)
            {
                return;
            }

            // Resolves the job through the same effective-media fallback the getter uses.
            Guid jobId = GetEffectiveLanguageMedia(language)?.GenerationJobId ?? Guid.Empty;

            SetGenerationFailure(jobId, failureKind);
        }

        /// <summary>
        /// Sets the failure state for the supplied job.
        /// </summary>
        public void SetGenerationFailure(Guid jobId, AiAvatarFailureKind failureKind)
        {
            // An empty id means there is no job, so the failure is dropped and nothing is cached.
            if (jobId == Guid.Empty)
            {
                return;
            }

            EnsureCache().SetFailure(jobId, failureKind);

            // The canvas is redrawn only when the job is the one currently shown for the display
            // language.
            if ((GetEffectiveLanguageMedia(Project?.Languages?.DisplayLanguage)?.GenerationJobId ?? Guid.Empty) == jobId)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Gets whether the supplied language has entered the failure workflow.
        /// </summary>
        public bool HasFailedForLanguage(ILanguage language)
        {
            // Any kind other than None counts as failed.
            return GetGenerationFailure(language) != AiAvatarFailureKind.None;
        }

        /// <summary>
        /// Marks the display-language media as acceptable.
        /// </summary>
        public void MarkFeedbackGiven()
        {
            MarkFeedbackGiven(Project?.Languages?.DisplayLanguage);
        }

        /// <summary>
        /// Marks the supplied language media as acceptable.
        /// </summary>
        public void MarkFeedbackGiven(ILanguage language)
        {
            // An early return here also requires a completed video, because
            // FeedbackGivenForLanguage checks for one first.
            if (FeedbackGivenForLanguage(language))
            {
                return;
            }

            // Without an attached asset for the language there is nothing to hold the flag, so the
            // call does nothing.
            IAsset asset = GetAssetForLanguage(language);
            if (asset == null)
            {
                return;
            }

            // Replaces GenerationData with a value carrying the flag, then marks the project dirty
            // and redraws.
            asset.GenerationData = AiAvatarGenerationData.WithFeedbackGiven(asset.GenerationData, true);
            Project?.MakeDirty(false);
            Invalidate();
        }

        /// <summary>
        /// Initializes a newly-created avatar shape on the target slide.
        /// </summary>
        public void InitializeOnSlide(ISlideBase slide, Image posterImage)
        {
            // Must run before SetPosterFromImage, because ApplyTimelineDuration reads
            // Slide.Duration.
            base.Initialize(slide);

            // Keeps the avatar visible until the end of the slide's timeline.
            TimeLayerContext.ShowUntilEnd = true;

            // Sets the custom thumbnail, makes MovieSize and Size equal to the image size, and
            // extends the timeline. A null image leaves the shape unsized.
            SetPosterFromImage(posterImage);
        }

        /// <summary>
        /// Initializes a newly-created avatar shape using a placeholder's location.
        /// </summary>
        public void InitializeOnPlaceholder(IPlaceholder targetPlaceholder, Image posterImage)
        {
            // A null placeholder throws before any state changes.
            ArgumentNullException.ThrowIfNull(targetPlaceholder);

            Initialize(targetPlaceholder);

            TimeLayerContext.ShowUntilEnd = true;

            SetPosterFromImage(posterImage);

            // Centering happens after the poster has sized the shape, so the poster-sized shape is
            // centered on the placeholder's location.
            Center(targetPlaceholder.Location, false);
        }

        /// <summary>
        /// Updates the poster for the supplied language and clears its completed video.
        /// </summary>
        public void UpdatePosterForLanguage(ILanguage targetLanguage, Image posterImage)
        {
            // The bounds are captured before SetPosterFromImage resizes the shape to the image
            // size, so the image can then be fitted back inside them.
            RectangleF originalLocation = Location;

            SetPosterFromImage(posterImage, targetLanguage);

            if (posterImage != null && IsCurrentDisplayLanguage(targetLanguage))
            {
                // Keeps the old box and preserves the image aspect ratio. See FitWithinBounds for
                // a worked case.
                Location = FitWithinBounds(posterImage.Size, originalLocation);
            }

            // For the primary language, the attached primary asset is kept when it carries variant
            // asset guids, because SetAssetForLanguage stores translated videos on
            // PrimaryAsset.Variants. The runtime video state is still cleared.
            bool retainPrimaryAsset = IsPrimaryLanguage(targetLanguage)
                && AssetReference is CultureSpecificAssetReference cultureSpecificAssetReference
                && cultureSpecificAssetReference.PrimaryAsset?.Variants?.AssetGuids?.Count > 0;

            ClearVideoAssetCore(targetLanguage, retainPrimaryAsset);

            // A new poster starts a clean slate, so any failure recorded for the language's
            // effective job is reset to None.
            SetGenerationFailure(targetLanguage, AiAvatarFailureKind.None);

            if (IsCurrentDisplayLanguage(targetLanguage))
            {
                // The name comes from the transcript, so listeners are given the current name. The
                // old name is passed as empty.
                NotifyNameChanged(string.Empty, Name);
            }
        }

        /// <summary>
        /// Replaces the poster for the supplied language.
        /// </summary>
        public void ReplacePosterForLanguage(ILanguage targetLanguage, Image posterImage)
        {
            // A null image leaves everything unchanged, including the recorded placeholder.
            if (posterImage == null)
            {
                return;
            }

            // The replacement is kept out of undo history. A null UndoManager gives a null using
            // resource, which C# accepts.
            using (UndoManager?.DisableUndoRegistration())
            {
                Guid jobId = GetEffectiveLanguageMedia(targetLanguage)?.GenerationJobId ?? Guid.Empty;
                if (jobId != Guid.Empty)
                {
                    // The poster being replaced is recorded against the job.
                    // HasPlaceholderPosterForLanguage can then tell the user-supplied poster apart
                    // from the placeholder, and RestoreCachedPoster can spot the placeholder if it
                    // comes back.
                    IAsset previousPoster = GetThumbnailAssetForLanguage(targetLanguage);

                    if (previousPoster != null)
                    {
                        EnsureCache().TrySetReplacedPlaceholder(jobId, previousPoster.Guid);
                    }
                }

                // With a completed video, only the thumbnail changes, and the shape keeps its
                // video size and MovieSize.
                if (HasVideoAssetForLanguage(targetLanguage))
                {
                    SetThumbnailForLanguage(targetLanguage, posterImage);
                }
                else
                {
                    // Without a video, the poster is the content, so it resizes the shape. For the
                    // display language it is then fitted into the previous bounds.
                    RectangleF originalLocation = Location;

                    SetPosterFromImage(posterImage, targetLanguage);
                    if (IsCurrentDisplayLanguage(targetLanguage))
                    {
                        Location = FitWithinBounds(posterImage.Size, originalLocation);
                    }
                }

                // Caches the new poster under the job, so RestoreCachedPosters can reapply it
                // after a history restore.
                CachePoster(jobId, targetLanguage);
            }
        }

        /// <summary>
        /// Applies a generated video asset to the display-language media.
        /// </summary>
        public MediaContainerVideoInitializationInfo ApplyVideoAsset(IVideoAsset videoAsset, bool updateTimeline = true, MediaContainerVideoInitializationInfo initInfo = null)
        {
            return ApplyVideoAsset(videoAsset, Project?.Languages?.DisplayLanguage, updateTimeline, initInfo);
        }

        /// <summary>
        /// Applies a generated video asset to the supplied language media.
        /// </summary>
        public MediaContainerVideoInitializationInfo ApplyVideoAsset(IVideoAsset videoAsset, ILanguage targetLanguage, bool updateTimeline = true, MediaContainerVideoInitializationInfo initInfo = null)
        {
            if (videoAsset == null)
            {
                throw new ArgumentNullException(nameof(videoAsset));
            }

            using (UndoManager?.DisableUndoRegistration())
            {
                // Evaluated before the asset is attached, because attaching changes the pending
                // and placeholder checks. A poster the user chose is kept, while a placeholder (or
                // no poster at all) is replaced by the video's own thumbnail.
                bool shouldReplacePoster = HasPlaceholderPosterForLanguage(targetLanguage)
                    || !HasPosterForLanguage(targetLanguage);
                // Captured before MovieSize is overwritten, so ResizeToMovieDimensions can compare
                // the old and new media sizes.
                Size originalSize = MovieSize;

                SetAssetForLanguage(targetLanguage, videoAsset);

                // Media info is read from the working file only when no info was passed in.
                // TryApplyCachedVideoAsset passes the cached info.
                initInfo ??= new MediaContainerVideoInitializationInfo(Zaldaren.Video.Encoder.MediaInfoReader.ReadMediaInfo(videoAsset.WorkingFilename), null);
                // Uses the language's own entry, not the effective one, so a translated language
                // without its own media caches under Guid.Empty.
                Guid jobId = GetLanguageMedia(targetLanguage)?.GenerationJobId ?? Guid.Empty;
                CacheVideoAsset(jobId, videoAsset, initInfo, GetLanguageMedia(targetLanguage)?.Video?.Url);

                // Only the display language updates the runtime movie properties and timeline.
                // Other languages just receive the asset and the cache entry.
                if (IsCurrentDisplayLanguage(targetLanguage))
                {
                    MovieDuration = initInfo.DurationMilliseconds;
                    MovieSize = initInfo.Size;
                    FramesPerSecond = initInfo.FrameRate;

                    if (shouldReplacePoster)
                    {
                        // Recalculates the shape's size from the new movie size against the old
                        // media size.
                        ResizeToMovieDimensions(originalSize);

                        // Switches from the custom poster to the video's internal thumbnail and
                        // clears the custom image.
                        ThumbnailType = ThumbnailType.Internal;
                        SetThumbnail(null);
                    }

                    // With updateTimeline set, this extends the slide and sets the shape duration
                    // to the movie length.
                    ApplyTimelineDuration(MovieDuration, updateTimeline);
                }

                return initInfo;
            }
        }

        /// <summary>
        /// Caches a generated video asset for later language-specific restoration.
        /// </summary>
        public void CacheVideoAsset(Guid jobId, IVideoAsset videoAsset, MediaContainerVideoInitializationInfo initInfo, string videoUrl)
        {
            // The cached entry is what TryApplyCachedVideoAsset, AttachCachedTranslatedVideoAssets
            // and RestoreCachedVideoAssets later reattach.
            EnsureCache().SetVideo(jobId, videoAsset, initInfo, videoUrl);
        }

        /// <summary>
        /// Applies a cached video asset for a recorded language.
        /// </summary>
        public bool TryApplyCachedVideoAsset(ILanguage language, bool updateTimeline = true)
        {
            IAiAvatarLanguageMedia media = GetLanguageMedia(language);
            if (media == null || generationCache == null || !generationCache.TryGetVideo(media.GenerationJobId, out (IVideoAsset VideoAsset, MediaContainerVideoInitializationInfo InitInfo, string VideoUrl) cached))
            {
                // Requires the language's own media entry and a cached video for its job.
                // Otherwise nothing changes and the result is false.
                return false;
            }

            (media.Video ?? (media.Video = new AiAvatarVideoMedia())).Url = cached.VideoUrl;
            // The line before this one restores the cached URL on the media, creating the video
            // media if it is missing. That clears the awaiting state, so HasVideoAssetForLanguage
            // can become true once the asset is attached. The same URL is then written back to the
            // cache.
            ApplyVideoAsset(cached.VideoAsset, language, updateTimeline, cached.InitInfo);

            return true;
        }

        /// <summary>
        /// Caches the AI-Connect job identifier for later language-specific restoration.
        /// </summary>
        public void CacheAiConnectJobId(Guid jobId, string aiConnectJobId)
        {
            // RestoreCachedGenerationIds copies this id back onto the media after a history
            // restore.
            EnsureCache().SetAiConnectJobId(jobId, aiConnectJobId);
        }

        /// <summary>
        /// Caches the original AI-Connect video request identifier for later language-specific restoration.
        /// </summary>
        public void CacheGenerationRequestId(Guid jobId, string generationRequestId)
        {
            // Restored onto the media in the same way as the AI-Connect job id.
            EnsureCache().SetGenerationRequestId(jobId, generationRequestId);
        }

        /// <summary>
        /// Clears the completed video asset for the display language.
        /// </summary>
        public void ClearVideoAsset()
        {
            ClearVideoAsset(Project?.Languages?.DisplayLanguage);
        }

        /// <summary>
        /// Clears the completed video asset for the supplied language.
        /// </summary>
        public void ClearVideoAsset(ILanguage targetLanguage)
        {
            // Never keeps the primary asset, unlike the poster-update path.
            ClearVideoAssetCore(targetLanguage, retainPrimaryAsset: false);
        }

        /// <summary>
        /// Gets the language-specific media entry for the supplied language.
        /// </summary>
        public IAiAvatarLanguageMedia GetLanguageMedia(ILanguage language)
        {
            // Returns null when there is no avatar media.
            return AvatarMedia?.GetLanguageMedia(language, Project?.Languages);
        }

        /// <summary>
        /// Gets the media entry used for the supplied language, falling back to the primary language.
        /// </summary>
        public IAiAvatarLanguageMedia GetEffectiveLanguageMedia(ILanguage language)
        {
            // Returns null when there is no avatar media.
            return AvatarMedia?.GetEffectiveLanguageMedia(language, Project?.Languages);
        }

        /// <summary>
        /// Gets an existing language-specific media entry, or adds one.
        /// </summary>
        public IAiAvatarLanguageMedia GetOrCreateLanguageMedia(ILanguage language)
        {
            // Returns null, and creates nothing, when there is no avatar media.
            return AvatarMedia?.GetOrCreateLanguageMedia(language, Project?.Languages);
        }

        /// <summary>
        /// Gets recorded languages that do not yet have a completed video.
        /// </summary>
        public IEnumerable<ILanguage> GetPendingLanguages()
        {
            if (AvatarMedia == null)
            {
                yield break;
            }

            // Evaluated lazily. Null languages are skipped, and each remaining language is tested
            // with IsGenerationPendingForLanguage.
            foreach (ILanguage language in AvatarMedia.GetRecordedLanguages(Project?.Languages))
            {
                if (language != null && IsGenerationPendingForLanguage(language))
                {
                    yield return language;
                }
            }
        }

        /// <summary>
        /// Synchronizes the avatar duration to the generated video duration when no duration has been explicitly entered.
        /// </summary>
        public void SyncDurationToVideo()
        {
            // An unset duration means the shape duration is at or below MinTimelineDurationMs
            // while the movie is longer than that minimum. A duration the user entered above the
            // minimum is left alone.
            bool hasZeroDuration = Duration <= MinTimelineDurationMs && MovieDuration > MinTimelineDurationMs;
            if (!HasVideoAsset || !UsesSlideTimeline || !hasZeroDuration)
            {
                return;
            }

            using (UndoManager?.DisableUndoRegistration())
            {
                // Not recorded for undo.
                Duration = MovieDuration;
            }
        }

        /// <summary>
        /// Gets the poster asset for a language, or none for the primary language when no custom poster is set.
        /// </summary>
        public override IAsset GetThumbnailAssetForLanguage(ILanguage language)
        {
            // For the primary language, only a Custom neutral thumbnail counts as a poster, so a
            // thumbnail the video produces internally is not treated as one.
            if (IsPrimaryLanguage(language) && GetThumbnailTypeForLanguage(null) != ThumbnailType.Custom)
            {
                return null;
            }

            return base.GetThumbnailAssetForLanguage(language);
        }

        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            Guid oldAssetGuid = replacementAssetInfo.OldAsset.Guid;

            // A replaced asset that is not the current AssetGuid but is held in the reference,
            // such as a translated variant, is updated inside the reference first.
            if (AssetGuid != oldAssetGuid && AssetReference.ContainsAssetGuid(oldAssetGuid))
            {
                UpdateAsset(oldAssetGuid, replacementAssetInfo.NewAsset);
            }

            base.ReplaceAsset(replacementAssetInfo);

            // The cached video for the job is swapped too, so later restores reattach the new
            // asset. Non-video assets become null in the casts.
            generationCache?.ReplaceVideoAsset(replacementAssetInfo.OldAsset as IVideoAsset,
                replacementAssetInfo.NewAsset as IVideoAsset);
        }

        public override void CopyFrom(IShape source)
        {
            base.CopyFrom(source);

            if (source is Controls.Video video)
            {
                // Only playback settings are taken from the source video. The display-language
                // video is then cleared.
                CopyPlaybackSettingsFrom(video);
                ClearVideoAsset();
            }
        }

        public override void Restore(IHistoryState state)
        {
            // Keeps the cache held before the restore, because job results gathered during the
            // session must survive moving to another history state.
            AiAvatarGenerationSessionCache currentCache = generationCache;

            base.Restore(state);

            if (currentCache != null)
            {
                // The earlier cache is merged into whatever cache exists after the base restore,
                // and a new one is created if there is none.
                generationCache ??= new AiAvatarGenerationSessionCache();
                generationCache.MergeFrom(currentCache);
            }

            // Posters are reapplied first, then AI-Connect and request ids, then videos. Videos go
            // through TryApplyCachedVideoAsset without touching the slide timeline.
            RestoreCachedPosters();
            RestoreCachedGenerationIds();
            RestoreCachedVideoAssets();
        }

        public override void SetLocalizableTranslationUnits(Localization.Analytics.LocalizationAnalytics.LocalizableTranslationUnits units)
        {
            base.SetLocalizableTranslationUnits(units);

            // A transcript that is not blank adds one translatable unit to the course text count.
            if (!string.IsNullOrWhiteSpace(AiAvatarTranscript.GetTranscript(AvatarMedia)))
            {
                units.CourseText.Translatable++;
            }
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Avatar media entries are written after the base entries.
            AiAvatarMedia.GetObjectData(info, AvatarMedia);
        }

        public override void ReadXElement(XElement element, IXContext context)
        {
            base.ReadXElement(element, context);

            // XML without avatar media keeps any media already set instead of clearing it.
            AvatarMedia = AiAvatarMedia.ReadXElement(element, context) ?? AvatarMedia;
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            XElement element = base.CreateXElement(writer);

            if (AvatarMedia != null)
            {
                // The avatar media element is written only when media exists, together with the
                // project languages.
                element.Add(AiAvatarMedia.CreateXElement(AvatarMedia, writer, Project?.Languages));
            }

            return element;
        }

        protected override bool SetObjectData(
            System.Runtime.Serialization.SerializationEntry entry,
            System.Runtime.Serialization.IFormatterConverter c,
            System.Runtime.Serialization.StreamingContext context)
        {
            // Base entries take priority. Only entries the base does not recognize are tested as
            // avatar media.
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (AiAvatarMedia.SetObjectData(entry, out IAiAvatarMedia media))
            {
                AvatarMedia = media;
                return true;
            }

            // Entries that neither recognizes are reported as unhandled.
            return false;
        }

        protected override void OnVideoVariantRemoved(ILanguage language)
        {
            base.OnVideoVariantRemoved(language);

            // Only a language with its own translated media entry, keyed by language name, is
            // affected.
            if (language == null
                || AvatarMedia?.TranslatedLanguageMedia.ContainsKey(language.Name) != true)
            {
                return;
            }

            // The language is removed on a clone, and the clone is then assigned through the
            // AvatarMedia setter.
            IAiAvatarMedia updatedMedia = ObjectCloner.CloneMember(AvatarMedia, CopyOptions.SameProject)!;
            updatedMedia.RemoveLanguageMedia(language, Project?.Languages);
            AvatarMedia = updatedMedia;
        }

        protected override StageObjectWrapper CreateStageObjectInstanceWrapper(
            Player.IPlayerService service,
            Bridgewater.Player.Objects.bwSlideBase slide)
        {
            // When the publish language has only a poster, the player gets an image object instead
            // of a video.
            if (IsPosterOnlyForLanguage(service?.PublishSettings?.Language))
            {
                return CreatePosterStageObjectWrapper(slide);
            }

            return base.CreateStageObjectInstanceWrapper(service, slide);
        }

        private StageObjectWrapper CreatePosterStageObjectWrapper(
            Bridgewater.Player.Objects.bwSlideBase slide)
        {
            // Uniform zoom keeps the poster's aspect ratio inside the shape's bounds.
            Bridgewater.Player.Objects.StageObjects.bwObjImage bwImage =
                new Bridgewater.Player.Objects.StageObjects.bwObjImage(
                    OverrideDrawingTheme(slide.DrawingTheme))
                {
                    // Prefer uniform scaling so the saved poster appearance is preserved in the player.
                    ZoomType = Bridgewater.Player.Objects.StageObjects.eImageZoomType.Uniform
                };

            Rectangle rect = Rectangle.Round(Location);

            // A shape that is part of a state is offset by the state's origin to place it on the
            // stage.
            if (IsPartOfState && Slide is IShapeStateInfo info)
            {
                rect.Offset(Point.Round(info.Origin));
            }

            // The image takes the shape's key and depth along with the rounded, offset bounds.
            bwImage.Id = UniqueKey;
            bwImage.Depth = GetDepth();
            bwImage.XPos = rect.Left;
            bwImage.YPos = rect.Top;
            bwImage.Width = rect.Width;
            bwImage.Height = rect.Height;

            return new StageObjectWrapper { StageObject = bwImage };
        }

        protected override Bridgewater.Player.Objects.Data.bwObjectData CreateObjectDataInstance(
            Publish.Player.ObjectDataEventArgs2 e)
        {
            // Poster-only languages skip the video object data and use the core data path.
            if (IsPosterOnlyForLanguage(e?.Service?.PublishSettings?.Language))
            {
                return CreateObjectDataInstanceCore(e);
            }

            return base.CreateObjectDataInstance(e);
        }

        protected internal override void Export(ExportShapeArgs args)
        {
            // Poster-only languages are exported through the core path and skip the base video
            // export.
            if (IsPosterOnlyForLanguage(args?.Service?.PublishSettings?.Language))
            {
                ExportCore(args);
                return;
            }

            base.Export(args);
        }

        protected override IEnumerable<Globalization.ITranslationTextUnit> GetTranslationTextItemsForTarget(Globalization.TranslationTarget target, ILanguage language)
        {
            string transcript = AiAvatarTranscript.GetTranscript(AvatarMedia);
            // Only localization-platform targets with a transcript that is not blank get the extra
            // unit. Other targets get just the base items.
            if (!Globalization.TranslationTargetExtensions.IsLocalizationPlatformTarget(target) || string.IsNullOrWhiteSpace(transcript))
            {
                return base.GetTranslationTextItemsForTarget(target, language);
            }

            // Adds a "Transcript" unit that carries the existing localized transcript, a
            // video-transcript translation path and metadata of type "script".
            return base.GetTranslationTextItemsForTarget(target, language).Append(
                    TranslatableStringFactory.Create(this, UniqueKey, "Transcript", transcript,
                        Slide.DisplayName, Properties.Resources.Group_Transcript, target,
                        AvatarMedia.LocalizedTranscript, false,
                        Localization.TranslationsPathFactory.Create(Globalization.HumanTranslationReview.PlayerObjectType.VideoTranscript, Slide, UniqueKey, "Transcript"),
                        new Globalization.TranslationMetaData(this) { Type = "script" }));
        }

        private bool IsPosterOnlyForLanguage(ILanguage language)
        {
            // This is the per-language form of IsPosterOnly, used while publishing and exporting
            // for a given language.
            return !HasVideoAssetForLanguage(language)
                && HasPosterForLanguage(language);
        }

        private void ClearVideoAssetCore(ILanguage targetLanguage, bool retainPrimaryAsset)
        {
            // Determined before the asset changes, so both branches act on the same answer.
            bool isCurrentDisplayLanguage = IsCurrentDisplayLanguage(targetLanguage);

            // A retained primary asset stays attached, and only the runtime video state below is
            // cleared.
            if (HasAttachedVideoAssetForLanguage(targetLanguage) && !retainPrimaryAsset)
            {
                if (isCurrentDisplayLanguage)
                {
                    Asset = null;
                }
                else
                {
                    SetAssetForLanguage(targetLanguage, null);
                }
            }

            if (isCurrentDisplayLanguage)
            {
                // The runtime video is always cleared for the display language, even when the
                // attached asset is kept.
                VideoAsset = null;

                // Duration and captions are reset only when nothing is still attached. With
                // retainPrimaryAsset true, MovieDuration is kept.
                if (!HasAttachedVideoAssetForLanguage(targetLanguage))
                {
                    MovieDuration = 0;
                    ClosedCaptionsAsset = null;
                }
            }
        }

        private bool HasAttachedVideoAssetForLanguage(ILanguage language)
        {
            // A null asset, an asset that is not a video, or a missing video all give false.
            return GetAssetForLanguage(language) is IVideoAsset { IsMissing: false };
        }

        private bool IsAwaitingGeneratedVideoForLanguage(ILanguage language)
        {
            IAiAvatarLanguageMedia media = GetEffectiveLanguageMedia(language);
            // True only when a job id exists and the effective media has no video URL yet.
            return (media?.GenerationJobId ?? Guid.Empty) != Guid.Empty && string.IsNullOrEmpty(media?.Video?.Url);
        }

        private bool IsPrimaryLanguage(ILanguage language)
        {
            // A null language counts as primary. So does a missing language set, because IsPrimary
            // then gives null, which is not false.
            return language == null || Project?.Languages?.IsPrimary(language) != false;
        }

        private void CachePoster(Guid jobId, ILanguage language)
        {
            IAsset poster = GetThumbnailAssetForLanguage(language);
            if (poster != null)
            {
                EnsureCache().SetPoster(jobId, poster);
            }
        }

        private bool IsCurrentDisplayLanguage(ILanguage language)
        {
            if (AvatarMedia != null)
            {
                // With avatar media present, the media decides whether a change to this language
                // affects what is displayed.
                return AvatarMedia.IsDisplayedLanguageAffected(language, Project?.Languages);
            }

            ILanguages languages = Project?.Languages;
            // Without media, a missing language set, a null language, the primary language or the
            // display language all count as displayed.
            return languages == null
                || language == null
                || languages.IsPrimary(language)
                || Equals(languages.DisplayLanguage, language);
        }

        private void SetAssetForLanguage(ILanguage targetLanguage, IAsset asset)
        {
            ILanguages languages = Project?.Languages;
            if (languages == null)
            {
                // Without project languages there are no variants, so the asset is set directly.
                Asset = asset;
                return;
            }

            bool shouldUpdateRuntimeAsset = false;

            if (targetLanguage == null || languages.IsPrimary(targetLanguage))
            {
                if (AssetReference is CultureSpecificAssetReference reference)
                {
                    // Replacing the primary asset in a culture-specific reference needs the cached
                    // translated videos reattached to the new primary's variants, which happens
                    // below.
                    reference.ReplacePrimaryAsset(asset);
                    shouldUpdateRuntimeAsset = IsCurrentDisplayLanguage(targetLanguage);
                }
                else
                {
                    Asset = asset;
                }

                // OR-ed in, so reattaching a translated video that is displayed also refreshes the
                // runtime asset.
                shouldUpdateRuntimeAsset |= AttachCachedTranslatedVideoAssets();
            }
            else
            {
                if (AssetReference is CultureSpecificAssetReference translatedReference)
                {
                    // Translated videos live on the primary asset's variants. Without a primary
                    // asset nothing is stored.
                    translatedReference.PrimaryAsset?.Variants?.SetAssetForLanguage(targetLanguage, asset);
                    shouldUpdateRuntimeAsset = IsCurrentDisplayLanguage(targetLanguage)
                        && translatedReference.PrimaryAsset != null;
                }
            }

            if (shouldUpdateRuntimeAsset)
            {
                // The shape is refreshed and listeners are notified only when what is displayed
                // changed.
                Change(true);
                NotifyAssetChanged();
            }

            // The shape is marked dirty in every case, including when nothing was stored.
            MakeDirty(true);
        }

        private bool AttachCachedTranslatedVideoAssets()
        {
            // Reattaching needs a cache, a culture-specific reference and a primary asset to hold
            // the variants.
            if (generationCache == null || AssetReference is not CultureSpecificAssetReference reference || reference.PrimaryAsset == null)
            {
                return false;
            }

            bool updated = false;

            // Each translated language whose own job has a cached video gets it reattached to the
            // primary asset's variants.
            foreach (ILanguage language in Project.Languages.TranslatedLanguages)
            {
                Guid jobId = GetLanguageMedia(language)?.GenerationJobId ?? Guid.Empty;
                if (generationCache.TryGetVideo(jobId,
                        out (IVideoAsset VideoAsset, MediaContainerVideoInitializationInfo InitInfo, string VideoUrl) cached))
                {
                    reference.PrimaryAsset.Variants.SetAssetForLanguage(language, cached.VideoAsset);
                    // The result is true when any reattached language is the displayed one.
                    updated |= IsCurrentDisplayLanguage(language);
                }
            }

            return updated;
        }

        private IEnumerable<ILanguage> GetRestoredLanguages()
        {
            // Without avatar media, this falls back to a one-element array holding the primary
            // language.
            return AvatarMedia?.GetRecordedLanguages(Project?.Languages)
                ?? new[] { Project?.Languages?.PrimaryLanguage! };
        }

        private void RestoreCachedPosters()
        {
            // With no cached posters, the per-language checks are skipped.
            if (generationCache == null || !generationCache.HasPosters)
            {
                return;
            }

            foreach (ILanguage language in GetRestoredLanguages())
            {
                RestoreCachedPoster(language);
            }
        }

        private void RestoreCachedPoster(ILanguage language)
        {
            // A cached poster is swapped in only when the poster now shown is the recorded
            // replaced placeholder, for example after a restore brings back an older thumbnail.
            if (!IsShowingReplacedPlaceholderForLanguage(language))
            {
                return;
            }

            Guid jobId = GetEffectiveLanguageMedia(language)?.GenerationJobId ?? Guid.Empty;
            if (generationCache.TryGetPoster(jobId, out IAsset posterAsset))
            {
                RestorePoster(language, posterAsset);
            }
        }

        private void RestoreCachedGenerationIds()
        {
            foreach (ILanguage language in GetRestoredLanguages())
            {
                RestoreCachedGenerationIds(language);
            }
        }

        private void RestoreCachedGenerationIds(ILanguage language)
        {
            IAiAvatarLanguageMedia media = GetLanguageMedia(language);
            // Nothing is restored without the language's own media, a job id and a cache.
            if (media == null || media.GenerationJobId == Guid.Empty || generationCache == null)
            {
                return;
            }

            Guid jobId = media.GenerationJobId;

            // Each id is copied only when the cache holds one. A missing id leaves the current
            // value on the media.
            if (generationCache.TryGetAiConnectJobId(jobId, out string aiConnectJobId))
            {
                media.AiConnectJobId = aiConnectJobId;
            }

            if (generationCache.TryGetGenerationRequestId(jobId, out string generationRequestId))
            {
                media.GenerationRequestId = generationRequestId;
            }
        }

        private void RestoreCachedVideoAssets()
        {
            // Returns early when there is no media, no cache or no cached video.
            if (AvatarMedia == null || generationCache == null || !generationCache.HasVideos)
            {
                return;
            }

            foreach (ILanguage language in GetRestoredLanguages())
            {
                // updateTimeline is false, so restoring history does not change slide or shape
                // durations.
                TryApplyCachedVideoAsset(language, updateTimeline: false);
            }
        }

        private bool TryGetReplacedPlaceholder(ILanguage language, out Guid placeholderGuid)
        {
            placeholderGuid = Guid.Empty;
            Guid jobId = GetEffectiveLanguageMedia(language)?.GenerationJobId ?? Guid.Empty;

            // Returns false, with placeholderGuid left as Guid.Empty, when there is no cache or no
            // entry for the job.
            return generationCache?.TryGetReplacedPlaceholder(jobId, out placeholderGuid) == true;
        }

        private bool HasReplacedPlaceholderForJob(ILanguage language)
        {
            return TryGetReplacedPlaceholder(language, out _);
        }

        private bool IsShowingReplacedPlaceholderForLanguage(ILanguage language)
        {
            if (!TryGetReplacedPlaceholder(language, out Guid placeholderGuid))
            {
                return false;
            }

            IAsset poster = GetThumbnailAssetForLanguage(language);
            // True only when the poster shown right now is the exact asset that was recorded as
            // replaced.
            return poster != null && poster.Guid == placeholderGuid;
        }

        private void ResizeToMovieDimensions(Size oldMediaSize)
        {
            // With no earlier media size, the shape is centered on stage at the movie size. With a
            // different size, the current location is shrunk to fit the movie dimensions and
            // rounded. An equal size leaves the location as it is.
            if (oldMediaSize.IsEmpty)
            {
                CenterOnStage(new RectangleF(0, 0, MovieSize.Width, MovieSize.Height));
            }
            else if (oldMediaSize != MovieSize)
            {
                Location = Rectangle.Round(Zaldaren.Drawing.DrawingHelper.ShrinkRectangleToFit(Location,
                    new RectangleF(0, 0, MovieSize.Width, MovieSize.Height)));
            }
        }

        private void RestorePoster(ILanguage language, IAsset posterAsset)
        {
            using (UndoManager?.DisableUndoRegistration())
            {
                // Undo registration is turned off, so a restored poster does not add a history
                // entry.
                SetCustomThumbnailAsset(language, posterAsset);
            }
        }

        private void SetPosterFromImage(Image posterImage)
        {
            if (posterImage == null)
            {
                return;
            }

            // The neutral path always resizes the shape. The per-language overload below resizes
            // only for the displayed language.
            ThumbnailType = ThumbnailType.Custom;
            SetThumbnail(posterImage);

            MovieSize = posterImage.Size;
            Size = posterImage.Size;
            // Reuses the current duration, so the timeline is extended or clamped without taking a
            // movie length.
            ApplyTimelineDuration(Duration, updateTimeline: true);
        }

        private void SetPosterFromImage(Image posterImage, ILanguage language)
        {
            if (posterImage == null)
            {
                return;
            }

            SetThumbnailForLanguage(language, posterImage);

            // Other languages store only their thumbnail and do not change the shape's size or
            // timeline.
            if (IsCurrentDisplayLanguage(language))
            {
                MovieSize = posterImage.Size;
                Size = posterImage.Size;
                ApplyTimelineDuration(Duration, updateTimeline: true);
            }
        }

        private void ApplyTimelineDuration(int durationMs, bool updateTimeline)
        {
            if (!updateTimeline || !UsesSlideTimeline)
            {
                return;
            }

            // The slide is only ever extended, never shortened. For example, a 5000 ms slide with
            // durationMs 8000 becomes 8000 ms.
            if (durationMs > Slide.Duration)
            {
                Slide.Duration = durationMs;
            }

            // Clamped from below, so a durationMs of 0 gives the shape MinTimelineDurationMs.
            Duration = Math.Max(MinTimelineDurationMs, durationMs);
        }

        private AiAvatarGenerationSessionCache EnsureCache()
        {
            // Created on first write. Readers use generationCache?. so they do not create one.
            return generationCache ??= new AiAvatarGenerationSessionCache();
        }

        private static RectangleF FitWithinBounds(Size sourceSize, RectangleF bounds)
        {
            // A zero dimension would divide by zero, so the bounds are returned unchanged.
            if (sourceSize.Width == 0 || sourceSize.Height == 0)
            {
                return bounds;
            }

            // Uses the smaller scale so the whole image fits inside the bounds. For a 1920x1080
            // image in bounds (100, 50, 400, 400), the scale is min(0.2083, 0.3704), which is
            // 0.2083.
            float scale = Math.Min(bounds.Width / sourceSize.Width, bounds.Height / sourceSize.Height);
            float width = sourceSize.Width * scale;
            float height = sourceSize.Height * scale;

            // Centers the result in the bounds. In the example, the image becomes 400x225 at (100,
            // 137.5).
            return new RectangleF(
                bounds.Left + (bounds.Width - width) / 2,
                bounds.Top + (bounds.Height - height) / 2,
                width,
                height);
        }
    }
}
