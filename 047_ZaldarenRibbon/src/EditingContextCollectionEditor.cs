/*
 * Design-time collection editor that gives each new editing context a default color. It picks the
 * first palette entry that no existing context of the edited ribbon uses. Once every entry is
 * taken, it falls back to a random palette entry.
 */
using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Drawing;

namespace Zaldaren.Ribbon;

using Zaldaren.Ribbon.Controls;

internal class EditingContextCollectionEditor : CollectionEditor {

    private static Color[] suggestedColors = {
        Color.FromArgb(138, 168, 228),
        Color.FromArgb(145, 186, 174),
        Color.FromArgb(246, 176, 120),
        Color.FromArgb(213, 164, 187),
        Color.FromArgb(180, 158, 222),
        Color.FromArgb(238, 149, 151),
        Color.FromArgb(183, 201, 151),
        Color.FromArgb(255, 216, 105)
    };

    public EditingContextCollectionEditor(Type type) : base(type) {
    }

    protected override object CreateInstance(Type itemType) {
        var editingContext = (EditingContext)base.CreateInstance(itemType);
        // The cast requires the object being edited in the designer to be the Ribbon that owns the
        // collection.
        var ribbon = (Ribbon)Context.Instance;
        var suggestions = new ArrayList();
        foreach (var color in suggestedColors) {
            suggestions.Add(color.ToArgb());
        }
        // Each existing color removes at most one matching entry; e.g. contexts using palette
        // entries 0 and 2 leave entry 1 first, so it is chosen.
        foreach (EditingContext ec in ribbon.EditingContexts) {
            var argb = ec.Color.ToArgb();
            var index = suggestions.IndexOf(argb);
            if (index != -1) {
                suggestions.RemoveAt(index);
            }
        }
        if (suggestions.Count > 0) {
            editingContext.Color = Color.FromArgb((int)suggestions[0]!);
        } else {
            var random = new Random();
            editingContext.Color = suggestedColors[random.Next(0, suggestedColors.Length)];
        }
        return editingContext;
    }
}
