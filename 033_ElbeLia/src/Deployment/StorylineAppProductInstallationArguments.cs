using System;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Deployment;

internal sealed class StorylineAppProductInstallationArguments : IProductInstallationArguments
{
    /// <summary>
    /// Every install runs attended: its progress shows, and it asks nothing.
    /// </summary>
    public ProductInstallMode GetInstallArguments(IProduct product) =>
        ProductInstallMode.Passive;

    /// <summary>
    /// Uninstalling through this path is not supported.
    /// </summary>
    public ProductInstallMode GetUninstallArguments(IProduct product) =>
        throw new NotSupportedException();
}
