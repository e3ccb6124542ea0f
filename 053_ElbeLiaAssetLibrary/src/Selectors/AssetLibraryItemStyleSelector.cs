/*
 * Chooses an item container style from the asset item's type, with the same four-way split and
 * image fallback as the template selector.
 */
using System.Windows;
using System.Windows.Controls;
using ElbeLia.AssetLibrary.Internal;

namespace ElbeLia.AssetLibrary.Selectors
{
    internal sealed class AssetLibraryItemStyleSelector : StyleSelector
    {
        public Style ImageStyle { get; set; }
        public Style AudioStyle { get; set; }
        public Style VideoStyle { get; set; }
        public Style CharacterStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            var model = item as AssetLibraryItem;
            // Null items, non-item objects and types without a case reach the final return and get
            // ImageStyle; a style property left unset yields null.
            switch (model?.ItemType)
            {
                case AssetLibraryItemType.Image:
                    return ImageStyle;
                case AssetLibraryItemType.Audio:
                    return AudioStyle;
                case AssetLibraryItemType.Video:
                    return VideoStyle;
                case AssetLibraryItemType.Character:
                    return CharacterStyle;
            }
            return ImageStyle;
        }
    }
}
