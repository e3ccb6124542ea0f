/*
 * Detects InstallShield packages by the UninstallString value under their upgrade code's key in
 * the 32-bit HKLM Uninstall registry, and builds a silent uninstall command for them. The command
 * runs the executable named in that value with silent flags and a response file. The response file
 * text comes from a resource, picked through an upgrade-code-to-resource-key lookup that is built
 * once in the constructor. Each call writes that text to a new temp file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;
using Zaldaren.Desktop.InstalledPackages.Properties;

namespace Zaldaren.Desktop.InstalledPackages.Internal
{
    internal sealed class InstallShieldPackageDetector : IPackageDetector
    {
        private const string WindowsUninstallSubKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string UninstallValueName = "UninstallString";
        private const string InstallShieldSilentFlag = "/s";
        private const string InstallShieldWithForExitFlag = "/sms";
        private const string InstallShiledResponseFileFlagFormat = @"/f1""{0}""";
        private readonly IDictionary<Guid, string> upgradeCodeToResourceKeyLookup;

        private readonly IRegistry registry;
        private readonly IFileSystem fileSystem;

        public InstallShieldPackageDetector(IRegistry registry, IFileSystem fileSystem)
        {
            this.registry = registry;
            this.fileSystem = fileSystem;
            // The lookup is built from resources at construction, so a malformed GUID in
            // StudioInstallShieldUpgradeCodes makes the constructor throw.
            this.upgradeCodeToResourceKeyLookup = this.GetUpgradeCodeToResourceKeyLookup();
        }

        public bool Detect(Guid packageUpgradeCode)
        {
            return this.GetUninstallStringValue(packageUpgradeCode) != null;
        }

        public ProcessStartInfo GetUninstallProcessStartInfo(Guid packageUpgradeCode, InstallerDisplay installerDisplay)
        {
            // FileName is evaluated before Arguments, so a missing registry value throws before
            // any temp response file is written.
            return new ProcessStartInfo
                       {
                           FileName = this.GetUninstallFilePath(packageUpgradeCode),
                           Arguments = this.GetUninstallArguments(packageUpgradeCode, installerDisplay),
                           UseShellExecute = false
                       };
        }

        private IDictionary<Guid, string> GetUpgradeCodeToResourceKeyLookup()
        {
            var lookup = new Dictionary<Guid, string>();
            // Reads the set for the current UI culture, creating it if needed and falling back to
            // parent cultures.
            var resourceSet = global::Zaldaren.Desktop.InstalledPackages.Properties.StudioInstallShieldUpgradeCodes.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);

            // Resource values are GUID strings mapped back to their resource names; if two names
            // share a GUID, the later entry wins.
            foreach (System.Collections.DictionaryEntry entry in resourceSet)
                lookup[Guid.Parse(entry.Value.ToString())] = entry.Key.ToString();

            return lookup;
        }

        private string GetUninstallStringValue(Guid packageUpgradeCode)
        {
            // The subkey name is the upgrade code in braces; a missing subkey gives null through
            // the null-conditional call, which Detect treats as not installed.
            using (var local = this.registry.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (var uninstallSubKey = local.OpenSubKey(GetPackageUninstallRegistryKey(packageUpgradeCode)))
                return uninstallSubKey?.GetValue<string>(UninstallValueName, null);
        }

        private string GetUninstallFilePath(Guid packageUpgradeCode)
        {
            string uninstallValue = this.GetUninstallStringValue(packageUpgradeCode);

            if (uninstallValue == null)
            {
                throw new PackageUninstallException($"Cannot uninstall package {packageUpgradeCode.ToString("B")}; unable to locate InstallShield uninstall key or uninstall string value in registry");
            }
            else
            {
                // Takes the first non-empty part between quotes, so "C:\App\setup.exe" -x gives
                // C:\App\setup.exe; an unquoted value is returned whole, and an empty value makes
                // First throw InvalidOperationException.
                return uninstallValue.Split(new[] { '"' }, StringSplitOptions.RemoveEmptyEntries).First();
            }
        }

        private string GetUninstallArguments(Guid packageUpgradeCode, InstallerDisplay installerDisplay)
        {
            // Only silent removal is supported; any other display mode throws before anything is
            // written.
            if (installerDisplay != InstallerDisplay.Silent)
                throw new PackageUninstallException($"Cannot uninstall package {packageUpgradeCode} in passive mode; InstallShield does not support it");

            string responseFileContents = this.GetInstallShieldResponseFileContents(packageUpgradeCode);

            // Null covers both an upgrade code missing from the lookup and a resource key with no
            // string in StudioInstallShieldResponseFiles.
            if (responseFileContents == null)
                throw new PackageUninstallException($"Cannot uninstall package {packageUpgradeCode}; could not find associated InstallShield response file resource name");

            string responseFilePath = this.fileSystem.GetTempFileName();
            this.fileSystem.WriteAllText(responseFilePath, responseFileContents);

            // Produces, for example, /s /sms /f1"C:\Temp\tmp12.tmp", with the path quoted inside
            // the /f1 flag.
            return $"{InstallShieldSilentFlag} {InstallShieldWithForExitFlag} {string.Format(InstallShiledResponseFileFlagFormat, responseFilePath)}";
        }

        private string GetInstallShieldResponseFileContents(Guid packageUpgradeCode)
        {
            if (!this.upgradeCodeToResourceKeyLookup.ContainsKey(packageUpgradeCode))
                return null;

            return StudioInstallShieldResponseFiles.ResourceManager.GetString(this.upgradeCodeToResourceKeyLookup[packageUpgradeCode]);
        }

        private static string GetPackageUninstallRegistryKey(Guid packageUpgradeCode)
        {
            return WindowsUninstallSubKey + packageUpgradeCode.ToString("B");
        }
    }
}
