using Zaldaren.Enums;
using Zaldaren.Globalization;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Media attached to a marker; covariant in T so a marker asset of a derived asset type can be used
/// as one of its base type.
/// </summary>
public interface IMarkerAsset<out T> where T : IAsset
{
    /// <summary>
    /// Gets the alt text.
    /// </summary>
    string AltText { get; }

    /// <summary>
    /// Gets the asset.
    /// </summary>
    /// <value>The asset.</value>
    T Asset { get; }

    /// <summary>
    /// Gets the primary asset for the marker (e.g. The image or video)
    /// </summary>
    T PrimaryAsset { get; }

    /// <summary>
    /// Gets the closed captions unique identifier.
    /// </summary>
    /// <value>The closed captions unique identifier.</value>
    Guid ClosedCaptionsGuid { get; }

    /// <summary>
    /// Gets the unique identifier.
    /// </summary>
    /// <value>
    /// The unique identifier.
    /// </value>
    Guid Guid { get; }

    /// <summary>
    /// Tells whether an asset is set, before Asset is used.
    /// </summary>
    bool HasAsset { get; }

    /// <summary>
    /// Local language text; use the ForLanguage methods to get translations.
    /// </summary>
    string MediaDescription { get; }

    /// <summary>
    /// GUID of the asset for the shape when it was created.  This will reference the local language.
    /// </summary>
    Guid SourceAssetGuid { get; }

    /// <summary>
    /// Unique identifier of the thumbnail image.
    /// </summary>
    Guid ThumbnailGuid { get; }

    /// <summary>
    /// Poster image identifier for the given language.
    /// </summary>
    Guid GetPosterImageGuidForLanguage(Zaldaren.Translation.ILanguage language);

    /// <summary>
    /// Playback volume of the marker media in the side panel.
    /// </summary>
    MarkerMessageDataPanelMediaVolume Volume { get; }

    /// <summary>
    /// Alt text and media description for a given translation language.
    /// </summary>
    string GetAltTextForLanguage(Zaldaren.Translation.ILanguage language);

    string GetMediaDescriptionForLanguage(Zaldaren.Translation.ILanguage language);

    /// <summary>
    /// Builds the translation units for the marker's alt text and media description, each with its
    /// description, for the given target.
    /// </summary>
    IEnumerable<ITranslationTextUnit> GetTranslationTextItems(IThreeSixtyDegreeMediaMarker marker,
        string assetTypeName,
        string altText, string altTextDescription,
        string mediaDescription,
        string mediaDescriptionDescription,
        TranslationTarget translationTarget);
}
