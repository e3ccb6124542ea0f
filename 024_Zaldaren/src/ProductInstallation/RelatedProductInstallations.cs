using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Zaldaren.ProductInstallation;

/// <summary>
/// The products Windows Installer has registered under an upgrade code, read from its registry
/// keys: the upgrade code's key (the GUIDs there in Windows Installer's packed form) names the
/// product codes, each product's Uninstall key holds its details.
/// </summary>
internal sealed class RelatedProductInstallations : IRelatedProductInstallations
{
    private const string UpgradeCodesKey = @"Software\Classes\Installer\UpgradeCodes\";

    public IEnumerable<IProductInstallation> Detect(string upgradeCode)
    {
        using var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
        using var products = localMachine.OpenSubKey(UpgradeCodesKey + Pack(Guid.Parse(upgradeCode)));

        return products?.GetValueNames()
                   .Select(packedProductCode => new ProductInstallation(Guid.ParseExact(Pack(packedProductCode), "N").ToString("B").ToUpperInvariant()))
                   .ToList()
               ?? new List<ProductInstallation>();
    }

    /// <summary>
    /// Windows Installer's packed form of a GUID: the first three groups reversed, then each byte of
    /// the rest with its two hex digits swapped. Packing a packed GUID unpacks it.
    /// </summary>
    internal static string Pack(Guid guid) => Pack(guid.ToString("N").ToUpperInvariant());

    private static string Pack(string hex)
    {
        var reversed = new string(hex.Substring(0, 8).Reverse().ToArray())
                       + new string(hex.Substring(8, 4).Reverse().ToArray())
                       + new string(hex.Substring(12, 4).Reverse().ToArray());
        return reversed + string.Concat(Enumerable.Range(0, 8).Select(i => $"{hex[16 + 2 * i + 1]}{hex[16 + 2 * i]}"));
    }
}
