/*
 * Presents a WidgetCollection followed by an array of extra widgets as one indexed, enumerable
 * sequence without copying either. Positions below normalWidgets.Count map into the collection and
 * higher positions map into the array. Contains, IndexOf, Count and the indexer all use this
 * offset, and enumeration goes through AllItemsEnumerator over the same two sources.
 */
using System;
using System.Collections;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon;

internal class AllItemsEnumerable : IEnumerable {
    private WidgetCollection normalWidgets;
    private WidgetBase[] extraWidgets;

    public AllItemsEnumerable(WidgetCollection normalWidgets, WidgetBase[] extraWidgets) {
        this.normalWidgets = normalWidgets;
        this.extraWidgets = extraWidgets;
    }

    public bool Contains(WidgetBase item) {
        if (normalWidgets.Contains(item)) {
            return true;
        }
        foreach (WidgetBase widgetBase in extraWidgets) {
            // The object casts force a reference comparison, so an extra widget matches only the
            // same instance.
            if ((object)widgetBase == (object)item) {
                return true;
            }
        }
        return false;
    }

    public int IndexOf(WidgetBase item) {
        var num = normalWidgets.IndexOf(item);
        if (num == -1) {
            var extraIndex = Array.IndexOf(extraWidgets, item);
            if (extraIndex != -1) {
                // Extra widgets are numbered after the collection; e.g. with 3 normal widgets,
                // extraWidgets[0] reports index 3.
                num = extraIndex + normalWidgets.Count;
            }
        }
        return num;
    }

    public int Count => normalWidgets.Count + extraWidgets.Length;

    public WidgetBase this[int index] {
        get {
            if (index < normalWidgets.Count) {
                return normalWidgets[index];
            }
            // Example: with 3 normal widgets, index 4 becomes 1 and reads extraWidgets[1].
            index -= normalWidgets.Count;
            return extraWidgets[index];
        }
    }

    public IEnumerator GetEnumerator() => new AllItemsEnumerator(normalWidgets, extraWidgets);
}
