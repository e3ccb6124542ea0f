/*
 * Combines a WinForms key with optional Ctrl, Alt and Shift flags into one Keys value, computed
 * once in the constructor. Equality and hashing compare only that combined value, so bindings
 * built differently but yielding the same Keys are equal. A plain Keys converts implicitly to a
 * binding with no modifiers.
 */
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.EmbeddedBrowser;

public struct BrowserKeyBinding
{
    public BrowserKeyBinding(Keys rootKey, BrowserModifierKeys modiferKeys = BrowserModifierKeys.None)
    {
        RootKey = rootKey;
        ModiferKeys = modiferKeys;
        CalculatedKeys = CalculateKeysValue(rootKey, modiferKeys);
    }

    public Keys RootKey { get; }
    public BrowserModifierKeys ModiferKeys { get; }
    public Keys CalculatedKeys { get; }

    public static implicit operator BrowserKeyBinding(Keys key)
    {
        return new BrowserKeyBinding(key, BrowserModifierKeys.None);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is BrowserKeyBinding other))
            return false;
        return CalculatedKeys == other.CalculatedKeys;
    }

    public override int GetHashCode()
    {
        return CalculatedKeys.GetHashCode();
    }

    /// <summary>
    /// Each set flag ORs its WinForms modifier bit onto the root key. For example, F5 with Ctrl and
    /// Shift gives F5 | Control | Shift. With None, the root key is returned unchanged.
    /// </summary>
    private static Keys CalculateKeysValue(Keys rootKey, BrowserModifierKeys modifierKeys)
    {
        if (modifierKeys == BrowserModifierKeys.None)
            return rootKey;

        var result = rootKey;
        if (modifierKeys.HasFlag(BrowserModifierKeys.Ctrl)) result |= Keys.Control;
        if (modifierKeys.HasFlag(BrowserModifierKeys.Alt)) result |= Keys.Alt;
        if (modifierKeys.HasFlag(BrowserModifierKeys.Shift)) result |= Keys.Shift;
        return result;
    }
}
