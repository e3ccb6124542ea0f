using System;
using System.Linq;

namespace Zaldaren.Text
{
    /// <summary>
    /// Steps a font size up or down through the sizes the font size box offers (8 to 96 points);
    /// outside them it moves by whole points below the first and by the last step above the last.
    /// </summary>
    public class PointSizeCalculator
    {
        private static readonly float[] Sizes = { 8f, 9f, 10f, 10.5f, 11f, 12f, 14f, 16f, 18f, 20f, 24f, 28f, 32f, 36f, 40f, 44f, 48f, 54f, 60f, 66f, 72f, 80f, 88f, 96f };

        public float Increase(float size)
        {
            if (size < Sizes[0])
                return Math.Min(Sizes[0], (float)Math.Floor(size) + 1);

            float next = Sizes.FirstOrDefault(s => s > size);
            return next > 0 ? next : size + (Sizes[Sizes.Length - 1] - Sizes[Sizes.Length - 2]);
        }

        public float Decrease(float size)
        {
            if (size > Sizes[Sizes.Length - 1])
                return Math.Max(Sizes[Sizes.Length - 1], size - (Sizes[Sizes.Length - 1] - Sizes[Sizes.Length - 2]));

            float previous = Sizes.LastOrDefault(s => s < size);
            return previous > 0 ? previous : Math.Max(1f, (float)Math.Ceiling(size) - 1);
        }
    }
}
