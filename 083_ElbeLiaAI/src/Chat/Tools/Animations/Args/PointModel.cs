using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
/// A point on the motion path
/// </summary>
class PointModel
{
    /// <summary>
    /// The x-coordinate of the point on the motion path. Should be between 0 and the max width of the slide.
    /// </summary>
    [Description("The x-coordinate of the point on the motion path. Should be between 0 and the max width of the slide.")]
    public required float X { get; init; }

    /// <summary>
    /// The y-coordinate of the point on the motion path. Should be between 0 and the max height of the slide.
    /// </summary>
    [Description("The y-coordinate of the point on the motion path. Should be between 0 and the max height of the slide.")]
    public required float Y { get; init; }
}
