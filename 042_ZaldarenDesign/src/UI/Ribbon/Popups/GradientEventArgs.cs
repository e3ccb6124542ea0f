/*
 * Immutable event data for one gradient choice: a gradient type, an angle and three theme colours,
 * all set once by the constructor.
 */
using System;

using Zaldaren.Enums;
using Zaldaren.Model;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class GradientEventArgs : EventArgs
{
    public GradientType Type { get; }

    public int Angle { get; }

    public ThemeColor Color1 { get; }

    public ThemeColor Color2 { get; }

    public ThemeColor Color3 { get; }

    public GradientEventArgs(GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3)
    {
        this.Type = type;
        this.Angle = angle;
        this.Color1 = color1;
        this.Color2 = color2;
        this.Color3 = color3;
    }
}
