/*
 * Holds a ribbon's editing contexts and keeps a Reference-keyed lookup table in step with the
 * list. Every list change, and every reference change made by a context, goes through
 * OnEditingContextsChanged. That method rebuilds the table from scratch and then notifies the
 * ribbon. Inserted contexts are pointed at the ribbon and removed or cleared ones are detached,
 * while AddRange suppresses per-item rebuilds so that one runs at the end.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design;
using System.Collections;

namespace Zaldaren.Ribbon;

using Zaldaren.Ribbon.Controls;

public class EditingContextCollection : CollectionBase {

    private Ribbon ribbon;
    private bool batchAdd;
    private Hashtable lookup;

    internal EditingContextCollection(Ribbon ribbon) {
        this.ribbon = ribbon;
        lookup = new Hashtable();
    }

    internal void OnEditingContextsChanged() {
        lookup.Clear();
        foreach (EditingContext ec in this) {
            // Contexts with an empty Reference are left out; when two share a reference, the later
            // one in the list wins.
            if (ec.Reference.Length != 0) {
                lookup[ec.Reference] = ec;
            }
        }
        ribbon.OnEditingContextsChanged();
    }

    protected override void OnClear() {
        // Runs before the list is emptied, while the contexts can still be enumerated and
        // detached.
        foreach (EditingContext ec in this) {
            ec.SetRibbon(null);
        }
    }

    protected override void OnClearComplete() {
        OnEditingContextsChanged();
    }

    protected override void OnInsertComplete(int index, object? value) {
        ((EditingContext)value!).SetRibbon(ribbon);
        if (!batchAdd) {
            OnEditingContextsChanged();
        }
    }

    protected override void OnRemoveComplete(int index, object? value) {
        ((EditingContext)value!).SetRibbon(null);
        OnEditingContextsChanged();
    }

    public void AddRange(EditingContext[] editingContexts) {
        // While batchAdd is set, OnInsertComplete skips the rebuild, so n additions cost one
        // rebuild instead of n.
        batchAdd = true;
        foreach (EditingContext tab in editingContexts) {
            Add(tab);
        }
        batchAdd = false;
        OnEditingContextsChanged();
    }

    public int Add(EditingContext editingContext) {
        // New items always go at the end, so the Count before insertion is the new item's index.
        var num = Count;
        Insert(num, editingContext);
        return num;
    }

    public void Insert(int index, EditingContext editingContext) {
        List.Insert(index, editingContext);
    }

    public EditingContext this[int index] {
        get {
            return (EditingContext)List[index]!;
        }
    }

    public EditingContext this[string reference] {
        get {
            // A reference not in the table yields null. Matching is exact, and EditingContext
            // upper-cases the references it stores, so a lower-case key does not match.
            return (EditingContext)lookup[reference]!;
        }
    }

    public void Remove(EditingContext editingContext) {
        List.Remove(editingContext);
    }

    public bool Contains(EditingContext editingContext) {
        return List.Contains(editingContext);
    }

    public int IndexOf(EditingContext editingContext) {
        return List.IndexOf(editingContext);
    }

    public void CopyTo(EditingContext[] array, int index) {
        List.CopyTo(array, index);
    }
}
