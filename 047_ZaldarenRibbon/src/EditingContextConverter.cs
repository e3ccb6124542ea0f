/*
 * Lets the designer serialize an EditingContext as a constructor call. A context with a non-empty
 * Reference is written with the text, reference and color constructor. Otherwise only the text
 * constructor is used, and the Text setter derives the reference again from its letters and digits
 * when the code runs.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;

namespace Zaldaren.Ribbon;

using Zaldaren.Ribbon.Controls;

internal class EditingContextConverter : TypeConverter {

    public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType) {
        if ((destinationType == typeof(string)) ||
            destinationType == typeof(InstanceDescriptor))   {
            return true;
        }
        return base.CanConvertTo(context, destinationType);
    }

    public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type? destinationType) {
        if (destinationType == typeof(InstanceDescriptor)) {
            var ec = (EditingContext)value!;
            if (ec.Reference.Length != 0) {
                return new InstanceDescriptor(
                    typeof(EditingContext).GetConstructor(new[] {typeof(string), typeof(string), typeof(Color)}),
                    new object[] {ec.Text, ec.Reference, ec.Color});
            }
            // In this form only the text is written, so the color stays at the class default when
            // the object is rebuilt.
            return new InstanceDescriptor(
                typeof(EditingContext).GetConstructor(new[] {typeof(string)}),
                new object[] {ec.Text});
        }
        // String conversion falls through to the base converter, which uses ToString and therefore
        // the context's Text.
        return base.ConvertTo(context, culture, value, destinationType);
    }
}
