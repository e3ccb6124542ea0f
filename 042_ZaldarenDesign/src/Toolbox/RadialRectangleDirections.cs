using Zaldaren.Attributes;

namespace Zaldaren.Design.Toolbox;

/// <summary>Specifies the center point of a radial gradient fill.</summary>
[LocalizableDescription(typeof(RadialRectangleDirectionsInfo))]
public enum RadialRectangleDirections
{
    /// <summary>Gradient radiates from the bottom-right corner.</summary>
    BottomRight,

    /// <summary>Gradient radiates from the bottom-left corner.</summary>
    BottomLeft,

    /// <summary>Gradient radiates from the center of the shape.</summary>
    Center,

    /// <summary>Gradient radiates from the top-right corner.</summary>
    TopRight,

    /// <summary>Gradient radiates from the top-left corner.</summary>
    TopLeft
}
