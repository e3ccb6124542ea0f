/*
 * Drag-and-drop item with a settable Dragging flag and a read-only Index.
 */
namespace Zaldaren.Wpf.View;

public interface IDragDropItem
{
    bool Dragging { get; set; }

    int Index { get; }
}
