/*
 * Attaches stock images and display text to enum members, and reads them back through reflection.
 * GetShapeMotionAnimation finds the field whose name matches the value and returns its first
 * ShapeAnimationAttribute, or null if that member has none. Text falls back to the inherited
 * Description when text is null or empty.
 */
using System;
using System.ComponentModel;
using Zaldaren.Resources;

namespace Zaldaren.Design.Animations
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ShapeAnimationAttribute : DescriptionAttribute
    {
        public string Text
        {
            get
            {
                if (string.IsNullOrEmpty(text))
                {
                    return Description;
                }
                return text;
            }
        }

        private readonly StockImages smallStockImage;

        private readonly StockImages largeStockImage;

        private readonly string text = string.Empty;

        public StockImages SmallStockImage => smallStockImage;

        public StockImages LargeStockImage => largeStockImage;

        public ShapeAnimationAttribute(StockImages largeStockImage)
        {
            this.largeStockImage = largeStockImage;
        }

        public ShapeAnimationAttribute(StockImages smallStockImage, StockImages largeStockImage)
        {
            this.smallStockImage = smallStockImage;
            this.largeStockImage = largeStockImage;
        }

        public static ShapeAnimationAttribute GetShapeMotionAnimation(Enum shapeAnimation)
        {
             // GetField looks up the name from ToString. A value that is not a single named
             // member, such as an undefined number, yields no field, and the chain then throws
             // NullReferenceException.
             var attributes = (ShapeAnimationAttribute[])shapeAnimation
                 .GetType()
                 .GetField(shapeAnimation.ToString())
                 .GetCustomAttributes(typeof(ShapeAnimationAttribute), false);

            if (attributes.Length == 0)
            {
                return null;
            }
            return attributes[0];
        }
    }
}
