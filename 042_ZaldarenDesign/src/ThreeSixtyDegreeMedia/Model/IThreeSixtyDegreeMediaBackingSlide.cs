using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Player;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Interfaces.Model;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Slide behind a 360-degree image, holding its markers, triggers and time layers; markers are
/// found by their string id.
/// </summary>
public interface IThreeSixtyDegreeMediaBackingSlide : IEmbeddedSlide, ITriggerBranching, ITimeLayersProvider
{
    /// <summary>
    /// CollectionChanged, MarkerUpdated and SelectedMarkerChanged are raised as markers change.
    /// </summary>
    event NotifyCollectionChangedEventHandler CollectionChanged;
    event EventHandler<MarkerUpdatedEventArgs> MarkerUpdated;
    event EventHandler<MarkerSelectedEventArgs> SelectedMarkerChanged;

    /// <summary>
    /// Gets the image shape.
    /// </summary>
    IThreeSixtyDegreeImageShape ImageShape { get; }

    /// <summary>
    /// Gets the number of markers.
    /// </summary>
    int MarkerCount { get; }

    /// <summary>
    /// Adds a marker from its JSON data with the given colour and theme; numberedIndex is 0 unless
    /// a number is given.
    /// </summary>
    void AddMarker(string markerDataJson, ThemeColor accentColor, ThreeSixtyDegreeMediaMarkerTheme theme, int numberedIndex = 0);

    /// <summary>
    /// Removes the marker with the given id.
    /// </summary>
    void DeleteMarker(string markerId);

    /// <summary>
    /// Finds a marker by its id.
    /// </summary>
    IThreeSixtyDegreeMediaMarker FindThreeSixtyDegreeMediaMarker(string markerId);

    /// <summary>
    /// Lists all markers on the slide.
    /// </summary>
    IEnumerable<IThreeSixtyDegreeMediaMarker> FindThreeSixtyDegreeMediaMarkers();

    /// <summary>
    /// Marker JSON data keyed by marker id.
    /// </summary>
    IDictionary<string, string> GetMarkerDataJsonDictionary();

    (IEnumerable<Zaldaren.Bridgewater.Player.Objects.Data.bwThreeSixtyMediaMarker> markers, IEnumerable<Zaldaren.Bridgewater.Player.Events.bwEvent> events, IEnumerable<Zaldaren.Bridgewater.Player.bwAssetBase> assets) GetMarkerPublishData(IPlayerService service,
        Zaldaren.Bridgewater.Player.Objects.StageObjects.bwThreeSixtyImage imageStageObject,
        Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide);

    /// <summary>
    /// Highest numbered index in use, used when numbering the next marker.
    /// </summary>
    int GetMaxMarkerNumberedIndex();

    /// <summary>
    /// Raises MarkerUpdated for the given marker data.
    /// </summary>
    void NotifyMarkerUpdated(MarkerMessageData markerData);

    /// <summary>
    /// Reason is passed as a number here.
    /// </summary>
    void NotifySelectedMarkerChanged(IThreeSixtyDegreeMediaMarker marker, ulong selectionReason);

    /// <summary>
    /// Updates a marker using markerdata json.
    /// </summary>
    /// <param name="markerDataJson">The marker data json.</param>
    void UpdateMarker(string markerDataJson);

    /// <summary>
    /// Updates the marker data from json dictionary.  This does not override any local values and only changes the source values which may safely 
    /// be overriden when a language is preserved and also does not affect the jsons outputted by <see cref="GetMarkerDataJsonDictionary"/>.
    /// </summary>
    /// <param name="markerDataJsonDictionary">The marker data json dictionary.</param>
    void UpdateMarkerDataFromJson(IDictionary<string, string> markerDataJsonDictionary);

    /// <summary>
    /// Sets the localizable translation units.
    /// </summary>
    /// <param name="units">The units.</param>
    void SetLocalizableTranslationUnits(Zaldaren.Design.Localization.Analytics.LocalizationAnalytics.LocalizableTranslationUnits units);
}
