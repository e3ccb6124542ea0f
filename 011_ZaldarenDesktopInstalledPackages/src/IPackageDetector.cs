/*
 * Finds installed packages by upgrade code and builds the start info that runs their uninstaller.
 */
using System;
using System.Diagnostics;

namespace Zaldaren.Desktop.InstalledPackages;

public interface IPackageDetector
{
    bool Detect(Guid packageUpgradeCode);

    ProcessStartInfo GetUninstallProcessStartInfo(Guid packageUpgradeCode, InstallerDisplay installerDisplay);
}
