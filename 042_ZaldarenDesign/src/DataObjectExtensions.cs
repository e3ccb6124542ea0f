/*
 * Extension methods that move designer content between a Windows Forms IDataObject and the app.
 * Shapes are written as a PNG temp file plus a white-backed bitmap, unless a single shape writes
 * its own data. Each clipboard payload kind is detected by its XML format name and read back as a
 * string, which is passed to the payload type's constructor. Reads retry a few times; if they
 * still fail, LogClipboardError sends a silent error report and the caller gets null or default.
 * Image failures that IsRecoverableClipboardImageFailure accepts are logged as warnings instead of
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Design.Triggers;
using Zaldaren.Diagnostics;
using static Zaldaren.Instances;
using Zaldaren.IO;
using Zaldaren.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace Zaldaren.Design;

public static class DataObjectExtensions
{
    /// <summary>
    /// Writes shapes for pasting elsewhere. With exactly one shape, that shape first gets to fill
    /// the data object through AddToClipboardData, and a true return means nothing else is added.
    /// </summary>
    public static void AddShapesAsImage(this IDataObject dataObject, IReadOnlyList<IShape> shapes)
    {
        var shapeList = shapes;
        if (shapeList.Count == 1 && shapeList[0].AddToClipboardData(dataObject))
        {
            return;
        }

        // Reached with an empty list or with one shape that declined. The Count == 1 test above
        // short-circuits, so an empty list is never indexed.
        if (shapeList.Count <= 0)
        {
            return;
        }

        try
        {
            var tempFile = PathHelper.GetTempFileName(".png");
            new SaveShapesAsImageHelper().SaveImage(shapeList, tempFile, ImageFormat.Png);
            // The file path is offered as a FileDrop before the bitmap is built, so if the bitmap
            // step throws, the file drop stays in the data object.
            dataObject.SetData(DataFormats.FileDrop, new[] { tempFile });

            // Image.FromFile keeps the temp file open until this image is disposed at the end of
            // the try block.
            using var image = Image.FromFile(tempFile);
            // The data object keeps the bitmap (the clipboard reads it later), so it is not disposed here.
            var bmp = new Bitmap(image.Width, image.Height);
            using (var graphics = Graphics.FromImage(bmp))
            {
                // Painting white first means transparent pixels of the PNG appear white in the
                // Bitmap format.
                graphics.Clear(Color.White);
                graphics.DrawImage(image, new PointF(0, 0));
            }
            dataObject.SetData(DataFormats.Bitmap, true, bmp);
        }
        catch (Exception ex) when (IsRecoverableClipboardImageFailure(ex))
        {
            // Only exceptions accepted by IsRecoverableClipboardImageFailure land here; any other
            // exception propagates to the caller.
            Log.Warning(ex, "Failed to add shapes as image to clipboard");
        }
    }

    /// <summary>
    /// Polls GetData up to three times and sleeps 100 ms after each miss, so a read that never
    /// succeeds blocks the calling thread for about 300 ms before returning default. The last value
    /// read, whether null or the wrong type, goes to LogClipboardError.
    /// </summary>
    public static T? TryGetTypedData<T>(this IDataObject dataObject, string format)
    {
        object? data = null;
        for (var i = 0; i < 3; i++)
        {
            data = dataObject.GetData(format);
            if (data is T typedData)
            {
                return typedData;
            }

            Thread.Sleep(100);
        }
        LogClipboardError(dataObject, format, data, typeof(T));
        return default;
    }

    /// <summary>
    /// Uses the same three-try, 100 ms retry as TryGetTypedData, but accepts any string and builds
    /// T by passing it to a public constructor of T that takes a string. The first string read is
    /// used without further checks.
    /// </summary>
    public static T? TryGetTypedDataFromXml<T>(this IDataObject dataObject, string format)
    {
        object? data = null;
        for (var i = 0; i < 3; i++)
        {
            data = dataObject.GetData(format);
            if (data is string xmlData)
            {
                return (T?)Activator.CreateInstance(typeof(T), xmlData);
            }

            Thread.Sleep(100);
        }
        LogClipboardError(dataObject, format, data, typeof(T));
        return default;
    }

    /// <summary>
    /// All Contains* checks return false for a null data object and only test whether the format
    /// name is present. They neither read nor parse the payload.
    /// </summary>
    public static bool ContainsGuides(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(GuideClipboardData.XmlDataFormat.Name);
    }

    public static bool ContainsTriggers(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(TriggerClipboardData.XmlDataFormat.Name);
    }

    public static bool ContainsShapes(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(ShapeClipboardData.XmlDataFormat.Name);
    }

    public static bool ContainsSlides(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(SlideClipboardData.XmlDataFormat.Name);
    }

    public static bool ContainsSubSlides(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(SubSlideClipboardData.XmlDataFormat.Name);
    }

    public static bool ContainsScenes(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(SceneClipboardData.XmlDataFormat.Name);
    }

    public static bool ContainsLayouts(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(LayoutClipboardData.XmlDataFormat.Name);
    }

    public static bool ContainsMasterSlides(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(MasterSlideClipboardData.XmlDataFormat.Name);
    }

    public static bool ContainsThreeSixtyDegreeMedia(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaClipboardData.XmlDataFormat.Name);
    }

    public static bool ContainsHyperlinks(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(HyperlinkClipboardData.XmlDataFormat.Name);
    }


    public static bool ContainsVariables(this IDataObject dataObject)
    {
        return dataObject != null && dataObject.GetDataPresent(VariablesClipboardData.XmlDataFormat.Name);
    }


    public static IGuideClipboardData? TryGetGuideClipboardData(this IDataObject dataObject)
    {
        return dataObject.TryGetTypedDataFromXml<GuideClipboardData>(GuideClipboardData.XmlDataFormat.Name);
    }

    public static ISlideClipboardData? GetSlideClipboardData(this IDataObject dataObject)
    {
        return dataObject.TryGetTypedDataFromXml<SlideClipboardData>(SlideClipboardData.XmlDataFormat.Name);
    }

    public static ISubSlideClipboardData? GetSubSlideClipboardData(this IDataObject dataObject)
    {
        return dataObject.TryGetTypedDataFromXml<SubSlideClipboardData>(SubSlideClipboardData.XmlDataFormat.Name);
    }

    public static ISceneClipboardData? GetSceneClipboardData(this IDataObject dataObject)
    {
        return dataObject.TryGetTypedDataFromXml<SceneClipboardData>(SceneClipboardData.XmlDataFormat.Name);
    }

    public static ILayoutClipboardData? TryGetLayoutClipboardData(this IDataObject dataObject)
    {
        return dataObject.TryGetTypedDataFromXml<LayoutClipboardData>(LayoutClipboardData.XmlDataFormat.Name);
    }

    public static IMasterSlideClipboardData? TryGetMasterSlideClipboardData(this IDataObject dataObject)
    {
        return dataObject.TryGetTypedDataFromXml<MasterSlideClipboardData>(MasterSlideClipboardData.XmlDataFormat.Name);
    }

    public static IShapeClipboardData? GetShapeClipboardData(this IDataObject dataObject)
    {
        return dataObject.TryGetTypedDataFromXml<ShapeClipboardData>(ShapeClipboardData.XmlDataFormat.Name);
    }

    public static ThreeSixtyDegreeMedia.IThreeSixtyDegreeMediaClipboardData? GetThreeSixtyDegreeMediaClipboardData(this IDataObject dataObject)
    {
        return dataObject.TryGetTypedDataFromXml<ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaClipboardData>(ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaClipboardData.XmlDataFormat.Name);
    }

    public static IHyperlinkClipboardData? TryGetHyperlinkClipboardData(this IDataObject dataObject)
    {
        // The hyperlink and variables readers return null at once for a null data object, without
        // entering the retry loop.
        if (dataObject == null)
        {
            return null;
        }

        return dataObject.TryGetTypedDataFromXml<HyperlinkClipboardData>(HyperlinkClipboardData.XmlDataFormat.Name);
    }

    public static IVariablesClipboardData? TryGetVariablesClipboardData(this IDataObject dataObject)
    {
        if (dataObject == null)
        {
            return null;
        }

        return dataObject.TryGetTypedDataFromXml<VariablesClipboardData>(VariablesClipboardData.XmlDataFormat.Name);
    }

    /// <summary>
    /// Decides which failures in AddShapesAsImage are swallowed: argument errors, plus whatever
    /// IsOutOfMemoryOrGdiPlusOutOfMemoryStatus accepts.
    /// </summary>
    internal static bool IsRecoverableClipboardImageFailure(Exception exception)
    {
        return exception is ArgumentException || exception.IsOutOfMemoryOrGdiPlusOutOfMemoryStatus();
    }

    private static void LogClipboardError(IDataObject data, string format, object? retrievedData, Type expectedDataType)
    {
        bool? isDataPresent = null;
        try
        {
            // Calling GetDataPresent can itself throw on a bad clipboard — guard it
            // so reporting can't fail and the caller still gets a safe default.
            isDataPresent = data.GetDataPresent(format);
        }
        catch
        {
        }

        // Yields "True" or "False", or "(unknown)" when GetDataPresent threw.
        var dataPresentForFormat = isDataPresent.HasValue ? isDataPresent.Value.ToString() : "(unknown)";
        // A null value means nothing was read for the format. A non-null value means data existed
        // but had the wrong type, so that report also carries the actual type name.
        if (retrievedData is null)
        {
            var exception = new Exception("Failed to get clipboard data object")
            {
                Data =
                {
                    ["RequestedType"] = expectedDataType.FullName,
                    ["Format"] = format,
                    ["DataPresentForFormat"] = dataPresentForFormat,
                }
            };
            // Forget discards the report task, so the caller does not wait for the report to be
            // sent.
            ErrorReporter.SendSilentlyAsync(exception).Forget();
        }
        else
        {
            var exception = new Exception("Failed to cast clipboard data object to requested type")
            {
                Data =
                {
                    ["RequestedType"] = expectedDataType.FullName,
                    ["ActualType"] = retrievedData.GetType().FullName,
                    ["Format"] = format,
                    ["DataPresentForFormat"] = dataPresentForFormat,
                }
            };
            ErrorReporter.SendSilentlyAsync(exception).Forget();
        }
    }
}
