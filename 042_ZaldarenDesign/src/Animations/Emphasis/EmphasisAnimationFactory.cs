using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations.Emphasis;

/// <summary>
/// Factory for creating emphasis animations.
/// </summary>
public static class EmphasisAnimationFactory
{
    /// <summary>
    /// Creates a new emphasis animation of the specified type.
    /// </summary>
    public static IShapeEmphasisAnimation CreateEmphasisAnimation(ShapeEmphasisAnimation emphasisAnimationType)
    {
        // GetInfo indexes the info map, so a type with no info entry throws rather than returning
        // null.
        return emphasisAnimationType.GetInfo().Build();
    }

    /// <summary>
    /// Creates an emphasis animation from an XML element.
    /// </summary>
    public static IShapeEmphasisAnimation? CreateEmphasisAnimation(XElement xelement, IXContext context)
    {
        // Matching is by local name only, ignoring the XML namespace.
        var info = EmphasisAnimationInfo.GetInfoFromXmlElementName(xelement.Name.LocalName);
        // An unknown element name yields null instead of an animation, so callers must handle
        // null.
        return info?.Build(xelement, context);
    }
}
