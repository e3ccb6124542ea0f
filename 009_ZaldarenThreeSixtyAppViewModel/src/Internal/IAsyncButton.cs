/*
 * A button whose action can be awaited through ExecuteAsync.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface IAsyncButton : IButton
{
    Task ExecuteAsync();
}
