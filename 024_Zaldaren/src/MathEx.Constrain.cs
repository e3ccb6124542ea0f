namespace Zaldaren;

public static partial class MathEx
{
    /// <summary>
    /// Clamps value into [min, max] in place.
    /// </summary>
    public static void Constrain(ref float value, float min, float max)
    {
        if (value < min)
            value = min;
        else if (value > max)
            value = max;
    }

    /// <summary>
    /// Clamps value into [min, max] in place.
    /// </summary>
    public static void Constrain(ref int value, int min, int max)
    {
        if (value < min)
            value = min;
        else if (value > max)
            value = max;
    }

    /// <summary>
    /// Returns value clamped into [min, max].
    /// </summary>
    public static T Constrain<T>(this T value, T min, T max) where T : System.IComparable<T>
    {
        if (value.CompareTo(min) < 0)
            return min;
        return value.CompareTo(max) > 0 ? max : value;
    }
}
