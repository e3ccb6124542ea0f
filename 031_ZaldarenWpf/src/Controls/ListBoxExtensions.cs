/*
 * Replaces a Selector's whole selection in one step by invoking WPF's non-public
 * SetSelectedItemsImpl through reflection and returning its bool result.
 */
using System.Collections;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Zaldaren.Wpf.Controls;

public static class ListBoxExtensions
{
    public static bool SetSelectedItems(this Selector selector, IEnumerable selectedItems)
    {
        var internalMethod = typeof(Selector).GetMethod("SetSelectedItemsImpl", BindingFlags.NonPublic | BindingFlags.Instance);
        return (bool) internalMethod!.Invoke(selector, [selectedItems])!;
    }
}
