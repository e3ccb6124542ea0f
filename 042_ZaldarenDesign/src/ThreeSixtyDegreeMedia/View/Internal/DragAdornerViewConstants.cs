/*
 * Supplies the fixed sizes, offsets, brushes and transform for a list's drag adorner. The
 * constructor finds the items control's ScrollViewer once. The brush and transform properties
 * build a new object on every read, and ParentContainerRightMargin is computed by
 * GetParentContainerRightMargin on every read.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.View.Internal
{
    internal partial class DragAdornerViewConstants : IDragAdornerViewConstants
    {
        private readonly ScrollViewer scrollViewer;

        public int ParentContainerRightMargin => GetParentContainerRightMargin();

        public int DragAdornerBrushLeftOffset => 0;

        public int DragAdornerBrushRightOffset => 0;

        public Brush DropHoleBrush => System.Drawing.Color.FromArgb(241, 245, 247).MakeFrozenBrush();

        public Brush DropLineBrush => MetroTheme.ColorTable.BaseColor.MakeFrozenBrush();

        public Brush HighlightBrush
        {
            get
            {
                // Unlike the other two brushes, this one is not frozen, and each read creates a
                // new brush with 0.78 opacity.
                var brush = new SolidColorBrush(MetroTheme.ColorTable.TriggerSelectedColor.ToWpfColor());
                brush.Opacity = 0.78;
                return brush;
            }
        }

        public int DraggedItemCoveringHeightPadding => 12;

        public int DraggedItemCoveringWidthPadding => 0;

        /// <summary>
        /// Shifts the covering rectangle 7 units left and 7 units up.
        /// </summary>
        public GeneralTransform DraggedItemCoveringTransform => new TranslateTransform(-7, -7);

        public DragAdornerViewConstants(ItemsControl itemsControl)
        {
            scrollViewer = itemsControl.FindVisualChild<ScrollViewer>();
        }
    }
}
