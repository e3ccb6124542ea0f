using Zaldaren.Attributes;

namespace Zaldaren.Design.Toolbox;

/// <summary>Specifies the direction of a linear gradient fill.</summary>
[LocalizableDescription(typeof(LinearDirectionsInfo))]
internal enum LinearDirections
{
    /// <summary>Gradient runs diagonally at 45°.</summary>
    Diagonal45,

    /// <summary>Gradient runs vertically from top to bottom.</summary>
    Down90,

    /// <summary>Gradient runs diagonally at 135°.</summary>
    Diagonal135,

    /// <summary>Gradient runs horizontally at 0°.</summary>
    Diagonal0,

    /// <summary>Gradient runs horizontally at 180°.</summary>
    Diagonal180,

    /// <summary>Gradient runs diagonally at 315°.</summary>
    Diagonal315,

    /// <summary>Gradient runs at 270°.</summary>
    Diagonal270,

    /// <summary>Gradient runs diagonally at 225°.</summary>
    Diagonal225
}
