/*
 * Abstract list element that keeps strings as StringItemValueModel children and converts them to
 * and from List<string>. Reading Value builds a fresh list each time, so edits to it are lost
 * unless it is assigned back; assigning Value replaces all children.
 */
using System;

using Zaldaren.DataModel.SchemaManagement;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.DataModel.Design;

[ChildElementInfo(typeof(StringItemValueModel))]
public abstract class StringListModel : ModelCompositeElement
{
    public List<String> Value
    {
        get => this;
        set => ReplaceList(value);
    }

    protected StringListModel(List<string> value)
    {
        // The list must not be null, because ForEach is called on it directly.
        value.ForEach(item => AppendChild(new StringItemValueModel(item)));
    }

    protected StringListModel() { }

    public static implicit operator List<String>(StringListModel value)
    {
        return value.ChildElements.Select(g => ((StringItemValueModel)g).Value.Value).ToList();
    }

    private void ReplaceList(List<String> value)
    {
        RemoveAllChildren();
        value.ForEach(g => AppendChild(new StringItemValueModel(g)));
    }
}
