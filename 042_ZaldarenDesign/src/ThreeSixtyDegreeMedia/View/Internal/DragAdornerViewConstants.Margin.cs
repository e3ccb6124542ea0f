using System.Windows;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.View.Internal
{
    internal partial class DragAdornerViewConstants
    {
        /// <summary>
        /// The drop line and the dragged item's cover stop short of the list's vertical scroll bar
        /// while it shows; without a scroll viewer or a visible bar there is no margin.
        /// </summary>
        private int GetParentContainerRightMargin()
        {
            if (scrollViewer == null || scrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Visible)
            {
                return 0;
            }

            return (int)System.Math.Ceiling(SystemParameters.VerticalScrollBarWidth);
        }
    }
}
