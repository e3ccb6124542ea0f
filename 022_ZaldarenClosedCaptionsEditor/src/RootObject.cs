using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xaml;

namespace Zaldaren.ClosedCaptionsEditor;

/// <summary>
/// A markup extension that provides access to the root object of a XAML object graph.
/// </summary>
[MarkupExtensionReturnType(typeof(ContentControl))]
public class RootObject : MarkupExtension
{
    /// <inheritdoc />
    public override object? ProvideValue(IServiceProvider? serviceProvider)
    {
        // Returns null when the XAML context offers no root object provider, for example when the
        // extension is used outside XAML loading.
        var target = serviceProvider?.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider;
        return target?.RootObject;
    }
}
