using System.Collections.Generic;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Globalization.HumanTranslationReview;
namespace Zaldaren.Design.Localization;

public static class TranslationsPathFactory
{
    /// <summary>
    /// JumpToContextId is the slide's parent. Id is prefixed with ancestor keys so it stays unique.
    /// </summary>
    public static TranslationsPath Create(PlayerObjectType playerObjectType, ISlideBase? slide, string uniqueKey, string propertyName = null)
    {
        var translationsPath = new TranslationsPath
        {
            PlayerObjectType = playerObjectType,
            JumpToContextId = TranslationUnitHelper.GetParentId(slide),
            Id = GetHierarchicalId(slide, uniqueKey),
            PropertyName = propertyName
        };

        return translationsPath;
    }

    private static string GetHierarchicalId(ISlideBase? slide, string uniqueKey)
    {
        // If a shape has been passed in, we want to get all parent shape ids appended to it, to ensure that
        // the ids used for xliff identification are unique, otherwise the Review page cannot find the object 
        // when looking it up by unique id
        if (slide == null)
        {
            // Without a slide, the key is used on its own.
            return uniqueKey;
        }

        List<string> hierarchicalIdParts = new List<string>();

        ISlideBase? parent = slide;
        // Each level adds its own key and moves to its container. Master slides, slides and
        // unrecognised types end the walk without adding a key.
        while(parent != null)
        {
            switch(parent)
            {
                // A shape state that is its own root adds no level here, so it drops through to
                // the later cases.
                case IShapeState ss when ss.RootSlide != parent:
                    hierarchicalIdParts.Add(parent.UniqueKey);
                    parent = ss.RootSlide;
                    break;
                case ISubSlide ss:
                    hierarchicalIdParts.Add(parent.UniqueKey);
                    parent = ss.RootSlide;
                    break;
                case IThreeSixtyDegreeMediaBackingSlide ss:
                    hierarchicalIdParts.Add(parent.UniqueKey);
                    parent = ss.RootSlide;
                    break;
                case ILayout ss:
                    hierarchicalIdParts.Add(parent.UniqueKey);
                    // A layout with no master ends the walk.
                    parent = ss.Layouts?.MasterSlide;
                    break;
                case IMasterSlide or ISlide:
                    parent = null;
                    break;
                default:
                    parent = null;
                    break;
            }
        }

        // The loop radiates in such a way that we end up with the child key part first, so we need to reverse it
        hierarchicalIdParts.Reverse();

        hierarchicalIdParts.Add(uniqueKey);

        // Example: shape state S2 on layout L1 with key K walks S2, then L1, then the master. That
        // gives "L1_S2_K".
        return string.Join("_", hierarchicalIdParts);
    }
}
