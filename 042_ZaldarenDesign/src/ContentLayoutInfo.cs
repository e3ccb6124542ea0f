/*
 * Maps each ContentLayout value to its localized display label from the resource strings, covering
 * the nine anchor positions plus Hide and Stretch.
 */
using System;
namespace Zaldaren.Design;

internal static class ContentLayoutInfo
{
    public static string GetDescription(this ContentLayout contentLayout)
    {
        // Any value outside the eleven listed cases, such as an arbitrary integer cast to
        // ContentLayout, throws ArgumentOutOfRangeException rather than returning a label, so a
        // new enum member needs its own case here.
        var label = contentLayout switch
        {
            ContentLayout.Hide => Resources.Properties.Resources.Hide,
            ContentLayout.TopLeft => Resources.Properties.Resources.TopLeft,
            ContentLayout.TopCenter => Resources.Properties.Resources.TopCenter,
            ContentLayout.TopRight => Resources.Properties.Resources.TopRight,
            ContentLayout.MiddleLeft => Resources.Properties.Resources.MiddleLeft,
            ContentLayout.MiddleCenter => Resources.Properties.Resources.MiddleCenter,
            ContentLayout.MiddleRight => Resources.Properties.Resources.MiddleRight,
            ContentLayout.BottomLeft => Resources.Properties.Resources.BottomLeft,
            ContentLayout.BottomCenter => Resources.Properties.Resources.BottomCenter,
            ContentLayout.BottomRight => Resources.Properties.Resources.BottomRight,
            ContentLayout.Stretch => Resources.Properties.Resources.Stretch,
            _ => throw new ArgumentOutOfRangeException(nameof(contentLayout)),
        };
        return label;
    }
}
