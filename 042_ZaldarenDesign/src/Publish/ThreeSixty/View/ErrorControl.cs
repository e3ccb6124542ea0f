/*
 * Shows an error page: one Initialize copies the message and link text from an error context,
 * hides the retry button when retry is not allowed, and opens the context's link on click; the
 * other labels the retry button and runs its action on click.
 */
using Zaldaren.Design.Publish.ThreeSixty.ViewModel;
using System.Windows.Forms;

namespace Zaldaren.Design.Publish.ThreeSixty.View
{
    internal sealed partial class ErrorControl : UserControl
    {
        public ErrorControl()
        {
            InitializeComponent();
        }

        public void Initialize(IErrorTargetContext errorTargetContext)
        {
            metroLabelText.Text = errorTargetContext.Text;
            metroLinkLabel.Text = errorTargetContext.LinkText;

            if (!errorTargetContext.CanRetry)
            {
                metroButtonTryAgain.Visible = false;
            }

            metroLinkLabel.Click += (sender, args) =>
            {
                // The link is opened by passing the context's URL in absolute form.
                CommonUtils.OpenLink(errorTargetContext.LinkUrl.AbsoluteUri);
            };
        }

        public void Initialize(IConnectionStatusButton connectionStatusButton)
        {
            metroButtonTryAgain.Text = connectionStatusButton.Text;
            metroButtonTryAgain.Click += (sender, args) =>
            {
                // The returned task is not awaited, so the click handler returns at once and the
                // action runs on its own.
                connectionStatusButton.ExecuteAsync();
            };
        }
    }
}
