using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DocumentFormat.OpenXml;
using Zaldaren;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace ElbeLia.Import.PowerPoint.OpenXml;

using Drawing = DocumentFormat.OpenXml.Drawing;

/// <summary>
/// Utility methods for OpenXml types
/// </summary>
internal static class OpenXmlTypes
{
    // Notes:
    // - All Raw Value Types are documented in Section 9.3.5 (see: http://www.ecma-international.org/publications/standards/Ecma-376.htm)
    // - V-Ecma = Volume of Ecma-376 that the value type definition is located in

    /// <summary>
    /// Metric conversion factor to convert points to inches
    /// </summary>
    /// <remarks>
    /// This value is also used in logical pixel/physical pixel/millimeter conversions
    /// since the design for most points (e.g. font size) is measured in points, and
    /// we're required to scale them to meet the projection window's physical resolution
    /// requirements.
    /// </remarks>
    public const float PointsPerInch = 72;

    /// <summary>
    /// Metric conversion factor to convert inches to EMUS
    /// </summary>
    public const float EmusPerInch = 914400;

    /// <summary>
    /// Metric conversion factor to convert points to EMUS
    /// </summary>
    public const float EmusPerPoint = 12700;

    /// <summary>
    /// Metric conversion factor to convert logical pixels to EMUS
    /// </summary>
    public const float EmusPerLogicalPixel = 9525;

    /// <summary>
    /// Converts degrees to radians
    /// </summary>
    public static double RadiansFromDegrees(double degrees)
    {
        // This is the standard conversion. For example, 90 degrees gives π/2, about 1.5708.
        return Math.PI * degrees / 180.0;
    }

    /// <summary>
    /// Converts an OpenXmlElement into a null or valid object
    /// </summary>
    public static string Nullable(this StringValue value)
    {
        // A null wrapper and a present wrapper with no value are treated the same, so callers only
        // test the result for null.
        if (value == null || !value.HasValue)
        {
            return null;
        }

        return value.Value;
    }

    /// <summary>
    /// Converts an OpenXmlElement into a null or valid object
    /// </summary>
    public static T? Nullable<T>(this OpenXmlSimpleValue<T> value) where T : struct
    {
        // This has the same null rule as the string overload. The value type is lifted to T? so an
        // absent attribute is never read as default(T).
        if (value == null || !value.HasValue)
        {
            return null;
        }

        return value.Value;
    }

    /// <summary>
    /// Converts a percentage of the 0.01pt font size from PowerPoint to the slide's
    /// font size.
    /// </summary>
    /// <param name="value">Represented in PowerPoint as 1000 = 1%</param>
    /// <seealso cref="FloatFromPowerPointPercentage(Int32Value)"/>
    /// <remarks>
    /// This method is defined in the Ecma-376 3rd Ed. but doesn't HAVE to be implemented... hopefully
    /// it's implemented wherever necessary.
    /// </remarks>
    public static float FloatFromPowerPointPercentage(int value)
    {
        // Raw: STTextFontScale
        // V-Ecma-5, S-21.1.2.1.1
        return value / 100000f;
    }

