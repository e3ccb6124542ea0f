using System;
using System.Linq;

namespace Zaldaren.ProductInstallation;

/// <summary>
/// Finds the installed version of a product from the Windows Installer products that share its
/// upgrade code: the newest one installed, or null when none is.
/// </summary>
internal sealed class InstallationDetector : IInstallationDetector
{
    private readonly IRelatedProductInstallations relatedProductInstallations;

    public InstallationDetector(IRelatedProductInstallations relatedProductInstallations)
    {
        this.relatedProductInstallations = relatedProductInstallations;
    }

    public Version Detect(Guid upgradeCode)
    {
        return relatedProductInstallations.Detect(upgradeCode.ToString("B"))
            .Where(installation => installation.IsInstalled)
            .Select(installation => installation.ProductVersion)
            .Max();
    }
}
