/*
 * Chooses the WPF data template for a setting view model from its property type and editor flags,
 * and hands any other item to the base selector.
 */
using Zaldaren.UserSettings;
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.Internal
{
    internal sealed class SettingTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BooleanTemplate { get; set; }
        public DataTemplate StringTemplate { get; set; }
        public DataTemplate EnumTemplate { get; set; }
        public DataTemplate NumericTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ISettingViewModel setting)
            {
                var type = setting.PropertyType;
                if (type == typeof(bool))
                {
                    return BooleanTemplate;
                }
                // This runs after the bool test, so a bool setting with SelectableValues still
                // gets BooleanTemplate, while any other type that has a value list, enum or not,
                // gets EnumTemplate.
                if (type.IsEnum || setting.SelectableValues != null)
                {
                    return EnumTemplate;
                }
                if (setting.UsesNumericEditor)
                {
                    return NumericTemplate;
                }
                return StringTemplate;
            }
            return base.SelectTemplate(item, container);
        }
    }
}
