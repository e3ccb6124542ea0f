/*
 * Computes Bernstein basis weights for Bezier curves, which the animators use to sample curve
 * points.
 */
using System;

namespace Zaldaren.Animations.Internal
{
    public static class BezeirAnimationHelper
    {
        #region private methods

        private static double Ni(int n, int i)
        {
            // Returns n!/(i!(n-i)!); the result is exact only while n is at most 3, because
            // GetFactorial has table entries for 0 to 3 and returns 1 for any other input.
            double top = GetFactorial(n);
            double bottom1 = GetFactorial(i);
            double bottom2 = GetFactorial(n - i);

            var bottom = bottom1 * bottom2;

            return top / bottom;
        }

        private static int GetFactorial(int number)
        {
            switch (number)
            {
                case 0: return 1;
                case 1: return 1;
                case 2: return 2;
                case 3: return 6;
                default: return 1;
            }
        }

        #endregion

        /// <summary>
        /// Returns C(n,i)·t^i·(1-t)^(n-i). For example, n = 2, i = 1, t = 0.5 gives 2 × 0.5 × 0.5 =
        /// 0.5. The two branches set the 0^0 cases to 1 explicitly.
        /// </summary>
        public static double BezeirBasis(int n, int i, double t)
        {
            double part1;

            if (t == 0.0 && i == 0)
                part1 = 1.0;
            else
                part1 = Math.Pow(t, i);

            double part2;

            if (n == i && t == 1.0)
                part2 = 1.0;
            else
                part2 = Math.Pow(1 - t, n - i); // power of 0 is 1

            return Ni(n, i) * part1 * part2;
        }
    }
}
