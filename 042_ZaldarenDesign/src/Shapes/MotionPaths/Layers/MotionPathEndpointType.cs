using System;

namespace Zaldaren.Design.Shapes.MotionPaths.Layers;

/// <summary>
/// Indicates the number of end-points that a motion path path has.
/// </summary>
[Flags]
public enum MotionPathEndpointType
{
    /// <summary>
    /// The values are flags and can be combined with bitwise OR, for example Start | End = 0x03.
    /// </summary>
    None = 0x00,

    /// <summary>
    /// A motion path with only two end-points has the start point combined with the start position of the shape being animated, so only
    /// the end-point can be moved.
    /// </summary>
    Start = 0x01,

    /// <summary>
    /// All custom motion paths have two distinct end-points which allow movement independently.
    /// </summary>
    End = 0x02,

    /// <summary>
    /// A single point that serves as both start and end.
    /// </summary>
    CombinedStartAndEnd = 0x04
}
