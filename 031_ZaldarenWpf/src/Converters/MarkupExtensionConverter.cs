using System;
using System.Windows.Markup;

namespace Zaldaren.Wpf.Converters
{
    /// <summary>
    /// Base of the converters that markup uses directly as an extension ({local:SomeConverter}):
    /// the extension's value is the converter itself.
    /// </summary>
    public abstract class MarkupExtensionConverter : MarkupExtension
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
