using System;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// The width and height factors of an arrow head size.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ArrowSizeAttribute : Attribute
    {
        public float Width { get; }

        public float Height { get; }

        public ArrowSizeAttribute(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }
}
