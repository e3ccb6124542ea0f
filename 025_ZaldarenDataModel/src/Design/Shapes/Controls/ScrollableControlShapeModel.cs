/*
 * Abstract control shape owning two children, an auto-scroll margin and an auto-scroll position,
 * each read and replaced by type through the base child-element helpers.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes.Controls;
[ChildElementInfo(typeof(AutoScrollMarginModel))]
[ChildElementInfo(typeof(AutoScrollPositionModel))]
public abstract class ScrollableControlShapeModel : ControlShapeModel
{
    public AutoScrollMarginModel AutoScrollMargin
    {
        get => GetElement<AutoScrollMarginModel>();
        set => SetElement(value);
    }

    public AutoScrollPositionModel AutoScrollPosition
    {
        get => GetElement<AutoScrollPositionModel>();
        set => SetElement(value);
    }
}
