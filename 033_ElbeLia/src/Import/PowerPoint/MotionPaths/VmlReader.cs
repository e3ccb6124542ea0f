/*
 * Tokenizes the space-separated VML path strings of motion paths. One route reads every numeric
 * token as coordinate pairs; the other groups numbers into segments typed by the command letter
 * before them. TransformPoints then scales the fractional coordinates up to a target size.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ElbeLia.Import.PowerPoint.MotionPaths;

internal static class VmlReader
{
    /// <summary>
    /// Collapses double spaces in a single pass, then drops the first character, and also the last
    /// unless it is a digit. The stripped text is split only when stripEnds is true. Example: "M 0
    /// 0 L 0.5 0.5 E" gives the tokens 0, 0, L, 0.5, 0.5. The string must not be empty.
    /// </summary>
    public static string[] GetDataFromVmlString(string vmlString, bool stripEnds = true)
    {
        var formattedVmlString = vmlString.Replace("  ", " ").Trim();
        var strippedData = Regex.IsMatch(formattedVmlString[^1..], "^\\d+$") ? formattedVmlString[1..].Trim() : formattedVmlString[1..^1].Trim();

        var points = Regex.Split(stripEnds ? strippedData : formattedVmlString, " ", RegexOptions.IgnoreCase);

        return points;
    }

    /// <summary>
    /// Keeps only the tokens that parse as invariant-culture floats, so command letters drop out,
    /// and pairs them in order; an odd final number is ignored. Example: 0, 0, L, 0.25, 0.5 give
    /// (0,0) and (0.25,0.5).
    /// </summary>
    public static PointF[] GetPointsFromVmlString(string vmlString)
    {
        var vmlPoints = GetDataFromVmlString(vmlString);
        if (vmlPoints.Length < 2)
        {
            return Array.Empty<PointF>();
        }

        var floats = new List<float>();
        foreach (var point in vmlPoints)
        {
            if (float.TryParse(point, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var value))
            {
                floats.Add(value);
            }
        }

        if (floats.Count < 2)
        {
            return Array.Empty<PointF>();
        }

        var points = new PointF[floats.Count / 2];
        for (int i = 0; i < points.Length; i++)
        {
            var point = new PointF(floats[i * 2], floats[i * 2 + 1]);
            points[i] = point;
        }

        return points;
    }

    /// <summary>
    /// Coordinates are fractions of the size: (0.25,0.5) on 960 by 540 becomes (240,270).
    /// </summary>
    public static PointF[] TransformPoints(PointF[] pointsToTransform, Size slideSize)
    {
        return pointsToTransform.Select(p => new PointF(p.X * slideSize.Width, p.Y * slideSize.Height)).ToArray();
    }

    /// <summary>
    /// Reads the unstripped tokens so the leading command letter is kept. Numbers pile up until a
    /// command token flushes them as a segment of the current type. E and Z add End and ClosedEnd
    /// segments with no points, and any other non-number throws. Example: "M 0 0 L 1 1 E" gives
    /// Origin(0,0), Line(1,1), End.
    /// </summary>
    public static VmlSegment[] GetSegmentsFromVmlString(string vmlString)
    {
        var vmlData = GetDataFromVmlString(vmlString, false);
        var segments = new List<VmlSegment>();
        var points = new List<float>();
        // There's likely some trailing spaces, so if new values are being interpreted as points for the previous operation, add them to the list as a start
        var segmentType = VmlSegmentType.Origin;
        foreach (var item in vmlData)
        {
            if (float.TryParse(item, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var val))
            {
                points.Add(val);
            }
            else
            {
                if (points.Count > 0)
                {
                    segments.Add(new VmlSegment(segmentType, points.ToArray()));
                    points.Clear();
                }
                if (item == "M" || item == "m")
                {
                    segmentType = VmlSegmentType.Origin;
                }
                else if (item == "C" || item == "c")
                {
                    segmentType = VmlSegmentType.Curve;
                }
                else if (item == "L" || item == "l")
                {
                    segmentType = VmlSegmentType.Line;
                }
                else if (item == "E" || item == "e")
                {
                    segments.Add(new VmlSegment(VmlSegmentType.End));
                }
                else if (item == "Z" || item == "z")
                {
                    segments.Add(new VmlSegment(VmlSegmentType.ClosedEnd));
                }
                else
                {
                    throw new NotImplementedException("Unsupported VML segment value: " + item);
                }
            }
        }
        if (points.Count > 0)
        {
            segments.Add(new VmlSegment(segmentType, points.ToArray()));
        }

        return segments.ToArray();
    }
}

/// <summary>
/// Pairs the flat coordinates into points. Segments built without coordinates, such as End and
/// ClosedEnd, keep Points null, and an odd coordinate count makes the last pairing throw.
/// </summary>
internal class VmlSegment
{
    public VmlSegmentType SegmentType { get; }
    public PointF[] Points { get; }

    public VmlSegment(VmlSegmentType segmentType, float[]? coordinates = null)
    {
        SegmentType = segmentType;
        if (coordinates != null)
        {
            var points = new List<PointF>();
            for (int i = 0; i < coordinates.Length; i += 2)
            {
                points.Add(new PointF(coordinates[i], coordinates[i + 1]));
            }
            Points = points.ToArray();
        }
    }
}
