/*
 * Declares the service that shows a bulk operation's validations dialog from its view model.
 */
using Zaldaren.Design.BulkOperation.ViewModel;

namespace Zaldaren.Design.BulkOperation.Contracts
{
    public interface IBulkOperationDialogService
    {
        void ShowValidationsDialog(BulkOperationValidationsDialogViewModel viewModel);
    }
}
