/*
 * Picks the WPF data template for each autocomplete entry from its runtime type, choosing among
 * the six templates assigned through its properties. Entries of no listed type fall back to the
 * base selector.
 */
using System.Windows;
using System.Windows.Controls;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class TriggerOptionAutoCompleteBoxItemDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate TriggerOptionDataTemplate { get; set; }

    public DataTemplate ExpandableTriggerOptionTemplate { get; set; }
    public DataTemplate MultipleTriggerOptionDataTemplate { get; set; }

    public DataTemplate NoMatchesTriggerOptionTemplate { get; set; }

    public DataTemplate DescriptionTriggerOptionTemplate { get; set; }

    public DataTemplate BaseLayerTriggerOptionTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // Arms are tried from top to bottom and the first matching type wins. An item that matches
        // several arms gets the earliest one, so ITriggerOption serves as the catch-all after the
        // specific cases.
        return item switch
               {
                   ExpandableTriggerOption => ExpandableTriggerOptionTemplate,
                   BaseLayerTriggerOption => BaseLayerTriggerOptionTemplate,
                   DescriptionTriggerOption => DescriptionTriggerOptionTemplate,
                   IMultiSelectTriggerOption => MultipleTriggerOptionDataTemplate,
                   NoMatchesOption => NoMatchesTriggerOptionTemplate,
                   ITriggerOption => TriggerOptionDataTemplate,
                   _ => base.SelectTemplate(item, container)
               };
    }
}
