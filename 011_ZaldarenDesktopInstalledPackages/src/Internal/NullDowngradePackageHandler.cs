/*
 * Does nothing: no package is downgrade eligible, and UninstallForDowngrade returns without
 * acting.
 */
namespace Zaldaren.Desktop.InstalledPackages.Internal
{
    internal sealed class NullDowngradePackageHandler : IDowngradePackageHandler
    {
        public bool IsDowngradeEligible()
        {
            return false;
        }

        public void UninstallForDowngrade()
        {
        }
    }
}
