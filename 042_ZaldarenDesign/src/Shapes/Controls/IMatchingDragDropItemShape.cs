
/*
 * Pairs one drop area with one drag item and exposes a shared Editable flag. Children report
 * resizes and text changes back through the two notify methods, and the text notice passes the
 * sending button.
 */
namespace Zaldaren.Design.Shapes.Controls;

public interface IMatchingDragDropItemShape : IShape
{
    int ActualStartTime { get; }
    int ActualEndTime { get; }

    IMatchingDDDropAreaShape DropArea { get; }
    IMatchingDDDragItemShape DragItem { get; }

    bool Editable { get; set; }

    void NotifyChildResized();
    void NotifyTextChanged(IButtonBaseShape sender);
}
