/*
 * One gradient colour stop, holding a position and a theme colour resolved against the slide.
 * Stops order by position so that whole gradients can be compared stop by stop.
 */
using System;
namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class GradientStop : ImportBase, IComparable<GradientStop>
{
    public GradientStop(object gradientStop, object slide)
    {
        this.Position = GetProperty<int>(gradientStop, "Position");
        this.Color = new ThemeColor(GetProperty<object>(gradientStop, "Color"), slide);
    }

    public ThemeColor Color { get; private set; }
    public int Position { get; private set; }

    /// <summary>
    /// other must not be null. For example, a stop at 30 compared with one at 70 returns -1, so
    /// sorting puts it first, and equal positions return 0.
    /// </summary>
    public int CompareTo(GradientStop? other)
    {
        if (this.Position > other!.Position)
        {
            return 1;
        }

        if (this.Position < other.Position)
        {
            return -1;
        }

        return 0;
    }

    /// <summary>
    /// Stops match only when their positions are equal and their ThemeColor values report a match.
    /// </summary>
    internal bool Matches(GradientStop gradientStop2)
    {
        if (this.Position != gradientStop2.Position)
        {
            return false;
        }

        return this.Color.Matches(gradientStop2.Color);
    }
}
