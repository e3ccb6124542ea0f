using System;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// The shadow of an appearance: its preset, colour, size, blur, angle and distance.
/// </summary>
[Serializable()]
public sealed class Shadow : ImportBase
{
    /// <summary>
    /// The slide is passed on to the colour so theme-based colours can be resolved against it.
    /// </summary>
    public Shadow(object shadow, object slide)
    {
        Preset = GetProperty<int>(shadow, "Preset");
        Color = new ThemeColor(GetProperty<object>(shadow, "Color"), slide);
        Size = GetProperty<float>(shadow, "Size");
        Blur = GetProperty<float>(shadow, "Blur");
        Angle = GetProperty<float>(shadow, "Angle");
        Distance = GetProperty<float>(shadow, "Distance");
    }

    public float Angle { get; private set; }

    public float Blur { get; private set; }

    public ThemeColor Color { get; private set; }

    public float Distance { get; private set; }

    public int Preset { get; private set; }

    public float Size { get; private set; }
}
