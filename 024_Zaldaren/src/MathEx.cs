namespace Zaldaren;

/// <summary>
/// Small integer helpers. Partial, so that its other members can stand beside these.
/// </summary>
public static partial class MathEx
{
    /// <summary>Exchanges the two values.</summary>
    public static void Swap<T>(ref T first, ref T second)
    {
        (first, second) = (second, first);
    }

    /// <summary>
    /// The largest power of two not above value, as its exponent: floor(log2(value)); 0 for
    /// values below 2. For 11 it is 3.
    /// </summary>
    public static ushort ComputeBase2Log(int value)
    {
        ushort exponent = 0;
        while (value > 1)
        {
            value >>= 1;
            exponent++;
        }
        return exponent;
    }

    /// <summary>
    /// The greatest common divisor of the two values (Euclid); 0 when both are 0.
    /// </summary>
    public static long GreatestCommonDivisor(long a, long b)
    {
        a = System.Math.Abs(a);
        b = System.Math.Abs(b);
        while (b != 0)
        {
            (a, b) = (b, a % b);
        }
        return a;
    }
}