    /// <summary>
    /// Converts a percentage of the 0.01pt font size from PowerPoint to the slide's
    /// font size.
    /// </summary>
    /// <param name="value">Represented in PowerPoint as 1000 = 1%</param>
    /// <seealso cref="FloatFromPowerPointPercentage(int)"/>
    /// <remarks>
    /// This method is defined in the Ecma-376 3rd Ed. but doesn't HAVE to be implemented... hopefully
    /// it's implemented wherever necessary.
    /// </remarks>
    public static float? FloatFromPowerPointPercentage(this Int32Value value)
    {
        // An absent attribute gives null rather than 0, so a missing scale is not read as 0%.
        if (value != null && value.HasValue)
        {
            // 100000 means 100%. For example, 50000 gives 0.5 and 62500 gives 0.625.
            return FloatFromPowerPointPercentage(value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Converts a percentage of an angle from PowerPoint to the slide's format.
    /// </summary>
    /// <param name="value">Represented in PowerPoint as 60000 = 1 degree (of clockwise rotation)</param>
    /// <remarks>Multiple all instances of this method by -1</remarks>
    public static float DegreesFromAngle(int value)
    {
        // Raw: ST_Angle
        // V-Ecma-5, S-20.1.10.3
        return value / 60000f;
    }

    /// <summary>
    /// Converts a percentage of an angle from PowerPoint to the slide's format.
    /// </summary>
    /// <param name="value">Represented in PowerPoint as 21,600,000 = 60,000 * 360 = 1 revolution</param>
    /// <remarks>Multiple all instances of this method by -1</remarks>
    public static float RadiansFromAngle(int value)
    {
        // Unlike DegreesFromAngle, this uses a precomputed factor, so the result is in radians
        // directly. There is no null handling because the parameter is a plain int.
        return (float)(value * 2.9088820866572157E-07);
    }

    /// <summary>
    /// Converts a percentage of an angle from PowerPoint to the slide's format.
    /// </summary>
    /// <param name="value">Represented in PowerPoint as 60000 = 1 degree (of clockwise rotation)</param>
    /// <seealso cref="DegreesFromAngle(int)"/>
    /// <remarks>Multiple all instances of this method by -1</remarks>
    public static float? DegreesFromAngle(this Int32Value value)
    {
        // This returns null when the attribute is absent, so a missing rotation can be told apart
        // from an explicit 0.
        if (value != null && value.HasValue)
        {
            // 60000 units make one degree. For example, 5400000 gives 90 and -2700000 gives -45.
            return DegreesFromAngle(value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Converts a PowerPoint X-coordinate into a logical display drawing X-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <remarks>We use this conversion masthematically in a few places, but it's not
    /// usually appropriate as an actual on-screen dimension since it doesn't factor the
    /// current display DPI.</remarks>
    /// <seealso cref="PointsFromEmus(Int64Value)"/>
    /// <seealso cref="PhysicalPixelsFromPositiveCoordinateX(long)"/>
    public static float LogicalPixelsFromPositiveCoordinateX(long value)
    {
        // Raw: UnsignedCoordinate
        // V-Ecma-5, S-20.1.10.73
        return value / EmusPerLogicalPixel;
    }

    /// <summary>
    /// Converts a PowerPoint X-coordinate into a logical display drawing X-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <seealso cref="PointsFromEmus(Int32Value)"/>
    /// <seealso cref="PhysicalPixelsFromPositiveCoordinateX(Int32Value)"/>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateX(long)"/>
    public static float? LogicalPixelsFromPositiveCoordinateX(this Int32Value value)
    {
        // The widening cast to long calls the long overload rather than recursing into this one.
        // Any int fits, so nothing is lost.
        if (value != null && value.HasValue)
        {
            // 914400 EMUs is one inch, which gives 96 logical pixels.
            return LogicalPixelsFromPositiveCoordinateX((long)value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    public static int? RoundedLogicalPixelsFromPositiveCoordinateX(this Int32Value value)
    {
        // This returns null when the attribute is absent, so a missing coordinate is not rounded
        // to pixel 0.
        if (value != null && value.HasValue)
        {
            // Math.Round uses banker's rounding, so a value exactly halfway rounds to the even
            // integer. For example, 23812.5 EMUs is 2.5 px, which rounds to 2, and 3.5 px rounds
            // to 4.
            return (int)Math.Round(LogicalPixelsFromPositiveCoordinateX((long)value.Value));
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Converts a PowerPoint X-coordinate into a logical display drawing X-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <seealso cref="PointsFromEmus(Int64Value)"/>
    public static float? LogicalPixelsFromPositiveCoordinateX(this Int64Value value)
    {
        if (value != null && value.HasValue)
        {
            // The long value passes straight through. Single-precision division can lose exactness
            // for very large EMU counts.
            return LogicalPixelsFromPositiveCoordinateX(value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Converts a PowerPoint Y-coordinate into a logical display drawing Y-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <seealso cref="PointsFromEmus(Int64Value)"/>
    public static float LogicalPixelsFromPositiveCoordinateY(long value)
    {
        // Raw: UnsignedCoordinate
        // V-Ecma-5, S-20.1.10.73
        return value / EmusPerLogicalPixel;
    }

    /// <summary>
    /// Converts a PowerPoint Y-coordinate into a logical display drawing Y-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <seealso cref="PointsFromEmus(Int32Value)"/>
    /// <seealso cref="PhysicalPixelsFromPositiveCoordinateY(Int32Value)"/>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateY(long)"/>
    public static float? LogicalPixelsFromPositiveCoordinateY(this Int32Value value)
    {
        // The widening cast picks the long overload, so this call does not recurse into itself.
        if (value != null && value.HasValue)
        {
            return LogicalPixelsFromPositiveCoordinateY((long)value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    public static int? RoundedLogicalPixelsFromPositiveCoordinateY(this Int32Value value)
    {
        if (value != null && value.HasValue)
        {
            // Banker's rounding applies here too. For example, 33337.5 EMUs is 3.5 px, which
            // rounds to 4, and 2.5 px rounds to 2.
            return (int)Math.Round(LogicalPixelsFromPositiveCoordinateY((long)value.Value));
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Converts a PowerPoint Y-coordinate into a logical display drawing Y-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <seealso cref="PointsFromEmus(Int64Value)"/>
    public static float? LogicalPixelsFromPositiveCoordinateY(this Int64Value value)
    {
        if (value != null && value.HasValue)
        {
            // The long value passes straight through to the long overload.
            return LogicalPixelsFromPositiveCoordinateY(value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    public static PointF? LogicalPixelPointFFromPoint2D(Drawing.Point2DType point2D)
    {
        // If either coordinate is missing, the method returns null rather than a point with a zero
        // axis. Callers can then tell an absent offset from a real origin.
        if (point2D == null || point2D.X == null || point2D.Y == null)
        {
            return null;
        }

        // X and Y are both checked above, so GetValueOrDefault never substitutes 0 here. It only
        // unwraps the float? returned by the Int64Value overloads.
        return new PointF(LogicalPixelsFromPositiveCoordinateX(point2D.X).GetValueOrDefault(),
            LogicalPixelsFromPositiveCoordinateY(point2D.Y).GetValueOrDefault());
    }

    public static PointF? LogicalPixelPointFFromSize2D(Drawing.PositiveSize2DType size2D)
    {
        // If either extent is missing, the method returns null, so a missing size is never read as
        // zero width or height.
        if (size2D == null || size2D.Cx == null || size2D.Cy == null)
        {
            return null;
        }

        // Cx and Cy are both checked above, so the defaults are never used. The size is returned
        // as a PointF, with Cx in X and Cy in Y. For example, a size of 9144000 by 6858000 EMUs
        // gives (960, 720).
        return new PointF(LogicalPixelsFromPositiveCoordinateX(size2D.Cx).GetValueOrDefault(),
            LogicalPixelsFromPositiveCoordinateY(size2D.Cy).GetValueOrDefault());
    }

    public static PointF LogicalPixelPointFFromDrawingPoint(Drawing.Point point)
    {
        // This step reads the raw integer EMUs. If parsing fails, the scaling step below is never
        // reached.
        Point rawPoint = PointFromDrawingPoint(point);
        // The parsed point is in raw EMUs, and each axis is divided by 9525. For example, (952500,
        // 1905000) becomes (100, 200) logical pixels.
        return new PointF(LogicalPixelsFromPositiveCoordinateX((long)rawPoint.X), LogicalPixelsFromPositiveCoordinateY((long)rawPoint.Y));
    }

    public static IEnumerable<PointF> LogicalPixelPointFsFromDrawingPointChildren(OpenXmlElement parent)
    {
        // This is lazy. Nothing is parsed until the caller enumerates, so parse exceptions surface
        // at enumeration time and not at this call. Only direct Drawing.Point children are read,
        // in document order.
        return parent.Elements<Drawing.Point>().Select(LogicalPixelPointFFromDrawingPoint);
    }

    /// <summary>
    /// Converts a PowerPoint X-coordinate into a physical display drawing X-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <remarks>We shouldn't need to presently use this since we're not drawing anything,
    /// just resolving things to logical display pixels.</remarks>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateX(Int32Value)"/>
    public static float PhysicalPixelsFromPositiveCoordinateX(long value)
    {
        // Raw: UnsignedCoordinate
        // V-Ecma-5, S-20.1.10.73
        float scale = ScreenDpi.GetDpiXScaleFactor();
        // The logical pixel value is multiplied by the current X DPI scale factor. With a factor
        // of 1.5, 9525 EMUs gives 1.5 physical pixels. The result changes with the display, so it
        // must not be cached across DPI changes.
        return value / EmusPerLogicalPixel * scale;
    }

    /// <summary>
    /// Converts a PowerPoint X-coordinate into a physical display drawing X-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <remarks>We shouldn't need to presently use this since we're not drawing anything,
    /// just resolving things to logical display pixels.</remarks>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateX(Int32Value)"/>
    public static float? PhysicalPixelsFromPositiveCoordinateX(this Int32Value value)
    {
        if (value != null && value.HasValue)
        {
            // The widening cast picks the long overload, which applies the DPI scale.
            return PhysicalPixelsFromPositiveCoordinateX((long)value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Converts a PowerPoint X-coordinate into a physical display drawing X-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <remarks>We shouldn't need to presently use this since we're not drawing anything,
    /// just resolving things to logical display pixels.</remarks>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateX(Int64Value)"/>
    public static float? PhysicalPixelsFromPositiveCoordinateX(this Int64Value value)
    {
        if (value != null && value.HasValue)
        {
            // The long value passes straight through to the DPI-scaled overload.
            return PhysicalPixelsFromPositiveCoordinateX(value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Converts a PowerPoint Y-coordinate into a physical display drawing Y-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <remarks>We shouldn't need to presently use this since we're not drawing anything,
    /// just resolving things to logical display pixels.</remarks>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateY(Int32Value)"/>
    public static float PhysicalPixelsFromPositiveCoordinateY(long value)
    {
        // Raw: UnsignedCoordinate
        // V-Ecma-5, S-20.1.10.73
        float scale = ScreenDpi.GetDpiYScaleFactor();
        // The Y DPI scale factor is queried on every call, separately from X, so non-square DPI
        // scales the two axes differently.
        return value / EmusPerLogicalPixel * scale;
    }

    /// <summary>
    /// Converts a PowerPoint Y-coordinate into a physical display drawing Y-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <remarks>We shouldn't need to presently use this since we're not drawing anything,
    /// just resolving things to logical display pixels.</remarks>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateY(Int32Value)"/>
    /// <seealso cref="PhysicalPixelsFromPositiveCoordinateY(long)"/>
    public static float? PhysicalPixelsFromPositiveCoordinateY(this Int32Value value)
    {
        if (value != null && value.HasValue)
        {
            // The widening cast picks the long overload, which applies the Y DPI scale.
            return PhysicalPixelsFromPositiveCoordinateY((long)value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Converts a PowerPoint Y-coordinate into a physical display drawing Y-coordinate
    /// </summary>
    /// <param name="value">Value calculated in PowerPoint's display coordinates, which are
    /// measured in EMUs. There are 9,525 EMUs per display pixel.</param>
    /// <remarks>We shouldn't need to presently use this since we're not drawing anything,
    /// just resolving things to logical display pixels.</remarks>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateY(Int64Value)"/>
    /// <seealso cref="PhysicalPixelsFromPositiveCoordinateY(long)"/>
    public static float? PhysicalPixelsFromPositiveCoordinateY(this Int64Value value)
    {
        if (value != null && value.HasValue)
        {
            // The long value passes straight through to the DPI-scaled overload.
            return PhysicalPixelsFromPositiveCoordinateY(value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Convert an X value to points based on the Emu value
    /// </summary>
    /// <param name="value">The value in Emu</param>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateX(Int64Value)"/>
    public static float PointsFromEmus(this long value)
    {
        // Raw: ST_Coordinate
        // V-Ecma-5, S-20.1.10.16
        return value / EmusPerPoint;
    }

    /// <summary>
    /// Convert an X value to points based on the Emu value
    /// </summary>
    /// <param name="value">The value in Emu</param>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateX(Int32Value)"/>
    public static float? PointsFromEmus(this Int32Value value)
    {
        if (value != null && value.HasValue)
        {
            // The widening cast picks the long overload. 12700 EMUs is 1 point, so 914400 EMUs is
            // 72 points.
            return PointsFromEmus((long)value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Convert an X value to points based on the Emu value
    /// </summary>
    /// <param name="value">The value in Emu</param>
    /// <seealso cref="LogicalPixelsFromPositiveCoordinateX(Int64Value)"/>
    public static float? PointsFromEmus(this Int64Value value)
    {
        if (value != null && value.HasValue)
        {
            // The long value passes straight through. For example, 152400 EMUs gives 12 points.
            return PointsFromEmus(value.Value);
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Convert PowerPoint's hundredths of a point into points
    /// </summary>
    /// <param name="value">The value in hundredths of a point; so a value of 1200 equals 12.0f</param>
    public static float? PointsFromHundredths(this Int32Value value)
    {
        // Raw: TextPoint
        // V-Ecma-5, S-21.1.2.1.9
        if (value != null && value.HasValue)
        {
            // The explicit int conversion unwraps the value, which the check above has confirmed
            // is present. For example, 1200 gives 12.0 and 1050 gives 10.5.
            return ((int)value) / 100f;
        }

        // This means the attribute was absent.
        return null;
    }

    /// <summary>
    /// Convert a drawing.Point to a Point
    /// </summary>
    public static Point PointFromDrawingPoint(this Drawing.Point point)
    {
        // A missing X or Y attribute reaches int.Parse as null, which throws
        // ArgumentNullException. Text that is not an integer throws FormatException. Either
        // exception stops the enclosing Select enumeration at that point.
        int x = int.Parse(point.X.Nullable());
        int y = int.Parse(point.Y.Nullable());
        return new Point(x, y);
    }

    public static PointF PointFFromDrawingPoint(Drawing.Point point)
    {
        // float.Parse uses the current culture, so the decimal separator it accepts depends on the
        // thread culture. A missing attribute throws here in the same way as
        // PointFromDrawingPoint.
        float x = float.Parse(point.X.Nullable());
        float y = float.Parse(point.Y.Nullable());
        return new PointF(x, y);
    }

    public static IEnumerable<PointF> PointFsFromDrawingPointChildren(this OpenXmlElement parent)
    {
        // This is lazy like LogicalPixelPointFsFromDrawingPointChildren. Values stay in their raw
        // units and are not scaled to pixels.
        return parent.Elements<Drawing.Point>().Select(PointFFromDrawingPoint);
    }

    /// <summary>
    /// Convert a color in preset color format to System.Drawing.Color
    /// </summary>
    public static Color ColorFromPresetColor(Drawing.PresetColorValues color)
    {
        // Raw: ST_PresetColorVal
        // V-Ecma-5, S-20.1.10.47
        switch (color)
        {
            case Drawing.PresetColorValues.AliceBlue:
                return Color.AliceBlue;
            case Drawing.PresetColorValues.AntiqueWhite:
                return Color.AntiqueWhite;
            case Drawing.PresetColorValues.Aqua:
                return Color.Aqua;
            case Drawing.PresetColorValues.Aquamarine:
                return Color.Aquamarine;
            case Drawing.PresetColorValues.Azure:
                return Color.Azure;
            case Drawing.PresetColorValues.Beige:
                return Color.Beige;
            case Drawing.PresetColorValues.Bisque:
                return Color.Bisque;
            case Drawing.PresetColorValues.Black:
                return Color.Black;
            case Drawing.PresetColorValues.BlanchedAlmond:
                return Color.BlanchedAlmond;
            case Drawing.PresetColorValues.Blue:
                return Color.Blue;
            case Drawing.PresetColorValues.BlueViolet:
                return Color.BlueViolet;
            case Drawing.PresetColorValues.Brown:
                return Color.Brown;
            case Drawing.PresetColorValues.BurlyWood:
                return Color.BurlyWood;
            case Drawing.PresetColorValues.CadetBlue:
                return Color.CadetBlue;
            case Drawing.PresetColorValues.Chartreuse:
                return Color.Chartreuse;
            case Drawing.PresetColorValues.Chocolate:
                return Color.Chocolate;
            case Drawing.PresetColorValues.Coral:
                return Color.Coral;
            case Drawing.PresetColorValues.CornflowerBlue:
                return Color.CornflowerBlue;
            case Drawing.PresetColorValues.Cornsilk:
                return Color.Cornsilk;
            case Drawing.PresetColorValues.Crimson:
                return Color.Crimson;
            case Drawing.PresetColorValues.Cyan:
                return Color.Cyan;
            case Drawing.PresetColorValues.DarkBlue:
            // The second preset name in the SDK maps to the same desktop color. The same holds for
            // every stacked case label below.
            case Drawing.PresetColorValues.DarkBlue2010:
                return Color.DarkBlue;
            case Drawing.PresetColorValues.DarkCyan:
            case Drawing.PresetColorValues.DarkCyan2010:
                return Color.DarkCyan;
            case Drawing.PresetColorValues.DarkGoldenrod:
            case Drawing.PresetColorValues.DarkGoldenrod2010:
                return Color.DarkGoldenrod;
            case Drawing.PresetColorValues.DarkGray:
            // The Gray and Grey spellings, including both second variants, map to one color.
            case Drawing.PresetColorValues.DarkGrey:
            case Drawing.PresetColorValues.DarkGray2010:
            case Drawing.PresetColorValues.DarkGrey2010:
                return Color.DarkGray;
            case Drawing.PresetColorValues.DarkGreen:
            case Drawing.PresetColorValues.DarkGreen2010:
                return Color.DarkGreen;
            case Drawing.PresetColorValues.DarkKhaki:
            case Drawing.PresetColorValues.DarkKhaki2010:
                return Color.DarkKhaki;
            case Drawing.PresetColorValues.DarkMagenta:
            case Drawing.PresetColorValues.DarkMagenta2010:
                return Color.DarkMagenta;
            case Drawing.PresetColorValues.DarkOliveGreen:
            case Drawing.PresetColorValues.DarkOliveGreen2010:
                return Color.DarkOliveGreen;
            case Drawing.PresetColorValues.DarkOrange:
            case Drawing.PresetColorValues.DarkOrange2010:
                return Color.DarkOrange;
            case Drawing.PresetColorValues.DarkOrchid:
            case Drawing.PresetColorValues.DarkOrchid2010:
                return Color.DarkOrchid;
            case Drawing.PresetColorValues.DarkRed:
            case Drawing.PresetColorValues.DarkRed2010:
                return Color.DarkRed;
            case Drawing.PresetColorValues.DarkSalmon:
            case Drawing.PresetColorValues.DarkSalmon2010:
                return Color.DarkSalmon;
            case Drawing.PresetColorValues.DarkSeaGreen:
            case Drawing.PresetColorValues.DarkSeaGreen2010:
                return Color.DarkSeaGreen;
            case Drawing.PresetColorValues.DarkSlateBlue:
            case Drawing.PresetColorValues.DarkSlateBlue2010:
                return Color.DarkSlateBlue;
            case Drawing.PresetColorValues.DarkSlateGray:
            case Drawing.PresetColorValues.DarkSlateGrey:
            case Drawing.PresetColorValues.DarkSlateGray2010:
            case Drawing.PresetColorValues.DarkSlateGrey2010:
                return Color.DarkSlateGray;
            case Drawing.PresetColorValues.DarkTurquoise:
            case Drawing.PresetColorValues.DarkTurquoise2010:
                return Color.DarkTurquoise;
            case Drawing.PresetColorValues.DarkViolet:
            case Drawing.PresetColorValues.DarkViolet2010:
                return Color.DarkViolet;
            case Drawing.PresetColorValues.DeepPink:
                return Color.DeepPink;
            case Drawing.PresetColorValues.DeepSkyBlue:
                return Color.DeepSkyBlue;
            case Drawing.PresetColorValues.DimGray:
            case Drawing.PresetColorValues.DimGrey:
                return Color.DimGray;
            case Drawing.PresetColorValues.DodgerBlue:
                return Color.DodgerBlue;
            case Drawing.PresetColorValues.Firebrick:
                return Color.Firebrick;
            case Drawing.PresetColorValues.FloralWhite:
                return Color.FloralWhite;
            case Drawing.PresetColorValues.ForestGreen:
                return Color.ForestGreen;
            case Drawing.PresetColorValues.Fuchsia:
                return Color.Fuchsia;
            case Drawing.PresetColorValues.Gainsboro:
                return Color.Gainsboro;
            case Drawing.PresetColorValues.GhostWhite:
                return Color.GhostWhite;
            case Drawing.PresetColorValues.Gold:
                return Color.Gold;
            case Drawing.PresetColorValues.Goldenrod:
                return Color.Goldenrod;
            case Drawing.PresetColorValues.Gray:
            // The British and American spellings give the same color.
            case Drawing.PresetColorValues.Grey:
                return Color.Gray;
            case Drawing.PresetColorValues.Green:
                return Color.Green;
            case Drawing.PresetColorValues.GreenYellow:
                return Color.GreenYellow;
            case Drawing.PresetColorValues.Honeydew:
                return Color.Honeydew;
            case Drawing.PresetColorValues.HotPink:
                return Color.HotPink;
            case Drawing.PresetColorValues.IndianRed:
                return Color.IndianRed;
            case Drawing.PresetColorValues.Indigo:
                return Color.Indigo;
            case Drawing.PresetColorValues.Ivory:
                return Color.Ivory;
            case Drawing.PresetColorValues.Khaki:
                return Color.Khaki;
            case Drawing.PresetColorValues.Lavender:
                return Color.Lavender;
            case Drawing.PresetColorValues.LavenderBlush:
                return Color.LavenderBlush;
            case Drawing.PresetColorValues.LawnGreen:
                return Color.LawnGreen;
            case Drawing.PresetColorValues.LemonChiffon:
                return Color.LemonChiffon;
            case Drawing.PresetColorValues.LightBlue:
            case Drawing.PresetColorValues.LightBlue2010:
                return Color.LightBlue;
            case Drawing.PresetColorValues.LightCoral:
            case Drawing.PresetColorValues.LightCoral2010:
                return Color.LightCoral;
            case Drawing.PresetColorValues.LightCyan:
            case Drawing.PresetColorValues.LightCyan2010:
                return Color.LightCyan;
            case Drawing.PresetColorValues.LightGoldenrodYellow:
            case Drawing.PresetColorValues.LightGoldenrodYellow2010:
                return Color.LightGoldenrodYellow;
            case Drawing.PresetColorValues.LightGray:
            case Drawing.PresetColorValues.LightGrey:
            case Drawing.PresetColorValues.LightGray2010:
            case Drawing.PresetColorValues.LightGrey2010:
                return Color.LightGray;
            case Drawing.PresetColorValues.LightGreen:
            case Drawing.PresetColorValues.LightGreen2010:
                return Color.LightGreen;
            case Drawing.PresetColorValues.LightPink:
            case Drawing.PresetColorValues.LightPink2010:
                return Color.LightPink;
            case Drawing.PresetColorValues.LightSalmon:
            case Drawing.PresetColorValues.LightSalmon2010:
                return Color.LightSalmon;
            case Drawing.PresetColorValues.LightSeaGreen:
            case Drawing.PresetColorValues.LightSeaGreen2010:
                return Color.LightSeaGreen;
            case Drawing.PresetColorValues.LightSkyBlue:
            case Drawing.PresetColorValues.LightSkyBlue2010:
                return Color.LightSkyBlue;
            case Drawing.PresetColorValues.LightSlateGray:
            case Drawing.PresetColorValues.LightSlateGrey:
            case Drawing.PresetColorValues.LightSlateGray2010:
            case Drawing.PresetColorValues.LightSlateGrey2010:
                return Color.LightSlateGray;
            case Drawing.PresetColorValues.LightSteelBlue:
            case Drawing.PresetColorValues.LightSteelBlue2010:
                return Color.LightSteelBlue;
            case Drawing.PresetColorValues.LightYellow:
            case Drawing.PresetColorValues.LightYellow2010:
                return Color.LightYellow;
            case Drawing.PresetColorValues.Lime:
                return Color.Lime;
            case Drawing.PresetColorValues.LimeGreen:
                return Color.LimeGreen;
            case Drawing.PresetColorValues.Linen:
                return Color.Linen;
            case Drawing.PresetColorValues.Magenta:
                return Color.Magenta;
            case Drawing.PresetColorValues.Maroon:
                return Color.Maroon;
            case Drawing.PresetColorValues.MedAquamarine:
            case Drawing.PresetColorValues.MediumAquamarine2010:
                return Color.MediumAquamarine;
            case Drawing.PresetColorValues.MediumBlue:
            case Drawing.PresetColorValues.MediumBlue2010:
                return Color.MediumBlue;
            case Drawing.PresetColorValues.MediumOrchid:
            case Drawing.PresetColorValues.MediumOrchid2010:
                return Color.MediumOrchid;
            case Drawing.PresetColorValues.MediumPurple:
            case Drawing.PresetColorValues.MediumPurple2010:
                return Color.MediumPurple;
            case Drawing.PresetColorValues.MediumSeaGreen:
            case Drawing.PresetColorValues.MediumSeaGreen2010:
                return Color.MediumSeaGreen;
            case Drawing.PresetColorValues.MediumSlateBlue:
            case Drawing.PresetColorValues.MediumSlateBlue2010:
                return Color.MediumSlateBlue;
            case Drawing.PresetColorValues.MediumSpringGreen:
            case Drawing.PresetColorValues.MediumSpringGreen2010:
                return Color.MediumSpringGreen;
            case Drawing.PresetColorValues.MediumTurquoise:
            case Drawing.PresetColorValues.MediumTurquoise2010:
                return Color.MediumTurquoise;
            case Drawing.PresetColorValues.MediumVioletRed:
            case Drawing.PresetColorValues.MediumVioletRed2010:
                return Color.MediumVioletRed;
            case Drawing.PresetColorValues.MidnightBlue:
                return Color.MidnightBlue;
            case Drawing.PresetColorValues.MintCream:
                return Color.MintCream;
            case Drawing.PresetColorValues.MistyRose:
                return Color.MistyRose;
            case Drawing.PresetColorValues.Moccasin:
                return Color.Moccasin;
            case Drawing.PresetColorValues.NavajoWhite:
                return Color.NavajoWhite;
            case Drawing.PresetColorValues.Navy:
                return Color.Navy;
            case Drawing.PresetColorValues.OldLace:
                return Color.OldLace;
            case Drawing.PresetColorValues.Olive:
                return Color.Olive;
            case Drawing.PresetColorValues.OliveDrab:
                return Color.OliveDrab;
            case Drawing.PresetColorValues.Orange:
                return Color.Orange;
            case Drawing.PresetColorValues.OrangeRed:
                return Color.OrangeRed;
            case Drawing.PresetColorValues.Orchid:
                return Color.Orchid;
            case Drawing.PresetColorValues.PaleGoldenrod:
                return Color.PaleGoldenrod;
            case Drawing.PresetColorValues.PaleGreen:
                return Color.PaleGreen;
            case Drawing.PresetColorValues.PaleTurquoise:
                return Color.PaleTurquoise;
            case Drawing.PresetColorValues.PaleVioletRed:
                return Color.PaleVioletRed;
            case Drawing.PresetColorValues.PapayaWhip:
                return Color.PapayaWhip;
            case Drawing.PresetColorValues.PeachPuff:
                return Color.PeachPuff;
            case Drawing.PresetColorValues.Peru:
                return Color.Peru;
            case Drawing.PresetColorValues.Pink:
                return Color.Pink;
            case Drawing.PresetColorValues.Plum:
                return Color.Plum;
            case Drawing.PresetColorValues.PowderBlue:
                return Color.PowderBlue;
            case Drawing.PresetColorValues.Purple:
                return Color.Purple;
            case Drawing.PresetColorValues.Red:
                return Color.Red;
            case Drawing.PresetColorValues.RosyBrown:
                return Color.RosyBrown;
            case Drawing.PresetColorValues.RoyalBlue:
                return Color.RoyalBlue;
            case Drawing.PresetColorValues.SaddleBrown:
                return Color.SaddleBrown;
            case Drawing.PresetColorValues.Salmon:
                return Color.Salmon;
            case Drawing.PresetColorValues.SandyBrown:
                return Color.SandyBrown;
            case Drawing.PresetColorValues.SeaGreen:
                return Color.SeaGreen;
            case Drawing.PresetColorValues.SeaShell:
                return Color.SeaShell;
            case Drawing.PresetColorValues.Sienna:
                return Color.Sienna;
            case Drawing.PresetColorValues.Silver:
                return Color.Silver;
            case Drawing.PresetColorValues.SkyBlue:
                return Color.SkyBlue;
            case Drawing.PresetColorValues.SlateBlue:
                return Color.SlateBlue;
            case Drawing.PresetColorValues.SlateGray:
            case Drawing.PresetColorValues.SlateGrey:
                return Color.SlateGray;
            case Drawing.PresetColorValues.Snow:
                return Color.Snow;
            case Drawing.PresetColorValues.SpringGreen:
                return Color.SpringGreen;
            case Drawing.PresetColorValues.SteelBlue:
                return Color.SteelBlue;
            case Drawing.PresetColorValues.Tan:
                return Color.Tan;
            case Drawing.PresetColorValues.Teal:
                return Color.Teal;
            case Drawing.PresetColorValues.Thistle:
                return Color.Thistle;
            case Drawing.PresetColorValues.Tomato:
                return Color.Tomato;
            case Drawing.PresetColorValues.Turquoise:
                return Color.Turquoise;
            case Drawing.PresetColorValues.Violet:
                return Color.Violet;
            case Drawing.PresetColorValues.Wheat:
                return Color.Wheat;
            case Drawing.PresetColorValues.White:
                return Color.White;
            case Drawing.PresetColorValues.WhiteSmoke:
                return Color.WhiteSmoke;
            case Drawing.PresetColorValues.Yellow:
                return Color.Yellow;
            case Drawing.PresetColorValues.YellowGreen:
                return Color.YellowGreen;
        }

        // This is reached only for an enum value that no case above handles, for example one added
        // by a newer SDK. It logs an assertion and still returns black, so import continues.
        PowerPointImportLog.AssertFail("Unexpected PresetColorValue");
        return Color.Black;
    }

    /// <summary>
    /// Convert a color in system color format to System.Drawing.Color
    /// </summary>
    public static Color ColorFromSystemColor(Drawing.SystemColorValues systemColorValue)
    {
        // Raw: ST_SystemColorVal
        // V-Ecma-5, S-20.1.10.58
        switch (systemColorValue)
        {
            case Drawing.SystemColorValues.ActiveBorder:
                return SystemColors.ActiveBorder;
            case Drawing.SystemColorValues.ActiveCaption:
                return SystemColors.ActiveCaption;
            case Drawing.SystemColorValues.ButtonFace:
                return SystemColors.ButtonFace;
            case Drawing.SystemColorValues.ButtonHighlight:
                return SystemColors.ButtonHighlight;
            case Drawing.SystemColorValues.ButtonShadow:
                return SystemColors.ButtonShadow;
            case Drawing.SystemColorValues.GradientActiveCaption:
                return SystemColors.GradientActiveCaption;
            case Drawing.SystemColorValues.GradientInactiveCaption:
                return SystemColors.GradientInactiveCaption;
            case Drawing.SystemColorValues.GrayText:
                return SystemColors.GrayText;
            case Drawing.SystemColorValues.Highlight:
                return SystemColors.Highlight;
            case Drawing.SystemColorValues.HighlightText:
                return SystemColors.HighlightText;
            case Drawing.SystemColorValues.InactiveBorder:
                return SystemColors.InactiveBorder;
            case Drawing.SystemColorValues.InactiveCaption:
                return SystemColors.InactiveCaption;
            case Drawing.SystemColorValues.InactiveCaptionText:
                return SystemColors.InactiveCaptionText;
            case Drawing.SystemColorValues.InfoText:
                return SystemColors.InfoText;
            case Drawing.SystemColorValues.Menu:
                return SystemColors.Menu;
            case Drawing.SystemColorValues.MenuBar:
                return SystemColors.MenuBar;
            case Drawing.SystemColorValues.MenuHighlight:
                return SystemColors.MenuHighlight;
            case Drawing.SystemColorValues.MenuText:
                return SystemColors.MenuText;
            case Drawing.SystemColorValues.ScrollBar:
                return SystemColors.ScrollBar;
            case Drawing.SystemColorValues.Window:
                return SystemColors.Window;
            case Drawing.SystemColorValues.WindowFrame:
                return SystemColors.WindowFrame;
            case Drawing.SystemColorValues.WindowText:
                return SystemColors.WindowText;
            default:
                // Any system color not listed, including InfoBackground and the 3D colors, falls
                // back to SystemColors.Control. These values come from the machine doing the
                // import, not from the lastClr stored in the file.
                return SystemColors.Control;
        }
    }

    /// <summary>
    /// Convert a rectangle alignment value to its associated ContentAlignment value
    /// </summary>
    /// <param name="rectangleAlignmentValue">The value to convert</param>
    /// <returns>The associated ContentAlignment value</returns>
    public static ContentAlignment ContentAlignmentFromRectangleAlignment(Drawing.RectangleAlignmentValues rectangleAlignmentValue)
    {
        // Raw: ST_RectAlignment
        // V-Ecma-5, S-20.1.10.53
        switch (rectangleAlignmentValue)
        {
            // The OpenXML edge names map onto the matching row and column of ContentAlignment. For
            // example, Bottom gives BottomCenter and Left gives MiddleLeft.
            case Drawing.RectangleAlignmentValues.BottomLeft:
                return ContentAlignment.BottomLeft;
            case Drawing.RectangleAlignmentValues.Bottom:
                return ContentAlignment.BottomCenter;
            case Drawing.RectangleAlignmentValues.BottomRight:
                return ContentAlignment.BottomRight;
            case Drawing.RectangleAlignmentValues.Left:
                return ContentAlignment.MiddleLeft;
            case Drawing.RectangleAlignmentValues.Center:
                return ContentAlignment.MiddleCenter;
            case Drawing.RectangleAlignmentValues.Right:
                return ContentAlignment.MiddleRight;
            case Drawing.RectangleAlignmentValues.TopLeft:
                return ContentAlignment.TopLeft;
            case Drawing.RectangleAlignmentValues.Top:
                return ContentAlignment.TopCenter;
            case Drawing.RectangleAlignmentValues.TopRight:
                return ContentAlignment.TopRight;
            default:
                // This covers values the switch does not list and yields centered alignment, which
                // is the same as Center.
                return ContentAlignment.MiddleCenter;
        }
    }

    /// <summary>
    /// Convert a tileflip value to its associated WrapMode value
    /// </summary>
    public static System.Drawing.Drawing2D.WrapMode WrapModeFromTileFlip(Drawing.TileFlipValues tileFlip)
    {
        // NOTE: The PowerPoint mapping isn't quite as precise as WrapMode, but it comes close
        // Raw: ST_TileFlipMode
        // V-Ecma-5, S-20.1.10.75
        switch (tileFlip)
        {
            // Horizontal flipping mirrors each alternate tile along X, which corresponds to
            // TileFlipX.
            case Drawing.TileFlipValues.Horizontal:
                return System.Drawing.Drawing2D.WrapMode.TileFlipX;
            case Drawing.TileFlipValues.HorizontalAndVertical:
                return System.Drawing.Drawing2D.WrapMode.TileFlipXY;
            case Drawing.TileFlipValues.Vertical:
                return System.Drawing.Drawing2D.WrapMode.TileFlipY;
            case Drawing.TileFlipValues.None:
            // None and any unknown value both give plain Tile with no mirroring.
            default:
                return System.Drawing.Drawing2D.WrapMode.Tile;
        }
    }

    /// <summary>
    /// Convert a text anchoring type value to its associated vertical align value
    /// </summary>
    public static Zaldaren.Enums.VerticalAlign VerticalAlignFromTextAnchoringTypeValue(this Drawing.TextAnchoringTypeValues? value, Zaldaren.Enums.VerticalAlign defaultVerticalAlign)
    {
        // Raw: ST_TextAnchoringType
        // V-Ecma-5, S-21.1.1.2.3.10
        if (value.HasValue)
        {
            // The switch has no default. Any anchoring value not listed, such as the justified or
            // distributed anchors, falls through to the caller's default.
            switch (value)
            {
                // Center maps to Middle, which is the name the target enum uses for the vertical
                // center.
                case Drawing.TextAnchoringTypeValues.Top:
                    return Zaldaren.Enums.VerticalAlign.Top;
                case Drawing.TextAnchoringTypeValues.Center:
                    return Zaldaren.Enums.VerticalAlign.Middle;
                case Drawing.TextAnchoringTypeValues.Bottom:
                    return Zaldaren.Enums.VerticalAlign.Bottom;
            }
        }

        // This covers a null value and any anchoring the switch does not handle.
        return defaultVerticalAlign;
    }

    /// <summary>
    /// Convert a text vertical value to its associated text direction value
    /// </summary>
    public static Zaldaren.Enums.TextDirection TextDirectionFromTextVerticalValue(this Drawing.TextVerticalValues? value, Zaldaren.Enums.TextDirection defaultTextDirection)
    {
        // Raw: ST_TextVerticalType
        // V-Ecma-5, S-21.1.2.3.30
        if (value.HasValue)
        {
            // Values the switch does not list fall through to the caller's default. The WordArt
            // vertical forms are treated as horizontal text.
            switch (value)
            {
                // Only the listed values are mapped. The return value does not depend on the order
                // of the cases.
                case Drawing.TextVerticalValues.Horizontal:
                    return Zaldaren.Enums.TextDirection.Horizontal;
                case Drawing.TextVerticalValues.Vertical:
                    return Zaldaren.Enums.TextDirection.TopDown;
                // East Asian vertical and Mongolian vertical both map to top-to-bottom. There is
                // no separate direction for them.
                case Drawing.TextVerticalValues.EastAsianVetical:
                    return Zaldaren.Enums.TextDirection.TopDown;
                case Drawing.TextVerticalValues.Vertical270:
                    // Vertical270 is the only value that gives bottom-to-top text.
                    return Zaldaren.Enums.TextDirection.BottomUp;
                case Drawing.TextVerticalValues.WordArtVertical:
                    return Zaldaren.Enums.TextDirection.Horizontal;
                case Drawing.TextVerticalValues.MongolianVertical:
                    return Zaldaren.Enums.TextDirection.TopDown;
                case Drawing.TextVerticalValues.WordArtLeftToRight:
                    return Zaldaren.Enums.TextDirection.Horizontal;
            }
        }

        // This covers a null value and any direction the switch does not handle.
        return defaultTextDirection;
    }
}
