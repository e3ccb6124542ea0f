namespace ElbeLia.Import.PowerPoint.MotionPaths;

/// <summary>
/// Defines the acceptable segment types for VML.
/// </summary>
public enum VmlSegmentType
{
    /// <summary>
    /// Path segment kinds; End leaves the path open while ClosedEnd closes it back to its origin.
    /// </summary>
    Origin,
    Line,
    Curve,
    End,
    ClosedEnd
}
