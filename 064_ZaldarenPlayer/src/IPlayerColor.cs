/*
 * Describes one color entry: alpha, RGB value, an optional theme color object and a stop value.
 */
using System.Drawing;

namespace Zaldaren.Player;

public interface IPlayerColor
{
    int Alpha { get; set; }

    Color RGB { get; set; }

    object ThemeColor { get; set; }

    int Stop { get; set; }
}
