/*
 * Hidden slide that holds the marker shapes of one 360-degree image shape and connects them to the
 * editor UI and to publishing. Root slide, scene and layer status come from the owning image
 * shape's slide, and this slide's own base values are used only while no image shape is set.
 * Adding or removing markers raises CollectionChanged, and the Notify methods pass selection and
 * data changes to listeners. Marker state moves to and from the editor as a dictionary of JSON
 * strings keyed by marker id. At publish time GetMarkerPublishData walks the markers in navigation
 * order and uses the static helpers at the end to build player marker objects, trigger events and
 * image, video, audio and icon assets.
 */
using System.Collections.Specialized;
using Zaldaren.Analytics;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.Media;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.Video;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms.Publishing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Localization.Analytics;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Action = Zaldaren.Design.Triggers.Action;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// A hidden backing sub-slide that contains all 360 marker shapes for a single 3D image.
/// </summary>
[Serializable]
public class ThreeSixtyDegreeMediaBackingSlide : Slide, IThreeSixtyDegreeMediaBackingSlide
{
    #region Properties

    /// <summary>
    /// XML element name returned by XName; the new modifier hides the base Slide constant of the
    /// same name.
    /// </summary>
    public new const string LocalName = "threeSixtyDegMediaBackingSld";

    /// <summary>
    /// Gets the root slide.
    /// </summary>
    public override ISlide RootSlide =>
        ImageShape?.Slide?.RootSlide ?? base.RootSlide;

    /// <summary>
    /// Gets the scene.
    /// </summary>
    public override IScene Scene =>
        ImageShape?.Slide?.RootSlide?.Scene ?? base.Scene;

    /// <summary>
    /// Gets whether this slide is a layer.
    /// </summary>
    public override bool IsLayer => ImageShape?.Slide.IsLayer ?? false;

    /// <summary>
    /// Gets the selected shapes on this slide.
    /// </summary>
    public override IReadOnlyList<IShape> SelectedShapes
    {
        get
        {
            // The selection comes from the shared formatter context, not from this slide's own
            // shapes, so it follows whatever marker the editor currently has active.
            var marker = FormatterContext.ThreeSixtyDegreeMediaMarker;
            if (marker == null)
            {
                // With no marker in the context the result is empty, even if a panel button is
                // set.
                return Enumerable.Empty<IShape>().ToList();
            }

            // When a panel button is set it takes the place of the marker, so the list always
            // holds exactly one shape.
            return new List<IShape> { (IShape)FormatterContext.ThreeSixtyDegreeMediaPanelButton ?? marker };
        }
    }

    /// <summary>
    /// Gets or sets the 360 image marker backing the backing slide.
    /// </summary>
    public IThreeSixtyDegreeImageShape ImageShape { get; set; }

    /// <summary>
    /// Gets or sets the slide's guid.
    /// </summary>
    public override Guid Guid
    {
        get => base.Guid;
        set
        {
            // The base value is stored first, so ResetGuids runs after the new Guid is in place;
            // it runs on every assignment, including one that repeats the current value.
            base.Guid = value;
            ResetGuids(this);
        }
    }

    /// <summary>
    /// Gets the count of 360 markers.
    /// </summary>
    public int MarkerCount => Shapes.OfType<IThreeSixtyDegreeMediaMarker>().Count();

    /// <summary>
    /// Gets the XName of the slide node.
    /// </summary>
    protected override XName XName => LocalName;

    /// <summary>
    /// Gets the name of the slide.
    /// </summary>
    public override string Name
    {
        // The name always mirrors the owning image shape's display name.
        get => ImageShape.DisplayName;
        // Assignments are discarded, so renaming this slide has no effect and the image shape
        // stays the only source of the name.
        set { }
    }

    /// <summary>
    /// Gets this slide's default name.
    /// </summary>
    protected override string DefaultName => ImageShape.GetDefaultTypeName();

    /// <summary>
    /// Gets whether the name attribute of the project is translated in non primary languages.
    /// </summary>
    protected override bool TranslationIncludeName => false;

    /// <summary>
    /// Gets whether this trigger should use the trigger event default.
    /// </summary>
    public override bool UseDefaultTriggerEvent => true;

    /// <summary>
    /// Gets the default trigger event.
    /// </summary>
    public override string DefaultTriggerEvent => "OnClick";

    /// <summary>
    /// Gets or sets whether the slide has a previous button.
    /// </summary>
    public override bool HasPreviousButton { get => false; set { } }

    /// <summary>
    /// Gets or sets whether this slide has gesture.
    /// </summary>
    public override bool HasPreviousGesture { get => false; set { } }

    /// <summary>
    /// Gets or sets whether this slide has next button.
    /// </summary>
    public override bool HasNextButton { get => false; set { } }

    /// <summary>
    /// Gets or sets whether this slide has gesture.
    /// </summary>
    public override bool HasNextGesture { get => false; set { } }

    /// <summary>
    /// Gets or sets whether the slide has a submit button.
    /// </summary>
    public override bool HasSubmitButton { get => false; set { } }

    #endregion

    /// <summary>
    /// Computed once when the type is initialized: nine actions taken from TriggerActions.Items,
    /// keeping their order there. GetSupportedActions returns this same list instance to every
    /// caller.
    /// </summary>
    internal static readonly List<TriggerAction> SupportedTriggerActions = TriggerActions.Items.Where(i =>
        // IShowable
        i.Action == Action.adjustVar ||
        i.Action == Action.executeJavaScript ||
        i.Action == Action.SendXApiStatement ||

        // IShowSubSlideSceneable
        i.Action == Action.hideSubSlide ||
        i.Action == Action.showSubSlide ||
        i.Action == Action.jumpToScene ||
        i.Action == Action.jumpToSlide ||
        i.Action == Action.LightboxSlide ||
        i.Action == Action.jumpToFileUrl).ToList();

    /// <summary>
    /// Only the OnClick event is offered, which matches DefaultTriggerEvent, so marker triggers can
    /// fire only on a click.
    /// </summary>
    private static readonly List<TriggerEvent> SupportedTriggerEvents = TriggerEvents.Events.Where(e => e.Id == "OnClick").ToList();

    /// <summary>
    /// Collection changed.
    /// </summary>
    public event NotifyCollectionChangedEventHandler CollectionChanged;
    /// <summary>
    /// The selected marker in the parent image changed.
    /// </summary>
    public event EventHandler<MarkerSelectedEventArgs> SelectedMarkerChanged;

