/*
 * XAML markup extension that creates an Icon of the given type, either from positional arguments
 * or from named properties. The ConstructorArgument attributes map the properties to the
 * constructor parameters, so XAML writers can emit the positional form.
 */
using System;
using System.Windows.Markup;

namespace Zaldaren.Wpf.Icons
{
#pragma warning disable WPF0011
    [MarkupExtensionReturnType(typeof(Icon))]
#pragma warning restore WPF0011
    public class IconMarkupExtension : MarkupExtension
    {
        [ConstructorArgument("type")]
        public IconType Type { get; set; }

        [ConstructorArgument("size")]
        public double? Size { get; set; }

        public IconMarkupExtension()
        {
        }

        public IconMarkupExtension(IconType type)
        {
            this.Type = type;
        }

        public IconMarkupExtension(IconType type, double? size)
        {
            this.Type = type;
            this.Size = size;
        }

#pragma warning disable WPF0011
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            Icon icon = new Icon
            {
                Type = this.Type
            };

            // A null Size leaves the Icon's own width and height untouched; otherwise both get the
            // same value, giving a square icon.
            if (this.Size != null)
            {
                icon.Height = this.Size.Value;
                icon.Width = this.Size.Value;
            }

            return icon;
        }
#pragma warning restore WPF0011
    }
}
