using System.Linq;
using Zaldaren.Design;
using ElbeLia.AssetLibrary.Properties;
using ElbeLia.AssetLibrary.Scope;

namespace ElbeLia.AssetLibrary.Internal.Scope;

/// <summary>
/// Defines the current scene Asset Library scope
/// </summary>
/// <seealso cref="AssetLibraryScopeBase"/>
internal sealed class AssetLibraryCurrentSceneScope : AssetLibraryScopeBase,
    IAssetLibraryCurrentSceneScope,
    IAssetLibraryReplaceableItem
{
    /// <summary>
    /// Null when no slide is open; ContainsItem then matches nothing.
    /// </summary>
    private IScene scene;

    /// <summary>
    /// Gets the name of the <see cref="IAssetLibraryScope" />.
    /// </summary>
    /// <value>The name.</value>
    public override string Name => Resources.CurrentSceneScopeItemText;

    /// <summary>
    /// Gets the type of the <see cref="IAssetLibraryScope"/>.
    /// </summary>
    /// <value>The type.</value>
    public override AssetLibraryScopeType Type => AssetLibraryScopeType.Scene;

    /// <summary>
    /// Gets a value indicating whether this instance is enabled.
    /// </summary>
    /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
    public override bool Enabled => true;

    /// <summary>
    /// Updates the actor with new character asset information.
    /// </summary>
    /// <param name="replacementAssetInfo">Information of assets replaced</param>
    public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo) 
        => ((IAssetUser)scene)?.ReplaceAsset(replacementAssetInfo);

    /// <summary>
    /// Determines whether the specified Asset item contains item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns></returns>
    public override bool ContainsItem(AssetLibraryItem item)
    {
        if (scene is null)
        {
            return false;
        }

        // An item counts as in scope if any one of its consumers lies within the current scene.
        return item.Consumers.Any(consumer => consumer.IsContainedWithinScene(scene));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AssetLibraryCurrentSceneScope" /> class.
    /// </summary>
    /// <param name="projectProvider">The <see cref="IProjectProvider"/></param>
    /// <exception cref="System.ArgumentNullException">
    /// projectProvider
    /// </exception>
    public AssetLibraryCurrentSceneScope(IProjectProvider projectProvider)
    {
        if (projectProvider is null)
        {
            throw new System.ArgumentNullException(nameof(projectProvider));
        }

        // The starting scene is taken from the current slide, while later values come from the
        // scene-changed event.
        scene = ((IShapeContainer)projectProvider.CurrentSlide)?.Scene;
        ProjectFile.CurrentSceneChanged += ProjectFileOnCurrentSceneChanged;
    }

    private void ProjectFileOnCurrentSceneChanged(object sender, SceneEventArgs sceneEventArgs)
    {
        scene = sceneEventArgs.Scene;
        // Filtered views depend on the scene, so they are told to re-evaluate after every switch.
        NotifyAssetUsageChanged();
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        // The handler is detached so the project file holds no reference to a disposed scope.
        ProjectFile.CurrentSceneChanged -= ProjectFileOnCurrentSceneChanged;
        scene = null;
    }
}