    /// <summary>
    /// A marker's marker data was changed and the supporting UI needs to be informed.
    /// </summary>
    public event EventHandler<MarkerUpdatedEventArgs> MarkerUpdated;

    /// <summary>
    /// Initializes a new instance of the <see cref="Slide"/> class.
    /// </summary>
    /// <param name="other">The copy other.</param>
    /// <param name="copyOptions">The copy options.</param>
    public ThreeSixtyDegreeMediaBackingSlide(ThreeSixtyDegreeMediaBackingSlide other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Slide"/> class.
    /// </summary>
    /// <param name="info">The info.</param>
    /// <param name="context">The context.</param>
    protected ThreeSixtyDegreeMediaBackingSlide(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    internal ThreeSixtyDegreeMediaBackingSlide(IThreeSixtyDegreeImageShape imageShape)
    {
        // The image shape is set before the shapes collection is prepared, so RootSlide and Scene
        // already resolve through the image when markers are added.
        ImageShape = imageShape;
        // A slide built this way starts with an empty, ready shapes collection, so AddMarker can
        // be called right away.
        EnsureShapesCollectionInitialized();
    }

    /// <summary>
    /// pCtor.
    /// </summary>
    /// <param name="xelement"></param>
    /// <param name="context"></param>
    /// <param name="imageShape"></param>
    public ThreeSixtyDegreeMediaBackingSlide(XElement xelement, IXContext context, IThreeSixtyDegreeImageShape imageShape) : base(xelement, context)
    {
        // ImageShape is set only after the base constructor has read the element, so while the
        // base constructor runs, RootSlide and Scene return their base values and IsLayer returns
        // false.
        ImageShape = imageShape;
    }

    /// <summary>
    /// Notifies the slide updated marker UI of which current marker has been updated 
    /// </summary>
    /// <param name="marker"></param>
    public void NotifySelectedMarkerChanged(IThreeSixtyDegreeMediaMarker marker, ulong selectionReason)
    {
        // Only ShapeSelectionReason.Trigger maps to TriggerSelected; any other reason value,
        // including zero, is reported as a UI selection.
        var reason = selectionReason == ShapeSelectionReason.Trigger ? MarkerSelectionReason.TriggerSelected : MarkerSelectionReason.UI;
        // The target-typed new builds the MarkerSelectedEventArgs for the marker and its mapped
        // reason; nothing is raised when no handler is attached.
        SelectedMarkerChanged?.Invoke(this, new(marker, reason));
    }

    public void NotifyMarkerUpdated(MarkerMessageData markerData)
    {
        // Passes the updated marker message data to UI listeners; the shape itself is not changed
        // here.
        MarkerUpdated?.Invoke(this, new(markerData));
    }

    #region Public methods

    /// <summary>
    /// A lazy filter over Shapes, so each enumeration reads the current shapes again and skips any
    /// shape that is not a marker.
    /// </summary>
    public IEnumerable<IThreeSixtyDegreeMediaMarker> FindThreeSixtyDegreeMediaMarkers() =>
        Shapes.OfType<IThreeSixtyDegreeMediaMarker>();

    public override void OnShapeAdded(ShapeEventArgs e)
    {
        base.OnShapeAdded(e);

        // Raised after the base handling, with only the marker shapes from the event; if no
        // markers were added the event still fires with an empty list.
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, e.Shapes.OfType<IThreeSixtyDegreeMediaMarker>().ToList()));
    }

