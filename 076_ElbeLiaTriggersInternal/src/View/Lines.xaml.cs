/*
 * Wires drag-and-drop reordering of condition lines once the control has loaded with a
 * ConditionWizardLineItem as its data context. A manager on itemsControl reports each drop to the
 * line item as an old and new index. It moves two adorners that share one set of view constants: a
 * separator at the drop offset and a cover over the item under the cursor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Wpf.View;

namespace ElbeLia.Triggers.Internal.View;

public partial class Lines
{
    public Lines()
    {
        Loaded += OnLoaded;
        InitializeComponent();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        object dataContext = DataContext;
        // Any other data context leaves the list without drag support or adorners.
        if (dataContext is ConditionWizardLineItem conditionLine)
        {
            IDragAdornerViewConstants constants = new DragAdornerViewConstants();
            DragSeparatorAdorner dragSeparatorAdorner =
                new DragSeparatorAdorner((UIElement)this, (IDragAdornerViewConstants)constants);
            DraggedItemCoveringAdorner coveringAdorner =
                new DraggedItemCoveringAdorner((UIElement)this, (IDragAdornerViewConstants)constants);
            new ItemsControlDragDropManager<Line, ConditionLineItemViewModel>(itemsControl,
                (Action<OnDragDroppedEventArgs>)(args =>
                    conditionLine.OnItemDropped(args.OldIndex, args.NewIndex)),
                (Action<double?>)(offset => dragSeparatorAdorner.UpdateOffset(offset)),
                (Action<FrameworkElement>)(item => coveringAdorner.UpdateItemUnderCursor(item)),
                (IDragAdornerViewConstants)constants);
            // The adorners are added only if an adorner layer exists above this control. Without
            // one, the manager still reorders items but nothing is drawn.
            AdornerLayer.GetAdornerLayer((Visual)this)?.Add((Adorner)coveringAdorner);
            AdornerLayer.GetAdornerLayer((Visual)this)?.Add((Adorner)dragSeparatorAdorner);
        }
    }
}
