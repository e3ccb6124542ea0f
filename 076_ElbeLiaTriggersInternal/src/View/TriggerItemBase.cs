/*
 * Base for trigger list views. It holds the group, the shared selection, the adorner view model
 * and the current width for subclasses, and it supplies two rectangle-fill helpers. Size starts as
 * Size.Empty, which TriggerGroupView's Measure treats as not yet measured.
 */
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;
namespace ElbeLia.Triggers.Internal.View;

internal abstract class TriggerItemBase
{
    protected int width;
    protected ITriggerGroup triggerGroup;
    protected ISelection selection;
    protected TriggerItemAdornerViewModel triggerItemAdornerViewModel;
    public Size Size { get; protected set; }

    protected TriggerItemBase(ITriggerGroup triggerGroup, ISelection selection, TriggerItemAdornerViewModel triggerItemAdornerViewModel, int width)
    {
        this.width = width;
        this.triggerGroup = triggerGroup;
        this.selection = selection;
        this.triggerItemAdornerViewModel = triggerItemAdornerViewModel;
        Size = Size.Empty;
    }

    protected void PaintSelectionHighlight(Graphics graphics, Rectangle itemBounds)
    {
        // A new brush is created for each fill and disposed by the using declaration.
        using var backgroundBrush = new SolidBrush(TriggersListStyles.SelectedBackColor);
        graphics.FillRectangle(backgroundBrush, itemBounds);
    }

    protected static void PaintGapForDraggedTrigger(Graphics graphics, Rectangle itemBounds)
    {
        using var brush = new SolidBrush(TriggersListStyles.DropItemCoverColor);
        graphics.FillRectangle(brush, itemBounds);
    }
}
