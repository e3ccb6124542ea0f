using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace Zaldaren.Ribbon;

/// <summary>
/// Converts <see cref="WidgetEdges"/> to and from "left, top, right, bottom" text, and lets the
/// designer serialize it through its four-argument constructor.
/// </summary>
internal class WidgetEdgesConverter : ExpandableObjectConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        string text = value as string;
        if (text == null)
            return base.ConvertFrom(context, culture, value);
        string[] parts = text.Split(',');
        if (parts.Length == 1)
            return new WidgetEdges(int.Parse(parts[0].Trim(), culture));
        if (parts.Length != 4)
            throw new ArgumentException("Expected four numbers: left, top, right, bottom.", "value");
        return new WidgetEdges(int.Parse(parts[0].Trim(), culture), int.Parse(parts[1].Trim(), culture),
            int.Parse(parts[2].Trim(), culture), int.Parse(parts[3].Trim(), culture));
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if (value is WidgetEdges edges)
        {
            if (destinationType == typeof(string))
                return edges.ToString();
            if (destinationType == typeof(InstanceDescriptor))
                return new InstanceDescriptor(typeof(WidgetEdges).GetConstructor(new[] { typeof(int), typeof(int), typeof(int), typeof(int) }),
                    new object[] { edges.Left, edges.Top, edges.Right, edges.Bottom });
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}
