namespace ElbeLia.AssetLibrary.Scope
{
    /// <summary>
    /// The scope of the slide being edited.
    /// </summary>
    internal interface IAssetLibraryCurrentSlideScope : IAssetLibraryScope
    {
    }
}
