/*
 * Static helpers that map slides, shapes, assets and triggers to the ids used to group translation
 * units. GetParentId gives the root slide's key for shape states, sub slides and backing slides,
 * and the element's own key for a shape state that is its own root slide or for any other slide;
 * null gives an empty string.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Globalization;
using System.Collections.Generic;

namespace Zaldaren.Design.Localization;

public static class TranslationUnitHelper
{
    public static string GetParentId(ISlideBase slide) =>
        slide switch
        {
            null => string.Empty,
            IShapeState {RootSlide: var rootSlide} when rootSlide == slide => slide.UniqueKey,
            IShapeState shapeState => shapeState.RootSlide.UniqueKey,
            ISubSlide or IThreeSixtyDegreeMediaBackingSlide => slide.RootSlide.UniqueKey,
            _ => slide.UniqueKey,
        };

    public static ISlideBase GetSubSlide(ISlideBase slide) =>
        slide switch
        {
            ISubSlide subSlide => subSlide,
            IShapeState { Slide: ISubSlide subShape} => subShape,
            _ => null,
        };

    public static IEnumerable<string> GetTranslationGroupIdsForAsset(IAsset asset)
    {
        return new List<string> { asset.UniqueKey };
    }
    
    /// <summary>
    /// The id on Path wins when Path is set; otherwise the unit's own Id is used.
    /// </summary>
    public static string GetId(this ITranslationUnitIdentity unit) =>
        unit.Path?.Id ?? unit.Id;

    public static ISlideBase GetSlideForTrigger(ITrigger trigger)
    {
        return trigger switch
        {
            IShape shape => shape.Slide,
            ISlideBase sb => sb,
            _ => trigger.RootSlide,
        };
    }
}
