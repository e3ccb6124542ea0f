using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon;

/// <summary>
/// A key tip: the letters the user types, while key tips are shown, to reach a widget.
/// </summary>
internal class KeyTip
{
    private readonly WidgetBase widget;
    private readonly string keys;

    public KeyTip(WidgetBase widget, string keys)
    {
        this.widget = widget;
        this.keys = keys.ToUpperInvariant();
    }

    /// <summary>The widget the key tip leads to.</summary>
    public WidgetBase Widget
    {
        get { return widget; }
    }

    /// <summary>The letters of the key tip, upper case.</summary>
    public string QuickAccessKey
    {
        get { return keys; }
    }

    /// <summary>Whether the typed letters so far could still lead to this key tip.</summary>
    public bool Matches(string typed)
    {
        return keys.StartsWith(typed.ToUpperInvariant(), System.StringComparison.Ordinal);
    }
}
