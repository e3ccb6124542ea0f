/*
 * Shrinks breadcrumb items so the whole row fits the available width. The layout pass first
 * measures every item container with no width limit. If the total is too wide, each item wider
 * than the fair share (available width divided by item count) gets a MaxWidth cut in proportion to
 * its excess, never below the share, and the row is measured again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Wpf.View
{
    /// <summary>
    /// Interaction logic for BreadcrumbControl.xaml
    /// </summary>
    public partial class BreadcrumbControl : UserControl
    {
        public IEnumerable<string> BreadcrumbStrings => DataContext as IEnumerable<string>;

        public BreadcrumbControl()
        {
            InitializeComponent();
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var breadcrumbStrings = BreadcrumbStrings?.ToList();
            if (breadcrumbStrings == null)
                return base.MeasureOverride(constraint);

            // Clears limits left by earlier passes so the unbounded measure sees natural widths.
            // Containers that have not been generated come back null.
            GetItemControls()
                .Where(ic => ic != null)
                .ToList()
                .ForEach(ic => ic.MaxWidth = double.PositiveInfinity); //Make sure things are unbounded

            base.MeasureOverride(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var totalSize = ItemsControl.DesiredSize.Width;
            var maxSize = constraint.Width;
            var totalOversize = totalSize - maxSize;
            if (totalOversize < 0)
            {
                return base.MeasureOverride(constraint);
            }

            var itemControls = GetItemControls().ToList();
            var neededAverageWidth = maxSize / breadcrumbStrings.Count;
            var oversizedItems = itemControls.Select(ic => ic.DesiredSize.Width).ToList();
            // Example: a width of 300 and items of 50, 150 and 200 give a share of 100, an
            // oversize of 100 and an excess sum of 0 + 50 + 100 = 150.
            var oversizedSum = oversizedItems.Sum(w => System.Math.Max(0, w - neededAverageWidth));
            itemControls
                .ForEach(ic =>
                {
                    var originalSize = ic.DesiredSize.Width;
                    var oversize = originalSize - neededAverageWidth;
                    if (oversize <= 0)
                        return;

                    // Continuing the example, the 150 item loses 50 / 150 × 100 ≈ 33 and the 200
                    // item loses about 67. That gives MaxWidths of 117 and 133, for a total of
                    // 300.
                    var newSize = (oversize / oversizedSum) * totalOversize;
                    ic.MaxWidth = System.Math.Max(originalSize - newSize, neededAverageWidth);
                });

            return base.MeasureOverride(constraint);
        }

        private IEnumerable<FrameworkElement> GetItemControls()
        {
            for (var i = 0; i < ItemsControl.Items.Count; i++)
            {
                var controlInstance =
                    (FrameworkElement)ItemsControl.ItemContainerGenerator.ContainerFromIndex(i);
                yield return controlInstance;
            }
        }
    }
}
