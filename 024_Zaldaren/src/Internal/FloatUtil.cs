/*
 * Compares floats for near-equality using a tolerance scaled by their magnitudes.
 */
using System;

namespace Zaldaren.Internal
{
    internal static class FloatUtil
    {
        internal static float FLT_EPSILON = 1.19209290E-07f;

        public static bool AreClose(float a, float b)
        {
            if (a == b) return true;

            // Adding 10 keeps the tolerance near 1.2e-6 for values close to zero.
            var eps = (Math.Abs(a) + Math.Abs(b) + 10f) * FLT_EPSILON;
            var delta = a - b;
            return (-eps < delta) && (eps > delta);
        }
    }
}
