/*
 * Maps each dialog model to its form: a template browser model to TemplateBrowser, and a batch
 * downloader to DownloadForm.
 */
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.Model;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class TemplateFormFactory : ITemplateFormFactory
    {
        public IForm Create(ITemplateBrowserModel viewModel) => new TemplateBrowser(viewModel);

        public IForm Create(IBatchDownloader batchDownloader) => new DownloadForm(batchDownloader);
    }
}
