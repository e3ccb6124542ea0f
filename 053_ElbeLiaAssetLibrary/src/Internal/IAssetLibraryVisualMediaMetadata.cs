/*
 * Exposes the pixel or layout size of visual media items.
 */
using System.Windows;

namespace ElbeLia.AssetLibrary.Internal
{
    internal interface IAssetLibraryVisualMediaMetadata
    {
        Size Dimensions { get; }
    }
}
