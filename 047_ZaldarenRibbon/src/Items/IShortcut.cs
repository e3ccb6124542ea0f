using System;

namespace Zaldaren.Ribbon.Items;

/// <summary>
/// A quick access toolbar item that stands for another widget (its target).
/// </summary>
public interface IShortcut : IDisposable
{
    /// <summary>The widget the shortcut stands for.</summary>
    WidgetBase Target { get; set; }
}
