/*
 * Gives condition lines, including any subclass of ConditionLineItemViewModel, the drag-and-drop
 * template; every other item, null included, gets the default template.
 */
using System.Windows;
using System.Windows.Controls;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class LineTemplateSelector : DataTemplateSelector
{
    public DataTemplate DragDropEnabledTemplate { get; set; }
    public DataTemplate DefaultTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (item is ConditionLineItemViewModel)
        {
            return DragDropEnabledTemplate;
        }

        return DefaultTemplate;
    }
}
