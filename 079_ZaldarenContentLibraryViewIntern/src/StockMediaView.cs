/*
 * Runs the stock media flow as two modal dialogs in a row: a picker built from a model, then a
 * batch downloader for whatever was picked. The flow returns the downloaded results. When the
 * connection is not online it only shows a warning. A cancelled, failed or declined step ends with
 * an empty result. Models and forms come from the injected factories and are disposed when each
 * dialog closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Model;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class StockMediaView : View
    {
        private readonly IDependencyInjector dependencyInjector;
        private readonly IStockMediaFormFactory stockMediaFormFactory;
        private readonly IUrlHandler urlHandler;
        private readonly IInProductContent inProductContent;

        public StockMediaView(
            IMetroColorTable metroColorTable,
            IMessageBox messageBox,
            IBuildConfiguration buildConfiguration,
            IDependencyInjector dependencyInjector,
            IStockMediaFormFactory stockMediaFormFactory,
            IUrlHandler urlHandler,
            IInProductContent inProductContent)
            : base(metroColorTable, messageBox, buildConfiguration)
        {
            this.dependencyInjector = dependencyInjector;
            this.stockMediaFormFactory = stockMediaFormFactory;
            this.urlHandler = urlHandler;
            this.inProductContent = inProductContent;
        }

        public IEnumerable<StockMediaResult> AddStockMedia(
            IWin32Window owner,
            ConnectionStatus connectionStatus,
            StockMediaType? stockMediaType,
            bool multiSelect,
            IEnumerable<StockMediaType> allowedStockMediaTypes)
        {
            // Any status other than Online stops the flow before a dialog opens and returns an
            // empty sequence.
            if (connectionStatus != ConnectionStatus.Online)
            {
                ShowConnectionStatusWarning(owner, connectionStatus);
                return Enumerable.Empty<StockMediaResult>();
            }

            // The model is created before the form and disposed after it, since the form is built
            // over it.
            using (var model = dependencyInjector.Create(
                metroColorTable, connectionStatus, urlHandler, inProductContent, stockMediaType, multiSelect, allowedStockMediaTypes))
            using (var form = stockMediaFormFactory.Create(model))
            {
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    // The selection, media type and search text are read while the model still
                    // exists and are passed to the download step, which opens its own dialog over
                    // the same owner.
                    return DownloadStockMedia(owner, model.Selection.Current, model.StockMediaType, model.SearchTextBox.Text);
                }
            }
            return Enumerable.Empty<StockMediaResult>();
        }

        private IEnumerable<StockMediaResult> DownloadStockMedia(
            IWin32Window owner,
            IEnumerable<IStockMedia> stockMedia,
            StockMediaType stockMediaType,
            string searchQuery)
        {
            using (var model = dependencyInjector.CreateBatchDownloader(stockMedia, stockMediaType, searchQuery))
            using (var form = stockMediaFormFactory.Create(model))
            {
                var result = form.ShowDialog(owner);
                // No counts as a failed download and gets an error box with a support link
                // formatted into the message; Cancel or any other result returns empty without a
                // message.
                if (result == DialogResult.No)
                {
                    messageBox.Show(
                        owner,
                        string.Format(stockMediaType.GetDownloadFailedMessage(), inProductContent.GetUrl(InProductContentId.ContactOurSupportTeam, false)),
                        Zaldaren.ContentLibrary.Resources.Properties.Resources.DownloadFailed,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                // Only OK yields the downloaded media; every other dialog result gives an empty
                // sequence.
                return result == DialogResult.OK ? model.DownloadedStockMedia : Enumerable.Empty<StockMediaResult>();
            }
        }

        private void ShowConnectionStatusWarning(IWin32Window owner, ConnectionStatus connectionStatus)
        {
            // The caller has already ruled out Online, so this picks between the two remaining
            // warning texts and always uses the warning icon.
            messageBox.Show(
                owner,
                connectionStatus == ConnectionStatus.ExceededRetries
                    ? string.Format(Zaldaren.ContentLibrary.Resources.Properties.Resources.LandaraIsTemporarilyUnavailable, inProductContent.GetUrl(InProductContentId.ContactOurSupportTeam, false))
                    : Zaldaren.ContentLibrary.Resources.Properties.Resources.YouAreOffline,
                Zaldaren.ContentLibrary.Resources.Properties.Resources.ContentLibrary,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }
    }
}
