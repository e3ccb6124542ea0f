/*
 * Button that has display text and an asynchronous action it runs when executed.
 */
using System.Threading.Tasks;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel
{
    internal interface IConnectionStatusButton
    {
        string Text { get; }

        Task ExecuteAsync();
    }
}
