/*
 * Defines the JSON model of a 360-degree media marker (position, props, panel, tooltip, hotspot
 * hint, media) for Newtonsoft serialization. Each localizable text element holds its current text
 * plus a dictionary of variants keyed by culture name. Props.Culture records which culture the
 * current text is in. AsLanguage swaps the current text with the target culture's variant.
 * ApplyLanguage files the current text into the variants under the current culture. ApplyVariants
 * shares variant dictionaries from another marker, and RemoveVariants nulls them so they drop out
 * of the JSON. ApplyColors and ApplyThemeFonts write theme values into the element styles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Configuration;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Zaldaren.Translation;
using Newtonsoft.Json;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// The Id setter is private, so Id changes only through the constructor or UpdateId. Ids made by
/// CreateWithId are fresh 32-character hex strings.
/// </summary>
public sealed class MarkerMessageData : ThreeSixtyDegreeMediaEditorMessageData<MarkerMessageData>
{
    [JsonProperty]
    internal string Id { get; private set; }

    [JsonProperty("xPos")]
    internal float? X { get; set; }

    [JsonProperty("yPos")]
    internal float? Y { get; set; }

    [JsonProperty("zPos")]
    internal float? Z { get; set; }

    [JsonProperty("props")]
    internal MarkerMessageDataProps Props { get; set; }

    /// <summary>
    /// Newtonsoft matches the id parameter to the serialized Id property by name. That is how a
    /// deserialized marker gets an Id despite the private setter.
    /// </summary>
    [JsonConstructor]
    internal MarkerMessageData(string id)
    {
        Id = id;
    }

    /// <summary>
    /// Does nothing when Props is null. Otherwise it overwrites colours unconditionally. Panel
    /// colours apply only if a Panel already exists, since none is created here. Sub-objects are
    /// created only for the button style, and for the hotspot hint and tooltip when their flags are
    /// true. The hotspot hint's marker and panel, and the tooltip panel, all reuse the panel fill
    /// and text colours.
    /// </summary>
    internal void ApplyColors(ThreeSixtyDegreeMediaMarkerColors markerColors)
    {
        if (Props == null)
        {
            return;
        }

        Props.ForegroundColor = markerColors.MarkerIconColorHtml;
        Props.BackgroundColor = markerColors.MarkerBackgroundColorHtml;

        if (Props.Panel != null)
        {
            Props.Panel.Fill = markerColors.PanelFillColorHtml;
            Props.Panel.TextColor = markerColors.PanelTextColorHtml;
            Props.Panel.MediaAccent = markerColors.MediaAccentColorHtml;

            if (Props.Panel.Button != null)
            {
                // The style is created only when missing, so an existing BorderRadius survives
                // while the background is replaced.
                Props.Panel.Button.Style ??= new MarkerMessageDataPanelButtonStyle();
                Props.Panel.Button.Style.BackgroundColor = markerColors.PanelButtonColorHtml;
            }
        }

        // HasHotspotHint is nullable, so comparing to true treats null the same as false and adds
        // no hotspot-hint objects.
        if (Props.HasHotspotHint == true)
        {
            Props.HotspotHint ??= new MarkerMessageDataHotspotHint();
            Props.HotspotHint.Marker ??= new MarkerMessageDataHotspotHintMarker();
            Props.HotspotHint.Panel ??= new MarkerMessageDataSimpleTextFieldPanel();

            Props.HotspotHint.Marker.Background = markerColors.PanelFillColorHtml;
            Props.HotspotHint.Marker.IconColor = markerColors.PanelTextColorHtml;

            Props.HotspotHint.Panel.Background = markerColors.PanelFillColorHtml;
            Props.HotspotHint.Panel.TextColor = markerColors.PanelTextColorHtml;
        }

        if (Props.HasTooltip == true)
        {
            Props.Tooltip ??= new MarkerMessageDataSimpleTextField();
            Props.Tooltip.Panel ??= new MarkerMessageDataSimpleTextFieldPanel();

            Props.Tooltip.Panel.Background = markerColors.PanelFillColorHtml;
            Props.Tooltip.Panel.TextColor = markerColors.PanelTextColorHtml;
        }
    }

    /// <summary>
    /// Props is dereferenced without a check, so it must be non-null. Each element's Style is
    /// passed to the static helper below, which skips null styles. Variant dictionaries are visited
    /// only when the Localization feature is available.
    /// </summary>
    internal void ApplyThemeFonts(IThemeFonts themeFonts)
    {
        var panel = Props.Panel;
        if (panel is not null)
        {
            ApplyThemeFonts(panel.Title?.Style, themeFonts);
            ApplyThemeFonts(panel.Body?.Style, themeFonts);
            ApplyThemeFonts(panel.Button?.Body?.Style, themeFonts);

            if (FeatureExtensions.IsAvailable(Features.Localization))
            {
                // An empty dictionary stands in for a null one, for example after RemoveVariants,
                // so the loop runs zero times instead of throwing.
                foreach (var variant in panel.TitleVariants ?? new Dictionary<string, MarkerMessageDataPanelElement>())
                {
                    ApplyThemeFonts(variant.Value?.Style, themeFonts);
                }

                foreach (var variant in panel.BodyVariants ?? new Dictionary<string, MarkerMessageDataPanelElement>())
                {
                    ApplyThemeFonts(variant.Value?.Style, themeFonts);
                }

                foreach (var variant in panel.Button?.BodyVariants ?? new Dictionary<string, MarkerMessageDataSimpleTextFieldBody>())
                {
                    ApplyThemeFonts(variant.Value?.Style, themeFonts);
                }
            }
        }

        var hotspotHint = Props.HotspotHint;
        if (hotspotHint is not null)
        {
            ApplyThemeFonts(hotspotHint.Body?.Style, themeFonts);

            if (FeatureExtensions.IsAvailable(Features.Localization))
            {
                foreach (var variant in hotspotHint.BodyVariants ?? new Dictionary<string, MarkerMessageDataSimpleTextFieldBody>())
                {
                    ApplyThemeFonts(variant.Value?.Style, themeFonts);
                }
            }
        }

        var tooltip = Props.Tooltip;
        if (tooltip is not null)
        {
            ApplyThemeFonts(tooltip.Body?.Style, themeFonts);

            if (FeatureExtensions.IsAvailable(Features.Localization))
            {
                foreach (var variant in tooltip.BodyVariants ?? new Dictionary<string, MarkerMessageDataSimpleTextFieldBody>())
                {
                    ApplyThemeFonts(variant.Value?.Style, themeFonts);
                }
            }
        }
    }

    /// <summary>
    /// Copies variant dictionary references, not contents, from the given marker into this one,
    /// element by element, only where both markers have that element. Afterwards both markers share
    /// the same dictionaries, so a later AsLanguage or ApplyLanguage on either one mutates what the
    /// other sees. A null dictionary on the source replaces this one's. Returns this for chaining.
    /// </summary>
    internal MarkerMessageData ApplyVariants(MarkerMessageData markerMessageData)
    {
        var panel = markerMessageData.Props?.Panel;

        if (panel is not null)
        {
            if (Props?.Panel != null)
            {
                Props.Panel.TitleVariants = panel.TitleVariants;
                Props.Panel.BodyVariants = panel.BodyVariants;

                if (panel.Button is not null && Props.Panel.Button is not null)
                {
                    Props.Panel.Button.BodyVariants = panel.Button.BodyVariants;
                }
            }
        }

        var tooltip = markerMessageData.Props?.Tooltip;

        if (tooltip is not null)
        {
            if (Props?.Tooltip != null)
            {
                Props.Tooltip.BodyVariants = tooltip.BodyVariants;
            }
        }

        var hotspotHint = markerMessageData.Props?.HotspotHint;

        if (hotspotHint is not null)
        {
            if (Props?.HotspotHint != null)
            {
                Props.HotspotHint.BodyVariants = hotspotHint.BodyVariants;
            }
        }

        return this;
    }

    /// <summary>
    /// Props must be non-null because it is read before any null check. For each element that has a
    /// variant under the target culture, the current text is stored under the current culture and
    /// the variant becomes the current text. Example: Culture "en", target "de", TitleVariants {de:
    /// X}. Title becomes X and TitleVariants becomes {de: X, en: old title}. Elements without a
    /// target variant keep their text, yet Culture still changes to the target.
    /// </summary>
    internal MarkerMessageData AsLanguage(ILanguage language)
    {
        var currentCulture = Props.Culture ?? ProjectProvider.Current.Languages.PrimaryLanguage.Name;
        var cultureToShow = language.Name;

        // object.Equals on two strings compares them ordinally, so names that differ only in case
        // count as different cultures and the swap goes ahead.
        if (Equals(currentCulture, cultureToShow))
        {
            return this;
        }

        // A null anywhere in the chain yields null, which is not equal to true, so missing
        // elements or dictionaries are skipped.
        if (Props?.Panel?.TitleVariants?.TryGetValue(cultureToShow, out var titleVariant) == true)
        {
            // The current text is saved before it is overwritten; otherwise switching back to the
            // old culture would find no variant to restore.
            Props.Panel.TitleVariants[currentCulture] = Props.Panel.Title;
            Props.Panel.Title = titleVariant;
        }

        if (Props?.Panel?.BodyVariants?.TryGetValue(cultureToShow, out var bodyVariant) == true)
        {
            Props.Panel.BodyVariants[currentCulture] = Props.Panel.Body;
            Props.Panel.Body = bodyVariant;
        }

        if (Props?.Panel?.Button?.BodyVariants?.TryGetValue(cultureToShow, out var buttonBodyVariant) == true)
        {
            Props.Panel.Button.BodyVariants[currentCulture] = Props.Panel.Button.Body;
            Props.Panel.Button.Body = buttonBodyVariant;
        }

        if (Props?.Tooltip?.BodyVariants?.TryGetValue(cultureToShow, out var tooltipBodyVariant) == true)
        {
            Props.Tooltip.BodyVariants[currentCulture] = Props.Tooltip.Body;
            Props.Tooltip.Body = tooltipBodyVariant;
        }

        if (Props?.HotspotHint?.BodyVariants?.TryGetValue(cultureToShow, out var hotspotHintBodyVariant) == true)
        {
            Props.HotspotHint.BodyVariants[currentCulture] = Props.HotspotHint.Body;
            Props.HotspotHint.Body = hotspotHintBodyVariant;
        }

        Props.Culture = cultureToShow;

        return this;
    }

    /// <summary>
    /// With fewer than two project languages this returns unchanged and Culture stays as it was,
    /// possibly null. Otherwise the current text of every element that has a variant dictionary is
    /// written into it under the current culture, replacing any older entry there. Elements whose
    /// dictionary is null are skipped.
    /// </summary>
    internal MarkerMessageData ApplyLanguage()
    {
        if (ProjectProvider.Current.Languages.Count < 2)
        {
            return this;
        }

        var currentCulture = Props.Culture ?? ProjectProvider.Current.Languages.PrimaryLanguage.Name;

        if (Props?.Panel?.TitleVariants != null)
        {
            Props.Panel.TitleVariants[currentCulture] = Props.Panel.Title;
        }

        if (Props?.Panel?.BodyVariants != null)
        {
            Props.Panel.BodyVariants[currentCulture] = Props.Panel.Body;
        }

        if (Props?.Panel?.Button?.BodyVariants != null)
        {
            Props.Panel.Button.BodyVariants[currentCulture] = Props.Panel.Button.Body;
        }

        if (Props?.Tooltip?.BodyVariants != null)
        {
            Props.Tooltip.BodyVariants[currentCulture] = Props.Tooltip.Body;
        }

        if (Props?.HotspotHint?.BodyVariants != null)
        {
            Props.HotspotHint.BodyVariants[currentCulture] = Props.HotspotHint.Body;
        }

        // Storing the resolved culture makes Culture non-null, so it is now serialized and later
        // calls no longer fall back to the primary language.
        Props.Culture = currentCulture;

        return this;
    }

    /// <summary>
    /// Gives the marker a new Guid-based Id, leaving all other data untouched.
    /// </summary>
    internal void UpdateId()
    {
        Id = CreateId();
    }

    /// <summary>
    /// Sets each variant dictionary to null. Their Ignore null handling then omits them from the
    /// JSON. The other methods here test for null dictionaries or substitute empty ones before use.
    /// </summary>
    internal void RemoveVariants()
    {
        if (Props?.Panel != null)
        {
            Props.Panel.TitleVariants = null;
            Props.Panel.BodyVariants = null;

            if (Props.Panel.Button != null)
            {
                Props.Panel.Button.BodyVariants = null;
            }
        }

        if (Props?.Tooltip != null)
        {
            Props.Tooltip.BodyVariants = null;
        }

        if (Props?.HotspotHint != null)
        {
            Props.HotspotHint.BodyVariants = null;
        }
    }

    internal static MarkerMessageData CreateWithId()
    {
        return new MarkerMessageData(CreateId());
    }

    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens or braces.
    /// </summary>
    private static string CreateId()
    {
        return Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// A style without a FontThemeType is resolved as FontThemeType.None. The existing FontFamily
    /// is passed in as well, and the result replaces FontFamily.
    /// </summary>
    private static void ApplyThemeFonts(MarkerMessageDataPanelStyle style, IThemeFonts themeFonts)
    {
        if (style is null)
        {
            return;
        }

        style.FontFamily = (style.FontThemeType ?? FontThemeType.None).ResolveFontFamily(
            themeFonts,
            style.FontFamily
        );
    }
}

/// <summary>
/// A simple text field whose extra Marker carries the look of the hint's own marker icon.
/// </summary>
internal sealed class MarkerMessageDataHotspotHint : MarkerMessageDataSimpleTextField
{
    [JsonProperty]
    internal MarkerMessageDataHotspotHintMarker Marker { get; set; }
}

internal sealed class MarkerMessageDataHotspotHintMarker
{
    [JsonProperty]
    internal string BorderColor { get; set; }

    [JsonProperty]
    internal string IconColor { get; set; }

    [JsonProperty]
    internal int BorderWidth { get; set; }

    [JsonProperty]
    internal string Background { get; set; }

    [JsonProperty]
    internal string BoxShadow { get; set; }

    /// <summary>
    /// Sets only border width, box shadow and border colour, from the shared defaults on
    /// MarkerMessageDataSimpleTextField. IconColor and Background are left for ApplyColors.
    /// </summary>
    internal void ApplyDefaults()
    {
        BorderWidth = MarkerMessageDataSimpleTextField.DefaultBorderWidth;
        BoxShadow = MarkerMessageDataSimpleTextField.DefaultBoxShadow;
        BorderColor = MarkerMessageDataSimpleTextField.DefaultBorderColor;
    }
}

/// <summary>
/// The parameterless constructor leaves serializeButton true. The other constructor lets a caller
/// keep Button out of the JSON entirely.
/// </summary>
internal sealed class MarkerMessageDataPanel
{
    internal MarkerMessageDataPanel()
    {
    }

    internal MarkerMessageDataPanel(
        bool serializeButton
    )
    {
        this.serializeButton = serializeButton;
    }

    [JsonProperty]
    internal bool? HasArrow { get; set; }

    [JsonProperty]
    internal int? BorderRadius { get; set; }

    [JsonProperty]
    internal int? MaxWidth { get; set; }

    [JsonProperty]
    internal string BoxShadow { get; set; }

    [JsonProperty]
    internal string TextColor { get; set; }

    [JsonProperty]
    internal string Fill { get; set; }

    [JsonProperty]
    internal string Stroke { get; set; }

    [JsonProperty]
    internal int? StrokeWidth { get; set; }

    /// <summary>
    /// Include writes MediaAccent as an explicit null even when the serializer settings drop nulls.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Include)]
    internal string MediaAccent { get; set; }

    [JsonProperty]
    internal MarkerMessageDataPanelElement Title { get; set; }

    [JsonProperty]
    internal MarkerMessageDataPanelElement Body { get; set; }

    [JsonProperty("media")]
    internal Dictionary<string, MarkerMessageDataPanelMedia> Media { get; set; }

    /// <summary>
    /// Include makes a null Button appear as null, but only when ShouldSerializeButton returns
    /// true.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Include)]
    internal MarkerMessageDataPanelButton Button { get; set; }

    /// <summary>
    /// The variants start as empty dictionaries, so new panels can take entries at once. Ignore
    /// keeps them out of the JSON only after they are set to null.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    internal Dictionary<string, MarkerMessageDataPanelElement> TitleVariants { get; set; } = new();

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    internal Dictionary<string, MarkerMessageDataPanelElement> BodyVariants { get; set; } = new();

    private readonly bool serializeButton = true;

    /// <summary>
    /// Newtonsoft calls ShouldSerialize plus the property name before writing Button. When this
    /// returns false, Button is skipped even though its attribute says to include null.
    /// </summary>
    public bool ShouldSerializeButton()
    {
        return this.serializeButton;
    }
}

internal sealed class MarkerMessageDataPanelButton
{
    /// <summary>
    /// Newtonsoft fills linkId from the serialized LinkId property by name.
    /// </summary>
    [JsonConstructor]
    internal MarkerMessageDataPanelButton(
        string linkId
    )
    {
        LinkId = linkId;
    }

    [JsonProperty]
    internal string AltText { get; set; }

    [JsonProperty(PropertyName = "altTextL10nRef")]
    public bwLanguageTextReference AltTextRef { get; set; }

    [JsonProperty]
    internal MarkerMessageDataPanelButtonStyle Style { get; set; }

    [JsonProperty]
    internal MarkerMessageDataSimpleTextFieldBody Body { get; set; }

    [JsonProperty]
    internal string LinkId { get; set; }

    /// <summary>
    /// Starts empty like the panel variants, and is left out of the JSON once set to null.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    internal Dictionary<string, MarkerMessageDataSimpleTextFieldBody> BodyVariants { get; set; } = new();
}

internal sealed class MarkerMessageDataPanelButtonStyle
{
    [JsonProperty("background")]
    internal string BackgroundColor { get; set; }

    [JsonProperty]
    internal int? BorderRadius { get; set; }
}

/// <summary>
/// Style starts as an empty instance. Its Ignore handling omits it only if something sets it to
/// null.
/// </summary>
internal class MarkerMessageDataPanelElement
{
    [JsonProperty("innerHTML")]
    internal string InnerHtml { get; set; }

    [JsonProperty("innerHtmlL10nRef")]
    internal bwLanguageTextReference InnerHtmlRef { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public MarkerMessageDataPanelStyle Style { get; set; } = new();

    /// <summary>
    /// The new text element gets this element's HTML and font values at the time of the call; later
    /// changes here are not reflected in it. The parent marker and getTargetElement are handed to
    /// it unchanged.
    /// </summary>
    public IThreeSixtyDegreeMediaMarkerTextElement ToTextElement(IThreeSixtyDegreeMediaMarker parentMarker, Func<MarkerMessageData, MarkerMessageDataPanelElement> getTargetElement)
    {
        return new ThreeSixtyDegreeMediaMarkerTextElement(parentMarker, getTargetElement)
        {
            Html = this.InnerHtml,
            FontFamily = this.Style?.FontFamily,
            FontSize = this.Style?.FontSize,
            FontWeight = this.Style?.FontWeight,
            SourceCheckSum = this.Style?.SourceCheckSum,
        };
    }

    public MarkerMessageDataPanelElement()
    {
    }

    /// <summary>
    /// Copies InnerHtml and builds a new Style from the source's, so the two elements do not share
    /// a style. When the source Style is null, the empty Style from the initializer remains.
    /// </summary>
    public MarkerMessageDataPanelElement(MarkerMessageDataPanelElement source)
    {
        InnerHtml = source.InnerHtml;

        if (source.Style is not null)
        {
            Style = new MarkerMessageDataPanelStyle(source.Style);
        }
    }
}

/// <summary>
/// AltText is written as posterAltText, while MediaDescription takes the altText key. Check the
/// JSON names, not the property names, when mapping fields.
/// </summary>
internal sealed class MarkerMessageDataPanelMedia
{
    [JsonProperty("assetId")]
    internal int? AssetId { get; set; }

    [JsonProperty("posterAssetId")]
    internal int? PosterAssetId { get; set; }

    [JsonProperty]
    internal string Path { get; set; }

    [JsonProperty]
    internal MarkerMessageDataPanelMediaVolume? Volume { get; set; }

    [JsonProperty]
    [ThreeSixtyDegreeMediaMarkerIgnoreProp]
    internal string PosterUrl { get; set; }

    [JsonProperty]
    [ThreeSixtyDegreeMediaMarkerIgnoreProp]
    internal string Url { get; set; }

    [JsonProperty("posterAltText")]
    internal string AltText { get; set; }

    [JsonProperty("posterAltTextL10nRef")]
    internal bwLanguageTextReference AltTextRef { get; set; }

    [JsonProperty("altText")]
    internal string MediaDescription { get; set; }

    [JsonProperty("altTextL10nRef")]
    internal bwLanguageTextReference MediaDescriptionRef { get; set; }
}

/// <summary>
/// A one-to-one mapping between the two volume enums for High, Low, Medium and Mute. Any other
/// value, such as an undefined cast integer, throws ArgumentOutOfRangeException.
/// </summary>
internal static class MarkerMessageDataPanelMediaVolumeExtensions
{
    public static MarkerMessageDataPanelMediaVolume AsMediaVolume(this SoundVolume volume)
    {
        return volume switch
        {
            SoundVolume.High => MarkerMessageDataPanelMediaVolume.High,
            SoundVolume.Low => MarkerMessageDataPanelMediaVolume.Low,
            SoundVolume.Medium => MarkerMessageDataPanelMediaVolume.Medium,
            SoundVolume.Mute => MarkerMessageDataPanelMediaVolume.Mute,
            _ => throw new ArgumentOutOfRangeException(nameof(volume), volume, null)
        };
    }

    public static SoundVolume AsSoundVolume(this MarkerMessageDataPanelMediaVolume volume)
    {
        return volume switch
        {
            MarkerMessageDataPanelMediaVolume.Low => SoundVolume.Low,
            MarkerMessageDataPanelMediaVolume.Medium => SoundVolume.Medium,
            MarkerMessageDataPanelMediaVolume.High => SoundVolume.High,
            MarkerMessageDataPanelMediaVolume.Mute => SoundVolume.Mute,
            _ => throw new ArgumentOutOfRangeException(nameof(volume), volume, null)
        };
    }
}

internal sealed class MarkerMessageDataPanelStyle
{
    [JsonProperty]
    internal string FontFamily { get; set; }

    [JsonProperty]
    internal FontThemeType? FontThemeType { get; set; }

    [JsonProperty]
    internal float? FontSize { get; set; }

    [JsonProperty]
    internal string FontWeight { get; set; }

    // Note: it is critical that this property is not lazy loaded to ensure that it is available at point of JSON serialization.
    [JsonProperty]
    internal string SourceCheckSum { get; set; }

    /// <summary>
    /// JsonIgnore keeps this flag itself out of the JSON.
    /// </summary>
    [JsonIgnore]
    public bool ShouldSerializeSourceCheckSum => SourceCheckSum != null;

    public MarkerMessageDataPanelStyle()
    {
    }

    /// <summary>
    /// Copies all five style values into a new instance, so edits to the copy leave the source
    /// unchanged.
    /// </summary>
    public MarkerMessageDataPanelStyle(MarkerMessageDataPanelStyle source)
    {
        FontFamily = source.FontFamily;
        FontThemeType = source.FontThemeType;
        FontSize = source.FontSize;
        FontWeight = source.FontWeight;
        SourceCheckSum = source.SourceCheckSum;
    }
}

/// <summary>
/// Carries a marker's appearance and content. Panel, HotspotHint and Tooltip are the elements that
/// the language and variant methods above walk.
/// </summary>
internal sealed class MarkerMessageDataProps : ThreeSixtyDegreeMediaEditorMessageData<MarkerMessageDataProps>
{
    internal const float DefaultIconScale = 0.6f;

    [JsonProperty("name")]
    internal string Name { get; set; }

    [JsonProperty]
    internal MarkerType? Type { get; set; }

    [JsonProperty]
    internal MarkerMessageDataPropsIconSource IconSource { get; set; }

    [JsonProperty("fgColor")]
    internal string ForegroundColor { get; set; }

    [JsonProperty("bgColor")]
    internal string BackgroundColor { get; set; }

    [JsonProperty]
    internal float? ScaleX { get; set; }

    [JsonProperty]
    internal float? ScaleY { get; set; }

    [JsonProperty]
    internal float? IconScale { get; set; }

    /// <summary>
    /// Omitted when null. The language methods then treat the current text as being in the
    /// project's primary language.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    internal string Culture { get; set; }

    [JsonProperty]
    internal bool? HasPanel { get; set; }

    /// <summary>
    /// HasTooltip and HasHotspotHint decide whether ApplyColors creates the tooltip and hotspot
    /// hint objects.
    /// </summary>
    [JsonProperty]
    internal bool? HasTooltip { get; set; }

    [JsonProperty]
    internal bool? HasLabel { get; set; }

    [JsonProperty]
    internal bool? HasHotspotHint { get; set; }

    [JsonProperty]
    internal bool? Untracked { get; set; }

    [JsonProperty]
    internal string BoxShadow { get; set; }

    [JsonProperty("editorVars")]
    internal string EditorVars { get; set; }

    [JsonProperty("hotspotData")]
    internal string HotspotData { get; set; }

    [JsonProperty("panel")]
    internal MarkerMessageDataPanel Panel { get; set; }

    [JsonProperty("hotspotHint")]
    internal MarkerMessageDataHotspotHint HotspotHint { get; set; }

    [JsonProperty("tooltip")]
    internal MarkerMessageDataSimpleTextField Tooltip { get; set; }

    [JsonProperty("textLibItemId")]
    internal string TextLibItemId { get; set; }
}

internal sealed class MarkerMessageDataPropsIconSource
{
    [JsonProperty]
    internal string Content { get; set; }

    [JsonProperty("assetId")]
    internal int? AssetId { get; set; }
}

/// <summary>
/// Base for the tooltip and hotspot hint: a styled panel, the current body text, and the body's
/// variants per culture.
/// </summary>
internal class MarkerMessageDataSimpleTextField
{
    /// <summary>
    /// These defaults are shared by the ApplyDefaults methods of the hint marker and of the text
    /// field panel.
    /// </summary>
    internal const string DefaultBoxShadow = "0 0px 10px rgba(0, 0, 0, 0.25)";
    internal const string DefaultBorderColor = "transparent";
    internal const int DefaultBorderWidth = 0;

    [JsonProperty]
    internal MarkerMessageDataSimpleTextFieldPanel Panel { get; set; }

    [JsonProperty]
    internal MarkerMessageDataSimpleTextFieldBody Body { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    internal Dictionary<string, MarkerMessageDataSimpleTextFieldBody> BodyVariants { get; set; } = new();
}

/// <summary>
/// Adds MaxChars to a panel element. The copy constructor copies it after the base copies the HTML
/// and style.
/// </summary>
internal sealed class MarkerMessageDataSimpleTextFieldBody : MarkerMessageDataPanelElement
{
    [JsonProperty]
    internal int MaxChars { get; set; }

    public MarkerMessageDataSimpleTextFieldBody()
        : base()
    {
    }

    public MarkerMessageDataSimpleTextFieldBody(MarkerMessageDataSimpleTextFieldBody source)
        : base(source)
    {
        MaxChars = source.MaxChars;
    }
}

internal sealed class MarkerMessageDataSimpleTextFieldPanel
{
    [JsonProperty]
    internal string BorderColor { get; set; }

    [JsonProperty]
    internal string TextColor { get; set; }

    [JsonProperty]
    internal int BorderWidth { get; set; }

    [JsonProperty]
    internal string Background { get; set; }

    [JsonProperty]
    internal string BoxShadow { get; set; }

    /// <summary>
    /// TextColor and Background are left untouched. ApplyColors is the method that sets them from
    /// the theme.
    /// </summary>
    internal void ApplyDefaults()
    {
        BorderWidth = MarkerMessageDataSimpleTextField.DefaultBorderWidth;
        BoxShadow = MarkerMessageDataSimpleTextField.DefaultBoxShadow;
        BorderColor = MarkerMessageDataSimpleTextField.DefaultBorderColor;
    }
}
