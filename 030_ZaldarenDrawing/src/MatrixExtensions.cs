using System;
using System.Drawing.Drawing2D;


namespace Zaldaren.Drawing
{
    public static class MatrixExtensions
    {
        /// <summary>
        /// Returns the scaling factor of the matrix along its X axis
        /// </summary>
        /// <returns>Scaling factor</returns>
        public static float GetScale(this Matrix matrix)
        {
            float[] m = matrix.Elements;
            return (float)(Math.Sqrt(m[0] * m[0] + m[1] * m[1]));
        }
    }
}
