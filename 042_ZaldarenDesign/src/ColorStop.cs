/*
 * Represents one gradient stop as an integer position paired with a theme colour. A stop can be
 * copied from another stop or from an IGradientStop, and stops are compared by value so that equal
 * stops hash alike.
 */
using System.Drawing;
using System.Globalization;
using System;

namespace Zaldaren.Design;

public sealed class ColorStop
{
    private ThemeColor color = ThemeColor.Empty;
    private int position;

    public ColorStop(IGradientStop stop) : this(stop.Position, stop.Color)
    {
    }

    public ColorStop(ColorStop stop) : this(stop.Position, stop.Color)
    {
    }

    public ColorStop(int position, ThemeColor color)
    {
        Position = position;
        Color = color;
    }

    public int Position
    {
        get => position;
        set
        {
            if (position != value)
            {
                position = value;
            }
        }
    }

    /// <summary>
    /// Resolves the theme colour against the current drawing theme, and yields Color.Empty when no
    /// current theme colours are loaded.
    /// </summary>
    public System.Drawing.Color ColorValue => ProjectProvider.CurrentThemeColors is null
        ? System.Drawing.Color.Empty
        : color.ToColor(ProjectProvider.DrawingTheme);

    public ThemeColor Color
    {
        get => color;
        set
        {
            if (color != value)
            {
                color = value;
            }
        }
    }

    public override bool Equals(object? obj)
    {
        // Two distinct stops are equal when their position and colour are the same, which keeps
        // them consistent with the hash built in GetHashCode.
        if (obj is ColorStop other && obj != this)
        {
            return other.Position == Position && other.Color == Color;
        }

        if (obj is IGradientStop stop)
        {
            return stop.Position == Position && stop.Color == Color;
        }

        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        // Hashes the text "position:colour", formatting the position with the invariant culture so
        // that a stop at 50 gives "50:" plus the colour text under any locale.
        return (position.ToString(CultureInfo.InvariantCulture) + ":" + color.ToString()).GetHashCode(StringComparison.Ordinal);
    }
}
