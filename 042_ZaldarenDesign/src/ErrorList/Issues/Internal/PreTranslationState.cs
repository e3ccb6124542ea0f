/*
 * Holds a snapshot of five layout values for a shape (overflow flag, scroll-bar flag, shape size,
 * text size and line count) and carries it through three routes: a copy constructor, binary
 * serialization through ISerializable, and XML through IXSerializable. The binary and XML routes
 * share the key names in SerializationConstants, so renaming a constant changes both formats at
 * once. In XML the two flags and the line count are attributes, while the two sizes are child
 * elements.
 */
using System;
using System.Xml.Linq;
using System.Runtime.Serialization;
using System.Drawing;
using Zaldaren.Runtime.Serialization;
namespace Zaldaren.Design.ErrorList.Issues.Internal;

[AutoCloneable(false)]
[Serializable]
internal sealed class PreTranslationState : IXSerializable, ISerializable
{
    private static class SerializationConstants
    {
        public const string TextOverflowsBounds = "textOverflowsBounds";
        public const string HasScrollBars = "hasScrollBars";
        public const string ShapeSize = "shapeSz";
        public const string TextSize = "textSz";
        public const string LineCount = "lineCount";
    }

    public bool TextOverflowsBounds { get; set; }

    public bool HasScrollBars { get; set; }

    public Size ShapeSize { get; set; }

    public Size TextSize { get; set; }

    public int LineCount { get; set; }

    public PreTranslationState()
    {
    }

    /// <summary>
    /// Copies every field from other; copyOptions is not read because all five members are value
    /// types, so plain assignment already gives an independent copy.
    /// </summary>
    public PreTranslationState(PreTranslationState other, CopyOptions copyOptions)
    {
        TextOverflowsBounds = other.TextOverflowsBounds;
        HasScrollBars = other.HasScrollBars;
        ShapeSize = other.ShapeSize;
        TextSize = other.TextSize;
        LineCount = other.LineCount;
    }

    public PreTranslationState(XElement element, IXContext context)
    {
        ReadXElement(element, context);
    }

    /// <summary>
    /// The second argument of each read is the property's current value, which at this point is
    /// still its default: false, an empty size or zero.
    /// </summary>
    private PreTranslationState(SerializationInfo info, StreamingContext context)
    {
        TextOverflowsBounds = info.GetBoolean(SerializationConstants.TextOverflowsBounds, TextOverflowsBounds);
        HasScrollBars = info.GetBoolean(SerializationConstants.HasScrollBars, HasScrollBars);
        ShapeSize = info.GetSize(SerializationConstants.ShapeSize, ShapeSize);
        TextSize = info.GetSize(SerializationConstants.TextSize, TextSize);
        LineCount = info.GetInt32(SerializationConstants.LineCount, LineCount);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(SerializationConstants.TextOverflowsBounds, TextOverflowsBounds);
        info.AddValue(SerializationConstants.HasScrollBars, HasScrollBars);
        info.AddValue(SerializationConstants.ShapeSize, ShapeSize);
        info.AddValue(SerializationConstants.TextSize, TextSize);
        info.AddValue(SerializationConstants.LineCount, LineCount);
    }

    public XElement CreateXElement(IXWriter writer, XName name = null)
    {
        // The optional name is in fact required: a null name throws ArgumentNullException before
        // any content is built.
        var result = new XElement(name ?? throw new ArgumentNullException(nameof(name)));

        result.Add(new XAttribute(SerializationConstants.TextOverflowsBounds, TextOverflowsBounds));
        result.Add(new XAttribute(SerializationConstants.HasScrollBars, HasScrollBars));
        result.Add(new XAttribute(SerializationConstants.LineCount, LineCount));
        // Sizes go in as child elements named shapeSz and textSz, which ReadXElement looks up by
        // the same names.
        result.Add(ShapeSize.CreateXElement(SerializationConstants.ShapeSize));
        result.Add(TextSize.CreateXElement(SerializationConstants.TextSize));

        return result;
    }

    public void ReadXElement(XElement element, IXContext context)
    {
        // These casts use XAttribute's explicit conversions to bool and int, so a missing
        // attribute throws rather than giving a default; all three attributes are required.
        TextOverflowsBounds = (bool) element.Attribute(SerializationConstants.TextOverflowsBounds);
        HasScrollBars = (bool) element.Attribute(SerializationConstants.HasScrollBars);
        LineCount = (int) element.Attribute(SerializationConstants.LineCount);

        // Size elements are optional: when one is absent the property keeps its existing value,
        // which is the default when called from the XML constructor.
        ShapeSize = element.HasElement(SerializationConstants.ShapeSize)
            ? element.Element(SerializationConstants.ShapeSize).ToSize()
            : ShapeSize;

        TextSize = element.HasElement(SerializationConstants.TextSize)
            ? element.Element(SerializationConstants.TextSize).ToSize()
            : TextSize;
    }
}
