/*
 * Provides a combo-box entry for one slide shape, showing its display name and carrying its unique
 * key. Entries sort by display name, ignoring case; comparing with anything else gives 0.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class JavaScriptEditorShapeComboItem : NotifyPropertyChangedSource, IComparable
{
    private readonly Zaldaren.Design.IShape shape;

    public string UniqueKey => shape.UniqueKey;

    public string DisplayName => shape.DisplayName;

    public JavaScriptEditorShapeComboItem(Zaldaren.Design.IShape shape)
    {
        this.shape = shape;
    }

    public int CompareTo(object obj)
    {
        return obj is JavaScriptEditorShapeComboItem other 
            ? string.Compare(DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase) 
            : 0;
    }

    public void NotifyHovered()
    {
        (shape as Zaldaren.Design.Triggers.ITrigger)?.HighlightShape(this.shape);
    }
}
