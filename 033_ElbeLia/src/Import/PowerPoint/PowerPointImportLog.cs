/*
 * Writes the PowerPoint importer's progress and error messages to one shared Serilog logger. The
 * per-part and per-shape start methods each end in an Information message. The assertion and
 * exception helpers write Error messages and never throw, so import code can report a broken
 * expectation and keep going. The logger is resolved from the application container once, when the
 * class is first used, and tagged with the importer's type as its source context.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Zaldaren.Configuration;
using Zaldaren.Design;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using Autofac;
using DocumentFormat.OpenXml.Packaging;
using Serilog;
using SerilogTracing;

namespace ElbeLia.Import.PowerPoint;

internal static class PowerPointImportLog
{
    /// <summary>
    /// Set by the static initializer, so the container must already be built before the first
    /// logging call. If resolving fails, that first use throws a type initialization exception.
    /// </summary>
    public static ILogger Logger { get; } = ContainerFactoryBase.Container.Resolve<ILogger>().ForContext<PowerPointImporter>();

    public static void PartStart(string typeText, OpenXmlPart part)
    {
        Logger.Information("Importing {PartTypeText} '{PartUri}'...", typeText, part.Uri);
    }

    public static void ThemeStart(ThemePart part)
    {
        PartStart("theme", part);
    }

    public static void SlideMasterStart(SlideMasterPart part)
    {
        PartStart("slide master", part);
    }

    public static void SlideLayoutStart(SlideLayoutPart part)
    {
        PartStart("slide layout", part);
    }

    public static void SlideStart(SlidePart part)
    {
        PartStart("slide", part);
    }

    public static void ShapeStart(Shapelike shapelike)
    {
        var elementType = shapelike.Element; // No XSD to canonical XML here.
        // Gives the element's tag as written in the XML, for example "p:sp" for prefix "p" and
        // local name "sp"; the group and SmartArt variants below build it the same way.
        var typeText = elementType.Prefix + ":" + elementType.LocalName;
        Logger.Information("Importing '{OpenXmlType}', shape ID {ShapeId}...", typeText, shapelike.Id);
    }

    public static void GroupChildShapeStart(Shapelike shapelike)
    {
        var elementType = shapelike.Element; // No XSD to canonical XML here.
        var typeText = elementType.Prefix + ":" + elementType.LocalName;
        Logger.Information("Importing group child '{OpenXmlType}', shape ID {ShapeId}...", typeText, shapelike.Id);
    }

    public static void SmartArtChildShapeStart(Shapelike shapelike)
    {
        var elementType = shapelike.Element; // No XSD to canonical XML here.
        var typeText = elementType.Prefix + ":" + elementType.LocalName;
        Logger.Information("Importing SmartArt child '{OpenXmlType}', shape ID {ShapeId}...", typeText, shapelike.Id);
    }

    public static void ShapeImported(Shapelike shapelike, IShape storylineShape)
    {
        Logger.Information("Imported shape ID {ShapeId} as {StorylineShapeTypeFullName}", shapelike.Id, storylineShape.Type.FullName);
    }

    public static void ShapeSkipped(Shapelike shapelike)
    {
        Logger.Information("Skipped shape ID {ShapeId}", shapelike.Id);
    }


    // Miscellaneous:

    public static void Assert(bool condition, string message)
    {
        if (!condition)
        {
            AssertFail(message);
        }
    }

    public static void AssertFail(string message)
    {
        // A null message writes nothing, so passing null turns an assertion into a no-op.
        if (message != null)
        {
            // The ":l" format makes Serilog render the string without surrounding quotes.
            Logger.Error("{AssertionMessage:l}", message);
        }
    }

    /// <summary>
    /// Lets a caller log a failed expectation and return a fallback value in one expression, such
    /// as returning AssertFailWithValue(0, message).
    /// </summary>
    public static T AssertFailWithValue<T>(T value, string message)
    {
        AssertFail(message);
        return value;
    }

    public static void Exception(Exception exception)
    {
        // Only one level is unwrapped; after that, the inner exception supplies both the logged
        // message and the attached exception.
        if (exception is TargetInvocationException && (exception.InnerException is not null))
        {
            // Unwrap 'reflection invocation' exception stuff.
            exception = exception.InnerException;
        }
        var message = exception.Message;
        // An exception whose Message is null is not logged at all.
        if (message != null)
        {
            Logger.Error(exception, "{ErrorMessage:l}", message);
        }
    }
}
