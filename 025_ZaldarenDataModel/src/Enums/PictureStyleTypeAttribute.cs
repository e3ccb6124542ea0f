/*
 * Tags PictureStyleType enum fields with an integer Level; GetPictureStyle looks up the field
 * named by the value through reflection and returns its attribute, or null when none is attached.
 */
using System;
using System.ComponentModel;

namespace Zaldaren.DataModel.Enums
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PictureStyleTypeAttribute : DescriptionAttribute
    {
        public Int32 Level { get; }

        public PictureStyleTypeAttribute(Int32 level)
        {
            Level = level;
        }

        public static PictureStyleTypeAttribute GetPictureStyle(PictureStyleType style)
        {
            var attributes = (PictureStyleTypeAttribute[])style.GetType().GetField(style.ToString()).GetCustomAttributes(typeof(PictureStyleTypeAttribute), false);
            if (attributes.Length == 0)
            {
                return null;
            }
            return attributes[0];
        }
    }
}
