/*
 * Picks the template for a line action by its ResourceKey string and returns one of four settable
 * templates. An unknown key gives null, so WPF falls back to its default presentation.
 */
using System.Windows;
using System.Windows.Controls;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class LineActionTemplateSelector : DataTemplateSelector
{
    public DataTemplate TrashTemplate { get; set; }
    public DataTemplate VerifyLinkTemplate { get; set; }
    public DataTemplate BrowserOptionsTemplate { get; set; }
    public DataTemplate DuplicateConditionTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        // Every item must be an ILineAction or the cast throws. Keys match exactly and
        // case-sensitively, including the space in "Duplicate Condition".
        return ((ILineAction)item).ResourceKey switch
        {
            "Trash" => TrashTemplate,
            "VerifyLink" => VerifyLinkTemplate,
            "BrowserOptions" => BrowserOptionsTemplate,
            "Duplicate Condition" => DuplicateConditionTemplate,
            _ => null
        };
    }
}
