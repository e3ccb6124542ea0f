using System;

namespace Zaldaren.ProductInstallation;

/// <summary>
/// Used to detect products based on their upgrade code
/// </summary>
public interface IInstallationDetector
{
    /// <summary>
    /// Returns an installed product version by its upgrade code if detected/found
    /// </summary>
    /// <param name="upgradeCode"></param>
    /// <returns></returns>
    Version Detect(Guid upgradeCode);
}
