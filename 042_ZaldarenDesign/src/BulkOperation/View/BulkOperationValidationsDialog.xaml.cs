/*
 * Code-behind for the validations dialog, which builds the XAML content and binds it to the given
 * view model.
 */
using Zaldaren.Design.BulkOperation.ViewModel;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.BulkOperation.View
{
    /// <summary>
    /// Interaction logic for BulkOperationValidationsDialog.xaml
    /// </summary>
    public partial class BulkOperationValidationsDialog : DialogWindow
    {
        public BulkOperationValidationsDialog(BulkOperationValidationsDialogViewModel viewModel)
        {
            InitializeComponent();

            // Set after InitializeComponent, so bindings on the built elements resolve against the
            // view model.
            DataContext = viewModel;
        }
    }
}
