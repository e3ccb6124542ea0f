/*
 * Shows the validation results of a bulk operation as a dialog built from the given view model and
 * centred on the application's current main form.
 */
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.BulkOperation.View;
using Zaldaren.Design.BulkOperation.ViewModel;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Design.BulkOperation
{
    /// <inheritdoc cref="Contracts.IBulkOperationDialogService"/>
    public sealed class BulkOperationDialogService : IBulkOperationDialogService
    {
        #region Overrides Methods

        /// <inheritdoc/>
        public void ShowValidationsDialog(BulkOperationValidationsDialogViewModel viewModel)
        {
            var dialog = new BulkOperationValidationsDialog(viewModel);

            // MainFormBase.Current is dereferenced directly, so a main form must exist before this
            // is called.
            dialog.ShowCenteredDialog(Zaldaren.Windows.Forms.Forms.MainFormBase.Current.Handle);
        }

        #endregion Overrides Methods
    }
}
