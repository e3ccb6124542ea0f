/*
 * Pins an integer level to each PictureStyleType field and fetches it by reflection, returning
 * null when the field has no such attribute. AllowMultiple is left false, so a field has at most
 * one.
 */
using System;
using System.ComponentModel;

namespace Zaldaren.Enums;

[AttributeUsage(AttributeTargets.Field)]
public sealed class PictureStyleTypeAttribute : DescriptionAttribute
{
    public PictureStyleTypeAttribute(int level)
    {
        Level = level;
    }

    public int Level { get; }

    public static PictureStyleTypeAttribute? GetPictureStyle(PictureStyleType style)
    {
        PictureStyleTypeAttribute[] attribute = ((PictureStyleTypeAttribute[])style.GetType().GetField(style.ToString()).GetCustomAttributes(typeof(PictureStyleTypeAttribute), false));
        return attribute.Length == 0 ? null : attribute[0];
    }
}
