/*
 * Tracks whether focus rectangles should be drawn: a Tab press turns them on and a mouse press
 * turns them off, with the latest input winning.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using Zaldaren.Windows.Forms.Metro;

    internal sealed class TabFocusManager : ITabFocusManager
    {
        public bool DrawFocusRectangle { get; private set; }

        public void TabPressed()
        {
            DrawFocusRectangle = true;
        }

        public void MouseDown()
        {
            DrawFocusRectangle = false;
        }
    }
}
