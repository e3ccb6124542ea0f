/*
 * Message that carries the asset library window view model back to its dispatcher.
 */
namespace ElbeLia.AssetLibrary.Internal
{
    using ElbeLia.AssetLibrary.ViewModels;

    internal sealed class AssetLibraryHistoryEventArgs
    {
        public AssetLibraryWindowViewModel ViewModel { get; set; }
    }
}
