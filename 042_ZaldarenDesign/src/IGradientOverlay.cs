using Zaldaren.Enums;

namespace Zaldaren.Design;

/// <summary>
/// A gradient overlay is a shape effect that is overlayed onto a slide after the shape is drawn. The shape data
/// is passed in so that the slide can determine ultimately how to draw the effect that can be different than how
/// the effect may ordinarily be drawn based on drawing information provided by the caller.
/// </summary>
public interface IGradientOverlay : IGradient
{
    #region properties
    /// <summary>
    /// Overlay-only settings on top of the base gradient: direction, opacity, blend mode, scale and
    /// a vertical adjustment.
    /// </summary>
    bool Reverse { get; set; }

    float Alpha { get; set; }

    BlendMode BlendMode { get; set; }

    float Scale { get; set; }

    int AdjustY { get; set; }
    #endregion
}
