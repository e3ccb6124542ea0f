namespace ElbeLia.AssetLibrary.Scope
{
    /// <summary>
    /// The scope of the scene that holds the slide being edited.
    /// </summary>
    internal interface IAssetLibraryCurrentSceneScope : IAssetLibraryScope
    {
    }
}
