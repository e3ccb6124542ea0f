using System;
using System.Globalization;
using Microsoft.Win32;

namespace Zaldaren.ProductInstallation;

/// <summary>
/// One Windows Installer product, read from its Uninstall key (in the 64-bit view, else the
/// 32-bit one) and its install properties. It is installed while its Uninstall key exists.
/// </summary>
internal sealed class ProductInstallation : IProductInstallation
{
    private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\";
    private const string InstallPropertiesKey = @"Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\{0}\InstallProperties";

    public ProductInstallation(string productCode)
    {
        ProductCode = productCode;

        using var uninstall = OpenLocalMachine(RegistryView.Registry64, UninstallKey + productCode)
                              ?? OpenLocalMachine(RegistryView.Registry32, UninstallKey + productCode);
        IsInstalled = uninstall != null;
        ProductId = uninstall?.GetValue("ProductID") as string ?? string.Empty;
        ProductName = uninstall?.GetValue("DisplayName") as string ?? string.Empty;
        ProductVersion = Version.TryParse(uninstall?.GetValue("DisplayVersion") as string, out var version) ? version : null;
        InstallDate = DateTime.TryParseExact(uninstall?.GetValue("InstallDate") as string, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.MinValue;
        InstallLocation = uninstall?.GetValue("InstallLocation") as string ?? string.Empty;
        InstallSource = uninstall?.GetValue("InstallSource") as string ?? string.Empty;

        using var installProperties = OpenLocalMachine(RegistryView.Registry64, string.Format(InstallPropertiesKey, RelatedProductInstallations.Pack(Guid.Parse(productCode))));
        LocalPackage = installProperties?.GetValue("LocalPackage") as string ?? string.Empty;
    }

    public string ProductId { get; }

    public string ProductCode { get; }

    public string ProductName { get; }

    public Version ProductVersion { get; }

    public bool IsInstalled { get; }

    public DateTime InstallDate { get; }

    public string InstallLocation { get; }

    public string InstallSource { get; }

    public string LocalPackage { get; }

    private static RegistryKey OpenLocalMachine(RegistryView view, string name)
    {
        using var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
        return localMachine.OpenSubKey(name);
    }
}
