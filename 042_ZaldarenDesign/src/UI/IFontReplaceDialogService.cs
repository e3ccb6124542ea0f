/*
 * Awaitable call that shows the font replace dialog for a request, cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design.UI;

public interface IFontReplaceDialogService
{
    Task ShowDialogAsync(FontReplaceDialogRequest request, CancellationToken cancellationToken);
}
