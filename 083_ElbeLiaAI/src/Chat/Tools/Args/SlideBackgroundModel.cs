/*
 * Holds a slide background as a solid theme color with optional transparency, or as a gradient;
 * every member may be absent.
 */
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class SlideBackgroundModel
{
    public ThemeColorModel SolidFill { get; init; }
    
    public float? SolidFillTransparency { get; init; }

    public GradientFillModel GradientFill { get; init; }
}
