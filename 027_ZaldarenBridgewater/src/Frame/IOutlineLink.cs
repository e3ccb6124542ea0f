using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    /// <summary>
    /// The emptySceneId parameter has no documentation here. It defaults to null like
    /// translationId.
    /// </summary>
    public interface IOutlineLink
    {
        /// <summary>
        /// AddLink creates an entry in the navigation menu
        /// </summary>
        /// <param name="strSlideId">target of the hyperlink</param>
        /// <param name="text">the text used in the outline to represent the link</param>
        /// <param name="slideTitle">The text of the title used in the player.</param>
        /// <param name="bExpand">Should this item be expanded in the outline</param>
        /// <param name="group">Should this item be grouped with the previous item in the outline</param>
        /// <param name="translationId">Optional.  The translation ID.  If specified, you can use @$[id] to insert text to be translated at run time using the translated text for the matching translation Id.  If not specified, the value of 'text' is used</param>
        /// <returns>The outline link object uses to represent the link.</returns>
        bwOutlineLink AddLink(string strSlideId, string text, string slideTitle = "", bool bExpand = true, bool group = false, string translationId = null, string emptySceneId = null);

        List<bwOutlineLink> Links { get; }
    }

    /// <summary>
    /// Marks whether an outline link targets a slide or an action.
    /// </summary>
    public interface ITypedOutlineLink
    {
        eLinkType Type { get; set; }
    }

}
