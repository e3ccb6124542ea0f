/*
 * Carries an item's position before and after a drag-and-drop reorder as two read-only indices.
 */
namespace Zaldaren.Wpf.View
{
    public sealed class OnDragDroppedEventArgs
    {
        public int OldIndex { get; }

        public int NewIndex { get; }

        public OnDragDroppedEventArgs(int oldIndex, int newIndex)
        {
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }
    }
}
