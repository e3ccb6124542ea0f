using System;

namespace Zaldaren.ProductInstallation;

/// <summary>
/// Wraps the WiX detected product installation
/// </summary>
internal interface IProductInstallation
{
    /// <summary>
    /// Values come from the installed product record; string fields may be empty when the installer
    /// did not record them.
    /// </summary>
    string ProductId { get; }

    string ProductCode { get; }

    string ProductName { get; }

    Version ProductVersion { get; }

    bool IsInstalled { get; }

    DateTime InstallDate { get; }

    string InstallLocation { get; }

    /// <summary>
    /// The installation source (location of installation file) if the product was installed from source.
    /// </summary>
    string InstallSource { get; }

    /// <summary>
    /// The local package, typically used for uninstall operations to retrieve the original msi package.
    /// </summary>
    string LocalPackage { get; }
}
