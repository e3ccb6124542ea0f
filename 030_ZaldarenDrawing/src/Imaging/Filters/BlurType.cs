namespace Zaldaren.Drawing.Imaging.Filters;

/// <summary>Specifies the type of effect to apply for an effect</summary>
public enum BlurType
{
    /// <summary>Blur the target image in both the vertical and horizontal directions</summary>
    Both,
    /// <summary>
    /// Both is 0, so an unset BlurType blurs in both directions.
    /// </summary>
    HorizontalOnly,
    VerticalOnly,
    /// <summary>Blur in both directions, the picture's edges spread out into the transparent margin.</summary>
    Diffuse
}
