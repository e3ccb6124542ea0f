/*
 * Holds a colour as L, A and B components and measures two colours' difference as their Euclidean
 * distance.
 */
namespace Zaldaren.Drawing;

using System;

public record struct LAB(double L, double A, double B)
{
    public double Difference(LAB other)
    {
        return DeltaE76(this, other);
    }

    private static double DeltaE76(LAB a, LAB b)
    {
        var dl = a.L - b.L;
        var da = a.A - b.A;
        var db = a.B - b.B;
        return Math.Sqrt(dl * dl + da * da + db * db);
    }
}
