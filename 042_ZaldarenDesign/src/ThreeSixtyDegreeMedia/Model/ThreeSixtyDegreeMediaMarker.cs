using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A marker placed on a 360° image. What the 360° editor shows (position, icon, panel, tooltip,
/// hotspot hint and their texts) is kept as the editor's marker JSON; the shape adds what the
/// project holds besides: the colours, the numbering and navigation order, the panel button and the
/// marker's image, video and audio assets.
/// </summary>
[Serializable]
public sealed class ThreeSixtyDegreeMediaMarker : Shape, IThreeSixtyDegreeMediaMarker
{
    internal const string LocalName = "threeSixtyDegMediaMarker";

    private const string MarkerDataElement = "markerData";
    private const string AccentColorElement = "accentColor";
    private const string MediaAccentColorElement = "mediaAccentColor";
    private const string UseCustomMediaAccentColorName = "useCustomMediaAccentColor";
    private const string ThemeInvertedName = "themeInverted";
    private const string IsNumberedName = "isNumbered";
    private const string NumberedIndexName = "numberedIndex";
    private const string NavigationOrderName = "navigationOrder";
    private const string ButtonElement = "button";
    private const string AudioAssetElement = "audioAsset";
    private const string ImageAssetElement = "imageAsset";
    private const string VideoAssetElement = "videoAsset";

    private string markerDataJson;

    /// <summary>
    /// The parsed form of <see cref="markerDataJson"/>, made on first use and dropped whenever the
    /// JSON changes. (Read by name through reflection by the font usage finder.)
    /// </summary>
    [NonSerialized]
    private MarkerMessageData deserializedMarkerData;

    private ThemeColor accentColor;
    private ThemeColor mediaAccentColor;
    private bool useCustomMediaAccentColor;
    private bool themeInverted;
    private bool isNumbered;
    private int numberedIndex;
    private int navigationOrder;
    private IThreeSixtyDegreeMediaPanelButton button;
    private MarkerAsset<IAudioAsset> audioAsset;
    private MarkerAsset<IAsset> imageAsset;
    private MarkerAsset<IVideoAsset> videoAsset;

    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<MarkerType>> MarkerTypeChanged;

    public ThreeSixtyDegreeMediaMarker()
    {
        CreateAssets();
    }

    public ThreeSixtyDegreeMediaMarker(ThreeSixtyDegreeMediaMarker other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        markerDataJson = other.markerDataJson;
        accentColor = other.accentColor.CloneMember(copyOptions);
        mediaAccentColor = other.mediaAccentColor.CloneMember(copyOptions);
        useCustomMediaAccentColor = other.useCustomMediaAccentColor;
        themeInverted = other.themeInverted;
        isNumbered = other.isNumbered;
        numberedIndex = other.numberedIndex;
        navigationOrder = other.navigationOrder;
        button = other.button == null ? null : ObjectCloner.CloneMember(other.button, copyOptions);
        audioAsset = new MarkerAsset<IAudioAsset>(this, other.audioAsset);
        imageAsset = new MarkerAsset<IAsset>(this, other.imageAsset);
        videoAsset = new MarkerAsset<IVideoAsset>(this, other.videoAsset);
    }

    public ThreeSixtyDegreeMediaMarker(XElement xelement, IXContext context)
        : base(xelement, context)
    {
        if (audioAsset == null)
        {
            CreateAssets();
        }
    }

    private ThreeSixtyDegreeMediaMarker(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        if (audioAsset == null)
        {
            CreateAssets();
        }
    }

    protected override XName XName => LocalName;

    protected override string DefaultTypeName => Resources.Marker;

    public override string PluralTriggerDescription => Resources.TheMarkers;

    public override IEnumerable<IProjectNode> GetNodes() => button is IProjectNode node ? [node] : [];

    public override List<TriggerAction> GetSupportedActions() =>
        ThreeSixtyDegreeMediaBackingSlide.SupportedTriggerActions;

    #region Marker data

    public string MarkerDataJson
    {
        get => markerDataJson;
        set
        {
            if (markerDataJson == value)
            {
                return;
            }

            var oldType = MarkerType;
            markerDataJson = value;
            deserializedMarkerData = null;
            MakeDirty();
            if (MarkerType != oldType)
            {
                MarkerTypeChanged?.Invoke(this, new Zaldaren.ThreeSixty.Model.EventArgs<MarkerType>(MarkerType));
            }
        }
    }

    public MarkerMessageData MarkerData =>
        deserializedMarkerData ??= string.IsNullOrEmpty(markerDataJson) ? null : MarkerMessageData.FromJson(markerDataJson);

    public string MarkerId => MarkerData?.Id;

    public MarkerType MarkerType => MarkerData?.Props?.Type ?? MarkerType.Normal;

    public bool HasPanel => MarkerData?.Props?.HasPanel ?? false;

    public bool HasTooltip => MarkerData?.Props?.HasTooltip ?? false;

    public bool HasHotspotHint => MarkerData?.Props?.HasHotspotHint ?? false;

    public bool Untracked
    {
        get => MarkerData?.Props?.Untracked ?? false;
        set
        {
            if (Untracked == value || MarkerData?.Props == null)
            {
                return;
            }
            UpdateMarkerData(data => data.Props.Untracked = value);
        }
    }

    /// <summary>
    /// The icon as a data URL: an icon source that already is one is returned as it is, SVG markup
    /// is wrapped into a base64 data URL; null when the marker has no icon content.
    /// </summary>
    public string IconSvgDataUrl
    {
        get
        {
            var content = MarkerData?.Props?.IconSource?.Content;
            if (string.IsNullOrEmpty(content))
            {
                return null;
            }
            return content.StartsWith("data:", StringComparison.OrdinalIgnoreCase)
                ? content
                : "data:image/svg+xml;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(content));
        }
    }

    /// <summary>
    /// The id a marker JSON carries; null for an empty JSON.
    /// </summary>
    public static string FindIdFromMarkerDataJson(string markerDataJson) =>
        string.IsNullOrEmpty(markerDataJson) ? null : MarkerMessageData.FromJson(markerDataJson)?.Id;

    public void SetNewMarkerType(MarkerType newMarkerType)
    {
        if (MarkerData?.Props == null || MarkerType == newMarkerType)
        {
            return;
        }
        UpdateMarkerData(data => data.Props.Type = newMarkerType);
    }

    public void PersistTextElementChanges(IThreeSixtyDegreeMediaMarkerTextElement textElement)
    {
        if (MarkerData == null)
        {
            return;
        }
        UpdateMarkerData(textElement.ApplyTextChanges);
    }

    public string GetUpdatedMarkerJsonFromShapeData(ThreeSixtyDegreeMediaMarkerColorService colorService, IThemeFonts themeFonts, ILanguage language = null)
    {
        var data = CopyMarkerData();
        if (data?.Props == null)
        {
            return markerDataJson;
        }

        data.ApplyColors(colorService.MapColors(this));
        data.ApplyThemeFonts(themeFonts);
        if (language != null)
        {
            data.AsLanguage(language);
        }
        return data.ToJson();
    }

    public string GetUpdatedMarkerJsonForPaste(ThreeSixtyDegreeMediaMarkerColorService colorService, IThemeFonts themeFonts, IThreeSixtyDegreeMediaBackingSlide targetBackingSlide)
    {
        var data = CopyMarkerData();
        if (data == null)
        {
            return markerDataJson;
        }

        // A pasted marker is a new marker: it must not share the id of the copied one.
        data.UpdateId();
        if (data.Props != null)
        {
            data.ApplyColors(colorService.MapColors(targetBackingSlide.ImageShape.MarkerTheme, AccentColor, ThemeInverted,
                MediaAccentColor, UseCustomMediaAccentColor, Button?.BackgroundColor ?? ThemeColor.Empty));
            data.ApplyThemeFonts(themeFonts);
        }
        return data.ToJson();
    }

    private MarkerMessageData CopyMarkerData() =>
        string.IsNullOrEmpty(markerDataJson) ? null : MarkerMessageData.FromJson(markerDataJson);

    private void UpdateMarkerData(Action<MarkerMessageData> change)
    {
        var data = CopyMarkerData();
        if (data == null)
        {
            return;
        }
        change(data);
        MarkerDataJson = data.ToJson();
        BackingSlide?.NotifyMarkerUpdated(MarkerData);
    }

    #endregion

    #region Shape data

    public IThreeSixtyDegreeMediaBackingSlide BackingSlide => Slide as IThreeSixtyDegreeMediaBackingSlide;

    public ThemeColor AccentColor
    {
        get => accentColor;
        set => SetField(ref accentColor, value);
    }

    public ThemeColor MediaAccentColor
    {
        get => mediaAccentColor;
        set => SetField(ref mediaAccentColor, value);
    }

    public bool UseCustomMediaAccentColor
    {
        get => useCustomMediaAccentColor;
        set => SetField(ref useCustomMediaAccentColor, value);
    }

    public bool ThemeInverted
    {
        get => themeInverted;
        set => SetField(ref themeInverted, value);
    }

    public bool IsNumbered
    {
        get => isNumbered;
        set => SetField(ref isNumbered, value);
    }

    public int NumberedIndex
    {
        get => numberedIndex;
        set => SetField(ref numberedIndex, value);
    }

    public int NavigationOrder
    {
        get => navigationOrder;
        set => SetField(ref navigationOrder, value);
    }

    public IThreeSixtyDegreeMediaPanelButton Button
    {
        get => button;
        set
        {
            if (ReferenceEquals(button, value))
            {
                return;
            }
            button = value;
            MakeDirty();
        }
    }

    private void SetField<T>(ref T field, T value)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return;
        }
        field = value;
        MakeDirty();
    }

    public void Initialize(ISlideBase slide, string initialMarkerDataJson, ThemeColor initialAccentColor, int initialNumberedIndex)
    {
        Initialize(slide);
        markerDataJson = initialMarkerDataJson;
        deserializedMarkerData = null;
        accentColor = initialAccentColor;
        numberedIndex = initialNumberedIndex;
        isNumbered = initialNumberedIndex > 0;
        // A new marker is visited after the markers already on the slide.
        navigationOrder = (slide as IThreeSixtyDegreeMediaBackingSlide)?.FindThreeSixtyDegreeMediaMarkers()
            .Where(marker => !ReferenceEquals(marker, this))
            .Select(marker => marker.NavigationOrder + 1)
            .DefaultIfEmpty(0)
            .Max() ?? 0;
    }

    /// <summary>
    /// Tells the outline that the marker's name may read differently in the language now shown.
    /// </summary>
    public void RefreshNameForDisplayLanguageChange()
    {
        NotifyNameChanged(string.Empty, DisplayName);
    }

    /// <summary>
    /// Points the video's poster at the one of the language now shown, so that the panel shows the
    /// poster that goes with the video of that language.
    /// </summary>
    public Task RefreshVideoPanelForDisplayLanguageAsync()
    {
        var language = Project?.Languages?.DisplayLanguage;
        if (videoAsset.HasAsset && language != null)
        {
            var posterGuid = videoAsset.GetPosterImageGuidForLanguage(language);
            if (posterGuid != Guid.Empty)
            {
                videoAsset.ThumbnailGuid = posterGuid;
            }
        }
        return Task.CompletedTask;
    }

    #endregion

    #region Media

    public IMarkerAsset<IAudioAsset> AudioAsset => audioAsset;

    public IMarkerAsset<IAsset> ImageAsset => imageAsset;

    public IMarkerAsset<IVideoAsset> VideoAsset => videoAsset;

    public bool HasAudio => audioAsset.HasAsset;

    public bool HasImage => imageAsset.HasAsset;

    public bool HasVideo => videoAsset.HasAsset;

    public bool HasMediaAsset() => HasAudio || HasImage || HasVideo;

    public bool HasMediaAsset(MediaSelectionType mediaType) => mediaType switch
    {
        MediaSelectionType.Audio => HasAudio,
        MediaSelectionType.Video => HasVideo,
        MediaSelectionType.Image => HasImage,
        _ => false
    };

    public Guid AudioClosedCaptionsGuid
    {
        get => audioAsset.ClosedCaptionsGuid;
        set => SetClosedCaptionsGuid(audioAsset, value);
    }

    public Guid VideoClosedCaptionsGuid
    {
        get => videoAsset.ClosedCaptionsGuid;
        set => SetClosedCaptionsGuid(videoAsset, value);
    }

    /// <summary>
    /// The playback volume of a marker's media; Medium when there is none.
    /// </summary>
    public static SoundVolume GetVolume<T>(IMarkerAsset<T> media) where T : IAsset =>
        media is { HasAsset: true } ? media.Volume.AsSoundVolume() : SoundVolume.Medium;

    public Task SetAudioAssetAsync(IAudioAsset audio, MediaSelectionSource selectionSource)
    {
        SetAsset(audioAsset, audio);
        return Task.CompletedTask;
    }

    public Task SetImageAssetAsync(IAsset image)
    {
        SetAsset(imageAsset, image);
        return Task.CompletedTask;
    }

    public Task SetVideoAssetAsync(IVideoAsset video)
    {
        SetAsset(videoAsset, video);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Sets (or, with null, removes) a media asset. A new asset starts with no captions, no poster
    /// and the medium volume, and is its own source asset.
    /// </summary>
    private void SetAsset<T>(MarkerAsset<T> media, T asset) where T : class, IAsset
    {
        using (var group = UndoManager?.BeginUndoGrouping(nameof(SetAsset)))
        {
            group?.Add(this);
            media.AssetGuid = asset?.Guid ?? Guid.Empty;
            media.SourceAssetGuid = asset?.Guid ?? Guid.Empty;
            media.ClosedCaptionsGuid = Guid.Empty;
            media.ThumbnailGuid = Guid.Empty;
            media.VolumeValue = MarkerMessageDataPanelMediaVolume.Medium;
            MakeDirty();
        }
    }

    public void SetClosedCaptionsGuid<T>(IMarkerAsset<T> media, Guid guid) where T : IMediaAsset
    {
        if (media is IMarkerAssetData data && data.ClosedCaptionsGuid != guid)
        {
            data.ClosedCaptionsGuid = guid;
            MakeDirty();
        }
    }

    public void SetSourceAssetGuid<T>(IMarkerAsset<T> media, Guid guid) where T : IMediaAsset
    {
        if (media is IMarkerAssetData data && data.SourceAssetGuid != guid)
        {
            data.SourceAssetGuid = guid;
            MakeDirty();
        }
    }

    public Task SetVolumeAsync<T>(IMarkerAsset<T> media, SoundVolume volume) where T : IMediaAsset
    {
        if (media is IMarkerAssetData data && data.VolumeValue != volume.AsMediaVolume())
        {
            data.VolumeValue = volume.AsMediaVolume();
            MakeDirty();
        }
        return Task.CompletedTask;
    }

    public override List<Guid> GetAssetGuids()
    {
        var guids = base.GetAssetGuids();
        foreach (var media in new IMarkerAssetData[] { audioAsset, imageAsset, videoAsset })
        {
            guids.AddRange(new[] { media.AssetGuid, media.SourceAssetGuid, media.ClosedCaptionsGuid, media.ThumbnailGuid }
                .Where(guid => guid != Guid.Empty));
        }
        return guids;
    }

    private void CreateAssets()
    {
        audioAsset = new MarkerAsset<IAudioAsset>(this);
        imageAsset = new MarkerAsset<IAsset>(this);
        videoAsset = new MarkerAsset<IVideoAsset>(this);
    }

    private IAsset FindAsset(Guid guid) => guid == Guid.Empty ? null : Project?.Assets?.FindAsset(guid);

    #endregion

    #region Closed captions

    IAsset IClosedCaptionedMedia<IClosedCaptionedAudio>.ClosedCaptionsAsset
    {
        get => FindAsset(audioAsset.ClosedCaptionsGuid);
        set => AudioClosedCaptionsGuid = value?.Guid ?? Guid.Empty;
    }

    CaptionableMediaAsset IClosedCaptionedMedia<IClosedCaptionedAudio>.CaptionableMediaAsset =>
        new CaptionableMediaAsset(audioAsset.PrimaryAsset);

    bool IClosedCaptionedMedia<IClosedCaptionedAudio>.SupportsImportedClosedCaptions => true;

    IAsset IClosedCaptionedMedia<IClosedCaptionedAudio>.GetShapeSpecificClosedCaptionsAsset() =>
        FindAsset(audioAsset.ClosedCaptionsGuid);

    void IClosedCaptionedMedia<IClosedCaptionedAudio>.ClearShapeSpecificClosedCaptionsStorage() =>
        AudioClosedCaptionsGuid = Guid.Empty;

    IAsset IClosedCaptionedMedia<IClosedCaptionedVideo>.ClosedCaptionsAsset
    {
        get => FindAsset(videoAsset.ClosedCaptionsGuid);
        set => VideoClosedCaptionsGuid = value?.Guid ?? Guid.Empty;
    }

    CaptionableMediaAsset IClosedCaptionedMedia<IClosedCaptionedVideo>.CaptionableMediaAsset =>
        new CaptionableMediaAsset(videoAsset.PrimaryAsset);

    bool IClosedCaptionedMedia<IClosedCaptionedVideo>.SupportsImportedClosedCaptions => true;

    IAsset IClosedCaptionedMedia<IClosedCaptionedVideo>.GetShapeSpecificClosedCaptionsAsset() =>
        FindAsset(videoAsset.ClosedCaptionsGuid);

    void IClosedCaptionedMedia<IClosedCaptionedVideo>.ClearShapeSpecificClosedCaptionsStorage() =>
        VideoClosedCaptionsGuid = Guid.Empty;

    #endregion

    #region Serialization

    public override XElement CreateXElement(IXWriter writer)
    {
        XElement xelement = base.CreateXElement(writer);

        if (!string.IsNullOrEmpty(markerDataJson))
        {
            xelement.Add(new XElement(MarkerDataElement, markerDataJson));
        }
        if (!accentColor.IsEmpty)
        {
            xelement.Add(accentColor.CreateXElement(writer, AccentColorElement));
        }
        if (!mediaAccentColor.IsEmpty)
        {
            xelement.Add(mediaAccentColor.CreateXElement(writer, MediaAccentColorElement));
        }
        xelement.Add(new XAttribute(UseCustomMediaAccentColorName, useCustomMediaAccentColor));
        xelement.Add(new XAttribute(ThemeInvertedName, themeInverted));
        xelement.Add(new XAttribute(IsNumberedName, isNumbered));
        xelement.Add(new XAttribute(NumberedIndexName, numberedIndex));
        xelement.Add(new XAttribute(NavigationOrderName, navigationOrder));
        if (button is IXElementCreator buttonCreator)
        {
            xelement.Add(new XElement(ButtonElement, buttonCreator.CreateXElement(writer)));
        }
        xelement.Add(audioAsset.CreateXElement(writer, AudioAssetElement));
        xelement.Add(imageAsset.CreateXElement(writer, ImageAssetElement));
        xelement.Add(videoAsset.CreateXElement(writer, VideoAssetElement));

        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        CreateAssets();

        markerDataJson = xelement.Element(MarkerDataElement)?.Value;
        deserializedMarkerData = null;
        if (xelement.Element(AccentColorElement) is { } accent)
        {
            accentColor = new ThemeColor(accent, context);
        }
        if (xelement.Element(MediaAccentColorElement) is { } mediaAccent)
        {
            mediaAccentColor = new ThemeColor(mediaAccent, context);
        }
        useCustomMediaAccentColor = (bool?)xelement.Attribute(UseCustomMediaAccentColorName) ?? false;
        themeInverted = (bool?)xelement.Attribute(ThemeInvertedName) ?? false;
        isNumbered = (bool?)xelement.Attribute(IsNumberedName) ?? false;
        numberedIndex = (int?)xelement.Attribute(NumberedIndexName) ?? 0;
        navigationOrder = (int?)xelement.Attribute(NavigationOrderName) ?? 0;
        if (xelement.Element(ButtonElement)?.Elements().FirstOrDefault() is { } buttonElement)
        {
            button = new ThreeSixtyDegreeMediaPanelButton(buttonElement, context);
        }
        audioAsset.ReadXElement(xelement.Element(AudioAssetElement));
        imageAsset.ReadXElement(xelement.Element(ImageAssetElement));
        videoAsset.ReadXElement(xelement.Element(VideoAssetElement));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue(MarkerDataElement, markerDataJson);
        info.AddValue(AccentColorElement, accentColor);
        info.AddValue(MediaAccentColorElement, mediaAccentColor);
        info.AddValue(UseCustomMediaAccentColorName, useCustomMediaAccentColor);
        info.AddValue(ThemeInvertedName, themeInverted);
        info.AddValue(IsNumberedName, isNumbered);
        info.AddValue(NumberedIndexName, numberedIndex);
        info.AddValue(NavigationOrderName, navigationOrder);
        info.AddValue(ButtonElement, button);
        info.AddValue(AudioAssetElement, audioAsset.ToXElement(AudioAssetElement).ToString(SaveOptions.DisableFormatting));
        info.AddValue(ImageAssetElement, imageAsset.ToXElement(ImageAssetElement).ToString(SaveOptions.DisableFormatting));
        info.AddValue(VideoAssetElement, videoAsset.ToXElement(VideoAssetElement).ToString(SaveOptions.DisableFormatting));
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (audioAsset == null)
        {
            CreateAssets();
        }

        if (entry.GetValue(MarkerDataElement, out string json))
        {
            markerDataJson = json;
            deserializedMarkerData = null;
            return true;
        }
        if (entry.GetValue(AccentColorElement, out ThemeColor accent))
        {
            accentColor = accent;
            return true;
        }
        if (entry.GetValue(MediaAccentColorElement, out ThemeColor mediaAccent))
        {
            mediaAccentColor = mediaAccent;
            return true;
        }
        if (entry.GetValue(UseCustomMediaAccentColorName, out bool useCustom))
        {
            useCustomMediaAccentColor = useCustom;
            return true;
        }
        if (entry.GetValue(ThemeInvertedName, out bool inverted))
        {
            themeInverted = inverted;
            return true;
        }
        if (entry.GetValue(IsNumberedName, out bool numbered))
        {
            isNumbered = numbered;
            return true;
        }
        if (entry.GetValue(NumberedIndexName, out int index))
        {
            numberedIndex = index;
            return true;
        }
        if (entry.GetValue(NavigationOrderName, out int order))
        {
            navigationOrder = order;
            return true;
        }
        if (entry.GetValue(ButtonElement, out IThreeSixtyDegreeMediaPanelButton panelButton))
        {
            button = panelButton;
            return true;
        }
        if (entry.GetValue(AudioAssetElement, out string audio))
        {
            audioAsset.ReadXElement(XElement.Parse(audio));
            return true;
        }
        if (entry.GetValue(ImageAssetElement, out string image))
        {
            imageAsset.ReadXElement(XElement.Parse(image));
            return true;
        }
        if (entry.GetValue(VideoAssetElement, out string video))
        {
            videoAsset.ReadXElement(XElement.Parse(video));
            return true;
        }

        return base.SetObjectData(entry, c, context);
    }

    #endregion

    /// <summary>
    /// The settable state of a marker's media, whatever its asset type.
    /// </summary>
    private interface IMarkerAssetData
    {
        Guid AssetGuid { get; set; }
        Guid SourceAssetGuid { get; set; }
        Guid ClosedCaptionsGuid { get; set; }
        Guid ThumbnailGuid { get; set; }
        MarkerMessageDataPanelMediaVolume VolumeValue { get; set; }
    }

    /// <summary>
    /// One of a marker's media: the asset (found by its guid in the project's assets), the asset it
    /// was made from, its captions, its poster, its volume, and its alt text and description with a
    /// text for each further language.
    /// </summary>
    public sealed class MarkerAsset<T> : IMarkerAsset<T>, IMarkerMediaAsset, IMarkerAssetData where T : class, IAsset
    {
        private const string GuidName = "guid";
        private const string SourceGuidName = "sourceGuid";
        private const string ClosedCaptionsGuidName = "ccGuid";
        private const string ThumbnailGuidName = "thumbnailGuid";
        private const string VolumeName = "volume";
        private const string AltTextName = "altText";
        private const string MediaDescriptionName = "mediaDescription";
        private const string LanguageName = "lang";

        private readonly ThreeSixtyDegreeMediaMarker owner;
        private readonly Dictionary<string, string> altTexts = new();
        private readonly Dictionary<string, string> mediaDescriptions = new();

        internal MarkerAsset(ThreeSixtyDegreeMediaMarker owner)
        {
            this.owner = owner;
        }

        internal MarkerAsset(ThreeSixtyDegreeMediaMarker owner, MarkerAsset<T> other) : this(owner)
        {
            AssetGuid = other.AssetGuid;
            SourceAssetGuid = other.SourceAssetGuid;
            ClosedCaptionsGuid = other.ClosedCaptionsGuid;
            ThumbnailGuid = other.ThumbnailGuid;
            VolumeValue = other.VolumeValue;
            AltText = other.AltText;
            MediaDescription = other.MediaDescription;
            foreach (var pair in other.altTexts)
            {
                altTexts[pair.Key] = pair.Value;
            }
            foreach (var pair in other.mediaDescriptions)
            {
                mediaDescriptions[pair.Key] = pair.Value;
            }
        }

        public Guid AssetGuid { get; set; }

        public Guid SourceAssetGuid { get; set; }

        public Guid ClosedCaptionsGuid { get; set; }

        public Guid ThumbnailGuid { get; set; }

        public MarkerMessageDataPanelMediaVolume VolumeValue { get; set; } = MarkerMessageDataPanelMediaVolume.Medium;

        public Guid Guid => AssetGuid;

        public bool HasAsset => AssetGuid != Guid.Empty && Asset != null;

        public T Asset => owner.FindAsset(AssetGuid) as T;

        /// <summary>
        /// The asset the media was made from (the local language's), or the asset itself.
        /// </summary>
        public T PrimaryAsset => owner.FindAsset(SourceAssetGuid) as T ?? Asset;

        IAsset IMarkerMediaAsset.Asset => Asset;

        public MarkerMessageDataPanelMediaVolume Volume => VolumeValue;

        public string AltText { get; set; }

        public string MediaDescription { get; set; }

        public Guid GetPosterImageGuidForLanguage(ILanguage language) => ThumbnailGuid;

        public string GetAltTextForLanguage(ILanguage language) => GetForLanguage(altTexts, AltText, language);

        public void SetAltTextForLanguage(ILanguage language, string value) =>
            AltText = SetForLanguage(altTexts, AltText, language, value);

        public string GetMediaDescriptionForLanguage(ILanguage language) =>
            GetForLanguage(mediaDescriptions, MediaDescription, language);

        public void SetMediaDescriptionForLanguage(ILanguage language, string value) =>
            MediaDescription = SetForLanguage(mediaDescriptions, MediaDescription, language, value);

        private bool IsPrimary(ILanguage language) =>
            language == null || Equals(language.Name, owner.Project?.Languages?.PrimaryLanguage?.Name);

        /// <summary>
        /// The primary language's text is the main one; another language falls back to it when
        /// it has no text of its own.
        /// </summary>
        private string GetForLanguage(Dictionary<string, string> variants, string primary, ILanguage language) =>
            IsPrimary(language) || !variants.TryGetValue(language.Name, out var text) ? primary : text;

        private string SetForLanguage(Dictionary<string, string> variants, string primary, ILanguage language, string value)
        {
            if (IsPrimary(language))
            {
                return value;
            }
            variants[language.Name] = value;
            return primary;
        }

        public IEnumerable<ITranslationTextUnit> GetTranslationTextItems(IThreeSixtyDegreeMediaMarker marker,
            string assetTypeName,
            string altText, string altTextDescription,
            string mediaDescription,
            string mediaDescriptionDescription,
            TranslationTarget translationTarget)
        {
            if (!HasAsset)
            {
                yield break;
            }
            var parentId = marker.UniqueKey + "." + assetTypeName;
            if (!string.IsNullOrEmpty(altText))
            {
                var unit = TranslatableStringFactory.Create(this, parentId, nameof(AltText), altText,
                    marker.DisplayName, altTextDescription, translationTarget);
                if (unit != null)
                {
                    yield return unit;
                }
            }
            if (!string.IsNullOrEmpty(mediaDescription))
            {
                var unit = TranslatableStringFactory.Create(this, parentId, nameof(MediaDescription), mediaDescription,
                    marker.DisplayName, mediaDescriptionDescription, translationTarget);
                if (unit != null)
                {
                    yield return unit;
                }
            }
        }

        internal XElement CreateXElement(IXWriter writer, XName name)
        {
            var xelement = ToXElement(name);
            // The assets are written by the project; the marker's XML only refers to them.
            foreach (var guid in new[] { AssetGuid, SourceAssetGuid, ClosedCaptionsGuid, ThumbnailGuid }.Where(g => g != Guid.Empty))
            {
                writer?.AddMediaReference(guid);
            }
            return xelement;
        }

        internal XElement ToXElement(XName name)
        {
            var xelement = new XElement(name,
                new XAttribute(GuidName, AssetGuid),
                new XAttribute(SourceGuidName, SourceAssetGuid),
                new XAttribute(ClosedCaptionsGuidName, ClosedCaptionsGuid),
                new XAttribute(ThumbnailGuidName, ThumbnailGuid),
                new XAttribute(VolumeName, VolumeValue));
            AddTexts(xelement, AltTextName, AltText, altTexts);
            AddTexts(xelement, MediaDescriptionName, MediaDescription, mediaDescriptions);
            return xelement;
        }

        private static void AddTexts(XElement xelement, XName name, string primary, Dictionary<string, string> variants)
        {
            if (primary != null)
            {
                xelement.Add(new XElement(name, primary));
            }
            foreach (var pair in variants)
            {
                xelement.Add(new XElement(name, new XAttribute(LanguageName, pair.Key), pair.Value));
            }
        }

        internal void ReadXElement(XElement xelement)
        {
            if (xelement == null)
            {
                return;
            }
            AssetGuid = (Guid?)xelement.Attribute(GuidName) ?? Guid.Empty;
            SourceAssetGuid = (Guid?)xelement.Attribute(SourceGuidName) ?? Guid.Empty;
            ClosedCaptionsGuid = (Guid?)xelement.Attribute(ClosedCaptionsGuidName) ?? Guid.Empty;
            ThumbnailGuid = (Guid?)xelement.Attribute(ThumbnailGuidName) ?? Guid.Empty;
            VolumeValue = Enum.TryParse((string)xelement.Attribute(VolumeName), out MarkerMessageDataPanelMediaVolume volume)
                ? volume
                : MarkerMessageDataPanelMediaVolume.Medium;
            AltText = ReadTexts(xelement, AltTextName, altTexts);
            MediaDescription = ReadTexts(xelement, MediaDescriptionName, mediaDescriptions);
        }

        private static string ReadTexts(XElement xelement, XName name, Dictionary<string, string> variants)
        {
            variants.Clear();
            string primary = null;
            foreach (var element in xelement.Elements(name))
            {
                if ((string)element.Attribute(LanguageName) is { } language)
                {
                    variants[language] = element.Value;
                }
                else
                {
                    primary = element.Value;
                }
            }
            return primary;
        }
    }
}