    public override void OnShapeRemoved(ShapeEventArgs e)
    {
        base.OnShapeRemoved(e);

        // Mirrors OnShapeAdded with a Remove action, again listing only the removed marker shapes.
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, e.Shapes.OfType<IThreeSixtyDegreeMediaMarker>().ToList()));
    }

    public override List<Guid> GetAssetGuids()
    {
        var guids = base.GetAssetGuids();

        // Each marker's asset guids are appended to the base list in marker order; a guid that
        // several markers share appears once per marker.
        guids.AddRange(FindThreeSixtyDegreeMediaMarkers().SelectMany(marker => marker.GetAssetGuids()));

        return guids;
    }

    public void SetLocalizableTranslationUnits(LocalizationAnalytics.LocalizableTranslationUnits units)
    {
        // Passes the same units object to every marker so that each one adds its own localizable
        // text.
        foreach (var marker in FindThreeSixtyDegreeMediaMarkers())
        {
            marker.SetLocalizableTranslationUnits(units);
        }
    }

    protected override IEnumerable<ITranslationTextUnit> TranslationItemsForTarget(TranslationTarget target, Translation.ILanguage language)
    {
        // The base implementation is not called, so only marker text is offered for translation;
        // Cast requires every marker to implement ITranslationItemsProvider.
        return FindThreeSixtyDegreeMediaMarkers().Cast<ITranslationItemsProvider>()
            .SelectMany(m => m.GetTranslationTextItemsForTarget(target, language));
    }

    /// <summary>
    /// A null id gives null without scanning; if several markers share an id, the first one in
    /// Shapes order is returned.
    /// </summary>
    public IThreeSixtyDegreeMediaMarker FindThreeSixtyDegreeMediaMarker(string markerId) =>
        markerId != null ? FindThreeSixtyDegreeMediaMarkers().FirstOrDefault(m => m.MarkerId == markerId) : null;

    /// <summary>
    /// Uses the default accent color, the dark theme and numbered index 0.
    /// </summary>
    internal void AddMarker(string markerDataJson) =>
        AddMarker(markerDataJson, ThreeSixtyDegreeMediaMarkerColorService.DefaultAccentColor, ThreeSixtyDegreeMediaMarkerTheme.Dark, 0);

    /// <summary>
    /// The factory creates the shape and runs the initializer on it with this slide, the JSON, the
    /// accent color and the numbered index.
    /// </summary>
    public void AddMarker(string markerDataJson, ThemeColor accentColor, ThreeSixtyDegreeMediaMarkerTheme theme, int numberedIndex = 0) =>
        ShapeFactory.CreateShape<IThreeSixtyDegreeMediaMarker>(shape => shape.Initialize(this, markerDataJson, accentColor, numberedIndex));

    public void UpdateMarker(string markerDataJson)
    {
        // The marker id is read out of the JSON itself, and the JSON is then stored on that marker
        // exactly as given, without the parse and reserialize step used in
        // UpdateMarkerDataFromJson.
        FindThreeSixtyDegreeMediaMarker(ThreeSixtyDegreeMediaMarker.FindIdFromMarkerDataJson(markerDataJson)).MarkerDataJson = markerDataJson;
    }

    public void DeleteMarker(string markerId)
    {
        // The list wraps the single marker so the same list can be passed to both the removing and
        // the removed notification.
        var shape = FindThreeSixtyDegreeMediaMarker(markerId);
        var removedShapes = new List<IShape> { shape };

        // Listeners hear about the removal before any delete work starts.
        NotifyShapeRemoving(removedShapes);

        /* Notify deleting - we dont need to notify deleting because there are sub shapes UI is doing
         *  wierd things because it gets the shape form the shape finder to try and delete
         */
        BeginShapeDelete();
        // The delete runs between BeginShapeDelete and EndShapeDelete, which frame the shape
        // deletion.
        try
        {
            shape.Delete(DeleteReason.UserRequested);
        }
        finally
        {
            // Both calls sit in finally, so the delete bracket is closed and the removal is
            // reported even if Delete throws.
            EndShapeDelete();
            NotifyShapeRemoved(removedShapes);
        }
    }

    public IDictionary<string, string> GetMarkerDataJsonDictionary()
    {
        // Colors resolve against the image shape's slide theme, not this hidden slide's own theme.
        var colorService = new ThreeSixtyDegreeMediaMarkerColorService(ImageShape.Slide.ThemeColors);
        var themeFonts = ProjectProvider.CurrentThemeFonts;
        // The editor JSON is built for the display language; the publish path uses the publish
        // language instead.
        var language = ProjectProvider.Current.Languages.DisplayLanguage;
        // The dictionary is keyed by marker id, which is the same shape UpdateMarkerDataFromJson
        // accepts back; ToDictionary throws if two markers share an id.
        return FindThreeSixtyDegreeMediaMarkers()
            .ToList()
            .ToDictionary(
                    s => s.MarkerId,
                    s => s.GetUpdatedMarkerJsonFromShapeData(colorService, themeFonts, language));
    }

    public (IEnumerable<bwThreeSixtyMediaMarker> markers, IEnumerable<bwEvent> events, IEnumerable<bwAssetBase> assets) GetMarkerPublishData(
        IPlayerService service,
        bwThreeSixtyImage imageStageObject,
        Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide)
    {
        // Despite its name, this collects the asset objects that are returned as the third element
        // of the tuple.
        var assetIds = new List<bwAssetBase>();
        var assetLib = bwContent.AssetLib;
        var colorService = new ThreeSixtyDegreeMediaMarkerColorService(ImageShape.Slide.ThemeColors);
        var themeFonts = ProjectProvider.CurrentThemeFonts;

        var markerMessages = new List<MarkerMessageData>();
        var triggerEvents = new List<bwEvent>();
        // Set only when publishing one language into its own folder and that language is
        // translated; in any other case it is null and default texts are used. For combined output
        // it is always null, and per-language text travels in separately built language
        // references.
        var publishLanguage = service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder &&
                              Project.Languages.IsTranslated(service.PublishSettings.Language)
            ? service.PublishSettings.Language
            : null;

        // Markers are processed in navigation order, so the returned markers keep that order.
        foreach (var markerShape in FindThreeSixtyDegreeMediaMarkers().OrderBy(m => m.NavigationOrder))
        {
            // Each marker's JSON is regenerated from its shape data for the publish language
            // before it is parsed into a message.
            var markerMsgJson = markerShape.GetUpdatedMarkerJsonFromShapeData(colorService, themeFonts,
                service.PublishSettings.Language);

            var markerData =
                ThreeSixtyDegreeMediaEditorMessageData<MarkerMessageData>.FromJson(markerMsgJson);
            // The name, tracking flag and text-library key are always taken from the shape and
            // overwrite what the JSON held.
            markerData.Props.Name = markerShape.DisplayName;

            // apply the value for shape - untracked will overide this
            markerData.Props.Untracked = markerShape.Untracked;

            markerData.Props.TextLibItemId = markerShape.UniqueKey;

            EditorApi.EditorVars editorVarsData = null;
            if (markerData.Props?.EditorVars is not null)
            {
                // The editor vars are parsed into a typed object so their crop rectangle can be
                // used for image publishing below.
                editorVarsData = ThreeSixtyDegreeMediaEditorMessageData<EditorApi.EditorVars>.FromJson(
                    markerData.Props?.EditorVars);
                // The editor-only vars are then cleared so they are not serialized into the
                // published marker.
                markerData.Props.EditorVars = null;
            }

            // A panel is published only when one is present and HasPanel is true; otherwise it is
            // removed from the message in the else branch.
            if (markerData.Props?.Panel is MarkerMessageDataPanel panel && (markerData.Props.HasPanel ?? false))
            {
                // for the body we are only ever going to reference a translation item so we are just predefining the localized text
                MarkerPanelElementPublisher.PrepareForPublish(service, panel.Title, slide,
                    lang => panel.TitleVariants.TryGetValue(lang.Name, out var variant) ? variant.InnerHtml : panel.Title.InnerHtml);
                // The body gets the same per-language treatment as the title, falling back to the
                // default body HTML for a language that has no variant.
                MarkerPanelElementPublisher.PrepareForPublish(service, panel.Body, slide,
                    lang => panel.BodyVariants.TryGetValue(lang.Name, out var variant) ? variant.InnerHtml : panel.Body.InnerHtml);

                if (panel.Button is not null)
                {
                    // The button body is prepared only when the panel has a button.
                    MarkerPanelElementPublisher.PrepareForPublish(service, panel.Button.Body, slide,
                        lang => panel.Button.BodyVariants.TryGetValue(lang.Name, out var variant) ? variant.InnerHtml : panel.Button.Body.InnerHtml);

                    // Plain alt text comes from the shape's button, for the single publish
                    // language when one applies and otherwise its default.
                    panel.Button.AltText = publishLanguage is null
                        ? markerShape.Button?.AltText
                        : markerShape.Button?.GetAltTextForLanguage(publishLanguage);

                    if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                    {
                        // Combined output also carries a reference that holds the encoded alt text
                        // for every language.
                        panel.Button.AltTextRef = Design.Publish.LanguageReferenceHelper.CreateLanguageTextReference(service, slide.Slide,
                            lang => Bridgewater.JsonUtils.EncodeVarText(markerShape.Button?.GetAltTextForLanguage(lang)));
                    }
                }

                // create the media and associated bw assets
                panel.Media = new();

                // The marker's image asset is used only when one is attached.
                var markerImageAsset = markerShape.ImageAsset;
                if (markerImageAsset.HasAsset)
                {
                    // Alt text and media description are taken for the publish language when one
                    // applies, and otherwise the defaults are used.
                    var markerAssetAltText = publishLanguage is not null
                        ? markerImageAsset.GetAltTextForLanguage(publishLanguage)
                        : markerImageAsset.AltText;
                    var markerAssetMediaDescription = publishLanguage is not null
                        ? markerImageAsset.GetMediaDescriptionForLanguage(publishLanguage)
                        : markerImageAsset.MediaDescription;
                    bwLanguageTextReference imgAltRef = null;
                    bwLanguageTextReference imgMediaDescRef = null;
                    // Only combined output builds per-language references; otherwise both stay
                    // null.
                    if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                    {
                        imgAltRef = Design.Publish.LanguageReferenceHelper.CreateLanguageTextReference(service, slide.Slide,
                            lang => Bridgewater.JsonUtils.EncodeVarText(markerImageAsset.GetAltTextForLanguage(lang)));
                        imgMediaDescRef = Design.Publish.LanguageReferenceHelper.CreateLanguageTextReference(service, slide.Slide,
                            lang => Bridgewater.JsonUtils.EncodeVarText(markerImageAsset.GetMediaDescriptionForLanguage(lang)));
                    }

                    // The image is published with picture fill and with any crop rectangle from
                    // the editor vars, then added to the asset library.
                    var imageAssetId = AddImageAsset(service, slide, assetLib, panel, editorVarsData, markerImageAsset.Asset,
                        Appearance.PictureFill, DrawingTheme);

                    // A blank marker alt text or description falls back to the text stored on the
                    // underlying asset.
                    panel.Media[MarkerMessageDataPanelMediaType.Image.StringValue()] = new MarkerMessageDataPanelMedia
                    {
                        AssetId = imageAssetId.Index,
                        AltText = string.IsNullOrWhiteSpace(markerAssetAltText)
                            ? markerImageAsset.Asset.AltText
                            : markerAssetAltText,
                        AltTextRef = imgAltRef,
                        MediaDescription = string.IsNullOrWhiteSpace(markerAssetMediaDescription)
                            ? markerImageAsset.Asset.MediaDescription
                            : markerAssetMediaDescription,
                        MediaDescriptionRef = imgMediaDescRef,
                    };
                    // The published image is also returned to the caller through the asset list.
                    assetIds.Add(imageAssetId);
                }

                var markerVideoAsset = markerShape.VideoAsset;
                // The video branch follows the same text rules as the image branch.
                if (markerVideoAsset.HasAsset)
                {
                    var markerMediaAltText = publishLanguage is not null
                        ? markerVideoAsset.GetAltTextForLanguage(publishLanguage)
                        : markerVideoAsset.AltText;
                    var markerMediaMediaDescription = publishLanguage is not null
                        ? markerVideoAsset.GetMediaDescriptionForLanguage(publishLanguage)
                        : markerVideoAsset.MediaDescription;
                    bwLanguageTextReference videoAltRef = null;
                    bwLanguageTextReference videoMediaDescRef = null;
                    if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                    {
                        videoAltRef = Design.Publish.LanguageReferenceHelper.CreateLanguageTextReference(service, slide.Slide,
                            lang => Bridgewater.JsonUtils.EncodeVarText(markerVideoAsset.GetAltTextForLanguage(lang)));
                        videoMediaDescRef = Design.Publish.LanguageReferenceHelper.CreateLanguageTextReference(service, slide.Slide,
                            lang => Bridgewater.JsonUtils.EncodeVarText(markerVideoAsset.GetMediaDescriptionForLanguage(lang)));
                    }

                    // The closed captions asset is looked up by the guid the marker stores; the
                    // helper may return null when no video could be published.
                    var videoAssetRef = AddVideoAsset(service, assetLib, markerVideoAsset,
                        Assets.FindAsset(markerVideoAsset.ClosedCaptionsGuid));

                    bwAssetBase posterAssetRef;
                    // The per-language poster path is used only for combined output of a video
                    // that has language variants; every other case publishes one poster for the
                    // publish language.
                    if (markerVideoAsset.PrimaryAsset?.Variants.HasVariants == true &&
                        service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                    {
                        posterAssetRef = AddCombinedLocalizedMarkerVideoPosterAsset(
                            service, slide, assetLib, panel, editorVarsData, DrawingTheme, markerVideoAsset);
                    }
                    else
                    {
                        var posterGuid = markerVideoAsset.GetPosterImageGuidForLanguage(service.PublishSettings.Language);
                        posterAssetRef = AddImageAsset(service, slide, assetLib, panel, editorVarsData,
                            Assets.FindAsset(posterGuid), Appearance.PictureFill, DrawingTheme);
                    }

                    // If the video itself was not published, the poster is shown as an image
                    // instead.
                    var mediaType = videoAssetRef is null
                        ? MarkerMessageDataPanelMediaType.Image
                        : MarkerMessageDataPanelMediaType.Video;
                    MarkerMessageDataPanelMedia markerMedia;
                    // In that case the poster takes the place of the video reference, so the list
                    // below still receives an asset. The entry goes under the Image key, replacing
                    // any image media set above.
                    if (mediaType == MarkerMessageDataPanelMediaType.Image)
                    {
                        markerMedia = new MarkerMessageDataPanelMedia
                        {
                            AssetId = posterAssetRef.Index,
                        };
                        videoAssetRef = posterAssetRef;
                    }
                    else
                    {
                        // The video entry points at the video and, when present, its poster, and
                        // carries the marker's volume.
                        markerMedia = new MarkerMessageDataPanelMedia
                        {
                            AssetId = videoAssetRef.Index,
                            PosterAssetId = posterAssetRef?.Index,
                            Volume = markerVideoAsset.Volume,
                        };
                    }
                    // The same blank-text fallback to the asset's own alt text and description
                    // applies to both image and video media.
                    markerMedia.AltText = string.IsNullOrWhiteSpace(markerMediaAltText)
                        ? markerVideoAsset.Asset.AltText
                        : markerMediaAltText;
                    markerMedia.AltTextRef = videoAltRef;

                    markerMedia.MediaDescription = string.IsNullOrWhiteSpace(markerMediaMediaDescription)
                        ? markerVideoAsset.Asset.MediaDescription
                        : markerMediaMediaDescription;
                    markerMedia.MediaDescriptionRef = videoMediaDescRef;

                    // The key is Image or Video, depending on the media type chosen above.
                    panel.Media[mediaType.StringValue()] = markerMedia;

                    // Adds either the video reference or, when the fallback was taken, the poster.
                    assetIds.Add(videoAssetRef);
                }

                var markerAudioAsset = markerShape.AudioAsset;
                if (markerAudioAsset.HasAsset)
                {
                    // AddAudioAsset returns null when there is no primary audio, or no variant for
                    // the language, in which case no audio media is added.
                    var audioRef = AddAudioAsset(service, slide, assetLib, markerAudioAsset);

                    // Audio media is referenced by a path built from the audio object's id rather
                    // than by an asset index.
                    if (audioRef is not null)
                    {
                        // the media path is based on pages in the marker
                        panel.Media[MarkerMessageDataPanelMediaType.Audio.StringValue()] = new MarkerMessageDataPanelMedia
                        {
                            Path = "_parent." + audioRef.Id,
                            Volume = markerAudioAsset.Volume,
                        };

                        // The underlying asset of the audio object is what goes into the returned
                        // asset list.
                        assetIds.Add(audioRef.Asset);
                    }
                }
            }
            else
            {
                // Clearing the panel removes it from the published JSON whenever HasPanel is false
                // or the panel is not the expected type.
                markerData.Props.Panel = null;
            }

            // A hotspot hint survives only if it exists, hints are enabled on the image, the
            // marker is a hotspot and HasHotspotHint is true; in every other case it is cleared.
            if (markerData.Props?.HotspotHint != null && ImageShape.HotspotHintsEnabled &&
                markerData.Props?.Type == MarkerType.Hotspot && (markerData.Props?.HasHotspotHint ?? false))
            {
                MarkerPanelElementPublisher.PrepareForPublish(service, markerData.Props.HotspotHint.Body, slide,
                    lang => markerData.Props.HotspotHint.BodyVariants.TryGetValue(lang.Name, out var variant) ? variant.InnerHtml : markerData.Props.HotspotHint.Body.InnerHtml);
            }
            else
            {
                markerData.Props.HotspotHint = null;
            }

            // A tooltip needs content, tooltips enabled on the image and HasTooltip set; otherwise
            // it is removed from the message.
            if (markerData.Props?.Tooltip != null && ImageShape.TooltipsEnabled && (markerData.Props.HasTooltip ?? false))
            {
                MarkerPanelElementPublisher.PrepareForPublish(service, markerData.Props.Tooltip.Body, slide,
                    lang => markerData.Props.Tooltip.BodyVariants.TryGetValue(lang.Name, out var variant) ? variant.InnerHtml : markerData.Props.Tooltip.Body.InnerHtml);
            }
            else
            {
                markerData.Props.Tooltip = null;
            }

            // apply action data to all markers triggers (background item shapes)
            var customActionData = ThreeSixtyDegreeMediaShapeTriggerService.BuildCustomActionData(markerShape);
            // The same action data object is placed on every trigger of the marker before
            // publishing, so each published trigger carries the marker's custom data.
            foreach (var itemShape in markerShape.Triggers)
            {
                itemShape.Data.CustomActionData = customActionData;
            }

            // publish marker triggers
            TriggerPublish.PublishTriggers(service, triggerEvents, imageStageObject, markerShape.Triggers.AsReadOnly(),
                imageStageObject);

            // Button triggers get their own action data and are published into the same event list
            // as the marker triggers.
            if (markerShape.Button != null)
            {
                var buttonCustomActionData =
                    ThreeSixtyDegreeMediaShapeTriggerService.BuildButtonCustomActionData(markerShape);
                foreach (var itemShape in markerShape.Button.Triggers)
                {
                    itemShape.Data.CustomActionData = buttonCustomActionData;
                }

                TriggerPublish.PublishTriggers(service, triggerEvents, imageStageObject, markerShape.Button.Triggers.AsReadOnly(),
                    imageStageObject);
            }

            // Language variants are stripped from the message before it is stored, so the JSON
            // written later leaves them out.
            markerData.RemoveVariants();
            markerMessages.Add(markerData);
        }

        // Icons are handled in a second pass after all markers are built; each one changes its
        // message in place before serialization.
        foreach (var markerMessage in markerMessages)
        {
            // add the icon url as an asset reference (yuck)
            AddIconAsset(assetLib, markerMessage);
        }

        // Select is lazy, so each message is serialized to JSON only when the caller enumerates
        // the markers.
        var markerBwObjects = markerMessages.Select(markerData => new bwThreeSixtyMediaMarker(markerData.ToJson(false)));

        return (markerBwObjects, triggerEvents, assetIds);
    }

    /// <summary>
    /// Returns 0 when there are no markers; otherwise the highest index, for example 3 for markers
    /// numbered 1, 3 and 2.
    /// </summary>
    public int GetMaxMarkerNumberedIndex()
    {
        var existingMarkers = FindThreeSixtyDegreeMediaMarkers().ToList();

        // The count check is needed because Max throws on an empty sequence.
        if (existingMarkers.Count > 0)
        {
            return existingMarkers.Max(m => m.NumberedIndex);
        }

        return 0;
    }

    #endregion

    static bwAudio AddAudioAsset(IPlayerService service, Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide,
        Zaldaren.Bridgewater.Player.bwAssetLib assetLib, IMarkerAsset<IAudioAsset> audioAsset)
    {
        // Without a primary asset nothing is published and null is returned.
        if (audioAsset.PrimaryAsset is null)
        {
            return null;
        }

        // A fresh key is made on every call, so each publish gives the audio a new id.
        var audioId = CommonUtils.GetUniqueKey(Guid.NewGuid());

        if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
            // For combined output the publisher calls this callback for each language; a language
            // with no audio variant yields null.
            return AudioPublisher.CreateBwAudio(service, slide, audioId,
                lang =>
                {
                    var asset = audioAsset.PrimaryAsset.Variants.GetAssetForLanguage(lang) as IAudioAsset;
                    if (asset is null)
                    {
                        return null;
                    }

                    IAsset ccAsset;
                    // A non-primary language that has its own captions uses them; otherwise the
                    // primary asset's captions are used.
                    if (!service.PublishSettings.PrimaryLanguage.Equals(lang) && asset.HasClosedCaptions)
                    {
                        ccAsset = asset.ClosedCaptionsAsset;
                    }
                    else
                    {
                        ccAsset = audioAsset.PrimaryAsset.ClosedCaptionsAsset;
                        // The primary captions are dropped when the primary has a localized
                        // variant for this language.
                        if (audioAsset.PrimaryAsset.HasLocalizedVariantForLanguage(lang, service.PublishSettings.PrimaryLanguage))
                        {
                            ccAsset = null;
                        }
                    }

                    return new AudioPublisher.Args
                    {
                        Asset = asset,
                        ClosedCaptionedAsset = ccAsset,
                        UniqueKey = audioId,
                        CompressOnPublish = true
                    };
                });
        }

        var audio = audioAsset.PrimaryAsset;
        // Single-folder output for a non-primary language swaps in that language's variant; if
        // none exists, the audio becomes null and the method returns null.
        if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder &&
            !Equals(service.PublishSettings.Language, service.PublishSettings.PrimaryLanguage))
        {
            audio = audio?.Variants.GetAssetForLanguage(service.PublishSettings.Language) as IAudioAsset;
        }

        if (audio is not null)
        {
            return AudioPublisher.CreateBwAudio(service, slide, new AudioPublisher.Args
            {
                Asset = audio,
                ClosedCaptionedAsset = audio.ClosedCaptionsAsset,
                UniqueKey = audioId,
                CompressOnPublish = true
            });
        }

        return null;
    }

    private bwAsset CreateMarkerPanelPosterBwAsset(IPlayerService service, Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide,
        MarkerMessageDataPanel panel, EditorApi.EditorVars editorVars,
        IAsset imageAsset, DrawingTheme drawingTheme)
    {
        // A null or missing poster yields null; the caller then puts an empty image asset in its
        // place.
        if (imageAsset is null || imageAsset.IsMissing)
        {
            return null;
        }

        var imageFormat = Appearance.PictureFill;
        // The maximum size is the image's own size, and the crop comes from the editor vars when a
        // crop rectangle is set.
        var args = new ImagePublisher.Parameters
        {
            AltText = string.Empty,
            DrawingTheme = drawingTheme,
            JpegQuality = service.PublishSettings.JpegQuality,
            MaxImageSize = (image, _) => image.Size,
            PictureFormat = imageFormat,
            SlideHeight = slide.Height,
            VisibleHeight = slide.Height,
            VisibleWidth = slide.Width,
            Cropped = editorVars?.ImageMediaCropRectangle is not null,
            CropRectangle = editorVars?.ImageMediaCropRectangle?.AsRectangle() ?? Rectangle.Empty
        };

        var published = ImagePublisher.PublishImageData(service, args, imageAsset, SizeF.Empty);
        if (published is not null)
        {
            // The asset is only created here; the caller registers it per language instead of
            // adding it to the asset library.
            return PublishedImageMetadata.CreateAsset(published.Value);
        }

        return null;
    }

    private Zaldaren.Bridgewater.Player.Objects.Data.bwLanguageAssetReference AddCombinedLocalizedMarkerVideoPosterAsset(
        IPlayerService service,
        Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide,
        Zaldaren.Bridgewater.Player.bwAssetLib assetLib,
        MarkerMessageDataPanel panel,
        EditorApi.EditorVars editorVars,
        DrawingTheme drawingTheme,
        IMarkerAsset<IVideoAsset> videoMarkerAsset)
    {
        // For each publish language the poster is looked up, published and registered as that
        // language's asset; a failed poster becomes an empty image asset, so every language still
        // gets an entry.
        var posterBwRaw = service.PublishSettings.Languages.Select(lang => new
            {
                lang,
                posterGuid = videoMarkerAsset.GetPosterImageGuidForLanguage(lang)
            })
            .Select(a => new { a.lang, a.posterGuid, posterImageAsset = Assets.FindAsset(a.posterGuid) })
            .Select(a =>
            {
                var posterBw = CreateMarkerPanelPosterBwAsset(service, slide, panel, editorVars, a.posterImageAsset, drawingTheme);
                // The placeholder keeps the language list complete even when a language has no
                // usable poster.
                return new { a.lang, posterBw = posterBw ?? new bwAsset(bwAssetType.Image, null) };
            })
            .Select(a => service.Content.AddLanguageAsset(a.lang, a.posterBw))
            .Aggregate((bwAsset)null, (current, posterBw) => current ?? posterBw);

        // Null only when there are no languages or every registration returned null.
        if (posterBwRaw == null)
        {
            return null;
        }

        // The reference wraps the first language's asset and uses its index as the localized id.
        var posterRef = new Zaldaren.Bridgewater.Player.Objects.Data.bwLanguageAssetReference
        {
            LocalizedId = posterBwRaw.Index,
            Asset = posterBwRaw
        };
        // Only the reference goes into the asset library; the per-language assets were registered
        // through the service content.
        return assetLib.AddAsset(posterRef);
    }

    private static bwAsset AddImageAsset(IPlayerService service, Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide,
        Zaldaren.Bridgewater.Player.bwAssetLib assetLib, MarkerMessageDataPanel panel, EditorApi.EditorVars editorVars,
        IAsset imageAsset, IPictureFormat pictureFormat, DrawingTheme drawingTheme)
    {
        // Shares the parameter setup with the poster helper, but takes the picture format from the
        // caller and adds the result to the library.
        var imageFormat = pictureFormat;

        var imageParams = new ImagePublisher.Parameters
        {
            AltText = string.Empty,
            DrawingTheme = drawingTheme,
            JpegQuality = service.PublishSettings.JpegQuality,
            MaxImageSize = (image, maxSize) => image.Size,
            PictureFormat = imageFormat,
            SlideHeight = slide.Height,
            VisibleHeight = slide.Height,
            VisibleWidth = slide.Width,
            Cropped = editorVars?.ImageMediaCropRectangle is not null,
            CropRectangle = editorVars?.ImageMediaCropRectangle?.AsRectangle() ?? Rectangle.Empty
        };

        var bwBg = ImagePublisher.PublishImageData(service, imageParams, imageAsset, SizeF.Empty);

        return assetLib.AddAsset(PublishedImageMetadata.CreateAsset(bwBg.Value));
    }

    private static void PopulateCommonVideoPublishArgs(VideoPublishArgs e, IPlayerService service)
    {
        // Frame size, frame rate and duration are read from the movie file; the same size is used
        // for both encoding and display.
        VideoAsset.GetMovieSize(e.VideoAsset, out Size size, out int frameRate, out int durationMilliseconds);

        e.Service = service;
        e.VideoQuality = service.PublishSettings.VideoQuality;
        e.AudioBitrate = service.PublishSettings.VideoAudioBitrate;
        e.EncodeSize = size;
        e.VideoSize = size;
        e.VideoDuration = TimeSpan.FromMilliseconds(durationMilliseconds);
        e.FramesPerSecond = frameRate;
        // Every call creates a new unique key.
        e.UniqueKey = CommonUtils.GetUniqueKey(Guid.NewGuid());
        // The settings below are fixed for marker videos: no controls or poster frame, no looping
        // or rewinding, play automatically in the slide, volume 50.
        e.PosterFrame = null;
        e.ShowControls = false;
        e.Loop = false;
        e.AutoRewind = false;
        e.ToggleOnKeyPress = false;
        e.Bounds = Rectangle.Empty;
        e.BrowserControls = BrowserControls.NoControls;
        e.VideoDisplayMode = VideoDisplayMode.InSlide;
        e.PlayMovie = PlayMovie.Automatically;
        e.PosterType = ThumbnailType.Internal;
        e.Volume = 50;
        e.CompressOnPublish = true;
        e.AltText = string.Empty;
        // HLS arguments are set only when the publish settings ask for streaming; otherwise they
        // are null.
        e.HlsVideoPublishArgs = service.PublishSettings.ShouldStreamVideo
            ? Design.Video.Publish.Hls.HlsVideoPublishArgs.GetDefaultHlsVideoPublishArgs()
            : null;
        // The content language is always the primary language, even for per-language publishing.
        e.ContentLanguage = service.PublishSettings.PrimaryLanguage.Name;
    }

    /// <summary>
    /// Nested subclass used for marker videos; it returns no default object data.
    /// </summary>
    private class VideoPublishArgs : Design.Video.Publish.VideoPublishArgs
    {
        public override Zaldaren.Bridgewater.Player.Objects.Data.bwObjectData GetDefaultObjectData()
        {
            return null;
        }

        protected internal VideoPublishArgs(IVideoAsset videoAsset) : base(videoAsset)
        {
        }
    }

    private static VideoPublishArgs CreateVideoPublishArgs(IPlayerService service, IVideoAsset videoAsset, IAsset closedCaptionsAsset)
    {
        // Common settings are filled in first and then the captions are attached.
        var args = new VideoPublishArgs(videoAsset);
        PopulateCommonVideoPublishArgs(args, service);
        args.ClosedCaptionsAsset = closedCaptionsAsset;

        return args;
    }

    private static Zaldaren.Bridgewater.Player.Objects.Data.bwLanguageAssetReference AddCombinedOutputVideoAsset(
        IPlayerService service,
        Zaldaren.Bridgewater.Player.bwAssetLib assetLib,
        IMarkerAsset<IVideoAsset> videoAsset,
        IAsset closedCaptionsAsset)
    {
        // One stage object is shared by every language's arguments.
        var stageObject = new bwObjVideo
        {
            Id = CommonUtils.GetUniqueKey(Guid.NewGuid())
        };

        var perLanguageItems = new List<(Translation.ILanguage Language, VideoPublishArgs Args, Bridgewater.Player.Objects.Data.bwObjectData PublishData)>();
        foreach (var lang in service.PublishSettings.Languages)
        {
            // A language without a video variant falls back to the primary asset.
            var perLanguageAsset = videoAsset.PrimaryAsset.Variants.GetAssetForLanguage(lang) as IVideoAsset ?? videoAsset.PrimaryAsset;
            IAsset ccAsset;
            // Captions come from the language's own video if it has them; none if the primary has
            // a localized variant for that language; otherwise the captions passed in.
            if (perLanguageAsset is not null && perLanguageAsset.HasClosedCaptions)
                ccAsset = perLanguageAsset.ClosedCaptionsAsset;
            else if (videoAsset.PrimaryAsset.HasLocalizedVariantForLanguage(lang, service.PublishSettings.PrimaryLanguage))
                ccAsset = null;
            else
                ccAsset = closedCaptionsAsset;

            var args = CreateVideoPublishArgs(service, perLanguageAsset, ccAsset);
            args.StageObject = stageObject;
            args.IsPerLanguageArg = true;
            // Each language's arguments are marked as per-language and given a cleaned language
            // suffix for naming.
            args.PosterLanguageSuffix = Design.Video.Publish.CombinedLocalizedPublishNaming.SanitizeLanguageSuffix(lang.Name);
            args.CombinedLocalizedPublishLanguage = lang;
            var data = Instances.VideoPublisher.CreateObjectData(args);
            perLanguageItems.Add((lang, args, data));
        }

        Bridgewater.Player.Objects.Data.bwObjectData firstData = null;
        bwAsset firstFullAsset = null;
        // Languages whose object data has no video asset are skipped; the rest are registered per
        // language, and the first data and asset are kept.
        foreach (var item in perLanguageItems)
        {
            var fullAsset = item.PublishData.VideoData?.Asset as bwAsset;
            if (fullAsset is null)
                continue;
            fullAsset = service.Content.AddLanguageAsset(item.Language, fullAsset);
            firstData ??= item.PublishData;
            firstFullAsset ??= fullAsset;
        }

        // If no language produced a video, null is returned and the caller shows the poster as an
        // image.
        if (firstData is null || firstFullAsset is null)
            return null;

        var fullRef = new Bridgewater.Player.Objects.Data.bwLanguageAssetReference
        {
            LocalizedId = firstFullAsset.Index,
            Asset = firstFullAsset
        };
        // The first language's object data is pointed at the language reference, and that
        // reference is the one added to the asset library.
        firstData.VideoData.Asset = fullRef;
        return assetLib.AddAsset(fullRef);
    }

    private static bwAsset AddSingleVideoAsset(
        IPlayerService service,
        Zaldaren.Bridgewater.Player.bwAssetLib assetLib,
        IVideoAsset video,
        IAsset closedCaptionsAsset)
    {
        var args = CreateVideoPublishArgs(service, video, closedCaptionsAsset);
        // BwVideoPublisher.CreateObjectData requires a non-null StageObject even for marker videos
        // (it's used to set Settings.StageObjectId). Create a fresh one - we don't need its id
        // afterwards since the video data is embedded directly into the marker JSON via markerProps.
        args.StageObject = Instances.VideoPublisher.CreateStageObjectForMarker(args);
        // If no stage object could be created, nothing is published.
        if (args.StageObject is null)
        {
            return null;
        }

        var data = Instances.VideoPublisher.CreateObjectData(args);

        // The full video asset from the object data goes into the asset library.
        return assetLib.AddAsset(data.VideoData.FullAsset);
    }

    private static bwAssetBase AddVideoAsset(IPlayerService service, Zaldaren.Bridgewater.Player.bwAssetLib assetLib,
        IMarkerAsset<IVideoAsset> videoAsset, IAsset closedCaptionsAsset)
    {
        // No primary asset means no video; the caller then falls back to the poster.
        if (videoAsset.PrimaryAsset is null)
        {
            return null;
        }

        // A video without variants is always published as one asset, whatever the output type.
        if (!videoAsset.PrimaryAsset.Variants.HasVariants)
        {
            return AddSingleVideoAsset(service, assetLib, videoAsset.PrimaryAsset, closedCaptionsAsset);
        }

        // A video with variants in combined output is published once per language through the
        // language-reference path.
        if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
            return AddCombinedOutputVideoAsset(service, assetLib, videoAsset, closedCaptionsAsset);
        }

        var asset = videoAsset.PrimaryAsset;
        // In single-folder output the language's variant is used when one exists; the same flag
        // then decides whether the default captions are dropped.
        var hasLocalizedVariant = asset.HasLocalizedVariantForLanguage(service.PublishSettings.Language,
            service.PublishSettings.PrimaryLanguage);
        if (hasLocalizedVariant)
        {
            asset = asset.Variants.GetAssetForLanguage(service.PublishSettings.Language) as IVideoAsset;
        }

        IAsset ccAsset;
        // The chosen asset's own captions take priority; otherwise captions are dropped for a
        // localized variant or the captions passed in are used.
        if (asset is not null && asset.HasClosedCaptions)
            ccAsset = asset.ClosedCaptionsAsset;
        else if (hasLocalizedVariant)
            ccAsset = null;
        else
            ccAsset = closedCaptionsAsset;

        return AddSingleVideoAsset(service, assetLib, asset, ccAsset);
    }

    /// <summary>
    /// Markers without an icon are left unchanged.
    /// </summary>
    private static void AddIconAsset(Zaldaren.Bridgewater.Player.bwAssetLib assetLib, MarkerMessageData markerData)
    {
        var iconAsset = markerData.Props.IconSource;
        if (iconAsset is null)
            return;
        // this is realy lame.. urls need to be in the asset list which is why we are doing
        // this. 
        var assetRef = assetLib.AddAsset<bwAsset>(new bwAsset(bwAssetType.Image, null)
        {
            ImageType = Zaldaren.Bridgewater.Player.Objects.eImageDataType.url_,
            Url = iconAsset.Content
        });
        // The message now refers to the icon by the index of a URL-type image asset.
        iconAsset.AssetId = assetRef.Index;

        // remove src not needed never mind dragons
        iconAsset.Content = null;
    }

    #region UpdateMarkerDataFromJson

    /// <summary>
    /// Brings the markers in line with a JSON dictionary keyed by marker id. For existing markers
    /// {a, b} and input {b, c}: b is updated, c is added and a is deleted.
    /// </summary>
    public void UpdateMarkerDataFromJson(IDictionary<string, string> markerDataJsonDictionary)
    {
        var updatedMarkers = new HashSet<string>();

        // create a dictionary of markers and their keys
        var existingMarkersDict = FindThreeSixtyDegreeMediaMarkers()
            .ToDictionary(marker => marker.MarkerId, marker => marker);

        // modify or add new markers from data
        foreach (var kvp in markerDataJsonDictionary)
        {
            string markerId = kvp.Key;
            string markerDataJson = kvp.Value;

            if (existingMarkersDict.ContainsKey(markerId))
            {
                // Existing markers get JSON that has been parsed and written out again, not the
                // raw input string.
                var markerData = ThreeSixtyDegreeMediaEditorMessageData<MarkerMessageData>.FromJson(markerDataJson);
                existingMarkersDict[markerId].MarkerDataJson = markerData.ToJson(false);
            }
            else
            {
                // Unknown ids are created with the default accent color, the dark theme and
                // numbered index 0.
                AddMarker(markerDataJson);
            }

            // Every input key is recorded, whether it was updated or added, so none of them is
            // deleted below.
            updatedMarkers.Add(markerId);
        }

        // delete markers not in updated collection
        foreach (var markerId in existingMarkersDict.Keys.ToList())
        {
            // Any existing marker whose id is missing from the input is deleted through
            // DeleteMarker, which raises its removal notifications.
            if (!updatedMarkers.Contains(markerId))
            {
                DeleteMarker(markerId);
            }
        }
    }

    #endregion

    /// <summary>
    /// Gets the actual name to use when exporting
    /// </summary>
    /// <param name="displayName"></param>
    /// <returns></returns>
    protected override string GetDisplayName(string displayName)
    {
        // dont use GenerateUserDefinedDisplayName which uses default name - image name wont be format if unlinked default name
        // E.g Image 1 could have a unlinked image attached which would break the display of the text in the UI
        return displayName;
    }

    /// <summary>
    /// Dont add the default triggers for this page the user never see's it and events will never be called
    /// </summary>
    protected override void AddDefaultTriggers()
    {
    }

    /// <summary>
    /// Disposes the managed resources.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        // Base resources are released first; clearing ImageShape afterwards makes RootSlide and
        // Scene fall back to the base values and IsLayer return false.
        base.DisposeManagedResources();

        ImageShape = null;
    }

    /// <summary>
    /// Both methods return the shared static lists, so every caller receives the same instances.
    /// </summary>
    public override List<TriggerAction> GetSupportedActions() => SupportedTriggerActions;
    public override List<TriggerEvent> GetSupportedEvents() => SupportedTriggerEvents;
}
