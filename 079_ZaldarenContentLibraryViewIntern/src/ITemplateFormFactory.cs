namespace Zaldaren.ContentLibrary.View.Internal;

using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.Model;

/// <summary>
/// A form factory to help create the template browser forms.
/// </summary>
internal interface ITemplateFormFactory
{
    /// <summary>
    /// Creates the template browser form.
    /// </summary>
    /// <param name="viewModel">The browser model to bind to the browser form.</param>
    /// <returns>A new instance of the template browser form.</returns>
    IForm Create(ITemplateBrowserModel viewModel);

    /// <summary>
    /// Creates the batch download template form.
    /// </summary>
    /// <param name="batchDownloader">The batch downloader to bind to the browser form.</param>
    /// <returns>A new instance of the batch download template form.</returns>
    IForm Create(IBatchDownloader batchDownloader);
}
