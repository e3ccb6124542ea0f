/*
 * Chooses a DataTemplate by exact runtime type from TypeToTemplateMap, without base-class or
 * interface matching.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ElbeLia.TeamMedia
{
    public class TypedTemplateSelector : DataTemplateSelector
    {
        [SuppressMessage("Design", "CA1002:Do not expose generic lists", Justification = "<Pending>")]
        public TemplateDictionary TypeToTemplateMap { get; set; } = new TemplateDictionary();

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A group uses its first item's type. An empty group, or a type with no mapping, falls
            // through to a lookup on the group object itself.
            if (item is CollectionViewGroup group)
            {
                var firstItem = group.Items.FirstOrDefault();
                if (firstItem is not null && TypeToTemplateMap.TryGetValue(firstItem.GetType(), out var dataTemplate))
                {
                    return dataTemplate;
                }
            }

            // Returns null when nothing matches; a null item throws on GetType.
            return TypeToTemplateMap.TryGetValue(item.GetType(), out var value) ? value : (DataTemplate)null!;
        }
    }
}
