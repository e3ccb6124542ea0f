/*
 * Abstract list element that stores GUIDs as GuidItemValue children and converts them to and from
 * List<Guid>. Reading Value builds a new list from the children, so edits to that list do not
 * reach the model; assigning Value replaces all children.
 */
using System.Collections.Generic;

using System;
using Zaldaren.DataModel.SchemaManagement;
using System.Linq;

namespace Zaldaren.DataModel.Design;

[ChildElementInfo(typeof(GuidItemValue))]
public abstract class GuidListModel : ModelCompositeElement
{
    public List<Guid> Value
    {
        get => this;
        set => ReplaceList(value);
    }

    protected GuidListModel(List<Guid> value)
    {
        // The null-conditional call makes a null list produce an empty element.
        value?.ForEach(g => AppendChild(new GuidItemValue(g)));
    }

    protected GuidListModel() { }

    public static implicit operator List<Guid>(GuidListModel value)
    {
        return value.ChildElements.Select(g => ((GuidItemValue)g).Value.Value).ToList();
    }

    private void ReplaceList(List<Guid> value)
    {
        RemoveAllChildren();
        value.ForEach(g => AppendChild(new GuidItemValue(g)));
    }
}
