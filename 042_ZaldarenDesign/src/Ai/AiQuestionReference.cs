/*
 * Stores a pair of GUIDs linking a source object to a question slide, and round-trips them through
 * an XML element and through SerializationInfo using the same two key names. IsValid always
 * rejects empty ids. When it is given a project, it also requires that the question slide exists
 * and that the source id matches a scene, slide, layer or shape. Both the XML constructor and the
 * SerializationInfo constructor pass their values to the two-GUID constructor, so a value that
 * cannot be read ends up as Guid.Empty.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Runtime.Serialization;
using System;
using System.Linq;

namespace Zaldaren.Design.Ai;

/// <summary>
/// An AI reference that points to a specific slide in a question bank pool.
/// </summary>
[Serializable]
public sealed record AiQuestionReference : IAiReference
{
    internal const string LocalName = "questionReference";
    /// <summary>
    /// The same key names are used for the XML attributes and the SerializationInfo entries, so
    /// renaming one changes what both formats read and write.
    /// </summary>
    private const string SourceShapeIdAttributeName = "sourceShapeId";
    private const string QuestionSlideIdAttributeName = "questionSlideId";

    /// <summary>
    /// The GUID of the source object.
    /// </summary>
    public Guid SourceId { get; init; }

    /// <summary>
    /// The GUID of the question slide within the pool project.
    /// </summary>
    public Guid QuestionSlideId { get; init; }

    /// <inheritdoc />
    public bool IsValid(IProject? project = null)
    {
        // Either empty id fails before any project lookup is attempted.
        if (SourceId == Guid.Empty || QuestionSlideId == Guid.Empty)
        {
            return false;
        }

        // Without a project, only the empty-id check can be made.
        if (project is null)
        {
            return true;
        }

        // The source id is searched from the outside in: scenes, then their slides, then each
        // slide's SubSlides, and finally every shape. For example, a source id that belongs to a
        // layer is found by the innermost Any.
        return project.GetSlide(QuestionSlideId) is not null
               && (project.GetAllScenes().Any(scene => scene.Guid == SourceId
                                                       || scene.Slides.Any(slide => slide.Guid == SourceId
                                                                                    || slide.SubSlides.Any(
                                                                                        layer =>
                                                                                            layer.Guid ==
                                                                                            SourceId)))
                   || project.GetAllShapes().Any(shape => shape.Guid == SourceId));
    }

    /// <inheritdoc />
    public AiQuestionReference(Guid sourceId, Guid questionSlideId)
    {
        SourceId = sourceId;
        QuestionSlideId = questionSlideId;
    }

    /// <inheritdoc />
    public AiQuestionReference(AiQuestionReference other, CopyOptions copyOptions) : this(other)
    {
    }

    /// <summary>
    /// Reads the element CreateXElement writes; a missing or unreadable id becomes Guid.Empty,
    /// which IsValid then rejects.
    /// </summary>
    public AiQuestionReference(XElement xelement, IXContext context) :
        this(ReadGuid(xelement, SourceShapeIdAttributeName), ReadGuid(xelement, QuestionSlideIdAttributeName))
    {
    }

    /// <summary>
    /// A null element, a missing attribute or malformed text all make TryParse fail, and the result
    /// is Guid.Empty.
    /// </summary>
    private static Guid ReadGuid(XElement xelement, XName attributeName) =>
        Guid.TryParse(xelement?.Attribute(attributeName)?.Value, out var value) ? value : Guid.Empty;

#pragma warning disable SYSLIB0051
    /// <summary>
    /// A missing or non-Guid entry gives null from the as-cast, which falls back to Guid.Empty.
    /// </summary>
    private AiQuestionReference(SerializationInfo info, StreamingContext context) : 
        this(info.GetValue(SourceShapeIdAttributeName, typeof(Guid)) as Guid? ?? Guid.Empty,
            info.GetValue(QuestionSlideIdAttributeName, typeof(Guid)) as Guid? ?? Guid.Empty)
    {
    }
#pragma warning restore SYSLIB0051

    /// <inheritdoc />
    public XElement CreateXElement(IXWriter writer, XName? name = null)
    {
        // XAttribute writes each Guid in its standard hyphenated form, which ReadGuid parses back.
        return new XElement(
            name ?? LocalName,
            new XAttribute(SourceShapeIdAttributeName, SourceId),
            new XAttribute(QuestionSlideIdAttributeName, QuestionSlideId));
    }

    /// <inheritdoc />
#pragma warning disable SYSLIB0051
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue(SourceShapeIdAttributeName, SourceId);
        info.AddValue(QuestionSlideIdAttributeName, QuestionSlideId);
    }
#pragma warning restore SYSLIB0051
}
