using System;
using System.Linq;
using Zaldaren.Design;
using ElbeLia.AssetLibrary.Properties;
using ElbeLia.AssetLibrary.Scope;

namespace ElbeLia.AssetLibrary.Internal.Scope;

/// <summary>
/// Defines the current slide Asset Library scope
/// </summary>
/// <seealso cref="AssetLibraryScopeBase"/>
internal sealed class AssetLibraryCurrentSlideScope : AssetLibraryScopeBase,
    IAssetLibraryCurrentSlideScope,
    IAssetLibraryReplaceableItem
{
    /// <summary>
    /// Always stored as a root slide when set by the change event, so a consumer on a layer still
    /// falls under its owning slide.
    /// </summary>
    private ISlide slide;

    /// <summary>
    /// Gets the name of the <see cref="IAssetLibraryScope" />.
    /// </summary>
    /// <value>The name.</value>
    public override string Name => Resources.CurrentSlideScopeItemText;

    /// <summary>
    /// Gets the type of the <see cref="IAssetLibraryScope"/>.
    /// </summary>
    /// <value>The type.</value>
    public override AssetLibraryScopeType Type => AssetLibraryScopeType.Slide;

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
        => ((IAssetUser)slide)?.ReplaceAsset(replacementAssetInfo);

    /// <summary>
    /// Determines whether the specified Asset item contains item.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns></returns>
    public override bool ContainsItem(AssetLibraryItem item)
    {
        if (slide is null)
        {
            return false;
        }

        // An item counts as in scope if any one of its consumers lies within the current slide.
        return item.Consumers.Any(consumer => consumer.IsContainedWithinSlide(slide));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AssetLibraryCurrentSlideScope" /> class.
    /// </summary>
    /// <param name="projectProvider">The <see cref="IProjectProvider"/></param>
    /// <exception cref="System.ArgumentNullException">
    /// projectProvider
    /// </exception>
    public AssetLibraryCurrentSlideScope(IProjectProvider projectProvider)
    {
        if (projectProvider is null)
        {
            throw new ArgumentNullException(nameof(projectProvider));
        }

        // The starting value is stored as given, without the RootSlide step the change handler
        // applies.
        this.slide = projectProvider.CurrentSlide;
        ProjectFile.CurrentSlideChanged += ProjectFileOnCurrentSlideChanged;
    }

    private void ProjectFileOnCurrentSlideChanged(object sender, SlideEventArgs slideEventArgs)
    {
        // The null-conditional operator leaves the slide null when the selection clears, and
        // ContainsItem then returns false.
        slide = slideEventArgs.Slide?.RootSlide;
        NotifyAssetUsageChanged();
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        ProjectFile.CurrentSlideChanged -= ProjectFileOnCurrentSlideChanged;
        slide = null;
    }
}
