/*
 * Tags PictureRecolor enum fields with a recolor type and, optionally, a theme color;
 * GetPictureRecolor reads the attribute off the field named by the value through reflection,
 * returning null when the field has none.
 */
using System;
using System.ComponentModel;

namespace Zaldaren.DataModel.Enums
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PictureRecolorAttribute : DescriptionAttribute
    {
        public PictureRecolorType Type { get; }

        public ThemeColorType Color { get; }

        public PictureRecolorAttribute(PictureRecolorType type)
        {
            Type = type;
        }

        /// <summary>
        /// The one-argument constructor leaves Color at ThemeColorType's default value.
        /// </summary>
        public PictureRecolorAttribute(PictureRecolorType type, ThemeColorType color) : this(type)
        {
            Color = color;
        }

        public static PictureRecolorAttribute GetPictureRecolor(PictureRecolor recolor)
        {
            var attributes = (PictureRecolorAttribute[])recolor.GetType().GetField(recolor.ToString()).GetCustomAttributes(typeof(PictureRecolorAttribute), false);
            if (attributes.Length == 0)
            {
                return null;
            }
            return attributes[0];
        }
    }
}
