/*
 * Gives Character items the group-item row style and every other object, including null or
 * non-item ones, the plain row style.
 */
using System.Windows;
using System.Windows.Controls;
using ElbeLia.AssetLibrary.Internal;

namespace ElbeLia.AssetLibrary.Selectors 
{
    internal sealed class DataGridRowStyleSelector : StyleSelector  
    {
        public Style DataGridRowStyle { get; set; }
        public Style GroupItemDataGridRowStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            var model = item as AssetLibraryItem;
            // This is a lifted comparison, so a null model gives false here rather than an
            // exception.
            if (model?.ItemType == AssetLibraryItemType.Character)
            {
                return GroupItemDataGridRowStyle;
            }
            else
            {
                return DataGridRowStyle;
            }
        }
    }
}
