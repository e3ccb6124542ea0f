using System.Windows.Media;

namespace ElbeLia.Ai.View;

/// <summary>
/// The vector icons of the AI views' link buttons, drawn in a 16 by 16 box.
/// </summary>
internal static class AiIcons
{
    /// <summary>
    /// A circular arrow turning back to its start.
    /// </summary>
    public static Geometry Reset { get; } = Geometry.Parse("M8,2 A6,6 0 1 1 2,8 L4,8 A4,4 0 1 0 8,4 L8,7 L4,3 L8,-1 Z");

    /// <summary>
    /// An arrow pointing left.
    /// </summary>
    public static Geometry ArrowLeft { get; } = Geometry.Parse("M14,7 L5.8,7 L9.4,3.4 L8,2 L2,8 L8,14 L9.4,12.6 L5.8,9 L14,9 Z");
}
