using System.Xml.Linq;
using Zaldaren.Design.Document;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Builds model objects from XML through a reading context: the streaming context of a project
/// load builds them itself; any other context goes through the program's class factory.
/// </summary>
public static class ClassFactoryContextExtensions
{
    public static ITriggerBase CreateTrigger(this IXContext context, XElement xelement) =>
        context is IXStreamingContext streamingContext
            ? streamingContext.CreateTrigger(xelement)
            : Instances.ClassFactory?.CreateTrigger(xelement, context);

    public static IVariable CreateVariable(this IXContext context, XElement xelement) =>
        context is IXStreamingContext streamingContext
            ? streamingContext.CreateVariable(xelement)
            : Instances.ClassFactory?.CreateVariable(xelement, context);

    public static IShape CreateShape(this IXContext context, XElement xelement) =>
        context is IXStreamingContext streamingContext
            ? streamingContext.CreateShape(xelement)
            : Instances.ClassFactory?.CreateShape(xelement, context);

    public static ISlide CreateSlide(this IXContext context, XElement xelement) =>
        context is IXStreamingContext streamingContext
            ? streamingContext.CreateSlide(xelement)
            : Instances.ClassFactory?.CreateSlide(xelement, context);
}
