/*
 * Creates an installer application handle asynchronously; the handle is IDisposable.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface IInstallerApplicationFactory
{
    Task<IInstallerApplication> CreateAsync();
}
