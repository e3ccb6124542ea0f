/*
 * A button view model whose execution opens the product item error dialog. The dispatcher goes to
 * the base class, and the dialog comes from the caller.
 */
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ProductErrorDetailsButton
        : ButtonBase, IProductErrorDetailsButton
    {
        private readonly IProductItemErrorDialog productItemErrorDialog;

        public ProductErrorDetailsButton(IDispatcher dispatcher,
            IProductItemErrorDialog productItemErrorDialog)
            : base(dispatcher)
        {
            this.productItemErrorDialog = productItemErrorDialog;
        }

        /// <summary>
        /// The parameter is ignored, and every execution calls ShowDialog once.
        /// </summary>
        public override void Execute(object parameter)
        {
            this.productItemErrorDialog.ShowDialog();
        }
    }
}
