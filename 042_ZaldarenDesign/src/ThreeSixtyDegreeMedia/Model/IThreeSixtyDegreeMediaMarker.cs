using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Theme;
using Zaldaren.Translation;
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Represents a marker placed on three-sixty-degree media.
/// Shape members come from <see cref="IShape"/>.
/// </summary>
public interface IThreeSixtyDegreeMediaMarker : IShape, IClosedCaptionedAudio, IClosedCaptionedVideo
{
    /// <summary>Raised when the <see cref="MarkerType"/> changes.</summary>
    event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<MarkerType>> MarkerTypeChanged;

    /// <summary>Gets or sets the accent color of the marker.</summary>
    ThemeColor AccentColor { get; set; }

    /// <summary>Gets the slide that this marker belongs to.</summary>
    IThreeSixtyDegreeMediaBackingSlide BackingSlide { get; }

    /// <summary>Gets or sets the panel button attached to this marker.</summary>
    IThreeSixtyDegreeMediaPanelButton Button { get; set; }

    /// <summary>Gets a value indicating whether this marker has an audio asset.</summary>
    bool HasAudio { get; }

    /// <summary>Gets a value indicating whether this marker has hotspot hint text.</summary>
    bool HasHotspotHint { get; }

    /// <summary>Gets a value indicating whether this marker has a panel.</summary>
    bool HasPanel { get; }

    /// <summary>Gets a value indicating whether this marker has tooltip text.</summary>
    bool HasTooltip { get; }

    /// <summary>Gets a value indicating whether this marker has a video asset.</summary>
    bool HasVideo { get; }

    /// <summary>Gets a value indicating whether this marker has an image asset.</summary>
    bool HasImage { get; }

    /// <summary>Gets the SVG data URL for the current icon.</summary>
    string IconSvgDataUrl { get; }

    /// <summary>Gets or sets a value indicating whether the marker icon is numbered.</summary>
    bool IsNumbered { get; set; }

    /// <summary>Gets the message data of the marker.</summary>
    MarkerMessageData MarkerData { get; }

    /// <summary>Gets or sets the JSON string that stores the marker's data.</summary>
    string MarkerDataJson { get; set; }

    /// <summary>Gets the identifier of this marker.</summary>
    string MarkerId { get; }

    /// <summary>Gets the marker type (<see cref="ThreeSixtyDegreeMedia.Model.MarkerType.Normal"/> or <see cref="ThreeSixtyDegreeMedia.Model.MarkerType.Hotspot"/>).</summary>
    MarkerType MarkerType { get; }

    /// <summary>Gets or sets the accent color applied to media content.</summary>
    ThemeColor MediaAccentColor { get; set; }

    /// <summary>Gets or sets the order used when navigating between markers.</summary>
    int NavigationOrder { get; set; }

    /// <summary>Gets or sets the number shown on a numbered icon.</summary>
    int NumberedIndex { get; set; }

    /// <summary>Gets or sets a value indicating whether the theme is inverted for this marker.</summary>
    bool ThemeInverted { get; set; }

    /// <summary>Gets or sets a value indicating whether this marker is untracked.</summary>
    bool Untracked { get; set; }

    /// <summary>Gets or sets a value indicating whether a custom media accent color is used.</summary>
    bool UseCustomMediaAccentColor { get; set; }

    /// <summary>Gets the audio asset associated with this marker.</summary>
    IMarkerAsset<IAudioAsset> AudioAsset { get; }

    /// <summary>Gets the image asset associated with this marker.</summary>
    IMarkerAsset<IAsset> ImageAsset { get; }

    /// <summary>Gets the video asset associated with this marker.</summary>
    IMarkerAsset<IVideoAsset> VideoAsset { get; }

    /// <summary>Gets or sets the GUID of the closed captions of the audio asset.</summary>
    Guid AudioClosedCaptionsGuid { get; set; }

    /// <summary>Gets or sets the GUID of the closed captions of the video asset.</summary>
    Guid VideoClosedCaptionsGuid { get; set; }

    /// <summary>
    /// Returns the marker JSON updated for pasting into <paramref name="targetBackingSlide"/>.
    /// </summary>
    string GetUpdatedMarkerJsonForPaste(ThreeSixtyDegreeMediaMarkerColorService colorService, IThemeFonts themeFonts, IThreeSixtyDegreeMediaBackingSlide targetBackingSlide);

    /// <summary>
    /// Returns the marker JSON updated from the shape data, optionally for <paramref name="language"/>.
    /// </summary>
    string GetUpdatedMarkerJsonFromShapeData(ThreeSixtyDegreeMediaMarkerColorService colorService, IThemeFonts themeFonts, ILanguage language = null);

    /// <summary>Returns <c>true</c> when this marker has a media asset.</summary>
    bool HasMediaAsset();

    /// <summary>Returns <c>true</c> when this marker has a media asset of the specified <paramref name="mediaType"/>.</summary>
    bool HasMediaAsset(MediaSelectionType mediaType);

    /// <summary>
    /// Connects this marker to its slide and sets its initial state.
    /// </summary>
    /// <param name="slide">The slide that owns this marker.</param>
    /// <param name="initialMarkerDataJson">Initial marker data JSON.</param>
    /// <param name="initialAccentColor">Initial accent color.</param>
    /// <param name="initialNumberedIndex">Initial numbered index.</param>
    void Initialize(ISlideBase slide, string initialMarkerDataJson, ThemeColor initialAccentColor, int initialNumberedIndex);

    /// <summary>
    /// Persists the changes of a text element to <see cref="MarkerDataJson"/>.
    /// </summary>
    void PersistTextElementChanges(IThreeSixtyDegreeMediaMarkerTextElement textElement);

    /// <summary>Sets an audio asset on this marker.</summary>
    Task SetAudioAssetAsync(IAudioAsset audio, MediaSelectionSource selectionSource);

    /// <summary>Sets the closed captions guid on <paramref name="media"/>.</summary>
    void SetClosedCaptionsGuid<T>(IMarkerAsset<T> media, Guid guid) where T : IMediaAsset;

    /// <summary>Sets the marker type.</summary>
    void SetNewMarkerType(MarkerType newMarkerType);

    /// <summary>Sets an image asset on this marker.</summary>
    Task SetImageAssetAsync(IAsset image);

    /// <summary>Sets the source asset guid on <paramref name="media"/>.</summary>
    void SetSourceAssetGuid<T>(IMarkerAsset<T> media, Guid guid) where T : IMediaAsset;

    /// <summary>Sets a video asset on this marker.</summary>
    Task SetVideoAssetAsync(IVideoAsset video);

    /// <summary>Sets the playback volume on <paramref name="media"/>.</summary>
    Task SetVolumeAsync<T>(IMarkerAsset<T> media, SoundVolume volume) where T : IMediaAsset;
}
