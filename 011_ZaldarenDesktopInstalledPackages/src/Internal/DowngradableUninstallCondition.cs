/*
 * WiX uninstall conditions bound to the Downgradable upgrade codes collection.
 */
namespace Zaldaren.Desktop.InstalledPackages.Internal
{
    internal sealed class DowngradableUninstallCondition : WixUninstallConditions
    {
        public DowngradableUninstallCondition() : base(UpgradeCodes.Downgradable)
        {
        }
    }
}
