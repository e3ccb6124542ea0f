using System.Collections.Generic;

namespace Zaldaren.ProductInstallation;

/// <summary>
/// Wraps the WiX detected product installation
/// </summary>
internal interface IRelatedProductInstallations
{
    /// <summary>
    /// May return several installations that share one upgrade code, or none.
    /// </summary>
    IEnumerable<IProductInstallation> Detect(string upgradeCode);
}
