using System;

namespace Zaldaren.Wpf.Icons;

/// <summary>
/// The outline of an icon as path markup (the path mini-language that Geometry.Parse reads), in a
/// 14 by 14 box, filled even-odd so that the inner figures cut holes. Only the icons that are drawn
/// from their path data stand here; any other type throws.
/// </summary>
public static class IconData
{
    public static string GetPathData(IconType type) => type switch
    {
        // A thumb over a cuff on the left, as outlines.
        IconType.ThumbUp => "F0 M0,6 L3,6 L3,14 L0,14 Z M1,7 L1,13 L2,13 L2,7 Z M4,6 L7,0 C8.5,0 9,1 9,2 L8.5,5 L13,5 C13.6,5 14,5.5 14,6 L12.5,13 C12.4,13.6 12,14 11.5,14 L4,14 Z M5,6.3 L5,13 L11.4,13 L12.8,6 L7.3,6 L8,2 C8,1.6 7.9,1.3 7.5,1.2 Z",
        // ThumbUp turned upside down.
        IconType.ThumbDown => "F0 M0,8 L3,8 L3,0 L0,0 Z M1,7 L1,1 L2,1 L2,7 Z M4,8 L7,14 C8.5,14 9,13 9,12 L8.5,9 L13,9 C13.6,9 14,8.5 14,8 L12.5,1 C12.4,0.4 12,0 11.5,0 L4,0 Z M5,7.7 L5,1 L11.4,1 L12.8,8 L7.3,8 L8,12 C8,12.4 7.9,12.7 7.5,12.8 Z",
        _ => throw new ArgumentOutOfRangeException(nameof(type), type, "No path data for this icon.")
    };
}
