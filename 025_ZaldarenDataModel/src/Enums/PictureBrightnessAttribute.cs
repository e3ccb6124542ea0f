/*
 * Tags PictureBrightness enum fields with an integer Level; GetPictureBrightness finds the field
 * named by the value through reflection and returns its attribute, or null when that field carries
 * none.
 */
using System;
using System.ComponentModel;

namespace Zaldaren.DataModel.Enums
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PictureBrightnessAttribute : DescriptionAttribute
    {
        public int Level { get; }

        public PictureBrightnessAttribute(Int32 level)
        {
            Level = level;
        }

        public static PictureBrightnessAttribute GetPictureBrightness(PictureBrightness brightness)
        {
            var attributes = (PictureBrightnessAttribute[])brightness.GetType().GetField(brightness.ToString()).GetCustomAttributes(typeof(PictureBrightnessAttribute), false);
            if (attributes.Length == 0)
            {
                return null;
            }
            return attributes[0];
        }
    }
}
