/*
 * Creates integer progress managers: install ones per ProductFamily, uninstall ones with no
 * argument.
 */
using Zaldaren.Model;
using Zaldaren.Progress;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface IProgressManagerFactory
    {
        IProgressManager<int> CreateInstall(ProductFamily productFamily);
        IProgressManager<int> CreateUninstall();
    }
}
