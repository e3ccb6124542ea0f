/*
 * Offers the references of the ribbon's editing contexts as a drop-down list for a string property
 * of a RibbonTab in the designer. Free text is still accepted because the values are not
 * exclusive.
 */
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;

namespace Zaldaren.Ribbon;

using Zaldaren.Ribbon.Controls;

internal class EditingContextReferenceConverter : StringConverter {
    public override bool GetStandardValuesSupported(ITypeDescriptorContext? context) {
        return true;
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext? context) {
        return false;
    }

    public override TypeConverter.StandardValuesCollection? GetStandardValues(ITypeDescriptorContext? context) {
        // The ribbon is reached through the edited tab's Parent, so the instance must be a
        // RibbonTab parented to a Ribbon; empty references are listed too.
        var ribbon = (Ribbon)((RibbonTab)context!.Instance!).Parent!;
        var list = new ArrayList();
        foreach (EditingContext ec in ribbon.EditingContexts) {
            list.Add(ec.Reference);
        }

        return new TypeConverter.StandardValuesCollection(list);
    }
}
