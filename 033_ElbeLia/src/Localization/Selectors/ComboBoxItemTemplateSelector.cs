/*
 * Chooses a combo box item's template by where it is shown. Inside a ComboBoxItem, as in the
 * drop-down list, it gets DropDownTemplate; otherwise, as in the selection box, it gets
 * SelectedTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ElbeLia.Localization.Selectors
{
    internal sealed class ComboBoxItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SelectedTemplate { get; set; }
        public DataTemplate DropDownTemplate { get; set; }

        /// <summary>
        /// Walks up the visual tree and returns the first element that is a T, which may be the
        /// child itself. It returns null when it reaches the root without finding one.
        /// </summary>
        private T GetVisualParent<T>(DependencyObject child) where T : Visual
        {
            while (child is not null and not T)
            {
                child = VisualTreeHelper.GetParent(child);
            }
            return child as T;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var comboBoxItem = GetVisualParent<ComboBoxItem>(container);
            return comboBoxItem is null ? SelectedTemplate : DropDownTemplate;
        }
    }
}
