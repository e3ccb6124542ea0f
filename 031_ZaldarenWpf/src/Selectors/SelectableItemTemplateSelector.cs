/*
 * Chooses DefaultTemplate when the container is itself a T or has a T ancestor found through
 * FindParent, and SelectedTemplate in every other case; SelectableListItemSelector fixes T to
 * ListBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zaldaren.Wpf.View;

#nullable enable
namespace Zaldaren.Wpf.Selectors
{

    public class SelectableItemTemplateSelector<T> : DataTemplateSelector where T : Visual
    {
        public DataTemplate? SelectedTemplate { get; set; }
        public DataTemplate? DefaultTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null container gives a null t, so SelectedTemplate is returned; a template
            // property that was never set comes back as null despite the non-nullable return type.
            T? t = container as T ?? container?.FindParent<T>();
            if (t != null)
            {
                return DefaultTemplate!;
            }

            return SelectedTemplate!;
        }
    }

    public class SelectableListItemSelector : SelectableItemTemplateSelector<ListBox>
    {
    }

}
