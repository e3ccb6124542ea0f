/*
 * Creates integer progress managers for installs, chosen per product family, and for uninstalls,
 * which take no family.
 */
using Zaldaren.Model;
using Zaldaren.Progress;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IProgressManagerFactory
    {
        IProgressManager<int> CreateInstall(ProductFamily productFamily);
        IProgressManager<int> CreateUninstall();
    }
}
