/*
 * Lets a loader finish its asynchronous work against the destination page.
 */
using Zaldaren.ThreeSixty.Model;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface ILoadingTask
    {
        Task FinishLoadingAsync(Page destinationPage);
    }
}
