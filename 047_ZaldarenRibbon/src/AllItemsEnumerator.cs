/*
 * Walks the normal widgets and then the extra widgets using the stage field as a small state
 * machine. Stage 0 is before the first MoveNext, stage 1 walks the collection, and stage 2 walks
 * the array. Each stage change calls MoveNext again, so the caller gets the next stage's first
 * element on the same call.
 */
using System.Collections;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon;

internal class AllItemsEnumerator : IEnumerator {
    private WidgetCollection normalWidgets;
    private WidgetBase[] extraWidgets;

    private IEnumerator normalWidgetsEnumerator;
    private IEnumerator extraWidgetsEnumerator;
    private int stage;

    public AllItemsEnumerator(WidgetCollection normalWidgets, WidgetBase[] extraWidgets) {
        this.normalWidgets = normalWidgets;
        this.extraWidgets = extraWidgets;
    }

    public object Current {
        get {
            // Before the first MoveNext the stage is 0, so null is returned here instead of an
            // exception.
            if (stage == 1) {
                return normalWidgetsEnumerator.Current;
            }

            if (stage == 2) {
                return extraWidgetsEnumerator.Current;
            }
            return null;
        }
    }

    public bool MoveNext() {
        if (stage == 0) {
            stage = 1;
            // A null collection leaves its enumerator null, which stage 1 treats as empty before
            // moving straight on to the array.
            if (normalWidgets != null) {
                normalWidgetsEnumerator = normalWidgets.GetEnumerator();
            }
            return MoveNext();
        }
        if (stage == 1) {
            if ((normalWidgetsEnumerator != null) && normalWidgetsEnumerator.MoveNext()) {
                return true;
            }
            stage = 2;
            extraWidgetsEnumerator = extraWidgets.GetEnumerator();
            return MoveNext();
        }
        if (stage != 2) {
            return false;
        }
        if (!extraWidgetsEnumerator.MoveNext()) {
            return false;
        }
        return true;
    }

    public void Reset() {
        // Only the stage is rewound; the next MoveNext requests fresh enumerators from both
        // sources.
        stage = 0;
    }
}
