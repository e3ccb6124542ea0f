using System.Windows.Forms;
using System.Linq;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The program's About box: a dialog titled with the product's name that shows the name, the
    /// version and the trademarks, closed with its OK button.
    /// </summary>
    internal sealed class AboutView : IAboutView
    {
        private readonly IProductInformation productInformation;

        public AboutView(IProductInformation productInformation)
        {
            this.productInformation = productInformation;
        }

        public void Show(IWin32Window parentWindow)
        {
            using var form = new AboutForm(productInformation);
            form.ShowDialog(parentWindow);
        }

        private sealed class AboutForm : BaseDialogForm
        {
            public AboutForm(IProductInformation productInformation)
            {
                Text = productInformation.AboutCommandProductName;
                cancelButton.Visible = false;
                AcceptButton = okButton;
                CancelButton = okButton;
                StartPosition = FormStartPosition.CenterParent;

                var lines = new[] { productInformation.AboutCommandProductName, productInformation.FriendlyVersion }
                    .Concat(productInformation.Trademarks ?? new string[0]);
                Controls.Add(new MetroLabel
                {
                    Text = string.Join(System.Environment.NewLine, lines),
                    Dock = DockStyle.Fill,
                    Padding = new Padding(18)
                });
            }
        }
    }
}
