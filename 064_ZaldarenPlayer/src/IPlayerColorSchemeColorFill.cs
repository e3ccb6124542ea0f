using System.Collections.Generic;

namespace Zaldaren.Player;

/// <summary>
/// The colors that make up the colorScheme
/// </summary>
public interface IPlayerColorSchemeColorFill
{
    /// <summary>
    /// The type of fill to use. Valid options are "solid", "gradient", or "radial".
    /// </summary>
    /// <value>The type.</value>
    string Type { get; set; }

    /// <summary>
    /// Degrees to rotate a gradient. A value of zero rotates the gradient left to right (horizontal direction). A value of 90 rotates the solid gradient vertically from top to bottom. A value of 175 makes the gradient diagonal, going from the lower left corner to the upper right. Values for rotation can range from zero to 360 degrees by 1 degree increments.
    /// </summary>
    /// <value>The rotation.</value>
    int Rotation { get; set; }

    /// <summary>
    /// Colors of the fill; gradient and radial fills use more than one stop.
    /// </summary>
    IList<IPlayerColor> Colors { get; }
}
