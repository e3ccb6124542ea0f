using System;
using System.Drawing;

namespace Zaldaren.Design
{
    /// <summary>
    /// Computes control points for a smooth cubic Bezier spline through the knots, so each joint
    /// keeps matching first and second derivatives.
    /// </summary>
    public static class BezierSpline
    {
        public static void GetCurveControlPoints(PointF[] knots, out PointF[] firstControlPoints, out PointF[] secondControlPoints)
        {
            if (knots == null)
                throw new ArgumentNullException("knots");
            // n is the number of segments; each output array gets exactly n entries, one per
            // segment.
            int n = knots.Length - 1;
            if (n < 1)
                throw new ArgumentException("At least two knot points required", "knots");
            if (n == 1)
            { // Special case: Bezier curve should be a straight line.
                // With two knots the control points sit at one third and two thirds of the
                // segment, e.g. knots (0,0) and (3,0) give (1,0) and (2,0).
                firstControlPoints = new PointF[1];
                // 3P1 = 2P0 + P3
                firstControlPoints[0].X = (2 * knots[0].X + knots[1].X) / 3;
                firstControlPoints[0].Y = (2 * knots[0].Y + knots[1].Y) / 3;

                secondControlPoints = new PointF[1];
                // P2 = 2P1 – P0
                secondControlPoints[0].X = 2 * firstControlPoints[0].X - knots[0].X;
                secondControlPoints[0].Y = 2 * firstControlPoints[0].Y - knots[0].Y;
                return;
            }

            // Calculate first Bezier control points
            // Right hand side vector
            double[] rhs = new double[n];

            // Set right hand side X values
            for (int i = 1; i < n - 1; ++i)
                rhs[i] = 4 * knots[i].X + 2 * knots[i + 1].X;
            // First and last rows differ from the interior rows because the spline's second
            // derivative is taken as zero at both ends.
            rhs[0] = knots[0].X + 2 * knots[1].X;
            rhs[n - 1] = (8 * knots[n - 1].X + knots[n].X) / 2.0;
            // Get first control points X-values
            double[] x = GetFirstControlPoints(rhs);

            // Set right hand side Y values
            for (int i = 1; i < n - 1; ++i)
                rhs[i] = 4 * knots[i].Y + 2 * knots[i + 1].Y;
            rhs[0] = knots[0].Y + 2 * knots[1].Y;
            rhs[n - 1] = (8 * knots[n - 1].Y + knots[n].Y) / 2.0;
            // Get first control points Y-values
            double[] y = GetFirstControlPoints(rhs);

            // Fill output arrays.
            firstControlPoints = new PointF[n];
            secondControlPoints = new PointF[n];
            // The second control point of each interior segment mirrors the next segment's first
            // control point about the shared knot, which keeps the joint smooth.
            for (int i = 0; i < n; ++i)
            {
                // First control point
                firstControlPoints[i] = new PointF((float)x[i], (float)y[i]);
                // Second control point
                if (i < n - 1)
                    secondControlPoints[i] = new PointF((float)(2 * knots[i + 1].X - x[i + 1]),
                                                        (float)(2 * knots[i + 1].Y - y[i + 1]));
                else
                    secondControlPoints[i] = new PointF((float)((knots[n].X + x[n - 1]) / 2),
                                                        (float)((knots[n].Y + y[n - 1]) / 2));
            }
        }

        /// <summary>
        /// Solves a tridiagonal system for one of coordinates (x or y) 
        /// of first Bezier control points.
        /// </summary>
        /// <param name="rhs">Right hand side vector.</param>
        /// <returns>Solution vector.</returns>
        private static double[] GetFirstControlPoints(double[] rhs)
        {
            int n = rhs.Length;
            double[] x = new double[n]; // Solution vector.
            double[] tmp = new double[n]; // Temp workspace.

            // Diagonal is 2 in the first row, 4 in interior rows and 3.5 in the last row, matching
            // the right hand side built by the caller.
            double b = 2.0;
            x[0] = rhs[0] / b;
            for (int i = 1; i < n; i++) // Decomposition and forward substitution.
            {
                // tmp keeps the eliminated off-diagonal factor for each row so the backward pass
                // can reuse it.
                tmp[i] = 1 / b;
                b = (i < n - 1 ? 4.0 : 3.5) - tmp[i];
                x[i] = (rhs[i] - x[i - 1]) / b;
            }
            // Runs from the last row back to the first; each value depends on the one after it.
            for (int i = 1; i < n; i++)
                x[n - i - 1] -= tmp[n - i] * x[n - i]; // Backsubstitution.

            return x;
        }
    }
}
