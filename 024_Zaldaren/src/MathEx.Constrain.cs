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
    /// The value clamped into [min, max].
    /// </summary>
    public static int Constrain(int value, int min, int max)
    {
        Constrain(ref value, min, max);
        return value;
    }
}
