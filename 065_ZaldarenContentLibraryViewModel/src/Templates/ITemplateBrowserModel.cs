/*
 * Declares the template browser view model on top of the content library browser. It adds a
 * context string, a selection, a slide preview and a search box.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Templates
{
    public interface ITemplateBrowserModel : IContentLibraryBrowserModel<ISlideMeta>
    {
        string Context { get; }

        ISelection Selection { get; }

        ISlidePreview Preview { get; }

        ISearchTextBox SearchTextBox { get; }
    }
}
