/*
 * Hands every install request to the single self-updating installer it was built with.
 */
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.Model;

namespace ElbeLia.Deployment;

internal sealed class StorylineAppProductInstallerResolver(
    ISelfUpdatingProductInstaller productInstaller) : IProductInstallerResolver
{
    private readonly IProductInstaller _productInstaller = productInstaller;

    /// <summary>
    /// The family argument is ignored.
    /// </summary>
    public IProductInstaller Resolve(ProductFamily productFamily) => _productInstaller;
}
