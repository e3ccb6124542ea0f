using System;

namespace Zaldaren.Drawing;

/// <summary>
/// Turns an opacity fraction (0 to 1) into the alpha byte of a colour: 0.4 gives 102.
/// </summary>
public static class AlphaPercent
{
    public static int Convert(double percent) => (int)Math.Round(Math.Max(0, Math.Min(1, percent)) * 255);
}
