/*
 * Keeps a control's geometry in DPI-independent logical units so it can be written back at any DPI
 * without rounding drift. The constructor and Rebase read bounds, padding, margin, size limits and
 * type-specific metrics off the control and convert them using the stored Dpi. Apply scales them
 * by the target DPI's factor, writes them back and then adopts that target as Dpi. Rebase should
 * therefore run after outside changes and before the next Apply. ApplySplitterDistance reads Dpi,
 * so it sees whatever the last Apply set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Drawing;

internal sealed class LogicalGeometry
{
    /// <summary>
    /// Marks a column entry that ApplyColumnWidths skips: widths of zero or below and DataGridView
    /// columns that size themselves.
    /// </summary>
    private const int NotScaled = 0;

    private Rectangle bounds;
    private Padding padding;
    private Padding margin;
    private Size minimumSize;
    private Size maximumSize;
    private Size autoScrollMinSize;
    private Size autoScrollMargin;
    private int splitterWidth;
    private int splitterDistance;
    private int panel1MinSize;
    private int panel2MinSize;
    /// <summary>
    /// Logical sizes per table column and row, with 0 for styles that aren't Absolute.
    /// </summary>
    private float[] columnStyleSizes;
    private float[] rowStyleSizes;
    private int[] columnWidths;
    private int rowTemplateHeight;
    /// <summary>
    /// Null while the TreeView's ItemHeight isn't explicitly set, so the control's own default is
    /// left alone.
    /// </summary>
    private int? itemHeight;

    public int Dpi { get; private set; }

    public LogicalGeometry(Control control, int dpi)
    {
        Dpi = dpi;
        Rebase(control, areSizeLimitsLifted: false, isRecording: true);
    }

    public void Rebase(Control control, bool areSizeLimitsLifted)
    {
        Rebase(control, areSizeLimitsLifted, isRecording: false);
    }

    /// <summary>
    /// Lets a caller supply the limits to rebase from instead of having them read off the control,
    /// which Rebase skips when areSizeLimitsLifted is true.
    /// </summary>
    public void RebaseSizeLimits(Size currentMinimumSize, Size currentMaximumSize)
    {
        minimumSize = Rebase(minimumSize, currentMinimumSize);
        maximumSize = Rebase(maximumSize, currentMaximumSize);
    }

    public void Apply(Control control, int targetDpi, bool appliesBounds, bool appliesSizeLimits)
    {
        float factor = DpiContext.FactorFor(targetDpi);
        if (appliesSizeLimits)
        {
            ApplySizeLimits(control, factor, targetDpi >= Dpi);
        }

        control.Margin = DpiContext.Scale(margin, factor);
        control.Padding = DpiContext.Scale(padding, factor);

        if (appliesBounds)
        {
            ApplyBounds(control, factor);
        }

        // IScalesChildControls implementers get only limits, margin, padding and bounds here,
        // because their metrics are never recorded.
        if (control is not IScalesChildControls)
        {
            ApplyMetrics(control, factor);
        }

        // Must come last: later Rebase calls compare current values against scaling at this Dpi.
        Dpi = targetDpi;
    }

    public void RestoreSizeLimits(Form form)
    {
        // Uses the factor of the DPI the last Apply set, and assigns the maximum before the
        // minimum.
        float compatibilityFactor = DpiContext.FactorFor(Dpi);

        form.MaximumSize = DpiContext.Scale(maximumSize, compatibilityFactor);
        form.MinimumSize = DpiContext.Scale(minimumSize, compatibilityFactor);
    }

    /// <summary>
    /// Kept out of Apply and reads Dpi, so calling it after Apply places the splitter for the new
    /// DPI.
    /// </summary>
    public void ApplySplitterDistance(SplitContainer splitContainer)
    {
        var requiredDistance = DpiContext.Scale(splitterDistance, DpiContext.FactorFor(Dpi));
        var dimension = splitContainer.Orientation == Orientation.Vertical
            ? splitContainer.Width
            : splitContainer.Height;
        var minimumContainerDimension =
            splitContainer.Panel1MinSize + splitContainer.SplitterWidth + splitContainer.Panel2MinSize;
        // Skipped when the container along its split axis is smaller than both panel minimums plus
        // the splitter, since no distance could then satisfy them.
        if (requiredDistance != splitContainer.SplitterDistance && minimumContainerDimension <= dimension)
        {
            splitContainer.SplitterDistance = requiredDistance;
        }
    }

    private void Rebase(Control control, bool areSizeLimitsLifted, bool isRecording)
    {
        var currentBounds = control.Bounds;
        // A ListBox with IntegralHeight snaps its height to whole items, so after the first
        // capture its current height isn't read and the recorded logical height stays.
        var isIntegralHeight = !isRecording && control is ListBox { IntegralHeight: true };
        bounds = new Rectangle(
            Rebase(bounds.X, currentBounds.X),
            Rebase(bounds.Y, currentBounds.Y),
            Rebase(bounds.Width, currentBounds.Width),
            isIntegralHeight
                ? bounds.Height
                : Rebase(bounds.Height, currentBounds.Height));
        padding = Rebase(padding, control.Padding);
        margin = Rebase(margin, control.Margin);

        // When true, the control's current limits aren't read and the stored logical limits stay
        // as they were.
        if (!areSizeLimitsLifted)
        {
            RebaseSizeLimits(control.MinimumSize, control.MaximumSize);
        }

        if (control is not IScalesChildControls)
        {
            RebaseMetrics(control);
        }
    }

    private void RebaseMetrics(Control control)
    {
        if (control is ScrollableControl scrollableControl)
        {
            autoScrollMinSize = Rebase(autoScrollMinSize, scrollableControl.AutoScrollMinSize);
            autoScrollMargin = Rebase(autoScrollMargin, scrollableControl.AutoScrollMargin);
        }

        switch (control)
        {
            case SplitContainer splitContainer:
                splitterWidth = Rebase(splitterWidth, splitContainer.SplitterWidth);
                splitterDistance = Rebase(splitterDistance, splitContainer.SplitterDistance);
                panel1MinSize = Rebase(panel1MinSize, splitContainer.Panel1MinSize);
                panel2MinSize = Rebase(panel2MinSize, splitContainer.Panel2MinSize);
                break;
            case TableLayoutPanel tableLayoutPanel:
                columnStyleSizes = RebaseStyles(columnStyleSizes, tableLayoutPanel.ColumnStyles);
                rowStyleSizes = RebaseStyles(rowStyleSizes, tableLayoutPanel.RowStyles);
                break;
            case ListView listView:
                // Every ListView column counts as scaled. Widths of zero or below, such as the
                // negative auto-size values, still become NotScaled.
                columnWidths = RebaseColumnWidths(
                    listView.Columns.Count,
                    index => listView.Columns[index].Width,
                    _ => true);
                break;
            case DataGridView dataGridView:
                rowTemplateHeight = Rebase(rowTemplateHeight, dataGridView.RowTemplate.Height);
                // Only columns whose inherited auto-size mode is None are tracked, so auto-sized
                // columns keep the width the grid computes.
                columnWidths = RebaseColumnWidths(
                    dataGridView.Columns.Count,
                    index => dataGridView.Columns[index].Width,
                    index => dataGridView.Columns[index].InheritedAutoSizeMode
                        == DataGridViewAutoSizeColumnMode.None);
                break;
            case TreeView treeView:
                itemHeight = !HasExplicitItemHeight(treeView)
                    ? null
                    : Rebase(itemHeight ?? 0, treeView.ItemHeight);
                break;
        }
    }

    private void ApplyBounds(Control control, float factor)
    {
        var ownedBounds = ControlBoundsOwnership.GetOwnedBounds(control);
        var currentBounds = control.Bounds;
        var scaledBounds = new Rectangle(
            DpiContext.Scale(bounds.X, factor),
            DpiContext.Scale(bounds.Y, factor),
            DpiContext.Scale(bounds.Width, factor),
            DpiContext.Scale(bounds.Height, factor));

        // Only change owned axes.
        var eligibleBounds = BoundsSpecified.None;
        // An axis is flagged only when its scaled value differs from the current one. Masking with
        // ownedBounds then drops axes not owned, and SetBounds is called only if any flag
        // survives.
        eligibleBounds |= scaledBounds.X != currentBounds.X ? BoundsSpecified.X : BoundsSpecified.None;
        eligibleBounds |= scaledBounds.Y != currentBounds.Y ? BoundsSpecified.Y : BoundsSpecified.None;
        eligibleBounds |= scaledBounds.Width != currentBounds.Width ? BoundsSpecified.Width : BoundsSpecified.None;
        eligibleBounds |= scaledBounds.Height != currentBounds.Height ? BoundsSpecified.Height : BoundsSpecified.None;
        eligibleBounds &= ownedBounds;
        if (eligibleBounds != BoundsSpecified.None)
        {
            control.SetBounds(scaledBounds.X, scaledBounds.Y, scaledBounds.Width, scaledBounds.Height, eligibleBounds);
        }
    }

    private void ApplySizeLimits(Control control, float factor, bool isGrowing)
    {
        var scaledMaximumSize = DpiContext.Scale(maximumSize, factor);
        var scaledMinimumSize = DpiContext.Scale(minimumSize, factor);
        // When the target DPI is not lower, the larger maximum is set first so the new minimum
        // never exceeds the old maximum. When shrinking, the smaller minimum goes first so the new
        // maximum never falls below the old minimum.
        if (isGrowing)
        {
            control.MaximumSize = scaledMaximumSize;
            control.MinimumSize = scaledMinimumSize;
        }
        else
        {
            control.MinimumSize = scaledMinimumSize;
            control.MaximumSize = scaledMaximumSize;
        }
    }

    private void ApplyMetrics(Control control, float factor)
    {
        if (control is ScrollableControl scrollableControl)
        {
            var scaledSize = DpiContext.Scale(autoScrollMinSize, factor);
            if (scaledSize != scrollableControl.AutoScrollMinSize)
            {
                scrollableControl.AutoScrollMinSize = scaledSize;
            }

            scrollableControl.AutoScrollMargin = DpiContext.Scale(autoScrollMargin, factor);
        }

        switch (control)
        {
            case SplitContainer splitContainer:
                splitContainer.Panel1MinSize = DpiContext.Scale(panel1MinSize, factor);
                splitContainer.Panel2MinSize = DpiContext.Scale(panel2MinSize, factor);
                // Clamped to 1 because SplitContainer rejects a splitter width below 1, which a
                // small factor could produce. SplitterDistance is left to ApplySplitterDistance.
                splitContainer.SplitterWidth = Math.Max(1, DpiContext.Scale(splitterWidth, factor));
                break;
            case TableLayoutPanel tableLayoutPanel:
                ApplyStyles(columnStyleSizes, tableLayoutPanel.ColumnStyles, factor);
                ApplyStyles(rowStyleSizes, tableLayoutPanel.RowStyles, factor);
                break;
            case ListView listView:
                // When the column count changed since the rebase, no column is touched rather
                // than widths being written to the wrong index.
                if (columnWidths?.Length == listView.Columns.Count)
                {
                    ApplyColumnWidths(factor, (index, width) => listView.Columns[index].Width = width);
                }
                break;
            case DataGridView dataGridView:
                dataGridView.RowTemplate.Height = DpiContext.Scale(rowTemplateHeight, factor);
                if (columnWidths?.Length == dataGridView.Columns.Count)
                {
                    ApplyColumnWidths(factor, (index, width) => dataGridView.Columns[index].Width = width);
                }
                break;
            case TreeView treeView:
                if (itemHeight is not null)
                {
                    treeView.ItemHeight = DpiContext.Scale(itemHeight.Value, factor);
                }
                break;
        }
    }

    private int Rebase(int logical, int current)
    {
        // Keeps the stored logical value when scaling it at the current Dpi gives exactly the
        // current value, so repeated rebases don't drift through rounding. Any other value is
        // taken as a new setting and unscaled from Dpi.
        return current == DpiContext.Scale(logical, DpiContext.FactorFor(Dpi))
            ? logical
            : DpiContext.Unscale(current, Dpi);
    }

    private Size Rebase(Size logical, Size current)
    {
        return new Size(
            Rebase(logical.Width, current.Width),
            Rebase(logical.Height, current.Height));
    }

    private Padding Rebase(Padding logical, Padding current)
    {
        return new Padding(
            Rebase(logical.Left, current.Left),
            Rebase(logical.Top, current.Top),
            Rebase(logical.Right, current.Right),
            Rebase(logical.Bottom, current.Bottom));
    }

    private float[] RebaseStyles(float[] logicalSizes, TableLayoutStyleCollection styles)
    {
        var factor = DpiContext.FactorFor(Dpi);
        // Earlier sizes are matched by index only while the style count is unchanged; otherwise
        // every entry is recomputed.
        var usableLogicalSizes = logicalSizes?.Length == styles.Count ? logicalSizes : null;
        var rebasedStyles = new float[styles.Count];
        for (var index = 0; index < styles.Count; index++)
        {
            var style = styles[index];
            if (style.SizeType != SizeType.Absolute)
            {
                rebasedStyles[index] = 0;
                continue;
            }

            var currentSize = GetStyleSize(style);
            var logicalSize = usableLogicalSizes?[index] ?? 0;
            // With factor 1.5, a stored 20 and a current 30 keep 20, while a current 45 becomes
            // 30. A stored 0 means nothing was recorded, so the current size is divided.
            rebasedStyles[index] = logicalSize != 0 && currentSize == logicalSize * factor
                ? logicalSize
                : currentSize / factor;
        }

        return rebasedStyles;
    }

    private void ApplyStyles(float[] logicalSizes, TableLayoutStyleCollection styles, float factor)
    {
        if (logicalSizes is null || logicalSizes.Length != styles.Count)
        {
            return;
        }

        for (var index = 0; index < styles.Count; index++)
        {
            var style = styles[index];
            if (style.SizeType == SizeType.Absolute && logicalSizes[index] != 0)
            {
                SetStyleSize(style, logicalSizes[index] * factor);
            }
        }
    }

    private int[] RebaseColumnWidths(
        int count,
        Func<int, int> getWidth,
        Func<int, bool> isScaled)
    {
        var usableColumnWidths = columnWidths?.Length == count ? columnWidths : null;
        var rebasedWidths = new int[count];
        for (var index = 0; index < count; index++)
        {
            var currentWidth = getWidth(index);
            rebasedWidths[index] = isScaled(index) && currentWidth > 0
                ? Rebase(usableColumnWidths?[index] ?? 0, currentWidth)
                : NotScaled;
        }

        return rebasedWidths;
    }

    private void ApplyColumnWidths(float factor, Action<int, int> setWidth)
    {
        if (columnWidths is null)
        {
            return;
        }

        for (var index = 0; index < columnWidths.Length; index++)
        {
            if (columnWidths[index] != NotScaled)
            {
                setWidth(index, DpiContext.Scale(columnWidths[index], factor));
            }
        }
    }

    private static bool HasExplicitItemHeight(TreeView treeView)
    {
        // Asks the ItemHeight property descriptor whether its value should be serialized, which is
        // true when it was set away from its default. A missing descriptor counts as not explicit.
        var property = TypeDescriptor.GetProperties(treeView)[nameof(TreeView.ItemHeight)];
        return property?.ShouldSerializeValue(treeView) ?? false;
    }

    private static float GetStyleSize(TableLayoutStyle style)
    {
        return style is ColumnStyle column ? column.Width : ((RowStyle)style).Height;
    }

    private static void SetStyleSize(TableLayoutStyle style, float size)
    {
        if (style is ColumnStyle column)
        {
            column.Width = size;
        }
        else
        {
            ((RowStyle)style).Height = size;
        }
    }
}
