/*
 * Tags PictureContrast enum fields with an integer Level; GetPictureContrast looks up the field
 * named by the value through reflection and returns its attribute, or null when none is attached.
 */
using System;
using System.ComponentModel;

namespace Zaldaren.DataModel.Enums
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PictureContrastAttribute : DescriptionAttribute
    {
        public int Level { get; }

        public PictureContrastAttribute(Int32 level)
        {
            Level = level;
        }

        public static PictureContrastAttribute GetPictureContrast(PictureContrast contrast)
        {
            var attributes = (PictureContrastAttribute[])contrast.GetType().GetField(contrast.ToString()).GetCustomAttributes(typeof(PictureContrastAttribute), false);
            if (attributes.Length == 0)
            {
                return null;
            }
            return attributes[0];
        }
    }
}
