/*
 * Picks the item template for an asset library entry from its item type, with one template
 * property per type, each to be set by whoever uses the selector.
 */
using System.Windows;
using System.Windows.Controls;
using ElbeLia.AssetLibrary.Internal;

namespace ElbeLia.AssetLibrary.Selectors
{
    internal sealed class AssetLibraryDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ImageDataTemplate { get; set; }
        public DataTemplate AudioDataTemplate { get; set; }
        public DataTemplate VideoDataTemplate { get; set; }
        public DataTemplate CharacterDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var model = item as AssetLibraryItem;
            // A null or non-item object makes the switched value null, which no case matches, so
            // control falls through to the image template, as do unlisted types.
            switch (model?.ItemType)
            {
                case AssetLibraryItemType.Image:
                    return ImageDataTemplate;    
                case AssetLibraryItemType.Audio:
                    return AudioDataTemplate;
                case AssetLibraryItemType.Video:
                    return VideoDataTemplate;   
                case AssetLibraryItemType.Character:
                    return CharacterDataTemplate;
            }
            return ImageDataTemplate;   
        }
    }
}
