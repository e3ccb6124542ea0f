/*
 * Models a video placed on a slide, either a locally played video asset or a web video (Online or
 * Screenr source) shown from embed code, and carries its playback settings, poster frames, timing
 * and closed captions. Most setters compare with the stored field, call AddHistory, write the
 * field and call MakeDirty. Poster assets live in lazily created asset references, which are
 * culture-specific when the source is Local, so a multi-language project can hold a video, poster
 * and poster type per language. Publishing builds VideoPublishArgs from the shape's settings and
 * passes them to the video publisher, first for the stage object and then, through
 * StageObjectContext, for the object data. The shape is also written to and read from XML and an
 * older binary format.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization.Analytics;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Video;
using Zaldaren.Design.Video.Analytics;
using Zaldaren.Design.Video.Publish;
using Zaldaren.Design.Video.Publish.Hls;
using Zaldaren.Design.Video.VideoInitializationInfo;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using static Zaldaren.Instances;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Video.Design;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;
using Zaldaren.Web;
using Zaldaren.Windows.Forms.Publishing;
using Microsoft.VisualStudio.Threading;
using Action = Zaldaren.Design.Triggers.Action;
using Size = System.Drawing.Size;
using SizeF = System.Drawing.SizeF;

namespace Zaldaren.Design.Shapes.Controls;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Binary serialization runs through the protected SerializationInfo constructor, GetObjectData and
/// the per-entry SetObjectData override below. XML uses the XElement constructor together with
/// CreateXElement and ReadXElement.
/// </summary>
[Serializable]
public class Video : Control, IVideoShape, ISerializable, IWebObjectPreview, IAssetInfo, IChangePicture, IFocus,
    IPlayerProgress, IStageWebObject, IWebObject, IWebObjectData, IClosedCaptionedVideo,
    IClosedCaptionedMedia<IClosedCaptionedVideo>, IDialConversionMetaData, ITranslatableStringParent, ILocalizableVideo
{
    /// <summary>
    /// Lower bound for the shape's own timeline Duration when a movie is initialized. A 1200 ms
    /// clip gets a 3000 ms Duration, while an 8000 ms clip keeps 8000.
    /// </summary>
    protected const int MinTimelineDurationMs = 3000;

    /// <summary>
    /// Stored play mode. The Play getter returns WhenClicked in place of this value while
    /// VideoDisplayMode is InNewBrowserWindow.
    /// </summary>
    private PlayMovie play = PlayMovie.Automatically;
    private bool pauseOnClickSetting = true;
    /// <summary>
    /// Stored volume, kept unchanged while muted. Volume reads 0 when mute is set, and VolumeLevel
    /// always returns this field.
    /// </summary>
    private int volume = 50;
    private bool mute;
    private bool showControls;
    private string controlTheme;
    private bool fullscreen;
    private bool loop;
    private bool rewind;
    /// <summary>
    /// Cache for the asset named by videoassetguid. The VideoAsset getter fills it from the slide's
    /// assets on first read. ReplaceAsset sets it to null so the next read looks it up again under
    /// the new guid.
    /// </summary>
    protected IVideoAsset _videoasset;
    /// <summary>
    /// Guid of the merged or assigned video asset. It is persisted as "vidG" in XML and as
    /// "videoassetguid" in the binary format.
    /// </summary>
    private Guid videoassetguid = Guid.Empty;
    private VideoSourceType _videosourcetype;
    private int framespersecond = 30;
    private int movieduration;
    private bool _previewing;
    private string embedcode = string.Empty;
    /// <summary>
    /// Off-screen renderer used only while a web-video poster is captured. GetOnlineVideoThumbnail
    /// disposes any earlier one before it starts another, and the Ready handler disposes it and
    /// clears the field.
    /// </summary>
    private WebBrowserRenderer browser;
    private string url = string.Empty;
    private Size moviesize = System.Drawing.Size.Empty;
    private ThumbnailType thumbnailType;
    /// <summary>
    /// Poster types for non-primary languages, while the primary language keeps using
    /// thumbnailType. The field stays null until the LocalizedThumbnailType property first creates
    /// it, so code that must not create it uses the null-conditional form.
    /// </summary>
    private LocalizedEnum<ThumbnailType> localizedThumbnailType;
    /// <summary>
    /// Backing field for ThumbnailAssetReference. It is created on first use, so the kind of
    /// reference depends on SupportsCultureSpecificMedia at that moment.
    /// </summary>
    private IAssetReference thumbnailAssetReference;
    /// <summary>
    /// Lock shared through IVideoShape.ThumbnailLocker. Every poster read and write in this class
    /// takes it, including the browser Ready callback.
    /// </summary>
    public object ThumbnailLocker = new object();
    /// <summary>
    /// Guids of the FLV and source assets. The class only stores them, swaps them in ReplaceAsset,
    /// reports them to asset usage and serializes them. The FlvAsset and SourceAsset properties
    /// look them up on each read.
    /// </summary>
    private Guid flvAssetGuid;
    private Guid sourceAssetGuid;
    private VideoMode mode;
    private VideoDisplayMode videodisplaymode;
    private BrowserControls browserControls = BrowserControls.Default;
    private bool compressOnPublish = true;
    /// <summary>
    /// Records that Project_TimelineTimeChanged is subscribed, so repeated focus events don't
    /// subscribe the handler more than once.
    /// </summary>
    private bool eventsConfigured;
    /// <summary>
    /// Path of the temporary copy that UpdateThumbnail saves from the asset. The next call deletes
    /// the previous copy before it saves a new one.
    /// </summary>
    private string thumbfile = string.Empty;
    /// <summary>
    /// Cached shape-level caption asset and its persisted guid. The getter fills the cache lazily
    /// from the guid, and Restore and ReplaceAsset clear it so it is looked up again.
    /// </summary>
    private IAsset closedCaptionsAsset;
    private Guid closedCaptionsAssetGuid;
    /// <summary>
    /// Both collaborators are taken from Instances when the shape is constructed and are used in
    /// every later publish call.
    /// </summary>
    private readonly IVideoPublisher videoPublisher = Instances.VideoPublisher;
    private readonly IVideoAnalyticsTracker videoAnalyticsTracker = Instances.VideoAnalyticsTracker;

    public Video()
    {
    }

    /// <summary>
    /// The copy constructor copies settings and asset guids but none of the caches: the video
    /// asset, caption asset, browser, temp poster file and event-hook flag start empty on the copy.
    /// Poster references are created fresh for the copy, and only their primary assets are
    /// transferred.
    /// </summary>
    public Video(Video other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        play = other.play;
        volume = other.volume;
        mute = other.mute;
        showControls = other.showControls;
        controlTheme = other.controlTheme;
        fullscreen = other.fullscreen;
        loop = other.loop;
        rewind = other.rewind;
        movieduration = other.movieduration;
        framespersecond = other.framespersecond;
        moviesize = other.moviesize;
#pragma warning disable CS0618 // Type or member is obsolete
        thumbnailType = other.thumbnailType;
#pragma warning restore CS0618 // Type or member is obsolete
        mode = other.mode;
        compressOnPublish = other.compressOnPublish;
        videodisplaymode = other.videodisplaymode;
        browserControls = other.browserControls;
        embedcode = other.embedcode;
        url = other.url;
        _videosourcetype = other._videosourcetype;
        videoassetguid = other.videoassetguid;
        flvAssetGuid = other.flvAssetGuid;
        sourceAssetGuid = other.sourceAssetGuid;
        closedCaptionsAssetGuid = other.closedCaptionsAssetGuid;
        pauseOnClickSetting = other.pauseOnClickSetting;
        // Passes the localized poster types through ObjectCloner.CloneMember with the same copy
        // options instead of assigning the other shape's instance.
        localizedThumbnailType = other.localizedThumbnailType == null
            ? null
            : ObjectCloner.CloneMember<LocalizedEnum<ThumbnailType>>(other.localizedThumbnailType, copyOptions, null);

        // Reads the other shape's backing fields so its references aren't created just for the
        // copy. The properties on this side create new references whose kind follows this shape's
        // source type.
        if (other.originalThumbnailAssetReference != null)
            OriginalThumbnailAssetReference.PrimaryAsset = other.originalThumbnailAssetReference.PrimaryAsset;

        if (other.thumbnailAssetReference != null)
            ThumbnailAssetReference.PrimaryAsset = other.thumbnailAssetReference.PrimaryAsset;
    }

    public Video(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// True when the asset has a Source path that differs from its OriginalFilename. Name then
    /// shows the file name taken from Source.
    /// </summary>
    public bool IsImported
    {
        get
        {
            // A null Asset or an empty Source gives false, so Name falls through to its later
            // rules.
            return Asset != null
                   && !string.IsNullOrEmpty(Asset.Source)
                   && Asset.Source != Asset.OriginalFilename;
        }
    }

    public virtual bool PaintFrame => false;

    public override bool ShowUICues => true;

    public override bool SupportsStates => false;

    /// <summary>
    /// Web videos (Online or Screenr) can't take entrance, exit or emphasis animations. Motion
    /// paths stay available to every video.
    /// </summary>
    public override bool SupportsEntranceAnimation => !IsWebObject;

    public override bool SupportsExitAnimation => !IsWebObject;

    public override bool SupportsEmphasisAnimation => !IsWebObject;

    public override bool SupportsMotionPathAnimation => true;

    public override bool CanChangeShapeType => false;

    public override bool CanFormatText => false;

    public override bool CanFlip => false;

    /// <summary>
    /// Feeds the AI input with the caption strings of whichever caption asset ClosedCaptionsAsset
    /// resolves, which is shape-level or asset-level depending on the project.
    /// </summary>
    public override IEnumerable<string> AiSubInputText =>
        ClosedCaptionsAssetHelper.GetCaptionStrings(ClosedCaptionsAsset);

    public override AiSubInputType AiSubInputType => AiSubInputType.ClosedCaptions;

    public virtual bool SupportsVideoDisplayOptions => true;

    /// <summary>
    /// Format arguments are the width, the height and the stored url value. ReadXElement uses the
    /// shape's location size for the first two when it upgrades a YouTube source on load.
    /// </summary>
    public const string YoutubeEmbedTemplate =
        "<iframe width=\"{0}\" height=\"{1}\" src=\"https://www.youtube.com/embed/{2}\" frameborder=\"0\" allowfullscreen></iframe>";

    public const string LocalName = "video";

    protected override XName XName => LocalName;

    /// <summary>
    /// Only local videos can vary per language. The result decides whether the video, poster and
    /// original-poster references are created as culture-specific references.
    /// </summary>
    public override bool SupportsCultureSpecificMedia => VideoSourceType == VideoSourceType.Local;

    /// <summary>
    /// Captions are stored on the shape only in a project that exists and is not multi-language. In
    /// a multi-language project, or with no project, captions come from the primary video asset.
    /// </summary>
    public bool SupportsShapeSpecificCaptions => Project is { IsMultiLanguageProject: false };

    /// <summary>
    /// True only when the asset reference is culture-specific and its primary asset reports at
    /// least one variant.
    /// </summary>
    bool ILocalizableVideo.HasVideoVariants =>
        AssetReference is CultureSpecificAssetReference assetReference && assetReference.PrimaryAsset is
        {
            Variants.HasVariants: true
        };

    /// <summary>
    /// A missing primary asset or variant collection counts as having no variant.
    /// </summary>
    bool ILocalizableVideo.HasVideoVariantForLanguage(ILanguage language)
    {
        if (AssetReference is CultureSpecificAssetReference assetReference)
            return assetReference.PrimaryAsset?.Variants?.HasVariantForLanguage(language) ?? false;
        return false;
    }

    /// <summary>
    /// Does nothing for a non-culture-specific reference. Otherwise, in one undo group holding the
    /// shape and its time-layer context, it removes the language's video and poster variants,
    /// resets that language's timing to the source, reloads the duration, and then notifies and
    /// dirties the shape.
    /// </summary>
    void ILocalizableVideo.RemoveVideoVariantForLanguage(ILanguage language)
    {
        if (AssetReference is not CultureSpecificAssetReference)
            return;
        // The group is disposed when the method returns, so every change below, including the
        // timing reset, lands in one undo step.
        using var group = UndoManager.BeginUndoGrouping(Resources.ChangeVideoTransactionName);
        group.Add(this);

        if (TimeLayerContext is not null)
            group.Add(TimeLayerContext);

        // The variants are removed before the duration is reloaded, so RefreshDurationFromAsset
        // reads the asset that now resolves for the language rather than the removed variant.
        RemoveVideoAndThumbnailVariantForLanguage(language);

        if (TimeLayerContext is not null)
        {
            // Both timing steps are skipped when there is no time-layer context. The variant is
            // still removed in that case.
            TimeLayerContext.ResetToSourceForLanguage(language);
            RefreshDurationFromAsset(language);
        }

        NotifyTimeChanged();
        MakeDirty();
    }

    /// <summary>
    /// Clears the language's video variant, then its poster variant when one exists, then its
    /// localized poster type when per-language posters are supported. It then drops the layer's
    /// cache and calls the OnVideoVariantRemoved hook.
    /// </summary>
    private void RemoveVideoAndThumbnailVariantForLanguage(ILanguage language)
    {
        var cultureSpecificAssetReference = AssetReference as CultureSpecificAssetReference;
        // Null-conditional calls make this step a no-op when the reference, primary asset or
        // variants are absent.
        cultureSpecificAssetReference?.PrimaryAsset?.Variants?.SetAssetForLanguage(language, null);

        // Always clear the culture-specific poster variant for this language as well.
        if (ThumbnailAssetReference is CultureSpecificAssetReference { PrimaryAsset.Variants.HasVariants: true } thumbnailAssetReference &&
            thumbnailAssetReference.PrimaryAsset.Variants.HasVariantForLanguage(language))
            thumbnailAssetReference.PrimaryAsset.Variants.SetAssetForLanguage(language, null);

        // Uses the field rather than the property, so removing a variant never creates an empty
        // localized-type table.
        if (SupportsPerLanguagePoster)
            localizedThumbnailType?.Clear(language);

        if (Layer is VideoLayer videoLayer)
            videoLayer.ClearCache();

        OnVideoVariantRemoved(language);
    }

    /// <summary>
    /// Hook for derived shapes, called after a language's variants have been cleared. It does
    /// nothing here.
    /// </summary>
    protected virtual void OnVideoVariantRemoved(ILanguage language)
    {
    }

    /// <summary>
    /// Reapplies a language's duration from the asset the culture-specific reference resolves. It
    /// stops silently when the reference isn't culture-specific, when there is no video asset or
    /// context, or when the duration can't be read, so the earlier duration stays in place.
    /// </summary>
    private void RefreshDurationFromAsset(ILanguage language)
    {
        if (AssetReference is not CultureSpecificAssetReference cultureSpecificAssetReference)
            return;

        // The getter already resolves this language's variant when it has one; otherwise it's the original asset.
        var asset = cultureSpecificAssetReference.PrimaryAsset as IVideoAsset;
        if (asset is null || TimeLayerContext is null)
            return;

        // The duration is read through the asset helper. On failure nothing is written and the
        // slide is not retimed.
        if (!Design.VideoAsset.TryGetDurationMilliseconds(asset, out var durationMs))
            return;

        // Order matters: the context gets the new duration first, then the slide recalculates
        // timing for the language, then the context is invalidated so it repaints with the new
        // length.
        TimeLayerContext.SetDurationForLanguage(language, durationMs);

        // The video's duration just changed; re-time this slide for that language.
        Slide?.RecalculateTimingForLanguage(language);
        TimeLayerContext.Invalidate();
    }

    public override bool SupportsEffect(VisualEffect effect)
    {
        // No visual effect is offered for video shapes, whatever the effect.
        return false;
    }

    /// <summary>
    /// The default size reuses the button default dimensions.
    /// </summary>
    public override Size DefaultSize => new(ShapeDefaults.ButtonWidth, ShapeDefaults.ButtonHeight);

    public override bool DrawAppearance => true;

    public override bool DrawText => false;

    protected override Type LayerType => typeof(VideoLayer);

    /// <summary>
    /// Alignment bounds are one pixel taller, plus 30 when the player controls are shown. The
    /// setter takes off 1 and 30. So a 200-high shape with controls aligns as 231 tall, and setting
    /// 231 gives back 200.
    /// </summary>
    public override RectangleF LocationToAlign
    {
        // The getter adds 1 and, with controls shown, 30, and the setter takes the same amounts
        // off. The round trip only holds while ShowControls keeps the same value between the get
        // and the set.
        get
        {
            var location = Location;
            location.Height++;
            if (ShowControls)
                location.Height += 30;
            return location;
        }

        set
        {
            var location = value;
            location.Height--;
            if (ShowControls)
                location.Height -= 30;
            Location = location;
        }
    }

    public override bool CanCopy => true;

    public override string PluralTriggerDescription => Resources.TheVideos;

    protected override string DefaultTypeName => DefaultName;

    protected override string DefaultName
    {
        get
        {
            // Only Online, Screenr and YouTube get their own default name. Local and any other
            // source type use the general video name.
            return VideoSourceType switch
            {
                VideoSourceType.Online => Resources.VideoSourceTypeOnlineDefaultName,
                VideoSourceType.Screenr => Resources.VideoSourceTypeScreenrDefaultName,
                VideoSourceType.YouTube => Resources.VideoSourceTypeYouTubeDefaultName,
                _ => Resources.VideoSourceTypeDefaultName
            };
        }
    }

    /// <summary>
    /// In a multi-language project showing a non-primary language, the row name gets the display
    /// language's upper-case two-letter code appended when Asset differs from the primary asset.
    /// For example "Video" becomes "Video (FR)" when French resolves its own variant.
    /// </summary>
    public override string TimelineRowDisplayName
    {
        get
        {
            var name = TypeName;
            // Both conditions must hold. Displaying the primary language, or a language that
            // resolves to the primary asset, leaves the plain type name.
            if (Project is { IsMultiLanguageProject: true } &&
                !Project.Languages.IsDisplayingPrimaryLanguage())
                if (!ReferenceEquals(Asset, AssetReference?.PrimaryAsset))
                    name += $" ({Project.Languages.DisplayLanguage.TwoLetterName.ToUpperInvariant()})";

            return name;
        }
    }

    /// <summary>
    /// Web videos defer entirely to the base list. Local videos also accept OnMediaComplete,
    /// matched without regard to case.
    /// </summary>
    public override bool SupportsEvent(string eventId)
    {
        if (IsWebObject)
            return base.SupportsEvent(eventId);

        // Locally played videos always support OnMediaComplete.
        if (string.Compare(eventId, "OnMediaComplete", StringComparison.OrdinalIgnoreCase) == 0)
            return true;

        return base.SupportsEvent(eventId);
    }

    /// <summary>
    /// Play, pause and stop media actions are refused for web videos because the player can't
    /// control embedded pages. Every other action goes to the base rule.
    /// </summary>
    public override bool SupportsAction(Action action)
    {
        if (IsWebObject && (action == Action.playMedia || action == Action.pauseMedia || action == Action.stopMedia))
            return false;
        return base.SupportsAction(action);
    }

    /// <summary>
    ///     Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    public override string Name
    {
        // Precedence: a custom name wins, then the file name of an imported Source, then a
        // source-specific format when the name field is set, then the asset's original file name,
        // then the base name.
        get
        {
            if (!string.IsNullOrEmpty(CustomName))
                return CustomName;

            var asset = Asset;

            if (IsImported)
                return Path.GetFileName(asset.Source);


            // The check reads the name field, but the Screenr and YouTube formats wrap base.Name.
            if (!string.IsNullOrEmpty(name))
                switch (VideoSourceType)
                {
                    // Online sources with a stored name fall through to the asset file name and
                    // base name checks.
                    case VideoSourceType.Online:
                        break;

                    // Screenr and YouTube names are formatted from resource patterns around the
                    // base name.
                    case VideoSourceType.Screenr:
                        return string.Format(Resources.VideoSourceScreenrX, base.Name);
                    case VideoSourceType.YouTube:
                        return string.Format(Resources.VideoSourceYouTubeX, base.Name);
                }

            // Only the file-name part of OriginalFilename is shown, without its folder.
            if (asset != null && !string.IsNullOrEmpty(asset.OriginalFilename))
                return Path.GetFileName(asset.OriginalFilename);

            return base.Name;
        }
        set => base.Name = value;
    }

    /// <summary>
    ///     Gets or sets the play.
    /// </summary>
    /// <value>The play.</value>
    public PlayMovie Play
    {
        // Videos shown in a new browser window always report WhenClicked, whatever is stored. The stored value
        // comes back if the display mode changes.
        get
        {
            if (VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow)
                return PlayMovie.WhenClicked;

            return play;
        }
        // The setter compares with the stored field, not the reported value. So while the display
        // mode forces WhenClicked, storing Automatically still counts as a change and is recorded.
        set
        {
            if (play != value)
            {
                AddHistory(Resources.AnimationSchemeTransactionName);
                play = value;
                MakeDirty(true);

                // Asks the project to re-run its issue reporting, since play mode feeds checks on
                // the video.
                ApplicationDispatcher.Messages.Dispatch(new Project.Messages.ReportIssues());
            }
        }
    }

    /// <summary>
    /// The pause-on-click option only applies to local videos that start automatically and show no
    /// controls. ManifestFeatureNames uses this condition as well.
    /// </summary>
    public bool SupportsPauseOnClickChoice => !IsWebObject && Play == PlayMovie.Automatically && !ShowControls;

    public bool PauseOnClickSetting
    {
        get => pauseOnClickSetting;
        set
        {
            // Setting the current value again adds no history and doesn't dirty the shape.
            if (value == pauseOnClickSetting)
                return;
            AddHistory(Resources.PauseOnClickSetting);
            pauseOnClickSetting = value;
            MakeDirty();
        }
    }

    /// <summary>
    ///     Gets or sets the volume.
    /// </summary>
    /// <value>The volume.</value>
    public int Volume
    {
        // Muting hides the volume without changing it. For example, with volume 50 and mute on,
        // Volume reads 0, and turning mute off reads 50 again.
        get
        {
            if (mute)
                return 0;

            return volume;
        }
        set
        {
            // The comparison is against the stored field. Setting 0 while muted with a stored 50
            // therefore records a change to 0.
            if (volume != value)
            {
                AddHistory(Resources.VolumeChangeTransactionName);
                volume = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// Raw stored volume that ignores mute, for callers that need the level that returns after
    /// unmuting.
    /// </summary>
    public int VolumeLevel => volume;

    /// <summary>
    ///     Gets or sets a value indicating whether this <see cref="Video" /> is mute.
    /// </summary>
    /// <value><c>true</c> if mute; otherwise, <c>false</c>.</value>
    public bool Mute
    {
        get => mute;
        set
        {
            if (mute != value)
            {
                AddHistory(Resources.MuteTransactionName);
                mute = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    ///     Gets or sets a value indicating whether player show start parameter.
    /// </summary>
    /// <value><c>true</c> if [show controls]; otherwise, <c>false</c>.</value>
    public bool ShowControls
    {
        get => showControls;
        set
        {
            // The value also drives LocationToAlign (30 extra pixels of height),
            // SupportsPauseOnClickChoice and the preview state.
            if (showControls == value)
                return;
            AddHistory(Resources.ShowControlsTransactionName);
            showControls = value;
            MakeDirty(true);

            // An issue report is requested because whether controls are shown takes part in the
            // project's video checks.
            ApplicationDispatcher.Messages.Dispatch(new Project.Messages.ReportIssues());
        }
    }

    /// <summary>
    ///     Gets or sets the control theme that the video should use.
    /// </summary>
    public string ControlTheme
    {
        get => controlTheme;
        set
        {
            // Null means no theme. CreateXElement then writes no controlTheme attribute and adds
            // no theme feature reference.
            if (controlTheme == value)
                return;
            AddHistory(Resources.ControlThemeTransactionName);
            controlTheme = value;
            MakeDirty(true);
        }
    }

    /// <summary>
    ///     Gets or sets a value indicating how the movie should display, whether expanded
    ///     to the full player screen or inline within the slide.
    /// </summary>
    /// <value><c>true</c> if [full screen]; otherwise, <c>false</c>.</value>
    public bool FullScreen
    {
        get => fullscreen;
        set
        {
            if (fullscreen != value)
            {
                AddHistory(Resources.PlayFullScreenTransactionName);
                fullscreen = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    ///     Gets or sets a value indicating how the movie should be looped.
    /// </summary>
    /// <value><c>true</c> if [loop]; otherwise, <c>false</c>.</value>
    public bool Loop
    {
        get => loop;
        set
        {
            if (loop != value)
            {
                AddHistory(Resources.LoopTransactionName);
                loop = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    ///     Gets or sets a value indicating whether this rewind.
    /// </summary>
    /// <value><c>true</c> if rewind; otherwise, <c>false</c>.</value>
    public bool Rewind
    {
        get => rewind;
        set
        {
            if (rewind != value)
            {
                AddHistory(Resources.RewindMovieAfterPlayTransactionName);
                rewind = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// Local videos get a culture-specific reference that can carry per-language variants. Web
    /// videos get a plain reference.
    /// </summary>
    protected override IAssetReference CreateAssetReference()
    {
        IAssetReference assetReference = !SupportsCultureSpecificMedia
            ? new AssetReference(this)
            : new CultureSpecificAssetReference(this);

        return assetReference;
    }

    /// <summary>
    /// After the base replacement, each stored guid that equals the old asset's guid is moved to
    /// the new one. The video and caption caches are cleared so the next read resolves the new
    /// asset.
    /// </summary>
    public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
    {
        base.ReplaceAsset(replacementAssetInfo);

        // Dropping _videoasset makes the VideoAsset getter look up the new guid on its next read.
        if (videoassetguid == replacementAssetInfo.OldAsset.Guid)
        {
            videoassetguid = replacementAssetInfo.NewAsset.Guid;
            _videoasset = null;
        }

        if (OriginalThumbnailAssetGuid == replacementAssetInfo.OldAsset.Guid)
            OriginalThumbnailAsset = replacementAssetInfo.NewAsset;

        if (ThumbnailAssetGuid == replacementAssetInfo.OldAsset.Guid)
            ThumbnailAsset = replacementAssetInfo.NewAsset;

        if (flvAssetGuid == replacementAssetInfo.OldAsset.Guid)
            flvAssetGuid = replacementAssetInfo.NewAsset.Guid;

        if (sourceAssetGuid == replacementAssetInfo.OldAsset.Guid)
            sourceAssetGuid = replacementAssetInfo.NewAsset.Guid;

        // Caption guid and cache are swapped together so a read can't return the old cached asset
        // under the new guid.
        if (closedCaptionsAssetGuid == replacementAssetInfo.OldAsset.Guid)
        {
            closedCaptionsAssetGuid = replacementAssetInfo.NewAsset.Guid;
            closedCaptionsAsset = null;
        }

        // Timing and layout are rebuilt only when the shape's own asset became the new one, using
        // its working file.
        if (ReferenceEquals(Asset, replacementAssetInfo.NewAsset))
            UpdateTimingAndLocationForNewAssetWithFileName(Asset.WorkingFilename);
    }

    /// <summary>
    /// Refreshes a shape after its video file changes. It drops a non-custom poster and the layer
    /// cache, clears the FLV link, reads the new media info, keeps MovieSize on the primary asset's
    /// size while another language is shown, places the shape for the new size, and retimes the
    /// slide for the displayed language.
    /// </summary>
    public void UpdateTimingAndLocationForNewAssetWithFileName(string fileName)
    {
        // A custom poster chosen by the user survives a video change. Generated posters are
        // cleared so a new one is produced.
        if (ThumbnailType != ThumbnailType.Custom)
            SetThumbnail(null);

        if (Layer is VideoLayer videoLayer)
            videoLayer.ClearCache();

        FlvAsset = null;
        // The old size is captured before Initialize overwrites MovieSize, and placement below
        // depends on that comparison.
        var size = MovieSize;
        // Passes false for centering, because placement is decided below from the old and new
        // sizes.
        this.Initialize(fileName, VideoDisplayMode, false);

        if (this.SupportsCultureSpecificMedia)
        {
            // While a non-primary language is displayed, Initialize read the variant's size, so
            // MovieSize is reset from the primary asset to keep one shared movie size.
            var requiresPrimaryLanguageMediaNormalized =
                Project?.IsMultiLanguageProject == true && Project.Languages.IsDisplayingPrimaryLanguage() is false;

            if (requiresPrimaryLanguageMediaNormalized && AssetReference is CultureSpecificAssetReference cultureSpecificAssetReference)
            {
                var primaryVideoAsset = cultureSpecificAssetReference.PrimaryAsset as IVideoAsset;
                if (primaryVideoAsset is not null)
                {
                    NormalizeVideoSize(primaryVideoAsset);
                }
            }
        }

        // A shape with no earlier size is centered on the stage at the movie's size. If the size
        // changed, for example from 640x360 to 1280x720, the new movie rectangle is fitted into
        // the current Location by ShrinkRectangleToFit. An unchanged size leaves the location as
        // is.
        if (size.IsEmpty)
            CenterOnStage(new RectangleF(0, 0, MovieSize.Width, MovieSize.Height));
        else if (size != MovieSize)
            Location = Rectangle.Round(
                DrawingHelper.ShrinkRectangleToFit(Location, new RectangleF(0, 0, MovieSize.Width, MovieSize.Height)));

        // Re-time the slide for the displayed language, since this asset's duration may have changed
        if (this.SupportsCultureSpecificMedia)
        {
            var proj = this.Project;
            if (proj is { IsMultiLanguageProject: true } && !proj.Languages.IsDisplayingPrimaryLanguage())
                Slide?.RecalculateTimingForLanguage(proj.Languages.DisplayLanguage);
        }

        NotifyTimeChanged();
        NotifyAssetChanged();
    }

    /// <summary>
    /// Applies the primary asset's movie size only when both dimensions are positive. A 0x0 result
    /// from an unreadable asset leaves MovieSize unchanged.
    /// </summary>
    private void NormalizeVideoSize(IVideoAsset primaryVideoAsset)
    {
        Design.VideoAsset.GetMovieSize(primaryVideoAsset, out var movieSize, out _, out _);

        if (movieSize.Width > 0 && movieSize.Height > 0)
            MovieSize = movieSize;
    }

    /// <summary>
    /// Reports the shape's asset usage. Posters typed Internal and all video-related guids go
    /// through AddWeakReference. Posters of any other type go through AddReference.
    /// Culture-specific shapes report for the calculator's language when one is given, or for every
    /// project language otherwise.
    /// </summary>
    public override void AddAssetReference(IAssetUsageCalculator calculator)
    {
        base.AddAssetReference(calculator);

        // Culture-specific shapes report posters per language, because each language can have its
        // own poster type and poster asset.
        if (SupportsCultureSpecificMedia)
        {
            // For one language, the poster reference reports that language's guids, and the
            // language's captions are added when its media asset has them.
            if (calculator.Language is not null)
            {
                // thumbnail
                if (GetThumbnailTypeForLanguage(calculator.Language) == ThumbnailType.Internal)
                {
                    ThumbnailAssetReference.AddAssetReference(calculator,
                        (calc, guid) => calc.AddWeakReference(this, [guid]));
                }
                else
                {
                    ThumbnailAssetReference.AddAssetReference(calculator, (calc, guid) => calc.AddReference(this, guid));
                }

                // original
                OriginalThumbnailAssetReference.AddAssetReference(calculator,
                    (calc, guid) => calc.AddWeakReference(this, [guid]));

                // captions
                if (GetAssetForLanguage(calculator.Language) is IMediaAsset mediaAsset && mediaAsset.HasClosedCaptions)
                    calculator.AddWeakReference(this, [mediaAsset.ClosedCaptionsAssetGuid]);
            }
            else
            {
                // With no project the loop sees no languages, so only the original poster is
                // reported in this branch.
                var languages = Project?.Languages ?? Enumerable.Empty<ILanguage>();
                foreach (var lang in languages)
                {
                    var thumbType = GetThumbnailTypeForLanguage(lang);
                    // Each language's poster guids are classified by that language's own poster
                    // type. For example, a Custom French poster is reported through AddReference
                    // while an Internal primary poster is weak.
                    foreach (var guid in ThumbnailAssetReference.GetAssetGuidsForLanguage(lang))
                    {
                        if (thumbType == ThumbnailType.Internal)
                            calculator.AddWeakReference(this, [guid]);
                        else
                            calculator.AddReference(this, guid);
                    }
                }

                OriginalThumbnailAssetReference.AddAssetReference(calculator, (calc, guid) => calc.AddWeakReference(this, [guid]));
            }
        }
        else
        {
            // thumbnail
            if (ThumbnailType == ThumbnailType.Internal)
                calculator.AddWeakReference(this, [ThumbnailAssetGuid]);
            else
                calculator.AddReference(this, ThumbnailAssetGuid);

            // original
            calculator.AddWeakReference(this, [OriginalThumbnailAssetGuid]);
        }

        // video
        calculator.AddWeakReference(this,
            [videoassetguid, flvAssetGuid, sourceAssetGuid, closedCaptionsAssetGuid]);
    }

    public override Guid AssetLibraryAssetGuid => AssetGuid;

    /// <summary>
    /// Resolves lazily from the slide's assets by videoassetguid. While no slide or asset list is
    /// available it returns null and tries again on the next read.
    /// </summary>
    public IVideoAsset VideoAsset
    {
        get
        {
            // A lookup that finds nothing leaves the cache null, so every later read repeats the
            // lookup.
            if (_videoasset == null && Slide != null && Slide.Assets != null)
                _videoasset = Slide.Assets.FindAsset(videoassetguid) as IVideoAsset;

            return _videoasset;
        }
        set
        {
            // The comparison goes through the getter, so a pending lookup is resolved before the
            // change check.
            if (!ReferenceEquals(VideoAsset, value))
            {
                AddHistory(Resources.VideoAssetChangeTransactionName);
                _videoasset = value;
                videoassetguid = _videoasset?.Guid ?? Guid.Empty;
                Change(true);
                NotifyAssetChanged();
                MakeDirty(true);
            }
        }
    }

    public Guid VideoAssetGuid => videoassetguid;

    /// <summary>
    /// Adds each non-empty guid the shape holds to the base list. The poster reference's variant
    /// guids are added only when a primary poster guid is set.
    /// </summary>
    public override List<Guid> GetAssetGuids()
    {
        var guids = base.GetAssetGuids();

        if (VideoAssetGuid != Guid.Empty)
            guids.Add(VideoAssetGuid);

        if (OriginalThumbnailAssetGuid != Guid.Empty)
            guids.Add(OriginalThumbnailAssetGuid);

        // A shape with only per-language posters and no primary poster guid contributes none of
        // those variant guids here.
        if (ThumbnailAssetGuid != Guid.Empty)
        {
            guids.Add(ThumbnailAssetGuid);

            // Include variants too.
            guids.AddRange(ThumbnailAssetReference.GetAssetGuids());
        }

        if (flvAssetGuid != Guid.Empty)
            guids.Add(flvAssetGuid);

        if (sourceAssetGuid != Guid.Empty)
            guids.Add(sourceAssetGuid);

        if (closedCaptionsAssetGuid != Guid.Empty)
            guids.Add(closedCaptionsAssetGuid);

        return guids;
    }

    /// <summary>
    /// The base call updates Asset. The separate video-asset link follows only when it named the
    /// same old guid.
    /// </summary>
    public override void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
    {
        base.UpdateAsset(oldAssetGuid, newAsset); //Updates Asset

        if (VideoAssetGuid == oldAssetGuid)
            VideoAsset = newAsset as IVideoAsset;
    }

    /// <summary>
    /// With fewer than two time-layer contexts the shape's own asset is published, or null when it
    /// isn't a video. With two or more contexts the case is reported and a merged asset is built
    /// once and kept in VideoAsset for later publishes.
    /// </summary>
    protected virtual IVideoAsset PublishedVideo
    {
        get
        {
            // Contexts are taken in sorted order, so the merged chunks follow the timeline.
            var contexts = TimeLayerContexts.AsReadOnlySorted();
            if (contexts.Count < 2)
                return Asset as IVideoAsset;

            // Multiple time layer contexts are not expected; report it and publish a merged asset.
            Zaldaren.JoinableTaskExtensions.Forget(ErrorReporter.SendReachedUnreachableAsync("Video shape with multiple time layer contexts"));

            // The merged asset is built only when VideoAsset is empty. Once assigned, later calls
            // reuse it without re-encoding.
            if (VideoAsset is null)
                CreatePublishedVideoAsset(contexts);

            return VideoAsset;
        }
    }

    /// <summary>
    /// Encodes one H.264 MP4 from the working file, taking one chunk per context (its asset start
    /// time and duration). The result is imported as a compressed video asset and assigned to
    /// VideoAsset. Nothing happens when the shape has no asset.
    /// </summary>
    private void CreatePublishedVideoAsset(IReadOnlyList<ITimeLayerContext> contexts)
    {
        if (Asset is null)
            return;

        var workingFilename = Asset.WorkingFilename;

        // Match the workflow used in Entire Project Compression Widget
        var encoder = new VideoChunkEncoder
        {
            ExportFormat = ExportVideoFormat.H264MP4
        };

        // The temp file's extension comes from the encoder's export format, so it matches the MP4
        // output.
        var outputFile = PathHelper.GetTempFileName(Zaldaren.Video.Design.FileHelper.GetFileExtensionFromOutputFormat(encoder.ExportFormat));

        try
        {
            // Two contexts at (0 ms, 2000 ms) and (5000 ms, 3000 ms) become two chunks that the
            // encoder joins in that order.
            var chunks = contexts.Select(context => new VideoChunk(context.AssetStartTime, context.Duration)).ToList();
            encoder.Encode(workingFilename, outputFile, chunks);

            // Reference the chunked import asset so the videos shape can reference it internally
            var args = new VideoImportAsset
            {
                CompressedOnInsert = true,
                InputFilePath = workingFilename,
                OutputFilePath = outputFile
            };

            VideoAsset = Assets.CreateVideoAsset(args);
        }
        finally
        {
            // The temp output is deleted in every case, including when encoding or import throws.
            if (File.Exists(outputFile))
                File.Delete(outputFile);
        }
    }


    /// <summary>
    ///     Gets or sets the source of the video being used.
    /// </summary>
    public VideoSourceType VideoSourceType
    {
        get => _videosourcetype;
        // Unlike the playback settings, the source type, frame rate and movie duration setters
        // record no history and don't dirty the shape.
        set => _videosourcetype = value;
    }

    /// <summary>
    ///     Gets or sets the frames per second.
    /// </summary>
    /// <value>The frames per second.</value>
    public int FramesPerSecond
    {
        get => framespersecond;
        // Written by the Initialize overloads from the media or online video info, and used in
        // publish args.
        set => framespersecond = value;
    }

    /// <summary>
    ///     Gets or sets the duration of the movie portion of the slide, in milliseconds.
    /// </summary>
    /// <value>The movie duration.</value>
    public virtual int MovieDuration
    {
        get => movieduration;
        // Virtual so derived shapes can report another duration. CanPublish refuses a local
        // video-mode shape whose duration is 0.
        set => movieduration = value;
    }

    /// <summary>
    /// Setting the value starts or ends the live preview, then dirties the shape. Setting the
    /// current value does nothing.
    /// </summary>
    public bool Previewing
    {
        get => _previewing;
        set
        {
            // The change check keeps Begin and End calls paired: two true assignments in a row
            // start only one preview.
            if (_previewing != value)
            {
                _previewing = value;
                if (_previewing)
                    BeginLivePreview();
                else
                    EndLivePreview();

                MakeDirty(true);
            }
        }
    }

    /// <summary>
    ///     Gets the page or site's embed code.
    /// </summary>
    /// <value>The embed code.</value>
    public string EmbedCode
    {
        get => embedcode;
        set
        {
            // For web videos a changed embed code starts a new poster capture from the rendered
            // page.
            if (embedcode != value)
            {
                AddHistory(Resources.EmbedCodeTransactionName);
                embedcode = value;

                // The capture completes later, in the renderer's Ready event, so the poster can
                // appear after this setter has returned.
                if (IsWebObject)
                    GetOnlineVideoThumbnail();

                MakeDirty();
            }
        }
    }

    /// <summary>
    /// Writes local web files for the embed code, loads them in an off-screen renderer at
    /// MovieSize, and when the renderer reports Ready stores its image as the poster under the
    /// poster lock, dirties the shape and disposes the renderer.
    /// </summary>
    private void GetOnlineVideoThumbnail()
    {
        // Embed code specified, a thumbnail is needed; this renders the embed page to capture one.
        var localWebFiles = LocalWebFiles.Create(EmbedCode, true);
        // Disposes a capture still in progress, so only the most recent embed code produces a
        // poster.
        browser?.Dispose();

        browser = new WebBrowserRenderer(MovieSize)
        {
            Url = new Uri(localWebFiles.HtmlFilePath)
        };
        // The handler runs when the renderer is ready, so the lock guards against poster reads
        // from other paths at the same time.
        browser.Ready += (s, e) =>
        {
            lock (ThumbnailLocker)
            {
                SetThumbnail(browser.Thumbnail);
            }

            MakeDirty(true);
            browser.Dispose();
            browser = null;
        };
    }

    /// <summary>
    ///     Gets or sets the URL for the online video.
    /// </summary>
    public string Url
    {
        get => url;
        set
        {
            if (url != value)
            {
                AddHistory(Resources.UrlTransactioName);
                url = value;
                // Dirties the shape with false, unlike the play and control setters that pass
                // true.
                MakeDirty(false);
            }
        }
    }

    /// <summary>
    /// Only Online and Screenr count as web objects. YouTube is neither local nor a web object
    /// here, and ReadXElement turns it into Online when loading.
    /// </summary>
    public bool IsWebObject =>
        VideoSourceType == VideoSourceType.Online
        || VideoSourceType == VideoSourceType.Screenr;

    public bool HasCustomThumbnail => ThumbnailType == ThumbnailType.Custom;

    /// <summary>
    /// True for every non-local source, YouTube included, unlike IsWebObject.
    /// </summary>
    public bool IsOnline => VideoSourceType != VideoSourceType.Local;

    /// <summary>
    ///     Gets or sets the size of the movie.
    /// </summary>
    /// <value>The size of the movie.</value>
    public virtual Size MovieSize
    {
        get => moviesize;
        set => moviesize = value;
    }

    public virtual Size MaskSize { get; set; }

    /// <summary>
    /// Difference between movie and mask sizes. A 640x480 movie with a 600x460 mask gives 40x20,
    /// and an empty mask gives an empty offset.
    /// </summary>
    public Size PaddingOffset
    {
        get
        {
            if (MaskSize.IsEmpty)
                return System.Drawing.Size.Empty;

            // Reads the moviesize field directly, so an override of MovieSize doesn't affect this
            // value.
            return new Size(moviesize.Width - MaskSize.Width, moviesize.Height - MaskSize.Height);
        }
    }


    /// <summary>
    /// Creates the table on first access. Callers that must not create it use the field with the
    /// null-conditional form.
    /// </summary>
    private LocalizedEnum<ThumbnailType> LocalizedThumbnailType
    {
        get
        {
            return localizedThumbnailType ??= new LocalizedEnum<ThumbnailType>();
        }
    }

    /// <summary>
    /// Reports the poster type for the language being displayed. Only a culture-specific shape in a
    /// multi-language project showing a non-primary language reads the localized table, passing the
    /// stored primary type as the second indexer argument.
    /// </summary>
    public ThumbnailType ThumbnailType
    {
        get
        {
            // Shapes that aren't culture-specific, and the primary language, read the single
            // stored field.
            if (SupportsCultureSpecificMedia)
            {
                var proj = Project;
                if (proj?.IsMultiLanguageProject == true && !proj.Languages.IsDisplayingPrimaryLanguage())
                    return LocalizedThumbnailType[proj.Languages, thumbnailType];
            }
#pragma warning disable CS0618 // Type or member is obsolete
            return thumbnailType;
#pragma warning restore CS0618 // Type or member is obsolete
        }
        set
        {
            // The comparison uses the effective value for the display language, so the same value
            // written again changes nothing.
            if (ThumbnailType != value)
            {
                var proj = Project;
                // The write goes to the same place the getter reads: the display language's entry
                // in a non-primary language, otherwise the primary field.
                if (SupportsCultureSpecificMedia &&
                    proj is { IsMultiLanguageProject: true} && !proj.Languages.IsDisplayingPrimaryLanguage())
                {
                    LocalizedThumbnailType[Project.Languages.DisplayLanguage] = value;
                }
                else
                {
#pragma warning disable CS0618 // Type or member is obsolete
                    thumbnailType = value;
#pragma warning restore CS0618 // Type or member is obsolete
                }

                if (value == ThumbnailType.Custom)
                    //Ref Count usage will always be +1
                    ThumbnailAssetReference.IncrementUsageCountForConsumer();
            }
        }
    }

    /// <summary>
    /// Returns the poster type for a given language rather than the display language. A null
    /// language, the primary language, or a shape that isn't culture-specific reads the primary
    /// field, and other languages read the localized table with the primary type passed as the
    /// second indexer argument.
    /// </summary>
    public ThumbnailType GetThumbnailTypeForLanguage(ILanguage language)
    {
        if (SupportsCultureSpecificMedia && language is not null)
        {
            // With no project, the comparison against a null primary language is false, so any
            // non-null language takes the localized lookup.
            if (!Equals(language, Project?.Languages?.PrimaryLanguage))
                return LocalizedThumbnailType[language, thumbnailType];
        }
#pragma warning disable CS0618 // Type or member is obsolete
        return thumbnailType;
#pragma warning restore CS0618 // Type or member is obsolete
    }

    /// <summary>
    ///     True when the display-language poster is the default type, the display language has its
    ///     own video asset, but there's no poster asset for that language.
    /// </summary>
    internal bool UsesTransientPosterForDisplayLanguage
    {
        get
        {
            // All five checks must hold: culture-specific media, a multi-language project, an
            // Internal poster type for the display language, a video asset for that language, and
            // no poster asset for it.
            if (SupportsCultureSpecificMedia &&
                Project is { IsMultiLanguageProject: true } proj &&
                GetThumbnailTypeForLanguage(proj.Languages.DisplayLanguage) == ThumbnailType.Internal &&
                AssetReference.HasAssetForLanguage(proj.Languages.DisplayLanguage) &&
                !ThumbnailAssetReference.HasAssetForLanguage(proj.Languages.DisplayLanguage))
                return true;
            return false;
        }
    }

    /// <summary>
    ///     True for multi-language projects that are displaying a language other than the primary one,
    ///     so only the display-language poster is reset.
    /// </summary>
    private bool IsResettingPosterForDisplayLanguageOnly
    {
        // Used by IChangePicture.Reset to clear only the displayed language's poster instead of
        // restoring the original.
        get
        {
            if (SupportsCultureSpecificMedia && Project is { IsMultiLanguageProject: true })
                return !Project.Languages.IsDisplayingPrimaryLanguage();
            return false;
        }
    }

    object IVideoShape.ThumbnailLocker => ThumbnailLocker;

    /// <summary>
    /// Created on first use. The delegate reads HasCustomThumbnail each time it is called, so the
    /// reference sees the current poster type rather than a snapshot.
    /// </summary>
    private IAssetReference ThumbnailAssetReference => thumbnailAssetReference ??= CreateThumbnailAssetReference();

    private IAssetReference CreateThumbnailAssetReference()
    {
        // The same culture rule as the video reference: local videos get a culture-specific
        // reference, web videos a plain one.
        IAssetReference assetReference = !SupportsCultureSpecificMedia
            ? new AssetReference(this, () => HasCustomThumbnail)
            : new CultureSpecificAssetReference(this, () => HasCustomThumbnail);

        return assetReference;
    }


    /// <summary>
    /// Returns the poster image under the poster lock. Shapes that aren't culture-specific read the
    /// single poster asset, and culture-specific ones resolve the display language's poster, with a
    /// null language when there is no project. Callers in this class dispose the container with
    /// using.
    /// </summary>
    public IImageContainer GetThumbnail()
    {
        lock (ThumbnailLocker)
        {
            if (!SupportsCultureSpecificMedia)
                return ThumbnailAsset?.GetImage();

            // A null language is passed through to the reference, which then resolves its default
            // poster.
            var language = Project?.Languages?.DisplayLanguage;
            return GetThumbnailAssetForLanguage(language)?.GetImage();
        }
    }

    /// <summary>
    /// Tries the language's own poster first, then the default poster from a null-language lookup.
    /// It returns null only when neither has an image.
    /// </summary>
    public IImageContainer GetThumbnailForLanguage(ILanguage language)
    {
        lock (ThumbnailLocker)
        {
            // Try language-specific thumbnail first, fall back to default thumbnail
            var image = GetThumbnailAssetForLanguage(language)?.GetImage()
                     ?? GetThumbnailAssetForLanguage(null)?.GetImage();
            return image;
        }
    }

    /// <summary>
    ///     Whether this video shape supports per-language poster frames.
    ///     Override in derived classes to enable per-language posters.
    /// </summary>
    protected virtual bool SupportsPerLanguagePoster => false;

    /// <summary>
    /// Resolves the poster asset for a language. When the language has its own video but no poster
    /// of its own, it returns null so the shape falls back to a generated poster, except when
    /// per-language posters are supported and that language is explicitly set to Custom. Otherwise
    /// the poster reference answers for the language.
    /// </summary>
    public virtual IAsset GetThumbnailAssetForLanguage(ILanguage language)
    {
        if (AssetReference.HasAssetForLanguage(language) && !ThumbnailAssetReference.HasAssetForLanguage(language))
        {
            // Example: French has a variant video but no French poster. With type Internal the
            // result is null. With per-language posters and an explicit French entry of Custom,
            // the primary poster is returned instead.
            if (!(SupportsPerLanguagePoster && language is not null &&
                  (localizedThumbnailType?.Contains(language) ?? false) &&
                  GetThumbnailTypeForLanguage(language) == ThumbnailType.Custom))
                return null;

            return ThumbnailAssetReference.PrimaryAsset;
        }

        // Languages without their own video, and a null language, go straight to the poster
        // reference.
        return ThumbnailAssetReference.GetAssetForLanguage(language);
    }


    /// <summary>
    /// Replaces the current poster with an asset made from the image, or clears it when the image
    /// is null. It does nothing when there is no poster and no image, so repeated clears don't
    /// dirty the shape.
    /// </summary>
    public void SetThumbnail(Image value)
    {
        lock (ThumbnailLocker)
        {
            // The guid check lets a null image clear a stored poster, while a null image with no
            // stored poster returns without any change.
            if (ThumbnailAssetGuid != Guid.Empty || value != null)
            {
                ThumbnailAsset = value == null ? null : CreateThumbnailAsset(value);

                Slide?.ClearThumbnail(false);
                MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// Builds a poster asset from the image, or passes null, and stores it as that language's
    /// Custom poster.
    /// </summary>
    protected void SetThumbnailForLanguage(ILanguage language, Image value)
        => SetCustomThumbnailAsset(language, value == null ? null : CreateThumbnailAsset(value));

    /// <summary>
    ///     Assigns a custom poster asset for the primary language and sets the poster to Custom.
    /// </summary>
    protected void SetCustomThumbnailAsset(IAsset value)
        => SetCustomThumbnailAsset(null, value);

    /// <summary>
    /// Stores a Custom poster for a language and clears the cached frames. It returns early when
    /// that asset is already the language's poster and the type is already Custom, so repeated
    /// calls don't invalidate again.
    /// </summary>
    protected void SetCustomThumbnailAsset(ILanguage language, IAsset value)
    {
        lock (ThumbnailLocker)
        {
            var existingAsset = GetThumbnailAssetForLanguage(language);
            // Both conditions are needed: the same asset under a non-Custom type still gets its
            // type switched to Custom.
            if (existingAsset == value && GetThumbnailTypeForLanguage(language) == ThumbnailType.Custom)
                return;

            AssignCustomThumbnailAsset(language, value);

            InvalidateThumbnail();
        }
    }

    /// <summary>
    /// Names the new poster asset after the video's display name when that is not blank, and lets
    /// derived shapes cap the image size.
    /// </summary>
    private IAsset CreateThumbnailAsset(Image value)
    {
        return Assets.CreateAsset(value, f =>
        {
            var name = Asset?.DisplayName;
            if (!string.IsNullOrWhiteSpace(name))
                f.DisplayName = name;
        }, GetMaxImageSizeOverride(value));
    }

    /// <summary>
    /// Treats a null language, a project that isn't an IProjectBase, or a language collection that
    /// is missing or reports the language as primary, as the primary language.
    /// </summary>
    private bool IsPrimaryThumbnailLanguage(ILanguage language)
    {
        if (language is null)
            return true;

        if (Project is not IProjectBase project)
            return true;

        // Comparing with false makes a null language collection count as primary.
        return project.Languages?.IsPrimary(language) != false;
    }

    /// <summary>
    /// Writes a Custom poster in one of three places: the plain reference for shapes that aren't
    /// culture-specific, the primary asset for the primary language, or a language variant
    /// otherwise.
    /// </summary>
    private void AssignCustomThumbnailAsset(ILanguage language, IAsset asset)
    {
        if (!SupportsCultureSpecificMedia)
        {
            ThumbnailAsset = asset;
            ThumbnailType = ThumbnailType.Custom;
            return;
        }

        // The primary path writes the field directly rather than through ThumbnailType, so no
        // localized entry is created even while another language is displayed.
        if (IsPrimaryThumbnailLanguage(language))
        {
#pragma warning disable CS0618 // Type or member is obsolete
            thumbnailType = ThumbnailType.Custom;
#pragma warning restore CS0618 // Type or member is obsolete
            ThumbnailAssetReference.ReplacePrimaryAsset(asset);
            return;
        }

        // A non-primary language is marked Custom in the localized table before its asset is
        // stored.
        LocalizedThumbnailType[language] = ThumbnailType.Custom;
        // If there is no primary poster yet, the language's poster becomes the primary asset,
        // because variants hang off a primary asset. Otherwise it is added as that language's
        // variant.
        if (ThumbnailAssetReference.PrimaryAsset == null)
            ThumbnailAssetReference.ReplacePrimaryAsset(asset);
        else
            ThumbnailAssetReference.PrimaryAsset.Variants.SetAssetForLanguage(language, asset);
    }

    private void InvalidateThumbnail()
    {
        if (Layer is VideoLayer videoLayer)
            videoLayer.ClearVideoCache();

        // Clear the cache
        Slide?.ClearThumbnail(false);
        MakeDirty(true);
    }

    /// <summary>
    /// Gets an optional max image size override for thumbnails. Derived types can use this to limit
    /// the size of the generated asset to reduce memory usage.
    /// </summary>
    protected virtual int? GetMaxImageSizeOverride(Image image) => null;

    /// <summary>
    /// Applies a poster chosen by the user. It first saves the current poster as the original, but
    /// only when no original is stored yet, so Reset can go back to the first generated poster. It
    /// then assigns the new asset, marks the type Custom and clears cached slide thumbnails.
    /// </summary>
    private void LoadThumbnailFromAsset(Func<IAsset> assetFunc)
    {
        lock (ThumbnailLocker)
        {
            using (var originalImageContainer = GetOriginalThumbnail())
            {
                // Because an original poster is kept once, replacing a custom poster a second time
                // doesn't overwrite the saved generated one.
                if (originalImageContainer?.Image == null)
                    using (var thumbnailContainer = GetThumbnail())
                    {
                        SetOriginalThumbnail(thumbnailContainer?.Image);
                    }
            }

            // The asset factory runs inside the lock, so creating the asset and assigning it
            // happen as one step with respect to other poster access.
            ThumbnailAsset = assetFunc();
            ThumbnailType = ThumbnailType.Custom;

            // Clear the cache
            Slide?.ClearThumbnail(false);
            MakeDirty(true);
        }
    }

    public Guid ThumbnailAssetGuid
    {
        get => ThumbnailAssetReference.AssetGuid;
        private set => ThumbnailAssetReference.AssetGuid = value;
    }

    /// <summary>
    /// Assigning the same asset as the current one skips the swap. History is added only when an
    /// existing poster is replaced by another non-null asset.
    /// </summary>
    public IAsset ThumbnailAsset
    {
        get => ThumbnailAssetReference.Asset;
        private set
        {
            if (!ReferenceEquals(ThumbnailAsset, value))
            {
                // Clearing a poster, or setting the first one, adds no history entry here.
                if (ThumbnailAssetGuid != Guid.Empty && value != null)
                    AddHistory(Resources.ThumbnailChangeTransactionName);

                // In a multi-language project showing the primary language, a poster that already
                // has variants keeps them: a new value replaces only the primary asset, and null
                // clears the reference only when per-language posters are not supported.
                if (Project is { IsMultiLanguageProject: true } &&
                    Project.Languages.IsDisplayingPrimaryLanguage() &&
                    ThumbnailAssetReference.Asset is { Variants.HasVariants: true })
                {
                    if (value != null)
                    {
                        // Primary-language change of a poster that already has variants:
                        // replace only the primary asset and keep the variants.
                        ThumbnailAssetReference.ReplacePrimaryAsset(value);
                    }
                    else if (!SupportsPerLanguagePoster)
                    {
                        ThumbnailAssetReference.Asset = null;
                    }
                    // else: with per-language posters the primary poster is left as is.
                }
                else
                {
                    // Without variants, or while a non-primary language is shown, the reference is
                    // assigned directly.
                    ThumbnailAssetReference.Asset = value;
                }

                // The video layer's cached frames use the poster, so they are cleared after any
                // change.
                if (Layer is VideoLayer videoLayer)
                    videoLayer.ClearVideoCache();
            }
            else if (ThumbnailAssetGuid != Guid.Empty && value == null)
            {
                // Reset custom poster when managing per language poster frames
                ThumbnailAssetGuid = Guid.Empty;
            }

            // Dirties the shape on every assignment, including one that changed nothing.
            MakeDirty(true);
        }
    }

    private Guid OriginalThumbnailAssetGuid
    {
        get => OriginalThumbnailAssetReference.AssetGuid;
        set => OriginalThumbnailAssetReference.AssetGuid = value;
    }

    public IImageContainer GetOriginalThumbnail()
    {
        lock (ThumbnailLocker)
        {
            return OriginalThumbnailAsset?.GetImage();
        }
    }

    /// <summary>
    /// Unlike CreateThumbnailAsset, the saved original poster gets no display name and no size
    /// limit.
    /// </summary>
    public void SetOriginalThumbnail(Image value)
    {
        lock (ThumbnailLocker)
        {
            // A null image clears the original poster, as Reset does after restoring it.
            OriginalThumbnailAsset = value == null ? null : Assets.CreateAsset(value);
        }
    }

    private IAssetReference originalThumbnailAssetReference;

    private IAssetReference OriginalThumbnailAssetReference =>
        originalThumbnailAssetReference ??= CreateOriginalThumbnailAssetReference();

    /// <summary>
    /// The original poster is held through a weak reference, culture-specific for local videos and
    /// plain for web videos, which matches the weak usage reported for it in AddAssetReference.
    /// </summary>
    private IAssetReference CreateOriginalThumbnailAssetReference()
    {
        if (!SupportsCultureSpecificMedia)
            return Design.AssetReference.AsWeakReference(this);

        var cultureSpecificAssetReference = CultureSpecificAssetReference.AsWeakReference(this);

        return cultureSpecificAssetReference;
    }

    public IAsset GetOriginalThumbnailAssetForLanguage(ILanguage language)
        => OriginalThumbnailAssetReference.GetAssetForLanguage(language);

    private IAsset OriginalThumbnailAsset
    {
        get => OriginalThumbnailAssetReference?.Asset;
        set
        {
            // History is added before the reference changes. No MakeDirty here; callers such as
            // LoadThumbnailFromAsset dirty the shape themselves.
            if (!ReferenceEquals(OriginalThumbnailAsset, value))
            {
                AddHistory(Resources.PublishedBackgroundAssetTransactionName);
                OriginalThumbnailAssetReference.Asset = value;
            }
        }
    }

    /// <summary>
    /// Looked up from the asset list on each read rather than cached. The setter only changes the
    /// guid, with no history or dirtying.
    /// </summary>
    public IAsset FlvAsset
    {
        get => Assets.FindAsset(flvAssetGuid);
        set
        {
            if (!ReferenceEquals(FlvAsset, value))
                flvAssetGuid = value != null ? value.Guid : Guid.Empty;
        }
    }

    /// <summary>
    /// Same pattern as FlvAsset: a null value stores the empty guid, and each read repeats the
    /// lookup.
    /// </summary>
    public IAsset SourceAsset
    {
        get => Assets.FindAsset(sourceAssetGuid);
        set
        {
            if (!ReferenceEquals(SourceAsset, value))
            {
                sourceAssetGuid = Guid.Empty;
                if (value != null)
                    sourceAssetGuid = value.Guid;
            }
        }
    }

    /// <summary>
    /// Cached rendering is kept while the layer is being dragged, and nothing is cleared when the
    /// shape has no layer.
    /// </summary>
    public override void ClearCache()
    {
        if (HasLayer && Layer.IsDragging == false)
            base.ClearCache();
    }

    public override string GetPlainTextCore(ILanguage language = null)
    {
        return string.Empty;
    }

    public VideoMode Mode
    {
        get => mode;
        set => mode = value;
    }

    /// <summary>
    /// Display mode also changes the reported Play value, the encode size, the slide-duration rules
    /// in Initialize and whether volume triggers are published.
    /// </summary>
    public VideoDisplayMode VideoDisplayMode
    {
        get => videodisplaymode;
        set
        {
            if (videodisplaymode != value)
            {
                AddHistory(Resources.VideoDisplayModeTransactionName);
                videodisplaymode = value;
                MakeDirty(true);
            }
        }
    }

    public BrowserControls BrowserControls
    {
        get => browserControls;
        set
        {
            if (browserControls != value)
            {
                AddHistory(Resources.BrowserControlsTransactionName);
                browserControls = value;
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// True when there is no asset or the asset is not a video. A video asset reports whether it
    /// was compressed on insert.
    /// </summary>
    public bool CompressedOnInsert =>
        Asset is not IVideoAsset videoAsset || videoAsset.CompressedOnInsert;

    /// <summary>
    /// Key for this event in the shared Events handler list.
    /// </summary>
    private static readonly object EventCompressOnPublishChanged = new();

    /// <summary>
    ///     Occurs when <see cref="CompressOnPublish"/> toggles state.
    /// </summary>
    public event EventHandler CompressOnPublishChanged
    {
        add => Events.AddHandler(EventCompressOnPublishChanged, value);
        remove => Events.RemoveHandler(EventCompressOnPublishChanged, value);
    }

    /// <summary>
    /// Raised through FireEvent only when a handler is registered.
    /// </summary>
    protected virtual void OnCompressOnPublishChanged()
    {
        var handler = (EventHandler)Events[EventCompressOnPublishChanged];
        if (handler != null)
            FireEvent(this, handler, EventArgs.Empty);
    }

    /// <summary>
    ///     Gets or sets a value indicating whether this video should compress the video to reduce load sizes.
    /// </summary>
    public virtual bool CompressOnPublish
    {
        // An asset compressed on insert always reports true, whatever the stored field holds.
        get => compressOnPublish || CompressedOnInsert;
        set
        {
            if (compressOnPublish != value)
            {
                // Compares effective values before and after. With CompressedOnInsert true,
                // setting false changes the field but not the reported value, so no event is
                // raised.
                var oldCompressOnPublish = CompressOnPublish;
                AddHistory(Resources.CompressOnPublishTransactionName);
                compressOnPublish = value;
                MakeDirty();

                // The change event fires only when the value callers see actually flips.
                if (CompressOnPublish != oldCompressOnPublish)
                    OnCompressOnPublishChanged();
            }
        }
    }

    /// <summary>
    /// Restores the movie's own size and removes rotation, then centers the shape when the movie is
    /// larger than the slide in either dimension. An empty movie size does nothing.
    /// </summary>
    private void ResetSize()
    {
        var videoSize = MovieSize;

        if (!videoSize.IsEmpty)
        {
            // Relies on a slide being present once a movie size is known.
            var slideSize = Slide.Size;
            Size = videoSize;
            Rotation = 0;

            // For example, a 1920x1080 movie on a 1280x720 slide is centered, while a 640x360
            // movie keeps its position.
            if (videoSize.Width > slideSize.Width || videoSize.Height > slideSize.Height)
                Center();
        }
    }

    public override void PerformLayout(RectangleF layoutRectangle)
    {
        Center(layoutRectangle, false);
    }

    /// <summary>
    ///     Gets a value indicating whether this instance is video.
    /// </summary>
    /// <value><c>true</c> if this instance is video; otherwise, <c>false</c>.</value>
    public virtual bool IsVideo =>
        ShowControls
        || Mode == VideoMode.Video
        || Play == PlayMovie.WhenClicked
        || Play == PlayMovie.AcrossSlides
        || Loop
        || Rewind
        || !string.IsNullOrEmpty(Url)
        || Asset is not null;

    public override bool CanPublish
    {
        get
        {
            // A local video-mode shape with zero movie duration can't be published.
            if (Mode == VideoMode.Video &&
                VideoSourceType == VideoSourceType.Local &&
                MovieDuration == 0)
                return false;

            return base.CanPublish && (HasAsset || IsWebObject);
        }
    }

    public static readonly string PreviewEventName = "PreviewVideo";

    public override void AssignAccessibility(bwIAccessibility accObj)
    {
        base.AssignAccessibility(accObj);

        if (accObj is bwIDefaultAction action)
            DefaultAccessibilityCalculator.SetDefaultAction(action);
    }

    /// <summary>
    /// Publish arguments that remember their video shape, so the publisher can ask the shape for
    /// default object data through GetDefaultObjectData. The object-data event args are stored once
    /// through SetArgs.
    /// </summary>
    protected class VideoPublishArgs : Design.Video.Publish.VideoPublishArgs
    {
        private readonly IVideoShape _videoShape;
        private ObjectDataEventArgs2 _args;

        public VideoPublishArgs(IVideoAsset videoAsset, IVideoShape videoShape) : base(videoAsset)
        {
            _videoShape = videoShape;
        }

        /// <summary>
        /// Uses the args stored by SetArgs. Calling this before SetArgs passes null on to the
        /// shape.
        /// </summary>
        public override bwObjectData GetDefaultObjectData()
        {
            return _videoShape.CreateObjectDataInstanceCore(_args);
        }

        /// <summary>
        /// The first call stores the args. Passing the same instance again is ignored. A
        /// per-language arg may replace its args when both the old and new ones point back to this
        /// object as StageObjectContext. Any other replacement throws InvalidOperationException.
        /// </summary>
        public void SetArgs(ObjectDataEventArgs2 e)
        {
            if (e is null)
                throw new ArgumentNullException(nameof(e));

            //We are overwriting the args for precached videos
            if (_args is not null)
            {
                // Reference equality is checked first so the repeated precache path returns
                // quietly.
                if (ReferenceEquals(_args, e))
                    return;
                // CreateVideoPublishArgsForLanguage builds args whose StageObjectContext is this
                // object, which is the only shape that may be replaced here.
                if (IsPerLanguageArg && e.StageObjectContext == this && _args.StageObjectContext == this)
                {
                    _args = e;
                    return;
                }

                // A second, different args set on a shared or mismatched publish arg is refused
                // rather than silently overwritten.
                throw new InvalidOperationException();
            }

            _args = e;
        }
    }

    protected virtual VideoPublishArgs CreateVideoPublishArgsInstance(IVideoAsset videoAsset)
    {
        return new VideoPublishArgs(videoAsset, this);
    }

    /// <summary>
    /// Populates the fields of <see cref="VideoPublishArgs"/> that come from the shape's settings
    /// and are identical across all per-language publish variants.
    /// </summary>
    private void PopulateCommonVideoPublishArgs(VideoPublishArgs e, IPlayerService service,
        ThumbnailType posterType)
    {
        // Service is set first because the quality, bitrate, alt text and streaming choices below
        // read from it.
        e.Service = service;

        e.VideoQuality = service.PublishSettings.VideoQuality;
        e.AudioBitrate = service.PublishSettings.VideoAudioBitrate;
        // The encode size depends on display mode and the slide, while VideoSize stays the movie's
        // own size.
        e.EncodeSize = GetEncodeSize();
        e.VideoSize = MovieSize;
        // MovieDuration is in milliseconds and becomes a TimeSpan for the publisher.
        e.VideoDuration = TimeSpan.FromMilliseconds(MovieDuration);

        e.UniqueKey = UniqueKey;

        // Inside a shape state the bounds are offset by the state's origin, so they are in slide
        // coordinates.
        var location = Location;
        if (IsPartOfState
            && Slide is IShapeStateInfo stateInfo)
            location.Offset(stateInfo.Origin);

        e.Bounds = Rectangle.Round(location);

        e.AltText = GetAltText(e.Service, out _);

        // MP4 output plays anything shown in the slide as Automatically. New-window videos keep their play
        // mode.
        e.PlayMovie = service.MP4 && VideoDisplayMode != VideoDisplayMode.InNewBrowserWindow ? PlayMovie.Automatically : Play;
        e.PauseOnClickSetting = PauseOnClickSetting;
        e.VideoDisplayMode = VideoDisplayMode;
        e.ShowControls = ShowControls;
        e.ControlTheme = ControlTheme;
        e.BrowserControls = BrowserControls;
        e.Loop = Loop;
        e.AutoRewind = Rewind;
        e.ToggleOnKeyPress = PublishMediaToggleOnKeyPress;
        e.FramesPerSecond = FramesPerSecond;
        e.Volume = Volume;
        e.PosterType = posterType;
        e.CompressOnPublish = CompressOnPublish;
        // HLS arguments are attached only when the publish settings ask for streaming. Otherwise
        // the field is null.
        e.HlsVideoPublishArgs = service.PublishSettings.ShouldStreamVideo
            ? HlsVideoPublishArgs.GetDefaultHlsVideoPublishArgs()
            : null;
    }

    /// <summary>
    /// Chooses which asset to publish: the published video by default, or the publish language's
    /// variant when media is culture-specific and languages go to separate folders. The poster type
    /// follows the same choice, and ContentLanguage names whichever language's asset was picked.
    /// </summary>
    private VideoPublishArgs CreateVideoPublishArgs(IPlayerService service)
    {
        // Defaults to the shape's own or merged asset, so a language without its own asset still
        // publishes something.
        var video = PublishedVideo; // default as published video asset
        var assetForLanguage = GetAssetForLanguage(service.PublishSettings.Language) as IVideoAsset;

        // In combined output the default asset is kept, and per-language variants are handled
        // later in CreateObjectDataForCombinedLocalizedVideo.
        if (SupportsCultureSpecificMedia && service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
            video = assetForLanguage ?? video;

        var e = CreateVideoPublishArgsInstance(video);

        // Separate folders use the publish language's poster type. Other output types use the type
        // for the display language.
        var posterType = SupportsCultureSpecificMedia &&
                         service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders
            ? GetThumbnailTypeForLanguage(service.PublishSettings.Language)
            : this.ThumbnailType;
        PopulateCommonVideoPublishArgs(e, service, posterType);

        // ContentLanguage names the language of the asset actually being published: the primary
        // language when the resolved asset is the primary asset, otherwise the publish language.
        e.ContentLanguage = Equals(this.AssetReference.PrimaryAsset?.Guid, assetForLanguage?.Guid)
            ? service.PublishSettings.PrimaryLanguage.Name
            : service.PublishSettings.Language.Name;

        // For example, when the French lookup returns the primary asset, the guids match and
        // ContentLanguage is the primary language's name. When it returns a French variant, it is
        // the French name.
        return e;
    }

    /// <summary>
    /// Creates <see cref="VideoPublishArgs"/> for a specific language, resolving the video asset
    /// for that language directly.
    /// </summary>
    private VideoPublishArgs CreateVideoPublishArgsForLanguageCore(IPlayerService service, ILanguage language)
    {
        // Use GetAssetForLanguage directly - returns the correct language-specific variant
        var assetForLanguage = GetAssetForLanguage(language) as IVideoAsset;
        // Unlike CreateVideoPublishArgs, the language's asset is used whenever one resolves,
        // whatever the output type. The published video is the fallback.
        var video = assetForLanguage ?? PublishedVideo; // default as published video asset

        var e = CreateVideoPublishArgsInstance(video);

        PopulateCommonVideoPublishArgs(e, service, GetThumbnailTypeForLanguage(language));
        // The same guid comparison as the general path, but the non-primary result uses the
        // requested language's name.
        e.ContentLanguage = Equals(this.AssetReference.PrimaryAsset?.Guid, assetForLanguage?.Guid)
            ? service.PublishSettings.PrimaryLanguage.Name
            : language.Name;
        return e;
    }

    /// <summary>
    /// Builds a complete per-language publish arg for combined output. It adds a sanitized poster
    /// suffix and the per-language flag, attaches its own event args whose StageObjectContext is
    /// the new arg, and copies the stage object and slide from the incoming args. It also resolves
    /// the language's captions and, for iOS or HTML5, its poster.
    /// </summary>
    private VideoPublishArgs CreateVideoPublishArgsForLanguage(IPlayerService service,
        ILanguage language, ObjectDataEventArgs2 e)
    {
        // The flag and language are set before SetArgs, because SetArgs checks IsPerLanguageArg
        // when args are later replaced.
        var publishArgs = CreateVideoPublishArgsForLanguageCore(service, language);
        publishArgs.PosterLanguageSuffix = CombinedLocalizedPublishNaming.SanitizeLanguageSuffix(language.Name);
        publishArgs.IsPerLanguageArg = true;
        publishArgs.CombinedLocalizedPublishLanguage = language;
        // A fresh args object points back to this publish arg, so later precache calls may replace
        // it.
        publishArgs.SetArgs(new ObjectDataEventArgs2
        {
            Service = service,
            StageObj = e.StageObj,
            StageObjectContext = publishArgs,
            Slide = e.Slide,
            Filename = e.Filename
        });
        publishArgs.StageObject = e.StageObj;
        publishArgs.Events = e.StageObj;

        // Captions are chosen per language, and a variant without its own captions publishes none.
        publishArgs.ClosedCaptionsAsset = GetPublishClosedCaptionsAssetForLanguage(language);

        // Poster frames are only prepared for iOS and HTML5 output.
        if (service.iOS || service.Html5)
        {
            using var posterContainer = GetThumbnailForLanguage(language);
            var posterFrame = posterContainer?.Image;
            // The image is copied into a new Bitmap because the container is disposed when the
            // using scope ends.
            publishArgs.PosterFrame = posterFrame == null ? null : new Bitmap(posterFrame);
        }

        return publishArgs;
    }

    /// <summary>
    /// Builds the stage object first, then records publish-time video analytics for the shape.
    /// </summary>
    protected override StageObjectWrapper CreateStageObjectInstanceWrapper(IPlayerService service, bwSlideBase slide)
    {
        var stageObjectInstance = GenerateStageObjectInstance(service, slide);

        videoAnalyticsTracker.TrackPublishTimeVideoAnalytics(this, service);

        return stageObjectInstance;
    }

    /// <summary>
    /// Web videos get their stage object from WebObjectPublisher. Local videos build publish args,
    /// let the video publisher create the stage object, and keep the args as StageObjectContext.
    /// </summary>
    private StageObjectWrapper GenerateStageObjectInstance(IPlayerService service, bwSlideBase slide)
    {
        var stageObjectInstance = new StageObjectWrapper();
        var drawingTheme = OverrideDrawingTheme(slide.DrawingTheme);

        // Web videos get no VideoPublishArgs context, and CreateObjectDataInstance also returns
        // earlier for them.
        if (IsWebObject)
            stageObjectInstance.StageObject = WebObjectPublisher.CreateStageObject(service, this, GetDepth(), false, drawingTheme);
        else
        {
            // The same args object later receives object-data args and produces the object data,
            // so it must stay the stage object's context.
            var videoPublishArgs = CreateVideoPublishArgs(service);
            videoPublishArgs.StageObject = videoPublisher.CreateStageObject(videoPublishArgs, drawingTheme);
            // CreateObjectDataInstance and Export cast StageObjectContext back to
            // VideoPublishArgs, which depends on this assignment.
            stageObjectInstance.StageObjectContext = videoPublishArgs;
            stageObjectInstance.StageObject = videoPublishArgs.StageObject;
        }

        return stageObjectInstance;
    }

    /// <summary>
    /// Local videos toggle play with a key press by default. Derived shapes can turn this off.
    /// </summary>
    protected virtual bool PublishMediaToggleOnKeyPress => true;

    /// <summary>
    /// Web videos publish their timeline events through WebObjectPublisher. Others use the base
    /// behavior.
    /// </summary>
    protected override void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine,
        bwStageObject stageObj)
    {
        if (IsWebObject)
            WebObjectPublisher.AddTimelineEvents(service, timeLine, this, stageObj);
        else
            base.AddPlayerEventsCore(service, timeLine, stageObj);
    }

    /// <summary>
    /// Gets the size at which to encode the video: the movie size for new-window videos,
    /// otherwise the shape size, optionally adjusted by the slide.
    /// </summary>
    /// <returns>A size usable for encoding</returns>
    private Size GetEncodeSize()
    {
        // Shape size is used unless the video opens in a new window with a positive movie size. The slide
        // may then adjust the result.
        var size = Size.ToSize();

        // A 320x180 shape showing a 1280x720 movie in a new browser window encodes at 1280x720.
        // The same shape shown in the slide encodes at 320x180.
        if (MovieSize.Width > 0)
            if (MovieSize.Height > 0 && VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow)
                size = MovieSize;

        // A slide that supplies encode info gets the final say on the size.
        if (Slide is IVideoEncodeInfoProvider encodeInfoProvider)
            size = encodeInfoProvider.GetEncodeSize(this, size);

        return size;
    }

    bwObjectData IVideoShape.CreateObjectDataInstanceCore(ObjectDataEventArgs2 e)
    {
        return CreateObjectDataInstanceCore(e);
    }

    /// <summary>
    /// Lists the languages to precache. No languages for web videos or shapes without an asset, a
    /// single null entry for one pass without languages, or every project language otherwise.
    /// </summary>
    IReadOnlyList<ILanguage> IVideoShape.PrecachePublishLanguages()
    {
        // An empty list means nothing is precached for this shape.
        if (IsWebObject || !HasAsset)
            return [];

        // The null entry makes CreatePrecachePublishArgs take the general path without a language.
        if (SupportsCultureSpecificMedia is false || Project?.IsMultiLanguageProject is not true)
            return [null];

        return Project.Languages.ToList();
    }

    /// <summary>
    /// Returns null where no precache applies. A null language uses the general publish args, and a
    /// language uses that language's asset and poster type.
    /// </summary>
    Design.Video.Publish.VideoPublishArgs IVideoShape.CreatePrecachePublishArgs(IPlayerService playerService, ILanguage language)
    {
        if (IsWebObject || !HasAsset)
            return null;

        if (language is null)
            return CreateVideoPublishArgs(playerService);

        return CreateVideoPublishArgsForLanguageCore(playerService, language);
    }

    /// <summary>
    /// Web videos get their object data from WebObjectPublisher with a web-video placeholder and
    /// the JPEG quality. Local videos take their publish args from StageObjectContext, store the
    /// event args, and either build combined per-language data or fill in captions and poster and
    /// let the video publisher create the data.
    /// </summary>
    protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
    {
        // Web videos return here before the StageObjectContext cast, since their stage objects
        // carry no VideoPublishArgs.
        if (IsWebObject)
            return WebObjectPublisher.CreateObjectData(e, this, Zaldaren.Resources.Properties.Resources.WebVideo,
                e.Service.PublishSettings.JpegQuality);

        // Throws if StageObjectContext is not the VideoPublishArgs stored by
        // GenerateStageObjectInstance.
        var publishArgs = (VideoPublishArgs)e.StageObjectContext;
        publishArgs.SetArgs(e);
        publishArgs.Events = e.StageObj;

        // In combined localized mode, check if any language has a variant.
        // If so, produce language-specific ObjectData with per-language URLs for both assets.
        if (!publishArgs.IsPerLanguageArg
            && e.Service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder
            && SupportsCultureSpecificMedia
            && ((ILocalizableVideo)this).HasVideoVariants)
        {
            // Only the shared, non-per-language arg branches out. Per-language args built inside
            // that branch come back through the normal path.
            return CreateObjectDataForCombinedLocalizedVideo(e);
        }

        // Captions and poster are filled just before the publisher reads the args.
        PopulateVideoPublishArgsClosedCaptionsAndPoster(publishArgs, e);

        return videoPublisher.CreateObjectData(publishArgs);
    }

    /// <summary>
    /// Sets the caption asset and, for iOS or HTML5, the poster frame on shared publish args.
    /// Per-language args return at once because CreateVideoPublishArgsForLanguage already set both.
    /// </summary>
    private void PopulateVideoPublishArgsClosedCaptionsAndPoster(VideoPublishArgs videoPublishArgs, ObjectDataEventArgs2 e)
    {
        if (videoPublishArgs.IsPerLanguageArg)
            return;

        // Shape captions are the default. Separate folders for a non-primary publish language use
        // that language's publish captions, which can be none.
        IAsset closedCaptionsAsset = this.ClosedCaptionsAsset;
        if (SupportsCultureSpecificMedia &&
            e.Service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders &&
            !e.Service.PublishSettings.PrimaryLanguage.Equals(e.Service.PublishSettings.Language))
            closedCaptionsAsset = GetPublishClosedCaptionsAssetForLanguage(e.Service.PublishSettings.Language);
        videoPublishArgs.ClosedCaptionsAsset = closedCaptionsAsset;

        // Separate folders use the publish language's poster. Other output passes null, giving the
        // default poster.
        if (e.Service.iOS || e.Service.Html5)
        {
            var posterLanguage = SupportsCultureSpecificMedia &&
                                 e.Service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders
                ? e.Service.PublishSettings.Language
                : null;
            using var posterContainer = GetThumbnailForLanguage(posterLanguage);
            var posterFrame = posterContainer?.Image;
            videoPublishArgs.PosterFrame = posterFrame == null ? null : new Bitmap(posterFrame);
        }
    }

    /// <summary>
    /// For combined localized output, builds object data per publish language and registers each
    /// language's video, and where used its poster and transcript, through AddLanguageAsset. The
    /// first language with a video supplies the primary data, whose asset fields become language
    /// references to the first registered assets. If no language yields a video, it falls back to
    /// normal primary-language data.
    /// </summary>
    private bwObjectData CreateObjectDataForCombinedLocalizedVideo(ObjectDataEventArgs2 e)
    {
        var service = e.Service;
        // ToList runs every language at once, so all per-language args and data exist before
        // registration starts.
        var results = service.PublishSettings.Languages.Select(lang =>
        {
            var perLanguageArgs = CreateVideoPublishArgsForLanguage(service, lang, e);
            var data = videoPublisher.CreateObjectData(perLanguageArgs);
            return (Language: lang, PublishArgs: perLanguageArgs, Data: data);
        }).ToList();

        // The combined-localized player reads each language's poster from the primary data,
        // so the per-language poster assets are carried on it.
        bool crossLanguageMobilePosters = (service.iOS || service.Html5) &&
                                          results.Exists(x => x.PublishArgs.PosterFrame != null);

        // Likewise every language's transcript is carried on the primary data.
        bool crossLanguageTranscripts = results.Exists(x => x.Data.VideoData?.TranscriptAsset != null);

        // These hold the first language's data and the first registered asset of each kind, which
        // the references below point to.
        bwObjectData primaryData = null;
        bwAsset primaryAsset = null;
        bwAsset primaryPosterAsset = null;
        bwAsset primaryTranscriptAsset = null;

        // Languages are processed in publish-settings order, so the first language with a video
        // becomes the primary.
        foreach (var (lang, publishArgs, data) in results)
        {
            var localizedVideoAsset = data.VideoData?.Asset as bwAsset;
            // A language whose data has no video asset is skipped entirely, including its poster
            // and transcript.
            if (localizedVideoAsset == null) continue;

            // The asset returned by AddLanguageAsset is the one kept, so later references use the
            // registered asset.
            localizedVideoAsset = service.Content.AddLanguageAsset(lang, localizedVideoAsset);
            primaryData ??= data;
            primaryAsset ??= localizedVideoAsset;

            if (crossLanguageMobilePosters)
            {
                // When any language has a poster, every language registers one. A language without
                // a poster gets an empty image asset so each language still has an entry.
                var localizedPosterAsset = publishArgs.PosterFrame != null
                    ? data.VideoData.FullPosterFrameAsset
                    : new bwAsset(bwAssetType.Image, null);
                localizedPosterAsset = service.Content.AddLanguageAsset(lang, localizedPosterAsset);
                primaryPosterAsset ??= localizedPosterAsset;
            }

            // Transcripts are all or nothing. The first language without one turns the flag off,
            // and no transcript reference is set at the end even if earlier languages registered
            // theirs.
            if (crossLanguageTranscripts)
            {
                var localizedTranscriptAsset = data.VideoData.TranscriptAsset as bwAsset;
                if (localizedTranscriptAsset is null)
                {
                    crossLanguageTranscripts = false;
                }
                else
                {
                    localizedTranscriptAsset = service.Content.AddLanguageAsset(lang, localizedTranscriptAsset);
                    primaryTranscriptAsset ??= localizedTranscriptAsset;
                }
            }
        }

        // Reached when no language produced a video. The shared args are completed as in the
        // normal path and published for the primary language.
        if (primaryData is null || primaryAsset is null)
        {
            // Fallback: no variants resolved, use primary language
            var e2 = (VideoPublishArgs)e.StageObjectContext;
            PopulateVideoPublishArgsClosedCaptionsAndPoster(e2, e);
            return videoPublisher.CreateObjectData(e2);
        }

        // The primary data's video becomes a language reference whose LocalizedId is the first
        // registered asset's Index.
        primaryData.VideoData.Asset = new bwLanguageAssetReference
        {
            LocalizedId = primaryAsset.Index,
            Asset = primaryAsset
        };

        // Poster and transcript references replace the primary data's fields only when their flags
        // stayed on and a first asset was registered.
        if (crossLanguageMobilePosters && primaryPosterAsset is not null)
        {
            primaryData.VideoData.PosterFrameAsset = new bwLanguageAssetReference
            {
                LocalizedId = primaryPosterAsset.Index,
                Asset = primaryPosterAsset
            };
        }

        if (crossLanguageTranscripts && primaryTranscriptAsset is not null)
        {
            primaryData.VideoData.TranscriptAsset = new bwLanguageAssetReference
            {
                LocalizedId = primaryTranscriptAsset.Index,
                Asset = primaryTranscriptAsset
            };
        }

        return primaryData;
    }

    #region Initialization

    /// <summary>
    /// Sets the default settings of a new video shape after the base setup: locked aspect ratio,
    /// opaque, not shown until the slide's end, proportional autofit and a perspective shadow.
    /// </summary>
    public override void Initialize(ISlideBase slide)
    {
        base.Initialize(slide);
        // Writes the name field directly, so Name still prefers a custom name or the asset file
        // name.
        name = Resources.VideoModeVideo;
        LockAspectRatio = true;
        Transparent = false;
        ShowUntilEnd = false;
        Autofit = Autofit.Proportional;
        this.Appearance.Shadow.Preset = ShadowPreset.PerspectiveDiagonalLowerRight;
    }

    /// <summary>
    /// Creates a local video shape on a slide. Asset is assigned before the base setup, so a null
    /// asset throws before anything else changes.
    /// </summary>
    public void Initialize(ISlideBase slide, IVideoAsset videoAsset)
    {
        Asset = videoAsset ?? throw new ArgumentNullException(nameof(videoAsset));

        Initialize(slide);
        // After the setup, the time-layer context is set to show until the end, replacing the
        // ShowUntilEnd = false default set above.
        TimeLayerContext.ShowUntilEnd = true;
        Center();
        SelectOnly(ShapeSelectionReason.Added);
    }

    /// <summary>
    /// Same as the slide overload, but centered within the placeholder's location instead of the
    /// slide.
    /// </summary>
    public void Initialize(IPlaceholder placeHolder, IVideoAsset videoAsset)
    {
        Asset = videoAsset ?? throw new ArgumentNullException(nameof(videoAsset));

        Initialize(placeHolder);
        TimeLayerContext.ShowUntilEnd = true;
        Center(placeHolder.Location, false);
        SelectOnly(ShapeSelectionReason.Added);
    }

    /// <summary>
    ///     Initializes the specified slide.
    /// </summary>
    /// <param name="slide">The slide.</param>
    /// <param name="onlineVideo">The online video.</param>
    /// <param name="embedCode">The embed code.</param>
    public void Initialize(ISlideBase slide, IOnlineVideo onlineVideo, string embedCode)
    {
        // The null check runs before the slide setup, so a null online video leaves the shape
        // untouched.
        if (onlineVideo == null)
            throw new ArgumentNullException(nameof(onlineVideo));

        Initialize(slide);
        // Uses the default centerOnStage of true and shows the video in the slide. The later
        // Center call then places it again.
        Initialize(onlineVideo, VideoDisplayMode.InSlide);

        // The embed code is set after the source type is known, so a web video starts its poster
        // capture here.
        EmbedCode = embedCode;
        TimeLayerContext.ShowUntilEnd = true;
        Center();
        SelectOnly(ShapeSelectionReason.Added);
    }

    /// <summary>
    /// Subscribes to the project's timeline time changes once, and only when the slide has a
    /// project. Without one the flag stays false and the next focus tries again.
    /// </summary>
    private void HookTimelineEvents()
    {
        if (!eventsConfigured)
        {
            if (Slide is { Project: not null })
            {
                eventsConfigured = true;
                Slide.Project.TimelineTimeChanged += Project_TimelineTimeChanged;
            }
        }
    }

    /// <summary>
    /// Unsubscribes only while the slide still has a project. If it no longer has one, the flag
    /// stays set.
    /// </summary>
    private void UnhookTimelineEvents()
    {
        if (eventsConfigured)
        {
            if (Slide is { Project: not null })
            {
                eventsConfigured = false;
                Slide.Project.TimelineTimeChanged -= Project_TimelineTimeChanged;
            }
        }
    }

    private void Project_TimelineTimeChanged(object sender, Zaldaren.Timeline.Events.ScrubbingEventArgs e)
    {
        UpdateSlideBackground();
    }

    /// <summary>
    /// Updates the layer's background to the playhead time, but only when this shape's slide is the
    /// current slide and the layer is a VideoLayer.
    /// </summary>
    private void UpdateSlideBackground()
    {
        var playheadTime = ProjectFile.TimelineService.CurrentTime;

        if (Layer is VideoLayer videoLayer && ProjectProvider.CurrentSlideBase != null &&
            ReferenceEquals(Slide, ProjectProvider.CurrentSlideBase))
            videoLayer.UpdateBackgroundFromPlayheadTime(playheadTime, false);
    }

    /// <summary>
    /// For a non-JPEG asset whose poster is not Custom, saves a new temp copy of the asset. Then,
    /// when the layer isn't showing its poster frame, it redraws the background at the playhead.
    /// Initialize passes this method as the thumbnail callback.
    /// </summary>
    public void UpdateThumbnail()
    {
        // JPEG assets and custom posters skip the temp copy, and the background step still runs.
        if (Asset is { AssetType: not AssetType.Jpeg } && ThumbnailType != ThumbnailType.Custom)
        {
            // The copy made by the previous call is deleted before a new one is saved.
            if (File.Exists(thumbfile))
                File.Delete(thumbfile);
            thumbfile = Asset.SaveAssetToTempFile();
        }

        // ShowPosterFrame false means the layer shows a frame at the playhead, so that frame is
        // refreshed.
        if (Layer is VideoLayer videoLayer && videoLayer.ShowPosterFrame is false)
            videoLayer.UpdateBackgroundFromPlayheadTime(ProjectFile.TimelineService.CurrentTime, true);
    }

    /// <summary>
    /// New-window videos leave the slide and shape durations alone. Other videos grow the slide
    /// and set the shape duration to at least 3000 ms.
    /// </summary>
    public void Initialize(IVideoInitializationInfo info, VideoDisplayMode videoDisplayMode, bool centerOnStage)
    {
        // Copies duration, size and frame rate from the info, optionally centers on the stage,
        // and, unless the video opens in a new window, extends the slide and sets the shape's
        // Duration. The info's poster setup runs last.
        var movieDurationSource = info.DurationMilliseconds;

        MovieDuration = movieDurationSource;
        MovieSize = info.Size;

        // Centering uses the new MovieSize, so it must follow that assignment.
        if (centerOnStage)
            CenterOnStage(new RectangleF(0, 0, MovieSize.Width, MovieSize.Height));

        //Only increase slide duration if this video is not shown in a new window...
        // TransparentVideo - don't want to apply these settings...

        if (videoDisplayMode != VideoDisplayMode.InNewBrowserWindow)
        {
            // The slide grows only when the movie is longer and the shape uses the timeline. For
            // example, an 8000 ms movie on a 5000 ms slide makes the slide 8000 ms.
            if (movieDurationSource > Slide.Duration && UsesTimeline)
                Slide.Duration = movieDurationSource;

            // A 1200 ms movie still gets a 3000 ms shape duration, while an 8000 ms movie gets
            // 8000.
            Duration = Math.Max(MinTimelineDurationMs, movieDurationSource);
        }

        FramesPerSecond = info.FrameRate;

        // Runs after size and timing are set, so the poster step sees the final values.
        info.InitializeThumbnail();
    }

    /// <summary>
    /// Reads media info from the file and initializes from it, passing UpdateThumbnail as the
    /// poster callback.
    /// </summary>
    public void Initialize(string filePath, VideoDisplayMode videoDisplayMode, bool centerOnStage)
    {
        var info = MediaInfoReader.ReadMediaInfo(filePath);

        Initialize(new MediaContainerVideoInitializationInfo(info, UpdateThumbnail),
            videoDisplayMode, centerOnStage);
    }

    /// <summary>
    /// Sets up the shape from an online video: embed code as Url, size, placement, poster at the
    /// shape's size, source type, rounded duration, title as name, slide and shape timing, frame
    /// rate, and ShowUntilEnd for web objects.
    /// </summary>
    public void Initialize(IOnlineVideo onlineVideo, VideoDisplayMode videoDisplayMode, bool centerOnStage = true)
    {
        // The embed code goes into Url here, while EmbedCode is set separately by the slide
        // overload.
        Url = onlineVideo.EmbedCode;

        MovieSize = onlineVideo.Dimensions;

        // When not centering, the current location is kept as a bounding box and resized to the
        // movie's proportions.
        if (centerOnStage)
            CenterOnStage(new RectangleF(0, 0, MovieSize.Width, MovieSize.Height));
        else
        {
            // Resize the rectangle proportionally while keeping it within the bounding rectangle.
            var boundingRectangle = Location;
            // Normalizing turns a flipped rectangle with negative width or height into a positive
            // one before fitting.
            boundingRectangle = ImagingHelper.NormalizeRectangle(boundingRectangle);

            var adjustedBoundingRectangle = boundingRectangle;
            var imageSize = MovieSize;

            // A movie larger than the box in either dimension targets the movie's full size.
            // Otherwise the box keeps its width for landscape movies or its height for others, and
            // the other side follows the movie's ratio.
            if (imageSize.Width > boundingRectangle.Width || imageSize.Height > boundingRectangle.Height)
            {
                adjustedBoundingRectangle =
                    new RectangleF(0, 0, imageSize.Width, imageSize.Height);
            }
            else
            {
                // A 320x180 movie in a 400x400 box gives a ratio of 0.5625 and a 400x225 target.
                if (imageSize.Width > imageSize.Height)
                {
                    var ratio = (float)imageSize.Height / imageSize.Width;
                    adjustedBoundingRectangle =
                        new RectangleF(
                            0, 0, adjustedBoundingRectangle.Width, adjustedBoundingRectangle.Width * ratio);
                }
                else
                {
                    // Portrait and square movies keep the box height. A 180x320 movie in a 400x400
                    // box gives 225x400, and a square movie gives a square.
                    var ratio = (float)imageSize.Width / imageSize.Height;
                    adjustedBoundingRectangle =
                        new RectangleF(
                            0, 0, adjustedBoundingRectangle.Height * ratio, adjustedBoundingRectangle.Height);
                }
            }

            // The target shape is fitted into the normalized box by ShrinkRectangleToFit.
            var adjustedResult = DrawingHelper.ShrinkRectangleToFit(boundingRectangle, adjustedBoundingRectangle);

            // Call Flip() if needed
            if (Width < 0)
            {
                // A negative width or height means the shape was flipped, so the result is flipped
                // back in the same way before it is applied.
                adjustedResult.X = adjustedResult.Right;
                adjustedResult.Width *= -1;
            }

            if (Height < 0)
            {
                adjustedResult.Y = adjustedResult.Bottom;
                adjustedResult.Height *= -1;
            }

            // Assigned to the layer's location directly rather than through the shape.
            Layer.Location = adjustedResult;
        }

        // The poster is requested at the shape's final size, after placement.
        var thumbnail = onlineVideo.GetThumbnail(Size.ToSize());

        if (thumbnail != null)
            SetThumbnail(thumbnail.Image);

        // The source type is set after the poster so that IsWebObject, checked at the end,
        // reflects the online source.
        VideoSourceType = onlineVideo.SourceType;

        // Rounded to whole milliseconds, so 12345.6 ms becomes 12346.
        var movieDuration = (int)Math.Round(onlineVideo.Duration.TotalMilliseconds);
        MovieDuration = movieDuration;

        var title = onlineVideo.Title;

        // A non-empty title replaces the name field. An empty title leaves the default name.
        if (!string.IsNullOrEmpty(title))
            name = title;

        //Only increase slide duration if this video is not shown in a new window...
        // TransparentVideo - don't want to apply these settings...
        if (videoDisplayMode != VideoDisplayMode.InNewBrowserWindow)
        {
            // Unlike the media-info overload, a missing slide is tolerated and the slide grows
            // whether or not the shape uses the timeline.
            if (Slide != null && movieDuration > Slide.Duration)
                Slide.Duration = movieDuration;

            // The same 3000 ms floor as local videos, applied unless the video opens in a new
            // window.
            Duration = Math.Max(MinTimelineDurationMs, movieDuration);
        }

        FramesPerSecond = onlineVideo.FrameRate;

        // Already causes the video to autoplay
        if (IsWebObject)
        {
            // Web videos are shown until the slide's end.
            ShowUntilEnd = true;
        }
    }

    #endregion Initialization

    #region CommonEventTimes

    /// <summary>
    /// The timeline row uses the captioned-video icon whenever a caption asset resolves.
    /// </summary>
    public override Image TimeLayerImage
        => ClosedCaptionsAsset is null
            ? StockResources.GetSharedImage(StockImages.Video)
            : StockResources.GetSharedImage(StockImages.VideoCC);

    protected override StockImages TimeLayerIconType => StockImages.Video;

    #endregion

    #region Xml Serialization

    /// <summary>
    /// Adds the captions feature when the shape stores a caption guid, and the pause-on-click
    /// feature when pausing on click is turned off and that choice applies to the shape.
    /// </summary>
    public override ISet<string> ManifestFeatureNames
    {
        get
        {
            var names = base.ManifestFeatureNames;

            // Reads the stored shape-level guid, so captions that come only from the asset level
            // don't add this feature here.
            if (closedCaptionsAssetGuid != Guid.Empty)
                names.Add(ManifestFeatures.ClosedCaptions.FeatureName);

            // Only the non-default false value needs the feature, which matches CreateXElement
            // writing the attribute only when false.
            if (pauseOnClickSetting == false && SupportsPauseOnClickChoice)
                names.Add(ManifestFeatures.VideoPlayerPauseOnClickSetting.FeatureName);

            return names;
        }
    }

    public override bool DrawBackroundPauseIndicator => true;

    /// <summary>
    /// Writes the video's settings onto the base element. A language-specific writer gets that
    /// language's poster type and captions, and a writer without a language also gets the localized
    /// poster types and, when any localized data exists, the multi-language feature reference.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        var x = base.CreateXElement(writer);

        // Defaults to the primary poster type from the field, not the display-language value.
        var thumbType = thumbnailType;

        // When writing for a specific language (fallback use), use the language-specific thumbnail type
        if (SupportsCultureSpecificMedia && writer.Language is not null)
        {
            thumbType = GetThumbnailTypeForLanguage(writer.Language);
        }

        // The link and codec attributes are written with fixed values. All asset guids are written
        // even when empty.
        x.Add(
            //obsolete
            new XAttribute("link", 0),
            EnumValue.ToXAttribute("codec", FlvCodec.Unknown),

            new XAttribute("play", play),
            new XAttribute("vol", volume),
            new XAttribute("mute", mute),
            new XAttribute("showCtrls", showControls),
            new XAttribute("full", fullscreen),
            new XAttribute("loop", loop),
            new XAttribute("rew", rewind),
            new XElement("movie",
                new XAttribute("dur", movieduration),
                new XAttribute("fps", framespersecond),
                moviesize.CreateXElement("sz")),
            EnumValue.ToXAttribute("thumbType", thumbType),
            EnumValue.ToXAttribute("mode", mode),
            new XAttribute("compressOnPublish", compressOnPublish),
            EnumValue.ToXAttribute("vidDispMode", videodisplaymode),
            EnumValue.ToXAttribute("brwsrDispMode", browserControls),
            new XElement("embed", embedcode),
            new XElement("url", url),
            EnumValue.ToXAttribute("vidSrcType", _videosourcetype),
            new XAttribute("vidG", videoassetguid),
            new XAttribute("flvG", flvAssetGuid),
            new XAttribute("srcG", sourceAssetGuid));


        // Each reference writes its own attribute, and variants where it has them, under its key.
        ThumbnailAssetReference.WriteToXElement(writer, x, "thumbG");
        OriginalThumbnailAssetReference.WriteToXElement(writer, x, "origThumbG");

        // The local shadows the field and holds the captions for the writer's language, which may
        // come from the asset rather than the shape.
        var closedCaptionsAssetGuid = GetClosedCaptionsAssetGuidForLanguage(writer.Language);
        if (closedCaptionsAssetGuid != Guid.Empty)
        {
            x.Add(new XAttribute("ccG", closedCaptionsAssetGuid));
            writer.AddMediaReference(closedCaptionsAssetGuid);
        }

        // The theme attribute and its feature reference are written together, only for a non-null
        // theme.
        if (controlTheme != null)
        {
            x.Add(new XAttribute("controlTheme", controlTheme));
            writer.AddFeatureReference(ManifestFeatures.VideoPlayerControlTheme.FeatureName);
        }

        // Only false is written. ReadXElement treats a missing attribute as true.
        if (this.pauseOnClickSetting == false)
            x.Add(new XAttribute("pauseOnClick", this.pauseOnClickSetting));

        // Localized poster data and the multi-language feature are written only for a writer
        // without a language.
        if (writer.Language is null)
        {
            // Any localized poster type, or variants on the video, poster or original poster,
            // marks the file as needing multi-language video support.
            if (localizedThumbnailType?.Values.Any() == true ||
                AssetReference is CultureSpecificAssetReference
                {
                    PrimaryAsset: { Variants.HasVariants: true }
                } ||
                ThumbnailAssetReference is CultureSpecificAssetReference
                {
                    PrimaryAsset: { Variants.HasVariants: true }
                } ||
                OriginalThumbnailAssetReference is CultureSpecificAssetReference
                {
                    PrimaryAsset: { Variants.HasVariants: true }
                })
                writer.AddFeatureReference(ManifestFeatures.MultiLanguageVideoSupport.FeatureName);

            // A null table adds nothing, because LINQ to XML ignores null content.
            x.Add(this.localizedThumbnailType?.CreateXElement(writer, "localizedThumbType"));
        }

        // Media references are added for each stored video guid so the package includes those
        // assets.
        writer.AddMediaReference(VideoAssetGuid);
        writer.AddMediaReference(flvAssetGuid);
        writer.AddMediaReference(sourceAssetGuid);

        return x;
    }

    /// <summary>
    /// Reads the element written by CreateXElement. Required attributes and the movie element must
    /// be present, or the casts throw. Optional ones take defaults, and a stored YouTube source is
    /// turned into Online with iframe embed code.
    /// </summary>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        // The source type is read before the base, so any base reading that checks
        // SupportsCultureSpecificMedia sees the stored type.
        _videosourcetype = xelement.Attribute<VideoSourceType>("vidSrcType");

        base.ReadXElement(xelement, context);

        play = xelement.Attribute<PlayMovie>("play");
        // Casts of required attributes throw when the attribute is missing.
        volume = (int)xelement.Attribute("vol");
        mute = (bool)xelement.Attribute("mute");
        showControls = (bool)xelement.Attribute("showCtrls");
        // A missing controlTheme becomes null, because a string cast of a null attribute gives
        // null.
        controlTheme = (string)xelement.Attribute("controlTheme");
        fullscreen = (bool)xelement.Attribute("full");
        loop = (bool)xelement.Attribute("loop");
        rewind = (bool)xelement.Attribute("rew");
#pragma warning disable CS0618 // Type or member is obsolete
        thumbnailType = xelement.Attribute<ThumbnailType>("thumbType");
#pragma warning restore CS0618 // Type or member is obsolete
        mode = xelement.Attribute<VideoMode>("mode");
        // Files without the attribute get compression on publish.
        compressOnPublish = !xelement.HasAttribute("compressOnPublish") || (bool)xelement.Attribute("compressOnPublish");
        videodisplaymode = xelement.Attribute<VideoDisplayMode>("vidDispMode");
        browserControls = xelement.Attribute<BrowserControls>("brwsrDispMode");
        embedcode = (string)xelement.Element("embed");
        url = (string)xelement.Element("url");
        // The cached video asset is not cleared here. The getter resolves the guid only while its
        // cache is null.
        videoassetguid = (Guid)xelement.Attribute("vidG");

        // The poster references are first created here, after the source type is known, so they
        // get the matching culture-specific or plain kind.
        ThumbnailAssetReference.ReadFromXElement(xelement, "thumbG");
        OriginalThumbnailAssetReference.ReadFromXElement(xelement, "origThumbG");

        flvAssetGuid = (Guid)xelement.Attribute("flvG");
        sourceAssetGuid = (Guid)xelement.Attribute("srcG");
        // A missing pauseOnClick attribute means pausing on click stays on.
        pauseOnClickSetting = !xelement.HasAttribute("pauseOnClick") || (bool)xelement.Attribute("pauseOnClick");

        // Without ccG the stored caption guid keeps its current value.
        if (xelement.HasAttribute("ccG"))
            closedCaptionsAssetGuid = (Guid)xelement.Attribute("ccG");

        // Localized poster types are loaded only when their element is present. Otherwise the
        // field keeps its current value.
        if (xelement.HasElement("localizedThumbType"))
            localizedThumbnailType = new LocalizedEnum<ThumbnailType>(
                xelement.Element("localizedThumbType"),
                context);

        // The movie element is required, and its duration, frame rate and size all come from it.
        var movieElement = xelement.Element("movie");

        movieduration = (int)movieElement.Attribute("dur");
        framespersecond = (int)movieElement.Attribute("fps");
        moviesize = movieElement.Element("sz").ToSize();


        // YouTube is upgraded on load to Online with iframe embed HTML, sized from the shape's
        // current location.
        if (_videosourcetype == VideoSourceType.YouTube)
        {
            _videosourcetype = VideoSourceType.Online;
            // For example, a 640x360 shape with a stored url of abc gets an iframe 640 wide and
            // 360 high whose embed path ends in abc.
            url = String.Format(YoutubeEmbedTemplate, Location.Width, Location.Height, url);
        }
    }

    #endregion

    #region Obsolete Binary Serialization

    /// <summary>
    /// Base construction reads the stored values, and each entry reaches SetObjectData below.
    /// </summary>
    protected Video(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Writes every setting under the binary keys that SetObjectData reads back. Poster references
    /// write their guid and variants under the given key pairs.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue("codec", FlvCodec.Unknown);
        info.AddValue("play", play);
        info.AddValue("volume", volume);
        info.AddValue("mute", mute);
        info.AddValue("showcontrols", showControls);
        info.AddValue("controltheme", controlTheme);
        info.AddValue("fullscreen", fullscreen);
        info.AddValue("loop", loop);
        info.AddValue("rewind", rewind);
        info.AddValue("movieduration", movieduration);
        info.AddValue("framespersecond", framespersecond);
        info.AddValue("moviesize", moviesize);
#pragma warning disable CS0618 // Type or member is obsolete
        info.AddValue("thumbnailType", thumbnailType);
#pragma warning restore CS0618 // Type or member is obsolete
        info.AddValue("mode", mode);
        info.AddValue("compressOnPublish", compressOnPublish);
        info.AddValue("videodisplaymode", videodisplaymode);
        info.AddValue("browserdisplaymode", browserControls);
        info.AddValue("embedcode", embedcode);
        info.AddValue("url", url);
        info.AddValue("videosourcetype", _videosourcetype);
        info.AddValue("videoassetguid", videoassetguid);

        info.AddValue("flvAssetGuid", flvAssetGuid);
        info.AddValue("sourceAssetGuid", sourceAssetGuid);
        info.AddValue("closedCaptionsAssetGuid", closedCaptionsAssetGuid);

        // The reference adds its own guid and variant entries under these two names.
        ThumbnailAssetReference.GetObjectData(info, context, "thumbnailAssetGuid", "thumbnailVariants");
        OriginalThumbnailAssetReference.GetObjectData(info, context, "originalThumbnailAssetGuid", "originalThumbnailVariants");

        info.AddValue("pauseOnClick", this.pauseOnClickSetting);
        info.AddValue("localizedThumbnailType", localizedThumbnailType);
    }

    /// <summary>
    /// Reads one serialized entry at a time. The base class gets the first chance, and then each
    /// key is matched in turn. The first match stores the value and returns true, and an unknown
    /// key returns false.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;

        // Enum entries are matched by their value's type as well as their key, so a value of the
        // wrong type is not taken.
        if (Serialization.GetValue(entry, "play") is PlayMovie)
        {
            play = (PlayMovie)Serialization.GetValue(entry, "play");
            return true;
        }

        if (Serialization.GetInt32(entry, c, "volume", ref volume))
            return true;

        if (Serialization.GetBoolean(entry, c, "mute", ref mute))
            return true;

        if (Serialization.GetBoolean(entry, c, "showcontrols", ref showControls))
            return true;

        if (Serialization.GetString(entry, c, "controltheme", ref controlTheme))
            return true;

        if (Serialization.GetBoolean(entry, c, "fullscreen", ref fullscreen))
            return true;

        if (Serialization.GetBoolean(entry, c, "loop", ref loop))
            return true;

        if (Serialization.GetBoolean(entry, c, "rewind", ref rewind))
            return true;

        if (Serialization.GetInt32(entry, c, "movieduration", ref movieduration))
            return true;

        if (Serialization.GetInt32(entry, c, "framespersecond", ref framespersecond))
            return true;

        if (Serialization.GetSize(entry, c, "moviesize", ref moviesize))
            return true;

        if (Serialization.GetString(entry, c, "embedcode", ref embedcode))
            return true;

        if (Serialization.GetString(entry, c, "url", ref url))
            return true;

        if (Serialization.GetValue(entry, "mode") is VideoMode)
        {
            mode = (VideoMode)Serialization.GetValue(entry, "mode");
            return true;
        }

        if (Serialization.GetBoolean(entry, c, "compressOnPublish", ref compressOnPublish))
            return true;

        if (Serialization.GetValue(entry, "videodisplaymode") is VideoDisplayMode)
        {
            videodisplaymode = (VideoDisplayMode)Serialization.GetValue(entry, "videodisplaymode");
            return true;
        }

        if (Serialization.GetValue(entry, "browserdisplaymode") is BrowserControls)
        {
            browserControls = (BrowserControls)Serialization.GetValue(entry, "browserdisplaymode");

            // For backwards compatibility 'None' is upgraded to 'All'.
            if (browserControls == BrowserControls.NoControls)
                browserControls = BrowserControls.Default;

            return true;
        }

        if (Serialization.GetValue(entry, "thumbnailType") is ThumbnailType)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            thumbnailType = (ThumbnailType)Serialization.GetValue(entry, "thumbnailType");
#pragma warning restore CS0618 // Type or member is obsolete
            return true;
        }

        if (Serialization.GetValue(entry, "videosourcetype") is VideoSourceType)
        {
            _videosourcetype = (VideoSourceType)Serialization.GetValue(entry, "videosourcetype");
            return true;
        }

        if (Serialization.GetGuid(entry, c, "videoassetguid", ref videoassetguid))
            return true;

        // The original and current poster references each check their own key pairs and claim the
        // entry when it matches.
        if (OriginalThumbnailAssetReference.SetObjectData(entry, c, context, "originalThumbnailAssetGuid", "originalThumbnailVariants"))
            return true;
        if (ThumbnailAssetReference.SetObjectData(entry, c, context, "thumbnailAssetGuid", "thumbnailVariants"))
            return true;

        if (Serialization.GetGuid(entry, c, "flvAssetGuid", ref flvAssetGuid))
            return true;

        if (Serialization.GetGuid(entry, c, "sourceAssetGuid", ref sourceAssetGuid))
            return true;

        // Caption changes are announced only when the stored guid differs from the current one.
        var localClosedCaptionsAssetGuid = Guid.Empty;
        if (Serialization.GetGuid(entry, c, "closedCaptionsAssetGuid", ref localClosedCaptionsAssetGuid))
        {
            if (closedCaptionsAssetGuid != localClosedCaptionsAssetGuid)
            {
                closedCaptionsAssetGuid = localClosedCaptionsAssetGuid;
                NotifyClosedCaptionsChanged();
            }

            return true;
        }

        if (Serialization.GetBoolean(entry, c, "pauseOnClick", ref this.pauseOnClickSetting))
            return true;

        // The localized table is taken as stored when the value has the expected type.
        if (Serialization.GetValue(entry, "localizedThumbnailType") is LocalizedEnum<ThumbnailType>)
        {
            localizedThumbnailType = (LocalizedEnum<ThumbnailType>)Serialization.GetValue(entry, "localizedThumbnailType");
            return true;
        }

        return false;
    }

    #endregion

    /// <summary>
    /// Clears the current poster and the caption cache before the base restores the saved state, so
    /// both are resolved again from the restored values.
    /// </summary>
    public override void Restore(IHistoryState state)
    {
        //Force undo of thumbnail
        ThumbnailAsset = null;

        //Force undo of Ai Captions
        closedCaptionsAsset = null;

        // The base restore runs last, after both caches have been cleared.
        base.Restore(state);
    }

    protected override bool ExportText => false;

    /// <summary>
    /// Video shapes export no vector text, since the player covers this area.
    /// </summary>
    protected override void ExportVectorText(bwSlideBase slide, IImageContext imageContext,
        IPlayerService service, bwStageObject stageObj, bwObjectData data)
    {
        //Do nothing, the movie player will be imposed here
    }

    protected override string GetPublishCacheKey(IPlayerService service, string key)
    {
        var cacheKey = base.GetPublishCacheKey(service, key);

        // Web-video previews get their own cache key, so preview output is kept apart from
        // published output.
        if (service.Previewing && IsWebObject)
            cacheKey += "_Preview";

        return cacheKey;
    }

    protected internal override void Export(ExportShapeArgs args)
    {
        // Exports only when the stage object carries video publish args that ask for default
        // object data.
        if (args.StageObjectContext is VideoPublishArgs publishArgs && publishArgs.RequiresDefaultObjectData())
            ExportCore(args);
    }

    /// <summary>
    /// After the base triggers, shapes not opened in a new window add a set-volume action at slide
    /// start whenever the reported volume isn't 100. A muted shape reports 0, so it starts silent.
    /// </summary>
    protected override void PublishTriggers(IPlayerService service, bwStageObject stageObj, bwSlideBase slide)
    {
        base.PublishTriggers(service, stageObj, slide);

        // Publish video volume
        // volume is a child property - Video.VolumeLevel
        if (VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow) return;
        {
            // The block after the return is a plain block that runs for every other display mode.
            if (Volume != 100)
            {
                // The action targets this shape by its key relative to the slide being published.
                var act = new bwActSetVolume(Slide.GetRelativeKey(this, slide), Volume, eValueType.str);
                slide.FindEvent(typeof(bwEvtSlideStart), true)
                    .AddAction(act);
            }
        }
    }

    #region IAssetInfo

    Size IAssetInfo.OriginalSize => MovieSize;

    /// <summary>
    /// Resets to the movie size when one is known, wrapped in moving and moved notifications. The
    /// moved notification runs even if resizing throws.
    /// </summary>
    void IAssetInfo.ResetToOriginalSize()
    {
        if (!((IAssetInfo)this).OriginalSize.IsEmpty)
        {
            OnMoving(MoveReason.ResetSize);
            try
            {
                ResetSize();
            }
            finally
            {
                OnMoved(MoveReason.ResetSize);
            }
        }
    }

    #endregion

    /// <summary>
    /// Web videos can't carry triggers.
    /// </summary>
    protected override bool InternalCanHaveTriggers => !IsWebObject;

    bool IChangePicture.CanChange => CanChangePicture;

    protected virtual bool CanChangePicture => true;

    /// <summary>
    /// Per-language poster replacement is offered only for culture-specific media.
    /// </summary>
    bool IChangePicture.CanLocalize => SupportsCultureSpecificMedia;

    /// <summary>
    /// Replaces the poster from, in order of preference, a given asset, a file path, or an
    /// in-memory image named from the custom name. Each path goes through LoadThumbnailFromAsset,
    /// so the first generated poster is saved as the original.
    /// </summary>
    void IChangePicture.LoadFromReplacementImageInfo(IReplacementImageInfo replacementImageInfo)
    {
        lock (ThumbnailLocker)
        {
            if (replacementImageInfo.Asset != null)
            {
                LoadThumbnailFromAsset(() => replacementImageInfo.Asset);
            }
            else if (replacementImageInfo.FileInfo != null)
            {
                LoadThumbnailFromAsset(() => ProjectFile.Current.Assets.CreateAsset(replacementImageInfo.FileInfo.FullName, null, false));
            }
            else
            {
                // Reached only when FileInfo is null, so the file-name argument is null here.
                var newAsset = ProjectFile.Current.Assets.CreateAsset(replacementImageInfo.Image,
                    replacementImageInfo.FileInfo?.FullName,
                    f =>
                    {
                        if (!string.IsNullOrEmpty(replacementImageInfo.CustomName))
                            f.CalculateDisplayName(replacementImageInfo.CustomName);
                    });

                LoadThumbnailFromAsset(() => newAsset);
            }
        }
    }

    bool IChangePicture.CanReset => CanResetPicture;

    /// <summary>
    /// Resetting is offered only while the poster type is Custom.
    /// </summary>
    protected virtual bool CanResetPicture => ThumbnailType == ThumbnailType.Custom;

    /// <summary>
    /// Switches the poster back to Internal. For a non-primary display language only that
    /// language's poster is cleared. Otherwise the saved original poster is restored and the saved
    /// copy is removed.
    /// </summary>
    void IChangePicture.Reset()
    {
        lock (ThumbnailLocker)
        {
            // The type is changed first, so the clearing and restoring below see a non-custom
            // poster.
            ThumbnailType = ThumbnailType.Internal;

            if (IsResettingPosterForDisplayLanguageOnly)
            {
                // A non-primary display language: only clear that language's poster.
                SetThumbnail(null);
                return;
            }

            // The original image is read before SetOriginalThumbnail(null) removes it, and the
            // container stays alive until the end of the lock.
            using var originalImageContainer = GetOriginalThumbnail();
            SetThumbnail(originalImageContainer?.Image);
            SetOriginalThumbnail(null);
        }
    }

    IWebObjectPreviewState IWebObjectPreview.GetState()
    {
        return new PreviewState(this);
    }

    /// <summary>
    /// Preview state for a web video. It opens in a new browser window and writes local web files
    /// from the embed code when its Url is read.
    /// </summary>
    private sealed class PreviewState : IWebObjectPreviewState
    {
        private readonly IVideoShape video;
        private LocalWebFiles localWebFiles;

        public PreviewState(IVideoShape video)
        {
            this.video = video;
        }

        RectangleF IWebObjectPreviewState.Bounds => video.Location;

        /// <summary>
        /// Controls appear in preview only for videos that show controls and are not web objects.
        /// </summary>
        bool IWebObjectPreviewState.ShowControls => video.ShowControls && !video.IsWebObject;

        public BrowserWindowType BrowserWindowType => BrowserWindowType.New;

        string IWebObjectPreviewState.Url
        {
            get
            {
                // Each read writes new local files and replaces the stored reference, so only the
                // latest files are deleted when preview ends.
                localWebFiles = LocalWebFiles.Create(video.EmbedCode, video.MovieSize);
                return localWebFiles.HtmlFilePath;
            }
        }

        bool IWebObjectPreviewState.Previewing
        {
            get => video.Previewing;
            set
            {
                // The shape's preview flag is set before the files are deleted.
                video.Previewing = value;
                if (!value && localWebFiles != null)
                    localWebFiles.Delete();
            }
        }
    }

    protected override Type TimeLayerContextType => typeof(VideoTimeLayerContext);

    /// <summary>
    /// Focus controls the timeline subscription, so only a focused video follows playhead changes.
    /// </summary>
    public void OnGotFocus()
    {
        HookTimelineEvents();
    }

    public void OnLostFocus()
    {
        UnhookTimelineEvents();
    }

    /// <summary>
    /// The publish progress adds the step count that PlayerUtils reports for videos.
    /// </summary>
    ProgressCounts IPlayerProgress.GetProgressStepCounts(IPlayerServiceState service)
    {
        return new ProgressCounts
        {
            AdditionalStepCounts = PlayerUtils.GetVideoStepCount(service)
        };
    }

    #region IStageWebObject Implementation

    string IStageWebObject.UniqueKey => UniqueKey;

    TimeSpan IStageWebObject.Duration => TimeSpan.FromMilliseconds(Duration);

    /// <summary>
    /// The slide duration is taken from the root time parent's total duration, in milliseconds.
    /// </summary>
    TimeSpan IStageWebObject.SlideDuration => TimeSpan.FromMilliseconds(RootTimeParent.TotalDuration);

    Rectangle IStageWebObject.Bounds => Rectangle.Round(Location);

    public string BaseIndexFileName => null;

    string IStageWebObject.GetPublishCacheKey(IPlayerService playerService)
    {
        return GetPublishCacheKey(playerService, UniqueKey + VersionKey);
    }

    void IStageWebObject.AddTimelineEvents(IPlayerService service, IPlayerTimeline timeline,
        bwStageObject webStageObject)
    {
        base.AddPlayerEventsCore(service, timeline, webStageObject);
    }

    #endregion

    #region IWebObject Implementation

    IImageContainer IWebObject.Thumbnail => GetThumbnail();

    string IWebObject.ZippedLocalFiles => throw new NotImplementedException(nameof(IWebObject.ZippedLocalFiles));

    /// <summary>
    /// Whether embed code is used is decided from Url.
    /// </summary>
    bool IWebObject.UsesEmbedCode => WebObject.GetUsesEmbedCode(Url);

    string IWebObjectData.Url { get => Url; set => Url = value; }
    VideoDisplayMode IWebObjectData.VideoDisplayMode { get => VideoDisplayMode; set => VideoDisplayMode = value; }
    PlayMovie IWebObjectData.LoadMode { get => Play; set => Play = value; }
    BrowserControls IWebObjectData.BrowserControls { get => BrowserControls; set => BrowserControls = value; }
    /// <summary>
    /// The browser window size and custom size are fixed, and their setters ignore values.
    /// </summary>
    BrowserWindowSize IWebObjectData.BrowserWindowSize { get => BrowserWindowSize.Default; set { } }
    Size IWebObjectData.CustomWindowSize { get => System.Drawing.Size.Empty; set { } }

    TimeSpan? IWebObjectData.StartTime
    {
        // The getter always returns a value built from StartTime in milliseconds.
        get => TimeSpan.FromMilliseconds(StartTime);
        // A null value is ignored. Milliseconds are truncated, so 1.9 ms becomes 1.
        set
        {
            if (value.HasValue)
                StartTime = (int)value.Value.TotalMilliseconds;
        }
    }

    /// <summary>
    /// Always false, and assignments are ignored.
    /// </summary>
    public bool ScaleToFitSlide { get => false; set { } }

    #endregion

    #region IAi Captions

    /// <summary>
    /// When the asset is about to change, carries captions over, but only for a first asset or when
    /// the old asset's captions are the shape's current captions. A new asset's own captions become
    /// the shape's. Otherwise a mutable new asset receives the shape's captions and a matching
    /// HasClosedCaptions flag.
    /// </summary>
    protected override void OnAssetChanging(IAsset oldAsset, IAsset newAsset)
    {
        base.OnAssetChanging(oldAsset, newAsset);

        // Returns early when the shape isn't a captioned video or the new asset isn't a media
        // asset.
        if (this is not IClosedCaptionedVideo closedCaptionedVideo)
            return;
        
        if (newAsset is not IMediaAsset newMediaAsset)
            return;

        // When replacing a video, only carry captions over if the old asset's captions are the ones on this shape
        if (oldAsset is not null
            && (oldAsset is not IMediaAsset oldMediaAsset
                || !oldMediaAsset.HasClosedCaptions
                || !ReferenceEquals(oldMediaAsset.ClosedCaptionsAsset, closedCaptionedVideo.ClosedCaptionsAsset)))
            return;

        // The new asset's captions win. The shape's captions are copied onto the asset only when
        // it has none.
        var assetClosedCaptionsAsset = newMediaAsset.ClosedCaptionsAsset;
        if (assetClosedCaptionsAsset != null)
            closedCaptionedVideo.ClosedCaptionsAsset = assetClosedCaptionsAsset;
        else if (newAsset is IMutableMediaAsset mutableMediaAsset)
        {
            var closedCaptionedVideoAsset = closedCaptionedVideo.ClosedCaptionsAsset;
            mutableMediaAsset.ClosedCaptionsAsset = closedCaptionedVideoAsset;
            mutableMediaAsset.HasClosedCaptions = closedCaptionedVideoAsset != null;
        }
    }

    /// <summary>
    /// Reads the shape-level captions whatever SupportsShapeSpecificCaptions says. It uses the
    /// cache, or finds the guid in the asset list without caching the result. With no asset list or
    /// an empty guid it returns the cache as is.
    /// </summary>
    public IAsset GetShapeSpecificClosedCaptionsAsset() =>
        Assets == null || closedCaptionsAssetGuid == Guid.Empty
            ? closedCaptionsAsset
            : closedCaptionsAsset ?? Assets.FindAsset(closedCaptionsAssetGuid);

    /// <summary>
    /// Clears both the cached <c>closedCaptionsAsset</c> and the persisted <c>closedCaptionsAssetGuid</c>
    /// of this shape.
    /// </summary>
    public void ClearShapeSpecificClosedCaptionsStorage()
    {
        // Does nothing when there is nothing stored, so the shape isn't dirtied needlessly.
        if (closedCaptionsAssetGuid == Guid.Empty && closedCaptionsAsset == null)
            return;
        closedCaptionsAsset = null;
        closedCaptionsAssetGuid = Guid.Empty;
        MakeDirty();
    }

    /// <summary>
    /// Returns shape-level captions in a project that isn't multi-language, and the primary asset's
    /// captions otherwise. No asset list gives null.
    /// </summary>
    public IAsset ClosedCaptionsAsset
    {
        get
        {
            // Returns null before the asset list is available, for example before the shape is on
            // a slide.
            if (Assets == null)
                return null;

            // Multi-language projects take captions from the primary video asset through the
            // consolidator.
            if (!SupportsShapeSpecificCaptions)
                return GetAssetLevelClosedCaptionsAsset();

            // Caching is important because we only have one layer of ref count
            return closedCaptionsAsset ?? (closedCaptionsAsset = Assets.FindAsset(closedCaptionsAssetGuid));
        }
        set
        {
            // The change check uses the shape-level storage. A null value while a guid is stored
            // but nothing resolves clears the guid.
            if (!ReferenceEquals(GetShapeSpecificClosedCaptionsAsset(), value))
            {
                AddHistory(Resources.SetClosedCaptionsAssetTransactionName);
                closedCaptionsAsset = value;
                closedCaptionsAssetGuid = value?.Guid ?? Guid.Empty;
                MakeDirty();
            }
            else if (closedCaptionsAssetGuid != Guid.Empty && value == null)
            {
                closedCaptionsAssetGuid = Guid.Empty;
                closedCaptionsAsset = null;
                MakeDirty();
            }

            // In multi-language projects the captions are also written onto the primary mutable
            // media asset, in their own undo group, when its caption guid differs.
            if (!SupportsShapeSpecificCaptions)
                if (this.AssetReference.PrimaryAsset is IMutableMediaAsset mma &&
                    mma.ClosedCaptionsAssetGuid != (value?.Guid ?? Guid.Empty))
                {
                    // UndoManager may be null, in which case the asset is changed without an undo
                    // group.
                    using var undoGroup = UndoManager?.BeginUndoGrouping(Resources.SetClosedCaptionsAssetTransactionName);
                    undoGroup?.Add(mma);
                    mma.ClosedCaptionsAsset = value;
                    mma.HasClosedCaptions = value != null;
                    MakeDirty();
                }

            // Every assignment notifies listeners and invalidates the timing row, including one
            // that changed nothing.
            NotifyClosedCaptionsChanged();
            TimeLayerContext?.Invalidate();
        }
    }

    /// <summary>
    /// Picks the caption guid written to XML for a language. In a project that isn't multi-language
    /// it is the stored shape guid. A null or primary language takes the primary asset's captions.
    /// A variant with its own captions uses them, and a variant without captions gets none.
    /// </summary>
    private Guid GetClosedCaptionsAssetGuidForLanguage(ILanguage language)
    {
        // With shape-specific captions every language writes the same stored guid.
        if (SupportsShapeSpecificCaptions)
            return closedCaptionsAssetGuid;

        if (language is null || Project!.Languages.IsPrimary(language))
            return GetAssetLevelClosedCaptionsAsset()?.Guid ?? Guid.Empty;

        // A language with no media asset writes no captions.
        if (GetAssetForLanguage(language) is not IMediaAsset imageAsset)
            return Guid.Empty;

        // A localized variant that resolves its own captions wins.
        if (imageAsset.HasClosedCaptions)
            return imageAsset.ClosedCaptionsAssetGuid;

        // A genuine variant without captions has no captions for that language,
        // so it must not fall back to the primary's captions.
        if (!ReferenceEquals(imageAsset, AssetReference.PrimaryAsset))
            return Guid.Empty;

        // Reached when the language resolves to the primary asset itself, so the primary's
        // captions apply.
        return GetAssetLevelClosedCaptionsAsset()?.Guid ?? Guid.Empty;
    }

    /// <summary>
    /// Returns the captions of the primary video asset, resolved through the captions consolidator.
    /// </summary>
    private IAsset GetAssetLevelClosedCaptionsAsset()
    {
        if (this.AssetReference.PrimaryAsset is not IMediaAsset primaryVideoAsset)
            return null;

        // The consolidator decides which caption asset the primary video presents.
        return ClosedCaptionsConsolidator.ResolvePromotedCaptions<IClosedCaptionedVideo>(primaryVideoAsset);
    }

    private void NotifyClosedCaptionsChanged() => ApplicationDispatcher.Messages.Dispatch(new Shape.Messages.ClosedCaptionsChanged(this));

    /// <summary>
    /// With shape-specific captions it returns the cache field as is, without a lookup. Otherwise a
    /// language's variant with captions supplies its own, and anything else falls back to
    /// ClosedCaptionsAsset.
    /// </summary>
    private IAsset GetClosedCaptionsAssetForLanguage(ILanguage language)
    {
        if (SupportsShapeSpecificCaptions)
            return closedCaptionsAsset;

        // Only treat a variant's own captions as authoritative when it has captions;
        // otherwise fall back to the shape-level captions.
        if (AssetReference.HasAssetForLanguage(language) &&
            AssetReference.GetAssetForLanguage(language) is IMediaAsset imageAsset &&
            imageAsset.HasClosedCaptions)
        {
            return imageAsset.GetClosedCaptionsForAsset();
        }

        return ClosedCaptionsAsset;
    }

    /// <summary>
    /// For publishing, a language whose variant exists but has no captions gets none, instead of
    /// falling back to shared captions.
    /// </summary>
    private IAsset GetPublishClosedCaptionsAssetForLanguage(ILanguage language)
    {
        if (this.AssetReference.PrimaryAsset is IMediaAsset primaryVideoAsset &&
            primaryVideoAsset.Variants.HasVariantForLanguage(language) &&
            primaryVideoAsset.Variants.GetAssetForLanguage(language) is IMediaAsset variantVideoAsset &&
            variantVideoAsset.HasClosedCaptions == false)
        {
            return null;
        }

        return GetClosedCaptionsAssetForLanguage(language);
    }

    /// <summary>
    /// The resolver returns the language's variant, using the display language when given null,
    /// only in a multi-language project with culture-specific media and a variant for that
    /// language. Otherwise it returns null.
    /// </summary>
    CaptionableMediaAsset IClosedCaptionedMedia<IClosedCaptionedVideo>.CaptionableMediaAsset =>
        new CaptionableVideoAsset(this.AssetReference.PrimaryAsset,
            language => Project.IsMultiLanguageProject &&
                        SupportsCultureSpecificMedia &&
                        this.AssetReference.PrimaryAsset.Variants.HasVariantForLanguage(language ??
                            Project.Languages.DisplayLanguage)
                ? this.AssetReference.PrimaryAsset.Variants.GetAssetForLanguage(language ??
                    Project.Languages.DisplayLanguage)
                : null);

    /// <summary>
    /// Imported captions are offered only for local shapes whose asset is a video.
    /// </summary>
    bool IClosedCaptionedMedia<IClosedCaptionedVideo>.SupportsImportedClosedCaptions =>
        !IsWebObject && Asset is IVideoAsset && HasAsset;

    /// <summary>
    /// A shape with captions adds one translatable course-text unit. Every video adds one
    /// untranslatable video unit.
    /// </summary>
    public override void SetLocalizableTranslationUnits(LocalizationAnalytics.LocalizableTranslationUnits units)
    {
        base.SetLocalizableTranslationUnits(units);

        if (ClosedCaptionsAsset != null)
            units.CourseText.Translatable++;

        units.Video.Untranslatable++;
    }

    /// <summary>
    /// Returns the caption asset of the primary video asset when captions are shape specific.
    /// </summary>
    private IAsset GetExportCanonicalClosedCaptionsAsset()
    {
        // Returns null when captions aren't shape-specific or the primary asset isn't a media
        // asset.
        if (SupportsShapeSpecificCaptions &&
            this.AssetReference.PrimaryAsset is IMediaAsset mediaAsset)
            return mediaAsset.ClosedCaptionsAsset;
        return null;
    }

    protected override IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(
        TranslationTarget target, ILanguage language)
    {
        var superItems = base.GetTranslationTextItemsForTarget(target, language);

        IAsset asset;
        // Shape-specific captions always use the primary asset's captions. Otherwise overlay
        // targets use the language's captions and other targets use ClosedCaptionsAsset.
        if (SupportsShapeSpecificCaptions && this.AssetReference.PrimaryAsset is IMediaAsset mediaAsset)
            asset = mediaAsset.ClosedCaptionsAsset;
        else
            asset = target == Zaldaren.Globalization.TranslationTarget.Overlay ? GetClosedCaptionsAssetForLanguage(language) : ClosedCaptionsAsset;

        // Overlay targets never emit caption items here.
        IEnumerable<ITranslationTextUnit> captionItems = Array.Empty<ITranslationTextUnit>();
        if (target != Zaldaren.Globalization.TranslationTarget.Overlay && asset is not null &&
            // Only the video that exports the primary captions emits them.
            !(SupportsShapeSpecificCaptions &&
              this.AssetReference.PrimaryAsset is IMediaAsset primaryVideoAsset &&
              !ClosedCaptionsConsolidator.IsPrimaryVideoCaptionExporter(this, primaryVideoAsset, asset)))
            captionItems = ClosedCaptionsAssetHelper.GetTranslationTextItems(this.AssetReference.PrimaryAsset,
                this,
                UniqueKey,
                DisplayName,
                asset);

        // Caption items are added after the base items.
        return superItems.Concat(captionItems ?? Array.Empty<ITranslationTextUnit>());
    }

    bool ITranslatableStringParent.ShouldBeTranslatedForLanguage(string id, ILanguage language, string sourceCheckSum) => true;

    /// <summary>
    /// Only the captions property updates checksums, applied to the exported caption asset or,
    /// failing that, to the shape's captions.
    /// </summary>
    void ITranslatableStringParent.SetSourceCheckSumForAllLanguages(string id, string propertyName, string sourceCheckSum)
    {
        if (propertyName == ClosedCaptionsAssetHelper.CaptionsPropertyName)
            ClosedCaptionsAssetHelper.SetSourceCheckSumForAllCultures(
                GetExportCanonicalClosedCaptionsAsset() ?? ClosedCaptionsAsset, sourceCheckSum);
    }

    /// <summary>
    /// Applies a caption translation and returns true for the captions property, false for any
    /// other. It picks the base captions, builds the translated asset, and stores it on the
    /// language's mutable asset when localization is available, or on the shape otherwise.
    /// </summary>
    public bool ApplyTranslation(string id, string propertyName, string value, ILanguage language,
        string sourceCheckSum = null)
    {
        if (propertyName != ClosedCaptionsAssetHelper.CaptionsPropertyName)
            return false;

        // Starts from the shape's captions. Shape-specific captions prefer the primary asset's,
        // and culture-specific media use the language's.
        var baseAsset = ClosedCaptionsAsset;

        // With shape-specific captions the primary video's captions are the base; otherwise
        // the captions for the target language are.
        if (SupportsShapeSpecificCaptions
            && this.AssetReference.PrimaryAsset is IMediaAsset primaryVideoAsset)
        {
            baseAsset = primaryVideoAsset.ClosedCaptionsAsset ?? baseAsset;
        }
        else if (SupportsCultureSpecificMedia)
        {
            baseAsset = GetClosedCaptionsAssetForLanguage(language);
        }

        var translated =
            ClosedCaptionsAssetHelper.ApplyTranslation(value, Project, baseAsset, Asset, language, sourceCheckSum);

        // The localization feature check is given false as its second argument.
        if (Zaldaren.Configuration.FeatureExtensions.IsAvailable(Features.Localization, false) &&
            this.AssetReference.GetAssetForLanguage(language) is IMutableMediaAsset imageAsset)
        {
            imageAsset.ClosedCaptionsAsset = translated;
            if (translated != null)
                imageAsset.HasClosedCaptions = true;
        }
        else
        {
            // Storing through the property records history, dirties the shape and, in
            // multi-language projects, updates the primary asset.
            this.ClosedCaptionsAsset = translated;
        }

        // True even when the translation produced no asset.
        return true;
    }

    #endregion

    bool IDialConversionMetaData.CanConvertToDial => false;

    /// <summary>
    /// Copying a shape with an asset puts its working file on the clipboard as a file drop and
    /// reports success. Without an asset, the base decides.
    /// </summary>
    public override bool AddToClipboardData(System.Windows.Forms.IDataObject data)
    {
        if (Asset is not null)
        {
            data.SetData(System.Windows.Forms.DataFormats.FileDrop, new[] { Asset.WorkingFilename });
            return true;
        }

        return base.AddToClipboardData(data);
    }

    public override void Invalidate(DirtyReason reason)
    {
        // On a display-language change, the layer's background is dropped and the poster is
        // rebuilt for the new language before the base invalidation.
        if (reason == DirtyReason.DisplayLanguageChange)
        {
            if (Layer is VideoLayer videoLayer)
                videoLayer.BackgroundImage = null;

            UpdateThumbnail();
        }

        base.Invalidate(reason);
    }

    /// <summary>
    /// Copies only the playback settings, straight into the fields, with no history, dirtying or
    /// issue report. Asset, timing, size and poster state are not touched.
    /// </summary>
    protected void CopyPlaybackSettingsFrom(Video source)
    {
        play = source.play;
        pauseOnClickSetting = source.pauseOnClickSetting;
        volume = source.volume;
        mute = source.mute;
        showControls = source.showControls;
        controlTheme = source.controlTheme;
        fullscreen = source.fullscreen;
        loop = source.loop;
        rewind = source.rewind;
        videodisplaymode = source.videodisplaymode;
        browserControls = source.browserControls;
    }
}
