using System.Windows.Forms;

using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Common;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;
using ElbeLia.Import.Common.Interfaces;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs
{
    /// <summary>
    /// Used when prompting the user for actions during an import.
    /// </summary>
    sealed internal class WaitResponseProxy
    {
        /// <summary>
        /// The event starts unsignalled. The response handler detaches itself, so each proxy
        /// captures exactly one response.
        /// </summary>
        public WaitResponseProxy(ImportMainPanel importMainPanel)
        {
            this.importMainPanel = importMainPanel;
            this.wait.Reset();
            importMainPanel.UserResponse += importMainPanel_UserResponse;
        }
        void importMainPanel_UserResponse(object sender, FailureResponse response)
        {
            importMainPanel.UserResponse -= importMainPanel_UserResponse;

            this.FailureResponse = response;
            this.wait.Set();
        }

        public FailureResponse FailureResponse { get; private set; }
        /// <summary>
        /// Blocks until the user picks a response, then FailureResponse holds it.
        /// </summary>
        public void GetUserResponse(ImportErrorDescription errorDescription, MessageBoxIcon icon, bool showRetry, bool showContinue)
        {
            // if we're on another thread, let's create a delegate to marshal over to the UI thread
            if (importMainPanel.InvokeRequired)
            {
                // Invoke is synchronous, so the error UI is showing before the wait begins.
                importMainPanel.Invoke(new ShowErrorHandler(importMainPanel.ShowError), errorDescription, icon, showRetry, showContinue);

                // and wait for the initial invocation to return (so we know the UI is properly showing, otherwise we might
                // set the event before we are ready to listen)
                wait.WaitOne();
            }
            else
            {
                // we are on the UI thread, so just call show error directly
                importMainPanel.ShowError(errorDescription, icon, showRetry, showContinue);

                // and wait for the event, but keep processing the UI messages so we don't just deadlock
                while (!wait.WaitOne(250, false))
                {
                    // Pumps messages every 250 ms. Without this the button click that sets the
                    // event could never run on this same thread.
                    Application.DoEvents();
                }
            }

            // we've successfully waited for a response, so reset the event
            wait.Reset();
        }

        /// <summary>
        /// Shows a duplicate method with equal parameters as a form-enabled version of ImportMainPanel.ShowError.
        /// This enables us to call this method by using the Invoke pattern (which requires a Form-enabled method
        /// in order to be compiled).
        /// </summary>
        /// <param name="errorDescription"></param>
        /// <param name="icon"></param>
        /// <param name="showRetry"></param>
        /// <param name="showContinue"></param>
        public delegate void ShowErrorHandler(ImportErrorDescription errorDescription, MessageBoxIcon icon, bool showRetry, bool showContinue);

        readonly ImportMainPanel importMainPanel;
        readonly System.Threading.ManualResetEvent wait = new System.Threading.ManualResetEvent(false);
    }
}
