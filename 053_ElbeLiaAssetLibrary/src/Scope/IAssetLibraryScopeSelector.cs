/*
 * Exposes whichever asset library scope is currently selected.
 */
namespace ElbeLia.AssetLibrary.Scope
{
    internal interface IAssetLibraryScopeSelector
    {
        IAssetLibraryScope SelectedScope { get; }
    }
}
